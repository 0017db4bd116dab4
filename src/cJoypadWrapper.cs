/*
 * Turns one joypad's input into movement and aim vectors, hotbar actions and on-screen GUI
 * navigation for a linked input manager. guiNav_Update and guiNav_CheckForClicks read button
 * states and hotbar bind flags that updateButtons refreshes. guiNav_Update moves a selection
 * cursor between the buttons of the current window, and guiNav_CheckForClicks turns face and
 * shoulder presses into clicks on the selected button. Notifications about windows opening and
 * closing choose which window and button the cursor follows. The cursor is a spawned object whose
 * visibility follows mGUINav_Active unless touch input has hidden it.
 */
using UnityEngine;

public class cJoypadWrapper
{
	public cJoypadDevice mJoypadDevice;

	/// <summary>
	/// Scratch vector shared by the movement and combat reads; each call zeroes it before use.
	/// </summary>
	public Vector2 mWorkingVector;

	public cInputManager mLinkedInputManager;

	public bool mHotbar_IsHoldingBindButton_L2;

	public bool mHotbar_IsHoldingBindButton_R2;

	private const float GUINAV_HELDDIRECTIONDELAY_INITIAL = 0.4f;

	private const float GUINAV_HELDDIRECTIONDELAY_REPEATED = 0.2f;

	public bool mIsUsingJoypad;

	/// <summary>
	/// When true, the cursor object stays inactive whatever mGUINav_Active says, and no hover is
	/// sent to windows.
	/// </summary>
	public bool mIsHiddenAndInactive_WhilstTouchBeingUsed;

	public GameObject mGUINav_GameObject;

	public UnityEngine.UI.Image mGUINav_Image;

	/// <summary>
	/// Target point the cursor eases toward; it is also the position passed with joypad clicks and
	/// hovers.
	/// </summary>
	public Vector2 mGUINav_CurrentPosition;

	public cWindow mGUINav_CurrentWindow;

	public cGUIButton mGUINav_CurrentButton;

	public cGUIModule_CanvasGroupFader mGUINav_CanvasFader;

	/// <summary>
	/// Countdown before a held direction repeats: 0.4 after a fresh press, 0.2 between repeats.
	/// </summary>
	private float mGUINav_HeldDownDirectionDelay = 0.4f;

	/// <summary>
	/// Logical cursor state; the game object's active state is synced from it and from the touch
	/// flag.
	/// </summary>
	private bool mGUINav_Active;

	/// <summary>
	/// Velocities carried between frames by SmoothDamp; they are zeroed when the cursor reappears
	/// so that it starts at rest.
	/// </summary>
	private float mGUINav_VelocityX;

	private float mGUINav_VelocityY;

	/// <summary>
	/// Image scale captured on first spawn; scene resync scales from it rather than from the
	/// current value, so repeated resyncs don't compound.
	/// </summary>
	private Vector3 mJoypadCursorOrigScaleImage;

	public cJoypadWrapper(cInputManager inputManagerIn)
	{
		mLinkedInputManager = inputManagerIn;
	}

	/// <summary>
	/// Spawns the cursor the first time it is needed; the spawned object must carry the fader on
	/// its root and an Image on its first child.
	/// </summary>
	public void init_EnsureJoypadCursorInit()
	{
		if (mGUINav_GameObject == null)
		{
			mGUINav_GameObject = cSpawnManager.spawnGUIJoypadCursor();
			mGUINav_CanvasFader = mGUINav_GameObject.GetComponent<cGUIModule_CanvasGroupFader>();
			mGUINav_Image = mGUINav_GameObject.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>();
			mJoypadCursorOrigScaleImage = mGUINav_Image.transform.localScale;
		}
	}

	/// <summary>
	/// True when either bind flag is set; updateButtons refreshes both flags.
	/// </summary>
	public bool isHoldingHotbarL1ORR1()
	{
		if (!mHotbar_IsHoldingBindButton_L2)
		{
			return mHotbar_IsHoldingBindButton_R2;
		}
		return true;
	}

	/// <summary>
	/// Every call with true marks the joypad as the most recent input, even when the flag is
	/// already set; the rest runs only on a change. Switching away hides the cursor and clears the
	/// selected button.
	/// </summary>
	public void setIsUsingJoypad(bool valIn)
	{
		if (valIn)
		{
			mLinkedInputManager.setMostRecentlyUsedInputMethod_Joypad();
		}
		if (mIsUsingJoypad == valIn)
		{
			return;
		}
		mIsUsingJoypad = valIn;
		if (valIn && mLinkedInputManager.mLinkedPlayer.mPlayerWindow != null)
		{
			mLinkedInputManager.mLinkedPlayer.mPlayerWindow.setup_AsJoypad();
		}
		if (!valIn)
		{
			guiNav_SetActive(valIn: false);
		}
	}

	/// <summary>
	/// Only the device buttons are reset; GUI navigation state is left as it is.
	/// </summary>
	public void resetAll_(bool isFromDeath)
	{
		if (mJoypadDevice != null)
		{
			mJoypadDevice.allButtons_Reset();
		}
	}

	/// <summary>
	/// Adds the scaled stick reading to v rather than replacing it, so other sources can be summed
	/// into the same vector. Example: an axis of 0.5, a sign multiplier of -1 and a compensation of
	/// 2 add -1 to v.x. An axis with no name reads as 0. Returns whether this device added any
	/// movement.
	/// </summary>
	public bool getMovement_AddToVector(ref Vector2 v)
	{
		if (mJoypadDevice == null || !cGameSettings.INPUT_JOYPAD_ENABLED)
		{
			return false;
		}
		mWorkingVector.x = 0f;
		mWorkingVector.y = 0f;
		if (!string.IsNullOrEmpty(mJoypadDevice.mAxisName_MovementX))
		{
			mWorkingVector.x = Input.GetAxis(mJoypadDevice.mAxisName_MovementX) * mJoypadDevice.mAxisSignMult_MovementX;
		}
		if (!string.IsNullOrEmpty(mJoypadDevice.mAxisName_MovementY))
		{
			mWorkingVector.y = Input.GetAxis(mJoypadDevice.mAxisName_MovementY) * mJoypadDevice.mAxisSignMult_MovementY;
		}
		mWorkingVector *= cGameSettings.INPUT_JOYPAD_PLAYERMOVEMENTSPEEDBOOSTCOMPENSATION;
		v.x += mWorkingVector.x;
		v.y += mWorkingVector.y;
		return mWorkingVector.magnitude > 0f;
	}

	/// <summary>
	/// Unlike movement, the aim stick counts only while the joypad is the most recently used input
	/// method, and it is not scaled by the speed compensation.
	/// </summary>
	public bool getCombat_AddToVector(ref Vector2 v)
	{
		if (mJoypadDevice == null || !cGameSettings.INPUT_JOYPAD_ENABLED)
		{
			return false;
		}
		if (mLinkedInputManager.mMostRecentlyUsedInputMethod != cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD)
		{
			return false;
		}
		mWorkingVector.x = 0f;
		mWorkingVector.y = 0f;
		if (!string.IsNullOrEmpty(mJoypadDevice.mAxisName_CombatX))
		{
			mWorkingVector.x = Input.GetAxis(mJoypadDevice.mAxisName_CombatX) * mJoypadDevice.mAxisSignMult_CombatX;
		}
		if (!string.IsNullOrEmpty(mJoypadDevice.mAxisName_CombatY))
		{
			mWorkingVector.y = Input.GetAxis(mJoypadDevice.mAxisName_CombatY) * mJoypadDevice.mAxisSignMult_CombatY;
		}
		v.x += mWorkingVector.x;
		v.y += mWorkingVector.y;
		return mWorkingVector.magnitude > 0f;
	}

	/// <summary>
	/// Only a change in the flag triggers a resync of the cursor object.
	/// </summary>
	public void guiNav_SetHiddenAndInactiveWhilstTouchIsBeingUsed(bool valIn)
	{
		if (valIn != mIsHiddenAndInactive_WhilstTouchBeingUsed)
		{
			mIsHiddenAndInactive_WhilstTouchBeingUsed = valIn;
			guiNav_SetActualGameObjectActiveBasedOnValues();
		}
	}

	/// <summary>
	/// mGUINav_Active is set before the resync because the resync reads it. The resync can call
	/// back here through guiNav_SetCursorAtCurrentButton; that nested call returns at once when the
	/// value already matches, and turns the cursor back off if there is no button to point at.
	/// </summary>
	public void guiNav_SetActive(bool valIn)
	{
		if (valIn != mGUINav_Active)
		{
			mGUINav_Active = valIn;
			guiNav_SetActualGameObjectActiveBasedOnValues();
			if (!valIn)
			{
				mGUINav_CurrentButton = null;
			}
		}
	}

	/// <summary>
	/// A window takes the cursor only if it is critical or no critical window is open, so a normal
	/// window opening behind a critical one leaves the cursor where it is. The cursor shows only
	/// when the window offers a default button.
	/// </summary>
	public void guiNav_NotifyNewWindowActivated(cWindow w)
	{
		if (mIsUsingJoypad && mJoypadDevice != null && !(w == null) && w.mExtension_Joypad != null && (w.mWindowType == cWindow.WINDOWTYPE_CRITICAL || !cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen))
		{
			mGUINav_CurrentWindow = w;
			mGUINav_CurrentButton = mGUINav_CurrentWindow.joypad_GetDefaultButtonFromJoypadComeIntoScope(false, false);
			guiNav_SetActive(mGUINav_CurrentButton != null);
		}
	}

	/// <summary>
	/// Acts only when the removed window is the one the cursor is on. The cursor then moves to the
	/// first other eligible window of this player, or is hidden if there is none.
	/// </summary>
	public void guiNav_NotifyWindowRemoved(cWindow w)
	{
		if (mIsUsingJoypad && !(w == null) && w.mExtension_Joypad != null && !(w != mGUINav_CurrentWindow))
		{
			guiNav_SetActive(guiNav_FindWindowDontHaveOne());
			if (mGUINav_Active)
			{
				mGUINav_CurrentButton = mGUINav_CurrentWindow.joypad_GetDefaultButtonFromJoypadComeIntoScope(false, false);
				guiNav_SetCursorAtCurrentButton();
			}
		}
	}

	/// <summary>
	/// Clearing both the window and the button makes guiNav_ProcessComeIntoScope search the window
	/// list from the start.
	/// </summary>
	public void guiNav_ProcessComeIntoScope_ForceLookForNew(bool log = false)
	{
		mGUINav_CurrentWindow = null;
		mGUINav_CurrentButton = null;
		guiNav_ProcessComeIntoScope(log);
	}

	/// <summary>
	/// With force, the current button is dropped so that a default is picked again. Otherwise a new
	/// button is chosen only when none is set or its object is no longer active in the hierarchy.
	/// </summary>
	public void guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive(bool force = false)
	{
		if (force)
		{
			mGUINav_CurrentButton = null;
		}
		if (mGUINav_CurrentButton == null)
		{
			guiNav_ProcessComeIntoScope();
		}
		else if (mGUINav_CurrentButton != null && !mGUINav_CurrentButton.mGameObject.activeInHierarchy)
		{
			mGUINav_CurrentButton = null;
			guiNav_ProcessComeIntoScope();
		}
	}

	/// <summary>
	/// A null button, or a joypad that is not in use, hides the cursor. The button's window is
	/// pushed to the top and becomes the window being navigated.
	/// </summary>
	public void guiNav_SetCurrentButton(cGUIButton bIn)
	{
		if (bIn == null || !mIsUsingJoypad)
		{
			guiNav_SetActive(valIn: false);
			return;
		}
		mGUINav_CurrentButton = bIn;
		mGUINav_CurrentWindow = mGUINav_CurrentButton.mParentWindow;
		if (mGUINav_CurrentWindow != null)
		{
			cGUIManager.window_PushToTop(mGUINav_CurrentWindow);
		}
		guiNav_SetCursorAtCurrentButton();
	}

	/// <summary>
	/// Touch hiding takes priority over mGUINav_Active. On becoming visible, the cursor fades in
	/// from hidden and is placed directly on its target instead of gliding from its last spot. Its
	/// smoothing velocity also restarts at zero.
	/// </summary>
	private void guiNav_SetActualGameObjectActiveBasedOnValues()
	{
		init_EnsureJoypadCursorInit();
		if (mIsHiddenAndInactive_WhilstTouchBeingUsed)
		{
			mGUINav_GameObject.SetActive(value: false);
		}
		else if (mGUINav_Active != mGUINav_GameObject.activeInHierarchy)
		{
			mGUINav_GameObject.SetActive(mGUINav_Active);
			if (mGUINav_Active)
			{
				mGUINav_CanvasFader.requestHidden(immediately: true, 1f);
				mGUINav_CanvasFader.requestVisible(immediately: false, 0.7f, 0.15f);
				guiNav_SetCursorAtCurrentButton();
				mGUINav_GameObject.transform.position = mGUINav_CurrentPosition;
				mGUINav_VelocityX = 0f;
				mGUINav_VelocityY = 0f;
			}
		}
	}

	/// <summary>
	/// With no window set, one is searched for, and finding none hides the cursor. A remembered
	/// button from another window is dropped. A missing button is replaced by the window's default,
	/// which may be null and then hides the cursor.
	/// </summary>
	private void guiNav_ProcessComeIntoScope(bool log = false)
	{
		if (mGUINav_CurrentWindow == null && !guiNav_FindWindowDontHaveOne())
		{
			guiNav_SetActive(valIn: false);
		}
		else
		{
			if (mGUINav_CurrentButton != null && mGUINav_CurrentButton.mParentWindow != mGUINav_CurrentWindow)
			{
				mGUINav_CurrentButton = null;
			}
			if (mGUINav_CurrentButton == null)
			{
				mGUINav_CurrentButton = mGUINav_CurrentWindow.joypad_GetDefaultButtonFromJoypadComeIntoScope(false, true);
				guiNav_SetCursorAtCurrentButton();
			}
		}
	}

	/// <summary>
	/// A button whose game object is gone is discarded. The target is the button's position plus
	/// its scaled pivot offset, shifted by its anchor: anchor 0 gives minus half the width, 0.5 the
	/// centre and 1 plus half. Example: a half-width of 40 and mAnchorX of 1 add 40 to x. The y
	/// term is subtracted, so mAnchorY 0 adds half the height to y.
	/// </summary>
	private void guiNav_SetCursorAtCurrentButton()
	{
		if (mGUINav_CurrentButton != null && mGUINav_CurrentButton.mGameObject == null)
		{
			mGUINav_CurrentButton = null;
		}
		if (mGUINav_CurrentButton != null)
		{
			guiNav_SetActive(valIn: true);
			mGUINav_CurrentWindow = mGUINav_CurrentButton.mParentWindow;
			mGUINav_CurrentPosition = mGUINav_CurrentButton.mGameObject.transform.position;
			// Pixel size is recalculated first only when the resolution can change or the window
			// uses collection scaling; otherwise the stored size is used.
			if (cUtil.hasChangingScreenResolution() || mGUINav_CurrentWindow.mUsePlayerWindowCollectionScaling != null)
			{
				mGUINav_CurrentButton.recalcPixelSize();
				mGUINav_CurrentPosition += mGUINav_CurrentButton.mScaledPivotOffset;
				mGUINav_CurrentPosition.x += mGUINav_CurrentButton.mExtension_Joypad.mAnchorX * 2f * mGUINav_CurrentButton.mPixelSizeHalf.x - mGUINav_CurrentButton.mPixelSizeHalf.x;
				mGUINav_CurrentPosition.y -= mGUINav_CurrentButton.mExtension_Joypad.mAnchorY * 2f * mGUINav_CurrentButton.mPixelSizeHalf.y - mGUINav_CurrentButton.mPixelSizeHalf.y;
			}
			else
			{
				mGUINav_CurrentPosition += mGUINav_CurrentButton.mScaledPivotOffset;
				mGUINav_CurrentPosition.x += mGUINav_CurrentButton.mExtension_Joypad.mAnchorX * 2f * mGUINav_CurrentButton.mPixelSizeHalf.x - mGUINav_CurrentButton.mPixelSizeHalf.x;
				mGUINav_CurrentPosition.y -= mGUINav_CurrentButton.mExtension_Joypad.mAnchorY * 2f * mGUINav_CurrentButton.mPixelSizeHalf.y - mGUINav_CurrentButton.mPixelSizeHalf.y;
			}
			if (!mIsHiddenAndInactive_WhilstTouchBeingUsed)
			{
				mGUINav_CurrentButton.mExtension_Joypad.mParentButton.mParentWindow.button_HandleNewHoverFromJoypad(mGUINav_CurrentButton, mGUINav_CurrentPosition);
			}
		}
		else
		{
			guiNav_SetActive(valIn: false);
		}
	}

	/// <summary>
	/// A null result from the joypad extension means there is no neighbour in that direction, so
	/// the selection stays put.
	/// </summary>
	private void guiNav_FindNewButtonFromDir(float xDir, float yDir)
	{
		if (mGUINav_CurrentButton == null)
		{
			return;
		}
		if (mGUINav_CurrentButton.mExtension_Joypad == null)
		{
			cUtil.log("CURRENT BUTTON DOES NOT HAVE A JOYPAD EXTENSION!!! ERRROR!");
			return;
		}
		cGUIButton newButtonFromDir = mGUINav_CurrentButton.mExtension_Joypad.getNewButtonFromDir(xDir, yDir);
		if (newButtonFromDir == null)
		{
			newButtonFromDir = mGUINav_CurrentButton;
		}
		if (newButtonFromDir != mGUINav_CurrentButton)
		{
			guiNav_SetCurrentButton(newButtonFromDir);
		}
	}

	/// <summary>
	/// Clears the current button and window first, so on a false return both stay null. The first
	/// match in container order wins.
	/// </summary>
	private bool guiNav_FindWindowDontHaveOne()
	{
		mGUINav_CurrentButton = null;
		mGUINav_CurrentWindow = null;
		for (int i = 0; i < cGUIManager.mWindowContainer_Total; i++)
		{
			// The null test uses Unity's destroyed-object check, so slots holding destroyed
			// windows are skipped. Windows of other players are also skipped.
			if (cGUIManager.mWindowContainer[i] != null && cGUIManager.mWindowContainer[i].mIsActive && cGUIManager.mWindowContainer[i].mExtension_Joypad != null && cGUIManager.mWindowContainer[i].mLinkedPlayer == mLinkedInputManager.mLinkedPlayer)
			{
				mGUINav_CurrentWindow = cGUIManager.mWindowContainer[i];
				return true;
			}
		}
		return false;
	}

	public bool guiNav_IsActive()
	{
		return mGUINav_Active;
	}

	/// <summary>
	/// A fresh press moves once and starts the 0.4 s wait. While a direction stays held, the cursor
	/// moves again each time the countdown reaches zero, followed by a 0.2 s wait. Example: holding
	/// right for one second moves at about 0, 0.4, 0.6, 0.8 and 1.0 s, depending on frame timing.
	/// All directions share one countdown, and two directions held together each move in the same
	/// frame.
	/// </summary>
	public void guiNav_Update()
	{
		if (mJoypadDevice == null || !cGameSettings.INPUT_JOYPAD_ENABLED)
		{
			guiNav_SetActive(valIn: false);
			return;
		}
		if (mJoypadDevice.mButton_Analog_GUINAV_D.mIsFreshPress || mJoypadDevice.mButton_DPad_D.mIsFreshPress)
		{
			guiNav_ProcessDirectionPress(0f, 1f);
			mGUINav_HeldDownDirectionDelay = 0.4f;
		}
		if (mJoypadDevice.mButton_Analog_GUINAV_U.mIsFreshPress || mJoypadDevice.mButton_DPad_U.mIsFreshPress)
		{
			guiNav_ProcessDirectionPress(0f, -1f);
			mGUINav_HeldDownDirectionDelay = 0.4f;
		}
		if (mJoypadDevice.mButton_Analog_GUINAV_L.mIsFreshPress || mJoypadDevice.mButton_DPad_L.mIsFreshPress)
		{
			guiNav_ProcessDirectionPress(-1f, 0f);
			mGUINav_HeldDownDirectionDelay = 0.4f;
		}
		if (mJoypadDevice.mButton_Analog_GUINAV_R.mIsFreshPress || mJoypadDevice.mButton_DPad_R.mIsFreshPress)
		{
			guiNav_ProcessDirectionPress(1f, 0f);
			mGUINav_HeldDownDirectionDelay = 0.4f;
		}
		// Decrementing after the fresh-press checks keeps the frame of a fresh press from also
		// counting as a repeat.
		if (mGUINav_HeldDownDirectionDelay > 0f)
		{
			mGUINav_HeldDownDirectionDelay -= Time.deltaTime;
		}
		if (mGUINav_HeldDownDirectionDelay <= 0f)
		{
			if (mJoypadDevice.mButton_Analog_GUINAV_D.mIsHeldDown || mJoypadDevice.mButton_DPad_D.mIsHeldDown)
			{
				guiNav_ProcessDirectionPress(0f, 1f);
				mGUINav_HeldDownDirectionDelay = 0.2f;
			}
			if (mJoypadDevice.mButton_Analog_GUINAV_U.mIsHeldDown || mJoypadDevice.mButton_DPad_U.mIsHeldDown)
			{
				guiNav_ProcessDirectionPress(0f, -1f);
				mGUINav_HeldDownDirectionDelay = 0.2f;
			}
			if (mJoypadDevice.mButton_Analog_GUINAV_L.mIsHeldDown || mJoypadDevice.mButton_DPad_L.mIsHeldDown)
			{
				guiNav_ProcessDirectionPress(-1f, 0f);
				mGUINav_HeldDownDirectionDelay = 0.2f;
			}
			if (mJoypadDevice.mButton_Analog_GUINAV_R.mIsHeldDown || mJoypadDevice.mButton_DPad_R.mIsHeldDown)
			{
				guiNav_ProcessDirectionPress(1f, 0f);
				mGUINav_HeldDownDirectionDelay = 0.2f;
			}
		}
		// The target is recomputed every frame so the cursor follows a button that moves; the
		// object then eases toward it.
		if (mGUINav_Active && mGUINav_CurrentButton != null)
		{
			guiNav_SetCursorAtCurrentButton();
			guiNav_UpdateCursorSmoothTransition();
		}
	}

	/// <summary>
	/// While an L2 or R2 hotbar bind is held, directions do nothing here. With no window, the first
	/// press only brings the cursor into scope. The move sound plays only when the selection
	/// changed.
	/// </summary>
	private void guiNav_ProcessDirectionPress(float xDir, float yDir, bool playAudio = true)
	{
		if (!mHotbar_IsHoldingBindButton_L2 && !mHotbar_IsHoldingBindButton_R2)
		{
			if (mGUINav_CurrentWindow == null)
			{
				guiNav_ProcessComeIntoScope();
				return;
			}
			cGUIButton previousButton = mGUINav_CurrentButton;
			guiNav_FindNewButtonFromDir(xDir, yDir);
			if (playAudio && mGUINav_CurrentButton != previousButton)
			{
				cAudioSFX.play(DBAudioSFX_SO.enumGUI.GUINav_Move);
			}
		}
	}

	/// <summary>
	/// Checks one action per call in the order submit, drag, cancel, R1, L1, triangle. It returns
	/// the window's result, or true for cancel. Each handled press is flagged with
	/// flagDownFreshPressOrRelease before it is passed on. On a disabled button, submit and drag
	/// play the disabled sound and return false without flagging the press.
	/// </summary>
	public bool guiNav_CheckForClicks(cClickInfo clickInfoIn)
	{
		if (mJoypadDevice == null || !cGameSettings.INPUT_JOYPAD_ENABLED)
		{
			return false;
		}
		if (!mGUINav_Active)
		{
			return false;
		}
		if (mGUINav_CurrentButton == null)
		{
			return false;
		}
		cInputManagerButton inputButton = mJoypadDevice.getButton_GUINav_Submit();
		if (inputButton.mIsFreshPress)
		{
			if (!mGUINav_CurrentButton.mClickEnabled)
			{
				cAudioSFX.play(DBAudioSFX_SO.enumGUI.Button_DisabledButton);
				return false;
			}
			inputButton.flagDownFreshPressOrRelease();
			clickInfoIn.setAsJoypad__(this, mGUINav_CurrentPosition, submit: true, drag: false, triangle: false, cancel: false, L1: false, R1: false);
			return mGUINav_CurrentButton.mParentWindow.button_ProcessClickFromJoypad(mGUINav_CurrentButton, clickInfoIn);
		}
		inputButton = mJoypadDevice.getButton_GUINav_Drag();
		if (inputButton.mIsFreshPress)
		{
			if (!mGUINav_CurrentButton.mClickEnabled)
			{
				cAudioSFX.play(DBAudioSFX_SO.enumGUI.Button_DisabledButton);
				return false;
			}
			inputButton.flagDownFreshPressOrRelease();
			clickInfoIn.setAsJoypad__(this, mGUINav_CurrentPosition, submit: false, drag: true, triangle: false, cancel: false, L1: false, R1: false);
			return mGUINav_CurrentButton.mParentWindow.button_ProcessClickFromJoypad(mGUINav_CurrentButton, clickInfoIn);
		}
		inputButton = mJoypadDevice.getButton_GUINav_Cancel();
		if (inputButton.mIsFreshPress)
		{
			inputButton.flagDownFreshPressOrRelease();
			clickInfoIn.setAsJoypad__(this, mGUINav_CurrentPosition, submit: false, drag: false, triangle: false, cancel: true, L1: false, R1: false);
			mGUINav_CurrentButton.mParentWindow.button_HandleCancelOrBackRequest(clickInfoIn);
			return true;
		}
		// Cancel, R1, L1 and triangle are not checked against mClickEnabled.
		if (mJoypadDevice.mButton_R1_.mIsFreshPress)
		{
			mJoypadDevice.mButton_R1_.flagDownFreshPressOrRelease();
			clickInfoIn.setAsJoypad__(this, mGUINav_CurrentPosition, submit: false, drag: false, triangle: false, cancel: false, L1: false, R1: true);
			return mGUINav_CurrentButton.mParentWindow.button_ProcessClickFromJoypad(mGUINav_CurrentButton, clickInfoIn);
		}
		if (mJoypadDevice.mButton_L1_.mIsFreshPress)
		{
			mJoypadDevice.mButton_L1_.flagDownFreshPressOrRelease();
			clickInfoIn.setAsJoypad__(this, mGUINav_CurrentPosition, submit: false, drag: false, triangle: false, cancel: false, L1: true, R1: false);
			return mGUINav_CurrentButton.mParentWindow.button_ProcessClickFromJoypad(mGUINav_CurrentButton, clickInfoIn);
		}
		if (mJoypadDevice.mButton_Triangle.mIsFreshPress)
		{
			mJoypadDevice.mButton_Triangle.flagDownFreshPressOrRelease();
			clickInfoIn.setAsJoypad__(this, mGUINav_CurrentPosition, submit: false, drag: false, triangle: true, cancel: false, L1: false, R1: false);
			return mGUINav_CurrentButton.mParentWindow.button_ProcessClickFromJoypad(mGUINav_CurrentButton, clickInfoIn);
		}
		return false;
	}

	/// <summary>
	/// Each axis eases with its own stored velocity and a smoothing time of 0.08 s, so the cursor
	/// glides between buttons instead of jumping.
	/// </summary>
	private void guiNav_UpdateCursorSmoothTransition()
	{
		Vector2 cursorPosition = mGUINav_GameObject.transform.position;
		cursorPosition.x = Mathf.SmoothDamp(cursorPosition.x, mGUINav_CurrentPosition.x, ref mGUINav_VelocityX, 0.08f);
		cursorPosition.y = Mathf.SmoothDamp(cursorPosition.y, mGUINav_CurrentPosition.y, ref mGUINav_VelocityY, 0.08f);
		mGUINav_GameObject.transform.position = cursorPosition;
	}

	/// <summary>
	/// L2 offsets the slot index by 10 and R2 by 18, with L2 taking precedence; for example, slot 3
	/// with R2 becomes 21. With any window open, the press binds the selected inventory item or
	/// ability into that slot, but only when the cursor is on the player's inventory or ability
	/// window. With no window open, the slot is processed for the controlled entity.
	/// </summary>
	public void hotbar_HandleClicked(int hotbarSlotIndexIn, bool L2 = false, bool R2 = false)
	{
		if (L2)
		{
			hotbarSlotIndexIn += 10;
		}
		else if (R2)
		{
			hotbarSlotIndexIn += 18;
		}
		cPlayer linkedPlayer = mLinkedInputManager.mLinkedPlayer;
		if (cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen || cGUIManager.mWindowContainer_AreAnyNonCriticalWindowsOpen)
		{
			if (mGUINav_Active && mGUINav_CurrentWindow == linkedPlayer.mPlayerWindow.mWindow_Inventory_Player)
			{
				if (mGUINav_CurrentButton is cGUIButton_InvSlot)
				{
					cGameChanger.hotbar_RequestSet(linkedPlayer.mPlayerWindow.mWindow_Hotbar, linkedPlayer.mPlayerWindow.mWindow_Hotbar.mButton_Slot[hotbarSlotIndexIn], (mGUINav_CurrentButton as cGUIButton_InvSlot).mLinkedItem);
				}
			}
			else if (mGUINav_Active && mGUINav_CurrentWindow == linkedPlayer.mPlayerWindow.mWindow_Ability)
			{
				cWindow_Ability_Sub_Item abilitySubItem = linkedPlayer.mPlayerWindow.mWindow_Ability.getAbilitySubItem_FromGUIButton(mGUINav_CurrentButton);
				if (abilitySubItem != null)
				{
					cGameChanger.hotbar_RequestSet(linkedPlayer.mPlayerWindow.mWindow_Hotbar, linkedPlayer.mPlayerWindow.mWindow_Hotbar.mButton_Slot[hotbarSlotIndexIn], null, abilitySubItem.mLinkedAbility);
				}
			}
		}
		else
		{
			cGameChanger.hotbar_RequestProcess(linkedPlayer.mCurrentlyControllingEntity, hotbarSlotIndexIn);
		}
	}

	public void sceneChange_PrepareForSceneChange()
	{
		guiNav_SetActive(valIn: false);
	}

	/// <summary>
	/// After sceneChange_PrepareForSceneChange has cleared mGUINav_Active, hiding the object here
	/// keeps the two in step. Outside the main menu the cursor image is 7.5 times its original
	/// scale. If no object named JoypadCursorContainer exists, the parent and image scale are left
	/// unchanged.
	/// </summary>
	public void sceneChange_ResyncFromSceneChange()
	{
		init_EnsureJoypadCursorInit();
		GameObject cursorContainer = GameObject.Find("JoypadCursorContainer");
		if (cursorContainer != null)
		{
			mGUINav_GameObject.transform.SetParent(cursorContainer.transform);
			mGUINav_Image.transform.localScale = (cCore.isInMainMenu() ? mJoypadCursorOrigScaleImage : (mJoypadCursorOrigScaleImage * 7.5f));
		}
		mGUINav_GameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		mGUINav_GameObject.SetActive(value: false);
	}

	public void vibration_ResetImmediately()
	{
	}

	public void vibration_Request(float duration, float strengthMult)
	{
	}

	/// <summary>
	/// Each hotbar bind flag is true only while expansion is allowed and its button is held. With
	/// no device, or with joypad input disabled, both flags are cleared, which also lets GUI
	/// direction presses through again.
	/// </summary>
	public void updateButtons()
	{
		if (mJoypadDevice != null && cGameSettings.INPUT_JOYPAD_ENABLED)
		{
			mJoypadDevice.allButtons_Update();
			mHotbar_IsHoldingBindButton_L2 = mLinkedInputManager.mControl_Joypad_CanExpandHotbars && mJoypadDevice.mButton_L2_.mIsHeldDown;
			mHotbar_IsHoldingBindButton_R2 = mLinkedInputManager.mControl_Joypad_CanExpandHotbars && mJoypadDevice.mButton_R2_.mIsHeldDown;
		}
		else
		{
			mHotbar_IsHoldingBindButton_L2 = false;
			mHotbar_IsHoldingBindButton_R2 = false;
		}
	}
}
