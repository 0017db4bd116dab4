/*
 * Keeps a shop's stock as a growable array of cItem wrappers and decides whether a stocked item is
 * locked. addItem wraps item data and appends it, getSafe reads only filled slots, and
 * isShopItemLocked applies the shop's two rules.
 */
using System;
using UnityEngine;

public class cShopData
{
    public cShopData(int arraySizeIn) { this.mItemArray = new cItem[arraySizeIn]; }

    public void addItem(cItemData itemDataIn)
    {
        if (this.mTotalItems >= this.mItemArray.Length)
        {
            cUtil.log("Warning: Shop needed a resize! shop index=" + this.mIndexInDatabase.ToString());
            // When the array is full it grows to five slots past the current count and logs a
            // warning, so 10 items in a 10-slot array become a 15-slot array.
            Array.Resize<cItem>(ref this.mItemArray, this.mTotalItems + 5);
        }

        this.mItemArray[this.mTotalItems] = new cItem(null, this.mTotalItems);
        this.mItemArray[this.mTotalItems].mItemData = itemDataIn;
        this.mTotalItems++;
    }

    public cItem getSafe(int indexIn)
    {
        // The limit is mTotalItems, not the array length, so spare slots left by a resize are
        // never returned.
        if (indexIn < 0 || indexIn >= this.mTotalItems) return null;
        return this.mItemArray[indexIn];
    }

    public bool isShopItemLocked(cItem itemIn)
    {
        // The immortal cheat setting unlocks every item before either rule is checked.
        if (cGameSettings.CHEAT_IMMORTAL) return false;
        if (this.mShopRule_HasToHaveFoundItemBeforeSelling && !itemIn.mItemData.mCurrentGame_HasFoundOne) return true;
        // This rule applies only when a quest is set, and it keeps the item locked until that
        // quest reaches the stored value.
        if (this.mShopRule_LockedBehindQuestAt != null && !this.mShopRule_LockedBehindQuestAt.questReached(this.mShopRule_LockedBehindQuestAt_Value))
            return true;
        return false;
    }

    public cItem[] mItemArray;
    public int mIndexInDatabase;
    public int mTotalItems;
    public bool mShopRule_HasToHaveFoundItemBeforeSelling;
    public cQuest mShopRule_LockedBehindQuestAt;
    public int mShopRule_LockedBehindQuestAt_Value;
}
