/*
 * Routes game-specific behaviour through one shared object: each static method forwards to a
 * virtual instance method on mInstance, and the base versions do nothing or return null. Behaviour
 * therefore comes from whichever subclass object is assigned to mInstance, and it must be set
 * before any static wrapper is called.
 */
using UnityEngine;

public class cGameSpecificFunctions
{
    /// <summary>
    /// Target of every static wrapper below; while it is null, calling a wrapper throws
    /// NullReferenceException.
    /// </summary>
    public static cGameSpecificFunctions mInstance;

    public virtual void demo_HandlePostMapLoadProcess()
    {
        // Do NOTHING.
    }

    public virtual void demo_EnsureWithinBounds(cEntity e)
    {
        // Do NOTHING.
    }

    public static void itemDrops_ProcessGenericDrops_Enemy(cEntity e)
    {
        mInstance.itemDrops_ProcessGenericDrops_Enemy_Instance(e);
    }
    public virtual void itemDrops_ProcessGenericDrops_Enemy_Instance(cEntity e)
    {
        // DO NOTHING
    }

    /// <summary>
    /// Has no static wrapper, so callers reach it through mInstance directly; the base version
    /// returns null.
    /// </summary>
    public virtual cGameSaveData[] gameSave_CreateHeaderData()
    {
        return null;
    }

    public static void mapObject_RotatingShoot_SetArrowShooterGameObject(cMapObject mo)
    {
        mInstance.mapObject_RotatingShoot_SetArrowShooterGameObject_Instance(mo);
    }
    public virtual void mapObject_RotatingShoot_SetArrowShooterGameObject_Instance(cMapObject mo)
    {
        // DO NOTHING.
    }

    public static cEntityData weaponChangesClass_ResolveEntityDataFromCurrentCombatSkill(cSkill skillIn)
    {
        return mInstance.weaponChangesClass_ResolveEntityDataFromCurrentCombatSkill_Instance(skillIn);
    }
    public virtual cEntityData weaponChangesClass_ResolveEntityDataFromCurrentCombatSkill_Instance(cSkill skillIn)
    {
        return null;
    }


    public static cItemData skillDeterminesSpecialWeapon_ResolveSpecialWeaponItemDataFromCurrentCombatSkill(cSkill skillIn)
    {
        return mInstance.skillDeterminesSpecialWeapon_ResolveSpecialWeaponItemDataFromCurrentCombatSkill_Instance(skillIn);
    }
    public virtual cItemData skillDeterminesSpecialWeapon_ResolveSpecialWeaponItemDataFromCurrentCombatSkill_Instance(cSkill skillIn)
    {
        return null;
    }
}
