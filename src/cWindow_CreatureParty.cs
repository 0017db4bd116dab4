/*
 * Lists creatures in a fixed set of rows. The main page shows the player's active party, and every
 * other page shows a slice of creature storage. Picking a creature hands it to the manage window.
 * Each cWindow_CreatureParty_Sub holds one row's UI references and fills them from either a party
 * entity or a stored creature. fullyInit builds one row per max party size. sync recomputes the
 * page count and fills or hides the rows for the current page. Clicking a row closes this window
 * and opens the manage window on that creature, while shoulder buttons and the page buttons change
 * the page and resync.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//Creature party data for selecting a creature. Moving them in the party data. Release from service.
public class cWindow_CreatureParty_Sub {
    //Reference variables
    public int mIndexInArray;

    //Display based variables
    public GameObject mMainGameObject;

    //Buttons
    public cGUIButton mButton_Main;
    public cGUIButton mButton_Manage;

    //Display
    public TextMeshProUGUI mText_Name;
    public TextMeshProUGUI mText_Level;
    public Image mEntitySprite;

    /// <summary>
    /// Only the index is set here. The parent window fills every UI reference in fullyInit.
    /// </summary>
    public cWindow_CreatureParty_Sub(int indexIn) { mIndexInArray = indexIn; }


    //if e == dead
    public void setValue(cEntity e) {
        if (e.mCreaturePartyData == null) return;
        if (mText_Level) mText_Level.text = cLanguage.GUI_CREATURES_LEVEL + e.mCreaturePartyData.mLevel.ToString();
        if (mText_Name) {
            if (e.mIsDead) mText_Name.text = cTextCol.red(e.mCreaturePartyData.mName);
            else mText_Name.text = e.mCreaturePartyData.mName;
        }

        if (mEntitySprite != null) {
            if (e.mIsDead) { mEntitySprite.sprite = DBEntity.mSprite_CreatureGUIOnly_Dead; return; }
            mEntitySprite.sprite = e.mEntityData.mSprite_GUIOnly;
        }
    }



    //if c == dead
    public void setValue(cCreatureParty c) {
        if (c == null) return;
        if (mText_Level) mText_Level.text = cLanguage.GUI_CREATURES_LEVEL + c.mLevel.ToString();
        if (mText_Name) {
            if (c.mStatHP_Stored <= 0) mText_Name.text = cTextCol.red(c.mName);
            else mText_Name.text = c.mName;
        }

        if (mEntitySprite != null) {
            if (c.mStatHP_Stored <= 0) { mEntitySprite.sprite = DBEntity.mSprite_CreatureGUIOnly_Dead; return; }
            mEntitySprite.sprite = c.mEntityData.mSprite_GUIOnly;
        }
    }
}



//The window that can manage a creature party.
public class cWindow_CreatureParty : cWindow {
    private TextMeshProUGUI mText_Title;
    /// <summary>
    /// Sub-background whose alpha sync changes between the party page and the storage pages.
    /// </summary>
    private Image mImage_SubBackground;

    private cGUIButton mButton_Close;

    //Use to toggle between player party / PC storage
    private cGUIPageSystem mPageSystem = new cGUIPageSystem();

    private cGUIButton mButton_MoveAll;
    /// <summary>
    /// Inspector-assigned transform that the move-all button is built from.
    /// </summary>
    public UnityEngine.Transform mT_Button_MoveAll;

    //Use to have it fade when recalcing info
    public cGUIModule_CanvasGroupFader mCanvasFaderOnPageTurn;

    //Note that this can actually handle more than the party size. 
    public cWindow_CreatureParty_Sub[] mCreaturePartyData;

    /// <summary>
    /// Key prompt images for paging left and right, handed to the page system in fullyInit.
    /// </summary>
    public Image mKeySprite_PageL;
    public Image mKeySprite_PageR;












    /// <summary>
    /// Stores the starting scale and marks the window as noncritical.
    /// </summary>
    private void Awake() {
        mOriginalLocalScale = transform.localScale;
        mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
    }




    private void Start() {
        gameObject.SetActive(false); //late, cause popup not done during Awake()...            
    }




    /// <summary>
    /// One-time setup guarded by mHasFullyInit. The page system is first given this window and the
    /// fader, and then its key sprites.
    /// </summary>
    public override void fullyInit() {
        if (mHasFullyInit) return;
        mHasFullyInit = true;

        mPositionAnchorX = 0;
        mPositionAnchorY = 0.5f;
        windowPosition_Set();

        backdrop_Create(transform.Find("backdrop"), null);
        mButton_Close = button_CreateFromUIImageTransform(transform.Find("buttonClose"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
        mButton_MoveAll = button_CreateFromUIImageTransform(mT_Button_MoveAll, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);

        //Init buttons and the canvas...
        mPageSystem.initFromWindowFullyInit(this, mCanvasFaderOnPageTurn);
        mPageSystem.setKeySprites(mKeySprite_PageL, mKeySprite_PageR);

        //Title
        Transform tfThisTransformTemp = transform.Find("imgNamebar/text"); if (tfThisTransformTemp) mText_Title = tfThisTransformTemp.GetComponent<TextMeshProUGUI>();
        //Image used to have a inner background for the 3rd page.
        tfThisTransformTemp = transform.Find("imgSubBkg"); if (tfThisTransformTemp) mImage_SubBackground = tfThisTransformTemp.GetComponent<Image>();


        //Create the 10 main displays for the creature pages
        cWindow_CreatureParty_Sub cpToTest = null;
        // One row per max party size. The container must have at least that many children in
        // order, each with mainBox, manage, entitySprite, name and level children, or GetChild,
        // Find or GetComponent fail. Storage pages reuse the same rows.
        mCreaturePartyData = new cWindow_CreatureParty_Sub[cGameSettings.CREATURE_PARTY_MAXPARTYSIZE];
        Transform tfContainer = transform.Find("container");
        for (int i = 0; i < cGameSettings.CREATURE_PARTY_MAXPARTYSIZE; i++) {
            tfThisTransformTemp = tfContainer.GetChild(i);
            cpToTest = new cWindow_CreatureParty_Sub(i);
            mCreaturePartyData[i] = cpToTest;

            cpToTest.mMainGameObject = tfThisTransformTemp.gameObject;
            cpToTest.mButton_Main = button_CreateFromUIImageTransform(tfThisTransformTemp.Find("mainBox"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
            cpToTest.mButton_Manage = button_CreateFromUIImageTransform(tfThisTransformTemp.Find("manage"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);

            cpToTest.mEntitySprite = tfThisTransformTemp.Find("entitySprite").GetComponent<Image>();
            cpToTest.mText_Name = tfThisTransformTemp.Find("name").GetComponent<TextMeshProUGUI>();
            cpToTest.mText_Level = tfThisTransformTemp.Find("level").GetComponent<TextMeshProUGUI>();
        }


        // Runs last, because the joypad map needs every row's manage button and both page buttons.
        buttons_RecalcAllPixelSizes();
        joypad_SetupMapping();
    }




    public void setTitle(string s) {
        if (mText_Title) mText_Title.text = s;
    }




    /// <summary>
    /// Storage offset of the current page, worked out as (page − 1) × row count. With 10 rows, page
    /// 3 starts at storage entry 20.
    /// </summary>
    private int calcStorageBaseIndexFromPage() { return (mPageSystem.getCurrentPage() - 1) * mCreaturePartyData.Length; }




    /// <summary>
    /// Syncs first so the window slides in already showing the current page.
    /// </summary>
    public override void onActivated() {
        sync();
        windowPosition_SetAutoMove_FromOffscreenToOnScreen();
    }




    /// <summary>
    /// Tells the player window that this one closed, guarded because the player link may be null.
    /// </summary>
    public override void onDeactivated() {
        if (
            mLinkedPlayer != null &&
            mLinkedPlayer.mPlayerWindow != null
        ) mLinkedPlayer.mPlayerWindow.closeNotify(this);
    }




    //joypad_GetDefaultButtonFromJoypadComeIntoScope
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false) {
        // Default focus is the first row's manage button while it is active. Otherwise focus goes
        // to the next-page button.
        if (
            mCreaturePartyData != null &&
            mCreaturePartyData[0].mButton_Manage != null &&
            mCreaturePartyData[0].mButton_Manage.isActive()
        ) return mCreaturePartyData[0].mButton_Manage;

        return mPageSystem.mButton_PageNext;
    }



    //Very complex, but with the right setup. Should be reusable in-game...
    private void joypad_SetupMapping() {
        joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED); //doesn't have to be anything, all the buttons have extensions set

        // Manage buttons form a vertical chain. Up goes to the row above, or to close from the
        // first row. Down goes to the next row, with next-page also listed, and the last row goes
        // down only to next-page. Right leads into the player's windows to the right.
        for (int i = 0; i < mCreaturePartyData.Length; i++) {
            mCreaturePartyData[i].mButton_Manage.joypad_CreateExtension(0.8f, 0.6f)
            .setU(i == 0 ? mButton_Close : mCreaturePartyData[i - 1].mButton_Manage)
            .setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);

            if (i + 1 < mCreaturePartyData.Length) mCreaturePartyData[i].mButton_Manage.mExtension_Joypad.setD(mCreaturePartyData[i + 1].mButton_Manage, mPageSystem.mButton_PageNext);
            else mCreaturePartyData[i].mButton_Manage.mExtension_Joypad.setD(mPageSystem.mButton_PageNext);
        }

        mPageSystem.mButton_PageNext.joypad_CreateExtension(0.8f, 0.6f).setD(mButton_MoveAll, mButton_Close).setL(mPageSystem.mButton_PagePrev).setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);
        mPageSystem.mButton_PagePrev.joypad_CreateExtension(0.8f, 0.6f).setD(mButton_Close).setL(mPageSystem.mButton_PageNext).setR(mPageSystem.mButton_PageNext);
        // Sizes each page button's up array to the row count before the loop below writes into it
        // by index.
        mPageSystem.mButton_PageNext.mExtension_Joypad.setU_ArraySize(mCreaturePartyData.Length);
        mPageSystem.mButton_PagePrev.mExtension_Joypad.setU_ArraySize(mCreaturePartyData.Length);

        // Fills that array starting from the bottom row. With 10 rows, index 0 holds row 9 and
        // index 9 holds row 0, for both page buttons.
        int indexInArrayNew = 0;
        for (int i = mCreaturePartyData.Length - 1; i >= 0; i--) {
            mPageSystem.mButton_PageNext.mExtension_Joypad.mButtonU[indexInArrayNew] = mCreaturePartyData[i].mButton_Manage;
            mPageSystem.mButton_PagePrev.mExtension_Joypad.mButtonU[indexInArrayNew] = mCreaturePartyData[i].mButton_Manage;
            indexInArrayNew++;
        }

        // Mapped only when the move-all button was built from an assigned transform.
        if (mButton_MoveAll != null) mButton_MoveAll.joypad_CreateExtension(0.8f, 0.6f)
            .setU(mPageSystem.mButton_PageNext)
            .setD(mCreaturePartyData[0].mButton_Manage, mPageSystem.mButton_PagePrev)
            .setL(mButton_Close, mPageSystem.mButton_PagePrev)
            .setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);

        // Close sits above the first row. Its right move goes to move-all, with next-page also
        // listed.
        mButton_Close.joypad_CreateExtension(0.8f, 0.6f)
            .setU(mPageSystem.mButton_PagePrev)
            .setD(mCreaturePartyData[0].mButton_Manage, mPageSystem.mButton_PagePrev)
            .setR(mButton_MoveAll, mPageSystem.mButton_PageNext);
    }









    //
    //
    //Syncing
    public void sync() {
        // Nothing is drawn while the window is inactive or has no player, and onActivated syncs
        // again later.
        if (!mIsActive) return;
        if (mLinkedPlayer == null) return;

        //SmartBox syncing
        if (mLinkedPlayer != null &&
            mLinkedPlayer.mPlayerWindow != null &&
            mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null
        ) mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();

        //BODY
        fullyInit(); //just in case
        // Needs the player to be controlling an entity with player data, since every total and
        // list below comes from it.
        cPlayerData pldata = mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData;

        // Gives at least one storage page, because C# integer division truncates toward zero. 25
        // stored creatures with 10 rows gives 1 + 24/10 = 3 pages, and 0 stored gives 1 + (−1)/10
        // = 1. One more page is added for the party page.
        int pagesNeeded = 1 + (pldata.mCreatureParty_Storage_Total - 1) / mCreaturePartyData.Length;
        mPageSystem.setMaxPages(1 + pagesNeeded);

        int i;
        // On the main page, rows show party entries in order and rows past the party count are
        // hidden. The page text shows the party count against the calculated maximum.
        if (mPageSystem.getCurrentPage() == cGUIPageSystem.PAGE_INDEX_MAIN) {
            setTitle(cLanguage.GUI_CREATUREPARTYWINDOW_PAGETITLE_CURRENTPARTY);
            mPageSystem.setText(cLanguage.GUI_CREATURES_PARTYSIZE + pldata.mCreatureParty_EntityList_Total.ToString() + "/" + pldata.mCreatureParty_EntityList_MaxCalculated.ToString());

            if (mImage_SubBackground) mImage_SubBackground.color = Color.white;

            for (i = 0; i < mCreaturePartyData.Length; i++) {
                if (i < pldata.mCreatureParty_EntityList_Total) {
                    mCreaturePartyData[i].mMainGameObject.SetActive(true);
                    mCreaturePartyData[i].setValue(pldata.mCreatureParty_EntityList[i]);
                } else {
                    mCreaturePartyData[i].mMainGameObject.SetActive(false);
                }
            }

        } else {
            setTitle(cLanguage.GUI_CREATUREPARTYWINDOW_PAGETITLE_CREATURESTORAGE);
            // The label shows the current page over max page minus one, so the party page is left
            // out of the total.
            mPageSystem.setText(cLanguage.GUI_CREATURES_STORAGE + (mPageSystem.getCurrentPage()).ToString() + "/" + (mPageSystem.getMaxPage() - 1).ToString());
            // The sub-background is dimmed to 30% alpha on storage pages and restored to white on
            // the party page.
            if (mImage_SubBackground) mImage_SubBackground.color = new Color(1, 1, 1, 0.3f);

            int storageBaseIndex = calcStorageBaseIndexFromPage();

            for (i = 0; i < mCreaturePartyData.Length; i++) {
                // storageBaseIndex advances for every row, shown or hidden, so row i always maps
                // to base + i, and rows past the stored total are hidden.
                if (storageBaseIndex < pldata.mCreatureParty_Storage_Total) {
                    mCreaturePartyData[i].mMainGameObject.SetActive(true);
                    mCreaturePartyData[i].setValue(pldata.mCreatureParty_Storage[storageBaseIndex]);
                } else {
                    mCreaturePartyData[i].mMainGameObject.SetActive(false);
                }

                storageBaseIndex++;
            }
        }
    }





    //
    //
    //Button commands    
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn) {
        //Handle joypad button press before->after typical button handle
        if (clickInfoIn.mJoypad != null) {
            // L1 and R1 step one page back or forward and resync, and they are checked before any
            // button match. Because the rows shown may change, the joypad then looks for a new
            // button on this window if its current one was deactivated.
            if (clickInfoIn.mJoypad_L1) {
                mPageSystem.page_Change(-1); sync();
                clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive();
                return true;
            }

            if (clickInfoIn.mJoypad_R1) {
                mPageSystem.page_Change(1); sync();
                clickInfoIn.mJoypad.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive();
                return true;
            }
        }

        //Button: Close
        if (bIn == mButton_Close) {
            setActive(false);
            sfx_PlayGenericBack();
            return true;
        }

        // Resyncs the view and plays the click sound for this button.
        if (bIn == mButton_MoveAll) {
            sync();
            sfx_PlayClick(bIn);
            return true;
        }

        //PageSystem
        if (mPageSystem.button_HandleClick(bIn)) { sync(); return true; }

        //Pet... do something with one.
        for (int i = 0; i < mCreaturePartyData.Length; i++) {
            // A row's main box and manage button both open the manage window. The row index picks
            // party entry i on the main page, or base + i in storage, through the GetSafe
            // accessors. This window closes before the manage window is requested, and only when
            // both the creature and the manage window exist.
            if (mCreaturePartyData[i].mButton_Main == bIn || mCreaturePartyData[i].mButton_Manage == bIn) {
                if (mPageSystem.getCurrentPage() == cGUIPageSystem.PAGE_INDEX_MAIN) {
                    cEntity entityCreature = mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.creatureParty_GetSafe(i);
                    if (entityCreature != null && mLinkedPlayer.mPlayerWindow.mWindow_CreatureManage != null) {
                        setActive(false);
                        mLinkedPlayer.mPlayerWindow.mWindow_CreatureManage.setSyncedEntity(entityCreature, true);
                    }
                } else {
                    int storageDataIndex = calcStorageBaseIndexFromPage();
                    storageDataIndex += i;

                    cCreatureParty creatureFind = mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.creatureParty_Storage_GetSafe(storageDataIndex);
                    if (creatureFind != null && mLinkedPlayer.mPlayerWindow.mWindow_CreatureManage != null) {
                        setActive(false);
                        mLinkedPlayer.mPlayerWindow.mWindow_CreatureManage.setSyncedCreatureStorage(creatureFind, true);
                    }
                }
                // The click counts as handled even when no creature or manage window was found.
                return true;
            }
        }

        // A button matching no row and no other case is reported as unhandled.
        return false;
    }




    /// <summary>
    /// Cancel or back acts the same as the close button.
    /// </summary>
    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn) {
        setActive(false);
        sfx_PlayGenericBack();
    }


    public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn) {
        //No mouse cursor, do nothing.
    }
}
