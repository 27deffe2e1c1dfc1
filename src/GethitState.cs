/*e
 *č¢«ę“¾ē¶ęē±»é»č¾
 */
using UnityEngine;

public class GethitState : BaseState1
{
    //åØęŖē¶ęēę¶é“
    public float gethitTime;
    /// <summary>
    /// The stagger lasts 0.5 seconds of accumulated frame time.
    /// </summary>
    private float gethitLength = 0.5f;

    public GethitState()
    {
        currentActionID = FSMActionID.Gethit;
        gethitTime = 0;
    }

    /// <summary>
    /// Frame time builds up on each call. Once it passes 0.5 seconds, the timer resets and HP is
    /// checked against 30% of makHP. With a makHP of 100, an npcHP of 0 gives HPZero, 25 gives
    /// HPWarn and 40 returns the NPC to patrolling.
    /// </summary>
    public override void Reason(Transform self)
    {
        gethitTime += Time.deltaTime;
        NPCControl curselfScript = self.GetComponent<NPCControl>();

        if (gethitTime > gethitLength)
        {

            // The reset lets the count start from zero if this state object runs again.
            gethitTime = 0;
            if (curselfScript.npcHP < curselfScript.makHP*0.3)
            {
                //åę­» ē¶c ęč½¬ēę­»äŗ”ē¶ęåę¢ åä»¶ HPZero
                if (curselfScript.npcHP <= 0)
                {
                    curselfScript.agentFlag = false;
                    curselfScript.npcAgent.enabled = false;
                    curselfScript.npcObs.enabled = false;
                    curselfScript.ChangeCurStat(Transition.HPZero, null);

                    return;
                }

                // ē¶cęč½¬ēééæē¶ęåę¢åä»¶ HPWarn

                if (curselfScript.npcObs.enabled)
                {
                    curselfScript.npcObs.enabled = false;
                }



                // HPWarn leaves with the obstacle off and agentFlag set, so the NPC can path away.
                if (!curselfScript.agentFlag)
                {
                    curselfScript.agentFlag = true;
                }

                curselfScript.ChangeCurStat(Transition.HPWarn, null);
                return;
            }

            //ä»ē¶åŗē±»å®ä¾ č®”ę¶åæé” éē½®ē¶ęćē¶ęē®”ē¶ęåę¢åę­¢č¢«ę“¾ē¶ę

            GotoPatroling(curselfScript);

        }

    }

    /// <summary>
    /// The hit animation is requested on every call while the state is active.
    /// </summary>
    public override void Act(Transform self)
    {

        NPCControl curselfScript = self.GetComponent<NPCControl>();

        //ę­ę¾č¢«ę“¾åØē»

        curselfScript.npcAnimation.Play(PlayerAnimation.PlayerAnimationStatus.a_beHit);
 
    }
}
