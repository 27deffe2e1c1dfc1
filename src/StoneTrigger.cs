/*
 * Wakes a dormant stone enemy the first time an object tagged SB1 enters its trigger. This only
 * happens while FireManager's current zone is this object's parent FireZone. Waking enables the
 * Agent, FSM and CharacterController, sets HP and attack from the zone ID, hides the ground glow,
 * and disables this collider and script so it fires only once.
 */
using UnityEngine;

public class StoneTrigger : MonoBehaviour {
	int zoneid;
	public bool firstTrigger=true;
	// Use this for initialization
	void Start () {
		// The zone ID is read once at Start, so the parent must carry a FireZone component.
		zoneid=transform.parent.GetComponent<FireZone>().ID;
	}

	void OnTriggerEnter(Collider other){
		// currentZone is null-checked before its ID is read, so triggers before any zone starts
		// are ignored.
		if(other.gameObject.tag=="SB1"&&firstTrigger&&FireManager.instance.currentZone!=null&&FireManager.instance.currentZone.ID==zoneid){
			Agent agent=GetComponent<Agent>();
			agent.enabled=true;
			agent.isStone=true;
			if(agent.enemyType==EnemyType.HuoQiLin){
				// Stats scale with the zone ID. In zone 2 a HuoQiLin gets 1100+600=1700 HP and
				// 45+50=95 attack, while the other types get 1900 HP.
				agent.HP=agent.HPMax=1100+300*FireManager.instance.currentZone.ID;
				agent.Attack=45+25*FireManager.instance.currentZone.ID;
				agent.speed=10f;
			}else if(agent.enemyType==EnemyType.RongYanGuai){
				agent.HP=agent.HPMax=1300+300*FireManager.instance.currentZone.ID;
				agent.Attack=45+25*FireManager.instance.currentZone.ID;
				agent.AttackRange=6f;
				agent.speed=5f;
			}else if(agent.enemyType==EnemyType.LieQuan){
				agent.HP=agent.HPMax=1300+300*FireManager.instance.currentZone.ID;
				agent.Attack=45+25*FireManager.instance.currentZone.ID;
				agent.AttackRange=7f;
				agent.speed=4f;
			}else if(agent.enemyType==EnemyType.XuanFeng){
				agent.HP=agent.HPMax=1300+300*FireManager.instance.currentZone.ID;
				agent.Attack=45+25*FireManager.instance.currentZone.ID;
				agent.speed=10f;
			}
			GetComponent<FSM>().enabled=true;
			GetComponent<CharacterController>().enabled=true;
			transform.FindChild("groundGlow").gameObject.SetActive(false);
			GetComponent<BoxCollider>().enabled=false;
			GetComponent<StoneTrigger>().enabled=false;
			firstTrigger=false;

		}
	}
}
