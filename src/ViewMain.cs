/*
 * Drives the in-battle HUD from MessageCenter events. Start subscribes handlers for score,
 * shooting, ammo, bombs, rounds, boss and friend alerts, health and death, and OnDestroy removes
 * each one again. Most handlers read values from the incoming Message and start DOTween sequences
 * on UI images. Health lives in the static GunController.currentHP: Start resets it to
 * GunController.maxHealth, and RefreshHP lowers it on Hurt messages and sends Shake and ImDead,
 * which ViewShake and this class's own Dead handler receive. Buttons wired in Start pause the
 * battle, resume it, confirm leaving or restart, and clean up the gun and managers before the
 * scene changes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ViewMain : MonoBehaviour
{
    /// <summary>
    /// Created once in Start and sent again as needed; RefreshHP sends mShake and mDeath.
    /// </summary>
    Message mDeath;
    Message mPause;
    Message mShake;

    #region scoreView
    //score
    private int currentScore;
    public Image scoreImage;
    public Text scoreText;

    /// <summary>
    /// Hold only the most recent pulse tweens; RefreshScore and RefreshColorAndScale both overwrite
    /// them, so they refer to whichever image pulsed last.
    /// </summary>
    private Tweener zoomin;
    private Tweener zoomout;

    //scoreView
    #endregion

    #region frontSight
    //long Cross Hair
    public Image LCH;
    public Image RCH;
    public Image TCH;
    public Image BCH;

    /// <summary>
    /// Outward and return tweens for the four crosshair arms, rebuilt on every Shoot message.
    /// </summary>
    private Tweener LTtoLeft;
    private Tweener LTtoRight;

    private Tweener RTtoLeft;
    private Tweener RTtoRight;

    private Tweener TTtoTop;
    private Tweener TTtoBottom;

    private Tweener BTtoTop;
    private Tweener BTtoBottom;
    //frontSight
    #endregion

    #region roundView
    //round
    public Image round;
    public Image roundNum;
    public Image Fight;
    /// <summary>
    /// Round-number sprites UI/R1 to UI/R10, filled in Start; index 0 holds round 1, so valid
    /// rounds run from 1 to 10.
    /// </summary>
    private Sprite[] R10s;

    public Image BossIsComming;

    //roundView
    #endregion

    #region BulletView
    //bullet
    private int maxAmmo;
    public Image ammoImg;
    public Text ammoNum;
    public Text ammoMax;

    public Text bombNum;
    //bullet
    #endregion


    #region healthView

    //health
    private int maxHP;
    public Text HPNum;
    public Text HPMax;
    public Slider HPSlider;
    /// <summary>
    /// Countdown in seconds until the next low-health pulse; Update resets it to 0.5 after each
    /// pulse.
    /// </summary>
    private float hpTime = 0.5f;
    /// <summary>
    /// RectTransform of the health slider, cached in Start and scaled by the low-health pulse.
    /// </summary>
    RectTransform hpView;
    //health
    #endregion

    #region tips
    //dont shoot
    public Image dontShoot;

    //friend killed
    public Image FriendKilled;

    #endregion

    #region pause

    public Button btnPause;

    public GameObject hasPause;
    public Button btnBack;
    public Button btnRestart;
    public Button btnGoOn;

    public GameObject doYouWantBack;

    public Button btnReallyBack;
    public Button btnReturnGame;


    #endregion

    #region IamDead
    public GameObject IamDead;
    public Button btnBackToHome;
    public Button btnRetry;
    public Text myScore;

    #endregion

    public bool isPause;



    public Slider bossHP;

    public GameObject runAway;
    public GameObject message;
    public GameObject stage;
    // Use this for initialization
    void Start()
    {
        // Built once here so RefreshHP can send the same instances on every hit.
        mDeath = new Message(MsgType.ImDead);
        mPause = new Message(MsgType.Pause);
        mShake = new Message(MsgType.Shake);

        // Each registration is undone in OnDestroy with the same type and handler. Shoot drives
        // both the crosshair kick and the ammo counter, Hurt and GetHP share RefreshHP,
        // BossIsComming and QueenAndUltralisk share BossWarning, and bossBorn drives the boss
        // health bar.
        MessageCenter.instance.AddEvtListener(MsgType.RefreshScore, new MessageEvent(RefreshScore));
        MessageCenter.instance.AddEvtListener(MsgType.Shoot, new MessageEvent(RefreshFrontSight));

        MessageCenter.instance.AddEvtListener(MsgType.Shoot, new MessageEvent(RefreshAmmo));
        MessageCenter.instance.AddEvtListener(MsgType.Bomb, new MessageEvent(RefreshBomb));
        MessageCenter.instance.AddEvtListener(MsgType.Reload, new MessageEvent(Reload));

        MessageCenter.instance.AddEvtListener(MsgType.RefreshRound, new MessageEvent(ShowCurrentRound));
        MessageCenter.instance.AddEvtListener(MsgType.BossIsComming, new MessageEvent(BossWarning));

        MessageCenter.instance.AddEvtListener(MsgType.FriendGetInjured, new MessageEvent(FriendHurt));
        MessageCenter.instance.AddEvtListener(MsgType.FriendDead, new MessageEvent(FriendDead));

        MessageCenter.instance.AddEvtListener(MsgType.Pause, new MessageEvent(Pause));

        MessageCenter.instance.AddEvtListener(MsgType.Hurt, new MessageEvent(RefreshHP));
        MessageCenter.instance.AddEvtListener(MsgType.GetHP, new MessageEvent(RefreshHP));

        MessageCenter.instance.AddEvtListener(MsgType.ImDead, new MessageEvent(Dead));

        MessageCenter.instance.AddEvtListener(MsgType.bossBorn, new MessageEvent(BossHurt));
        MessageCenter.instance.AddEvtListener(MsgType.bossDead, new MessageEvent(BossDead));
        MessageCenter.instance.AddEvtListener(MsgType.runAway, new MessageEvent(RunAway));
        MessageCenter.instance.AddEvtListener(MsgType.QueenAndUltralisk, new MessageEvent(BossWarning));

        MessageCenter.instance.AddEvtListener(MsgType.refreshStage, new MessageEvent(RefreshStage));

        // Loaded in order, so R10s[n - 1] is the sprite for round n; a resource that fails to load
        // leaves null in its slot, because the as cast yields null.
        R10s =
            new Sprite[]{
                Resources.Load("UI/R1", typeof(Sprite)) as Sprite,
                Resources.Load("UI/R2", typeof(Sprite)) as Sprite,
                Resources.Load("UI/R3", typeof(Sprite)) as Sprite,
                Resources.Load("UI/R4", typeof(Sprite)) as Sprite,
                Resources.Load("UI/R5", typeof(Sprite)) as Sprite,
                Resources.Load("UI/R6", typeof(Sprite)) as Sprite,
                Resources.Load("UI/R7", typeof(Sprite)) as Sprite,
                Resources.Load("UI/R8", typeof(Sprite)) as Sprite,
                Resources.Load("UI/R9", typeof(Sprite)) as Sprite,
                Resources.Load("UI/R10", typeof(Sprite)) as Sprite,
            };


        // The continue button and the return-to-game button share ReturnGame, and the home button
        // on the death panel takes the same ReallyBack path as the leave confirmation.
        UGUIEventListener.Get(btnPause.gameObject).onClick = UIhasPause;
        UGUIEventListener.Get(btnBack.gameObject).onClick = Back;
        UGUIEventListener.Get(btnRestart.gameObject).onClick = Replay;
        UGUIEventListener.Get(btnGoOn.gameObject).onClick = ReturnGame;

        UGUIEventListener.Get(btnReallyBack.gameObject).onClick = ReallyBack;
        UGUIEventListener.Get(btnReturnGame.gameObject).onClick = ReturnGame;

        UGUIEventListener.Get(btnBackToHome.gameObject).onClick = ReallyBack;
        UGUIEventListener.Get(btnRetry.gameObject).onClick = Replay;

        // Writes the static GunController.currentHP back to full, so health is restored every time
        // this view starts, before any Hurt message arrives.
        maxHP = GunController.maxHealth;
        GunController.currentHP = maxHP;
        HPMax.text = "/" + maxHP.ToString();
        HPNum.text = GunController.currentHP.ToString();
        hpView = HPSlider.gameObject.GetComponent<RectTransform>();

        // The exit prompt text is chosen by Util.isChinese().
        doYouWantBack.transform.FindChild("Text").GetComponent<Text>().text = Util.isChinese() ? StringCN.exitStr : StringEN.exitStr;
    }

    void Update()
    {

        // While health stays below 500, hpTime counts down by frame time. Once it goes negative,
        // the slider grows to 1.2 over 0.25 s, hpViewScale shrinks it to 0.9 0.4 s later, and the
        // timer restarts at 0.5, which gives roughly one pulse every half second. At 500 or more
        // the countdown stops where it is and the slider keeps its last scale.
        if (GunController.currentHP < 500)
        {
            if (hpTime < 0)
            {
                hpView.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.25f);
                Invoke("hpViewScale", 0.4f);
                hpTime = 0.5f;
            }
            hpTime -= Time.deltaTime;
        }

    }

    /// <summary>
    /// Second half of the low-health pulse, called by name through Invoke; CancelInvoke in
    /// ReallyBack and Replay drops a pending call.
    /// </summary>
    void hpViewScale()
    {
        hpView.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.25f);
    }

    //UI update down
    #region scoreView

    void RefreshScore(Message m)
    {
        // The image grows to 3x over 0.2 s and the appended tween shrinks it back to 1x over 0.3
        // s, 0.5 s in all. The score payload must be a boxed int, because unboxing to int fails
        // for any other type; for example, 120 and then 30 displays 150.
        zoomin = scoreImage.rectTransform.DOScale(3f, 0.2f);
        zoomout = scoreImage.rectTransform.DOScale(1f, 0.3f);
        DOTween.Sequence().Append(zoomin).Append(zoomout);
        currentScore = currentScore + (int)m["score"];
        scoreText.text = currentScore.ToString();
    }

    void RefreshFrontSight(Message m)
    {
        // All four arms are inserted at time 0 and fly out to ±150 over 0.3 s, then from 0.3 s
        // they glide back to ±24 over 0.4 s, so each shot holds the crosshair open for 0.7 s.
        LTtoLeft = LCH.rectTransform.DOLocalMoveX(-150, 0.3f);
        LTtoRight = LCH.rectTransform.DOLocalMoveX(-24, 0.4f);

        RTtoRight = RCH.rectTransform.DOLocalMoveX(150, 0.3f);
        RTtoLeft = RCH.rectTransform.DOLocalMoveX(24, 0.4f);

        TTtoTop = TCH.rectTransform.DOLocalMoveY(150, 0.3f);
        TTtoBottom = TCH.rectTransform.DOLocalMoveY(24, 0.4f);

        BTtoBottom = BCH.rectTransform.DOLocalMoveY(-150, 0.3f);
        BTtoTop = BCH.rectTransform.DOLocalMoveY(-24, 0.4f);
        DOTween.Sequence().Insert(0, LTtoLeft).Insert(0, RTtoRight).Insert(0, TTtoTop).Insert(0, BTtoBottom)
            .Insert(0.3f, LTtoRight).Insert(0.3f, RTtoLeft).Insert(0.3f, TTtoBottom).Insert(0.3f, BTtoTop);
    }
    #endregion
    #region roundView


    void ShowCurrentRound(Message m)
    {
        // Round is 1-based: round 3 shows R10s[2], and a value outside 1 to 10 throws
        // IndexOutOfRangeException. This local round hides the round field, so the banner image is
        // reached through this.round.
        int round = (int)m["round"];
        roundNum.sprite = R10s[round - 1];

        Image roundImage = this.round.GetComponent<Image>();

        UnityEngine.UI.Image fight = Fight.GetComponent<UnityEngine.UI.Image>();

        Sequence roundShow = DOTween.Sequence();

        // Timeline: the round banner fades in over 0.2 s, holds 2 s, fades out over 0.5 s and
        // waits 1 s; then Fight snaps to 1.3x in 0.02 s, fades in over 0.2 s, holds 1 s and fades
        // out over 0.5 s, about 5.4 s in all. Each fade changes the alpha of the image's material
        // colour.
        roundShow
            .Append(roundImage.material.DOColor(new Color(1, 1, 1, 1), 0.2f))
            .AppendInterval(2f)
            .Append(roundImage.material.DOColor(new Color(1, 1, 1, 0f), 0.5f))
            .AppendInterval(1)

            .Append(Fight.rectTransform.DOScale(1.3f, 0.02f))
            .Append(fight.material.DOColor(new Color(1, 1, 1, 1), 0.2f))
            .AppendInterval(1)
            .Append(fight.material.DOColor(new Color(1, 1, 1, 0f), 0.5f));

        // Stage art is loaded from UI/Stage plus the round number; if no such sprite exists,
        // overrideSprite becomes null and the Image falls back to its own sprite.
        stage.GetComponent<Image>().overrideSprite = Resources.Load("UI/Stage" + round.ToString(), typeof(Sprite)) as Sprite;

    }

    void RefreshStage(Message m)
    {
        // Same lookup as in ShowCurrentRound, keyed by the stage value, which must be a boxed int.
        int nowStage = (int)m["stage"];
        stage.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("UI/Stage" + nowStage.ToString());

    }

    void BossWarning(Message m)
    {
        UnityEngine.UI.Image BIC = BossIsComming.GetComponent<UnityEngine.UI.Image>();
        Sequence bossIsComming = DOTween.Sequence();
        // Six 0.5 s steps blink the warning between full and 0.2 alpha, then fade it out, 3 s in
        // all.
        bossIsComming
            .Append(BIC.material.DOColor(new Color(1, 1, 1, 1), 0.5f))
            .Append(BIC.material.DOColor(new Color(1, 1, 1, 0.2f), 0.5f))
            .Append(BIC.material.DOColor(new Color(1, 1, 1, 1), 0.5f))
            .Append(BIC.material.DOColor(new Color(1, 1, 1, 0.2f), 0.5f))
            .Append(BIC.material.DOColor(new Color(1, 1, 1, 1), 0.5f))
            .Append(BIC.material.DOColor(new Color(1, 1, 1, 0f), 0.5f));

        // Only messages that carry a message value slide the side panel in. A value of 1 or 2
        // picks one of two boss texts, and any other value keeps the text already shown. The panel
        // moves to x 660 over 1 s, stays there 6 s, then moves to x 1272 over 1 s.
        if (m["message"] != null)
        {
            if ((int)m["message"] == 1)
            {
                message.transform.FindChild("Text").GetComponent<Text>().text = Util.isChinese() ? StringCN.starCropBossQueen : StringEN.starCropBossQueen;
            }
            if ((int)m["message"] == 2)
            {
                message.transform.FindChild("Text").GetComponent<Text>().text = Util.isChinese() ? StringCN.starCropBossUltralisk : StringEN.starCropBossUltralisk;
            }
            Sequence messageShow = DOTween.Sequence();
            messageShow.Append(message.GetComponent<Image>().rectTransform.DOLocalMoveX(660, 1f))
                .AppendInterval(6)
                .Append(message.GetComponent<Image>().rectTransform.DOLocalMoveX(1272, 1f));
        }

    }
    #endregion

    #region  bulletview
    void RefreshAmmo(Message m)
    {
        int type = (int)m["type"];

        // A type of 1 shows the maximum-ammo label; every other type hides it.
        if (type == 1)
        {
            ammoMax.gameObject.SetActive(true);
        }
        else
        {
            ammoMax.gameObject.SetActive(false);
        }

        int currentAmmo = (int)m["currentAmmo"];
        ammoNum.text = currentAmmo.ToString();
    }

    void RefreshBomb(Message m)
    {
        int num = (int)m["num"];
        bombNum.text = num.ToString();
    }
    void GetHPSupply(Message m)
    {
        // Adds 200 and then caps the result at 100, so a starting value of 50 ends at 100.
        GunController.currentHP = GunController.currentHP + 200;
        if (GunController.currentHP > 100)
        {
            GunController.currentHP = 100;
        }

    }

    void RefreshHP(Message m)
    {

        // Only Hurt changes health here; for GetHP the handler just redraws from the current
        // static value. The shake check runs before the death check. From 120 with attack 30, the
        // result of 90 shakes. From 20 with attack 15, the result of 5 neither shakes nor kills.
        // Any result of 0 or below pauses the game, clamps health to 0 and sends ImDead.
        if (m.msgType == MsgType.Hurt)
        {
            GunController.currentHP = GunController.currentHP - (int)m["attack"];
            if (GunController.currentHP > 11)
            {
                mShake.send();
            }
            if (GunController.currentHP <= 0)
            {
                BattleManager.instance.PauseGame();
                GunController.currentHP = 0;
                mDeath.send();
            }
        }

        HPNum.text = GunController.currentHP.ToString();
        // Float division keeps the ratio fractional; with maxHP 1000 and 350 HP, the slider reads
        // 0.35.
        HPSlider.value = (float)GunController.currentHP / (float)maxHP;
    }

    void Reload(Message m)
    {
        // Tints the ammo count cyan and pulses the ammo icon. The sound comes from an AudioSource
        // that must sit on this same GameObject, because GetComponent returns null otherwise.
        RefreshColorAndScale(new Color(0, 1, 1));
        ammoNum.text = GunController.currentAmmo.ToString();
        ammoMax.color = Color.white;
        GetComponent<AudioSource>().Play();
    }

    void RefreshColorAndScale(Color color)
    {
        // Same 3x-then-1x pulse as the score, reusing the zoom fields.
        zoomin = ammoImg.rectTransform.DOScale(3f, 0.2f);
        zoomout = ammoImg.rectTransform.DOScale(1f, 0.3f);
        DOTween.Sequence().Append(zoomin).Append(zoomout);
        ammoNum.color = color;
    }
    #endregion

    #region    pauseGame

    void Pause(Message m)
    {

    }

    #endregion


    void FriendHurt(Message m)
    {
        // The warning fades in over 0.2 s, holds 0.5 s and fades out over 0.5 s.
        UnityEngine.UI.Image diShoot = dontShoot.GetComponent<UnityEngine.UI.Image>();

        Sequence friendHurt = DOTween.Sequence();

        friendHurt
            .Append(diShoot.material.DOColor(new Color(1, 1, 1, 1), 0.2f))
            .AppendInterval(0.5f)
            .Append(diShoot.material.DOColor(new Color(1, 1, 1, 0), 0.5f));
    }
    void BossHurt(Message m)
    {
        // The bar appears with the first bossBorn message. HP is cast to float, so a CHP of 750
        // out of 1000 gives 0.75 instead of integer 0.
        if (!this.bossHP.gameObject.activeSelf)
        {
            bossHP.gameObject.SetActive(true);
        }
        this.bossHP.value = (int)m["CHP"] / (float)(int)m["HP"];

    }

    void BossDead(Message m)
    {
        // Hides the boss bar; the next bossBorn message shows it again.
        if (bossHP.gameObject.activeSelf)
        {
            bossHP.gameObject.SetActive(false);
        }
    }

    void FriendDead(Message m)
    {
        UnityEngine.UI.Image fK = FriendKilled.GetComponent<UnityEngine.UI.Image>();

        Sequence friendHurt = DOTween.Sequence();

        // Waits 1 s first, then fades in over 0.2 s, holds 1 s and fades out over 0.5 s.
        friendHurt
            .AppendInterval(1f)
            .Append(fK.material.DOColor(new Color(1, 1, 1, 1), 0.2f))
            .AppendInterval(1f)
            .Append(fK.material.DOColor(new Color(1, 1, 1, 0), 0.5f));
    }

    void OnDestroy()
    {
        // The new MessageEvent objects equal the ones added in Start, because C# delegates compare
        // equal when they wrap the same method on the same instance.
        MessageCenter.instance.RemoveEvtListener(MsgType.RefreshScore, new MessageEvent(RefreshScore));
        MessageCenter.instance.RemoveEvtListener(MsgType.Shoot, new MessageEvent(RefreshFrontSight));
        MessageCenter.instance.RemoveEvtListener(MsgType.Shoot, new MessageEvent(RefreshAmmo));
        MessageCenter.instance.RemoveEvtListener(MsgType.Bomb, new MessageEvent(RefreshBomb));
        MessageCenter.instance.RemoveEvtListener(MsgType.Reload, new MessageEvent(Reload));

        MessageCenter.instance.RemoveEvtListener(MsgType.RefreshRound, new MessageEvent(ShowCurrentRound));
        MessageCenter.instance.RemoveEvtListener(MsgType.BossIsComming, new MessageEvent(BossWarning));

        MessageCenter.instance.RemoveEvtListener(MsgType.FriendGetInjured, new MessageEvent(FriendHurt));
        MessageCenter.instance.RemoveEvtListener(MsgType.FriendDead, new MessageEvent(FriendDead));

        MessageCenter.instance.RemoveEvtListener(MsgType.Pause, new MessageEvent(Pause));

        MessageCenter.instance.RemoveEvtListener(MsgType.GetHP, new MessageEvent(RefreshHP));

        MessageCenter.instance.RemoveEvtListener(MsgType.Hurt, new MessageEvent(RefreshHP));

        MessageCenter.instance.RemoveEvtListener(MsgType.ImDead, new MessageEvent(Dead));
        MessageCenter.instance.RemoveEvtListener(MsgType.bossBorn, new MessageEvent(BossHurt));
        MessageCenter.instance.RemoveEvtListener(MsgType.bossDead, new MessageEvent(BossDead));
        MessageCenter.instance.RemoveEvtListener(MsgType.runAway, new MessageEvent(RunAway));

        MessageCenter.instance.RemoveEvtListener(MsgType.QueenAndUltralisk, new MessageEvent(BossWarning));

        MessageCenter.instance.RemoveEvtListener(MsgType.refreshStage, new MessageEvent(RefreshStage));
    }


    void Dead(Message m)
    {
        // Hides the score image and shows the death panel with the run total. UpdateScore5 runs
        // before GetUserData is read, so the top-score line reflects whatever that update stored.
        scoreImage.gameObject.SetActive(false);
        IamDead.SetActive(true);
        myScore.text = currentScore.ToString();
        UserManager.UpdateScore5(currentScore);
        string awards = (Util.isChinese() ? "最高得分 : " : "Highest score :") + UserManager.GetUserData().bestScore5;
        IamDead.transform.FindChild("TopScore").GetComponent<Text>().text = awards;
    }

    void UIhasPause(GameObject go)
    {
        // Does nothing while the named child object is active, so the pause panel cannot open over
        // it.
        if (transform.FindChild("FuckIamDead").gameObject.activeSelf)
            return;
        btnPause.gameObject.SetActive(false);
        scoreImage.gameObject.SetActive(false);
        BattleManager.instance.PauseGame();
        hasPause.SetActive(true);
    }
    void Back(GameObject go)
    {
        // Swaps the pause panel for the leave confirmation.
        hasPause.SetActive(false);

        doYouWantBack.SetActive(true);
    }

    void ReallyBack(GameObject go)
    {
        // CancelInvoke drops a pending hpViewScale call. Time scale is set back to 1 and the run
        // score is saved before the scene changes.
        StopAllCoroutines();
        CancelInvoke();

        // The gun is found by object name; GameObject.Find returns null if no object has that
        // name.
        GameObject.Find("LightningBallGUN").GetComponent<GunController>().ResetGame();
        BulletManager.instance.Destroy();
        CarcaseManager.instance.Destroy();

        Time.timeScale = 1;
        UserManager.UpdateScore5(currentScore);
        Singleton<SceneController>.Instance.BackScene(false);
    }

    void Replay(GameObject go)
    {
        // Same cleanup as ReallyBack, then SceneController restarts the scene.
        StopAllCoroutines();
        CancelInvoke();
        GameObject.Find("LightningBallGUN").GetComponent<GunController>().ResetGame();
        BulletManager.instance.Destroy();
        CarcaseManager.instance.Destroy();
        Singleton<SceneController>.Instance.Replay();
    }


    void ReturnGame(GameObject go)
    {
        // Closes every overlay, brings back the pause button and score image, and sets
        // Time.timeScale to 1.
        IamDead.SetActive(false);

        hasPause.SetActive(false);
        doYouWantBack.SetActive(false);
        btnPause.gameObject.SetActive(true);
        scoreImage.gameObject.SetActive(true);
        Time.timeScale = 1;
    }

    void RunAway(Message m)
    {
        // Uses the same slide-in panel as BossWarning with fixed text: in to x 660 over 1 s, a 6 s
        // hold, then out to x 1272.
        message.transform.FindChild("Text").GetComponent<Text>().text = Util.isChinese() ? StringCN.starCropBossRun : StringEN.starCropBossRun;

        Sequence messageShow = DOTween.Sequence();
        messageShow.Append(message.GetComponent<Image>().rectTransform.DOLocalMoveX(660, 1f))
            .AppendInterval(6)
            .Append(message.GetComponent<Image>().rectTransform.DOLocalMoveX(1272, 1f));
    }
}
