// Stand-in for the DOTween tween library (DG.Tweening): a small working tween engine driven by the
// engine stand-in's frame time. This file: the DOTween entry points, the update of all live tweens
// (once a frame, after the behaviours' Update, by the scaled delta time), the enums and the eases.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub's Ease lacks DOTween's Quart, Quint, Circ and Flash eases, and any ease without a
    /// case in Evaluate plays linear here.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InExpo, OutExpo, InOutExpo, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear, CatmullRom }
    /// <summary>
    /// DOTween's PathMode also has Ignore, TopDown2D and Sidescroller2D; this stub ignores the mode
    /// it is given anyway.
    /// </summary>
    public enum PathMode { Full3D }
    /// <summary>
    /// DOTween also has RotateMode.WorldAxisAdd, which is missing here.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public delegate void TweenCallback();

    public interface IDOTweenInit { }

    public static class DOTween
    {
        /// <summary>The ease of tweens and Sequences that get no SetEase.</summary>
        public static Ease defaultEaseType = Ease.OutQuad;
        /// <summary>On: an exception in a callback or a setter is logged, not thrown.</summary>
        public static bool useSafeMode = true;

        static readonly List<Tween> s_Tweens = new List<Tween>();

        static DOTween() { FrameDriver.AfterUpdate += () => Update(Time.deltaTime); }

        /// <summary>
        /// This stub reads only useSafeMode and returns null. DOTween also applies
        /// recycleAllByDefault and logBehaviour, and returns an object on which settings such as
        /// SetCapacity can be chained.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (useSafeMode.HasValue) DOTween.useSafeMode = useSafeMode.Value;
            return null;
        }

        public static Sequence Sequence() { return Register(new Sequence()); }

        public static TweenerCore<float, float, Plugins.Options.FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Register(new TweenerCore<float, float, Plugins.Options.FloatOptions>(null, duration, FloatTo(() => getter(), v => setter(v), endValue)));
        }

        /// <summary>The start function of a float tween: from the value at start to endValue.</summary>
        internal static Func<Action<float>> FloatTo(Func<float> get, Action<float> set, float endValue)
        {
            return () =>
            {
                float start = get();
                return e => set(start + (endValue - start) * e);
            };
        }

        internal static T Register<T>(T t) where T : Tween
        {
            t.m_Ease = defaultEaseType;
            s_Tweens.Add(t);
            return t;
        }

        /// <summary>Tweens made during this update (in a callback) start on the next one.</summary>
        static void Update(float dt)
        {
            foreach (var t in s_Tweens.ToArray())
            {
                if (!t.m_Active || t.m_Sequenced) continue;
                try { t.Advance(dt); }
                catch (Exception e) when (useSafeMode)
                {
                    t.m_Active = false;
                    Debug.LogWarning("DOTween: a tween was killed by an error in it: " + e);
                }
            }
            s_Tweens.RemoveAll(t => !t.m_Active || t.m_Sequenced);
        }

        /// <summary>Kills the top-level tweens of a target (or completes them first); Sequences have none.</summary>
        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (var t in s_Tweens.ToArray())
            {
                if (!t.m_Active || t.m_Sequenced || !ReferenceEquals(t.m_Target, target)) continue;
                n++;
                if (complete && t.m_Loops != -1) t.Complete();
                else t.m_Active = false;
            }
            return n;
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) when (useSafeMode) { Debug.LogWarning("DOTween: error in a tween callback: " + e); }
        }

        /// <summary>The standard ease curves, t in 0..1.</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f, c2 = c1 * 1.525f, c3 = c1 + 1f;
            const float e3 = 2f * Mathf.PI / 3f, e45 = 2f * Mathf.PI / 4.5f;
            switch (ease)
            {
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2f);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - Pow(-2f * t + 2f, 2) / 2f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - Pow(1f - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Pow(-2f * t + 2f, 3) / 2f;
                case Ease.InExpo: return t <= 0f ? 0f : Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return t < 0.5f ? Pow(2f, 20f * t - 10f) / 2f : (2f - Pow(2f, -20f * t + 10f)) / 2f;
                case Ease.InElastic:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return -Pow(2f, 10f * t - 10f) * Mathf.Sin((t * 10f - 10.75f) * e3);
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * e3) + 1f;
                case Ease.InOutElastic:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return t < 0.5f
                        ? -(Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * e45)) / 2f
                        : Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * e45) / 2f + 1f;
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1f + c3 * Pow(t - 1f, 3) + c1 * Pow(t - 1f, 2);
                case Ease.InOutBack:
                    return t < 0.5f
                        ? Pow(2f * t, 2) * ((c2 + 1f) * 2f * t - c2) / 2f
                        : (Pow(2f * t - 2f, 2) * ((c2 + 1f) * (t * 2f - 2f) + c2) + 2f) / 2f;
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
                default: return t;
            }
        }

        static float Pow(float x, float y) { return (float)Math.Pow(x, y); }

        static float OutBounce(float t)
        {
            const float n1 = 7.5625f, d1 = 2.75f;
            if (t < 1f / d1) return n1 * t * t;
            if (t < 2f / d1) { t -= 1.5f / d1; return n1 * t * t + 0.75f; }
            if (t < 2.5f / d1) { t -= 2.25f / d1; return n1 * t * t + 0.9375f; }
            t -= 2.625f / d1;
            return n1 * t * t + 0.984375f;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
}
