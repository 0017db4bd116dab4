/*
 * Runs the enchanting screen: one equipment item to enchant plus a grid of power gem slots, each
 * slot a cWindow_Enchanting_Sub that pairs a button with its item. Items arrive through
 * addGeneralItemToWindow or the gem helpers and leave through notifyAboutToBeRemoved or Cancel.
 * Confirm passes the whole window to cGameChanger.enchant_RequestConfirm. After each change, sync
 * packs the gems to the front and enables as many slots as the target has free buff slots. It also
 * marks gems that are incompatible with the target, writes the used/free count and refreshes the
 * player's inventory; sync and the gem helpers call fullyInit first.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class cWindow_Enchanting : cWindow
{
	private void Awake()
	{
		this.mOriginalLocalScale = base.transform.localScale;
		this.mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
	}

	private void Start()
	{
		base.gameObject.SetActive(false);
	}

	public override void fullyInit()
	{
		if (this.mHasFullyInit)
		{
			return;
		}
		this.mHasFullyInit = true;
		this.mPositionAnchorX = 0f;
		this.mPositionAnchorY = 0.5f;
		this.windowPosition_Set();
		this.backdrop_Create(this.mTransform_Backdrop, null);
		this.mButton_Close = this.button_CreateFromUIImageTransform(base.transform.Find("buttonClose"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);
		this.mButton_Cancel = this.button_CreateFromUIImageTransform(base.transform.Find("buttonCancel"), null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_BACK);
		this.mButton_Confirm = this.button_CreateFromUIImageTransform(base.transform.Find("buttonConfirm"), null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_CONFIRM);
		this.mButton_ItemToEnchant = this.button_CreateFromUIImageTransform_AsInvSlot(this.mButtonTransform_ItemToEnchant_InitOnly, null, cWindow.AUDIOTYPE_NORMALCLICK);
		// Slots are built only when gem slot transforms are assigned. The canvas group array is
		// read at the same indices, so it must be at least as long.
		if (this.mButtonTransformArray_GemSlots_InitOnly != null && this.mButtonTransformArray_GemSlots_InitOnly.Length != 0)
		{
			this.mGemSlots = new cWindow_Enchanting_Sub[this.mButtonTransformArray_GemSlots_InitOnly.Length];
			for (int i = 0; i < this.mGemSlots.Length; i++)
			{
				this.mGemSlots[i] = new cWindow_Enchanting_Sub();
				this.mGemSlots[i].mButtonInvSlot = this.button_CreateFromUIImageTransform_AsInvSlot(this.mButtonTransformArray_GemSlots_InitOnly[i], null, cWindow.AUDIOTYPE_NORMALCLICK);
				this.mGemSlots[i].mCanvasGroup = this.mButtonCanvasGroupArray_GemSlots_InitOnly[i];
			}
		}
		this.setTitle("Enchanting");
		this.buttons_RecalcAllPixelSizes();
		this.joypad_SetupMapping();
	}

	public void setTitle(string s)
	{
		if (this.mText_Title)
		{
			this.mText_Title.text = s;
		}
	}

	public cWindow_Enchanting_Sub getEnchantingSubItem_FromGUIButton(cGUIButton b)
	{
		if (this.mGemSlots == null)
		{
			return null;
		}
		for (int i = 0; i < this.mGemSlots.Length; i++)
		{
			if (b == this.mGemSlots[i].mButtonInvSlot)
			{
				return this.mGemSlots[i];
			}
		}
		return null;
	}

	public bool isItemBeingUsedInAnySlot(cItem itemIn)
	{
		// Returns false before fullyInit, so nothing counts as in use while the window has no
		// slots.
		if (itemIn == null || !this.mHasFullyInit)
		{
			return false;
		}
		if (itemIn == this.mItemToEnchant)
		{
			return true;
		}
		if (this.mGemSlots == null)
		{
			return false;
		}
		for (int i = 0; i < this.mGemSlots.Length; i++)
		{
			if (itemIn == this.mGemSlots[i].mLinkedItem)
			{
				return true;
			}
		}
		return false;
	}

	public cWindow_Enchanting_Sub getEnchantingSubItem_FromItem(cItem itemIn)
	{
		if (this.mGemSlots == null || itemIn == null)
		{
			return null;
		}
		for (int i = 0; i < this.mGemSlots.Length; i++)
		{
			if (itemIn == this.mGemSlots[i].mLinkedItem)
			{
				return this.mGemSlots[i];
			}
		}
		return null;
	}

	public cWindow_Enchanting_Sub findFirstEmpty()
	{
		if (this.mGemSlots == null)
		{
			return null;
		}
		for (int i = 0; i < this.mGemSlots.Length; i++)
		{
			if (this.mGemSlots[i].mLinkedItem == null)
			{
				return this.mGemSlots[i];
			}
		}
		return null;
	}

	public void addGeneralItemToWindow(cItem itemIn, cGUIButton_InvSlot targetButton_CanBeNull, bool syncNow = true)
	{
		if (itemIn == null)
		{
			return;
		}
		// Power gems go to the gem grid, equipment becomes the target, and anything else only
		// shows an error message.
		if (itemIn.mItemData.mBaseType == DBItem.BASETYPE_POWERGEM)
		{
			// With no target button, or a target button that is not a gem slot, the gem goes to
			// the first empty slot.
			if (targetButton_CanBeNull == null)
			{
				this.addGemToGemSlots(itemIn, syncNow);
				return;
			}
			cWindow_Enchanting_Sub targetSlot = this.getEnchantingSubItem_FromGUIButton(targetButton_CanBeNull);
			if (targetSlot != null)
			{
				// Dropping onto an empty slot moves the gem there and clears any slot it held
				// before.
				if (targetSlot.mLinkedItem == null)
				{
					this.addGemToGemSlots(itemIn, targetSlot, syncNow);
					return;
				}
				// On an occupied slot, a gem that already sits in another slot swaps with the
				// occupant, and dropping it onto its own slot does nothing. For example, gem A in
				// slot 0 dropped on slot 2 holding B leaves B in slot 0 and A in slot 2.
				cWindow_Enchanting_Sub currentSlot = this.getEnchantingSubItem_FromItem(itemIn);
				if (currentSlot != null)
				{
					if (targetSlot == currentSlot)
					{
						return;
					}
					cItem previousItem = targetSlot.mLinkedItem;
					targetSlot.setItem(itemIn);
					currentSlot.setItem(previousItem);
					if (syncNow)
					{
						this.sync();
					}
					return;
				}
				else
				{
					// A gem not yet in the window replaces the occupant, which simply leaves the
					// grid.
					targetSlot.setItem(itemIn);
					if (syncNow)
					{
						this.sync();
						return;
					}
				}
			}
			else
			{
				this.addGemToGemSlots(itemIn, syncNow);
			}
			return;
		}
		if (itemIn.mItemData.isEquipment())
		{
			// Equipment with no free buff slots is rejected and also clears the current target, so
			// the next sync takes the no-target branch.
			if (itemIn.calcFreeBuffSlotsLeft() <= 0)
			{
				this.mItemToEnchant = null;
				cWindow_Message_Entry messageEntry = cWindow_Message.mSpecificClassInstance.reqNew_OK_NotYet(this.mLinkedPlayer, cLanguage.ERROR, "Cannot enchant this item, as it has no enchantment slots available!", null);
				messageEntry.addItem(itemIn, 0L);
				messageEntry.requestShowNow();
			}
			else
			{
				this.mItemToEnchant = itemIn;
			}
		}
		else
		{
			cWindow_Message_Entry messageEntry2 = cWindow_Message.mSpecificClassInstance.reqNew_OK_NotYet(this.mLinkedPlayer, cLanguage.ERROR, "Cannot use this item during enchantment, please use Power Gems or Equipment items!", null);
			messageEntry2.addItem(itemIn, 0L);
			messageEntry2.requestShowNow();
		}
		if (syncNow)
		{
			this.sync();
		}
	}

	public void addGemToGemSlots(cItem itemIn, bool syncNow = true)
	{
		this.fullyInit();
		// Loops until no slot holds the item and clears every copy, so a gem already in the grid
		// moves instead of appearing twice. A null item skips the loop.
		while (itemIn != null)
		{
			cWindow_Enchanting_Sub existingSlot = this.getEnchantingSubItem_FromItem(itemIn);
			if (existingSlot == null)
			{
				break;
			}
			existingSlot.setItem(null);
		}
		// A gem that was already in the grid always finds a slot, because removing it freed one. A
		// new gem is not placed when every slot is full.
		cWindow_Enchanting_Sub emptySlot = this.findFirstEmpty();
		if (emptySlot != null)
		{
			emptySlot.setItem(itemIn);
		}
		if (syncNow)
		{
			this.sync();
		}
	}

	public void addGemToGemSlots(cItem itemIn, cWindow_Enchanting_Sub target, bool syncNow = true)
	{
		this.fullyInit();
		while (itemIn != null)
		{
			cWindow_Enchanting_Sub existingSlot = this.getEnchantingSubItem_FromItem(itemIn);
			if (existingSlot == null)
			{
				break;
			}
			existingSlot.setItem(null);
		}
		// Here the caller picks the slot; a null target only removes the gem from the grid.
		cWindow_Enchanting_Sub targetSlot = target;
		if (targetSlot != null)
		{
			targetSlot.setItem(itemIn);
		}
		if (syncNow)
		{
			this.sync();
		}
	}

	public void notifyAboutToBeRemoved(cItem itemIn, bool syncNow = true)
	{
		bool changed = false;
		// The target is checked first and gem slots only otherwise. A null item with no target
		// matches the empty target, so it still counts as a change and syncs.
		if (itemIn == this.mItemToEnchant)
		{
			this.mItemToEnchant = null;
			changed = true;
		}
		else
		{
			while (itemIn != null)
			{
				cWindow_Enchanting_Sub slot = this.getEnchantingSubItem_FromItem(itemIn);
				if (slot == null)
				{
					break;
				}
				slot.setItem(null);
				changed = true;
			}
		}
		if (changed && syncNow)
		{
			this.sync();
		}
	}

	public int getTotalPowerGems()
	{
		int total = 0;
		// Reads mGemSlots without a null check, so fullyInit must already have built the slots.
		for (int i = 0; i < this.mGemSlots.Length; i++)
		{
			if (this.mGemSlots[i].mLinkedItem != null)
			{
				total++;
			}
		}
		return total;
	}

	private cGUIButton_InvSlot getGemButtonFromXY(int xIn, int yIn)
	{
		// Row-major index: with the default 3x2 grid, (2, 1) gives 1 * 3 + 2 = 5, the last slot.
		// Indices outside the array return null.
		int index = yIn * this.mGridSizeX + xIn;
		if (index >= 0 && index < this.mGemSlots.Length)
		{
			return this.mGemSlots[index].mButtonInvSlot;
		}
		return null;
	}

	public override void onActivated()
	{
		// Clearing this flag means that if no item is being enchanted, the first sync after
		// activation empties every gem slot.
		this.mHasBeenSyncedSinceActive = false;
		this.sync();
		this.windowPosition_SetAutoMove_FromOffscreenToOnScreen();
	}

	public override void onDeactivated()
	{
		if (this.mLinkedPlayer != null && this.mLinkedPlayer.mPlayerWindow != null)
		{
			this.mLinkedPlayer.mPlayerWindow.closeNotify(this);
		}
	}

	public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
	{
		return this.mButton_ItemToEnchant;
	}

	private void joypad_SetupMapping()
	{
		this.joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);
		// Down from the target item goes to the middle of the top row: with mGridSizeX 3 that is
		// slot 3 / 2 = 1. This mapping reads mGemSlots directly, so the grid must already exist.
		this.mButton_ItemToEnchant.joypad_CreateExtension(0.8f, 0.6f).setD(this.mGemSlots[this.mGridSizeX / 2].mButtonInvSlot).setU(this.mButton_Close).setL(this.mGemSlots[0].mButtonInvSlot).setR(this.mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
		this.mButton_Close.joypad_CreateExtension(0.8f, 0.6f).setD(this.mButton_ItemToEnchant).setU(this.mButton_Cancel).setR(this.mButton_Confirm);
		this.mButton_Cancel.joypad_CreateExtension(0.8f, 0.6f).setD(this.mButton_Close).setU(this.getGemButtonFromXY(0, this.mGridSizeY - 1)).setL(this.mButton_Confirm).setR(this.mButton_Confirm);
		this.mButton_Confirm.joypad_CreateExtension(0.8f, 0.6f).setD(this.mButton_Close).setU(this.getGemButtonFromXY(this.mGridSizeX - 1, this.mGridSizeY - 1)).setL(this.mButton_Cancel).setR(this.mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
		cJoypadExtension_Button extension = null;
		// Each cell links to its neighbours. The top row goes up to the target item, and the
		// bottom row goes down to Cancel for columns left of the middle and to Confirm for the
		// rest. Column 0 wraps left to the last column of its row, and the last column goes right
		// to the player window's neighbours. With 3 columns, 3 / 2 = 1, so only column 0 leads to
		// Cancel.
		for (int i = 0; i < this.mGridSizeX; i++)
		{
			for (int j = 0; j < this.mGridSizeY; j++)
			{
				// Every cell's button is used, so mGemSlots needs at least mGridSizeX * mGridSizeY
				// entries.
				extension = this.getGemButtonFromXY(i, j).joypad_CreateExtension(0.8f, 0.6f);
				if (j == 0)
				{
					extension.setU(this.mButton_ItemToEnchant);
				}
				else
				{
					extension.setU(this.getGemButtonFromXY(i, j - 1));
				}
				if (j + 1 >= this.mGridSizeY)
				{
					extension.setD((i < this.mGridSizeX / 2) ? this.mButton_Cancel : this.mButton_Confirm);
				}
				else
				{
					extension.setD(this.getGemButtonFromXY(i, j + 1));
				}
				if (i == 0)
				{
					extension.setL(this.getGemButtonFromXY(this.mGridSizeX - 1, j));
				}
				else
				{
					extension.setL(this.getGemButtonFromXY(i - 1, j));
				}
				if (i + 1 >= this.mGridSizeX)
				{
					extension.setR(this.mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
				}
				else
				{
					extension.setR(this.getGemButtonFromXY(i + 1, j));
				}
			}
		}
	}

	public void sync()
	{
		if (!this.mIsActive)
		{
			return;
		}
		if (this.mLinkedPlayer == null)
		{
			return;
		}
		if (this.mLinkedPlayer != null && this.mLinkedPlayer.mPlayerWindow != null && this.mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
		{
			this.mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
		}
		this.fullyInit();
		cPlayerData playerData = this.mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData;
		// Packs the filled slots to the front and keeps their order: slots holding [null, A, null,
		// B] become [A, B, null, null].
		cItem[] compactedGems = new cItem[this.mGemSlots.Length];
		int gemCount = 0;
		for (int i = 0; i < this.mGemSlots.Length; i++)
		{
			if (this.mGemSlots[i].mLinkedItem != null)
			{
				compactedGems[gemCount] = this.mGemSlots[i].mLinkedItem;
				gemCount++;
			}
		}
		for (int j = 0; j < this.mGemSlots.Length; j++)
		{
			if (j < gemCount)
			{
				this.mGemSlots[j].setItem(compactedGems[j]);
			}
			else
			{
				this.mGemSlots[j].setItem(null);
			}
		}
		if (this.mItemToEnchant != null)
		{
			this.mButton_ItemToEnchant.setFromItem_Enchanting(this.mItemToEnchant);
			int freeSlots = this.mItemToEnchant.calcFreeBuffSlotsLeft();
			int usedGems = 0;
			for (int k = 0; k < this.mGemSlots.Length; k++)
			{
				// Only the first freeSlots slots stay fully opaque; later slots are dimmed but
				// keep their gems. Each gem is also marked compatible or incompatible with the
				// target.
				this.mGemSlots[k].setEnabled(k < freeSlots, false);
				if (this.mGemSlots[k].mLinkedItem != null)
				{
					this.mGemSlots[k].setCompatible(DBRecipe.powerGem_IsCompatibleWithItem(this.mGemSlots[k].mLinkedItem.mItemData, this.mItemToEnchant));
					usedGems++;
				}
				else
				{
					this.mGemSlots[k].setCompatible(true);
				}
			}
			// The count turns red when gems exceed free slots: 3 gems on an item with 2 free slots
			// shows 3/2 in red, while 2 gems show 2/2 plainly.
			this.mText_GemsLabel.text = "Enchantment Gems: " + ((usedGems <= freeSlots) ? (usedGems.ToString() + "/" + freeSlots.ToString()) : cTextCol.red(usedGems.ToString() + "/" + freeSlots.ToString()));
		}
		else
		{
			this.mButton_ItemToEnchant.setFromItem_Enchanting(null);
			int usedGems = 0;
			for (int l = 0; l < this.mGemSlots.Length; l++)
			{
				// Without a target, slots keep their gems only after a sync since activation; the
				// first sync empties them and resets their compatibility marks. The free-slot
				// count is unknown here, so it shows a red question mark.
				if (this.mHasBeenSyncedSinceActive)
				{
					this.mGemSlots[l].setEnabled(true, false);
				}
				else
				{
					this.mGemSlots[l].setItem(null);
					this.mGemSlots[l].setEnabled(true, false);
					this.mGemSlots[l].setCompatible(true);
				}
				if (this.mGemSlots[l].mLinkedItem != null)
				{
					usedGems++;
				}
			}
			this.mText_GemsLabel.text = "Enchantment Gems: " + usedGems.ToString() + "/" + cTextCol.red("?");
		}
		// Set here so that later syncs in this activation keep the gems when there is no target.
		this.mHasBeenSyncedSinceActive = true;
		this.mLinkedPlayer.mPlayerWindow.mWindow_Inventory_Player.syncToInventory();
	}

	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		// Joypad shoulder presses are left unhandled and return false.
		if (clickInfoIn.mJoypad_L1 || clickInfoIn.mJoypad_R1)
		{
			return false;
		}
		if (bIn == this.mButton_Close)
		{
			this.setActive(false, true);
			this.sfx_PlayGenericBack();
			return true;
		}
		if (bIn == this.mButton_Cancel)
		{
			// Cancel empties only the gem slots; the target item stays.
			if (this.mGemSlots != null)
			{
				for (int i = 0; i < this.mGemSlots.Length; i++)
				{
					this.mGemSlots[i].setItem(null);
				}
			}
			this.sync();
			return true;
		}
		if (bIn == this.mButton_Confirm)
		{
			cGameChanger.enchant_RequestConfirm(this);
			return true;
		}
		// Clicks on filled slots start a drag out of the window. A mouse left-click or a touch
		// returns true at once. A joypad press starts the drag and then carries on through the gem
		// loop, which cannot match this button, so it returns false.
		if (this.mButton_ItemToEnchant == bIn && this.mButton_ItemToEnchant.mLinkedItem != null)
		{
			if (clickInfoIn.mMouse_LeftClick || clickInfoIn.mTouch != null)
			{
				this.mLinkedPlayer.mDragAndDropManager.setDrag_FromEnchanting(clickInfoIn, this.mButton_ItemToEnchant);
				return true;
			}
			if (clickInfoIn.mJoypad != null)
			{
				this.mLinkedPlayer.mDragAndDropManager.setDrag_FromEnchanting(clickInfoIn, this.mButton_ItemToEnchant);
			}
		}
		if (this.mGemSlots != null)
		{
			int i = 0;
			while (i < this.mGemSlots.Length)
			{
				if (this.mGemSlots[i].mButtonInvSlot == bIn && this.mGemSlots[i].mLinkedItem != null)
				{
					if (clickInfoIn.mMouse_LeftClick || clickInfoIn.mTouch != null)
					{
						this.mLinkedPlayer.mDragAndDropManager.setDrag_FromEnchanting(clickInfoIn, this.mGemSlots[i].mButtonInvSlot);
						return true;
					}
					// A click on a filled gem slot that comes from neither mouse, touch nor joypad
					// stops the search and returns false; clicks on empty slots also end in false.
					if (clickInfoIn.mJoypad == null)
					{
						break;
					}
					this.mLinkedPlayer.mDragAndDropManager.setDrag_FromEnchanting(clickInfoIn, this.mGemSlots[i].mButtonInvSlot);
					return true;
				}
				else
				{
					i++;
				}
			}
		}
		return false;
	}

	public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
	{
		this.setActive(false, true);
		this.sfx_PlayGenericBack();
	}

	public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
	{
	}

	/// <summary>
	/// Grid dimensions used for joypad navigation and XY lookups; they must fit the gem slot
	/// arrays.
	/// </summary>
	public int mGridSizeX = 3;

	public int mGridSizeY = 2;

	public Transform mTransform_Backdrop;

	public TextMeshProUGUI mText_Title;

	public TextMeshProUGUI mText_GemsLabel;

	public Transform mButtonTransform_ItemToEnchant_InitOnly;

	public Transform[] mButtonTransformArray_GemSlots_InitOnly;

	public CanvasGroup[] mButtonCanvasGroupArray_GemSlots_InitOnly;

	[NonSerialized]
	public cGUIButton mButton_Close;

	[NonSerialized]
	public cGUIButton mButton_Cancel;

	[NonSerialized]
	public cGUIButton mButton_Confirm;

	[NonSerialized]
	public cGUIButton_InvSlot mButton_ItemToEnchant;

	/// <summary>
	/// Filled by fullyInit when gem slot transforms are assigned; the lookup helpers return null or
	/// false while it is null.
	/// </summary>
	public cWindow_Enchanting_Sub[] mGemSlots;

	[NonSerialized]
	public cItem mItemToEnchant;

	/// <summary>
	/// False until the first sync after activation; decides whether a sync without a target keeps
	/// or clears the gems.
	/// </summary>
	[NonSerialized]
	public bool mHasBeenSyncedSinceActive;
}
