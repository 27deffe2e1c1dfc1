/*
 * Handles an agent's death. On activation it disables the collider, spawns blood, plays sounds and
 * sends score or boss messages depending on game mode and agent type. Update plays the death
 * animation and, once agent.deadAnimTime has elapsed, pools the agent and decrements the alive
 * count of the active mode. An agent flagged immediateKill is cleaned up on the first Update
 * without waiting. A friendly agent is not pooled: the agent and its FSM are disabled and a
 * FriendDead message is sent. BattleManager handles InitMonster mode; FireManager and
 * MonsterManager handle Fire mode.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class StateDead:BaseState
{
    private GameObject eff;

    private Message mScore;
    private Message mShake;
    private Message friendDead;
    private Message bossDead;
    private Message stoneDead;
    private Message MsgTip;

    private float animTime;
    private float currentTime;
    public StateDead(FSM _FSM)
        : base(_FSM)
    {
        animTime = agent.deadAnimTime;

        mScore = new Message(MsgType.RefreshScore);
        mShake = new Message(MsgType.Shake);
        friendDead = new Message(MsgType.FriendDead);
        bossDead = new Message(MsgType.bossDead);
        stoneDead = new Message(MsgType.stoneDead);
        MsgTip = new Message(MsgType.msgTipShow);
    }

    public override void OnActive()
    {
        base.OnActive();

        currentTime = 0;

        // Disabling the collider first takes the corpse out of collisions while it plays out.
        agent.GetComponent<BoxCollider>().enabled = false;


        agent.hasTriggerSthFirst = false;
        agent.hasTriggerSthSecond = false;

        if (agent.currentGame == CurrentGame.InitMonster)
        {
            // About 60% of deaths (rolls 0–59 out of 0–99) get the large blood effect; Mutalisk
            // always uses the small one.
            bool isBig = Random.Range(0, 100) < 60 ? true : false;
            if (agent.enemyType == EnemyType.Mutalisk)
            {
                eff = EffectManager.instance.Get("Blood_My");
            }
            else
            {
                eff = isBig ? EffectManager.instance.Get("Blood_Ex") : EffectManager.instance.Get("Blood_My");
            }
            eff.gameObject.transform.position = agent.transform.position + new Vector3(0, 2, 0);

            // The large blood effect is lowered to y = -13 while keeping its x and z.
            if (isBig && agent.enemyType != EnemyType.Mutalisk)
            {
                Vector3 p = new Vector3(eff.transform.position.x, -13, eff.transform.position.z);
                eff.transform.position = p;
            }
            Effect e = eff.GetComponent<Effect>();
            e.isEnable = true;

            ParticleSystem particle = eff.GetComponent<ParticleSystem>();
            particle.Play();
        }

        if (agent.enemyType != EnemyType.Firend && agent.enemyType!=EnemyType.Mutalisk)
        {
            if (agent.currentGame == CurrentGame.InitMonster)
            {
                agent.navAgent.speed = 0;
                agent.AudioPlay("dead", 0.1f);
            }
            // Deaths flagged immediateKill add no score.
            if (!agent.immediateKill)
            {
                mScore["score"] = agent.deadScoreAdd;
                mScore.send();
            }
        }

        if (agent.isBoss && agent.currentGame == CurrentGame.InitMonster)
        {
            BattleManager.instance.DropHP(agent.transform.position);
            agent.AudioPlay("Boos死亡", 1);
            bossDead.send();
        }

        if (agent.enemyType == EnemyType.Mutalisk)
        { 
            // Mutalisk sinks 15 units over 2 seconds through a DOTween move instead of a death
            // animation.
            agent.transform.DOMoveY(agent.transform.position.y - 15, 2);
        }
    }

    public override void Update()
    {
        // Immediate kills are cleaned up on the first Update; hasFinished is set, but the rest of
        // this Update still runs.
        if (agent.immediateKill)
        {
            if (agent.currentGame == CurrentGame.InitMonster)
            {
                BattleManager.instance.enemiesAlive--;
                BattleManager.instance.enemiesList.Remove(agent.gameObject);

                BattleManager.instance.PutInCache(agent.enemyType, agent.gameObject);
            }
            else if (agent.currentGame == CurrentGame.Fire)
            {
                if (agent.isBoss)
                {
                    Message bossHide = new Message(MsgType.bossHide);
                    bossHide.send();
                }

                if (!agent.isStone)
                {
                    FireManager.instance.enemiesAlive--;
                    FireManager.instance.enemies.Remove(agent.gameObject);

                    MonsterManager.instance.PutInCache(agent.gameObject);
                }
                else if (agent.isStone)
                {
                    // Stones in Fire mode are only deactivated, not pooled or removed from the
                    // enemy count.
                    hasFinished = true;
                    agent.gameObject.SetActive(false);
                }
            }
            agent.isDead = true;
            hasFinished = true;
        }

        if (agent.enemyType == EnemyType.Mutalisk)
        {
            agent.anim.Stop();
        }
        else
        {
            agent.anim.CrossFade("dead");
        }

        currentTime += Time.deltaTime;
        // A normal death waits for deadAnimTime; with 2 s, cleanup runs on the first frame past 2
        // s.
        if (currentTime > animTime)
        {
            if (agent.enemyType != EnemyType.Firend)
            {
                if (agent.currentGame == CurrentGame.InitMonster)
                {
                    agent.isDead = true;

                    BattleManager.instance.Wurenji(agent.transform.position);

                    BattleManager.instance.enemiesAlive--;
                    BattleManager.instance.PutInCache(agent.enemyType, agent.gameObject);

                    BattleManager.instance.enemiesList.Remove(agent.gameObject);
                }
                else if (agent.currentGame == CurrentGame.Fire)
                {
                    if (agent.isStone)
                    {
                        // Outside zone 5, a stone death shows a tip in zones 2 and 4 (types 1 and
                        // 5) and sends stoneDead keyed by zone ID plus object name, e.g. zone 3
                        // and "Stone" gives "3Stone".
                        if (FireManager.instance.currentZone.ID != 5)
                        {
                            if (FireManager.instance.currentZone.ID == 2)
                            {
                                MsgTip["type"] = 1;
                                MsgTip.send();
                            }
                            else if (FireManager.instance.currentZone.ID == 4)
                            {
                                MsgTip["type"] = 5;
                                MsgTip.send();
                            }                     
                            stoneDead["type"] = FireManager.instance.currentZone.ID.ToString() + agent.gameObject.name;
                            stoneDead.send();
                        }
                        agent.gameObject.SetActive(false);
                    }
                    else
                    {
                        MonsterManager.instance.PutInCache(agent.gameObject);

                        agent.isDead = true;

                        FireManager.instance.enemiesAlive--;
                        FireManager.instance.enemies.Remove(agent.gameObject);

                        // Bosses pass true to DropHP and all other enemies pass false.
                        if (agent.isBoss)
                        {
                            FireManager.instance.DropHP(agent.transform.position, true);
                        }
                        else
                        {
                            FireManager.instance.DropHP(agent.transform.position, false);
                        }
                    }
                }
                hasFinished = true;
            }
            else
            {
                // Disabling the agent and its FSM component stops further state updates for the
                // friend.
                hasFinished = true;
                agent.enabled = false;
                _FSM.enabled = false;
                agent.GetComponent<BoxCollider>().enabled = false;
                friendDead.send();
            }
        }
    }
}
