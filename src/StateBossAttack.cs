/*
 * Plays one boss attack against agent.target. The boss first turns toward the target at a fixed
 * angular rate. When the turn ends, it sends the blood and hurt messages and chooses melee or
 * ranged by distance. The rest of the state plays the matching animation until that attack's time
 * runs out. Melee drops a ground effect near the end, and ranged attacks by the LittleBoss type
 * attach a flame effect. OnRelease clears the agent's bossIsAttacking and hasAddBossMigration
 * flags.
 */
using UnityEngine;

public class StateBossAttack : BaseState
{
    private Vector3 startPosition;
    private Vector3 finalPosition;
    private Vector3 dirToTarget;

    private Quaternion startRotate;
    private Quaternion finalRotate;

    private float rotateDeltaTime;
    private float rotateTime;

    private GameObject attackTarget;

    private Message mBlood;
    private Message mHurt;

    private bool rotateOK;
    /// <summary>
    /// Decided once per activation, at the moment the turn finishes, from the distance at that
    /// moment.
    /// </summary>
    private bool isMelee;
    private bool meleeEffectHasPlay;
   

    /// <summary>
    /// Below this distance the attack counts as melee; the two times below are how long each attack
    /// kind runs, in seconds.
    /// </summary>
    private float meleeAttackRange = 25f;
    private float rangeAttackTime = 2.25f;
    private float meleeAttackTime = 1.75f;

    private float attackDelta;

    private bool effectHasPlay;

    public StateBossAttack(FSM _FSM)
        : base(_FSM)
    {
        mBlood = new Message(MsgType.Blood);
        mHurt = new Message(MsgType.Hurt);
    }

    public override bool DealAction(BaseAction a)
    {
        if (a.type==ActionType.dead||a.type==ActionType.elecBlock)
        {
            return true;
        }
        return false;
    }

    public override void OnActive()
    {
        base.OnActive();

        Init();
    }

    private void Init()
    {
        rotateOK = false;

        effectHasPlay = false;
        meleeEffectHasPlay = false;

        startPosition = agent.transform.position;
        // The target position is captured once, so later target movement does not change the
        // facing of this attack.
        finalPosition = agent.target.transform.position;

        dirToTarget = (finalPosition - startPosition).normalized;

        startRotate = agent.transform.rotation;
        finalRotate.SetLookRotation(dirToTarget);

        // Turn time is the angle divided by 280 degrees per second: a 140 degree turn takes 0.5 s.
        // An agent already facing the target gets 0 and completes the turn on the first Update.
        rotateTime = Vector3.Angle(agent.transform.forward, dirToTarget) / 280;

        rotateDeltaTime = 0;

        attackDelta = 0;
    }

    /// <summary>
    /// Only ranged attacks by the LittleBoss type get an effect here; parenting it to the boss
    /// makes the flame follow the boss's position and facing.
    /// </summary>
    private void InitEffect()
    {
        switch (agent.enemyType)
        {
            case EnemyType.LittleBoss:
                if (!isMelee)
                {
                    GameObject eff1 = EffectManager.instance.Get("BossFlame");
                    eff1.transform.parent = agent.transform;
                    eff1.transform.localPosition = new Vector3(0, 5, 10);
                    eff1.transform.localRotation = Quaternion.Euler(new Vector3(8, 0, 0));
                    eff1.GetComponent<Effect>().isEnable = true;
                }
                break;
        }
    }

    public override void Update()
    {
        if (!rotateOK)
        {
            rotateDeltaTime += Time.deltaTime;

            // Damage is applied the moment the turn completes, before the attack animation has
            // played.
            if (rotateDeltaTime >= rotateTime)
            {
                mBlood.send();

                mHurt["attack"] = agent.Attack;
                mHurt.send();

                if ((agent.transform.position - agent.target.transform.position).magnitude < meleeAttackRange)
                {
                    isMelee = true;
                }
                else
                {
                    isMelee = false;
                }
                // effectHasPlay keeps InitEffect to one call per activation.
                if (!effectHasPlay)
                {
                    InitEffect();
                    effectHasPlay = true;
                }
                rotateOK = true;
            }

            // The Slerp factor climbs from 0 to 1 over rotateTime; Unity clamps it, so the
            // overshoot on the last frame lands exactly on finalRotate.
            float rotateFactor = rotateDeltaTime / rotateTime;
            Quaternion rotation = Quaternion.Slerp(startRotate, finalRotate, rotateFactor);
            agent.transform.rotation = rotation;
        }

        else if (rotateOK)
        {

            attackDelta += Time.deltaTime;

            if (isMelee)
            {
                agent.anim.CrossFade("attackM");


                // The ground effect fires at 85% of the melee time, 1.75 × 0.85 ≈ 1.49 s into the
                // attack, and only once.
                if (attackDelta >= meleeAttackTime*0.85f && !meleeEffectHasPlay)
                {
                    GameObject eff2 = EffectManager.instance.Get("BossDiLie");
                    eff2.transform.parent = agent.transform;
                    eff2.transform.localPosition = new Vector3(0, 0.7f, 4.5f);
                    eff2.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    eff2.GetComponent<Effect>().isEnable = true;

                    meleeEffectHasPlay = true;

                    // Reparenting under BattleManager after placement leaves the effect where it
                    // spawned instead of moving with the boss.
                    eff2.transform.parent = BattleManager.instance.transform;
                }
                if (attackDelta > meleeAttackTime)
                {
                    hasFinished = true;
                }
            }
            else
            {
                agent.anim.CrossFade("attackR");
                if (attackDelta > rangeAttackTime)
                {
                    hasFinished = true;
                }
            }
        }
    }

    public override void OnRelease()
    {
        base.OnRelease();
        agent.bossIsAttacking = false;
        agent.hasAddBossMigration = false;
    }
}
