/*
 * Action tagged elecBlock; OnDeactive hands the instance to ActionFactory.ReturnAction.
 */
using UnityEngine;

public class ActionElecBlockAction: BaseAction
{
    public ActionElecBlockAction()
    {
        type = ActionType.elecBlock;
    }
    public override void OnDeactive()
    {
        ActionFactory.ReturnAction(this);
    }
}
