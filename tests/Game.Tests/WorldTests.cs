using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Level = DBLevelTQ.levelSceneEnum;

// The world the player moves in, from the press-start screen. The level scenes are not here: a
// level change gets as far as asking for its scene, and the game state's loop that ticks the clock
// does not run, so the clock test makes that loop's call once a frame itself. The game's statics
// outlive each start, so every level change here goes to a level no other test goes to (asking for
// the current level re-places the players, which needs the level's scene).
[Collection("engine")]
public class WorldTests
{
    // The POI table keeps two free slots for the whole run, so each point is made once.
    static cPOIData sMill, sSnowRegion;

    static void SetClock(int day, int hour, int minute)
    {
        var s = new MemoryStream();
        var w = new BinaryWriter(s);
        w.Write(day); w.Write(hour); w.Write(minute);
        cTimeOfDayManager.parseFromSaveString(new BinaryReader(new MemoryStream(s.ToArray())));
    }

    static void Sleep() { cActionManager.processAction(new cAction(cActionManager.GAME_SLEEP_FULFIL)); }

    [Fact]
    public void Portal_ChangesLevelBehindFadeToBlack()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        cLevelData before = cLevelManager.mCurrentLevelData;

        cGameChanger.portal_Request_Manual(null, Level.Cutemellow_Lv02_MushroomCavern, 0);   // nobody walked in
        Assert.NotEqual(cFadeManager.STATE_FADE_TOBLACK, cFadeManager.mCurrentState);

        cGameChanger.portal_Request_Manual(player, Level.Cutemellow_Lv01_MellowGardens, 2);
        Assert.Equal(cFadeManager.STATE_FADE_TOBLACK, cFadeManager.mCurrentState);
        Assert.Same(before, cLevelManager.mCurrentLevelData);
        GameStart.Frames(120);

        // The new level's scene is up and its game state has placed the player.
        Assert.Empty(EngineHost.Exceptions);
        Assert.Equal(Level.Cutemellow_Lv01_MellowGardens, cLevelManager.mCurrentLevelData.mSceneEnum);
        Assert.Same(before, cLevelManager.mPreviousLevelData);
        Assert.Equal(2, cLevelManager.mLevelChangeRequest_TargetEntryIndex);
        Assert.True(cAppState_Game.mSpecificClassInstance.m_IsReady && cCore.isInGame());
        Assert.Equal(Level.Cutemellow_Lv01_MellowGardens, cGameSaveManager.mCurrentGameSave.mCurrentSavedLevelEnum);
    }

    [Fact]
    public void LevelChange_WithoutFadeAtOnce_PositionOverrideOnlyWithAPosition()
    {
        GameStart.ToMainMenu();
        GameStart.EnterGame();
        cLevelManager.levelChange_Request(Level.CandyVerse_WorldMap, 1, 1f, false, true, null);
        Assert.Equal(Level.CandyVerse_WorldMap, cLevelManager.mCurrentLevelData.mSceneEnum);
        Assert.False(cLevelManager.mLevelChangeRequest_TargetPositionOverride_Active);

        cVector2 spot = new cVector2 { mVector2 = new Vector2(4f, -2f) };
        cLevelManager.levelChange_Request(Level.Abandosphere_Lv01_NightmareHills, 0, 1f, false, true, spot);
        Assert.Equal(Level.Abandosphere_Lv01_NightmareHills, cLevelManager.mCurrentLevelData.mSceneEnum);
        Assert.True(cLevelManager.mLevelChangeRequest_TargetPositionOverride_Active);
        Assert.Equal(new Vector3(4f, -2f, 0f), cLevelManager.mLevelChangeRequest_TargetPositionOverride);
    }

    [Fact]
    public void Teleport_MovesEntityToSpot_AndCancelsItsWalk()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        cLevelManager.levelChange_Request(Level.Mansion_WorldMap, 0, 1f, false);   // a top-down level
        GameStart.Frames(2);
        GameObject door = new GameObject("door"), stairs = new GameObject("stairs");
        door.transform.position = new Vector3(6f, -3f, 0f);
        stairs.transform.position = new Vector3(-12f, 8f, 0f);

        cActionManager.processAction(cAction.crEntityMoveTo(player, door, 1f, 5));
        Assert.Equal(door.transform.position, player.mExtension_Automove.mTargetPositionOrDirection);

        cActionManager.processAction(cAction.crEntityTeleportTo(player, stairs));
        Assert.Equal(stairs.transform.position, player.transform.position);
        Assert.Null(player.mExtension_Automove);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Clock_AdvancesWithFrames_IntoNextDay_AndStandsStillWhilePaused()
    {
        GameStart.ToMainMenu();
        GameStart.EnterGame();
        SetClock(cTimeOfDayManager.DAY_SUN, 23, 59);
        GameStart.Frames(30);   // half a second is 87 game seconds
        Assert.Equal((cTimeOfDayManager.DAY_MON, 0), (cTimeOfDayManager.mDayOfWeek, cTimeOfDayManager.mHour));
        Assert.Equal(new Color(0f, 0f, 0f, 0.65f), cTimeOfDayManager.mCurrentLightingColor.mColor);   // deep night

        int minute = cTimeOfDayManager.mMinute;
        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_DIALOGUEOPEN, true);
        GameStart.Frames(120);
        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_DIALOGUEOPEN, false);
        Assert.Equal(minute, cTimeOfDayManager.mMinute);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Sleep_TurnsDayToNight_NightToNextMorning()
    {
        GameStart.ToMainMenu();
        SetClock(cTimeOfDayManager.DAY_TUE, 10, 30);   // as a new game starts
        bool wasDayPreset = cTimeOfDay_HardSettings.IsDay();

        Sleep();
        Assert.Equal((cTimeOfDayManager.DAY_TUE, 22), (cTimeOfDayManager.mDayOfWeek, cTimeOfDayManager.mHour));
        Assert.False(cTimeOfDayManager.isDaytime());
        Assert.NotEqual(wasDayPreset, cTimeOfDay_HardSettings.IsDay());

        Sleep();
        Assert.Equal((cTimeOfDayManager.DAY_WED, 10), (cTimeOfDayManager.mDayOfWeek, cTimeOfDayManager.mHour));
        Assert.Equal(wasDayPreset, cTimeOfDay_HardSettings.IsDay());

        SetClock(cTimeOfDayManager.DAY_SUN, 23, 0);   // the week wraps
        Sleep();
        Assert.Equal((cTimeOfDayManager.DAY_MON, 10), (cTimeOfDayManager.mDayOfWeek, cTimeOfDayManager.mHour));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Weather_RegionHoldsItsWeather_FreeWeatherTurnsWithTime()
    {
        GameStart.ToMainMenu();
        GameStart.EnterGame();
        cWeatherManager weather = cWeatherManager.mInstance;
        if (sSnowRegion == null)
            sSnowRegion = DBPOITQ.crWeatherRegion(DBPOI.mTotal, 0, 100, 100, 10, 10).behaviour_Set_WeatherOverride(cWeatherManager.STATE_SNOWING, 0.6f, 0.9f);

        DBPOI.discovery_SyncFromMapPosition(new cMapPosition(104f, 107f, 0), false, true);   // arriving inside the region
        Assert.Equal((cWeatherManager.STATE_SNOWING, true), (cWeatherManager.mCurrentState_Static, cWeatherManager.mCurrentState_WasSetByRegion));
        float snow = weather.mWeather_Snow.mCurrentSeverity.mCurrent;
        Assert.InRange(snow, 0.6f, 0.9f);
        Sleep();                      // a reroll that is not forced leaves region weather alone
        GameStart.Frames(120);        // and region weather does not run out
        Assert.Equal(cWeatherManager.STATE_SNOWING, cWeatherManager.mCurrentState_Static);

        // A new game clears the weather with the region's one second left, so the next tick turns it.
        cWeatherManager.resetToNewGame();
        Assert.Equal((cWeatherManager.STATE_NORMAL, false), (cWeatherManager.mCurrentState_Static, cWeatherManager.mCurrentState_WasSetByRegion));
        GameStart.Frames(200);
        Assert.Equal(cWeatherManager.STATE_RAINING, cWeatherManager.mCurrentState_Static);
        Assert.InRange(cWeatherManager.mCurrentState_TimeLeft_Seconds, 57f, 360f);
        Assert.True(weather.mWeather_Rain.mCurrentSeverity.mCurrent > 0f && cWeatherManager.getCurrentWeatherDarkness_0IsNone() > 0f);
        Assert.True(weather.mWeather_Snow.mCurrentSeverity.mCurrent < snow);   // easing off
        Assert.Empty(EngineHost.Exceptions);
    }

    // A looped rain sound set from its file plays as the rain comes, at the rain's volume.
    [Fact]
    public void RainLoopAmbience_SetFromItsFile_PlaysWithTheRain()
    {
        GameStart.ToMainMenu();
        GameStart.EnterGame();
        cAudioClipGroup rain = new cAudioClipGroup().sfx_Set("RainLoop", 0.5f, 1, -1, true);
        cAudioAmbienceManager.mContinuousSFX[cAudioAmbienceManager.AMBIENCE_RAINLOOP] = rain;
        cWeatherManager.mWeatherCurrentlyVisibleOnMapOrLevel = true;   // a map with weather
        cWeatherManager.state_SetWeather(cWeatherManager.STATE_RAINING, 1f, true, true, false, true);
        GameStart.Frames(4);
        cWeatherManager.mWeatherCurrentlyVisibleOnMapOrLevel = false;
        Assert.Empty(EngineHost.Exceptions);
        Assert.True(rain.mAudioSource_SFXOnly.loop && rain.mAudioSource_SFXOnly.volume > 0f);
    }

    // Heavy rain with a thunder sound of two takes plays one of them now and then (a 10% roll on a
    // five-second tick).
    [Fact]
    public void RainAmbience_PlaysNowAndThenInHeavyRain()
    {
        GameStart.ToMainMenu();
        GameStart.EnterGame();
        cAudioClipGroup thunder = new cAudioClipGroup().sfx_Set("Thunder", 1f, 2);
        cWeatherItem rain = cWeatherManager.mInstance.mWeather_Rain;
        rain.setAudioAmbienceToPlayEveryNowAndThen(thunder, 0.5f);
        rain.setSeverity(1f, true);
        for (int f = 0; f < 400 && !cUtil.isUniversalTimeActiveThisFrame_5000ms(); f++) GameStart.Frames(1);
        for (int i = 0; i < 100 && thunder.mLastPlayedVariation < 0; i++) rain.updateManual(true);
        rain.setAudioAmbienceToPlayEveryNowAndThen(null);
        Assert.True(thunder.mLastPlayedVariation >= 0);   // a take was picked and played
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PointOfInterest_DiscoveredOnArrivalInItsArea_AnnouncedOnce()
    {
        GameStart.ToMainMenu();
        if (sMill == null) sMill = DBPOITQ.crFastTravel(DBPOI.mTotal, "Mill Crossing", 0, 20, 30);
        DBPOI.resetToEmpty_ForNewGame();

        DBPOI.discovery_SyncFromMapPosition(new cMapPosition(26f, 30f, 0), false, true);   // just outside
        Assert.False(sMill.mDiscovery_HasDiscovered);
        DBPOI.discovery_SyncFromMapPosition(new cMapPosition(21f, 34f, 1), false, true);   // another map
        Assert.False(sMill.mDiscovery_HasDiscovered);

        DBPOI.discovery_SyncFromMapPosition(new cMapPosition(16f, 34f, 0), false, true);
        Assert.True(sMill.mDiscovery_HasDiscovered);
        Assert.Same(sMill, DBPOI.mCurrentlyInsideRegion);
        string before = cVisualLogManager.mData[1].mText;
        Assert.Contains("discovered", cVisualLogManager.mData[0].mText);
        Assert.Contains("Mill Crossing", cVisualLogManager.mData[0].mText);

        DBPOI.discovery_SyncFromMapPosition(new cMapPosition(20f, 30f, 0), false, true);
        Assert.Equal(before, cVisualLogManager.mData[1].mText);   // no second message
        Assert.Empty(EngineHost.Exceptions);
    }

    // The prompt's YES takes the party, behind a fade, to the point's spot one tile up, here on a
    // map whose file is not here (as the ladder below): the party is placed before the map loads.
    [Fact]
    public void FastTravel_Confirmed_MovesThePartyToThePoint()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        if (sMill == null) sMill = DBPOITQ.crFastTravel(DBPOI.mTotal, "Mill Crossing", 0, 20, 30);
        int to = sMill.mMapPosition_NonDiscovery.mMapIndex = cMapManager.mCurrentMapIndex + 1;

        cGameChanger.fastTravel_DoubleCheckIfWantToGoToPOI(cPlayer.getMainPlayer(), sMill);
        cWindow_Message message = cWindow_Message.mSpecificClassInstance;
        message.button_HandleClick(message.mButton_Yes, new cClickInfo(cPlayer.getMainPlayer()) { mIsMouse = true, mMouse_LeftClick = true });
        GameStart.Frames(120);
        Assert.Equal((20.5f, 31.5f, to), (player.mMapPosition.mX, player.mMapPosition.mY, cMapManager.mCurrentMapIndex));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void LadderToMapWithoutData_FadesAndStopsAtMissingMap()
    {
        GameStart.ToMainMenu();
        GameStart.EnterGame();   // a ladder stands in a level, where the party climbs it
        int from = cMapManager.mCurrentMapIndex;
        cGameChanger.ladder_GoDown(new cMapPosition(5f, 5f), new cMapPosition(5f, 4f, from));
        Assert.NotNull(cMapManager.mChangingMapWithFade_TargetMapPosition);
        GameStart.Frames(120);

        // The map's file is not here: the loader logs it and returns before placing anyone.
        Assert.Empty(EngineHost.Exceptions);
        Assert.Equal(from + 1, cMapManager.mCurrentMapIndex);
        Assert.Null(cMapManager.mChangingMapWithFade_TargetMapPosition);
    }

    // A world-map portal to a level, with that level's Bundrop and not travelling on touch: walked
    // into, it shows the progress window: its Bundrop not rescued yet, its coin icons playing the
    // level's coins got as collected.
    [Fact]
    public void TouchingAWorldMapPortal_ShowsItsLevelsProgress()
    {
        GameStart.ToMainMenu();
        cEntity player = InputTests.EnterWithKeyboard();
        DBLevel.get(Level.Cutemellow_Lv02_MushroomCavern).mCoinGot___KindaNeededAsPatchedInForLevelProgress[1] = true;
        GameObject go = InputTests.Place(3f);
        cMapObjectType_Portal portal = go.AddComponent<cMapObjectType_Portal>();
        portal.mDestination = Level.Cutemellow_Lv02_MushroomCavern;
        portal.m_BundropSwitch = DBSwitchTQ.GlobalSwitch.Bundrop_1_5;
        go.SetActive(true);

        InputTests.Walk(player, KeyCode.D, 2f);
        cWindow_PortalProgressIndicator w = cWindow_PortalProgressIndicator.mSpecificClassInstance;
        Assert.True(cWindow_PortalProgressIndicator.isActive() && w.mCanvasGroupFader.GetComponent<CanvasGroup>().alpha == 1f);
        FieldInfo anim = typeof(cUnityAnimationHelper).GetField("mCurrentlyPlayingAnimation", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.True(w.mBundrop_MainObject.activeSelf && w.mBundrop_Image_NotCollected.enabled);   // its Bundrop not rescued yet
        Assert.Equal(new[] { false, true, false, false, false }, w.mCollectableCoins.Select(c => (string)anim.GetValue(c.mAnimationHelper) == "CollectableCoinGUI_Collect"));
        Assert.Equal(Level.Cutemellow_WorldMap, cLevelManager.mCurrentLevelData.mSceneEnum);
        Assert.Empty(EngineHost.Exceptions);
    }
}
