using UnityEngine;
using Xunit;
using Level = DBLevelTQ.levelSceneEnum;

// A side-view stage, entered the game's way, with level content placed as the stage's scene holds
// it: its terrain under the entry point, an enemy with its missile spawner, a moving platform, a
// hazard.
[Collection("engine")]
public class CombatTests
{
    // A new game's player 1 through a portal into the first stage; returns once the stage's game
    // state is ready (the player at the entry point, about to fall).
    static cEntity EnterStage()
    {
        cEntity player = GameStart.EnterGame();
        cAppState_Game world = cAppState_Game.mSpecificClassInstance;
        cGameChanger.portal_Request_Manual(player, Level.Cutemellow_Lv01_MellowGardens, 0);
        for (int i = 0; i < 300 && (cAppState_Game.mSpecificClassInstance == world || cAppState_Game.mSpecificClassInstance == null
            || !cAppState_Game.mSpecificClassInstance.m_IsReady); i++) GameStart.Frames(1);
        Assert.Equal(DBLevel.BASETYPE_SIDESCROLLING, cLevelManager.mCurrentLevelData.mBaseType);
        return player;
    }

    // A solid box (a unit square scaled to the size) on the default layer, which the ground checks see.
    static GameObject Solid(string name, Vector3 centre, Vector3 size)
    {
        GameObject go = new GameObject(name);
        go.transform.position = centre;
        go.transform.localScale = size;
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    // The stage's floor, its top where the player's feet are at the entry point.
    static void Floor() { Solid("Ground", new Vector3(0f, -1f, 0f), new Vector3(20f, 1f, 1f)); }

    [Fact]
    public void Enemy_FindsThePlayer_InItsAISteps_AndItsMissleLowersThePlayersHp()
    {
        GameStart.ToMainMenu();
        cEntity player = EnterStage();
        Floor();
        // The enemy's missile (a prefab, not in the scene): a body, a trigger, and the damage it
        // does on a hit, in its on-hit container. Its spawner fires one a second.
        GameObject missile = new GameObject("missile");
        missile.SetActive(false);
        missile.AddComponent<Rigidbody2D>();
        missile.AddComponent<CircleCollider2D>().isTrigger = true;
        GameObject onHit = new GameObject("onHit");
        onHit.transform.SetParent(missile.transform, false);
        onHit.AddComponent<cScriptableAction_HPMod>();
        missile.AddComponent<cMissle>().mActions_OnHit_Container = onHit.transform;
        cMissleSpawner spawner = ScriptableObject.CreateInstance<cMissleSpawner>();
        spawner.mPrefab = missile;
        spawner.mCooldownBetweenProcess = 1f;
        // A blob that stands its ground, within its (default) sight of the player: its body,
        // collider, draw order, Spine skeleton and its attack.
        GameObject go = new GameObject("Blob");
        go.SetActive(false);
        go.transform.position = new Vector3(1.5f, 0f, 0f);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>();
        go.AddComponent<UnityEngine.Rendering.SortingGroup>();
        GameObject spine = new GameObject("spine");
        spine.transform.SetParent(go.transform, false);
        spine.AddComponent<Spine.Unity.SkeletonAnimation>();
        cEntityType_SideScrollerEnemy blob = go.AddComponent<cEntityType_SideScrollerEnemy>();
        blob.mTransform_SpineAnimation = spine.transform;
        blob.mEntityType = DBEntityTQ.entityEnum.CuteMellow_Blob;
        blob.mAI_Type = cAIManagerTQ.aiType.enemyGeneric_StayStill;
        blob.mBattleData = new cETDataGroup_Battle { mMissleSpawner_Attacks = new[] { spawner } };
        go.SetActive(true);
        float hp = player.mStatHP_;

        GameStart.Frames(50);
        Assert.Same(player, blob.mAI_CombatTarget);
        Assert.Equal(hp - 20f, player.mStatHP_, 3);   // one missile, 20 HP (no defence)
        GameStart.Frames(60);
        Assert.Equal(hp - 40f, player.mStatHP_, 3);   // the next, a second after it
        Assert.Equal(new Vector3(1.5f, 0f, 0f), go.transform.position);
        Assert.Empty(EngineHost.Exceptions);
    }

    // A platform under the entry point that waits a second, sinks two units in a second and waits
    // there: the player stands on it and goes down with it.
    [Fact]
    public void MovingPlatform_ThePlayerStandsOnIt_AndGoesDownWithIt()
    {
        GameStart.ToMainMenu();
        cEntity player = EnterStage();
        GameObject go = Solid("MovingPlatform", new Vector3(0f, -0.75f, 0f), new Vector3(3f, 0.5f, 1f));
        go.SetActive(false);
        go.AddComponent<Rigidbody2D>();
        GameObject target = new GameObject("target");
        target.transform.SetParent(go.transform, false);
        target.transform.position = new Vector3(0f, -2.75f, 0f);
        go.AddComponent<c2DSideScroller_MovingPlatform>().m_TargetPosition_DONTUSEASPOSITIONAFTERINIT = target.transform;
        go.SetActive(true);

        GameStart.Frames(30);
        Assert.True(player.mIsOnGround);
        Assert.Equal(0f, player.transform.position.y);
        GameStart.Frames(120);
        Assert.Equal(-2.75f, go.transform.position.y, 3);
        Assert.True(player.mIsOnGround);
        Assert.InRange(player.transform.position.y, -2.1f, -1.9f);   // its feet at the platform's top, give or take a step
        Assert.Empty(EngineHost.Exceptions);
    }

    // Spikes ahead on the floor (a trigger that takes 5% of the toucher's full HP): walked into
    // with the D key, they hurt once.
    [Fact]
    public void Hazard_WalkedInto_HurtsThePlayerOnce()
    {
        GameStart.ToMainMenu();
        cEntity player = EnterStage();
        Floor();
        GameObject go = Solid("Spikes", new Vector3(2f, 0f, 0f), Vector3.one);
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<c2DSideScroller_DamageOnCollide>().mActionOnHit = go.AddComponent<cScriptableAction_HPMod_FromMapObject>();
        float hp = player.mStatHP_;
        EngineHost.PressKey(KeyCode.Mouse0);   // keyboard and mouse become the input method
        GameStart.Frames(10);

        InputTests.Walk(player, KeyCode.D, 2f);
        GameStart.Frames(30);
        Assert.True(player.transform.position.x >= 2f);
        Assert.Equal(hp * 0.95f, player.mStatHP_, 2);
        Assert.Empty(EngineHost.Exceptions);
    }
}
