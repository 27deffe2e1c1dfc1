/*
 * Drives a boss through a repeating cycle. It walks to a random migration point, channels a summon
 * there, and after four summons chases the player to land one hit before starting over. Update
 * runs one of two branches chosen by currentState. Each branch either moves the agent toward its
 * goal or, once close enough, advances that phase's timer. GetTarget picks the next migration
 * point on activation, after each non-final summon and after each attack. Only dead and elecBlock
 * actions are accepted while this state runs.
 */
using UnityEngine;

public class StateAttackAndSommon : BaseState
{
    private enum BossUAttackState
    {
        Summon,
        Attack,
    }

    private float summonDelta;
    private float attackDelta;
    /// <summary>
    /// Seconds of channelling per summon; with four summons per cycle the boss spends about 4 ×
    /// 4.833 ≈ 19.3 s summoning before each attack, plus walking time.
    /// </summary>
    private float summonSum = 4.833f;
    /// <summary>
    /// Filled from agent.AttackAnimTime once in the constructor, so the attack phase lasts one
    /// attack animation.
    /// </summary>
    private float attackSum;

    private Message mBlood;
    private Message mHurt;

    /// <summary>
    /// Counts summons in the current cycle; OnActive does not reset it, so a re-entered state
    /// continues the count.
    /// </summary>
    private int actionIndex;

    private bool hasAttack;

    private Vector3 target;
    private Vector3 moveDirToTarget;
    private int targetIndex;
    /// <summary>
    /// Remembers the previous migration point so GetTarget never picks the same point twice in a
    /// row.
    /// </summary>
    private int targetIndexLast;

    private BossUAttackState currentState;

    public StateAttackAndSommon(FSM _fsm)
        : base(_fsm)
    {
        attackSum = agent.AttackAnimTime;
        mBlood = new Message(MsgType.Blood);
        mHurt = new Message(MsgType.Hurt);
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

        GetTarget();

        summonDelta = 0;
        attackDelta = 0;

        hasAttack = false;

        // Each activation restarts both timers and begins in the summon phase; actionIndex is
        // kept.
        currentState = BossUAttackState.Summon;
    }

    public override void Update()
    {
        base.Update();
        if (currentState == BossUAttackState.Attack)
        {
            // The attack timer only runs while the player is within 25 units; outside that range
            // the boss runs straight at the player and the timer pauses rather than resets.
            if ((BattleManager.instance.Player.transform.position - agent.transform.position).magnitude < 25)
            {
                attackDelta += Time.deltaTime;

                // The hit lands once, at the middle of the animation: with attackSum 2 s, the
                // blood and hurt messages go out on the first frame past 1 s, and hasAttack blocks
                // repeats.
                if (attackDelta > attackSum / 2 && !hasAttack)
                {
                    hasAttack = true;

                    mBlood.send();

                    mHurt["attack"] = agent.Attack;
                    mHurt.send();
                }

                // After the full animation length the cycle returns to summoning with a newly
                // chosen point.
                if (attackDelta > attackSum)
                {
                    attackDelta = 0;

                    hasAttack = false;
                    GetTarget();

                    currentState = BossUAttackState.Summon;
                }

                agent.anim.CrossFade("attack", 0.2f);

            }
            else
            {
                agent.transform.LookAt(BattleManager.instance.Player.transform.position);
                moveDirToTarget = (BattleManager.instance.Player.transform.position - agent.transform.position).normalized;
                agent.transform.Translate(moveDirToTarget * Time.deltaTime * agent.speed, Space.World);

                agent.anim.CrossFade("run", 0.2f);

            }
        }

        if (currentState == BossUAttackState.Summon)
        {

            // Summoning only progresses within 5 units of the chosen point; until then the boss
            // walks toward it.
            if ((target - agent.transform.position).magnitude < 5)
            {
                summonDelta += Time.deltaTime;

                if (summonDelta > summonSum)
                {
                    // The monster appears 20 units in front of the boss at the boss's level.
                    BattleManager.instance.SummonAMonster(agent.transform.position + agent.transform.forward * 20, agent.Lv);

                    summonDelta = 0;

                    actionIndex++;

                    // The fourth summon (actionIndex going from 3 to 4) switches to the attack
                    // phase; earlier summons just pick the next point.
                    if (actionIndex >= 4)
                    {
                        actionIndex = 0;
                        target = BattleManager.instance.Player.transform.position;
                        moveDirToTarget = (target - agent.transform.position).normalized;

                        currentState = BossUAttackState.Attack;
                    }
                    else
                    {
                        GetTarget();
                    }
                }

                agent.anim.CrossFade("summon", 0.2f);
            }
            else
            {
                // For the Ultralisk type the walking clip is restarted whenever the AudioSource
                // stops, so it keeps playing while moving.
                if (agent.enemyType == EnemyType.Ultralisk && !agent.gameObject.GetComponent<AudioSource>().isPlaying)
                {
                    agent.AudioPlay("盾牌怪走", 1);
                }
                agent.transform.LookAt(target);
                moveDirToTarget = (target - agent.transform.position).normalized;
                agent.transform.Translate(moveDirToTarget * Time.deltaTime * agent.speed, Space.World);

                agent.anim.CrossFade("run", 0.2f);
            }
        }
    }

    private void GetTarget()
    {
        // The integer Random.Range excludes its upper bound, so the index always falls inside
        // bossMigrationPoints; the loop rerolls until it differs from the last pick.
        targetIndex = Random.Range(0, BattleManager.instance.bossMigrationPoints.Count);
        while (targetIndexLast == targetIndex)
        {
            targetIndex = Random.Range(0, BattleManager.instance.bossMigrationPoints.Count);
        }

        target = BattleManager.instance.bossMigrationPoints[targetIndex].position;
        moveDirToTarget = (target - agent.transform.position).normalized;

        

        targetIndexLast = targetIndex;
    }


}
