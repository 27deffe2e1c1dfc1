/*
 * Runs the zone-by-zone combat flow of the fire level. When a zone is triggered, it clears
 * leftovers and spawns that zone's monsters in waves from its born points. When the boss appears,
 * it turns the zone's stones into enemies. Once every enemy and stone is gone, it opens the next
 * gate or sends the final-gate message. Zone settings live in zoneMonsterDic, keyed by
 * FireZone.ID, and Start builds them along with the messages the spawning code sends. The static
 * instance is set in Awake, so other scripts can reach this object from then on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FireManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake; DropHP itself reads currentZone through it.
    /// </summary>
    public static FireManager instance;

    /// <summary>
    /// Holds the exit panel while it exists, so Escape opens at most one at a time.
    /// </summary>
    private GameObject exitPanel;

    [System.NonSerialized]
    public bool isHardMode=false;

    /// <summary>
    /// refreshAllTrigger indexes this array by triggerID - 1, so each zone's position must match
    /// its one-based zone number.
    /// </summary>
    public FireZone[] allZones;
    //用来分别初始化哪个左面怪物的字典
    public Dictionary<int, ZoneConfig> zoneMonsterDic;
    //用来分别初始哪个区域boss的字典
    public Dictionary<int, int> bossList;
    public GameObject player;

    public WarpGateManager warpGateManager;
    /// <summary>
    /// Must be set before TriggerZoneMonster, TriggerZonePaticles or DropHP run, since each of them
    /// reads its ID or its lists.
    /// </summary>
    [System.NonSerialized]
    public FireZone currentZone;

    [System.NonSerialized]
    public bool isFirstAudio = true;
    [System.NonSerialized]
    public bool isFirstStoneKilled = true;
    [System.NonSerialized]
    public bool isFirstBossBorn = true;
    //确定存活的个数
    [System.NonSerialized]
    public int enemiesAlive = 0;
    /// <summary>
    /// InitMonster appends every spawned enemy here, and KillAllImmediately walks this list.
    /// </summary>
    [System.NonSerialized]
    public List<GameObject> enemies = new List<GameObject>();
    //方块旋转控制
    [System.NonSerialized]
    public bool SkyBoxRotate = false;

    //当前版本音响时间修改
    public AudioSource audioZone;
    public AudioSource[] fireDown;

    /// <summary>
    /// Toggles which of the two fireDown sources AudioFireDownPlay plays next.
    /// </summary>
    bool firstFireDown = true;
    /// <summary>
    /// Keeps the zone 1 forward guide to a single showing.
    /// </summary>
    bool hasShowForwardGuide;

    // Use this for initialization
    void Awake() {
        instance = this;
    }

    void Start() {
        Restart();
        messageTip = new Message(MsgType.msgTipShow);
        // Wave settings per zone, keyed by FireZone.ID. InitMonster reads sum, per, monsterID,
        // bossID and lv from the entry for currentZone, so every zone that triggers monsters needs
        // an entry here.
        zoneMonsterDic = new Dictionary<int, ZoneConfig>() {
#region 区域1

                    { 1 ,new ZoneConfig(6,2,new List<int>() { (int)EnemyType.EnemyFire, }, 0, 1) },
#endregion

#region 区域2
                    { 2 ,new ZoneConfig(10,2,new List<int>() { (int)EnemyType.EnemyFire, (int)EnemyType.HuoHuoQiu, }, (int)EnemyType.YanShiGuai, 2) },
#endregion

#region 区域3
                    { 3 ,new ZoneConfig(11,2,new List<int>() { (int)EnemyType.RedSatan,},0,3) },
#endregion

#region 区域4
                    { 4 ,new ZoneConfig(23,2,new List<int>() { (int)EnemyType.RedSatan,(int)EnemyType.Eagle},0,4) },
#endregion

#region 区域5
                    { 5 ,new ZoneConfig(23,2,new List<int>() { (int)EnemyType.EnemyFire, (int)EnemyType.HuoHuoQiu,(int)EnemyType.RedSatan,(int)EnemyType.Eagle},(int)EnemyType.YanShiGuaiFinalBoss,5) },                   
#endregion

                    { 6 ,new ZoneConfig(9,3,new List<int>() {(int)EnemyType.YanShiGuaiFinalBoss, (int)EnemyType.HuoYan, },0,5) },

        };


        bossList = new Dictionary<int, int>() {
                {3,3 },
        };

        mTriggerFinal = new Message(MsgType.TriggerFinalGate);
        showForwardGuide = new Message(MsgType.forwardGuide);
        showArrow = new Message(MsgType.stoneGuide);
        fireWin = new Message(MsgType.fireWin);

        // Checks the Bluetooth link first after 2 seconds, then every 3 seconds for the life of
        // this object.
        InvokeRepeating("BL_Check", 2, 3);
    }

    void Restart() {
        // Resets the shared static player stats at level start: full health of 2000 and a score of
        // zero.
        FireGun.HP = FireGun.HPMax = 2000;
        FireGun.Score = 0;
    }

    void Update() {
        // The skybox angle grows by 3 per second while rotation is on, so it reaches 90 after 30
        // seconds; time keeps its value while rotation is off.
        if (SkyBoxRotate) {
            time += Time.deltaTime*3.0f;
            Camera.main.GetComponent<Skybox>().material.SetFloat("Rotation", time);

        }
        // Only one exit panel is created; further Escape presses do nothing until that panel is
        // destroyed.
        if (Input.GetKeyDown(KeyCode.Escape) && exitPanel == null) {
            exitPanel = Instantiate(Resources.Load("Prefabs/ExitGamePanel")) as GameObject;
        }
    }
    private float time;
    private GameObject _blView = null;
    void BL_Check()
    {
        // Creates the reconnect view only when none is showing and the device is disconnected. The
        // success callback destroys the view, which lets a later check create it again.
        if (_blView == null && !BluetothHelp._instance.IsCoonect ) {
           
            _blView = Instantiate(Resources.Load("Prefabs/BL_View_prefab")) as GameObject;

            BluetViewControl blViewControl = _blView.transform.FindChild("BL_View").GetComponent<BluetViewControl>();
            blViewControl.BL_ViewLoadData();

            blViewControl.connectSucceeAction = (()=> {
                Destroy(_blView);
            });

        }
    }

    Message mTriggerFinal;
    Message showForwardGuide;
    Message showArrow;
    Message fireWin;
    Message messageTip;

    public GameObject arrow;
    //在当前currentZone中触发其他monster
    public void TriggerZoneMonster() {
        // Leftover enemies and active stones from an earlier run are killed first, so the new wave
        // starts on an empty field.
        if (enemies.Count > 0) { KillAllImmediately(); }
        StartCoroutine(InitMonster());

        // Entering zone 4 shows tip type 3.
        if (currentZone.ID == 4) {
            messageTip["type"] = 3;
            messageTip.send();
        }

        // Zone 1 sets up the audio clips only the first time it is triggered.
        if (currentZone.ID == 1 && isFirstAudio) {
            isFirstAudio = false;
            StartCoroutine(AudioAssignment());
        }
        

    }

    //触发粒子效果
    public void TriggerZonePaticles() {
        List<ParticleSystem> toTriggerparticle = currentZone.paticles;
        StartCoroutine(PlayPaticles(toTriggerparticle));
    }
    /// <summary>
    /// Cycles the zone's particle effects. Every 3 seconds it hides the current one and shows a
    /// different, randomly chosen one together with the zone sound, for 1000 changes. The first
    /// pass hides index 0, and next is rerolled until it differs from current, so the same effect
    /// never shows twice in a row.
    /// </summary>
    IEnumerator PlayPaticles(List<ParticleSystem> ps) {
        int current = 0;
        int next = 0;
        int shownCount = 0;
        while (shownCount < 1000) {
            while (next == current) {
                next = Random.Range(0,ps.Count);
            }
            yield return new WaitForSeconds(1.0f);
            ps[current].gameObject.SetActive(false);
            yield return new WaitForSeconds(2f);
            ps[next].gameObject.SetActive(true);
            ps[next].Play(); audioZone.Play();
            current = next;
            shownCount++;
        }
    }

    //First Audio
    IEnumerator AudioAssignment() {
        // Waits half a second, then loads the lightning clip into audioZone and the falling clip
        // into each fireDown source, one source per frame.
        yield return new WaitForSeconds(0.5f);
        audioZone.clip = FireAudioManager.instance.audioDictionary["Lightning"]; audioZone.volume = 0.6f;
        for (int i =0;i< fireDown.Length;i++)
        {
            fireDown[i].clip = FireAudioManager.instance.audioDictionary["Down"];
            yield return null;
        }

    }

    /// <summary>
    /// Spawns the current zone's wave, one monster per loop index. Indexes below sum - 1 spawn
    /// whenever fewer than per enemies are alive. Index sum - 1 waits for an empty field and is the
    /// boss when bossID is nonzero. Index sum never spawns; it polls every second until enemies and
    /// stones are gone, then finishes the zone. With sum 6 and per 2, indexes 0 to 4 keep about two
    /// enemies up, index 5 arrives alone, and index 6 waits to open the gate.
    /// </summary>
    IEnumerator InitMonster() {
        yield return new WaitForSeconds(0.5f);
        int pointIndex = Random.Range(0, currentZone.bornPoints.Count);//初始数个怪物
        // Starts at 0, so the first spawn rerolls away from born point 0, and each later spawn
        // uses a different point from the one before it.
        int lastPointIndex = 0;
        for (int index = 0; index <= zoneMonsterDic[currentZone.ID].sum; index++) {

            bool isBoss = false;

            yield return null;
            // Gate loop: runs until one of the breaks below allows a spawn, checking again every
            // 0.1 seconds.
            while (gameObject.activeSelf) {
                //该段落，monster全出之后，刷新区域条件和过场条件
                while (index == zoneMonsterDic[currentZone.ID].sum)
                {
                    
                    // The zone counts as cleared only when no zone stone is still active and no
                    // enemy is alive.
                    bool noStones = true;
                    if (currentZone.zoneStones.Length > 0) {
                        for (int i = 0; i < currentZone.zoneStones.Length; i++) {
                            if (currentZone.zoneStones[i].gameObject.activeSelf)
                            {
                                noStones = false;
                            }
                        }
                    }
                    // Enemies or stones remain, so check again in one second.
                    if (enemiesAlive != 0|| !noStones)
                    {
                        yield return new WaitForSeconds(1.0f);
                    }
                    else if (enemiesAlive == 0 && noStones)
                    {
                        if (currentZone.ID == 1&&!hasShowForwardGuide) {
                            hasShowForwardGuide = true;
                            showForwardGuide.send();
                        }
                        if (currentZone.ID == 2) { 
                            for (int i = 0; i < currentZone.paticles.Count; i++) {
                                currentZone.paticles[i].gameObject.SetActive(false);
                            }
                        }
                        if (currentZone.ID == 5) { fireWin.send(); }

                        // Zones other than 6 open their gates, and also show the arrow when the
                        // zone has more than two stone copies. Zone 6 instead triggers the final
                        // gate and tip type 4.
                        if (currentZone.ID != 6)
                        {
                            if (currentZone.stoneCopies.Length>2)
                            {
                                arrow.SetActive(true);
                            }
                            OpenNextGate();print("要开启下一个门了哦。。。。。。。。。。。。。。。。。。");
                        } else {
                            mTriggerFinal.send();
                            messageTip["type"] = 4;
                            messageTip.send();
                        }
                        // Ends the coroutine, so the outer for loop never reaches another index.
                        yield break;
                    }

                }

                // The boss takes the last spawning index, but only when the zone defines a bossID.
                if (index == zoneMonsterDic[currentZone.ID].sum - 1 && zoneMonsterDic[currentZone.ID].bossID != 0) {
                    isBoss = true;
                }
                // Regular indexes spawn as soon as the alive count drops below per.
                if (index < zoneMonsterDic[currentZone.ID].sum - 1 && enemiesAlive < zoneMonsterDic[currentZone.ID].per) {
                    break;
                }
                // The last spawn waits for every earlier enemy to die.
                if (index == zoneMonsterDic[currentZone.ID].sum - 1 && enemiesAlive == 0) {
                    break;
                }
                if (index == zoneMonsterDic[currentZone.ID].sum) {
                    break;
                }
                yield return new WaitForSeconds(0.1f);
            }
            while (pointIndex == lastPointIndex) {
                pointIndex = Random.Range(0, currentZone.bornPoints.Count);
            }
            lastPointIndex = pointIndex;
            //临时添加
            switch (currentZone.ID) {
                // Zone 4 spawns without the fire storm effect and the falling sound.
                case 4:
                    break;
                default:
                    {
                        GameObject fireStorm = EffectManager.instance.Get("FireStorm");
                        // The fire storm appears 12 units above the chosen born point, half a
                        // second before the monster is placed there.
                        fireStorm.transform.position = currentZone.bornPoints[pointIndex].position + new Vector3(0, 12.0f, 0);
                        fireStorm.GetComponent<Effect>().isEnable = true;                       
                        
                    }
                    //火墙特效       
                    AudioFireDownPlay();
                    break;

            }
            yield return new WaitForSeconds(0.5f);
            GameObject enemy = null;
            // The regular monster type is drawn uniformly from the zone's monsterID list; the boss
            // slot ignores it.
            int returnID = zoneMonsterDic[currentZone.ID].monsterID[Random.Range(0, zoneMonsterDic[currentZone.ID].monsterID.Count)];
            if (!isBoss) {
                if (returnID == (int)EnemyType.Eagle)
                {
                    // Eagles spawn 1.3 units above the born point.
                    enemy = InitEnemy(returnID, currentZone.bornPoints[pointIndex].position + Vector3.up*1.3f, zoneMonsterDic[currentZone.ID].lv, false);
                }
                else
                {
                    enemy = InitEnemy(returnID, currentZone.bornPoints[pointIndex].position, zoneMonsterDic[currentZone.ID].lv, false);
                }            
            } else {
                // The boss's arrival activates every zone stone as an enemy and sends the boss
                // message and tip type 2.
                TriggerAllStones();
                enemy = InitEnemy(zoneMonsterDic[currentZone.ID].bossID, currentZone.bornPoints[pointIndex].position, zoneMonsterDic[currentZone.ID].lv, true); ;

                Message m = new Message(MsgType.showMessage);
                m["case"] = 0;
                m.send();

                messageTip["type"] = 2;
                messageTip.send();

            }
            // Boss and regular spawns both count toward enemiesAlive, which the gate checks above
            // wait on.
            enemies.Add(enemy);
            enemiesAlive++;
        }
    }

    /// <summary>
    /// Requests an object from MonsterManager by the EnemyType name of monsterID. It then places
    /// the object at the given position and initializes its Agent with the level and boss flag.
    /// </summary>
    GameObject InitEnemy(int monsterID, Vector3 position, int lv = 1, bool isBoss = false)
    {
        GameObject _monster = null;
        _monster = MonsterManager.instance.Get(((EnemyType)monsterID).ToString());
        /****************转变*******************/
        _monster.transform.position = position;
        Agent _agent = _monster.GetComponent<Agent>();
        _agent.Init(lv, isBoss);
        return _monster;
    }

    /// <summary>
    /// Forces death on each tracked enemy and each active zone stone by setting immediateKill
    /// before sending a dead action.
    /// </summary>
    public void KillAllImmediately() {
        for (int i = 0; i < enemies.Count; i++) {
            Agent agent = enemies[i].GetComponent<Agent>();
            agent.immediateKill = true;
            agent.HandleAction(ActionFactory.CreateAction(ActionType.dead));
            
        }
        for (int i = 0; i < currentZone.zoneStones.Length; i++) {
            if (currentZone.zoneStones[i].GetComponent<Agent>().isActiveAndEnabled) {
                currentZone.zoneStones[i].GetComponent<Agent>().immediateKill = true;
                currentZone.zoneStones[i].GetComponent<Agent>().HandleAction(ActionFactory.CreateAction(ActionType.dead));
            }
        }
    }
    /// <summary>
    /// Hides the arrow and the zone's entry trigger so the zone cannot start twice, and raises the
    /// wall behind the player.
    /// </summary>
    public void TriggerNewZone() {
        arrow.SetActive(false);
        Debug.Log("触发了第" + currentZone.ID + "关的怪物且阻断了后路");
        currentZone.toTriggerMonster.SetActive(false);
        currentZone.toBlockBack.SetActive(true);
    }
    //当死亡之后，开启场景的：所有怪物
    public void refreshAllTrigger(int triggerID) {
        Debug.Log("要开始刷新了哦" + triggerID + "................................................");
        Debug.Log("一共有" + allZones.Length + "个门要刷新");
        // Restores every zone from triggerID on, treating triggerID as one-based. For example,
        // triggerID 3 resets allZones[2] through the end: entry triggers reopen, back walls drop
        // and gates return. Earlier zones stay as they are.
        for (int i = triggerID - 1; i < allZones.Length; i++) {
            allZones[i].toTriggerMonster.SetActive(true);
            allZones[i].toBlockBack.SetActive(false);
            for (int j = 0; j < allZones[i].toDestroyToNextZone.Count; j++) {
                allZones[i].toDestroyToNextZone[j].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Opens the way on by hiding every gate object of the current zone; refreshAllTrigger
    /// reactivates them.
    /// </summary>
    void OpenNextGate() {
        for (int j = 0; j < currentZone.toDestroyToNextZone.Count; j++) {
            currentZone.toDestroyToNextZone[j].SetActive(false);
        }
    }

    /// <summary>
    /// Turns each stone into a fighting enemy with HP 1000, attack 25 and speed 15. It switches
    /// movement and the state machine on, and turns the glow, box collider and StoneTrigger off, so
    /// the stone no longer acts as a trigger.
    /// </summary>
    void TriggerAllStones() {
        for (int i = 0; i < currentZone.zoneStones.Length; i++) {
            Agent agent = currentZone.zoneStones[i].GetComponent<Agent>();
            agent.enabled = true;
            agent.isStone=true;
            agent.HP = agent.HPMax = 1000;
            agent.Attack = 25;
            agent.speed = 15;
            currentZone.zoneStones[i].GetComponent<FSM>().enabled = true;
            currentZone.zoneStones[i].GetComponent<CharacterController>().enabled = true;
            //关闭粒子
            currentZone.zoneStones[i].transform.FindChild("groundGlow").gameObject.SetActive(false);
            currentZone.zoneStones[i].GetComponent<BoxCollider>().enabled = false;
            //关闭触发器
            currentZone.zoneStones[i].GetComponent<StoneTrigger>().firstTrigger = false;
            currentZone.zoneStones[i].GetComponent<StoneTrigger>().enabled = false;
        }
    }

    /// <summary>
    /// Alternates between the two fireDown sources on successive spawns, so fireDown needs at least
    /// two entries.
    /// </summary>
    private void AudioFireDownPlay()
    {
        if (firstFireDown)
        {
            fireDown[0].Play();
            firstFireDown = false;
        }
        else
        {
            fireDown[1].Play();
            firstFireDown = true;
        }
    }

    //掉落血瓶可能
    public void DropHP(Vector3 position,bool maxprob = false)
    {
        // Only zones 2, 4 and 5 drop health. Random.RandomRange(0,100) returns 0 to 99, so values
        // below 20 give a 20 percent chance; maxprob forces the drop.
        if (instance.currentZone.ID == 2 || instance.currentZone.ID == 4 || instance.currentZone.ID == 5 )
        {
            if (maxprob || Random.RandomRange(0, 100)<20)
            {
                
                GameObject hp = DropManager.instance.Get("dropFuckingHP");
                // The drop appears 2 units above the given position.
                hp.transform.position = position + new Vector3(0, 2, 0);
            }
        }
    }

    /// <summary>
    /// Public wrapper that stops every coroutine on this manager, including wave spawning and the
    /// particle cycle.
    /// </summary>
    public void StopCoroutine()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Stops running waves and tears down the monster, bullet, effect and drop managers when this
    /// manager goes away.
    /// </summary>
    void OnDestroy() {
        StopAllCoroutines();
        MonsterManager.instance.Destroy();
        BulletManager.instance.Destroy();
        EffectManager.instance.Destroy();
        DropManager.instance.Destroy();
    }

}
