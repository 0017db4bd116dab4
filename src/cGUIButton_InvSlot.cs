/*
 * Shows one inventory-style slot holding an item, item data or ability. The constructor finds its
 * optional children by name, and the setFrom methods each fill the sprite, equipped mark,
 * cooldown, quantity and glow through small setters that do nothing when their child is missing.
 * Every setFrom method resets all five visuals and returns early on null input, so an empty slot
 * always looks blank. Quantity text uses the TextMeshPro label if one exists and otherwise the
 * legacy Text, and the two have different caps.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

//helper class to interface between gui and items
public class cGUIButton_InvSlot : cGUIButton
{
    //=== VARIABLES

    //relative- gameobject
    private Image mImage_Equipped;
    /// <summary>
    /// Each of these references may stay null when the prefab lacks the named child, which is why
    /// every setter checks it before use.
    /// </summary>
    private cGUIItemCooldown mCooldown;
    private Image mImage_Item;
    public cGUI_ItemGlow mItemGlow;
    public Image mImage_ConsoleIcon;

    public Text mText_Quantity;
    public TextMeshProUGUI mTMP_Quantity;


    //data
    public cItem mLinkedItem;
    /// <summary>
    /// Set by the item-data setFrom methods; setFromItem_Enchanting and setFromItem clear it.
    /// </summary>
    public cItemData mLinkedItemData;

    //extern
    public int mIndexInGUISlot = -1;

    public int mSlotPosition;

    //external, set-once on create
    public cWindow_Inventory mLinkedWindow;

    //=== CONSTRUCTORS

    //constructor
    public cGUIButton_InvSlot(cWindow parentWindowIn, GameObject gameObjectIn) :
        base(parentWindowIn, gameObjectIn)
    {

        Transform tempTransform;

        //equipped
        tempTransform = mGameObject.transform.Find("imageEquipped");
        if (tempTransform)
        {
            mImage_Equipped = tempTransform.GetComponent<Image>();
        }

        //item
        tempTransform = mGameObject.transform.Find("imageItem");
        if (tempTransform)
        {
            mImage_Item = tempTransform.GetComponent<Image>();
        }

        //item quantity
        tempTransform = mGameObject.transform.Find("textQuantity".ToString());
        if (tempTransform)
        {
            mText_Quantity = tempTransform.GetComponent<Text>();
            // Both label types are fetched from the same child; the quantity setters use the
            // TextMeshPro one first and fall back to Text.
            mTMP_Quantity = tempTransform.GetComponent<TextMeshProUGUI>();
        }

        //cooldown
        tempTransform = mGameObject.transform.Find("imageCooldown");
        if (tempTransform)
        {
            mCooldown = tempTransform.GetComponent<cGUIItemCooldown>();
        }

        //button icon
        tempTransform = mGameObject.transform.Find("buttonIcon");
        if(tempTransform != null)
        {
            mImage_ConsoleIcon = tempTransform.GetComponent<Image>();
        }

        //item glow
        tempTransform = mGameObject.transform.Find("imageGlow");
        if(tempTransform != null)
        {
            mItemGlow = tempTransform.GetComponent<cGUI_ItemGlow>();
        }

        //set scale for buttons so that pivot point doesn't screw anything up, I swear
        mScaledPivotOffset.x = (0.5f - mRectTransform.pivot.x) * (mPixelSizeHalf.x * 2);
        // The offset scales the pivot's distance from centre by the full pixel size, for example a
        // width of 100 with pivot x at 0 gives an x offset of 50, and a centred pivot gives 0.
        mScaledPivotOffset.y = (0.5f - mRectTransform.pivot.y) * (mPixelSizeHalf.y * 2);

        //init sync
        setEquipped(false);
    }

    //image sprite
    public void setItemSprite(Sprite spriteIn)
    {
        if (mImage_Item)
        {
            if (spriteIn)
            {
                mImage_Item.sprite = spriteIn;
                mImage_Item.enabled = true;
                // The image is resized to the sprite's own pixel size, so slots show sprites at
                // their authored dimensions.
                mImage_Item.SetNativeSize();
            }
            else
            {
                // A null sprite hides the image and leaves the old sprite assigned.
                mImage_Item.enabled = false;
            }

        }
    }
    //equipped
    public void setEquipped(bool valIn)
    {
        if (mImage_Equipped)
        {
            mImage_Equipped.enabled = valIn;
        }
    }


    //=== QUANTITY - STRINGS
    //string
    public void setQuantity(long quantityIn)
    {
        if (mTMP_Quantity)
        {
            // The TextMeshPro label caps at four digits, for example 10000 shows ">9,999"; the
            // legacy Text caps at 999999, and negative values print as they are.
            mTMP_Quantity.text = ((quantityIn < 10000) ? quantityIn.ToString() : ">9,999");
            mTMP_Quantity.color = cGameSettings.COLOR_ITEM_QUANTITY;
        }
        else if (mText_Quantity)
        {
            mText_Quantity.text = ((quantityIn < 1000000) ? quantityIn.ToString() : ">999999");
            mText_Quantity.color = cGameSettings.COLOR_ITEM_QUANTITY;
        }
    }
    //=== QUANTITY - STRINGS + COLOR
    //string
    public void setQuantity(long quantityIn, bool hasEnoughQuantity)
    {
        if(mTMP_Quantity)
        {
            mTMP_Quantity.text = ((quantityIn < 10000) ? quantityIn.ToString() : ">9,999");
            // A shortfall turns the quantity red; otherwise it uses the normal item-quantity
            // colour.
            mTMP_Quantity.color = (hasEnoughQuantity) ? cGameSettings.COLOR_ITEM_QUANTITY : cColor.mColor_Text_Red.mColor;
        }
        else if (mText_Quantity)
        {
            mText_Quantity.text = ((quantityIn < 1000000) ? quantityIn.ToString() : ">999999");
            mText_Quantity.color = (hasEnoughQuantity) ? cGameSettings.COLOR_ITEM_QUANTITY : cColor.mColor_Text_Red.mColor;
        }
    }

    //=== QUANTITY - RANK
    public void setQuantity_AsRank(int rankIn)
    {
        if(mTMP_Quantity)
        {
            // Ranks are shown one-based in gold, for example rank 0 shows "+1".
            mTMP_Quantity.text = "+" + (rankIn + 1).ToString();
            mTMP_Quantity.color = cColor.mUnityColor_Text_Gold;
        }
        else if(mText_Quantity)
        {
            mText_Quantity.text = "+" + (rankIn + 1).ToString();
            mText_Quantity.color = cColor.mUnityColor_Text_Gold;
        }
    }

    //=== QUANTITY - BLANK
    //blank (for crafting list, for example)
    public void setQuantityBlank()
    {
        if(mTMP_Quantity)
        {
            mTMP_Quantity.text = "";
        }
        else if(mText_Quantity)
        {
            mText_Quantity.text = "";
        }
    }

    //cooldown
    public void setCooldown(float valIn, float maxIn, bool doLog = false)
    {
        if(mCooldown)
        {
            mCooldown.set(valIn, maxIn);
        }
    }
    public void setCooldown_AsFull_DontUpdate()
    {
        if (mCooldown)
        {
            // Fills the cooldown completely and sets its ignore-update flag, so the overlay is
            // marked to stay full.
            mCooldown.set(1, 1);
            mCooldown.mIgnoreUpdate = true;
        }
    }

    //item glow
    public void setItemGlow(cColor colIn)
    {
        if(mItemGlow)
        {
            mItemGlow.setActive(colIn);
        }
    }

    //=== SET FROM METHODS
     
    //set from cItemData (for crafting -> view items)
    public void setFromItemData_Crafting(cItemData itemDataIn, long quantityIn = 0, bool quantityAsBlank = false, bool hasEnoughQuantity = true)
    {
        //save both
        mLinkedItem = null;
        // Only the data link is kept; any earlier item link is cleared.
        mLinkedItemData = itemDataIn;


        //null
        if(itemDataIn == null)
        {
            setItemSprite(null);
            setQuantityBlank();
            setEquipped(false);
            setCooldown(0, 1);
            setItemGlow(null);
            return;
        }
        //not
        setItemSprite(itemDataIn.mItemNewData.mSprite);
        setEquipped(false);
        setCooldown(0, 1);
        if (quantityAsBlank)
        {
            setQuantityBlank();
        }
        else
        {
            // The two-argument setQuantity is used so that an insufficient amount shows in red.
            setQuantity(quantityIn, hasEnoughQuantity);
        }
        setItemGlow(itemDataIn.mColorGlow);




    }

    //set from cItem (for crafting -> materials)
    public void setFromItem_Enchanting(cItem itemIn)
    {

        //save both
        mLinkedItem = itemIn;
        // The reverse of the crafting setter: the item link is kept and the data link cleared, and
        // quantity is always blank.
        mLinkedItemData = null;

        //null?
        if (itemIn == null)
        {
            setItemSprite(null);
            setQuantityBlank();
            setEquipped(false);
            setCooldown(0, 1);
            setItemGlow(null);
            return;
        }

        setItemSprite(itemIn.mItemData.mItemNewData.mSprite);
        setEquipped(false);
        setCooldown(0, 1);
        setQuantityBlank();
        setItemGlow(itemIn.mItemData.mColorGlow);
    }

    //set from cItemData (for hotbar)
    public void setFromItemData_Hotbar(cItemData itemDataIn, cPlayerData playerDataIn, long quantityIn = 0, bool isEquippedIn = false, bool showQuantity = true)
    {
        mLinkedItemData = itemDataIn;

        //null?
        if (itemDataIn == null)
        {
            setItemSprite(null);
            setQuantityBlank();
            setEquipped(false);
            setCooldown(0, 1);
            setItemGlow(null);
            return;
        }

        setItemSprite(itemDataIn.mItemNewData.mSprite);
        setEquipped(isEquippedIn);
        if(playerDataIn != null)
        {
            // The time left comes from the player's per-item cooldown array indexed by the item's
            // database index, and the item's delay is passed as the maximum.
            setCooldown(playerDataIn.mCooldown_TimeLeft[itemDataIn.mIndexInDatabase], itemDataIn.mCooldown_DelayMS);
        }
        else
        {
            setCooldown(0, 1);
        }

        //show quantity?
        if(showQuantity)
        {
            setQuantity(quantityIn);
        }
        else
        {
            setQuantityBlank();
        }

        setItemGlow(itemDataIn.mColorGlow);
    }

    //set from cAbilityData (for hotbar)
    public void setFromAbilityData_Hotbar(cAbilityData abilityDataIn, cPlayerData playerDataIn)
    {

        //null?
        if (abilityDataIn==null)
        {
            setItemSprite(null);
            setQuantityBlank();
            setEquipped(false);
            setCooldown(0, 1);
            setItemGlow(null);
            return;
        }

        setItemSprite(abilityDataIn.mSprite);
        setEquipped(false);
        // Unlike the hotbar item setter, a non-null ability here needs non-null player data,
        // because its cooldown array is read without a check.
        setCooldown(playerDataIn.mAbilityCooldown_TimeLeft[abilityDataIn.mIndexInDatabase], abilityDataIn.mCooldown_DelayMS);
        setQuantityBlank();
        setItemGlow(null);
    }

    //cItem (for equipment)
    public void setFromItem(cItem i, cMoreIndepthData playerDataIn = null, bool forceSetQuantityInItem = false)
    {

        mLinkedItemData = null;

        //null?
        if (i == null)
        {
            setItemSprite(null);
            setQuantityBlank();
            setEquipped(false);
            setCooldown(0, 1);
            setItemGlow(null);
            return;
        }

        //set
        setItemSprite(i.mItemData.mItemNewData.mSprite);
        // An item counts as equipped when its equipped slot index is 0 or more.
        setEquipped(i.mEquippedToSlot >= 0);
        // Quantity source, in order: the item's own quantity when it belongs to an inventory or
        // when forced; otherwise the total that the player's linked entity's inventory reports for
        // that item data; otherwise blank.
        if(i.mInventory_Linked != null)
        {
            setQuantity(i.mQuantity);
        }
        else if(forceSetQuantityInItem)
        {
            setQuantity(i.mQuantity);
        }
        else if(playerDataIn != null && playerDataIn.mLinkedEntity != null)
        {
            setQuantity(playerDataIn.mLinkedEntity.mInventory.getQuantity(i.mItemData));
        }
        else
        {
            setQuantityBlank();
        }
        setItemGlow(i.mItemData.mColorGlow);
    }


}
