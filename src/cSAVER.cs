/*
 * Writes the binary game save that cLOADER reads, in the same field order. Save writes a version
 * number, the header fields and the first half of the main player's record, the Android filename
 * fields, the rest of the main player, each world database, then a count and one optional record
 * per extra player slot. save_BinaryContent_PlayerEntity writes one entity in two halves selected
 * by flags, and SaveMOD writes the separate record that LoadMOD reads. Arrays are written count
 * first, so the loader can read past entries it has no room for.
 */
using System.IO;
using UnityEngine;

public class cSAVER
{
    /// <summary>
    /// Returns true whenever it finishes; a failing write or a missing entity surfaces as an
    /// exception to the caller instead.
    /// </summary>
    public static bool Save(cGameSaveDataTQ gs, BinaryWriter writer)
    {
        cEntity playerEntityForSave = cGameSaveManager.playerEntity_Get();


        // 21 is the top of the loader's accepted range and turns on every version-gated read
        // there, including the easy-mode flag and the appearance choices.
        int vNum = 21;       // EARLIER: 16

        writer.Write(vNum);

        writer.Write(gs.mTimePlayed_H);
        writer.Write(gs.mTimePlayed_M);
        writer.Write(gs.mTimePlayed_S);
        writer.Write(gs.mCompletionState);

        writer.Write(gs.mTutorialState);		
        writer.Write((int)cTimeOfDay_HardSettings.mCurrentTimeOfDayType);

        // The loader reads and ignores this for versions 12 and above, so the slot has to stay to
        // keep later fields aligned.
        writer.Write(false);         // OBSOLETE: PLAYERHARDMODE, RE-USE FOR SOMETHING ELSE
        writer.Write(cGameSettings.MODE_HARDMODE);
        writer.Write(cGameSettings.MODE_EASYMODE);

        writer.Write(cGameSettings.MODE_PERMADEATH);
        writer.Write(cGameSettings.MODE_SPEEDRUN);
        writer.Write(cGameSettings.MODE_ROGUELIKE);
        writer.Write(cGameSettings.SPEEDRUN_TIME_H);
        writer.Write(cGameSettings.SPEEDRUN_TIME_M);
        writer.Write(cGameSettings.SPEEDRUN_TIME_S);

        writer.Write(gs.mPermaDeath_Complete);

        writer.Write((int)gs.mCurrentSpawnPositionLevelEnum);
        writer.Write(gs.mCurrentSpawnPositionLevelEntryPoint);

        writer.Write((int)gs.mCurrentSavedLevelEnum);
        writer.Write(gs.mCurrentSavedLevelEntryPoint);
        writer.Write(gs.mCurrentSavedLevel_HasPositionBeenSet);
        // Stores the live transform position, which the loader puts into
        // mCurrentSavedLevel_ResolvedPlayerPos; z is not written.
        writer.Write(playerEntityForSave.transform.position.x);
        writer.Write(playerEntityForSave.transform.position.y);

        // |PLAYER 1/MAIN PLAYER| ("CONTROLLING"?):
        save_BinaryContent_PlayerEntity(writer,
                playerEntityForSave, true, false);

        // These fields sit between the two halves of the main player's record, so a header-only
        // load reaches them without reading the rest.
        writer.Write(gs.mAndroidGooglePlay_HasFilenameBeenResolved);
        writer.Write(gs.mAndroidGooglePlay_Filename);


        // |PLAYER 1/MAIN PLAYER| ("CONTROLLING"?) -- THE REST OF IT (AFTER HEADER):
        save_BinaryContent_PlayerEntity(writer,
                playerEntityForSave, false, true);


        writer.Write(cPlayer.getMainPlayer().isControllingCompanion());

        // WORLD DATA (map data) -- OLD:
        cTimeOfDayManager.toSaveString(writer);

        // This order must match the sequence of parse calls in cLOADER.Load exactly.
        cGameChangerTQ.toSaveString_GameBools(writer);
        DBTreasureTQ.toSaveString(writer);
        DBLockTQ.toSaveString(writer);
        DBSwitchTQ.toSaveString(writer);
        cLevelData.toSaveString_All(writer);
        DBPOITQ.toSaveString(writer);
        DBTutorialTQ.toSaveString(writer);
        DBCharacterTQ.toSaveString(writer);
        DBQuest.toSaveString(writer);
        DBAchievementTQ.toSaveString(writer);
        cGameChangerTQ.toSaveString_Journals(writer);

        cRandomMiniBoss.toSaveString(writer);
        cPartyHM.toSaveString(writer);



        // NEW:
        // Add each of the other entties in order, based on enum:
        writer.Write(cGameSaveManager.mPlayerEntitiesInGameSave.Length);
        // The count above is the whole array length, slot 0 included, but slot records start at 1:
        // with 4 slots this writes 4 followed by three flagged records.
        for (int i = 1; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
        {
            // Null slots, the main player itself, and STATE_INACTIVE_NOTPARTOFGAME entries are written as false
            // with no payload.
            if (cGameSaveManager.mPlayerEntitiesInGameSave[i] != null
                && cGameSaveManager.mPlayerEntitiesInGameSave[i] != playerEntityForSave)
            {
                if (cGameSaveManager.mPlayerEntitiesInGameSave[i].mPlayerData != null
                        && cGameSaveManager.mPlayerEntitiesInGameSave[i].mPlayerData.mPlayerState != cPlayerData.STATE_INACTIVE_NOTPARTOFGAME)
                {
                    // Other players are written in one call with both halves, and the loader reads
                    // them with both flags set.
                    writer.Write(true);

                    // |PLAYER N|
                    // COMPLETE LOAD (not only HEADER now):
                    save_BinaryContent_PlayerEntity(writer, 
                            cGameSaveManager.mPlayerEntitiesInGameSave[i], true, true);

                }
                else
                {
                    writer.Write(false);
                }
            }
            else
            {
                writer.Write(false);
            }
        }

        return true;
    }



    /// <summary>
    /// Writes one player entity. storeHeader covers identity, looks, HP, level, experience,
    /// inventory and equipment; storeTheRest covers MP, SP, cards, appearance, skills, attributes,
    /// abilities, rewards, bank, portal, hotbar, soul binding and creatures. Each optional block
    /// has a flag in front of it or a condition that the loader repeats.
    /// </summary>
    private static void save_BinaryContent_PlayerEntity(BinaryWriter writer, cEntity e, bool storeHeader, bool storeTheRest)
    {
        if (storeHeader == true)
        {
            // The loader turns this index back into entity data with DBEntity.getSafe.
            writer.Write(e.mEntityData.mIndexInContainer);
            writer.Write(e.mPlayerData.mPlayerName);
            writer.Write(e.mPlayerData.mSkinColorIndex);
            writer.Write(e.mPlayerData.mHairType);
            writer.Write(e.mPlayerData.mHairColorIndex);
            writer.Write(e.mPlayerData.mVoiceIndex);
            writer.Write(e.mPlayerData.mPlayerState);
			writer.Write(e.mPlayerData.mPlayerType);

            writer.Write(e.mPlayerData.mAppearanceDataNew_ChosenIndex.Length);
            for (int i=0;i< e.mPlayerData.mAppearanceDataNew_ChosenIndex.Length;i++)
            {
                writer.Write(e.mPlayerData.mAppearanceDataNew_ChosenIndex[i]);
            }
            // HP is floored at 1, so 0 or a negative value is saved as 1.
            writer.Write(Mathf.Max(e.mStatHP_, 1));
            writer.Write(e.mPlayerData.mLevel);
            writer.Write(e.mPlayerData.mEXP);
            writer.Write(e.mIsDead);

            // Only the first mTotalInArray items are written, each as a full core item; equipment
            // and hotbar entries later refer back to them.
            writer.Write(e.mInventory.mTotalInArray);
            for (int i = 0; i < e.mInventory.mTotalInArray; i++)
            {
                e.mInventory.mItem[i].toSaveString_AsCoreItem(writer);
            }

            writer.Write(e.mPlayerData.mEquipSlot.Length);
            for (int i = 0; i < e.mPlayerData.mEquipSlot.Length; i++)
            {
                // An empty slot is written as the character 'n' instead of an item reference; the
                // loader reads both forms through parseFromString_GetItemRef.
                if (e.mPlayerData.mEquipSlot[i].mItem == null)
                {
                    writer.Write('n');
                }
                else
                {
                    e.mInventory.saveToString_AsItemRef(writer, e.mPlayerData.mEquipSlot[i].mItem);
                }
            }
        }

        if (storeTheRest == true)
        {
            writer.Write(e.mPlayerData.mStatMP);
            writer.Write(e.mPlayerData.mStatSP);

            // Written only when the card inventory exists; the loader applies the same test to the
            // entity it loads into.
            if (e.mPlayerData.mCardInventory__ != null)
            {
                // No limit in length of scrolls.
                e.mPlayerData.mCardInventory__.toSaveString(writer);
            }

            writer.Write(e.mPlayerData != null);
            if (e.mPlayerData != null)
            {
                cGameChangerTQ.appearance_SaveImportant(writer, e);
            }

            writer.Write(e.mPlayerData.mSkill.Length);
            for (int c = 0; c < e.mPlayerData.mSkill.Length; c++)
            {
                writer.Write(e.mPlayerData.mSkill[c].mLevel);
                writer.Write(e.mPlayerData.mSkill[c].mEXP);
            }
            writer.Write(e.mPlayerData.mAttribute_PointsToSpend);
            writer.Write(e.mPlayerData.mAttribute_ManuallyAdded.Length);
            for (int c = 0; c < e.mPlayerData.mAttribute_ManuallyAdded.Length; c++)
            {
                writer.Write(e.mPlayerData.mAttribute_ManuallyAdded[c]);
                writer.Write(e.mPlayerData.mAttribute_FoundByMap[c]);
            }

            writer.Write(e.mPlayerData.mAbilityCoins_);
            writer.Write(e.mPlayerData.mAbilityLocked.Length);
            for (int c = 0; c < e.mPlayerData.mAbilityLocked.Length; c++)
            {
                writer.Write(e.mPlayerData.mAbilityLocked[c]);
                writer.Write(e.mPlayerData.mAbilityCooldown_TimeLeft[c]);
            }

            // Only the pending rewards up to mRewardsPending_Total are written, not the whole
            // array.
            writer.Write(e.mPlayerData.mRewardsPending_Total);
            for (int c = 0; c < e.mPlayerData.mRewardsPending_Total; c++)
            {
                e.mPlayerData.mRewardsPending[c].toSaveString(writer);
            }

            // No count is written when there is no bank, so the loading entity must also lack a
            // bank.
            if (e.mPlayerData.mInventoryBank != null)
            {
                writer.Write(e.mPlayerData.mInventoryBank.mTotalInArray);
                for (int i = 0; i < e.mPlayerData.mInventoryBank.mTotalInArray; i++)
                {
                    e.mPlayerData.mInventoryBank.mItem[i].toSaveString_AsCoreItem(writer);
                }
            }

            

            // The portal is saved only when it is active and controlled by the main player;
            // otherwise only false is written.
            bool hasPortalTemp = (e.mExtension_PortalPersonal != null && e.mExtension_PortalPersonal.mIsActive_ == true && e.mControlledByPlayer != null && e.mControlledByPlayer.isMainPlayer() == true);
            writer.Write(hasPortalTemp);
            if (hasPortalTemp == true)
            {
                writer.Write(e.mExtension_PortalPersonal.mMarkedForDeletion);
                e.mExtension_PortalPersonal.mMapPosition_Source.toSaveString(writer);
                e.mExtension_PortalPersonal.mMapPosition_Target.toSaveString(writer);
            }

            writer.Write(e.mPlayerData.mHotbarMain.mHotbarSlot.Length);
            for (int i = 0; i < e.mPlayerData.mHotbarMain.mHotbarSlot.Length; i++)
            {
                e.mPlayerData.mHotbarMain.mHotbarSlot[i].toSaveString(writer);
            }

            // The flag lets the loader skip the count when there is no data; the loader reads this
            // block only for versions 16 and above.
            writer.Write(e.mPlayerData.mSoulBindData != null);
            if (e.mPlayerData.mSoulBindData != null)
            {
                writer.Write(e.mPlayerData.mSoulBindData.Length);
                for (int i = 0; i < e.mPlayerData.mSoulBindData.Length; i++)
                {
                    writer.Write(e.mPlayerData.mSoulBindData[i].mProgress);
                    writer.Write(e.mPlayerData.mSoulBindData[i].mHasGivenReward);
                }
            }

            // Summoned Creatures:
            cGameChangerTQ.toSaveString_Creatures(e.mPlayerData, writer);
        }
    }



    /// <summary>
    /// Writes one record in the layout LoadMOD reads; equipment references go through the main
    /// player's inventory, which LoadMOD also uses to resolve them.
    /// </summary>
    public static void SaveMOD(System.IO.BinaryWriter writer, cMoreIndepthData modIn)
    {
        cEntity playerEntityForSave = cGameSaveManager.playerEntity_Get();

        // Uses the linked entity's HP when there is one and 2000 otherwise, then floors the result
        // at 1.
        writer.Write(Mathf.Max( (modIn.mLinkedEntity != null) ? modIn.mLinkedEntity.mStatHP_ : 2000f, 1));
        writer.Write(modIn.mLevel);
        writer.Write(modIn.mEXP);

        writer.Write(modIn.mEquipSlot.Length);
        for (int i = 0; i < modIn.mEquipSlot.Length; i++)
        {
            if (modIn.mEquipSlot[i].mItem == null)
            {
                writer.Write('n');
            }
            else
            {
                playerEntityForSave.mInventory.saveToString_AsItemRef(writer, modIn.mEquipSlot[i].mItem);
            }
        }

        writer.Write(modIn.mStatMP);
        writer.Write(modIn.mStatSP);
    }

}
