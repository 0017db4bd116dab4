/*
 * Animates an item dropping from one map position to another over 0.3 seconds of game-scaled time.
 * Each per-frame call moves the item toward the target and scales it up from 0 toward 1. When time
 * runs out it snaps to the target at full scale and returns false, so the caller can stop updating
 * it.
 */
using UnityEngine;

public class cMapItem_FallingExtension
{
    public cItem mLinkedItem;//temp..

    public cMapPosition mMapPosition_FallingFrom = new cMapPosition(0, 0);
    public cMapPosition mMapPosition_FallingTo = new cMapPosition(0, 0);
    public cMapPosition mMapPosition_Current = new cMapPosition(0, 0);

    public float mTimeLeft = 1.0f;
    public float mMaxDuration = 1.0f;

    public float mCurrent_YHeightOffset = 0.5f;
    public float mMAX_YHeightOffset = -0.4f;

    public cMapItem_FallingExtension(cItem itemIn, cMapPosition sourcePosIn, cMapPosition targetPosIn)
    {
        mLinkedItem = itemIn;

        mMapPosition_FallingFrom.set(sourcePosIn);
        mMapPosition_FallingTo.set(targetPosIn);
        mMapPosition_Current.set(sourcePosIn);

        // These values replace the field defaults: a 0.3 second fall and a fixed height offset.
        mMaxDuration = 0.3f;
        mTimeLeft = mMaxDuration;

        mMAX_YHeightOffset = -0.2f;
        mCurrent_YHeightOffset = mMAX_YHeightOffset; //non-changing for items..
    }

    //returns false when finished..
    public bool updateManual_ReturnFalseIfNoLongerActive(cMapItem mapItemIn)
    {
        mTimeLeft -= Time.deltaTime * cGameTimer.mTimerMult_Generic;
        if (mTimeLeft <= 0.0f)
        {
            // Snaps exactly onto the target so no leftover fraction remains.
            mMapPosition_Current.mX = mMapPosition_FallingTo.mX;
            mMapPosition_Current.mY = mMapPosition_FallingTo.mY;
            mLinkedItem.mMapPosition.set(mMapPosition_Current);
            mapItemIn.setScale(1.0f);
            mapItemIn.syncPosition();
            return false;
        }

        // Fraction of time left, from 1 at the start down to 0. Example: 0.15 left of 0.3 gives
        // 0.5, so the item is halfway and at half scale.
        float tempF = mTimeLeft / mMaxDuration;
        mMapPosition_Current.mX = mMapPosition_FallingTo.mX + (mMapPosition_FallingFrom.mX - mMapPosition_FallingTo.mX) * tempF;
        mMapPosition_Current.mY = mMapPosition_FallingTo.mY + (mMapPosition_FallingFrom.mY - mMapPosition_FallingTo.mY) * tempF;
        mLinkedItem.mMapPosition.set(mMapPosition_Current);

        // The height offset is scaled here but not passed on in this method.
        mCurrent_YHeightOffset = mMAX_YHeightOffset * (tempF);
        mapItemIn.setScale(1.0f - tempF);
        mapItemIn.syncPosition();

        return true; //keep going..
    }
}
