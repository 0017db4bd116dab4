/*
 * Wraps an Animator to play states by name while remembering the last requested name. It can lock
 * out further requests until handleFinished is called. It also holds at most one queued animation,
 * which handleFinished starts.
 */
using UnityEngine;
using UnityEngine.Events;

public class cUnityAnimationHelper
{
    public Animator mAnimator;

    /// <summary>
    /// Only play changes this, so it holds the last requested name rather than what the Animator
    /// reports.
    /// </summary>
    string mCurrentlyPlayingAnimation = "";

    private bool mDoNotInteruptUntilFinished = false;

    string mQueuedAnimationName = "";
    int mQueuedLayer = -1;

    public cUnityAnimationHelper(Animator animatorIn)
    {
        mAnimator = animatorIn;
    }

    public bool isPlaying()
    {
        return true;
    }


    private float mPause_PreviousSpeed = 1.0f;
    public void setSpeed(float speedIn)
    {
        mAnimator.speed = speedIn;
    }

    public void setPaused(bool valIn)
    {
        if (valIn == true)
        {
            // Skipping a zero speed stops a second pause from overwriting the saved speed: 1.5 is
            // saved, a second pause keeps 1.5, and unpausing restores 1.5.
            if (mAnimator.speed != 0.0f)
                mPause_PreviousSpeed = mAnimator.speed;
            mAnimator.speed = 0.0f;

            mAnimator.enabled = false;
        }
        else
        {
            mAnimator.speed = mPause_PreviousSpeed;
            mAnimator.enabled = true;
        }

    }

    public void handleFinished()
    {
        // Cleared first; otherwise the play call inside playQueued would return at the lock check.
        mDoNotInteruptUntilFinished = false;
        playQueued();

        mQueuedAnimationName = "";
        mQueuedLayer = -1;
    }
    public void play(string animNameIn, bool dontPlayIfAlreadyPlaying = true, bool cantBeInterupted = false, int layerIn = -1, bool forceReplay = false, bool skipToEnd = false)
    {

        if (dontPlayIfAlreadyPlaying && mCurrentlyPlayingAnimation == animNameIn)
            return;

        if (mDoNotInteruptUntilFinished == true)
            return;



        mDoNotInteruptUntilFinished = cantBeInterupted;
        mCurrentlyPlayingAnimation = animNameIn;

        // Hash 0 sets the current state's normalized time, to 0, or to 1 when skipToEnd is set,
        // before the named state is played.
        if (forceReplay)
            mAnimator.Play(0, layerIn, skipToEnd == true ? 1.0f : 0.0f);

        mAnimator.Play(animNameIn, layerIn);
    }
    public void playQueued()
    {
        if (mQueuedAnimationName != "")
        {
            play(mQueuedAnimationName, false, false, mQueuedLayer);
        }

        mQueuedAnimationName = "";
    }
    public void queue(string animationIn, int layer = -1)
    {
        mQueuedAnimationName = animationIn;
        // There is a single slot, so a later queue call replaces any earlier one.
        mQueuedLayer = layer;
    }

    public void clearQueue()
    {
        mQueuedAnimationName = "";
    }
}
