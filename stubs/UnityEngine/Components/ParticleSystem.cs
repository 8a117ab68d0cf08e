// Stands in for the engine's ParticleSystem: play state only, no particles.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        bool playing, paused;

        public bool isPlaying { get { return playing && !paused; } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !playing; } }

        // Like the engine, Play and Stop reach the particle systems of the children too.
        public void Play(bool withChildren = true)
        {
            foreach (var p in Systems(withChildren)) { p.playing = true; p.paused = false; }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (var p in Systems(withChildren)) { p.playing = false; p.paused = false; }
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
