// Stand-in, built in code, for a scene and its prefabs.
// The home page and the prefabs every game shares: the loading panel, the exit dialog and the
// Bluetooth view.
using UnityEngine;
using UnityEngine.UI;
using static PhonePlayer.Build;

namespace PhonePlayer
{
    public static partial class SceneList
    {
        static void HomePage()
        {
            Obj("Main Camera", null, typeof(Camera), typeof(AudioListener)).tag = "MainCamera";
            Transform canvas = Canvas();
            var home = UI("HomePage", canvas, typeof(HomeUIController)).GetComponent<HomeUIController>();
            Button(home.transform, "FruitButton", home, "EnterFruit");
            Button(home.transform, "BottleButton", home, "EnterBottle");
            Button(home.transform, "MonsterButton", home, "EnterMonster");
            Button(home.transform, "FireButton", home, "EnterFire");
            Button(home.transform, "CarcaseButton", home, "EnterCarcase");
            Button(home.transform, "NetworkButton", home, "EnterNetwork");
            Button(home.transform, "BluetoothButton", home, "OpenBluetooth");
            HomeLobby();
        }

        // The network game's lobby: the "LobbyManager" object and its panels, kept with DontDestroyOnLoad.
        static partial void HomeLobby();

        static GameObject Loading()
        {
            var root = UI("Loading", null, typeof(LoadingPanel));
            var panel = root.GetComponent<LoadingPanel>();
            Image(root.transform, "Background");
            panel.progressText = Text(root.transform, "Progress", "0%");
            panel.messageText = Text(root.transform, "Message");
            return root;
        }

        static GameObject ExitGamePanel()
        {
            var root = UI("ExitGamePanel", null, typeof(Canvas), typeof(GraphicRaycaster), typeof(ExitGamePanel));
            var panel = root.GetComponent<ExitGamePanel>();
            Image(root.transform, "Background");
            panel.text = Text(root.transform, "Text");
            Button(root.transform, "Cancel", panel, "OnCancel");
            Button(root.transform, "Sure", panel, "OnSure");
            return root;
        }

        static GameObject BluetoothView()
        {
            var root = UI("BL_View_prefab", null, typeof(Canvas), typeof(GraphicRaycaster));
            var viewObj = UI("BL_View", root.transform, typeof(BluetViewControl));
            var view = viewObj.GetComponent<BluetViewControl>();
            view.Set("images", Sprites("load", 6));
            view.SearchLoad = Image(viewObj.transform, "SearchLoad");
            view.searchTxt = Text(viewObj.transform, "SearchText");
            view.BLFail = Image(viewObj.transform, "BLFail").gameObject.Inactive();
            view.backButton = Button(viewObj.transform, "Back", view, "destroySelf").gameObject;
            Button(viewObj.transform, "Rescan", view, "BL_update");
            var list = UI("List", viewObj.transform).transform;
            view.perip_btnList = new GameObject[7];
            for (int i = 0; i < 7; i++)
            {
                var b = Button(list, "Device" + i);
                var p = b.gameObject.AddComponent<PeripheralsButtionCntrol>();
                p.BL_Name = Text(b.transform, "Name");
                p.StateLab = Text(b.transform, "State");
                p.State_Icon = Image(b.transform, "Icon");
                p.backSprites = Sprites("deviceBack", 3);
                p.connectIcons = Sprites("deviceIcon", 3);
                view.perip_btnList[i] = b.gameObject.Inactive();
            }
            return root;
        }
    }
}
