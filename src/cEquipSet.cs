/*
 * Holds a set's glow colour variations, and each constructor stores exactly the colours it is
 * given, in order, null entries included.
 */
using UnityEngine;

public class cEquipSet
{
    public cColor[] mGlowColor_Variations;
    public cEquipSet(cColor glowColIn = null)
    {
        mGlowColor_Variations = new cColor[] { glowColIn };
    }
    public cEquipSet(cColor glowColIn1 = null, cColor glowColIn2 = null)
    {
        mGlowColor_Variations = new cColor[] { glowColIn1, glowColIn2 };
    }
    public cEquipSet(cColor glowColIn1 = null, cColor glowColIn2 = null, cColor glowColIn3 = null)
    {
        mGlowColor_Variations = new cColor[] { glowColIn1, glowColIn2, glowColIn3 };
    }
}
