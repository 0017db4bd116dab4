/*
 * A turret that spins and fires missiles on a timer. Update advances the angle using
 * ROT_SPEED_BASE, mRotationSpeed, frame time and the global timer multiplier, wraps it and applies
 * it to the pivot. It also counts down the shot delay and fires only while the turret is in camera
 * scope. The shot direction comes from the pivot's z angle plus fixed offsets.
 */
using UnityEngine;

public class cMapObjectType_Turret : cMapObjectType
{
	private const float ROT_SPEED_BASE = 50f;
	private const float angleShootOffset_Degrees = 90f;
	private const float angleShootOffset_FromRotation = 5f;

	public float mCameraRangeRadius = 10f;
	public float mDelayBetweenShots = 0.8f; 
	/// <summary>
	/// Countdown scaled by the game timer multiplier; Awake resets it to mDelayBetweenShots, so the
	/// first shot waits a full delay.
	/// </summary>
	private float mDelayBetweenShots_Current = 0.5f; 
	public cMissleSpawner mMissleSpawner;
	private cVector2 mWorkingVector = new cVector2();

	public Transform mSpawnMissleAtPosition;
	public Transform mRotationPivot;
	/// <summary>
	/// Multiplier on ROT_SPEED_BASE degrees per second; the sign sets the spin direction and zero
	/// keeps the turret fixed.
	/// </summary>
	public float mRotationSpeed = 0;
	private float mCurrentAngle_Degrees;

	public void Awake()
	{
		base.Awake();
		// Seeds the angle from the scene rotation so Update continues from it instead of snapping
		// to zero.
		mCurrentAngle_Degrees = this.transform.eulerAngles.z;
		mDelayBetweenShots_Current = mDelayBetweenShots;
		if(mRotationPivot == null)
		{
			mRotationPivot = transform;
		}
	}
	public void OnValidate()
	{
		
	}

	public void missle_Shoot()
	{
		if(mMissleSpawner != null)
		{
			float angleDegrees = mRotationPivot.eulerAngles.z + angleShootOffset_Degrees;
			if(mRotationSpeed != 0)
			{
				// Leads the shot along the spin, e.g. speed 2 adds 10 degrees and speed -1
				// subtracts 5.
				angleDegrees += angleShootOffset_FromRotation * mRotationSpeed;
			}
			mWorkingVector.setFromAngle_Radians(angleDegrees * Mathf.Deg2Rad);

			mMissleSpawner.spawn_Process(	mSpawnMissleAtPosition != null ? mSpawnMissleAtPosition.transform.position : this.transform.position,
											mWorkingVector,
											0);
		}
	}

	public void Update()
	{
		base.Update();
		if(mRotationSpeed != 0)
		{
			// E.g. speed 1, multiplier 1 at 60 fps adds about 0.83 degrees per frame.
			this.mCurrentAngle_Degrees += ROT_SPEED_BASE * Time.deltaTime * this.mRotationSpeed * cGameTimer.mTimerMult_Generic;
			while(mCurrentAngle_Degrees > 360)
			{
				mCurrentAngle_Degrees -= 360;
			}

			while(mCurrentAngle_Degrees < 0)
			{
				mCurrentAngle_Degrees += 360;
			}

			mRotationPivot.rotation = Quaternion.AngleAxis(mCurrentAngle_Degrees,
															Vector3.forward);
		}
		mDelayBetweenShots_Current -= Time.deltaTime * cGameTimer.mTimerMult_Generic;
		if(mDelayBetweenShots_Current <= 0)
		{
			mDelayBetweenShots_Current = mDelayBetweenShots;

			// The timer resets even off-screen, so a turret entering view waits for its next
			// expiry.
			if(cCamera.isInCameraScope(this.transform.position, 2.0f) == true)
			{
				this.missle_Shoot();
			}
		}
		
	}
}
