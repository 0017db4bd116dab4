/*
 * A background cloud that drifts right at a random speed and bobs around its starting height. When
 * it crosses the level's horizontal bounds it wraps to just left of the left boundary. If a child
 * has a Spine SkeletonAnimation, a small state machine also runs random blink and blow animations,
 * and Spine events return the cloud to idle. Without such a child, only the movement runs.
 */
using UnityEngine;



public class cBackgroundObject_Cloud : MonoBehaviour
{


	/// <summary>
	/// Despite the names, both timers are cooldowns that count down. A blink sets the blink timer
	/// to 1.4 and a blow sets the blow timer to 4.4, and no new roll happens until the timer
	/// reaches zero or below.
	/// </summary>
	float mTimeSinceBlinking = 0 ;
	float mTimeSinceBlow = 0 ;

	/// <summary>
	/// Probabilities tested once per FixedUpdate call after the matching cooldown has run out.
	/// </summary>
	const float CHANCE_BLOW = .005f ;
	const float CHANCE_BLINK = .01f ;


	const int STATE_NULL = 0 ;
	const int STATE_IDLE = 1 ;
	const int STATE_BLINK = 2 ;
	const int STATE_BLOW = 3 ;



	int mCurrentState = STATE_NULL ;



	const int SPINETRACK_EYES = 1 ;
	cSpineHelper mSpineHelper = null ;



	float mMovementSpeed ; 
	float mSpriteWidthHalf;
	float mInitialYPosition;

	void Start ()
	{


		SpriteRenderer spriteRenderer = this.GetComponent<SpriteRenderer>();

		// Half the sprite's width in world units, scaled only by this object's own localScale.x.
		// It is used to push the cloud fully past the edge when wrapping.
		mSpriteWidthHalf = spriteRenderer.sprite.bounds.extents.x * this.transform.localScale.x;




		// Only the first child carrying a SkeletonAnimation is used. Its mesh is given the
		// sprite's sorting order so both draw at the same layer position.
		foreach ( Transform t in this.transform )
		{
			Spine.Unity.SkeletonAnimation anim = t.GetComponent<Spine.Unity.SkeletonAnimation>();
			if ( anim != null )
			{
				mSpineHelper = new cSpineHelper( anim , anim_HandleEvent );

				MeshRenderer meshRenderer = anim.gameObject.GetComponent<MeshRenderer>() ;

				meshRenderer.sortingOrder = spriteRenderer.sortingOrder ;


				break;

			}
		}


		// Each cloud picks its speed once, between 0.3 and 1 units per second.
		mMovementSpeed = cUtil.randomFloat ( .3f , 1f );
		mInitialYPosition = this.transform.position.y ;

		// Moves the cloud from the null state to idle, which also starts the looping idle
		// animation when a Spine helper exists.
		state_RequestIdle ();
	}




	void anim_HandleEvent ( Spine.TrackEntry trackEntry , Spine.Event e )
	{


		// The blow animation plays on track 0, so returning to idle restarts the idle loop there.
		if ( e.Data.Name == "finishedBlowing" )
		{
			state_RequestIdle();
			return;
		}

		// The blink runs on its own track, so that track is cleared before returning to idle.
		if ( e.Data.Name == "finishedBlink" )
		{
			mSpineHelper.clearTrack( SPINETRACK_EYES );
			state_RequestIdle();
			return ;
		}

	}


	void state_RequestIdle ()
	{

		//guard
		if ( mCurrentState == STATE_IDLE )
			return;

		mCurrentState = STATE_IDLE;

		if ( mSpineHelper != null )
			mSpineHelper.play( "idle" , loop: true , trackIn: 0 );

	}


	void state_RequestBlink ()
	{
		//guard
		if ( mCurrentState == STATE_BLINK )
			return;

		mCurrentState = STATE_BLINK;
		// Played on track 1, so the blink layers over the idle loop on track 0 instead of
		// replacing it.
		mSpineHelper.play( "blink" , loop: false , trackIn: SPINETRACK_EYES );

		mTimeSinceBlinking = 1.4f ;
	}


	void state_RequestBlow ( bool isAngryIn )
	{
		//guard
		if ( mCurrentState == STATE_BLOW )
			return;

		mCurrentState = STATE_BLOW;

		// The angry or normal variant is chosen by the caller's random bool.
		if ( isAngryIn )
			mSpineHelper.play( "blowAngry" , loop: false , trackIn: 0 );
		else
			mSpineHelper.play( "blow" , loop: false , trackIn: 0 );

		mTimeSinceBlow = 4.4f ;
	}




	public void FixedUpdate ()
	{
		// Blink and blow need the Spine helper, while movement runs regardless.
		if ( mSpineHelper != null )
		{
			updateBlink ();
			updateBlow ();
		}

		updateMove ();

	}




	void updateBlink ()
	{

		if ( mCurrentState != STATE_IDLE )
			return;


		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the cooldown drops by
		// one step per call.
		if ( mTimeSinceBlinking > 0 )
		{
			mTimeSinceBlinking -= Time.deltaTime ;
			return;
		}


		if ( cUtil.checkChance ( CHANCE_BLINK ) )
			state_RequestBlink ();

	}


	void updateBlow ()
	{
		// The blow cooldown keeps counting down in every state, but a blow starts only when the
		// roll succeeds while the cloud is idle.
		if ( mTimeSinceBlow > 0 )
		{
			mTimeSinceBlow -= Time.deltaTime ;
			return;
		}



		if ( cUtil.checkChance ( CHANCE_BLOW ) )
		{
			if ( mCurrentState == STATE_IDLE )
			{
				state_RequestBlow ( cUtil.randomBool() );
			}
		}

	}



	void updateMove ()
	{
		// Y is rebuilt from the starting height on every call before the bob offset is added, so
		// the offset does not accumulate.
		Vector3 newVector = new Vector3 ( transform.position.x + (mMovementSpeed * Time.deltaTime ) , mInitialYPosition , transform.position.z );


		if ( cLevelBoundManager.levelBounds_IsOutOfBoundsX ( newVector.x , mSpriteWidthHalf )  )
		{
			// Wraps to the left boundary's x minus half the width, placing the cloud just off the
			// left edge so it drifts back into view.
			newVector.x = cLevelBoundManager.mLevelBoundary_TOPLEFT.x - mSpriteWidthHalf;
		}

		// When updateLinear returns false, a new target is chosen: a magnitude from 0 to 0.8 with
		// a random sign, for example 0.5 × -1 = -0.5.
		if ( ! mPercChanger_MovementY.updateLinear ( Time.deltaTime ) ) 
			mPercChanger_MovementY.setTarget_AndResetDampeningTime( cUtil.randomFloat ( 0 , .8f ) * cUtil.randomFloat1orMinus1() );
		
		// Adds the current bob offset, so the cloud sits at its starting height plus an offset
		// that eases toward the latest target.
		newVector.y += mPercChanger_MovementY.mCurrent ;



		this.transform.position = newVector;
	}

	/// <summary>
	/// Bob offset changer created once per cloud and shared across every updateMove call.
	/// </summary>
	cPercChanger mPercChanger_MovementY = new cPercChanger( 0 , .09f , 0 );

}
