/*
 * Builds the game's ability table by filling the static cAbilityData slots declared below through
 * a family of creator methods. Each creator resolves its description, where null means reuse the
 * previous one. It then builds a lock from the ability coin cost plus an optional extra lock, adds
 * that cost to a running static total, and forwards everything to the inherited cr. The current
 * category and skill data held in instance fields are passed along too. Those fields are shared
 * state, so they must hold the intended values before a creator runs, and creators given a null
 * description depend on call order.
 */
using System;
using UnityEngine;

/// <summary>
/// The constructor registers the instance as DBAbility.mInstance, while the category and ability
/// slots below are static and so shared by every instance.
/// </summary>
public class DBAbilityTQ : DBAbility
{
	/// <summary>
	/// Static category slots; they start null until assigned, and creators pass mCurrentCategory to
	/// cr rather than reading these directly.
	/// </summary>
	public static cAbilityCategory mCategory_Physical;
	public static cAbilityCategory mCategory_Rogue;
	public static cAbilityCategory mCategory_Passive;
	public static cAbilityCategory mCategory_Spells_Generic;
	public static cAbilityCategory mCategory_Spells_Restorative;
	public static cAbilityCategory mCategory_Spells_Destructive;
	public static cAbilityCategory mCategory_Spells_Creature;

	/// <summary>
	/// Primary and extra skill handed by every creator to cr; isAbilityRestorativeSpell later tests
	/// either of the two against the restoration skill.
	/// </summary>
	private cSkillData mCurrentSkillData;
	private cSkillData mCurrentSkillData_Extra;
	/// <summary>
	/// Category handed by every creator to cr; whatever it holds when a creator runs is what that
	/// ability receives, so set it before a run of calls for one category.
	/// </summary>
	private cAbilityCategory mCurrentCategory;
	private cAbilityData mCurr;

	/// <summary>
	/// Sentinel for descIn: string == against null is true only for a null argument, so only a null
	/// descIn triggers reuse of the previous description.
	/// </summary>
	private const string PREVIOUS_DESCRIPTION = null;
	/// <summary>
	/// Last non-null description passed to any creator; it starts empty, so a null description on
	/// the very first creator call yields an empty string.
	/// </summary>
	private string mPreviousDescription = "";

	public DBAbilityTQ()
	{
		// Assigning the base class's static mInstance means the most recently constructed instance
		// replaces any earlier one.
		DBAbility.mInstance = this;
	}

	public override void loadDatabase()
	{
		// Only sizes the arrays via setArraySize(1, 1); the ability slots are filled by the
		// creator methods, not by this override.
		setArraySize(1, 1);
	}

	/// <summary>
	/// True when either skill reference on ab equals DBSkillTQ.rMagicRestoration, so an ability
	/// whose restoration skill is only the extra skill still counts. A null ab throws
	/// NullReferenceException on the field access.
	/// </summary>
	public static bool isAbilityRestorativeSpell(cAbilityData ab)
	{
		return ab.mSkillData == DBSkillTQ.rMagicRestoration || ab.mSkillData_Extra == DBSkillTQ.rMagicRestoration;
	}

	/// <summary>
	/// Creates a mana-cost status ability by passing kind 1, the mana cost with stamina 0, statusIn
	/// and no projectile or action to cr, then sets the on-use sound. It returns whatever refIn
	/// holds after cr, so the caller's slot and the return value agree.
	/// </summary>
	public cAbilityData crSpellStatus(int tierIn, cAudioClipGroup audioOnUseIn, ref cAbilityData refIn, int abilityCoinCostIn, cLock extraLockIn, cAbilityTargetingData targetDataIn, cStatusData statusIn, float potencyIn, String nameIn, String spriteNameIn, String descIn, float baseCooldownIn, float baseManaCostIn, int scriptedAttackIn = 0, bool onUse_RemoveStealth = true, bool mount_CanBeUsedOnMount = true)
	{
		// A null description reuses the last one, so for example tiers 2 and 3 of a group can pass
		// null to share tier 1's text; any other value becomes the new remembered description.
		if (descIn == PREVIOUS_DESCRIPTION)
		{
			descIn = mPreviousDescription;
		}
		else
		{
			mPreviousDescription = descIn;
		}

		// The lock combines the coin cost with the optional extra lock, which may be null when no
		// extra requirement applies.
		cLock rLock = cLock.cr_AbilityCoinCost(abilityCoinCostIn, extraLockIn);
		// Static running total of coin costs over every creator call; for example, three tiers
		// costing 1, 2 and 3 add 6.
		mAbilityCointsCounter += abilityCoinCostIn;
		// The description is resolved before this call, so the localized text built from name,
		// description and the gold-coloured name uses the reused text when descIn was null.
		cr(ref refIn, 1, 0, targetDataIn, scriptedAttackIn, tierIn, mCurrentCategory, mCurrentSkillData, mCurrentSkillData_Extra, cLanguage.lang(nameIn, descIn, cTextCol.gold(nameIn)), rLock, potencyIn, baseCooldownIn, baseManaCostIn, 0, statusIn, null, spriteNameIn, onUse_RemoveStealth, mount_CanBeUsedOnMount, null);
		// Assigned after cr returns, so it lands on the object refIn refers to at that point; the
		// attack, action and passive creators never set this sound.
		refIn.mAudioSFX_OnUse = audioOnUseIn;
		return refIn;
	}

	/// <summary>
	/// Same flow as crSpellStatus, but it passes kind 2 and puts the cost in the stamina slot with
	/// mana 0.
	/// </summary>
	public cAbilityData crNonSpellStatus(int tierIn, cAudioClipGroup audioOnUseIn, ref cAbilityData refIn, int abilityCoinCostIn, cLock extraLockIn, cAbilityTargetingData targetDataIn, cStatusData statusIn, float potencyIn, String nameIn, String spriteNameIn, String descIn, float baseCooldownIn, float baseStaminaCostIn, int scriptedAttackIn = 0, bool onUse_RemoveStealth = true, bool mount_CanBeUsedOnMount = true)
	{
		if (descIn == PREVIOUS_DESCRIPTION)
		{
			descIn = mPreviousDescription;
		}
		else
		{
			mPreviousDescription = descIn;
		}

		cLock rLock = cLock.cr_AbilityCoinCost(abilityCoinCostIn, extraLockIn);
		mAbilityCointsCounter += abilityCoinCostIn;
		// Mana slot 0 and stamina slot baseStaminaCostIn, the reverse of the spell creators.
		cr(ref refIn, 2, 0, targetDataIn, scriptedAttackIn, tierIn, mCurrentCategory, mCurrentSkillData, mCurrentSkillData_Extra, cLanguage.lang(nameIn, descIn, cTextCol.gold(nameIn)), rLock, potencyIn, baseCooldownIn, 0, baseStaminaCostIn, statusIn, null, spriteNameIn, onUse_RemoveStealth, mount_CanBeUsedOnMount, null);
		refIn.mAudioSFX_OnUse = audioOnUseIn;
		return refIn;
	}

	/// <summary>
	/// Mana-cost attack: kind 1, no status, projectile p; unlike the status creators it leaves the
	/// on-use sound untouched.
	/// </summary>
	public cAbilityData crSpellAttack(int tierIn, ref cAbilityData refIn, int abilityCoinCostIn, cLock extraLockIn, cAbilityTargetingData targetDataIn, cProjectileData p, float potencyIn, String nameIn, String spriteNameIn, String descIn, float baseCooldownIn, float baseManaCostIn, int scriptedAttackIn = 0, bool onUse_RemoveStealth = true, bool mount_CanBeUsedOnMount = true)
	{
		if (descIn == PREVIOUS_DESCRIPTION)
		{
			descIn = mPreviousDescription;
		}
		else
		{
			mPreviousDescription = descIn;
		}

		cLock rLock = cLock.cr_AbilityCoinCost(abilityCoinCostIn, extraLockIn);
		mAbilityCointsCounter += abilityCoinCostIn;
		// Status is null and projectile p is set, the mirror of the status creators' payload.
		cr(ref refIn, 1, 0, targetDataIn, scriptedAttackIn, tierIn, mCurrentCategory, mCurrentSkillData, mCurrentSkillData_Extra, cLanguage.lang(nameIn, descIn, cTextCol.gold(nameIn)), rLock, potencyIn, baseCooldownIn, baseManaCostIn, 0, null, p, spriteNameIn, onUse_RemoveStealth, mount_CanBeUsedOnMount, null);
		return refIn;
	}

	/// <summary>
	/// Stamina-cost attack: kind 2, mana 0, projectile p and no status.
	/// </summary>
	public cAbilityData crNonSpellAttack(int tierIn, ref cAbilityData refIn, int abilityCoinCostIn, cLock extraLockIn, cAbilityTargetingData targetDataIn, cProjectileData p, float potencyIn, String nameIn, String spriteNameIn, String descIn, float baseCooldownIn, float baseStaminaCostIn, int scriptedAttackIn = 0, bool onUse_RemoveStealth = true, bool mount_CanBeUsedOnMount = true)
	{
		if (descIn == PREVIOUS_DESCRIPTION)
		{
			descIn = mPreviousDescription;
		}
		else
		{
			mPreviousDescription = descIn;
		}

		cLock rLock = cLock.cr_AbilityCoinCost(abilityCoinCostIn, extraLockIn);
		mAbilityCointsCounter += abilityCoinCostIn;
		cr(ref refIn, 2, 0, targetDataIn, scriptedAttackIn, tierIn, mCurrentCategory, mCurrentSkillData, mCurrentSkillData_Extra, cLanguage.lang(nameIn, descIn, cTextCol.gold(nameIn)), rLock, potencyIn, baseCooldownIn, 0, baseStaminaCostIn, null, p, spriteNameIn, onUse_RemoveStealth, mount_CanBeUsedOnMount, null);
		return refIn;
	}

	/// <summary>
	/// Creates an action ability with kind 1, a fixed potency of 1, no status or projectile, and
	/// action a passed as the last argument. Mana and stamina both default to 0, so a caller may
	/// give either cost, both, or neither.
	/// </summary>
	public cAbilityData crAction(int tierIn, ref cAbilityData refIn, int abilityCoinCostIn, cLock extraLockIn, cAbilityTargetingData targetDataIn, cAction a, String nameIn, String spriteNameIn, String descIn, float baseCooldownIn, float baseManaCostIn = 0, float baseStaminaCostIn = 0, int scriptedAttackIn = 0, bool onUse_RemoveStealth = true, bool mount_CanBeUsedOnMount = true)
	{
		if (descIn == PREVIOUS_DESCRIPTION)
		{
			descIn = mPreviousDescription;
		}
		else
		{
			mPreviousDescription = descIn;
		}

		cLock rLock = cLock.cr_AbilityCoinCost(abilityCoinCostIn, extraLockIn);
		mAbilityCointsCounter += abilityCoinCostIn;
		// Potency is hard-wired to 1 here since the signature takes no potency parameter.
		cr(ref refIn, 1, 0, targetDataIn, scriptedAttackIn, tierIn, mCurrentCategory, mCurrentSkillData, mCurrentSkillData_Extra, cLanguage.lang(nameIn, descIn, cTextCol.gold(nameIn)), rLock, 1, baseCooldownIn, baseManaCostIn, baseStaminaCostIn, null, null, spriteNameIn, onUse_RemoveStealth, mount_CanBeUsedOnMount, a);
		return refIn;
	}

	/// <summary>
	/// Creates a passive ability with kind 0, passiveTpyeIn as the passive type, no targeting data,
	/// cooldown 1 and zero mana and stamina. On use it never removes stealth, and it is always
	/// allowed on a mount.
	/// </summary>
	public cAbilityData crPassiveStat(int tierIn, ref cAbilityData refIn, int passiveTpyeIn, int abilityCoinCostIn, cLock extraLockIn, float potencyIn, String nameIn, String spriteNameIn, String descIn, int scriptedAttackIn = 0)
	{
		if (descIn == PREVIOUS_DESCRIPTION)
		{
			descIn = mPreviousDescription;
		}
		else
		{
			mPreviousDescription = descIn;
		}

		cLock rLock = cLock.cr_AbilityCoinCost(abilityCoinCostIn, extraLockIn);
		mAbilityCointsCounter += abilityCoinCostIn;
		// The trailing false and true are fixed, so a passive cannot change its stealth or mount
		// behaviour the way the other creators can.
		cr(ref refIn, 0, passiveTpyeIn, null, scriptedAttackIn, tierIn, mCurrentCategory, mCurrentSkillData, mCurrentSkillData_Extra, cLanguage.lang(nameIn, descIn, cTextCol.gold(nameIn)), rLock, potencyIn, 1, 0, 0, null, null, spriteNameIn, false, true, null);
		return refIn;
	}

	//Physical
	public static cAbilityData mMightyStrength1 = new cAbilityData();
	/// <summary>
	/// Each slot is preallocated, so it is non-null before a creator receives it by ref; the group
	/// name plus a trailing number marks the tier.
	/// </summary>
	public static cAbilityData mMightyStrength2 = new cAbilityData();
	public static cAbilityData mMightyStrength3 = new cAbilityData();

	/// <summary>
	/// Three tiers per group under this heading, like the rogue group below.
	/// </summary>
	public static cAbilityData mDesperateDefence1 = new cAbilityData();
	public static cAbilityData mDesperateDefence2 = new cAbilityData();
	public static cAbilityData mDesperateDefence3 = new cAbilityData();

	public static cAbilityData mPowerThrow1 = new cAbilityData();
	public static cAbilityData mPowerThrow2 = new cAbilityData();
	public static cAbilityData mPowerThrow3 = new cAbilityData();

	public static cAbilityData mAOEStun1 = new cAbilityData();
	public static cAbilityData mAOEStun2 = new cAbilityData();
	public static cAbilityData mAOEStun3 = new cAbilityData();

	//Rogue
	public static cAbilityData mStealth1 = new cAbilityData();
	public static cAbilityData mStealth2 = new cAbilityData();
	public static cAbilityData mStealth3 = new cAbilityData();

	//Status Buffs
	public static cAbilityData mFortifyHealth1 = new cAbilityData();
	/// <summary>
	/// Some groups under this heading have four tiers and others three, so code that walks tiers
	/// must not assume a fixed count.
	/// </summary>
	public static cAbilityData mFortifyHealth2 = new cAbilityData();
	public static cAbilityData mFortifyHealth3 = new cAbilityData();
	public static cAbilityData mFortifyHealth4 = new cAbilityData();

	public static cAbilityData mFortifyStrength1 = new cAbilityData();
	public static cAbilityData mFortifyStrength2 = new cAbilityData();
	public static cAbilityData mFortifyStrength3 = new cAbilityData();
	public static cAbilityData mFortifyStrength4 = new cAbilityData();

	public static cAbilityData mFortifyDefence1 = new cAbilityData();
	public static cAbilityData mFortifyDefence2 = new cAbilityData();
	public static cAbilityData mFortifyDefence3 = new cAbilityData();
	public static cAbilityData mFortifyDefence4 = new cAbilityData();

	public static cAbilityData mMovementSpeed1 = new cAbilityData();
	public static cAbilityData mMovementSpeed2 = new cAbilityData();
	public static cAbilityData mMovementSpeed3 = new cAbilityData();
	public static cAbilityData mMovementSpeed4 = new cAbilityData();

	public static cAbilityData mCreatureSpeak1 = new cAbilityData();
	public static cAbilityData mCreatureSpeak2 = new cAbilityData();
	public static cAbilityData mCreatureSpeak3 = new cAbilityData();

	public static cAbilityData mCreatureRaising1 = new cAbilityData();
	public static cAbilityData mCreatureRaising2 = new cAbilityData();
	public static cAbilityData mCreatureRaising3 = new cAbilityData();

	public static cAbilityData mCraftmanship1 = new cAbilityData();
	public static cAbilityData mCraftmanship2 = new cAbilityData();
	public static cAbilityData mCraftmanship3 = new cAbilityData();
	public static cAbilityData mCraftmanship4 = new cAbilityData();

	/// <summary>
	/// A single slot with no tier suffix.
	/// </summary>
	public static cAbilityData mAutoIdentifyItem = new cAbilityData();

	//Passive
	public static cAbilityData mMagicAttackBuff1 = new cAbilityData();
	/// <summary>
	/// Passive groups with three tiers each.
	/// </summary>
	public static cAbilityData mMagicAttackBuff2 = new cAbilityData();
	public static cAbilityData mMagicAttackBuff3 = new cAbilityData();

	public static cAbilityData mMagicDefenceBuff1 = new cAbilityData();
	public static cAbilityData mMagicDefenceBuff2 = new cAbilityData();
	public static cAbilityData mMagicDefenceBuff3 = new cAbilityData();

	public static cAbilityData mHealthBoost1 = new cAbilityData();
	public static cAbilityData mHealthBoost2 = new cAbilityData();
	public static cAbilityData mHealthBoost3 = new cAbilityData();

	public static cAbilityData mHealthRegen1 = new cAbilityData();
	public static cAbilityData mHealthRegen2 = new cAbilityData();
	public static cAbilityData mHealthRegen3 = new cAbilityData();

	public static cAbilityData mManaRegen1 = new cAbilityData();
	public static cAbilityData mManaRegen2 = new cAbilityData();
	public static cAbilityData mManaRegen3 = new cAbilityData();

	public static cAbilityData mTimeSlow1 = new cAbilityData();
	public static cAbilityData mTimeSlow2 = new cAbilityData();
	public static cAbilityData mTimeSlow3 = new cAbilityData();

	/// <summary>
	/// A single slot with no tier suffix, like mAutoIdentifyItem.
	/// </summary>
	public static cAbilityData mCallMount = new cAbilityData();

	//Magic
	public static cAbilityData mProjectile_Fire1 = new cAbilityData();
	/// <summary>
	/// Each element has a projectile group and an area group of three tiers each; the poison and
	/// disease groups use an underscore before the tier number.
	/// </summary>
	public static cAbilityData mProjectile_Fire2 = new cAbilityData();
	public static cAbilityData mProjectile_Fire3 = new cAbilityData();

	public static cAbilityData mAOE_Fire1 = new cAbilityData();
	public static cAbilityData mAOE_Fire2 = new cAbilityData();
	public static cAbilityData mAOE_Fire3 = new cAbilityData();

	public static cAbilityData mProjectile_Ice1 = new cAbilityData();
	public static cAbilityData mProjectile_Ice2 = new cAbilityData();
	public static cAbilityData mProjectile_Ice3 = new cAbilityData();

	public static cAbilityData mAOE_Ice1 = new cAbilityData();
	public static cAbilityData mAOE_Ice2 = new cAbilityData();
	public static cAbilityData mAOE_Ice3 = new cAbilityData();

	public static cAbilityData mProjectile_Earth1 = new cAbilityData();
	public static cAbilityData mProjectile_Earth2 = new cAbilityData();
	public static cAbilityData mProjectile_Earth3 = new cAbilityData();

	public static cAbilityData mAOE_Earth1 = new cAbilityData();
	public static cAbilityData mAOE_Earth2 = new cAbilityData();
	public static cAbilityData mAOE_Earth3 = new cAbilityData();

	public static cAbilityData mProjectile_Dark1 = new cAbilityData();
	public static cAbilityData mProjectile_Dark2 = new cAbilityData();
	public static cAbilityData mProjectile_Dark3 = new cAbilityData();

	public static cAbilityData mAOE_Dark1 = new cAbilityData();
	public static cAbilityData mAOE_Dark2 = new cAbilityData();
	public static cAbilityData mAOE_Dark3 = new cAbilityData();

	public static cAbilityData mProjectile_Light1 = new cAbilityData();
	public static cAbilityData mProjectile_Light2 = new cAbilityData();
	public static cAbilityData mProjectile_Light3 = new cAbilityData();

	public static cAbilityData mAOE_Light1 = new cAbilityData();
	public static cAbilityData mAOE_Light2 = new cAbilityData();
	public static cAbilityData mAOE_Light3 = new cAbilityData();

	public static cAbilityData mProjectilePoison_1 = new cAbilityData();
	public static cAbilityData mProjectilePoison_2 = new cAbilityData();
	public static cAbilityData mProjectilePoison_3 = new cAbilityData();

	public static cAbilityData mAOEDisease_1 = new cAbilityData();
	public static cAbilityData mAOEDisease_2 = new cAbilityData();
	public static cAbilityData mAOEDisease_3 = new cAbilityData();

	//Creatures
	public static cAbilityData mCreatureHealthBoost1 = new cAbilityData();
	/// <summary>
	/// Creature groups, three tiers each, including the revive group at the end.
	/// </summary>
	public static cAbilityData mCreatureHealthBoost2 = new cAbilityData();
	public static cAbilityData mCreatureHealthBoost3 = new cAbilityData();

	public static cAbilityData mCreatureHealthRegen1 = new cAbilityData();
	public static cAbilityData mCreatureHealthRegen2 = new cAbilityData();
	public static cAbilityData mCreatureHealthRegen3 = new cAbilityData();

	public static cAbilityData mCreatureHealthBoostAll1 = new cAbilityData();
	public static cAbilityData mCreatureHealthBoostAll2 = new cAbilityData();
	public static cAbilityData mCreatureHealthBoostAll3 = new cAbilityData();

	public static cAbilityData mCreatureHealthRegenAll1 = new cAbilityData();
	public static cAbilityData mCreatureHealthRegenAll2 = new cAbilityData();
	public static cAbilityData mCreatureHealthRegenAll3 = new cAbilityData();

	public static cAbilityData mCreatureAttackBoostAll1 = new cAbilityData();
	public static cAbilityData mCreatureAttackBoostAll2 = new cAbilityData();
	public static cAbilityData mCreatureAttackBoostAll3 = new cAbilityData();

	public static cAbilityData mCreatureDefenceBoostAll1 = new cAbilityData();
	public static cAbilityData mCreatureDefenceBoostAll2 = new cAbilityData();
	public static cAbilityData mCreatureDefenceBoostAll3 = new cAbilityData();

	public static cAbilityData mRevive1 = new cAbilityData();
	public static cAbilityData mRevive2 = new cAbilityData();
	public static cAbilityData mRevive3 = new cAbilityData();

	/// <summary>
	/// Static, so the total spans all instances and every creator call; each creator adds its
	/// abilityCoinCostIn, and no member here resets or reads it.
	/// </summary>
	private static int mAbilityCointsCounter = 0;
}
