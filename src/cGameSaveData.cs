using System.IO;
using UnityEngine;

/// <summary>
/// Base class for the game save, handles the saving/loading of headers and the whole file
/// </summary>
public class cGameSaveData
{
    /// <summary>
    /// Validity codes kept in mValidState. Only VALIDSTATE_VALID counts as loadable; NULL is the
    /// value before any header read.
    /// </summary>
    public const int
        VALIDSTATE_NULL = 0;
    /// <summary>
    /// Save is invalid because it is a left over of a previous game or just has no data
    /// </summary>
    public const int
        VALIDSTATE_INVALID = 1;
    /// <summary>
    /// Attempted to load data but there was a problem and data has been corrupted
    /// </summary>
    public const int
        VALIDSTATE_CORRUPT = 2;
    /// <summary>
    /// Save is valid
    /// </summary>
    public const int
        VALIDSTATE_VALID = 3;


    public int mIndexInContainer_;
    /// <summary>
    /// Only header data must load before validState will switch to valid/corrupt
    /// </summary>
    public bool mHasHeaderBeenLoaded;

    /// <summary>
    /// To start with, it is not known if the save is valid or not on load, and cannot be until the header
    /// is read
    /// </summary>
    public int mValidState;

    public bool mIsGooglePlayGames_CLOUDONLY_Save;
    public bool mAndroidGooglePlay_HasFilenameBeenResolved;
    
    public string mLoadedEntityName = "";

    //@ fn_updateSaveValidityState_NEW
    public bool isValid()
    {
        return this.mValidState == VALIDSTATE_VALID;
    }
    public bool isCorrupt()
    {
        return this.mValidState == VALIDSTATE_CORRUPT;
    }

    public void setValidState_Invalid()
    {
        this.mValidState = VALIDSTATE_INVALID;
    }

    public void setValidState_Valid()
    {
        this.mValidState = VALIDSTATE_VALID;
    }

    public void setValidState_Corrupt()
    {
        this.mValidState = VALIDSTATE_CORRUPT;
    }
    
    //Paths
    public virtual void delete_RenameFileForDeletion()
    {
    }
    /// <summary>
    /// Base versions do nothing and report failure; the per-slot subclass supplies the real file
    /// handling.
    /// </summary>
    public virtual string getPath(string extraIn) { return ""; }


    public virtual bool save()
    {
        return false;
    }
    /// <summary>
    /// onlyGetHeader reads just enough to fill the header fields and set the valid state.
    /// </summary>
    public virtual bool load(bool onlyGetHeader, bool forceLoadHeader = false)
    {
        return false;
    }
    
    public virtual void save_BinaryContent(BinaryWriter writer)
    {
        
    }
    public virtual bool load_BinaryContent(BinaryReader reader, bool onlyGetHeader)
    {
        return false;
    }

    public virtual bool load_BinaryContent(BinaryReader reader, bool onlyGetHeader, ref int loadFailContext)
    {
        return false;
    }
    
    public string mAndroidGooglePlay_Filename = "";
    public virtual void reset()
    {

    }


    /// <summary>
    /// Header-only flags for showing a slot's game modes without loading the full save.
    /// </summary>
    public bool mMode_PreviewOnly_EasyMode;
    public bool mMode_PreviewOnly_HardMode;
    public bool mMode_PreviewOnly_PermaDeath;
    public bool mMode_PreviewOnly_SpeedRun;
    public bool mMode_PreviewOnly_RogueMode;

    public bool mPermaDeath_Complete;
    public DBLevelTQ.levelSceneEnum mCurrentSpawnPositionLevelEnum;
    public int mCurrentSpawnPositionLevelEntryPoint;//Always this, Only charc specified in ABMs
    
    public DBLevelTQ.levelSceneEnum mCurrentSavedLevelEnum;
    public int mCurrentSavedLevelEntryPoint;//Always this, Only charc specified in ABMs (Whetever door the player left from)
    /// <summary>
    /// Only meaningful when mCurrentSavedLevel_HasPositionBeenSet is true.
    /// </summary>
    public Vector2 mCurrentSavedLevel_ResolvedPlayerPos = Vector2.zero;//For AB Levels
    public bool mCurrentSavedLevel_HasPositionBeenSet = false;//For AB Levels
}
