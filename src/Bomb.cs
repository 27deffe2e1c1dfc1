/*
 * Flies from its launch direction along a curve pulled steadily downward. On touching any trigger
 * it spawns a smoke effect, deals 1000 damage to every non-Firend Agent within 30 units and
 * deactivates itself.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {
    public Vector3 gunVector3;
    private Vector3 myVector3;
    public bool calculate=false;
    private string myName = "BOMB";
    private float G = -0.5f;
    private float speed = 40.0f;
    private float minAngle = 0;
    private float maxAngle = 89.0f;
    private float myAngle=0;
    public int hurt = 0;
    private float explodeRadius = 30f;

	// Update is called once per frame
	void Update () {
        // gunVector3 is copied once per flight; calculate must be set back to false before reuse,
        // or the old direction is kept.
        if (!calculate)
        {
            myVector3 = gunVector3;
            calculate = true;
        }
        // The y component drops by 0.5 each second, about 0.0083 per frame at 60 fps. The step
        // taken is that vector times deltaTime times 40, in the bomb's local axes.
        float addY = G * Time.deltaTime;
        myVector3 += new Vector3(0, addY, 0);
        transform.Translate(myVector3 * Time.deltaTime * speed);

	}
    void OnTriggerEnter(Collider other)
    {
        GameObject smoke = EffectManager.instance.Get("WFX_ExplosiveSmokeBig");
        smoke.transform.position = this.gameObject.transform.position;
        Effect smokeEffect = smoke.gameObject.GetComponent<Effect>();
        smokeEffect.isEnable = true;
        Collider[] objsInRange = Physics.OverlapSphere(transform.position, explodeRadius);
        foreach (var entity in objsInRange)
        {
            Agent agent = entity.gameObject.GetComponent<Agent>();
            if (agent != null)
            {
                if (agent.enemyType != EnemyType.Firend)
                {
                    agent.Hurt = 1000;
                    agent.GetInjured(transform.position);
                }
            }
        }
        this.gameObject.SetActive(false);
    }
}
