// Stand-in for Unity's UNet NetworkDiscovery, written for this project. Broadcasting and listening
// only mark the component as running: there is no other phone on the network, so
// OnReceivedBroadcast is never called and broadcastsReceived stays empty.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public struct NetworkBroadcastResult
    {
        public string serverAddress;
        public byte[] broadcastData;
    }

    public class NetworkDiscovery : MonoBehaviour
    {
        public int broadcastPort = 47777;
        public int broadcastKey = 2222;
        public int broadcastVersion = 1;
        public int broadcastSubVersion = 1;
        public int broadcastInterval = 1000;
        public bool useNetworkManager;
        public string broadcastData = "HELLO";
        public bool showGUI = true;
        public int offsetX;
        public int offsetY;
        [System.NonSerialized] public int hostId = -1;
        [System.NonSerialized] public bool running;
        [System.NonSerialized] public bool isServer;
        [System.NonSerialized] public bool isClient;
        readonly Dictionary<string, NetworkBroadcastResult> m_Received = new Dictionary<string, NetworkBroadcastResult>();

        public Dictionary<string, NetworkBroadcastResult> broadcastsReceived { get { return m_Received; } }

        public bool Initialize()
        {
            if (broadcastData.Length >= 1024) { Debug.LogError("NetworkDiscovery Initialize - data too large. max is 1024"); return false; }
            hostId = 0;
            return true;
        }

        public bool StartAsServer()
        {
            if (hostId == -1) { Debug.LogError("NetworkDiscovery StartAsServer - not initialized"); return false; }
            if (running) { Debug.LogWarning("NetworkDiscovery StartAsServer already started"); return false; }
            running = true; isServer = true; isClient = false;
            return true;
        }

        public bool StartAsClient()
        {
            if (hostId == -1) { Debug.LogError("NetworkDiscovery StartAsClient - not initialized"); return false; }
            if (running) { Debug.LogWarning("NetworkDiscovery StartAsClient already started"); return false; }
            running = true; isClient = true; isServer = false;
            m_Received.Clear();
            return true;
        }

        public void StopBroadcast()
        {
            running = false; isServer = false; isClient = false;
            hostId = -1;
            m_Received.Clear();
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }
    }
}
