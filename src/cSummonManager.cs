/*
 * Tracks up to six summons in a fixed static array. canCreateSummon finds the first empty slot,
 * and setSummon fills it and raises mTotal_Current, the bound every loop scans up to. updateManual
 * counts down each living summon's timer by frame time. When a timer expires, it changes the
 * linked entity's HP, or sets a placeholder that has no entity to inactive, and then frees the
 * slot. mTotal_Current drops only on the full reset, so freed slots below it are skipped as null.
 */
using UnityEngine;

public class cSummonManager  
{
    static cEntityPlaceholder[] mStaticArray = new cEntityPlaceholder[ 6 ];

    private static
    int mTotal_Current;

    public static
    void reset_ClearAll_DoesntKillEntities_ONLYuseWhenClearningMap()
    {
        // Empties the slots without affecting the summoned entities themselves.
        for (int a=0; a< mStaticArray.Length; a++)
        {
            mStaticArray[ a ] = null;
        }
        mTotal_Current = 0;
    }
     
    public static
    bool canCreateSummon( out int freeIndex )
    {
        for (int a=0; a< mStaticArray.Length; a++)
        {
            if (mStaticArray[ a ] == null)
            {
                //found one:
                freeIndex = a;
                return true;
            }
        }

        //none found
        freeIndex = -1;
        return false;
    }
    public static
    void removeFromArray(cEntityPlaceholder ep)
    {
        // Searches only below mTotal_Current, which covers every index ever passed to setSummon.
        for (int a=0; a<mTotal_Current; a++)
        {
            if (mStaticArray[a]== ep)
            {
                mStaticArray[ a ] = null;
                cUtil.log("removing summon from index=" + a.ToString());
                return;
            }
        }
    }
    public static
    void setSummon(cEntityPlaceholder ep, int indexIn)
    {
        mStaticArray[ indexIn ] = ep;

        // For example, with mTotal_Current at 2, setting index 4 raises it to 5, while setting
        // index 1 leaves it at 2.
        if (mTotal_Current <= indexIn)
        {
            mTotal_Current = indexIn + 1;
        }
        cUtil.log("setting summon at index=" + indexIn.ToString());
    }

    public static
    void updateManual()
    {
        for (int a=0; a< mTotal_Current; a++)
        {
            if (mStaticArray[ a ] != null && mStaticArray[a].mCurrentState == cEntityPlaceholder.STATE_ALIVE)
            {
                // Only a positive timer is counted down; a summon whose timer is 0 or less never
                // expires here.
                if (mStaticArray[ a ].mSummon_TimeLeft  > 0)
                {
                    // Scaled by the generic timer multiplier, so changing that multiplier speeds
                    // up or slows the countdown.
                    mStaticArray[ a ].mSummon_TimeLeft   -= Time.deltaTime * cGameTimer.mTimerMult_Generic ;
                    if (mStaticArray[ a ].mSummon_TimeLeft <=0)
                    {
                        if (mStaticArray[ a ].mLinkedEntity != null)
                        {
                            // A summon with an entity gets a negative percentage HP change through
                            // cGameChanger, while one without an entity is set inactive directly.
                            cGameChanger.modifyHP_Percent(mStaticArray[ a ].mLinkedEntity, -1.2f  , null, false , false);
                        }else
                        {
                            mStaticArray[ a ].setState(cEntityPlaceholder.STATE_INACTIVE);
                        }
                        
                        // The slot is freed in both cases, so canCreateSummon can hand it out
                        // again.
                        mStaticArray[ a ] = null;
                    }
                }
            }
        }
    }
}
