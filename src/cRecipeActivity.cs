/*
 * Runs timed crafting sessions that turn placed ingredients into a result item through a cursor
 * minigame, and keeps them in a static pool that is reused rather than freed. A session comes from
 * findFree and is started with startActivity. Each placed item is then registered with
 * startActivity_SetItemSlot_AddPointsNow, and startActivity_FinishedAllSetup runs last because the
 * success chance depends on buffs gathered from those items. updateStatic advances every active
 * session by scaled frame time, and updateManual turns each whole unit of progress into one
 * activityAddOne attempt, which rolls success, grants experience and consumes ingredients by fixed
 * counts or by a points budget. Meanwhile the cursor sinks toward a floor, activityProcessAction
 * pushes it up, and time spent outside the bar thresholds lowers the current attempt's chance.
 */
using System;
using UnityEngine;

public class cRecipeActivity
{
	/// <summary>
	/// findFromMapPosition matches this position within 0.2 on both axes to locate an active
	/// session.
	/// </summary>
	public cMapPosition mMapPosition_Mem = new cMapPosition(0f, 0f, 0);

	public const int STATE_INACTIVE = 0;

	public const int STATE_CRAFTING = 1;

	public const int STATE_FINISHED = 2;

	/// <summary>
	/// Holds one of the STATE_ constants; updateManual only advances while it is STATE_CRAFTING.
	/// </summary>
	public int mState;

	public bool mIsActive;

	/// <summary>
	/// Set by activityFinish and activityCancel and cleared only by setActive(false).
	/// </summary>
	public bool mIsCompleteAndNotBeenGUISyncedYet;

	public int mQuantitySoFar_Int;

	public int mQuantityFailed;

	public int mQuantityMax;

	/// <summary>
	/// Fraction of the next attempt; every whole 1.0 accumulated becomes one activityAddOne call.
	/// </summary>
	public float mCurrentOne_Progress;

	/// <summary>
	/// A cursor value at or below TooLow, or at or above TooHigh, drains the current attempt's
	/// success chance in updateManual.
	/// </summary>
	public float mBar_Threshold_TooLow = 0.18f;

	public float mBar_Threshold_TooHigh = 0.88f;

	public cRecipeData mRecipe;

	/// <summary>
	/// These start values are overwritten by startActivity_FinishedAllSetup before the minigame
	/// runs.
	/// </summary>
	public cPercChanger mMinigamePercChanger = new cPercChanger(0.5f, PERCCHANGER_STARTING_SPEED, 0f);

	public const float PERCCHANGER_STARTING_SPEED = 0.2f;

	public const float PERCCHANGER_STARTING_TARGET = 0.77f;

	public const float PERCCHANGER_GOINGUP_SPEED = 1f;

	public int mTotalIngredientCount;

	/// <summary>
	/// Starts with four slots and grows on demand; loops only visit the first mTotalIngredientCount
	/// entries.
	/// </summary>
	public cRecipeActivityItem[] mRecipeItem_Ingredients = new cRecipeActivityItem[4];

	public cRecipeActivityItem mRecipeItem_Result = new cRecipeActivityItem();

	public float mMinigame_BaseChanceOfSuccess;

	public float mMinigame_CurrentOneChanceOfSuccessMult;

	public float mMinigame_Cursor_SpeedFluctuationAmount = 1f;

	public float mMinigame_CraftSpeedMult;

	public float mMinigame_Cursor_MinAmount;

	/// <summary>
	/// For points-based recipes, the points of all placed items; each attempt spends
	/// mIngredients_PointsBased_PointsRequired from it.
	/// </summary>
	public float mMinigame_CurrentPointsLeft;

	/// <summary>
	/// Only the first mRecipeActivityContainerTotal entries are in use; findFree grows the array by
	/// 10 when it is full.
	/// </summary>
	public static cRecipeActivity[] mRecipeActivityContainer = new cRecipeActivity[15];

	public static int mRecipeActivityContainerTotal;

	public float mSkillExpReward_Base;

	public float mSkillExpReward_FromAttempts;

	public float mSkillExpReward_FromAttempts_GivenThroughout;

	public float mSkillExpReward_ExpPerAttemptCalc;

	/// <summary>
	/// 1 means no change; success-rate buff items add their potency on top.
	/// </summary>
	public float mBuff_SuccessRateMult = 1f;

	public float mBuff_YieldDoubleChance;

	public cBuff[] mBuff_UniqueItemBuffsToGiveItem = new cBuff[3];

	public int mBuff_UniqueItemBuffsToGiveItem_Total;

	/// <summary>
	/// Stays -1 until startActivity copies the starting player's type.
	/// </summary>
	public int mSourePlayerType_WhoStartedTheCraft = -1;

	/// <summary>
	/// Deactivating returns the instance to the pool and clears state and experience so a reused
	/// instance carries no old rewards; activating touches nothing else.
	/// </summary>
	public void setActive(bool valIn)
	{
		this.mIsActive = valIn;
		if (!valIn)
		{
			this.mState = STATE_INACTIVE;
			this.mIsCompleteAndNotBeenGUISyncedYet = false;
			this.mSkillExpReward_Base = 0f;
			this.mSkillExpReward_FromAttempts = 0f;
			this.mSkillExpReward_FromAttempts_GivenThroughout = 0f;
		}
	}

	/// <summary>
	/// The chance is clamped to 0..1 before use. Example: chance 0.6 and related skill level 4 give
	/// 35 + 5 * 10 * 0.6 = 65 experience per attempt.
	/// </summary>
	public void recalcChanceOfSuccessAndSkillPerAttempt(cPlayerData playerDataIn)
	{
		this.mMinigame_BaseChanceOfSuccess = Mathf.Clamp(cFormulaManagerTQ.craft_GetChanceOfSuccess(this.mRecipe, playerDataIn, this.mBuff_SuccessRateMult), 0f, 1f);
		this.mSkillExpReward_ExpPerAttemptCalc = 35f + (this.mRecipe.mRelatedSkillLevel + 1) * 10f * this.mMinigame_BaseChanceOfSuccess;
	}

	public void startActivity(cWindow_Crafting window, cRecipeData recipeIn, int quantityToMakeIn, cPlayerData playerDataIn)
	{
		this.setActive(true);
		this.mState = STATE_CRAFTING;
		this.mRecipe = recipeIn;
		this.mCurrentOne_Progress = 0f;
		this.mQuantitySoFar_Int = 0;
		this.mQuantityFailed = 0;
		this.mQuantityMax = quantityToMakeIn;
		// Buffs are cleared before any slot item adds its potency, so a previous session's buffs
		// can't stack into this one.
		this.buffs_Reset();
		this.mSkillExpReward_Base = 50f;
		this.mSkillExpReward_FromAttempts = 0f;
		this.mRecipeItem_Result.set(this.mRecipe.mResult, 0L, -1);
		this.mMinigame_CurrentPointsLeft = 0f;
		this.mTotalIngredientCount = 0;
		// Slots are reset rather than replaced, so an array grown by an earlier session keeps its
		// extra entries.
		for (int i = 0; i < this.mRecipeItem_Ingredients.Length; i++)
		{
			if (this.mRecipeItem_Ingredients[i] == null)
			{
				this.mRecipeItem_Ingredients[i] = new cRecipeActivityItem();
			}
			this.mRecipeItem_Ingredients[i].reset();
		}
		this.mSourePlayerType_WhoStartedTheCraft = playerDataIn.mPlayerType;
	}

	/// <summary>
	/// Registers one placed item; a null item is ignored. Buff items add to the buff fields,
	/// generic recipes take the needed count from the recipe, and points-based recipes add per-item
	/// points times quantity to the budget.
	/// </summary>
	public void startActivity_SetItemSlot_AddPointsNow(int itemSlotIndexIn, cItemData itemDataIn, long quantityIn, cSkill playerSkillIn)
	{
		if (itemDataIn == null)
		{
			return;
		}
		// Tracks the highest slot used plus one. Example: slot 5 on a fresh session sets the count
		// to 6 and grows the array to 6.
		if (itemSlotIndexIn >= this.mTotalIngredientCount)
		{
			this.mTotalIngredientCount = itemSlotIndexIn + 1;
		}
		if (this.mRecipeItem_Ingredients.Length <= itemSlotIndexIn)
		{
			Array.Resize<cRecipeActivityItem>(ref this.mRecipeItem_Ingredients, itemSlotIndexIn + 1);
		}
		if (this.mRecipeItem_Ingredients[itemSlotIndexIn] == null)
		{
			this.mRecipeItem_Ingredients[itemSlotIndexIn] = new cRecipeActivityItem();
		}
		this.mRecipeItem_Ingredients[itemSlotIndexIn].set(itemDataIn, quantityIn, itemSlotIndexIn);
		if (itemDataIn.mCraftData_CanBeNull != null && itemDataIn.mCraftData_CanBeNull.isBuff())
		{
			switch (itemDataIn.mCraftData_CanBeNull.mCraftBuff)
			{
			case DBRecipe.CRAFTBUFF_YIELD:
				this.mBuff_YieldDoubleChance += itemDataIn.mCraftData_CanBeNull.mPotency;
				break;
			case DBRecipe.CRAFTBUFF_SUCCESSRATE:
				this.mBuff_SuccessRateMult += itemDataIn.mCraftData_CanBeNull.mPotency;
				break;
			case DBRecipe.CRAFTBUFF_ELEMENTALBUFF:
			{
				// The elemental buff scales the result's physical attack for weapons, or its
				// defence otherwise, by the item's potency.
				int buffTypeIn = (!this.mRecipeItem_Result.mItemData.isWeapon()) ? cBuff.TYPE_ELEMENTAL_MOD_DEFENCE : cBuff.TYPE_ELEMENTAL_MOD_ATTACK;
				float d = (!this.mRecipeItem_Result.mItemData.isWeapon()) ? this.mRecipeItem_Result.mItemData.getPhysicalDefenceFromBuff_Slow() : this.mRecipeItem_Result.mItemData.getPhysicalAttackFromBuff_Slow();
				this.buffs_AddUnique(buffTypeIn, d * itemDataIn.mCraftData_CanBeNull.mPotency, itemDataIn.mElementData, null);
				break;
			}
			}
			// In a generic recipe this makes activityAddOne take one buff item per attempt, unless
			// its craft data says it shouldn't be depleted.
			this.mRecipeItem_Ingredients[itemSlotIndexIn].mQuantity_NeededPerEach1RecipeItem = 1L;
		}
		else if (this.mRecipe.mType == DBRecipe.BASETYPE_GENERIC)
		{
			cRecipeData_Ingredient ingredient = this.mRecipe.findIngredient(itemDataIn);
			this.mRecipeItem_Ingredients[itemSlotIndexIn].mQuantity_NeededPerEach1RecipeItem = ((ingredient == null) ? 0 : ingredient.mQuantityNeeded);
		}
		else if (this.mRecipe.mType == DBRecipe.BASETYPE_POINTSBASED)
		{
			bool wasCraftTypeMatched = false;
			// The per-item value is stored once here; adjustQuantitiesBasedOnCurrentPointsLeft
			// later trims quantities using this stored value.
			this.mRecipeItem_Ingredients[itemSlotIndexIn].mPointsPerItem_AtTimeOfStartActivity = cFormulaManagerTQ.craft_CalculateCraftPointsBasedOnItem(itemDataIn.mCraftData_CanBeNull, 1L, this.mRecipe.mIngredients_PointsBased_ItemCraftType_Priority, playerSkillIn, ref wasCraftTypeMatched);
			this.mMinigame_CurrentPointsLeft += this.mRecipeItem_Ingredients[itemSlotIndexIn].mPointsPerItem_AtTimeOfStartActivity * quantityIn;
		}
	}

	/// <summary>
	/// Must run after all slots are set, since the success chance reads mBuff_SuccessRateMult.
	/// Example: skill level 10 and recipe level 5 give (15 * 0.5 - 1.5) * 0.1 = 0.6, inside the
	/// 0.1..7 clamp; a non-stacking result cuts it to 0.24, about 4.2 seconds per attempt at timer
	/// multiplier 1.
	/// </summary>
	public void startActivity_FinishedAllSetup(cPlayerData playerDataIn)
	{
		this.recalcChanceOfSuccessAndSkillPerAttempt(playerDataIn);
		int level = playerDataIn.mSkill[this.mRecipe.mRelatedSkill.mIndexInDatabase].mLevel;
		this.mMinigame_CurrentOneChanceOfSuccessMult = this.mMinigame_BaseChanceOfSuccess;
		this.mMinigame_CraftSpeedMult = (level + 5f) * 0.5f - this.mRecipe.mRelatedSkillLevel * 0.3f;
		this.mMinigame_CraftSpeedMult *= 0.1f;
		this.mMinigame_CraftSpeedMult = Mathf.Clamp(this.mMinigame_CraftSpeedMult, 0.1f, 7f);
		if (!this.mRecipe.mResult.mDoesStack)
		{
			this.mMinigame_CraftSpeedMult *= 0.4f;
		}
		// With certain success the floor is 0.5 and the cursor starts there, inside the 0.18..0.88
		// band; otherwise it starts at 0.77 and sinks toward 0.
		this.mMinigame_Cursor_MinAmount = ((this.mMinigame_BaseChanceOfSuccess >= 1f) ? 0.5f : 0f);
		this.mMinigamePercChanger.setCurrentAndTarget_AsSame((this.mMinigame_BaseChanceOfSuccess >= 1f) ? this.mMinigame_Cursor_MinAmount : PERCCHANGER_STARTING_TARGET);
		this.mMinigamePercChanger.setTarget(this.mMinigame_Cursor_MinAmount);
		this.mMinigamePercChanger.mSpeed = PERCCHANGER_STARTING_SPEED;
	}

	/// <summary>
	/// Example: with the cursor at 0.5 the new target is 0.7 to 0.9, capped at 1, and a push above
	/// 0.88 enters the penalty zone.
	/// </summary>
	public void activityProcessAction()
	{
		float target = Mathf.Min(1f, this.mMinigamePercChanger.mCurrent + cUtil.randomFloat(0.2f, 0.4f));
		this.mMinigamePercChanger.setTarget(target);
		this.mMinigamePercChanger.mSpeed = PERCCHANGER_GOINGUP_SPEED;
	}

	public void activityFinish()
	{
		this.mState = STATE_FINISHED;
		this.mIsCompleteAndNotBeenGUISyncedYet = true;
	}

	/// <summary>
	/// Unlike activityFinish, it drops base experience and partial progress; experience already
	/// earned from attempts is kept.
	/// </summary>
	public void activityCancel()
	{
		this.mState = STATE_FINISHED;
		this.mIsCompleteAndNotBeenGUISyncedYet = true;
		this.mCurrentOne_Progress = 0f;
		this.mSkillExpReward_Base = 0f;
	}

	/// <summary>
	/// Example: at 65 experience per attempt, a failure earns 65 * 0.34 = 22.1 before the 0.9..1.1
	/// random factor, and a success may yield a second result from mBuff_YieldDoubleChance.
	/// </summary>
	public void activityAddOne()
	{
		bool succeeded = cUtil.randomChance(this.mMinigame_CurrentOneChanceOfSuccessMult);
		if (succeeded)
		{
			this.mRecipeItem_Result.mQuantityCurrent += 1L;
			if (this.mBuff_YieldDoubleChance > 0f && cUtil.randomChance(this.mBuff_YieldDoubleChance))
			{
				this.mRecipeItem_Result.mQuantityCurrent += 1L;
			}
		}
		else
		{
			this.mQuantityFailed++;
		}
		float expGained = this.mSkillExpReward_ExpPerAttemptCalc * ((!succeeded) ? 0.34f : 1f) * cUtil.randomFloat(0.9f, 1.1f);
		this.mSkillExpReward_FromAttempts += expGained;
		this.mQuantitySoFar_Int++;
		// Restores the base chance, so the cursor penalty only affects the attempt that was in
		// progress.
		this.mMinigame_CurrentOneChanceOfSuccessMult = this.mMinigame_BaseChanceOfSuccess;
		if (this.mRecipe.mType == DBRecipe.BASETYPE_GENERIC)
		{
			for (int i = 0; i < this.mTotalIngredientCount; i++)
			{
				if (this.mRecipeItem_Ingredients[i] != null && this.mRecipeItem_Ingredients[i].mItemData != null && (this.mRecipeItem_Ingredients[i].mItemData.mCraftData_CanBeNull == null || !this.mRecipeItem_Ingredients[i].mItemData.mCraftData_CanBeNull.isBuff_ThatShouldntBeDepleted()))
				{
					this.mRecipeItem_Ingredients[i].mQuantityCurrent -= this.mRecipeItem_Ingredients[i].mQuantity_NeededPerEach1RecipeItem;
				}
			}
		}
		else
		{
			this.mMinigame_CurrentPointsLeft -= this.mRecipe.mIngredients_PointsBased_PointsRequired;
			this.adjustQuantitiesBasedOnCurrentPointsLeft();
		}
		// Restores the rising speed if the cursor is still below its target.
		if (this.mMinigamePercChanger.mCurrent < this.mMinigamePercChanger.mTarget)
		{
			this.mMinigamePercChanger.mSpeed = PERCCHANGER_GOINGUP_SPEED;
		}
	}

	/// <summary>
	/// Trims points-based ingredient counts so the points held drop below the remaining budget,
	/// handling one ingredient per pass for at most 10 passes. Buff items are skipped. Once a
	/// priority craft-type item is the current pick, only another priority-type item with fewer
	/// points can replace it.
	/// </summary>
	public void adjustQuantitiesBasedOnCurrentPointsLeft()
	{
		int pass = 0;
		while (pass < 10)
		{
			cRecipeActivityItem weakest = null;
			bool weakestIsPriorityType = false;
			float pointsHeld = 0f;
			for (int i = 0; i < this.mTotalIngredientCount; i++)
			{
				cRecipeActivityItem ingredient = this.mRecipeItem_Ingredients[i];
				// Marks are cleared only on the first pass, so an ingredient trimmed once is not
				// picked again in this call.
				if (pass == 0)
				{
					ingredient.mPointsBased_WeakestFoundCheck = false;
				}
				if (ingredient.mItemData != null && ingredient.mQuantityCurrent > 0L)
				{
					if (ingredient.mItemData.mCraftData_CanBeNull != null && ingredient.mItemData.mCraftData_CanBeNull.isBuff())
					{
						ingredient.mPointsBased_WeakestFoundCheck = true;
					}
					else
					{
						pointsHeld += ingredient.mPointsPerItem_AtTimeOfStartActivity * ingredient.mQuantityCurrent;
						if (!ingredient.mPointsBased_WeakestFoundCheck)
						{
							if (weakest == null)
							{
								weakest = ingredient;
								weakestIsPriorityType = (ingredient.mItemData.mCraftData_CanBeNull.mCraftTypeIndex == this.mRecipe.mIngredients_PointsBased_ItemCraftType_Priority);
							}
							else if (!weakestIsPriorityType || (weakestIsPriorityType && ingredient.mItemData.mCraftData_CanBeNull.mCraftTypeIndex == this.mRecipe.mIngredients_PointsBased_ItemCraftType_Priority))
							{
								if (weakest.mPointsPerItem_AtTimeOfStartActivity > ingredient.mPointsPerItem_AtTimeOfStartActivity)
								{
									weakest = ingredient;
									weakestIsPriorityType = (ingredient.mItemData.mCraftData_CanBeNull.mCraftTypeIndex == this.mRecipe.mIngredients_PointsBased_ItemCraftType_Priority);
								}
							}
						}
					}
				}
			}
			// Stops when nothing is left to trim or the held points are already below the budget.
			if (weakest == null || !(pointsHeld >= this.mMinigame_CurrentPointsLeft))
			{
				break;
			}
			weakest.mPointsBased_WeakestFoundCheck = true;
			// Removes one more than the whole excess so the held points fall strictly below the
			// budget. Example: 100 held, 65 left, 10 points each gives 1 + 3 = 4 removed, leaving
			// 60.
			long quantityToRemove = 1L + (long)((pointsHeld - this.mMinigame_CurrentPointsLeft) / weakest.mPointsPerItem_AtTimeOfStartActivity);
			weakest.mQuantityCurrent -= quantityToRemove;
			// Removal can exceed stock, so the count is floored at zero.
			if (weakest.mQuantityCurrent < 0L)
			{
				weakest.mQuantityCurrent = 0L;
			}
		}
	}

	/// <summary>
	/// Array entries are kept, but a zero total makes them ignored.
	/// </summary>
	public void buffs_Reset()
	{
		this.mBuff_YieldDoubleChance = 0f;
		this.mBuff_SuccessRateMult = 1f;
		this.mBuff_UniqueItemBuffsToGiveItem_Total = 0;
	}

	public void buffs_AddUnique(int buffTypeIn, float amountIn, cElementData elementDataIn = null, cAction actionIn = null)
	{
		// Grows the array to the current total plus two when it is full.
		if (this.mBuff_UniqueItemBuffsToGiveItem_Total >= this.mBuff_UniqueItemBuffsToGiveItem.Length)
		{
			Array.Resize<cBuff>(ref this.mBuff_UniqueItemBuffsToGiveItem, this.mBuff_UniqueItemBuffsToGiveItem_Total + 2);
		}
		cBuff buff = new cBuff(buffTypeIn, amountIn, (elementDataIn == null) ? 0 : elementDataIn.mIndexInDatabase, actionIn);
		cUtil.log("Buff amount added =" + amountIn);
		this.mBuff_UniqueItemBuffsToGiveItem[this.mBuff_UniqueItemBuffsToGiveItem_Total] = buff;
		this.mBuff_UniqueItemBuffsToGiveItem_Total++;
	}

	/// <summary>
	/// Entries stay in the array for findFree to reuse.
	/// </summary>
	public static void resetToEmpty_ForNewGame()
	{
		for (int i = 0; i < cRecipeActivity.mRecipeActivityContainerTotal; i++)
		{
			cRecipeActivity.mRecipeActivityContainer[i].setActive(false);
		}
		cRecipeActivity.mRecipeActivityContainerTotal = 0;
	}

	/// <summary>
	/// Returns the first active session near posIn, or null.
	/// </summary>
	public static cRecipeActivity findFromMapPosition(cMapPosition posIn)
	{
		for (int i = 0; i < cRecipeActivity.mRecipeActivityContainerTotal; i++)
		{
			if (cRecipeActivity.mRecipeActivityContainer[i].mIsActive && cRecipeActivity.mRecipeActivityContainer[i].mMapPosition_Mem.isInRange(posIn, 0.2f, 0.2f))
			{
				return cRecipeActivity.mRecipeActivityContainer[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Prefers an inactive entry already in use. The returned instance is not marked active here,
	/// so a second call before startActivity can return the same object.
	/// </summary>
	public static cRecipeActivity findFree()
	{
		for (int i = 0; i < cRecipeActivity.mRecipeActivityContainerTotal; i++)
		{
			if (!cRecipeActivity.mRecipeActivityContainer[i].mIsActive)
			{
				return cRecipeActivity.mRecipeActivityContainer[i];
			}
		}
		if (cRecipeActivity.mRecipeActivityContainerTotal >= cRecipeActivity.mRecipeActivityContainer.Length)
		{
			Array.Resize<cRecipeActivity>(ref cRecipeActivity.mRecipeActivityContainer, cRecipeActivity.mRecipeActivityContainer.Length + 10);
		}
		if (cRecipeActivity.mRecipeActivityContainer[cRecipeActivity.mRecipeActivityContainerTotal] == null)
		{
			cRecipeActivity.mRecipeActivityContainer[cRecipeActivity.mRecipeActivityContainerTotal] = new cRecipeActivity();
		}
		cRecipeActivity.mRecipeActivityContainerTotal++;
		return cRecipeActivity.mRecipeActivityContainer[cRecipeActivity.mRecipeActivityContainerTotal - 1];
	}

	public static void updateStatic()
	{
		for (int i = 0; i < cRecipeActivity.mRecipeActivityContainerTotal; i++)
		{
			if (cRecipeActivity.mRecipeActivityContainer[i].mIsActive)
			{
				// The global timer multiplier scales frame time, so crafting speeds up or pauses
				// with it.
				cRecipeActivity.mRecipeActivityContainer[i].updateManual(Time.deltaTime * cGameTimer.mTimerMult_Generic);
			}
		}
	}

	/// <summary>
	/// Example: speed 0.6 and a delta of 2 add 1.2 progress, giving one attempt with 0.2 left over.
	/// The loop covers several attempts in a long frame, and finishing returns before the cursor
	/// update.
	/// </summary>
	public void updateManual(float deltaTimeIn)
	{
		if (this.mState != STATE_CRAFTING)
		{
			return;
		}
		if (deltaTimeIn <= 0f)
		{
			return;
		}
		this.mCurrentOne_Progress += deltaTimeIn * this.mMinigame_CraftSpeedMult * 1f;
		while (this.mCurrentOne_Progress >= 1f)
		{
			this.mCurrentOne_Progress -= 1f;
			this.activityAddOne();
			if (this.mQuantitySoFar_Int >= this.mQuantityMax)
			{
				this.activityFinish();
				return;
			}
		}
		if (this.mRecipe.mRelatedSkill.mCrafting_MinigameSparadicBehaviourAmount != 0f)
		{
			if (cUtil.isUniversalTimeActiveThisFrame_250ms())
			{
				// Every 250 ms tick picks a factor between 1 - 0.56s and 1 + s for sporadic amount
				// s, never below 0; for s = 0.5 that is 0.72 to 1.5.
				this.mMinigame_Cursor_SpeedFluctuationAmount = cUtil.randomFloat_CheckMinNotBelow0(1f - this.mRecipe.mRelatedSkill.mCrafting_MinigameSparadicBehaviourAmount * 0.56f, 1f + this.mRecipe.mRelatedSkill.mCrafting_MinigameSparadicBehaviourAmount);
			}
		}
		else
		{
			this.mMinigame_Cursor_SpeedFluctuationAmount = 1f;
		}
		// While sinking to the floor the cursor speeds up by 0.25 per second; after a push its
		// speed decays by 0.5 per second back to the starting speed.
		if (this.mMinigamePercChanger.mTarget == this.mMinigame_Cursor_MinAmount)
		{
			this.mMinigamePercChanger.mSpeed += deltaTimeIn * 0.25f;
		}
		else if (this.mMinigamePercChanger.mSpeed > PERCCHANGER_STARTING_SPEED)
		{
			this.mMinigamePercChanger.mSpeed -= deltaTimeIn * 0.5f;
			if (this.mMinigamePercChanger.mSpeed < PERCCHANGER_STARTING_SPEED)
			{
				this.mMinigamePercChanger.mSpeed = PERCCHANGER_STARTING_SPEED;
			}
		}
		if (this.mMinigamePercChanger.mCurrent <= this.mBar_Threshold_TooLow || this.mMinigamePercChanger.mCurrent >= this.mBar_Threshold_TooHigh)
		{
			// Costs 0.07 chance per second outside the band, floored at zero.
			this.mMinigame_CurrentOneChanceOfSuccessMult -= deltaTimeIn * 0.07f;
			if (this.mMinigame_CurrentOneChanceOfSuccessMult < 0f)
			{
				this.mMinigame_CurrentOneChanceOfSuccessMult = 0f;
			}
		}
		if (!this.mMinigamePercChanger.updateLinear(deltaTimeIn * this.mMinigame_Cursor_SpeedFluctuationAmount) && this.mMinigamePercChanger.mTarget != this.mMinigame_Cursor_MinAmount)
		{
			this.mMinigamePercChanger.setTarget(this.mMinigame_Cursor_MinAmount);
			this.mMinigamePercChanger.mSpeed = PERCCHANGER_STARTING_SPEED;
		}
	}
}
