/*
 * Tracks one drag-and-drop gesture in a single player's GUI, from the press that starts it to the
 * release that ends it. Each setDrag_From* method clears the old drag, records where the drag came
 * from in the mSource_* fields, gives the floating image a sprite and turns it on. While the drag
 * is active, update runs every frame. It moves the image to follow the mouse, touch or joypad
 * cursor, and calls processDrop when that input is released. processDrop picks a handler by
 * mCurrentState; the handler looks up the window and button under the drop point and passes the
 * action to cGameChanger or the target window. A separate hover timer turns inventory pages while
 * the pointer rests on a page button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles at most one drag at a time. Every setDrag_From* method that gets past its first guard
/// calls reset, so starting a new drag throws away the previous source.
/// </summary>
public class cDragAndDropManager
{
    /// <summary>
    /// mCurrentState holds one of these values. processDrop has no branch for STATE_INACTIVE or
    /// STATE_DRAGGINGFROM_SLIDER, so in those states a release only turns the manager off.
    /// </summary>
    public const int STATE_INACTIVE = 0;
    public const int STATE_DRAGGINGFROM_INVENTORY = 1;
    public const int STATE_DRAGGINGFROM_HOTBAR = 2;
    public const int STATE_DRAGGINGFROM_EQUIPMENT = 3;
    public const int STATE_DRAGGINGFROM_SHOP = 4;
    public const int STATE_DRAGGINGFROM_SLIDER = 5;
    public const int STATE_DRAGGINGFROM_CRAFTING = 6;
    public const int STATE_DRAGGINGFROM_ABILITY = 7;
    public const int STATE_DRAGGINGFROM_ENCHANTING = 8;

    /// <summary>
    /// One instance that is reused: each drag fills it with copyClickInfo. Its mIsMouse, mTouch and
    /// mJoypad fields decide in update which input moves the drag and which release ends it.
    /// </summary>
    public cClickInfo mSourceClickInfo = new cClickInfo(null);
    public cPlayer mLinkedPlayer;

    /// <summary>
    /// Floating image that follows the pointer. ensureSpawn creates it the first time it is needed.
    /// </summary>
    public Image mGUIImageDragging;
    /// <summary>
    /// Screen-pixel point that the drop handlers, hover_Update and the slider read. update writes
    /// it every frame, and processDrop(cTouch, Vector2) also writes it.
    /// </summary>
    public Vector2 mCurrentDragPosition;
    /// <summary>
    /// update does nothing while this is false. setActive always writes it together with the
    /// image's enabled flag.
    /// </summary>
    public bool mIsActive;
    public int mCurrentState;
    /// <summary>
    /// Seconds since the drag began, added up in update. The hotbar handler compares it with 0.4 so
    /// that a short touch drag counts as a tap.
    /// </summary>
    public float mTimeSinceActivated;

    /// <summary>
    /// Source fields. Which of them are set depends on the kind of drag; for example, an inventory
    /// drag sets the inventory, item, button and window.
    /// </summary>
    private cInventory mSource_Inventory;
    private cItem mSource_Item;
    private cGUIButton_InvSlot mSource_ItemButton;
    private cShopData mSource_ShopData;
    private cGUIButton_Slider mSource_GUIButtonSlider;
    private cWindow mSource_Window;
    private cWindow_Hotbar mSource_HotbarWindow;
    private cGUIButton_InvSlot mSource_HotbarButton;
    private cAbilityData mSourceAbilityData;
    private Vector2 mHovering_LastKnownPosition;
    /// <summary>
    /// Button that was under the pointer last frame, and how long the pointer has stayed over it
    /// without a break. hover_Update uses both to fire hover_ProcessSuccess.
    /// </summary>
    private cGUIButton mHovering_OverButton;
    private float mHovering_TimeHoveringOverCurrent;

    public cDragAndDropManager(cPlayer playerIn)
    {
        mLinkedPlayer = playerIn;
        // Must run before setActive, because setActive writes mGUIImageDragging.enabled and would
        // throw if the image did not exist yet.
        ensureSpawn();
        setActive(false);
    }

    /// <summary>
    /// Spawns the image only when the field is null. Because Unity's == treats a destroyed object
    /// as null, a destroyed image is also spawned again.
    /// </summary>
    public void ensureSpawn()
    {
        if (mGUIImageDragging == null)
        {
            mGUIImageDragging = cSpawnManager.spawnGUIDragAndDrop().GetComponent<Image>();
            // With true, the image keeps its world transform while it moves under the drag
            // container. The scale reset on the next lines then makes it take the container's own
            // scale.
            mGUIImageDragging.transform.SetParent(cGUIManager.mGameObjectContainer_DragAndDrop, true);
            if (mGUIImageDragging.transform.parent)
            {
                mGUIImageDragging.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            // The image starts hidden; it becomes visible only when setActive(true) runs and a
            // sprite is set.
            mGUIImageDragging.enabled = false;
        }
    }

    /// <summary>
    /// Clears the state, the source fields, the hover tracking and the timer, and hides the drop
    /// window. It does not change mIsActive or the image's visibility.
    /// </summary>
    public void reset()
    {
        mCurrentState = STATE_INACTIVE;

        mSource_Inventory = null;
        mSource_Item = null;
        mSource_ItemButton = null;
        mSource_ShopData = null;
        mSource_Window = null;
        mSource_HotbarWindow = null;
        mSource_HotbarButton = null;

        mHovering_OverButton = null;
        mHovering_TimeHoveringOverCurrent = 0f;
        mTimeSinceActivated = 0f;
        mSourceAbilityData = null;

        // Every link in this chain can be null, so each one is checked before the drop window is
        // hidden.
        if (mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null)
        {
            if (mLinkedPlayer.mPlayerWindow.mWindow_Drop != null)
            {
                mLinkedPlayer.mPlayerWindow.mWindow_Drop.setActive(false);
            }
        }
    }

    /// <summary>
    /// Turns the drag visuals on or off. It does not change mCurrentState or the source fields.
    /// </summary>
    public void setActive(bool valIn)
    {
        mIsActive = valIn;
        mGUIImageDragging.enabled = valIn;

        if (valIn)
        {
            cAudioSFX.play(DBAudioSFX_SO.enumGUI.DragDrop_Activte);

            // Overrides the enabled flag set above, so a drag with no sprite stays invisible. A
            // slider drag is an example: its sprite is null, yet it still counts as active.
            mGUIImageDragging.enabled = mGUIImageDragging.sprite != null;
        }
        else
        {
            if (mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null)
            {
                if (mLinkedPlayer.mPlayerWindow.mWindow_Drop != null)
                {
                    mLinkedPlayer.mPlayerWindow.mWindow_Drop.setActive(false);
                }
            }
        }
    }

    public bool isDraggingFromInventory()
    {
        return mIsActive && mCurrentState == STATE_DRAGGINGFROM_INVENTORY;
    }

    /// <summary>
    /// Refuses a drag when the player is inactive, has no controlled entity, or that entity fails
    /// isOK(true), and also while dialogue is active or the screen is fading to black.
    /// setDrag_FromSlider does not call this check.
    /// </summary>
    public bool canDragAndDrop()
    {
        if (!mLinkedPlayer.mIsActive_)
        {
            return false;
        }

        if (mLinkedPlayer.mCurrentlyControllingEntity == null || !mLinkedPlayer.mCurrentlyControllingEntity.isOK(true))
        {
            return false;
        }

        if (cDialogueManager.isActive())
        {
            return false;
        }

        if (cFadeManager.isCurrentlyFadingToBlack())
        {
            return false;
        }

        return true;
    }

    public void setDrag_FromInventory(cClickInfo clickInfoIn, cInventory sourceInventoryIn, cItem itemIn, cGUIButton_InvSlot sourceButtonIn)
    {
        // A null item returns before reset, so any drag already running is left alone.
        if (itemIn == null)
        {
            return;
        }

        // reset runs before the permission check. A drag that is then refused still leaves the
        // manager in STATE_INACTIVE with no source fields set.
        reset();

        if (!canDragAndDrop())
        {
            return;
        }

        ensureSpawn();

        mSourceClickInfo.copyClickInfo(clickInfoIn);
        mCurrentState = STATE_DRAGGINGFROM_INVENTORY;
        mCurrentDragPosition = clickInfoIn.mScreenPixelPosition;

        mSource_Inventory = sourceInventoryIn;
        mSource_Item = itemIn;
        mSource_ItemButton = sourceButtonIn;
        // Takes its window from the button. processDrop_FromInventory later reads
        // mSource_ItemButton.mParentWindow as the source inventory window.
        mSource_Window = sourceButtonIn == null ? null : sourceButtonIn.mParentWindow;

        mGUIImageDragging.sprite = itemIn.mItemData.mItemNewData.mSprite;
        mGUIImageDragging.transform.position = clickInfoIn.mScreenPixelPosition;

        // This applies only to a joypad drag while none of the other-inventory, shop, crafting or
        // enchanting windows is open. It shows the drop window as a target; releasing over that
        // window makes processDrop_FromInventory drop the item on the floor.
        if (clickInfoIn.mJoypad != null && mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null)
        {
            if (!(mLinkedPlayer.mPlayerWindow.mWindow_Inventory_Other != null && mLinkedPlayer.mPlayerWindow.mWindow_Inventory_Other.mIsActive) &&
                !(mLinkedPlayer.mPlayerWindow.mWindow_Shop != null && mLinkedPlayer.mPlayerWindow.mWindow_Shop.mIsActive) &&
                !(mLinkedPlayer.mPlayerWindow.mWindow_Crafting != null && mLinkedPlayer.mPlayerWindow.mWindow_Crafting.mIsActive) &&
                !(mLinkedPlayer.mPlayerWindow.mWindow_Enchanting != null && mLinkedPlayer.mPlayerWindow.mWindow_Enchanting.mIsActive))
            {
                if (mLinkedPlayer.mPlayerWindow.mWindow_Drop != null)
                {
                    mLinkedPlayer.mPlayerWindow.mWindow_Drop.setActive(true, false);
                }
            }
        }

        // Called after the sprite is set, so that the sprite check inside setActive sees the new
        // sprite.
        setActive(true);

        // For equipment items it asks the player window to show the equipment window, which the
        // inventory drop handler accepts as a target for equipping.
        if (mSource_Item != null && mSource_Item.mItemData.isEquipment())
        {
            mLinkedPlayer.mPlayerWindow.request_ShowEquipWindow_IfPossible();
        }
    }

    /// <summary>
    /// Works like an inventory drag, but with no source inventory and no drop window. The equipment
    /// handler needs only the item and its slot button.
    /// </summary>
    public void setDrag_FromEquipment(cClickInfo clickInfoIn, cItem itemIn, cGUIButton_InvSlot sourceButtonIn)
    {
        if (itemIn == null)
        {
            return;
        }

        reset();

        if (!canDragAndDrop())
        {
            return;
        }

        ensureSpawn();

        mSourceClickInfo.copyClickInfo(clickInfoIn);
        mCurrentState = STATE_DRAGGINGFROM_EQUIPMENT;
        mCurrentDragPosition = clickInfoIn.mScreenPixelPosition;

        mSource_Item = itemIn;
        mSource_ItemButton = sourceButtonIn;
        mSource_Window = sourceButtonIn == null ? null : sourceButtonIn.mParentWindow;

        mGUIImageDragging.sprite = itemIn.mItemData.mItemNewData.mSprite;
        mGUIImageDragging.transform.position = clickInfoIn.mScreenPixelPosition;

        setActive(true);
    }

    /// <summary>
    /// The source window is stored as given. processDrop_FromShop casts it to cWindow_Shop to find
    /// the character that sells the item.
    /// </summary>
    public void setDrag_FromShop(cClickInfo clickInfoIn, cWindow sourceWindowIn, cShopData shopDataIn, cItem itemIn)
    {
        if (itemIn == null)
        {
            return;
        }

        reset();

        if (!canDragAndDrop())
        {
            return;
        }

        ensureSpawn();

        mSourceClickInfo.copyClickInfo(clickInfoIn);
        mCurrentState = STATE_DRAGGINGFROM_SHOP;
        mCurrentDragPosition = clickInfoIn.mScreenPixelPosition;
        mSource_Window = sourceWindowIn;
        mSource_Item = itemIn;
        mSource_ShopData = shopDataIn;

        mGUIImageDragging.sprite = itemIn.mItemData.mItemNewData.mSprite;
        mGUIImageDragging.transform.position = clickInfoIn.mScreenPixelPosition;

        setActive(true);
    }

    /// <summary>
    /// Requires a button that has linked item data. No mSource_Item is set: the crafting handler
    /// works through the button and its parent crafting window.
    /// </summary>
    public void setDrag_FromCrafting(cClickInfo clickInfoIn, cGUIButton_InvSlot sourceButtonIn)
    {
        if (sourceButtonIn == null || sourceButtonIn.mLinkedItemData == null)
        {
            return;
        }

        reset();

        if (!canDragAndDrop())
        {
            return;
        }

        ensureSpawn();

        mSourceClickInfo.copyClickInfo(clickInfoIn);
        mCurrentState = STATE_DRAGGINGFROM_CRAFTING;
        mCurrentDragPosition = clickInfoIn.mScreenPixelPosition;

        mSource_ItemButton = sourceButtonIn;
        mSource_Window = sourceButtonIn == null ? null : sourceButtonIn.mParentWindow;

        mGUIImageDragging.sprite = sourceButtonIn.mLinkedItemData.mItemNewData.mSprite;
        mGUIImageDragging.transform.position = clickInfoIn.mScreenPixelPosition;

        setActive(true);
    }

    /// <summary>
    /// Requires a linked item that has item data. mSource_Item is the button's item, which the
    /// enchanting handler passes back to a target slot.
    /// </summary>
    public void setDrag_FromEnchanting(cClickInfo clickInfoIn, cGUIButton_InvSlot sourceButtonIn)
    {
        if (sourceButtonIn == null || sourceButtonIn.mLinkedItem == null || sourceButtonIn.mLinkedItem.mItemData == null)
        {
            return;
        }

        reset();

        if (!canDragAndDrop())
        {
            return;
        }

        ensureSpawn();

        mSourceClickInfo.copyClickInfo(clickInfoIn);
        mCurrentState = STATE_DRAGGINGFROM_ENCHANTING;
        mCurrentDragPosition = clickInfoIn.mScreenPixelPosition;

        mSource_ItemButton = sourceButtonIn;
        mSource_Item = sourceButtonIn.mLinkedItem;
        mSource_Window = sourceButtonIn == null ? null : sourceButtonIn.mParentWindow;

        mGUIImageDragging.sprite = sourceButtonIn.mLinkedItem.mItemData.mItemNewData.mSprite;
        mGUIImageDragging.transform.position = clickInfoIn.mScreenPixelPosition;

        setActive(true);
    }

    /// <summary>
    /// Does not call canDragAndDrop and needs no item. While active, update feeds the drag position
    /// into the slider every frame, and processDrop has no slider branch.
    /// </summary>
    public void setDrag_FromSlider(cClickInfo clickInfoIn, cGUIButton_Slider sliderButtonIn)
    {
        if (sliderButtonIn == null)
        {
            return;
        }

        reset();
        ensureSpawn();

        mSourceClickInfo.copyClickInfo(clickInfoIn);
        mCurrentState = STATE_DRAGGINGFROM_SLIDER;
        mCurrentDragPosition = clickInfoIn.mScreenPixelPosition;
        mSource_GUIButtonSlider = sliderButtonIn;
        mSource_Window = sliderButtonIn == null ? null : sliderButtonIn.mParentWindow;

        // With a null sprite, setActive leaves the image hidden for the whole slider drag.
        mGUIImageDragging.sprite = null;
        mGUIImageDragging.transform.position = clickInfoIn.mScreenPixelPosition;

        setActive(true);
    }

    public void setDrag_FromHotbar(cClickInfo clickInfoIn, cWindow_Hotbar hotbarWindowIn, cGUIButton_InvSlot hotbarButtonIn)
    {
        if (hotbarButtonIn == null)
        {
            return;
        }

        // hotbarWindowIn must not be null, because it is dereferenced here. The slot is looked up
        // by the button's index in the hotbar that the window is synced to.
        cHotbarSlot hotbarSlot = hotbarWindowIn.mCurrentlySyncedHotbar.getHotbarSlotSafe(hotbarButtonIn.mIndexInContainer);

        // These checks come before reset. An empty or invalid slot therefore leaves any current
        // drag as it was.
        if (hotbarSlot == null)
        {
            return;
        }

        if (!hotbarSlot.hasValidLinkedData())
        {
            return;
        }

        reset();

        if (!canDragAndDrop())
        {
            return;
        }

        ensureSpawn();

        mSourceClickInfo.copyClickInfo(clickInfoIn);
        mCurrentState = STATE_DRAGGINGFROM_HOTBAR;
        mCurrentDragPosition = clickInfoIn.mScreenPixelPosition;
        mSource_HotbarWindow = hotbarWindowIn;
        mSource_HotbarButton = hotbarButtonIn;

        // The sprite comes from the slot itself, whatever kind of data the slot is linked to.
        mGUIImageDragging.sprite = hotbarSlot.resolveSprite();
        mGUIImageDragging.transform.position = clickInfoIn.mScreenPixelPosition;

        setActive(true);
    }

    public void setDrag_FromAbility(cClickInfo clickInfoIn, cAbilityData abilityIn)
    {
        if (abilityIn == null)
        {
            return;
        }

        reset();

        if (!canDragAndDrop())
        {
            return;
        }

        // This check runs after reset, so a passive ability clears the old state but starts no
        // drag.
        if (abilityIn.mBaseType == DBAbility.BASETYPE_PASSIVE)
        {
            return;
        }

        ensureSpawn();

        mSourceClickInfo.copyClickInfo(clickInfoIn);
        mCurrentState = STATE_DRAGGINGFROM_ABILITY;
        mCurrentDragPosition = clickInfoIn.mScreenPixelPosition;
        mSourceAbilityData = abilityIn;

        mGUIImageDragging.sprite = abilityIn.mSprite;
        mGUIImageDragging.transform.position = clickInfoIn.mScreenPixelPosition;

        setActive(true);
    }

    /// <summary>
    /// Nothing needs to be done before a scene change; all the work happens in
    /// sceneChange_ResyncFromSceneChange.
    /// </summary>
    public void sceneChange_PrepareForSceneChange()
    {

    }

    /// <summary>
    /// After a scene load this spawns the image again if it was destroyed, then puts it under the
    /// current drag container with scale one.
    /// </summary>
    public void sceneChange_ResyncFromSceneChange()
    {
        ensureSpawn();

        if (mGUIImageDragging != null && cGUIManager.mGameObjectContainer_DragAndDrop != null)
        {
            mGUIImageDragging.transform.SetParent(cGUIManager.mGameObjectContainer_DragAndDrop, true);
            mGUIImageDragging.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Lets the touch system end a drag directly. The position is stored even when the touch is a
    /// different one, and that touch does not end the drag.
    /// </summary>
    public void processDrop(cTouch touchIn, Vector2 posIn)
    {
        mCurrentDragPosition = posIn;

        // Only the touch that started this drag can end it. cTouch has no == of its own, so this
        // is a reference comparison.
        if (mIsActive && (mSourceClickInfo.mTouch == touchIn))
        {
            processDrop();
        }
    }

    /// <summary>
    /// Runs the handler for the current source, then always hides the visuals. mCurrentState keeps
    /// its value until the next reset.
    /// </summary>
    public void processDrop()
    {
        if (mCurrentState == STATE_DRAGGINGFROM_INVENTORY)
        {
            processDrop_FromInventory();
        }
        else if (mCurrentState == STATE_DRAGGINGFROM_EQUIPMENT)
        {
            processDrop_FromEquipment();
        }
        else if (mCurrentState == STATE_DRAGGINGFROM_SHOP)
        {
            processDrop_FromShop();
        }
        else if (mCurrentState == STATE_DRAGGINGFROM_HOTBAR)
        {
            processDrop_FromHotbar();
        }
        else if (mCurrentState == STATE_DRAGGINGFROM_CRAFTING)
        {
            processDrop_FromCrafting();
        }
        else if (mCurrentState == STATE_DRAGGINGFROM_ABILITY)
        {
            processDrop_FromAbility();
        }
        else if (mCurrentState == STATE_DRAGGINGFROM_ENCHANTING)
        {
            processDrop_FromEnchanting();
        }

        setActive(false);
    }

    private void processDrop_FromInventory()
    {
        cWindow windowHovering = null;
        cGUIButton buttonHovering = null;

        // Cast with as, so this is null when the source button's window is not an inventory
        // window. It is used only when the item moves to a different inventory.
        cWindow_Inventory srcWindowAsInventory = mSource_ItemButton.mParentWindow as cWindow_Inventory;

        // Stops when the item was used up or taken back into the pool while it was being dragged.
        if (mSource_Item.mQuantity <= 0 || !mSource_Item.mPooled_IsActive)
        {
            return;
        }

        // When the drop point is over no window, the item is dropped on the floor (see the final
        // else).
        if (mLinkedPlayer.mInputManager_Mem.hovering_GUI_GetIsOverWindow(mSourceClickInfo, mCurrentDragPosition, ref windowHovering, ref buttonHovering, cGUIManager.smartBox_GetWindows(), 1.09f))
        {
            if (windowHovering is cWindow_Inventory)
            {
                cWindow_Inventory windowHover_AsInventory = (cWindow_Inventory)windowHovering;

                if (buttonHovering is cGUIButton_InvSlot)
                {
                    cGUIButton_InvSlot buttonHover_AsInvSlot = (cGUIButton_InvSlot)buttonHovering;

                    // Same inventory: the item is only moved between slots by changing slot
                    // positions. Nothing is added or removed.
                    if (windowHover_AsInventory.mCurrentSyncedInventory == mSource_Inventory)
                    {
                        // Acts when the drop lands on another button, or when the item's stored
                        // slot no longer matches the button it was dragged from.
                        if (buttonHover_AsInvSlot != mSource_ItemButton ||
                            mSource_Item.mInventory_SlotPosition != buttonHover_AsInvSlot.mSlotPosition)
                        {
                            if (buttonHover_AsInvSlot.mLinkedItem != null)
                            {
                                if (buttonHover_AsInvSlot.mLinkedItem != mSource_Item)
                                {
                                    // Merge: the whole quantity moves to the target, for example 3
                                    // on the target plus 5 dragged gives 8, and the dragged item
                                    // is taken out of the pool.
                                    if (buttonHover_AsInvSlot.mLinkedItem.canMerge(mSource_Item))
                                    {
                                        buttonHover_AsInvSlot.mLinkedItem.mQuantity += mSource_Item.mQuantity;
                                        mSource_Item.mPooled_IsActive = false;
                                    }
                                    else
                                    {
                                        // Swap: a target at slot 4 and a source at slot 7 end up
                                        // with the target at 7 and the source at 4.
                                        int tmpSrcSlot = buttonHover_AsInvSlot.mLinkedItem.mInventory_SlotPosition;
                                        buttonHover_AsInvSlot.mLinkedItem.mInventory_SlotPosition = mSource_Item.mInventory_SlotPosition;
                                        mSource_Item.mInventory_SlotPosition = tmpSrcSlot;
                                    }
                                }
                            }
                            else
                            {
                                // Empty slot: the item simply moves to that slot.
                                mSource_Item.mInventory_SlotPosition = buttonHover_AsInvSlot.mSlotPosition;
                            }

                            windowHover_AsInventory.syncToInventory();
                        }
                    }
                    else
                    {
                        cItem receivedItem = null;
                        // Recorded before the transfer changes the item, so the "received" notice
                        // below reports the quantity that was dragged.
                        long itemMaxQuantityForTransfer = mSource_Item.mQuantity;

                        // A quest item dragged out of a player's inventory window is refused with
                        // an error message, and no state changes.
                        if (srcWindowAsInventory.isPlayerWindow() && mSource_Item.mItemData.isQuestItem())
                        {
                            if (cWindow_Message.mSpecificClassInstance != null)
                            {
                                cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(mLinkedPlayer, cLanguage.GUI_CANNOTTRANSFERQUESTITEMS, null);
                            }
                            return;
                        }

                        if (buttonHover_AsInvSlot.mLinkedItem != null)
                        {
                            if (buttonHover_AsInvSlot.mLinkedItem.canMerge(mSource_Item))
                            {
                                buttonHover_AsInvSlot.mLinkedItem.mQuantity += mSource_Item.mQuantity;
                                mSource_Item.mPooled_IsActive = false;
                            }
                            else
                            {
                                int tmpSlotPos = buttonHover_AsInvSlot.mLinkedItem.mInventory_SlotPosition;

                                // Sets the occupant's slot to -1 to free tmpSlotPos, so
                                // addItem_AtSpecificSlot can put the dragged item there. The
                                // dragged quantity is then removed from the source inventory.
                                buttonHover_AsInvSlot.mLinkedItem.mInventory_SlotPosition = -1;
                                receivedItem = windowHover_AsInventory.mCurrentSyncedInventory.addItem_AtSpecificSlot(mSource_Item, tmpSlotPos, windowHover_AsInventory.isPlayerWindow());
                                mSource_Inventory.removeQuantity(mSource_Item, mSource_Item.mQuantity, false, false);
                            }
                        }
                        else
                        {
                            receivedItem = windowHover_AsInventory.mCurrentSyncedInventory.addItem_AtSpecificSlot(mSource_Item, buttonHover_AsInvSlot.mSlotPosition, windowHover_AsInventory.isPlayerWindow());
                            mSource_Inventory.removeQuantity(mSource_Item, mSource_Item.mQuantity, false, false);
                        }

                        // Both windows are refreshed. The target's guiSyncWithAll and the received
                        // notice run only when the target is a player window; receivedItem stays
                        // null on the merge path.
                        srcWindowAsInventory.syncToInventory();
                        srcWindowAsInventory.mCurrentSyncedInventory.guiSyncWithAll();

                        windowHover_AsInventory.syncToInventory();

                        if (windowHover_AsInventory.isPlayerWindow())
                        {
                            windowHover_AsInventory.mCurrentSyncedInventory.guiSyncWithAll();

                            if (receivedItem != null)
                            {
                                cGameChanger.item_NotifyJustReceived(windowHover_AsInventory.mCurrentSyncedInventory, receivedItem, itemMaxQuantityForTransfer, 0);
                            }
                        }
                    }
                }
            }
            else if (windowHovering is cWindow_Equipment)
            {
                // Equipping works only from the controlled entity's own inventory. The slot index
                // comes from the button under the drop point, or is -1 when there is none.
                if (mSource_Inventory == mLinkedPlayer.mCurrentlyControllingEntity.mInventory)
                {
                    if (buttonHovering is cGUIButton_InvSlot)
                    {
                        cGameChanger.equip_RequestEquipItem(mSource_Item, mLinkedPlayer.mCurrentlyControllingEntity, ((cGUIButton_InvSlot)buttonHovering).mIndexInGUISlot);
                    }
                    else
                    {
                        cGameChanger.equip_RequestEquipItem(mSource_Item, mLinkedPlayer.mCurrentlyControllingEntity, -1);
                    }
                }
            }
            else if (windowHovering is cWindow_Shop ||
                     (buttonHovering != null && buttonHovering.mParentWindow is cWindow_Shop))
            {
                cGameChanger.shop_Request_Preconfirm_Sell(mLinkedPlayer.mCurrentlyControllingEntity,
                                                     mSource_Item,
                                                     ((windowHovering as cWindow_Shop) ?? (cWindow_Shop)buttonHovering.mParentWindow).mSourcedFromCharacter);
            }
            else if (windowHovering is cWindow_Hotbar)
            {
                cGameChanger.hotbar_RequestSet((cWindow_Hotbar)windowHovering, buttonHovering, mSource_Item, null, true);
            }
            else if (windowHovering is cWindow_Crafting)
            {
                // Puts the item into the slot under the drop point, or into any free crafting slot
                // when no slot is under it.
                if (buttonHovering != null && buttonHovering is cGUIButton_InvSlot)
                {
                    ((cWindow_Crafting)windowHovering).setItemSlot((cGUIButton_InvSlot)buttonHovering, mSource_Item);
                }
                else
                {
                    ((cWindow_Crafting)windowHovering).addToAvailableItemSlot(mSource_Item);
                }
            }
            else if (windowHovering is cWindow_Enchanting)
            {
                if (buttonHovering != null && buttonHovering is cGUIButton_InvSlot)
                {
                    ((cWindow_Enchanting)windowHovering).addGeneralItemToWindow(mSource_Item, (cGUIButton_InvSlot)buttonHovering);
                }
                else
                {
                    ((cWindow_Enchanting)windowHovering).addGeneralItemToWindow(mSource_Item, null);
                }
            }
            else if (windowHovering is cWindow_Drop)
            {
                // The drop window acts as a floor target, for the joypad case set up in
                // setDrag_FromInventory.
                cGameChanger.itemMap_RequestDropOnFloorFromEntity(mSource_Item, mLinkedPlayer.mCurrentlyControllingEntity);
            }
        }
        else
        {
            cGameChanger.itemMap_RequestDropOnFloorFromEntity(mSource_Item, mLinkedPlayer.mCurrentlyControllingEntity);
        }
    }

    /// <summary>
    /// Dropping on an inventory window or outside every window unequips the item. Dropping on one
    /// of this player's equipment slots tries a swap. A drop anywhere else does nothing.
    /// </summary>
    private void processDrop_FromEquipment()
    {
        cWindow windowHovering = null;
        cGUIButton buttonHovering = null;

        if (mLinkedPlayer.mInputManager_Mem.hovering_GUI_GetIsOverWindow(mSourceClickInfo, mCurrentDragPosition, ref windowHovering, ref buttonHovering))
        {
            if (windowHovering is cWindow_Inventory)
            {
                cGameChanger.equip_RequestUnequipItem(mSource_Item, mLinkedPlayer.mCurrentlyControllingEntity, false);
            }
            else if (windowHovering is cWindow_Equipment)
            {
                cWindow_Equipment windowHover_AsEquipment = (cWindow_Equipment)windowHovering;

                if (buttonHovering is cGUIButton_InvSlot &&
                    mLinkedPlayer == windowHover_AsEquipment.mLinkedPlayer)
                {
                    cGUIButton_InvSlot buttonHover_AsEquipSlot = (cGUIButton_InvSlot)buttonHovering;

                    if (buttonHover_AsEquipSlot != mSource_ItemButton)
                    {
                        // Both directions are checked: the dragged item must fit the target slot,
                        // and the item already in that slot, if any, must fit the dragged item's
                        // own slot.
                        bool itemSwap_Allowed = true;

                        if (!cGameChangerTQ.equip_CanEquipItem_SlotOnly(mSource_Item, buttonHover_AsEquipSlot.mIndexInGUISlot))
                        {
                            itemSwap_Allowed = false;
                        }

                        if (buttonHover_AsEquipSlot.mLinkedItem != null && !cGameChangerTQ.equip_CanEquipItem_SlotOnly(buttonHover_AsEquipSlot.mLinkedItem, mSource_Item.mEquippedToSlot))
                        {
                            itemSwap_Allowed = false;
                        }

                        if (itemSwap_Allowed)
                        {
                            cGameChanger.equip_SwapItems(mLinkedPlayer.mCurrentlyControllingEntity, mSource_Item, buttonHover_AsEquipSlot.mLinkedItem, buttonHover_AsEquipSlot.mIndexInGUISlot);
                        }
                    }
                }
            }
        }
        else
        {
            cGameChanger.equip_RequestUnequipItem(mSource_Item, mLinkedPlayer.mCurrentlyControllingEntity, false);
        }
    }

    /// <summary>
    /// A shop item is bought only when it is dropped on an inventory window. The target slot is
    /// sent, or -1 when the drop is not over a slot.
    /// </summary>
    private void processDrop_FromShop()
    {
        cWindow windowHovering = null;
        cGUIButton buttonHovering = null;

        if (mLinkedPlayer.mInputManager_Mem.hovering_GUI_GetIsOverWindow(mSourceClickInfo, mCurrentDragPosition, ref windowHovering, ref buttonHovering))
        {
            if (windowHovering is cWindow_Inventory)
            {
                cGUIButton_InvSlot buttonHover_AsInvSlot = buttonHovering as cGUIButton_InvSlot;

                cGameChanger.shop_Request_Preconfirm_Buy(mLinkedPlayer.mCurrentlyControllingEntity,
                                                         mSource_ShopData,
                                                         mSource_Item,
                                                         ((cWindow_Shop)mSource_Window).mSourcedFromCharacter,
                                                         buttonHover_AsInvSlot == null ? -1 : buttonHover_AsInvSlot.mSlotPosition
                                                         );
            }
        }
    }

    private void processDrop_FromHotbar()
    {
        cWindow windowHovering = null;
        cGUIButton buttonHovering = null;

        if (mLinkedPlayer.mInputManager_Mem.hovering_GUI_GetIsOverWindow(mSourceClickInfo, mCurrentDragPosition, ref windowHovering, ref buttonHovering))
        {
            if (windowHovering is cWindow_Hotbar)
            {
                cWindow_Hotbar windowHover_AsHotbar = (cWindow_Hotbar)windowHovering;

                // Only a drop onto another slot of the same hotbar window and player counts. Drops
                // on other windows do nothing.
                if (buttonHovering is cGUIButton_InvSlot && mLinkedPlayer == windowHover_AsHotbar.mLinkedPlayer &&
                    windowHover_AsHotbar == mSource_HotbarWindow)
                {
                    // For example, a touch lifted 0.25 s after the drag started triggers the
                    // source slot, even if it was lifted over another slot.
                    if (mSourceClickInfo.mTouch != null && mTimeSinceActivated < 0.4f)
                    {
                        //touch and dragging is weird. It's easier just to confuse tap and drag. That way it can't be wrong.
                        cGameChanger.hotbar_RequestProcess(mLinkedPlayer.mCurrentlyControllingEntity, mSource_HotbarButton.mIndexInContainer);
                    }
                    else if (mSource_HotbarButton != buttonHovering)
                    {
                        // Dropping onto the source slot itself does nothing.
                        cGameChanger.hotbar_SwapSlots(mSource_HotbarWindow, mSource_HotbarButton, windowHover_AsHotbar, (cGUIButton_InvSlot)buttonHovering, true);
                    }
                }
            }
        }
        else
        {
            // Dragging off the hotbar clears the slot, unless it was a short touch, which counts
            // as a tap.
            if (mSourceClickInfo.mTouch != null && mTimeSinceActivated < 0.4f)
            {
                //touch and dragging is weird. It's easier just to confuse tap and drag. That way it can't be wrong.
                cGameChanger.hotbar_RequestProcess(mLinkedPlayer.mCurrentlyControllingEntity, mSource_HotbarButton.mIndexInContainer);
            }
            else
            {
                cGameChanger.hotbar_ResetSlot(mSource_HotbarWindow, mSource_HotbarButton, true);
            }
        }
    }

    private void processDrop_FromCrafting()
    {
        cWindow windowHovering = null;
        cGUIButton buttonHovering = null;

        if (mLinkedPlayer.mInputManager_Mem.hovering_GUI_GetIsOverWindow(mSourceClickInfo, mCurrentDragPosition, ref windowHovering, ref buttonHovering, cGUIManager.smartBox_GetWindows(), 1.09f))
        {
            // Dropping on an inventory window empties the source crafting slot. Dropping on a
            // crafting slot swaps the two slots.
            if (windowHovering is cWindow_Inventory)
            {
                ((cWindow_Crafting)mSource_ItemButton.mParentWindow).setItemSlot(mSource_ItemButton, null);
            }
            if (windowHovering is cWindow_Crafting)
            {
                if (buttonHovering != null && buttonHovering is cGUIButton_InvSlot)
                {
                    ((cWindow_Crafting)windowHovering).setItemSlot_Swap((cGUIButton_InvSlot)buttonHovering, mSource_ItemButton);
                }
            }
        }
        else
        {
            ((cWindow_Crafting)mSource_ItemButton.mParentWindow).setItemSlot(mSource_ItemButton, null);
        }
    }

    /// <summary>
    /// An ability can be dropped only onto a hotbar, which then links to the ability data with no
    /// item.
    /// </summary>
    private void processDrop_FromAbility()
    {
        cWindow windowHovering = null;
        cGUIButton buttonHovering = null;

        if (mLinkedPlayer.mInputManager_Mem.hovering_GUI_GetIsOverWindow(mSourceClickInfo, mCurrentDragPosition, ref windowHovering, ref buttonHovering, cGUIManager.smartBox_GetWindows(), 1.09f))
        {
            if (windowHovering is cWindow_Hotbar)
            {
                cGameChanger.hotbar_RequestSet((cWindow_Hotbar)windowHovering, buttonHovering, null, mSourceAbilityData);
            }
        }
    }

    private void processDrop_FromEnchanting()
    {
        cWindow windowHovering = null;
        cGUIButton buttonHovering = null;

        if (mLinkedPlayer.mInputManager_Mem.hovering_GUI_GetIsOverWindow(mSourceClickInfo, mCurrentDragPosition, ref windowHovering, ref buttonHovering, cGUIManager.smartBox_GetWindows(), 1.09f))
        {
            // Dropping on an inventory window or outside every window tells the enchanting window
            // that the item is leaving it. Dropping on an enchanting slot places the item there.
            if (windowHovering is cWindow_Inventory)
            {
                ((cWindow_Enchanting)mSource_ItemButton.mParentWindow).notifyAboutToBeRemoved(mSource_ItemButton.mLinkedItem);
            }
            if (windowHovering is cWindow_Enchanting)
            {
                if (buttonHovering != null && buttonHovering is cGUIButton_InvSlot)
                {
                    ((cWindow_Enchanting)windowHovering).addGeneralItemToWindow(mSource_Item, (cGUIButton_InvSlot)buttonHovering);
                }
            }
        }
        else
        {
            ((cWindow_Enchanting)mSource_ItemButton.mParentWindow).notifyAboutToBeRemoved(mSource_ItemButton.mLinkedItem);
        }
    }

    /// <summary>
    /// Called each frame from update for every drag that is not a slider drag. Time adds up only
    /// while the same non-null button stays under the pointer.
    /// </summary>
    private void hover_Update()
    {
        cWindow windowHovering = null;
        cGUIButton buttonHovering = null;

        if (mLinkedPlayer.mInputManager_Mem.hovering_GUI_GetIsOverWindow(mSourceClickInfo, mCurrentDragPosition, ref windowHovering, ref buttonHovering))
        {
            if (buttonHovering == mHovering_OverButton && buttonHovering != null)
            {
                mHovering_TimeHoveringOverCurrent += Time.deltaTime;

                // The timer restarts after each success, so resting on a page button fires again
                // and again. At 60 fps that is about once every 24 frames.
                if (mHovering_TimeHoveringOverCurrent >= 0.4f)
                {
                    hover_ProcessSuccess(windowHovering, buttonHovering);
                    mHovering_TimeHoveringOverCurrent = 0f;
                }
            }
            else
            {
                // Moving to a different button, or to none, restarts the count from zero.
                mHovering_OverButton = buttonHovering;
                mHovering_TimeHoveringOverCurrent = 0f;
            }
        }
        else
        {
            buttonHovering = null;
            mHovering_TimeHoveringOverCurrent = 0f;
        }
    }

    /// <summary>
    /// A successful hover does something only on the page buttons of inventory windows, where it
    /// turns the page forward or back by one.
    /// </summary>
    private void hover_ProcessSuccess(cWindow w, cGUIButton b)
    {
        if (w == null)
        {
            return;
        }

        if (b == null)
        {
            return;
        }

        if (w is cWindow_Inventory)
        {
            cWindow_Inventory w2 = (cWindow_Inventory)w;

            if (b == w2.mPageSystem.mButton_PageNext)
            {
                w2.mPageSystem.page_Change(1);
            }
            else if (b == w2.mPageSystem.mButton_PagePrev)
            {
                w2.mPageSystem.page_Change(-1);
            }
        }
    }

    /// <summary>
    /// Input is checked in this order: mouse, then touch, then joypad. Only the first one the click
    /// info matches moves or ends the drag.
    /// </summary>
    public void update()
    {
        if (!mIsActive)
        {
            return;
        }

        mTimeSinceActivated += Time.deltaTime;

        if (mSourceClickInfo.mIsMouse)
        {
            mCurrentDragPosition.x = mLinkedPlayer.mInputManager_Mem.mMousePos_UnityScreenPixels.x;
            mCurrentDragPosition.y = mLinkedPlayer.mInputManager_Mem.mMousePos_UnityScreenPixels.y;

            mGUIImageDragging.transform.position = mLinkedPlayer.mInputManager_Mem.mMousePos_UnityScreenPixels;

            // The drag ends as soon as the left mouse button is no longer held.
            if (!mLinkedPlayer.mInputManager_Mem.mButton_MouseButtonLeft.mIsHeldDown)
            {
                processDrop();
            }
        }
        else if (mSourceClickInfo.mTouch != null)
        {
            mCurrentDragPosition.x = mSourceClickInfo.mTouch.mPosition_UnityScreenPixels.x;
            mCurrentDragPosition.y = mSourceClickInfo.mTouch.mPosition_UnityScreenPixels.y;

            // The image is drawn 5% of the screen height above the touch point, for example 54 px
            // on a 1080-pixel-tall screen. The drop test still uses the touch point itself.
            mGUIImageDragging.transform.position = new Vector2(mCurrentDragPosition.x, (mCurrentDragPosition.y + (cUtil.screen_GetH() * 0.05f)));

            if (!mSourceClickInfo.mTouch.mIsActive)
            {
                processDrop();
            }
        }
        else if (mSourceClickInfo.mJoypad != null)
        {
            // While Square is held, the drag follows the GUI navigation object, and the image is
            // drawn 2% of the screen height above it, about 21.6 px on 1080.
            mCurrentDragPosition.x = mSourceClickInfo.mJoypad.mGUINav_GameObject.transform.position.x;
            mCurrentDragPosition.y = mSourceClickInfo.mJoypad.mGUINav_GameObject.transform.position.y;

            mGUIImageDragging.transform.position = new Vector2(mCurrentDragPosition.x, (mCurrentDragPosition.y + (cUtil.screen_GetH() * 0.02f)));

            // When Square is released, the position is taken from mGUINav_CurrentPosition just
            // before processDrop, so the drop is tested at that point.
            if (mSourceClickInfo.mJoypad.mJoypadDevice != null && !mSourceClickInfo.mJoypad.mJoypadDevice.mButton_Square.mIsHeldDown)
            {
                mCurrentDragPosition.x = mSourceClickInfo.mJoypad.mGUINav_CurrentPosition.x;
                mCurrentDragPosition.y = mSourceClickInfo.mJoypad.mGUINav_CurrentPosition.y;

                mGUIImageDragging.transform.position = new Vector2(mCurrentDragPosition.x, (mCurrentDragPosition.y + (cUtil.screen_GetH() * 0.02f)));

                processDrop();
            }
        }

        // This also runs on the frame a drop happened, because update does not return after
        // calling processDrop.
        if (mCurrentState == STATE_DRAGGINGFROM_SLIDER && mSource_GUIButtonSlider != null)
        {
            mSource_GUIButtonSlider.setValueFromNewScreenPosition(mCurrentDragPosition);
        }
        else
        {
            hover_Update();
        }
    }
}
