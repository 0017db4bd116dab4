/*
 * Handles item, journal, lock and mount events for players and entities, all as static methods
 * sharing a few static fields. Identifying runs in two calls: the request stores the item in
 * mItem_CurrentlyIdentifying and the fulfil call reads it. Items go onto the ground through the
 * map inventory of their map index, and pick-up and removal go back through it. A lock check runs
 * twice, first only checking and then unlocking, and both runs walk the lock's child chain.
 * Entering a mount moves through entering, optional start-up and active states across several
 * methods.
 */
using UnityEngine;

public partial class cGameChanger {

    /******Item Identifying*********/
    #region Identifying

    public static void item_Identify_Request(cItem itemIn, cPlayer sourcePlayer) {
        if (itemIn == null || !itemIn.mNeedsToBeIdentified)
            return;
        // Stored so that item_Identify_Fulfil, which takes no item, knows which item to finish; a
        // later request replaces it.
        mItem_CurrentlyIdentifying = itemIn;
        // A null player falls back to the main player, so the message window always gets an owner.
        sourcePlayer = sourcePlayer != null ? sourcePlayer : cPlayer.getMainPlayer();
        cWindow_Message.mSpecificClassInstance.reqNew_IdentifyItem(sourcePlayer, itemIn, "Identifying", cLanguage.item_Identifying_Description(itemIn));
    }

    public static void item_Identify_Fulfil(cPlayer sourcePlayer) {
        // The current message closes before the null check, so the window moves on even when there
        // is no stored item.
        cWindow_Message.mSpecificClassInstance.closeCurrentAndGetNext();
        if (mItem_CurrentlyIdentifying == null)
            return;
        mItem_CurrentlyIdentifying.mNeedsToBeIdentified = false;
        // Uses sourcePlayer without a fallback, so the caller must pass a player here, unlike in
        // the request.
        sourcePlayer.mPlayerWindow.mWindow_SmartBoxMain.resetLinked();
        // The result message is built with the "not yet" request, the item is attached, and only
        // then is it shown, so the item appears inside the message.
        var req = cWindow_Message.mSpecificClassInstance.reqNew_OK_NotYet(sourcePlayer, "Identifying", cLanguage.item_Identifying_Complete(mItem_CurrentlyIdentifying));
        req.addItem(mItem_CurrentlyIdentifying);
        req.requestShowNow();
    }
    #endregion

    public static void item_SetHasFoundItem(cEntity e, cItemData itemIn) {
        // Only acts while in game and only the first time an item type is found in the current
        // game, so the journals sync once per item type.
        if (!cCore.mAppState_QuickBool_IsInGame || itemIn.mCurrentGame_HasFoundOne)
            return;
        itemIn.mCurrentGame_HasFoundOne = true;
        cPlayerWindowCollection.staticContainer_SyncAllJournals_IfHasContext(cWindow_Journal.CONTEXT_ITEMCOLLECTING);
    }

    /// <summary>
    /// Sorts the inventory by each item's database index with an insertion sort. The result goes
    /// only into mInventory_SlotPosition, and the inventory array itself keeps its order.
    /// </summary>
    public static void inventory_Autosort(cInventory inv, cWindow_Inventory w, bool syncWindowNow = true) {
        int iIndex = 0;
        // Sized to the whole array, so even if every slot holds a valid item the shifts below stay
        // in range.
        cItem[] iList = new cItem[inv.mTotalInArray];
        cItem item = null;
        for (int i = 0; i < inv.mTotalInArray; i++) {
            item = inv.mItem[i];
            // Empty slots, inactive pooled items and items without data are skipped and keep their
            // old slot position.
            if (item == null || !item.mPooled_IsActive || item.mItemData == null)
                continue;
            bool inserted = false;
            for (int n = 0; n < iIndex; n++) {
                // Strict less-than keeps items with equal indices in their found order. For
                // example, indices 5, 2, 5 give the list 2, 5 (first), 5 (second).
                if (item.mItemData.mIndexInDatabase < iList[n].mItemData.mIndexInDatabase) {
                    // Shifts the sorted tail one place right to open slot n; iIndex is always
                    // below the array length here.
                    for (int s = iIndex; s > n; s--)
                        iList[s] = iList[s - 1];
                    iList[n] = item;
                    iIndex++;
                    inserted = true;
                    break;
                }
            }
            if (!inserted) {
                iList[iIndex] = item;
                iIndex++;
            }
        }
        // Valid items get packed slots 0, 1, 2 and so on in sorted order, with no gaps left by the
        // skipped ones.
        for (int n = 0; n < iIndex; n++)
            iList[n].mInventory_SlotPosition = n;

        if (syncWindowNow && w != null) {
            // Goes back to the first page before resyncing, so the sorted start of the inventory
            // is what is shown.
            w.mPageSystem.setCurrentPage(0, true);
            w.syncToInventory();
        }
    }

    /// <summary>
    /// Rolls each drop entry of the entity's data and adds won items to the caller's array, where
    /// arrayTotalIn counts the used slots. Generic enemy drops run afterwards even when the entity
    /// has no drop data.
    /// </summary>
    public static void itemDrops_HandleDropsFromDeadEnemy_BattleManager(cEntity e, ref cItem[] arrayIn, ref int arrayTotalIn, float probabilityMultIn = 1.0f) {

        if (e.mEntityData.mDropData != null) {
            var d = e.mEntityData.mDropData;
            for (int i = 0; i < d.Length; i++) {
                // Each entry rolls on its own chance scaled by the multiplier, so one kill can
                // drop several entries or none.
                if (cUtil.randomChance(d[i].mChance * probabilityMultIn)) {
                    if (d[i].mItemData != null) {
                        cItem item = new cItem();
                        item.set(d[i].mItemData, d[i].getRandomQuantity());
                        itemDrops_HandleDropsFromDeadEnemy_BattleManager_AddItem(item, ref arrayIn, ref arrayTotalIn);
                        // Marked found only when the roll wins and the entry has item data, so the
                        // hunting journal only lists drops that actually happened.
                        d[i].mHuntingJournal_HasBeenFound = true;
                    }
                }
            }
        }
        cGameSpecificFunctions.itemDrops_ProcessGenericDrops_Enemy(e);
    }

    /// <summary>
    /// Appends to the array and grows it when full. The array is passed by ref because Array.Resize
    /// gives back a new array.
    /// </summary>
    private static void itemDrops_HandleDropsFromDeadEnemy_BattleManager_AddItem(cItem item, ref cItem[] arrayIn, ref int arrayTotalIn) {
        if (arrayTotalIn >= arrayIn.Length)
            System.Array.Resize(ref arrayIn, arrayTotalIn + 10);
        arrayIn[arrayTotalIn] = item;
        arrayTotalIn++;
    }

    public static void itemDrops_HandleDropsFromDeadEnemy(cEntity e) {
        cGameSpecificFunctions.itemDrops_ProcessGenericDrops_Enemy(e);
    }

    public static void itemDrops_HandleDropsFromDeadMapObject(cMapObject mo) {
        if (mo.mMapObjectData.mDropData != null) {
            // Uses the map-object probability multiplier and isFromEntity false, so these drops do
            // not mark hunting journal entries. They home toward the entity that destroyed the
            // object.
            itemDrops_HandleDropData(mo.mMapPosition, mo.mMapObjectData.mDropData, cGameSettings.ITEM_DROPS_PROBABILITYMULT_MAPOBJECT, false, mo.mDestroyedByEntity);
        }
        cGameSpecificFunctionsTQ.itemDrops_ProcessGenericDrops_MapObject(mo);
    }

    /// <summary>
    /// Spawns won drops straight onto the ground at one map position instead of collecting them
    /// into an array like the battle path.
    /// </summary>
    public static void itemDrops_HandleDropData(cMapPosition mapPositionIn, cItemDrop[] d, float probabilityMultIn, bool isFromEntity, cEntity homeToSourceEntity = null) {
        if (d == null)
            return;
        for (int i = 0; i < d.Length; i++) {
            if (cUtil.randomChance(d[i].mChance * probabilityMultIn)) {
                if (d[i].mItemData != null) {
                    // The only flag set true is makeFallFromHeightInRandomDir, so the presenter is
                    // not notified per item here.
                    itemMap_SpawnOntoGround(mapPositionIn, d[i].mItemData, d[i].getRandomQuantity(), true, false, false, false, null, null, homeToSourceEntity);
                    if (isFromEntity) d[i].mHuntingJournal_HasBeenFound = true;
                }
            }
        }
    }

    /// <summary>
    /// Maps one roll in the 0 to 100 call onto five ranks by cumulative thresholds. For example, n
    /// = 70 passes the 48 and 68 checks and stops at 82, giving rank 2.
    /// </summary>
    private static int death_HandleDropsFromDeadEnemy_Sub_GetRandomRank() {

        int n = cUtil.randomInt(0, 100);
        if (n < 48)
            return 0;
        if (n < 68)
            return 1;
        if (n < 82)
            return 2;
        if (n < 92)
            return 3;
        return 4;
    }

    public static cItem itemMap_SpawnOntoGround(cMapPosition mapPositionIn, cItemData itemDataIn, long quantityIn, bool makeFallFromHeightInRandomDir, bool markAsJustBeenDropped, bool notifyMapPresenterNow, bool placeAsTrap = false, cEntity placeAsTrap_SourceEntity = null, cMapPosition targetMapPosition = null, cEntity homeToSourceEntity = null) {
        // Null data and zero or negative quantities spawn nothing and return null, which callers
        // must allow for.
        if (itemDataIn == null)
            return null;
        if (quantityIn <= 0)
            return null;

        // Each map index has its own map inventory, so the position's map index picks where the
        // item lives.
        var item = cMapManager.mMapInventory[mapPositionIn.mMapIndex].addItem_AsMapItem(itemDataIn, quantityIn, mapPositionIn, targetMapPosition, homeToSourceEntity);
        if (item != null) {
            // The trap fields are set only when the map inventory gave back an item.
            item.mPlacedAsTrap = placeAsTrap;
            item.mPlacedAsTrap_SourceEntity = placeAsTrap_SourceEntity;
        }
        // Presenter refresh is optional so that callers spawning many items can skip it per item.
        if (notifyMapPresenterNow)
            cMapPresenter.mapItem_SpawnAllNearby();

        return item;
    }

    /// <summary>
    /// Puts an existing item onto the ground instead of creating one from data, for items dropped
    /// out of an inventory.
    /// </summary>
    public static void itemMap_SpawnOntoGround(cMapPosition mapPositionIn, cItem itemIn, bool makeFallFromHeightInRandomDir, bool notifyMapPresenterNow, cEntity droppedByEntity) {
        if (itemIn == null)
            return;

        var item = cMapManager.mMapInventory[mapPositionIn.mMapIndex].addItem_AsMapItem(itemIn, mapPositionIn);
        if (item != null) {
            item.mPlacedAsTrap = false;
            // When an entity drops the item, every player entity active at that moment is stored.
            // itemMap_RequestPickUp then refuses pick-up by any of them, so the item is not
            // grabbed again at once.
            item.mDroppedByPlayer_IgnorePlayerEntities = droppedByEntity != null ? cGameSaveManager.playerEntity_GetAllActive_Slow(true) : null;
        }
        if (notifyMapPresenterNow)
            cMapPresenter.mapItem_SpawnAllNearby();
    }

    /// <summary>
    /// Takes an item off the map: its visual object is hidden, every player's interactions resync,
    /// and the full quantity leaves the linked inventory.
    /// </summary>
    public static void itemMap_RemoveItem(cItem itemIn) {
        if (itemIn == null || !itemIn.mPooled_IsActive)
            return;
        if (itemIn.mLinkedMapItem != null) {
            // Kept in a local so the resync loop can still pass the map item after deactivation,
            // before the link is cleared.
            var m = itemIn.mLinkedMapItem;
            itemIn.mLinkedMapItem.setActive(false);
            for (int i = 0; i < cPlayer.mStaticContainer_TotalPlayers; i++) {
                cInteractionManager im;
                // Players with no interaction manager are skipped; the others drop or update
                // interactions that pointed at the object.
                if (cPlayer.mStaticContainer_Array[i] != null && cPlayer.mStaticContainer_Array[i].getInteractionManager(out im))
                    im.interaction_ResyncFromObjectLeft(m);
            }
            itemIn.mLinkedMapItem = null;
        }
        // Removes the whole quantity, so a partial removal from the ground is not possible through
        // this method.
        itemIn.mInventory_Linked.removeQuantity(itemIn, itemIn.mQuantity, false, false);
    }

    public static bool itemMap_RequestPickUp(cMapItem mapItemIn, cEntity eIn, bool playSoundIn = true) {
        // Fails for hidden map items, items without a linked item, and entities without an
        // inventory.
        if (mapItemIn == null || !mapItemIn.gameObject.activeInHierarchy || mapItemIn.mLinkedItem == null || eIn.mInventory == null)
            return false;
        if (mapItemIn.mLinkedItem.mDroppedByPlayer_IgnorePlayerEntities != null) {
            for (int i = 0; i < mapItemIn.mLinkedItem.mDroppedByPlayer_IgnorePlayerEntities.Length; i++) {
                if (mapItemIn.mLinkedItem.mDroppedByPlayer_IgnorePlayerEntities[i] == eIn)
                    return false;
            }
        }

        // Checked after the ignore list, so only player-controlled entities ever pick items up.
        if (eIn.mControlledByPlayer == null)
            return false;
        // The quantity is read before addItem because the amount added is what gets reported,
        // while the added item may merge into another.
        long e = mapItemIn.mLinkedItem.mQuantity;
        var inHand = eIn.mInventory.addItem(mapItemIn.mLinkedItem, false, true);
        // Removal from the map comes after the add, so the item is already in the entity's
        // inventory when the map copy goes away.
        itemMap_RemoveItem(mapItemIn.mLinkedItem);

        item_NotifyJustReceived(eIn.mInventory, inHand, e, 1);
        return true;
    }

    public static void itemMap_RequestDropOnFloorFromEntity(cItem itemIn, cEntity eIn) {
        if (itemIn == null) return;
        // Quest items can never be dropped.
        if (itemIn.mItemData.mBaseType == DBItem.BASETYPE_QUEST) {
            cUtil.log("CANNOT DROP QUEST ITEMS");
            return;
        }
        // Items in an inventory owned by no entity are refused unless that inventory is a bank.
        if (itemIn.mInventory_Linked != null && itemIn.mInventory_Linked.mBelongTo_Entity == null && !itemIn.mInventory_Linked.mIsBank) {
            cWindow_QuickMessage.request("Cannot drop items that don't belong to you!", true);
            return;
        }

        // Spawned onto the ground at the entity's position before being removed from the
        // inventory, with the dropping entity recorded for the pick-up ignore list.
        itemMap_SpawnOntoGround(eIn.mMapPosition, itemIn, true, true, eIn);
        itemIn.mInventory_Linked.removeQuantity(itemIn, itemIn.mQuantity, true, false);
    }

    /********Journals/Bounty/Ranking/Wanted posters************/
    public static void journal_EntityHunting_NotifyKilled(cEntity e) {
        // Only entities listed in the hunting journal count.
        if (!e.mEntityData.mHuntingJournal_IncludedInHuntingJournal)
            return;
        // Once the kill count reaches the cap, nothing more changes and no journal sync happens.
        if (e.mEntityData.mHuntingJournal_NumberKilled >= cGameSettings.JOURNAL_ENTITY_HUNTING_ABSOLUTELYNOMORE_MAXKILLS)
            return;
        e.mEntityData.mHuntingJournal_NumberKilled++;
        // Fires only on the kill that reaches the cap, since later kills return above. For
        // example, with a cap of 10, kill 10 grants the reward and kill 11 does nothing.
        if (e.mEntityData.mHuntingJournal_NumberKilled >= cGameSettings.JOURNAL_ENTITY_HUNTING_ABSOLUTELYNOMORE_MAXKILLS) {
            cGameChangerTQ.reward_GenerateHuntingJournalRewardBasedOnEntityData(e.mEntityData);
        }

        cPlayerWindowCollection.staticContainer_SyncAllJournals_IfHasContext(cWindow_Journal.CONTEXT_ENTITY_HUNTING);
    }
    public static void journal_EntityHunting_NotifyCaptured(cEntity e) {
        if (!e.mEntityData.mHuntingJournal_IncludedInHuntingJournal)
            return;
        // Only the first capture sets the flag and syncs the journals.
        if (e.mEntityData.mHuntingJournal_HasBeenCaptured)
            return;
        e.mEntityData.mHuntingJournal_HasBeenCaptured = true;
        cPlayerWindowCollection.staticContainer_SyncAllJournals_IfHasContext(cWindow_Journal.CONTEXT_ENTITY_HUNTING);
    }

    public static void journal_Crafting_NotifyCreated(cEntity playerEntity, cRecipeData r, long quantityIn) {
        // Recipes already mastered are ignored, so the mastery reward is given only once.
        if (r.mNumberSuccessfullyCreated >= r.mTotalNeededForMastery)
            return;

        // The created quantity is added all at once, so one large batch can pass the mastery
        // total.
        r.mNumberSuccessfullyCreated += (int)quantityIn;
        if (r.mNumberSuccessfullyCreated >= r.mTotalNeededForMastery) {
            reward_Give_AllPlayers(r.mRewardOnMastered, true, true);
            // Clamped back to the total. For example, 18 made plus 5 of a 20 total gives 23, which
            // grants the reward and is then stored as 20.
            r.mNumberSuccessfullyCreated = r.mTotalNeededForMastery;

            DBAchievementTQ.notify_CraftJournalEntryComplete(r.mRelatedSkill);
        }


        cPlayerWindowCollection.staticContainer_SyncAllJournals_IfHasContext(cWindow_Journal.CONTEXT_CRAFT_CHOOSINGRECIPE);

    }




    /*********Map Moving**********/
    public static void ladder_GoUp(cMapPosition mapPositionIn, cMapPosition sourceMapPositionIn) {
        cGUIManager.closeAllFromMapChange();
        // Going up means map index minus one; going down uses plus one. Both keep the ladder's own
        // X and Y.
        teleport_SendAllPlayerEntitiesTo(mapPositionIn.mX, mapPositionIn.mY, cMapManager.mCurrentMapIndex - 1, sourceMapPositionIn, true, true, true, 1.0f, false, 0.25f, 0, 0, false, false);
    }
    public static void ladder_GoDown(cMapPosition mapPositionIn, cMapPosition sourceMapPositionIn) {
        cGUIManager.closeAllFromMapChange();
        teleport_SendAllPlayerEntitiesTo(mapPositionIn.mX, mapPositionIn.mY, cMapManager.mCurrentMapIndex + 1, sourceMapPositionIn, true, true, true, 1.0f, false, 0.25f, 0, 0, false, false);
    }
    public static void ladder_GoToMap(cMapPosition sourceMapPositionIn, int mapIndexIn) {
        cGUIManager.closeAllFromMapChange();
        // Keeps the source position's X and Y and only changes the map index.
        teleport_SendAllPlayerEntitiesTo(sourceMapPositionIn.mX, sourceMapPositionIn.mY, mapIndexIn, sourceMapPositionIn, true, true, true, 1.0f, false, 0.25f, 0, 0, false, false);
    }
    public static void ladder_Portal(cEntity eSource, cPOIData pIn, cMapPosition sourceMapPositionIn) {
        if (pIn == null) return;

        if (eSource != null) {
            // Before the main teleport, every other active, living party member is moved next to
            // the source entity on their own current map, so the party arrives together.
            bool found = false;
            foreach (cEntity e in cGameSaveManager.mPlayerEntitiesInGameSave) {
                if (e != null && e != eSource && e.mIsActive && !e.mIsDead && e.mPlayerData != null && e.mPlayerData.mPlayerState == cPlayerData.STATE_ACTIVE_IN_PARTY) {
                    teleport_SendEntityTo(e, eSource.mMapPosition.mX, eSource.mMapPosition.mY, e.mMapPosition.mMapIndex);
                    found = true;
                }
            }
            if (found)
                cQuickEffect_TeleportNPC_Appear.request(eSource.transform.position, eSource.mSortingGroup.sortingOrder + 1);
        }

        cGUIManager.closeAllFromMapChange();
        // Targets the POI's non-discovery position, taking its map index from that position.
        teleport_SendAllPlayerEntitiesTo(pIn.mMapPosition_NonDiscovery.mX, pIn.mMapPosition_NonDiscovery.mY, pIn.mMapPosition_NonDiscovery.mMapIndex, sourceMapPositionIn, true, true, true, 1.0f, true, 0.25f, 0, 0, false, false);

    }
    /// <summary>
    /// Same party gathering as the POI overload, but the target coordinates and map index are
    /// passed directly.
    /// </summary>
    public static void ladder_Portal(cEntity eSource, cMapPosition mapPositionIn, int targetMapIndex, cMapPosition sourceMapPositionIn) {
        if (eSource != null) {
            bool found = false;
            foreach (cEntity e in cGameSaveManager.mPlayerEntitiesInGameSave) {
                if (e != null && e != eSource && e.mIsActive && !e.mIsDead && e.mPlayerData != null && e.mPlayerData.mPlayerState == cPlayerData.STATE_ACTIVE_IN_PARTY) {
                    teleport_SendEntityTo(e, eSource.mMapPosition.mX, eSource.mMapPosition.mY, e.mMapPosition.mMapIndex);
                    found = true;
                }
            }
            if (found)
                cQuickEffect_TeleportNPC_Appear.request(eSource.transform.position, eSource.mSortingGroup.sortingOrder + 1);
        }

        cGUIManager.closeAllFromMapChange();
        teleport_SendAllPlayerEntitiesTo(mapPositionIn.mX, mapPositionIn.mY, targetMapIndex, sourceMapPositionIn, true, true, true, 1.0f, true, 0.25f, 0, 0, false, false);

    }

    /******** Personal Portals *************/
    public static void ladder_Portal_CreatePersonal(cEntity e) {
        // Links a personal portal from the entity's current position to its player's spawn
        // position.
        var pe = e.portalPersonalExtension_Get();
        pe.create(e.mMapPosition, e.mPlayerData.mSpawnPosition, 0, -0.01f, 0, -2.0f, true);

        var r = e.automove_Get();
        // The entity then auto-walks to a point 0.7 above its map position, with a
        // look-for-new-interaction action attached.
        r.set(cEntityExtension_Automove.TYPE_WALKTO, e.mMapPosition.getUnityPosition(0, 0.7f), 1.0f, 0.3f, cAction.crInteractionLookForNew(), true, null);
        e.mPlayerData.mInteractionManager.resetAndLookForNew();
    }

    public static void ladder_Portal_ProcessPersonal(cEntity eSource, cMapPosition positionIn) {
        cMapPosition result = null;
        // Looks up the personal portal at this position and writes its destination into result by
        // ref; either can come back null.
        var portalInstance = cEntityExtension_PortalPersonal.staticContainer_FindFromPosition_AboutToUse(positionIn, ref result);

        if (portalInstance == null || result == null)
            return;

        if (eSource != null) {
            bool found = false;
            foreach (cEntity e in cGameSaveManager.mPlayerEntitiesInGameSave) {
                if (e != null && e != eSource && e.mIsActive && !e.mIsDead && e.mPlayerData != null && e.mPlayerData.mPlayerState == cPlayerData.STATE_ACTIVE_IN_PARTY) {
                    teleport_SendEntityTo(e, eSource.mMapPosition.mX, eSource.mMapPosition.mY, e.mMapPosition.mMapIndex);
                    found = true;
                }
            }
            if (found)
                cQuickEffect_TeleportNPC_Appear.request(eSource.transform.position, eSource.mSortingGroup.sortingOrder + 1);
        }

        cGUIManager.closeAllFromMapChange();
        cUtil.log("Target pos=" + result.toString());
        // Travels to the portal's destination, with the used position as the source.
        teleport_SendAllPlayerEntitiesTo(result.mX, result.mY, result.mMapIndex, positionIn, true, true, true, 1.0f, true, 0.25f, 0, 0, false, false);
    }

    public static void level_SetAsComplete(cLevelData l, bool is100Percent = false) {
        if (l == null)
            return;

        // Picks 100% or normal completion, and either way the saved switches are then synced from
        // the scene.
        if (is100Percent)
            l.completion_SetAsComplete100Percent();
        else
            l.completion_SetAsComplete();
        l.savedSwitch_SyncFromSceneComplete(cLevelSavedSwitchContainer.mSpecificClassInstance);
    }

    /******** Literature ********/
    public static void literature_Request(cPlayer sourcePlayer, int litIndex, bool skipToLastPage = false) {
        // The index is resolved with getSafe and handed to the data overload, which ignores a null
        // result.
        literature_Request(sourcePlayer, DBLiterature.getSafe(litIndex), skipToLastPage);
    }
    public static void literature_Request(cPlayer sourcePlayer, cLiteratureData lit, bool skipToLastPage = false) {
        if (lit == null)
            return;
        sourcePlayer = sourcePlayer != null ? sourcePlayer : cPlayer.getMainPlayer();
        // Does nothing when no literature window instance exists.
        if (cWindow_Literature.mSpecificClassInstance != null)
            cWindow_Literature.mSpecificClassInstance.setCurrent(sourcePlayer, lit, skipToLastPage);
    }



    /******** LOCKS/PADLOCKS/UNLOCKING ********/





    public static bool lock_RequestUnlock_ReturnTrueForUnlocked_FASTASPOSSIBLE_DIRTY_NO_CHECKING(cLock lockIn, cEntity e) {
        var p = e != null ? e.mPlayerData : null;
        return lock_DONTCALLMANUALLY_RequestUnlock_Attempt_ReturnTrueForUnlock(lockIn, e, p, false, ref mLock_WorkingErrorString);
    }
    public static bool lock_RequestUnlock_ReturnTrueForUnlocked(cLock lockIn, cEntity e, bool JUST_CHECKING = false, bool autoShowLockHelpIfCant = false) {
        // Writes errors into the shared mLock_WorkingErrorString.
        return lock_RequestUnlock_ReturnTrueForUnlocked(lockIn, e, JUST_CHECKING, autoShowLockHelpIfCant, ref mLock_WorkingErrorString);
    }
    public static bool lock_RequestUnlock_ReturnTrueForUnlocked(cLock lockIn, cEntity e, bool JUST_CHECKING, bool autoShowLockHelpIfCant, ref string errorStringIn) {

        // A missing lock counts as open.
        if (lockIn == null)
            return true;

        // A lock that is not locked counts as open, unless its unlocked state lives elsewhere in
        // the game, in which case it is always checked.
        if (!lockIn.mAlwaysCheckLock_IsUnlockedStoredElsewhereInGame && !lockIn.mIsLocked)
            return true;
        // The checking run spends nothing and runs no actions. The unlocking run below, which can
        // spend coins and run unlock actions down the chain, only happens after every lock in the
        // chain has passed.
        if (!lock_DONTCALLMANUALLY_RequestUnlock_Attempt_ReturnTrueForUnlock(lockIn, e, e != null ? e.mPlayerData : null, true, ref errorStringIn)) {
            // The error window shows only for a player-controlled entity and when some lock wrote
            // an error text, and text is written only for coin, attribute and skill locks.
            if (autoShowLockHelpIfCant && errorStringIn != "" && e != null && e.mControlledByPlayer != null)
                cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(e.mControlledByPlayer, errorStringIn);
            return false;
        }
        if (JUST_CHECKING)
            return true;
        return lock_DONTCALLMANUALLY_RequestUnlock_Attempt_ReturnTrueForUnlock(lockIn, e, e != null ? e.mPlayerData : null, false, ref errorStringIn);

    }




    /// <summary>
    /// Checks one lock, after first checking its child chain recursively. Each type branch returns
    /// false on its own failure. When it passes, the branch unlocks this lock unless only checking,
    /// and returns result, which is false if the child failed.
    /// </summary>
    private static bool lock_DONTCALLMANUALLY_RequestUnlock_Attempt_ReturnTrueForUnlock(cLock lockIn, cEntity e, cPlayerData p, bool JUST_CHECKING, ref string errorStringIn) {

        if (!lockIn.mAlwaysCheckLock_IsUnlockedStoredElsewhereInGame && !lockIn.mIsLocked)
            return true;

        bool result = true;
        if (lockIn.mChildLock != null) {
            // The child runs first, so in the unlocking run a child lock can be processed before
            // its parent's requirement is checked.
            if (!lock_DONTCALLMANUALLY_RequestUnlock_Attempt_ReturnTrueForUnlock(lockIn.mChildLock, e, p, JUST_CHECKING, ref errorStringIn))
                result = false;
        }

        if (lockIn.mLockType == cLock.LOCKTYPE_PLAYER_LEVEL) {
            if (p == null)
                return false;
            if (p.mLevel < lockIn.mRequirementInt1)
                return false;
            if (!JUST_CHECKING)
                lock_zDONTCALLMANUALLY_ProcessUnlock(lockIn, e);
            return result;
        }
        if (lockIn.mLockType == cLock.LOCKTYPE_ITEM_REQUIREMENT) {
            if (e == null || e.mInventory == null)
                return false;
            // The required item is looked up by index and its quantity compared with
            // mRequirementInt2. The items are only counted here, not removed.
            if (e.mInventory.getQuantity(DBItem.getSafe(lockIn.mRequirementInt1)) < lockIn.mRequirementInt2)
                return false;
            if (!JUST_CHECKING)
                lock_zDONTCALLMANUALLY_ProcessUnlock(lockIn, e);
            return result;
        }

        if (lockIn.mLockType == cLock.LOCKTYPE_STAGE_COMPLETE) {
            // Open once the level with index mRequirementInt1 is complete.
            if (!DBLevel.getSafe(lockIn.mRequirementInt1).completion_IsComplete())
                return false;
            if (!JUST_CHECKING)
                lock_zDONTCALLMANUALLY_ProcessUnlock(lockIn, e);
            return result;
        }



        if (lockIn.mLockType == cLock.LOCKTYPE_ABILITYCOINCOST) {
            if (p == null) return false;

            // Fails when the coin cost is above the player's coins, unless the immortal cheat is
            // on. For example, a cost of 3 with 2 coins appends the error and returns false.
            if (lockIn.mRequirementInt1 > p.mAbilityCoins_ && !cGameSettings.CHEAT_IMMORTAL) {
                // Errors append on new lines, so one string gathers every failed lock in the
                // chain.
                if (errorStringIn != "")
                    errorStringIn += "\n";
                errorStringIn += cLanguage.ABILITY_LOCK_CHECKING_ERROR__NOT_ENOUGH_POINTS;
                return false;
            }

            // Coins are spent only in the unlocking run, never while checking.
            if (!JUST_CHECKING)
                ability_RemoveCoin(lockIn.mRequirementInt1, e, false);

            if (!JUST_CHECKING)
                lock_zDONTCALLMANUALLY_ProcessUnlock(lockIn, e);
            return result;
        }


        if (lockIn.mLockType == cLock.LOCKTYPE_ATTRIBUTE_REQUIREMENT) {
            // mRequirementInt1 indexes the attribute totals and mRequirementInt2 is the minimum
            // value.
            if (p == null || p.mAttribute_Total[lockIn.mRequirementInt1] < lockIn.mRequirementInt2) {
                if (errorStringIn != "")
                    errorStringIn += "\n";
                errorStringIn += cLanguage.lock_GetLockString(lockIn);
                return false;
            }
            if (!JUST_CHECKING)
                lock_zDONTCALLMANUALLY_ProcessUnlock(lockIn, e);
            return result;
        }

        if (lockIn.mLockType == cLock.LOCKTYPE_PLAYER_SKILL_LEVEL) {
            // mRequirementInt1 picks the skill and mRequirementInt2 is the minimum skill level.
            if (p == null || p.mSkill[lockIn.mRequirementInt1].mLevel < lockIn.mRequirementInt2) {
                if (errorStringIn != "")
                    errorStringIn += "\n";
                errorStringIn += cLanguage.lock_GetLockString(lockIn);
                return false;
            }
            if (!JUST_CHECKING)
                lock_zDONTCALLMANUALLY_ProcessUnlock(lockIn, e);
            return result;
        }

        // Unknown lock types never open.
        return false;
    }

    private static void lock_zDONTCALLMANUALLY_ProcessUnlock(cLock lockIn, cEntity e) {
        // The flag is cleared before the unlock action runs, so that action already sees the lock
        // as open.
        lockIn.mIsLocked = false;
        cActionManager.processAction(lockIn.mActionWhenUnlocked, e, null, null, 1);
    }

    public static void mapObject_ModifyHP(float amountIn, cMapObject moIn) {
        // Clamped to the range 0 to the object's total HP. For example, 8 plus 5 with a total of
        // 10 gives 10, and 8 minus 20 gives 0.
        moIn.mStatHP = Mathf.Clamp(moIn.mStatHP + amountIn, 0, moIn.mMapObjectData.mStatTHP);
    }
    public static void mapObject_NotifyInventoryClosed(cInventory inv) {
    }

    /*****MOUNTS***********/
    #region Mounting
    private static cMount mount_GetSlow(cEntity e) {
        // Any entity not controlled by player 2, including uncontrolled ones, gets player 1's
        // mount.
        return e.mControlledByPlayer != cPlayer.getPlayer2() ? cMount.m_Instance_Player1 : cMount.m_Instance_Player2;
    }
    public static void mount_SendMountTo(cCharacterData c, cMapPosition mapPosIn) {
    }
    public static void mount_SetupMountee_Activated(cEntity sourceRidingOnEntity) {
        // Unity's object bool test skips name tags that are missing or destroyed.
        if (sourceRidingOnEntity.mEntityName)
            sourceRidingOnEntity.mEntityName.setHidden(true);
        sourceRidingOnEntity.mIsMountAndBeingRiddenOn = true;
    }
    public static void mount_SetupMountee_Deactivated(cEntity sourceRidingOnEntity) {
        // Movement animation stops before the name shows again, so the mount does not keep a
        // walking pose after the rider leaves.
        sourceRidingOnEntity.animation_SetMoving(0f);
        if (sourceRidingOnEntity.mEntityName)
            sourceRidingOnEntity.mEntityName.setHidden(false);
        sourceRidingOnEntity.mIsMountAndBeingRiddenOn = false;
    }

    /// <summary>
    /// Enters a mount at once, without the walk, entering animation or jump. forceNow makes
    /// FinishedEntering finish start-up straight away even when the mount asks for track mode.
    /// </summary>
    public static void mount_RequestEnter_ForcedNow(cEntity e, cMount m) {
        if (e == null || m == null)
            return;
        e.mountExtension_Get().setMount(m, true);
        e.mountExtension_Get().setState(cEntityExtension_Mount.MOUNTSTATE_ENTERING); //entering
        e.mExtension_Mount.mCurrentMount.setSortingLayer(cGameSettings.SORTINGORDER_ID_MOUNT_BEINGUSED);

        mount_RequestEnter_EntityFinishedEntering(e, true);

        // Checked again because FinishedEntering can exit the mount when a map-object ride finds
        // no first target.
        if (e.mExtension_Mount.mCurrentMount != null) {
            e.mExtension_Mount.mCurrentMount.setActive(true);
            e.mExtension_Mount.mCurrentMount.setTurretActive(true);
        }
    }
    public static void mount_RequestEnter(cPlayer p, cEntity sourceRidingOnEntity, bool isFromManualPlayerRequest) {

    }
    public static void mount_RequestEnter(cEntity e, cMapObjectType_MountStation sourceMapObject, bool isFromManualPlayerRequest = true) {
        var m = mount_GetSlow(e);
        if (m == null) {
            cUtil.log("Could not find mount!");
            return;
        }

        // Player 2's mount is placed on player 1's mount position when player 1's entity is
        // usable.
        if (m.m_IsForPlayer2 && cGameSaveManager.playerEntity_Get(0).isOK(true)) {
            m.transform.position = cMount.m_Instance_Player1.transform.position;
        }

        // The entity walks to the mount's position; the entering state is set right after so the
        // rest of the sequence sees it.
        e.automove_Get().set(cEntityExtension_Automove.TYPE_WALKTO, m.transform.position, 1.6f, 4, null, true, null);


        e.mountExtension_Get().setMount(m, true);
        e.mountExtension_Get().setState(cEntityExtension_Mount.MOUNTSTATE_ENTERING); //entering
        if (e.mControlledByPlayer != null)
            e.mControlledByPlayer.movement_ResetMovementPhysics();

        e.animation_PlayMount_Entering();

        // Only a manual request at a mount station in two-player mode pulls the other players into
        // mounts.
        if (isFromManualPlayerRequest && cPlayer.m2PlayerModeActive && sourceMapObject != null) {
            mount_PutAllOtherPlayersInMounts(e, sourceMapObject);
        }
    }
    public static void mount_RequestEnter_ReachedTopOfJump(cEntity e, bool fromP2JoinMidGame = false) {
        e.mExtension_Mount.mCurrentMount.setSortingLayer(cGameSettings.SORTINGORDER_ID_MOUNT_BEINGUSED);
        // A player 2 joining mid-game skips the entering animation and start sound.
        if (!fromP2JoinMidGame) {
            e.mountExtension_Get().mCurrentMount.anim_Set_EntityEntering();
            cAudioSFX.play(DBAudioSFX_SO.enumMapObject.mo_UFO_Start);
        }
    }
    public static void mount_RequestEnter_EntityFinishedEntering(cEntity e, bool forceNow = false) {
        // Cyclic tracks such as walking are cleared, facing is reset, and the auto-walk is removed
        // now that the entity sits in the mount.
        e.mSpineHelper.reset_InteruptTrack_All(); //Stop the previous cyclical tracks like walking
        e.flip_RotateY(0);
        e.automove_Delete();

        if (e.mExtension_Mount.mCurrentMount_MapObject != null) {
            e.animation_PlayMount_Idle_RidingMapObject();
            // A map-object ride needs a first target; without one the entity leaves the mount with
            // no animation and the rest of this method is skipped.
            if (!mount_MinecartHelper_ResolveFirstTarget(e)) {
                mount_ExitIMMEDIATELY_NoAnimation(e);
                return;
            }
        } else {
            e.animation_PlayMount_Idle();
        }

        var s = e.mountExtension_Get();
        bool inTrackMode = false;
        if (s.mCurrentMount != null) {
            // The mount reports through inTrackMode whether it plays a start-up sequence. If it
            // does, the state waits in start-up instead of going active.
            s.mCurrentMount.anim_Set_StartUp(ref inTrackMode);
            if (inTrackMode)
                s.setState(cEntityExtension_Mount.MOUNTSTATE_STARTINGUP); //Preparing for takeoff
        }

        if (e.mControlledByPlayer != null)
            e.mControlledByPlayer.movement_ResetMovementPhysics();

        // Switches the camera to the level's base size for mounted play.
        cCamera.zoom_SetBaseSize(cLevelManager.mCurrentLevelData.mBaseCameraOrthoSize_WhenInMount);

        // Without track mode, or when forced, start-up finishes here. Otherwise it is left to a
        // later call to mount_RequestEnter_StartupComple.
        if (!inTrackMode || forceNow)
            mount_RequestEnter_StartupComple(e);
    }

    /// <summary>
    /// Sets the mount active with its idle animation, then resets movement physics so riding starts
    /// from rest.
    /// </summary>
    public static void mount_RequestEnter_StartupComple(cEntity e) {
        if (e != null && e.mExtension_Mount != null) {
            e.mExtension_Mount.setState(cEntityExtension_Mount.MOUNTSTATE_ACTIVE); //Riding, playing animation
            if (e.mExtension_Mount.mCurrentMount != null) {
                e.mExtension_Mount.mCurrentMount.anim_Set_Idle();
            }
            if (e.mControlledByPlayer != null)
                e.mControlledByPlayer.movement_ResetMovementPhysics();
        }
        // The player's stats window is synced to show the mount's stat boost.
        if (e != null && e.mControlledByPlayer != null) //Show stat boost
            e.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.syncMountBoost(e, false);
    }
    #endregion
}
