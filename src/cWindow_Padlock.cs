/*
 * A modal padlock puzzle: the player turns a row of digit dials and confirms, and a correct code
 * unlocks the map object that opened the window. request stores the source object and the winning
 * number, then activates the window; onActivated pauses game time and calls sync, which gives
 * every dial a random starting digit. Dial clicks change one digit and play a wobble animation and
 * sound. The OK button compares the dials with the number; on success a countdown runs in Update
 * and, when it expires, button_ConfirmComplete hands control to the source object and closes the
 * window.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine;

public class cWindow_Padlock : cWindow
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy only while it still points at this window, so isActive
	/// can check it without another reference.
	/// </summary>
	public static cWindow_Padlock mSpecificClassInstance;

	public cWindow_Padlock_Dial[] mDials;
	[System.NonSerialized]public cMapObjectType mSourceMapObject;

	/// <summary>
	/// Seconds between a correct code and button_ConfirmComplete; copied into mTimeLeftTillConfirm
	/// on success.
	/// </summary>
	public float mTimeAfterUnlockingToClose = 1.0f;

	const string UNITYANIM_WOBBLE_LEFT = "padlock_Wobble";
	const string UNITYANIM_WOBBLE_RIGHT = "padlock_Wobble2";
	const string UNITYANIM_CORRECT = "padlock_Correct";
	const string UNITYANIM_INCORRECT = "padlock_Incorrect";

	public cUnityAnimationHelper mUnityAnimHelper;
	public Animator mAnimator;

	/// <summary>
	/// Set on each request and compared digit by digit with the dials in button_Confirm.
	/// </summary>
	int mWinningCombination;

	public cGUIButton mButton_OK; public Transform mT_Button_OK;
	public cGUIButton mButton_Close; public Transform mT_Button_Close;

	/// <summary>
	/// Positive only between a correct confirm and completion; while positive every click is
	/// swallowed and Update counts it down.
	/// </summary>
	[System.NonSerialized]
	public float mTimeLeftTillConfirm;

	#region Prepping
	private void Awake()
	{
		mOriginalLocalScale = transform.localScale;
		mSpecificClassInstance = this;
		mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
	}
	void Start()
	{
		gameObject.SetActive(false);
	}
	public override void fullyInit()
	{
		// fullyInit is also called from sync, so this guard keeps the buttons and helpers from
		// being built twice.
		if (mHasFullyInit) { return; }
		mHasFullyInit = true;

		mPositionAnchorX = 0.5f;
		mPositionAnchorY = 0.5f;
		windowPosition_Set();

		backdrop_Create(transform.Find("backdrop"), null);

		mButton_OK = button_CreateFromUIImageTransform(mT_Button_OK, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);

		mButton_Close = button_CreateFromUIImageTransform(mT_Button_Close, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
		
		for(int i=0;i<mDials.Length;i++)
		{
			// anim_HandleEvent is registered as each dial's Spine event callback.
			mDials[i].mSpineHelper = new cSpineHelper(mDials[i].mSpine, new Spine.AnimationState.TrackEntryEventDelegate(anim_HandleEvent));
			mDials[i].mButton_Left = button_CreateFromUIImageTransform(mDials[i].mT_Button_Left, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
			mDials[i].mButton_Right = button_CreateFromUIImageTransform(mDials[i].mT_Button_Right, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
		}

		mUnityAnimHelper = new cUnityAnimationHelper(mAnimator);

		buttons_RecalcAllPixelSizes();

		// Must run after the OK, Close and dial buttons exist, because the mapping links those
		// button objects together.
		joypad_SetupMapping();
	}
	private void init_Sub(ref cWindow_Battle_ActionButton[] buttons, Transform parent)
	{
		buttons = new cWindow_Battle_ActionButton[parent.childCount];
		for (int i = 0; i < buttons.Length; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.GetComponent<Image>())
			{
				buttons[i] = new cWindow_Battle_ActionButton(i, child.gameObject);
				buttons[i].mButton = button_CreateFromUIImageTransform(child, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
			}
			else
			{
				Transform t2 = child.GetChild(0);
				buttons[i] = new cWindow_Battle_ActionButton(i, t2.gameObject);
				buttons[i].mButton = button_CreateFromUIImageTransform(t2, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
				buttons[i].mOriginalPosition = child;
			}
		}
	}
	private void OnDestroy()
	{
		if (mSpecificClassInstance == this) { mSpecificClassInstance = null; }
	}
	public static bool isActive()
	{
		if (mSpecificClassInstance == null) { return false; }
		return mSpecificClassInstance.mIsActive && mSpecificClassInstance.mHasFullyInit;
	}
	public void request(cPlayer playerIn, cMapObjectType sourceObject, int winningCombinationIn)
	{
		// Both values are stored before activation so the next confirm checks against this
		// request's object and code.
		mSourceMapObject = sourceObject;
		mWinningCombination = winningCombinationIn;
		setPlayer(playerIn);
		setActive(true, true);
	}
	public override void onActivated()
	{
		// Cleared on every opening so clicks are not blocked after an earlier successful unlock.
		mTimeLeftTillConfirm = 0;
		// Paired with onDeactivated, which lifts the same pause condition when the window closes.
		cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_PADLOCK, true);
		sync(true);

		mCanvasGroupFader.requestHidden(true, 1.0f);
		mCanvasGroupFader.requestVisible(false, 0.7f);
	}
	public override void onDeactivated()
	{
		cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_PADLOCK, false);
	}
	#endregion

	#region Specifics
	/// <summary>
	/// Names the Spine animation that rolls onto a digit from its neighbour, e.g. target 3 from a
	/// left press gives "4to3" and from a right press "2to3".
	/// </summary>
	public static string anim_GetDialAnimName(int targetValueIn, bool fromLeftPress)
	{
		int startNum = fromLeftPress ? targetValueIn + 1 : targetValueIn - 1;
		// Wraps the start digit around the 0-9 ring, so target 0 from a right press gives "9to0"
		// and target 9 from a left press gives "0to9".
		if (startNum < 0) { startNum = 9; }
		if (startNum > 9) { startNum = 0; }
		return startNum.ToString() + "to" + targetValueIn.ToString();
	}
	public void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e)
	{
		//Do nothing.
	}
	#endregion

	#region Joypad
	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow =false, bool forceFromJoypadReEnterGame =false)
	{
		return mDials[0].mButton_Right;
	}
	/// <summary>
	/// Needs at least one dial, since mDials[0] and the last dial are read directly; up and down
	/// form a loop of dials, OK or Close, and back to the first dial.
	/// </summary>
	private void joypad_SetupMapping()
	{
		joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

		for (int i = 0; i < mDials.Length; i++)
		{
			// On each dial row, left and right both jump to the other arrow, so either direction
			// switches between the two.
			bool isLast = i == mDials.Length - 1;
			mDials[i].mButton_Right.joypad_CreateExtension(0.8f, 0.6f)
				.setU(i == 0 ? mButton_OK : mDials[i - 1].mButton_Right)
				.setD(isLast ? mButton_OK : mDials[i + 1].mButton_Right)
				.setL(mDials[i].mButton_Left)
				.setR(mDials[i].mButton_Left);

			mDials[i].mButton_Left.joypad_CreateExtension(0.8f, 0.6f)
				.setU(i == 0 ? mButton_Close : mDials[i - 1].mButton_Left)
				.setD(isLast ? mButton_Close : mDials[i + 1].mButton_Left)
				.setL(mDials[i].mButton_Right)
				.setR(mDials[i].mButton_Right);
		}
		cWindow_Padlock_Dial last = mDials[mDials.Length - 1];
		mButton_OK.joypad_CreateExtension(0.8f, 0.6f).setU(last.mButton_Right).setD(mDials[0].mButton_Right).setL(mButton_Close).setR(mButton_Close);
		mButton_Close.joypad_CreateExtension(0.8f, 0.6f).setU(last.mButton_Left).setD(mDials[0].mButton_Left).setL(mButton_OK).setR(mButton_OK);
	}
	#endregion

	#region Visual
	public void sync(bool isFirstTimeSinceOpening)
	{
		fullyInit();

		// Each dial gets a random digit from cUtil.randomInt(10), shown with the left-press
		// animation name for that digit.
		if (isFirstTimeSinceOpening)
		{
			for (int i = 0; i < mDials.Length; i++)
			{
				mDials[i].mCurrentValue = cUtil.randomInt(10);
				mDials[i].mSpineHelper.play(anim_GetDialAnimName(mDials[i].mCurrentValue, true), false, 0, false, true);
			}
		}
	}
	#endregion

	#region Buttons
	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		// During the unlock countdown the click is reported as handled, so nothing else reacts to
		// it.
		if (mTimeLeftTillConfirm > 0) { return true; }
		// Returning false leaves the click unhandled while a dialogue is open.
		if (cDialogueManager.isActive()) { return false; }
		if (bIn == mButton_Close)
		{
			setActive(false, true);
			return true;
		}
		if (bIn == mButton_OK)
		{
			button_Confirm();
			return true;
		}

		for (int i = 0; i < mDials.Length; i++)
		{
			if (bIn == mDials[i].mButton_Left)
			{
				mDials[i].modValue(-1, true, true);
				mUnityAnimHelper.play(UNITYANIM_WOBBLE_LEFT);

				cAudioSFX.play(DBAudioSFX_SO.enumMapObject.mo_Padlock_L);
				return true;
			}
			if (bIn == mDials[i].mButton_Right)
			{
				mDials[i].modValue(1);
				mUnityAnimHelper.play(UNITYANIM_WOBBLE_RIGHT);

				cAudioSFX.play(DBAudioSFX_SO.enumMapObject.mo_Padlock_R);
				return true;
			}
		}

		return false;
	}
	public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
	{
	}
	public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
	{
		
	}
	public void button_Confirm()
	{
		bool success = true;
		// Digits are read from the decimal string, padded with leading zeros to the dial count.
		// For example, 427 with four dials becomes "0427" and is checked against dials 0..3.
		string s = mWinningCombination.ToString().PadLeft(mDials.Length, '0');
		for (int i = 0; i < mDials.Length; i++)
		{
			// PadLeft never shortens, so a number with more digits than dials checks only its
			// leading digits, e.g. 12345 with four dials is compared as "1234".
			if (i < s.Length)
			{
				if (mDials[i].mCurrentValue != int.Parse(s[i].ToString()))
				{
					success = false;
				}
			}
		}

		cUtil.log("Was success=" + success.ToString());
		if (success)
		{
			mUnityAnimHelper.play(UNITYANIM_CORRECT);
			// Completion is not immediate; Update runs button_ConfirmComplete once this countdown
			// reaches zero.
			mTimeLeftTillConfirm = mTimeAfterUnlockingToClose;

			cAudioSFX.play(DBAudioSFX_SO.enumMapObject.mo_Padlock_Open);
		}
		else
		{
			mUnityAnimHelper.play(UNITYANIM_INCORRECT);

			// A wrong code leaves the window open and the dials as they are, so the player can
			// keep turning them.
			cWindow_QuickMessage.request("Incorrect code!");
		}
	}
	public void button_ConfirmComplete()
	{
		// Uses mLinkedPlayer before setActive(false) and passes the same controlling entity to
		// both calls on the source object.
		cGameChanger.switch_ProcessSwitch(mLinkedPlayer.mCurrentlyControllingEntity, mSourceMapObject);
		setActive(false, true);
		mSourceMapObject.interaction_ProcessPadlockComplete(mLinkedPlayer.mCurrentlyControllingEntity);
	}
	#endregion

	#region Update
	public void Update()
	{
		base.Update();

		if (mTimeLeftTillConfirm > 0)
		{
			mTimeLeftTillConfirm -= Time.deltaTime;
			// The countdown fires only once, because button_ConfirmComplete is called in the same
			// frame the value first drops to zero or below.
			if (mTimeLeftTillConfirm <= 0)
			{
				button_ConfirmComplete();
			}
		}
	}
	#endregion
}
