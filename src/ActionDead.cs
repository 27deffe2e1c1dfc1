/*
 * Action tagged dead; OnDeactive hands the instance to ActionFactory.ReturnAction.
 */
using UnityEngine;

public class ActionDead : BaseAction
{
    public ActionDead()
    {
        type = ActionType.dead;
    }
    public override void OnDeactive()
    {
        ActionFactory.ReturnAction(this);
    }
}
