/*
 * Drives the splash screen as a small state machine. It waits for the engine splash to finish,
 * fades in the logo, loads resources, holds the logo for a display delay, fades to black and then
 * loads the main menu scene. state_Set performs each state's entry work once, and updateManual
 * advances the states that need polling: the display delay and the wait for the SFX asset bundles.
 * Fade completions carry actions to the action manager, and loading progress is shown through
 * loadingBar_Sync. The static mHasSplashBeenInit flag is what the main menu checks before it
 * agrees to start.
 */
using UnityEngine;

public class cAppState_Splash : cAppState
{
    public static bool mHasSplashBeenInit;

    public bool mHasInitSinceSplash;

    public const int STATE_WAINTINGFORCAMERA = 0;
    public const int STATE_FADEFROMBLACK = 1;
    public const int STATE_LOADINGRESOURCES = 2;
    public const int STATE_FINISHEDLOADINGRESOURCES_WAITFORDISPLAYDELAY = 3;
    public const int STATE_FADETOBLACK = 4;
    public const int STATE_READYTOLOADMAINMENU = 5;
    public const int STATE_LOADINGMAINMENU = 6;
    public int mCurrentState;
    
    public static cAppState_Splash mSpecificClassInstance;

    public bool mSkipRequested;

    GameObject mSplashLogo;

    System.Diagnostics.Stopwatch mStopwatchTimerForLoadingResource;
    public cGUIModule_CanvasGroupFader mLoadingResources_CanvasFader; // if != null do this
    public GameObject mLoadingResources_Message; // else this
    public cGUIProgressBar mLoadingResources_ProgressBar;

    /// <summary>
    /// Seconds the logo must stay up after loading. It is reset to 0.7 in
    /// init_StartAndLoadNowEverythingIsReady and again on entering the loading state.
    /// </summary>
    public float mWaitingTimeout = 1f;

    private void Awake()
    {
        cCore.setIsInSplash();

        mSplashLogo = GameObject.FindGameObjectWithTag("SplashLogo");
        if (mSplashLogo) mSplashLogo.SetActive(false);
    }
    private void Start()
    {
        mHasSplashBeenInit = true;
        mSpecificClassInstance = this;

        cCore.appState_SetCurrent(this);

        // Kept inactive until init_StartAndLoadNowEverythingIsReady reactivates it, so
        // updateManual ignores the frames before then.
        gameObject.SetActive(false);
        mSkipRequested = false;

        // mCurrentState already defaults to this value, so state_Set returns at once here and no
        // entry work runs.
        state_Set(STATE_WAINTINGFORCAMERA);
    }
    public override void init_StartAndLoadNowEverythingIsReady()
    {
        m_IsReady = true;

        cUtil.log("cAppState_Splash - init_StartAndLoadNowEverythingIsReady()");

        gameObject.SetActive(true);

        cFadeManager.init();
        // Forces the screen to black, so the later fade in STATE_FADEFROMBLACK starts from the
        // black it assumes.
        cFadeManager.request_ForcedBlack_WaitingForFurtherInstruction();

        // The SFX bundle load starts now, and the main menu scene is only loaded once
        // STATE_READYTOLOADMAINMENU sees it finished.
        cSpawnManager.loadAssetBundles_Async_SFX();
        mWaitingTimeout = 0.7f;

        if (mSplashLogo)
        {
            SpriteRenderer sr = mSplashLogo.GetComponent<SpriteRenderer>();
            if (sr) cUtil.sprite_SetScaleToFillScreen(sr, true, 0.5f, true);
            mSplashLogo.SetActive(true);
        }

        // If the engine splash is already over, the fade starts here; otherwise updateManual calls
        // init_AfterSplash on the first frame after it finishes.
        if (UnityEngine.Rendering.SplashScreen.isFinished)
        {
            init_AfterSplash();
        }
    }
    public void init_AfterSplash()
    {
        mHasInitSinceSplash = true;
        state_Set(STATE_FADEFROMBLACK);
    }
    public void notify_RequestLoadResources()
    {
        state_Set(STATE_LOADINGRESOURCES);
    }
    public void notify_FinishedLoadingResources()
    {
        state_Set(STATE_FINISHEDLOADINGRESOURCES_WAITFORDISPLAYDELAY);
    }
    public void notify_Completed()
    {
        state_Set(STATE_READYTOLOADMAINMENU);
    }
     
    public void notify_LoadingResources_Staggered()
    {
        loadingBar_Sync();
    }
    public void loadingBar_Sync()
    {
        // Progress is counted in ten stages. From stage 10 on, the loading display is removed:
        // with a canvas fader it fades out with the bar set to full, and without one the bar and
        // message are hidden directly.
        if (cCore.mLoadingResourcesStages_Current >= 10)
        {
            if (mLoadingResources_CanvasFader)
            {
                mLoadingResources_CanvasFader.requestFadeOutToInvisible(1f, 1.3f);
                if (mLoadingResources_ProgressBar != null) mLoadingResources_ProgressBar.setImmediate(1f, 1f);
            }
            else
            {
                if (mLoadingResources_ProgressBar != null) mLoadingResources_ProgressBar.setActive(false);
                if (mLoadingResources_Message != null) mLoadingResources_Message.SetActive(false);
            }
        }
        else
        {
            if (mLoadingResources_ProgressBar != null)
            {
                mLoadingResources_ProgressBar.setActive(true);
                // Below stage 10 the bar shows the current stage out of 10, so stage 4 passes 4
                // against a total of 10.
                mLoadingResources_ProgressBar.setImmediate(cCore.mLoadingResourcesStages_Current, 10f); 
            }
            if (mLoadingResources_Message != null)
            {
                if (!mLoadingResources_Message.activeSelf)
                {
                    mLoadingResources_Message.SetActive(true);
                }
            }
        }     
    }

    public void sceneChange_EnterMainMenu() 
    {
        // unload 
        cCore.appState_SetCurrent(null);
        enabled = false;
        // enter new scene
        cUtil.scene_Load("sceneAppState_MainMenu");
    }
    public void state_Set(int stateIn)
    {
        // Repeated requests for the current state are ignored, so each state's entry work (fades,
        // stopwatch, async state) runs once per entry.
        if (mCurrentState == stateIn) return;

        mCurrentState = stateIn;

        if (mCurrentState == STATE_FADEFROMBLACK)
        {
            // The 2.5-second fade carries the load-resources action, which is handled once the
            // fade completes.
            cFadeManager.request_FadeFromBlack_AsssumedAlreadyBlack(2.5f, new cAction(cActionManager.ACTION_GAMESTATE_SPLASH_LOADRESOURCES, 0, 0f, null, 0, 1f, null), true);
        }
        else if (mCurrentState == STATE_LOADINGRESOURCES)
        {
            mWaitingTimeout = 0.7f;
            mStopwatchTimerForLoadingResource = new System.Diagnostics.Stopwatch();
            mStopwatchTimerForLoadingResource.Start();
            cASyncManager.setState(cASyncManager.STATE_SPLASH_LOADINGRESOURCES, 0);
        }
        else if (mCurrentState == STATE_FINISHEDLOADINGRESOURCES_WAITFORDISPLAYDELAY)
        {
            if (mStopwatchTimerForLoadingResource != null )
            {
                mStopwatchTimerForLoadingResource.Stop();
                // shorten the wait by the time already spent loading
                mWaitingTimeout -= mStopwatchTimerForLoadingResource.ElapsedMilliseconds * 0.001f;
                mWaitingTimeout = Mathf.Clamp(mWaitingTimeout, 0, 0.7f);
                cUtil.log("Resources loaded, time was = " + mStopwatchTimerForLoadingResource.ElapsedMilliseconds.ToString() +
                    "ms, new waiting time=" + mWaitingTimeout.ToString());
            }
            cASyncManager.setState(cASyncManager.STATE_SPLASH_LOADINGCONFIG, 0);
        }
        else if (mCurrentState == STATE_FADETOBLACK)
        {
            cFadeManager.request_FadeToBlack(2.5f, new cAction(cActionManager.ACTION_GAMESTATE_SPLASH_COMPLETE, 0, 0f, null, 0, 1f, null), null, true);
        }
    }
    public override void updateManual()
    {
        if (!gameObject.activeInHierarchy) return;

        // Nothing advances while the engine's own splash screen is still showing.
        if (!UnityEngine.Rendering.SplashScreen.isFinished) return;

        if (!mHasInitSinceSplash)
        {
            // The first frame after the engine splash ends starts the fade and returns, so the
            // state logic begins on the next frame.
            init_AfterSplash();
            return;
        }

        base.updateManual();
            
        if (mCurrentState == STATE_FINISHEDLOADINGRESOURCES_WAITFORDISPLAYDELAY)
        {
            // A key pressed at any earlier point leaves mSkipRequested set, which ends the display
            // delay at once. Leaving this state still needs the async config load to report
            // complete.
            if (mSkipRequested) mWaitingTimeout = 0;

            if (mWaitingTimeout > 0) mWaitingTimeout -= Time.deltaTime;

            if (mWaitingTimeout <= 0 && cASyncManager.checkState(cASyncManager.STATE_SPLASH_LOADINGCONFIG_COMPLETE))
            {
                state_Set(STATE_FADETOBLACK);
            }
        }
        else if (mCurrentState == STATE_READYTOLOADMAINMENU)
        {
            if (cSpawnManager.loadAssetBundles_Async_SFX_IsDone())
            {
                state_Set(STATE_LOADINGMAINMENU);
                // The state moves to STATE_LOADINGMAINMENU first, so later frames no longer match
                // the ready state and do not start the scene load again.
                sceneChange_EnterMainMenu();
            }
        }

        // Checked after the state logic, so a key pressed this frame takes effect on the next one.
        if (Input.anyKeyDown)
        {
            mSkipRequested = true;
        }
        cFadeManager.updateManual();
    }
}
