// Stand-in for DOTween (DG.Tweening), written for this project: tweens and sequences that run over
// the stand-in engine's frame loop (Engine.FrameHook, once a frame after Update), ease their values
// (OutQuad unless set, as DOTween's default) and call their callbacks. A tween plays as soon as it
// is made, is killed when complete unless SetAutoKill(false), and stops when its target is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        static DOTween()
        {
            Engine.FrameHook += Update;
            Engine.ResetHook += () => { s_Tweens.Clear(); Engine.FrameHook -= Update; Engine.FrameHook += Update; };
        }

        public static Sequence Sequence() { return Register(new Sequence()); }

        internal static T Register<T>(T t) where T : Tween { s_Tweens.Add(t); return t; }
        internal static void Adopt(Tween t) { s_Tweens.Remove(t); }

        internal static Tweener To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            var tw = new Tweener { m_Target = target, m_Duration = Math.Max(0f, duration) };
            T start = default(T);
            tw.m_Capture = () => start = get();
            tw.m_Set = p => set(lerp(start, end, p));
            return Register(tw);
        }

        static void Update(float dt)
        {
            foreach (var t in s_Tweens.ToArray())
                if (t.m_Owner == null) t.Update(t.m_Unscaled ? Time.unscaledDeltaTime : dt);
            s_Tweens.RemoveAll(t => t.m_Killed || t.m_Owner != null);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                default: return t * (2f - t);
            }
        }
    }

    public abstract class Tween
    {
        internal float m_Duration, m_Elapsed, m_At;
        internal bool m_Playing = true, m_Complete, m_Killed, m_AutoKill = true, m_Unscaled;
        internal Sequence m_Owner;
        internal TweenCallback m_OnComplete;

        internal void Update(float dt)
        {
            if (!m_Playing || m_Complete || m_Killed) return;
            Goto(m_Elapsed + dt);
            if (m_Complete && m_AutoKill) m_Killed = true;
        }

        // Moves the tween to a time, applies its values and calls OnComplete on reaching the end.
        internal void Goto(float time)
        {
            m_Elapsed = Math.Min(time, m_Duration);
            if (!Apply()) { m_Killed = true; return; }
            if (m_Elapsed >= m_Duration)
            {
                m_Complete = true;
                if (m_OnComplete != null) Run(m_OnComplete);
            }
        }

        internal abstract bool Apply();
        internal virtual void Rewind() { m_Elapsed = 0; m_Complete = false; }

        static void Run(TweenCallback c) { try { c(); } catch (Exception e) { Debug.LogException(e); } }
    }

    public class Tweener : Tween
    {
        internal UnityEngine.Object m_Target;
        internal Ease m_Ease = Ease.OutQuad;
        internal Action m_Capture;
        internal Action<float> m_Set;
        bool m_Started;

        internal override bool Apply()
        {
            if (m_Target == null) return false;
            if (!m_Started) { m_Started = true; m_Capture(); }
            m_Set(m_Duration > 0 ? DOTween.Evaluate(m_Ease, m_Elapsed / m_Duration) : 1f);
            return true;
        }
    }

    /// <summary>A timeline of tweens and intervals, played linearly; nested tweens are driven by it.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> m_Items = new List<Tween>();
        float m_LastAt;

        internal Sequence() { }

        public Sequence Append(Tween t) { return Insert(m_Duration, t); }
        public Sequence Join(Tween t) { return Insert(m_LastAt, t); }
        public Sequence AppendInterval(float interval) { m_LastAt = m_Duration; m_Duration += interval; return this; }

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || t.m_Owner != null || t == this) return this;
            DOTween.Adopt(t);
            t.m_Owner = this;
            t.m_At = m_LastAt = atPosition;
            m_Duration = Math.Max(m_Duration, atPosition + t.m_Duration);
            m_Items.Add(t);
            return this;
        }

        internal override bool Apply()
        {
            foreach (var t in m_Items)
                if (!t.m_Killed && !t.m_Complete && m_Elapsed >= t.m_At) t.Goto(m_Elapsed - t.m_At);
            return true;
        }

        internal override void Rewind()
        {
            base.Rewind();
            foreach (var t in m_Items) t.Rewind();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t is Tweener tw) tw.m_Ease = ease; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.m_AutoKill = autoKillOnCompletion; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.m_Unscaled = isIndependentUpdate; return t; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.m_Playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.m_Playing = false; return t; }
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.m_Killed) return;
            if (complete && !t.m_Complete) t.Goto(t.m_Duration);
            t.m_Killed = true;
        }
        public static void Restart(this Tween t)
        {
            if (t.m_Killed || t.m_Owner != null) return;
            t.Rewind();
            t.m_Playing = true;
        }
    }
}
