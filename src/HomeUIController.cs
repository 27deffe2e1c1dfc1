/*
 * Home page button handlers that switch scenes through SceneController, plus an Escape handler
 * that opens a single exit panel. Fruit and bottle both load the FruitGame scene; the static
 * gameFrom set just before decides which mode it runs.
 */
using UnityEngine;

/// <summary>
/// 主页: 进入各个游戏, 打开蓝牙界面; 返回键询问是否退出
/// </summary>
public class HomeUIController : MonoBehaviour
{
    private GameObject exitPanel = null;//退出面板

    void Update()
    {
        // exitPanel stays non-null while the spawned panel exists, so repeated Escape presses do
        // not stack panels; once it is destroyed Unity's null check lets Escape open a new one.
        if (Input.GetKeyDown(KeyCode.Escape) && exitPanel == null)
        {
            exitPanel = Instantiate(Resources.Load("Prefabs/ExitGamePanel")) as GameObject;
        }
    }

    public void EnterFruit()
    {
        FruitController.gameFrom = FruitController.GameFrom.fruit;
        Singleton<SceneController>.Instance.EnterScene("FruitGame", true);
    }

    public void EnterBottle()
    {
        FruitController.gameFrom = FruitController.GameFrom.bottle;
        Singleton<SceneController>.Instance.EnterScene("FruitGame", true);
    }

    public void EnterMonster()
    {
        Singleton<SceneController>.Instance.EnterScene("initMonster", true);
    }

    public void EnterFire()
    {
        Singleton<SceneController>.Instance.EnterScene("final", true);
    }

    public void EnterCarcase()
    {
        Singleton<SceneController>.Instance.EnterScene("CarcaseGame", true);
    }

    public void EnterNetwork()
    {
        LobbyManager.s_Singleton.GetComponent<LobbyUIController>().SetUIStatus(LobbyUIController.UIStatus.choose);
    }

    public void OpenBluetooth()
    {
        GameObject _blView = Instantiate(Resources.Load("Prefabs/BL_View_prefab")) as GameObject;
        _blView.transform.FindChild("BL_View").GetComponent<BluetViewControl>().BL_ViewLoadData();
    }
}
