/*
 * Static helpers shared across the game: a separator-delimited string format for saving and
 * reading values, platform checks, number clamping and formatting, random values, screen and UI
 * sizing, Spine attachment swaps, and two sets of repeating tick timers. init must run first,
 * because it caches the screen rect, safe area, platform and editor flag that the platform and
 * screen helpers read. Each frame, a caller drives updateUniversalTimeLeft, its FIXED_UPDATE twin
 * once per physics step, and universalAnimation_Update. The flags, toggles and animation values
 * these write are then read by other code for the rest of that frame. The layout helpers also need
 * setUnityCameraWH to have supplied the camera's world size.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine;
using Spine.Unity;
public class cUtil {
	/// <summary>
	/// Platform cached by init. Every platform check below compares against it, so before init it
	/// holds the enum's default value.
	/// </summary>
	public static RuntimePlatform mPlatformType;

	#region detect platform
	/// <summary>
	/// Starts as true and is set to !Application.isEditor by init, so isEditor() reports false
	/// until init runs.
	/// </summary>
	private static bool mIsReleaseMode = true;
	#endregion

	#region high performance - tick boolean timer
	/// <summary>
	/// Number of interval timers. Each index constant below selects one slot in the six parallel
	/// arrays that follow.
	/// </summary>
	private const int mUniversalTimeLeft_TotalTimers = 7;
		
	/// <summary>
	/// These slot indexes are also the case labels in updateUniversalTimeLeft_Timer, which adds the
	/// matching interval in seconds back when a slot expires.
	/// </summary>
	private const int mUniversalTimeLeft_100ms  =  0;
	private const int mUniversalTimeLeft_250ms  =  1;
	private const int mUniversalTimeLeft_500ms  =  2;
	private const int mUniversalTimeLeft_750ms  =  3;
	private const int mUniversalTimeLeft_1000ms  =  4;
	private const int mUniversalTimeLeft_1500ms  =  5;
	private const int mUniversalTimeLeft_5000ms  =  6;
	
	/// <summary>
	/// Set true only on the update in which its slot expired, and cleared at the start of the next
	/// updateUniversalTimeLeft call.
	/// </summary>
	private static bool[] mUniversalTimeLeft_ActiveThisFrame = new bool[mUniversalTimeLeft_TotalTimers];
	/// <summary>
	/// Flipped on each expiry, giving a square wave whose high and low halves each last one
	/// interval.
	/// </summary>
	private static bool[] mUniversalTimeLeft_TOGGLE = new bool[mUniversalTimeLeft_TotalTimers];
	/// <summary>
	/// Seconds left for each slot. All start at 0, so the first update fires every timer at once.
	/// </summary>
	private static float[] mUniversalTimeLeft = new float[mUniversalTimeLeft_TotalTimers];
	
	/// <summary>
	/// Separate copies for the fixed-step loop, so ticking one loop never clears or advances the
	/// other's flags.
	/// </summary>
	private static bool[] mUniversalTimeLeft_FIXED_UPDATE_ActiveThisFrame = new bool[mUniversalTimeLeft_TotalTimers];
	private static bool[] mUniversalTimeLeft_FIXED_UPDATE_TOGGLE = new bool[mUniversalTimeLeft_TotalTimers];
	private static float[] mUniversalTimeLeft_FIXED_UPDATE = new float[mUniversalTimeLeft_TotalTimers];
	
	/// <summary>
	/// Steps through 0, 0.25, 0.5 and 0.75 on each 250ms expiry, and wraps to 0 on reaching 1.
	/// </summary>
	public static float mUniversalTimeLeft_Counter_250ms = 0;
	public static float mUniversalTimeLeft_Counter_FIXED_UPDATE_250ms = 0;
	#endregion

	#region high performance - objects that don't need to be recreated
	/// <summary>
	/// Built from Screen when the class loads, and rebuilt by init and init_SetScreenRectAgain. The
	/// screen and image helpers below read their size from it.
	/// </summary>
	public static cRect mScreenRect = new cRect(0, 0, Screen.width, Screen.height);
	/// <summary>
	/// Copied from Screen.safeArea only in init, so the safe-area getters keep that value until
	/// init runs again.
	/// </summary>
	public static Rect mScreenRect_SafeArea;
	/// <summary>
	/// World-space camera size with its derived halves and height-over-width ratio. All stay 1
	/// until setUnityCameraWH supplies real values.
	/// </summary>
	public static float mUnityW = 1, mUnityH = 1, mUnityWHalf = 1, mUnityHHalf = 1, mUnityHOverW = 1; 
	
	/// <summary>
	/// Saw-tooth values in [0,1) advanced by universalAnimation_Update. The 250ms one wraps four
	/// times per second and the 1000ms one wraps once.
	/// </summary>
	public static float mUniversalAnimationMult_250ms = 0;
	public static float mUniversalAnimationMult_1000ms = 0;
	
	/// <summary>
	/// Driven back and forth between 0 and 1 by universalAnimation_Update. The three differ only in
	/// the second constructor argument.
	/// </summary>
	public static cPercChanger mUniversalAnimationPercChanger_010_Slow = new cPercChanger(0, 1f/25f, 0);
	public static cPercChanger mUniversalAnimationPercChanger_010_Med = new cPercChanger(0, 1f, 0);
	public static cPercChanger mUniversalAnimationPercChanger_010_Fast = new cPercChanger(0, 2f, 0);

	public static Vector2 VECTOR2_N = Vector2.up;
	public static Vector2 VECTOR2_E = Vector2.right;
	public static Vector2 VECTOR2_S = Vector2.down;
	public static Vector2 VECTOR2_W = Vector2.left;
	
	/// <summary>
	/// North here is -y, matching y-down coordinates such as the flipped screen y that the ref
	/// overloads of worldToScreenPosition return.
	/// </summary>
	public static Vector2 VECTOR2_N_NONUNITY = Vector2.down;
	public static Vector2 VECTOR2_S_NONUNITY = Vector2.up;

	/// <summary>
	/// Unit-length diagonals, about (0.7071, 0.7071) for NE, so moving along them keeps the same
	/// speed as the axis vectors.
	/// </summary>
	public static Vector2 VECTOR2_NE = new Vector2(1,1).normalized;
	public static Vector2 VECTOR2_NW = new Vector2(-1,1).normalized;
	public static Vector2 VECTOR2_SE = new Vector2(1,-1).normalized;
	public static Vector2 VECTOR2_SW = new Vector2(-1,-1).normalized;

	/// <summary>
	/// Set true by init and never cleared in this class.
	/// </summary>
	public static bool mHasBeenInit = false;
	#endregion

	#region debug
	public static void log(string msgIn) {
		Debug.Log(msgIn);
	}
	/// <summary>
	/// With addRandomNum, appends a random number from 0 to 1999, so otherwise identical messages
	/// print with different text.
	/// </summary>
	public static void log(string msgIn, bool addRandomNum) {
		if(addRandomNum) {
			Debug.Log(msgIn+" : "+randomInt(0,2000).ToString());
		}
		else {
			Debug.Log(msgIn);
		}
	}
	#endregion

	#region data	-	saving and loading values in a specific string format or string context

	//These doesn't subtract the spliceString unless specified.

	//parseSub splits a string using spliceString into two parts. The second part stays in stringIn. The first part is the return value.
	public static string parseSub(ref string stringIn, string spliceString = "ï") {
		// Returns "" and leaves stringIn untouched when the separator is absent. Otherwise it
		// removes the first part plus exactly one character, so the separator is consumed as a
		// single character. For "abcXdef" with separator X, the result is "abc" and stringIn
		// becomes "def".
		int index = stringIn.IndexOf(spliceString);			if(index < 0) return "";
		string ret = stringIn.Substring(0, index);  		stringIn = stringIn.Remove(0, index+1);
		return ret;
	}
	//parseSub splits a string using spliceString into two parts. The second part stays in stringIn. The first part is inserted into insertIntoStringIn.
	public static void parseSub(ref string insertIntoStringIn, ref string stringIn, string spliceString = "ï") {
		// Same split as parseSub, but writes into insertIntoStringIn. A missing separator sets it
		// to "" without touching stringIn.
		int index = stringIn.IndexOf(spliceString);			if(index < 0) { insertIntoStringIn = ""; return; }
		insertIntoStringIn = stringIn.Substring(0, index);  stringIn = stringIn.Remove(0, index+1);
	}
	//parseSub splits a string using spliceString into two parts. The second part stays in stringIn. The first part is converted into an int type and returned.
	public static int parseSubInt(ref string stringIn, string spliceString = "ï") {
		int index = stringIn.IndexOf(spliceString);			if(index < 0) return 0;
		// An empty field (separator at index 0) is consumed and read as 0, instead of being handed
		// to int.Parse, which throws on empty text.
		if(index == 0) { stringIn = stringIn.Remove(0, index+1); return 0; }
		// int.Parse reads with the current culture and throws on text that is not a whole number,
		// such as "1.5".
		int ret = int.Parse(stringIn.Substring(0, index));  stringIn = stringIn.Remove(0, index+1);
		return ret;
	}
	//parseSub splits a string using spliceString into two parts. The second part stays in stringIn. The first part is converted into a long type and returned.
	public static long parseSubLong(ref string stringIn, string spliceString = "ï") {
		int index = stringIn.IndexOf(spliceString);			if(index < 0) return 0;
		// There is no empty-field guard here, so the field has to hold digits, as written by
		// subDataLong.
		long ret = long.Parse(stringIn.Substring(0, index));  stringIn = stringIn.Remove(0, index+1);
		return ret;
	}
	//parseSub splits a string using spliceString into two parts. The second part stays in stringIn. The first part is converted into a float type and returned.
	public static float parseSubFloat(ref string stringIn, string spliceString = "ï") {
		int index = stringIn.IndexOf(spliceString);			if(index < 0) return 0f;
		// float.Parse reads with the current culture, matching subDataFloat's ToString on the same
		// machine. Whether "1,5" or "1.5" parses depends on that culture.
		float ret = float.Parse(stringIn.Substring(0, index));  stringIn = stringIn.Remove(0, index+1);
		return ret;
	}
	//parseSub splits a string using spliceString into two parts. The second part stays in stringIn. 
	//The first part is converted into a bool type and returned. It returns false if the val == '0', otherwise it returns true.
	public static bool parseSubBool(ref string stringIn, string spliceString = "ï") {
		int index = stringIn.IndexOf(spliceString);			if(index < 0) return false;
		// Only the first character matters: "0" and "05" give false, while "1" or "x" give true.
		// This matches the '1' and '0' that subData writes for bools.
		bool ret = stringIn.Substring(0, index)[0] != '0';  stringIn = stringIn.Remove(0, index+1);
		return ret;
	}
	//Originally meant for command parsing, where the bool might be either "true" or "false", 
	//but has been written into more than 400 places.
	//This just produces the correct result regardless. The slow bit is only in the blank/true/false(0/1) case.
	//If it is just 1 character it returns true only for '1'.
	public static bool parseSubBool_SLOWSPECIALCASE_MIGHTBESAVEDASWORD(ref string stringIn, string spliceString = "ï") {
		int index = stringIn.IndexOf(spliceString);			if(index < 0) return false;
		// Traced cases: "" and "0" give false, "1" gives true, "True" or "TRUE" give true, and any
		// other longer text such as "yes" gives false.
		string recurring = stringIn.Substring(0, index);   stringIn = stringIn.Remove(0, index+1);
		
		if(recurring.Length <= 1) return (recurring == "1");

		if(recurring.ToLower() == "true") return true;			else return false;
	}
	//parseFirstChar removes the first character from stringIn and returns it.
	public static char parseFirstChar(ref string stringIn) {
		// stringIn must not be empty, since indexing [0] on "" throws IndexOutOfRangeException.
		char ret = stringIn[0];		stringIn = stringIn.Remove(0, 1);
		return ret;
	}
	
	/// <summary>
	/// The subData overloads are the writers for the parseSub readers. Each appends the value
	/// followed by one separator. Appending 5, true and "abc", then reading with parseSubInt,
	/// parseSubBool and parseSub, returns the three values in the same order.
	/// </summary>
	public static string subData(string valueIn, char spliceString = 'ï') {
		return valueIn+spliceString;
	}
	public static string subData(bool valueIn, char spliceString = 'ï') {
		return (valueIn ? "1" : "0")+spliceString;
	}
	public static void subData(ref string appendStringIn, ref string valueIn, char spliceString = 'ï') {
		// valueIn is only read. Only appendStringIn is reassigned, once for the value and once for
		// the separator.
		appendStringIn += valueIn;		         appendStringIn += spliceString;
	}
	public static void subData(ref string appendStringIn, string valueIn, char spliceString = 'ï') {
		appendStringIn += valueIn;		         appendStringIn += spliceString;
	}
	public static void subData(ref string appendStringIn, int valueIn, char spliceString = 'ï') {
		appendStringIn += valueIn.ToString();		appendStringIn += spliceString;
	}
	public static void subData(ref string appendStringIn, bool valueIn, char spliceString = 'ï') { //only requires one from the user to be casted. Good. Less visual clutter.
		// Writes '1' or '0', which parseSubBool and its slow variant both read back correctly.
		appendStringIn += valueIn ? '1' : '0';		appendStringIn += spliceString;
	}
	public static void subDataFloat(ref string appendStringIn, float valueIn, char spliceString = 'ï') {
		// Uses the current culture, so read the value back with parseSubFloat on a machine with
		// the same decimal separator.
		appendStringIn += valueIn.ToString();		appendStringIn += spliceString;
	}
	public static void subDataLong(ref string appendStringIn, long valueIn, char spliceString = 'ï') {
		appendStringIn += valueIn.ToString();		appendStringIn += spliceString;
	}
	#endregion

	#region non-statefull checks
	/// <summary>
	/// Must run before the platform, screen and timer-driven helpers are used. It refreshes the
	/// screen rect and safe area, caches the platform, sets release mode to the opposite of
	/// Application.isEditor, and points the animation changers at 1. Always returns true.
	/// </summary>
	public static bool init() {		//for high performance - objects that don't need to be recreated
		mHasBeenInit = true;
		mScreenRect = new cRect(0, 0, Screen.width, Screen.height);
		mScreenRect_SafeArea = Screen.safeArea;
		
		mPlatformType = Application.platform;
		mIsReleaseMode = !Application.isEditor;
		
		universalAnimation_Init();
		
		return true;
	}
	
	/// <summary>
	/// Rebuilds only the full screen rect from Screen, for example after a resolution change. The
	/// safe area cached by init is left as it was.
	/// </summary>
	public static void init_SetScreenRectAgain() {
		mScreenRect = new cRect(0, 0, Screen.width, Screen.height);
	}
	
	//These are here instead of cCamera because many objects override their checkCamera which causes aspect ratio glitches when those overrides are called before cCamera is initialised.
	//Better to just override the update function of cCamera and make cCamera just use this once, sending the values into here.
	public static void setUnityCameraWH(float wIn, float hIn) {
		// Example: wIn 16 and hIn 9 give halves of 8 and 4.5, and mUnityHOverW of 0.5625.
		mUnityW = wIn;			mUnityWHalf = wIn*0.5f;		mUnityH = hIn;		mUnityHHalf = hIn*0.5f;
		mUnityHOverW = mUnityH/mUnityW;
	}

	public static bool isReleaseMode() {
		return mIsReleaseMode;
	}
	public static bool isEditor() {
		return !mIsReleaseMode;
	}
	
	//Must be ran after all platforms are listed
	public static bool useTouchInsteadOfMouse_SLOW() {
		// True on Android and iPhone players, the same set that isMobile checks.
		if(mPlatformType == RuntimePlatform.Android)			return true;
		if(mPlatformType == RuntimePlatform.IPhonePlayer)		return true;		
		return false;
	}

	//Not sure how to detect these two via platform type, cross platform indie development must be officially supported.
	public static bool isXboxOne() {
		return false;
	}
	public static bool isNintendoSwitch() {
		return false;
	}
	public static bool isPS4() {
		return false;
	}

	public static bool isConsole() {
		return (isNintendoSwitch() || isPS4() || isXboxOne());
	}
	
	
	
	public static bool isPC() {
		// Counts the macOS, Linux and Windows players plus the Windows editor. Other editors are
		// not included here, though isLinux does include the Linux editor.
		if(mPlatformType == RuntimePlatform.OSXPlayer)			return true;
		if(mPlatformType == RuntimePlatform.LinuxPlayer)		return true;
		if(mPlatformType == RuntimePlatform.WindowsPlayer)		return true;
		if(mPlatformType == RuntimePlatform.WindowsEditor)		return true;
		return false;
	}
	public static bool isMobile() {
		if(mPlatformType == RuntimePlatform.Android)			return true;
		if(mPlatformType == RuntimePlatform.IPhonePlayer)		return true;
		return false;
	}
	public static bool isIOS() {
		if(mPlatformType == RuntimePlatform.IPhonePlayer)		return true;
		return false;
	}
	public static bool isAndroid() {
		if(mPlatformType == RuntimePlatform.Android)			return true;
		return false;
	}
	
	
	public static bool isLinux() {
		if(mPlatformType == RuntimePlatform.LinuxPlayer)		return true;
		if(mPlatformType == RuntimePlatform.LinuxEditor)		return true;
		return false;
	}
	
	public static bool hasChangingScreenResolution() {				//returns true if we should update the screen resolution
		if(isNintendoSwitch())	return true;	//because the Nintendo Switch screen normally updates.
		return false;
	}
	#endregion

	#region misc number utils
	public static bool mNVidiaShield_IsShield = false;
	public static bool mNVidiaShield_TestDone = false;

	//ToString is SLOW SLOW SLOW SLOW. Make sure you Cache the value in your code, and only update the text strings when needed.
	//We have lots of helper functions below to turn formatSetting floats into preferable strings.
	public static string floatToString1DP(float f) {
		// "#.0" drops a zero integer part, so 0.5 formats as ".5" and 0 as ".0". The check below
		// adds the leading "0" back, giving "0.5" and "0.0". A comma is checked too, because the
		// decimal separator follows the current culture.
		string ret = f.ToString("#.0");
		if(ret != null) if(ret.Length > 1) if(ret[0] == '.' || ret[0] == ',') ret = "0"+ret;
		return ret;
	}
	public static string floatToString2DP(float f) {
		// Same leading-zero repair with two places: 0.25 becomes ".25" and then "0.25".
		string ret = f.ToString("#.00");
		if(ret != null) if(ret.Length > 1) if(ret[0] == '.' || ret[0] == ',') ret = "0"+ret;
		return ret;			//Strings created in one line like this at the bottom of the page:		http://stackoverflow.com/questions/6305588/difference-between-net-2-0-and-net-3-5-garbage-collection
	}
	/// <summary>
	/// Adds one second each time the 1000ms universal timer fires, carrying into minutes and hours,
	/// so 0:59:59 becomes 1:00:00. It reads that timer's per-frame flag, so call it after
	/// updateUniversalTimeLeft in the same frame and at most once per frame, or seconds are missed
	/// or counted twice.
	/// </summary>
	public static void updateTimePlayedGame(ref int h, ref int m, ref int s) {
		//Must run go through before any usage of it in any class, preferably as the first update.
		//we can use our universal timers!!!!
		if(!isUniversalTimeActiveThisFrame_1000ms())	return;
		s++;		if(s >= 60) { s = 0; m++;  if(m >= 60) { m = 0; ++h; }  }
	}
	public static string getTimeStamp_ForFileName() {
		// The order is year, day, then month without padding, followed by hours, minutes and
		// seconds, all joined with dashes so the text can sit in a file name.
		return System.DateTime.Now.ToString("yyyy-dd-M--HH-mm-ss");
	}
	public static void unity_RefreshResources() {
	}
	
	public static float correctFloat_LowerOnly(float valIn, float minVal) {
		if(valIn <= minVal)  return minVal;							return valIn;
	}
	public static float correctFloat(float valIn, float minVal, float maxVal) {
		// Clamps into [minVal, maxVal]. minVal is tested first, so if minVal is greater than
		// maxVal, any value below minVal returns minVal.
		if(valIn < minVal)  return minVal;							if(valIn > maxVal) return maxVal;								return valIn;
	}
	public static int correctInt(int valIn, int minVal, int maxVal) {
		if(valIn < minVal)  return minVal;							if(valIn > maxVal) return maxVal;								return valIn;
	}
	public static long correctLong(long valIn, long minVal, long maxVal) {
		if(valIn < minVal)  return minVal;							if(valIn > maxVal) return maxVal;								return valIn;
	}
	public static float getFloatDecimalPointValueOnly(float valIn) {	//here so i don't need to use math/unity stuff in the overworldmap editor classes so we can keep the behaviours pure when no unity stuff is involved
		// Returns the value minus its whole part, so 2.75 gives 0.75 and -2.75 gives -0.75.
		return  valIn - (int)(valIn);
	}
	public static int getPositiveInt(int valIn) {
		// int.MinValue has no positive counterpart, so multiplying it by -1 wraps back to
		// int.MinValue in unchecked code.
		if(valIn >= 0)  return valIn;									return valIn*-1;
	}
	public static float getPositiveFloat(float valIn) {
		if(valIn >= 0)  return valIn;									return valIn*-1;
	}
	public static void ensureTwoAnglesAreWithinCircle_UpdateCurrent_Radians(ref float current, ref float target, float updateAmount) {
		// Wraps both angles into [0, 2π), then moves current one updateAmount step along the
		// shorter arc toward target. Example: current 0.2 and target 6.0 differ by 5.8, which is
		// more than π, so current steps down and may go below 0; the next call wraps it back near
		// 2π. The step is applied whole each call, with no snapping onto target.
		float circleSize = cUtil.PI2;

		while(current < 0) 				current += circleSize;
		while(current >= circleSize) 	current -= circleSize;
		while(target < 0) 				target += circleSize;
		while(target >= circleSize) 	target -= circleSize;

		if(current < target) {
			if((target - current) > cUtil.PI) {
				current -= updateAmount;
			}
			else {
				current += updateAmount;
			}
		}
		else {
			if((current - target) > cUtil.PI) {
				current += updateAmount;
			}
			else {
				current -= updateAmount;
			}
		}
	}

	/// <summary>
	/// Single-precision π. PI2 is a full turn in radians and is the wrap size for the angle
	/// helpers.
	/// </summary>
	public const float PI     = 3.1415927f;
	public const float PI_NEGATIVE     = -3.1415927f;
	public const float PI2    = 3.1415927f*2f;

	public static int calcSortingOrderFromMapPosition(float mapYIn) {//Unity Specific
		// Scales y by 10 and truncates, so 2.35 gives 23, and map positions 0.1 apart get
		// different orders.
		return (int)(mapYIn*10f);
	}
	public static int calcSortingOrderFromUnityPosition(float posYIn) {//Unity Specific
		// Negated so that objects lower in world space get higher orders and draw in front: y 1.2
		// gives -12 and y -1.2 gives 12.
		return (int)(-posYIn*10f);
	}
	public static void sprite_SetScaleToFillScreen(SpriteRenderer sr, bool keepAspectRatioIn, float extraMultIn = 1f, bool dontLetWSpillOver = false) {
		// Reads mUnityW and mUnityH, so setUnityCameraWH must have run first. Example: a 16x9
		// camera and an 8x8 sprite give a scale of (2, 1.125). When keeping aspect ratio,
		// dontLetWSpillOver takes the smaller 1.125 for both axes so the sprite fits inside.
		// Otherwise the larger 2 is used, so it covers the screen and crops the height.
		if(sr == null || sr.sprite == null) return;

		Vector2 scaleXY = Vector2.one;
		float spriteW = sr.sprite.bounds.size.x;
		float spriteH = sr.sprite.bounds.size.y;
		scaleXY.x = mUnityW / spriteW;
		scaleXY.y = mUnityH / spriteH;

		if(keepAspectRatioIn) {
			if(dontLetWSpillOver) {									//Both depend on how the unity resolutions and scaling works, you could always put some negative numbers in the scaling to produce a horizontal line.
				if(scaleXY.x > scaleXY.y) scaleXY.x = scaleXY.y;	//The return of floats instead of multiplications is due to the noted sloppy scaling work in unity.
				else scaleXY.y = scaleXY.x;
			}
			else {
				if(scaleXY.x < scaleXY.y) scaleXY.x = scaleXY.y;
				else scaleXY.y = scaleXY.x;
			}
			
			sr.transform.localScale = (scaleXY*extraMultIn);
		}
		else {
			sr.transform.localScale = (scaleXY*extraMultIn);
		}
	}

	public static string longToFormattedString(long lIn) { 
		// "n0" inserts the current culture's group separators and no decimals, so 1234567 gives
		// "1,234,567" in a comma-grouping culture.
		return string.Format("{0:n0}", lIn);
	}
	public static string intToFormattedString(int lIn) { 
		return string.Format("{0:n0}", lIn);
	}
	public static string intToFormattedString_AddPlusMinusInfront(int lIn) { 
		// Casting to long before Math.Abs keeps int.MinValue from overflowing. Zero gets "+", and
		// -1234 gives "-1,234" where the culture groups with commas.
		return (lIn < 0 ? "-" : "+") + string.Format("{0:n0}", Math.Abs((long)lIn));
	}
	public static float floatTo2DecPlace_ThenPercent(float fIn) { 
		// Truncates toward zero rather than rounding: 0.12345 becomes 1234, then 12.34.
		return (int)(fIn*10000)/100f;
	}
	public static int floatToPercentInt(float fIn) { 
		// Truncates, so 0.257 gives 25, not 26.
		return (int)(fIn*100);
	}
	public static string intToRomanNumberalString_UpTo10(int intIn) { 
		// Values outside 0 to 10 fall back to plain decimal digits, and 0 returns "0" since Roman
		// numerals have no zero.
		switch(intIn) {
		case 0: return "0";
		case 1: return "I";
		case 2: return "II";
		case 3: return "III";
		case 4: return "IV";
		case 5: return "V";
		case 6: return "VI";
		case 7: return "VII";
		case 8: return "VIII";
		case 9: return "IX";
		case 10: return "X";
		default: return intIn.ToString();
		}
	}
	public static void image_SetScaleToFillScreen(Image image, bool keepAspectRatioIn, float extraMultIn = 1f, bool dontLetWSpillOver = false) {
		if(image == null) return;
		if(image.sprite == null) return;

		// Compares how many times the screen fits the current sizeDelta on each axis, and the
		// larger ratio decides which axis matches the screen. Example: a 1920x1080 screen and a
		// 100x100 sizeDelta give 19.2 and 10.8, so the width branch sets 1920 by 1920, covering
		// the screen and cropping the height. Results are multiplied by
		// GUI_SCREENSIZESCALE/GUI_SUBSCALE and extraMultIn. localScale is reset so that only
		// sizeDelta carries the size.
		if(keepAspectRatioIn) {
			float imageW = cUtil.mScreenRect.getWInt()/image.rectTransform.sizeDelta.x;	//this should be relative in the sizedelta.x/y
			float imageH = cUtil.mScreenRect.getHInt()/image.rectTransform.sizeDelta.y;	//this should be relative in the sizedelta.x/y
			float imageAspect = image.rectTransform.sizeDelta.x/image.rectTransform.sizeDelta.y;

			if(imageW > imageH) {
				image.transform.localScale = Vector3.one;
				image.rectTransform.sizeDelta = ((new Vector2(cUtil.mScreenRect.getWInt(), cUtil.mScreenRect.getWInt()/imageAspect))
						* cGameSettings.GUI_SCREENSIZESCALE/cGameSettings.GUI_SUBSCALE)*extraMultIn;
			}
			else {
				image.transform.localScale = Vector3.one;
				image.rectTransform.sizeDelta = ((new Vector2(cUtil.mScreenRect.getHInt()*imageAspect, cUtil.mScreenRect.getHInt()))
						* cGameSettings.GUI_SCREENSIZESCALE/cGameSettings.GUI_SUBSCALE)*extraMultIn;
			}
		}
		else {
			// Without aspect ratio, the size is simply the screen size, so the image may stretch.
			image.transform.localScale = Vector3.one;
			image.rectTransform.sizeDelta = ((new Vector2(cUtil.mScreenRect.getWInt(), cUtil.mScreenRect.getHInt()))
					* cGameSettings.GUI_SCREENSIZESCALE/cGameSettings.GUI_SUBSCALE)*extraMultIn;
		}
	}

	public static void image_SetScaleToFillScreen_MainMenu_SetAsW(Image image, bool isTop, float extraMultIn = 1f) {
		if(image == null) return;
		if(image.sprite == null) return;
		
		// Stretches the width to the screen and keeps the current height. The bottom image (isTop
		// false) is mirrored vertically by a -1 y scale and placed at minus half the screen
		// height, and the top one at plus half, both in the same GUI scale as the size.
		image.transform.localScale = new Vector2(1, isTop ? 1 : -1);
		image.rectTransform.sizeDelta = (new Vector2(cUtil.mScreenRect.getWInt()*extraMultIn, image.rectTransform.sizeDelta.y)
				* cGameSettings.GUI_SCREENSIZESCALE/cGameSettings.GUI_SUBSCALE);
		
		image.rectTransform.localPosition = new Vector2(0, (isTop ? 1 : -1)*cUtil.mScreenRect.getHalfHInt()*cGameSettings.GUI_SCREENSIZESCALE/cGameSettings.GUI_SUBSCALE);
	}

	public static void image_SetScaleToFillScreen_MainMenu_SetAsH(Image image, bool isLeft, float extraMultIn = 1f) {
		if(image == null) return;
		if(image.sprite == null) return;
		
		// Height-axis twin of SetAsW: the height becomes the screen height times extraMultIn, the
		// width is kept, and the left image is mirrored horizontally.
		image.transform.localScale = new Vector2(isLeft ? -1 : 1, 1);
		image.rectTransform.sizeDelta = (new Vector2(image.rectTransform.sizeDelta.x, cUtil.mScreenRect.getHInt()*extraMultIn)
				* cGameSettings.GUI_SCREENSIZESCALE/cGameSettings.GUI_SUBSCALE);

		// The left image goes to -halfW and the right to +halfW. This matches the mirrored scale
		// above.
		image.rectTransform.localPosition = new Vector2((isLeft ? -1 : 1)*cUtil.mScreenRect.getHalfWInt()*cGameSettings.GUI_SCREENSIZESCALE/cGameSettings.GUI_SUBSCALE, 0);
	}
	#endregion

	#region Universal Timers
	public static bool isChangingMapOrStage() {
		// True only while the fade manager is in its fade-to-black state.
		return cFadeManager.mCurrentState == cFadeManager.STATE_FADE_TOBLACK;
	}
	
	public static void updateUniversalTimeLeft() {
		// Call once per frame, before anything reads the ActiveThisFrame flags. The flags are
		// cleared here first, so a second call in the same frame would clear ticks set by the
		// first.
		for(int i=0; i<mUniversalTimeLeft_TotalTimers; ++i) {
			mUniversalTimeLeft_ActiveThisFrame[i] = false;
			updateUniversalTimeLeft_Timer(i, 1f);
		}
	}
	
	private static void updateUniversalTimeLeft_Timer(int i, float multIn = 1f) {
		mUniversalTimeLeft[i] -= Time.deltaTime*multIn;
		// The while loop lets one long frame cover several intervals. Example: a 100ms slot with
		// 0.03 left and deltaTime 0.25 drops to -0.22, then three passes add 0.1 each to end at
		// 0.08; the toggle flips three times and the flag is set. The interval is added rather
		// than reset, so leftover time carries over and ticks do not drift.
		while(mUniversalTimeLeft[i] <= 0) {
			mUniversalTimeLeft_TOGGLE[i] = !mUniversalTimeLeft_TOGGLE[i];
			mUniversalTimeLeft_ActiveThisFrame[i] = true;

			switch(i) {
			case mUniversalTimeLeft_100ms:   mUniversalTimeLeft[i] += 0.1f;		break;
			case mUniversalTimeLeft_250ms:   {
				mUniversalTimeLeft[i] += 0.25f;			
				mUniversalTimeLeft_Counter_250ms += 0.25f;					if(mUniversalTimeLeft_Counter_250ms >= 1f) mUniversalTimeLeft_Counter_250ms = 0f;
			} break;
			case mUniversalTimeLeft_500ms:   mUniversalTimeLeft[i] += 0.5f;		break;
			case mUniversalTimeLeft_750ms:   mUniversalTimeLeft[i] += 0.75f;	break;
			case mUniversalTimeLeft_1000ms:  mUniversalTimeLeft[i] += 1;		break;
			case mUniversalTimeLeft_1500ms:  mUniversalTimeLeft[i] += 1.5f;		break;
			case mUniversalTimeLeft_5000ms:  mUniversalTimeLeft[i] += 5;		break;
			}
		}
	}
	
	public static void updateUniversalTimeLeft_FIXED_UPDATE() {
		// Fixed-step counterpart. Its flags are cleared on each call, so call it once per fixed
		// step and read the FIXED_UPDATE getters in that same step.
		for(int i=0; i<mUniversalTimeLeft_TotalTimers; ++i) {
			mUniversalTimeLeft_FIXED_UPDATE_ActiveThisFrame[i] = false;
			updateUniversalTimeLeft_Timer_FIXED_UPDATE(i, 1f);
		}
	}
	
	private static void updateUniversalTimeLeft_Timer_FIXED_UPDATE(int i, float multIn = 1f) {
		// Time.deltaTime read inside FixedUpdate returns Unity's fixed step length.
		mUniversalTimeLeft_FIXED_UPDATE[i] -= Time.deltaTime*multIn;
		while(mUniversalTimeLeft_FIXED_UPDATE[i] <= 0) {
			mUniversalTimeLeft_FIXED_UPDATE_TOGGLE[i] = !mUniversalTimeLeft_FIXED_UPDATE_TOGGLE[i];
			mUniversalTimeLeft_FIXED_UPDATE_ActiveThisFrame[i] = true;
			
			switch(i) {
			case mUniversalTimeLeft_100ms:   mUniversalTimeLeft_FIXED_UPDATE[i] += 0.1f;    			break;
			case mUniversalTimeLeft_250ms:   {
				mUniversalTimeLeft_FIXED_UPDATE[i] += 0.25f;			
				mUniversalTimeLeft_Counter_FIXED_UPDATE_250ms += 0.25f;					if(mUniversalTimeLeft_Counter_FIXED_UPDATE_250ms >= 1f) mUniversalTimeLeft_Counter_FIXED_UPDATE_250ms = 0f;
			} break;
			case mUniversalTimeLeft_500ms:   mUniversalTimeLeft_FIXED_UPDATE[i] += 0.5f;    			break;
			case mUniversalTimeLeft_750ms:   mUniversalTimeLeft_FIXED_UPDATE[i] += 0.75f;   			break;
			case mUniversalTimeLeft_1000ms:  mUniversalTimeLeft_FIXED_UPDATE[i] += 1;     			break;
			case mUniversalTimeLeft_1500ms:  mUniversalTimeLeft_FIXED_UPDATE[i] += 1.5f; 			break;
			case mUniversalTimeLeft_5000ms:  mUniversalTimeLeft_FIXED_UPDATE[i] += 5;     			break;
			}
		}
	}
	
	/// <summary>
	/// Each returns true only during the update in which that interval elapsed.
	/// </summary>
	public static bool isUniversalTimeActiveThisFrame_100ms() { return mUniversalTimeLeft_ActiveThisFrame[mUniversalTimeLeft_100ms]; }
	public static bool isUniversalTimeActiveThisFrame_250ms() { return mUniversalTimeLeft_ActiveThisFrame[mUniversalTimeLeft_250ms]; }
	public static bool isUniversalTimeActiveThisFrame_500ms() { return mUniversalTimeLeft_ActiveThisFrame[mUniversalTimeLeft_500ms]; }
	public static bool isUniversalTimeActiveThisFrame_750ms() { return mUniversalTimeLeft_ActiveThisFrame[mUniversalTimeLeft_750ms]; }
	public static bool isUniversalTimeActiveThisFrame_1000ms() { return mUniversalTimeLeft_ActiveThisFrame[mUniversalTimeLeft_1000ms]; }
	public static bool isUniversalTimeActiveThisFrame_1500ms() { return mUniversalTimeLeft_ActiveThisFrame[mUniversalTimeLeft_1500ms]; }
	public static bool isUniversalTimeActiveThisFrame_5000ms() { return mUniversalTimeLeft_ActiveThisFrame[mUniversalTimeLeft_5000ms]; }
	
	public static bool isUniversalTimeActiveThisFrame_FIXED_UPDATE_100ms() { return mUniversalTimeLeft_FIXED_UPDATE_ActiveThisFrame[mUniversalTimeLeft_100ms]; }
	public static bool isUniversalTimeActiveThisFrame_FIXED_UPDATE_250ms() { return mUniversalTimeLeft_FIXED_UPDATE_ActiveThisFrame[mUniversalTimeLeft_250ms]; }
	public static bool isUniversalTimeActiveThisFrame_FIXED_UPDATE_500ms() { return mUniversalTimeLeft_FIXED_UPDATE_ActiveThisFrame[mUniversalTimeLeft_500ms]; }
	public static bool isUniversalTimeActiveThisFrame_FIXED_UPDATE_750ms() { return mUniversalTimeLeft_FIXED_UPDATE_ActiveThisFrame[mUniversalTimeLeft_750ms]; }
	public static bool isUniversalTimeActiveThisFrame_FIXED_UPDATE_1000ms() { return mUniversalTimeLeft_FIXED_UPDATE_ActiveThisFrame[mUniversalTimeLeft_1000ms]; }
	public static bool isUniversalTimeActiveThisFrame_FIXED_UPDATE_1500ms() { return mUniversalTimeLeft_FIXED_UPDATE_ActiveThisFrame[mUniversalTimeLeft_1500ms]; }
	public static bool isUniversalTimeActiveThisFrame_FIXED_UPDATE_5000ms() { return mUniversalTimeLeft_FIXED_UPDATE_ActiveThisFrame[mUniversalTimeLeft_5000ms]; }


	/// <summary>
	/// Each toggle flips once per interval, so the 500ms toggle stays true for 0.5 s and then false
	/// for 0.5 s, which suits blinking.
	/// </summary>
	public static bool getUniversalTimeTOGGLE_100ms() { return mUniversalTimeLeft_TOGGLE[mUniversalTimeLeft_100ms]; }
	public static bool getUniversalTimeTOGGLE_250ms() { return mUniversalTimeLeft_TOGGLE[mUniversalTimeLeft_250ms]; }
	public static bool getUniversalTimeTOGGLE_500ms() { return mUniversalTimeLeft_TOGGLE[mUniversalTimeLeft_500ms]; }
	public static bool getUniversalTimeTOGGLE_750ms() { return mUniversalTimeLeft_TOGGLE[mUniversalTimeLeft_750ms]; }
	public static bool getUniversalTimeTOGGLE_1000ms() { return mUniversalTimeLeft_TOGGLE[mUniversalTimeLeft_1000ms]; }
	public static bool getUniversalTimeTOGGLE_1500ms() { return mUniversalTimeLeft_TOGGLE[mUniversalTimeLeft_1500ms]; }
	public static bool getUniversalTimeTOGGLE_5000ms() { return mUniversalTimeLeft_TOGGLE[mUniversalTimeLeft_5000ms]; }

	/// <summary>
	/// Same toggles, driven by the fixed-step timers.
	/// </summary>
	public static bool getUniversalTimeTOGGLE_FIXED_UPDATE_100ms() { return mUniversalTimeLeft_FIXED_UPDATE_TOGGLE[mUniversalTimeLeft_100ms]; }
	public static bool getUniversalTimeTOGGLE_FIXED_UPDATE_250ms() { return mUniversalTimeLeft_FIXED_UPDATE_TOGGLE[mUniversalTimeLeft_250ms]; }
	public static bool getUniversalTimeTOGGLE_FIXED_UPDATE_500ms() { return mUniversalTimeLeft_FIXED_UPDATE_TOGGLE[mUniversalTimeLeft_500ms]; }
	public static bool getUniversalTimeTOGGLE_FIXED_UPDATE_750ms() { return mUniversalTimeLeft_FIXED_UPDATE_TOGGLE[mUniversalTimeLeft_750ms]; }
	public static bool getUniversalTimeTOGGLE_FIXED_UPDATE_1000ms() { return mUniversalTimeLeft_FIXED_UPDATE_TOGGLE[mUniversalTimeLeft_1000ms]; }
	public static bool getUniversalTimeTOGGLE_FIXED_UPDATE_1500ms() { return mUniversalTimeLeft_FIXED_UPDATE_TOGGLE[mUniversalTimeLeft_1500ms]; }
	public static bool getUniversalTimeTOGGLE_FIXED_UPDATE_5000ms() { return mUniversalTimeLeft_FIXED_UPDATE_TOGGLE[mUniversalTimeLeft_5000ms]; }
	#endregion

	#region more platform specific stuff
	public static bool isNvidiaShield() {
		return false;
	}
	#endregion

	#region misc compare utils
	public static bool isInRange(float valueIn, float minIn, float maxIn) {
		// Half-open range: minIn counts as inside and maxIn does not. With 0 and 10, the value 10
		// returns false and 0 returns true.
		if(valueIn < minIn) 		return false;
		if(valueIn >= maxIn) 		return false;
		return true;
	}

	public static bool isInRange_Rect(Vector2 v, float wHalf, float hHalf) {		//should be used over both versions of isInRange really.
		// Tests an offset from a box centre, with edges counting as inside, so (5, 0) with wHalf 5
		// is in range.
		if(Mathf.Abs(v.x) > wHalf) 		return false;
		if(Mathf.Abs(v.y) > hHalf) 		return false;
		return true;
	}
	public static bool isInRange(Vector2 v, float radiusIn) {
		// Compares squared lengths to skip a square root. A point exactly on the radius counts as
		// inside.
		if(  (v.x*v.x) + (v.y*v.y)  > (radiusIn*radiusIn)) 		return false;
		return true;
	}
	#endregion

	#region random calls, all get done from here
	public static bool checkChance(float probabilityIn0to1) {
		// Unity's float Random.Range includes both ends, so a probability of 1 always returns
		// true.
		return randomFloat(0.0f, 1.0f) <= probabilityIn0to1;
	}
	public static float randomFloat1orMinus1() {
		// A Random.value of 0.5 or more gives -1, and anything below gives 1.
		return ((UnityEngine.Random.value >= 0.5f) ? -1 : 1);
	}
	public static float randomFloat0or1() {
		return ((UnityEngine.Random.value >= 0.5f) ? 0 : 1);
	}
	public static bool randomBool() {
		return (UnityEngine.Random.value >= 0.5f);
	}
	public static Color randomColor_Slow() {
		return new Color(randomFloat(0, 1), randomFloat(0, 1), randomFloat(0, 1));
	}
	public static float randomMult() {
		return (UnityEngine.Random.value);
	}
	public static float randomFloat(float min, float maxInclusive) {
		// Unity's float Range includes maxInclusive.
		return UnityEngine.Random.Range(min, maxInclusive);
	}
	public static float randomFloat_CheckMinNotBelow0(float min, float maxInclusive) {
		// Only min is raised to 0; maxInclusive is passed as given.
		if(min < 0)					min = 0;

		return UnityEngine.Random.Range(min, maxInclusive);
	}
	public static int randomInt(int min, int maxExclusive) {
		// For example, randomInt(0, 3) returns 0, 1 or 2.
		return UnityEngine.Random.Range(min, maxExclusive);   // unity range is exclusive 
	}
	public static int randomInt(int maxExclusive) {
		return UnityEngine.Random.Range(0, maxExclusive);   // unity range is exclusive 
	}
	public static int randomInt_CheckMax_Use0If1(int maxExclusive) {
		// Returns 0 whenever maxExclusive is 1 or less, instead of drawing from an empty or
		// inverted range.
		if(maxExclusive <= 1) 	return 0;
		return UnityEngine.Random.Range(0, maxExclusive); 		// unity range is exclusive 
	}
	public static int randomInt_CheckMax_Use0If1(int min, int maxExclusive) {
		// Also returns 0 for a maxExclusive of 1 or less, regardless of min.
		if(maxExclusive <= 1) 	return 0;
		return UnityEngine.Random.Range(min, maxExclusive);		// unity range is exclusive 
	}

	public static float randomAngle_Degrees() {
		return UnityEngine.Random.Range(0f, 360f);		// unity range is inclusive
	}
	public static float randomAngle_Radians() {
		return UnityEngine.Random.Range(0, cUtil.PI2);		// unity range is inclusive
	}
	public static float getRandomPercentOfVal(float valIn, float percentRangeIn = 0.2f) {
		// The result keeps the sign of valIn, with magnitude up to valIn times percentRangeIn: 50
		// gives 0 to 10, and -50 gives -10 to 0.
		if(valIn < 0) 	return -(randomFloat(0, -valIn*percentRangeIn));
		return randomFloat(0, valIn*percentRangeIn);
	}
	
	public static float adjustRandomPlusMinusPercent(float valIn, float halfPercentRangeIn = 0.15f) {
		// Scales valIn by a random factor around 1, so 100 with 0.15 gives 85 to 115.
		return valIn*(randomFloat((1f-halfPercentRangeIn), (1f+halfPercentRangeIn)));
	}
	public static bool randomChance(float probabilityIn) { // between 0.0 and 1.0 should be passed
		return UnityEngine.Random.Range(0.0f, 1.0f) <= probabilityIn;
	}


	#endregion

	#region misc string utils
	public static string stringToLowerCase(string sIn) {
		return sIn.ToLower();
	}
	public static string intToFormattedString_AddZerosInfront(int valIn, int stringLenIn) {
		// Pads with zeros to stringLenIn characters by finding the first power of ten above valIn.
		// Example: for valIn 42 and length 5, 42 is not below 10, so checker becomes 100; 42 is
		// below it at i 1, so three zeros are added for "00042". A value that already has that
		// many digits or more, like 123456 at length 5, is returned unchanged.
		int checker = 10;
		string ret = "";

		for(int i=0; i<stringLenIn-1; ++i ){
			if(valIn < checker) {
				for(int j=i; j<stringLenIn-1; ++j) {
					ret += "0";
				}

				return ret + valIn.ToString();
			}

			checker *= 10;
		}

		return valIn.ToString();
	}
	#endregion

	#region misc platform specific
	public static void goToWebsite(string websiteIn, bool autoCheckHttpAndAdd = true) {
		if(autoCheckHttpAndAdd)
		if(!websiteIn.StartsWith("http://", true, null) && !websiteIn.StartsWith("https://", true, null))
		{
			websiteIn = "http://" + websiteIn;
		}

		if(isConsole() == false) { 
			Application.OpenURL(websiteIn);
		}
	}
	#endregion

	#region screen utils
	/// <summary>
	/// Pixel sizes come from the cached mScreenRect, not live Screen values, so they change only
	/// after init or init_SetScreenRectAgain.
	/// </summary>
	public static int screen_GetW() {								return (int)mScreenRect.mRect.width;}
	public static int screen_GetH() {								return (int)mScreenRect.mRect.height;}
	public static int screen_GetHalfW() {							return mScreenRect.getHalfWInt();}
	public static int screen_GetHalfH() {							return mScreenRect.getHalfHInt();}
	
	/// <summary>
	/// Scaled from the safe area cached by init. An extraSafeZoneMultIn below 1 shrinks it, so a
	/// height of 1000 with 0.9 gives 900.
	/// </summary>
	public static int screen_GetH_SafeArea(float extraSafeZoneMultIn = 1) {			return (int)(mScreenRect_SafeArea.height*extraSafeZoneMultIn);}
	public static int screen_GetHalfW_SafeArea(float extraSafeZoneMultIn = 1) {		return (int)(mScreenRect_SafeArea.width*0.5f*extraSafeZoneMultIn);}
	public static int screen_GetHalfH_SafeArea(float extraSafeZoneMultIn = 1) {		return (int)(mScreenRect_SafeArea.height*0.5f*extraSafeZoneMultIn);}
	
	public static bool worldToScreenPosition(ref Vector3 positionIn, ref int xIn, ref int yIn) { 	// used on sprito / non ugui items to get thier x/y positions on screen
		// Converts to screen pixels with y measured down from the top: with a screen height of
		// 1080 and a camera y of 1000, the result y is 80. Needs cCamera.mCameraComponent to be
		// set, and always returns true.
		Vector3 point = cCamera.mCameraComponent.WorldToScreenPoint(positionIn);
		xIn = (int)point.x;
		yIn = screen_GetH() - (int)point.y;
		return true;
	}
	public static Vector2 worldToScreenPosition(Vector3 positionIn) { 	
		// Keeps Unity's bottom-left origin and drops z, unlike the ref overloads, which flip y.
		return cCamera.mCameraComponent.WorldToScreenPoint(positionIn);
	}

	
	public static bool worldToScreenPosition(Vector3 positionIn, ref int xIn, ref int yIn) { 	// used on sprito / non ugui items to get thier x/y positions on screen
		Vector3 point = cCamera.mCameraComponent.WorldToScreenPoint(positionIn);
		xIn = (int)point.x;
		yIn = screen_GetH() - (int)point.y;
		return true;
	}
	
	/// <summary>
	/// Divides out the same GUI_SCREENSIZESCALE/GUI_SUBSCALE factor the image helpers multiply in,
	/// turning GUI units back into screen units.
	/// </summary>
	public static float windowOrButtonPositionToScreen(float valIn) { return valIn*cGameSettings.GUI_SUBSCALE/cGameSettings.GUI_SCREENSIZESCALE; }
	#endregion
	
	#region status test normal animation effects	(usually scale), from sine-wave slow, to really fast to tell what objects are normal etc.
	public static void universalAnimation_Init() {
		// Points all three changers at 1, so universalAnimation_Update starts them rising.
		mUniversalAnimationPercChanger_010_Slow.setTarget( 1 );
		mUniversalAnimationPercChanger_010_Med.setTarget( 1 );
		mUniversalAnimationPercChanger_010_Fast.setTarget( 1 );
	}
	
	public static void universalAnimation_Update() {
		//010
		if( mUniversalAnimationPercChanger_010_Slow.updateLinear( Time.deltaTime ) == false ) {
			if(mUniversalAnimationPercChanger_010_Slow.mTarget == 1)			mUniversalAnimationPercChanger_010_Slow.setTarget( 0 );
			else																mUniversalAnimationPercChanger_010_Slow.setTarget( 1 );
		}
		if( mUniversalAnimationPercChanger_010_Med.updateLinear( Time.deltaTime ) == false ) {
			if(mUniversalAnimationPercChanger_010_Med.mTarget == 1)				mUniversalAnimationPercChanger_010_Med.setTarget( 0 );
			else																mUniversalAnimationPercChanger_010_Med.setTarget( 1 );
		}
		if( mUniversalAnimationPercChanger_010_Fast.updateLinear( Time.deltaTime ) == false ) {
			if(mUniversalAnimationPercChanger_010_Fast.mTarget == 1)			mUniversalAnimationPercChanger_010_Fast.setTarget( 0 );
			else																mUniversalAnimationPercChanger_010_Fast.setTarget( 1 );
		}
		  
		// Frame time times 4 gives a full 0-to-1 cycle every 0.25 s: 0.9 plus 4 × 0.05 (deltaTime
		// 0.05) makes 1.1, which wraps to 0.1. The while handles frames long enough to pass
		// through several cycles.
		mUniversalAnimationMult_250ms += Time.deltaTime*4f;			while(mUniversalAnimationMult_250ms >= 1) mUniversalAnimationMult_250ms--;
		mUniversalAnimationMult_1000ms += Time.deltaTime*1f;		while(mUniversalAnimationMult_1000ms >= 1) mUniversalAnimationMult_1000ms--;
	}
	#endregion

	#region vectors
	/// <summary>
	/// All these distance helpers work in the x/y plane; the Vector3 overloads ignore z.
	/// </summary>
	public static float distanceBetweenTwoPoints(float p1x, float p1y, float p2x, float p2y)					{	return Mathf.Sqrt((p1x-p2x)*(p1x-p2x)  +  (p1y-p2y)*(p1y-p2y));}
	/// <summary>
	/// Squared distance, for comparing against a squared threshold without a square root.
	/// </summary>
	public static float distanceBetweenTwoPoints_NOSQUAREROOT(float p1x, float p1y, float p2x, float p2y) 		{	return (p1x-p2x)*(p1x-p2x)  +  (p1y-p2y)*(p1y-p2y);}
	public static float distanceBetweenTwoPoints_NOSQUAREROOT(Vector3 v1, Vector3 v2) 							{	return (v1.x-v2.x)*(v1.x-v2.x)  +  (v1.y-v2.y)*(v1.y-v2.y);}
	public static bool checkDistanceBetweenTwoPoints_NOSQUAREROOT(Vector3 v1, Vector3 v2, float distance_NOTSQUAREDYET) 
																												{	return (v1.x-v2.x)*(v1.x-v2.x)  +  (v1.y-v2.y)*(v1.y-v2.y) <= (distance_NOTSQUAREDYET)*(distance_NOTSQUAREDYET);   }
	
	public static bool checkDistanceBetweenTwoPoints(float v1, float v2, float distance)						{	return (Mathf.Abs(v1 - v2) <= distance);}	//from 0, v1 = 3, v2 = -3, distance = 2 then this returns false because distance 6 is greater than range 2
	public static float distanceBetweenTwoPoints_NOSQUAREROOT_ADDWEIGHT(Vector3 v1, Vector3 v2, float xWeight, float yWeight) 
																												{
		// Scales each axis's squared gap, so a yWeight of 4 makes a vertical gap count as if it
		// were twice as long.
		return (v1.x-v2.x)*(v1.x-v2.x)*xWeight  +  (v1.y-v2.y)*(v1.y-v2.y)*yWeight;
	}
	
	public static float angleBetweenTwoPoints(Vector2 p1, Vector2 p2) {//Unity Specific
		// Degrees from the +x axis to the direction from p1 toward p2, in (-180, 180]. (0,0) to
		// (0,1) gives 90, and (0,0) to (-1,0) gives 180.
		return Mathf.Atan2(p2.y - p1.y, p2.x - p1.x) * 180.0f / Mathf.PI;
	}
	public static float angleFromVector2_Radians(Vector2 p_vector2, float offset = PI_NEGATIVE) {// source optimisation: http://forum.unity3d.com/threads/angle-of-vector2-solved.24316/
		// For negative x, 2π is added to Atan2's result before the offset. With the default offset
		// of -π, (1,0) gives -π, (0,1) gives -π/2 and (-1,0) gives 2π.
		if(p_vector2.x < 0) return (cUtil.PI2) - (Mathf.Atan2(p_vector2.y, p_vector2.x) * -1) + offset; //simplify it
		return (Mathf.Atan2(p_vector2.y, p_vector2.x) + offset);

	}
	#endregion

	#region resources load stuff		(before it was inside some object definition files cSpesh, cLevelObjects we they are cool so they can stay
	public static GameObject gameObject_InstantiateFromPrefab(GameObject prefabIn) {//like functional programming
		return UnityEngine.Object.Instantiate(prefabIn);
	} 	
	public static GameObject gameObject_InstantiateFromPrefab(string prefabTitleIn) {//like functional programming
		// Loads by path under a Resources folder and instantiates the result. The cast to
		// GameObject needs the asset at that path to be one.
		return (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(prefabTitleIn));
	}
	public static GameObject gameObject_LoadPrefabFromPrefabFolder(string prefabTitleIn) {//in case you want to save it
		// Returns the prefab asset itself without instantiating it, so it can be stored and
		// instantiated later.
		return (GameObject)UnityEngine.Resources.Load(prefabTitleIn);
	}
	public static Sprite gameObject_LoadSpriteFromResourcesFolder(string pathIn) {//in case you want to save it
		return Resources.Load<Sprite>(pathIn);
	}
	public static SpriteAtlas spriteAtlas_LoadPrefabFromPrefabFolder(string prefabTitleIn) {//in case you want to save it
		return Resources.Load<SpriteAtlas>(prefabTitleIn);
	}
	public static GameObject gameObject_FindFromTag_SINGLE(string tagIn) {
		// Returns the first match, or null when no object carries the tag. Which object comes
		// first is up to Unity's search order.
		GameObject[] ret = GameObject.FindGameObjectsWithTag(tagIn);
		if(ret.Length == 0) return null;
		return ret[0];
	}
	public static GameObject[] gameObject_FindFromTag_ARRAY(string tagIn) {
		return GameObject.FindGameObjectsWithTag(tagIn);
	}
	public static Texture texture_LoadFromResources(string pathIn) {//in case you want to save it
		return (Texture)Resources.Load(pathIn);
	}
	public static Sprite texture_ToSprite(Texture2D tex) {//in case you want to save it
		// The sprite covers the whole texture, with its pivot at the centre.
		return Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
	}	
	public static Sprite sprite_LoadFromResources(string pathIn) {//in case you want to save it
		return Resources.Load<Sprite>(pathIn);
	}
	
	public static AudioClip audioClip_LoadFromResources(string pathIn) {//in case you want to save it
		return (AudioClip)Resources.Load(pathIn);
	}

	public static void scene_Load(string stringIn) {
		// Scene names are resolved under a Scenes/ path prefix, so pass just the scene name.
		SceneManager.LoadScene("Scenes/" + stringIn);
	}
	#endregion

	#region spine

	// THIS SLOT could be RESOLVED once and then used with extreme performance
	// FindSlot means FIND BY STRING! Very SLOW!
	public static Slot spine_GetSlot( cSpineHelper spineHelperIn, ref string slotName ) {
		// Prefers the world-space SkeletonAnimation when a helper has both. Returns null when
		// neither is set or when FindSlot does not find the name.
		if(spineHelperIn == null)							return null;
		
		if(spineHelperIn.mSkeleton_Animation != null) 					return spineHelperIn.mSkeleton_Animation.skeleton.FindSlot(slotName);
		if(spineHelperIn.mSkeleton_Graphic != null) 					return spineHelperIn.mSkeleton_Graphic.Skeleton.FindSlot(slotName);
		
		return null;
	}
	
	// FindSlot means FIND BY STRING! Very SLOW!
	public static void spine_CopyAttachment(Skeleton skeletonFrom, Skeleton skeletonTo, string slotNameIn, cColor colIn = null) {
		if(skeletonFrom == null || skeletonTo == null) return;
		
		Slot slotFrom = skeletonFrom.FindSlot(slotNameIn);		Slot slotTo = skeletonTo.FindSlot(slotNameIn);
		if(slotFrom != null && slotTo != null) {
			// Looks the attachment up by name in the target skeleton, so the target needs an
			// attachment of that name for the slot; otherwise the slot ends up with none. The slot
			// colour is copied as well.
			slotTo.Attachment = slotFrom.Attachment == null ? null : skeletonTo.GetAttachment(slotTo.Data.Index, slotFrom.Attachment.Name);
			slotTo.SetColor(slotFrom.GetColor());
		}
	}
	
	public static bool spine_ChangeAttachment(Skeleton skeletonIn, cSpineHelper_ManualSkin_EfficientSlot slotEfficient, ref string newAttachmentNameIn, cColor colIn = null) {
		if(skeletonIn == null)  return false;
		
		// Indexes Slots.Items directly, using the index from slotEfficient, instead of searching
		// by name. Returns true only if the new name resolved to an attachment. The colour is
		// always set, to white when colIn is null.
		Slot slot = skeletonIn.Slots.Items[slotEfficient.resolveSlotIndex(skeletonIn)];
		if(slot != null) {
			slot.Attachment = skeletonIn.GetAttachment(slot.Data.Index, newAttachmentNameIn);
			slot.SetColor(colIn == null ? Color.white : colIn.mColor);
			return slot.Attachment != null;
		}
		return false;
	}
	
	public static bool spine_ChangeAttachment_UI(SkeletonGraphic skeletonGraphicIn, cSpineHelper_ManualSkin_EfficientSlot slotEfficient, ref string newAttachmentNameIn, cColor colIn = null) {
		if( skeletonGraphicIn == null) 		return false;
		
		// UI (SkeletonGraphic) twin of the indexed overload above, resolving the index through
		// resolveSlotIndex_UI.
		Slot slot = skeletonGraphicIn.Skeleton.Slots.Items[slotEfficient.resolveSlotIndex_UI(skeletonGraphicIn)];
		if(slot != null) {
			slot.Attachment = skeletonGraphicIn.Skeleton.GetAttachment(slot.Data.Index, newAttachmentNameIn);
			slot.SetColor(colIn == null ? Color.white : colIn.mColor);
			return slot.Attachment != null;
		}
		return false;
	}
	
	// FindSlot means FIND BY STRING! Very SLOW!
	public static bool spine_ChangeAttachment(cSpineHelper spineHelperIn, string slotNameIn, string newAttachmentNameIn, cColor colIn = null, bool setColorIfNull = true) { return spine_ChangeAttachment(spineHelperIn, slotNameIn, ref newAttachmentNameIn, colIn, setColorIfNull); }
	public static bool spine_ChangeAttachment(cSpineHelper spineHelperIn, string slotNameIn, ref string newAttachmentNameIn, cColor colIn = null, bool setColorIfNull = true) { // sucks a bit that this has to look up every frame
		if(spineHelperIn == null)							return false;
		// Checks the UI SkeletonGraphic before the SkeletonAnimation, the reverse of
		// spine_GetSlot's order.
		if(spineHelperIn.mSkeleton_Graphic != null)			return spine_ChangeAttachment_UI(spineHelperIn.mSkeleton_Graphic, slotNameIn, ref newAttachmentNameIn, colIn, setColorIfNull);
		if(spineHelperIn.mSkeleton_Animation != null)		return spine_ChangeAttachment(spineHelperIn.mSkeleton_Animation, slotNameIn, ref newAttachmentNameIn, colIn, setColorIfNull);
		return false;
	}

	// FindSlot means FIND BY STRING! Very SLOW!
	public static bool spine_ChangeAttachment(SkeletonAnimation skeletonAnimationIn, string slotNameIn, ref string newAttachmentNameIn, cColor colIn = null, bool setColorIfNull = true) {
		if(skeletonAnimationIn == null)  return false;

		Slot slot = skeletonAnimationIn.skeleton.FindSlot(slotNameIn);
		if(slot != null) {
			slot.Attachment = skeletonAnimationIn.skeleton.GetAttachment(slot.Data.Index, newAttachmentNameIn);
			// With setColorIfNull false and colIn null, the colour is left as it was. Otherwise it
			// becomes colIn, or white when colIn is null. Returns false when the slot is missing
			// or the name does not resolve to an attachment.
			if(setColorIfNull || colIn != null) slot.SetColor(colIn == null ? Color.white : colIn.mColor);
			return slot.Attachment != null;
		}
		return false;
	}

	public static bool spine_ChangeAttachment_UI(SkeletonGraphic skeletonGraphicIn, string slotNameIn, ref string newAttachmentNameIn, cColor colIn = null, bool setColorIfNull = true) {
		if(skeletonGraphicIn == null)  return false;

		Slot slot = skeletonGraphicIn.Skeleton.FindSlot(slotNameIn);
		if(slot != null) {
			slot.Attachment = skeletonGraphicIn.Skeleton.GetAttachment(slot.Data.Index, newAttachmentNameIn);
			if(setColorIfNull || colIn != null) slot.SetColor(colIn == null ? Color.white : colIn.mColor);
			return slot.Attachment != null;
		}
		return false;
	}
	
	// FindSlot means FIND BY STRING! Very SLOW!
	public static bool spine_ChangeAttachment_ColorOnly(cSpineHelper spineHelperIn, string slotNameIn, cColor colIn = null, bool setColorIfNull = true) {	// sucks a bit that this has to look up every frame
		// Changes only the colour, never the attachment. The return value reports whether the slot
		// currently shows an attachment.
		if(spineHelperIn == null)							return false;
		if(spineHelperIn.mSkeleton_Graphic != null)			return spine_ChangeAttachment_UI_ColorOnly(spineHelperIn.mSkeleton_Graphic, slotNameIn, colIn, setColorIfNull);
		if(spineHelperIn.mSkeleton_Animation != null)		return spine_ChangeAttachment_ColorOnly(spineHelperIn.mSkeleton_Animation, slotNameIn, colIn, setColorIfNull);
		return false;
	}
	public static bool spine_ChangeAttachment_ColorOnly(SkeletonAnimation skeletonAnimationIn, string slotNameIn, cColor colIn = null, bool setColorIfNull = true) {
		if(skeletonAnimationIn == null)  return false;

		Slot slot = skeletonAnimationIn.skeleton.FindSlot(slotNameIn);
		if(slot != null) {
			if(setColorIfNull || colIn != null) slot.SetColor(colIn == null ? Color.white : colIn.mColor);
			return slot.Attachment != null;
		}
		return false;
	}
	
	public static bool spine_ChangeAttachment_UI_ColorOnly(SkeletonGraphic skeletonGraphicIn, string slotNameIn, cColor colIn = null, bool setColorIfNull = true) {
		if(skeletonGraphicIn == null)  return false;

		Slot slot = skeletonGraphicIn.Skeleton.FindSlot(slotNameIn);
		if(slot != null) {
			if(setColorIfNull || colIn != null) slot.SetColor(colIn == null ? Color.white : colIn.mColor);
			return slot.Attachment != null;
		}
		return false;
	}

	public static bool spine_ChangeAttachment_ColorOnly(Skeleton skeletonIn, cSpineHelper_ManualSkin_EfficientSlot slotEfficient, cColor colIn = null) {
		if(skeletonIn == null)  return false;
		
		// Indexed colour-only change: it always sets the colour, to white when colIn is null, and
		// reports whether the slot has an attachment.
		Slot slot = skeletonIn.Slots.Items[slotEfficient.resolveSlotIndex(skeletonIn)];
		if(slot != null) {
			slot.SetColor(colIn == null ? Color.white : colIn.mColor);
			return slot.Attachment != null;
		}
		return false;
	}
	
	public static bool spine_ChangeAttachment_ColorOnly_UI(SkeletonGraphic skeletonGraphic, cSpineHelper_ManualSkin_EfficientSlot slotEfficient, cColor colIn = null) {
		if(skeletonGraphic == null)		return false;
		
		Slot slot = skeletonGraphic.Skeleton.Slots.Items[slotEfficient.resolveSlotIndex_UI(skeletonGraphic)];
		if(slot != null) {
			slot.SetColor(colIn == null ? Color.white : colIn.mColor);
			return slot.Attachment != null;
		}
		return false;
	}
	#endregion
}
