/*
 * Plays an agent's hit reaction for agent.InjuredAnimTime seconds. In InitMonster mode, enemies
 * are pushed along agent.beatBack at a speed that starts at 30 and falls each frame. Other modes
 * play the injured animation. Bosses clear their attack and migration flags and finish
 * immediately. Friends send FriendGetInjured and regain canAttack when the time is up.
 */
using UnityEngine;

public class StateInjured:BaseState
{
    private float InjuredAnimTime = 1f;
    private GameObject eff;

    private float currentTime;

    private float speed = 60;

    private Message friendGetInjured;

    public StateInjured(FSM _FSM)
        :base(_FSM)
    {
        InjuredAnimTime = agent.InjuredAnimTime;

        friendGetInjured = new Message(MsgType.FriendGetInjured);
    }

    public override void OnActive()
    {
        base.OnActive();

        // Knockback speed per frame goes 30, 26, 22, … and is clamped to 0 on the eighth Update
        // (30 − 4 × 8 = −2).
        speed = 30;
        currentTime = 0;
        if (agent.enemyType != EnemyType.Firend)
        {
            if (agent.currentGame == CurrentGame.Fire && Random.Range(0, 100) < 70)
            {
                agent.AudioPlay("FireInjured", 0.1f);
            }
            if (eff != null)
            {
                Effect e = eff.gameObject.GetComponent<Effect>();
                e.isEnable = true;

                ParticleSystem p = eff.GetComponent<ParticleSystem>();
                p.Play();
            }

            if (agent.isBoss)
            {
                agent.bossIsAttacking = false;
                agent.hasAddBossMigration = false;
                hasFinished = true;
            }
        }
        else
        {
            friendGetInjured.send();
            eff = null;
        }
    }

    public override bool DealAction(BaseAction a)
    {
        // Accepts dead, injured, bossAttack, bossMigration and elecBlock actions during the
        // reaction.
        if (a.type == ActionType.dead || a.type==ActionType.injured||a.type==ActionType.bossAttack||a.type==ActionType.bossMigration||a.type==ActionType.elecBlock)
        {
            return true;
        }
        return false;
    }

    public override void Update()
    {
        currentTime += Time.deltaTime;

        if (agent.enemyType != EnemyType.Firend && agent.enemyType!=EnemyType.Mutalisk)
        {
            if (agent.currentGame == CurrentGame.InitMonster)
            {
                agent.anim.CrossFade("idle");
                agent.navAgent.speed = 0;
                speed -= 4;
                if (speed <= 0)
                {
                    speed = 0;
                }
                agent.transform.Translate(agent.beatBack * Time.deltaTime * speed, Space.World);
            }
            else
            {
                agent.anim.CrossFade("injured", 0.3f);
            }
        }

        if (currentTime >= InjuredAnimTime)
        {
            hasFinished = true;

            if (agent.enemyType == EnemyType.Firend)
            {
                agent.canAttack = true;
            }
            // Resetting the timer keeps a repeated check from reusing the finished time.
            currentTime = 0;
        }
    }

    public override void OnRelease()
    {
        base.OnRelease();
    }
}
