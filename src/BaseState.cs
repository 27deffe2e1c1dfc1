/*
 * Base for FSM states: keeps the owning FSM and its agent, refuses every action by default, and on
 * release passes any held action to ActionFactory.ReturnAction.
 */
using UnityEngine;
public class BaseState {

    public FSM _FSM;
    public Agent agent;
    public bool hasFinished;
    public BaseAction action;

    /// <summary>
    /// Reads fsm.agent at construction, so the FSM must set agent before creating states.
    /// </summary>
    public BaseState(FSM fsm)
    {
        this._FSM = fsm;
        agent = fsm.agent;
    }
    public virtual bool DealAction(BaseAction a)
    {
        return false;
    }


	public virtual void OnActive()
    {
        hasFinished = false;
    }

    public virtual void Update()
    {

    }

    public virtual void OnRelease()
    {
        if(action !=null)
        {
            ActionFactory.ReturnAction(action);
        }
    }
}
