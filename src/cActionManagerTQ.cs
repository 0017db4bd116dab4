/*
 * Handles this game's consumable item actions. processAction_GameSpecific matches the action index
 * against the item constants and, when the entity is non-null, restores HP or MP through
 * cGameChanger and returns true. It returns false when nothing applies. The constructor stores the
 * new object in the shared cActionManager.mInstance, so building one replaces whatever instance
 * was held there.
 */
using UnityEngine;

/// <summary>
/// Game-specific item actions, resolved by numeric action index in processAction_GameSpecific.
/// The two ending indexes are declared here only; no branch runs them.
/// </summary>
public class cActionManagerTQ : cActionManager
{
	/// <summary>
	/// The small potion uses 1000, apart from the 2001–2003 range of the other potions, so callers
	/// must pass exactly this value.
	/// </summary>
	public const int ACTION_ITEM_POTION_HP_S = 1000;

	public const int ACTION_ITEM_POTION_HP_M = 2001;

	public const int ACTION_ITEM_POTION_HP_L = 2002;

	public const int ACTION_ITEM_POTION_SPECIAL = 2003;

	public const int ACTION_ITEM_FOOD_APPLE = 2021;

	public const int ACTION_ITEM_FOOD_ORANGE = 2022;

	public const int ACTION_ITEM_FOOD_MEAT_S = 2023;

	public const int ACTION_ITEM_FOOD_MEAT_L = 2024;

	public const int ACTION_ITEM_FOOD_CHEESE = 2025;

	public const int ACTION_ITEM_FOOD_CARROT = 2026;

	public const int ACTION_GAME_COMPLETE = 3000;

	public const int ACTION_GAME_COMPLETE_SECRETENDING = 3001;

	public cActionManagerTQ()
	{
		// Because registration happens here, the manager constructed last is the one reached
		// through the static instance.
		cActionManager.mInstance = this;
	}

	/// <summary>
	/// Returns true only when a branch actually changed HP or MP. An unmatched index, a null entity
	/// or an already full stat all give false.
	/// </summary>
	public override bool processAction_GameSpecific(cAction actionIn, cEntity entityIn, cPlayer playerIn = null)
	{
		// Each branch tests one of the item constants above, so an item's action index is set in
		// one place.
		if (actionIn.mActionIndex == ACTION_ITEM_POTION_HP_S && entityIn != null)
		{
			// At or above max HP the potion would heal nothing, so it reports false and does not
			// call modifyHP.
			if (entityIn.mStatHP_ >= entityIn.mStatTHP)
			{
				return false;
			}
			// The heal is (15% of max HP + 100) × 1.3. With max HP 1000 that is (150 + 100) × 1.3
			// = 325. Every healing item here uses the same × 1.3 factor.
			cGameChanger.modifyHP(entityIn, (entityIn.mStatTHP * 0.15f + 100f) * 1.3f, null);
			return true;
		}
		if (actionIn.mActionIndex == ACTION_ITEM_POTION_HP_M && entityIn != null)
		{
			if (entityIn.mStatHP_ >= entityIn.mStatTHP)
			{
				return false;
			}
			// With max HP 1000: (200 + 600) × 1.3 = 1040.
			cGameChanger.modifyHP(entityIn, (entityIn.mStatTHP * 0.2f + 600f) * 1.3f, null);
			return true;
		}
		if (actionIn.mActionIndex == ACTION_ITEM_POTION_HP_L && entityIn != null)
		{
			if (entityIn.mStatHP_ >= entityIn.mStatTHP)
			{
				return false;
			}
			// With max HP 1000: (400 + 1500) × 1.3 = 2470.
			cGameChanger.modifyHP(entityIn, (entityIn.mStatTHP * 0.4f + 1500f) * 1.3f, null);
			return true;
		}
		if (actionIn.mActionIndex == ACTION_ITEM_POTION_SPECIAL && entityIn != null)
		{
			// MP is held on mPlayerData, so entities without player data cannot use this potion.
			if (entityIn.mPlayerData == null)
			{
				return false;
			}
			if (entityIn.mPlayerData.mStatMP >= entityIn.mPlayerData.mStatTMP)
			{
				return false;
			}
			// Passes the full maximum MP as the amount, not a fraction of it.
			cGameChanger.modifyMP(entityIn, entityIn.mPlayerData.mStatTMP);
			return true;
		}
		if (actionIn.mActionIndex == ACTION_ITEM_FOOD_APPLE && entityIn != null)
		{
			if (entityIn.mStatHP_ >= entityIn.mStatTHP)
			{
				return false;
			}
			// Foods use a small percentage plus a flat amount. With max HP 1000 the apple gives
			// (20 + 15) × 1.3 = 45.5.
			cGameChanger.modifyHP(entityIn, (entityIn.mStatTHP * 0.02f + 15f) * 1.3f, null);
			return true;
		}
		if (actionIn.mActionIndex == ACTION_ITEM_FOOD_ORANGE && entityIn != null)
		{
			if (entityIn.mStatHP_ >= entityIn.mStatTHP)
			{
				return false;
			}
			cGameChanger.modifyHP(entityIn, (entityIn.mStatTHP * 0.02f + 35f) * 1.3f, null);
			return true;
		}
		if (actionIn.mActionIndex == ACTION_ITEM_FOOD_MEAT_S && entityIn != null)
		{
			if (entityIn.mStatHP_ >= entityIn.mStatTHP)
			{
				return false;
			}
			// Small meat relies on its flat 45 more than the percentage. At max HP 1000 it gives
			// (10 + 45) × 1.3 = 71.5.
			cGameChanger.modifyHP(entityIn, (entityIn.mStatTHP * 0.01f + 45f) * 1.3f, null);
			return true;
		}
		if (actionIn.mActionIndex == ACTION_ITEM_FOOD_MEAT_L && entityIn != null)
		{
			if (entityIn.mStatHP_ >= entityIn.mStatTHP)
			{
				return false;
			}
			cGameChanger.modifyHP(entityIn, (entityIn.mStatTHP * 0.04f + 35f) * 1.3f, null);
			return true;
		}
		if (actionIn.mActionIndex == ACTION_ITEM_FOOD_CHEESE && entityIn != null)
		{
			if (entityIn.mStatHP_ >= entityIn.mStatTHP)
			{
				return false;
			}
			cGameChanger.modifyHP(entityIn, (entityIn.mStatTHP * 0.008f + 25f) * 1.3f, null);
			return true;
		}
		if (actionIn.mActionIndex == ACTION_ITEM_FOOD_CARROT && entityIn != null)
		{
			if (entityIn.mStatHP_ >= entityIn.mStatTHP)
			{
				return false;
			}
			cGameChanger.modifyHP(entityIn, (entityIn.mStatTHP * 0.04f + 30f) * 1.3f, null);
			return true;
		}
		return false;
	}
}
