/*
 * Runs the victory window, which lists the entities receiving experience and the reward items.
 * sync fills the collection modules in order with the cBattleManager entities for which
 * shouldGiveEXP is true, hides the unused modules, writes the total experience text and centres
 * the reward item slots in a row. syncEXP refreshes only the modules that sync left active, using
 * the experience still depleting. The close button and the backdrop both lead to handleClick,
 * which steps the battle manager's win states and closes the battle from the last one.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TMPro;

public class cWindow_BattleWin : cWindow
{
    //inspector
    public static cWindow_BattleWin mSpecificClassInstance;
    /// <summary>
    /// This inspector value is replaced in fullyInit by a button built from mT_Button_Close.
    /// </summary>
    public cGUIButton mButton_Close;
    public Transform mT_Button_Close;
    public TextMeshProUGUI mText_Rewards;
    /// <summary>
    /// A fixed pool of modules. Qualifying entities beyond its length are silently left out.
    /// </summary>
    public cGUIModule_BattleWinCollection[] mBattleWinCollection;
    public Transform mInvSlotContainer;
    /// <summary>
    /// When mInvSlotContainer is set, fullyInit rebuilds this array from its children. sync reads
    /// element 0, so the array must not be empty.
    /// </summary>
    public cGUIButton_InvSlot[] mButton_InvSlot;

    private void Awake()
    {
        //
        mOriginalLocalScale = this.transform.localScale;
        //
        mSpecificClassInstance = this;
        //
        mWindowType = cWindow.WINDOWTYPE_CRITICAL;
    }
    private void Start()
    {
        // The window stays hidden until it is activated through setActive.
        this.gameObject.SetActive(false);
    }


    public override void fullyInit()
    {
        if (mHasFullyInit) return;
        mHasFullyInit = true;
        //
        mPositionAnchorX = 0.5f;
        mPositionAnchorY = 0.5f;
        windowPosition_Set();
        //
        backdrop_Create(this.transform.Find("backdrop"), null);
        //
        mButton_Close = button_CreateFromUIImageTransform(mT_Button_Close, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
        //
        for (int tmpI = 0; tmpI < mBattleWinCollection.Length; tmpI++)
        {
            // Each collection module gets its own one-time setup before any sync fills it.
            mBattleWinCollection[tmpI].fullyInit();
        }
        //
        if (mInvSlotContainer)
        {
            mButton_InvSlot = new cGUIButton_InvSlot[mInvSlotContainer.childCount];
            for (int tmpI = 0; tmpI < mButton_InvSlot.Length; tmpI++)
            {
                // Slot order follows the container's child order, which is also the order reward
                // items are assigned in sync.
                mButton_InvSlot[tmpI] = button_CreateFromUIImageTransform_AsInvSlot(mInvSlotContainer.GetChild(tmpI), null, cWindow.AUDIOTYPE_NORMALCLICK);
            }
        }
        //
        buttons_RecalcAllPixelSizes();
        //
        joypad_SetupMapping();
    }

    // clean up on destroy
    private void OnDestroy()
    {
        if (mSpecificClassInstance == this) mSpecificClassInstance = null;
    }

    // anim play
    public void anim_DoLevelUpAnim(cEntityType etIn)
    {
        for (int tmpI = 0; tmpI < mBattleWinCollection.Length; tmpI++)
        {
            // Every module linked to the entity plays the animation, not only the first one found.
            if (mBattleWinCollection[tmpI].mLinkedEntityType == etIn) mBattleWinCollection[tmpI].anim_DoLevelUpAnim();
        }
    }
    // anim constant
    public void anim_SetAllInactive()
    {
        for (int tmpI = 0; tmpI < mBattleWinCollection.Length; tmpI++)
        {
            // Hides all level-up animators so none are left showing from an earlier activation.
            mBattleWinCollection[tmpI].mAnimator_LevelUp.gameObject.SetActive(false);
        }
    }

    // on activated
    public override void onActivated()
    {
        // Level-up visuals are reset before the window slides in from offscreen.
        anim_SetAllInactive();
        //
        windowPosition_SetAutoMove_FromOffscreenToOnScreen();
    }

    // on deactivated
    public override void onDeactivated()
    {

    }

    // handling joypad
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        // Joypad focus lands on the close button, the only button in the window.
        return mButton_Close;
    }
    void joypad_SetupMapping()
    {
        //backdrop
        joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

        //close
        mButton_Close.joypad_CreateExtension(0.8f, 0.6f);
    }

    // syncing
    public void sync()
    {
        //
        if (mIsActive == false) return;
        //
        fullyInit();
        //
        int tmpI_Index = 0;
        // tmpI_Index counts filled modules separately from the entity index. For example, if of
        // entities 0 to 3 only 1 and 3 qualify, modules 0 and 1 are filled and the rest are
        // disabled by the following loop.
        cEntityType tmpET; 
        for (int tmpI = 0; tmpI < cBattleManager.mAllEntity_Total; tmpI++)
        {
            tmpET = cBattleManager.mAllEntity_Array[tmpI];
            if (cBattleManager.shouldGiveEXP(tmpET))
            {
                if (tmpI_Index < mBattleWinCollection.Length)
                {
                    mBattleWinCollection[tmpI_Index].setActive(true);
                    mBattleWinCollection[tmpI_Index].sync(tmpET, cBattleManager.mReward_ExperienceToGive_CurrentlyDepleting);
                    tmpI_Index++;
                }
            }
        }
        for (int tmpI = tmpI_Index; tmpI < mBattleWinCollection.Length; tmpI++)
        {
            mBattleWinCollection[tmpI].setActive(false);
        }
        //
        mText_Rewards.text = "Earned: " + cUtil.intToFormattedString((int)cBattleManager.mReward_ExperienceToGive_Max) + " experience";
        //
        float tmpX_Shift = 1.1f * mButton_InvSlot[0].mRectTransform.sizeDelta.x * mButton_InvSlot[0].mRectTransform.localScale.x;
        float tmpNumDouble = (cBattleManager.mReward_ItemsToGive_Total - 1);
        float tmpX_Start = 0 - (tmpNumDouble * tmpX_Shift) * 0.5f;

        for (int tmpI = 0; tmpI < mButton_InvSlot.Length; tmpI++)
        {
            // Items beyond the number of slots are not shown.
            if (tmpI < cBattleManager.mReward_ItemsToGive_Total)
            {
                mButton_InvSlot[tmpI].setActive(true);
                //
                mButton_InvSlot[tmpI].mLinkedItem = cBattleManager.mReward_ItemsToGive[tmpI];
                //
                mButton_InvSlot[tmpI].setFromItem(cBattleManager.mReward_ItemsToGive[tmpI], null, true);
                //
                mButton_InvSlot[tmpI].mRectTransform.localPosition = new Vector2(tmpX_Start + (tmpI * tmpX_Shift), mButton_InvSlot[tmpI].mRectTransform.localPosition.y);
            }
            else
            {
                mButton_InvSlot[tmpI].setActive(false);
            }
        }
    }
    public void syncEXP()
    {
        //
        if (mIsActive == false) return;
        //
        fullyInit();
        //
        for (int tmpI = 0; tmpI < mBattleWinCollection.Length; tmpI++)
        {
            // The activeSelf check limits the update to modules that the last sync enabled.
            if (mBattleWinCollection[tmpI].gameObject.activeSelf) mBattleWinCollection[tmpI].syncEXP(cBattleManager.mReward_ExperienceToGive_CurrentlyDepleting);
        }
    }

    // handling events
    public override void onBackdropClicked(cClickInfo clickInfoIn)
    {
        // A backdrop click acts the same as the close button.
        handleClick();
    }
    public void handleClick()
    {
        // A click in state 2 or 3 only moves to the waiting-for-close state, so closing the window
        // takes another click once that state is reached.
        if (cBattleManager.mState_Current == cBattleManager.state.Win_Player_2_ShowWinWindow)
        {
            cBattleManager.state_Set(cBattleManager.state.Win_Player_4_WaitingForClose);
        }
        else if (cBattleManager.mState_Current == cBattleManager.state.Win_Player_3_GiveEXPGradually)
        {
            cBattleManager.state_Set(cBattleManager.state.Win_Player_4_WaitingForClose);
        }
        else if (cBattleManager.mState_Current == cBattleManager.state.Win_Player_4_WaitingForClose)
        {
            //
            setActive(false);
            //
            cBattleManager.requestCloseBattle(false);
        }
    }
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        if (bIn == mButton_Close)
        {
            handleClick();
            // Returning true marks the click as handled by this window.
            return true;
        }
        return false;
    }

    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
    }

    public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
    {
    }
}
