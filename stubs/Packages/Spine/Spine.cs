// Stand-in for the Spine runtime (namespace Spine, Esoteric Software): skeletons keep the skin and animation names set
// on them. There is no skeleton file, so skeleton data accepts any skin name. Spine.Animation is left out on purpose
// (it would clash with UnityEngine.Animation in files importing both namespaces).
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        public string name;
        private readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>();

        public SkeletonData(string name) { this.name = name; }

        /// <summary>The skin of that name (made on first request: the placeholder data has no skin list).</summary>
        public Skin FindSkin(string skinName)
        {
            if (skinName == null) return null;
            if (!skins.TryGetValue(skinName, out Skin skin)) skins[skinName] = skin = new Skin(skinName);
            return skin;
        }
    }

    public class Skin
    {
        public string Name { get; }
        public Skin(string name) { Name = name; }
        public override string ToString() => Name;
    }

    public class Skeleton
    {
        // Public (internal in spine-csharp) because the game reads skeleton.data.
        public SkeletonData data;
        public Skin Skin { get; private set; }

        public Skeleton(SkeletonData data) { this.data = data; }

        public void SetSkin(string skinName) => SetSkin(data.FindSkin(skinName));

        public void SetSkin(Skin newSkin) => Skin = newSkin;

        /// <summary>No slots are modelled, so the pose holds nothing to reset.</summary>
        public void SetSlotsToSetupPose() { }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; }
        public bool Loop { get; }
        public float Delay { get; }
        /// <summary>The entry queued after this one by AddAnimation.</summary>
        public TrackEntry Next { get; internal set; }
        private readonly string animationName;

        internal TrackEntry(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackIndex = trackIndex;
            this.animationName = animationName;
            Loop = loop;
            Delay = delay;
        }

        /// <summary>The animation name, as in spine-csharp.</summary>
        public override string ToString() => animationName;
    }

    public class AnimationState
    {
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        /// <summary>Replaces the track's current animation and its queue.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            return tracks[trackIndex] = new TrackEntry(trackIndex, animationName, loop, 0f);
        }

        /// <summary>Queues the animation after the last one on the track (or sets it when the track is empty).</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null) return SetAnimation(trackIndex, animationName, loop);
            while (last.Next != null) last = last.Next;
            return last.Next = new TrackEntry(trackIndex, animationName, loop, delay);
        }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        /// <summary>No bones are modelled, so applying poses nothing.</summary>
        public void Apply(Skeleton skeleton) { }
    }
}
