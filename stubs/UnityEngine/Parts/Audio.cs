// Stand-in for UnityEngine audio (Unity engine): AudioClip, AudioSource and UnityEngine.Audio's AudioMixer,
// AudioMixerSnapshot, AudioMixerGroup. No sound is made; sources remember what they were told to play.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public AudioMixerGroup outputAudioMixerGroup;

        /// <summary>The last clip given to PlayOneShot (host/test view).</summary>
        public AudioClip lastOneShot { get; private set; }
        /// <summary>How many one-shots were played (host/test view).</summary>
        public int oneShotCount { get; private set; }

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastOneShot = clip;
            oneShotCount++;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }

        public void TransitionTo(float timeToReach)
        {
            if (audioMixer != null) audioMixer.activeSnapshot = this;
        }
    }

    /// <summary>A mixer asset; snapshots and groups are made on first request by name.</summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();
        private readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();

        /// <summary>The snapshot last transitioned to (host/test view).</summary>
        public AudioMixerSnapshot activeSnapshot { get; internal set; }

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            if (!snapshots.TryGetValue(name, out var s))
                snapshots[name] = s = new AudioMixerSnapshot { name = name, audioMixer = this };
            return s;
        }

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (!groups.TryGetValue(subPath, out var g))
                groups[subPath] = g = new AudioMixerGroup { name = subPath, audioMixer = this };
            return new[] { g };
        }
    }
}
