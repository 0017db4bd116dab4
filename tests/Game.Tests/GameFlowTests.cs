/*
 * Runs a new slot-0 game through the host's frames, with saves in GameStart's temporary folder,
 * and checks what the game keeps or writes as play goes on and ends. The tests cover the played
 * time and its return trip to the main menu, the pause menu's exit question, the save file written
 * on entry and by a next-frame request, and the sound replay guard. A return to the menu takes
 * several frames, so UntilMainMenu polls press-start readiness for up to 600 frames.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Level = DBLevelTQ.levelSceneEnum;

// Leaving and saving the game, in the level scene the start registers: the frame loop, the return
// to the main menu, the pause menu, the in-game save and autosave; and the sound play counts.
[Collection("engine")]
public class GameFlowTests
{
    /// <summary>
    /// Slot 0's save file. The save tests delete it and wait for it to appear again.
    /// </summary>
    static string SaveFile { get { return Path.Combine(GameStart.SaveFolder, "SaveData", "gameBin5_FA_Relb_0.txt"); } }
    /// <summary>
    /// Total played seconds from the save's hour, minute and second fields: 0 h, 1 m, 5 s gives 65.
    /// The cast means any other save type throws.
    /// </summary>
    static int Seconds(cGameSaveData s) { cGameSaveDataTQ t = (cGameSaveDataTQ)s; return t.mTimePlayed_H * 3600 + t.mTimePlayed_M * 60 + t.mTimePlayed_S; }
    static cClickInfo Click() { return new cClickInfo(cPlayer.getMainPlayer()) { mIsMouse = true, mMouse_LeftClick = true }; }

    // Frames until the main menu's press-start takes clicks again.
    static void UntilMainMenu()
    {
        // Caps the wait so a menu that never returns fails the assertion instead of hanging.
        int frame = 0;
        while (!cWindow_MainMenu_GameSaveSlots.isOnPressStart_AndReadyToRecieveClicks() && frame++ < 600) EngineHost.RunFrame();
        Assert.True(frame < 600, "the main menu never came back");
    }

    [Fact]
    public void FrameLoop_AdvancesPlayedTime_ReturnToMainMenuSavesIt()
    {
        GameStart.ToMainMenu();
        GameStart.EnterGame();
        GameStart.Frames(200);   // over three seconds of play
        int played = Seconds(cGameSaveManager.mCurrentGameSave);
        Assert.True(played >= 3, "played time: " + played);

        // Only a request: the game state is torn down over the following frames.
        cActionManager.processAction(new cAction(cActionManager.ACTION_GAMESTATE_GAME_GOBACKTOMAINMENU_REQUEST));
        UntilMainMenu();
        Assert.Null(cAppState_Game.mSpecificClassInstance);
        Assert.True(cCore.isInMainMenu());

        // Slot 0 holds the game just left. Its reloaded time, at least the time seen in play,
        // shows the return saved it.
        GameStart.PastGate();   // the headers are read from the files again
        Assert.True(Seconds(cGameSaveManager.mGameSaveData[0]) >= played);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PauseMenu_Exit_NoStaysInTheGame_YesReturnsToMainMenu()
    {
        GameStart.ToMainMenu();
        GameStart.EnterGame();
        cWindow_PauseMenu pause = cWindow_PauseMenu.mSpecificClassInstance;
        EngineHost.PressKey(KeyCode.Escape);
        GameStart.Frames(2);
        Assert.True(pause.mIsActive);
        Assert.Equal(cWindow_PauseMenu.enumExitType.exitToMainMenu, cWindow_PauseMenu.m_ExitType_Current);   // the world map is top-down

        cWindow_Message message = cWindow_Message.mSpecificClassInstance;
        pause.button_HandleClick(pause.m_Button_Exit, Click());
        // Exit only asks. The game goes on until the message's Yes.
        Assert.Equal(cActionManager.GAME_EXIT_FROM_PAUSE_MENU, GameStart.Message().mActionOnYesPressed.mActionIndex);
        message.button_HandleClick(message.mButton_No, Click());
        // Ninety frames give a wrongly started exit time to show before the check.
        GameStart.Frames(90);
        Assert.True(cCore.isInGame() && cAppState_Game.mSpecificClassInstance != null);

        pause.button_HandleClick(pause.m_Button_Exit, Click());
        message.button_HandleClick(message.mButton_Yes, Click());
        // Yes hides the pause menu at once, while the return itself still takes frames.
        Assert.False(pause.mIsActive);
        UntilMainMenu();
        Assert.Null(cAppState_Game.mSpecificClassInstance);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SaveOnEntry_AndAutosave_InATopDownLevel_NotInASideViewOne()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        Assert.True(File.Exists(SaveFile));   // saved on entry

        File.Delete(SaveFile);
        // The request saves one frame late: no file after the first frame, the file after the
        // second.
        cActionManager.processAction(cAction.crSaveNextFrame());
        GameStart.Frames(1);
        Assert.False(File.Exists(SaveFile));
        GameStart.Frames(1);
        Assert.True(File.Exists(SaveFile));

        // A side-view level: neither its entry nor an autosave saves.
        File.Delete(SaveFile);
        cGameChanger.portal_Request_Manual(player, Level.Cutemellow_Lv00_Tutorial, 0);
        GameStart.Frames(120);
        // Confirms the portal led to a side-view level, so the missing file below is about that
        // kind of level.
        Assert.Equal(DBLevel.BASETYPE_SIDESCROLLING, cLevelManager.mCurrentLevelData.mBaseType);
        Assert.True(cAppState_Game.mSpecificClassInstance.m_IsReady);
        cActionManager.processAction(cAction.crSaveNextFrame());
        // Three frames are past the one-frame delay seen above, so the file's absence means no
        // save was made.
        GameStart.Frames(3);
        Assert.False(File.Exists(SaveFile));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Sound_PlayedAgainAtOnceIsRefused_PlaysAgainAfterItsWait()
    {
        GameStart.ToMainMenu();
        GameStart.EnterGame();
        // The sound table's data (file name, variations) is art not here: one sound gets one file.
        cAudioSFX_NewData coin = DBAudioSFX_SO.mInstance.mSFX_MapObject[(int)DBAudioSFX_SO.enumMapObject.mo_CoinCollect];
        // Gives the sound one file before Init, since the table's file data is absent here.
        coin.mFileName = "coin"; coin.mVariations = 1; coin.Init();
        cAction play = cAction.crPlaySFX(DBAudioSFX_SO.enumMapObject.mo_CoinCollect);

        cActionManager.processAction(play);
        // A counter of 0 after one play means no further play of it is allowed yet.
        Assert.Equal(0, coin.mSFXCanPlayAgain_ProtectionEnabled_NumberSimult_Current);
        int queued = cAudioSFX.mSFX_CanPlayAgainArray_Total;
        cActionManager.processAction(play);
        // The refused play adds no entry to the replay-wait array.
        Assert.Equal(queued, cAudioSFX.mSFX_CanPlayAgainArray_Total);   // refused

        GameStart.Frames(12);   // past the 0.18 s wait
        // The wait over, the counter is back to 1, and the next play takes it to 0 again.
        Assert.Equal(1, coin.mSFXCanPlayAgain_ProtectionEnabled_NumberSimult_Current);
        cActionManager.processAction(play);
        Assert.Equal(0, coin.mSFXCanPlayAgain_ProtectionEnabled_NumberSimult_Current);
        Assert.Empty(EngineHost.Exceptions);
    }
}
