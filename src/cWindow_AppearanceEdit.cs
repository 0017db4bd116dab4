/*
 * Edits a character's appearance through a player-creation module hosted in this window. Opening
 * it pauses the game timer and resets the module with the controlled player's name and
 * mCurrentlyEditingEntity; closing it lifts the pause and clears that entity. Submit hands the
 * entity and this window to cGameChanger.appearance_FulfilChange, and Update steps the module each
 * frame.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

public class cWindow_AppearanceEdit : cWindow
{
	/// <summary>
	/// Set to the instance that wakes last; OnDestroy clears it only if it still points here, so a
	/// newer instance is not lost.
	/// </summary>
	public static cWindow_AppearanceEdit mSpecificClassInstance;

	public TextMeshProUGUI mText_Title;
	private cGUIButton mButton_Submit;
	private cGUIButton mButton_Close;
	/// <summary>
	/// Must be assigned before each opening, since onDeactivated clears it and the first sync
	/// passes it to the module.
	/// </summary>
	[NonSerialized] public cEntity mCurrentlyEditingEntity;

	public cGUIModule_PlayerCreation mPlayerCreationModule;



	void Awake()
	{
		mOriginalLocalScale = this.transform.localScale;
		mSpecificClassInstance = this;
		mWindowType = cWindow.WINDOWTYPE_CRITICAL;
	}


	void Start()
	{
		this.gameObject.SetActive(false);
	}


	public override void fullyInit()
	{
		if (mHasFullyInit == true)
		{
			return;
		}
		mHasFullyInit = true;
		mPositionAnchorX = 0.5f;
		mPositionAnchorY = 0.4f;
		windowPosition_Set();

		backdrop_Create(((RectTransform)transform.Find("backdrop")));

		mButton_Close = button_CreateFromUIImageTransform(transform.Find("buttonClose"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);
		mButton_Submit = button_CreateFromUIImageTransform(transform.Find("buttonSubmit"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_CONFIRM);
		if (cUtil.isConsole() == true)
		{
			mButton_Close.setActive(false);
		}

		mPlayerCreationModule.fullyInit(this);

		setTitle("Appearance");

		buttons_RecalcAllPixelSizes();
		joypad_SetupMapping();
	}
	private void OnDestroy()
	{
		if (mSpecificClassInstance == this)
		{
			mSpecificClassInstance = null;
		}
	}



	
	public void setTitle(String s)
	{
		if (mText_Title)
		{
			mText_Title.text = s;
		}
	}


	public override void onActivated()
	{
		cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_APPEARANCEDITOPEN, true);
		sync(true);
	}
	public override void onDeactivated()
	{
		cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_APPEARANCEDITOPEN, false);
		mCurrentlyEditingEntity = null;
	}


	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
	{
		return mPlayerCreationModule.mButton_Name;
	}
	/// <summary>
	/// Rows 0 to 7 form a prev column and a next column from the name button down to submit; rows 8
	/// and 9 sit beside them and are reached by moving right from a next button, from rows 0 to 2
	/// into row 8 and from rows 3 to 7 into row 9. m_AppearanceData needs at least 10 entries.
	/// </summary>
	private void joypad_SetupMapping()
	{
		joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

		cGUIModule_PlayerCreation pc = mPlayerCreationModule;
		if (pc != null)
		{
			pc.mButton_Name.joypad_CreateExtension().setU(mButton_Submit).setD(pc.m_AppearanceData[0].m_Button_Next).setL(pc.m_AppearanceData[0].m_Button_Prev).setR(pc.m_AppearanceData[0].m_Button_Next);
			int max = 8;
			for (int count = 0; count < max; count++)
			{
				bool last = (count >= max - 1);
				pc.m_AppearanceData[count].m_Button_Next.joypad_CreateExtension().setU(count == 0 ? pc.mButton_Name : pc.m_AppearanceData[count - 1].m_Button_Next).setD(last == true ? mButton_Submit : pc.m_AppearanceData[count + 1].m_Button_Next).setL(pc.m_AppearanceData[count].m_Button_Prev).setR(count < 3 ? pc.m_AppearanceData[8].m_Button_Prev : pc.m_AppearanceData[9].m_Button_Prev);
				pc.m_AppearanceData[count].m_Button_Prev.joypad_CreateExtension().setU(count == 0 ? pc.mButton_Name : pc.m_AppearanceData[count - 1].m_Button_Prev).setD(last == true ? mButton_Submit : pc.m_AppearanceData[count + 1].m_Button_Prev).setL(mButton_Close).setR(pc.m_AppearanceData[count].m_Button_Next);
			}

			// Up from row 8 goes to row 1, down from row 9 goes to row 4, and sideways moves lead
			// back to rows 2 and 3.
			pc.m_AppearanceData[8].m_Button_Next.joypad_CreateExtension().setU(pc.m_AppearanceData[1].m_Button_Next).setD(pc.m_AppearanceData[9].m_Button_Next).setL(pc.m_AppearanceData[8].m_Button_Prev).setR(pc.m_AppearanceData[2].m_Button_Prev);
			pc.m_AppearanceData[8].m_Button_Prev.joypad_CreateExtension().setU(pc.m_AppearanceData[1].m_Button_Next).setD(pc.m_AppearanceData[9].m_Button_Prev).setL(pc.m_AppearanceData[2].m_Button_Next).setR(pc.m_AppearanceData[8].m_Button_Next);

			pc.m_AppearanceData[9].m_Button_Next.joypad_CreateExtension().setU(pc.m_AppearanceData[8].m_Button_Next).setD(pc.m_AppearanceData[4].m_Button_Next).setL(pc.m_AppearanceData[9].m_Button_Prev).setR(pc.m_AppearanceData[3].m_Button_Prev);
			pc.m_AppearanceData[9].m_Button_Prev.joypad_CreateExtension().setU(pc.m_AppearanceData[8].m_Button_Prev).setD(pc.m_AppearanceData[4].m_Button_Next).setL(pc.m_AppearanceData[3].m_Button_Next).setR(pc.m_AppearanceData[9].m_Button_Next);
		}

		mButton_Submit.joypad_CreateExtension().setU(pc.m_AppearanceData[7].m_Button_Next).setD(pc.mButton_Name).setL(mButton_Close).setR(mButton_Close);
		mButton_Close.joypad_CreateExtension().setU(pc.m_AppearanceData[7].m_Button_Prev).setD(pc.mButton_Name).setL(mButton_Submit).setR(mButton_Submit);
	}
	


	public void sync(bool isFirstTimeSinceOpening)
	{
		if (mIsActive == false)
		{
			return;
		}
		if (mLinkedPlayer == null)
		{
			return;
		}
		fullyInit();

		cPlayerData lPlayerData = mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData;

		// Only the first sync after opening resets the module, so later syncs do not overwrite
		// edits made while the window is open.
		if (isFirstTimeSinceOpening == true)
		{
			setTitle("Appearance");
			mPlayerCreationModule.setAboutToUse(mButton_Submit);
			mPlayerCreationModule.reset();
			mPlayerCreationModule.setPlayerName(mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mPlayerName);

			mPlayerCreationModule.setActive(true, false);
			mPlayerCreationModule.sync(mCurrentlyEditingEntity);
		}
	}

	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		// Shoulder buttons are declined before the module sees them.
		if (clickInfoIn.mJoypad_L1 == true || clickInfoIn.mJoypad_R1 == true)
		{
			return false;
		}

		if (mPlayerCreationModule.button_HandleClick(bIn, clickInfoIn) == true)
		{
			return true;
		}

		if (bIn == mButton_Close)
		{
			button_HandleCancelOrBackRequest(clickInfoIn);

			return true;
		}
		if (bIn == mButton_Submit)
		{
			// Submit does not close the window itself; cGameChanger receives both the entity and
			// this window.
			cGameChanger.appearance_FulfilChange(mCurrentlyEditingEntity, this);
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







	public void Update()
	{
		base.Update();

		// Steps the module by hand after the base update, and only when the module is assigned.
		if (mPlayerCreationModule) mPlayerCreationModule.updateManual();

	}
}
