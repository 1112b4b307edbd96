// Stand-in for the DOTween tween library (DG.Tweening): the tweens and their settings. A tween
// starts on the DOTween update after its creation (so settings chained after OnComplete apply),
// waits its delay once, then plays its loops; callbacks fire when it really ends. A Sequence plays
// its appended tweens one after another; its ease, delay and loops apply to the whole timeline.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object m_Target;
        internal bool m_Active = true;
        internal bool m_Sequenced;
        internal bool m_Started;
        internal float m_Delay;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease;
        internal TweenCallback m_OnComplete;
        internal TweenCallback m_OnStepComplete;
        float m_Time;
        int m_DoneLoops;

        /// <summary>The length of one loop.</summary>
        internal abstract float Duration { get; }
        /// <summary>Takes the start values, on the first update after the delay.</summary>
        protected abstract void OnStartup();
        /// <summary>Puts the tween at a position in one loop.</summary>
        internal abstract void Goto(float position);

        internal bool TargetGone { get { return m_Target is UnityEngine.Object o && o == null; } }

        internal void Startup()
        {
            if (m_Started) return;
            m_Started = true;
            OnStartup();
        }

        void GotoLoop(float position, int loop)
        {
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) position = Duration - position;
            Goto(position);
        }

        /// <summary>One update of a top-level tween.</summary>
        internal void Advance(float dt)
        {
            if (TargetGone) { m_Active = false; return; }
            m_Time += dt;
            float t = m_Time - m_Delay;
            if (t < 0f) return;
            Startup();
            float d = Duration;
            int reached = d > 0f ? (int)Math.Min(t / d, int.MaxValue) : int.MaxValue;
            bool finished = d <= 0f || (m_Loops != -1 && reached >= m_Loops);
            int steps = finished ? Math.Max(m_Loops, 1) - 1 : reached;
            while (m_DoneLoops < steps)
            {
                GotoLoop(d, m_DoneLoops++);
                DOTween.Fire(m_OnStepComplete);
                if (!m_Active) return;
            }
            if (finished) Complete();
            else GotoLoop(t - reached * d, reached);
        }

        /// <summary>Jumps to the end and fires the callbacks; the tween is dead before they run.</summary>
        internal void Complete()
        {
            m_Active = false;
            Startup();
            GotoLoop(Duration, Math.Max(m_Loops, 1) - 1);
            DOTween.Fire(m_OnStepComplete);
            DOTween.Fire(m_OnComplete);
        }

        /// <summary>Puts a tween nested in a Sequence at a time from its start (its loops included).</summary>
        internal void GotoNested(float t)
        {
            Startup();
            float d = Duration;
            int loops = Math.Max(m_Loops, 1);
            int loop = d > 0f ? Math.Min((int)(t / d), loops - 1) : loops - 1;
            GotoLoop(Math.Min(t - loop * d, d), loop);
        }
    }

    /// <summary>A tween of one value: the start function takes the start values and gives the setter of an eased 0..1.</summary>
    public class Tweener : Tween
    {
        readonly float m_Duration;
        readonly Func<Action<float>> m_Startup;
        Action<float> m_Apply;

        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            m_Target = target;
            m_Duration = duration;
            m_Startup = startup;
        }

        internal override float Duration { get { return m_Duration; } }
        protected override void OnStartup() { m_Apply = m_Startup(); }

        internal override void Goto(float position)
        {
            if (TargetGone) return;
            m_Apply(DOTween.Evaluate(m_Ease, m_Duration > 0f ? position / m_Duration : 1f));
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> m_Children = new List<Tween>();

        internal Sequence() { }

        /// <summary>A nested tween's place in the timeline: its delay, then its loops (an infinite one plays once).</summary>
        static float Span(Tween t) { return t.m_Delay + t.Duration * Math.Max(t.m_Loops, 1); }

        internal override float Duration
        {
            get
            {
                float d = 0f;
                foreach (var c in m_Children) d += Span(c);
                return d;
            }
        }

        protected override void OnStartup() { }

        internal override void Goto(float position)
        {
            float d = Duration;
            float at = d > 0f ? DOTween.Evaluate(m_Ease, position / d) * d : 0f;
            // The tweens placed after 'at' go back to their start, the last first; then the ones
            // reached are played up to 'at' in order, so that each starts where the one before ended.
            float start = d;
            for (int i = m_Children.Count - 1; i >= 0; i--)
            {
                var c = m_Children[i];
                start -= Span(c);
                if (c.m_Started && at < start + c.m_Delay) c.GotoNested(0f);
            }
            start = 0f;
            foreach (var c in m_Children)
            {
                if (at >= start + c.m_Delay) c.GotoNested(at - start - c.m_Delay);
                start += Span(c);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>The tween leaves the update list and plays as part of the Sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            t.m_Sequenced = true;
            s.m_Children.Add(t);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnStepComplete = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }

        /// <summary>-1: infinite.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.m_Loops = loops < 0 ? -1 : Math.Max(loops, 1);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_LoopType = loopType;
            return t.SetLoops(loops);
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore(object target, float duration, Func<Action<float>> startup) : base(target, duration, startup) { }
    }
}
