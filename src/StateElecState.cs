/*
 * Freezes an agent for a set time after an electric or ice hit. Activation stops the animation and
 * navigation speed, then spawns a lightning or ice effect depending on agent.isElecBlock. Update
 * ends the state once agent.elecBlockTime seconds have passed. Dead and elecBlock actions are
 * still accepted during the freeze.
 */
using UnityEngine;

public class StateElecState:BaseState
{
    private float elecDeltaTime;

    private float elecBlockTime=7f;

    public StateElecState(FSM _fsm)
        :base(_fsm)
    {

    }

    public override bool DealAction(BaseAction a)
    {
        if (a.type == ActionType.dead||a.type==ActionType.elecBlock)
        {
            return true;
        }
        return false;
    }

    public override void OnActive()
    {
        base.OnActive();

        agent.anim.Stop();

        if (agent.navAgent != null)
        {
            agent.navAgent.speed = 0;
        }

        GameObject eff = null;
        if (agent.isElecBlock)
        {
            eff = EffectManager.instance.Get("LightningSeq");
        }
        else
        {
            eff = EffectManager.instance.Get("Ice2");
        }
        eff.transform.position = agent.transform.position + Vector3.up;
        Effect e = eff.GetComponent<Effect>();
        e.isEnable = true;

        elecDeltaTime = 0;
         // The 7 s field default is replaced by the agent's own value on every activation.
         elecBlockTime = agent.elecBlockTime;
    }

    public override void Update()
    {
        base.Update();

        elecDeltaTime += Time.deltaTime;

        if (elecDeltaTime >= elecBlockTime)
        { 
            hasFinished=true;
        }
    }

    public override void OnRelease()
    {
        base.OnRelease();
    }
}
