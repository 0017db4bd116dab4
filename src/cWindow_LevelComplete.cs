/*
 * Shows the end-of-level summary before a portal is taken: it reveals the collected coins one at a
 * time, shows whether the bundrop was rescued, and marks the level complete when everything was
 * collected. request_Show fills the single shared instance with the entity and portal and
 * activates it. onActivated pauses the game timer and starts the state machine, which Update
 * advances every frame through state_Update. coin_DoNextCoin walks a shared index through
 * mCollectableCoins, and sync redraws the count from the counters it updates. A click skips the
 * reveal while coins are animating and otherwise closes the window and sends the portal request.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class cWindow_LevelComplete : cWindow 
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; the static methods return false while it is null.
	/// </summary>
	public static cWindow_LevelComplete mSpecificClassInstance;

	public cGUIButton mButton_Close;
	public UnityEngine.Transform mT_Button_Close;
	public TextMeshProUGUI mText_Coins_Value;
	public cGUIModule_CollectableCoin[] mCollectableCoins;

	//refers to the target we want to enter into...
	cMapObjectType_Portal mSourcePortal; 
	/// <summary>
	/// Stored by request_Show together with mSourcePortal, and passed to
	/// cGameChanger.portal_Request when handleClick closes the window.
	/// </summary>
	cEntity mSourceEntity;

	/// <summary>
	/// Seconds to wait after entering the begin state before coins start to be revealed; clicks are
	/// ignored for this time.
	/// </summary>
	const float STATE_DELAY_BEGIN = 0.5f;
	/// <summary>
	/// Pause set after each collected coin is revealed, so collected coins appear one every 0.23
	/// seconds while missing coins are skipped with no pause.
	/// </summary>
	const float STATE_DELAY_BETWEENCOINS = 0.23f;

	void Awake()
	{
		this.mOriginalLocalScale = this.transform.localScale;
		mSpecificClassInstance = this;
		mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
		// The helper wraps mBundrop_Spine with anim_HandleEvent as its event callback; it is built
		// in Awake so that the first sync after activation can use it.
		mBundrop_SpineHelper = new cSpineHelper(mBundrop_Spine, anim_HandleEvent);
	}

	void Start()
	{
		this.gameObject.SetActive(false);
	}

	public override void fullyInit()
	{
		if (mHasFullyInit)
		{
			return;
		}
		mHasFullyInit = true;

		mPositionAnchorX = 0.5f;
		mPositionAnchorY = 0.5f;

		windowPosition_Set();

		this.backdrop_Create( this.transform.Find( "backdrop" ) ); //NOTE: it will just delete another instance of GUIinput backdrop if it already exists

		mButton_Close = this.button_CreateFromUIImageTransform( mT_Button_Close );

		joypad_SetupMapping();

		this.buttons_RecalcAllPixelSizes();
	}

	void OnDestroy()
	{
		// Clears the static reference only if it still points at this object, so destroying an
		// older copy leaves a newer instance registered.
		if (mSpecificClassInstance == this)
		{
			mSpecificClassInstance = null;
		}
	}

	public static bool shouldShow()
	{
		bool letsShow = cGUIModule_CollectableCoin.areCoinsCollectableOnCurrentLevel();
		return letsShow;
	}

	public static bool isActive()
	{
		if (mSpecificClassInstance != null)
		{
			// A window that was activated but has not run fullyInit still counts as inactive.
			return (mSpecificClassInstance.mIsActive && mSpecificClassInstance.mHasFullyInit);
		}
		return false;
	}

	//---------------start of state stuff...--------------------
	enum state
	{
		inactive,
		begin,
		animatingCoins,
		forceSkipAll,
		readyToClose
	}
	state mCurrentState;
	float mState_Delay;
	int mShowingCoins_TotalCalculatedSoFar;
	int mShowingCoins_TotalGot;

	/// <summary>
	/// Handles the coin at the shared index and always moves the index on by one. Only a collected
	/// coin returns true; it is animated, counted and sets the between-coins delay. Callers must
	/// keep the index below mCollectableCoins.Length.
	/// </summary>
	bool coin_DoNextCoin()
    {
		if (this.mCollectableCoins[this.mShowingCoins_TotalCalculatedSoFar].hasGotCoin())
		{
			this.mCollectableCoins[this.mShowingCoins_TotalCalculatedSoFar].anim_DoCollected();
			this.mShowingCoins_TotalGot++;
			this.mState_Delay = STATE_DELAY_BETWEENCOINS;

			this.mShowingCoins_TotalCalculatedSoFar++;
			return true;
		}

		this.mShowingCoins_TotalCalculatedSoFar++;
		return false;
    }

	public void anim_HideAllCoins()
    {
		for (int i = 0; i < this.mCollectableCoins.Length; i++)
		{
			if (this.mCollectableCoins[i] != null)
				this.mCollectableCoins[i].anim_ClearAsNotGotYet(true);
        }
    }

	//---------------cSpineStuff ---
	public GameObject mBundrop_MainObject;
	public UnityEngine.UI.Image mBundrop_Image_NotCollected;
	public Spine.Unity.SkeletonGraphic mBundrop_Spine;
	public TextMeshProUGUI mBundrop_Text;
	cSpineHelper mBundrop_SpineHelper;

	private void anim_HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
	{
	}
	//----------end of cSpinestuff

	//---------------end of state stuff...--------------------
	public static bool request_Show( cEntity sourceEntity, cMapObjectType_Portal sourcePortal )
	{
		// The instance is checked first because shouldShow and the field writes below need it;
		// either failure leaves the window closed and returns false.
		if (mSpecificClassInstance)
		{
			if (!shouldShow())
				return false;
		}
		else
		{
			return false; //oopsie
		}

		mSpecificClassInstance.mSourcePortal = sourcePortal;
		mSpecificClassInstance.mSourceEntity = sourceEntity;
		// sourceEntity must not be null here, since its controlling player is read before
		// activation.
		mSpecificClassInstance.setPlayer(sourceEntity.mControlledByPlayer);
		mSpecificClassInstance.setActive(true);

		return true;
	}

	public override void onActivated()
	{
		windowPosition_SetAutoMove_FromOffscreenToOnScreen();		
		cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_LEVELCOMPLETE, true);

		// Entering begin resets the counters, hides every coin and starts the 0.5 second delay
		// before the reveal.
		this.state_Set(state.begin);

		this.sync(true); //otherwise when we do the main menu isnt updated properly...
	}

	public override void onDeactivated()
	{
		cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_LEVELCOMPLETE, false);
	}

	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
	{
		return this.mButton_Close;
	}

	void joypad_SetupMapping()
	{
		this.joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);
		this.mButton_Close.joypad_CreateExtension(0.8f, 0.6f);
	}

	void state_Set(state stateIn)
	{
		this.mCurrentState = stateIn;

		if (this.mCurrentState == state.begin)
		{
			this.mShowingCoins_TotalCalculatedSoFar = 0;
			this.mShowingCoins_TotalGot = 0;
			this.anim_HideAllCoins();
			this.mState_Delay = STATE_DELAY_BEGIN;
		}

		if (this.mCurrentState == state.animatingCoins)
		{
			this.mShowingCoins_TotalCalculatedSoFar = 0;
			this.mShowingCoins_TotalGot = 0;
		}

		if (this.mCurrentState == state.forceSkipAll)
		{
			// Reveals every remaining coin at once. The last collected coin still sets a 0.23
			// second delay, but state_Update has no branch for forceSkipAll, so that delay changes
			// nothing.
			while (this.mShowingCoins_TotalCalculatedSoFar < this.mCollectableCoins.Length)
			{
				this.coin_DoNextCoin();
			}

			this.sync(false);
		}
	}

	void state_Update()
    {
		//delay of state
		if (this.mState_Delay > 0)
		{
			// While a delay is running no state logic runs, so every state change waits for the
			// delay to end.
			this.mState_Delay -= Time.deltaTime;
			return;
		}

		//do begin state of:
		if (this.mCurrentState == state.begin)
		{
			this.state_Set(state.animatingCoins);
			return;
		}

		//do animatingCoins state...
		if (this.mCurrentState == state.animatingCoins)
		{
            // Once the shared index reaches 5, the reveal ends and the window waits for a click to
            // close.
            if (this.mShowingCoins_TotalCalculatedSoFar >= 5)
			{
				this.state_Set(state.readyToClose);
				return;
			}

			// Skips uncollected coins in the same frame and stops after the first collected one.
			// With coins [got, missing, got], the first pass reveals coin 0 (index 1). After 0.23
			// seconds the next pass skips coin 1 and reveals coin 2 (index 3), and the text reads
			// 2/3.
			while (this.mShowingCoins_TotalCalculatedSoFar < this.mCollectableCoins.Length)
			{
				if (this.coin_DoNextCoin())
					break;
			}

			this.sync(false);

			return;
		}
    }


	public void sync(bool isFirstTime)
	{
		if (!mIsActive)
		{
			return;
		}

		this.fullyInit();
		
        if (this.mText_Coins_Value)
        {
			// Shows the collected coins revealed so far over the total number of slots, so the
			// count climbs during the reveal instead of showing the final value at once.
			this.mText_Coins_Value.text = this.mShowingCoins_TotalGot.ToString() + "/" + this.mCollectableCoins.Length.ToString();
        }

		//---SET ON BUNDROP...
		if ( this.mBundrop_MainObject && isFirstTime)
        {
			// The bundrop panel is shown only when the level has a bundrop collectable, and it is
			// set up only on the first sync after activation.
			this.mBundrop_MainObject.gameObject.SetActive(cMapObjectType_BunDropCollectable.mInstance != null);
			if (cMapObjectType_BunDropCollectable.mInstance != null)
            {
				if (cMapObjectType_BunDropCollectable.mInstance.hasCollected())
				{
					this.mBundrop_Image_NotCollected.enabled = false;
					this.mBundrop_SpineHelper.mGameObject.SetActive(true);
					// Uses the collectable's own initial skin so the panel matches the one in the
					// level, then plays the flair animation followed by idle.
					this.mBundrop_SpineHelper.setSkin(cMapObjectType_BunDropCollectable.mInstance.mSpineHelper.mSkeleton_Animation.initialSkinName);
					this.mBundrop_SpineHelper.play("gui_Rescued_Flair");
					this.mBundrop_SpineHelper.queue("idle");
					this.mBundrop_Text.text = "Bundrop: <color=#85ff7fff>Rescued!</color>";
				}
                else
                {
					this.mBundrop_Image_NotCollected.enabled = true;
					this.mBundrop_SpineHelper.mGameObject.SetActive(false);
					this.mBundrop_Text.text = "Bundrop: <color=#ff5555ff>Missing...</color>";
				}
			}
		}


		//do we want to register as complete now?
		if (isFirstTime)
        {
			// Completion is decided only on the first sync and from the real coin state, not from
			// the reveal counters: every coin must be got and, when a bundrop exists, it must be
			// collected.
			bool allCoinsGot = true;
			for (int i = 0; i < this.mCollectableCoins.Length; i++)
			{
				if (!this.mCollectableCoins[i].hasGotCoin())
				{
					cUtil.log("missing coin#" + i.ToString());
					allCoinsGot = false;
				}

				if (cMapObjectType_BunDropCollectable.mInstance != null && !cMapObjectType_BunDropCollectable.mInstance.hasCollected())
				{
					cUtil.log("missing bundrop");
					allCoinsGot = false;
				}
			}

			cUtil.log(cTextCol.gold("SETTING LEVEL COMPLETE=" + allCoinsGot.ToString()));
			if (allCoinsGot)
			{
				cGameChanger.level_SetAsComplete(cLevelManager.mCurrentLevelData, true); //current level = level I am completing right now...
			}
		}
	}

	public override void onBackdropClicked(cClickInfo clickInfoIn)
	{
		this.handleClick();
	}

	public void handleClick()
	{
		// Clicks during the initial delay are ignored, clicks during the reveal skip to the end,
		// and in any later state a click closes the window and goes through the portal.
		if (this.mCurrentState == state.begin)
		{
			return;
		}

		if (this.mCurrentState == state.animatingCoins)
		{
			this.state_Set(state.forceSkipAll);
			return;
		}

		this.setActive(false, true);
		// The portal request is sent only after the window is closed, using the entity and portal
		// saved by request_Show.
		cGameChanger.portal_Request(this.mSourceEntity, mSourcePortal);
		cAudioSFX.play(this.m_SFX_UsePortal, 1);
	}

	public DBAudioSFX_SO.enumMapObject m_SFX_UsePortal;

	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
		if (bIn == this.mButton_Close)
		{
			this.handleClick();
			return true;
		}

		return false;
	}

	public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
	{
		
	}

	public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
	{
	}

	public void Update()
	{
		// The state machine only advances while the window is active, and always after the base
		// window update.
		base.Update();

		if (!this.mIsActive)
		{
			return;
		}
		this.state_Update();
	}
}
