/*
 * Keeps the static save-slot array, the current slot, and the player entities belonging to the
 * loaded save. Saving, loading and autosave all go through these. init fills the slot array from
 * the game-specific factory, and a slot is then chosen by index or directly. load_HeaderData,
 * load_CurrentGameFully and saveCurrentGame_NEW_New call that slot's virtual load and save.
 * Autosave runs on a frame countdown: autoSave_Request arms it, autoSave_Update counts it down and
 * saves at zero, and every save resets it. Player lookups scan a fixed three-entry array, skipping
 * null entries, and the companion is cached separately after a game load.
 */
using UnityEngine;

/// <summary>
/// Static handler for the game save which contains the header info and the save manager overall.
/// Not to be confused with cGameSaveData and cGameSaveDataTQ which contain the data of one slot 
/// as the headers and save managers.
/// </summary>
public class cGameSaveManager
{
    private const float AUTOSAVE_SAFEGUARD_AUTOSAVECOOLDOWN = 3.0f;
    
    private static float autoSave_SecondsTillAutoSave = 10.0f;
    private static int autoSaveRequest_FrameCounter = 0;
    private static float autoSave_LowPrioritySaveSafeguard_TimeSinceLastRequest_Cooldown = 0.0f;
    
    //This is neeed for on death, and always overidden when the game is loaded properly anyway
    public static void init()
    {
        // The slot array is replaced wholesale; resetFromLoad and findFromGooglePlayFileName index
        // it without a null check, so init must have run before them.
        mGameSaveData = cGameSpecificFunctions.mInstance.gameSave_CreateHeaderData();
    }
    
    /// <summary>
    /// No bounds check: indexIn must be a valid slot index.
    /// </summary>
    public static void setCurrentGameSaveIndex(int indexIn) { mCurrentGameSave = mGameSaveData[indexIn]; }
    public static void setCurrentGameSaveIndex_GS(cGameSaveDataTQ gameSaveIn, cGameSaveDataTQ ifNull_SetAsThis = null)
    {
        mCurrentGameSave = gameSaveIn;
        // The fallback is used only when gameSaveIn is null; if both are null there is no current
        // save and saveCurrentGame_Immediately returns false.
        if (mCurrentGameSave == null) mCurrentGameSave = ifNull_SetAsThis;
    }
    public static void setAllHeadersHaveBeenLoaded_False()
    {
        // Can be called before init; null slots are skipped.
        if (mGameSaveData == null) return;
        for (int i = 0; i < mGameSaveData.Length; i++)
        {
            if (mGameSaveData[i] != null) mGameSaveData[i].mHasHeaderBeenLoaded = false;
        }
        
    }

    public static void resetFromLoad()
    {  
        //WHEN GPGS code changes, our cache needs to file match up with them again
        for (int i=0; i<mGameSaveData.Length; i++)
        {
            // Clearing both the cached cloud filename and its resolved flag stops
            // findFromGooglePlayFileName from matching any slot by name until they are set again.
            mGameSaveData[i].mAndroidGooglePlay_Filename = "";
            mGameSaveData[i].mAndroidGooglePlay_HasFilenameBeenResolved = false;
        }
    }

    public static cGameSaveDataTQ findFromGooglePlayFileName(string filenameIn, bool findEmptyIfNone)
    {
        // First pass matches a slot whose resolved cloud filename equals filenameIn; failing that,
        // the first slot not in the valid state is returned, covering null, invalid and corrupt.
        // Null comes back when every slot is valid and none matches, or when the as-cast finds a
        // slot that is not a cGameSaveDataTQ.
        for (int i=0; i< mGameSaveData.Length; i++)
        {
            if (mGameSaveData[i].mAndroidGooglePlay_HasFilenameBeenResolved && mGameSaveData[i].mAndroidGooglePlay_Filename == filenameIn)
            {
                return mGameSaveData[i] as cGameSaveDataTQ;
            }
        }

        for (int i = 0; i < mGameSaveData.Length; i++)
        {
            if ((mGameSaveData[i].mValidState != cGameSaveData.VALIDSTATE_VALID))
            {
                return mGameSaveData[i] as cGameSaveDataTQ;
            }
        }

        return null;
    }

    //@ update_save_data
    public static void autoSave_ResetCount()
    {
        autoSave_SecondsTillAutoSave = cGameSettings.AUTOSAVE_DELAY_SECONDS;
        // Zeroing the frame counter means a request made just before a save does not trigger a
        // second save afterwards.
        autoSaveRequest_FrameCounter = 0;//Abort any pending autosave
    }

    public static void autoSave_Request()
    {
        autoSave_SecondsTillAutoSave = 0;
        // Example: the counter is set to 2, the next autoSave_Update drops it to 1, the one after
        // drops it to 0 and saves, so the save lands on the second update after the request.
        autoSaveRequest_FrameCounter = 2;//WAIT 2 FRAMES TO ENSURE THAT EVERYTHING IS FINISHED NIGHTING UP
    }

    public static void autoSave_Update()
    {
        if (autoSaveRequest_FrameCounter > 0)
        {
            autoSaveRequest_FrameCounter--;
            if (autoSaveRequest_FrameCounter <= 0)
            {
                // Saves with the animation shown and not as a new game.
                saveCurrentGame_NEW_New(true, false, true);
            }
        }
    }
    
    public static void deleteCurrentGame()
    {
        // The slot is marked unloaded, invalid and nameless before the slot-specific rename, so it
        // reads as empty; mCurrentGameSave must be non-null.
        mCurrentGameSave.mHasHeaderBeenLoaded = false;//Need to reload header
        mCurrentGameSave.setValidState_Invalid();
        mCurrentGameSave.mLoadedEntityName = "";
        mCurrentGameSave.delete_RenameFileForDeletion();
    }
    
    public static void playerEntity_Reset_PrepareForGameLoad()
    {
        // Every stored player entity is deactivated, then entry 0 is spawned if missing and
        // deactivated too, so entry 0 always exists afterwards.
        for (int i=0; i<mPlayerEntitiesInGameSave.Length; i++)
        {
            if (mPlayerEntitiesInGameSave[i] != null) mPlayerEntitiesInGameSave[i].setActive(false);
        }
        playerEntity_Get(0, true).setActive(false);

        
    }
    //@ fn_other
    public static cEntity playerEntity_Get(int indexIn = 0, bool createIfNull = false)
    {
        // Indexes directly, so an out-of-range index throws; playerEntity_GetSafe returns null
        // instead.
        if (createIfNull == true)
        {
            if (mPlayerEntitiesInGameSave[indexIn] == null)
            {
                mPlayerEntitiesInGameSave[indexIn] = cEntity.container_SpawnNew_AsPlayer(null, indexIn);
            }
        }
        return mPlayerEntitiesInGameSave[indexIn];
    }
    public static cEntity playerEntity_GetSafe(int indexIn, bool createIfNull = false)
    {
        if (indexIn < 0 || indexIn >= mPlayerEntitiesInGameSave.Length) return null;
        if (createIfNull == true)
        {
            if (mPlayerEntitiesInGameSave[indexIn] == null)
            {
                mPlayerEntitiesInGameSave[indexIn] = cEntity.container_SpawnNew_AsPlayer(null, indexIn);
            }
        }
        return mPlayerEntitiesInGameSave[indexIn];
    }
    public static cEntity[] playerEntity_GetAllActive_Slow(bool includeDeath)
    {
        // Two passes: count the matches, then fill an array of exactly that size. Null, not an
        // empty array, comes back when none match.
        int count = 0;
        for (int i = 0; i < mPlayerEntitiesInGameSave.Length; i++)
        {
            if (mPlayerEntitiesInGameSave[i] != null && mPlayerEntitiesInGameSave[i].isOK(includeDeath)) count++;
        }
        if (count <= 0) return null;

        cEntity[] ret = new cEntity[count];
        count = 0;
        for (int i = 0; i < mPlayerEntitiesInGameSave.Length; i++)
        {
            if (mPlayerEntitiesInGameSave[i] != null && mPlayerEntitiesInGameSave[i].isOK(includeDeath))
            {
                ret[count] = mPlayerEntitiesInGameSave[i];
                count++;
            }
        }

        return ret;
    }

    public static cEntity playerEntity_GetFromPlayerType(int playerTypeIn)
    {
        // Returns the first entry whose player data has the given type, whether active or not.
        for (int i = 0; i < mPlayerEntitiesInGameSave.Length; i++)
        {
            if (mPlayerEntitiesInGameSave[i] != null)
            {
                if (mPlayerEntitiesInGameSave[i].mPlayerData != null && mPlayerEntitiesInGameSave[i].mPlayerData.mPlayerType == playerTypeIn)
                {
                    return mPlayerEntitiesInGameSave[i];
                }
            }
        }

        return null;
    }

    public static bool playerEntity_AreAnyFollowingAWaypoint()
    {
        for (int i = 0; i < mPlayerEntitiesInGameSave.Length; i++)
        {
            if (mPlayerEntitiesInGameSave[i] != null)
            {
                if (mPlayerEntitiesInGameSave[i].mPlayerData != null)
                {
                    // The waypoint override is checked on the player data's linked entity, while
                    // the active flag is read from the array entry itself.
                    if (mPlayerEntitiesInGameSave[i].mPlayerData.mLinkedEntity.waypoint_HasOverride())
                    {
                        if (mPlayerEntitiesInGameSave[i].mIsActive)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }
    public static bool playerEntity_AreAnyEnteringExitingMount()
    {
        for (int i = 0; i < mPlayerEntitiesInGameSave.Length; i++)
        {
            if (mPlayerEntitiesInGameSave[i] != null)
            {
                if (mPlayerEntitiesInGameSave[i].mPlayerData != null)
                {
                    // True as soon as one active player entity with a mount extension is entering,
                    // exiting or starting up.
                    if (mPlayerEntitiesInGameSave[i].mIsActive && mPlayerEntitiesInGameSave[i].mExtension_Mount != null && 
                        mPlayerEntitiesInGameSave[i].mExtension_Mount.isEnteringOrExitingOrStartingUp())
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public static cEntity playerEntity_GetFirstAlivePlayer_MustBeControlledByPlayer(cEntity exceptThis = null)
    {
        // Returns the first entry that is alive, not exceptThis, player-controlled and active;
        // null when none qualify.
        for (int i = 0; i < mPlayerEntitiesInGameSave.Length; i++)
        {
            if (mPlayerEntitiesInGameSave[i] != null)
            {
                if (mPlayerEntitiesInGameSave[i].mIsDead == false)
                {
                    if (mPlayerEntitiesInGameSave[i] != exceptThis)
                    {
                        if (mPlayerEntitiesInGameSave[i].mControlledByPlayer != null)
                        {
                            if (mPlayerEntitiesInGameSave[i].mIsActive)
                            {
                                return mPlayerEntitiesInGameSave[i];
                            }
                        }
                    }
                }
            }
        }

        return null;
    }
    public static cEntity playerEntity_GetFirstCompanionEntity(bool mustBeAlive = false, bool mustBeUnlocked = false, bool mustBeAcitve = false)
    {
        // Inspects only the cached companion, not the array. Whatever the flags, it must have
        // AI-companion player data and must not be inactive-not-part-of-game; mustBeUnlocked also
        // rejects the waiting-not-unlocked state.
        if (mPlayerEntitiesInGameSave_Companion != null)
        {
            if (mustBeAlive == false || mPlayerEntitiesInGameSave_Companion.mIsDead == false)
            {
                if (mustBeAcitve == false || mPlayerEntitiesInGameSave_Companion.mIsActive)//includes already dead checks
                {
                    if (mPlayerEntitiesInGameSave_Companion.mPlayerData != null)
                    {
                        if (mPlayerEntitiesInGameSave_Companion.mPlayerData.mPlayerType == cPlayerData.TYPE_AI_COMPANION)
                        {
                            if (mustBeUnlocked == false ||
                                mPlayerEntitiesInGameSave_Companion.mPlayerData.mPlayerState != cPlayerData.STATE_WAITING_ON_MAP_NOTUNLOCKEDYET)
                            {
                                if (mPlayerEntitiesInGameSave_Companion.mPlayerData.mPlayerState != cPlayerData.STATE_INACTIVE_NOTPARTOFGAME)
                                {
                                    return mPlayerEntitiesInGameSave_Companion;
                                }
                            }

                        }
                    }
                }


            }
        }

        return null;
    }

    //@ load_player_char
    //"findEntity_Companion"
    public static void playerEntity_FindAndSetCompanionEntity_FromGameLoad()
    {
        // Takes the first AI-companion entry; if none is found the previously cached companion is
        // left unchanged.
        for (int i = 0; i < mPlayerEntitiesInGameSave.Length; i++)
        {
            if (mPlayerEntitiesInGameSave[i] != null)
            {
                if (mPlayerEntitiesInGameSave[i].mPlayerData != null)
                {
                    if (mPlayerEntitiesInGameSave[i].mPlayerData.mPlayerType == cPlayerData.TYPE_AI_COMPANION)
                    {
                        mPlayerEntitiesInGameSave_Companion = mPlayerEntitiesInGameSave[i];
                        return;
                    }
                }
            }
        }
    }


    //@ saveCurrentGame;
    //@ fn_save
    public static bool saveCurrentGame_NEW_New(bool showSaveAnimation = true, bool savingAsNewGame = false, bool hardForceSave = false)
    {
        cUtil.log(cTextCol.gold("--------------------------------------------------------------------------------"));
        cUtil.log(cTextCol.gold("Saving game"));

        // The new-game flag and the autosave reset come before the can-save check, so even a
        // refused save cancels a pending autosave. The animation is shown only after the slot's
        // save succeeded.
        mSavingAsNewGame = savingAsNewGame;

        autoSave_ResetCount();

        if (cGameSpecificFunctionsTQ.gameSave_CanSaveGame() == false)
        {
            cUtil.log(cTextCol.redError("Cannot save game right now"));
            return false;//Highest priority, dont allow autosave to override this
        }

        if (saveCurrentGame_Immediately() == false)
        {
            cUtil.log(cTextCol.redError("Game was not saved"));
            return false;
        }
        if (showSaveAnimation) cWindow_SaveAnimation.setShouldBeVisible(true);

        cUtil.log(cTextCol.green("Game Saved!"));

        return true;
    }
    
    public static bool saveCurrentGame_Immediately()
    {
        // A platform refusal wins; with no platform instance the save goes straight to the current
        // slot.
        if (cPlatform.mInstance != null)
        {
            if (cPlatform.mInstance.canSaveGame() == false) return false;
        }
        if (mCurrentGameSave != null)
        {
            return mCurrentGameSave.save();
        }

        return false;
    }
    public static void load_HeaderData(int indexIn, bool forceLoad = false)
    {
        // Passing true asks the slot to read only its header.
        mGameSaveData[indexIn].load(true, forceLoad);
    }

    public static bool load_CurrentGameFully()
    {
        // mCurrentGameSave must be set first; false requests the full load rather than just the
        // header.
        return mCurrentGameSave.load(false);
    }

    public static cGameSaveData[] mGameSaveData = null;
    public static cGameSaveData mCurrentGameSave = null;

    /// <summary>
    /// Fixed at three entries; playerEntity_Get and the per-player lookups scan or index this
    /// array.
    /// </summary>
    public static cEntity[] mPlayerEntitiesInGameSave = new cEntity[3];
    public static cEntity[] mPlayerEntitiesInGameSave_WORKING_USEWITHLOOPS = new cEntity[3];
    public static cEntity mPlayerEntitiesInGameSave_Companion = null;

    public static bool mSavingAsNewGame = false;
}
