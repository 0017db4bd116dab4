/*
 * Holds one day's schedule hours, given as an array, left null by default, or built from two
 * entries.
 */
using UnityEngine;

public class cScheduleDay {
	public cScheduleHour[] mScheduleHour;

	public cScheduleDay(cScheduleHour[] scheduleHourIn = null) {
		mScheduleHour = scheduleHourIn;
	}
	public cScheduleDay(cScheduleHour scheduleHourIn, cScheduleHour scheduleHourIn2) {
		mScheduleHour = new cScheduleHour[] { scheduleHourIn, scheduleHourIn2 };
	}


}
