// Stand-in for Unity's UNet server, client and connections, written for this project.
// Everything runs in one process as a host: the server and the local client share one
// connection (id 0) and the same objects. NetworkServer.Spawn gives an object its netId and
// activates it; there is no other process, so a client that connects anywhere but this host
// fails on the next frame (OnClientError with NetworkError.Timeout, then OnClientDisconnect).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace UnityEngine.Networking
{
    public class PlayerController
    {
        public short playerControllerId = -1;
        public NetworkIdentity unetView;
        public GameObject gameObject;
        public PlayerController() { }
        internal PlayerController(GameObject go, short id) { gameObject = go; playerControllerId = id; unetView = go.GetComponent<NetworkIdentity>(); }
        public bool IsValid { get { return playerControllerId != -1 && gameObject != null; } }
    }

    public class NetworkConnection
    {
        readonly List<PlayerController> m_PlayerControllers = new List<PlayerController>();
        public bool isConnected { get; internal set; }
        public List<PlayerController> playerControllers { get { return m_PlayerControllers; } }
    }

    public static class NetworkServer
    {
        static readonly List<NetworkConnection> s_Connections = new List<NetworkConnection>();
        static readonly Dictionary<NetworkInstanceId, NetworkIdentity> s_Spawned = new Dictionary<NetworkInstanceId, NetworkIdentity>();
        static uint s_NextNetId;
        internal static NetworkConnection s_LocalConnection;

        public static bool active { get; private set; }
        public static ReadOnlyCollection<NetworkConnection> connections { get { return s_Connections.AsReadOnly(); } }

        public static void Listen()
        {
            NetworkLoop.Ensure();
            active = true;
        }

        internal static NetworkConnection AddLocalConnection()
        {
            if (s_LocalConnection == null)
            {
                s_LocalConnection = new NetworkConnection { isConnected = true };
                s_Connections.Add(s_LocalConnection);
            }
            return s_LocalConnection;
        }

        /// <summary>Stops the server; the objects it spawned (not the scene's) are destroyed.</summary>
        public static void Shutdown()
        {
            foreach (var id in s_Spawned.Values.ToList())
            {
                if (id == null) continue;
                if (id.m_IsSceneObject) { id.m_NetId = NetworkInstanceId.Zero; id.m_IsLocalPlayer = false; }
                else Object.Destroy(id.gameObject);
            }
            Clear();
        }

        internal static void Clear()
        {
            s_Spawned.Clear(); s_Connections.Clear();
            s_LocalConnection = null; active = false;
        }

        static NetworkIdentity IdentityOf(GameObject obj)
        {
            // Adds a NetworkIdentity when the object has none, so Spawn, AddPlayerForConnection
            // and ReplacePlayerForConnection accept any object; UNet instead logs an error and
            // refuses an object without one.
            return obj.GetComponent<NetworkIdentity>() ?? obj.AddComponent<NetworkIdentity>();
        }

        /// <summary>Registers the object with the server (gives it a netId) and activates it.</summary>
        public static void Spawn(GameObject obj)
        {
            // A stopped server just returns here without a message, where UNet logs an error that
            // objects cannot be spawned without an active server.
            if (obj == null || !active) return;
            SpawnIdentity(IdentityOf(obj));
        }

        internal static void SpawnIdentity(NetworkIdentity id)
        {
            if (!id.gameObject.activeSelf) id.gameObject.SetActive(true);
            if (!id.m_NetId.IsEmpty() && s_Spawned.ContainsKey(id.m_NetId)) return;
            id.m_NetId = new NetworkInstanceId(++s_NextNetId);
            s_Spawned[id.m_NetId] = id;
            var behaviours = id.Behaviours();
            foreach (var nb in behaviours) nb.RecordSyncVars();
            if (id.m_IsLocalPlayer) foreach (var nb in behaviours) NetworkLoop.Safe(nb.OnStartAuthority);
            foreach (var nb in behaviours) NetworkLoop.Safe(nb.OnStartClient);
        }

        static bool IsSpawned(NetworkIdentity id) { return !id.m_NetId.IsEmpty() && s_Spawned.ContainsKey(id.m_NetId); }

        /// <summary>Spawns the active NetworkIdentity objects of the loaded scene, as the server does after a scene change.</summary>
        public static bool SpawnObjects()
        {
            if (!active) return false;
            foreach (NetworkIdentity id in Engine.FindObjectsOfType(typeof(NetworkIdentity), false))
            {
                if (IsSpawned(id) || id.gameObject.m_DontDestroy) continue;
                id.m_IsSceneObject = true;
                SpawnIdentity(id);
            }
            return true;
        }

        public static void UnSpawn(GameObject obj)
        {
            var id = obj != null ? obj.GetComponent<NetworkIdentity>() : null;
            if (id == null || !IsSpawned(id)) return;
            s_Spawned.Remove(id.m_NetId);
            id.m_NetId = NetworkInstanceId.Zero;
        }

        /// <summary>Unspawns the object and destroys it (at the end of the frame).</summary>
        public static void Destroy(GameObject obj)
        {
            if (obj == null) return;
            var id = obj.GetComponent<NetworkIdentity>();
            if (id != null)
            {
                UnSpawn(obj);
                if (id.m_ConnectionToClient != null) id.m_ConnectionToClient.playerControllers.RemoveAll(p => p.gameObject == (object)obj);
            }
            Object.Destroy(obj);
        }

        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            var id = IdentityOf(player);
            // There is no check that the controller id is already in use: this always adds another
            // player and returns true, while UNet refuses a second player with the same id and
            // returns false.
            SetPlayer(conn, id, playerControllerId);
            SpawnIdentity(id);
            return true;
        }

        public static bool ReplacePlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            var id = IdentityOf(player);
            foreach (var old in conn.playerControllers.Where(p => p.playerControllerId == playerControllerId).ToList())
            {
                conn.playerControllers.Remove(old);
                var oldId = old.unetView;
                if (oldId != null && oldId != id) oldId.m_IsLocalPlayer = false;
            }
            bool wasLocal = id.m_IsLocalPlayer;
            SetPlayer(conn, id, playerControllerId);
            if (!IsSpawned(id)) SpawnIdentity(id);
            else if (!wasLocal) foreach (var nb in id.Behaviours()) NetworkLoop.Safe(nb.OnStartAuthority);
            return true;
        }

        static void SetPlayer(NetworkConnection conn, NetworkIdentity id, short playerControllerId)
        {
            id.m_PlayerControllerId = playerControllerId;
            id.m_ConnectionToClient = conn;
            id.m_IsLocalPlayer = conn == s_LocalConnection;
            conn.playerControllers.Add(new PlayerController(id.gameObject, playerControllerId) { unetView = id });
        }

        internal static void ForgetDestroyed()
        {
            foreach (var kv in s_Spawned.Where(kv => kv.Value == null).ToList()) s_Spawned.Remove(kv.Key);
            foreach (var c in s_Connections) c.playerControllers.RemoveAll(p => p.gameObject == null);
        }
    }

    public class NetworkClient
    {
        static readonly List<NetworkClient> s_Clients = new List<NetworkClient>();
        bool m_Shutdown;
        internal Action<NetworkConnection> m_OnConnect, m_OnDisconnect;
        internal Action<NetworkConnection, int> m_OnError;

        public static bool active { get { return s_Clients.Count > 0; } }
        public static List<NetworkClient> allClients { get { return s_Clients; } }
        public NetworkConnection connection { get; private set; }
        public bool isConnected { get { return connection != null && connection.isConnected; } }

        public NetworkClient() { NetworkLoop.Ensure(); }

        /// <summary>The host's own client: connected at once, on the server's local connection.</summary>
        internal static NetworkClient ConnectLocal()
        {
            var c = new NetworkClient { connection = NetworkServer.AddLocalConnection() };
            s_Clients.Add(c);
            return c;
        }

        /// <summary>Connects to a server. Only this process's own running host answers; anything else fails next frame.</summary>
        public void Connect(string serverIp, int serverPort)
        {
            if (!s_Clients.Contains(this)) s_Clients.Add(this);
            bool local = NetworkServer.active && Network.IsOwnAddress(serverIp);
            connection = local ? NetworkServer.AddLocalConnection() : new NetworkConnection();
            NetworkLoop.NextFrame(() =>
            {
                if (m_Shutdown) return;
                if (local) { m_OnConnect?.Invoke(connection); return; }
                Debug.Log("Client connection to " + serverIp + ":" + serverPort + " failed: no host answered (timeout)");
                connection.isConnected = false;
                m_OnError?.Invoke(connection, (int)NetworkError.Timeout);
                if (!m_Shutdown) m_OnDisconnect?.Invoke(connection);
            });
        }

        public void Disconnect()
        {
            if (connection != null && connection != NetworkServer.s_LocalConnection) connection.isConnected = false;
        }

        public void Shutdown()
        {
            m_Shutdown = true;
            s_Clients.Remove(this);
        }
    }

    public static class ClientScene
    {
        public static bool ready { get; internal set; }
        public static NetworkConnection readyConnection { get; private set; }
        public static List<PlayerController> localPlayers
        {
            // In UNet localPlayers is the client's own list, but here it is the server's local
            // connection list, and with no host it is a new empty list on each read, so anything
            // added to it is lost.
            get { return NetworkServer.s_LocalConnection != null ? NetworkServer.s_LocalConnection.playerControllers : new List<PlayerController>(); }
        }

        /// <summary>Tells the server the client is ready (on this host: NetworkManager.OnServerReady).</summary>
        public static bool Ready(NetworkConnection conn)
        {
            if (conn == null) return false;
            ready = true; readyConnection = conn;
            if (NetworkServer.active && NetworkManager.singleton != null) NetworkManager.singleton.OnServerReady(conn);
            return true;
        }

        /// <summary>Asks the server for a player (on this host: NetworkManager.OnServerAddPlayer).</summary>
        public static bool AddPlayer(short playerControllerId)
        {
            var conn = readyConnection ?? NetworkServer.s_LocalConnection;
            if (conn == null || !NetworkServer.active || NetworkManager.singleton == null) return false;
            if (!ready) Ready(conn);
            NetworkManager.singleton.OnServerAddPlayer(conn, playerControllerId);
            return true;
        }

        /// <summary>Starts the host's local client on the running server.</summary>
        public static NetworkClient ConnectLocalServer() { return NetworkClient.ConnectLocal(); }

        internal static void Clear() { ready = false; readyConnection = null; }
    }

    /// <summary>The stand-in's once-a-frame work: calls queued for the next frame, [SyncVar] hooks.</summary>
    internal static class NetworkLoop
    {
        static readonly List<KeyValuePair<int, Action>> s_Next = new List<KeyValuePair<int, Action>>();

        static NetworkLoop()
        {
            Engine.FrameHook += OnFrame;
            Engine.ResetHook += OnReset;
            SceneManagement.SceneManager.sceneLoaded += (scene, mode) => NetworkManager.OnSceneLoaded(scene.name);
        }

        internal static void Ensure() { }

        internal static void NextFrame(Action a) { s_Next.Add(new KeyValuePair<int, Action>(Time.frameCount, a)); }

        internal static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static void OnReset()
        {
            s_Next.Clear();
            NetworkServer.Clear();
            NetworkClient.allClients.Clear();
            ClientScene.Clear();
            NetworkManager.singleton = null;
            NetworkManager.networkSceneName = "";
            NetworkManager.s_PendingScene = null;
            Engine.FrameHook += OnFrame;
        }

        static void OnFrame(float dt)
        {
            var due = s_Next.Where(kv => kv.Key < Time.frameCount).ToList();
            foreach (var kv in due) { s_Next.Remove(kv); Safe(kv.Value); }
            NetworkServer.ForgetDestroyed();
            foreach (NetworkBehaviour nb in Engine.FindObjectsOfType(typeof(NetworkBehaviour), false))
                if (!nb.m_Destroyed) nb.CheckSyncVars();
        }
    }
}
