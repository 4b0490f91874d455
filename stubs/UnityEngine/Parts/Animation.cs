// Stand-in for the legacy UnityEngine.Animation component, UnityEngine.AnimationState and UnityEngine.AnimationClip
// (Unity engine): clip states keep time, speed and normalizedTime and advance while playing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        /// <summary>Clip length in seconds (the host may set it; placeholders are 1 s long).</summary>
        public float length = 1f;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public bool enabled;

        public float length => clip != null && clip.length > 0f ? clip.length : 1f;

        public float normalizedTime
        {
            get => time / length;
            set => time = value * length;
        }
    }

    public class Animation : Behaviour
    {
        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip;
        private List<AnimationState> states = new List<AnimationState>();

        /// <summary>The state of the clip with this name; a name not yet known gets a state of its own (1 s long).</summary>
        public AnimationState this[string name] => State(name, true);

        public void AddClip(AnimationClip clip, string newName)
        {
            var s = State(newName, true);
            s.clip = clip;
        }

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

        public void Stop()
        {
            foreach (var s in states) { s.enabled = false; s.time = 0f; }
        }

        public bool isPlaying
        {
            get { foreach (var s in states) if (s.enabled) return true; return false; }
        }

        public bool IsPlaying(string name)
        {
            var s = State(name, false);
            return s != null && s.enabled;
        }

        private AnimationState State(string name, bool create)
        {
            foreach (var s in states) if (s.name == name) return s;
            if (!create) return null;
            var st = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : null };
            states.Add(st);
            return st;
        }

        internal override void OnEngineCloned(Func<Object, Object> remap)
        {
            base.OnEngineCloned(remap);
            var copy = new List<AnimationState>();
            foreach (var s in states)
                copy.Add(new AnimationState { name = s.name, clip = s.clip, speed = s.speed, time = s.time, enabled = s.enabled });
            states = copy;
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
                    if (s.speed >= 0f && s.time >= s.length) { s.enabled = false; s.time = 0f; }
                }
            }
        }
    }
}
