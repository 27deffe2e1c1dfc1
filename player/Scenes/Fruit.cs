// Stand-in, built in code, for a scene and its prefabs.
// The fruit and bottle scene "FruitGame": the camera steered by the gyro with the gun's bullet, the
// spawner with its six launch points, the kill zone, the wall, the camera backdrop, the game's
// controllers and FruitUIController's panels; and the fruit, bottle and effect prefabs.
using UnityEngine;
using UnityEngine.UI;
using static PhonePlayer.Build;

namespace PhonePlayer
{
    public static partial class SceneList
    {
        /// <summary>
        /// The order of these names matters. FruitScene hands the spawner only the first count
        /// names of a list through Assets. Each name is also the last part of a prefab path
        /// registered in RegisterFruit.
        /// </summary>
        static readonly string[] s_FruitNormals = { "Pineapple", "Watermelon", "Apple", "GreenApple", "Lime", "Lemon", "Orange" };
        static readonly string[] s_FruitSpecials = { "Pear", "Kiwi", "Pomegranate" };
        /// <summary>
        /// FruitScene takes only one name from this list, so only "Strawberry" reaches the
        /// spawner's newFruitXiyou list. The rest are fetched one by one by their own paths.
        /// </summary>
        static readonly string[] s_FruitOthers = { "Strawberry", "PoisonCoconut", "Bomb", "BadPineapple", "Fish", "Shield", "Antidote", "Clover", "Clock" };
        /// <summary>
        /// FruitScene passes the first four of these (Cola, Glass, GreenGlass and Milk) as the
        /// ordinary bottles, and fetches the last four singly by name.
        /// </summary>
        static readonly string[] s_Bottles = { "Cola", "Glass", "GreenGlass", "Milk", "GasCan", "PoisonBottle", "ClockBottle", "FishBottle" };

        /// <summary>
        /// Registers the scene and a factory for every prefab path the scene later fetches with
        /// Asset. A path used in FruitScene must match one built here. For example, "Fruit/" plus
        /// "PoisonCoconut" comes from s_FruitOthers, and "Fruit/Bottle/" plus "GasCan" comes from
        /// s_Bottles.
        /// </summary>
        static partial void RegisterFruit()
        {
            Scene("FruitGame", FruitScene);
            // Copying the loop value into name gives each factory its own string, so every
            // registered path builds the fruit it is named after.
            foreach (var n in s_FruitNormals) { string name = n; Prefab("Fruit/" + name, () => FruitPrefab(name)); }
            foreach (var n in s_FruitSpecials) { string name = n; Prefab("Fruit/" + name, () => FruitPrefab(name)); }
            foreach (var n in s_FruitOthers) { string name = n; Prefab("Fruit/" + name, () => FruitPrefab(name)); }
            foreach (var n in s_Bottles) { string name = n; Prefab("Fruit/Bottle/" + name, () => BottlePrefab(name)); }
            Prefab("Fruit/Prefabs/Effect", FruitEffectPrefab);
            // This is the mark that the wall takes as its oh prefab in FruitScene.
            Prefab("Fruit/Prefabs/BulletHole", () => Obj("BulletHole", null, typeof(MeshRenderer)));
        }

        /// <summary>
        /// Returns the prefabs at folder plus each of the first count names, in list order. count
        /// must not exceed names.Length, or the loop throws IndexOutOfRangeException. Example:
        /// ("Fruit/Bottle/", s_Bottles, 4) yields the Cola, Glass, GreenGlass and Milk prefabs.
        /// </summary>
        static GameObject[] Assets(string folder, string[] names, int count)
        {
            var r = new GameObject[count];
            for (int i = 0; i < count; i++) r[i] = Asset(folder + names[i]);
            return r;
        }

        /// <summary>
        /// Builds the scene objects first and links them as it goes: the bullet and the fire
        /// controller get the FruitController, and the spawner gets its launch points and prefab
        /// lists. Last of all, the controller receives the spawner, the fruit parent, the camera
        /// effect, the UI, the audio and the fire controller built above.
        /// </summary>
        static void FruitScene()
        {
            // The player turns the phone: the gyro steers the rig, the camera and its bullet with it.
            var rig = Obj("CameraRig", null, typeof(RotationControl));
            // The camera is a child of the rig, so turning the rig turns the view. Through the
            // bullet parented to the camera below, it also turns the bullet's starting pose.
            var cam = Obj("Main Camera", rig.transform, typeof(Camera), typeof(AudioListener), typeof(CameraEffect));
            cam.tag = "MainCamera";
            var effect = cam.GetComponent<CameraEffect>();
            // Each screen effect is a particle system parented to the camera, so it stays in view
            // however the rig turns.
            effect.iceHitPS = ScreenEffect("IceHit", cam.transform);
            effect.poisonPS = ScreenEffect("Poison", cam.transform);
            effect.timePS = ScreenEffect("Time", cam.transform);
            effect.explorePS = ScreenEffect("Explore", cam.transform);
            // Unlike the other four effects, this one also starts with its object inactive.
            effect.miwu = ScreenEffect("Miwu", cam.transform);
            effect.miwu.gameObject.SetActive(false);

            // The phone camera's picture behind the game.
            var ar = Obj("ARCamera", null, typeof(Camera), typeof(AR_Control)).GetComponent<AR_Control>();
            // Unity renders cameras in ascending depth. At -1, this camera renders before cameras
            // of higher depth, so its picture lies behind what they draw.
            ar.GetComponent<Camera>().depth = -1;
            // The backdrop sits 50 units ahead of the AR camera and starts inactive. AR_Control
            // keeps it as showObj.
            ar.showObj = Obj("Backdrop", ar.transform, typeof(MeshRenderer)).At(0, 0, 50).Inactive();

            var game = Obj("FruitController", null, typeof(FruitController), typeof(FruitAudio), typeof(FruitFireController));
            // Adds four extra AudioSources on the controller object, next to the game's three
            // controller components.
            for (int i = 0; i < 4; i++) game.AddComponent<AudioSource>();
            var controller = game.GetComponent<FruitController>();
            var audio = game.GetComponent<FruitAudio>();
            // Reflection gives each public AudioClip field of FruitAudio a new clip named after
            // that field, so no clip field is left null.
            foreach (var f in typeof(FruitAudio).GetFields())
                if (f.FieldType == typeof(AudioClip)) f.SetValue(audio, new AudioClip { name = f.Name });
            // An empty parent object. The spawner gets it as fruitParent, and the controller gets
            // its transform.
            var fruits = Obj("Fruits");

            // The wall stands at z 40 straight ahead. Its reference is handed to the bullet below.
            var wall = Obj("Wall", null, typeof(BulletHoleWall)).At(0, 0, 40).GetComponent<BulletHoleWall>();
            wall.oh = Asset("Fruit/Prefabs/BulletHole");
            // The gun's bullet: cloned at the camera and pushed along its view; its long box covers a step's flight.
            var bulletObj = Obj("Bullet", cam.transform, typeof(Rigidbody), typeof(BoxCollider), typeof(FruitBullet));
            // Gravity is off, so the bullet keeps its line instead of dropping.
            bulletObj.GetComponent<Rigidbody>().useGravity = false;
            var bulletBox = bulletObj.GetComponent<BoxCollider>();
            // As a trigger, the box reports overlaps without pushing fruit away.
            bulletBox.isTrigger = true;
            // With a depth of 4.4 and its center at -2.2, the box runs from local z -4.4 to 0. It
            // trails behind the bullet's origin rather than reaching ahead of it.
            bulletBox.size = new Vector3(0.6f, 0.6f, 4.4f);
            bulletBox.center = new Vector3(0, 0, -2.2f);
            var bullet = bulletObj.GetComponent<FruitBullet>();
            bullet.controller = controller;
            bullet.wall = wall;
            var fire = game.GetComponent<FruitFireController>();
            fire.bullet = bullet;
            fire.fAudio = audio;
            fire.controller = controller;

            // The kill zone lies 8 units below the origin. Its 80 by 1 by 80 trigger spans x and z
            // from -40 to 40 and y from -8.5 to -7.5, forming a flat trigger under the play area.
            var kill = Obj("KillZone", null, typeof(BoxCollider), typeof(FruitDestoryCollider)).At(0, -8, 0);
            kill.GetComponent<BoxCollider>().isTrigger = true;
            kill.GetComponent<BoxCollider>().size = new Vector3(80, 1, 80);
            kill.GetComponent<FruitDestoryCollider>().controller = controller;

            var enter = Obj("EnterController", null, typeof(FruitEntercontroller)).GetComponent<FruitEntercontroller>();
            enter.fruitParent = fruits;
            // Six launch points, three per side, mirrored at x -4 and 4. All sit at height -2, at
            // depths 9, 11 and 13.
            enter.enterPositionLeft = Obj("Left", enter.transform).At(-4, -2, 9).transform;
            enter.enterPositionLeft1 = Obj("Left1", enter.transform).At(-4, -2, 11).transform;
            enter.enterPositionLeft2 = Obj("Left2", enter.transform).At(-4, -2, 13).transform;
            enter.enterPositionRight = Obj("Right", enter.transform).At(4, -2, 9).transform;
            enter.enterPositionRight1 = Obj("Right1", enter.transform).At(4, -2, 11).transform;
            enter.enterPositionRight2 = Obj("Right2", enter.transform).At(4, -2, 13).transform;
            // The counts 7 and 3 take all of s_FruitNormals and s_FruitSpecials, while 1 takes
            // only Strawberry from s_FruitOthers.
            enter.newFruitNormals = Assets("Fruit/", s_FruitNormals, 7);
            enter.newFruitSpecials = Assets("Fruit/", s_FruitSpecials, 3);
            enter.newFruitXiyou = Assets("Fruit/", s_FruitOthers, 1);
            // These single prefabs use the same paths that RegisterFruit built from s_FruitOthers.
            enter.newFruitPoisonCoconut = Asset("Fruit/PoisonCoconut");
            enter.newFruitZhadan = Asset("Fruit/Bomb");
            enter.newFruitLanBoluo = Asset("Fruit/BadPineapple");
            enter.newFruitXiaoyu = Asset("Fruit/Fish");
            enter.newFruitHudun = Asset("Fruit/Shield");
            enter.newFruitJieduji = Asset("Fruit/Antidote");
            enter.newFruitSiyecao = Asset("Fruit/Clover");
            enter.newFruitTime = Asset("Fruit/Clock");
            // The first four bottles form the ordinary list. The remaining four are assigned
            // singly below.
            enter.newBottleNormals = Assets("Fruit/Bottle/", s_Bottles, 4);
            enter.newBottleZhadan = Asset("Fruit/Bottle/GasCan");
            enter.newBottleDuyaoping = Asset("Fruit/Bottle/PoisonBottle");
            enter.newBottleShizhong = Asset("Fruit/Bottle/ClockBottle");
            enter.newBottleXiaoyu = Asset("Fruit/Bottle/FishBottle");

            // The UI is built before the controller's fields are set. FruitUI already stores the
            // controller on the UI and passes it to the buttons that call its methods.
            var ui = FruitUI(controller);
            controller.enterController = enter;
            controller.fruitParent = fruits.transform;
            controller.cameraEffect = effect;
            controller.uiController = ui;
            controller.fAudio = audio;
            controller.fireController = fire;
        }

        /// <summary>
        /// Returns a particle system parented to the camera with playOnAwake off, so it does not
        /// start playing when the scene loads.
        /// </summary>
        static ParticleSystem ScreenEffect(string name, Transform camera)
        {
            var ps = Obj(name, camera, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            ps.playOnAwake = false;
            return ps;
        }

        /// <summary>
        /// Builds the fruit game's canvas UI under one FruitUIController. It contains the in-game
        /// panel, the level screen, the tip panel, the pause, result and level-cleared panels, and
        /// the status images. Most of these start inactive. Buttons given a method name call that
        /// FruitController method.
        /// </summary>
        static FruitUIController FruitUI(FruitController controller)
        {
            Transform canvas = Canvas();
            var ui = UI("FruitUI", canvas, typeof(FruitUIController)).GetComponent<FruitUIController>();
            Transform root = ui.transform;
            ui.controller = controller;

            var panel = UI("UIPanel", root, typeof(FruitUIPanel)).GetComponent<FruitUIPanel>();
            Transform p = panel.transform;
            panel.timeText = Text(p, "Time");
            panel.scoreText = Text(p, "Score");
            panel.targetText = Text(p, "Target");
            panel.levelText = Text(p, "Level");
            panel.scoreTip = UI("ScoreTip", p).Inactive();
            panel.scoreTipText = Text(panel.scoreTip.transform, "Text");
            panel.specialScoreTip = UI("SpecialScoreTip", p).Inactive();
            panel.specialScoreTipText = Text(panel.specialScoreTip.transform, "Text");
            panel.timeTip = UI("TimeTip", p).Inactive();
            panel.timeTipText = Text(panel.timeTip.transform, "Text");
            panel.comboObj = UI("Combo", p).Inactive();
            panel.comboText = Text(panel.comboObj.transform, "Text");
            // The two counters are Count texts inside images named Hudun and Jieduji; only the
            // texts are stored.
            panel.hudunText = Text(Image(p, "Hudun").transform, "Count");
            panel.jiedujiText = Text(Image(p, "Jieduji").transform, "Count");
            panel.zidanObj = Image(p, "Zidan").gameObject.Inactive();
            panel.zidanText = Text(panel.zidanObj.transform, "Text");
            // These are three parallel arrays. Entry i of each belongs to the image Diaopai i: the
            // image itself, its Text child and its inactive Gou child.
            panel.diaopais = new GameObject[3];
            panel.diaopaiTexts = new Text[3];
            panel.diaopaiGous = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                panel.diaopais[i] = Image(p, "Diaopai" + i).gameObject;
                panel.diaopaiTexts[i] = Text(panel.diaopais[i].transform, "Text");
                panel.diaopaiGous[i] = Image(panel.diaopais[i].transform, "Gou").gameObject.Inactive();
            }
            Button(p, "PauseButton", controller, "PauseGame");
            ui.uiPanel = panel;

            // Inactive is applied before GetComponent. The level screen starts hidden, and its
            // FruitLevelUI is still returned.
            var level = UI("LevelUI", root, typeof(FruitLevelUI)).Inactive().GetComponent<FruitLevelUI>();
            Image(level.transform, "Background");
            level.levelText = Text(level.transform, "Level");
            level.titleText = Text(level.transform, "Title");
            level.targetText = Text(level.transform, "Target");
            level.niunaiImage = Image(level.transform, "Niunai").gameObject;
            // The start button and the tip button get no controller method here, unlike the pause,
            // result and level-cleared buttons.
            level.startButton = Button(level.transform, "StartButton");
            ui.levelUI = level;

            var tip = UI("TipPanel", root, typeof(FruitTipPanel)).Inactive().GetComponent<FruitTipPanel>();
            tip.tipImage = Image(tip.transform, "Image");
            tip.tipText = Text(tip.transform, "Text");
            tip.button = Button(tip.transform, "TipButton");
            tip.buttonText = Text(tip.button.transform, "Text");
            ui.tipPanel = tip;

            ui.pausePanel = Image(root, "PausePanel").gameObject.Inactive();
            Button(ui.pausePanel.transform, "ContinueButton", controller, "ContinueGame");
            Button(ui.pausePanel.transform, "PauseBackButton", controller, "PauseBack");

            ui.resultPanel = Image(root, "ResultPanel").gameObject.Inactive();
            Transform r = ui.resultPanel.transform;
            ui.scoreTitleText = Text(r, "ScoreTitle");
            ui.scoreText = Text(r, "Score");
            ui.bestTitleText = Text(r, "BestTitle");
            ui.bestText = Text(r, "Best");
            Button(r, "ReplayButton", controller, "Replay");
            Button(r, "ResultHomeButton", controller, "Back");

            ui.guoguanPanel = Image(root, "GuoguanPanel").gameObject.Inactive();
            ui.guoguanScoreText = Text(ui.guoguanPanel.transform, "Score");
            var next = Button(ui.guoguanPanel.transform, "NextLevelButton", controller, "NextLevel");
            // A second listener on the same button hides the level-cleared panel with
            // SetActive(false) on the same click that calls NextLevel.
            next.onClick.AddPersistentListener(ui.guoguanPanel, "SetActive", false);
            ui.nextLevelButton = next.gameObject;
            // Both this button and the pause panel's back button call PauseBack.
            Button(ui.guoguanPanel.transform, "GuoguanHomeButton", controller, "PauseBack");

            // Crose is the only overlay built with an Animator, and it stays active.
            ui.crose = UI("Crose", root, typeof(Image), typeof(Animator), typeof(FruitCrose)).GetComponent<FruitCrose>();
            ui.doubleImage = Image(root, "DoubleImage").gameObject.Inactive();
            ui.stopShootingImage = Image(root, "StopShootingImage").gameObject.Inactive();
            ui.poisonImage = Image(root, "PoisonImage").gameObject.Inactive();
            ui.iceImage = Image(root, "IceImage").gameObject.Inactive();
            ui.startImage = Image(root, "StartImage").gameObject.Inactive();
            ui.tongguanText = Text(root, "Tongguan");
            // Unlike the status images above, this ammo image stays active and keeps its Text
            // child.
            ui.zidanjiaObj = Image(root, "Zidanjia").gameObject;
            ui.zidanjiaText = Text(ui.zidanjiaObj.transform, "Text");
            return ui;
        }

        // A thrown fruit: the whole one, and its pieces shown when it is shot.
        static GameObject FruitPrefab(string name)
        {
            // Thrown supplies the rigidbody, the collider and the script. The children add the
            // looks: the whole mesh, and an inactive Pieces group holding two piece meshes.
            var root = Thrown(name);
            Obj("Whole", root.transform, typeof(MeshRenderer));
            var pieces = Obj("Pieces", root.transform).Inactive();
            Obj("Piece0", pieces.transform, typeof(MeshRenderer));
            Obj("Piece1", pieces.transform, typeof(MeshRenderer));
            return root;
        }

        /// <summary>
        /// Uses the same thrown body as a fruit, but with one Body mesh and no pieces.
        /// </summary>
        static GameObject BottlePrefab(string name)
        {
            var root = Thrown(name);
            Obj("Body", root.transform, typeof(MeshRenderer));
            return root;
        }

        /// <summary>
        /// The body shared by every fruit and bottle: a FruitScript, a rigidbody of mass 4 and a
        /// sphere collider of radius 0.7.
        /// </summary>
        static GameObject Thrown(string name)
        {
            var root = Obj(name, null, typeof(Rigidbody), typeof(SphereCollider), typeof(FruitScript));
            root.GetComponent<Rigidbody>().mass = 4;
            root.GetComponent<SphereCollider>().radius = 0.7f;
            return root;
        }

        // FruitEffect and the circle, ice and juice effects it places on a fruit.
        static GameObject FruitEffectPrefab()
        {
            // The seven position transforms are children of the effect root. The circle, ice and
            // juice objects are built with no parent and are only referenced by fields.
            var root = Obj("Effect", null, typeof(FruitEffect));
            var e = root.GetComponent<FruitEffect>();
            Transform t = root.transform;
            e.iceCirclePosition = Obj("IceCirclePosition", t).transform;
            e.poisionClirclePosition = Obj("PoisonCirclePosition", t).transform;
            e.timeClirclePosition = Obj("TimeCirclePosition", t).transform;
            e.specialCirclePosition = Obj("SpecialCirclePosition", t).transform;
            e.fireCirclePosition = Obj("FireCirclePosition", t).transform;
            e.electCirclePosition = Obj("ElectCirclePosition", t).transform;
            e.icePosition = Obj("IcePosition", t).transform;
            e.iceCircle = Circle<IceCircleEffect>("IceCircle");
            e.poisionClircle = Circle<FruitPoisonCircleEffect>("PoisonCircle");
            e.timeCircle = Circle<FruitTimeCircleEffect>("TimeCircle");
            e.specialCircle = Obj("SpecialCircle", null, typeof(ParticleSystem));
            e.fireCircle = Obj("FireCircle", null, typeof(ParticleSystem));
            e.electCircle = Obj("ElectCircle", null, typeof(ParticleSystem));
            e.bottleElectCircle = Obj("BottleElectCircle", null, typeof(ParticleSystem));
            e.ice = Obj("Ice", null, typeof(MeshRenderer));
            Obj("IceParticles", e.ice.transform, typeof(ParticleSystem));
            // The two juice arrays share objects. The loop runs 13 times and copies into juices
            // while i is below 12. So Juice0 to Juice11 sit in both arrays, and Juice12 only in
            // newAppleJuices.
            e.juices = new GameObject[12];
            e.newAppleJuices = new GameObject[13];
            for (int i = 0; i < 13; i++)
            {
                e.newAppleJuices[i] = Obj("Juice" + i, null, typeof(ParticleSystem));
                if (i < 12) e.juices[i] = e.newAppleJuices[i];
            }
            return root;
        }

        /// <summary>
        /// Builds a particle object with a T component, then fills that component's member named ps
        /// with the object's own ParticleSystem. T must have such a member.
        /// </summary>
        static GameObject Circle<T>(string name) where T : MonoBehaviour
        {
            var go = Obj(name, null, typeof(ParticleSystem), typeof(T));
            go.GetComponent<T>().Set("ps", go.GetComponent<ParticleSystem>());
            return go;
        }
    }
}
