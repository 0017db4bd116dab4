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
    static bool started;

    public static void ToMainMenu()
    {
        if (SaveFolder != null && Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
        SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", SaveFolder);
        // The game's statics (tables, players, cached prefabs) outlive a reset, so the engine is
        // reset once; later starts load the first scene again, keeping what DontDestroyOnLoad keeps
        // (player 1's entity with its inventory among them). As on the menu, no player controls it.
        // A game state an earlier test entered is left as the return to the main menu leaves it.
        if (!started) { EngineHost.Reset(); Program.RegisterAll(); started = true; }
        else { cPlayer.getMainPlayer().setCurrentlyControllingEntity(null); cCore.setIsInMainMenu(); }
        // A message an earlier test left open is closed as its window closes it: the pooled
        // entries (static) are released and the game timer's message pause is lifted.
        if (cWindow_Message.mSpecificClassInstance != null) cWindow_Message.mSpecificClassInstance.setActive(false);
        EngineHost.Exceptions.Clear();
        EngineHost.LoadFirstScene(Program.SCENE_LAUNCHER);
        int frame = 0;
        while (!cWindow_MainMenu_GameSaveSlots.isOnPressStart_AndReadyToRecieveClicks() && frame++ < 1200) EngineHost.RunFrame();
        Assert.True(frame < 1200, "press-start never became ready");
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineHost.RunFrame();
    }

    // Player 1 entering the game: on a level (made current as a level change makes it; its scene
    // lies past the gate; no world test travels to it), with the level scene's window set,
    // controlling its entity.
    public static cEntity EnterGame()
    {
        cEntity e = cGameSaveManager.playerEntity_Get(0, true);
        cSpawnManager.spawnPlayerWindowCollection();
        cPlayer.getMainPlayer().initFromEnterGame();
        cPlayer.getMainPlayer().setCurrentlyControllingEntity(e, true);
        cLevelManager.loadLevel((int)DBLevelTQ.levelSceneEnum.Cutemellow_WorldMap);
        return e;
    }

    // What the message window was last asked to show.
    public static cWindow_Message_Entry Message() { return cWindow_Message.mSpecificClassInstance.mWindowMessageEntry_Current; }
}
