/*
 * Runs the main menu's save-slot screen as a state machine that updateManual2 advances once per
 * frame. The states cover the press-start prompt, waiting for save headers, picking one of three
 * slots, creating a character, confirming entry, fading into the saved level, and two deletion
 * paths. Every transition goes through state_Set, which raises two flags so that each state's
 * one-time setup runs on the first frame after the change. Slow save work is handed to
 * cASyncManager by setting one of its states, and later frames poll it for a complete or error
 * state. Clicks, back requests and joypad joins arrive through overrides and lead into the same
 * state_Set calls, while a static instance pointer lets other code ask which phase the menu is in.
 */
using UnityEngine;

using Spine;
using Spine.Unity;

using TMPro;

/// <summary>
/// The window is built lazily by fullyInit and then driven by updateManual2. Button and joypad
/// callbacks only request state changes, and the per-state work runs in the update loop.
/// </summary>
public class cWindow_MainMenu_GameSaveSlots : cWindow
{
    /// <summary>
    /// The states fall into bands: 1–2 press start, 10–12 slot choice and its async waits, 15
    /// character creation, 20–21 entering the game, 30–31 deletion. The values are only compared
    /// for equality. Because an int field starts at 0 (STATE_UNINITIALISED), the first state_Set
    /// with any non-zero state always gets past its same-state early return.
    /// </summary>
    public const int STATE_UNINITIALISED                         = 0;
    public const int STATE_PRESS_START                           = 1;
    public const int STATE_PRESSED_START_WAITINGFORLOADGAMEHEADERS = 2;
    public const int STATE_CHOOSE_GAME_SAVE                      = 10;
    public const int STATE_CHOSENGAME_WAITINGFORLOAD             = 11;
    public const int STATE_CHOSENGAME_WAITINGFORCREATENEW        = 12;
    public const int STATE_PLAYERCREATION                        = 15; 
    public const int STATE_ENTER_GAME                            = 20;
    public const int STATE_FADINGOUT_TO_ENTER_GAME               = 21;
    public const int STATE_DELETE_GAME_WAITING                   = 30;
    public const int STATE_DELETE_GAME_WAITING_CREATENEWAFTER    = 31;
    /// <summary>
    /// Assigned only inside state_Set. updateManual2 and the static query methods read it to choose
    /// behaviour.
    /// </summary>
    public int mCurrentState;
    /// <summary>
    /// state_Set sets this flag and updateManual2 clears it at the start of each frame. If it is
    /// true again by the end of the frame, a transition happened during that frame, so
    /// mState_IsFirstFrameSinceSet is kept for the next frame.
    /// </summary>
    public bool mState_HasJustBeenSet;
    /// <summary>
    /// Gates each state's one-time setup in updateManual2. While it is true, press-start clicks are
    /// also refused and joypad joins are ignored.
    /// </summary>
    public bool mState_IsFirstFrameSinceSet;

    public const int BACKBUTTON_OFFSETX = 22;
    /// <summary>
    /// Read from the optional buttonSlot_Centre transform. In STATE_ENTER_GAME the chosen slot
    /// slides here. If that transform is absent, this stays at the default (0,0).
    /// </summary>
    private Vector2 mButton_GameSaveSlotCentre_LocalPos;
            
    /// <summary>
    /// Holds exactly three entries, built in fullyInit. An array index equals the slot index passed
    /// to currentGame_Set and the save's mIndexInContainer_.
    /// </summary>
    public cGUIButton_GameSaveSlot[] mButton_GaveSaveSlot;
    public cGUIButton  mButton_Options;
    public cGUIButton  mButton_Back;
    public cGUIButton  mButton_EnterGame;
    public cGUIButton  mButton_DeleteSave;
    public cGUIButton  mButton_ExitApplication;

    public TextMeshProUGUI mText_AppVersion;
    public TextMeshProUGUI mText_DebugString;

    public cSpineHelper mSpineHelper_Title;

    /// <summary>
    /// Set to 0.3 on the first press-start frame and reduced by Time.deltaTime on later frames.
    /// isOnPressStart_AndReadyToRecieveClicks needs it at or below zero. At 60 fps that is about 18
    /// frames (0.3 / 0.0167).
    /// </summary>
    private float mPressStart_DelayBeforeAcceptingNew;

    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy. The static query methods return false whenever
    /// it is null.
    /// </summary>
    public static cWindow_MainMenu_GameSaveSlots mSpecificClassInstance = null;

	public static int mReviewBeg_TimesLeftToShow = 4;

    public static bool mReviewBeg_HasShownDuringThisSession = false;

    /// <summary>
    /// This module and the two below are optional. Most of the code checks them for null before
    /// use.
    /// </summary>
    public cGUIModule_PlayerCreation mPlayerCreationModule;

    public cGUIModule_XboxOneProfilePicker mXboxOneProfilePicker;

    public cGUIModule_GooglePlayGames mGooglePlayGamesWidget;
    
    /// <summary>
    /// These two faders are swapped as a pair: the press-start group is visible while its backdrop
    /// is hidden on press start, and the reverse when leaving it.
    /// </summary>
    public cGUIModule_CanvasGroupFader m_FaderPressStart;
    public cGUIModule_CanvasGroupFader m_FaderPressStart_MyBackdrop;

    public GameObject m_PressStart_GameObject;
    public GameObject m_PressStart_Xbox;
    public GameObject m_PressStart_Switch;
    public GameObject m_PressStart_PS4;

    private bool mIsFirstTimeShowingPressStart = true;

    /// <summary>
    /// Records the scale, registers the static instance, marks the window non-critical, hides the
    /// debug text and picks the press-start prompt for the platform.
    /// </summary>
    void Awake()
    {

        this.mOriginalLocalScale = this.transform.localScale;
        mSpecificClassInstance = this;
        this.mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;

        //Turn off the debug text initially on mainmenu no matter what
        if(mText_DebugString != null)
        {
            mText_DebugString.gameObject.SetActive(false);
        }

        // On consoles each prompt object is enabled only for its matching platform. Elsewhere the
        // shared press-start object is switched off.
        if (cUtil.isConsole())
        {
            if (m_PressStart_Xbox) m_PressStart_Xbox.SetActive(cUtil.isXboxOne());
            if (m_PressStart_Switch) m_PressStart_Switch.SetActive(cUtil.isNintendoSwitch());
            if (m_PressStart_PS4) m_PressStart_PS4.SetActive(cUtil.isPS4());
        }
        else
        {
            if (m_PressStart_GameObject) m_PressStart_GameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The window starts inactive. Its buttons are built later, when onActivated or state_Set calls
    /// fullyInit.
    /// </summary>
    void Start()
    {
        //Start switched off
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Guarded by mHasFullyInit, so the body runs once. Because state_Set also calls it, the first
    /// state change builds the window even if it was never activated.
    /// </summary>
    public override void fullyInit()
    {
        if(mHasFullyInit)
        {
            return;
        }
        mHasFullyInit = true;

        // Runs before any slot button exists, passing two nulls into cGameSaveManager's
        // current-save setter.
        cGameSaveManager.setCurrentGameSaveIndex_GS(null, null);
        
        // Both anchors are set before windowPosition_Set, which positions the window using them.
        this.mPositionAnchorX = 0.5f; 
        this.mPositionAnchorY = 1f;
        windowPosition_Set();

        backdrop_Create(transform.Find("backdrop"));

        // The slot count is fixed at three. Children named buttonSlot0 to buttonSlot2 must exist
        // and each needs at least one child, or Find or GetChild fails on the next lines.
        mButton_GaveSaveSlot = new cGUIButton_GameSaveSlot[3];
        for(int i = 0; i != mButton_GaveSaveSlot.Length; ++i)
        {
            Transform trans = this.transform.Find("buttonSlot" + i);
            // The slot's first child is passed only when it carries a CanvasGroup; otherwise null
            // is passed in that position.
            mButton_GaveSaveSlot[i] = this.button_CreateFromUIImageTransform_AsGameSaveSlot(
                                      trans,
                                      i,
                                      null,
                                      ((trans.GetChild(0).GetComponent<CanvasGroup>() != null) ? trans.GetChild(0) : null),
                                      cWindow.AUDIOTYPE_NONE);
        }

        // The centre marker is optional and only supplies a local position. Its absence leaves the
        // centre at (0,0).
        Transform buttonCentreSlot = transform.Find("buttonSlot_Centre");
        if( buttonCentreSlot != null )
        {
            mButton_GameSaveSlotCentre_LocalPos = buttonCentreSlot.localPosition;
        }
                
        //Create Main Buttons
        mButton_Options     = this.button_CreateFromUIImageTransform(this.transform.Find("options"));
        // Back, enterGame and deleteSave are built as external buttons with their own audio types.
        // Unlike exitGame, their transforms are not checked for null.
        mButton_Back        = this.button_CreateFromUIImageTransform(this.transform.Find("back"), 
                                                                     null,
                                                                     BUTTONTYPE_EXTERNAL,
                                                                     cWindow.AUDIOTYPE_BACK);
        mButton_EnterGame   = this.button_CreateFromUIImageTransform(this.transform.Find("enterGame"),
                                                                     null,
                                                                     BUTTONTYPE_EXTERNAL,
                                                                     cWindow.AUDIOTYPE_CONFIRM);
        mButton_DeleteSave  = this.button_CreateFromUIImageTransform(this.transform.Find("deleteSave"),
                                                                     null,
                                                                     BUTTONTYPE_EXTERNAL,
                                                                     cWindow.AUDIOTYPE_BACK);
        // The exit button is optional and starts hidden. The first frame after press start shows
        // it, on PC only.
        Transform exitTrans = this.transform.Find("exitGame");
        if( exitTrans != null )
        {
            mButton_ExitApplication = this.button_CreateFromUIImageTransform(exitTrans);
            mButton_ExitApplication.setActive(false);
        }

        
        // The version text is switched off here and not re-enabled anywhere in this class.
        if(mText_AppVersion != null)
        {
            mText_AppVersion.gameObject.SetActive(false);
        }

        //Setup title
        GameObject roomTitleObj = GameObject.Find("title");
        // GameObject.Find searches the whole scene for "title", not just this window's children.
        if(roomTitleObj != null)
        {
            // The title animation gets anim_HandleEvent as its Spine event delegate.
            mSpineHelper_Title = new cSpineHelper(roomTitleObj.GetComponent<SkeletonGraphic>(),
                                                  (Spine.AnimationState.TrackEntryEventDelegate)anim_HandleEvent);
        }



        // The character-creation module is initialised against this window and then hidden until
        // STATE_PLAYERCREATION shows it.
        if(mPlayerCreationModule != null)
        {
            mPlayerCreationModule.fullyInit(this);
            mPlayerCreationModule.setActive(false, true);
        }

        if(mXboxOneProfilePicker != null)
        {
            mXboxOneProfilePicker.setActive(false, true);
        }


        if (mGooglePlayGamesWidget != null)
        {
            mGooglePlayGamesWidget.fullyInit(this);
            mGooglePlayGamesWidget.setActive(false, true);
        }

        // Runs after every button has been created, so all of them get their pixel sizes.
        this.buttons_RecalcAllPixelSizes();

        // The navigation map stores references between buttons, so it must be built after all of
        // them, including the module buttons, exist.
        this.joypad_SetupMapping();

        // With null entity and null data, sync_GameSaveToGUIButton passes hasValidData false, so
        // every slot starts out showing no save.
        for (int i = 0; i != mButton_GaveSaveSlot.Length; ++i)
        {
            this.sync_GameSaveToGUIButton(mButton_GaveSaveSlot[i], null, null);
        }
    }

    /// <summary>
    /// Clears the static pointer only if it still refers to this object, so destroying an older
    /// copy does not wipe a newer instance.
    /// </summary>
    void OnDestroy()
    {
        if(mSpecificClassInstance == this)
        {
            mSpecificClassInstance = null;
        }
    }

    public override void onActivated()
    {
        this.fullyInit();
    }

    public override void onDeactivated()
    {
        
    }

    

    /// <summary>
    /// Focuses the slot at indexIn and unfocuses all others. An out-of-range index such as -1
    /// unfocuses all three, like animation_SetSaveGameCursor_Hidden.
    /// </summary>
    private void animation_SetSaveGameCursor_At(int indexIn)
    {
        if (mButton_GaveSaveSlot == null) return;

        //Show the cursor on desired button and hide on rest
        if (indexIn >= 0 &&
           indexIn < mButton_GaveSaveSlot.Length)
        {
            mButton_GaveSaveSlot[indexIn].focus_Set(true);
        }

        for (int i = 0; i != mButton_GaveSaveSlot.Length; ++i)
        {
            if (i != indexIn)
            {
                mButton_GaveSaveSlot[i].focus_Set(false);
            }
        }
    }

    private void animation_SetSaveGameCursor_Hidden()
    {
        if (mButton_GaveSaveSlot == null) return;
        for (int i = 0; i != mButton_GaveSaveSlot.Length; ++i)
        {
            mButton_GaveSaveSlot[i].focus_Set(false);
        }
    }

    #region SPIN EVENTS
    /// <summary>
    /// Receives Spine events from the title skeleton and takes no action on them.
    /// </summary>
    private static void anim_HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
    }
#endregion SPIN EVENTS

    /// <summary>
    /// Sets the alpha target on every button in the base container, including the slots and main
    /// buttons. Callers then override single buttons after this call.
    /// </summary>
    public void setAllButtons_AlphaChanger(float targetIn, float speedMultIn = 1.0f)
    {
        for (int i = 0; i != mContainer_Buttons.mTotal; ++i)
        {
            cGUIButton b = (cGUIButton)mContainer_Buttons.get(i);
            b.alphaChanger_Set(targetIn, speedMultIn);
        }
    } 

    /// <summary>
    /// True only on press start, when no fade is dark enough to block, the first frame has passed
    /// and the 0.3 s delay has run out. Right after state_Set(STATE_PRESS_START) it stays false for
    /// about 0.3 s.
    /// </summary>
    public static bool isOnPressStart_AndReadyToRecieveClicks()
    {
        if (mSpecificClassInstance == null) return false;
        if (cFadeManager.isCurrentlyFadingToBlack()) return false;
        if (cFadeManager.isCurrentlyFadingFromBlack_AndKindaVeryDarkStill()) return false;
        return(mSpecificClassInstance.mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_PRESS_START) && 
              !mSpecificClassInstance.mState_IsFirstFrameSinceSet &&
               mSpecificClassInstance.mPressStart_DelayBeforeAcceptingNew <= 0;
    }

    /// <summary>
    /// True only for the states where the player navigates: slot choice, character creation and
    /// enter game. The async waiting states and the fade-out return false.
    /// </summary>
    public static bool isBeyondPressStart_AndCurrentlyRequireAnInputMethod()
    {
        if (mSpecificClassInstance == null) return false;
        if (cFadeManager.isCurrentlyFadingToBlack()) return false;

        return mSpecificClassInstance.mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_CHOOSE_GAME_SAVE ||
               mSpecificClassInstance.mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_PLAYERCREATION ||
               mSpecificClassInstance.mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_ENTER_GAME;

    }

    /// <summary>
    /// Any state other than press start counts, including STATE_UNINITIALISED and the waiting
    /// states. It returns false during a fade to black.
    /// </summary>
    public static bool isBeyondPressStart()
    {
        if (mSpecificClassInstance == null) return false;
        if (cFadeManager.isCurrentlyFadingToBlack()) return false;

        return mSpecificClassInstance.mCurrentState != cWindow_MainMenu_GameSaveSlots.STATE_PRESS_START;


    }

    public static void reviewBeg_Request()
    {
    }

    /// <summary>
    /// Makes indexIn the current save, then branches on it. A valid save starts loading, and an
    /// empty slot goes to character creation.
    /// </summary>
    public void currentGame_Set(int indexIn)
    {
        cGameSaveManager.setCurrentGameSaveIndex(indexIn);

        // Reads cGameSaveManager.mCurrentGameSave just after setting the index, so it needs that
        // setter to leave a non-null save.
        if(cGameSaveManager.mCurrentGameSave.isValid())
        {
            currentGame_Load();
        }
        else
        {
            currentGame_CreateAsNew();
        }
    }

    /// <summary>
    /// Enters the waiting state and starts the async load. updateManual2 then polls for the
    /// complete or error state.
    /// </summary>
    public void currentGame_Load()
    {
        state_Set(STATE_CHOSENGAME_WAITINGFORLOAD);
        cASyncManager.setState(cASyncManager.STATE_MAINMENU_CHOSENGAME_LOADING);
    }

    /// <summary>
    /// False (the default) opens the character-creation screen. True is passed by
    /// handleButton_EnterGame after the creation values pass verification, and it starts async
    /// creation, which updateManual2 polls.
    /// </summary>
    public void currentGame_CreateAsNew(bool overridePlayerCreationCheck_JustCreatedChar = false)
    {
        if(overridePlayerCreationCheck_JustCreatedChar == false)
        {
            state_Set(STATE_PLAYERCREATION);
        }
        else
        {
            state_Set(STATE_CHOSENGAME_WAITINGFORCREATENEW);
            cASyncManager.setState(cASyncManager.STATE_MAINMENU_CHOSENGAME_CREATINGNEW);
        }
    }

    /// <summary>
    /// Both waiting states poll the same delete-complete state. One then returns to the slot list,
    /// and the other goes on to character creation.
    /// </summary>
    public void currentGame_Delete(bool createNewImmediatelyAfter = false)
    {
        state_Set(createNewImmediatelyAfter ? STATE_DELETE_GAME_WAITING_CREATENEWAFTER : STATE_DELETE_GAME_WAITING);
        cASyncManager.setState(cASyncManager.STATE_MAINMENU_DELETEGAME);//CLEAR GAME SAVE SAVE-GAME-SPECIFIC FILES IN ANOTHER THREAD
    }

    /// <summary>
    /// Chooses the button that joypad focus lands on, per state. Press start, slot choice and every
    /// unlisted state give slot 0, entering gives Enter Game, and creation gives the normal-mode
    /// button.
    /// </summary>
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame=false)
    {
        if(mCurrentState == STATE_PRESS_START)
        {
            return mButton_GaveSaveSlot[0];
        }
        else if(mCurrentState == STATE_CHOOSE_GAME_SAVE)
        {
            return mButton_GaveSaveSlot[0];
        }
        else if(mCurrentState == STATE_ENTER_GAME)
        {
            return mButton_EnterGame;
        }
        else if(mCurrentState == STATE_PLAYERCREATION)
        {
            return mPlayerCreationModule.mModeButton_NormalMode.mButton;
        }
        return mButton_GaveSaveSlot[0];
    }
    /// <summary>
    /// Uses the current save's mIndexInContainer_, or 0 when no save is current. A current save in
    /// slot 2 gives the third button.
    /// </summary>
    private cGUIButton joypad_GetLastSelectedGameSaveButton()
    {
        return mButton_GaveSaveSlot[cGameSaveManager.mCurrentGameSave != null ? cGameSaveManager.mCurrentGameSave.mIndexInContainer_ : 0];
    }

    /// <summary>
    /// Builds a joypad extension on the window and on each button. Each direction takes an ordered
    /// list of candidate targets. Entries built from the creation module become null when that
    /// module is absent.
    /// </summary>
    private void joypad_SetupMapping()
    {
        //Save slot buttons
        cGUIButton s1 = mButton_GaveSaveSlot[0];
        // s1 to s3 alias the three slot buttons, so this mapping assumes the array built in
        // fullyInit holds exactly three.
        cGUIButton s2 = mButton_GaveSaveSlot[1];
        cGUIButton s3 = mButton_GaveSaveSlot[2];
        
        //Set base class initially
        this.joypad_CreateExtension();

        //PLAYER CREATION MODE BUTTONS
        if (this.mPlayerCreationModule != null)
        {
            // The easy, normal and hard mode buttons are stacked vertically, with Enter Game
            // listed above or below them. Left and right lead out to the info button, Options and
            // Back.
            this.mPlayerCreationModule.mModeButton_EasyMode.mButton.joypad_CreateExtension()
            .setU(mButton_EnterGame,
                  mPlayerCreationModule.mModeButton_HardMode.mButton)
            .setD(mPlayerCreationModule.mModeButton_NormalMode.mButton,
                  mButton_EnterGame)
            .setL(mButton_Options,
                  mButton_Back)
            .setR(this.mPlayerCreationModule.mButton_Info, 
                  mButton_Options, 
                  mButton_Back);

            this.mPlayerCreationModule.mModeButton_NormalMode.mButton.joypad_CreateExtension()
            .setU(mPlayerCreationModule.mModeButton_EasyMode.mButton,
                  mButton_EnterGame)
            .setD(mPlayerCreationModule.mModeButton_HardMode.mButton,
                  mButton_EnterGame)
            .setL(mButton_Options,
                  mButton_Back)
            .setR(this.mPlayerCreationModule.mButton_Info,
                  mButton_Options,
                  mButton_Back);

            this.mPlayerCreationModule.mModeButton_HardMode.mButton.joypad_CreateExtension()
            .setU(mPlayerCreationModule.mModeButton_NormalMode.mButton,
                  mButton_EnterGame)
            .setD(mButton_EnterGame,
                  mPlayerCreationModule.mModeButton_NormalMode.mButton)
            .setL(mButton_Options,
                  mButton_Back)
            .setR(this.mPlayerCreationModule.mButton_Info, 
                  mButton_Options, 
                  mButton_Back);


            this.mPlayerCreationModule.mButton_Info.joypad_CreateExtension()
            .setU(mPlayerCreationModule.mModeButton_EasyMode.mButton,
                  mButton_EnterGame)
            .setD(mButton_EnterGame,
                  mPlayerCreationModule.mModeButton_HardMode.mButton)
            .setL(mPlayerCreationModule.mModeButton_NormalMode.mButton, 
                  mButton_Back)
            .setR(mPlayerCreationModule.mModeButton_NormalMode.mButton, 
                  mButton_Back);
        }


        //GAMESAVE SLOTS
        s1.joypad_CreateExtension()
        .setU(s3, mButton_EnterGame)
        .setD(s2, mButton_EnterGame)
        .setL(mButton_Options, 
              mButton_Back, 
              mButton_Back, 
              mButton_DeleteSave);

        // The middle slot lists s1 above and s3 below, with Enter Game as the next candidate in
        // both directions.
        s2.joypad_CreateExtension()
        .setU(s1, mButton_EnterGame)
        .setD(s3, mButton_EnterGame)
        .setL(mButton_Options, 
              mButton_Back, 
              mButton_DeleteSave);

        s3.joypad_CreateExtension()
        .setU(s2, mButton_EnterGame)
        .setD(mButton_EnterGame, s1)
        .setL(mButton_Back, 
              mButton_DeleteSave);

        //ENTER GAME
        mButton_EnterGame.joypad_CreateExtension()
        .setU(mPlayerCreationModule.mModeButton_HardMode.mButton, 
              s1, s2, s3)
        .setD(mPlayerCreationModule.mModeButton_EasyMode.mButton, 
              s1, s2, s3)
        .setL(mPlayerCreationModule 
                    != null ? this.mPlayerCreationModule.mModeButton_RogueLike.mButton : null, 
                 mPlayerCreationModule 
                    != null ? this.mPlayerCreationModule.mModeButton_SpeedRun.mButton  : null, 
              mButton_Back)
        .setR(mButton_DeleteSave,
              mPlayerCreationModule != null ? this.mPlayerCreationModule.mModeButton_RogueLike.mButton : null,
              mPlayerCreationModule != null ? this.mPlayerCreationModule.mModeButton_SpeedRun.mButton  : null, 
              mButton_Back);
            

        //MAIN BUTTONS
        mButton_Back.joypad_CreateExtension()
        .setU(mButton_Options,
              mButton_DeleteSave,
              mPlayerCreationModule != null ? this.mPlayerCreationModule.mModeButton_RogueLike.mButton : null, 
              mPlayerCreationModule != null ? this.mPlayerCreationModule.mModeButton_SpeedRun.mButton  : null, 
              mButton_EnterGame, 
              s1, s2, s3)
        .setD(mButton_ExitApplication,
              mButton_DeleteSave,
              mButton_Options)
        .setL(mButton_EnterGame,
              s3, s2, s1)
        .setR(null,
              mButton_EnterGame,
              s3, s2, s1);

        // Options is mapped only when it exists. Its right list reads the hard-mode button through
        // mPlayerCreationModule directly.
        if (this.mButton_Options != null)
        {
            mButton_Options.joypad_CreateExtension()
            .setU(mButton_DeleteSave, 
                  mButton_ExitApplication, 
                  mButton_Back)
            .setD(mButton_Back, 
                  mButton_ExitApplication, 
                  s1, s2, s3)
            .setL(mButton_Back, 
                  s1, s2, s3, 
                  mButton_EnterGame)
            .setR(this.mPlayerCreationModule.mModeButton_HardMode.mButton, 
                  s2, 
                  s1, 
                  s3);
        }
        

        // The exit button exists only when the exitGame transform was found in fullyInit, so its
        // mapping is skipped otherwise.
        if (mButton_ExitApplication != null)
        {
            this.mButton_ExitApplication.joypad_CreateExtension()
            .setU(mButton_Back,
                  mButton_Options,
                  s1, s2, s3)
            .setD(mButton_DeleteSave,
                  mButton_Options,
                  mButton_Back,
                  s1, s2, s3)
            .setL(this.mButton_EnterGame,
                  s3)
            .setR(this.mButton_EnterGame,
                  s3);
        }


        // Delete Save sends left and right to the slots and up and down to the exit, back or
        // options buttons. The two numbers are passed to its extension.
        mButton_DeleteSave.joypad_CreateExtension(0.7f, 0.6f)
            .setU(mButton_ExitApplication, mButton_Back)
            .setD(mButton_Options, mButton_Back)
            .setL(s1, s2, s3)
            .setR(s1, s2, s3);
    }

    /// <summary>
    /// Changes state and raises the first-frame flags. It also resets input managers, makes sure
    /// the window is built, swaps the press-start faders, plays transition sounds and refreshes
    /// joypad navigation for creation.
    /// </summary>
    public void state_Set (int stateIn)
    {
        // Setting the current state again does nothing, so that state's one-time setup does not
        // run a second time.
        if (this.mCurrentState == stateIn) return;

        // A current save whose perma-death is complete cannot enter the game. The message is shown
        // and the method returns before the state changes, so the menu stays in STATE_ENTER_GAME.
        if(stateIn == STATE_FADINGOUT_TO_ENTER_GAME &&
           cGameSaveManager.mCurrentGameSave != null &&
           cGameSaveManager.mCurrentGameSave.mPermaDeath_Complete)
        {
            cWindow_Message.mSpecificClassInstance.reqNew_OK(cPlayer.getMainPlayer(),
                                                             "This character has died on Permanent-Death Mode!" +
                                                             "\n\nYou cannot load this save!" +
                                                             "\n\nPlease delete it and start another.",
                                                             null,
                                                             null);
            return;
        }
        

        // Both flags must be raised together. updateManual2 clears the first at the start of a
        // frame and clears the second only once the first is false at that frame's end.
        this.mState_HasJustBeenSet = true;
        this.mState_IsFirstFrameSinceSet = true;
        // Every real transition resets all players' input managers through this static call,
        // before the new state is stored.
        cPlayer.staticContainer_ResetInputManagers();
        this.fullyInit();
        
        // Checked before mCurrentState is overwritten, so this branch runs only when leaving press
        // start. It plays the PressStart sound, hides the press-start group and shows its
        // backdrop.
        if(this.mCurrentState == STATE_PRESS_START)
        {
            cAudioSFX.play(DBAudioSFX_SO.enumMainMenu.PressStart);

            if(m_FaderPressStart != null)
            {
                m_FaderPressStart.requestHidden(false);
            }

            if(m_FaderPressStart_MyBackdrop != null)
            {
                m_FaderPressStart_MyBackdrop.requestVisible(false);
            }

        }
        this.mCurrentState = stateIn;
        // Checked after the assignment, so it runs when entering press start and reverses the
        // fader swap above.
        if(this.mCurrentState == STATE_PRESS_START)
        {
            if(m_FaderPressStart != null)
            {
                m_FaderPressStart.requestVisible(false);
            }

            if(m_FaderPressStart_MyBackdrop != null)
            {
                m_FaderPressStart_MyBackdrop.requestHidden(false);
            }
        }

        // The enter-game sound plays only when the perma-death guard above has let the fade-out
        // state through.
        if(stateIn == STATE_FADINGOUT_TO_ENTER_GAME)
        {
            cAudioSFX.play(DBAudioSFX_SO.enumMainMenu.EnterGame);
        }


        // Refreshes joypad navigation for the creation screen, but only with a linked player and
        // while no message window is active.
        if (this.mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_PLAYERCREATION &&
            this.mLinkedPlayer != null &&
            cWindow_Message.mSpecificClassInstance.mIsActive == false)
        {
            this.mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_NotifyNewWindowActivated(this);
        }
    }

    public void sync_XboxOneWidget()
    {
    }

    /// <summary>
    /// Turns save data into a slot's display. Null data counts as invalid, and non-null data is
    /// cast to cGameSaveDataTQ, so a different subtype throws an invalid-cast exception.
    /// </summary>
    public void sync_GameSaveToGUIButton(cGUIButton_GameSaveSlot buttonIn, cEntity entityIn, cGameSaveData saveDataIn)
    {
        bool hasValidData = false;
        cGameSaveDataTQ gameSaveDataTQ = null;
        if (saveDataIn != null){
            gameSaveDataTQ = (cGameSaveDataTQ)saveDataIn;

            hasValidData = gameSaveDataTQ.isValid();
            
        }
        
        buttonIn.syncToGameSave(entityIn, gameSaveDataTQ, hasValidData);
    }

    /// <summary>
    /// Returns true when the click was consumed. During the fade-out every click is swallowed, and
    /// the creation module gets the first chance before this window's own buttons.
    /// </summary>
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {

        if (mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_FADINGOUT_TO_ENTER_GAME)
        {
            return true;
        }

        // Shoulder-button clicks return false, so this window does not treat them as handled.
        if(clickInfoIn.mJoypad_L1 || clickInfoIn.mJoypad_R1)
        {
            return false;
        }

        if(mPlayerCreationModule != null &&
           mPlayerCreationModule.button_HandleClick(bIn, clickInfoIn))
        {
            return true;
        }



        //Back Button
        if (bIn == this.mButton_Back)
        {
            button_HandleCancelOrBackRequest(clickInfoIn);
            return true;
        }

        //Exit Application Button
        if (bIn == this.mButton_ExitApplication)
        {
            // Exit asks for confirmation, and the exit action runs only if the player answers yes.
            cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(this.mLinkedPlayer, 
                                                                 cLanguage.GUI_MESSAGE_EXIT_APPLICATION, 
                                                                 new cAction(cActionManager.ACTION_SYSTEMBUTTON_EXITGAME),
                                                                 null, 
                                                                 cLanguage.GUI_MESSAGE_EXIT_APPLICATION_TITLE);
            return true;
        }

        //Play game
        if(bIn == mButton_EnterGame)
        {
            handleButton_EnterGame(bIn, clickInfoIn);
            return true;
        }


        //Options
        if (bIn == this.mButton_Options)
        {
            // Options opens for the player who clicked. The click is still reported as handled
            // when no options window exists.
            if (cWindow_Options.mSpecificClassInstance != null)
            {
                cWindow_Options.mSpecificClassInstance.setActive_OverrideLinkedPlayer_ONLY_FOR_SHARED_WINDOWS(true, clickInfoIn.mSourcePlayer);
            }

            return true;
        }

        //Delete game
        if(bIn == mButton_DeleteSave)
        {
            this.handleButton_DeleteSave(bIn, clickInfoIn);
            return true;
        }

        //Game save slots
        for (int i = 0; i != mButton_GaveSaveSlot.Length; ++i)
        {
            // A slot click acts only during slot choice, but it is reported as handled in every
            // state. Clicking slot 1 while choosing calls currentGame_Set(1), which then loads or
            // opens creation.
            if(mButton_GaveSaveSlot[i] == bIn)
            {
                if(mCurrentState == STATE_CHOOSE_GAME_SAVE)
                {
                    currentGame_Set(i);
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The back sound and input reset always happen. Then the state steps back: slot choice goes to
    /// press start, while enter game and creation go to slot choice. Other states only get the
    /// sound.
    /// </summary>
    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
        sfx_PlayGenericBack();
        cPlayer.staticContainer_ResetInputManagers();

        if (this.mCurrentState == STATE_CHOOSE_GAME_SAVE)
        {
            this.state_Set(STATE_PRESS_START);
        }
        else if (this.mCurrentState == STATE_ENTER_GAME)
        {
            this.state_Set(STATE_CHOOSE_GAME_SAVE);
        }
        else if (this.mCurrentState == STATE_PLAYERCREATION)
        {
            this.state_Set(STATE_CHOOSE_GAME_SAVE);
        }
    }

    /// <summary>
    /// In creation, verify_CurrentValues fills errorString on failure, and that text is appended to
    /// the error message. In enter game the fade-out is requested, which the perma-death guard may
    /// refuse.
    /// </summary>
    public void  handleButton_EnterGame( cGUIButton bIn,  cClickInfo clickInfoIn)
    {
        if (this.mCurrentState == STATE_PLAYERCREATION)
        {
            string errorString = "";
            if (mPlayerCreationModule.verify_CurrentValues(ref errorString))
            {
                currentGame_CreateAsNew(true);
            }
            else
            {
                cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(mLinkedPlayer,
                                  cLanguage.GUI_PLAYERCREATE_ERROR_CANNOT_CREATE_CHARACTER + "\n" + errorString,
                                  null);
            }
        }
        else if (this.mCurrentState == STATE_ENTER_GAME)
        {
            this.state_Set(STATE_FADINGOUT_TO_ENTER_GAME);
        }
    }

    /// <summary>
    /// The back sound plays in every state, but the yes/no delete prompt appears only in
    /// STATE_ENTER_GAME.
    /// </summary>
    public void  handleButton_DeleteSave( cGUIButton bIn,  cClickInfo clickInfoIn)
    {
        this.sfx_PlayGenericBack();

        if (this.mCurrentState == STATE_ENTER_GAME)
        {
            cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(this.mLinkedPlayer, cLanguage.GUI_MESSAGE_DELETEGAME, new cAction(STATE_FADINGOUT_TO_ENTER_GAME), null, cLanguage.GUI_MESSAGE_DELETEGAME_TITLE);

        }
    }

    

    /// <summary>
    /// Only during slot choice: a hovered slot is made opaque and given the cursor, while hovering
    /// any other button hides the cursor. In other states hover has no effect here.
    /// </summary>
    public override void button_HandleNewHoverFromJoypad( cGUIButton bIn,  Vector2 positionIn)
    {
        if (this.mCurrentState == STATE_CHOOSE_GAME_SAVE)
        {
            for (int i = 0; i != mButton_GaveSaveSlot.Length; ++i)
            {
                if (bIn == mButton_GaveSaveSlot[i])
                {
                    mButton_GaveSaveSlot[i].alphaChanger_Set(1f, 1f);
                    animation_SetSaveGameCursor_At(i);
                    return;
                }
            }
            // Reached only when bIn matched none of the three slots.
            animation_SetSaveGameCursor_Hidden();
        }
    }


    /// <summary>
    /// Logs a red warning on every call. It is ignored on a state's first frame. On press start it
    /// binds the joypad to the main player and starts loading save headers.
    /// </summary>
    public void joypad_RequestJoin(cJoypadDevice jp)
    {
        cUtil.log(cTextCol.red("DEPRICATED! REFACTOR THIS! WINDOW SHOULD NOT BE DEALING WITH PLAYERS AND JOYPADS!"));

        if (this.mState_IsFirstFrameSinceSet) return;



        if (mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_PRESS_START)
        {
            cPlayer p = cPlayer.getMainPlayer();
            setPlayer(p);

            cJoypadDeviceAssigner.setJoypad_BeingUsed(jp, p);

            this.state_Set(cWindow_MainMenu_GameSaveSlots.STATE_PRESSED_START_WAITINGFORLOADGAMEHEADERS);
           
        }
        else if (mCurrentState == STATE_CHOOSE_GAME_SAVE ||
                 mCurrentState == STATE_PLAYERCREATION   ||
                 mCurrentState == STATE_ENTER_GAME)
        {
            cPlayer p = cPlayer.getMainPlayer();
            // In the interactive states a joypad is assigned only when the main player has none,
            // so a second join does not replace the device in use.
            if (p != null && p.mInputManager_Mem.mJoypadWrapper.mJoypadDevice == null)
            {
                cJoypadDeviceAssigner.setJoypad_BeingUsed(jp, p);
                p.mInputManager_Mem.mJoypadWrapper.guiNav_NotifyNewWindowActivated(this);
            }
        }
    }

    /// <summary>
    /// setPlayer runs before the first-frame check, so the player is linked even when the state
    /// change below is skipped.
    /// </summary>
    public void joypad_NotifyMainPlayerJoined(cPlayer p, cJoypadDevice jp)
    {
        //cPlayer already assigned to jp
        setPlayer(p);

        if (this.mState_IsFirstFrameSinceSet) return;

        if (mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_PRESS_START)
        {
            cUtil.log("Press start - v222");
            state_Set(cWindow_MainMenu_GameSaveSlots.STATE_PRESSED_START_WAITINGFORLOADGAMEHEADERS);
        }
        else if (mCurrentState == STATE_CHOOSE_GAME_SAVE ||
                 mCurrentState == STATE_PLAYERCREATION   ||
                 mCurrentState == STATE_ENTER_GAME)
        {
            p.mInputManager_Mem.mJoypadWrapper.guiNav_NotifyNewWindowActivated(this);
        }
    }

    /// <summary>
    /// Runs once per frame. It updates the background and creation module, runs the current state's
    /// block, updates every button and finally settles the first-frame flag.
    /// </summary>
    public override void updateManual2()
    {
        // Cleared first, so a state_Set made anywhere later in this frame leaves it true for the
        // check at the end.
        if(this.mState_HasJustBeenSet)
        {
            this.mState_HasJustBeenSet = false;
        }

        // On each state's first frame the background is told whether the menu is now on press
        // start. It is updated every frame.
        if(this.mState_IsFirstFrameSinceSet)
        {
            cMainMenu_Background.setOnPressStart(this.mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_PRESS_START);
        }
        cMainMenu_Background.updateManual();


        if (mPlayerCreationModule != null)
        {
            mPlayerCreationModule.updateManual();
        }


        if (this.mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_PRESS_START)
        {
            if (this.mState_IsFirstFrameSinceSet)
            {
                // Starts the 0.3 s window during which press-start clicks are refused; see
                // isOnPressStart_AndReadyToRecieveClicks.
                this.mPressStart_DelayBeforeAcceptingNew = 0.3f;

                //Hide options menu
                if (cWindow_Options.mSpecificClassInstance != null && cWindow_Options.mSpecificClassInstance.mIsActive)
                {
                    // An options window left open from a later state is closed on returning to
                    // press start.
                    cWindow_Options.mSpecificClassInstance.setActive(false, true);
                }
            
                cLightManager.setColor(cGameSettings.MAINMENU_LIGHTING_COLOR_PRESSTART, true);

                
                //Hide Xbox One Profile picker
                if (mXboxOneProfilePicker != null)
                {
                    this.mXboxOneProfilePicker.setActive(false, false);
                }

                if (mGooglePlayGamesWidget!= null)
                {
                    this.mGooglePlayGamesWidget.setActive(false, false);
                }

                // Press start plays "pressStart" on track 0 and "demoHide" on track 1, so both run
                // together.
                if (mSpineHelper_Title != null)
                {
                    mSpineHelper_Title.play("pressStart", true, 0, true, false, true, 1.0f);
                }
                if (mSpineHelper_Title != null)
                {
                    mSpineHelper_Title.play("demoHide", true, 1, true, false, true, 1.0f);
                }


                // Save loading state is reset each time press start is entered, including after a
                // header-load failure.
                cGameSaveManager.resetFromLoad();

                //Reload "controller clarification
                if (cUtil.isMobile() || cUtil.isPC())
                {
                    // On mobile and PC the gamepad remap is reloaded. The keyboard remap is
                    // reloaded on PC only.
                    if(cWindow_GamepadRemap.mSpecificClassInstance != null)
                    {
                        cWindow_GamepadRemap.mSpecificClassInstance.loadRemap();
                    }

                    if (cUtil.isPC() && cWindow_KeyboardRemap.mSpecificClassInstance != null)
                    {
                        cWindow_KeyboardRemap.mSpecificClassInstance.loadRemap();
                    }
                }


                // All buttons fade out and the joypad cursor is cleared, so nothing is selectable
                // on the prompt.
                this.setAllButtons_AlphaChanger(0);
                if(mLinkedPlayer != null)
                {
                    mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_SetCurrentButton(null);
                }
                
                this.mIsFirstTimeShowingPressStart = false;



                // Every joypad is unassigned, so the next join or key press binds a device afresh.
                cJoypadDeviceAssigner.allJoypads_Unassign();

            }
            else
            {
                // Counts down only while positive, so the value stops at a small negative number.
                if (this.mPressStart_DelayBeforeAcceptingNew > 0) this.mPressStart_DelayBeforeAcceptingNew -= Time.deltaTime;

                // On non-console platforms, any main-player key except back leaves press start. On
                // consoles this branch is skipped, and the transition must come from elsewhere,
                // such as the joypad join methods.
                if (cUtil.isConsole() == false)
                {
                    cPlayer pMain = cPlayer.getMainPlayer();
                    if(pMain != null && pMain.mInputManager_Mem.anyKeyPressed_ExceptBack_ForMainMenu())
                    {
                        this.setPlayer(pMain);
                        this.state_Set(cWindow_MainMenu_GameSaveSlots.STATE_PRESSED_START_WAITINGFORLOADGAMEHEADERS);
                    }
                }
            }
        }
        //STATE_PRESSED_START_WAITINGFORLOADGAMEHEADERS
        else if (this.mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_PRESSED_START_WAITINGFORLOADGAMEHEADERS)
        {
            // The first frame changes the lighting, starts the async header load and, on PC, shows
            // the exit button.
            if (this.mState_IsFirstFrameSinceSet)
            {
                cLightManager.setColor(cGameSettings.MAINMENU_LIGHTING_COLOR_AFTER, true);
                cASyncManager.setState(cASyncManager.STATE_MAINMENU_PRESSSTART_MAIN);

                if(mButton_ExitApplication != null)
                {
                    if(cUtil.isPC()) mButton_ExitApplication.setActive(true);
                }
            }

            // Polled every frame, including the first. Success opens slot choice, and failure
            // returns to press start, which runs its one-time setup again.
            if(cASyncManager.checkState(cASyncManager.STATE_MAINMENU_PRESSSTART_COMPLETE) == true)
            {
                this.state_Set(STATE_CHOOSE_GAME_SAVE);
            }
            else if(cASyncManager.checkState(cASyncManager.STATE_MAINMENU_PRESSSTART_FAILURE) == true)
            {
                cUtil.log("XBOX FAILUYRE");
                this.state_Set(STATE_PRESS_START);
            }
        }
        else if(this.mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_CHOOSE_GAME_SAVE)
        {
            // Slot-choice setup plays the "mainMenu" title animation and hides creation. It shows
            // all buttons, then hides Enter Game and Delete Save, and resets game state for a new
            // game.
            if(this.mState_IsFirstFrameSinceSet)
            {
                if (mSpineHelper_Title != null)
                {
                    mSpineHelper_Title.play("mainMenu", true, 0, true, false, true, 1.0f);
                }

                if(mPlayerCreationModule != null)
                {
                    mPlayerCreationModule.setActive(false, false);
                }
                
                this.setActive(true, true);
                // The order matters: the blanket alpha call comes first, so the next lines can
                // fade out Enter Game and Delete Save afterwards.
                this.setAllButtons_AlphaChanger(1.0f, 1.0f);
                this.animation_SetSaveGameCursor_Hidden();
                this.mButton_EnterGame.alphaChanger_Set(0.0f, 1.0f);
                this.mButton_DeleteSave.alphaChanger_Set(0.0f, 1.0f);

                if (mXboxOneProfilePicker != null)
                {
                    mXboxOneProfilePicker.setActive(cUtil.isXboxOne(), false);
                }


                if (mGooglePlayGamesWidget != null)
                {
                    mGooglePlayGamesWidget.setActive(false, false);
                }

                // Runs every time slot choice is entered, including when backing out of enter game
                // or creation.
                cResetManager.reset_PrepareForNewGame();


                //Recenter all game save slots
                for(int i =0; i != mButton_GaveSaveSlot.Length; ++i)
                {
                    // Undoes the slide to the centre made in STATE_ENTER_GAME.
                    mButton_GaveSaveSlot[i].movement_MoveTo_OriginalPosition();
                }
                
                // Joypad focus returns to the slot of the current save, or slot 0 when none is
                // set.
                if(mLinkedPlayer != null)
                {
                    mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_SetCurrentButton(joypad_GetLastSelectedGameSaveButton());
                }

                sync_XboxOneWidget();
            }
        }
        else if(this.mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_CHOSENGAME_WAITINGFORLOAD)
        {
            // Polls the load started by currentGame_Load. On success it goes to STATE_ENTER_GAME;
            // on a load error (22) it goes back to the slot list. Both outcomes close any open
            // message box first.
            if(cASyncManager.checkState(cASyncManager.STATE_MAINMENU_CHOSENGAME_LOADING_COMPLETE) == true)
            {
                cWindow_Message.mSpecificClassInstance.setActive(false, true);

                this.state_Set(cWindow_MainMenu_GameSaveSlots.STATE_ENTER_GAME);
            }
            else if(cASyncManager.checkState(cASyncManager.STATE_MAINMENU_CHOSENGAME_LOADING_ERROR) == true)
            {
                cWindow_Message.mSpecificClassInstance.setActive(false, true);

                this.state_Set(STATE_CHOOSE_GAME_SAVE);
            }
        }
        else if(this.mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_CHOSENGAME_WAITINGFORCREATENEW)
        {
            // Polls the creation started by currentGame_CreateAsNew(true). Success goes to enter
            // game, and an error returns to the slot list.
            if(cASyncManager.checkState(cASyncManager.STATE_MAINMENU_CHOSENGAME_CREATINGNEW_COMPLETE))
            {
                cUtil.log("Create game save complete...SUCCESS");
                this.state_Set(cWindow_MainMenu_GameSaveSlots.STATE_ENTER_GAME);
            }
            else if(cASyncManager.checkState(cASyncManager.STATE_MAINMENU_CHOSENGAME_CREATINGNEW_ERROR) == true)
            {
                cUtil.log("Create game save complete...ERROR");
                this.state_Set(STATE_CHOOSE_GAME_SAVE);
            }
        }
        else if(this.mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_PLAYERCREATION)
        {
            // Creation setup runs once. Without the module only an error is logged, and the slots
            // stay as they were.
            if(this.mState_IsFirstFrameSinceSet)
            {
                if(mPlayerCreationModule == null)
                {
                    cUtil.log(cTextCol.red("ERROR! No Player Creation module found!"));
                }
                else
                {
                    // Slots fade out and Enter Game fades in, since Enter Game confirms the new
                    // character.
                    for (int i = 0; i != mButton_GaveSaveSlot.Length; ++i)
                    {
                        mButton_GaveSaveSlot[i].alphaChanger_Set(0f, 1f);
                    }

                    this.mButton_EnterGame.alphaChanger_Set(1.0f, 1.0f);

                    // The module is given the Enter Game button, then reset, shown and synced with
                    // null.
                    mPlayerCreationModule.setAboutToUse(this.mButton_EnterGame);
                           
                    mPlayerCreationModule.reset();

                    if(mPlayerCreationModule != null)
                    {
                        mPlayerCreationModule.setActive(true, false);
                    }
                    mPlayerCreationModule.sync(null);
                }


                if (mXboxOneProfilePicker != null)
                {
                    mXboxOneProfilePicker.setActive(false, false);
                }


                if (mGooglePlayGamesWidget != null)
                {
                    mGooglePlayGamesWidget.setActive(false, false);
                }


            }
        }
        else if(this.mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_ENTER_GAME)
        {
            // Enter-game setup runs once. It hides creation, keeps and centres the chosen slot,
            // fades the others, and shows Enter Game and Delete Save with joypad focus on Enter
            // Game.
            if(this.mState_IsFirstFrameSinceSet)
            {
                if(mPlayerCreationModule != null)
                {
                    mPlayerCreationModule.setActive(false, false);
                }
                
                for (int i = 0; i != mButton_GaveSaveSlot.Length; ++i)
                {
                    // Relies on mCurrentGameSave having been set by currentGame_Set. With a save
                    // in slot 1, slot 1 slides to the centre and slots 0 and 2 fade out.
                    if (i == cGameSaveManager.mCurrentGameSave.mIndexInContainer_)
                    {
                        mButton_GaveSaveSlot[i].alphaChanger_Set(1f, 1f);
                        mButton_GaveSaveSlot[i].movement_MoveTo_LocalPosition(mButton_GameSaveSlotCentre_LocalPos.x, mButton_GameSaveSlotCentre_LocalPos.y);
                        
                        animation_SetSaveGameCursor_At(i);
                        // The centred slot is synced again with player entity 0 and the slot's
                        // save data, so it shows what was just loaded or created.
                        sync_GameSaveToGUIButton(mButton_GaveSaveSlot[i], cGameSaveManager.playerEntity_Get(0,true), cGameSaveManager.mGameSaveData[i]);
                    }
                    else
                    {
                        mButton_GaveSaveSlot[i].alphaChanger_Set(0f, 1f);
                    }
                }

                this.mButton_EnterGame.alphaChanger_Set(1.0f, 1.0f);
                this.mButton_DeleteSave.alphaChanger_Set(1.0f, 1.0f);

                mButton_EnterGame.setText(cLanguage.GUI_MAINMENU_ENTER_GAME);

                if (mXboxOneProfilePicker != null)
                {
                    mXboxOneProfilePicker.setActive(false, false);
                }


                if (mGooglePlayGamesWidget != null)
                {
                    mGooglePlayGamesWidget.setActive(false, false);
                }

                // Focus goes straight to Enter Game rather than the default chosen for joypads
                // coming into scope.
                if(mLinkedPlayer != null)
                {
                    mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_SetCurrentButton(this.mButton_EnterGame);
                }
            }
        }
        else if(this.mCurrentState == cWindow_MainMenu_GameSaveSlots.STATE_FADINGOUT_TO_ENTER_GAME)
        {
            // The level change is requested once, on the first frame. Later frames do nothing
            // while the fade runs, and clicks are swallowed by button_HandleClick. The menu's
            // windows leave the window stack here, as sceneChange_EnterGame drops them.
            if(this.mState_IsFirstFrameSinceSet)
            {
                cGUIManager.resetAllFromGameExit();
                cAudioMusic.fade_RequestFadeToSilent(false);
                cUtil.log("cGameSaveManager.mCurrentGameSave.mCurrentSpawnLevelEnum=" + cGameSaveManager.mCurrentGameSave.mCurrentSavedLevelEnum.ToString());
                // The saved level, entry point, whether a position was saved and that position are
                // read from the current save. The position is wrapped in a new cVector2.
                cLevelManager.levelChange_Request(cGameSaveManager.mCurrentGameSave.mCurrentSavedLevelEnum,
                                                  cGameSaveManager.mCurrentGameSave.mCurrentSavedLevelEntryPoint,
                                                  1.0f,
                                                  true,
                                                  cGameSaveManager.mCurrentGameSave.mCurrentSavedLevel_HasPositionBeenSet,
                                                  new cVector2(cGameSaveManager.mCurrentGameSave.mCurrentSavedLevel_ResolvedPlayerPos));
            }
        }
        else if(this.mCurrentState == STATE_DELETE_GAME_WAITING)
        {
            // Once deletion completes, the current save's slot is synced with the now-deleted save
            // data, then the menu returns to slot choice.
            if(cASyncManager.checkState(cASyncManager.STATE_MAINMENU_DELETEGAME_COMPLETE) == true)
            {
                // Uses playerEntity_GetSafe rather than playerEntity_Get, which the enter-game
                // setup uses.
                sync_GameSaveToGUIButton(mButton_GaveSaveSlot[cGameSaveManager.mCurrentGameSave.mIndexInContainer_], cGameSaveManager.playerEntity_GetSafe(0,true), cGameSaveManager.mCurrentGameSave);
                this.state_Set(STATE_CHOOSE_GAME_SAVE);
            }
        }
        else if(this.mCurrentState == STATE_DELETE_GAME_WAITING_CREATENEWAFTER)
        {
            // Same completion handling as the plain delete, but it then opens character creation
            // for the same slot.
            if(cASyncManager.checkState(cASyncManager.STATE_MAINMENU_DELETEGAME_COMPLETE))
            {
                sync_GameSaveToGUIButton(mButton_GaveSaveSlot[cGameSaveManager.mCurrentGameSave.mIndexInContainer_], cGameSaveManager.playerEntity_GetSafe(0,true), cGameSaveManager.mCurrentGameSave);
                // Passing false leads to STATE_PLAYERCREATION rather than straight to async
                // creation.
                currentGame_CreateAsNew(false);
            }
        }


        //Update all buttons every frame
        for(int i =0 ; i != mContainer_Buttons.mTotal; ++i)
        {
            ((cGUIButton)mContainer_Buttons.get(i)).updateManual_();
        }

        // Worked case: on frame N the header load completes and state_Set(STATE_CHOOSE_GAME_SAVE)
        // raises both flags, so the check here keeps the first-frame flag. On frame N+1 the first
        // flag is cleared at the top, slot-choice setup runs, and this line clears the first-frame
        // flag.
        if(this.mState_HasJustBeenSet == false)
        {
            this.mState_IsFirstFrameSinceSet = false;
        }
    }
}
