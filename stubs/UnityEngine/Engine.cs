// Stand-in for the Unity engine's player loop: the frame loop, script callbacks called by
// reflection, coroutines, Invoke, Instantiate, Destroy and scene loading. Written for this
// project; the player (player/) drives it with RunFrame and registers the scene stand-ins.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal interface IEngineTick { void Tick(float dt); }

    public static class Engine
    {
        /// <summary>Length of one frame of the loop, in unscaled seconds.</summary>
        public static float FrameTime = 1f / 30f;
        public static bool QuitRequested { get; internal set; }
        /// <summary>Scene stand-ins by name, in build order; each builds its objects when called.</summary>
        public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
        /// <summary>Called once a frame after Update (DOTween runs here).</summary>
        internal static event Action<float> FrameHook;

        static readonly List<GameObject> s_All = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_DelayedDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static int s_AssetDepth, s_DeferDepth;
        static List<GameObject> s_Pending;
        static string s_SceneToLoad;
        static AsyncOperation s_LoadOp;
        static float s_FixedAcc;
        public static string ActiveScene { get; private set; } = "";

        class InvokeEntry { public MonoBehaviour Owner; public string Method; public float Time; public float Repeat; }

        public static bool BuildingAsset { get { return s_AssetDepth > 0; } }

        /// <summary>Builds a prefab stand-in: objects made inside are assets, outside every scene.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            s_AssetDepth++;
            try { return build(); } finally { s_AssetDepth--; }
        }

        /// <summary>Forgets every object and state: a fresh start for the player or a test.</summary>
        public static void Reset()
        {
            foreach (var go in s_All.ToList()) go.m_Destroyed = true;
            foreach (var go in s_All) foreach (var c in go.m_Components) c.m_Destroyed = true;
            s_All.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_DelayedDestroy.Clear(); s_DestroyQueue.Clear();
            s_SceneToLoad = null; s_LoadOp = null; s_FixedAcc = 0; ActiveScene = ""; QuitRequested = false;
            FrameHook = null;
            Time.Reset(); Input.Reset(); Resources.Reset(); Physics.Reset();
            ResetHook?.Invoke();
        }
        /// <summary>Parts of the stand-ins that keep static state clear it here.</summary>
        internal static event Action ResetHook;

        internal static void Register(GameObject go)
        {
            s_All.Add(go);
            if (s_Pending != null && !go.m_IsAsset) s_Pending.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects() { return s_All.Where(g => !g.m_IsAsset && !g.m_Destroyed).ToList(); }

        static bool Deferred(GameObject go) { return go.m_IsAsset || s_DeferDepth > 0 || s_Pending != null; }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("AddComponent: cannot add " + type.Name); return null; }
            if (type == typeof(RectTransform)) return ToRectTransform(go);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            c.OnAttached();
            if (!Deferred(go) && go.activeInHierarchy && c is MonoBehaviour mb) Activate(mb);
            return c;
        }

        // Adding a RectTransform replaces the Transform, as in Unity.
        static Component ToRectTransform(GameObject go)
        {
            Transform old = go.m_Transform;
            if (old is RectTransform) return old;
            var rt = new RectTransform { m_GameObject = go };
            rt.CopyFrom(old, null);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (var c in old.m_Children) { c.m_Parent = rt; rt.m_Children.Add(c); }
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt; old.m_Destroyed = true;
            return rt;
        }

        // ---- callbacks -------------------------------------------------------------------
        internal static MethodInfo FindMethod(Type t, string name)
        {
            string key = t.FullName + "::" + name;
            if (s_Methods.TryGetValue(key, out var m)) return m;
            for (Type x = t; x != null && x != typeof(MonoBehaviour) && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(mi => mi.Name == name && !mi.IsGenericMethodDefinition).OrderBy(mi => mi.GetParameters().Length).FirstOrDefault();
            s_Methods[key] = m;
            return m;
        }

        internal static object Call(Component target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            if (ps.Length != args.Length) { if (ps.Length == 0) args = Array.Empty<object>(); else return null; }
            return Invoke(m, target, args);
        }

        /// <summary>Calls a script's method as the engine does: an exception is logged and the loop goes on.</summary>
        public static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake"); }
            if (mb.m_Enabled && !mb.m_EnableCalled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) { mb.m_EnableCalled = true; Call(mb, "OnEnable"); }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.m_EnableCalled) { mb.m_EnableCalled = false; Call(mb, "OnDisable"); }
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var c in go.m_Transform.m_Children.ToList())
                foreach (var g in Hierarchy(c.gameObject)) yield return g;
        }

        static void Propagate(GameObject go, bool nowActive)
        {
            foreach (var g in Hierarchy(go))
            {
                if (g.activeInHierarchy != nowActive) continue;
                foreach (var c in g.m_Components.ToList())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                    if (nowActive) Activate(mb);
                    else { Deactivate(mb); StopCoroutines(mb, x => true); }
                }
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_ActiveSelf == value) return;
            bool was = go.activeInHierarchy;
            go.m_ActiveSelf = value;
            if (!Deferred(go) && was != go.activeInHierarchy) Propagate(go, !was);
        }

        internal static void OnParentChanged(GameObject go, bool wasActive)
        {
            if (!Deferred(go) && wasActive != go.activeInHierarchy) Propagate(go, !wasActive);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.m_Enabled == value) return;
            b.m_Enabled = value;
            if (b is MonoBehaviour mb && !Deferred(b.gameObject) && b.gameObject.activeInHierarchy)
            {
                if (value) Activate(mb); else Deactivate(mb);
            }
        }

        // ---- the frame loop --------------------------------------------------------------
        static List<MonoBehaviour> LiveBehaviours()
        {
            var r = new List<MonoBehaviour>();
            foreach (var go in s_All.ToList())
            {
                if (go.m_IsAsset || go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.m_Components.ToList())
                    if (c is MonoBehaviour mb && mb.m_Enabled && !mb.m_Destroyed) r.Add(mb);
            }
            return r;
        }

        static void RunStarts()
        {
            foreach (var mb in LiveBehaviours())
            {
                if (mb.m_Started || !mb.m_Awoken) continue;
                mb.m_Started = true;
                if (Call(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, "Start");
            }
        }

        static void CallAll(string name)
        {
            foreach (var mb in LiveBehaviours())
                if (mb.m_Started && !mb.m_Destroyed && mb.m_Enabled && mb.gameObject.activeInHierarchy) Call(mb, name);
        }

        /// <summary>Runs one frame of the loop.</summary>
        public static void RunFrame()
        {
            Time.BeginFrame(FrameTime);
            RunStarts();
            s_FixedAcc += Time.deltaTime;
            float dt = Time.deltaTime;
            while (s_FixedAcc >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                s_FixedAcc -= Time.fixedDeltaTime;
                Time.SetDelta(Time.fixedDeltaTime);
                // Here physics is stepped before FixedUpdate runs, whereas in Unity's player loop
                // FixedUpdate runs first and the physics simulation follows it within the same
                // fixed step.
                Physics.Step(Time.fixedDeltaTime);
                CallAll("FixedUpdate");
                ProcessCoroutines(typeof(WaitForFixedUpdate));
            }
            Time.SetDelta(dt);
            RunStarts();
            CallAll("Update");
            foreach (var go in s_All.ToList())
                if (!go.m_IsAsset && !go.m_Destroyed && go.activeInHierarchy)
                    foreach (var c in go.m_Components.ToList())
                        if (c is IEngineTick t && !c.m_Destroyed) t.Tick(dt);
            ProcessInvokes();
            ProcessCoroutines(null);
            FrameHook?.Invoke(dt);
            CallAll("LateUpdate");
            ProcessCoroutines(typeof(WaitForEndOfFrame));
            EndOfFrame();
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < n && !QuitRequested; i++) RunFrame();
        }

        static void EndOfFrame()
        {
            for (int i = 0; i < s_DelayedDestroy.Count; i++)
                if (Time.time >= s_DelayedDestroy[i].Value) { s_DestroyQueue.Add(s_DelayedDestroy[i].Key); s_DelayedDestroy.RemoveAt(i--); }
            while (s_DestroyQueue.Count > 0)
            {
                var list = s_DestroyQueue.ToList(); s_DestroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            if (s_LoadOp != null)
            {
                // Progress rises by a fixed 0.1 each frame, so an async load reaches 0.9 after
                // nine frames whatever the scene holds. In Unity, progress follows the actual
                // loading work.
                s_LoadOp.m_Progress = Math.Min(0.9f, s_LoadOp.m_Progress + 0.1f);
                if (s_LoadOp.m_Progress >= 0.9f && s_LoadOp.allowSceneActivation)
                {
                    var op = s_LoadOp; s_LoadOp = null;
                    DoLoad(s_SceneToLoad);
                    op.m_Progress = 1f; op.m_Done = true;
                }
            }
            else if (s_SceneToLoad != null) DoLoad(s_SceneToLoad);
        }

        // ---- scenes ----------------------------------------------------------------------
        internal static void LoadScene(string name) { s_SceneToLoad = name; s_LoadOp = null; }
        internal static AsyncOperation LoadSceneAsync(string name)
        {
            s_SceneToLoad = name; s_LoadOp = new AsyncOperation();
            return s_LoadOp;
        }
        internal static int SceneIndex(string name) { return Scenes.FindIndex(s => s.Key == name); }

        /// <summary>Loads a scene now: what is not kept with DontDestroyOnLoad goes, the scene stand-in is built.</summary>
        public static void DoLoad(string name)
        {
            s_SceneToLoad = null;
            int index = SceneIndex(name);
            if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            foreach (var go in SceneObjects().Where(g => g.m_Transform.m_Parent == null && !g.m_DontDestroy)) DestroyNow(go);
            ActiveScene = name;
            s_Pending = new List<GameObject>();
            try { Scenes[index].Value(); }
            catch (Exception e) { Debug.LogException(e); }
            var pending = s_Pending; s_Pending = null;
            foreach (var go in pending)
                if (!go.m_Destroyed && go.activeInHierarchy)
                    foreach (var c in go.m_Components.ToList())
                        if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Activate(mb);
            SceneManagement.SceneManager.RaiseLoaded(name);
            foreach (var go in SceneObjects().Where(g => g.m_DontDestroy && g.activeInHierarchy))
                foreach (var c in go.m_Components.ToList())
                    if (c is MonoBehaviour mb && mb.m_Enabled) Call(mb, "OnLevelWasLoaded", index);
        }

        // ---- find ------------------------------------------------------------------------
        internal static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (var go in s_All.ToList())
            {
                if (go.m_IsAsset || go.m_Destroyed || !go.activeInHierarchy || go.name != parts[0]) continue;
                if (rooted && go.m_Transform.m_Parent != null) continue;
                if (parts.Length == 1) return go;
                var t = go.m_Transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        internal static IEnumerable<Object> FindObjectsOfType(Type type, bool includeInactive)
        {
            var r = new List<Object>();
            foreach (var go in s_All.ToList())
            {
                if (go.m_IsAsset || go.m_Destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) r.Add(go);
                foreach (var c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
            }
            return r;
        }

        internal static void SendMessage(GameObject go, string method, object value)
        {
            foreach (var c in go.m_Components.ToList())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                var m = FindMethod(c.GetType(), method);
                // A component without the method is passed over silently. Unity's SendMessage,
                // with its default RequireReceiver option, logs an error when no component on the
                // object receives the message.
                if (m == null) continue;
                Invoke(m, c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        // ---- coroutines ------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: it is null"); return null; }
            if (!owner.gameObject.activeInHierarchy && !owner.gameObject.m_IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            if (name == null)
            {
                string n = routine.GetType().Name;
                name = n.StartsWith("<") && n.IndexOf('>') > 0 ? n.Substring(1, n.IndexOf('>') - 1) : n;
            }
            var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_Name = name };
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in s_Coroutines.ToList())
                if (c.m_Owner == (object)owner && !c.m_Done && which(c)) { c.m_Done = true; s_Coroutines.Remove(c); }
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || c.m_Done) { c.m_Done = true; s_Coroutines.Remove(c); return; }
            object cur = c.m_Routine.Current;
            c.m_Current = cur; c.m_WaitingFor = null;
            if (cur is WaitForSeconds ws) c.m_ResumeTime = Time.time + ws.m_Seconds;
            else if (cur is Coroutine inner) c.m_WaitingFor = inner;
            else if (cur is IEnumerator e && !(cur is CustomYieldInstruction)) { c.m_WaitingFor = StartCoroutine(c.m_Owner, e, null); c.m_Current = c.m_WaitingFor; }
            c.m_ResumeFrame = Time.frameCount + 1;
        }

        static bool Ready(Coroutine c, Type phase)
        {
            object cur = c.m_Current;
            if (phase != null) return cur != null && cur.GetType() == phase;
            if (cur is WaitForEndOfFrame || cur is WaitForFixedUpdate) return false;
            if (Time.frameCount < c.m_ResumeFrame) return false;
            if (cur is WaitForSeconds) return Time.time >= c.m_ResumeTime;
            if (cur is Coroutine) return c.m_WaitingFor == null || c.m_WaitingFor.m_Done;
            if (cur is AsyncOperation op) return op.isDone;
            if (cur is CustomYieldInstruction cy) return !cy.keepWaiting;
            return true;
        }

        static void ProcessCoroutines(Type phase)
        {
            foreach (var c in s_Coroutines.ToList())
            {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed) { c.m_Done = true; s_Coroutines.Remove(c); continue; }
                if (Ready(c, phase)) Advance(c);
            }
        }

        // ---- Invoke ----------------------------------------------------------------------
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + time, Repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Exists(i => i.Owner == (object)owner && i.Method == method);
        }
        static void ProcessInvokes()
        {
            foreach (var i in s_Invokes.ToList())
            {
                if (i.Owner.m_Destroyed) { s_Invokes.Remove(i); continue; }
                if (Time.time < i.Time || !s_Invokes.Contains(i)) continue;
                if (i.Repeat < 0) s_Invokes.Remove(i); else i.Time += Math.Max(i.Repeat, 0.0001f);
                var m = FindMethod(i.Owner.GetType(), i.Method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Method + " couldn't be called.");
                else Invoke(m, i.Owner, null);
            }
        }

        // ---- Destroy ---------------------------------------------------------------------
        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            if (t > 0) s_DelayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                var all = Hierarchy(go).ToList();
                foreach (var g in all)
                    foreach (var c in g.m_Components.ToList())
                        if (c is MonoBehaviour mb) Deactivate(mb);
                foreach (var g in all)
                    foreach (var c in g.m_Components.ToList())
                    {
                        if (c is MonoBehaviour mb && mb.m_Awoken) Call(mb, "OnDestroy");
                        if (c is IDisposable d) d.Dispose();
                    }
                foreach (var g in all)
                {
                    foreach (var c in g.m_Components) c.m_Destroyed = true;
                    g.m_Destroyed = true;
                    s_All.Remove(g);
                }
                if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                s_Coroutines.RemoveAll(c => c.m_Owner.m_Destroyed);
                s_Invokes.RemoveAll(i => i.Owner.m_Destroyed);
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
                if (comp is MonoBehaviour mb) { Deactivate(mb); if (mb.m_Awoken) Call(mb, "OnDestroy"); }
                comp.m_Destroyed = true;
                comp.gameObject.m_Components.Remove(comp);
            }
            else obj.m_Destroyed = true;
        }

        // ---- Instantiate -----------------------------------------------------------------
        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot, bool worldStays)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return original.CloneAsset();
            var map = new Dictionary<object, object>();
            s_DeferDepth++;
            GameObject root;
            try
            {
                root = CloneTree(srcGo, map);
                Func<object, object> remap = null;
                remap = v => Remap(v, map, remap);
                foreach (var kv in map.ToList())
                {
                    if (!(kv.Key is Component sc)) continue;
                    var dc = (Component)kv.Value;
                    if (!(sc is Transform)) CopyFields(sc, dc, sc.GetType(), sc is MonoBehaviour ? typeof(MonoBehaviour) : typeof(Component), remap);
                    if (sc is Behaviour sb) ((Behaviour)dc).m_Enabled = sb.m_Enabled;
                    dc.CopyFrom(sc, remap);
                }
                root.name = srcGo.name + "(Clone)";
                Transform rt = root.m_Transform, st = srcGo.m_Transform;
                if (parent == null || worldStays) { rt.localPosition = st.position; rt.localRotation = st.rotation; rt.localScale = st.lossyScale; }
                if (parent != null) rt.SetParent(parent, worldStays);
                if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
            }
            finally { s_DeferDepth--; }
            if (!root.m_IsAsset)
                foreach (var g in Hierarchy(root).ToList())
                    if (g.activeInHierarchy)
                        foreach (var c in g.m_Components.ToList())
                            if (c is MonoBehaviour mb && !mb.m_Destroyed && g.activeInHierarchy) Activate(mb);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.m_Transform is RectTransform) { tag = src.tag, layer = src.layer };
            go.m_IsAsset = false;
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go; map[src.m_Transform] = go.m_Transform;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = go; go.m_Components.Add(n); n.OnAttached();
                map[c] = n;
            }
            foreach (var child in src.m_Transform.m_Children)
            {
                var cg = CloneTree(child.gameObject, map);
                cg.m_Transform.m_Parent = go.m_Transform; go.m_Transform.m_Children.Add(cg.m_Transform);
            }
            return go;
        }

        static object Remap(object v, Dictionary<object, object> map, Func<object, object> remap)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (v is string || v.GetType().IsValueType) return v;
            if (v is Array a)
            {
                var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(remap(a.GetValue(i)), i);
                return r;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) l.Add(remap(x));
                return l;
            }
            if (v is Events.UnityEventBase ev) return ev.CloneRemapped(remap);
            if ((t.IsDefined(typeof(SerializableAttribute), false) || IsEngineType(t)) && !(v is Delegate) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null && !typeof(IDictionary).IsAssignableFrom(t))
            {
                var copy = Activator.CreateInstance(t, true);
                CopyFields(v, copy, t, typeof(object), remap);
                return copy;
            }
            // A reference-typed value that is neither marked Serializable nor an engine type is
            // passed through unchanged, so the clone shares the same object. Unity's Instantiate
            // does not serialize such a field, so there the clone keeps the value its own field
            // initializer gives.
            return v;
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Engine).Assembly; }

        // Scripts' fields are copied as Unity serializes them; the stand-in's own parts copy all their state.
        static void CopyFields(object src, object dst, Type t, Type stop, Func<object, object> remap)
        {
            for (Type x = t; x != null && x != stop; x = x.BaseType)
                foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsEngineType(x) && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))) continue;
                    if (!IsEngineType(x) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(IDictionary).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(dst, remap(f.GetValue(src)));
                }
        }
    }
}
