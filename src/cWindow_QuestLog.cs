/*
 * Lists the current quests, active ones first, as rows split across pages. fullyInit builds one
 * row per child of the container, taking its button, its text (child 0) and its completion image
 * (child 1), then sets up prebaked joypad navigation. sync reads the quests, sets the page count,
 * and for the current page fills one row per quest and hides the rest. A click on a row opens that
 * quest, or its map target. The page buttons and L1/R1 turn the page and sync again, and close or
 * back deactivates the window. The joypad mapping reads mLinkedPlayer.mPlayerWindow, so a linked
 * player with a player window must be set before fullyInit runs; sync ensures this by returning
 * early when there is no player.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// One row of the log: its display parts plus the quest it is currently showing.
/// </summary>
public class cWindow_QuestLog_Sub
{
    public cGUIButton mButton;
    public cGUIButton mButton_Map;
    public Image mImage_Complete;
    public TextMeshProUGUI mText;
    
    public cQuest mLinkedQuestData;
    
    /// <summary>
    /// Also clears the linked quest every time it runs, so setValue must follow setActive(true),
    /// which is the order sync uses. A hidden row then opens nothing.
    /// </summary>
    public void setActive(bool valIn)
    {
        mText.enabled = valIn;
        mImage_Complete.enabled = valIn;
        mButton.setActive(valIn);
        if (mButton_Map != null)
            mButton_Map.setActive(valIn);
        mLinkedQuestData = null;
    }
    
    public void setValue(cQuest q)
    {
        mLinkedQuestData = q;
        // Uses the title of the quest's current node if it has one, and the quest's own title
        // otherwise.
        mText.text = (q.mQuestCurrentlyAtNode != null) ? q.mQuestCurrentlyAtNode.getTitle() : q.getTitle();
        mImage_Complete.enabled = q.questComplete();
        // The map button is shown only for quests that are not complete.
        if (mButton_Map != null)
            mButton_Map.setActive(!mImage_Complete.enabled);
    }
}
public class cWindow_QuestLog : cWindow
{
    /// <summary>
    /// Holds the current page, the page count and the prev/next buttons. sync and the click handler
    /// both drive it.
    /// </summary>
    cGUIPageSystem mPageSystem = new cGUIPageSystem();
    private cGUIButton mButton_Close;

    public cGUIModule_CanvasGroupFader mCanvasFaderOnPageTurn;
    
    public TextMeshProUGUI mText_Title;
    /// <summary>
    /// fullyInit replaces this with an array sized to the container's children, so any values
    /// assigned in the inspector are overwritten.
    /// </summary>
    public cWindow_QuestLog_Sub[] mQuestEntry;
    public Transform mTransform_Container;
    
    public Image mKeySprite_PageL;
    public Image mKeySprite_PageR;
    #region initial stuff
    private void Awake()
    {
        mOriginalLocalScale = transform.localScale;
        mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
    }
    
    private void Start()
    {
        gameObject.SetActive(false);
    }
    
    public override void fullyInit()
    {
        if (mHasFullyInit)
            return;
        mHasFullyInit = true;

        mPositionAnchorX = 1;
        mPositionAnchorY = 0.5f;
        windowPosition_Set();
        
        backdrop_Create(transform.Find("backdrop"));
        
        // Close button; the same audioType value is used for the close button in the crystal bean
        // window.
        mButton_Close = button_CreateFromUIImageTransform(transform.Find("buttonClose"), audioType: 4);
        
        
        // button creation
        mPageSystem.initFromWindowFullyInit(this, mCanvasFaderOnPageTurn);
        mPageSystem.setKeySprites(mKeySprite_PageL, mKeySprite_PageR);
        
        
        // Each child of the container becomes a row. mButton_Map is set to null here, so the
        // map-button branches in the row methods and in the joypad mapping do nothing for these
        // rows.
        mQuestEntry = new cWindow_QuestLog_Sub[mTransform_Container.childCount];
        for (int n = 0; n < mQuestEntry.Length; n++)
        {
            mQuestEntry[n] = new cWindow_QuestLog_Sub();
            Transform t = (mTransform_Container.GetChild(n));
            
            mQuestEntry[n].mButton_Map = null;
            mQuestEntry[n].mButton = button_CreateFromUIImageTransform(t, audioType: 1);
            mQuestEntry[n].mText = t.GetChild(0).GetComponent<TextMeshProUGUI>();
            mQuestEntry[n].mImage_Complete = t.GetChild(1).GetComponent<Image>();
        }

        // position recalc
        buttons_RecalcAllPixelSizes();
        // This must run after the rows exist, because it links every row button.
        joypad_SetupMapping();
    }

    public void setTitle(string titleIn)
    {
        if (mText_Title)
            mText_Title.text = titleIn;
    }
    #endregion
    #region show / hide stuff
    /// <summary>
    /// Fills the rows before the window slides in from off screen.
    /// </summary>
    public override void onActivated()
    {
        sync();
        windowPosition_SetAutoMove_FromOffscreenToOnScreen();
    }
    
    public override void onDeactivated()
    {
        // Tells the player window that this window has closed, but only if there is a linked
        // player with a player window.
        if (mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null)
            mLinkedPlayer.mPlayerWindow.closeNotify(this);
     }
    #endregion
    
    #region joypad focus stuff
    /// <summary>
    /// Returns the first row when it is active, meaning the current page has at least one quest;
    /// otherwise it returns the page-next button.
    /// </summary>
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        if (mQuestEntry != null && mQuestEntry[0].mButton != null && mQuestEntry[0].mButton.isActive())
        {
            if (isFromADifferentWindow == false)
                return mQuestEntry[0].mButton;
            else
                return mQuestEntry[0].mButton_Map;
        }
        
        return mPageSystem.mButton_PageNext;
    }
    
    private void joypad_SetupMapping()
    {
        // joypad linkings
        joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

        // setup linkings
        for (int n = 0; n < mQuestEntry.Length; n++)
        {
            // From the first row, up leads to the close button; from any other row it leads to the
            // row above. Right leads to that row's map button.
            mQuestEntry[n].mButton.joypad_CreateExtension(anchorX: 0.6f).setU(n == 0 ? mButton_Close : mQuestEntry[n - 1].mButton).setR(mQuestEntry[n].mButton_Map);
            
            // Down leads to the next row, with page-next as the second target passed in. The last
            // row leads straight to page-next.
            if (n + 1 < mQuestEntry.Length)
                mQuestEntry[n].mButton.mExtension_Joypad.setD(mQuestEntry[n + 1].mButton, mPageSystem.mButton_PageNext);
            else
                mQuestEntry[n].mButton.mExtension_Joypad.setD(mPageSystem.mButton_PageNext);
            
            if (mQuestEntry[n].mButton_Map != null)
            {
                mQuestEntry[n].mButton_Map.joypad_CreateExtension(anchorX: 0.8f).setU(n == 0 ? mButton_Close : mQuestEntry[n - 1].mButton_Map)
                    .setL(mQuestEntry[n].mButton)
                    .setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
                
                
                if (n + 1 < mQuestEntry.Length)
                    mQuestEntry[n].mButton_Map.mExtension_Joypad.setD(mQuestEntry[n + 1].mButton_Map, mPageSystem.mButton_PageNext, mQuestEntry[n + 1].mButton_Map, mPageSystem.mButton_PageNext);
                else
                    mQuestEntry[n].mButton_Map.mExtension_Joypad.setD(mPageSystem.mButton_PageNext);
            }
        }


        // Both page buttons go down to close and point left at each other. Page-next also goes
        // right into the neighbouring windows of the player window.
        mPageSystem.mButton_PageNext.joypad_CreateExtension(anchorX: 0.8f)
            .setD(mButton_Close)
            .setL(mPageSystem.mButton_PagePrev)
            .setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
        
        mPageSystem.mButton_PagePrev.joypad_CreateExtension(anchorX: 0.8f)
            .setD(mButton_Close)
            .setL(mPageSystem.mButton_PageNext)
            .setR(mPageSystem.mButton_PageNext);

        // The up targets of both page buttons are sized to the row count and filled from the
        // bottom row upwards. With 5 rows, mButtonU[0] is row 4 and mButtonU[4] is row 0.
        mPageSystem.mButton_PageNext.mExtension_Joypad.setU_ArraySize(mQuestEntry.Length);
        mPageSystem.mButton_PagePrev.mExtension_Joypad.setU_ArraySize(mQuestEntry.Length);
        
        int reverseIndex = 0;           // reverses the back direction for up input
        for (int n = mQuestEntry.Length - 1; n >= 0; n--)
        {
            mPageSystem.mButton_PageNext.mExtension_Joypad.mButtonU[reverseIndex] = mQuestEntry[n].mButton;
            mPageSystem.mButton_PagePrev.mExtension_Joypad.mButtonU[reverseIndex] = mQuestEntry[n].mButton;
            
            reverseIndex++;
        }
        
        // Completes the loop: close goes up to page-prev and down to the first row, with page-prev
        // as the second target, and right to page-next.
        mButton_Close.joypad_CreateExtension(anchorX: 0.8f)
            .setU(mPageSystem.mButton_PagePrev)
            .setD(mQuestEntry[0].mButton, mPageSystem.mButton_PagePrev)
            .setR(mPageSystem.mButton_PageNext);
    }
    #endregion
    
    public void syncIfActive()
    {
        if (mIsActive == false)
            return;
        sync();
    }
    
    /// <summary>
    /// Returns early while the window is inactive or has no linked player. After that, fullyInit
    /// can safely read the player window.
    /// </summary>
    public void sync()
    {
        if (mIsActive == false)
            return;
        if (mLinkedPlayer == null)
            return;
        
        // Forces the player's smart boxes to sync again, before any of this window's content
        // changes.
        if (mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null && mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
            mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();

        // finish init
        fullyInit();

        setTitle("Quest log");

        cQuest[] questData;
        DBQuest.getCurrentQuests_ActiveFirst(out questData);
    
        // Pages are the quest count divided by the row count, rounded up. With 5 rows, 7 quests
        // give 1 + 1 = 2 pages, 10 quests give 0 + 2 = 2, and none give 0.
        if (questData == null)
            mPageSystem.setMaxPages(0);
        else
            mPageSystem.setMaxPages(((questData.Length % mQuestEntry.Length) == 0 ? 0 : 1) + questData.Length / mQuestEntry.Length);
        mPageSystem.setText();
        
        // Index of the first quest on the current page. For example, page 1 with 5 rows starts at
        // quest 5.
        int startEvRange = mPageSystem.getCurrentPage() * mQuestEntry.Length;
        cQuest q = null;
        for (int n = 0; n < mQuestEntry.Length; n++)
        {
            if (questData == null)
                q = null;
            else
                q = ((startEvRange + n) < questData.Length ? questData[startEvRange + n] : null);
            
            // Rows past the last quest are hidden and lose their linked quest.
            if (q != null)
            {
                mQuestEntry[n].setActive(true);
                mQuestEntry[n].setValue(q);
            }
            else
                mQuestEntry[n].setActive(false);
        }
    }
    #region click handling
    /// <summary>
    /// L1 and R1 from a joypad are handled first and turn the page by -1 or +1. The window then
    /// syncs again, and focus moves if the focused row was hidden by the new page.
    /// </summary>
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        if (clickInfoIn.mJoypad != null)
        {
            if (clickInfoIn.mJoypad_L1)
            {
                mPageSystem.page_Change(-1);
                sync();
                clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive();
                return true;
            }

            if (clickInfoIn.mJoypad_R1)
            {
                mPageSystem.page_Change(1);
                sync();
                clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive();
                return true;
            }
        }

        // The close button deactivates the window and plays the generic back sound.
        if (bIn == mButton_Close)
        {
            setActive(false, true);
            sfx_PlayGenericBack();
            return true;
        }

        // The page system handles its own prev/next buttons, and the rows are refilled only when
        // it has consumed the click.
        if (mPageSystem.button_HandleClick(bIn))
        {
            sync();
            return true;
        }
        
        // A row's button opens its linked quest in the quest view, and its map button shows that
        // quest as a map target.
        for (int n = 0; n < mQuestEntry.Length; n++)
        {
            if (mQuestEntry[n].mButton == bIn)
            {
                cGameChanger.quest_ShowAsQuestLog(mLinkedPlayer, mQuestEntry[n].mLinkedQuestData);
                return true;
            }

            if (mQuestEntry[n].mButton_Map == bIn)
            {
                cGameChanger.quest_ShowAsMapTarget(mLinkedPlayer, mQuestEntry[n].mLinkedQuestData);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Back or cancel closes the window, the same way as the close button.
    /// </summary>
    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
        setActive(false, true);
        sfx_PlayGenericBack();
    }

    public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
    {
        
    }
    #endregion
}
