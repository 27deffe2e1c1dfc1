/*
 * Plays a boss's fire-rain skill. Activation places a preparation effect above the boss and plays
 * the skill sound. Update keeps the boss facing agent.target while the Attack2 animation runs for
 * 1.667 s. Only a dead action interrupts it.
 */
using UnityEngine;

public class StateFireRain:BaseState
{
    private string animName = "Attack2";

    private float currentTime;

    private float animTime=1.667f;

    private bool hasAttack = false;

    public StateFireRain(FSM _FSM)
        :base(_FSM)
    { }

    public override void OnActive()
    {
        base.OnActive();

        currentTime = 0;

        hasAttack = false;

        GameObject p = EffectManager.instance.Get("BossPrepare");
        p.transform.position = agent.transform.position + new Vector3(0, 6, 0);

        agent.AudioPlay("BossSkill", 0.1f);
    }

    public override bool DealAction(BaseAction a)
    {
        if (a.type == ActionType.dead)
        {
            return true;
        }
        return false;
    }

    public override void Update()
    {
        agent.transform.LookAt(agent.target.transform.position);
        agent.anim.CrossFade(animName);
        // This check runs before time is advanced, so the state finishes one frame after animTime
        // has been passed.
        if (currentTime > animTime)
        {
            hasFinished = true;
        }

        currentTime += Time.deltaTime;

        // The lava effect spawns once, at 1.667 / 1.3 ≈ 1.28 s, 2 units in front of the target and
        // 1.3 units below it.
        if (currentTime>animTime/1.3f)
        {
            if (!hasAttack)
            {
                GameObject e = EffectManager.instance.Get("Break_Lava");
                e.transform.position = agent.target.transform.position - Vector3.up * 1.3f + agent.target.transform.forward * 2;
                e.GetComponent<Effect>().isEnable = true;
                hasAttack = true;
            }
        }
    }

}
