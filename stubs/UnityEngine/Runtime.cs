// Stand-in for the Unity engine's runtime services: Time, Input, Application, Screen, Debug,
// PlayerPrefs (kept in a file), Resources, JsonUtility (handed on to System.Text.Json),
// SceneManager, and the phone's Java bridge. Plain C# for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void SetDelta(float dt) { deltaTime = dt; }
        internal static void Reset() { time = deltaTime = unscaledTime = 0; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
    }
    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; set; } = Quaternion.identity;
    }

    /// <summary>Input as the player sets it from typed input.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        public static Vector3 mousePosition { get; set; } = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        public static bool GetKey(KeyCode k) { return s_Held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return s_Down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return s_Up.Contains(k); }
        public static bool GetMouseButton(int b) { return GetKey(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonDown(int b) { return GetKeyDown(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }
        public static float GetAxis(string a) { return 0f; } // the player moves no stick or mouse axis

        // ---- set by the player -----------------------------------------------------------
        public static void SetKey(KeyCode k, bool down)
        {
            if (down) { if (s_Held.Add(k)) s_Down.Add(k); }
            else if (s_Held.Remove(k)) s_Up.Add(k);
        }
        internal static void EndFrame() { s_Down.Clear(); s_Up.Clear(); }
        internal static void Reset() { s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); gyro = new Gyroscope(); }
    }

    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage { Chinese, English }

    public static class Application
    {
        /// <summary>The phone's system language: the GAME_LANGUAGE setting (Chinese or English), English when unset.</summary>
        public static SystemLanguage systemLanguage
        {
            get { return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE") ?? "", true, out SystemLanguage l) ? l : SystemLanguage.English; }
        }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static string loadedLevelName { get { return Engine.ActiveScene; } }
        static bool s_CancelQuit;
        public static void Quit()
        {
            s_CancelQuit = false;
            foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>()) Engine.Call(mb, "OnApplicationQuit");
            if (!s_CancelQuit) { Engine.QuitRequested = true; Debug.Log("Application.Quit"); }
        }
        public static void CancelQuit() { s_CancelQuit = true; }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadSceneAsync(name); }
        public static event Action<string, string, LogType> logMessageReceived;
        internal static void RaiseLog(string msg, string stack, LogType t) { logMessageReceived?.Invoke(msg, stack, t); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum LogType { Error, Log, Exception }

    public static class Debug
    {
        /// <summary>Where log lines go; the player prints them as they come.</summary>
        public static Action<LogType, string> Sink = (t, s) => Console.WriteLine(s);
        static void Emit(LogType t, object m) { string s = m == null ? "Null" : m.ToString(); Sink?.Invoke(t, s); Application.RaiseLog(s, "", t); }
        public static void Log(object m) { Emit(LogType.Log, m); }
        public static void LogError(object m) { Emit(LogType.Error, m); }
        public static void LogException(Exception e) { Emit(LogType.Exception, e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
    }

    /// <summary>PlayerPrefs kept in a JSON file; the PLAYERPREFS_FILE setting moves it.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Data;
        static string s_Path;
        public static string FilePath
        {
            get
            {
                return s_Path ?? Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".gun-shooting-game", "playerprefs.json");
            }
            set { s_Path = value; s_Data = null; }
        }
        static Dictionary<string, string> Data
        {
            get
            {
                if (s_Data != null) return s_Data;
                s_Data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return s_Data;
            }
        }
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
        /// <summary>
        /// Every set writes the whole file at once. Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        static void Set(string k, string v) { Data[k] = v; Save(); }
        public static void SetString(string k, string v) { Set(k, "s" + v); }
        public static string GetString(string k) { return Data.TryGetValue(k, out var v) && v[0] == 's' ? v.Substring(1) : ""; }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;
        internal TextAsset(string text) { m_Text = text; }
        public string text { get { return m_Text; } }
    }

    /// <summary>Resources.Load: text assets from the game's Resources folder, prefabs from the
    /// player's prefab stand-ins, and art as blank placeholders named after the path.</summary>
    public static class Resources
    {
        public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
        /// <summary>Art loaded without a type (Resources.Load(path)): the placeholder of the asset's own type.</summary>
        public static readonly Dictionary<string, Func<Object>> Assets = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Type[] s_ArtTypes = { typeof(Sprite), typeof(AudioClip), typeof(Material), typeof(Texture2D), typeof(AnimationClip), typeof(Shader) };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (s_Cache.TryGetValue(key, out var o) && o) return o;
            o = Find(path, type);
            if (o != null) { o.name = Path.GetFileName(path); s_Cache[key] = o; }
            return o;
        }
        static Object Find(string path, Type type)
        {
            if ((type == typeof(Object) || type == typeof(GameObject)) && Prefabs.TryGetValue(path, out var build))
                return Engine.BuildAsset(build);
            if (type == typeof(Object) && Assets.TryGetValue(path, out var make)) return make();
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file != null) return new TextAsset(System.Text.Encoding.UTF8.GetString(File.ReadAllBytes(file)));
            }
            if (type == typeof(Object) || !s_ArtTypes.Contains(type)) return null;
            // Any path asked for as one of these art types gives a new blank object, even where no
            // asset exists. Unity returns null in that case.
            return (Object)Activator.CreateInstance(type, true);
        }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Done = true, m_Progress = 1 }; }
        /// <summary>
        /// Does nothing here. Unity frees the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object o) { }
        internal static void Reset() { s_Cache.Clear(); }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes and reads public properties. Unity's JsonUtility handles
        /// only serializable fields.
        /// </summary>
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), s_Options); }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type t) { return string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, t, s_Options); }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
    }
    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Both draw methods draw nothing here. Unity draws the sphere in the scene view.
        /// </summary>
        public static void DrawSphere(Vector3 c, float r) { }
        public static void DrawWireSphere(Vector3 c, float r) { }
    }

    /// <summary>The phone's Java bridge: the activity answers the calls the game makes of it.</summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>What the activity's IsCameraOpen answers: the CAMERA_OPEN setting, 1 unless set.</summary>
        public static int CameraOpen { get { return int.TryParse(Environment.GetEnvironmentVariable("CAMERA_OPEN"), out int v) ? v : 1; } }
        public AndroidJavaObject(string className, params object[] args) { }
        public T Call<T>(string method, params object[] args)
        {
            // Every method but IsCameraOpen answers the type's default here, so an int call gives
            // 0 and a string call gives null, whatever the real activity would return.
            object r = method == "IsCameraOpen" ? CameraOpen : (object)default(T);
            return r is T t ? t : default(T);
        }
        public T GetStatic<T>(string field) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(field) : default(T); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }
    public struct Scene
    {
        public string name { get; internal set; }
    }
    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(string name) { sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);

    /// <summary>An event's listeners: those added by code at run time, and the persistent calls
    /// that a scene or prefab wires to a target's public method (as the editor does), which an
    /// Instantiate points at the copy.</summary>
    public abstract class UnityEventBase
    {
        class PersistentCall { public Object Target; public string Method; public object[] Args; }
        readonly List<PersistentCall> m_Persistent = new List<PersistentCall>();
        public void RemoveAllListeners() { Clear(); }
        protected abstract void Clear();
        /// <summary>Wires the event to a public method of the target, as a scene or prefab does:
        /// the method gets the event's own argument, or the argument given here.</summary>
        public void AddPersistentListener(Object target, string method, params object[] argument)
        {
            m_Persistent.Add(new PersistentCall { Target = target, Method = method, Args = argument });
        }
        protected void InvokePersistent(object[] args)
        {
            foreach (var p in m_Persistent.ToList())
            {
                if (!p.Target) continue;
                object[] a = p.Args.Length > 0 ? p.Args : args;
                var m = p.Target.GetType().GetMethods().FirstOrDefault(x => x.Name == p.Method && x.GetParameters().Length == a.Length)
                     ?? p.Target.GetType().GetMethods().FirstOrDefault(x => x.Name == p.Method && x.GetParameters().Length == 0);
                if (m == null) { Debug.LogError("Missing method " + p.Method + " on " + p.Target.name); continue; }
                Engine.Invoke(m, p.Target, m.GetParameters().Length == 0 ? null : a);
            }
        }
        internal UnityEventBase CloneRemapped(Func<object, object> remap)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var p in m_Persistent) e.m_Persistent.Add(new PersistentCall { Target = (Object)remap(p.Target), Method = p.Method, Args = p.Args });
            return e;
        }
    }
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction a) { m_Calls.Add(a); }
        protected override void Clear() { m_Calls.Clear(); }
        public void Invoke() { InvokePersistent(new object[0]); foreach (var c in m_Calls.ToList()) Run(() => c()); }
        internal static void Run(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
    }
}
