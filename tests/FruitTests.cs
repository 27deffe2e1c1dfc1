// The fruit and bottle games, entered from the home page with the gun connected, played by aiming
// the phone at what is thrown and pulling the gun's trigger.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class FruitTests : PlayerTest
    {
        /// <summary>
        /// Seeds Unity's random generator with a fixed value before each test, so the thrown items
        /// and the draws in these tests come out the same on every run.
        /// </summary>
        public FruitTests() { UnityEngine.Random.InitState(7); }

        /// <summary>
        /// Looked up afresh on each access, so it is null until the game scene has loaded and
        /// always refers to the controller of the current scene.
        /// </summary>
        static FruitController Game { get { return Object.FindObjectOfType<FruitController>(); } }

        /// <summary>
        /// Connects the gun unless told not to, then clicks the given home-page button and waits 3
        /// s for the game scene to load.
        /// </summary>
        void Enter(string button, bool gun = true)
        {
            if (gun) ConnectGun();
            Run("click " + button, "wait 3");
        }

        // The level's target screen, then any tip cards, then play.
        void StartLevel()
        {
            // StartButton leaves the target screen; TipButton is then clicked for as long as a
            // TipPanel is found, because a level can show more than one tip card.
            Run("click StartButton");
            while (GameObject.Find("TipPanel") != null) Run("click TipButton");
        }

        /// <summary>
        /// Creates one thrown object through the scene's enter controller. The type goes into the
        /// fruit field or the bottle field according to the static gameFrom, so the same helper
        /// serves both games.
        /// </summary>
        static FruitScript Throw(int type, int score = 0)
        {
            var data = new FruitData { score = score };
            if (FruitController.gameFrom == FruitController.GameFrom.fruit) data.newFruitType = type; else data.newBottleType = type;
            return Game.enterController.CreateEnterObjectNew(data, 1);
        }

        // Turns the phone to where the thing will be when the bullet gets there, and pulls the trigger.
        void ShootAt(FruitScript f)
        {
            // Leads the target by 0.1 s of its current velocity, so a thrown object moving at 10
            // units/s is aimed 1 unit ahead of where it is now.
            Vector3 aim = f.transform.position + f.GetComponent<Rigidbody>().velocity * 0.1f;
            // LookRotation from the camera to the aim point yields the Euler angles that the look
            // command takes.
            Vector3 e = Quaternion.LookRotation(aim - Camera.main.transform.position).eulerAngles;
            // InvariantCulture keeps a '.' as the decimal separator in the angles whatever the
            // machine's culture is, and the 0.3 s wait lets the shot land before anything is
            // checked.
            Run(string.Format(CultureInfo.InvariantCulture, "look {0} {1} {2}", e.x, e.y, e.z), "gun trigger", "wait 0.3");
        }

        void Hit(int type, int score = 0)
        {
            FruitScript f = Throw(type, score);
            ShootAt(f);
            // A null FruitScript also counts as a hit, because the shot object may already have
            // been destroyed by the time this check runs.
            Assert.True(f == null || f.hasBeenShoot, "missed type " + type);
        }

        /// <summary>
        /// Fires with the view pitched steeply away from the throws, so the shot uses a bullet and
        /// ends the run of hits without striking anything.
        /// </summary>
        void Miss() { Run("look -80 0 0", "gun trigger", "wait 0.3"); }

        static void Set(string field, object value)
        {
            // Writes a non-public instance field of the current controller by reflection; the
            // field must exist under exactly that name.
            typeof(FruitController).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Game, value);
        }

        // The level's clock all but run out.
        static void EndClock()
        {
            // With timePassed set 0.2 s short of the level's time, a later wait of 0.5 s is enough
            // to end the level.
            Set("timePassed", Field<float>(Game, "time") - 0.2f);
        }

        /// <summary>
        /// Reads the user record saved by UserManager, used to check which scores the game writes
        /// and when.
        /// </summary>
        static UserData Saved() { return UserManager.GetUserData(); }

        [Fact]
        public void FruitLevelOneStartsFromItsTargetThrowsFruitAndAHitScores()
        {
            Enter("FruitButton");
            Assert.Equal("FruitGame", Engine.ActiveScene);
            Assert.Equal("Level 1", Text("LevelUI/Level"));
            Assert.Equal("200", Text("LevelUI/Target"));
            Assert.False(Active("UIPanel"));
            StartLevel();
            Assert.Equal("60", Text("UIPanel/Time"));
            Assert.True(Active("StartImage"));
            Run("wait 4");
            // After 4 s the clock is expected to read 55 to 57 rather than exactly 56, which
            // allows for the start image and for rounding of the shown seconds.
            Assert.InRange(int.Parse(Text("UIPanel/Time")), 55, 57);

            // Picks the last FruitScript under Fruits in hierarchy order and reads its own score.
            // This keeps the assertions independent of which fruit the seed produced.
            FruitScript thrown = GameObject.Find("Fruits").GetComponentsInChildren<FruitScript>().Last();
            int score = thrown.GetData().score;
            ShootAt(thrown);
            Assert.True(thrown == null || thrown.hasBeenShoot);
            Assert.Equal(score.ToString(), Text("UIPanel/Score"));
            Assert.Equal("+" + score, Text("UIPanel/ScoreTip/Text"));
            // One shot from a full magazine leaves 7, and the ∞ shows that this game has no limit
            // on spare bullets.
            Assert.Equal("7/∞", Text("Zidanjia/Text"));
        }

        [Fact]
        public void ComboGrowsWithHitsInARowAndAMissResetsIt()
        {
            Enter("FruitButton");
            StartLevel();
            Hit(0, 10);
            Hit(0, 10);
            Hit(1, 30);
            // The expected 70 fits 10 + (10+10) + (30+10): each hit after the first in a run adds
            // 10, and three hits in a row show as 2 Combo.
            Assert.Equal("2 Combo", Text("UIPanel/Combo/Text"));
            Assert.Equal("70", Text("UIPanel/Score"));
            // The miss breaks the run, so the next hit adds only its own 10 (70 → 80), and only
            // the second hit after the miss shows 1 Combo.
            Miss();
            Hit(0, 10);
            Assert.Equal("80", Text("UIPanel/Score"));
            Hit(0, 10);
            Assert.Equal("1 Combo", Text("UIPanel/Combo/Text"));
        }

        [Fact]
        public void MoreThanTenInARowGivesAHundredAndStartsTheComboAgain()
        {
            Enter("FruitButton");
            StartLevel();
            for (int i = 0; i < 12; i++)
            {
                // Reloads before the eighth shot so that the magazine does not run dry during the
                // twelve hits.
                if (i == 7) Run("gun white");
                Hit(0, 10);
            }
            // 10 + 10 x 20, +100 at the 12th hit, which counts as the 2nd of a new run.
            Assert.Equal("330", Text("UIPanel/Score"));
            Assert.Equal("1 Combo", Text("UIPanel/Combo/Text"));
        }

        [Fact]
        public void FreezeStopsTheClockAndDoubleScoreDoublesForFiveSeconds()
        {
            Enter("FruitButton");
            StartLevel();
            // Type 6 freezes the clock. The shown time must stay the same over 3 s, and the ice
            // image must be gone by 5.5 s.
            Hit(6);
            Assert.True(Active("IceImage"));
            Assert.True(Camera.main.GetComponent<CameraEffect>().iceHitPS.isPlaying);
            string frozenAt = Text("UIPanel/Time");
            Run("wait 3");
            Assert.Equal(frozenAt, Text("UIPanel/Time"));
            Run("wait 2.5");
            Assert.False(Active("IceImage"));

            // Type 7 turns on double score, under which the expected score after a 10-point hit is
            // 40. The double image must be gone once 5 more seconds have passed.
            Hit(7);
            Assert.True(Active("DoubleImage"));
            Hit(0, 10);
            Assert.Equal("40", Text("UIPanel/Score"));
            Run("wait 5");
            Assert.False(Active("DoubleImage"));
        }

        [Fact]
        public void ShieldTakesABombAndWithoutOneTheBombClearsTheFruit()
        {
            Enter("FruitButton");
            StartLevel();
            // Type 8 gives 3 shields, and each bomb (type 4) then takes one without an explosion,
            // counting down 3 → 2 → 1 → 0.
            Hit(8);
            Assert.Equal("3", Text("UIPanel/Hudun/Count"));
            Hit(4);
            Assert.Equal("2", Text("UIPanel/Hudun/Count"));
            Assert.False(Camera.main.GetComponent<CameraEffect>().explorePS.isPlaying);

            Hit(4);
            Hit(4);
            Assert.Equal("0", Text("UIPanel/Hudun/Count"));
            // Once no shields are left, this fruit is thrown before the bomb, and the bomb's
            // explosion must destroy it.
            FruitScript other = Throw(0, 10);
            Hit(4);
            Assert.True(Camera.main.GetComponent<CameraEffect>().explorePS.isPlaying);
            Assert.True(other == null);
        }

        [Fact]
        public void AntidoteClearsThePoisonFogWithTheRedButtonAndClockAddsTime()
        {
            Enter("FruitButton");
            StartLevel();
            Hit(3);
            GameObject fog = Camera.main.GetComponent<CameraEffect>().miwu.gameObject;
            Assert.True(fog.activeSelf);
            // Red without an antidote leaves the fog in place; after type 9 raises the antidote
            // count to 1, red clears the fog and uses the antidote up.
            Run("gun red");
            Assert.True(fog.activeSelf);
            Hit(9);
            Assert.Equal("1", Text("UIPanel/Jieduji/Count"));
            Run("gun red");
            Assert.False(fog.activeSelf);
            Assert.Equal("0", Text("UIPanel/Jieduji/Count"));

            int before = int.Parse(Text("UIPanel/Time"));
            Hit(11);
            Assert.Equal("+10s", Text("UIPanel/TimeTip/Text"));
            // Type 11 adds 10 s. The range of +9 to +10 allows for the clock running during the
            // 0.3 s shot wait.
            Assert.InRange(int.Parse(Text("UIPanel/Time")), before + 9, before + 10);
        }

        [Fact]
        public void RottenPineappleTakesAHundredNeverBelowZeroWithItsOwnJuice()
        {
            Enter("FruitButton");
            StartLevel();
            // 100 points first, so that the rotten pineapple's -100 brings the score to exactly 0.
            // Its second hit must not take the score below 0.
            Hit(2, 100);
            FruitScript rotten = Throw(5, -100);
            ShootAt(rotten);
            Assert.Equal("0", Text("UIPanel/Score"));
            // The rotten pineapple must carry its own juice effect as a child, found by this exact
            // path.
            Assert.NotNull(rotten.transform.Find("Effect(Clone)/Juice12(Clone)"));
            Hit(5, -100);
            Assert.Equal(0, Game.GetScore());
        }

        [Fact]
        public void TheClockRunsOutAndTheGameIsOverWithTheScoreSaved()
        {
            // Seeds a best score of 500, so that a lost game with 30 points must save 30 as the
            // last score but leave the best at 500.
            UserManager.UpdateScore1(500);
            Enter("FruitButton");
            StartLevel();
            Hit(1, 30);
            // Waits out the whole 60 s clock of level 1 with no early end.
            Run("wait 61");
            Assert.Equal("0", Text("UIPanel/Time"));
            Assert.True(Active("ResultPanel"));
            Assert.Equal("30", Text("ResultPanel/Score"));
            Assert.Equal("500", Text("ResultPanel/Best"));
            Assert.Equal(30, Saved().score1);
            Assert.Equal(500, Saved().bestScore1);
        }

        [Fact]
        public void AClearedLevelLeadsToTheNextWithTheScoreKept()
        {
            Enter("FruitButton");
            StartLevel();
            Hit(2, 100);
            Hit(2, 100);
            EndClock();
            Run("wait 0.5");
            Assert.True(Active("GuoguanPanel"));
            // 210 = 100 + (100+10), the second hit carrying the run bonus; a cleared level must
            // not yet write score1.
            Assert.Equal("210", Text("GuoguanPanel/Score"));
            Assert.Equal(0, Saved().score1);
            Run("click NextLevelButton");
            Assert.False(Active("GuoguanPanel"));
            Assert.Equal("Level 2", Text("LevelUI/Level"));
            // The target of level 2 is the score carried over plus that level's own 300: 210 + 300
            // = 510.
            Assert.Equal("510", Text("LevelUI/Target"));
            StartLevel();
            Assert.Equal("210", Text("UIPanel/Score"));
            // Shields are expected to start from 0 in the new level, even though the score is
            // carried over.
            Assert.Equal("0", Text("UIPanel/Hudun/Count"));
        }

        [Fact]
        public void LevelTargetsAndTheLastLevelEndsTheGameWithTheScoreSaved()
        {
            Enter("FruitButton");
            int[] targets = { 200, 300, 400, 700, 1100, 1500, 1200, 1500, 1500, 1800 };
            for (int level = 0; level < 10; level++)
            {
                // Levels are advanced before any play, with a score of 0, so each target shown is
                // that level's own value from the array.
                if (level > 0) Run("call FruitController.NextLevel");
                Assert.Equal("Level " + (level + 1), Text("LevelUI/Level"));
                Assert.Equal(targets[level].ToString(), Text("LevelUI/Target"));
            }
            StartLevel();
            // The tenth level's clock is 30 s.
            Assert.Equal("30", Text("UIPanel/Time"));
            for (int i = 0; i < 17; i++)
            {
                // Reloads at the 7th and 14th hits, so the magazine never empties over the 17
                // shots.
                if (i % 7 == 6) Run("gun white");
                Hit(2, 100);
            }
            // Stray hits on thrown fruit may freeze the clock for 5 s.
            EndClock();
            Run("wait 5.5");
            Assert.True(Active("GuoguanPanel"));
            // The tenth level is the last, so the cleared-level panel offers no next level.
            Assert.False(Active("NextLevelButton"));
            Assert.True(Game.GetScore() >= 1800);
            Run("click GuoguanHomeButton");
            // Going home from the last level must save the final score as the best and show it as
            // the best on the result panel.
            Assert.Equal(Game.GetScore(), Saved().bestScore1);
            Assert.Equal(Game.GetScore().ToString(), Text("ResultPanel/Best"));
        }

        [Fact]
        public void EveryBandOfLevelEightsDrawComesUp()
        {
            Enter("FruitButton");
            // Seven advances from level 1 reach level 8.
            for (int i = 0; i < 7; i++) Run("call FruitController.NextLevel");
            MethodInfo draw = typeof(FruitController).GetMethod("CreateDataNew", BindingFlags.Instance | BindingFlags.NonPublic);
            var seen = new bool[8];
            // Calls the private draw 1000 times and marks each fruit type it returns. A type of 8
            // or more would throw out of this array, and the check after the loop requires each of
            // types 0 to 7 to come up at least once.
            for (int i = 0; i < 1000; i++) seen[((FruitData)draw.Invoke(Game, null)).newFruitType] = true;
            Assert.All(seen, Assert.True);
        }

        [Fact]
        public void NewItemsAreShownOnTipCardsBeforeTheirLevel()
        {
            Enter("FruitButton");
            // Three advances reach level 4; StartButton then shows its tip cards instead of play.
            Run("call FruitController.NextLevel", "call FruitController.NextLevel", "call FruitController.NextLevel", "click StartButton");
            Assert.Equal("jiedu", Find<Image>("TipPanel/Image").sprite.name);
            Assert.Equal("Next", Text("TipPanel/TipButton/Text"));
            Run("click TipButton");
            // The second card is the last one, so its button reads Start, and play (with a 40 s
            // clock) begins only after it is clicked.
            Assert.Equal("gongnengjian2", Find<Image>("TipPanel/Image").sprite.name);
            Assert.Equal("Start", Text("TipPanel/TipButton/Text"));
            Assert.False(Active("UIPanel"));
            Run("click TipButton");
            Assert.True(Active("UIPanel"));
            Assert.Equal("40", Text("UIPanel/Time"));
        }

        [Fact]
        public void BottleTasksShowAndTickOff()
        {
            Enter("BottleButton");
            Run("call FruitController.NextLevel", "call FruitController.NextLevel", "call FruitController.NextLevel");
            // Bottle level 4 shows a score target and a task, and Tongguan repeats the required
            // score.
            Assert.Equal("Score:2600\n\nComplete 5 times of double hit.", Text("LevelUI/Target"));
            Assert.Equal("Required Score 2600", Text("Tongguan"));
            Run("call FruitController.NextLevel");
            // Level 5 replaces the score target with a milk-bottle task, so the required score
            // shown is 0.
            Assert.Equal("Hit 5 milk bottles\n\nComplete 5 times of double hit.", Text("LevelUI/Target"));
            Assert.True(Active("LevelUI/Niunai"));
            Assert.Equal("Required Score 0", Text("Tongguan"));
            StartLevel();
            Assert.Equal("8/8", Text("UIPanel/Zidan/Text"));
            Assert.Equal("Milk bottles:0/5", Text("UIPanel/Diaopai0/Text"));
            Assert.Equal("Complete 5 times of double hit.", Text("UIPanel/Diaopai1/Text"));
            Assert.False(Active("UIPanel/Diaopai2"));
            // Five type-3 hits complete the first task card. The sixth hit must tick the second
            // card, which stays unticked after five.
            for (int i = 0; i < 5; i++) Hit(3, 100);
            Assert.Equal("Milk bottles:5/5", Text("UIPanel/Diaopai0/Text"));
            Assert.True(Active("UIPanel/Diaopai0/Gou"));
            Assert.False(Active("UIPanel/Diaopai1/Gou"));
            Hit(3, 100);
            Assert.True(Active("UIPanel/Diaopai1/Gou"));
        }

        [Fact]
        public void BottleBulletsAreLimitedTheWhiteButtonReloadsAndTheLastShotEndsTheLevel()
        {
            Enter("BottleButton");
            Run("call FruitController.NextLevel", "call FruitController.NextLevel");
            StartLevel();
            // Level 3 starts with 8 in the magazine and 16 spare, and the unlimited-magazine label
            // of the fruit game is hidden.
            Assert.Equal("8/16", Text("UIPanel/Zidan/Text"));
            Assert.False(Active("Zidanjia"));
            // Nine misses: eight empty the magazine, and the ninth must change nothing.
            for (int i = 0; i < 9; i++) Miss();
            Assert.Equal("0/16", Text("UIPanel/Zidan/Text"));
            Run("gun white");
            // Reload takes 8 from the spares (0/16 → 8/8); after a hit, reload tops up one (7/8 →
            // 8/7).
            Assert.Equal("8/8", Text("UIPanel/Zidan/Text"));
            Hit(1, 100);
            Run("gun white");
            Assert.Equal("8/7", Text("UIPanel/Zidan/Text"));
            for (int i = 0; i < 8; i++) Miss();
            Run("gun white");
            // After 8 more misses, reload can move only the 7 spares left (0/7 → 7/0).
            Assert.Equal("7/0", Text("UIPanel/Zidan/Text"));
            for (int i = 0; i < 6; i++) Miss();
            Assert.False(Active("ResultPanel"));
            // The seventh of these misses fires the last bullet, and only then must the result
            // panel appear. The score goes to score4, not score1.
            Miss();
            Run("wait 0.3");
            Assert.Equal("0/0", Text("UIPanel/Zidan/Text"));
            Assert.True(Active("ResultPanel"));
            Assert.Equal(100, Saved().score4);
            Assert.Equal(0, Saved().score1);
        }

        [Fact]
        public void GasCanLosesTheLevelAndPoisonStopsShootingForFiveSeconds()
        {
            Enter("BottleButton");
            Run("click StartButton");
            // The first bottle level opens with a tip card before play.
            Assert.Equal("bottle_meiqiguan", Find<Image>("TipPanel/Image").sprite.name);
            Run("click TipButton");
            Assert.Equal("8/∞", Text("Zidanjia/Text"));
            Hit(0, 100);
            Hit(5);
            Assert.True(Active("StopShootingImage"));
            // While shooting is stopped, the trigger must not use a bullet: the count stays at 6,
            // down 2 from the two hits.
            Run("gun trigger");
            Assert.Equal("6/∞", Text("Zidanjia/Text"));
            Run("wait 5");
            Assert.False(Active("StopShootingImage"));
            // Type 4 ends the level at once, keeping and saving the 100 already scored.
            Hit(4);
            Assert.True(Active("ResultPanel"));
            Assert.Equal("100", Text("ResultPanel/Score"));
            Assert.Equal(100, Saved().score4);
        }

        [Fact]
        public void BottleClockAddsFiveSecondsAndFishDoublesScore()
        {
            Enter("BottleButton");
            StartLevel();
            int before = int.Parse(Text("UIPanel/Time"));
            // Type 6 adds 5 s in the bottle game, half of the fruit game's clock item.
            Hit(6, 100);
            Assert.Equal("+5s", Text("UIPanel/TimeTip/Text"));
            Assert.InRange(int.Parse(Text("UIPanel/Time")), before + 4, before + 5);
            Hit(7, 500);
            Assert.True(Active("DoubleImage"));
            Hit(0, 100);
            Assert.Equal("220", Text("UIPanel/Score"));
        }

        [Fact]
        public void ABottleComboOfMoreThanTenGivesAHundredShownAsSpecialOnAFish()
        {
            Enter("BottleButton");
            StartLevel();
            // Eleven hits in a row, with a reload before the eighth, so that the following fish
            // hit is the one that shows the +100.
            for (int i = 0; i < 11; i++)
            {
                if (i == 7) Run("gun white");
                Hit(0, 100);
            }
            Hit(7, 500);
            Assert.Equal("+100", Text("UIPanel/SpecialScoreTip/Text"));
            Assert.True(Active("DoubleImage"));
        }

        [Fact]
        public void PauseContinueReplayAndBackHome()
        {
            Enter("FruitButton");
            StartLevel();
            Hit(1, 30);
            Run("click PauseButton");
            Assert.True(Active("PausePanel"));
            // Pause stops game time entirely (timeScale 0), and Continue restores it to 1.
            Assert.Equal(0f, Time.timeScale);
            Run("click ContinueButton");
            Assert.False(Active("PausePanel"));
            Assert.Equal(1f, Time.timeScale);

            // Going back from pause ends the game with the result panel and saves 30 as the best
            // score.
            Run("click PauseButton", "click PauseBackButton");
            Assert.True(Active("ResultPanel"));
            Assert.Equal("30", Text("ResultPanel/Score"));
            Assert.Equal(30, Saved().bestScore1);
            // Replay must restore time to 1 and return to level 1, with the score back at 0 once
            // play starts.
            Run("click ReplayButton", "wait 3");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("Level 1", Text("LevelUI/Level"));
            StartLevel();
            Assert.Equal("0", Text("UIPanel/Score"));

            Run("click PauseButton", "click PauseBackButton", "click ResultHomeButton", "wait 3");
            Assert.Equal("01HomePage", Engine.ActiveScene);
        }

        [Fact]
        public void EscapeOpensTheExitDialogAndWithoutAGunTheReconnectViewComesEveryThreeSeconds()
        {
            // Entered without a gun, so the reconnect view must appear within 3 s of play.
            Enter("FruitButton", false);
            StartLevel();
            Run("wait 3");
            GameObject view = GameObject.Find("BL_View_prefab(Clone)");
            Assert.NotNull(view);
            // Back closes the view, but it must come back after another 3 s while no gun is
            // connected.
            Run("click Back", "wait 3");
            Assert.NotNull(GameObject.Find("BL_View_prefab(Clone)"));
            // A gun appears, the device is picked, and after 4 s the view must stay gone.
            Run("gun appear odev-1", "wait 3", "click Device0", "wait 4");
            Assert.Null(GameObject.Find("BL_View_prefab(Clone)"));

            // Escape opens the exit dialog and pauses time; Cancel closes it and resumes.
            Run("key Escape");
            Assert.True(Active("ExitGamePanel(Clone)"));
            Assert.Equal(0f, Time.timeScale);
            Run("click Cancel");
            Assert.False(Active("ExitGamePanel(Clone)"));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void CameraBackdropShowsStopsAndPlaysThePhoneCamera()
        {
            Enter("FruitButton");
            var ar = Object.FindObjectOfType<AR_Control>();
            Assert.True(ar.showObj.activeSelf);
            // The backdrop's renderer must show a WebCamTexture, which the two calls stop and
            // start.
            var picture = (WebCamTexture)ar.showObj.GetComponent<Renderer>().material.mainTexture;
            Assert.True(picture.isPlaying);
            Run("call AR_Control.CamDeviceStop");
            Assert.False(picture.isPlaying);
            Run("call AR_Control.CamDevicePlay");
            Assert.True(picture.isPlaying);
        }

        [Theory]
        [InlineData("WEBCAM_DEVICES")]
        [InlineData("CAMERA_OPEN")]
        public void WithoutACameraOrItsPermissionTheBackdropStaysHidden(string setting)
        {
            // Sets the setting named by the case to 0 before the scene loads; the finally block
            // removes it again so that it cannot affect other tests.
            Environment.SetEnvironmentVariable(setting, "0");
            try
            {
                Enter("FruitButton");
                var ar = Object.FindObjectOfType<AR_Control>();
                // Stopping the camera after a failed start must log no exception, and the backdrop
                // must stay hidden with no texture.
                Run("call AR_Control.CamDeviceStop");
                Assert.False(ar.showObj.activeSelf);
                Assert.Null(ar.showObj.GetComponent<Renderer>().material.mainTexture);
                Assert.DoesNotContain("Exception", Take());
            }
            finally { Environment.SetEnvironmentVariable(setting, null); }
        }
    }
}
