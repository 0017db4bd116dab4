using System;
using System.IO;
using UnityEngine;

public class cInventory
{
    public cItem[] mItem;
    public int mTotalInArray = 0;
    public long mCurrencyCount;
    public bool mIsBank = false;
    public bool mHasBeenModified_TreasureOnly = false;

    public cEntity mBelongTo_Entity; //If mIsBank == true, then may or may not be applicable

    //--Snapshot
    //->The first int is an storing the total item, the rest are actual items
    public byte[] mSnapshot_Data; //Stores serilaized item data
    /// <summary>
    /// Initial capacity of the snapshot stream in bytes. The stream can still grow beyond it.
    /// </summary>
    public const int SNAPSHOT_SIZE = 3280000;

    //-----------------//
    public cInventory(cEntity entityIn, bool isBankIn = false, int sizeIn = 10)
    {
        this.mItem = new cItem[sizeIn];
        this.mBelongTo_Entity = entityIn;
        this.mIsBank = isBankIn;
    }

    public bool hasAnyItems_Slow()
    {
        for (int a = 0; a < this.mTotalInArray; a++)
        {
            if (this.mItem[a].mPooled_IsActive == true)
            {
                return true;
            }
        }

        return false;

    }

    public void forceCountCurrency()
    {
        this.mCurrencyCount = this.getQuantity(DBItem.mCurrencyItemData);
    }

    public cItem getItemSafe_MUSTBEVALID(int indexIn)
    {
        // Returns null for an index outside the used range or for an inactive pooled slot, never a
        // stale item.
        if (indexIn < 0 || indexIn >= this.mTotalInArray) { return null; }
        if (this.mItem[indexIn].mPooled_IsActive == false) { return null; }
        return this.mItem[indexIn];
    }

    /// <summary>
    /// Callers may ask for any index. The used range is extended up to it with fresh cItem objects,
    /// so every slot below mTotalInArray is non-null.
    /// </summary>
    public cItem getItemIndex_CreateIfNull(int indexIn)
    {
        // ensure that the array size is big enough to contain this index
        if (indexIn >= this.mItem.Length)
            this.array_EnsureHasSize(indexIn + 1);

        // ensure that the current total in array includes this index;
        // if not, then create new items up to this called index
        if (indexIn >= this.mTotalInArray)
        {
            for (int i = this.mTotalInArray; i <= indexIn; i++)
            {
                this.mItem[i] = new cItem(this, i);
            }
            this.mTotalInArray = indexIn + 1;
        }
        return this.mItem[indexIn];
    }

    public void resetToEmpty_ForLoading()
    {
        for (int a = 0; a < this.mTotalInArray; a++)
        {
            // Slots are only marked inactive, not freed, so later loads can reuse the objects.
            this.mItem[a].mPooled_IsActive = false;
        }

        this.mTotalInArray = 0;
    }

    //Super slow!
    public cItem findFirstItemWithItemData(cItemData itemDataIn)
    {
        for (int a = 0; a < this.mTotalInArray; a++)
        {
            if (this.mItem[a].mPooled_IsActive == true
                && this.mItem[a].mItemData == itemDataIn)
            {
                return this.mItem[a];
            }
        }

        return null;
    }

    //----------------------
    public bool hasItem(DBItemTQ.item enumIn, long quantityIn = 1)
    {
        return this.hasItem(DBItem.get((int)enumIn), quantityIn);
    }

    public bool hasItem(cItemData itemDataIn, long quantityIn = 1)
    {
        for (int a = 0; a < this.mTotalInArray; a++)
        {
            if (this.mItem[a].mPooled_IsActive == true
                && this.mItem[a].mItemData == itemDataIn)
            {
                // quantityIn counts down across every matching stack, so the total can be split
                // over several slots. A request of 0 or less never enters this check and returns
                // false if nothing matches.
                quantityIn -= this.mItem[a].mQuantity;

                if (quantityIn <= 0) { return true; }
            }
        }

        return false;
    }

    public bool hasItem(cItemData itemDataIn, long quantityIn, ref cItem foundItemRef)
    {
        foundItemRef = null;

        for (int a = 0; a < this.mTotalInArray; a++)
        {
            if (this.mItem[a].mPooled_IsActive == true
                && this.mItem[a].mItemData == itemDataIn)
            {
                // Reports the first matching stack, even if later stacks were needed to reach the
                // quantity.
                if (foundItemRef == null)
                {
                    foundItemRef = this.mItem[a];
                }

                quantityIn -= this.mItem[a].mQuantity;

                if (quantityIn <= 0) { return true; }
            }
        }

        return false;
    }

    //----------------------
    public long getQuantity(cItemData itemDataIn)
    {
        long count = 0;
        for (int a = 0; a < this.mTotalInArray; a++)
        {
            if (this.mItem[a].mPooled_IsActive == true
                && this.mItem[a].mItemData == itemDataIn)
            {
                count += this.mItem[a].mQuantity;
            }
        }

        return count;
    }

    //--Unique items can be equipped or as regular inventory at the same time
    public long getQuantity_EXCLUDEEQUIPPED(cItemData itemDataIn)
    {
        long count = 0;
        for (int a = 0; a < this.mTotalInArray; a++)
        {
            if (this.mItem[a].mPooled_IsActive == true
                && this.mItem[a].mItemData == itemDataIn
                && this.mItem[a].mEquippedToSlot < 0)
            {
                count += this.mItem[a].mQuantity;
            }
        }

        return count;
    }

    //------------------------//
    public cItem findItemWithSlotIndex(int indexIn)
    {
        cItem lastFoundAvailable = null;

        for (int a = 0; a < this.mTotalInArray; a++)
        {
            if (this.mItem[a].mPooled_IsActive == true)
            {
                if (this.mItem[a].mInventory_SlotPosition == indexIn)
                {
                    return this.mItem[a];
                }
                else if (lastFoundAvailable == null && this.mItem[a].mInventory_SlotPosition < 0)
                {
                    lastFoundAvailable = this.mItem[a];
                }
            }
        }

        // Neither match has happened yet, so the first active item without a slot is claimed for
        // this index. This is a side effect: a lookup can permanently assign a slot position. It
        // returns null only when no item holds the slot and no unslotted item exists.
        if (lastFoundAvailable != null) { lastFoundAvailable.mInventory_SlotPosition = indexIn; }

        return lastFoundAvailable;
    }


    //--For inventory loading
    public int getHighestSlotIndex()
    {
        //----
        int totalActive = 0;
        int highestIndex = 0;
        int r = 0;

        int missingSlots;

        //--Start going through each item to do a two things: check for missing items and blank one blanks
        for (int a = 0; a < this.mTotalInArray; a++)
        {
            if (this.mItem[a].mPooled_IsActive == true)
            {
                //---If for some reason we come across a slot that doesn't have a valid slot position, then we just give it one, regardless if it is higher or lower
                if (this.mItem[a].mInventory_SlotPosition < 0)
                {
                    // The shared cursor r only moves forward. Each item with no slot gets the next
                    // free index at or after the previous one, instead of rescanning from zero
                    // every time.
                    this.mItem[a].mInventory_SlotPosition = getEmptySlotIndex(ref r);
                }

                //--Since we are there, also see if this is the highest index
                if (this.mItem[a].mInventory_SlotPosition > highestIndex) { highestIndex = this.mItem[a].mInventory_SlotPosition; }

                //--Done
                totalActive++;
            }
        }


        //----Update: for situation like that, we will add max slots based on how many missing/empty deteced, with no cap
        missingSlots = Mathf.Max(0, totalActive - highestIndex); //Since slot starts at 0, any missing item would be shifted, as in "1" would actually mean "0"

        return highestIndex + missingSlots;
    }

    //--Brute force: checks for the first available slot. Slow
    private int getEmptySlotIndex()
    {
        for (int i = 0; i < 30000; i++)
        {
            if (this.doesAnyItemHaveThisSlot(i) == false) { return i; }
        }

        return -1;
    }

    //--Same as above, but inputs an non-changing int, to ensure crossing over each empty slot doesn't happen and execution drops; crucial
    //--To be used on loading
    private int getEmptySlotIndex(ref int emptySlotFound)
    {
        for (int i = emptySlotFound; i < 300000; i++)
        {
            if (this.doesAnyItemHaveThisSlot(i) == false)
            {
                emptySlotFound = i;
                return i;
            }
        }
        
        return -1;
    }

    //--Same as above, but for when we are manually assigning an empty slot index to know which slot is fully empty to not overflow slots on accident, or create a slot that overflows the maximum viewable slots
    private bool doesAnyItemHaveThisSlot(int slotIndexIn)
    {
        for (int a = 0; a < this.mTotalInArray; a++)
        {
            if (this.mItem[a].mPooled_IsActive == true && this.mItem[a].mInventory_SlotPosition == slotIndexIn)
            {
                return true;
            }
        }

        return false;
    }


    //----------------------//
    public void guiSyncWithAll()
    {
        for (int p = 0; p < cPlayer.mStaticContainer_TotalPlayers; p++)
        {
            if (cPlayer.mStaticContainer_Array[p] != null && cPlayer.mStaticContainer_Array[p].mIsActive_
                && cPlayer.mStaticContainer_Array[p].mPlayerWindow != null
                && cPlayer.mStaticContainer_Array[p].mCurrentlyControllingEntity != null)
            {
                cPlayer.mStaticContainer_Array[p].mPlayerWindow.sync_SyncAllPlayerWindows_JustThoseRelatedToItems();
            }
        }
    }

    public void array_EnsureHasSize(int sizeIn)
    {
        if (sizeIn > this.mItem.Length)
        {
            Array.Resize(ref this.mItem, sizeIn);
        }
    }

    //--Brute force, checks each item slot
    private cItem findFreeItem()
    {
       
        // Inactive pooled slots are reused before the used range grows. When full, the array grows
        // by 20 at a time.
        for (int a = 0; a < this.mTotalInArray; a++)
        {
            if (this.mItem[a].mPooled_IsActive == false)
            {
                return this.mItem[a];
            }
        }

        //----
        if (this.mTotalInArray >= this.mItem.Length)
        {
            Array.Resize(ref this.mItem, this.mItem.Length + 20);
        }

        //----
        cItem item = new cItem(this, this.mTotalInArray);
        this.mItem[this.mTotalInArray] = item;
        this.mTotalInArray++;

        return item;
    }

    private cItem findFreeItem_AsMap()
    {
        //----Note: do not use GUI or anything else but the map
        cItem oldestItemRefFound = null;

        //--Only for inventory, regardless of bank or not
        for (int a = 0; a < this.mTotalInArray; a++)
        {
            if (this.mItem[a].mPooled_IsActive == false)
            {
                return this.mItem[a];
            }

            //--Check to see which one has died for the longest as backup
            if (oldestItemRefFound == null)
            {
                oldestItemRefFound = this.mItem[a];
            }
            else if (this.mItem[a].mMapTimeSinceCreated > oldestItemRefFound.mMapTimeSinceCreated)
            {
                oldestItemRefFound = this.mItem[a];
            }
        }

        //-----
        if (this.mTotalInArray >= 200)
        {
            cGameChanger.itemMap_RemoveItem(oldestItemRefFound);
            return oldestItemRefFound;
        }

        if (this.mTotalInArray >= this.mItem.Length)
        {
            Array.Resize(ref this.mItem, this.mItem.Length + 20);
        }

        cItem item = new cItem(this, this.mTotalInArray);
        this.mItem[this.mTotalInArray] = item;
        this.mTotalInArray++;

        return item;
    }

    //------------------------//
    public cItem addItem(cItem itemIn, bool forceNewSlot = false, bool autoSyncAllPossibleGUINow = true)
    {
        if (itemIn == null || itemIn.mItemData == null) { return null; }

        //--
        if (this.mBelongTo_Entity && this.mBelongTo_Entity.mPlayerData != null)
        {
            if (itemIn.mItemData.mCurrentGame_HasFoundOne == false) { cGameChanger.item_SetHasFoundItem(this.mBelongTo_Entity, itemIn.mItemData); }
        }

        this.mHasBeenModified_TreasureOnly = true;

        //--
        if (itemIn.mItemData.mDoesStack == true && forceNewSlot == false && itemIn.isUnique() == false)
        {
            cItem foundItemRef = null;

            if (this.hasItem(itemIn.mItemData, 1, ref foundItemRef) == true)
            {
                // The incoming quantity is added to the first matching stack found. Quantities are
                // not spread across several stacks.
                foundItemRef.mQuantity += itemIn.mQuantity;

                //--
                if (autoSyncAllPossibleGUINow == true)
                {
                    this.guiSyncWithAll();
                    if (DBAchievement.mInstance != null)
                    {
                        DBAchievement.mInstance.notify_ItemAdd(this, foundItemRef);
                    }
                }

                return foundItemRef;
            }
        }

        //--
        cItem newItem = this.findFreeItem();
        newItem.set(itemIn, false);

        //--
        if (autoSyncAllPossibleGUINow == true)
        {
            this.guiSyncWithAll();
            if (DBAchievement.mInstance != null)
            {
                DBAchievement.mInstance.notify_ItemAdd(this, itemIn);
            }
        }

        return newItem;
    }

    //----------------------//
    public cItem addItem(DBItemTQ.item itemEnum, long quantityIn = 1, bool forceNewSlot = false, bool autoSyncAllPossibleGUINow = true)
    {
        return this.addItem(DBItem.get(itemEnum), quantityIn, forceNewSlot, autoSyncAllPossibleGUINow);
    }

    public cItem addItem(cItemData itemDataIn, long quantityIn = 1, bool forceNewSlot = false, bool autoSyncAllPossibleGUINow = true)
    {
        if (itemDataIn == null) { return null; }

        //--
        if (this.mBelongTo_Entity && this.mBelongTo_Entity.mPlayerData != null)
        {
            if (itemDataIn.mCurrentGame_HasFoundOne == false) { cGameChanger.item_SetHasFoundItem(this.mBelongTo_Entity, itemDataIn); }
        }

        this.mHasBeenModified_TreasureOnly = true;

        //--
        bool doesStackIn = itemDataIn.mDoesStack;

        if (doesStackIn == true && forceNewSlot == false) //Check for exiting slot quantities, else create a new slot with new data
        {
            cItem foundItemRef = null;

            if (this.hasItem(itemDataIn, 1, ref foundItemRef) == true)
            {
                foundItemRef.mQuantity += quantityIn;

                if (autoSyncAllPossibleGUINow == true)
                {
                    this.guiSyncWithAll();

                    //--Update achievements
                    if (DBAchievement.mInstance != null)
                    {
                        DBAchievement.mInstance.notify_ItemAdd(this, foundItemRef);
                    }
                }

                return foundItemRef;
            }
        }

        //----
        cItem newItem = null;
        // Non-stacking data with quantity above 1 gets one slot per unit, each with quantity 1.
        // Only the last slot created is returned and reported to achievements.
        if (doesStackIn == false && quantityIn > 1) //Adding many to slots
        {
            for (long a = 0; a < quantityIn; a++)
            {
                newItem = this.findFreeItem();
                newItem.set(itemDataIn, 1);
            }

            if (autoSyncAllPossibleGUINow == true)
            {
                this.guiSyncWithAll();
                if (DBAchievement.mInstance != null)
                {
                    DBAchievement.mInstance.notify_ItemAdd(this, newItem);
                }
            }

            return newItem;
        }

        //--Normal, once
        newItem = this.findFreeItem();
        newItem.set(itemDataIn, quantityIn);

        //--
        if (autoSyncAllPossibleGUINow == true)
        {
            this.guiSyncWithAll();
            if (DBAchievement.mInstance != null)
            {
                DBAchievement.mInstance.notify_ItemAdd(this, newItem);
            }
        }


        return newItem;

    }

    //----------------------//
    //#ItemAdd
    public cItem addItem_AtSpecificSlot(cItemData itemDataIn, long quantityIn, int specificSlotIndexIn, bool autoSyncAllPossibleGUINow = true)
    {
        if (itemDataIn == null) { return null; }

        //--
        if (this.mBelongTo_Entity && this.mBelongTo_Entity.mPlayerData != null)
        {
            if (itemDataIn.mCurrentGame_HasFoundOne == false) { cGameChanger.item_SetHasFoundItem(this.mBelongTo_Entity, itemDataIn); }
        }

        this.mHasBeenModified_TreasureOnly = true;

        //----
        cItem newItem = this.addItem(itemDataIn, quantityIn, true, false);
        newItem.mInventory_SlotPosition = specificSlotIndexIn;

        //--
        if (autoSyncAllPossibleGUINow == true)
        {
            this.guiSyncWithAll();
            if (DBAchievement.mInstance != null)
            {
                DBAchievement.mInstance.notify_ItemAdd(this, newItem);
            }
        }

        return newItem;
    }

    public cItem addItem_AtSpecificSlot(cItem itemIn, int specificSlotIndexIn, bool autoSyncAllPossibleGUINow = true)
    {
        if (itemIn == null || itemIn.mItemData == null) { return null; }

        //--
        if (this.mBelongTo_Entity && this.mBelongTo_Entity.mPlayerData != null)
        {
            if (itemIn.mItemData.mCurrentGame_HasFoundOne == false) { cGameChanger.item_SetHasFoundItem(this.mBelongTo_Entity, itemIn.mItemData); }
        }

        this.mHasBeenModified_TreasureOnly = true;

        //--
        cItem newItem = this.addItem(itemIn, true, false);
        newItem.mInventory_SlotPosition = specificSlotIndexIn;

        if (autoSyncAllPossibleGUINow == true)
        {
            this.guiSyncWithAll();
            if (DBAchievement.mInstance != null)
            {
                DBAchievement.mInstance.notify_ItemAdd(this, newItem);
            }
        }

        return newItem;
    }

    //#Load
    public void copyInv_AsFastAsPossible_FromGameLoadDefault(cInventory copy)
    {
        //----Just check first, maybe they are identical already?
        #region HouseAnimals
        if (copy.mTotalInArray == this.mTotalInArray)
        {
            bool forceManualAdd = false; //It will try to do a faster update if slot sizes match, but in case any item is missing, it will do the slow manual add if this is triggered

            for (int a = 0; a < this.mTotalInArray; a++)
            {
                if (this.mItem[a] == null || this.mItem[a].isSameAs_ReturnFalseIfAnyUniqueBuffDetected(copy.mItem[a]) == false)
                {
                    forceManualAdd = true;
                    break;
                }
                else
                {
                    this.mItem[a].mInventory_SlotPosition = copy.mItem[a].mInventory_SlotPosition;
                }
            }

            //--Return as done if no force add was needed, else proceed with manually adding
            if (forceManualAdd == false)
            {
                return; 
            }
        }
        #endregion



        #region OriginalCode
        // The full rebuild deactivates all slots and refills from index 0. It reuses existing
        // cItem objects where present, so pooled objects are not reallocated.
        this.resetToEmpty_ForLoading();

        //----Make sure the copy array is filled as much as needed to save time on addItem requesting array dynamically
        if (copy.mTotalInArray >= this.mItem.Length)
        {
            Array.Resize(ref this.mItem, copy.mTotalInArray + 5);
        }

        //--Put down each given copied item slot onto the current array
        for (int a = 0; a < copy.mTotalInArray; a++)
        {
            //--Skip inactive pooled slots in the copy
            if (copy.mItem[a].mPooled_IsActive == false) { continue; }

            //--Prep new slot
            if (this.mItem[this.mTotalInArray] == null)
            {
                this.mItem[this.mTotalInArray] = new cItem(this, this.mTotalInArray);
            }

            cItem cachedItemRef = this.mItem[this.mTotalInArray];
            this.mTotalInArray++;


            //--Set data
            cachedItemRef.set(copy.mItem[a], false);
            cachedItemRef.mInventory_SlotPosition = copy.mItem[a].mInventory_SlotPosition; //--Normally, mInventory_SlotPosition is not copied during set(), and instead 
                                                                                           //balanced during addItem() above, so we manually re-assign it here since 
                                                                                           //we are not calling using addItem() at all

            //--Active
            cachedItemRef.mPooled_IsActive = true;
        }
        #endregion
    }

    //----Create new items that spawn in the map
    //--For loading (these items need to be destroyed over time)
    public cItem addItem_AsMapItem(cItemData itemDataIn, long quantityIn, cMapPosition mapPositionIn, cMapPosition targetMapPositionIn = null, cEntity homeToEntityIn = null)
    {
        //--
        this.mHasBeenModified_TreasureOnly = true;
        // Map items skip the found-item and achievement handling used by normal adds.
        bool doesStackIn = itemDataIn.mDoesStack;

        //--
        cItem newItem = null;
        if (doesStackIn == false && quantityIn > 1) //Adding many to slots
        {
            for (long a = 0; a < quantityIn; a++)
            {
                newItem = this.findFreeItem_AsMap();
                newItem.set(itemDataIn, 1);
                newItem.setInitialMapPositionAndResetAge(mapPositionIn, targetMapPositionIn, homeToEntityIn);
            }

            return newItem;
        }

        //--Normal, once
        newItem = this.findFreeItem_AsMap();
        newItem.set(itemDataIn, quantityIn);
        newItem.setInitialMapPositionAndResetAge(mapPositionIn, targetMapPositionIn, homeToEntityIn);

        return newItem;

    }

    //--For drops (these items are permanent and stay until collected)
    public cItem addItem_AsMapItem(cItem itemIn, cMapPosition mapPositionIn)
    {
        //----Setup new slot
        cItem newSlotRef = this.findFreeItem_AsMap();
        newSlotRef.set(itemIn, false);

        //--Force age to zero
        newSlotRef.setInitialMapPositionAndResetAge(mapPositionIn, null, null);

        return newSlotRef;
    }

    //------------------------//
    public bool removeQuantity(cItem itemIn, long quantityIn, bool autoSyncAllPossibleGUINow = true, bool excludeEquipped = false)
    {
        if (itemIn == null) { return false; }

        this.mHasBeenModified_TreasureOnly = true;

        //---To handle unique equipped items for enemies
        if (itemIn.mEquippedToSlot >= 0 & excludeEquipped == true)
        {
            //--The more robust one is to do a generic remove that can handle both unequipped and equipped with the given item data. So:
            return this.removeQuantity(itemIn.mItemData, quantityIn, autoSyncAllPossibleGUINow, excludeEquipped);
            //--Why? This method locks the quantity to only this item string, but there could be multiple identical items with the same item reference only that was looped above. The 
            //only way is to trust the generic remove, which will find the next unequipped item and continue on.
        }

        //---
        long quantityLeftOvertIn = quantityIn;
        cItemData cachedItemDataRef = itemIn.mItemData;

        // aggregate quantities from all inventory items of type `itemDataIn`:
        // either:
        // quantity of this item is not enough for the amount requested to remove
        // therefore: remove quantity from existing item, then recalculate quantityIn
        // then recursively call this same function with new values 
        if (itemIn.mQuantity <= quantityLeftOvertIn)
        {
            quantityLeftOvertIn -= itemIn.mQuantity;
            cGameChanger.item_NotifyAboutToBeRemoved(this, itemIn);
            itemIn.mQuantity = 0;
            itemIn.setActive(false);
        }
        // or:
        // quantity value of this item instance is enough to cover the quantity removal requested
        // therefore: remove quantity from this item instance, done.
        // 
        // This will return `true`, whether quantity transfer is complete or not.
        else
        {
            itemIn.mQuantity -= quantityLeftOvertIn;

            if (autoSyncAllPossibleGUINow == true) { this.guiSyncWithAll(); }

            return true;
        }

        return this.removeQuantity(cachedItemDataRef, quantityLeftOvertIn, autoSyncAllPossibleGUINow, excludeEquipped);
    }

    //--------
    public bool removeQuantity(DBItemTQ.item item, long quantityIn, bool autoSyncAllPossibleGUINow = true, bool excludeEquipped = false)
    {
        return this.removeQuantity(DBItem.getSafe(item), quantityIn, autoSyncAllPossibleGUINow, excludeEquipped);
    }

    /// <summary>
    /// This takes quantity from matching active stacks in array order until the request is met. It
    /// always returns true, even when the inventory held less than requested. In that case every
    /// matching stack is simply emptied.
    /// </summary>
    public bool removeQuantity(cItemData itemDataIn, long quantityIn, bool autoSyncAllPossibleGUINow = true, bool excludeEquipped = false)
    {
        if (itemDataIn == null) { return false; }

        long quantityLeftToRemove = quantityIn;
        this.mHasBeenModified_TreasureOnly = true;

        for (int a = 0; a < this.mTotalInArray; a++)
        {
            if (this.mItem[a].mPooled_IsActive == true
                && this.mItem[a].mItemData == itemDataIn)
            {
                //--Check equipped
                if (excludeEquipped == true && this.mItem[a].mEquippedToSlot >= 0)
                {
                    continue;
                }

                //---
                if (this.mItem[a].mQuantity < quantityLeftToRemove)
                {
                    quantityLeftToRemove -= this.mItem[a].mQuantity;
                    cGameChanger.item_NotifyAboutToBeRemoved(this, this.mItem[a]);
                    this.mItem[a].setActive(false);
                }
                else
                {
                    this.mItem[a].mQuantity -= quantityLeftToRemove;

                    if (this.mItem[a].mQuantity <= 0)
                    {
                        cGameChanger.item_NotifyAboutToBeRemoved(this, this.mItem[a]);
                        this.mItem[a].setActive(false);
                    }

                    break;
                }
            }
        }

        //--
        if (autoSyncAllPossibleGUINow == true) { this.guiSyncWithAll(); }

        //--
        return true;
    }

    //------------------------//
    //#Snapshot
    public void snapshop_Create()
    {
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(cInventory.SNAPSHOT_SIZE))
        {
            BinaryWriter writer = new BinaryWriter(ms);

            // Layout: an int count first, then each slot's core data in array order, inactive
            // pooled slots included. snapshop_Load relies on this exact order.
            writer.Write(this.mTotalInArray);

            for (int a = 0; a < this.mTotalInArray; a++)
            {
                this.mItem[a].toSaveString_AsCoreItem(writer);
            }

            ms.Close();
            // GetBuffer returns the stream's whole backing buffer, which is presized to
            // SNAPSHOT_SIZE, and not just the written length. The reader only consumes the
            // count-prefixed data.
            this.mSnapshot_Data = ms.GetBuffer();
        }
    }

    public Boolean snapshop_Load()
    {
        if (this.mSnapshot_Data == null) { return false; }

        using (MemoryStream ms = new MemoryStream(this.mSnapshot_Data))
        {
            BinaryReader reader = new BinaryReader(ms);

            //--Reset first!
            this.resetToEmpty_ForLoading();

            //--Create array size
            int totalSize = reader.ReadInt32();
            this.array_EnsureHasSize(totalSize + 20);

            //--
            for (int a = 0; a < totalSize; a++)
            {
                // Slots are recreated in order up to each index, which restores the same array
                // positions the snapshot was written from. A parse failure throws instead of
                // returning false, so a partial inventory is never reported as loaded.
                if (this.getItemIndex_CreateIfNull(a).parseFromString_AsCoreItem_(reader) == false)
                {
                    throw new System.ArgumentException("Could not parse inventory item", "");
                }
            }

            return true; //Successfully loaded all activae items
        }
    }

    //----
    public void saveToString_AsItemRef(BinaryWriter writer, cItem i)
    {
        // Writes a one-character marker: 'n' for a null reference, or 'y' followed by the item's
        // container index. parseFromString_GetItemRef reads the same format.
        if (i == null)
        {
            writer.Write('n');
            return;
        }

        writer.Write('y');
        writer.Write(i.mIndexInContainer);
    }

    public bool parseFromString_GetItemRef(BinaryReader reader, ref cItem itemRefIn)
    {
        try
        {
            char n = reader.ReadChar();
            if (n == 'n')
            {
                itemRefIn = null;
                return true;
            }

            // An index that is out of range or points to an inactive slot yields null and still
            // returns true. False is returned only when reading throws.
            itemRefIn = this.getItemSafe_MUSTBEVALID(reader.ReadInt32());
        }
        catch (System.Exception)
        {
            return false;
        }

        return true;
    }

    //----
    //#Map
    public void update_AsMapInventory(float secondsElapsedSinceLastTime)
    {
       
        for (int a = 0; a < this.mTotalInArray; a++)
        {
            if (this.mItem[a].mPooled_IsActive == true)
            {
                //--For free slots, just count their time alive, then destroy them later
                if (this.mItem[a].mLinkedMapItem == null)
                {
                    this.mItem[a].mMapTimeSinceCreated += secondsElapsedSinceLastTime;

                    // Loose map items with no linked map object expire after 96 seconds of
                    // accumulated time. Removal goes through cGameChanger so any listeners are
                    // notified, rather than the slot simply being deactivated here.
                    if (this.mItem[a].mMapTimeSinceCreated >= 96f)
                    {
                        cGameChanger.itemMap_RemoveItem(this.mItem[a]);
                    }
                }
                else if (this.mItem[a].mMapTimeSinceCreated < 96f)
                {
                    // Items with a linked map object age at one tenth of the rate and stop aging
                    // at 96, so they are never removed by this loop. For example, 10 elapsed
                    // seconds adds only 1 second of age. This still gives them an age that
                    // findFreeItem_AsMap can compare when choosing the oldest slot.
                    this.mItem[a].mMapTimeSinceCreated += 0.1f * secondsElapsedSinceLastTime;
                }
            }
        }
    }
}
