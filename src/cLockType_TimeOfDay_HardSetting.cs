/*
 * A lock that is open only while the current time-of-day type equals m_MustBeType.
 */
using UnityEngine;

public class cLockType_TimeOfDay_HardSetting : cLockType
{

    //
    public cTimeOfDay_HardSettings.TimeOfDayType m_MustBeType;


    //
	protected override bool isLocked_Actual(cEntity e, bool processNowIfLocked)
    {
        //
        return (cTimeOfDay_HardSettings.mCurrentTimeOfDayType != this.m_MustBeType);
    }

}
