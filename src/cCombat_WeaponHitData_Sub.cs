/*
 * Holds one weapon slot's attack data: element stats, on-hit actions tracked by an explicit count
 * in a growable array, and the weapon and ammo items. reset and copy only zero the count.
 * addOnHitAction then fills an existing cAction through set and creates one only for an empty
 * slot, so the array's objects are reused across recalculations.
 */
using System;
using UnityEngine;

public class cCombat_WeaponHitData_Sub
{

    public cElementStats mElementStats_Attack = new cElementStats(null, null);

    //Array for performance. Not only that but references will update since its an array.
    public cAction[] mOnHitActions = new cAction[2];
    public int mOnHitActions_Total = 0;


    public cItemData mItemDataBasedOn = null;
    public cItemData mItemDataAmmo = null;


    public void reset()
    {
        mElementStats_Attack.reset();
        // Only the count is zeroed; the cAction objects stay in the array for later adds to
        // overwrite.
        mOnHitActions_Total = 0;
        mItemDataBasedOn = null;
        mItemDataAmmo = null;
    }


    //Resolve as for cost etc. Either main weapon or ammo if ammo present:
    public cItemData getItemData()
    {
        if (mItemDataAmmo == null)
        {
            return mItemDataBasedOn;
        }

        return mItemDataAmmo;
    }


    public void copy(cCombat_WeaponHitData_Sub copyIn, cElementStats baseEntityElementStatsIn)
    {
        // A null source clears the stats and both items. The base stats are added on top in either
        // case.
        if (copyIn != null)
        {
            mElementStats_Attack.set(copyIn.mElementStats_Attack);
        }
        else
        {
            mElementStats_Attack.reset();
        }

        if (baseEntityElementStatsIn != null)
        {
            mElementStats_Attack.add(baseEntityElementStatsIn);
        }

        mOnHitActions_Total = 0;
        if (copyIn != null)
        {
            for (int i = 0; i < copyIn.mOnHitActions_Total; i++)
            {
                // Going through addOnHitAction means this slot's own cAction instances are set
                // from copyIn's instead of its references being stored.
                this.addOnHitAction(copyIn.mOnHitActions[i]);
            }

            mItemDataBasedOn = copyIn.mItemDataBasedOn;
            mItemDataAmmo = copyIn.mItemDataAmmo;
        }
        else
        {
            mItemDataBasedOn = null;
            mItemDataAmmo = null;
        }
    }


    public void addElementStat(int elementIndexIn, float valueIn)
    {
        // There is no bounds check, so elementIndexIn must be a valid index into mStat; the same
        // holds for mStat_MULT below.
        mElementStats_Attack.mStat[elementIndexIn] += valueIn;
    }


    public void addElementStat_MULT(int elementIndexIn, float valueIn)
    {
        mElementStats_Attack.mStat_MULT[elementIndexIn] += valueIn;
    }


    public void addOnHitAction(cAction a)
    {
        // Grows by four when full, so capacity goes from 2 to 6, then to 10.
        if (mOnHitActions_Total >= mOnHitActions.Length)
        {
            Array.Resize(ref mOnHitActions, mOnHitActions.Length + 4);
        }

        // Slots added by Array.Resize start null, so a cAction is created once per slot and reused
        // afterwards.
        if (mOnHitActions[mOnHitActions_Total] == null)
        {
            mOnHitActions[mOnHitActions_Total] = new cAction(0, 0);
        }

        mOnHitActions[mOnHitActions_Total].set(a);
        mOnHitActions_Total++;
    }


}
