/*
 * A card-game window that sits on top of the shared window base. It holds scene references for the
 * two decks, board slots, battle markers, score and name texts, popups and the opponent's Spine
 * characters. Awake stores the singleton pointer and Start deactivates the object. Once the window
 * is active, onActivated calls sync(true), which runs fullyInit the first time to build the
 * buttons, hide every part, set up both decks and finally wire joypad navigation. Clicks are
 * turned into requests on the static cCardGameManager, whose fields (players, winner, chosen card,
 * state, turn-decider angle) also feed the text and show/hide helpers here.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;


//=========================================================================================================================
public class cWindow_CardGame : cWindow
{
    /// <summary>
    /// Global pointer to the live window, set in Awake. OnDestroy clears it only if it still refers
    /// to this instance.
    /// </summary>
    public static cWindow_CardGame	        mSpecificClassInstance;

    [Header("Content - Player Names")]		
    //
    private TextMeshProUGUI			        mText_Player_Bottom;

    [Header("Close Button")]		
    public cGUIButton				        mButton_Close;

    [Header("Rarity Frames")]		
    public Sprite[]					        mRarirtyFramesImages;
    public Sprite[]					        mRarirtyFramesImages_SimplifiedHighContrast;

    [Header("Background Images")]		
    public Sprite[]					        mBackgroundImages;

    [Header("Element Images")]		
    public Sprite[]					        mElementImages;
    public Sprite					        mSprite_BackOfCard;

    [Header("Turn Decider")]    
    public Transform                        mTransform_TurnDecider;

    [Header("Slots")]    
    public Transform                        mTransform_CardSlots;
    public Transform                        mTransform_CantPlaceContainer;
    public TextMeshProUGUI                  mText_PlayerName_P1;
    public TextMeshProUGUI                  mText_PlayerName_P2;
    public TextMeshProUGUI                  mText_Score_Value_P1;
    public TextMeshProUGUI                  mText_Score_Value_P2;
    public cGUIModule_CanvasGroupFader      mCanvasFader_Score_P1;
    public cGUIModule_CanvasGroupFader      mCanvasFader_Score_P2;
    public cGUIModule_CanvasGroupFader      mCanvasFader_Winner_P1;
    public cGUIModule_CanvasGroupFader      mCanvasFader_Winner_P2;

    [Header("GameMessage Popup")]    
    public Animator                         mGameMessage_Animator;
    public TextMeshProUGUI                  mGameMessage_Text;
    /// <summary>
    /// Animator state name that gameMessage_Request plays on mUnityAnimationHelper_GameMessage each
    /// time a message is shown.
    /// </summary>
    public const string                     GAMEMESSAGE_ANIMATIONNAME = "cardGame_GameMessage";

    [Header("Decks")]    
    public cCardDeck_GameObject             mCardDeck_Player1;
    public cCardDeck_GameObject             mCardDeck_Player2;

    [Header("Players (Positions)")]    
    public Transform                        mTransform_MyTurnCursorPosition_Player1;
    public Transform                        mTransform_MyTurnCursorPosition_Player2;

    [Header("Slots")]    
    public cCardSlot_GameObject             mCardSlot_TakeACard;

    /// <summary>
    /// Board slots in index order. Each index is passed to the slot in fullyInit. It also indexes
    /// the matching placeholder in mCantPlace_CanvasFaders, so there must be at least as many slots
    /// as placeholder children. The last slot is the first joypad target above the close button.
    /// </summary>
    public cCardSlot_GameObject[]           mCardSlots;

    [Header("Battle Markers (Positions)")]    
    public Transform                        mTransform_LocationBattleMarkerTargetNormal;
    public Transform                        mTransform_LocationBattleMarkerTargetHigher;

    [Header("Battle Markers")]    
    public cCardBattleMarker_GameObject[]   mBattleMarkers;

    [Header("Turn Cursor")]    
    public cCardTurnCursor                  mTurnCursor;
    [System.NonSerialized]
    public Vector3                          mTurnCursor_OriginalLocalPosition;

    [Header("Cant Place Holders - Runtime Generated")]    
    [System.NonSerialized]
    public cGUIModule_CanvasGroupFader[]    mCantPlace_CanvasFaders;

    [Header("Game Message Popup - Animations")]    
    cUnityAnimationHelper                   mUnityAnimationHelper_GameMessage;

    [Header("Take A Card")]    
    public cGUIModule_CanvasGroupFader      mTakeACard_CanvasFader_Main; 
    public cGUIModule_CanvasGroupFader      mTakeACard_CanvasFader_TextBody; 
    public TextMeshProUGUI                  mTakeACard_Text_Winner; 
    public TextMeshProUGUI                  mTakeACard_Text_Body; 
    public Transform                        mTakeACard_Transform_Button_Confirm; 
    public Transform                        mTakeACard_Transform_Button_Cancel;
    public cGUIButton                       mTakeACard_Button_Confirm;
    public cGUIButton                       mTakeACard_Button_Cancel;

    [Header("Rematch")]   
    public cGUIModule_CanvasGroupFader      mRematch_CanvasFader_Main; 
    public TextMeshProUGUI                  mRematch_Text_Body; 
    public Transform                        mRematch_Transform_Button_Confirm; 
    public Transform                        mRematch_Transform_Button_Cancel;
    public cGUIButton                       mRematch_Button_Confirm;
    public cGUIButton                       mRematch_Button_Cancel;

    [Header("Game Logo - Play Animation")]    
    public Spine.Unity.SkeletonGraphic	    mGameLogo_SkeletonGraphic;
    public cSpineHelper                     mGameLogo_SpineHelper;
    /// <summary>
    /// Spine animation played by animation_GameLogo_Play. Its paired event name is the one all
    /// three event handlers compare against.
    /// </summary>
    const string                            GAMELOGO_SPINE_ANIM_PLAY = "show";
    const string                            GAMELOGO_SPINE_ANIM_EVENT_COMPLETE = "done";

    [Header("Opponent Skins")]    
    public Spine.Unity.SkeletonGraphic	    m_SkeletonAnim_Opponent_Bundrop;
    public Spine.Unity.SkeletonGraphic	    m_SkeletonAnim_Opponent_Glop;
    public cSpineHelper                     m_SpineHelper_Opponent_Bundrop;
    public cSpineHelper                     m_SpineHelper_Opponent_Glop;
    public Image	                        m_ProfilePic_Opponent;

    // JOYPADDING....
    public cGUIButton                       mCurrentDefaultButton;

	//-------------------------------------------------------------------------
	void						        Awake()
	{
		// Records the scale before anything animates the window, and keeps clicks from pushing
		// this window to the top.
		mOriginalLocalScale		= transform.localScale;
		mPushWindowToTopIfClicked = false;
				
		// Setup class instance pointer for quicker and safer (debug checked) global access.
		mSpecificClassInstance	= this;

        // MAIN BACKGROUND
        mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
	}

	//-------------------------------------------------------------------------
	void						        Start()
	{
		// Start runs after Awake, so the instance pointer is already set when the window hides
		// itself here. It stays hidden until it is activated.
		gameObject.SetActive(false);
	}

	//-------------------------------------------------------------------------
	override public void		        fullyInit()
	{
		// Makes fullyInit run only once. sync calls it on every pass, so every later call returns
		// here at once.
		if (mHasFullyInit)
			return;
		mHasFullyInit 	= true;

        // Position.
		mPositionAnchorX		= 0.5f; // center.
		mPositionAnchorY		= 0.5f; // middle.
		// Positions the window using the centre anchors set on the two lines above.
		windowPosition_Set();

        // Dim backdrop.
        backdrop_Create(transform.Find("backdrop"));

        // Close button.
        mButton_Close				= button_CreateFromUIImageTransform(transform.Find("buttonClose"), null, BUTTONTYPE_NONE, 
                                        cWindow.AUDIOTYPE_BACK);	

        // Game message popup.
        mUnityAnimationHelper_GameMessage = new cUnityAnimationHelper(mGameMessage_Animator);
        // The popup stays inactive until gameMessage_Request switches it back on before it plays.
        mUnityAnimationHelper_GameMessage.mAnimator.gameObject.SetActive(false);

        // Turn Cursor.
        mTurnCursor_OriginalLocalPosition   = mTurnCursor.transform.localPosition;
        mTurnCursor.animation_Hide(true);

        // Cant Place Holders - Runtime Generated.
        mCantPlace_CanvasFaders             = new cGUIModule_CanvasGroupFader[mTransform_CantPlaceContainer.childCount];
        for (int i = 0; i < mTransform_CantPlaceContainer.childCount; i++)
        {
            mCantPlace_CanvasFaders[i] = mTransform_CantPlaceContainer.GetChild(i).GetComponent<cGUIModule_CanvasGroupFader>();
        }
        // The array is now filled, so this call passes the null check and snaps every placeholder
        // hidden.
        cantPlaceHolders_SetAllHidden(true);

        // Card Slots.
        for (int i = 0; i < mCardSlots.Length; i++)
		{
            // Each slot receives its own array index as its identity.
            mCardSlots[i].fullyInit(i);
		}

        // Battle Markers.
        for (int i = 0; i < mBattleMarkers.Length; i++)
		{
            // Hides each marker immediately; the extra argument is passed straight to the marker.
            mBattleMarkers[i].animation_Hide(true, 1f);
		}

        // Winner text.
        if (mCanvasFader_Winner_P1)
            mCanvasFader_Winner_P1.requestHidden(true, 1f);
        if (mCanvasFader_Winner_P2)
            mCanvasFader_Winner_P2.requestHidden(true, 1f);

        // Take A Card.
        mTakeACard_Button_Cancel            = button_CreateFromUIImageTransform(mTakeACard_Transform_Button_Cancel);
        mTakeACard_Button_Confirm           = button_CreateFromUIImageTransform(mTakeACard_Transform_Button_Confirm);
        takeACard_Hide(true);

        // Rematch.
        mRematch_Button_Cancel              = button_CreateFromUIImageTransform(mRematch_Transform_Button_Cancel);
        mRematch_Button_Confirm             = button_CreateFromUIImageTransform(mRematch_Transform_Button_Confirm);
        rematch_Hide(true);

        // Game logo.
        if (mGameLogo_SkeletonGraphic != null)
		{
			// The logo helper exists only when a skeleton is assigned. Its events go to
			// anim_HandleEvent, and the logo object stays inactive until animation_GameLogo_Play.
			mGameLogo_SpineHelper = new cSpineHelper(mGameLogo_SkeletonGraphic, anim_HandleEvent);
            mGameLogo_SpineHelper.mGameObject.SetActive(false);
		}

        // Turn decider.
        turnDecider_Hide(true);
        
        // Card Slots.
        cardSlots_Hide(true);

        // Players (Card decks).
        mCardDeck_Player1.fullyInit_(this);
        mCardDeck_Player2.fullyInit_(this);

        // Character animations.
		if (m_SkeletonAnim_Opponent_Bundrop != null)
		{
			// The opponent helpers exist only when their skeletons are assigned. syncPlayerNames
			// uses both helpers without a null check, so both skeletons need to be set before it
			// runs.
			m_SpineHelper_Opponent_Bundrop = new cSpineHelper(m_SkeletonAnim_Opponent_Bundrop, anim_HandleEvent_Bundrop);
		}
		if (m_SkeletonAnim_Opponent_Glop != null)
		{
			m_SpineHelper_Opponent_Glop = new cSpineHelper(m_SkeletonAnim_Opponent_Glop, anim_HandleEvent_Glop);
		}

        // Make sure after we have set "mButton_Close".
		buttons_RecalcAllPixelSizes();

        // Init the JOYPAD controls AFTER the buttons have been created.
        joypad_SetupMapping();
	}
    //-------------------------------------------------------------------------
    void						        OnDestroy()
	{
		
		// Clear class instance.
		if (mSpecificClassInstance == this)
        {
            // The check above keeps a later instance's pointer from being wiped when an older
            // window is destroyed.
            mSpecificClassInstance 		= null;
        }
	}

    //-------------------------------------------------------------------------
    public cCardSlot_GameObject         getCardSlotSafe(int indexIn)
    {
        // An out-of-range index returns null instead of throwing. With three slots, index 3 or -1
        // gives null and index 2 gives the last slot.
        if (indexIn < 0 || indexIn >= mCardSlots.Length)
        {
            return null;
        }
        return mCardSlots[indexIn];
    }
    //-------------------------------------------------------------------------
    public cCardSlot_GameObject         getFirstCardSlotWithSpace()
    {
        // Scans in array order and returns the first slot that still has room. It returns null
        // when every slot is full or the array is empty.
        for (int i = 0; i < mCardSlots.Length; i++)
        {
            if (mCardSlots[i].hasSpaceForMoreCards())
            {
                return mCardSlots[i];
            }
        }
        return null;
    }

    //-------------------------------------------------------------------------
    override public void		        onActivated()
	{
        // set our position!!!
        windowPosition_SetAutoMove_FromOffscreenToOnScreen();              

        // force full sync.
        sync(true);
	}

    //-------------------------------------------------------------------------
    override public void		        onDeactivated()
	{
        // JOYPADDING....
        mCurrentDefaultButton = null;
	}

    // ANIMATIONS ==============================================================
    // Skeletal Animations.
    //-------------------------------------------------------------------------
    virtual public void                 animation_GameLogo_Play()
	{
        // Does nothing when no logo skeleton was assigned. Otherwise the object is shown, and the
        // "done" event from the animation later hides it again in anim_HandleEvent.
        if (mGameLogo_SpineHelper != null)
        {
            mGameLogo_SpineHelper.mGameObject.SetActive(true);
            mGameLogo_SpineHelper.play(GAMELOGO_SPINE_ANIM_PLAY, false, 0, true);
        }
	}
    //-------------------------------------------------------------------------
    public void                         anim_HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
	{
		// The logo object is hidden only on the completion event; every other Spine event is
		// ignored.
		if (e.Data.Name == GAMELOGO_SPINE_ANIM_EVENT_COMPLETE)
		{
			mGameLogo_SpineHelper.mGameObject.SetActive(false);
		}
	}

    //-------------------------------------------------------------------------
    public void                         anim_HandleEvent_Bundrop(Spine.TrackEntry trackEntry, Spine.Event e)
	{
		// Makes the same event check as anim_HandleEvent and acts on the game logo helper, not on
		// the Bundrop skeleton.
		if (e.Data.Name == GAMELOGO_SPINE_ANIM_EVENT_COMPLETE)
		{
			mGameLogo_SpineHelper.mGameObject.SetActive(false);
		}
	}

    //-------------------------------------------------------------------------
    public void                         anim_HandleEvent_Glop(Spine.TrackEntry trackEntry, Spine.Event e)
	{
		// Makes the same event check as anim_HandleEvent and acts on the game logo helper, not on
		// the Glop skeleton.
		if (e.Data.Name == GAMELOGO_SPINE_ANIM_EVENT_COMPLETE)
		{
			mGameLogo_SpineHelper.mGameObject.SetActive(false);
		}
	}

    // JOYPADDING ==============================================================
    //-------------------------------------------------------------------------
    public override cGUIButton          joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow=false, bool forceFromJoypadReEnterGame=false)
    {
        // Logs whether a default button is currently set before returning it. The result may be
        // null after onDeactivated.
        cUtil.log("Returning default button="+(mCurrentDefaultButton != null));
        return  mCurrentDefaultButton;
    }

    // Setup Mapping for Joypad Button Combinations.
    //-------------------------------------------------------------------------
    void                                joypad_SetupMapping()
	{
		// BEST : The 98% version :  WILL ADJUST THINGS SECTION BY SECTION IF REQUIRED.

		// Add mapping to THIS window itself.
		joypad_CreateExtension( cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED );

		// Close button
        // Create an override to this simple direction change.
        cJoypadExtension_Button j = mButton_Close.joypad_CreateExtension(0.8f, 0.6f);

        // card slots
        int index = 0;
        // Up from the close button walks a list of P1 cards + P2 cards + 1 entries. With 5 cards
        // each that is 11: the last slot first, then cards 4 down to 0, alternating P1 then P2.
        // The loop reads P2's cards with P1's indices, so P2 needs at least as many cards as P1.
        j.setU_ArraySize((mCardDeck_Player1.mCards.Length+mCardDeck_Player2.mCards.Length) + 1);
        j.mButtonU[index++] = mCardSlots[mCardSlots.Length-1].mButton;
        for (int i=mCardDeck_Player1.mCards.Length-1; i>=0; --i)
        {
            j.mButtonU[index++] = mCardDeck_Player1.mCards[i].mButton;        
            j.mButtonU[index++] = mCardDeck_Player2.mCards[i].mButton;            
        }

        // The index is reset because the left list is filled from the start of its own array.
        index = 0;
        // Left from the close button uses the same length with a different order. With 5 cards
        // each, entries 0-4 are P1 cards 4..0, entry 5 is the last slot and entries 6-10 are P2
        // cards 4..0.
        j.setL_ArraySize((mCardDeck_Player1.mCards.Length+mCardDeck_Player2.mCards.Length) + 1);
        for (int i=mCardDeck_Player1.mCards.Length-1; i>=0; --i)
        {
            j.mButtonL[index++] = mCardDeck_Player1.mCards[i].mButton;        
        }
        j.mButtonL[index++] = mCardSlots[mCardSlots.Length-1].mButton;
        for (int i=mCardDeck_Player1.mCards.Length-1; i>=0; --i)
        {
            j.mButtonL[index++] = mCardDeck_Player2.mCards[i].mButton;        
        }

        //
        j = mRematch_Button_Cancel.joypad_CreateExtension(0.8f, 0.6f);
        // Left and right both jump to the other rematch button, so the two buttons toggle between
        // each other.
        j.setL(mRematch_Button_Confirm);
        j.setR(mRematch_Button_Confirm);
        
        //
        j = mRematch_Button_Confirm.joypad_CreateExtension(0.8f, 0.6f);
        j.setL(mRematch_Button_Cancel);
        j.setR(mRematch_Button_Cancel);
        
        //
        j = mTakeACard_Button_Confirm.joypad_CreateExtension(0.8f, 0.6f);
        // Confirm toggles with cancel sideways and goes down to P1's card 2 and up to P2's card 2.
        // Both decks therefore need at least three cards.
        j.setL(mTakeACard_Button_Cancel);
        j.setR(mTakeACard_Button_Cancel);
        j.setD(mCardDeck_Player1.mCards[2].mButton);
        j.setU(mCardDeck_Player2.mCards[2].mButton);
        
        //
        j = mTakeACard_Button_Cancel.joypad_CreateExtension(0.8f, 0.6f);
        j.setL(mTakeACard_Button_Confirm);
        j.setR(mTakeACard_Button_Confirm);
        // Cancel moves vertically to card 0 of each deck, the other end from the confirm button's
        // targets.
        j.setD(mCardDeck_Player1.mCards[0].mButton);
        j.setU(mCardDeck_Player2.mCards[0].mButton);

        // normal widgets
        for (int i=0; i<mCardSlots.Length; i++)
        {
            // create override for each slot so we can will see-saw between them if UP or DOWN pressed.
            j = mCardSlots[i].mButton.joypad_CreateExtension(0.8f, 0.6f);
            // Slot buttons get an extension only to switch on nearest-button calculation in place
            // of fixed links.
            j.mOverride_CalculateNearest = true;
        }

        //
        for (int i = 0; i < mCardDeck_Player1.mCards.Length; i++)
        {
            // create override for each slot so we can will see-saw between them if UP or DOWN pressed.
            j = mCardDeck_Player1.mCards[i].mButton.joypad_CreateExtension(0.8f, 0.6f);
            // Every deck card, on both sides, uses nearest-button navigation as well. P2 is
            // indexed by P1's length here too.
            j.mOverride_CalculateNearest = true;
            
            // create override for each slot so we can will see-saw between them if UP or DOWN pressed.
            j = mCardDeck_Player2.mCards[i].mButton.joypad_CreateExtension(0.8f, 0.6f);
            j.mOverride_CalculateNearest = true;
        }
	}

    // BATTLE MARKERS =============================================================
    //-------------------------------------------------------------------------
    public cCardBattleMarker_GameObject battleMarker_FindFree(cCardBattleMarker_GameObject ignoreThisOne = null)
    {
        // We would prefer they were BOTH completely inactive.
        for (int i = 0; i < mBattleMarkers.Length; i++)
        {
            // The search makes three passes in order of preference, skipping ignoreThisOne in
            // each: first a marker that is not active, then one in STATE_HIDING, then any marker
            // at all. With two markers where the first is ignored, the second is returned by
            // whichever pass it satisfies first.
            if ((mBattleMarkers[i] != ignoreThisOne) && !mBattleMarkers[i].isActive())
            {
                return mBattleMarkers[i];
            }
        }

        // We would prefer they were hiding.
        for (int i = 0; i < mBattleMarkers.Length; i++)
        {
            if ((mBattleMarkers[i] != ignoreThisOne) && (mBattleMarkers[i].mState_Current == cCardBattleMarker_GameObject.STATE_HIDING))
            {
                return mBattleMarkers[i];
            }
        }

        // Last Resort.
        for (int i = 0; i < mBattleMarkers.Length; i++)
        {
            if (mBattleMarkers[i] != ignoreThisOne)
            {
                return mBattleMarkers[i];
            }
        }

        // OMG.
        return null;
    }

    // VIEW CARD DETAILS ========================================================
    //-------------------------------------------------------------------------
    public void                         cardSlots_Show(bool immediately=false)
    {
        // immediately is not forwarded, so the slots always fade in over 0.7. Their buttons are
        // made clickable again in the loop below.
        mTransform_CardSlots.GetComponent<cGUIModule_CanvasGroupFader>().requestVisible(false, 0.7f, 0f);

		// Buttons 
		for (int i = 0; i < mCardSlots.Length; i++)
		{
            mCardSlots[i].mButton.setClickEnabled(true);
		}
    }
    //-------------------------------------------------------------------------
    public void                         cardSlots_Hide(bool immediately=false)
    {
        // Disabling clicks as the slots fade out stops a slot from being chosen while it is
        // hidden.
        mTransform_CardSlots.GetComponent<cGUIModule_CanvasGroupFader>().requestHidden(false, 0.9f);

		// Buttons 
		for (int i = 0; i < mCardSlots.Length; i++)
		{
            mCardSlots[i].mButton.setClickEnabled(false);
		}
    }

    // TURN DECIDER FOR BATTLE! =================================================
    //-------------------------------------------------------------------------
    public void                         turnDecider_Show(bool immediately=false)
    {
        // This fade always starts animated; the immediately argument is not used.
        mTransform_TurnDecider.GetComponent<cGUIModule_CanvasGroupFader>().requestVisible(false, 0.7f, 0f);
    }
    //-------------------------------------------------------------------------
    public void                         turnDecider_Hide(bool immediately=false)
    {
        mTransform_TurnDecider.GetComponent<cGUIModule_CanvasGroupFader>().requestHidden(false, 0.9f);
    }
    
    //-------------------------------------------------------------------------
    public void                         turnDecider_SyncAngle()
    {
        // Rotates the decider about the screen's Z axis by the manager's current angle in degrees,
        // replacing any earlier rotation.
        mTransform_TurnDecider.rotation = Quaternion.AngleAxis(cCardGameManager.mTurnDecider_CurrentAngle_Deg, Vector3.forward);
    }

    // GAMEPLAY MESSAGE ========================================================
    //-------------------------------------------------------------------------
    public void                         gameMessage_Request(string textIn)
	{
		// Reset the title animation.
        mGameMessage_Animator.gameObject.SetActive(true);
        // The animator object must be active before play, because fullyInit left it switched off.
        // The text is set before the animation starts so the new message shows from its first
        // frame.
        mGameMessage_Text.text = textIn;
		mUnityAnimationHelper_GameMessage.play(GAMEMESSAGE_ANIMATIONNAME, false, false, 
            -1, true);
	}

    // CANT PLACE HOLDERS (IN SLOTS) ==============================================
    //-------------------------------------------------------------------------
    public void                         cantPlaceHolders_SetAllHidden(bool immediately = false)
    {
        // Before fullyInit the array is null, so this does nothing.
        if (mCantPlace_CanvasFaders == null)
        {  
            return;
        }
        for (int i = 0; i < mCantPlace_CanvasFaders.Length; i++)
        {
            mCantPlace_CanvasFaders[i].requestHidden(immediately, 1.6f);
        }
    }
    //-------------------------------------------------------------------------
    public void                         cantPlaceHolders_SyncAllThatNeedShowing(bool immediately=false)
    {
        if (mCantPlace_CanvasFaders == null)
        {  
            return;
        }
        for (int i = 0; i < mCantPlace_CanvasFaders.Length; i++)
        {
            // A full slot shows its can't-place marker and any other slot hides it. This relies on
            // the placeholder and slot indices matching.
            if (mCardSlots[i].isFull())
            {
                mCantPlace_CanvasFaders[i].requestVisible(immediately, 1.3f, 0f);
            }
            else
            {
                mCantPlace_CanvasFaders[i].requestHidden(immediately, 1.6f);
            }
        }
    }

    // PVP REMATCH
    //-------------------------------------------------------------------------
    public void                         rematch_Show()
    {
        mRematch_CanvasFader_Main.requestVisible(false, 1.0f, 0.0f);
        // The rematch prompt is built from the static player 2, the opponent.
        mRematch_Text_Body.text = cLanguage.CARDGAME_REMATCH(cCardGameManager.mPlayer2);

        mRematch_Button_Confirm.setActive(true);
        mRematch_Button_Cancel.setActive(true);
    }
    //-------------------------------------------------------------------------
    public void                         rematch_Hide(bool immediately = false)
    {
        mRematch_CanvasFader_Main.requestHidden(immediately, 1.0f);
        mRematch_Button_Confirm.setActive(false);
        mRematch_Button_Cancel.setActive(false);
    }
    
    // TAKE A CARD (FROM OPPONENT)
    //-------------------------------------------------------------------------
    public void                         takeACard_Show_AsChooseCard()
    {
        mTakeACard_CanvasFader_Main.requestVisible(false, 1.0f, 0.0f);
        // The winner line joins the winner's name and the localised won text with no separator.
        mTakeACard_Text_Winner.text = cCardGameManager.mCurrentGame_Winner.getName() + cLanguage.CARDGAME_HAS_WON;
        mTakeACard_Text_Body.text = cLanguage.CARDGAME_CHOOSEACARD;

        // The text-body fader is optional. When present it is asked to fade so the changed text
        // stands out.
        if (mTakeACard_CanvasFader_TextBody)
            mTakeACard_CanvasFader_TextBody.requestFade();

        // Both buttons stay hidden while a card is being chosen. takeACard_Show_AsConfirm turns
        // them on for a human winner.
        mTakeACard_Button_Confirm.setActive(false);
        mTakeACard_Button_Cancel.setActive(false);
    }
    //-------------------------------------------------------------------------
    public void                         takeACard_Show_AsConfirm()
    {
        mTakeACard_CanvasFader_Main.requestVisible(false, 1.0f, 0.0f);

        cCard_GameObject cardGO = cCardGameManager.mCurrentGame_TakeACard_Chosen;

        cCardData cardData = cCardGameManager.mCurrentGame_TakeACard_Chosen.mCardData;
        // An AI winner's choice is only announced, with no buttons, so it cannot be confirmed or
        // cancelled here.
        if (cCardGameManager.mCurrentGame_Winner.isAI())
        {
            // AI has chosen a card via weordsmithing (already hidden within above function).
            mTakeACard_Text_Body.text = cLanguage.CARDGAME_CHOOSEACARD_AI_CHOSE(cCardGameManager.mCurrentGame_Winner, cardData);

            mTakeACard_Button_Confirm.setActive(false);
            mTakeACard_Button_Cancel.setActive(false);
        }
        else
        {
            // The count is read before the card changes hands, so the message can compare it with
            // the quantity the winner owned beforehand.
            int quantityOwnedPrevious = cCardGameManager.mCurrentGame_Winner.mLinkedCardInventory.getQuantityOwned(cardData);

            // Get info on if this card was given recently, needs upgrading or wordsmithing. Must be done BEFORE its given to the player.
            if (cardGO.mLinkedCardDeck.mLinkedPlayer.mLinkedCardInventory != null)
            {
                // The player has chosen 1 card to move into your deck.
                bool willShowWordSmithing;
                bool willShowNewOrUpgrade;
                cardGO.mLinkedCardDeck.mLinkedPlayer.mLinkedCardInventory.getInformationAboutCard(cardData, 
                    out willShowWordSmithing, out willShowNewOrUpgrade);
                mTakeACard_Text_Body.text = cLanguage.CARDGAME_CHOOSEACARD_PLAYER_CHOSE(
						cCardGameManager.mCurrentGame_Winner, cardData, quantityOwnedPrevious, willShowWordSmithing, willShowNewOrUpgrade);
            }
            else
            {
                mTakeACard_Text_Body.text = cLanguage.CARDGAME_CHOOSEACARD_PLAYER_CHOSE(
						cCardGameManager.mCurrentGame_Winner, cardData, quantityOwnedPrevious, false, false);
            }

            // A human winner gets both buttons, which map to the confirm and put-back requests in
            // button_HandleClick.
            mTakeACard_Button_Confirm.setActive(true);
            mTakeACard_Button_Cancel.setActive(true);
        }

        if (mTakeACard_CanvasFader_TextBody)
            mTakeACard_CanvasFader_TextBody.requestFade();
    }
    //-------------------------------------------------------------------------
    public void                         takeACard_Hide(bool immediately = false)
    {
        // Hides the panel and turns both buttons off whether or not the panel snaps.
        mTakeACard_CanvasFader_Main.requestHidden(immediately, 1.0f);
        mTakeACard_Button_Confirm.setActive(false);
        mTakeACard_Button_Cancel.setActive(false);
    }


	// SYNCRONISATION ==============================================================
	//-------------------------------------------------------------------------
	public void							sync(bool hasJustOpened = false)
	{
		// An inactive window does not sync at all, and fullyInit is not triggered either.
		if (!mIsActive)
			return;

		// CACHE JClass values.
		if (mLinkedPlayer != null)
		if (mLinkedPlayer.mPlayerWindow != null)
		if (mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
			mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();

        // Make sure everything is loaded.
        fullyInit();

        // On a fresh opening, leftover my-turn graphics and can't-place markers are snapped
        // hidden.
        if (hasJustOpened)
        {
            mCardDeck_Player1.animation_MyTurnGraphic_ForceHiddenImmediately();
            mCardDeck_Player2.animation_MyTurnGraphic_ForceHiddenImmediately();
            cantPlaceHolders_SetAllHidden(true);
        }
    }

    //-------------------------------------------------------------------------
    public void                         syncPlayerNames()
	{
        if (mText_PlayerName_P1)
	    {
			// A null name shows as an empty label instead of throwing.
			mText_PlayerName_P1.text 		= cCardGameManager.mPlayer1.getName() ?? "";
		}

        if (mText_PlayerName_P2)
	    {
			mText_PlayerName_P2.text 		= cCardGameManager.mPlayer2.getName() ?? "";
		}

        // temp fix.
        cCharacterData characterData_Player2 = cCardGameManager.mPlayer2.mBelongTo_CharacterData;

        // The check uses the enum's declaration order, so every value declared between Bundrop_1_1
        // and Bundrop_6_5 counts as Bundrop. The same holds for the Glop range below.
        bool isBundrop = (characterData_Player2 != null) &&
            (characterData_Player2.mCharacterNewData.m_Enum >= DBCharacterTQ.characterEnum.Bundrop_1_1) &&
            (characterData_Player2.mCharacterNewData.m_Enum <= DBCharacterTQ.characterEnum.Bundrop_6_5);

        bool isGlop = (characterData_Player2 != null) &&
                (characterData_Player2.mCharacterNewData.m_Enum >= DBCharacterTQ.characterEnum.Glop_Card_1) &&
                (characterData_Player2.mCharacterNewData.m_Enum <= DBCharacterTQ.characterEnum.Glop_Card_5);

        // Exactly one presentation is shown: the Bundrop skeleton, the Glop skeleton or the plain
        // profile picture.
        m_SpineHelper_Opponent_Bundrop.mGameObject.SetActive(isBundrop);
        m_SpineHelper_Opponent_Glop.mGameObject.SetActive(isGlop);
        if (m_ProfilePic_Opponent != null)
            m_ProfilePic_Opponent.enabled = !isBundrop && !isGlop;

        if (isBundrop)
        {
            // Its the skeleton character for Bundrop.
            string skinName = characterData_Player2.mCharacterNewData.m_Enum.ToString();
            // Splice the enum name to get the skin name.
            if (skinName.Length == 11)
            {
                skinName = skinName.Replace("Bundrop_", "");
                m_SpineHelper_Opponent_Bundrop.setSkin(skinName);
            }
        }
        else if (isGlop)
        {
            // Its the skeleton character for Glop.
            string skinName = "";
            // Each of the five Glop values selects its own skin name. A value without a case would
            // leave the name empty.
            switch (characterData_Player2.mCharacterNewData.m_Enum)
            {
                case DBCharacterTQ.characterEnum.Glop_Card_1:   { skinName = "cute";       break; }
                case DBCharacterTQ.characterEnum.Glop_Card_2:   { skinName = "candy";      break; }
                case DBCharacterTQ.characterEnum.Glop_Card_3:   { skinName = "abando";     break; }
                case DBCharacterTQ.characterEnum.Glop_Card_4:   { skinName = "towers";     break; }
                case DBCharacterTQ.characterEnum.Glop_Card_5:   { skinName = "crystal";    break; }
            }
            skinName = skinName.Replace("Bundrop_", "");
            m_SpineHelper_Opponent_Glop.setSkin(skinName);
        }
        else
        {
            // Otherwise its a normal profile pic.
            if (m_ProfilePic_Opponent != null && characterData_Player2 != null && characterData_Player2.mCharacterNewData.mProfile_BattleWin != null)
                m_ProfilePic_Opponent.sprite = characterData_Player2.mCharacterNewData.mProfile_BattleWin;
        }
    }

    //-------------------------------------------------------------------------
    public void                         syncScores(bool forceFlashCanvasFaders)
	{
        // Both scores are refreshed with the same flash rule, each with its own text and fader.
        syncScores_Sub(mText_Score_Value_P1, cCardGameManager.mPlayer1.mScore, mCanvasFader_Score_P1, forceFlashCanvasFaders);
        syncScores_Sub(mText_Score_Value_P2, cCardGameManager.mPlayer2.mScore, mCanvasFader_Score_P2, forceFlashCanvasFaders);
	}
    //-------------------------------------------------------------------------
    private void     syncScores_Sub(TextMeshProUGUI text, int score, 
        cGUIModule_CanvasGroupFader canvasFader, bool forceFlashCanvasFaders)
	{
        // When the text already matches, the fader flashes only if forced; when it differs, the
        // text is updated and the fader always flashes. With the label at 3: score 3 unforced does
        // nothing, score 3 forced flashes, score 4 writes 4 and flashes.
        if (text.text == (score.ToString() ?? ""))
        {
            if (forceFlashCanvasFaders)
            {
                if (canvasFader)
                    canvasFader.requestFade();
            }
        }
        else
        {
            text.text = (score.ToString() ?? "");

            if (canvasFader)
                canvasFader.requestFade();
        }
	}

    // Standard Handle Click.
    //-------------------------------------------------------------------------
    override public bool				button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
        // The shoulder buttons return false unhandled, so the joypad code can deal with them.
        if (clickInfoIn.mJoypad_L1 || clickInfoIn.mJoypad_R1)
        {
            // do nothing, allow the joypad code to handle these...
            return false;
        }
        
        // Close button.
        if (bIn == mButton_Close || bIn == mRematch_Button_Cancel)
        {
            button_HandleCancelOrBackRequest(clickInfoIn);
            return true;
        }

        // Card Decks.
        if (button_HandleClick_Decks(mCardDeck_Player1, bIn, clickInfoIn))
        {
            return true;
        }
        if (button_HandleClick_Decks(mCardDeck_Player2, bIn, clickInfoIn))
        {
            return true;
        }

        // Card Slots.
        for (int i = 0; i < mCardSlots.Length; i++)
        {
            // A slot click is turned into a choose-slot request for whichever player made the
            // click.
            if (mCardSlots[i].mButton == bIn)
            {
                cCardGameManager.game_RequestChooseCardSlot(mCardSlots[i], clickInfoIn.mSourcePlayer);	
                return true;	
            }
        }

        // Take A Card - Confirm.
        if (bIn == mTakeACard_Button_Confirm)
        {
            // Put A Card From Deck Back or Confirm Take A Card.
            cCardGameManager.game_RequestPickCard_ForTakeCard_ConfirmCurrentCard(clickInfoIn.mSourcePlayer);
            return true;
        }

        // Take A Card - Cancel.
        if (bIn == mTakeACard_Button_Cancel)
        {
            // Put A Card From Deck Back or Confirm Take A Card.
            cCardGameManager.game_RequestPickCard_ForTakeCard_PutCurrentCardBack(clickInfoIn.mSourcePlayer);
            return true;
        }

        // Rematch confirm.
        if (bIn == mRematch_Button_Confirm)
        {
            cCardGameManager.request_Rematch();
            return true;
        }
		
		// FAILED TO FIND BUTTON.
		return false; 
	}
    //-------------------------------------------------------------------------
    public bool                         button_HandleClick_Decks(cCardDeck_GameObject d, 
                                            cGUIButton bIn,
                                            cClickInfo clickInfoIn)
    {
        // Player 1 = Top cards, Player 2 = Bottom cards.
        int size = d.mCards.Length;
        for (int i = 0; i < size; i++)
        {
            if (d.mCards[i].mButton == bIn)
            {
                // Mouse picks are flagged so the manager can tell them apart from joypad picks.
                // Either way the click counts as handled.
                if (clickInfoIn.mIsMouse)
                {
                    // Mouse clicks state that the pick came from a mouse click; the result is
                    // not used.
                    if (cCardGameManager.game_RequestPickCard(d, d.mCards[i], clickInfoIn.mSourcePlayer, wasFromMouseClick: true))
                    {
                    }
                }
                else
                {
                    cCardGameManager.game_RequestPickCard(d, d.mCards[i], clickInfoIn.mSourcePlayer);
                }
        
                return true;
            }
        }

        // No card in this deck owns the button, so the caller goes on checking other targets.
        return false;
    }

    //-------------------------------------------------------------------------
    override public void				button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
        // do our own logic here.
        if (clickInfoIn.mJoypad_Cancel)
        {
            // as long as the button we came into scope with isnt ACTIVE (has already been chosen to play) the B button should let us back out again.
            cCardGamePlayer player = cCardGameManager.getCardGamePlayerFromPlayerOrCharacter(mLinkedPlayer, null);
            if (player != null && player == cCardGameManager.mCurrentGame_CurrentTurnPlayer)
            {
                cCard_GameObject cgo1 = player.mDeck.getCard_WhichHasState(cCard_GameObject.STATE_HASBEENSELECTEDFROMDECK_ABOUTOTPLACE);
                if (cgo1 != null && (cCardGameManager.mState_Current == cCardGameManager.STATE_PLAY_GAME))
                {
                    player.mDeck.animation_PutCardBackInDeck(cgo1);

                    // focus and loop through all...
                    cCardGameManager.setWindowPlayerAndGUINavForPlayerBasedOnState(player, false, cgo1);
                    return;
                }
            }

            // Outside STATE_PLAY_GAME, B does nothing here. Mouse or close-button cancels skip
            // this block and always fall through to quitting.
            if (cCardGameManager.mState_Current != cCardGameManager.STATE_PLAY_GAME)
            {
                // outside of choosing a card the B button does nothing here.
                return;
            }
        }

        // If the back button of a js controller is pushed, we want to kill this window (like anyu normal).
        sfx_PlayGenericBack();        
        // Plays the back sound and asks the manager to quit, with the forfeit check switched on.
        cCardGameManager.request_Quit(checkForForfeit: true);
    }
    //-------------------------------------------------------------------------
	override public void				button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
	{
	}
}
