// The monster-wave game (initMonster), entered from the home page and played through the player:
// rounds from the stage table, the gun and its pickups, the monsters' FSM and the bosses, the HUD's
// pause, back, retry and death panel; then the rules these rest on.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MonsterTests : PlayerTest
    {
        /// <summary>
        /// The static singleton of the battle scene, null until that scene has created it.
        /// </summary>
        static BattleManager Battle { get { return BattleManager.instance; } }

        // Enters from the home page once the first round has read its row; the rounds go on only when asked.
        void Enter(bool gun = false, bool rounds = false)
        {
            if (gun) ConnectGun();
            Run("click MonsterButton");
            // Waits up to 6 s until the battle has read its first stage row into currentSC, so
            // that it is ready before anything is spawned.
            WaitFor(() => Battle != null && Field<StageConfig>(Battle, "currentSC") != null, 6);
            Assert.Equal("initMonster", Engine.ActiveScene);
            // Stops every coroutine running on the battle manager, so that no rounds spawn and
            // each test places its own monsters on an empty field.
            if (!rounds) Battle.StopAllCoroutines();
        }

        // Waits in steps of 0.1 s until the condition holds, at most the given game time.
        void WaitFor(System.Func<bool> done, float seconds)
        {
            // The condition is checked before each 0.1 s step, so a condition that already holds
            // costs no wait; the assert after the loop reports a timeout.
            for (float t = 0; t < seconds && !done(); t += 0.1f) Run("wait 0.1");
            Assert.True(done(), "not within " + seconds + " s");
        }

        static string State(GameObject monster)
        {
            // Names the FSM's current state by the runtime type of its private currentState, for
            // example StateMove.
            return Field<object>(monster.GetComponent<FSM>(), "currentState").GetType().Name;
        }

        // A monster of that type placed as BattleManager places its own.
        GameObject Spawn(EnemyType type, Vector3 at, bool boss = false)
        {
            // Takes the monster from the pool by its enum name. It is then added to enemiesList
            // and counted in enemiesAlive, so the battle's counts stay in step, as they must for
            // its end-of-round checks.
            GameObject go = MonsterManager.instance.Get(type.ToString());
            go.transform.position = at;
            go.GetComponent<Agent>().Init(1, boss);
            Battle.enemiesList.Add(go);
            Battle.enemiesAlive++;
            // One short wait gives the new monster a frame to start its FSM before a test reads
            // its state.
            Run("wait 0.1");
            return go;
        }

        static GameObject Item(string name, Vector3 at)
        {
            // Takes a pickup from the drop pool by name and places it, without waiting for a
            // frame.
            GameObject item = DropManager.instance.Get(name);
            item.transform.position = at;
            return item;
        }

        static GunController Gun { get { return Find<GunController>("LightningBallGUN"); } }
        /// <summary>
        /// currentGun is private, so it is read by reflection and compared as its ToString text.
        /// </summary>
        static string CurrentGun { get { return Field<object>(Gun, "currentGun").ToString(); } }
        static string HudText(string path) { return Text("Canvas/" + path); }

        [Fact]
        public void RoundsSpawnAtBornPointsChaseAttackAndTheBossRoundEnds()
        {
            Enter(rounds: true);
            var view = Find<ViewMain>("Canvas");
            Assert.Equal("R1", view.roundNum.sprite.name);
            WaitFor(() => Battle.enemiesList.Count > 0, 8);
            Vector3 p = Battle.enemiesList[0].transform.position;
            // The first spawned monster must stand within 3 units of one of the battle's born
            // points.
            Assert.Contains(Battle.bornPoints, b => (b.position - p).magnitude < 3);
            // The HUD's HP dropping below 1000 shows that a monster has reached the player and
            // attacked.
            WaitFor(() => HudText("HPNum") != "1000", 20);
            Assert.True(GunController.currentHP < 1000);

            Run("mouse 1");
            // Waits for round 1 to contain a boss, then gives the warning 0.2 s to fade in.
            WaitFor(() => Battle.currentRound == 1 && Battle.enemiesList.Any(e => e.GetComponent<Agent>().isBoss), 20);
            Run("wait 0.2");
            Assert.True(view.BossIsComming.material.color.a > 0);
            Assert.True(view.bossHP.gameObject.activeSelf);
            Assert.Equal(1f, view.bossHP.value);
            Run("mouse 1");
            // Once the boss round ends, round 2 begins, the boss bar is hidden and the round
            // sprite changes to R2.
            WaitFor(() => Battle.currentRound == 2, 15);
            Assert.False(view.bossHP.gameObject.activeSelf);
            Assert.Equal("R2", view.roundNum.sprite.name);
            Assert.Equal("0", HudText("BombNum"));
        }

        [Fact]
        public void TriggerHurtsTheMonsterLookedAtUntilItDiesAndScores()
        {
            Enter(true);
            GameObject bug = Spawn(EnemyType.Bug, new Vector3(0, 0, 40));
            var agent = bug.GetComponent<Agent>();
            Run("look " + bug.name, "gun trigger", "wait 0.3");
            // One pistol hit takes 60 HP, puts the bug into StateInjured and uses one of the 120
            // rounds.
            Assert.Equal(agent.HPMax - 60, agent.HP);
            Assert.Equal("StateInjured", State(bug));
            Assert.Equal("119", HudText("Ammo/AmmoNum"));
            Run("look " + bug.name, "gun trigger", "wait 0.3");
            Assert.Equal("StateDead", State(bug));
            // The second hit kills, and a bug is worth 10 points.
            Assert.Equal("10", HudText("Score/ScoreText"));
            Run("wait 2");
            // After 2 s the dead bug must be back in its pool, and both battle counts must be
            // zero.
            Assert.False(bug.activeSelf);
            Assert.Equal(0, Battle.enemiesAlive);
            Assert.Empty(Battle.enemiesList);
        }

        [Fact]
        public void WhiteReloadsForwardAndBackSwitchRedCallsTheAirStrikeWhileBombsLast()
        {
            Enter(true);
            Run("gun trigger", "wait 0.3", "gun trigger", "wait 0.3");
            Assert.Equal("118", HudText("Ammo/AmmoNum"));
            // White reloads the pistol from 118 back to 120 within 2 s.
            Run("gun white", "wait 2");
            Assert.Equal("120", HudText("Ammo/AmmoNum"));

            GameObject item = Item("elecGun", new Vector3(0, 5, 30));
            // Shooting the pickup takes it and switches to its gun with 15 rounds.
            Run("wait 0.1", "look " + item.name, "gun trigger", "wait 1");
            Assert.False(item.activeSelf);
            Assert.Equal("elecGun", CurrentGun);
            Assert.Equal(15, GunController.ElecBulletCount);
            // Forward and back cycle between the two guns held. White on the elec gun must not
            // change the gun.
            Run("gun forward", "wait 1");
            Assert.Equal("pistol", CurrentGun);
            Run("gun back", "wait 1");
            Assert.Equal("elecGun", CurrentGun);
            Run("gun white", "wait 1");
            Assert.Equal("elecGun", CurrentGun);

            GameObject bug = Spawn(EnemyType.Bug, new Vector3(10, 0, 40));
            // Three red presses 3.5 s apart use up all the bombs. Two aircraft must be present
            // right after the last press.
            Run("gun red", "wait 3.5", "gun red", "wait 3.5", "gun red", "wait 0.5");
            Assert.Equal(0, GunController.currentBomb);
            Assert.Equal("0", HudText("BombNum"));
            Assert.Equal(2, Object.FindObjectsOfType<FeijiControl>().Length);
            Run("wait 5");
            // The strike must kill the bug placed away from the line of fire and score it.
            Assert.False(bug.activeSelf);
            Assert.Equal("10", HudText("Score/ScoreText"));
        }

        [Fact]
        public void PickupsSendWhatTheirTypeGives()
        {
            Enter();
            // Starting from 300 HP, the HP pickups must bring HP to 1000, the most that is kept.
            GunController.currentHP = 300;
            var items = new[] { "HP", "HPSmall", "rockAmmo", "elecGun", "laserGun1", "iceGun", "laserGun2", "rocketGun" }
                .Select((n, i) => Item(n, new Vector3(i * 10, 5, 30))).ToList();
            Run("wait 0.1");
            // Killed is called on each pickup directly, so no shots are needed.
            foreach (var i in items) i.GetComponent<DropItem>().Killed();
            Assert.Equal(1000, GunController.currentHP);
            Assert.Equal("1000", HudText("HPNum"));
            Assert.Equal(3, GunController.currentBomb);
            // Expected ammo from the gun pickups, in order: elec 15, laser1 80, ice 15, laser2 50,
            // rockets 3.
            Assert.Equal(new[] { 15, 80, 15, 50, 3 }, new[] { GunController.ElecBulletCount, GunController.laser1Count, GunController.iceCount, GunController.laser2Count, GunController.rocketCount });
            Assert.All(items, i => Assert.False(i.activeSelf));
            Run("wait 1.5");
            // After 1.5 s the gun held is the rocket launcher.
            Assert.Equal("rocketLauncher", CurrentGun);

            Item("HPSmall", Vector3.zero);
            GunController.currentHP = 700;
            Run("wait 0.1");
            // FindObjectsOfType skips inactive objects, so the earlier pickups, now inactive,
            // leave this new one the only match; HPSmall adds 200 (700 → 900).
            Object.FindObjectsOfType<DropItem>().Single().Killed();
            Assert.Equal(900, GunController.currentHP);
        }

        [Fact]
        public void MonstersIdleMoveAttackMigrateAndAreStunnedByElectricAndIce()
        {
            Enter(true);
            GameObject bug = Spawn(EnemyType.Bug, new Vector3(0, 0, 60));
            Assert.Equal("StateMove", State(bug));
            // The bug must move until it is within 12 units of the player, attack, and then fall
            // idle.
            WaitFor(() => State(bug) == "StateAttack", 8);
            Assert.True((bug.transform.position - Battle.Player.transform.position).magnitude < 12);
            WaitFor(() => State(bug) == "StateIdle", 2);

            GameObject hydra = Spawn(EnemyType.Hydralisk, new Vector3(0, 0, 45));
            // A hydralisk placed at 45 must reach StateMigration within 6 s.
            WaitFor(() => State(hydra) == "StateMigration", 6);

            Run("key F2", "wait 1");
            // The HP is raised so that the shots stun the bug without killing it.
            bug.GetComponent<Agent>().HP = 100000;
            Run("look " + bug.name, "gun trigger");
            WaitFor(() => State(bug) == "StateElecState", 2);
            // While stunned, the bug's NavMeshAgent speed must be 0.
            Assert.Equal(0f, bug.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);
            Run("wait 1.2");
            // The stun from the gun chosen by F2 must still hold at about 1.2 s and must end
            // within 1.5 s more.
            Assert.Equal("StateElecState", State(bug));
            WaitFor(() => State(bug) != "StateElecState", 1.5f);

            Run("key F4", "wait 1", "look " + bug.name, "gun trigger");
            WaitFor(() => State(bug) == "StateElecState", 2);
            // The stun from the gun chosen by F4 must last past 5 s and end within 2.5 s more.
            Run("wait 5");
            Assert.Equal("StateElecState", State(bug));
            WaitFor(() => State(bug) != "StateElecState", 2.5f);
        }

        [Fact]
        public void QueenBlinksUltraliskSummonsLittleBossFiresAndRunsAwayInRoundFour()
        {
            Enter();
            GameObject queen = Spawn(EnemyType.Queen, new Vector3(0, 0, 60), true);
            Run("wait 4");
            Assert.Equal("StateAttackAndBlink", State(queen));
            // After blinking, the queen must stand exactly on one of the boss migration points.
            Assert.Contains(Battle.bossMigrationPoints, b => b.position == queen.transform.position);
            // Every monster is cleared between the bosses, so that each one's checks see only its
            // own summons.
            Battle.KillAll();
            Run("wait 0.5");

            GameObject ultra = Spawn(EnemyType.Ultralisk, new Vector3(0, 0, 60), true);
            WaitFor(() => Battle.enemiesList.Count > 1, 15);
            Assert.Equal("StateAttackAndSommon", State(ultra));
            // Everything after the ultralisk in the list is a summon, and each summon must be a
            // Bug or a Hydralisk.
            Assert.All(Battle.enemiesList.Skip(1), e => Assert.Contains(e.GetComponent<Agent>().enemyType, new[] { EnemyType.Bug, EnemyType.Hydralisk }));
            Battle.KillAll();
            Run("wait 0.5");

            // The round is set to 4 before spawning, so the little boss is created at double
            // scale.
            Battle.currentRound = 4;
            GameObject boss = Spawn(EnemyType.LittleBoss, new Vector3(0, 0, 60), true);
            Assert.Equal(new Vector3(2, 2, 2), boss.transform.localScale);
            int hp = GunController.currentHP;
            WaitFor(() => GunController.currentHP < hp, 10);
            var agent = boss.GetComponent<Agent>();
            // Integer division: with 300 HPMax, Hurt is 200. A hit of this size must make the boss
            // run away rather than die.
            agent.Hurt = agent.HPMax * 2 / 3;
            agent.GetInjured(boss.transform.position);
            Assert.Equal("StateRunawayAndDie", State(boss));
            Assert.Equal(StringEN.starCropBossRun, HudText("Message/Text"));
            Vector3 from = boss.transform.position;
            Run("wait 1");
            // Within 1 s it must move more than 20 units further from the origin, keeping within
            // 1° of the outward direction, and face that way.
            Assert.True(boss.transform.position.magnitude > from.magnitude + 20);
            Assert.True(Vector3.Angle(boss.transform.position - from, from) < 1);
            Assert.True(Vector3.Angle(boss.transform.forward, from) < 1);
            Run("wait 5");
            Assert.False(boss.activeSelf);
            // A boss that runs away scores nothing.
            Assert.Equal("0", HudText("Score/ScoreText"));
        }

        [Fact]
        public void PauseBackRetryDeathPanelScoreAndExitDialog()
        {
            Enter();
            Run("click Canvas/Pause");
            Assert.Equal(0f, Time.timeScale);
            Run("click Canvas/HasPause/GoOn");
            Assert.Equal(1f, Time.timeScale);
            Run("click Canvas/Pause", "click Canvas/HasPause/Back");
            // Back from pause asks for confirmation; ReturnGame must resume time.
            Assert.Equal(StringEN.exitStr, HudText("DoYouWantBack/Text"));
            Run("click Canvas/DoYouWantBack/ReturnGame");
            Assert.Equal(1f, Time.timeScale);

            Run("key Escape");
            Assert.Equal(0f, Time.timeScale);
            Run("click ExitGamePanel(Clone)/Cancel");
            Assert.Equal(1f, Time.timeScale);

            GameObject bug = Spawn(EnemyType.Bug, new Vector3(0, 0, 60));
            // Kills the first bug outright for 10 points, then lets a second bug attack while the
            // player has only 15 HP.
            bug.GetComponent<Agent>().Hurt = 1000;
            bug.GetComponent<Agent>().GetInjured(bug.transform.position);
            Spawn(EnemyType.Bug, new Vector3(0, 0, 20));
            GunController.currentHP = 15;
            // Death stops time and shows the death panel, and 10 must be saved as the best score5.
            WaitFor(() => Time.timeScale == 0, 10);
            Assert.True(Find<Transform>("Canvas/FuckIamDead") != null);
            Assert.Equal("10", HudText("FuckIamDead/MyScore"));
            Assert.Equal("Highest score :10", HudText("FuckIamDead/TopScore"));
            Assert.Equal(10, UserManager.GetUserData().bestScore5);

            // Retry must restore time, HP and score.
            Run("click Canvas/FuckIamDead/Retry", "wait 1");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("1000", HudText("HPNum"));
            Assert.Equal("0", HudText("Score/ScoreText"));
            Run("click Canvas/Pause", "click Canvas/HasPause/Back", "click Canvas/DoYouWantBack/ReallyBack", "wait 1");
            Assert.Equal("01HomePage", Engine.ActiveScene);
            // Going home from the retried game must save score5 as 0 and keep the earlier best of
            // 10.
            Assert.Equal(0, UserManager.GetUserData().score5);
            Assert.Equal(10, UserManager.GetUserData().bestScore5);
        }

        [Fact]
        public void StageTableWeightsPickTheOnlyMonsterAndDropEvenAtZero()
        {
            // Overwrites this entry of the stage table before entering, so that the first round
            // reads it. The checks that follow require two Mutalisks and a single elecGun drop.
            FileManager.instance.StageDic[1][1] = Row("1,1,3:1,,3,5,1,100,2:1");
            Enter(rounds: true);
            WaitFor(() => Battle.enemiesList.Count == 2, 10);
            Assert.All(Battle.enemiesList, e => Assert.Equal(EnemyType.Mutalisk, e.GetComponent<Agent>().enemyType));
            var m = Battle.enemiesList[0].GetComponent<Agent>();
            m.Hurt = 1000;
            m.GetInjured(m.transform.position);
            WaitFor(() => Object.FindObjectsOfType<DropItem>().Length == 1, 5);
            Assert.Equal(DropItemEnum.elecGun, Object.FindObjectOfType<DropItem>().itemType);
        }

        static StageConfig Row(string line)
        {
            var sc = new StageConfig();
            // The split keeps empty fields as empty strings, so each value stays in its own
            // position.
            sc.setTable(line.Split(','));
            return sc;
        }

        [Fact]
        public void PistolFiresAllItsRoundsAndPickupDuringReloadStillSwitches()
        {
            Enter();
            // The 121st call must fire nothing: 120 calls empty the pistol and leave 120 bullets
            // in the scene.
            for (int i = 0; i < 121; i++) Gun.ShootPistol();
            Assert.Equal(0, GunController.currentAmmo);
            Assert.Equal(120, Object.FindObjectsOfType<Bullet>().Length);

            Run("wait 2", "key R", "wait 0.3", "key F2", "wait 0.5");
            // F2 during reload starts a switch that must still be unfinished at 0.5 s, finished by
            // 0.9 s, and followed by the idle state.
            Assert.False(Field<bool>(Gun, "switchGunFinish"));
            Run("wait 0.4");
            Assert.True(Field<bool>(Gun, "switchGunFinish"));
            Run("wait 0.1");
            Assert.Equal("idle", Field<object>(Gun, "currentState").ToString());
            Run("key X", "wait 1");
            Assert.Equal("pistol", CurrentGun);
        }

        [Fact]
        public void RocketBlastsOnceAndStopsWhereItHit()
        {
            Enter(true);
            GameObject bug = Spawn(EnemyType.Bug, new Vector3(0, 0, 40));
            bug.GetComponent<Agent>().HP = 100000;
            Run("key F1", "wait 1", "look " + bug.name, "gun trigger");
            WaitFor(() => bug.GetComponent<Agent>().HP < 100000, 2);
            // The rocket gun chosen by F1 must take 1600 HP in one blast.
            Assert.Equal(100000 - 1600, bug.GetComponent<Agent>().HP);
            var rocket = Object.FindObjectOfType<Rocket>();
            Vector3 at = rocket.transform.position;
            Run("wait 0.2");
            // The rocket must stay where it hit, and a bug placed there afterwards must not
            // trigger a second blast.
            Assert.Equal(at, rocket.transform.position);
            Spawn(EnemyType.Bug, at);
            Assert.Equal(100000 - 1600, bug.GetComponent<Agent>().HP);

            // A shot fired at nothing must show its hit effect between 2.9 s and 3.3 s after
            // firing, and only once.
            Run("wait 1", "look 0 180 0", "gun trigger", "wait 2.9");
            Assert.DoesNotContain(Object.FindObjectsOfType<Effect>(), e => e.gameObject.name.StartsWith("SeekerHit"));
            Run("wait 0.4");
            Assert.Single(Object.FindObjectsOfType<Effect>(), e => e.gameObject.name.StartsWith("SeekerHit"));
            Run("wait 1", "look 0 180 0", "gun trigger", "wait 2.7");
            // A further shot must show no hit effect within its first 2.7 s.
            Assert.DoesNotContain(Object.FindObjectsOfType<Effect>(), e => e.gameObject.name.StartsWith("SeekerHit"));
        }

        [Fact]
        public void APistolBulletReusedAfterAHitFliesItsFullTime()
        {
            Enter(true);
            // The bug is placed far away, so the first bullet hits late; a shot fired behind the
            // player afterwards must still be flying 1 s later, as the single bullet left.
            GameObject bug = Spawn(EnemyType.Bug, new Vector3(0, 0, 200));
            bug.GetComponent<Agent>().HP = 100000;
            Run("look " + bug.name, "gun trigger");
            WaitFor(() => bug.GetComponent<Agent>().HP < 100000, 2);
            Run("wait 0.5", "look 0 180 0", "gun trigger", "wait 1");
            Assert.Single(Object.FindObjectsOfType<Bullet>());
        }

        [Fact]
        public void FsmAcceptsOnlyItsStatesTransitions()
        {
            Enter();
            GameObject bug = Spawn(EnemyType.Bug, new Vector3(0, 0, 80));
            var agent = bug.GetComponent<Agent>();
            Assert.Equal("StateMove", State(bug));
            // Attack must be refused in StateMove, while elecBlock must be accepted.
            agent.HandleAction(ActionFactory.CreateAction(ActionType.attack));
            Assert.Equal("StateMove", State(bug));
            agent.HandleAction(ActionFactory.CreateAction(ActionType.elecBlock));
            Assert.Equal("StateElecState", State(bug));
            agent.HandleAction(ActionFactory.CreateAction(ActionType.injured));
            // A stunned bug must ignore injured and move.
            agent.HandleAction(ActionFactory.CreateAction(ActionType.move));
            Assert.Equal("StateElecState", State(bug));
            agent.HandleAction(ActionFactory.CreateAction(ActionType.dead));
            Assert.Equal("StateDead", State(bug));
            // Dead is accepted from the stun, and nothing must move the bug out of StateDead.
            agent.HandleAction(ActionFactory.CreateAction(ActionType.injured));
            Assert.Equal("StateDead", State(bug));
        }
    }
}
