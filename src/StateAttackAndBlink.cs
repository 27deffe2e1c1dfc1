/*
 * Runs the Queen boss's loop of attack, burrow and reappear. In the attack phase it chases the
 * player until within 200 units, then plays the attack and fires one poison ball per cycle.
 * Afterwards it hides for blinkHide seconds, jumps to a boss migration point at least two indices
 * away from the last one, shows for blinkAppear seconds, and attacks again. hasFinished is never
 * set here, so the state runs until an accepted dead or elecBlock action replaces it.
 */
using System;
using UnityEngine;

public class StateAttackAndBlink: BaseState
{
    private enum BossQueenBlinkState
    {
        hide,
        stayhide,
        appear,
        attack
    }

    /// <summary>
    /// Current sub-phase of the loop. The phase checks in Update are separate ifs, so a phase
    /// change falls straight into the next phase's block in the same frame.
    /// </summary>
    private BossQueenBlinkState currentState;

    Message mBlood;
    Message mHurt;

    private Vector3 moveDirToTarget;
    private float attackDelta;
    private float attackSum;
    private float blinkDelta;
    private bool hasAttack;

    private bool hasblink;
    //移形换位时间初始化
    private float blinkHide = 0.767f;
    private float blinkAppear = 1f;
    private int lastIndex;
    private int index;

    public StateAttackAndBlink(FSM _fsm) : base(_fsm)
    {
        // Cycle length, copied from AttackAnimTime once at construction.
        attackSum = agent.AttackAnimTime;
        mBlood = new Message(MsgType.Blood);
        mHurt = new Message(MsgType.Hurt);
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
        blinkDelta = 0f;
        attackDelta = 0f;
        // Every activation starts in the attack phase with cleared timers and flags.
        currentState = BossQueenBlinkState.attack;
        hasAttack = false;
        hasblink = false;
        base.OnActive();
    }

    public override void Update()
    {
        //移形换位攻击逻辑
        if (currentState == BossQueenBlinkState.attack)
        {
            // The 200-unit check uses straight-line distance to the BattleManager player. Outside
            // it the Queen turns and runs toward the player at agent.speed, without a nav agent.
            if ((BattleManager.instance.Player.transform.position - agent.transform.position).magnitude < 200)

            {
                attackDelta += Time.deltaTime;
                // With attackSum 1.2, the ball is fired once after 1.0 s; the phase ends after 1.2
                // s with the burrow sound and switches to hide.
                if (attackDelta > attackSum / 1.2 && !hasAttack)
                {
                    GameObject e = BulletManager.instance.Get("poisonBall");
                    LittleBullet bullet = e.GetComponent<LittleBullet>();
                    bullet.attack = agent.Attack;
                    e.transform.position = agent.transform.position + Vector3.up * 8.5f;
                    hasAttack = true;
                }
                if (attackDelta > attackSum)
                {
                    attackDelta = 0;
                    hasAttack = false;
                    currentState = BossQueenBlinkState.hide;
                    agent.AudioPlay("钻地音效", 0.5f);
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

        // Hide lasts blinkHide seconds; blinkDelta is reset on the way out so the appear phase
        // times from zero.
        if (currentState == BossQueenBlinkState.hide)
        {
            blinkDelta += Time.deltaTime;
            if (blinkDelta >= blinkHide)
            {
                blinkDelta = 0f;
                currentState = BossQueenBlinkState.appear;
            }

            agent.anim.CrossFade("blink01", 0.2f);
        }

        if (currentState == BossQueenBlinkState.appear)
        {
            if (!hasblink)
            {

                // Redraws until the index differs from lastIndex by at least 2. With lastIndex 3,
                // indices 2, 3 and 4 are rejected. The loop depends on bossMigrationPoints holding
                // such an index.
                index = UnityEngine.Random.Range(0, BattleManager.instance.bossMigrationPoints.Count);
                while (Mathf.Abs(index - lastIndex) < 2)
                {
                    index = UnityEngine.Random.Range(0, BattleManager.instance.bossMigrationPoints.Count);
                }
                agent.transform.position = BattleManager.instance.bossMigrationPoints[index].position;
                lastIndex = index;

                hasblink = true;
            }
            // The teleport happens once, guarded by hasblink; the Queen then stays visible for
            // blinkAppear seconds before attacking again.
            blinkDelta += Time.deltaTime;
            if (blinkDelta > blinkAppear)
            {
                blinkDelta = 0f;
                hasblink = false;
                currentState = BossQueenBlinkState.attack;
            }

            agent.anim.CrossFade("blink02", 0.2f);
        }
    }
}
