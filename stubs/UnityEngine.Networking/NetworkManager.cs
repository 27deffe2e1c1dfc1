// Stand-in for Unity's UNet NetworkManager, written for this project. It plays the host in one
// process: StartHost starts the server and its local client and asks for the local player
// (OnServerAddPlayer), whose object becomes isLocalPlayer. ServerChangeScene loads the scene with
// the engine's scene loading; when it is loaded the scene's network objects are spawned and the
// usual OnServerSceneChanged / OnClientSceneChanged / OnServerReady callbacks follow. StartClient
// to another phone fails on the next frame (OnClientError with Timeout, then OnClientDisconnect).
using System;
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
        public bool autoCreatePlayer = true;
        [NonSerialized] public NetworkClient client;
        [NonSerialized] public bool isNetworkActive;

        void TakeSingleton() { if (singleton == null) singleton = this; }

        // ---- start and stop ----------------------------------------------------------------
        public bool StartServer()
        {
            TakeSingleton();
            NetworkServer.Listen();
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
            StopServer();
            StopClient();
        }

        public void StopServer()
        {
            if (!NetworkServer.active) return;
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

        // ---- scenes ------------------------------------------------------------------------
        /// <summary>Loads the scene on the server (and so on the host's client); callbacks follow when it is loaded.</summary>
        public virtual void ServerChangeScene(string newSceneName)
        {
            ClientScene.ready = false;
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
        public virtual void OnServerReady(NetworkConnection conn) { }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId) { }
        public virtual void OnServerSceneChanged(string sceneName) { }

        // ---- client callbacks --------------------------------------------------------------
        public virtual void OnClientConnect(NetworkConnection conn)
        {
            ClientScene.Ready(conn);
            if (autoCreatePlayer) ClientScene.AddPlayer(0);
        }

        public virtual void OnClientDisconnect(NetworkConnection conn) { StopClient(); }
        public virtual void OnClientError(NetworkConnection conn, int errorCode) { }

        public virtual void OnClientSceneChanged(NetworkConnection conn)
        {
            ClientScene.Ready(conn);
            if (autoCreatePlayer && !ClientScene.localPlayers.Any(p => p.IsValid)) ClientScene.AddPlayer(0);
        }

        // ---- start and stop callbacks ------------------------------------------------------
        public virtual void OnStartServer() { }
        public virtual void OnStartClient(NetworkClient client) { }
        public virtual void OnStopClient() { }
    }
}
