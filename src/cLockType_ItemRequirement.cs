/*
 * A lock opened by holding an item quantity. When the holder has it and processNowIfLocked is
 * true, the check also calls processRequirementsNow_AlreadyChecked, which takes the items only if
 * mTakeItemOnUnlock is set. A null entity, inventory or item always counts as locked. Empty
 * description texts fall back to messages built from the item name.
 */
using UnityEngine;

public class cLockType_ItemRequirement : cLockType
{

    //
    public cTextDescriptor_Item mItem = new cTextDescriptor_Item();
    /// <summary>
    /// When false, unlocking only checks the inventory and leaves the items in place.
    /// </summary>
    public bool mTakeItemOnUnlock = false;



    //
	protected override bool isLocked_Actual(cEntity e, bool processNowIfLocked)
    {
        //
        if(e == null || e.mInventory == null || mItem == null)
            return true;


        //
        if(e.mInventory.hasItem(mItem.mItem, mItem.mQuantity) == true)
        {
            //
            if(processNowIfLocked)
                processRequirementsNow_AlreadyChecked(e);


            //
            return false;
        }
        else
            return true;
    }

    //
    public override string getDescription()
    {
        //
        if(string.IsNullOrEmpty(this.mDescription) == true)
        {
            //
            if(mItem == null)
                return "ERROR! Null item is required!";
            else
                return mItem.ToString() + " required!";
        }
        else
        {
            // The fallback text names the item, and a null item yields an error message instead.
            return this.mDescription;
        }
    }

    //
    public override string getLockUnlockedString()
    {
        //
        if(string.IsNullOrEmpty(this.mUnlockedString) == true)
        {
            //
            if(mItem == null)
                return "";
            else
                return "Used " + mItem.ToString() + "!";
        }
        else
        {
            return this.mUnlockedString;
        }
    }

    //
    public override void processRequirementsNow_AlreadyChecked(cEntity e)
    {
        //
        if(e == null || e.mInventory == null || mItem == null || this.mTakeItemOnUnlock == false)
            return;


        //Process inventory removal
        e.mInventory.removeQuantity(mItem.mItem, mItem.mQuantity);
    }

}
