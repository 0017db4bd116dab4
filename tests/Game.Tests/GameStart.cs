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
        // (player 1's entity with its inventory among them). A game an earlier test entered is
        // left the game's way first, back to the main menu.
        if (!started) { EngineHost.Reset(); Program.RegisterAll(); started = true; }
        else if (cAppState_Game.mSpecificClassInstance != null)
        {
            cAppState_Game.mReturnToMainMenuRequested = true;
            for (int i = 0; i < 10 && cAppState_Game.mSpecificClassInstance != null; i++) EngineHost.RunFrame();
        }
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

    static cWindow_MainMenu_GameSaveSlots Menu { get { return cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance; } }
    public static void Click(cGUIButton b) { Menu.button_HandleClick(b, new cClickInfo(cPlayer.getMainPlayer()) { mIsMouse = true, mMouse_LeftClick = true }); }

    // What the press-start step does past the gate: read the three slot headers, show the slot list.
    public static void PastGate()
    {
        Menu.setPlayer(cPlayer.getMainPlayer());
        cGameSaveManager.setAllHeadersHaveBeenLoaded_False();
        for (int g = 0; g < 3; g++) cGameSaveManager.load_HeaderData(g, true);
        Menu.state_Set(cWindow_MainMenu_GameSaveSlots.STATE_CHOOSE_GAME_SAVE);
        Frames(2);
    }

    // Types the text on the keyboard, one key a frame (shift held for capitals; '\n' is Return).
    public static void Type(string text)
    {
        foreach (char c in text)
        {
            EngineHost.SetKey(KeyCode.LeftShift, char.IsUpper(c));
            EngineHost.PressKey(c == '\n' ? KeyCode.Return : (KeyCode)char.ToLower(c));
            Frames(1);
        }
        EngineHost.SetKey(KeyCode.LeftShift, false);
    }

    // Slot 0, player creation: the name button, the name typed and confirmed with Return (the
    // entry's action 24 sets it), the mode button if one is given, enter: the new game is made
    // and saved.
    public static void NewGame(string name, cGUIModule_ModeButton mode = null)
    {
        cGUIModule_PlayerCreation creation = Menu.mPlayerCreationModule;
        Click(Menu.mButton_GaveSaveSlot[0]);
        Frames(2);
        Assert.Equal(cWindow_MainMenu_GameSaveSlots.STATE_PLAYERCREATION, Menu.mCurrentState);
        Click(creation.mButton_Name);
        Frames(2);
        Type(name + "\n");
        Assert.Equal(name, creation.mPlayer_Name);
        if (mode != null) Click(mode.mButton);
        Click(Menu.mButton_EnterGame);
        Frames(4);
        Assert.Equal(cWindow_MainMenu_GameSaveSlots.STATE_ENTER_GAME, Menu.mCurrentState);
    }

    // Enter on the chosen slot: the screen fades, the saved level's scene loads and its game state
    // starts. Returns player 1's entity.
    public static cEntity Enter()
    {
        Click(Menu.mButton_EnterGame);
        int frame = 0;
        while ((cAppState_Game.mSpecificClassInstance == null || !cAppState_Game.mSpecificClassInstance.m_IsReady) && frame++ < 600) EngineHost.RunFrame();
        Assert.True(cCore.isInGame(), "the level never started");
        return cGameSaveManager.playerEntity_Get(0);
    }

    // A new game in slot 0, entered: player 1 in the start level, controlling its entity.
    public static cEntity EnterGame()
    {
        PastGate();
        NewGame("Player");
        return Enter();
    }

    // What the message window was last asked to show.
    public static cWindow_Message_Entry Message() { return cWindow_Message.mSpecificClassInstance.mWindowMessageEntry_Current; }
}
