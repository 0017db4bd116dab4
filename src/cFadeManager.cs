/*
 * Drives a full-screen black Image used for scene transitions and for dimming the screen behind
 * critical GUI windows. Awake registers the instance, init must run next to fetch the Image and
 * size it to the screen, and updateManual is then called each frame to advance two cPercChanger
 * values and combine them into the image's alpha. The request_ methods set the state and target
 * that updateManual acts on, and the cAction callbacks they store are run through cActionManager
 * when a fade ends.
 */
using UnityEngine;
using UnityEngine.UI;


										
public class cFadeManager : MonoBehaviour
{
	public const int STATE_NOTFADING_BUTPOTENTIALLYACTIVEFORGUI = 0;
	public const int STATE_FADE_TOBLACK = 1;
	public const int STATE_FADE_FROMBLACK = 2;
	public const int STATE_CHANGINGSCENE = 3;
	public const int STATE_FORCEDBLACK_WAITINGFORFURTHERINSTRUCTION = 4;
	/// <summary>
	/// Holds one of the STATE_ constants above; the early returns and fade-completion logic in
	/// updateManual branch on it.
	/// </summary>
	public static int mCurrentState = 0;
	public static bool mIsActive = false;
	public static cFadeManager mInstance = null;
	public static Image mImage = null;
	public static cPercChanger mPercChanger = new cPercChanger(0, cGameSettings.GUI_FADEMANAGER_BASESPEED);
	public static cPercChanger mPercChanger_CriticalWindow = new cPercChanger(0, cGameSettings.GUI_FADEMANAGER_CRITICALWINDOW_SPEED);
	public static Color mWorkingColor = new Color(0, 0, 0, 1f);
	public static bool mDONOTAUTOFADEFROMBLACK = false;
	public static cAction mAction_OnFadedToBlackComplete = null;
	public static cAction mAction_OnFadedFromBlackComplete = null;
	public void Awake()
	{
		cFadeManager.mInstance = this;
	}
	public static void init()
	{
		cFadeManager.mImage = cFadeManager.mInstance.GetComponent<Image>();
		cFadeManager.mImage.enabled = true;
		cFadeManager.mImage.color = cFadeManager.mWorkingColor;
		// Centres the image on screen and scales it so its rect covers the screen width and
		// height, times the GUI scaling settings.
		cFadeManager.mInstance.transform.position = new Vector2(cUtil.screen_GetHalfW(), cUtil.screen_GetHalfH());
		Vector2 scale = new Vector2(cFadeManager.mImage.rectTransform.rect.width, cFadeManager.mImage.rectTransform.rect.height);
		scale.x = cUtil.screen_GetW() / scale.x;
		scale.y = cUtil.screen_GetH() / scale.y;
		cFadeManager.mInstance.transform.localScale = scale * cGameSettings.GUI_SCREENSIZESCALE * 1.08f / cGameSettings.GUI_SUBSCALE;
		cFadeManager.mCurrentState = STATE_FADE_FROMBLACK;
		// Starts fully black with a target of zero, so the first frames after init fade the scene
		// in.
		cFadeManager.mPercChanger.setCurrentAndTarget(1, 0);
		cFadeManager.mIsActive = true;
	}
	public static void resetFromSceneChange()
	{
		cFadeManager.mIsActive = true;
		cFadeManager.mCurrentState = STATE_CHANGINGSCENE;
		// Only the critical-window dim is zeroed; the main fade value is left as it was.
		cFadeManager.mPercChanger_CriticalWindow.setCurrentAndTarget_AsSame(0);
	}
	public static bool isCurrentlyFadingFromBlack_AndKindaVeryDarkStill()
	{
		return cFadeManager.mCurrentState == STATE_FADE_FROMBLACK && cFadeManager.mPercChanger.mCurrent >= 0.8f;
	}
	public static bool isVeryDark()
	{
		return cFadeManager.mIsActive && cFadeManager.mPercChanger.mCurrent >= 0.8f;
	}
	public static bool isCurrentlyFadingToBlack()
	{
		return cFadeManager.mCurrentState == STATE_FADE_TOBLACK;
	}
	public static void request_FadeToBlack(float speedMultIn, cAction action_OnFadeToBlackComplete = null, cAction action_OnFadeFromBlackComplete = null, bool DONOTAUTOFADEFROMBLACKIn = false)
	{
		cFadeManager.mIsActive = true;
		cFadeManager.mAction_OnFadedToBlackComplete = action_OnFadeToBlackComplete;
		cFadeManager.mAction_OnFadedFromBlackComplete = action_OnFadeFromBlackComplete;
		// The multiplier scales the base speed, so 2 makes the fade twice as fast; the from-black
		// callback is kept for the automatic fade back out.
		cFadeManager.mPercChanger.mSpeed = cGameSettings.GUI_FADEMANAGER_BASESPEED * speedMultIn;
		cFadeManager.mDONOTAUTOFADEFROMBLACK = DONOTAUTOFADEFROMBLACKIn;
		cFadeManager.mCurrentState = STATE_FADE_TOBLACK;
		cFadeManager.mPercChanger.setTarget(1);
	}
	public static void request_FadeFromBlack_AsssumedAlreadyBlack(float speedMultIn = 1f, cAction action_OnFadeFromBlackComplete = null, bool setCurrentToBlack = true)
	{
		cFadeManager.mIsActive = true;
		cFadeManager.mAction_OnFadedToBlackComplete = null;
		cFadeManager.mAction_OnFadedFromBlackComplete = action_OnFadeFromBlackComplete;
		cFadeManager.mPercChanger.mSpeed = cGameSettings.GUI_FADEMANAGER_BASESPEED * speedMultIn;
		cFadeManager.mCurrentState = STATE_FADE_FROMBLACK;
		// Passing false starts the fade from the current darkness instead of snapping to full
		// black first.
		if (setCurrentToBlack)
		{
			cFadeManager.mPercChanger.setCurrent(1);
		}
		cFadeManager.mPercChanger.setTarget(0);
	}
	public static void request_ForcedBlack_WaitingForFurtherInstruction()
	{
		cFadeManager.mCurrentState = STATE_FORCEDBLACK_WAITINGFORFURTHERINSTRUCTION;
		cFadeManager.mPercChanger.setCurrentAndTarget_AsSame(1);
		cFadeManager.mIsActive = true;
		cFadeManager.mWorkingColor.a = 1;
		// Writes to mImage directly, so init must already have run.
		cFadeManager.mImage.color = cFadeManager.mWorkingColor;
		cFadeManager.mImage.gameObject.SetActive(true);
	}
	public static void notify_CriticalWindow_Open()
	{	
		cFadeManager.mPercChanger_CriticalWindow.setTarget(cGameSettings.GUI_FADEMANAGER_CRITICALWINDOW_ALPHA);
		cFadeManager.mIsActive = true;
	}
	public static void updateManual()
	{
		if (!cFadeManager.mIsActive)
		{
			return;
		}
		// Forced black and scene changes keep the image shown and skip all fading until another
		// request changes the state.
		if (cFadeManager.mCurrentState == STATE_FORCEDBLACK_WAITINGFORFURTHERINSTRUCTION)
		{
			cFadeManager.mWorkingColor.a = 1;
			cFadeManager.mImage.color = cFadeManager.mWorkingColor;
			cFadeManager.mImage.gameObject.SetActive(true);
			return;
		}
		else if (cFadeManager.mCurrentState == STATE_CHANGINGSCENE)
		{
			cFadeManager.mWorkingColor.a = 1;
			cFadeManager.mImage.gameObject.SetActive(true);
			return;
		}
		// Fading only advances while there is no app state or the current one is ready, so a
		// loading state holds the image as it is.
		if (cCore.mAppState_Current == null || cCore.mAppState_Current.m_IsReady == true)
		{
			if (!cFadeManager.mPercChanger_CriticalWindow.updateLinear(Time.deltaTime))
			{
				// Once the dim has stopped changing while still above zero and no critical windows
				// remain open, it is sent back toward zero.
				if (cFadeManager.mPercChanger_CriticalWindow.mCurrent > 0 && cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen == false)
				{
					cFadeManager.mPercChanger_CriticalWindow.setTarget(0);
				}
			}
			cFadeManager.mWorkingColor.a = cFadeManager.mPercChanger_CriticalWindow.mCurrent;
			if (!cFadeManager.mPercChanger.updateLinear(Time.deltaTime))
			{
				if (cFadeManager.mCurrentState == STATE_FADE_FROMBLACK)
				{
					// The state is changed before the callback runs, so a new request made inside
					// the callback is not overwritten.
					cFadeManager.mCurrentState = STATE_NOTFADING_BUTPOTENTIALLYACTIVEFORGUI;
					cActionManager.processAction(cFadeManager.mAction_OnFadedFromBlackComplete);
				}
				else if (cFadeManager.mCurrentState == STATE_FADE_TOBLACK)
				{
					// Without the hold flag, reaching black turns straight into a fade back out,
					// and the stored from-black callback runs when that one ends.
					if (cFadeManager.mDONOTAUTOFADEFROMBLACK == true)
					{
						cFadeManager.mCurrentState = STATE_NOTFADING_BUTPOTENTIALLYACTIVEFORGUI;
					}
					else
					{
						cFadeManager.mCurrentState = STATE_FADE_FROMBLACK;
						cFadeManager.mPercChanger.setTarget(0);
					}
					cActionManager.processAction(cFadeManager.mAction_OnFadedToBlackComplete);
				}
			}
			// The dim and the fade add together and are clamped, so a dim of 0.5 with a fade at
			// 0.7 gives alpha 1; at zero the image object is deactivated.
			cFadeManager.mWorkingColor.a = Mathf.Clamp(cFadeManager.mWorkingColor.a + cFadeManager.mPercChanger.mCurrent, 0, 1);
			if (cFadeManager.mWorkingColor.a > 0)
			{
                cFadeManager.mImage.color = cFadeManager.mWorkingColor;
				cFadeManager.mImage.gameObject.SetActive(true);
            }
			else
			{
                cFadeManager.mImage.gameObject.SetActive(false);
            }
		}
	}
}
