/*
 * Fireball that flies straight at the spot where the player stood and hurts the player on arrival;
 * hits on the way slow it and wear it down. On arrival or when worn out it goes back to
 * BulletManager's cache with speed and hp reset.
 */
using UnityEngine;

public class BossFireBall : MonoBehaviour {
    public float speed = 30f;//飞行速度
    private Message mBlood;
    private Message mHurt;
    private Vector3 target;
    private float deltaTime;
    private int fireBallAttack = 35;
    private int hp = 3;//消息燃烧弹可以被燃烧枪的火焰打死

	// Use this for initialization
	void Start () {
        mBlood = new Message(MsgType.Blood);
        mHurt = new Message(MsgType.Hurt);
	}

    // Runs each time the pool hands the fireball out, so each launch aims at the player's current
    // position.
    void OnEnable()
    {
        target = BattleManager.instance.Player.transform.position;
    }
	
	// Update is called once per frame
	void Update () {
        deltaTime += Time.deltaTime;
        if (deltaTime > 3)
        {
            deltaTime = 0;
            // Every 3 s speed recovers by 6, capped at 30, while each trigger hit takes 6 away;
            // three quick hits take hp from 3 to 0 and speed from 30 to 12, sending it back to the
            // cache.
            speed += 6f;
            if (speed >= 30f)
            {
                speed = 30f;
            }
        }
        if (speed <= 0 || hp <= 0)
        {
            speed = 30f;
            hp = 3;
            BulletManager.instance.PutInCache(this.gameObject);
        }
        if ((target - transform.position).magnitude < 3)
        {
            speed = 30f;
            mBlood.send();
            mHurt["attack"] = fireBallAttack;
            mHurt.send();
            hp = 3;
            BulletManager.instance.PutInCache(this.gameObject);
        }
        transform.position += (target - transform.position).normalized * speed * Time.deltaTime;
	}

    void OnTriggerEnter(Collider other)
    {
        speed -= 6;
        hp--;
    }

}
