/*
 * Action tagged ultraliskAction; OnDeactive hands the instance to ActionFactory.ReturnAction.
 */
using UnityEngine;

public class ActionAttackAndSummon: BaseAction
{
    public ActionAttackAndSummon()
    {
        type = ActionType.ultraliskAction;
    }
    public override void OnDeactive()
    {
        ActionFactory.ReturnAction(this);
    }
}
