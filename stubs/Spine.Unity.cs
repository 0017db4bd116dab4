// Stand-in for the Spine Unity runtime (namespace Spine.Unity): SkeletonDataAsset and the SkeletonAnimation /
// SkeletonGraphic components. They make their Skeleton and AnimationState on Awake (or when first read) and
// advance the state by Time.deltaTime in their own Update; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    // Skeleton data asset; holds no exported data here, so its SkeletonData is blank.
    public class SkeletonDataAsset : ScriptableObject
    {
        private SkeletonData mData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (mData == null) mData = new SkeletonData();
            return mData;
        }

        internal static SkeletonData DataOf(SkeletonDataAsset asset)
        {
            return asset != null ? asset.GetSkeletonData(true) : new SkeletonData();
        }
    }

    [RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";
        public SpriteMaskInteraction maskInteraction = SpriteMaskInteraction.None;

        protected Skeleton mSkeleton;
        public Skeleton skeleton { get { Initialize(false); return mSkeleton; } }
        public Skeleton Skeleton { get { return skeleton; } }

        // Makes the skeleton (and, in subclasses, the animation state); overwrite makes them anew.
        public virtual void Initialize(bool overwrite)
        {
            if (mSkeleton != null && !overwrite) return;
            mSkeleton = new Skeleton(SkeletonDataAsset.DataOf(skeletonDataAsset));
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") mSkeleton.SetSkin(initialSkinName);
        }

        protected virtual void Awake() { Initialize(false); }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        private Spine.AnimationState mState;
        public Spine.AnimationState state { get { Initialize(false); return mState; } }
        public Spine.AnimationState AnimationState { get { return state; } }

        public override void Initialize(bool overwrite)
        {
            if (mState != null && !overwrite) return;
            base.Initialize(overwrite);
            mState = new Spine.AnimationState(mSkeleton.Data);
        }

        protected virtual void Update()
        {
            state.Update(Time.deltaTime);
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";

        private Skeleton mSkeleton;
        private Spine.AnimationState mState;
        public Skeleton Skeleton { get { Initialize(false); return mSkeleton; } }
        public Spine.AnimationState AnimationState { get { Initialize(false); return mState; } }

        // Makes the skeleton and animation state; overwrite makes them anew.
        public void Initialize(bool overwrite)
        {
            if (mState != null && !overwrite) return;
            mSkeleton = new Skeleton(SkeletonDataAsset.DataOf(skeletonDataAsset));
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") mSkeleton.SetSkin(initialSkinName);
            mState = new Spine.AnimationState(mSkeleton.Data);
        }

        protected virtual void Awake() { Initialize(false); }

        protected virtual void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }
}
