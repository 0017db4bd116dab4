/*
 * Save slot for this game. It builds per-Steam-user file paths, writes the binary save through
 * cSAVER, and reads it back through cLOADER. A header-only load can be skipped when the header is
 * already cached. A full load first resets this object and the player entity, then reads the file.
 * Deleting a slot moves the file into a separate deleted folder on PC and removes it on other
 * platforms. Playtime, completion and tutorial state are plain ints cleared by reset.
 */
using System;
using System.IO;
using UnityEngine;

public class cGameSaveDataTQ : cGameSaveData {

    /// <summary>
    /// A possible value for the loadFailContext that the loader reports back by ref.
    /// </summary>
    public const int LOADFAILCONTEXT_DEMOCANNOTLOADFULLGAMEVERSION = 1;

    /// <summary>
    /// Playtime is stored as three separate counters: hours, minutes and seconds.
    /// </summary>
    public int mTimePlayed_H = 0;
    public int mTimePlayed_M = 0;
    public int mTimePlayed_S = 0;

    public int mCompletionState = 0;

    public int mTutorialState = 0;

    /// <summary>
    /// The index picks the slot's file name, and the flag marks a save that only exists in the
    /// Google Play cloud.
    /// </summary>
    public cGameSaveDataTQ(int indexIn, bool isGooglePlayGames_CLOUDONLY_Save = false) {
        mIndexInContainer_ = indexIn;
        mIsGooglePlayGames_CLOUDONLY_Save = isGooglePlayGames_CLOUDONLY_Save;
    }

    /// <summary>
    /// Clearing mHasHeaderBeenLoaded here makes the next header-only load read the file again
    /// instead of reusing cached data.
    /// </summary>
    public override void reset() {

        mAndroidGooglePlay_HasFilenameBeenResolved = false;

        mLoadedEntityName = "";
        setValidState_Invalid();

        mHasHeaderBeenLoaded = false;

        mTimePlayed_H = 0;
        mTimePlayed_M = 0;
        mTimePlayed_S = 0;

        mCompletionState = 0;

        mTutorialState = 0;

        mMode_PreviewOnly_HardMode = false;
        mMode_PreviewOnly_PermaDeath = false;
        mMode_PreviewOnly_SpeedRun = false;
        mMode_PreviewOnly_RogueMode = false;
        mPermaDeath_Complete = false;

        mCurrentSavedLevel_HasPositionBeenSet = false;

    }

    //________________________________________________

    public override string getPath(string extraIn) {

        // When a Steam ID is available each user gets their own folder, e.g.
        // SaveData/SteamID_<id>/; otherwise it logs an error and falls back to the shared SaveData
        // folder.
        if(cSteamPlatform.getSteamIDAsString(out string STEAMID_STRING))
            return Application.persistentDataPath + "/SaveData/SteamID_" + STEAMID_STRING + "/" + extraIn;

        cUtil.log(cTextCol.red("ERROR - Steam failed to init!"));
        return Application.persistentDataPath + "/SaveData/" + extraIn;

    }

    /// <summary>
    /// Same Steam-ID layout as getPath, but rooted in SaveData_Deleted, where removed PC saves are
    /// kept.
    /// </summary>
    public string getPath_ForDeletePC(string extraIn) {

        if (cSteamPlatform.getSteamIDAsString(out string STEAMID_STRING))
            return Application.persistentDataPath + "/SaveData_Deleted/SteamID_" + STEAMID_STRING + "/" + extraIn;

        cUtil.log(cTextCol.red("ERROR - Steam failed to init!"));
        return Application.persistentDataPath + "/SaveData_Deleted/" + extraIn;

    }

    public override void delete_RenameFileForDeletion() {

        // The slot file name depends only on the index, so slot 2 is gameBin5_FA_Relb_2.txt for
        // save, load and delete alike.
        string DELETED_FILENAME = "gameBin5_FA_Relb_" + mIndexInContainer_ + ".txt";
        string FULLPATH = getPath("") + DELETED_FILENAME;

        // On PC the file is kept: it is renamed in place with a _DEL_ timestamp and random suffix,
        // then moved into the deleted folder. Other platforms delete the file if it exists.
        if (cUtil.isPC()) {

            //Move File
            string FULLPATH_OUTERFOLDER = getPath_ForDeletePC("");
            string FULLPATH_FIRST = getPath("") + DELETED_FILENAME;

            // The timestamp and a random number from randomInt(0, 1000) make each deleted copy's
            // name distinct, so repeated deletes of one slot don't clash in the deleted folder.
            DELETED_FILENAME = "gameBin5_FA_Relb_" + mIndexInContainer_ + "_DEL_" + cUtil.getTimeStamp_ForFileName() + "_" + cUtil.randomInt(0, 1000) + ".txt";
            string FULLPATH_SECOND = getPath("") + DELETED_FILENAME;

            cFile.path_Raname(FULLPATH_FIRST, FULLPATH_SECOND);
            // The destination folder must exist before File.Move, or the move throws.
            cFile.path_EnsureExists(FULLPATH_OUTERFOLDER);
            File.Move(getPath("") + DELETED_FILENAME,
                        FULLPATH_OUTERFOLDER + DELETED_FILENAME);
        } else {
            if (File.Exists(FULLPATH)) {
                File.Delete(FULLPATH);
            }
        }
    }

    public override bool save() {

        // The folder is created first because File.Open cannot create missing directories.
        cFile.path_EnsureExists(getPath(""));
        string FULLPATH = getPath("gameBin5_FA_Relb_" + mIndexInContainer_ + ".txt");

        cUtil.log("Saving game to:" + FULLPATH);
        // FileMode.Create overwrites any existing file for this slot, so each save replaces the
        // previous one completely.
        using (BinaryWriter writer_Binary = new BinaryWriter(File.Open(FULLPATH, FileMode.Create))) {
            save_BinaryContent(writer_Binary);
        }
        cUtil.log("Game saved!");

        // No exception handling here: an I/O failure throws out of save rather than returning
        // false.
        return true;
    }

    public override void save_BinaryContent(BinaryWriter writer) {

        cSAVER.Save(this, writer);

    }

    //________________________________________________

    public override bool load(bool onlyGetHeader, bool forceLoadHeader = false) {

        //Prevent loading if header has already been loaded. Just use the data that's already in this struct. Saves memory and process costs
        if (mHasHeaderBeenLoaded && onlyGetHeader && !forceLoadHeader)
            return true;

        // A full load starts from a reset slot so that no field from a previous load survives.
        reset();

        // The player entity is reset before reading, so the loader fills a clean entity.
        cGameSaveManager.playerEntity_Reset_PrepareForGameLoad();

        cEntity ent = cGameSaveManager.playerEntity_Get(0, true);
        // Player data is cleared only when entity 0 has any; entities without it are left as they
        // are.
        if (ent.mPlayerData != null)
            ent.mPlayerData.resetToEmpty_ForLoading();

        string FULLPATH = getPath("") + "gameBin5_FA_Relb_" + mIndexInContainer_ + ".txt";

        try {
            // A missing file returns false without an exception.
            if (File.Exists(FULLPATH)) {
                using (BinaryReader reader_Binary = new BinaryReader(File.Open(FULLPATH, FileMode.Open))) {
                    return load_BinaryContent(reader_Binary, onlyGetHeader);
                }

            }
            return false;
        } catch (System.Exception e) {
            cUtil.log("Load game failed! Exception: " + e.Message);
            return false;
        }

    }

    /// <summary>
    /// Convenience overload for callers that don't need to know why a load failed.
    /// </summary>
    public override bool load_BinaryContent(BinaryReader reader, bool onlyGetHeader) {

        int loadFailContext = 0;

        return load_BinaryContent(reader, onlyGetHeader, ref loadFailContext);

    }

    /// <summary>
    /// All field parsing happens in cLOADER, which may set loadFailContext, for example to
    /// LOADFAILCONTEXT_DEMOCANNOTLOADFULLGAMEVERSION.
    /// </summary>
    public override bool load_BinaryContent(BinaryReader reader, bool onlyGetHeader, ref int loadFailContext) {

        return cLOADER.Load(this, reader, onlyGetHeader, ref loadFailContext);

    }


    public void load_PostLoad_EnsurePlayerEntityIntegrity(cEntity e) {

        // No player data, or a player marked not part of the game, is left untouched.
        if (e == null || e.mPlayerData == null || e.mPlayerData.mPlayerState == cPlayerData.STATE_INACTIVE_NOTPARTOFGAME)
            return;

        //New: If we load a save while being at a health pickup (this shouldnt be possible anymore) we want to ensure we aren't overtly stuck on a broken map
        e.mPlayerData.mLastKnownSafePosition.mMapIndex = -1;
    }
}
