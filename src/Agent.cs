/*
 * Holds one creature's stats and decides, every frame, which action it wants next, without acting
 * on that action itself. Update picks a decision routine by kind and game mode: bosses and the
 * named special types emit their combined action, ordinary enemies cycle attack, migration and
 * move by range and cooldown, and friends fire at the nearest enemy. Each action goes through
 * HandleAction to the registered IHandlers, usually the FSM on the same object, whose current
 * state decides whether to take it. Stats come from FileManager's monster table scaled by Lv.
 * GetInjured applies damage, HP-threshold triggers, blood effects, boss HP messages, death and a
 * hit flash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using System;
using DG.Tweening;

public class Agent : MonoBehaviour {

    public EnemyType enemyType;
    public CurrentGame currentGame;

    //怪物材质数组
    public GameObject[] matParent;
    /// <summary>
    /// Paired by index with matParent. Start gives each renderer a new Material built from
    /// matResources[i], so the hit flash tints only this creature; matResources needs at least as
    /// many entries as matParent.
    /// </summary>
    public Material[] matResources;

    [NonSerialized]
    public NavMeshAgent navAgent;
    [NonSerialized]
    public Animation anim;
    [NonSerialized]
    public CharacterController characterController;


    [NonSerialized]
    public float AttackAnimTime;
    [NonSerialized]
    public float InjuredAnimTime;
    [NonSerialized]
    public float deadAnimTime;
    [NonSerialized]
    public float AttackRange;
    [NonSerialized]
    public int deadScoreAdd;

    [NonSerialized]
    public float speed;

    [NonSerialized]
    public int HPMax;
    public int HP;
    public int Attack;
    [NonSerialized]
    public int Hurt = 20;
    [NonSerialized]
    public int Lv;
    [NonSerialized]
    public bool isStone;

    [NonSerialized]
    public GameObject target;

    [NonSerialized]
    public Vector3 beatBack;

    [NonSerialized]
    public bool isDead;
    [NonSerialized]
    public bool positionOK;
    [NonSerialized]
    public bool canAttack;

    [NonSerialized]
    public bool hasAddMove = false;
    [NonSerialized]
    public bool immediateKill = false;
    [NonSerialized]
    public bool isElecBlock = false;
    [NonSerialized]
    public bool hasTriggerSthFirst = false;
    [NonSerialized]
    public bool hasTriggerSthSecond = false;
    [NonSerialized]
    public float elecBlockTime = 7;

    [NonSerialized]
    public bool hasRunaway = false;


    private bool isFreeWalk;
    private List<IHandler> handlers = new List<IHandler>();

    /// <summary>
    /// Cooldown length. IntervalTime counts up toward it while canAttack is false.
    /// </summary>
    private float AttackInterval;
    private float IntervalTime;
    private float changeDirTime;
    private float changeDirDelta;


    // Boss or monsterNormal ?
    [NonSerialized]
    public bool isBoss = false;
    [NonSerialized]
    public Transform bossMoveTarget;
    [NonSerialized]
    public bool bossIsAttacking = false;
    [NonSerialized]
    public bool hasAddBossMigration = false;
    private int lastBossMigrationTarget;
    private int currentBossMigrationTarget;


    //Boss 攻击时间
    [NonSerialized]
    public float rangeAttackTime = 0f;
    [NonSerialized]
    public float meleeAttackTime = 0f;

    //final battle
    [NonSerialized]
    public int finalBossDefenseCount = 10;
    [NonSerialized]
    public bool finalBossDefense = true;

    //message
    public Message mBossIsComing;


    /// <summary>
    /// Non-friends in the InitMonster game take the BattleManager player as target and load their
    /// stats here. Fire-game creatures do this in Start from FireManager instead. Friends get fixed
    /// stats.
    /// </summary>
    void Awake()
    {
        anim = GetComponent<Animation>();


        mBossIsComing = new Message(MsgType.bossBorn);
        if (enemyType != EnemyType.Firend)
        {//NormalGameControl place
            if (currentGame == CurrentGame.InitMonster)
            {  //NormalGame
                target = BattleManager.instance.Player;
                navAgent = GetComponent<NavMeshAgent>();
                characterController = GetComponent<CharacterController>();
                InitMonsterProperty();
            }
        }
        else
        { //forFriend
            InitFriendProperty();
        }

    }



    void Start()
    {
        if (currentGame == CurrentGame.Fire)
        {
            target = FireManager.instance.player;
            InitMonsterProperty();
        }

        // Each renderer gets its own material copy, so the _FlashColor changes in GetInjured do
        // not leak to other creatures sharing the source material.
        for (int i = 0; i < matParent.Length; i++)
        {
            matParent[i].GetComponent<SkinnedMeshRenderer>().material = new Material(matResources[i]);
        }
    }


    void Update()
    {
        if (enemyType != EnemyType.Firend)
        {//Bad guy
            // Bosses and these three types use scripted routines: BossEye in the InitMonster game,
            // FireBossEye in the Fire game. In any other game mode they emit nothing. All other
            // enemies use EnemyEye.
            if (isBoss || enemyType == EnemyType.LittleBoss2 || enemyType == EnemyType.Ultralisk || enemyType == EnemyType.Queen)
            {
                if (currentGame == CurrentGame.InitMonster)
                {
                    BossEye();
                }
                else if (currentGame == CurrentGame.Fire)
                {
                    FireBossEye();
                }
            }
            else
            {
                EnemyEye();
            }
        }
        else
        {//Hello friend
            FriendEye();
        }
    }



    private void EnemyEye()
    {
        // Cooldown: IntervalTime grows by frame time until it reaches AttackInterval. For example,
        // with an interval of 2 at 60 fps, canAttack turns true after about 120 frames. An attack
        // resets the counter to 0.
        if (!canAttack)
        {
            IntervalTime += Time.deltaTime;
            if (IntervalTime >= AttackInterval)
            {
                canAttack = true;
            }
        }
        if (isFreeWalk)
        {
        }
        else
        {
            // In range, a ready creature attacks. A creature still cooling down that is one of the
            // four listed types asks to migrate instead. Out of range, a move is requested only
            // while hasAddMove is false; Init clears that flag.
            if (Vector3.Distance(transform.position, target.transform.position) < AttackRange)
            {
                if (!positionOK)
                {
                    positionOK = true;
                }
                if (canAttack)
                {
                    HandleAction(ActionFactory.CreateAction(ActionType.attack));
                    IntervalTime = 0;
                    canAttack = false;
                }
                else
                {
                    if (enemyType == EnemyType.Hydralisk
                        || enemyType == EnemyType.HuoQiLin
                        || enemyType == EnemyType.XuanFeng
                        || enemyType == EnemyType.TieJiaFu)
                    {
                        HandleAction(ActionFactory.CreateAction(ActionType.migration));
                    }
                }
            }
            else
            {
                if (!hasAddMove)
                {
                    HandleAction(ActionFactory.CreateAction(ActionType.move));
                }

            }
        }
    }
    /// <summary>
    /// Emits the boss's combined action every frame. While that state is running it accepts only
    /// dead and elecBlock, so the repeats are refused by DealAction rather than restarting it.
    /// </summary>
    private void BossEye()
    {
        if (enemyType == EnemyType.LittleBoss || enemyType == EnemyType.LittleBoss2)
        {
            HandleAction(ActionFactory.CreateAction(ActionType.bossRunAndFireball));
        }
        if (enemyType == EnemyType.Ultralisk)
        {
            HandleAction(ActionFactory.CreateAction(ActionType.ultraliskAction));
        }
        if (enemyType == EnemyType.Queen)
        {
            HandleAction(ActionFactory.CreateAction(ActionType.queenAction));
        }
    }

    /// <summary>
    /// Like EnemyEye, but a ready attack is split by chance: Random.Range(0,100) yields 0 to 99, so
    /// values 0 to 59 (60 of 100) give a plain attack and the other 40 give fireRain.
    /// </summary>
    private void FireBossEye()
    {
        if (!canAttack)
        {
            IntervalTime += Time.deltaTime;
            if (IntervalTime >= AttackInterval)
            {
                canAttack = true;
            }
        }

        if (Vector3.Distance(transform.position, target.transform.position) < AttackRange)
        {
            if (!positionOK)
            {
                positionOK = true;
            }
            if (canAttack)
            {
                if (UnityEngine.Random.Range(0, 100) < 60)
                {
                    HandleAction(ActionFactory.CreateAction(ActionType.attack));
                }
                else
                {
                    HandleAction(ActionFactory.CreateAction(ActionType.fireRain));
                }


                IntervalTime = 0;
                canAttack = false;
            }
            else
            {
                if (enemyType == EnemyType.Hydralisk || enemyType == EnemyType.HuoQiLin ||
                                                        enemyType == EnemyType.YanShiGuai)
                {
                    HandleAction(ActionFactory.CreateAction(ActionType.migration));
                }
            }
        }
        else
        {
            if (!hasAddMove)
            {
                HandleAction(ActionFactory.CreateAction(ActionType.move));
            }
        }
    }


    /// <summary>
    /// Friends acquire the nearest enemy only if it lies within AttackRange, set to 100 in
    /// InitFriendProperty. After that they fire friendAttack once per cooldown. This routine never
    /// clears the target.
    /// </summary>
    void FriendEye()
    {
        if (!canAttack)
        {
            IntervalTime += Time.deltaTime;
            if (IntervalTime >= AttackInterval)
            {
                canAttack = true;
            }
        }
        if (target == null)
        {
            GameObject t = BattleManager.instance.GetNearestEnemy(transform.position);
            if (t != null && Vector3.Distance(t.transform.position, transform.position) < AttackRange)
            {
                target = t;
            }
        }
        else
        {
            if (canAttack)
            {
                HandleAction(ActionFactory.CreateAction(ActionType.friendAttack));
                IntervalTime = 0;
                canAttack = false;
            }
        }
    }



    //怪物属性初始化
    public void InitMonsterProperty(bool isBoss = false)
    {
        // The table is indexed by enemyType minus one, so enum value 1 reads element 0. Scaled
        // stats are base plus per-level bonus times Lv: for example, Attack 10, AttackPlus 2 and
        // Lv 3 give 16.
        AttackAnimTime = FileManager.instance.Monsters[(int)enemyType - 1].AttackAnimTime;
        InjuredAnimTime = FileManager.instance.Monsters[(int)enemyType - 1].InjuredAnimTime;
        deadAnimTime = FileManager.instance.Monsters[(int)enemyType - 1].deadAnimTime;
        Attack = FileManager.instance.Monsters[(int)enemyType - 1].Attack + FileManager.instance.Monsters[(int)enemyType - 1].AttackPlus * Lv;
        AttackRange = FileManager.instance.Monsters[(int)enemyType - 1].AttackRange;
        AttackInterval = FileManager.instance.Monsters[(int)enemyType - 1].AttackInterval;
        deadScoreAdd = FileManager.instance.Monsters[(int)enemyType - 1].deadScoreAdd;
        // Stone creatures keep their current speed and HP values, so neither is recomputed for
        // them.
        if (!isStone)
        {
            speed = FileManager.instance.Monsters[(int)enemyType - 1].speed + FileManager.instance.Monsters[(int)enemyType - 1].speedPlus * Lv;
        }
        // The isBoss parameter, not the field, picks the HP columns: the boss columns are HPBoss
        // and HPBossPlus.
        if (!isBoss && !isStone)
        {
            HP = HPMax = FileManager.instance.Monsters[(int)enemyType - 1].HP + FileManager.instance.Monsters[(int)enemyType - 1].HPPlus * Lv;
        }
        else if (!isStone && isBoss)
        {
            HP = HPMax = FileManager.instance.Monsters[(int)enemyType - 1].HPBoss + FileManager.instance.Monsters[(int)enemyType - 1].HPBossPlus * Lv;
        }
        // A boss LittleBoss is scaled to double size and the boss HP bar message is sent. A
        // non-boss LittleBoss is set back to unit scale, so a reused instance that was once a boss
        // shrinks again.
        if (isBoss)
        {
            if (enemyType == EnemyType.LittleBoss)
            {
                transform.localScale = new Vector3(2f, 2f, 2f);
            }
            mBossIsComing["HP"] = HPMax;
            mBossIsComing["CHP"] = HP;
            mBossIsComing.send();
        }
        else 
        {
            if(enemyType == EnemyType.LittleBoss)
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
        // Re-arms the half-damage defense each time the final boss is initialised.
        if (enemyType == EnemyType.YanShiGuaiFinalBoss)
        {
            finalBossDefense = true;
            finalBossDefenseCount = 10;
        }
    }
    /// <summary>
    /// Friends use fixed stats rather than the table. AttackRange 100 is the acquisition radius in
    /// FriendEye, and canAttack starts true so the first shot needs no cooldown.
    /// </summary>
    public void InitFriendProperty()
    {
        HPMax = 2000;
        HP = HPMax;
        canAttack = true;
        InjuredAnimTime = 0.5f;
        deadAnimTime = 0.5f;
        Attack = 5;
        AttackInterval = 8;
        AttackRange = 100f;
        if (GetComponent<BoxCollider>().enabled == false)
        {
            GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Handlers are compared by reference and duplicates are ignored, so each handler receives an
    /// action at most once per HandleAction call.
    /// </summary>
    public void AddHandler(IHandler h)
    {
        foreach (IHandler handler in handlers)
        {
            if (handler == h)
            {
                return;
            }
        }
        handlers.Add(h);
    }

    /// <summary>
    /// Passes the same action object to every handler in registration order. If no handler is
    /// registered, the action goes nowhere.
    /// </summary>
    public void HandleAction(BaseAction a)
    {
        //HandleAction have many dealers
        foreach (IHandler h in handlers)
        {
            h.HandleAction(a);
        }
    }



    //Dead后再使用时的方法，不是start和Awke
    public void Init(int lv, bool isBoss = false)
    {
        // Lv and isBoss must be set before InitMonsterProperty because its formulas read Lv and
        // its parameter picks the HP columns.
        this.Lv = lv;
        this.isBoss = isBoss;
        GetComponent<BoxCollider>().enabled = true;

        // Re-shows the shield child, which GetInjured hides for the Ultralisk and
        // RemoveFinalBossDefense hides for the final boss.
        if (transform.FindChild("HolyDefenseRot") != null)
        {
            transform.FindChild("HolyDefenseRot").gameObject.SetActive(true);
        }

        InitMonsterProperty(isBoss);
        // Mutalisks face their target and spawn raised by a random height between 14 and 17.
        if (enemyType == EnemyType.Mutalisk)
        {
            transform.LookAt(target.transform.position);
            transform.position += new Vector3(0f, UnityEngine.Random.RandomRange(14f, 17f), 0f);
        }
        immediateKill = false;
        hasAddMove = false;
        hasRunaway = false;
        hasTriggerSthFirst = false;
        hasTriggerSthSecond = false;

        // Random.Range(0,100) yields 0 to 99: values 31 to 99 (69 of 100) play FireBorn, and 0 to
        // 30 play FireBorn2.
        if (currentGame == CurrentGame.Fire)
        {
            int randomInt = UnityEngine.Random.Range(0, 100);
            if (randomInt > 30)
            {
                AudioPlay("FireBorn");
            }
            else
            {
                AudioPlay("FireBorn2");
            }
        }
        //安装对象池的逻辑，激活时生命值属性也还原初始状态
        isDead = false;
        // Restores full health last, so a stone creature, whose HPMax InitMonsterProperty leaves
        // unchanged, also comes back at its earlier maximum.
        HP = HPMax;
    }

    public void GetInjured(Vector3 hitPosition)
    {
        if (enemyType == EnemyType.YanShiGuaiFinalBoss && finalBossDefense)
        {
            HP -= Hurt / 2;
        }
        else
        {
            HP -= Hurt;
        }

        if (currentGame == CurrentGame.InitMonster)
        {
            // Thresholds use integer division. With HPMax 900, trigger 1 fires below 600 and
            // trigger 2 below 300; the flags, cleared by Init, make each fire once per life.
            if (isBoss && HP < HPMax * 2 / 3 && !hasTriggerSthFirst)
            {
                BattleManager.instance.TriggerSth(1);
                hasTriggerSthFirst = true;
            }
            if (isBoss && HP < HPMax / 3 && !hasTriggerSthSecond)
            {
                BattleManager.instance.TriggerSth(2);
                hasTriggerSthSecond = true;
            }
        }
        //黑虫boss属性
        if (enemyType == EnemyType.Ultralisk && HP < HPMax / 2)
        {
            transform.FindChild("HolyDefenseRot").gameObject.SetActive(false);
        }
        // This threshold compares against a double: HPMax 1000 gives 400. The runaway happens only
        // in round 4 and only once, guarded by hasRunaway.
        if (enemyType == EnemyType.LittleBoss && HP < HPMax / 2.5 && BattleManager.instance.currentRound == 4 && !hasRunaway)
        {
            hasRunaway = true;
            HandleAction(ActionFactory.CreateAction(ActionType.runawayAndDie));
            Message m = new Message(MsgType.runAway);
            m.send();
        }
        //Effect
        if (currentGame == CurrentGame.InitMonster && enemyType != EnemyType.Firend)
        {
            if (enemyType == EnemyType.Mutalisk || isBoss == true)
            {
                GameObject e;
                e = EffectManager.instance.Get("Blood_My");
                e.gameObject.transform.position = hitPosition;
                Effect bloodEffect = e.gameObject.GetComponent<Effect>();
                bloodEffect.isEnable = true;
            }
            else
            {
                // Ordinary enemies bleed only for hits below height 5. Random.Range(0,100) < 61
                // picks Blood_Ex 61 of 100 times and moves it down to y = -13; otherwise Blood_My
                // is used at the hit point.
                if (hitPosition.y < 5f)
                {
                    bool randomblood = UnityEngine.Random.Range(0, 100) < 61;
                    GameObject effect = randomblood ? EffectManager.instance.Get("Blood_Ex") : EffectManager.instance.Get("Blood_My");
                    if (randomblood)
                    {
                        hitPosition.y = -13f;
                    }
                    effect.gameObject.transform.position = hitPosition;
                    Effect bloodEffect = effect.gameObject.GetComponent<Effect>();
                    bloodEffect.isEnable = true;
                }
            }
        }
        if (isBoss)
        {
            mBossIsComing["HP"] = HPMax;
            mBossIsComing["CHP"] = HP;
            mBossIsComing.send();
        }
        // Sent on every hit that leaves HP at or below zero. The current FSM state's DealAction
        // decides whether it is taken.
        if (HP <= 0)
        {
            HandleAction(ActionFactory.CreateAction(ActionType.dead));
        }
        // Sets a grey flash on each material; ReturnColor clears it to transparent black 0.1
        // seconds later.
        for (int i = 0; i < matParent.Length; i++)
        {
            matParent[i].GetComponent<SkinnedMeshRenderer>().material.SetColor("_FlashColor", new Color(0.6f, 0.6f, 0.6f, 1));
            StartCoroutine(ReturnColor(matParent[i].GetComponent<SkinnedMeshRenderer>().material));
        }
    }

    IEnumerator ReturnColor(Material material)
    {
        yield return new WaitForSeconds(0.1f);
        material.SetColor("_FlashColor", new Color(0, 0, 0, 0));
    }
    /// <summary>
    /// Starting from 10, the tenth call hides the shield and ends the half-damage defense. Without
    /// a HolyDefenseRot child, the defense stays on however low the count goes.
    /// </summary>
    public void RemoveFinalBossDefense()
    {
        finalBossDefenseCount--;
        if (finalBossDefenseCount <= 0 && transform.FindChild("HolyDefenseRot") != null)
        {
            transform.FindChild("HolyDefenseRot").gameObject.SetActive(false);
            finalBossDefense = false;
        }
    }
    //设置独立音源
    public void AudioPlay(string audioName, float volume = 0.1f)
    {
        AudioSource audio = gameObject.GetComponent<AudioSource>();
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (currentGame == CurrentGame.InitMonster && audio != null)
        {
            AudioClip clip = AudioManager.instance.audioDictionary[audioName];
            audio.clip = clip;
            audio.volume = volume;
            audio.Play();
        }
        else if (currentGame == CurrentGame.Fire && audio != null)
        {
            audio.clip = FireAudioManager.instance.audioDictionary[audioName];
            audio.volume = 2;
            audio.Play();
        }
    }
    //总亡兵的攻击方式 0710
    public void MutaliskAttack()
    {
        var monsterBlood = (GameObject)Instantiate(Resources.Load("CarcasePrefabs/Blood7_4SMMMM"));
        monsterBlood.transform.position = transform.position;
        monsterBlood.transform.rotation = transform.rotation;
        Destroy(monsterBlood, 1);
    }
}
