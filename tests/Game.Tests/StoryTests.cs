using System;
using UnityEngine;
using Xunit;

// Dialogue, quests, switches, locks and achievements, behind the Steam gate.
[Collection("engine")]
public class StoryTests
{
    // A conversation written as the cDia scripts write theirs (none of them offers a choice): a
    // line, a choice of two, and after each a line, the first carrying a gift.
    class GiftDia : cDia
    {
        protected override void diaConstruct_Entry()
        {
            add("Hello!");
            cDiaNode choice;
            choice_Setup(out choice, "A gift for you?");
            addChoice(choice, "Yes please");
            add("Here you are!").action_Set(cAction.crItemGive(DBItemTQ.item.ufo_Body_04, 2));
            addChoice(choice, "No thanks");
            add("Suit yourself.");
        }
    }

    // A line with a gift, then a node that hands over what was queued so far, then a last line.
    class PayDia : cDia
    {
        protected override void diaConstruct_Entry()
        {
            add("Take this.").action_Set(cAction.crItemGive(DBItemTQ.item.ufo_Body_04, 1));
            processActionsSoFar();
            add("Bye.");
        }
    }

    static cItemData Item(DBItemTQ.item i) { return DBItem.getSafe((int)i); }

    // Player 1 talks to a character (Tinka unless named), who speaks the given dialogue in the level
    // scene's dialogue window.
    internal static cWindow_Dialogue Talk(cEntity player, cDia dia, DBCharacterTQ.characterEnum who = DBCharacterTQ.characterEnum.Tinka)
    {
        cGameChanger.dialogue_ReqestFromInteraction_(player.mControlledByPlayer, DBCharacter.get(who), dia);
        Box(cWindow_Dialogue.SPINEEVENT_MAIN_FINISHSHOW);
        return cWindow_Dialogue.mSpecificClassInstance;
    }

    // The box's show and hide animations come from art that is not here: the test gives their end
    // events, then runs two frames, in which the game state runs the dialogue.
    internal static void Box(string spineEvent)
    {
        cWindow_Dialogue.mSpecificClassInstance.anim_HandleEvent(null, new Spine.Event(0, new Spine.EventData(spineEvent)));
        GameStart.Frames(2);
    }

    // Two clicks (or key presses) in the dialogue: the first shows the whole line, the second goes on.
    internal static void Next(cWindow_Dialogue w) { w.input_ProcessClick(); w.input_ProcessClick(); }

    static cGUIButton Choice(string text) { return Array.Find(cDialogueManager.mChoice, c => c.mIsActive && c.mText.text == text)?.mButton; }

    [Fact]
    public void TalkingToACharacter_RunsTheScriptNodeByNode()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        cItemData gift = Item(DBItemTQ.item.ufo_Body_04);
        long had = player.mInventory.getQuantity(gift);
        cCharacterData tinka = DBCharacter.get(DBCharacterTQ.characterEnum.Tinka);
        tinka.mHasSpokenTo_Once = false;

        cWindow_Dialogue w = Talk(player, new GameObject("Tinka").AddComponent<GiftDia>());
        Assert.Equal("Hello!", w.mCurrentText);
        Assert.True(cGameTimer.mPauseConditions[cGameTimer.PAUSECONDITION_GUI_DIALOGUEOPEN]);   // gameplay pauses
        Next(w);
        Assert.Equal("A gift for you?", w.mCurrentText);
        w.input_ProcessClick();
        Assert.True(w.button_HandleClick(Choice("Yes please"), null));
        Assert.Equal("Here you are!", w.mCurrentText);
        Assert.Equal(had, player.mInventory.getQuantity(gift));   // the line's action waits for the end

        Next(w);
        Assert.Equal(had + 2, player.mInventory.getQuantity(gift));
        Box(cWindow_Dialogue.SPINEEVENT_MAIN_FINISHHIDE);
        Assert.False(cDialogueManager.isActive());
        Assert.False(w.isDialogueBoxVisible());
        Assert.False(cGameTimer.mPauseConditions[cGameTimer.PAUSECONDITION_GUI_DIALOGUEOPEN]);
        Assert.True(tinka.mHasSpokenTo_Once);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Dialogue_ClicksChoicesQueuedActions_AndRelationshipBounds()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        cItemData gift = Item(DBItemTQ.item.ufo_Body_04);
        long had = player.mInventory.getQuantity(gift);

        // A click while the line is still showing only completes it; while the choices are up a
        // click does not go on, and a choice counts only once its line is fully shown.
        cWindow_Dialogue w = Talk(player, new GameObject("Tinka").AddComponent<GiftDia>());
        w.input_ProcessClick();
        Assert.Equal(cWindow_Dialogue.STATE_SHOWING_FINISHEDPLAYINGTEXT, w.mCurrentState);
        Assert.Equal("Hello!", w.mCurrentText);
        w.input_ProcessClick();
        Assert.False(w.button_HandleClick(Choice("No thanks"), null));
        Next(w);
        Assert.Equal("A gift for you?", w.mCurrentText);
        Assert.True(w.button_HandleClick(Choice("No thanks"), null));
        Assert.Equal("Suit yourself.", w.mCurrentText);
        Next(w);
        Box(cWindow_Dialogue.SPINEEVENT_MAIN_FINISHHIDE);
        Assert.Equal(had, player.mInventory.getQuantity(gift));

        // A hand-over node gives what was queued at once, and it is not given again at the end.
        w = Talk(player, new GameObject("Tinka").AddComponent<PayDia>());
        Next(w);
        Assert.Equal("Bye.", w.mCurrentText);
        Assert.Equal(had + 1, player.mInventory.getQuantity(gift));
        Next(w);
        Box(cWindow_Dialogue.SPINEEVENT_MAIN_FINISHHIDE);
        Assert.Equal(had + 1, player.mInventory.getQuantity(gift));
        Assert.False(cDialogueManager.isActive());

        // A character's relationship with the player stays between 0 and 1.
        cCharacterData tinka = DBCharacter.get(DBCharacterTQ.characterEnum.Tinka);
        cActionManager.processAction(cAction.crCharacterRelationshipMod(tinka, 5f), player);
        Assert.Equal(1f, tinka.mRelationship_WithPlayer_Current);
        cActionManager.processAction(cAction.crCharacterRelationshipMod(tinka, -5f), player);
        Assert.Equal(0f, tinka.mRelationship_WithPlayer_Current);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The tutorial quest's asset, in its slot of the quest database: its five nodes as the asset
    // holds them, the last one completing the quest.
    static cQuest Quest()
    {
        cQuest quest = ScriptableObject.CreateInstance<cQuest_NewGameTutorial>();
        quest.mQuestNode = new cQuestNode[5];
        for (int i = 0; i < 5; i++) quest.mQuestNode[i] = new cQuestNode { mTitle = "Step " + i, mIndexInEnum = i, mLinkedQuest = quest };
        quest.mQuestNode[4].mIsCompletionNode_AutomaticIfLast = true;
        DBQuest.mInstance.mDatabaseScriptableObject.mQuestData[(int)DBQuestSO.quest.NewGameTutorial].mQuest = quest;
        return quest;
    }

    [Fact]
    public void StartingAQuest_AndAdvancingItToCompletion()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        cQuest quest = Quest();

        cActionManager.processAction(cAction.crQuest_Start(quest), player);
        Assert.True(quest.questIsAt(0));
        Assert.Equal("Quest started: Step 0", cVisualLogManager.mData[0].mText);
        for (int node = 1; node < 4; node++) cActionManager.processAction(cAction.crQuest_Set(quest, node), player);
        Assert.True(quest.questIsAt(3));
        Assert.False(quest.questComplete());
        cActionManager.processAction(cAction.crQuest_Set(quest, 4), player);
        Assert.True(quest.questComplete());
        Assert.Equal("Step 4", quest.getTitle());
        cQuest[] log;
        DBQuest.getCurrentQuests_ActiveFirst(out log);
        Assert.Equal(new[] { quest }, log);

        // The quest log lists it; its row opens the quest book at its last page, two steps a page.
        cPlayerWindowCollection windows = player.mControlledByPlayer.mPlayerWindow;
        windows.requestWindow_QuestLog();
        cWindow_QuestLog_Sub row = windows.mWindow_QuestLog.mQuestEntry[0];
        Assert.Equal("Step 4", row.mText.text);
        Assert.True(row.mImage_Complete.enabled);
        cClickInfo click = new cClickInfo(player.mControlledByPlayer);
        windows.mWindow_QuestLog.button_HandleClick(row.mButton, click);
        cWindow_Literature book = cWindow_Literature.mSpecificClassInstance;
        Assert.True(book.mIsActive);
        Assert.Equal((3, 2), (book.mPage_Max, book.mPage_Current));
        GameStart.Frames(40);   // the book takes clicks once its short delay has passed
        book.button_HandleClick(book.mButton_Close, click);
        Assert.False(book.mIsActive || cGameTimer.mPauseConditions[cGameTimer.PAUSECONDITION_GUI_LITERATUREOPEN]);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The tutorial quest's asset with no node flagged as completing it: reaching its last node
    // still completes it.
    [Fact]
    public void AQuest_ReachingItsLastNode_IsComplete()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        cQuest quest = Quest();
        quest.mQuestNode[4].mIsCompletionNode_AutomaticIfLast = false;

        cActionManager.processAction(cAction.crQuest_Start(quest), player);
        cActionManager.processAction(cAction.crQuest_Set(quest, 3), player);
        Assert.False(quest.questComplete());
        cActionManager.processAction(cAction.crQuest_Set(quest, 4), player);
        Assert.True(quest.questComplete());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Quest_RefusesARestartAReachedNodeAndAMissingNode_AndRunsANodesAction()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        DBSwitch.resetToEmpty_ForNewGame();
        cQuest quest = Quest();
        // Reaching node 2 sets the Tinka-rescued switch, as a scene's set-switch action does.
        cScriptableAction_SetGlobalSwitch rescue = new GameObject("Rescue").AddComponent<cScriptableAction_SetGlobalSwitch>();
        rescue.m_Switch = DBSwitchTQ.GlobalSwitch.Tinka_Rescued;
        quest.mQuestNode[2].mComplete_ActionOnComplete = rescue;

        cActionManager.processAction(cAction.crQuest_Start(quest), player);
        cActionManager.processAction(cAction.crQuest_Set(quest, 2), player);
        Assert.True(DBSwitch.hasBeenActivated(DBSwitchTQ.GlobalSwitch.Tinka_Rescued));
        Assert.False(quest.questReached(1));
        cActionManager.processAction(cAction.crQuest_Start(quest), player);
        Assert.Equal("Quest started: Step 0", cVisualLogManager.mData[0].mText);   // not started again
        cActionManager.processAction(cAction.crQuest_Set(quest, 0), player);
        cActionManager.processAction(cAction.crQuest_Set(quest, 9), player);
        Assert.True(quest.questIsAt(2));
        Assert.Empty(EngineHost.Exceptions);
    }

    // A switch action, run as a dialogue line's action runs: the player is its target and source.
    static void Toggle(cEntity player, DBSwitchTQ.GlobalSwitch s)
    {
        cActionManager.processAction(cAction.crSwitchProcess(s), player, null, null, 1f, player);
    }

    [Fact]
    public void ProcessingASwitch()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        DBSwitch.resetToEmpty_ForNewGame();
        cItemData key = Item(DBItemTQ.item.questItem_PinkyPandaKey);
        long had = player.mInventory.getQuantity(key);
        // A lever made in the table's last reserve slot: it gives a key when turned on and takes it
        // back when turned off.
        int lever = --DBSwitch.mTotal;
        DBSwitch.cr(lever, false, cAction.crItemGive(DBItemTQ.item.questItem_PinkyPandaKey, 1), cAction.crItemTake(DBItemTQ.item.questItem_PinkyPandaKey, 1), "Lever");

        // A global switch is permanent: once on, toggling leaves it on.
        Toggle(player, DBSwitchTQ.GlobalSwitch.Tinka_Rescued);
        Toggle(player, DBSwitchTQ.GlobalSwitch.Tinka_Rescued);
        Assert.True(DBSwitch.hasBeenActivated(DBSwitchTQ.GlobalSwitch.Tinka_Rescued));
        Toggle(player, (DBSwitchTQ.GlobalSwitch)lever);
        Assert.True(DBSwitch.getIndex(lever).mIsActive);
        Assert.Equal(had + 1, player.mInventory.getQuantity(key));
        Toggle(player, (DBSwitchTQ.GlobalSwitch)lever);
        Assert.False(DBSwitch.getIndex(lever).mIsActive);
        Assert.Equal(had, player.mInventory.getQuantity(key));

        // A level's saved switch (a chest's, say) is set once only.
        cSavedSwitch saved = new GameObject("Chest").AddComponent<cSavedSwitch>();
        Assert.True(cGameChanger.switch_ProcessSimpleSavedSwitch(saved));
        Assert.True(saved.mHasBeenActivated__);
        Assert.False(cGameChanger.switch_ProcessSimpleSavedSwitch(saved));
        Assert.Empty(EngineHost.Exceptions);
    }

    // A level's three chests, each a child of its saved-switch container as the level's scene
    // holds them: the first one opened is still open when the level's scene is entered again.
    [Fact]
    public void AnOpenedChest_StaysOpen_WhenItsLevelIsEnteredAgain()
    {
        GameStart.ToMainMenu();
        GameStart.EnterGame();
        Func<cLevelSavedSwitchContainer> chests = () =>
        {
            GameObject container = new GameObject("SavedSwitches");
            for (int i = 0; i < 3; i++) new GameObject("Chest" + i).transform.SetParent(container.transform, false);
            for (int i = 0; i < 3; i++) container.transform.GetChild(i).gameObject.AddComponent<cSavedSwitch>();
            return container.AddComponent<cLevelSavedSwitchContainer>();
        };

        cLevelSavedSwitchContainer first = chests();
        Assert.True(cGameChanger.switch_ProcessSimpleSavedSwitch(first.mSavedSwitches[0]));
        UnityEngine.Object.Destroy(first.gameObject);
        GameStart.Frames(1);
        cLevelSavedSwitchContainer again = chests();
        Assert.True(again.mSavedSwitches[0].mHasBeenActivated__);
        Assert.False(again.mSavedSwitches[1].mHasBeenActivated__);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Switch_ZeroAndUnknownIndicesAreRefused()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        DBSwitch.resetToEmpty_ForNewGame();
        Assert.False(cGameChanger.switch_Process_AsToggle(0, player));
        Assert.False(DBSwitch.getIndex(0).mIsActive);
        Assert.False(cGameChanger.switch_Process_AsToggle(DBSwitch.mData.Length, player));
        Assert.False(cGameChanger.switch_Process_SetState_(-1, true, player));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ALockedDoor_OpensWithItsKey()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        cItemData key = Item(DBItemTQ.item.questItem_PinkyPandaKey);
        player.mInventory.removeQuantity(key, player.mInventory.getQuantity(key));
        // A level's trap door, kept shut by an item lock that takes the key.
        GameObject go = new GameObject("TrapDoor");
        cSavedSwitch open = go.AddComponent<cSavedSwitch>();
        cLockType_ItemRequirement lck = go.AddComponent<cLockType_ItemRequirement>();
        lck.mItem.mItem = DBItemTQ.item.questItem_PinkyPandaKey;
        lck.mTakeItemOnUnlock = true;
        cMapObjectType_TrapDoor door = go.AddComponent<cMapObjectType_TrapDoor>();

        door.interaction_ProcessInteraction(player, false);
        Assert.False(open.mHasBeenActivated__);
        Assert.EndsWith(" required!", GameStart.Message().mDescription);
        player.mInventory.addItem(key, 1, false, true);
        door.interaction_ProcessInteraction(player, false);
        Assert.True(open.mHasBeenActivated__);
        Assert.Equal(0, player.mInventory.getQuantity(key));
        Assert.False(door.interaction_CanInteractWith(player));
        Assert.Empty(EngineHost.Exceptions);
    }

    // A level's padlocked trap door (combination 453) met with the interact key: its padlock window
    // opens; the dials turned to a wrong code leave the door shut, the right code opens it and the
    // window closes a second later.
    [Fact]
    public void APadlockedDoor_OpensWithTheRightCodeOnly()
    {
        GameStart.ToMainMenu();
        cEntity player = InputTests.EnterWithKeyboard();
        GameObject go = InputTests.Place(3f);
        cSavedSwitch open = go.AddComponent<cSavedSwitch>();
        go.AddComponent<cMapObjectType_TrapDoor_Padlock>();
        go.SetActive(true);
        InputTests.Walk(player, KeyCode.D, 2f);
        EngineHost.PressKey(KeyCode.E);
        GameStart.Frames(2);
        cWindow_Padlock padlock = cWindow_Padlock.mSpecificClassInstance;
        Assert.True(padlock.mIsActive);

        foreach (string code in new[] { "553", "453" })
        {
            for (int i = 0; i < 3; i++)
                while (padlock.mDials[i].mCurrentValue != code[i] - '0') padlock.button_HandleClick(padlock.mDials[i].mButton_Right, SaveTests.Mouse);
            padlock.button_HandleClick(padlock.mButton_OK, SaveTests.Mouse);
            GameStart.Frames(90);
            Assert.Equal(code == "453", open.mHasBeenActivated__);
            Assert.Equal(code != "453", padlock.mIsActive);
        }
        Assert.Empty(EngineHost.Exceptions);
    }

    // Turns the padlock window's dials to the code and presses OK, then waits past its close.
    static void EnterCode(cWindow_Padlock padlock, string code)
    {
        for (int i = 0; i < code.Length; i++)
            while (padlock.mDials[i].mCurrentValue != code[i] - '0') padlock.button_HandleClick(padlock.mDials[i].mButton_Right, SaveTests.Mouse);
        padlock.button_HandleClick(padlock.mButton_OK, SaveTests.Mouse);
        GameStart.Frames(90);
    }

    // A level's padlocked trap door whose combination starts with a zero (42 on three dials:
    // 0-4-2): the dials turned to 0, 4, 2 open it.
    [Fact]
    public void APadlockedDoor_WithALeadingZero_OpensWithItsCode()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        GameObject go = new GameObject("TrapDoor");
        cSavedSwitch open = go.AddComponent<cSavedSwitch>();
        cMapObjectType_TrapDoor_Padlock door = go.AddComponent<cMapObjectType_TrapDoor_Padlock>();
        door.mCombination = 42;

        door.interaction_ProcessInteraction(player, false);
        cWindow_Padlock padlock = cWindow_Padlock.mSpecificClassInstance;
        Assert.True(padlock.mIsActive);
        EnterCode(padlock, "042");
        Assert.True(open.mHasBeenActivated__);
        Assert.False(padlock.mIsActive);
        Assert.Empty(EngineHost.Exceptions);
    }

    // A level's auto door shut by a dialogue-controlled padlock lock with no dialogue of its own
    // (combination 453): interacting opens its padlock window, and the code opens the lock.
    [Fact]
    public void ADoorWithAPadlockLock_AndNoDialogue_OpensWithItsCode()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        GameObject go = new GameObject("AutoDoor");
        go.SetActive(false);
        cSavedSwitch open = go.AddComponent<cSavedSwitch>();
        cLockType_DialogueControlled padlockLock = go.AddComponent<cLockType_DialogueControlled>();
        padlockLock.m_SavedSwitch = open;
        padlockLock.m_IsPadlock = true;
        cMapObjectType_AutoDoor door = go.AddComponent<cMapObjectType_AutoDoor>();
        door.m_Spine = go.AddComponent<Spine.Unity.SkeletonAnimation>();
        go.SetActive(true);

        Assert.True(door.interaction_CanInteractWith(player));
        door.interaction_ProcessInteraction(player, false);
        cWindow_Padlock padlock = cWindow_Padlock.mSpecificClassInstance;
        Assert.True(padlock.mIsActive);
        Assert.Empty(EngineHost.Exceptions);
        EnterCode(padlock, "453");
        Assert.True(open.mHasBeenActivated__);
        Assert.False(door.lock_IsLocked(player, false));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Locks_StayShutUntilTheirRequirementIsMet()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        DBSwitch.resetToEmpty_ForNewGame();
        cItemData key = Item(DBItemTQ.item.questItem_PinkyPandaKey), reward = Item(DBItemTQ.item.ufo_Glass_01);
        player.mInventory.removeQuantity(key, player.mInventory.getQuantity(key));
        long had = player.mInventory.getQuantity(reward);

        // A gate lock needing the key: shut without it; a check with it says open but unlocks
        // nothing; the request unlocks it and runs its action; it stays open once the key is gone.
        cLock gate = cLock.cr_ItemReq(key, 1, "Gate", null, cAction.crItemGive(DBItemTQ.item.ufo_Glass_01, 1));
        Assert.False(cGameChanger.lock_RequestUnlock_ReturnTrueForUnlocked(gate, player));
        player.mInventory.addItem(key, 1, false, true);
        Assert.True(cGameChanger.lock_RequestUnlock_ReturnTrueForUnlocked(gate, player, true));
        Assert.True(gate.mIsLocked);
        Assert.True(cGameChanger.lock_RequestUnlock_ReturnTrueForUnlocked(gate, player));
        Assert.False(gate.mIsLocked);
        Assert.Equal(had + 1, player.mInventory.getQuantity(reward));
        player.mInventory.removeQuantity(key, 1);
        Assert.True(cGameChanger.lock_RequestUnlock_ReturnTrueForUnlocked(gate, player));
        Assert.Equal(had + 1, player.mInventory.getQuantity(reward));

        // A scene's quest lock stays shut while its quest has no asset, and opens once the quest
        // has reached its node; a switch lock opens with its switch on, an inverted one the other
        // way round.
        GameObject go = new GameObject("Gate");
        cLockType_QuestReached questLock = go.AddComponent<cLockType_QuestReached>();
        questLock.m_Quest = DBQuestSO.quest.Tinker_1;
        Assert.True(questLock.isLocked(player, false));
        questLock.m_Quest = DBQuestSO.quest.NewGameTutorial;
        questLock.m_QuestNodeIndex = 1;
        cQuest quest = Quest();
        cActionManager.processAction(cAction.crQuest_Start(quest), player);
        Assert.True(questLock.isLocked(player, false));
        cActionManager.processAction(cAction.crQuest_Set(quest, 1), player);
        Assert.False(questLock.isLocked(player, false));
        cLockType_GlobalSwitch switchLock = go.AddComponent<cLockType_GlobalSwitch>();
        switchLock.mGlobalSwitch = DBSwitchTQ.GlobalSwitch.Tinka_Rescued;
        Assert.True(switchLock.isLocked(player, false));
        cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.Tinka_Rescued, true);
        Assert.False(switchLock.isLocked(player, false));
        switchLock.m_InvertLockResult = true;
        Assert.True(switchLock.isLocked(player, false));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void UnlockingAnAchievement_IsRecorded()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        DBAchievement.mInstance.resetToEmpty_ForNewGame();
        cActionManager.processAction(cAction.crUnlockAchievement(DBAchievementTQ.aOpenChest), player);
        GameStart.Frames(2);
        Assert.True(DBAchievementTQ.aOpenChest.mHasBeenAchieved_OnceAndSaved);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Achievements_ByEnumLevelAndKillCount()
    {
        GameStart.ToMainMenu();
        DBAchievement.mInstance.resetToEmpty_ForNewGame();
        // Map objects name achievements by enum, which counts from 1 (NONE is 0) where the table
        // counts from 0.
        DBAchievement.requestProcess(DBAchievementTQ.enumAch.NONE);
        Assert.False(DBAchievementTQ.aOpenChest.mHasBeenAchieved_OnceAndSaved);
        DBAchievement.requestProcess(DBAchievementTQ.enumAch.aRescueBundrop);
        Assert.True(DBAchievementTQ.aRescueBundrop.mHasBeenAchieved_OnceAndSaved);
        Assert.False(DBAchievementTQ.aOpenChest.mHasBeenAchieved_OnceAndSaved);

        // Level 25 unlocks the first level achievement only.
        DBAchievement.mInstance.notify_LevelUp(25);
        Assert.True(DBAchievementTQ.aReachLevel25.mHasBeenAchieved_OnceAndSaved);
        Assert.False(DBAchievementTQ.aReachLevel50.mHasBeenAchieved_OnceAndSaved);

        // The 100th kill unlocks the first kill tier, not the 99th.
        for (int i = 0; i < 99; i++) DBAchievement.mInstance.notify_EnemyKilled(null, null);
        Assert.False(DBAchievementTQ.aDefeat_100Mobs.mHasBeenAchieved_OnceAndSaved);
        DBAchievement.mInstance.notify_EnemyKilled(null, null);
        Assert.True(DBAchievementTQ.aDefeat_100Mobs.mHasBeenAchieved_OnceAndSaved);
        Assert.False(DBAchievementTQ.aDefeat_500Mobs.mHasBeenAchieved_OnceAndSaved);
        Assert.Empty(EngineHost.Exceptions);
    }
}
