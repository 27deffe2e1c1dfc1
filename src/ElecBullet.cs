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
                GameObject ice = null;
                if (isElec)
                {
                    ice = EffectManager.instance.Get("LightningDust");
                }
                else
                {
                    ice = EffectManager.instance.Get("Ice3");
                }
                ice.transform.position = this.gameObject.transform.position + Vector3.up;
                Effect ti = ice.gameObject.GetComponent<Effect>();
                ti.isEnable = true;
                survivalTime = 0;
                this.gameObject.SetActive(false);
                isEnable = false;
                BulletManager.instance.PutInCache(this.gameObject);
           }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        
        GameObject ice = null;
        if(isElec){
           ice = EffectManager.instance.Get("LightningDust");
        }
        else
        {
            ice = EffectManager.instance.Get("Ice3");
        }
        ice.transform.position = this.gameObject.transform.position + Vector3.up;
        Effect ti = ice.gameObject.GetComponent<Effect>();
        ti.isEnable = true;
        survivalTime = 0; 
        // Unlike Bullet, one contact hits every collider inside a 15-unit sphere, not just the one
        // touched.
        Collider[] objsInRange = Physics.OverlapSphere(transform.position, explodeRadius);
        foreach (var entity in objsInRange)
        {
            if (entity.gameObject.GetComponent<Agent>() != null)
            {
                Agent enti = entity.gameObject.GetComponent<Agent>();
                if (enti.enemyType != EnemyType.Firend)
                {
                    // Electric shots stun for 2 s and ice shots for 6.5 s; isElecBlock tells the
                    // Agent which kind hit it.
                    enti.isElecBlock = isElec ? true : false;   //控制冰枪和电枪的眩晕时间
                    enti.elecBlockTime = isElec ? 2.0f : 6.5f;
                    enti.Hurt = attack;
                    enti.GetInjured(transform.position);
                    enti.HandleAction(ActionFactory.CreateAction(ActionType.elecBlock));
                }
            }
            else if (entity.gameObject.GetComponent<DropItem>() != null)
            {
                // DropItems caught in the blast are collected as if picked up.
                DropItem go = entity.GetComponent<DropItem>();
                go.Killed();
            }
        }
        this.gameObject.SetActive(false);
        BulletManager.instance.PutInCache(this.gameObject);
    }
}
