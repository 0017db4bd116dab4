/*
 * A block that a UFO beam can carry and that can press shape-matched pressure buttons. Entering
 * the beam layer zeroes gravity and records the beam, after which FixedUpdate sets velocity toward
 * the beam's target point; leaving restores gravity. Button triggers report enter and exit, and
 * the button's answer switches the Spine idle animation on or off.
 */
using UnityEngine;
using Spine;

public class c2DSideScroller_PickupBlock : MonoBehaviour
{
	public enum Type
	{
		round,
		square
	};
	public Type 		mType;

	private const string ANIM_OFF = "idle_Off";
	private const string ANIM_ON = "idle_On";
	private const string TEXT_INCORRECT_BUTTON = "Incorrect shape!";
	public float		mMovementSpeedBoostX = 2.5f;
	public float		mMovementSpeedInBeam = 3;
	public bool			m_CanBeBeamed = true;	//Doesnt follow beam ray, used for no-special-picknup things

	private bool		mIsInUFOBeam;
	private Rigidbody2D		mRigidBody;
	private Vector3			mPositionPrevious;
	private cUFOBeam		mBeam;
	private float			mGravityOriginal;

	public Spine.Unity.SkeletonAnimation	mSpine;
	public cSpineHelper						mSpineHelper;
	public Sprite		m_Sprite_Fullmap;
	
	void	Awake()
	{
		mRigidBody = GetComponent<Rigidbody2D>();
		// Stored so leaving the beam can restore the block's own gravity scale.
		mGravityOriginal = mRigidBody.gravityScale;
		mPositionPrevious = transform.position;

		if (mSpine != null)
		{
			mSpineHelper = new cSpineHelper( mSpine, anim_HandleEvent );
		}

		anim_SetOff();
	}

	private void anim_SetOff()
	{
		if (mSpineHelper != null)
		{
			mSpineHelper.play( ANIM_OFF, true, 0, true, false );
		}
	}

	private void anim_SetOn()
	{
		if (mSpineHelper != null)
		{
			mSpineHelper.play( ANIM_ON, true, 0, true, false );
		}
	}

	private void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e )
	{
	}

	public void requestDelete()
	{
		Destroy(gameObject);
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		if (m_CanBeBeamed && c.gameObject.layer == cGameSettings.LAYER_UFOBEAM)
		{
			mIsInUFOBeam = true;
			mRigidBody.gravityScale = 0;
			// The beam collider's parent holds the cUFOBeam; FixedUpdate reads its target point
			// from it.
			mBeam = c.gameObject.transform.parent.GetComponent<cUFOBeam>();
		}else
		{
			if (c.transform.GetComponent<cMapObjectType_ButtonPressure>())
			{
				// The button decides whether this block's shape fits; true switches the idle
				// animation on.
				if (c.transform.GetComponent<cMapObjectType_ButtonPressure>().collision_NotifyCollisionWithBlock_ENTER( this ))
				{
					anim_SetOn();
				}else
				{
					// The incorrect-shape message appears only when isInCameraScope passes for the
					// block's position.
					if (cCamera.isInCameraScope( transform.position, 1.1f ))
					{
						cWindow_QuickMessage.request( TEXT_INCORRECT_BUTTON, true);
						return;
					}
				}
			}
		}

	}

	void OnTriggerExit2D(Collider2D c)
	{
		if (c.gameObject.layer == cGameSettings.LAYER_UFOBEAM)
		{
			mIsInUFOBeam = false;
			mRigidBody.gravityScale = mGravityOriginal;
			mBeam = null;
		}else
		{
			if (c.transform.GetComponent<cMapObjectType_ButtonPressure>() &&
			   c.transform.GetComponent<cMapObjectType_ButtonPressure>().collision_NotifyCollisionWithBlock_EXIT( this ))
			{
				anim_SetOff();
			}
		}
	}

	public void	FixedUpdate()
	{
		if (mIsInUFOBeam && m_CanBeBeamed)
		{
			Vector3		targetPos = mBeam.getTargetPositionForInsideObjects();

			Vector3		toPos 		= targetPos - transform.position;
			float		toPosLength = toPos.magnitude;

			// Within ENTITY_AUTOMOVE_DISTANCECHECK of the target the block is held still.
			if (toPosLength <= cGameSettings.ENTITY_AUTOMOVE_DISTANCECHECK)
			{
				mRigidBody.velocity = Vector2.zero;
			}else
			{
				Vector3		dirNormal 	= (toPos / toPosLength).normalized;

				dirNormal *= mMovementSpeedInBeam;
				// E.g. speed 3 with boost 2.5 gives 7.5 for a purely horizontal direction and 3
				// for a purely vertical one.
				dirNormal.x *= mMovementSpeedBoostX;

				mRigidBody.velocity 	= dirNormal;
			}
		}

		mPositionPrevious = transform.position;
	}
}
