/*
 * Holds one button's glide state: the target, the smooth time, and the SmoothDamp velocities kept
 * between frames.
 */
using UnityEngine;

public class cGUIButton_Extension_Move : cData
{
    public bool mIsActive;
    public Vector2 mTargetPosition;
    public float mResolvedSmoothDampSpeed;
    public float mVelocityX;
    public float mVelocityY;
}
