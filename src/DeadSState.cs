/*e
 *ę­»äŗ”ē¶ęē±»é»č¾
 */
using UnityEngine;

public class DeadSState : BaseState1
{

    /// <summary>
    /// Guards Act so the death sequence runs once per state instance. It is set before the
    /// NPCControl lookup, so a missing component does not cause a retry.
    /// </summary>
    public bool isPlayed ;
    /// <summary>
    /// When true, the game-over check is skipped and only the death count is sent.
    /// </summary>
    public bool isReloadState;

    public DeadSState() 
    {
        isPlayed = false;       
        currentActionID = FSMActionID.Dead;
    }


    /// <summary>
    /// Left empty, so this state never leaves Dead on its own.
    /// </summary>
    public override void Reason(Transform self)
    {

    }

    public override void Act(Transform self)
    {
        if (!isPlayed)
        {
            isPlayed = true;

            //ę­ę¾ę­»äŗ”čåØē»
            NPCControl curselfScript = self.GetComponent<NPCControl>();
            if(curselfScript==null)
            {
                return;
            }

             
             
            // Counting deaths and checking for game over happen only on the server.
            if (curselfScript.isServer)
            {
                curselfScript.CmdDeadCount(1);

                if (!isReloadState)
                {
                    GameObject.Find("NPCManager").GetComponent<NPCManager>().CheckGameOver(curselfScript.npcFaction);
                }
            }

            Debug.Log("-----------死亡动画---------");
            curselfScript.npcAnimation.Play(PlayerAnimation.PlayerAnimationStatus.a_death);
            // Turns off the CharacterController, npcObs and NavMeshAgent, so the body neither
            // moves nor takes part in navigation.
            self.GetComponent<CharacterController>().enabled = false;
            curselfScript.npcObs.enabled = false;
            curselfScript.agentFlag = false;
            curselfScript.npcAgent.enabled = false;

            //å¼ŗå 2ę”ę»ę”ę­»äŗ”ę¶ęēå¾åŗå”«åć
            if (GameObject.Find("GameIntegralEdition") != null)
            {

                // This runs only when an object named GameIntegralEdition exists in the scene. It
                // makes the Canvas UI show its reload display.
                GameObject.Find("Canvas").GetComponent<GameSceneUIController>().gameIntegralEdition.show(GameDataStatus.reload);

            }  

             
        }

    }

}
