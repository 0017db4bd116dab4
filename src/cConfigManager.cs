/*
 * Saves and loads user settings as a versioned binary file in the app's persistent data folder.
 * saveConfig writes a format number followed by each setting in a fixed order. loadConfig reads
 * that number back and then reads only the fields that format contains. New settings are appended
 * at the end with a higher format number and a matching load branch, so files written in older
 * formats still load.
 */
using System;
using System.IO;
using UnityEngine;

public class cConfigManager
{
    //
    public static bool mHasShownNews_1 = false;
    //

    //
    //
    public static string getPath()  //current
    {
        // The trailing slash lets callers append a file name directly.
        return Application.persistentDataPath + "/";
    }
    public static bool saveConfig()
    {
        try
        {
            // The folder is ensured first; the writer then opens with FileMode.Create, which
            // replaces any existing file, so each save rewrites the whole config.
            cFile.path_EnsureExists(getPath());

            //
            using (BinaryWriter writer = new BinaryWriter(File.Open(getPath() + "configB.txt", FileMode.Create)))
            {
                saveConfig_BinaryContent(writer);
            }
            return true;
        }
        catch (Exception _e)
        {
            // Any I/O error is logged and reported as false rather than thrown.
            cUtil.log("Save config failed! Exception: " + _e.Message);
            return false;
        }
    }
    public static void saveConfig_BinaryContent(BinaryWriter writer)
    {
        // This must equal the newest branch in loadConfig_BinaryContent; raising it without adding
        // a branch there makes saved files load no fields.
        int saveFormat = 11; //save the version for adding new fields at the end
        // The order and types here define the file layout: an int, four bools, two floats, two
        // bools, an int, a float and a bool, and the reader must consume them in the same
        // sequence.
        writer.Write(saveFormat);
        writer.Write(cGameSettings.CAMERA_SHAKE_ENABLED);
        writer.Write(cGameSettings.VIBRATION_ENABLED);
        writer.Write(cGameSettings.COMBAT_INVERTAIM);
        writer.Write(cGameSettings.INPUT_TOUCH_FLOATINGTHUMBSTICKS);
        writer.Write(cGameSettings.AUDIO_VOLUMEMULT_MUSIC);
        writer.Write(cGameSettings.AUDIO_VOLUMEMULT_SFX);
        writer.Write(cGameSettings.RULE_BATTERYSAVER_ENABLED_MOBILEONLY);
        writer.Write(cGameSettings.GODOT_IMPORTEDGAMESAVEDATA);
        writer.Write(cWindow_MainMenu_GameSaveSlots.mReviewBeg_TimesLeftToShow);    //8 -> 9
        writer.Write(cGUI_UserScale.mTargetScale);                                  //9 -> 10
        writer.Write(mHasShownNews_1);                                              //10 -> 11
    }
    public static bool loadConfig()
    {
        string path = cConfigManager.getPath() + "configB.txt";
        try
        {
            if (File.Exists(path))
            {
                using (BinaryReader reader = new BinaryReader(File.Open(path, FileMode.Open)))
                {
                    return loadConfig_BinaryContent(reader);
                }
            }
            else
            {
                // Without a file the other settings keep their current values and only the scale
                // gets a default of 0.9; the false result marks that nothing was loaded.
                cGUI_UserScale.mTargetScale = 0.9f;
                return false;
            }
        }
        catch (Exception _e)
        {
            // An exception part-way through can leave earlier fields already assigned from the
            // file.
            cUtil.log("Load config failed! Exception: " + _e.Message);
            return false;
        }
    }
    public static bool loadConfig_BinaryContent(BinaryReader reader)
    {
        int saveFormat = reader.ReadInt32();
        // Each older format reads only the fields it had, leaving later settings at their current
        // values; e.g. a format 9 file leaves mTargetScale and mHasShownNews_1 untouched.
        if (saveFormat == 8)
        {
            cGameSettings.CAMERA_SHAKE_ENABLED = reader.ReadBoolean();
            cGameSettings.VIBRATION_ENABLED = reader.ReadBoolean();
            cGameSettings.COMBAT_INVERTAIM = reader.ReadBoolean();
            cGameSettings.INPUT_TOUCH_FLOATINGTHUMBSTICKS = reader.ReadBoolean();
            cGameSettings.AUDIO_VOLUMEMULT_MUSIC = reader.ReadSingle();
            cGameSettings.AUDIO_VOLUMEMULT_SFX = reader.ReadSingle();
            cGameSettings.RULE_BATTERYSAVER_ENABLED_MOBILEONLY = reader.ReadBoolean();
            cGameSettings.GODOT_IMPORTEDGAMESAVEDATA = reader.ReadBoolean();
        }
        else if (saveFormat == 9)
        {
            cGameSettings.CAMERA_SHAKE_ENABLED = reader.ReadBoolean();
            cGameSettings.VIBRATION_ENABLED = reader.ReadBoolean();
            cGameSettings.COMBAT_INVERTAIM = reader.ReadBoolean();
            cGameSettings.INPUT_TOUCH_FLOATINGTHUMBSTICKS = reader.ReadBoolean();
            cGameSettings.AUDIO_VOLUMEMULT_MUSIC = reader.ReadSingle();
            cGameSettings.AUDIO_VOLUMEMULT_SFX = reader.ReadSingle();
            cGameSettings.RULE_BATTERYSAVER_ENABLED_MOBILEONLY = reader.ReadBoolean();
            cGameSettings.GODOT_IMPORTEDGAMESAVEDATA = reader.ReadBoolean();

            cWindow_MainMenu_GameSaveSlots.mReviewBeg_TimesLeftToShow = reader.ReadInt32();     //8 ->  9
        }
        else if (saveFormat == 10)
        {
            cGameSettings.CAMERA_SHAKE_ENABLED = reader.ReadBoolean();
            cGameSettings.VIBRATION_ENABLED = reader.ReadBoolean();
            cGameSettings.COMBAT_INVERTAIM = reader.ReadBoolean();
            cGameSettings.INPUT_TOUCH_FLOATINGTHUMBSTICKS = reader.ReadBoolean();
            cGameSettings.AUDIO_VOLUMEMULT_MUSIC = reader.ReadSingle();
            cGameSettings.AUDIO_VOLUMEMULT_SFX = reader.ReadSingle();
            cGameSettings.RULE_BATTERYSAVER_ENABLED_MOBILEONLY = reader.ReadBoolean();
            cGameSettings.GODOT_IMPORTEDGAMESAVEDATA = reader.ReadBoolean();

            cWindow_MainMenu_GameSaveSlots.mReviewBeg_TimesLeftToShow = reader.ReadInt32();     //8 ->  9
            cGUI_UserScale.mTargetScale = reader.ReadSingle();  //9 -> 10
        }
        else if(saveFormat == 11)
        {
            cGameSettings.CAMERA_SHAKE_ENABLED = reader.ReadBoolean();
            cGameSettings.VIBRATION_ENABLED = reader.ReadBoolean();
            cGameSettings.COMBAT_INVERTAIM = reader.ReadBoolean();
            cGameSettings.INPUT_TOUCH_FLOATINGTHUMBSTICKS = reader.ReadBoolean();
            cGameSettings.AUDIO_VOLUMEMULT_MUSIC = reader.ReadSingle();
            cGameSettings.AUDIO_VOLUMEMULT_SFX = reader.ReadSingle();
            cGameSettings.RULE_BATTERYSAVER_ENABLED_MOBILEONLY = reader.ReadBoolean();
            cGameSettings.GODOT_IMPORTEDGAMESAVEDATA = reader.ReadBoolean();

            cWindow_MainMenu_GameSaveSlots.mReviewBeg_TimesLeftToShow = reader.ReadInt32();     //8 ->  9
            cGUI_UserScale.mTargetScale = reader.ReadSingle();  //9 -> 10
            mHasShownNews_1 = reader.ReadBoolean();             //10 -> 11
        }
        // An unknown format number reads nothing yet still returns true.
        return true;
    }
}
