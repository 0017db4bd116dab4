/*
 * Wraps one shop row: it looks up optional named children (price, name, coin, locked graphic, buy
 * button), then builds the buy button and the item-slot button through the shop window. It keeps
 * the price it shows so buying code can read it. Missing children leave their fields null, and
 * each setter checks before use.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class cGUIButtonCollection_ShopSlot
{
    public GameObject mGameObject; //ItemSlot
    public Image mImage_Coin;
    public Image mImage_LockedGraphic;
    public Image mImage_BuyImage;
    public TextMeshProUGUI mTMP_Price;
    public TextMeshProUGUI mTMP_Name;
    public int mCurrentPrice;
    public cGUIButton mBuyButton;
    public cGUIButton_InvSlot mShopInvSlotButton;

    public cGUIButtonCollection_ShopSlot(GameObject gameObjectIn, cWindow_Shop windowIn, int slotIndexIn)
    {
        mGameObject = gameObjectIn;

        Transform t = null;

        // Each child is looked up by exact name; any that are absent stay null.
        t = gameObjectIn.transform.Find("TMPPrice");
        if(t)
        {            
            mTMP_Price = t.GetComponent<TextMeshProUGUI>();
        }
        t = gameObjectIn.transform.Find("TMPName");
        if (t)
        {
            mTMP_Name = t.GetComponent<TextMeshProUGUI>();
        }
        t = gameObjectIn.transform.Find("coin");
        if(t)
        {
            mImage_Coin = t.GetComponent<Image>();
        }
        t = gameObjectIn.transform.Find("lockedGraphic");
        if (t)
        {
            mImage_LockedGraphic = t.GetComponent<Image>();
        }

        t = gameObjectIn.transform.Find("buttonBuy");
        if(t)
        {
            mImage_BuyImage = t.GetComponent<Image>();
            mBuyButton = windowIn.button_CreateFromUIImageTransform(t);
        }

        // This child is used straight away below, unlike the optional ones above.
        mShopInvSlotButton = windowIn.button_CreateFromUIImageTransform_AsInvSlot(gameObjectIn.transform.Find("buttonItemSlot"));

        mShopInvSlotButton.mIndexInGUISlot = slotIndexIn;
        mShopInvSlotButton.setQuantityBlank();
    }
    public void setPrice(int priceIn, cColor colIn)
    {
        // The price is stored even when there is no price label.
        mCurrentPrice = priceIn;

        if(mTMP_Price)
        {
            mTMP_Price.text = cUtil.intToFormattedString(priceIn);

            // A null colour keeps the label's current colour.
            if (colIn != null)
            {
                mTMP_Price.color = colIn.mColor;
            }
        }
    }
    public void setPrice_AsUnknownString(string priceStringIn, cColor colIn)
    {
        // An unknown price counts as 0.
        mCurrentPrice = 0;

        if (mTMP_Price)
        {
            mTMP_Price.text = priceStringIn;

            if (colIn != null)
            {
                mTMP_Price.color = colIn.mColor;
            }
        }
    }
    public void setPrice_AsInactive()
    {
        if (mTMP_Price)
        {
            // Clears only the text and leaves mCurrentPrice unchanged.
            mTMP_Price.text = "";
        }
    }
    public void setName(string nameIn)
    {
        if (mTMP_Name)
        {
            mTMP_Name.text = nameIn;
        }
    }
}
