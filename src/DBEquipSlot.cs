/*
 * Holds every equipment slot definition in a static array that setArraySize sizes once and cr then
 * fills in order, with mTotal as the next free index. cr also records which slots are the main and
 * secondary weapon slots, so other code can find them by index, and cEquipSlot binds to entries
 * through get.
 */
using UnityEngine;

public class DBEquipSlot
{
    public static cEquipSlotData[] mData = null;
    public static int mTotal = 0;
    public static DBEquipSlot mInstance = null;
    /// <summary>
    /// Both stay -1 until cr registers a slot with that flag; if several slots carry the same flag,
    /// the last one registered wins.
    /// </summary>
    public static int mEquipSlotIndex_Weapon_Main = -1;
    public static int mEquipSlotIndex_Weapon_Secondary = -1;
    public virtual void loadDatabase()
    {

    }
    public static void setArraySize(int sizeIn)
    {
        // Only the first call allocates, and later calls are ignored even with a different size,
        // so the first size must cover every cr call.
        if (DBEquipSlot.mData == null)
        {
            DBEquipSlot.mData = new cEquipSlotData[sizeIn];
        }
    }
    public static cEquipSlotData get(int indexIn)
    {
        return DBEquipSlot.mData[indexIn];
    }
    public static cEquipSlotData getSafe(int indexIn)
    {
        // An index past the array length gives null instead of throwing; an index inside the array
        // that cr has not filled yet also gives null.
        if (indexIn < DBEquipSlot.mData.Length)
        {
            return DBEquipSlot.mData[indexIn];
        }
        return null;
    }
    public static void cr(cLanguageContainer[] languageArrayIn, bool isWeapon_Main, bool isWeapon_Secondary, cEquipSlotData relyOnOtherSlot = null, cSkillData otherSlotMustHaveItemWithThisSkill = null)
    {
        cEquipSlotData ts = new cEquipSlotData();
        DBEquipSlot.mData[DBEquipSlot.mTotal] = ts;
        // The language array is read at the slot's own position, so its entries must be ordered
        // like the cr calls.
        ts.mLanguage = languageArrayIn[DBEquipSlot.mTotal];
        ts.mIndexInDatabase = DBEquipSlot.mTotal;
        ts.mWeapon_IsMain = isWeapon_Main;
        ts.mWeapon_IsSecondary = isWeapon_Secondary;
        ts.mRelyOnOtherEquipSlotData = relyOnOtherSlot;
        ts.mRelyOnOtherEquipSlotData_MustHaveThisItemSkillEquipped = otherSlotMustHaveItemWithThisSkill;
        if(isWeapon_Main)
        {
            mEquipSlotIndex_Weapon_Main = ts.mIndexInDatabase;
        }
        if (isWeapon_Secondary)
        {
            mEquipSlotIndex_Weapon_Secondary = ts.mIndexInDatabase;
        }
        DBEquipSlot.mTotal++;
    }
}
