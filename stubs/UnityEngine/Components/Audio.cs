// Stands in for the engine's AudioSource and AudioClip: playback state and timing only, no sound.
using System;

namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }

        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip(name, frequency > 0 ? (float)lengthSamples / frequency : 0f);
        }
    }

    public partial class AudioSource : Behaviour
    {
        bool playing, paused;
        float startedAt, pausedTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }

        static float Now { get { return Time.realtimeSinceStartup; } }
        float Length { get { return clip != null ? clip.length : 0f; } }
        float Elapsed { get { return paused ? pausedTime : (Now - startedAt) * Math.Abs(pitch); } }

        // A clip that does not loop stops by itself once its length has played.
        public bool isPlaying
        {
            get
            {
                if (!playing || paused || clip == null) return false;
                if (!loop && Elapsed >= Length) playing = false;
                return playing;
            }
        }

        public float time
        {
            get
            {
                if (!playing || clip == null) return 0f;
                float t = Elapsed, len = Length;
                if (len <= 0f) return 0f;
                return loop ? t % len : Math.Min(t, len);
            }
            set
            {
                if (paused) pausedTime = value;
                else startedAt = Now - value / Math.Max(Math.Abs(pitch), 0.0001f);
            }
        }

        public void Play()
        {
            if (paused) { UnPause(); return; }
            playing = true;
            startedAt = Now;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            pausedTime = Elapsed;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startedAt = Now - pausedTime / Math.Max(Math.Abs(pitch), 0.0001f);
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }
    }
}
