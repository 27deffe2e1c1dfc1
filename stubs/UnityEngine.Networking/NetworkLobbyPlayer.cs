// Stand-in for Unity's UNet NetworkLobbyPlayer, written for this project: the player object of the
// lobby, in a slot of the NetworkLobbyManager, kept across scene loads; its ready state goes to
// the lobby manager at once (one process, as host).
namespace UnityEngine.Networking
{
    public class NetworkLobbyPlayer : NetworkBehaviour
    {
        internal byte m_Slot;
        internal bool m_ReadyToBegin;

        public byte slot { get { return m_Slot; } set { m_Slot = value; } }
        public bool readyToBegin { get { return m_ReadyToBegin; } set { m_ReadyToBegin = value; } }

        NetworkLobbyManager Lobby { get { return NetworkManager.singleton as NetworkLobbyManager; } }

        void Start()
        {
            if (Lobby != null) DontDestroyOnLoad(gameObject);
        }

        public override void OnStartClient()
        {
            var lobby = Lobby;
            if (lobby != null)
            {
                if (lobby.lobbySlots != null && m_Slot < lobby.lobbySlots.Length) lobby.lobbySlots[m_Slot] = this;
                m_ReadyToBegin = false;
                OnClientEnterLobby();
            }
        }

        public void SendReadyToBeginMessage()
        {
            if (Lobby != null) Lobby.ServerReadyToBegin(this, true);
        }

        public virtual void OnClientEnterLobby() { }
        public virtual void OnClientReady(bool readyState) { }
    }
}
