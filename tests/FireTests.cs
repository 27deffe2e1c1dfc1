// The fire game ("final"), driven through the player: the mode choice, zones and their waves,
// stones and gates, FireGun and its weapons, moving, HP, and the pause, back and exit screens.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each case enters the fire scene through Enter and steers with Run steps, Walk and Hunt. It
    /// then reads FireManager, FireGun's static HP and Score, the pools, and UI texts.
    /// </summary>
    public class FireTests : PlayerTest
    {
        /// <summary>
        /// Invariant formatting keeps a dot as the decimal mark in look and wait steps, whatever
        /// the machine's culture.
        /// </summary>
        static string F(float v) { return v.ToString(CultureInfo.InvariantCulture); }

        void Enter(string mode = "common", bool gun = true)
        {
            if (gun) ConnectGun();
            Run("click FireButton", "wait 3");
            // A null mode stops on the mode-choice screen. Otherwise the mode is clicked and the
            // view is set to 0 0 0, so forward walks along plus z.
            if (mode != null) Run("click ModeChoose/" + mode, "wait 1", "look 0 0 0", "wait 0.5");
        }

        // Holds the trigger and keeps the gun on the nearest live monster, closing tips as they come.
        void Hunt(float seconds)
        {
            Run("gun trigger down");
            // Re-aims every 0.3 s of game time, so moving monsters stay in the sights; 25 s gives
            // about 84 rounds of aiming. An open MessageTip is closed by its button first.
            for (float t = 0; t < seconds; t += 0.3f)
            {
                if (GameObject.Find("MessageTip") != null) Run("click MessageTip/Button");
                Transform cam = Camera.main.transform;
                // A live monster here is one whose Agent is enabled, not dead and above 0 HP. The
                // nearest is measured from the main camera.
                Agent near = Object.FindObjectsOfType<Agent>().Where(a => a.enabled && !a.isDead && a.HP > 0)
                    .OrderBy(a => (a.transform.position - cam.position).magnitude).FirstOrDefault();
                if (near != null)
                {
                    // Aims at the center of the collider's bounds, turning that direction into
                    // Euler angles for the look step.
                    Vector3 e = Quaternion.LookRotation(near.GetComponent<Collider>().bounds.center - cam.position).eulerAngles;
                    Run("look " + F(e.x) + " " + F(e.y) + " " + F(e.z));
                }
                Run("wait 0.3");
            }
            // Ends facing 0 0 0, the same as after Enter, so a following Walk keeps its direction.
            Run("gun trigger up", "look 0 0 0");
        }

        /// <summary>
        /// Holds a direction button of the gun, forward or back, for the given seconds.
        /// </summary>
        void Walk(float seconds, string button = "forward") { Run("gun " + button + " down", "wait " + F(seconds), "gun " + button + " up"); }

        // Puts the player at a zone's entry, as a warp gate does.
        static void PutAt(string zone) { GameObject.Find("Capsule").transform.position = GameObject.Find(zone + "/In").transform.position; }

        [Fact]
        public void ModeChoiceWaitsPausedAndHardGivesGatesRandomIds()
        {
            // Before a mode is chosen time is stopped, so 2 s of forward leave the player's z at
            // 0. Hard resumes time and gives the three stage-two gates the ids 1 to 3 and the two
            // final gates 1 and 2, in any order; the asserts therefore sort them.
            Enter(null);
            Assert.Equal("final", Engine.ActiveScene);
            Assert.Equal(0f, Time.timeScale);
            Run("gun forward down", "wait 2");
            Assert.Equal(0f, GameObject.Find("Capsule").transform.position.z, 3);
            Run("click ModeChoose/hard", "wait 0.5");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Active("Canvas/ViewFireMain/ModeChoose"));
            Assert.Equal(new[] { 1, 2, 3 }, Find<WarpGateManager>("WarpGates").StageTwoGate.Select(g => g.GetComponentInChildren<WarpGateTrigger>(true).getMyRandomID).OrderBy(i => i));
            Assert.Equal(new[] { 1, 2 }, Find<WarpGateManager>("WarpGates").TheFinalWarpGate.Select(g => g.GetComponentInChildren<WarpGateTrigger>(true).getMyRandomID).OrderBy(i => i));
        }

        [Fact]
        public void ZoneOneWavesAtBornPointsThenItsGateOpens()
        {
            Enter();
            // Half a second of walking enters zone 1, turning its Trigger off and BlockBack on.
            // After 1.5 s every enemy stands within 3.5 of a born point, and 2 are alive.
            Walk(0.5f);
            Assert.Equal(1, FireManager.instance.currentZone.ID);
            Assert.False(Active("Zone1/Trigger"));
            Assert.True(Active("Zone1/BlockBack"));
            Run("wait 1.5");
            var born = FireManager.instance.currentZone.bornPoints.Select(b => b.position).ToList();
            Assert.All(FireManager.instance.enemies, e => Assert.Contains(born, p => (p - e.transform.position).magnitude < 3.5f));
            Assert.Equal(2, FireManager.instance.enemiesAlive);
            // 25 s of hunting clears both, which hides the gate and scores 60; 8 s of walking then
            // reaches zone 2.
            Hunt(25);
            Assert.Equal(0, FireManager.instance.enemiesAlive);
            Assert.False(Active("Zone1/Gate"));
            Assert.Equal("60", Text("Canvas/ViewFireMain/ScorePanel/Score"));
            Walk(8);
            Assert.Equal(2, FireManager.instance.currentZone.ID);
        }

        [Fact]
        public void ZoneTwoBossWakesTheStonesWhoseDeathsShowGates()
        {
            Enter();
            PutAt("Zone2");
            Walk(0.5f);
            // The first hunt brings a YanShiGuai boss and enables every zone stone's Agent as a
            // stone. The second kills the stones, which shows the three stage-two gates and the
            // arrow and hides the zone gate.
            Hunt(25);
            Assert.Contains(Object.FindObjectsOfType<Agent>(), a => a.isBoss && a.enemyType == EnemyType.YanShiGuai);
            Assert.All(FireManager.instance.currentZone.zoneStones, s => Assert.True(s.GetComponent<Agent>().enabled && s.GetComponent<Agent>().isStone));
            Hunt(60);
            Assert.All(new[] { "2HuoQiLin", "2LieQuan", "2XuanFeng" }, g => Assert.True(Active("WarpGates/" + g)));
            Assert.False(Active("Zone2/Gate"));
            Assert.True(Active("Arrow"));
            Assert.True(FireManager.instance.isFirstStoneKilled == false);
        }

        [Fact]
        public void ZoneFiveClearedShowsTheWinAndSavesTheBestScore()
        {
            // A best of 10 is seeded, so the saved best must rise to the run's score.
            UserManager.UpdateScore2(10);
            Enter();
            PutAt("Zone5");
            Walk(0.5f);
            // HP is raised so that 150 s of hunting in zone 5 cannot end in game over.
            FireGun.HP = 100000;
            Hunt(150);
            Assert.True(Active("Canvas/ViewFireMain/Win"));
            int score = FireGun.Score;
            Assert.True(score > 200);
            Assert.Equal(score.ToString(), Text("Canvas/ViewFireMain/Win/Score"));
            Assert.Equal(score, UserManager.GetUserData().bestScore2);
            Run("click Canvas/ViewFireMain/Win/Back", "wait 3");
            Assert.Equal("01HomePage", Engine.ActiveScene);
        }

        [Fact]
        public void ZoneSixClearedShowsTheFinalGates()
        {
            Enter();
            PutAt("Zone6");
            Walk(0.5f);
            Hunt(150);
            Assert.True(Active("WarpGates/Final1") && Active("WarpGates/Final2"));
            // transform.Find reaches the tip under ViewFireMain even while it is inactive, which
            // GameObject.Find would not.
            Assert.Equal(StringEN.fireGameFinalGate, GameObject.Find("Canvas/ViewFireMain").transform.Find("MessageTip/Text").GetComponent<Text>().text);
        }

        [Fact]
        public void HoldingTheTriggerFiresEveryFifteenHundredthsOfASecond()
        {
            Enter();
            Run("look -80 0 0", "gun trigger down", "wait 0.9");
            // One at once, then one each time 0.15 s has passed: every fifth frame of 1/30 s.
            Assert.Equal(6, Object.FindObjectsOfType<FiregameBullet>().Count(b => b.isEnable));
            // Releasing the trigger stops firing, and within 1.5 s no bullet is still enabled.
            Run("gun trigger up", "wait 1.5");
            Assert.Equal(0, Object.FindObjectsOfType<FiregameBullet>().Count(b => b.isEnable));
        }

        /// <summary>
        /// Takes a pooled monster by its type's name and inits it with 1 and the boss flag.
        /// </summary>
        static Agent Spawn(EnemyType type, Vector3 at, bool boss = false)
        {
            GameObject m = MonsterManager.instance.Get(type.ToString());
            m.transform.position = at;
            m.GetComponent<Agent>().Init(1, boss);
            return m.GetComponent<Agent>();
        }

        // Fires one bullet of the weapon straight into the monster and gives its HP lost.
        int Shoot(int weapon, Agent target)
        {
            int before = target.HP;
            GameObject b = BulletManager.instance.Get(weapon == 1 ? "FireFire5" : weapon == 2 ? "FireFire4" : "FireFire");
            var bullet = b.GetComponent<FiregameBullet>();
            // With speed 0 and a lifetime of 1 the bullet stays at the collider's center, and hurt
            // 75 is the base each damage check is compared with. Weapon 1 uses FireFire5, weapon 2
            // FireFire4 and any other FireFire.
            bullet.FireFireNum = weapon; bullet.explosionName = "IceExplo"; bullet.hurt = 75; bullet.speed = 0; bullet.isEnable = true; bullet.destroyMyselfTime = 1;
            b.transform.position = target.GetComponent<Collider>().bounds.center;
            // The 0.1 s wait gives the bullet time to hit before HP is read again.
            Run("wait 0.1");
            return before - target.HP;
        }

        [Fact]
        public void WeaponDamageByWeaponAndTarget()
        {
            Enter();
            Agent fire = Spawn(EnemyType.EnemyFire, new Vector3(100, 0, 60));
            Agent boss = Spawn(EnemyType.YanShiGuaiFinalBoss, new Vector3(110, 0, 60), true);
            Run("wait 0.1");
            // High HP keeps every shot below a kill, so each result is the full damage dealt.
            fire.HP = boss.HP = 5000;
            // A plain monster takes 75 from each weapon. A stone takes 375 from weapon 2 (5 × 75)
            // and 150 from weapon 3 (2 × 75). The final boss takes 37, half of 75 truncated, for
            // ten shots; the eleventh deals 75, drops finalBossDefense and hides HolyDefenseRot,
            // and the shots after it stay at 75.
            Assert.Equal(75, Shoot(1, fire));
            Assert.Equal(75, Shoot(2, fire));
            Assert.Equal(75, Shoot(3, fire));
            Agent stone = GameObject.Find("Zone2/XuanFeng").GetComponent<Agent>();
            stone.isStone = true;
            Assert.Equal(375, Shoot(2, stone));
            Assert.Equal(150, Shoot(3, stone));
            Assert.Equal(37, Shoot(1, boss));
            for (int i = 0; i < 9; i++) Assert.Equal(37, Shoot(3, boss));
            Assert.True(boss.finalBossDefense);
            Assert.Equal(75, Shoot(3, boss));
            Assert.False(boss.finalBossDefense);
            Assert.False(boss.transform.Find("HolyDefenseRot").gameObject.activeSelf);
            Assert.Equal(75, Shoot(3, boss));
        }

        [Fact]
        public void WarpGatesGiveTheWeaponsAndTheZoneSixHeal()
        {
            Enter();
            var gun = Find<FireGun>("Capsule/Main Camera/FireGun");
            // The stoneDead message for 2XuanFeng opens its gate, and walking 1 s from (3, 1, 49)
            // goes through it. That hides the gate, keeps the first gun material and arms weapon
            // 2, so a shot now leaves a FireFire4 bullet with FireFireNum 2.
            new Message(MsgType.stoneDead) { ["type"] = "2XuanFeng" }.send();
            GameObject.Find("Capsule").transform.position = new Vector3(3, 1, 49);
            Walk(1);
            Assert.False(Active("WarpGates/2XuanFeng"));
            Assert.Same(gun.gunMaterials[0], gun.GetComponent<MeshRenderer>().material);
            Run("look -80 0 0", "gun trigger down", "wait 0.1", "gun trigger up");
            Assert.Contains(Object.FindObjectsOfType<FiregameBullet>(), b => b.name.StartsWith("FireFire4") && b.FireFireNum == 2);

            // Going through the zone-six gate from 1800 HP leaves 2000, moves the player to x
            // about 200 and shows the stage-6 warp tip.
            FireGun.HP = 1800;
            new Message(MsgType.stoneDead) { ["type"] = "4RongYanGuai" }.send();
            GameObject.Find("Capsule").transform.position = new Vector3(-3, 1, 108);
            Run("look 0 0 0");
            Walk(1.5f);
            Assert.Equal(2000, FireGun.HP);
            Assert.Equal("2000", Text("Canvas/ViewFireMain/HP"));
            Assert.Equal(200f, GameObject.Find("Capsule").transform.position.x, 1);
            Assert.Equal(StringEN.fireGameToStage6, Text("Canvas/ViewFireMain/WarpTip/Text"));

            // After TriggerFinalGate, the final gate at (203, 1, 11) puts the second material on
            // the gun and turns on its Effect.
            new Message(MsgType.TriggerFinalGate).send();
            GameObject.Find("Capsule").transform.position = new Vector3(203, 1, 11);
            Walk(1.5f);
            Assert.Same(gun.gunMaterials[1], gun.GetComponent<MeshRenderer>().material);
            Assert.True(gun.Effect.activeSelf);
        }

        [Fact]
        public void GunButtonsMoveThePlayerForwardAndBack()
        {
            Enter();
            Transform player = GameObject.Find("Capsule").transform;
            // At yaw 90 forward runs along plus x. One second forward lands x between 3.5 and 4.5,
            // half a second back takes off about 2, and z stays 0.
            Run("look 0 90 0", "wait 1");
            Walk(1);
            Assert.InRange(player.position.x, 3.5f, 4.5f);
            Walk(0.5f, "back");
            Assert.InRange(player.position.x, 1.5f, 2.5f);
            Assert.Equal(0f, player.position.z, 1);
        }

        [Fact]
        public void HpDropHealsAndFireRainAndMonstersHurt()
        {
            Enter();
            PutAt("Zone2");
            Walk(0.5f);
            // From 1000 HP, a drop placed 2 ahead and 2 below is walked into for +100. Standing in
            // a Break_Lava effect then costs 50 in the first second, and 3 s later HP lies
            // somewhere in 0 to 1000.
            FireGun.HP = 1000;
            Transform player = GameObject.Find("Capsule").transform;
            FireManager.instance.DropHP(player.position + new Vector3(0, -2, 2), true);
            Walk(0.5f);
            Assert.Equal(1100, FireGun.HP);
            Assert.Equal("1100", Text("Canvas/ViewFireMain/HP"));

            GameObject lava = EffectManager.instance.Get("Break_Lava");
            lava.transform.position = player.position;
            lava.GetComponent<Effect>().isEnable = true;
            Run("wait 1");
            Assert.Equal(1050, FireGun.HP);
            Run("wait 3");
            Assert.InRange(FireGun.HP, 0, 1000);
        }

        [Fact]
        public void HpGoneShowsGameOverWithItsTipAndSavesTheScore()
        {
            Enter();
            // HP 50 and a Hurt of 50 bring HP to 0. The game-over screen stops time, shows one of
            // the two tips, and shows and saves 120 as both score and best.
            FireGun.HP = 50;
            FireGun.Score = 120;
            new Message(MsgType.Hurt) { ["attack"] = 50 }.send();
            Run("wait 0.5");
            Assert.True(Active("Canvas/ViewFireMain/GameOver"));
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains(Text("Canvas/ViewFireMain/GameOver/Text"), new[] { StringEN.fireGameGameOver1, StringEN.fireGameGameOver2 });
            Assert.Equal("Score : 120", Text("Canvas/ViewFireMain/GameOver/Score/Text1"));
            Assert.Equal("Best score : 120", Text("Canvas/ViewFireMain/GameOver/Score/Text2"));
            Assert.Equal(120, UserManager.GetUserData().score2);
            Run("click Canvas/ViewFireMain/GameOver/Back", "wait 3");
            Assert.Equal("01HomePage", Engine.ActiveScene);
        }

        [Fact]
        public void PauseGoOnBackAsksWhileAliveAndRestart()
        {
            Enter();
            // Return from ReallyBack resumes time, keeps score 40 and HP 900, and plays the music
            // again. Restart reloads the scene with score 0 and the mode choice. Back confirmed by
            // Back loads the home page.
            FireGun.Score = 40; FireGun.HP = 900;
            Run("click Canvas/ViewFireMain/PauseButton");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Active("Canvas/ViewFireMain/Pause"));
            Run("click Canvas/ViewFireMain/Pause/GoOn");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Active("Canvas/ViewFireMain/Pause"));

            Run("click Canvas/ViewFireMain/PauseButton", "click Canvas/ViewFireMain/Pause/Back");
            Assert.True(Active("Canvas/ViewFireMain/ReallyBack"));
            Assert.Equal(StringEN.exitStr, Text("Canvas/ViewFireMain/ReallyBack/Text"));
            Run("click Canvas/ViewFireMain/ReallyBack/Return");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(40, FireGun.Score);
            Assert.Equal(900, FireGun.HP);
            Assert.True(Find<FireAudioManager>("FireAudioManager").source.isPlaying);

            Run("click Canvas/ViewFireMain/PauseButton", "click Canvas/ViewFireMain/Pause/Restart", "wait 3");
            Assert.Equal("final", Engine.ActiveScene);
            Assert.Equal(0, FireGun.Score);
            Assert.True(Active("Canvas/ViewFireMain/ModeChoose"));

            Run("click ModeChoose/common", "click Canvas/ViewFireMain/PauseButton", "click Canvas/ViewFireMain/Pause/Back", "click Canvas/ViewFireMain/ReallyBack/Back", "wait 3");
            Assert.Equal("01HomePage", Engine.ActiveScene);
        }

        [Fact]
        public void EscapeOpensTheExitDialogAndNoGunBringsTheReconnectView()
        {
            // Without the gun, the reconnect view shows by 2.5 s. Escape opens the exit dialog
            // with time stopped, and Cancel closes it and resumes.
            Enter("common", false);
            Run("wait 2.5");
            Assert.True(Active("BL_View_prefab(Clone)/BL_View"));
            Run("key Escape");
            Assert.True(Active("ExitGamePanel(Clone)"));
            Assert.Equal(0f, Time.timeScale);
            Run("click ExitGamePanel(Clone)/Cancel", "wait 0.5");
            Assert.False(Active("ExitGamePanel(Clone)"));
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
