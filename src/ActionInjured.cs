/*
 * Action tagged injured; OnDeactive hands the instance to ActionFactory.ReturnAction.
 */
using UnityEngine;


public class ActionInjured: BaseAction {

    public ActionInjured()
    {
        type = ActionType.injured;
    }
    public override void OnDeactive()
    {
        ActionFactory.ReturnAction(this);
    }
}
