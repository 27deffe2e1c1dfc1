/*
 * Runs a boss attack cycle as an FSM state. The boss turns toward the next migration point, runs
 * to it, then turns toward the player and throws a fireball. This repeats until the counter
 * reaches the melee round, when the boss closes in and strikes before the cycle restarts. Update
 * checks the states as a chain of separate ifs, so a state switched in one block can run its next
 * block in the same frame. Per-phase flags and timers are reset when phases change and in
 * OnRelease.
 */
using UnityEngine;

public class StateRunAndFire : BaseState
{
    public enum bossAttackState
    {
        prepareAttack,
        fireBallAttack,
        meleeAttack,
        prepareMove,
        Move
    }

    /// <summary>
    /// World units per second for the migration run and for the melee chase.
    /// </summary>
    float bossRunSpeed = 70;
    float bossMeleeSpeed = 35;

    Message mBlood;
    Message mHurt;

    public StateRunAndFire(FSM _fsm)
        : base(_fsm)
    {
        mBlood = new Message(MsgType.Blood);
        mHurt = new Message(MsgType.Hurt);
    }

    public override bool DealAction(BaseAction a)
    {
        // Returns true only for dead, elecBlock and runawayAndDie; every other action type yields
        // false.
        if (a.type == ActionType.dead || a.type == ActionType.elecBlock || a.type == ActionType.runawayAndDie)
        {
            return true;
        }
        return false;
    }

    #region // Move state
    /// <summary>
    /// Index into bossMigrationPoints; it steps by one each round in the direction chosen by isAdd
    /// and wraps at both ends.
    /// </summary>
    int currentBossMigrationTarget = 0;
    int lastBossMigrationTarget = 0;
    bool isAdd;
    Transform bossMoveTarget;
    bool getMoveTarget = false;
    Vector3 moveStartPosition;
    Vector3 moveFinalPosition;
    Vector3 moveDirToTarget;
    Quaternion moveStartRotate;
    Quaternion moveFinalRotate;
    float moveRotateDeltaTime = 0;
    float moveRotateTime;
    float moveDeltaTime = 0;
    float moveTime = 1.5f;
    #endregion

    #region // Attack state
    /// <summary>
    /// Counts down once per fireball from 4. When it reaches 1 the next attack is melee, which sets
    /// it back to 4, so each round from OnActive gives three fireballs and then one melee strike.
    /// </summary>
    int attackTime = 4;
    bool getAttackTarget = false;
    Vector3 attackStartPosition;
    Vector3 attackFinalPosition;
    Vector3 attackDirToTarget;
    Quaternion attackStartRotate;
    Quaternion attackFinalRotate;
    public bossAttackState currentState;

    float attackRotateDeltaTime = 0;
    float attackRotateTime;
    float attackDeltaTime = 0;

    bool hasMakeAFireBall = false;
    float attackFireAnimTime = 0.8f;
    float attackFireAnimDelta = 0;

    bool hasMeleeAttack = false;    
    float attackMeleeAnimTime = 1.75f;
    float attackMeleeAnimDelta = 0;

    bool CalculateSTarget = false;
    float CalculateSTargetDelta = 0;
    int fireBallTime = 3;
    #endregion

    #region  // 走位搜索目标
    bool leftOrRight;
    Vector3 Starget;
    #endregion

    public override void OnActive()
    {
        base.OnActive();
        getMoveTarget = false;
        getAttackTarget = false;
        // Every activation starts with turning toward a migration point.
        currentState = bossAttackState.prepareMove;
        attackTime = 4;
    }

    public override void Update()
    {
        if (attackTime == 0)
        {
            this.hasFinished = true;
        }
        //prepare to move
        if (currentState == bossAttackState.prepareMove)
        {
            agent.anim.CrossFade("run");
            // On leaving an attack, the animation timers and done-flags are cleared so the next
            // fireball or melee strike triggers again.
            if (attackFireAnimDelta != 0)
            {
                attackFireAnimDelta = 0;
            }
            if (attackMeleeAnimDelta != 0)
            {
                attackMeleeAnimDelta = 0;
            }
            if (hasMakeAFireBall)
            {
                hasMakeAFireBall = false;
            }
            if (hasMeleeAttack)
            {
                hasMeleeAttack = false;
            }
            if (!getMoveTarget)
            {
                GetMoveTarget();
                getMoveTarget = true;
            }
            //旋转到指定方向
            moveRotateDeltaTime += Time.deltaTime;
            // The turn takes moveRotateTime seconds; Quaternion.Slerp clamps t to 0..1, so the
            // last frame lands exactly on moveFinalRotate.
            if (moveRotateDeltaTime >= moveRotateTime)
            {
                currentState = bossAttackState.Move;
                getMoveTarget = false;
            }
            float t = moveRotateDeltaTime / moveRotateTime;
            Quaternion current = Quaternion.Slerp(moveStartRotate, moveFinalRotate, t);
            agent.transform.rotation = current;
        }
        //move
        if (currentState == bossAttackState.Move)
        {
            agent.anim.CrossFade("run");
            // Arrival means within 5 units of the point. The boss runs along the direction fixed
            // when the target was chosen, not re-aimed each frame.
            if ((agent.transform.position - moveFinalPosition).magnitude < 5)
            {
                currentState = bossAttackState.prepareAttack;
            }
            agent.transform.Translate(moveDirToTarget * Time.deltaTime * bossRunSpeed, Space.World);
        }

        if (currentState == bossAttackState.prepareAttack)
        {
            agent.anim.CrossFade("run");
            if (moveDeltaTime != 0)
            {
                moveDeltaTime = 0;
            }
            if (!getAttackTarget)
            {
                GetAttackTarget();
                getAttackTarget = true;
            }
            attackDeltaTime += Time.deltaTime;
            // At attackTime 1 the next attack is melee; otherwise it is a fireball.
            if (attackDeltaTime >= attackRotateTime)
            {
                if (attackTime == 1)
                {
                    currentState = bossAttackState.meleeAttack;
                }
                else
                {
                    currentState = bossAttackState.fireBallAttack;
                }
                getMoveTarget = false;
            }
            float t = attackDeltaTime / attackRotateTime;
            Quaternion current = Quaternion.Slerp(attackStartRotate, attackFinalRotate, t);
            agent.transform.rotation = current;
        }
        //fire
        if (currentState == bossAttackState.fireBallAttack)
        {
            if (getAttackTarget)
            {
                getAttackTarget = false;
            }
            if (attackDeltaTime != 0)
            {
                attackDeltaTime = 0;
            }
            agent.anim.CrossFade("attackR");
            attackFireAnimDelta += Time.deltaTime;

            // The fireball appears halfway through the 0.8 s throw, at 0.4 s, and only once per
            // throw because of hasMakeAFireBall.
            if (attackFireAnimDelta > attackFireAnimTime / 2f && hasMakeAFireBall == false)
            {
                agent.AudioPlay("Boos发火球", 1);
                MakeFireBall();
                hasMakeAFireBall = true;
            }
            if (attackFireAnimDelta > attackFireAnimTime)
            {
                currentState = bossAttackState.prepareMove;
                attackTime--;
            }
        }

        //melle attack
        if (currentState == bossAttackState.meleeAttack)
        {
            if (getAttackTarget)
            {
                getAttackTarget = false;
            }
            if (attackDeltaTime != 0)
            {
                attackDeltaTime = 0;
            }
            // Strikes only while the player is within 30 units; otherwise it chases.
            if ((BattleManager.instance.Player.transform.position - agent.transform.position).magnitude < 30)
            {
                agent.transform.LookAt(agent.target.transform.position);

                attackMeleeAnimDelta += Time.deltaTime;
                // The hit lands once after 1.75 / 1.5, about 1.17 s. It sends blood and a hurt
                // message with attack 20 and spawns the ground effect.
                if (attackMeleeAnimDelta > attackMeleeAnimTime / 1.5 && hasMeleeAttack == false)
                {
                    agent.AudioPlay("Boos随机跑", 1);
                    mBlood.send();
                    mHurt["attack"] = 20;
                    mHurt.send();

                    GameObject go = EffectManager.instance.Get("BossDiLie");
                    // The effect takes the boss's rotation first, so Translate moves it 15 units
                    // along the boss's facing; its rotation is then reset to zero.
                    go.transform.rotation = agent.transform.rotation;
                    go.transform.position = agent.transform.position;
                    go.transform.Translate(Vector3.forward * 15);
                    go.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    go.GetComponent<Effect>().isEnable = true;
                    hasMeleeAttack = true;
                }
                if (attackMeleeAnimDelta > attackMeleeAnimTime)
                {
                    currentState = bossAttackState.prepareMove;
                    attackTime = 4;
                }
                agent.anim.CrossFade("attackM");
            }
            else
            {
                agent.anim.CrossFade("run");

                // The chase target is recalculated every 1.3 s. Within 35 units it is the player.
                // Farther away it is the player direction turned 55 degrees to one side,
                // alternating sides each time, so the boss zigzags in.
                CalculateSTargetDelta += Time.deltaTime;
                if (CalculateSTargetDelta > 1.3f)
                {
                    CalculateSTargetDelta = 0;
                    CalculateSTarget = false;
                }
                if (!CalculateSTarget)
                {
                    if ((BattleManager.instance.Player.transform.position - agent.transform.position).magnitude < 35)
                    {
                        Starget = BattleManager.instance.Player.transform.position;
                    }
                    else
                    {
                        if (leftOrRight)
                        {
                            Starget = agent.transform.position + Quaternion.AngleAxis(55, -Vector3.up) * (BattleManager.instance.Player.transform.position - agent.transform.position);
                        }
                        else
                        {
                            Starget = agent.transform.position + Quaternion.AngleAxis(-55, -Vector3.up) * (BattleManager.instance.Player.transform.position - agent.transform.position);
                        }
                    }
                    agent.transform.LookAt(Starget);
                    if (leftOrRight)
                    {
                        leftOrRight = false;
                    }
                    else
                    {
                        leftOrRight = true;
                    }
                    CalculateSTarget = true;
                }

                // Moves toward the stored Starget at bossMeleeSpeed, re-aimed each frame at that
                // fixed point.
                agent.transform.position += ((Starget - agent.transform.position).normalized) * bossMeleeSpeed * Time.deltaTime;
            }
        }
    }

    void GetMoveTarget()
    {
        // A new round (attackTime 4) starts at point 0 and picks a random direction.
        // Random.Range(0, 2) yields 0 or 1, and 1 means stepping down.
        if (attackTime == 4)
        {
            isAdd = Random.Range(0, 2) == 1 ? false : true;
            currentBossMigrationTarget = 0;
        }
        else
        {
            lastBossMigrationTarget = currentBossMigrationTarget;
            if (isAdd)
            {
                currentBossMigrationTarget++;
                // Wraps the index; with 4 points, stepping down from 0 gives -1, which becomes 3.
                if (currentBossMigrationTarget >= BattleManager.instance.bossMigrationPoints.Count)
                {
                    currentBossMigrationTarget = 0;
                }
            }
            else
            {
                currentBossMigrationTarget--;
                if (currentBossMigrationTarget < 0)
                {
                    currentBossMigrationTarget = BattleManager.instance.bossMigrationPoints.Count - 1;
                }
            }
        }
        bossMoveTarget = BattleManager.instance.bossMigrationPoints[currentBossMigrationTarget];
        lastBossMigrationTarget = currentBossMigrationTarget;
        moveStartPosition = agent.transform.position;
        moveFinalPosition = bossMoveTarget.position;
        moveDirToTarget = (moveFinalPosition - moveStartPosition).normalized;
        moveStartRotate = agent.transform.rotation;
        moveFinalRotate.SetLookRotation(moveDirToTarget);

        // Turning speed is 500 degrees per second, so a 90 degree turn takes 0.18 s.
        moveRotateTime = Vector3.Angle(agent.transform.forward, moveDirToTarget) / 500f;
        moveRotateDeltaTime = 0f;
    }


    void GetAttackTarget()
    {
        attackStartPosition = agent.transform.position;
        attackFinalPosition = BattleManager.instance.Player.transform.position;
        attackDirToTarget = (attackFinalPosition - attackStartPosition).normalized;
        attackStartRotate = agent.transform.rotation;
        attackFinalRotate.SetLookRotation(attackDirToTarget);
        // Uses the same 500 degrees per second turn, toward the player's position as sampled now.
        attackRotateTime = Vector3.Angle(agent.transform.forward, attackDirToTarget) / 500f;

        attackDeltaTime = 0;
    }

    void MakeFireBall()
    {
        GameObject go = BulletManager.instance.Get("BossFireBall");
        // Taken from BulletManager and placed 6 units above the boss.
        go.transform.position = agent.transform.position + Vector3.up * 6;
    }

    public override void OnRelease()
    {
        base.OnRelease();
        // Clears every timer and flag so a later activation starts from a clean phase.
        hasMakeAFireBall = false;

        getMoveTarget = false;
        moveRotateDeltaTime = 0;
        moveDeltaTime = 0;

        getAttackTarget = false;
        attackRotateDeltaTime = 0;
        attackDeltaTime = 0;
        attackFireAnimDelta = 0;
        attackMeleeAnimDelta = 0;

        CalculateSTarget = false;
    }
}
