// Stand-in for UnityEngine audio (Unity engine): AudioClip, AudioSource and UnityEngine.Audio's AudioMixer,
// AudioMixerSnapshot, AudioMixerGroup. No sound is made; a mixer remembers the snapshot it last went to.
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool playOnAwake = true;
        public AudioMixerGroup outputAudioMixerGroup;

        public void PlayOneShot(AudioClip clip) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }

        public void TransitionTo(float timeToReach)
        {
            if (audioMixer != null) audioMixer.activeSnapshot = this;
        }
    }

    /// <summary>A mixer asset; any snapshot or group name asked for exists.</summary>
    public class AudioMixer : Object
    {
        /// <summary>The snapshot last transitioned to (host/test view).</summary>
        public AudioMixerSnapshot activeSnapshot { get; internal set; }

        public AudioMixerSnapshot FindSnapshot(string name) => new AudioMixerSnapshot { name = name, audioMixer = this };

        public AudioMixerGroup[] FindMatchingGroups(string subPath) => new[] { new AudioMixerGroup { name = subPath } };
    }
}
