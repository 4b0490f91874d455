// Stand-in for the legacy UnityEngine.Animation component, UnityEngine.AnimationState and UnityEngine.AnimationClip
// (Unity engine): clip states keep time, speed and normalizedTime and advance while playing; every clip is 1 s long.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object { }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
        public float time;
        public bool enabled;

        // Clips are 1 s long, so the normalized time is the time.
        public float normalizedTime { get => time; set => time = value; }
    }

    public class Animation : Behaviour
    {
        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip;
        private List<AnimationState> states = new List<AnimationState>();

        /// <summary>The state of the clip with this name; a name not yet known gets a state of its own.</summary>
        public AnimationState this[string name] => State(name, true);

        public void AddClip(AnimationClip clip, string newName) => State(newName, true);

        public bool Play()
        {
            if (clip == null) return false;
            return Play(clip.name);
        }

        public bool Play(string animation)
        {
            foreach (var s in states) if (s.name != animation) s.enabled = false;
            var st = State(animation, true);
            st.enabled = true;
            st.time = 0f;
            return true;
        }

        public void Stop(string name)
        {
            var s = State(name, false);
            if (s != null) { s.enabled = false; s.time = 0f; }
        }

        private AnimationState State(string name, bool create)
        {
            foreach (var s in states) if (s.name == name) return s;
            if (!create) return null;
            var st = new AnimationState { name = name };
            states.Add(st);
            return st;
        }

        // Called by Animator.Tick: playing clips advance in scaled time and stop at their end.
        internal static void TickAll(float dt)
        {
            foreach (var a in Object.LiveComponents<Animation>())
            {
                foreach (var s in a.states)
                {
                    if (!s.enabled) continue;
                    s.time += dt * s.speed;
                    if (s.speed >= 0f && s.time >= 1f) { s.enabled = false; s.time = 0f; }
                }
            }
        }
    }
}
