using UnityEngine;
using Xunit;
using Item = DBItemTQ.item;

// The level's HUD and two-player windows, in the start level entered the game's way: the hotbar's
// keys, a second player dropping in on a pad through the joypad-assign window and out again, and the
// quick-message window's notices.
[Collection("engine")]
public class HudTests
{
    [Fact]
    public void HotbarKey_UsesTheHealItemOnItsSlot_NotAgainInsideTheCooldown()
    {
        GameStart.ToMainMenu();
        cEntity e = GameStart.EnterGame();
        cItemData potion = DBItem.get(Item.ufo_Glass_12);
        potion.mOnUseAction = cAction.crModHP(40);   // the table's items carry no use action here: this one heals
        try
        {
            cItem item = e.mInventory.addItem(potion, 3);
            cWindow_Hotbar bar = e.mControlledByPlayer.mPlayerWindow.mWindow_Hotbar;
            cGameChanger.hotbar_RequestSet(bar, bar.mButton_Slot[1], item);   // dropped on the second slot
            cActionManager.processAction(cAction.crModHP(-100), e);
            float hp = e.mStatHP_;
            long held = e.mInventory.getQuantity(potion);

            EngineHost.PressKey(KeyCode.Alpha2);
            GameStart.Frames(2);
            Assert.Equal((hp + 40, held - 1), (e.mStatHP_, e.mInventory.getQuantity(potion)));
            EngineHost.PressKey(KeyCode.Alpha2);   // inside the cooldown
            GameStart.Frames(2);
            Assert.Equal((hp + 40, held - 1), (e.mStatHP_, e.mInventory.getQuantity(potion)));
            Assert.Empty(EngineHost.Exceptions);
        }
        finally { potion.mOnUseAction = null; }
    }

    [Fact]
    public void Player2_DropsInOnPad1_Player1KeepsPad0_Action42DropsOut()
    {
        GameStart.ToMainMenu();
        int pad0 = EngineHost.ConnectPad("Controller (Xbox One For Windows)"), pad1 = -1;
        try
        {
            GameStart.Frames(2);
            EngineHost.PressKey(KeyCode.Joystick1Button7);   // player 1 takes pad 0 at press-start
            GameStart.Frames(10);
            cWindow_Message.mSpecificClassInstance.setActive(false);   // the gate's message, which a Steam ID would not show
            GameStart.EnterGame();
            cPlayer p1 = cPlayer.getMainPlayer(), p2 = cPlayer.getPlayer2();
            cJoypadDevice jp0 = cJoypadDeviceAssigner.get(pad0);
            Assert.Same(p1, jp0.mAssignedPlayer);

            pad1 = EngineHost.ConnectPad("Controller (Xbox One For Windows)");
            GameStart.Frames(2);
            EngineHost.PressKey(KeyCode.Joystick2Button7);   // Start on the new pad: the assign window opens
            GameStart.Frames(2);
            cWindow_JoypadAssign assign = cWindow_JoypadAssign.mSpecificClassInstance;
            Assert.True(assign.mIsActive);
            EngineHost.SetPadStick(pad1, 1f, 0f);   // its icon pushed over to player 2's side
            GameStart.Frames(2);
            EngineHost.SetPadStick(pad1, 0f, 0f);
            GameStart.Frames(10);
            EngineHost.PressKey(KeyCode.Joystick2Button7);   // confirmed
            GameStart.Frames(5);

            cJoypadDevice jp1 = cJoypadDeviceAssigner.get(pad1);
            Assert.False(assign.mIsActive);
            Assert.True(cPlayer.m2PlayerModeActive && p2.mIsActive_ && p2.mCurrentlyControllingEntity != null);
            Assert.Equal((p1, p2), (jp0.mAssignedPlayer, jp1.mAssignedPlayer));
            Assert.Same(cWindow_PlayerStats.mSpecificClassInstance_Player2, p2.mPlayerWindow.mWindow_PlayerStats);
            Assert.Same(cWindow_PlayerStats.mSpecificClassInstance, p1.mPlayerWindow.mWindow_PlayerStats);

            cActionManager.processAction(new cAction(cActionManager.ACTION_GAMESTATE_GAME_PLAYER2_LEAVE));
            GameStart.Frames(2);
            Assert.False(cPlayer.m2PlayerModeActive || p2.mIsActive_);
            Assert.True(jp1.mAssignedPlayer == null && !jp1.mIsActive_IsBeingUsed);
            Assert.Same(p1, jp0.mAssignedPlayer);
            Assert.Empty(EngineHost.Exceptions);
        }
        finally
        {
            if (pad1 >= 0) EngineHost.DisconnectPad(pad1);
            EngineHost.DisconnectPad(pad0);
            GameStart.Frames(1);
        }
    }

    // A chest opened with the interact key, then experience enough for a level: each notice shows
    // in the level's quick-message window.
    [Fact]
    public void OpeningAChest_AndALevelUp_ShowTheirNoticesInTheQuickMessageWindow()
    {
        GameStart.ToMainMenu();
        cEntity player = InputTests.EnterWithKeyboard();
        GameObject go = InputTests.Place(2f);
        go.AddComponent<cMapObjectType_TreasureChest>().mItem.mItem = Item.ufo_Glass_01;
        go.SetActive(true);
        cWindow_QuickMessage w = cWindow_QuickMessage.mSpecificClassInstance;

        InputTests.Walk(player, KeyCode.D, 1f);
        EngineHost.PressKey(KeyCode.E);
        GameStart.Frames(5);
        cItemData item = DBItem.get(Item.ufo_Glass_01);   // its name is asset data, empty here
        Assert.Equal(("Acquired " + item.getItemTypeDescriptionForTreasureChest() + item.getName_WithQuantity_NoQuantityIf1(1), true), (w.mTextMain.text, w.mIsActive));

        cActionManager.processAction(cAction.crPlayerExp(100), player);
        Assert.Equal((cLanguage.LEVEL_UP(player.mPlayerData.mLevel), true), (w.mTextMain.text, w.mIsActive));
        Assert.Empty(EngineHost.Exceptions);
    }
}
