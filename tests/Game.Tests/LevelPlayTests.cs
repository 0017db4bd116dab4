using UnityEngine;
using Xunit;
using W = cWindow_MainMenu_GameSaveSlots;

// Play in the level scene that the game's own level change loads, with the world ticking: a status
// that plays its effect each tick, death and the respawn.
[Collection("engine")]
public class LevelPlayTests
{
    [Fact]
    public void ExpBonus_RaisesExpGain_PlaysItsEffectEachTick_ThenTimesOut()
    {
        GameStart.ToMainMenu();
        cEntity e = GameStart.EnterGame();
        cPlayerData p = e.mPlayerData;

        // At a tenth of full strength: +1% EXP for 138 one-second ticks (120 fixed, the rest scale).
        cActionManager.processAction(cAction.crStatusGive(DBStatusTQ.rExperience_Bonus, 0.1f), e);
        GameStart.Frames(60);   // its effect rides on the player
        Assert.Same(e.transform, e.mExtension_Status.getStatus(DBStatusTQ.rExperience_Bonus).mStatusGameObject.transform.parent);
        cActionManager.processAction(cAction.crPlayerExp(100), e);
        Assert.Equal(101f - 5f, p.mEXP, 3);   // level 0 needs 5

        GameStart.Frames(135 * 60);
        Assert.True(e.mExtension_Status.mHasStatus[DBStatusTQ.rExperience_Bonus.mIndexInDatabase]);
        GameStart.Frames(3 * 60);
        Assert.False(e.mExtension_Status.mHasStatus[DBStatusTQ.rExperience_Bonus.mIndexInDatabase]);
        Assert.Equal(1f, p.mBuff_EXPGainMult, 3);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Death_FadesToBlack_ThenTheRespawnBringsThePlayerBackAtFullHpAtTheSpawnLevel()
    {
        // A saved game loaded from its slot, played away from the spawn level.
        GameStart.ToMainMenu();
        GameStart.PastGate();
        GameStart.NewGame("Player");
        W.mSpecificClassInstance.button_HandleCancelOrBackRequest(new cClickInfo(cPlayer.getMainPlayer()));
        GameStart.Frames(2);
        GameStart.Click(W.mSpecificClassInstance.mButton_GaveSaveSlot[0]);
        GameStart.Frames(4);
        cEntity e = GameStart.Enter();
        cLevelManager.levelChange_Request(DBLevelTQ.levelSceneEnum.Cutemellow_Lv01_MellowGardens, 0, 1f, false);
        GameStart.Frames(60);

        cActionManager.processAction(cAction.crModHP(-10000), e);
        Assert.True(e.mIsDead);
        GameStart.Frames(180);   // the fade to black, action 550, the spawn level's scene, the fade back

        Assert.False(e.mIsDead);
        Assert.Equal(e.mStatTHP, e.mStatHP_);
        Assert.Equal(DBLevelTQ.levelSceneEnum.Cutemellow_WorldMap, cLevelManager.mCurrentLevelData.mSceneEnum);
        Assert.Equal((cFadeManager.STATE_NOTFADING_BUTPOTENTIALLYACTIVEFORGUI, 0f), (cFadeManager.mCurrentState, cFadeManager.mPercChanger.mCurrent));
        Assert.Empty(EngineHost.Exceptions);
    }
}
