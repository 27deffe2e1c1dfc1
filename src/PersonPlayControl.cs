/*
 * Runs the player for one game. Bluetooth callbacks set movement and fire flags, and Update turns
 * them each frame into CharacterController or NavMeshAgent movement, footstep sound and shooting.
 * Nothing happens while Carcase_Manager.LV is -1, which Start and personGameReset both set, so a
 * level must be started through Carcase_Manager.gamePlay. Once gameStat leaves Underway, Update
 * freezes time and calls gameStop once to show the matching screen and final score. Shots raycast
 * from the screen centre and act on the hit collider's tag, dealing damage and playing sounds and
 * impact effects.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PersonPlayControl : MonoBehaviour {
    private Animation playAnimation;
    public int myHP = 200;
    /// <summary>
    /// A magazine of 30; shooting stops at 0 until the reload action restores it to 30.
    /// </summary>
    private int bulleQty = 30;
    private CharacterController cc;
    public UnityEngine.AI.NavMeshAgent myAgent;
    public bool isUseCC;
    
    private int myScore = 0;
    /// <summary>
    /// The minimum seconds between shots; t_shoot counts up towards it.
    /// </summary>
    private float shootTime = 0.1f;
    private float t_shoot = 1f;
    private float runTime = 0;
    public float mySpeed;
    public Transform cTransform;
    public Transform pTransform;
    public VulcanContorl vulcan;
    public GameObject effects01;
    public UIMainControl uiControl;
    public GameSTAT gameStat = GameSTAT.Underway;
    private bool isShoot;
    private GameObject _blView;
    private List<GameObject> audioObjList;
    public Footstep footstep;

    // Use this for initialization
    void Start () {
        Carcase_Manager.LV = -1;
        gameStat = GameSTAT.Underway;
        playAnimation = gameObject.GetComponentInChildren<Animation>();
        cc = GetComponent<CharacterController>();
        myAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        BLTest();

        audioObjList = new List<GameObject>();

        uiControl.setBulleQTY(bulleQty);
        uiControl.setHP(myHP);

        InvokeRepeating("BL_Check", 10f, 5f);//蓝牙定时检测
    }

    private void shootDealt()
    {    
        // Example: at 60 fps, t_shoot gains about 0.017 per frame, so while fire is held a shot
        // goes off roughly every 7th frame. Setting t_shoot to 1 on press makes the first shot
        // fire at once.
        t_shoot += Time.deltaTime;
        if (isShoot && t_shoot > shootTime)
        {
            if(bulleQty <= 0)
            {
                return;
            }
            uiControl.shoot();
            bulleQty--;
            uiControl.setBulleQTY(bulleQty);
            vulcan.gameObject.SetActive(true);        
            t_shoot = 0;
            playAnimation.Play("demo_combat_shoot");
            RaycastHit hit;
            Camera c = transform.FindChild("CameraParent").FindChild("Main Camera").GetComponent<Camera>();         
            // The ray goes through the screen centre for up to 200 units; a miss only plays a
            // sound.
            if(Physics.Raycast(c.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit, 200))
            {
                hitEffects(hit);
            }
            else
            {
                audioPlay("击中1", 0.4f);
            }
            
        }
    }
    public void getHit(int value)
    {
        myHP -= value;
        uiControl.setHP(myHP);
        audioPlay("受到怪物攻击", 0.8f);
        uiControl.hitViewShow();
    }
    public void plusScore(int value)
    {
        // Score scales with level: 10 points at LV 3 add 30.
        myScore += value * Carcase_Manager.LV;

        uiControl.setScore(myScore);
    }

    /// <summary>
    /// Reuses a child AudioSource that is not playing, taking the last such one in the list, or
    /// adds a new child. The clip is loaded by name from Resources under the Auido folder on each
    /// call.
    /// </summary>
    void audioPlay(string audioName, float volume)
    {
        GameObject audioObj = null;
        foreach (GameObject o in audioObjList)
        {
            if(o.GetComponent<AudioSource>().isPlaying == false)
            {
                audioObj = o;
            }
        }
        if (audioObj == null)
        {
            audioObj = new GameObject("Audio");
            audioObj.transform.parent = transform;
            audioObj.AddComponent<AudioSource>();
            audioObjList.Add(audioObj);
        }
        AudioClip clip = Resources.Load<AudioClip>("Auido/" + audioName);

        audioObj.GetComponent<AudioSource>().clip = clip;
        audioObj.GetComponent<AudioSource>().volume = volume;
        audioObj.GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Invoked 2.5 s after the hostage is hit. It does nothing if the player's HP is already 0 or
    /// below.
    /// </summary>
    void hostageDeath()
    {
        if (myHP > 0)
        {
            gameStat = GameSTAT.TaskFailed;
        }
    }
    void hitEffects(RaycastHit hit)
    {
        string effectsName = null;
        float pitch = 0;
        float yaw = 0;
        // CARCASE and CARCASE_Person get blood. CARCASE damages the CarcaseControl, and
        // CARCASE_Person hits the HostageCntrol. CARCASE1, CARCASE2, CARCASE3 and any other tag
        // get their own impact effect and sounds.
        if (hit.collider.gameObject.tag.Equals("CARCASE") || hit.collider.gameObject.tag.Equals("CARCASE_Person"))
        {//打到怪物，播放效果
            audioPlay("击中1", 0.3f);
            audioPlay("肉体裂开", 0.4f);
            effectsName = "Blood7_4SSSSS";
            yaw = cTransform.eulerAngles.y + 90;
            if (hit.collider.gameObject.tag.Equals("CARCASE"))
            {
                hit.collider.gameObject.GetComponent<CarcaseControl>().gethit(10);
            }
            else if (!hit.collider.gameObject.GetComponent<HostageCntrol>().isGethit)
            {
                hit.collider.gameObject.GetComponent<HostageCntrol>().hostageGethit();
                Invoke("hostageDeath", 2.5f);
            }

        }
        else if (hit.collider.gameObject.tag.Equals("CARCASE1"))
        {//泥土
            audioPlay("击中1", 0.5f);
            effectsName = "DirtImpact";
            pitch = -90;
        }
        else if (hit.collider.gameObject.tag.Equals("CARCASE2"))
        {//砖头墙
            audioPlay("击中1", 0.5f);
            audioPlay("击中墙", 0.8f);
            effectsName = "BrickImpact";

            yaw = cTransform.eulerAngles.y - 180;
        }
        else if (hit.collider.gameObject.tag.Equals("CARCASE3"))
        {//木头
            audioPlay("击中1", 0.5f);
            effectsName = "WoodImpact";
     
            yaw = cTransform.eulerAngles.y - 180;
        }
        else
        {
            audioPlay("击中1", 0.4f);//// 到铁
            audioPlay("击中铁", 0.35f);
            effectsName = "MetalImpact";
      
            yaw = cTransform.eulerAngles.y - 180;
        }
        // The effect is fetched by name and oriented: dirt gets pitch -90, the other surfaces a
        // yaw 180 degrees from the camera's, and blood a yaw 90 degrees past it.
        GameObject effects = CarcaseManager.instance.Get(effectsName);
        effects.transform.position = hit.point;
        effects.transform.localRotation = Quaternion.Euler(pitch, yaw, 0);
        effects.GetComponent<CarcaseEffect>().isEnable = true;
    }

    void gameStop()
    {        
        switch (gameStat)
        {
            case GameSTAT.Pause:
                uiControl.pauseViewShow();
                break;
            case GameSTAT.TaskFailed:
                uiControl.taskFailViewShow();
                // Passes 1 when the player died and 2 for any other failure, such as the hostage
                // dying.
                uiControl.setLastScore(myHP <=0 ?1 : 2);
                break;
            case GameSTAT.Success:
                uiControl.taskSuccessViewShow();
                float timeBonus = 0;
                // The time bonus shrinks linearly to 0 at 600 s and is scaled by LV. Example: 300
                // s at LV 2 gives 10000, for a final score of 10000 + 5000 + 10000 = 25000.
                if (runTime < 600)
                {
                    timeBonus = (10000 * (1 - runTime / 600)) * Carcase_Manager.LV;
                }
                uiControl.setLastScore((int)timeBonus + 5000 + Carcase_Manager.LV * 5000);
                break;
        }
    }

    #region 蓝牙
    void BLTest()
    {
        // Pressing fire pushes t_shoot past shootTime, so the next shootDealt fires immediately;
        // releasing clears isShoot.
        BluetothHelp.instance.shootAction = new Action<bool>((bool isDown) => 
        {
            t_shoot = 1;
            isShoot = isDown;
            playAnimation.Play("demo_combat_shoot");
        });
        BluetothHelp.instance.antitanAction = new Action<bool>((bool isDown) => 
        {
            if (!isDown)
                return;
            changePerspective();
        });
        BluetothHelp.instance.sunandsteelAction = new Action(() => 
        {
            
        });
        BluetothHelp.instance.forwardAction = new Action<bool>((bool isDown) => 
        {
            isMoveForward = isDown;
        });
        BluetothHelp.instance.retreatAction = new Action<bool>((bool isDown) => 
        {
            isMoveBack = isDown;
        });
        // Reloads only while timeScale is exactly 1, so not during pause or end screens.
        BluetothHelp.instance.sunandsteelAction = new Action(() => 
        {
            if(Time.timeScale == 1)
            {
                bulleQty = 30;
                uiControl.setBulleQTY(bulleQty);
                audioPlay("换子弹", 0.5f);
            }
        });
       
    }
    void BL_Check()
    {
        // After a 10 s delay and then every 5 s, shows the Bluetooth connection view if it is not
        // already up and no device is connected. A successful connection destroys it, letting a
        // later check show it again.
        if (_blView == null && !BluetothHelp._instance.IsCoonect)
        {
            _blView = Instantiate(Resources.Load("Prefabs/BL_View_prefab")) as GameObject;

            BluetViewControl blViewControl = _blView.transform.FindChild("BL_View").GetComponent<BluetViewControl>();
            blViewControl.BL_ViewLoadData();

            blViewControl.connectSucceeAction = (() => {
                Destroy(_blView);
            });
        }
    }
    #endregion
    bool isMoveForward = false;
    bool isMoveBack = false;

    
    private float p_Y = 0;
    static Action ct = null;
    // Update is called once per frame
    void Update()
    {

        

        // -1 means no level is running, so all input and state are ignored.
        if (Carcase_Manager.LV == -1)
        {
            return;
        }
        if (gameStat == GameSTAT.Quit)
        {
            // Quit stops the repeating Bluetooth check, and every later frame returns here.
            CancelInvoke();
            return;
        }
        //测试时用
        if (Input.GetKeyDown(KeyCode.L))
        {
            gameStat = GameSTAT.Success;
        }
        // Reaching 0 HP switches to TaskFailed whatever the current state.
        if (myHP <= 0)
        {
            gameStat = GameSTAT.TaskFailed;
        }
        if (gameStat != GameSTAT.Underway)
        {
            // timeScale 0 doubles as a flag: gameStop runs only on the first frame after the state
            // changes. Returning to Underway restores timeScale 1 below.
            if (Time.timeScale != 0)
            {
                Time.timeScale = 0;
                gameStop();
            }
            return;
        }
        runTime += Time.deltaTime;
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
       
        // The body turns with the camera rig, so forward follows the view.
        pTransform.rotation = cTransform.transform.rotation;
      
        // Only one of forward and back moves the player. Holding both cancels movement, though
        // footsteps still play.
        if(isMoveForward != isMoveBack)
        {
            if (isMoveForward)
            {
                playAnimation.Play("demo_combat_run");
                Vector3 v = pTransform.forward;
                // isUseCC is set by Security's trigger. The agent is switched off before the
                // CharacterController moves and back on before agent movement, so only one of them
                // moves the body.
                if (isUseCC)
                {
                    if (myAgent.enabled)
                    {
                        myAgent.enabled = false;
                    }
                    cc.Move(v * mySpeed * Time.deltaTime);
                }
                else
                {
                    if (!myAgent.enabled)
                    {
                        myAgent.enabled = true;
                    }
                    myAgent.Move(v * mySpeed * Time.deltaTime);
                }
            }
            else
            {
                playAnimation.Play("demo_combat_run");
                Vector3 v = -pTransform.forward;
                if (isUseCC)
                {
                    if (myAgent.enabled)
                    {
                        myAgent.enabled = false;
                    }
                    cc.Move(v * mySpeed * Time.deltaTime);
                }
                else
                {
                    if (!myAgent.enabled)
                    {
                        myAgent.enabled = true;
                    }
                    myAgent.Move(v * mySpeed * Time.deltaTime);
                }

            }
        }

        if (isMoveForward || isMoveBack)
        {
            footstep.isPlay = true;
        }
        else
        {
            footstep.isPlay = false;
        }
        shootDealt();
    }

    void changePerspective()
    {
        // Each press of the antitan button flips RotationControl's isCarcase flag.
        cTransform.GetComponent<RotationControl>().isCarcase = !cTransform.GetComponent<RotationControl>().isCarcase;
    }

    public void personGameReset()
    {
        // Setting LV to -1 makes Update idle and getCarcase return null. Carcase_Manager.gameReset
        // stops the spawn timer and the update-point coroutine.
        StopAllCoroutines();
        CancelInvoke();
        Carcase_Manager.LV = -1;
        Carcase_Manager.gameReset();
    }

    void OnDestroy()
    {
        CancelInvoke();
    }
}
