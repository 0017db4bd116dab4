/*
 * Shows one cInventory as a paged 6 by 5 grid of slot buttons, either for the player's own items
 * or for another container. fullyInit runs once: it clones a template button into the grid, wires
 * joypad navigation and gives the page system syncToInventory as its page-turn callback.
 * syncToInventory(inv, ...) stores the inventory and its source object and can open the window.
 * The parameterless syncToInventory then fills each slot from the current page, recounts coins and
 * shows either the take-all button or the coin display. Clicks go to paging, close, take-all,
 * autosort, or a drag or context action on a slot.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Unity;
using UnityEngine.Profiling;

public class cWindow_Inventory : cWindow
{
    public GameObject mGameObject_TemplateInventoryButton;

    public const int INVENTORYWINDOWTYPE_PLAYER = 0;
    public const int INVENTORYWINDOWTYPE_OTHER = 1;
    /// <summary>
    /// Chooses the player or other layout. The subclasses set it in Awake, and fullyInit reads it
    /// for anchoring and joypad wiring, so it must be set before fullyInit runs.
    /// </summary>
    [NonSerialized] public int mInventoryWindowType = INVENTORYWINDOWTYPE_PLAYER;

    private int mSlots_X = 6;
    private int mSlots_Y = 5;
    /// <summary>
    /// Stays 0 until fullyInit sets it to 6 * 5 = 30; syncToInventory divides by it, which is why
    /// that method calls fullyInit before the division.
    /// </summary>
    int mPage_SlotsPerPage = 0;

    /// <summary>
    /// Added to the measured slot size to get the step between cells, so negative values make
    /// neighbouring slots overlap slightly.
    /// </summary>
    float mInventorySlotSpacingOffsetX = -0.25f;
    float mInventorySlotSpacingOffsetY = -0.25f;

    TextMeshProUGUI mTMP_Title = null;

    /// <summary>
    /// Child "arrow" of the take-all button; it is shown only while the synced inventory has items
    /// to take.
    /// </summary>
    Transform mTransform_TakeAllArrow = null;

    cGUIButton mButton_Coin = null;

    cGUIButton mButton_Close = null;
    public cGUIButton mButton_TakeAll = null;
    /// <summary>
    /// Row-major: index = y * mSlots_X + x. The array index is the slot's on-screen cell, while
    /// each button's mSlotPosition is the inventory slot index it shows on the current page.
    /// </summary>
    cGUIButton_InvSlot[] mButton_InventorySlot = null;

    /// <summary>
    /// Inventory being displayed; while it is null the parameterless syncToInventory returns
    /// without touching the slots.
    /// </summary>
    public cInventory mCurrentSyncedInventory = null;

    /// <summary>
    /// Object the inventory was opened from; requestClose plays its chest-close animation and then
    /// hides the window.
    /// </summary>
    [NonSerialized] public cMapObject mSource_MapObject = null;

    public cGUIPageSystem mPageSystem = new cGUIPageSystem();

    public cGUIModule_CanvasGroupFader mCanvasFaderOnPageTurn = null;

    cGUIButton mButton_AutoSort = null;

    public Transform mT_Button_Autosort = null;

    public UnityEngine.UI.Image mKeySprite_PageL = null;
    public Image mKeySprite_PageR = null;

    public override void fullyInit()
    {
        // syncToInventory calls this on every refresh, so this flag makes all later calls return
        // at once.
        if (mHasFullyInit) { return; }
        mHasFullyInit = true;

        // Player windows anchor at the right edge (1), other windows at the left (0), both centred
        // vertically.
        mPositionAnchorX = isPlayerWindow() ? 1 : 0;
        mPositionAnchorY = 0.5f;
        windowPosition_Set();

        backdrop_Create(transform.Find("backdrop"));
        mButton_Close = button_CreateFromUIImageTransform(transform.Find("buttonClose"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);
        mButton_AutoSort = button_CreateFromUIImageTransform(mT_Button_Autosort, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
        mButton_TakeAll = button_CreateFromUIImageTransform(transform.Find("buttonTakeAll"));
        if (mButton_TakeAll != null)
        {
            // Hidden until syncToInventory decides whether this inventory may offer take-all.
            mButton_TakeAll.setActive(false);
            mTransform_TakeAllArrow = mButton_TakeAll.mGameObject.transform.Find("arrow");
        }

        mButton_Coin = button_CreateFromUIImageTransform(transform.Find("coin"), null, BUTTONTYPE_EXTERNAL);

        Transform namebarText = transform.Find("imgNamebar/text");
        if (namebarText != null)
        {
            mTMP_Title = namebarText.GetComponent<TextMeshProUGUI>();
        }

        // Because syncToInventory is the callback, turning a page refills the slots with the new
        // page's items.
        mPageSystem.initFromWindowFullyInit(this, mCanvasFaderOnPageTurn, null, syncToInventory);
        mPageSystem.setKeySprites(mKeySprite_PageL, mKeySprite_PageR);

        mPage_SlotsPerPage = (mSlots_X * mSlots_Y);

        mButton_InventorySlot = new cGUIButton_InvSlot[mSlots_X * mSlots_Y];
        int buttonCounter = 0;
        GameObject tempButtonGO = null;
        float xOffsetAverage = 0;
        float yOffsetAverage = 0;
        for (int y = 0; y < mSlots_Y; y++)
        {
            for (int x = 0; x < mSlots_X; x++)
            {
                // The first cell reuses the template itself instead of a clone, and its measured
                // size sets the grid step. For example, a slot 40 wide gives a step of 39.75, so
                // cell x = 2 sits 79.5 to the right of the template.
                if (x == 0 && y == 0)
                {
                    mButton_InventorySlot[buttonCounter] = button_CreateFromUIImageTransform_AsInvSlot(mGameObject_TemplateInventoryButton.transform);
                    Vector2 slotSize = mButton_InventorySlot[buttonCounter].getRectSize_Slow_ForManualButtonPlacement();
                    xOffsetAverage = slotSize.x + mInventorySlotSpacingOffsetX;
                    yOffsetAverage = slotSize.y + mInventorySlotSpacingOffsetY;
                }
                else
                {
                    tempButtonGO = GameObject.Instantiate(mGameObject_TemplateInventoryButton, mGameObject_TemplateInventoryButton.transform.parent);
                    // Rows go downward, so y is applied as a negative offset from the template's
                    // position.
                    tempButtonGO.transform.localPosition = mGameObject_TemplateInventoryButton.transform.localPosition + new Vector3(xOffsetAverage * x, -yOffsetAverage * y, 0);
                    mButton_InventorySlot[buttonCounter] = button_CreateFromUIImageTransform_AsInvSlot(tempButtonGO.transform);
                }

                // Moves each slot to the front of the sibling list, so it is drawn before the
                // siblings already there.
                mButton_InventorySlot[buttonCounter].mGameObject.transform.SetAsFirstSibling();
                mButton_InventorySlot[buttonCounter].mLinkedWindow = this;
                // This starting value equals the grid index; the sub-item sync methods overwrite
                // it with the page's inventory slot index.
                mButton_InventorySlot[buttonCounter].mSlotPosition = buttonCounter;
                buttonCounter++;
            }
        }

        buttons_RecalcAllPixelSizes();

        // Must run after every slot and button exists, because the mapping links them to each
        // other. It also reads mLinkedPlayer, so the player has to be linked before fullyInit.
        joypad_SetupMapping();

        initLayout();
    }

    public void initLayout()
    {
    }



    /// <summary>
    /// The bounds check is on the flat index only, so for example x = 6, y = 0 gives index 6, the
    /// first cell of row 1. Only indexes below 0 or at 30 and above return null.
    /// </summary>
    public cGUIButton_InvSlot getInvButtonFromXY(int xIn, int yIn)
    {
        int index = (yIn * mSlots_X) + xIn;
        if (index >= 0 && index < mButton_InventorySlot.Length)
        {
            return mButton_InventorySlot[index];
        }
        return null;
    }

    public bool isPlayerWindow()
    {
        return (mInventoryWindowType == INVENTORYWINDOWTYPE_PLAYER);
    }

    /// <summary>
    /// Refreshes from the stored inventory and slides the window in. A window showing another
    /// container also asks the player window to bring up its inventory alongside.
    /// </summary>
    public override void onActivated()
    {
        syncToInventory(mCurrentSyncedInventory);

        windowPosition_SetAutoMove_FromOffscreenToOnScreen();

        if (isPlayerWindow() == false)
        {
            mLinkedPlayer.mPlayerWindow.requestWindow_Inventory(this);
        }
    }

    public override void onDeactivated()
    {
        if (mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null)
        {
            mLinkedPlayer.mPlayerWindow.closeNotify(this);
        }
    }

    /// <summary>
    /// When focus arrives from another window, the player window picks its top-left slot and the
    /// other window picks its top-right slot (x = 5, y = 0). Otherwise both pick the first slot,
    /// except that speedrun mode focuses take-all for a non-bank container.
    /// </summary>
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        if (isFromADifferentWindow)
        {
            if (isPlayerWindow())
            {
                if (mButton_InventorySlot != null && mButton_InventorySlot[0] != null)
                {
                    return mButton_InventorySlot[0];
                }
            }
            else
            {
                return getInvButtonFromXY(mSlots_X - 1, 0);
            }
        }
        else
        {
            if (cGameSettings.MODE_SPEEDRUN && isPlayerWindow() == false && mCurrentSyncedInventory != null && mCurrentSyncedInventory.mIsBank == false && mButton_TakeAll != null)
            {
                return mButton_TakeAll;
            }

            if (mButton_InventorySlot != null && mButton_InventorySlot[0] != null)
            {
                return mButton_InventorySlot[0];
            }
        }

        return null;
    }

    /// <summary>
    /// Links each slot's up, down, left and right neighbours. The top row goes up to close. Down
    /// from the bottom row leads to the page buttons, with columns 0 to 2 (x &lt; 6 / 2) going to
    /// previous and columns 3 to 5 to next. The two layouts differ at the edges: the player grid
    /// leaves through its left edge to the windows on the left and wraps right to column 0, while
    /// the other grid wraps left to its last column and leaves through its right edge.
    /// </summary>
    private void joypad_SetupMapping()
    {
        if (isPlayerWindow())
        {
            joypad_CreateExtension();

            for (int x = 0; x < mSlots_X; x++)
            {
                for (int y = 0; y < mSlots_Y; y++)
                {
                    cGUIButton button = getInvButtonFromXY(x, y);
                    button.joypad_CreateExtension(0.8f, 0.6f);
                    if (y == 0)
                    {
                        button.mExtension_Joypad.setU(mButton_Close);
                    }
                    else
                    {
                        button.mExtension_Joypad.setU(getInvButtonFromXY(x, y - 1));
                    }
                    if (y >= mSlots_Y - 1)
                    {
                        button.mExtension_Joypad.setD(x < mSlots_X / 2 ? mPageSystem.mButton_PagePrev : mPageSystem.mButton_PageNext);
                    }
                    else
                    {
                        button.mExtension_Joypad.setD(getInvButtonFromXY(x, y + 1));
                    }
                    if (x == 0)
                    {
                        button.mExtension_Joypad.setL(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToLeft);
                    }
                    else
                    {
                        button.mExtension_Joypad.setL(getInvButtonFromXY(x - 1, y));
                    }
                    if (x >= mSlots_X - 1)
                    {
                        button.mExtension_Joypad.setR(getInvButtonFromXY(0, y));
                    }
                    else
                    {
                        button.mExtension_Joypad.setR(getInvButtonFromXY(x + 1, y));
                    }
                }
            }

            // Page and close buttons join the loop around the grid. Previous page leads up to cell
            // (1, last row) and down to autosort and close, and next page leads up to cell (4,
            // last row).
            mPageSystem.mButton_PagePrev
                .joypad_CreateExtension(0.8f, 0.6f)
                .setU(getInvButtonFromXY(1, mSlots_Y - 1))
                .setD(mButton_AutoSort, mButton_Close)
                .setR(mPageSystem.mButton_PageNext)
                .setL(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToLeft);
            mPageSystem.mButton_PageNext
                .joypad_CreateExtension(0.8f, 0.6f)
                .setU(getInvButtonFromXY(mSlots_X - 2, mSlots_Y - 1))
                .setD(mButton_Close)
                .setR(mPageSystem.mButton_PagePrev)
                .setL(mPageSystem.mButton_PagePrev);
            mButton_Close
                .joypad_CreateExtension(0.8f, 0.6f)
                .setU(mPageSystem.mButton_PageNext)
                .setD(getInvButtonFromXY(0, 0))
                .setR(getInvButtonFromXY(0, 0))
                .setL(mButton_AutoSort);

            // Only this player branch checks autosort for null; the other branch below uses it
            // directly.
            if (mButton_AutoSort != null)
            {
                mButton_AutoSort
                    .joypad_CreateExtension(0.8f, 0.6f)
                    .setU(mPageSystem.mButton_PageNext)
                    .setD(getInvButtonFromXY(0, 0))
                    .setR(mButton_Close)
                    .setL(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToLeft);
            }
        }
        else
        {
            joypad_CreateExtension();

            for (int x = 0; x < mSlots_X; x++)
            {
                for (int y = 0; y < mSlots_Y; y++)
                {
                    cGUIButton button = getInvButtonFromXY(x, y);
                    button.joypad_CreateExtension(0.8f, 0.6f);
                    if (y == 0)
                    {
                        button.mExtension_Joypad.setU(mButton_Close);
                    }
                    else
                    {
                        button.mExtension_Joypad.setU(getInvButtonFromXY(x, y - 1));
                    }

                    if (y >= mSlots_Y - 1)
                    {
                        button.mExtension_Joypad.setD(x < mSlots_X / 2 ? mPageSystem.mButton_PagePrev : mPageSystem.mButton_PageNext);
                    }
                    else
                    {
                        button.mExtension_Joypad.setD(getInvButtonFromXY(x, y + 1));
                    }

                    if (x == 0) { button.mExtension_Joypad.setL(getInvButtonFromXY(mSlots_X - 1, y)); } else { button.mExtension_Joypad.setL(getInvButtonFromXY(x - 1, y)); }
                    if (x >= mSlots_X - 1)
                    {
                        // The last column offers the windows to the right first and gives the
                        // row's first slot as a second target.
                        button.mExtension_Joypad.setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight, getInvButtonFromXY(0, y));
                    }
                    else
                    {
                        button.mExtension_Joypad.setR(getInvButtonFromXY(x + 1, y));
                    }
                }
            }

            mPageSystem.mButton_PagePrev
                .joypad_CreateExtension(0.8f, 0.6f)
                .setU(getInvButtonFromXY(1, mSlots_Y - 1))
                .setD(mButton_Close)
                .setR(mPageSystem.mButton_PageNext)
                .setL(mPageSystem.mButton_PageNext);
            mPageSystem.mButton_PageNext
                .joypad_CreateExtension(0.8f, 0.6f)
                .setU(getInvButtonFromXY(mSlots_X - 2, mSlots_Y - 1))
                .setD(mButton_TakeAll, mButton_AutoSort, mButton_Close)
                .setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight, mPageSystem.mButton_PagePrev)
                .setL(mPageSystem.mButton_PagePrev);
            mButton_Close
                .joypad_CreateExtension(0.8f, 0.6f)
                .setU(mPageSystem.mButton_PagePrev)
                .setD(getInvButtonFromXY(0, 0))
                .setR(mButton_AutoSort)
                .setL(getInvButtonFromXY(0, 0));
            mButton_AutoSort
                .joypad_CreateExtension(0.8f, 0.6f)
                .setU(mPageSystem.mButton_PageNext)
                .setD(getInvButtonFromXY(0, 0))
                .setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight, mButton_TakeAll)
                .setL(mButton_Close);
            mButton_AutoSort.mExtension_Joypad.mPrioritiseButtonsOverWindows = true;
            mButton_TakeAll
                .joypad_CreateExtension(0.8f, 0.6f)
                .setU(mPageSystem.mButton_PageNext)
                .setD(getInvButtonFromXY(0, 0))
                .setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight)
                .setL(mButton_AutoSort);
        }
    }

    /// <summary>
    /// "DONTSETTITLE" is a marker meaning the title is left unchanged. The page resets to 0 only
    /// when a closed window is being opened now, so an open window keeps its page. setActive comes
    /// before the refill because the refill returns early while the window is inactive.
    /// </summary>
    public void syncToInventory(cInventory invIn, bool setActiveNow = false, string titleIn = "DONTSETTITLE", cMapObject source_MapObjectIn = null)
    {
        mCurrentSyncedInventory = invIn;
        mSource_MapObject = source_MapObjectIn;

        if (mIsActive == false && setActiveNow == true)
        {
            mPageSystem.setCurrentPage(0, false);
        }

        if (setActiveNow)
        {
            setActive(true);
        }

        syncToInventory();

        if (mTMP_Title && titleIn != "DONTSETTITLE")
        {
            mTMP_Title.text = titleIn;
        }
    }

    /// <summary>
    /// Does nothing while the window is inactive or has no inventory. It forces the smart boxes to
    /// resync, runs fullyInit so the per-page count is set, then fills the slots, the coin count
    /// and the take-all state.
    /// </summary>
    public void syncToInventory()
    {
        if (mIsActive == false)
        {
            return;
        }

        if (mCurrentSyncedInventory == null)
        {
            return;
        }

        if (mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null && mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
        {
            mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
        }

        fullyInit();
        // Integer division keeps one empty page after the last occupied one. For example, a
        // highest slot index of 29 gives 29 / 30 + 2 = 2 pages, and 30 gives 3.
        mPageSystem.setMaxPages(mCurrentSyncedInventory.getHighestSlotIndex() / mPage_SlotsPerPage + 2);

        cPlayerData playerData = null;
        // Only the player window passes player data to the slots. Other windows pass null, which
        // also skips the achievement notice below.
        if (isPlayerWindow())
        {
            playerData = mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData;
        }

        // While the enchanting window is open, the slot fill also marks items that enchanting is
        // already using.
        if (mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null && mLinkedPlayer.mPlayerWindow.mWindow_Enchanting != null && (mLinkedPlayer.mPlayerWindow.mWindow_Enchanting.mIsActive))
        {
            syncToInventory_Sub_Items_Special_Enchanting(playerData);
        }
        else
        {
            syncToInventory_Sub_Items_Normal(playerData);
        }

        // The currency is recounted before mCurrencyCount is read, so the coin text matches the
        // slots just filled.
        mCurrentSyncedInventory.forceCountCurrency();
        long currentCoins = mCurrentSyncedInventory.mCurrencyCount;

        if (mButton_Coin != null)
        {
            mButton_Coin.setText(cUtil.longToFormattedString(currentCoins));
        }

        if (playerData != null)
        {
            if (DBAchievement.mInstance != null)
            {
                DBAchievement.mInstance.notify_ItemCurrencyCount(mLinkedPlayer.mCurrentlyControllingEntity, currentCoins);
            }
        }

        // A non-bank container shows take-all instead of coins, clickable and with its arrow only
        // when it has items. All other cases show coins and hide take-all, but only when a coin
        // button exists.
        if (mButton_TakeAll != null && isPlayerWindow() == false && mCurrentSyncedInventory.mIsBank == false)
        {
            mButton_TakeAll.setActive(true);

            if (mCurrentSyncedInventory.hasAnyItems_Slow())
            {
                mButton_TakeAll.setClickEnabled(true, Color.white);
                if (mTransform_TakeAllArrow)
                {
                    mTransform_TakeAllArrow.gameObject.SetActive(true);
                }
            }
            else
            {
                mButton_TakeAll.setClickEnabled(false, cColor.mColor_ButtonGreyedOut_SolidAlpha);
                if (mTransform_TakeAllArrow)
                {
                    mTransform_TakeAllArrow.gameObject.SetActive(false);
                }
            }

            if (mButton_Coin != null)
            {
                mButton_Coin.setActive(false);
            }
        }
        else
        {
            if (mButton_Coin != null)
            {
                if (mButton_TakeAll != null)
                {
                    mButton_TakeAll.setActive(false);
                }
                mButton_Coin.setActive(true);
            }
        }

        mPageSystem.setText();
    }

    void syncToInventory_Sub_Items_Normal(cPlayerData playerData)
    {
        // The page selects the inventory slot range. For example, page 2 starts at 2 * 30 = 60, so
        // buttons 0 to 29 show slot indexes 60 to 89.
        int pageStartIndex = mPageSystem.getCurrentPage() * mPage_SlotsPerPage;
        int bindex = 0;

        for (int i = 0; i < mButton_InventorySlot.Length; i++)
        {
            bindex = pageStartIndex + i;

            mButton_InventorySlot[i].mSlotPosition = bindex;
            mButton_InventorySlot[i].mLinkedItem = mCurrentSyncedInventory.findItemWithSlotIndex(bindex);
            mButton_InventorySlot[i].setFromItem(mButton_InventorySlot[i].mLinkedItem, playerData);
        }
    }

    /// <summary>
    /// Same fill as the normal variant; in addition, each item the enchanting window uses in any of
    /// its slots gets a full cooldown overlay.
    /// </summary>
    void syncToInventory_Sub_Items_Special_Enchanting(cPlayerData playerData)
    {
        cWindow_Enchanting enchantingWindow = mLinkedPlayer.mPlayerWindow.mWindow_Enchanting;

        int pageStartIndex = mPageSystem.getCurrentPage() * mPage_SlotsPerPage;
        int bindex = 0;

        for (int i = 0; i < mButton_InventorySlot.Length; i++)
        {
            bindex = pageStartIndex + i;

            mButton_InventorySlot[i].mSlotPosition = bindex;
            mButton_InventorySlot[i].mLinkedItem = mCurrentSyncedInventory.findItemWithSlotIndex(bindex);
            mButton_InventorySlot[i].setFromItem(mButton_InventorySlot[i].mLinkedItem, playerData);

            if (mButton_InventorySlot[i].mLinkedItem != null)
            {
                if (enchantingWindow.isItemBeingUsedInAnySlot(mButton_InventorySlot[i].mLinkedItem))
                {
                    mButton_InventorySlot[i].setCooldown_AsFull_DontUpdate();
                }
            }
        }
    }

    public void requestClose()
    {
        if (mSource_MapObject != null)
        {
            mSource_MapObject.animPlay_ChestClose();
        }
        setActive(false);
    }

    /// <summary>
    /// Checks run in a fixed order. L1 and R1 turn the page whatever button they arrive on. Then
    /// come close, the page buttons, take-all, autosort, and finally the slots. On a slot, a left
    /// click, a touch or a joypad drag starts a drag, and any other input runs the slot's context
    /// action. Returns false when nothing matched.
    /// </summary>
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        if (clickInfoIn.mJoypad != null)
        {
            if (clickInfoIn.mJoypad_L1)
            {
                mPageSystem.page_Change(-1);
                return true;
            }
            if (clickInfoIn.mJoypad_R1)
            {
                mPageSystem.page_Change(1);
                return true;
            }
        }

        if (bIn == mButton_Close)
        {
            requestClose();

            sfx_PlayGenericBack();

            return true;
        }
        if (mPageSystem.button_HandleClick(bIn))
        {
            return true;
        }
        // Triangle triggers this from any button, but items are taken only when take-all is
        // visible and this is not the player window. After taking, the window closes.
        if (bIn == mButton_TakeAll || clickInfoIn.mJoypad_Triangle)
        {
            if (mButton_TakeAll.isActive() && !isPlayerWindow())
            {
                cGameChanger.item_RequestTakeFromOtherInventoryGUI_ALLITEMS(mCurrentSyncedInventory, mLinkedPlayer.mCurrentlyControllingEntity);

                requestClose();
                sfx_PlayGenericBack();

                return true;
            }
        }

        if (bIn == mButton_AutoSort)
        {
            cGameChanger.inventory_Autosort(mCurrentSyncedInventory, this);
            return true;
        }

        for (int i = 0; i < mButton_InventorySlot.Length; i++)
        {
            if (mButton_InventorySlot[i] == bIn)
            {
                if (clickInfoIn.mMouse_LeftClick || clickInfoIn.mTouch != null || clickInfoIn.mJoypad_Drag)
                {
                    mLinkedPlayer.mDragAndDropManager.setDrag_FromInventory(clickInfoIn, mCurrentSyncedInventory, mButton_InventorySlot[i].mLinkedItem, mButton_InventorySlot[i]);
                }
                else
                {
                    cGameChanger.item_ClickContext_FromInventoryOnly_RequestProcess(this, mButton_InventorySlot[i].mLinkedItem, mLinkedPlayer, clickInfoIn.mJoypad != null);
                }
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Cancel or back behaves like the close button: it closes the chest animation and window and
    /// plays the back sound.
    /// </summary>
    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
        requestClose();
        sfx_PlayGenericBack();
    }
    public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
    {

    }
}
