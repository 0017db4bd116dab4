using UnityEngine;
using Xunit;
using Level = DBLevelTQ.levelSceneEnum;

// A side-view stage, entered the game's way, with level content placed as the stage's scene holds
// it: its terrain under the entry point, an enemy with its missile spawner, a moving platform, a
// hazard; and the player's own shot from the UFO, aimed with the mouse.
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

    // A missile spawner that fires one a second, and its missile, a prefab (an asset, registered as
    // the start registers the code's own): a body, a small trigger, and what a hit does (T), in its
    // on-hit container.
    static cMissleSpawner Spawner<T>() where T : cScriptableAction
    {
        string path = "Tests/missile_" + typeof(T).Name;
        EngineHost.RegisterPrefab(path, missile =>
        {
            missile.AddComponent<Rigidbody2D>();
            CircleCollider2D c = missile.AddComponent<CircleCollider2D>();
            c.isTrigger = true;
            c.radius = 0.25f;
            GameObject onHit = new GameObject("onHit");
            onHit.transform.SetParent(missile.transform, false);
            onHit.AddComponent<T>();
            missile.AddComponent<cMissle>().mActions_OnHit_Container = onHit.transform;
        });
        cMissleSpawner spawner = ScriptableObject.CreateInstance<cMissleSpawner>();
        spawner.mPrefab = Resources.Load<GameObject>(path);
        spawner.mCooldownBetweenProcess = 1f;
        return spawner;
    }

    // A blob that stands its ground at x, on the player's row: its body, collider, draw order,
    // Spine skeleton and its attacks.
    static cEntityType_SideScrollerEnemy Blob(float x, params cMissleSpawner[] attacks)
    {
        GameObject go = new GameObject("Blob");
        go.SetActive(false);
        go.transform.position = new Vector3(x, 0f, 0f);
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
        blob.mBattleData = new cETDataGroup_Battle { mMissleSpawner_Attacks = attacks };
        go.SetActive(true);
        return blob;
    }

    // The blob's missile does 20 HP (no defence).
    [Fact]
    public void Enemy_FindsThePlayer_InItsAISteps_AndItsMissleLowersThePlayersHp()
    {
        GameStart.ToMainMenu();
        cEntity player = EnterStage();
        Floor();
        cEntityType_SideScrollerEnemy blob = Blob(1.5f, Spawner<cScriptableAction_HPMod>());
        float hp = player.mStatHP_;

        GameStart.Frames(50);
        Assert.Same(player, blob.mAI_CombatTarget);
        Assert.Equal(hp - 20f, player.mStatHP_, 3);   // one missile
        GameStart.Frames(60);
        Assert.Equal(hp - 40f, player.mStatHP_, 3);   // the next, a second after it
        Assert.Equal(new Vector3(1.5f, 0f, 0f), blob.transform.position);
        Assert.Empty(EngineHost.Exceptions);
    }

    // Player 1 in the world selector (or another level that seats it in its UFO), which seats it in
    // its UFO, keyboard and mouse the input method, with the UFO's bullet slot holding a bullet, or
    // empty. The bullet item is in the item table, but its asset data (not here) holds no missile
    // spawner: it is given one there, as the asset would hold it, whose missile's damage grows with
    // the player's level and counts the player as the killer. The bullet is equipped as the UFO
    // customizer equips a part.
    internal static cEntity Seated(bool bullet, Level level = Level.WorldSelector)
    {
        cEntity e = InputTests.EnterWithKeyboard();
        PuzzleTests.Load(level);
        PuzzleTests.UFO();
        GameStart.Frames(30);
        Assert.True(e.isInMountAndReadyToMove());
        cItemData item = DBItem.get(DBItemTQ.item.ufo_Bullet_01);
        if (bullet) item.mItemNewData.mEquip_MissleSpawner = Spawner<cScriptableAction_HPMod_ScaledFromPlayerStats>();
        Assert.True(cGameChanger.equip_RequestEquipItem_NEW(bullet ? e.mInventory.addItem(item, 1) : null, e, (int)DBEquipSlotTQ.enumEquipSlot.ufo_Bullet));
        return e;
    }

    // Puts the mouse on the point (the UFO's turret turns to it), then holds the fire button (the
    // left mouse button) for the frames or until the condition holds.
    internal static void Fire(Vector3 at, int frames, System.Func<bool> until = null)
    {
        EngineHost.SetMousePosition(cCamera.mCameraComponent.WorldToScreenPoint(at));
        GameStart.Frames(30);
        EngineHost.SetKey(KeyCode.Mouse0, true);
        for (int i = 0; i < frames && (until == null || !until()); i++) GameStart.Frames(1);
        EngineHost.SetKey(KeyCode.Mouse0, false);
        GameStart.Frames(30);
    }

    // The player's shot aimed with the mouse at a blob on the floor (with no attack of its own):
    // held, the fire button kills it, for EXP.
    [Fact]
    public void ThePlayersShot_FromTheUFO_AimedWithTheMouse_KillsAnEnemy_ForEXP()
    {
        GameStart.ToMainMenu();
        cEntity e = Seated(true);
        cMoreIndepthData p = e.getMoreIndepthData();
        (int, float) exp = (p.mLevel, p.mEXP);
        Floor();
        cEntityType_SideScrollerEnemy blob = Blob(4f);

        Fire(blob.transform.position, 600, () => blob.mIsDead);
        Assert.True(blob.mIsDead);
        Assert.True(p.mLevel > exp.Item1 || p.mEXP > exp.Item2);
        Assert.Empty(EngineHost.Exceptions);
    }

    // A mirror stood upright (turned a quarter turn) three units ahead of the UFO: the player's
    // shot aimed at it bounces back off its face.
    [Fact]
    public void ThePlayersShot_BouncesBackOffAnUprightMirror()
    {
        GameStart.ToMainMenu();
        cEntity e = Seated(true);
        GameObject go = new GameObject("Mirror");
        go.SetActive(false);
        go.transform.position = e.transform.position + new Vector3(3f, 0f, 0f);
        go.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<cMapObjectType_MirrorShot>();
        go.SetActive(true);

        System.Func<bool> bounced = () => System.Array.Exists(Object.FindObjectsOfType<cMissle>(), m => m.mIsBeingUsed && m.mDirection.mVector2.x < -0.5f);
        bool seen = false;
        Fire(go.transform.position, 120, () => seen = seen || bounced());
        Assert.True(seen);
        Assert.Empty(EngineHost.Exceptions);
    }

    // A blob whose death spawns another enemy (its on-death action, as the scene holds it), shot
    // dead: the new one appears where the blob died, and the kill still gives EXP.
    [Fact]
    public void AnEnemyThatSpawnsAnotherOnDeath_ShotDead_SpawnsItWhereItDied_ForEXP()
    {
        GameStart.ToMainMenu();
        cEntity e = Seated(true);
        cMoreIndepthData p = e.getMoreIndepthData();
        (int, float) exp = (p.mLevel, p.mEXP);
        Floor();
        cEntityType_SideScrollerEnemy blob = Blob(4f);
        EngineHost.RegisterPrefab("Tests/flewfie", flewfie => { });
        cScriptableAction_SpawnEnemy_Flewfie spawn = blob.gameObject.AddComponent<cScriptableAction_SpawnEnemy_Flewfie>();
        spawn.m_Prefab = Resources.Load<GameObject>("Tests/flewfie");
        blob.mAction_OnDeath = spawn;

        Fire(blob.transform.position, 600, () => blob.mIsDead);
        Assert.True(blob.mIsDead);
        Assert.Equal(blob.transform.position, GameObject.Find("flewfie(Clone)").transform.position);
        Assert.True(p.mLevel > exp.Item1 || p.mEXP > exp.Item2);
        Assert.Empty(EngineHost.Exceptions);
    }

    // With no bullet in the slot, the fire button fires nothing.
    [Fact]
    public void ThePlayersShot_WithNoBulletEquipped_FiresNothing()
    {
        GameStart.ToMainMenu();
        cEntity e = Seated(false);
        Fire(e.transform.position + Vector3.right, 60);
        Assert.Empty(Object.FindObjectsOfType<cMissle>());
        Assert.Empty(EngineHost.Exceptions);
    }

    // A blob of 1000 HP (as a stage's scene may tune it) sets off the player's small HP-deplete
    // trap: it loses 150 and 1.2% of its full HP, and lives.
    [Fact]
    public void SmallHpDepleteTrap_TakesAPercentOfFullHp_AndTheEnemyLives()
    {
        GameStart.ToMainMenu();
        cEntity player = EnterStage();
        cEntityType_SideScrollerEnemy blob = Blob(4f);
        blob.mStatHP_ = blob.mStatTHP = 1000f;

        Assert.True(DBProjectileTQ.scriptedAttack_Process_ItemAsTrap(null, new cMapPosition(0, 0, 0), DBProjectileTQ.SCRIPTEDATTACK_ITEM_DEPLETEHP_S, blob, player));
        Assert.Equal(1000f - 150f - 12f, blob.mStatHP_, 2);
        Assert.False(blob.mIsDead);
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
