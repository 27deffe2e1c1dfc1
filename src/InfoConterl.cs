/*
 * Holds a character's health, name and faction, forwards damage to the NPC or player network
 * commands, and keeps the health slider in step with currentHP each frame.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class InfoConterl : MonoBehaviour {

    public bool isDeath = false;
    public Slider hpSlider;
    public string pName;
    public int currentHP;

    public Factions objFaction;

    private int makHP = 100;


    public void GetHit(int attValue) {

		NPCControl npc = transform.GetComponent<NPCControl>();
		PlayerConterl pc = transform.GetComponent<PlayerConterl>();
		if ( npc != null ) 
		{
			Debug.Log("GetHit" + attValue);
			npc.CmdGethitDistribution(attValue);
		}
		else if ( pc != null ) 
		{
			
			// RpcPlayHit gets the health expected after this hit, e.g. 100 - 30 = 70, before the
			// damage command is sent.
			pc.RpcPlayHit(currentHP - attValue);
			pc.CmdPlayGethitDistribution(attValue);
		}

    }

    void Update () {

        // makHP is fixed at 100, so currentHP 70 shows as 0.7.
        hpSlider.value = currentHP * 1.0f / makHP;
        // Not means unset; the faction is copied from the NPC or player component, retried every
        // frame until one is found.
        if (objFaction == Factions.Not) {
            NPCControl npc = GetComponent<NPCControl>();
            if (npc != null) {
                objFaction = npc.npcFaction;
            } else {
                PlayerConterl pc = GetComponent<PlayerConterl>();
                if (pc != null) {
                    objFaction = pc.pFaction;
                }
            }

        }

    }




}
