/*
 * Shows a tooltip-like smart box for whatever the player is hovering, found by touch, by joypad
 * GUI navigation or by a mouse hit test. Each update it fills itself from the hovered window and
 * button and moves to that target. The current hover is shared through mCurrentHoverOnWindow and
 * mCurrentHoverOnButton, which updateManual2, updateHovering_, the touch setter and the comparison
 * window's placement all read or write. module_Complete finishes the layout and decides whether
 * the linked comparison window shows a resolved comparison item. It then calls
 * ensureInCorrectPosition, which places this box first and the comparison box relative to it. When
 * no supported hover is found, updateHovering_ hides the box.
 */
using UnityEngine;
using UnityEngine.UI;

public class cWindow_SmartBoxModular_Main : cWindow_SmartBoxModular
{
    //................................................................

    public cWindow_SmartBoxModular_Comparison mLinkedComparisonWindow;

    /// <summary>
    /// Window currently hovered; it is reassigned from input every update and read by the
    /// comparison box to choose its side.
    /// </summary>
    [System.NonSerialized] public cWindow mCurrentHoverOnWindow = null;
    /// <summary>
    /// Button currently hovered inside mCurrentHoverOnWindow; null means no hover.
    /// </summary>
    [System.NonSerialized] public cGUIButton mCurrentHoverOnButton = null;

    //................................................................
    
    public void Awake()
    {
        // Set before base.Awake so the flag already holds during base initialization.
        mIsMainSmartBox = true;
        base.Awake();
    }

    public void setSomethingChanged_ForceSyncSmartBoxes_()
    {
        // Sets the sync flag on both boxes; mLinkedComparisonWindow must be assigned before this
        // is called.
        mPreviouslySynced_IGNORE_SOMETHINGHASCHANGED = true;
        mLinkedComparisonWindow.mPreviouslySynced_IGNORE_SOMETHINGHASCHANGED = true;
    }

    //..................................................................................
    //..................................................................................
    //..................................................................................

    public void updateHovering_SetFromTouch(cGUIButton buttonIn, cTouch touchIn)
    {
        // The window is derived from the button's parent, so passing a null button clears both
        // hover fields together.
        mCurrentHoverOnWindow = buttonIn == null ? null : buttonIn.mParentWindow;
        mCurrentHoverOnButton = buttonIn;

        cUtil.isMobile();
    }

    public override void onActivated()
    {
        // Unity's null check on the component: the fade is only requested when a fader is
        // attached.
        if (mCanvasGroupFader)
        {
            mCanvasGroupFader.requestFade(0f, 0.1f);
        }
    }

    public override void onDeactivated()
    {
        if (mLinkedComparisonWindow != null)
        {
            // Hiding the main box always hides its comparison box too.
            mLinkedComparisonWindow.setActive(false, true);
        }
    }

    public void ensureInCorrectPosition()
    {
        if (mIsActive == false)
        {
            return;
        }

        // Without a player there is nothing to show, so the box hides itself.
        if (mLinkedPlayer == null)
        {
            this.setActive(false, true);
            return;
        }

        // A 2.5% margin is used on every height here; for example, a 400-unit box counts as 410.
        float tHeightIfTargetIsUp = getH()*1.025f;

        float tHeightMin = 0f;

        bool shouldBePlacedAboveTarget = false;
        
        if (mLinkedComparisonWindow != null)
        {
            if (mLinkedComparisonWindow.mIsActive)
            {
                // Stack the boxes only when the safe-area screen height fits both with margin; for
                // example, heights 300 and 200 need (300+200)*1.025 = 512.5 window units,
                // converted to screen units.
                if (cUtil.screen_GetH_SafeArea(1f) >= cUtil.windowOrButtonPositionToScreen(
                        (getH() + mLinkedComparisonWindow.getH())*1.025f))
                {
                    // The comparison box will sit directly above this one, so its height with
                    // margin is passed as tHeightMin to the move call.
                    tHeightMin = mLinkedComparisonWindow.getH()*1.025f;
                    shouldBePlacedAboveTarget = true;
                }

                if (shouldBePlacedAboveTarget == false)
                {
                    // Side by side: the height used for the target-up case must cover the taller
                    // of the two boxes.
                    tHeightIfTargetIsUp = Mathf.Max(tHeightIfTargetIsUp, mLinkedComparisonWindow.getH()*1.025f);
                }
            }
        }

        // Forced to the top in three cases: joypad navigation is on the drop window; on console
        // with the joypad, an inventory item is being dragged; or on console with the joypad, a
        // hotbar exists and L1 or R1 is held.
        if ((mLinkedPlayer != null && mButton_Backdrop != null
             && mLinkedPlayer.mPlayerWindow.mWindow_Drop != null &&
             mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.mGUINav_CurrentWindow == mLinkedPlayer.mPlayerWindow.mWindow_Drop)
            || (cUtil.isConsole() && mLinkedPlayer != null && mLinkedPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD
                                  && mLinkedPlayer.mDragAndDropManager != null &&
                                  mLinkedPlayer.mDragAndDropManager.isDraggingFromInventory())
            || (cUtil.isConsole() && mLinkedPlayer != null && mLinkedPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD
                                  && mLinkedPlayer.mDragAndDropManager != null &&
                                  mLinkedPlayer.mPlayerWindow.mWindow_Hotbar != null &&
                                  mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.isHoldingHotbarL1ORR1()))
        {
            //force the smartbox to the top of the screen
            Vector2 tPrePosTo = mTargetPosition;
            // The x of the stored target is kept and y is pinned one box-height below the screen
            // top.
            tPrePosTo.y = Screen.height - getH();
            windowPosition_MoveTo_EnsureBetween_LeftAndRight(tPrePosTo,
                this.mCurrentHoverOnWindow, true, tHeightMin, tHeightIfTargetIsUp);
        }
        else
        {
            windowPosition_MoveTo_EnsureBetween_LeftAndRight(mTargetPosition,
                this.mCurrentHoverOnWindow, true, tHeightMin, tHeightIfTargetIsUp);
        }

        if (mLinkedComparisonWindow != null)
        {
            // Placed last because the comparison box reads this box's final position and hover
            // window.
            mLinkedComparisonWindow.ensureInCorrectPosition(this, shouldBePlacedAboveTarget);
        }
    }

    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        // Shoulder-button clicks are reported as unhandled.
        if (clickInfoIn.mJoypad_L1 == true || clickInfoIn.mJoypad_R1 == true)
        {
            return false;
        }

        if (bIn == mButtonUse)
        {
            if (mCurrentlyLinked_Item != null)
            {
                // A live item is preferred over bare item data.
                cGameChanger.item_RequestUseItem(mCurrentlyLinked_Item, mLinkedPlayer.mCurrentlyControllingEntity, true);
            }
            else if (mCurrentlyLinked_ItemData != null)
            {
                cGameChanger.item_RequestUseItem(mCurrentlyLinked_ItemData, mLinkedPlayer.mCurrentlyControllingEntity, true);
            }
            // Counts as handled even when nothing is linked.
            return true;
        }
        
        return false;
    }

    //..................................................................................
    //..................................................................................
    //..................................................................................

    public override void module_Complete()
    {
        // Two paddings go into the backdrop height and two more are added afterwards; the
        // comparison box adds only one afterwards.
        mModularResize_CurrentY += mModularResize_PaddingBetweenModules * 2f;
        float tNewHeight = mModularResize_CurrentY + m_HeightOffset;
        
        Vector2 theSize = new Vector2(mButton_Backdrop.mRectTransform.sizeDelta.x, tNewHeight);
        mButton_Backdrop.mRectTransform.sizeDelta = theSize;

        mModularResize_CurrentY += mModularResize_PaddingBetweenModules * 2f;
        
        mButton_Backdrop.recalcPixelSize();

        // The comparison box is shown only for a resolved item that differs from the one in this
        // box, so an item is never compared with itself.
        if (mResolvedComparisonItem != null &&
            mResolvedComparisonItem != mCurrentlyLinked_Item)
        {
            if (mLinkedComparisonWindow != null)
            {
                // The player is copied before setFromItem so the comparison content is built for
                // the same player.
                mLinkedComparisonWindow.mLinkedPlayer = mLinkedPlayer;
                mLinkedComparisonWindow.setFromItem(null, mResolvedComparisonItem, null, false, true, false, false, null, false, false, -1);
                mLinkedComparisonWindow.setActive(true, false);
            }
        }
        else
        {
            if (mLinkedComparisonWindow != null)
            {
                mLinkedComparisonWindow.setActive(false, true);
            }
        }
        
        // Activation must come first: ensureInCorrectPosition returns early while the box is
        // inactive.
        setActive(true, true);

        ensureInCorrectPosition();
    }

    //..................................................................................
    //..................................................................................
    //..................................................................................
    
    public override void updateManual2()
    {
        // Placement uses the target stored in earlier updates; any new target set below takes
        // effect on the next call.
        ensureInCorrectPosition();

        // A message window that is open for a different player hides this box.
        if (cWindow_Message.mSpecificClassInstance != null
            && cWindow_Message.mSpecificClassInstance.mIsActive
            && cWindow_Message.mSpecificClassInstance.mLinkedPlayer != mLinkedPlayer)
        {
            setActive(false, true);
            return;
        }

        // In touch-as-mouse mode the box hides when no window is open, when nothing is hovered, or
        // when the hovered window is not the topmost non-smart-box window.
        if (cGameSettings.INPUT_TOUCH_USETOUCHINSTEADOFMOUSE && mIsActive)
        {
            if (cGUIManager.mWindowContainer_AreAnyNonCriticalWindowsOpen == false &&
                cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen == false)
            {
                mCurrentHoverOnWindow = null;
                mCurrentHoverOnButton = null;
                setActive(false, true);
                return;
            }
            else
            {
                if (mCurrentHoverOnWindow == null
                    || cGUIManager.window_IsAtTop_NotSmartbox(this.mCurrentHoverOnWindow) == false)
                {
                    mCurrentHoverOnWindow = null;
                    mCurrentHoverOnButton = null;
                    setActive(false, true);
                    return;
                }
            }
        }
        
        if (mLinkedPlayer != null)
        {
            // On mobile with touch, the hover comes from updateHovering_SetFromTouch, so it is
            // only refreshed here; returning skips the POI popup below.
            if (cUtil.isMobile() && mLinkedPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_TOUCH)
            {
                updateHovering_();
                
                //allow the smart box to disappear if we lose our hovering
                if (mCurrentHoverOnButton == null
                    || mCurrentHoverOnButton.isActive() == false
                    || mCurrentHoverOnButton.mParentWindow == null
                    || mCurrentHoverOnButton.mParentWindow.mIsActive == false)
                {
                    // Both hover fields are cleared so a later update does not reuse a vanished
                    // button.
                    mCurrentHoverOnWindow = null;
                    mCurrentHoverOnButton = null;
                    
                    setActive(false, true);
                }
                return;
            }
            else
            {
                // Hover is rebuilt from the current input every update, so a stale hover from
                // another input method never carries over.
                mCurrentHoverOnWindow = null;
                mCurrentHoverOnButton = null;

                if (mLinkedPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD)
                {
                    if (mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.mHotbar_IsHoldingBindButton_L2 == true
                        || mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.mHotbar_IsHoldingBindButton_R2 == true)
                    {
                        //this would conflict with the bind hotbar thing
                        setActive(false, true);
                        return;
                    }
                    
                    // With the joypad, the hover is whatever GUI navigation currently focuses.
                    mCurrentHoverOnWindow = mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.mGUINav_CurrentWindow;
                    mCurrentHoverOnButton = mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.mGUINav_CurrentButton;
                }
                else
                {
                    if (mLinkedPlayer.mInputManager_Mem.mHasKeyboardAndMouse)
                    {
                        // Mouse hit test; the result is written into both hover fields through the
                        // ref parameters, and they stay null when nothing is under the pointer.
                        mLinkedPlayer.mInputManager_Mem.hovering_GUI_GetIsOverWindow(null, mLinkedPlayer.mInputManager_Mem.mMousePos_UnityScreenPixels,
                            ref mCurrentHoverOnWindow, ref mCurrentHoverOnButton, cGUIManager.smartBox_GetWindows(),1.09f);
                    }
                }

                // This may hide the box when nothing matches, but the POI block below still runs
                // and can set new content and a new target.
                updateHovering_();
            }
        }

        //custom POI description popups in the world!
        if (mLinkedPlayer != null && mLinkedPlayer.mCurrentlyControllingEntity != null 
                                  && mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData != null
                                  &&  mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mInteractionManager != null && mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mInteractionManager.mCurrentEntry != null)
        {
            cInteractionManager_Entry tEntry = mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mInteractionManager.mCurrentEntry;
            
            if (tEntry.mMapObject != null && tEntry.mMapObject.mMapObjectData != null
                                          && tEntry.mMapObject.mMapObjectData.mBaseType == DBMapObject.BASETYPE_FASTTRAVEL)
            {
                // The POI id is read from the fast-travel object's first integer flag; getSafe may
                // return null, and then nothing is shown.
                cPOIData tData = DBPOI.getSafe(tEntry.mMapObject.getFlag_Int1());
                if (tData != null)
                {
                    setFromPOI(tData);

                    Vector2 tPos = cUtil.worldToScreenPosition(tEntry.mMapObject.transform.position);
                    // Raised by 10% of the screen height plus the content height; on a 1080-pixel
                    // screen that is 108 pixels plus the box height in screen units.
                    tPos.y += cUtil.screen_GetH() * 0.1f + cUtil.windowOrButtonPositionToScreen(mModularResize_CurrentY);
                
                    // The box goes 400 pixels further out on the object's side of the player, so
                    // it moves away from the player rather than over them.
                    if (tEntry.mMapObject.transform.position.x <
                        mLinkedPlayer.mCurrentlyControllingEntity.transform.position.x)
                    {
                        tPos.x -= 400f;
                    }
                    else
                    {
                        tPos.x += 400f;
                    }

                    setTargetPosition(tPos);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Checks the hovered window's type in order. Each matching case fills the content, sets the
    /// target to the hovered button and returns. A type mismatch, a wrong button class or a null
    /// lookup falls through to the hide at the end.
    /// </summary>
    public void updateHovering_()
    {
        if (mCurrentHoverOnWindow != null)
        {
            if (mCurrentHoverOnWindow is cWindow_Inventory)
            {
                if (mCurrentHoverOnButton != null
                    && mCurrentHoverOnButton is cGUIButton_InvSlot)
                {
                    cGUIButton_InvSlot tButton = (cGUIButton_InvSlot) mCurrentHoverOnButton;

                    setTargetPosition(tButton.mGameObject.transform.position);

                    // While the shop or shop-confirm window is active, an item with data also gets
                    // its sell price line.
                    if (mCurrentHoverOnWindow.mLinkedPlayer != null
                        && mCurrentHoverOnWindow.mLinkedPlayer.mPlayerWindow != null
                        && tButton.mLinkedItem != null
                        && tButton.mLinkedItem.mItemData != null
                        && ((mCurrentHoverOnWindow.mLinkedPlayer.mPlayerWindow.mWindow_Shop != null
                             && mCurrentHoverOnWindow.mLinkedPlayer.mPlayerWindow.mWindow_Shop.mIsActive)
                            ||
                            (mCurrentHoverOnWindow.mLinkedPlayer.mPlayerWindow.mWindow_ShopConfirm != null
                             && mCurrentHoverOnWindow.mLinkedPlayer.mPlayerWindow.mWindow_ShopConfirm.mIsActive)
                           )
                       )
                    {
                        // The sell price is for one unit, from the controlled entity's player data
                        // (null if no entity), and is truncated to int.
                        int tSellPrice = (int) cGameChanger.shop_GetSellPrice((mLinkedPlayer.mCurrentlyControllingEntity == null ? null : mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData), tButton.mLinkedItem.mItemData,
                            1, mCurrentHoverOnWindow.mLinkedPlayer.mPlayerWindow.getShopSourceCharacter());
                        
                        this.setFromItem(mCurrentHoverOnWindow, tButton.mLinkedItem, null, true, false, false, false,
                            cLanguage.GUI_SHOP_SELLPRICE_SMARTBOX(tSellPrice), false, false, -1);
                    }
                    else
                    {
                        this.setFromItem(mCurrentHoverOnWindow, tButton.mLinkedItem, null, true, false, false, false, null,
                            false, false, -1);
                    }

                    setTargetPosition(tButton.mGameObject.transform.position);
                    return;
                }
            }
            else if (mCurrentHoverOnWindow is cWindow_Equipment)
            {
                if (mCurrentHoverOnButton != null
                    && mCurrentHoverOnButton is cGUIButton_InvSlot)
                {
                    cGUIButton_InvSlot tButton = (cGUIButton_InvSlot) mCurrentHoverOnButton;

                    this.setFromItem(mCurrentHoverOnWindow, tButton.mLinkedItem, null, false, true, false, false, null,
                        false, false, -1);
                    
                    setTargetPosition(tButton.mGameObject.transform.position);
                    return;
                }
            }
            else if (mCurrentHoverOnWindow is cWindow_Shop)
            {
                if (mCurrentHoverOnButton != null)
                {
                    int tSlotID;
                    // Shop buttons may be buy buttons; the window maps them back to their
                    // inventory slot and writes the slot id.
                    cGUIButton_InvSlot tButt = ((cWindow_Shop) mCurrentHoverOnWindow).getInvSlotFromPotentialBuyButton(
                        mCurrentHoverOnButton, out tSlotID);

                    if (tButt != null)
                    {
                        // Empty slot: content is set but the method returns before
                        // setTargetPosition, so the previous target is kept.
                        if (tButt.mLinkedItem == null)
                        {
                            this.setFromItem(mCurrentHoverOnWindow, tButt.mLinkedItem, null,
                                false, false, true, false, null, false, false, -1);
                            return;
                        }
                        else
                        {
                            cShopData tShopData = ((cWindow_Shop) mCurrentHoverOnWindow).mCurrentlySyncedShopData;
                            // Locked shop items show the locked text with the extra flag set, and
                            // pass their slot id.
                            if (tShopData != null
                                && tShopData.isShopItemLocked(tButt.mLinkedItem))
                            {
                                //if the shop item is locked, show that in the smart box
                                this.setFromItem(mCurrentHoverOnWindow, tButt.mLinkedItem, null,
                                    false, false, true, false, cLanguage.GUI_SHOP_ITEMISLOCKED, 
                                    true, false, tSlotID);
                            }
                            else
                            {
                                this.setFromItem(mCurrentHoverOnWindow, tButt.mLinkedItem, null, false,
                                    false, true, false, null, false, false, tSlotID);
                            }
                        }

                        setTargetPosition(tButt.mGameObject.transform.position);
                        return;
                    }
                }
            }
            else if (mCurrentHoverOnWindow is cWindow_Enchanting)
            {
                if (mCurrentHoverOnButton != null
                    && mCurrentHoverOnButton is cGUIButton_InvSlot)
                {
                    cGUIButton_InvSlot tButton = (cGUIButton_InvSlot) mCurrentHoverOnButton;
                    
                    // An empty enchanting slot shows fixed help text, which differs between the
                    // item slot and the gem slots.
                    if (tButton.mLinkedItem == null)
                    {
                        if (tButton == ((cWindow_Enchanting) mCurrentHoverOnWindow).mButton_ItemToEnchant)
                        {
                            this.setAsText("Enchanting", "Place a weapon or piece of equipment here that you want to enchant with Power Gems");
                        }
                        else
                        {
                            this.setAsText("Enchanting", "Place Power Gems in these slots to apply to the equipment.");
                        }
                    }
                    else
                    {
                        string tDescPreferredOverrideIfEquipmentIsIncompatibleWithRecipe = null;
                        // Compatibility is checked only for gem slots that hold craftable data
                        // while an item to enchant is present; an incompatible gem gets the
                        // override description.
                        if (tButton != ((cWindow_Enchanting) mCurrentHoverOnWindow).mButton_ItemToEnchant)
                        {
                            if (tButton.mLinkedItem.mItemData.mCraftData_CanBeNull != null)
                            {
                                cItem tItemToEnchant = ((cWindow_Enchanting) mCurrentHoverOnWindow).mItemToEnchant;
                                if (tItemToEnchant != null &&
                                    DBRecipe.powerGem_IsCompatibleWithItem(tButton.mLinkedItem.mItemData, tItemToEnchant) == false)
                                {
                                    tDescPreferredOverrideIfEquipmentIsIncompatibleWithRecipe = cLanguage.CRAFT_ENCHANTMENT_INCOMPATIBLE;
                                }
                            }
                        }
                        
                        this.setFromItem(mCurrentHoverOnWindow, tButton.mLinkedItem, null, false,
                            false, true, false, tDescPreferredOverrideIfEquipmentIsIncompatibleWithRecipe, 
                            false, false, -1);
                    }

                    setTargetPosition(tButton.mGameObject.transform.position);
                    return;
                }
            }
            else if (mCurrentHoverOnWindow is cWindow_Crafting)
            {
                if (mCurrentHoverOnButton != null
                    && mCurrentHoverOnButton is cGUIButton_InvSlot)
                {
                    cGUIButton_InvSlot tButton = (cGUIButton_InvSlot) mCurrentHoverOnButton;

                    cWindow_Crafting tWindow_Crafting = (cWindow_Crafting) mCurrentHoverOnWindow;

                    // The result slot shows the recipe name only when the resolved recipe asks for
                    // it; crafting slots pass item data, not a live item.
                    if (tButton == tWindow_Crafting.mInvSlot_Result
                        && tWindow_Crafting.mRecipeResolvedCurrent != null
                        && tWindow_Crafting.mRecipeResolvedCurrent.mShowRecipeNameInResultItemSmartBox)
                    {
                        this.setFromItem(mCurrentHoverOnWindow, null, tButton.mLinkedItemData, false,
                            false, false, false, tWindow_Crafting.mRecipeResolvedCurrent.getName_ForJournal(), 
                            false, false, -1);
                    }
                    else
                    {
                        this.setFromItem(mCurrentHoverOnWindow, null, tButton.mLinkedItemData, false,
                            false, false, false, null, 
                            false, false, -1);
                    }

                    setTargetPosition(tButton.mGameObject.transform.position);
                    return;
                }
            }
            else if (mCurrentHoverOnWindow is cWindow_Message)
            {
                if (mCurrentHoverOnButton != null
                    && mCurrentHoverOnButton is cGUIButton_InvSlot)
                {
                    cGUIButton_InvSlot tButton = (cGUIButton_InvSlot) mCurrentHoverOnButton;

                    this.setFromItem(mCurrentHoverOnWindow, tButton.mLinkedItem, null, false,
                        false, false, true, null, false, false, -1);

                    setTargetPosition(tButton.mGameObject.transform.position);
                    return;
                }
            }
            else if (mCurrentHoverOnWindow is cWindow_Rewards)
            {
                if (mCurrentHoverOnButton != null
                    && mCurrentHoverOnButton is cGUIButton_InvSlot)
                {
                    cGUIButton_InvSlot tButton = (cGUIButton_InvSlot) mCurrentHoverOnButton;
                    // Reward slots pass both the live item and the item data.
                    this.setFromItem(mCurrentHoverOnWindow, tButton.mLinkedItem, tButton.mLinkedItemData, false,
                        false, false, true, null, false, false, -1);
                    
                    setTargetPosition(tButton.mGameObject.transform.position);
                    return;
                }
            }
            else if (mCurrentHoverOnWindow is cWindow_Journal)
            {
                if (mCurrentHoverOnButton != null)
                {
                    cWindow_Journal_Sub tJournalSub = ((cWindow_Journal) mCurrentHoverOnWindow).getJournalSub_FromGUIButton(mCurrentHoverOnButton);
                    // Journal entries count only while their GameObject is active.
                    if (tJournalSub != null && tJournalSub.mMainGameObject.activeSelf)
                    {
                        this.setFromJournal(tJournalSub, tJournalSub);
                        
                        setTargetPosition(mCurrentHoverOnButton.mGameObject.transform.position);
                        return;
                    }
                }
            }
            else if (mCurrentHoverOnWindow is cWindow_Ability)
            {
                if (mCurrentHoverOnButton != null)
                {
                    cWindow_Ability_Sub_Item tSI = ((cWindow_Ability) mCurrentHoverOnWindow).getAbilitySubItem_FromGUIButton(mCurrentHoverOnButton);
                    if (tSI != null && tSI.mMainGameObject.activeSelf)
                    {
                        this.setFromAbility(tSI);

                        setTargetPosition(mCurrentHoverOnButton.mGameObject.transform.position);
                        return;
                    }
                }
            }
            else if (mCurrentHoverOnWindow is cWindow_Attributes)
            {
                if (mCurrentHoverOnButton != null)
                {
                    cWindow_Attributes_Sub tSI = ((cWindow_Attributes) mCurrentHoverOnWindow).getAttributeSubItem_FromGUIButton(mCurrentHoverOnButton);
                    // Attribute entries have no active-object check, unlike journal and ability
                    // entries.
                    if (tSI != null)
                    {
                        this.setFromAttribute(tSI);
                        
                        setTargetPosition(mCurrentHoverOnButton.mGameObject.transform.position);
                        return;
                    }
                }
            }
            else if (mCurrentHoverOnWindow is cWindow_Fullmap)
            {
                if (mCurrentHoverOnButton != null)
                {
                    cGUIButton_MapCursor tButton = ((cWindow_Fullmap) mCurrentHoverOnWindow).getMapCursorOver_FromGUIButton(mCurrentHoverOnButton);
                    if (tButton != null)
                    {
                        // POI data wins over a fishing area; a cursor with neither still returns,
                        // which keeps the box showing whatever it showed before.
                        if (tButton.mLinkedPOIData != null)
                        {
                            setFromPOI(tButton.mLinkedPOIData);
                        
                            setTargetPosition(mCurrentHoverOnButton.mGameObject.transform.position);
                        }
                        else if (tButton.mLinkedFishingArea != null)
                        {
                            setFromFishingArea(tButton.mLinkedFishingArea);
                        
                            setTargetPosition(mCurrentHoverOnButton.mGameObject.transform.position);
                        }
                        return;
                    }
                }
            }
        }

        // No supported hover matched, so an active box hides.
        if (mIsActive)
        {
            setActive(false, true);
        }
    }
}
