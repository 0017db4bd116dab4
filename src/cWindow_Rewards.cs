/*
 * Shows a player's pending rewards one page per reward and lets them pick one of the current
 * reward's actions before submitting it. fullyInit builds the title, description, close and submit
 * buttons, the page system and one option slot per child of the choice container, then wires
 * joypad navigation between them. setActive_OnlyIfHasRewards opens the window, and sync rebuilds
 * the page from the linked player's pending rewards. Opening, page turns and option clicks all
 * call sync again. The selected index is shared by click handling, sync and submit, which passes
 * the chosen option to cGameChanger.reward_RequestProcessChoose.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;
using Spine;

public class cWindow_Rewards : cWindow
{   public static cWindow_Rewards    mSpecificClassInstance          = null;

    private TextMeshProUGUI          mText_Title                     = null;
    private TextMeshProUGUI          mText_RewardDescription         = null;
    private cGUIButton               mButton_Submit                  = null;
    private cGUIButton               mButton_Close                   = null;
    private cGUIPageSystem           mPageSystem                     = new cGUIPageSystem();
    private GameObject               mPageSystem_MainGameObject      = null;
    public Image                     mKeySprite_PageL                = null;
    public Image                     mKeySprite_PageR                = null;

    /// <summary>
    /// Index of the chosen action on the current page, or -1 for none; getOptionSafe turns -1 into
    /// null, and sync greys out the submit button while it is -1.
    /// </summary>
    private int                      mRewardOptionCurrentlySelected  = -1;
    /// <summary>
    /// One slot per child of choiceContainer; slot i shows action i of the current reward.
    /// </summary>
    private cWindow_Rewards_Option[] mRewardOptionArray              = null;

    /// <summary>
    /// Reward shown on the current page; cleared again in onDeactivated.
    /// </summary>
    public  cReward                  mCurrentlySyncedReward = null;

    public  cGUIModule_CanvasGroupFader mCanvasFaderOnPageTurn = null;

    void Awake()
    {   mOriginalLocalScale   = transform.localScale;
        // The instance that awoke last becomes the global one; OnDestroy only clears it if it
        // still points here.
        mSpecificClassInstance = this;
        mWindowType            = cWindow.WINDOWTYPE_CRITICAL;
    }

    /// <summary>
    /// The window starts hidden and is shown later through setActive.
    /// </summary>
    void Start()
    {   gameObject.SetActive(false);
    }

    public override void fullyInit()
    {   if (mHasFullyInit == true)
        {   return;
        }
        // Set before any work so later calls, including the one at the start of each sync, return
        // immediately.
        mHasFullyInit = true;

        mPositionAnchorX = 0.5f;
        mPositionAnchorY = 0.4f;
        windowPosition_Set();

        backdrop_Create(transform.Find("backdrop"), null);

        mButton_Close =                    button_CreateFromUIImageTransform(transform.Find("buttonClose"        ), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);
        mButton_Submit =                   button_CreateFromUIImageTransform(transform.Find("buttonSubmit"       ), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_CONFIRM);

        Transform tempCheckForText = null;

        tempCheckForText = transform.Find("imgNamebar/text");
        if (tempCheckForText != null)
        {   mText_Title = tempCheckForText.GetComponent<TextMeshProUGUI>();
        }

        tempCheckForText = transform.Find("textRewardDescription");
        if (tempCheckForText != null)
        {   mText_RewardDescription = tempCheckForText.GetComponent<TextMeshProUGUI>();
        }

        // Requires a child named pageSystem; Transform.Find returns null otherwise and .gameObject
        // would throw.
        mPageSystem_MainGameObject = transform.Find("pageSystem").gameObject;
        mPageSystem.initFromWindowFullyInit(this, mCanvasFaderOnPageTurn, mPageSystem_MainGameObject.transform, null);
        mPageSystem.setKeySprites(mKeySprite_PageL, mKeySprite_PageR);

        Transform tempContainer = transform.Find("choiceContainer");
        // The slot count comes from the prefab; joypad_SetupMapping indexes slots 0 to 2, so at
        // least three children are needed.
        mRewardOptionArray = new cWindow_Rewards_Option[tempContainer.childCount];

        for (int i = 0; i < mRewardOptionArray.Length; i ++)
        {   mRewardOptionArray[i] = new cWindow_Rewards_Option(i);

            Transform tempChoice = tempContainer.GetChild(i);

            mRewardOptionArray[i].mGameObjectMain   = tempChoice.gameObject;
            // Each choice child must contain text_Normal, text_TalkingAboutItem, buttonItemSlot,
            // buttonConfirm and bkg.
            mRewardOptionArray[i].mText_Normal      = tempChoice.Find("text_Normal"         ).GetComponent<TextMeshProUGUI>();
            mRewardOptionArray[i].mText_TalkingAboutItem = tempChoice.Find("text_TalkingAboutItem").GetComponent<TextMeshProUGUI>();
            mRewardOptionArray[i].mInvSlot          = button_CreateFromUIImageTransform_AsInvSlot(tempChoice.Find("buttonItemSlot"   ), null, cWindow.AUDIOTYPE_NORMALCLICK);
            mRewardOptionArray[i].mButtonSelect     = button_CreateFromUIImageTransform(tempChoice.Find("buttonConfirm"     ), null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
            mRewardOptionArray[i].mButtonBackdrop   = button_CreateFromUIImageTransform(tempChoice.Find("bkg"               ), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
        }

        // The first sync after opening replaces this with cLanguage.REWARD_WINDOW_TITLE.
        setTitle("Rewards");

        buttons_RecalcAllPixelSizes();
        // Runs last because the mapping references the close, submit, page and option buttons
        // created above.
        joypad_SetupMapping();
    }

    private void OnDestroy()
    {   if (mSpecificClassInstance == this)
        {   mSpecificClassInstance = null;
        }
    }
    
    /// <summary>
    /// Returns null for -1 or any out-of-range index, so submitting with nothing selected passes
    /// null on.
    /// </summary>
    private cWindow_Rewards_Option getOptionSafe(int indexIn)
    {   if (indexIn < 0 || indexIn >= mRewardOptionArray.Length)
        {   return null;
        }
        return mRewardOptionArray[indexIn];
    }

    public void setActive_OnlyIfHasRewards(cPlayer p, bool showMessageIsNot)
    {   mLinkedPlayer = p;
        if (mLinkedPlayer == null
        ||  mLinkedPlayer.mCurrentlyControllingEntity == null
        ||  mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData == null
        )
        {   return;
        }

        // With no rewards pending the window stays closed; the error message appears only when the
        // caller asks for it.
        if (mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mRewardsPending_Total <= 0)
        {   if (showMessageIsNot == true)
            {   cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(mLinkedPlayer, cLanguage.REWARD_YOUDONTHAVEANYREWARDS, null);
            }
            return;
        }

        // sync returns at once while mIsActive is false, so the window is activated before the
        // first sync.
        setActive(true, true);
        sync(true, true);
    }

    public void setTitle(string s)
    {   if (mText_Title != null)
        {   mText_Title.text = s;
        }
    }

    public override void onActivated()
    {   cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_REWARDS_WINDOW, true);
        
        windowPosition_SetAutoMove_FromOffscreenToOnScreen();
    }

    public override void onDeactivated()
    {   cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_REWARDS_WINDOW, false);

        mCurrentlySyncedReward = null;

        if (mLinkedPlayer != null
        &&  mLinkedPlayer.mPlayerWindow != null
        )
        {   mLinkedPlayer.mPlayerWindow.closeNotify(this);
        }
    }

    /// <summary>
    /// Joypad focus starts on the first option's select button when it is active, otherwise on the
    /// close button.
    /// </summary>
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow=false, bool forceFromJoypadReEnterGame=false)
    {   if (mRewardOptionArray != null
        &&  mRewardOptionArray[0] != null
        &&  mRewardOptionArray[0].mButtonSelect.isActive()
        )
        {   return mRewardOptionArray[0].mButtonSelect;
        }

        return mButton_Close;
    }

    /// <summary>
    /// For every option, up leads to close. Down leads to a page button, with submit and close
    /// listed after it. Left and right step through neighbouring options and wrap around. The page,
    /// submit and close buttons then link back into the options.
    /// </summary>
    private void joypad_SetupMapping()
    {   joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

        for (int i = 0; i < mRewardOptionArray.Length; i ++)
        {   mRewardOptionArray[i].mButtonSelect.joypad_CreateExtension(0.8f, 0.6f).setU(mButton_Close);

            // With four slots, slots 0 and 1 lead down to PagePrev and slots 2 and 3 lead down to
            // PageNext.
            if (i < mRewardOptionArray.Length/2)
            {   mRewardOptionArray[i].mButtonSelect.mExtension_Joypad.setD(mPageSystem.mButton_PagePrev, mButton_Submit, mButton_Close);
            }
            else
            {   mRewardOptionArray[i].mButtonSelect.mExtension_Joypad.setD(mPageSystem.mButton_PageNext, mButton_Submit, mButton_Close);
            }

            if (i == 0)
            {   mRewardOptionArray[i].mButtonSelect.mExtension_Joypad.setL_ArraySize(mRewardOptionArray.Length - 1);

                int indexSafe = 0;
                // Slot 0's left targets run from the last slot backwards; with four slots that
                // gives slots 3, 2 and 1 in an array of size 3.
                for (int x = mRewardOptionArray.Length-1; x > 0; x --)
                {   mRewardOptionArray[i].mButtonSelect.mExtension_Joypad.mButtonL[indexSafe++] = mRewardOptionArray[x].mButtonSelect;
                }
            }
            else
            {   mRewardOptionArray[i].mButtonSelect.mExtension_Joypad.setL(mRewardOptionArray[i - 1].mButtonSelect);
            }

            // The last slot wraps right to slot 0; the others list slot 0 after their right-hand
            // neighbour.
            if (i+1 >= mRewardOptionArray.Length)
            {   mRewardOptionArray[i].mButtonSelect.mExtension_Joypad.setR(mRewardOptionArray[0].mButtonSelect);
            }
            else
            {   mRewardOptionArray[i].mButtonSelect.mExtension_Joypad.setR(mRewardOptionArray[i + 1].mButtonSelect, mRewardOptionArray[0].mButtonSelect);
            }
        }

        // The fixed indices 0, 1 and 2 rely on at least three option slots.
        mPageSystem.mButton_PagePrev.joypad_CreateExtension(0.8f, 0.6f    ).setU(mRewardOptionArray[0].mButtonSelect, mRewardOptionArray[1].mButtonSelect).setD(mButton_Submit, mButton_Close).setL(mPageSystem.mButton_PageNext).setR(mPageSystem.mButton_PageNext);
        mPageSystem.mButton_PageNext.joypad_CreateExtension(0.8f, 0.6f   ).setU(mRewardOptionArray[2].mButtonSelect, mRewardOptionArray[1].mButtonSelect, mRewardOptionArray[0].mButtonSelect).setD(mButton_Submit, mButton_Close).setL(mPageSystem.mButton_PagePrev).setR(mPageSystem.mButton_PagePrev);
        mButton_Submit.joypad_CreateExtension(0.8f, 0.6f                 ).setU(mPageSystem.mButton_PageNext, mRewardOptionArray[1].mButtonSelect, mRewardOptionArray[0].mButtonSelect).setD(mButton_Close);
        mButton_Close.joypad_CreateExtension(0.8f, 0.6f                  ).setU(mButton_Submit, mRewardOptionArray[1].mButtonSelect, mRewardOptionArray[0].mButtonSelect).setD(mRewardOptionArray[1].mButtonSelect, mRewardOptionArray[0].mButtonSelect);
    }

    /// <summary>
    /// Rebuilds the current page. isFirstTimeSinceOpening resets the title and jumps to page 0;
    /// isFreshlySelectedReward resets the option selection. Closes the window when nothing is
    /// pending or the page's reward is null.
    /// </summary>
    public void sync(bool isFirstTimeSinceOpening, bool isFreshlySelectedReward)
    {   if (mIsActive == false)
        {   return;
        }

        if (mLinkedPlayer == null)
        {   return;
        }

        if (mLinkedPlayer != null
        &&  mLinkedPlayer.mPlayerWindow != null
        &&  mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null
        )
        {   mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
        }

        // Lets sync run even if the window was never initialised.
        fullyInit();

        cPlayerData tempPlayerData = mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData;

        // Closes the window once the player has no pending rewards.
        if (tempPlayerData.mRewardsPending_Total == 0)
        {   setActive(false, true);
            return;
        }

        if (isFirstTimeSinceOpening == true)
        {   setTitle(cLanguage.REWARD_WINDOW_TITLE);
        }

        // One page per pending reward.
        mPageSystem.setMaxPages(tempPlayerData.mRewardsPending_Total);
        mPageSystem.setText(cLanguage.REWARD + ":", true);

        // Later syncs keep whatever page the page system is on.
        if (isFirstTimeSinceOpening == true)
        {   mPageSystem.setCurrentPage(0, false);
        }

        // Page controls are hidden when only one reward is pending.
        mPageSystem_MainGameObject.SetActive(mPageSystem.getMaxPage() > 1);

        // Pages run in reverse order of the pending rewards.
        int tempPageIndex = tempPlayerData.mRewardsPending_Total - 1 - mPageSystem.getCurrentPage();
        // Example: with 3 rewards pending, page 0 shows reward 2 and page 2 shows reward 0.
        mCurrentlySyncedReward = tempPlayerData.getRewardsPendingSafe(tempPageIndex);

        if (mCurrentlySyncedReward == null)
        {   setActive(false, true);
            return;
        }

        if (isFirstTimeSinceOpening == true
        ||  isFreshlySelectedReward == true
        )
        {   if (mCurrentlySyncedReward.mRewardActionArray.Length <= 1)
            {   mRewardOptionCurrentlySelected = 0;
            }
            else
            {   mRewardOptionCurrentlySelected = -1;
            }
        }

        // Submit stays clickable in both branches; only its tint and the final flag differ when
        // nothing is selected.
        if (mRewardOptionCurrentlySelected >= 0)
        {   mButton_Submit.setClickEnabled(true, Color.white, false);
        }
        else
        {   mButton_Submit.setClickEnabled(true, cColor.mColor_ButtonGreyedOut_SolidAlpha, true);
        }

        if (mText_RewardDescription != null)
        {   mText_RewardDescription.text = mCurrentlySyncedReward.getName();
        }

        sync_SetRewardChoicesTotal(mCurrentlySyncedReward.mRewardActionArray.Length);
        
        // Assumes the reward has no more actions than there are option slots, since slot i is
        // indexed directly.
        for (int i = 0; i < mCurrentlySyncedReward.mRewardActionArray.Length; i++)
        {   sync_Option(mCurrentlySyncedReward.mRewardActionArray[i], mRewardOptionArray[i], mRewardOptionCurrentlySelected == i);
        }
    }

    /// <summary>
    /// Centres the first totalIn slots horizontally and hides the rest. Spacing is 1.05 times the
    /// scaled backdrop width. Example: width 200 and scale 1 give a spacing of 210; with three
    /// choices the slots sit at -210, 0 and 210, keeping their y.
    /// </summary>
    public void sync_SetRewardChoicesTotal(int totalIn)
    {   float posXDelta = 1.05f * mRewardOptionArray[0].mButtonBackdrop.mImage.rectTransform.sizeDelta.x * mRewardOptionArray[0].mButtonBackdrop.mImage.rectTransform.localScale.x;
        float posX = 0.0f - (totalIn-1)*posXDelta*0.5f;

        for (int i = 0; i < mRewardOptionArray.Length; i ++)
        {   if (i < totalIn)
            {   mRewardOptionArray[i].setActive(true);
                mRewardOptionArray[i].mGameObjectMain.transform.localPosition = new Vector2(posX + (i*posXDelta), mRewardOptionArray[i].mGameObjectMain.transform.localPosition.y);
            }
            else
            {   mRewardOptionArray[i].setActive(false);
            }
        }
    }

    public void sync_Option(cAction a, cWindow_Rewards_Option w, bool isCurrentlySelected)
    {   w.mButtonBackdrop.mImage.color = isCurrentlySelected == true ? Color.white : cColor.mColor_ButtonGreyedOut;
        w.mButtonSelect.mImage.color = isCurrentlySelected == true ? cColor.mColor_ButtonGreyedOut_SolidAlpha : Color.white;

        // For item rewards, mCustomInt1 is looked up as the item and mCustomInt2 is used as the
        // quantity.
        if (a.mActionIndex == cActionManager.GAME_ITEM_GIVE)
        {   cItemData tempItem = DBItem.getSafe(a.mCustomInt1);
            if (tempItem != null)
            {   w.mInvSlot.setActive(true);
                w.mInvSlot.setFromItemData_Crafting(tempItem, a.mCustomInt2, false, true);
                w.mText_Normal.enabled = false;
                w.mText_TalkingAboutItem.enabled = true;
                w.mText_TalkingAboutItem.text = tempItem.getName_WithQuantity(a.mCustomInt2);
            }
            else
            {   w.mInvSlot.setActive(false);
                w.mText_Normal.enabled = false;
                w.mText_TalkingAboutItem.enabled = true;
                w.mText_TalkingAboutItem.text = cLanguage.ERROR;
            }
        }
        else
        {   w.mInvSlot.setActive(false);
            w.mText_Normal.enabled = true;
            w.mText_TalkingAboutItem.enabled = false;
            w.mText_Normal.text = cLanguage.action_GetDescription(a, true);
        }
    }

    /// <summary>
    /// Joypad L1 and R1 turn the page whichever button they came from. After the resync, focus
    /// moves on if the current button was hidden, for example when the new reward has fewer
    /// options.
    /// </summary>
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {   if (             clickInfoIn.mJoypad != null)
        {   if (         clickInfoIn.mJoypad_L1 == true)
            {   mPageSystem.page_Change(-1, true);
                sync(false, true);
                clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive(false);
                return true;
            }
            else if (clickInfoIn.mJoypad_R1 == true)
            {   mPageSystem.page_Change(1, true);
                sync(false, true);
                clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive(false);
                return true;
            }
        }

        // Close goes through the shared cancel path; submit sends the selected option, or null,
        // with the player data to cGameChanger.
        if (bIn == mButton_Close)
        {   button_HandleCancelOrBackRequest(clickInfoIn);
            return true;
        }
        else if (bIn == mButton_Submit)
        {   cGameChanger.reward_RequestProcessChoose(getOptionSafe(mRewardOptionCurrentlySelected), this, mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData);
            return true;
        }
        else if (mPageSystem.button_HandleClick(bIn) == true)
        {   sync(false, true);
            return true;
        }

        // Clicking either the select button or the backdrop of an active slot selects it; hidden
        // slots are skipped.
        for (int i = 0; i < mRewardOptionArray.Length; i ++)
        {   if (mRewardOptionArray[i].mIsActive == true)
            {   if (mRewardOptionArray[i].mButtonSelect == bIn
                ||  mRewardOptionArray[i].mButtonBackdrop == bIn
                )
                {   button_HandleOptionSelection(i, clickInfoIn);
                    return true;
                }
            }
        }

        // Unhandled buttons return false.
        return false;
    }

    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {   setActive(false, true);
        
        sfx_PlayGenericBack();
    }

    public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
    {   
    }

    public void button_HandleOptionSelection(int indexIn, cClickInfo clickInfoIn)
    {   mRewardOptionCurrentlySelected = indexIn;
        sync(false, false);

        // On joypad the focus jumps to submit so the choice can be confirmed next.
        if (clickInfoIn.mJoypad != null)
        {   clickInfoIn.mJoypad.guiNav_SetCurrentButton(mButton_Submit);
        }
    }
}
