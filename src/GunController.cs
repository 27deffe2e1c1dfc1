/*
 * Turns mouse, keyboard and Bluetooth-controller input into a GunState each frame, and SwitchState
 * then runs the timed animations for that state: shooting, the bomb wind-up and throw, weapon
 * swaps and pistol reloads. Ammunition, bomb and health counts are static fields, so other scripts
 * can read them, and changes are reported through reusable Message objects. A GetNewGun message
 * adds ammunition for one weapon and switches to it. A special weapon that runs dry drops out of
 * the owned list and falls back to the pistol. Start must run first, because it caches the
 * animations and messages and registers the listeners that the other methods rely on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class GunController : MonoBehaviour
{

    public GameObject planePrefab;
    private GunState currentState;
    public WeapChange change;
    public static int maxAmmo = 120;
    public static int maxBomb = 2;
    public static int maxHealth = 1000;

    /// <summary>
    /// Static, so every instance and other scripts share it. Start overwrites this initial 50 with
    /// maxAmmo.
    /// </summary>
    public static int currentAmmo = 50;

    /// <summary>
    /// Lowered by a right-click, by the Bluetooth antitan callback and by Bomb, and raised by a
    /// type 7 pickup. ResetGame restores it to maxBomb.
    /// </summary>
    public static int currentBomb = 2;

    public GameObject arm;

    public GameObject handGunAmmo;

    bool hasplane;
    public Transform Gunpoint;
    private float otherGunInterval = 1;//电光剑，寒冰剑发射时间间隔
    private float laserInterval = 0.1f;//星火时间间隔
    /// <summary>
    /// Damage given to each pistol projectile in ShootPistol.
    /// </summary>
    public int attack = 60;
    /// <summary>
    /// Speed given to each pistol projectile.
    /// </summary>
    private float bulletSpeed = 200f;
    private float attackInterval = 0.2f;//攻击速度

    private int elecAttack = 1200;//电光剑攻击力
    public static int ElecBulletCount;//电光剑子弹数
    private int laser1Attack = 130;//星火攻击力
    public static int laser1Count;//星火子弹数
    private int iceAttack = 120;//冰霜剑攻击力
    public static int iceCount;//冰霜剑子弹数
    private int laser2Attack = 260;//绝对零度攻击力
    public static int laser2Count;//绝对零度子弹数
    private int rocketAttack = 1600;//阿斯塔特攻击力
    public static int rocketCount;//阿斯塔特子弹数

    /// <summary>
    /// Set to maxHealth only by ResetGame. GetHP adds to it and clamps it at maxHealth.
    /// </summary>
    public static int currentHP;

    public GameObject myHand;

    public GameObject ballInHand;

    /// <summary>
    /// Values start at 1, so (int)gun - 1 is a zero-based index into audioClips and the index
    /// passed to change.ChangeGun. Values 2 to 6 match the "type" field of GetNewGun messages. For
    /// example, rocketLauncher (6) plays audioClips[5] and is shown as ChangeGun index 5.
    /// </summary>
    private enum WhichGun
    {
        pistol = 1,
        elecGun = 2,
        laserGun = 3,
        iceGun = 4,
        laserGun2 = 5,
        rocketLauncher = 6
    }

    /// <summary>
    /// Update picks one state per frame and SwitchState acts on it. idle has no block in
    /// SwitchState, so nothing happens in that state.
    /// </summary>
    private enum GunState
    {
        shoot = 0,
        bombReady = 1,
        bomb = 2,
        changeGun = 3,
        ammoAdd = 4,
        idle = 5
    }

    private WhichGun currentGun;

    //if you add new gun in game,must be add in this list
    private List<WhichGun> gunOwnList = new List<WhichGun> { WhichGun.pistol, };

    public GameObject forBomb;

    public GameObject laserGun;
    public GameObject pistolGun;

    private bool LaserGunFirstAttack = true;
    private int LaserGunAttack = 140;//光束攻击力    
    private float LaserGunMaxDelta;//光束持续时间
    private float LaserGunMaxTime = 15f;//光束总时间
    private float LaserHurtDelta = 0.2f;
    /// <summary>
    /// Filled in Start from the first three particleSystems. ShootLaserGun stretches their
    /// lengthScale to the distance of the raycast hit.
    /// </summary>
    private ParticleSystemRenderer[] ParticleRenderers = new ParticleSystemRenderer[3];
    private float elecBallSpeed = 80f;//电光球速度
    private float rocketSpeed = 80f;//火箭速度
    private float shortLaserSpeed = 125;//星火速度

    public AudioSource[] audioSource;
    public AudioClip[] audioClips;
    /// <summary>
    /// Index of the AudioSource used last. PlayAudio rotates through the sources so a new shot
    /// starts on a different source from the one still playing.
    /// </summary>
    private int currentAudio;
    public ParticleSystem[] particleSystems;

    /// <summary>
    /// Set after the immediate shot at the start of a press and cleared when leaving the shoot
    /// state, so each new press fires at once before the interval timer takes over.
    /// </summary>
    private bool firstShoot;
    private float shootDelta;
    /// <summary>
    /// Shared by all five special weapons in SwitchState, so a value left by one weapon carries
    /// over after a swap to another.
    /// </summary>
    private float elecShootDelta;//电光球，火箭发射间隔
    private float rocketShootDelta;
    public Animation gunAnim;
    private Animation handAnim;
    private Animation armAnim;
    private Animation ammoAnim;

    private bool laserGunImpactEffectHasPlay;
    private GameObject laserImpactGameObject;

    private bool bombReadyHasplay;
    /// <summary>
    /// Has to be true before the bomb wind-up can move on to the throw. Update re-arms it whenever
    /// blueToothbombReady is false.
    /// </summary>
    private bool canThrow;
    private bool bombHandAnimHasPlay;
    /// <summary>
    /// False while a weapon swap is playing. Update will not start shooting or go idle until it is
    /// true again.
    /// </summary>
    private bool switchGunFinish = true;
    private float switchGunTime = 0.5f;
    private float switchGunDelta;
    private bool ammoAddFinish = true;
    /// <summary>
    /// Marks which half of the reload sequence is running. Reload sets it false to begin the first
    /// half.
    /// </summary>
    private bool gunHasUp = true;
    private float ammoAddTime = 2f;
    private float ammoAddDelta;
    private bool upHasPlay;
    private bool hasChange;
    /// <summary>
    /// False from the start of the bomb wind-up until 0.25 s into the throw. While false it blocks
    /// shooting, swapping and going idle.
    /// </summary>
    private bool hasThrow = true;
    private float bombReadyDelta;
    private float bombGunAnimDelta;
    /// <summary>
    /// The wind-up uses a sixth of this value, about 0.222 s.
    /// </summary>
    private float bombTime = 1.333f;

    public GameObject vulcan;
    /// <summary>
    /// Created once in Start and reused. Each send overwrites the fields it needs first.
    /// </summary>
    private Message mBomb, mShoot, mReload;

    /// <summary>
    /// Expects a child named "GunPoint", at least three entries in particleSystems, and an
    /// Animation component on this object, myHand, arm and handGunAmmo. It starts every session on
    /// the pistol with full pistol ammo and an idle state.
    /// </summary>
    private void Start()
    {
        Gunpoint = transform.Find("GunPoint").transform;
        ParticleRenderers[0] = particleSystems[0].GetComponent<ParticleSystemRenderer>();
        ParticleRenderers[1] = particleSystems[1].GetComponent<ParticleSystemRenderer>();
        ParticleRenderers[2] = particleSystems[2].GetComponent<ParticleSystemRenderer>();

        // Taken from the EffectManager pool once and kept hidden until the laser beam hits
        // something.
        laserImpactGameObject = EffectManager.instance.Get("LightningSeq");
        laserImpactGameObject.SetActive(false);

        gunAnim = GetComponent<Animation>();
        handAnim = myHand.GetComponent<Animation>();
        armAnim = arm.GetComponent<Animation>();
        ammoAnim = handGunAmmo.GetComponent<Animation>();

        currentAmmo = maxAmmo;
        currentState = GunState.idle;
        currentGun = WhichGun.pistol;

        mShoot = new Message(MsgType.Shoot);
        mReload = new Message(MsgType.Reload);
        mBomb = new Message(MsgType.Bomb);

        // Both listeners are removed again in OnDestroy.
        MessageCenter.instance.AddEvtListener(MsgType.GetNewGun, GetNewAmmo);
        MessageCenter.instance.AddEvtListener(MsgType.GetHP, GetHP);

        blTest();
        StartCoroutine(InitAudio());
    }

    /// <summary>
    /// Yields a single null, so every AudioSource is enabled on the frame after Start.
    /// </summary>
    IEnumerator InitAudio()
    {
        yield return null;

        for (int i = 0; i < audioSource.Length; i++)
        {
            audioSource[i].enabled = true;
        }
    }

    /// <summary>
    /// Assigns rather than adds to the five BluetothHelp delegates. Only the most recently started
    /// GunController therefore receives controller input, and OnDestroy sets them back to null.
    /// </summary>
    void blTest()
    {
        BluetothHelp.instance.shootAction = (bool isShoot) =>
        {
            blueToothShoot = isShoot;
        };
        BluetothHelp.instance.antitanAction = (bool isDown) =>
        {
            // Unlike the right-click path, this path also needs the 3-second cooldown to have run
            // out. Update counts the cooldown down only while the game is not paused.
            if (isDown && currentBomb > 0 && planeCooldown <= 0)
            {
                planeCooldown = 3;
                // Spawned at fixed world coordinates, regardless of where the gun is.
                Instantiate(planePrefab, new Vector3(0, -4f, -2), Quaternion.identity);
                hasplane = true;
                currentBomb -= 1;
                // The UI receives the remaining bomb count under the key "num".
                mBomb["num"] = currentBomb;
                mBomb.send();
            }
        };
        BluetothHelp.instance.sunandsteelAction = () =>
        {
            Reload();
        };
        BluetothHelp.instance.forwardAction = (bool isDown) =>
        {
            if (!isDown)
                return;
            // A swap can start only when no bomb throw, swap or reload is in progress.
            if (currentState != GunState.bomb && currentState != GunState.changeGun && hasThrow && currentState != GunState.ammoAdd && ammoAddFinish)
            {
                // With only the pistol owned there is nothing to cycle to.
                if (gunOwnList.Count == 1)
                    return;
                int index = gunOwnList.IndexOf(currentGun);
                // Moves to the next owned weapon and wraps to the pistol at the end. For example,
                // with [pistol, rocketLauncher, iceGun] and the ice gun held, index 2 is not below
                // Count - 1 = 2, so the pistol is chosen with ChangeGun(true, 0).
                if (gunOwnList.Count - 1 > index)
                {
                    currentGun = gunOwnList[index + 1];
                    change.ChangeGun(true, (int)currentGun - 1);
                    currentState = GunState.changeGun;
                    switchGunFinish = false;
                }
                else
                {
                    currentGun = WhichGun.pistol;
                    change.ChangeGun(true, 0);
                    currentState = GunState.changeGun;
                    switchGunFinish = false;
                }
            }
        };
        BluetothHelp.instance.retreatAction = (bool isDown) =>
        {
            if (!isDown)
                return;
            if (currentState != GunState.bomb && currentState != GunState.changeGun && hasThrow && currentState != GunState.ammoAdd && ammoAddFinish)
            {
                if (gunOwnList.Count == 1)
                    return;
                int index = gunOwnList.IndexOf(currentGun);
                // Moves to the previous owned weapon and wraps from the pistol to the last entry.
                // For example, with [pistol, elecGun, laserGun] and the pistol held, laserGun is
                // chosen with ChangeGun(false, 2).
                if (index == 0)
                {
                    currentGun = gunOwnList[gunOwnList.Count - 1];
                    change.ChangeGun(false, (int)currentGun - 1);
                    currentState = GunState.changeGun;
                    switchGunFinish = false;
                }
                else
                {
                    currentGun = gunOwnList[index - 1];
                    change.ChangeGun(false, (int)currentGun - 1);
                    currentState = GunState.changeGun;
                    switchGunFinish = false;
                }
            }
        };
    }


    /// <summary>
    /// Set by the Bluetooth shootAction and read by Update on every frame.
    /// </summary>
    private bool blueToothShoot;
    private bool blueToothbombReady;

    /// <summary>
    /// Update ticks the cooldown, handles bomb input and chooses shoot or idle before calling
    /// SwitchState, so a state chosen here is acted on in the same frame. Keyboard reload, swap and
    /// test pickups come after that and take effect from the next SwitchState call.
    /// </summary>
    private void Update()
    {
        #region test
        // While the game is paused nothing here runs, including the plane cooldown.
        if (Time.timeScale == 0)
            return;
        if (planeCooldown > 0) {
            planeCooldown -= Time.deltaTime;
        }
        // A right-click spawns the plane whenever a bomb is left, without checking planeCooldown.
        if (Input.GetMouseButtonDown(1) && currentBomb > 0) {
            Instantiate(planePrefab, new Vector3(0, -4f, -2), Quaternion.identity);
            hasplane = true;
            currentBomb -= 1;
            mBomb["num"] = currentBomb;
            mBomb.send();
        }
        // Starting the wind-up requires releasing the right button while blueToothbombReady is
        // true, and it is not allowed mid-swap.
        if (Input.GetMouseButtonUp(1) && blueToothbombReady && currentBomb > 0 && currentState != GunState.changeGun)
        {
            currentState = GunState.bombReady;
        }
        if (!blueToothbombReady && !canThrow && currentBomb > 0 && currentState != GunState.changeGun)
        {
            canThrow = true;
        }
        // Firing needs the trigger held and no swap, bomb throw or reload in progress.
        if (blueToothShoot && currentState != GunState.changeGun && hasThrow && switchGunFinish && ammoAddFinish)
        {
            currentState = GunState.shoot;
        }
        else if (currentState != GunState.idle && currentState != GunState.bombReady && hasThrow && switchGunFinish && ammoAddFinish)
        {
            // This branch is also how finished changeGun, ammoAdd and bomb states return to idle,
            // once their finish flags are all true. It re-arms the immediate first shot and hides
            // the laser beam.
            if (firstShoot)
            {
                firstShoot = false;
            }
            if (currentGun == WhichGun.laserGun)
            {
                SetLaserGunFalse();
            }
            currentState = GunState.idle;
        }
        SwitchState();
        if (Input.GetKeyDown(KeyCode.R))
        {
            Reload();
        }
        if (Input.GetKeyDown(KeyCode.X) && currentState != GunState.bomb && currentState != GunState.changeGun && hasThrow && currentState != GunState.ammoAdd && ammoAddFinish)
        {
            // This return leaves Update, so on that frame the Z key and the F-key pickups are not
            // checked.
            if (gunOwnList.Count == 1)
                return;
            int index = gunOwnList.IndexOf(currentGun);
            if (gunOwnList.Count - 1 > index)
            {
                currentGun = gunOwnList[index + 1];
                change.ChangeGun(true, (int)currentGun - 1);
                currentState = GunState.changeGun;
                switchGunFinish = false;
            }
            else
            {
                currentGun = WhichGun.pistol;
                change.ChangeGun(true, 0);
                currentState = GunState.changeGun;
                switchGunFinish = false;
            }
        }
        if (Input.GetKeyDown(KeyCode.Z) && currentState != GunState.bomb && currentState != GunState.changeGun && hasThrow && currentState != GunState.ammoAdd && ammoAddFinish)
        {
            if (gunOwnList.Count == 1)
                return;
            int index = gunOwnList.IndexOf(currentGun);
            if (index == 0)
            {
                currentGun = gunOwnList[gunOwnList.Count - 1];
                change.ChangeGun(false, (int)currentGun - 1);
                currentState = GunState.changeGun;
                switchGunFinish = false;
            }
            else
            {
                currentGun = gunOwnList[index - 1];
                change.ChangeGun(false, (int)currentGun - 1);
                currentState = GunState.changeGun;
                switchGunFinish = false;
            }
        }

        // F1 to F5 send GetNewGun messages of types 6, 2, 3, 4 and 5. MessageCenter routes them
        // back into GetNewAmmo, exactly like a real pickup. Only F1 checks the current state
        // first.
        if (Input.GetKeyDown(KeyCode.F1) && currentState != GunState.bomb && currentState != GunState.changeGun && hasThrow)
        {
            Message m = new Message(MsgType.GetNewGun);
            m["type"] = 6;
            m.send();
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            Message m = new Message(MsgType.GetNewGun);
            m["type"] = 2;
            m.send();
        }
        if (Input.GetKeyDown(KeyCode.F3))
        {
            Message m = new Message(MsgType.GetNewGun);
            m["type"] = 3;
            m.send();
        }
        if (Input.GetKeyDown(KeyCode.F4))
        {
            Message m = new Message(MsgType.GetNewGun);
            m["type"] = 4;
            m.send();
        }
        if (Input.GetKeyDown(KeyCode.F5))
        {
            Message m = new Message(MsgType.GetNewGun);
            m["type"] = 5;
            m.send();
        }
        #endregion
    }
    /// <summary>
    /// Restores bombs and HP and empties every special weapon, while leaving currentAmmo,
    /// gunOwnList and currentGun as they are. CancelInvoke and StopAllCoroutines affect only this
    /// component.
    /// </summary>
    public void ResetGame()
    {
        currentBomb = maxBomb;

        CancelInvoke();
        StopAllCoroutines();
        ElecBulletCount = 0;
        laser1Count = 0;
        laser2Count = 0;
        iceCount = 0;
        rocketCount = 0;
        currentHP = maxHealth;
    }

    /// <summary>
    /// Each state is checked by its own if, not else-if, so a change made in one block is handled
    /// by the next block in the same call. For example, bombReady turning into bomb also runs the
    /// throw code on that frame.
    /// </summary>
    private void SwitchState()
    {
        if (currentState == GunState.bombReady)
        {
            if (firstShoot)
            {
                firstShoot = false;
            }
            if (currentGun == WhichGun.laserGun)
            {
                SetLaserGunFalse();
            }
            if (!ballInHand.activeSelf)
            {
                ballInHand.SetActive(true);
            }
            // From here until 0.25 s into the throw, Update will not shoot, swap or go idle.
            hasThrow = false;
            bombGunAnimDelta = 0;
            handAnim["BombReady"].speed = 3;
            // The block runs every frame, so this flag makes sure the hand and gun animations
            // start only once per wind-up.
            if (!bombReadyHasplay)
            {
                bombReadyHasplay = true;
                handAnim.Play("BombReady");
                gunAnim.Play("Down");
            }
            bombReadyDelta += Time.deltaTime;
            // The throw begins after about 0.222 s (1.333 / 6), but only if canThrow has been
            // re-armed.
            if (bombReadyDelta >= bombTime / 6 && canThrow)
            {
                bombReadyDelta = 0;
                bombHandAnimHasPlay = false;
                currentState = GunState.bomb;
                canThrow = false;
            }
        }
        if (currentState == GunState.bomb)
        {
            gunAnim.Play("UP");
            // Once 0.25 s have passed in the bomb state, hasThrow turns true, which lets Update
            // drop back to idle.
            if (!hasThrow)
            {
                bombGunAnimDelta += Time.deltaTime;
                if (bombGunAnimDelta > 0.25f)
                {
                    bombGunAnimDelta = 0;
                    hasThrow = true;
                }
            }
            if (bombReadyHasplay)
            {
                bombReadyHasplay = false;
            }
            // The visible ball works as a one-shot guard: Bomb runs once and the ball is then
            // hidden.
            if (ballInHand.activeSelf)
            {
                Bomb();
                ballInHand.SetActive(false);

            }
            if (!bombHandAnimHasPlay)
            {
                bombHandAnimHasPlay = true;
                handAnim["BombThrow"].speed = 3;
                handAnim.Play("BombThrow");
            }
        }
        // The swap runs in two phases. For 0.25 s the gun plays "Down". Then the models are
        // swapped, "UP" plays, the UI is told about the new weapon's ammo, and after switchGunTime
        // (0.5 s) more switchGunFinish becomes true, about 0.75 s in all.
        if (currentState == GunState.changeGun)
        {
            switchGunDelta += Time.deltaTime;
            if (!hasChange)
            {
                gunAnim.Play("Down");
            }
            else if (hasChange)
            {
                if (switchGunDelta > switchGunTime)
                {
                    switchGunDelta = 0;
                    switchGunFinish = true;
                    hasChange = false;
                }
            }
            if (switchGunDelta > 0.25f && !hasChange)
            {
                gunAnim.Play("UP");
                switchGunDelta = 0;
                hasChange = true;
                // All special weapons share the laserGun model. The UI gets type 1 with
                // currentAmmo for the pistol, or type 2 with that weapon's own count.
                if (currentGun == WhichGun.pistol)
                {
                    pistolGun.SetActive(true);
                    laserGun.SetActive(false);

                    mShoot["type"] = 1;
                    mShoot["currentAmmo"] = currentAmmo;
                    mShoot.send();
                }
                else
                {
                    laserGun.SetActive(true);
                    pistolGun.SetActive(false);
                    switch (currentGun)
                    {
                        case WhichGun.elecGun:
                            mShoot["type"] = 2;
                            mShoot["currentAmmo"] = ElecBulletCount;
                            mShoot.send();
                            break;
                        case WhichGun.iceGun:
                            mShoot["type"] = 2;
                            mShoot["currentAmmo"] = iceCount;
                            mShoot.send();
                            break;
                        case WhichGun.laserGun:
                            mShoot["type"] = 2;
                            mShoot["currentAmmo"] = laser1Count;
                            mShoot.send();
                            break;
                        case WhichGun.laserGun2:
                            mShoot["type"] = 2;
                            mShoot["currentAmmo"] = laser2Count;
                            mShoot.send();
                            break;
                        case WhichGun.rocketLauncher:
                            mShoot["type"] = 2;
                            mShoot["currentAmmo"] = rocketCount;
                            mShoot.send();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        // First the reload animations play once at triple speed, and after 1.2 s "AmmoDown" plays.
        // After 0.5 s more ammoAddFinish becomes true, so shooting is locked for about 1.7 s. The
        // ammo itself was already refilled by Reload.
        if (currentState == GunState.ammoAdd)
        {
            if (!gunHasUp)
            {
                if (!upHasPlay)
                {

                    armAnim["handgun_reload"].speed = 3;
                    armAnim.Play("handgun_reload");
                    ammoAnim["Take 0010"].speed = 3;
                    ammoAnim.Play("Take 0010");
                    gunAnim.Play("AmmoUP");
                    upHasPlay = true;
                }
                ammoAddDelta += Time.deltaTime;
                if (ammoAddDelta > 1.2f && !gunHasUp)
                {
                    gunHasUp = true;
                    ammoAddDelta = 0;

                    gunAnim.Play("AmmoDown");

                }

            }
            else if (gunHasUp)
            {
                ammoAddDelta += Time.deltaTime;
                if (ammoAddDelta > 0.5f)
                {
                    ammoAddDelta = 0;
                    ammoAddFinish = true;
                    gunHasUp = false;
                    upHasPlay = false;

                }
            }
        }

        // Each weapon fires immediately on the first frame of a press and then whenever its timer
        // passes its interval. For example, the pistol's 0.2 s interval gives the first shot plus
        // about five more per second.
        if (currentState == GunState.shoot)
        {
            switch (currentGun)
            {
                case WhichGun.pistol:
                    if (!firstShoot)
                    {
                        ShootPistol();
                        firstShoot = true;
                    }
                    shootDelta += Time.deltaTime;
                    if (shootDelta > attackInterval)
                    {
                        ShootPistol();
                        shootDelta = 0;
                    }
                    break;
                case WhichGun.elecGun:
                    if (!firstShoot)
                    {
                        ShootElecGun();
                        firstShoot = true;

                    }
                    elecShootDelta += Time.deltaTime;
                    if (elecShootDelta > otherGunInterval)
                    {

                        ShootElecGun();
                        elecShootDelta = 0;
                    }
                    break;
                case WhichGun.laserGun:
                    if (!firstShoot)
                    {
                        ShootShortLaser();
                        firstShoot = true;

                    }
                    elecShootDelta += Time.deltaTime;
                    if (elecShootDelta > laserInterval)
                    {
                        ShootShortLaser();
                        elecShootDelta = 0;
                    }
                    break;
                case WhichGun.iceGun:
                    if (!firstShoot)
                    {
                        ShootIceGun();
                        firstShoot = true;
                    }
                    elecShootDelta += Time.deltaTime;
                    if (elecShootDelta > otherGunInterval)
                    {

                        ShootIceGun();
                        elecShootDelta = 0;
                    }
                    break;
                case WhichGun.laserGun2:
                    if (!firstShoot)
                    {
                        ShootShortLaser2();
                        firstShoot = true;

                    }
                    elecShootDelta += Time.deltaTime;
                    if (elecShootDelta > laserInterval)
                    {
                        ShootShortLaser2();
                        elecShootDelta = 0;
                    }
                    break;
                case WhichGun.rocketLauncher:
                    if (!firstShoot)
                    {
                        ShootRocketGun();
                        firstShoot = true;
                    }
                    elecShootDelta += Time.deltaTime;
                    if (elecShootDelta > otherGunInterval)
                    {

                        ShootRocketGun();
                        elecShootDelta = 0;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The UI is always sent the count, even when empty. With no ammo there is no sound, recoil or
    /// projectile, and no automatic reload.
    /// </summary>
    public void ShootPistol()
    {
        bool hasAmmo = currentAmmo > 0;
        if (hasAmmo)
        {
            currentAmmo -= 1;
        }
        mShoot["type"] = 1;
        mShoot["currentAmmo"] = currentAmmo;
        mShoot.send();
        if (hasAmmo)
        {
            PlayAudio();
            gunAnim.Play("Back");
            vulcan.SetActive(true);

            // Projectiles come from a pool and are reused, so every field is set again on each
            // shot.
            GameObject projectile = BulletManager.instance.Get("FireSpirit");
            projectile.transform.position = transform.position + new Vector3(0, 0.2f, 0);
            Bullet bullet = projectile.GetComponent<Bullet>();
            bullet.isEnable = true;
            bullet.hurt = attack;
            bullet.myName = "FireSpirit";
            bullet.speed = bulletSpeed;
            bullet.dir = transform.forward;
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// A continuous beam that lasts up to LaserGunMaxTime. While that time has not run out, it
    /// raycasts forward every call and damages whatever rigidbody it hits. Once the time is used
    /// up, it forces a swap to the pistol.
    /// </summary>
    private void ShootLaserGun()
    {
        LaserGunMaxDelta += Time.deltaTime;
        if (LaserGunMaxDelta < LaserGunMaxTime)
        {
            if (!laserGunImpactEffectHasPlay)
            {
                particleSystems[0].gameObject.SetActive(true);
                particleSystems[0].Play();

                laserImpactGameObject.SetActive(true);
                laserGunImpactEffectHasPlay = true;
            }
            Ray ray = new Ray(transform.position, transform.forward);
            RaycastHit hitRay;
            // Hits on objects without a rigidbody leave the beam length and impact position
            // unchanged, and deal no damage.
            if (Physics.Raycast(ray, out hitRay) && hitRay.rigidbody != null)
            {
                for (int i = 0; i < 3; i++)
                {
                    ParticleRenderers[i].lengthScale = hitRay.distance;
                }

                laserImpactGameObject.transform.position = hitRay.point;

                LaserHurtDelta += Time.deltaTime;
                // The first contact hurts at once, then once each time more than 0.1 s has built
                // up. That is about ten hits of 140 per second.
                if (LaserHurtDelta > 0.1f || LaserGunFirstAttack)
                {
                    if (LaserGunFirstAttack)
                    {
                        LaserGunFirstAttack = false;
                    }
                    // An Agent is checked before a DropItem. The Agent gets the damage value, an
                    // injury at its own position, no knock-back and an injured action.
                    if (hitRay.rigidbody.gameObject.GetComponent<Agent>() != null)
                    {
                        Agent agent = hitRay.rigidbody.gameObject.GetComponent<Agent>();
                        agent.Hurt = LaserGunAttack;
                        agent.GetInjured(agent.transform.position);
                        agent.beatBack = Vector3.zero;
                        agent.HandleAction(ActionFactory.CreateAction(ActionType.injured));
                    }
                    else if (hitRay.rigidbody.gameObject.GetComponent<DropItem>() != null)
                    {
                        DropItem d = hitRay.rigidbody.gameObject.GetComponent<DropItem>();
                        d.Killed();
                    }
                    LaserHurtDelta = 0;

                }
            }
        }
        else
        {
            switchGunFinish = false;
            change.ChangeGun(false, 0);
            currentGun = WhichGun.pistol;
            switchGunFinish = false;
            currentState = GunState.changeGun;
        }
    }
    /// <summary>
    /// The recoil animation plays even when empty. A call with a count of zero fires nothing: it
    /// drops the weapon from the owned list and starts a swap to the pistol. For example, a
    /// 15-round pickup gives 15 shots, and the 16th call switches away.
    /// </summary>
    private void ShootElecGun()
    {
        gunAnim.Stop();
        gunAnim.Play("Back");
        if (ElecBulletCount > 0)
        {
            PlayAudio();

            GameObject projectile = BulletManager.instance.Get("LightningBall");
            projectile.transform.position = transform.position + new Vector3(0, 0.3f, 0);

            ElecBullet bullet = projectile.GetComponent<ElecBullet>();
            bullet.attack = elecAttack;
            bullet.isEnable = true;
            // The same ElecBullet component serves both the electric and ice shots, and this flag
            // tells them apart.
            bullet.isElec = true;
            bullet.elecOrIceSpeed = elecBallSpeed;
            bullet.dir = transform.forward;
            ElecBulletCount--;
        }
        else
        {
            gunOwnList.Remove(WhichGun.elecGun);
            change.ChangeGun(false, 0);
            currentGun = WhichGun.pistol;
            switchGunFinish = false;
            currentState = GunState.changeGun;
        }
        mShoot["type"] = 2;
        mShoot["currentAmmo"] = ElecBulletCount;
        mShoot.send();
    }
    private void ShootIceGun()
    {
        gunAnim.Stop();
        gunAnim.Play("Back");
        if (iceCount > 0)
        {
            PlayAudio();

            GameObject projectile = BulletManager.instance.Get("Ice1");
            projectile.transform.position = transform.position + new Vector3(0, 0.3f, 0);

            ElecBullet bullet = projectile.GetComponent<ElecBullet>();
            bullet.attack = iceAttack;
            bullet.isEnable = true;
            bullet.isElec = false;
            // The ice shot reuses the electric ball's speed.
            bullet.elecOrIceSpeed = elecBallSpeed;
            bullet.dir = transform.forward;
            iceCount--;
        }
        else
        {
            gunOwnList.Remove(WhichGun.iceGun);
            change.ChangeGun(false, 0);
            currentGun = WhichGun.pistol;
            switchGunFinish = false;
            currentState = GunState.changeGun;
        }
        mShoot["type"] = 2;
        mShoot["currentAmmo"] = iceCount;
        mShoot.send();
    }
    private void ShootRocketGun()
    {
        gunAnim.Stop();
        gunAnim.Play("Back");
        if (rocketCount > 0)
        {
            PlayAudio();

            GameObject projectile = BulletManager.instance.Get("SeekerFlare");
            projectile.transform.position = transform.position + new Vector3(0, 0.3f, 0);
            // Copies the gun's rotation so the rocket starts facing the direction it is sent.
            projectile.transform.rotation = transform.rotation;
            Rocket bullet = projectile.GetComponent<Rocket>();
            bullet.isEnable = true;
            bullet.hurt = rocketAttack;
            bullet.rocketSpeed = rocketSpeed;

            bullet.dir = transform.forward;

            rocketCount--;
        }
        else
        {
            gunOwnList.Remove(WhichGun.rocketLauncher);
            change.ChangeGun(false, 0);
            currentGun = WhichGun.pistol;
            switchGunFinish = false;
            currentState = GunState.changeGun;
        }
        mShoot["type"] = 2;
        mShoot["currentAmmo"] = rocketCount;
        mShoot.send();
    }
    private void ShootShortLaser()
    {
        gunAnim.Stop();
        gunAnim.Play("Back");
        if (laser1Count > 0)
        {
            PlayAudio();
            GameObject projectile = BulletManager.instance.Get("LaserProjectile");
            // Parented to the gun, so the local rotation and the 0.3 offset below are relative to
            // the gun's transform.
            projectile.transform.parent = transform;
            projectile.transform.localRotation = Quaternion.Euler(Vector3.zero);
            projectile.transform.localPosition = Vector3.zero + new Vector3(0, 0.3f, 0);
            ShortLaser bullet = projectile.GetComponent<ShortLaser>();
            bullet.isEnable = true;
            bullet.hurt = laser1Attack;
            bullet.laserSpeed = shortLaserSpeed;
            laser1Count--;
        }
        else
        {
            gunOwnList.Remove(WhichGun.laserGun);
            change.ChangeGun(false, 0);
            currentGun = WhichGun.pistol;
            switchGunFinish = false;
            currentState = GunState.changeGun;
        }
        mShoot["type"] = 2;
        mShoot["currentAmmo"] = laser1Count;
        mShoot.send();
    }
    private void ShootShortLaser2()
    {
        gunAnim.Stop();
        gunAnim.Play("Back");
        if (laser2Count > 0)
        {
            PlayAudio();
            // Follows the same steps as ShootShortLaser, with its own projectile, damage and
            // counter.
            GameObject projectile = BulletManager.instance.Get("LaserProjectile2");
            projectile.transform.parent = transform;
            projectile.transform.localRotation = Quaternion.Euler(Vector3.zero);
            projectile.transform.localPosition = Vector3.zero + new Vector3(0, 0.3f, 0);
            ShortLaser bullet = projectile.GetComponent<ShortLaser>();
            bullet.isEnable = true;
            bullet.hurt = laser2Attack;
            bullet.laserSpeed = shortLaserSpeed;
            laser2Count--;
        }
        else
        {
            gunOwnList.Remove(WhichGun.laserGun2);
            change.ChangeGun(false, 0);
            currentGun = WhichGun.pistol;
            switchGunFinish = false;
            currentState = GunState.changeGun;
        }
        mShoot["type"] = 2;
        mShoot["currentAmmo"] = laser2Count;
        mShoot.send();
    }

    /// <summary>
    /// Hides the beam and impact effect and rewinds the particle time. Re-arming
    /// LaserGunFirstAttack makes the next beam hurt on its first contact.
    /// </summary>
    private void SetLaserGunFalse()
    {
        laserImpactGameObject.SetActive(false);
        particleSystems[0].gameObject.SetActive(false);
        particleSystems[0].GetComponent<ParticleSystem>().time = 0;


        LaserGunFirstAttack = true;
        laserGunImpactEffectHasPlay = false;
    }

    /// <summary>
    /// Reached once per throw because of the ballInHand guard in SwitchState. Whether a bomb is
    /// left is checked by Update before the wind-up starts, not here.
    /// </summary>
    private void Bomb()
    {
        currentBomb -= 1;
        mBomb["num"] = currentBomb;
        mBomb.send();

        GameObject projectile = BulletManager.instance.Get("BOMB");
        projectile.transform.position = transform.position + Vector3.up * 0.35f;

        Bomb bullet = projectile.GetComponent<Bomb>();
        // The throw direction comes from forBomb's negative right axis, not from the gun's forward
        // axis.
        bullet.gunVector3 = -forBomb.transform.right;
        bullet.calculate = false;
    }

    /// <summary>
    /// Works only for the pistol and not mid-swap. The ammo is refilled at once, and ammoAddFinish
    /// stays false until the animation sequence in SwitchState ends.
    /// </summary>
    private void Reload()
    {
        if (currentState != GunState.changeGun && switchGunFinish && currentGun == WhichGun.pistol)
        {
            ammoAddFinish = false;
            gunHasUp = false;
            currentState = GunState.ammoAdd;
            currentAmmo = maxAmmo;
            mReload.send();
        }
    }

    /// <summary>
    /// Increments before playing, so with three sources the first call uses index 1, then 2, then
    /// 0. The clip index comes from the weapon value, so audioClips needs an entry for each weapon
    /// up to the rocket launcher.
    /// </summary>
    private void PlayAudio()
    {
        currentAudio++;
        if (currentAudio >= audioSource.Length)
        {
            currentAudio = 0;
        }
        audioSource[currentAudio].clip = audioClips[(int)currentGun - 1];
        audioSource[currentAudio].Play();
    }

    /// <summary>
    /// For example, 900 HP plus a small pickup gives 1100, which is clamped to 1000 and sets the
    /// slider to 1.0. The UI is found by the object name "Canvas" on every call.
    /// </summary>
    private void GetHP(Message m)
    {
        if ((bool)m["isbig"])
        {
            currentHP += 500;
        }
        else
        {
            currentHP += 200;
        }

        if (currentHP > maxHealth)
        {
            currentHP = maxHealth;
        }
        ViewMain view = GameObject.Find("Canvas").GetComponent<ViewMain>();
        view.HPNum.text = currentHP.ToString();
        view.HPSlider.value = ((float)currentHP) / ((float)maxHealth);
    }

    /// <summary>
    /// Types 2 to 6 add a fixed amount to one weapon and then switch to it. Type 7 adds a bomb. Any
    /// other type, including 1, does nothing.
    /// </summary>
    private void GetNewAmmo(Message m)
    {
        int gunType = (int)m["type"];
        switch (gunType)
        {
            case 2:
                ElecBulletCount += 15;
                GetNewAmmoToChange(gunType);
                break;
            case 3:
                laser1Count += 80;
                GetNewAmmoToChange(gunType);
                break;
            case 4:
                iceCount += 15;
                GetNewAmmoToChange(gunType);
                break;
            case 5:
                laser2Count += 50;
                GetNewAmmoToChange(gunType);
                break;
            case 6:
                rocketCount += 3;
                GetNewAmmoToChange(gunType);
                break;
            case 7:
                currentBomb += 1;
                mBomb["num"] = currentBomb;
                mBomb.send();
                break;
        }
    }

    /// <summary>
    /// If the weapon is already held, only its count changes. Otherwise it is added to gunOwnList
    /// once and a swap starts. Setting ammoAddFinish to true lets a pickup cut short a pistol
    /// reload, because the ammoAdd block stops running once the state is changeGun.
    /// </summary>
    private void GetNewAmmoToChange(int gunType)
    {

        if ((int)currentGun != gunType)
        {
            if (!gunOwnList.Contains((WhichGun)gunType))
            {
                gunOwnList.Add((WhichGun)gunType);
            }
            currentGun = (WhichGun)gunType;
            currentState = GunState.changeGun;
            change.ChangeGun(true, gunType - 1);
            switchGunFinish = false;
            ammoAddFinish = true;
        }
    }
    /// <summary>
    /// Clearing the delegates and listeners stops BluetothHelp and MessageCenter from calling into
    /// this destroyed component.
    /// </summary>
    void OnDestroy()
    {
        BluetothHelp.instance.shootAction = null;
        BluetothHelp.instance.antitanAction = null;
        BluetothHelp.instance.sunandsteelAction = null;
        BluetothHelp.instance.forwardAction = null;
        BluetothHelp.instance.retreatAction = null;
        MessageCenter.instance.RemoveEvtListener(MsgType.GetNewGun, GetNewAmmo);
        MessageCenter.instance.RemoveEvtListener(MsgType.GetHP, GetHP);
        BulletManager.instance.Destroy();
        StopAllCoroutines();
    }

    /// <summary>
    /// Seconds left before the Bluetooth plane call works again. It is set to 3 on use and counted
    /// down in Update.
    /// </summary>
    private float planeCooldown = 0;
}
