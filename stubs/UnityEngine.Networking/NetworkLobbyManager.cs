// Stand-in for Unity's UNet NetworkLobbyManager, written for this project. Hosting puts a lobby
// player (lobbyPlayerPrefab) in a free lobby slot for the local connection. When every lobby
// player is ready (NetworkLobbyPlayer.SendReadyToBeginMessage) OnLobbyServerPlayersReady runs,
// which by default loads playScene with ServerChangeScene. When that scene is loaded each lobby
// player gets its game player (gamePlayerPrefab), OnLobbyServerSceneLoadedForPlayer(lobbyPlayer,
// gamePlayer) is called, and the game player replaces the lobby player as the connection's
// (local) player.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking
{
    public class NetworkLobbyManager : NetworkManager
    {
        public int maxPlayers = 4;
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
        public override void OnStartServer()
        {
            MakeSlots();
            m_PendingPlayers.Clear();
        }

        public override void OnServerConnect(NetworkConnection conn) { OnLobbyServerConnect(conn); }

        public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            if (!InLobbyScene()) return;
            MakeSlots();
            int slot = System.Array.FindIndex(lobbySlots, s => s == null);
            if (conn.playerControllers.Any(p => p.IsValid) || slot < 0) return;
            // The prefab is always instantiated here, whereas Unity first calls
            // OnLobbyServerCreateLobbyPlayer and uses the object it returns, if any.
            var go = Instantiate(lobbyPlayerPrefab.gameObject, Vector3.zero, Quaternion.identity);
            var lobbyPlayer = go.GetComponent<NetworkLobbyPlayer>();
            lobbyPlayer.slot = (byte)slot;
            lobbySlots[slot] = lobbyPlayer;
            NetworkServer.AddPlayerForConnection(conn, go, playerControllerId);
        }

        public override void OnServerReady(NetworkConnection conn)
        {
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
            // The game player is always placed at the origin, and there is no
            // OnLobbyServerCreateGamePlayer hook; Unity's lobby asks that hook first and otherwise
            // uses GetStartPosition when a start position exists.
            var gamePlayer = Instantiate(gamePlayerPrefab, Vector3.zero, Quaternion.identity);
            if (!OnLobbyServerSceneLoadedForPlayer(lobbyPlayerObject, gamePlayer)) return;
            NetworkServer.ReplacePlayerForConnection(conn, gamePlayer, controllerId);
        }

        public override void OnServerSceneChanged(string sceneName)
        {
            if (sceneName != lobbyScene)
            {
                foreach (var pending in m_PendingPlayers.ToList())
                    if (pending.lobbyPlayer != null) SceneLoadedForPlayer(pending.conn, pending.lobbyPlayer);
                m_PendingPlayers.Clear();
            }
        }

        /// <summary>Starts the play scene when every lobby player is ready.</summary>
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
            // There is no minPlayers check here, while Unity's lobby also waits until at least
            // minPlayers players are ready.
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

        // ---- client ------------------------------------------------------------------------
        public override void OnStartClient(NetworkClient lobbyClient) { MakeSlots(); }

        public override void OnClientConnect(NetworkConnection conn)
        {
            CallOnClientEnterLobby();
            base.OnClientConnect(conn);
        }

        public override void OnClientSceneChanged(NetworkConnection conn)
        {
            if (Engine.ActiveScene == lobbyScene && IsClientConnected()) CallOnClientEnterLobby();
            base.OnClientSceneChanged(conn);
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

        // ---- lobby callbacks ---------------------------------------------------------------
        public virtual void OnLobbyServerConnect(NetworkConnection conn) { }
        /// <summary>
        /// Nothing in this stub calls this, whereas Unity's lobby calls it from OnServerDisconnect.
        /// </summary>
        public virtual void OnLobbyServerDisconnect(NetworkConnection conn) { }
        public virtual bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer) { return true; }
        public virtual void OnLobbyServerPlayersReady() { ServerChangeScene(playScene); }
        public virtual void OnLobbyClientEnter() { }
    }
}
