/*
 * Holds every waypoint definition in one static array. Setup code sizes the array with
 * setArraySize, then calls cr once per waypoint so each one takes the next slot.
 * completeLoadDatabase then reads the binary waypoints resource and fills in each defined
 * waypoint's path nodes. Callers look definitions up by index through get or getSafe. The load
 * must run after the definitions exist, because nodes are only attached to slots that already hold
 * data.
 */
using System;
using System.IO;
using UnityEngine;

public class DBWaypoint
{
    public const int BASETYPE_GENERIC = 0;
    /// <summary>
    /// Shared by every waypoint; a slot stays null until cr fills it.
    /// </summary>
    public static cWaypointData[] mData;
    /// <summary>
    /// Count of waypoints created so far, which is also the slot the next cr call writes to.
    /// </summary>
    public static int mTotal;
    public static DBWaypoint mInstance;

    public virtual void loadDatabase()
    {
        
    }
    /// <summary>
    /// Allocates only on the first call; later calls keep the existing array and its size, whatever
    /// sizeIn is.
    /// </summary>
    public static void setArraySize(int sizeIn)
    {
        if (mData == null)
        {
            mData = new cWaypointData[sizeIn];
        }
    }

    /// <summary>
    /// No bounds or null check, so an index outside the array throws.
    /// </summary>
    public static cWaypointData get(int indexIn)
    {
        return mData[indexIn];
    }

     /// <summary>
     /// Returns null for indices at or past the array length, and also for slots cr never filled,
     /// which lets the loader skip undefined waypoints.
     /// </summary>
     public static cWaypointData getSafe(int indexIn)
    {
        if (indexIn < mData.Length)
        {
            return mData[indexIn];
        }
        return null;
    }

    /// <summary>
    /// Creates a waypoint in the next free slot, so its database index is its creation order rather
    /// than any passed value; the new object is also handed back through refIn. The array must
    /// already be sized with room for it, or the write throws.
    /// </summary>
    public static void cr(int indexTemp, int mapIndexIn, ref cWaypointData refIn, int baseTypeIn, string nameIn, int scheduleState_AtStart = 0, int scheduleState_AtEnd = 0, int scheduleState_WalkTowards_Start = 5, int scheduleState_WalkTowards_End = 5, cAction onComplete_ArrivedAtStart = null, cAction onComplete_ArrivedAtEnd = null, cAction[] throughout = null)
    {
        refIn = new cWaypointData();

        refIn.mIndexInDatabase = mTotal;
        mData[mTotal] = refIn;
        refIn.mName = nameIn;
        refIn.mBaseType = baseTypeIn;
        refIn.mMapIndex = mapIndexIn;
        refIn.mAction_Complete_ArrivedAtEnd = onComplete_ArrivedAtEnd;
        refIn.mAction_Complete_ArrivedAtStart = onComplete_ArrivedAtStart;
        refIn.mAction_Throughout = throughout;
        refIn.mScheduleState_AtStart = scheduleState_AtStart;
        refIn.mScheduleState_AtEnd = scheduleState_AtEnd;
        refIn.mScheduleState_WalkingTowards_Start = scheduleState_WalkTowards_Start;
        refIn.mScheduleState_WalkingTowards_End = scheduleState_WalkTowards_End;
        // Advance only after the slot is written, so the next call takes the following one.
        mTotal++;
    }


    public static void completeLoadDatabase()
    {        
        cUtil.log("Loading waypoints file");

        // With waypoints turned off nothing is read, and the definitions keep no nodes.
        if (cGameSettings.RULE_USE_WAPOINTS == false)
        {
            return; 
        }        

        TextAsset ta = null;

        ta = Resources.Load("Maps/TQ/waypoints") as TextAsset;
        MemoryStream ms = new MemoryStream(ta.bytes);
        BinaryReader reader = new BinaryReader(ms);

        if (reader != null)
        {
            // Format: version, waypoint count, then per waypoint a node count, and per node x, y,
            // shortcut flag, linked-action flag and, only if that flag is set, an action index.
            // Any version other than 1 is ignored and nothing is loaded.
            int versionIn = reader.ReadInt32();

            if (versionIn == 1)
            {

                int totalWaypointsIn = reader.ReadInt32();

                cWaypointData waypointData = null;
                cWaypointNode node;

                int actionIndexTemp = 0;

                for (int wI = 0; wI < totalWaypointsIn; wI++)
                {
                    waypointData = DBWaypoint.getSafe(wI);
                    // Just a check for larger defs file
                    if (waypointData != null)
                    {
                        int totalNodes = reader.ReadInt32();
                        // Grows the node array before getNext_ForLoading appends into it.
                        waypointData.ensureSize(totalNodes);
                        //Read nodes
                        for (int nodeI = 0; nodeI < totalNodes; nodeI++)
                        {
                            node = waypointData.getNext_ForLoading();
                            // Stored coordinates are whole tiles; adding 0.5 puts the node at the
                            // tile centre, so a stored 3 becomes 3.5.
                            node.mX = reader.ReadInt32() + 0.5f;
                            node.mY = reader.ReadInt32() + 0.5f;
                            node.mIsShortcut = reader.ReadBoolean();                                                   
                            if (reader.ReadBoolean())
                            {
                                // The index refers to the waypoint's own throughout-action list
                                // set in cr; an out-of-range index gives null and is logged.
                                actionIndexTemp = reader.ReadInt32();
                                node.mLinkedAction = waypointData.getActionThroughout_Safe(actionIndexTemp);
                                if (node.mLinkedAction == null)
                                {
                                    cUtil.log("ERRORR! Waypoint doesnt have linked action! Waypoint index=" + wI.ToString() + ", actionIndex=" + actionIndexTemp.ToString());
                                }
                            }
                        }

                        // First and last nodes are cached for arrival handling; a waypoint with
                        // zero nodes leaves them unset.
                        if (waypointData.mWaypointNodeTotal > 0)
                        {
                            waypointData.mWaypointNode_First = waypointData.mWaypointNodes[0];
                            waypointData.mWaypointNode_Last = waypointData.mWaypointNodes[waypointData.mWaypointNodeTotal - 1];
                        }
                    }
                    else
                    {
                        cUtil.log("ERRORR! Waypoint doesnt exist! Index=" + wI.ToString());
                        // The data is still consumed field by field in the same shape as above, so
                        // the reader stays aligned for the next waypoint.
                        int totalNodesIn = reader.ReadInt32();
                        for (int nodeI = 0; nodeI < totalNodesIn; nodeI++)
                        {
                            reader.ReadInt32();
                            reader.ReadInt32();
                            reader.ReadBoolean();
                            if (reader.ReadBoolean())
                            {
                                reader.ReadInt32();
                            }
                        }
                    }
                }
            }
        }

        cUtil.log("Waypoints loaded!");
    }

    public virtual void toSaveString(ref string s) { }
    public virtual bool parseFromSaveString_(ref string s) { return true; }

    public virtual void toSaveString(BinaryWriter writer) { }
    public virtual bool parseFromSaveString_(BinaryReader reader) { return true; }


    public static void updateManual()
    {

    }
}
