/*
 * Shows on-screen touch buttons for the main player (interact, jump or boost, pause, beam, special
 * attack) and turns taps on them into gameplay requests. Update runs sync(false) after the base
 * update. sync fetches the main player, initialises the window once, and fades and enables the
 * buttons according to ShouldBeVisible. The first pass, sync(true) from onActivated, sets up the
 * top-down or side-scrolling layout and disables every click. button_HandleClick ignores taps
 * whenever the buttons should be hidden, and a static field exposes the live instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class cWindow_MobileSideButtons : cWindow
{
	private void Awake()
	{
		this.mOriginalLocalScale = base.transform.localScale;
		// The last instance to wake is the one registered; OnDestroy clears the field only if it
		// still points here.
		cWindow_MobileSideButtons.mSpecificClassInstance = this;
		this.mWindowType = cWindow.WINDOWTYPE_PASSIVE;
	}

	private void Start()
	{
		// The GameObject starts inactive, so Unity does not call Update on it until it is shown.
		base.gameObject.SetActive(false);
	}

	public override void fullyInit()
	{
		// sync calls fullyInit on every pass, so this guard keeps the setup to a single run.
		if (this.mHasFullyInit)
		{
			return;
		}
		this.mHasFullyInit = true;
		// Captured once, so later syncs keep the level type that was current at first init.
		this.m_IsCurrentTopdown = cLevelManager.mCurrentLevelData.isTopdown();
		// The anchors must be set before windowPosition_Set, which positions the window at the
		// right edge and vertical middle.
		this.mPositionAnchorX = 1f;
		this.mPositionAnchorY = 0.5f;
		this.windowPosition_Set();
		this.backdrop_Create(base.transform.Find("backdrop"), null);
		// button_HandleClick identifies taps by comparing against the buttons stored in these
		// fields.
		this.m_Button_Interact = this.button_CreateFromUIImageTransform(this.mT_Button_Interact, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
		this.m_Button_JumpBoost = this.button_CreateFromUIImageTransform(this.mT_Button_JumpBoost, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
		this.m_Button_Pause = this.button_CreateFromUIImageTransform(this.mT_Button_Pause, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
		this.m_Button_Beam = this.button_CreateFromUIImageTransform(this.mT_Button_Beam, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
		this.m_Button_SpecialAttack = this.button_CreateFromUIImageTransform(this.mT_Button_SpecialAttack, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
		// Runs after all five buttons exist, so every one of them is sized.
		this.buttons_RecalcAllPixelSizes();
		this.initLayout();
	}

	public void initLayout()
	{
	}

	private void OnDestroy()
	{
		if (cWindow_MobileSideButtons.mSpecificClassInstance == this)
		{
			cWindow_MobileSideButtons.mSpecificClassInstance = null;
		}
	}

	private bool ShouldBeVisible()
	{
		// Dialogue, battle, a cutscene or any open window hides the buttons, whatever the input
		// method.
		if (cDialogueManager.isActive() || cBattleManager.mIsActive || cWindow_Cutscene.isActive() || cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen || cGUIManager.mWindowContainer_AreAnyNonCriticalWindowsOpen)
		{
			return false;
		}
		// With no linked player the buttons are never shown.
		return this.mLinkedPlayer != null && this.mLinkedPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_TOUCH;
	}

	private void InteractionButton_AnimationShow(bool valIn)
	{
		this.m_Button_Interact.setClickEnabled(valIn);
		this.m_CanvasFader_InteractButton.requestFromBool(valIn, false, 1f, 0f);
	}

	private void SetAllButtonClicksEnabled(bool valIn)
	{
		// Entries in the base container that are not cGUIButton are skipped.
		for (int i = 0; i < this.mContainer_Buttons.mTotal; i++)
		{
			cGUIButton button = this.mContainer_Buttons.get(i) as cGUIButton;
			if (button != null)
			{
				button.setClickEnabled(valIn);
			}
		}
	}

	public override void onActivated()
	{
		this.sync(true);
	}

	public override void onDeactivated()
	{
	}

	public override void onBackdropClicked(cClickInfo clickInfoIn)
	{
	}

	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		// Returns false so a tap on a hidden button counts as unhandled.
		if (!this.ShouldBeVisible())
		{
			return false;
		}
		if (bIn == this.m_Button_Interact)
		{
			cInteractionManager interactionManager = this.mLinkedPlayer?.getInteractionManager();
			if (interactionManager != null)
			{
				interactionManager.interaction_RequestProcess(false);
			}
			return true;
		}
		if (bIn == this.m_Button_JumpBoost)
		{
			// Has no effect on top-down levels. When mounted, the tap requests a boost; otherwise
			// it requests a jump.
			if (this.mLinkedPlayer != null && this.mLinkedPlayer.mCurrentlyControllingEntity != null && !cLevelManager.mCurrentLevelData.isTopdown())
			{
				if (this.mLinkedPlayer.mCurrentlyControllingEntity.isInMount())
				{
					this.mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.MountBoost_Request();
				}
				else
				{
					this.mLinkedPlayer.mCurrentlyControllingEntity.jump_RequestJump();
				}
			}
			return true;
		}
		if (bIn == this.m_Button_Pause)
		{
			if (this.mLinkedPlayer != null)
			{
				// The pause menu is preferred and options is the fallback. If neither instance
				// exists, the tap is consumed and nothing opens.
				if (cWindow_PauseMenu.mSpecificClassInstance != null)
				{
					cWindow_PauseMenu.mSpecificClassInstance.setActive_OverrideLinkedPlayer_ONLY_FOR_SHARED_WINDOWS(true, this.mLinkedPlayer);
				}
				else if (cWindow_Options.mSpecificClassInstance != null)
				{
					cWindow_Options.mSpecificClassInstance.setActive_OverrideLinkedPlayer_ONLY_FOR_SHARED_WINDOWS(true, this.mLinkedPlayer);
				}
			}
			return true;
		}
		if (bIn == this.m_Button_Beam)
		{
			// The beam flag only flips while the player is mounted; a tap while unmounted forces
			// it off.
			if (this.mLinkedPlayer != null && this.mLinkedPlayer.mCurrentlyControllingEntity != null && this.mLinkedPlayer.mCurrentlyControllingEntity.isInMount())
			{
				this.m_BeamToggleOn = !this.m_BeamToggleOn;
			}
			else
			{
				this.m_BeamToggleOn = false;
			}
			return true;
		}
		if (bIn == this.m_Button_SpecialAttack)
		{
			if (this.mLinkedPlayer != null)
			{
				// The aim is the input manager's current combat vector.
				cCombatManager.combat_PlayerRequestShoot_Special(this.mLinkedPlayer.mCurrentlyControllingEntity, this.mLinkedPlayer.mInputManager_Mem.mCombatVector);
			}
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

	public void sync(bool firstTime)
	{
		// An inactive window does nothing here, which also postpones fullyInit.
		if (!this.mIsActive)
		{
			return;
		}
		this.fullyInit();
		// Fetched on every pass, so a change of main player is picked up on the next frame.
		this.mLinkedPlayer = cPlayer.getMainPlayer();
		if (firstTime)
		{
			// Whichever branch runs, the first pass ends with a requestHidden call and all clicks
			// off; the per-frame pass is what reveals and enables the buttons.
			if (this.ShouldBeVisible())
			{
				this.m_CanvasFaderMain.requestFade(0f, 0f);
			}
			else
			{
				this.m_CanvasFaderMain.requestHidden(true, 1f);
			}
			this.m_CanvasFaderMain.requestHidden(false, 1f);
			this.SetAllButtonClicksEnabled(false);
			// Top-down levels deactivate the beam, special and jump objects and skip the
			// side-scrolling setup.
			if (this.m_IsCurrentTopdown)
			{
				this.m_Blur_TopDown.SetActive(true);
				this.m_Blur_SideScrolling.SetActive(false);
				this.mT_Button_Beam.gameObject.SetActive(false);
				this.mT_Button_SpecialAttack.gameObject.SetActive(false);
				this.mT_Button_JumpBoost.gameObject.SetActive(false);
				return;
			}
			this.m_Blur_TopDown.SetActive(false);
			this.m_Blur_SideScrolling.SetActive(true);
			// Special and beam start hidden, and the boost icon shows until the per-frame pass
			// decides.
			this.m_CanvasFader_Special.requestHidden(true, 1f);
			this.m_CanvasFader_Beam.requestHidden(true, 1f);
			this.m_Image_Jump.enabled = false;
			this.m_Image_Boost.enabled = true;
			return;
		}
		else
		{
			if (this.ShouldBeVisible())
			{
				this.m_CanvasFaderMain.requestVisible(false, 1f, 0f);
				// Everything is enabled first, so the interact and special checks below can switch
				// off their own buttons afterwards.
				this.SetAllButtonClicksEnabled(true);
				cInteractionManager interactionManager = this.mLinkedPlayer?.getInteractionManager();
				// The interact button shows and takes taps only while an interaction manager
				// exists and is active.
				if (interactionManager && interactionManager.isActive())
				{
					this.InteractionButton_AnimationShow(true);
				}
				else
				{
					this.InteractionButton_AnimationShow(false);
				}
				if (!this.m_IsCurrentTopdown)
				{
					// The special attack is shown and clickable only when the player data reports
					// it ready.
					if (this.mLinkedPlayer != null && this.mLinkedPlayer.mCurrentlyControllingEntity != null && this.mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.SpecialAttack_IsReady())
					{
						this.m_CanvasFader_Special.requestFromBool(true, false, 1f, 0f);
						this.m_Button_SpecialAttack.setClickEnabled(true);
					}
					else
					{
						this.m_CanvasFader_Special.requestFromBool(false, false, 1f, 0f);
						this.m_Button_SpecialAttack.setClickEnabled(false);
					}
					// When mounted and ready, the beam fades in and the boost icon replaces the
					// jump icon. Otherwise, for example the frame after dismounting, the beam
					// hides, the toggle resets to false and the jump icon returns.
					if (this.mLinkedPlayer != null && this.mLinkedPlayer.mCurrentlyControllingEntity != null && this.mLinkedPlayer.mCurrentlyControllingEntity.isInMountAndReadyToMove())
					{
						this.m_CanvasFader_Beam.requestFromBool(true, false, 1f, 0f);
						this.m_Image_Jump.enabled = false;
						this.m_Image_Boost.enabled = true;
						return;
					}
					this.m_CanvasFader_Beam.requestFromBool(false, false, 1f, 0f);
					this.m_BeamToggleOn = false;
					this.m_Image_Jump.enabled = true;
					this.m_Image_Boost.enabled = false;
					return;
				}
			}
			else
			{
				// When hidden, the window fades out and disables every click, including the
				// interact button.
				this.m_CanvasFaderMain.requestHidden(false, 1f);
				this.InteractionButton_AnimationShow(false);
				this.SetAllButtonClicksEnabled(false);
			}
			return;
		}
	}

	public new void Update()
	{
		base.Update();
		this.sync(false);
	}

	public static cWindow_MobileSideButtons mSpecificClassInstance;

	public cGUIButton m_Button_Interact;

	public Transform mT_Button_Interact;

	public cGUIButton m_Button_JumpBoost;

	public Transform mT_Button_JumpBoost;

	public cGUIButton m_Button_Pause;

	public Transform mT_Button_Pause;

	public cGUIButton m_Button_Beam;

	public Transform mT_Button_Beam;

	public cGUIButton m_Button_SpecialAttack;

	public Transform mT_Button_SpecialAttack;

	public GameObject m_Blur_SideScrolling;

	public GameObject m_Blur_TopDown;

	public cGUIModule_CanvasGroupFader m_CanvasFaderMain;

	public cGUIModule_CanvasGroupFader m_CanvasFader_InteractButton;

	public cGUIModule_CanvasGroupFader m_CanvasFader_Special;

	public cGUIModule_CanvasGroupFader m_CanvasFader_Beam;

	public Image m_Image_Jump;

	public Image m_Image_Boost;

	/// <summary>
	/// Set in fullyInit; decides which layout sync applies.
	/// </summary>
	private bool m_IsCurrentTopdown;

	/// <summary>
	/// Public state that this window only toggles or clears; being non-serialized, it starts false
	/// on each instance.
	/// </summary>
	[NonSerialized]
	public bool m_BeamToggleOn;
}
