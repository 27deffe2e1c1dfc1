// Stand-in for DOTween (DG.Tweening), written for this project: tweens and sequences that run over
// the stand-in engine's frame loop (Engine.FrameHook, once a frame after Update), ease their values
// (OutQuad, DOTween's default) and call their callbacks. A tween plays as soon as it is made, is
// killed when complete, and stops when its target is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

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
                if (t.m_Owner == null) t.Update(dt);
            s_Tweens.RemoveAll(t => t.m_Killed || t.m_Owner != null);
        }
    }

    public abstract class Tween
    {
        internal float m_Duration, m_Elapsed, m_At;
        internal bool m_Complete, m_Killed;
        internal Sequence m_Owner;
        internal TweenCallback m_OnComplete;

        internal void Update(float dt)
        {
            if (m_Complete || m_Killed) return;
            Goto(m_Elapsed + dt);
            if (m_Complete) m_Killed = true;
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

        static void Run(TweenCallback c) { try { c(); } catch (Exception e) { Debug.LogException(e); } }
    }

    public class Tweener : Tween
    {
        internal UnityEngine.Object m_Target;
        internal Action m_Capture;
        internal Action<float> m_Set;
        bool m_Started;

        internal override bool Apply()
        {
            if (m_Target == null) return false;
            if (!m_Started) { m_Started = true; m_Capture(); }
            float p = m_Duration > 0 ? m_Elapsed / m_Duration : 1f;
            m_Set(p * (2f - p));
            return true;
        }
    }

    /// <summary>A timeline of tweens and intervals, played linearly; nested tweens are driven by it.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> m_Items = new List<Tween>();

        internal Sequence() { }

        public Sequence Append(Tween t) { return Insert(m_Duration, t); }
        public Sequence AppendInterval(float interval) { m_Duration += interval; return this; }

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || t.m_Owner != null || t == this) return this;
            DOTween.Adopt(t);
            t.m_Owner = this;
            t.m_At = atPosition;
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
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
    }
}
