/*
 * Starts the rigidbody at a random angle, optionally with random torque, and adds torque when
 * something enters its trigger.
 */
using UnityEngine;

public class c2DSideScroller_PassiveRotatingCollision : MonoBehaviour
{
	public float mMagnitudeMult = 1;
	
	private Rigidbody2D		mRigidBody;
	public bool m_RandomiseTorqueOnInit;

	void	Awake()
	{
		mRigidBody = GetComponent<Rigidbody2D>();
		if (mRigidBody)
		{
			mRigidBody.transform.rotation = Quaternion.AngleAxis(cUtil.randomFloat( 0, 360 ), Vector3.forward);

			if (m_RandomiseTorqueOnInit)
			{
				mRigidBody.AddTorque( cUtil.randomFloat( -180, 180 ) * cUtil.randomFloat( 0.3f, 0.8f ) );
			}
		}
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		float a = cUtil.angleFromVector2_Radians( c.transform.position - transform.position, 0);
		// The torque is the angle to the other collider in degrees, scaled by mMagnitudeMult.
		mRigidBody.AddTorque( a * Mathf.Rad2Deg * mMagnitudeMult );
	}
}
