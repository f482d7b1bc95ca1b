// Stand-in for UnityEngine.Animation (legacy): clips by name, one playing at a time (Play stops the
// others; playing the clip that already plays does not rewind it). A playing clip advances by
// Time.deltaTime each Engine.Step while the component is enabled and its object active in
// hierarchy, samples its curves, and after `length` seconds samples its end and stops.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        sealed class State
        {
            public string name;
            public AnimationClip clip;
        }

        readonly List<State> states = new List<State>();
        State playing;
        float playTime;

        // The default clip, played by Play().
        public AnimationClip clip { get; set; }

        public bool isPlaying => playing != null;

        public bool IsPlaying(string name) => playing != null && playing.name == name;

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new State { name = newName, clip = clip });
        }

        // Plays the default clip (registered under its own name if it was not added).
        public bool Play()
        {
            if (clip is null) return false;
            var state = states.Find(s => ReferenceEquals(s.clip, clip));
            if (state == null)
            {
                AddClip(clip, clip.name);
                state = states[states.Count - 1];
            }
            return Begin(state);
        }

        public bool Play(string animation)
        {
            var state = states.Find(s => s.name == animation);
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found on '" + gameObject.name + "'.");
                return false;
            }
            return Begin(state);
        }

        public void Stop()
        {
            playing = null;
            playTime = 0f;
        }

        bool Begin(State state)
        {
            if (playing != state)
            {
                playing = state;
                playTime = 0f;
            }
            return true;
        }

        internal override bool Ticks => true;

        internal override void Tick(float deltaTime)
        {
            if (playing == null || !enabled) return;
            var current = playing.clip;
            playTime += deltaTime;
            if (playTime < current.length)
            {
                current.Sample(transform, playTime);
                return;
            }
            current.Sample(transform, current.length);
            Stop();
        }

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            var s = (Animation)source;
            clip = s.clip;
            states.Clear();
            foreach (var state in s.states) states.Add(new State { name = state.name, clip = state.clip });
        }
    }
}
