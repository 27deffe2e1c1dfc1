/*
 * Runs the fire game's on-screen HUD and menus. The game starts frozen with Time.timeScale 0, and
 * choosing a mode unfreezes it. After that, messages from the MessageCenter update HP, score and
 * the boss slider, and they raise tips, warp notices and the game-over or win panels. Many of
 * these handlers freeze time again, and their panel buttons set it back to 1. HP and score are
 * kept in FireGun's shared values, which are changed here and reset when leaving. Every listener
 * added in Start has a matching removal in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;


public class ViewFireMain : MonoBehaviour
{
    /// <summary>
    /// These messages are built once and reused. RefreshHP sends mShake after every hit and
    /// mFiredead when HP drops to zero or below.
    /// </summary>
    Message mShake = new Message(MsgType.Shake);
    Message mFiredead = new Message(MsgType.fireDead);
    Message mHurt = new Message(MsgType.Hurt);
    Message mScore = new Message(MsgType.RefreshScore);

    public Text hpText;
    public Button pauseBtn;
    public GameObject Pause;
    public Text score;
    public Slider bossSlider;

    private Button Back;
    private Button Restart;
    private Button GoOn;
    public GameObject GameOver;
    public GameObject ScorePanel;//落石消除后，暂停界面消失，平板依然显示得分版
    //游戏提示
    public GameObject ReallyBack;
    public GameObject ForwardTip;
    public GameObject MessageTip;
    public GameObject WarpTip;
	//游戏人数选择
	public GameObject modeChoose;
	//比赛通关
	public GameObject win;
    public Image whichStage;
    public Image Message;
    private bool needPause = false;
    private Text messageText;
    /// <summary>
    /// Gates tip type 5. Showing that tip clears it, and showing the first-stone tip (type 1) sets
    /// it again, so type 5 can only appear again after a type 1 tip.
    /// </summary>
    private bool dsb = true;
	//游戏模式
	private bool hasChooseMode = false;
	public Text winScoreText;
	public Text winBestScoreText;
	/// <summary>
	/// Records the chosen mode: GameModel1 sets it to false and GameModel2 sets it to true.
	/// </summary>
	private bool isResetModel = false;

    // Use this for initialization
    void Start()
    {
        // Time stays frozen until a modeChoose button calls GameModel1 or GameModel2, which set
        // timeScale back to 1. PauseOnClick also refuses to pause until then.
        Time.timeScale = 0;
        MessageCenter.instance.AddEvtListener(MsgType.Hurt, RefreshHP);
        MessageCenter.instance.AddEvtListener(MsgType.fireDead, FireDeadFun);
        MessageCenter.instance.AddEvtListener(MsgType.RefreshScore, ScoreAdd);

        // Both the boss spawn and each boss hit go to BossHurt, so either message must carry the
        // "CHP" and "HP" values that it unboxes as int.
        MessageCenter.instance.AddEvtListener(MsgType.bossBorn, BossHurt);
        MessageCenter.instance.AddEvtListener(MsgType.bossHurt, BossHurt);

        MessageCenter.instance.AddEvtListener(MsgType.showMessage, ShowMessage);
        MessageCenter.instance.AddEvtListener(MsgType.forwardGuide, ShowForwardTip);
        MessageCenter.instance.AddEvtListener(MsgType.bossHide, HideSlider);

        MessageCenter.instance.AddEvtListener(MsgType.msgTipShow, ShowTipMessage);
        MessageCenter.instance.AddEvtListener(MsgType.beWarped, ShowWarpTip);

		MessageCenter.instance.AddEvtListener (MsgType.fireWin, ShowFireWin);

        // The pause panel's buttons are found by their exact child names. A renamed child makes
        // FindChild return null and GetComponent throw.
        Back = Pause.transform.FindChild("Back").GetComponent<Button>();
        Restart = Pause.transform.FindChild("Restart").GetComponent<Button>();
        GoOn = Pause.transform.FindChild("GoOn").GetComponent<Button>();

        UGUIEventListener.Get(pauseBtn.gameObject).onClick = PauseOnClick;
        UGUIEventListener.Get(Back.gameObject).onClick = BackOnClick;
        UGUIEventListener.Get(Restart.gameObject).onClick = RestartOnClick;
        UGUIEventListener.Get(GoOn.gameObject).onClick = GoOnOnClick;

        //FIREGame  20150324  begin
        UGUIEventListener.Get(GameOver.transform.FindChild("Back").gameObject).onClick = BackOnClick;
        UGUIEventListener.Get(GameOver.transform.FindChild("Restart").gameObject).onClick = RestartOnClick;
        //FIREGame  20150324  end   


		//比赛返回
		UGUIEventListener.Get(win.transform.FindChild("Back").gameObject).onClick = delegate(GameObject g) {
			// Before leaving, this stops the pending invokes and coroutines of this view and of
			// FireManager, then clears the bullet and carcass managers. This is the same teardown
			// RestartOnClick does before replaying.
			CancelInvoke();
			StopAllCoroutines();
			FireManager.instance.CancelInvoke();
			FireManager.instance.StopAllCoroutines();

			BulletManager.instance.Destroy();
			CarcaseManager.instance.Destroy();
			
			SceneController.Instance.BackScene();
		};

        UGUIEventListener.Get(win.transform.FindChild("Restart").gameObject).onClick = RestartOnClick;


        // At start the HP label shows FireGun.HPMax, not the current HP.
        hpText.text = FireGun.HPMax.ToString();
        score.text = FireGun.Score.ToString();
        messageText = Message.transform.FindChild("Text").GetComponent<Text>();

        UGUIEventListener.Get(ReallyBack.transform.FindChild("Back").gameObject).onClick = delegate(GameObject g)
        {
            // FireGun's values are reached through the type and outlive this scene. So leaving
            // through the confirm dialog resets score to 0 and HP and HPMax to 2000, and restores
            // time.
            Time.timeScale = 1;
            FireGun.Score = 0;
            FireGun.HP = FireGun.HPMax = 2000;
            SceneController.Instance.BackScene();
        };

        UGUIEventListener.Get(ReallyBack.transform.FindChild("Return").gameObject).onClick = delegate(GameObject g)
        {
            // Cancelling the exit resumes time and music and restores the pause button. The pause
            // panel it came from is hidden.
            Time.timeScale = 1;
            FireAudioManager.instance.UnPauseBackGround();
            ReallyBack.SetActive(false);
            Pause.SetActive(false);
            pauseBtn.gameObject.SetActive(true);
        };

        //do when game forward   FIREGame  20150323
        //游戏前进化提示
        UGUIEventListener.Get(ForwardTip.transform.FindChild("Button").gameObject).onClick = delegate(GameObject g)
        {
            // Closing either tip panel resumes time, which the tip froze when it opened.
            Time.timeScale = 1;
            ForwardTip.SetActive(false);
        };
        UGUIEventListener.Get(MessageTip.transform.FindChild("Button").gameObject).onClick = delegate(GameObject g)
        {
            Time.timeScale = 1;
            MessageTip.SetActive(false);
        };
        ReallyBack.transform.FindChild("Text").GetComponent<Text>().text = (Util.isChinese()) ? StringCN.exitStr : StringEN.exitStr;


        //游戏结束提示  FIREGAME 20150324
        GameOver.transform.FindChild("Text").GetComponent<Text>().text = (Util.isChinese()) ? StringCN.fireGameGameOver : StringEN.fireGameGameOver;



		//游戏人数选择
		UGUIEventListener.Get( modeChoose.transform.FindChild( "common" ).GetComponent<Button>().gameObject).onClick=delegate(GameObject g) {
			// The "common" button leads to GameModel1 and the "hard" button to GameModel2.
			GameModel1();
		};
		UGUIEventListener.Get(  modeChoose.transform.FindChild( "hard").GetComponent<Button>().gameObject).onClick=delegate(GameObject g) {
			GameModel2();
		};

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Reached only through the Hurt listener, yet it still checks the type. "attack" is unboxed as
    /// int and subtracted. Example: HP 100 and attack 150 give HP -50, so the label shows "0" and
    /// fireDead is sent. Shake is sent in both branches.
    /// </summary>
    void RefreshHP(Message m)
    {
        if (m.msgType == MsgType.Hurt)
        {
            FireGun.HP -= (int)m["attack"];
            if (FireGun.HP <= 0)
            {
                hpText.text = "0";
                mFiredead.send();
            }
            else
            {
                hpText.text = FireGun.HP.ToString();
            }
            mShake.send();
        }
    }

    /// <summary>
    /// The slider appears on the first message and hides once CHP drops below 1. Casting CHP to
    /// float before dividing avoids integer division. Example: CHP 30 and HP 120 give 0.25.
    /// </summary>
    void BossHurt(Message m)
    {
        if (!bossSlider.gameObject.activeSelf)
        {
            bossSlider.gameObject.SetActive(true);
        }
        if ((int)m["CHP"] < 1)
        {
            bossSlider.gameObject.SetActive(false);
        }
        bossSlider.value = (float)((int)m["CHP"]) / (int)m["HP"];
    }


    void HideSlider(Message m)
    {
        bossSlider.gameObject.SetActive(false);
    }

    /// <summary>
    /// For "case" n from 1 to 6, the stage image loads sprite "UI/n_0" in Chinese or "UI/n_1"
    /// otherwise. Any other value changes nothing.
    /// </summary>
    void ShowMessage(Message m)
    {
        switch ((int)m["case"])
        {
            case 1:
            {
			    if (Util.isChinese()) 
                {
                    whichStage.GetComponent<Image>().overrideSprite = Resources.Load("UI/1_0", typeof(Sprite)) as Sprite;
                }
                else
                {
                    whichStage.GetComponent<Image>().overrideSprite = Resources.Load("UI/1_1", typeof(Sprite)) as Sprite;
                }
                break;
            }
            case 2:
                {
                    if (Util.isChinese()) 
                    {
                        whichStage.GetComponent<Image>().overrideSprite = Resources.Load("UI/2_0", typeof(Sprite)) as Sprite;
                    }
                    else
                    {
                        whichStage.GetComponent<Image>().overrideSprite = Resources.Load("UI/2_1", typeof(Sprite)) as Sprite;
                    }

                    messageText.text = ((Util.isChinese()) ? StringCN.fireGameGuide4 : StringEN.fireGameGuide4);
                    // Only stage 2 also slides the message panel in: it moves to x 690 over 1 s,
                    // holds for 5 s, then moves to x 1530 over 1 s.
                    Sequence s = DOTween.Sequence();
                    s.Append(this.Message.rectTransform.DOLocalMoveX(690, 1.0f)).AppendInterval(5.0f).Append(this.Message.rectTransform.DOLocalMoveX(1530.0f, 1.0f));
                    break;
                }
            case 3:
                {
                    if (Util.isChinese()) 
                    {
                        whichStage.GetComponent<Image>().overrideSprite = Resources.Load("UI/3_0", typeof(Sprite)) as Sprite;
                    }
                    else
                    {
                        whichStage.GetComponent<Image>().overrideSprite = Resources.Load("UI/3_1", typeof(Sprite)) as Sprite;
                    }
                    break;
                }
            case 4:
                {
                    if (Util.isChinese()) 
                    {
                        whichStage.GetComponent<Image>().overrideSprite = Resources.Load("UI/4_0", typeof(Sprite)) as Sprite;
                    }
                    else
                    {
                        whichStage.GetComponent<Image>().overrideSprite = Resources.Load("UI/4_1", typeof(Sprite)) as Sprite;
                    }
                    break;
                }
            case 5:
                {
                    if (Util.isChinese()) 
                    {
                        whichStage.GetComponent<Image>().overrideSprite = Resources.Load("UI/5_0", typeof(Sprite)) as Sprite;
                    }
                    else
                    {
                        whichStage.GetComponent<Image>().overrideSprite = Resources.Load("UI/5_1", typeof(Sprite)) as Sprite;
                    }
                    break;
                }
            case 6:
                {
                    if (Util.isChinese()) 
                    {
                        whichStage.GetComponent<Image>().overrideSprite = Resources.Load("UI/6_0", typeof(Sprite)) as Sprite;
                    }
                    else
                    {
                        whichStage.GetComponent<Image>().overrideSprite = Resources.Load("UI/6_1", typeof(Sprite)) as Sprite;
                    }
                    break;
                }
        }
    }


    void ShowForwardTip(Message m)
    {
    }


    /// <summary>
    /// Each case fills MessageTip with text and an image, shows it and freezes time until its
    /// button is pressed. Cases 1 and 2 run only while FireManager's first-time flag is set, and
    /// they clear it here, so they show once. Cases 3 and 4 show every time, and case 5 depends on
    /// dsb.
    /// </summary>
    void ShowTipMessage(Message m)
    {
        switch ((int)m["type"])
        {
            case 1:
                if (FireManager.instance.isFirstStoneKilled)
                {
                    dsb = true;
                    FireManager.instance.isFirstStoneKilled = false;
                    MessageTip.SetActive(true);
                    if (Util.isChinese()) 
                    {
                        MessageTip.transform.FindChild("Text").GetComponent<Text>().text = StringCN.fireGameStoneDead;
                    }
                    else
                    {
                        MessageTip.transform.FindChild("Text").GetComponent<Text>().text = StringEN.fireGameStoneDead;
                    }
                    MessageTip.transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load("UI/UIFire/StoneDead", typeof(Sprite)) as Sprite;
                    Time.timeScale = 0;
                }
                break;
            case 2:
                if (FireManager.instance.isFirstBossBorn)
                {
                    FireManager.instance.isFirstBossBorn = false;
                    MessageTip.SetActive(true);
                    if (Util.isChinese()) 
                    {
                        MessageTip.transform.FindChild("Text").GetComponent<Text>().text = StringCN.fireGameVolcano;
                    }
                    else
                    {
                        MessageTip.transform.FindChild("Text").GetComponent<Text>().text = StringEN.fireGameVolcano;
                    }
                    MessageTip.transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load("UI/UIFire/FirstBossBorn", typeof(Sprite)) as Sprite;
                    Time.timeScale = 0;
                }
                break;
            case 3:
                MessageTip.SetActive(true);
                if (Util.isChinese()) 
                {
                    MessageTip.transform.FindChild("Text").GetComponent<Text>().text = StringCN.fireGameDirectWarp;
                }
                else
                {
                    MessageTip.transform.FindChild("Text").GetComponent<Text>().text = StringEN.fireGameDirectWarp;
                }
                MessageTip.transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load("UI/UIFire/DirectWarp", typeof(Sprite)) as Sprite;
                Time.timeScale = 0;
                break;
            case 4:
                MessageTip.SetActive(true);
                if (Util.isChinese()) 
                {
                    MessageTip.transform.FindChild("Text").GetComponent<Text>().text = StringCN.fireGameFinalGate;
                }
                else
                {
                    MessageTip.transform.FindChild("Text").GetComponent<Text>().text = StringEN.fireGameFinalGate;
                }
                MessageTip.transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load("UI/UIFire/FinalGate", typeof(Sprite)) as Sprite;
                Time.timeScale = 0;
                break;
            case 5:
                if (dsb)
                {
                    dsb = false;
                    MessageTip.SetActive(true);
                    if (Util.isChinese()) 
                    {
                        MessageTip.transform.FindChild("Text").GetComponent<Text>().text = StringCN.dsb;
                    }
                    else
                    {
                        MessageTip.transform.FindChild("Text").GetComponent<Text>().text = StringEN.dsb;
                    }
                    MessageTip.transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load("UI/UIFire/DSB", typeof(Sprite)) as Sprite;
                    Time.timeScale = 0;
                }
                break;

        }

    }

    //FIREGame  20150324  begin
    void ShowWarpTip(Message m)
    {
        // Only stages 1, 5 and 6 set new text. For any other stage the tip still flashes, but with
        // whatever text it last had.
        switch ((int)m["stage"])
        {
            case 1:
                if (Util.isChinese()) 
                {
                    WarpTip.transform.FindChild("Text").GetComponent<Text>().text = StringCN.fireGameToStage1;
                }
                else
                {
                    WarpTip.transform.FindChild("Text").GetComponent<Text>().text = StringEN.fireGameToStage1;
                }
                break;
            case 5:
                if (Util.isChinese()) 
                {
                    WarpTip.transform.FindChild("Text").GetComponent<Text>().text = StringCN.fireGameToStage5;
                }
                else
                {
                    WarpTip.transform.FindChild("Text").GetComponent<Text>().text = StringEN.fireGameToStage5;
                }
                break;
            case 6:
                if (Util.isChinese()) 
                {
                    WarpTip.transform.FindChild("Text").GetComponent<Text>().text = StringCN.fireGameToStage6;
                }
                else
                {
                    WarpTip.transform.FindChild("Text").GetComponent<Text>().text = StringEN.fireGameToStage6;
                }
                break;
        }
        StartCoroutine(FlashWarpTip());
    }

    /// <summary>
    /// WaitForSeconds uses scaled time. If timeScale is 0, the tip stays visible until time runs
    /// again.
    /// </summary>
    IEnumerator FlashWarpTip()
    {
        WarpTip.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        WarpTip.SetActive(false);
    }

    //FIREGame  20150324  end
    void FireDeadFun(Message m)
    {
        // Guarding on the panel's visibility makes repeated fireDead messages do nothing after the
        // first.
        if (GameOver.activeSelf)//如果已经死了一次状态，就不用继续死了  organizedBullets 里面不断增加子弹人还是还会执行死亡状态
        {
            return;
        }
        Time.timeScale = 0;

        pauseBtn.gameObject.SetActive(false);
        GameOver.SetActive(true);

        //增加随机选择游戏失败语句功能 FIREGAME  20150324
        int n = UnityEngine.Random.Range(0, 2);
        if (n == 1)
        {
            GameOver.transform.FindChild("Text").GetComponent<Text>().text = (Util.isChinese()) ? StringCN.fireGameGameOver1 : StringEN.fireGameGameOver1;
            GameOver.transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load("UI/UIFire/Gong1", typeof(Sprite)) as Sprite;
        }
        else
        {
            GameOver.transform.FindChild("Text").GetComponent<Text>().text = (Util.isChinese()) ? StringCN.fireGameGameOver2 : StringEN.fireGameGameOver2;
            GameOver.transform.FindChild("Image").GetComponent<Image>().sprite = Resources.Load("UI/UIFire/Gong2", typeof(Sprite)) as Sprite;
        }
        score.gameObject.transform.parent.gameObject.SetActive(false); //游戏结束，隐藏得分

        // The score is submitted before bestScore2 is read below.
        UserManager.UpdateScore2(FireGun.Score);

        //得分显示  FIREGAME  20150324
        string scoreLine = ((Util.isChinese()) ? "本次得分 : " : "Score : ") + FireGun.Score;
        string bestScore = UserManager.GetUserData().bestScore2.ToString();
        // A best score with fewer than two characters, such as 0 to 9, is shown as "50". For
        // example, 7 becomes "50", while 12 stays "12".
        if (bestScore.Length < 2)
        {
            bestScore = "50";
        }
        string bestScoreLine = ((Util.isChinese()) ? "历史最高得分 : " : "Best score : ") + (bestScore);

        GameOver.transform.FindChild("Score").FindChild("Text1").GetComponent<Text>().text = scoreLine;
        GameOver.transform.FindChild("Score").FindChild("Text2").GetComponent<Text>().text = bestScoreLine;
    }

    void ScoreAdd(Message m)
    {
        // "score" is unboxed as int and added to the shared total, and the label is refreshed.
        FireGun.Score += (int)m["score"];
        score.text = FireGun.Score.ToString();
    }

    void ShowFireWin(Message m)
    {
		win.SetActive (true);
		UserManager.UpdateScore2 (FireGun.Score);

		// Concatenating with string.Empty turns the ints into label text.
		winScoreText.text = string.Empty + FireGun.Score;
		winBestScoreText.text = string.Empty + UserManager.GetUserData().bestScore2;
    }


    void PauseOnClick(GameObject go)
    {
		// Pausing is allowed only after a mode is chosen and while no tip, win or game-over panel
		// is open. This keeps pausing from stacking on top of another freeze.
		if (hasChooseMode && !ForwardTip.activeSelf && !MessageTip.activeSelf && !win.activeSelf && !GameOver.activeSelf) {
			Time.timeScale = 0;
			FireAudioManager.instance.PauseBackGround();
			Pause.SetActive(true);
			pauseBtn.gameObject.SetActive(false);
			ScorePanel.SetActive(false);
		}
    }

    /// <summary>
    /// A dead player leaves straight away and time is restored. Otherwise the confirm dialog opens,
    /// the score panel shows, and the pause and game-over panels are hidden.
    /// </summary>
    void BackOnClick(GameObject go)
    {
        if (FireGun.HP <= 0)
        {
            SceneController.Instance.BackScene();
            Time.timeScale = 1;
            return;
        }
        ScorePanel.SetActive(true);
        GameOver.SetActive(false);
        Pause.SetActive(false);
        ReallyBack.SetActive(true);
    }

	void GameModel1()
	{
		isResetModel = false;
		modeChoose.SetActive(false);
		hasChooseMode = true;
		Time.timeScale = 1;
	}

	void GameModel2()
	{
		isResetModel = true;
		// Hard mode sends getRandomIndex before unfreezing time.
		Message m = new Message(MsgType.getRandomIndex);
		m.send();
		modeChoose.SetActive(false);
		hasChooseMode = true;
		Time.timeScale = 1;
	}

    /// <summary>
    /// This runs the same teardown as the win panel's Back handler, but ends in Replay instead of
    /// BackScene.
    /// </summary>
    void RestartOnClick(GameObject go)
    {
        CancelInvoke();
        StopAllCoroutines();
        FireManager.instance.CancelInvoke();
        FireManager.instance.StopAllCoroutines();

        BulletManager.instance.Destroy();
        CarcaseManager.instance.Destroy();

        SceneController.Instance.Replay();
    }


    /// <summary>
    /// Each yield return null waits one frame, so the trigger and gate refresh runs two frames
    /// after the coroutine starts.
    /// </summary>
    IEnumerator RefreshTrigger()
    {
        yield return null;
        yield return null;
        FireManager.instance.refreshAllTrigger(1);
        FireManager.instance.warpGateManager.RefreshAllGate();
    }
    /// <summary>
    /// Resuming undoes PauseOnClick: time and music restart, and the score panel and pause button
    /// come back.
    /// </summary>
    void GoOnOnClick(GameObject go)
    {
        Time.timeScale = 1;
        ScorePanel.SetActive(true);
        GameOver.SetActive(false);
        FireAudioManager.instance.UnPauseBackGround();
        Pause.SetActive(false);
        pauseBtn.gameObject.SetActive(true);

    }

    /// <summary>
    /// Each registration made in Start is removed here with the same message type and handler. When
    /// adding a message, add it in both places.
    /// </summary>
    void OnDestroy()
    {
        MessageCenter.instance.RemoveEvtListener(MsgType.Hurt, RefreshHP);
        MessageCenter.instance.RemoveEvtListener(MsgType.fireDead, FireDeadFun);
        MessageCenter.instance.RemoveEvtListener(MsgType.RefreshScore, ScoreAdd);

        MessageCenter.instance.RemoveEvtListener(MsgType.bossBorn, BossHurt);
        MessageCenter.instance.RemoveEvtListener(MsgType.bossHurt, BossHurt);

        MessageCenter.instance.RemoveEvtListener(MsgType.showMessage, ShowMessage);
        MessageCenter.instance.RemoveEvtListener(MsgType.forwardGuide, ShowForwardTip);
        MessageCenter.instance.RemoveEvtListener(MsgType.bossHide, HideSlider);

        MessageCenter.instance.RemoveEvtListener(MsgType.msgTipShow, ShowTipMessage);
        MessageCenter.instance.RemoveEvtListener(MsgType.beWarped, ShowWarpTip);

		MessageCenter.instance.RemoveEvtListener (MsgType.fireWin,ShowFireWin);
    }
}
