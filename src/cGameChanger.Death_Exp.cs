/*
 * Runs whole game actions on player entities, each as a static method that changes state and
 * updates the GUI. It covers reviving a dead player beside another player, routing a talk request,
 * using a dragon wing to send the party to a spawn point, applying element damage, enchanting with
 * power gems, equipping and unequipping, and granting or taking EXP. Enchanting runs in a fixed
 * order: enchant_RequestWindow, then enchant_RequestConfirm, then enchant_RequestFinallyPerform,
 * which stores the item in the shared mItem_CurrentlyEnchanting that
 * enchant_RequestFinallyPerform_ShowConfirmation reads later. Equipping keeps two links in step: a
 * slot's mItem and the item's mEquippedToSlot, where -1 means not equipped.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

public partial class cGameChanger
{
    #region Death
    /// <summary>
    /// Revives entity e at otherEntity's position and returns true only when the revival happened.
    /// It returns false with no changes while dialogue, a window or a fade is in progress, or when
    /// otherEntity is not OK, not player-controlled or is mounting or dismounting, or when e's
    /// respawn widget is missing or refuses.
    /// </summary>
    public static bool death_RespawnEntity_FlewfiesAdventureMidLevel(cEntity e, cEntity otherEntity)
    {
        if (cDialogueManager.isActive() ||
                cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen ||
                cGUIManager.mWindowContainer_AreAnyNonCriticalWindowsOpen ||
                cFadeManager.isCurrentlyFadingToBlack() ||
                cFadeManager.isCurrentlyFadingFromBlack_AndKindaVeryDarkStill())
        {
            return false;
        }

        if (!otherEntity.isOK() ||
                otherEntity.mControlledByPlayer == null ||
                e.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats == null ||
                e.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.m_Respawn == null ||
                otherEntity.mControlledByPlayer.mInputManager_Mem.isEnteringOrExitingMount())
        {
            return false;
        }

        // Whether a respawn is allowed is decided by the respawn widget; this method only carries
        // out the revival once it agrees.
        if (!e.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.m_Respawn.CanRespawn())
        {
            return false;
        }

        //inform respawn counter??
        cUtil.log("request respawn 5555555555");

        if (e.mControlledByPlayer != null &&
                e.mControlledByPlayer.mPlayerWindow != null &&
                e.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats != null &&
                e.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.m_Respawn != null)
        {
            // The respawn widget is told of the revival before any of the entity's state is
            // restored.
            e.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.m_Respawn.Notify_PlayerJustRevived(e.mControlledByPlayer);
        }

        // Clears the dead flag and the death visuals: interrupted animation tracks are reset,
        // skeleton alpha goes back to 1 (fully opaque) and the death auto-fade is switched off.
        e.mIsDead = false;
        e.mSpineHelper.reset_InteruptTrack_All();
        e.mSpineHelper.mSkeleton.A = 1f;
        e.m_Death_AutofadeActive = false;

        // A respawn restores full health by setting current HP to the total HP.
        e.mStatHP_ = e.mStatTHP;

        // Leaves the dead animation state, stops all motion and reactivates the entity before it
        // is moved.
        e.animation_SetDead(false, true);
        e.animation_ResetImmediately();
        e.setRigidbyVelocityZero();
        e.setActive(true);

        // The revived entity is placed exactly on the other player's entity, and its sorting is
        // reset for the current level with order 0.
        e.transform.position = otherEntity.transform.position;
        e.SetSortingTypeFromLevelChange();
        e.setSortingOrder(0);

        //Reset to Idle
        if (e.mEntityData.mSpineAnim_OnInit != null)
        {
            e.mEntityData.mSpineAnim_OnInit.play(e.mSpineHelper);
        }

        // Stats are recalculated after the idle animation is set and before the appear effect and
        // the name and HP bar sync read them.
        e.recalc_Entity(false);

        // The effect uses the entity's sorting order + 1 so that it draws one layer above the
        // revived entity.
        cQuickEffect_TeleportNPC_Appear.request(e.transform.position, e.mSortingGroup.sortingOrder + 1);
        e.syncPlayer_EntityNameAndHPBarFromChange();

        // The camera resyncs its targets, because an entity that was inactive is now active again.
        cCamera.followTargetEntity_ResyncAllActiveEntities();

        //HACK FIX FOR MOUNTS AUTOMATICALLY RETURNING TO NORMAL WALK
        if (otherEntity.isInMount())
        {
            //This will be null if they are jumping off of a mount, that's fine as it will automatically be set false once it is done.
            cMount tmpMount = cMount.m_Instance_Player1;
            if (tmpMount != null)
            {
                // The player-one mount, when present, is moved onto the revived entity before the
                // entity is put into it.
                tmpMount.transform.position = e.transform.position;
            }

            // When the other player is mounted, the revived entity is also mounted by calling the
            // three entry steps one after another (request, reached top of jump, finished
            // entering) rather than waiting between them. The mount and its turret are then
            // switched on.
            mount_RequestEnter(e, null, false);

            mount_RequestEnter_ReachedTopOfJump(e);
            mount_RequestEnter_EntityFinishedEntering(e);

            e.mExtension_Mount.mCurrentMount.setActive(true);
            e.mExtension_Mount.mCurrentMount.setTurretActive(true);
        }

        if (e.mControlledByPlayer != null && e.mControlledByPlayer.mPlayerWindow != null)
        {
            // The stats window is refreshed from the revived entity so that HP and related values
            // show their restored state.
            e.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.syncAllToEntity(e);

    }

        // Player numbers in the message are one-based: container index 0 reads as "Player 1".
        cWindow_QuickMessage.request("Player " + (e.mControlledByPlayer.mPlayerIndexInContainer + 1).ToString() + " respawned!");

        return true;
    }
    #endregion

    #region Dialogue
    /// <summary>
    /// Starts dialogue with a character for player p, except in two-player mode while the other
    /// player has a window open. In that case the request becomes the same shop, the bank, or a
    /// busy message.
    /// </summary>
    public static void dialogue_ReqestFromInteraction_(cPlayer p, cCharacterData talkingToCharacter, cDia dialogueOverrideIn = null, cEntity sourcedFromEntity = null)
    {
        if (cPlayer.m2PlayerModeActive)
        {
            cPlayer otherPlayer = cPlayer.getOtherPlayer(p);
            if (otherPlayer != null && otherPlayer.mIsActive_ && otherPlayer.mPlayerWindow.mAreAnyPlayerWindowsOpen)
            {
                // If the other player has this same character's shop open, this player gets that
                // shop's data too, and no dialogue starts.
                if (otherPlayer.mPlayerWindow != null && otherPlayer.mPlayerWindow.mWindow_Shop != null && otherPlayer.mPlayerWindow.mWindow_Shop.mIsActive && otherPlayer.mPlayerWindow.mWindow_Shop.mSourcedFromCharacter == talkingToCharacter)
                {
                    shop_Request(otherPlayer.mPlayerWindow.mWindow_Shop.mCurrentlySyncedShopData, p, talkingToCharacter);
                    return;
                }

                //bank special case
                if (otherPlayer.mPlayerWindow != null && otherPlayer.mPlayerWindow.mWindow_Inventory_Other != null && otherPlayer.mPlayerWindow.mWindow_Inventory_Other.mIsActive && otherPlayer.mPlayerWindow.mWindow_Inventory_Other.mCurrentSyncedInventory != null && otherPlayer.mPlayerWindow.mWindow_Inventory_Other.mCurrentSyncedInventory.mIsBank && talkingToCharacter.mSubType == DBCharacter.SUBTYPE_BANKER)
                {
                    // If the other player has a bank inventory open and this character is a
                    // banker, the bank is opened for this player's controlled entity.
                    bank_Request(p.mCurrentlyControllingEntity);
                    return;
                }

                // Any other open window on the other player blocks the talk request with a busy
                // message.
                cWindow_QuickMessage.request(cLanguage.PLAYER_OTHERPLAYERBUSY);

                return;
            }
        }

        // A passed override dialogue takes priority; without one, the character's own dialogue is
        // used.
        dialogueOverrideIn = dialogueOverrideIn != null ? dialogueOverrideIn : talkingToCharacter.mDialogue;

        // Automove is cleared for every saved player entity, not just p's, before the dialogue
        // request.
        entity_ResetAllPlayerAutomove();

        cDialogueManager.dia_Request(dialogueOverrideIn, p, talkingToCharacter, sourcedFromEntity);
    }

    #endregion

    #region DragonWings

    /// <summary>
    /// Asks the entity's controlling player a yes/no question about using a dragon wing; a null
    /// entity does nothing.
    /// </summary>
    public static void dragonWing_Request(cEntity eIn, cItem sourceItemIn)
    {
        if (eIn == null)
        {
            return;
        }

        string tmpMessageBit;
        // The language helper returns the main text and fills tmpMessageBit through its out
        // parameter. YES runs the dragon wing fulfil action, which carries sourceItemIn.
        cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(eIn.mControlledByPlayer, cLanguage.item_DragonWing_GetRequestString(DBItem.mDefaultItemDragonWing, out tmpMessageBit), cAction.crDragonWing_Fulfil(), null, tmpMessageBit, sourceItemIn);
    }

    //Always called through the YES option in the Yes/No Dragon Wings option
    public static void dragonWing_Fulfil(cEntity eIn, cItem sourceItemIn)
    {
        // Stops for a missing, inactive or dead entity, or one without player data, because the
        // spawn target is read from that data.
        if (eIn == null || eIn.mIsActive == false || eIn.mIsDead || eIn.mPlayerData == null)
        {
            return;
        }

        // All GUI is closed as for a map change before any item is taken or anyone is moved.
        cGUIManager.closeAllFromMapChange();

        //Remove
        if (sourceItemIn != null && sourceItemIn.mInventory_Linked != null)
        {
            // One unit is used up. It comes from the used item's own inventory when the item is
            // known and linked; otherwise a default dragon wing is taken from the entity's
            // inventory.
            sourceItemIn.mInventory_Linked.removeQuantity(sourceItemIn, 1);
        }
        else if (DBItem.mDefaultItemDragonWing != null && eIn.mInventory != null)
        {
            // Nothing is removed when neither a linked source item nor a default dragon wing with
            // an inventory exists, yet the teleport below still happens.
            eIn.mInventory.removeQuantity(DBItem.mDefaultItemDragonWing, 1);
        }


        //Effect in old position
        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
        {
            cEntity e = cGameSaveManager.mPlayerEntitiesInGameSave[i];

            // The effect plays at the old position of every saved player entity that is active,
            // alive and in the party state, not only the user's.
            if (e != null && e.mIsActive && e.mIsDead == false && e.mPlayerData != null && e.mPlayerData.mPlayerState == cPlayerData.STATE_ACTIVE_IN_PARTY)
            {
                // The effect uses sorting order + 1 so that it draws over the entity. The teleport
                // that follows moves all player entities to the user's spawn position and map.
                cQuickEffect_DragonWing.request(e.transform.position, e.transform, e.mSortingGroup.sortingOrder + 1);
            }
        }

        //Teleport
        teleport_SendAllPlayerEntitiesTo(eIn.mPlayerData.mSpawnPosition.mX, eIn.mPlayerData.mSpawnPosition.mY, eIn.mPlayerData.mSpawnPosition.mMapIndex, eIn.mMapPosition);
    }

    #endregion
    #region gethit



    /// <summary>
    /// amountIn_POSITIVE is a fraction of the target's total HP. For example, 0.1 against 200 total
    /// HP gives a raw hit of 20 before defence.
    /// </summary>
    public static void element_DoHit_THP_Percent(cEntity eIn, cElementData elementIn, float amountIn_POSITIVE, cEntity sourceEntityIn, bool hideGUIFromHit = true)
    {
        if (eIn == null)
        {
            return;
        }

        element_DoHit(eIn, elementIn, eIn.mStatTHP * amountIn_POSITIVE, sourceEntityIn, hideGUIFromHit);
    }

    /// <summary>
    /// Reduces the hit by the target's defence for this element's database index, then takes HP
    /// only when the adjusted amount is zero or more. Null element or target does nothing.
    /// </summary>
    public static void element_DoHit(cEntity eIn, cElementData elementIn, float amountIn_POSITIVE, cEntity sourceEntityIn, bool hideGUIFromHit = true)
    {
        if (elementIn == null || eIn == null)
        {
            return;
        }

        float tmpAmount = amountIn_POSITIVE;

        // Players have a flat defence stat subtracted from the hit. For example, 40 defence
        // against a hit of 30 gives -10, so the hit is skipped and does not heal.
        if (eIn.mPlayerData != null && eIn.mPlayerData.mElementStats_Defence != null)
        {
            // Player defence is subtracted from the hit amount, while non-player defence is a multiplier.
            // Example: a hit of 40 against a multiplier of 0.25 becomes 30.
            tmpAmount -= eIn.mPlayerData.mElementStats_Defence.mStat[elementIn.mIndexInDatabase];
        }
        else if (eIn.mEntityData.mElementStats_DefenceMult_CanBeNull != null)
        {
            // When a non-player has no defence multiplier data, the full hit applies.
            tmpAmount *= 1f - eIn.mEntityData.mElementStats_DefenceMult_CanBeNull.mStat[elementIn.mIndexInDatabase];
        }

        float tmpHPAfter = 0;
        // The damage is passed as a negative HP change, and modifyHP writes the resulting HP into
        // tmpHPAfter.
        if (tmpAmount >= 0f)
        {
            modifyHP(eIn, -tmpAmount, ref tmpHPAfter, sourceEntityIn: sourceEntityIn, hideGUIFromHit: hideGUIFromHit);
        }

        // Only a hit from a player entity that leaves HP at or below zero reaches this branch,
        // which just logs.
        if (sourceEntityIn != null && sourceEntityIn.mPlayerData != null && tmpHPAfter <= 0f)
        {
            cUtil.log("TODO: Reward skill EXP");
        }
    }

    #endregion

    #region Mount

    /// <summary>
    /// Deletes the automove of each non-null saved player entity.
    /// </summary>
    public static void entity_ResetAllPlayerAutomove()
    {
        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
        {
            if (cGameSaveManager.mPlayerEntitiesInGameSave[i] != null)
            {
                cGameSaveManager.mPlayerEntitiesInGameSave[i].automove_Delete();
            }
        }
    }

    #endregion

    #region Crafting

    //"Enchantment" is when gems are used to add buffs to a piece of equipment, this is done in the crafting window
    public static void enchant_RequestWindow(cItem itemIn, cEntity sourceEntity)
    {
        // Does nothing unless the source is player-controlled and its player window has an
        // enchanting window.
        if (itemIn == null || sourceEntity == null || sourceEntity.mControlledByPlayer == null || sourceEntity.mControlledByPlayer.mPlayerWindow.mWindow_Enchanting == null)
        {
            return;
        }

        cPlayer p = sourceEntity.mControlledByPlayer;
        cWindow_Enchanting w = p.mPlayerWindow.mWindow_Enchanting;

        // The window is opened first, and only then is itemIn placed in the gem slots.
        p.mPlayerWindow.requestWindow_Enchantment();
        w.addGemToGemSlots(itemIn);
    }

    /// <summary>
    /// Checks run in order, and each failure shows its message and stops before anything is spent.
    /// The checks are: no target item, no power gems, no free buff slots, incompatible gems, and
    /// more gems than slots, which asks for confirmation instead of failing. Only when all pass
    /// does it enchant at once.
    /// </summary>
    public static void enchant_RequestConfirm(cWindow_Enchanting w)
    {
        //Show error messages if failed before ANY window gets changed / gold spent etc.

        //First - error if item is null
        if (w.mItemToEnchant == null)
        {
            (cWindow_Message.mSpecificClassInstance).reqNew_OK_Error(w.mLinkedPlayer, "Cannot enchant - no target item selected! Please select a piece of equipment to enchant!");
            return;
        }

        // Zero or fewer power gems means there is nothing to enchant with.
        int totalPowerGems = w.getTotalPowerGems();
        if (totalPowerGems <= 0)
        {	//Second - error if no power gems are actually selected
            (cWindow_Message.mSpecificClassInstance).reqNew_OK_Error(w.mLinkedPlayer, "Cannot enchant - no Power Gems selected! Please add 1 or more Power Gems!");
            return;
        }

        //Third - if item has 0 buff slots left*, it is impossible to enchant
        int numBuffSlots_Free = w.mItemToEnchant.calcFreeBuffSlotsLeft();

        if (numBuffSlots_Free <= 0)
        {
            (cWindow_Message.mSpecificClassInstance).reqNew_OK_Error(w.mLinkedPlayer, "Cannot enchant - no empty buff slots on target item! Please choose a different piece of equipment that has available buff slots to enchant.");
            return;
        }

        //If we reach this stage, SOMETHING can be crafted, and SOMETHING ELSE will be wasted or returned to the player.
        int buffCanBeCrafted = Mathf.Min(numBuffSlots_Free, totalPowerGems);

        //check gem compatibility
        cWindow_Message_Entry tmpErrorWindow = null;
        // Only the first buffCanBeCrafted gem slots are checked, since only those will be used.
        // For example, 2 free slots and 5 gems check slots 0 and 1. Every incompatible gem goes
        // into one error window, created when first needed and shown once after the loop.
        for (int i = 0; i < buffCanBeCrafted; i++)
        {
            if (w.mGemSlots[i].mLinkedItem != null && (DBRecipe.powerGem_IsCompatibleWithItem(w.mGemSlots[i].mLinkedItem.mItemData, w.mItemToEnchant) == false))
            {
                if (tmpErrorWindow == null)
                {
                    tmpErrorWindow = cWindow_Message.mSpecificClassInstance.reqNew_OK_Error_NotYet(w.mLinkedPlayer, "These Power Gems are incompatible with current target item!");
                }

                tmpErrorWindow.addItem(w.mGemSlots[i].mLinkedItem);
            }
        }

        if (tmpErrorWindow != null)
        {
            tmpErrorWindow.requestShowNow();
            return;
        }

        //Fourth - are any gems going to be wasted? Show a confirmation window if so!
        if (totalPowerGems > numBuffSlots_Free)
        {
            string gemsWillBeWastedMessage;
            // With more gems than free slots the player answers yes or no, and YES runs the final
            // enchanting action. The window lists the first numBuffSlots_Free gems, which are the
            // ones that will be used.
            tmpErrorWindow = cWindow_Message.mSpecificClassInstance.reqNew_YES_NO_NotYet(w.mLinkedPlayer, cLanguage.CRAFT_ENCHANTMENT_WARNING_TOOMANYGEMS(numBuffSlots_Free, out gemsWillBeWastedMessage), new cAction(cActionManager.GAME_ENCHANTING_FINALFULFIL), null, gemsWillBeWastedMessage);

            for (int i = 0; i < numBuffSlots_Free; i++)
            {
                tmpErrorWindow.addItem(w.mGemSlots[i].mLinkedItem);
            }

            tmpErrorWindow.requestShowNow();
            return;
        }

        //Fifth - All good? Then craft it!
        enchant_RequestFinallyPerform(w.mLinkedPlayer);
    }

    /// <summary>
    /// Works out the slot and gem counts again rather than relying on enchant_RequestConfirm, since
    /// it is also reached through the confirmation action. Each failed check returns without a
    /// message.
    /// </summary>
    public static void enchant_RequestFinallyPerform(cPlayer p)
    {
        if (p == null || p.mPlayerWindow == null || p.mPlayerWindow.mWindow_Enchanting == null)
        {
            return;
        }

        cWindow_Enchanting w = p.mPlayerWindow.mWindow_Enchanting;

        cItem itemToEnchant = w.mItemToEnchant;
        if (itemToEnchant == null)
        {	//ERROR
            return;
        }

        //First, count how many buff slots we have, and how many buff slots will be wasted
        int numBuffSlots_Free = itemToEnchant.calcFreeBuffSlotsLeft();

        if (numBuffSlots_Free <= 0)
        {	//ERROR
            return;
        }
        int totalPowerGems = w.getTotalPowerGems();
        int buffCanBeCrafted = Mathf.Min(numBuffSlots_Free, totalPowerGems);

        if (buffCanBeCrafted <= 0)
        {	//ERROR
            return;
        }


        //How many buffs can be copied to the item, and then how much array do we need to create on the item BEFORE we do a copy operation?
        int numBuffs_CopyingToItem = 0;
        // Counts the used gems that carry at least one buff, so the item's buff array grows by
        // exactly that many entries.
        for (int i = 0; i < buffCanBeCrafted; i++)
        {
            if (w.mGemSlots[i].mLinkedItem.mUnique_Buffs != null && w.mGemSlots[i].mLinkedItem.mUnique_Buffs.Length > 0)
            {
                numBuffs_CopyingToItem++;
            }
        }

        if (numBuffs_CopyingToItem <= 0)
        {	//ERROR - this one is a biggy, it means the item has gems with no buffs!
            cUtil.log("Error - no buffs were found on any powergems");
            return;
        }

        int currentBuffsCountOnCraftingItem_BeforeThisCraftingOperation = 0;

        // Existing buffs are kept: the array is resized, and new buffs are written starting at the
        // old length. For example, 2 existing buffs and 3 gem buffs give a length of 5, with
        // writes at 2, 3 and 4.
        if (itemToEnchant.mUnique_Buffs == null)
        {
            itemToEnchant.mUnique_Buffs = new cBuff[numBuffs_CopyingToItem];
        }
        else
        {
            currentBuffsCountOnCraftingItem_BeforeThisCraftingOperation = itemToEnchant.mUnique_Buffs.Length;
            Array.Resize<cBuff>(ref itemToEnchant.mUnique_Buffs, itemToEnchant.mUnique_Buffs.Length + numBuffs_CopyingToItem);
        }

        //Copy the buffs to the crafting item
        cItem[] gemItems_ToBeRemovedFromItemAfter = new cItem[buffCanBeCrafted];
        for (int i = 0; i < buffCanBeCrafted; i++)
        {
            if (w.mGemSlots[i].mLinkedItem.mUnique_Buffs != null && w.mGemSlots[i].mLinkedItem.mUnique_Buffs.Length > 0)
            {
                // Only the first buff of each gem is copied, as a new cBuff built from it.
                itemToEnchant.mUnique_Buffs[currentBuffsCountOnCraftingItem_BeforeThisCraftingOperation] = new cBuff(w.mGemSlots[i].mLinkedItem.mUnique_Buffs[0]);
                currentBuffsCountOnCraftingItem_BeforeThisCraftingOperation++;
            }

            //Add these items to the array to be removed from player inventory
            gemItems_ToBeRemovedFromItemAfter[i] = w.mGemSlots[i].mLinkedItem;
        }

        //Remove units from recipe, clear the gem slots, and update visuals
        cInventory tmpInventory = p.mCurrentlyControllingEntity.mInventory;
        for (int i = 0; i < buffCanBeCrafted; i++)
        {
            // Each used gem is removed from the controlling entity's inventory in its full stack
            // quantity, and its slot is emptied. Gems past buffCanBeCrafted stay in their slots.
            tmpInventory.removeQuantity(gemItems_ToBeRemovedFromItemAfter[i], gemItems_ToBeRemovedFromItemAfter[i].mQuantity, false, false);
            w.mGemSlots[i].setItem(null);
        }

        // Item-related windows are resynced after the inventory changes and before the enchanting
        // message opens.
        p.mPlayerWindow.sync_SyncAllPlayerWindows_JustThoseRelatedToItems();

        // The item is kept in the shared static field so that
        // enchant_RequestFinallyPerform_ShowConfirmation can report it later.
        mItem_CurrentlyEnchanting = itemToEnchant;
        cWindow_Message.mSpecificClassInstance.reqNew_EnchantingItem(p, itemToEnchant, "Enchanting", "Imbuing the item with the selected Power Gems...");
    }

    /// <summary>
    /// Closes the current message and moves to the next one, then, if an item is recorded, shows a
    /// success box that lists it.
    /// </summary>
    public static void enchant_RequestFinallyPerform_ShowConfirmation(cPlayer p)
    {
        cWindow_Message.mSpecificClassInstance.closeCurrentAndGetNext();

        if (mItem_CurrentlyEnchanting == null)
        {
            return;
        }

        cWindow_Message_Entry tmpWindow = cWindow_Message.mSpecificClassInstance.reqNew_OK_NotYet(p, cLanguage.GUI_MESSAGE_TITLE_SUCCESS, "Enchanting complete!");
        tmpWindow.addItem(mItem_CurrentlyEnchanting);
        tmpWindow.requestShowNow();
    }

    #endregion

    #region Equipment

    //Equipping
    public static bool equip_RequestEquipItem_NEW(
            cItem itemIn,
            cEntity entityIn,
            int equipSlotIn,
            bool playSFX = true,
            bool autoSyncAllPossibleGUINow = true,
            bool recalcEntityNow = true)
    {
        // Returns false only for an entity without player data; every other path returns true,
        // even when nothing changed.
        if (entityIn.mPlayerData == null)
        {
            return false;
        }

        int tmpSlotToEquip_Final = equipSlotIn;

        //Remove type to be set
        if (itemIn != null)
        {
            // A negative slot means the slot comes from the item's own equipment data.
            if (tmpSlotToEquip_Final < 0)
            {
                tmpSlotToEquip_Final = (int)itemIn.mItemData.mItemNewData.m_EquipSlot;
            }

            // Every slot that holds this item is cleared and the item's index set to -1, so the
            // item cannot end up in two slots.
            if (itemIn.mEquippedToSlot >= 0)
            {
                for (int i = 0; i < DBEquipSlot.mTotal; i++)
                {
                    if (entityIn.mPlayerData.mEquipSlot[i].mItem == itemIn)
                    {
                        entityIn.mPlayerData.mEquipSlot[i].mItem.mEquippedToSlot = -1;
                        entityIn.mPlayerData.mEquipSlot[i].mItem = null;
                    }
                }
            }

            if (tmpSlotToEquip_Final >= 0)
            {
                // An item already in the target slot is displaced and marked unequipped before the
                // new item goes in.
                if (entityIn.mPlayerData.mEquipSlot[tmpSlotToEquip_Final].mItem != null)
                {
                    entityIn.mPlayerData.mEquipSlot[tmpSlotToEquip_Final].mItem.mEquippedToSlot = -1;
                    entityIn.mPlayerData.mEquipSlot[tmpSlotToEquip_Final].mItem = null;
                }

                //Actual eqip type set
                entityIn.mPlayerData.mEquipSlot[tmpSlotToEquip_Final].mItem = itemIn;
                itemIn.mEquippedToSlot = tmpSlotToEquip_Final;
            }

            if (playSFX)
            {
                cAudioSFX.play(DBAudioSFX_SO.enumItem.Item_Equip);
            }

            // The equipment check and spine sync run even when the resolved slot is still
            // negative.
            cGameChangerTQ.equip_EnsureEquipmentIsFineAndSyncedToSpine_FromEquip(entityIn, tmpSlotToEquip_Final, itemIn);
        }
        else if (tmpSlotToEquip_Final >= 0 && entityIn.mPlayerData.mEquipSlot[tmpSlotToEquip_Final].mItem != null)
        {	//item is null - unequip

            // With a null item, the item in the given slot is unequipped. A negative slot or an
            // empty slot changes nothing.
            entityIn.mPlayerData.mEquipSlot[tmpSlotToEquip_Final].mItem.mEquippedToSlot = -1;
            entityIn.mPlayerData.mEquipSlot[tmpSlotToEquip_Final].mItem = null;
        }

        // Recalculation and the GUI sync are optional, so that callers making several changes can
        // do them once at the end.
        if (recalcEntityNow)
        {
            entityIn.recalc_Entity();
        }

        if (autoSyncAllPossibleGUINow)
        {
            entityIn.mInventory.guiSyncWithAll();
        }

        return true;
    }

    public static bool equip_RequestEquipItem(cItem itemIn, cEntity entityIn, int equipSlotIndexIn = -1, bool attemptToFindFreeSlotIfNotSpecified = true, bool autoSyncAllPossibleGUINow = true, bool showErrorMessage = true, bool doSecondaryFunctionIfAlreadyEquipped = false)
    {
        if (entityIn.mPlayerData == null)
        {
            return false;
        }

        // With no slot given and the item already equipped, nothing is equipped. Instead, the
        // item's secondary function action runs when allowed, and its result is returned.
        if (equipSlotIndexIn < 0 && itemIn.mEquippedToSlot >= 0)
        {
            return doSecondaryFunctionIfAlreadyEquipped && itemIn != null &&
                    itemIn.mItemData != null &&
                    itemIn.mItemData.mEquipmentOnly_SecondaryFunction != null &&
                    cActionManager.processAction(itemIn.mItemData.mEquipmentOnly_SecondaryFunction, entityIn, entityIn.mControlledByPlayer, null, 1f, entityIn);
        }

        //Find a slot
        cGameChangerTQ.equip_FindFreeEquipSlotForEquipment(ref equipSlotIndexIn, itemIn, entityIn);

        // The slot finder may fill in equipSlotIndexIn; a value that is still negative means no
        // slot was found.
        if (equipSlotIndexIn < 0)
        {	//No free equip slots! can't equip anything!!
            return false;
        }

        string errorString = "";
        // A message is shown only when there is error text and a controlling player. Wrong-slot
        // and non-equipment cases give no text.
        if (equip_CanEquipItem(itemIn, entityIn, equipSlotIndexIn, ref errorString) == false)
        {
            if (showErrorMessage)
            {
                //Do NOT report an error to player without an error text, as this is pretty ordinary for higher levels viewing equipments too low for them!
                if (errorString != "" && entityIn.mControlledByPlayer != null)
                {
                    cWindow_Message.mSpecificClassInstance.reqNew_OK(entityIn.mControlledByPlayer, cLanguage.EQUIP_CANTEQUIP_LOCKED_LONG(itemIn.mItemData) + "\n" + errorString);
                }
            }
            return false;
        }

        //Remove incompatible equipment:
        if (itemIn.mEquippedToSlot >= 0)
        {
            // Removes the item from its previous slot and applies that slot's empty-equip skin,
            // which clears the old slot's look.
            for (int i = 0; i < DBEquipSlot.mTotal; i++)
            {
                if (entityIn.mPlayerData.mEquipSlot[i].mItem == itemIn)
                {
                    entityIn.mPlayerData.mEquipSlot[i].mItem = null;

                    if (DBItem.mSpineManualSkin_EmptyEquip != null && DBItem.mSpineManualSkin_EmptyEquip[i] != null)
                    {
                        DBItem.mSpineManualSkin_EmptyEquip[i].applyManualSkin(entityIn.mSpineHelper);
                    }
                }
            }
        }

        //Remove item in slot to equip
        if (entityIn.mPlayerData.mEquipSlot[equipSlotIndexIn].mItem != null)
        {
            // The displaced item only loses its slot index, because the slot's mItem is
            // overwritten just below.
            entityIn.mPlayerData.mEquipSlot[equipSlotIndexIn].mItem.mEquippedToSlot = -1;
        }

        //Actual eqip type set
        entityIn.mPlayerData.mEquipSlot[equipSlotIndexIn].mItem = itemIn;
        itemIn.mEquippedToSlot = equipSlotIndexIn;

        cAudioSFX.play(DBAudioSFX_SO.enumItem.Item_Equip);

        cGameChangerTQ.equip_EnsureEquipmentIsFineAndSyncedToSpine_FromEquip(entityIn, equipSlotIndexIn, itemIn);

        entityIn.recalc_Entity();

        if (entityIn.mControlledByPlayer != null)
        {
            entityIn.mControlledByPlayer.mPlayerWindow.request_ShowEquipWindow_IfPossible(false);
        }

        // This sync goes through the equipped item's linked inventory.
        itemIn.mInventory_Linked.guiSyncWithAll();

        return true;
    }

    //Can be used for cosmetics too
    public static void equip_SwapItems(cEntity entityIn, cItem definitelyNonNullItemIn, cItem otherItemIn, int otherSlotIfTargetItemIsNull)
    {
        // Swaps slot indexes: the non-null item moves to otherSlotIfTargetItemIsNull, and
        // otherItemIn, when given, takes the first item's old slot. For example, A in slot 2 moved
        // to slot 5 holding B leaves A in 5 and B in 2; with no B, slot 2 becomes empty.
        int itemInOldEquipSlot = definitelyNonNullItemIn.mEquippedToSlot;
        definitelyNonNullItemIn.mEquippedToSlot = otherSlotIfTargetItemIsNull;
        if (otherItemIn != null)
        {
            otherItemIn.mEquippedToSlot = itemInOldEquipSlot;
        }

        entityIn.mPlayerData.mEquipSlot[definitelyNonNullItemIn.mEquippedToSlot].mItem = definitelyNonNullItemIn;
        entityIn.mPlayerData.mEquipSlot[itemInOldEquipSlot].mItem = otherItemIn;

        definitelyNonNullItemIn.mInventory_Linked.guiSyncWithAll();

        // Skins are updated only when the empty-equip skin table exists. Each moved item gets the
        // skin resolved for its new slot, and a vacated slot gets its empty skin.
        if (DBItem.mSpineManualSkin_EmptyEquip != null)
        {
            cSpineHelper_ManualSkin tmpSpineSkin = cGameChangerTQ.equip_ResolveSpineSkin(definitelyNonNullItemIn.mEquippedToSlot, definitelyNonNullItemIn);
            if (tmpSpineSkin != null)
            {
                tmpSpineSkin.applyManualSkin(entityIn.mSpineHelper);
            }

            if (otherItemIn != null)
            {
                tmpSpineSkin = cGameChangerTQ.equip_ResolveSpineSkin(otherItemIn.mEquippedToSlot, otherItemIn);
                if (tmpSpineSkin != null)
                {
                    tmpSpineSkin.applyManualSkin(entityIn.mSpineHelper);
                }
            }
            else if (DBItem.mSpineManualSkin_EmptyEquip[itemInOldEquipSlot] != null)
            {
                DBItem.mSpineManualSkin_EmptyEquip[itemInOldEquipSlot].applyManualSkin(entityIn.mSpineHelper);
            }
        }
    }

    /// <summary>
    /// Returns false without error text for a null item, missing item data, a non-equipment item or
    /// a wrong slot. Only the lock check can fill errorStringTemp, and it is skipped when
    /// CHEAT_IMMORTAL is on.
    /// </summary>
    public static bool equip_CanEquipItem(cItem itemIn, cEntity entityIn, int equipSlotIn, ref string errorStringTemp)
    {
        if (itemIn == null)
        {	//NOT AN ERROR, NO ITEM TO EQUIP!
            return false;
        }

        if (itemIn.mItemData == null)
        {	//NOT AN ERROR, NO ITEM DATA! ie. item was null, just return that nothing is being equipped.
            return false;
        }

        //======
        //CONDITIONS MUST TET FOR (ALL) EQUIPMENT -> EG LEVEL REQUIREMENT
        if (itemIn.mItemData.isEquipment() == false)
        {	//NOT AN ERROR! - just ignore this, means you tried to equip a non-equipment onto a character, don't even need need to make error text
            return false;
        }

        if (cGameChangerTQ.equip_CanEquipItem_SlotOnly(itemIn, equipSlotIn) == false)
        {	//NOT AN ERROR! You are just trying to equip an item in the wrong slot, this is fine
            return false;
        }
        //======
        //CONDITIONS MUST TEST FOR THE SELECTED CHARACTER ONLY (returns an error if failed)
        //Lock requirement
        if (cGameSettings.CHEAT_IMMORTAL == false && itemIn.mItemData.mEquipment_Lock != null && itemIn.mItemData.mEquipment_Lock.mIsLocked == true && lock_RequestUnlock_ReturnTrueForUnlocked(itemIn.mItemData.mEquipment_Lock, entityIn, false, false, ref errorStringTemp) == false)
        {	//This is an error.
            // A locked item that fails to unlock for this entity is the only case reported as an
            // error.
            return false;
        }

        return true;
    }

    //Unequip
    public static bool equip_RequestUnequipItem(cItem itemIn, cEntity entityIn, bool wasFromEquipRequest = false)
    {
        if (itemIn == null)
        {
            return false;
        }

        if (entityIn.mPlayerData == null)
        {
            return false;
        }

        // The item's mEquippedToSlot is used directly as the slot index, so the item must
        // currently be equipped.
        int tmpEquipSlot = itemIn.mEquippedToSlot;
        entityIn.mPlayerData.mEquipSlot[tmpEquipSlot].mItem = null;
        itemIn.mEquippedToSlot = -1;

        // The spine sync is told whether this unequip is part of an equip request.
        cGameChangerTQ.equip_EnsureEquipmentIsFineAndSyncedToSpine_FromUnEquip(entityIn, tmpEquipSlot, wasFromEquipRequest);

        // Within an equip request, the sound, the recalculation and the GUI sync are left to the
        // equipping code.
        if (wasFromEquipRequest == false)
        {
            cAudioSFX.play(DBAudioSFX_SO.enumItem.Item_Unequip);

            entityIn.recalc_Entity();
            itemIn.mInventory_Linked.guiSyncWithAll();
        }

        return true;
    }

    /// <summary>
    /// Unequips an item leaving an inventory. It returns false unless the slot index the item
    /// records is in range and that slot really holds this item.
    /// </summary>
    public static bool equip_RequestUnequipItem_FromItemRemovedFromInv(cItem itemIn, cEntity entityIn)
    {
        if (itemIn == null)
        {
            return false;
        }

        if (entityIn == null || entityIn.mPlayerData == null)
        {
            return false;
        }

        int tmpEquipSlot = itemIn.mEquippedToSlot;

        if (tmpEquipSlot < 0 || tmpEquipSlot >= entityIn.mPlayerData.mEquipSlot.Length)
        {
            return false;
        }

        if (entityIn.mPlayerData.mEquipSlot[tmpEquipSlot].mItem != itemIn)
        {
            return false;
        }

        entityIn.mPlayerData.mEquipSlot[tmpEquipSlot].mItem = null;
        itemIn.mEquippedToSlot = -1;

        cAudioSFX.play(DBAudioSFX_SO.enumItem.Item_Unequip);
        cGameChangerTQ.equip_EnsureEquipmentIsFineAndSyncedToSpine_FromUnEquip(entityIn, tmpEquipSlot);

        entityIn.recalc_Entity();
        itemIn.mInventory_Linked.guiSyncWithAll();

        return true;
    }

    #endregion

    #region EXP and LVL

    /// <summary>
    /// Counts the party creature entities that can still gain EXP. With no party entities it
    /// returns 1 rather than 0.
    /// </summary>
    private static int exp_Give_CalcHowManyPartyEntitiesAreEligible(cPlayerData leaderIn)
    {
        if (leaderIn.mCreatureParty_EntityList_Total <= 0)
        {
            return 1;
        }

        int tmpCounter = 0;

        for (int i = 0; i < leaderIn.mCreatureParty_EntityList_Total; i++)
        {
            if (exp_Give_CanRecieveEXP(leaderIn.mCreatureParty_EntityList[i]))
            {
                tmpCounter += 1;
            }
        }

        return tmpCounter;
    }

    /// <summary>
    /// An entity can gain EXP when it has in-depth data and is below level 50.
    /// </summary>
    private static bool exp_Give_CanRecieveEXP(cEntity e, bool includeMaxLevelCheck = true)
    {
        cMoreIndepthData tmpData = e.getMoreIndepthData();

        return tmpData != null && tmpData.mLevel < 50;
    }

    //You've got to take the good whether you like it or not
    public static float exp_Take(cPlayerData pIn, float amountIn, float multIn = 1f)
    {
        // Removes amountIn * multIn, never taking EXP below 0, and returns what was actually
        // removed. For example, 30 EXP with 50 taken leaves 0 and returns 30.
        float tmpAmount0 = amountIn * multIn;

        float tmpReturnAmount0 = pIn.mEXP;
        pIn.mEXP -= tmpAmount0;

        if (pIn.mEXP < 0f)
        {
            pIn.mEXP = 0f;
        }

        // The EXP bar is refreshed only for entities controlled by a player.
        if (pIn.mLinkedEntity.mControlledByPlayer != null)
        {
            pIn.mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.syncEXP(pIn.mLinkedEntity);
        }

        return Mathf.Min(tmpReturnAmount0, tmpAmount0);
    }

    //amountIn is how much the GUI should RECIEVE on screen FOR THIS ENTITY - meaning companions and y will ALSO recieve less than X of course
    /// <summary>
    ///	WARNING: If you are variable splitting multipliers to like 4 different players, you are going to fuck something up
    /// </summary>
    /// <param name="amountIn">Amount in.</param>
    /// <param name="multIn">Mult in.</param>
    public static float exp_Give(cEntity eIn, float amountIn, float multIn = 1f, bool giveToEveryOne = true, bool showMessage = false)
    {
        // With giveToEveryOne, each non-null saved player entity and then each active party member
        // that is eligible gets amountIn; otherwise only eIn does. The return value is amountIn
        // unchanged.
        cEntity tmpTEMPEntity = null;
        if (giveToEveryOne)
        {
            for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
            {
                tmpTEMPEntity = cGameSaveManager.mPlayerEntitiesInGameSave[i];
                if (tmpTEMPEntity != null)
                {
                    if (tmpTEMPEntity.mIsActive && exp_Give_CanRecieveEXP(tmpTEMPEntity, false))
                    {
                        exp_Give_Final(tmpTEMPEntity.getMoreIndepthData(), amountIn);
                    }
                    else
                    {
                        exp_Give_Final(tmpTEMPEntity.getMoreIndepthData(), amountIn);
                    }
                }
            }

            List<cEntity> tmpPartyEntities = cPartyHM.GetActivePartyMembers_MustHaveLinkedEntity();
            for (int i = 0; i < tmpPartyEntities.Count; i++)
            {
                tmpTEMPEntity = tmpPartyEntities[i];
                if (tmpTEMPEntity != null)
                {
                    if (tmpTEMPEntity.mIsActive && exp_Give_CanRecieveEXP(tmpTEMPEntity, false))
                    {
                        exp_Give_Final(tmpTEMPEntity.getMoreIndepthData(), amountIn);
                    }
                }
            }
        }
        else
        {
            exp_Give_Final(eIn.getMoreIndepthData(), amountIn);
        }

        return amountIn;
    }

    /// <summary>
    /// Adds buffed EXP to one entity's in-depth data, handles any number of level-ups and updates
    /// the GUI. It returns the buffed gain, or 0 for an entity at level 50 or above.
    /// </summary>
    private static float exp_Give_Final(cMoreIndepthData pIn, float amountIn, float multIn = 1f)
    {
        if (exp_Give_CanRecieveEXP(pIn.mLinkedEntity) == false)
        {
            return 0f;
        }

        // The gain is scaled by the entity's EXP gain buff. For example, 100 EXP with a 1.5
        // multiplier adds 150.
        float tmpAmount0 = amountIn * multIn * pIn.mBuff_EXPGainMult;

        pIn.mEXP += tmpAmount0;

        if (pIn.mEXP < 0f)
        {
            pIn.mEXP = 0f;
        }

        bool tmpHasLeveledUp = false;

        // Loops so that one gain can cause several level-ups, and runs only while EXP is strictly
        // above the requirement. For example, 250 EXP against 100 levels up once, leaves 150, and
        // then compares against the newly calculated requirement.
        while (pIn.mEXP > pIn.mEXPTNL)
        {
            cGameChangerTQ.level_HandleLevelUp(pIn);
            tmpHasLeveledUp = true;

            // On reaching level 50, EXP is reset to 0, the requirement is fixed at 100, and the
            // loop stops.
            if (pIn.mLevel >= 50)
            {	//this one is maxed isn't it? no EXP for this guy
                pIn.mEXP = 0;
                pIn.mEXPTNL = 100;
                break;
            }

            // The old requirement is subtracted before the new one is calculated for the new
            // level.
            pIn.mEXP -= pIn.mEXPTNL;
            pIn.mEXPTNL = cFormulaManager.mInstance.calcEXPTNL(pIn);
        }

        if (tmpHasLeveledUp)
        {	//Ding sound

            cAudioSFX.play(DBAudioSFX_SO.enumEntity.Player_LevelUp);

            // After any level-up, stats are recalculated first, and then HP, MP and SP are each
            // raised by their new totals.
            pIn.mLinkedEntity.recalc_Entity();
            modifyHP(pIn.mLinkedEntity, pIn.mLinkedEntity.mStatTHP, sourceEntityIn: null, createMapTextIn: true, hideGUIFromHit: true);
            modifyMP(pIn.mLinkedEntity, pIn.mStatTMP);
            modifySP(pIn.mLinkedEntity, pIn.mStatTSP);

            if (pIn.mLinkedEntity.mControlledByPlayer != null)
            {
                cWindow_QuickMessage.request(cLanguage.LEVEL_UP(pIn.mLevel));
                cQuickEffect_LevelUp.request(pIn.mLinkedEntity.transform.position, pIn.mLinkedEntity.transform, pIn.mLinkedEntity.mSortingGroup.sortingOrder);
                pIn.mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.syncAllToEntity(pIn.mLinkedEntity);

                if (pIn.mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.mEXP != null)
                {
                    pIn.mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.mEXP.Set_Override_GoToMaxThenBackToZero();
                }
            }

            // The battle win window plays a level-up animation only while a battle is active and
            // that window is open.
            if (cBattleManager.mIsActive && cWindow_BattleWin.mSpecificClassInstance != null && cWindow_BattleWin.mSpecificClassInstance.mIsActive)
            {
                cWindow_BattleWin.mSpecificClassInstance.anim_DoLevelUpAnim(pIn.mLinkedEntity.mLinkedEntityType);
            }

            //Achievements
            cPlayer checkPlayer = pIn.mLinkedEntity.mControlledByPlayer;
            // The achievement is notified only for an active player's entity.
            if (checkPlayer != null && checkPlayer.mIsActive_ && DBAchievement.mInstance != null)
            {
                DBAchievement.mInstance.notify_LevelUp(pIn.mLevel);
            }
        }
        else if (pIn.mLinkedEntity.mControlledByPlayer != null)
        {
            // Without a level-up, only the EXP bar is synced.
            pIn.mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.syncEXP(pIn.mLinkedEntity);
        }

        return tmpAmount0;
    }

    #endregion
}
