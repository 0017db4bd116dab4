/*
 * Runs the two on-screen touch thumbsticks, movement on the left and combat on the right, as a
 * passive window that stays enabled only on mobile. A touch landing on a pad is bound to it in
 * button_HandleClick. Update then feeds that touch's screen position into the pad each frame, and
 * game code reads the resulting axes through the static getters. Touches are released through
 * resetThumbpads or resetThumbpadFromLostTouch. Every static member goes through the instance
 * registered in Awake and does nothing while that instance is missing or inactive.
 */
using UnityEngine;

public class cWindow_Thumbpads : cWindow
{
	//--------------------------------------------------------------
	static public cWindow_Thumbpads			mSpecificClassInstance;

	/// <summary>
	/// Both pads are built in fullyInit from the children named outerRingL and outerRingR, which
	/// replaces any value set in the inspector.
	/// </summary>
	public cGUIButton_Thumbpad mThumbpad_Movement;
	public cGUIButton_Thumbpad mThumbpad_Combat;

	//--------------------------------------------------------------
	//--------------------------------------------------------------
	private void Awake()
	{
		this.mOriginalLocalScale 	= this.transform.localScale;
		mSpecificClassInstance 		= this;
		mWindowType 								= cWindow.WINDOWTYPE_PASSIVE;

	}
	private void Start ()
	{
		// Off mobile, the window's object is disabled at startup.
		if (!cUtil.isMobile())
		{
			this.gameObject.SetActive(false);
		}
	}

	//--------------------------------------------------------------
	public override void 				fullyInit		()
	{
		if (mHasFullyInit)
		{
			return;
		}

		mHasFullyInit 		= true; 
		mPositionAnchorX 	= 0.5f;
		mPositionAnchorY 	= 1.0f;
		windowPosition_Set();

		// Transform.Find with a plain name searches only direct children, so both ring objects
		// must sit directly under this window.
		mThumbpad_Movement 	= button_CreateFromUIImageTransform_AsThumbpad(transform.Find("outerRingL"), null, cWindow.AUDIOTYPE_NORMALCLICK);
		mThumbpad_Combat 	= button_CreateFromUIImageTransform_AsThumbpad(transform.Find("outerRingR"), null, cWindow.AUDIOTYPE_NORMALCLICK);
		setOuterRingPositions();

		buttons_RecalcAllPixelSizes();
	}
	//--------------------------------------------------------------
	private void OnDestroy()
	{
		if (mSpecificClassInstance == this)
		{
			mSpecificClassInstance = null;
		}		
	}
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	public void setOuterRingPositions()
	{
		if (mIsActive == false)
		{
			return;
		}

		// In floating mode, each pad shows only while a touch holds it, and this method does not
		// reposition it.
		if (cGameSettings.INPUT_TOUCH_FLOATINGTHUMBSTICKS == true)
		{
			mThumbpad_Movement	.setActive( mThumbpad_Movement.mCurrentTouch != null);
			mThumbpad_Combat	.setActive( mThumbpad_Combat .mCurrentTouch != null);
			return;
		}

		// In fixed mode, both pads sit a quarter of the screen height in from the bottom corners.
		// On a 1920x1080 screen, movement goes to (270, 270) and combat to (1650, 270).
		mThumbpad_Movement	.mGameObject.transform.position	= new Vector2(					  		1.00f*0.25f*  cUtil.screen_GetH(),  	1.00f*0.25f *cUtil.screen_GetH());
		mThumbpad_Combat	.mGameObject.transform.position	= new Vector2(cUtil.screen_GetW()-1.00f*0.25f*  cUtil.screen_GetH(),  	1.00f*0.25f *cUtil.screen_GetH());

		// Fixed pads are shown only while in game.
		mThumbpad_Movement	.mGameObject.SetActive(cCore.isInGame());
		mThumbpad_Combat	.mGameObject.SetActive(cCore.isInGame());
	}
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	static public void resetThumbpads()
	{
		if(mSpecificClassInstance == null)
		{
			return;
		}

		if(mSpecificClassInstance.mIsActive == false)
		{
			return;
		}

		// Clears both pads at once, whichever touches they hold.
		mSpecificClassInstance.mThumbpad_Movement	.setCurrentTouch(null);
		mSpecificClassInstance.mThumbpad_Combat		.setCurrentTouch(null);
	}	//--------------------------------------------------------------
	static public void resetThumbpadFromLostTouch(cTouch t)
	{
		if(mSpecificClassInstance == null)
		{
			return;
		}

		if(mSpecificClassInstance.mIsActive == false)
		{
			return;
		}

		// Compared by reference, so only a pad bound to this same touch object is released; both
		// pads are checked in case both hold it.
		if(mSpecificClassInstance.mThumbpad_Movement.mCurrentTouch == t)
		{
			mSpecificClassInstance.mThumbpad_Movement	.setCurrentTouch(null);
		}
		
		if(mSpecificClassInstance.mThumbpad_Combat	.mCurrentTouch == t)
		{
			mSpecificClassInstance.mThumbpad_Combat		.setCurrentTouch(null);
		}
	}
	//--------------------------------------------------------------
	static public bool getMovement_AddToVector(ref Vector2 v)
	{
		if(mSpecificClassInstance == null)
		{
			return false;
		}

		if(mSpecificClassInstance.mIsActive == false)
		{
			return false;
		}

		if (mSpecificClassInstance.mThumbpad_Movement == null || mSpecificClassInstance.mThumbpad_Movement.mCurrentTouch == null)
		{
			return false;
		}

		// Adds rather than assigns, so the caller can combine this with other input sources. It
		// returns true whenever the pad is touched, even when the axis is zero.
		v.x += mSpecificClassInstance.mThumbpad_Movement.mAxisVector.x;
		v.y += mSpecificClassInstance.mThumbpad_Movement.mAxisVector.y;
		return true;
	}
	//--------------------------------------------------------------
	static public bool getCombat_AddToVector(ref Vector2 v)
	{
		if(mSpecificClassInstance == null)
		{
			return false;
		}

		if(mSpecificClassInstance.mIsActive == false)
		{
			return false;
		}

		if (mSpecificClassInstance.mThumbpad_Combat == null || mSpecificClassInstance.mThumbpad_Combat.mCurrentTouch == null)
		{
			return false;
		}

		// Unlike movement, this returns true only when the axis is non-zero; a resting touch still
		// adds zero and returns false.
		v.x += mSpecificClassInstance.mThumbpad_Combat.mAxisVector.x;
		v.y += mSpecificClassInstance.mThumbpad_Combat.mAxisVector.y;
		return mSpecificClassInstance.mThumbpad_Combat.mAxisVector.magnitude > 0;
	}
	//--------------------------------------------------------------
	public override void 				onActivated		()
	{
		// Lays out the pads again each time the window becomes active, since setOuterRingPositions
		// does nothing while the window is inactive.
		setOuterRingPositions();
	}
	//--------------------------------------------------------------
	public override void 				onDeactivated	()
	{
	}
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	public void sync ()
	{
		if (mIsActive == false)
		{
			return;
		}

		// Initialization waits until the window is active.
		fullyInit();
	}
	//--------------------------------------------------------------
	public override bool 				button_HandleClick	(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		// The pads never take shoulder-button clicks, which pass on unconsumed.
		if (clickInfoIn.mJoypad_L1 || clickInfoIn.mJoypad_R1)
		{ 
			return false;
		}

		if (bIn == mThumbpad_Movement)
		{
			// Only clicks that carry a touch bind to a pad; any other click falls through to
			// false.
			if (clickInfoIn.mTouch != null)
			{
				mThumbpad_Movement.setCurrentTouch(clickInfoIn.mTouch);
				return true;
			}
		}
		else
		if (bIn == mThumbpad_Combat)
		{
			if (clickInfoIn.mTouch != null)
			{
				mThumbpad_Combat.setCurrentTouch(clickInfoIn.mTouch);
				return true;
			}
		}

		return false;
	}
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	public void Update()
	{
		if (mIsActive == false)
		{
			return;
		}

		// Both pads update every frame before the new touch positions are applied.
		mThumbpad_Movement	.updateManual_();
		mThumbpad_Combat	.updateManual_();

		if (mThumbpad_Movement.mCurrentTouch != null)
		{
			mThumbpad_Movement.setValueFromNewScreenPosition(mThumbpad_Movement	.mCurrentTouch.mPosition_UnityScreenPixels);
		}

		if (mThumbpad_Combat.mCurrentTouch != null)
		{
			// The combat pad then updates a second time, after its value is set from the touch.
			mThumbpad_Combat.setValueFromNewScreenPosition(mThumbpad_Combat		.mCurrentTouch.mPosition_UnityScreenPixels);

			mThumbpad_Combat		.updateManual_();
		}
	}
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	//--------------------------------------------------------------
}
