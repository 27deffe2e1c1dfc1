/*
 * Action tagged migration; OnDeactive hands the instance to ActionFactory.ReturnAction.
 */
using UnityEngine;

public class ActionMigration : BaseAction
{
    public ActionMigration()
    {
        type = ActionType.migration;
    }
    public override void OnDeactive()
    {
        ActionFactory.ReturnAction(this);
    }
}
