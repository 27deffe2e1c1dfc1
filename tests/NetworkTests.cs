// The network game through the player: the lobby in the home page (create, slots, sides, ready,
// search, join, back) and the battle against bots (shoot, switch, reload, hit, death, watching,
// taking over a bot, rounds, scoreboard, score), then the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Drives the network mode through the PlayerTest harness with scripted clicks, gun events and
    /// waits, then checks the lobby panels, the battle scene objects and the manager counters. Each
    /// test builds a room with CreateRoom, shapes the seats with Slot and Close, and calls
    /// StartBattle, so the order is room first, then slots, then Ready. The constructor points
    /// GAME_IP at a loopback address, and Dispose puts the earlier value back before the base
    /// cleanup runs. Bots, Me and Manager search the scene again on every call, so they always
    /// reflect the objects alive at that moment.
    /// </summary>
    public class NetworkTests : PlayerTest
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the value from before
        /// the override, even null, for Dispose to restore.
        /// </summary>
        readonly string m_GameIp = Environment.GetEnvironmentVariable("GAME_IP");
        /// <summary>
        /// The last part of this address, 23, is what the lobby shows as the room number in the
        /// first test.
        /// </summary>
        public NetworkTests() { Environment.SetEnvironmentVariable("GAME_IP", "127.0.0.23"); }
        public override void Dispose() { Environment.SetEnvironmentVariable("GAME_IP", m_GameIp); base.Dispose(); }

        /// <summary>
        /// Opens the create panel, runs the extra picks such as round or level, then confirms and
        /// waits one second for the lobby; with no arguments, before is an empty array.
        /// </summary>
        void CreateRoom(params string[] before) { Run("click NetworkButton", "click ChoosePanel/Create"); Run(before); Run("click CreateRoomPanel/OK", "wait 1"); }
        /// <summary>
        /// Clicks a cell on one side and picks an entry from the choice list: choice 2 gave an
        /// officer and choice 3 stores 3 for that cell in the side's computer array.
        /// </summary>
        void Slot(string side, int cell, int choice) { Run("click " + side + "Cells/Cell" + cell, "click ComputerChoose/Choice" + choice); }
        /// <summary>
        /// Cells are closed one at a time in the order given, each as choice 3.
        /// </summary>
        void Close(string side, params int[] cells) { foreach (int c in cells) Slot(side, c, 3); }
        /// <summary>
        /// One second after Ready is enough in these tests for the NetworkBattle scene and its bots
        /// to exist.
        /// </summary>
        void StartBattle() { Run("click LobbyPanel/Ready", "wait 1"); }
        /// <summary>
        /// Filters every NPCControl by faction, so a closed slot shows up as a missing bot.
        /// </summary>
        static List<NPCControl> Bots(Factions f) { return Object.FindObjectsOfType<NPCControl>().Where(n => n.npcFaction == f).ToList(); }
        /// <summary>
        /// Single throws unless exactly one PlayerConterl is the local player, so using Me also
        /// checks that the battle spawned one.
        /// </summary>
        static PlayerConterl Me { get { return Object.FindObjectsOfType<PlayerConterl>().Single(p => p.isLocalPlayer); } }
        static NPCManager Manager { get { return Find<NPCManager>("NPCManager"); } }

        [Fact]
        public void LobbyCreatesARoomSetsSlotsAndSidesAndStartsTheBattle()
        {
            Run("click NetworkButton");
            Assert.NotNull(GameObject.Find("ChoosePanel"));
            Run("click ChoosePanel/Create", "click CreateRoomPanel/OK", "wait 1");
            Assert.Equal("23", Find<Text>("LobbyPanel/RoomNumber").text);
            // The creator takes red seat 0, so the player's lobby entry replaces that cell while
            // blue cell 0 starts as a soldier bot.
            Assert.NotNull(GameObject.Find("RedCells/LobbyMyPlayer(Clone)"));
            Assert.Null(GameObject.Find("RedCells/Cell0"));
            Assert.Contains("soldier", Find<Text>("BlueCells/Cell0/Name").text);

            // Moving to blue frees red cell 0, which comes back as an ordinary cell.
            Run("click LobbyPanel/Blue", "wait 0.2");
            Assert.NotNull(GameObject.Find("BlueCells/LobbyMyPlayer(Clone)"));
            Assert.NotNull(GameObject.Find("RedCells/Cell0"));
            Slot("Red", 1, 2);
            Close("Red", 3);
            Close("Blue", 2);
            Assert.Contains("officer", Find<Text>("RedCells/Cell1/Name").text);
            // A closed cell shows an Open child object.
            Assert.NotNull(GameObject.Find("RedCells/Cell3/Open"));

            StartBattle();
            Assert.Equal("NetworkBattle", Engine.ActiveScene);
            Assert.Equal(Factions.Blue, Me.pFaction);
            // Red has four bots: cells 0, 2 and 4 at level 0, and the officer in cell 1 at level
            // 2; cell 3 is closed.
            Assert.Equal(new[] { 0, 0, 0, 2 }, Bots(Factions.Red).Select(b => b.npcLV).OrderBy(l => l));
            Assert.Equal(3, Bots(Factions.Blue).Count);
            // The manager lists count the player too: red has four bots, and blue has three bots
            // plus the player, since blue cell 2 is closed.
            Assert.Equal(4, Manager.RedList.Count);
            Assert.Equal(4, Manager.BlueList.Count);
        }

        [Fact]
        public void CreateRoomTakesThePickedRoundsAndLevel()
        {
            // Round2 sets jushu to 5, and Level1 turns the default blue bot from a soldier into a
            // captain.
            CreateRoom("click CreateRoomPanel/Round2", "click CreateRoomPanel/Level1");
            Assert.Equal(5, LobbyManager.s_Singleton.jushu);
            Assert.Contains("captain", Find<Text>("BlueCells/Cell0/Name").text);
        }

        [Fact]
        public void LobbySearchFindsNoRoomJoiningByNumberFailsAndBackGoesHome()
        {
            Run("click NetworkButton", "click ChoosePanel/Search", "wait 1");
            Assert.NotNull(GameObject.Find("RoomPanel"));
            Assert.Null(GameObject.Find("RoomPanel/Room0"));

            Run("call InputField.set_text 7", "click RoomPanel/Enter", "wait 1");
            Assert.Contains("127.0.0.7", Take());
            Assert.Equal("Failed to join the room", Find<Text>("Toast").text);
            Assert.NotNull(GameObject.Find("RoomPanel"));

            Run("click RoomPanel/Back");
            Assert.NotNull(GameObject.Find("ChoosePanel"));
            // After Back the home scene stays loaded, but the network panels and background are
            // gone and the home buttons show.
            Run("click ChoosePanel/Back", "wait 2");
            Assert.Equal("01HomePage", Engine.ActiveScene);
            Assert.Null(GameObject.Find("ChoosePanel"));
            Assert.Null(GameObject.Find("BgImage"));
            Assert.NotNull(GameObject.Find("NetworkButton"));
        }

        [Fact]
        public void CheckEnterRefusesOnlyWhenEveryPlayerWouldFaceClosedSlots()
        {
            CreateRoom();
            LobbyPanel lobby = LobbyPanel._instance;
            // With all five blue cells closed, blueComputers holds 3 for each of them.
            Close("Blue", 0, 1, 2, 3, 4);
            Run("wait 0.1");
            Assert.Equal(new[] { 3, 3, 3, 3, 3 }, lobby.blueComputers);
            // One player alone may always start, whatever the slots.
            Assert.True(lobby.CheckEnter());

            // A second lobby player is built from the prefab and given side 0, which puts it on
            // red beside the creator.
            var other = Object.Instantiate(Resources.Load<GameObject>("Network/LobbyMyPlayer")).GetComponent<LobbyMyPlayer>();
            other.side = 0;
            lobby.AddPlayer(other);
            Run("wait 0.1");
            Assert.Equal(2, lobby.GetRedCount());
            Assert.Equal(0, lobby.GetBlueCount());
            // With two red players the first two entries read 4, and the other three read 0.
            Assert.Equal(new[] { 4, 4, 0, 0, 0 }, lobby.redComputers);
            // Two players facing a blue side with every seat closed are refused, and the refusal
            // is shown as a toast.
            Assert.False(lobby.CheckEnter());
            Assert.Equal("can not choose the same team", Find<Text>("Toast").text);

            // Reopening blue cell 4 with choice 1 gives the two players an opponent, so entering
            // is allowed again.
            Slot("Blue", 4, 1);
            Run("wait 0.1");
            Assert.True(lobby.CheckEnter());
        }

        [Fact]
        public void BattlePlayerSwitchesToTheSniperShootsABotReloadsAndWinsTheGame()
        {
            ConnectGun();
            Run("click BL_View/Back");
            CreateRoom();
            // The player holds red seat 0, so closing cells 1 to 4 on both sides leaves only
            // blue's cell 0 bot.
            Close("Red", 1, 2, 3, 4);
            Close("Blue", 1, 2, 3, 4);
            StartBattle();
            NPCControl bot = Bots(Factions.Blue).Single();
            Assert.Empty(Bots(Factions.Red));

            // The red gun button selects the red sniper rifle, and the Cross/L object is gone.
            Run("gun red");
            var guns = Object.FindObjectOfType<GunController1>();
            Assert.Equal(GunType.red_sniperRifle, guns.show_gun_type);
            Assert.Null(GameObject.Find("Cross/L"));

            // One pull takes the lone bot to 0 HP, gives one kill and 10 points, and uses one of
            // five bullets.
            Run("look Bot(Clone)", "gun trigger down", "wait 0.3", "gun trigger up");
            Assert.Equal(0, bot.npcHP);
            Assert.Equal(1, Me.kill);
            Assert.Equal(10, Me.score);
            Assert.Equal("4/5", Find<Text>("Canvas/Bullets").text);
            Assert.NotNull(GameObject.Find("Honour/Image"));

            // White starts a reload: the count shows 0/5 at once and 5/5 after 1.6 more seconds.
            Run("gun white", "wait 0.1");
            Assert.Equal("0/5", Find<Text>("Canvas/Bullets").text);
            Run("wait 1.6");
            Assert.Equal("5/5", Find<Text>("Canvas/Bullets").text);
            Assert.Equal(FSMActionID.Dead, bot.npcActionID);
            // The only blue bot is dead, so the match ends in a red win and the score board offers
            // Home and Lobby.
            Assert.True(Manager.isBigEnd);
            Assert.Equal(1, Manager.redWin);
            Assert.NotNull(GameObject.Find("GameIntegralEdition/Home"));
            Assert.NotNull(GameObject.Find("GameIntegralEdition/Lobby"));
            Assert.Equal("1", Find<Text>("GameIntegralEdition/RedWins").text);
            // The player's row holds the kill count before the closing color tag, then 0 and the
            // score 10.
            Assert.Contains("1</color> / 0 / 10", Find<Text>("GameIntegralEdition/Red0/KDS").text);
            // The 10 points reach the saved profile as score6.
            Assert.Equal(10, UserManager.GetUserData().score6);
        }

        [Fact]
        public void HoldingWhiteWithTheBlueSniperOpensTheScope()
        {
            ConnectGun();
            CreateRoom();
            Run("click LobbyPanel/Blue", "wait 0.2");
            StartBattle();
            // Holding white with the red sniper narrows the main camera from 60 to 20 degrees, and
            // releasing white restores 60.
            Run("gun red", "gun white down");
            Assert.Equal(20f, Camera.main.fieldOfView);
            Run("gun white up");
            Assert.Equal(60f, Camera.main.fieldOfView);
        }

        [Fact]
        public void BattlePlayerIsHitDiesWatchesAndTakesOverALivingBot()
        {
            CreateRoom();
            Close("Red", 2, 3, 4);
            // Red holds the player and the cell 1 bot, and blue is left empty.
            Close("Blue", 0, 1, 2, 3, 4);
            StartBattle();
            PlayerConterl me = Me;
            NPCControl mate = Bots(Factions.Red).Single();

            // Two hits of 60 take the player from 100 to 40 and then to 0, one death, and the
            // match does not end.
            me.GetComponent<InfoConterl>().GetHit(60);
            Run("wait 0.1");
            Assert.Equal("40", Find<Text>("Canvas/HP").text);
            me.GetComponent<InfoConterl>().GetHit(60);
            Run("wait 0.1");
            Assert.Equal(0, me.playHP);
            Assert.Equal(1, me.deadCount);
            Assert.False(Manager.isBigEnd);

            // Each Beholder click moves the watch; up to 30 clicks are tried until FastReload
            // appears, which here happens once the camera rig follows the living teammate.
            for (int i = 0; i < 30 && GameObject.Find("Canvas/FastReload") == null; i++) Run("click Canvas/Beholder");
            Transform rig = GameObject.Find("CameRotaion").transform;
            Assert.Equal(mate.transform, rig.parent);
            Assert.NotNull(GameObject.Find("Canvas/FastReload"));

            Vector3 at = mate.transform.position;
            // Taking over swaps bodies: the bot drops to 0 HP, the player comes back with 100 HP
            // within half a unit of the bot's spot, and the rig returns to the player.
            Run("click Canvas/FastReload", "wait 0.5");
            Assert.Equal(0, mate.npcHP);
            Assert.Equal(100, me.playHP);
            Assert.True(Vector3.Distance(at, me.transform.position) < 0.5f);
            Assert.Equal(me.transform, rig.parent);
            Assert.Null(GameObject.Find("Canvas/Beholder"));
            Assert.False(Manager.isBigEnd);
        }

        [Fact]
        public void BotIsHitFleesAtLowHpDiesAndTheRoundEndsThenEveryoneIsReset()
        {
            // Round0 then Round1 leaves jushu at 3, so the later pick wins.
            CreateRoom("click CreateRoomPanel/Round0", "click CreateRoomPanel/Round1");
            Assert.Equal(3, LobbyManager.s_Singleton.jushu);
            Close("Red", 1, 2, 3, 4);
            Close("Blue", 1, 2, 3, 4);
            StartBattle();
            NPCControl bot = Bots(Factions.Blue).Single();
            var info = bot.GetComponent<InfoConterl>();
            PlayerConterl me = Me;

            // A hit of 30 puts the bot in Gethit; within 0.7 seconds it leaves that state and its
            // agent speed is back to pSpeed.
            info.GetHit(30);
            Assert.Equal(FSMActionID.Gethit, bot.npcActionID);
            Run("wait 0.7");
            Assert.NotEqual(FSMActionID.Gethit, bot.npcActionID);
            Assert.Equal(bot.pSpeed, bot.npcAgent.speed);
            // A further 45 leaves the bot at 25 HP, and it then flees.
            info.GetHit(45);
            Run("wait 0.7");
            Assert.Equal(FSMActionID.Escape, bot.npcActionID);
            // The last 30 kills the bot: red takes the first of three rounds, the counter reads
            // 2/3, and the board shows a timer instead of ending the match.
            info.GetHit(30);
            Run("wait 1");
            Assert.Equal(FSMActionID.Dead, bot.npcActionID);
            Assert.Equal(1, bot.deadCount);
            Assert.Equal(1, Manager.redWin);
            Assert.Equal(1, Manager.currJishu);
            Assert.False(Manager.isBigEnd);
            Assert.NotNull(GameObject.Find("GameIntegralEdition/Time"));
            Assert.Equal("2/3", Find<Text>("Canvas/Round").text);

            // Hurting the player first shows that the reset also refills the player; the loop
            // allows up to 200 plain waits for the bot to return.
            me.GetComponent<InfoConterl>().GetHit(20);
            for (int i = 0; i < 200 && bot.npcHP == 0; i++) Run("wait");
            Assert.Equal(100, bot.npcHP);
            Assert.Equal(100, me.playHP);
            // The reset puts the player back at z = -16, checked to two decimal places.
            Assert.Equal(-16f, me.transform.position.z, 2);
            Run("wait 1");
            Assert.NotEqual(FSMActionID.Dead, bot.npcActionID);
            Assert.Null(GameObject.Find("GameIntegralEdition"));
        }

        // A bullet that the local player fired for a side, one step in front of a bot's hit box, flying at it.
        void Shoot(NPCControl target, string box, Factions side, int hitBlood = 30)
        {
            // The hit box is a child of the bot's RedPerson object; a wrong box name gives null
            // and fails on the next line.
            Transform t = target.transform.Find("RedPerson/" + box);
            // The bullet spawns one unit to the right of the box, facing left, so it flies
            // straight into it.
            var b = Object.Instantiate(Resources.Load<GameObject>("Network/Bullet"), t.position + Vector3.right, Quaternion.LookRotation(Vector3.left)).GetComponent<BulletControl>();
            // Setting use to the local player is what credits the kill and score in the test
            // below.
            b.use = Me.gameObject;
            b.bFaction = side;
            b.hitBlood = hitBlood;
            // One wait lets the bullet move and hit.
            Run("wait");
        }

        [Fact]
        public void BulletDamageByHitBoxKillScoreAndFriendlyFireOnlyAtLevelTwo()
        {
            CreateRoom();
            Close("Red", 3, 4);
            Close("Blue", 0, 1, 2, 3, 4);
            StartBattle();
            NPCControl first = Bots(Factions.Red)[0], second = Bots(Factions.Red)[1];

            // At the default level a red bullet does not hurt a red bot, while a blue body hit
            // takes 30 and gives no score.
            Shoot(first, "Head", Factions.Red);
            Assert.Equal(100, first.npcHP);
            Shoot(first, "Body", Factions.Blue);
            Assert.Equal(70, first.npcHP);
            Assert.Equal(0, Me.score);
            // A blue head hit clears the remaining 70, kills the bot, scores 20 and shows the
            // HeadShot marker.
            Shoot(first, "Head", Factions.Blue);
            Assert.Equal(0, first.npcHP);
            Assert.Equal(20, Me.score);
            Assert.Equal(1, Me.kill);
            Assert.NotNull(GameObject.Find("Canvas/HeadShot"));

            // At level 2 red bullets hurt red bots: 30 and then 100, and the kill is counted but
            // the score stays at 20.
            LobbyManager.s_Singleton.level = 2;
            Shoot(second, "Body", Factions.Red);
            Assert.Equal(70, second.npcHP);
            Shoot(second, "Body", Factions.Red, 100);
            Assert.Equal(0, second.npcHP);
            Assert.Equal(20, Me.score);
            Assert.Equal(2, Me.kill);
            Assert.False(Manager.isBigEnd);
        }

        [Fact]
        public void BackFromTheBattleGoesHomeOrToTheLobbyAndARoomCanBeMadeAgain()
        {
            CreateRoom();
            StartBattle();
            // Menu on the battle score board asks for confirmation, and OK goes home with the
            // server stopped.
            Run("click ScoreButton", "click GameIntegralEdition/Menu");
            Assert.NotNull(GameObject.Find("TipToMenuPop"));
            Run("click TipToMenuPop/OK", "wait 2");
            Assert.Equal("01HomePage", Engine.ActiveScene);
            Assert.Null(GameObject.Find("ChoosePanel"));
            Assert.False(NetworkServer.active);

            CreateRoom();
            StartBattle();
            Assert.Equal("NetworkBattle", Engine.ActiveScene);
            // OnBackClick also goes home but opens the choose panel, and from there a new room
            // works as before.
            Run("call GameSceneUIController.OnBackClick", "wait 2");
            Assert.Equal("01HomePage", Engine.ActiveScene);
            Assert.NotNull(GameObject.Find("ChoosePanel"));
            Run("click ChoosePanel/Create", "click CreateRoomPanel/OK", "wait 1");
            Assert.NotNull(GameObject.Find("RedCells/LobbyMyPlayer(Clone)"));
        }
    }
}
