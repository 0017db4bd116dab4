/*
 * Plain record for one slot definition filled by DBEquipSlot.cr, including an optional slot it
 * depends on and a skill that an item in that slot must have.
 */
using UnityEngine;

public class cEquipSlotData
{
    public cLanguageContainer mLanguage;
    public int mIndexInDatabase;
    public bool mWeapon_IsMain;
    public bool mWeapon_IsSecondary;
    public cEquipSlotData mRelyOnOtherEquipSlotData;
    public cSkillData mRelyOnOtherEquipSlotData_MustHaveThisItemSkillEquipped;
}
