// Stand-in for Unity's UNet (UnityEngine.Networking), written for this project: the attributes
// the scripts mark their networked members with, and the small value types of the API.
// There is no code generator here: [Command] and [ClientRpc] methods are plain methods that run
// at once when called, and [SyncVar] hooks are called by NetworkBehaviour's watch (NetworkServer.cs).
using System;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute
    {
        /// <summary>Name of the method called with the new value when the field changes.</summary>
        public string hook;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute { public int channel = 0; }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute { public int channel = 0; }

    [AttributeUsage(AttributeTargets.Method)]
    public class ServerAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ServerCallbackAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientCallbackAttribute : Attribute { }

    public enum NetworkError
    {
        Ok, WrongHost, WrongConnection, WrongChannel, NoResources, BadMessage, Timeout,
        MessageToLong, WrongOperation, VersionMismatch, CRCMismatch, DNSFailure, UsageError
    }

    /// <summary>The id the server gives each spawned object.</summary>
    [Serializable]
    public struct NetworkInstanceId
    {
        readonly uint m_Value;
        public NetworkInstanceId(uint value) { m_Value = value; }
        public uint Value { get { return m_Value; } }
        public bool IsEmpty() { return m_Value == 0; }
        public static NetworkInstanceId Invalid = new NetworkInstanceId(uint.MaxValue);
        public static NetworkInstanceId Zero = new NetworkInstanceId(0);
        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) { return a.m_Value == b.m_Value; }
        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) { return a.m_Value != b.m_Value; }
        public override bool Equals(object obj) { return obj is NetworkInstanceId other && other.m_Value == m_Value; }
        public override int GetHashCode() { return (int)m_Value; }
        public override string ToString() { return m_Value.ToString(); }
    }

    /// <summary>A prefab's asset id: 16 bytes, written as 32 hex digits.</summary>
    [Serializable]
    public struct NetworkHash128
    {
        ulong m_High, m_Low;
        public void Reset() { m_High = 0; m_Low = 0; }
        public bool IsValid() { return m_High != 0 || m_Low != 0; }
        public static NetworkHash128 Parse(string text)
        {
            text = (text ?? "").PadRight(32, '0');
            return new NetworkHash128 { m_High = Convert.ToUInt64(text.Substring(0, 16), 16), m_Low = Convert.ToUInt64(text.Substring(16, 16), 16) };
        }
        public override string ToString() { return m_High.ToString("x16") + m_Low.ToString("x16"); }
    }
}
