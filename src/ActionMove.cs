/*
 * Action tagged move; OnDeactive hands the instance to ActionFactory.ReturnAction.
 */
using UnityEngine;

public class ActionMove : BaseAction {

    public ActionMove()
    {
        type = ActionType.move;
    }
    public override void OnDeactive()
    {
        ActionFactory.ReturnAction(this);
    }
}
