using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The start through the host's registry and the player loop. The tests touch the engine's static
// state (scenes, Screen, the working directory), so they run one after the other.
[Collection("engine")]
public class StartTests
{
    [Fact]
    public void Start_LoadsEveryStage_ReachesMainMenu_AndStopsAtSteamGate()
    {
        GameStart.ToMainMenu();
        EngineHost.PressKey(KeyCode.Return);
        GameStart.Frames(10);

        Assert.Empty(EngineHost.Exceptions);
        Assert.True(cCore.mHasLoadedAppResources);
        Assert.Equal(cCore.mLoadingResourcesStages_Max, cCore.mLoadingResourcesStages_Current);
        Assert.Equal(101, DBItem.mTotal);
        Assert.Equal(100, DBCard.mTotal);
        Assert.Equal(111, DBCharacter.mTotal);
        Assert.Equal(129, DBSwitch.mTotal);
        Assert.True(cCore.isInMainMenu());

        // The Steam stand-in has no ID: the code's own error is requested with its restart
        // action, and the save headers are not loaded.
        cWindow_Message_Entry shown = GameStart.Message();
        Assert.StartsWith("Could not initialise Steam!", shown.mDescription);
        Assert.Equal(cActionManager.ACTION_SYSTEMBUTTON_STEAM_RESTARTGAME, shown.mActionOnYesPressed.mActionIndex);
        Assert.Equal(cASyncManager.STATE_MAINMENU_PRESSSTART_LOADGAMESAVEHEADERS, cASyncManager.mCurrentState);
    }

    // Past press-start, the exit button asks yes or no: no stays, yes quits (on the next frame).
    [Fact]
    public void ExitButton_NoStays_YesQuitsTheApplication()
    {
        GameStart.ToMainMenu();
        GameStart.PastGate();
        cWindow_MainMenu_GameSaveSlots menu = cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance;
        cWindow_Message message = cWindow_Message.mSpecificClassInstance;
        try
        {
            GameStart.Click(menu.mButton_ExitApplication);
            Assert.Equal(cActionManager.ACTION_SYSTEMBUTTON_EXITGAME, GameStart.Message().mActionOnYesPressed.mActionIndex);
            message.button_HandleClick(message.mButton_No, SaveTests.Mouse);
            GameStart.Frames(2);
            Assert.False(EngineHost.QuitRequested);
            Assert.Equal(cWindow_MainMenu_GameSaveSlots.STATE_CHOOSE_GAME_SAVE, menu.mCurrentState);

            GameStart.Click(menu.mButton_ExitApplication);
            message.button_HandleClick(message.mButton_Yes, SaveTests.Mouse);
            GameStart.Frames(1);
            Assert.True(EngineHost.QuitRequested);
            Assert.Empty(EngineHost.Exceptions);
        }
        finally
        {
            // As a new process has it: no quit requested of the game or of the host.
            typeof(cCore).GetField("mCloseApplicationRequest", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            typeof(EngineHost).GetProperty(nameof(EngineHost.QuitRequested)).SetValue(null, false);
        }
    }

    [Fact]
    public void Launcher_UsesSettingsFile_AndFallsBackWhenItIsMissing()
    {
        GameStart.ToMainMenu();
        string previous = Directory.GetCurrentDirectory();
        string dir = Path.Combine(Path.GetTempPath(), "game-launcher-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            Directory.SetCurrentDirectory(dir);
            cAppState_Launcher launcher = new GameObject("Launcher").AddComponent<cAppState_Launcher>();

            Screen.SetResolution(800, 600, true);
            launcher.launcher_ReadLaunchSettings();
            Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));

            File.WriteAllText(cAppState_Launcher.LAUNCHER_SETTINGS_FILENAME, "1920\n1080\n60\nTrue\n");
            launcher.launcher_ReadLaunchSettings();
            Assert.Equal((1920, 1080, true), (Screen.width, Screen.height, Screen.fullScreen));
        }
        finally
        {
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(dir, true);
        }
    }
}
