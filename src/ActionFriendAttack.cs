/*
 * Action tagged friendAttack; OnDeactive hands the instance to ActionFactory.ReturnAction.
 */
using UnityEngine;
public class ActionFriendAttack : BaseAction {
    public ActionFriendAttack()
    {
        type = ActionType.friendAttack;
    }
    public override void OnDeactive()
    {
        ActionFactory.ReturnAction(this);
    }
}
