/*
 * Handles the object named Capsule entering a warp gate. It either moves that object to the "In"
 * point of the zone object named Zone plus WarpGateToWhichZone, or, when isWarpGateNotDrop is
 * false, sends a getNewFireGun message naming a weapon. A nonzero getMyRandomID set by
 * WarpGateManager overrides the inspector settings in zones 2 and 6, mapping each ID to one
 * outcome. The gate's parent is then deactivated, so each gate is used once.
 */
using UnityEngine;

public class WarpGateTrigger : MonoBehaviour {
	[System.NonSerialized]
	public int getMyRandomID;
	public int WarpGateToWhichZone;
	public int GetNewFireGun;
	public int HPPlus;
	public bool isWarpGateNotDrop=true;
	/// <summary>
	/// Each gate creates its messages once and reuses them for every send.
	/// </summary>
	Message mGetNewFireGun=new Message(MsgType.getNewFireGun);
	Message mFireBloodAdd=new Message(MsgType.fireBloodAdd);
	Message mFireRefreshHP=new Message(MsgType.Hurt);
	Message mFireBeWarped=new Message(MsgType.beWarped);

	void OnTriggerEnter(Collider other){
		if(other.gameObject.name=="Capsule"){
			if(getMyRandomID!=0){
				// In zone 2, ID 1 warps to zone 1, ID 2 warps to zone 5, and ID 3 grants weapon 2.
				if(FireManager.instance.currentZone.ID==2){
					switch(getMyRandomID){
					case 1:
						isWarpGateNotDrop=true;
						WarpGateToWhichZone=1;//其余的互斥。
						break;
					case 2:
						isWarpGateNotDrop=true;
						WarpGateToWhichZone=5;
						break;
					case 3:
						isWarpGateNotDrop=false;
						GetNewFireGun=2;
						break;
					default:
						break;
					}
				}

				// In zone 6, ID 1 warps to zone 5 and ID 2 grants weapon 3. Both zone checks read
				// currentZone, so it must be set by then.
				if(FireManager.instance.currentZone.ID==6){
					switch(getMyRandomID){
					case 1:
						isWarpGateNotDrop=true;
						WarpGateToWhichZone=5;
						break;
					case 2:
						isWarpGateNotDrop=false;
						GetNewFireGun=3;
						break;
					default:
						break;
					}
				}
			}


			if(isWarpGateNotDrop){
				// A warp to zone 1 resets triggers and moves the player, but sends no beWarped
				// message and gives no HP bonus.
				if(WarpGateToWhichZone==1){
					FireManager.instance.refreshAllTrigger(1);
					other.transform.position=GameObject.Find("Zone"+WarpGateToWhichZone).transform.FindChild("In").transform.position;
					transform.parent.gameObject.SetActive(false);
					return;
				}else{
					FireManager.instance.refreshAllTrigger(WarpGateToWhichZone);
					other.transform.position=GameObject.Find("Zone"+WarpGateToWhichZone).transform.FindChild("In").transform.position;
					mFireBeWarped["stage"]=WarpGateToWhichZone;
					mFireBeWarped.send();
					// The bonus applies only on a warp to zone 6 with HPPlus exactly 500, and it
					// is capped at HPMax. For example, HP 300 with max 600 becomes 800, then is
					// clamped to 600.
					if(WarpGateToWhichZone==6&&HPPlus==500){
						FireGun.HP+=500;
						if(FireGun.HP>=FireGun.HPMax){
							FireGun.HP=FireGun.HPMax;
						}
						// fireBloodAdd is sent first, then a Hurt message whose attack entry is 0.
						mFireRefreshHP["attack"]=0;
						mFireBloodAdd.send();
						mFireRefreshHP.send();
					}
				}
			}else{
				// Values of GetNewFireGun other than 2 and 3 send nothing, but the gate is still
				// deactivated.
				switch (GetNewFireGun) {
				case 2:
					mGetNewFireGun["type"]="AttackXuanfeng";
					mGetNewFireGun.send();
					break;
				case 3:
					mGetNewFireGun["type"]="AttackBoss";
					mGetNewFireGun.send();
					break;
				default:
					break;
				}
			}
			transform.parent.gameObject.SetActive(false);
		}
	}
}
