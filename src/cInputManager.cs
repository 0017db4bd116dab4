using System;
using UnityEngine;

public class cInputManager
{
	// base
	public cPlayer mLinkedPlayer;
	
	// mouse positions
	public int mMouseX;
	public int mMouseY;
	public bool mAnyKeyPressed; // for main menu
	public const int MOSTRECENTLYUSEDINPUTMETHOD_NONEYET = 0;
	public const int MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB = 1;
	public const int MOSTRECENTLYUSEDINPUTMETHOD_TOUCH = 2;
	public const int MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD = 3;
	public int mMostRecentlyUsedInputMethod;

	public bool mGUIClickedThisFrame;
    public bool mCombatPressed_WasActivatedFromALegitimateClick;
    public bool mCombatPressed;
    public cClickInfo mClickInfo;

    // joypad
    public cJoypadWrapper mJoypadWrapper;

	// mouse xys
	public Vector2 mMousePos_UnityScreenPixels;
	public Vector2 mMousePos_UnityCameraUnits;
	public Vector2 mMousePos_UnityCameraUnits_FromCentreOfScreen;
	public Vector2 mMousePos_UnityCameraUnits_FromCurrentControllingEntity;

	
	
	// input
	public cInputManagerButton mButton_MouseButtonLeft;
	public cInputManagerButton mButton_MouseButtonRight;
	public cInputManagerButton mButton_MouseButtonMiddle;
	public cInputManagerButton mButtonKB_Inventory;
	public cInputManagerButton mButtonKB_Interact;
	public cInputManagerButton mButtonKB_Interact_Alternative;
	public cInputManagerButton mButtonKB_InteractionToggle;
	public cInputManagerButton mButtonKB_Escape; // also serves as 'back'
	public cInputManagerButton mButtonKB_RollJump;
	public cInputManagerButton mButtonKB_Map;
	public cInputManagerButton mButtonKB_MapAlternate; // 'M'
	public cInputManagerButton mButtonKB_MountBoost;
	public cInputManagerButton mButtonKB_CombatSpecial;
	public cInputManagerButton mButtonKB_QuickSave;
	public cInputManagerButton mButtonKB_Enter; // doing a string enter, or a GUI button press
	public cInputManagerButton mButtonKB_Up;
	public cInputManagerButton mButtonKB_Down;
	public cInputManagerButton mButtonKB_Left;
	public cInputManagerButton mButtonKB_Right;
	public cInputManagerButton mButton_Hotbar_0;
	public cInputManagerButton mButton_Hotbar_1;
	public cInputManagerButton mButton_Hotbar_2;
	public cInputManagerButton mButton_Hotbar_3;
	public cInputManagerButton mButton_Hotbar_4;
	public cInputManagerButton mButton_Hotbar_5;
	public cInputManagerButton mButton_Hotbar_6;
	public cInputManagerButton mButton_Hotbar_7;
	public cInputManagerButton mButton_Hotbar_8;
	public cInputManagerButton mButton_Hotbar_9;
	private cDataContainer mButtonContainer = new cDataContainer( 20 );
	public bool mHasKeyboardAndMouse;
	
	// input output
	public Vector2 mMovementVector = Vector2.zero;
	public Vector2 mMovementVector_GUI = Vector2.zero;
	public Vector2 mCombatVector = new Vector2( 0.0f, 0.0f );
	public Vector2 mCombatVector_Preview = new Vector2( 0.0f, 0.0f ); // fishing game controller

	// touch
	public cTouch[] mTouch = new cTouch[2];
	
	// fishing game touch -s only?
	public bool mFishingTouchControl_Pressed; // a copy of combat_pressed withOUT thumbpad radius so it can be used for fishing control even in forced fishing mode
	public bool mFishingTouchControl_Pressed_WasFreshClick;


	// control cache
	public bool mControl_IsChangingStage;
	public bool mControl_IsEnteringExitingMount;
	public bool mControl_IsEntityDead;
	public bool mControl_IsDoingStringInput;
	public bool mControl_IsDoingStringInput_IsMyPlayer;
	public bool mControl_CanDoMovementAndCombat;
	public bool mControl_IsPausedOverall;
	public bool mControl_CanOpenOptions;
	public bool mControl_CanQuickSave;
	public bool mControl_CanDoHotbarInput;
	public bool mControl_CanDoDialogueInput;
	public bool mControl_IsWaitingForXboxOne;
	public bool mControl_Joypad_CanExpandHotbars;
	public bool mControl_CanDoCombat;

	
	
	public cInputManager( cPlayer pIn, bool isMainPlayer )
	{
		mLinkedPlayer = pIn;
        mClickInfo = new cClickInfo( pIn );

		// create buttons
		mButton_MouseButtonLeft = new cInputManagerButton( 0, this, "MouseButtonLeft" );
		mButton_MouseButtonRight = new cInputManagerButton( 0, this, "MouseButtonLeft" );
		mButton_MouseButtonMiddle = new cInputManagerButton( 0, this, "MouseButtonLeft" );
		
		mButtonKB_Inventory = initKeyboardButton( ref cWindow_KeyboardRemap.mButtonKB_Inventory );
		mButtonKB_Interact = initKeyboardButton( ref cWindow_KeyboardRemap.mButtonKB_Interact );
		mButtonKB_Interact_Alternative = initKeyboardButton( ref cWindow_KeyboardRemap.mButtonKB_Interact_Alternative );
		mButtonKB_InteractionToggle = initKeyboardButton( ref cWindow_KeyboardRemap.mButtonKB_InteractionToggle );
		mButtonKB_Escape = initKeyboardButton( ref cWindow_KeyboardRemap.mButtonKB_Escape ); // also serves as 'back'
		mButtonKB_RollJump = initKeyboardButton( ref cWindow_KeyboardRemap.mButtonKB_RollJump );
		mButtonKB_Map = initKeyboardButton( ref cWindow_KeyboardRemap.mButtonKB_Map );
		mButtonKB_MapAlternate = initKeyboardButton( ref cWindow_KeyboardRemap.mButtonKB_MapAlternate ); // 'M'
		mButtonKB_MountBoost = initKeyboardButton( ref cWindow_KeyboardRemap.mButtonKB_MountBoost );
		mButtonKB_QuickSave = initKeyboardButton( ref cWindow_KeyboardRemap.mButtonKB_QuickSave );
		mButtonKB_Enter = initKeyboardButton( ref cWindow_KeyboardRemap.mButtonKB_Enter ); // doing a string enter, or a GUI button press
		mButtonKB_Up = initKeyboardButton( ref cWindow_KeyboardRemap.mButtonKB_Up );
		mButtonKB_Down = initKeyboardButton( ref cWindow_KeyboardRemap.mButtonKB_Down );
		mButtonKB_Left = initKeyboardButton( ref cWindow_KeyboardRemap.mButtonKB_Left );
		mButtonKB_Right = initKeyboardButton( ref cWindow_KeyboardRemap.mButtonKB_Right );
		mButton_Hotbar_0 = initKeyboardButton( ref cWindow_KeyboardRemap.mButton_Hotbar_0 );
		mButton_Hotbar_1 = initKeyboardButton( ref cWindow_KeyboardRemap.mButton_Hotbar_1 );
		mButton_Hotbar_2 = initKeyboardButton( ref cWindow_KeyboardRemap.mButton_Hotbar_2 );
		mButton_Hotbar_3 = initKeyboardButton( ref cWindow_KeyboardRemap.mButton_Hotbar_3 );
		mButton_Hotbar_4 = initKeyboardButton( ref cWindow_KeyboardRemap.mButton_Hotbar_4 );
		mButton_Hotbar_5 = initKeyboardButton( ref cWindow_KeyboardRemap.mButton_Hotbar_5 );
		mButton_Hotbar_6 = initKeyboardButton( ref cWindow_KeyboardRemap.mButton_Hotbar_6 );
		mButton_Hotbar_7 = initKeyboardButton( ref cWindow_KeyboardRemap.mButton_Hotbar_7 );
		mButton_Hotbar_8 = initKeyboardButton( ref cWindow_KeyboardRemap.mButton_Hotbar_8 );
		mButton_Hotbar_9 = initKeyboardButton( ref cWindow_KeyboardRemap.mButton_Hotbar_9 );
		mButtonKB_CombatSpecial = initKeyboardButton( ref cWindow_KeyboardRemap.mButtonKB_CombatSpecial );
		
		// PC only
		if ( cUtil.isPC() )
		{
			mButtonKB_Interact.mKeySprite = cUtil.sprite_LoadFromResources( "PC_KeyIcons/PC_E" );
			mButtonKB_Inventory.mKeySprite = cUtil.sprite_LoadFromResources( "PC_KeyIcons/PC_C" );
			mButtonKB_Map.mKeySprite = cUtil.sprite_LoadFromResources( "PC_KeyIcons/PC_Tab" );
			mButtonKB_MapAlternate.mKeySprite = cUtil.sprite_LoadFromResources( "PC_KeyIcons/PC_M" );
			mButtonKB_MountBoost.mKeySprite = cUtil.sprite_LoadFromResources( "PC_KeyIcons/PC_Shift" );
			mButtonKB_RollJump.mKeySprite = cUtil.sprite_LoadFromResources( "PC_KeyIcons/PC_Space" );
			mButtonKB_Interact_Alternative.mKeySprite = cUtil.sprite_LoadFromResources( "PC_KeyIcons/PC_F" );
			mButtonKB_InteractionToggle.mKeySprite = cUtil.sprite_LoadFromResources( "PC_KeyIcons/PC_Q" );
			mButton_MouseButtonLeft.mKeySprite = cUtil.sprite_LoadFromResources( "PC_KeyIcons/PC_MouseL" );
			mButton_MouseButtonRight.mKeySprite = cUtil.sprite_LoadFromResources( "PC_KeyIcons/PC_MouseR" );
			mButtonKB_CombatSpecial.mKeySprite = cUtil.sprite_LoadFromResources( "PC_KeyIcons/PC_F" );
		}
		
		// touch
		for ( int i = 0; i < mTouch.Length; i++ )
		{
			mTouch[i] = new cTouch( this );
		}

		// joypad
		mJoypadWrapper = new cJoypadWrapper( this );
		
		// finish
		mHasKeyboardAndMouse = isMainPlayer && cUtil.isPC();
	}
	
	private cInputManagerButton initKeyboardButton( ref cWindow_KeyboardRemap_Sub r )
	{
		var g = new cInputManagerButton( 0, this, "", mButtonContainer );
		g.mLinkedKeyBoardRemapButton = r;
		return g;
	}


	// quick wrappers
	public static void setMouseCursor_RestoreDefault()
	{
		setMouseCursor( cCore.mInstance.m_MouseCursorTexture, cCore.mInstance.m_MouseCursorHotspot );
	}
	public static void setMouseCursor( Texture2D cursorIn )
	{
		setMouseCursor( cursorIn, Vector2.zero );
	}
	public static void setMouseCursor( Texture2D cursorIn, Vector2 offsetIn )
	{
		Cursor.SetCursor( cursorIn, offsetIn, CursorMode.Auto );
	}
	
	
	// important public functions
	public static int getDefaultInputType( cWindow w )
	{
		cPlayer p = ( w != null ) ? w.mLinkedPlayer : null;
		if ( p == null )
		{
			p = cPlayer.getMainPlayer();
		}
		if ( p != null )
		{
			return p.mInputManager_Mem.mMostRecentlyUsedInputMethod;
		}
		else
		{
			if ( !cUtil.isMobile() )
			{
				return MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD;
			}
			else
			{
				return MOSTRECENTLYUSEDINPUTMETHOD_TOUCH;
			}
		}
	}
	public bool canDoPassiveInteraceGameButtonClick()
	{
		if ( ( mLinkedPlayer.mCurrentlyControllingEntity == null ) || ( !mLinkedPlayer.mCurrentlyControllingEntity.isOK( true ) ) || ( mLinkedPlayer.mCurrentlyControllingEntity.isFishing() ) || ( cCardGameManager.isActive() ) )
		{
			return false;
		}
		return true;
	}
	public bool interaction_CanProcessInteraction()
	{
		if ( ( mControl_IsDoingStringInput ) || ( mControl_IsWaitingForXboxOne ) || ( mControl_IsPausedOverall ) || ( mControl_IsEntityDead ) || ( mControl_CanDoDialogueInput ) ) // for now
		{
			return false;
		}
		if ( mLinkedPlayer.mCurrentlyControllingEntity != null )
		{
			if ( mLinkedPlayer.mCurrentlyControllingEntity.mExtension_Automove != null )
			{
				return false;
			}
			if ( ( mLinkedPlayer.mCurrentlyControllingEntity.mWaypoint_Following != null ) && ( mLinkedPlayer.mCurrentlyControllingEntity.mWaypoint_Following.mIsActive ) )
			{
				return false;
			}
			if ( mLinkedPlayer.mCurrentlyControllingEntity.mAI_IsAttacking )
			{
				return false; // to remove the history of NPC's running to the NPC area if you button mashed speech
			}
			if ( mLinkedPlayer.mCurrentlyControllingEntity.mAI_IsLeaping )
			{
				return false; // to remove the history of NPC's running to the NPC area if you button mashed speech
			}
			if (
				 ( mLinkedPlayer.mCurrentlyControllingEntity.mExtension_Mount != null )
				 &&
				 ( mLinkedPlayer.mCurrentlyControllingEntity.mExtension_Mount.mState != cEntityExtension_Mount.MOUNTSTATE_ACTIVE )
				 &&
				 ( mLinkedPlayer.mCurrentlyControllingEntity.mExtension_Mount.mState != cEntityExtension_Mount.MOUNTSTATE_INACTIVE )
			     )
			{
				return false;
			}
		}
		return true;
	}
	public bool interaction_CanCastAbility()
	{
		if ( ( mControl_IsDoingStringInput ) || ( mControl_IsWaitingForXboxOne ) || ( mControl_IsPausedOverall ) || ( mControl_IsEntityDead ) || ( mControl_CanDoDialogueInput ) ) // for now
		{
			return false;
		}
		if ( mLinkedPlayer.mCurrentlyControllingEntity != null )
		{
			if ( ( mLinkedPlayer.mCurrentlyControllingEntity.mExtension_Automove != null ) && ( mLinkedPlayer.mCurrentlyControllingEntity.mExtension_Automove.mType != cEntityExtension_Automove.TYPE_LEAP ) )
			{
				return false;
			}
			if ( mLinkedPlayer.mCurrentlyControllingEntity.mWaypoint_Following != null )
			{
				return false;
			}
			if (
				 ( mLinkedPlayer.mCurrentlyControllingEntity.mExtension_Mount != null )
				 &&
				 ( mLinkedPlayer.mCurrentlyControllingEntity.mExtension_Mount.mState != cEntityExtension_Mount.MOUNTSTATE_ACTIVE )
				 &&
				 ( mLinkedPlayer.mCurrentlyControllingEntity.mExtension_Mount.mState != cEntityExtension_Mount.MOUNTSTATE_INACTIVE )
			     )
			{
				// mount is doing weird stuff?
				cUtil.log( "Cant cast ability! Mount state= " + mLinkedPlayer.mCurrentlyControllingEntity.mExtension_Mount.mState.ToString() );
				return false;
			}
		}

		return true;
	}


	// functions
	public bool anyKeyPressed_ExceptBack_ForMainMenu()
	{
		if ( cUtil.isPC() )
		{
			if ( mButton_MouseButtonLeft.isFreshPress( true ) )
			{
				return true;
			}
			if ( mButton_MouseButtonMiddle.isFreshPress( true ) )
			{
				return true;
			}
			if ( mButton_MouseButtonRight.isFreshPress( true ) )
			{
				return true;
			}
			if ( mButtonKB_Enter.isFreshPress( true ) )
			{
				return true;
			}
			if ( mButtonKB_RollJump.isFreshPress( true ) )
			{
				return true;
			}
			if ( mButtonKB_Up.isFreshPress( true ) )
			{
				return true;
			}
			if ( mButtonKB_Down.isFreshPress( true ) )
			{
				return true;
			}
			if ( mButtonKB_Left.isFreshPress( true ) )
			{
				return true;
			}
			if ( mButtonKB_Right.isFreshPress( true ) )
			{
				return true;
			}
		}
		else if ( cUtil.isMobile() )
		{
			if ( mAnyKeyPressed )
			{
				if ( ( mJoypadWrapper.mJoypadDevice != null ) && ( mJoypadWrapper.mJoypadDevice.getButton_Cancel().mIsFreshPress ) )
				{
					return false;
				}
				return true;
			}
		}
		return false;
	}
	
	
	public void reset_Everything( bool includeJoypad = true, bool isFromDeath = false )
	{
		mAnyKeyPressed = false;
		mGUIClickedThisFrame = false;
		
		// fishing
		mFishingTouchControl_Pressed = false;
		mFishingTouchControl_Pressed_WasFreshClick = false;
		
		// movement
		mMovementVector.x = 0.0f;
		mMovementVector.y = 0.0f;
		
		// combat
		mCombatVector.x = 0.0f;
		mCombatVector.y = 0.0f;
		
		// buttons - manually for 'master' buttons for clicking / combat'ing
		mButton_MouseButtonLeft.resetButton();
		mButton_MouseButtonRight.resetButton();
		mButton_MouseButtonMiddle.resetButton();
		mCombatPressed_WasActivatedFromALegitimateClick = false;

		// buttons - iterated for main list
		for ( int i = 0; i < mButtonContainer.mTotal; i++ )
		{
			( ( cInputManagerButton ) mButtonContainer.mData[i] ).resetButton();
		}
		
		// touches
		if ( mTouch != null )
		{
			for ( int i = 0; i < mTouch.Length; i++ )
			{
				mTouch[i].reset();
			}
		}
		
		// joypad
		if ( includeJoypad )
		{
			mJoypadWrapper.resetAll_( isFromDeath );
		}
	}
	public void reset_MovementAndCombatOnly()
	{
		mCombatPressed = false;
        mCombatPressed_WasActivatedFromALegitimateClick = false;
        mMovementVector.x = 0.0f;
		mMovementVector.y = 0.0f;
		mCombatVector.x = 0.0f;
		mCombatVector.y = 0.0f;
	}


	public void setMostRecentlyUsedInputMethod_Touch()
	{
		if ( cUtil.isConsole() )
		{
			return; // panels should always constantly be on one or the other
		}
		setMostRecentlyUsedInputMethod( MOSTRECENTLYUSEDINPUTMETHOD_TOUCH );
	}
	public void setMostRecentlyUsedInputMethod_Joypad()
	{
		setMostRecentlyUsedInputMethod( MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD );
	}
	public void setMostRecentlyUsedInputMethod_MouseKB()
	{
		if ( !cUtil.isPC() )
		{
			return;
		}
		if ( !mHasKeyboardAndMouse )
		{
			return;
		}
		setMostRecentlyUsedInputMethod( MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB );
	}
	public void setMostRecentlyUsedInputMethod( int methodIn, bool forceNow = false ) // only to be called internally from each of the three above, or a director / maingui that is in charge of this per player!
	{
		if ( ( mMostRecentlyUsedInputMethod == methodIn ) && ( !forceNow ) )
		{
			return;
		}
		
		cUtil.log( "Set input method=" + methodIn.ToString() );
		mMostRecentlyUsedInputMethod = methodIn;
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			if ( cCore.isInGame() && mLinkedPlayer.mPlayerWindow )
			{
				mLinkedPlayer.mPlayerWindow.setup_AsKeybMouse();
			}
			if ( mJoypadWrapper != null )
			{
				mJoypadWrapper.guiNav_SetActive( false );
			}
			Cursor.visible = true;
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_TOUCH )
		{
			if ( mHasKeyboardAndMouse )
			{
				Cursor.visible = false;
			}
			if ( cCore.isInGame() && mLinkedPlayer.mPlayerWindow )
			{
				mLinkedPlayer.mPlayerWindow.setup_AsTouch();
			}
			if ( cUtil.isNintendoSwitch() )
			{
				mJoypadWrapper.guiNav_SetHiddenAndInactiveWhilstTouchIsBeingUsed( true );
			}
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mHasKeyboardAndMouse )
			{
				Cursor.visible = false;
			}
			if ( cCore.isInGame() && mLinkedPlayer.mPlayerWindow )
			{
				mLinkedPlayer.mPlayerWindow.setup_AsJoypad();
			}
			if ( cUtil.isNintendoSwitch() )
			{
				mJoypadWrapper.guiNav_SetHiddenAndInactiveWhilstTouchIsBeingUsed( false );
			}
			
			if ( mJoypadWrapper != null )
			{
				mJoypadWrapper.guiNav_SetActive( true );
				mJoypadWrapper.guiNav_ProcessComeIntoScope_ForceLookForNew();
				if ( mJoypadWrapper.mJoypadDevice != null )
				{
					mJoypadWrapper.mJoypadDevice.allButtons_Reset();
				}
			}
		}
		cGUIManager.notifyInputTypeChanged( mLinkedPlayer );
	}

	
	public void sceneChange_PrepareForSceneChange()
	{
		reset_Everything();
		mJoypadWrapper.sceneChange_PrepareForSceneChange();
	}
	public void sceneChange_ResyncFromSceneChange()
	{
		reset_Everything();
		mJoypadWrapper.sceneChange_ResyncFromSceneChange();
	}
	
	// touches
	public cTouch findFreeTouch()
	{
		for ( int i = 0; i < mTouch.Length; i++ )
		{
			if ( !mTouch[i].mIsActive )
			{
				return mTouch[i];
			}
		}
		return null;
	}
	public cTouch findTouchFromFingerID( int fingerIDIn )
	{
		for ( int i = 0; i < mTouch.Length; i++ )
		{
			if ( ( mTouch[i].mIsActive ) && ( mTouch[i].mFingerID == fingerIDIn ) )
			{
				return mTouch[i];
			}
		}
		return null;
	}





	
	// update
	public void updateTouch()
	{
		if ( !cGameSettings.INPUT_TOUCH_USETOUCHINSTEADOFMOUSE )
		{
			return;
		}
		int t = Input.touchCount;
		if ( t > 0 )
		{
			setMostRecentlyUsedInputMethod_Touch();
		}
		for ( int i = 0; i < t; i++ )
		{
			Touch tt = Input.GetTouch( i );
			cTouch curr = this.findTouchFromFingerID( tt.fingerId );
			if ( curr != null )
			{
				curr.updateManual( ref tt );
			}
			else
			{
				curr = this.findFreeTouch();
				if ( curr != null )
				{
					curr.setTouch( ref tt );
					curr.updateManual( ref tt );
				}
			}
		}
	}
	public void updateMouse()
	{
		if ( ( !mHasKeyboardAndMouse ) || ( cGameSettings.INPUT_TOUCH_USETOUCHINSTEADOFMOUSE ) )
		{
			return;
		}
		
		mMousePos_UnityScreenPixels = ( Vector2 ) Input.mousePosition;
		mMousePos_UnityCameraUnits = cCamera.mCameraComponent.ScreenToViewportPoint( mMousePos_UnityScreenPixels );
		mMousePos_UnityCameraUnits_FromCentreOfScreen.x = mMousePos_UnityCameraUnits.x - 0.5f;
		mMousePos_UnityCameraUnits_FromCentreOfScreen.y = ( mMousePos_UnityCameraUnits.y - 0.5f ) * cUtil.mUnityHOverW;
		mMousePos_UnityCameraUnits_FromCentreOfScreen.Normalize();
		if ( mLinkedPlayer.mCurrentlyControllingEntity != null )
		{
			mMousePos_UnityCameraUnits_FromCurrentControllingEntity = cCamera.mCameraComponent.ScreenToWorldPoint( mMousePos_UnityScreenPixels );
			mMousePos_UnityCameraUnits_FromCurrentControllingEntity.x -= mLinkedPlayer.mCurrentlyControllingEntity.transform.position.x;
			mMousePos_UnityCameraUnits_FromCurrentControllingEntity.y -= mLinkedPlayer.mCurrentlyControllingEntity.transform.position.y;
			mMousePos_UnityCameraUnits_FromCurrentControllingEntity.Normalize();
		}
		else
		{
			mMousePos_UnityCameraUnits_FromCurrentControllingEntity = Vector2.zero;
		}
		
		// buttons
		mButton_MouseButtonLeft.updateAsMouse( 0 );
		mButton_MouseButtonRight.updateAsMouse( 1 );
		mButton_MouseButtonMiddle.updateAsMouse( 2 );
	}
	public void updateButtons()
	{
		if ( mHasKeyboardAndMouse )
		{
			for ( int i = 0; i < mButtonContainer.mTotal; i++ )
			{
				( ( cInputManagerButton ) mButtonContainer.mData[i] ).update( true );
			}
		}
		mJoypadWrapper.updateButtons();
	}

	
	
	
	// god function for checking keys-s
	public bool buttonWrapper_IsFreshPress_Cancel( bool flagDownIfTrue )
	{
		return buttonWrapper_IsFreshPress_Sub( mButtonKB_Escape, ( mJoypadWrapper.mJoypadDevice != null) ? mJoypadWrapper.mJoypadDevice.getButton_System_Back() : null, flagDownIfTrue );
	}
	public bool buttonWrapper_IsFreshPress_PauseMenu( bool flagDownIfTrue )
	{
		return buttonWrapper_IsFreshPress_Sub( mButtonKB_Escape, ( mJoypadWrapper.mJoypadDevice != null) ? mJoypadWrapper.mJoypadDevice.getButton_Game_PauseMenu() : null, flagDownIfTrue );
	}
	public bool buttonWrapper_IsFreshPress_QuickSave( bool flagDownIfTrue )
	{
		return buttonWrapper_IsFreshPress_Sub( mButtonKB_QuickSave, null, flagDownIfTrue );
	}
	public bool buttonWrapper_IsHeld_Beam()
	{
		return buttonWrapper_IsHeld_Sub( mButtonKB_RollJump, ( mJoypadWrapper.mJoypadDevice != null) ? mJoypadWrapper.mJoypadDevice.getButton_Game_Beam() : null );
	}
	public bool buttonWrapper_IsFreshPress_MountBoost( bool flagDownIfTrue )
	{
		return buttonWrapper_IsFreshPress_Sub( mButtonKB_MountBoost, ( mJoypadWrapper.mJoypadDevice != null) ? mJoypadWrapper.mJoypadDevice.getButton_Game_MountBoost() : null, flagDownIfTrue );
	}
	public bool buttonWrapper_IsFreshPress_CombatSpecialt( bool flagDownIfTrue )
	{
		if ( ( cUtil.isPC() ) && ( mButton_MouseButtonRight.isFreshPress( true ) ) )
		{
			return true;
		}
		return buttonWrapper_IsFreshPress_Sub( mButtonKB_CombatSpecial, ( mJoypadWrapper.mJoypadDevice != null) ? mJoypadWrapper.mJoypadDevice.getButton_Game_CombatSpecial() : null, flagDownIfTrue );
	}
	public bool buttonWrapper_IsFreshPress_Map( bool flagDownIfTrue )
	{
		return buttonWrapper_IsFreshPress_Sub( mButtonKB_Map, mButtonKB_MapAlternate, ( mJoypadWrapper.mJoypadDevice != null) ? mJoypadWrapper.mJoypadDevice.getButton_Game_Map() : null, flagDownIfTrue );
	}
	public bool buttonWrapper_IsFreshPress_Interact( bool flagDownIfTrue )
	{
		return buttonWrapper_IsFreshPress_Sub( mButtonKB_Interact, ( mJoypadWrapper.mJoypadDevice != null) ? mJoypadWrapper.mJoypadDevice.getButton_Game_Interact() : null, flagDownIfTrue );
	}
	public bool buttonWrapper_IsFreshPress_Interact_Alternative( bool flagDownIfTrue )
	{
		return buttonWrapper_IsFreshPress_Sub( mButtonKB_Interact_Alternative, ( mJoypadWrapper.mJoypadDevice != null) ? mJoypadWrapper.mJoypadDevice.getButton_Game_Interact_Alternative() : null, flagDownIfTrue );
	}
	public bool buttonWrapper_IsFreshPress_InteractionToggle( bool flagDownIfTrue )
	{
		return buttonWrapper_IsFreshPress_Sub( mButtonKB_InteractionToggle, ( mJoypadWrapper.mJoypadDevice != null) ? mJoypadWrapper.mJoypadDevice.getButton_Game_InteractionToggle() : null, flagDownIfTrue );
	}
	public bool buttonWrapper_IsFreshPress_Inventory( bool flagDownIfTrue )
	{
		return buttonWrapper_IsFreshPress_Sub( mButtonKB_Inventory, ( mJoypadWrapper.mJoypadDevice != null) ? mJoypadWrapper.mJoypadDevice.getButton_Game_Inventory() : null, flagDownIfTrue );
	}
	public bool buttonWrapper_IsFreshPress_InventoryClose_KeybOnly( bool flagDownIfTrue )
	{
		return buttonWrapper_IsFreshPress_Sub( mButtonKB_Inventory, mButtonKB_Escape, flagDownIfTrue );
	}
	public bool buttonWrapper_IsFreshPress_GUIReturn_KeybOnly( bool flagDownIfTrue )
	{
		return buttonWrapper_IsFreshPress_Sub( mButtonKB_Enter, null, flagDownIfTrue );
	}
	public bool buttonWrapper_IsFreshRelease_RollJump( bool flagDownIfTrue )
	{
		return buttonWrapper_IsFreshPress_Sub( mButtonKB_RollJump, ( mJoypadWrapper.mJoypadDevice != null) ? mJoypadWrapper.mJoypadDevice.getButton_Game_RollJump() : null, flagDownIfTrue );
	}	
	public bool buttonWrapper_IsFreshRelease_RollJump_SpecialTiming( bool flagDownIfTrue )
	{
		if ( ( mButtonKB_RollJump.mIsFreshRelease ) && ( mButtonKB_RollJump.mTimeSincePress < ( 0.32f ) ) )
		{
			return true;
		}
		cInputManagerButton g = ( mJoypadWrapper.mJoypadDevice != null ) ? mJoypadWrapper.mJoypadDevice.getButton_Game_RollJump() : null;
		if ( ( g != null ) && ( g.mIsFreshRelease ) && ( g.mTimeSincePress < ( 0.32f ) ) )
		{
			return true;
		}
		return false;
	}
	public bool buttonWrapper_OnScreenKeyboard_Confirm( bool flagDownIfTrue )
	{
		return buttonWrapper_IsFreshPress_Sub( null, ( mJoypadWrapper.mJoypadDevice != null) ? mJoypadWrapper.mJoypadDevice.mButton_Start : null, flagDownIfTrue );
	}
	public bool buttonWrapper_OnScreenKeyboard_Space( bool flagDownIfTrue )
	{
		return buttonWrapper_IsFreshPress_Sub( null, ( mJoypadWrapper.mJoypadDevice != null) ? mJoypadWrapper.mJoypadDevice.mButton_Triangle : null, flagDownIfTrue );
	}
	public bool buttonWrapper_OnScreenKeyboard_Case( bool flagDownIfTrue )
	{
		return buttonWrapper_IsFreshPress_Sub( null, ( mJoypadWrapper.mJoypadDevice != null) ? mJoypadWrapper.mJoypadDevice.getButton_OnScreenKeyboard_Case() : null, flagDownIfTrue );
	}
	public bool buttonWrapper_IsFreshPress_FishingReel()
	{
		return buttonWrapper_IsFreshPress_Sub( mButton_MouseButtonLeft, ( mJoypadWrapper.mJoypadDevice != null ) ? mJoypadWrapper.mJoypadDevice.getButton_Fishing_Reel() : null, false );
	}
	public bool buttonWrapper_IsHeld_FishingReel()
	{
		return ( ( mButton_MouseButtonLeft.mIsHeldDown ) || ( ( mJoypadWrapper.mJoypadDevice != null ) && mJoypadWrapper.mJoypadDevice.getButton_Fishing_Reel().mIsHeldDown ) );
	}
	
	public void buttonWrapper_ForceFlagDown_FishingReel()
	{
		if ( mHasKeyboardAndMouse )
		{
			mButton_MouseButtonLeft.mIsFreshPress = false;
		}
		if ( mJoypadWrapper.mJoypadDevice != null )
		{
			mJoypadWrapper.mJoypadDevice.getButton_Fishing_Reel().flagDownFreshPressOrRelease();
		}
	}


	public bool buttonWrapper_IsHeld_Sub( cInputManagerButton keyb, cInputManagerButton joyb )
	{
		if ( ( ( keyb != null ) && ( keyb.mIsHeldDown ) ) || ( ( joyb != null ) && ( joyb.mIsHeldDown ) ) ) // if ALREADY ready and waiting for animation, return
		{
			return true;
		}
		return false;
	}
	public bool buttonWrapper_IsFreshPress_Sub( cInputManagerButton keyb, cInputManagerButton joyb, bool flagDownIfTrue )
	{
		if ( ( ( keyb != null ) && ( keyb.mIsFreshPress ) ) || ( ( joyb != null ) && ( joyb.mIsFreshPress ) ) ) // if ALREADY ready and waiting for animation, return
		{
			if ( flagDownIfTrue )
			{
				if ( keyb != null ) { keyb.flagDownFreshPressOrRelease(); }
				if ( joyb != null ) { joyb.flagDownFreshPressOrRelease(); }
			}
			return true;
		}
		return false;
	}
	public bool buttonWrapper_IsFreshPress_Sub( cInputManagerButton keyb, cInputManagerButton keybOther, cInputManagerButton joyb, bool flagDownIfTrue )
	{
		if ( ( ( keyb != null ) && ( keyb.mIsFreshPress ) ) || ( ( keybOther != null ) && ( keybOther.mIsFreshPress ) ) || ( ( joyb != null ) && ( joyb.mIsFreshPress ) ) ) // if ALREADY ready and waiting for animation, return
		{
			if ( flagDownIfTrue )
			{
				if ( keyb != null ) { keyb.flagDownFreshPressOrRelease(); }
				if ( keybOther != null ) { keybOther.flagDownFreshPressOrRelease(); }
				if ( joyb != null ) { joyb.flagDownFreshPressOrRelease(); }
			}
			return true;
		}
		return false;
	}
	
	
	public Sprite buttonWrapper_GetSprite_FishingReel()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return mButton_MouseButtonLeft.mKeySprite;
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.getButton_Fishing_Reel().mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_Map()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return mButtonKB_Map.mKeySprite;
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.getButton_Game_Map().mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_Jump()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return mButtonKB_RollJump.mKeySprite;
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.getButton_Game_RollJump().mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_Beam()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return mButtonKB_RollJump.mKeySprite;
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.getButton_Game_Beam().mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_SpecialAttack()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return mButtonKB_Right.mKeySprite;
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.getButton_Game_CombatSpecial().mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_Boost()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return mButtonKB_MountBoost.mKeySprite;
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.getButton_Game_MountBoost().mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_ToggleCharacter()
	{
		return null;
	}
	
	public Sprite buttonWrapper_GetSprite_GUI_Submit()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return mButton_MouseButtonRight.mKeySprite;
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.getButton_GUINav_Submit().mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_GUI_CutsceneContine()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return mButton_MouseButtonLeft.mKeySprite;
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.getButton_GUINav_Submit().mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_GUI_Cancel()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return null;
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.getButton_GUINav_Cancel().mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_GUI_Move()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return mButton_MouseButtonLeft.mKeySprite;
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.getButton_GUINav_Drag().mKeySprite;
			}
		}
		return null;
	}

	public Sprite buttonWrapper_GetSprite_Interact()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return mButtonKB_Interact.mKeySprite;
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.getButton_Game_Interact().mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_Inventory()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return mButtonKB_Inventory.mKeySprite;
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.getButton_Game_Inventory().mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_InteractionToggle()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return mButtonKB_InteractionToggle.mKeySprite;
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.getButton_Game_InteractionToggle().mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_TakeAll()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.mButton_Triangle.mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_Interact_Alternative()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return mButtonKB_Interact_Alternative.mKeySprite;
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.getButton_Game_Interact_Alternative().mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_OnScreenKeyboard_BackSpace()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return null; // Keyb is visible
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.getButton_GUINav_Cancel().mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_OnScreenKeyboard_Confirm()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return null; // Keyb is visible
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.mButton_Start.mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_OnScreenKeyboard_Space()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return null; // Keyb is visible
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.mButton_Triangle.mKeySprite;
			}
		}
		return null;
	}
	public Sprite buttonWrapper_GetSprite_OnScreenKeyboard_Case()
	{
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			return null; // Keyb is visible
		}
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			if ( mJoypadWrapper.mJoypadDevice != null )
			{
				return mJoypadWrapper.mJoypadDevice.getButton_OnScreenKeyboard_Case().mKeySprite;
			}
		}
		return null;
	}

	
	public bool isEnteringOrExitingMount()
	{
		return ( ( mLinkedPlayer.mCurrentlyControllingEntity != null ) && ( mLinkedPlayer.mCurrentlyControllingEntity.mExtension_Mount != null ) && ( mLinkedPlayer.mCurrentlyControllingEntity.mExtension_Mount.isEnteringOrExitingOrStartingUp() ) );
	}
	
	
	
	public void inputFlow_Update()
	{
		// cache stuff so that theres a controlled order for switches!
		if ( ( cAppState_Game.mReturnToMainMenuRequested ) || ( cGameTimer.mPauseConditions[cGameTimer.PAUSECONDITION_APPSTATE_GOBACKTOMAINMENU] ) )
		{
			this.reset_Everything();
			return;
		}
		if ( ( ( cWindow_Message.mSpecificClassInstance != null ) && ( cWindow_Message.mSpecificClassInstance.mIsActive ) && ( cWindow_Message.mSpecificClassInstance.mLinkedPlayer != mLinkedPlayer ) ) )
		{
			this.reset_Everything();
			return;
		}
		// special case for keyboard remapping
		if ( cUtil.isPC() )
		{
			if ( cWindow_KeyboardRemap.isRemapping() )
			{
				if ( mLinkedPlayer.isMainPlayer() )
				{
					cWindow_KeyboardRemap.mSpecificClassInstance.detectButtonPressAndAssign();
					this.updateMouse();
					this.inputFlow_Update_GUIClicks(); // so you can evntually press 'back' to cancel the remap
				}
				return;
			}
		}
		
		// special case for joybutton remapping
		if ( cWindow_GamepadRemap.isRemapping() )
		{
			this.updateMouse();
			this.updateTouch();
			this.inputFlow_Update_GUIClicks();
			return;
		}
		
		
		if ( cFadeManager.isCurrentlyFadingToBlack() )
		{
			if ( ( cWindow_Respawn_CrystalBean.mSpecificClassInstance != null ) && ( cWindow_Respawn_CrystalBean.mSpecificClassInstance.mIsActive ) )
			{
				// let player click close respawn menu while screen going to black
			}
			else
			{
				this.reset_Everything();
				return;
			}
		}
		mControl_IsEnteringExitingMount = this.isEnteringOrExitingMount();
		if ( mLinkedPlayer.mCurrentlyControllingEntity != null )
		{
			if ( mLinkedPlayer.mCurrentlyControllingEntity.waypoint_HasOverride() )
			{
				this.reset_Everything();
				return;
			}
		}
		
		
		mGUIClickedThisFrame = false;
		mAnyKeyPressed = Input.anyKeyDown;
		mControl_IsChangingStage = cUtil.isChangingMapOrStage();
		mControl_IsEntityDead = ( mLinkedPlayer != null ) && ( mLinkedPlayer.mCurrentlyControllingEntity != null ) && ( mLinkedPlayer.mCurrentlyControllingEntity.mIsDead );
		mControl_IsWaitingForXboxOne = ( ( cWindow_Message.isWaiting_OrWaitingForXBOXOneSpecial() ) || ( cWindow_SuperMessage.isShowingXboxOneSpecial() ) );
		mControl_IsDoingStringInput = ( ( cWindow_Message.mSpecificClassInstance != null ) && ( cWindow_Message.mSpecificClassInstance.mLinkedPlayer == mLinkedPlayer ) && ( cWindow_Message.mSpecificClassInstance.mOnScreenKeyboardModule != null ) && ( cWindow_Message.mSpecificClassInstance.mOnScreenKeyboardModule.isActive() ) );
		mControl_IsDoingStringInput_IsMyPlayer = ( mControl_IsDoingStringInput && ( cWindow_Message.mSpecificClassInstance.mLinkedPlayer == mLinkedPlayer ) );
		mControl_IsPausedOverall = cGameTimer.mIsPausedOverall;
		mControl_CanDoMovementAndCombat = !mControl_IsPausedOverall && !cBattleManager.mIsActive && !mControl_IsEnteringExitingMount && !mGUIClickedThisFrame && cCore.mAppState_QuickBool_IsInGame && !cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen && ( mLinkedPlayer.mPlayerWindow != null ) && ( mLinkedPlayer.mPlayerWindow.getCanDoMovementAndCombatFromOpenWindows() ) && !cCardGameManager.isActive();
		mControl_CanDoCombat = mControl_CanDoMovementAndCombat;
		mControl_CanOpenOptions = !cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen && !mControl_IsEnteringExitingMount && !cCardGameManager.isActive();
		mControl_CanQuickSave = !cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen && ( mLinkedPlayer != null ) && ( mLinkedPlayer.mCurrentlyControllingEntity != null ) && !cCardGameManager.isActive();
		mControl_CanDoHotbarInput = !cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen && ( mLinkedPlayer.mCurrentlyControllingEntity != null ) && !mControl_IsEnteringExitingMount && !mLinkedPlayer.mDragAndDropManager.mIsActive && !cWindow_Dialogue.isActive() && !cWindow_Cutscene.isActive() && !cCardGameManager.isActive();
		mControl_CanDoDialogueInput = ( ( mLinkedPlayer.mCurrentlyControllingEntity != null ) && !mControl_IsWaitingForXboxOne && !mControl_IsEntityDead && ( cWindow_Dialogue.isActive() ) );
		mControl_Joypad_CanExpandHotbars = !mControl_CanDoDialogueInput && !mControl_IsEnteringExitingMount && !mControl_IsChangingStage && !mControl_IsEntityDead && !mControl_IsPausedOverall && !mControl_IsWaitingForXboxOne && !cCardGameManager.isActive();
		
		
		// update buttons
		this.updateMouse();
		this.updateTouch();
		this.updateButtons();
		
		// check for forcing between 'splash' and 'game'
		if ( mControl_IsWaitingForXboxOne )
		{
			this.reset_MovementAndCombatOnly();
		}
		
		
		// special cases for dialogue and strings, special case for splash
		if ( mControl_IsDoingStringInput )
		{
			this.reset_MovementAndCombatOnly();
			if ( mControl_IsDoingStringInput_IsMyPlayer )
			{
				this.inputFlow_General_StringInput();
				this.inputFlow_Update_GUIClicks();
			}
			return;
		}
		if ( mControl_CanDoDialogueInput )
		{
			this.inputFlow_Dialogue();
			this.inputFlow_Update_GUIClicks(); // So can click the link to quest info
			return;
		}
		
		if ( cWindow_LevelComplete.isActive() )
		{
			this.inputFlow_Update_GUIClicks();
			return;
		}
		if ( cWindow_Cutscene.isActive() )
		{
			this.inputFlow_Cutscene();
			return;
		}
		
		
		
		
		this.inputFlow_Process_EditorOnly();

		
		// splash and main
		if ( cCore.isInSplash() ) // cant test app flag since its launched LAST
		{
			this.inputFlow_Update_StateSplash();
		}
		else if ( cCore.isInMainMenu() ) // cant test app flag since its launched LAST
		{
			this.inputFlow_Update_MainMenu();
		}
		// game
		else if ( cCore.isInGame() )
		{
			this.inputFlow_Update_Game();
		}
	}
	public void inputFlow_Process_EditorOnly()
	{
		if ( !mLinkedPlayer.isMainPlayer() )
		{
			return;
		}
		
		// only when not uploaded
		if ( cUtil.isConsole() ) return;
		if ( !cUtil.isEditor() ) return;
		
		if ( Input.GetKeyDown( KeyCode.F1 ) )
		{
			cGameSettings.CHEAT_IMMORTAL = !cGameSettings.CHEAT_IMMORTAL;
		}
		
		if ( Input.GetKeyDown( KeyCode.F2 ) )
		{
			return;
		}
		
		if ( Input.GetKeyDown( KeyCode.F4 ) )
		{
			cGameSettings.CHEAT_IMMORTAL = true;
			
			// pick lvl to level to (average 3.5, because of endgame it should be fast until we can make quests hand out xp later)
			int myLvl = 7 - cUtil.randomInt( 0, 7 ); // RANDOMIZED SINCE A SAVE CAN BE CARRIED OVER TROUGH MULTIPLE 10 LVLS
			int stMelee = 0; int stArcher = 1; int stMage = 2; int stRandom = cUtil.randomInt( 0, stMage + 1 );
			
			// give exp so far
			cEntity e = cPlayer.getMainPlayer().mCurrentlyControllingEntity;
			while ( e.mPlayerData.mLevel < myLvl )
			{
				cGameChanger.exp_Give( e, e.mPlayerData.mEXPTNL + 1.0f, 1.0f, true, false );
			}
			for ( int pi = 0; pi < 2; pi++ )
			{
				if ( pi == 0 )
				{
					e = cPlayer.getMainPlayer().mCurrentlyControllingEntity;
				}
				else
				{
					e = cPlayer.getPlayer2().mCurrentlyControllingEntity;
				}
				for ( int i = 0; i < DBSkill.mTotal; i++ )
				{
					while ( e.mPlayerData.mSkill[i].mLevel < myLvl )
					{
						cGameChanger.skill_GiveExp( e, e.mPlayerData.mSkill[i], e.mPlayerData.mSkill[i].mEXPTNL + 1.0f, 1.0f, false );
					}
				}
				// get attributes based on random type
				e.mPlayerData.attribute_RecalcPointsLeft();
				int totalPtsAvailable = e.mPlayerData.mAttribute_PointsToSpend;
				if ( stRandom == stMelee )
				{
					e.mPlayerData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_STR] += ( int ) ( totalPtsAvailable * 0.60f );
					e.mPlayerData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_DEX] += ( int ) ( totalPtsAvailable * 0.11f );
					e.mPlayerData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_END] += ( int ) ( totalPtsAvailable * 0.25f );
					e.mPlayerData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_ITL] += ( int ) ( totalPtsAvailable * 0.02f );
					e.mPlayerData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_WIS] += ( int ) ( totalPtsAvailable * 0.02f );
				}
				else if ( stRandom == stArcher )
				{
					e.mPlayerData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_STR] += ( int ) ( totalPtsAvailable * 0.20f );
					e.mPlayerData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_DEX] += ( int ) ( totalPtsAvailable * 0.50f );
					e.mPlayerData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_END] += ( int ) ( totalPtsAvailable * 0.25f );
					e.mPlayerData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_ITL] += ( int ) ( totalPtsAvailable * 0.04f );
					e.mPlayerData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_WIS] += ( int ) ( totalPtsAvailable * 0.05f );
				}
				else if ( stRandom == stMage )
				{
					e.mPlayerData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_STR] += ( int ) ( totalPtsAvailable * 0.04f );
					e.mPlayerData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_DEX] += ( int ) ( totalPtsAvailable * 0.02f );
					e.mPlayerData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_END] += ( int ) ( totalPtsAvailable * 0.20f );
					e.mPlayerData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_ITL] += ( int ) ( totalPtsAvailable * 0.37f );
					e.mPlayerData.mAttribute_ManuallyAdded[cGameSettings.ATTRIBUTE_WIS] += ( int ) ( totalPtsAvailable * 0.37f );
				}
				for ( int i = 0; i < DBAbility.mTotal; i++ )
				{
					cGameChanger.ability_RequestUnlock_Fulfil( i, e, true );
				}
				// equip random armo
				if ( stRandom == stMelee )
				{
					for ( int i = 0; i < DBEquipSlot.mTotal; i++ )
					{
						cItem itemScanResultFromAll = cCommandManager.util_FindItemsOfTypeAndLevel( e.mInventory, i, myLvl, DBSkillTQ.rMelee, DBSkillTQ.rArmourHeavy );
						if ( itemScanResultFromAll != null )
						{
							cGameChanger.equip_RequestEquipItem( itemScanResultFromAll, e, i, false, true, false ); // ignore linked, DONT show aniamtion, yes hide goldfeedback
						}
					}
				}
				else if ( stRandom == stArcher )
				{
					for ( int i = 0; i < DBEquipSlot.mTotal; i++ )
					{
						cItem itemScanResultFromAll = cCommandManager.util_FindItemsOfTypeAndLevel( e.mInventory, i, myLvl, DBSkillTQ.rBows, DBSkillTQ.rCrossbows, DBSkillTQ.rDaggers, DBSkillTQ.rArmourAgile );
						if ( itemScanResultFromAll != null )
						{
							cGameChanger.equip_RequestEquipItem( itemScanResultFromAll, e, i, false, true, false ); // ignore linked, DONT show aniamtion, yes hide goldfeedback
						}
					}
				}
				else if ( stRandom == stMage )
				{
					for ( int i = 0; i < DBEquipSlot.mTotal; i++ )
					{
						cItem itemScanResultFromAll = cCommandManager.util_FindItemsOfTypeAndLevel( e.mInventory, i, myLvl, DBSkillTQ.rMagicalStaves, DBSkillTQ.rArmourMagic );
						if ( itemScanResultFromAll != null )
						{
							cGameChanger.equip_RequestEquipItem( itemScanResultFromAll, e, i, false, true, false ); // ignore linked, DONT show aniamtion, yes hide goldfeedback
						}
					}
				}
				// add a custom ability
				for ( int i = 0; i < e.mPlayerData.mHotbarMain.mHotbarSlot.Length; i++ )
				{
					if ( stRandom == stMage )
					{
						if ( cUtil.randomChance( 0.70f ) )
						{
							int startI = DBAbilityTQ.mAOE_Fire1.mIndexInDatabase;
							int endI = DBAbilityTQ.mAOE_Light3.mIndexInDatabase;
							
							e.mPlayerData.mHotbarMain.mHotbarSlot[i].set( null, DBAbility.mData[cUtil.randomInt( startI, endI + 1 )] );
						}
						else
						{
							e.mPlayerData.mHotbarMain.mHotbarSlot[i].set( e.mInventory.mItem[cUtil.randomInt( e.mInventory.mTotalInArray )], null );
						}
					}
					else
					{
						e.mPlayerData.mHotbarMain.mHotbarSlot[i].set( e.mInventory.mItem[cUtil.randomInt( e.mInventory.mTotalInArray )], null );
					}
				}
				// sync hotbar now
				e.mControlledByPlayer.mPlayerWindow.mWindow_Hotbar.sync();
				
				e.recalc_Entity();
			}
			
		}

		// debug main quest nav!
		if ( Input.GetKeyDown( KeyCode.F6 ) )
		{
			cNewGameManagerTQ.DEBUG_MAINQUESTPOSITIONS_Position--;
			if ( cNewGameManagerTQ.DEBUG_MAINQUESTPOSITIONS_Position < 0 )
			{
				cNewGameManagerTQ.DEBUG_MAINQUESTPOSITIONS_Position = cNewGameManagerTQ.DEBUG_MAINQUESTPOSITIONS.Length - 1;
			}
			var mp = cNewGameManagerTQ.DEBUG_MAINQUESTPOSITIONS[cNewGameManagerTQ.DEBUG_MAINQUESTPOSITIONS_Position];
			cGameChanger.teleport_SendAllPlayerEntitiesTo( mp.mX, mp.mY, mp.mMapIndex, cPlayer.getMainPlayer().mCurrentlyControllingEntity.mMapPosition );
		}
		if ( Input.GetKeyDown( KeyCode.F7 ) )
		{
			cNewGameManagerTQ.DEBUG_MAINQUESTPOSITIONS_Position++;
			if ( cNewGameManagerTQ.DEBUG_MAINQUESTPOSITIONS_Position >= cNewGameManagerTQ.DEBUG_MAINQUESTPOSITIONS.Length )
			{
				cNewGameManagerTQ.DEBUG_MAINQUESTPOSITIONS_Position = 0;
			}
			var mp = cNewGameManagerTQ.DEBUG_MAINQUESTPOSITIONS[cNewGameManagerTQ.DEBUG_MAINQUESTPOSITIONS_Position];
			cGameChanger.teleport_SendAllPlayerEntitiesTo( mp.mX, mp.mY, mp.mMapIndex, cPlayer.getMainPlayer().mCurrentlyControllingEntity.mMapPosition );
		}

		// create in-world guide
		if ( Input.GetKeyDown( KeyCode.F8 ) )
		{
			cGuideMaker.request_All();
		}
	}
	public void inputFlow_Update_StateSplash()
	{
	}
	public void inputFlow_Update_MainMenu()
	{
		// drag drop
		if ( mLinkedPlayer.mDragAndDropManager.mIsActive )
		{
			mLinkedPlayer.mDragAndDropManager.update();
		}
		
		// buttons and other stuff
		this.inputFlow_Update_GUIClicks();
	}
	public void inputFlow_Update_Game()
	{
		if ( mControl_IsEntityDead )
		{
			if ( cPlayer.m2PlayerModeActive )
			{
				cPlayer p = cPlayer.getOtherPlayer( mLinkedPlayer );
				if ( ( p != null ) && ( p.mCurrentlyControllingEntity != null ) && ( p.mCurrentlyControllingEntity.isOK( true ) ) )
				{
					if ( ( buttonWrapper_IsFreshPress_Interact( true ) ) )
					{
						cGameChanger.death_RespawnEntity_FlewfiesAdventureMidLevel( mLinkedPlayer.mCurrentlyControllingEntity, p.mCurrentlyControllingEntity );
						return;
					}
				}
			}
			var wRespawn = cWindow_Respawn_CrystalBean.mSpecificClassInstance;
			if ( ( wRespawn != null ) && ( wRespawn.mIsActive ) && ( wRespawn.mLinkedPlayer == mLinkedPlayer ) )
			{
				this.inputFlow_Update_GUIClicks( mControl_IsEntityDead ); // so you can button mash, even though the chat may be showing.
				return;
			}
		}
		
		// drag drop
		if ( mLinkedPlayer.mDragAndDropManager.mIsActive )
		{
			mLinkedPlayer.mDragAndDropManager.update();
		}
		
		// fishing?
		if ( ( mLinkedPlayer.mCurrentlyControllingEntity != null ) && ( mLinkedPlayer.mCurrentlyControllingEntity.isFishing() ) )
		{
			// check for main game buttons
			this.inputFlow_CheckButtons_Game_InGUI();
			
			// so that things like 'back' work on the transition screens and shit
			this.inputFlow_Update_GUIClicks(); // so that certain screen overlays can block stuff-s
			
			// update movement and combat
			if ( ( mControl_CanDoCombat ) && ( mControl_CanDoMovementAndCombat ) && ( cFishingGameManager.input_ShouldUpdateCombat( mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mFishingGameData ) ) )
			{
				this.updateCombat();
			}
			else
			{
				// reset combat here for generous-s sake
				mCombatPressed = false;
				mCombatPressed_WasActivatedFromALegitimateClick = false;
				mCombatVector.x = 0.0f;
				mCombatVector.y = 0.0f;
			}
			
			// do NOT edit any movementvector code during fishing because I can never anticipate what it will be needed for next
			mMovementVector.x = 0.0f;
			mMovementVector.y = 0.0f;

			// fishing specific input
			cFishingGameManager.input_Update( mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mFishingGameData, this );
		}
		
		// not fishing
		else
		{
			// update hotbar shortcuts (no shortcuts while fishing, keys r used)
			if ( mControl_CanDoHotbarInput )
			{
				this.inputFlow_HotbarShortcuts();
			}

			// main game buttons (no buttons while fishing, keys r used)
			this.inputFlow_CheckButtons_Game_InGUI();

			// so that things like 'back' work on the transition screens and shit
			this.inputFlow_Update_GUIClicks(); // so that certain screen overlays can block stuff-s

			// normal game movement and combat
			if ( mControl_CanDoMovementAndCombat )
			{
				this.inputFlow_CheckButtons_Game_NoGUIOpen();
				this.updateMovement();
				if ( mControl_CanDoCombat ) // can wait here as well
				{
					this.updateCombat();
				}
			}
			else
			{
				mCombatPressed_WasActivatedFromALegitimateClick = false;
				mCombatPressed = false;
				mMovementVector.x = 0.0f; mMovementVector.y = 0.0f;
				mCombatVector.x = 0.0f; mCombatVector.y = 0.0f;
			}
		}
		
		// more gui
		cGUIManager.smartBox_UpdateWindows();
	}
	
	
	
	public void inputFlow_Update_GUIClicks( bool playerIsDead = false )
	{
        mClickInfo.mIsPlayerDead = playerIsDead;

		// JOYBUTTONS FIRST
		// respect selected = part of the same chain
		this.mJoypadWrapper.guiNav_Update();
		{
			if ( this.mJoypadWrapper.guiNav_CheckForClicks( mClickInfo ) )
			{
				// clear main input - resetting screen to black
				mAnyKeyPressed = false;
				return;
			}
		}
		
		
		// then pass onto other buttons
		if ( cGameSettings.INPUT_TOUCH_USETOUCHINSTEADOFMOUSE )
		{
			mFishingTouchControl_Pressed = false;
			mFishingTouchControl_Pressed_WasFreshClick = false;
			for ( int i = 0; i < mTouch.Length; i++ )
			{
				if ( mTouch[i].mIsActive )
				{
					if ( mTouch[i].isFreshPress )
					{
						this.inputFlow_Update_GUIClicks_Sub( mClickInfo.setAsTouch( mTouch[i] ) );
					}
					if ( ( !mGUIClickedThisFrame ) && ( mTouch[i].mIsActive ) && ( mLinkedPlayer != null ) && ( mLinkedPlayer.mCurrentlyControllingEntity != null ) && ( mLinkedPlayer.mCurrentlyControllingEntity.isFishing() ) )
					{
						mFishingTouchControl_Pressed = true;
						if ( mTouch[i].isFreshPress )
						{
							mFishingTouchControl_Pressed_WasFreshClick = true;
						}
					}
				}
			}
		}
		else
		{
			// left
			if ( mButton_MouseButtonLeft.mIsFreshPress )
			{
                this.inputFlow_Update_GUIClicks_Sub( mClickInfo.setAsMouse_LeftClick( mMousePos_UnityScreenPixels ) );
			}
			// right
			if ( mButton_MouseButtonRight.mIsFreshPress )
			{
                this.inputFlow_Update_GUIClicks_Sub( mClickInfo.setAsMouse_RightClick( mMousePos_UnityScreenPixels ) );
            }
		}
		
		
		
	}

	private bool inputFlow_Update_GUIClicks_Sub( cClickInfo clickInfoIn )
	{
		if ( cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen )
		{
			// first check highest window
			if ( ( cWindow_SuperMessage.mSpecificClassInstance != null ) && ( cWindow_SuperMessage.mSpecificClassInstance.mIsActive ) )
			{
				if ( cWindow_SuperMessage.mSpecificClassInstance.button_CheckClicks( clickInfoIn ) )
				{
					mGUIClickedThisFrame = true;
					return true;
				}
				return false; // If I dont return here, I get buttons below Superchat, and thats not expected
			}
			if ( ( cWindow_Message.mSpecificClassInstance != null ) && ( cWindow_Message.mSpecificClassInstance.mIsActive ) )
			{
				if ( cWindow_Message.mSpecificClassInstance.button_CheckClicks( clickInfoIn ) )
				{
					mGUIClickedThisFrame = true;
					return true;
				}
				return false; // If I dont return here, I get buttons below Message
			}
			if ( ( cWindow_Fullmap.mSpecificClassInstance != null ) && ( cWindow_Fullmap.mSpecificClassInstance.mIsActive ) )
			{
				if ( cWindow_Fullmap.mSpecificClassInstance.button_CheckClicks( clickInfoIn ) )
				{
					mGUIClickedThisFrame = true;
					return true;
				}
				return false; // If I dont return here, I get buttons below Message
			}
			
			// now test critical windows
			for ( int i = 0; i < cGUIManager.mWindowContainer_Total; i++ )
			{
				if ( ( cGUIManager.mWindowContainer[i].mWindowType == cWindow.WINDOWTYPE_CRITICAL ) && ( cGUIManager.mWindowContainer[i].button_CheckClicks( clickInfoIn ) ) )
				{
					mGUIClickedThisFrame = true;
					return true;
				}
			}
		}
		else
		{
			// check other
			for ( int i = 0; i < cGUIManager.mWindowContainer_Total; i++ )
			{
				if ( cGUIManager.mWindowContainer[i].button_CheckClicks( clickInfoIn ) )
				{
					mGUIClickedThisFrame = true;
					return true;
				}
				if ( ( cGUIManager.mWindowContainer[i].mDontAllowButtonClicksPastThis ) && ( cGUIManager.mWindowContainer[i].mLinkedPlayer == mLinkedPlayer ) )
				{
					break;
				}
			}
			
			// BEGIN TOUCH THUMBSTICKS CLICK CHECK
			// DONT trigger a gui click here - just put the damn thing there! cause by pressing a button, the G component shouldve been taken out of scope!
			if
			(
				( !cUtil.isNintendoSwitch() )
				&&
				( clickInfoIn.mTouch != null ) && ( cGameSettings.INPUT_TOUCH_FLOATINGTHUMBSTICKS ) && ( cGameSettings.INPUT_TOUCH_USETOUCHINSTEADOFMOUSE )
				&&
				( cWindow_Thumbpads.mSpecificClassInstance != null )
			)
			{
				if ( clickInfoIn.mTouch.mPosition_UnityScreenPixels.x < cUtil.screen_GetHalfW() )
				{
					if ( cWindow_Thumbpads.mSpecificClassInstance.mThumbpad_Movement.mCurrentTouch == null )
					{
						cWindow_Thumbpads.mSpecificClassInstance.mThumbpad_Movement.setCurrentTouch( clickInfoIn.mTouch );
						cWindow_Thumbpads.mSpecificClassInstance.setOuterRingPositions();
					}
				}
				else
				{
					if ( cWindow_Thumbpads.mSpecificClassInstance.mThumbpad_Combat.mCurrentTouch == null )
					{
						cWindow_Thumbpads.mSpecificClassInstance.mThumbpad_Combat.setCurrentTouch( clickInfoIn.mTouch );
						cWindow_Thumbpads.mSpecificClassInstance.setOuterRingPositions();
					}
				}
			}
			// END TOUCH THUMBSTICKS CLICK CHECK
		}
		
		return false;
	}
	public void inputFlow_General_StringInput()
	{
		cGUIModule_OnScreenKeyboard mk = cWindow_Message.mSpecificClassInstance.mOnScreenKeyboardModule;
		if ( mk == null ) return;
		
		if ( cUtil.isPC() )
		{
			string s = Input.inputString;
			for ( int i = 0; i < s.Length; i++ )
			{
				char c = s[i];
				if ( c == ( char ) 8 ) // backspace
				{
					mk.modify_Backspace();
					mk.setButtonAlphaFromKeypress( mk.mButton_Backspace );
				}
				else if ( ( c == '\n' ) || ( c == '\r' ) ) // enter
				{
					cWindow_Message.mSpecificClassInstance.button_OKClicked();
				}
				else if ( mk.modify_AddString( c + "" ) )
				{
					mk.setButtonAlphaFromKeypress( mk.getKeyButtonFromChar( c ) );
				}
			}
			if ( Input.GetKeyDown( KeyCode.LeftArrow ) )
			{
				mk.modify_CursorPosition( -1 );
				mk.setButtonAlphaFromKeypress( mk.mButton_ArrowL );
			}
			else if ( Input.GetKeyDown( KeyCode.RightArrow ) )
			{
				mk.modify_CursorPosition( 1 );
				mk.setButtonAlphaFromKeypress( mk.mButton_ArrowR );
			}
			else if ( Input.GetKeyDown( KeyCode.Delete ) )
			{
				mk.modify_Delete();
			}
		}
		if (
			  ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
			  ||
			  ( cUtil.isNintendoSwitch() )
		)
		{
			// press to 'do a specific link' from any ui object, HOWEVER not joy number buttons since theyre generic 'press here' for each wwindow that doesnt consider problemswith other uis
			if ( ( this.buttonWrapper_OnScreenKeyboard_Confirm( true ) ) && ( cWindow_Message.mSpecificClassInstance.mButton_No != mJoypadWrapper.mGUINav_CurrentButton ) /*to prevent enter button on keyb in message win of caps, which cancels instead of triggers caps*/ )
			{
				cWindow_Message.mSpecificClassInstance.button_OKClicked();
			}
			if ( this.buttonWrapper_OnScreenKeyboard_Space( true ) )
			{
				mk.modify_AddString( " " );
				mk.setButtonAlphaFromKeypress( mk.mButton_Space );
			}
			if ( this.buttonWrapper_OnScreenKeyboard_Case( true ) )
			{
				mk.toggleCase();
				mk.setButtonAlphaFromKeypress( mk.mButton_Case );
			}
		}
	}
	public void inputFlow_CheckButtons_Game_InGUI()
	{
		if ( ( cWindow_Fullmap.mSpecificClassInstance != null ) && ( cWindow_Fullmap.mSpecificClassInstance.mIsActive ) && ( !cWindow_Message.mSpecificClassInstance.mIsActive ) )
		{
			mMovementVector_GUI.x = 0.0f;
			mMovementVector_GUI.y = 0.0f;
			if ( ( mHasKeyboardAndMouse ) && ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB ) )
			{
				if ( ( cUtil.isPC() ) && ( cWindow_KeyboardRemap.mHasLoadedAUserSetting ) )
				{
					mMovementVector_GUI.x = ( mButtonKB_Left.mIsHeldDown ) ? ( -1.0f ) : ( ( mButtonKB_Right.mIsHeldDown ) ? ( 1.0f ) : ( 0.0f ) );
					mMovementVector_GUI.y = ( mButtonKB_Down.mIsHeldDown ) ? ( -1.0f ) : ( ( mButtonKB_Up.mIsHeldDown ) ? ( 1.0f ) : ( 0.0f ) );
				}
				else
				{
					mMovementVector_GUI.x = Input.GetAxis( "Horizontal" );
					mMovementVector_GUI.y = Input.GetAxis( "Vertical" );
				}
			}
			// joypad
			else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
			{
				mJoypadWrapper.getCombat_AddToVector( ref mMovementVector_GUI );
			}
			// touch
			else if ( ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_TOUCH ) && ( !cUtil.isNintendoSwitch() ) )
			{
				cWindow_Thumbpads.getMovement_AddToVector( ref mMovementVector_GUI );
			}
			mMovementVector_GUI.x = Mathf.Clamp( mMovementVector_GUI.x, -1.0f, 1.0f );
			mMovementVector_GUI.y = Mathf.Clamp( mMovementVector_GUI.y, -1.0f, 1.0f );
			
			if ( ( cWindow_Fullmap.mSpecificClassInstance.mContext_Requested == cWindow_Fullmap.CONTEXT_NORMAL ) || ( cWindow_Fullmap.mSpecificClassInstance.mContext_Requested == cWindow_Fullmap.CONTEXT_FISHINGMAP ) )
			{
				if ( this.buttonWrapper_IsFreshPress_Map( true ) )
				{
					cWindow_Fullmap.mSpecificClassInstance.setActive( false );
				}
			}
		}
		else
		{
			mMovementVector_GUI = Vector2.zero;
			// check inventory close
			if ( mHasKeyboardAndMouse )
			{
				// check i key close first
				if ( ( mLinkedPlayer.mPlayerWindow != null ) && ( mLinkedPlayer.mPlayerWindow.mWindow_Inventory_Player != null ) && ( mLinkedPlayer.mPlayerWindow.mWindow_Inventory_Player.mIsActive ) && ( this.buttonWrapper_IsFreshPress_InventoryClose_KeybOnly( true ) ) )
				{
					mButtonKB_Escape.flagDownFreshPressOrRelease();
					mButtonKB_Inventory.flagDownFreshPressOrRelease();
					mLinkedPlayer.mPlayerWindow.closeAll_PlayerMenuType_Windows();
					return;
				}
				else if ( this.buttonWrapper_IsFreshPress_GUIReturn_KeybOnly( true ) )
				{
					mButtonKB_Escape.flagDownFreshPressOrRelease();
					mButtonKB_Inventory.flagDownFreshPressOrRelease();
					if ( cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen )
					{
						// try to trigger the 'main' of a critical window - like EXIT for the charselect
						for ( int i = 0; i < cGUIManager.mWindowContainer_Total; i++ )
						{
							if ( ( cGUIManager.mWindowContainer[i].mLinkedPlayer == mLinkedPlayer ) && ( cGUIManager.mWindowContainer[i].mWindowType == cWindow.WINDOWTYPE_CRITICAL ) )
							{
								if ( cGUIManager.mWindowContainer[i].button_HandleEnterPressedOn() )
								{
									return;
								}
							}
						}
					}
					else
					{
						// try to trigger the 'main' of a normal button - ope version as critical
						for ( int i = 0; i < cGUIManager.mWindowContainer_Total; i++ )
						{
							if ( ( cGUIManager.mWindowContainer[i].mLinkedPlayer == mLinkedPlayer ) && ( cGUIManager.mWindowContainer[i].mWindowType == cWindow.WINDOWTYPE_NONCRITICAL ) )
							{
								if ( cGUIManager.mWindowContainer[i].button_HandleEnterPressedOn() )
								{
									return;
								}
							}
						}
					}
					return;
				}
			}
			if ( ( cWindow_PauseMenu.mSpecificClassInstance != null ) && ( cWindow_PauseMenu.mSpecificClassInstance.mIsActive ) )
			{
				// not other menu open
				if ( ( this.buttonWrapper_IsFreshPress_PauseMenu( true ) ) )
				{
					cWindow_PauseMenu.mSpecificClassInstance.button_HandleCancelOrBackRequest( null );
				}
			}
			else if ( ( cWindow_Options.mSpecificClassInstance != null ) && ( cWindow_Options.mSpecificClassInstance.mIsActive ) )
			{
				if ( ( this.buttonWrapper_IsFreshPress_PauseMenu( true ) ) )
				{
					cWindow_Options.mSpecificClassInstance.button_HandleCancelOrBackRequest( null );
				}
			}
		}
		
	}
	public void inputFlow_CheckButtons_Game_NoGUIOpen()
	{
		// quick save = check again because GUI could have been opened
		if ( mControl_CanQuickSave )
		{
			if ( buttonWrapper_IsFreshPress_QuickSave( true ) )
			{
				return;
			}
		}
		
		
		// options
		if ( mControl_CanOpenOptions )
		{
			if ( buttonWrapper_IsFreshPress_PauseMenu( true ) )
			{
				if ( cWindow_PauseMenu.mSpecificClassInstance != null )
				{
					cWindow_PauseMenu.mSpecificClassInstance.setActive_OverrideLinkedPlayer_ONLY_FOR_SHARED_WINDOWS( true, mLinkedPlayer );
				}
				else if ( cWindow_Options.mSpecificClassInstance != null )
				{
					cWindow_Options.mSpecificClassInstance.setActive_OverrideLinkedPlayer_ONLY_FOR_SHARED_WINDOWS( true, mLinkedPlayer );
				}
				return;
			}
		}
		
		// big map
		if ( buttonWrapper_IsFreshPress_Map( true ) )
		{
			cWindow_Fullmap.mSpecificClassInstance.setActive_Context_Normal( mLinkedPlayer );
			return;
		}
		
		// jump
		if ( ( cLevelManager.mCurrentLevelData != null ) && ( !cLevelManager.mCurrentLevelData.isTopdown() ) ) // indepedent of what is actually set in-level-settings
		{
			// good 'jump'-s for any movement style, as game develops
			if ( this.buttonWrapper_IsFreshRelease_RollJump( true ) )
			{
				if ( mLinkedPlayer.mCurrentlyControllingEntity )
				{
					if ( cGameSettings.RULE_ENTITY_CANJUMP )
					{
						mLinkedPlayer.mCurrentlyControllingEntity.jump_RequestJump();
					}
					else if ( cGameSettings.RULE_ENTITY_CANROLL )
					{
						mLinkedPlayer.mCurrentlyControllingEntity.roll_Player_RequestRoll( mMovementVector );
					}
				}
				return;
			}
		}
		// boosts - but thats a manager only function!
		if ( ( mLinkedPlayer.mCurrentlyControllingEntity != null ) && ( mLinkedPlayer.mCurrentlyControllingEntity.isInMount() ) && ( buttonWrapper_IsFreshPress_MountBoost( true ) ) )
		{
			if ( mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.MountBoost_Request() )
			{
				return;
			}
		}
		// beaaaaam - but thats a manager only function!
		if ( ( mLinkedPlayer.mCurrentlyControllingEntity != null ) && ( mLinkedPlayer.mCurrentlyControllingEntity.isInMount() ) && ( buttonWrapper_IsFreshPress_CombatSpecialt( true ) ) )
		{
			cCombatManager.combat_PlayerRequestShoot_Special( mLinkedPlayer.mCurrentlyControllingEntity, mLinkedPlayer.mInputManager_Mem.mCombatVector );
		}
		
		// interaction handling
		cInteractionManager interactionManager = mLinkedPlayer.getInteractionManager();
		if ( this.buttonWrapper_IsFreshPress_Interact( true ) )
		{
			if ( mLinkedPlayer.mCurrentlyControllingEntity != null ) mLinkedPlayer.mCurrentlyControllingEntity.isInMount();
			if ( interactionManager != null )
			{
				interactionManager.interaction_RequestProcess();
			}
			return;
		}
		else if ( ( interactionManager != null ) && ( interactionManager.isActive() ) )
		{
			if ( this.buttonWrapper_IsFreshPress_Interact_Alternative( true ) )
			{
				if ( mLinkedPlayer.mCurrentlyControllingEntity != null ) mLinkedPlayer.mCurrentlyControllingEntity.isInMount();
				interactionManager.interaction_RequestProcess( true );
				return;
			}
			if ( this.buttonWrapper_IsFreshPress_InteractionToggle( true ) )
			{
				cUtil.log( "Interaction Toggle 1" );
				if ( mLinkedPlayer.mCurrentlyControllingEntity != null ) mLinkedPlayer.mCurrentlyControllingEntity.isInMount();
				cUtil.log( "Interaction Toggle 3" );
				if ( interactionManager != null )
				{
					cUtil.log( "Interaction Toggle 4" );
					interactionManager.requestToggle();
				}
				return;
			}
		}
		
		// check inventory NOT CRIT for kb
		this.buttonWrapper_IsFreshPress_Inventory( true );
	}
	public void inputFlow_Dialogue()
	{
		if ( cGameTimer.isPaused_Except
			 (
					cGameTimer.PAUSECONDITION_GUI_DIALOGUEOPEN,
					cGameTimer.PAUSECONDITION_GUI_CUTSCENEOPEN,
					cGameTimer.PAUSECONDITION_GUI_PADLOCK
			   )
		   )
		{
			return;
		}
		
		bool editor = cUtil.isEditor();
		if ( ( !cDialogueManager.mChoice_IsActive ) || ( cWindow_Dialogue.mSpecificClassInstance.mCurrentState == cWindow_Dialogue.STATE_SHOWING_PLAYINGTEXT ) ) // can continue button mash as long as is NOT in choice prompt mode
		{
			if ( mTouch != null )
			{
				for ( int i = 0; i < mTouch.Length; i++ )
				{
					if ( ( mTouch[i] != null ) && ( mTouch[i].isFreshPress ) )
					{
						cWindow_Dialogue.mSpecificClassInstance.input_ProcessClick();
						mTouch[i].isFreshPress = false;
						return;
					}
				}
			}
			if ( ( this.mButton_MouseButtonLeft.isFreshPress( true ) ) || ( this.mButton_MouseButtonRight.isFreshPress( true ) ) || ( this.buttonWrapper_IsFreshPress_Cancel( true ) ) || ( this.buttonWrapper_IsFreshPress_Interact( true ) ) || ( this.buttonWrapper_IsFreshPress_InteractionToggle( true ) ) || ( this.buttonWrapper_IsFreshPress_Interact_Alternative( true ) ) || ( this.buttonWrapper_IsFreshPress_Inventory( true ) ) || ( this.buttonWrapper_IsFreshPress_PauseMenu( true ) ) || ( this.buttonWrapper_IsFreshRelease_RollJump_SpecialTiming( true ) ) )
			{
				cWindow_Dialogue.mSpecificClassInstance.input_ProcessClick();
			}
		}
	}
	public void inputFlow_Cutscene()
	{
		if ( cGameTimer.isPaused_Except( cGameTimer.PAUSECONDITION_GUI_CUTSCENEOPEN ) )
		{
			return;
		}
		if ( mTouch != null )
		{
			for ( int i = 0; i < mTouch.Length; i++ )
			{
				if ( ( mTouch[i] != null ) && ( mTouch[i].isFreshPress ) )
				{
					cWindow_Cutscene.mSpecificClassInstance.input_ProcessClick( mLinkedPlayer );
					mTouch[i].isFreshPress = false;
					return;
				}
			}
		}
		if ( ( this.mButton_MouseButtonLeft.isFreshPress( true ) ) || ( this.mButton_MouseButtonRight.isFreshPress( true ) ) || ( this.buttonWrapper_IsFreshPress_Cancel( true ) ) || ( this.buttonWrapper_IsFreshPress_Interact( true ) ) || ( this.buttonWrapper_IsFreshPress_InteractionToggle( true ) ) || ( this.buttonWrapper_IsFreshPress_Interact_Alternative( true ) ) || ( this.buttonWrapper_IsFreshPress_Inventory( true ) ) || ( this.buttonWrapper_IsFreshPress_PauseMenu( true ) ) || ( this.buttonWrapper_IsFreshRelease_RollJump_SpecialTiming( true ) ) )
		{
			cWindow_Cutscene.mSpecificClassInstance.input_ProcessClick( mLinkedPlayer );
		}
	}
	
	public void inputFlow_HotbarShortcuts()
	{
		cEntity selEntity = mLinkedPlayer.mCurrentlyControllingEntity;
		if ( selEntity == null ) return;
		if ( mHasKeyboardAndMouse )
		{
			if ( mButton_Hotbar_0.isFreshPress( true ) )
			{
				cGameChanger.hotbar_RequestProcess( selEntity, 0 );
			}
			if ( mButton_Hotbar_1.isFreshPress( true ) )
			{
				cGameChanger.hotbar_RequestProcess( selEntity, 1 );
			}
			if ( mButton_Hotbar_2.isFreshPress( true ) )
			{
				cGameChanger.hotbar_RequestProcess( selEntity, 2 );
			}
			if ( mButton_Hotbar_3.isFreshPress( true ) )
			{
				cGameChanger.hotbar_RequestProcess( selEntity, 3 );
			}
			if ( mButton_Hotbar_4.isFreshPress( true ) )
			{
				cGameChanger.hotbar_RequestProcess( selEntity, 4 );
			}
			if ( mButton_Hotbar_5.isFreshPress( true ) )
			{
				cGameChanger.hotbar_RequestProcess( selEntity, 5 );
			}
			if ( mButton_Hotbar_6.isFreshPress( true ) )
			{
				cGameChanger.hotbar_RequestProcess( selEntity, 6 );
			}
			if ( mButton_Hotbar_7.isFreshPress( true ) )
			{
				cGameChanger.hotbar_RequestProcess( selEntity, 7 );
			}
			if ( mButton_Hotbar_8.isFreshPress( true ) )
			{
				cGameChanger.hotbar_RequestProcess( selEntity, 8 );
			}
			if ( mButton_Hotbar_9.isFreshPress( true ) )
			{
				cGameChanger.hotbar_RequestProcess( selEntity, 9 );
			}
		}
		if ( mJoypadWrapper.mIsUsingJoypad )
		{
			if ( ( mJoypadWrapper.mHotbar_IsHoldingBindButton_L2 ) || ( mJoypadWrapper.mHotbar_IsHoldingBindButton_R2 ) )
			{
				if ( mJoypadWrapper.mJoypadDevice.mButton_DPad_U.mIsFreshPress )
				{
					mJoypadWrapper.mJoypadDevice.mButton_DPad_U.flagDownFreshPressOrRelease();
					mJoypadWrapper.hotbar_HandleClicked( 0, mJoypadWrapper.mHotbar_IsHoldingBindButton_L2, mJoypadWrapper.mHotbar_IsHoldingBindButton_R2 );
				}
				if ( mJoypadWrapper.mJoypadDevice.mButton_DPad_R.mIsFreshPress )
				{
					mJoypadWrapper.mJoypadDevice.mButton_DPad_R.flagDownFreshPressOrRelease();
					mJoypadWrapper.hotbar_HandleClicked( 1, mJoypadWrapper.mHotbar_IsHoldingBindButton_L2, mJoypadWrapper.mHotbar_IsHoldingBindButton_R2 );
				}
				if ( mJoypadWrapper.mJoypadDevice.mButton_DPad_D.mIsFreshPress )
				{
					mJoypadWrapper.mJoypadDevice.mButton_DPad_D.flagDownFreshPressOrRelease();
					mJoypadWrapper.hotbar_HandleClicked( 2, mJoypadWrapper.mHotbar_IsHoldingBindButton_L2, mJoypadWrapper.mHotbar_IsHoldingBindButton_R2 );
				}
				if ( mJoypadWrapper.mJoypadDevice.mButton_DPad_L.mIsFreshPress )
				{
					mJoypadWrapper.mJoypadDevice.mButton_DPad_L.flagDownFreshPressOrRelease();
					mJoypadWrapper.hotbar_HandleClicked( 3, mJoypadWrapper.mHotbar_IsHoldingBindButton_L2, mJoypadWrapper.mHotbar_IsHoldingBindButton_R2 );
				}
				if ( mJoypadWrapper.mJoypadDevice.mButton_Triangle.mIsFreshPress )
				{
					mJoypadWrapper.mJoypadDevice.mButton_Triangle.flagDownFreshPressOrRelease();
					mJoypadWrapper.hotbar_HandleClicked( 4, mJoypadWrapper.mHotbar_IsHoldingBindButton_L2, mJoypadWrapper.mHotbar_IsHoldingBindButton_R2 );
				}
				if ( mJoypadWrapper.mJoypadDevice.mButton_Circle.mIsFreshPress )
				{
					mJoypadWrapper.mJoypadDevice.mButton_Circle.flagDownFreshPressOrRelease();
					mJoypadWrapper.hotbar_HandleClicked( 5, mJoypadWrapper.mHotbar_IsHoldingBindButton_L2, mJoypadWrapper.mHotbar_IsHoldingBindButton_R2 );
				}
				if ( mJoypadWrapper.mJoypadDevice.mButton_Cross.mIsFreshPress )
				{
					mJoypadWrapper.mJoypadDevice.mButton_Cross.flagDownFreshPressOrRelease();
					mJoypadWrapper.hotbar_HandleClicked( 6, mJoypadWrapper.mHotbar_IsHoldingBindButton_L2, mJoypadWrapper.mHotbar_IsHoldingBindButton_R2 );
				}
				if ( mJoypadWrapper.mJoypadDevice.mButton_Square.mIsFreshPress )
				{
					mJoypadWrapper.mJoypadDevice.mButton_Square.flagDownFreshPressOrRelease();
					mJoypadWrapper.hotbar_HandleClicked( 7, mJoypadWrapper.mHotbar_IsHoldingBindButton_L2, mJoypadWrapper.mHotbar_IsHoldingBindButton_R2 );
				}
			}
		}
	}
	
	public bool hovering_GUI_GetIsOverWindow( cClickInfo sourceClickInfo, Vector2 screenPositionIn, ref cWindow windowRef, ref cGUIButton buttonRef, cWindow[] exludeWindowsIn = null, float surplusMult = 1.09f )
	{
		if ( sourceClickInfo != null )
		{
			if ( ( sourceClickInfo.mJoypad != null ) && ( this.mJoypadWrapper.mIsUsingJoypad ) )
			{
				if ( this.mJoypadWrapper.mGUINav_CurrentButton != null )
				{
					windowRef = this.mJoypadWrapper.mGUINav_CurrentWindow;
					buttonRef = this.mJoypadWrapper.mGUINav_CurrentButton;
					return true;
				}
			}
		}
		else
		{
			if ( this.mJoypadWrapper.mIsUsingJoypad )
			{
				if ( this.mJoypadWrapper.mGUINav_CurrentButton != null )
				{
					windowRef = this.mJoypadWrapper.mGUINav_CurrentWindow;
					buttonRef = this.mJoypadWrapper.mGUINav_CurrentButton;
					return true;
				}
			}
		}
		
		
		if ( cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen )
		{
			// stop 'background clicks' of critical windows dropping through and also activating sprite tables
			for ( int i = 0; i < cGUIManager.mWindowContainer_Total; i++ )
			{
				if ( ( cGUIManager.mWindowContainer[i].mLinkedPlayer == mLinkedPlayer ) && ( cGUIManager.mWindowContainer[i].mWindowType == cWindow.WINDOWTYPE_CRITICAL ) && ( !cGUIManager.mWindowContainer[i].isInArray( exludeWindowsIn ) ) )
				{
					if ( cGUIManager.mWindowContainer[i].button_GetIsOver( screenPositionIn, ref windowRef, ref buttonRef, surplusMult ) )
					{
						return true;
					}
				}
			}
		}
		else
		{
			// check over normal windows
			for ( int i = 0; i < cGUIManager.mWindowContainer_Total; i++ )
			{
				if ( ( cGUIManager.mWindowContainer[i].mLinkedPlayer == mLinkedPlayer ) && ( !cGUIManager.mWindowContainer[i].isInArray( exludeWindowsIn ) ) )
				{
					if ( cGUIManager.mWindowContainer[i].button_GetIsOver( screenPositionIn, ref windowRef, ref buttonRef, surplusMult ) )
					{
						return true;
					}
					else
					{
						// need to stop loop here to stop background clicks!
						if ( ( cGUIManager.mWindowContainer[i].mDontAllowButtonClicksPastThis ) && ( cGUIManager.mWindowContainer[i].mLinkedPlayer == mLinkedPlayer ) )
						{
							break;
						}
					}
				}
			}
		}
		
		return false;
	}
	

	
	public void updateMovement()
	{
		mMovementVector.x = 0.0f;
		mMovementVector.y = 0.0f;
		
		// mouse and keyboard
		if ( ( mHasKeyboardAndMouse ) && ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB ) )
		{
			if ( ( cUtil.isPC() ) && ( cWindow_KeyboardRemap.mHasLoadedAUserSetting ) )
			{
				mMovementVector.x = ( mButtonKB_Left.mIsHeldDown ) ? ( -1.0f ) : ( ( mButtonKB_Right.mIsHeldDown ) ? ( 1.0f ) : ( 0.0f ) );
				mMovementVector.y = ( mButtonKB_Down.mIsHeldDown ) ? ( -1.0f ) : ( ( mButtonKB_Up.mIsHeldDown ) ? ( 1.0f ) : ( 0.0f ) );
			}
			else
			{
				mMovementVector.x = Input.GetAxis( "Horizontal" );
				mMovementVector.y = Input.GetAxis( "Vertical" );
			}
			
		}
		// joypad
		else if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			mJoypadWrapper.getMovement_AddToVector( ref mMovementVector );
		}
		// touch
		else if ( ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_TOUCH ) && ( !cUtil.isNintendoSwitch() ) )
		{
			cWindow_Thumbpads.getMovement_AddToVector( ref mMovementVector );
		}
		mMovementVector.x = Mathf.Clamp( mMovementVector.x, -1.0f, 1.0f );
		mMovementVector.y = Mathf.Clamp( mMovementVector.y, -1.0f, 1.0f );
	}
	public void updateCombat()
	{
		// probably shouldnt go here but works slightly better at first glance, right when gui button is actually made non current
		if ( ( !mGUIClickedThisFrame ) && ( mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB ) && ( this.mButton_MouseButtonRight.isFreshPress( true ) ) )
		{
			cGameChanger.hotbar_RequestProcess( mLinkedPlayer.mCurrentlyControllingEntity, 9 );
		}
		
		mCombatVector.x = 0.0f;
		mCombatVector.y = 0.0f;

		mCombatVector_Preview.x = 0.0f;
		mCombatVector_Preview.y = 0.0f;
		// mouse and keyboard
		if ( ( mHasKeyboardAndMouse ) && ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB ) )
		{
			mCombatVector_Preview = mMousePos_UnityCameraUnits_FromCurrentControllingEntity;

			if ( !mCombatPressed_WasActivatedFromALegitimateClick )
			{
				if ( mButton_MouseButtonLeft.mIsFreshPress )
				{
					mCombatPressed_WasActivatedFromALegitimateClick = true;
				}
			}
			else
			{
				if ( !mButton_MouseButtonLeft.mIsHeldDown )
				{
					mCombatPressed_WasActivatedFromALegitimateClick = false;
				}
			}
		}
		else
		{
			mCombatPressed_WasActivatedFromALegitimateClick = false;
		}
		if ( ( mCombatPressed_WasActivatedFromALegitimateClick ) && ( mButton_MouseButtonLeft.mIsHeldDown ) )
		{
			mCombatVector += mMousePos_UnityCameraUnits_FromCurrentControllingEntity;
		}
		// joypad
		if ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD )
		{
			mJoypadWrapper.getCombat_AddToVector( ref mCombatVector );
		}
		// touch
		if ( ( !cUtil.isNintendoSwitch() ) && ( mMostRecentlyUsedInputMethod == MOSTRECENTLYUSEDINPUTMETHOD_TOUCH ) )
		{
			cWindow_Thumbpads.getCombat_AddToVector( ref mCombatVector );
		}

		if ( mMostRecentlyUsedInputMethod != MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB )
		{
			mCombatVector_Preview = mCombatVector;
		}
		
		mCombatPressed = mCombatVector.magnitude > 0.65f;
		if ( ( mLinkedPlayer.mCurrentlyControllingEntity == null ) || ( !mLinkedPlayer.mCurrentlyControllingEntity.isInMount() ) )
		{
			mCombatPressed = false;
		}
		if ( !mCombatPressed )
		{
			return;
		}


		if ( cGameSettings.COMBAT_INVERTAIM )
		{
			mCombatVector *= -1.0f;
		}
		mCombatVector.Normalize(); // this cant be done on a callibrated angle - its needed or else it can only hit combat with full vector - WAIT NO we do need the full vector to have fire mobs - I meant 'fire-able' mobs
	}
}
