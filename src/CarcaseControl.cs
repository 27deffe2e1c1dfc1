/*
 * Drives one enemy, a zombie (carcaseType 0) or a wolf (1), through a state machine held in
 * carcaseStat. A checkDistance poll runs every 0.2 s, starting 2 s after Start, and picks attack,
 * chase, wander or idle from the distance to the player object. Update advances per-state timers
 * and turns hp at or below zero into state 4, which runs death. gethit and death are the entry
 * points from outside. death awards points, fires deathUpdate once, and restores hp, chase range
 * and walk animation to their starting values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;


public class CarcaseControl : MonoBehaviour {

    public float distance = 0;
    public float hp;
    /// <summary>
    /// Chase range in world units. gethit multiplies it by 1.5 on every hit and death resets it to
    /// 15, so it becomes 22.5 after one hit and 33.75 after two.
    /// </summary>
    public float trackDis = 15f;
    private float attackDis = 4.0f;
    /// <summary>
    /// Seconds since the last attack began; in state 2, Update attacks again once this reaches 3.
    /// </summary>
    public float attackTime = 3.0f;
    public bool _enabled = false;
    public Vector3 initPoint;
    Vector3 securityPoint;
    Animation animtion;
    NavMeshAgent agent;
    //0僵尸  1狼
    public int carcaseType = 0;
    //0Idle  2attack 3hit -1死亡
    public int carcaseStat = 0;
    private string[] idleStrs;
    private string[] attackStrs;
    private string[] hitStrs;
    private string[] deathStrs;
    /// <summary>
    /// Walk animation name: walk1 while calm, switched to walk2 on chase or hit, and back to walk1
    /// on death.
    /// </summary>
    private string walkStrs = "walk1";

    /// <summary>
    /// Seconds spent in state 0; it grows only in Update's state 0 and is cleared only when a
    /// wander starts.
    /// </summary>
    private float idleTime = 0;
    Transform persnTransform;
    //删除时
    public UpdatdDelegate deathUpdate;
    public AudioSource audioSource;
    AudioClip[] clips;

    void Start () {
        audioSource = this.GetComponent<AudioSource>();
        securityPoint = GameObject.Find("Security").transform.position;
        InvokeRepeating("checkDistance", 2, 0.2f);
        // Records the wander centre at 0.5 s, before the first poll at 2 s, so randomMove always
        // has a centre.
        Invoke("setInitPoint", 0.5f);
        animtion = this.GetComponent<Animation>();
        agent = this.GetComponent<NavMeshAgent>();
        agent.stoppingDistance = 2.5f;
        persnTransform = GameObject.Find("MyFirstPerson").transform;
        switch (carcaseType)
        {
            case 0:
                idleStrs = new string[] { "idle", "stand" };
                attackStrs = new string[] { "attack 1", "attack 2", "attack 3" };
                hitStrs = new string[] { "hit 1", "hit 2" };
                deathStrs = new string[] { "death" };
                break;
            case 1:
                idleStrs = new string[] { "idle", "idlebreak" };
                attackStrs = new string[] { "attack1", "attack2" };
                hitStrs = new string[] { "hit" };
                deathStrs = new string[] { "die" };
                break;
            default:
                break;
        }
    }
    private void checkDistance()
    {
        // Hit, dying and dead enemies ignore the player until Update or death moves them to
        // another state.
        if(carcaseStat == -1 || carcaseStat == 3 || carcaseStat == 4)
        {
            return;
        }
        Vector3 persnPosition = persnTransform.position;
        distance = Vector3.Distance(persnPosition, this.transform.position);
        // Within 4 units the enemy attacks; attack is called here only on entering state 2, and
        // later swings come from Update's timer.
        if (distance < attackDis)
        {
            // A playing climb animation keeps the enemy in its current state.
            if (animtion.IsPlaying("climb"))
                return;
            if (carcaseStat != 2)
            {
                carcaseStat = 2;
                attack();
            }

        }
        else if (distance < trackDis)
        {
            if (carcaseType == 0)
                agent.speed = 4;
            walkStrs = "walk2";
            if (animtion.IsPlaying("climb"))
                return;
            move();
        }
        else
        {
            if (carcaseType == 0)
                agent.speed = 1.5f;
            // While wandering, the enemy keeps walking until it is within 0.1 of its stopping
            // distance. It then goes idle, restores the 2.5 stopping distance and turns its agent
            // off.
            if (carcaseStat == 5)
            {
                animtion.Play(walkStrs);
                if (agent.remainingDistance < agent.stoppingDistance + 0.1f)
                {
                    carcaseStat = 0;
                    animtion.Play(idleStrs[Random.Range(0, idleStrs.Length)]);
                    agent.stoppingDistance = 2.5f;
                    agent.enabled = false;
                }
                return;
            }
            // The enemy starts wandering only after more than 7 seconds of idling while the player
            // is out of range.
            if (idleTime > 7 && carcaseStat == 0)
            {
                idleTime = 0;
                carcaseStat = 5;
                randomMove();
            }
            else
            {
                if (animtion.isPlaying == false)
                {
                    animtion.Play(idleStrs[Random.Range(0, idleStrs.Length)]);
                }
                carcaseStat = 0;
            }


        }
    }
    private void setInitPoint()
    {
        initPoint = this.transform.position;

    }
    // Update is called once per frame
    void Update () {
        // This is checked every frame, so hp lost from any source leads to death on the same
        // frame; death restores hp, which stops the check from firing again.
        if (hp <= 0)
        {
            carcaseStat = 4;
        }
        switch (carcaseStat)
        {
            case 0:
                idleTime += Time.deltaTime;
                break;
            case 1:
                break;
            case 2:
                if (animtion.isPlaying == false)
                {
                    animtion.Play(idleStrs[Random.Range(0, idleStrs.Length)]);
                }
                if (attackTime >= 3)
                {
                    attack();
                }
                attackTime += Time.deltaTime;
                break;
            // A hit stuns the enemy for just over one second, then returns it to idle; its agent
            // stays off until move or randomMove enables it.
            case 3:
                hitTime += Time.deltaTime;
                if (hitTime > 1)
                {
                    hitTime = 0;
                    carcaseStat = 0;
                }
                break;
            case 4:
                death(false);
                break;
            default:

                break;
        }
        
       
    }
    
  
    float hitTime = 0;
    public void gethit(int injury)
    {
        if (carcaseStat == -1 || carcaseStat == 4)
        {
            return;
        }
        trackDis = trackDis * 1.5f;
        walkStrs = "walk2";
        carcaseStat = 3;
        hitTime = 0f;
        animtion.Stop();
        // Turning the agent off holds the enemy in place during the hit reaction.
        agent.enabled = false;
        animtion.Play(hitStrs[Random.Range(0, hitStrs.Length)]);
        // Damage lands after the reaction starts; if it takes hp to zero, the next Update handles
        // death.
        hp -= injury;
    }
    public void death(bool isReset)
    {
        // Decremented on every call, including resets.
        Carcase_Manager.actionQTY--;
        animtion.Stop();
        agent.enabled = false;
        _enabled = false;
        carcaseStat = -1;
        trackDis = 15f;
        walkStrs = "walk1";
        // Restores full health: 60 for a zombie, 40 for a wolf.
        hp = carcaseType == 0 ? 60 : 40;
        if (isReset == false)
        {
            // The collider stays off during the 2.5 s death animation; setAction turns it back on
            // when it deactivates the object.
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
            animtion.Play(deathStrs[Random.Range(0, deathStrs.Length)]);
            audioPlay("怪物死亡1");
            if (deathUpdate != null)
            {
                deathUpdate();
            }
            Invoke("setAction", 2.5f);
            // Awards 2 points for a zombie and 1 for a wolf.
            persnTransform.GetComponent<PersonPlayControl>().plusScore(2- carcaseType);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
        // Clearing the callback means each assignment fires at most once.
        deathUpdate = null;
    }
    private void setAction()
    {
        this.gameObject.SetActive(false);
        this.gameObject.GetComponent<BoxCollider>().enabled = true;
    }
    private void attack()
    {
        this.transform.LookAt(persnTransform);
        animtion.Play(attackStrs[Random.Range(0, attackStrs.Length)]);
        attackTime = 0;
        // Damage is judged 0.8 s after the swing starts, against a 3-unit range tighter than the
        // 4-unit attack range, so the player can step out of reach.
        Invoke("attackFinish", 0.8f);
    }
    private void attackFinish()
    {
        if (Vector3.Distance(this.transform.position, persnTransform.position) < 3)
        {
            if (carcaseStat != -1 && carcaseStat != 3)
            {
                // Zombies always deal 30; wolves deal 5 when Carcase_Manager.LV is 1 and 10
                // otherwise.
                int LVInjury = Carcase_Manager.LV == 1 ? 5 : 10;
                int injury = carcaseType == 0 ? 30 : LVInjury;
                persnTransform.GetComponent<PersonPlayControl>().getHit(injury);
            }

        }
    }
    void move()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        animtion.Play(walkStrs);
        if (!agent.enabled)
        {
            agent.enabled = true;
        }
        agent.stoppingDistance = 2.5f;
        agent.SetDestination(persnTransform.position);
        // When no sound is playing, each chase poll has a 1-in-20 chance of playing one of five
        // numbered clips.
        if (audioSource.isPlaying == false && Random.Range(0,20) == 1)
            audioPlay("僵尸" + Random.Range(1, 6));
    }
    public void randomMove()
    {
        float rangeM = 6;
        // A stopping distance of zero makes the wander end at the point itself; checkDistance
        // restores 2.5 on arrival, and move does for a chase.
        agent.stoppingDistance = 0f;
        // The target is uniform in a 12-by-12 square centred on initPoint at its height. For
        // example, initPoint (10, 0, 10) gives x and z each between 4 and 16.
        Vector3 randomP = new Vector3(Random.Range(initPoint.x - rangeM, initPoint.x + rangeM), initPoint.y, Random.Range(initPoint.z - rangeM, initPoint.z + rangeM));
        if (!agent.enabled)
        {
            agent.enabled = true;
        }
        agent.SetDestination(checkPoint(randomP));
        animtion.Stop();        
        animtion.Play(walkStrs);

    }
    // 检查是否有效点(直接去不了需要绕弯)
    private Vector3 checkPoint(Vector3 point)
    {
        // A point the agent cannot reach by a complete path is replaced by initPoint.
        NavMeshPath path = new NavMeshPath();
        this.GetComponent<NavMeshAgent>().CalculatePath(point, path);
        if (path.status == NavMeshPathStatus.PathComplete)
            return point;
        else
            return initPoint;
    }

    //播放声线
    private void audioPlay(string audioName)
    {
        // Each sound is loaded from Resources by name every time it plays.
        AudioClip clip = Resources.Load<AudioClip>("Auido/" + audioName);
        audioSource.clip = clip;
        audioSource.GetComponent<AudioSource>().Play();
    }
    private void OnDestroy()
    {
        // Cancels this component's pending Invoke and InvokeRepeating calls.
        this.CancelInvoke();
    }
}
