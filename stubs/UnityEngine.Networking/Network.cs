// Stand-in for Unity's old Network API (Network.player.ipAddress), written for this project.
// The phone's address is the GAME_IP setting (environment variable) when it is set, else this
// machine's first IPv4 address that is up and not loopback, else 127.0.0.1.
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UnityEngine
{
    public struct NetworkPlayer
    {
        readonly string m_Ip;
        internal NetworkPlayer(string ip) { m_Ip = ip; }
        public string ipAddress { get { return m_Ip; } }
        public override string ToString() { return m_Ip; }
    }

    public static class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(LocalAddress()); } }

        internal static string LocalAddress()
        {
            string setting = Environment.GetEnvironmentVariable("GAME_IP");
            if (!string.IsNullOrWhiteSpace(setting)) return setting.Trim();
            try
            {
                foreach (var ni in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (ni.OperationalStatus != OperationalStatus.Up || ni.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                    var a = ni.GetIPProperties().UnicastAddresses
                        .FirstOrDefault(u => u.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(u.Address));
                    if (a != null) return a.Address.ToString();
                }
            }
            catch (Exception) { }
            return "127.0.0.1";
        }

        internal static bool IsOwnAddress(string address)
        {
            if (string.IsNullOrEmpty(address)) return false;
            return address == "localhost" || address == "127.0.0.1" || address == LocalAddress();
        }
    }
}
