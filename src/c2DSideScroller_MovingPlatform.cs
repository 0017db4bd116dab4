/*
 * Moves a rigidbody back and forth between its start position and an inspector-set target, pausing
 * at each end. A four-state cycle advances whenever the percentage changer stops updating, and
 * each physics step the body moves to the lerp of the two positions at the current percentage.
 */
using UnityEngine;

public class c2DSideScroller_MovingPlatform : MonoBehaviour
{
	const float			BASE_SPEED = 1;
	public float		m_MovementSpeedMult = 1; //Default speed is 1 unit per second, so if time to target is 3 seconds, and speed mult is 2, then distance is 2*3=6

	public Transform	m_TargetPosition_DONTUSEASPOSITIONAFTERINIT; //USE ONLY FROM INSPECTOR, NOT CODE OR THE TARGET POS WILL CHANGE!
	public float		m_DelayAtOriginal = 1;
	public float		m_DelayAtTarget = 1;

	private enum EnumState
	{
		waitingAtOriginal,
		movingToTarget,
		waitingAtTarget,
		movingToOriginal,
	};

	private EnumState	mState;
	private float		mCurrentDelay;

	private Vector3		mOriginalPosition;
	private Vector3		mTargetPosition;

	private cPercChanger	mPercChanger;

	private Rigidbody2D		mRigidBody;

	void Awake()
	{
		mPercChanger 		= new cPercChanger(0, BASE_SPEED * m_MovementSpeedMult, 0);

		mOriginalPosition	= transform.position;
		// Without a target transform both ends coincide, and FixedUpdate returns early anyway.
		mTargetPosition		= m_TargetPosition_DONTUSEASPOSITIONAFTERINIT != null ? m_TargetPosition_DONTUSEASPOSITIONAFTERINIT.position : mOriginalPosition;

		mCurrentDelay		= m_DelayAtOriginal;

		mRigidBody = GetComponent<Rigidbody2D>();

		mState = EnumState.waitingAtOriginal;
	}

	/// <summary>
	/// Waiting states reload the delay; moving states set the percentage target to 0 or 1.
	/// </summary>
	private void	state_Set( EnumState s )
	{
		mState = s;

		if (mState == EnumState.waitingAtOriginal)
		{
			mCurrentDelay = m_DelayAtOriginal;
		}else if (mState == EnumState.waitingAtTarget)
		{
			mCurrentDelay = m_DelayAtTarget;
		}else if (mState == EnumState.movingToOriginal)
		{
			mPercChanger.setTarget(0);
		}else if (mState == EnumState.movingToTarget)
		{
			mPercChanger.setTarget(1);
		}
	}
	
	public void FixedUpdate()
	{
		if (m_TargetPosition_DONTUSEASPOSITIONAFTERINIT == null)
			return;

		// The delay is consumed before any movement; e.g. m_DelayAtTarget 1 holds the platform for
		// about one second of physics steps.
		if (mCurrentDelay > 0)
		{
			mCurrentDelay -= Time.deltaTime;
			return;
		}

		// Whenever updateLinear returns false the state advances: waiting at original, moving to
		// target, waiting at target, moving back.
		if (!mPercChanger.updateLinear(Time.deltaTime))
		{
			if (mState == EnumState.waitingAtOriginal)
			{
				state_Set(EnumState.movingToTarget);
			}else if (mState == EnumState.waitingAtTarget)
			{
				state_Set(EnumState.movingToOriginal);
			}else if (mState == EnumState.movingToOriginal)
			{
				state_Set(EnumState.waitingAtOriginal);
			}else if (mState == EnumState.movingToTarget)
			{
				state_Set(EnumState.waitingAtTarget);
			}
		}

		mRigidBody.MovePosition( (Vector2)Vector3.Lerp( mOriginalPosition, mTargetPosition, mPercChanger.mCurrent ) );
	}
}
