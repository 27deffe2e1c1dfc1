/*
 * Action tagged runawayAndDie; OnDeactive hands the instance to ActionFactory.ReturnAction.
 */
using UnityEngine;

public class ActionRunAndDie: BaseAction
{
    public ActionRunAndDie()
    {
        type = ActionType.runawayAndDie;
    }
    public override void OnDeactive()
    {
        ActionFactory.ReturnAction(this);
    }
}
