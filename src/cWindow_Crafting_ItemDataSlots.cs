/*
 * Holds the item slots used while crafting, alongside two quantity arrays of the same length: one
 * used for working out the maximum craftable quantity, the other for quantities fixed just before
 * crafting. Lookups scan only the first mCurrentTotalSlots entries and return -1 when nothing
 * matches.
 */
using UnityEngine;
using TMPro;

using UnityEngine.SceneManagement;

using UnityEngine.UI;


public class cWindow_Crafting_ItemDataSlots
    {
    /// <summary>
    /// Lookups read this many entries, so it has to stay within the length passed to createArrays.
    /// </summary>
    public int mCurrentTotalSlots = 0;
    public cItemData[] mItemDataSlot;
    public long[] mCalculatedQuantitiesTemp_UseForCalculatingMaxQuantityOnly;
    public long[] mJustBeforeCraft_BakedQuantitiesToUseForCrafting;

    public void createArrays(int maxSizeIn)
    {
        mItemDataSlot = new cItemData[maxSizeIn];
        mCalculatedQuantitiesTemp_UseForCalculatingMaxQuantityOnly = new long[maxSizeIn];
        mJustBeforeCraft_BakedQuantitiesToUseForCrafting = new long[maxSizeIn];
    }

    public void resetAll()
        {
        // Clears every allocated entry, not only the current slots; the baked quantities are left
        // as they are.
        if (mItemDataSlot == null)
            return;
        for (int a = 0; a < mItemDataSlot.Length; a++)
            {
            mItemDataSlot[a] = null;
            mCalculatedQuantitiesTemp_UseForCalculatingMaxQuantityOnly[a] = 0;
            }
        }

    public int getSlotIndexFromItemData(cItemData itemDataIn)
        {
        for (int a = 0; a < mCurrentTotalSlots; a++)
            {
            if (mItemDataSlot[a] == itemDataIn)
                { return a;}
            }
        return -1;
        }

    public int getNextEmptySlotIndex()
        {
        for (int a = 0; a < mCurrentTotalSlots; a++)
            {
            if (mItemDataSlot[a] == null)
            { return a; }
            }
        return -1;
        }
    }
