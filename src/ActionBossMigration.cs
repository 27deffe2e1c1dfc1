/*
 * Action tagged bossMigration; OnDeactive hands the instance to ActionFactory.ReturnAction.
 */
using UnityEngine;

public class ActionBossMigration : BaseAction{
    public ActionBossMigration()
    {
        type = ActionType.bossMigration;
    }
    public override void OnDeactive()
    {
        ActionFactory.ReturnAction(this);
    }
}
