/*
 * Moves an agent between random points at agent.speed. InitMonster mode uses the boss migration
 * points and Fire mode uses the current zone's born points. Whenever the agent comes within 2
 * units of its point, GetNewTarget picks another and turns the agent toward it. Idle, dead,
 * injured, move and fireRain actions are accepted.
 */
using UnityEngine;

public class StateMigration:BaseState
{
    private float speed;

    Vector3 target;
    Vector3 targetDir;

    private int pointIndex;
    private int lastPointIndex;
    public StateMigration(FSM _FSM)
        :base(_FSM)
    {
        // Refreshed in OnActive as well, so each activation uses the agent's current speed.
        speed = agent.speed;
    }

    public override bool DealAction(BaseAction a)
    {
        if (a.type ==ActionType.idle ||a.type==ActionType.dead||a.type == ActionType.injured||a.type==ActionType.move||a.type==ActionType.fireRain)
        {
            return true;
        }

        return false;
    }

    public override void OnActive()
    {
        speed = agent.speed;
        base.OnActive();

        GetNewTarget();
    }

    public override void Update()
    {
        agent.anim.Play("run");
        agent.transform.Translate(targetDir * Time.deltaTime * speed, Space.World);
        if ((agent.transform.position - target).magnitude < 2)
        {
            GetNewTarget();
        }
    }

    private void GetNewTarget()
    {
        if (agent.currentGame == CurrentGame.InitMonster)
        {
            pointIndex = Random.Range(0, BattleManager.instance.bossMigrationPoints.Count);
            target = BattleManager.instance.bossMigrationPoints[pointIndex].position;
        }
        else if (agent.currentGame == CurrentGame.Fire)
        {
            // In Fire mode the loop rerolls until the index differs from the previous pick, so
            // consecutive points differ.
            while (pointIndex == lastPointIndex)
            {
                 pointIndex = Random.Range(0, FireManager.instance.currentZone.bornPoints.Count);
            }
            lastPointIndex = pointIndex;
            target = FireManager.instance.currentZone.bornPoints[pointIndex].position;
        }
        // The direction is computed once per point, so the agent travels in a straight line until
        // it arrives.
        targetDir = (target - agent.transform.position).normalized;

        agent.transform.LookAt(target);
    }
    public override void OnRelease()
    { 
        base.OnRelease();
    }
}
