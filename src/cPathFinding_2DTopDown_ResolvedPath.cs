using System;
using UnityEngine;

public class cPathFinding_2DTopDown_ResolvedPath
{
    public int mIndexInArray = 0;
    public bool mIsActive;
    public float mMovementSpeedMult = 1f; // used to make them walk faster then normal to catch up
    public cEntity mLinkedEntity;
    /// <summary>
    /// Index 0 is the goal and the highest index is the first step from the start.
    /// </summary>
    public Vector3[] mNodeArray = new Vector3[20]; // allow heap of space, and resize when needed (done in add post function, mine incrmented by 20)
    public int mMapIndex;
    public int mNodeCurrentIndex;
    public int mNumberOfAttemptsAtThisNode;
    public int mNodeTotal;
    public int mBehaviourType;

    public static int mStaticContainer_Total = 0;
    public static cPathFinding_2DTopDown_ResolvedPath[] mStaticContainer_Array;

    public void reset()
    {
        mNodeTotal = 0;
        mNodeCurrentIndex = 0;
        mLinkedEntity = null;
        mNumberOfAttemptsAtThisNode = 0;
    }

    public void setActive(bool valIn)
    {
        mIsActive = valIn;
    }

    /// <summary>
    /// Moves one step toward the goal and returns false once the path runs out.
    /// </summary>
    public bool bumpToNextNode(ref Vector3 v)
    {
        mNodeCurrentIndex--;
        mNumberOfAttemptsAtThisNode = 0;
        if (mNodeCurrentIndex < 0)
        {
            return false;
        }
        v.x = mNodeArray[mNodeCurrentIndex].x;
        v.y = mNodeArray[mNodeCurrentIndex].y;
        return true;
    }

    public void addPos_FromTile(cTile t)
    {
        if (mNodeTotal >= mNodeArray.Length)
            Array.Resize(ref mNodeArray, mNodeTotal + 20);

        // Node is the tile centre in world units; y is negated because grid rows go down while
        // world y goes up.
        mNodeArray[mNodeTotal].x = (t.mGridLoc_X + 0.5f) * cGameSettings.UNITY_TILEW;
        mNodeArray[mNodeTotal].y = -(t.mGridLoc_Y + 0.5f) * cGameSettings.UNITY_TILEH;
        mNodeTotal++;
    }

    public Vector3 getFinalTargetPos()
    {
        if (mNodeTotal <= 0)
            return Vector3.zero;
        return mNodeArray[0]; // always 0 as thats the "original target/base of the path"
    }

    public bool getCurrentTargetPos(ref Vector3 v)
    {
        if (mNodeCurrentIndex < 0 || mNodeCurrentIndex >= mNodeTotal)
            return false;
        v.x = mNodeArray[mNodeCurrentIndex].x;
        v.y = mNodeArray[mNodeCurrentIndex].y;
        return true;
    }

    // statics
    public static cPathFinding_2DTopDown_ResolvedPath staticContainer_FindFree()
    {
        cPathFinding_2DTopDown_ResolvedPath free = null;
        for (int a = 0; a < mStaticContainer_Total; a++)
        {
            if (mStaticContainer_Array[a].mIsActive == false)
            {
                free = mStaticContainer_Array[a];
                break;
            }
        }

        // if not free, just make a new one
        if (free == null)
        {
            // New paths join the pool when none are free. Their mIndexInArray takes the current
            // total, and the total is then increased.
            if (mStaticContainer_Total >= mStaticContainer_Array.Length)
                Array.Resize(ref mStaticContainer_Array, mStaticContainer_Total + 15);
            free = new cPathFinding_2DTopDown_ResolvedPath();

            // add to all
            free.mIndexInArray = mStaticContainer_Total;
            mStaticContainer_Array[mStaticContainer_Total] = free;
            mStaticContainer_Total++;
        }

        if (free == null) return null;

        free.reset();
        return free;
    }
}
