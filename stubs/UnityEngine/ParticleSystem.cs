// Stand-in for UnityEngine.ParticleSystem: nothing is emitted; after Play, isPlaying stays true for
// `duration` seconds of game time (host-set, default 1 s) while its object is active in hierarchy.
// Play on a playing system goes on without restarting; Stop ends it at once. startColor is kept.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool playing;
        float elapsed;

        public float duration { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;

        public bool isPlaying => playing;

        public void Play()
        {
            if (playing) return;
            playing = true;
            elapsed = 0f;
        }

        public void Stop()
        {
            playing = false;
        }

        internal override bool Ticks => true;

        internal override void Tick(float deltaTime)
        {
            if (!playing) return;
            elapsed += deltaTime;
            if (elapsed >= duration) playing = false;
        }

        internal override void CopyFrom(Component source)
        {
            var s = (ParticleSystem)source;
            duration = s.duration;
            startColor = s.startColor;
        }
    }
}
