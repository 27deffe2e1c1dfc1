/*
 * Drives an NPC's patrol between six fixed waypoints found under the Patrolings object when the
 * state is built. Reason picks and replaces random waypoints and hands the NPC to the ReachPlayer
 * transition when NewTargetCheck returns a target. Act moves the nav agent toward the waypoint on
 * the server only and plays the run animation everywhere.
 */
using UnityEngine;

public class PatrolingState : BaseState1 {

	public Transform[] patrolingpoints;

	public PatrolingState(){
		currentActionID = FSMActionID.Patroling;
		//巡逻点，写死
		patrolingpoints = new Transform[]{ GameObject.Find ("Patrolings").transform.FindChild ("Point1"),
			GameObject.Find ("Patrolings").transform.FindChild ("Point2"),
			GameObject.Find ("Patrolings").transform.FindChild ("Point3"),
			GameObject.Find ("Patrolings").transform.FindChild ("Point4"),
			GameObject.Find ("Patrolings").transform.FindChild ("Point6"),
			GameObject.Find ("Patrolings").transform.FindChild ("Point7")
		};

	}
	public override void Reason (Transform self)
	{
		NPCControl npcControl=self.GetComponent<NPCControl>();

		// This sets the first waypoint; when a waypoint is within 2 units, a new random one is
		// drawn, and it can be the same point.
		if (target == null) {
			target = patrolingpoints [Random.Range (0, patrolingpoints.Length)];
		}

		float dis=Vector3.Distance(target.position,self.position);
		if(dis<2f){
			target = patrolingpoints [Random.Range (0, patrolingpoints.Length)];
		}
		//检查
		Transform newTarget = NewTargetCheck (self);
		if (newTarget!=null) {
			// The nav agent is turned off before the obstacle is turned on, so the NPC leaves
			// pathing before the chase state begins.
			npcControl.agentFlag=false;
			npcControl.npcAgent.enabled=false;
			npcControl.npcObs.enabled=true;
			npcControl.ChangeCurStat (Transition.ReachPlayer, newTarget);
		}
	}
	public override void Act (Transform self)
	{
		NPCControl npcControl=self.GetComponent<NPCControl>();
		if (npcControl.isServer) {
			if (target == null) {
				target = patrolingpoints [Random.Range (0, patrolingpoints.Length)];
			}
			// SetDestination is called only while the agent is enabled, which Reason turns off on
			// the change to chasing.
			if(npcControl.npcAgent.enabled){
				npcControl.npcAgent.SetDestination (target.position);
			}
		}
		npcControl.npcAnimation.Play (PlayerAnimation.PlayerAnimationStatus.a_forward_run);
	}
	///检测玩家自己有无符合距离的玩家
	private Transform CheckPlayerDis(Transform self,System.Collections.Generic.List<GameObject> ps){
		foreach (GameObject p in ps) {
			if (p==null||p.GetComponent<InfoConterl> () == null) {
				continue;
			}
			if (p.GetComponent<InfoConterl> ().currentHP <= 0) {
				continue;
			}
			if (Vector3.Distance (self.position, p.transform.position) < chasingDis) {
				return p.transform;
			}
		}
		return null;
	}



}
