/*
 * Creates the seven element records, with glow colors and attribute multiplier arrays, into a
 * table sized by ELEMENT_MAX. Static helpers pick a random element and merge magic bonuses into a
 * projectile's elemental attack stats. combine_MagicOnly finds the physical slot through
 * rPhysical's database index, so loadDatabase must run first.
 */
using UnityEngine;


public class DBElementTQ : DBElement
{
    /// <summary>
    /// Matches the seven crE calls in loadDatabase, and sizes the table.
    /// </summary>
    public const int ELEMENT_MAX = 7;
    //element data - define here!
    public static cElementData rPhysical;
    public static cElementData rMagical;
    public static cElementData rFire;
    public static cElementData rIce;
    public static cElementData rEarth;
    public static cElementData rDark;
    public static cElementData rLight;

    public enum element
    {
        none = 0,
        physical,
        magical,
        fire,
        ice,
        earth,
        magic
    }

    public DBElementTQ()
    {
        mInstance = this;
    }

    public override void loadDatabase()
    {
        setArraySize(ELEMENT_MAX);

        // Physical gets a two-entry multiplier array, while each other element gets five entries
        // whose first three are zero.
        crE(ref DBElementTQ.rPhysical, null, new float[] { 0.8f, 0.2f });

        crE(ref DBElementTQ.rMagical, null, new float[]{ 0, 0, 0, 0.7f, 0.3f});

        crE(ref DBElementTQ.rFire, new cColor(true, 229, 145, 71, 255), new float[] { 0, 0, 0, 0.7f, 0.3f });
        crE(ref DBElementTQ.rIce, new cColor(true, 90, 196, 240, 255), new float[] { 0, 0, 0, 0.7f, 0.3f });
        crE(ref DBElementTQ.rEarth, new cColor(true, 160, 255, 66, 255), new float[] { 0, 0, 0, 0.7f, 0.3f });
        crE(ref DBElementTQ.rDark, new cColor(true, 196, 65, 70, 255), new float[] { 0, 0, 0, 0.7f, 0.3f });
        crE(ref DBElementTQ.rLight, new cColor(true, 245, 245, 245, 255), new float[] { 0, 0, 0, 0.7f, 0.3f });

        cUtil.log("Database element TQ loaded! Total=" + DBElement.mTotal.ToString());
    }

    public void crE(ref cElementData e, cColor glowColIn = null, float [] attributeMultsIn = null)
    {
        // Every element uses the same language key, cLanguage.ELEMENT_LANGUAGE; only the color and
        // multipliers differ.
        cr(ref e, cLanguage.ELEMENT_LANGUAGE, glowColIn, attributeMultsIn);
    }

    //quick method to give cards a random element
    public static cElementData getRandomElement()
    {
        // Cases 0 to 5 cover the six non-physical elements. rPhysical is returned only for a value
        // outside 0 to 5.
        int tNum = cUtil.randomInt(6);
        switch (tNum)
        {
            case 0:
                return DBElementTQ.rMagical;
                
            case 1:
                return DBElementTQ.rFire;
                
            case 2:
                return DBElementTQ.rIce;
                
            case 3:
                return DBElementTQ.rEarth;
                
            case 4:
                return DBElementTQ.rDark;
                
            case 5:
                return DBElementTQ.rLight;
        }

        return DBElementTQ.rPhysical;
    }

    //quick method to give cards a random non-physical element
    public static cElementData getRandomElement_NotPhysical()
    {
        // Only cases 0 to 4 are listed, so 5 or any other value falls through to rLight. Physical
        // is never returned.
        int tNum = cUtil.randomInt(6);
        switch (tNum)
        {
            case 0:
                return DBElementTQ.rMagical;

            case 1:
                return DBElementTQ.rFire;

            case 2:
                return DBElementTQ.rIce;

            case 3:
                return DBElementTQ.rEarth;

            case 4:
                return DBElementTQ.rDark;
        }

        return DBElementTQ.rLight;
    }

    /// <summary>
    /// Skips the physical slot. An element is boosted only where the projectile already has a
    /// positive attack stat: fire attack 10 with magic fire 3 becomes 13, while ice at 0 stays 0.
    /// Stat and multiplier are both added.
    /// </summary>
    public static void combine_MagicOnly(cCombat_WeaponHitData_Sub projectileHitData, cElementStats magicToCombine)
    {
        //not physical just all of the other ones... less code to combine...
        for (int i = 0; i < DBElement.mTotal; i++)
        {
            if (i == DBElementTQ.rPhysical.mIndexInDatabase) { continue; }

            if (projectileHitData.mElementStats_Attack.mStat[i] > 0)
            {
                projectileHitData.mElementStats_Attack.mStat[i] += magicToCombine.mStat[i];
                projectileHitData.mElementStats_Attack.mStat_MULT[i] += magicToCombine.mStat_MULT[i];
            }
        }
    }
}
