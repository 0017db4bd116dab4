/*
 * Holds this game's balance formulas as mostly stateless static methods, plus overrides of
 * cFormulaManager. They cover combat damage, stealth and backstab, crafting, creature raising and
 * capture, stat maxima, experience curves, journal completion and item prices. Most methods only
 * read entity, player or data fields and return a number. A few write back into their arguments:
 * the player stat setters, calc_SpellMults, the weapon hit data adjuster and the damage
 * calculation, which clears a projectile's backstab flag. Stealth tests can also grant skill
 * experience and remove stealth through cGameChanger. The constructor registers the instance as
 * cFormulaManager.mInstance.
 */
using UnityEngine;

public class cFormulaManagerTQ : cFormulaManager
{
	public cFormulaManagerTQ()
	{
		cFormulaManager.mInstance = this;
	}

	public static float combat_GetNPCProjectileStrengthMult(cEntity e)
	{
		// The level is squared as an int before the cast. At level 10 this gives 1 + 100/40 = 3.5,
		// and a random mini-boss raises it to 3.5 × 1.8 = 6.3.
		return (1f + (float)(e.mEntityData.mLevel * e.mEntityData.mLevel) / 40f) * ((e.mLinkedPlaceholder != null && e.mLinkedPlaceholder.mIsRandomMiniBoss) ? 1.8f : 1f);
	}

	public static float combat_GetNPCProjectileStrengthMult_Spell(cEntity e)
	{
		// Grows linearly rather than quadratically: level 50 gives 1 + 0.5 + 0.2 = 1.7, times 1.8
		// for a random mini-boss.
		return (1f + ((float)e.mEntityData.mLevel / 100f + 0.2f)) * ((e.mLinkedPlaceholder != null && e.mLinkedPlaceholder.mIsRandomMiniBoss) ? 1.8f : 1f);
	}

	public static void combat_AdjustWeaponHitDataFromCreatureStats(cProjectileData p, cCombat_WeaponHitData_Sub h, cCreatureParty c)
	{
		// A physical or unset element boosts only the physical multiplier slot. Any other element
		// spreads the same bonus over every slot from rMagical's index up to 6.
		if (p.mCombat_Element == DBElementTQ.rPhysical || p.mCombat_Element == null)
		{
			// c.mLevel / 100 is integer division, so creature levels 0–99 add nothing and 100–199
			// add 10. For example, STR 250 alone contributes 250/500 × 30 = 15.
			h.mElementStats_Attack.mStat_MULT[DBElementTQ.rPhysical.mIndexInDatabase] += ((float)c.mAttribute_Total[cGameSettings.ATTRIBUTE_STR] / 500f * 30f + (float)(c.mLevel / 100) * 10f + (float)c.mEntityData.mLevel / 250f * 5f + c.mCombatPower_CalculatedTotal / 500f * 20f + c.mLoyalty * 0.2f) * 1f;
			return;
		}
		float magicalMult = ((float)c.mAttribute_Total[cGameSettings.ATTRIBUTE_ITL] / 500f * 30f + (float)(c.mLevel / 100) * 10f + (float)c.mEntityData.mLevel / 250f * 5f + c.mCombatPower_CalculatedTotal / 500f * 20f + c.mLoyalty * 0.2f) * 1f;
		for (int i = DBElementTQ.rMagical.mIndexInDatabase; i < 7; i++)
		{
			h.mElementStats_Attack.mStat_MULT[i] += magicalMult;
		}
	}

	/// <summary>
	/// Sums damage over all 7 element slots. Each slot's attack is scaled by (1 + its multiplier)
	/// and floored at 0, then reduced by the target's defence for that slot. Player defence can
	/// remove at most 80% of a slot and other entities' defence at most 60%. For example, 100
	/// attack against player defence 200 loses min(200, 80) = 80, leaving 20.
	/// </summary>
	public static float combat_CalcDamageFromProjectile(cProjectile p, cEntity target, cEntity sourceEntity, float multIn = 1f)
	{
		float damage = 0f;
		float elementDamage = 0f;
		bool hasAnyDamage = false;
		for (int i = 0; i < 7; i++)
		{
			elementDamage = Mathf.Max(p.mCombat_WeaponHitData.mElementStats_Attack.mStat[i] * (1f + p.mCombat_WeaponHitData.mElementStats_Attack.mStat_MULT[i]), 0f);
			// hasAnyDamage is checked before defence, so a backstab still applies even if defence
			// later removes all the damage.
			if (elementDamage > 0f)
			{
				hasAnyDamage = true;
			}
			if (target.mPlayerData != null)
			{
				float playerDefence = target.mPlayerData.mElementStats_Defence.mStat[i] * target.mPlayerData.mElementStats_Defence.mStat_MULT[i];
				elementDamage -= Mathf.Min(playerDefence, elementDamage * 0.8f);
			}
			else if (target.mEntityData.mElementStats_DefenceMult_CanBeNull != null)
			{
				float entityDefence = target.mEntityData.mElementStats_DefenceMult_CanBeNull.mStat[i] * target.mEntityData.mElementStats_DefenceMult_CanBeNull.mStat_MULT[i];
				elementDamage -= Mathf.Min(entityDefence, elementDamage * 0.6f);
			}
			damage += Mathf.Max(elementDamage, 0f);
		}
		if (hasAnyDamage && p.mIsBackstab)
		{
			damage *= entity_Stealth_GetBackstabMult_DoTest(target, sourceEntity, p);
			// Clearing the flag makes the backstab roll, with its stealth removal, happen at most
			// once per projectile.
			p.mIsBackstab = false;
		}
		damage *= p.mProjectileData.mCombat_DamageMult * multIn * cUtil.randomFloat(0.9f, 1.1f);
		if (damage <= 0f)
		{
			// A result of zero or less is replaced by a random 1–20, so a hit always deals some
			// damage.
			return cUtil.randomFloat(1f, 20f);
		}
		return damage;
	}

	/// <summary>
	/// Only occupied slots with craft data count. wasCraftTypeMatched is only ever set to true
	/// here, never reset, so the caller must start it at false.
	/// </summary>
	public static float craft_CalculateCraftPointsBasedOnItem_Total(cWindow_Crafting_ItemDataSlots itemDataSlots, int requiredCraftTypeIn, cSkill playerSkillIn, ref bool wasCraftTypeMatched)
	{
		float total = 0f;
		for (int i = 0; i < itemDataSlots.mCurrentTotalSlots; i++)
		{
			if (itemDataSlots.mItemDataSlot[i] != null && itemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull != null)
			{
				total += craft_CalculateCraftPointsBasedOnItem(itemDataSlots.mItemDataSlot[i].mCraftData_CanBeNull, itemDataSlots.mCalculatedQuantitiesTemp_UseForCalculatingMaxQuantityOnly[i], requiredCraftTypeIn, playerSkillIn, ref wasCraftTypeMatched);
			}
		}
		return total;
	}

	public static float craft_CalculateCraftPointsBasedOnItem(cItemData_CraftData c, long itemQuantityIn, int requiredCraftTypeIn, cSkill playerSkillIn, ref bool wasCraftTypeMatched)
	{
		if (c.isBuff())
		{
			return 0f;
		}
		float skillMult = 1f;
		if (playerSkillIn != null)
		{
			// Integer division again: skill levels 0–99 leave the multiplier at 1, and level 150
			// gives 1 + 1 × 2 = 3.
			skillMult += (float)(playerSkillIn.mLevel / 100) * 2f;
		}
		if (c.mCraftTypeIndex == requiredCraftTypeIn)
		{
			wasCraftTypeMatched = true;
			// A matching craft type earns the full value. With quantity 3, potency 2 and skill
			// below 100 that is 60, against 60 × 0.32 = 19.2 for a non-matching type.
			return (float)itemQuantityIn * c.mPotency * 10f * skillMult;
		}
		return (float)itemQuantityIn * c.mPotency * 10f * 0.32f * skillMult;
	}

	public static float craft_GetChanceOfSuccess(cRecipeData r, cPlayerData pIn, float extraMultIn)
	{
		if (cGameSettings.CHEAT_IMMORTAL)
		{
			return 1f;
		}
		// Base chance is 0.05 for a locked recipe that is still allowed, 0.09 if never made, and
		// 0.13 otherwise. Difficulty is then subtracted, while skill above 70% of the required
		// level and INT (clamped to 10–180) add to it. Example: made before, difficulty 0.1, skill
		// 50 against required 40, INT 10 gives 0.13 − 0.04 + 22/47 ≈ 0.558.
		float chance = 0f;
		if (r.isLocked())
		{
			if (!r.mCanBeMadeEvenIfIsLocked)
			{
				return 0f;
			}
			chance = 0.05f;
		}
		else if (r.mNumberSuccessfullyCreated == 0)
		{
			chance = 0.09f;
		}
		else
		{
			chance = 0.13f;
		}
		chance -= r.mDifficulty * 0.4f;
		chance += Mathf.Max(0f, ((float)pIn.mSkill[r.mRelatedSkill.mIndexInDatabase].mLevel - (float)r.mRelatedSkillLevel * 0.7f) / 47f);
		chance += 0.3f * (((float)Mathf.Clamp(pIn.mAttribute_Total[cGameSettings.ATTRIBUTE_ITL], 10, 180) - 10f) / 180f);
		// The buff and extra multipliers apply before the final clamp to 0–1.
		return Mathf.Clamp(chance * pIn.mBuff_Ability_CraftmanshipMult * extraMultIn * 1f, 0f, 1f);
	}

	public static float creature_Morph_GetBonusMultFromLeader(cCreatureParty c)
	{
		if (c.mCreatureParty_BelongToPartyLeader != null && c.mCreatureParty_BelongToPartyLeader.mPlayerData != null)
		{
			// Only 40% of the leader's raising bonus above 1 carries over. Raising multiplier 2
			// and loyalty 0.5 give 1.4 × 1.15 = 1.61.
			return (1f + (c.mCreatureParty_BelongToPartyLeader.mPlayerData.mBuff_Ability_Creature_RaisingMult - 1f) * 0.4f) * (1f + c.mLoyalty * 0.3f);
		}
		return 1f;
	}

	public static float creature_MovementSpeedMult(cCreatureParty c)
	{
		return 1.14f + 0.25f * c.mLoyalty;
	}

	public static float calcTHP_CreatureParty(cCreatureParty c)
	{
		return 150f + (float)c.mLevel * 14f + (float)c.mEntityData.mLevel * 10f + c.mCombatPower_CalculatedTotal * 1.4f + (float)c.mAttribute_Total[cGameSettings.ATTRIBUTE_STR] * 3f + (float)c.mAttribute_Total[cGameSettings.ATTRIBUTE_END] * 9f;
	}

	public static float calcEXPTNL_CreatureParty(cCreatureParty c)
	{
		// Level 5 needs 30 + 25 × 20 = 530 experience.
		return 30f + (float)(c.mLevel * c.mLevel) * 20f * 1f;
	}

	public static int creature_CalcAttributePointsPerLevel(cCreatureParty c)
	{
		// Dereferences the party leader and its player data without checks, so both must be set.
		// Each term is truncated separately: genetics 20 gives 3 and rearing level 10 gives 2, for
		// 5 + 3 + 2 = 10.
		return 5 + (int)(c.mCombatPower_FromGenetics * 0.15f) + (int)((float)c.mCreatureParty_BelongToPartyLeader.mPlayerData.mSkill[DBSkillTQ.rMonster_Rearing.mIndexInDatabase].mLevel * 0.25f);
	}

	public static float creature_CalcBaitAdditionAmount(float originalBaitAmountIn, cSkill playerSkill, cEntityData creatureIn, float multIn)
	{
		// Higher-level creatures take less bait: level 100 keeps 1 − 0.41 = 0.59 of it. The skill
		// term uses integer division, so skill below 100 gives only the 0.1 base.
		return originalBaitAmountIn * (1f - ((float)creatureIn.mLevel / 250f + 0.01f)) * (0.1f + (float)(playerSkill.mLevel / 100)) * creatureIn.mCreature_CaptureDefence * 4f * multIn;
	}

	public static float creature_CalcSkillEXP_FromBaitPotency(float finalBaitPotentcyAmountIn, cSkill playerSkill, cEntityData creatureIn)
	{
		float exp = (float)creatureIn.mLevel * (1f - creatureIn.mCreature_CaptureDefence) * (float)playerSkill.mLevel;
		exp += finalBaitPotentcyAmountIn * ((float)playerSkill.mLevel + 10f);
		return 5f + exp * 0.97f;
	}

	public static float creature_CalcCanBeCaught(float originalSuccessRateIn, cSkill playerSkill, cEntityData creatureIn, cStatus charmedStatusIn, float multIn)
	{
		// Scales the charm status value by skill, creature level and capture defence, then clamps
		// the result to a 0–1 probability.
		return Mathf.Clamp((charmedStatusIn.mExtraValue_ForMiscPurposes / 20f * (0.1f + (float)(playerSkill.mLevel / 100)) * (1f - ((float)creatureIn.mLevel / 250f + 0.01f)) + creatureIn.mCreature_CaptureDefence * 0.4f) * 0.4f * originalSuccessRateIn * multIn, 0f, 1f);
	}

	public static float creature_CalcSkillEXP_FromCaught(cEntityData creatureIn)
	{
		// Level 10 gives 10 × 10 × 0.4 = 40.
		return (float)creatureIn.mLevel * (float)creatureIn.mLevel * 0.4f;
	}

	public static bool entity_LevelTest_SourceVsTarget(cEntity sourceEntity, cEntity targetEntity)
	{
		if (sourceEntity.mEntityData == null || targetEntity.mEntityData == null)
		{
			return false;
		}
		int sourceLevel = entity_LevelTest_SourceVsTarget_CalcLevel(sourceEntity);
		int targetLevel = entity_LevelTest_SourceVsTarget_CalcLevel(targetEntity);
		// A source at 90% or more of the target's level always passes. Otherwise it passes by
		// chance. Source 8 against target 10 fails the 9 threshold and rolls at 8 × 0.8 / 10 =
		// 0.64.
		if ((float)sourceLevel >= (float)targetLevel * 0.9f)
		{
			return true;
		}
		return cUtil.checkChance((float)sourceLevel * 0.8f / (float)targetLevel);
	}

	private static int entity_LevelTest_SourceVsTarget_CalcLevel(cEntity e)
	{
		if (e.mPlayerData != null)
		{
			return e.mPlayerData.mLevel;
		}
		if (e.mCreaturePartyData != null)
		{
			return e.mCreaturePartyData.mLevel;
		}
		// Non-player, non-party entities count at 60% of their data level, truncated: level 25
		// becomes 15.
		return (int)((float)e.mEntityData.mLevel * 0.6f);
	}

	public static float entity_Stealth_GetBackstabMult_DoTest(cEntity enemyEntity, cEntity playerEntity, cProjectile sourceProjectile)
	{
		if (playerEntity == null || playerEntity.mPlayerData == null)
		{
			return 1f;
		}
		// Returns 1 without touching stealth when the attacker is not stealthed.
		if (playerEntity.mPlayerData.mBuff_StealthValue <= 0f)
		{
			return 1f;
		}
		bool isRangedAttack = sourceProjectile.mProjectileData.mBase_IsRangedAttack;
		if (entity_StealthTest_SourceVsTarget(enemyEntity, playerEntity, isForBackstab: true))
		{
			// Stealth level 50 gives 4, which ranged attacks cut to 2.28. With DEX 100 and no
			// heavy armour, a melee backstab gives 3 + 4 + 0.5 = 7.5 before the ±10% roll.
			float backstabMult = (float)playerEntity.mPlayerData.mSkill[DBSkillTQ.rStealth.mIndexInDatabase].mLevel / 100f * 8f;
			float attributeBonus = (float)playerEntity.mPlayerData.mAttribute_Total[cGameSettings.ATTRIBUTE_DEX] / 200f;
			float heavyArmour = playerEntity.mPlayerData.mEquipment_PercentageOfArmour_Heavy;
			if (isRangedAttack)
			{
				backstabMult *= 0.57f;
			}
			backstabMult = 3f + backstabMult + attributeBonus;
			// Heavy armour is subtracted directly, but the multiplier never drops below 1.05
			// before the random roll.
			backstabMult = Mathf.Max(backstabMult - heavyArmour, 1.05f);
			backstabMult *= cUtil.randomFloat(0.9f, 1.1f);
			if (playerEntity.mControlledByPlayer != null)
			{
				cVisualLogManager.addGeneric(cLanguage.ABILITY_STEALTH_BACKSTAB_SUCCESS(isRangedAttack, backstabMult));
			}
			cGameChanger.ability_RemoveStealthIfHaveIt(playerEntity);
			return backstabMult;
		}
		if (playerEntity.mControlledByPlayer != null)
		{
			cVisualLogManager.addGeneric(cLanguage.ABILITY_STEALTH_BACKSTAB_FAILED(isRangedAttack));
		}
		// Stealth is removed whether the backstab succeeds or fails.
		cGameChanger.ability_RemoveStealthIfHaveIt(playerEntity);
		return 1f;
	}

	public static bool entity_StealthTest_SourceVsTarget(cEntity enemyEntity, cEntity playerEntity, bool isForBackstab)
	{
		if (playerEntity.mPlayerData == null)
		{
			return false;
		}
		// An enemy already targeting the player always sees through stealth.
		if (enemyEntity.mAI_CombatTarget == playerEntity)
		{
			return false;
		}
		int enemyLevel = entity_LevelTest_SourceVsTarget_CalcLevel(enemyEntity);
		int playerLevel = entity_LevelTest_SourceVsTarget_CalcLevel(playerEntity);
		float stealthSkill = (float)playerEntity.mPlayerData.mSkill[DBSkillTQ.rStealth.mIndexInDatabase].mLevel / 100f;
		float attributeBonus = (float)playerEntity.mPlayerData.mAttribute_Total[cGameSettings.ATTRIBUTE_DEX] / 200f;
		float expMult = ((!isForBackstab) ? 1f : 12f);
		float proximityMult = 1f;
		float heavyArmour = playerEntity.mPlayerData.mEquipment_PercentageOfArmour_Heavy;
		// Being within 2 units on both axes makes the enemy count as 1.7 times its level.
		if (enemyEntity.mMapPosition.isInRange(playerEntity.mMapPosition, 2f, 2f))
		{
			proximityMult = 1.7f;
		}
		// The effective stealth level is 70% of the player's level plus half the stealth skill
		// plus 1. Level 10 with stealth 20 gives 7 + 10 + 1 = 18.
		playerLevel = (int)((float)playerLevel * 0.7f) + (int)((float)playerEntity.mPlayerData.mSkill[DBSkillTQ.rStealth.mIndexInDatabase].mLevel * 0.5f) + 1;
		// A guaranteed pass when the armour-reduced effective level reaches 90% of the enemy's
		// adjusted level. Against a level 20 enemy in close range the threshold is 20 × 1.7 × 0.9
		// = 30.6, so 18 fails.
		if ((float)playerLevel * (1f - heavyArmour) >= (float)enemyLevel * proximityMult * 0.9f)
		{
			if (isForBackstab)
			{
				float levelGapExp = ((float)enemyLevel + 10f - (float)playerLevel) * 5f;
				if (levelGapExp > 0f)
				{
					// Backstab tests use expMult 12. An enemy 10 levels above the effective level
					// gives (20) × 5 = 100 base before the multipliers.
					cGameChanger.skill_GiveExp(playerEntity, DBSkillTQ.rStealth, levelGapExp * expMult * cUtil.randomFloat(0.9f, 1.1f) * (stealthSkill + 1f));
				}
				else
				{
					cGameChanger.skill_GiveExp(playerEntity, DBSkillTQ.rStealth, cUtil.randomFloat(100f, 500f) * (stealthSkill + 1.3f));
				}
			}
			return true;
		}
		// Fallback roll. Continuing the example, 18 × 0.8 / 34 ≈ 0.42, plus stealth 0.2 × 0.11 =
		// 0.022, plus the DEX term, minus 60% of the heavy armour fraction.
		float chance = (float)playerLevel * 0.8f / ((float)enemyLevel * proximityMult) + stealthSkill * 0.11f + attributeBonus * 0.11f - heavyArmour * 0.6f;
		if (chance > 0f && cUtil.checkChance(chance))
		{
			if (isForBackstab || proximityMult > 1f)
			{
				// Experience shrinks as the chance nears 1, so easy passes teach little. Plain
				// detection tests earn it only at close range.
				cGameChanger.skill_GiveExp(playerEntity, DBSkillTQ.rStealth, (1f - Mathf.Min(chance, 1f)) * (stealthSkill + 1.3f) * 190f * expMult * cUtil.randomFloat(0.9f, 1.1f));
			}
			return true;
		}
		return false;
	}

	public static void calcTHP_Player(cEntity e, cMoreIndepthData modIn)
	{
		// Reads the level from modIn, not from e. Level 2 gives 35 + 10² × 3.1 = 345.
		e.mStatTHP = 35f;
		float levelTerm = (float)modIn.mLevel + 8f;
		e.mStatTHP += levelTerm * levelTerm * 3.1f;
		// Lowers current HP when the new maximum drops below it. Each stat setter here does the
		// same for its own stat.
		if (e.mStatHP_ > e.mStatTHP)
		{
			e.mStatHP_ = e.mStatTHP;
		}
	}

	public static void calcTMP_Player(cMoreIndepthData p)
	{
		p.mStatTMP = 70f + (float)p.mLevel * 7f;
		if (p.mStatMP > p.mStatTMP)
		{
			p.mStatMP = p.mStatTMP;
		}
	}

	public static void calcTSP_Player(cMoreIndepthData p)
	{
		p.mStatTSP = 100f + (float)p.mLevel * (float)p.mLevel * 0.5f + p.mAttribute_Total[cGameSettings.ATTRIBUTE_END] * 6f;
		if (p.mStatSP > p.mStatTSP)
		{
			p.mStatSP = p.mStatTSP;
		}
	}

	public override float calcEXPTNL(cMoreIndepthData pIn)
	{
		if (pIn.mLevel == 0)
		{
			return 5f;
		}
		// Level 0 needs a fixed 5. Level 2 needs 40 + 4 × 125 = 540.
		return 40f + (float)(pIn.mLevel * pIn.mLevel) * 50f * 2.5f;
	}

	public override float calcSkillEXPTNL(cPlayerData pIn, cSkill skillIn)
	{
		// Skill level 3 needs 0.4 + 9 × 20 = 180.4.
		return 0.4f + (float)(skillIn.mLevel * skillIn.mLevel) * 50f * 0.4f;
	}

	public static void calc_SpellMults(cPlayerData p)
	{
		// Adds onto the field's existing value, and the × 4.2 scales everything it held. Calling
		// this again without resetting the field compounds the result.
		p.mBuff_Spell_AttackMult_FromBuild += 1f + p.mAttribute_Total[cGameSettings.ATTRIBUTE_ITL] * 0.045f + p.mSkill[DBSkillTQ.rMagicDestruction.mIndexInDatabase].mLevel * 0.01f;
		p.mBuff_Spell_AttackMult_FromBuild *= 4.2f;
		p.mBuff_Spell_RestorativeMult_FromBuild += 1f + p.mAttribute_Total[cGameSettings.ATTRIBUTE_ITL] * 0.035f + p.mSkill[DBSkillTQ.rMagicRestoration.mIndexInDatabase].mLevel * 0.01f;
	}

	public static int calcTHP_Enemy_InitialStoredIntoEntityData(cEntityData entityData)
	{
		return (int)(50f + (float)(entityData.mLevel * entityData.mLevel) * 1.7f);
	}

	public static int calcTHP_Enemy_InitialStoredIntoEntityData_Boss(cEntityData entityData)
	{
		// The normal enemy formula times 13.5. Level 10 gives 220 normally and 2970 as a boss.
		return (int)((50f + (float)(entityData.mLevel * entityData.mLevel) * 1.7f) * 13.5f);
	}

	public static int calcTHP_Enemy_Current(cEntityData entityData)
	{
		if (entityData == null)
		{
			return 100;
		}
		// Falls back to 100 without data. Otherwise the stored THP is scaled by the current
		// difficulty's enemy HP multiplier.
		return (int)((float)entityData.mStatTHP * cDifficultySettings.mCurrent.mEnemyHPMult);
	}

	public static float calcTHP_Enemy_RandomMiniBoss(cEntityPlaceholder p)
	{
		return p.mEntityData.mStatTHP * 4.5f;
	}

	public override float calcEntityDataAttack_Enemy_Projectile_InitialStoredIntoEntityData(cEntityData entityDataIn)
	{
		return 15f + (float)(entityDataIn.mLevel * entityDataIn.mLevel) * 0.055f;
	}

	public override float calcEntityDataAttack_Enemy_Melee_InitialStoredIntoEntityData_ENSURECALCPROJECTILEFIRST(cEntityData entityDataIn)
	{
		// Reads mAttackProjectile, so the projectile attack must already be stored or this returns
		// 60% of a stale value.
		return entityDataIn.mAttackProjectile * 0.6f;
	}

	public static float calcSkillMult_Generic(cSkill skillIn, float minValue = 0.05f)
	{
		// Skill level as a fraction of 100, floored at minValue: level 3 gives 0.05 with the
		// default.
		return Mathf.Max(minValue, (float)skillIn.mLevel / 100f);
	}

	public static float towardsAttack_Attributes_MeleeAndRanged_ItemBasedAttack_CalcAttributesContribution(cPlayerData p, cItemData itemDataIn, cElementData e)
	{
		float total = 0f;
		// Only the first five attributes count, each divided by 19 and weighted by both the
		// element's and the weapon's multiplier.
		for (int i = 0; i < 5; i++)
		{
			total += (float)p.mAttribute_Total[i] / 19f * e.mAttributeBonusMults[i] * itemDataIn.mWeaponAttributeMult[i];
		}
		return total;
	}

	public static float towardsAttack_Attributes_MeleeAndRanged_ItemBasedAttack_CalcSkillContribution(cPlayerData p, cItemData itemDataIn)
	{
		float total = 0f;
		if (itemDataIn.mSkillData != null)
		{
			// The weapon's own skill counts in full, and the collective combat skill at 40%.
			total += 1f * ((float)p.mSkill[itemDataIn.mSkillData.mIndexInDatabase].mLevel / 100f);
		}
		if (itemDataIn.mSkillData_CombatCollective != null)
		{
			total += 0.4f * ((float)p.mSkill[itemDataIn.mSkillData_CombatCollective.mIndexInDatabase].mLevel / 100f);
		}
		return total;
	}

	public static void towardsAttack_Ability(ref float strengthMultIn, cAbilityData ab, cPlayerData p)
	{
		if (p == null)
		{
			return;
		}
		// Destruction is checked first, so an ability tagged with both destruction and restoration
		// gets only the attack bonus.
		if (ab.mSkillData == DBSkillTQ.rMagicDestruction || ab.mSkillData_Extra == DBSkillTQ.rMagicDestruction)
		{
			strengthMultIn += p.mBuff_Spell_AttackMult_FromBuild * p.mBuff_Spell_AttackMult_FromStatusOrEquip;
		}
		else if (ab.mSkillData == DBSkillTQ.rMagicRestoration || ab.mSkillData_Extra == DBSkillTQ.rMagicRestoration)
		{
			strengthMultIn += p.mBuff_Spell_RestorativeMult_FromBuild;
		}
		if (ab.mSkillData == DBSkillTQ.rMagicElement_Fire || ab.mSkillData == DBSkillTQ.rMagicElement_Ice || ab.mSkillData == DBSkillTQ.rMagicElement_Earth || ab.mSkillData == DBSkillTQ.rMagicElement_Dark || ab.mSkillData == DBSkillTQ.rMagicElement_Light)
		{
			// The five elemental skills add a further 0.1 per skill level.
			strengthMultIn += (float)p.mSkill[ab.mSkillData.mIndexInDatabase].mLevel * 0.1f;
		}
	}

	public static float journal_EntityHunting_CalcCompletion(cEntityData e)
	{
		// Kill progress is capped at 1 once the required kill count is reached.
		float completion = ((e.mHuntingJournal_NumberKilled < cGameSettings.JOURNAL_ENTITY_HUNTING_KILLSNEEDEDFORJOURNAL) ? ((float)e.mHuntingJournal_NumberKilled / cGameSettings.JOURNAL_ENTITY_HUNTING_KILLSNEEDEDFORJOURNAL) : 1f);
		if (e.mDropData != null)
		{
			int dropsFound = 0;
			for (int i = 0; i < e.mDropData.Length; i++)
			{
				if (e.mDropData[i].mHuntingJournal_HasBeenFound)
				{
					dropsFound++;
				}
			}
			// Each optional part reserves 10%. With 5 of 10 kills, 1 of 2 drops found and a
			// capturable creature not yet caught: 0.5 → 0.45 + 0.05 = 0.5 → 0.45.
			completion *= 0.9f;
			completion += (float)dropsFound / (float)e.mDropData.Length * 0.1f;
		}
		if (e.captureDefence_CanBeCaptured())
		{
			completion *= 0.9f;
			completion += (e.mHuntingJournal_HasBeenCaptured ? 0.1f : 0f);
		}
		return completion;
	}

	public static float journal_Crafting_CalcCompletion(cRecipeData r)
	{
		if (r.mNumberSuccessfullyCreated < r.mTotalNeededForMastery)
		{
			return (float)r.mNumberSuccessfullyCreated / (float)r.mTotalNeededForMastery;
		}
		return 1f;
	}

	public static float journal_Fishing_CalcCompletion(cItemData_FishingData f)
	{
		if (f.mHasCaughtHugeOne && f.mNumberCaught >= f.mTotalNeededForJournalCompletion)
		{
			return 1f;
		}
		// A huge catch gives 0.1 and the catch count up to 0.9.
		return (f.mHasCaughtHugeOne ? 0.1f : 0f) + (float)f.mNumberCaught / (float)f.mTotalNeededForJournalCompletion * 0.9f;
	}

	public static int calcEXPFromDeadEntity(cEntity deadEntityIn)
	{
		return (int)cBalance.ConvertEnemyTHPToEXP(deadEntityIn);
	}

	public static float skillExp_CalcFromSuccessfulAbility(cAbilityData a, float affectedTargetsCount, bool isMainSkill)
	{
		// The cooldown term is capped at 100. A cooldown of 5 gives 60 × 2 = 120, and 2 targets
		// raise that to 120 × 1.6 = 192 for a tier 0 main skill before the random roll.
		return Mathf.Min(a.mCooldown_DelayMS * 10f + 10f, 100f) * 2f * (affectedTargetsCount * 0.3f + 1f) * ((!isMainSkill) ? 0.5f : 1f) * (float)(a.mTier + 1) * a.mSkillExpEarn_PerCast_Mult * cUtil.randomFloat(0.9f, 1.1f);
	}

	public static float soulBind_CalcIntBonus(cPlayerData p)
	{
		// INT 200 gives 3, clamped to 1–5, and multiplied by 50 when CHEAT_IMMORTAL is set.
		return Mathf.Clamp(1f + p.mAttribute_Total[cGameSettings.ATTRIBUTE_ITL] / 100f, 1f, 5f) * ((!cGameSettings.CHEAT_IMMORTAL) ? 1 : 50);
	}

	public override int calcItemPrice_Weapon(int attackIn_BeforeSpeedModCalc, int rankIn)
	{
		// Attack 10 at rank 5 gives (5 + 82.3) × 2.2 ≈ 192.
		return (int)((5f + (float)attackIn_BeforeSpeedModCalc * 8.23f) * (1f + 1.2f * ((float)rankIn / 5f)));
	}

	public override int calcItemPrice_EquipNonWeapon(int levelIn, int rankIn, int totalBuffsIn)
	{
		float price = 10f + (float)levelIn * 1.1f;
		if (totalBuffsIn >= 2)
		{
			price *= 1.25f;
		}
		// Rank adds 24% per step. Level 20, rank 0 with 2 buffs gives (10 + 22) × 1.25 = 40.
		price *= 1f + 1.2f * ((float)rankIn / 5f);
		return (int)price;
	}
}
