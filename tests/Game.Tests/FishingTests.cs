using System;
using UnityEngine;
using Xunit;

// Fishing, started as the fishing rod's hit starts it and run frame by frame as the game state
// runs it. This program has no bait slot (the cast ends there) and no water tiles, so the catch
// tests hook a fish through the manager's own fish generation and catching state.
[Collection("engine")]
public class FishingTests
{
    static cEntity e;
    static cFishingGameData f;
    static cItemData fish;

    // In the game (the game state entered), then the rod's hit.
    static void Cast()
    {
        GameStart.ToMainMenu();
        e = GameStart.EnterGame();
        cCore.appState_SetCurrent(null);
        cCore.setIsInGame();
        Assert.True(cGameChangerTQ.combat_CheckOverrideActionsFromAboutToHit_ReturnTrueToCancelHit(e, Vector3.right,
            DBProjectileTQ.mCombatData_Player_Fishing));
        f = e.mPlayerData.mFishingGameData;
    }

    // A fish on the line: a fishing area round where the player stands (unless one is there from
    // an earlier test) holding one kind of fish (an item given fishing data), the fish drawn from
    // it and the catching state.
    static void Hook()
    {
        Cast();
        fish = DBItem.get((int)DBItemTQ.item.flewfie_Hat_15);
        if (fish.mFishingData == null) fish.createFishingData().setFishingData(60f, 0.5f, 99, null);
        cMapPosition m = e.mMapPosition;
        if (DBFishingArea.getFromPosition(m, m) == null) DBFishingAreaTQ.crF(0, m.mMapIndex, (int)m.mX - 50, (int)m.mY - 50, 100, 100, null, new[] { fish });
        cFishingGameManager.fishGeneration_GenerateFishItemDataAndScale(f, null, 0.5f);
        cFishingGameManager.state_Set(f, cFishingGameManager.STATE_CATCHING);
    }

    // Frames with the fishing game's update, which the game state runs for each active player entity
    // (outside a level the entity is not set active, so its game's update is run directly).
    static void Run(int frames)
    {
        for (int i = 0; i < frames && f.isActive(); i++) { GameStart.Frames(1); cFishingGameManager.state_Update(f, Time.deltaTime); }
    }

    [Fact]
    public void Cast_ReleasedWithNoBait_EndsWithTheNoBaitMessage()
    {
        Cast();
        cPlayerWindowCollection w = e.mControlledByPlayer.mPlayerWindow;
        Assert.Equal(cFishingGameManager.STATE_CASTING_ABOUTTOCAST, f.mCurrentState);
        Assert.True(w.mWindow_Fishing_Casting.mIsActive && f.getLureGameObject().mIsActive);

        Run(5);   // the combat button is not held: the cast goes, and finds no bait

        Assert.Empty(EngineHost.Exceptions);
        Assert.False(f.isActive() || w.mWindow_Fishing_Casting.mIsActive || f.getLureGameObject().mIsActive);
        Assert.Equal(cLanguage.FISHING_FAILED_NO_BAIT, GameStart.Message().mDescription);
    }

    [Fact]
    public void Catching_TiredFishReeledIn_GoesToTheInventory()
    {
        Hook();
        long had = e.mInventory.getQuantity(fish);
        int caught = fish.mFishingData.mNumberCaught;
        Assert.True(e.mControlledByPlayer.mPlayerWindow.mWindow_Fishing_Catching.mIsActive);

        // The reel is held while the fish rests or comes in, and let go when it pulls away.
        for (int i = 0; i < 6000 && f.isActive(); i++)
        {
            int s = f.mMinigame_Catching_FishState;
            EngineHost.SetKey(KeyCode.Mouse0, s == cFishingGameManager.FISHSTATE_RESTING || s == cFishingGameManager.FISHSTATE_BEING_REELED_IN);
            Run(1);
        }
        EngineHost.SetKey(KeyCode.Mouse0, false);

        Assert.Empty(EngineHost.Exceptions);
        Assert.False(f.isActive());
        Assert.Equal(had + 1, e.mInventory.getQuantity(fish));
        Assert.Equal(caught + 1, fish.mFishingData.mNumberCaught);
        Assert.Equal(cLanguage.FISHING_COMPLETE_TITLE, GameStart.Message().mTitle);
        Assert.False(e.mControlledByPlayer.mPlayerWindow.mWindow_Fishing_Catching.mIsActive);
    }

    [Fact]
    public void Reeling_AFishSwimmingAway_LocksTheLine_UntilItSnaps()
    {
        Hook();
        long had = e.mInventory.getQuantity(fish);
        EngineHost.SetKey(KeyCode.Mouse0, true);
        Run(30);
        Assert.Equal(cFishingGameManager.FISHSTATE_DEADLOCK, f.mMinigame_Catching_FishState);
        Assert.True(f.mMinigame_Catching_LineHP < 1f);
        Run(3000);
        EngineHost.SetKey(KeyCode.Mouse0, false);

        Assert.Empty(EngineHost.Exceptions);
        Assert.False(f.isActive());
        Assert.Equal(cLanguage.FISHING_FAILED_LINEBROKE, GameStart.Message().mDescription);
        Assert.Equal(had, e.mInventory.getQuantity(fish));
    }

    [Fact]
    public void GivingUp_AsksFirstWhileCatching_AndEndsAtOnceBefore()
    {
        Hook();
        cWindow_Fishing_Catching w = e.mControlledByPlayer.mPlayerWindow.mWindow_Fishing_Catching;
        w.button_HandleClick(w.mButton_GiveUp, new cClickInfo(e.mControlledByPlayer));
        Assert.True(f.isActive());   // only asked
        Assert.Equal(cActionManager.GAME_FISHING_GIVEUPCATCHING_FULFIL, GameStart.Message().mActionOnYesPressed.mActionIndex);
        cWindow_Message.mSpecificClassInstance.button_OKClicked();
        Assert.False(f.isActive() || w.mIsActive);

        // Before a fish is on, cancel ends the game with no question.
        cFishingGameManager.request_StartCasting(e);
        EngineHost.PressKey(KeyCode.Escape);
        Run(2);
        Assert.Empty(EngineHost.Exceptions);
        Assert.False(f.isActive() || e.mControlledByPlayer.mPlayerWindow.mWindow_Fishing_Casting.mIsActive);
    }
}
