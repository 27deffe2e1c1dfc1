// Stand-in for Unity's UNet NetworkManager, written for this project. It plays the host in one
// process: StartHost starts the server and its local client and asks for the local player
// (OnServerAddPlayer), whose object becomes isLocalPlayer. ServerChangeScene loads the scene with
// the engine's scene loading; when it is loaded the scene's network objects are spawned and the
// usual OnServerSceneChanged / OnClientSceneChanged / OnServerReady callbacks follow. StartClient
// to another phone fails on the next frame (OnClientError with Timeout, then OnClientDisconnect).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public static string networkSceneName = "";
        internal static string s_PendingScene;

        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public bool dontDestroyOnLoad = true;
        public bool runInBackground = true;
        public GameObject playerPrefab;
        public bool autoCreatePlayer = true;
        public int maxConnections = 4;
        public List<GameObject> spawnPrefabs = new List<GameObject>();
        [NonSerialized] public NetworkClient client;
        [NonSerialized] public bool isNetworkActive;

        public int numPlayers
        {
            get { return NetworkServer.connections.Sum(c => c.playerControllers.Count(p => p.IsValid)); }
        }

        void Awake() { InitializeSingleton(); }

        void InitializeSingleton()
        {
            if (singleton != null && singleton == this) return;
            if (dontDestroyOnLoad)
            {
                if (singleton != null)
                {
                    Debug.Log("Multiple NetworkManagers detected in the scene. Only one NetworkManager can exist at a time. The duplicate NetworkManager will not be used.");
                    Destroy(gameObject);
                    return;
                }
                singleton = this;
                DontDestroyOnLoad(gameObject);
            }
            else singleton = this;
        }

        void TakeSingleton() { if (singleton == null) singleton = this; }

        // ---- start and stop ----------------------------------------------------------------
        public bool StartServer()
        {
            TakeSingleton();
            if (!NetworkServer.Listen(networkPort)) return false;
            isNetworkActive = true;
            networkSceneName = Engine.ActiveScene;
            OnStartServer();
            NetworkServer.SpawnObjects();
            return true;
        }

        /// <summary>Starts the server and the local client on this phone; the local player is added at once.</summary>
        public virtual NetworkClient StartHost()
        {
            TakeSingleton();
            OnStartHost();
            if (!StartServer()) return null;
            client = ClientScene.ConnectLocalServer();
            Hook(client);
            OnServerConnect(client.connection);
            OnStartClient(client);
            OnClientConnect(client.connection);
            return client;
        }

        /// <summary>Connects to networkAddress:networkPort. With no other phone, it fails on the next frame.</summary>
        public NetworkClient StartClient()
        {
            TakeSingleton();
            isNetworkActive = true;
            client = new NetworkClient();
            Hook(client);
            client.Connect(networkAddress, networkPort);
            OnStartClient(client);
            return client;
        }

        void Hook(NetworkClient c)
        {
            c.m_OnConnect = conn => { if (client == c) OnClientConnect(conn); };
            c.m_OnError = (conn, code) => { if (client == c) OnClientError(conn, code); };
            c.m_OnDisconnect = conn => { if (client == c) OnClientDisconnect(conn); };
        }

        public void StopHost()
        {
            OnStopHost();
            StopServer();
            StopClient();
        }

        public void StopServer()
        {
            if (!NetworkServer.active) return;
            OnStopServer();
            NetworkServer.Shutdown();
            networkSceneName = "";
            isNetworkActive = false;
        }

        public void StopClient()
        {
            OnStopClient();
            if (client != null)
            {
                client.Disconnect();
                client.Shutdown();
                client = null;
            }
            ClientScene.Clear();
            isNetworkActive = NetworkServer.active;
        }

        /// <summary>Stops everything and forgets the singleton.</summary>
        public static void Shutdown()
        {
            if (singleton == null) return;
            singleton.StopHost();
            singleton = null;
        }

        public bool IsClientConnected() { return client != null && client.isConnected; }

        public Transform GetStartPosition() { return null; }

        // ---- scenes ------------------------------------------------------------------------
        /// <summary>Loads the scene on the server (and so on the host's client); callbacks follow when it is loaded.</summary>
        public virtual void ServerChangeScene(string newSceneName)
        {
            if (string.IsNullOrEmpty(newSceneName)) { Debug.LogError("ServerChangeScene empty scene name"); return; }
            NetworkServer.SetAllClientsNotReady();
            networkSceneName = newSceneName;
            s_PendingScene = newSceneName;
            Engine.LoadScene(newSceneName);
        }

        internal static void OnSceneLoaded(string name)
        {
            if (s_PendingScene == null || s_PendingScene != name) return;
            s_PendingScene = null;
            if (singleton != null) singleton.FinishLoadScene();
        }

        void FinishLoadScene()
        {
            if (NetworkServer.active)
            {
                NetworkServer.SpawnObjects();
                NetworkLoop.Safe(() => OnServerSceneChanged(networkSceneName));
            }
            if (IsClientConnected()) NetworkLoop.Safe(() => OnClientSceneChanged(client.connection));
        }

        // ---- server callbacks --------------------------------------------------------------
        public virtual void OnServerConnect(NetworkConnection conn) { }
        public virtual void OnServerDisconnect(NetworkConnection conn) { NetworkServer.DestroyPlayersForConnection(conn); }
        public virtual void OnServerReady(NetworkConnection conn) { NetworkServer.SetClientReady(conn); }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            if (playerPrefab == null) { Debug.LogError("The PlayerPrefab is empty on the NetworkManager. Please setup a PlayerPrefab object."); return; }
            if (playerPrefab.GetComponent<NetworkIdentity>() == null) { Debug.LogError("The PlayerPrefab does not have a NetworkIdentity. Please add a NetworkIdentity to the player prefab."); return; }
            var start = GetStartPosition();
            var player = start != null ? Instantiate(playerPrefab, start.position, start.rotation) : Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
            NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
        }

        public virtual void OnServerRemovePlayer(NetworkConnection conn, PlayerController player)
        {
            if (player.gameObject != null) NetworkServer.Destroy(player.gameObject);
        }

        public virtual void OnServerError(NetworkConnection conn, int errorCode) { }
        public virtual void OnServerSceneChanged(string sceneName) { }

        // ---- client callbacks --------------------------------------------------------------
        public virtual void OnClientConnect(NetworkConnection conn)
        {
            ClientScene.Ready(conn);
            if (autoCreatePlayer) ClientScene.AddPlayer(0);
        }

        public virtual void OnClientDisconnect(NetworkConnection conn) { StopClient(); }
        public virtual void OnClientError(NetworkConnection conn, int errorCode) { }
        public virtual void OnClientNotReady(NetworkConnection conn) { }

        public virtual void OnClientSceneChanged(NetworkConnection conn)
        {
            ClientScene.Ready(conn);
            if (autoCreatePlayer && !ClientScene.localPlayers.Any(p => p.IsValid)) ClientScene.AddPlayer(0);
        }

        // ---- start and stop callbacks ------------------------------------------------------
        public virtual void OnStartHost() { }
        public virtual void OnStartServer() { }
        public virtual void OnStartClient(NetworkClient client) { }
        public virtual void OnStopServer() { }
        public virtual void OnStopClient() { }
        public virtual void OnStopHost() { }
    }
}
