using System.IO;
using UnityEngine;
using Xunit;
using Item = DBItemTQ.item;
using W = cWindow_MainMenu_GameSaveSlots;

// New game, save and load, the save-slot window and the settings files, behind the Steam gate: each
// test starts where the game goes once it has a Steam ID (the slot headers read, the slot list up).
[Collection("engine")]
public class SaveTests
{
    static W Menu { get { return W.mSpecificClassInstance; } }
    static cEntity Entity(int i) { return cGameSaveManager.playerEntity_Get(i); }
    static string SaveFile(int slot) { return Path.Combine(GameStart.SaveFolder, "SaveData", "gameBin5_FA_Relb_" + slot + ".txt"); }

    [Fact]
    public void NewGame_InEmptySlot_SetsUpThePartyAndSavesIt_ThenEntersTheStartLevel()
    {
        GameStart.ToMainMenu();
        GameStart.PastGate();
        GameStart.NewGame("Tester", true);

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

    [Fact]
    public void SaveThenLoadFromTheSlot_RestoresThePlayersState()
    {
        GameStart.ToMainMenu();
        GameStart.PastGate();
        GameStart.NewGame("Saver");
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
        Assert.False(DBSwitch.getSafeIndex((int)DBSwitchTQ.GlobalSwitch.Bundrop_1_3).mIsActive);
        GameStart.Click(Menu.mButton_GaveSaveSlot[0]);
        GameStart.Frames(4);

        Assert.Equal(W.STATE_ENTER_GAME, Menu.mCurrentState);
        p1 = Entity(0);
        Assert.Equal(("Saver", level), (p1.mPlayerData.mPlayerName, p1.mPlayerData.mLevel));
        Assert.Equal(3, p1.mInventory.getQuantity(DBItem.get(Item.ufo_Body_04)));
        Assert.True(DBSwitch.getSafeIndex((int)DBSwitchTQ.GlobalSwitch.Bundrop_1_3).mIsActive);
        Assert.Equal(cPlayerData.TYPE_AI_COMPANION, Entity(2).mPlayerData.mPlayerType);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SlotHeaders_ShowTheSave_AndDeleteEmptiesTheSlot()
    {
        GameStart.ToMainMenu();
        GameStart.PastGate();
        GameStart.NewGame("Header", true);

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
    public void Options_SavedToTheConfigFile_AreReadBackAtStart()
    {
        GameStart.ToMainMenu();
        cGameSettings.AUDIO_VOLUMEMULT_MUSIC = 0.25f;   // as the options window sets them
        cGameSettings.VIBRATION_ENABLED = false;
        cGUI_UserScale.mTargetScale = 1.1f;
        Assert.True(cConfigManager.saveConfig());
        cGameSettings.AUDIO_VOLUMEMULT_MUSIC = 1f;
        cGameSettings.VIBRATION_ENABLED = true;
        cGUI_UserScale.mTargetScale = 0.5f;

        Assert.True(cConfigManager.loadConfig());   // load stage 0's call
        Assert.Equal((0.25f, false, 1.1f), (cGameSettings.AUDIO_VOLUMEMULT_MUSIC, cGameSettings.VIBRATION_ENABLED, cGUI_UserScale.mTargetScale));
    }

    [Fact]
    public void KeyboardAndGamepadRemaps_AreSaved_AndReadAtTheNextPressStart()
    {
        GameStart.ToMainMenu();
        GameStart.PastGate();
        cPlayer main = cPlayer.getMainPlayer();
        cWindow_KeyboardRemap keys = Program.KeyboardRemapWindow();
        cWindow_GamepadRemap pad = Program.GamepadRemapWindow();
        GameStart.Frames(1);

        // Keyboard: each action in turn takes the key pressed (A, B, C, ...); the last one saves.
        keys.request(main);
        GameStart.Frames(40);
        for (int i = 0; i < keys.mButtonData.Length; i++) { EngineHost.PressKey(KeyCode.A + i); GameStart.Frames(20); }
        Assert.False(keys.mIsActive);
        Assert.Equal(KeyCode.B, cWindow_KeyboardRemap.mButtonKB_Interact.mResolvedKeycode);

        // Gamepad, with no pad plugged in: manual remap, every control skipped; the last one saves.
        pad.request(main, main);
        GameStart.Frames(40);
        pad.button_HandleClick(pad.mButton_DoManualRemap, new cClickInfo(main));
        for (int i = 0; i < cWindow_GamepadRemap.mData_P1.mGamepadButtonData.Length; i++) { pad.button_HandleClick(pad.mButton_Skip, new cClickInfo(main)); GameStart.Frames(20); }
        Assert.False(pad.mIsActive);

        // The next run: fresh windows and default bindings; press-start reads both files.
        Object.Destroy(keys.gameObject);
        Object.Destroy(pad.gameObject);
        cWindow_GamepadRemap.mData_P1 = cWindow_GamepadRemap.mData_P2 = null;
        GameStart.Frames(1);
        keys = Program.KeyboardRemapWindow();
        pad = Program.GamepadRemapWindow();
        keys.fullyInit();
        Assert.Equal(KeyCode.E, cWindow_KeyboardRemap.mButtonKB_Interact.mResolvedKeycode);
        Menu.button_HandleCancelOrBackRequest(new cClickInfo(main));
        GameStart.Frames(2);
        Assert.Equal(KeyCode.B, cWindow_KeyboardRemap.mButtonKB_Interact.mResolvedKeycode);
        Assert.Equal(KeyCode.A + keys.mButtonData.Length - 1, keys.mButtonData[keys.mButtonData.Length - 1].mResolvedKeycode);
        Assert.All(cWindow_GamepadRemap.mData_P1.mGamepadButtonData, b => Assert.True(b.mResolvedIsEmpty));
        Assert.Empty(EngineHost.Exceptions);
        keys.preset_AsDefaultPC();   // the bindings are statics: the other tests keep the defaults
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
