/*
 * Action tagged queenAction; OnDeactive hands the instance to ActionFactory.ReturnAction.
 */
using UnityEngine;

public class ActionAttackAndBlink: BaseAction
{
    public ActionAttackAndBlink()
    {
        type = ActionType.queenAction;
    }
    public override void OnDeactive()
    {
        ActionFactory.ReturnAction(this);
    }
}
