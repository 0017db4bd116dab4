/*
 * Runs one global dialogue session as a static state machine. dia_Request records who is talking,
 * pauses the game timer with the dialogue pause condition and makes the requested dialogue
 * current, which processes cDia.mDiaNode_CurrentPlaying at once. dia_ProcessCurrent branches on
 * node type: text and choice nodes go to the dialogue window, and other types open shops or banks,
 * run queued actions, wait, hide the box or trigger cutscene events. When the window is not ready
 * a waiting state is set, and updateManual_, which uses Time.deltaTime and so is meant to run each
 * frame, polls the window and calls dia_Flow_RequestContinue. That call moves to mDiaNode_Next
 * once the current node is finished, and dia_HandleComplete unpauses, runs queued actions and lets
 * the state drop to inactive after the box closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class cDialogueManager
{
    /// <summary>
    /// STATE_NULL is the value before any state is set, and isActive treats it like STATE_INACTIVE.
    /// </summary>
    public const int STATE_NULL = -1;
    public const int STATE_INACTIVE = 0;
    public const int STATE_REQUESTING_NEW_DIA = 1;
    public const int STATE_PROCESSING_CURRENT = 2;
    public const int STATE_WAITING = 3; //Used when dialogue has to wait for a certain amount of time.
    public const int STATE_SETINACTIVE_ONCE_DIALOGUE_WINDOW_CLOSED = 4;
    public const int STATE_WAITING_FOR_DIALOGUE_WINDOW_TO_FULLY_OPEN = 5;
    public const int STATE_WAITING_FOR_DIALOGUE_WINDOW_TO_FULLY_CLOSE = 6;

    /// <summary>
    /// Changed only through state_Set, so the first-frame flags stay in step with it.
    /// </summary>
    public static int mCurrentState = STATE_NULL;
    public static int mSubState = 0;
    /// <summary>
    /// Set by state_Set and cleared at the end of updateManual_ only when no state change happened
    /// during that update, so most states skip one update before they start polling.
    /// </summary>
    public static bool mState_IsFirstFrameSinceSet = true;   
    public static bool mState_HasJustChanged = true;

    public static cDia mDia_Current; //Mem: this can NULL at times to determine if there is any 'Active' dialogue.
    /// <summary>
    /// Holds the dialogue between dia_Request and dia_SetCurrent, which clears it.
    /// </summary>
    public static cDia mDia_Requested;
    public static bool mIsActive = false;

    public static cEntity mSource_PlayerEntity = null; //Needed for shops and other stuff.
    /// <summary>
    /// The sources are set in dia_Request and read by speaker_Set to pick the speaker name, camera
    /// target and portrait.
    /// </summary>
    public static cEntity mSource_EntityTalkedTo = null;
    public static cPlayer mSource_Player = null;
    public static cCharacterData mSource_TalkingToCharacter = null;
    public static cEntityType_NPC_HexMortis mSource_SpeakingToHexMortisNPC = null;
    public static bool mIsWaiting = false; //This is plz wait timer.
    /// <summary>
    /// Seconds left in STATE_WAITING, reduced by Time.deltaTime in updateManual_.
    /// </summary>
    public static float mWaiting_TimeLeft = 0;

    //---

    public static cDialogueChoice[] mChoice = new cDialogueChoice[3];
    /// <summary>
    /// choice_Add fills these in node order and choice_End copies them into mChoice in reverse.
    /// Both arrays have three slots and are indexed without a bounds check, so a choice node may
    /// have at most three options, and the slots must already hold objects because they are
    /// dereferenced.
    /// </summary>
    public static cDialogueChoice[] mChoice_PreSorted = new cDialogueChoice[3];
    /// <summary>
    /// Number of options added since the last choice_Clear. It is also the next free slot in
    /// mChoice_PreSorted.
    /// </summary>
    public static int mChoice_CurrentTotal = 0;
    /// <summary>
    /// Question text with tags already replaced, handed to the window by choice_End.
    /// </summary>
    public static string mChoice_Text;
    public static bool mChoice_IsActive = false;

    /// <summary>
    /// False whenever a dialogue is made current and true once a node is actually processed, which
    /// lets isActive_AndFoundSomething tell a dialogue with no nodes from a running one.
    /// </summary>
    private static bool mDidFindAnything = false;

    /// <summary>
    /// Pointed at the speaking entity's object by speaker_Set and switched off when the dialogue
    /// completes or a hide node also hides the portrait.
    /// </summary>
    public static cCamera_FollowTargetExtra mDialogue_CameraFollowTarget = new cCamera_FollowTargetExtra(0.34f);

    /// <summary>
    /// Drops both dialogue references and goes inactive, so the next updateManual_ hides the
    /// window. The other source fields keep their values.
    /// </summary>
    public static void resetAllFromGameExit()
    {
        mSource_SpeakingToHexMortisNPC = null;

        mDia_Current = null;
        mDia_Requested = null;
        state_Set(STATE_INACTIVE);
    }

    public static bool isActive()
    {
        // True in every state except inactive and null, including while the box is still closing
        // in STATE_SETINACTIVE_ONCE_DIALOGUE_WINDOW_CLOSED.
        return mCurrentState != STATE_INACTIVE && mCurrentState != STATE_NULL;
    }

    public static bool isActive_AndFoundSomething()
    {
        return mCurrentState != STATE_INACTIVE && mCurrentState != STATE_NULL && mDidFindAnything;
    }

    public static void state_Set(int stateIn, int subStateIn = 0)
    {
        // Raising both flags means the new state gets its first-frame handling on the next
        // updateManual_. The substate defaults to 0.
        mCurrentState = stateIn;
        mSubState = subStateIn;

        mState_IsFirstFrameSinceSet = true;
        mState_HasJustChanged = true;
    }

    public static cWindow_Dialogue getWindow()
    {
        return cWindow_Dialogue.mSpecificClassInstance;
    }



    /////////////////////////////////////////
    //Dialogue choice functions.
    public static void choice_Clear(bool setWindowChoiceInactiveToo)
    {
        // Resets each filled slot, so choice_Process reads a slot's node before it calls this.
        if (mChoice != null)
        {
            for (int q = 0; q < mChoice.Length; q++)
            {
                if (mChoice[q] != null)
                {
                    mChoice[q].reset();
                }
            }
        }

        mChoice_CurrentTotal = 0;
        mChoice_IsActive = false;

        if (setWindowChoiceInactiveToo)
        {
            // choice_Setup passes false because choice_End switches the window's choice buttons
            // back on.
            getWindow().choices_SetActive(false, 0);
        }
    }

    /// <summary>
    /// Call order for a choice list is choice_Setup, then choice_Add once per option, then
    /// choice_End. Setup initialises the window first and empties the old options.
    /// </summary>
    public static void choice_Setup(string textIn)
    {
        getWindow().fullyInit();

        choice_Clear(false);

        mChoice_Text = textIn;
        specialTags_ReplaceTags(ref mChoice_Text);
    }
    public static void choice_Add(cDiaNode d)
    {
        // Each option's text gets its tags replaced as it is added.
        mChoice_PreSorted[mChoice_CurrentTotal].mPreSorted_Text = d.mText;
        mChoice_PreSorted[mChoice_CurrentTotal].mPreSorted_DiaNode = d;
        specialTags_ReplaceTags(ref mChoice_PreSorted[mChoice_CurrentTotal].mPreSorted_Text);

        mChoice_CurrentTotal++;
    }

    public static void choice_End()
    {
        for(int q = 0; q < mChoice_CurrentTotal; q ++)
        {
            // With 3 options, q=0 goes to slot 2, q=1 to slot 1 and q=2 to slot 0, so the first
            // option added ends up in the last mChoice slot.
            int qOther = (mChoice_CurrentTotal - 1) - q;

            //Reverse order so that index 0 is the top button.
            mChoice[qOther].mText.text = mChoice_PreSorted[q].mPreSorted_Text; 
            mChoice[qOther].mPreSorted_DiaNode = mChoice_PreSorted[q].mPreSorted_DiaNode;

            mChoice[qOther].mIsActive = true;
            mChoice[qOther].mButton.setActive(true);
        }

        cWindow_Dialogue w = getWindow();
        w.choices_SetActive(true, mChoice_CurrentTotal); //Mem needs to be done BEFORE request as this class is required inside request.
        w.request_Dialogue(ref mChoice_Text, true);

        // Tells the player's joypad navigation that the window has new content to select.
        w.mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_NotifyNewWindowActivated(w);
    }

    /// <summary>
    /// indexIn indexes mChoice, which is the reversed array, not the order the options were added
    /// in.
    /// </summary>
    public static void choice_Process(int indexIn)
    { 
        //Get associated button that the index is associated with.
        cDiaNode linkedDiaNode = mChoice[indexIn].mPreSorted_DiaNode;

        // Clearing the choices here also hides the window's choice buttons.
        choice_Clear(true);

        cWindow_Dialogue d = getWindow();
        // Resets the player's input manager before the flow goes on.
        d.mLinkedPlayer.mInputManager_Mem.reset_Everything(true, false);

        d.mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_NotifyNewWindowActivated(d);

        // The flow continues from the chosen option's node.
        dia_Flow_processChoice(linkedDiaNode);
    }

    public static void dia_Request(cDia diaIn, cPlayer playerIn, cCharacterData talkingToCharacter, cEntity sourcedFromEntity)
    {
        // Does nothing until app resources are loaded.
        if ( ! cCore.mHasLoadedAppResources)
        {
            return;
        }

        mSource_EntityTalkedTo = sourcedFromEntity;

        if (playerIn != null)
        {
            cWindow_Dialogue.mSpecificClassInstance.setPlayer(playerIn);
        }

        // diaIn and playerIn are both dereferenced below, so callers must pass them non-null.
        cWindow_Dialogue.mSpecificClassInstance.m_SearchForNewInteractionAfter = diaIn.m_ForceLookForNewInteractionAfter;
        mSource_TalkingToCharacter = talkingToCharacter;
        mSource_PlayerEntity = playerIn.mCurrentlyControllingEntity;
        mSource_Player = playerIn;
        // The NPC component is looked up only when a source entity is given.
        mSource_SpeakingToHexMortisNPC = sourcedFromEntity == null ? null : sourcedFromEntity.GetComponent<cEntityType_NPC_HexMortis>();

        mDia_Requested = diaIn;

        {
            // The game timer stays paused under this condition until dia_HandleComplete clears it,
            // or a wait node clears it early.
            cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_DIALOGUEOPEN, true);
            cGameChanger.player_ClearAllPlayerWaypoints(true);

            // The state is set before dia_SetCurrent, so any state chosen while the first node is
            // processed replaces it.
            state_Set(STATE_REQUESTING_NEW_DIA);

            dia_SetCurrent(mDia_Requested);
        }

        // Interaction prompts are hidden whether or not the dialogue has any nodes.
        cGameChanger.player_HideAllInteractions();
    }

    //Return true to show the window, will be false if dialogue is null.
    private static bool dia_SetCurrent(cDia d)
    {
        // With a null dialogue, the manager goes inactive and hides the window instead of
        // processing.
        mDia_Requested = null;
        mDia_Current = d;
        mDidFindAnything = false;

        if (mDia_Current == null)
        {
            state_Set(STATE_INACTIVE);
            
            if(cWindow_Dialogue.mSpecificClassInstance != null)
            {
                cWindow_Dialogue.mSpecificClassInstance.setActive(false, true);
            }

            return false;
        }

        // dia_ProcessCurrent reads the node from the static cDia.mDiaNode_CurrentPlaying, shared
        // by all dialogues, so the dialogue's own dia_Request runs first.
        mDia_Current.dia_Request();

        //Just quickly start.
        dia_ProcessCurrent();

        return true;
    }

    //This assumes that mLinkedDia allready exists.
    public static void dia_HandleComplete(bool processAllQueuedActions)
    {
        // Unpauses and resets the dialogue camera target before any final actions run.
        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_DIALOGUEOPEN, false);

        cCameraExtraFollowTarget_DuringDialogue.reset();

        //Process final events.
        if (processAllQueuedActions == true && mDia_Current != null)
        {
            // Queued actions run in queue order, each with the player entity as source and a
            // multiplier of 1.0. This happens only when the caller asks for it and a dialogue is
            // still current.
            if (mDia_Current.mActionsToProcess_Total > 0)
            {
                cAction[] ac = mDia_Current.mActionsToProcess;
                int t = mDia_Current.mActionsToProcess_Total;

                for (int a = 0; a < t; a++)
                {
                    cActionManager.processAction(ac[a], mSource_PlayerEntity, mSource_Player, null, 1.0f, mSource_PlayerEntity, null, null);
                }
            }
        }

        // The window and portrait are told to hide. The state then waits in
        // STATE_SETINACTIVE_ONCE_DIALOGUE_WINDOW_CLOSED until updateManual_ sees the box gone.
        cWindow_Dialogue.mSpecificClassInstance.request_Hide(null);
        cWindow_DialoguePortrait.requestClose();

        mDia_Current = null;
        mDia_Requested = null;
        state_Set(STATE_SETINACTIVE_ONCE_DIALOGUE_WINDOW_CLOSED);

        if(mSource_TalkingToCharacter != null)
        {
            // The character being talked to is marked as spoken to once.
            mSource_TalkingToCharacter.mHasSpokenTo_Once = true;
        }
        mDialogue_CameraFollowTarget.setActive(false);

        if (mSource_Player != null)
        {
            // The input manager is reset so the controls start fresh after the dialogue.
            mSource_Player.mInputManager_Mem.reset_Everything(true, false);
        }
    }

    /// <summary>
    /// Makes the chosen option the current node. For normal or narrate options it is marked
    /// finished, so the flow skips to that option's next node: an option whose next node is X goes
    /// straight to X. Other types, such as a shop option, are left unfinished so the option node
    /// itself is processed.
    /// </summary>
    private static void dia_Flow_processChoice(cDiaNode choiceNode)
    {
        cDia.mDiaNode_CurrentPlaying = choiceNode;

        //Set finished.
        if (choiceNode.mType == cDiaNode.TYPE_NORMAL || choiceNode.mType == cDiaNode.TYPE_NARRATE)
        {
            mDia_Current.mHasFinishedWithCurrentNode = true;
        }
        else
        {
            mDia_Current.mHasFinishedWithCurrentNode = false;
        }

        dia_Flow_RequestContinue();
    }

    //Process next dia node, or end flow.
    public static void dia_Flow_RequestContinue()
    {
        // With no current dialogue the flow completes instead of advancing.
        if (mDia_Current == null)
        {
            dia_HandleComplete(true);
            return;
        }

        if (mDia_Current.mHasFinishedWithCurrentNode == true)
        {
            // If the next node is null, dia_ProcessCurrent then completes the dialogue.
            cDia.mDiaNode_CurrentPlaying = cDia.mDiaNode_CurrentPlaying.mDiaNode_Next;
            mDia_Current.mHasFinishedWithCurrentNode = false;
        }

        dia_ProcessCurrent();
    }

    /// <summary>
    /// Handles the current node according to its type. mDia_Current must be non-null because it is
    /// written before the null-node check.
    /// </summary>
    private static void dia_ProcessCurrent()
    {
        cDiaNode cd = cDia.mDiaNode_CurrentPlaying;

        mDia_Current.mHasFinishedWithCurrentNode = false; //Reset this property. Set at end of function if dialogue was straight forward.

        if(cd == null)
        {
            dia_HandleComplete(true);
            return;
        }

        // From here on the dialogue counts as having found something.
        mDidFindAnything = true;
        state_Set(STATE_PROCESSING_CURRENT);

        //Set cam target if any is set.
        if (cd.m_LookAtCamTarget != null)
        {
            // A node's camera target is requested. Without one, the dialogue camera target is
            // reset.
            cd.m_LookAtCamTarget.Request();
        }
        else
        {
            cCameraExtraFollowTarget_DuringDialogue.reset();
        }

        cAudioSFX.play(cd.m_Sfx);

        if (cd.mType == cDiaNode.TYPE_NORMAL || cd.mType == cDiaNode.TYPE_NARRATE)
        {
            choice_Clear(true);
            
            //Make sure we are using the correct skin and such.
            if ( ! skin_EnsureCorrect(cd))
            {
                // This returns with the state still at STATE_PROCESSING_CURRENT, and updateManual_
                // has no branch for that state.
                return;
            }

            //Success = window acknowledged the change. Otherwise need to wait until first frame of the new window is upandrunning.
            if (!getWindow().request_Dialogue(ref cd.mText))
            {                
                // The finished flag is still false, so when updateManual_ later calls
                // dia_Flow_RequestContinue the same node is processed again rather than skipped.
                state_Set(STATE_WAITING_FOR_DIALOGUE_WINDOW_TO_FULLY_OPEN);
                return;
            }


            // The speaker is set only after the window has accepted the text.
            speaker_Set(cd);


            mDia_Current.mHasFinishedWithCurrentNode = true; //This will auto-transition to next node on completion of this one.
            // The node's action is queued. It runs when the dialogue completes or when a
            // TYPE_PROCESSACTIONSSOFAR node is reached.
            mDia_Current.actionsToProcess_AddQueued_DONTUSETHISFROMDIALOGUECONSTRUCT(cd.mAction);
        }
        else if (cd.mType == cDiaNode.TYPE_CHOICE) //Choice is pretty much the same as dialogue.
        {
            choice_Clear(true);

            //Make sure we are using the correct skin and such.
            if ( ! skin_EnsureCorrect(cd))
            {
                return;
            }

            if (!getWindow().request_Dialogue(ref cd.mText, true))
            {
                state_Set(STATE_WAITING_FOR_DIALOGUE_WINDOW_TO_FULLY_OPEN);
                return;
            }

            // The options are built from the node's child nodes in stored order.
            choice_Setup(cd.mText);

            for (int q = 0; q < cd.mDiaNode_ChoicesTotal; q ++)
            {
                choice_Add(cd.mDiaNode_Choices[q]);
            }

            choice_End();
            speaker_Set(cd);

            // choice_Process goes through dia_Flow_processChoice, which replaces the current node
            // before continuing, so this flag does not send a choice on to mDiaNode_Next.
            mDia_Current.mHasFinishedWithCurrentNode = true;
            mDia_Current.actionsToProcess_AddQueued_DONTUSETHISFROMDIALOGUECONSTRUCT(cd.mAction);
        }
        else if (cd.mType == cDiaNode.TYPE_SHOP)
        {
            // A shop ends the dialogue at once, and the queue, including this node's action, runs
            // on completion.
            cGameChanger.shop_Request(cd.mShopData, mSource_Player, mSource_TalkingToCharacter);

            mDia_Current.mHasFinishedWithCurrentNode = true;
            mDia_Current.actionsToProcess_AddQueued_DONTUSETHISFROMDIALOGUECONSTRUCT(cd.mAction);

            dia_HandleComplete(true);
        }
        else if (cd.mType == cDiaNode.TYPE_BANK)
        {
            // A bank works like a shop: open it, queue the action, end the dialogue.
            cGameChanger.bank_Request(mSource_PlayerEntity);

            mDia_Current.mHasFinishedWithCurrentNode = true;
            mDia_Current.actionsToProcess_AddQueued_DONTUSETHISFROMDIALOGUECONSTRUCT(cd.mAction);

            dia_HandleComplete(true);
        }
        else if (cd.mType == cDiaNode.TYPE_PROCESSACTIONSSOFAR)
        {
            //Process the QUEUE.
            if (mDia_Current.mActionsToProcess_Total > 0)
            {
                // The queue runs now and is then emptied, so completion does not run these actions
                // a second time.
                cAction[] ac = mDia_Current.mActionsToProcess;
                int t = mDia_Current.mActionsToProcess_Total;

                for (int a = 0; a < t; a++)
                {
                    cActionManager.processAction(ac[a], mSource_PlayerEntity, mSource_Player, null, 1.0f, mSource_PlayerEntity, null, null);
                }
            }

            mDia_Current.actionsToProcess_ResetQueued();

            mDia_Current.mHasFinishedWithCurrentNode = true;
            dia_Flow_RequestContinue();
        }
        else if (cd.mType == cDiaNode.TYPE_DIACONSTRUCTIONFUNCTION)
        {
            // The construction function supplies a node through its out parameter. That node
            // replaces the current one and is left unfinished, so dia_Flow_RequestContinue
            // processes it. A null node completes the dialogue.
            cDiaNode popup;
            cd.mDiaConstructionFunction(out popup);

            cDia.mDiaNode_CurrentPlaying = popup;

            mDia_Current.mHasFinishedWithCurrentNode = false;


            dia_Flow_RequestContinue();
        }
        else if (cd.mType == cDiaNode.TYPE_WAIT)
        {
            mDia_Current.mHasFinishedWithCurrentNode = true; //This will auto-transition to next node on completion of this one.
            mDia_Current.actionsToProcess_AddQueued_DONTUSETHISFROMDIALOGUECONSTRUCT(cd.mAction);

            // updateManual_ counts the time down in STATE_WAITING and then continues to the next
            // node. A 1.5 second wait at about 60 frames per second takes roughly 90 updates plus
            // the first-frame skip.
            waiting_Set(cd.mWaitTime);
            
            if (cd.mWaitTime_UnpauseToAllowStuff == true)
            {
                // Lets the game timer run while the wait counts down.
                cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_DIALOGUEOPEN, false);
            }
        }
        else if (cd.mType == cDiaNode.TYPE_HIDEDIALOGUEBOX)
        {
            mDia_Current.mHasFinishedWithCurrentNode = true;

            //Usually only done for cutscenes.
            if(cd.mHideDialogueBox_HidePortraitToo == true)
            {
                cWindow_DialoguePortrait.requestClose();
                mDialogue_CameraFollowTarget.setActive(false);
            }

            if(cd.mHideDialogueBox_FadeCutsceneCanvasFaderToo == true)
            {
                // The cutscene canvas fades only when the cutscene window is active and its linked
                // cutscene has a fader.
                if(cWindow_Cutscene.isActive() && cWindow_Cutscene.mSpecificClassInstance.mLinkedCutscene != null && cWindow_Cutscene.mSpecificClassInstance.mLinkedCutscene.mCanvasGroupFader != null)
                {
                    cWindow_Cutscene.mSpecificClassInstance.mLinkedCutscene.mCanvasGroupFader.requestHidden(false, cWindow_Cutscene.mSpecificClassInstance.mLinkedCutscene.m_CanvasFaderSpeedMult);
                }
            }

            mDia_Current.actionsToProcess_AddQueued_DONTUSETHISFROMDIALOGUECONSTRUCT(cd.mAction);
            
            getWindow().request_Hide(null);
            // The flow moves to the next node only after updateManual_ sees the box fully hidden.
            state_Set(STATE_WAITING_FOR_DIALOGUE_WINDOW_TO_FULLY_CLOSE);
        }
        else if (cd.mType == cDiaNode.TYPE_CUTSCENE_EVENT)
        {
            mDia_Current.mHasFinishedWithCurrentNode = true;
            mDia_Current.actionsToProcess_AddQueued_DONTUSETHISFROMDIALOGUECONSTRUCT(cd.mAction);

            // If the handler returns false, the flow stays at STATE_PROCESSING_CURRENT until
            // dia_Flow_RequestContinue is called again.
            if (DBCutsceneTQ.doLogic_DialogueEventProcess_ReturnTrueToContinueWithDialogue(mSource_PlayerEntity, ref cd.mText))
            {
                dia_Flow_RequestContinue();
            }
        }
        else if (cd.mType == cDiaNode.TYPE_CUTSCENE_EVENT_ATTACHED)
        {
            mDia_Current.mHasFinishedWithCurrentNode = true;
            mDia_Current.actionsToProcess_AddQueued_DONTUSETHISFROMDIALOGUECONSTRUCT(cd.mAction);

            // The override is read before continuing because continuing can complete the dialogue
            // and set mDia_Current to null.
            cGUIModule_Cutscene c = mDia_Current.mCutsceneOverride;
            dia_Flow_RequestContinue();

            if (cWindow_Cutscene.mSpecificClassInstance != null)
            {
                cWindow_Cutscene.mSpecificClassInstance.request(c);
            }
        }
        else if (cd.mType == cDiaNode.TYPE_SCRIPTABLEACTION_ATTACHED)
        {
            mDia_Current.mHasFinishedWithCurrentNode = true;
            mDia_Current.actionsToProcess_AddQueued_DONTUSETHISFROMDIALOGUECONSTRUCT(cd.mAction);

            // The component is fetched before continuing for the same reason: completion can null
            // mDia_Current.
            cScriptableAction sa = mDia_Current.GetComponent<cScriptableAction>();
            dia_Flow_RequestContinue();

            if(sa != null)
            {
                // The scriptable action runs after the flow has moved on, using the player entity
                // and its controlling player.
                sa.process(mSource_PlayerEntity, mSource_PlayerEntity.mControlledByPlayer);
            }
        }
        else //Complete it by default.
        {
            // Any node type not listed above queues its action and ends the dialogue.
            mDia_Current.mHasFinishedWithCurrentNode = true;
            mDia_Current.actionsToProcess_AddQueued_DONTUSETHISFROMDIALOGUECONSTRUCT(cd.mAction);

            dia_HandleComplete(true);
        }
    }

    public static bool skin_EnsureCorrect(cDiaNode cd)
    {
        cWindow_Dialogue wd = getWindow();

        // Narration nodes use the narrate skin and all others the speaker skin. False means the
        // skin change has to wait.
        if (cd.mSpeaker_IsNarration)
        {
            return wd.skin_Request_Narrate_ReturnFalseIfNeedToWait();
        }

        return wd.skin_Request_SpeakerSkin_ReturnFalseIfNeedToWait();
    }

    /// <summary>
    /// Works out the speaker name, the entity for the camera and the character for the portrait,
    /// using the first of these that applies: narrate type, player speaker, narration flag,
    /// override character, companion, the talked-to character unless it is the Null character
    /// entry, then the NPC.
    /// </summary>
    public static void speaker_Set(cDiaNode cd)
    {
        cWindow_Dialogue wd = getWindow();

        string speaker = "";
        cEntity e = null;
        string portrait = "";
        cCharacterData chara = null;

        if (cd.mType == cDiaNode.TYPE_NARRATE)
        {
            speaker = "NARRATE";
            e = mSource_Player.mCurrentlyControllingEntity;
        }
        else if (cd.mSpeaker_IsPlayer == true)
        {                        
            speaker = mSource_Player.mCurrentlyControllingEntity.getName_CharacterNameIfPossible();
            e = mSource_Player.mCurrentlyControllingEntity;
        }
        else if (cd.mSpeaker_IsNarration == true)
        {
            speaker = "";
            e = null;
        }
        else if (cd.mSpeaker_OverrideCharacter != null)
        {
            speaker = cd.mSpeaker_OverrideCharacter.getName_NoColor();
            // This value is always replaced by one of the lookups below.
            e = cd.mSpeaker_OverrideCharacter.mLinkedEntityType;

            if(mSource_EntityTalkedTo != null)
            {
                e = DBCharacter.FindEntity_FromCharacterData(cd.mSpeaker_OverrideCharacter, mSource_EntityTalkedTo);
            }
            else
            {
                // Without a talked-to entity, the party is searched first and then a general
                // character search.
                e = cPartyHM.GetForDialogueTarget(cd.mSpeaker_OverrideCharacter);
                if (e == null)
                {
                    e = DBCharacter.FindEntity_FromCharacterData(cd.mSpeaker_OverrideCharacter);
                }
            }

            chara = cd.mSpeaker_OverrideCharacter;
        }
        else if (cd.mSpeaker_IsCompanion == true)
        {
            e = cGameSaveManager.playerEntity_GetFirstCompanionEntity();
            if (e != null && e.mPlayerData != null)
            {
                speaker = e.mPlayerData.mPlayerName;
            }
            else
            {
                speaker = "NULL name";
            }            
        }
        else if (mSource_TalkingToCharacter != null && mSource_TalkingToCharacter != DBCharacter.get(DBCharacterTQ.characterEnum.Null) )
        {
            speaker = mSource_TalkingToCharacter.getName_NoColor();
            // This choice is always replaced by one of the lookups below.
            e = mSource_TalkingToCharacter.mLinkedEntityType != null ? mSource_TalkingToCharacter.mLinkedEntityType : mSource_EntityTalkedTo; 

            if (mSource_EntityTalkedTo != null)
            {
                e = DBCharacter.FindEntity_FromCharacterData(mSource_TalkingToCharacter, mSource_EntityTalkedTo);
            }
            else //Adding else so that it works outside game world.
            {
                e = DBCharacter.FindEntity_FromCharacterData(mSource_TalkingToCharacter);
            }

            chara = mSource_TalkingToCharacter;
        }
        else if (mSource_SpeakingToHexMortisNPC != null)
        {
            speaker = mSource_SpeakingToHexMortisNPC.m_NPC_Skin != null ? mSource_SpeakingToHexMortisNPC.m_NPC_Skin.m_DisplayName : "";
            e = mSource_SpeakingToHexMortisNPC;
        }        

        //Camera follow logic.
        Transform t = e != null ? e.mCameraFollowTargetPosition : null;
        // When the entity has no dedicated follow position, its own transform is used.
        if(t == null)
        {
            t = e != null ? e.transform : null;
        }
        GameObject g = t != null ? t.gameObject : null;
        
        // A portrait is shown only when the node asks for one and a character was resolved. The
        // player, companion and NPC branches leave chara null.
        cWindow_DialoguePortrait.request(cd.m_ShowProfilePic == true ? chara : null, cd.mPortraitVariation);        
        // In a cutscene or battle the dialogue camera follows nothing.
        if (cWindow_Cutscene.isActive() || cBattleManager.mIsActive == true)
        {
            mDialogue_CameraFollowTarget.@set(null);
        }
        else
        {
            mDialogue_CameraFollowTarget.@set(g);
        }
        // A hidden name shows as "???". portrait is never filled here, so the third argument is
        // empty in every case.
        wd.currentName_Set(cd.m_ShowName == true ? speaker : "???", true, cd.m_ShowProfilePic == true ? portrait : "");
    }

    //Multiple [PlayerName] tags all get replaced by the same thing.
    public static void specialTags_ReplaceTags(ref string s)
    {
        // Replace swaps every occurrence at once, so "Hi [PlayerName]" with the name Ana becomes
        // "Hi Ana" and the second pass breaks. The 10-pass cap ends the loop when the entity has
        // no player data, which leaves the tag in place, or when the name itself contains the tag.
        int tries = 0;

        int ind = 0;

        tries = 0;
        while (tries < 10)
        {
            tries++;
            ind = s.IndexOf("[PlayerName]");
            if (ind < 0)
            {
                break;
            }

            // The name comes from the window's linked player, not from mSource_Player.
            cEntity e = cWindow_Dialogue.mSpecificClassInstance.mLinkedPlayer.mCurrentlyControllingEntity;
            if (e != null && e.mPlayerData != null)
            {
                s = s.Replace("[PlayerName]", e.mPlayerData.mPlayerName);
            }
        }

        //Get rid of the ’ so that normal apostrophes can be used.
        s = s.Replace('’', '\'');
        s = s.Replace("’", "'");
    }

    public static void waiting_Set(float durationIn)
    {
        mWaiting_TimeLeft = durationIn;

        // A zero or negative duration still enters STATE_WAITING, so the flow continues on the
        // first update after the skip frame.
        mIsWaiting = durationIn > 0;

        state_Set(STATE_WAITING);
    }

    /// <summary>
    /// Task-based update. Use sub state as well if you need continuous behaviour, and don't allow more than 1 change on first frame since change.
    /// </summary>
    public static void updateManual_()
    {
        // Clearing this first lets the end of the update tell whether any handler called
        // state_Set.
        mState_HasJustChanged = false; //See end of function.        

        if (mCurrentState == STATE_INACTIVE)
        {
            // The window is hidden once, on the first update after going inactive.
            if (mState_IsFirstFrameSinceSet)
            {
                cWindow w = getWindow();
                if (w != null)
                {
                    w.setActive(false, true);
                }
            }
        }
        else if (mCurrentState == STATE_REQUESTING_NEW_DIA)
        {
            // The requested dialogue is made current one update after the request state was
            // entered.
            if (!mState_IsFirstFrameSinceSet)
            {
                dia_SetCurrent(mDia_Requested);
            }
        }
        else if (mCurrentState == STATE_WAITING) //For pauses in dialogue.
        {
            if (!mState_IsFirstFrameSinceSet)
            {
                // For example, 0.5 seconds at a deltaTime of 0.016 runs out after about 32
                // updates.
                mWaiting_TimeLeft -= Time.deltaTime;
                if (mWaiting_TimeLeft <= 0)
                {
                    dia_Flow_RequestContinue();
                }
            }
        }
        else if (mCurrentState == STATE_SETINACTIVE_ONCE_DIALOGUE_WINDOW_CLOSED)
        {
            if (!mState_IsFirstFrameSinceSet)
            {
                // Polls every update until the box is no longer visible, then goes inactive.
                if (!getWindow().isDialogueBoxVisible(true))
                {
                    state_Set(STATE_INACTIVE);
                }
            }
        }
        else if (mCurrentState == STATE_WAITING_FOR_DIALOGUE_WINDOW_TO_FULLY_CLOSE)
        {
            if (!mState_IsFirstFrameSinceSet)
            {
                //Process next dialogue node as the window has finally closed in the GUI.
                if (!getWindow().isDialogueBoxVisible(true))
                {
                    // The next node is processed once the box has finished hiding.
                    dia_Flow_RequestContinue();
                }
            }
        }
        else if (mCurrentState == STATE_WAITING_FOR_DIALOGUE_WINDOW_TO_FULLY_OPEN)
        {
            if (!mState_IsFirstFrameSinceSet)
            {
                if (getWindow().isDialogueBoxFULLYVisible()) //Ensure window is fully open.
                {
                    dia_Flow_RequestContinue();
                }
            }
        }


        //If we set a new state do do not turn on the 'Do I need to setup this state right now' flag.
        if (mState_HasJustChanged == false)
        {
            // If the state changed during this update, the flag stays true, so the new state also
            // gets its first-frame skip on the next update.
            mState_IsFirstFrameSinceSet = false;
        }
    }

}
