// The carcase game through the player: levels, waves, shooting, the hostage, the results and the
// menus; then the rules they rest on.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each case starts on the home page and goes in through Enter. It then drives the game with
    /// Run steps (clicks, waits, gun buttons, look directions, keys) and reads back the static
    /// Carcase_Manager state, components found by name, and the text of named UI objects.
    /// </summary>
    public class CarcaseTests : PlayerTest
    {
        /// <summary>
        /// Looked up by name on every read rather than kept, so the cases that reload the level
        /// through Reset or Again go on reading whatever Find returns at that moment.
        /// </summary>
        PersonPlayControl Person { get { return Find<PersonPlayControl>("MyFirstPerson"); } }

        // From the home page (with the gun connected there, or not), into the game at a level, facing the way out.
        void Enter(int level, bool gun = true)
        {
            // Leaving this out keeps the gun unlinked; the pause and prompt case relies on that to
            // make the BL view appear.
            if (gun) ConnectGun();
            // Level N is picked from the prompt. The final look turns the view to yaw 180, so
            // later gun forward steps walk along minus z.
            Run("click CarcaseButton", "wait 3", "click Level" + level, "wait 1", "look 0 180 0");
        }

        /// <summary>
        /// Replaces the manager's prefab list with this single prefab, so getCarcase can only hand
        /// out that kind. The list stays replaced for the rest of the case, which is why a later
        /// getCarcase can return a pooled object of the same kind. The agent is switched on last,
        /// after the object has been placed and activated.
        /// </summary>
        static GameObject Spawn(string prefab, Vector3 at)
        {
            Carcase_Manager.instance.carcasePrefbs = new[] { (GameObject)Resources.Load("Carcase/" + prefab) };
            GameObject e = Carcase_Manager.getCarcase();
            e.transform.position = at;
            e.SetActive(true);
            e.GetComponent<NavMeshAgent>().enabled = true;
            return e;
        }

        /// <summary>
        /// Walking forward for 2.5 s leaves the safe area. That sets Security.isStar, turns off the
        /// player's isUseCC, and activates enemies together with climbing effects. Nine seconds
        /// later at least one of those enemies is in state 2, and HP has dropped below its starting
        /// 200.
        /// </summary>
        [Fact]
        public void LeavingTheSafeAreaBringsEnemiesThatClimbInChaseAndAttack()
        {
            Enter(1);
            Assert.Equal(1, Carcase_Manager.LV);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Active("PromptView") || Active("TimeBox"));

            Run("gun forward down", "wait 2.5", "gun forward up");
            Assert.True(Find<Security>("Security").isStar);
            Assert.False(Person.isUseCC);
            // Captures the enemies active at this moment, so the later state-2 check is about
            // these same ones and not about any that spawn after.
            var enemies = Carcase_Manager.carcaseList.Where(e => e.activeSelf).ToList();
            Assert.NotEmpty(enemies);
            Assert.Contains(Carcase_Manager.climbEffList, c => c.activeSelf);
            Run("wait 9");
            Assert.Contains(enemies, e => e.GetComponent<CarcaseControl>().carcaseStat == 2);
            Assert.True(int.Parse(Text("UIMain/HP")) < 200);
        }

        [Fact]
        public void LevelsTwoAndThreeCountDownAndSpawnNearAPlayerAwayFromTheStart()
        {
            Enter(2);
            Assert.Equal(2, Carcase_Manager.LV);
            // Only the leading digits of the timer are compared, so the second or so that has
            // already run does not matter. Level 3 is checked the same way further down with 7 :
            // 5, so the two levels count down from different lengths.
            Assert.StartsWith("9 : 5", Text("UIMain/TimeBox/Time"));
            // Moves the player 50 back along z. An active enemy found within 9 of that spot after
            // 5 s must have come near the player and not near the start.
            Person.transform.position = new Vector3(0, 0, -50);
            Run("wait 5");
            Assert.Contains(Carcase_Manager.carcaseList, e => e.activeSelf && Vector3.Distance(e.transform.position, Person.transform.position) < 9);

            // Reset returns to the level prompt inside the same scene, so Level3 can be chosen
            // without going home.
            Run("click Pause", "click PauseView/Reset", "wait 3");
            Assert.True(Active("PromptView"));
            Run("click Level3", "wait 1");
            Assert.Equal(3, Carcase_Manager.LV);
            Assert.StartsWith("7 : 5", Text("UIMain/TimeBox/Time"));
        }

        [Fact]
        public void TheGunShootsWhereTheCameraLooksReloadsWalksAndTurnsTheView()
        {
            Enter(1);
            Run("gun forward down", "wait 2.5", "gun forward up", "wait 2");
            // The active enemy nearest the player is renamed Target so that the look step can aim
            // at it by name.
            GameObject target = Carcase_Manager.carcaseList.Where(e => e.activeSelf).OrderBy(e => Vector3.Distance(e.transform.position, Person.transform.position)).First();
            target.name = "Target";
            int type = target.GetComponent<CarcaseControl>().carcaseType;
            // Fires at most six half-second bursts and stops as soon as the target reaches state
            // -1.
            for (int i = 0; i < 6 && target.GetComponent<CarcaseControl>().carcaseStat != -1; i++)
                Run("look Target", "gun trigger down", "wait 0.5", "gun trigger up");
            Assert.Equal(-1, target.GetComponent<CarcaseControl>().carcaseStat);
            // One kill scores 2 minus the enemy's type, so type 0 gives "2" and type 1 gives "1".
            Assert.Equal((2 - type).ToString(), Text("UIMain/Score"));
            Assert.True(int.Parse(Text("UIMain/Bullets")) < 30);
            // The white button refills the magazine to 30.
            Run("gun white");
            Assert.Equal("30", Text("UIMain/Bullets"));

            Run("look 0 180 0", "wait 1");
            float z = Person.transform.position.z;
            Run("gun forward down", "wait 1", "gun forward up");
            // One second forward at yaw 180 must lower z by between 2.5 and 3.5. One second back
            // then returns z to its earlier value, to one decimal place.
            Assert.InRange(z - Person.transform.position.z, 2.5f, 3.5f);
            Run("gun back down", "wait 1", "gun back up");
            Assert.Equal(z, Person.transform.position.z, 1);

            var rig = Find<RotationControl>("MyFirstPerson/CameraParent");
            // The red button sets isCarcase and turns the camera rig to yaw 0, within one decimal
            // place of angle difference.
            Run("gun red", "wait 1");
            Assert.True(rig.isCarcase);
            Assert.Equal(0f, Mathf.DeltaAngle(rig.transform.eulerAngles.y, 0), 1);
        }

        [Fact]
        public void TheHostageFollowsThePlayerToTheExitForTheFinalScore()
        {
            // Seeds a best of 500. The TopScore text shows it right-aligned with leading spaces,
            // and a winning run must replace it.
            UserManager.UpdateScore3(500);
            Enter(1);
            // Puts the hostage at (73, 0.07, 26), close to where the exit run passes, so it is
            // near enough to follow.
            GameObject.Find("woman").transform.position = new Vector3(73, 0.07f, 26);
            Run("gun forward down", "wait 1", "gun forward up", "look Exit", "gun forward down", "wait 2.7", "gun forward up", "wait 6");
            Assert.Equal(GameSTAT.Success, Person.gameStat);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("       500", Text("SuccessView/backImage/TopScore"));
            float runTime = Field<float>(Person, "runTime");
            // Scales 10000 by the share of 600 s left unused, multiplies by 1, then adds 5000
            // twice. For example, a runTime of 60 gives 9000 + 10000 = 19000. The (int) cast
            // truncates before the bonuses are added. runTime is read from a non-public field.
            int expected = (int)(10000 * (1 - runTime / 600) * 1) + 5000 + 5000;
            Assert.Equal(expected.ToString(), Text("SuccessView/Score"));
            // The run's score beats the seeded 500, so it becomes both score3 and bestScore3.
            Assert.Equal(expected, UserManager.GetUserData().score3);
            Assert.Equal(expected, UserManager.GetUserData().bestScore3);
        }

        [Fact]
        public void HpGoneTimeUpOrTheHostageShotFailsAndSavesTheScoreAsIs()
        {
            UserManager.UpdateScore3(500);
            Enter(1);
            // HP 30 equals one zombie strike (30 at level 1, per the damage case), so a zombie two
            // units behind ends the run within 4 s.
            Person.myHP = 30;
            Spawn("Zombie", Person.transform.position + new Vector3(0, 0, -2));
            Run("wait 4");
            Assert.Equal(GameSTAT.TaskFailed, Person.gameStat);
            Assert.Equal("0", Text("UIMain/HP"));
            Assert.Equal("       500", Text("FailView/backImage/TopScore"));
            // A failed run shows and saves 0 as score3, while bestScore3 keeps the seeded 500.
            Assert.Equal("0", Text("FailView/Score"));
            Assert.Equal(0, UserManager.GetUserData().score3);
            Assert.Equal(500, UserManager.GetUserData().bestScore3);

            Run("click FailView/Again", "wait 3", "click Level2", "wait 1");
            // Sets UIMain's private gameTime to 1 through reflection, so the level 2 clock runs
            // out soon. Half a second later the run is still underway; one more second later it
            // has failed and FailView is shown.
            Find<UIMainControl>("UIMain").GetType().GetField("gameTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Find<UIMainControl>("UIMain"), 1f);
            Run("wait 0.5");
            Assert.Equal(GameSTAT.Underway, Person.gameStat);
            Run("wait 1");
            Assert.Equal(GameSTAT.TaskFailed, Person.gameStat);
            Assert.True(Active("FailView"));

            // The third round fails by shooting the hostage. The hit sets isGethit but the state
            // stays Underway until a second later, and the saved score is again 0.
            Run("click FailView/Again", "wait 3", "click Level1", "wait 1", "look woman", "wait 1", "gun trigger", "wait 2");
            Assert.True(Find<HostageCntrol>("woman").isGethit);
            Assert.Equal(GameSTAT.Underway, Person.gameStat);
            Run("wait 1");
            Assert.Equal(GameSTAT.TaskFailed, Person.gameStat);
            Assert.Equal(0, UserManager.GetUserData().score3);
        }

        [Fact]
        public void PauseContinueQuitResetBackAndTheReconnectPrompt()
        {
            // Entered without the gun, the reconnect view is still hidden at 8 s but shown by 11
            // s. A device named odev-1 then appears, and clicking Device0 connects it and hides
            // the view.
            Enter(1, false);
            Run("wait 8");
            Assert.False(Active("BL_View_prefab(Clone)"));
            Run("wait 3");
            Assert.True(Active("BL_View_prefab(Clone)"));
            Run("gun appear odev-1", "wait 3", "click Device0", "wait 1");
            Assert.False(Active("BL_View_prefab(Clone)"));

            Run("click Pause", "wait 1");
            Assert.True(Active("PauseView"));
            // Pause stops time with timeScale 0, and Continue restores it to 1.
            Assert.Equal(0f, Time.timeScale);
            Run("click PauseView/Continue", "wait 0.5");
            Assert.False(Active("PauseView"));
            Assert.Equal(1f, Time.timeScale);

            // Escape opens the exit dialog, and Cancel closes it again.
            Run("key Escape");
            Assert.True(Active("ExitGamePanel(Clone)"));
            Run("click ExitGamePanel(Clone)/Cancel");
            Assert.False(Active("ExitGamePanel(Clone)"));

            Run("click Pause", "click PauseView/Reset", "wait 3");
            Assert.Equal("CarcaseGame", Engine.ActiveScene);
            // After Reset the scene is the carcase scene with LV at -1 and the level prompt
            // showing, until a level is chosen.
            Assert.Equal(-1, Carcase_Manager.LV);
            Assert.True(Active("PromptView"));

            // With a level chosen, Menu first asks through QuitView. Cancel keeps the carcase
            // scene, and only Sure loads the home page.
            Run("click Level1", "click Menu");
            Assert.True(Active("QuitView"));
            Run("click QuitView/Cancel");
            Assert.False(Active("QuitView"));
            Assert.Equal("CarcaseGame", Engine.ActiveScene);
            Run("click Menu", "click QuitView/Sure", "wait 3");
            Assert.Equal("01HomePage", Engine.ActiveScene);
        }

        [Fact]
        public void EnemiesStrikeByTypeAndLevelAreStunnedByHitsAndDieForPoints()
        {
            Enter(1);
            Vector3 me = Person.transform.position;
            Spawn("Zombie", me + new Vector3(1, 0, -2));
            Spawn("Wolf", me + new Vector3(0, 0, 2));
            Run("wait 3.5");
            // At level 1, a zombie 2 behind and a wolf 2 ahead each strike within 3.5 s: 200 - 30
            // - 5 = 165. The level 2 wolf below costs 10, from 200 to 190.
            Assert.Equal(200 - 30 - 5, Person.myHP);
            // Bug0 matches the first spawn, the zombie at offset x 1, z -2. With the player at yaw
            // 180, the icon sits at (-2, 4), which is each of those offsets times -2.
            Vector3 icon = Find<RectTransform>("UIMain/Map/Bug0").localPosition;
            Assert.Equal(-2f, icon.x, 3);
            Assert.Equal(4f, icon.y, 3);

            Run("click Pause", "click PauseView/Reset", "wait 3", "click Level2", "wait 1");
            GameObject wolf = Spawn("Wolf", me + new Vector3(0, 0, -2));
            var c = wolf.GetComponent<CarcaseControl>();
            // A level 2 wolf starts with 50 HP; the level 3 case finds 80 for a zombie and 60 for
            // a wolf.
            Assert.Equal(50f, c.hp);
            Run("wait 3.5");
            Assert.Equal(190, Person.myHP);

            // A 10-point hit stuns: state 3, 10 HP off, trackDis set to 30 and the agent stopped.
            // Within 1.2 s the wolf leaves state 3.
            c.gethit(10);
            Assert.Equal(3, c.carcaseStat);
            Assert.Equal(40f, c.hp);
            Assert.Equal(30f, c.trackDis);
            Assert.False(wolf.GetComponent<NavMeshAgent>().enabled);
            Run("wait 1.2");
            Assert.NotEqual(3, c.carcaseStat);

            int alive = Carcase_Manager.actionQTY;
            // Four more 10-point hits take the remaining 40 HP and kill it. A later hit leaves it
            // at -1 and adds nothing to the score. One kill of a wolf scores 2 and lowers
            // actionQTY by one.
            for (int i = 0; i < 4; i++) c.gethit(10);
            Run("wait 0.1");
            Assert.Equal(-1, c.carcaseStat);
            c.gethit(10);
            Assert.Equal(-1, c.carcaseStat);
            Assert.Equal("2", Text("UIMain/Score"));
            Assert.Equal(alive - 1, Carcase_Manager.actionQTY);
            Assert.Equal(40f, c.hp);
            Assert.Equal(15f, c.trackDis);
            Assert.False(wolf.GetComponent<BoxCollider>().enabled);
            // The collider is off while the enemy is dead and on again once the object is
            // deactivated 2.5 s later, ready for getCarcase to hand it out again.
            Run("wait 2.5");
            Assert.False(wolf.activeSelf);
            Assert.True(wolf.GetComponent<BoxCollider>().enabled);
        }

        [Fact]
        public void AWanderingEnemyThatGivesChaseStopsShortOfThePlayer()
        {
            Enter(1);
            Transform person = Person.transform;
            person.position = new Vector3(0, 0, -40);
            var zombie = Spawn("Zombie", person.position + new Vector3(20, 0, 0)).GetComponent<CarcaseControl>();
            // Polls for up to 40 half-second waits (20 s) until the wandering zombie reaches state
            // 5. Placing the player 10 away then starts a chase with stoppingDistance 2.5.
            for (int i = 0; i < 40 && zombie.carcaseStat != 5; i++) Run("wait 0.5");
            Assert.Equal(5, zombie.carcaseStat);
            person.position = zombie.transform.position + new Vector3(10, 0, 0);
            Run("wait 0.3");
            Assert.Equal(2.5f, zombie.GetComponent<NavMeshAgent>().stoppingDistance);
        }

        [Fact]
        public void ClimbingHandsShowOneByOneHideOnceAndCanShowAgainAtOnce()
        {
            Enter(1);
            // All hands show within 1 s, and by 3.6 s the effect has hidden itself. Shown again,
            // it is still up 0.5 s later instead of hiding at once.
            GameObject climb = Carcase_Manager.getClimbEff();
            climb.SetActive(true);
            Run("wait 1");
            Assert.All(climb.GetComponent<ClimbEff>().hands, h => Assert.True(h.activeSelf));
            Run("wait 2.6");
            Assert.False(climb.activeSelf);
            climb.SetActive(true);
            Run("wait 0.5");
            Assert.True(climb.activeSelf);
        }

        [Fact]
        public void EachLevelMakesEnemiesTougherAndFaster()
        {
            Enter(3);
            // Level 3 numbers: zombie 80 HP, trackDis 25, speed 2.75; wolf speed 1.75.
            var zombie = Spawn("Zombie", new Vector3(0, 0, 0)).GetComponent<CarcaseControl>();
            Assert.Equal(80f, zombie.hp);
            Assert.Equal(25f, zombie.trackDis);
            Assert.Equal(2.75f, zombie.GetComponent<NavMeshAgent>().speed);
            var wolf = Spawn("Wolf", new Vector3(5, 0, 0)).GetComponent<CarcaseControl>();
            Assert.Equal(1.75f, wolf.GetComponent<NavMeshAgent>().speed);
            Run("wait 0.1");

            // death(true) deactivates the wolf at once. Since Spawn left Wolf as the only prefab,
            // the next getCarcase hands back this same object, with hp 60.
            wolf.death(true);
            Assert.False(wolf.gameObject.activeSelf);
            Assert.Same(wolf.gameObject, Carcase_Manager.getCarcase());
            Assert.Equal(60f, wolf.hp);
        }

        [Fact]
        public void TheHostageIdlesFollowsOrCallsForHelpByDistance()
        {
            Enter(1);
            var woman = Find<HostageCntrol>("woman");
            var anim = woman.GetComponent<Animation>();
            var agent = woman.GetComponent<NavMeshAgent>();
            Transform person = Person.transform;
            person.position = new Vector3(0, 0, -40);

            // Distance decides what the hostage does: at 3 it idles with its agent off, at 15 it
            // runs with the player as destination, and at 30 it plays help with its sound. At 15
            // across but 3 higher it idles again, so height changes the outcome.
            woman.transform.position = person.position + new Vector3(3, 0.07f, 0);
            Run("wait 0.4");
            Assert.True(anim.IsPlaying("idle"));
            Assert.False(agent.enabled);
            woman.transform.position = person.position + new Vector3(15, 0.07f, 0);
            Run("wait 0.4");
            Assert.True(anim.IsPlaying("run"));
            Assert.Equal(person.position, agent.destination);
            woman.transform.position = person.position + new Vector3(30, 0.07f, 0);
            Run("wait 0.4");
            Assert.True(anim.IsPlaying("help"));
            Assert.True(woman.GetComponent<AudioSource>().isPlaying);
            woman.transform.position = person.position + new Vector3(15, 3f, 0);
            Run("wait 0.4");
            Assert.True(anim.IsPlaying("idle"));

            // Near the exit it walks to the player on its own feet, up to 2 away.
            person.position = new Vector3(73, 0, 30);
            woman.transform.position = new Vector3(73, 0.07f, 24);
            Run("wait 2.5");
            // After 2.5 s it stands 1.9 to 2.1 from the player, and reaching the player here does
            // not end the run.
            Assert.InRange(Vector3.Distance(woman.transform.position, person.position), 1.9f, 2.1f);
            Assert.Equal(GameSTAT.Underway, Person.gameStat);
        }

        [Fact]
        public void TheMagazineHoldsThirtyAndReloadsOnlyInPlay()
        {
            Enter(1);
            var cross = Find<Animator>("UIMain/Crosshair");
            // Holding the trigger for 5 s empties all 30 rounds, so both the Bullets text and the
            // private bulleQty read 0.
            Run("look 0 0 0", "wait 1", "gun trigger down", "wait 5");
            Assert.Equal("0", Text("UIMain/Bullets"));
            Assert.Equal(0, Field<int>(Person, "bulleQty"));
            // With the magazine empty, clearing the Fire trigger and waiting shows that no new
            // Fire reaches the crosshair animator and no round is counted.
            cross.ResetTrigger("Fire");
            Run("wait 0.5");
            Assert.False(cross.GetBool("Fire"));
            Assert.Equal(0, Field<int>(Person, "bulleQty"));
            // White while paused leaves 0; after Continue the same button reloads to 30.
            Run("gun trigger up", "click Pause", "gun white");
            Assert.Equal("0", Text("UIMain/Bullets"));
            Run("click PauseView/Continue", "wait 0.2", "gun white");
            Assert.Equal("30", Text("UIMain/Bullets"));
        }
    }
}
