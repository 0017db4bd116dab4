/*
 * Holds a weekly schedule of seven days, each a list of hour ranges, and picks the current range
 * from the time-of-day manager. When their first argument is non-null, the constructors give all
 * seven days the same hours; otherwise the days stay null until setDay fills them.
 * resolveScheduleHour_CheckForIgnore returns the first range in today's list that contains the
 * current hour, so list order sets priority.
 */
using UnityEngine;

public class cSchedule {

	public const int STATE_NORMAL = 0; //not doing anything special, whatever
	public const int STATE_ATHOME = 1; //on idle, after going home, staying home
	public const int STATE_SLEEPING = 2; //sleeping, do not move at all, static
	public const int STATE_ATWORK = 3; //on idle, after going to work, stay at work
	public const int STATE_ATLEISURE = 4; //on idle, after going to fun stuffs, just stay there

	public const int STATE_WALKING_WAYPOINT_GENERIC = 5; //generic waypoint, use this for walking animation
	public const int STATE_WALKING_WAYPOINT_TOWARDS_HOME = 6;
	public const int STATE_WALKING_WAYPOINT_TOWARDS_WORK = 7;
	public const int STATE_WALKING_WAYPOINT_TOWARDS_LEISURE = 8;

	/// <summary>
	/// Indexed by cTimeOfDayManager.mDayOfWeek, which must fall between 0 and 6.
	/// </summary>
	public cScheduleDay[] mScheduleDay = new cScheduleDay[7];

    public cSchedule(cScheduleHour[] defaultHourlyIn) {
        if (defaultHourlyIn != null) {
            for (int i = 0; i < mScheduleDay.Length; i++) {
                mScheduleDay[i] = new cScheduleDay(null);
                // Every day shares this same array instance, so changing one element affects all
                // seven days.
                mScheduleDay[i].mScheduleHour = defaultHourlyIn;
            }
        }
    }
    public cSchedule(cScheduleHour defaultHourlyIn) {
        if (defaultHourlyIn != null) {
            for (int i = 0; i < mScheduleDay.Length; i++) {
                mScheduleDay[i] = new cScheduleDay(null);
                // Each day gets its own one-element array, though all of them hold the same hour
                // object.
                mScheduleDay[i].mScheduleHour = new cScheduleHour[] { defaultHourlyIn };
            }
        }
    }
    public cSchedule(cScheduleHour defaultHourlyIn, cScheduleHour defaultHourlyIn2) {
        if (defaultHourlyIn != null) {
            for (int i = 0; i < mScheduleDay.Length; i++) {
                mScheduleDay[i] = new cScheduleDay(null);
                mScheduleDay[i].mScheduleHour = new cScheduleHour[] { defaultHourlyIn, defaultHourlyIn2 };
            }
        }
    }
    public cSchedule(cScheduleHour defaultHourlyIn, cScheduleHour defaultHourlyIn2, cScheduleHour defaultHourlyIn3) {
        if (defaultHourlyIn != null) {
            for (int i = 0; i < mScheduleDay.Length; i++) {
                mScheduleDay[i] = new cScheduleDay(null);
                mScheduleDay[i].mScheduleHour = new cScheduleHour[] { defaultHourlyIn, defaultHourlyIn2, defaultHourlyIn3 };
            }
        }
    }

    public cScheduleHour resolveScheduleHour_CheckForIgnore() {
		// Today's entry must be set. With ranges 8 to 12 and then 0 to 24 listed in that order,
		// hour 10 returns the first and hour 15 the second.
		for (int i = 0; i < mScheduleDay[cTimeOfDayManager.mDayOfWeek].mScheduleHour.Length; i++) {
			if (mScheduleDay[cTimeOfDayManager.mDayOfWeek].mScheduleHour[i].isWithinTime () == true) {
				return mScheduleDay[cTimeOfDayManager.mDayOfWeek].mScheduleHour[i];
			}
		}
		return null; //no hours found
    }


    /// <summary>
    /// Replaces one day; the index must be between 0 and 6.
    /// </summary>
    public void setDay(int dayIndexIn, cScheduleDay dayScheduleIn) {
        mScheduleDay[dayIndexIn] = dayScheduleIn;
	}


}
