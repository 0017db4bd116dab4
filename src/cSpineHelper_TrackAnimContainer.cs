/*
 * Names an animation, track and loop flag to play on a cSpineHelper. A container can link to
 * another, so play and stopTracks also run on the linked one and several tracks start or stop
 * together.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class cSpineHelper_TrackAnimContainer
{
    public string mAnimName;
    public int mTrackIndex;
    public bool mLooped;

    /// <summary>
    /// play and stopTracks recurse into this link, so the chain must end in null.
    /// </summary>
    public cSpineHelper_TrackAnimContainer mLinkedSpineHelper;
    public
    cSpineHelper_TrackAnimContainer(string animNameIn, bool looped = true, int trackIndexIn = 0)
    {

        mAnimName = animNameIn;
        mTrackIndex = trackIndexIn;
        mLooped = looped;
    }

    public
    void play(cSpineHelper s)
    {
        s.play(mAnimName, mLooped, mTrackIndex);

        if (mLinkedSpineHelper != null)
        {
            mLinkedSpineHelper.play(s);
        }
    }
    public
    void stopTracks(cSpineHelper s)
    {
        // Clears only this container's own track, then passes the call along the chain.
        s.clearTrack(mTrackIndex);

        if (mLinkedSpineHelper != null)
        {
            mLinkedSpineHelper.stopTracks(s);
        }
    }

}
