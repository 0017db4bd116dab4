using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start as the host runs it, up to the press-start screen of the main menu: every table is
// loaded. Saves go to a fresh temporary folder. The jobs' tests begin from here, behind the Steam
// gate, which they leave shut.
static class GameStart
{
    public static string SaveFolder;

    public static void ToMainMenu()
    {
        SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", SaveFolder);
        EngineHost.Reset();
        Program.RegisterAll();
        EngineHost.LoadFirstScene(Program.SCENE_LAUNCHER);
        int frame = 0;
        while (!cWindow_MainMenu_GameSaveSlots.isOnPressStart_AndReadyToRecieveClicks() && frame++ < 1200) EngineHost.RunFrame();
        Assert.True(frame < 1200, "press-start never became ready");
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineHost.RunFrame();
    }
}
