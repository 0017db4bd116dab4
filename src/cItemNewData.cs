/*
 * Holds the inspector-editable part of an item definition: names and descriptions, sprites, value,
 * use sound, battle-use spawner and equipment bonuses. cItemData builds every display name from
 * m_Name here, and cMapItem shows mSprite on the map.
 */
using UnityEngine;

[System.Serializable]
public class cItemNewData {

	[HideInInspector]
	public DBItemTQ.item m_Enum;


	[HideInInspector]
	public string name = "hello2";
	[Header("Strings:")]
	public string m_Name;
	public string m_Description;
	/// <summary>
	/// When this is empty, cItemData.getItemTypeDescriptionForTreasureChest returns an empty
	/// string.
	/// </summary>
	public string m_ItemTypeDescriptionForTreasureChest;



	[Header("Generic:")]
	public Sprite mSprite;
	public Sprite mSprite_ForBattleTurn;
	public Sprite mSprite_ForEquipMenuProfilePic;
	public int m_Value;

	[Header("SFX:")]
	public DBAudioSFX_SO.enumItem m_SFX_OnUse;

	[Header("Useable Item:")]
	public cMissleSpawner mBattle_UseBattleItem;
	public bool m_DepleteOnUse = true;

	[Header("Equipment Only:")]
	public DBEquipSlotTQ.enumEquipSlot m_EquipSlot;
	public cMissleSpawner mEquip_MissleSpawner;
	public cMissleSpawner mEquip_MissleSpawner_SpecialAttack;
	public int m_Equip_AttackBonus;
	public int m_Equip_DefenceBonus;
}
