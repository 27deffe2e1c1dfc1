/*
 * Drives the in-game HUD: the hit flash, HP, ammo and score text, a countdown timer, and the
 * pause, quit, success and failure panels. Start freezes time until a level start button resumes
 * it and tells the scene's Carcase_Manager which level to play. Each frame while
 * Carcase_Manager.LV exceeds 1, the countdown drains and sets the player's state to TaskFailed at
 * zero. Scores passed to setLastScore roll into the displayed total 250 per frame and are then
 * saved through UserManager. The button handlers switch the player's GameSTAT and tear down
 * bullets and enemies before replaying or leaving the scene.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏界面: 抬头hit界面，HP显示框，生命显示，活动时间显示框，活动时间显示，暂停按钮，结束按钮
/// </summary>
public class UIMainControl : MonoBehaviour
{
    public Image gethitView;
    public Text hpText;
    public Text bulleText;
    /// <summary>
    /// Running total shown in the score labels; setScore overwrites it and the roll-up in Update
    /// adds to it.
    /// </summary>
    private int score;
    public Text scoreText;
    public Text scoreTextS;
    public Text scoreTextF;
    public Text gameTimeText;   //游戏倒计时   
    public Text quitText;

    public GameObject zhunxinView;   //准心精灵
    public GameObject taskFailView;
    public GameObject taskSuccessView;
    public GameObject pauseView;
    public GameObject quitView;
    public GameObject PromptView;

    /// <summary>
    ///  人物控制类
    /// </summary>
    public PersonPlayControl personControl;
    /// <summary>
    ///  最后得分
    /// </summary>
    public float lastScore;
    /// <summary>
    /// 音频源
    /// </summary>
    private AudioSource audioSurce;
    public AudioClip[] clips;
   
    /// <summary>
    /// Escape creates a panel only while this is null; once a spawned panel is destroyed, Unity's
    /// null comparison lets Escape open another.
    /// </summary>
    private GameObject exitPanel = null;//退出面板
    //游戏倒计时
    private float gameTime = 600.0f;
    void Start()
    {
        // A zero-duration tween makes the hit overlay transparent at once, so it stays hidden
        // until hitViewShow flashes it.
        gethitView.material.DOColor(new Color(1, 1, 1, 0), 0);
        audioSurce = GetComponent<AudioSource>();
        // Requires a scene object named MyFirstPerson carrying PersonPlayControl.
        personControl = GameObject.Find("MyFirstPerson").GetComponent<PersonPlayControl>();

        if (Util.isChinese())
        {
            quitText.text = "确定退出游戏返回主菜单?";
        }
        else
        {
            quitText.text = "Do you want to quit the game and return to the main menu?";
        }

        // The game stays frozen until one of the start button handlers sets timeScale back to 1.
        Time.timeScale = 0;
    }

    /// <summary>
    /// 结算计分
    /// </summary>
    /// <param name="value"></param>
    public void setLastScore(int value)
    {
        // 1 and 2 pick clips[1] and clips[2]; any other value, including 0 or a large score, picks
        // clips[0].
        if (value == 1)
        {
            audioSurce.clip = clips[1];
        }
        else if (value == 2)
        {
            audioSurce.clip = clips[2];
        }
        else
        {
            audioSurce.clip = clips[0];
        }

        lastScore = value;
        // Pre-subtracting cancels the roll-up: with value 1 the score S becomes S-1, Update adds
        // 250 and then the -249 remainder, ending at S, so 1 and 2 only choose a sound.
        if (value <= 2) score -= value;//失败的1、2只选音效, 不计分
        this.audioSurce.Play();

    }

    /// <summary>
    /// 开枪状态显示
    /// </summary>
    public void shoot()
    {
        zhunxinView.GetComponent<FruitCrose>().PlayFireAnimation();
    }

    IEnumerator GameTimeUpdate()
    {
        // The cast binds before the division, so 125.7 seconds shows as 2 : 5, with no zero
        // padding.
        gameTimeText.text = (int)gameTime/60+ " : "+(int)gameTime % 60;
        yield return null;

    }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && exitPanel == null)
        {
            exitPanel = Instantiate(Resources.Load("Prefabs/ExitGamePanel")) as GameObject;
        }
        // The countdown runs only above level 1; starButtonClick2 and starButtonClick3 reset it to
        // 600 and 480 seconds.
        if (Carcase_Manager.LV>1)
        {
            
                gameTime -= Time.deltaTime;//倒计时
                StartCoroutine(GameTimeUpdate());
            
            // gameTime keeps falling after zero, so TaskFailed is set again every frame from then
            // on.
            if (gameTime <= 0)
            {
                personControl.gameStat = GameSTAT.TaskFailed;
            }
            
        }



        // 数值直接滚动显示得分

        if (lastScore > 0 && this.personControl.gameStat != GameSTAT.Quit)
        {
            // With lastScore 600, three frames add 750 and leave lastScore at -150, which the next
            // block adds back so the score gains exactly 600. The roll-up stops once the player
            // has quit.
            lastScore -= 250;
            score += 250;
            scoreTextS.text = score.ToString();
            scoreTextF.text = score.ToString();

            if (lastScore <= 0)
            {
                score += (int)lastScore;
                scoreTextS.text = score.ToString();
                scoreTextF.text = score.ToString();
                // The final total is saved only after the roll-up finishes.
                UserManager.UpdateScore3(score);
                lastScore = 0;
                if (score > 5000)
                {
                    audioSurce.Stop();
                }
            }
        }
    }




    /// <summary>
    /// 生命值显示
    /// </summary>
    public void setHP(int value)
    {
        // Negative values display as 0.
        if(value < 0)
        {
            value = 0;
        }
        hpText.text = string.Empty + value;
    }

    /// <summary>
    /// 子弹数显示
    /// </summary>
    public void setBulleQTY(int value)
    {
        // Negative values display as 0.
        if (value<0)
        {
            value = 0;
        }
        bulleText.text = string.Empty + value;
    }

    /// <summary>
    /// 游戏分数
    /// </summary>
    /// <param name="value"></param>
    public void setScore(int value)
    {
        // Replaces the base that a still-running roll-up keeps adding to.
        score = value;
        scoreText.text = value.ToString();
    }

    public void hitViewShow()
    {
        // The overlay snaps to opaque, then fades back to transparent over 1.5 seconds.
        gethitView.material.DOColor(new Color(1, 1, 1, 1), 0);
        gethitView.material.DOColor(new Color(1, 1, 1, 0), 1.5f);
    }

    public void taskFailViewShow()
    {
        string number = UserManager.GetUserData().bestScore3.ToString();

        if (!Util.isChinese())
        {
            number = "       " + number;
        }
        // Requires a backImage child holding a TopScore Text under the failure panel.
        taskFailView.transform.FindChild("backImage").FindChild("TopScore").GetComponent<Text>().text = number;
        taskFailView.SetActive(true);
    }

    public void taskSuccessViewShow()
    {
        string number = UserManager.GetUserData().bestScore3.ToString();

        if (!Util.isChinese())
        {
            number = "       " + number;
        }
        // Requires the same backImage/TopScore path under the success panel.
        taskSuccessView.transform.FindChild("backImage").FindChild("TopScore").GetComponent<Text>().text = number;
        taskSuccessView.SetActive(true);
    }

    public void pauseViewShow()
    {
        pauseView.SetActive(true);
    }

    public void quitViewShow()
    {
        quitView.SetActive(true);
    }

    #region buttonClicked

    public void pauseButtonClick()
    {
        // Pausing is ignored while the start prompt is still open.
        if (PromptView.activeSelf)
        {
            return;
        }
        if (personControl.gameStat != GameSTAT.Pause)
        {
            personControl.gameStat = GameSTAT.Pause;
        }
    }

    public void ContinueButtonClick()
    {
        // Only a paused state is changed, so Continue cannot override a failed, succeeded or quit
        // state.
        if (personControl.gameStat == GameSTAT.Pause)
        {
            personControl.gameStat = GameSTAT.Underway;
        }
        if (pauseView.activeSelf)
        {
            pauseView.SetActive(false);

        }
    }

    public void resetButtonClick()
    {
        // The player is reset and this component's coroutines and pending Invoke calls are
        // stopped. The state is then set to Quit, which halts the score roll-up, before bullets
        // and enemies are cleared and the scene is replayed.
        this.personControl.personGameReset();
        StopAllCoroutines();
        CancelInvoke();
        this.personControl.gameStat = GameSTAT.Quit;
        BulletManager.instance.Destroy();
        CarcaseManager.instance.Destroy();
       
        Singleton<SceneController>.Instance.Replay();
    }

    public void cancelButtonClick()
    {
        if (quitView.activeSelf)
        {
            quitView.SetActive(false);

        }
    }

    public void menuButtonClick()
    {
        if (!quitView.activeSelf)
        {
            quitView.SetActive(true);
        }
    }

    //第一关 pass 启动 敌人管理器
    public void starButtonClick()
    {
        // Resumes the time frozen in Start and starts level 1 on the object named CarcaseManager.
        Time.timeScale = 1;
        PromptView.SetActive(false);
        GameObject carcaseManager = GameObject.Find("CarcaseManager");
        carcaseManager.GetComponent<Carcase_Manager>().gamePlay(1);
    }

    //第二关 pass 启动 敌人管理器
    public void starButtonClick2()
    {

        Time.timeScale = 1;
        PromptView.SetActive(false);
        GameObject carcaseManager = GameObject.Find("CarcaseManager");
        carcaseManager.GetComponent<Carcase_Manager>().gamePlay(2);
        // Starts a 600-second countdown and shows the panel that holds the timer text.
        gameTime = 600;
        gameTimeText.rectTransform.parent.gameObject.SetActive(true);//显示倒计时
    }

    //第三关 pass
    public void starButtonClick3()
    {
        Time.timeScale = 1;
        PromptView.SetActive(false);
        GameObject carcaseManager = GameObject.Find("CarcaseManager");
        carcaseManager.GetComponent<Carcase_Manager>().gamePlay(3);
        // Level 3 gets a shorter countdown of 480 seconds, which is 8 minutes.
        gameTime =480;
        gameTimeText.rectTransform.parent.gameObject.SetActive(true);
    }

    //清除所有敌人 退出按钮
    public void quitBluttonClick()
    {
        // Restores the default countdown before the level is torn down.
        gameTime = 600.0f;
       
        if (taskSuccessView.activeSelf)
        {
            taskSuccessView.SetActive(false);
        }
        if (pauseView.activeSelf)
        {
            pauseView.SetActive(false);
        }
        if (gameTimeText.rectTransform.parent.gameObject.activeSelf)
        {
            gameTimeText.rectTransform.parent.gameObject.SetActive(false);
        }

        // Disabling the source silences any score sound still playing.
        this.audioSurce.enabled = false;
        quitView.SetActive(false);
        this.personControl.gameStat = GameSTAT.Quit;
        BulletManager.instance.Destroy();
        CarcaseManager.instance.Destroy();
        // Time can still be frozen from Start or a pause, so it is restored before the scene
        // changes.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
      
        Singleton<SceneController>.Instance.BackScene(false);
    }

    #endregion
}
