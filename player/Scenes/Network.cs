// Stand-in, built in code, for a scene and its prefabs.
// The network game: the lobby's panels in the home page (the "LobbyManager" object, kept with
// DontDestroyOnLoad), the battle scene "NetworkBattle", and the prefabs of the lobby player, the
// battle's player, the bot, the bullet and its effects.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;
using UnityEngine.UI;
using static PhonePlayer.Build;

namespace PhonePlayer
{
    public static partial class SceneList
    {
        /// <summary>
        /// Pairs the battle scene's name and each prefab path with the method that builds it. Asset
        /// and Resources.Load later resolve these same path strings, so renaming a path here means
        /// renaming it at every Asset call below.
        /// </summary>
        static partial void RegisterNetwork()
        {
            Scene("NetworkBattle", NetworkBattle);
            Prefab("Network/LobbyMyPlayer", LobbyPlayer);
            Prefab("Network/Player", NetPlayer);
            Prefab("Network/Bot", Bot);
            Prefab("Network/Bullet", NetBullet);
            // This one Effect prefab, a networked particle object, is what NetBullet puts in every
            // impact, hole and blood slot.
            Prefab("Network/Effect", () => Obj("Effect", null, typeof(NetworkIdentity), typeof(ParticleSystem)));
        }

        // ---- the home page's lobby -------------------------------------------------------------
        static partial void HomeLobby()
        {
            // LobbyUIController, NetworkDiscovery and LobbyManager share the root object, which is
            // why the lines below and CreateRoomPanel.GetRoomName can reach each of them through
            // GetComponent on it. The two prefab fields go through Asset, so the paths registered
            // in RegisterNetwork must already be present when this runs.
            var root = Obj("LobbyManager", null, typeof(LobbyUIController), typeof(NetworkDiscovery), typeof(LobbyManager));
            var ui = root.GetComponent<LobbyUIController>();
            var lm = root.GetComponent<LobbyManager>();
            lm.lobbyPlayerPrefab = Asset("Network/LobbyMyPlayer").GetComponent<LobbyMyPlayer>();
            lm.gamePlayerPrefab = Asset("Network/Player");
            lm.discovery = root.GetComponent<NetworkDiscovery>();
            Transform lc = UI("LobbyCanvas", root.transform, typeof(Canvas), typeof(GraphicRaycaster)).transform;
            ui.bgImage = Image(lc, "BgImage").gameObject.Inactive();

            // Every panel starts inactive. Each Button call names a target object and one of its
            // methods. Here they are split between the lobby manager for navigation and the UI
            // controller for going back to the home page.
            ui.choosePanel = UI("ChoosePanel", lc).Inactive();
            Button(ui.choosePanel.transform, "Create", lm, "OnCreateClick");
            Button(ui.choosePanel.transform, "Search", lm, "OnSearchClick");
            Button(ui.choosePanel.transform, "Help", lm, "OnHelpClick");
            Button(ui.choosePanel.transform, "Back", ui, "BackToHome");

            var create = UI("CreateRoomPanel", lc, typeof(CreateRoomPanel)).Inactive().GetComponent<CreateRoomPanel>();
            create.nameText = Text(create.transform, "NameLabel");
            create.levelText = Text(create.transform, "LevelLabel");
            create.roundText = Text(create.transform, "RoundLabel");
            // The room name field sits inside the create panel but is stored on the UI controller,
            // where CreateRoomPanel.GetRoomName reads it.
            ui.roomNameInput = UI("RoomName", create.transform, typeof(InputField)).GetComponent<InputField>();
            // Three toggles per group line up with CreateRoomPanel: level indexes 0 to 2 and the
            // three entries of roundValues.
            create.levelToggles = Toggles(create.transform, "Level", 3, out create.levelToggleTexts);
            create.roundToggles = Toggles(create.transform, "Round", 3, out create.roundToggleTexts);
            Button(create.transform, "OK", create, "OnCreateClick");
            Button(create.transform, "Back", lm, "OnLobbyBackClick");
            ui.createRoomPanel = create;

            var help = UI("HelpPanel", lc, typeof(HomeSceneHelpPanel)).Inactive().GetComponent<HomeSceneHelpPanel>();
            help.texts = new Text[4];
            // Four text slots, named Text0 to Text3, filled in index order.
            for (int i = 0; i < 4; i++) help.texts[i] = Text(help.transform, "Text" + i);
            Button(help.transform, "Back", lm, "OnLobbyBackClick");
            ui.helpPanel = help;

            var room = UI("RoomPanel", lc, typeof(RoomPanel)).Inactive().GetComponent<RoomPanel>();
            room.text1 = Text(room.transform, "Text1");
            room.text2 = Text(room.transform, "Text2");
            room.text3 = Text(room.transform, "Text3");
            // Ten room entries. Each passes its index i to RoomPanel.OnItemClick, so entry 7
            // reports 7.
            room.buttons = new GameObject[10];
            room.statusText = new Text[10];
            for (int i = 0; i < 10; i++)
            {
                var b = Button(room.transform, "Room" + i, room, "OnItemClick", i);
                // Each entry has Name and Count texts, but only Status is kept in a field.
                Text(b.transform, "Name");
                room.statusText[i] = Text(b.transform, "Status");
                Text(b.transform, "Count");
                // Entries start hidden and are stored as GameObjects so the room panel can show
                // them one by one.
                room.buttons[i] = b.gameObject.Inactive();
            }
            room.input = UI("RoomNumber", room.transform, typeof(InputField)).GetComponent<InputField>();
            // inputText is the field's placeholder, not its typed text.
            room.inputText = Text(room.input.transform, "Placeholder");
            var enter = Button(room.transform, "Enter", room, "OnInputRoomClick");
            room.buttonText = Text(enter.transform, "Text");
            Button(room.transform, "Back", lm, "OnLobbyBackClick");
            ui.roomPanel = room;

            ui.lobbyPanel = LobbyPanel(lc);
            // The Toast component's text is the Text on its own object, with an Animator beside
            // it.
            var toast = Text(lc, "Toast").gameObject;
            toast.AddComponent<Animator>();
            toast.AddComponent<Toast>().text = toast.GetComponent<Text>();
        }

        /// <summary>
        /// Builds n toggles that share one ToggleGroup and hands back their labels through texts.
        /// The group object is a sibling of the toggles under parent, not their container. Only the
        /// first toggle starts on, so CreateRoomPanel.GetOnIndex reads 0 until the user picks
        /// another.
        /// </summary>
        static Toggle[] Toggles(Transform parent, string name, int n, out Text[] texts)
        {
            var toggles = new Toggle[n];
            texts = new Text[n];
            var group = UI(name + "Group", parent, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
            for (int i = 0; i < n; i++)
            {
                toggles[i] = UI(name + i, parent, typeof(Toggle)).GetComponent<Toggle>();
                toggles[i].group = group;
                toggles[i].isOn = i == 0;
                texts[i] = Text(toggles[i].transform, "Label");
            }
            return toggles;
        }

        static LobbyPanel LobbyPanel(Transform lc)
        {
            // The panel's own transform serves as the player list's content, so player rows are
            // parented directly to it.
            var lp = UI("LobbyPanel", lc, typeof(LobbyPanel)).Inactive().GetComponent<LobbyPanel>();
            Transform t = lp.transform;
            lp.nameText = Text(t, "RoomName");
            lp.roomText = Text(t, "RoomLabel");
            lp.room = Text(t, "RoomNumber");
            lp.text1 = Text(t, "Text1");
            lp.text2 = Text(t, "Text2");
            lp.addObj = UI("Add", t);
            lp.playerListContentTransform = t;

            // One ComputerChoose popup, starting hidden, is handed to all ten cells of both teams
            // below.
            var choose = UI("ComputerChoose", t, typeof(ComputerChoose)).Inactive().GetComponent<ComputerChoose>();
            choose.bgImage = choose.gameObject.AddComponent<Image>();
            choose.texts = new Text[4];
            choose.selectedImages = new GameObject[4];
            // The four choices pass 0 to 3 to OnChooseClick, the same indexes SetSelected uses to
            // place the selected mark.
            for (int i = 0; i < 4; i++)
            {
                var b = Button(choose.transform, "Choice" + i, choose, "OnChooseClick", i);
                choose.texts[i] = Text(b.transform, "Text");
                choose.selectedImages[i] = Image(b.transform, "Selected").gameObject;
            }
            lp.computerChoose = choose;

            // Red cells get isRed true and blue cells false. Both sets use the same popup.
            lp.redCells = Cells(UI("RedCells", t).transform, true, choose);
            lp.blueCells = Cells(UI("BlueCells", t).transform, false, choose);
            lp.redImage = Button(t, "Red", lp, "OnRedClick").image;
            lp.blueImage = Button(t, "Blue", lp, "OnBlueClick").image;
            Button(t, "Ready", lp, "OnReadyClick");
            Button(t, "Back", lp, "OnClickBack");
            return lp;
        }

        /// <summary>
        /// Builds five team slots under parent. Each cell's click is bound by name to its own
        /// RoomCell.OnBtClick, and the cell stores its team, its index and the shared popup. Cells
        /// stack downward 80 units apart: cell 0 at y 0, cell 4 at y -320.
        /// </summary>
        static RoomCell[] Cells(Transform parent, bool red, ComputerChoose choose)
        {
            var cells = new RoomCell[5];
            for (int i = 0; i < 5; i++)
            {
                var b = Button(parent, "Cell" + i);
                var c = b.gameObject.AddComponent<RoomCell>();
                b.onClick.AddPersistentListener(c, "OnBtClick");
                c.isRed = red;
                c.index = i;
                c.computerChoose = choose;
                c.name = Text(b.transform, "Name");
                c.openImage = UI("Open", b.transform);
                c.openText = Text(c.openImage.transform, "Text");
                c.sanjiao1 = Image(b.transform, "Arrow1");
                c.sanjiao2 = Image(b.transform, "Arrow2");
                c.gameObject.At(0, -80 * i, 0);
                cells[i] = c;
            }
            return cells;
        }

        static GameObject LobbyPlayer()
        {
            // The lobby player carries a NetworkIdentity like every other networked prefab here.
            // Its red and blue sprites are blank sprites told apart only by name.
            var go = UI("LobbyMyPlayer", null, typeof(Image), typeof(NetworkIdentity), typeof(LobbyMyPlayer));
            var p = go.GetComponent<LobbyMyPlayer>();
            p.redNameText = Text(go.transform, "RedName");
            p.blueNameText = Text(go.transform, "BlueName");
            // Wait and Ready keep only their GameObjects, as things to show or hide.
            p.waitText = Text(go.transform, "Wait").gameObject;
            p.readyText = Text(go.transform, "Ready").gameObject;
            p.redSprite = new Sprite { name = "red" };
            p.blueSprite = new Sprite { name = "blue" };
            return go;
        }

        // ---- the battle --------------------------------------------------------------------------
        static void NetworkBattle()
        {
            // The floor is only a box collider. Center y -0.5 with height 1 puts its top face at y
            // 0, and it spans 100 by 100.
            var floor = Obj("Plane", null, typeof(BoxCollider));
            floor.GetComponent<BoxCollider>().center = new Vector3(0, -0.5f, 0);
            floor.GetComponent<BoxCollider>().size = new Vector3(100, 1, 100);

            Transform canvas = Canvas();
            var ui = canvas.gameObject.AddComponent<GameSceneUIController>();
            // The camera rig stands 1.6 up and 20 back from the center. The camera and the gun
            // holder hang under it, so they follow its rotation.
            var rig = Obj("CameRotaion", null, typeof(RotationControl1)).At(0, 1.6f, -20);
            var rc = rig.GetComponent<RotationControl1>();
            rc.move_L = Image(canvas, "MoveL").gameObject.Inactive();
            rc.move_R = Image(canvas, "MoveR").gameObject.Inactive();
            var cam = Obj("Main Camera", rig.transform, typeof(Camera), typeof(AudioListener), typeof(TelecopicView));
            // Tagged MainCamera so that Camera.main finds it.
            cam.tag = "MainCamera";
            var guns = Obj("Guns", cam.transform, typeof(Animator), typeof(GunController1)).GetComponent<GunController1>();
            // Three guns per team with magazine sizes 12, 30 and 5. FpsGun uses each size as both
            // the full and the current count.
            guns.blue_gun_pistol = FpsGun(guns.transform, GunType.blue_pistol, 12);
            guns.blue_gun_M4 = FpsGun(guns.transform, GunType.blue_machineGun, 30);
            guns.blue_gun_sniper = FpsGun(guns.transform, GunType.blue_sniperRifle, 5);
            guns.red_gun_pistol = FpsGun(guns.transform, GunType.red_pistol, 12);
            guns.red_gun_M4 = FpsGun(guns.transform, GunType.red_machineGun, 30);
            guns.red_gun_sniper = FpsGun(guns.transform, GunType.red_sniperRifle, 5);

            ui.blueGunView = UI("BlueGunView", canvas).Inactive();
            ui.redGunView = UI("RedGunView", canvas).Inactive();
            // Six buttons: i 0 to 2 go in the blue view and 3 to 5 in the red. Each passes i % 3 +
            // 1, so i 4 becomes Gun2 in the red view and calls ButtonChangeGun(2).
            guns.buttons = new Button[6];
            for (int i = 0; i < 6; i++)
                guns.buttons[i] = Button((i < 3 ? ui.blueGunView : ui.redGunView).transform, "Gun" + (i % 3 + 1), guns, "ButtonChangeGun", i % 3 + 1);

            ui.hpText = Text(canvas, "HP");
            ui.hpText.gameObject.AddComponent<Animator>();
            ui.zdQTY = Text(canvas, "Bullets");
            ui.JushuText = Text(canvas, "Round");
            ui.scoreLab = Text(canvas, "Score");
            ui.zujiView = UI("ZujiView", canvas).Inactive();
            // The head-shot image starts hidden, while the hit image and the honour panel stay
            // active.
            ui.baotouView = UI("HeadShot", canvas, typeof(Image), typeof(Animator)).Inactive();
            ui.hitPlayerImage = UI("HitImage", canvas, typeof(Image), typeof(PlayerHitImage)).GetComponent<PlayerHitImage>();
            ui.honourPanel = UI("Honour", canvas, typeof(HonourPanel)).GetComponent<HonourPanel>();
            ui.honourPanel.image = UI("Image", ui.honourPanel.transform, typeof(Image), typeof(Animator)).Inactive().GetComponent<Image>();
            var cross = UI("Cross", canvas, typeof(CrossAnimation)).GetComponent<CrossAnimation>();
            cross.imageL = Image(cross.transform, "L").transform;
            cross.imageT = Image(cross.transform, "T").transform;
            cross.imageR = Image(cross.transform, "R").transform;
            cross.imageB = Image(cross.transform, "B").transform;
            ui.crossAnim = cross;
            // Beholder and fast reload start hidden, and the score button starts shown.
            ui.beholderBut = Button(canvas, "Beholder", ui, "Beholder").gameObject.Inactive();
            ui.fastReloadBut = Button(canvas, "FastReload", ui, "FastReload").gameObject.Inactive();
            Button(canvas, "ScoreButton", ui, "ShowScore");
            ui.gameIntegralEdition = Scoreboard(canvas, ui);
            // OK leaves for the home page through the UI controller, while Cancel closes only the
            // popup.
            var tip = UI("TipToMenuPop", canvas, typeof(TipToMenuPop)).Inactive().GetComponent<TipToMenuPop>();
            tip.tipText = Text(tip.transform, "Text");
            Button(tip.transform, "OK", ui, "OnHomeSenceClick");
            Button(tip.transform, "Cancel", tip, "Disiss");
            ui.tipToMenuPop = tip;

            // The NPC manager is networked and holds the bot prefab.
            var npc = Obj("NPCManager", null, typeof(NetworkIdentity), typeof(NPCManager));
            npc.GetComponent<NPCManager>().npcPerfab = Asset("Network/Bot");
            var spawn = Obj("SpawnPosition").transform;
            // Ten spawn points in two rows of five. x runs -8, -4, 0, 4, 8, and z is -15 for i 0
            // to 4 and 15 for 5 to 9, so i 7 sits at (0, 0, 15).
            for (int i = 0; i < 10; i++) Obj("Spawn" + i, spawn).At(-8 + 4 * (i % 5), 0, i < 5 ? -15 : 15);
            // The team spawn rows sit just beyond those, at z -16 and 16.
            Points("RedSpawnPosition", -16);
            Points("BlueSpawnPosition", 16);
            var patrol = Obj("Patrolings").transform;
            // Seven patrol points from x -12 to 12 in steps of 4, with z cycling 0, 6, -6 as i % 3
            // goes 1, 2, 0. Point 1 is at (-12, 0, 0) and point 3 at (-4, 0, -6).
            for (int i = 1; i <= 7; i++) Obj("Point" + i, patrol).At(-12 + 4 * (i - 1), 0, (i % 3 - 1) * 6);
            var escape = Obj("EscapePosint").transform;
            // Two escape points at the ends of the field, at z -25 and 25.
            Obj("Point1", escape).At(0, 0, -25);
            Obj("Point2", escape).At(0, 0, 25);
        }

        /// <summary>
        /// Creates ten child points named SpawnPosition1 to SpawnPosition10 along x at depth z. x =
        /// -10 + 2i gives -8 for the first and 10 for the last.
        /// </summary>
        static void Points(string name, float z)
        {
            var t = Obj(name).transform;
            for (int i = 1; i <= 10; i++) Obj("SpawnPosition" + i, t).At(-10 + 2 * i, 0, z);
        }

        static GunInfoControl FpsGun(Transform parent, GunType type, int bullets)
        {
            // The gun object is named after its GunType, starts hidden and begins with a full
            // magazine.
            var g = Obj(type.ToString(), parent, typeof(Animation), typeof(GunInfoControl)).Inactive().GetComponent<GunInfoControl>();
            g.type = type;
            g.allBulletCount = bullets;
            g.leftBulletCount = bullets;
            g.flashRender = Obj("Flash", g.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            // The muzzle flash renderer starts disabled. Its four material choices load from
            // Resources under NetworkGame/Flash0 to Flash3.
            g.flashRender.enabled = false;
            g.materials = new Material[4];
            for (int i = 0; i < 4; i++) g.materials[i] = Resources.Load<Material>("NetworkGame/Flash" + i);
            return g;
        }

        static GameIntegralEdition Scoreboard(Transform canvas, GameSceneUIController ui)
        {
            // The scoreboard starts hidden. Back goes to the scoreboard itself, while Menu, Home
            // and Lobby go to UI controller methods. Menu opens the tip popup first, and Home goes
            // straight to the home page.
            var s = UI("GameIntegralEdition", canvas, typeof(GameIntegralEdition)).Inactive().GetComponent<GameIntegralEdition>();
            Transform t = s.transform;
            s.timeText = Text(t, "Time");
            s.backButton = Button(t, "Back", s, "OnBackClick");
            s.centerMenuButton = Button(t, "Menu", ui, "ShowTipToMenuPop");
            s.leftMenuButton = Button(t, "Home", ui, "OnHomeSenceClick");
            s.replayButton = Button(t, "Lobby", ui, "OnBackClick");
            s.zh_gameNumberImage = Image(t, "RoundZh").gameObject;
            s.en_gameNumberImage = Image(t, "RoundEn").gameObject;
            s.roundImage_zh = Image(t, "RoundNumberZh");
            s.roundImage_en = Image(t, "RoundNumberEn");
            s.roundImageText = Text(t, "RoundText");
            s.numbersSprite = Sprites("number", 10);
            s.stateImage = Image(t, "Result");
            s.redKillText = Text(t, "RedWins");
            s.blueKillText = Text(t, "BlueWins");
            s.redZdTimeText = Text(t, "RedTeam");
            s.redKDSText = Text(t, "RedKDS");
            s.blueZdText = Text(t, "BlueTeam");
            s.blueKDSText = Text(t, "BlueKDS");
            // Five score rows per team, matching the five cells per team in the lobby.
            s.redPlayers = Rows(t, "Red");
            s.bluePlayers = Rows(t, "Blue");
            return s;
        }

        /// <summary>
        /// Rows are named side plus index, for example Red0 to Red4. Each has name and KDS texts
        /// and a Mine image.
        /// </summary>
        static PlayerScoreInfo[] Rows(Transform parent, string side)
        {
            var rows = new PlayerScoreInfo[5];
            for (int i = 0; i < 5; i++)
            {
                var r = UI(side + i, parent, typeof(PlayerScoreInfo)).GetComponent<PlayerScoreInfo>();
                r.playerNameText = Text(r.transform, "Name");
                r.KDSText = Text(r.transform, "KDS");
                r.backGroundImage = Image(r.transform, "Mine");
                rows[i] = r;
            }
            return rows;
        }

        // ---- battle prefabs ------------------------------------------------------------------------
        // A soldier's body: the root collider (tagged "Body") and, on each side's model, the head and
        // body hit boxes that point at the root's InfoConterl. The head sits above the root collider.
        static GameObject Soldier(string name, out GameObject red, out GameObject blue)
        {
            // The CharacterController capsule is 1.5 tall and centered at 0.75, so it covers y 0
            // to 1.5 with radius 0.3. The HP slider floats at 2.1, above it.
            var root = Obj(name, null, typeof(NetworkIdentity), typeof(CharacterController), typeof(InfoConterl));
            root.tag = "Body";
            var cc = root.GetComponent<CharacterController>();
            cc.center = new Vector3(0, 0.75f, 0);
            cc.height = 1.5f;
            cc.radius = 0.3f;
            var info = root.GetComponent<InfoConterl>();
            info.hpSlider = UI("HP", root.transform, typeof(Slider)).At(0, 2.1f, 0).GetComponent<Slider>();
            // Both team models are built under the same root and point their hit boxes at the same
            // InfoConterl.
            red = Person("RedPerson", root, info);
            blue = Person("BluePerson", root, info);
            return root;
        }

        /// <summary>
        /// Adds an animated model with two hit boxes. The body box, with center 1.0 and height 1.0,
        /// spans y 0.5 to 1.5. The head box spans 1.5 to 1.8.
        /// </summary>
        static GameObject Person(string name, GameObject root, InfoConterl info)
        {
            var p = Obj(name, root.transform, typeof(Animator), typeof(PlayerAnimation));
            var anim = p.GetComponent<PlayerAnimation>();
            anim.headCollider = HitBox("Head", p, info, new Vector3(0, 1.65f, 0), new Vector3(0.3f, 0.3f, 0.3f));
            anim.bodyCollider = HitBox("Body", p, info, new Vector3(0, 1.0f, 0), new Vector3(0.7f, 1.0f, 0.7f));
            return p;
        }

        static BoxCollider HitBox(string tag, GameObject person, InfoConterl info, Vector3 at, Vector3 size)
        {
            // The box object's name and tag are both the given tag, Head or Body, and the root
            // also carries the Body tag. Each box points back to the root's InfoConterl and its
            // GameObject, and uses its own transform as shootHeadPoint.
            var go = Obj(tag, person.transform, typeof(BoxCollider), typeof(HitCollis)).At(at.x, at.y, at.z);
            go.tag = tag;
            go.GetComponent<BoxCollider>().size = size;
            var hit = go.GetComponent<HitCollis>();
            hit.infoControl = info;
            hit.pObj = info.gameObject;
            hit.shootHeadPoint = go.transform;
            return go.GetComponent<BoxCollider>();
        }

        static GameObject NetPlayer()
        {
            var root = Soldier("Player", out var red, out var blue);
            var pc = root.AddComponent<PlayerConterl>();
            pc.bulletPerfab = Asset("Network/Bullet");
            pc.redPerson = red;
            pc.bluePerson = blue;
            var gc = root.AddComponent<PlayerGunControl>();
            gc.guns = new GameObject[6];
            // Six hidden gun objects, one for each GunType value 0 to 5, each named after that
            // value.
            for (int i = 0; i < 6; i++) gc.guns[i] = Obj(((GunType)i).ToString(), root.transform).Inactive();
            return root;
        }

        static GameObject Bot()
        {
            var root = Soldier("Bot", out var red, out var blue);
            // The bot adds navigation, footstep audio with two step clips, and two more audio
            // sources for NPCControl.
            root.AddComponent<NavMeshAgent>();
            root.AddComponent<NavMeshObstacle>();
            var npc = root.AddComponent<NPCControl>();
            npc.footstep = root.AddComponent<Footstep>();
            npc.footstep.audioSource = root.GetComponent<AudioSource>();
            npc.footstep.clips = Clips("step", 2);
            npc.audioSources = new[] { root.AddComponent<AudioSource>(), root.AddComponent<AudioSource>() };
            npc.redPerson = red;
            npc.bluePerson = blue;
            // The gun point sits at local (0.15, 1.35, 0.25), inside the body box's height range
            // of 0.5 to 1.5.
            npc.gunPoint = Obj("GunPoint", root.transform).At(0.15f, 1.35f, 0.25f).transform;
            npc.bulletPerfab = Asset("Network/Bullet");
            npc.TestTxt = Text(root.transform, "State");
            return root;
        }

        static GameObject NetBullet()
        {
            var b = Obj("Bullet", null, typeof(NetworkIdentity), typeof(BulletControl)).GetComponent<BulletControl>();
            GameObject effect = Asset("Network/Effect");
            // All eight effect slots (four impacts, two holes and two blood) hold the same Effect
            // prefab.
            b.impactEffects = new[] { effect, effect, effect, effect };
            b.holes = new[] { effect, effect };
            b.bloodEffects = new[] { effect, effect };
            return b.gameObject;
        }
    }
}
