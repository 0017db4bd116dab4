/*
 * Game-specific ambience setup and per-frame driver. init builds the continuous-sound table with
 * one slot per enumMisc value. Update then runs only while in game: it feeds the current rain
 * severity into volume point 4 whenever weather is visible and enabled, and on dungeon maps it
 * occasionally plays the dungeon ambience sound.
 */
using System;
using UnityEngine;

public class cAudioAmbienceManagerTQ : cAudioAmbienceManager
{
  public override void init()
  {
    // Sized from enumMisc's five names, so each Misc value's integer is its slot. Every slot is
    // then explicitly set to null.
    cAudioAmbienceManager.mContinuousSFX = new cAudioClipGroup[Enum.GetNames(typeof (DBAudioSFX_SO.enumMisc)).Length];
    cAudioAmbienceManager.mContinuousSFX[(int) DBAudioSFX_SO.enumMisc.NONE] = null;
    cAudioAmbienceManager.mContinuousSFX[(int) DBAudioSFX_SO.enumMisc.SlowMo_Start] = null;
    cAudioAmbienceManager.mContinuousSFX[(int) DBAudioSFX_SO.enumMisc.SlowMo_End] = null;
    cAudioAmbienceManager.mContinuousSFX[(int) DBAudioSFX_SO.enumMisc.Dungeon_Ambience] = null;
    cAudioAmbienceManager.mContinuousSFX[(int) DBAudioSFX_SO.enumMisc.sWaterDrip] = null;
    // Sets volume to zero on any slot holding a group with a SFX-only audio source. With every
    // slot null as assigned above, no volume is changed.
    for (int index = 0; index < Enum.GetNames(typeof (DBAudioSFX_SO.enumMisc)).Length; ++index)
    {
      if (cAudioAmbienceManager.mContinuousSFX[index] != null && cAudioAmbienceManager.mContinuousSFX[index].mAudioSource_SFXOnly != null)
        cAudioAmbienceManager.mContinuousSFX[index].mAudioSource_SFXOnly.volume = 0.0f;
    }
  }

  public void Update()
  {
    if (!cCore.mAppState_QuickBool_IsInGame)
      return;
    // The third argument is one minus the fade changer's current value. For example, a fade value
    // of 0.25 passes 0.75.
    if (cWeatherManager.mWeatherCurrentlyVisibleOnMapOrLevel && cGameSettings.WEATHER_ENABLED && cWeatherManager.mInstance != null)
      cAudioAmbienceManager.volumePoints_Add(4, cWeatherManager.mInstance.mWeather_Rain.mCurrentSeverity.mCurrent, 1f - cFadeManager.mPercChanger.mCurrent);
    // Execution continues past this check when the one-second universal tick is active this frame
    // or when the game timer is paused overall. Otherwise it returns here.
    if (!cUtil.isUniversalTimeActiveThisFrame_1000ms() && !cGameTimer.mIsPausedOverall)
      return;
    // Only on a frame with the five-second tick, with a 0.036 chance on that frame, and only on a
    // map whose base type is dungeon. The second argument is a random float from 0.1 to 1.
    if (cUtil.isUniversalTimeActiveThisFrame_5000ms() && cUtil.randomChance(0.036f) && cMapManager.mCurrentMapData != null && cMapManager.mCurrentMapData.mBaseType == DBMap.BASETYPE_DUNGEON)
      cAudioSFX.play(DBAudioSFX_SO.enumMisc.Dungeon_Ambience, cUtil.randomFloat(0.1f, 1f), null);
  }
}
