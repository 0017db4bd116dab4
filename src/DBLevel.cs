/*
 * DBLevel keeps a static table of cLevelData records, one per level, which cr fills in call order,
 * so setArraySize must run before the first cr. Records are looked up by position, either as an
 * int or as a DBLevelTQ.levelSceneEnum cast to int, so the enum only finds the right record when
 * cr was called in enum order. Each cLevelData holds fixed level settings and the player's
 * progress for that level: completion state, saved switch flags and coin flags. Progress is
 * cleared for a new game, synced with a scene's switch objects, and written to or read from a
 * binary stream in the same level order.
 */
using System;
using UnityEngine;
using System.IO;

public class DBLevel 
{
    public const int BASETYPE_NONE = 0;
    public const int BASETYPE_NORMAL = 1;
    public const int BASETYPE_TOPDOWN = 2;
    public const int BASETYPE_SIDESCROLLING = 3;

    /// <summary>
    /// Sized once by setArraySize; only the first mTotal entries are filled.
    /// </summary>
    public static cLevelData[] mData;
    /// <summary>
    /// Number of records created by cr so far, which is also the slot the next cr writes into.
    /// </summary>
    public static int mTotal;
    public static DBLevel mInstance;

    public virtual void loadDatabase() { }

    /// <summary>
    /// Only the first call allocates, so a later call with a different size is ignored and the
    /// array keeps its first length.
    /// </summary>
    public static void setArraySize(int sizeIn)
    {
        if (mData == null)
        {
            mData = new cLevelData[sizeIn];
        }
    }

    public static cLevelData get(int indexIn)
    {
        return mData[indexIn];
    }

    /// <summary>
    /// The enum value is used directly as an array index, not matched against each record's
    /// mSceneEnum.
    /// </summary>
    public static cLevelData get(DBLevelTQ.levelSceneEnum enumIn)
    {
        return mData[(int)enumIn];
    }

    public static cLevelData getSafe(int indexIn)
    {
        if (indexIn < 0 || indexIn >= mData.Length) return null;
        return mData[indexIn];
    }

    //
    // CONSTRCUTOR
    //
    public static cLevelData cr(
                                            int indexIn, 
                                            DBLevelTQ.levelSceneEnum enumIn, 
                                            int baseTypeIn, 
                                            string sceneNameIn, 
                                            string nameIn = "",
                                            int visualNovel_ChapterIndex = -1,
                                            float entitySpeedMult = 1.0f,
                                            bool cameraFollowPlayer = true,
                                            float cameraOrthoSize = 10.0f,
                                            float cameraOrthoSize_InMount = 10.0f,
                                            cLock lockIn = null
                                        )
    {
        // The record goes into slot mTotal, not slot indexIn, so position comes from call order
        // alone; a call after the array is full throws IndexOutOfRangeException.
        cLevelData dataStub = new cLevelData();
        mData[mTotal] = dataStub;
        dataStub.mName = nameIn;
        dataStub.mSceneName = sceneNameIn;
        dataStub.mSceneEnum = enumIn;
        // Stored index always equals the slot the record was written to.
        dataStub.mIndexInDatabase = mTotal;
        dataStub.mBaseType = baseTypeIn;

        dataStub.mVisualNovel_ChapterIndex = visualNovel_ChapterIndex;
        dataStub.mBaseCameraOrthoSize = cameraOrthoSize;
        dataStub.mBaseCameraOrthoSize_WhenInMount = cameraOrthoSize_InMount;
        dataStub.mEntitySpeedMult = entitySpeedMult;
        dataStub.mCameraFollowPlayer = cameraFollowPlayer;
        dataStub.mLock = lockIn;

        mTotal++;
        return dataStub;
    }

    //
    // SAVE THINGS
    // 
    
    public static void resetToEmpty_ForNewGame()
    {
        // Only the mTotal filled slots are visited, so unused trailing nulls are never touched.
        for (int s = 0; s < mTotal; s++)
        {
            mData[s].resetToEmpty_ForNewGame();
        }
    }
}

/// <summary>
/// Per-level settings set once by DBLevel.cr, plus progress fields that change during play and go
/// into the save.
/// </summary>
public class cLevelData
{
    public DBLevelTQ.levelSceneEnum mSceneEnum;
    public int mIndexInDatabase;
    public string mName; // In Levels
    public string mSceneName; // in Scenes
    public int mBaseType;
    public float mBaseCameraOrthoSize = 5;
    public float mBaseCameraOrthoSize_WhenInMount = 5;
    public bool mCameraFollowPlayer = true;
    public float mEntitySpeedMult = 1.0f;
    public int mVisualNovel_ChapterIndex; //if set to -1 (same as NONE) then we do nothing
    public cLock mLock;
    
    /// <summary>
    /// Starts with 5 slots; savedSwitch_EnsureHasSize can grow it, and mSavedSwitch_Total says how
    /// many slots are in use, which can be fewer than Length.
    /// </summary>
    public bool[] mSavedSwitch_IsActivated = new bool[5];
    public bool[] mCoinGot___KindaNeededAsPatchedInForLevelProgress = new bool[5]; //is done off the scene..
    public const int COMPLETESTATE_INCOMPLETE = 0;
    public const int COMPLETESTATE_COMPLETE = 1;
    public const int COMPLETESTATE_COMPLETE_100PERCENT = 2;
    /// <summary>
    /// Holds one of the COMPLETESTATE constants.
    /// </summary>
    public int mCompleteState;
    public int mSavedSwitch_Total = 0;

    public bool m_PlayAsUzzu = false;
    public bool m_AutoPlaceInMount = false;
    public bool m_IsWorldSelector = false;

    public string m_PlayerEntitySkinName = "";

    public bool isTopdown()
    {
        return mBaseType == DBLevel.BASETYPE_TOPDOWN; 
    }

    public bool isWorldSelector()
    {
        return m_IsWorldSelector;
    }

    public void SetPlayerSkin(string skinName)
    {
        m_PlayerEntitySkinName = skinName;
    }

    public override string ToString()
    {
        return cTextCol.placeName(mName); // hack, added this to stop screen name appearing twice
    }

    public void resetToEmpty_ForNewGame()
    {
        // Only the switch slots in use are cleared and mSavedSwitch_Total is kept, while every
        // coin flag is cleared.
        mCompleteState = COMPLETESTATE_INCOMPLETE;
        
        for (int s = 0; s < mSavedSwitch_Total; s++)
        {
            mSavedSwitch_IsActivated[s] = false;
        }

        for (int t = 0; t < mCoinGot___KindaNeededAsPatchedInForLevelProgress.Length; t++ )
        {
            mCoinGot___KindaNeededAsPatchedInForLevelProgress[t] = false;
        }
    }

    public void completion_SetAsComplete()
    {
        // A 100 percent level is never downgraded to plain complete.
        if (mCompleteState == COMPLETESTATE_COMPLETE_100PERCENT)
        {
            return; //try to get the top mark..
        }
        mCompleteState = COMPLETESTATE_COMPLETE;
    }

    public void completion_SetAsComplete100Percent()
    {
        mCompleteState = COMPLETESTATE_COMPLETE_100PERCENT;
    }

    public bool completion_IsComplete()
    {
        // A 100 percent level also counts as complete.
        return mCompleteState == COMPLETESTATE_COMPLETE || mCompleteState == COMPLETESTATE_COMPLETE_100PERCENT;
    }

    public bool completion_IsComplete100Percent()
    {
        return mCompleteState == COMPLETESTATE_COMPLETE_100PERCENT;
    }

    //
    // SAVED SWITCH
    //
    public void savedSwitch_SyncFromSceneLoad(cLevelSavedSwitchContainer sc)
    {
        // Copies stored flags out to the scene's switch objects, matched by array position; null
        // entries in the scene array are skipped and keep their own value.
        if (sc == null) return;
        savedSwitch_EnsureHasSize(sc.mSavedSwitches.Length);
        for (int s = 0; s < sc.mSavedSwitches.Length; s++)
        {
            if (sc.mSavedSwitches[s] == null) continue;
            sc.mSavedSwitches[s].mHasBeenActivated__ = mSavedSwitch_IsActivated[s];
        }
    }

    /// <summary>
    /// Example: with total 3 and a switch at index 5, the size becomes 6, slots 3 to 5 are cleared,
    /// then slot 5 takes the switch's flag.
    /// </summary>
    public void savedSwitch_SyncFromNewlySetSwitch(cSavedSwitch ssIn)
    {
        // The size covers the index and never lowers the current switch total.
        savedSwitch_EnsureHasSize(Math.Max(ssIn.mIndex + 1, mSavedSwitch_Total));
        mSavedSwitch_IsActivated[ssIn.mIndex] = ssIn.mHasBeenActivated__;
    }

    public void savedSwitch_SyncFromSceneComplete(cLevelSavedSwitchContainer sc)
    {
        // Opposite direction to the scene-load sync: the scene's flags are copied in, and a null
        // switch stores false for its slot.
        if (sc == null) return;
        savedSwitch_EnsureHasSize(sc.mSavedSwitches.Length);
        for (int s = 0; s < sc.mSavedSwitches.Length; s++)
        {
            if (sc.mSavedSwitches[s] != null)
            {
                mSavedSwitch_IsActivated[s] = sc.mSavedSwitches[s].mHasBeenActivated__;
            }
            else
            {
                mSavedSwitch_IsActivated[s] = false;
            }
        }
    }

    /// <summary>
    /// Growing clears every new slot; a smaller size still becomes the new total. Example: total 2
    /// and size 7 resize the array from 5 to 7, clear slots 2 to 6 and set total 7; a later size 3
    /// sets total 3, and slots 3 to 6 keep their values but are no longer saved or reset.
    /// </summary>
    public void savedSwitch_EnsureHasSize(int sizeIn)
    {
        if (sizeIn > mSavedSwitch_Total)
        {
            if (sizeIn > mSavedSwitch_IsActivated.Length)
            {
                Array.Resize(ref mSavedSwitch_IsActivated, sizeIn);
            }
            
            //default to false:
            for (int s = mSavedSwitch_Total; s < sizeIn; s++)
            {
                mSavedSwitch_IsActivated[s] = false;
            }
            mSavedSwitch_Total = sizeIn;
        }
        else
        {
            mSavedSwitch_Total = sizeIn;
        }
    }

    public bool isLocked(bool justChecking, cPlayer playerIn)
    {
        // A level with no lock, or a lock not set as locked, always counts as unlocked.
        if (mLock == null) return false;
        if (!mLock.mIsLocked) return false;
        // The player's controlled entity is passed as the source, or null when there is no player;
        // the unlock answer is negated into a locked answer.
        return !cGameChanger.lock_RequestUnlock_ReturnTrueForUnlocked(mLock, playerIn != null ? playerIn.mCurrentlyControllingEntity : null, justChecking, false);
    }

    public bool isLocked(bool justChecking, cEntity sourceEntityIn)
    {
        if (mLock == null) return false;
        if (!mLock.mIsLocked) return false;
        return !cGameChanger.lock_RequestUnlock_ReturnTrueForUnlocked(mLock, sourceEntityIn, justChecking, false);
    }

    //
    // SAVE DATA..
    //

    public static void toSaveString_All(BinaryWriter writer)
    {
        // The parser reads the coin section only when the version is 2 or more.
        writer.Write(2); //VERSION NUMBER..

        writer.Write(DBLevel.mTotal);
        for (int s = 0; s < DBLevel.mTotal; s++)
        {
            DBLevel.get(s).toSaveString(writer);
        }
    }

    /// <summary>
    /// Per-record layout: complete state, switch count, that many switch flags, then coin count and
    /// that many coin flags.
    /// </summary>
    public void toSaveString(BinaryWriter writer)
    {
        writer.Write(mCompleteState);

        writer.Write(mSavedSwitch_Total);
        for (int s = 0; s < mSavedSwitch_Total; s++)
        {
            writer.Write(mSavedSwitch_IsActivated[s]);
        }

        writer.Write(mCoinGot___KindaNeededAsPatchedInForLevelProgress.Length);
        for (int s = 0; s < mCoinGot___KindaNeededAsPatchedInForLevelProgress.Length; s++)
        {
            writer.Write(mCoinGot___KindaNeededAsPatchedInForLevelProgress[s]);
        }
    }

    public static void parseFromSaveString_All(BinaryReader reader)
    {
        int versionNum = reader.ReadInt32(); //versionNum, 0 = didn't have one, 1 = had one..
        // Version 0 reads nothing more. Saved records are applied to levels by position, so the
        // save assumes the same level order as when it was written.
        if (versionNum >= 1)
        {
            int total = reader.ReadInt32();
            for (int s = 0; s < total; s++)
            {
                DBLevel.get(s).parseFromSaveString_(reader, versionNum);
            }
        }
    }

    /// <summary>
    /// Returns false when a read fails partway; fields read before the failure keep their new
    /// values.
    /// </summary>
    public bool parseFromSaveString_(BinaryReader reader, int vNum)
    {
        try
        {
            mCompleteState = reader.ReadInt32();

            int total = reader.ReadInt32();
            // Sizes the switch array to the saved count before filling it, which can raise or
            // lower mSavedSwitch_Total.
            this.savedSwitch_EnsureHasSize(total);
            for (int s = 0; s < total; s++)
            {
                mSavedSwitch_IsActivated[s] = reader.ReadBoolean();
            }

            // Version 1 records have no coin section, so the coins keep their current values.
            if (vNum >= 2)
            {
                total = reader.ReadInt32();
                for (int s = 0; s < total; s++)
                {
                    // Saved coins beyond the array are still read and discarded so the stream
                    // stays aligned for the next record.
                    if (s >= mCoinGot___KindaNeededAsPatchedInForLevelProgress.Length) reader.ReadBoolean();
                    else mCoinGot___KindaNeededAsPatchedInForLevelProgress[s] = reader.ReadBoolean();
                }
            }
        }
        catch
        {
            return false;
        }

        return true;
    }
}
