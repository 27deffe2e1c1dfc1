/*
 * Plays one attack for the agent's attack animation length and lands the hit once, at 80% of that
 * time. Hydralisks and the fire-game ranged types launch a projectile from BulletManager. Every
 * other type sends Blood and Hurt messages, and a Mutalisk also spawns its blood prefab. Only dead
 * or elecBlock can interrupt. Otherwise the state finishes after the animation time and the FSM
 * returns to idle.
 */
using UnityEngine;

public class StateAttack : BaseState {

    Message mBlood;
    Message mHurt;

    bool hasAttack;
    float currentTime;

    float animTime;



    public StateAttack(FSM _FSM) : base(_FSM)
    {
        // Read once here, so a later change to AttackAnimTime, for example by Agent.Init, is not
        // seen by this state.
        animTime = agent.AttackAnimTime;
        mBlood = new Message(MsgType.Blood);
        mHurt = new Message(MsgType.Hurt);
    }

    public override bool DealAction(BaseAction a)
    {
        // Only death or an electric block can interrupt an attack in progress.
        if (a.type == ActionType.dead || a.type == ActionType.elecBlock)
        {
            return true;
        }
        return false;
    }

    public override void OnActive()
    {
        // Clears the timer, plays a sound chosen by game mode and enemy type, and turns to face
        // the target.
        currentTime = 0;

        if (agent.currentGame == CurrentGame.InitMonster)
        {
            agent.AudioPlay("attack");
        }
        else if (agent.currentGame == CurrentGame.Fire)
        {
            if (agent.enemyType == EnemyType.RongYanGuai)
            {
                agent.AudioPlay("RongyanATk");
            }
            if (agent.enemyType == EnemyType.HuoQiLin)
            {
                agent.AudioPlay("QiLinAtk");
            }
            if (agent.enemyType == EnemyType.LieQuan)
            {
                agent.AudioPlay("GouAtk");
            }

            
            if (agent.enemyType == EnemyType.YanShiGuai)
            {
                agent.AudioPlay("BossFireball");
            }
        }

        agent.transform.LookAt(agent.target.transform.position);
        hasAttack = false;
        base.OnActive();
    }

    public override void Update()
    {
        currentTime += Time.deltaTime;
        agent.anim.Play("attack");

        // Dividing by 1.25 puts the hit at 80% of the animation. With animTime 1.0, the hit comes
        // after 0.8 s and the state finishes after 1.0 s. hasAttack keeps it to one hit.
        if (currentTime > animTime)
        {
            hasFinished = true;
        }
        if (currentTime > animTime/1.25f && !hasAttack)
        {//中时间点攻击

            if (agent.enemyType == EnemyType.Hydralisk)
            {
                GameObject e = BulletManager.instance.Get("poisonBall");
                LittleBullet bullet = e.GetComponent<LittleBullet>();
                bullet.attack = agent.Attack;
                e.transform.position = agent.transform.position + Vector3.up * 8.5f;
                hasAttack = true;
            }
            else if (agent.enemyType == EnemyType.HuoQiLin || agent.enemyType == EnemyType.YanShiGuai || agent.enemyType == EnemyType.YanShiGuaiFinalBoss)
            {
                // In the Fire game the fireball aims at the fire player's position at launch time
                // and deals Attack + 5.
                GameObject e = BulletManager.instance.Get("BossFireBall2");
                LittleBullet bullet = e.GetComponent<LittleBullet>();
                e.transform.position = agent.transform.position + new Vector3(0, 2, 1);
                bullet.attack = agent.Attack + 5;
                bullet.isFireGame = true;
                bullet.target = FireManager.instance.player.transform.position;
                hasAttack = true;
            }
            else if (agent.enemyType == EnemyType.XuanFeng || agent.enemyType == EnemyType.TieJiaFu)
            {
                GameObject e = BulletManager.instance.Get("poisonBall");
                LittleBullet bullet = e.GetComponent<LittleBullet>();
                e.transform.position = agent.transform.position + new Vector3(0, 2, 1);
                bullet.attack = agent.Attack + 5;
                bullet.isFireGame = true;
                bullet.target = FireManager.instance.player.transform.position;
                hasAttack = true;
            }
            
            else
            {
                // Melee hit: Hurt carries the attack value to the receiver, and Blood is sent
                // alongside it.
                if (agent.enemyType == EnemyType.Mutalisk)
                {
                    agent.MutaliskAttack();
                }
                //人身上鲜血扩散
                mBlood.send();

                //People get injured
                mHurt["attack"] = agent.Attack;
                mHurt.send();
                hasAttack = true;
            }
        }
    }

    public override void OnRelease()
    {
        // The base call hands the action back, then the timer and hit flag are cleared for the
        // next activation.
        base.OnRelease();
        currentTime = 0;
        hasAttack = false;
    }
}
