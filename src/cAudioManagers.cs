/*
 * Runs game music and sound effects through two persistent singleton components, plus zones that
 * mark a music override while the camera is near. cAudioMusic keeps four slots: current, queued, a
 * delayed override request, and the map default. A play call either starts music at once or, while
 * something is audible, fades the current track to silence and queues the new one. When the fade
 * reaches zero or the track ends, musicStopped_Handle plays the queued or current slot. Override
 * requests wait a delay that Update counts down, and death or boss music blocks them until
 * cleared. cAudioSFX throttles how often each effect may start within a short window that Update
 * refills.
 */
using UnityEngine;
using System;

public class cAudioMusic : MonoBehaviour
{
	#region Statics:

	public static cAudioMusic mInstance = null;
	public static bool mHasBeenInit = false;

	/// <summary>
	/// The fade level is multiplied into the music volume by syncVolume. Update moves it toward its
	/// target each frame, and the fade requests set that target to 0 or 1.
	/// </summary>
	public static cPercChanger mPercChanger_Fade = new cPercChanger(1.0f, 1.0f, 0.0f);

	public static AudioSource mAudioSource;

	/// <summary>
	/// Holds the AudioSource's isPlaying value from the previous frame, so Update can catch the
	/// frame where playback stops.
	/// </summary>
	public static bool mIsPlaying_Previous = false;

	/// <summary>
	/// mMusicCurrent is what plays now, mMusicQueued waits for the current fade-out,
	/// mMusicOverrideRequest waits for its delay, and mMusicDefaultOnCurrentMapOrLevel is the
	/// fallback for the loaded map.
	/// </summary>
	private static cAudioMusic_Item mMusicCurrent = new cAudioMusic_Item();
	private static cAudioMusic_Item mMusicQueued = new cAudioMusic_Item();
	private static cAudioMusic_Item mMusicOverrideRequest = new cAudioMusic_Item();
	private static cAudioMusic_Item mMusicDefaultOnCurrentMapOrLevel = new cAudioMusic_Item();
	private class cAudioMusic_Item
	{
		public cAudioClipGroup mAudioClipGroup; 
		public cAudioClip mCurrentAudioClip; 
		public bool mIsActive; 
		public bool mAutoPlay_Active;
		public bool mIsLoadingAssetBundle;
		/// <summary>
		/// Seconds left before an override request is played; only mMusicOverrideRequest has it
		/// counted down.
		/// </summary>
		public float mTimeUntilFulfilRequest;

		public void setActive(bool valIn)
		{
			mIsActive = valIn;
		}

		public void setData(cAudioClipGroup audioIn, bool autoPlayActive)
		{
			mAudioClipGroup = audioIn;
			mAutoPlay_Active = autoPlayActive;
		}
	}

	/// <summary>
	/// While either flag is set, overrideRequest ignores every call; playTitleMusic clears both,
	/// and stopPlayingBossMusic clears the boss one.
	/// </summary>
	public static bool mDeath_HasJustPlayedDeathMusic_IgnoreAllRequestsUntilCleared_ = false;
	public static bool mBoss_HasJustPlayedBossMusic_IgnoreAllRequestsUntilCleared_ = false;

	/// <summary>
	/// True from clearAndSetDefaultMapOrLevelMusic until playDefaultOrRequestedMusicNowFromMapLoad;
	/// during this window immediate overrides are only stored, and the map-load call plays them.
	/// </summary>
	private static bool mIsLoadingMapRightNow = false;
	#endregion


	/// <summary>
	/// Keeps the first instance across scene loads and destroys later duplicates, so only the first
	/// instance sets the static AudioSource.
	/// </summary>
	public void Awake()
	{
		if (mInstance != null)
		{
			Destroy(gameObject);
			return;
		}
		else
		{
			mInstance = this;
			DontDestroyOnLoad(gameObject);

			mAudioSource = GetComponent<AudioSource>();
		}
	}

	/// <summary>
	/// Drops the queued track and the pending override without touching what plays now.
	/// </summary>
	public static void clearRequestsAndQueued()
	{
		mMusicQueued.setActive(false);
		mMusicOverrideRequest.setActive(false);
	}

	public static void syncVolume()
	{
		// Volume is the music setting times the fade level; for example, 0.8 × 0.5 = 0.4.
		mAudioSource.volume = cGameSettings.AUDIO_VOLUMEMULT_MUSIC * mPercChanger_Fade.mCurrent;

		if (mPercChanger_Fade.mCurrent == 0.0f && mPercChanger_Fade.mTarget == 0.0f)
		{
			// Once the fade sits at 0 with target 0, the track counts as stopped; false marks this
			// as a fade-out rather than the track ending, which hands over to queued music.
			musicStopped_Handle(false);
		}
	}


	/// <summary>
	/// Stores the map default and opens the map-load window; nothing plays until
	/// playDefaultOrRequestedMusicNowFromMapLoad runs.
	/// </summary>
	public static void clearAndSetDefaultMapOrLevelMusic(cAudioClipGroup music)
	{
		cAudioMusic.clearRequestsAndQueued();
		mIsLoadingMapRightNow = true;
		mMusicDefaultOnCurrentMapOrLevel.setData(music, true);
	}

	public static void fade_RequestFadeToSilent(bool autoPlay_NextWhenFinished, float fadeSpeedMultIn = 1.0f)
	{
		mPercChanger_Fade.setTarget(0.0f);
		mPercChanger_Fade.mSpeed = 1.0f * fadeSpeedMultIn;
		// The flag decides whether musicStopped_Handle starts anything once silence is reached.
		mMusicCurrent.mAutoPlay_Active = autoPlay_NextWhenFinished;
	}

	public static void fade_RequestFadeToMax(float fadeSpeedMultIn = 1.0f)
	{
		mPercChanger_Fade.setTarget(1.0f);
		mPercChanger_Fade.mSpeed = 1.0f * fadeSpeedMultIn;
	}

	public static void fade_SetToImmediately(float volIn)
	{
		// Moves level and target together so no fade runs; setting 0 here also triggers the
		// stopped handling through syncVolume.
		mPercChanger_Fade.setCurrentAndTarget_AsSame(volIn);
		syncVolume();
	}


	public static void musicStopped_Handle(bool isFromMusicFinished)
	{
		// In a card game, unless the screen is fading to black, a finished track restarts its own
		// group immediately.
		if (isFromMusicFinished && cCardGameManager.isActive() && !cFadeManager.isCurrentlyFadingToBlack())
		{
			play_MainFunction(mMusicCurrent.mAudioClipGroup, true, true, isFromMusicFinished);
			return;
		}

		mMusicCurrent.setActive(false);

		// With auto-play on, a waiting queued slot wins over replaying the current one. Because
		// mMusicCurrent was just marked inactive, play_MainFunction starts either one directly
		// instead of queueing.
		if (mMusicCurrent.mAutoPlay_Active == true)
		{
			if (mMusicQueued.mIsActive == true)
			{
				play_MainFunction(mMusicQueued, false);
			}
			else
			{
				play_MainFunction(mMusicCurrent, isFromMusicFinished);
			}
		}
	}


	public static void overrideRequest_Default()
	{
		overrideRequest(mMusicDefaultOnCurrentMapOrLevel.mAudioClipGroup);
	}

	/// <summary>
	/// Requests music that plays after AUDIO_MUSICOVERRIDE_REQUESTDELAY seconds, or at once when
	/// immediately is set. A null group is replaced by the map default when the request is
	/// fulfilled.
	/// </summary>
	public static void overrideRequest(cAudioClipGroup musicIn, bool immediately = false)
	{
		if (mDeath_HasJustPlayedDeathMusic_IgnoreAllRequestsUntilCleared_ || mBoss_HasJustPlayedBossMusic_IgnoreAllRequestsUntilCleared_)
		{
			return;
		}

		// If the requested music already plays and a different override is pending, the pending
		// one is cancelled and nothing new is queued, so returning within the delay undoes a brief
		// change. During map load the code falls through and stores the request.
		if (mMusicCurrent.mIsActive && mMusicCurrent.mAudioClipGroup == musicIn && mMusicOverrideRequest.mIsActive == true && mMusicOverrideRequest.mAudioClipGroup != musicIn)
		{
			mMusicOverrideRequest.setActive(false);

			if (mIsLoadingMapRightNow)
			{
				//handle below...
			}
			else
			{
				return;
			}
		}

		mMusicOverrideRequest.setActive(true);
		mMusicOverrideRequest.setData(musicIn, true);

		if (immediately)
		{
			mMusicOverrideRequest.mTimeUntilFulfilRequest = 0.0f;
			// During map load the request is only stored, because
			// playDefaultOrRequestedMusicNowFromMapLoad plays it.
			if (!mIsLoadingMapRightNow) overrideRequest_Fulfil();
		}
		else
		{
			mMusicOverrideRequest.mTimeUntilFulfilRequest = cGameSettings.AUDIO_MUSICOVERRIDE_REQUESTDELAY;
		}
	}

	private static void overrideRequest_Update_AlreadyCheckedEnabled()
	{
		// A request with zero time left is never fulfilled here, which leaves immediate requests
		// made during map load to the map-load call.
		if (mMusicOverrideRequest.mTimeUntilFulfilRequest > 0.0f)
		{
			mMusicOverrideRequest.mTimeUntilFulfilRequest -= Time.deltaTime;

			if (mMusicOverrideRequest.mTimeUntilFulfilRequest <= 0.0f)
			{
				overrideRequest_Fulfil();
			}
		}
	}
	private static void overrideRequest_Fulfil()
	{
		// Cleared first so Update stops counting the request down.
		mMusicOverrideRequest.setActive(false);

		if (mMusicOverrideRequest.mAudioClipGroup != null)
		{
			play_MainFunction(mMusicOverrideRequest, false);
		}
		else
		{
			play_MainFunction(mMusicDefaultOnCurrentMapOrLevel, false);
		}
	}

	/// <summary>
	/// Closes the map-load window. It then plays either a pending override that has a group, or the
	/// default, dropping any stale queue in the latter case.
	/// </summary>
	public static void playDefaultOrRequestedMusicNowFromMapLoad()
	{
		mIsLoadingMapRightNow = false;

		if (mMusicOverrideRequest.mIsActive && mMusicOverrideRequest.mAudioClipGroup != null)
		{
			overrideRequest_Fulfil();
		}
		else
		{
			clearRequestsAndQueued();
			play_MainFunction(mMusicDefaultOnCurrentMapOrLevel, false);
		}
	}
	private static void play_MainFunction(cAudioMusic_Item musicItem, bool isFromMusicFinished = false)
	{
		play_MainFunction(musicItem.mAudioClipGroup, musicItem.mAutoPlay_Active, false, isFromMusicFinished);
	}
	private static void play_MainFunction(cAudioClipGroup clipGroupIn, bool autoPlayActive, bool overrideQueueAndPlayImmediately, bool isFromMusicFinished)
	{
		// Starts at once when forced, when nothing current is active, or when already silent.
		// Otherwise it fades out with auto-play on and queues the group, so musicStopped_Handle
		// plays it at silence.
		if (overrideQueueAndPlayImmediately || mMusicCurrent.mIsActive == false || mPercChanger_Fade.mCurrent == 0.0f)
		{
			playNow_MainFunction___FINAL(clipGroupIn, autoPlayActive, isFromMusicFinished);
		}
		else
		{
			cUtil.log("MUSIC - fading to queue");

			fade_RequestFadeToSilent(true);

			mMusicQueued.setData(clipGroupIn, autoPlayActive);
			mMusicQueued.setActive(true);
		}
	}

	private static void playNow_MainFunction___FINAL(cAudioClipGroup clipGroupIn, bool autoPlayActive, bool isFromMusicFinished)
	{
	}

	public static void playTitleMusic()
	{
		// Clearing both blocking flags lets overrides work again from the title screen.
		clearRequestsAndQueued();
		mDeath_HasJustPlayedDeathMusic_IgnoreAllRequestsUntilCleared_ = false;
		mBoss_HasJustPlayedBossMusic_IgnoreAllRequestsUntilCleared_ = false;

		play_MainFunction(cAudioMusicTQ.mMusic_Title, autoPlayActive: true, overrideQueueAndPlayImmediately: true, false);
	}

	public static void playDeathMusic()
	{
		cWindow_BossHP.ensureResetAndClosed(false, true);

		clearRequestsAndQueued();
		// Death music plays at once with auto-play off and blocks overrides until playTitleMusic
		// runs.
		mDeath_HasJustPlayedDeathMusic_IgnoreAllRequestsUntilCleared_ = true;
		play_MainFunction(cAudioMusicTQ.mMusic_Death, false, true, false);
	}

	public static void playBossMusic()
	{
		clearRequestsAndQueued();
		// Boss music plays at once and blocks overrides until stopPlayingBossMusic or
		// playTitleMusic.
		mBoss_HasJustPlayedBossMusic_IgnoreAllRequestsUntilCleared_ = true;
		play_MainFunction(cAudioMusicTQ.mMusic_Boss, true, true, false);
	}

	public static void playCardGameMusic()
	{
		clearRequestsAndQueued();
		// Unlike title, death and boss music, card-game music waits behind a fade-out when
		// something is audible.
		play_MainFunction(cAudioMusicTQ.mMusic_Card, true, false, false);
	}

	public static void stopPlayingBossMusic(bool dontPlayNextMusic)
	{
		mBoss_HasJustPlayedBossMusic_IgnoreAllRequestsUntilCleared_ = false;

		if (dontPlayNextMusic) return;

		// Returns to the current region's override music when it is enabled and set; otherwise it
		// returns to the map default.
		if (DBPOI.mCurrentlyInsideRegion != null && DBPOI.mCurrentlyInsideRegion.mBehaviour_MusicOverrideEnabled && DBPOI.mCurrentlyInsideRegion.mBehaviour_MusicOverride != null)
		{
			overrideRequest(DBPOI.mCurrentlyInsideRegion.mBehaviour_MusicOverride);
		}
		else
		{
			play_MainFunction(mMusicDefaultOnCurrentMapOrLevel);
		}
	}

	public void Update()
	{
		if (mAudioSource == null) return;


		if (mMusicCurrent != null && mMusicCurrent.mIsLoadingAssetBundle)
		{
			// Only a clip whose bundle request has finished gets started; every other state waits
			// for a later frame.
			if (mMusicCurrent.mCurrentAudioClip == null || mMusicCurrent.mCurrentAudioClip.mMusic_AssetBundle_CreateRequest != null)
			{
				//Bundle Loaded...
				if (mMusicCurrent.mCurrentAudioClip != null && mMusicCurrent.mCurrentAudioClip.mMusic_AssetBundle_CreateRequest.isDone)
				{
					mMusicCurrent.mCurrentAudioClip.mMusic_AssetBundle = mMusicCurrent.mCurrentAudioClip.mMusic_AssetBundle_CreateRequest.assetBundle;
					mAudioSource.clip = mMusicCurrent.mCurrentAudioClip.getUnityAudioClip_DontStore(mMusicCurrent.mCurrentAudioClip.mMusic_AssetBundle);
					// Looping is off so the end of the track reaches musicStopped_Handle through
					// the isPlaying check below.
					mAudioSource.loop = false;
					mAudioSource.Play();

					mMusicCurrent.mIsLoadingAssetBundle = false;
					fade_SetToImmediately(1.0f);

					mMusicCurrent.setActive(true);
				}
			}
		}
		else
		{
			// Fires once, on the frame isPlaying drops from true to false.
			if (mAudioSource.isPlaying == false && mIsPlaying_Previous == true)
			{
				musicStopped_Handle(true);
			}
			mIsPlaying_Previous = mAudioSource.isPlaying;


			//Handles getting volume down for transitions...
			if (mPercChanger_Fade.updateLinear(Time.deltaTime))
			{
				syncVolume();
			}

			if (mMusicOverrideRequest.mIsActive)
			{
				overrideRequest_Update_AlreadyCheckedEnabled();
			}
		}
	}
}

public class cAudioSFX : MonoBehaviour
{
	/// <summary>
	/// Seconds after which every throttled effect gets its full allowance back.
	/// </summary>
	public const float CANPLAYAGAIN_DELAY = 0.18f;

	public static cAudioSFX mInstance = null;
	public static bool mHasBeenInit = false;

	public static float mCanPlayAgainTimeLeft = CANPLAYAGAIN_DELAY;
	public static int mSFX_CanPlayAgainArray_Total = 0;
	/// <summary>
	/// Lists the effects that used allowance in the current window, so Update knows which ones to
	/// refill; the list grows by 20 when full.
	/// </summary>
	public static cAudioSFX_NewData[] mSFX_CanPlayAgainArray = new cAudioSFX_NewData[20];

	public void Awake()
	{
		if (mInstance != null)
		{
			Destroy(gameObject);
			return;
		}
		else
		{
			mInstance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public static void play(DBAudioSFX_SO.enumGUI enumIn, float volumeMultIn = 1.0f, Transform fromPosition = null, cVector2 posOverrive = null)
	{
		play_Sub(DBAudioSFX_SO.mInstance.mSFX_GUI[(int)enumIn], volumeMultIn, fromPosition, posOverrive);
	}

	public static void play(DBAudioSFX_SO.enumEntity enumIn, float volumeMultIn = 1.0f, Transform fromPosition = null, cVector2 posOverrive = null)
	{
		play_Sub(DBAudioSFX_SO.mInstance.mSFX_Entity[(int)enumIn], volumeMultIn, fromPosition, posOverrive);
	}

	public static void play(DBAudioSFX_SO.enumItem enumIn, float volumeMultIn = 1.0f, Transform fromPosition = null, cVector2 posOverrive = null)
	{
		play_Sub(DBAudioSFX_SO.mInstance.mSFX_Item[(int)enumIn], volumeMultIn, fromPosition, posOverrive);
	}

	public static void play(DBAudioSFX_SO.enumMapObject enumIn, float volumeMultIn = 1.0f, Transform fromPosition = null, cVector2 posOverrive = null)
	{
		play_Sub(DBAudioSFX_SO.mInstance.mSFX_MapObject[(int)enumIn], volumeMultIn, fromPosition, posOverrive);
	}

	public static void play(DBAudioSFX_SO.enumBattle enumIn, float volumeMultIn = 1.0f, Transform fromPosition = null, cVector2 posOverrive = null)
	{
		play_Sub(DBAudioSFX_SO.mInstance.mSFX_Battle[(int)enumIn], volumeMultIn, fromPosition, posOverrive);
	}

	public static void play(DBAudioSFX_SO.enumMainMenu enumIn, float volumeMultIn = 1.0f, Transform fromPosition = null, cVector2 posOverrive = null)
	{
		play_Sub(DBAudioSFX_SO.mInstance.mSFX_MainMenu[(int)enumIn], volumeMultIn, fromPosition, posOverrive);
	}

	public static void play(DBAudioSFX_SO.enumBullets enumIn, float volumeMultIn = 1.0f, Transform fromPosition = null, cVector2 posOverrive = null)
	{
		play_Sub(DBAudioSFX_SO.mInstance.mSFX_Bullets[(int)enumIn], volumeMultIn, fromPosition, posOverrive);
	}

	public static void play(DBAudioSFX_SO.enumCardGame enumIn, float volumeMultIn = 1.0f, Transform fromPosition = null, cVector2 posOverrive = null)
	{
		play_Sub(DBAudioSFX_SO.mInstance.mSFX_CardGame[(int)enumIn], volumeMultIn, fromPosition, posOverrive);
	}

	public static void play(DBAudioSFX_SO.enumJuice enumIn, float volumeMultIn = 1.0f, Transform fromPosition = null, cVector2 posOverrive = null)
	{
		play_Sub(DBAudioSFX_SO.mInstance.mSFX_Juice[(int)enumIn], volumeMultIn, fromPosition, posOverrive);
	}

	public static void play(DBAudioSFX_SO.enumMisc enumIn, float volumeMultIn = 1.0f, Transform fromPosition = null, cVector2 posOverrive = null)
	{
		play_Sub(DBAudioSFX_SO.mInstance.mSFX_Misc[(int)enumIn], volumeMultIn, fromPosition, posOverrive);
	}

	public static void play_Sub(cAudioSFX_NewData clipGroupIn, float volumeMultIn = 1.0f, Transform fromPosition = null, cVector2 posOverride = null)
	{
		// Nothing plays without window focus, without the database, with a missing group or clip,
		// or once the effect's allowance for this window is used up.
		if (!cCore.mWindowHasFocus || DBAudioSFX_SO.mInstance == null) return;
		if (clipGroupIn == null) return;
		if (clipGroupIn.mSFX_CanPlayAgain_ProtectionEnabled && clipGroupIn.mSFXCanPlayAgain_ProtectionEnabled_NumberSimult_Current <= 0) return;

		cAudioClip clip = clipGroupIn.getClip();
		if (clip == null) return;

		if (clipGroupIn.mSFX_CanPlayAgain_ProtectionEnabled)
		{
			// Each play uses one unit of allowance and records the group; a group can appear
			// several times when its maximum is above 1.
			clipGroupIn.mSFXCanPlayAgain_ProtectionEnabled_NumberSimult_Current--;

			if (mSFX_CanPlayAgainArray_Total >= mSFX_CanPlayAgainArray.Length)
			{
				Array.Resize(ref mSFX_CanPlayAgainArray, mSFX_CanPlayAgainArray_Total + 20);
			}
			mSFX_CanPlayAgainArray[mSFX_CanPlayAgainArray_Total] = clipGroupIn;
			mSFX_CanPlayAgainArray_Total++;
		}

		// For example, 1 × 1 × 0.5 SFX setting × 0.7 = 0.35.
		float volumeBase = volumeMultIn * clip.mVolumeMult * cGameSettings.AUDIO_VOLUMEMULT_SFX * 0.7f;

		if (fromPosition != null || posOverride != null)
		{
			Vector2 soundPos;
			if (fromPosition != null)
			{
				soundPos = fromPosition.position;
			}
			else
			{
				soundPos = posOverride.mVector2;
			}

			// Distance is measured against three times the orthographic size. With size 5, a sound
			// 7.5 units away gives 0.5 and plays at half volume, and one 15 or more units away is
			// silent.
			float distancePerc = (soundPos - cCamera.mCurrentTransformPosition_AsVector2).magnitude / (cCamera.mCameraComponent.orthographicSize * 3.0f);
			float distanceVolume = 1.0f - Mathf.Clamp(distancePerc, 0.0f, 1.0f);

			// Sounds under 5% are skipped, while the allowance taken above stays used.
			if (distanceVolume <= 0.05f) return;

			clipGroupIn.mAudioSource_SFXOnly.PlayOneShot(clip.getUnityAudioClip_Store(), distanceVolume * volumeBase);
		}
		else
		{
			clipGroupIn.mAudioSource_SFXOnly.PlayOneShot(clip.getUnityAudioClip_Store(), volumeBase);
		}
	}

	public static void playLooped(DBAudioSFX_SO.enumMapObject enumIn, float volumeMultIn = 1.0f)
	{
		if (DBAudioSFX_SO.mInstance != null)
		{
			playLooped(DBAudioSFX_SO.mInstance.mSFX_MapObject[(int)enumIn], volumeMultIn);
		}
	}

	/// <summary>
	/// Sets and loops the clip on the group's own source. The allowance is checked but not used, so
	/// a group at 0 can't start a loop until the next refill.
	/// </summary>
	public static void playLooped(cAudioSFX_NewData clipGroupIn, float volumeMultIn = 1.0f)
	{
		if (!cCore.mWindowHasFocus || DBAudioSFX_SO.mInstance == null) return;
		if (clipGroupIn == null) return;
		if (clipGroupIn.mSFX_CanPlayAgain_ProtectionEnabled && clipGroupIn.mSFXCanPlayAgain_ProtectionEnabled_NumberSimult_Current <= 0) return;

		cAudioClip clip = clipGroupIn.getClip();
		if (clip == null) return;

		clipGroupIn.mAudioSource_SFXOnly.clip = clip.getUnityAudioClip_Store();
		clipGroupIn.mAudioSource_SFXOnly.loop = true;
		clipGroupIn.mAudioSource_SFXOnly.volume = volumeMultIn * clip.mVolumeMult * cGameSettings.AUDIO_VOLUMEMULT_SFX * 0.7f;
		clipGroupIn.mAudioSource_SFXOnly.Play();
	}

	public static void stopLooped(DBAudioSFX_SO.enumMapObject enumIn)
	{
		stopLooped(DBAudioSFX_SO.mInstance.mSFX_MapObject[(int)enumIn]);
	}

	public static void stopLooped(cAudioSFX_NewData clipGroupIn)
	{
		if (!cCore.mWindowHasFocus || DBAudioSFX_SO.mInstance == null) return;
		if (clipGroupIn == null) return;
		// Also returns without stopping when no clip can be picked, for example before Init.
		if (clipGroupIn.getClip() == null) return;

		if (clipGroupIn.mAudioSource_SFXOnly != null)
		{
			clipGroupIn.mAudioSource_SFXOnly.Stop();
		}
	}

	public void Update()
	{
		// Every CANPLAYAGAIN_DELAY seconds, restores each recorded group to its maximum and
		// empties the list.
		mCanPlayAgainTimeLeft -= Time.deltaTime;

		if (mCanPlayAgainTimeLeft <= 0.0f)
		{
			for (int i = 0; i < mSFX_CanPlayAgainArray_Total; i++)
			{
				mSFX_CanPlayAgainArray[i].mSFXCanPlayAgain_ProtectionEnabled_NumberSimult_Current = mSFX_CanPlayAgainArray[i].mSFXCanPlayAgain_ProtectionEnabled_NumberSimult_Max;
			}
			mSFX_CanPlayAgainArray_Total = 0;
			mCanPlayAgainTimeLeft = CANPLAYAGAIN_DELAY;
		}
	}
}

[Serializable]
public class cAudioSFX_NewData
{
	[HeaderAttribute("Generic:")]
	public string mResourcePath;

	[HideInInspector]
	public string name = "hello2";

	public string mFileName = "___EMPTY";
	public float mVolumeMult = 1.0f;
	public int mVariations = 0;
	[NonSerialized]
	public cAudioClip[] m_AudioClip;

	/// <summary>
	/// Allows at most NumberSimult_Max plays per refill window, 1 by default.
	/// </summary>
	[NonSerialized]
	public bool mSFX_CanPlayAgain_ProtectionEnabled = true;
	[NonSerialized]
	public int mSFXCanPlayAgain_ProtectionEnabled_NumberSimult_Current = 1;
	[NonSerialized]
	public int mSFXCanPlayAgain_ProtectionEnabled_NumberSimult_Max = 1;

	[NonSerialized]
	public AudioSource mAudioSource_SFXOnly;

	/// <summary>
	/// Gives the effect its own persistent AudioSource and builds one clip per variation, named
	/// mFileName plus a two-digit index; with "hit" and 3 variations that gives hit00, hit01 and
	/// hit02. Until Init runs, getClip returns null and every play call returns early.
	/// </summary>
	public void Init()
	{
		mAudioSource_SFXOnly = DBAudioSFX_SO.mInstance.SpawnAudioSource();
		UnityEngine.Object.DontDestroyOnLoad(mAudioSource_SFXOnly);

		if (mVariations > 0)
		{
			m_AudioClip = new cAudioClip[mVariations];

			for (int i = 0; i < mVariations; i++)
			{
				string numberString;
				if (i >= 10)
				{
					numberString = "" + i;
				}
				else
				{
					numberString = "0" + i;
				}
				m_AudioClip[i] = new cAudioClip(this, mFileName + numberString, mVolumeMult);
			}
		}
	}

	public cAudioClip getClip()
	{

		if (m_AudioClip == null) return null;
		if (mVariations <= 0) return null;

		// The index is chosen by cUtil.randomInt_CheckMax_Use0If1 from mVariations.
		int randInt = cUtil.randomInt_CheckMax_Use0If1(mVariations);
		return m_AudioClip[randInt];
	}
}


[Serializable]
public class cMusicHandle
{
	public string m_Filename;
	public float m_VolMult = 1f;
}

public class cMusicOverrideZone : MonoBehaviour
{
	public cMusicHandle m_MusicHandle;
	public bool m_AutoUnsetFromDialogueOrCutsceneEnd;
	public bool m_AutoDetectByDistance = true;
	/// <summary>
	/// Seconds left before an auto-unset zone gives up being current. It is refilled whenever a
	/// dialogue or cutscene is active, or whenever SetAsCurrent runs.
	/// </summary>
	private float m_TimeSinceDiaCutsceneNotAvailable = CUTSCENEDIATIMEOUT;

	private const float CUTSCENEDIATIMEOUT = 0.3f;

	public float mRange_XHalf = 10;
	public float mRange_YHalf = 10;

	/// <summary>
	/// There is one current zone at a time; when zones overlap, the last to call SetAsCurrent in a
	/// frame wins.
	/// </summary>
	public static cMusicOverrideZone m_CurrentOverrideInstance;

	public void Awake()
	{
		
	}

	public void OnDestroy()
	{
		// Keeps the static reference from holding a destroyed zone.
		if (m_CurrentOverrideInstance == this)
		{
			m_CurrentOverrideInstance = null;
		}
	}
	
	public void SetAsCurrent()
	{
		m_CurrentOverrideInstance = this;
		m_TimeSinceDiaCutsceneNotAvailable = CUTSCENEDIATIMEOUT;
	}

	public void Update()
	{
		if (!cCore.isInGame()) return;

		if (m_AutoDetectByDistance)
		{
			Vector3 camerapos = cCamera.mCameraComponent.transform.position;
			// Tests the camera-to-zone offset against half-sizes mRange_XHalf and mRange_YHalf,
			// which default to 10.
			if (cUtil.isInRange_Rect(transform.position - camerapos, mRange_XHalf, mRange_YHalf))
			{
				SetAsCurrent();
			}
			else if (m_CurrentOverrideInstance == this)
			{
				// Clears the status only if this zone holds it, so another zone's claim is kept.
				m_CurrentOverrideInstance = null;
			}
		}

		// With auto-detect on, an in-range zone calls SetAsCurrent every frame and refills the
		// timer, so the timeout only takes effect for zones made current another way.
		if (m_AutoUnsetFromDialogueOrCutsceneEnd && (m_CurrentOverrideInstance == this))
		{
            if (cDialogueManager.isActive() || cWindow_Cutscene.isActive())
            {
				m_TimeSinceDiaCutsceneNotAvailable = CUTSCENEDIATIMEOUT;
            }

			// For example, the zone stops being current about 0.3 seconds after the last dialogue
			// or cutscene frame.
			if (m_TimeSinceDiaCutsceneNotAvailable <= 0)
			{
				if (m_CurrentOverrideInstance == this)
				{
					m_CurrentOverrideInstance = null;
				}
			}
			else
			{
				m_TimeSinceDiaCutsceneNotAvailable -= Time.deltaTime;
			}
		}
	}
}
