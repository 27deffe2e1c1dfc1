// Stand-in, built in code, for a scene and its prefabs.
// The carcase game: the player with its camera rig, the hostage, the safe area, the spawn points and
// triggers, the minimap and the HUD with its views; the enemies, climb-in objects and effects.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static PhonePlayer.Build;

namespace PhonePlayer
{
    public static partial class SceneList
    {
        static partial void RegisterCarcase()
        {
            Scene("CarcaseGame", CarcaseScene);
            Prefab("Carcase/Zombie", () => CarcaseEnemy("Zombie", 0, 60, "idle", "stand", "attack 1", "attack 2", "attack 3", "hit 1", "hit 2", "death"));
            Prefab("Carcase/Wolf", () => CarcaseEnemy("Wolf", 1, 40, "idle", "idlebreak", "attack1", "attack2", "hit", "die"));
            Prefab("Carcase/Carcase01", () => Obj("Carcase01", null, typeof(Carcase01)));
            Prefab("Carcase/ClimbHands", ClimbHands);
            foreach (var name in new[] { "Blood7_4SSSSS", "BrickImpact 2", "BrickImpact", "ConcreteImpact", "DirtImpact", "GlassImpact", "MetalImpact", "PlasterImpact", "WoodImpact", "Blood_Carcase" })
            {
                string n = name;
                Prefab("CarcasePrefabs/" + n, () => { var go = Obj(n, null, typeof(CarcaseEffect)); go.GetComponent<CarcaseEffect>().effectTime = 1f; return go; });
            }
        }

        static GameObject CarcaseEnemy(string name, int type, float hp, params string[] clips)
        {
            var go = Obj(name, null, typeof(BoxCollider), typeof(Animation), typeof(NavMeshAgent), typeof(AudioSource), typeof(CarcaseControl));
            go.tag = "CARCASE";
            var box = go.GetComponent<BoxCollider>();
            box.center = new Vector3(0, 1, 0);
            box.size = new Vector3(1, 2, 1);
            var anim = go.GetComponent<Animation>();
            foreach (var c in new[] { "walk1", "walk2", "climb" }) anim.AddClip(new AnimationClip { name = c }, c);
            foreach (var c in clips) anim.AddClip(new AnimationClip { name = c }, c);
            var control = go.GetComponent<CarcaseControl>();
            control.carcaseType = type;
            control.hp = hp;
            return go;
        }

        static GameObject ClimbHands()
        {
            var go = Obj("ClimbHands", null, typeof(ClimbEff));
            var hands = new GameObject[3];
            for (int i = 0; i < hands.Length; i++) hands[i] = Obj("Hand" + i, go.transform).Inactive();
            go.GetComponent<ClimbEff>().hands = hands;
            return go;
        }

        static void CarcaseScene()
        {
            // The player, in the safe area by the exit where the hostage is brought, facing the way out (-z).
            var person = Obj("MyFirstPerson", null, typeof(CharacterController), typeof(NavMeshAgent), typeof(PersonPlayControl)).At(73, 0, 37);
            person.GetComponent<CharacterController>().center = new Vector3(0, 1, 0);
            var rig = Obj("CameraParent", person.transform, typeof(RotationControl)).At(0, 1.6f, 0);
            rig.transform.rotation = Quaternion.Euler(0, 180, 0);
            var cam = Obj("Main Camera", rig.transform, typeof(Camera), typeof(AudioListener));
            cam.tag = "MainCamera";
            var vulcan = Obj("Vulcan", cam.transform, typeof(VulcanContorl)).At(0.2f, -0.2f, 0.8f).Inactive();
            var arms = Obj("PersnPlay", person.transform, typeof(Animation)).At(0, 1.6f, 0);
            foreach (var c in new[] { "demo_combat_shoot", "demo_combat_run" }) arms.GetComponent<Animation>().AddClip(new AnimationClip { name = c }, c);
            var steps = Obj("Footstep", person.transform, typeof(AudioSource), typeof(Footstep)).GetComponent<Footstep>();
            steps.audioSource = steps.GetComponent<AudioSource>();
            steps.clips = Clips("footstep", 2);

            // The hostage, placed by its own script at a point of the level.
            var woman = Obj("woman", null, typeof(CharacterController), typeof(NavMeshAgent), typeof(Animation), typeof(AudioSource), typeof(HostageCntrol));
            woman.tag = "CARCASE_Person";
            woman.GetComponent<CharacterController>().center = new Vector3(0, 1, 0);
            woman.GetComponent<HostageCntrol>().clips = Clips("hostage", 2);

            Obj("Exit", null).At(74.9f, 0, 40.87f);
            var security = Obj("Security", null, typeof(BoxCollider), typeof(Security)).At(73, 1, 37);
            var area = security.GetComponent<BoxCollider>();
            area.isTrigger = true;
            area.size = new Vector3(12, 4, 10);
            security.GetComponent<Security>().player = person.transform;
            security.GetComponent<Security>().hostage = woman.transform;

            var manager = Obj("CarcaseManager", null, typeof(Carcase_Manager)).GetComponent<Carcase_Manager>();
            manager.carcasePrefbs = new[] { (GameObject)Resources.Load("Carcase/Zombie"), (GameObject)Resources.Load("Carcase/Wolf") };
            manager.climbPrefbs = (GameObject)Resources.Load("Carcase/ClimbHands");
            manager.carcase01prefbs = (GameObject)Resources.Load("Carcase/Carcase01");
            manager.personTransform = person.transform;
            var points = new[] { new Vector3(73, 0, 20), new Vector3(50, 0, 0), new Vector3(30, 0, -25) };
            manager.updatePoints = new GameObject[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                var p = Obj("UpdatePoint" + i, null, typeof(UpdatePointControl)).Inactive();
                p.transform.position = points[i];
                p.GetComponent<UpdatePointControl>().updateQTY = 2;
                manager.updatePoints[i] = p;
            }
            foreach (var at in new[] { new Vector3(62, 1, 8), new Vector3(20, 1, -25) })
            {
                var t = Obj("CarcaseTrigger", null, typeof(BoxCollider), typeof(CarcaseTrigger));
                t.transform.position = at;
                t.GetComponent<BoxCollider>().isTrigger = true;
                t.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
            }

            Transform canvas = Canvas();
            var ui = UI("UIMain", canvas, typeof(AudioSource), typeof(UIMainControl)).GetComponent<UIMainControl>();
            ui.clips = Clips("result", 3);
            ui.gethitView = Image(ui.transform, "HitView");
            ui.gethitView.material = new Material((Shader)null);
            ui.hpText = Text(ui.transform, "HP");
            ui.bulleText = Text(ui.transform, "Bullets");
            ui.scoreText = Text(ui.transform, "Score", "0");
            ui.gameTimeText = Text(UI("TimeBox", ui.transform).Inactive().transform, "Time");
            ui.zhunxinView = UI("Crosshair", ui.transform, typeof(Animator), typeof(FruitCrose));
            Button(ui.transform, "Pause", ui, "pauseButtonClick");
            Button(ui.transform, "Menu", ui, "menuButtonClick");

            ui.PromptView = UI("PromptView", ui.transform);
            Button(ui.PromptView.transform, "Level1", ui, "starButtonClick");
            Button(ui.PromptView.transform, "Level2", ui, "starButtonClick2");
            Button(ui.PromptView.transform, "Level3", ui, "starButtonClick3");

            ui.pauseView = UI("PauseView", ui.transform).Inactive();
            Button(ui.pauseView.transform, "Continue", ui, "ContinueButtonClick");
            Button(ui.pauseView.transform, "Reset", ui, "resetButtonClick");
            Button(ui.pauseView.transform, "Quit", ui, "menuButtonClick");

            ui.quitView = UI("QuitView", ui.transform).Inactive();
            ui.quitText = Text(ui.quitView.transform, "Text");
            Button(ui.quitView.transform, "Sure", ui, "quitBluttonClick");
            Button(ui.quitView.transform, "Cancel", ui, "cancelButtonClick");

            ui.taskFailView = CarcaseResult(ui, "FailView", out ui.scoreTextF);
            ui.taskSuccessView = CarcaseResult(ui, "SuccessView", out ui.scoreTextS);

            var map = UI("Map", ui.transform, typeof(CarcaseMap)).GetComponent<CarcaseMap>();
            map.play = Image(map.transform, "Player").rectTransform;
            map.womanImageTransform = Image(map.transform, "Woman").rectTransform;
            map.bugIcns = new GameObject[5];
            for (int i = 0; i < map.bugIcns.Length; i++) map.bugIcns[i] = Image(map.transform, "Bug" + i).gameObject;
            map.gunTransfor = rig.transform;
            map.womanTransform = woman.transform;

            var control = person.GetComponent<PersonPlayControl>();
            control.mySpeed = 3f;
            control.cTransform = rig.transform;
            control.pTransform = arms.transform;
            control.vulcan = vulcan.GetComponent<VulcanContorl>();
            control.uiControl = ui;
            control.footstep = steps;
        }

        // A result view: the score rolling up, the best score under "backImage/TopScore", play again or go home.
        static GameObject CarcaseResult(UIMainControl ui, string name, out Text score)
        {
            var view = UI(name, ui.transform).Inactive();
            score = Text(view.transform, "Score");
            Text(UI("backImage", view.transform).transform, "TopScore");
            Button(view.transform, "Again", ui, "resetButtonClick");
            Button(view.transform, "Back", ui, "quitBluttonClick");
            return view;
        }
    }
}
