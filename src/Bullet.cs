/*
 * Straight-flying shot that moves along dir while isEnable is set and goes to EffectManager's
 * cache 0.3 s after it deactivates, whether it timed out or hit something. An Agent hit applies
 * hurt, knockback and an injured action; a DropItem hit collects it; anything else shows a fire
 * impact effect.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {


    public bool isEnable = false;
    public string myName;
    public float speed;


    public float destroyMyselfTime = 1.5f;
    private float survivalTime = 0;
    public Vector3 dir;
    public int hurt;
    private ParticleSystem particle;
    private ParticleSystem.EmissionModule emission;
    private TrailRenderer trail;
	// Use this for initialization
	void Start () {
	    particle =GetComponent<ParticleSystem>();
        emission = GetComponent<ParticleSystem>().emission;
        trail = GetComponent<TrailRenderer>();
	}
    

	
	// Update is called once per frame
	void Update () {

        
        if (isEnable)
        {
            // Translate moves in the bullet's local axes, so dir is taken relative to its own
            // rotation.
            gameObject.transform.Translate(dir * Time.deltaTime * speed);
            survivalTime += Time.deltaTime;
            if(survivalTime > destroyMyselfTime)
            {
                survivalTime = 0;
                this.gameObject.SetActive(false);
                isEnable = false;
                // The pool used is EffectManager's, reached through SetEnable after the 0.3 s
                // delay.
                Invoke("SetEnable", 0.3f);
            }
        }
		
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Agent>() != null)
        {
            Agent enemy = other.gameObject.GetComponent<Agent>();
            enemy.Hurt = this.hurt;
            // The flight direction doubles as the knockback direction for the enemy.
            enemy.beatBack = dir;
            enemy.GetInjured(this.transform.position);
            enemy.HandleAction(ActionFactory.CreateAction(ActionType.injured));

            this.gameObject.SetActive(false);
            Invoke("SetEnable", 0.3f);

        }
        else if (other.gameObject.GetComponent<DropItem>() != null)
        {
            DropItem dropItem = other.GetComponent<DropItem>();
            dropItem.Killed();
            this.gameObject.SetActive(false);
            Invoke("SetEnable", 0.3f);
        }
        else
        {
            // Only colliders that are neither Agent nor DropItem get an impact effect.
            GameObject impact = EffectManager.instance.Get("Impact_Fire");
            impact.transform.position = this.gameObject.transform.position;
            Effect impactEffect = impact.gameObject.GetComponent<Effect>();
            impactEffect.isEnable = true;

            survivalTime = 0;
            isEnable = false;
            this.gameObject.SetActive(false);
            Invoke("SetEnable", 0.3f);
        }
    }

    void SetEnable()
    {
        survivalTime = 0;
        EffectManager.instance.PutInCache(this.gameObject);
    }
}
