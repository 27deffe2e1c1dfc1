/*
 * Action tagged bossAttack; OnDeactive hands the instance to ActionFactory.ReturnAction.
 */
using UnityEngine;

public class ActionBossAttack : BaseAction {
    public ActionBossAttack() {
        type = ActionType.bossAttack;
    }
    public override void OnDeactive() {
        ActionFactory.ReturnAction(this);
    }
}
