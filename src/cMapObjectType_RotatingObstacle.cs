/*
 * -------------------- CODE STATUS --------------------
 * CODE IS ACTIVE!
 * -----------------------------------------------------
 *
 */

using UnityEngine;

/// <summary>
/// Spins an obstacle around z while it is inside an enlarged camera range, and once its switch is
/// on, brings it to rest at the next stop angle. Update advances mCurrentAngle_Degrees and checks
/// whether this frame's step crossed a stop angle. It then wraps the result into 0 to 360 and
/// writes it to the transform. Nothing in this class clears mStopMoving_HasComeToRest once it is
/// set.
/// </summary>
public class cMapObjectType_RotatingObstacle : cMapObjectType
{
    public bool mClockwise = true;
    public bool mStopAngle_Vertical;
    public float mRotationSpeed = 1f;

    private const float CAMERA_SURPLUS = 3.5f;
    private const float ROT_SPEED_BASE = 50f;

    public float m_CameraSurplusMult = 1f;
    /// <summary>
    /// The angle starts at zero rather than from the placed rotation, so the first frame in range
    /// replaces the scene angle.
    /// </summary>
    [System.NonSerialized]
    public float mCurrentAngle_Degrees;
    [System.NonSerialized]
    public bool mStopMoving_HasComeToRest;

    public void Update()
    {
        base.Update();

        //  Return if we have stopped moving
        if (mStopMoving_HasComeToRest)
        {
            return;
        }


        //  Return if off-scope
        if (!cCamera.isInCameraScope(transform.position, CAMERA_SURPLUS * m_CameraSurplusMult))
        {
            // Off-screen obstacles freeze, so time spent out of view does not advance the angle.
            return;
        }

        
        //  Need to stop?
        float oldangle = mCurrentAngle_Degrees;
        // Clockwise subtracts. At speed 1, 60 frames per second and a timer multiplier of 1, the
        // angle moves about 0.83 degrees per frame.
        mCurrentAngle_Degrees += ROT_SPEED_BASE * Time.deltaTime * mRotationSpeed * (mClockwise ? -1 : 1) * cGameTimer.mTimerMult_Generic;

        //  Only stop if switch is turned on! OTHERWISE STAND STILL <3
        if (switch_IsActivated())
        {
            if (mStopAngle_Vertical)
            {
                // The crossing test runs before wrapping. A counterclockwise step from 359.5 to
                // 360.3 still counts as reaching 360 and snaps to 0. A clockwise step from 0.4 to
                // -0.4 is caught by the second clause.
                if (oldangle < 360f && mCurrentAngle_Degrees >= 360f ||
                        oldangle > 0f && mCurrentAngle_Degrees <= 0f)
                {
                    //  Insert precice angle and stop!
                    mCurrentAngle_Degrees = 0;
                    mStopMoving_HasComeToRest = true;
                }
                else if (oldangle < 180f && mCurrentAngle_Degrees >= 180f ||
                        oldangle > 180f && mCurrentAngle_Degrees <= 180f)
                {
                    //  Insert precice angle and stop!
                    mCurrentAngle_Degrees = 180f;
                    mStopMoving_HasComeToRest = true;
                }
            }
            else
            {
                // In the horizontal variant the same crossing test stops at 270 or 90 degrees.
                if (oldangle < 270f && mCurrentAngle_Degrees >= 270f ||
                        oldangle > 270f && mCurrentAngle_Degrees <= 270f)
                {
                    //  Insert precice angle and stop!
                    mCurrentAngle_Degrees = 270f;
                    mStopMoving_HasComeToRest = true;
                }
                else if (oldangle < 90f && mCurrentAngle_Degrees >= 90f ||
                        oldangle > 90f && mCurrentAngle_Degrees <= 90f)
                {
                    //  Insert precice angle and stop!
                    mCurrentAngle_Degrees = 90f;
                    mStopMoving_HasComeToRest = true;
                }
            }
        }





        //  Correct angle
        while (mCurrentAngle_Degrees > 360f)
        {
            mCurrentAngle_Degrees -= 360f;
        }


        // Wrapping after the tests keeps the next frame's old angle within the range the crossing
        // checks compare against. An angle of exactly 360 is left as is.
        while (mCurrentAngle_Degrees < 0)
        {
            mCurrentAngle_Degrees += 360f;
        }

        transform.rotation = Quaternion.AngleAxis(mCurrentAngle_Degrees, Vector3.forward);
    }
}
