/*
 * Shows a hotbar of item and ability slots for one of two local players, and lets the player drag
 * a slot or use it. fullyInit builds one shared slot-button array and passes a running start index
 * through the normal container and then, when both exist, the two joypad containers, so each
 * container claims its own range of that array. initLayout then gives each joypad slot a d-pad or
 * face-button icon. sync copies each cHotbar slot into the button with the same index through
 * syncSub. updateManual2 runs each frame and shows the L1 or R1 container while its bind button is
 * held, and click handling either starts a drag or requests that the slot be used.
 */
using UnityEngine;
public class cWindow_Hotbar : cWindow
{
	/// <summary>
	/// Caches the scale for later use and registers this window in the static slot for player 1 or
	/// player 2, depending on the inspector flag.
	/// </summary>
	private void Awake()
	{
		mOriginalLocalScale = base.transform.localScale;
		if (mIsForPlayer2)
		{
			cWindow_Hotbar.mSpecificClassInstance_Player2 = this;
		}
		else
		{
			cWindow_Hotbar.mSpecificClassInstance = this;
		}
		// Passive and persistent, so it stays open alongside other windows.
		mWindowType = cWindow.WINDOWTYPE_PASSIVE;
	}

	public override void fullyInit()
	{
		// Guard so that the repeated calls from sync and syncFor2PlayerModeChange do nothing after
		// the first one.
		if (mHasFullyInit)
		{
			return;
		}
		mHasFullyInit = true;
		// Anchors the window to the top centre of the screen.
		mPositionAnchorX = 0.5f;
		mPositionAnchorY = 1f;
		windowPosition_Set();
		// One array holds the buttons of every container. Containers reach their own slots through
		// offsets into it.
		mButton_Slot = new cGUIButton_InvSlot[cGameSettings.GUI_HOTBAR_TOTALSLOTS_TOTAL];
		// The index is passed by ref through the three init calls in this order, so the order of
		// the calls decides which array positions each container owns.
		int buttonStartIndex = 0;
		mHotbarContainer_Normal.init(this, false, ref buttonStartIndex, 10, null);
		if (mHotbarContainer_L1 != null && mHotbarContainer_R1 != null)
		{
			// Each joypad container is given the other one as its partner. initLayout labels eight
			// slots from each of their start indices, which matches the 8 passed here.
			mHotbarContainer_L1.init(this, true, ref buttonStartIndex, 8, mHotbarContainer_R1);
			mHotbarContainer_R1.init(this, true, ref buttonStartIndex, 8, mHotbarContainer_L1);
		}
		// Hides all joypad visuals first, then switches joypad mode back on if the game runs on a
		// console or a joypad is already in use.
		joypad_SetVisible_Overall(false);
		joypad_SetVisible(false, false);
		if (cUtil.isConsole() || this.mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.mIsUsingJoypad)
		{
			joypad_NotifyHasStartedUsing(true);
		}
		buttons_RecalcAllPixelSizes();
		initLayout();
	}

	/// <summary>
	/// Labels slots +0 to +7 of each joypad container with d-pad up, right, down and left, then
	/// triangle, circle, cross and square, in that order. Each container header gets the L2 or R2
	/// icon. Every step is skipped when its container is absent.
	/// </summary>
	public void initLayout()
	{
		bool isPS = cUtil.isConsole();
		if (this.mHotbarContainer_L1 != null)
		{
			if (this.mHotbarContainer_L1.mButtonIcon != null)
			{
				this.mHotbarContainer_L1.mButtonIcon.sprite = cPlatform.mSprite_Button_L2;
			}
			initLayout_SetHotbarConsoleButtonSprite(this.mButton_Slot[this.mHotbarContainer_L1.mButtonSlotStartIndex + 0], cPlatform.mSprite_Button_DPad_U);
			initLayout_SetHotbarConsoleButtonSprite(this.mButton_Slot[this.mHotbarContainer_L1.mButtonSlotStartIndex + 1], cPlatform.mSprite_Button_DPad_R);
			initLayout_SetHotbarConsoleButtonSprite(this.mButton_Slot[this.mHotbarContainer_L1.mButtonSlotStartIndex + 2], cPlatform.mSprite_Button_DPad_D);
			initLayout_SetHotbarConsoleButtonSprite(this.mButton_Slot[this.mHotbarContainer_L1.mButtonSlotStartIndex + 3], cPlatform.mSprite_Button_DPad_L);
			initLayout_SetHotbarConsoleButtonSprite(this.mButton_Slot[this.mHotbarContainer_L1.mButtonSlotStartIndex + 4], cPlatform.mSprite_Button_Triangle);
			initLayout_SetHotbarConsoleButtonSprite(this.mButton_Slot[this.mHotbarContainer_L1.mButtonSlotStartIndex + 5], cPlatform.mSprite_Button_Circle);
			initLayout_SetHotbarConsoleButtonSprite(this.mButton_Slot[this.mHotbarContainer_L1.mButtonSlotStartIndex + 6], cPlatform.mSprite_Button_Cross);
			initLayout_SetHotbarConsoleButtonSprite(this.mButton_Slot[this.mHotbarContainer_L1.mButtonSlotStartIndex + 7], cPlatform.mSprite_Button_Square);
		}
		if (this.mHotbarContainer_R1 != null)
		{
			if (this.mHotbarContainer_R1.mButtonIcon != null)
			{
				this.mHotbarContainer_R1.mButtonIcon.sprite = cPlatform.mSprite_Button_R2;
			}
			initLayout_SetHotbarConsoleButtonSprite(this.mButton_Slot[this.mHotbarContainer_R1.mButtonSlotStartIndex + 0], cPlatform.mSprite_Button_DPad_U);
			initLayout_SetHotbarConsoleButtonSprite(this.mButton_Slot[this.mHotbarContainer_R1.mButtonSlotStartIndex + 1], cPlatform.mSprite_Button_DPad_R);
			initLayout_SetHotbarConsoleButtonSprite(this.mButton_Slot[this.mHotbarContainer_R1.mButtonSlotStartIndex + 2], cPlatform.mSprite_Button_DPad_D);
			initLayout_SetHotbarConsoleButtonSprite(this.mButton_Slot[this.mHotbarContainer_R1.mButtonSlotStartIndex + 3], cPlatform.mSprite_Button_DPad_L);
			initLayout_SetHotbarConsoleButtonSprite(this.mButton_Slot[this.mHotbarContainer_R1.mButtonSlotStartIndex + 4], cPlatform.mSprite_Button_Triangle);
			initLayout_SetHotbarConsoleButtonSprite(this.mButton_Slot[this.mHotbarContainer_R1.mButtonSlotStartIndex + 5], cPlatform.mSprite_Button_Circle);
			initLayout_SetHotbarConsoleButtonSprite(this.mButton_Slot[this.mHotbarContainer_R1.mButtonSlotStartIndex + 6], cPlatform.mSprite_Button_Cross);
			initLayout_SetHotbarConsoleButtonSprite(this.mButton_Slot[this.mHotbarContainer_R1.mButtonSlotStartIndex + 7], cPlatform.mSprite_Button_Square);
		}
		// On these two consoles, joypad mode is forced on after the labels are set.
		if (cUtil.isPS4() || cUtil.isXboxOne())
		{
			joypad_NotifyHasStartedUsing(true);
		}
	}

	/// <summary>
	/// Sets the icon but leaves it hidden. Buttons with no console icon image are skipped.
	/// </summary>
	private void initLayout_SetHotbarConsoleButtonSprite(cGUIButton_InvSlot buttonIn, Sprite spriteIn)
	{
		if (buttonIn == null || buttonIn.mImage_ConsoleIcon == null)
		{
			return;
		}
		buttonIn.mImage_ConsoleIcon.sprite = spriteIn;
		buttonIn.mImage_ConsoleIcon.gameObject.SetActive(false);
	}

	/// <summary>
	/// Clears a static slot only if it still points to this window, so a newer instance that
	/// registered later stays in place.
	/// </summary>
	private void OnDestroy()
	{
		if (cWindow_Hotbar.mSpecificClassInstance == this)
		{
			cWindow_Hotbar.mSpecificClassInstance = null;
		}
		if (cWindow_Hotbar.mSpecificClassInstance_Player2 == this)
		{
			cWindow_Hotbar.mSpecificClassInstance_Player2 = null;
		}
	}

	/// <summary>
	/// Only stores the reference. Nothing is shown until sync is called.
	/// </summary>
	public void setHotbar(cHotbar hotbarIn)
	{
		mCurrentlySyncedHotbar = hotbarIn;
	}

	public override void setActive(bool valIn, bool notifyJoypad = true)
	{
		// A repeat of the current state is ignored once a state has been set. Before the first
		// set, a deactivate request is also ignored, so the first call that goes through is always
		// an activation.
		if (valIn == mIsActive && mIsActive_HASBEENSETYET)
		{
			return;
		}
		if (!mIsActive_HASBEENSETYET && !valIn)
		{
			return;
		}
		cGUIManager.window_SetActive(this, valIn, true, notifyJoypad);
	}

	public void joypad_SetVisible_Overall(bool valIn)
	{
		if (this.mTransform_Joypad_Overall)
		{
			this.mTransform_Joypad_Overall.gameObject.SetActive(valIn);
		}
	}

	/// <summary>
	/// When both buttons are held, L1 wins and R1 is cleared. While either is held, the joypad
	/// overlay is shown and the normal container hidden. When neither is held, the overlay is left
	/// as it is.
	/// </summary>
	public void joypad_SetVisible(bool L1, bool R1)
	{
		if (L1)
		{
			R1 = false;
		}
		if (L1 || R1)
		{
			this.mTransform_Joypad_Overall.gameObject.SetActive(true);
		}
		if (this.mHotbarContainer_L1 != null)
		{
			this.mHotbarContainer_L1.setAllVisible(true, false);
			this.mHotbarContainer_L1.setActive(L1);
		}
		if (this.mHotbarContainer_R1 != null)
		{
			this.mHotbarContainer_R1.setAllVisible(true, false);
			this.mHotbarContainer_R1.setActive(R1);
		}
		if ((L1 || R1) && this.mHotbarContainer_Normal != null)
		{
			this.mHotbarContainer_Normal.setAllVisible(false, true);
		}
	}

	/// <summary>
	/// Switches between two displays: true hides the normal container and shows the joypad overlay,
	/// false does the opposite. The activeInHierarchy checks skip SetActive calls that would change
	/// nothing.
	/// </summary>
	public override void joypad_NotifyHasStartedUsing(bool valIn)
	{
		if (valIn)
		{
			if (this.mHotbarContainer_Normal != null)
			{
				this.mHotbarContainer_Normal.setAllVisible(false, true);
			}
			if (this.mTransform_Joypad_Overall != null && !this.mTransform_Joypad_Overall.gameObject.activeInHierarchy)
			{
				this.mTransform_Joypad_Overall.gameObject.SetActive(true);
			}
		}
		else
		{
			if (this.mHotbarContainer_Normal != null)
			{
				this.mHotbarContainer_Normal.setAllVisible(true, true);
			}
			if (this.mTransform_Joypad_Overall != null && this.mTransform_Joypad_Overall.gameObject.activeInHierarchy)
			{
				this.mTransform_Joypad_Overall.gameObject.SetActive(false);
			}
		}
	}

	public override void onActivated()
	{
	}

	public override void onDeactivated()
	{
	}

	public void syncFor2PlayerModeChange(bool isMainPlayer)
	{
		this.fullyInit();
		if (cPlayer.m2PlayerModeActive)
		{
			// The multiplier equals GUI_SUBSCALE divided by GUI_SUBSCALE_ORIGINAL.
			float originalToDesignedMult = 1f / (cGameSettings.GUI_SUBSCALE_ORIGINAL / cGameSettings.GUI_SUBSCALE);
			// Worked example with a multiplier of 1: at 1920x1080 the value is 1920 / (1080 ×
			// 1.7778) = 1.0, giving a scale of 0.66. At 3440x1440 it is about 1.34, giving a scale
			// of about 0.89. Results are capped at 1.51515162.
			float wideScreenMult = Mathf.Min(cUtil.screen_GetW() / (cUtil.screen_GetH() * 1.77777779f * originalToDesignedMult), 1.51515162f);
			// The main player's hotbar centres on the left quarter of the screen (0.25) and the
			// other player's on the right quarter (0.75).
			mPositionAnchorX = 0.25f + ((!isMainPlayer) ? 0.5f : 0f);
			base.transform.localScale = new Vector2(wideScreenMult * 0.66f, wideScreenMult * 0.66f);
		}
		else
		{
			mPositionAnchorX = 0.5f;
			base.transform.localScale = Vector2.one;
		}
		// Reapplies the position in both branches so the new anchor takes effect.
		windowPosition_Set();
	}

	public void sync()
	{
		// Does nothing until setHotbar has supplied a hotbar.
		if (mCurrentlySyncedHotbar == null)
		{
			return;
		}
		if (this.mLinkedPlayer != null && this.mLinkedPlayer.mPlayerWindow != null && this.mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
		{
			// Forces the smart boxes to resync, since hotbar contents affect them.
			this.mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
		}
		this.fullyInit();
		cPlayerData pLocalPlayerData = this.mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData;
		cInventory pLocalInv = this.mLinkedPlayer.mCurrentlyControllingEntity.mInventory;
		for (int i = 0; i < this.mButton_Slot.Length; i++)
		{
			// Buttons beyond the hotbar's slot count are left untouched.
			if (i < mCurrentlySyncedHotbar.mHotbarSlot.Length)
			{
				syncSub(this.mButton_Slot[i], this.mCurrentlySyncedHotbar.mHotbarSlot[i], pLocalPlayerData, pLocalInv);
			}
		}
	}

	/// <summary>
	/// Fills the button from the first source that is set: the linked item, then loose item data,
	/// then an ability. If none is set, the button is cleared. When a linked item has no item data,
	/// the button keeps whatever it showed before.
	/// </summary>
	public void syncSub(cGUIButton_InvSlot invSlotIn, cHotbarSlot hotbarSlotIn, cPlayerData playerData, cInventory invIn)
	{
		if (invSlotIn == null || hotbarSlotIn == null || playerData == null || invIn == null)
		{
			return;
		}
		if (hotbarSlotIn.mLinkedItem != null)
		{
			if (hotbarSlotIn.mLinkedItem.mItemData != null)
			{
				// Unique or buffed items are shown with quantity 0 and a false final flag.
				// Stackable items show the player's inventory count.
				if (hotbarSlotIn.mLinkedItem.mItemData.shouldBeStoredInHotbarAsUniqueItem() || hotbarSlotIn.mLinkedItem.mUnique_Buffs != null)
				{
					invSlotIn.setFromItemData_Hotbar(hotbarSlotIn.mLinkedItem.mItemData, playerData, 0L, playerData.equip_GetIsEquipped(hotbarSlotIn.mLinkedItem.mItemData), false);
				}
				else
				{
					invSlotIn.setFromItemData_Hotbar(hotbarSlotIn.mLinkedItem.mItemData, playerData, invIn.getQuantity(hotbarSlotIn.mLinkedItem.mItemData), playerData.equip_GetIsEquipped(hotbarSlotIn.mLinkedItem.mItemData), true);
				}
			}
		}
		else if (hotbarSlotIn.mLinkedItemData != null)
		{
			invSlotIn.setFromItemData_Hotbar(hotbarSlotIn.mLinkedItemData, playerData, invIn.getQuantity(hotbarSlotIn.mLinkedItemData), playerData.equip_GetIsEquipped(hotbarSlotIn.mLinkedItemData), true);
		}
		else if (hotbarSlotIn.mAbilityData != null)
		{
			invSlotIn.setFromAbilityData_Hotbar(hotbarSlotIn.mAbilityData, playerData);
		}
		else
		{
			invSlotIn.setFromItemData_Hotbar(null, playerData, 0L, false, true);
		}
	}

	public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
		// Clicks from the joypad shoulder buttons are not handled here.
		if (clickInfoIn.mJoypad_L1 || clickInfoIn.mJoypad_R1)
		{
			return false;
		}
		if (clickInfoIn.mSourcePlayer != null && !clickInfoIn.mSourcePlayer.mInputManager_Mem.canDoPassiveInteraceGameButtonClick())
		{
			return false;
		}
		for (int i = 0; i < this.mButton_Slot.Length; i++)
		{
			if (this.mButton_Slot[i] == bIn)
			{
				// A left click or a touch starts a drag from this slot. A right click asks for
				// slot i to be processed. Any other click on a matching button ends the loop and
				// returns false.
				if (clickInfoIn.mMouse_LeftClick || clickInfoIn.mTouch != null)
				{
					this.mLinkedPlayer.mDragAndDropManager.setDrag_FromHotbar(clickInfoIn, this, this.mButton_Slot[i]);
					return true;
				}
				if (clickInfoIn.mMouse_RightClick)
				{
					cGameChanger.hotbar_RequestProcess(this.mLinkedPlayer.mCurrentlyControllingEntity, i);
					return true;
				}
				break;
			}
		}
		return false;
	}

	public override void updateManual2()
	{
		if (this.mLinkedPlayer != null && this.mLinkedPlayer.mInputManager_Mem != null)
		{
			// The held state of the L2 and R2 bind buttons is passed into the L1 and R1
			// parameters, every frame.
			this.joypad_SetVisible(this.mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.mHotbar_IsHoldingBindButton_L2, this.mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.mHotbar_IsHoldingBindButton_R2);
		}
		if (this.mHotbarContainer_L1 != null)
		{
			// Advances the scale animation of each joypad container by the frame time.
			this.mHotbarContainer_L1.updateScale(Time.deltaTime);
		}
		if (this.mHotbarContainer_R1 != null)
		{
			this.mHotbarContainer_R1.updateScale(Time.deltaTime);
		}
	}

	/// <summary>
	/// Static access to each player's hotbar, set in Awake and cleared in OnDestroy.
	/// </summary>
	public static cWindow_Hotbar mSpecificClassInstance;

	public static cWindow_Hotbar mSpecificClassInstance_Player2;

	public cGUIModule_HotbarSubContainer mHotbarContainer_Normal;

	public Transform mTransform_Joypad_Overall;

	public cGUIModule_HotbarSubContainer mHotbarContainer_L1;

	public cGUIModule_HotbarSubContainer mHotbarContainer_R1;

	public bool mIsForPlayer2;

	/// <summary>
	/// Indexed the same way as the hotbar's slots: sync pairs button i with slot i, and a right
	/// click on button i requests slot i.
	/// </summary>
	public cGUIButton_InvSlot[] mButton_Slot;

	public cHotbar mCurrentlySyncedHotbar;
}
