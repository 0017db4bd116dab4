/*
 * Builds a shared, time-ordered turn queue for a battle. Each entity that passes the check adds
 * eight predicted turn times. The static list is sorted so the earliest time comes first. The
 * battle turn window can then be shown and refreshed from it. The entity at the front is handed
 * back as the one whose turn it is.
 */
using UnityEngine;

public class cBattleTurnList_Entry
{
    public cEntityType mEntityType;
    public float mTime;
}

public class cBattleTurnList
{

    /// <summary>
    /// Shared across calls and reused: entries are overwritten in place, slots after the last
    /// filled one are set to null, and the array grows when full.
    /// </summary>
    public static cBattleTurnList_Entry [] mList = new cBattleTurnList_Entry [50];
    public const int TOTAL_TURNS_TO_DISPLAY = 8;

    public static cWindow_BattleTurn getWindow()
    {
        return cWindow_BattleTurn.mSpecificClassInstance;
    }

    public static void requestSort(cEntityType [] entityList, int entityListTotal, bool syncToWindow, out cEntityType currentTurnEntity)
    {
        cUtil.log("REQUEST SORT=" + entityListTotal.ToString());
        int insert = 0;
        cEntityType et;

        for (int n = 0; n < entityListTotal; n++)
        {
            if (requestSort_DoesEntityQualify(entityList[n]) == true)
            {
                // Create
                for (int m = 0; m < TOTAL_TURNS_TO_DISPLAY; m++)
                {
                    // Grows to the current count plus 15, so a full 50-slot array becomes 65
                    // slots.
                    if (insert >= mList.Length)
                        System.Array.Resize(ref mList, insert + 15);

                    if (mList[insert] == null)
                        mList[insert] = new cBattleTurnList_Entry();

                    et = entityList[n];
                    mList[insert].mEntityType = et;
                    mList[insert].mTime = requestSort_CalcTurnTime(et, m);

                    insert++;
                }
            }
        }

        for (int n = insert; n < mList.Length; n++)
            mList[n] = null;

        // Sort:
        System.Array.Sort(mList, arraySortCompare);

        if (syncToWindow == true)
        {
            cWindow_BattleTurn win = getWindow();
            win.setActive(true, true);
            win.sync();
        }

        currentTurnEntity = mList[0].mEntityType;
    }

    private static bool requestSort_DoesEntityQualify(cEntityType et)
    {
        return (et != null && et.isOK(true) == true);
    }

    private static float requestSort_CalcTurnTime(cEntityType et, int turnOffset)
    {
        // Lower speed values mean sooner turns: with speed 2 and 3 turns taken, offsets 0 to 7
        // give times 8, 10, up to 22.
        return et.mBattleData.mTurnSpeed_LowerBetter * (et.mBattleData.mTurnsSinceStart + turnOffset + 1);
    }

    private static int arraySortCompare(cBattleTurnList_Entry e1, cBattleTurnList_Entry e2)
    {
        // Null entries count as greater, so they sort after every real entry and index 0 holds the
        // earliest turn.
        if (e1 == null)
            return 2;

        if (e2 == null)
            return -1;

        if (e1.mTime < e2.mTime)
            return -1;

        if (e1.mTime > e2.mTime)
            return 1;

        return 0;
    }
}
