/*
 * Runs a timed glitch state. requestGlitch sets the time left and turns the state on, and
 * updateManual counts it down by frame time and turns it off when it reaches zero.
 */
using UnityEngine;

public class cGlitchManager
{
	public static float mTimeLeft;

	public static bool mIsActive;

	public static void resetAllFromGameExit()
	{
		cGlitchManager.mTimeLeft = 0f;
		cGlitchManager.setActive(false, true);
	}

	/// <summary>
	/// The camera shakes only when the state changes from inactive to active. A new request while
	/// already active just replaces the time left.
	/// </summary>
	private static void setActive(bool valIn, bool doCamShake = true)
	{
		if (cGlitchManager.mIsActive != valIn)
		{
			cGlitchManager.mIsActive = valIn;
			if (cGlitchManager.mIsActive && doCamShake)
			{
				cCamera.shake_Request(2f);
			}
		}
	}

	public static void requestGlitch(float durationIn, bool doCamShake = true)
	{
		cGlitchManager.mTimeLeft = durationIn;
		cGlitchManager.setActive(true, doCamShake);
	}

	public static void updateManual()
	{
		if (cGlitchManager.mTimeLeft > 0f)
		{
			cGlitchManager.mTimeLeft -= Time.deltaTime;
			if (cGlitchManager.mTimeLeft <= 0f)
			{
				cGlitchManager.setActive(false, true);
			}
		}
	}
}
