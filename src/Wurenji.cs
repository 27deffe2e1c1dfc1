/*
 * Flies a pooled object across the scene. Each enable picks a random side, and it then moves
 * forward at 7 units per second and turns between 6 and 8 seconds. It returns itself to
 * MonsterManager's cache after 14 seconds, or when a trigger hit brings hp to 0 or below, which
 * also calls BattleManager.Drop at its position.
 */
using UnityEngine;

public class Wurenji : MonoBehaviour {
    int hp = 1;
    bool bornLeft;
    float speed = 7;
    Animation anim;
    float deltaTime = 0;
    bool hasRotate = false;

	void Start () {
        anim = GetComponent<Animation>();
	}

    void OnEnable()
    {
        bornLeft = Random.Range(0, 2) == 0 ? true : false;
        hasRotate = false;
        deltaTime = 0;
        if (bornLeft)
        {
            gameObject.transform.position = new Vector3(-50, 8, 50);
            gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        }
        else
        {
            gameObject.transform.position = new Vector3(50, 8, 50);
            gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
        }
    }


	void Update () {
        deltaTime += Time.deltaTime;
        // Checked before the turn so that past 8 s the turn stops; turning at 100 degrees per
        // second for about 2 s gives roughly 200 degrees.
        if (deltaTime > 8 && !hasRotate)
        {
            hasRotate = true;
        }
        if (deltaTime > 6 && !hasRotate)
        {
            transform.Rotate(new Vector3(0, -100 * Time.deltaTime, 0), Space.World);
        }
        gameObject.transform.Translate(Vector3.forward * Time.deltaTime * speed);
        anim.Play("run");
        if (deltaTime > 14)
        {
            MonsterManager.instance.PutInCache(gameObject);
        }
	}

    void OnTriggerEnter(Collider other)
    {
        hp--;
        if (hp <= 0)
        {
            MonsterManager.instance.PutInCache(gameObject);
            BattleManager.instance.Drop(transform.position);
        }
    }
}
