// Stand-in for the Unity engine's ParticleSystem (it keeps its values and whether it plays) and
// the KeyCode list. Plain C# for this project.

namespace UnityEngine
{
    public class ParticleSystem : Component, IEngineTick
    {
        public struct EmissionModule { }
        public EmissionModule emission { get { return new EmissionModule(); } }
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float startSize { get; set; } = 1f;
        public float startLifetime { get; set; } = 5f;
        public float playbackSpeed { get; set; } = 1f;
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        bool m_AutoPlayed;

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            isPlaying = true; time = 0; m_AutoPlayed = true;
            if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>(true)) if (c != this) c.Play(false);
        }
        void IEngineTick.Tick(float dt)
        {
            // Play on awake starts at this object's first engine tick here. Unity starts it when
            // the object wakes.
            if (!m_AutoPlayed) { m_AutoPlayed = true; if (playOnAwake) Play(false); }
            if (!isPlaying) return;
            time += dt * playbackSpeed;
            if (!loop && time >= duration + startLifetime) isPlaying = false;
        }
    }

    public enum KeyCode
    {
        Escape = 27, J = 106, L = 108, R = 114, X = 120, Z = 122, F1 = 282, F2, F3, F4, F5, Mouse0 = 323
    }
}
