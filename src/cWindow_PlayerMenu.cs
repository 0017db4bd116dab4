/*
 * A two-page player menu window that slides in from the right edge and shows a small pool of main
 * buttons built once from the "mainButtons" children. sync() rebuilds what is shown: it hides the
 * empty-page text and extra info box, sets the title, and refills the button pool from the front
 * through PMB_getNext_AndSetActive. sync is also handed to the page system as its callback. In
 * button_HandleClick, shoulder buttons turn pages, the close button hides the window, a visible
 * main button opens a player window chosen by its context, and any other click goes to the page
 * system. Joypad neighbours are wired once at the end of fullyInit, after every button exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cWindow_PlayerMenu : cWindow
{
    /// <summary>
    /// Page indices into mPage_Titles; sync only fills buttons on PAGE_PLAYER, so the journals page
    /// shows an empty button pool.
    /// </summary>
    public const int PAGE_PLAYER = 0;
    public const int PAGE_JOURNALS = 1;

    /// <summary>
    /// Order must match the PAGE_ constants; its length sets the page count in sync.
    /// </summary>
    [NonSerialized]
    private string[] mPage_Titles = new string[] {
        "Player Menu",
        "Journals"};
    private cGUIPageSystem mPageSystem = new cGUIPageSystem();

    private cGUIButton mButton_Close;

    /// <summary>
    /// Number of pool slots filled since the last PMB_setAllInactive, which also makes it the index
    /// of the next free slot.
    /// </summary>
    public int mPlayerMenuButtons_TotalVisible = 0;
    public cWindow_PlayerMenu_MainButton[] mPlayerMenuButtons;
    public TextMeshProUGUI mText_Title;
    public TextMeshProUGUI mText_EmptyPageText;
    public GameObject mGameObject_ExtraInfoBox;
    public TextMeshProUGUI mText_ExtraInfoBox_Text;
    public cGUIModule_CanvasGroupFader mCanvasFaderOnPageTurn;

    /// <summary>
    /// Context values index mButtonContextLabels and are matched in processClick_MainButton; only
    /// these three have an action.
    /// </summary>
    public const int BUTTON___CONTEXT_PLAYER_INVENTORY = 0;
    public const int BUTTON___CONTEXT_PLAYER_STATUS = 1;
    public const int BUTTON___CONTEXT_PLAYER_QUESTLOG = 2;
    




    /// <summary>
    /// Indexed by the context value given to PMB_getNext_AndSetActive, so entry order must line up
    /// with the BUTTON___CONTEXT constants.
    /// </summary>
    [NonSerialized]
    private string[] mButtonContextLabels = new string[] {
        "Inventory",
        "Status",
        "Quest log",
        "Goals",
        "Creature party",
        "Hunting Journal",
        "Item Journal",
        "Fishing Journal",
        "Switch",
        "Wait here",
        "Follow me",
        "Cards",
    };




    public Image mKeySprite_PageL;
    public Image mKeySprite_PageR;

    void Awake()
    {
        // Saved in Awake so the scale is captured before any window animation changes it.
        mOriginalLocalScale = transform.localScale;
        mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
    }

    // Use this for initialization
    void Start()
    {
        // The window starts hidden and only appears through activation.
        gameObject.SetActive(false);
    }
    public override void fullyInit()
    {
        // sync calls fullyInit on every refresh, so this guard makes every call after the first do
        // nothing.
        if (mHasFullyInit == true)
        {
            return;
        }
        mHasFullyInit = true;

        // Anchor (1, 0.5) pins the window to the right edge, vertically centred.
        mPositionAnchorX = 1.0f;
        mPositionAnchorY = 0.5f;
        windowPosition_Set();


        backdrop_Create(transform.Find("backdrop"));

        // The close button uses the back sound. Clicking it closes the window, the same as
        // a cancel request.
        mButton_Close = button_CreateFromUIImageTransform(transform.Find("buttonClose"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);

        


        mPageSystem.initFromWindowFullyInit(this, mCanvasFaderOnPageTurn, null, sync);
        mPageSystem.setKeySprites(mKeySprite_PageL, mKeySprite_PageR);


        Transform T = transform.Find("mainButtons");
        if(T != null)
        {
            Transform T_ = null;
            cWindow_PlayerMenu_MainButton mainButton = null;
            // One pool slot per child of "mainButtons"; child order sets button order, and each
            // child's first child must carry the TextMeshProUGUI label.
            mPlayerMenuButtons = new cWindow_PlayerMenu_MainButton[T.childCount];
            for (int i = 0; i < mPlayerMenuButtons.Length; ++i)
            {
                T_ = T.GetChild(i);
                mainButton = new cWindow_PlayerMenu_MainButton(i);
                mPlayerMenuButtons[i] = mainButton;
                mainButton.mText = T_.GetChild(0).GetComponent<TextMeshProUGUI>();
                mainButton.mButton = button_CreateFromUIImageTransform(T_, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NONE);
                // All slots start hidden until sync fills them.
                mainButton.setActive(false);
            }
        }

        if(mText_EmptyPageText)
        {
            mText_EmptyPageText.gameObject.SetActive(false);
        }
        if (mGameObject_ExtraInfoBox)
        {
            mGameObject_ExtraInfoBox.SetActive(false);
        }

        



        buttons_RecalcAllPixelSizes();
        // Must run after the buttons and the page system exist; it also reads
        // mLinkedPlayer.mPlayerWindow, so the linked player must be set before the first
        // fullyInit.
        joypad_SetupMapping();
    }

    /// <summary>
    /// sync hides this text again at its start, so this only sticks when called after sync.
    /// </summary>
    public void setEmptyPageTitle(string textIn)
    {
        if(mText_EmptyPageText != null)
        {
            mText_EmptyPageText.text = textIn;
            mText_EmptyPageText.gameObject.SetActive(true);
        }
    }
    public void setExtraInfoBox(string textIn)
    {
        if(mText_ExtraInfoBox_Text != null && mGameObject_ExtraInfoBox != null)
        {
            mText_ExtraInfoBox_Text.text = textIn;
            mGameObject_ExtraInfoBox.SetActive(true);
        }
    }


    /// <summary>
    /// Resets the counter so the next fill starts again at slot 0.
    /// </summary>
    public void PMB_setAllInactive()
    {
        for(int i = 0; i < mPlayerMenuButtons.Length; ++i)
        {
            mPlayerMenuButtons[i].setActive(false);
        }
        mPlayerMenuButtons_TotalVisible = 0;
    }
    /// <summary>
    /// Fills the next free slot and returns it, or returns null once the pool is full. The label is
    /// languageLabelsIn[contextIn] with textExtra appended when given, e.g. context 1 with " (2)"
    /// gives "Status (2)".
    /// </summary>
    public cWindow_PlayerMenu_MainButton PMB_getNext_AndSetActive(int contextIn, string[] languageLabelsIn, bool isGreyedOut = false, string textExtra = null)
    {
        if (mPlayerMenuButtons_TotalVisible >= mPlayerMenuButtons.Length)
        {
            return null;
        }
        mPlayerMenuButtons[mPlayerMenuButtons_TotalVisible].setActive(true, isGreyedOut);
        mPlayerMenuButtons[mPlayerMenuButtons_TotalVisible].mCurrentRelatedContext = contextIn;
        if (textExtra != null)
            mPlayerMenuButtons[mPlayerMenuButtons_TotalVisible].mText.text = languageLabelsIn[contextIn]+textExtra;
        else
            mPlayerMenuButtons[mPlayerMenuButtons_TotalVisible].mText.text = languageLabelsIn[contextIn];
        ++mPlayerMenuButtons_TotalVisible;
        // The counter has already moved on, so the slot just filled is at counter minus one.
        return mPlayerMenuButtons[mPlayerMenuButtons_TotalVisible - 1];
    }

    public override void onActivated()
    {
        // Syncing first means the contents are already correct while the window slides on screen.
        sync();
        windowPosition_SetAutoMove_FromOffscreenToOnScreen();
    }
    public override void onDeactivated()
    {
        if(mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null)
        {
            mLinkedPlayer.mPlayerWindow.closeNotify(this);
        }
    }
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        // When the first slot is hidden, as on the journals page, joypad focus goes to the
        // page-next button instead.
        if (mPlayerMenuButtons[0].mButton.mGameObject.activeSelf == false)
        {
            return mPageSystem.mButton_PageNext;
        }
        return mPlayerMenuButtons[0].mButton;
    }
    void joypad_SetupMapping()
    {
        // Prebaked navigation: every neighbour is fixed here rather than found at runtime.
        joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

        cGUIButton B = null;
        int buttonLastPressedRotationIndexFix;
        cJoypadExtension_Button E = null;
        for (int i = 0; i < mPlayerMenuButtons.Length; ++i)
        {
            B = mPlayerMenuButtons[i].mButton;
            E = B.joypad_CreateExtension(0.8f, 0.6f);

            // Up from the first button leads to close; down from the last leads to page-next, and
            // the other buttons also pass page-next to setD as a second target.
            if (i == 0)
                E.setU(mButton_Close);
            else
                E.setU(mPlayerMenuButtons[i - 1].mButton);

            if (i + 1 >= mPlayerMenuButtons.Length)
            {
                E.setD(mPageSystem.mButton_PageNext);
            }
            else
            {
                E.setD(mPlayerMenuButtons[i + 1].mButton, mPageSystem.mButton_PageNext);
            }

            // Left and right both leave this window for the player window's neighbouring windows.
            E.setL(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
            E.setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
        }

        cJoypadExtension_Button Ex;
        Ex = mPageSystem.mButton_PageNext.joypad_CreateExtension(0.8f, 0.6f);
        Ex.setD(mButton_Close);
        Ex.setL(mPageSystem.mButton_PagePrev);
        Ex.setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
        Ex = mPageSystem.mButton_PagePrev.joypad_CreateExtension(0.8f, 0.6f);
        Ex.setD(mButton_Close);
        Ex.setL(mPageSystem.mButton_PageNext);
        Ex.setR(mPageSystem.mButton_PageNext);

        // Up from either page button uses an array of pool size plus one, filled with main buttons
        // from last to first and then close; with 3 buttons it is [b2, b1, b0, close].
        mPageSystem.mButton_PageNext.mExtension_Joypad.setU_ArraySize(mPlayerMenuButtons.Length + 1);
        mPageSystem.mButton_PagePrev.mExtension_Joypad.setU_ArraySize(mPlayerMenuButtons.Length + 1);
        buttonLastPressedRotationIndexFix = 0;
        for (int i = mPlayerMenuButtons.Length - 1; i >= 0; --i)
        {
            mPageSystem.mButton_PageNext.mExtension_Joypad.mButtonU[buttonLastPressedRotationIndexFix] = mPlayerMenuButtons[i].mButton;
            mPageSystem.mButton_PagePrev.mExtension_Joypad.mButtonU[buttonLastPressedRotationIndexFix] = mPlayerMenuButtons[i].mButton;
            ++buttonLastPressedRotationIndexFix;
        }
        mPageSystem.mButton_PageNext.mExtension_Joypad.mButtonU[buttonLastPressedRotationIndexFix] = mButton_Close;
        mPageSystem.mButton_PagePrev.mExtension_Joypad.mButtonU[buttonLastPressedRotationIndexFix] = mButton_Close;


        // Close goes up to page-prev and down to the first main button, which closes the
        // navigation loop; sideways leaves the window.
        mButton_Close.joypad_CreateExtension(0.8f, 0.6f).setU(mPageSystem.mButton_PagePrev).setD(mPlayerMenuButtons[0].mButton).setL(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight).setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
    }

    public void sync()
    {
        // Inactive or unlinked windows skip the refresh; onActivated calls sync again when the
        // window is shown.
        if (mIsActive == false)
            return;

        if (mLinkedPlayer == null)
            return;

        if (mText_EmptyPageText)
        {
            mText_EmptyPageText.gameObject.SetActive(false);
        }
        if (mGameObject_ExtraInfoBox)
        {
            mGameObject_ExtraInfoBox.gameObject.SetActive(false);
        }
        if (mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null && mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
        {
            mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
        }

        // Called here so the button pool exists before it is filled, and only after the early
        // returns above.
        fullyInit();

        
        
        int currentPage = mPageSystem.getCurrentPage();

        mText_Title.text = mPage_Titles[currentPage];
        // In two-player mode the player page shows the controlled entity's player name instead of
        // "Player Menu".
        if(currentPage == PAGE_PLAYER && cPlayer.m2PlayerModeActive == true && mLinkedPlayer.mCurrentlyControllingEntity != null && mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData != null)
        {
            mText_Title.text = mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mPlayerName;
        }
        mPageSystem.setMaxPages(mPage_Titles.Length);
        mPageSystem.setText();


        PMB_setAllInactive();

        if(currentPage == PAGE_PLAYER)
        {
            PMB_getNext_AndSetActive(BUTTON___CONTEXT_PLAYER_INVENTORY, mButtonContextLabels);
            PMB_getNext_AndSetActive(BUTTON___CONTEXT_PLAYER_STATUS, mButtonContextLabels);
            PMB_getNext_AndSetActive(BUTTON___CONTEXT_PLAYER_QUESTLOG, mButtonContextLabels);
        }
    }

    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        // L1 and R1 turn the page by -1 or +1 whichever button they came with; the joypad then
        // picks a new focus because the current button may just have been hidden.
        if (clickInfoIn.mJoypad != null)
        {
            if (clickInfoIn.mJoypad_L1)
            {
                mPageSystem.page_Change(-1);
                clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive();
                return true;
            }
            if (clickInfoIn.mJoypad_R1)
            {
                mPageSystem.page_Change(1);
                clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive();
                return true;
            }
        }





        if (bIn == mButton_Close)
        {
            setActive(false);
            sfx_PlayGenericBack();
            return true;
        }

        // Only visible slots are searched, so hidden pool buttons never fire.
        for (int i = 0; i < mPlayerMenuButtons_TotalVisible; ++i)
        {
            if (mPlayerMenuButtons[i].mButton == bIn)
            {
                processClick_MainButton(mPlayerMenuButtons[i]);
                return true;
            }
        }


        // Anything left over is offered to the page system; false means no part of this window
        // handled it.
        if (mPageSystem.button_HandleClick(bIn) == true)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Cancel or back behaves exactly like the close button.
    /// </summary>
    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
        setActive(false);
        sfx_PlayGenericBack();
    }
    /// <summary>
    /// Inventory opens the inventory window, status opens the equipment window, quest log opens the
    /// quest log window; any other context does nothing.
    /// </summary>
    public void processClick_MainButton(cWindow_PlayerMenu_MainButton b)
    {
        if(b.mCurrentRelatedContext == BUTTON___CONTEXT_PLAYER_INVENTORY)
        {
            mLinkedPlayer.mPlayerWindow.requestWindow_Inventory();
        }
        else if (b.mCurrentRelatedContext == BUTTON___CONTEXT_PLAYER_STATUS)
        {
            mLinkedPlayer.mPlayerWindow.requestWindow_Equipment();
        }
        else if (b.mCurrentRelatedContext == BUTTON___CONTEXT_PLAYER_QUESTLOG)
        {
            mLinkedPlayer.mPlayerWindow.requestWindow_QuestLog();
        }
    }
}
