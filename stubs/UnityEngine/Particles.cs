// Stand-in for the Unity engine's ParticleSystem (it keeps its values and whether it plays) and
// the KeyCode list. Plain C# for this project.
using System;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public struct MinMaxCurve
    {
        public float constant, constantMin, constantMax;
        public MinMaxCurve(float c) { constant = constantMin = constantMax = c; }
        public static implicit operator MinMaxCurve(float c) { return new MinMaxCurve(c); }
    }
    public struct MinMaxGradient
    {
        public Color color;
        public MinMaxGradient(Color c) { color = c; }
        public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient(c); }
    }

    public class ParticleSystem : Component, IEngineTick
    {
        public struct MainModule
        {
            readonly ParticleSystem m_S;
            internal MainModule(ParticleSystem s) { m_S = s; }
            public float duration { get { return m_S.duration; } set { m_S.duration = value; } }
            public bool loop { get { return m_S.loop; } set { m_S.loop = value; } }
            public bool playOnAwake { get { return m_S.playOnAwake; } set { m_S.playOnAwake = value; } }
            public MinMaxCurve startSize { get { return m_S.startSize; } set { m_S.startSize = value.constant; } }
            public MinMaxCurve startLifetime { get { return m_S.startLifetime; } set { m_S.startLifetime = value.constant; } }
            public MinMaxCurve startSpeed { get { return m_S.startSpeed; } set { m_S.startSpeed = value.constant; } }
            public MinMaxCurve startDelay { get { return m_S.startDelay; } set { m_S.startDelay = value.constant; } }
            public MinMaxCurve startRotation { get { return m_S.startRotation; } set { m_S.startRotation = value.constant; } }
            public MinMaxGradient startColor { get { return m_S.startColor; } set { m_S.startColor = value.color; } }
            public float simulationSpeed { get { return m_S.playbackSpeed; } set { m_S.playbackSpeed = value; } }
            public float startSizeMultiplier { get { return m_S.startSize; } set { m_S.startSize = value; } }
            public int maxParticles { get { return m_S.maxParticles; } set { m_S.maxParticles = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get; set; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem m_S;
            internal EmissionModule(ParticleSystem s) { m_S = s; }
            public bool enabled { get { return m_S.enableEmission; } set { m_S.enableEmission = value; } }
            public MinMaxCurve rateOverTime { get { return m_S.emissionRate; } set { m_S.emissionRate = value.constant; } }
            public float rateOverTimeMultiplier { get { return m_S.emissionRate; } set { m_S.emissionRate = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float startSize { get; set; } = 1f;
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startDelay { get; set; }
        public float startRotation { get; set; }
        public Color startColor { get; set; } = Color.white;
        public float playbackSpeed { get; set; } = 1f;
        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public int maxParticles { get; set; } = 1000;
        public float time { get; set; }
        public int particleCount { get { return isPlaying ? 1 : 0; } }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isStopped { get { return !isPlaying && !isPaused; } }
        public bool isEmitting { get { return isPlaying; } }
        bool m_AutoPlayed;

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            isPlaying = true; isPaused = false; time = 0; m_AutoPlayed = true;
            if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>(true)) if (c != this) c.Play(false);
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            isPlaying = false; isPaused = false; m_AutoPlayed = true;
            if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>(true)) if (c != this) c.Stop(false);
        }
        public void Stop(bool withChildren, ParticleSystemStopBehavior b) { Stop(withChildren); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { if (isPlaying) { isPlaying = false; isPaused = true; } }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t, bool withChildren = true, bool restart = true) { time = t; }
        public void Emit(int count) { }
        public bool IsAlive() { return isPlaying; }
        public bool IsAlive(bool withChildren) { return isPlaying; }
        void IEngineTick.Tick(float dt)
        {
            if (!m_AutoPlayed) { m_AutoPlayed = true; if (playOnAwake) Play(false); }
            if (!isPlaying) return;
            time += dt * playbackSpeed;
            if (!loop && time >= duration + startLifetime) isPlaying = false;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5
    }
}
