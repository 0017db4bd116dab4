/*
 * Shows a start menu with new-game and exit buttons, kept as one shared instance that starts
 * hidden. fullyInit builds the buttons and the joypad navigation once, and sync calls it whenever
 * the window is active. New game closes this window and puts the save-slot window into its
 * save-choosing state. Exit opens a yes/no message whose confirm action exits the game, and cancel
 * or back closes the menu.
 */
using UnityEngine;

public class cWindow_MainMenuNewTemp : cWindow
{
	public static cWindow_MainMenuNewTemp mSpecificClassInstance;

	public cGUIButton m_Button_NewGame;
	public UnityEngine.Transform m_T_Button_NewGame;
	public cGUIButton m_Button_Options;
	public UnityEngine.Transform m_T_Button_Options;
	public cGUIButton m_Button_Exit;
	public UnityEngine.Transform m_T_Button_Exit;

	public GameObject m_PressStartToDisable;

	void Awake()
	{
		this.mOriginalLocalScale = this.transform.localScale;
		mSpecificClassInstance = this;
		mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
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
		mPositionAnchorY = 0.8f;

		windowPosition_Set();

		this.backdrop_Create(this.transform.Find("backdrop")); //NOTE: it will just delete another instance of GUIinput backdrop if it already exists

		this.m_Button_NewGame = this.button_CreateFromUIImageTransform(this.m_T_Button_NewGame);
		// Only the exit button is created with BUTTONTYPE_EXTERNAL; the new-game button uses the
		// defaults.
		this.m_Button_Exit = this.button_CreateFromUIImageTransform(this.m_T_Button_Exit, null, BUTTONTYPE_EXTERNAL);

		this.buttons_RecalcAllPixelSizes();

		initLayout();

		joypad_SetupMapping();
	}

	public void initLayout()
	{

	}

	void OnDestroy()
	{
		if (mSpecificClassInstance == this)
		{
			mSpecificClassInstance = null;
		}
	}

	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
	{
		return this.m_Button_NewGame;
	}

	void joypad_SetupMapping()
    {
		this.joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

		// Up and down each get two targets, naming the other buttons of the menu.
		this.m_Button_NewGame.joypad_CreateExtension(0.8f, 0.6f).setU(this.m_Button_Exit, this.m_Button_Options).setD(this.m_Button_Options, this.m_Button_Exit);
		this.m_Button_Exit.joypad_CreateExtension(0.8f, 0.6f).setU(this.m_Button_NewGame, this.m_Button_Options).setD(this.m_Button_Options, this.m_Button_NewGame);
	}

	public override void onActivated()
	{
		this.sync(true); //otherwise when we do the main menu isnt updated properly...

		// Runs after sync, so the press-start object is hidden every time this menu opens.
		if (this.m_PressStartToDisable != null)
			this.m_PressStartToDisable.SetActive(false);
	}

	public override void onDeactivated()
	{

	}

	public override void onBackdropClicked(cClickInfo clickInfoIn)
	{
	}

	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		if (bIn == this.m_Button_NewGame)
		{
			this.setActive(false, true);
			// The save-slot window's shared instance must exist here; it takes over once this
			// window has been closed.
			cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance.state_Set(cWindow_MainMenu_GameSaveSlots.STATE_CHOOSE_GAME_SAVE);
			return true;
		}
		else if (bIn == this.m_Button_Exit)
		{
			//quit;
			string titleAndMessage = cLanguage.GUI_MESSAGE_EXIT_APPLICATION;
			// The same text is used as the message, and the title is passed separately; no action
			// is given for the second choice.
			cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(this.mLinkedPlayer,
										titleAndMessage, //player only gets a confirm message
										 new cAction(cActionManager.ACTION_SYSTEMBUTTON_EXITGAME),
										 null,
										 cLanguage.GUI_MESSAGE_EXIT_APPLICATION_TITLE, null
										 );
			return true;
		}
		return false;
	}

	public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
	{
		// Back closes the menu first and then plays the generic back sound.
		this.setActive(false, true);
		this.sfx_PlayGenericBack();
	}

	public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
	{
	}

	public void sync(bool firstTime)
	{
		if (!this.mIsActive)
		{
			return;
		}
		this.fullyInit();
	}
}
