/*
 * Ties an equipment slot object to an inventory-slot button and an optional slot label, and shows
 * an item's buffs as pairs of icon and text. syncToItem and syncToItemData hide the label when an
 * item is present, then fill or blank each buff row. The buff loops are skipped while mBuff_Image
 * is null. mBuff_Text is indexed alongside mBuff_Image, so it must be at least as long.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cGUIButtonCollection_EquipSlot
{
    public GameObject mGameObject; //ItemSlot
    public cGUIButton_InvSlot mInvSlotButton;
    private Image[] mBuff_Image;
    private Text[] mBuff_Text;
    private TextMeshProUGUI mText_SlotLabel;

    public cGUIButtonCollection_EquipSlot(GameObject gameObjectIn, cWindow parentWindowIn, int slotIndexIn = -1)
    {
        mGameObject = gameObjectIn;

        Transform t = null;
        mInvSlotButton = parentWindowIn.button_CreateFromUIImageTransform_AsInvSlot(gameObjectIn.transform.Find("buttonItemSlot"));

        t = gameObjectIn.transform.Find("text");
        if(t)
        {
            mText_SlotLabel = t.GetComponent<TextMeshProUGUI>();
        }

        // Records which slot this button stands for, -1 when no index is given.
        mInvSlotButton.mIndexInGUISlot = slotIndexIn;
    }
    public void syncToItem(cItem itemIn, bool isFromShop = false)
    {
        if(mText_SlotLabel)
        {
            // The label shows only while the slot is empty.
            mText_SlotLabel.gameObject.SetActive(itemIn == null);
        }
        if (mBuff_Image != null)
        {
            for (int i = 0; i < mBuff_Image.Length; ++i)
            {
                if (itemIn == null)
                {
                    syncToItem_Sub(i);
                    continue;
                }
                // Outside the shop, a pooled item that is no longer active is shown as empty; shop
                // items skip this check.
                if(isFromShop == false && itemIn.mPooled_IsActive == false )
                {
                    syncToItem_Sub(i);
                    continue;
                }
                if (itemIn.mItemData.mBuff == null)
                {
                    syncToItem_Sub(i);
                    continue;
                }
                // Rows from mBuffTotal onward are blanked, so mBuff may hold more entries than are
                // in use.
                if (i >= itemIn.mItemData.mBuffTotal)
                {
                    syncToItem_Sub(i);
                    continue;
                }
                syncToItem_Sub(i, itemIn.mItemData.mBuff[i]);
            }
        }
    }
    public void syncToItemData(cItemData itemDataIn)
    {
        if (mText_SlotLabel)
        {
            mText_SlotLabel.gameObject.SetActive(itemDataIn == null);
        }
        if (mBuff_Image != null)
        {
            for (int i = 0; i < mBuff_Image.Length; ++i)
            {
                if (itemDataIn == null)
                {
                    syncToItem_Sub(i);
                    continue;
                }
                // Unlike syncToItem, there is no null or count check here, so itemDataIn.mBuff
                // must have at least as many entries as mBuff_Image.
                syncToItem_Sub(i, itemDataIn.mBuff[i]);
            }
        }
    }
    private void syncToItem_Sub(int buffIndexIn, cBuff buffIn = null)
    {
        if(buffIn == null)
        {
            mBuff_Image[buffIndexIn].enabled = false;
            mBuff_Text[buffIndexIn].enabled = false;
            return;
        }
        mBuff_Image[buffIndexIn].enabled = true;
        mBuff_Text[buffIndexIn].enabled = true;
        
        mBuff_Image[buffIndexIn].sprite = cBuff.getItemBuffSpriteSafe(buffIn.mType);

        // Movement and HP buffs show as truncated percentages, so 0.159 becomes "+15%"; combat
        // speed shows the raw amount, and any other type keeps the text already in place.
        if (buffIn.mType == cBuff.TYPE_MOVEMENT)
        {
            mBuff_Text[buffIndexIn].text = "+" + (int)(buffIn.mAmount * 100) + "%";
        }
        else if (buffIn.mType == cBuff.TYPE_HPMULT)
        {
            mBuff_Text[buffIndexIn].text = "+" + (int)(buffIn.mAmount * 100) + "%";
        }
        else if (buffIn.mType == cBuff.TYPE_COMBATSPEED_DISPLAYPURPOSESONLY)
        {
            mBuff_Text[buffIndexIn].text = buffIn.mAmount + "";
        }
    }
}
