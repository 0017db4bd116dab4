/*
 * Keeps the game's global time multipliers, which combine pause state and slow motion. Pause comes
 * from up to 30 numbered conditions; setPauseCondition sets one and derives the overall pause, and
 * setSlowMo starts a timed slow motion. Both feed syncTimers, which writes four public multipliers
 * (player, generic, and a Spine animation copy of each) for other code to scale time by.
 * updateManual must be called once per frame to count slow motion down. init must run first so
 * that every condition except the dialogue one also pauses Spine.
 */
using UnityEngine;

public class cGameTimer
{
	public static void init()
	{
		// Without this loop the static arrays hold their default false, and no pause condition
		// would pause Spine animation.
		for (int i = 0; i < cGameTimer.mPauseConditions.Length; i++)
		{
			cGameTimer.mPauseConditions[i] = false;
			cGameTimer.mPauseConditions_PauseSpineToo[i] = true;
		}
		cGameTimer.mPauseConditions_PauseSpineToo[cGameTimer.PAUSECONDITION_GUI_DIALOGUEOPEN] = false;
	}

	public static void resetForNewGame()
	{
	}

	/// <summary>
	/// The pauseSpineToo argument decides whether Spine animation is paused as well.
	/// </summary>
	public static void setPausedOverall(bool valIn, bool pauseSpineToo)
	{
		cGameTimer.mIsPausedOverall = valIn;
		cGameTimer.mIsPausedOverall_SpineAnimPausedToo = pauseSpineToo;
		// This sets the overall pause directly without touching mPauseConditions, so
		// isPaused_Except can then report false even while paused.
		cGameTimer.syncTimers();
	}

	public static bool isPaused_Except(int pauseConditionIn)
	{
		// Returns true only when paused overall and some condition other than the excluded index
		// is set; a negative or out-of-range index excludes nothing.
		if (!cGameTimer.mIsPausedOverall)
		{
			return false;
		}
		for (int i = 0; i < cGameTimer.mPauseConditions.Length; i++)
		{
			if (i != pauseConditionIn && cGameTimer.mPauseConditions[i])
			{
				return true;
			}
		}
		return false;
	}

	public static bool isPaused_Except(int pauseConditionIn, int pauseConditionIn2)
	{
		if (!cGameTimer.mIsPausedOverall)
		{
			return false;
		}
		for (int i = 0; i < cGameTimer.mPauseConditions.Length; i++)
		{
			if (i != pauseConditionIn && i != pauseConditionIn2 && cGameTimer.mPauseConditions[i])
			{
				return true;
			}
		}
		return false;
	}

	public static bool isPaused_Except(int pauseConditionIn, int pauseConditionIn2, int pauseConditionIn3)
	{
		if (!cGameTimer.mIsPausedOverall)
		{
			return false;
		}
		for (int i = 0; i < cGameTimer.mPauseConditions.Length; i++)
		{
			if (i != pauseConditionIn && i != pauseConditionIn2 && i != pauseConditionIn3 && cGameTimer.mPauseConditions[i])
			{
				return true;
			}
		}
		return false;
	}

	public static bool setSlowMo(float slowMo_Generic, float slowMo_Player, float durationIn, bool playSFX = true)
	{
		// A second request while one is still running is refused and returns false. For example,
		// setSlowMo(0.3, 0.5, 2) gives generic 0.3 and player 0.5 for two unpaused seconds.
		if (cGameTimer.mSlowMo_TimeLeft > 0f)
		{
			return false;
		}
		cGameTimer.mSlowMo_MultPlayer = slowMo_Player;
		cGameTimer.mSlowMo_MultGeneric = slowMo_Generic;
		cGameTimer.mSlowMo_TimeLeft = durationIn;
		cCamera.zoom_RequestSlowMo(1f);
		if (playSFX)
		{
			cAudioSFX.play(DBAudioSFX_SO.enumMisc.SlowMo_Start, 1f, null, null);
		}
		cGameTimer.syncTimers();
		return true;
	}

	public static bool isSlowMoActive()
	{
		// Only the generic multiplier is checked, so a slow motion that slows just the player
		// reports false.
		return cGameTimer.mSlowMo_MultGeneric < 1f;
	}

	private static void syncTimers()
	{
		// While paused, the player and generic multipliers are 0. The Spine multipliers either
		// stop too or keep the slow-motion rates, so animation can run during a pause such as an
		// open dialogue.
		if (cGameTimer.mIsPausedOverall)
		{
			cGameTimer.mTimerMult_Generic = 0f;
			cGameTimer.mTimerMult_Player = 0f;
			if (cGameTimer.mIsPausedOverall_SpineAnimPausedToo)
			{
				cGameTimer.mTimerMult_Player_SpineAnim = 0f;
				cGameTimer.mTimerMult_Generic_SpineAnim = 0f;
				return;
			}
			cGameTimer.mTimerMult_Player_SpineAnim = cGameTimer.mSlowMo_MultPlayer;
			cGameTimer.mTimerMult_Generic_SpineAnim = cGameTimer.mSlowMo_MultGeneric;
			return;
		}
		else
		{
			cGameTimer.mTimerMult_Generic = cGameTimer.mSlowMo_MultGeneric;
			cGameTimer.mTimerMult_Player = cGameTimer.mSlowMo_MultPlayer;
			cGameTimer.mTimerMult_Player_SpineAnim = cGameTimer.mSlowMo_MultPlayer;
			cGameTimer.mTimerMult_Generic_SpineAnim = cGameTimer.mSlowMo_MultGeneric;
			return;
		}
	}

	public static void setPauseCondition(int pauseConditionIn, bool valIn)
	{
		// The index must be 0 to 29, the array size; anything else throws.
		cGameTimer.mPauseConditions[pauseConditionIn] = valIn;
		bool pausedOverall = false;
		bool pauseSpineToo = false;
		// Stops at the first set condition, so only that one decides the Spine pausedOverall.
		for (int i = 0; i < cGameTimer.mPauseConditions.Length; i++)
		{
			if (cGameTimer.mPauseConditions[i])
			{
				pausedOverall = true;
				if (!cGameTimer.mPauseConditions_PauseSpineToo[i])
				{
					break;
				}
				pauseSpineToo = true;
				break;
			}
		}
		// setPausedOverall is called only when the overall state flips. While already paused,
		// setting or clearing other conditions leaves the Spine flag chosen by the condition that
		// started the pause.
		if (pausedOverall != cGameTimer.mIsPausedOverall)
		{
			cGameTimer.setPausedOverall(pausedOverall, pauseSpineToo);
		}
	}

	public static void updateManual()
	{
		// Returning while paused freezes the slow-motion countdown, so its duration counts only
		// unpaused time.
		if (cGameTimer.mIsPausedOverall)
		{
			return;
		}
		if (cGameTimer.mSlowMo_TimeLeft > 0f)
		{
			// The real frame time is used here, not the slow multipliers, so the duration is in
			// real seconds.
			cGameTimer.mSlowMo_TimeLeft -= Time.deltaTime;
			if (cGameTimer.mSlowMo_TimeLeft <= 0f)
			{
				cGameTimer.mSlowMo_MultPlayer = 1f;
				cGameTimer.mSlowMo_MultGeneric = 1f;
				cGameTimer.mSlowMo_TimeLeft = 0f;
				cAudioSFX.play(DBAudioSFX_SO.enumMisc.SlowMo_End, 1f, null, null);
			}
			// syncTimers runs every frame of the countdown, even before it ends, which changes
			// nothing until the rates are reset to 1.
			cGameTimer.syncTimers();
		}
	}

	public static float mTimerMult_Player = 1f;

	public static float mTimerMult_Generic = 1f;

	public static float mTimerMult_Player_SpineAnim = 1f;

	public static float mTimerMult_Generic_SpineAnim = 1f;

	public static bool mIsPausedOverall = false;

	public static bool mIsPausedOverall_SpineAnimPausedToo = false;

	private static float mSlowMo_MultPlayer = 1f;

	private static float mSlowMo_MultGeneric = 1f;

	private static float mSlowMo_TimeLeft = 0f;

	public static int PAUSECONDITION_GUI_OPTIONSOPEN = 0;

	public static int PAUSECONDITION_GUI_FULLMAPOPEN = 1;

	public static int PAUSECONDITION_GUI_DIALOGUEOPEN = 2;

	public static int PAUSECONDITION_GUI_MESSAGEOPEN = 3;

	public static int PAUSECONDITION_GUI_LITERATUREOPEN = 4;

	public static int PAUSECONDITION_SUPER_MESAGE = 5;

	public static int PAUSECONDITION_APPSTATE_GOBACKTOMAINMENU = 6;

	public static int PAUSECONDITION_MAPLOADING = 7;

	public static int PAUSECONDITION_PLATFORM_APPFOCUS = 8;

	public static int PAUSECONDITION_GUI_APPEARANCEDITOPEN = 9;

	public static int PAUSECONDITION_GUI_JOYPADASSIGN_OPEN = 10;

	public static int PAUSECONDITION_PLAYINGCARDGAME = 11;

	public static int PAUSECONDITION_REWARDS_WINDOW = 12;

	public static int PAUSECONDITION_GUI_CONTROLLER_REMAPPING = 13;

	public static int PAUSECONDITION_GUI_CUTSCENEOPEN = 14;

	public static int PAUSECONDITION_GUI_PADLOCK = 15;

	public static int PAUSECONDITION_SCENELOADEVENT = 16;

	public static int PAUSECONDITION_SCENELOADEVENT_AFTERBATTLE = 17;

	public static int PAUSECONDITION_LEVELCOMPLETE = 18;

	public static int PAUSECONDITION_GUI_PAUSENEW = 19;

	/// <summary>
	/// This sets the size of both condition arrays; indices 20 to 29 have no named constant.
	/// </summary>
	private static int MAX_PAUSE_CONDITIONS = 30;

	public static bool[] mPauseConditions = new bool[cGameTimer.MAX_PAUSE_CONDITIONS];

	public static bool[] mPauseConditions_PauseSpineToo = new bool[cGameTimer.MAX_PAUSE_CONDITIONS];
}
