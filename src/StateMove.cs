/*
 * Moves an agent toward agent.target until agent.positionOK becomes true. In InitMonster mode a
 * NavMeshAgent path is used and stops 5 units short of the attack range. Mutalisks instead fly in
 * a straight horizontal line fixed at activation. In Fire mode the direction is recomputed every
 * frame, and the agent is pushed down while its CharacterController is not grounded. hasAddMove
 * stays set while the state is active and is cleared with positionOK on release.
 */
using UnityEngine;

//move to the target
public class StateMove:BaseState
{
    private float speed;

    Vector3 dir;

    private bool canMove=false;
    public StateMove(FSM _FSM)
        :base(_FSM)
    {
        speed = agent.speed;
    }

    public override bool DealAction(BaseAction a)
    {
        if (a.type==ActionType.injured||a.type==ActionType.dead||a.type==ActionType.idle||a.type==ActionType.elecBlock||a.type==ActionType.fireRain)
        {
            return true;
        }
        return false;
    }

    public override void OnActive()
    {
        base.OnActive();

        // Zeroing y keeps the direction horizontal, so height differences between agent and target
        // do not tilt the movement.
        Vector3 targetFlat = new Vector3(agent.target.transform.position.x, 0, agent.target.transform.position.z);
        Vector3 agentFlat = new Vector3(agent.transform.position.x, 0, agent.transform.position.z);
        dir = (targetFlat - agentFlat).normalized;

        agent.hasAddMove = true;

        canMove = false;
    }

    public override void Update()
    {
        // The first Update after activation only sets canMove and returns, delaying movement by
        // one frame.
        if (!canMove)
        {
            canMove = true;
            return;
        }

        if (agent.positionOK)
        {
            hasFinished = true;
        }

        if (!agent.positionOK)
        {
            if (agent.currentGame == CurrentGame.InitMonster)
            {
                if (agent.enemyType != EnemyType.Mutalisk)
                {
                    agent.navAgent.speed = speed;
                    agent.navAgent.SetDestination(agent.target.transform.position);
                    // Example: an AttackRange of 20 makes the agent stop 15 units from the target.
                    agent.navAgent.stoppingDistance = agent.AttackRange - 5;
                    agent.anim.CrossFade("run");
                }
                else
                {
                    agent.anim.CrossFade("run");
                    agent.transform.Translate(dir * Time.deltaTime * speed, Space.World);
                }
            }
            else if (agent.currentGame == CurrentGame.Fire)
            {
                if (agent.characterController!=null&&!agent.characterController.isGrounded)
                {
                    // Moves one unit down each frame until the controller reports being grounded.
                    agent.characterController.Move(-Vector3.up);
                }
                Vector3 targetFlat = new Vector3(agent.target.transform.position.x, 0, agent.target.transform.position.z);
                Vector3 agentFlat = new Vector3(agent.transform.position.x, 0, agent.transform.position.z);
                dir = (targetFlat - agentFlat).normalized;

                agent.transform.rotation = Quaternion.LookRotation(dir);
                agent.transform.Translate(dir * Time.deltaTime*speed, Space.World);

                agent.anim.CrossFade("run");
            }
        }
    }

    public override void OnRelease()
    {
        agent.positionOK = false;
        agent.hasAddMove = false;
        base.OnRelease();
    }
}
