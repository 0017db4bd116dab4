/*
 * Each frame, Update works out an input context from the game state: a cutscene waiting for input,
 * or free play on foot or on a mount. When the context, the player's most recent input method, or
 * the minimap's visibility changes, context_Set rebuilds the prompt list through sync. sync hides
 * the previous rows, adds labelled key sprites one by one while advancing a running offset along
 * one axis, and sizes the backdrop from the X extent. Showing and hiding go through a canvas-group
 * fade driven by the two-value state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Corner panel that lists the buttons relevant to the current situation for the main player only.
/// Passive and persistent.
/// </summary>
public class cWindow_InputHelp : cWindow
{
	/// <summary>
	/// Hides every helper row so none appears before the first sync.
	/// </summary>
	private void Awake()
	{
		this.mOriginalLocalScale = base.transform.localScale;
		cWindow_InputHelp.mSpecificClassInstance = this;
		this.mWindowType = cWindow.WINDOWTYPE_PASSIVE;
		for (int i = 0; i < this.m_InputHelpers.Length; i++)
		{
			this.m_InputHelpers[i].gameObject.SetActive(false);
		}
	}

	private void Start()
	{
		// The window is activated before the main player is linked here.
		this.setActive(true, true);
		this.mLinkedPlayer = cPlayer.getMainPlayer();
	}

	public override void fullyInit()
	{
		if (mHasFullyInit)
		{
			return;
		}
		mHasFullyInit = true;
		this.mPositionAnchorX = 1f;
		this.mPositionAnchorY = 1f;
		this.windowPosition_Set();
		this.buttons_RecalcAllPixelSizes();
	}

	private void OnDestroy()
	{
		if (cWindow_InputHelp.mSpecificClassInstance == this)
		{
			cWindow_InputHelp.mSpecificClassInstance = null;
		}
	}

	/// <summary>
	/// True only when an instance exists, is active and has fully initialised.
	/// </summary>
	public static bool isActive()
	{
		return !(cWindow_InputHelp.mSpecificClassInstance == null) && cWindow_InputHelp.mSpecificClassInstance.mIsActive && cWindow_InputHelp.mSpecificClassInstance.mHasFullyInit;
	}

	public override void onActivated()
	{
	}

	public override void onDeactivated()
	{
	}

	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
	{
		// Returns null so that joypad navigation never picks a default button in this window.
		return null;
	}

	private void joypad_SetupMapping()
	{
	}

	/// <summary>
	/// Hides only the first m_TotalVisible rows. This relies on the rows past that count having
	/// stayed inactive since Awake or the last reset.
	/// </summary>
	private void inputHelpers_Reset()
	{
		this.m_CurrentPosX = 0f;
		this.m_CurrentPosY = 0f;
		for (int i = 0; i < this.m_TotalVisible; i++)
		{
			this.m_InputHelpers[i].gameObject.SetActive(false);
		}
		this.m_TotalVisible = 0;
	}

	private void inputHelpers_Add(string textIn, Sprite keySpriteIn)
	{
		// A missing sprite skips the whole entry. Once every row is in use, further entries are
		// dropped.
		if (keySpriteIn == null)
		{
			return;
		}
		if (this.m_TotalVisible < this.m_InputHelpers.Length)
		{
			this.m_InputHelpers[this.m_TotalVisible].Set(this.m_CurrentPosX, this.m_CurrentPosY, this.m_DirectionX, this.m_DirectionY, this.m_KeySpriteSpacer, ref textIn, keySpriteIn);
			if (this.mHorizontally)
			{
				// Offsets move toward negative values because both directions are -1. Example:
				// with a spacer of 15, a row 80 wide moves X from 0 to -95, and a second such row
				// moves it to -190.
				this.m_CurrentPosX += this.m_DirectionX * (this.m_SpacerX + this.m_InputHelpers[this.m_TotalVisible].GetW(this.m_KeySpriteSpacer));
			}
			else
			{
				this.m_CurrentPosY += this.m_DirectionY * (this.m_SpacerY + this.m_InputHelpers[this.m_TotalVisible].GetH());
			}
			this.m_TotalVisible++;
		}
	}

	private void state_Set(cWindow_InputHelp.state stateIn)
	{
		this.mCurrentState = stateIn;
		this.mCanvasGroupFader.requestFromBool(stateIn == cWindow_InputHelp.state.show, false, 1f, 0f);
	}

	private void context_Set(cWindow_InputHelp.inputContext cIn, bool subCheckIn)
	{
		this.mCurrentInputContext = cIn;
		this.mCurrentSubCheck = subCheckIn;
		// Sets the state first. For any context other than none it then calls sync, which returns
		// early while the window is inactive, and sets show again.
		this.state_Set((cIn != cWindow_InputHelp.inputContext.none) ? cWindow_InputHelp.state.show : cWindow_InputHelp.state.inactive);
		if (cIn != cWindow_InputHelp.inputContext.none)
		{
			this.sync(false);
			this.state_Set(cWindow_InputHelp.state.show);
		}
	}

	private void context_Update()
	{
		// Falls back to none whenever no other case applies, which hides the panel.
		cWindow_InputHelp.inputContext context = cWindow_InputHelp.inputContext.none;
		bool minimapActive = false;
		if (this.mLinkedPlayer != null && !cCore.isInMainMenu() && cCore.isInGame())
		{
			// A waiting cutscene takes priority. Free-play prompts appear only with no windows or
			// dialogue open, no battle or fade running, loading more than 1000 ms past, and a
			// level that is not top-down.
			if (cWindow_Cutscene.isWaitingForUserInput())
			{
				context = cWindow_InputHelp.inputContext.cutscene_ClickToContinue;
			}
			else if (!cGUIManager.mWindowContainer_AreAnyNonCriticalWindowsOpen && !cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen && !cWindow_Dialogue.isActive() && !cBattleManager.mIsActive && !cFadeManager.isCurrentlyFadingToBlack() && !(cCore.mAppState_Current == null) && !cCore.mAppState_Current.m_IsWithin1000msOfLoading && cLevelManager.mCurrentLevelData != null && !cLevelManager.mCurrentLevelData.isTopdown())
			{
				if (this.mLinkedPlayer.mCurrentlyControllingEntity.isInMount())
				{
					context = cWindow_InputHelp.inputContext.FA_InGameIdle_Mount;
					minimapActive = (cWindow_MinimapNew.mSpecificClassInstance != null && cWindow_MinimapNew.mSpecificClassInstance.mIsActive);
				}
				else
				{
					context = cWindow_InputHelp.inputContext.FA_InGameIdle;
					minimapActive = (cWindow_MinimapNew.mSpecificClassInstance != null && cWindow_MinimapNew.mSpecificClassInstance.mIsActive);
				}
			}
		}
		// mCurrentInputType starts at -1, so the first pass always rebuilds. After that, a rebuild
		// happens only when the context, the input method or the minimap flag changes.
		if (context != this.mCurrentInputContext || this.mCurrentInputType < 0 || this.mCurrentInputType != this.mLinkedPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod || minimapActive != this.mCurrentSubCheck)
		{
			this.context_Set(context, minimapActive);
		}
	}

	public void sync(bool isFirstTime)
	{
		if (!this.mIsActive)
		{
			return;
		}
		this.fullyInit();
		// Stores the input method used to build this list so context_Update can tell when it
		// changes.
		this.mCurrentInputType = this.mLinkedPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod;
		if (this.mCurrentInputContext == cWindow_InputHelp.inputContext.cutscene_ClickToContinue)
		{
			this.inputHelpers_Reset();
			this.inputHelpers_Add("Continue", this.mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_GUI_CutsceneContine());
			if (this.m_Backdrop)
			{
				// The backdrop width is the absolute running X offset. Two 80-wide rows give a
				// width of 190.
				this.m_Backdrop.rectTransform.sizeDelta = new Vector2(Mathf.Abs(this.m_CurrentPosX), this.m_Backdrop.rectTransform.sizeDelta.y);
				return;
			}
		}
		else if (this.mCurrentInputContext == cWindow_InputHelp.inputContext.HM_InGameIdle)
		{
			this.inputHelpers_Reset();
			this.inputHelpers_Add("Player Menu", this.mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_Inventory());
			if (cWindow_MinimapNew.mSpecificClassInstance != null && cWindow_MinimapNew.mSpecificClassInstance.mIsActive)
			{
				this.inputHelpers_Add("View Map", this.mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_Map());
			}
			if (this.m_Backdrop)
			{
				this.m_Backdrop.rectTransform.sizeDelta = new Vector2(Mathf.Abs(this.m_CurrentPosX), this.m_Backdrop.rectTransform.sizeDelta.y);
				return;
			}
		}
		else if (this.mCurrentInputContext == cWindow_InputHelp.inputContext.FA_InGameIdle)
		{
			this.inputHelpers_Reset();
			this.inputHelpers_Add("Jump", this.mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_Jump());
			if (cWindow_MinimapNew.mSpecificClassInstance != null && cWindow_MinimapNew.mSpecificClassInstance.mIsActive)
			{
				this.inputHelpers_Add("Map", this.mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_Map());
			}
			if (this.m_Backdrop)
			{
				this.m_Backdrop.rectTransform.sizeDelta = new Vector2(Mathf.Abs(this.m_CurrentPosX), this.m_Backdrop.rectTransform.sizeDelta.y);
				return;
			}
		}
		else if (this.mCurrentInputContext == cWindow_InputHelp.inputContext.FA_InGameIdle_Mount)
		{
			this.inputHelpers_Reset();
			this.inputHelpers_Add("Boost", this.mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_Boost());
			this.inputHelpers_Add("Beam", this.mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_Beam());
			if (cWindow_MinimapNew.mSpecificClassInstance != null && cWindow_MinimapNew.mSpecificClassInstance.mIsActive)
			{
				this.inputHelpers_Add("Map", this.mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_Map());
			}
			// In the mounted list the Special prompt always follows the optional Map entry.
			this.inputHelpers_Add("Special", this.mLinkedPlayer.mInputManager_Mem.buttonWrapper_GetSprite_SpecialAttack());
			if (this.m_Backdrop)
			{
				this.m_Backdrop.rectTransform.sizeDelta = new Vector2(Mathf.Abs(this.m_CurrentPosX), this.m_Backdrop.rectTransform.sizeDelta.y);
			}
		}
	}

	public override void onBackdropClicked(cClickInfo clickInfoIn)
	{
	}

	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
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
		// Runs the base update even while the window is inactive.
		base.Update();
		if (!this.mIsActive)
		{
			return;
		}
		this.context_Update();
		// Hides the panel if it is still shown while the context is none.
		if (this.mCurrentState == cWindow_InputHelp.state.show && this.mCurrentInputContext == cWindow_InputHelp.inputContext.none)
		{
			this.state_Set(cWindow_InputHelp.state.inactive);
		}
	}

	public static cWindow_InputHelp mSpecificClassInstance;

	private cWindow_InputHelp.state mCurrentState;

	private cWindow_InputHelp.inputContext mCurrentInputContext;

	/// <summary>
	/// -1 means no list has been built yet.
	/// </summary>
	private int mCurrentInputType = -1;

	private bool mCurrentSubCheck;

	/// <summary>
	/// Chooses whether rows are laid out along X or along Y.
	/// </summary>
	public bool mHorizontally;

	private float m_DirectionX = -1f;

	private float m_DirectionY = -1f;

	private float m_KeySpriteSpacer = 5f;

	public float m_SpacerX = 15f;

	public float m_SpacerY = 15f;

	public cGUIModule_InputHelper[] m_InputHelpers;

	private float m_CurrentPosX;

	private float m_CurrentPosY;

	public Image m_Backdrop;

	private int m_TotalVisible;

	private enum state
	{
		inactive,
		show
	}

	private enum inputContext
	{
		none,
		cutscene_ClickToContinue,
		HM_InGameIdle,
		FA_InGameIdle,
		FA_InGameIdle_Mount
	}
}
