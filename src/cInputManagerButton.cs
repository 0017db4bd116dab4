/*
 * Tracks the held, fresh-press and fresh-release state of one logical input, filled from one of
 * several sources: a named Unity button, an axis read as a button, a raw joystick button, a
 * keyboard remap entry, the mouse, or a down state the caller has already worked out. The owner
 * picks a source with a constructor or a setMapping_ method, then calls update, updateAsMouse or
 * update_AsAlreadyCalculated once per frame. Other code then reads the public flags, and
 * isFreshPress with flagDown consumes a press so later readers in that frame see none. Every
 * update path also restarts or advances a timer measuring how long the button has been held. Two
 * static helpers scan all joysticks for a released button or a pushed axis, so a control can be
 * bound by pressing it.
 */
using UnityEngine;

/// <summary>
/// Each instance is one logical button, and its state lives in public fields that the update
/// methods overwrite. Readers therefore see the values from the most recent update call, not a live
/// reading, and values read before that frame's update reflect the previous frame.
/// </summary>
public class cInputManagerButton : cData
{
	/// <summary>
	/// Builds a button read through the Unity input name inputNameIn and handled as updateTypeIn, a
	/// UPDATETYPE_ constant that defaults to NORMAL. joypadIndex is stored even here because a
	/// later setMapping_AsKeyIndex call reads that pad. The key index stays at 0 until such a call
	/// sets it. When containerIn is given, the button registers itself with it, passing 50 as the
	/// second argument of add.
	/// </summary>
	public cInputManagerButton(int joypadIndex, cInputManager inputManagerIn, string inputNameIn, cDataContainer containerIn = null, int updateTypeIn = UPDATETYPE_NORMAL)
	{
		this.mLinkedInputManager = inputManagerIn;
		this.mInputName = inputNameIn;
		if (containerIn != null)
		{
			containerIn.add(this, 50);
		}
		// Stored but only read by the hard-coded joystick mode, which this constructor does not
		// select unless updateTypeIn asks for it.
		this.mHardCoded_JoypadKey_JoypadIndex = joypadIndex;
		this.mUpdateType = updateTypeIn;
	}

	/// <summary>
	/// Builds a button bound straight to one raw joystick button, with no input manager and an
	/// empty input name. With no linked manager, the GUI-navigation-only axis modes always read
	/// their axis, and updateAsMouse never reports mouse use, should the mapping later be switched
	/// to those modes.
	/// </summary>
	public cInputManagerButton(int joypadIndex, cDataContainer containerIn, int hardcoded_JoypadKey_KeyIndex)
	{
		this.mLinkedInputManager = null;
		this.mInputName = "";
		if (containerIn != null)
		{
			containerIn.add(this, 50);
		}
		this.mUpdateType = UPDATETYPE_HARDCODED_JOYPADKEY;
		this.mHardCoded_JoypadKey_JoypadIndex = joypadIndex;
		this.mHardCoded_JoypadKey_KeyIndex = hardcoded_JoypadKey_KeyIndex;
	}

	/// <summary>
	/// Rebinds the button to a named Unity input. The update type falls back to NORMAL unless
	/// another is passed, so pass an axis mode explicitly to keep one. The current flags are kept,
	/// and the axis modes compute edges against mIsHeldDown, so a button held under the old binding
	/// gives no fresh press if the new input is also down at the next update.
	/// </summary>
	public void setMappingName(string inputNameIn, int updateTypeIn = UPDATETYPE_NORMAL)
	{
		this.mInputName = inputNameIn;
		this.mUpdateType = updateTypeIn;
	}

	/// <summary>
	/// A negative updateTypeOverride, including the default -1, selects the plain magnitude mode
	/// UPDATETYPE_AXIS. Any value of 0 or above is stored as given; for example, 2 picks the
	/// positive-only mode. The value is not checked here, so it should be one of the UPDATETYPE_
	/// constants for update to act on it.
	/// </summary>
	public void setMapping_AsAxis(string axisName, int updateTypeOverride = -1)
	{
		this.mInputName = axisName;
		this.mUpdateType = ((updateTypeOverride >= 0) ? updateTypeOverride : UPDATETYPE_AXIS);
	}

	/// <summary>
	/// Switches to reading raw joystick button keyIndexIn, where only 0 to 19 are handled, on the
	/// pad index already stored at construction. mInputName is left as it was; it is not read in
	/// this mode, but a later setMappingName call would replace it anyway.
	/// </summary>
	public void setMapping_AsKeyIndex(int keyIndexIn)
	{
		this.mHardCoded_JoypadKey_KeyIndex = keyIndexIn;
		this.mUpdateType = UPDATETYPE_HARDCODED_JOYPADKEY;
	}

	/// <summary>
	/// Only the mode changes, so the name and both indices survive and a later setMapping call can
	/// restore either binding. The next update call clears all three flags.
	/// </summary>
	public void setMapping_AsEmpty()
	{
		this.mUpdateType = UPDATETYPE_INACTIVE;
	}

	/// <summary>
	/// Clears all flags and primes the caller-computed path. Setting the previous-held value to
	/// false together with the flag means a button still down at the next
	/// update_AsAlreadyCalculated call is treated as already handled, not as a new press. Such a
	/// button must be released once before it can fire again. mTimeSincePress is left as it was.
	/// </summary>
	public void resetButton()
	{
		this.mIsFreshPress = false;
		this.mIsHeldDown = false;
		this.mIsFreshRelease = false;
		this.mIsHeldDown_Previous_MANUALCALC = false;
		this.mHasBeenFlaggedDownSinceFreshPress_MANUALCALC = true;
	}

	/// <summary>
	/// Consumes the current edge so later readers this frame see neither a fresh press nor a fresh
	/// release; mIsHeldDown is not changed. The flag set here only matters to
	/// update_AsAlreadyCalculated, which then reports no fresh press until the button reads up. The
	/// other update paths set mIsFreshPress anew whenever they read input.
	/// </summary>
	public void flagDownFreshPressOrRelease()
	{
		this.mIsFreshPress = false;
		this.mIsFreshRelease = false;
		this.mHasBeenFlaggedDownSinceFreshPress_MANUALCALC = true;
	}

	/// <summary>
	/// Returns mIsFreshPress unchanged when flagDown is false. With flagDown true, a true result
	/// also consumes the press, and any fresh release, through flagDownFreshPressOrRelease. So when
	/// two handlers poll the same button in one frame, only the first one that passes true acts on
	/// it. A false result never changes any state.
	/// </summary>
	public bool isFreshPress(bool flagDown)
	{
		if (this.mIsFreshPress)
		{
			if (flagDown)
			{
				this.flagDownFreshPressOrRelease();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Polls one raw Unity joystick button. Pad index 0 to 7 selects KeyCode Joystick1 to
	/// Joystick8, and key index 0 to 19 selects Button0 to Button19; for example, pad 2 with key 5
	/// reads Joystick3Button5. A pad or key index outside those ranges matches no branch and leaves
	/// the three flags as the last update left them.
	/// </summary>
	private void getHardcodedJoypadBools()
	{
		// Pad index 0 is Unity's first joystick. Each case sets held, down and up from the same
		// KeyCode and returns at once, so Unity supplies both edges and no previous state is
		// needed.
		if (this.mHardCoded_JoypadKey_JoypadIndex == 0)
		{
			switch (this.mHardCoded_JoypadKey_KeyIndex)
			{
			case 0:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button0);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button0);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button0);
				return;
			case 1:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button1);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button1);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button1);
				return;
			case 2:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button2);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button2);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button2);
				return;
			case 3:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button3);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button3);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button3);
				return;
			case 4:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button4);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button4);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button4);
				return;
			case 5:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button5);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button5);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button5);
				return;
			case 6:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button6);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button6);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button6);
				return;
			case 7:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button7);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button7);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button7);
				return;
			case 8:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button8);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button8);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button8);
				return;
			case 9:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button9);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button9);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button9);
				return;
			case 10:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button10);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button10);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button10);
				return;
			case 11:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button11);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button11);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button11);
				return;
			case 12:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button12);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button12);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button12);
				return;
			case 13:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button13);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button13);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button13);
				return;
			case 14:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button14);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button14);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button14);
				return;
			case 15:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button15);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button15);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button15);
				return;
			case 16:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button16);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button16);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button16);
				return;
			case 17:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button17);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button17);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button17);
				return;
			case 18:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button18);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button18);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button18);
				return;
			case 19:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick1Button19);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick1Button19);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick1Button19);
				return;
			// A key index above 19 or below 0 returns without writing any flag.
			default:
				return;
			}
		}
		else if (this.mHardCoded_JoypadKey_JoypadIndex == 1)
		{
			// Pad index 1 reads Joystick2, with the same twenty cases as pad 0.
			switch (this.mHardCoded_JoypadKey_KeyIndex)
			{
			case 0:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button0);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button0);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button0);
				return;
			case 1:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button1);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button1);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button1);
				return;
			case 2:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button2);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button2);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button2);
				return;
			case 3:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button3);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button3);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button3);
				return;
			case 4:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button4);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button4);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button4);
				return;
			case 5:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button5);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button5);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button5);
				return;
			case 6:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button6);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button6);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button6);
				return;
			case 7:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button7);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button7);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button7);
				return;
			case 8:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button8);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button8);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button8);
				return;
			case 9:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button9);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button9);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button9);
				return;
			case 10:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button10);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button10);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button10);
				return;
			case 11:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button11);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button11);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button11);
				return;
			case 12:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button12);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button12);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button12);
				return;
			case 13:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button13);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button13);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button13);
				return;
			case 14:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button14);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button14);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button14);
				return;
			case 15:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button15);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button15);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button15);
				return;
			case 16:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button16);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button16);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button16);
				return;
			case 17:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button17);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button17);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button17);
				return;
			case 18:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button18);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button18);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button18);
				return;
			case 19:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick2Button19);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick2Button19);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick2Button19);
				return;
			default:
				return;
			}
		}
		else if (this.mHardCoded_JoypadKey_JoypadIndex == 2)
		{
			// Pad index 2 reads Joystick3.
			switch (this.mHardCoded_JoypadKey_KeyIndex)
			{
			case 0:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button0);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button0);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button0);
				return;
			case 1:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button1);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button1);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button1);
				return;
			case 2:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button2);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button2);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button2);
				return;
			case 3:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button3);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button3);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button3);
				return;
			case 4:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button4);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button4);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button4);
				return;
			case 5:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button5);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button5);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button5);
				return;
			case 6:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button6);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button6);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button6);
				return;
			case 7:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button7);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button7);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button7);
				return;
			case 8:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button8);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button8);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button8);
				return;
			case 9:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button9);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button9);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button9);
				return;
			case 10:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button10);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button10);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button10);
				return;
			case 11:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button11);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button11);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button11);
				return;
			case 12:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button12);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button12);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button12);
				return;
			case 13:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button13);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button13);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button13);
				return;
			case 14:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button14);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button14);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button14);
				return;
			case 15:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button15);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button15);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button15);
				return;
			case 16:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button16);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button16);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button16);
				return;
			case 17:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button17);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button17);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button17);
				return;
			case 18:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button18);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button18);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button18);
				return;
			case 19:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick3Button19);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick3Button19);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick3Button19);
				return;
			default:
				return;
			}
		}
		else if (this.mHardCoded_JoypadKey_JoypadIndex == 3)
		{
			// Pad index 3 reads Joystick4.
			switch (this.mHardCoded_JoypadKey_KeyIndex)
			{
			case 0:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button0);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button0);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button0);
				return;
			case 1:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button1);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button1);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button1);
				return;
			case 2:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button2);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button2);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button2);
				return;
			case 3:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button3);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button3);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button3);
				return;
			case 4:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button4);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button4);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button4);
				return;
			case 5:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button5);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button5);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button5);
				return;
			case 6:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button6);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button6);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button6);
				return;
			case 7:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button7);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button7);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button7);
				return;
			case 8:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button8);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button8);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button8);
				return;
			case 9:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button9);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button9);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button9);
				return;
			case 10:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button10);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button10);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button10);
				return;
			case 11:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button11);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button11);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button11);
				return;
			case 12:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button12);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button12);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button12);
				return;
			case 13:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button13);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button13);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button13);
				return;
			case 14:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button14);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button14);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button14);
				return;
			case 15:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button15);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button15);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button15);
				return;
			case 16:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button16);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button16);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button16);
				return;
			case 17:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button17);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button17);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button17);
				return;
			case 18:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button18);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button18);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button18);
				return;
			case 19:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick4Button19);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick4Button19);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick4Button19);
				return;
			default:
				return;
			}
		}
		else if (this.mHardCoded_JoypadKey_JoypadIndex == 4)
		{
			// Pad index 4 reads Joystick5.
			switch (this.mHardCoded_JoypadKey_KeyIndex)
			{
			case 0:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button0);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button0);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button0);
				return;
			case 1:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button1);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button1);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button1);
				return;
			case 2:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button2);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button2);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button2);
				return;
			case 3:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button3);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button3);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button3);
				return;
			case 4:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button4);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button4);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button4);
				return;
			case 5:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button5);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button5);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button5);
				return;
			case 6:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button6);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button6);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button6);
				return;
			case 7:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button7);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button7);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button7);
				return;
			case 8:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button8);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button8);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button8);
				return;
			case 9:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button9);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button9);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button9);
				return;
			case 10:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button10);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button10);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button10);
				return;
			case 11:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button11);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button11);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button11);
				return;
			case 12:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button12);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button12);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button12);
				return;
			case 13:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button13);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button13);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button13);
				return;
			case 14:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button14);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button14);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button14);
				return;
			case 15:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button15);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button15);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button15);
				return;
			case 16:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button16);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button16);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button16);
				return;
			case 17:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button17);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button17);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button17);
				return;
			case 18:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button18);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button18);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button18);
				return;
			case 19:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick5Button19);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick5Button19);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick5Button19);
				return;
			default:
				return;
			}
		}
		else if (this.mHardCoded_JoypadKey_JoypadIndex == 5)
		{
			// Pad index 5 reads Joystick6.
			switch (this.mHardCoded_JoypadKey_KeyIndex)
			{
			case 0:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button0);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button0);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button0);
				return;
			case 1:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button1);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button1);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button1);
				return;
			case 2:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button2);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button2);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button2);
				return;
			case 3:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button3);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button3);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button3);
				return;
			case 4:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button4);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button4);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button4);
				return;
			case 5:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button5);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button5);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button5);
				return;
			case 6:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button6);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button6);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button6);
				return;
			case 7:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button7);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button7);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button7);
				return;
			case 8:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button8);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button8);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button8);
				return;
			case 9:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button9);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button9);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button9);
				return;
			case 10:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button10);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button10);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button10);
				return;
			case 11:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button11);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button11);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button11);
				return;
			case 12:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button12);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button12);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button12);
				return;
			case 13:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button13);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button13);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button13);
				return;
			case 14:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button14);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button14);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button14);
				return;
			case 15:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button15);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button15);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button15);
				return;
			case 16:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button16);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button16);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button16);
				return;
			case 17:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button17);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button17);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button17);
				return;
			case 18:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button18);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button18);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button18);
				return;
			case 19:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick6Button19);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick6Button19);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick6Button19);
				return;
			default:
				return;
			}
		}
		else if (this.mHardCoded_JoypadKey_JoypadIndex == 6)
		{
			// Pad index 6 reads Joystick7.
			switch (this.mHardCoded_JoypadKey_KeyIndex)
			{
			case 0:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button0);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button0);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button0);
				return;
			case 1:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button1);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button1);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button1);
				return;
			case 2:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button2);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button2);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button2);
				return;
			case 3:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button3);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button3);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button3);
				return;
			case 4:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button4);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button4);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button4);
				return;
			case 5:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button5);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button5);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button5);
				return;
			case 6:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button6);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button6);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button6);
				return;
			case 7:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button7);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button7);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button7);
				return;
			case 8:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button8);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button8);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button8);
				return;
			case 9:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button9);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button9);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button9);
				return;
			case 10:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button10);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button10);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button10);
				return;
			case 11:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button11);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button11);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button11);
				return;
			case 12:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button12);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button12);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button12);
				return;
			case 13:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button13);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button13);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button13);
				return;
			case 14:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button14);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button14);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button14);
				return;
			case 15:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button15);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button15);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button15);
				return;
			case 16:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button16);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button16);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button16);
				return;
			case 17:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button17);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button17);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button17);
				return;
			case 18:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button18);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button18);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button18);
				return;
			case 19:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick7Button19);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick7Button19);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick7Button19);
				return;
			default:
				return;
			}
		}
		else if (this.mHardCoded_JoypadKey_JoypadIndex == 7)
		{
			// Pad index 7 reads Joystick8, the last pad handled here; any higher pad index falls
			// past every branch.
			switch (this.mHardCoded_JoypadKey_KeyIndex)
			{
			case 0:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button0);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button0);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button0);
				return;
			case 1:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button1);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button1);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button1);
				return;
			case 2:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button2);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button2);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button2);
				return;
			case 3:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button3);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button3);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button3);
				return;
			case 4:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button4);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button4);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button4);
				return;
			case 5:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button5);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button5);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button5);
				return;
			case 6:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button6);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button6);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button6);
				return;
			case 7:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button7);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button7);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button7);
				return;
			case 8:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button8);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button8);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button8);
				return;
			case 9:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button9);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button9);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button9);
				return;
			case 10:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button10);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button10);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button10);
				return;
			case 11:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button11);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button11);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button11);
				return;
			case 12:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button12);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button12);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button12);
				return;
			case 13:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button13);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button13);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button13);
				return;
			case 14:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button14);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button14);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button14);
				return;
			case 15:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button15);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button15);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button15);
				return;
			case 16:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button16);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button16);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button16);
				return;
			case 17:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button17);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button17);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button17);
				return;
			case 18:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button18);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button18);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button18);
				return;
			case 19:
				this.mIsHeldDown = Input.GetKey(KeyCode.Joystick8Button19);
				this.mIsFreshPress = Input.GetKeyDown(KeyCode.Joystick8Button19);
				this.mIsFreshRelease = Input.GetKeyUp(KeyCode.Joystick8Button19);
				return;
			default:
				return;
			}
		}
	}

	/// <summary>
	/// Reports the first raw button released this frame on one pad, so a control can be bound by
	/// pressing it. Buttons are tested from 0 to 19 with GetKeyUp, so the lowest released index
	/// wins when several go up together. A button counts only on the frame it is let go, not while
	/// it is held. Pad index 0 to 7 selects Joystick1 to Joystick8.
	/// </summary>
	public static bool getHardcodedJoypadBools_ForDetection(int joypadIndexIn, out int joypadKeyIndex)
	{
		// joypadKeyIndex is also 0 on a false return, and 0 is a real button, so callers must test
		// the result first. A pad index outside 0 to 7 skips every branch and returns false.
		joypadKeyIndex = 0;
		if (joypadIndexIn == 0)
		{
			// Pad index 0 (Joystick1): each test returns as soon as one button reports its
			// release.
			if (Input.GetKeyUp(KeyCode.Joystick1Button0))
			{
				joypadKeyIndex = 0;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button1))
			{
				joypadKeyIndex = 1;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button2))
			{
				joypadKeyIndex = 2;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button3))
			{
				joypadKeyIndex = 3;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button4))
			{
				joypadKeyIndex = 4;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button5))
			{
				joypadKeyIndex = 5;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button6))
			{
				joypadKeyIndex = 6;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button7))
			{
				joypadKeyIndex = 7;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button8))
			{
				joypadKeyIndex = 8;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button9))
			{
				joypadKeyIndex = 9;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button10))
			{
				joypadKeyIndex = 10;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button11))
			{
				joypadKeyIndex = 11;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button12))
			{
				joypadKeyIndex = 12;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button13))
			{
				joypadKeyIndex = 13;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button14))
			{
				joypadKeyIndex = 14;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button15))
			{
				joypadKeyIndex = 15;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button16))
			{
				joypadKeyIndex = 16;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button17))
			{
				joypadKeyIndex = 17;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button18))
			{
				joypadKeyIndex = 18;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick1Button19))
			{
				joypadKeyIndex = 19;
				return true;
			}
		}
		else if (joypadIndexIn == 1)
		{
			// Pad index 1 (Joystick2): the same ascending release scan.
			if (Input.GetKeyUp(KeyCode.Joystick2Button0))
			{
				joypadKeyIndex = 0;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button1))
			{
				joypadKeyIndex = 1;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button2))
			{
				joypadKeyIndex = 2;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button3))
			{
				joypadKeyIndex = 3;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button4))
			{
				joypadKeyIndex = 4;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button5))
			{
				joypadKeyIndex = 5;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button6))
			{
				joypadKeyIndex = 6;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button7))
			{
				joypadKeyIndex = 7;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button8))
			{
				joypadKeyIndex = 8;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button9))
			{
				joypadKeyIndex = 9;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button10))
			{
				joypadKeyIndex = 10;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button11))
			{
				joypadKeyIndex = 11;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button12))
			{
				joypadKeyIndex = 12;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button13))
			{
				joypadKeyIndex = 13;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button14))
			{
				joypadKeyIndex = 14;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button15))
			{
				joypadKeyIndex = 15;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button16))
			{
				joypadKeyIndex = 16;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button17))
			{
				joypadKeyIndex = 17;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button18))
			{
				joypadKeyIndex = 18;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick2Button19))
			{
				joypadKeyIndex = 19;
				return true;
			}
		}
		else if (joypadIndexIn == 2)
		{
			// Pad index 2 (Joystick3).
			if (Input.GetKeyUp(KeyCode.Joystick3Button0))
			{
				joypadKeyIndex = 0;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button1))
			{
				joypadKeyIndex = 1;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button2))
			{
				joypadKeyIndex = 2;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button3))
			{
				joypadKeyIndex = 3;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button4))
			{
				joypadKeyIndex = 4;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button5))
			{
				joypadKeyIndex = 5;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button6))
			{
				joypadKeyIndex = 6;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button7))
			{
				joypadKeyIndex = 7;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button8))
			{
				joypadKeyIndex = 8;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button9))
			{
				joypadKeyIndex = 9;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button10))
			{
				joypadKeyIndex = 10;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button11))
			{
				joypadKeyIndex = 11;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button12))
			{
				joypadKeyIndex = 12;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button13))
			{
				joypadKeyIndex = 13;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button14))
			{
				joypadKeyIndex = 14;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button15))
			{
				joypadKeyIndex = 15;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button16))
			{
				joypadKeyIndex = 16;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button17))
			{
				joypadKeyIndex = 17;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button18))
			{
				joypadKeyIndex = 18;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick3Button19))
			{
				joypadKeyIndex = 19;
				return true;
			}
		}
		else if (joypadIndexIn == 3)
		{
			// Pad index 3 (Joystick4).
			if (Input.GetKeyUp(KeyCode.Joystick4Button0))
			{
				joypadKeyIndex = 0;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button1))
			{
				joypadKeyIndex = 1;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button2))
			{
				joypadKeyIndex = 2;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button3))
			{
				joypadKeyIndex = 3;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button4))
			{
				joypadKeyIndex = 4;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button5))
			{
				joypadKeyIndex = 5;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button6))
			{
				joypadKeyIndex = 6;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button7))
			{
				joypadKeyIndex = 7;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button8))
			{
				joypadKeyIndex = 8;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button9))
			{
				joypadKeyIndex = 9;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button10))
			{
				joypadKeyIndex = 10;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button11))
			{
				joypadKeyIndex = 11;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button12))
			{
				joypadKeyIndex = 12;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button13))
			{
				joypadKeyIndex = 13;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button14))
			{
				joypadKeyIndex = 14;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button15))
			{
				joypadKeyIndex = 15;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button16))
			{
				joypadKeyIndex = 16;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button17))
			{
				joypadKeyIndex = 17;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button18))
			{
				joypadKeyIndex = 18;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick4Button19))
			{
				joypadKeyIndex = 19;
				return true;
			}
		}
		else if (joypadIndexIn == 4)
		{
			// Pad index 4 (Joystick5).
			if (Input.GetKeyUp(KeyCode.Joystick5Button0))
			{
				joypadKeyIndex = 0;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button1))
			{
				joypadKeyIndex = 1;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button2))
			{
				joypadKeyIndex = 2;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button3))
			{
				joypadKeyIndex = 3;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button4))
			{
				joypadKeyIndex = 4;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button5))
			{
				joypadKeyIndex = 5;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button6))
			{
				joypadKeyIndex = 6;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button7))
			{
				joypadKeyIndex = 7;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button8))
			{
				joypadKeyIndex = 8;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button9))
			{
				joypadKeyIndex = 9;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button10))
			{
				joypadKeyIndex = 10;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button11))
			{
				joypadKeyIndex = 11;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button12))
			{
				joypadKeyIndex = 12;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button13))
			{
				joypadKeyIndex = 13;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button14))
			{
				joypadKeyIndex = 14;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button15))
			{
				joypadKeyIndex = 15;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button16))
			{
				joypadKeyIndex = 16;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button17))
			{
				joypadKeyIndex = 17;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button18))
			{
				joypadKeyIndex = 18;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick5Button19))
			{
				joypadKeyIndex = 19;
				return true;
			}
		}
		else if (joypadIndexIn == 5)
		{
			// Pad index 5 (Joystick6).
			if (Input.GetKeyUp(KeyCode.Joystick6Button0))
			{
				joypadKeyIndex = 0;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button1))
			{
				joypadKeyIndex = 1;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button2))
			{
				joypadKeyIndex = 2;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button3))
			{
				joypadKeyIndex = 3;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button4))
			{
				joypadKeyIndex = 4;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button5))
			{
				joypadKeyIndex = 5;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button6))
			{
				joypadKeyIndex = 6;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button7))
			{
				joypadKeyIndex = 7;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button8))
			{
				joypadKeyIndex = 8;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button9))
			{
				joypadKeyIndex = 9;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button10))
			{
				joypadKeyIndex = 10;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button11))
			{
				joypadKeyIndex = 11;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button12))
			{
				joypadKeyIndex = 12;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button13))
			{
				joypadKeyIndex = 13;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button14))
			{
				joypadKeyIndex = 14;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button15))
			{
				joypadKeyIndex = 15;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button16))
			{
				joypadKeyIndex = 16;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button17))
			{
				joypadKeyIndex = 17;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button18))
			{
				joypadKeyIndex = 18;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick6Button19))
			{
				joypadKeyIndex = 19;
				return true;
			}
		}
		else if (joypadIndexIn == 6)
		{
			// Pad index 6 (Joystick7).
			if (Input.GetKeyUp(KeyCode.Joystick7Button0))
			{
				joypadKeyIndex = 0;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button1))
			{
				joypadKeyIndex = 1;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button2))
			{
				joypadKeyIndex = 2;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button3))
			{
				joypadKeyIndex = 3;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button4))
			{
				joypadKeyIndex = 4;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button5))
			{
				joypadKeyIndex = 5;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button6))
			{
				joypadKeyIndex = 6;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button7))
			{
				joypadKeyIndex = 7;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button8))
			{
				joypadKeyIndex = 8;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button9))
			{
				joypadKeyIndex = 9;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button10))
			{
				joypadKeyIndex = 10;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button11))
			{
				joypadKeyIndex = 11;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button12))
			{
				joypadKeyIndex = 12;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button13))
			{
				joypadKeyIndex = 13;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button14))
			{
				joypadKeyIndex = 14;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button15))
			{
				joypadKeyIndex = 15;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button16))
			{
				joypadKeyIndex = 16;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button17))
			{
				joypadKeyIndex = 17;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button18))
			{
				joypadKeyIndex = 18;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick7Button19))
			{
				joypadKeyIndex = 19;
				return true;
			}
		}
		else if (joypadIndexIn == 7)
		{
			// Pad index 7 (Joystick8), the highest pad scanned.
			if (Input.GetKeyUp(KeyCode.Joystick8Button0))
			{
				joypadKeyIndex = 0;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button1))
			{
				joypadKeyIndex = 1;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button2))
			{
				joypadKeyIndex = 2;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button3))
			{
				joypadKeyIndex = 3;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button4))
			{
				joypadKeyIndex = 4;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button5))
			{
				joypadKeyIndex = 5;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button6))
			{
				joypadKeyIndex = 6;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button7))
			{
				joypadKeyIndex = 7;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button8))
			{
				joypadKeyIndex = 8;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button9))
			{
				joypadKeyIndex = 9;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button10))
			{
				joypadKeyIndex = 10;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button11))
			{
				joypadKeyIndex = 11;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button12))
			{
				joypadKeyIndex = 12;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button13))
			{
				joypadKeyIndex = 13;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button14))
			{
				joypadKeyIndex = 14;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button15))
			{
				joypadKeyIndex = 15;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button16))
			{
				joypadKeyIndex = 16;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button17))
			{
				joypadKeyIndex = 17;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button18))
			{
				joypadKeyIndex = 18;
				return true;
			}
			if (Input.GetKeyUp(KeyCode.Joystick8Button19))
			{
				joypadKeyIndex = 19;
				return true;
			}
		}
		// Reached when no tested button went up this frame, or when the pad index matched no
		// branch.
		return false;
	}

	/// <summary>
	/// Scans 8 pads by 28 axes, 224 names built as JoypadCore_&lt;pad&gt;_Axis_&lt;axis&gt;, and
	/// stops at the first name the sub-check accepts; for example, pad 3 axis 12 is
	/// JoypadCore_3_Axis_12. With checkingForCleared false, it looks for an axis pushed past 0.8
	/// and reports its name and sign. With it true, a true result means some axis is still at 0.6
	/// or beyond, and false means every axis has settled. Unity's Input.GetAxisRaw throws for a
	/// name missing from the input settings, so each built name has to be defined there.
	/// </summary>
	public static bool getAxis_ForDetection(out string axisName, out bool isPositive, bool checkingForCleared)
	{
		// These are the results when detection finds nothing. In cleared mode the sub-check
		// rewrites axisName at every settled axis, so a false result leaves it holding the last
		// name scanned, JoypadCore_8_Axis_28.
		axisName = "";
		isPositive = false;
		// Pad numbers here run from 1 to 8 and appear in the axis names, unlike the 0-based pad
		// index used by the hard-coded button methods.
		for (int i = 1; i <= 8; i++)
		{
			for (int j = 1; j <= 28; j++)
			{
				// The scan is pad-major: every axis of pad 1 is tested before pad 2. When two axes
				// qualify together, the lower pad is reported, and within a pad the lower axis
				// number.
				if (cInputManagerButton.getAxis_ForDetection_Sub(i, "JoypadCore_" + i.ToString() + "_Axis_" + j.ToString(), ref axisName, ref isPositive, checkingForCleared))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Applies one of two thresholds to the raw value, leaving a gap between them: detection needs
	/// a magnitude above 0.8, and settling needs one below 0.6. For example, a raw -0.85 is
	/// detected as negative. A raw -0.7 is neither detected nor settled, so a cleared check still
	/// returns true for it.
	/// </summary>
	private static bool getAxis_ForDetection_Sub(int joypadIndexIn, string axisNameIn, ref string axisName, ref bool isPositive, bool checkingForCleared)
	{
		// Cleared mode is asking whether this axis is back near rest.
		if (checkingForCleared)
		{
			float axisRaw = Input.GetAxisRaw(axisNameIn);
			// A settled axis returns false so the outer loop moves on to the next name.
			if (Mathf.Abs(axisRaw) < 0.6f)
			{
				axisName = axisNameIn;
				return false;
			}
			// An axis at 0.6 or beyond stops the scan; it is logged through cUtil.log and reported
			// as not yet cleared. isPositive is not written in this mode.
			cUtil.log(string.Concat(new string[]
			{
				"EHHH val=",
				axisRaw.ToString(),
				", valAbs=",
				Mathf.Abs(axisRaw).ToString(),
				", axis?Name= ",
				axisName
			}));
			return true;
		}
		else
		{
			// The test is strictly greater than 0.8, so a raw value of exactly 0.8 is not
			// detected. GetAxisRaw returns the value without the smoothing that Input.GetAxis
			// applies.
			if (Mathf.Abs(Input.GetAxisRaw(axisNameIn)) > 0.8f)
			{
				axisName = axisNameIn;
				// The sign comes from a second GetAxisRaw call on the same name, and positive
				// means above 0.
				isPositive = (Input.GetAxisRaw(axisNameIn) > 0f);
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Refreshes the three flags from the current source, chosen in this order: a linked keyboard
	/// remap entry overrides every update type, and otherwise mUpdateType picks the branch. Call it
	/// once per frame. The axis modes derive fresh press and release by comparing with mIsHeldDown
	/// from the previous call, so a second call in the same frame reports no edges. Returns true
	/// while the button is down or on its press frame.
	/// </summary>
	public bool update(bool enabled = true)
	{
		// Passing enabled false forces all three flags false whatever the source, and the timer
		// step below then neither resets nor advances.
		if (enabled)
		{
			// The remap entry's mResolvedKeycode is read afresh on each call, so changing the
			// entry takes effect at the next update without rebinding this button.
			if (this.mLinkedKeyBoardRemapButton != null)
			{
				this.mIsHeldDown = Input.GetKey(this.mLinkedKeyBoardRemapButton.mResolvedKeycode);
				this.mIsFreshPress = Input.GetKeyDown(this.mLinkedKeyBoardRemapButton.mResolvedKeycode);
				this.mIsFreshRelease = Input.GetKeyUp(this.mLinkedKeyBoardRemapButton.mResolvedKeycode);
			}
			else if (this.mUpdateType == UPDATETYPE_NORMAL)
			{
				// On iOS the named button is fed through update_AsAlreadyCalculated, which works
				// out the edges from the previous held state and honours a press consumed by
				// flagDownFreshPressOrRelease. On other platforms Unity's GetButtonDown and
				// GetButtonUp supply the edges.
				if (cUtil.isIOS())
				{
					// Because this call already advances mTimeSincePress, this path returns before
					// the timer block below.
					this.update_AsAlreadyCalculated(Input.GetButton(this.mInputName));
					return this.mIsHeldDown || this.mIsFreshPress;
				}
				else
				{
					// Unity reports the edges for the named button, so these three values do not
					// depend on what the previous call stored.
					this.mIsHeldDown = Input.GetButton(this.mInputName);
					this.mIsFreshPress = Input.GetButtonDown(this.mInputName);
					this.mIsFreshRelease = Input.GetButtonUp(this.mInputName);
				}
			}
			else if (this.mUpdateType == UPDATETYPE_AXIS)
			{
				// Plain axis mode treats either direction as down at a magnitude of 0.2 or more,
				// and an empty or null name always reads as up. For example, if the last call was
				// up, an axis of -0.35 gives a fresh press and held. A next call at -0.35 gives
				// held only, and a following 0.1 gives a fresh release and not held.
				bool isDown = !string.IsNullOrEmpty(this.mInputName) && Mathf.Abs(Input.GetAxis(this.mInputName)) >= 0.2f;
				// The edges are computed before mIsHeldDown is overwritten. Done the other way
				// round, the new value would be compared with itself and no edge would ever be
				// reported.
				this.mIsFreshPress = (isDown && !this.mIsHeldDown);
				this.mIsFreshRelease = (!isDown && this.mIsHeldDown);
				this.mIsHeldDown = isDown;
			}
			else if (this.mUpdateType == UPDATETYPE_AXIS_POSITIVE_IS_TRUE)
			{
				// Positive-only mode uses AXIS_AS_BUTTON_DEADZONE (0.7) as its threshold. An
				// axis must exceed it, so exactly 0.7 reads as up.
				bool isDown = !string.IsNullOrEmpty(this.mInputName) && Input.GetAxis(this.mInputName) > AXIS_AS_BUTTON_DEADZONE;
				this.mIsFreshPress = (isDown && !this.mIsHeldDown);
				this.mIsFreshRelease = (!isDown && this.mIsHeldDown);
				this.mIsHeldDown = isDown;
			}
			else if (this.mUpdateType == UPDATETYPE_AXIS_NEGATIVE_IS_TRUE)
			{
				// Mirror of the positive mode: the axis must be below -0.7, so -0.7 itself reads
				// as up.
				bool isDown = !string.IsNullOrEmpty(this.mInputName) && Input.GetAxis(this.mInputName) < -AXIS_AS_BUTTON_DEADZONE;
				this.mIsFreshPress = (isDown && !this.mIsHeldDown);
				this.mIsFreshRelease = (!isDown && this.mIsHeldDown);
				this.mIsHeldDown = isDown;
			}
			else if (this.mUpdateType == UPDATETYPE_AXIS_POSITIVE_IS_TRUE__ONLYIFGUINAVACTIVE)
			{
				// These modes read the axis only when there is no linked manager or its joypad
				// wrapper reports GUI navigation active. Otherwise no input is read and the flags
				// keep the values of the previous call.
				if (this.mLinkedInputManager == null || this.mLinkedInputManager.mJoypadWrapper.guiNav_IsActive())
				{
					bool isDown = !string.IsNullOrEmpty(this.mInputName) && Input.GetAxis(this.mInputName) > AXIS_AS_BUTTON_DEADZONE;
					this.mIsFreshPress = (isDown && !this.mIsHeldDown);
					this.mIsFreshRelease = (!isDown && this.mIsHeldDown);
					this.mIsHeldDown = isDown;
				}
			}
			else if (this.mUpdateType == UPDATETYPE_AXIS_NEGATIVE_IS_TRUE__ONLYIFGUINAVACTIVE)
			{
				// Negative-direction twin of the guarded positive mode, with the same condition
				// for reading the axis.
				if (this.mLinkedInputManager == null || this.mLinkedInputManager.mJoypadWrapper.guiNav_IsActive())
				{
					bool isDown = !string.IsNullOrEmpty(this.mInputName) && Input.GetAxis(this.mInputName) < -AXIS_AS_BUTTON_DEADZONE;
					this.mIsFreshPress = (isDown && !this.mIsHeldDown);
					this.mIsFreshRelease = (!isDown && this.mIsHeldDown);
					this.mIsHeldDown = isDown;
				}
			}
			else if (this.mUpdateType == UPDATETYPE_HARDCODED_JOYPADKEY)
			{
				// Reads the raw joystick button chosen by mHardCoded_JoypadKey_JoypadIndex and
				// mHardCoded_JoypadKey_KeyIndex, with Unity supplying the edges.
				this.getHardcodedJoypadBools();
			}
			else if (this.mUpdateType == UPDATETYPE_INACTIVE)
			{
				// The empty mapping reads as permanently up, while the name and indices remain
				// stored.
				this.mIsFreshPress = false;
				this.mIsHeldDown = false;
				this.mIsFreshRelease = false;
			}
		}
		else
		{
			this.mIsFreshPress = false;
			this.mIsHeldDown = false;
			this.mIsFreshRelease = false;
		}
		// Shared timer step: a fresh press restarts mTimeSincePress at 0, and each later held call
		// adds Time.deltaTime. For example, a press followed by three held frames of 0.02 s gives
		// 0.06. After release the value is kept, not reset, until the next press.
		if (this.mIsFreshPress)
		{
			this.mTimeSincePress = 0f;
		}
		else if (this.mIsHeldDown)
		{
			this.mTimeSincePress += Time.deltaTime;
		}
		return this.mIsHeldDown || this.mIsFreshPress;
	}

	/// <summary>
	/// For callers that do not need the detection result. The ref goes to one static sink shared by
	/// every instance, and nothing in this class reads it.
	/// </summary>
	public void update_AsAlreadyCalculated(bool isDownIn)
	{
		this.update_AsAlreadyCalculated(isDownIn, ref cInputManagerButton.mWorkingBool_Discard);
	}

	/// <summary>
	/// Builds the flags from a down state the caller has already worked out. Edges come from
	/// comparing isDownIn with the value stored at the previous call to this method, so call it
	/// once per frame per button. detectedButtonPress is only written here, never read.
	/// </summary>
	public void update_AsAlreadyCalculated(bool isDownIn, ref bool detectedButtonPress)
	{
		this.mIsHeldDown = isDownIn;
		// This branch runs after a press was consumed by flagDownFreshPressOrRelease or the button
		// was reset. No fresh press is reported, a release still is, and the flag clears only once
		// the button reads up. Trace: a press consumed on frame 1; frame 2 still down gives no
		// press; frame 3 up gives a fresh release and clears the flag; frame 4 down gives a fresh
		// press again.
		if (this.mHasBeenFlaggedDownSinceFreshPress_MANUALCALC)
		{
			this.mIsFreshPress = false;
			this.mIsFreshRelease = (this.mIsHeldDown_Previous_MANUALCALC && !this.mIsHeldDown);
			if (!this.mIsHeldDown)
			{
				this.mHasBeenFlaggedDownSinceFreshPress_MANUALCALC = false;
			}
			// In this branch detectedButtonPress is set false, even while the button is held.
			detectedButtonPress = false;
		}
		else
		{
			// Unflagged branch: plain rising and falling edges against the previous call, e.g.
			// previous up and now down gives a fresh press.
			this.mIsFreshPress = (!this.mIsHeldDown_Previous_MANUALCALC && this.mIsHeldDown);
			this.mIsFreshRelease = (this.mIsHeldDown_Previous_MANUALCALC && !this.mIsHeldDown);
			// detectedButtonPress is raised while the button is down and left unchanged when it is
			// up, so the caller should initialise it before the call.
			if (this.mIsFreshPress || this.mIsHeldDown)
			{
				detectedButtonPress = true;
			}
		}
		// Stored after both branches so the next call compares against this frame's value;
		// resetButton is the only other writer, setting it false.
		this.mIsHeldDown_Previous_MANUALCALC = this.mIsHeldDown;
		// Same timer rule as update. The early return keeps a press frame from also adding
		// deltaTime.
		if (this.mIsFreshPress)
		{
			this.mTimeSincePress = 0f;
			return;
		}
		if (this.mIsHeldDown)
		{
			this.mTimeSincePress += Time.deltaTime;
		}
	}

	/// <summary>
	/// Polls Unity mouse button buttonIndexIn, where 0 is the primary button in Unity's numbering.
	/// mUpdateType and any remap link are ignored, and Unity supplies all three flags, so no
	/// previous state is used.
	/// </summary>
	public void updateAsMouse(int buttonIndexIn)
	{
		this.mIsFreshPress = Input.GetMouseButtonDown(buttonIndexIn);
		this.mIsHeldDown = Input.GetMouseButton(buttonIndexIn);
		this.mIsFreshRelease = Input.GetMouseButtonUp(buttonIndexIn);
		// Only press and release edges tell the linked manager that mouse or keyboard was the most
		// recently used input method; holding the button alone does not. With no linked manager
		// nothing is reported.
		if (this.mLinkedInputManager != null && (this.mIsFreshPress || this.mIsFreshRelease))
		{
			this.mLinkedInputManager.setMostRecentlyUsedInputMethod_MouseKB();
		}
		// Same timer rule as update, restarting at 0 on the press frame and accumulating while
		// held.
		if (this.mIsFreshPress)
		{
			this.mTimeSincePress = 0f;
			return;
		}
		if (this.mIsHeldDown)
		{
			this.mTimeSincePress += Time.deltaTime;
		}
	}

	/// <summary>
	/// Selects the branch that update takes, unless a keyboard remap entry is linked. Only the
	/// UPDATETYPE_ values below are handled there; update leaves the flags unchanged for any other
	/// value.
	/// </summary>
	public int mUpdateType;

	/// <summary>
	/// Named Unity button, with edges from GetButtonDown and GetButtonUp, or computed from the
	/// previous call on iOS.
	/// </summary>
	public const int UPDATETYPE_NORMAL = 0;

	/// <summary>
	/// Any axis direction counts as down at a magnitude of 0.2 or more.
	/// </summary>
	public const int UPDATETYPE_AXIS = 1;

	/// <summary>
	/// Axis counts as down only above +AXIS_AS_BUTTON_DEADZONE.
	/// </summary>
	public const int UPDATETYPE_AXIS_POSITIVE_IS_TRUE = 2;

	/// <summary>
	/// Axis counts as down only below -AXIS_AS_BUTTON_DEADZONE.
	/// </summary>
	public const int UPDATETYPE_AXIS_NEGATIVE_IS_TRUE = 3;

	/// <summary>
	/// Like mode 2, but the axis is read only while GUI navigation is active or no manager is
	/// linked.
	/// </summary>
	public const int UPDATETYPE_AXIS_POSITIVE_IS_TRUE__ONLYIFGUINAVACTIVE = 4;

	/// <summary>
	/// Like mode 3, with the same GUI-navigation condition.
	/// </summary>
	public const int UPDATETYPE_AXIS_NEGATIVE_IS_TRUE__ONLYIFGUINAVACTIVE = 5;

	/// <summary>
	/// Raw joystick button picked by the two mHardCoded_JoypadKey_ fields.
	/// </summary>
	public const int UPDATETYPE_HARDCODED_JOYPADKEY = 6;

	/// <summary>
	/// Mapping cleared: always reads as up.
	/// </summary>
	public const int UPDATETYPE_INACTIVE = 100;

	/// <summary>
	/// Raw joypad button numbers for setMapping_AsKeyIndex (UPDATETYPE_HARDCODED_JOYPADKEY):
	/// button n is KeyCode.Joystick(pad)Button(n).
	/// </summary>
	public const int JOYPADCORE_BUTTON_0 = 0;
	public const int JOYPADCORE_BUTTON_1 = 1;
	public const int JOYPADCORE_BUTTON_2 = 2;
	public const int JOYPADCORE_BUTTON_3 = 3;
	public const int JOYPADCORE_BUTTON_4 = 4;
	public const int JOYPADCORE_BUTTON_5 = 5;
	public const int JOYPADCORE_BUTTON_6 = 6;
	public const int JOYPADCORE_BUTTON_7 = 7;
	public const int JOYPADCORE_BUTTON_8 = 8;
	public const int JOYPADCORE_BUTTON_9 = 9;
	public const int JOYPADCORE_BUTTON_10 = 10;
	public const int JOYPADCORE_BUTTON_11 = 11;
	public const int JOYPADCORE_BUTTON_13 = 13;
	public const int JOYPADCORE_BUTTON_14 = 14;

	/// <summary>
	/// The threshold of the one-direction axis modes (2 to 5), mirrored for the negative ones. The
	/// plain axis mode (1) uses its own 0.2 threshold on the magnitude.
	/// </summary>
	public const float AXIS_AS_BUTTON_DEADZONE = 0.7f;

	/// <summary>
	/// Holds a Unity button or axis name depending on mUpdateType, and is empty from the hard-coded
	/// constructor. The axis modes read an empty name as up.
	/// </summary>
	public string mInputName = "";

	/// <summary>
	/// May be null, and always is from the hard-coded constructor. It is used only for the
	/// GUI-navigation check and to report mouse use.
	/// </summary>
	public cInputManager mLinkedInputManager;

	/// <summary>
	/// True while down, as of the last update call.
	/// </summary>
	public bool mIsHeldDown;

	/// <summary>
	/// Down state from the previous update_AsAlreadyCalculated call; only that method and
	/// resetButton write it.
	/// </summary>
	public bool mIsHeldDown_Previous_MANUALCALC;

	/// <summary>
	/// True only on the update in which the button went down, unless consumed by
	/// flagDownFreshPressOrRelease.
	/// </summary>
	public bool mIsFreshPress;

	/// <summary>
	/// True only on the update in which the button went up; flagDownFreshPressOrRelease also clears
	/// it.
	/// </summary>
	public bool mIsFreshRelease;

	/// <summary>
	/// Set when a press is consumed or on reset. While set, update_AsAlreadyCalculated reports no
	/// fresh press, and that method clears it once the button reads up.
	/// </summary>
	public bool mHasBeenFlaggedDownSinceFreshPress_MANUALCALC;

	/// <summary>
	/// 0-based pad index, where 0 to 7 map to KeyCode Joystick1 to Joystick8.
	/// </summary>
	public int mHardCoded_JoypadKey_JoypadIndex;

	/// <summary>
	/// Raw button number, where 0 to 19 map to Button0 to Button19 of the chosen pad.
	/// </summary>
	public int mHardCoded_JoypadKey_KeyIndex;

	public bool mWasPressedAShortAmountOfTimeAgo;

	/// <summary>
	/// Seconds since the last fresh press; it advances only while held and is kept after release.
	/// </summary>
	public float mTimeSincePress;

	/// <summary>
	/// Static sink for the discarded detection result, shared by every instance.
	/// </summary>
	private static bool mWorkingBool_Discard;

	public Sprite mKeySprite;

	/// <summary>
	/// When set, update reads its mResolvedKeycode with GetKey, GetKeyDown and GetKeyUp in place of
	/// the mapping chosen by mUpdateType.
	/// </summary>
	public cWindow_KeyboardRemap_Sub mLinkedKeyBoardRemapButton;
}
