/*
 * Makes an agent flee straight away from the player at twice its speed for five seconds, then
 * kills it through a dead action. The flee direction is fixed once in OnActive from the positions
 * at that moment.
 */
using UnityEngine;

public class StateRunawayAndDie : BaseState {
    Vector3 awayDir;
    float runDelta = 0;
    float runMax = 5;
    public StateRunawayAndDie(FSM _FSM)
        : base(_FSM)
    {
    }

    public override bool DealAction(BaseAction a)
    {
        if (a.type == ActionType.dead || a.type == ActionType.elecBlock)
        {
            return true;
        }
        return false;
    }

    public override void OnActive()
    {
        base.OnActive();
        runDelta = 0;
        awayDir = (agent.transform.position - BattleManager.instance.Player.transform.position).normalized;
    }

    public override void Update()
    {
        runDelta += Time.deltaTime;
        agent.transform.LookAt(agent.transform.position + awayDir);
        agent.anim.Play("run");
        agent.transform.Translate(awayDir * Time.deltaTime * agent.speed * 2, Space.World);
        // After runMax seconds, immediateKill is set before the dead action is handled.
        if (runDelta > runMax)
        {
            agent.immediateKill = true;
            agent.HandleAction(ActionFactory.CreateAction(ActionType.dead));
        }
    }

    public override void OnRelease()
    {
        base.OnRelease();
    }
}
