/*
 * Drives a networked NPC through a dictionary of state objects keyed by FSMActionID. Initialize
 * builds the states and their transition maps, and each FSMUpdate lets the server run the current
 * state's Reason while every instance runs its Act. The current state, HP, faction, attack mode
 * and death count are SyncVars, so the server changes them, mostly through Command methods, and
 * clients read the replicated values. Damage arrives through CmdGethitDistribution, which lowers
 * HP and sets Gethit or Dead directly, and RpcNPCReset returns the NPC to patrol at a random spawn
 * point. No state runs until the NPC has registered itself with the scene's NPCManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine.Networking;
using UnityEngine.UI;
/// <summary>
/// NPC类
/// </summary>

public class NPCControl : FSMManage
{
    public CharacterController npcCC; //NPC 的角色控制器
    public NavMeshAgent npcAgent; //NPC 的导航器
    public NavMeshObstacle npcObs;//npc的导航障碍器
    public PlayerAnimation npcAnimation;//npc的动画控制器
    public Transform gunPoint;//枪口
    public GameObject bulletPerfab; //子弹的预制体
    /// <summary>
    /// Stays false until SaveOBJ succeeds; until then FSMUpdate does nothing but retry
    /// registration.
    /// </summary>
    private bool isSave; //npc是否保存

    [SyncVar]
    public FSMActionID npcActionID;//动作状态
    [SyncVar]
    public AttackModel attModel; //当前攻击模式 
    public int npcLV;//npc等级 保留数据 未来扩展
    public int score = 0; //分数
    [SyncVar]
    public int deadCount = 0;//死亡计数
    public int kill = 0;//击杀数
    /// <summary>
    /// Gates re-enabling the NavMeshAgent in FSMUpdate: damage clears it and reset sets it again,
    /// so after a hit the agent stays off until RpcNPCReset.
    /// </summary>
    public bool agentFlag = true;//Npc终点代理状态标志位
    public int makHP = 100;//npc总血量
    [SyncVar]
    public int npcHP;//npc当前血量
    [SyncVar]
    public Factions npcFaction;//npc阵营

    /// <summary>
    /// npcActionID picks the entry here, so every ID the NPC can hold needs an entry, or the
    /// lookups in FSMUpdate and ChangeCurStat throw KeyNotFoundException.
    /// </summary>
    private Dictionary<FSMActionID, BaseState1> ListStat = new Dictionary<FSMActionID, BaseState1>(); //状态列表

    public float pSpeed = 2.0f;//巡逻速度
    public float cSpeed = 4.0f;//追逐速度
    public float eSpeed = 5.0f;//逃跑速度

    public AudioSource[] audioSources;
    public Footstep footstep;　//脚步声控制
    public GameObject redPerson;  //红方模型
    public GameObject bluePerson; //蓝方模型
    public Transform pTransform;  //
    public Text TestTxt; //测试文本
    public GunInfoControl npcBlueGunInfo;  //蓝方枪口特效
    public GunInfoControl npcRedGunInfo;//红方枪口特效

    protected override void Initialize()
    {
        npcAgent = GetComponent<NavMeshAgent>();
        // Random.Range with ints excludes the upper bound, so the priority is 50 to 69.
        npcAgent.avoidancePriority = UnityEngine.Random.Range(50, 70); //避免npc中间卡在一起 抢偷道
        npcObs = GetComponent<NavMeshObstacle>();
        npcCC = GetComponent<CharacterController>();


        // Only the server sets the starting state and full HP; clients receive both through the
        // SyncVars.
        if (isServer)
        {
            CmdSetActionID(FSMActionID.Patroling);
            CmdSetHP(makHP);
        }


        #region 定义 NPC 状态
        // Each state gets its own table from a Transition to the next action ID, and a transition
        // not added here has no entry for ChangeCurStat to find. Dead gets no transitions, so
        // leaving it depends on setting npcActionID directly, as RpcNPCReset does.
        PatrolingState PatrolingState = new PatrolingState();
        PatrolingState.AddTransition(Transition.Gethit, FSMActionID.Gethit);
        PatrolingState.AddTransition(Transition.HPZero, FSMActionID.Dead);
        PatrolingState.AddTransition(Transition.ReachPlayer, FSMActionID.Attacking);
        ListStat.Add(FSMActionID.Patroling, PatrolingState);

        ChasingStat ChasingStat = new ChasingStat();
        ChasingStat.AddTransition(Transition.Gethit, FSMActionID.Gethit);
        ChasingStat.AddTransition(Transition.ReachPlayer, FSMActionID.Attacking);
        ChasingStat.AddTransition(Transition.LostPlayer, FSMActionID.Patroling);
        ListStat.Add(FSMActionID.Chasing, ChasingStat);

        AttackState AttackStat = new AttackState();
        AttackStat.AddTransition(Transition.Gethit, FSMActionID.Gethit);
        AttackStat.AddTransition(Transition.SawPlayer, FSMActionID.Chasing);
        AttackStat.AddTransition(Transition.LostPlayer, FSMActionID.Patroling);
        ListStat.Add(FSMActionID.Attacking, AttackStat);

        GethitState GethitState = new GethitState();
        GethitState.AddTransition(Transition.LostPlayer, FSMActionID.Patroling);
        GethitState.AddTransition(Transition.Gethit, FSMActionID.Gethit);
        GethitState.AddTransition(Transition.ReachPlayer, FSMActionID.Attacking);
        GethitState.AddTransition(Transition.HPWarn, FSMActionID.Escape);
        GethitState.AddTransition(Transition.HPZero, FSMActionID.Dead);
        ListStat.Add(FSMActionID.Gethit, GethitState);

        EscapeState EscapeState = new EscapeState();
        EscapeState.AddTransition(Transition.Gethit, FSMActionID.Gethit);
        EscapeState.AddTransition(Transition.LostPlayer, FSMActionID.Patroling);
        ListStat.Add(FSMActionID.Escape, EscapeState);

        DeadSState DeadSState = new DeadSState();
        ListStat.Add(FSMActionID.Dead, DeadSState);

        #endregion
        // The server starts with the agent off; FSMUpdate turns it on once registration is done
        // while agentFlag is true.
        if (isServer)
        {
            npcAgent.enabled = false;
        }
        // Shows the model for the faction known at this point and fills npcAnimation and
        // pTransform from it if they are unset.
        UpdatePerson();
    }

    //初始化和更新Npc
    [ClientRpc]
    public void RpcNPCReset()
    {
        Debug.Log(">>>>>>>> RpcNPCReset() >>>>>>: NPC重置 ");
        #region 重置Npc动作状态
        // Set on every client as well as the server; the server's value is what the SyncVar
        // replicates afterwards.
        npcActionID = FSMActionID.Patroling;  //npc动作状态

        GetComponent<InfoConterl>().isDeath = false;

        if (isServer)
        {
            var indexOffset = (npcFaction == Factions.Red ? 0 : 5);
            var spawnIndex = Random.Range(0, 6 + indexOffset);
            var spawn = npcFaction == Factions.Red ? "RedSpawnPosition" : "BlueSpawnPosition";
            // The spawn point is a child named SpawnPosition1 to SpawnPosition10 under the
            // faction's spawn root; e.g. a Blue NPC drawing 4 moves to
            // BlueSpawnPosition/SpawnPosition4.
            var spawnPoint = "SpawnPosition" + Random.Range(1, 11);
            transform.position = GameObject.Find(spawn).transform.FindChild(spawnPoint).position;
            npcCC.enabled = true;
            CmdSetHP(makHP);
            // Lets FSMUpdate re-enable the NavMeshAgent that CmdGethitDistribution turned off.
            agentFlag = true;
        }
        npcAnimation.isPlaydie = false;
        npcAnimation.Play(PlayerAnimation.PlayerAnimationStatus.a_reset);

        #endregion

        #region 重置Npc状态机
        ((DeadSState)ListStat[FSMActionID.Dead]).isPlayed = false;  //重置死亡状态
        #endregion
    }


    #region 状态切换

    //状态机更新
    protected override void FSMUpdate()
    {
        // Registration is retried every frame; state logic starts on the frame after SaveOBJ
        // succeeds.
        if (!isSave)
        {
            SaveOBJ();
            return;
        }
        GetComponent<InfoConterl>().currentHP = npcHP;
        TestTxt.text = npcActionID.ToString();
        if (isServer)
        {
            if (npcAgent.enabled == false && agentFlag)
            {
                npcAgent.enabled = true;
            }
            // Reason runs on the server only, while Act below runs on every instance for the
            // replicated state.
            ListStat[npcActionID].Reason(transform);
        }

        ListStat[npcActionID].Act(transform);
    }
    //状态机固定更新
    protected override void FSMFixedUpdate()
    {
        // Footsteps play only while Patroling or Escape.
        if (npcActionID == FSMActionID.Patroling || npcActionID == FSMActionID.Escape)
        {
            footstep.isPlay = true;
        }
        else
        {
            footstep.isPlay = false;
        }
    }
    /// <summary>
    /// 动作状态转换
    /// </summary>
    /// <param name="transition">过渡值</param>
    public void ChangeCurStat(Transition transition, Transform p)
    {
        // A transition the current state does not define throws KeyNotFoundException; for example
        // HPZero while Chasing has no entry.
        FSMActionID nextid = ListStat[npcActionID].map[transition];

        // The target is set on the next state before the switch, so it is in place when that state
        // first acts.
        ListStat[nextid].target = p;
        Debug.Log("ChangeCurStat" + nextid);
        // Sent as a Command, so the change is made on the server and reaches clients through the
        // SyncVar.
        CmdSetActionID(nextid);

        // Entering Attacking restarts its loseTime at 0.
        if (nextid == FSMActionID.Attacking)
        {
            ((AttackState)(ListStat[nextid])).loseTime = 0;
        }
    }
    #endregion

    #region  相关内部方法

    /// <summary>
    /// 保存对象
    /// </summary>
    private void SaveOBJ()
    {
        // An NPC whose faction is still Not is not registered; FSMUpdate keeps calling this until
        // a faction is set and NPCManager exists.
        if (npcFaction == Factions.Not)
        {
            return;
        }
        GameObject managerObj = GameObject.Find("NPCManager");
        if (managerObj == null)
        {
            return;
        }

        GameObject.Find("NPCManager").GetComponent<NPCManager>().AddGameObj(this.gameObject);
        isSave = true;
    }
    //更新角色模型
    void UpdatePerson()
    {
        if (npcFaction == Factions.Red)
        {
            redPerson.SetActive(true);
            bluePerson.SetActive(false);

            // Existing references are kept, so the first faction used here decides npcAnimation
            // and pTransform; a later call with another faction switches models but not these.
            if (npcAnimation == null)
            {
                npcAnimation = redPerson.GetComponent<PlayerAnimation>();
            }
            if (pTransform == null)
            {
                pTransform = redPerson.transform;
            }

        }
        else
        {
            redPerson.SetActive(false);
            bluePerson.SetActive(true);
            if (npcAnimation == null)
            {
                npcAnimation = bluePerson.GetComponent<PlayerAnimation>();
            }
            if (pTransform == null)
            {
                pTransform = bluePerson.transform;
            }
        }
    }
    #endregion

    #region 外部调用方法
    [Command]
    public void CmdFactionsSet(Factions f)
    {
        npcFaction = f;
    }
    /// <summary>
    /// 伤害分发
    /// </summary>
    /// <param name="value">受到伤害值</param>
    [Command]
    public void CmdGethitDistribution(int value)
    {

        Debug.Log(">>>>>>>>>>>>>>>>>>: 受伤分发1" + value);
        // Hits on an NPC with no HP left are ignored, so the Dead state and its isReloadState stay
        // as they are.
        if (npcHP <= 0) //Npc血量为0 受伤无效
        {
            return;
        }
        Debug.Log(">>>>>>>>>>>>>>>>>>: 受伤分发2" + value);
        // HP is clamped at 0; e.g. 20 HP and a 30-point hit gives 0, not -10.
        npcHP -= value;
        if (npcHP <= 0)
        {
            npcHP = 0;
        }

        // A hit of exactly 400 sets isReloadState on the Dead state, and any other value clears
        // it, so the last hit decides it. CmdDeadCount passes 400 to InfoConterl.GetHit when its
        // count is -1.
        if (value == 400)
        {
            (ListStat[FSMActionID.Dead] as DeadSState).isReloadState = true;//爆炸死亡复位
        }
        else
        {
            (ListStat[FSMActionID.Dead] as DeadSState).isReloadState = false;
        }

        // The state is set directly, not through ChangeCurStat, so a hit reaches Gethit or Dead
        // from any state whatever its transition map holds.
        if (npcHP <= 0)
        {
            npcActionID = FSMActionID.Dead;
        }
        else
        {
            npcActionID = FSMActionID.Gethit;
        }
        // After any hit the agent is switched off and the obstacle on, and agentFlag stays false
        // so FSMUpdate leaves the agent off until RpcNPCReset.
        if (agentFlag)
        {
            agentFlag = false;
        }
        if (npcAgent.enabled == true)
        {
            npcAgent.enabled = false;
        }
        if (npcObs.enabled == false)
        {
            npcObs.enabled = true;
        }

    }
    //NetWork
    [Command]
    void CmdSetActionID(FSMActionID id)
    {
        npcActionID = id;
    }
    #endregion
    /// <summary>
    /// 创建子弹
    /// </summary>
    [Command]
    public void CmdCreatBullet(Vector3 point)
    {
        // The bullet starts at the muzzle, carries its shooter, 30 damage and the NPC's faction,
        // and is aimed one unit above the given point.
        GameObject BulletObj = Instantiate(bulletPerfab, gunPoint.position, gunPoint.rotation);
        BulletObj.GetComponent<BulletControl>().use = this.gameObject;
        BulletObj.GetComponent<BulletControl>().hitBlood = 30;//子弹伤害
        BulletObj.GetComponent<BulletControl>().bFaction = npcFaction;
        BulletObj.transform.LookAt(point + Vector3.up);
        // Destroy is scheduled on the server object two seconds ahead; NetworkServer.Spawn then
        // creates the copies on clients.
        Destroy(BulletObj, 2);
        NetworkServer.Spawn(BulletObj);
        RpcShootAudio(1);//生成子弹发出声音
    }
    /// <summary>
    /// 设置血量
    /// </summary>
    [Command]
    void CmdSetHP(int hp)
    {
        npcHP = hp;
    }
    /// <summary>
    /// 选择攻击模式
    /// </summary>
    [Command]
    public void CmdSetAttModel(AttackModel model)
    {
        attModel = model;
    }
    /// <summary>
    /// 计数死亡次数
    /// </summary>
    /// <param name="count"></param>
    [Command]
    public void CmdDeadCount(int count)
    {
        Debug.Log("CmdDeadCount" + count);
        // Any count is added to deadCount, so -1 also lowers it by one.
        if (count == -1)
        {
            gameObject.GetComponent<InfoConterl>().GetHit(400);
        }
        deadCount = deadCount + count;
        RpcDeadCount();
    }
    [Command]
    public void CmdReloadDead()
    {
        Debug.Log("CmdReloadDead");
    }
    //总积分增加
    [ClientRpc]
    public void RpcScored(int value)
    {
        // Runs on each client, so kill and score are kept per client rather than replicated as
        // SyncVars.
        kill++;
        score += value;
    }
    //死亡计数增加
    [ClientRpc]
    public void RpcDeadCount()
    {
        // Refreshes the score board only in scenes that contain a GameIntegralEdition object.
        if (GameObject.Find("GameIntegralEdition") != null)
        {
            GameObject.Find("Canvas").GetComponent<GameSceneUIController>().gameIntegralEdition.show(GameDataStatus.reload);
        }
    }
    /// <summary>
    /// 射击音效
    /// </summary>
    /// <param name="type">射击类型1为Npc,2为我</param>
    [ClientRpc]
    void RpcShootAudio(int type)
    {
        // Flashes the muzzle effect of the faction's model; a faction other than Red or Blue gets
        // none.
        if (npcFaction == Factions.Red)
        {
            if (npcRedGunInfo != null)
            {
                npcRedGunInfo.Flash();
            }
        }
        else if (npcFaction == Factions.Blue)
        {
            if (npcBlueGunInfo != null)
            {
                npcBlueGunInfo.Flash();
            }
        }


        AudioSource _audioSource = null;
        // Takes the first AudioSource that is not playing; if all are busy, the shot makes no
        // sound.
        foreach (AudioSource source in audioSources)
        {
            if (!source.isPlaying)
            {
                _audioSource = source;
                break;
            }
        }
        if (_audioSource == null)
        {
            return;
        }

        // Type 1 loads the pistol clip and any other value the sniper clip; CmdCreatBullet passes
        // 1.
        if (type == 1)
        {
            _audioSource.clip = Resources.Load<AudioClip>("Auido/Net/pistol");
        }
        else
        {
            _audioSource.clip = Resources.Load<AudioClip>("Auido/Net/sniper");
        }

        _audioSource.Play();

    }
}
