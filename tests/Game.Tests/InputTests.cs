using System.Reflection;
using UnityEngine;
using Xunit;
using Item = DBItemTQ.item;
using Level = DBLevelTQ.levelSceneEnum;
using W = cWindow_MainMenu_GameSaveSlots;

// Keys and gamepads, fed through the host: the game detects pads and binds them to players, held
// keys move the player, whose interaction trigger meets the level's map objects in the physics
// step, and a pad is remapped by pressing its buttons.
[Collection("engine")]
public class InputTests
{
    static W Menu { get { return W.mSpecificClassInstance; } }

    [Fact]
    public void PadPressingStart_AtPressStart_IsBoundToPlayer1_AndTheGameGoesOn()
    {
        GameStart.ToMainMenu();
        int slot = EngineHost.ConnectPad("Controller (Xbox One For Windows)");
        try
        {
            GameStart.Frames(2);
            cJoypadDevice pad = cJoypadDeviceAssigner.get(slot);
            Assert.True(pad.mIsActive_HasBeenDetected && pad.mAssignedPlayer == null);

            EngineHost.PressKey(KeyCode.Joystick1Button7);   // the pad's Start
            GameStart.Frames(10);

            cPlayer main = cPlayer.getMainPlayer();
            Assert.Same(main, pad.mAssignedPlayer);
            Assert.Same(pad, main.mInputManager_Mem.mJoypadWrapper.mJoypadDevice);
            Assert.StartsWith("Could not initialise Steam!", GameStart.Message().mDescription);   // press-start went on to the gate
            Assert.Empty(EngineHost.Exceptions);
        }
        finally { EngineHost.DisconnectPad(slot); GameStart.Frames(1); }
    }

    // The start level entered and settled (map objects answer a touch from 250 ms after loading); a
    // mouse click makes keyboard and mouse the player's input method, as a PC player's first click
    // does (the menu clicks of GameStart do not pass through Input).
    internal static cEntity EnterWithKeyboard()
    {
        cEntity player = GameStart.EnterGame();
        EngineHost.PressKey(KeyCode.Mouse0);
        GameStart.Frames(30);
        return player;
    }

    // Holds the key until the player is past x (D) or short of it (A), then lets go and waits.
    internal static void Walk(cEntity player, KeyCode key, float x)
    {
        EngineHost.SetKey(key, true);
        for (int i = 0; i < 300 && (key == KeyCode.D ? player.transform.position.x < x : player.transform.position.x > x); i++) GameStart.Frames(1);
        EngineHost.SetKey(key, false);
        GameStart.Frames(30);
    }

    // A map object's object as a level holds it, on the player's row at x: on the interactive layer
    // with its trigger collider. It wakes when the caller, having added and set its parts, activates it.
    internal static GameObject Place(float x)
    {
        GameObject go = new GameObject("MapObject");
        go.SetActive(false);
        go.layer = LayerMask.NameToLayer("Interactive");
        go.transform.position = new Vector3(x, 0f, 0f);
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        return go;
    }

    [Fact]
    public void HoldingD_MovesThePlayerRight_AndTheCameraFollows()
    {
        GameStart.ToMainMenu();
        cEntity player = EnterWithKeyboard();
        Vector3 start = player.transform.position;

        Walk(player, KeyCode.D, start.x + 3f);
        Assert.True(player.transform.position.x > start.x + 3f);
        Assert.Equal(start.y, player.transform.position.y);
        GameStart.Frames(30);
        Assert.Equal(player.transform.position.x, cCamera.mCameraComponent.transform.position.x, 1);
        Assert.Empty(EngineHost.Exceptions);
    }

    // A portal that travels on touch, shut by a global-switch lock: walked into, it stays and
    // offers itself; the interact key says why it is shut. Unlocked, walking in again travels.
    [Fact]
    public void WalkingIntoAPortal_ChangesTheLevel_ALockedOneSaysSoAndStays()
    {
        GameStart.ToMainMenu();
        cEntity player = EnterWithKeyboard();
        DBSwitchTQ.GlobalSwitch gate = DBSwitchTQ.GlobalSwitch.Bundrop_1_5;
        GameObject go = Place(3f);
        cLockType_GlobalSwitch shut = go.AddComponent<cLockType_GlobalSwitch>();
        shut.mGlobalSwitch = gate;
        shut.mDescription = "The gate is shut";
        cMapObjectType_Portal portal = go.AddComponent<cMapObjectType_Portal>();
        portal.mDestination = Level.Cutemellow_Lv01_MellowGardens;
        portal.mProcessOnCollision = true;
        go.SetActive(true);

        Walk(player, KeyCode.D, 2f);
        Assert.True(player.mPlayerData.mInteractionManager.isHighlighting(portal));
        EngineHost.PressKey(KeyCode.E);
        GameStart.Frames(60);
        Assert.Equal("The gate is shut", GameStart.Message().mDescription);
        Assert.Equal(Level.Cutemellow_WorldMap, cLevelManager.mCurrentLevelData.mSceneEnum);

        EngineHost.PressKey(KeyCode.Return);   // OK
        cGameChanger.switch_Process_SetState_((int)gate, true, player);
        Walk(player, KeyCode.A, 0f);
        Walk(player, KeyCode.D, 2f);
        GameStart.Frames(120);
        Assert.Equal(Level.Cutemellow_Lv01_MellowGardens, cLevelManager.mCurrentLevelData.mSceneEnum);
        Assert.True(cAppState_Game.mSpecificClassInstance.m_IsReady);
        Assert.Empty(EngineHost.Exceptions);
    }

    // A coin (taken on touch) and a chest (opened with the interact key), each with its saved
    // switch: the walk over the coin to the chest is made twice; each gives its item once, and
    // the coin first touched plays its collect animation.
    [Fact]
    public void TouchingACoinOrAChest_GivesItsItemOnce()
    {
        GameStart.ToMainMenu();
        cEntity player = EnterWithKeyboard();
        cItemData coinItem = DBItem.get(Item.ufo_Body_04), chestItem = DBItem.get(Item.ufo_Glass_01);
        long coins = player.mInventory.getQuantity(coinItem), chests = player.mInventory.getQuantity(chestItem);
        GameObject go = Place(2f);
        go.AddComponent<cSavedSwitch>();
        go.AddComponent<Spine.Unity.SkeletonAnimation>();   // the coin's animation
        cMapObjectType_CollectableItem coin = go.AddComponent<cMapObjectType_CollectableItem>();
        coin.mItem = Item.ufo_Body_04;
        go.SetActive(true);
        go = Place(6f);
        go.AddComponent<cSavedSwitch>();
        GameObject shown = new GameObject("itemObtain");   // the item shown rising from the chest
        shown.transform.SetParent(go.transform, false);
        c2DSideScroller_ItemObtain obtain = shown.AddComponent<c2DSideScroller_ItemObtain>();
        obtain.mSpriteRenderer = shown.AddComponent<SpriteRenderer>();
        obtain.mAnimator = shown.AddComponent<Animator>();
        cMapObjectType_TreasureChest chest = go.AddComponent<cMapObjectType_TreasureChest>();
        chest.mItemGraphic = obtain;
        chest.mItem.mItem = Item.ufo_Glass_01;
        chest.mItem.mQuantity = 1;
        go.SetActive(true);

        for (int pass = 0; pass < 2; pass++)
        {
            Walk(player, KeyCode.D, 5f);
            EngineHost.PressKey(KeyCode.E);
            GameStart.Frames(5);
            Assert.Equal((coins + 1, chests + 1), (player.mInventory.getQuantity(coinItem), player.mInventory.getQuantity(chestItem)));
            if (pass == 0) Assert.Equal("collect", coin.mSpineHelper.mLastPlayedAnimationArray[0]);   // not the already-got one
            Walk(player, KeyCode.A, 0f);
        }
        Assert.Empty(EngineHost.Exceptions);
    }

    // A chest with no item shown rising from it (a chest's item graphic is optional): opened with
    // the interact key, it gives its item all the same.
    [Fact]
    public void AChestWithNoItemGraphic_GivesItsItem()
    {
        GameStart.ToMainMenu();
        cEntity player = EnterWithKeyboard();
        cItemData chestItem = DBItem.get(Item.ufo_Glass_01);
        long chests = player.mInventory.getQuantity(chestItem);
        GameObject go = Place(3f);
        go.AddComponent<cSavedSwitch>();
        cMapObjectType_TreasureChest chest = go.AddComponent<cMapObjectType_TreasureChest>();
        chest.mItem.mItem = Item.ufo_Glass_01;
        chest.mItem.mQuantity = 1;
        go.SetActive(true);

        Walk(player, KeyCode.D, 2f);
        EngineHost.PressKey(KeyCode.E);
        GameStart.Frames(5);
        Assert.Equal(chests + 1, player.mInventory.getQuantity(chestItem));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void GamepadRemap_ByPressingPadButtons_IsSaved_AndReadAtTheNextPressStart()
    {
        GameStart.ToMainMenu();
        int slot = EngineHost.ConnectPad("Controller (Xbox One For Windows)");
        try
        {
            GameStart.PastGate();
            GameStart.Click(Menu.mButton_Options);
            cWindow_Options options = cWindow_Options.mSpecificClassInstance;
            options.button_HandleClick(SaveTests.ButtonOn(options, options.mT_Button_Input_ControllerRemap), SaveTests.Mouse);
            cWindow_GamepadRemap pad = cWindow_GamepadRemap.mSpecificClassInstance;
            Assert.True(pad.mIsActive && !options.mIsActive);
            GameStart.Frames(40);
            pad.button_HandleClick(SaveTests.ButtonOn(pad, pad.mT_Button_DoManualRemap), SaveTests.Mouse);

            // Each control in turn: a button takes the pad button pressed (0, 1, 2, ...), the left
            // stick's two take the stick pushed right, then up, and the right stick's are skipped.
            // The last one applies and saves.
            cWindow_GamepadRemap_PlayerCollection p1 = cWindow_GamepadRemap.mData_P1;
            cWindow_GamepadRemap_Sub[] data = p1.mGamepadButtonData;
            for (int i = 0; i < data.Length; i++)
            {
                bool h = data[i] == p1.mHighlight_StickL_H_GRS, v = data[i] == p1.mHighlight_StickL_V_GRS;
                if (!data[i].mOnlyAllowAxis) EngineHost.PressKey(KeyCode.Joystick1Button0 + i);
                else if (h || v) EngineHost.SetPadStick(slot, h ? 1f : 0f, v ? 1f : 0f);
                else pad.button_HandleClick(SaveTests.ButtonOn(pad, pad.mT_Button_Skip), SaveTests.Mouse);
                GameStart.Frames(2);
                EngineHost.SetPadStick(slot, 0f, 0f);
                GameStart.Frames(20);
            }
            Assert.False(pad.mIsActive);

            // The next run: nothing mapped, no load tried yet (the statics of a new process); back
            // at press-start, the file is read.
            foreach (cWindow_GamepadRemap_Sub b in data) b.setAsAxis("", false);
            cWindow_GamepadRemap.mHasLoadedAUserSetting = false;
            typeof(cWindow_GamepadRemap).GetField("mHasAttemptedToLoadedAUserSetting", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Menu.button_HandleCancelOrBackRequest(new cClickInfo(cPlayer.getMainPlayer()));
            GameStart.Frames(2);
            Assert.Equal(W.STATE_PRESS_START, Menu.mCurrentState);
            Assert.True(cWindow_GamepadRemap.mHasLoadedAUserSetting);
            Assert.Equal((true, 4), (p1.mHighlight_Start_GRS.mResolvedIsKeyButton, p1.mHighlight_Start_GRS.mResolvedButtonIndex));
            Assert.Equal(("JoypadCore_1_Axis_1", true), (p1.mHighlight_StickL_H_GRS.mResolvedAxisName, p1.mHighlight_StickL_H_GRS.mResolvedAxis_IsPositive));
            Assert.Equal(("JoypadCore_1_Axis_2", false), (p1.mHighlight_StickL_V_GRS.mResolvedAxisName, p1.mHighlight_StickL_V_GRS.mResolvedAxis_IsPositive));
            Assert.True(p1.mHighlight_StickR_V_GRS.mResolvedIsEmpty);
            Assert.Empty(EngineHost.Exceptions);
        }
        finally
        {
            // The other tests' pads keep their presets, as in a new process: a new device in the slot.
            cWindow_GamepadRemap.mHasLoadedAUserSetting = false;
            EngineHost.DisconnectPad(slot);
            GameStart.Frames(1);
            cJoypadDeviceAssigner.mJoypadDeviceArray[slot] = new cJoypadDevice(slot);
        }
    }
}
