// Stand-in for the Unity engine's rendering, animation, audio and camera parts: they keep their
// state (what plays, its values) and draw or sound nothing. Art is a blank placeholder; a
// placeholder clip lasts one second. Plain C# for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public class Shader : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored and the stub keeps no size or pixels; Unity allocates a
        /// texture of that size.
        /// </summary>
        public Texture2D(int w, int h) { }
        internal Texture2D() : this(1, 1) { }
    }
    public class RenderTexture : Texture { }
    public static class Graphics { public static void Blit(Texture src, RenderTexture dest, Material m) { } }
    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Material(Shader s) { shader = s; }
        public Material(Material m) { shader = m.shader; m_Props = new Dictionary<string, object>(m.m_Props); name = m.name; }
        internal Material() { }
        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetColor(string n, Color c) { m_Props[n] = c; }
        public Color GetColor(string n) { return m_Props.TryGetValue(n, out var v) ? (Color)v : Color.white; }
        public void SetFloat(string n, float f) { m_Props[n] = f; }
        public void SetTexture(string n, Texture t) { m_Props[n] = t; }
        public Texture GetTexture(string n) { return m_Props.TryGetValue(n, out var v) ? (Texture)v : null; }
    }

    public class Renderer : Component
    {
        Material[] m_Shared = { new Material() };
        bool m_Instanced;
        public bool enabled { get; set; } = true;
        public Material material
        {
            get { Instance(); return m_Shared.Length > 0 ? m_Shared[0] : null; }
            set { m_Shared = new[] { value }; m_Instanced = true; }
        }
        void Instance()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            m_Shared = m_Shared.Select(m => m == null ? null : new Material(m)).ToArray();
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { public float lengthScale { get; set; } = 2f; public float velocityScale { get; set; } }
    public class Skybox : Behaviour { public Material material { get; set; } }
    public class CanvasGroup : Component
    {
        public bool interactable { get; set; } = true;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        /// <summary>
        /// Divides the whole screen size and ignores rect, where Unity uses the camera's own
        /// viewport. Since Rect stores nothing here, every camera gets the screen's aspect.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        Vector3 ViewDir(float vx, float vy)
        {
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((vx * 2f - 1f) * t * aspect, (vy * 2f - 1f) * t, 1f);
        }
        public Ray ViewportPointToRay(Vector3 v)
        {
            if (orthographic) return new Ray(transform.TransformPoint(new Vector3((v.x * 2f - 1f) * orthographicSize * aspect, (v.y * 2f - 1f) * orthographicSize, 0)), transform.forward);
            // The perspective ray starts at the camera position here; Unity starts it on the near
            // clip plane. ScreenPointToRay below divides by the whole screen, where Unity uses the
            // camera's pixel rect.
            return new Ray(transform.position, transform.rotation * ViewDir(v.x, v.y));
        }
        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0)); }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 1f; } }
    }

    public class Animation : Behaviour, IEnumerable, IEngineTick
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        bool m_AutoPlayed;

        public AnimationState this[string name] { get { return State(name); } }
        AnimationState State(string name)
        {
            var s = m_States.FirstOrDefault(x => x.name == name);
            if (s == null && name != null)
            {
                s = new AnimationState { name = name, clip = new AnimationClip { name = name }, wrapMode = wrapMode };
                m_States.Add(s);
            }
            return s;
        }
        public void AddClip(AnimationClip c, string name) { var s = State(name); s.clip = c; if (c != null && c.wrapMode != WrapMode.Default) s.wrapMode = c.wrapMode; }
        public bool isPlaying { get { return m_States.Any(s => s.enabled); } }
        public bool IsPlaying(string name) { var s = m_States.FirstOrDefault(x => x.name == name); return s != null && s.enabled; }
        /// <summary>
        /// An unknown name creates a state with a fresh placeholder clip and returns true. Unity
        /// returns false and reports that the state could not be found.
        /// </summary>
        public bool Play(string name)
        {
            if (name == null) return false;
            var st = State(name);
            foreach (var s in m_States) if (s != st) s.enabled = false;
            st.enabled = true; st.time = 0;
            return true;
        }
        /// <summary>
        /// Both overloads switch at once and drop the fade time; Unity blends from the playing
        /// states into the named one over the fade length.
        /// </summary>
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fade) { Play(name); }
        public void Stop() { foreach (var s in m_States) { s.enabled = false; s.time = 0; } }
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

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        public void SetBool(string n, bool v) { m_Params[n] = v; }
        public bool GetBool(string n) { return m_Params.TryGetValue(n, out var v) && (bool)v; }
        public void SetFloat(string n, float v) { m_Params[n] = v; }
        public void SetTrigger(string n) { m_Params[n] = true; }
        public void ResetTrigger(string n) { m_Params.Remove(n); }
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }
    public class AudioListener : Behaviour { }
    public class AudioSource : Behaviour, IEngineTick
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        bool m_Playing, m_Paused, m_AutoPlayed;
        public void Play() { if (clip == null) return; m_Playing = true; m_Paused = false; time = 0; }
        /// <summary>
        /// Plays and records nothing, so isPlaying and time stay as they were; Unity plays the clip
        /// once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        public void Stop() { m_Playing = false; m_Paused = false; time = 0; }
        public void Pause() { m_Paused = true; }
        public void UnPause() { m_Paused = false; }
        void IEngineTick.Tick(float dt)
        {
            if (!enabled) return;
            if (!m_AutoPlayed) { m_AutoPlayed = true; if (playOnAwake && clip != null) Play(); }
            if (!m_Playing || m_Paused) return;
            time += dt * pitch;
            if (clip != null && time >= clip.length) { if (loop) time = 0; else Stop(); }
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }
    /// <summary>The phone's camera: the WEBCAM_DEVICES setting gives how many it has (1 unless set).</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices
        {
            get
            {
                int n = int.TryParse(Environment.GetEnvironmentVariable("WEBCAM_DEVICES"), out int v) ? v : 1;
                return Enumerable.Range(0, Math.Max(0, n)).Select(i => new WebCamDevice { name = "Camera " + i }).ToArray();
            }
        }
        public WebCamTexture() { }
        public WebCamTexture(string device) { }
        public WebCamTexture(string device, int w, int h) : this(device) { }
        public WebCamTexture(string device, int w, int h, int fps) : this(device, w, h) { }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
