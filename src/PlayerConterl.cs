/*
 * Networked player for the LAN battle: synced faction, name, HP and death count drive the model,
 * death and revival on every client, while the local instance also owns the camera, HUD and
 * Bluetooth gun input. Bluetooth callbacks only set flags; Update turns them into movement and
 * shots, and each shot goes to the server through CmdCreatBullet, which spawns a bullet tagged
 * with this player's faction. Damage is applied on the server by CmdPlayGethitDistribution, and
 * every client notices HP reaching zero in Update and runs Dead once. RpcPlayerReset and taking
 * over a computer teammate bring the player back through Revive.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 网络对战中的玩家: 阵营, 血量, 得分; 本地玩家用蓝牙枪的扳机射击, 被击中, 死亡, 观战, 接管电脑, 每局重置
/// </summary>
public class PlayerConterl : NetworkBehaviour
{
    [SyncVar]
    public Factions pFaction;//玩家阵营
    [SyncVar]
    public string playerName;//玩家名字
    /// <summary>
    /// Changed by the server-side code in this class; clients receive it through sync and react in
    /// Update.
    /// </summary>
    [SyncVar]
    public int playHP;//当前血量
    [SyncVar]
    public int deadCount = 0;//死亡计数
    /// <summary>
    /// score and kill are not synced; each client adds to them in RpcScored.
    /// </summary>
    public int score = 0;//分数
    public int kill = 0;//击杀数
    public int makHP = 100;//总血量

    public GunInfoControl currentShowGun;//当前显示的枪, 由 GunController1 设置
    public GameObject bulletPerfab;//子弹的预制体
    public GameObject redPerson;//红方模型
    public GameObject bluePerson;//蓝方模型
    public float cameraHeight = 1.6f;//摄像机高度
    public float moveSpeed = 3.0f;//前后移动速度

    private PlayerAnimation playerAnimation;
    private InfoConterl info;
    private GameSceneUIController uiController;
    private GunController1 gunController;
    private Transform cameRotation;
    /// <summary>
    /// Retried every frame until NPCManager exists and the faction is set.
    /// </summary>
    private bool isSave;//是否已登记到 NPCManager
    /// <summary>
    /// Makes Dead run once per life; Revive clears it.
    /// </summary>
    private bool isDead;
    private bool isShoot;
    private bool isForward;
    private bool isRetreat;
    private bool isAntitanDown;
    private float moveLR;
    /// <summary>
    /// Time.time before which no shot fires; this sets each weapon's fire rate.
    /// </summary>
    private float nextFireTime;
    /// <summary>
    /// Until this time shots and further reloads are refused.
    /// </summary>
    private float reloadEndTime;
    /// <summary>
    /// Starts at -1 so the first UpdateUI call always sends HP to the HUD.
    /// </summary>
    private int showHP = -1;

    void Start()
    {
        info = GetComponent<InfoConterl>();
        // Only the server sets starting HP; clients get it through the SyncVar.
        if (isServer)
        {
            playHP = makHP;
        }
        UpdatePerson();
        if (isLocalPlayer)
        {
            SetupLocalPlayer();
        }
    }

    void SetupLocalPlayer()
    {
        // Needs scene objects named Canvas and CameRotaion and a GunController1; registering this
        // player lets the HUD and gun controller call back into it.
        uiController = GameObject.Find("Canvas").GetComponent<GameSceneUIController>();
        uiController.localPlayer = this;
        uiController.SetFaction(pFaction);

        gunController = FindObjectOfType<GunController1>();
        gunController.playerControl = this;
        gunController.playerGunControl = GetComponent<PlayerGunControl>();
        gunController.Reset();
        gunController.SetFaction(pFaction);

        cameRotation = GameObject.Find("CameRotaion").transform;
        AttachCamera();

        BLTest();
    }

    //摄像机回到自己身上, 开启陀螺仪
    void AttachCamera()
    {
        // Parenting the camera rig to the player makes it follow movement at cameraHeight.
        cameRotation.parent = transform;
        cameRotation.localPosition = new Vector3(0, cameraHeight, 0);
        cameRotation.localRotation = Quaternion.identity;
        RotationControl1 rotation = cameRotation.GetComponent<RotationControl1>();
        rotation.enabled = true;
        rotation.OpenRotation();
    }

    #region 蓝牙
    void BLTest()
    {
        // These callbacks only store state; Update acts on it so movement and firing happen in the
        // frame loop.
        BluetothHelp.instance.shootAction = (bool isDown) =>
        {
            isShoot = isDown;
        };
        BluetothHelp.instance.sunandsteelAction = () =>
        {
            Reload();
        };
        BluetothHelp.instance.buttonStateAction = (bool antitan, bool sunandsteel) =>
        {
            //按住白色按钮开狙击镜, 只有蓝方的狙击枪
            cameRotation.FindChild("Main Camera").GetComponent<TelecopicView>().IsZoom = sunandsteel && currentShowGun != null && currentShowGun.type == GunType.blue_sniperRifle;
        };
        BluetothHelp.instance.antitanAction = (bool isDown) =>
        {
            //按下时换枪
            if (isDown && !isAntitanDown)
            {
                gunController.clickChangeGun();
            }
            isAntitanDown = isDown;
        };
        BluetothHelp.instance.forwardAction = (bool isDown) =>
        {
            isForward = isDown;
        };
        BluetothHelp.instance.retreatAction = (bool isDown) =>
        {
            isRetreat = isDown;
        };
        // Static hook; OnDestroy clears it together with the Bluetooth ones.
        RotationControl1.Move_LR = (float speed) =>
        {
            moveLR = speed;
        };
    }
    #endregion

    void Update()
    {
        //和 NPCControl 一样, 血量每帧同步给 InfoConterl
        if (info != null)
        {
            info.currentHP = playHP;
        }
        if (!isSave)
        {
            SaveOBJ();
        }
        // Each client detects death from the synced HP itself, so Dead runs on every copy of this
        // player, not only on the owner.
        if (playHP <= 0 && !isDead)
        {
            Dead();
        }
        if (!isLocalPlayer)
        {
            return;
        }

        UpdateUI();
        // A dead local player still gets HUD updates but cannot move or shoot.
        if (playHP <= 0)
        {
            return;
        }
        UpdateMove();
        UpdateShoot();
    }

    //登记到 NPCManager 的红蓝名单
    void SaveOBJ()
    {
        if (pFaction == Factions.Not)
        {
            return;
        }
        GameObject managerObj = GameObject.Find("NPCManager");
        if (managerObj == null)
        {
            return;
        }
        managerObj.GetComponent<NPCManager>().AddGameObj(this.gameObject);
        isSave = true;
    }

    void UpdatePerson()
    {
        if (redPerson == null || bluePerson == null)
        {
            return;
        }
        redPerson.SetActive(pFaction == Factions.Red);
        bluePerson.SetActive(pFaction != Factions.Red);
        playerAnimation = (pFaction == Factions.Red ? redPerson : bluePerson).GetComponent<PlayerAnimation>();
    }

    void UpdateUI()
    {
        if (showHP != playHP)
        {
            showHP = playHP;
            uiController.SetHP(playHP);
        }
        if (uiController.scoreLab != null)
        {
            uiController.scoreLab.text = score.ToString();
        }
        if (uiController.zdQTY != null && currentShowGun != null)
        {
            uiController.zdQTY.text = currentShowGun.leftBulletCount + "/" + currentShowGun.allBulletCount;
        }
        GameObject managerObj = GameObject.Find("NPCManager");
        if (uiController.JushuText != null && managerObj != null)
        {
            uiController.JushuText.text = (managerObj.GetComponent<NPCManager>().currJishu + 1) + "/" + LobbyManager.s_Singleton.jushu;
        }
    }

    void UpdateMove()
    {
        Vector3 forward = cameRotation.forward;
        // Flattening the camera directions keeps movement horizontal when looking up or down.
        forward.y = 0;
        forward.Normalize();
        Vector3 left = -cameRotation.right;
        left.y = 0;
        left.Normalize();
        // Holding forward and back together gives 0.
        float f = (isForward ? 1 : 0) - (isRetreat ? 1 : 0);
        // Forward speed is moveSpeed, while sideways speed is the Move_LR value as given.
        Vector3 speed = forward * f * moveSpeed + left * moveLR;
        if (speed == Vector3.zero)
        {
            return;
        }
        CharacterController cc = GetComponent<CharacterController>();
        if (cc != null && cc.enabled)
        {
            // SimpleMove takes units per second and applies gravity; without an enabled controller
            // the position moves directly, scaled by deltaTime.
            cc.SimpleMove(speed);
        }
        else
        {
            transform.position += speed * Time.deltaTime;
        }
    }

    #region 射击
    void UpdateShoot()
    {
        if (!isShoot || currentShowGun == null || Time.time < nextFireTime || Time.time < reloadEndTime)
        {
            return;
        }
        // Pulling the trigger on an empty magazine starts a reload instead of firing.
        if (currentShowGun.leftBulletCount <= 0)
        {
            Reload();
            return;
        }
        nextFireTime = Time.time + FireInterval(currentShowGun.type);
        currentShowGun.leftBulletCount--;

        //准星张开越大, 子弹越散
        float spread = uiController.GetCurrent() * 0.05f;
        Transform cam = cameRotation.FindChild("Main Camera");
        Quaternion rot = cam.rotation * Quaternion.Euler(Random.Range(-spread, spread), Random.Range(-spread, spread), 0);
        CmdCreatBullet(cam.position, rot, currentShowGun.hitBlood);

        gunController.Flash();
        gunController.playerAnimator(gunAnimationState.gunFire);
        uiController.PlayCrossAnimation();
    }

    float FireInterval(GunType type)
    {
        if (type == GunType.blue_machineGun || type == GunType.red_machineGun)
        {
            return 0.1f;
        }
        if (type == GunType.blue_sniperRifle || type == GunType.red_sniperRifle)
        {
            return 1.0f;
        }
        return 0.3f;
    }

    void Reload()
    {
        if (playHP <= 0 || currentShowGun == null || Time.time < reloadEndTime)
        {
            return;
        }
        if (currentShowGun.leftBulletCount >= currentShowGun.allBulletCount)
        {
            return;
        }
        reloadEndTime = Time.time + 1.5f;
        gunController.playerAnimator(gunAnimationState.gunReload);
    }

    /// <summary>
    /// 创建子弹
    /// </summary>
    [Command]
    void CmdCreatBullet(Vector3 point, Quaternion rot, int hitBlood)
    {
        // Runs on the server: the bullet gets shooter, damage and faction before
        // NetworkServer.Spawn sends it to clients, and is destroyed after 2 seconds.
        GameObject BulletObj = Instantiate(bulletPerfab, point, rot);
        BulletObj.GetComponent<BulletControl>().use = this.gameObject;
        BulletObj.GetComponent<BulletControl>().hitBlood = hitBlood;
        BulletObj.GetComponent<BulletControl>().bFaction = pFaction;
        Destroy(BulletObj, 2);
        NetworkServer.Spawn(BulletObj);
    }
    #endregion

    #region 受伤和死亡
    //被击中, hp 为受伤后的血量
    [ClientRpc]
    public void RpcPlayHit(int hp)
    {
        // Once dead, further hits play nothing.
        if (playHP <= 0)
        {
            return;
        }
        if (playerAnimation != null)
        {
            playerAnimation.Play(PlayerAnimation.PlayerAnimationStatus.a_beHit);
        }
        if (isLocalPlayer)
        {
            // Hit level for the HUD: above 60 gives 0, 31 to 60 gives 1, 30 or less gives 2; HP 45
            // gives 1.
            uiController.PlayerHit(hp > 60 ? 0 : (hp > 30 ? 1 : 2));
        }
    }

    /// <summary>
    /// 伤害分发
    /// </summary>
    [Command]
    public void CmdPlayGethitDistribution(int value)
    {
        if (playHP <= 0)
        {
            return;
        }
        playHP -= value;
        // HP is clamped at 0 and deadCount rises only on the hit that crosses zero, since later
        // hits return early.
        if (playHP <= 0)
        {
            playHP = 0;
            deadCount++;
        }
    }

    void Dead()
    {
        isDead = true;
        if (playerAnimation != null)
        {
            playerAnimation.Play(PlayerAnimation.PlayerAnimationStatus.a_death);
        }
        if (isServer)
        {
            // Only the server asks NPCManager whether this faction has lost.
            GameObject.Find("NPCManager").GetComponent<NPCManager>().CheckGameOver(pFaction);
        }
        if (isLocalPlayer)
        {
            isShoot = false;
            // A dead local player gets the spectate button.
            uiController.beholderBut.SetActive(true);
        }
        if (GameObject.Find("GameIntegralEdition") != null)
        {
            GameObject.Find("Canvas").GetComponent<GameSceneUIController>().gameIntegralEdition.show(GameDataStatus.reload);
        }
    }

    //复活: 新的一局或接管电脑
    void Revive()
    {
        // Clearing isDead lets the next drop to 0 HP trigger Dead again.
        isDead = false;
        if (info != null)
        {
            info.isDeath = false;
        }
        if (playerAnimation != null)
        {
            playerAnimation.isPlaydie = false;
            playerAnimation.Play(PlayerAnimation.PlayerAnimationStatus.a_reset);
        }
        if (isLocalPlayer)
        {
            uiController.beholderBut.SetActive(false);
            AttachCamera();
            gunController.Reset();
        }
    }

    //接管一个活着的电脑队友: 电脑被移除, 玩家带着它的血量出现在它的位置
    [Command]
    public void CmdPlayerReload(int hp, Vector3 pos, int index, Factions f)
    {
        // Runs on the server: removes the chosen computer, gives its HP to this player, then every
        // client moves the player to its position and revives it.
        GameObject.Find("NPCManager").GetComponent<NPCManager>().CmdKillIndex(index, f);
        playHP = hp;
        RpcPlayerReload(pos);
    }

    [ClientRpc]
    void RpcPlayerReload(Vector3 pos)
    {
        transform.position = pos;
        Revive();
    }

    //新的一局: 满血, 回到本方出生点
    [ClientRpc]
    public void RpcPlayerReset()
    {
        if (isServer)
        {
            // HP reaches clients through the SyncVar; the spawn is a random child named
            // SpawnPosition1 to SpawnPosition10 under the faction's root.
            playHP = makHP;
            var spawn = pFaction == Factions.Red ? "RedSpawnPosition" : "BlueSpawnPosition";
            GameObject spawnObj = GameObject.Find(spawn);
            if (spawnObj != null)
            {
                transform.position = spawnObj.transform.FindChild("SpawnPosition" + Random.Range(1, 11)).position;
            }
        }
        Revive();
    }
    #endregion

    #region 得分
    //总积分增加
    [ClientRpc]
    public void RpcScored(int value)
    {
        // Runs on every client so each copy adds the same kill and score.
        kill++;
        score += value;
        if (!isLocalPlayer)
        {
            return;
        }
        // kill was just incremented, so a total of exactly 1 across both lists means this is the
        // match's first kill.
        if (IsFirstKill())
        {
            uiController.SetHonour(HonourPanel.HonourType.FirstKill);
        }
        // A value of 20 is treated as a headshot.
        if (value == 20)
        {
            uiController.baotouShow();
            uiController.SetHonour(HonourPanel.HonourType.HeadShot);
        }
        uiController.ShowHonour();
    }

    //本场第一个击杀
    bool IsFirstKill()
    {
        GameObject managerObj = GameObject.Find("NPCManager");
        if (managerObj == null)
        {
            return false;
        }
        int allKill = 0;
        NPCManager manager = managerObj.GetComponent<NPCManager>();
        foreach (GameObject obj in manager.RedList)
        {
            allKill += KillOf(obj);
        }
        foreach (GameObject obj in manager.BlueList)
        {
            allKill += KillOf(obj);
        }
        return allKill == 1;
    }

    int KillOf(GameObject obj)
    {
        // Computers count through NPCControl and humans through PlayerConterl; a destroyed entry
        // or anything else counts 0.
        if (obj == null)
        {
            return 0;
        }
        NPCControl npc = obj.GetComponent<NPCControl>();
        if (npc != null)
        {
            return npc.kill;
        }
        PlayerConterl pc = obj.GetComponent<PlayerConterl>();
        return pc != null ? pc.kill : 0;
    }
    #endregion

    void OnDestroy()
    {
        if (!isLocalPlayer)
        {
            return;
        }
        // Only the local player set these hooks, so only it clears them, leaving no callback into
        // a destroyed object.
        BluetothHelp.instance.shootAction = null;
        BluetothHelp.instance.sunandsteelAction = null;
        BluetothHelp.instance.buttonStateAction = null;
        BluetothHelp.instance.antitanAction = null;
        BluetothHelp.instance.forwardAction = null;
        BluetothHelp.instance.retreatAction = null;
        RotationControl1.Move_LR = null;
        //摄像机不随玩家一起销毁
        if (cameRotation != null && cameRotation.parent == transform)
        {
            cameRotation.parent = null;
        }
    }
}
