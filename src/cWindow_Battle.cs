/*
 * Runs the player's battle command menu in three steps: main action buttons (attack, the
 * character's offensive and defensive skill sets, items), then a sub menu of skills or usable
 * items, then a list of target buttons. cBattleManager's sub state decides the current step. A
 * click goes through button_HandleClick to button_ProcessBattleAction, which records the choice,
 * moves cBattleManager to the next sub state and calls sync. sync redraws every group and slides
 * the chosen button and name bar to that step's anchor. The selected button, the offensive flag
 * and two scratch arrays persist between calls, and fullyInit must build the button arrays before
 * they are used.
 */
using UnityEngine;
using TMPro;

public class cWindow_Battle : cWindow
{
    /// <summary>
    /// Set to the newest instance in Awake; OnDestroy clears it only if it still points at this
    /// instance, so a later instance is not wiped.
    /// </summary>
    public static cWindow_Battle mSpecificClassInstance;

    public cGUIButton mButton_Namebar;
    public Transform mT_Button_Namebar;
    public TextMeshProUGUI mText_Name;
    /// <summary>
    /// Holds the name bar's parent transform itself, so when the main step is shown the name bar
    /// slides back to wherever that parent currently is.
    /// </summary>
    Transform mT_Button_Namebar_OriginalPosition;

    public Transform mT_ButtonContainer_Main;
    public cWindow_Battle_ActionButton[] mButtons_Main;

    public Transform mT_ButtonContainer_Sub;
    public cWindow_Battle_ActionButton[] mButtons_Sub;

    public cGUIButton mButton_Back_SubMenu;
    public Transform mT_Button_Back_SubMenu;

    public cGUIButton mButton_Page_SubMenu;
    public Transform mT_Button_Page_SubMenu;

    public Transform mT_ButtonContainer_Targetting;
    public cWindow_Battle_ActionButton[] mButtons_Targetting;
    public cGUIButton mButton_Back_Targetting;
    public Transform mT_Button_Back_Targetting;

    public Transform mButtonMoveLocation_SubMenu;
    public Transform mNamebarMoveLocation_SubMenu;

    public Transform mButtonMoveLocation_Targetting;
    public Transform mNamebarMoveLocation_Targetting;

    /// <summary>
    /// The button whose action is in progress: the main button during the sub menu step, or the
    /// chosen sub button after a sub menu pick. Null while waiting for a main action.
    /// </summary>
    cWindow_Battle_ActionButton mCurrentlySelectedMainActionButton;

    [System.NonSerialized] public cEntityType mCurrentlySyncedEntityType;

    public const string TEXT_NOTENOUGHMP = "Not enough MP!";
    public const string TEXT_NOITEMS = "No useable items!";
    public const string TEXT_NOSKILLS = "No skills available!";

    /// <summary>
    /// Scratch labels for the main buttons, written by sync_Text_MainButtons. Only the first
    /// mStringConstruct_Total entries are read, and entry i goes to main button i.
    /// </summary>
    string[] mStringConstruct = new string[50];
    int mStringConstruct_Total;

    /// <summary>
    /// Scratch list of skills or usable items for the sub menu, rebuilt by sync_Text_SubButtons;
    /// entry i is shown on sub button i, and the array holds at most 50 entries.
    /// </summary>
    cMissleSpawner[] mMissleSpawner_Construct = new cMissleSpawner[50];
    int mMissleSpawner_Construct_Total;

    public const float BUTTON_MOVEMENT_SPEED_MULT = 1.5f;

    /// <summary>
    /// Items also leave this false; only the offensive skill button sets it to true.
    /// </summary>
    bool isSubMenuOffensive; //false = defensive

    /// <summary>
    /// Registers the singleton and marks the window non-critical; Start then hides the object until
    /// the window system activates it.
    /// </summary>
    void Awake()
    {
        mOriginalLocalScale = transform.localScale;

        mSpecificClassInstance = this;
        mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
    }

    void Start()
    {
        gameObject.SetActive(false);
    }

    override

    public  void fullyInit()
    {
        // Runs only once; sync calls this on every refresh, so later calls return here.
        if (mHasFullyInit) return;
        mHasFullyInit = true;

        mPositionAnchorX = 0.98f;
        mPositionAnchorY = 1f;
        windowPosition_Set();

        backdrop_Create(transform.Find("backdrop"));

        // The three button arrays are built from their containers' children before anything else
        // touches them; joypad_SetupMapping and the loops in sync index into them.
        init_Sub(ref mButtons_Main, mT_ButtonContainer_Main);
        init_Sub(ref mButtons_Sub, mT_ButtonContainer_Sub);
        init_Sub(ref mButtons_Targetting, mT_ButtonContainer_Targetting);

        mButton_Back_SubMenu = button_CreateFromUIImageTransform(mT_Button_Back_SubMenu, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
        mButton_Page_SubMenu = button_CreateFromUIImageTransform(mT_Button_Page_SubMenu, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
        mButton_Back_Targetting = button_CreateFromUIImageTransform(mT_Button_Back_Targetting, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
        mButton_Namebar = button_CreateFromUIImageTransform(mT_Button_Namebar, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
        mT_Button_Namebar_OriginalPosition = mT_Button_Namebar.parent;

        // Pixel sizes and joypad extensions come last because both work on the buttons created
        // above.
        buttons_RecalcAllPixelSizes();
        joypad_SetupMapping();
    }

    /// <summary>
    /// Builds one action button per child of t, in child order, so button index i matches child i.
    /// A child that has an Image is the button itself. A child without one is a fixed holder whose
    /// first child is the button; the holder is kept in mOriginalPosition so the button can slide
    /// away and later return to it.
    /// </summary>
    void init_Sub(ref cWindow_Battle_ActionButton[] a, Transform t)
    {
        a = new cWindow_Battle_ActionButton[t.childCount];
        for (int i = 0; i < a.Length; i++)
        {
            Transform c = t.GetChild(i);
            
            
            if (c.GetComponent<UnityEngine.UI.Image>())
            {
                a[i] = new cWindow_Battle_ActionButton(i, c.gameObject);
                a[i].mButton = button_CreateFromUIImageTransform(c, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
            }
            else
            { 
                Transform c2 = c.GetChild(0);
                a[i] = new cWindow_Battle_ActionButton(i, c2.gameObject);
                a[i].mButton = button_CreateFromUIImageTransform(c2, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
                a[i].mOriginalPosition = c;
            }
            
        }
    }

    void OnDestroy()
    {
        if (mSpecificClassInstance == this)
            mSpecificClassInstance = null;
    }
    #region methods

    /// <summary>
    /// True only while a selected button exists and its action has type atIn; sync_Text_SubButtons
    /// uses it with main_Items to choose between listing inventory items and the character's
    /// skills.
    /// </summary>
    public bool IsSubMenu(cScriptableAction_Battle.actionType atIn)
    {
        return (mCurrentlySelectedMainActionButton != null && mCurrentlySelectedMainActionButton.mScriptableAction_Battle != null && mCurrentlySelectedMainActionButton.mScriptableAction_Battle.mActionType == atIn);
    }

    override

    public  void onActivated()
    {
        windowPosition_SetAutoMove_FromOffscreenToOnScreen();
    }

    override

    public  void onDeactivated()
    {
       
    }

    override

    public  cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        // Scans the main, then sub, then targetting buttons and returns the first that is both
        // clickable and joypad-navigable, as left by sync; returns null when none qualifies. It
        // expects the joypad extensions made in fullyInit to exist.
        cUtil.log("FINDING BUTTON");
        for (int i = 0; i < mButtons_Main.Length; i++)
        {
            cUtil.log("FINDING BUTTON mb active=" + mButtons_Main[i].mIsActive.ToString() +", clickenabled="+ mButtons_Main[i].mButton.mClickEnabled.ToString());
                
            if (mButtons_Main[i].mButton.mClickEnabled && mButtons_Main[i].mButton.mExtension_Joypad.mGUINavEnabled)
            return mButtons_Main[i].mButton;
        }
        for (int i = 0; i < mButtons_Sub.Length; i++)
        {
            if (mButtons_Sub[i].mButton.mClickEnabled && mButtons_Sub[i].mButton.mExtension_Joypad.mGUINavEnabled)
            return mButtons_Sub[i].mButton;
        }
        for (int i = 0; i < mButtons_Targetting.Length; i++)
        {
            if (mButtons_Targetting[i].mButton.mClickEnabled && mButtons_Targetting[i].mButton.mExtension_Joypad.mGUINavEnabled)
            return mButtons_Targetting[i].mButton;
        }
        cUtil.log("FINDING BUTTON - could not");
        return null;
    }

    void joypad_SetupMapping()
    {
        // The window navigates to the nearest button; every action button and both back buttons
        // get the same extension values, while the page and name bar buttons get none here.
        joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_CALCULATENEAREST);
        mButton_Back_SubMenu.joypad_CreateExtension(0.8f, 0.6f);
        mButton_Back_Targetting.joypad_CreateExtension(0.8f, 0.6f);

        for (int i = 0; i < mButtons_Main.Length; i++)
        mButtons_Main[i].mButton.joypad_CreateExtension(0.8f, 0.6f); 
        
        for (int i = 0; i < mButtons_Sub.Length; i++)
        mButtons_Sub[i].mButton.joypad_CreateExtension(0.8f, 0.6f);
        
        for (int i = 0; i < mButtons_Targetting.Length; i++)
        mButtons_Targetting[i].mButton.joypad_CreateExtension(0.8f, 0.6f); 
    }
    #endregion

    #region buttons

    /// <summary>
    /// Attack and Items are fixed labels placed around the character's named offensive and
    /// defensive sets. Because labels are assigned by index, this order must match the main
    /// buttons' child order.
    /// </summary>
    public void sync_Text_MainButtons()
    {
        cCharacterNewData charNewData = mCurrentlySyncedEntityType.mCharacterData.mCharacterNewData;

        mStringConstruct[0] = "Attack";
            mStringConstruct[1] = charNewData.mBattle_Offensive_Name;
            mStringConstruct[2] = charNewData.mBattle_Defensive_Name;
            mStringConstruct[3] = "Items";

        mStringConstruct_Total = 4;

    }

    /// <summary>
    /// Rebuilds the sub menu list. In the items step it walks the main player's controlled entity
    /// inventory and keeps active items that carry a battle spawner. Otherwise it takes the
    /// offensive or defensive skill set, chosen by isSubMenuOffensive.
    /// </summary>
    public void sync_Text_SubButtons()
    {
        cCharacterNewData charNewData = mCurrentlySyncedEntityType.mCharacterData.mCharacterNewData;

        mMissleSpawner_Construct_Total = 0;

        if (IsSubMenu(cScriptableAction_Battle.actionType.main_Items))
        {
            
            cInventory inv = cPlayer.getMainPlayer().mCurrentlyControllingEntity.mInventory;
            for (int i = 0; i < inv.mTotalInArray; i++)
            {
                cItem itemCur = inv.mItem[i];
                if (itemCur != null && itemCur.mPooled_IsActive)
                {
                    if (itemCur.mItemData.mItemNewData.mBattle_UseBattleItem != null)
                    {
                        // This link lets sync_ViewButtons_Generic look up the item's stack size
                        // and show it next to the name.
                        itemCur.mItemData.mItemNewData.mBattle_UseBattleItem.m_LinkedItemData_ForBattle = itemCur.mItemData;
                        mMissleSpawner_Construct[mMissleSpawner_Construct_Total] = itemCur.mItemData.mItemNewData.mBattle_UseBattleItem;
                        mMissleSpawner_Construct_Total++;
                    }
                }
            }

           
        }
        else
        {
            cMissleSpawner[] spawners = isSubMenuOffensive ? charNewData.mBattle_Offensive : charNewData.mBattle_Defensive;
           
            // Walks the array backwards, so the last usable spawner fills button 0. For example,
            // with [A, null, C locked, D] the list is D then A.
            for (int i = spawners.Length-1; i >=0; i--)
            {
               
                if (spawners[i] != null && !spawners[i].lock_IsLocked())
                {
                    mMissleSpawner_Construct[mMissleSpawner_Construct_Total] = spawners[i];
                    mMissleSpawner_Construct_Total++;
                }
            }
        }
        

    }

    /// <summary>
    /// Returns the listed spawner for button indexIn, or null once indexIn reaches the count built
    /// by sync_Text_SubButtons.
    /// </summary>
    public cMissleSpawner sync_Text_SubButtons_GetMissleSpawnerFromIndex(int indexIn, int totalIn)
    {
        int indexCur = indexIn;

        cUtil.log("Real index = " + indexCur.ToString() + ", mMissleSpawner_Construct_Total= " + mMissleSpawner_Construct_Total.ToString());

        if (indexCur < mMissleSpawner_Construct_Total)
        return mMissleSpawner_Construct[indexCur];

        return null;
    }

    /// <summary>
    /// Full redraw for entityType; it does nothing while the window is inactive or has no linked
    /// player. Joypad navigation on every action button is switched off first, so only the buttons
    /// that the later view sync turns back on can be reached. The menu groups are only redrawn in
    /// the highlight and waiting-for-action turn states.
    /// </summary>
    public  void sync(bool isFirstTimeSinceOpening, cEntityType entityType, bool hasJustChangedSubState)
    {
        if (!mIsActive)
            return;
        if (mLinkedPlayer == null)
            return;

        fullyInit();
        

        for (int i = 0; i < mButtons_Main.Length; i++)
        {
            if (mButtons_Main[i].mButton.mExtension_Joypad != null)
            {
                mButtons_Main[i].mButton.mExtension_Joypad.mGUINavEnabled = false;
            }

        }
        for (int i = 0; i < mButtons_Sub.Length; i++)
        {
            if (mButtons_Sub[i].mButton.mExtension_Joypad != null)
            {
                mButtons_Sub[i].mButton.mExtension_Joypad.mGUINavEnabled = false;
            }

        }
        for (int i = 0; i < mButtons_Targetting.Length; i++)
        {
            if (mButtons_Targetting[i].mButton.mExtension_Joypad != null)
            {
                mButtons_Targetting[i].mButton.mExtension_Joypad.mGUINavEnabled = false;
            }

        }


        mCurrentlySyncedEntityType = entityType;

        // Smart boxes are flagged to resync on every refresh of this window.
        if (mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null && mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
            mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();

        if (mText_Name != null)
        {
            mText_Name.text = mCurrentlySyncedEntityType.getName_CharacterNameIfPossible();
        }

        if (cBattleManager.mState_Current == cBattleManager.state.Battle_Turn_1_HighlightEntityWhosTurnItIs || cBattleManager.mState_Current == cBattleManager.state.Battle_Turn_2_WaitingForAction)
        {
            sync_WaitingForAction(isFirstTimeSinceOpening, entityType, true);
        }

        // Runs after the navigation flags are final, so a joypad cursor left on a button that is
        // now disabled moves to one that is still enabled.
        if (mLinkedPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD)
        {
            mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_LookForNewOnSameWindow_IfCurrentButtonIsNoLongerActive(true);
        }

    }

    
    /// <summary>
    /// Chooses which groups to show from the current wait: main step, sub menu step or targetting
    /// step. In each case the groups not in use fade out and lose input, and the selected button
    /// and name bar move to that step's anchor. isFirstTimeSinceOpening is passed on as the
    /// immediately flag for the views and to each move.
    /// </summary>
    void sync_WaitingForAction(bool isFirstTimeSinceOpening, cEntityType entityType, bool hasJustChangedSubState)
    {
        
        if (cBattleManager.isWaitingForPlayer_MainAction())
        {
            
            // Back at the main step nothing is selected, so every main button is shown and returns
            // to its holder.
            mCurrentlySelectedMainActionButton = null;

            sync_ViewButtons_Main(true, isFirstTimeSinceOpening);
            sync_ViewButtons_SubMenu(false, isFirstTimeSinceOpening);
            sync_ViewButtons_Targetting(false, isFirstTimeSinceOpening);

            for (int i=0; i<mButtons_Main.Length; i++)
            {
                mButtons_Main[i].mButton.movement_MoveTo_Position(mButtons_Main[i].mOriginalPosition.position, BUTTON_MOVEMENT_SPEED_MULT, isFirstTimeSinceOpening);
            }

            mButton_Namebar.movement_MoveTo_Position(mT_Button_Namebar_OriginalPosition.position, BUTTON_MOVEMENT_SPEED_MULT, isFirstTimeSinceOpening);
        }
        else if (cBattleManager.isWaitingForPlayer_SubMenu())
        {
            // The selected main button is excluded from hiding, so it stays visible while it moves
            // to the sub menu anchor.
            sync_ViewButtons_Main(false, isFirstTimeSinceOpening, mCurrentlySelectedMainActionButton);
            sync_ViewButtons_SubMenu(true, isFirstTimeSinceOpening);
            sync_ViewButtons_Targetting(false, isFirstTimeSinceOpening);

            mCurrentlySelectedMainActionButton.mButton.movement_MoveTo_Position(mButtonMoveLocation_SubMenu.position, BUTTON_MOVEMENT_SPEED_MULT, isFirstTimeSinceOpening);
            mButton_Namebar.movement_MoveTo_Position(mNamebarMoveLocation_SubMenu.position, BUTTON_MOVEMENT_SPEED_MULT, isFirstTimeSinceOpening);
        }
        else if (cBattleManager.isWaitingForPlayer_Targetting())
        {
            // The selected button is moved to the targetting anchor; only the main group skips it
            // when hiding.
            sync_ViewButtons_Main(false, isFirstTimeSinceOpening, mCurrentlySelectedMainActionButton);
            sync_ViewButtons_SubMenu(false, isFirstTimeSinceOpening);
            sync_ViewButtons_Targetting(true, isFirstTimeSinceOpening);

            mCurrentlySelectedMainActionButton.mButton.movement_MoveTo_Position(mButtonMoveLocation_Targetting.position, BUTTON_MOVEMENT_SPEED_MULT, isFirstTimeSinceOpening);
            mButton_Namebar.movement_MoveTo_Position(mNamebarMoveLocation_Targetting.position, BUTTON_MOVEMENT_SPEED_MULT, isFirstTimeSinceOpening);

            // Fills target buttons in battle entity order. An entity qualifies when its dead flag
            // equals the spawner's dead-only setting and its side matches: friendly targets
            // non-enemies, otherwise enemies. For example, a friendly skill with dead-only off and
            // entities [hero, enemy, dead ally] links only the hero, to button 0.
            int totalCurrentlyLinked = 0;

            cEntityType et = null;
            for (int i = 0; i < cBattleManager.mAllEntity_Total; i++)
            {
                et = cBattleManager.mAllEntity_Array[i];
                if (et != null && et.mIsDead == cBattleManager.mCurrentTurn_ResolvedMissleSpawner.mTargetting.mDeadEntitiesOnly)
                {
                    bool istargettingSuitableChar = false;

                    if ((cBattleManager.mCurrentTurn_ResolvedMissleSpawner.mTargetting.mFriendly && !et.isEnemy()) || (!cBattleManager.mCurrentTurn_ResolvedMissleSpawner.mTargetting.mFriendly && et.isEnemy()))
                        istargettingSuitableChar = true;
                    if (istargettingSuitableChar)
                    {
                        mButtons_Targetting[totalCurrentlyLinked].mButton.setText(et.getName_CharacterNameIfPossible());
                        mButtons_Targetting[totalCurrentlyLinked].setActive(true);
                        mButtons_Targetting[totalCurrentlyLinked].mTargetting_EntityType = et;
                        totalCurrentlyLinked++;
                    }
                        
                }
                
            }

            // Target buttons after the last linked one are deactivated; the whole group was shown
            // just above.
            for (int i = totalCurrentlyLinked; i < mButtons_Targetting.Length; i++)
            {
                mButtons_Targetting[i].setActive(false);
            }
        }
    }

    /// <summary>
    /// Main labels are rebuilt only when the main group is shown.
    /// </summary>
    void sync_ViewButtons_Main(bool show, bool immediately, cWindow_Battle_ActionButton except = null)
    {
        if (show)
        {
            sync_Text_MainButtons();
            sync_ViewButtons_Generic(mButtons_Main, true, false, show, immediately, except);
        }
        else
            sync_ViewButtons_Generic(mButtons_Main, false, false, show, immediately, except);
    }
    /// <summary>
    /// The skill or item list is rebuilt only on show; the back and page buttons follow the same
    /// show flag.
    /// </summary>
    void sync_ViewButtons_SubMenu(bool show, bool immediately, cWindow_Battle_ActionButton except = null)
    {
        if (show)
        { 
            sync_Text_SubButtons();
            sync_ViewButtons_Generic(mButtons_Sub, false, true, show, immediately, except);
        }
        else
            sync_ViewButtons_Generic(mButtons_Sub, false, false, show, immediately, except);

        sync_ViewButtons_Generic(mButton_Back_SubMenu, show, immediately);
        sync_ViewButtons_Generic(mButton_Page_SubMenu, show, immediately);
    }
    void sync_ViewButtons_Targetting(bool show, bool immediately, cWindow_Battle_ActionButton except = null)
    {
        sync_ViewButtons_Generic(mButtons_Targetting,false, false, show, immediately, except);
        sync_ViewButtons_Generic(mButton_Back_Targetting, show, immediately);
    }
    #endregion

    /// <summary>
    /// Single-button version: the show flag drives the fade, clicks and joypad navigation together;
    /// a null button is ignored.
    /// </summary>
    void sync_ViewButtons_Generic(cGUIButton b, bool show, bool immediately)
    {
        if (b != null)
        {
            if (b.mFader != null)
                b.mFader.requestFromBool(show, immediately, 1f, 0f);
            b.mClickEnabled = show;

            if (b.mExtension_Joypad != null)
            {
                b.mExtension_Joypad.mGUINavEnabled = show;
            }
        }
    }

    /// <summary>
    /// Shows or hides a button array, skipping except. With useMissleSpawnerConstruct and show,
    /// button i takes scratch spawner i, and buttons that have one are shown, labelled and linked
    /// into their action. If the list is empty, button 0 stays as a clickable placeholder with no
    /// spawner. Other unfilled buttons fade out and stop taking clicks, and their navigation stays
    /// off from sync. For example, with two skills and five buttons, buttons 0 and 1 show skills
    /// and buttons 2 to 4 hide.
    /// </summary>
    void sync_ViewButtons_Generic(cWindow_Battle_ActionButton[] buttons, bool useStringConstruct, bool useMissleSpawnerConstruct,  bool show, bool immediately, cWindow_Battle_ActionButton except = null)
    {
        bool isusableItemsMenu = IsSubMenu(cScriptableAction_Battle.actionType.main_Items);
        cInventory inv = cPlayer.getMainPlayer().mCurrentlyControllingEntity.mInventory;
        
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i] != except)
            {
                if (useMissleSpawnerConstruct && show)
                {
                    cMissleSpawner ms = sync_Text_SubButtons_GetMissleSpawnerFromIndex(i, buttons.Length);
                    if (ms != null)
                    {
                        buttons[i].mButton.mFader.requestFromBool(true, immediately, 1f, 0f);
                        buttons[i].mButton.mClickEnabled = true;

                        if (buttons[i].mButton.mExtension_Joypad != null)
                        {
                            buttons[i].mButton.mExtension_Joypad.mGUINavEnabled = true;
                        }

                        // In the items step the label adds " x" and the formatted quantity of the
                        // linked item from the main player's inventory.
                        if (isusableItemsMenu)
                            buttons[i].mButton.mTMP.text = ms.getNameAndColorForBattleWindow(mCurrentlySyncedEntityType) + " x" + cUtil.longToFormattedString(inv.getQuantity(ms.m_LinkedItemData_ForBattle));
                        else
                            buttons[i].mButton.mTMP.text = ms.getNameAndColorForBattleWindow(mCurrentlySyncedEntityType);
                        
                        buttons[i].mScriptableAction_Battle.mLinkedMissleSpawner = ms;
                    }
                    else
                    {
                        if (i == 0)
                        {
                            buttons[i].mButton.mFader.requestFromBool(true, immediately, 1f, 0f);
                            buttons[i].mButton.mClickEnabled = true;

                            if (buttons[i].mButton.mExtension_Joypad != null)
                            {
                                buttons[i].mButton.mExtension_Joypad.mGUINavEnabled = true;
                            }

                            // The placeholder has no linked spawner, so clicking it makes
                            // button_ProcessBattleAction show the none-available message.
                            buttons[i].mButton.mTMP.text = isusableItemsMenu ? "<None>" : "???";
                            buttons[i].mScriptableAction_Battle.mLinkedMissleSpawner = null;
                        }
                        else
                        {
                            buttons[i].mButton.mFader.requestFromBool(false, immediately, 1f, 0f);
                            buttons[i].mButton.mClickEnabled = false;
                            
                        }
                    }
                        
                }
                else
                {
                    // Without spawner data, show alone decides visibility, clicks and navigation.
                    // Labels come from the main text list only for indexes below its total, so any
                    // extra buttons keep their current text.
                    buttons[i].mButton.mFader.requestFromBool(show, immediately, 1f, 0f);
                    buttons[i].mButton.mClickEnabled = show;
                    if (buttons[i].mButton.mExtension_Joypad != null)
                    {
                        buttons[i].mButton.mExtension_Joypad.mGUINavEnabled = show;
                    }

                    if (useStringConstruct)
                    {
                        if (i < mStringConstruct_Total)
                            buttons[i].mButton.mTMP.text = mStringConstruct[i];
                    }
                        
                }
                    
            }
        }
    }

    #region button

    /// <summary>
    /// Finds which group the clicked button belongs to and passes on its action type, returning
    /// true for any action button. The back buttons trigger the cancel path but still return false,
    /// like any other button.
    /// </summary>
    override

    public  bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        for (int i = 0; i < mButtons_Main.Length; i++)
        {
            if (mButtons_Main[i].mButton == bIn)
            {
                button_ProcessBattleAction(mButtons_Main[i].mScriptableAction_Battle.mActionType, mButtons_Main[i], clickInfoIn);
                return true;
            }
        }
        for (int i = 0; i < mButtons_Sub.Length; i++)
        {
            if (mButtons_Sub[i].mButton == bIn)
            {
                button_ProcessBattleAction(mButtons_Sub[i].mScriptableAction_Battle.mActionType, mButtons_Sub[i], clickInfoIn);
                return true;
            }
        }
        for (int i = 0; i < mButtons_Targetting.Length; i++)
        {
            if (mButtons_Targetting[i].mButton == bIn)
            {
                button_ProcessBattleAction(mButtons_Targetting[i].mScriptableAction_Battle.mActionType, mButtons_Targetting[i], clickInfoIn);
                return true;
            }
        }

        if (bIn == mButton_Back_Targetting || bIn == mButton_Back_SubMenu)
        {
            button_HandleCancelOrBackRequest(clickInfoIn);
        }

        return false;
    }

    override

    public  void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
        // Back is handled only in the sub menu and targetting steps. It clears the selection,
        // returns cBattleManager to waiting for a main action and resyncs, so both back buttons go
        // straight to the main step.
        if (cBattleManager.isWaitingForPlayer_SubMenu() || cBattleManager.isWaitingForPlayer_Targetting())
        {
            mCurrentlySelectedMainActionButton = null;
            cBattleManager.state_SetSub(cBattleManager.stateSub.Battle_Turn_2_WaitingForAction___WaitForMain);
            sync(false, mCurrentlySyncedEntityType, true);
        }
    }

    override

    public  void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
    {
        
    }

    /// <summary>
    /// Advances the flow one step, based on cBattleManager's current wait and the clicked button.
    /// Each step sets the new sub state before calling sync, because sync reads that state to
    /// decide what to show. Returns false only when the chosen spawner cannot be afforded; paths
    /// that do nothing still return true.
    /// </summary>
    bool button_ProcessBattleAction(cScriptableAction_Battle.actionType sabt, cWindow_Battle_ActionButton bIn, cClickInfo clickInfoIn)
    {
        if (cBattleManager.isWaitingForPlayer_MainAction())
        {
            if (sabt == cScriptableAction_Battle.actionType.main_Attack)
            {
                mCurrentlySelectedMainActionButton = bIn;
                    
                    // Attack skips the sub menu: the entity resolves a random spawner and the flow
                    // goes straight to targetting.
                    cBattleManager.missleSpawner_Set(mCurrentlySyncedEntityType.battle_ResolveMissleSpawner_Random());
                    cBattleManager.state_SetSub(cBattleManager.stateSub.Battle_Turn_2_WaitingForAction___WaitForTargetting);
                    sync(false, mCurrentlySyncedEntityType, true);

                
            }
            else if (sabt == cScriptableAction_Battle.actionType.main_SpellsOffsensive || sabt == cScriptableAction_Battle.actionType.main_SpellsDefensive || sabt == cScriptableAction_Battle.actionType.main_Items)
            {
                
                    // Items also leave the flag false; IsSubMenu is what tells items apart from
                    // defensive skills.
                    isSubMenuOffensive = sabt == cScriptableAction_Battle.actionType.main_SpellsOffsensive;
                    mCurrentlySelectedMainActionButton = bIn;
                    cBattleManager.state_SetSub(cBattleManager.stateSub.Battle_Turn_2_WaitingForAction___WaitForSubMenu);
                    sync(false, mCurrentlySyncedEntityType, true);

                
            }
        } else if (cBattleManager.isWaitingForPlayer_SubMenu())
        {
            if (bIn.mScriptableAction_Battle != null && bIn.mScriptableAction_Battle.mLinkedMissleSpawner != null)
            {

                if (bIn.mScriptableAction_Battle.mLinkedMissleSpawner.cost_CanAfford(mCurrentlySyncedEntityType))
                {
                        
                        cBattleManager.missleSpawner_Set(bIn.mScriptableAction_Battle.mLinkedMissleSpawner);
                        // The sub button becomes the selected one, so in the targetting step it is
                        // the button moved to the targetting anchor.
                        mCurrentlySelectedMainActionButton = bIn;
                        cBattleManager.state_SetSub(cBattleManager.stateSub.Battle_Turn_2_WaitingForAction___WaitForTargetting);
                        sync(false, mCurrentlySyncedEntityType, true);
                    
                }
                else
                {
                    // This message is shown whenever cost_CanAfford fails, items included.
                    cWindow_QuickMessage.request(TEXT_NOTENOUGHMP, true);
                    return false;
                }
                
            }
            else
            {
                //check which submenu its in..
                if (IsSubMenu(cScriptableAction_Battle.actionType.main_Items))
                {
                    cWindow_QuickMessage.request(TEXT_NOITEMS, true);
                }
                else
                {
                    cCharacterNewData charNewData = mCurrentlySyncedEntityType.mCharacterData.mCharacterNewData;

                    // Uses the character's own none-available text for the active set, falling
                    // back to TEXT_NOSKILLS when it is null or empty.
                    string strOut = (isSubMenuOffensive) ? charNewData.mBattle_Offensive_NoneAvailableString : charNewData.mBattle_Defensive_NoneAvailableString;
                    strOut = (string.IsNullOrEmpty(strOut)) ? TEXT_NOSKILLS : strOut;

                    cWindow_QuickMessage.request(strOut, true);
                }
            }
        }
        else if (cBattleManager.isWaitingForPlayer_Targetting())
        {
            // Only targetting_Generic buttons request the attack, against the entity linked to
            // that button when the target list was filled.
            if (sabt == cScriptableAction_Battle.actionType.targetting_Generic)
            {
                cBattleManager.perform_Request_Attack(mCurrentlySyncedEntityType, bIn.mTargetting_EntityType);
            }

        }


        return true;
    }


    #endregion

    override

    public  void updateManual2()
    {
        // Skipped until fullyInit has created the buttons. Each tick updates only the main buttons
        // and the name bar.
        if (!mHasFullyInit) return;
        base.updateManual2();

        for (int i = 0; i < mButtons_Main.Length; i++)
        {
            mButtons_Main[i].mButton.updateManual_();
           
        }

        

        mButton_Namebar.updateManual_();
    }

}
