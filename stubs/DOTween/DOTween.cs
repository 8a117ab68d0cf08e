// Stands in for DOTween's static entry point (DG.Tweening.DOTween) and its hidden per-frame driver.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public static partial class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static bool defaultTimeScaleIndependent;
        public static bool useSafeMode = true;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;

        static readonly List<Tween> active = new List<Tween>();
        static DOTweenComponent driver;

        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (useSafeMode.HasValue) DOTween.useSafeMode = useSafeMode.Value;
            if (logBehaviour.HasValue) DOTween.logBehaviour = logBehaviour.Value;
            EnsureDriver();
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            Add(s);
            return s;
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new Tweener(duration, t =>
            {
                Color from = getter();
                Color to = endValue;
                return k => setter(new Color(from.r + (to.r - from.r) * k, from.g + (to.g - from.g) * k,
                    from.b + (to.b - from.b) * k, from.a + (to.a - from.a) * k));
            }));
        }

        // A virtual tween: only calls the setter with the value going from startValue to endValue.
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(new Tweener(duration, t => k => setter(startValue + (endValue - startValue) * k)));
        }

        internal static T Add<T>(T t) where T : Tween
        {
            EnsureDriver();
            if (!active.Contains(t)) active.Add(t);
            return t;
        }

        internal static void Remove(Tween t) { active.Remove(t); }

        // The driver lives in the scene (DontDestroyOnLoad); once the engine has destroyed it, the
        // tweens it drove belonged to that run and are dropped with it.
        static void EnsureDriver()
        {
            if (driver != null) return;
            active.Clear();
            var go = new GameObject("[DOTween]");
            driver = go.AddComponent<DOTweenComponent>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }

        internal static void Update()
        {
            foreach (var t in active.ToArray())
            {
                if (t.killed || t.nested) { active.Remove(t); continue; }
                if (!t.playing) continue;
                float dt = t.independent ? Time.unscaledDeltaTime : Time.deltaTime;
                try
                {
                    t.Advance(t.position + dt);
                }
                catch (Exception e)
                {
                    if (!useSafeMode) throw;
                    // Safe mode: a tween whose target or callback fails is killed instead of stopping the loop.
                    Debug.LogWarning("DOTween: tween killed after an error: " + e);
                    t.killed = true;
                }
                if (t.completed && t.autoKill) t.killed = true;
                if (t.killed) active.Remove(t);
            }
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(); }
    }
}
