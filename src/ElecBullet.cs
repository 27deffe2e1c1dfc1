/*
 * Electric or ice shot, chosen by isElec, that flies along dir while isEnable is set. On its first
 * trigger contact, or after destroyMyselfTime without one, it shows a lightning or ice effect one
 * unit above itself and returns to BulletManager's cache. Only the contact path deals damage.
 */
using UnityEngine;

public class ElecBullet : MonoBehaviour {

    public float elecOrIceSpeed;
    public bool isEnable = false;
    /// <summary>
    /// Because of this attribute the 4-second lifetime always comes from the initializer, never
    /// from the Inspector.
    /// </summary>
    [System.NonSerialized]
    public float destroyMyselfTime = 4.0f;
    public bool isElec;//true elec;false ice;

    private float survivalTime = 0;
    public int attack;
    public Vector3 dir;
    private float explodeRadius = 15f;
    
    // Update is called once per frame
    void Update()
    {
        if (isEnable)
        {
            // Translate uses local axes, so dir is taken relative to the shot's rotation.
            gameObject.transform.Translate(dir * Time.deltaTime * elecOrIceSpeed);
            survivalTime += Time.deltaTime;
            if (survivalTime > destroyMyselfTime)
            {
                GameObject impact = null;
                if (isElec)
                {
                    impact = EffectManager.instance.Get("LightningDust");
                }
                else
                {
                    impact = EffectManager.instance.Get("Ice3");
                }
                impact.transform.position = this.gameObject.transform.position + Vector3.up;
                Effect impactEffect = impact.gameObject.GetComponent<Effect>();
                impactEffect.isEnable = true;
                survivalTime = 0;
                this.gameObject.SetActive(false);
                isEnable = false;
                BulletManager.instance.PutInCache(this.gameObject);
           }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        
        GameObject impact = null;
        if(isElec){
           impact = EffectManager.instance.Get("LightningDust");
        }
        else
        {
            impact = EffectManager.instance.Get("Ice3");
        }
        impact.transform.position = this.gameObject.transform.position + Vector3.up;
        Effect impactEffect = impact.gameObject.GetComponent<Effect>();
        impactEffect.isEnable = true;
        survivalTime = 0; 
        // Unlike Bullet, one contact hits every collider inside a 15-unit sphere, not just the one
        // touched.
        Collider[] objsInRange = Physics.OverlapSphere(transform.position, explodeRadius);
        foreach (var entity in objsInRange)
        {
            if (entity.gameObject.GetComponent<Agent>() != null)
            {
                Agent agent = entity.gameObject.GetComponent<Agent>();
                if (agent.enemyType != EnemyType.Firend)
                {
                    // Electric shots stun for 2 s and ice shots for 6.5 s; isElecBlock tells the
                    // Agent which kind hit it.
                    agent.isElecBlock = isElec ? true : false;   //控制冰枪和电枪的眩晕时间
                    agent.elecBlockTime = isElec ? 2.0f : 6.5f;
                    agent.Hurt = attack;
                    agent.GetInjured(transform.position);
                    agent.HandleAction(ActionFactory.CreateAction(ActionType.elecBlock));
                }
            }
            else if (entity.gameObject.GetComponent<DropItem>() != null)
            {
                // DropItems caught in the blast are collected as if picked up.
                DropItem dropItem = entity.GetComponent<DropItem>();
                dropItem.Killed();
            }
        }
        this.gameObject.SetActive(false);
        BulletManager.instance.PutInCache(this.gameObject);
    }
}
