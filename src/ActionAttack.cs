/*
 * Action tagged attack; OnDeactive hands the instance to ActionFactory.ReturnAction.
 */
using UnityEngine;

public class ActionAttack :BaseAction
{
    public ActionAttack()
    {
        type = ActionType.attack;
    }
    public override void OnDeactive()
    {
        ActionFactory.ReturnAction(this);
    }
}
