// Stand-in, built in code, for a scene and its prefabs.
// The monster-wave game (initMonster): the field with its born, boss-migration and accident points,
// the camera with the gun and the air strike, the HUD, and the prefabs its pools load (monsters,
// the drone, shots, effects and pickups).
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static PhonePlayer.Build;

namespace PhonePlayer
{
    public static partial class SceneList
    {
        /// <summary>
        /// Registers the scene and every prefab path its pools load. Each path is "ArtPrefab/",
        /// "Particals/", "CarcasePrefabs/" or "DropItem/" plus a name, so a lookup must use the
        /// same spelling. For example, EnemyType.Bug gives "ArtPrefab/Bug".
        /// </summary>
        static partial void RegisterMonster()
        {
            Scene("initMonster", MonsterScene);
            foreach (EnemyType t in new[] { EnemyType.Bug, EnemyType.Hydralisk, EnemyType.Mutalisk, EnemyType.LittleBoss, EnemyType.LittleBoss2, EnemyType.Ultralisk, EnemyType.Queen, EnemyType.Infestor })
            {
                // Copying the value per iteration lets each factory build its own type.
                EnemyType type = t;
                Prefab("ArtPrefab/" + type, () => WaveMonster(type));
            }
            // The drone's 6 by 3 by 6 box stands on its origin, centered 1.5 units up.
            Prefab("ArtPrefab/Wurenji", () => Obj("Wurenji", null, typeof(Wurenji), typeof(Animation)).WaveBox(new Vector3(6, 3, 6)));
            // FireSpirit, LightningBall, Ice1, SeekerFlare and the two lasers get a trigger of
            // radius 2. BOMB and BossFireBall get one of radius 1.
            Prefab("Particals/FireSpirit", () => WaveShot("FireSpirit", 2f, typeof(Bullet), typeof(ParticleSystem), typeof(TrailRenderer)));
            Prefab("Particals/BOMB", () => WaveShot("BOMB", 1f, typeof(Bomb)));
            Prefab("Particals/LightningBall", () => WaveShot("LightningBall", 2f, typeof(ElecBullet)));
            Prefab("Particals/Ice1", () => WaveShot("Ice1", 2f, typeof(ElecBullet)));
            Prefab("Particals/SeekerFlare", () => WaveShot("SeekerFlare", 2f, typeof(Rocket), typeof(AudioSource)));
            Prefab("Particals/LaserProjectile", () => WaveShot("LaserProjectile", 2f, typeof(ShortLaser)));
            Prefab("Particals/LaserProjectile2", () => WaveShot("LaserProjectile2", 2f, typeof(ShortLaser)));
            Prefab("Particals/BossFireBall", () => WaveShot("BossFireBall", 1f, typeof(BossFireBall)));
            foreach (string e in new[] { "Blood_My", "Blood_Ex", "Impact_Fire", "WFX_ExplosiveSmokeBig", "BossFlame", "BossDiLie", "LightningDust", "SeekerHit", "LaserImpulse", "Ice3" })
            {
                string name = e;
                // Each hit or blast effect is a particle system with an Effect whose effectTime is
                // 1.
                Prefab("Particals/" + name, () => { var go = Obj(name, null, typeof(Effect), typeof(ParticleSystem)); go.GetComponent<Effect>().effectTime = 1f; return go; });
            }
            Prefab("CarcasePrefabs/Blood7_4SMMMM", () => Obj("Blood7_4SMMMM", null, typeof(ParticleSystem)));
            foreach (DropItemEnum d in new[] { DropItemEnum.HP, DropItemEnum.HPSmall, DropItemEnum.elecGun, DropItemEnum.laserGun1, DropItemEnum.iceGun, DropItemEnum.laserGun2, DropItemEnum.rocketGun, DropItemEnum.rockAmmo })
            {
                DropItemEnum item = d;
                // The pickup's name and itemType both come from its DropItemEnum value. For
                // example, DropItemEnum.HP builds an object named "HP" with itemType HP, under a 4
                // by 4 by 4 box centered 2 units up.
                Prefab("DropItem/" + item, () => { var go = Obj(item.ToString(), null, typeof(DropItem)).WaveBox(new Vector3(4, 4, 4)); go.GetComponent<DropItem>().itemType = item; return go; });
            }
        }

        /// <summary>A monster's prefab, named after its type: Agent (its enemyType and currentGame), FSM,
        /// NavMeshAgent, Animation, AudioSource and a BoxCollider of that size standing on the object's feet;
        /// then the extra components given.</summary>
        static GameObject MonsterPrefab(EnemyType type, CurrentGame game, Vector3 size, params Type[] components)
        {
            var go = Obj(type.ToString(), null, typeof(Agent), typeof(FSM), typeof(NavMeshAgent), typeof(Animation), typeof(AudioSource)).WaveBox(size);
            var agent = go.GetComponent<Agent>();
            agent.enemyType = type;
            agent.currentGame = game;
            // The material lists are set to empty arrays rather than null.
            agent.matParent = new GameObject[0];
            agent.matResources = new Material[0];
            // The extra components are added after the box collider, so they come last on the
            // object.
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        static GameObject WaveMonster(EnemyType type)
        {
            // Four types count as bosses and get a 10 by 14 by 10 box centered 7 units up. The
            // other four types get a 6 by 8 by 6 box centered 4 units up.
            bool boss = type == EnemyType.LittleBoss || type == EnemyType.LittleBoss2 || type == EnemyType.Ultralisk || type == EnemyType.Queen;
            var go = MonsterPrefab(type, CurrentGame.InitMonster, boss ? new Vector3(10, 14, 10) : new Vector3(6, 8, 6));
            // Only the Ultralisk gets this empty child.
            if (type == EnemyType.Ultralisk) Obj("HolyDefenseRot", go.transform);
            return go;
        }

        /// <summary>
        /// Adds a box collider whose bottom lies at the object's origin, because the center is
        /// raised by half the height. Size (6, 8, 6) gives center (0, 4, 0), a box from y 0 to 8.
        /// Returns the object for chaining.
        /// </summary>
        static GameObject WaveBox(this GameObject go, Vector3 size)
        {
            var box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.center = new Vector3(0, size.y / 2, 0);
            return go;
        }

        // A pooled shot: its script, a trigger sphere and a kinematic rigidbody so that it meets what it flies into.
        static GameObject WaveShot(string name, float radius, params Type[] components)
        {
            // Obj receives the script types first; the collider and the rigidbody are added after
            // them.
            var go = Obj(name, null, components);
            var sphere = go.AddComponent<SphereCollider>();
            sphere.radius = radius;
            sphere.isTrigger = true;
            var rb = go.AddComponent<Rigidbody>();
            // The rigidbody is kinematic, so physics never moves the shot. Having a rigidbody
            // still lets Unity report its trigger contacts.
            rb.isKinematic = true;
            rb.useGravity = false;
            return go;
        }

        /// <summary>
        /// Builds the battle manager and its points, the player with camera and gun, and the HUD on
        /// one canvas. The gun receives the weapon changer and the bomb anchor, while the ViewMain
        /// on the canvas gets every HUD element.
        /// </summary>
        static void MonsterScene()
        {
            var battle = Obj("BattleManager", null, typeof(BattleManager)).GetComponent<BattleManager>();
            var player = Obj("Player");
            // The camera is a child of Player, 5 units up.
            var cam = Obj("Main Camera", player.transform, typeof(Camera), typeof(AudioListener), typeof(AudioSource), typeof(ViewShake), typeof(ViewCameraBlood)).At(0, 5, 0);
            cam.tag = "MainCamera";
            // An empty anchor under the camera, handed to the gun as forBomb.
            var forBomb = Obj("ForBomb", cam.transform);
            battle.Player = player;
            battle.friends = new Agent[0];
            // Each row is the x and z of one point at ground height 0, and each set is mirrored
            // about x 0. The born points lie farthest, at z 70 to 80. The migration points lie at
            // z 45 to 60, and the accident points at z 40 to 45.
            float[,] born = { { -40, 70 }, { -15, 80 }, { 15, 80 }, { 40, 70 } };
            float[,] migration = { { -40, 45 }, { -20, 55 }, { 0, 60 }, { 20, 55 }, { 40, 45 } };
            float[,] accident = { { -30, 40 }, { -10, 45 }, { 10, 45 }, { 30, 40 } };
            // The loop bounds 4, 5 and 4 match the row counts of born, migration and accident; a
            // larger bound would read past the array. Example: BornPoint0 goes to (-40, 0, 70).
            for (int i = 0; i < 4; i++) battle.bornPoints.Add(Obj("BornPoint" + i, battle.transform).At(born[i, 0], 0, born[i, 1]).transform);
            for (int i = 0; i < 5; i++) battle.bossMigrationPoints.Add(Obj("BossMigrationPoint" + i, battle.transform).At(migration[i, 0], 0, migration[i, 1]).transform);
            for (int i = 0; i < 4; i++) battle.accidentPoints.Add(Obj("AccidentPoint" + i, battle.transform).At(accident[i, 0], 0, accident[i, 1]).transform);
            Obj("AudioManager", null, typeof(AudioManager), typeof(AudioSource));

            Transform canvas = Canvas();
            var view = canvas.gameObject.AddComponent<ViewMain>();
            canvas.gameObject.AddComponent<AudioSource>();
            var change = UI("WeapChange", canvas, typeof(WeapChange), typeof(AudioSource)).GetComponent<WeapChange>();
            change.currentImage = Image(change.transform, "CurrentGun");
            change.nextImage = Image(change.transform, "NextGun");
            // The weapon changer gets six gun icons, matching the six shot clips given to the gun
            // below.
            change.gunIcons = Sprites("gunIcon", 6);

            var gun = Obj("LightningBallGUN", cam.transform, typeof(GunController), typeof(Animation)).GetComponent<GunController>();
            Obj("GunPoint", gun.transform);
            gun.change = change;
            gun.forBomb = forBomb;
            gun.arm = Obj("Arm", gun.transform, typeof(Animation));
            gun.handGunAmmo = Obj("HandGunAmmo", gun.transform, typeof(Animation));
            gun.myHand = Obj("Hand", gun.transform, typeof(Animation));
            // The ball rides under the hand and starts hidden.
            gun.ballInHand = Obj("BallInHand", gun.myHand.transform).Inactive();
            gun.pistolGun = Obj("PistolGun", gun.transform);
            // The laser gun starts hidden. Its three particle systems below are its children, so
            // they stay hidden with it.
            gun.laserGun = Obj("LaserGun", gun.transform).Inactive();
            // The Vulcan sits under the pistol gun and starts hidden.
            gun.vulcan = Obj("Vulcan", gun.pistolGun.transform, typeof(VulcanContorl)).Inactive();
            gun.particleSystems = new ParticleSystem[3];
            for (int i = 0; i < 3; i++) gun.particleSystems[i] = Obj("Laser" + i, gun.laserGun.transform, typeof(ParticleSystem), typeof(ParticleSystemRenderer)).GetComponent<ParticleSystem>();
            gun.audioSource = new AudioSource[3];
            // The assignment inside the parentheses both stores the source in the array and yields
            // it, so each of the three sources is disabled as soon as it is made.
            for (int i = 0; i < 3; i++) (gun.audioSource[i] = Obj("Audio" + i, gun.transform, typeof(AudioSource)).GetComponent<AudioSource>()).enabled = false;
            gun.audioClips = Clips("gunShot", 6);
            // WavePlane builds the plane through Engine.BuildAsset, and the gun keeps it as
            // planePrefab; it is not registered under a path.
            gun.planePrefab = Engine.BuildAsset(WavePlane);

            view.scoreImage = Image(canvas, "Score");
            // Starting texts: a score of 0, ammo of 120 out of 120, and 2 bombs.
            view.scoreText = Text(view.scoreImage.transform, "ScoreText", "0");
            view.LCH = Image(canvas, "LCH");
            view.RCH = Image(canvas, "RCH");
            view.TCH = Image(canvas, "TCH");
            view.BCH = Image(canvas, "BCH");
            // Round, Fight, BossIsComming, DontShoot and FriendKilled each fade through a material
            // of their own.
            view.round = WaveFading(canvas, "Round");
            view.roundNum = Image(view.round.transform, "RoundNum");
            view.Fight = WaveFading(canvas, "Fight");
            view.BossIsComming = WaveFading(canvas, "BossIsComming");
            view.ammoImg = Image(canvas, "Ammo");
            view.ammoNum = Text(view.ammoImg.transform, "AmmoNum", "120");
            view.ammoMax = Text(view.ammoImg.transform, "AmmoMax", "/120");
            view.bombNum = Text(canvas, "BombNum", "2");
            view.HPNum = Text(canvas, "HPNum");
            view.HPMax = Text(canvas, "HPMax");
            view.HPSlider = UI("HPSlider", canvas, typeof(Slider)).GetComponent<Slider>();
            view.dontShoot = WaveFading(canvas, "DontShoot");
            view.FriendKilled = WaveFading(canvas, "FriendKilled");
            // The boss HP slider starts hidden.
            view.bossHP = UI("BossHP", canvas, typeof(Slider)).Inactive().GetComponent<Slider>();
            view.stage = Image(canvas, "Stage").gameObject;
            view.message = Image(canvas, "Message").gameObject;
            Text(view.message.transform, "Text");
            // runAway and message refer to the same object.
            view.runAway = view.message;

            view.btnPause = Button(canvas, "Pause");
            // The pause overlay starts hidden and holds the Back, Restart and GoOn buttons.
            view.hasPause = UI("HasPause", canvas).Inactive();
            view.btnBack = Button(view.hasPause.transform, "Back");
            view.btnRestart = Button(view.hasPause.transform, "Restart");
            view.btnGoOn = Button(view.hasPause.transform, "GoOn");
            // This overlay starts hidden and holds a text plus the ReallyBack and ReturnGame
            // buttons.
            view.doYouWantBack = UI("DoYouWantBack", canvas).Inactive();
            Text(view.doYouWantBack.transform, "Text");
            view.btnReallyBack = Button(view.doYouWantBack.transform, "ReallyBack");
            view.btnReturnGame = Button(view.doYouWantBack.transform, "ReturnGame");
            // Starts hidden and holds the TopScore and MyScore texts, of which only MyScore is
            // stored, plus the BackToHome and Retry buttons.
            view.IamDead = UI("FuckIamDead", canvas).Inactive();
            Text(view.IamDead.transform, "TopScore");
            view.myScore = Text(view.IamDead.transform, "MyScore");
            view.btnBackToHome = Button(view.IamDead.transform, "BackToHome");
            view.btnRetry = Button(view.IamDead.transform, "Retry");
        }

        // An image the HUD fades in and out through its own material.
        static Image WaveFading(Transform parent, string name)
        {
            var image = Image(parent, name);
            // Each image gets a new Material named after it, so changes to one image's material
            // leave the other images untouched.
            image.material = new Material((Shader)null) { name = name };
            return image;
        }

        // The air strike: the plane, the weapon it drops and the blast.
        static GameObject WavePlane()
        {
            // The weapon and blast objects are built with no parent and referenced through the
            // plane's prefab fields. clip2 is a new AudioClip named "bang".
            var plane = Obj("Feiji", null, typeof(FeijiControl), typeof(AudioSource)).GetComponent<FeijiControl>();
            plane.N_weaponPerfab = Obj("N_weapon");
            plane.bangPerfab = Obj("Bang", null, typeof(ParticleSystem));
            plane.clip2 = new AudioClip { name = "bang" };
            return plane.gameObject;
        }
    }
}
