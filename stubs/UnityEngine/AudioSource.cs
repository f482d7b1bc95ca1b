// Stand-in for UnityEngine.AudioSource: nothing sounds; it keeps clip, volume, loop, playOnAwake
// (kept only: nothing plays by itself) and whether it plays. Play restarts the clip; a looping clip
// plays until Stop, another stops after clip.length seconds of game time on an active object.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        bool playing;
        float playedTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying => playing;

        public void Play()
        {
            playing = !(clip is null);
            playedTime = 0f;
        }

        public void Stop()
        {
            playing = false;
        }

        internal override bool Ticks => true;

        internal override void Tick(float deltaTime)
        {
            if (!playing) return;
            if (clip is null)
            {
                playing = false;
                return;
            }
            if (loop) return;
            playedTime += deltaTime;
            if (playedTime >= clip.length) playing = false;
        }

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            var s = (AudioSource)source;
            clip = s.clip;
            volume = s.volume;
            loop = s.loop;
            playOnAwake = s.playOnAwake;
        }
    }
}
