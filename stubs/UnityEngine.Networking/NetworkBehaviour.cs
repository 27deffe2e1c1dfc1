// Stand-in for Unity's UNet NetworkIdentity and NetworkBehaviour, written for this project.
// One process plays the host: isServer and isClient follow NetworkServer.active and
// NetworkClient.active; isLocalPlayer is true only on the object added for the local connection
// (NetworkServer.AddPlayerForConnection / ReplacePlayerForConnection). [SyncVar] fields are watched
// once a frame and their hook is called with the new value when they change (see NetworkLoop).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Networking
{
    public sealed class NetworkIdentity : MonoBehaviour
    {
        internal NetworkInstanceId m_NetId;
        internal bool m_IsLocalPlayer;
        internal bool m_IsSceneObject;
        internal short m_PlayerControllerId = -1;
        internal NetworkConnection m_ConnectionToClient;
        public bool isLocalPlayer { get { return m_IsLocalPlayer; } }
        public short playerControllerId { get { return m_PlayerControllerId; } }

        internal override void OnAttached() { NetworkLoop.Ensure(); }

        internal NetworkBehaviour[] Behaviours() { return GetComponents<NetworkBehaviour>(); }
    }

    [RequireComponent(typeof(NetworkIdentity))]
    public class NetworkBehaviour : MonoBehaviour
    {
        NetworkIdentity m_Identity;
        object[] m_SyncSeen;
        bool m_InHook;

        internal NetworkIdentity identity
        {
            get
            {
                if (m_Identity == null) m_Identity = GetComponent<NetworkIdentity>();
                return m_Identity;
            }
        }

        /// <summary>
        /// In this stub, isServer follows NetworkServer.active for every object; in UNet it comes
        /// from the object's NetworkIdentity and is true only for objects spawned on an active
        /// server.
        /// </summary>
        public bool isServer { get { return NetworkServer.active; } }
        public bool isLocalPlayer { get { return identity != null && identity.isLocalPlayer; } }

        public virtual void OnStartClient() { }
        public virtual void OnStartAuthority() { }

        internal override void OnAttached() { NetworkLoop.Ensure(); }

        // ---- [SyncVar] watch ---------------------------------------------------------------
        sealed class SyncField { public FieldInfo Field; public string Hook; }
        static readonly Dictionary<Type, SyncField[]> s_SyncFields = new Dictionary<Type, SyncField[]>();

        static SyncField[] SyncFields(Type type)
        {
            if (s_SyncFields.TryGetValue(type, out var found)) return found;
            var list = new List<SyncField>();
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(NetworkBehaviour); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var a = f.GetCustomAttribute<SyncVarAttribute>();
                    if (a != null) list.Add(new SyncField { Field = f, Hook = a.hook });
                }
            return s_SyncFields[type] = list.ToArray();
        }

        /// <summary>Takes the current [SyncVar] values as seen, without calling hooks.</summary>
        internal void RecordSyncVars()
        {
            var fields = SyncFields(GetType());
            m_SyncSeen = new object[fields.Length];
            for (int i = 0; i < fields.Length; i++) m_SyncSeen[i] = fields[i].Field.GetValue(this);
        }

        /// <summary>Calls the hook of each [SyncVar] whose value changed since it was last seen.</summary>
        internal void CheckSyncVars()
        {
            if (m_InHook) return;
            if (m_SyncSeen == null) { RecordSyncVars(); return; }
            var fields = SyncFields(GetType());
            m_InHook = true;
            try
            {
                for (int i = 0; i < fields.Length; i++)
                {
                    object now = fields[i].Field.GetValue(this);
                    if (Same(now, m_SyncSeen[i])) continue;
                    m_SyncSeen[i] = now;
                    if (string.IsNullOrEmpty(fields[i].Hook)) continue;
                    var m = Engine.FindMethod(GetType(), fields[i].Hook);
                    if (m == null) { Debug.LogError("SyncVar hook " + fields[i].Hook + " not found on " + GetType().Name); continue; }
                    // In this stub, the hook runs after the field already holds the new value,
                    // found by a once-a-frame check; in UNet, the field's setter calls the hook
                    // with the new value instead of assigning the field.
                    Engine.Invoke(m, this, m.GetParameters().Length == 1 ? new[] { now } : Array.Empty<object>());
                    if (m_Destroyed) return;
                }
            }
            finally { m_InHook = false; }
        }

        static bool Same(object a, object b)
        {
            if (a is Object || b is Object) return ReferenceEquals(a, b);
            return Equals(a, b);
        }
    }
}
