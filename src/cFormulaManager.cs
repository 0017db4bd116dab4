/*
 * Offers game formulas as overridable methods behind a static instance field, and each base body
 * returns a fixed constant (100, 10 or 1), so any varied result must come from an override.
 */
using UnityEngine;

public class cFormulaManager
{
    public static cFormulaManager mInstance = null;

    public virtual float calcEXPTNL(cMoreIndepthData pIn)
    {
        return 100;
    }
    public virtual float calcSkillEXPTNL(cPlayerData pIn, cSkill skillIn)
    {
        return 100;
    }
    public virtual float calcEntityDataAttack_Enemy_Projectile_InitialStoredIntoEntityData(cEntityData entityDataIn)
    {
        return 10;
    }
    /// <summary>
    /// The base body reads nothing from entityDataIn, so call order only matters for an override
    /// that uses the stored projectile value.
    /// </summary>
    public virtual float calcEntityDataAttack_Enemy_Melee_InitialStoredIntoEntityData_ENSURECALCPROJECTILEFIRST(cEntityData entityDataIn)
    {
        return 10;
    }

    public virtual int calcItemPrice_Weapon(int attackIn_BeforeSpeedModCalc, int rankIn)
    {
        return 1;
    }
    public virtual int calcItemPrice_EquipNonWeapon(int levelIn, int rankIn, int totalBuffsIn)
    {
        return 1;
    }
}
