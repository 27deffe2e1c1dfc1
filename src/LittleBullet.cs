/*
 * Moves a pooled enemy bullet toward a target point each frame and hands it back to
 * BulletManager's cache when one of three things happens: 4 seconds pass, it loses its five hit
 * points, or it reaches the target or touches the object named "Capsule". Only the last case sends
 * a Blood message and a Hurt message carrying attack.
 */
using UnityEngine;

public class LittleBullet : MonoBehaviour {
	[System.NonSerialized]
	public bool isFireGame;
	public Vector3 target;
	[System.NonSerialized]
	public int attack;
	private float deltaTime;
	private Message mBlood;
	private Message mHurt;
	private float speed=50f;
	private int hp = 5;

	// Use this for initialization
	void Start () {
		hp = 5;
		// Outside fire-game mode the target is fixed to the player's position at Start, so the
		// bullet flies to where the player was, not after them.
		if (!isFireGame) {
			target = BattleManager.instance.Player.transform.position;
		}else{
			speed=20f;
		}
		mBlood=new Message(MsgType.Blood);
		mHurt=new Message(MsgType.Hurt);
	}
	
	// Update is called once per frame
	void Update () {
		deltaTime += Time.deltaTime;
		if(hp<1){
			hp = 5;
			speed=isFireGame?30f:50f;
			deltaTime=0;
			BulletManager.instance.PutInCache (this.gameObject);
			return;
		}
		if(deltaTime > 4f){
			hp = 5;
			speed=isFireGame?30f:50f;
			deltaTime=0;
			BulletManager.instance.PutInCache (this.gameObject);
			return;
		}
		// Ending within 1 unit of the target counts as a hit.
		if((target-transform.position).magnitude<1f){
			if(!isFireGame){
				speed=50f;
			}else{
				speed=30f;
			}
			hp = 5;
			deltaTime=0;
			BulletManager.instance.PutInCache(this.gameObject);
			mBlood.send();
			mHurt["attack"]=attack;
			mHurt.send();
			return;
		}
		transform.position += (target - transform.position).normalized * speed * Time.deltaTime;
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.name=="Capsule"){
			mBlood.send();
			mHurt["attack"]=attack;
			mHurt.send();
			hp = 5;
			speed=isFireGame?30f:50f;
			deltaTime=0;
			BulletManager.instance.PutInCache(this.gameObject);
			return;
		}
		// Each other collider slows the bullet by 6 and costs one hit point. From 50, five such
		// hits leave speed 20 and hp 0, and the next Update recycles it.
		speed=speed-6;
		hp--;
	}
}
