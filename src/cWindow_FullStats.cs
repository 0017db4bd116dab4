/*
 * Shows the current quests one per page through a cGUIPageSystem, with the window anchored at the
 * left middle of the screen. Activation runs sync and then slides the window in from offscreen,
 * and deactivation tells the player window that it has closed. sync asks the main smart box window
 * to re-sync, sets the title and reads the quests with active ones first. It then sizes the page
 * count to the quest list and writes the current page's quest title. Page buttons, or L1/R1 on a
 * joypad, turn the page and re-sync. Close and cancel both hide the window with the generic back
 * sound.
 */
using UnityEngine;
using System;
using UnityEngine.Networking;
using TMPro;
using UnityEngine.UI;

public class cWindow_FullStats : cWindow
{
    private cGUIButton mButton_Close;
    public cGUIModule_CanvasGroupFader mCanvasFaderOnPageTurn;
    public TextMeshProUGUI mText_Title;

    public Image mKeySprite_PageL;
    public Image mKeySprite_PageR;

    [NonSerialized]
    public cEntity m_LinkedEntity;

    /// <summary>
    /// The field initializer creates the page system before fullyInit calls initFromWindowFullyInit
    /// on it.
    /// </summary>
    private cGUIPageSystem mPageSystem = new cGUIPageSystem();

    void Awake()
    {
        mOriginalLocalScale = transform.localScale;
        mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
    }
    void Start()
    {
        gameObject.SetActive(false);
    }

    //this is for anything that is available when the game starts, and can be done programmatically BEFORE showing in gui
    // * this will override the unity scene
    public override void fullyInit()
    {
        if (mHasFullyInit) return;
        mHasFullyInit = true;

        //position
        {
            mPositionAnchorX = 0f;
            mPositionAnchorY = 0.5f;
            windowPosition_Set();
        }
        //backdrop
        {
            backdrop_Create(transform.Find("backdrop"));
        }
        //buttons
        {
            mButton_Close = button_CreateFromUIImageTransform(transform.Find("buttonClose"));

            // The page system must be set up before joypad_SetupMapping, because the mapping links
            // to its next and previous buttons.
            mPageSystem.initFromWindowFullyInit(this, mCanvasFaderOnPageTurn, null, null);
            mPageSystem.setKeySprites(mKeySprite_PageL, mKeySprite_PageR);

            buttons_RecalcAllPixelSizes();
        }
        //joypad mapping
        joypad_SetupMapping();
    }
    ///////////////////////////////////////
    public void setTitle(string titleIn)
    {
        // Without a title text component this call does nothing.
        if (mText_Title)
        {
            mText_Title.text = titleIn;
        }
    }
    public override void onActivated()
    {
        // sync returns early unless mIsActive is set, so content appears here only if mIsActive is
        // already true when onActivated runs.
        sync();
        windowPosition_SetAutoMove_FromOffscreenToOnScreen();
    }
    public override void onDeactivated()
    {
        // The player window is notified only when a player and its window are both linked.
        if ((mLinkedPlayer != null) && (mLinkedPlayer.mPlayerWindow != null))
        {
            mLinkedPlayer.mPlayerWindow.closeNotify(this);
        }
    }
    ////////////////////////////////////////////////////////////////////////////////
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope
        (bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        // Joypad focus starts on the next-page button.
        return mPageSystem.mButton_PageNext;
    }
    private void joypad_SetupMapping()
    {
        // The mapping reads mLinkedPlayer.mPlayerWindow, so the first fullyInit needs a linked
        // player with a window, which sync checks before it calls fullyInit. From the next button,
        // right leads into the player window's neighbouring windows. Left and right on the
        // previous button both lead to the next button, and close goes back up or down to the
        // previous button.
        joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

        //--
        mPageSystem.mButton_PageNext.joypad_CreateExtension(0.8f, 0.6f)
            .setD(mButton_Close)
            .setL(mPageSystem.mButton_PagePrev)
            .setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);

        mPageSystem.mButton_PagePrev.joypad_CreateExtension(0.8f, 0.6f)
            .setD(mButton_Close)
            .setL(mPageSystem.mButton_PageNext)
            .setR(mPageSystem.mButton_PageNext);

        mButton_Close.joypad_CreateExtension(0.8f, 0.6f)
            .setU(mPageSystem.mButton_PagePrev)
            .setD(mPageSystem.mButton_PagePrev)
            .setR(mPageSystem.mButton_PageNext);
    }
    //////////////////////////////////////////////////////////////////////////////////////////
    public void syncIfActive()
    {
        // Lets outside code ask for a refresh that is ignored while the window is hidden.
        if (mIsActive == false)
        {
            return;
        }
        sync();
    }
    public void sync()
    {
        if (mIsActive == false)
        {
            return;
        }
        if (mLinkedPlayer == null)
        {
            return;
        }
        // Every sync of this window also marks the main smart box window to re-sync.
        if ((mLinkedPlayer != null) && (mLinkedPlayer.mPlayerWindow != null) && (mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null))
        {
            mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
        }

        // Setup runs only after the active and player checks pass, so the first fullyInit happens
        // on the first qualifying sync.
        fullyInit();


        setTitle("Quest log");

        cQuest[] questArray;
        DBQuest.getCurrentQuests_ActiveFirst(out questArray);

        // One quest a page: the page text shows its title and the page count.
        mPageSystem.setMaxPages((questArray == null) ? 1 : questArray.Length);
        if (questArray == null)
        {
            mPageSystem.setText();
        }
        else
        {
            // The current page number indexes the quest array directly, so earlier pages hold the
            // active quests because of the ordering.
            mPageSystem.setText(questArray[mPageSystem.getCurrentPage()].getTitle(), true);
        }
    }
    ///////////////////////////////////////
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        // The shoulder buttons turn pages only for joypad clicks: L1 goes back one page and R1
        // forward one. The nav call then moves focus if the focused button became inactive after
        // the re-sync.
        if (clickInfoIn.mJoypad != null)
        {
            if (clickInfoIn.mJoypad_L1)
            {
                mPageSystem.page_Change(-1, true);
                sync();
                clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive(false);
                return true;
            }
            else if (clickInfoIn.mJoypad_R1)
            {
                mPageSystem.page_Change(1, true);
                sync();
                clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive(false);
                return true;
            }
        }

        if (bIn == mButton_Close)
        {
            setActive(false);
            sfx_PlayGenericBack();
            return true;
        }

        // Any remaining click goes to the page system, and a true result means it handled a page
        // button, so the content re-syncs.
        if (mPageSystem.button_HandleClick(bIn))
        {
            sync();
            return true;
        }

        return false;
    }
    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
        // Cancel or back behaves exactly like the close button.
        setActive(false);
        sfx_PlayGenericBack();
    }
    public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
    {
    }
}
