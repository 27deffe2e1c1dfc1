/*e
 *ęčæ½ēē¶ęē±»é»č¾
 */
using UnityEngine;

public class ChasingStat : BaseState1
{
    /// <summary>
    /// Tags this state with the Chasing action id, which Reason also shows on the NPC's debug text.
    /// </summary>
    public ChasingStat()
    {
        currentActionID = FSMActionID.Chasing;
    }

	/// <summary>
	/// Each call first checks the target: if CheckTarget fails, or the target is farther than
	/// chasingDis, the NPC goes back to patrolling. Otherwise it aims the gun point at the target
	/// and casts two parallel-offset rays. Only when both rays hit the target's own GameObject does
	/// it fire the ReachPlayer transition.
	/// </summary>
	public override void Reason(Transform self)
    {
        NPCControl curselfScript = self.GetComponent<NPCControl>();

        curselfScript.TestTxt.text = currentActionID.ToString();

        if(!CheckTarget())
        {
            GotoPatroling(curselfScript);            
        }
        else
        {
            curselfScript.gunPoint.LookAt(target.position);

            float distance = Vector3.Distance(self.position, target.position);

            if (distance < chasingDis)
            {
                float offset = 0.15f;

                // The two ray origins sit 0.15 units on either side of the gun point along the
                // world x axis.
                Vector3 rayLeftPos = curselfScript.gunPoint.position + Vector3.right * offset;
                Vector3 rayRightPos = curselfScript.gunPoint.position + Vector3.left * offset;

                // Each direction is the gun's forward scaled by the distance, plus the same
                // sideways offset and one unit up. For a distance of 4 and a forward of (0,0,1),
                // the direction is (0.15,1,4). The rays are only cast up to distance + 0.1 units.
                Vector3 rayLeftDir = curselfScript.gunPoint.forward * distance + Vector3.right * offset + Vector3.up;
                Vector3 rayRightDir = curselfScript.gunPoint.forward * distance + Vector3.left * offset + Vector3.up;

                Ray ray_Left = new Ray(rayLeftPos, rayLeftDir);
                Ray ray_Right = new Ray(rayRightPos, rayRightDir);

                RaycastHit hit_Left;
                RaycastHit hit_Right;

                //ē»åŗå°ēŗæ2äøŖęē„ēŖå£ęŖåę
                if (Physics.Raycast(ray_Left, out hit_Left, distance + 0.1f) && Physics.Raycast(ray_Right, out hit_Right, distance + 0.1f)) 
                {
                    //1. å¤ęęÆå¦ēŖē ę 2. åä»¶å
                    if (hit_Left.collider.gameObject == target.gameObject && hit_Right.collider.gameObject == target.gameObject)
                    {
                        Debug.Log("靠近并看到敌人, 准备射击: "+target.name);
                        // The agent flag and the NavMeshAgent are turned off and npcObs is turned
                        // on before the transition, so the NPC stops path-following when it
                        // switches to attacking.
                        curselfScript.agentFlag = false;
                        curselfScript.npcAgent.enabled = false;
                        curselfScript.npcObs.enabled = true; 
                        curselfScript.ChangeCurStat(Transition.ReachPlayer, target);
                    }
                    else
                    {
                        // A hit on something other than the target only logs. The NPC stays in
                        // Chasing and tests again on the next call, and it does the same when
                        // either ray hits nothing.
                        Debug.Log("追击敌人 射线对象: "+hit_Left.collider.name+"目标: "+target.name);
                         
                    }
                }

            }
            else
            {
                //ä»ē¶åŗē±»å®ä¾ ē¶ęē®” č°ēØē¶ęåę¢åę­¢ē¶ę
                GotoPatroling (curselfScript);
            }
        }
    }

    /// <summary>
    /// Steering runs only on the server, while the run animation plays on every instance. A null
    /// target returns early and skips the animation as well.
    /// </summary>
    public override void Act(Transform self)
    {
        NPCControl curselfScript = self.GetComponent<NPCControl>();

        //å¾å°ē®ę ćē„čåØē® ē§»åØ

        if (curselfScript.isServer)
        {
            if (target == null)
            {
                return;
            } 
            // The destination is set only while the agent is enabled, since Reason disables it on
            // reaching the target.
            if(curselfScript.npcAgent.enabled)
            curselfScript.npcAgent.SetDestination(target.position);
        }

        //ę­ę¾å¨ē» čåŗåØē» 
 
        curselfScript.npcAnimation.Play(PlayerAnimation.PlayerAnimationStatus.a_forward_run);
    }

}
