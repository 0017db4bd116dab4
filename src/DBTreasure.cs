/*
 * Keeps a static table of treasure entries, each describing a reward (a single item with quantity,
 * an inventory, or a claim action) and whether it has been claimed. setArraySize must allocate the
 * table before cr appends entries in order at mTotal, and the get methods then read them by index.
 * For a new game, resetToEmpty_ForNewGame marks every entry unchanged, and
 * reset_FinallyCopyAllDefaultInvToCurrent builds each entry's current-game inventory from its load
 * state.
 */
using UnityEngine;


public class DBTreasure
{
    public const byte SAVETYPE_UNCHANGED = 1;
    public const byte SAVETYPE_EMPTY = 2;
    public const byte SAVETYPE_HASFULLDATA = 3;
    public static cTreasureData[] mData;
    public static int mTotal = 0;
    public static DBTreasure mInstance;
    public virtual void loadDatabase()
    {
    }



    /// <summary>
    /// Allocates only on the first call; later calls keep the existing array and its size, so the
    /// first size must fit every cr call.
    /// </summary>
    public static void setArraySize(int sizeIn)
    {
        if (mData == null)
        {
            mData = new cTreasureData[sizeIn];
        }
    }

    public static cTreasureData get(int indexIn)
    {
        return mData[indexIn];
    }

    /// <summary>
    /// Returns null for indices outside the array; an in-range slot that cr has not filled yet is
    /// also null.
    /// </summary>
    public static cTreasureData getSafe(int indexIn)
    {
        if (indexIn >= 0)
        {
            if (indexIn < mData.Length)
            {
                return mData[indexIn];
            }
        }
        return null;
    }


    public static bool hasBeenClaimed(int indexIn)
    {
        return mData[indexIn].mHasBeenClaimed;
    }

    public static bool hasBeenClaimedSafe(int indexIn)
    {
        if (indexIn >= 0)
        {
            if (indexIn < mData.Length)
            {
                return mData[indexIn].mHasBeenClaimed;
            }
        }
        return false;
    }



    /// <summary>
    /// The entry is always stored at mTotal; indexIn is only compared with it, and a mismatch is
    /// logged, not corrected. For example, cr(3, ...) while mTotal is 2 stores at slot 2 and logs
    /// both numbers.
    /// </summary>
    public static cTreasureData cr(int indexIn, cItemData singleItemDataIn, int quantityIn = 1, cInventory inventoryIn = null, cAction action_OnActivateIn = null, string nameIn = "")
    {
        cTreasureData newData = new cTreasureData();
        mData[mTotal] = newData;
        if (indexIn != mTotal)
        {
            cUtil.log(cTextCol.red("IMPORTANT ERROR! Treasure index doesnt match real one! Indexlabel=" + indexIn + ", real index=" + mTotal));
        }
        newData.mName = nameIn;
        newData.mIndexInDatabase = mTotal;

        newData.mAction_OnClaim = action_OnActivateIn;

        newData.mReward_ItemData = singleItemDataIn;
        newData.mReward_ItemData_Quantity = quantityIn;
        newData.mReward_Inventory_DefaultNewGame = inventoryIn;



        mTotal++;
        return newData;
    }

    /// <summary>
    /// Only slots below mTotal are touched, so unfilled slots are never read.
    /// </summary>
    public static void resetToEmpty_ForNewGame()
    {
        for (int i = 0; i < mTotal; i++)
        {
            mData[i].mHasBeenClaimed = false;
            mData[i].mLoadedDataType = SAVETYPE_UNCHANGED;
        }
    }

    /// <summary>
    /// Entries without a default inventory are skipped. Unchanged copies the default and clears the
    /// modified flag, empty clears the inventory and sets the flag, and full data keeps the current
    /// contents and sets the flag. Any other value, such as 0 on an entry never passed through
    /// resetToEmpty_ForNewGame, leaves the inventory and flag untouched.
    /// </summary>
    public static void reset_FinallyCopyAllDefaultInvToCurrent()
    {
        for (int i = 0; i < mTotal; i++)
        {
            cTreasureData td = mData[i];
            if (td.mReward_Inventory_DefaultNewGame != null)
            {
                if (td.mReward_Inventory_CurrentGame == null)
                {
                    td.mReward_Inventory_CurrentGame = new cInventory(null, false, 10);
                }


                if (td.mLoadedDataType == SAVETYPE_UNCHANGED)
                {
                    td.mReward_Inventory_CurrentGame.copyInv_AsFastAsPossible_FromGameLoadDefault(td.mReward_Inventory_DefaultNewGame);
                    td.mReward_Inventory_CurrentGame.mHasBeenModified_TreasureOnly = false;
                }
                else if (td.mLoadedDataType == SAVETYPE_EMPTY)
                {
                    td.mReward_Inventory_CurrentGame.resetToEmpty_ForLoading();
                    td.mReward_Inventory_CurrentGame.mHasBeenModified_TreasureOnly = true;
                }
                else if (td.mLoadedDataType == SAVETYPE_HASFULLDATA)
                {
                    td.mReward_Inventory_CurrentGame.mHasBeenModified_TreasureOnly = true;
                }
            }
        }
    }
}


public class cTreasureData
{
    public int mIndexInDatabase;
    public string mName;
    public bool mHasBeenClaimed;

    public cAction mAction_OnClaim;//( edited by other classes)

    //can be a single item, in which case it is cInventory.. see below
    public cItemData mReward_ItemData;
    public int mReward_ItemData_Quantity = 1;
    public cInventory mReward_Inventory_CurrentGame;//inventories can give items
    public cInventory mReward_Inventory_DefaultNewGame;//inventories can give items

    public byte mLoadedDataType;
    public int mRogueSeedGen = 0;

    /// <summary>
    /// Repeats up to totalItemsToDo times, giving each eligible item buffs generated at levelIn * 3
    /// (level 4 gives 12). It stops early once no eligible item is found.
    /// </summary>
    public void create_AddBuff(int totalItemsToDo, int levelIn)
    {
        cItem randomItem = null;
        for (int buffAdd = 0; buffAdd < totalItemsToDo; buffAdd++)
        {
            randomItem = create_AddBuff_FindNextItem();
            if (randomItem == null)
            {
                break;
            }
            cRandomSpecialItemDrop.giveItemBuffs_ReplacesAll(randomItem, randomItem.mItemData, levelIn * 3, false);
        }
    }

    /// <summary>
    /// An item is eligible if it is equipment with at least one buff slot and no buffs yet. The
    /// search starts at a random index and wraps around, so with 4 items and a start of 2 it checks
    /// 2, 3, 0, 1. It returns null for a missing or empty default inventory.
    /// </summary>
    private cItem create_AddBuff_FindNextItem()
    {
        if (mReward_Inventory_DefaultNewGame == null || mReward_Inventory_DefaultNewGame.mTotalInArray <= 0)
        {
            return null;
        }

        int randSearchIndex = mReward_Inventory_DefaultNewGame.mTotalInArray > 1 ? cUtil.randomInt(mReward_Inventory_DefaultNewGame.mTotalInArray) : 0;

        cItem itemForSearching = null;
        for (int searchIndex = 0; searchIndex < mReward_Inventory_DefaultNewGame.mTotalInArray; searchIndex++)
        {
            itemForSearching = mReward_Inventory_DefaultNewGame.mItem[randSearchIndex];
            if (itemForSearching.mItemData.isEquipment() == true && itemForSearching.mUnique_Buffs_MaxSlots > 0 && itemForSearching.mUnique_Buffs == null)
            {
                return itemForSearching;
            }
            randSearchIndex++;
            if (randSearchIndex >= mReward_Inventory_DefaultNewGame.mTotalInArray)
            {
                randSearchIndex = 0;
            }
        }
        return null;
    }

}
