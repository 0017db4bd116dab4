/*
 * Runs the main menu as the current app state. It refuses to start unless the splash scene has
 * already run, and it stays inactive until everything is ready. Once ready, it starts music,
 * lighting and the fade from black, and puts the save slot window into its press-start state. Each
 * frame updateManual drives the light, glitch, fade and menu windows by hand. Entering the game or
 * going back to the splash detaches this state from cCore before the next scene loads.
 */
using UnityEngine;

public class cAppState_MainMenu : cAppState
{
    public static cAppState_MainMenu mInstance;

    cWindow_MainMenu_GameSaveSlots mWindowGameSaveSlots;

    public bool mHasCreatedInitialPlayer;

    public const int SETCHOSENGAMEINDEX_RETVAL_GENERICSUCCESS = 1;
    public const int SETCHOSENGAMEINDEX_RETVAL_GENERICFAIL = 2;
    public const int SETCHOSENGAMEINDEX_RETVAL_CREATENEWGAME = 3;
    public const int SETCHOSENGAMEINDEX_RETVAL_WAITFORLOAD_ASYNC = 4;
    public const int SETCHOSENGAMEINDEX_RETVAL_DONOTHING = 5;

    private void Awake()
    {
        cCore.setIsInMainMenu();    
    }
    private void Start()
    {
        // Opening the menu scene directly, before the splash has set this static flag, sends
        // control back to the splash scene and removes this component, so none of the menu setup
        // below runs.
        if (!cAppState_Splash.mHasSplashBeenInit)
        {
            cUtil.scene_Load("sceneAppState_Splash");
            Destroy(this);
            return;
        }
        cInputManager.setMouseCursor_RestoreDefault();
        cCore.appState_SetCurrent(this);

        // The object stays inactive until init_StartAndLoadNowEverythingIsReady turns it back on,
        // and updateManual does nothing while it is off.
        gameObject.SetActive(false);

        init_BeforeCameraReady();
    }
    public override void init_StartAndLoadNowEverythingIsReady()
    {
        m_IsReady = true;
        cAppState_Game.mReturnToMainMenuRequested = false;
        cASyncManager.setState(cASyncManager.STATE_INACTIVE, 0);
        cAudioAmbienceManager.mInstance.init();
        cAudioMusic.playTitleMusic();
        cLightManager.setColor(cGameSettings.MAINMENU_LIGHTING_COLOR_PRESSTART);
        cLightManager.setSpeed(0.5f);
        cUtil.log("cAppState_MainMenu - init_StartAndLoadNowEverythingIsReady()");

        gameObject.SetActive(true);

        cFadeManager.init();
        cSceneChanger.load_ProcessJustLoaded();

        // start
        mInstance = this;
        cGameSaveManager.setAllHeadersHaveBeenLoaded_False();

        cMainMenu_Background.fullyInit();

        // The screen is taken to be black already here, so the menu fades in over one second.
        cFadeManager.request_FadeFromBlack_AsssumedAlreadyBlack(1f, null, true);

        // The save slot window must already exist as its class instance.
        mWindowGameSaveSlots = cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance;
        mWindowGameSaveSlots.state_Set(cWindow_MainMenu_GameSaveSlots.STATE_PRESS_START);

        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_APPSTATE_GOBACKTOMAINMENU, false);
    }
    public void notify_EnterGame()
    {
        sceneChange_EnterGame();
    }
    public void sceneChange_EnterGame()
    {
        mWindowGameSaveSlots.setActive(false);

        // unload 
        cSceneChanger.unload_PrepareForUnloading();
        // This state is detached from cCore and disabled before the GUI and fade managers are
        // reset, so the Game scene starts loading with no current app state set.
        cCore.appState_SetCurrent(null);
        enabled = false;
        cGUIManager.resetAllFromGameExit();
        cFadeManager.resetFromSceneChange();
        // enter new scene
        cUtil.scene_Load("sceneAppState_Game");
    }
    public void sceneChange_ReturnToSplash()
    {
        cCore.appState_SetCurrent(null);
        enabled = false;  
        cUtil.scene_Load("sceneAppState_Splash");
    }
    public override void updateManual()
    {
        if (!gameObject.activeInHierarchy) return;
 
        base.updateManual();

        cLightManager.updateManual();
        cGlitchManager.updateManual();
        
        // Each window is tested before its update because it may not exist, and the fade update
        // runs last, after every window.
        if (mWindowGameSaveSlots != null) mWindowGameSaveSlots.updateManual2();

        if (cWindow_Message.mSpecificClassInstance) cWindow_Message.mSpecificClassInstance.updateManual2();
        if (cWindow_SaveAnimation.mSpecificClassInstance) cWindow_SaveAnimation.mSpecificClassInstance.updateManual2();

        cFadeManager.updateManual();
    }
}
