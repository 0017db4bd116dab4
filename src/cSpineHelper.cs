/*
 * Wraps a Spine skeleton driven either by a SkeletonAnimation or by a SkeletonGraphic, and routes
 * each animation call to whichever one was supplied, checking the SkeletonAnimation first. play
 * starts animations per track and tracks the last name requested on each track, a lock flag per
 * track and the highest track used. syncTimeScale_All then multiplies each track's requested
 * speed, which is stored on the track entry, by a global game timer multiplier. Each constructor
 * sets only one of the two component fields, so the fallback branches assume the SkeletonGraphic
 * whenever the SkeletonAnimation is null.
 */
using System;
using UnityEngine;
using Spine;
using Spine.Unity;

public class cSpineHelper
{
    public GameObject mGameObject;
    public SkeletonAnimation mSkeleton_Animation;
    public SkeletonGraphic mSkeleton_Graphic;
    public Spine.Skeleton mSkeleton;
    public MeshRenderer mMeshRenderer;

    /// <summary>
    /// This is one past the highest track index passed to play, and syncTimeScale_All visits only
    /// the tracks below it.
    /// </summary>
    private int mMaxTracksUsed;
    /// <summary>
    /// Holds the last animation name requested on each track; play grows it in steps of five, so a
    /// request on track 6 takes the length from 2 to 7.
    /// </summary>
    public string[] mLastPlayedAnimationArray = new string[2];
    /// <summary>
    /// Starts with a size of 7 and grows inside play when a higher track is used.
    /// </summary>
    public bool[] mTrackEntry_CannotBeInteruptedBool = new bool[7];

    /// <summary>
    /// Transform values are captured at construction, and only the SkeletonAnimation constructor
    /// records the local position.
    /// </summary>
    public Vector2 mOriginalScale;
    public Vector3 mOriginalLocalPosition;

    public cSpineHelper(SkeletonAnimation skeletonIn, Spine.AnimationState.TrackEntryEventDelegate eventHandlerFunctionIn)
    {
        this.mGameObject = skeletonIn.gameObject;
        this.mOriginalScale = this.mGameObject.transform.localScale;
        this.mOriginalLocalPosition = this.mGameObject.transform.localPosition;
        this.mSkeleton_Animation = skeletonIn;
        // Initialization is forced before the skeleton and AnimationState are read on the next
        // lines.
        this.mSkeleton_Animation.Initialize(true);
        this.mSkeleton = this.mSkeleton_Animation.skeleton;
        // A null handler means no event subscription is made.
        if(eventHandlerFunctionIn != null) this.mSkeleton_Animation.AnimationState.Event += eventHandlerFunctionIn;
        this.reset_InteruptTrack_All();
        this.mMeshRenderer = this.mSkeleton_Animation.GetComponent<MeshRenderer>();
    }

    public cSpineHelper(SkeletonGraphic skeletonIn, Spine.AnimationState.TrackEntryEventDelegate eventHandlerFunctionIn)
    {
        this.mGameObject = skeletonIn.gameObject;
        this.mOriginalScale = this.mGameObject.transform.localScale;
        this.mSkeleton_Graphic = skeletonIn;
        this.mSkeleton_Graphic.Initialize(true);
        this.mSkeleton = this.mSkeleton_Graphic.Skeleton;
        if (eventHandlerFunctionIn != null) this.mSkeleton_Graphic.AnimationState.Event += eventHandlerFunctionIn;
        this.reset_InteruptTrack_All();
        this.mMeshRenderer = this.mSkeleton_Graphic.GetComponent<MeshRenderer>();

    }

    private float mPaused_PreviousSpeed = 1f;
    /// <summary>
    /// Holds the last multiplier applied by syncTimeScale_All; it starts at 1 and syncTimeScale
    /// also reads it for single entries.
    /// </summary>
    public float mPreviouslySyncedGameTimerMultValue = 1f;

    public void reset_InteruptTrack(int trackIndexIn)
    {
        // trackIndexIn must be below the lock array's length, which grows only inside play.
        this.mTrackEntry_CannotBeInteruptedBool[trackIndexIn] = false;
    }

    public void reset_InteruptTrack_All()
    {
        for (int i = 0; i < this.mTrackEntry_CannotBeInteruptedBool.Length; i++)
        {
            this.mTrackEntry_CannotBeInteruptedBool[i] = false;
        }
    }

    /// <summary>
    /// Checks if the track in question isn't "playing nothing"
    /// </summary>
    public bool isPlaying(int trackIn)
    {
        // GetCurrent returns null for an idle track, which counts as not playing.
        if (this.mSkeleton_Animation != null) return this.mSkeleton_Animation.AnimationState.GetCurrent(trackIn)?.Animation != null;
        return this.mSkeleton_Graphic.AnimationState.GetCurrent(trackIn)?.Animation != null;
    }

    public void setSkin(ref string skinNameIn) { this.mSkeleton.SetSkin(skinNameIn); }
    public void setSkin(string skinNameIn) { this.mSkeleton.SetSkin(skinNameIn); }

    public void setCurrentSpeed(float speedIn, int trackIn = 0)
    {
        TrackEntry t = this.mSkeleton_Animation != null ? this.mSkeleton_Animation.AnimationState.GetCurrent(trackIn) : this.mSkeleton_Graphic.AnimationState.GetCurrent(trackIn);
        // This writes TimeScale directly and bypasses the requested speed, so the next sync of
        // this track replaces the value.
        if (t != null) t.TimeScale = speedIn;
    }

    public void setPaused(bool valIn) { }

    public float getPercThroughTrackAnim_Slow(int trackIndexIn)
    {
        // Covers both the SkeletonAnimation and SkeletonGraphic cases.
        TrackEntry t = this.mSkeleton_Animation != null ? this.mSkeleton_Animation.AnimationState.GetCurrent(trackIndexIn) : this.mSkeleton_Graphic.AnimationState.GetCurrent(trackIndexIn);
        // An idle track counts as 0 percent.
        if (t == null) return 0;

        // The result is not clamped: on a looping track TrackTime keeps rising, so 3 seconds into
        // a 2-second animation gives 1.5.
        return t.TrackTime / t.Animation.Duration;
    }

    public void syncTimeScale_All(float gameTimerMultIn)
    {
        // When the multiplier has not changed the loop is skipped, so speeds set with
        // setCurrentSpeed last until the multiplier changes or play resyncs the track.
        if (this.mPreviouslySyncedGameTimerMultValue == gameTimerMultIn)
        {
            return;
        }

        this.mPreviouslySyncedGameTimerMultValue = gameTimerMultIn;

        for (int i = 0; i < this.mMaxTracksUsed; i++)
        {
            this.syncTimeScale(this.mSkeleton_Animation != null ? this.mSkeleton_Animation.AnimationState.GetCurrent(i) : this.mSkeleton_Graphic.AnimationState.GetCurrent(i));
        }
    }

    void syncTimeScale(TrackEntry t)
    {
        if (t == null) return;
        // The effective speed is the requested speed times the global multiplier, so a requested
        // 1.5 with a multiplier of 0.5 gives 0.75.
        t.TimeScale = t.m_DAWNENGINE_CurrentRequestedTimeScale * this.mPreviouslySyncedGameTimerMultValue;
    }

    public void setMaskInteraction_None()
    {
        // Mask interaction is set only on a SkeletonAnimation; a SkeletonGraphic is left unchanged
        // by both mask methods.
        if (this.mSkeleton_Animation != null) this.mSkeleton_Animation.maskInteraction = SpriteMaskInteraction.None;
    }

    public void setMaskInteraction_VisibleInsideMask()
    {
        if(this.mSkeleton_Animation != null) this.mSkeleton_Animation.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
    }

    public float getDuration(int trackIn = 0)
    {
        var animation = this.mSkeleton_Animation != null ? this.mSkeleton_Animation.AnimationState.GetCurrent(trackIn) : this.mSkeleton_Graphic.AnimationState.GetCurrent(trackIn);
        // An idle track gives a fallback of 0.1.
        if (animation != null) return animation.Animation.Duration;
        else return 0.1f;
    }

    public float getTimeLeft(int trackIn = 0)
    {
        var animation = this.mSkeleton_Animation != null ? this.mSkeleton_Animation.AnimationState.GetCurrent(trackIn) : this.mSkeleton_Graphic.AnimationState.GetCurrent(trackIn);
        // The remaining time is Duration minus TrackTime, which turns negative on a looping track
        // after its first cycle.
        if (animation != null) return animation.Animation.Duration - animation.TrackTime;
        else return 0.1f;
    }

    public static void staticHelper_PlayAnimation(Transform transformIn, String animNameIn, int trackIn, bool loopIn, bool forceSkipToEnd = false, float mixSpeedMult = 0f)
    {
        SkeletonAnimation skeletonRendererIn = transformIn.GetComponent<SkeletonAnimation>();
        // Objects without a SkeletonAnimation are skipped quietly.
        if (skeletonRendererIn == null) return;

        TrackEntry t = skeletonRendererIn.AnimationState.GetCurrent(trackIn);

        if (skeletonRendererIn != null)
            t = skeletonRendererIn.AnimationState.SetAnimation(trackIn, animNameIn, loopIn);

        // The mix lasts 0.4 seconds scaled by mixSpeedMult. This helper defaults the multiplier to
        // 0, so it snaps with no blend unless a value is passed, while play defaults to 1, which
        // gives 0.4 seconds.
        t.MixDuration = mixSpeedMult * 0.4f;

        if (forceSkipToEnd)
        {
            // Setting TrackTime to the duration jumps straight to the final pose.
            t.TrackTime = t.Animation.Duration;
        }
    }

    public void resetToInitialState(int trackIn, float mixTimeIn = 0f)
    {
        // Mixes the track out to the empty animation over mixTimeIn seconds.
        if(this.mSkeleton_Animation != null) this.mSkeleton_Animation.AnimationState.SetEmptyAnimation(trackIn, mixTimeIn);
        else this.mSkeleton_Graphic.AnimationState.SetEmptyAnimation(trackIn, mixTimeIn);
    }

    /// <summary>
    /// Plays animation and returns total animation time result
    /// </summary>
    public float play(String animNameIn, bool loop = false, int trackIn = 0, bool dontPlayIfAlreadyPlaying = true, bool forceSkipToEnd = false, bool clearQueueNow = true, float speedIn = 1f, bool SETASCANNOTBEINTERUPED = false, float mixSpeedMult = 1f, bool dontPlayIfLastPlayedWasThis = false)
    {

        // The last-name array grows in steps of five until it covers trackIn, while the lock array
        // below grows to exactly trackIn + 1, so track 9 gives it a length of 10.
        while (trackIn >= this.mLastPlayedAnimationArray.Length)
        {
            Array.Resize(ref this.mLastPlayedAnimationArray, this.mLastPlayedAnimationArray.Length + 5);
        }
        if (trackIn >= this.mTrackEntry_CannotBeInteruptedBool.Length) Array.Resize(ref this.mTrackEntry_CannotBeInteruptedBool, trackIn + 1);
        if (trackIn >= this.mMaxTracksUsed) this.mMaxTracksUsed = trackIn + 1;

        if (dontPlayIfLastPlayedWasThis)
        {
            // This check comes before the lock and compares against the last requested name, even
            // if that animation has since ended.
            if (animNameIn == this.mLastPlayedAnimationArray[trackIn])
            {
                return 0;
            }
        }

        // A locked track ignores every request, returning 0, until reset_InteruptTrack or
        // reset_InteruptTrack_All clears it.
        if (this.mTrackEntry_CannotBeInteruptedBool[trackIn]) return 0;

        // The name is recorded once the request passes the lock, so a replay skipped below still
        // counts as the last one played.
        this.mLastPlayedAnimationArray[trackIn] = animNameIn;

        TrackEntry t = this.mSkeleton_Animation != null ? this.mSkeleton_Animation.AnimationState.GetCurrent(trackIn) : this.mSkeleton_Graphic.AnimationState.GetCurrent(trackIn);


        String current = "";
        if (t != null && t.Animation != null) current = t.Animation.Name;

        // When the same animation is already on the track, only its speed is updated, and 0 is
        // returned while it is still running; a completed entry falls through and is started
        // again.
        if (t != null && dontPlayIfAlreadyPlaying && !forceSkipToEnd && (current == animNameIn))
        {
            t.m_DAWNENGINE_CurrentRequestedTimeScale = speedIn;
            this.syncTimeScale(t);
            if (!t.IsComplete)
            {
                return 0;
            }
        }

        if (this.mSkeleton_Animation != null) t = this.mSkeleton_Animation.AnimationState.SetAnimation(trackIn, animNameIn, loop);
        else t = this.mSkeleton_Graphic.AnimationState.SetAnimation(trackIn, animNameIn, loop);

        // The lock stays set until one of the reset methods clears it.
        if (SETASCANNOTBEINTERUPED) this.mTrackEntry_CannotBeInteruptedBool[trackIn] = true;
        t.m_DAWNENGINE_CurrentRequestedTimeScale = speedIn;
        this.syncTimeScale(t);
        t.MixDuration = mixSpeedMult * 0.4f;

        if (forceSkipToEnd)
        {
            t.TrackTime = t.Animation.Duration;
        }

        if (clearQueueNow)
        {
            if (this.mSkeleton_Animation != null) this.mSkeleton_Animation.AnimationState.ClearQueuedTracksForCurrentTrack(trackIn);
            else this.mSkeleton_Graphic.AnimationState.ClearQueuedTracksForCurrentTrack(trackIn);
        }

        // The full duration is returned even when forceSkipToEnd has already jumped to the end.
        return t.Animation.Duration;
    }

    public void queue(String animNameIn, bool loop = true, int trackIn = 0)
    {
        // In Spine, a delay of zero or less is measured from the end of the previous entry, so a
        // delay of -0.1 starts the queued animation slightly earlier.
        if (this.mSkeleton_Animation != null) this.mSkeleton_Animation.AnimationState.AddAnimation(trackIn, animNameIn, loop, 0 - 0.1f);
        else this.mSkeleton_Graphic.AnimationState.AddAnimation(trackIn, animNameIn, loop, 0 - 0.1f);
    }

    public void clearTrack(int indexIn)
    {
        // ClearTrack removes the track's animations without mixing out, which leaves the skeleton
        // in its current pose.
        if (this.mSkeleton_Animation != null) this.mSkeleton_Animation.AnimationState.ClearTrack(indexIn);
        else this.mSkeleton_Graphic.AnimationState.ClearTrack(indexIn);
    }
}
