/*
 * Moves a fired bullet and resolves its end. While isEnable is set, Update moves it along its
 * local left axis. When its lifetime passes, it spawns the named explosion and returns the bullet
 * to BulletManager. A trigger contact does the same early and also damages an Agent, scaled by
 * FireFireNum.
 */
using UnityEngine;

public class FiregameBullet : MonoBehaviour
{

    #region vars

    [System.NonSerialized]
    public string explosionName;
    [System.NonSerialized]
    public bool isEnable;
    [System.NonSerialized]
    public int FireFireNum;
    [System.NonSerialized]
    public Vector3 dir;
    [System.NonSerialized]
    public int hurt;
    /// <summary>
    /// Reset to zero on both timeout and hit, so a reused bullet starts its lifetime fresh.
    /// </summary>
    private float survivalTime = 0;
    [System.NonSerialized]
    public float speed = 30;
    [System.NonSerialized]
    public float destroyMyselfTime = 1.5f;

    #endregion

    #region life

    void Start ()
	{
	}

	void Update ()
	{
	    if (isEnable)
	    {
	        gameObject.transform.Translate(Vector3.left*Time.deltaTime*speed);
	        survivalTime += Time.deltaTime;
	        if (survivalTime > destroyMyselfTime)
	        {
	            GameObject explo = EffectManager.instance.Get(explosionName);
	            explo.transform.position = gameObject.transform.position;
	            Effect ef = explo.gameObject.GetComponent<Effect>();
	            ef.isEnable = true;
	            survivalTime=0;
	            gameObject.SetActive(false);
	            isEnable = false;

                BulletManager.instance.PutInCache(gameObject);
            }
	    }
	}

  void OnTriggerEnter(Collider other)
  {
    GameObject explo = EffectManager.instance.Get(explosionName);
    explo.transform.position = gameObject.transform.position;
    Effect ef = explo.gameObject.GetComponent<Effect>();
    ef.isEnable = true;
    survivalTime = 0;

    if (other.gameObject.GetComponent<Agent>() != null)
    {
      Agent agent = other.gameObject.GetComponent<Agent>();
      // With the gun's attack of 75, a stone target takes 150. A final boss with its defense up
      // loses the defense and takes the base 75.
      if (FireFireNum == 3)//火球术
      {
        agent.Hurt = hurt;
        if (agent.enemyType == EnemyType.YanShiGuaiFinalBoss && agent.finalBossDefense)
        {
            agent.RemoveFinalBossDefense();
            agent.Hurt = hurt;
        }
        if (agent.isStone)
        {
          agent.Hurt = hurt * 2;
        }
      }
      else if (FireFireNum == 2 && agent.enemyType == EnemyType.XuanFeng || FireFireNum == 2 && agent.enemyType == EnemyType.TieJiaFu)//雷
      {
        agent.Hurt = hurt * 5;
      }
      else
      {
        agent.Hurt = hurt;
      }


      agent.GetInjured(transform.position);
      // Stone targets and both YanShiGuai types still get GetInjured, but they are never given the
      // injured action.
      if (!agent.isStone)
      {
        if (agent.enemyType != EnemyType.YanShiGuai && agent.enemyType!=EnemyType.YanShiGuaiFinalBoss)
        {
          agent.HandleAction(ActionFactory.CreateAction(ActionType.injured));
        }
      }
    }
    // Any collider ends the bullet, whether or not it belongs to an Agent.
    gameObject.SetActive(false);
    BulletManager.instance.PutInCache(gameObject);
  }

    #endregion
}
