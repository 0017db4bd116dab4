/*
 * Defines one waypoint route: its name, map, the schedule states and actions for each end, and the
 * ordered list of path nodes filled by the loader. Index 0 is the start and the last node is the
 * end. getNext walks that order in either direction, optionally jumping to the next node flagged
 * as a shortcut, and findNearestNode picks a node to join the route at.
 */
using UnityEngine;

public class cWaypointData
{
    public string mName;
    public int mIndexInDatabase;
    public int mBaseType;
    public int mMapIndex;
    public int mScheduleState_AtEnd;
    public int mScheduleState_AtStart;
    /// <summary>
    /// These defaults only matter for objects made without cr, which overwrites both.
    /// </summary>
    public int mScheduleState_WalkingTowards_End = cSchedule.STATE_WALKING_WAYPOINT_GENERIC;
    public int mScheduleState_WalkingTowards_Start = cSchedule.STATE_WALKING_WAYPOINT_GENERIC;

    public cAction mAction_Complete_ArrivedAtStart;
    public cAction mAction_Complete_ArrivedAtEnd;
    public cAction[] mAction_Throughout;
            
    /// <summary>
    /// Number of nodes actually loaded; the array can be longer than this.
    /// </summary>
    public int mWaypointNodeTotal;
    public cWaypointNode[] mWaypointNodes;

    public cWaypointNode mWaypointNode_First;
    public cWaypointNode mWaypointNode_Last;
        

    /// <summary>
    /// Creates the array at exactly sizeIn on first use; after that it only grows, to one more than
    /// asked, and never shrinks.
    /// </summary>
    public void ensureSize(int sizeIn)
    {
        if (mWaypointNodes == null)
        {
            mWaypointNodes = new cWaypointNode[sizeIn];
        }

        if(sizeIn > mWaypointNodes.Length)
        {
            System.Array.Resize<cWaypointNode>(ref mWaypointNodes, sizeIn + 1);
        }
    }

    /// <summary>
    /// Returns null when there is no further node: at either end without shortcuts, or when no
    /// shortcut node lies ahead in the chosen direction. With 5 nodes and a shortcut only at index
    /// 3, starting at 0 toward the end returns node 3, while starting at 4 toward the end returns
    /// null either way.
    /// </summary>
    public cWaypointNode getNext(int currentIndexIn, bool headTowardsEndIn, bool followShortcut)
    {
        if (followShortcut)
        {
            if (headTowardsEndIn)
            {
                for (int a = currentIndexIn + 1; a < mWaypointNodeTotal; a++)
                {
                    // Found a shortcut in the direction we're going
                    if (mWaypointNodes[a].mIsShortcut)
                    {
                        return mWaypointNodes[a];
                    }
                }
            }
            else
            {
                for (int a = currentIndexIn - 1; a >= 0; a--)
                {
                    // Found a shortcut in the direction we're going
                    if(mWaypointNodes[a].mIsShortcut)
                    {
                        return mWaypointNodes[a];
                    }
                }
            }
        }
        else
        {

            if (headTowardsEndIn)
            { 
                if(currentIndexIn < mWaypointNodeTotal -1)
                {
                    return mWaypointNodes[currentIndexIn + 1];
                }
            }
            else
            {
                if(currentIndexIn > 0)
                {
                    return mWaypointNodes[currentIndexIn - 1];
                }
            }
        }
        
        // Couldnt find a shortcut
        return null;
    }

    /// <summary>
    /// Appends a new node at the next index and records that index on it; the array must already
    /// have room, which ensureSize provides.
    /// </summary>
    public cWaypointNode getNext_ForLoading()
    {
        mWaypointNodes[mWaypointNodeTotal] = new cWaypointNode();
        mWaypointNodes[mWaypointNodeTotal].mIndexInArray = mWaypointNodeTotal;
        mWaypointNodeTotal++;

        return mWaypointNodes[mWaypointNodeTotal - 1];
    }

    /// <summary>
    /// Bounds-checked lookup that gives null for a missing list or an out-of-range index, including
    /// negatives.
    /// </summary>
    public cAction getActionThroughout_Safe(int indexIn)
    {
        if(mAction_Throughout != null && indexIn >= 0 && indexIn < mAction_Throughout.Length)
        {
            return mAction_Throughout[indexIn];
        }

        return null;
    }

    /// <summary>
    /// Compares squared distances, which order the same as real distances without a square root;
    /// ties keep the earlier node, and an empty route gives null.
    /// </summary>
    public cWaypointNode findNearestNode(cMapPosition mapPositionIn)
    {
        cWaypointNode nearestWaypointNode = null;

        float distanceToNearest = 0;
        float distanceTemp = 0;

        for (int a = 0; a < mWaypointNodeTotal; a++)
        {
            if (nearestWaypointNode == null)
            {
                nearestWaypointNode = mWaypointNodes[a];
                distanceToNearest = mapPositionIn.calcDistance_NOSQUAREROOT(mWaypointNodes[a].mX, mWaypointNodes[a].mY);
            }
            else
            {
                distanceTemp = mapPositionIn.calcDistance_NOSQUAREROOT(mWaypointNodes[a].mX, mWaypointNodes[a].mY);
                if (distanceTemp < distanceToNearest)
                {
                    nearestWaypointNode = mWaypointNodes[a];
                    distanceToNearest = distanceTemp;
                }
            }
        }
        return nearestWaypointNode;
    }
}
