/*e
 *éæēē¶ęē±»é»č¾
 */
using UnityEngine;

public class EscapeState : BaseState1
{
    public EscapeState()
    {
        currentActionID = FSMActionID.Escape;
    }

    /// <summary>
    /// The escape point is picked only once, while target is still null: Red takes Point1 under
    /// EscapePosint and any other faction takes Point2. Once the NPC is within 2 units of that
    /// point, it returns to patrolling.
    /// </summary>
    public override void Reason(Transform self)
    {
        NPCControl curselfScript = self.GetComponent<NPCControl>();


        //å¾å°éæē®ę å°ēäøå¾å

        if (target == null)
        {

            if (curselfScript.npcFaction == Factions.Red)
            {

                target = GameObject.Find("EscapePosint").transform.FindChild("Point1");
            }
            else
            {

                target = GameObject.Find("EscapePosint").transform.FindChild("Point2");
            }

        }


        //å¤ę­ē®ę äøč§č²çč·ē¦»
        float distance = Vector3.Distance(self.position, target.position);

        // For example, at 1.5 units away it switches to patrolling, while at 3 units it keeps
        // running.
        if (distance < 2)
        {

            //ä»ē¶åŗē±»å®ä¾ ē¶ęē®” č°ēØē¶ęåę¢åę­¢ē¶ę
            GotoPatroling(curselfScript);
        }

    }

    /// <summary>
    /// Act reads target directly, so it relies on Reason having assigned the escape point first. On
    /// the server, with the agent enabled, the NPC is routed there.
    /// </summary>
    public override void Act(Transform self)
    {
        NPCControl curselfScript = self.GetComponent<NPCControl>();

        //ē®ę äøŗNavMeshAgentćē§»åØå¤ē
        if (curselfScript.isServer&&curselfScript.npcAgent.enabled)
        {

            curselfScript.npcAgent.SetDestination(target.position);

        }


        //ę­ę¾åØē»
        curselfScript.npcAnimation.Play(PlayerAnimation.PlayerAnimationStatus.a_forward_run);
    }
}
