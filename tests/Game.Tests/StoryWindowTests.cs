using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The level scene's story windows as the game opens them: the cutscene window from the intro's
// scene-load event, a customizer from a character's dialogue.
[Collection("engine")]
public class StoryWindowTests
{
    // A player's clicks through what the story shows (a left click a frame, as the input manager
    // takes it; the box's show and hide animations end with the events the test gives) until the
    // condition holds. Returns each line shown.
    internal static List<string> ClickUntil(Func<bool> done)
    {
        var lines = new List<string>();
        for (int i = 0; i < 3000 && !done(); i++)
        {
            cWindow_Dialogue w = cWindow_Dialogue.mSpecificClassInstance;
            if (w.mCurrentState == cWindow_Dialogue.STATE_DOINGSHOWANIMATION) StoryTests.Box(cWindow_Dialogue.SPINEEVENT_MAIN_FINISHSHOW);
            else if (w.mCurrentState == cWindow_Dialogue.STATE_DOINGHIDEANIMATION) StoryTests.Box(cWindow_Dialogue.SPINEEVENT_MAIN_FINISHHIDE);
            else
            {
                if (w.mCurrentState == cWindow_Dialogue.STATE_SHOWING_PLAYINGTEXT && (lines.Count == 0 || lines[lines.Count - 1] != w.mCurrentText)) lines.Add(w.mCurrentText);
                EngineHost.PressKey(KeyCode.Mouse0);
                GameStart.Frames(1);
            }
        }
        Assert.True(done(), "the story never got there");
        return lines;
    }

    // A cutscene as a scene holds it: a panel under the given parent, with its dialogue, which
    // goes on to the next cutscene if one is given.
    static cGUIModule_Cutscene Cutscene<T>(GameObject parent, cGUIModule_Cutscene next) where T : cDia
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.SetParent(parent.transform, false);
        go.AddComponent<T>().mAttachedCutscene = next;
        return go.AddComponent<cGUIModule_Cutscene>();
    }

    [Fact]
    public void NewGame_TheIntroCutscene_IsShownAdvancedAndClosed()
    {
        GameStart.ToMainMenu();
        GameStart.EnterGame();
        cWindow_Cutscene window = cWindow_Cutscene.mSpecificClassInstance;
        // The start level's scene-load event with the intro's opening dialogue, whose intro
        // cutscene (the first scene) goes on to the last scene.
        GameObject intro = new GameObject("SceneLoadEvent_Intro");
        intro.SetActive(false);
        intro.AddComponent<cSceneLoadEvent>();
        cGUIModule_Cutscene last = Cutscene<cDia_DEMO_NewGameCutscene_07>(intro, null);
        cGUIModule_Cutscene first = Cutscene<cDia_DEMO_NewGameCutscene_01>(intro, last);
        intro.AddComponent<cDia_DEMO_NewGameCutscene_00>().mCutscene_Intro = first;
        intro.SetActive(true);

        // Once the screen has faded in, the event runs the dialogue, which shows the intro.
        ClickUntil(() => window.mIsActive);
        Assert.Same(first, window.mLinkedCutscene);
        Assert.True(DBSwitch.hasBeenActivated(DBSwitchTQ.GlobalSwitch.Intro_ShownCutscene));
        Assert.True(cGameTimer.mPauseConditions[cGameTimer.PAUSECONDITION_GUI_CUTSCENEOPEN]);

        // A click plays the scene's dialogue, which hands over to the last scene; its dialogue
        // ends the intro and the window fades out.
        List<string> lines = ClickUntil(() => window.mLinkedCutscene == last);
        Assert.Contains(lines, l => l.Contains("I can't believe it, I'm a genius!!!"));
        lines = ClickUntil(() => !window.mIsActive);
        Assert.Contains(lines, l => l.Contains("is about to embark on a grand adventure...!"));
        Assert.False(cDialogueManager.isActive());
        Assert.False(cGameTimer.mPauseConditions[cGameTimer.PAUSECONDITION_GUI_CUTSCENEOPEN]);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TalkingToTinkzAgain_HeSpeaksTheLine_ThatOpensTheUFOCustomizer()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        cWindow_Customizer_UFO w = cWindow_Customizer_UFO.m_Instance;
        cDia_DEMO_Tinkz tinkz = new GameObject("Tinkz").AddComponent<cDia_DEMO_Tinkz>();

        // The first talk in this stage ends on the offer, whose action opens the UFO customizer.
        StoryTests.Talk(player, tinkz, DBCharacterTQ.characterEnum.Tinkz);
        ClickUntil(() => w.mIsActive);
        w.button_HandleClick(w.mButton_Close, new cClickInfo(player.mControlledByPlayer));
        Assert.False(w.mIsActive);

        // Talking again in the same stage goes straight to the customizer, with Tinkz speaking.
        cWindow_Dialogue box = StoryTests.Talk(player, tinkz, DBCharacterTQ.characterEnum.Tinkz);
        Assert.Equal("Let's see what we can do!", box.mCurrentText);
        Assert.Same(DBCharacter.get(DBCharacterTQ.characterEnum.Tinkz), cDia.mDiaNode_CurrentPlaying.mSpeaker_OverrideCharacter);
        ClickUntil(() => w.mIsActive);
        w.button_HandleClick(w.mButton_Close, new cClickInfo(player.mControlledByPlayer));
        Assert.False(w.mIsActive || cGameTimer.mPauseConditions[cGameTimer.PAUSECONDITION_REWARDS_WINDOW]);
        Assert.Empty(EngineHost.Exceptions);
    }

    static cGUIModule_Customizer_SO_Container_Data Look(DBItemTQ.item item) { return new cGUIModule_Customizer_SO_Container_Data { m_BasedOnItem = item }; }

    [Fact]
    public void TalkingToBunnBunn_OpensTheOutfitCustomizer_WhichEquipsTheChosenLook()
    {
        GameStart.ToMainMenu();
        cEntity player = GameStart.EnterGame();
        cWindow_Customizer_Flewfie w = cWindow_Customizer_Flewfie.m_Instance;
        // The hat panel's looks (the scene's asset holds them): none, a hat the player holds and
        // one it does not.
        cGUIModule_Customizer_Panel hats = w.m_CustomizerPanels[0];
        hats.m_DataContainer.m_Items = new[] { Look(DBItemTQ.item.none), Look(DBItemTQ.item.flewfie_Hat_01), Look(DBItemTQ.item.flewfie_Hat_02) };
        cItem hat = player.mInventory.addItem(DBItem.get(DBItemTQ.item.flewfie_Hat_01), 1);
        player.mInventory.removeQuantity(DBItem.get(DBItemTQ.item.flewfie_Hat_02), 1000);

        // BunnBunn's first talk on the start map ends on the offer, whose action opens the window.
        StoryTests.Talk(player, new GameObject("BunnBunn").AddComponent<cDia_DEMO_BunnBunn>(), DBCharacterTQ.characterEnum.BunnBunn);
        List<string> lines = ClickUntil(() => w.mIsActive);
        Assert.Equal("Would you like to try out some fashionable items?", lines[lines.Count - 1]);
        Assert.Equal("1/3", hats.m_Text_ItemNumber.text);
        Assert.Equal("None", hats.m_Text_ItemName.text);

        // The arrows page through the looks; one not held shows locked.
        cClickInfo click = new cClickInfo(player.mControlledByPlayer);
        w.button_HandleClick(hats.m_Button_Left, click);
        Assert.Equal("3/3", hats.m_Text_ItemNumber.text);
        Assert.Equal("<Locked>", hats.m_Text_ItemName.text);
        w.button_HandleClick(hats.m_Button_Left, click);
        Assert.Equal(DBItem.get(DBItemTQ.item.flewfie_Hat_01).getName_NoQuotes_NoColor(), hats.m_Text_ItemName.text);

        // Submit equips the look shown and closes the window.
        w.button_HandleClick(w.mButton_Submit, click);
        Assert.False(w.mIsActive);
        Assert.Same(hat, player.mPlayerData.mEquipSlot[(int)DBEquipSlotTQ.enumEquipSlot.hat].mItem);
        Assert.False(cGameTimer.mPauseConditions[cGameTimer.PAUSECONDITION_REWARDS_WINDOW]);
        Assert.Empty(EngineHost.Exceptions);
    }

    static GameObject Part(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.AddComponent<UnityEngine.UI.Image>();
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    [Fact]
    public void ItemsReceived_MoreThanTheSlots_AreShownPageByPage()
    {
        GameStart.ToMainMenu();
        cWindow_Message shared = cWindow_Message.mSpecificClassInstance;
        shared.setActive(false);   // the gate's message, released with the queue
        // A message window with two item slots, which takes over as the instance when it wakes.
        GameObject go = new GameObject("Window_Message");
        go.AddComponent<RectTransform>();
        Part(go, "buttonClose"); Part(go, "buttonSubmit");
        GameObject slots = Part(go, "buttonItemContainer");
        Part(slots, "slot0"); Part(slots, "slot1");
        cWindow_Message w = go.AddComponent<cWindow_Message>();

        // Five items received at once: three pages, the last shown first.
        cItem item = new cItem();
        item.set(DBItem.get(DBItemTQ.item.flewfie_Hat_01), 1);
        w.itemNotification_Begin();
        for (int q = 1; q <= 5; q++) w.itemNotification_Add(item, q);
        w.itemNotification_End(cPlayer.getMainPlayer());
        var shown = new List<long>();
        for (int page = 0; page < 5 && w.mIsActive; page++)
        {
            foreach (cGUIButton_InvSlot s in w.mButton_InvSlot) if (s.isActive()) shown.Add(s.mLinkedItem.mQuantity);
            w.button_OKClicked();
        }
        Assert.Equal(new long[] { 5, 3, 4, 1, 2 }, shown);
        Assert.False(w.mIsActive);
        cWindow_Message.mSpecificClassInstance = shared;
        UnityEngine.Object.Destroy(go);
        Assert.Empty(EngineHost.Exceptions);
    }
}
