/*
 * Runs LAN matches on top of NetworkLobbyManager: the host starts a server and advertises its room
 * through NetworkDiscovery, while searching clients read the broadcasts each frame and pass them
 * to LobbyUIController. The advertisement is a "|"-separated string of room name, player count and
 * a started flag, rebuilt when players connect or leave and when the match starts. When all lobby
 * players are ready the server loads the play scene and copies each lobby player's side and name
 * onto its game player. A newer instance created in Awake stops and destroys the older one, so one
 * survives scene loads.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Text;

/// <summary>
/// 网络对战的大厅管理: 创建房间(主机), 搜索房间, 加入房间, 进入对战场景, 返回
/// 与 LobbyUIController 同在 "LobbyManager" 物体上, 在主页场景中, 切换场景时保留
/// </summary>
public class LobbyManager : NetworkLobbyManager
{
    /// <summary>
    /// Static handle used by other classes; Awake points it at the newest instance.
    /// </summary>
    public static LobbyManager s_Singleton;

    public bool isHost;          //是否是房主
    public int level;            //电脑的默认等级 0士兵 1队长 2军官 (2时可以误伤队友)
    public int jushu = 3;        //局数
    public bool isBack;          //对战中返回时是否直接回到主页
    /// <summary>
    /// CreateRoom strips "|" from it because that character separates the broadcast fields.
    /// </summary>
    public string roomName = string.Empty;

    public NetworkDiscovery discovery;   //局域网广播: 房主广播房间, 其他人搜索房间
    private LobbyUIController uiController;
    /// <summary>
    /// Per-side counters that hand out spawn children; reset before each play-scene load.
    /// </summary>
    private int redSpawnIndex;
    private int blueSpawnIndex;

    void Awake()
    {
        //重新进入主页场景时, 场景里新的 LobbyManager 接替上一次留下的 LobbyManager
        if (s_Singleton != null && s_Singleton != this)
        {
            s_Singleton.StopNetwork();
            Destroy(s_Singleton.gameObject);
        }
        s_Singleton = this;
        // singleton is the base NetworkManager static, set here as well so it refers to this
        // instance and not the destroyed one.
        singleton = this;
        DontDestroyOnLoad(gameObject);

        lobbyScene = "01HomePage";
        playScene = "NetworkBattle";
        maxPlayers = 10;
        uiController = GetComponent<LobbyUIController>();
        // Uses an assigned discovery, then one on this object, otherwise adds one; showGUI is
        // turned off so the component's built-in buttons are not drawn.
        if (discovery == null)
        {
            discovery = GetComponent<NetworkDiscovery>();
        }
        if (discovery == null)
        {
            discovery = gameObject.AddComponent<NetworkDiscovery>();
        }
        discovery.showGUI = false;
    }

    void Update()
    {
        //把搜索到的房间交给房间列表, 数据为 "房间名|人数/10|是否已开始"
        if (discovery.running && discovery.isClient)
        {
            foreach (var item in discovery.broadcastsReceived)
            {
                string data = Encoding.Unicode.GetString(item.Value.broadcastData);
                // Broadcasts with fewer than three fields are skipped.
                if (data.Split('|').Length < 3)
                {
                    continue;
                }
                string ip = item.Key.Substring(item.Key.LastIndexOf(':') + 1);
                // Runs for every stored broadcast each frame, so the UI is handed the same room
                // again on every frame.
                uiController.SetSearchingRoomResult(data, ip);
            }
        }
    }

    //---------选择界面的按钮---------------
    public void OnCreateClick()
    {
        uiController.SetUIStatus(LobbyUIController.UIStatus.createRoom);
    }

    public void OnSearchClick()
    {
        uiController.SetUIStatus(LobbyUIController.UIStatus.searchingRoom);
        StartSearching();
    }

    public void OnHelpClick()
    {
        uiController.SetUIStatus(LobbyUIController.UIStatus.help);
    }

    //---------创建房间---------------
    public void CreateRoom(string pName, int pLevel, int pJushu)
    {
        roomName = pName.Replace("|", string.Empty);
        level = pLevel;
        jushu = pJushu;
        isHost = true;
        // Stops any search so discovery can later restart as a server broadcast.
        StopDiscovery();
        //大厅面板要先打开, 大厅玩家初始化时要用到 LobbyPanel._instance
        uiController.SetUIStatus(LobbyUIController.UIStatus.lobby);
        uiController.lobbyPanel.SetName(roomName);
        StartHost();
    }

    //---------加入房间---------------
    public void ClientEnterRoom(string pName, string ip)
    {
        StopDiscovery();
        roomName = pName;
        isHost = false;
        // ip is the sender address parsed in Update.
        networkAddress = ip;
        StartClient();
    }

    public override void OnLobbyClientEnter()
    {
        // The client's UI switches only once the connection is accepted; the host already switched
        // in CreateRoom.
        if (!isHost)
        {
            uiController.SetUIStatus(LobbyUIController.UIStatus.lobby);
            uiController.lobbyPanel.SetName(roomName);
        }
    }

    public override void OnClientError(NetworkConnection conn, int errorCode)
    {
        GameObject toast = GameObject.Find("Toast");
        if (toast == null)
        {
            return;
        }
        if (Util.isChinese())
        {
            toast.GetComponent<Toast>().ShowToast("加入房间失败");
        }
        else
        {
            toast.GetComponent<Toast>().ShowToast("Failed to join the room");
        }
    }

    public override void OnClientDisconnect(NetworkConnection conn)
    {
        base.OnClientDisconnect(conn);
        if (!isHost)
        {
            //加入失败或房主离开: 回到房间列表继续搜索
            uiController.SetUIStatus(LobbyUIController.UIStatus.searchingRoom);
            StartSearching();
        }
    }

    //---------房主广播房间---------------
    public override void OnLobbyServerConnect(NetworkConnection conn)
    {
        // Rebroadcast so the advertised player count follows connects and disconnects; non-hosts
        // return inside StartBroadcast.
        StartBroadcast(false);
    }

    public override void OnLobbyServerDisconnect(NetworkConnection conn)
    {
        StartBroadcast(false);
    }

    //---------开始对战---------------
    public override void OnLobbyServerPlayersReady()
    {
        // CheckEnter can veto the start, leaving everyone in the lobby.
        if (!LobbyPanel._instance.CheckEnter())
        {
            return;
        }
        // Keeps advertising, but with the started flag "1" so searchers can see the match is under
        // way.
        StartBroadcast(true);
        redSpawnIndex = 0;
        blueSpawnIndex = 0;
        uiController.SetUIStatus(LobbyUIController.UIStatus.blank);
        ServerChangeScene(playScene);
    }

    //大厅玩家的阵营和名字交给对战中的玩家
    public override bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer)
    {
        LobbyMyPlayer lp = lobbyPlayer.GetComponent<LobbyMyPlayer>();
        PlayerConterl pc = gamePlayer.GetComponent<PlayerConterl>();
        int index;
        // side 1 is blue and any other value red; blue takes spawn children from 5 and red from 0,
        // so two per side gives red 0 and 1, blue 5 and 6.
        if (lp.side == 1)
        {
            pc.pFaction = Factions.Blue;
            index = 5 + blueSpawnIndex;
            blueSpawnIndex++;
        }
        else
        {
            pc.pFaction = Factions.Red;
            index = redSpawnIndex;
            redSpawnIndex++;
        }
        pc.playerName = lp.name;

        //玩家占用的电脑位置(LobbyPanel 中的 4)没有电脑, 玩家就在那个出生点
        GameObject spawn = GameObject.Find("SpawnPosition");
        // With no spawn root or an index past its children the player keeps its default position.
        if (spawn != null && index < spawn.transform.childCount)
        {
            gamePlayer.transform.position = spawn.transform.GetChild(index).position;
        }
        // Returning true lets the lobby manager replace the lobby player with the game player.
        return true;
    }

    //---------返回---------------
    public void OnLobbyBackClick()
    {
        // isBack is copied and cleared before stopping, so the next return starts from the
        // default.
        bool toHome = isBack;
        isBack = false;
        StopNetwork();
        // In the lobby scene only the UI changes; no scene load is needed.
        if (Application.loadedLevelName == lobbyScene)
        {
            uiController.SetUIStatus(toHome ? LobbyUIController.UIStatus.blank : LobbyUIController.UIStatus.choose);
            return;
        }

        //对战中返回: 回到主页场景, 由场景里新的 LobbyManager 接替
        Singleton<SceneController>.Instance.BackScene(false);
        // The callback runs after the home scene loads, when s_Singleton is already the new
        // instance from Awake; it uses the captured toHome because isBack was cleared.
        Singleton<SceneController>.Instance.SetLoadComplateAction(delegate
        {
            s_Singleton.GetComponent<LobbyUIController>().SetUIStatus(toHome ? LobbyUIController.UIStatus.blank : LobbyUIController.UIStatus.choose);
        });
    }

    //iOS 锁屏后网络已断开: 结束网络对战回到主页
    public void IOSRestart()
    {
        // Nothing to end when neither the network nor discovery is running.
        if (!isNetworkActive && !discovery.running)
        {
            return;
        }
        isBack = true;
        OnLobbyBackClick();
    }

    void StopNetwork()
    {
        StopDiscovery();
        // An active server means this is the host, and StopHost ends both server and local client;
        // otherwise only a client exists to stop.
        if (NetworkServer.active)
        {
            StopHost();
        }
        else if (client != null)
        {
            StopClient();
        }
        isHost = false;
    }

    void StartSearching()
    {
        StopDiscovery();
        discovery.Initialize();
        discovery.StartAsClient();
    }

    void StartBroadcast(bool isStarted)
    {
        if (!isHost)
        {
            return;
        }
        StopDiscovery();
        // Room "Alpha" with 3 connections, not started, broadcasts "Alpha|3/10|0"; the 10 matches
        // maxPlayers from Awake.
        discovery.broadcastData = roomName + "|" + NetworkServer.connections.Count + "/10|" + (isStarted ? "1" : "0");
        // Initialize is repeated after stopping so the newly built broadcastData is the one sent.
        discovery.Initialize();
        discovery.StartAsServer();
    }

    void StopDiscovery()
    {
        if (discovery.running)
        {
            discovery.StopBroadcast();
        }
    }
}
