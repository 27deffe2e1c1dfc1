// Stand-in for Unity's UNet NetworkDiscovery, written for this project. Broadcasting and listening
// only mark the component as running: there is no other phone on the network, so
// broadcastsReceived stays empty.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public struct NetworkBroadcastResult
    {
        public byte[] broadcastData;
    }

    public class NetworkDiscovery : MonoBehaviour
    {
        public string broadcastData = "HELLO";
        public bool showGUI = true;
        [System.NonSerialized] public bool running;
        [System.NonSerialized] public bool isClient;

        public Dictionary<string, NetworkBroadcastResult> broadcastsReceived { get; } = new Dictionary<string, NetworkBroadcastResult>();

        public bool Initialize() { return true; }
        public bool StartAsServer() { running = true; isClient = false; return true; }
        public bool StartAsClient() { running = true; isClient = true; return true; }
        public void StopBroadcast() { running = false; isClient = false; }
    }
}
