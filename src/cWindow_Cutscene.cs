/*
 * Shows one cutscene module at a time inside a container and moves it through a small state
 * machine: cutscene, then an optional dialogue, then closing. request installs a cutscene, fades
 * it and the window in, and enters showingCutscene. input_ProcessClick moves on to the dialogue
 * when the cutscene carries a cDia component, and otherwise goes straight to closing. On each
 * updateManual2 tick, state_Update closes the window once the dialogue manager goes inactive.
 * After the fade reaches zero opacity, it deactivates the window and calls the cutscene's
 * onComplete. A static instance lets other code ask whether a cutscene is up or waiting for input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class cWindow_Cutscene : cWindow
{
    public static cWindow_Cutscene mSpecificClassInstance;

    public enum state
    {
        inactive,
        showingCutscene,
        showingDialogue,
        closing,
    }

    public Transform mContainer;
    [NonSerialized] public cGUIModule_Cutscene mLinkedCutscene;

    /// <summary>
    /// Starts at inactive, the enum's default value, and onDeactivated sets it back there.
    /// </summary>
    state mState;


    /// <summary>
    /// Holds every cutscene that has been reparented into the container; onActivated hides all of
    /// them except the current one.
    /// </summary>
    List<cGUIModule_Cutscene> mCustsceneList = new List<cGUIModule_Cutscene>();


    void Awake()
    {
        //is used by cGameChanger::showGameUIOrDialogue as needed to resctore scale after shrink effect
        mOriginalLocalScale = transform.localScale;

        //Set Singleton
        mSpecificClassInstance = this;

        // Passive type, unlike the critical customizer windows.
        mWindowType = cWindow.WINDOWTYPE_PASSIVE;
    }

    void Start()
    {
        //Initial setup to make sure disabled on start so we dont get my issue with awake being triggered twice
        gameObject.SetActive(false);
    }

    public override void fullyInit()
    {
        if (mHasFullyInit) return;
        mHasFullyInit = true;

        mPositionAnchorX = 0.5f;
        mPositionAnchorY = 0.5f;
        windowPosition_Set();

        backdrop_Create(this.transform.Find("backdrop"));

        buttons_RecalcAllPixelSizes();
        joypad_SetupMapping();
    }

    void init_Sub(ref cWindow_Battle_ActionButton[] a, Transform t)
    {
        a = new cWindow_Battle_ActionButton[t.childCount];
        for (int panelsIterator = 0; panelsIterator < a.Length; panelsIterator++)
        {
            Transform panelT = t.GetChild(panelsIterator);

            if (panelT.GetComponent<Image>())
            {
                a[panelsIterator] = new cWindow_Battle_ActionButton(panelsIterator, panelT.gameObject);
                a[panelsIterator].mButton = button_CreateFromUIImageTransform(panelT);    
            }
            else
            {
                Transform buttonT = panelT.GetChild(0);
                a[panelsIterator] = new cWindow_Battle_ActionButton(panelsIterator, buttonT.gameObject);
                a[panelsIterator].mButton = button_CreateFromUIImageTransform(buttonT);
                a[panelsIterator].mOriginalPosition = panelT;
            }
        }
    }


    void OnDestroy()
    {
        // Clears the static only if it still points at this instance, so a newer instance's
        // registration is kept.
        if (mSpecificClassInstance == this) mSpecificClassInstance = null;
    }

    //-------------------------------------
    public static bool isActive()
    {
        if (mSpecificClassInstance == null) return false;
        // Being active is not enough; the window must also have completed fullyInit.
        return mSpecificClassInstance.mIsActive && mSpecificClassInstance.mHasFullyInit;
    }

    public static bool isWaitingForUserInput()
    {
        if (mSpecificClassInstance == null) return false;
        // True only while the cutscene itself is showing, not during its dialogue or its closing
        // fade.
        return mSpecificClassInstance.mIsActive && mSpecificClassInstance.mHasFullyInit && mSpecificClassInstance.mState == state.showingCutscene;
    }





    //--------------------------------------
    public void request(cGUIModule_Cutscene cutscene)
    {
        // A cutscene that is already linked is hidden and unlinked before the new one replaces it.
        if (mLinkedCutscene != null)
        {
            mLinkedCutscene.setActive(false);
            mLinkedCutscene = null;
        }

        mLinkedCutscene = cutscene;

        cutscene.setActive(true);
        setActive(true);

        //start transition animation
        if (mCanvasGroupFader != null) mCanvasGroupFader.requestVisible(false, 1.0f, 0);
        if (cutscene.mCanvasGroupFader != null)
        {
            cutscene.mCanvasGroupFader.requestHidden(true, 1.0f);
            cutscene.mCanvasGroupFader.requestVisible(false, cutscene.m_CanvasFaderSpeedMult, 0);
        }

        // The cutscene is reparented only when it is not already in the container, so it is
        // centred and added to the list only when it moves in.
        if (mLinkedCutscene.transform.parent != mContainer.transform)
        {
            mLinkedCutscene.transform.parent = mContainer.transform;
            mLinkedCutscene.transform.localPosition = Vector3.zero;
            mCustsceneList.Add(mLinkedCutscene);
        }

        // Entering showingCutscene makes isWaitingForUserInput return true.
        state_Set(state.showingCutscene);
    }

    public override void onActivated()
    {
        // Holds a pause condition until onDeactivated lifts it.
        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_CUTSCENEOPEN, true);

        for (int i = 0; i < mCustsceneList.Count; ++i)
        {
            // Skips empty entries and the cutscene that request just linked.
            if (mCustsceneList[i] == null || mCustsceneList[i] == mLinkedCutscene)
                continue;
            
            mCustsceneList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
        {
            if (cGameSaveManager.mPlayerEntitiesInGameSave[i] != null)
            {
                cGameSaveManager.mPlayerEntitiesInGameSave[i].resetFromJustTeleported();
                cGameSaveManager.mPlayerEntitiesInGameSave[i].animation_Reset();
            }
        }
    }

    public override void onDeactivated()
    {
        state_Set(state.inactive);
        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_CUTSCENEOPEN, false);
    }

    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        return null;
    }

    void joypad_SetupMapping()
    {

    }




    

    public void input_ProcessClick(cPlayer p)
    {
        // On the first click, a cDia on the cutscene starts its dialogue; without one, the window
        // goes straight to closing.
        if (mState == state.showingCutscene)
        {
            cDia dia = mLinkedCutscene.GetComponent<cDia>();

            if(dia != null)
            {
                cGameChanger.dialogue_ReqestFromInteraction_(p, null, dia);
                state_Set(state.showingDialogue);
            }
            else
            {
                state_Set(state.closing);
            }
        }
        else if(mState == state.showingDialogue)
        {
            // While the dialogue runs, each click passes the same cDia to the dialogue request
            // again; the state changes only when state_Update sees the dialogue manager go
            // inactive.
            cDia dia = mLinkedCutscene.GetComponent<cDia>();

            if (dia != null)
            {
                cGameChanger.dialogue_ReqestFromInteraction_(p, null, dia);
            }
        }
    }





    public void state_Set(state stateIn)
    {
        mState = stateIn;
        // Closing hides the cutscene and starts the window's fade-out, and state_Update finishes
        // the close once the opacity reaches zero.
        if (stateIn == state.closing)
        {
            mLinkedCutscene.setActive(false);
            //start transition animation
            mCanvasGroupFader.requestHidden(false, .9f);
        }
    }

    public void state_Update()
    {
        if (mState == state.showingDialogue)
        {
            if (cDialogueManager.isActive() == false)
            {
                state_Set(state.closing);
            }
        }

        if (mState == state.closing)
        {
            // The check uses <=, so an opacity that has gone below zero still counts as fully
            // faded.
            if (mCanvasGroupFader.mPercChanger_PageOpacity.mCurrent <= 0)
            {
                // The window is deactivated before onComplete runs, and the local variable keeps
                // hold of the cutscene for that call.
                cGUIModule_Cutscene thisCutscene = mLinkedCutscene;

                setActive(false);

                thisCutscene.onComplete();
            }
        }
    }

    public void sync(bool isFirstTimeSinceOpening, cEntityType entityType, bool hasJustChangedSubState)
    {
        // Uses the same early returns and smart-box resync as the customizer windows, but does no
        // panel work.
        if (!mIsActive) return;

        if (mLinkedPlayer == null) return;

        fullyInit();

        if (mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null && mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
        {
            mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
        }
    }


    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
        
        // No window buttons are handled here; the cutscene advances through input_ProcessClick
        // instead.
        return false;
    }

    /// <summary>
    /// Back requests are ignored, so a cutscene cannot be dismissed this way.
    /// </summary>
    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {

    }

    public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
    {
    }


    public override void updateManual2()
    {
        // Nothing updates, including the state machine, until fullyInit has run.
        if (!mHasFullyInit) return;
        base.updateManual2();

        state_Update();
    }
}
