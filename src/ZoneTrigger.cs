/*
 * When the Capsule enters, makes this trigger's parent FireZone FireManager's current zone, stops
 * FireManager's coroutines, and starts the zone's monsters and showMessage. It then applies
 * per-zone extras: particles if the zone has any, a stone guide in zone 2, sky box rotation in
 * zone 3, and the SKY material plus rotation in zones 5 and 6. It runs on every entry.
 */
using UnityEngine;

public class ZoneTrigger : MonoBehaviour {
	bool firstTrigger=true;
	Message mShowMessage=new Message(MsgType.showMessage);
	Message mStoneGuide=new Message(MsgType.stoneGuide);

	void OnTriggerEnter(Collider other){
		if(other.gameObject.name=="Capsule"){
			// Coroutines are stopped before currentZone changes, so nothing started for the
			// previous zone keeps running into the new one.
			FireManager.instance.StopCoroutine();//摧毁完所有的协程。
			FireManager.instance.currentZone=transform.parent.GetComponent<FireZone>();
			print(FireManager.instance.currentZone.ID+"当前关卡ID");
			FireManager.instance.TriggerNewZone();
			FireManager.instance.TriggerZoneMonster();
			mShowMessage["case"]=transform.parent.GetComponent<FireZone>().ID;
			mShowMessage.send();
			if(transform.parent.GetComponent<FireZone>().paticles.Count!=0){
				FireManager.instance.TriggerZonePaticles();
			}
			if(transform.parent.GetComponent<FireZone>().ID==3){
				FireManager.instance.SkyBoxRotate=true;
			}
			if(transform.parent.GetComponent<FireZone>().ID==2){
				mStoneGuide.send();
			}
			if(transform.parent.GetComponent<FireZone>().ID==5||transform.parent.GetComponent<FireZone>().ID==6){
				// The SKY material is loaded from Resources on each entry into zone 5 or 6.
				Camera.main.GetComponent<Skybox>().material=Resources.Load("SKY") as Material;
				FireManager.instance.SkyBoxRotate=true;
			}
		}
	}
}
