using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Item = DBItemTQ.item;
using W = cWindow_MainMenu_GameSaveSlots;

// New game, save and load, the save-slot window, the options and settings files and the message
// queue, behind the Steam gate: each test starts where the game goes once it has a Steam ID (the slot
// headers read, the slot list up).
[Collection("engine")]
public class SaveTests
{
    static W Menu { get { return W.mSpecificClassInstance; } }
    static cGUIModule_PlayerCreation Creation { get { return Menu.mPlayerCreationModule; } }
    static cEntity Entity(int i) { return cGameSaveManager.playerEntity_Get(i); }
    static string SaveFile(int slot) { return Path.Combine(GameStart.SaveFolder, "SaveData", "gameBin5_FA_Relb_" + slot + ".txt"); }
    internal static cClickInfo Mouse { get { return new cClickInfo(cPlayer.getMainPlayer()) { mIsMouse = true, mMouse_LeftClick = true }; } }
    // The button a window built on the given transform.
    internal static cGUIButton ButtonOn(cWindow w, Transform t)
    {
        for (int i = 0; i < w.mContainer_Buttons.mTotal; i++)
            if (((cGUIButton)w.mContainer_Buttons.mData[i]).mGameObject == t.gameObject) return (cGUIButton)w.mContainer_Buttons.mData[i];
        return null;
    }

    [Fact]
    public void NewGame_InEmptySlot_SetsUpThePartyAndSavesIt_ThenEntersTheStartLevel()
    {
        GameStart.ToMainMenu();
        GameStart.PastGate();
        GameStart.NewGame("Tester", Creation.mModeButton_HardMode);

        cEntity p1 = Entity(0), p2 = Entity(1), companion = Entity(2);
        Assert.Equal(("Tester", cPlayerData.TYPE_MAIN_PLAYER, cPlayerData.STATE_ACTIVE_IN_PARTY), (p1.mPlayerData.mPlayerName, p1.mPlayerData.mPlayerType, p1.mPlayerData.mPlayerState));
        Assert.Equal(Menu.mPlayerCreationModule.mPlayer_HairType, p1.mPlayerData.mHairType);
        Assert.True(p1.mStatHP_ > 0 && p1.mStatHP_ == p1.mStatTHP);
        Assert.Equal((cNewGameManagerTQ.PLAYER2_DEFAULT_NAME_FIRSTTIMEACTIVATED_DECTED_DONTCHANGETHIS, cPlayerData.TYPE_PLAYER_2, cPlayerData.STATE_BENCHED_AND_HIDDEN), (p2.mPlayerData.mPlayerName, p2.mPlayerData.mPlayerType, p2.mPlayerData.mPlayerState));
        Assert.Equal(("Nameless", cPlayerData.TYPE_AI_COMPANION), (companion.mPlayerData.mPlayerName, companion.mPlayerData.mPlayerType));
        Assert.Same(companion, cGameSaveManager.playerEntity_GetFirstCompanionEntity());
        Assert.Equal((10, 30, 1), (cTimeOfDayManager.mHour, cTimeOfDayManager.mMinute, cTimeOfDayManager.mDayOfWeek));
        Assert.True(cGameSettings.MODE_HARDMODE && !cGameSettings.MODE_EASYMODE);

        cGameSaveData save = cGameSaveManager.mCurrentGameSave;
        Assert.Equal(0, save.mIndexInContainer_);
        Assert.True(save.isValid());
        Assert.Equal(DBLevelTQ.levelSceneEnum.Cutemellow_WorldMap, save.mCurrentSavedLevelEnum);
        Assert.True(File.Exists(SaveFile(0)));

        // Enter: the screen fades, the saved start level's scene loads and its game state starts.
        GameStart.Enter();
        Assert.Equal(DBLevelTQ.levelSceneEnum.Cutemellow_WorldMap, cLevelManager.mCurrentLevelData.mSceneEnum);
        Assert.Same(p1, cPlayer.getMainPlayer().mCurrentlyControllingEntity);
        Assert.Empty(EngineHost.Exceptions);
        cGameSettings.MODE_HARDMODE = false;   // a static: the other tests play in normal mode
    }

    // The new game places the companion at its starting position, which is where it spawns.
    [Fact]
    public void NewGame_TheCompanionSpawnsAtItsStartingPosition()
    {
        GameStart.ToMainMenu();
        GameStart.PastGate();
        GameStart.NewGame("Spawner");
        cMapPosition start = ((cNewGameManagerTQ)cNewGameManager.mInstance).NEWGAME_COMPANION_STARTINGPOSITION;
        Assert.True(Entity(2).mPlayerData.mSpawnPosition.isSameAs(start), Entity(2).mPlayerData.mSpawnPosition.toString());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SaveThenLoadFromTheSlot_RestoresThePlayersState()
    {
        GameStart.ToMainMenu();
        GameStart.PastGate();
        GameStart.NewGame("Saver", Creation.mModeButton_SpeedRun);
        cEntity p1 = Entity(0);
        cActionManager.processAction(cAction.crItemGive(Item.ufo_Body_04, 3), p1);
        cActionManager.processAction(new cAction(cActionManager.GAME_EXPERIENCE_GIVE, 0, 5000f), p1);
        cActionManager.processAction(new cAction(cActionManager.GAME_SWITCH_PROCESSSWITCH, (int)DBSwitchTQ.GlobalSwitch.Bundrop_1_3), p1);
        int level = p1.mPlayerData.mLevel;
        Assert.True(level > 0);
        Assert.True(cGameSaveManager.saveCurrentGame_NEW_New(true));

        // Back to the slot list (which resets the world), then the slot is chosen again: it loads.
        Menu.button_HandleCancelOrBackRequest(new cClickInfo(cPlayer.getMainPlayer()));
        GameStart.Frames(2);
        Assert.False(DBSwitch.getSafeIndex((int)DBSwitchTQ.GlobalSwitch.Bundrop_1_3).mIsActive || cGameSettings.MODE_SPEEDRUN);
        GameStart.Click(Menu.mButton_GaveSaveSlot[0]);
        GameStart.Frames(4);

        Assert.Equal(W.STATE_ENTER_GAME, Menu.mCurrentState);
        p1 = Entity(0);
        Assert.Equal(("Saver", level), (p1.mPlayerData.mPlayerName, p1.mPlayerData.mLevel));
        Assert.Equal(3, p1.mInventory.getQuantity(DBItem.get(Item.ufo_Body_04)));
        Assert.True(DBSwitch.getSafeIndex((int)DBSwitchTQ.GlobalSwitch.Bundrop_1_3).mIsActive && cGameSettings.MODE_SPEEDRUN);
        Assert.Equal(cPlayerData.TYPE_AI_COMPANION, Entity(2).mPlayerData.mPlayerType);
        Assert.Empty(EngineHost.Exceptions);
        cGameSettings.MODE_SPEEDRUN = false;
    }

    [Fact]
    public void SlotHeaders_ShowTheSave_AndDeleteEmptiesTheSlot()
    {
        GameStart.ToMainMenu();
        GameStart.PastGate();
        GameStart.NewGame("Header", Creation.mModeButton_HardMode);

        // Back to press-start and past it again: the headers are read from the files.
        cClickInfo back = new cClickInfo(cPlayer.getMainPlayer());
        Menu.button_HandleCancelOrBackRequest(back);
        Menu.button_HandleCancelOrBackRequest(back);
        Assert.Equal(W.STATE_PRESS_START, Menu.mCurrentState);
        GameStart.PastGate();
        cGameSaveData[] slots = cGameSaveManager.mGameSaveData;
        Assert.True(slots[0].isValid() && slots[0].mMode_PreviewOnly_HardMode);
        Assert.Equal("Header", Entity(0).mPlayerData.mPlayerName);
        Assert.False(slots[1].isValid() || slots[2].isValid());

        // Chosen, then deleted after the yes/no question: the file moves to SaveData_Deleted.
        GameStart.Click(Menu.mButton_GaveSaveSlot[0]);
        GameStart.Frames(4);
        GameStart.Click(Menu.mButton_DeleteSave);
        Assert.Equal(cActionManager.ACTION_GAMESTATE_MAINMENU_DELETECURRENTGAME, GameStart.Message().mActionOnYesPressed.mActionIndex);
        cWindow_Message.mSpecificClassInstance.button_OKClicked();
        GameStart.Frames(3);

        Assert.Equal(W.STATE_CHOOSE_GAME_SAVE, Menu.mCurrentState);
        Assert.False(slots[0].isValid());
        Assert.False(File.Exists(SaveFile(0)));
        Assert.Single(Directory.GetFiles(Path.Combine(GameStart.SaveFolder, "SaveData_Deleted"), "gameBin5_FA_Relb_0_DEL_*.txt"));
        GameStart.Click(Menu.mButton_GaveSaveSlot[0]);
        GameStart.Frames(2);
        Assert.Equal(W.STATE_PLAYERCREATION, Menu.mCurrentState);
        Assert.Empty(EngineHost.Exceptions);
        cGameSettings.MODE_HARDMODE = false;
    }

    [Fact]
    public void CutOrOtherVersionSaves_AreNotLoaded()
    {
        GameStart.ToMainMenu();
        GameStart.PastGate();
        GameStart.NewGame("Broken");
        byte[] full = File.ReadAllBytes(SaveFile(0));
        File.WriteAllBytes(SaveFile(0), full[..(full.Length * 2 / 3)]);   // cut off after the header
        File.WriteAllBytes(SaveFile(1), System.BitConverter.GetBytes(6));   // older than any version read
        System.BitConverter.GetBytes(22).CopyTo(full, 0);
        File.WriteAllBytes(SaveFile(2), full);                                // newer than this game
        Menu.button_HandleCancelOrBackRequest(new cClickInfo(cPlayer.getMainPlayer()));
        GameStart.PastGate();

        // The cut save shows as a save, but loading it fails and the slot list comes back.
        cGameSaveData[] slots = cGameSaveManager.mGameSaveData;
        Assert.True(slots[0].isValid());
        Assert.False(slots[1].isValid() || slots[2].isValid());
        GameStart.Click(Menu.mButton_GaveSaveSlot[0]);
        GameStart.Frames(4);
        Assert.Equal(W.STATE_CHOOSE_GAME_SAVE, Menu.mCurrentState);

        // Other versions count as empty slots: choosing one starts player creation.
        GameStart.Click(Menu.mButton_GaveSaveSlot[2]);
        GameStart.Frames(2);
        Assert.Equal(W.STATE_PLAYERCREATION, Menu.mCurrentState);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Options_ChangedInTheOptionsWindow_AreSavedToTheConfigFile_AndReadBackAtStart()
    {
        GameStart.ToMainMenu();
        GameStart.PastGate();
        bool shake = cGameSettings.CAMERA_SHAKE_ENABLED;
        cGameSettings.AUDIO_VOLUMEMULT_MUSIC = 0.5f;   // as a config file may have set it
        GameStart.Click(Menu.mButton_Options);
        cWindow_Options options = cWindow_Options.mSpecificClassInstance;
        Assert.True(options.mIsActive);
        options.button_HandleClick(ButtonOn(options, options.mT_Button_CameraShake), Mouse);
        options.button_HandleClick(ButtonOn(options, options.mT_Button_MusicSimple), Mouse);
        options.button_HandleClick(ButtonOn(options, options.mT_Button_Submit), Mouse);   // closes and saves
        Assert.False(options.mIsActive);

        // The next start: load stage 0 reads the file over what is in memory.
        cGameSettings.CAMERA_SHAKE_ENABLED = shake;
        cGameSettings.AUDIO_VOLUMEMULT_MUSIC = 1f;
        Assert.True(cConfigManager.loadConfig());
        Assert.Equal((!shake, 0.6f), (cGameSettings.CAMERA_SHAKE_ENABLED, (float)System.Math.Round(cGameSettings.AUDIO_VOLUMEMULT_MUSIC, 3)));
        Assert.Empty(EngineHost.Exceptions);
        cGameSettings.CAMERA_SHAKE_ENABLED = shake;
    }

    // At the main menu past the gate, the options window's keyboard remap button is clicked.
    static cWindow_Options OpenKeyboardRemap()
    {
        GameStart.ToMainMenu();
        GameStart.PastGate();
        GameStart.Click(Menu.mButton_Options);
        cWindow_Options options = cWindow_Options.mSpecificClassInstance;
        options.button_HandleClick(ButtonOn(options, options.mT_Button_Input_KeyboardRemap), Mouse);
        return options;
    }

    [Fact]
    public void KeyboardRemap_FromTheOptionsWindow_IsSaved_AndReadAtTheNextPressStart()
    {
        cWindow_Options options = OpenKeyboardRemap();
        cWindow_KeyboardRemap keys = cWindow_KeyboardRemap.mSpecificClassInstance;
        Assert.True(keys.mIsActive && !options.mIsActive);

        // Each action in turn takes the key pressed (A, B, C, ...); the last one saves.
        GameStart.Frames(40);
        for (int i = 0; i < keys.mButtonData.Length; i++) { EngineHost.PressKey(KeyCode.A + i); GameStart.Frames(20); }
        Assert.False(keys.mIsActive);
        Assert.Equal(KeyCode.B, cWindow_KeyboardRemap.mButtonKB_Interact.mResolvedKeycode);

        // The next run: default bindings, and no load tried yet (the statics of a new process);
        // back at press-start, the file is read.
        keys.preset_AsDefaultPC();
        typeof(cWindow_KeyboardRemap).GetField("mHasAttemptedToLoadedAUserSetting", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Menu.button_HandleCancelOrBackRequest(new cClickInfo(cPlayer.getMainPlayer()));
        GameStart.Frames(2);
        Assert.Equal(W.STATE_PRESS_START, Menu.mCurrentState);
        Assert.Equal(KeyCode.B, cWindow_KeyboardRemap.mButtonKB_Interact.mResolvedKeycode);
        Assert.Equal(KeyCode.A + keys.mButtonData.Length - 1, keys.mButtonData[keys.mButtonData.Length - 1].mResolvedKeycode);
        Assert.Empty(EngineHost.Exceptions);
        keys.preset_AsDefaultPC();   // the bindings are statics: the other tests keep the defaults
    }

    // A remap made at the main menu, then the main menu's scene loaded again (a new remap window):
    // opening the keyboard remap from its options window keeps the session's keys.
    [Fact]
    public void KeyboardRemap_KeepsTheSessionsKeys_WhenTheNextScenesRemapWindowOpens()
    {
        OpenKeyboardRemap();
        cWindow_KeyboardRemap keys = cWindow_KeyboardRemap.mSpecificClassInstance;
        GameStart.Frames(40);
        for (int i = 0; i < keys.mButtonData.Length; i++) { EngineHost.PressKey(KeyCode.A + i); GameStart.Frames(20); }
        Assert.Equal(KeyCode.B, cWindow_KeyboardRemap.mButtonKB_Interact.mResolvedKeycode);

        OpenKeyboardRemap();
        Assert.NotSame(keys, cWindow_KeyboardRemap.mSpecificClassInstance);
        keys = cWindow_KeyboardRemap.mSpecificClassInstance;
        Assert.True(keys.mIsActive);
        Assert.Equal(KeyCode.B, cWindow_KeyboardRemap.mButtonKB_Interact.mResolvedKeycode);
        keys.setActive(false);
        Assert.Empty(EngineHost.Exceptions);
        keys.preset_AsDefaultPC();   // the bindings are statics: the other tests keep the defaults
    }

    // Three questions queued, the newest shown first, each with its own yes and no actions (a
    // switch toggled): answered yes, no, yes, each runs its own action, none another's.
    [Fact]
    public void QueuedMessages_EachAnswerRunsItsOwnMessagesAction()
    {
        GameStart.ToMainMenu();
        GameStart.PastGate();
        cWindow_Message m = cWindow_Message.mSpecificClassInstance;
        System.Func<DBSwitchTQ.GlobalSwitch, cAction> toggle = s => new cAction(cActionManager.GAME_SWITCH_PROCESSSWITCH, (int)s);
        DBSwitchTQ.GlobalSwitch first = DBSwitchTQ.GlobalSwitch.Bundrop_1_1, second = DBSwitchTQ.GlobalSwitch.Bundrop_1_2,
            third = DBSwitchTQ.GlobalSwitch.Bundrop_1_3, wrong = DBSwitchTQ.GlobalSwitch.Bundrop_1_4;
        m.reqNew_YES_NO(cPlayer.getMainPlayer(), "First?", toggle(first), toggle(wrong));
        m.reqNew_YES_NO(cPlayer.getMainPlayer(), "Second?", toggle(wrong), toggle(second));
        m.reqNew_YES_NO(cPlayer.getMainPlayer(), "Third?", toggle(third), toggle(wrong));

        Assert.Equal("Third?", GameStart.Message().mDescription);
        m.button_HandleClick(m.mButton_Yes, Mouse);
        Assert.Equal("Second?", GameStart.Message().mDescription);
        m.button_HandleClick(m.mButton_No, Mouse);
        Assert.Equal("First?", GameStart.Message().mDescription);
        m.button_HandleClick(m.mButton_Yes, Mouse);

        Assert.False(m.mIsActive);
        Assert.Equal((true, true, true, false), (DBSwitch.getSafeIndex((int)first).mIsActive, DBSwitch.getSafeIndex((int)second).mIsActive,
            DBSwitch.getSafeIndex((int)third).mIsActive, DBSwitch.getSafeIndex((int)wrong).mIsActive));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ConfigFile_MissingOrOfAnOlderFormat_ReadsWhatItHas()
    {
        GameStart.ToMainMenu();
        cGameSettings.AUDIO_VOLUMEMULT_MUSIC = 0.4f;
        cGUI_UserScale.mTargetScale = 1.3f;

        // No file: nothing is read, and the UI scale goes back to its default.
        Assert.False(cConfigManager.loadConfig());
        Assert.Equal((0.4f, 0.9f), (cGameSettings.AUDIO_VOLUMEMULT_MUSIC, cGUI_UserScale.mTargetScale));

        // Format 8, from before the UI scale was kept: its fields are read, the scale stays.
        Directory.CreateDirectory(GameStart.SaveFolder);
        using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(GameStart.SaveFolder, "configB.txt"))))
        {
            w.Write(8); w.Write(true); w.Write(true); w.Write(false); w.Write(false);
            w.Write(0.7f); w.Write(0.6f); w.Write(false); w.Write(false);
        }
        cGUI_UserScale.mTargetScale = 1.3f;
        Assert.True(cConfigManager.loadConfig());
        Assert.Equal((0.7f, 0.6f, 1.3f), (cGameSettings.AUDIO_VOLUMEMULT_MUSIC, cGameSettings.AUDIO_VOLUMEMULT_SFX, cGUI_UserScale.mTargetScale));
    }
}
