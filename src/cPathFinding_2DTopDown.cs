using UnityEngine;

public class cPathFinding_2DTopDown
{
    private static cPathFinding_2DTopDown_List mList_Open; // tiles that need to be checked for neighbors, remaining to look at
    private static cPathFinding_2DTopDown_List mList_Closed; // tiles that have already been looked at

    public const int BEHAVIOUR_NPC_CHASINGCOMBATTARGET = 0;
    public const int BEHAVIOUR_NPC_RETURNINGTOSPAWN = 1;
    public const int BEHAVIOUR_NPC_FOLLOWINGLEADER = 2;

    private static bool mHasBeenInit = false;
    private static int mNumberOfPathsCalculatedThisFrame = 0;

    public static void init()
    {
        if (mHasBeenInit) return;
        mHasBeenInit = true;
        mList_Open = new cPathFinding_2DTopDown_List();
        mList_Closed = new cPathFinding_2DTopDown_List();
        
        // Pool starts with room for 30 paths and grows by 15 when full.
        cPathFinding_2DTopDown_ResolvedPath.mStaticContainer_Array = new cPathFinding_2DTopDown_ResolvedPath[30];
    }

    // looks like this thing rarely increments past 1, so we'ree ok
    public static bool request(cEntity eIn, cMapPosition targetPos, float speedMultIn=1f, int behaviourTypeIn=BEHAVIOUR_NPC_CHASINGCOMBATTARGET)
    {
        // heavy processing, do only 3 per frame
        if (mNumberOfPathsCalculatedThisFrame >= 3)
        {
            return false;
        }

        cTile tileResult = null;
        
        if (!mainAlgorithm_Process((int)eIn.mMapPosition.mX, (int)eIn.mMapPosition.mY, (int)targetPos.mX, (int)targetPos.mY, ref tileResult, false)) return false;

        // then generate the actual path from the result back (looking at backwards recursive chain)
        cPathFinding_2DTopDown_ResolvedPath p = null;
        if (eIn.mPathFinding_ResolvedPath != null)
        {
            p = eIn.mPathFinding_ResolvedPath;
            p.reset(); // reset it so it can be used again
            p.setActive(false); // set to false, so it can be added again
        }

        // find a free one, if we dont have one to re-use
        if (p == null) p = cPathFinding_2DTopDown_ResolvedPath.staticContainer_FindFree();
        mainAlgorithm_Process_ConstructPath(p, tileResult);
        p.mLinkedEntity = eIn;
        p.mLinkedEntity.pathFinding_Set(p);
        // Nodes are stored from the target back to the start, so walking begins at the last index
        // and counts down.
        p.mNodeCurrentIndex = (p.mNodeTotal - 1); // set to last one, local pos gets reset to start of list when we link it up

        p.mMovementSpeedMult = speedMultIn;
        p.mBehaviourType = behaviourTypeIn;

        p.setActive(true);

        mNumberOfPathsCalculatedThisFrame++;

        return true;
    }

    /// <summary>
    /// A* over the tile grid, with eight neighbours. The open and closed lists are shared statics,
    /// so only one search can run at a time.
    /// </summary>
    private static bool mainAlgorithm_Process(int sourceX, int sourceY, int targetX, int targetY, ref cTile resultingTile, bool forceFindPathButTakeLonger)
    {
        mList_Open.reset();
        mList_Closed.reset();

        cTile t = null;
        cTile tChecker = null;

        byte iterationFindOptionType = 0; // set to 0 for default, which means it will not include extra range around a confligint target

        t = cMapManager.getTileSafe(sourceX, sourceY);
        if (t == null) return false;
        t.pathFinding_Reset();
        mList_Open.addTile(t);

        // The search gives up after 80 expansions, or 500 if forced, and returns false, so long
        // paths fail instead of stalling the frame.
        int timeOut = 0;
        while (mList_Open.getTotal() > 0)
        {
            if (forceFindPathButTakeLonger == true)
            {
                if (timeOut > 500) return false;
                timeOut++;
            }
            else
            {
                if (timeOut > 80) return false;
                timeOut++;
            }

            t = mList_Open.getLowestFScoreAndRemove();
            mList_Closed.addTile(t);

            if (t.mGridLoc_X == targetX && t.mGridLoc_Y == targetY)
            {
                resultingTile = t;
                return true;
            }

            for (int looperY = -1; looperY < 2; looperY++)
            {
                for (int looperX = -1; looperX < 2; looperX++)
                {
                    // ignore self
                    if (looperY == 0 && looperX == 0)
                        continue;

                    tChecker = cMapManager.getTileSafe(t.mGridLoc_X + looperX, t.mGridLoc_Y + looperY);
                    if (tChecker == null)
                        continue;

                    // check if tile is just in the local bounds of presenter (this is the new bound, always local player centered)
                    if (cMapPresenter.isInMapPresenterTileScope_InsideATile(t.mGridLoc_X + looperX, t.mGridLoc_Y + looperY) == false)
                        continue;

                    // because it can go diagnol, we need to check specifically if its ok to traverse and shoot the current one on left and right almost corner of tile=
                    // ADDED:: thIS CHECK BELOW, WE CHECK IF THE DIAGNOL ISNT ALLOWED EVEN IF IN THE TARGET SPOT ALREADY. this was a bug, i think, but then the .isPosActuallyTaken wont occur/ or not as much, yes cus we show extra coords of collisions past dialaasdhagard tile range, so that targets can predict 2 squares ahead now
                    if (looperX != 0 && looperY != 0 && (cMapManager.getTileSafe_IsCollision(t.mGridLoc_X + looperX, t.mGridLoc_Y, iterationFindOptionType) != false || cMapManager.getTileSafe_IsCollision(t.mGridLoc_X, t.mGridLoc_Y + looperY, iterationFindOptionType) != false))
                        continue;
                    // The target tile may be entered even if it is blocked, so paths can reach an
                    // occupied or blocked target.
                    if (tChecker.mBakedCollisionType_Final != iterationFindOptionType &&
                        !(tChecker.mGridLoc_X == targetX && tChecker.mGridLoc_Y == targetY))
                    {
                        continue;
                    }
                        
                    if (mList_Closed.isInList(tChecker))
                        continue;
                    
                    if (mList_Open.isInList(tChecker) == false)
                    {
                        mList_Open.addTile(tChecker);
                        tChecker.mPathFinding_ParentTile = t;

                        mainAlgorithm_Process_CalcValues(tChecker, targetX, targetY, (looperY != 0 && looperX != 0));
                    }
                    else mainAlgorithm_Process_CheckIfBetterPath(t, tChecker, (looperY != 0 && looperX != 0));
                }
            }
        }
        return false;
    }

    private static void mainAlgorithm_Process_CalcValues(cTile t, int targetX, int targetY, bool isDiagonalIn)
    {
        // Straight steps cost 10 and diagonals 14, about 10 times root two. H is the Manhattan
        // distance times 10, so from (0,0) to (3,4) H is 70.
        t.mPathFinding_G = isDiagonalIn ? 14 + t.mPathFinding_ParentTile.mPathFinding_G : 10 + t.mPathFinding_ParentTile.mPathFinding_G;
        t.mPathFinding_H = (cUtil.getPositiveInt(t.mGridLoc_X - targetX) * 10) + (cUtil.getPositiveInt(t.mGridLoc_Y - targetY) * 10);
        t.mPathFinding_F = t.mPathFinding_G + t.mPathFinding_H;
    }

    public static void mainAlgorithm_Process_CheckIfBetterPath(cTile currentTile, cTile testTile, bool isDiagonalIn)
    {
        int testG = isDiagonalIn ? 14 + currentTile.mPathFinding_G : 10 + currentTile.mPathFinding_G;
        if (testG < testTile.mPathFinding_G)
        {
            testTile.mPathFinding_G = testG;
            testTile.mPathFinding_F = testG + testTile.mPathFinding_H;
            testTile.mPathFinding_ParentTile = currentTile;
        }
    }

    private static void mainAlgorithm_Process_ConstructPath(cPathFinding_2DTopDown_ResolvedPath p, cTile resultTileIn)
    {
        // The start tile is never added, because the reset in pathFinding_Reset leaves it with no
        // parent.
        while (resultTileIn.mPathFinding_ParentTile != null)
        {
            p.addPos_FromTile(resultTileIn);
            resultTileIn = resultTileIn.mPathFinding_ParentTile;
        }
    }
    
    //
    public static void updateManual()
    {
        mNumberOfPathsCalculatedThisFrame = 0;
    }
}
