// Stand-in for the Unity engine's rendering, animation, audio and camera parts: they keep their
// state (what plays, its values) and draw or sound nothing. Art is a blank placeholder; a
// placeholder clip lasts one second. Plain C# for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers, PlayNow }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderTextureFormat { ARGB32, Depth, Default = 7 }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }
    public class Texture2D : Texture
    {
        Color[] m_Pixels;
        public Texture2D(int w, int h) { width = w; height = h; m_Pixels = new Color[Math.Max(1, w * h)]; }
        public Texture2D(int w, int h, TextureFormat f, bool mip) : this(w, h) { }
        internal Texture2D() : this(1, 1) { }
        public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = c; }
        public Color GetPixel(int x, int y) { return x >= 0 && y >= 0 && x < width && y < height ? m_Pixels[y * width + x] : Color.clear; }
        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
        public void SetPixels(Color[] c) { m_Pixels = (Color[])c.Clone(); }
        public void Apply() { }
        public void ReadPixels(Rect r, int x, int y) { }
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        public byte[] EncodeToPNG() { return new byte[0]; }
    }
    public class RenderTexture : Texture
    {
        public RenderTexture(int w, int h, int depth) { width = w; height = h; }
        public RenderTexture(int w, int h, int depth, RenderTextureFormat f) : this(w, h, depth) { }
        public static RenderTexture active { get; set; }
        public static RenderTexture GetTemporary(int w, int h, int depth = 0) { return new RenderTexture(w, h, depth); }
        public static void ReleaseTemporary(RenderTexture t) { }
        public void Release() { }
        public bool Create() { return true; }
    }
    public static class Graphics { public static void Blit(Texture src, RenderTexture dest) { } public static void Blit(Texture src, RenderTexture dest, Material m) { } }
    public class Sprite : Object
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Texture2D texture { get; set; }
        public Bounds bounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) { return new Sprite { texture = t, rect = r }; }
    }
    public class Font : Object { }
    public class Mesh : Object { public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one); }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Material(Shader s) { shader = s; }
        public Material(Material m) { shader = m.shader; m_Props = new Dictionary<string, object>(m.m_Props); name = m.name; }
        internal Material() { }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public void SetColor(string n, Color c) { m_Props[n] = c; }
        public Color GetColor(string n) { return m_Props.TryGetValue(n, out var v) ? (Color)v : Color.white; }
        public void SetFloat(string n, float f) { m_Props[n] = f; }
        public float GetFloat(string n) { return m_Props.TryGetValue(n, out var v) ? (float)v : 0f; }
        public void SetInt(string n, int i) { m_Props[n] = (float)i; }
        public void SetVector(string n, Vector4 v) { m_Props[n] = v; }
        public void SetTexture(string n, Texture t) { m_Props[n] = t; }
        public Texture GetTexture(string n) { return m_Props.TryGetValue(n, out var v) ? (Texture)v : null; }
        public void SetTextureOffset(string n, Vector2 o) { if (n == "_MainTex") mainTextureOffset = o; }
        public Vector2 GetTextureOffset(string n) { return mainTextureOffset; }
        public void SetTextureScale(string n, Vector2 s) { if (n == "_MainTex") mainTextureScale = s; }
        public bool HasProperty(string n) { return true; }
        public void EnableKeyword(string k) { }
        public void DisableKeyword(string k) { }
    }

    public class Renderer : Component
    {
        Material[] m_Shared = { new Material() };
        bool m_Instanced;
        public bool enabled { get; set; } = true;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool receiveShadows { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public Material sharedMaterial { get { return m_Shared.Length > 0 ? m_Shared[0] : null; } set { m_Shared = new[] { value }; m_Instanced = false; } }
        public Material[] sharedMaterials { get { return m_Shared; } set { m_Shared = value; m_Instanced = false; } }
        public Material material
        {
            get { Instance(); return m_Shared.Length > 0 ? m_Shared[0] : null; }
            set { m_Shared = new[] { value }; m_Instanced = true; }
        }
        public Material[] materials { get { Instance(); return m_Shared; } set { m_Shared = value; m_Instanced = true; } }
        void Instance()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            m_Shared = m_Shared.Select(m => m == null ? null : new Material(m)).ToArray();
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }
    public class LineRenderer : Renderer
    {
        Vector3[] m_Points = new Vector3[2];
        public int positionCount { get { return m_Points.Length; } set { Array.Resize(ref m_Points, value); } }
        public int numPositions { get { return positionCount; } set { positionCount = value; } }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public void SetVertexCount(int n) { positionCount = n; }
        public void SetPosition(int i, Vector3 p) { m_Points[i] = p; }
        public Vector3 GetPosition(int i) { return m_Points[i]; }
        public void SetWidth(float a, float b) { startWidth = a; endWidth = b; }
        public void SetColors(Color a, Color b) { startColor = a; endColor = b; }
    }
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public void Clear() { }
    }
    public class ParticleSystemRenderer : Renderer { public float lengthScale { get; set; } = 2f; public float velocityScale { get; set; } }
    public class MeshFilter : Component { public Mesh mesh { get; set; } = new Mesh(); public Mesh sharedMesh { get { return mesh; } set { mesh = value; } } }
    public class Skybox : Behaviour { public Material material { get; set; } }
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
    }
    public class LensFlare : Behaviour { public float brightness { get; set; } }
    public class Projector : Behaviour { public Material material { get; set; } }
    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public bool allowHDR { get; set; }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
        public void Render() { }

        Vector3 ViewDir(float vx, float vy)
        {
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((vx * 2f - 1f) * t * aspect, (vy * 2f - 1f) * t, 1f);
        }
        public Ray ViewportPointToRay(Vector3 v)
        {
            if (orthographic) return new Ray(transform.TransformPoint(new Vector3((v.x * 2f - 1f) * orthographicSize * aspect, (v.y * 2f - 1f) * orthographicSize, 0)), transform.forward);
            return new Ray(transform.position, transform.rotation * ViewDir(v.x, v.y));
        }
        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0)); }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            if (orthographic) return transform.position + transform.rotation * new Vector3((v.x * 2f - 1f) * orthographicSize * aspect, (v.y * 2f - 1f) * orthographicSize, v.z);
            return transform.position + transform.rotation * (ViewDir(v.x, v.y) * v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z)); }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            if (orthographic) return new Vector3((l.x / (orthographicSize * aspect) + 1f) / 2f, (l.y / orthographicSize + 1f) / 2f, l.z);
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), z = Mathf.Abs(l.z) < 1E-6f ? 1E-6f : l.z;
            return new Vector3((l.x / (z * t * aspect) + 1f) / 2f, (l.y / (z * t) + 1f) / 2f, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w) { Vector3 v = WorldToViewportPoint(w); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public float frameRate { get; set; } = 30f;
    }

    public class AnimationState
    {
        internal Animation m_Owner;
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float weight { get; set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }
        public float length { get { return clip != null ? clip.length : 1f; } }
        public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
        public float normalizedSpeed { get { return speed / length; } set { speed = value * length; } }
    }

    public class Animation : Behaviour, IEnumerable, IEngineTick
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        bool m_AutoPlayed;

        public AnimationState this[string name] { get { return State(name); } }
        AnimationState State(string name)
        {
            var s = m_States.FirstOrDefault(x => x.name == name);
            if (s == null && name != null)
            {
                s = new AnimationState { m_Owner = this, name = name, clip = new AnimationClip { name = name }, wrapMode = wrapMode };
                m_States.Add(s);
            }
            return s;
        }
        public void AddClip(AnimationClip c, string name) { var s = State(name); s.clip = c; if (c != null && c.wrapMode != WrapMode.Default) s.wrapMode = c.wrapMode; }
        public void RemoveClip(string name) { m_States.RemoveAll(s => s.name == name); }
        public AnimationClip GetClip(string name) { return m_States.FirstOrDefault(s => s.name == name)?.clip; }
        public int GetClipCount() { return m_States.Count; }
        public bool isPlaying { get { return m_States.Any(s => s.enabled); } }
        public bool IsPlaying(string name) { var s = m_States.FirstOrDefault(x => x.name == name); return s != null && s.enabled; }
        public bool Play() { return Play(clip != null ? clip.name : m_States.FirstOrDefault()?.name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
        public bool Play(string name, PlayMode mode)
        {
            if (name == null) return false;
            var st = State(name);
            foreach (var s in m_States) if (s != st) s.enabled = false;
            st.enabled = true; st.time = 0; st.weight = 1;
            return true;
        }
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fade) { Play(name); }
        public void CrossFade(string name, float fade, PlayMode mode) { Play(name); }
        public AnimationState CrossFadeQueued(string name, float fade = 0.3f, QueueMode q = QueueMode.CompleteOthers) { Play(name); return State(name); }
        public AnimationState PlayQueued(string name, QueueMode q = QueueMode.CompleteOthers) { Play(name); return State(name); }
        public void Blend(string name, float weight = 1f, float fade = 0.3f) { State(name).enabled = true; }
        public void Stop() { foreach (var s in m_States) { s.enabled = false; s.time = 0; } }
        public void Stop(string name) { var s = m_States.FirstOrDefault(x => x.name == name); if (s != null) { s.enabled = false; s.time = 0; } }
        public void Rewind() { foreach (var s in m_States) s.time = 0; }
        public void Rewind(string name) { State(name).time = 0; }
        public void Sample() { }
        public IEnumerator GetEnumerator() { return m_States.ToList().GetEnumerator(); }
        void IEngineTick.Tick(float dt)
        {
            if (!enabled) return;
            if (!m_AutoPlayed) { m_AutoPlayed = true; if (playAutomatically && clip != null && !isPlaying) Play(clip.name); }
            foreach (var s in m_States.Where(x => x.enabled))
            {
                s.time += dt * s.speed;
                WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                if (s.time >= s.length && w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever) { s.enabled = false; s.time = 0; }
            }
        }
    }

    public class RuntimeAnimatorController : Object { }
    public struct AnimatorStateInfo
    {
        internal string m_Name; internal float m_Time;
        public bool IsName(string n) { return m_Name == n || (m_Name != null && m_Name.EndsWith("." + n)); }
        public float normalizedTime { get { return m_Time; } }
        public float length { get { return 1f; } }
        public int shortNameHash { get { return m_Name == null ? 0 : m_Name.GetHashCode(); } }
    }
    public class Animator : Behaviour, IEngineTick
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        string m_State; float m_Time;
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public void SetBool(string n, bool v) { m_Params[n] = v; }
        public bool GetBool(string n) { return m_Params.TryGetValue(n, out var v) && (bool)v; }
        public void SetFloat(string n, float v) { m_Params[n] = v; }
        public void SetFloat(string n, float v, float damp, float dt) { m_Params[n] = v; }
        public float GetFloat(string n) { return m_Params.TryGetValue(n, out var v) ? (float)v : 0f; }
        public void SetInteger(string n, int v) { m_Params[n] = v; }
        public int GetInteger(string n) { return m_Params.TryGetValue(n, out var v) ? (int)v : 0; }
        public void SetTrigger(string n) { m_Params[n] = true; }
        public void ResetTrigger(string n) { m_Params.Remove(n); }
        public void Play(string state, int layer = -1, float normalizedTime = 0f) { m_State = state; m_Time = normalizedTime; }
        public void CrossFade(string state, float d, int layer = -1) { Play(state); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { m_Name = m_State, m_Time = m_Time }; }
        void IEngineTick.Tick(float dt) { if (enabled) m_Time += dt * speed; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int frequency { get { return 44100; } }
        public int samples { get { return (int)(length * 44100); } }
        public int channels { get { return 2; } }
    }
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
    public class AudioSource : Behaviour, IEngineTick
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float time { get; set; }
        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        /// <summary>The clip last played, for the player's inspection.</summary>
        public AudioClip lastPlayed { get; private set; }
        bool m_Playing, m_Paused, m_AutoPlayed; float m_OneShotLeft;
        public void Play() { if (clip == null) return; m_Playing = true; m_Paused = false; time = 0; lastPlayed = clip; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float d) { Play(); }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float vol) { if (c != null) { lastPlayed = c; m_OneShotLeft = Mathf.Max(m_OneShotLeft, c.length); } }
        public void Stop() { m_Playing = false; m_Paused = false; time = 0; }
        public void Pause() { m_Paused = true; }
        public void UnPause() { m_Paused = false; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p, float vol = 1f) { }
        void IEngineTick.Tick(float dt)
        {
            if (!enabled) return;
            if (!m_AutoPlayed) { m_AutoPlayed = true; if (playOnAwake && clip != null) Play(); }
            if (m_OneShotLeft > 0) m_OneShotLeft -= dt;
            if (!m_Playing || m_Paused) return;
            time += dt * pitch;
            if (clip != null && time >= clip.length) { if (loop) time = 0; else Stop(); }
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }
    /// <summary>The phone's camera: the WEBCAM_DEVICES setting gives how many it has (1 unless set).</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices
        {
            get
            {
                int n = int.TryParse(Environment.GetEnvironmentVariable("WEBCAM_DEVICES"), out int v) ? v : 1;
                return Enumerable.Range(0, Math.Max(0, n)).Select(i => new WebCamDevice { name = "Camera " + i, isFrontFacing = i == 1 }).ToArray();
            }
        }
        public WebCamTexture() { }
        public WebCamTexture(string device) { deviceName = device; }
        public WebCamTexture(string device, int w, int h) : this(device) { requestedWidth = w; requestedHeight = h; }
        public WebCamTexture(string device, int w, int h, int fps) : this(device, w, h) { requestedFPS = fps; }
        public string deviceName { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public float requestedFPS { get; set; }
        public bool isPlaying { get; private set; }
        public bool didUpdateThisFrame { get { return isPlaying; } }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }
}
