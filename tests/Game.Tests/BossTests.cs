using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Level = DBLevelTQ.levelSceneEnum;

// A side-view boss in its arena, placed as the arena's scene holds it, fought with the player's
// shot from the UFO that the arena seats the player in.
[Collection("engine")]
public class BossTests
{
    // The boss of world 1's third arena, at x on the player's row: a flying boss with its Spine
    // skeleton, its character, its opening and death dialogues, its HP, its end (the world's
    // main-boss switch), its states (a child each, in the order of its state enum: it waits for the
    // player unhurt, then takes hits in each fight state, each lasting two seconds) and its hitbox
    // (a collider that passes missile hits to it).
    static cBoss_SideScrolling Boss(float x)
    {
        GameObject go = new GameObject("Boss");
        go.SetActive(false);
        go.transform.position = new Vector3(x, 0f, 0f);
        cBoss_Brilalor__Generic_Flying boss = go.AddComponent<cBoss_Brilalor__Generic_Flying>();
        boss.m_Spine_Attribute = PuzzleTests.Part(go, "spine").AddComponent<Spine.Unity.SkeletonAnimation>();
        boss.m_CharacterEnum = DBCharacterTQ.characterEnum.BigBoss_1_3;
        boss.m_StartFight_Dialogue = go.AddComponent<cDia_Boss_1_3>();
        boss.m_Death_DialogueOnDeath = go.AddComponent<cDia_Boss_1_3_Death>();
        boss.m_HP_Max = 100f;
        cScriptableAction_SetGlobalSwitch end = go.AddComponent<cScriptableAction_SetGlobalSwitch>();
        end.m_Switch = DBSwitchTQ.GlobalSwitch.MainBossKilled_1;
        boss.m_Death_ActionOnDeath_Final = end;
        GameObject states = PuzzleTests.Part(go, "states");
        foreach (string name in Enum.GetNames(typeof(cBoss_Brilalor__Generic_Flying.StateEnum)))
        {
            cBoss_SideScrolling_State s = PuzzleTests.Part(states, name).AddComponent<cBoss_SideScrolling_State>();
            s.m_CanTakeDamage = name != nameof(cBoss_Brilalor__Generic_Flying.StateEnum.WaitingForPlayer);
            s.m_StateTimeout_Duration = 2f;
        }
        boss.m_StateContainer = states.transform;
        GameObject hitbox = PuzzleTests.Part(go, "hitbox");
        hitbox.AddComponent<CircleCollider2D>().radius = 1f;
        hitbox.AddComponent<cMapObjectType_Boss_SideScroller_HitBox>().m_Boss = boss;
        go.SetActive(true);
        return boss;
    }

    // The level's boss HP bar is closed until a fight starts. In range, the boss speaks its opening
    // lines and starts its fight, which opens the bar with its name and HP; the player's shots
    // lower its HP; at none it dies: the bar closes, it speaks its death lines, its end is set and,
    // its last animation over, it is gone. Its two death animations are art: the test gives their
    // lengths (a second each) as the art's skeleton data would.
    [Fact]
    public void ASideViewBoss_ItsFightOpensItsHPBar_ThePlayersShotsLowerItsHP_AndItDies()
    {
        GameStart.ToMainMenu();
        CombatTests.Seated(true, Level.BossArena_W1_3);
        cBoss_SideScrolling boss = Boss(4f);
        foreach (string anim in new[] { boss.m_Death_Anim_Request, boss.m_Death_Anim_Final })
            boss.m_SpineHelper.mSkeleton.Data.FindAnimation(anim).Duration = 1f;

        cWindow_BossHPBrilalor bar = cWindow_BossHPBrilalor.mSpecificClassInstance;
        Assert.False(bar.mIsActive);

        StoryWindowTests.ClickUntil(() => boss.m_FightStarted);
        Assert.True(bar.mIsActive);
        Assert.Same(boss, cWindow_BossHPBrilalor.mCurrentlySyncedBoss);
        Assert.Equal(boss.GetName(), bar.mTextName.text);

        CombatTests.Fire(boss.transform.position, 600, () => boss.m_HP_Current < boss.m_HP_Max);
        Assert.InRange(boss.m_HP_Current, 1f, boss.m_HP_Max - 1f);
        Assert.Equal(boss.GetCurrentHPPercent(), bar.mProgressBar.m_Image_Main.fillAmount, 2);

        CombatTests.Fire(boss.transform.position, 1200, boss.Death_IsDead);
        Assert.False(bar.mIsActive);
        List<string> lines = StoryWindowTests.ClickUntil(() => !boss.gameObject.activeSelf);
        Assert.Equal("Well... Done... Small... Cat...", lines[lines.Count - 1]);
        Assert.Equal(cBoss_SideScrolling.DeathSate.fullyDead, boss.m_Death_State);
        Assert.True(DBSwitch.hasBeenActivated(DBSwitchTQ.GlobalSwitch.MainBossKilled_1));
        Assert.Empty(EngineHost.Exceptions);
    }
}
