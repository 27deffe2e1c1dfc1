using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


/// <summary>
/// Two hit paths live side by side here: ShootFruit with CreateData, Lianji, AddScore and
/// PlayEffect work on data.type, and ShootFruitNew with CreateDataNew or CreateBottleDataNew,
/// LianjiNew, AddScoreNew and PlayEffectNew work on newFruitType and newBottleType.
/// </summary>
public class FruitController : MonoBehaviour
{
		/// <summary>
		/// Start sets this to false before the first Init, whatever was assigned in the Inspector.
		/// When true, InitLevelFruit halves needScore on every level but 0, and InitLevelBottle
		/// halves it on bottle levels 1, 2, 3, 6, 8 and 9.
		/// </summary>
		public bool isTest;
		/// <summary>
		/// Selects the variant. Fruit uses newFruitType, CreateDataNew and InitLevelFruit. Bottle
		/// uses newBottleType, CreateBottleDataNew, InitLevelBottle and the shot limit. Each
		/// variant saves its score through its own UserManager method.
		/// </summary>
		public enum GameFrom
		{
                fruit,
                bottle
		}
		/// <summary>
		/// Static, so the chosen variant is shared by every instance and keeps its value across
		/// scene loads. It defaults to bottle. Start, Init and the hit handlers read it, so it must
		/// be set before this component's Start runs.
		/// </summary>
		public static GameFrom gameFrom = GameFrom.bottle;

		/// <summary>
		/// normal means no level is running, which covers the default value, the level screen and
		/// any level end. start is active play, and frozen is the five-second freeze. Update only
		/// advances clocks and spawns in start, and a scheduled spawn callback only places its item
		/// in start.
		/// </summary>
		public enum Status
		{
				normal,
				start,
				frozen
		}
		/// <summary>
		/// Picks how EndGame finishes a level: timeEnd hands off to NewEnd or NewEndBottle, odevEnd
		/// shows game over at once, and poisonEnd and gasEnd show it after one second.
		/// </summary>
		public enum EndGameType
		{
				timeEnd,
				odevEnd,
				poisonEnd,
				gasEnd
		}

		public FruitEntercontroller enterController;
		public Transform fruitParent;
		public CameraEffect cameraEffect;
		public FruitUIController uiController;
		public FruitAudio fAudio;
		public GameObject BL_View_Prefab;
		public FruitFireController fireController;

		/// <summary>
		/// Shots currently loaded, shown before the slash in the shot counter. Init sets it to 8,
		/// Fire lowers it by one without going below 0, and ReloadBottleZidan adds to it.
		/// </summary>
		public int beforeCount = 8;
		/// <summary>
		/// Shots in the current chain. BeginShoot adds one per shot and the combo code resets it to
		/// 1, so the combo shown is always fireCount - 1.
		/// </summary>
		int fireCount;
		/// <summary>
		/// Hits in the current chain. After each hit the combo code compares it with fireCount to
		/// find out whether a shot since the previous hit missed.
		/// </summary>
		int shootInCount;

    /// <summary>
    /// Background music is scheduled first but only plays after its 0.5 s wait. The Bluetooth
    /// handler is registered before Init(true) builds the first level, so it is in place before any
    /// level can start.
    /// </summary>
    void Start()
    {
			  isTest = false;
        PlayBGMusic();
        // The callback passes a flag, and only true spends a jieduji, through the same UseJieduji
        // path as the editor J key.
        BluetothHelp.instance.antitanAction = delegate (bool isShoot) {
            if (isShoot) {
                UseJieduji();
            }
        };
				Init(true);
    }

    #region 游戏开始创建背景音乐

    /// <summary>
    /// The music choice waits 0.5 s inside a Wait coroutine, so a StopAllCoroutines call within
    /// that half second would cancel it. Fruit and bottle play different tracks.
    /// </summary>
    void PlayBGMusic() {
        StartCoroutine(Wait(0.5f, delegate ()
        {
            if (gameFrom == GameFrom.fruit)
            {
                fAudio.PlayFruitBg();
            }
            else
            {
                fAudio.PlayPingziBg();
            }
        }));
    }

    #endregion

    /// <summary>
    /// Resets every per-level counter, flag and timer, then builds the level for the current
    /// variant. With replay true it also clears mScore, currentLevel and jiedujiCount. NextLevel
    /// passes false, so the running score and the jieduji stock carry into the next level, while
    /// hudunCount is cleared on every call.
    /// </summary>
    void Init(bool replay)
    {
				updateUISecond = 0;
				mCreatingSecond = 0;
				// For levels 0 to 9 both values are replaced before use: the level setup below
				// assigns time, and InitSpeed recomputes speed on every playing frame.
				speed = 1f;
				time = 40;
				timePassed = 0;
				playSecond = 0;
				levelSecond = 0;
				awardScore = 0;
				awardScoreCount = 0;
				fireCount = 0;
				shootInCount = 0;
				isFruitExplore = false;
				isDoubleScore = false;
				hudunCount = 0;
				hudunShowCount = 0;
                jiedujiShowCount = 0;
                siyecaoShowCount = 0;
                naozhongShowCount = 0;
				fireLimit = 0;
				needScore = 0;
				needLianji = 0;
                needJizhong = 0;
                needNiunai = 0;
				// Reset here because a level end's StopAllCoroutines cancels the five-second
				// coroutine that would otherwise clear it, and being static the flag would outlive
				// the level.
				stopShooting = false;
				maxLianji = 0;
				totalFireCount = 0;
				jizhongCount = 0;
                jizhongNiunaiping = 0;
                preScore = 0;
                // Keeps the fire controller's loaded count in step with beforeCount, which is set
                // back to 8 below.
                fireController.SetLoadedZidan(8);

                hasBeanShootHudun = false;
                hasBeanShootJieduji = false;
                hasBeanShootShizhong = false;
                beforeCount = 8;
                lastCount = 0;
                // Starting the combo clock now means the first hit of a level is measured against
                // level setup for the 3 s chain timeout in LianjiNew.
                preTime = System.DateTime.Now;

        if (replay)
        {
            mScore = 0;
            currentLevel = 0;
            jiedujiCount = 0;
        }

        if (gameFrom == GameFrom.fruit)
        {
            fAudio.RestartBg();
        }
        else
        {
            fAudio.RestartBg();
        }

        // Cleared so the first InitSpeed of the new level does not inherit the last batch delay of
        // the previous one.
        addSendTime = 0;
        
        UpdateHudunUI();
        UpdateJiedujiUI();
        // Level setup must run before initAddTime is computed, since it is what assigns this
        // level's time.
        if (gameFrom == GameFrom.fruit)
        {
            InitLevelFruit();
            UpdateZidanUI("8/∞");
   
        }
        else
        {
            InitLevelBottle();
        }
        

        // Shifts the spawn schedule so shorter levels start at a later tier. A 40 s level gives 60
        // - 40 = 20, so InitSpeed starts at tier 3 instead of 0, while a 60 s level starts at 0. A
        // time of -1 is treated as having no limit, here and in Update.
        if (time != -1)
        {
            initAddTime = 60 - time;
        }
        else
        {
            initAddTime = 0;
        }
   
    }

    /// <summary>
    /// Opens the Bluetooth panel when none is open and BluetothHelp reports no connection; the
    /// panel is destroyed through connectSucceeAction once a connection succeeds. Unity's null
    /// check is true for a destroyed object, so the panel can be opened again later.
    /// </summary>
    private void CheckBlueTooth() {
        if (_blView == null && ! BluetothHelp._instance.IsCoonect ) {
            _blView = Instantiate(Resources.Load("Prefabs/BL_View_prefab")) as GameObject;
            BluetViewControl _control = _blView.transform.FindChild("BL_View").GetComponent<BluetViewControl>();
            _control.BL_ViewLoadData();
            _control.connectSucceeAction = delegate () {
                Destroy(_blView);
            };
        }
    }

    GameObject _blView;
    /// <summary>
    /// Seconds since the last Bluetooth check. It runs in every status, not just during play.
    /// </summary>
    float blueSecond = 0;
    /// <summary>
    /// Input and the Bluetooth check run every frame in any status; everything else only runs while
    /// mStatus is start.
    /// </summary>
    void Update()
    {

        // In the editor, J triggers the same UseJieduji path as the Bluetooth callback.
        if (Application.isEditor) {
            if (Input.GetKeyDown(KeyCode.J)) {
                UseJieduji();
            }
        }

        // The null check keeps repeated Escape presses from stacking panels. Once the panel object
        // is destroyed, Unity treats the reference as null and Escape can open a new one.
        if (Input.GetKeyDown(KeyCode.Escape) && exitPanel == null) {
            exitPanel = GameObject.Instantiate(Resources.Load("Prefabs/ExitGamePanel")) as GameObject;
        }

        blueSecond += Time.deltaTime;
        if (blueSecond >= 3) {
            blueSecond = 0;
            CheckBlueTooth();
        }
        // Outside start nothing below runs: the level clock, the spawn timer and the display timer
        // all stand still while frozen and after the level ends.
        if (mStatus == Status.start)
        {
            timePassed += Time.deltaTime;
            mCreatingSecond += Time.deltaTime;
			updateUISecond += Time.deltaTime;
			playSecond += Time.deltaTime;
			levelSecond += Time.deltaTime;
        // With time -1 the level never ends on time. Ending sets mStatus to normal, so this branch
        // fires once per level.
        if (timePassed >= time && time != -1)
        {
            //游戏结束
            EndGame(EndGameType.timeEnd, null);
        }
        else
        {
            // Recomputed every frame because the result depends on timePassed and on the
            // addSendTime left by the previous CreateFruitNew call.
            InitSpeed();
            if (mCreatingSecond > speed)
            {
                mCreatingSecond = 0;
                // During the three-second explosion pause the timer still resets, so a batch due
                // in that window is skipped rather than postponed.
                if (! isFruitExplore)
                {
                    CreateFruitNew();
                }
            }

            // The remaining-time display refreshes about once a second instead of every frame.
            if (updateUISecond > 1)
            {
                updateUISecond = 0;
                if (time != -1)
                {
                    uiController.uiPanel.SetTime(time - timePassed, true);
                }
            }
        }
    }
    }
    /// <summary>
    /// Spawn tier from 0 to 7, picked by InitSpeed from elapsed time. It is separate from
    /// currentLevel, which picks the item mix.
    /// </summary>
    int currentCreateLevel = 0;
    /// <summary>
    /// Sets speed, the seconds between spawn batches, from currentSecond = initAddTime +
    /// timePassed. Up to 10 s it is 1.5 + 1.5, up to 20 s it is 1 + 1.5, and after that 1 + 1,
    /// always plus addSendTime. Example: 12 s in with addSendTime 2.1 gives tier 2 and 1 + 2.1 +
    /// 1.5 = 4.6 s.
    /// </summary>
    void InitSpeed() {
        float currentSecond = initAddTime + timePassed;
        float addSpeed = 1.5f;
        if (currentSecond <= 5)
        {
            speed = 1.5f;
            currentCreateLevel = 0;
        }
        else if (currentSecond <= 10)
        {
            currentCreateLevel = 1;
            speed = 1.5f;
        }
        else if (currentSecond <= 15)
        {
            currentCreateLevel = 2;
            speed = 1;
        }
        else if (currentSecond <= 20) {
            currentCreateLevel = 3;
            speed = 1;
        }
        else if (currentSecond <= 30) {
            currentCreateLevel = 4;
            speed = 1;
            addSpeed = 1;
        }
        else if (currentSecond <= 40) {
            currentCreateLevel = 5;
            speed = 1;
            addSpeed = 1;
        }
        else if (currentSecond <= 50) {
            currentCreateLevel = 6;
            speed = 1;
            addSpeed = 1;
        }
        else {
            currentCreateLevel = 7;
            speed = 1;
            addSpeed = 1;
        }
        speed += addSendTime + addSpeed;
    }

    /// <summary>
    /// Creates one pair of items from the data.type tables. The first goes out at once on entry
    /// type 0 or 1, and the second goes on the other type after a random 0 to 1.2 s, but only if
    /// play is still in start by then. Both data objects are rolled up front.
    /// </summary>
    void CreateFruit()
    {
        int type = UnityEngine.Random.Range(0, 2);
        FruitData data;
        FruitData data2;
        if (gameFrom == GameFrom.fruit)
        {
            data = CreateData();
            data2 = CreateData();
        }
        else
        {
            data = CreateBottleData();
            data2 = CreateBottleData();
        }
        enterController.CreateEnterObject(data, type);
        StartCoroutine(Wait(UnityEngine.Random.Range(0f, 1.2f), delegate ()
        {
            if (mStatus == Status.start)
            {
                enterController.CreateEnterObject(data2, 1 - type);
            }
        }));
    }

    /// <summary>
    /// 水果普通概率
    /// </summary>
    /// <returns></returns>
    int GetNormalDataRandom() {
        // Chance out of 100 of the plain item in CreateData and CreateBottleData. It is 77 minus
        // awardScoreCount, the number of levels passed, and never below 57. The rarer outcomes sit
        // above it in fixed-width bands, so the last band grows as this value shrinks.
        int returnValue = 77 - awardScoreCount;
        returnValue = Mathf.Max(57, returnValue);
        return returnValue;
    }
    /// <summary>
    /// Rolls 0 to 99 against bands starting at GetNormalDataRandom(). With value 77: 0–76 give type
    /// 0 worth 100, 77–81 type 1, 82–84 type 2 worth 800, 85–89 type 3 worth 100, and 90–99 type 4.
    /// At the floor of 57, type 4 takes 70–99, which is 30 percent of rolls.
    /// </summary>
    FruitData CreateData()
    {
        FruitData data = new FruitData();
        int random = UnityEngine.Random.Range(0, 100);
        int value = GetNormalDataRandom();
        if (random < value)
        {
            data.type = 0;
            data.score = 100;
        }
        else if (random < value + 5)
        {
            data.type = 1;
            data.score = 0;
        }
        else if (random < value + 8)
        {
            data.type = 2;
            data.score = 800;
        }
        else if (random < value + 13)
        {
            data.type = 3;
            data.score = 100;
        }
        else
        {
            data.type = 4;
            data.score = 0;
        }
        return data;
    }

    /// <summary>
    /// Same bands as CreateData, with bottle types 5, 6, 7 and 8 in place of 0, 1, 3 and 4. Type 2,
    /// worth 800, is shared by both tables.
    /// </summary>
    FruitData CreateBottleData()
    {
        FruitData data = new FruitData();
        int random = UnityEngine.Random.Range(0, 100);
        int value = GetNormalDataRandom();
        if (random < value)
        {
            data.type = 5;
            data.score = 100;
        }
        else if (random < value + 5)
        {
            data.type = 6;
            data.score = 0;
        }
        else if (random < value + 8)
        {
            data.type = 2;
            data.score = 800;
        }
        else if (random < value + 13)
        {
            data.type = 7;
            data.score = 100;
        }
        else
        {
            data.type = 8;
            data.score = 0;
        }
        return data;
    }

    /// <summary>
    /// Counts a shot into the current chain before its hit, if any, is handled, so the combo code
    /// can compare fireCount with the number of hits.
    /// </summary>
    public void BeginShoot()
    {
        fireCount++;
        uiController.PlayFireAnimation();
    }

    /// <summary>
    /// Handles a hit on a data.type item, and ignores items already marked hit. The score uses
    /// fireCount after Lianji, which may have reset it to 1. The first shot of a chain scores the
    /// base value, and later ones score base × (fireCount - 1), capped at 300. For a 100-point item
    /// that gives 100, 100, 200, 300, 300 for fireCount 1 to 5.
    /// </summary>
    public void ShootFruit(FruitScript fruit)
    {
        FruitData data = fruit.GetData();
        if (! fruit.hasBeenShoot)
        {
            fruit.BeanShooted();
            PlayBeanShootAudio(fruit);
            //计算连击
            Lianji(fruit);
            //双倍积分1
            int doublescore = data.score * (fireCount - 1);
            doublescore = Mathf.Min(doublescore, 300);

            // Types 1 and 6 only freeze and type 2 scores its flat 800. Types 3 and 7 score and
            // add time, and types 4 and 8 end the level by gas.
            switch (data.type)
            {
                case 0:
                    AddScore(fireCount == 1 ? data.score : doublescore, fruit);
                    break;
                case 1:
                    PlayEffect(fruit);
                    break;
                case 2: //特殊图片
                    AddScore(data.score, fruit);
                    PlayEffect(fruit);
                    break;
                case 3:
                    AddScore(fireCount == 1 ? data.score : doublescore, fruit);
                    // Random.Range with int bounds excludes the upper bound, so 5 to 9 seconds are
                    // added.
                    int addTime = UnityEngine.Random.Range(5, 10);
                    AddTime(addTime);
                    uiController.uiPanel.AddTime(addTime);
                    PlayEffect(fruit);
                    break;
                case 4:
                    // EndGame runs before the effect, so the explosion sound and shake still play
                    // while the one-second game-over delay is pending.
                    EndGame(EndGameType.gasEnd, null);
                    PlayEffect(fruit);
                    break;
                case 5:
                    AddScore(fireCount == 1 ? data.score : doublescore, fruit);
                    break;
                case 6:
                    PlayEffect(fruit);
                    break;
                case 7:
                    AddScore(fireCount == 1 ? data.score : doublescore, fruit);
                    int addTime2 = UnityEngine.Random.Range(5, 10);
                    AddTime(addTime2);
                    uiController.uiPanel.AddTime(addTime2);
                    PlayEffect(fruit);
                    break;
                case 8:
                    EndGame(EndGameType.gasEnd, null);
                    PlayEffect(fruit);
                    break;
                case 9:
                case 10:
                    //爆破类型
                    for (int index = 0; index < fruitParent.childCount; index++)
                    {
                        // Types 9 and 10 sweep every item under fruitParent that is not yet hit
                        // and is not type 4 or 8. Each one is marked hit, counted in the combo and
                        // scored with the sweeping item's score. The triggering item was already
                        // marked hit above, so the sweep skips it.
                        FruitScript script = fruitParent.GetChild(index).gameObject.GetComponent<FruitScript>();
                        if (! script.hasBeenShoot && script.GetData().type != 4 && script.GetData().type != 8)
                        {
                            script.BeanShooted();
                            Lianji(script);
                            //双倍积分2
                            doublescore = data.score * (fireCount - 1);
                            doublescore = Mathf.Min(doublescore, 300);
                            AddScore(fireCount == 1 ? data.score : doublescore, script);
                        }
                    }
                    PlayEffect(fruit);
                    break;
            }
        }
    }

    /// <summary>
    /// Combo rule for data.type items, where types 4 and 8 do not count. Each counted hit raises
    /// shootInCount. If shootInCount is still below fireCount, a shot since the last hit missed and
    /// both counts reset to 1. Otherwise a combo of at least 1 is shown. Example: shots 1 to 3 all
    /// hit and show no combo, then 1, then 2. If shot 4 misses, the hit from shot 5 finds
    /// shootInCount 4 below fireCount 5 and resets.
    /// </summary>
    void Lianji(FruitScript fruit)
	{
		FruitData data = fruit.GetData();
					if (data.type != 4 && data.type != 8) {
								shootInCount ++;
								if (shootInCount < fireCount) {
										shootInCount = 1;
										fireCount = 1;
								} else {
										if (fireCount -1>=1) {
												Debug.Log(fireCount-1+"连击");
												uiController.uiPanel.SetCombo (fireCount - 1);
										}
										shootInCount = fireCount;
								}
						}
	}

    /// <summary>
    /// Picks the hit sound per data.type. Type 2 has its own sound, fruit types and 9 play the
    /// juice sound, and bottle types and 10 play the bottle sound unless the item is Bottle_Cola01.
    /// Type 8 plays nothing here.
    /// </summary>
    void PlayBeanShootAudio(FruitScript fruit)
    {
        FruitData data = fruit.GetData();
        switch (data.type)
        {
            case 2:
                fAudio.PlaySpecial();
                break;
            case 0:
            case 1:
            case 3:
            case 4:
            case 9:
                fAudio.PlayJuice();
                break;
            case 5:
            case 6:
            case 7:
            case 10:
                if (fruit.GetName() == FruitEntercontroller.FruitName.Bottle_Cola01) {
                    fAudio.PlayYilaguan();
                } else {
                    fAudio.PlayBottle();
                }
                break;
        }
    }

    /// <summary>
    /// Adds to mScore, which is clamped at 0, and to awardScore, this level's earnings, which is
    /// not clamped here. The sound plays even for 0, but the popup and score text only change for a
    /// nonzero score.
    /// </summary>
    void AddScore(int score, FruitScript fruit)
    {
        mScore += score;
        mScore = Mathf.Max(0, mScore);
        awardScore += score;
        if (fruit.GetData().type == 2)
        {
            fAudio.PlayAddSpecialScore();
        }
        else
        {
            fAudio.PlayAddScore();
           
        }
        // Type 2 gets the special popup and every other type the plain one.
        if(score != 0)
        {
            if (fruit.GetData().type == 2)
            {
                uiController.uiPanel.AddSpecialScore(score);
            }
            else
            {
                uiController.uiPanel.AddScore(score);
            }
            
            uiController.uiPanel.SetScore(mScore);
        }
    }

    /// <summary>
    /// Raises the level limit instead of rolling back timePassed, so the remaining time, time -
    /// timePassed, grows by addTime. initAddTime is not recomputed, so the spawn tier is
    /// unaffected.
    /// </summary>
    void AddTime(int addTime)
    {
        time += addTime;
        uiController.uiPanel.SetTime(time - timePassed, true);
    }

    public void DropFruit(FruitScript fruit)
    {
    }

    /// <summary>
    /// Returns needScore. The end checks compare awardScore with it, and the level panel shows
    /// mScore plus it as the target.
    /// </summary>
    public int GetAddTimeScore()
    {
        return needScore;
    }

    /// <summary>
    /// Ignored once mStatus is normal, so a second trigger in the same level does nothing.
    /// </summary>
    void EndGame(EndGameType type, FruitScript dropFruit)
    {
        if (mStatus == Status.normal) {
            return;
        }
        switch (type)
        {
            case EndGameType.timeEnd:
                if (gameFrom == GameFrom.fruit) {
                    NewEnd();
                } else {
                    NewEndBottle(false);
                }
                break;
            case EndGameType.odevEnd:
                // StopAllCoroutines cancels every pending Wait on this object. That includes
                // scheduled spawns, the freeze timer, and the double-score or no-shoot timers.
                StopAllCoroutines();
                mStatus = Status.normal;
				UpdateScore();
				uiController.SetUIStatus(FruitUIController.UIStatus.gameOver);
                ClearAllFruits();
                break;
            case EndGameType.poisonEnd:
            case EndGameType.gasEnd:
                mStatus = Status.normal;
                StopAllCoroutines();
				UpdateScore();
				// The one-second game-over delay is started after StopAllCoroutines, so that call
				// does not cancel it.
				StartCoroutine(Wait(1f, delegate
				{
					uiController.SetUIStatus(FruitUIController.UIStatus.gameOver);
				}));
				ClearAllFruits();
                break;
        }
    }

    /// <summary>
    /// Saves mScore through UserManager, with a separate method for each variant.
    /// </summary>
    void UpdateScore() {
        if (gameFrom == GameFrom.fruit) {
            UserManager.UpdateScore1(mScore);
        } else {
            UserManager.UpdateScore4(mScore);
        }
    }

    /// <summary>
    /// Effects for data.type items. Types 1 and 6 freeze, 3 and 7 play the extra-time camera effect
    /// and sound, and 4 and 8 play the explosion with a panel shake. Types 2, 9 and 10 add nothing
    /// here.
    /// </summary>
    void PlayEffect(FruitScript fruit)
    {
        if (fruit.GetData().type == 1)
        {
            Frozen();
        }
        else if (fruit.GetData().type == 2)
        {
            
        }
        else if (fruit.GetData().type == 3)
        {
            cameraEffect.PlayCameraTime();
            fAudio.PlayAddTime();
            
        }
        else if (fruit.GetData().type == 4)
        {
            //爆炸
            fAudio.PlayExplore();
            uiController.uiPanel.Shake();
            cameraEffect.PlayCameraExplore();
        }
        else if (fruit.GetData().type == 6)
        {
            Frozen();
        }
        else if (fruit.GetData().type == 7)
        {
            cameraEffect.PlayCameraTime();
            fAudio.PlayAddTime();
        }
        else if (fruit.GetData().type == 8)
        {
            //爆炸
            fAudio.PlayExplore();
            uiController.uiPanel.Shake();
            cameraEffect.PlayCameraExplore();
        }
        else if (fruit.GetData().type == 9)
        {
        }
        else if (fruit.GetData().type == 10)
        {
        }
    }

    /// <summary>
    /// Freezes for five seconds. Status becomes frozen, so Update stops the clocks and spawning,
    /// and every current item is frozen. One pending unfreeze coroutine is kept in frozenWait. A
    /// second freeze stops the old timer first, so the freeze lasts five seconds from the latest
    /// trigger instead of ending early.
    /// </summary>
    void Frozen()
    {
        fAudio.PlayFozen();
        cameraEffect.PlayCameraFrozen();
        mStatus = Status.frozen;
		uiController.ShowIceImage (true);
		CheckFrozenAdd ();
        for (int index = 0; index < fruitParent.childCount; index++)
        {
            fruitParent.GetChild(index).gameObject.GetComponent<FruitScript>().SetFrozen(true);
        }
        if (frozenWait != null)
        {
            StopCoroutine(frozenWait);
        }
        // When the timer fires it unfreezes the items present at that moment and returns status to
        // start. If the level ended in the meantime, StopAllCoroutines has already cancelled it.
        frozenWait = Wait(5, delegate()
        {
            for (int index = 0; index < fruitParent.childCount; index++)
            {
                fruitParent.GetChild(index).gameObject.GetComponent<FruitScript>().SetFrozen(false);
            }
            mStatus = Status.start;
					uiController.ShowIceImage (false);
        });
        StartCoroutine(frozenWait);
    }

    /// <summary>
    /// Restores a time scale of 1 before leaving, so a scale changed elsewhere does not carry into
    /// the next scene. Then it removes the items and asks SceneController to go back.
    /// </summary>
    public void Back()
    {
			Time.timeScale = 1;
        ClearAllFruits();
        Singleton<SceneController>.Instance.BackScene(false);
    }

		/// <summary>
		/// Saves the score before showing the pause-exit screen.
		/// </summary>
		public void PauseBack()
		{
        UpdateScore();
        uiController.SetUIStatus(FruitUIController.UIStatus.pauseExit);
		}

    public void Replay()
    {
        Singleton<SceneController>.Instance.Replay();
    }

    /// <summary>
    /// Pauses the music and switches the UI. mStatus is not changed here.
    /// </summary>
    public void PauseGame()
    {
        fAudio.PauseBg();
        uiController.SetUIStatus(FruitUIController.UIStatus.pause);
    }

    public void ContinueGame()
    {
        fAudio.RestartBg();
        uiController.SetUIStatus(FruitUIController.UIStatus.normal);
    }

    /// <summary>
    /// Unity's Destroy is deferred to the end of the frame, so childCount does not shrink during
    /// the loop and every child is visited. The items stay present for the rest of this frame.
    /// </summary>
    void ClearAllFruits()
    {
        for (int index = 0; index < fruitParent.childCount; index++)
        {
            Destroy(fruitParent.GetChild(index).gameObject);
        }
    }

    /// <summary>
    /// Runs action after the given seconds of scaled game time. Every coroutine this class starts
    /// is a Wait, so one StopAllCoroutines call cancels spawns, effect timers and delayed ends
    /// together.
    /// </summary>
    IEnumerator Wait(float second, Action action)
    {
        yield return new WaitForSeconds(second);
        action();
    }

    public int GetScore() { return mScore; }

    public Status GetStatus()
    {
        return mStatus;
    }

		void CheckFrozenAdd()
		{
		}

    /// <summary>
    /// Seconds since the remaining-time display was last refreshed.
    /// </summary>
    private float updateUISecond;
	/// <summary>
	/// Seconds since the last spawn batch, compared against speed.
	/// </summary>
	private float mCreatingSecond;
    /// <summary>
    /// Set to start only by the level start callbacks and by the end of a freeze, and set to normal
    /// by every level end.
    /// </summary>
    private Status mStatus;
    /// <summary>
    /// Running score across levels. It is clamped at 0 on every change, kept by NextLevel and
    /// cleared only by Init(true).
    /// </summary>
    private int mScore;
	/// <summary>
	/// Seconds between spawn batches, recomputed by InitSpeed.
	/// </summary>
	private float speed;
	/// <summary>
	/// Level limit in seconds. The level setup sets it, AddTime raises it, and the checks treat -1
	/// as no limit.
	/// </summary>
	private float time;
	/// <summary>
	/// Seconds of play in this level; it only advances in start.
	/// </summary>
	private float timePassed;
    private float playSecond;
    private float levelSecond;
	/// <summary>
	/// Score earned in this level, used by the pass checks. AddScoreNew clamps it at 0, and Init
	/// resets it for every level.
	/// </summary>
	private int awardScore;
	/// <summary>
	/// Levels passed through NewEnd or bottle levels 0 and 1. It lowers the plain-item chance in
	/// GetNormalDataRandom.
	/// </summary>
	private int awardScoreCount;
    /// <summary>
    /// True for three seconds after a fruit explosion; Update skips spawning while it is set.
    /// </summary>
    private bool isFruitExplore;
    /// <summary>
    /// While true, AddScoreNew doubles positive scores.
    /// </summary>
    private bool isDoubleScore;
    /// <summary>
    /// Charges that each absorb one fruit type 4 hit. Each type 8 hit adds three, and every Init
    /// clears them.
    /// </summary>
    private int hudunCount;
    /// <summary>
    /// Jieduji stock. It survives NextLevel and is cleared only by Init(true).
    /// </summary>
    private int jiedujiCount;
    /// <summary>
    /// Game level from 0 to 9. It selects the targets and item tables, and NextLevel raises it.
    /// </summary>
    private int currentLevel;
    /// <summary>
    /// Score this level must earn. Bottle levels 4 and 5 leave it at the 0 that Init gives it.
    /// </summary>
    private int needScore;
    /// <summary>
    /// How many scheduled specials CreateDataNew has injected this level, whatever their type. It
    /// also marks which showIndex entry is next.
    /// </summary>
    private int hudunShowCount;
    private int jiedujiShowCount;
    private int siyecaoShowCount;
    private int naozhongShowCount;
    /// <summary>
    /// Shots allowed this level. A value of 0 means unlimited and switches Fire and the display to
    /// the ∞ form.
    /// </summary>
    private int fireLimit;
    private int needLianji;
    private int needJizhong;
    private int needNiunai;
    /// <summary>
    /// Longest combo this level, recorded by LianjiNew and compared with needLianji.
    /// </summary>
    private int maxLianji;
    /// <summary>
    /// Shots fired this level, counted by Fire and compared with fireLimit.
    /// </summary>
    private int totalFireCount;
    /// <summary>
    /// Bottle hits on types 0–3, 6 and 7 this level, compared with needJizhong.
    /// </summary>
    private int jizhongCount;
    /// <summary>
    /// Bottle type 3 hits this level. Level 4 needs five of them.
    /// </summary>
    private int jizhongNiunaiping;
    /// <summary>
    /// Seconds that InitSpeed adds to timePassed so the spawn tier reflects the level's length.
    /// </summary>
    private float initAddTime;
    /// <summary>
    /// Once one of these flags is set, CreateDataNew turns any later type 8, 9 or 11 item,
    /// respectively, into a plain type 0 worth 10.
    /// </summary>
    private bool hasBeanShootHudun;
    private bool hasBeanShootJieduji;
    private bool hasBeanShootShizhong;
    /// <summary>
    /// Public and static, so it is shared across instances and outlives a scene load until Init
    /// resets it.
    /// </summary>
    public static bool stopShooting;

    /// <summary>
    /// The running unfreeze coroutine, kept so a new freeze can stop it.
    /// </summary>
    private IEnumerator frozenWait;
    #region 新属性

    /// <summary>
    /// Schedules one batch: leftCount items on entry points 0–2 and rightCount on 3–5, with counts
    /// chosen by the spawn tier. A frequent side spaces its items 0.7 s apart and other sides 0.01
    /// s, and the right side starts after a random 0 to 1.2 s. addSendTime is set to about how long
    /// the frequent sides take, less 0.2 s from tier 5, so the next InitSpeed waits that much
    /// longer.
    /// </summary>
    void CreateFruitNew()
    {
        bool isFrequency = false;
        bool isFrequency2 = false;
        int leftCount = 0;
        int rightCount = 0;
        // Random.Range with int bounds excludes the upper bound, so Range(2, 4) gives 2 or 3 and
        // Range(3, 6) gives 3 to 5.
        if (currentCreateLevel == 0)
        {
            leftCount = 1;
            rightCount = 1;
        }
        else if (currentCreateLevel == 1)
        {
            isFrequency = true;
            leftCount = UnityEngine.Random.Range(2, 4);
            isFrequency2 = true;
            rightCount = UnityEngine.Random.Range(1, 3);
        }
        else if (currentCreateLevel == 2)
        {
            isFrequency = false;
            leftCount = UnityEngine.Random.Range(2, 4);
            isFrequency2 = true;
            rightCount = UnityEngine.Random.Range(2, 4);
        }
        else if (currentCreateLevel == 3)
        {
            isFrequency = true;
            leftCount = UnityEngine.Random.Range(2, 4);
            isFrequency2 = false;
            rightCount = UnityEngine.Random.Range(3, 6);
        }
        else if (currentCreateLevel == 4) {
            isFrequency = true;
            leftCount = UnityEngine.Random.Range(3, 6);
            isFrequency2 = false;
            rightCount = UnityEngine.Random.Range(2, 4);
        }
        else if (currentCreateLevel == 5) {
            isFrequency = UnityEngine.Random.Range(0,2) == 0;
            isFrequency = false;
            leftCount = UnityEngine.Random.Range(3, 6);
            isFrequency2 = UnityEngine.Random.Range(0, 2) == 0;
            isFrequency2 = true;
            rightCount = UnityEngine.Random.Range(3, 6);
        }
        else if (currentCreateLevel == 6) {
            isFrequency = true;
            leftCount = UnityEngine.Random.Range(3, 6);
            isFrequency2 = false;
            rightCount = UnityEngine.Random.Range(3, 6);
        }
        else if (currentCreateLevel == 7) {
            isFrequency = UnityEngine.Random.Range(0, 2) == 0;
            isFrequency = false;
            leftCount = UnityEngine.Random.Range(2, 5);
            isFrequency2 = true;
            rightCount = UnityEngine.Random.Range(2, 4);
        }

         if (isFrequency)
        {
            addSendTime = leftCount * 0.7f; 
        }
        else
        {
            addSendTime = 0;
        }
        // Item data is rolled now, at scheduling time, while each placement waits its turn. A
        // placement whose turn comes after status has left start is dropped.
        for (int index = 0; index < leftCount; index++)
        {
            FruitData data;
            if (gameFrom == GameFrom.fruit)
            {
                data = CreateDataNew();
            }
            else
            {
                data = CreateBottleDataNew();
            }
            float secondTime;
            if (isFrequency)
            {
                secondTime = 0.7f;
            }
            else
            {
                secondTime = 0.01f;
            }
            // data is declared inside the loop, so each delegate captures its own item rather than
            // the last one rolled.
            StartCoroutine(Wait(secondTime * index, delegate () {
                if (mStatus == Status.start)
                {
                    enterController.CreateEnterObjectNew(data, UnityEngine.Random.Range(0, 3));
                }
            }));
        }

        // One random offset shared by the whole right side, applied before the per-item spacing.
        float firstSpacingTime = UnityEngine.Random.Range(0.0f, 1.2f);
        if (isFrequency2)
        {
            // Example at tier 1: three left items make 3 × 0.7 = 2.1 s. Two right items with a
            // first spacing of 0.5 s make 0.5 + 1.4 = 1.9 s, so addSendTime stays 2.1 and the next
            // speed is 1.5 + 2.1 + 1.5 = 5.1 s.
            addSendTime = Mathf.Max(addSendTime, firstSpacingTime + rightCount * 0.7f);
        }
        // From tier 5 on, the next wait is shortened by 0.2 s.
        if (currentCreateLevel >= 5) {
            addSendTime -= 0.2f;
        }
        for (int index = 0; index < rightCount; index++)
        {
            FruitData data;
            if (gameFrom == GameFrom.fruit) {
                data = CreateDataNew();
            } else {
                data = CreateBottleDataNew();
            }
            float secondTime2;
            if (isFrequency2) {
                secondTime2 = 0.7f;
            } else {
                secondTime2 = 0.01f;
            }
            StartCoroutine(Wait(firstSpacingTime + secondTime2 * index, delegate () {
                if (mStatus == Status.start)
                {
                    enterController.CreateEnterObjectNew(data, UnityEngine.Random.Range(3,6));
                }
            }));
        }
    }


    /// <summary>
    /// Rolls a fruit type and score for currentLevel from a cumulative table over 0 to 99. From
    /// level 2 on, showIndex also lists scheduled specials that override the roll at set times.
    /// While frozen every item is a plain type 0 worth 10, and a level above 9 matches no case and
    /// keeps the values new FruitData() gives it.
    /// </summary>
    FruitData CreateDataNew()
    {
        FruitData data = new FruitData();

        // Type numbers held as strings, parsed with int.Parse when an entry is injected.
        List<string> showIndex = new List<string>();
        if (mStatus == Status.frozen) {
            data.newFruitType = 0;
            data.score = 10;
            return data;
        }
        switch (currentLevel)
        {
            case 0:
                // Level 0: rolls 0–69 give type 0 worth 10, and 70–99 give type 1 worth 30.
                int random = UnityEngine.Random.Range(0, 100);
                if (random < 70)
                {
                    data.newFruitType = 0;
                    data.score = 10;
                }
                else
                {
                    data.newFruitType = 1;
                    data.score = 30;
                }
                break;
            case 1:
                int random1 = UnityEngine.Random.Range(0, 100);
                if (random1 < 55) {
                    data.newFruitType = 0;
                    data.score = 10;
                } else if (random1 < 80) {
                    data.newFruitType = 1;
                    data.score = 30;
                } else if (random1 < 90) {
                    data.newFruitType = 2;
                    data.score = 100;
                } else {
                    data.newFruitType = 3;
                    data.score = 0;
                }
                break;
            case 2:
                int random2 = UnityEngine.Random.Range(0, 100);

                if (random2 < 55)
                {
                    data.newFruitType = 0;
                    data.score = 10;
                }
                else if (random2 < 70)
                {
                    data.newFruitType = 1;
                    data.score = 30;
                }
                else if (random2 < 75) {
                    data.newFruitType = 2;
                    data.score = 100;
                }
                else if (random2 < 85)
                {
                    data.newFruitType = 3;
                    data.score = 0;
                }
                else if (random2 < 95)
                {
                    data.newFruitType = 4;
                    data.score = 0;
                }
                else
                {
                    data.newFruitType = 6;
                    data.score = 0;
                }
                // Three scheduled type 8 entries. After one of them is hit, hasBeanShootHudun
                // turns the rest into type 0.
                showIndex.Add("8");
                showIndex.Add("8");
                showIndex.Add("8");
                break;
            case 3:
                int random3 = UnityEngine.Random.Range(0, 100);

                if (random3 < 50) {
                    data.newFruitType = 0;
                    data.score = 10;
                } else if (random3 < 71) {
                    data.newFruitType = 1;
                    data.score = 30;
                } else if (random3 < 78) {
                    data.newFruitType = 2;
                    data.score = 100;
                } else if (random3 < 83) {
                    data.newFruitType = 3;
                    data.score = 0;
                } else if (random3 < 88) {
                    data.newFruitType = 4;
                    data.score = 0;
                } else if (random3 < 93) {
                    data.newFruitType = 5;
                    data.score = -100;
                } else if (random3 < 97) {
                    data.newFruitType = 6;
                    data.score = 0;
                } else {
                    data.newFruitType = 7;
                    data.score = 0;
                }
                showIndex.Add("8");
                showIndex.Add("9");
                showIndex.Add("8");
                showIndex.Add("9");
                showIndex.Add("8");
                showIndex.Add("9");
                break;
            case 4:
                int random4 = UnityEngine.Random.Range(0, 100);

                if (random4 < 40)
                {
                    data.newFruitType = 0;
                    data.score = 10;
                }
                else if (random4 < 63)
                {
                    data.newFruitType = 1;
                    data.score = 30;
                }
                else if (random4 < 70)
                {
                    data.newFruitType = 2;
                    data.score = 100;
                }
                else if (random4 < 78)
                {
                    data.newFruitType = 3;
                    data.score = 0;
                }
                else if (random4 < 86)
                {
                    data.newFruitType = 4;
                    data.score = 0;
                }
                else if (random4 < 95)
                {
                    data.newFruitType = 5;
                    data.score = -100;
                }
                else {
                    data.newFruitType = 6;
                    data.score = 0;
                }

                showIndex.Add("8");
                showIndex.Add("11");
                showIndex.Add("8");
                showIndex.Add("11");
                showIndex.Add("8");
                showIndex.Add("11");
                break;
            case 5:
                int random5 = UnityEngine.Random.Range(0, 100);
                if (random5 < 40)
                {
                    data.newFruitType = 0;
                    data.score = 10;
                }
                else if (random5 < 60)
                {
                    data.newFruitType = 1;
                    data.score = 30;
                }
                else if (random5 < 65)
                {
                    data.newFruitType = 2;
                    data.score = 100;
                }
                else if (random5 < 75)
                {
                    data.newFruitType = 3;
                    data.score = 0;
                }
                else if (random5 < 85)
                {
                    data.newFruitType = 4;
                    data.score = 0;
                }
                else if (random5 < 95)
                {
                    data.newFruitType = 5;
                    data.score = -100;
                }
                else if (random5 < 97) {
                    data.newFruitType = 6;
                    data.score = 0;
                } else {
                    data.newFruitType = 7;
                    data.score = 0;
                }

                showIndex.Add("8");
                showIndex.Add("9");
                showIndex.Add("11");
                showIndex.Add("8");
                showIndex.Add("9");
                showIndex.Add("11");
                break;
            case 6:
                int random6 = UnityEngine.Random.Range(0, 100);
                if (random6 < 45) {
                    data.newFruitType = 0;
                    data.score = 10;
                } else if (random6 < 65) {
                    data.newFruitType = 1;
                    data.score = 30;
                } else if (random6 < 72) {
                    data.newFruitType = 2;
                    data.score = 100;
                } else if (random6 < 77) {
                    data.newFruitType = 3;
                    data.score = 0;
                } else if (random6 < 82) {
                    data.newFruitType = 4;
                    data.score = 0;
                } else if (random6 < 86) {
                    data.newFruitType = 5;
                    data.score = -100;
                } else if (random6 < 93) {
                    data.newFruitType = 6;
                    data.score = 0;
                } else {
                    data.newFruitType = 7;
                    data.score = 0;
                }
                showIndex.Add("8");
                showIndex.Add("9");
                showIndex.Add("11");
                showIndex.Add("8");
                showIndex.Add("9");
                showIndex.Add("11");
                break;
            case 7:
                int random7 = UnityEngine.Random.Range(0, 100);
                if (random7 < 40) {
                    data.newFruitType = 0;
                    data.score = 10;
                } else if (random7 < 60) {
                    data.newFruitType = 1;
                    data.score = 30;
                } else if (random7 < 65) {
                    data.newFruitType = 2;
                    data.score = 100;
                } else if (random7 < 75) {
                    data.newFruitType = 3;
                    data.score = 0;
                } else if (random7 < 85) {
                    data.newFruitType = 4;
                    data.score = 0;
                } else if (random7 < 95) {
                    data.newFruitType = 5;
                    data.score = -100;
                } else if (random7 < 98) {
                    data.newFruitType = 6;
                    data.score = 0;
                } else {
                    data.newFruitType = 7;
                    data.score = 0;
                }
                showIndex.Add("8");
                showIndex.Add("11");
                showIndex.Add("8");
                break;
            case 8:
                int random8 = UnityEngine.Random.Range(0, 100);
                if (random8 < 35) {
                    data.newFruitType = 0;
                    data.score = 10;
                } else if (random8 < 55) {
                    data.newFruitType = 1;
                    data.score = 30;
                } else if (random8 < 60) {
                    data.newFruitType = 2;
                    data.score = 100;
                } else if (random8 < 70) {
                    data.newFruitType = 3;
                    data.score = 0;
                } else if (random8 < 80) {
                    data.newFruitType = 4;
                    data.score = 0;
                } else if (random8 < 90) {
                    data.newFruitType = 5;
                    data.score = -100;
                } else if (random8 < 95) {
                    data.newFruitType = 6;
                    data.score = 0;
                } else {
                    data.newFruitType = 7;
                    data.score = 0;
                }
               showIndex.Add("11");
                showIndex.Add("11");
                break;
            case 9:
                int random9 = UnityEngine.Random.Range(0, 100);
                if (random9 < 35) {
                    data.newFruitType = 0;
                    data.score = 10;
                } else if (random9 < 53) {
                    data.newFruitType = 1;
                    data.score = 30;
                } else if (random9 < 58) {
                    data.newFruitType = 2;
                    data.score = 100;
                } else if (random9 < 70) {
                    data.newFruitType = 3;
                    data.score = 0;
                } else if (random9 < 82) {
                    data.newFruitType = 4;
                    data.score = 0;
                } else if (random9 < 94) {
                    data.newFruitType = 5;
                    data.score = -100;
                } else if (random9 < 97) {
                    data.newFruitType = 6;
                    data.score = 0;
                } else {
                    data.newFruitType = 7;
                    data.score = 0;
                }
                showIndex.Add("11");
                showIndex.Add("11");
                break;
        }

       

        // Injects at most one special per call. Entry index is due once timePassed exceeds 6 ×
        // (index + 1) plus 0 or 1 and hudunShowCount equals index, so entries arrive in order and
        // each only once. Example for level 3: an 8 after about 6 to 7 s, a 9 after 12 to 13 s,
        // and so on. A late call only injects the next pending entry.
        if (showIndex.Count > 0)
        {
            for (int index = 0; index < showIndex.Count; index++)
            {
                if (timePassed > 6 * (index + 1)+ UnityEngine.Random.Range(0,2) && hudunShowCount == index)
                {
                    data.newFruitType = int.Parse(showIndex[index]);
                    data.score = 0;
                    hudunShowCount++;
                    break;
                }
            }
        }



        // A type 10 always becomes a plain type 0 worth 10.
        if(data.newFruitType == 10)
        {
            data.newFruitType = 0;
            data.score = 10;
        }

        // An injected special whose flag is set also becomes type 0 worth 10, so no new type 8, 9
        // or 11 is produced after the first one is hit. Init clears the flags.
        if (data.newFruitType == 8 && hasBeanShootHudun)
        {
            data.newFruitType = 0;
            data.score = 10;
        }
        if (data.newFruitType == 9 && hasBeanShootJieduji)
        {
            data.newFruitType = 0;
            data.score = 10;
        }
        if (data.newFruitType == 11 && hasBeanShootShizhong)
        {
            data.newFruitType = 0;
            data.score = 10;
        }

        return data;
    }

    /// <summary>
    /// Bottle counterpart of CreateDataNew, with no freeze override and no scheduled specials. Most
    /// rolls give a common bottle, types 0–3 worth 100, and the rest fall to types 4, 5, 6 or 7
    /// (worth 500) by cumulative bands.
    /// </summary>
    FruitData CreateBottleDataNew()
    {
        FruitData data = new FruitData();
        switch (currentLevel)
        {
            case 0:
                int random = UnityEngine.Random.Range(0, 100);
                if (random < 90)
                {
                    // Range(0, 4) picks one of the four common types with equal chance.
                    data.newBottleType = UnityEngine.Random.Range(0, 4);
                    data.score = 100;
                }
                else {
                    data.newBottleType = 4;
                    data.score = 0;
                }
                break;
            case 1:
                int random1 = UnityEngine.Random.Range(0, 100);
              if (random1 < 80) {
                    data.newBottleType = UnityEngine.Random.Range(0, 4);
                    data.score = 100;
                } else if (random1 < 90) {
                    data.newBottleType = 4;
                    data.score = 0;
                } else {
                    data.newBottleType = 5;
                    data.score = 0;
                }
                break;
            case 2:
                int random2 = UnityEngine.Random.Range(0, 100);

                if (random2 < 75)
                {
                    data.newBottleType = UnityEngine.Random.Range(0, 4);
                    data.score = 100;
                }
                else if (random2 < 85)
                {
                    data.newBottleType = 4;
                    data.score = 0;
                }
                else if (random2 < 95)
                {
                    data.newBottleType = 5;
                    data.score = 0;
                }
                else
                {
                    data.newBottleType = 7;
                    data.score = 500;
                }
                break;
            case 3:
                int random3 = UnityEngine.Random.Range(0, 100);
                if (random3 < 75) {
                    data.newBottleType = UnityEngine.Random.Range(0, 4);
                    data.score = 100;
                } else if (random3 < 85) {
                    data.newBottleType = 4;
                    data.score = 0;
                } else if (random3 < 95) {
                    data.newBottleType = 5;
                    data.score = 0;
                } else {
                    data.newBottleType = 7;
                    data.score = 500;
                }
                break;
            case 4:
                int random4 = UnityEngine.Random.Range(0, 100);
                if (random4 < 60) {
                    // Level 4 gives type 3 its own band, 60–74, and splits 0–59 among types 0–2.
                    data.newBottleType = UnityEngine.Random.Range(0, 3);
                    data.score = 100;
                } else if (random4 < 75) {
                    data.newBottleType = 3;
                    data.score = 100;
                } else if (random4 < 85) {
                    data.newBottleType = 4;
                    data.score = 0;
                } else if (random4 < 95) {
                    data.newBottleType = 5;
                    data.score = 0;
                } else {
                    data.newBottleType = 6;
                    data.score = 0;
                }
                break;
            case 5:
                int random5 = UnityEngine.Random.Range(0, 100);
                if (random5 < 70) {
                    data.newBottleType = UnityEngine.Random.Range(0, 4);
                    data.score = 100;
                } else if (random5 < 80) {
                    data.newBottleType = 4;
                    data.score = 0;
                } else if (random5 < 90) {
                    data.newBottleType = 5;
                    data.score = 0;
                } else if (random5 < 95) {
                    data.newBottleType = 6;
                    data.score = 0;
                } else {
                    data.newBottleType = 7;
                    data.score = 500;
                }
                break;
            case 6:
                int random6 = UnityEngine.Random.Range(0, 100);
                if (random6 < 74) {
                    data.newBottleType = UnityEngine.Random.Range(0, 4);
                    data.score = 100;
                } else if (random6 < 84) {
                    data.newBottleType = 4;
                    data.score = 0;
                } else if (random6 < 94) {
                    data.newBottleType = 5;
                    data.score = 0;
                } else if (random6 < 97) {
                    data.newBottleType = 6;
                    data.score = 0;
                } else {
                    data.newBottleType = 7;
                    data.score = 500;
                }
                break;
            case 7:
                int random7 = UnityEngine.Random.Range(0, 100);
                if (random7 < 69) {
                    data.newBottleType = UnityEngine.Random.Range(0, 4);
                    data.score = 100;
                } else if (random7 < 81) {
                    data.newBottleType = 4;
                    data.score = 0;
                } else if (random7 < 94) {
                    data.newBottleType = 5;
                    data.score = 0;
                } else {
                    data.newBottleType = 7;
                    data.score = 500;
                }
                break;
            case 8:
                int random8 = UnityEngine.Random.Range(0, 100);
                if (random8 < 67) {
                    data.newBottleType = UnityEngine.Random.Range(0, 4);
                    data.score = 100;
                } else if (random8 < 80) {
                    data.newBottleType = 4;
                    data.score = 0;
                } else if (random8 < 92) {
                    data.newBottleType = 5;
                    data.score = 0;
                } else if (random8 < 96) {
                    data.newBottleType = 6;
                    data.score = 0;
                } else {
                    data.newBottleType = 7;
                    data.score = 500;
                }
                break;
            case 9:
                int random9 = UnityEngine.Random.Range(0, 100);
                if (random9 < 67) {
                    data.newBottleType = UnityEngine.Random.Range(0, 4);
                    data.score = 100;
                } else if (random9 < 80) {
                    data.newBottleType = 4;
                    data.score = 0;
                } else if (random9 < 94) {
                    data.newBottleType = 5;
                    data.score = 0;
                } else if (random9 < 97) {
                    data.newBottleType = 6;
                    data.score = 0;
                } else {
                    data.newBottleType = 7;
                    data.score = 500;
                }
                break;
        }
       
        return data;
    }

    #endregion

    #region 发射

    /// <summary>
    /// Counts a shot: totalFireCount rises and beforeCount falls, never below 0. With a shot limit,
    /// the counter shows loaded/reserve until totalFireCount reaches fireLimit, then shows 0/0 and
    /// ends the bottle level after 0.5 s. Without a limit, the ammo display shows loaded/∞.
    /// </summary>
    public void Fire()
    {
        totalFireCount++;
        beforeCount--;
        if(beforeCount < 0) {
            beforeCount = 0;
        }
      
        // Refreshes the task lines, since a limited level's task text includes the shot allowance.
        if (fireLimit != 0)
        {
            CheckBottleTask();
            if (totalFireCount < fireLimit)
            {
                uiController.uiPanel.SetZidanNum(beforeCount + "/" + lastCount);
            }
            else
            {
                uiController.uiPanel.SetZidanNum("0/0");
                // The delayed end is skipped if the level has already ended, for example when
                // ShootFruitNew ended it on the same last shot.
                StartCoroutine(Wait(0.5f, delegate {
                    if (mStatus != Status.normal) {
                        NewEndBottle(false);
                    }
                }));
            }
        }
        else
        {
            uiController.SetZidanjia(false, beforeCount + "/∞");
        }
    }

    #endregion

    #region 接掉水果

    /// <summary>
    /// Handles a hit using newFruitType or newBottleType. It does nothing outside play or once
    /// totalFireCount has passed fireLimit, and an item already marked hit is ignored, so each item
    /// scores once. The combo is updated first, so the score reads the fireCount that LianjiNew
    /// leaves.
    /// </summary>
    public void ShootFruitNew(FruitScript fruit) {
        if (mStatus == Status.normal) {
            return;
        }
        // While totalFireCount equals fireLimit, hits are still accepted, so the last allowed shot
        // can score.
        if (fireLimit != 0 && totalFireCount > fireLimit) {
            return;
        }
        FruitData data = fruit.GetData();
        if (!fruit.hasBeenShoot)
        {
            fruit.BeanShootedNew();
            PlayBeanShootAudioNew(fruit);
            //计算连击
            LianjiNew(fruit);
            int doublescore;

            if (gameFrom == GameFrom.fruit)
            {
                // After the first shot of a chain an item earns 10 more, so a 30-point item gives
                // 30 at fireCount 1 and 40 otherwise.
                doublescore = data.score + 10;

                switch (data.newFruitType)
                {
                    case 0:
                    case 1:
                    case 2:
                        AddScoreNew(fireCount == 1 ? data.score : doublescore, fruit);
                        break;
                    case 3:
                        PlayEffectNew(fruit);
                        break;
                    case 4:
                        // A hudun charge absorbs the hit with no explosion. LianjiNew has already
                        // broken the chain for type 4 either way.
                        if(hudunCount > 0)
                        {
                            hudunCount--;
                            UpdateHudunUI();
                        }
                        else
                        {
                            PlayEffectNew(fruit);
                        }
                       
                        break;
                    case 5:
                        // Type 5 carries its negative score as is; AddScoreNew never doubles
                        // negatives.
                        AddScoreNew(data.score, fruit);
                        break;
                    case 6:
                       
                        PlayEffectNew(fruit);
                        break;
                    case 7:
                        PlayEffectNew(fruit);
                        break;
                    case 8:
                        // The flag stops CreateDataNew from producing another type 8 this level.
                        hasBeanShootHudun = true;
                        PlayEffectNew(fruit);
                        break;
                    case 9:
                        hasBeanShootJieduji = true;
                        PlayEffectNew(fruit);
                        break;
                    case 10:
                        AddScoreNew(fireCount == 1 ? data.score : doublescore, fruit);
                        break;
                    case 11:
                        hasBeanShootShizhong = true;
                        // Fruit type 11 adds a fixed 10 s, shown on the panel as well.
                        int addTime = 10;
                        AddTime(addTime);
                        uiController.uiPanel.AddTime(addTime);
                        PlayEffectNew(fruit);
                        break;
                }
            }
            else
            {
                doublescore = data.score + 10;
                UnityEngine.Debug.Log("data.newBottleType" + data.newBottleType);

                // Types 0–3 count toward jizhongCount and score, and type 3 also counts toward
                // jizhongNiunaiping. Types 4 and 5 only trigger effects. Type 6 counts and adds 5
                // s, and type 7 counts and starts double score.
                switch (data.newBottleType)
                {
                    case 0:
                    case 1:
                    case 2:
                        jizhongCount++;
                        AddScoreNew(fireCount == 1 ? data.score : doublescore, fruit);
                        break;
                    case 3:
                        jizhongCount++;
                        jizhongNiunaiping++;
                        UnityEngine.Debug.Log("jizhongNiunaiping" + jizhongNiunaiping);
                        AddScoreNew(fireCount == 1 ? data.score : doublescore, fruit);
                        break;
                    case 4:
                        PlayEffectNew(fruit);
                        break;
                    case 5:
                        PlayEffectNew(fruit);
                        break;
                    case 6:
                        jizhongCount++;
                        int addTime = 5;
                        AddTime(addTime);
                        uiController.uiPanel.AddTime(addTime);
                        PlayEffectNew(fruit);
                        break;
                    case 7:
                        jizhongCount++;
                        PlayEffectNew(fruit);
                        break;
                }

                // Task progress is refreshed after every bottle hit. A hit on the last allowed
                // shot ends the level at once, and NewEndBottle ignores this if an explosion
                // already ended it.
                CheckBottleTask();
                if (fireLimit != 0 && totalFireCount == fireLimit)
                {
                    uiController.uiPanel.SetZidanNum("0/0");
                    NewEndBottle(false);
                }
            }
        }
    }

    /// <summary>
    /// Combo rule for newFruitType and newBottleType items, where each hit raises shootInCount. A
    /// gap of 3 s or more since the previous hit, a miss (shootInCount below fireCount) or a
    /// penalty type resets the chain to 1. Otherwise the combo fireCount - 1 is shown, maxLianji is
    /// updated and shootInCount catches up.
    /// </summary>
    void LianjiNew(FruitScript fruit) {
        FruitData data = fruit.GetData();
            shootInCount++;
        DateTime currentTime = DateTime.Now;
        var preSpan = new System.TimeSpan(preTime.Ticks);
        var nowSpan = new System.TimeSpan(currentTime.Ticks);
        // Absolute time between this hit and the previous one, or level setup for the first hit.
        var sinceLastHit = preSpan.Subtract(nowSpan).Duration();
        Debug.Log("tsSub.Minutes" + sinceLastHit.Seconds);
        // A timed-out hit starts a new chain and skips the miss check and the combo display.
        if (sinceLastHit.TotalSeconds >= 3) {
            shootInCount = 1;
            fireCount = 1;
            preTime = DateTime.Now;
            return;
        }
        preTime = DateTime.Now;

        // Example: shots 1 and 2 hit, leaving both counts at 2. Shot 3 misses, so fireCount
        // becomes 3. Shot 4's hit raises shootInCount to 3, below fireCount 4, and the chain
        // resets.
        if (shootInCount < fireCount) {
            shootInCount = 1;
            fireCount = 1;
        } else {
            if (gameFrom == GameFrom.fruit) {
                // Fruit types 3, 4 and 5 and bottle types 4 and 5 break the chain even when every
                // shot hit.
                if (data.newFruitType == 3 || data.newFruitType == 4 || data.newFruitType == 5) {
                    shootInCount = 1;
                    fireCount = 1;
                    return;
                }
            }
            if (gameFrom == GameFrom.bottle) {
                if (data.newBottleType == 5 || data.newBottleType == 4) {
                    shootInCount = 1;
                    fireCount = 1;
                    return;
                }
            }
            // A combo is first shown on the second hit in a row, as 1.
            if (fireCount - 1 >= 1) {
                int lianjiValue = fireCount - 1;
                Debug.Log(lianjiValue + "连击");
                if (lianjiValue > maxLianji) {
                    maxLianji = lianjiValue;
                }
                // A combo above 10 pays a 100 bonus through AddScoreNew and restarts the chain at
                // 2. The hit that would have shown 11 shows 1 instead.
                if (lianjiValue > 10) {
                    shootInCount = 2;
                    fireCount = 2;
                    if (gameFrom == GameFrom.fruit) {
                        AddScoreNew(100, fruit);
                    } else {
                        AddScoreNew(100, fruit);
                    }
                }
                uiController.uiPanel.SetCombo(fireCount - 1);
            }
            // Brings the hit count level with the shot count, so only the next shot's outcome
            // decides the next comparison.
            shootInCount = fireCount;
        }
    }


    /// <summary>
    /// Applies a score for newFruitType or newBottleType items. Positive scores double while
    /// isDoubleScore is set, and negatives do not. mScore and awardScore are each clamped at 0, so
    /// a -100 hit at 50 points leaves 0.
    /// </summary>
    void AddScoreNew(int score, FruitScript fruit)
    {
        if(score > 0 && isDoubleScore)
        {
            score = score * 2;
        }

        mScore += score;
        mScore = Mathf.Max(0, mScore);
        awardScore += score;
            awardScore = Mathf.Max(0, awardScore);
        if (gameFrom == GameFrom.fruit)
        {
            if (fruit.GetData().newFruitType == 6 || fruit.GetData().newFruitType == 7)
            {
                fAudio.PlayAddSpecialScore();
            }
            else if (fruit.GetData().newFruitType == 5)
            {
                fAudio.PlayError();
            }
            else {
                fAudio.PlayAddScore();
               

            }

            // In the fruit variant the popup and score text only change for a nonzero score, while
            // a sound plays on every call.
            if (score != 0)
            {
                bool isNiunai = false;
                if (fruit.GetData().newFruitType == 6 || fruit.GetData().newFruitType == 7)
                {
                    uiController.uiPanel.AddSpecialScore(score);
                }
                else if (fruit.GetData().newFruitType == 10)
                {
                    // Type 10 passes true to SetScore; every other fruit type passes false.
                    uiController.uiPanel.AddScoreNew(score, false);
                    isNiunai = true;
                }
                else
                {
                    uiController.uiPanel.AddScoreNew(score, false);
                }

                uiController.uiPanel.SetScore(mScore, isNiunai);
            }
           


        }
        else
        {
            // Bottle types 0–3 get the plain popup and type 7 the special one. Other types get no
            // popup or sound, but the total and the task lines are always refreshed.
            if (fruit.GetData().newBottleType <= 3)
            {
                fAudio.PlayAddScore();
                uiController.uiPanel.AddScoreNew(score, false);
            }
            else if(fruit.GetData().newBottleType == 7)
            {
                fAudio.PlayAddSpecialScore();
                uiController.uiPanel.AddSpecialScore(score);
                 
            }

                uiController.uiPanel.SetScore(mScore,  false);
                CheckBottleTask();


        }

        
    }


    /// <summary>
    /// Applies item effects for each variant. Timed effects are undone by Wait coroutines, which a
    /// level end cancels. Init resets isDoubleScore, stopShooting and isFruitExplore for the next
    /// level.
    /// </summary>
    void PlayEffectNew(FruitScript fruit) {
        if (gameFrom == GameFrom.fruit) {
            // Fruit type 3 plays the poison sound and the fog camera effect, which UseJieduji can
            // hide.
            if (fruit.GetData().newFruitType == 3) {
                fAudio.PlayPoison();
                cameraEffect.PlayCameraMiwu();
            } else if (fruit.GetData().newFruitType == 4) {
                fAudio.PlayExplore();
                uiController.uiPanel.Shake();
                cameraEffect.PlayCameraExplore();
                // Removes every item on screen and blocks new batches for 3 s.
                ClearAllFruits();
                isFruitExplore = true;
                StartCoroutine(Wait(3, delegate() {
                    isFruitExplore = false;
                }));
            } else if (fruit.GetData().newFruitType == 6) {
                Frozen();
            } else if (fruit.GetData().newFruitType == 7) {
                // Double score lasts 5 s from this hit. A second hit starts another timer, and
                // whichever timer finishes first clears the flag.
                isDoubleScore = true;
                uiController.ShowDoubleImage(true);
                StartCoroutine(Wait(5, delegate () {
                    isDoubleScore = false;
                    uiController.ShowDoubleImage(false);
                }));
            } else if (fruit.GetData().newFruitType == 8) {
                // Each type 8 hit gives three charges.
                hudunCount += 3;
                UpdateHudunUI();
            } else if (fruit.GetData().newFruitType == 9) {
                jiedujiCount += 1;
                UpdateJiedujiUI();
            } else if (fruit.GetData().newFruitType == 11) {
                cameraEffect.PlayCameraTime();
                fAudio.PlayAddTime();
            }
        } else {
            // A bottle type 4 hit ends the level as a loss, whatever the task progress.
            if (fruit.GetData().newBottleType == 4) {
                fAudio.PlayExplore();
                uiController.uiPanel.Shake();
                cameraEffect.PlayCameraExplore();
                ClearAllFruits();
                NewEndBottle(true);
            } else if (fruit.GetData().newBottleType == 5) {
                fAudio.PlayError();
                uiController.ShowStopShootingImage(true);
                // Blocks for 5 s along with its image; the flag is public and static for code
                // outside this class.
                stopShooting = true;
                StartCoroutine(Wait(5, delegate () {
                    stopShooting = false;
                    uiController.ShowStopShootingImage(false);
                }));
            } else if (fruit.GetData().newBottleType == 6) {
                cameraEffect.PlayCameraTime();
                fAudio.PlayAddTime();
            } else if (fruit.GetData().newBottleType == 7) {
                isDoubleScore = true;
                uiController.ShowDoubleImage(true);
                StartCoroutine(Wait(5, delegate () {
                    isDoubleScore = false;
                    uiController.ShowDoubleImage(false);
                }));
            }
        }
    }

    /// <summary>
    /// 更新解毒剂UI
    /// </summary>
    void UpdateJiedujiUI()
    {
        // Clamps the stock at 0 before showing it.
        jiedujiCount = Mathf.Max(0, jiedujiCount);
        uiController.uiPanel.UpdateJiedujiUI(jiedujiCount);
    }
    void UpdateHudunUI()
    {
        hudunCount = Mathf.Max(0, hudunCount);
        uiController.uiPanel.UpdateHudunUI(hudunCount);
    }


    /// <summary>
    /// Spends one jieduji, if any are left, to clear the poison overlay and fog. With none left
    /// nothing happens.
    /// </summary>
    void UseJieduji()
    {
        if (jiedujiCount > 0)
        {
            jiedujiCount--;
            UpdateJiedujiUI();
            uiController.HidePoisonUI();
            cameraEffect.HideMiwu();
        }
    }
    #endregion

    #region 级别初始化
    /// <summary>
    /// Sets needScore and time for the fruit level, then shows the level screen with the target
    /// mScore + needScore. Play only starts when startAction runs, after the level screen and any
    /// tip panels. Levels 2, 3 and 4 show one tip first, and level 3 shows a second one.
    /// </summary>
    void InitLevelFruit()
    {
        List<string> imagePaths = new List<string>();
        List<string> texts = new List<string>();
        switch (currentLevel)
        {
            case 0:
                needScore = 200;
                time = 60;
                break;
            case 1:
                needScore = 300;
                time = 60;
                break;
            case 2:
                needScore = 400;
                time = 60;
                imagePaths.Add("Fruit/Image/hudun");
                    if (Util.isChinese())
                    {
                        texts.Add(StringCN.fruitStr2);
                    }
                    else {
                        texts.Add(StringEN.fruitStr2);
                    }
                break;
            case 3:
                needScore = 700;
                time = 40;
                imagePaths.Add("Fruit/Image/jiedu");
                    if (Util.isChinese()) {
                        texts.Add(StringCN.fruitStr15);
                    } else {
                        texts.Add(StringEN.fruitStr15);
                    }
                break;
            case 4:
                needScore = 1100;
                time = 40;
                imagePaths.Add("Fruit/Image/shizhong");
                    if (Util.isChinese()) {
                        texts.Add(StringCN.fruitStr5);
                    } else {
                        texts.Add(StringEN.fruitStr5);
                    }
                break;
            case 5:
                needScore = 1500;
                time = 40;
                break;
            case 6:
                needScore = 1200;
                time = 40;
                break;
            case 7:
                needScore = 1500;
                time = 30;
                break;
            case 8:
                needScore = 1500;
                time = 30;
                break;
            case 9:
                needScore = 1800;
                time = 30;
                break;
        }
        // Test mode halves the target on every level but 0, using integer division.
        if(isTest && currentLevel != 0) {
            needScore = needScore / 2;
        }
        // The play panel stays hidden while the level screen is up.
        uiController.uiPanel.gameObject.SetActive(false);
        uiController.levelUI.gameObject.SetActive(true);
        uiController.SetTongguanCount(mScore + needScore);
        uiController.uiPanel.SetRightLevel(currentLevel);
        uiController.uiPanel.Init(mScore,  time, mScore + GetAddTimeScore());
        // The fruit variant's level start: nothing spawns and no clock runs until this sets
        // mStatus to start.
        Action startAction = delegate ()
        {
            uiController.uiPanel.gameObject.SetActive(true);
            mStatus = Status.start;
            uiController.ShowStartImage();
            uiController.ShowDoubleImage(false);
            uiController.SetUIStatus(FruitUIController.UIStatus.normal);
        };
        uiController.levelUI.SetScoreData(currentLevel, mScore + needScore,
            delegate
            {
                if (imagePaths.Count == 0)
                {
                    startAction();
                }
                else
                {
                    
                    uiController.tipPanel.gameObject.SetActive(true);
                    string startStr = StringCN.startStr;
                    if (! Util.isChinese()) {
                        startStr = StringEN.startStr;
                    }
                    // Level 3 uses a different button label on its first tip panel.
                    if (currentLevel == 3) {
                        startStr = StringCN.fruitStr19;
                        if (!Util.isChinese()) {
                            startStr = StringEN.fruitStr19;
                        }
                    }
                    uiController.tipPanel.Show(imagePaths[0], texts[0],  startStr, delegate ()
                    {
                        // For level 3, a second panel with a language-specific image leads into
                        // startAction.
                        if (currentLevel == 3) {
                            uiController.tipPanel.gameObject.SetActive(true);
                            string image = "Fruit/Image/gongnengjian";
                            if (!Util.isChinese()) {
                                image = "Fruit/Image/gongnengjian2";
                            }
                            string text = StringCN.fruitStr15;
                            if (!Util.isChinese()) {
                                text = StringEN.fruitStr15;
                            }
                            text = string.Empty;
                            string startStr1 = StringCN.startStr;
                            if (!Util.isChinese()) {
                                startStr1 = StringEN.startStr;
                            }
                            uiController.tipPanel.Show(image, text, startStr1, startAction);
                        } else {
                            startAction();
                        }
                    });
                }
            });
    }
        /// <summary>
        /// Ends a fruit level. It stops all coroutines, clears the items and zeroes the clock
        /// display, then passes if awardScore reached needScore. A pass resets awardScore and
        /// raises awardScoreCount without saving the score; a fail saves the score and shows game
        /// over.
        /// </summary>
        void NewEnd()
    {
        mStatus = Status.normal;
        StopAllCoroutines();
        ClearAllFruits();
        uiController.uiPanel.SetTime(0, true);
        if ( awardScore >= GetAddTimeScore())
        {
            awardScore = 0;
            awardScoreCount++;
            uiController.SetUIStatus(FruitUIController.UIStatus.Gongxiguoguan);
        }
        else
        {
            UpdateScore();
            uiController.SetUIStatus(FruitUIController.UIStatus.gameOver);
        }
    }

    /// <summary>
    /// Ends a bottle level once; later calls are ignored after mStatus becomes normal. An explosion
    /// goes straight to game over, and otherwise CheckEnd decides from the level's tasks.
    /// </summary>
    void NewEndBottle(bool explore)
    {
        if (mStatus == Status.normal)
        {
            return;
        }
        mStatus = Status.normal;
        StopAllCoroutines();
        ClearAllFruits();
        uiController.uiPanel.SetTime(0, true);
        if (explore)
        {
            GameOverBottle();
        }
        else
        {
            CheckEnd();
        }
    }

    /// <summary>
    /// Pass rules for each bottle level. Levels 0–1 need awardScore of at least needScore, and
    /// level 2 adds jizhongCount. Levels 3 and 6 need score plus maxLianji, and level 4 needs five
    /// type 3 hits plus maxLianji. Level 5 needs jizhongCount and maxLianji, level 7 needs score
    /// and jizhongCount, and levels 8–9 need all three. A pass shows the pass status, and a fail
    /// saves the score and shows game over.
    /// </summary>
    void CheckEnd()
    {
        if (currentLevel == 0 || currentLevel == 1)
        {
            // Only levels 0 and 1 reset awardScore and raise awardScoreCount on a pass.
            if (awardScore >= GetAddTimeScore())
            {
                awardScore = 0;
                awardScoreCount++;
                uiController.SetUIStatus(FruitUIController.UIStatus.Gongxiguoguan);
            }
            else
            {
                GameOverBottle();
            }
        }
        else if (currentLevel == 2)
        {
            if (awardScore >= needScore && jizhongCount >= needJizhong)
            {
                uiController.SetUIStatus(FruitUIController.UIStatus.Gongxiguoguan);
            }
            else {
                GameOverBottle();
            }
        }
        else if (currentLevel == 3)
        {
            if (awardScore >= needScore && maxLianji >= needLianji)
            {
                uiController.SetUIStatus(FruitUIController.UIStatus.Gongxiguoguan);
            }
            else
            {
                GameOverBottle();
            }
        }
        else if (currentLevel == 4)
        {
            if (jizhongNiunaiping >= 5 && maxLianji >= needLianji)
            {
                uiController.SetUIStatus(FruitUIController.UIStatus.Gongxiguoguan);
            }
            else
            {
                GameOverBottle();
            }
        }
        else if (currentLevel == 5)
        {
            if (jizhongCount >= needJizhong && maxLianji >= needLianji)
            {
                uiController.SetUIStatus(FruitUIController.UIStatus.Gongxiguoguan);
            }
            else
            {
                GameOverBottle();
            }
        }
        else if (currentLevel == 6)
        {
            if (awardScore >= needScore && maxLianji >= needLianji)
            {
                uiController.SetUIStatus(FruitUIController.UIStatus.Gongxiguoguan);
            }
            else
            {
                GameOverBottle();
            }
        }
        else if (currentLevel == 7)
        {
            if (jizhongCount >= needJizhong && awardScore >= needScore)
            {
                uiController.SetUIStatus(FruitUIController.UIStatus.Gongxiguoguan);
            }
            else
            {
                GameOverBottle();
            }
        }
        else if (currentLevel == 8 || currentLevel == 9) {
            if (awardScore >= needScore && jizhongCount >= needJizhong && maxLianji >= needLianji)
            {
                uiController.SetUIStatus(FruitUIController.UIStatus.Gongxiguoguan);
            }
            else
            {
                GameOverBottle();
            }
        }

    }
    /// <summary>
    /// mScore at bottle level setup, so the score tasks show the absolute target needScore +
    /// preScore. Init zeroes it and InitLevelBottle sets it.
    /// </summary>
    private int preScore;
    /// <summary>
    /// Builds up to three task lines with done flags for the current bottle level and sends them to
    /// the panel. Text comes from StringCN or StringEN according to Util.isChinese(), with the
    /// tokens number and count replaced by fireLimit and the needed count. It is called at level
    /// setup, on every limited Fire, and after bottle hits and scores, so the flags follow the live
    /// counters.
    /// </summary>
    void CheckBottleTask()
    {
        string scoreTaskStr1 = string.Empty;
        string otherTaskStr2 = string.Empty;
        string otherTaskStr3 = string.Empty;
        bool isScoreTaskOver = false;
        bool isOtherTask2Over = false;
        bool isOtherTask3Over = false;
        // Example: starting level 3 with 2000 points and needScore 2600, the score task counts as
        // done once mScore reaches 4600.
        int preNeedScore = preScore;

        if (currentLevel == 0 || currentLevel == 1)
        {
                if (Util.isChinese()) {
                    scoreTaskStr1 = StringCN.fruitStr1 + (needScore + preNeedScore);
                } else {
                    scoreTaskStr1 = StringEN.fruitStr1 + (needScore + preNeedScore);
                }
            if(mScore >= needScore + preNeedScore)
            {
                isScoreTaskOver = true;
            }
        }
        else if (currentLevel == 2)
        {
            if (Util.isChinese()) {
                string currentStr = StringCN.fruitStr12.Replace("number", "" + fireLimit);
                currentStr = currentStr.Replace("count", "" + needJizhong);
                scoreTaskStr1 = StringCN.fruitStr1 + (needScore + preNeedScore);
                otherTaskStr2 = currentStr;
            } else {
                string currentStr = StringEN.fruitStr12.Replace("number", "" + fireLimit);
                currentStr = currentStr.Replace("count", "" + needJizhong);
                scoreTaskStr1 = StringEN.fruitStr1 + (needScore + preNeedScore);
                otherTaskStr2 = currentStr;
            }
            if (mScore >= needScore + preNeedScore)
            {
                isScoreTaskOver = true;
            }
            if (jizhongCount >= needJizhong)
            {
                isOtherTask2Over = true;
            }
        }
        else if (currentLevel == 3)
        {
            if (Util.isChinese()) {
                string currentStr = StringCN.fruitStr11.Replace("number", "" + fireLimit);
                Debug.Log("replace" + currentStr);
                currentStr = currentStr.Replace("count", "" + needLianji);
                scoreTaskStr1 = StringCN.fruitStr1 + (needScore + preNeedScore);
                otherTaskStr2 = currentStr;
            } else {
                string currentStr = StringEN.fruitStr11.Replace("number", "" + fireLimit);
                currentStr = currentStr.Replace("count", "" + needLianji);
                scoreTaskStr1 = StringEN.fruitStr1 + (needScore + preNeedScore);
                otherTaskStr2 = currentStr;
            }
            if (mScore >= needScore + preNeedScore)
            {
                isScoreTaskOver = true;
            }
           
            if (maxLianji >= needLianji)
            {
                isOtherTask2Over = true;
            }
        }
        else if (currentLevel == 4)
        {
            if (Util.isChinese()) {
                string currentStr = StringCN.fruitStr11.Replace("number", "" + fireLimit);
                currentStr = currentStr.Replace("count", "" + needLianji);
                // Level 4's first line shows type 3 progress as hits/needed rather than a score.
                scoreTaskStr1 = StringCN.fruitStr18 + ":" + jizhongNiunaiping + "/" + needNiunai;
                otherTaskStr2 = currentStr;
            } else {
                string currentStr = StringEN.fruitStr11.Replace("number", "" + fireLimit);
                currentStr = currentStr.Replace("count", "" + needLianji);
                scoreTaskStr1 = StringEN.fruitStr18 + ":" + jizhongNiunaiping + "/" + needNiunai;
                otherTaskStr2 = currentStr;
            }

            if (jizhongNiunaiping >= needNiunai)
            {
                isScoreTaskOver = true;
            } 
            if (maxLianji >= needLianji)
            {
                isOtherTask2Over = true;
            }
        }
        else if (currentLevel == 5)
        {
            if (Util.isChinese()) {
                string currentStr = StringCN.fruitStr12.Replace("number", "" + fireLimit);
                currentStr = currentStr.Replace("count", "" + needJizhong);
                string currentStr2 = StringCN.fruitStr14.Replace("count", "" + needLianji);
                scoreTaskStr1 = currentStr;
                otherTaskStr2 = currentStr2;
            } else {
                string currentStr = StringEN.fruitStr12.Replace("number", "" + fireLimit);
                currentStr = currentStr.Replace("count", "" + needJizhong);
                string currentStr2 = StringEN.fruitStr14.Replace("count", "" + needLianji);
                scoreTaskStr1 = currentStr;
                otherTaskStr2 = currentStr2;
            }
            if (jizhongCount >= needJizhong)
            {
                isScoreTaskOver = true;
            }
            if (maxLianji >= needLianji)
            {
                isOtherTask2Over = true;
            }
        }
        else if (currentLevel == 6)
        {
            if (Util.isChinese()) {
                string currentStr2 = StringCN.fruitStr14.Replace("count", "" + needLianji);
                scoreTaskStr1 = StringCN.fruitStr1 + (needScore + preNeedScore);
                otherTaskStr2 = currentStr2;
            } else {
                string currentStr2 = StringEN.fruitStr14.Replace("count", "" + needLianji);
                scoreTaskStr1 = StringEN.fruitStr1 + (needScore + preNeedScore);
                otherTaskStr2 = currentStr2;
            }

            if (mScore >= needScore + preNeedScore)
            {
                isScoreTaskOver = true;
            }
            if (maxLianji >= needLianji)
            {
                isOtherTask2Over = true;
            }
        }
        else if (currentLevel == 7)
        {
            if (Util.isChinese()) {
                scoreTaskStr1 = StringCN.fruitStr1 + (needScore + preNeedScore);
                string currentStr = StringCN.fruitStr12.Replace("number", "" + fireLimit);
                otherTaskStr2 = currentStr.Replace("count", "" + needJizhong);
            } else {
                scoreTaskStr1 = StringEN.fruitStr1 + (needScore + preNeedScore);
                string currentStr = StringEN.fruitStr12.Replace("number", "" + fireLimit);
                otherTaskStr2 = currentStr.Replace("count", "" + needJizhong);
            }

            if (mScore >= needScore + preNeedScore)
            {
                isScoreTaskOver = true;
            }
            else
            {

            }
            if (jizhongCount >= needJizhong)
            {
                isOtherTask2Over = true;
            }
        }
        else if (currentLevel == 8)
        {
            if (Util.isChinese()) {
                string currentStr = StringCN.fruitStr12.Replace("number", "" + fireLimit);
                currentStr = currentStr.Replace("count", "" + needJizhong);
                string currentStr2 = StringCN.fruitStr14.Replace("count", "" + needLianji);
                scoreTaskStr1 = StringCN.fruitStr1 + (needScore + preNeedScore);
                otherTaskStr2 = currentStr;
                otherTaskStr3 = currentStr2;
            } else {
                string currentStr = StringEN.fruitStr12.Replace("number", "" + fireLimit);
                currentStr = currentStr.Replace("count", "" + needJizhong);
                string currentStr2 = StringEN.fruitStr14.Replace("count", "" + needLianji);
                scoreTaskStr1 = StringEN.fruitStr1 + (needScore + preNeedScore);
                otherTaskStr2 = currentStr;
                otherTaskStr3 = currentStr2;
            }
            if (mScore >= needScore + preNeedScore)
            {
                isScoreTaskOver = true;
            }
            if (jizhongCount >= needJizhong)
            {
                isOtherTask2Over = true;
            }
            if (maxLianji >= needLianji)
            {
                isOtherTask3Over = true;
            }
        }
        else if (currentLevel == 9)
        {
            if (Util.isChinese()) {
                string currentStr = StringCN.fruitStr12.Replace("number", "" + fireLimit);
                currentStr = currentStr.Replace("count", "" + needJizhong);
                string currentStr2 = StringCN.fruitStr14.Replace("count", "" + needLianji);
                scoreTaskStr1 = StringCN.fruitStr1 + (needScore + preNeedScore);
                otherTaskStr2 = currentStr;
                otherTaskStr3 = currentStr2;
            } else {
                string currentStr = StringEN.fruitStr12.Replace("number", "" + fireLimit);
                currentStr = currentStr.Replace("count", "" + needJizhong);
                string currentStr2 = StringEN.fruitStr14.Replace("count", "" + needLianji);
                scoreTaskStr1 = StringEN.fruitStr1 + (needScore + preNeedScore);
                otherTaskStr2 = currentStr;
                otherTaskStr3 = currentStr2;
            }
            if (mScore >= needScore + preNeedScore)
            {
                isScoreTaskOver = true;
            }
            if (jizhongCount >= needJizhong)
            {
                isOtherTask2Over = true;
            }
            if (maxLianji >= needLianji)
            {
                isOtherTask3Over = true;
            }
        }


        uiController.uiPanel.SetCheckBottle(scoreTaskStr1, isScoreTaskOver, otherTaskStr2, isOtherTask2Over, otherTaskStr3, isOtherTask3Over);
    }

    /// <summary>
    /// Shared loss path: it saves mScore, then shows game over.
    /// </summary>
    void GameOverBottle()
    {
        UpdateScore();
        uiController.SetUIStatus(FruitUIController.UIStatus.gameOver);
    }

        /// <summary>
        /// Moves to the next level and rebuilds it with Init(false), keeping mScore, jiedujiCount
        /// and awardScoreCount.
        /// </summary>
        public void NextLevel()
        {
                currentLevel++;
                Init (false);
        }

    /// <summary>
    /// Sets the bottle level's time, needScore, fireLimit (0, meaning unlimited, on levels 0, 1 and
    /// 6) and the jizhong, lianji and niunai targets. It then sets the shot display, refreshes the
    /// tasks and shows the level screen. Levels with extra tasks build scoreText for SetBottleData,
    /// and the rest use SetScoreData with the numeric target.
    /// </summary>
    void InitLevelBottle()
    {
        string numberPrefix = string.Empty;
        string numberSuffix = string.Empty;
        List<string> imagePaths = new List<string>();
        List<string> texts = new List<string>();
        string scoreText = string.Empty;

        switch (currentLevel)
        {
            case 0:
                uiController.uiPanel.SetBottleDiaopaiCount(1);
                needScore = 4000;
                time = 60;
                imagePaths.Add("Fruit/Image/bottle_meiqiguan");
                    if (Util.isChinese()) {
                        texts.Add(StringCN.fruitStr7);
                    } else {
                        texts.Add(StringEN.fruitStr7);
                    }
                break;
            case 1:
                uiController.uiPanel.SetBottleDiaopaiCount(1);
                needScore = 3000;
                if (isTest)
                {
                    needScore = needScore / 2;
                }
                time = 60;
                imagePaths.Add("Fruit/Image/duyao");
                    if (Util.isChinese()) {
                        texts.Add(StringCN.fruitStr8);
                    } else {
                        texts.Add(StringEN.fruitStr8);
                    }
                break;
            case 2:
                uiController.uiPanel.SetBottleDiaopaiCount(2);
                time = 60;
                needScore = 2600;
                if (isTest) {
                    needScore = needScore / 2;
                }
                // 24 shots here: 8 loaded and 16 in reserve.
                fireLimit = 24;
                needJizhong = 15;
                imagePaths.Add("Fruit/Image/yu");
                    if (Util.isChinese()) {
                        texts.Add(StringCN.fruitStr10);
                        string currentStr = StringCN.fruitStr12.Replace("number", "" + fireLimit);
                        currentStr = currentStr.Replace("count", "" + needJizhong);
                        scoreText = StringCN.fruitStr16 + numberPrefix + (needScore + mScore) + numberSuffix + "\n\n" + currentStr;
                    } else {
                        texts.Add(StringEN.fruitStr10);
                        string currentStr = StringEN.fruitStr12.Replace("number", "" + fireLimit);
                        currentStr = currentStr.Replace("count", "" + needJizhong);
                        scoreText = StringEN.fruitStr16 + numberPrefix + (needScore + mScore) + numberSuffix + "\n\n" + currentStr;
                    }
                break;
            case 3:
                uiController.uiPanel.SetBottleDiaopaiCount(2);
                time = 60;
                needScore = 2600;
                if (isTest) {
                    needScore = needScore / 2;
                }
                fireLimit = 24;
                needLianji = 5;
                if (Util.isChinese()) {
                    string currentStr = StringCN.fruitStr11.Replace("number", "" + numberPrefix + fireLimit + numberSuffix);
                    currentStr = currentStr.Replace("count", "" + needLianji);
                    scoreText = StringCN.fruitStr16 + numberPrefix + (needScore + mScore) + numberSuffix + "\n\n" + currentStr;
                } else {
                    string currentStr = StringEN.fruitStr11.Replace("number", "" + fireLimit);
                    currentStr = currentStr.Replace("count", "" + needLianji);
                    scoreText = StringEN.fruitStr16 + numberPrefix + (needScore + mScore) + numberSuffix + "\n\n" + currentStr;
                }

                break;
            case 4:
                uiController.uiPanel.SetBottleDiaopaiCount(2);
                // Level 4 sets no needScore, so it stays at Init's 0 and the level screen target
                // is just mScore.
                time = 45;
                fireLimit = 16;
                needLianji = 5;
                needNiunai = 5;
                imagePaths.Add("Fruit/Image/yaozhong");
                    if (Util.isChinese()) {
                        texts.Add(StringCN.fruitStr9);
                    } else {
                        texts.Add(StringEN.fruitStr9);
                    }
                if (Util.isChinese()) {
                    string currentStr = StringCN.fruitStr11.Replace("number", "" + fireLimit);
                    currentStr = currentStr.Replace("count", "" + needLianji);
                    scoreText = StringCN.fruitStr13 + "\n\n" + currentStr;
                } else {
                    string currentStr = StringEN.fruitStr11.Replace("number", "" + fireLimit);
                    currentStr = currentStr.Replace("count", "" + needLianji);
                    scoreText = StringEN.fruitStr13 + "\n\n" + currentStr;
                }
                break;
            case 5:
                uiController.uiPanel.SetBottleDiaopaiCount(2);
                time = 40;
                fireLimit = 16;
                needJizhong = 12;
                needLianji = 6;
                if (Util.isChinese()) {
                    string currentStr = StringCN.fruitStr12.Replace("number", "" + fireLimit);
                    currentStr = currentStr.Replace("count", "" + needJizhong);
                    string currentStr2 = StringCN.fruitStr14.Replace("count", "" + needLianji);
                    scoreText = currentStr + "\n\n" + currentStr2;
                } else {
                    string currentStr = StringEN.fruitStr12.Replace("number", "" + fireLimit);
                    currentStr = currentStr.Replace("count", "" + needJizhong);
                    string currentStr2 = StringEN.fruitStr14.Replace("count", "" + needLianji);
                    scoreText = currentStr + "\n\n" + currentStr2;
                }
                break;
            case 6:
                uiController.uiPanel.SetBottleDiaopaiCount(2);
                time = 40;
                needScore = 3000;
                if (isTest) {
                    needScore = needScore / 2;
                }
                needLianji = 6;
                if (Util.isChinese()) {
                    string currentStr2 = StringCN.fruitStr14.Replace("count", "" + needLianji);
                    scoreText = StringCN.fruitStr16 + (needScore + mScore) + "\n\n" + currentStr2;
                } else {
                    string currentStr2 = StringEN.fruitStr14.Replace("count", "" + needLianji);
                    scoreText = StringEN.fruitStr16 + (needScore + mScore) + "\n\n" + currentStr2;
                }
                break;
            case 7:
                uiController.uiPanel.SetBottleDiaopaiCount(2);
                time = 40;
                fireLimit = 16;
                needJizhong = 13;
                needScore = 2000;
                if (Util.isChinese()) {
                    string currentStr = StringCN.fruitStr12.Replace("number", "" + fireLimit);
                    currentStr = currentStr.Replace("count", "" + needJizhong);
                    scoreText = StringCN.fruitStr16 + (needScore + mScore) + "\n\n" + currentStr;
                } else {
                    string currentStr = StringEN.fruitStr12.Replace("number", "" + fireLimit);
                    currentStr = currentStr.Replace("count", "" + needJizhong);
                    scoreText = StringEN.fruitStr16 + (needScore + mScore) + "\n\n" + currentStr;
                }
                break;
            case 8:
                uiController.uiPanel.SetBottleDiaopaiCount(3);
                time = 40;
                fireLimit = 16;
                needScore = 2600;
                if (isTest) {
                    needScore = needScore / 2;
                }
                needJizhong = 14;
                needLianji = 6;
                if (Util.isChinese()) {
                    string currentStr = StringCN.fruitStr12.Replace("number", "" + fireLimit);
                    currentStr = currentStr.Replace("count", "" + needJizhong);
                    string currentStr2 = StringCN.fruitStr14.Replace("count", "" + needLianji);
                    scoreText = StringCN.fruitStr16 + (needScore + mScore) + "\n\n" + currentStr + "\n\n" + currentStr2;
                } else {
                    string currentStr = StringEN.fruitStr12.Replace("number", "" + fireLimit);
                    currentStr = currentStr.Replace("count", "" + needJizhong);
                    string currentStr2 = StringEN.fruitStr14.Replace("count", "" + needLianji);
                    scoreText = StringEN.fruitStr16 + (needScore + mScore) + "\n\n" + currentStr + "\n\n" + currentStr2;
                }
                break;
            case 9:
                uiController.uiPanel.SetBottleDiaopaiCount(3);
                time = 40;
                fireLimit = 16;
                needScore = 2800;
                if (isTest) {
                    needScore = needScore / 2;
                }
                needJizhong = 16;
                needLianji = 7;
                if (Util.isChinese()) {
                    string currentStr = StringCN.fruitStr12.Replace("number", "" + fireLimit);
                    currentStr = currentStr.Replace("count", "" + needJizhong);
                    string currentStr2 = StringCN.fruitStr14.Replace("count", "" + needLianji);
                    scoreText = StringCN.fruitStr16 + (needScore + mScore) + "\n\n" + currentStr + "\n\n" + currentStr2;
                } else {
                    string currentStr = StringEN.fruitStr12.Replace("number", "" + fireLimit);
                    currentStr = currentStr.Replace("count", "" + needJizhong);
                    string currentStr2 = StringEN.fruitStr14.Replace("count", "" + needLianji);
                    scoreText = StringEN.fruitStr16 + (needScore + mScore) + "\n\n" + currentStr + "\n\n" + currentStr2;
                }
                break;
        }

        // Reserve shots beyond the first 8: fireLimit 16 gives 8 and fireLimit 24 gives 16.
        // Unlimited levels only use the ∞ display, so this value is not shown there.
        lastCount = fireLimit-8;
        if (fireLimit != 0)
        {
            uiController.zidanjiaObj.SetActive(false);
            uiController.uiPanel.ShowZidan(true);
            uiController.uiPanel.SetZidanNum("8/" + (fireLimit - 8));
        }
        else
        {
            uiController.zidanjiaObj.SetActive(true);
            uiController.uiPanel.ShowZidan(false);
            uiController.SetZidanjia(false, "8/∞");
        }

        // Must be set before CheckBottleTask so the first task line already shows the absolute
        // target.
        preScore = mScore;
        CheckBottleTask();


        uiController.uiPanel.gameObject.SetActive(false);
        uiController.levelUI.gameObject.SetActive(true);
        uiController.SetTongguanCount(mScore + needScore);
        uiController.uiPanel.SetRightLevel(currentLevel);
        // Runs when start is pressed on the level screen. The play panel is initialised and
        // mStatus set to start only inside action, after the optional tip panel.
        Action onStartClick = delegate()
        {
            Action action =  delegate ()
            {
                uiController.uiPanel.gameObject.SetActive(true);
                mStatus = Status.start;
                uiController.ShowStartImage();
                uiController.ShowDoubleImage(false);
                uiController.ShowStopShootingImage (false);
                uiController.uiPanel.Init(mScore, time, mScore + GetAddTimeScore());
                uiController.SetUIStatus(FruitUIController.UIStatus.normal);
            };
            if (imagePaths.Count == 0)
            {
                action();
            }
            else
            {
                   
                    uiController.tipPanel.gameObject.SetActive(true);
                    string startStr = StringCN.startStr;
                if (! Util.isChinese()) {
                    startStr = StringEN.startStr;
                }
                    uiController.tipPanel.Show(imagePaths[0], texts[0],  startStr, delegate ()
                    {
                        action();
                    });
            }
        };
        // Levels 0 and 1 have no extra tasks and use the plain score screen; level 4 passes true
        // to SetBottleData.
        if(scoreText.Equals(string.Empty))
        {
            uiController.levelUI.SetScoreData(currentLevel, mScore + needScore,onStartClick);
        }
        else if (currentLevel == 4)
        {
            uiController.levelUI.SetBottleData(currentLevel, scoreText, onStartClick, true);
        }
        else {
            uiController.levelUI.SetBottleData(currentLevel, scoreText, onStartClick, false);
        }
    }


    /// <summary>
    /// Hit sound for newFruitType and newBottleType items. Fruit types 0, 1, 2 and 5 play the juice
    /// sound, and all other fruit types play the special sound. Every bottle type has a sound
    /// except 4, whose explosion sound comes from PlayEffectNew.
    /// </summary>
    void PlayBeanShootAudioNew(FruitScript fruit)
    {
        FruitData data = fruit.GetData();

        if (gameFrom == GameFrom.fruit)
        { 

            if (data.newFruitType == 0 || data.newFruitType == 1 || data.newFruitType == 2 || data.newFruitType == 5)
            {
                fAudio.PlayJuice();
            }
      
            else
            {
                fAudio.PlaySpecial();
            }
        }
        else {
            Debug.Log(data.newBottleType + "data.newBottleType");
            if (data.newBottleType == 0) {
                fAudio.PlayYilaguan();
            } else if (data.newBottleType == 1) {
                fAudio.PlayBottle();

            } else if (data.newBottleType == 2) {
                fAudio.PlayBottle();

            } else if (data.newBottleType == 3) {
                fAudio.PlayMilk();

            } else if (data.newBottleType == 4) {

            } else if (data.newBottleType == 5) {
                fAudio.PlayBottle();

            } else if (data.newBottleType == 6) {
                fAudio.PlaySpecial();
            } else if (data.newBottleType == 7) {
                fAudio.PlaySpecial();
            }
        }


    }

    /// <summary>
    /// Shows the ammo holder and sets its text, passing true where Fire and ReloadBottleZidan pass
    /// false.
    /// </summary>
    public void UpdateZidanUI(string text) {
        uiController.zidanjiaObj.SetActive(true);
        uiController.SetZidanjia(true, text);
    }

    /// <summary>
    /// Reserve shots not yet loaded on a limited level, shown after the slash.
    /// </summary>
    int lastCount = 0;
    /// <summary>
    /// Refills shots. Unlimited levels simply go back to 8. With a limit, up to addCount shots move
    /// from the reserve into beforeCount: reserve 8 with addCount 5 gives +5 and leaves 3, and
    /// reserve 3 with addCount 5 gives +3 and leaves 0. An empty reserve changes nothing but still
    /// refreshes the counter.
    /// </summary>
    public void ReloadBottleZidan(int addCount) {
        if (fireLimit == 0)
        {
            beforeCount = 8;
            uiController.SetZidanjia(false, "8/∞");
        }
        else
        {
            if (lastCount - addCount >= 0) {
                beforeCount += addCount;
                lastCount -= addCount;
            } else if (lastCount == 0) {

            } else {
                beforeCount += lastCount;
                lastCount = 0;
            }
            uiController.uiPanel.SetZidanNum(beforeCount + "/" + lastCount);
        }

    }
	/// <summary>
	/// Time of the last counted hit, for the 3 s chain timeout.
	/// </summary>
	DateTime preTime;
    /// <summary>
    /// Extra wait in seconds that the last batch adds to speed; CreateFruitNew sets it and
    /// InitSpeed reads it.
    /// </summary>
    float addSendTime;
    /// <summary>
    /// The exit panel opened by Escape, kept so a second press does not open another.
    /// </summary>
    GameObject exitPanel;

    public int GetCurrentLevel()
    {
				return currentLevel; 
    }

    #endregion
}
