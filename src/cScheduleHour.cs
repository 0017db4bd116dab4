/*
 * A schedule entry covering an hour range, with an optional waypoint, its direction and a
 * movement-speed multiplier; the waypoint-only constructor spans the whole day, 0 to 24.
 */
using UnityEngine;

public class cScheduleHour {

	public int mHourStart_Inclusive;
	/// <summary>
	/// Both constructors overwrite this initial value.
	/// </summary>
	public int mHourEnd_Exclusive = 10; //ignore

	public cWaypointData mWaypointData;
	public bool mWaypoint_HeadTowardsEnd;

	public float mMovementSpeedMult = .45f;

	public cScheduleHour(cWaypointData waypointIn = null, bool waypoint_HeadTowardsEnd = true) {
		mHourStart_Inclusive = 0;
		mHourEnd_Exclusive = 24;
		mWaypointData = waypointIn;
        mWaypoint_HeadTowardsEnd = waypoint_HeadTowardsEnd;
    }

	public cScheduleHour(int hourStartInclusive, int hourEndExclusive, cWaypointData waypointIn = null, bool waypoint_HeadTowardsEnd = true) {
		mHourStart_Inclusive = hourStartInclusive;
		mHourEnd_Exclusive = hourEndExclusive;
		mWaypointData = waypointIn;
        mWaypoint_HeadTowardsEnd = waypoint_HeadTowardsEnd;
    }

	public bool isWithinTime() {
		// Start is inclusive and end exclusive, so a range of 8 to 12 matches hours 8 through 11.
		return (cTimeOfDayManager.mHour >= mHourStart_Inclusive && 
			cTimeOfDayManager.mHour < mHourEnd_Exclusive);
	}


}
