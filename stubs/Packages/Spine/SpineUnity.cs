// Stand-in for spine-unity (namespace Spine.Unity, Esoteric Software): skeleton components that build a Skeleton
// (and an AnimationState for SkeletonGraphic) from their SkeletonDataAsset and keep the skin and animations set.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    /// <summary>Skeleton art: Resources and the host make it as a blank placeholder named after the asset.</summary>
    public class SkeletonDataAsset : ScriptableObject
    {
        [NonSerialized] private SkeletonData skeletonData;

        internal SkeletonData GetSkeletonData() => skeletonData ?? (skeletonData = new SkeletonData(name));
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        [NonSerialized] public Skeleton skeleton;

        /// <summary>Builds the skeleton from skeletonDataAsset (none without one) and applies initialSkinName.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (skeleton != null && !overwrite) return;
            skeleton = null;
            if (skeletonDataAsset == null) return;
            skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData());
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") skeleton.SetSkin(initialSkinName);
        }

        public virtual void Awake() => Initialize(false);

        internal override void OnEngineCloned(Func<UnityEngine.Object, UnityEngine.Object> remap) => skeleton = null;
    }

    public class SkeletonAnimation : SkeletonRenderer { }

    public class SkeletonAnimator : SkeletonRenderer { }

    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] private Skeleton skeleton;
        [NonSerialized] private AnimationState state;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        /// <summary>Builds the skeleton and animation state from skeletonDataAsset (none without one).</summary>
        public void Initialize(bool overwrite)
        {
            if (skeleton != null && !overwrite) return;
            skeleton = null;
            state = null;
            if (skeletonDataAsset == null) return;
            skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData());
            state = new AnimationState();
        }

        internal override void OnEngineCloned(Func<UnityEngine.Object, UnityEngine.Object> remap)
        {
            skeleton = null;
            state = null;
        }
    }

    /// <summary>Follows a bone of a SkeletonGraphic; no bones are modelled, so there is nothing to bind.</summary>
    public class BoneFollowerGraphic : MonoBehaviour
    {
        public void Initialize() { }
    }
}
