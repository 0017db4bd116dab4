/*
 * On Start, plays a configured animation on the assigned entity's Spine helper, on track 2 by
 * default, and skips it when the entity or helper is missing.
 */
using UnityEngine;

public class cSpine_StartupExtraAnim : MonoBehaviour
{
    public cEntity mEntity;

    public string mAnimName="";
    public int mTrackIndex=2;
    public bool mLooped = true;

    public
    void Start()
    {
        if (mEntity != null && mEntity.mSpineHelper != null)
        { 
            mEntity.mSpineHelper.play(mAnimName, mLooped, mTrackIndex);
        }
    }
}
