/// <summary>
/// Holds recipe definitions and matches items placed in the crafting window against them.
/// cRecipeData_Ingredient pairs an item with a needed quantity and a scratch flag that doItemsMatch
/// uses to stop one requirement from being claimed twice. cRecipeData provides display names, lock
/// state, and ingredient lookups that the crafting session uses for needed counts. doItemsMatch
/// checks the skill and the lock, then takes one of two routes: generic recipes need every required
/// ingredient plus optional or mandatory flexible extras, while points-based recipes need a total
/// above a threshold.
/// </summary>
public class cRecipeData_Ingredient
	{
		public bool mDoItemsMatch_HasBeenAccountedfor;

		public cItemData mItemData;

		public int mQuantityNeeded = 1;
	}

public class cRecipeData
{
	public string mName;

	public int mIndexInDatabase;

	public int mType;

	public int mQuantityProducedMult = 1;

	public cLock mLock;

	public bool mLockedOnNewGame;

	public float mDifficulty;

	/// <summary>
	/// With the default true, a lock never stops doItemsMatch; it only blocks matching when this is
	/// false and the unlock request fails.
	/// </summary>
	public bool mCanBeMadeEvenIfIsLocked = true;

	public cSkillData mRelatedSkill;

	public int mRelatedSkillLevel = 1;

	public cItemData mResult;

	public int mNumberSuccessfullyCreated;

	public int mTotalNeededForMastery = 50;

	public cRecipeData_Ingredient[] mIngredients;

	public cRecipeData_Ingredient[] mIngredients_ExtraThatsFlexible;

	public int mIngredients_PointsBased_ItemCraftType_Priority;

	public float mIngredients_PointsBased_PointsRequired;

	public bool mExtraIngredientsThatsFlexible_AtLeastOneIsRequired;

	public bool mShowRecipeNameInResultItemSmartBox;

	public int mUniqueItemBuffToGiveItems = -1;

	public float mUniqueItemBuffToGiveItems_FinalAmountMult = 1f;

	public cElementData mUniqueItemBuffToGiveItems_ElementData;

	public cAction mUniqueItemBuffToGiveItems_Action;

	public int mPowerUpGem_ItemApplicationType;

	public cReward mRewardOnMastered;

	public bool mCanIncreaseMaxUniqueBuffSlots;

	/// <summary>
	/// Restores the lock to its new-game setting and clears the count of created results.
	/// </summary>
	public void resetToEmpty_ForNewGame()
	{
		this.mLock.mIsLocked = this.mLockedOnNewGame;
		this.mNumberSuccessfullyCreated = 0;
	}

	/// <summary>
	/// An empty name falls back to the result item's name; otherwise the name is quoted and passed
	/// through cTextCol.characterName.
	/// </summary>
	public string getName()
	{
		if (this.mName == "")
		{
			return this.mResult.getName();
		}
		return "'" + cTextCol.characterName(this.mName) + "'";
	}

	public string getName_ForJournal()
	{
		if (this.mName == "")
		{
			return this.mResult.getName_NoQuotes_NoColor();
		}
		return this.mName;
	}

	public bool isLocked()
	{
		// The all-recipes-unlocked cheat setting overrides the lock.
		return this.mLock.mIsLocked && !cGameSettings.CHEAT_ALLRECIPESUNLOCKED;
	}

	public bool isItemInsideExtraIngredients(cItemData itemDataIn)
	{
		if (itemDataIn == null || this.mIngredients_ExtraThatsFlexible == null)
		{
			return false;
		}
		for (int i = 0; i < this.mIngredients_ExtraThatsFlexible.Length; i++)
		{
			if (this.mIngredients_ExtraThatsFlexible[i].mItemData == itemDataIn)
			{
				return true;
			}
		}
		return false;
	}

	public bool isNecessaryIngredient(cItemData itemDataIn)
	{
		if (this.mIngredients != null)
		{
			for (int i = 0; i < this.mIngredients.Length; i++)
			{
				if (this.mIngredients[i].mItemData == itemDataIn)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Required ingredients are searched before flexible extras and the first match wins; returns
	/// null if neither list holds the item.
	/// </summary>
	public cRecipeData_Ingredient findIngredient(cItemData itemDataIn)
	{
		if (this.mIngredients != null)
		{
			for (int i = 0; i < this.mIngredients.Length; i++)
			{
				if (this.mIngredients[i].mItemData == itemDataIn)
				{
					return this.mIngredients[i];
				}
			}
		}
		if (this.mIngredients_ExtraThatsFlexible != null)
		{
			for (int j = 0; j < this.mIngredients_ExtraThatsFlexible.Length; j++)
			{
				if (this.mIngredients_ExtraThatsFlexible[j].mItemData == itemDataIn)
				{
					return this.mIngredients_ExtraThatsFlexible[j];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// On the generic route wasCraftTypeMatched is always set true. A generic recipe with null
	/// mIngredients never matches. On the points route pointsCalculatedTotalIn is written only on
	/// success.
	/// </summary>
	public bool doItemsMatch(cWindow_Crafting_ItemDataSlots itemDataSlots, cPlayerData playerDataIn, cSkillData craftSkillIn, cSkill playerSkillIn, ref float pointsCalculatedTotalIn, ref bool wasCraftTypeMatched)
	{
		if (this.mRelatedSkill != craftSkillIn)
		{
			return false;
		}
		if (this.isLocked() && !cGameChanger.lock_RequestUnlock_ReturnTrueForUnlocked(this.mLock, playerDataIn.mLinkedEntity, false, false) && !this.mCanBeMadeEvenIfIsLocked)
		{
			return false;
		}
		if (this.mType == DBRecipe.BASETYPE_GENERIC)
		{
			wasCraftTypeMatched = true;
			if (this.mIngredients != null)
			{
				for (int i = 0; i < this.mIngredients.Length; i++)
				{
					// The scratch flags are cleared first so that each call starts with every
					// requirement unclaimed.
					this.mIngredients[i].mDoItemsMatch_HasBeenAccountedfor = false;
				}
				int matchedCount = 0;
				// If the recipe has no flexible extras, or they are optional, the requirement is
				// already met. Otherwise at least one placed item must be among the extras.
				bool flexibleRequirementMet = this.mIngredients_ExtraThatsFlexible == null;
				bool flexibleExtrasOptional = !this.mExtraIngredientsThatsFlexible_AtLeastOneIsRequired;
				// Each non-null, non-buff slot must claim an unclaimed required entry or match a
				// flexible extra, and any other item rejects the recipe. Once one extra has
				// matched, a further item that is not a required ingredient is rejected.
				for (int j = 0; j < itemDataSlots.mCurrentTotalSlots; j++)
				{
					bool itemAccountedFor = false;
					if (itemDataSlots.mItemDataSlot[j] != null && (itemDataSlots.mItemDataSlot[j].mCraftData_CanBeNull == null || !itemDataSlots.mItemDataSlot[j].mCraftData_CanBeNull.isBuff()))
					{
						for (int k = 0; k < this.mIngredients.Length; k++)
						{
							if (!this.mIngredients[k].mDoItemsMatch_HasBeenAccountedfor && itemDataSlots.mItemDataSlot[j] == this.mIngredients[k].mItemData)
							{
								this.mIngredients[k].mDoItemsMatch_HasBeenAccountedfor = true;
								matchedCount++;
								itemAccountedFor = true;
								break;
							}
						}
						if (!itemAccountedFor && !flexibleRequirementMet)
						{
							for (int l = 0; l < this.mIngredients_ExtraThatsFlexible.Length; l++)
							{
								if (this.mIngredients_ExtraThatsFlexible[l].mItemData == itemDataSlots.mItemDataSlot[j])
								{
									flexibleRequirementMet = true;
									itemAccountedFor = true;
								}
							}
						}
						if (!itemAccountedFor)
						{
							return false;
						}
					}
				}
				// Example: two required ingredients both placed plus one extra gives true; with no
				// extra placed while an extra is mandatory, it gives false.
				if (matchedCount >= this.mIngredients.Length && (flexibleRequirementMet || flexibleExtrasOptional))
				{
					return true;
				}
			}
		}
		else if (this.mType == DBRecipe.BASETYPE_POINTSBASED)
		{
			// Buff handling and craft-type priority are left to the formula, which also sets
			// wasCraftTypeMatched.
			float pointsTotal = cFormulaManagerTQ.craft_CalculateCraftPointsBasedOnItem_Total(itemDataSlots, this.mIngredients_PointsBased_ItemCraftType_Priority, playerSkillIn, ref wasCraftTypeMatched);
			if (pointsTotal >= this.mIngredients_PointsBased_PointsRequired)
			{
				pointsCalculatedTotalIn = pointsTotal;
				return true;
			}
		}
		return false;
	}
}
