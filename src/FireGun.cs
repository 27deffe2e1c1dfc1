/*
 * Turns shoot input into bullets for a gun with three variants. Each frame, Update picks Idle or
 * Shoot: in the Windows editor it reads the left mouse button, and elsewhere it reads a flag set
 * by a Bluetooth callback. SwitchState then fires once when the press starts and repeatedly while
 * it is held. ShootMagic plays one of several audio sources in rotation, takes a bullet from
 * BulletManager by the variant's name, configures its FiregameBullet and leaves it under
 * FireManager. A getNewFireGun message switches the variant and the gun's material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireGun : MonoBehaviour
{

  #region enum

  /// <summary>
  /// The variant sets the bullet's FireFireNum, which FiregameBullet uses to scale damage. WhichGun
  /// starts as Common, the first value.
  /// </summary>
  private enum CurrentGun
  {
    Common,
    AttackXuanfeng,
    AttackBoss,
  }

  private enum GunState
  {
    Idle,
    Shoot,
  }
    #endregion

    #region vars

    public static int Score;
    public static int HP = 2000;
    public static int HPMax = 2000;
    public Material[] gunMaterials;
    public AudioSource[] audioSources;
    public GameObject Effect;
    public FruitCrose fruitCross;


    private bool firstShoot;
    private float shootDelta;
    private GunState CurrentState = GunState.Idle;
    private CurrentGun WhichGun;
    private int currentAudio;
    private bool audioHasInit;
    private bool isShoot;
    public int attack = 75;
    public float bulletSpeed = 30;
    private float attackInterval = 0.15f;

    #endregion

    #region life

    void Start ()
	{
	    MessageCenter.instance.AddEvtListener(MsgType.getNewFireGun,GetNewFireGun);
	    BLTest();
	    StartCoroutine(InitAudio());
	}

  /// <summary>
  /// Until audioHasInit is set here, PlayAudio does nothing, so shots in the first half second are
  /// silent.
  /// </summary>
  IEnumerator InitAudio()
  {
    yield return new WaitForSeconds(.5f);
    for (int i = 0; i < audioSources.Length; i++)
    {
      audioSources[i].enabled = true;
      audioSources[i].clip = FireAudioManager.instance.audioDictionary["FireAttack"];
      audioSources[i].volume = .3f;
    }

    audioHasInit = true;
  }

  void BLTest()
  {
    // The callback only records the button state, and Update reads isShoot on the next frame.
    BluetothHelp.instance.shootAction = (isDown =>
        {
          isShoot = isDown;
        });
  }

  void Update ()
	{
    if (Application.platform == RuntimePlatform.WindowsEditor)
    {
      if (Input.GetMouseButton(0))
      {
        CurrentState = GunState.Shoot;
      }
      else
      {
        CurrentState = GunState.Idle;
      }
    }
    else if (isShoot)
	  {
	    CurrentState = GunState.Shoot;
	  }
    else
	  {
	    CurrentState = GunState.Idle;
	  }


    SwitchState();
	}

    #endregion

    #region methods

    void SwitchState()
    {
        if (CurrentState == GunState.Shoot)
        {
            // The first frame of a press shoots at once instead of waiting for the interval.
            // firstShoot is cleared on the next Idle frame, so every new press gets an immediate
            // shot.
            if (!firstShoot)
            {
                ShootMagic();
                firstShoot = true;
            }
            shootDelta += Time.deltaTime;
            // Frame time is summed and reset after each shot, so the rate depends on frame rate.
            // At 60 fps (about 0.0167 s per frame) the sum passes 0.15 s around the ninth or tenth
            // frame, giving roughly six shots per second.
            if (shootDelta > attackInterval)
            {
                ShootMagic();
                shootDelta = 0;
            }
        }

        if (CurrentState == GunState.Idle && firstShoot)
        {
            firstShoot = false;
            shootDelta = 0;
        }
    }

    void ShootMagic()
    {
    PlayAudio();
	  fruitCross.PlayFireAnimation();



      GameObject bullet = null;
      FiregameBullet bulletScript = null;
        if (WhichGun == CurrentGun.Common)
        {
            bullet = BulletManager.instance.Get("FireFire5");
            bulletScript = bullet.GetComponent<FiregameBullet>();
            bulletScript.FireFireNum = 1;
            bulletScript.explosionName = "IceExplo";
        }
        else if(WhichGun==CurrentGun.AttackXuanfeng)
        {
            bullet = BulletManager.instance.Get("FireFire4");
            bulletScript = bullet.GetComponent<FiregameBullet>();
            bulletScript.FireFireNum = 2;
            bulletScript.explosionName = "EleExplo";
        }
        else if (WhichGun == CurrentGun.AttackBoss)
        {
            bullet = BulletManager.instance.Get("FireFire");
            bulletScript = bullet.GetComponent<FiregameBullet>();
            bulletScript.FireFireNum = 3;
            bulletScript.explosionName = "FireExplo";
        }

        // Parenting to the gun first lets the local rotation and offset place the bullet at the
        // muzzle. Reparenting to FireManager afterwards keeps that world pose, but the bullet no
        // longer follows the gun's later movement.
        bullet.transform.parent = transform;
        // The 90° yaw turns the bullet's local left axis, along which FiregameBullet moves it,
        // onto the gun's forward direction.
        bullet.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        bullet.transform.localPosition = new Vector3(0, .06f, .3f);
        bulletScript.isEnable = true;
        // At the default bulletSpeed of 30, a one-second lifetime carries a bullet about 30 units
        // before it expires.
        bulletScript.destroyMyselfTime = 1f;
        bulletScript.hurt = attack;
        bulletScript.speed = bulletSpeed;
      bullet.transform.parent = FireManager.instance.gameObject.transform;
    }

    /// <summary>
    /// The message's "type" entry picks the variant and the matching gunMaterials slot (0, 1 or 2),
    /// so the array needs at least three entries. Any other type leaves the gun unchanged. Only the
    /// AttackBoss case activates Effect.
    /// </summary>
    private void GetNewFireGun(Message m)
    {
        if (m["type"] == "AttackXuanfeng")
        {
            GetComponent<MeshRenderer>().material = gunMaterials[0];
            WhichGun = CurrentGun.AttackXuanfeng;
        }

        if (m["type"] == "AttackBoss")
        {
            GetComponent<MeshRenderer>().material = gunMaterials[1];
            this.Effect.SetActive(true);
            WhichGun = CurrentGun.AttackBoss;
        }

        if (m["type"] == "gun")
        {
            GetComponent<MeshRenderer>().material = gunMaterials[2];
            WhichGun = CurrentGun.Common;
        }
    }

  private void PlayAudio()
  {
    if (audioHasInit)
    {
      // The index advances before playing, so with three sources the order is 1, 2, 0, 1. Rotating
      // lets a new shot start while earlier clips on other sources still play.
      currentAudio++;
      if (currentAudio >= audioSources.Length)
      {
        currentAudio = 0;
      }
      audioSources[currentAudio].Play();
    }
  }
  void OnDestroy()
  {
    // Unregisters the handler added in Start so the message center stops calling into this
    // destroyed component.
    MessageCenter.instance.RemoveEvtListener(MsgType.getNewFireGun, GetNewFireGun);
  }

    #endregion

}
