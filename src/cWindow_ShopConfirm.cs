/*
 * Asks how many of one item to buy or sell and sends the confirmed request on. setData_Buy or
 * setData_Sell fills the request fields and a maximum quantity; activation then calls sync, which
 * redraws the title, icon, quantity, total and unit price and greys the plus or minus buttons at
 * the limits. The six modifier buttons go through modifyQuantity, which clamps to between 1 and
 * the maximum and redraws. Submit closes the window and passes the stored fields to cGameChanger,
 * while close or back only closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using System;

using UnityEngine.Rendering.PostProcessing;

using UnityEngine.Tilemaps;

using Spine.Unity;

using Spine;

public class cWindow_ShopConfirm : cWindow
{
	/// <summary>
	/// CONFIRMTYPE_NULL is the value before any setData call; sync then draws neither branch, only
	/// the currency lines with a total of 0, and Submit sends nothing.
	/// </summary>
	public const int CONFIRMTYPE_NULL = 0;
	public const int CONFIRMTYPE_BUY = 1;
	public const int CONFIRMTYPE_SELL = 2;



	private cGUIButton mButton_Close;
	private cGUIButton mButton_Submit;

	private cGUIButton mButton_ModMinus1;
	private cGUIButton mButton_ModMinus10;
	private cGUIButton mButton_ModMinus100;
	private cGUIButton mButton_ModPlus1;
	private cGUIButton mButton_ModPlus10;
	private cGUIButton mButton_ModPlus100;

	private cGUIButton_InvSlot mButton_InvSlot;


	/// <summary>
	/// These request fields are set by setData_Buy and setData_Sell, with the quantity later
	/// changed only through modifyQuantity; Unity does not serialize them.
	/// </summary>
	[System.NonSerialized]
	public int mConfirmType = cWindow_ShopConfirm.CONFIRMTYPE_NULL;

	[System.NonSerialized]
	public cItem mRequestedItem = null;

	[System.NonSerialized]
	public cShopData mRequestedShopData = null;

	[System.NonSerialized]
	public long mRequestedQuantity = 0L;

	/// <summary>
	/// Upper bound for modifyQuantity: for a buy, how many units the currency covers, capped at
	/// 999; for a sell, how many are held outside equipment.
	/// </summary>
	[System.NonSerialized]
	public long mCurrentMaxQuantity = 0L;

	[System.NonSerialized]
	public cEntity mRequestedEntity = null;

	/// <summary>
	/// Buy target slot forwarded to the confirm request; setData_Sell sets it to -1.
	/// </summary>
	[System.NonSerialized]
	public int mRequestedTargetSlotIndex = 0;

	public cCharacterData mSourceShopCharacter;

	private Text mText_Price;
	private Text mText_Quantity;

	private TextMeshProUGUI mTMP_WindowTitle;
	private TextMeshProUGUI mTMP_Description;

	//Currency
	private TextMeshProUGUI mTMP_Currency_Description_Total;
	private TextMeshProUGUI mTMP_Currency_Value_Total;

	private TextMeshProUGUI mTMP_Currency_Description_Available;
	private TextMeshProUGUI mTMP_Currency_Value_Available;

	void Awake()
	{
		this.mOriginalLocalScale = transform.localScale;
		mDontAllowButtonClicksPastThis = true;

		this.mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
		this.mAutoPushToTop = true;
		this.mDontAllowButtonClicksPastThis = true;
	}

	// Use this for initialization
	void Start()
	{
		gameObject.SetActive(false);
	}

	public override void fullyInit()
	{
		if (this.mHasFullyInit == true) { return; }
		this.mHasFullyInit = true;

		//== positioning

		this.mPositionAnchorX = 0.5f;
		this.mPositionAnchorY = 0.45f;
		this.windowPosition_Set();

		backdrop_Create(
							transform.Find("backdrop"),
							null);

		mButton_Close = button_CreateFromUIImageTransform(
							transform.Find("buttonClose"),
							null, BUTTONTYPE_NONE, 4);

		mButton_Submit = button_CreateFromUIImageTransform(
							transform.Find("buttonSubmit"),
							null, BUTTONTYPE_NONE, 3);

		mButton_ModMinus1 = button_CreateFromUIImageTransform(
												transform.Find("modMinus1"),
												null, BUTTONTYPE_EXTERNAL, 1);
		mButton_ModMinus10 = button_CreateFromUIImageTransform(
												transform.Find("modMinus10"),
												null, BUTTONTYPE_EXTERNAL, 1);
		// Only the ±100 buttons are null-checked later, in sync and joypad_SetupMapping; the other
		// modifiers, submit and close are used without checks and must be present.
		mButton_ModMinus100 = button_CreateFromUIImageTransform(
												transform.Find("modMinus100"),
												null, BUTTONTYPE_EXTERNAL, 1);
		mButton_ModPlus1 = button_CreateFromUIImageTransform(
												transform.Find("modPlus1"),
												null, BUTTONTYPE_EXTERNAL, 1);
		mButton_ModPlus10 = button_CreateFromUIImageTransform(
												transform.Find("modPlus10"),
												null, BUTTONTYPE_EXTERNAL, 1);
		mButton_ModPlus100 = button_CreateFromUIImageTransform(
												transform.Find("modPlus100"),
												null, BUTTONTYPE_EXTERNAL, 1);
		mButton_InvSlot = button_CreateFromUIImageTransform_AsInvSlot(
												transform.Find("buttonItemSlot"),
												null, 1);

		{
			// Each text element is optional: a missing child leaves its field null, and sync tests
			// every one before writing.
			Transform t_Price = transform.Find("textPrice");
			if (t_Price) { mText_Price = t_Price.GetComponent<Text>(); }
		}

		{
			Transform t_Quantity = transform.Find("textQuantity");
			if (t_Quantity) { mText_Quantity = t_Quantity.GetComponent<Text>(); }
		}

		{
			Transform t_WindowTitle = transform.Find("imgNamebar/text");
			if (t_WindowTitle) { mTMP_WindowTitle = t_WindowTitle.GetComponent<TextMeshProUGUI>(); }
		}

		{
			Transform t_Description = transform.Find("textDescription");
			if (t_Description) { mTMP_Description = t_Description.GetComponent<TextMeshProUGUI>(); }
		}

		{
			Transform t_Currency_Description = transform.Find("coinTotal/text");
			if (t_Currency_Description) { mTMP_Currency_Description_Total = t_Currency_Description.GetComponent<TextMeshProUGUI>(); }
		}

		{
			Transform t_Currency_Value = transform.Find("coinTotal/textCurrency");
			if (t_Currency_Value) { mTMP_Currency_Value_Total = t_Currency_Value.GetComponent<TextMeshProUGUI>(); }
		}

		{
			Transform t_Currency_Description = transform.Find("coinAvailable/text");
			if (t_Currency_Description) { mTMP_Currency_Description_Available = t_Currency_Description.GetComponent<TextMeshProUGUI>(); }
		}

		{
			Transform t_Currency_Value = transform.Find("coinAvailable/textCurrency");
			if (t_Currency_Value) { mTMP_Currency_Value_Available = t_Currency_Value.GetComponent<TextMeshProUGUI>(); }
		}

		buttons_RecalcAllPixelSizes();
		joypad_SetupMapping();
	}

	/// <summary>
	/// Prepares a buy of one unit and returns whether at least one unit is affordable; it does not
	/// redraw, so the caller still has to activate the window.
	/// </summary>
	public bool setData_Buy
	(
		cEntity entityIn,
		cShopData shopDataIn,
		cItem shopItemIn,
		int targetSlotIndexIn,
		cCharacterData sourceShopCharacterIn
	)
	{
		mConfirmType = cWindow_ShopConfirm.CONFIRMTYPE_BUY;
		mRequestedEntity = entityIn;
		mRequestedTargetSlotIndex = targetSlotIndexIn;
		mRequestedShopData = shopDataIn;
		mRequestedItem = shopItemIn;
		mRequestedQuantity = 1L;
		mSourceShopCharacter = sourceShopCharacterIn;
		// Maximum = min(999, currency / unit price), e.g. 1000 coins at 30 each gives 33, while 20
		// coins at 30 each gives 0 and the method returns false.
		mCurrentMaxQuantity = (long)Mathf.Min(999, (int)(mRequestedEntity.mInventory.mCurrencyCount / cGameChanger.shop_GetBuyPrice(entityIn.mPlayerData, mRequestedItem.mItemData, 1L, mSourceShopCharacter)));

		return mCurrentMaxQuantity > 0L;
	}

	/// <summary>
	/// Prepares a sale of one unit; no shop data is kept and the target slot is -1.
	/// </summary>
	public void setData_Sell
	(
		cEntity entityIn,
		cItem inventoryItemIn,
		cCharacterData sourceShopCharacterIn
	)
	{
		mConfirmType = cWindow_ShopConfirm.CONFIRMTYPE_SELL;
		mRequestedEntity = entityIn;
		mRequestedTargetSlotIndex = -1;
		mRequestedShopData = null;
		mRequestedItem = inventoryItemIn;
		mRequestedQuantity = 1L;
        // Equipped copies are excluded, so only the unequipped count can be chosen.
        mCurrentMaxQuantity = mRequestedEntity.mInventory.getQuantity_EXCLUDEEQUIPPED(inventoryItemIn.mItemData);
		mSourceShopCharacter = sourceShopCharacterIn;
	}

	/// <summary>
	/// Adds the step, then clamps, testing the upper bound first and the floor of 1 second. With a
	/// quantity of 5 and a maximum of 33, +100 gives 105 and becomes 33, and -10 gives -5 and
	/// becomes 1.
	/// </summary>
	public void modifyQuantity(int modValIn)
	{
		mRequestedQuantity += modValIn;

		if (mRequestedQuantity > mCurrentMaxQuantity)
		{
			mRequestedQuantity = mCurrentMaxQuantity;
		}
		else if (mRequestedQuantity < 1L)
		{
			mRequestedQuantity = 1L;
		}

		// Redraws so the quantity, totals and button tints follow every step.
		sync();
	}

	public override void onActivated()
	{
		sync();
	}

	public override void onDeactivated()
	{
		if ((mLinkedPlayer != null) && (mLinkedPlayer.mPlayerWindow != null))
		{ mLinkedPlayer.mPlayerWindow.closeNotify(this); }
	}

	/// <summary>
	/// Joypad focus starts on Submit.
	/// </summary>
	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
	{
		return mButton_Submit;
	}

	/// <summary>
	/// Submit and close sit on the bottom row; up and down from Submit reach +1 and from close
	/// reach -1. Left and right chain -100, -10, -1, +1, +10, +100 and wrap at both ends, and
	/// wherever the first target is an optional ±100 button a second target is given beside it.
	/// </summary>
	private void joypad_SetupMapping()
	{
		joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);
		mButton_Submit.joypad_CreateExtension(0.8f, 0.6f).
				setU(mButton_ModPlus1).setD(mButton_ModPlus1).
				setL(mButton_Close).
				setR(mButton_ModPlus100, mButton_ModPlus10);
		mButton_Close.joypad_CreateExtension(0.8f, 0.6f).
				setU(mButton_ModMinus1).setD(mButton_ModMinus1).
				setL(mButton_ModMinus100, mButton_ModMinus10).
				setR(mButton_Submit);

		// The ±100 buttons get joypad links only when they exist.
		if (mButton_ModMinus100 != null)
		{
			mButton_ModMinus100.joypad_CreateExtension(0.8f, 0.6f).
				setU(mButton_Submit).setD(mButton_Submit).
				setL(mButton_ModPlus100, mButton_ModPlus10).
				setR(mButton_ModMinus10);
		}
		mButton_ModMinus10.joypad_CreateExtension(0.8f, 0.6f).
				setU(mButton_Close).setD(mButton_Close).
				setL(mButton_ModMinus100, mButton_ModPlus10).
				setR(mButton_ModMinus1);
		mButton_ModMinus1.joypad_CreateExtension(0.8f, 0.6f).
				setU(mButton_Close).setD(mButton_Close).
				setL(mButton_ModMinus10).
				setR(mButton_ModPlus1);

		mButton_ModPlus1.joypad_CreateExtension(0.8f, 0.6f).
				setU(mButton_Submit).setD(mButton_Submit).
				setL(mButton_ModMinus1).
				setR(mButton_ModPlus10);
		mButton_ModPlus10.joypad_CreateExtension(0.8f, 0.6f).
				setU(mButton_Submit).setD(mButton_Submit).
				setL(mButton_ModPlus1).
				setR(mButton_ModPlus100, mButton_ModMinus10);
		if (mButton_ModPlus100 != null)
		{
			mButton_ModPlus100.joypad_CreateExtension(0.8f, 0.6f).
				setU(mButton_Submit).setD(mButton_Submit).
				setL(mButton_ModPlus10).
				setR(mButton_ModMinus100, mButton_ModMinus10);
		}
	}

	public void sync()
	{
		// Skipped while hidden; onActivated calls sync again on opening.
		if (mIsActive == false) { return; }
		if ((mLinkedPlayer != null) && (mLinkedPlayer.mPlayerWindow != null) && (mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null))
		{ mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_(); }

		// fullyInit runs here on first sync, so setData may be called before the window was ever
		// initialised.
		this.fullyInit();
		long totalPrice = 0;
		int priceEach = 0;
		// pd is null without a controlling entity and feeds the price call; the currency shown as
		// available comes from mRequestedEntity instead.
		cPlayerData pd = (mLinkedPlayer.mCurrentlyControllingEntity != null) ? mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData : null;

		mButton_InvSlot.setFromItem(mRequestedItem);
		mButton_InvSlot.setQuantity(mRequestedQuantity);

		if (mConfirmType == CONFIRMTYPE_BUY)
		{
			if (mTMP_WindowTitle) { mTMP_WindowTitle.text = cLanguage.GUI_SHOP_BUY; }
			long currencyQuantity = mLinkedPlayer.mCurrentlyControllingEntity.mInventory.mCurrencyCount;
			// Returns the total for mRequestedQuantity and writes the single-unit price into
			// priceEach through ref.
			totalPrice = cGameChanger.shop_GetBuyPrice(pd, mRequestedItem.mItemData, mRequestedQuantity, ref priceEach, mSourceShopCharacter);

			if (mText_Quantity) { mText_Quantity.text = "x" + mRequestedQuantity; }
			if (mText_Price) { mText_Price.text = cUtil.longToFormattedString(totalPrice); }

			// The tints only show the limits: minus buttons grey at quantity 1, plus buttons grey
			// when quantity equals the maximum, e.g. 33 of 33. Clicks still reach modifyQuantity,
			// which clamps.
			mButton_ModMinus1.mImage.color = (mRequestedQuantity > 1L) ? cColor.mUnityColor_GUI_White : cColor.mUnityColor_GUI_GreyedOut;
			mButton_ModMinus10.mImage.color = mButton_ModMinus1.mImage.color;
			if (mButton_ModMinus100 != null) { mButton_ModMinus100.mImage.color = mButton_ModMinus1.mImage.color; }
			mButton_ModPlus1.mImage.color = ((mCurrentMaxQuantity - mRequestedQuantity) >= 1L) ? cColor.mUnityColor_GUI_White : cColor.mUnityColor_GUI_GreyedOut;
			mButton_ModPlus10.mImage.color = mButton_ModPlus1.mImage.color;
			if (mButton_ModPlus100 != null) { mButton_ModPlus100.mImage.color = mButton_ModPlus1.mImage.color; }


			if (mTMP_Description) { mTMP_Description.text = cLanguage.GUI_BUY + " " + mRequestedItem.mItemData.getName() + " x" + mRequestedQuantity + "?"; }
		}
		else if (mConfirmType == CONFIRMTYPE_SELL)
		{
			if (mTMP_WindowTitle) { mTMP_WindowTitle.text = cLanguage.GUI_SHOP_SELL; }
			long currencyQuantity = mLinkedPlayer.mCurrentlyControllingEntity.mInventory.mCurrencyCount;

			// Same layout as the buy branch, priced by the sell rules for the chosen quantity.
			totalPrice = cGameChanger.shop_GetSellPrice(pd, mRequestedItem.mItemData, mRequestedQuantity, ref priceEach, mSourceShopCharacter);

			if (mText_Quantity) { mText_Quantity.text = "x" + mRequestedQuantity; }
			if (mText_Price) { mText_Price.text = cUtil.longToFormattedString(totalPrice); }

			mButton_ModMinus1.mImage.color = (mRequestedQuantity > 1L) ? cColor.mUnityColor_GUI_White : cColor.mUnityColor_GUI_GreyedOut;
			mButton_ModMinus10.mImage.color = mButton_ModMinus1.mImage.color;
			if (mButton_ModMinus100 != null) { mButton_ModMinus100.mImage.color = mButton_ModMinus1.mImage.color; }
			mButton_ModPlus1.mImage.color = ((mCurrentMaxQuantity - mRequestedQuantity) >= 1L) ? cColor.mUnityColor_GUI_White : cColor.mUnityColor_GUI_GreyedOut;
			mButton_ModPlus10.mImage.color = mButton_ModPlus1.mImage.color;
			if (mButton_ModPlus100 != null) { mButton_ModPlus100.mImage.color = mButton_ModPlus1.mImage.color; }

			if (mTMP_Description) { mTMP_Description.text = cLanguage.GUI_SHOP_SELL + " " + mRequestedItem.mItemData.getName() + " x" + mRequestedQuantity + "?"; }
		}


		if (mTMP_Currency_Description_Total) 	{ mTMP_Currency_Description_Total.text 		= cLanguage.GUI_SHOP_CURRENCY_TOTAL; }
		if (mTMP_Currency_Description_Available){ mTMP_Currency_Description_Available.text 	= cLanguage.GUI_SHOP_CURRENCY_YOURS; }

		// The unit price follows the total inside a TextMeshPro size tag, so it renders smaller.
		if (mTMP_Currency_Value_Total) 			{ mTMP_Currency_Value_Total.text 			= cUtil.longToFormattedString(totalPrice) + " <size=2.8>(" + cUtil.intToFormattedString(priceEach) + " " + cLanguage.GUI_SHOP_EACH + ")</size>"; }
		if (mTMP_Currency_Value_Available) { mTMP_Currency_Value_Available.text 			= cUtil.longToFormattedString(mRequestedEntity.mInventory.mCurrencyCount); }
	}

	/// <summary>
	/// Returns true for every button of this window, and false for L1 or R1 and for buttons it does
	/// not own.
	/// </summary>
	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		if (clickInfoIn.mJoypad_L1 == true || clickInfoIn.mJoypad_R1 == true)
		{
			return false;
		}

		if (bIn == mButton_Close)
		{
			button_HandleCancelOrBackRequest(clickInfoIn);
			return true;
		}
		else if (bIn == mButton_Submit)
		{
			// The window is deactivated before the request is sent; with CONFIRMTYPE_NULL, Submit
			// only closes it.
			setActive(false, true);
			if (mConfirmType == CONFIRMTYPE_BUY)
			{
				cGameChanger.shop_Request_Confirm_Buy
				(
					mRequestedEntity,
					mRequestedShopData,
					mRequestedItem,
					mRequestedQuantity,
					mRequestedTargetSlotIndex,
					mSourceShopCharacter
				);
			}
			else if (mConfirmType == CONFIRMTYPE_SELL)
			{
				cGameChanger.shop_Request_Confirm_Sell
				(
					mRequestedEntity,
					mRequestedItem,
					mRequestedQuantity,
					mSourceShopCharacter
				);
			}
			return true;
		}
		else if (bIn == mButton_ModMinus1)
		{
			// Only the decreasing buttons play the back sound; the increasing ones are silent.
			sfx_PlayGenericBack();
			modifyQuantity(-1);
			return true;
		}
		else if (bIn == mButton_ModMinus10)
		{
			sfx_PlayGenericBack();
			modifyQuantity(-10);
			return true;
		}
		else if (bIn == mButton_ModMinus100)
		{
			sfx_PlayGenericBack();
			modifyQuantity(-100);
			return true;
		}
		else if (bIn == mButton_ModPlus1)
		{
			modifyQuantity(1);
			return true;
		}
		else if (bIn == mButton_ModPlus10)
		{
			modifyQuantity(10);
			return true;
		}
		else if (bIn == mButton_ModPlus100)
		{
			modifyQuantity(100);
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Closes without sending any request.
	/// </summary>
	public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
	{
		setActive(false, true);
		sfx_PlayGenericBack();
	}
}
