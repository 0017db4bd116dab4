/*
 * Tracks which waypoint a character is walking and which node it is heading to. There are two
 * slots: one set from the character's schedule, and an override that takes priority in resolveSub
 * until it is completed. setWaypoint starts a route on either slot, setWaypointNode advances node
 * by node, and setAsCompleted applies the arrival effects and releases a finished override. The
 * direction flag, speed, shortcut flag and delay live on this object and are shared by both slots,
 * so setting one route changes them for the other too.
 */
using UnityEngine;

public class cWaypointCurrentlyFollowing_Sub
{
    public cWaypointData mWaypointData;
    public cWaypointNode mNode_HeadingTowards;
    public cWaypointNode mNode_MostRecentlyArrivedAt;
    public bool mHasCompleted;
}

public class cWaypointCurrentlyFollowing
{
    public cCharacterData mBelongToCharacter;
    public cEntity mBelongToEntity;
    public bool mIsActive = false;
    public float mMovementSpeedMult = 0.5f;
    public bool mHeadingTowardsEnd;
    /// <summary>
    /// When false, arrival actions are skipped, but the schedule state and anchor position still
    /// change.
    /// </summary>
    public bool mProcessActions = true;
    /// <summary>
    /// Hour of the day, taken from the time-of-day manager, when the route was last set.
    /// </summary>
    public int mHourLastSet;

    public int mNumberOfAttemptsAtThisNode;
    public bool mFollowShortcut;  
    public float mDelayBeforeContinue = 0;
    public cWaypointCurrentlyFollowing_Sub mCurrent_ResolvedFromSchedule;
    public cWaypointCurrentlyFollowing_Sub mCurrent_Override;


    public cWaypointCurrentlyFollowing(cCharacterData belongToCharacter, cEntity belongToEntity = null)
    {
        mBelongToCharacter = belongToCharacter;
        mBelongToEntity = belongToEntity;        
    }
        
    public void setActive(bool valIn)
    {
        // Turning on clears the entity's wander target so it does not compete with the route.
        mIsActive = valIn;
        if (valIn)
        {
            if (mBelongToEntity != null)
            {
                mBelongToEntity.mAI_WanderPosition = null;
            }
        }
    }

    /// <summary>
    /// Returns the override until it is marked completed; at that point the override is dropped and
    /// the schedule route is returned, which may be null.
    /// </summary>
    public cWaypointCurrentlyFollowing_Sub resolveSub()
    {
        if (mCurrent_Override != null)
        {
            if (mCurrent_Override.mHasCompleted)
            {
                mCurrent_Override = null;
            }
            else {
                return mCurrent_Override;
            }
        }

        return mCurrent_ResolvedFromSchedule;
    }

    /// <summary>
    /// Only marking as completed (valIn true) with a waypoint assigned has effects. The character's
    /// schedule state and the arrival action for the current direction are applied. The character
    /// is anchored to wander around the last node when heading to the end, or the first node
    /// otherwise. A completed override is released.
    /// </summary>
    public void setAsCompleted(cWaypointCurrentlyFollowing_Sub subIn, bool valIn, cCharacterData cIn)
    {
        subIn.mHasCompleted = valIn; 
        
        if (subIn.mWaypointData != null & valIn)
        {
            if (mHeadingTowardsEnd)
            {
                if (cIn != null) cGameChanger.schedule_SetState(null, cIn, subIn.mWaypointData.mScheduleState_AtEnd);
                if (mProcessActions) cActionManager.processAction(subIn.mWaypointData.mAction_Complete_ArrivedAtEnd, mBelongToEntity, null, cIn, 1f, mBelongToEntity, null, null);
            }
            else {
                if (cIn != null) cGameChanger.schedule_SetState(null, cIn, subIn.mWaypointData.mScheduleState_AtStart);
                if (mProcessActions) cActionManager.processAction(subIn.mWaypointData.mAction_Complete_ArrivedAtStart, mBelongToEntity, null, cIn, 1f, mBelongToEntity, null, null);
            }
            
            if (cIn != null)
            {
                if (mHeadingTowardsEnd)
                {
                    cIn.mMapPosition_WanderAroundThisAnchoredPosition.set(subIn.mWaypointData.mWaypointNode_Last.mX, subIn.mWaypointData.mWaypointNode_Last.mY);
                }
                else
                {
                    cIn.mMapPosition_WanderAroundThisAnchoredPosition.set(subIn.mWaypointData.mWaypointNode_First.mX, subIn.mWaypointData.mWaypointNode_First.mY);
                }                
            }
            
            if (subIn == mCurrent_Override) mCurrent_Override = null;
        }
    }

    public bool isSameAs_Schedule(cWaypointData w, bool headTowardsEndIn)
    {
        if (mCurrent_ResolvedFromSchedule == null) return false;
        return (mCurrent_ResolvedFromSchedule.mWaypointData == w && headTowardsEndIn == mHeadingTowardsEnd);
    }

    public void setWaypoint(ref cWaypointCurrentlyFollowing_Sub subIn, cWaypointData w, bool headTowardsEndIn, float movementSpeedIn, bool followShortcut = false, float delayedStart = 0f, bool processActions = true)
    {
        if (subIn == null)
        {
            subIn = new cWaypointCurrentlyFollowing_Sub();
        }
        
        // Any new route makes the schedule slot re-pick its next node, even when subIn is the
        // override.
        if (mCurrent_ResolvedFromSchedule != null) mCurrent_ResolvedFromSchedule.mNode_HeadingTowards = null;

        subIn.mWaypointData = w;
        mHeadingTowardsEnd = headTowardsEndIn;
        mMovementSpeedMult = movementSpeedIn;
        mFollowShortcut = followShortcut;
        mHourLastSet = cTimeOfDayManager.mHour;

        // Passing false only clears the completed flag; no arrival state or action runs.
        setAsCompleted(subIn, false, null);

        mDelayBeforeContinue = delayedStart;

        mProcessActions = processActions;

        if(subIn != null)
        {
            subIn.mNode_MostRecentlyArrivedAt = null;
            subIn.mNode_HeadingTowards = null;
        }


    }

    public void setWaypointNode(cWaypointCurrentlyFollowing_Sub subIn, cWaypointNode n)
    {        
        // The previous target becomes the node last arrived at; on the first call after
        // setWaypoint there is no previous target, so both point to n.
        subIn.mNode_MostRecentlyArrivedAt = (subIn.mNode_HeadingTowards != null) ? subIn.mNode_HeadingTowards : n;
        subIn.mNode_HeadingTowards = n;
        mNumberOfAttemptsAtThisNode = 0;
    }
}
