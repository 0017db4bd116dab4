/*
 * Keeps a static game clock of weekday, hour, minute and fractional seconds, advanced each frame
 * by updateManual. syncLightingColor maps the current hour to a lighting tint, and the save
 * methods write and read the clock through binary streams. Separately, cTimeOfDay_HardSettings
 * components register themselves in a static array when they awake. SetCurrent then applies the
 * colour and full post-process weight of every registered component whose type matches the
 * requested day or night, and sets the weight of the rest to zero.
 */
using UnityEngine;
using TMPro;
using System.IO;
using UnityEngine.Rendering.PostProcessing;

public class cTimeOfDayManager
{
    public static bool mIsActive = true;

    public static string[] dayNames = { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" };

    public const int DAY_MON = 0;
    public const int DAY_TUE = 1;
    public const int DAY_WED = 2;
    public const int DAY_THU = 3;
    public const int DAY_FRI = 4;
    public const int DAY_SAT = 5;
    public const int DAY_SUN = 6;

    public static int mDayOfWeek = 0;

    public static int mHour = 0;

    public static int mMinute = 0;

    public static float mSecond = 0f;

    public static cColor mCurrentLightingColor = new cColor(1, 1, 1, 1);

    public static bool isDaytime()
    {
        // Hours 6 through 18 inclusive count as day, so 18:59 is day and 19:00 is night.
        return mHour >= 6 && mHour <= 18;
    }

    /// <summary>
    /// Moves forward by at least one hour until the hour is 10, advancing the weekday at midnight;
    /// from 23 it passes 0 and stops at 10 the next day, and from 10 it runs a full 24 hours.
    /// Seconds are not reset.
    /// </summary>
    public static void setAsDaytime(bool randomiseMinutes = true)
    {
        do
        {
            mHour++;
            if (mHour >= 24)
            {
                mHour = 0;
                incrementDayOfTheWeek();
            }
        }
        while (mHour != 10);

        mMinute = randomiseMinutes ? cUtil.randomInt(0, 59) : 0;

        syncLightingColor();
    }

    /// <summary>
    /// Same forward walk, stopping at 22; starting from 23, the clock passes midnight, so the
    /// weekday advances before it reaches 22.
    /// </summary>
    public static void setAsNighttime(bool randomiseMinutes = true)
    {
        do
        {
            mHour++;
            if (mHour >= 24)
            {
                mHour = 0;
                incrementDayOfTheWeek();
            }
        }
        while (mHour != 22);

        mMinute = randomiseMinutes ? cUtil.randomInt(0, 59) : 0;

        syncLightingColor();
    }

    public static void setActive(bool valIn)
    {
        mIsActive = valIn;
    }


    public static bool isLightingCurrentlyAffectedByTimeOfDay()
    {
        // Constant false, whatever the clock says.
        return false;
    }

    /// <summary>
    /// Pads hour and minute to two digits each; hour 9 and minute 5 give "09:05", and hour 14 and
    /// minute 30 give "14:30".
    /// </summary>
    public static void toString_HourMinute(TextMeshProUGUI tmpIn)
    {
        if (mHour < 10)
        {
            if (mMinute < 10)
            {
                tmpIn.text = "0" + mHour.ToString() + ":0" + mMinute.ToString();
            }
            else
            {
                tmpIn.text = "0" + mHour.ToString() + ":" + mMinute.ToString();
            }
        }
        else
        {
            if (mMinute < 10)
            {
                tmpIn.text = mHour.ToString() + ":0" + mMinute.ToString();
            }
            else
            {
                tmpIn.text = mHour.ToString() + ":" + mMinute.ToString();
            }
        }
    }

    public static void toString_Day(TextMeshProUGUI tmpIn)
    {
        // Assigns only when the shown name differs, so a call made every frame does not keep
        // resetting the text.
        if (tmpIn.text != dayNames[mDayOfWeek])
        {
            tmpIn.text = dayNames[mDayOfWeek];
        }
    }

    public static void incrementDayOfTheWeek()
    {
        mDayOfWeek++;
        if (mDayOfWeek >= 7)
        {
            mDayOfWeek = 0;
        }
    }

    /// <summary>
    /// Hours 16 and 17 match no branch, so the colour keeps its last value; for example, after the
    /// clock passes from 15 into 16 the daytime white stays. The result is always true.
    /// </summary>
    public static bool syncLightingColor()
    {
        if (mHour >= 0 && mHour < 5)
        {
            mCurrentLightingColor.set(0f, 0f, 0f, 0.65f); //deep night
        }
        else if (mHour >= 5 && mHour < 6)
        {
            mCurrentLightingColor.set(0.278, 0.274, 0.05, 0.5); //dawning
        }
        else if (mHour >= 6 && mHour < 8)
        {
            mCurrentLightingColor.set(0.56, 0.615, 0.003, 0.3); //morning
        }
        else if (mHour >= 8 && mHour < 16)
        {
            mCurrentLightingColor.set(1f, 1f, 1f, 0f); //daytime
        }
        else if (mHour >= 18 && mHour < 19)
        {
            mCurrentLightingColor.set(0.231, 0.215, 0.05, 0.3); //dusk
        }
        else if (mHour >= 19 && mHour < 20)
        {
            mCurrentLightingColor.set(0.458, 0.827, 0.047, 0.4); //sunset
        }
        else if (mHour >= 20 && mHour < 21)
        {
            mCurrentLightingColor.set(0.898, 0.396, 0.035, 0.5); //evening
        }
        else if (mHour >= 21 && mHour < 22)
        {
            mCurrentLightingColor.set(0.576, 0.141, 0.003, 0.6); //night
        }
        else if (mHour >= 22)
        {
            mCurrentLightingColor.set(0f, 0f, 0f, 0.7f); //deep night
        }

        return true;
    }

    /// <summary>
    /// Writes three 32-bit ints in the order day, hour, minute; the fractional second and the
    /// lighting colour are not stored.
    /// </summary>
    public static void toSaveString(BinaryWriter writer)
    {
        writer.Write(mDayOfWeek);
        writer.Write(mHour);
        writer.Write(mMinute);
    }

    /// <summary>
    /// Reads the ints back in the order they were written; the lighting colour is not recomputed
    /// here.
    /// </summary>
    public static void parseFromSaveString(BinaryReader reader)
    {
        mDayOfWeek = reader.ReadInt32();
        mHour = reader.ReadInt32();
        mMinute = reader.ReadInt32();

        cUtil.log("day=" + mDayOfWeek.ToString() + ", hour=" + mHour.ToString() + ", min=" + mMinute.ToString());
    }

    public static void updateManual()
    {
        if (!mIsActive)
        {
            return;
        }

        // The clock runs at 175 game seconds per real second, times the generic timer multiplier;
        // at a multiplier of 1, one game hour lasts 3600 / 175 ≈ 20.6 real seconds.
        mSecond += Time.deltaTime * cGameTimer.mTimerMult_Generic * 175;

        // Loops so that a long frame spanning several game minutes applies all of them; lighting
        // is resynced only when an hour boundary is crossed.
        while (mSecond >= 60.0f)
        {
            mSecond -= 60.0f;

            mMinute++;
            if (mMinute >= 60)
            {
                mMinute = 0;

                mHour++;
                if (mHour >= 24)
                {
                    mHour = 0;
                    incrementDayOfTheWeek();
                }

                syncLightingColor();
                cLightManager.syncColor_IfInGame(false);
            }
        }
    }
}

public class cTimeOfDay_HardSettings : MonoBehaviour
{
    public const string TEXT_DAY = "Day";
    public const string TEXT_NIGHT = "Night";

    public enum TimeOfDayType
    {
        NULL_DONTUSE,
        Day,
        Night
    }

    public TimeOfDayType mType;

    public static TimeOfDayType mCurrentTimeOfDayType = TimeOfDayType.Day;

    public PostProcessVolume mPostProcessVolume;

    public Color mLightingColor;

    /// <summary>
    /// Registry of live instances. It starts with 5 slots and grows by 5 when full; OnDestroy nulls
    /// slots without lowering mArrayTotal, so loops over it skip nulls.
    /// </summary>
    public static cTimeOfDay_HardSettings[] mArray = new cTimeOfDay_HardSettings[5];

    public static cTimeOfDay_HardSettings mCurrentSettings = null;
    public static int mArrayTotal = 0;

    public void Awake()
    {
        bool valIn = false;
        for (int i = 0; i < mArrayTotal; i++)
        {
            if (mArray[i] == this)
            {
                valIn = true;
                break;
            }
        }
        if (!valIn && mArrayTotal >= mArray.Length) System.Array.Resize(ref mArray, mArrayTotal + 5);
        mArray[mArrayTotal] = this;
        mArrayTotal++;
    }

    /// <summary>
    /// Nulls this component's slots and clears mCurrentSettings if it points here, so SetCurrent
    /// skips the component afterwards.
    /// </summary>
    public void OnDestroy()
    {
        for (int i = 0; i < mArrayTotal; i++)
        {
            if (mArray[i] == this)
            {
                mArray[i] = null;
            }
        }
        if (mCurrentSettings == this)
        {
            mCurrentSettings = null;
        }
    }

    public static bool IsDay()
    {
        return mCurrentTimeOfDayType == TimeOfDayType.Day;
    }

    public static bool IsNight()
    {
        return mCurrentTimeOfDayType == TimeOfDayType.Night;
    }

    /// <summary>
    /// Any type other than Day, including NULL_DONTUSE, yields "Night".
    /// </summary>
    public static string GetTimeOfDayString()
    {
        return mCurrentTimeOfDayType == TimeOfDayType.Day ? TEXT_DAY : TEXT_NIGHT;
    }

    public static void SetCurrent_Toggle(bool immediately)
    {
        // From any type other than Day, including NULL_DONTUSE, this switches to Day.
        SetCurrent((mCurrentTimeOfDayType == TimeOfDayType.Day) ? TimeOfDayType.Night : TimeOfDayType.Day, immediately);
    }

    /// <summary>
    /// Clears mCurrentSettings first, so it stays null when no registered component has the
    /// requested type; when several match, each is applied and the last one found becomes current.
    /// </summary>
    public static void SetCurrent(TimeOfDayType t, bool immediately)
    {
        mCurrentSettings = null;
        mCurrentTimeOfDayType = t;

        for (int i = 0; i < mArrayTotal; i++)
        {
            if (mArray[i] != null)
            {
                if (mArray[i].mType == t)
                {
                    mCurrentSettings = mArray[i];
                    mArray[i].ApplySettings(immediately);
                }
                else
                {
                    mArray[i].UnloadSettings();
                }
            }
        }
    }

    /// <summary>
    /// Writes this colour into the game state instance and gives the volume full weight; lights are
    /// resynced at once only when immediately is true.
    /// </summary>
    public void ApplySettings(bool immediately)
    {
        cAppState_Game.mSpecificClassInstance.mLightingColor = mLightingColor;

        if (mPostProcessVolume)
        {
            mPostProcessVolume.weight = 1;
        }

        if (immediately)
        {
            cLightManager.syncColor_IfInGame(immediately);
        }
    }

    public void UnloadSettings()
    {
        if (mPostProcessVolume)
        {
            mPostProcessVolume.weight = 0;
        }
    }
}
