// Stand-in, built in code, for a scene and its prefabs.
// The fire game ("final"): FireManager and its six zones along +Z (zone 6, the other world, off to
// the side at x 200), the warp gates, the player "Capsule" with its camera and FireGun, the
// ViewFireMain HUD; and the prefabs it loads: the fire monsters, fire bullets, effects, the HP drop.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static PhonePlayer.Build;

namespace PhonePlayer
{
    public static partial class SceneList
    {
        static partial void RegisterFire()
        {
            Scene("final", FireScene);
            Resources.Assets["SKY"] = () => new Material((Shader)null);
            foreach (var t in new[] { EnemyType.EnemyFire, EnemyType.HuoHuoQiu, EnemyType.RedSatan, EnemyType.Eagle, EnemyType.HuoYan, EnemyType.YanShiGuai, EnemyType.YanShiGuaiFinalBoss })
            {
                EnemyType type = t;
                Prefab("ArtPrefab/" + type, () => FireMonster(type));
            }
            foreach (var name in new[] { "FireFire", "FireFire4", "FireFire5" })
                Prefab("Particals/" + name, () => WaveShot(name, 0.3f, typeof(FiregameBullet)));
            Prefab("Particals/BossFireBall2", () => EnemyBullet("BossFireBall2"));
            foreach (var name in new[] { "FireStorm", "IceExplo", "EleExplo", "FireExplo", "BossPrepare" })
                Prefab("Particals/" + name, () => FireEffect(name, 1f));
            Prefab("Particals/Break_Lava", () =>
            {
                var go = FireEffect("Break_Lava", 3f);
                go.AddComponent<SphereCollider>().isTrigger = true;
                go.GetComponent<SphereCollider>().radius = 3f;
                go.AddComponent<FireRain>();
                return go;
            });
            Prefab("DropItem/dropFuckingHP", () =>
            {
                var go = Obj("dropFuckingHP", null, typeof(SphereCollider), typeof(DropItem));
                go.GetComponent<SphereCollider>().isTrigger = true;
                go.GetComponent<DropItem>().itemType = DropItemEnum.dropFuckingHP;
                return go;
            });
        }

        // A monster as Agent and FSM need it, built as the monster waves build theirs.
        static GameObject FireMonster(EnemyType type)
        {
            var go = MonsterPrefab(type, CurrentGame.Fire, new Vector3(2, 3, 2));
            if (type == EnemyType.YanShiGuaiFinalBoss) Obj("HolyDefenseRot", go.transform);
            return go;
        }

        static GameObject EnemyBullet(string name)
        {
            var go = Obj(name, null, typeof(SphereCollider), typeof(LittleBullet));
            go.GetComponent<SphereCollider>().isTrigger = true;
            return go;
        }

        static GameObject FireEffect(string name, float time)
        {
            var go = Obj(name, null, typeof(ParticleSystem), typeof(Effect));
            go.GetComponent<Effect>().name = name;
            go.GetComponent<Effect>().effectTime = time;
            return go;
        }

        static void FireScene()
        {
            // The player: FirstController moves it, the gyro turns its camera, FireGun rides the camera.
            var player = Obj("Capsule", null, typeof(CharacterController), typeof(FirstController)).At(0, 1, 0);
            player.tag = "SB1";
            player.GetComponent<FirstController>().Set("m_StickToGroundForce", 10f).Set("m_GravityMultiplier", 2f);
            Obj("groundGlow", player.transform, typeof(ParticleSystem));
            var cam = Obj("Main Camera", player.transform, typeof(Camera), typeof(AudioListener), typeof(Skybox), typeof(RotationControl), typeof(ViewShake), typeof(ViewCameraBlood)).At(0, 0.6f, 0);
            cam.tag = "MainCamera";
            cam.GetComponent<Skybox>().material = new Material((Shader)null);
            cam.GetComponent<ViewShake>().isInitMonsterGame = false;
            var guide = Obj("Guide", cam.transform, typeof(GuideListener));
            Obj("arrow", guide.transform);

            Transform canvas = Canvas();
            var cross = UI("Cross", canvas, typeof(Image), typeof(Animator), typeof(FruitCrose));
            var gunObj = Obj("FireGun", cam.transform, typeof(MeshRenderer), typeof(FireGun)).At(0.3f, -0.3f, 1.2f);
            var gun = gunObj.GetComponent<FireGun>();
            gun.gunMaterials = new[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) };
            gun.audioSources = new AudioSource[3];
            for (int i = 0; i < 3; i++) gun.audioSources[i] = Obj("Audio" + i, gunObj.transform, typeof(AudioSource)).GetComponent<AudioSource>();
            gun.Effect = Obj("Effect", gunObj.transform).Inactive();
            gun.fruitCross = cross.GetComponent<FruitCrose>();

            var audio = Obj("FireAudioManager", null, typeof(AudioSource), typeof(FireAudioManager));
            audio.GetComponent<FireAudioManager>().source = audio.GetComponent<AudioSource>();

            // The manager, its zones and the warp gates.
            var manager = Obj("FireManager", null, typeof(AudioSource), typeof(FireManager)).GetComponent<FireManager>();
            manager.player = player;
            manager.audioZone = manager.GetComponent<AudioSource>();
            manager.fireDown = new[] { Obj("Down0", manager.transform, typeof(AudioSource)).GetComponent<AudioSource>(), Obj("Down1", manager.transform, typeof(AudioSource)).GetComponent<AudioSource>() };
            manager.arrow = Obj("Arrow", null).Inactive();
            manager.allZones = new FireZone[6];
            for (int id = 1; id <= 6; id++) manager.allZones[id - 1] = Zone(id);
            manager.warpGateManager = WarpGates();

            FireHud(canvas);
        }

        static FireZone Zone(int id)
        {
            float x = id == 6 ? 200 : 0, z = id == 6 ? 0 : (id - 1) * 30;
            var zone = Obj("Zone" + id, null, typeof(FireZone)).At(x, 0, z).GetComponent<FireZone>();
            zone.ID = id;
            Obj("In", zone.transform).At(0, 1, 0);
            zone.toTriggerMonster = Box(Obj("Trigger", zone.transform, typeof(ZoneTrigger)).At(0, 1, 3), new Vector3(20, 4, 2), true);
            zone.toBlockBack = Box(Obj("BlockBack", zone.transform).At(0, 1, 1), new Vector3(20, 4, 1), false).Inactive();
            for (int i = 0; i < 3; i++) zone.bornPoints.Add(Obj("Born" + i, zone.transform).At(-6 + 6 * i, 0, i == 1 ? 17 : 15).transform);
            zone.toDestroyToNextZone.Add(Box(Obj("Gate", zone.transform).At(0, 1, 25), new Vector3(20, 4, 1), false));
            if (id <= 2)
                for (int i = 0; i < 2; i++) zone.paticles.Add(Obj("Particle" + i, zone.transform, typeof(ParticleSystem)).At(-4 + 8 * i, 0, 10).Inactive().GetComponent<ParticleSystem>());
            // Zone 2's stones stand aside until the boss wakes them; zone 4's stand on the way.
            if (id == 2) zone.zoneStones = new[] { Stone(zone, EnemyType.HuoQiLin, -9, 10), Stone(zone, EnemyType.LieQuan, 9, 10), Stone(zone, EnemyType.XuanFeng, -9, 20) };
            else if (id == 4) zone.zoneStones = new[] { Stone(zone, EnemyType.RongYanGuai, -3, 12), Stone(zone, EnemyType.HuoQiLin, 3, 12) };
            else zone.zoneStones = new GameObject[0];
            return zone;
        }

        static GameObject Box(GameObject go, Vector3 size, bool trigger)
        {
            var box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return go;
        }

        // A dormant stone: its trigger wakes it when the player comes near.
        static GameObject Stone(FireZone zone, EnemyType type, float x, float z)
        {
            var go = Obj(type.ToString(), zone.transform, typeof(Animation), typeof(AudioSource), typeof(NavMeshAgent), typeof(CharacterController), typeof(BoxCollider), typeof(Agent), typeof(FSM), typeof(StoneTrigger)).At(x, 0, z);
            Box(go, new Vector3(6, 4, 6), true);
            go.GetComponent<CharacterController>().enabled = false;
            var agent = go.GetComponent<Agent>();
            agent.enemyType = type;
            agent.currentGame = CurrentGame.Fire;
            agent.matParent = new GameObject[0];
            agent.matResources = new Material[0];
            agent.HP = 1000;
            agent.enabled = false;
            go.GetComponent<FSM>().enabled = false;
            Obj("groundGlow", go.transform, typeof(ParticleSystem));
            return go;
        }

        // Gates shown by a stone's death ("zone" + stone name) and the final two in zone 6.
        static WarpGateManager WarpGates()
        {
            var gates = Obj("WarpGates", null, typeof(WarpGateManager)).GetComponent<WarpGateManager>();
            gates.StageTwoGate = new[] { Gate(gates, "2HuoQiLin", -3, 52, 1, 0, 0), Gate(gates, "2LieQuan", 0, 52, 5, 0, 0), Gate(gates, "2XuanFeng", 3, 52, 0, 2, 0) };
            Gate(gates, "4RongYanGuai", -3, 112, 6, 0, 500);
            Gate(gates, "4HuoQiLin", 3, 112, 6, 0, 0);
            gates.TheFinalWarpGate = new[] { Gate(gates, "Final1", 197, 15, 5, 0, 0), Gate(gates, "Final2", 203, 15, 0, 3, 0) };
            return gates;
        }

        static GameObject Gate(WarpGateManager gates, string name, float x, float z, int toZone, int newGun, int hpPlus)
        {
            var gate = Obj(name, gates.transform).At(x, 1, z);
            var cube = Box(Obj("Cube", gate.transform, typeof(WarpGateTrigger)), new Vector3(1, 3, 1), true).GetComponent<WarpGateTrigger>();
            cube.WarpGateToWhichZone = toZone;
            cube.GetNewFireGun = newGun;
            cube.HPPlus = hpPlus;
            cube.isWarpGateNotDrop = newGun == 0;
            return gate.Inactive();
        }

        static void FireHud(Transform canvas)
        {
            var view = UI("ViewFireMain", canvas, typeof(ViewFireMain)).GetComponent<ViewFireMain>();
            Transform v = view.transform;
            view.hpText = Text(v, "HP");
            view.pauseBtn = Button(v, "PauseButton");
            view.Pause = UI("Pause", v).Inactive();
            foreach (var b in new[] { "Back", "Restart", "GoOn" }) Button(view.Pause.transform, b);
            view.ScorePanel = UI("ScorePanel", v);
            view.score = Text(view.ScorePanel.transform, "Score");
            view.bossSlider = UI("BossSlider", v, typeof(Slider)).Inactive().GetComponent<Slider>();
            view.GameOver = UI("GameOver", v).Inactive();
            Button(view.GameOver.transform, "Back");
            Button(view.GameOver.transform, "Restart");
            Text(view.GameOver.transform, "Text");
            Image(view.GameOver.transform, "Image");
            var overScore = UI("Score", view.GameOver.transform).transform;
            Text(overScore, "Text1");
            Text(overScore, "Text2");
            view.ReallyBack = UI("ReallyBack", v).Inactive();
            Button(view.ReallyBack.transform, "Back");
            Button(view.ReallyBack.transform, "Return");
            Text(view.ReallyBack.transform, "Text");
            view.ForwardTip = UI("ForwardTip", v).Inactive();
            Button(view.ForwardTip.transform, "Button");
            view.MessageTip = UI("MessageTip", v).Inactive();
            Button(view.MessageTip.transform, "Button");
            Text(view.MessageTip.transform, "Text");
            Image(view.MessageTip.transform, "Image");
            view.WarpTip = UI("WarpTip", v).Inactive();
            Text(view.WarpTip.transform, "Text");
            view.modeChoose = UI("ModeChoose", v);
            Button(view.modeChoose.transform, "common");
            Button(view.modeChoose.transform, "hard");
            view.win = UI("Win", v).Inactive();
            Button(view.win.transform, "Back");
            Button(view.win.transform, "Restart");
            view.winScoreText = Text(view.win.transform, "Score");
            view.winBestScoreText = Text(view.win.transform, "BestScore");
            view.whichStage = Image(v, "WhichStage");
            view.Message = Image(v, "Message");
            Text(view.Message.transform, "Text");
        }
    }
}
