/*
 * A pause menu with Return, Options, a two-player button and an Exit button whose meaning depends
 * on the current level. Opening it pauses game time and requests the player-stat side panels;
 * closing it lifts the pause and hides those panels. sync picks the exit type from the current
 * level data and relabels the Exit button, and the static requestExitProcess later acts on that
 * stored type once the player confirms. The two-player button behaves differently on console and
 * on PC, and it is unavailable in the main menu.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class cWindow_PauseMenu : cWindow
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy only while it still points here; the static
	/// requestExitProcess depends on it being set.
	/// </summary>
	public static cWindow_PauseMenu mSpecificClassInstance;

	public cGUIButton m_Button_Return; public Transform m_T_Button_Return;
	public cGUIButton m_Button_Options; public Transform m_T_Button_Options;
	public cGUIButton m_Button_2PlayerMode; public Transform m_T_Button_2PlayerMode;
	public cGUIButton m_Button_Exit; public Transform m_T_Button_Exit;

	/// <summary>
	/// Both this array and m_ExitRequestMessage are indexed by the enumExitType value, so entries
	/// must keep the enum's order: exitStage first, then exitToMainMenu.
	/// </summary>
	public string[] m_ExitButtonText = new string[] { "Exit Stage", "Exit to Main Menu" };
	public string[] m_ExitRequestMessage = new string[] { "Are you sure you want to exit the current stage?\n\nAll unsaved process will be lost.", "Are you sure you want to exit to the main menu?\n\nYour progress will be saved." };

	public cWindow_PauseMenu_ExtraPlayerStats m_PauseWindow_ExtraStats_P1;
	public cWindow_PauseMenu_ExtraPlayerStats m_PauseWindow_ExtraStats_P2;

	/// <summary>
	/// Static so requestExitProcess can read it; written only through ExitProcess_Set, which sync
	/// calls.
	/// </summary>
	public static enumExitType m_ExitType_Current;
	public enum enumExitType
	{
		exitStage,
		exitToMainMenu,
	}

	#region Prepping
	private void Awake()
	{
		mOriginalLocalScale = transform.localScale;
		mSpecificClassInstance = this;
		mWindowType = cWindow.WINDOWTYPE_CRITICAL;
	}
	void Start()
	{
		gameObject.SetActive(false);
	}
	public override void fullyInit()
	{
		if (mHasFullyInit) { return; }
		mHasFullyInit = true;

		mPositionAnchorX = 0.5f;
		mPositionAnchorY = 0.5f;
		windowPosition_Set();

		backdrop_Create(transform.Find("backdrop"), null);

		m_Button_Return = button_CreateFromUIImageTransform(m_T_Button_Return, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
		m_Button_Options = button_CreateFromUIImageTransform(m_T_Button_Options, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
		m_Button_2PlayerMode = button_CreateFromUIImageTransform(m_T_Button_2PlayerMode, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
		m_Button_Exit = button_CreateFromUIImageTransform(m_T_Button_Exit, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);

		buttons_RecalcAllPixelSizes();

		initLayout();

		joypad_SetupMapping();
	}
	public void initLayout()
	{
		// On console the two-player button removes the second player instead, which matches the
		// leave prompt in button_HandleClick.
		if (cUtil.isConsole())
		{
			m_Button_2PlayerMode.setText("Remove Player 2");
		}
	}
	private void OnDestroy()
	{
		if(mSpecificClassInstance == this) { mSpecificClassInstance = null; }
	}
	#endregion

	#region Joypad
	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow =false, bool forceFromJoypadReEnterGame = false)
	{
		return m_Button_Return;
	}
	private void joypad_SetupMapping()
	{
		joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

		// Navigation loops Options, 2-player, Return, Exit and back to Options; Options and Return
		// also name a second target next to the 2-player button, which sync may hide.
		m_Button_Options.joypad_CreateExtension(0.8f, 0.6f).setU(m_Button_Exit).setD(m_Button_2PlayerMode, m_Button_Return);

		m_Button_2PlayerMode.joypad_CreateExtension(0.8f, 0.6f).setU(m_Button_Options).setD(m_Button_Return);

		m_Button_Return.joypad_CreateExtension(0.8f, 0.6f).setU(m_Button_2PlayerMode, m_Button_Options).setD(m_Button_Exit, m_Button_Exit);

		m_Button_Exit.joypad_CreateExtension(0.8f, 0.6f).setU(m_Button_Return, m_Button_Return).setD(m_Button_Options, m_Button_Options);

	}
	#endregion

	#region Visual
	public override void onActivated()
	{
		sync(true);
		cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_PAUSENEW, true);

		// Each panel decides in its own Request whether to open, so the player 2 panel can stay
		// closed.
		if (m_PauseWindow_ExtraStats_P1) { m_PauseWindow_ExtraStats_P1.Request(); }
		if (m_PauseWindow_ExtraStats_P2) { m_PauseWindow_ExtraStats_P2.Request(); }
	}
	public override void onDeactivated()
	{
		cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_PAUSENEW, false);

		if (m_PauseWindow_ExtraStats_P1) { m_PauseWindow_ExtraStats_P1.setActive(false, true); }
		if (m_PauseWindow_ExtraStats_P2) { m_PauseWindow_ExtraStats_P2.setActive(false, true); }
	}

	//Exit processes.
	public static void requestExitProcess()
	{
		// Closes the menu through the normal back path, which also plays the back sound, before
		// any fade or state change starts.
		mSpecificClassInstance.button_HandleCancelOrBackRequest(null);

		if (m_ExitType_Current == enumExitType.exitStage)
		{
			// A stage exit fades to black over 1.404 seconds and then runs the respawn-all-players
			// action; any other exit type goes straight to the main-menu request.
			cFadeManager.request_FadeToBlack(1.404f, new cAction(cActionManager.GAME_PLAYER_RESPAWNALLPLAYERS_FROMDEATHSCREENFADE));
		}
		else
		{
			cActionManager.processAction(new cAction(cActionManager.ACTION_GAMESTATE_GAME_GOBACKTOMAINMENU_REQUEST));
		}
	}
	public static void ExitProcess_Set(enumExitType typeIn)
	{
		m_ExitType_Current = typeIn;
	}
	#endregion

	#region Buttons
	/// <summary>
	/// Left empty so clicking outside the menu does nothing.
	/// </summary>
	public override void onBackdropClicked(cClickInfo clickInfoIn)
	{
	}
	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		if (bIn == m_Button_Return)
		{
			button_HandleCancelOrBackRequest(null);
			return true;
		}
		if (bIn == m_Button_Options)
		{
			// The player is read before the menu closes and is then given to the shared Options
			// window as its linked player.
			cPlayer playerTemp = mLinkedPlayer;
			button_HandleCancelOrBackRequest(null);

			cWindow_Options.mSpecificClassInstance.setActive_OverrideLinkedPlayer_ONLY_FOR_SHARED_WINDOWS(true, playerTemp);
			return true;
		}
		if (bIn == m_Button_2PlayerMode)
		{
			if (cUtil.isConsole())
			{
				if (cCore.isInMainMenu())
				{
					cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(mLinkedPlayer, "Please enter game to enable 2-Player Mode.");
				}
				else
				{
					setActive(false, true);
					// The menu closes first; the YES/NO prompt runs the player 2 leave action only
					// on YES.
					cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(mLinkedPlayer, cLanguage.GUI_MESSAGE_PLAYER_2_LEAVE_GAME_PROMPT, new cAction(cActionManager.ACTION_GAMESTATE_GAME_PLAYER2_LEAVE), null, cLanguage.GUI_MESSAGE_PLAYER_2_LEAVE_GAME_PROMPT_TITLE);
				}
			}
			else if (cUtil.isPC())
			{
				if (cCore.isInMainMenu())
				{
					cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(mLinkedPlayer, "Please enter game to enable 2-Player Mode.");
				}
				else
				{
					setActive(false, true);
					// On PC the joypad-assign window, if present, opens for the main player.
					if (cWindow_JoypadAssign.mSpecificClassInstance != null)
					{
						cWindow_JoypadAssign.mSpecificClassInstance.setActive_OverrideLinkedPlayer_ONLY_FOR_SHARED_WINDOWS(true, cPlayer.getMainPlayer());
					}
				}
			}
			return true;
		}
		else if (bIn == m_Button_Exit)
		{
			// Only asks for confirmation; the message shown matches the exit type that sync
			// stored.
			cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(mLinkedPlayer, m_ExitRequestMessage[(int)m_ExitType_Current], cAction.crExitFromPauseMenu());
			return true;
		}
		return false;
	}
	public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
	{
		setActive(false, true);
		sfx_PlayGenericBack();
	}
	public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
	{

	}
	#endregion

	#region Sync
	public void sync(bool firstTime)
	{
		// Does nothing while the menu is closed, so exit type and button states are refreshed only
		// when it is open.
		if (!mIsActive)
		{
			return;
		}
		fullyInit();

		m_Button_2PlayerMode.setActive(cCore.isInGame() && cPlayer.m2PlayerModeActive);

		// Only a loaded level that is neither top-down nor the world selector counts as a stage
		// exit; no level data also means exit to main menu.
		if (cLevelManager.mCurrentLevelData != null && !cLevelManager.mCurrentLevelData.isTopdown() && !cLevelManager.mCurrentLevelData.isWorldSelector())
		{
			ExitProcess_Set(enumExitType.exitStage);
		}
		else
		{
			ExitProcess_Set(enumExitType.exitToMainMenu);
		}

		m_Button_Exit.setText(m_ExitButtonText[(int)m_ExitType_Current]);

		if (m_Button_2PlayerMode != null)
		{
			// In the main menu the two-player button stays visible but is greyed and unclickable.
			m_Button_2PlayerMode.setClickEnabled(!cCore.isInMainMenu(), cCore.isInMainMenu() ? Color.gray : Color.white);
		}
	}
	#endregion
}
