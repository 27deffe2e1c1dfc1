/*
 * Action tagged fireRain; OnDeactive hands the instance to ActionFactory.ReturnAction.
 */
using UnityEngine;

public class ActionFireRain: BaseAction
{
    public ActionFireRain()
    {
        type = ActionType.fireRain;
    }
    public override void OnDeactive()
    {
        ActionFactory.ReturnAction(this);
    }
}
