/*
 * Flies a rocket along its local forward while isEnable is set. If it times out, it plays its
 * sound and shows a SeekerHit effect, then returns to BulletManager's cache after half a second.
 * On a trigger hit while it flies it does the same, damages every Agent that is not Firend and kills
 * every DropItem within explodeRadius, then returns to BulletManager's cache after half a second.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {
	public bool isEnable;
	public float rocketSpeed;
	public Vector3 dir;
	public int hurt;
	[System.NonSerialized]
	public float destroyMyselfTime=3f;
	float survivalTime;
	float explodeRadius=25f;
	
	// Update is called once per frame
	void Update () {
		if(isEnable){
			// Translate uses local space, so the rocket follows its own facing, not the world
			// axis.
			gameObject.transform.Translate(Vector3.forward * Time.deltaTime * rocketSpeed);
			survivalTime += Time.deltaTime;
			if(survivalTime > destroyMyselfTime){
				transform.GetComponent<AudioSource>().Play();
				GameObject effect =EffectManager.instance.Get("SeekerHit");
				effect.transform.position=gameObject.transform.position;
				Effect particleEffect=effect.gameObject.GetComponent<Effect>();
				particleEffect.isEnable=true;
				isEnable=false;
				Invoke("SetActiveFalse",0.5f);
			}
		}
	}

	void OnTriggerEnter(Collider other){
		if(!isEnable){
			return;
		}
		transform.GetComponent<AudioSource>().Play();
		GameObject effect =EffectManager.instance.Get("SeekerHit");
		effect.transform.position=gameObject.transform.position;
		Effect particleEffect=effect.gameObject.GetComponent<Effect>();
		particleEffect.isEnable=true;
		// The blast checks every collider within 25 units of the rocket's position, not only the
		// one it struck.
		Collider[] colliders=Physics.OverlapSphere(transform.position,explodeRadius);
		foreach(Collider c in colliders){
			if(c.gameObject.GetComponent<Agent>()!=null){
				Agent agent=c.gameObject.GetComponent<Agent>();
				// Agents of type Firend are skipped, so allies in range take no damage.
				if(agent.enemyType!=EnemyType.Firend){
					// The damage value is assigned to Hurt first, then GetInjured is called with
					// the blast centre.
					agent.Hurt=hurt;
					agent.GetInjured(transform.position);
				}
			}else if(c.gameObject.GetComponent<DropItem>()!=null){
				DropItem dropItem=c.GetComponent<DropItem>();
				dropItem.Killed();
			}
		}
		isEnable=false;
		Invoke("SetActiveFalse2",0.5f);
	}

	/// <summary>
	/// Clears survivalTime and isEnable so a reused rocket starts a fresh lifetime and stays still
	/// until it is enabled again.
	/// </summary>
	void SetActiveFalse(){
		survivalTime = 0f;
		gameObject.SetActive (false);
		isEnable = false;
		BulletManager.instance.PutInCache (this.gameObject);
	}
	void SetActiveFalse2(){
		survivalTime = 0f;
		gameObject.SetActive (false);
		BulletManager.instance.PutInCache (this.gameObject);
	}
}
