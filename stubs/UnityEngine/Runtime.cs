// Stand-in for the Unity engine's runtime services: Time, Input, Application, Screen, Debug,
// PlayerPrefs (kept in a file), Resources, JsonUtility (handed on to System.Text.Json),
// SceneManager, and the phone's Java bridge. Plain C# for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - s_LevelStart; } }
        public static float fixedTime { get { return time; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        static float s_LevelStart;
        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt; unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void SetDelta(float dt) { deltaTime = dt; }
        internal static void OnLevelLoaded() { s_LevelStart = time; }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = s_LevelStart = 0; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; set; } = Quaternion.identity;
        public Vector3 rotationRate { get; set; }
        public Vector3 rotationRateUnbiased { get; set; }
        public Vector3 gravity { get; set; } = new Vector3(0, 0, -1);
        public Vector3 userAcceleration { get; set; }
        public float updateInterval { get; set; }
    }

    public class Compass { public bool enabled { get; set; } public float trueHeading { get; set; } }

    /// <summary>Input as the player sets it from typed input.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static readonly List<Touch> s_Touches = new List<Touch>();
        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        public static Compass compass { get; } = new Compass();
        public static Vector3 mousePosition { get; set; } = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        public static Vector3 acceleration { get; set; } = new Vector3(0, 0, -1);
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }
        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch[] touches { get { return s_Touches.ToArray(); } }
        public static Touch GetTouch(int i) { return s_Touches[i]; }
        public static bool GetKey(KeyCode k) { return s_Held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return s_Down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return s_Up.Contains(k); }
        public static bool GetKey(string k) { return GetKey(Parse(k)); }
        public static bool GetKeyDown(string k) { return GetKeyDown(Parse(k)); }
        public static bool GetKeyUp(string k) { return GetKeyUp(Parse(k)); }
        public static bool GetMouseButton(int b) { return GetKey(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonDown(int b) { return GetKeyDown(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }
        public static bool GetButton(string b) { return GetKey(ButtonKey(b)); }
        public static bool GetButtonDown(string b) { return GetKeyDown(ButtonKey(b)); }
        public static bool GetButtonUp(string b) { return GetKeyUp(ButtonKey(b)); }
        public static float GetAxis(string a) { return s_Axes.TryGetValue(a, out var v) ? v : 0f; }
        public static float GetAxisRaw(string a) { return GetAxis(a); }
        public static void ResetInputAxes() { s_Axes.Clear(); }
        static KeyCode ButtonKey(string b) { return b == "Fire1" ? KeyCode.Mouse0 : b == "Jump" ? KeyCode.Space : b == "Cancel" ? KeyCode.Escape : KeyCode.Return; }
        static KeyCode Parse(string k) { return Enum.TryParse(k, true, out KeyCode c) ? c : KeyCode.None; }

        // ---- set by the player -----------------------------------------------------------
        public static void SetKey(KeyCode k, bool down)
        {
            if (down) { if (s_Held.Add(k)) s_Down.Add(k); }
            else if (s_Held.Remove(k)) s_Up.Add(k);
        }
        public static void SetAxis(string axis, float value) { s_Axes[axis] = value; }
        public static void SetTouches(IEnumerable<Touch> touches) { s_Touches.Clear(); s_Touches.AddRange(touches); }
        internal static void EndFrame() { s_Down.Clear(); s_Up.Clear(); }
        internal static void Reset() { s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Axes.Clear(); s_Touches.Clear(); gyro = new Gyroscope(); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The phone's system language: the GAME_LANGUAGE setting (Chinese or English), English when unset.</summary>
        public static SystemLanguage systemLanguage
        {
            get { return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE") ?? "", true, out SystemLanguage l) ? l : SystemLanguage.English; }
        }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get { return "1.0"; } }
        public static string productName { get { return "Game"; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string persistentDataPath { get { return Path.GetDirectoryName(PlayerPrefs.FilePath); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static string loadedLevelName { get { return Engine.ActiveScene; } }
        public static int loadedLevel { get { return Engine.SceneIndex(Engine.ActiveScene); } }
        public static int levelCount { get { return Engine.Scenes.Count; } }
        static bool s_CancelQuit;
        public static void Quit()
        {
            s_CancelQuit = false;
            foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>()) Engine.Call(mb, "OnApplicationQuit");
            if (!s_CancelQuit) { Engine.QuitRequested = true; Debug.Log("Application.Quit"); }
        }
        public static void CancelQuit() { s_CancelQuit = true; }
        public static void LoadLevel(string name) { Engine.LoadScene(name); }
        public static void LoadLevel(int index) { Engine.LoadScene(Engine.Scenes[index].Key); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadSceneAsync(name); }
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadSceneAsync(Engine.Scenes[index].Key); }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static event Action<string, string, LogType> logMessageReceived;
        internal static void RaiseLog(string msg, string stack, LogType t) { logMessageReceived?.Invoke(msg, stack, t); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get { return 400f; } }
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Where log lines go; the player prints them as they come.</summary>
        public static Action<LogType, string> Sink = (t, s) => Console.WriteLine(s);
        public static bool isDebugBuild { get { return true; } }
        static void Emit(LogType t, object m) { string s = m == null ? "Null" : m.ToString(); Sink?.Invoke(t, s); Application.RaiseLog(s, "", t); }
        public static void Log(object m) { Emit(LogType.Log, m); }
        public static void Log(object m, Object context) { Emit(LogType.Log, m); }
        public static void LogFormat(string f, params object[] a) { Emit(LogType.Log, string.Format(f, a)); }
        public static void LogWarning(object m) { Emit(LogType.Warning, m); }
        public static void LogWarning(object m, Object context) { Emit(LogType.Warning, m); }
        public static void LogError(object m) { Emit(LogType.Error, m); }
        public static void LogError(object m, Object context) { Emit(LogType.Error, m); }
        public static void LogErrorFormat(string f, params object[] a) { Emit(LogType.Error, string.Format(f, a)); }
        public static void LogException(Exception e) { Emit(LogType.Exception, e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
        public static void DrawLine(Vector3 a, Vector3 b, Color c = default, float d = 0) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c = default, float d = 0) { }
        public static void Break() { }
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
        static void Set(string k, string v) { Data[k] = v; Save(); }
        public static void SetString(string k, string v) { Set(k, "s" + v); }
        public static void SetInt(string k, int v) { Set(k, "i" + v); }
        public static void SetFloat(string k, float v) { Set(k, "f" + v.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static string GetString(string k, string d = "") { return Data.TryGetValue(k, out var v) && v[0] == 's' ? v.Substring(1) : d; }
        public static int GetInt(string k, int d = 0) { return Data.TryGetValue(k, out var v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : d; }
        public static float GetFloat(string k, float d = 0f) { return Data.TryGetValue(k, out var v) && v[0] == 'f' ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : d; }
        public static bool HasKey(string k) { return Data.ContainsKey(k); }
        public static void DeleteKey(string k) { Data.Remove(k); Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
    }

    public class TextAsset : Object
    {
        readonly string m_Text; readonly byte[] m_Bytes;
        public TextAsset(string text) { m_Text = text; m_Bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes, string text) { m_Bytes = bytes; m_Text = text; }
        public string text { get { return m_Text; } }
        public byte[] bytes { get { return m_Bytes; } }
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
        static readonly Type[] s_ArtTypes = { typeof(Sprite), typeof(AudioClip), typeof(Material), typeof(Texture2D), typeof(Texture), typeof(AnimationClip), typeof(Font), typeof(RuntimeAnimatorController), typeof(Shader), typeof(Mesh) };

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
                if (file != null) { var b = File.ReadAllBytes(file); return new TextAsset(b, System.Text.Encoding.UTF8.GetString(b)); }
            }
            if (type == typeof(Object) || !s_ArtTypes.Contains(type)) return null;
            return (Object)Activator.CreateInstance(type, true);
        }
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Done = true, m_Progress = 1 }; }
        public static void UnloadAsset(Object o) { }
        internal static void Reset() { s_Cache.Clear(); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), s_Options); }
        public static string ToJson(object obj, bool pretty) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true, WriteIndented = pretty }); }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type t) { return string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, t, s_Options); }
        public static void FromJsonOverwrite(string json, object target)
        {
            var src = FromJson(json, target.GetType());
            foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) f.SetValue(target, f.GetValue(src));
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
        public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
        public static string deviceModel { get { return "stand-in phone"; } }
        public static string deviceName { get { return "stand-in phone"; } }
        public static bool supportsGyroscope { get { return true; } }
    }

    public static class Handheld { public static void Vibrate() { } }
    public static class Cursor { public static bool visible { get; set; } = true; public static CursorLockMode lockState { get; set; } }
    public enum CursorLockMode { None, Locked, Confined }
    public static class QualitySettings { public static int vSyncCount { get; set; } public static int antiAliasing { get; set; } }
    public static class RenderSettings { public static Material skybox { get; set; } public static bool fog { get; set; } public static Color ambientLight { get; set; } }
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 c, float r) { }
        public static void DrawWireSphere(Vector3 c, float r) { }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawCube(Vector3 c, Vector3 s) { }
        public static void DrawWireCube(Vector3 c, Vector3 s) { }
    }

    /// <summary>The phone's Java bridge: the activity answers the calls the game makes of it.</summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>What the activity's IsCameraOpen answers: the CAMERA_OPEN setting, 1 unless set.</summary>
        public static int CameraOpen { get { return int.TryParse(Environment.GetEnvironmentVariable("CAMERA_OPEN"), out int v) ? v : 1; } }
        protected readonly string m_ClassName;
        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }
        public T Call<T>(string method, params object[] args)
        {
            object r = method == "IsCameraOpen" ? CameraOpen : (object)default(T);
            return r is T t ? t : default(T);
        }
        public void Call(string method, params object[] args) { Debug.Log("Java call " + m_ClassName + "." + method); }
        public T Get<T>(string field) { return default(T); }
        public T GetStatic<T>(string field) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(field) : default(T); }
        public T CallStatic<T>(string method, params object[] args) { return default(T); }
        public void CallStatic(string method, params object[] args) { }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return name == Engine.ActiveScene; } }
        public bool IsValid() { return name != null; }
    }
    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCount { get { return 1; } }
        public static int sceneCountInBuildSettings { get { return Engine.Scenes.Count; } }
        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene, buildIndex = Engine.SceneIndex(Engine.ActiveScene) }; }
        public static void LoadScene(string name) { Engine.LoadScene(name); }
        public static void LoadScene(int index) { Engine.LoadScene(Engine.Scenes[index].Key); }
        public static void LoadScene(string name, LoadSceneMode mode) { Engine.LoadScene(name); }
        public static AsyncOperation LoadSceneAsync(string name) { return Engine.LoadSceneAsync(name); }
        public static AsyncOperation LoadSceneAsync(int index) { return Engine.LoadSceneAsync(Engine.Scenes[index].Key); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) { return Engine.LoadSceneAsync(name); }
        internal static void RaiseLoaded(string name, int index) { sceneLoaded?.Invoke(new Scene { name = name, buildIndex = index }, LoadSceneMode.Single); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
    public delegate void UnityAction<T0, T1, T2>(T0 a, T1 b, T2 c);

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
        public int GetPersistentEventCount() { return m_Persistent.Count; }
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
        public void RemoveListener(UnityAction a) { m_Calls.Remove(a); }
        protected override void Clear() { m_Calls.Clear(); }
        public void Invoke() { InvokePersistent(new object[0]); foreach (var c in m_Calls.ToList()) Run(() => c()); }
        internal static void Run(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) { m_Calls.Add(a); }
        public void RemoveListener(UnityAction<T0> a) { m_Calls.Remove(a); }
        protected override void Clear() { m_Calls.Clear(); }
        public void Invoke(T0 v) { InvokePersistent(new object[] { v }); foreach (var c in m_Calls.ToList()) UnityEvent.Run(() => c(v)); }
    }
}
