/*
 * Drives one on-screen card of the card game: it holds the card's data, owner and game state,
 * draws its face from shared sprite tables, and eases position, rotation and scale every frame.
 * Awake must run before fullyInit, and fullyInit before any state setter, because those setters
 * use the button it creates. Update steps the position easing only while a move is active, then
 * rotation, then scale. A flip squashes the x scale to zero, and when that ends scale_Update
 * recolours the card for its new owner and sends it back to its parked position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cCard_GameObject : MonoBehaviour
{
	[NonSerialized] public cCardDeck_GameObject mLinkedCardDeck;
	[NonSerialized] public cCardData mCardData; //so the card "knows" what it is

	public cGUIModule_CanvasGroupFader mCanvasFader;

	public TextMeshProUGUI[] mText_StatArray_Attack;
	public Image mImage_Background;
	public Image mImage_ColorBackground;
	public Image mImage_Frame;
	public Image mImage_Artwork;
	public Image mImage_Element;
	public Image mImage_CantTake;

	public Animator mAnimator;
	public GameObject mGameObject_FrontOfCard;

//SCALING
	public Vector2 m_OriginalLocalScale;

//ANIMATIONS
	public const string ANIM_SHAKE = "cardShaker";
	/// <summary>
	/// Created in fullyInit only when mAnimator is set, so it stays null on cards without an
	/// Animator, and the shake then plays no animation.
	/// </summary>
	public cUnityAnimationHelper mAnimationHelper;

	//scaling towards this normalises cards as they can be differing starting sizes
	[NonSerialized] public bool mAutomove_IsActive;
	[NonSerialized] public Vector3 mTemporaryPositionChange;
	public const float SCALE_TARGETWHENONCARDSLOT = 1.05f;
	[NonSerialized] public Vector3 mLocalPosition_CurrentlyParkedAt;

	public void Awake()
	{
		// Captured once so every later scaleSync multiplies the prefab's own size instead of
		// compounding an already scaled one.
		m_OriginalLocalScale = transform.localScale;
	}

	public void fullyInit(int indexInDeck, cCardDeck_GameObject deckIn, cWindow w)
	{
		mLinkedCardDeck = deckIn;
		mIndexInDeckContainer = indexInDeck;

		mButton = w.button_CreateFromUIImageTransform(mImage_Background.transform);

		if (mAnimator != null)
		{
			mAnimationHelper = new cUnityAnimationHelper(mAnimator);
		}

		if (mImage_CantTake)
		{
			mImage_CantTake.enabled = false; //this is an optional (when selecting cards for multiplayer) therefore default state off
		}
	}

	public void setStat_AboutToUseForComparison_FromStatType(int statTypeIn)
	{
		// Copies the chosen base stat into the comparison field; mCardData must already be set,
		// and statTypeIn indexes mCardData.mStat directly.
		mStat_CurrentlyUsingForComparison = mCardData.mStat[statTypeIn];
	}

	public int getStat_CurrentlyUsing_Total()
	{
		// For example a base stat of 4 with an extra of -1 compares as 3.
		return mStat_CurrentlyUsingForComparison + mStat_CurrentlyUsingForComparison_Extra;
	}

//ANIMATIONS
	#region Animations
	public void animation_Show(bool immediately)
	{
		mCanvasFader.requestVisible(immediately);
	}

	public void animation_Hide(bool immediately, bool setState_NotPartOfGame = true)
	{
		// By default hiding also drops the card out of the game, clearing its slot and turning off
		// joypad navigation; pass false to keep the current state.
		mCanvasFader.requestHidden(immediately);

		if (setState_NotPartOfGame == true)
		{
			state_SetNotPartOfGame();
		}
	}
	
	public void animation_FlipColor____CallFromCardSlotOnly(cCardGamePlayer nowBelongsToPlayerIn)
	{
		mBelongsToPlayer = nowBelongsToPlayerIn;

		mIsDoingFlipAnimation = true;
		// Squashing the flip scale to 0 narrows only the x axis (see scaleSync); when it gets
		// there, scale_Update recolours the card and eases it back down.
		mPercChanger_Scale_ForFlip.setTarget(0);

		//prepare for lift and drop
		Vector3 pos = mLocalPosition_CurrentlyParkedAt;
		// Lifts the card by 1.4 stacking steps per level above the bottom: with a stacking offset
		// of 10 and stack index 2 it rises 10 * 1.4 * 3 = 42 units. mCardSlot_CurrentlyOn must be
		// set.
		pos.y += mCardSlot_CurrentlyOn.mCardStackingDistance.transform.localPosition.y * 1.4f * (mCardSlot_CurrentlyOn_IndexInStack_0IsBottom+1);
		movement_GoTo(pos, true, false);
	}

	public void animation_ShakeFromLostCardBattleFromSide(bool playSFX = true)
	{
		if (mAnimationHelper != null)
		{
			mAnimationHelper.play(ANIM_SHAKE, false, false);
		}
		if (playSFX == true) { cCardGameManager.sfx_Card_LostBattleFromSideButDidntFlip(); }
	}
	#endregion

//MOVEMENTS
	#region Movements
	[NonSerialized] public cPercChanger mPercChanger_AutomoveX = new cPercChanger(0, 2, 0.25f);
	[NonSerialized] public cPercChanger mPercChanger_AutomoveY = new cPercChanger(0, 2, 0.35f);

	public void movement_GoTo(Vector3 posIn, bool isLocalPosition, bool immediately = false)
	{
		if (immediately)
		{
			if (isLocalPosition)
			{
				transform.localPosition = posIn;
			}
			else
			{
				transform.position = posIn;
			}

			// Immediate moves also cancel any easing still running, so movement_Update cannot pull
			// the card away again.
			mAutomove_IsActive = false;
		}
		else
		{
			if (isLocalPosition == false)
			{
				// The easing works in local coordinates, so a world position is converted through
				// the parent; the card must have a parent transform.
				posIn = transform.parent.InverseTransformPoint(posIn); //we must convert this to local
			}

			mAutomove_IsActive = true;
			// Each axis eases from where the card is now, so a move started mid-flight carries on
			// from the current spot.
			mPercChanger_AutomoveX.setTarget_AndResetDampeningTime(transform.localPosition.x, posIn.x);
			mPercChanger_AutomoveY.setTarget_AndResetDampeningTime(transform.localPosition.y, posIn.y);
		}
	}

	public void movement_SetAtTargetPosition_Temporary()
	{
		// The real position is saved even when nothing is moving, so the revert is always valid;
		// the snap to the easing targets happens only while a move is active and sets z to 0.
		mTemporaryPositionChange = transform.localPosition;

		if (mAutomove_IsActive)
		{
			transform.localPosition = new Vector3(mPercChanger_AutomoveX.mTarget, mPercChanger_AutomoveY.mTarget);
		}
	}

	public void movement_RevertFromTemporaryTargetPosition()
	{
		transform.localPosition = mTemporaryPositionChange;
	}

	private void movement_Update()
	{
		Vector3 pos = transform.localPosition;
		bool isMoving = false;

		if (mPercChanger_AutomoveX.updateLerp(Time.deltaTime)) { pos.x = mPercChanger_AutomoveX.mCurrent; isMoving = true; }
		if (mPercChanger_AutomoveY.updateLerp(Time.deltaTime)) { pos.y = mPercChanger_AutomoveY.mCurrent; isMoving = true; }

		transform.localPosition = pos;
		// Automove switches itself off once neither axis reports a change, so Update stops calling
		// this until the next movement_GoTo.
		mAutomove_IsActive = isMoving;
	}
	#endregion

//ROTATION
	#region Rotation
	[NonSerialized] public cPercChanger_Rotation mPercChanger_Rotation = new cPercChanger_Rotation(0, 50, 0.03f);
	public void rotation_Set(float degreesIn, bool immediately = false)
	{
		if (immediately)
		{
			mPercChanger_Rotation.setCurrentAndTarget_AsSame(degreesIn);
			// Current and target are both set, so the angle is applied now instead of on the next
			// rotation_Update.
			rotation_SyncAngle(); //go immediately
		}
		else
		{
			//so the card 'animates' at the correct angle
			mPercChanger_Rotation.setTarget(degreesIn);
		}
	}

	private void rotation_Update()
	{
		if (mPercChanger_Rotation.updateLinear(Time.deltaTime))
		{
			rotation_SyncAngle();
		}
		else
		{
			// Once a tilt has been reached the target drops back to 0, so any angle given to
			// rotation_Set becomes a swing that returns upright.
			if (mPercChanger_Rotation.mTarget != 0)
			{
				mPercChanger_Rotation.setTarget(0);
			}
		}
	}

	private void rotation_SyncAngle()
	{
		transform.rotation = Quaternion.AngleAxis(mPercChanger_Rotation.mCurrent, Vector3.forward);
	}
	#endregion

//SCALE
	[NonSerialized] public cPercChanger mPercChanger_Scale = new cPercChanger(1, 1, 0.35f);
	[NonSerialized] public cPercChanger mPercChanger_Scale_ForFlip = new cPercChanger(1, 6, 1) ;
	public void scale_Update()
	{
		if (state_isSelected_AboutToPlace())
		{
			// While selected the scale pulses: each time a move to 1 or 1.07 finishes, the target
			// switches to the other value, and the scale is written every frame.
			mPercChanger_Scale.mSpeed = 0.25f;
			//keep swapping 1 and 1.07
			if (mPercChanger_Scale.updateLinear(Time.deltaTime) == false)
			{
				if (mPercChanger_Scale.mTarget == 1) { mPercChanger_Scale.setTarget(1.07f); }
				else { mPercChanger_Scale.setTarget(1); }
			}
			//also sync
			scaleSync();
		}
		else if (state_isOnCardSlot())
		{
			mPercChanger_Scale.mSpeed = 0.1f;
			if (mPercChanger_Scale.mTarget != SCALE_TARGETWHENONCARDSLOT) { mPercChanger_Scale.setTarget(SCALE_TARGETWHENONCARDSLOT); }

			if (mPercChanger_Scale.updateLinear(Time.deltaTime)) //sync if active only, this way when we mark as target when we pick a card, that's immediate
			{
				scaleSync();
			}
		}
		else
		{
			mPercChanger_Scale.mSpeed = 0.25f;

			if (mPercChanger_Scale.mTarget != 1) { mPercChanger_Scale.setTarget(1); }

			if (mPercChanger_Scale.updateLinear(Time.deltaTime))//sync if active only
			{
				scaleSync();
			}
		}


		if (mPercChanger_Scale_ForFlip.updateLinear(Time.deltaTime))
		{
			scaleSync(); //flip is always percChanger_Scale = 1 etc, so we go immediate
		}
		else
		{
			if (mPercChanger_Scale_ForFlip.mTarget != 1)
			{
				// Reaching a target other than 1 means the card has finished squashing to 0; the
				// recolour and return to the parked position then run once, guarded by
				// mIsDoingFlipAnimation, while the card widens back to 1.
				mPercChanger_Scale_ForFlip.setTarget(1);

				if (mIsDoingFlipAnimation)
				{
					syncToCard_FromFlipComplete();
					mIsDoingFlipAnimation = false;
				}
			}
		}
	}

	private void scaleSync()
	{
		// Only x carries the flip factor. Example: original scale (2, 2), pulse 1.07 and flip 0.5
		// give (1.07, 2.14).
		transform.localScale = new Vector2(m_OriginalLocalScale.x * mPercChanger_Scale.mCurrent * mPercChanger_Scale_ForFlip.mCurrent, m_OriginalLocalScale.y * mPercChanger_Scale.mCurrent);
	}

//GUI
	#region GUI
	[NonSerialized] public cGUIButton mButton;
	#endregion

//STATE
	#region State
	public const int STATE_NOTPARTOFGAME = 0;
	public const int STATE_INDECK = 1; //just sitting in a deck
	public const int STATE_HASBEENSELECTEDFROMDECK_ABOUTOTPLACE = 2; //selected after coming out of deck, now it's to place somewhere
	public const int STATE_ONCARDSLOT = 3; //placed in a card slot
	public const int STATE_ABOUTTOTAKE = 4; //placed in a card slot and is ACTIVELY attacking it
	[NonSerialized] int mState_Current;

	[NonSerialized] public cCardSlot_GameObject mCardSlot_CurrentlyOn;
	[NonSerialized] public int mCardSlot_CurrentlyOn_IndexInStack_0IsBottom;
	[NonSerialized] public int mIndexInDeckContainer; //where it is in the deck container

	[NonSerialized] public bool mIsDoingFlipAnimation;

	[NonSerialized] public cCardGamePlayer mBelongsToPlayer;

	[NonSerialized] public int mStat_CurrentlyUsingForComparison; //so if up or down we can log it here for both during battle/up down
	[NonSerialized] public int mStat_CurrentlyUsingForComparison_Extra; //so if up or down we can also add this amount on

	public void state_SetNotPartOfGame()
	{
		mState_Current = STATE_NOTPARTOFGAME;
		mCardSlot_CurrentlyOn = null;
		mCardSlot_CurrentlyOn_IndexInStack_0IsBottom = 0;

		mIsDoingFlipAnimation = false;

		// Joypad navigation is on only in the in-deck and about-to-place states, so only those
		// cards can be reached with a controller.
		mButton.mExtension_Joypad.mGUINavEnabled = false;
	}

	public void state_SetInDeck()
	{
		mState_Current = STATE_INDECK;
		mCardSlot_CurrentlyOn = null;
		mCardSlot_CurrentlyOn_IndexInStack_0IsBottom = 0;

		mIsDoingFlipAnimation = false;

		mButton.mExtension_Joypad.mGUINavEnabled = true;
	}

	public void state_SetHasBeenSelectedFromDeck_AboutToPlace()
	{
		mState_Current = STATE_HASBEENSELECTEDFROMDECK_ABOUTOTPLACE;
		mCardSlot_CurrentlyOn = null;
		mCardSlot_CurrentlyOn_IndexInStack_0IsBottom = 0;

		mIsDoingFlipAnimation = false;

		mButton.mExtension_Joypad.mGUINavEnabled = true;
	}

	public void state_SetOnCardSlot(cCardSlot_GameObject slotIn)
	{
		mState_Current = STATE_ONCARDSLOT;
		// The stack index is left as it is here, while the other setters above reset it to 0.
		mCardSlot_CurrentlyOn = slotIn;

		mButton.mExtension_Joypad.mGUINavEnabled = false;
	}

	public void state_SetAboutToTake()
	{
		mState_Current = STATE_ABOUTTOTAKE;

		mButton.mExtension_Joypad.mGUINavEnabled = false;
	}

	public int state_Get()
	{
		return mState_Current;
	}

	//checkers
	public bool state_isInDeck()
	{
		return mState_Current == STATE_INDECK;
	}

	public bool state_isSelected_AboutToPlace()
	{
		return mState_Current == STATE_HASBEENSELECTEDFROMDECK_ABOUTOTPLACE;
	}

	public bool state_isOnCardSlot()
	{
		return mState_Current == STATE_ONCARDSLOT;
	}
	#endregion

//SYNC
	#region Sync
	public void syncAsHidden()
	{
		mGameObject_FrontOfCard.SetActive(false);
		// Shows the shared back-of-card sprite with a white tint, so it appears in its own colours
		// rather than a player's.
		mImage_ColorBackground.sprite = cWindow_CardGame.mSpecificClassInstance.mSprite_BackOfCard;
		mImage_ColorBackground.color = Color.white;
		if (mImage_CantTake) { mImage_CantTake.enabled = false;}
	}

	public void syncToCard_(bool resetToNewGame = false, cColor backgroundColorOverrideIn = null)
	{
		// A card with no data is hidden by deactivating its GameObject, and is shown again once
		// data is present.
		if (mCardData == null)
		{
			this.gameObject.SetActive(false);
			return;
		}
		else if (this.gameObject.activeSelf == false) { this.gameObject.SetActive(true); }

		for (int i = 0; i < mText_StatArray_Attack.Length; i++)
		{
			// Each stat text shows the stat at the same index, so mStat needs at least as many
			// entries as there are text fields.
			mText_StatArray_Attack[i].text = mCardData.mStat[i] + "";
		}

		if (resetToNewGame)
		{
			// A new-game reset picks a random background and, when the card has a deck, takes that
			// deck's player as owner; the owner then decides the tint unless an override colour is
			// given.
			mImage_ColorBackground.sprite = cWindow_CardGame.mSpecificClassInstance.mBackgroundImages[cUtil.randomInt(cWindow_CardGame.mSpecificClassInstance.mBackgroundImages.Length)];
			if (mLinkedCardDeck != null) { mBelongsToPlayer = mLinkedCardDeck.mIsPlayer1 ? cCardGameManager.mPlayer1 : cCardGameManager.mPlayer2; }

			//color overrider
			if (backgroundColorOverrideIn != null)
			{
				mImage_ColorBackground.color = backgroundColorOverrideIn.mColor;
			}
			else
			{
				mImage_ColorBackground.color = mBelongsToPlayer == cCardGameManager.mPlayer1 ? cColor.mColor_CardGame_BelongToPlayer1.mColor : cColor.mColor_CardGame_BelongToPlayer2.mColor;
			}

			mGameObject_FrontOfCard.SetActive(true);
		}
		
		if (mImage_Frame)
		{
			// The frame comes from the rarity table; a missing sprite in that slot hides the frame
			// image instead of drawing an empty one.
			mImage_Frame.sprite = cWindow_CardGame.mSpecificClassInstance.mRarirtyFramesImages[mCardData.mBaseRarity];
			mImage_Frame.enabled = mImage_Frame.sprite != null;
		}

		mImage_Artwork.sprite = mCardData.getSprite_Artwork();

		if (mImage_Element)
		{
			if (mCardData.mElement != null)
			{
				// The element icon is looked up by the element's database index; cards with no
				// element hide the icon.
				mImage_Element.sprite = cWindow_CardGame.mSpecificClassInstance.mElementImages[mCardData.mElement.mIndexInDatabase];
				mImage_Element.enabled = mImage_Element.sprite != null;
			}
			else
			{
				mImage_Element.sprite = null;
				mImage_Element.enabled = false;
			}
		}
		if (mImage_CantTake) { mImage_CantTake.enabled = false;}
	}

	public void syncToCard_FromFlipComplete()
	{
		mImage_ColorBackground.color = mBelongsToPlayer == cCardGameManager.mPlayer1 ? cColor.mColor_CardGame_BelongToPlayer1.mColor : cColor.mColor_CardGame_BelongToPlayer2.mColor;

		movement_GoTo(mLocalPosition_CurrentlyParkedAt, true, false);
	}

	public void syncToCard_RevertColorBack_FromAboutToTakeCard()
	{
		mImage_ColorBackground.color = mBelongsToPlayer == cCardGameManager.mPlayer1 ? cColor.mColor_CardGame_BelongToPlayer1.mColor : cColor.mColor_CardGame_BelongToPlayer2.mColor;
		mCanvasFader.requestFade();
	}

	public void syncToCard_CantTakeImage_FromAboutToTakeCard()
	{
		mImage_CantTake.enabled = true;
	}

	//useHighContrastFrames is for card picker in multiplayer
	public void syncToCard_FromCardPicker(int cardObjectIndexInContainerArrayIn,
		bool useHighContrastFrames, bool showCrossCantSelect = false)
	{
		if (mCardData == null)
		{
			this.gameObject.SetActive(false);
			return;
		}
		else if (this.gameObject.activeSelf == false) { this.gameObject.SetActive(true); }

		for (int i = 0; i < mText_StatArray_Attack.Length; i++)
		{
			mText_StatArray_Attack[i].text = mCardData.mStat[i] + "";
		}
		
		//card picker goes round robins a random selection of backgrounds
		int backgroundIndex = cardObjectIndexInContainerArrayIn;
		// Wraps the index by repeated subtraction, a modulo: with 5 backgrounds, card object 12
		// uses background 2, so neighbouring cards differ.
		while(backgroundIndex >= cWindow_CardGame.mSpecificClassInstance.mBackgroundImages.Length) { backgroundIndex -= cWindow_CardGame.mSpecificClassInstance.mBackgroundImages.Length; }
		mImage_ColorBackground.sprite = cWindow_CardGame.mSpecificClassInstance.mBackgroundImages[backgroundIndex];

		// The tint follows the player whose deck is being built in the selection window, and falls
		// back to player 1's colour when that window or its player is absent.
		if ((cWindow_CardSelection.mSpecificClassInstance != null) && (cWindow_CardSelection.mSpecificClassInstance.mLinkedCardPlayer != null))
		{
			//will either by blue or red depending on whose deck we're setting up
			mImage_ColorBackground.color = cWindow_CardSelection.mSpecificClassInstance.mLinkedCardPlayer == cCardGameManager.mPlayer1 ? cColor.mColor_CardGame_BelongToPlayer1.mColor : cColor.mColor_CardGame_BelongToPlayer2.mColor;
		}
		else
		{
			mImage_ColorBackground.color = cColor.mColor_CardGame_BelongToPlayer1.mColor;
		}

		mGameObject_FrontOfCard.SetActive(true);
		
		if (mImage_Frame)
		{
			if (useHighContrastFrames == true)
			{
				mImage_Frame.sprite = cWindow_CardGame.mSpecificClassInstance.mRarirtyFramesImages_SimplifiedHighContrast[mCardData.mBaseRarity];
			}
			else
			{
				mImage_Frame.sprite = cWindow_CardGame.mSpecificClassInstance.mRarirtyFramesImages[mCardData.mBaseRarity];
			}
			mImage_Frame.enabled = mImage_Frame.sprite != null;
		}

		mImage_Artwork.sprite = mCardData.getSprite_Artwork();

		if (mImage_Element)
		{
			if (mCardData.mElement != null)
			{
				mImage_Element.sprite = cWindow_CardGame.mSpecificClassInstance.mElementImages[mCardData.mElement.mIndexInDatabase];
				mImage_Element.enabled = mImage_Element.sprite != null;
			}
			else
			{
				mImage_Element.sprite = null;
				mImage_Element.enabled = false;
			}
		}
		// Unlike syncToCard_, this can leave the cross showing to mark a card that cannot be
		// chosen.
		if (mImage_CantTake) { mImage_CantTake.enabled = showCrossCantSelect;}
	}
	#endregion

	public void Update()
	{
		// Position easing runs only while active, then rotation, then scale, whose flip end may
		// start a new move that is stepped on the next frame.
		if (mAutomove_IsActive) { movement_Update(); }
		rotation_Update();
		scale_Update();
	}
}
