// Stand-in for the Spine Unity runtime (namespace Spine.Unity): the SkeletonAnimation / SkeletonGraphic
// components. No exported skeleton data is here, so they make a Skeleton of blank data and its AnimationState
// on Awake (or when first read) and advance the state by Time.deltaTime in their own Update; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    [RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
    public class SkeletonRenderer : MonoBehaviour
    {
        public string initialSkinName = "default";
        public SpriteMaskInteraction maskInteraction = SpriteMaskInteraction.None;

        protected Skeleton mSkeleton;
        public Skeleton skeleton { get { Initialize(false); return mSkeleton; } }

        // Makes the skeleton (and, in subclasses, the animation state); overwrite makes them anew.
        public virtual void Initialize(bool overwrite)
        {
            if (mSkeleton != null && !overwrite) return;
            mSkeleton = new Skeleton(new SkeletonData());
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") mSkeleton.SetSkin(initialSkinName);
        }

        void Awake() { Initialize(false); }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        private Spine.AnimationState mState;
        public Spine.AnimationState AnimationState { get { Initialize(false); return mState; } }

        public override void Initialize(bool overwrite)
        {
            if (mState != null && !overwrite) return;
            base.Initialize(overwrite);
            mState = new Spine.AnimationState(mSkeleton.Data);
        }

        void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        private Skeleton mSkeleton;
        private Spine.AnimationState mState;
        public Skeleton Skeleton { get { Initialize(false); return mSkeleton; } }
        public Spine.AnimationState AnimationState { get { Initialize(false); return mState; } }

        // Makes the skeleton and animation state; overwrite makes them anew.
        public void Initialize(bool overwrite)
        {
            if (mState != null && !overwrite) return;
            mSkeleton = new Skeleton(new SkeletonData());
            mState = new Spine.AnimationState(mSkeleton.Data);
        }

        void Awake() { Initialize(false); }

        void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }
}
