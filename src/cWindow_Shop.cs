/*
 * Shows one page of a shop's stock in a fixed column of slots, each with an item icon, a name, a
 * price and a buy button. setShopIndex or setShopData stores the shop and an optional source
 * character, and activation calls syncToShop, which runs fullyInit on first use, sizes the page
 * system from the shop's item count and fills or hides each slot for the current page. Buy clicks
 * either start a drag from the shop or ask cGameChanger for a pre-confirm buy, and joypad
 * navigation is wired once during fullyInit.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

using UnityEngine.Rendering.PostProcessing;

using UnityEngine.Tilemaps;

using Spine.Unity;

using Spine;

public class cWindow_Shop : cWindow
{
	/// <summary>
	/// This is both the slot count and the page size: fullyInit looks up children "shopSlot0" to
	/// "shopSlot4", and syncToShop reads entry page * 5 + slot. Each named child must exist,
	/// because the Find result is dereferenced without a check.
	/// </summary>
	private int mSlotsPerShop = 5;


	private cGUIButton mButton_Close;

	private cGUIButtonCollection_ShopSlot[] mButton_ShopSlot = null;

    /// <summary>
    /// Parallel to mButton_ShopSlot by index; an entry is null when the buy button has no Animator,
    /// which syncToShop_Sub checks before playing.
    /// </summary>
    private Animator[] mButton_ShopSlot_Animator = null;

    public cShopData mCurrentlySyncedShopData = null;

	private cGUIPageSystem mPageSystem = new cGUIPageSystem();

	public cGUIModule_CanvasGroupFader mCanvasFader_Items;

	/// <summary>
	/// Passed unchanged into every buy price calculation and buy request; null when the shop was
	/// not opened from a character.
	/// </summary>
	public cCharacterData mSourcedFromCharacter;

	public Image mKeySprite_PageL;
	public Image mKeySprite_PageR;

	void Awake()
	{
		this.mOriginalLocalScale = transform.localScale;

		this.mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
	}

	// Use this for initialization
	void Start()
	{
		gameObject.SetActive(false);
	}

	public override void fullyInit()
	{
		// syncToShop calls fullyInit on every refresh, so this guard keeps the slots and joypad
		// links from being built twice.
		if (this.mHasFullyInit == true) { return; }
		this.mHasFullyInit = true;




		this.mPositionAnchorX = 0f;
		this.mPositionAnchorY = 0.5f;
		this.windowPosition_Set();

		backdrop_Create(
							transform.Find("backdrop"),
							null);

		mButton_Close = button_CreateFromUIImageTransform(
							transform.Find("buttonClose"),
							null, BUTTONTYPE_NONE, 4);



		if (mSlotsPerShop > 0)
		{
            mButton_ShopSlot = new cGUIButtonCollection_ShopSlot[mSlotsPerShop];
            mButton_ShopSlot_Animator = new Animator[mSlotsPerShop];

			for (int i = 0; i < mSlotsPerShop; i++)
			{
				Transform trans = transform.Find("shopSlot" + i + "");
				GameObject go = trans.gameObject;
				cGUIButtonCollection_ShopSlot shopSlot = new cGUIButtonCollection_ShopSlot(go, this, i);
				mButton_ShopSlot[i] = shopSlot;
                mButton_ShopSlot_Animator[i] = shopSlot.mBuyButton.mGameObject.GetComponent<Animator>();
			}

		}

		// syncToShop is handed to the page system as its callback, so the page system holds a way
		// to refill the slots.
		mPageSystem.initFromWindowFullyInit
		(
			this,
			mCanvasFader_Items,
			null,
			syncToShop
		);
		mPageSystem.setKeySprites(mKeySprite_PageL, mKeySprite_PageR);

		// joypad_SetupMapping must come after the slots and page buttons exist, since it links
		// them; it also dereferences mLinkedPlayer.mPlayerWindow, so the player link must be set
		// before the first fullyInit.
		buttons_RecalcAllPixelSizes();
		joypad_SetupMapping();
	}

	/// <summary>
	/// Neither setter redraws; the new shop appears at the next syncToShop, for example on
	/// activation.
	/// </summary>
	public bool setShopIndex(int shopIndexIn, cCharacterData sourcedFromCharacter = null)
	{
		return setShopData(DBShop.getSafe(shopIndexIn), sourcedFromCharacter);
	}

	public bool setShopData(cShopData shopDataIn, cCharacterData sourcedFromCharacter = null)
	{
		// Both fields are overwritten before the null test, so a failed lookup still clears the
		// previous shop and character.
		mCurrentlySyncedShopData = shopDataIn;
		mSourcedFromCharacter = sourcedFromCharacter;
		if (mCurrentlySyncedShopData == null) { return false; }

		return true;
	}

	/// <summary>
	/// An icon button counts only if it belongs to one of this window's slots; a buy button maps to
	/// its own slot's icon. Anything else gives null and a price of 0.
	/// </summary>
	public cGUIButton_InvSlot getInvSlotFromPotentialBuyButton(cGUIButton bIn, out int priceShown)
	{
		if (bIn is cGUIButton_InvSlot)
		{
			cGUIButton_InvSlot bInvIn = bIn as cGUIButton_InvSlot;
			for (int i = 0; i < mButton_ShopSlot.Length; i++)
			{
				if (mButton_ShopSlot[i].mShopInvSlotButton == bInvIn)
				{
					priceShown = mButton_ShopSlot[i].mCurrentPrice;
					return bInvIn;
				}
			}
		}

		for (int i = 0; i < mButton_ShopSlot.Length; i++)
		{
			if (mButton_ShopSlot[i].mBuyButton == bIn)
			{
				priceShown = mButton_ShopSlot[i].mCurrentPrice;
				return mButton_ShopSlot[i].mShopInvSlotButton;
			}
		}

		priceShown = 0;
		return null;
	}

	public override void onActivated()
	{
		syncToShop();
	}

	public override void onDeactivated()
	{
		if ((mLinkedPlayer != null) && (mLinkedPlayer.mPlayerWindow != null))
		{ mLinkedPlayer.mPlayerWindow.closeNotify(this); }
	}

	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
	{
		if ((mButton_ShopSlot != null) && (mButton_ShopSlot[0] != null)) { return mButton_ShopSlot[0].mBuyButton; }
		return null;
	}

	private void joypad_SetupMapping()
	{
		joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);
		for (int i = 0; i < mButton_ShopSlot.Length; i++)
		{
			// Up from a buy button goes to the slot above, or to the close button from slot 0;
			// right goes to whatever the player window offers to its right.
			mButton_ShopSlot[i].mBuyButton.joypad_CreateExtension(0.8f, 0.6f).
				setU((i - 1 >= 0) ? mButton_ShopSlot[i - 1].mBuyButton : mButton_Close).
				setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
			// Down goes to the next slot with page-next as a second target; the last slot goes
			// straight to page-next.
			if (i + 1 < mButton_ShopSlot.Length)
			{ mButton_ShopSlot[i].mBuyButton.mExtension_Joypad.setD(mButton_ShopSlot[i + 1].mBuyButton, mPageSystem.mButton_PageNext); }
			else
			{ mButton_ShopSlot[i].mBuyButton.mExtension_Joypad.setD(mPageSystem.mButton_PageNext); }
		}

		mPageSystem.mButton_PageNext.joypad_CreateExtension(0.8f, 0.6f).setD(mButton_Close).setL(mPageSystem.mButton_PagePrev).
										setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
		mPageSystem.mButton_PagePrev.joypad_CreateExtension(0.8f, 0.6f).setD(mButton_Close).setL(mPageSystem.mButton_PageNext).setR(mPageSystem.mButton_PageNext);

		//do array mapping, too.
		mPageSystem.mButton_PageNext.mExtension_Joypad.setU_ArraySize(mButton_ShopSlot.Length);
		mPageSystem.mButton_PagePrev.mExtension_Joypad.setU_ArraySize(mButton_ShopSlot.Length);
		// Up from either paging button gets the buy buttons in reverse order, so with 5 slots
		// index 0 holds slot 4 and index 4 holds slot 0.
		int arrayIndex = 0;
		for (int i = mButton_ShopSlot.Length - 1; i >= 0; i--)
		{
			mPageSystem.mButton_PageNext.mExtension_Joypad.mButtonU[arrayIndex] = mButton_ShopSlot[i].mBuyButton;
			mPageSystem.mButton_PagePrev.mExtension_Joypad.mButtonU[arrayIndex] = mButton_ShopSlot[i].mBuyButton;
			arrayIndex++;
		}


		mButton_Close.joypad_CreateExtension(0.8f, 0.6f).setU(mPageSystem.mButton_PagePrev).setD(mButton_ShopSlot[0].mBuyButton).
										setR(mPageSystem.mButton_PageNext);
	}

	public void syncToShop()
	{
		// Updates are skipped while hidden; onActivated calls this again, so the slots catch up
		// when the window opens.
		if (mIsActive == false) { return; }
		if ((mLinkedPlayer != null) && (mLinkedPlayer.mPlayerWindow != null) && (mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null))
		{ mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_(); }

		this.fullyInit();

		mPageSystem.setMaxPages((mCurrentlySyncedShopData != null) ? mCurrentlySyncedShopData.mTotalItems : 0, mButton_ShopSlot.Length);
		mPageSystem.setText();

		// With at most one page both paging buttons are greyed and made unclickable; otherwise
		// they are re-enabled in white.
		if (mPageSystem.getMaxPage() <= 1)
		{
			if (mPageSystem.mButton_PagePrev != null) { mPageSystem.mButton_PagePrev.setClickEnabled(false, cColor.mColor_ButtonGreyedOut, false); }
			if (mPageSystem.mButton_PageNext != null) { mPageSystem.mButton_PageNext.setClickEnabled(false, cColor.mColor_ButtonGreyedOut, false); }
		}
		else
		{
			if (mPageSystem.mButton_PagePrev != null) { mPageSystem.mButton_PagePrev.setClickEnabled(true, Color.white, false); }
			if (mPageSystem.mButton_PageNext != null) { mPageSystem.mButton_PageNext.setClickEnabled(true, Color.white, false); }
		}


		//grab player entity
		cPlayerData pd = (mLinkedPlayer.mCurrentlyControllingEntity != null) ? mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData : null;


		// The currency is counted once here and the same total is handed to every slot, so all
		// affordability checks on a page use one figure.
		mLinkedPlayer.mCurrentlyControllingEntity.mInventory.forceCountCurrency();
		long entityCurrency = mLinkedPlayer.mCurrentlyControllingEntity.mInventory.mCurrencyCount;


		if (mCurrentlySyncedShopData != null)
		{
			cItem currItem = null;
			for (int i = 0; i < mButton_ShopSlot.Length; i++)
			{
				// With 5 slots, page 2 slot 3 reads entry 13. A null entry or one without item
				// data hides the slot; a locked entry is drawn with its name and price masked.
				currItem = mCurrentlySyncedShopData.getSafe(mPageSystem.getCurrentPage() * mButton_ShopSlot.Length + i);
				if (currItem == null || currItem.mItemData == null)
				{
					syncToShop_Sub(pd, mButton_ShopSlot[i], i, null, entityCurrency, false);
				}
				else if (mCurrentlySyncedShopData.isShopItemLocked(currItem) == false)
				{
					syncToShop_Sub(pd, mButton_ShopSlot[i], i, currItem, entityCurrency, false);
				}
				else
				{
					syncToShop_Sub(pd, mButton_ShopSlot[i], i, currItem, entityCurrency, true);
				}
			}
		}
		else
		{
			for (int i = 0; i < mButton_ShopSlot.Length; i++)
			{
				syncToShop_Sub(pd, mButton_ShopSlot[i], i, null, entityCurrency, false);
			}
		}
	}

	public void syncToShop_Sub(cPlayerData pd, cGUIButtonCollection_ShopSlot shopSloltIn, int indexInArrayIn, cItem itemIn, long playerCurrencyQuantityIn, bool isLocked = false)
	{
		shopSloltIn.mShopInvSlotButton.mLinkedItem = itemIn;
		shopSloltIn.mShopInvSlotButton.setFromItem(itemIn, null, false);

		if (shopSloltIn.mImage_LockedGraphic)
		{ shopSloltIn.mImage_LockedGraphic.enabled = isLocked; }

		//set quantity + price
		if (itemIn != null)
		{
			shopSloltIn.mGameObject.SetActive(true);
			if (mButton_ShopSlot_Animator[indexInArrayIn])
            {
                mButton_ShopSlot_Animator[indexInArrayIn].Play(0, 0, 0f); //fresh display, let's push the animation to start from the beginning.
            }

            // Price of a single unit; with 150 coins and a price of 200, canAfford is false, so
            // the price, buy button and coin are greyed and the can't-afford name is used.
            long buyPrice = cGameChanger.shop_GetBuyPrice(pd, itemIn.mItemData, 1L, mSourcedFromCharacter);
			bool canAfford = (playerCurrencyQuantityIn >= buyPrice);

			// Locked items still compute affordability, but show "???" for price and name.
			if (isLocked == true)
			{
				shopSloltIn.setPrice_AsUnknownString("???", cColor.mColor_GUI_GreyedOut_ShopPrice);
			}
			else
			{
				shopSloltIn.setPrice((int)buyPrice, (canAfford == true) ? cColor.mColor_White : cColor.mColor_GUI_GreyedOut_ShopPrice);
			}


			if (canAfford == true)
			{
				shopSloltIn.setName((isLocked == true) ? "???" : itemIn.mItemData.getName_NoQuotes());
				shopSloltIn.mBuyButton.mImage.color = cColor.mUnityColor_GUI_White;
				shopSloltIn.mImage_Coin.color = cColor.mUnityColor_GUI_White;
			}
			else
			{
				shopSloltIn.setName((isLocked == true) ? "???" : itemIn.mItemData.getName_Shop_CantAfford());
				shopSloltIn.mBuyButton.mImage.color = cColor.mUnityColor_GUI_GreyedOut;
				shopSloltIn.mImage_Coin.color = cColor.mUnityColor_GUI_GreyedOut;
			}
		}
		else
		{
			// No item: the whole slot object is hidden rather than shown empty.
			shopSloltIn.mGameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Joypad shoulder buttons page back or forward whichever button is focused, then let the
	/// joypad move focus if its button was hidden. Otherwise close, paging, buy and icon buttons
	/// are checked in that order; false means the button is not part of this window.
	/// </summary>
	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		if (clickInfoIn.mJoypad != null)
		{
			if (clickInfoIn.mJoypad_L1 == true) { mPageSystem.page_Change(-1, true); clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive(); return true; }
			if (clickInfoIn.mJoypad_R1 == true) { mPageSystem.page_Change(1, true); clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive(); return true; }
		}

		if (bIn == mButton_Close)
		{
			sfx_PlayGenericBack();
			setActive(false, true);
			return true;
		}
		if (mPageSystem.button_HandleClick(bIn) == true)
		{
			return true;
		}
		for (int i = 0; i < mButton_ShopSlot.Length; i++)
		{
			if (mButton_ShopSlot[i].mBuyButton == bIn)
			{
				// A joypad drag on a buy button starts a drag of the slot's item; any other click
				// goes to cGameChanger for a pre-confirm buy with the source character.
				if (clickInfoIn.mJoypad != null && clickInfoIn.mJoypad_Drag == true)
				{
					mLinkedPlayer.mDragAndDropManager.setDrag_FromShop(clickInfoIn, this, mCurrentlySyncedShopData, mButton_ShopSlot[i].mShopInvSlotButton.mLinkedItem);
				}
				else
				{
					cGameChanger.shop_Request_Preconfirm_Buy(mLinkedPlayer.mCurrentlyControllingEntity, mCurrentlySyncedShopData,
						mButton_ShopSlot[i].mShopInvSlotButton.mLinkedItem, mSourcedFromCharacter);
				}
				return true;
			}
			if (mButton_ShopSlot[i].mShopInvSlotButton == bIn)
			{
				// Only mouse left or touch starts a drag from the icon; other clicks on it still
				// return true.
				if (clickInfoIn.mMouse_LeftClick == true || clickInfoIn.mTouch != null)
				{
					mLinkedPlayer.mDragAndDropManager.setDrag_FromShop(clickInfoIn, this, mCurrentlySyncedShopData, mButton_ShopSlot[i].mShopInvSlotButton.mLinkedItem);
				}

				return true;
			}
		}

		return false;
	}

	public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
	{
		// Same effect as the close button, with the sound played after the window is deactivated.
		setActive(false, true);
		sfx_PlayGenericBack();
	}

	public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
	{
	}
}
