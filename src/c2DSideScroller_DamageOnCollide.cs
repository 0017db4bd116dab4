/*
 * Runs a scriptable action on entities that enter this trigger (players by default, or enemies
 * when mCanHitEnemies is set), with a 0.25 s pause between hits, and can spin the object around
 * its z axis each frame.
 */
using UnityEngine;

public class c2DSideScroller_DamageOnCollide : MonoBehaviour
{
	public	float		mRotationSpeed = 0;

	const float			TIME_BETWEEN_REHIT = 0.25f;
	
	const float			ROT_SPEED_BASE = 200;
	
	private float		mCurrentAngle_Degrees;

	public bool			mCanHitEnemies = false;

	void	Awake()
	{
		mCurrentAngle_Degrees = transform.eulerAngles.z;
	}

	public cScriptableAction mActionOnHit;

	private float mTimeSinceLastHit = 0;

	public bool	canHitEntity( cEntityType e )
	{
		if (e == null)
			return false;

		if (mCanHitEnemies)
			return e.isEnemy();

		return e is cEntityType_Player;
	}

	public bool	canHitMount( cMount m, out cEntityType e )
	{
		e = null;

		if (m == null)
			return false;

		e = m.mIsActive && m.mEntity != null ? m.mEntity.GetComponent<cEntityType>() : null;
		return canHitEntity( e );
	}

	private void OnTriggerEnter2D(Collider2D c)
	{
		// While the rehit timer counts down in Update, further triggers are ignored.
		if (mTimeSinceLastHit > 0)
			return;

		if (c.transform.GetComponent<cEntityType>())
		{
			cEntityType	e = c.transform.GetComponent<cEntityType>();

			if (canHitEntity( e ))
			{
				mActionOnHit.process( null, null, e );
				mTimeSinceLastHit = TIME_BETWEEN_REHIT;
			}
		}
	}
	public void Update()
	{
		if (mTimeSinceLastHit > 0)
			mTimeSinceLastHit -= Time.deltaTime;

		if (mRotationSpeed != 0)
		{
			// With mRotationSpeed 1 and a timer multiplier of 1, this adds 200 degrees per second;
			// the loops below wrap the angle into 0–360.
			mCurrentAngle_Degrees += ROT_SPEED_BASE * Time.deltaTime * mRotationSpeed * cGameTimer.mTimerMult_Generic;
			
			while(mCurrentAngle_Degrees > 360)
				mCurrentAngle_Degrees -= 360;
				
			while(mCurrentAngle_Degrees < 0)
				mCurrentAngle_Degrees += 360;
				
			transform.rotation = Quaternion.AngleAxis(mCurrentAngle_Degrees, Vector3.forward);
		}
	}
}
