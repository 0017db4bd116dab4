using UnityEngine;
using Xunit;
using Item = DBItemTQ.item;
using Level = DBLevelTQ.levelSceneEnum;
using Mount = cEntityExtension_Mount;

// Level content in the running level, placed as a level holds it: the UFO mount and its stations,
// a block that the UFO's beam carries onto a pressure plate, a level's completing portal, and the
// rollback of a failed level to the snapshot that its entry portal took.
[Collection("engine")]
public class PuzzleTests
{
    // The level change run until the new level's scene is built, before the level starts: what is
    // placed then is in the scene as the level loads.
    internal static void Load(Level level)
    {
        cLevelManager.levelChange_Request(level, 0, 1f, false);
        UntilBuilt();
        Assert.Equal(level, cLevelManager.mCurrentLevelData.mSceneEnum);
    }
    static void UntilBuilt()
    {
        for (int i = 0; i < 600 && (cAppState_Game.mSpecificClassInstance != null || Object.FindObjectOfType<cAppState_Game>() == null); i++) GameStart.Frames(1);
    }

    // A side-view level's ground, its top at y: a wide box on the ground layer.
    static void Ground(float y)
    {
        GameObject go = new GameObject("Ground");
        go.layer = LayerMask.NameToLayer("Ground");
        go.transform.position = new Vector3(0f, y - 0.5f, 0f);
        go.transform.localScale = new Vector3(100f, 1f, 1f);
        go.AddComponent<BoxCollider2D>();
    }

    internal static GameObject Part(GameObject parent, string name, float y = 0f)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(0f, y, 0f);
        return go;
    }

    // Player 1's UFO, parked at the level's entry: tagged as a player mount, with its body, draw
    // order and Spine skeleton, its turret (which the aim turns; its first child, half a unit out, is
    // where shots leave) and its tractor beam: the beam's particles, the beam (a sprite one unit long
    // hanging from its top, which the beam stretches down to what it meets, with its trigger on the
    // beam layer) and the point two units below the UFO that it draws what it holds to.
    internal static cMount UFO()
    {
        GameObject go = new GameObject("Mount");
        go.SetActive(false);
        go.tag = "PlayerMount";
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<UnityEngine.Rendering.SortingGroup>();
        cMount m = go.AddComponent<cMount>();
        m.mSpineObject = go.AddComponent<Spine.Unity.SkeletonAnimation>();
        GameObject turret = Part(go, "turret");
        Part(turret, "muzzle", 0.5f);
        m.mTurret = turret.AddComponent<c2DSideScroller_Turret>();
        GameObject beam = Part(go, "ufoBeam");
        beam.AddComponent<ParticleSystem>();
        Part(beam, "particleBottomL").AddComponent<ParticleSystem>();
        Part(beam, "particleBottomR").AddComponent<ParticleSystem>();
        GameObject ray = Part(beam, "beam");
        ray.layer = LayerMask.NameToLayer("UFOBeam");
        ray.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 1f));
        BoxCollider2D c = ray.AddComponent<BoxCollider2D>();
        c.isTrigger = true;
        c.offset = new Vector2(0f, -0.5f);
        m.mUFOBeam = beam.AddComponent<cUFOBeam>();
        m.mUFOBeam.mTargetPosForObjects = Part(beam, "target", -2f).transform;
        m.mUFOBeam.m_LinkedMount = m;
        go.SetActive(true);
        return m;
    }

    // A mount station, on the player's row at x.
    static GameObject Station(float x)
    {
        GameObject go = InputTests.Place(x);
        go.AddComponent<cMapObjectType_MountStation>();
        go.SetActive(true);
        return go;
    }

    // Holds the key until the condition holds, then lets go and waits.
    static void Hold(KeyCode key, System.Func<bool> until)
    {
        EngineHost.SetKey(key, true);
        for (int i = 0; i < 300 && !until(); i++) GameStart.Frames(1);
        EngineHost.SetKey(key, false);
        GameStart.Frames(30);
    }

    // On foot, a station's interact starts the entry: the player walks to the UFO and waits there,
    // entering, for the keyed events of its entry animation (art, which is not here). A level that
    // seats the player in its UFO (the world selector) does so as it starts; the UFO flies with the
    // held keys, and a station's interact flies it to its dock above the station, where the exit
    // automove's action powers it down; the rider's climb-out ends at its exit animation's keyed
    // event (art again).
    [Fact]
    public void AStationStartsTheUFOEntry_ALevelSeatsThePlayer_TheUFOFlies_AndAStationDocksIt()
    {
        GameStart.ToMainMenu();
        cEntity e = InputTests.EnterWithKeyboard();
        Load(Level.Cutemellow_Lv01_MellowGardens);
        Ground(-0.5f);
        cMount m = UFO();
        m.transform.position = new Vector3(5f, 0f, 0f);
        Station(2f);
        GameStart.Frames(30);
        InputTests.Walk(e, KeyCode.D, 1.5f);
        EngineHost.PressKey(KeyCode.E);
        GameStart.Frames(120);
        Assert.Equal((m, Mount.MOUNTSTATE_ENTERING), (e.mExtension_Mount.mCurrentMount, e.mExtension_Mount.mState));
        Assert.Equal(m.transform.position.x, e.transform.position.x, cGameSettings.ENTITY_AUTOMOVE_DISTANCECHECK);   // at the UFO

        Load(Level.WorldSelector);
        m = UFO();
        GameObject station = Station(6f);
        GameStart.Frames(30);
        Assert.True(e.isInMountAndReadyToMove() && m.mIsActive);
        Hold(KeyCode.D, () => e.transform.position.x > 5.5f);
        Assert.Equal(m.transform.position, e.transform.position);
        EngineHost.PressKey(KeyCode.E);
        GameStart.Frames(120);
        Assert.Equal(Mount.MOUNTSTATE_EXITING_STOP, e.mExtension_Mount.mState);
        Assert.False(m.mIsActive);
        Assert.Equal(station.transform.position.y + 2.6f, m.transform.position.y, cGameSettings.ENTITY_AUTOMOVE_DISTANCECHECK);   // its dock
        Assert.Empty(EngineHost.Exceptions);
    }

    // A block on the ground under the UFO, a pressure plate for its shape further on, and the door
    // that the plate opens. The beam (the roll key, held) lifts the block; carried over the plate
    // it presses it and the door opens; carried on, the plate stays pressed (plates are permanent).
    [Fact]
    public void ABlockCarriedInTheUFOBeamOverAPlate_PressesIt_AndItsDoorOpens()
    {
        GameStart.ToMainMenu();
        InputTests.EnterWithKeyboard();
        Load(Level.WorldSelector);
        cMount m = UFO();
        Ground(-3f);
        GameObject block = new GameObject("Block");
        block.transform.position = new Vector3(0f, -2.5f, 0f);
        block.AddComponent<Rigidbody2D>();
        block.AddComponent<BoxCollider2D>();
        block.AddComponent<c2DSideScroller_PickupBlock>();
        GameObject go = InputTests.Place(12f);
        cMapObjectType_TrapDoor door = go.AddComponent<cMapObjectType_TrapDoor>();
        go.SetActive(true);
        go = InputTests.Place(5f);
        go.transform.position = new Vector3(5f, -2.5f, 0f);
        go.AddComponent<Spine.Unity.SkeletonAnimation>();
        cMapObjectType_ButtonPressure plate = go.AddComponent<cMapObjectType_ButtonPressure>();
        plate.mMapObjectsAffected = new cMapObjectType[] { door };
        go.SetActive(true);
        GameStart.Frames(30);

        EngineHost.SetKey(KeyCode.Space, true);
        GameStart.Frames(30);
        Assert.True(block.transform.position.y > -2.2f);
        Hold(KeyCode.D, () => m.transform.position.x > 8f);
        EngineHost.SetKey(KeyCode.Space, false);
        Assert.True(block.transform.position.x > 7f);
        Assert.True(plate.switch_IsActivated() && door.switch_IsActivated());
        Assert.Empty(EngineHost.Exceptions);
    }

    // A level's coin and its completing portal, in the level as it loads: the coin taken, the
    // interact key at the portal marks the level complete (one coin of five: not all) and opens the
    // level-complete window, which counts the coins; its close button travels on.
    [Fact]
    public void ACompletingPortal_MarksTheLevelComplete_AndItsWindowTravelsOn()
    {
        GameStart.ToMainMenu();
        cEntity e = InputTests.EnterWithKeyboard();
        Load(Level.Cutemellow_Lv01_MellowGardens);
        cLevelData level = cLevelManager.mCurrentLevelData;
        Ground(-0.5f);
        GameObject go = InputTests.Place(2f);
        go.AddComponent<cSavedSwitch>();
        go.AddComponent<Spine.Unity.SkeletonAnimation>();
        go.AddComponent<cMapObjectType_CollectableItem>().mItem = Item.ufo_Body_04;
        go.SetActive(true);
        go = InputTests.Place(6f);
        cMapObjectType_Portal portal = go.AddComponent<cMapObjectType_Portal>();
        portal.mDestination = Level.Cutemellow_WorldMap;
        portal.onProcess_SetAsCurrentLevelComplete = true;
        go.SetActive(true);
        GameStart.Frames(30);

        InputTests.Walk(e, KeyCode.D, 5.5f);
        EngineHost.PressKey(KeyCode.E);
        GameStart.Frames(120);
        cWindow_LevelComplete w = cWindow_LevelComplete.mSpecificClassInstance;
        Assert.True(cWindow_LevelComplete.isActive());
        Assert.Equal((cLevelData.COMPLETESTATE_COMPLETE, true), (level.mCompleteState, level.mCoinGot___KindaNeededAsPatchedInForLevelProgress[0]));
        Assert.Equal(Level.Cutemellow_Lv01_MellowGardens, cLevelManager.mCurrentLevelData.mSceneEnum);

        w.button_HandleClick(w.mButton_Close, SaveTests.Mouse);
        GameStart.Frames(120);
        Assert.False(cWindow_LevelComplete.isActive());
        Assert.Equal(Level.Cutemellow_WorldMap, cLevelManager.mCurrentLevelData.mSceneEnum);
        Assert.Empty(EngineHost.Exceptions);
    }

    // A world-map portal that sets the spawn at the map's entry takes a snapshot as it is used. In
    // the level a coin is taken; then the player dies: the respawn marks the level failed, which
    // rolls the inventory and the level's coin back to the snapshot, and sends the player to the
    // spawn.
    [Fact]
    public void DyingInALevel_RollsBackToTheSnapshotTakenAtItsEntry()
    {
        GameStart.ToMainMenu();
        cEntity e = InputTests.EnterWithKeyboard();
        cItemData coin = DBItem.get(Item.ufo_Body_04);
        long coins = e.mInventory.getQuantity(coin);
        try
        {
            GameObject go = InputTests.Place(3f);
            cMapObjectType_Portal portal = go.AddComponent<cMapObjectType_Portal>();
            portal.mDestination = Level.Cutemellow_Lv01_MellowGardens;
            portal.mProcessOnCollision = true;
            portal.mSetSpawnPosAtLevelEntry = cLevelEntryPositionContainer.mSpecificClassInstance.transform.GetChild(0).gameObject.AddComponent<cLevelEntryPosition>();
            go.SetActive(true);
            InputTests.Walk(e, KeyCode.D, 2f);
            UntilBuilt();
            Ground(-0.5f);   // the level's ground, there as it loads
            GameStart.Frames(120);
            Assert.Equal(Level.Cutemellow_Lv01_MellowGardens, cLevelManager.mCurrentLevelData.mSceneEnum);
            cLevelData level = cLevelManager.mCurrentLevelData;
            go = InputTests.Place(3f);
            go.AddComponent<cSavedSwitch>();
            go.AddComponent<Spine.Unity.SkeletonAnimation>();
            go.AddComponent<cMapObjectType_CollectableItem>().mItem = Item.ufo_Body_04;
            go.SetActive(true);
            InputTests.Walk(e, KeyCode.D, 4f);
            Assert.Equal((coins + 1, true), (e.mInventory.getQuantity(coin), level.mCoinGot___KindaNeededAsPatchedInForLevelProgress[0]));

            cActionManager.processAction(cAction.crModHP(-10000), e);
            GameStart.Frames(180);
            Assert.False(e.mIsDead);
            Assert.Equal((coins, false), (e.mInventory.getQuantity(coin), level.mCoinGot___KindaNeededAsPatchedInForLevelProgress[0]));
            Assert.Equal(Level.Cutemellow_WorldMap, cLevelManager.mCurrentLevelData.mSceneEnum);
            Assert.Empty(EngineHost.Exceptions);
        }
        finally { cSnapshot.mSnapshot_Data = null; }   // as a new process has it
    }
}
