/*
 * Moves a pooled laser bolt while isEnable is set, forward normally and backward in fire-game
 * mode. A bolt is retired on timeout or on any trigger hit. Retiring shows a LaserImpulse effect
 * one unit above the bolt, or LaserImpulse2 at the bolt in fire-game mode, and returns the bolt to
 * BulletManager's cache. An Agent that is hit takes hurt through Hurt and GetInjured and, unless
 * it is a stone, is given an injured action. A DropItem that is hit is killed.
 */
using UnityEngine;

public class ShortLaser : MonoBehaviour {
	public bool isEnable;
	/// <summary>
	/// These fields are not serialized, so whatever spawns the bolt must set speed, damage and mode
	/// in code.
	/// </summary>
	[System.NonSerialized]
	public float laserSpeed;
	[System.NonSerialized]
	public int hurt;
	[System.NonSerialized]
	public float destroyMyselfTime=3f;
	[System.NonSerialized]
	public bool isFireGame;
	float survivalTime;
	
	// Update is called once per frame
	void Update () {
		if(isEnable){
			if(!isFireGame){
				gameObject.transform.Translate(Vector3.forward * Time.deltaTime * laserSpeed);
			}else{
				// In fire-game mode the bolt travels along its local back direction.
				gameObject.transform.Translate(-Vector3.forward * Time.deltaTime * laserSpeed);
			}
			survivalTime += Time.deltaTime;
			if(survivalTime > destroyMyselfTime){
				GameObject laserImpulse =null;
				if(!isFireGame){
					laserImpulse = EffectManager.instance.Get("LaserImpulse");
					laserImpulse.transform.position = gameObject.transform.position + Vector3.up;
				}else{
					laserImpulse =EffectManager.instance.Get("LaserImpulse2");
					laserImpulse.transform.position=gameObject.transform.position;
				}
				Effect effect = laserImpulse.gameObject.GetComponent<Effect>();
				effect.isEnable = true;
				// survivalTime and isEnable are cleared so a cached bolt starts a fresh lifetime
				// when reused.
				survivalTime = 0f;
				gameObject.SetActive (false);
				isEnable = false;
				BulletManager.instance.PutInCache (this.gameObject);
			}
		}
	}

	void OnTriggerEnter(Collider other){
		GameObject laserImpulse=null;
		if(!isFireGame){
			laserImpulse = EffectManager.instance.Get("LaserImpulse");
			laserImpulse.transform.position = gameObject.transform.position + Vector3.up;
		}else{
			laserImpulse =EffectManager.instance.Get("LaserImpulse2");
			laserImpulse.transform.position=gameObject.transform.position;
		}
		Effect effect = laserImpulse.gameObject.GetComponent<Effect>();
		effect.isEnable = true;
		survivalTime = 0f;

		if(other.gameObject.GetComponent<Agent>()!=null){
			Agent agent=other.gameObject.GetComponent<Agent>();
			agent.Hurt=hurt;
			agent.GetInjured(transform.position);
			// Stone agents take damage but skip the injured action.
			if(!agent.isStone){
				agent.HandleAction(ActionFactory.CreateAction(ActionType.injured));
			}
		}else if(other.gameObject.GetComponent<DropItem>()!=null){
			DropItem dropItem=other.GetComponent<DropItem>();
			dropItem.Killed();
			gameObject.SetActive(false);
		}
		// Every trigger contact retires the bolt, whether or not it hit an Agent or DropItem.
		gameObject.SetActive (false);
		BulletManager.instance.PutInCache (this.gameObject);
	}
}
