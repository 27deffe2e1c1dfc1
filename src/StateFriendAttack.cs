/*
 * Makes a friendly agent shoot at agent.target for up to 5 seconds. It turns to face the target on
 * the horizontal plane and spawns a FireSpirit bullet every 0.4 s. Shooting and the attack
 * animation are skipped for Mutalisk targets. A dead target is cleared, after which Update does
 * nothing until a new target appears. Injured actions are accepted and others go to the base
 * class.
 */
using UnityEngine;

public class StateFriendAttack : BaseState
{
    private float attackBase=5;//攻击总时间
    private float attackInterval=0.4f;//子弹生成的时间间隔
    private float currentAttackBase;//当前攻击时间
    private int attack;

    private float currentAttack;

    GameObject gunPoint;

    private float myHeight;
    public StateFriendAttack(FSM fsm)
        : base(fsm)
    {
        attack = agent.Attack;
        gunPoint = agent.transform.FindChild("GunPoint").gameObject;//子弹生成点

        // Height is taken once in the constructor; looking at the target at this height keeps the
        // agent upright.
        myHeight = agent.transform.position.y;
    }
    public override bool DealAction(BaseAction a)
    {
        if (a.type==ActionType.injured)
        {
            return true;
        }
        return base.DealAction(a);
    }
    public override void OnActive()
    {
        base.OnActive();
        currentAttackBase = 0;
        currentAttack = 0;
    }
    public override void Update()
    {

        if (agent.target != null)
        {

            if (agent.target.GetComponent<Agent>().isDead)
            {
                agent.target = null;
            }
            else
            {

                agent.transform.LookAt(new Vector3(agent.target.transform.position.x, myHeight, agent.target.transform.position.z));
                currentAttackBase += Time.deltaTime;


                if (currentAttackBase > attackBase)
                {
                    hasFinished = true;
                }
                currentAttack += Time.deltaTime;
                if (agent.target.GetComponent<Agent>().enemyType != EnemyType.Mutalisk)
                {
                    agent.anim.CrossFade("attack", 0.1f);
                }
                // A shot fires on the first frame past each 0.4 s interval, so a full 5 s attack
                // fires roughly 12 bullets.
                if (currentAttack > attackInterval)
                {
                    currentAttack = 0f;
                    if (agent.target.GetComponent<Agent>().enemyType != EnemyType.Mutalisk)
                    {
                        Shoot();
                    }
                }
            }
        }
    }

    private void Shoot()
    {
        _FSM.gameObject.GetComponent<AudioSource>().Play();

        GameObject bullet = BulletManager.instance.Get("FireSpirit");
        bullet.transform.position = gunPoint.transform.position;

        Bullet b = bullet.GetComponent<Bullet>();
        b.isEnable = true;
        b.hurt = attack;
        b.myName = "FireSpirit";
        b.speed = 100;

        // The bullet flies along the agent's level facing at speed 100 rather than straight at the
        // target, so target height is not aimed for.
        b.dir = agent.transform.forward;
    }
}
