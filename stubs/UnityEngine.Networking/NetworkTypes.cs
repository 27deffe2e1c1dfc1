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
    public class CommandAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientCallbackAttribute : Attribute { }

    public enum NetworkError { Timeout }

    /// <summary>The id the server gives each spawned object.</summary>
    [Serializable]
    public struct NetworkInstanceId
    {
        readonly uint m_Value;
        public NetworkInstanceId(uint value) { m_Value = value; }
        public bool IsEmpty() { return m_Value == 0; }
        public static NetworkInstanceId Zero = new NetworkInstanceId(0);
        public override bool Equals(object obj) { return obj is NetworkInstanceId other && other.m_Value == m_Value; }
        public override int GetHashCode() { return (int)m_Value; }
    }
}
