/*
 * Stores the state of one map grid cell: its terrain, base and final collision codes, visibility
 * and line-of-sight flags, grid position, and the scratch values and parent link used by path
 * finding.
 */
using UnityEngine;

public class cTile
{
    public cTerrainData mTerrainData;

    public byte mBakedCollisionType_BaseFromMapLoad = DBTerrain.COLLISION_NORMAL_GROUND;
    public byte mBakedCollisionType_Final = DBTerrain.COLLISION_NORMAL_GROUND;

    public bool mIsThereAGateHere_OpenOrClosed;

    public bool mIsVisibilityBlock;
    public bool mIsLOSBlack;

    public int mGridLoc_X;
    public int mGridLoc_Y;

    public bool mIsMinecartTrack;

    /// <summary>
    /// The initialiser runs for both constructors, so every tile gets its own value from
    /// cUtil.randomFloat(0, 1) when created.
    /// </summary>
    public float mVariation = cUtil.randomFloat(0, 1);

    public int mPathFinding_F;
    public int mPathFinding_H;
    public int mPathFinding_G;

    public cTile mPathFinding_ParentTile;

    public cTile()
    {

    }

    public cTile(int gridLocX, int gridLocY)
    {
        mGridLoc_X = gridLocX;
        mGridLoc_Y = gridLocY;
    }

    /// <summary>
    /// Clears the scratch values and parent link so a new search does not follow links left by an
    /// earlier one.
    /// </summary>
    public void pathFinding_Reset()
    {
        mPathFinding_F = 0;
        mPathFinding_H = 0;
        mPathFinding_G = 0;

        mPathFinding_ParentTile = null;
    }
}
