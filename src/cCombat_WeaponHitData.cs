/*
 * Pairs a main and a secondary weapon hit-data slot. Each add method routes its change to one slot
 * by the asMain flag, while reset and copy act on both slots.
 */
using UnityEngine;


public class cCombat_WeaponHitData
{
    //Here for performance reasons/easier to just swap between them
    public cCombat_WeaponHitData_Sub mWeapon_Main = new cCombat_WeaponHitData_Sub();
    public cCombat_WeaponHitData_Sub mWeapon_Secondary = new cCombat_WeaponHitData_Sub();


    public void reset_FromPlayerRecalc()
    {
        mWeapon_Main.reset();
        mWeapon_Secondary.reset();
    }


    public void copy(cCombat_WeaponHitData copyIn, cElementStats baseEntityElementStatsIn)
    {
        // The same base entity element stats are added into both slots, so they count once in
        // each.
        mWeapon_Main.copy(copyIn.mWeapon_Main, baseEntityElementStatsIn);
        mWeapon_Secondary.copy(copyIn.mWeapon_Secondary, baseEntityElementStatsIn);
    }



    public void addElementStat(int elementIndexIn, float valueIn, bool asMain)
    {
        // True targets mWeapon_Main and false targets mWeapon_Secondary; the MULT and on-hit
        // action methods split the same way.
        if (asMain)
        {
            mWeapon_Main.addElementStat(elementIndexIn, valueIn);
        }
        else
        {
            mWeapon_Secondary.addElementStat(elementIndexIn, valueIn);
        }
    }


    public void addElementStat_MULT(int elementIndexIn, float valueIn, bool asMain)
    {
        if (asMain)
        {
            mWeapon_Main.addElementStat_MULT(elementIndexIn, valueIn);
        }
        else
        {
            mWeapon_Secondary.addElementStat_MULT(elementIndexIn, valueIn);
        }
    }


    public void addOnHitAction(cAction a, bool asMain)
    {
        if (asMain)
        {
            mWeapon_Main.addOnHitAction(a);
        }
        else
        {
            mWeapon_Secondary.addOnHitAction(a);
        }
    }


}
