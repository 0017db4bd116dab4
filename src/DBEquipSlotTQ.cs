/*
 * Builds the equip slot table by creating one slot for each value of enumEquipSlot, in enum order,
 * through crE, which forwards to the base cr with the shared language key.
 */
using static DBSkillTQ;

public class DBEquipSlotTQ : DBEquipSlot{



	// ---------------------------------------------- CONSTANTS ----------------------------------------------
	public const int EQUIP_TOTAL_SLOTS_THAT_HAVE_ARMOUR_TYPE = 6; // THINGS THAT YOU WEAR (NOT EQUIP SLOTS THAT ARE NEVER VISUAL.

	public DBEquipSlotTQ(){ mInstance=this; }


	// ---------------------------------------------- DATABASE ----------------------------------------------
	public override void loadDatabase(){// Must match slot size.

		// The table size follows the enum, so a new enum value adds a slot; index i matches enum
		// value i because the values are numbered 0 to 6, and "none" also gets slot 0.
		int total = System.Enum.GetValues(typeof(enumEquipSlot)).Length;
		setArraySize (total);

		for (int i = 0; i < total; i++) {

			// Only ufo_Bullet is marked as the main weapon slot.
			crE (i == (int)enumEquipSlot.ufo_Bullet);


		}
		cUtil.log ("Database equipSlot TQ loaded! Total=" + mTotal);
	}

	/// <summary>
	/// Returns 0 for every slot.
	/// </summary>
	public static int getItemMaxUniqueBuffsDefaultFromEquipSlot(int equipSlotIn) { // Used when crafting.
		return 0;
	}

	// ---------------------------------------------- DATABASE PROPERTIES  ----------------------------------------------
	public enum enumEquipSlot
	{
		none,

		hat,
		body,
		ufo_Antenna,
		ufo_Glass,
		ufo_Bullet,
		ufo_Body

	}


	// ---------------------------------------------- METHODS ----------------------------------------------

	public void crE( bool isWeapon_Main=false,bool isWeapon_Secondary=false,  cEquipSlotData relyOnOtherSlot = null, cSkillData relyOnOtherSlot_MustHaveItemSkillEquipped = null)
	{
		cr(cLanguage.EQUIPSLOT_LANGUAGE, isWeapon_Main, isWeapon_Secondary, relyOnOtherSlot, relyOnOtherSlot_MustHaveItemSkillEquipped);
	}

}
