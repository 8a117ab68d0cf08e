// Stands in for DOTween's Tween, Tweener and Sequence (DG.Tweening): timed value changes and their timelines.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public abstract partial class Tween
    {
        internal float duration;
        internal float position;
        internal bool playing = true;
        internal bool completed;
        internal bool killed;
        internal bool nested;
        internal bool autoKill = true;
        internal bool relative;
        internal bool independent = DOTween.defaultTimeScaleIndependent;
        internal Ease ease = DOTween.defaultEaseType;
        internal TweenCallback onComplete;

        // Moves the tween to a time in [0, duration] and fires its completion once the end is reached.
        internal void Advance(float pos)
        {
            if (killed || completed) return;
            position = Math.Min(Math.Max(pos, 0f), duration);
            Goto(position);
            if (position >= duration)
            {
                completed = true;
                onComplete?.Invoke();
            }
        }

        internal abstract void Goto(float pos);
        internal abstract void Rewind();

        public void PlayForward() { if (!killed) playing = true; }
        public void Play() { PlayForward(); }

        public void Restart()
        {
            if (killed) return;
            Rewind();
            playing = true;
            if (!nested) DOTween.Add(this);
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Tweener, Action<float>> startup;
        Action<float> apply;

        internal Tweener(float duration, Func<Tweener, Action<float>> startup)
        {
            this.duration = Math.Max(duration, 0f);
            this.startup = startup;
        }

        // Start values are read when the tween is first reached, as the library does.
        internal override void Goto(float pos)
        {
            if (apply == null) apply = startup(this);
            apply(duration > 0f ? EaseMath.Evaluate(ease, pos / duration) : 1f);
        }

        internal override void Rewind()
        {
            if (apply != null) apply(0f);
            position = 0f;
            completed = false;
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        readonly List<Item> items = new List<Item>();
        float lastInsertTime;

        internal Sequence() { ease = Ease.Linear; }

        Sequence Add(float at, Tween t, TweenCallback cb)
        {
            if (t != null)
            {
                t.nested = true;
                DOTween.Remove(t);
                duration = Math.Max(duration, at + t.duration);
            }
            else duration = Math.Max(duration, at);
            // Kept sorted by time; items at the same time keep the order they were added in.
            int i = items.Count;
            while (i > 0 && items[i - 1].at > at) i--;
            items.Insert(i, new Item { at = at, tween = t, callback = cb });
            lastInsertTime = at;
            return this;
        }

        public Sequence Append(Tween t) { return Add(duration, t, null); }
        public Sequence Join(Tween t) { return Add(lastInsertTime, t, null); }
        public Sequence Insert(float atPosition, Tween t) { return Add(atPosition, t, null); }
        public Sequence AppendCallback(TweenCallback callback) { return Add(duration, null, callback); }
        public Sequence InsertCallback(float atPosition, TweenCallback callback) { return Add(atPosition, null, callback); }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }

        public Sequence PrependInterval(float interval)
        {
            foreach (var item in items) item.at += interval;
            duration += interval;
            lastInsertTime += interval;
            return this;
        }

        internal override void Goto(float pos)
        {
            foreach (var item in items.ToArray())
            {
                if (item.at > pos) break;
                if (item.callback != null)
                {
                    if (!item.fired) { item.fired = true; item.callback(); }
                }
                else item.tween.Advance(Math.Min(pos - item.at, item.tween.duration));
            }
        }

        internal override void Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].fired = false;
                items[i].tween?.Rewind();
            }
            position = 0f;
            completed = false;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
