/*
 * Action tagged bossRunAndFireball; OnDeactive hands the instance to ActionFactory.ReturnAction.
 */
using UnityEngine;

public class ActionRunAndFireball : BaseAction{
    public ActionRunAndFireball()
    {
        type = ActionType.bossRunAndFireball;
    }
    public override void OnDeactive()
    {
        ActionFactory.ReturnAction(this);
    }
}
