/*
 * Keeps a fixed 1000 by 1000 tile grid plus static state for the map that is currently loaded,
 * answers bounds-checked questions about tiles, and loads maps from binary resources. A faded map
 * change runs in three steps: loadMap_RequestWithFade stores the target and starts a fade,
 * loadMap_RequestWithFade_Fulfil moves the carry-over entities there, and loadMap then parses the
 * file and runs postLoadProcess. The carry-over list must be filled before the fade completes, and
 * it is read again during post-load placement. Map inventories are updated one at a time, in turn,
 * from updateManual.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using System.Diagnostics;

/// <summary>
/// Every member is static, so all callers share one grid, one current map and one carry-over list
/// through the class itself, without an instance.
/// </summary>
public class cMapManager : MonoBehaviour 
{
    /// <summary>
    /// Bound used by every safe getter; init sets it to 1000, the same size as both dimensions of
    /// mTileData, so a coordinate passes the checks only when it is from 0 through 999.
    /// </summary>
    private static int mTilesInMapCopy;
    /// <summary>
    /// The same tile objects are reused for every map: loading rewrites their fields instead of
    /// allocating new tiles.
    /// </summary>
    public static cTile[,] mTileData = null;
	public static int mCurrentMapIndex = 0;
    public static cMapData mCurrentMapData = null;

    /// <summary>
    /// Created by init; updateManual steps through it one slot per tick.
    /// </summary>
    public static cInventory[] mMapInventory = null;
    /// <summary>
    /// Round-robin cursor into mMapInventory; it wraps to 0 after the last slot.
    /// </summary>
    public static int mMapInventory_LastUpdatedInventoryIndex = 0;

    /// <summary>
    /// Shared scratch reference that getTileSafe_IsMinetrack_AndNotClosedGate and
    /// isTile_PitOrInvalid_Safe overwrite on every call, so its value only holds until the next
    /// such call.
    /// </summary>
    public static cTile mWorkingTile_Ref = null;

    /// <summary>
    /// Set by loadMap_RequestWithFade and read and cleared by loadMap_RequestWithFade_Fulfil, so
    /// the fulfil step must follow a request or it dereferences null.
    /// </summary>
    public static cMapPosition mChangingMapWithFade_TargetMapPosition = null;

    /// <summary>
    /// Only the first mCarryOverEntityList_Total slots are meaningful; the array grows by 10
    /// whenever it fills.
    /// </summary>
    public static cEntity[] mCarryOverEntityList = new cEntity[3];
    public static int mCarryOverEntityList_Total = 0;    

    /// <summary>
    /// Runs once, guarded by mHasBeenInit; later calls return at once and leave the existing grid
    /// and inventories untouched.
    /// </summary>
    public static void init()
    {
        if (mHasBeenInit) { return; }
        mHasBeenInit = true;

        mTilesInMapCopy = 1000;

        // Allocates all 1,000,000 tiles up front, and each tile gets its own grid coordinates;
        // maps smaller than this use only the top-left square.
        mTileData = new cTile[1000, 1000];
        for (int i = 0; i < 1000; i++)
            for (int j = 0; j < 1000; j++)
                mTileData[i, j] = new cTile(i, j);

        // Five map inventories, each built with the same constructor arguments.
        mMapInventory = new cInventory[5];
        for (int i = 0; i < mMapInventory.Length; i++)
        {
            mMapInventory[i] = new cInventory(null, false, 10);
        }
    }

    /// <summary>
    /// No bounds check: an index outside 0 to 999 throws IndexOutOfRangeException, so use
    /// getTileSafe for coordinates that may fall outside the grid.
    /// </summary>
    public static cTile getTile(int x, int y) { return mTileData[x, y]; }
	/// <summary>
	/// Returns null instead of throwing when either coordinate is outside the grid, for example
	/// (-1, 5) or (1000, 0).
	/// </summary>
	public static cTile getTileSafe(int x, int y)
    {
        if
        (
            x < 0 ||
            y < 0 ||
            x >= mTilesInMapCopy ||
            y >= mTilesInMapCopy
        )
        {
            return null;
        }

        return mTileData[x, y];
    }

    /// <summary>
    /// Off-grid coordinates count as not blocking visibility and return false.
    /// </summary>
    public static bool getTileSafe_GETDOESVISBLYBLOCK(int x, int y)
    {
        if
        (
            x < 0 ||
            y < 0 ||
            x >= mTilesInMapCopy ||
            y >= mTilesInMapCopy
        )
        {
            return false;
        }

        return mTileData[x, y].mIsVisibilityBlock;
    }

    /// <summary>
    /// True when the tile is off-grid or its final baked collision type differs from the requested
    /// one; the comparison parses as (type == source) == false. Example: a tile baked as
    /// COLLISION_WALL queried with the default COLLISION_NORMAL_GROUND gives true.
    /// </summary>
    public static bool getTileSafe_IsCollision(int x, int y, byte sourceCollisionTypeIn = DBTerrain.COLLISION_NORMAL_GROUND)
    {        
        return 
        (
            x < 0 ||
            y < 0 ||
            x >= mTilesInMapCopy ||
            y >= mTilesInMapCopy ||
            mTileData[x, y].mBakedCollisionType_Final == sourceCollisionTypeIn == false
        );
    }    

    /// <summary>
    /// True only for an on-grid minecart track tile that is not a wall with a gate flag set; a
    /// closed gate, which is baked as wall collision, hides the track underneath.
    /// </summary>
    public static bool getTileSafe_IsMinetrack_AndNotClosedGate(int x, int y)
    {
        mWorkingTile_Ref = 
        (
            x < 0 ||
            x >= mTilesInMapCopy ||
            y < 0 ||
            y >= mTilesInMapCopy
        ) 
        ? null : mTileData[x, y];

        if(mWorkingTile_Ref == null)
        {
            return false;
        }

        if
        (
            mWorkingTile_Ref.mBakedCollisionType_Final == DBTerrain.COLLISION_WALL &&
            mWorkingTile_Ref.mIsThereAGateHere_OpenOrClosed
        )
        {
            return false;
        }

        return mWorkingTile_Ref.mIsMinecartTrack;
    }

    /// <summary>
    /// When line of sight is disabled globally, no tile counts as black, and this check comes
    /// before the bounds check.
    /// </summary>
    public static bool getTileSafe_IsLOSBlack(int x, int y)
    {
        if(cLOSManager.mLOSEnabledFinal == false)
        {
            return false;
        }

        if
        (
            x < 0 ||
            x >= mTilesInMapCopy ||
            y < 0 ||
            y >= mTilesInMapCopy
        )
        {
            return false;
        }

        return mTileData[x, y].mIsLOSBlack;
    }

    /// <summary>
    /// Off-grid returns true. When LOS is off or the tile is not LOS-black, the answer falls back
    /// to whether the terrain base type is a wall; an LOS-black tile is always true.
    /// </summary>
    public static bool getTileSafe_IsLOSBlack_OR_Wall(int x, int y)
    {
        if
        (
            x < 0 ||
            x >= mTilesInMapCopy ||
            y < 0 ||
            y >= mTilesInMapCopy
        )
        {
            return true;
        }

        if
        (
            cLOSManager.mLOSEnabledFinal == false ||
            mTileData[x, y].mIsLOSBlack == false
        )
        {
            return mTileData[x, y].mTerrainData.mBaseType == DBTerrain.BASETYPE_WALL;
        }

        return true;
    }

    /// <summary>
    /// Same shape as the wall check above with water added: on-grid tiles that are visible answer
    /// true for wall or water, and both an LOS-black tile and an off-grid coordinate fall through
    /// to true.
    /// </summary>
    public static bool getTileSafe_IsLOSBlack_OR_Wall_OR_Water(int x, int y)
    {
        if
        (
            x >= 0 &&
            x < mTilesInMapCopy &&
            y >= 0 &&
            y < mTilesInMapCopy
        )
        {
            if
            (
                cLOSManager.mLOSEnabledFinal == false ||
                mTileData[x, y].mIsLOSBlack == false
            )
            {
                if(mTileData[x, y].mTerrainData.mBaseType == DBTerrain.BASETYPE_WALL) { return true; }
                if(mTileData[x, y].mTerrainData.mBaseType == DBTerrain.BASETYPE_WATER) { return true; }
                return false;
            }
        }
        else
        {
            return true;
        }

        return true;
    }

    /// <summary>
    /// Treats three cases as unsafe and returns true: off-grid coordinates, tiles with no terrain
    /// data, and pit terrain.
    /// </summary>
    public static bool isTile_PitOrInvalid_Safe(int x, int y)
    {
        if
        (
            x >= 0 &&
            x < mTilesInMapCopy &&
            y >= 0 &&
            y < mTilesInMapCopy
        )
        {
            mWorkingTile_Ref = mTileData[x, y];
            if(mWorkingTile_Ref.mTerrainData != null)
            {
                return mWorkingTile_Ref.mTerrainData.mBaseType == DBTerrain.BASETYPE_PIT;
            }
        }

        return true;
    }

    /// <summary>
    /// Empties each inventory in place instead of reallocating, so references held elsewhere to
    /// these cInventory objects stay valid.
    /// </summary>
    public static void resetMapInventoriesCompletely_ForNewGame()
    {
        if(mMapInventory == null) { return; }

        for (int i = 0; i < mMapInventory.Length; i++)
        {
            if (mMapInventory[i] != null) { mMapInventory[i].resetToEmpty_ForLoading(); }
        }
    }

    /// <summary>
    /// Position floats are truncated with an int cast, so (3.7, 5.2) bakes tile (3, 5). A live
    /// placeholder makes the tile a wall; otherwise the tile returns to the collision it had right
    /// after the map loaded.
    /// </summary>
    public static void bake_HandleMapObject_Changed_Or_ComeIntoScope_Collision_AlreadyChecked(cMapObject mo)
    {
        cTile tileTemp = getTileSafe((int)mo.mMapPosition.mX, (int)mo.mMapPosition.mY);
        if(tileTemp == null) { return; }

        tileTemp.mBakedCollisionType_Final = mo.mLinkedPlaceholder.mCurrentState == cMapObjectPlaceholder.STATE_ALIVE ? DBTerrain.COLLISION_WALL : tileTemp.mBakedCollisionType_BaseFromMapLoad;
    }

    /// <summary>
    /// Same tile lookup as above, but writes the given collision byte directly without checking the
    /// placeholder state.
    /// </summary>
    public static void bake_HandleMapObject_Changed_Or_ComeIntoScope_Collision_AlreadyChecked_SetAs(cMapObject mo, byte collisIn)
    {
        cTile tileTemp = getTileSafe((int)mo.mMapPosition.mX, (int)mo.mMapPosition.mY);
        if (tileTemp == null) { return; }

        tileTemp.mBakedCollisionType_Final = collisIn;
    }

    /// <summary>
    /// Only resets the count; old references stay in the array slots until they are overwritten by
    /// later adds.
    /// </summary>
    public static void carryOverEntityList_Reset()
    {
        mCarryOverEntityList_Total = 0;
    }
    /// <summary>
    /// Rebuilds the list from scratch. Each qualifying player is added first, then every entry of
    /// its creature party, so pets follow their owner. Dead players are skipped unless
    /// includeDeadEntities is set.
    /// </summary>
    public static void carryOverEntityList_Add_CopyFromArray(cEntity[] entities, bool includeDeadEntities)
    {
        carryOverEntityList_Reset();
        for (int i = 0; i < entities.Length; i++)
        {
            if
            (
                entities[i] != null &&
                entities[i].mPlayerData != null &&
                (
                    entities[i].mIsDead == false ||
                    includeDeadEntities
                ) &&
                entities[i].mPlayerData.shouldBeCarriedOver_InMapTeleport()
            )
            {
                carryOverEntityList_Add(entities[i]);
                //add pets to list
                if (entities[i].mPlayerData != null)
                {
                    for (int j = 0; j < entities[i].mPlayerData.mCreatureParty_EntityList_Total; j++)
                    {
                        carryOverEntityList_Add(entities[i].mPlayerData.mCreatureParty_EntityList[j]);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Grows by 10 when full. Example: with the starting length of 3, the fourth add resizes the
    /// array to 13 and writes into slot 3.
    /// </summary>
    public static void carryOverEntityList_Add(cEntity e)
    {
        if(mCarryOverEntityList_Total >= mCarryOverEntityList.Length)
        {
            Array.Resize(ref mCarryOverEntityList, mCarryOverEntityList.Length + 10);
        }

        mCarryOverEntityList[mCarryOverEntityList_Total] = e;
        mCarryOverEntityList_Total++;
    }

    /// <summary>
    /// Registers the new placeholder with the chunk manager. A negative flagInt1, which is the
    /// default, leaves mFlag untouched; postLoadProcess passes a POI index here.
    /// </summary>
    public static cMapObjectPlaceholder spawnMapObjectPlaceholder_Manual(cMapObjectData mapObjectDataIn, cMapPosition mapPositionIn, int flagInt1 = -1)
    {
        cMapObjectPlaceholder tempMO = cMapObjectPlaceholder.container_SpawnNew();
        tempMO.mMapObjectData = mapObjectDataIn;
        tempMO.mMapPosition.set(mapPositionIn);
        cChunkManager.mapObjectPlaceholder_Add(tempMO);

        if(flagInt1 >= 0)
        {
            tempMO.mFlag = new cFlag();
            tempMO.mFlag.mInt1 = flagInt1;
        }

        return tempMO;
    }

    /// <summary>
    /// Hit points come from the enemy formula for the given entity data. Unlike the map-object
    /// spawner, this does not register the placeholder with the chunk manager.
    /// </summary>
    public static cEntityPlaceholder spawnEntityPlaceholder_Manual(cEntityData entityDataIn, cMapPosition mapPositionIn, cCharacterData characterDataIn = null)
    {
        cEntityPlaceholder tempE = cEntityPlaceholder.container_SpawnNew();
        tempE.mEntityData = entityDataIn;
        tempE.mMapPosition.set(mapPositionIn);
        tempE.mCurrentHP = cFormulaManagerTQ.calcTHP_Enemy_Current(tempE.mEntityData);
        tempE.mCharacterData = characterDataIn;

        return tempE;
    }

    /// <summary>
    /// Stores the target and queues the fulfil action to run when the fade to black ends. Music
    /// fades at 1.3 times the given multiplier, so the default of 1.0 gives 1.3.
    /// </summary>
    public static void loadMap_RequestWithFade(float tileXIn, float tileYIn, int mapIndexIn, float fadeSpeedMultIn = 1.0f)
    {
        mChangingMapWithFade_TargetMapPosition = new cMapPosition();
        mChangingMapWithFade_TargetMapPosition.set(tileXIn, tileYIn, mapIndexIn);
        //actual post load process is called from below method
        cFadeManager.request_FadeToBlack(1.0f, new cAction(cActionManager.GAME_RPG_CHANGEMAPREQUESTFULFIL, 0, cAction.mCONSTANT_FLOAT_ForceProcessImmediately));

        //fade music to silence
        cAudioMusic.fade_RequestFadeToSilent(false, fadeSpeedMultIn * 1.30f);

    }
    /// <summary>
    /// Character positions are saved from their placeholders before anything moves or unloads.
    /// Carry-over entities are then placed at the target, and loadMap is called with the -1000
    /// sentinels so that postLoadProcess keeps these positions and only updates the map index.
    /// </summary>
    public static void loadMap_RequestWithFade_Fulfil()
    {
        //save characters' positions based on where their placeholders are
        DBCharacter.setCharacterMapPositionsBasedOnPlaceholders_FromAboutToBeUnloaded_OrGameSave();

        //set carried over guys
        for(int i = 0; i < mCarryOverEntityList_Total; i++)
        {
            mCarryOverEntityList[i].mMapPosition.set(mChangingMapWithFade_TargetMapPosition);
            if(mCarryOverEntityList[i].mPlayerData != null)
            {
                mCarryOverEntityList[i].mPlayerData.mLastKnownSafePosition.set(mChangingMapWithFade_TargetMapPosition);
            }

            // Syncs the Unity transform to the new tile position right away, so the entity does
            // not appear at its old location while the new map loads.
            mCarryOverEntityList[i].transform.position = mCarryOverEntityList[i].mMapPosition.getUnityPosition();
            mCarryOverEntityList[i].resetFromJustTeleported(true);
        }

        loadMap(mChangingMapWithFade_TargetMapPosition.mMapIndex, true, -1000.0f, -1000.0f);
        mChangingMapWithFade_TargetMapPosition = null;
    }
    /// <summary>
    /// mCurrentMapData must be set before the reset and the binary load, because postLoadProcess
    /// reads its music, weather and minimap settings.
    /// </summary>
    public static void loadMap(int mapIndexIn, bool doPostLoadProcess = true, float tileXIn = -1000.0f, float tileYIn = -1000.0f)
    {
        mCurrentMapIndex = mapIndexIn;
        mCurrentMapData = DBMap.getSafe(mapIndexIn);
        cResetManager.reset_PrepareForNewMapLoad(mCurrentMapData.mDifficultySettings);

        loadMap_BinaryReader(mapIndexIn, doPostLoadProcess, tileXIn, tileYIn);
    }
    /// <summary>
    /// The stream layout is: int marker, int N, N*N terrain bytes, map-object records, entity
    /// records, minecart track coordinates, then one-way-door records. Every field must be read in
    /// order even when a lookup fails, or all later reads go out of step.
    /// </summary>
    public static void loadMap_BinaryReader(int mapIndexIn, bool doPostLoadProcess = true, float tileXIn = -1000.0f, float tileYIn = -1000.0f)
    {        
        Stopwatch watch = new Stopwatch();
        watch.Start();

        TextAsset mapAsset = null;
        // The resource path is built from the index, so index 4 loads "Maps/TQ/bc4". When the
        // asset is missing, the method logs and returns before post-load processing.
        mapAsset = Resources.Load("Maps/TQ/bc" + mapIndexIn.ToString()) as TextAsset;
        if (mapAsset == null) { cUtil.log("COULD NOT OPEN MAP INDEX=" + mapIndexIn.ToString()); return; }

        BinaryReader br = new BinaryReader(new MemoryStream(mapAsset.bytes));
     
        if (br != null)
        {            
            // Parsing happens only when the first int equals 8; otherwise nothing more is read,
            // but the timing log and post-load still run.
            if(br.ReadInt32() == 8)
            {
                // The grid is square, N by N, so N must not exceed 1000. Tiles outside the N by N
                // square are not rewritten here.
                int numberOfRowsCols = br.ReadInt32();

                cTile tempT = null;
                for (int row = 0; row < numberOfRowsCols; row++)
                {
                    for (int col = 0; col < numberOfRowsCols; col++)
                    {
                        // Terrain bytes are stored row by row with col as the x index. With N = 3
                        // the bytes fill (0,0), (1,0), (2,0), (0,1) and so on.
                        tempT = mTileData[col, row];
                        
                        tempT.mTerrainData = DBTerrain.getSafe(br.ReadByte());

                        // A terrain byte with no matching terrain record makes the tile a wall.
                        // The final collision starts equal to the base, and map objects then raise
                        // individual tiles to walls.
                        tempT.mBakedCollisionType_BaseFromMapLoad = tempT.mTerrainData != null ? tempT.mTerrainData.mCollisionTypeBYTE : DBTerrain.COLLISION_WALL;
                        tempT.mBakedCollisionType_Final = tempT.mBakedCollisionType_BaseFromMapLoad;
                        
                        // These flags are cleared on every tile the map covers, so tracks from the
                        // previous map do not persist; the track section further down sets them
                        // again.
                        tempT.mIsMinecartTrack = false;
                        tempT.mIsThereAGateHere_OpenOrClosed = false;
                    }
                }

                //read all different data from binary
                //MAP OBJECTS

                int mapObjectPlaceholderTotal = br.ReadInt32();
                // Makes sure the placeholder container can hold this batch before the spawns
                // below.
                cMapObjectPlaceholder.container_EnsureSize(mapObjectPlaceholderTotal);
                cMapObjectPlaceholder tempMO = null;
                for (int i = 0; i < mapObjectPlaceholderTotal; i++)
                {
                    tempMO = cMapObjectPlaceholder.container_SpawnNew();
                    // An unknown id returns null; its two coordinates are still read below to keep
                    // the stream aligned.
                    tempMO.mMapObjectData = DBMapObject.get(br.ReadInt32());

                    tempMO.mMapPosition.mMapIndex = mCurrentMapIndex;
                    if (tempMO.mMapObjectData != null)
                    {
                        // Per-object placement offsets are added to the stored position, and only
                        // objects with known data are registered with the chunk manager.
                        tempMO.mMapPosition.mX = br.ReadSingle() + tempMO.mMapObjectData.m2DRPG_PlacementWhenLoadOffsetX;
                        tempMO.mMapPosition.mY = br.ReadSingle() + tempMO.mMapObjectData.m2DRPG_PlacementWhenLoadOffsetY;

                        cChunkManager.mapObjectPlaceholder_Add(tempMO);
                    }
                    else
                    {
                        tempMO.mMapPosition.mX = br.ReadSingle();
                        tempMO.mMapPosition.mY = br.ReadSingle();
                    }

                    // This switch is skipped when the lookup returned null, since the object's
                    // flip type is then unknown.
                    if(tempMO.mMapObjectData != null)
                    switch(tempMO.mMapObjectData.mFlipType)
                    {
                        case DBMapObject.FLIPTYPE_ORIGINAL_ONLY:
                            tempMO.mFlipScale.x = mFlipScale_NotFlipped.x;
                            break;
                        case DBMapObject.FLIPTYPE_FLIPPED:
                            tempMO.mFlipScale.x = mFlipScale_Flipped.x;
                            break;
                        case DBMapObject.FLIPTYPE_RANDOM:
                            tempMO.mFlipScale.x = cUtil.randomBool() ? mFlipScale_Flipped.x : mFlipScale_NotFlipped.x;
                            break;
                        case DBMapObject.FLIPTYPE_LOAD_FROM_FILE:
                            // Only the LOAD_FROM_FILE flip type stores a boolean in the file; the
                            // other cases read nothing, so the stream layout depends on the
                            // object's flip type.
                            tempMO.mFlipScale.x = br.ReadBoolean() ? mFlipScale_Flipped.x : mFlipScale_NotFlipped.x;
                            break;
                    }

                    // Presence flag followed by an optional lock id.
                    if(br.ReadBoolean())
                    {
                        tempMO.mLock = DBLock.getSafe(br.ReadInt32());
                    }
                    else
                    {
                        tempMO.mLock = null;
                    }

                    // Presence flag followed by an optional flag integer.
                    if(br.ReadBoolean())
                    {
                        tempMO.mFlag = new cFlag();
                        tempMO.mFlag.mInt1 = br.ReadInt32();
                    }

                    // Objects wider than zero tiles mark the tiles they cover as wall collision
                    // for pathfinding. This runs after the flip switch above, because the flip
                    // decides which way the covered span extends.
                    if(tempMO.mMapObjectData != null && tempMO.mMapObjectData.mCollision_NumberOfTilesToSetAsPathFindingCollision_X > 0)
                    {
                        if(tempMO.mMapObjectData.mCollision_NumberOfTilesToSetAsPathFindingCollision_X == 1)
                        {
                            tempT = getTileSafe((int)tempMO.mMapPosition.mX, (int)tempMO.mMapPosition.mY);
                            if
                            (
                                tempT != null &&
                                tempMO.mMapObjectData.mBaseType != DBTerrain.BASETYPE_WALL &&
                                tempT.mBakedCollisionType_BaseFromMapLoad != DBTerrain.BASETYPE_WALL
                            )
                            {
                                tempT.mBakedCollisionType_Final = DBTerrain.COLLISION_WALL;
                            }
                        }
                        else
                        {
                            // Unflipped objects (positive x scale) span rightward from their tile;
                            // flipped ones end on it. Example: x = 10 and width 3 gives tiles 10
                            // to 12 unflipped, and tiles 8 to 10 flipped.
                            int xTemp = (tempMO.mFlipScale.x > 0) ? (int)tempMO.mMapPosition.mX : (int)tempMO.mMapPosition.mX - (tempMO.mMapObjectData.mCollision_NumberOfTilesToSetAsPathFindingCollision_X - 1);

                            for(int j = 0; j < tempMO.mMapObjectData.mCollision_NumberOfTilesToSetAsPathFindingCollision_X; j++)
                            {
                                // getTileSafe drops the parts of the span that fall off the grid,
                                // so wide objects near an edge do not throw.
                                tempT = getTileSafe(xTemp + j, (int)tempMO.mMapPosition.mY);
                                if
                                (
                                    tempT != null &&
                                    tempT.mBakedCollisionType_BaseFromMapLoad != DBTerrain.BASETYPE_WALL
                                )
                                {
                                    tempT.mBakedCollisionType_Final = DBTerrain.COLLISION_WALL;
                                }
                            }
                        }
                    }
                }

                //ENTITIES

                int entityPlaceholderTotal = br.ReadInt32();
                // Entity records have a fixed layout: an int id followed by two floats, with no
                // optional fields.
                cEntityPlaceholder.container_EnsureSize(entityPlaceholderTotal);
                cEntityPlaceholder tempE = null;
                for (int i = 0; i < entityPlaceholderTotal; i++)
                {
                    tempE = cEntityPlaceholder.container_SpawnNew();
                    tempE.mEntityData = DBEntity.get(br.ReadInt32());

                    tempE.mMapPosition.mMapIndex = mCurrentMapIndex;
                    // Both coordinates are shifted by 0.5 from the stored tile value. The shifted
                    // position is also copied to mMapPosition_FromMapLoad, so the load position
                    // stays available after the entity moves.
                    tempE.mMapPosition.mX = br.ReadSingle() + 0.5f;
                    tempE.mMapPosition.mY = br.ReadSingle() + 0.5f;

                    tempE.mMapPosition_FromMapLoad.set(tempE.mMapPosition);

                    tempE.mCurrentHP = cFormulaManagerTQ.calcTHP_Enemy_Current(tempE.mEntityData);

                    tempE.mCharacterData = null;
                }

                //MINECART TRACKS

                int tracksTotal = br.ReadInt32();
                tempMO = null;
                for (int i = 0; i < tracksTotal; i++)
                {
                    // C# evaluates index arguments left to right, so the first int read is x and
                    // the second is y.
                    mTileData[br.ReadInt32(), br.ReadInt32()].mIsMinecartTrack = true;                    
                }

                //MAP MARKERS - ONE WAY DOOR
                mapObjectPlaceholderTotal = br.ReadInt32();
                // The capacity adds to mStaticArrayTotal because the first batch of map objects
                // already occupies slots in the container.
                cMapObjectPlaceholder.container_EnsureSize(cMapObjectPlaceholder.mStaticArrayTotal + mapObjectPlaceholderTotal);
                tempMO = null;
                // One-way-door records contain only an id and two floats. They have no flip, lock
                // or flag fields, unlike the first map-object section.
                for (int i = 0; i < mapObjectPlaceholderTotal; i++)
                {
                    tempMO = cMapObjectPlaceholder.container_SpawnNew();
                    tempMO.mMapObjectData = DBMapObject.get(br.ReadInt32());

                    tempMO.mMapPosition.mMapIndex = mCurrentMapIndex;
                    if(tempMO.mMapObjectData != null)
                    {
                        tempMO.mMapPosition.mX = br.ReadSingle() + tempMO.mMapObjectData.m2DRPG_PlacementWhenLoadOffsetX;
                        tempMO.mMapPosition.mY = br.ReadSingle() + tempMO.mMapObjectData.m2DRPG_PlacementWhenLoadOffsetY;

                        cChunkManager.mapObjectPlaceholder_Add(tempMO);

                        if (tempMO.mMapObjectData.mCollision_NumberOfTilesToSetAsPathFindingCollision_X > 0)
                        {
                            if (tempMO.mMapObjectData.mCollision_NumberOfTilesToSetAsPathFindingCollision_X == 1)
                            {
                                tempT = getTileSafe((int)tempMO.mMapPosition.mX, (int)tempMO.mMapPosition.mY);
                                if
                                (
                                    tempT != null &&
                                    tempMO.mMapObjectData.mBaseType != DBTerrain.BASETYPE_WALL &&
                                    tempT.mBakedCollisionType_BaseFromMapLoad != DBTerrain.BASETYPE_WALL
                                )
                                {
                                    tempT.mBakedCollisionType_Final = DBTerrain.COLLISION_WALL;
                                }
                            }
                            else
                            {
                                // Same span rule as the first section; here mFlipScale is whatever
                                // the freshly spawned placeholder already holds, since this
                                // section sets no flip.
                                int xTemp = (tempMO.mFlipScale.x > 0) ? (int)tempMO.mMapPosition.mX : (int)tempMO.mMapPosition.mX - (tempMO.mMapObjectData.mCollision_NumberOfTilesToSetAsPathFindingCollision_X - 1);

                                for (int j = 0; j < tempMO.mMapObjectData.mCollision_NumberOfTilesToSetAsPathFindingCollision_X; j++)
                                {
                                    tempT = getTileSafe(xTemp + j, (int)tempMO.mMapPosition.mY);
                                    if
                                    (
                                        tempT != null &&
                                        tempT.mBakedCollisionType_BaseFromMapLoad != DBTerrain.BASETYPE_WALL
                                    )
                                    {
                                        tempT.mBakedCollisionType_Final = DBTerrain.COLLISION_WALL;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        tempMO.mMapPosition.mX = br.ReadSingle();
                        tempMO.mMapPosition.mY = br.ReadSingle();
                    }
                }
            }
        }

        watch.Stop();
        cUtil.log("MAP LOADED! Time=" + watch.ElapsedMilliseconds.ToString());

        // Setting doPostLoadProcess to false loads only the tiles and placeholders, skipping
        // entity placement, spawning and the UI, audio and lighting syncs.
        if(doPostLoadProcess) { postLoadProcess(tileXIn, tileYIn); }
    }

    /// <summary>
    /// The -1000 defaults are sentinels, and both coordinates must differ from -1000 to move
    /// anyone. Steps that depend on the camera, such as LOS baking and POI discovery, run after
    /// characters are spawned and the camera is snapped to its target.
    /// </summary>
    public static void postLoadProcess(float tileXIn = -1000.0f, float tileYIn = -1000.0f)
    {
        cEntityExtension_PortalPersonal.staticContainer_SpawnAllFromMapChange();

        for (int i = 0; i < mCarryOverEntityList_Total; i++)
        {
            // With explicit coordinates, every carry-over entity is stacked on that tile and its
            // character record is updated to match. Otherwise positions set earlier are kept and
            // only the map index changes.
            if(tileXIn != -1000.0f && tileYIn != -1000.0f)
            { 
                mCarryOverEntityList[i].mMapPosition.set(tileXIn, tileYIn, mCurrentMapIndex);
                mCarryOverEntityList[i].transform.position = mCarryOverEntityList[i].mMapPosition.getUnityPosition();
                if(mCarryOverEntityList[i].mLinkedPlaceholder != null && mCarryOverEntityList[i].mLinkedPlaceholder.mCharacterData != null)
                { 
                    mCarryOverEntityList[i].mLinkedPlaceholder.mCharacterData.mMapPosition_Current_.set(mCarryOverEntityList[i].mMapPosition);
                }
            }
            else
            {
                mCarryOverEntityList[i].mMapPosition.setMapIndex(mCurrentMapIndex);
            }

            // Pending automove paths and interactions from the old map are cleared so they do not
            // continue on the new one.
            mCarryOverEntityList[i].automove_Delete();

            if (mCarryOverEntityList[i].mPlayerData != null && mCarryOverEntityList[i].mPlayerData.mInteractionManager != null)
            {
                mCarryOverEntityList[i].mPlayerData.mInteractionManager.resetEverything(true);
            }
        }

        // Every fast-travel POI on this map gets a default fast-travel object whose flag holds the
        // POI's index. Vector3 is a struct, so assigning the unflipped scale copies it rather than
        // sharing it.
        if (DBMapObject.mDefaultFastTravel != null)
        {
            for (int i = 0; i < DBPOI.mTotal; i++)
            {
                if (DBPOI.mData[i].mType == DBPOI.BASETYPE_FASTTRAVEL && DBPOI.mData[i].mMapPosition_NonDiscovery.mMapIndex == mCurrentMapIndex)
                {
                    spawnMapObjectPlaceholder_Manual(DBMapObject.mDefaultFastTravel, DBPOI.mData[i].mMapPosition_NonDiscovery, i).mFlipScale = mFlipScale_NotFlipped;
                }
            }
        }

        // Players that are active but dead, or marked as not carried over by map teleport, are
        // deactivated.
        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
        {
            if
            (
                cGameSaveManager.mPlayerEntitiesInGameSave[i] != null &&
                cGameSaveManager.mPlayerEntitiesInGameSave[i].mIsActive &&
                cGameSaveManager.mPlayerEntitiesInGameSave[i].mPlayerData != null
            )
            {
                if
                (
                    cGameSaveManager.mPlayerEntitiesInGameSave[i].mPlayerData.shouldBeCarriedOver_InMapTeleport() == false ||
                    cGameSaveManager.mPlayerEntitiesInGameSave[i].mIsDead
                )
                {                    
                    cGameSaveManager.mPlayerEntitiesInGameSave[i].setActive(false);
                    //add pets to list
                    for (int j = 0; j < cGameSaveManager.mPlayerEntitiesInGameSave[i].mPlayerData.mCreatureParty_EntityList_Total; j++)
                    {
                        carryOverEntityList_Add(cGameSaveManager.mPlayerEntitiesInGameSave[i].mPlayerData.mCreatureParty_EntityList[j]);
                    }
                }
            }
        }

        cRandomMiniBoss.spawn_MiniBoss_Request();

        DBCharacter.spawn_CharactersOnMap(mCurrentMapIndex);
        DBCharacter.setCharactersWhereTheyAreSupposedToBeInSchedule();
        cCamera.followTarget_TeleportToInstantly(false);

        cLOSManager.bake_VisibleBlockMap();

        //SYNC BOSS HP
        cWindow_BossHP.ensureResetAndClosed(false, true);

        //SYNC MAP DISPLAY
        cMapPresenter.sync_Main(false);

        // Sets the map's default music here; it only starts playing later, from
        // playDefaultOrRequestedMusicNowFromMapLoad.
        cAudioMusic.clearAndSetDefaultMapOrLevelMusic(mCurrentMapData.mMapMusic);
        cWeatherManager.state_SyncFromMapOrLevelLoad(mCurrentMapData.mWeatherVisible);

        DBPOI.discovery_SyncFromMapPosition(cCamera.mMapPosition, false, true, true);
        cTimeOfDayManager.syncLightingColor();

        //minimap
        cWindow_Minimap.mSpecificClassInstance.setFromMapIndex(mCurrentMapData);

        cAudioMusic.playDefaultOrRequestedMusicNowFromMapLoad();

        cLightManager.syncColor_IfInGame(true);

        cPlayer.staticContainer_ResetInputManagersAndInteractions();

        cGUIManager.closeAllFromMapChange();
    }

    /// <summary>
    /// Used when the destination is on the current map: no tiles are reloaded and no characters are
    /// respawned. Players marked for the map entry point are moved to the given tile, activated and
    /// reset as just teleported.
    /// </summary>
    public static void postLoadProcess_SAMEMAP(float tileXIn, float tileYIn, bool syncCameraInstantly)
    {
        cWeatherManager.state_SyncFromMapOrLevelLoad(mCurrentMapData.mWeatherVisible);

        // All presented map objects are deactivated before sync_Main rebuilds the map display
        // below.
        cMapPresenter.mapObject_DeactivateAll();

        cEntityExtension_PortalPersonal.staticContainer_RemoveAllMarkedForDeletion();
        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
        {
            cEntity tempE = cGameSaveManager.mPlayerEntitiesInGameSave[i];

            if 
            (
                tempE != null &&
                tempE.mPlayerData != null && 
                tempE.mPlayerData.shouldBeSetAtMapEntryPoint_InMapLoad()
            )
            {
                tempE.mMapPosition.mX = tileXIn;
                tempE.mMapPosition.mY = tileYIn;
                tempE.mMapPosition.mMapIndex = mCurrentMapIndex;

                tempE.transform.position = tempE.mMapPosition.getUnityPosition();

                tempE.setActive(true);

                tempE.resetFromJustTeleported(true);

                // Runs inside the loop, so the camera snaps once for each player that is moved.
                if(syncCameraInstantly)
                {
                    cCamera.followTarget_TeleportToInstantly(false);
                }
            }
        }
        
        cWindow_BossHP.ensureResetAndClosed(false, true);

        //SYNC MAP DISPLAY
        cMapPresenter.sync_Main(false);

        cAudioMusic.clearAndSetDefaultMapOrLevelMusic(mCurrentMapData.mMapMusic);
        
        DBPOI.discovery_SyncFromMapPosition(cCamera.mMapPosition, false, true, true);

        cWindow_Minimap.mSpecificClassInstance.sync(true, false);

        cAudioMusic.playDefaultOrRequestedMusicNowFromMapLoad();

        cLightManager.syncColor_IfInGame(true);

        cGUIManager.closeAllFromMapChange();
    }

    /// <summary>
    /// The subset of the same-map refresh that moves nobody and leaves map objects and portals
    /// untouched; only weather, boss HP, map display, music, POI discovery, minimap, lighting and
    /// GUI are synced.
    /// </summary>
    public static void postLoadProcess_SAMEMAP_RESPAWN()
    {
        cWeatherManager.state_SyncFromMapOrLevelLoad(mCurrentMapData.mWeatherVisible);

        cWindow_BossHP.ensureResetAndClosed(false, true);

        //SYNC MAP DISPLAY
        cMapPresenter.sync_Main(false);

        cAudioMusic.clearAndSetDefaultMapOrLevelMusic(mCurrentMapData.mMapMusic);

        DBPOI.discovery_SyncFromMapPosition(cCamera.mMapPosition, false, true, true);

        cWindow_Minimap.mSpecificClassInstance.sync(true, false);

        cAudioMusic.playDefaultOrRequestedMusicNowFromMapLoad();

        cLightManager.syncColor_IfInGame(true);

        cGUIManager.closeAllFromMapChange();
    }

    /// <summary>
    /// Only the sign of x is used for flipping: -1 mirrors the object horizontally, and 1 leaves it
    /// as authored.
    /// </summary>
    public static Vector3 mFlipScale_Flipped = new Vector3(-1, 1, 1);
    public static Vector3 mFlipScale_NotFlipped = new Vector3(1, 1, 1);

    /// <summary>
    /// Once per 1000 ms universal tick, and only while the game is not paused, exactly one
    /// inventory is updated in turn. With five inventories, each one is updated every five ticks.
    /// </summary>
    public static void updateManual()
    {
        if(cUtil.isUniversalTimeActiveThisFrame_1000ms())
        {
            if(mMapInventory != null && cGameTimer.mIsPausedOverall == false)
            {
                mMapInventory[mMapInventory_LastUpdatedInventoryIndex].update_AsMapInventory(mMapInventory.Length);
                mMapInventory_LastUpdatedInventoryIndex++;
                if(mMapInventory_LastUpdatedInventoryIndex >= mMapInventory.Length) { mMapInventory_LastUpdatedInventoryIndex = 0; }
            }
        }
    }

    /// <summary>
    /// Guard for init; as a static field initializer it is false before any call.
    /// </summary>
    public static bool mHasBeenInit = false;
}
