/*
 * Moves a boss to agent.bossMoveTarget in two phases. It first turns toward the point at 360
 * degrees per second, then travels in a straight line at 30 units per second and snaps onto the
 * exact position. Init captures the start and end poses once per activation. Update ends the state
 * on the frame after the position is reached.
 */
using UnityEngine;

public class StateBossMigration : BaseState
{
    private Vector3 startPosition;
    private Vector3 finalPosition;
    private Vector3 dirToTarget;

    private Quaternion startRotate;
    private Quaternion finalRotate;

    private float rotateDeltaTime;
    private float rotateTime;

    private float moveDeltaTime;
    private float moveTime;

    private float distance;

    private bool rotateOK;
    private bool positionOK;

    public StateBossMigration(FSM _FSM)
        : base(_FSM)
    {

    }
    public override bool DealAction(BaseAction a)
    {
        // Accepts bossAttack, dead and elecBlock; every other action is left to the base class.
        if (a.type == ActionType.bossAttack || a.type == ActionType.dead||a.type==ActionType.elecBlock)
        {
            return true;
        }

        return base.DealAction(a);
    }

    public override void OnActive()
    {
        base.OnActive();
        Init();
    }

    private void Init()
    {
        moveDeltaTime = 0;
        rotateDeltaTime = 0;
        startPosition = agent.transform.position;
        finalPosition = agent.bossMoveTarget.position;

        startRotate = agent.transform.rotation;


        dirToTarget = (finalPosition - startPosition).normalized;
        finalRotate.SetLookRotation(dirToTarget);
        // Example: a 90 degree turn takes 90 / 360 = 0.25 s; a zero angle marks the rotation done
        // immediately.
        rotateTime = Vector3.Angle(agent.transform.forward, dirToTarget) / 360;

        rotateOK = (rotateTime == 0);

        distance = (finalPosition - startPosition).magnitude;

        // Example: 60 units at 30 units per second takes 2 s; a zero distance marks the position
        // reached at once.
        moveTime = distance / 30f;

        positionOK = moveTime == 0 ? true : false;
    }

    public override void Update()
    {
        agent.anim.Play("run");
        if (!rotateOK)
        {
            rotateDeltaTime += Time.deltaTime;

            if (rotateDeltaTime >= rotateTime)
            {
                rotateOK = true;
            }

            float rotateFactor = rotateDeltaTime / rotateTime;
            Quaternion rotation = Quaternion.Slerp(startRotate, finalRotate, rotateFactor);
            agent.transform.rotation = rotation;
        }

        if (rotateOK)
        {
            // hasFinished is set on the frame after positionOK becomes true, so the snapped
            // position is held for at least one frame.
            if (positionOK)
            {
                hasFinished = true;
            }

            moveDeltaTime += Time.deltaTime;

            // Snapping to finalPosition removes whatever overshoot or shortfall the frame-based
            // Translate steps leave.
            if (moveDeltaTime >= moveTime)
            {
                positionOK = true;
                agent.transform.position = finalPosition;
            }
            else
            {
                agent.transform.Translate(dirToTarget * Time.deltaTime * 30f, Space.World);
            }
        }
    }

    public override void OnRelease()
    {
        agent.hasAddBossMigration = false;
        base.OnRelease();
        Reset();
    }

    private void Reset()
    {

    }
}
