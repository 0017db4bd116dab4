/*
 * -------------------- CODE STATUS --------------------
 * CODE IS ACTIVE!
 * -----------------------------------------------------
 *
 */

using UnityEngine;

/// <summary>
/// Reflects missiles off a mirror and can spin the mirror continuously. Awake seeds
/// mCurrentAngle_Degrees from the placed rotation, and Update advances it and writes it back. A
/// missile hit reads the transform's current z angle, so a spinning mirror reflects at whatever
/// angle the latest Update set.
/// </summary>
public class cMapObjectType_MirrorShot : cMapObjectType
{
    public float mSpeedBoost = 1f;
    private const float ROT_SPEED_BASE = 50f;

    public float mRotationSpeed;
    private float mCurrentAngle_Degrees;

    public void Awake()
    {
        base.Awake();
        // Seeding from the scene angle lets spinning continue from the placed rotation instead of
        // starting at zero.
        mCurrentAngle_Degrees = transform.eulerAngles.z;
    }
    
    public override void missle_ProcessHit(cMissle m, out bool shouldDestroyAfter)
    {
        shouldDestroyAfter = false;

        //  Solid hit relfecting
        if (m.mBehaviour_AffectedByMirror)
        {
            // The mirror's up axis, rotated by its z angle, is the reflection normal. At 90
            // degrees it points along negative x, so a missile moving along positive x bounces
            // straight back.
            Vector2 thisMirrordirVect = Quaternion.Euler(0, 0, transform.eulerAngles.z) * Vector2.up;
            m.setNewDirection(Vector3.Reflect(m.mDirection.mVector2, thisMirrordirVect));
            // This compounds on every reflection. With a boost of 1.5, two bounces give 2.25 times
            // the speed, and the default of 1 leaves speed unchanged.
            m.mBehaviour_MoveSpeed *= mSpeedBoost;
        }
    }

    public void Update()
    {
        base.Update();

        if (mRotationSpeed != 0)
        {
            // The mirror turns 50 degrees per second for each unit of mRotationSpeed, scaled by
            // the game timer multiplier. A negative speed turns it the other way, and the loops
            // below wrap that direction too.
            mCurrentAngle_Degrees += ROT_SPEED_BASE * Time.deltaTime * mRotationSpeed * cGameTimer.mTimerMult_Generic;

            //  Correct angle
            while (mCurrentAngle_Degrees > 360f)
            {
                mCurrentAngle_Degrees -= 360f;
            }


            while (mCurrentAngle_Degrees < 0)
            {
                mCurrentAngle_Degrees += 360f;
            }


            transform.rotation = Quaternion.AngleAxis(mCurrentAngle_Degrees, Vector3.forward);
        }
    }
}
