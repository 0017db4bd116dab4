/*
 * A lock that is open only during a fixed seasonal window. The local date is read once per
 * process, and the result is cached in static fields shared by every instance and by
 * IsHalloween_Static.
 */
using UnityEngine;

public class cLockType_MustBeHalloween : cLockType
{

    //
    private static bool m_HasCheckedForHalloween = false;
    /// <summary>
    /// Stays at its first computed value until the process restarts, even if the date moves out of
    /// the window.
    /// </summary>
    private static bool m_Calculated_IsHalloween = false;
    private static bool isHalloween_Calculate()
    {
        //
        if(m_HasCheckedForHalloween == false)
        {
            // ## FIRST TIME CALCULATION
            m_HasCheckedForHalloween = true;

            //Is today the big event?
            System.DateTime dTime = System.DateTime.Now;
            // The window spans the end of one month and the start of the next, so it is written as
            // two month-and-day conditions joined by "or".
            m_Calculated_IsHalloween = ((dTime.Month == 10 && dTime.Day >= 25)
                || (dTime.Month == 11 && dTime.Day <= 3));
        }


        //Return saved value
        return m_Calculated_IsHalloween;
    }

    //
    public static bool IsHalloween_Static()
    {
        //
        return isHalloween_Calculate();
    }


    //
    protected override bool isLocked_Actual(cEntity e, bool processNowIfLocked)
    {
        //
        return (! isHalloween_Calculate());
    }

}
