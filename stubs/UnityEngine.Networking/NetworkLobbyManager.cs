// Stand-in for Unity's UNet NetworkLobbyManager, written for this project. Hosting puts a lobby
// player (lobbyPlayerPrefab, or OnLobbyServerCreateLobbyPlayer's) in a free lobby slot for the
// local connection. When every lobby player is ready (NetworkLobbyPlayer.SendReadyToBeginMessage)
// OnLobbyServerPlayersReady runs, which by default loads playScene with ServerChangeScene. When
// that scene is loaded each lobby player gets its game player (OnLobbyServerCreateGamePlayer's, or
// gamePlayerPrefab), OnLobbyServerSceneLoadedForPlayer(lobbyPlayer, gamePlayer) is called, and the
// game player replaces the lobby player as the connection's (local) player. ServerReturnToLobby
// puts the lobby players back and loads lobbyScene.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking
{
    public class NetworkLobbyManager : NetworkManager
    {
        public bool showLobbyGUI = true;
        public int maxPlayers = 4;
        public int maxPlayersPerConnection = 1;
        public int minPlayers;
        public NetworkLobbyPlayer lobbyPlayerPrefab;
        public GameObject gamePlayerPrefab;
        public string lobbyScene = "";
        public string playScene = "";
        [System.NonSerialized] public NetworkLobbyPlayer[] lobbySlots;

        struct PendingPlayer { public NetworkConnection conn; public GameObject lobbyPlayer; }
        readonly List<PendingPlayer> m_PendingPlayers = new List<PendingPlayer>();

        bool InLobbyScene() { return string.IsNullOrEmpty(lobbyScene) || Engine.ActiveScene == lobbyScene; }

        void MakeSlots()
        {
            if (lobbySlots == null || lobbySlots.Length != maxPlayers) lobbySlots = new NetworkLobbyPlayer[maxPlayers];
        }

        // ---- server ------------------------------------------------------------------------
        public override void OnStartHost() { OnLobbyStartHost(); }
        public override void OnStopHost() { OnLobbyStopHost(); }

        public override void OnStartServer()
        {
            MakeSlots();
            m_PendingPlayers.Clear();
            OnLobbyStartServer();
        }

        public override void OnServerConnect(NetworkConnection conn)
        {
            bool host = conn == NetworkServer.s_LocalConnection;
            if (!host && (numPlayers >= maxPlayers || !InLobbyScene())) { conn.Disconnect(); return; }
            base.OnServerConnect(conn);
            OnLobbyServerConnect(conn);
        }

        public override void OnServerDisconnect(NetworkConnection conn)
        {
            base.OnServerDisconnect(conn);
            OnLobbyServerDisconnect(conn);
        }

        public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            if (!InLobbyScene()) return;
            MakeSlots();
            if (conn.playerControllers.Count(p => p.IsValid) >= maxPlayersPerConnection)
            {
                Debug.LogWarning("NetworkLobbyManager no more players for this connection.");
                OnLobbyClientAddPlayerFailed();
                return;
            }
            int slot = System.Array.FindIndex(lobbySlots, s => s == null);
            if (slot < 0)
            {
                Debug.LogWarning("NetworkLobbyManager no space for more players");
                OnLobbyClientAddPlayerFailed();
                return;
            }
            var go = OnLobbyServerCreateLobbyPlayer(conn, playerControllerId);
            if (go == null)
            {
                if (lobbyPlayerPrefab == null) { Debug.LogError("NetworkLobbyManager has no lobbyPlayerPrefab"); return; }
                go = Instantiate(lobbyPlayerPrefab.gameObject, Vector3.zero, Quaternion.identity);
            }
            var lobbyPlayer = go.GetComponent<NetworkLobbyPlayer>();
            lobbyPlayer.slot = (byte)slot;
            lobbySlots[slot] = lobbyPlayer;
            NetworkServer.AddPlayerForConnection(conn, go, playerControllerId);
        }

        public override void OnServerRemovePlayer(NetworkConnection conn, PlayerController player)
        {
            short id = player.playerControllerId;
            var lobbyPlayer = player.gameObject != null ? player.gameObject.GetComponent<NetworkLobbyPlayer>() : null;
            if (lobbyPlayer != null) lobbySlots[lobbyPlayer.slot] = null;
            base.OnServerRemovePlayer(conn, player);
            OnLobbyServerPlayerRemoved(conn, id);
        }

        public override void OnServerReady(NetworkConnection conn)
        {
            base.OnServerReady(conn);
            foreach (var p in conn.playerControllers.ToList())
                if (p.IsValid && p.gameObject.GetComponent<NetworkLobbyPlayer>() != null) SceneLoadedForPlayer(conn, p.gameObject);
        }

        void SceneLoadedForPlayer(NetworkConnection conn, GameObject lobbyPlayerObject)
        {
            if (InLobbyScene())
            {
                m_PendingPlayers.Add(new PendingPlayer { conn = conn, lobbyPlayer = lobbyPlayerObject });
                return;
            }
            short controllerId = lobbyPlayerObject.GetComponent<NetworkIdentity>().playerControllerId;
            var gamePlayer = OnLobbyServerCreateGamePlayer(conn, controllerId);
            if (gamePlayer == null)
            {
                if (gamePlayerPrefab == null) { Debug.LogError("NetworkLobbyManager has no gamePlayerPrefab"); return; }
                var start = GetStartPosition();
                gamePlayer = start != null ? Instantiate(gamePlayerPrefab, start.position, start.rotation) : Instantiate(gamePlayerPrefab, Vector3.zero, Quaternion.identity);
            }
            if (!OnLobbyServerSceneLoadedForPlayer(lobbyPlayerObject, gamePlayer)) return;
            NetworkServer.ReplacePlayerForConnection(conn, gamePlayer, controllerId);
        }

        /// <summary>Leaving for another scene: going back to lobbyScene puts the lobby players back first.</summary>
        public override void ServerChangeScene(string sceneName)
        {
            if (sceneName == lobbyScene && lobbySlots != null)
            {
                foreach (var lobbyPlayer in lobbySlots)
                {
                    if (lobbyPlayer == null) continue;
                    var id = lobbyPlayer.GetComponent<NetworkIdentity>();
                    var conn = id.connectionToClient;
                    if (conn == null) continue;
                    var current = conn.playerControllers.FirstOrDefault(p => p.playerControllerId == id.playerControllerId);
                    if (current != null && current.gameObject != null && current.gameObject != lobbyPlayer.gameObject) NetworkServer.Destroy(current.gameObject);
                    if (NetworkServer.active)
                    {
                        lobbyPlayer.readyToBegin = false;
                        NetworkServer.ReplacePlayerForConnection(conn, lobbyPlayer.gameObject, id.playerControllerId);
                    }
                }
            }
            base.ServerChangeScene(sceneName);
        }

        public override void OnServerSceneChanged(string sceneName)
        {
            if (sceneName != lobbyScene)
            {
                foreach (var pending in m_PendingPlayers.ToList())
                    if (pending.lobbyPlayer != null) SceneLoadedForPlayer(pending.conn, pending.lobbyPlayer);
                m_PendingPlayers.Clear();
            }
            OnLobbyServerSceneChanged(sceneName);
        }

        /// <summary>Starts the play scene when every lobby player is ready (and there are minPlayers).</summary>
        public void CheckReadyToBegin()
        {
            if (!InLobbyScene()) return;
            int ready = 0, players = 0;
            foreach (var conn in NetworkServer.connections)
                foreach (var p in conn.playerControllers)
                {
                    if (!p.IsValid) continue;
                    var lobbyPlayer = p.gameObject.GetComponent<NetworkLobbyPlayer>();
                    if (lobbyPlayer == null) continue;
                    players++;
                    if (lobbyPlayer.readyToBegin) ready++;
                }
            if (minPlayers > 0 && ready < minPlayers) return;
            if (ready < players || players == 0) return;
            foreach (var lobbyPlayer in lobbySlots) if (lobbyPlayer != null) lobbyPlayer.readyToBegin = false;
            OnLobbyServerPlayersReady();
        }

        internal void ServerReadyToBegin(NetworkLobbyPlayer player, bool readyState)
        {
            player.readyToBegin = readyState;
            NetworkLoop.Safe(() => player.OnClientReady(readyState));
            if (NetworkServer.active) CheckReadyToBegin();
        }

        public void ServerReturnToLobby()
        {
            if (!NetworkServer.active) { Debug.Log("ServerReturnToLobby called on client"); return; }
            ServerChangeScene(lobbyScene);
        }

        public void SendReturnToLobby()
        {
            if (NetworkServer.active) ServerReturnToLobby();
        }

        public void TryToAddPlayer()
        {
            if (!NetworkClient.active) return;
            short id = 0;
            while (ClientScene.localPlayers.Any(p => p.IsValid && p.playerControllerId == id)) id++;
            ClientScene.AddPlayer(id);
        }

        // ---- client ------------------------------------------------------------------------
        public override void OnStartClient(NetworkClient lobbyClient)
        {
            MakeSlots();
            OnLobbyStartClient(lobbyClient);
        }

        public override void OnStopClient()
        {
            OnLobbyStopClient();
            CallOnClientExitLobby();
        }

        public override void OnClientConnect(NetworkConnection conn)
        {
            OnLobbyClientConnect(conn);
            CallOnClientEnterLobby();
            base.OnClientConnect(conn);
        }

        public override void OnClientDisconnect(NetworkConnection conn)
        {
            OnLobbyClientDisconnect(conn);
            base.OnClientDisconnect(conn);
        }

        public override void OnClientSceneChanged(NetworkConnection conn)
        {
            if (Engine.ActiveScene == lobbyScene) { if (IsClientConnected()) CallOnClientEnterLobby(); }
            else CallOnClientExitLobby();
            base.OnClientSceneChanged(conn);
            OnLobbyClientSceneChanged(conn);
        }

        void CallOnClientEnterLobby()
        {
            OnLobbyClientEnter();
            if (lobbySlots == null) return;
            foreach (var player in lobbySlots)
            {
                if (player == null) continue;
                player.readyToBegin = false;
                NetworkLoop.Safe(player.OnClientEnterLobby);
            }
        }

        void CallOnClientExitLobby()
        {
            OnLobbyClientExit();
            if (lobbySlots == null) return;
            foreach (var player in lobbySlots)
                if (player != null) NetworkLoop.Safe(player.OnClientExitLobby);
        }

        // ---- lobby callbacks ---------------------------------------------------------------
        public virtual void OnLobbyStartHost() { }
        public virtual void OnLobbyStopHost() { }
        public virtual void OnLobbyStartServer() { }
        public virtual void OnLobbyServerConnect(NetworkConnection conn) { }
        public virtual void OnLobbyServerDisconnect(NetworkConnection conn) { }
        public virtual void OnLobbyServerSceneChanged(string sceneName) { }
        public virtual GameObject OnLobbyServerCreateLobbyPlayer(NetworkConnection conn, short playerControllerId) { return null; }
        public virtual GameObject OnLobbyServerCreateGamePlayer(NetworkConnection conn, short playerControllerId) { return null; }
        public virtual void OnLobbyServerPlayerRemoved(NetworkConnection conn, short playerControllerId) { }
        public virtual bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer) { return true; }
        public virtual void OnLobbyServerPlayersReady() { ServerChangeScene(playScene); }
        public virtual void OnLobbyClientEnter() { }
        public virtual void OnLobbyClientExit() { }
        public virtual void OnLobbyClientConnect(NetworkConnection conn) { }
        public virtual void OnLobbyClientDisconnect(NetworkConnection conn) { }
        public virtual void OnLobbyStartClient(NetworkClient lobbyClient) { }
        public virtual void OnLobbyStopClient() { }
        public virtual void OnLobbyClientSceneChanged(NetworkConnection conn) { }
        public virtual void OnLobbyClientAddPlayerFailed() { }
    }
}
