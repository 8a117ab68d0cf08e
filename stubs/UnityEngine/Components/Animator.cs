// Stands in for the engine's Animator and AnimationCurve: parameter state and curve evaluation, no animation playback.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        readonly HashSet<string> triggers = new HashSet<string>();

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public partial class AnimationCurve
    {
        readonly List<Keyframe> list = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return list.ToArray(); }
            set { list.Clear(); if (value != null) list.AddRange(value); list.Sort((a, b) => a.time.CompareTo(b.time)); }
        }

        public int length { get { return list.Count; } }

        public int AddKey(float time, float value)
        {
            list.Add(new Keyframe(time, value));
            list.Sort((a, b) => a.time.CompareTo(b.time));
            return list.FindIndex(k => k.time == time);
        }

        // Hermite interpolation between the keys around t, clamped to the first and last key.
        public float Evaluate(float t)
        {
            if (list.Count == 0) return 0f;
            if (t <= list[0].time) return list[0].value;
            var last = list[list.Count - 1];
            if (t >= last.time) return last.value;
            int i = 1;
            while (list[i].time < t) i++;
            Keyframe a = list[i - 1], b = list[i];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * a.outTangent * dt
                 + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * b.inTangent * dt;
        }
    }
}
