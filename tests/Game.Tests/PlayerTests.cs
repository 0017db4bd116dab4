using UnityEngine;
using Xunit;

// The player's entity, its combat stats and its progression, through the actions and changers
// that the game's items, dialogues and windows call.
[Collection("engine")]
public class PlayerTests
{
    // Player 1's entity in a new game, in the start level.
    static cEntity Enter()
    {
        GameStart.ToMainMenu();
        return GameStart.EnterGame();
    }

    static bool Act(cAction a, cEntity e) { return cActionManager.processAction(a, e); }

    [Fact]
    public void HpMpSpActions_DamageAndHeal()
    {
        cEntity e = Enter();
        cPlayerData p = e.mPlayerData;
        float thp = e.mStatTHP;

        Assert.True(Act(cAction.crModHP(-50), e));
        Assert.Equal(thp - 50, e.mStatHP_, 3);
        Assert.True(Act(cAction.crModHP_Percent(0.1f), e));
        Assert.Equal(thp - 50 + thp * 0.1f, e.mStatHP_, 3);
        Act(cAction.crModMP(-20), e);
        Act(cAction.crModSP_Percent(-0.25f), e);
        Assert.Equal((p.mStatTMP - 20, p.mStatTSP * 0.75f), (p.mStatMP, p.mStatSP));
    }

    [Fact]
    public void StatChanges_StayWithinZeroAndMax_FullHealsUnused_NearDeathHitsSoftened_ImmortalCheat()
    {
        cEntity e = Enter();
        cPlayerData p = e.mPlayerData;

        Assert.False(Act(cAction.crModHP(10), e));   // already full: a heal item is not used up
        Act(cAction.crModHP(-20), e);
        Act(cAction.crModHP(500), e);
        Assert.Equal(e.mStatTHP, e.mStatHP_);
        Act(cAction.crModMP(-1000), e);
        Act(cAction.crModSP(-1000), e);
        Assert.Equal((0f, 0f), (p.mStatMP, p.mStatSP));
        Act(cAction.crModMP(1000), e);
        Act(cAction.crModSP(1000), e);
        Assert.Equal((p.mStatTMP, p.mStatTSP), (p.mStatMP, p.mStatSP));

        // Below 11% of max HP only half of a hit lands on a player.
        Act(cAction.crModHP(-(e.mStatTHP - 20)), e);
        Act(cAction.crModHP(-10), e);
        Assert.Equal(15f, e.mStatHP_, 3);

        cGameSettings.CHEAT_IMMORTAL = true;
        try { Act(cAction.crModHP(-1000), e); }
        finally { cGameSettings.CHEAT_IMMORTAL = false; }
        Assert.Equal((15f, false), (e.mStatHP_, e.mIsDead));
    }

    [Fact]
    public void LethalHit_KillsThePlayer_AndWithAllPlayersDeadFadesToTheRespawn()
    {
        cEntity e = Enter();
        cPlayerData p = e.mPlayerData;
        Act(cAction.crStatusGive(DBStatusTQ.rMovementSpeed_Slowed), e);

        Assert.True(Act(cAction.crModHP(-10000), e));   // a new game's party: player 1 (no companion unlocked yet)

        Assert.True(e.mIsDead);
        Assert.Equal((0f, 0f, 0f), (e.mStatHP_, p.mStatMP, p.mStatSP));
        Assert.False(e.mExtension_Status.mHasStatus[DBStatusTQ.rMovementSpeed_Slowed.mIndexInDatabase]);
        Act(cAction.crModHP(50), e);
        Assert.Equal(0f, e.mStatHP_);   // the dead are not healed
        Assert.Equal(cActionManager.GAME_PLAYER_RESPAWNALLPLAYERS_FROMDEATHSCREENFADE, cFadeManager.mAction_OnFadedToBlackComplete.mActionIndex);
    }

    // The companion, unlocked by the game's action and called to player 1's side: the character
    // toggle switches player 1's control to it and back.
    [Fact]
    public void CharacterToggle_SwitchesToTheUnlockedCompanion_AndBack()
    {
        cEntity e = Enter();
        cPlayer p = e.mControlledByPlayer;
        cEntity companion = cGameSaveManager.playerEntity_GetFirstCompanionEntity();
        Assert.True(Act(new cAction(cActionManager.GAME_COMPANION_UNLOCK), e));
        Assert.Equal(cPlayerData.STATE_ACTIVE_IN_PARTY, companion.mPlayerData.mPlayerState);
        cGameChanger.companion_SetInstructionForOther_Follow(p);
        Assert.True(companion.mIsActive);

        Act(new cAction(cActionManager.ACTION_SYSTEMBUTTON_CHARACTERTOGGLE), e);
        Assert.Equal((companion, (cPlayer)null), (p.mCurrentlyControllingEntity, e.mControlledByPlayer));
        Act(new cAction(cActionManager.ACTION_SYSTEMBUTTON_CHARACTERTOGGLE), companion);
        Assert.Equal((e, (cPlayer)null), (p.mCurrentlyControllingEntity, companion.mControlledByPlayer));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Revive_BringsTheDeadPlayerBack_WithTheGivenShareOfHp()
    {
        cEntity e = Enter();
        Act(cAction.crModHP(-10000), e);

        Act(cAction.crRevive(0f), e);   // no strength: nothing happens
        Assert.True(e.mIsDead);
        Act(cAction.crRevive(0.5f), e);

        Assert.False(e.mIsDead);
        Assert.Equal(e.mStatTHP * 0.5f, e.mStatHP_, 3);
        Assert.Equal(e.mPlayerData.mStatTMP, e.mPlayerData.mStatMP);
        Assert.True(e.isImmortal());   // briefly safe from hits after coming back
    }

    [Fact]
    public void StatusEffects_ChangeStats_Tick_WearOff_AndAreRemoved()
    {
        cEntity e = Enter();
        cStatusData slowed = DBStatusTQ.rMovementSpeed_Slowed, poison = DBStatusTQ.rDeplete_HP_Poison_ToPlayer;

        float speed = e.mBuff_MovementSpeed;

        Act(cAction.crStatusGive(slowed), e);
        Assert.Equal(speed - 0.45f, e.mBuff_MovementSpeed, 3);
        Act(cAction.crStatusRemove(slowed), e);
        Assert.Equal(speed, e.mBuff_MovementSpeed);

        // The entity's physics step runs its statuses: poison takes 2% of max HP at once and again
        // every 2 seconds; the slow lasts one 0.3 s tick.
        Act(cAction.crStatusGive(poison), e);
        Act(cAction.crStatusGive(slowed), e);
        GameStart.Frames(150);
        Assert.Equal(e.mStatTHP * 0.96f, e.mStatHP_, 2);
        Assert.Equal(speed, e.mBuff_MovementSpeed);   // the one-tick slow has worn off
        Assert.True(e.mExtension_Status.mHasStatus[poison.mIndexInDatabase]);
        Act(cAction.crStatusRemove(poison), e);   // the entity outlives the test
    }

    // An elemental hit on a player is lessened by the player's defence in that element (the
    // level-up status adds physical defence).
    [Fact]
    public void ElementalHit_IsLessenedByThePlayersDefenceInThatElement()
    {
        cEntity e = Enter();
        cStatusData levelUp = DBStatusTQ.rLevelUp;
        Act(cAction.crStatusGive(levelUp), e);
        float defence = e.mPlayerData.mElementStats_Defence.mStat[DBElementTQ.rPhysical.mIndexInDatabase];
        Assert.True(defence > 0f);
        float hp = e.mStatHP_;

        Act(cAction.cr_Elemental_Hit(DBElementTQ.rPhysical, 10f), e);
        Assert.Equal(hp - (10f - defence), e.mStatHP_, 3);
        Act(cAction.crStatusRemove(levelUp), e);   // the entity outlives the test
    }

    [Fact]
    public void StatusGive_RefusedForTheDead_WeakerOneKeepsTheStronger_StrengthCapped()
    {
        cEntity e = Enter();
        cStatusData slowed = DBStatusTQ.rMovementSpeed_Slowed;

        Act(cAction.crStatusGive(slowed, 20f), e);
        cStatus s = e.mExtension_Status.getStatus(slowed);
        Assert.Equal(slowed.mStrengthMult_Max, s.mStrengthMult);
        Act(cAction.crStatusGive(slowed, 1f), e);
        Assert.Equal(slowed.mStrengthMult_Max, s.mStrengthMult);

        Act(cAction.crModHP(-10000), e);
        Act(cAction.crStatusGive(slowed), e);
        Assert.Null(e.mExtension_Status.getStatus(slowed));
    }

    [Fact]
    public void Experience_LevelsUp_RefillsHp_AndGivesAttributePoints()
    {
        cEntity e = Enter();
        cPlayerData p = e.mPlayerData;
        float thp = e.mStatTHP;
        int points = p.mAttribute_PointsToSpend;
        Act(cAction.crModHP(-50), e);

        Act(cAction.crPlayerExp(100), e);

        Assert.Equal((1, 95f), (p.mLevel, p.mEXP));   // level 0 needs 5; the rest carries over
        Assert.True(e.mStatTHP > thp);
        Assert.Equal(e.mStatTHP, e.mStatHP_);
        Assert.Equal(points + 5, p.mAttribute_PointsToSpend);
    }

    [Fact]
    public void Experience_AndSkillExperience_StopAtTheirLevelCaps()
    {
        cEntity e = Enter();
        cPlayerData p = e.mPlayerData;
        cSkill skill = p.mSkill[DBSkillTQ.rMagicRestoration.mIndexInDatabase];

        Act(cAction.crPlayerExp(1e9f), e);
        Act(cAction.crSkillExp(DBSkillTQ.rMagicRestoration, 1e9f), e);

        Assert.Equal((50, 0f), (p.mLevel, p.mEXP));
        Assert.Equal((100, 0f), (skill.mLevel, skill.mEXP));
    }

    [Fact]
    public void SkillExperience_RaisesTheSkill()
    {
        cEntity e = Enter();
        cSkill skill = e.mPlayerData.mSkill[DBSkillTQ.rMagicRestoration.mIndexInDatabase];

        Act(cAction.crSkillExp(DBSkillTQ.rMagicRestoration, 60), e);

        Assert.Equal(2, skill.mLevel);   // 0.4 to level 1, 20.4 more to level 2
        Assert.Equal(60 - 0.4f - 20.4f, skill.mEXP, 3);
    }

    // Skill experience shown as it is gained names the skill raised: a crafting skill, and a misc
    // skill made after the crafting ones.
    [Fact]
    public void SkillExperience_ItsMessage_NamesTheSkill()
    {
        cEntity e = Enter();

        Act(cAction.crSkillExp(DBSkillTQ.rCraft_Cooking, 10, true), e);
        Assert.Contains(">Cooking<", GameStart.Message().mDescription);
        cWindow_Message.mSpecificClassInstance.button_OKClicked();
        Act(cAction.crSkillExp(DBSkillTQ.rBartering, 10, true), e);
        Assert.Contains(">Bartering<", GameStart.Message().mDescription);
        cWindow_Message.mSpecificClassInstance.button_OKClicked();
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AttributesWindow_SpendsPoints_WithinTheBudget()
    {
        cEntity e = Enter();
        cPlayerData p = e.mPlayerData;
        cPlayer player = cPlayer.getMainPlayer();
        Act(cAction.crPlayerExp(10), e);   // level 1: 5 points to spend
        int stamina = p.mAttribute_ManuallyAdded[2];
        float tsp = p.mStatTSP;

        cGameChanger.attributes_ModifyCurrentlyEditing(player, 2, 3);
        cGameChanger.attributes_ModifyCurrentlyEditing(player, 2, -4);   // more than is pending: refused
        cGameChanger.attributes_ModifyCurrentlyEditing(player, 0, 3);    // more than the 2 left: refused
        Assert.Equal(2, p.mAttribute_PointsToSpend);
        cGameChanger.attributes_ConfirmCurrentlyEditingSpend(player);

        Assert.Equal(stamina + 3, p.mAttribute_ManuallyAdded[2]);
        Assert.Equal(0, p.mAttribute_CurrentlyEditing_PendingConfirm[2]);
        Assert.Equal(tsp + 18, p.mStatTSP);   // each point adds 6 max SP
    }

    [Fact]
    public void AbilityCoins_AreGiven()
    {
        cEntity e = Enter();
        int coins = e.mPlayerData.mAbilityCoins_;

        // The coins go to the action's source entity, which the giver passes as the console command does.
        cActionManager.processAction(cAction.crAbilityCoin_GiveSpecificEntity(3), e, null, null, 1f, e);

        Assert.Equal(coins + 3, e.mPlayerData.mAbilityCoins_);
    }
}
