/*
 * Computes line-of-sight darkening for the tiles on screen. bake_VisibleBlockMap copies each
 * terrain's blocking flag into the map tile grid, and map objects can later override single tiles.
 * recalc copies those flags into the presenter's on-screen window, which is centred on the last
 * synced camera tile, then flood-fills outward from the centre to uncover reachable tiles. A final
 * pass lets a blocking tile show when a visible open tile touches it diagonally. The flood fill
 * and its caller share a static working-tile field.
 */
using UnityEngine;

public class cLOSManager
{
    /// <summary>
    /// Walks a fixed 1000 by 1000 range, so the map grid must be at least that size with every tile
    /// present.
    /// </summary>
    public static void bake_VisibleBlockMap()
    {
        cTile tempTile = null;
        for (int xx = 0; xx < 1000; xx++)
        {
            for (int yy = 0; yy < 1000; yy++)
            {
                tempTile = cMapManager.mTileData[xx, yy];
                if (tempTile.mTerrainData != null)
                {
                    tempTile.mIsVisibilityBlock = tempTile.mTerrainData.mDoesVisiblyBlock;
                }
                else
                {
                    tempTile.mIsVisibilityBlock = false;
                }
            }
        }
    }

    /// <summary>
    /// Only the three listed block types change the tile; for any other type the tile keeps its
    /// baked value.
    /// </summary>
    public static void bake_HandleMapObject_Changed_Or_ComeIntoScope(cMapObject mo)
    {
        cTile tile = cMapManager.getTileSafe((int)mo.mMapPosition.mX, (int)mo.mMapPosition.mY);
        if (tile == null) return;
        if (mo.mMapObjectData.mVisibleBlockType == DBMapObject.VISIBLEBLOCKTYPE_SWITCHBASED_BLOCKWHEN_STATE_0)
        {
            // The state-0 type blocks while its placeholder is alive, and the state-1 type blocks
            // while it is not.
            tile.mIsVisibilityBlock = mo.mLinkedPlaceholder.mCurrentState == cMapObjectPlaceholder.STATE_ALIVE;
        }
        else if (mo.mMapObjectData.mVisibleBlockType == DBMapObject.VISIBLEBLOCKTYPE_SWITCHBASED_BLOCKWHEN_STATE_1)
        {
            tile.mIsVisibilityBlock = mo.mLinkedPlaceholder.mCurrentState != cMapObjectPlaceholder.STATE_ALIVE;
        }
        else if (mo.mMapObjectData.mVisibleBlockType == DBMapObject.VISIBLEBLOCKTYPE_WINDOW)
        {
            tile.mIsVisibilityBlock = false;
        }
    }

    /// <summary>
    /// Holds the tile at the coordinates the flood fill is about to handle; it is set before each
    /// call.
    /// </summary>
    static cMapPresenterTile mWorkingMapPresenterTile_Current = null;

    /// <summary>
    /// Set to false when line of sight is turned off in settings, or in two-player mode when a
    /// followed entity sits in a black tile.
    /// </summary>
    public static bool mLOSEnabledFinal = true;

    public static void recalc()
    {
        mLOSEnabledFinal = true;
        // With line of sight off, every tile is shown, but baked values are still filled.
        if (!cGameSettings.MAPPING_LOSENABLED)
        {
            mLOSEnabledFinal = false;
            for (int xx = 0; xx < cMapPresenter.mTilesOnShowX; xx++)
            {
                for (int yy = 0; yy < cMapPresenter.mTilesOnShowY; yy++)
                {
                    cMapPresenterTile presenterTile = cMapPresenter.mMapPresenterTile[xx, yy];
                    presenterTile.mLOS_HasBeenDone = true;
                    presenterTile.mLOS_IsBlack = false;
                    presenterTile.mLOS_IsBlack_Final = false;

                    // The world tile is the camera tile plus the offset from the window midpoint;
                    // with midpoint 10, xx 0 and camera tile 50, this reads tile 40.
                    presenterTile.mLOS_BakedValue = cMapManager.getTileSafe_GETDOESVISBLYBLOCK(cMapPresenter.mSync_LastSyncedCameraTileX + xx - cMapPresenter.mTilesOnShowMidpointX, //not directionalStarting, since we use centered tilemapping versus normal..
                        cMapPresenter.mSync_LastSyncedCameraTileY + yy - cMapPresenter.mTilesOnShowMidpointY);
                }
            }
            return;
        }
        for (int xx = 0; xx < cMapPresenter.mTilesOnShowX; xx++)
        {
            for (int yy = 0; yy < cMapPresenter.mTilesOnShowY; yy++)
            {
                cMapPresenterTile presenterTile = cMapPresenter.mMapPresenterTile[xx, yy];
                // Every tile starts black and unvisited, so only tiles the fill reaches become
                // visible.
                presenterTile.mLOS_HasBeenDone = false;
                presenterTile.mLOS_IsBlack = true;
                presenterTile.mLOS_IsBlack_Final = true;

                presenterTile.mLOS_BakedValue = cMapManager.getTileSafe_GETDOESVISBLYBLOCK(cMapPresenter.mSync_LastSyncedCameraTileX + xx - cMapPresenter.mTilesOnShowMidpointX, //not directionalStarting, since we use centered tilemapping versus normal..
                    cMapPresenter.mSync_LastSyncedCameraTileY + yy - cMapPresenter.mTilesOnShowMidpointY);
            }
        }
        // The centre tile is treated as open so the fill always spreads, even when the viewer
        // stands on a blocking tile.
        cMapPresenter.mMapPresenterTile[cMapPresenter.mTilesOnShowMidpointX, cMapPresenter.mTilesOnShowMidpointY].mLOS_BakedValue = false;

        mWorkingMapPresenterTile_Current = cMapPresenter.mMapPresenterTile[cMapPresenter.mTilesOnShowMidpointX, cMapPresenter.mTilesOnShowMidpointY];
        los_FloodFill_ScanlineStack(cMapPresenter.mTilesOnShowMidpointX, cMapPresenter.mTilesOnShowMidpointY);

        los_FloodFill_Final();

        // Forces the 3 by 3 block around the centre visible, so the midpoint must be at least one
        // tile from each edge of the window.
        for (int xx = -1; xx < 2; xx++)
        {
            for (int yy = -1; yy < 2; yy++)
            {
                cMapPresenter.mMapPresenterTile[xx + cMapPresenter.mTilesOnShowMidpointX, yy + cMapPresenter.mTilesOnShowMidpointY].mLOS_IsBlack_Final = false;
            }
        }

        if (cPlayer.m2PlayerModeActive)
        {
            if (cCamera.followTargetEntity_AreAnyInisdeLOSBlack_UseLocalMPT())
            {
                mLOSEnabledFinal = false;
            }
            
        }
    }

    /// <summary>
    /// Recursive four-neighbour fill. A blocking tile is marked visible, so walls show, but the
    /// fill does not spread past it. Each tile is flagged done on entry and visited at most once.
    /// The caller must set mWorkingMapPresenterTile_Current to the tile at (x,y) first, and each
    /// neighbour is fetched into that field just before its check and call.
    /// </summary>
    private static void los_FloodFill_ScanlineStack(int x, int y)
    {
        mWorkingMapPresenterTile_Current.mLOS_HasBeenDone = true;
        if (mWorkingMapPresenterTile_Current.mLOS_BakedValue)
        {
            mWorkingMapPresenterTile_Current.mLOS_IsBlack = false;
            return;
        }

        // A tile already uncovered is not expanded again.
        if (!mWorkingMapPresenterTile_Current.mLOS_IsBlack) return;
        mWorkingMapPresenterTile_Current.mLOS_IsBlack = false;
        mWorkingMapPresenterTile_Current = cMapPresenter.getMapPresenterTileSafe(x - 1, y);
        if (mWorkingMapPresenterTile_Current != null && !mWorkingMapPresenterTile_Current.mLOS_HasBeenDone) los_FloodFill_ScanlineStack(x - 1, y);
        mWorkingMapPresenterTile_Current = cMapPresenter.getMapPresenterTileSafe(x + 1, y);
        if (mWorkingMapPresenterTile_Current != null && !mWorkingMapPresenterTile_Current.mLOS_HasBeenDone) los_FloodFill_ScanlineStack(x + 1, y);
        mWorkingMapPresenterTile_Current = cMapPresenter.getMapPresenterTileSafe(x, y - 1);
        if (mWorkingMapPresenterTile_Current != null && !mWorkingMapPresenterTile_Current.mLOS_HasBeenDone) los_FloodFill_ScanlineStack(x, y - 1);
        mWorkingMapPresenterTile_Current = cMapPresenter.getMapPresenterTileSafe(x, y + 1);
        if (mWorkingMapPresenterTile_Current != null && !mWorkingMapPresenterTile_Current.mLOS_HasBeenDone) los_FloodFill_ScanlineStack(x, y + 1);
    }

    /// <summary>
    /// Starts the final value from the fill result, then only blocking tiles that are still black
    /// check their four diagonals. The bounds tests keep each diagonal inside the window.
    /// </summary>
    private static void los_FloodFill_Final()
    {
        cMapPresenterTile mapPresenterTile = null;
        cMapPresenterTile cornerMapPresenterTile = null;
        for (int xx = 0; xx < cMapPresenter.mTilesOnShowX; xx++)
        {
            for (int yy = 0; yy < cMapPresenter.mTilesOnShowY; yy++)
            {
                mapPresenterTile = cMapPresenter.mMapPresenterTile[xx, yy];
                mapPresenterTile.mLOS_IsBlack_Final = mapPresenterTile.mLOS_IsBlack;
                if (mapPresenterTile.mLOS_IsBlack && mapPresenterTile.mLOS_BakedValue)
                {
                    //check corners too..
                    if (xx >= 1 && yy >= 1)
                    {
                        cornerMapPresenterTile = cMapPresenter.mMapPresenterTile[xx - 1, yy - 1];
                        los_CheckCorner(mapPresenterTile, cornerMapPresenterTile);
                    }

                    if (xx < cMapPresenter.mTilesOnShowX - 1 && yy >= 1)
                    {
                        cornerMapPresenterTile = cMapPresenter.mMapPresenterTile[xx + 1, yy - 1];
                        los_CheckCorner(mapPresenterTile, cornerMapPresenterTile);
                    }

                    if (xx < cMapPresenter.mTilesOnShowX - 1 && yy < cMapPresenter.mTilesOnShowY - 1)
                    {
                        cornerMapPresenterTile = cMapPresenter.mMapPresenterTile[xx + 1, yy + 1];
                        los_CheckCorner(mapPresenterTile, cornerMapPresenterTile);
                    }

                    if (xx >= 1 && yy < cMapPresenter.mTilesOnShowY - 1)
                    {
                        cornerMapPresenterTile = cMapPresenter.mMapPresenterTile[xx - 1, yy + 1];
                        los_CheckCorner(mapPresenterTile, cornerMapPresenterTile);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A visible open tile on the diagonal reveals the blocking tile, so wall corners seen at an
    /// angle show instead of staying dark.
    /// </summary>
    private static void los_CheckCorner(cMapPresenterTile mapPresenterTileIn, cMapPresenterTile cornerMapPresenterTileIn)
    {
        if (!cornerMapPresenterTileIn.mLOS_IsBlack && !cornerMapPresenterTileIn.mLOS_BakedValue)
        {
            mapPresenterTileIn.mLOS_IsBlack_Final = false;
        }
    }
}
