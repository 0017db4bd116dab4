/*
 * A Spine-animated background face that starts invisible and cycles from invisible to fading in,
 * then idle with random blinks, then fading out and back to invisible. Leaving the invisible or
 * idle state depends on a random roll each FixedUpdate. Finishing a fade or blink depends on Spine
 * animation events, which call back into the state requests.
 */
using UnityEngine;



public class cBackgroundObject_SimpleFace : MonoBehaviour
{


	float mTimeSinceBlinking = 0 ;

	const float CHANCE_FADE = .005f ;
	const float CHANCE_BLINK = .01f ;


	const int STATE_NULL = 0 ;
	const int STATE_IDLE = 1 ;
	const int STATE_BLINK = 2 ;
	const int STATE_INVISIBLE = 3 ;
	const int STATE_FADE_IN_TO_VISIBLE = 4 ;
	const int STATE_FADE_OUT_TO_INVISIBLE = 5 ;



	int mCurrentState = STATE_NULL ;



	/// <summary>
	/// Unlike the cloud's constant, this is an instance field with the same value of 1.
	/// </summary>
	int SPINEANIMTRACK_EYES = 1 ;
	public cSpineHelper mSpineHelper = null ;




	void Start ()
	{
		// Requires a SkeletonAnimation on this same GameObject.
		mSpineHelper = new cSpineHelper( this.GetComponent<Spine.Unity.SkeletonAnimation>() , anim_HandleEvent );

		// Entering the invisible state only changes the state; no animation is started.
		state_RequestInvisible ();
	}




	/// <summary>
	/// The three checks are independent with no early return, but each compares against a different
	/// event name.
	/// </summary>
	void anim_HandleEvent ( Spine.TrackEntry trackEntry , Spine.Event e )
	{

		if ( e.Data.Name == "finishedFadeOutToInvisible" )
		{
			state_RequestInvisible ();
		}

		if ( e.Data.Name == "finishedFadeInToVisible" )
		{
			state_RequestIdle();
		}

		if ( e.Data.Name == "finishedBlink" )
		{
			// The blink track is cleared so the idle loop on track 0 shows unmasked again.
			mSpineHelper.clearTrack( SPINEANIMTRACK_EYES );
			state_RequestIdle();
		}

	}

	void state_RequestInvisible ()
	{
		if ( mCurrentState == STATE_INVISIBLE )
			return;
		mCurrentState = STATE_INVISIBLE;

	}


	void state_RequestIdle ()
	{

		//guard
		if ( mCurrentState == STATE_IDLE )
			return;

		mCurrentState = STATE_IDLE;
		mSpineHelper.play( "idle" , loop: true , trackIn: 0 );

	}


	void state_RequestBlink ()
	{
		//guard
		if ( mCurrentState == STATE_BLINK )
			return;

		mCurrentState = STATE_BLINK;
		mSpineHelper.play( "blink" , loop: false , trackIn: SPINEANIMTRACK_EYES );

		mTimeSinceBlinking = 1.4f ;
	}


	void state_RequestFadeInToVisible ()
	{
		//guard
		if ( mCurrentState == STATE_FADE_IN_TO_VISIBLE )
			return;

		mCurrentState = STATE_FADE_IN_TO_VISIBLE;

		mSpineHelper.play( "fadeInToVisible" , loop: false , trackIn: 0 );

	}

	void state_RequestFadeOutToInvisible ()
	{

		//guard
		if ( mCurrentState == STATE_FADE_OUT_TO_INVISIBLE )
			return;

		mCurrentState = STATE_FADE_OUT_TO_INVISIBLE;

		mSpineHelper.play( "fadeOutToInvisible" , loop: false , trackIn: 0 );

	}




	/// <summary>
	/// The fade and blink states get no per-step work here; they advance only when Spine raises
	/// their finishing events.
	/// </summary>
	void FixedUpdate ()
	{
		if ( mCurrentState == STATE_INVISIBLE )
		{
			updateInvisible ();
		}
		else if ( mCurrentState == STATE_IDLE )
		{
			updateVisible ();
		}
	}




	void updateBlink ()
	{

		if ( mCurrentState != STATE_IDLE )
			return;


		if ( mTimeSinceBlinking > 0 )
		{
			mTimeSinceBlinking -= Time.deltaTime ;
			return;
		}


		if ( cUtil.checkChance ( CHANCE_BLINK ) )
			state_RequestBlink ();

	}

	/// <summary>
	/// Each call while invisible has a 0.005 chance to start fading in.
	/// </summary>
	void updateInvisible ()
	{

		if ( cUtil.checkChance ( CHANCE_FADE ) )
		{
			state_RequestFadeInToVisible ();
		}

	}


	void updateVisible ()
	{
		// This runs before the fade roll in the same call. If both a blink and a fade-out start on
		// one call, the state ends as fade-out, with the blink still playing on its own track.
		updateBlink ();

		if ( cUtil.checkChance ( CHANCE_FADE ) )
		{
			state_RequestFadeOutToInvisible ();
		}
		
	}

}
