/*
 * Shows a single modal message window that pauses the game while it is visible, driven through
 * static request calls on the one live instance registered in Awake. Each request clears any
 * pending pages, sets mType, activates the window and calls sync, which fills the text according
 * to mType and runs fullyInit on first use. Extra pages from the array overload wait in a static
 * list; each OK click shows the next one, and the click after the last page closes the window. For
 * the lost-joypad type, Update closes the window itself once a controller is found.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class cWindow_SuperMessage : cWindow
{
	public const int									TYPE_GENERIC				= 0;
	public const int									TYPE_MAINPLAYER_LOSTJOYPAD	= 1;
	public const int									TYPE_MAINPLAYER_LOSTJOYPAD_XBOXSPECIAL = 2;
	public const int									TYPE_MAINPLAYER_LOSTJOYPAD_XBOXSPECIAL_QUITPROMPT = 3;
	/// <summary>
	/// Set by the request overloads before sync runs; it selects which text branch sync fills and
	/// which check Update performs. NonSerialized keeps Unity from saving it with the object.
	/// </summary>
	[System.NonSerialized]public int					mType;

	/// <summary>
	/// Pages still to show after the current one, taken from the front by Queued_DoNext. It is
	/// static, so every instance shares it, and every request overload clears it first.
	/// </summary>
	private static List<string>							m_QueuedTexts				= new List<string>();

	/// <summary>
	/// Set by Awake and cleared by OnDestroy; every static member does nothing, or returns false,
	/// while it is null.
	/// </summary>
	static public cWindow_SuperMessage						mSpecificClassInstance		= null;

	[Header("General")]
	public TMPro.TextMeshProUGUI						mTextHeader;
	public TMPro.TextMeshProUGUI						mTextMain;
	public Transform									mT_Button_OK			;		
		public cGUIButton 								m_Button_OK				;

	[Header("Xbox Specific")]
	public GameObject									mXboxOne_Main;
	public Image										mXboxOne_KeySprite_ConfirmButton;
	public TMPro.TextMeshProUGUI						mXboxOne_ConfirmButtonText;
	public TMPro.TextMeshProUGUI						mXboxOne_BackButtonText;

	//---------------------------------------------------------------
	//--------------------------------------------------------------
	private void Awake()
	{
		this.mOriginalLocalScale 	= this.transform.localScale;
		mSpecificClassInstance 		= this;
		mWindowType 				= cWindow.WINDOWTYPE_CRITICAL;
	}
	private void Start ()
	{
		// Hidden at startup; Awake has already registered the instance, so a later request can
		// still activate it.
		this.gameObject.SetActive(false);
	}
	public override void fullyInit ()
	{
		// The guard makes repeated calls harmless, since sync calls this on every request.
		if (mHasFullyInit)
		{
			return;
		}

		mHasFullyInit 			= true; 
		mPositionAnchorX 		= 0.5f;
		mPositionAnchorY 		= 0.47f;
		windowPosition_Set();

		// The button must exist before joypad_SetupMapping, which calls a method on it.
		m_Button_OK 			= button_CreateFromUIImageTransform(mT_Button_OK						);
		buttons_RecalcAllPixelSizes();

		if (mXboxOne_Main != null)
		{
			mXboxOne_Main.SetActive(false);
		}

		joypad_SetupMapping ();
	}
	//--------------------------------------------------------------
	private void OnDestroy()
	{
		// Only the registered instance clears the static reference; it also drops the pause
		// condition, so destroying the window while it is shown does not leave the game paused.
		if (mSpecificClassInstance == this)
		{
			mSpecificClassInstance = null;
			cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_SUPER_MESAGE, false);
		}		
	}
	//--------------------------------------------------------------
	public static bool	isShowingXboxOneSpecial()
	{
		// True only while the registered window is active and showing type 2 or 3, the
		// Xbox-specific lost-joypad variants.
		return mSpecificClassInstance != null && mSpecificClassInstance.mIsActive && (mSpecificClassInstance.mType == TYPE_MAINPLAYER_LOSTJOYPAD_XBOXSPECIAL || mSpecificClassInstance.mType == TYPE_MAINPLAYER_LOSTJOYPAD_XBOXSPECIAL_QUITPROMPT);
	}
	//--------------------------------------------------------------
	public override cGUIButton 					joypad_GetDefaultButtonFromJoypadComeIntoScope	(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
	{										
		return m_Button_OK;
	}
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	private void joypad_SetupMapping ()
	{
		joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

		m_Button_OK.joypad_CreateExtension(0.8f, 0.6f);
	}
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	public static void request (cPlayer p, string title, string text, bool showOK)
	{
		// Dropping the old pages means a new message replaces any paged sequence still in
		// progress.
		m_QueuedTexts.Clear();

		if (mSpecificClassInstance != null)
		{
			mSpecificClassInstance.setPlayer(p);
			mSpecificClassInstance.mType = TYPE_GENERIC;
			mSpecificClassInstance.setActive(true, true);

			mSpecificClassInstance.sync(showOK, text, title);

			if(mSpecificClassInstance.mCanvasGroupFader != null)
			{
				mSpecificClassInstance.mCanvasGroupFader.requestFade();
			}
		}
	}
	//--------------------------------------------------------------
	public static void request (cPlayer p, string title, string[] text, bool showOK)
	{
		// text must hold at least one entry, because text[0] is read without a check. With
		// {"A","B","C"}, the window shows A under the title and queues B and C. Each OK click then
		// advances one page, and the third click closes the window.
		m_QueuedTexts.Clear();
		
		if (mSpecificClassInstance != null)
		{
			mSpecificClassInstance.setPlayer(p);
			mSpecificClassInstance.mType = TYPE_GENERIC;
			mSpecificClassInstance.setActive(true, true);

			mSpecificClassInstance.sync(showOK, text[0], title);

			for(int i = 1; i < text.Length; ++i)
			{
				m_QueuedTexts.Add(text[i]);
			}
			
			if(mSpecificClassInstance.mCanvasGroupFader != null)
			{
				mSpecificClassInstance.mCanvasGroupFader.requestFade();
			}
		}
	}
	//--------------------------------------------------------------
	public static void request (int typeIn, string overrideString = "")
	{
		m_QueuedTexts.Clear();

		if (mSpecificClassInstance != null)
		{
			// The lost-joypad prompt appears only on consoles; elsewhere the call returns before
			// changing mType or showing anything.
			if (typeIn == TYPE_MAINPLAYER_LOSTJOYPAD)
			{
				if (!cUtil.isConsole())
				{
					return;
				}
			}

			mSpecificClassInstance.mType = typeIn;
			mSpecificClassInstance.setActive(true, true);
			// The OK button is hidden for these types, and the player set by an earlier request is
			// kept.
			mSpecificClassInstance.sync(false, overrideString);
			
			if(mSpecificClassInstance.mCanvasGroupFader != null)
			{
				mSpecificClassInstance.mCanvasGroupFader.requestFade();
			}
		}
	}
	//--------------------------------------------------------------
	public override void 				onActivated		()
	{
		// Paired with onDeactivated, so the game clock stops for as long as the window is active.
		cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_SUPER_MESAGE, true);
	}
	//--------------------------------------------------------------
	public override void 				onDeactivated	()
	{
		cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_SUPER_MESAGE, false);
	}
	//--------------------------------------------------------------
	public static void input_HandleXboxOneSpecial ()
	{	
	}
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	public void sync (bool showOKButton, string overrideString = "", string title = "")
	{
		// Initializing here lets the static request overloads work without a separate setup call.
		fullyInit();

		if (m_Button_OK != null)
		{
			m_Button_OK.setActive(showOKButton);
		}


		if (mType == TYPE_GENERIC)
		{		
			mTextMain.text = overrideString;

			if (mTextHeader != null)
			{
				mTextHeader.text = title;
			}
		}

		if (mType == TYPE_MAINPLAYER_LOSTJOYPAD)
		{		
			// An empty overrideString falls back to the default localized lost-joypad text.
			mTextMain.text = overrideString != "" ? overrideString : cLanguage.SUPERMESSAGE___MAIN_PLAYER_LOST_JOYPAD___DEFAULT;
			if (mXboxOne_Main != null)
			{
				mXboxOne_Main.SetActive(false);
			}
		}

		if (mType == TYPE_MAINPLAYER_LOSTJOYPAD_XBOXSPECIAL)
		{		
			mTextMain.text = overrideString != "" ? overrideString : cLanguage.SUPERMESSAGE___MAIN_PLAYER_LOST_JOYPAD___DEFAULT;
			sync_XboxOne();
		}


		if (mType == TYPE_MAINPLAYER_LOSTJOYPAD_XBOXSPECIAL_QUITPROMPT)
		{		
			mTextMain.text = overrideString != "" ? overrideString : cLanguage.SUPERMESSAGE___MAIN_PLAYER_LOST_JOYPAD___DEFAULT;
			sync_XboxOne();
		}
	}
	//--------------------------------------------------------------
	public void sync_XboxOne ()
	{
	}
	//--------------------------------------------------------------
	public void Queued_DoNext()
	{
		// With no pages left, the window closes. Otherwise the next page is shown with the OK
		// button visible and the current header text reused as the title.
		if (m_QueuedTexts.Count > 0 == false)	{ setActive(false, true); return; }

		sync(true, m_QueuedTexts[0], mTextHeader != null ? mTextHeader.text : null);

		// Removed only after sync has read it, so the list shrinks by one entry per click.
		m_QueuedTexts.RemoveAt(0);

		if(mCanvasGroupFader != null)
		{
			mCanvasGroupFader.requestFade();
		}
	}
	//--------------------------------------------------------------
	public override bool 				button_HandleClick	(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		// Returning true marks the click as consumed; any other button falls through to false.
		if (bIn == m_Button_OK			)
		{
			Queued_DoNext();
			return true;
		}

		return false;
	}
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	public void Update()
	{
		// The base update still runs while the window is inactive; only the checks below are
		// skipped.
		base.Update();

		if (mIsActive == false)
		{
			return;
		}

		if (this.mType == TYPE_MAINPLAYER_LOSTJOYPAD)
		{
			if (cUtil.isConsole())
			{
				// On consoles, the window closes as soon as the main player's wrapper holds a
				// device again. It then forces GUI navigation to look for a new current button.
				if (cPlayer.getMainPlayer().mInputManager_Mem.mJoypadWrapper.mJoypadDevice != null)
				{
					this.setActive(false, true);
					cUtil.log("LOOKING FOR NEW!!");
					cPlayer.getMainPlayer().mInputManager_Mem.mJoypadWrapper.guiNav_ProcessComeIntoScope_ForceLookForNew(false);
					cUtil.log("LOOKING FOR NEW!! has one=" + (cPlayer.getMainPlayer().mInputManager_Mem.mJoypadWrapper.mGUINav_CurrentButton != null).ToString());
					return;
				}
			}
			else
			{ 
				// Off console, the loop walks the detected joypads through the ref cursor i until
				// the assigner returns null. Each joypad found is assigned to the main player, all
				// assignments are resynced, and the window is closed.
				for (int i = 0; true ; )
				{
					cJoypadDevice j = cJoypadDeviceAssigner.getNextDetected_ONLY_Joypad(ref i);
					if (j == null)
					{
						break;
					}

					cJoypadDeviceAssigner.setJoypad_BeingUsed(j , cPlayer.getMainPlayer());
					
					cGameChanger.player_FinalForceSyncAllJoypadAssignments(true);

					this.setActive(false, true);
				}
			}
		}

		if (mType == TYPE_MAINPLAYER_LOSTJOYPAD_XBOXSPECIAL || mType == TYPE_MAINPLAYER_LOSTJOYPAD_XBOXSPECIAL_QUITPROMPT)
		{
			input_HandleXboxOneSpecial();
		}
	}
}
