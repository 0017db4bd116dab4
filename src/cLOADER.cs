/*
 * Reads a binary game save back into the save object, global settings and player entities,
 * following the byte order that cSAVER writes. Load reads a version number, the header fields and
 * the first half of the main player's record, and can stop there for save-slot previews. Otherwise
 * it reads the rest of the main player, every world database in a fixed order, then one optional
 * record per extra player slot. load_BinaryContent_PlayerEntity reads each entity in two halves
 * selected by flags, and LoadMOD reads the separate record written by SaveMOD. A field added on
 * one side must be read at the same position on the other, or every later read shifts.
 */
using System.IO;
using UnityEngine;

public class cLOADER
{
    /// <summary>
    /// Returns true after a full or header-only read, and false for an unsupported version or any
    /// exception. gs starts out invalid and becomes valid only once the version is accepted. In
    /// header-only mode the new game is not created, but the mode and completion flags below are
    /// still written into cGameSettings.
    /// </summary>
    public static bool Load(cGameSaveDataTQ gs, BinaryReader reader, bool onlyGetHeader, ref int loadFailContext)
    {
        if (!onlyGetHeader)
        {
            cNewGameManager.mInstance.newGame_Create(gs, false);
        }

        // Set to 0 here and not changed later in this method.
        loadFailContext = 0;

        try
        {

            gs.reset();

            // IMPORTANT: create the player entities in prep for loading:
            cGameSaveManager.playerEntity_Reset_PrepareForGameLoad();

            // IMPORTANT - we wanna create a new (blank) instance for the player, so we have someplace to load the values
            cEntity playerEntityForLoad = cGameSaveManager.playerEntity_Get();
            // Clears the main player's data so that loaded values replace what was there instead
            // of mixing with it.
            if (playerEntityForLoad.mPlayerData != null)
            {
                playerEntityForLoad.mPlayerData.resetToEmpty_ForLoading();
            }

            gs.mHasHeaderBeenLoaded = true;
            gs.setValidState_Invalid();

            int vNum = reader.ReadInt32();

            // Accepted version range; cSAVER writes 21. Any other value, for example 22 or 6,
            // skips the whole block and falls through to return false with gs still invalid.
            if (vNum >= 7 && vNum <= 21)           // EARLIER: 16
            {
                // NOTE That if some of next parts fails, we could consider the game save being in an "INVALID META STATE".
                gs.setValidState_Valid();

                gs.mTimePlayed_H = reader.ReadInt32();
                gs.mTimePlayed_M = reader.ReadInt32();
                gs.mTimePlayed_S = reader.ReadInt32();
                gs.mCompletionState = reader.ReadInt32();

                gs.mTutorialState = reader.ReadInt32();
                cTimeOfDay_HardSettings.mCurrentTimeOfDayType = (cTimeOfDay_HardSettings.TimeOfDayType)reader.ReadInt32();

                // These lines only ever set the flags to true; a save with a lower completion
                // state never clears them.
                if (gs.mCompletionState > 0) cGameSettings.PLAYER_HASCOMPLETEDGAME = true;
                if (gs.mCompletionState > 1) cGameSettings.PLAYER_HASCOMPLETEDGAME_EXTRA = true;

                // Versions 12 and later carry a leftover boolean that is read only to keep the
                // stream aligned. Versions 21 and later also carry the easy-mode flag, so an older
                // save leaves MODE_EASYMODE as it was.
                if (vNum >= 12)
                {
                    reader.ReadBoolean();		// obsolete
                }
                cGameSettings.MODE_HARDMODE = reader.ReadBoolean();
                if (vNum >= 21)
                {
                    cGameSettings.MODE_EASYMODE = reader.ReadBoolean();
                }
                cGameSettings.MODE_PERMADEATH = reader.ReadBoolean();
                cGameSettings.MODE_SPEEDRUN = reader.ReadBoolean();
                cGameSettings.MODE_ROGUELIKE = reader.ReadBoolean();
                cGameSettings.SPEEDRUN_TIME_H = reader.ReadInt32();
                cGameSettings.SPEEDRUN_TIME_M = reader.ReadInt32();
                cGameSettings.SPEEDRUN_TIME_S = reader.ReadSingle();

                // Copies the global modes just loaded onto gs so the save slot can show them, and
                // this also happens for a header-only read.
                gs.mMode_PreviewOnly_EasyMode = cGameSettings.MODE_EASYMODE;
                gs.mMode_PreviewOnly_HardMode = cGameSettings.MODE_HARDMODE;
                gs.mMode_PreviewOnly_PermaDeath = cGameSettings.MODE_PERMADEATH;
                gs.mMode_PreviewOnly_SpeedRun = cGameSettings.MODE_SPEEDRUN;
                gs.mMode_PreviewOnly_RogueMode = cGameSettings.MODE_ROGUELIKE;

                gs.mPermaDeath_Complete = reader.ReadBoolean();

                gs.mCurrentSpawnPositionLevelEnum = (DBLevelTQ.levelSceneEnum)reader.ReadInt32();
                gs.mCurrentSpawnPositionLevelEntryPoint = reader.ReadInt32();

                gs.mCurrentSavedLevelEnum = (DBLevelTQ.levelSceneEnum)reader.ReadInt32();
                gs.mCurrentSavedLevelEntryPoint = reader.ReadInt32();

                gs.mCurrentSavedLevel_HasPositionBeenSet = reader.ReadBoolean();
                // The saver writes the entity's transform x and y here; z is not stored.
                gs.mCurrentSavedLevel_ResolvedPlayerPos.x = reader.ReadSingle();
                gs.mCurrentSavedLevel_ResolvedPlayerPos.y = reader.ReadSingle();

                // |PLAYER 1/MAIN PLAYER| ("CONTROLLING"?):
                load_BinaryContent_PlayerEntity(reader,
                        true, playerEntityForLoad, true, false, vNum);

                // These two fields sit between the two halves of the main player's record, so they
                // must be read before the second player call.
                gs.mAndroidGooglePlay_HasFilenameBeenResolved = reader.ReadBoolean();
                gs.mAndroidGooglePlay_Filename = reader.ReadString();

                // Header-only reads stop here, before the world databases, so a slot can be listed
                // without loading the rest of the game.
                if (onlyGetHeader)
                {
                    cFile.closeFile();
                    return true;
                }

                // |PLAYER 1/MAIN PLAYER| ("CONTROLLING"?) -- THE REST OF IT (AFTER HEADER):
                //      BECAUSE some of this data relies on data such as dbItem being loaded (anything using itemRefs).
                load_BinaryContent_PlayerEntity(reader,
                        true, playerEntityForLoad, false, true, vNum);


                // Read right after the main player's full record, which is where cSAVER writes
                // isControllingCompanion.
                cPlayer.getMainPlayer().mIsControllingCompanion_FromLoadedGameSaveFileUseOnly = reader.ReadBoolean();

                cTimeOfDayManager.parseFromSaveString(reader);

                // The world databases must be read in exactly the order cSAVER writes them. A
                // false result is turned into an exception, so the catch below reports the load as
                // failed.
                if (!cGameChangerTQ.parseFromSaveString_GameBools(reader)) throw new System.ArgumentException("Game Bools failed to parse", "");
                if (!DBTreasureTQ.parseFromSaveString_(reader)) throw new System.ArgumentException("DBTreasure failed to parse 3", "");
                if (!DBLockTQ.parseFromSaveString_(reader)) throw new System.ArgumentException("DBLockTQ failed to parse 3", "");
                if (!DBSwitchTQ.parseFromSaveString_(reader)) throw new System.ArgumentException("DBSwitch failed to parse", "");
                cLevelData.parseFromSaveString_All(reader);
                if (!DBPOITQ.parseFromSaveString_(reader)) throw new System.ArgumentException("DBPOI failed to parse", "");
                if (!DBTutorialTQ.parseFromSaveString_(reader)) throw new System.ArgumentException("DBTutorialTQ failed to parse", "");
                if (!DBCharacterTQ.parseFromSaveString_(reader, vNum)) throw new System.ArgumentException("DBCharacterTQ failed to parse", "");
                if (!DBQuest.parseFromSaveString_(reader)) throw new System.ArgumentException("DBQuestTQ failed to parse", "");
                if (!DBAchievementTQ.parseFromSaveString(reader)) throw new System.ArgumentException("DBAchievement failed to parse", "");
                if (!cGameChangerTQ.parseFromSaveString_Journals(reader, vNum)) throw new System.ArgumentException("cGameChangerTQ.parseFromSaveString_Journals failed to parse", "");

                if (!cRandomMiniBoss.parseFromSaveString_(reader)) throw new System.ArgumentException("cRandomMiniBoss failed to parse", "");
                cPartyHM.parseFromSaveString_(reader);


                // NEW:
                if (reader.BaseStream.Position >= reader.BaseStream.Length)
                {
                    // Reached when the stream ends right after the party data: no other-player
                    // section is present, so the companion, if any, is put in the waiting state
                    // and the per-slot records are skipped.
                    cUtil.log("End of file rogue treasure bug");
                    cEntity eCompanion = cGameSaveManager.mPlayerEntitiesInGameSave_Companion;
                    if (eCompanion != null)
                    {
                        eCompanion.mPlayerData.mPlayerState = cPlayerData.STATE_WAITING_ON_MAP_NOTUNLOCKEDYET;
                    }
                }
                else if (reader.BaseStream.Position >= reader.BaseStream.Length)
                {
                    cUtil.log("End of file recipe bug");
                    cEntity eCompanion = cGameSaveManager.mPlayerEntitiesInGameSave_Companion;
                    if (eCompanion != null)
                    {
                        eCompanion.mPlayerData.mPlayerState = cPlayerData.STATE_WAITING_ON_MAP_NOTUNLOCKEDYET;
                    }
                }
                else
                {

                    // cSAVER writes the full array length here, slot 0 included, while records
                    // start at slot 1. For example, a count of 4 yields records for slots 1, 2 and
                    // 3.
                    int otherPlayersTotal = reader.ReadInt32();

                    cUtil.log("GAME - OTHER PLAYERS TOTAL=" + otherPlayersTotal);

                    for (int i = 1; i < otherPlayersTotal; i++)
                    {
                        // Null is only an error when the record says data follows; a missing slot
                        // without data is passed over.
                        cEntity vOtherPlayerEntity = cGameSaveManager.playerEntity_GetSafe(i);
                        bool hasData = reader.ReadBoolean();
                        if (hasData == true)
                        {
                            // At this point in the code - it is EXPECTED=true that a valid PlayerEntity exists.
                            //  Because dotLoad_InsideLevelLoad() did this when the Level is created:
                            //      mLevelManager.player_CreateAnAISpecialPlayer_OrByPlayerIndex()
                            if (vOtherPlayerEntity == null)
                                throw new System.ArgumentException("Trying to load a player index that doesnt exist in player array size. otherPlayersTotal = " + otherPlayersTotal, "");

                            // IMPORTANT - we wanna create a new (blank) instance for the player, so we have someplace to load the values
                            vOtherPlayerEntity.mPlayerData.resetToEmpty_ForLoading();

                            // |PLAYER N|
                            // COMPLETE LOAD (not only HEADER now):
                            load_BinaryContent_PlayerEntity(reader,
                                    false, vOtherPlayerEntity, true, true, vNum);

                            // A loaded companion starts inactive in the STATE_WAITING_ON_MAP_NOTUNLOCKEDYET state.
                            if (vOtherPlayerEntity.mPlayerData.mPlayerType == cPlayerData.TYPE_AI_COMPANION)
                            {
                                vOtherPlayerEntity.setActive(false);
                                vOtherPlayerEntity.mPlayerData.setPlayerState(cPlayerData.STATE_WAITING_ON_MAP_NOTUNLOCKEDYET);
                            }
                        }
                        else
                        {
                            // Slots saved without data are deactivated and kept out of play.
                            if (vOtherPlayerEntity != null)
                            {
                                vOtherPlayerEntity.setActive(false);
                                vOtherPlayerEntity.mPlayerData.setPlayerState(cPlayerData.STATE_INACTIVE_NOTPARTOFGAME);
                            }
                        }
                    }
                }             // end NEW:

                // Closed on the full-load success path, as on the header-only path above.
                cFile.closeFile();


                // THIS IS WHERE WE DO POST-SAVE FIX-UP SO WE DONT HAVE TO COMPENSATE FOR EXISTING BUGS DURING LOAD
                for (int i=0; i<cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
                {
                    // Runs for every slot in the player array, including slots that got no record
                    // from this file.
                    gs.load_PostLoad_EnsurePlayerEntityIntegrity(cGameSaveManager.mPlayerEntitiesInGameSave[i]);
                }

                return true;
            }
        }
        catch (System.Exception e)
        {
            // A read past the end, a failed cast or any parse failure thrown above ends here, so
            // the caller sees a single false.
            cUtil.log("Load game failed! Exception: " + e.Message);
            return false;
        }

        return false;
    }





    
    /// <summary>
    /// Reads one player entity in the layout that save_BinaryContent_PlayerEntity writes. getHeader
    /// selects identity, looks, HP, level, inventory and equipment; getTheRest selects the
    /// remaining progression data. The main player is read in two calls with the Android fields
    /// between them, and other players are read in one call with both flags set. vNumIn gates
    /// fields that older saves lack, and stored arrays longer than the local ones are still read in
    /// full so the stream stays aligned.
    /// </summary>
    private static void load_BinaryContent_PlayerEntity(BinaryReader reader, bool isPlayer1Entity, cEntity e, bool getHeader, bool getTheRest, int vNumIn)
    {
        if (getHeader == true)
        {
            // The stored value is the entity data's mIndexInContainer, as written by the saver.
            e.mEntityData = DBEntity.getSafe(reader.ReadInt32());
            e.mPlayerData.mPlayerName = reader.ReadString();
            e.mPlayerData.mSkinColorIndex = reader.ReadInt32();
            e.mPlayerData.mHairType = reader.ReadInt32();
            e.mPlayerData.mHairColorIndex = reader.ReadInt32();
            e.mPlayerData.mVoiceIndex = reader.ReadInt32();
            e.mPlayerData.mPlayerState = reader.ReadInt32();
			e.mPlayerData.mPlayerType = reader.ReadInt32();

            // Appearance choices exist only in version 20 and later; an older save leaves
            // mAppearanceDataNew_ChosenIndex untouched. Extra stored entries are read and dropped:
            // 6 stored entries against 4 local slots reads all 6 and keeps the first 4.
            if (vNumIn >= 20)
            {
                int numApp = reader.ReadInt32();
                for(int i=0;i < numApp; i++)
                {
                    if (i < e.mPlayerData.mAppearanceDataNew_ChosenIndex.Length)
                    {
                        e.mPlayerData.mAppearanceDataNew_ChosenIndex[i] = reader.ReadInt32();
                    }
                    else
                    {
                        // Just ignore:
                        reader.ReadInt32();
                    }
                }
            }

            // The saver floors this value at 1, so an entity loaded from a cSAVER file starts with
            // at least 1 HP.
            e.mStatHP_ = reader.ReadSingle();
            e.mPlayerData.mLevel = reader.ReadInt32();
            e.mPlayerData.mEXP = reader.ReadSingle();

            e.mIsDead = reader.ReadBoolean();
            e.mIsDead = false;          // HACK TO RESIST CRASH

            int inventoryTotal = 0;

            // inv:
            if (isPlayer1Entity)
            {
                // Only the main player's inventory is restored here. It is emptied, sized to the
                // stored count plus 20 spare slots, then filled from index 0 upward.
                e.mInventory.resetToEmpty_ForLoading();

                inventoryTotal = reader.ReadInt32();
                e.mInventory.array_EnsureHasSize(inventoryTotal + 20);
                for (int j = 0; j < inventoryTotal; j++)
                {
                    if (!e.mInventory.getItemIndex_CreateIfNull(j).parseFromString_AsCoreItem_(reader))
                        throw new System.ArgumentException("Could not parse inventory item", "");
                }
            }
            else
            {
                // Other players' items are parsed into a temporary inventory that is then dropped.
                // This moves the stream past them without touching e.mInventory.
                inventoryTotal = reader.ReadInt32();
                cInventory inventoryTemp = new cInventory(null, false, 10);
                for (int j = 0; j < inventoryTotal; j++)
                {
                    if (!inventoryTemp.getItemIndex_CreateIfNull(j).parseFromString_AsCoreItem_(reader))
                        throw new System.ArgumentException("Could not parse inventory item", "");
                }
            }

            // equipSlot:
            inventoryTotal = reader.ReadInt32();
            // Equipment is stored as item references resolved through e.mInventory, so the
            // inventory has to be loaded first. References beyond the local slot count are parsed
            // into a discarded variable.
            for (int j = 0; j < inventoryTotal; j++)
            {
                if (j < e.mPlayerData.mEquipSlot.Length)
                {
                    if (!e.mInventory.parseFromString_GetItemRef(reader, ref e.mPlayerData.mEquipSlot[j].mItem))
                        throw new System.ArgumentException("equipment slot failed to parse", "");
                }
                else
                {
                    // Read it anyway:
                    cItem vItemDiscarded = null;

                    if (!e.mInventory.parseFromString_GetItemRef(reader, ref vItemDiscarded))
                        throw new System.ArgumentException("equipment slot failed to parse", "");
                }
            }
        }

        if (getTheRest == true)
        {
            // MP and SP are present only from version 10 on.
            if (vNumIn >= 10)
            {
                e.mPlayerData.mStatMP = reader.ReadSingle();
                e.mPlayerData.mStatSP = reader.ReadSingle();
            }

            // Read only if this entity has a card inventory. cSAVER writes it under the same
            // condition, so both sides must agree or the stream shifts.
            if (e.mPlayerData.mCardInventory__ != null)
            {
                // No longer a fixed scrolls ammount.
                e.mPlayerData.mCardInventory__.parseFromSaveString_(reader, vNumIn);
            }

            // Pairs with the flag cSAVER writes just before appearance_SaveImportant.
            bool vHasAppearanceData = reader.ReadBoolean();
            if (vHasAppearanceData == true)
            {
                if (e.mPlayerData != null)
                {
                    cGameChangerTQ.appearance_LoadImportant(reader, e);
                }
            }

            // Reads each skill's level and experience; stored pairs beyond the local skill array
            // are read and dropped.
            int vSkillTotal = reader.ReadInt32();
            for(int c = 0;c < vSkillTotal; c++)
            {
                if (c < e.mPlayerData.mSkill.Length)
                {
                    e.mPlayerData.mSkill[c].mLevel = reader.ReadInt32();
                    e.mPlayerData.mSkill[c].mEXP = reader.ReadSingle();
                }
                else
                {
                    // Skip it:
                    reader.ReadInt32();
                    reader.ReadSingle();
                }
            }

            e.mPlayerData.mAttribute_PointsToSpend = reader.ReadInt32();
            // The count reused in vSkillTotal here is the attribute count cSAVER wrote; each entry
            // fills both attribute arrays at the same index.
            vSkillTotal = reader.ReadInt32();
            for (int c = 0; c < vSkillTotal; c++)
            {
                e.mPlayerData.mAttribute_ManuallyAdded[c] = reader.ReadInt32();
                e.mPlayerData.mAttribute_FoundByMap[c] = reader.ReadInt32();
            }

            e.mPlayerData.mAbilityCoins_ = reader.ReadInt32();
            // This count is the ability count; each entry is a locked flag followed by the
            // cooldown time left.
            vSkillTotal = reader.ReadInt32();
            for (int c = 0; c < vSkillTotal; c++)
            {
                e.mPlayerData.mAbilityLocked[c] = reader.ReadBoolean();
                e.mPlayerData.mAbilityCooldown_TimeLeft[c] = reader.ReadSingle();
            }
            cUtil.log("LOADING ENTITY 115 - ability total = " + vSkillTotal + ", expected=" + DBAbility.mTotal);

            e.mPlayerData.mRewardsPending_Total = reader.ReadInt32();
            // Grows the array only when it is too small, with 2 spare slots: 5 pending rewards
            // against a length of 3 resizes it to 7.
            if (e.mPlayerData.mRewardsPending.Length < e.mPlayerData.mRewardsPending_Total)
            {
                System.Array.Resize(ref e.mPlayerData.mRewardsPending, e.mPlayerData.mRewardsPending_Total + 2);
            }
            for (int c = 0; c < e.mPlayerData.mRewardsPending_Total; c++)
            {
                // Each reward is created fresh before parsing, so no earlier reward object is
                // reused.
                e.mPlayerData.mRewardsPending[c] = new cReward(true);
                e.mPlayerData.mRewardsPending[c].parseFromString(reader);
            }

            // inventoryBank
            if (e.mPlayerData.mInventoryBank != null)
            {
                // Read only when the bank exists, matching the saver's condition; the bank is
                // emptied and sized like the main inventory, with 20 spare slots.
                e.mPlayerData.mInventoryBank.resetToEmpty_ForLoading();
                int vInventoryBankSizeTotal = reader.ReadInt32();
                e.mPlayerData.mInventoryBank.array_EnsureHasSize(vInventoryBankSizeTotal + 20);
                for (int j = 0; j < vInventoryBankSizeTotal; j++)
                {
                    if (!e.mPlayerData.mInventoryBank.getItemIndex_CreateIfNull(j).parseFromString_AsCoreItem_(reader))
                        throw new System.ArgumentException("Could not parse BANK inventory item", "");
                }
            }

            // cSAVER sets this only for an active personal portal on an entity controlled by the
            // main player, and loading it makes the portal active again.
            bool hasPortalTemp = reader.ReadBoolean();
            if (hasPortalTemp == true)
            {
                cEntityExtension_PortalPersonal vEE_Portal = e.portalPersonalExtension_Get();
                vEE_Portal.mMarkedForDeletion = reader.ReadBoolean();
                vEE_Portal.mMapPosition_Source.parseFromSaveString_(reader);
                vEE_Portal.mMapPosition_Target.parseFromSaveString_(reader);
                vEE_Portal.mIsActive_ = true;
            }
            cUtil.log("LOADING ENTITY 118 - hasPortalTemp = " + hasPortalTemp);

            // hotbar.slot
            int totalTemp = reader.ReadInt32();
            cUtil.log("hotbar totalTemp = " + totalTemp);
            // Hotbar slots are parsed against e.mInventory, so the inventory must already be
            // loaded; extra stored slots are parsed into a throwaway slot.
            for (int j = 0; j < totalTemp; j++)
            {
                if (j < e.mPlayerData.mHotbarMain.mHotbarSlot.Length)
                {
                    if (!e.mPlayerData.mHotbarMain.mHotbarSlot[j].parseFromString_(reader, e.mInventory))
                        throw new System.ArgumentException("hotbar slot failed to parse", "");

                }
                else
                {
                    // Throw it away:
                    cHotbarSlot vHotbar = new cHotbarSlot();
                    if (!vHotbar.parseFromString_(reader, e.mInventory))
                        throw new System.ArgumentException("hotbar slot (Discarded) failed to parse", "");

                }
            }

            // Soul-binding data exists from version 16 on. Every stored pair is read, but only
            // indices that fit the local array are kept.
            if (vNumIn >= 16)
            {
                // soulbinding
                bool hasSoulBindingData = reader.ReadBoolean();
                if (hasSoulBindingData == true)
                {
                    int soulbindingTotal = reader.ReadInt32();

                    for (int i = 0; i < soulbindingTotal; i++)
                    {
                        float progress = reader.ReadSingle();
                        bool hasGivenReward = reader.ReadBoolean();

                        if (e.mPlayerData.mSoulBindData != null)
                        {
                            if (i < e.mPlayerData.mSoulBindData.Length)
                            {
                                // Safe
                                e.mPlayerData.mSoulBindData[i].mProgress = progress;
                                e.mPlayerData.mSoulBindData[i].mHasGivenReward = hasGivenReward;
                            }
                        }
                    }
                }
            }

            // Summoned Creatures
            cGameChangerTQ.parseFromSaveString_Creatures(e.mPlayerData, reader, vNumIn);

        }
    }




    /// <summary>
    /// Reads the record SaveMOD writes: HP, level, experience, equipment references, MP and SP.
    /// With a null modIn the same fields are read and dropped so the stream stays aligned. Item
    /// references resolve through the main player's inventory, the same inventory SaveMOD uses to
    /// write them.
    /// </summary>
    public static void LoadMOD(System.IO.BinaryReader reader, cMoreIndepthData modIn)
    {
        cEntity playerEntityForLoad = cGameSaveManager.playerEntity_Get();

        if (modIn == null)
        {
            // Basically just ignore this data.
            reader.ReadSingle();
            reader.ReadInt32();
            reader.ReadSingle();
            int totalTemp = reader.ReadInt32();
            cItem vItemDiscarded = null;
            for (int j = 0; j < totalTemp; j++)
            {
                playerEntityForLoad.mInventory.parseFromString_GetItemRef(reader, ref vItemDiscarded);
            }
            reader.ReadSingle();
            reader.ReadSingle();
            return;
        }

        // HP is kept in mState_LOADEDHP and is not applied to any entity here.
        modIn.mState_LOADEDHP = reader.ReadSingle();
        modIn.mLevel = reader.ReadInt32();
        modIn.mEXP = reader.ReadSingle();

        int equipTotal = reader.ReadInt32();
        for (int j = 0; j < equipTotal; j++)
        {
            playerEntityForLoad.mInventory.parseFromString_GetItemRef(reader, ref modIn.mEquipSlot[j].mItem);
        }

        modIn.mStatMP = reader.ReadSingle();
        modIn.mStatSP = reader.ReadSingle();
    }
}
