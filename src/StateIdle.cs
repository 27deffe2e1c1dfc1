/*
 * Keeps an agent idle and facing its target on the horizontal plane. DealAction accepts every
 * action, so any other state can take over. In InitMonster mode, enemies other than friends and
 * Mutalisks stop navigation on entry and play the idle sound half the time.
 */
using UnityEngine;

public class StateIdle:BaseState
{
    public StateIdle(FSM _FSM)
        :base(_FSM)
    {

    }

    public override void OnActive()
    {
        base.OnActive();

        if (agent.currentGame == CurrentGame.InitMonster && agent.enemyType != EnemyType.Firend && agent.enemyType!=EnemyType.Mutalisk)
        {
            if (Random.Range(0,100)<50)
            {
                agent.AudioPlay("idle", 0.1f);
            }

            if (agent.navAgent != null)
            {
                agent.navAgent.speed = 0;
            }
        }
    }

    public override bool DealAction(BaseAction a)
    {
        return true;
    }

    public override void Update()
    {
        if (agent.target != null)
        {
            agent.transform.LookAt(new Vector3(agent.target.transform.position.x, agent.transform.position.y, agent.target.transform.position.z));
        }
        agent.anim.CrossFade("idle", 0.3f);
    }
}
