// The start and what every game shares, through the player: the home page and its games, the loading
// screen, the exit dialog, the language, the Bluetooth gun and the saved profile.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Checks start-up through the PlayerTest harness with clicks, keys, gun events and waits:
    /// entering and leaving each game from the home page, the scene controller's guard while
    /// loading, the exit dialog, the language taken from GAME_LANGUAGE, the Bluetooth device list
    /// and gun packets, and the saved profile. Tests that need the gun call ConnectGun first, and
    /// the language test clears its variable in finally so later tests see the default.
    /// </summary>
    public class StartTests : PlayerTest
    {
        [Fact]
        public void HomePageEntersEachGameWithLoadingAndComesBackByItsOwnWay()
        {
            Assert.Equal("01HomePage", Engine.ActiveScene);
            // Each game's button, its scene, then the buttons its screens show on the way back.
            string[][] games =
            {
                new[] { "FruitButton", "FruitGame", "StartButton", "PauseButton", "PauseBackButton", "ResultHomeButton" },
                new[] { "BottleButton", "FruitGame", "StartButton", "TipButton", "PauseButton", "PauseBackButton", "ResultHomeButton" },
                new[] { "MonsterButton", "initMonster", "Canvas/Pause", "HasPause/Back", "DoYouWantBack/ReallyBack" },
                new[] { "FireButton", "final", "ModeChoose/common", "ViewFireMain/PauseButton", "Pause/Back", "ReallyBack/Back" },
                new[] { "CarcaseButton", "CarcaseGame", "Menu", "QuitView/Sure" },
            };
            foreach (string[] game in games)
            {
                // After a quarter second the home scene is still shown with a loading percentage
                // from 10% to 90%, and one more second brings the game scene.
                Run("click " + game[0], "wait 0.25");
                Assert.Equal("01HomePage", Engine.ActiveScene);
                Assert.Matches("[1-9]0%", Find<Text>("Canvas/Loading(Clone)/Progress").text);
                Run("wait 1");
                Assert.Equal(game[1], Engine.ActiveScene);
                // The back-path buttons are clicked in order, and timeScale must be 1 afterwards,
                // so any pause on the way is undone.
                foreach (string back in game.Skip(2)) Run("click " + back);
                Run("wait 1");
                Assert.Equal("01HomePage", Engine.ActiveScene);
                Assert.Equal(1f, Time.timeScale);
            }
            // The bottle game also opens FruitGame, and since it runs after the fruit game it
            // leaves gameFrom at bottle.
            Assert.Equal(FruitController.GameFrom.bottle, FruitController.gameFrom);
            Run("click NetworkButton", "click ChoosePanel/Back", "wait 1");
            Assert.Equal("01HomePage", Engine.ActiveScene);
            Assert.Null(GameObject.Find("ChoosePanel"));
            Assert.Equal(1f, Time.timeScale);
            // The whole run's captured log must not mention a missing active object.
            Assert.DoesNotContain("no active object", Take());
        }

        [Fact]
        public void SceneControllerIgnoresAnEnterWhileLoading()
        {
            var controller = Singleton<SceneController>.Instance;
            // The second enter arrives while the first scene is still loading and is ignored, so
            // final is still the scene after 1.5 seconds.
            controller.EnterScene("final");
            controller.EnterScene("initMonster");
            Run("wait 1.5");
            Assert.Equal("final", Engine.ActiveScene);
        }

        [Fact]
        public void ExitDialogPausesCancelResumesAndOkQuits()
        {
            // Escape and the back key both open the dialog, which sets timeScale to 0; Cancel
            // closes it and restores 1, and Sure requests quit.
            Run("key Escape");
            Assert.NotNull(GameObject.Find("ExitGamePanel(Clone)"));
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(StringEN.exitString, Find<Text>("ExitGamePanel(Clone)/Text").text);
            Run("click ExitGamePanel(Clone)/Cancel");
            Assert.Null(GameObject.Find("ExitGamePanel(Clone)"));
            Assert.Equal(1f, Time.timeScale);
            Run("key back", "click ExitGamePanel(Clone)/Sure");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void ChineseSystemLanguageGivesChineseTexts()
        {
            Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Chinese");
            try
            {
                // With the variable set, both the exit text and the Bluetooth search label come
                // from the Chinese strings.
                Run("key Escape", "click BluetoothButton", "wait 0.2");
                Assert.Equal(StringCN.exitString, Find<Text>("ExitGamePanel(Clone)/Text").text);
                Assert.Equal("搜索设备中...", Find<Text>("BL_View_prefab(Clone)/BL_View/SearchText").text);
            }
            finally { Environment.SetEnvironmentVariable("GAME_LANGUAGE", null); }
        }

        [Fact]
        public void BluetoothViewListsGunsConnectsAndFails()
        {
            // Of the three devices announced, only odev-7 and ODEV-8 are listed, in that order,
            // and phone-x is left out.
            Run("click BluetoothButton", "gun appear phone-x 00:00:00:00:00:01", "gun appear odev-7 00:00:00:00:00:07", "gun appear ODEV-8 00:00:00:00:00:08", "wait 1");
            Assert.Equal("odev-7", Find<Text>("BL_View/List/Device0/Name").text);
            Assert.Equal("ODEV-8", Find<Text>("BL_View/List/Device1/Name").text);
            Assert.Null(GameObject.Find("BL_View/List/Device2"));

            // A device marked to fail shows Connection Failed; the other goes through
            // Connecting... to Connected and stores its address.
            Run("gun fail 00:00:00:00:00:08", "click BL_View/List/Device1", "wait 1");
            Assert.Equal("Connection Failed", Find<Text>("BL_View/List/Device1/State").text);
            Run("click BL_View/List/Device0");
            Assert.Equal("Connecting...", Find<Text>("BL_View/List/Device0/State").text);
            Run("wait 1");
            Assert.Equal("Connected", Find<Text>("BL_View/List/Device0/State").text);
            Assert.True(BluetothHelp.instance.IsCoonect);
            Assert.Equal("00:00:00:00:00:07", BluetothHelp.instance.CoonectUUID);
        }

        [Fact]
        public void BluetoothViewOpenedAgainKeepsTheGunConnected()
        {
            ConnectGun();
            // Reopened after 2.5 seconds, the view still shows the device as Connected.
            Run("click BL_View/Back", "click BluetoothButton", "wait 2.5");
            Assert.Equal("Connected", Text("BL_View/List/Device0/State"));
            Assert.True(BluetothHelp.instance.IsCoonect);
        }

        [Fact]
        public void GunPacketsReachTheGameOnceEach()
        {
            ConnectGun();
            var seen = new List<string>();
            var help = BluetothHelp.instance;
            help.shootAction = b => { if (b) seen.Add("shoot"); };
            help.sunandsteelAction = () => seen.Add("white");
            help.antitanAction = b => { if (b) seen.Add("red"); };
            help.forwardAction = b => { if (b) seen.Add("forward"); };
            help.retreatAction = b => { if (b) seen.Add("back"); };

            // A repeat packet while the trigger is held fires no second shoot, and each button
            // packet gives exactly one callback.
            Run("gun trigger down", "gun repeat", "gun trigger up", "gun white", "gun red", "gun forward", "gun back");
            Assert.Equal(new[] { "shoot", "white", "red", "forward", "back" }, seen);

            seen.Clear();
            // Back pressed while forward is still down gives no back callback.
            Run("gun forward down", "gun back down");
            Assert.Equal(new[] { "forward" }, seen);
        }

        [Fact]
        public void ProfileOutlastsARestart()
        {
            UserManager.UpdateUserName("ace");
            UserManager.UpdateScore3(40);
            // A fresh GamePlayer start stands in for a restart, and the name and score must still
            // load once PlayerPrefs points at the same file again.
            var next = new PhonePlayer.GamePlayer(Out);
            next.Start();
            PlayerPrefs.FilePath = PrefsFile;
            Assert.Equal("ace", UserManager.GetUserData().userName);
            Assert.Equal(40, UserManager.GetUserData().bestScore3);
        }
    }
}
