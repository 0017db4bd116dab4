/*
 * cProjectileData describes one attack or projectile: base type and probability, lifetime and
 * movement, random spawn offsets, appearance, hit processing and damage, NPC spell settings and
 * sounds. Its setter methods each assign one group of fields and return the same object, so a
 * definition can be built up as a single chained expression. cProjectileData_Container holds an
 * array of these definitions. It marks the entries whose base type is the ranged unique-prefab
 * type and keeps the highest-probability entry of each kind, ranged and other, as a default.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public class cProjectileData
{
	/// <summary>
	/// Compared by cProjectileData_Container.setData to choose the default melee and ranged
	/// entries; the highest value wins.
	/// </summary>
	public float mBase_Probability = 1.0f;
	public cUniquePrefabData mUniquePrefabData;

	//created by manager, not serialized -
	public int mIndexInContainer;

	/// <summary>
	/// Only the value DBProjectile.BASETYPE_ENEMY_RANGED_UNIQUEPREFAB is treated as ranged by the
	/// container; every other value counts as melee.
	/// </summary>
	public int mBase_Type; //localData
	public bool mBase_IsRangedAttack;
	public bool mDestroy_OnEnemyHit = true;
	public bool mDestroy_OnMapObjectHit = true;
	public bool mDestroy_OnTerrainHit = true;
	public float mBehaviour_Lifespan = 1.0f; //0 = only updates on hit
	public float mBehaviour_Velocity_0IfStatic; //localData
	public float mBehaviour_Scale; //localData
	public float mBehaviour_Scaling_OverTime_0IfNone; //localData
	public float mBehaviour_Rotation_OverTime_0IfNone; //localData
	public bool mBehaviour_Rotation_OverTime_RandomiseDir;
	public float mBehaviour_Rotation_OverTime_RandomiseMultOnInit_Min; //localData
	public float mBehaviour_Rotation_OverTime_RandomiseMultOnInit_Max; //localData
	public float mBehaviour_ProjectForwardsOnCreation_ByAmount; //localData
	public bool mBehaviour_ParentToSourceEntity; //localData
	public bool mBehaviour_CanHitDeadEntities; //localData
	public float mBehaviour_ReEnableCollisionEveryMS; //MUST CHECK IN CANCOLLIDE IS ON!
	public bool mBehaviour_AutoSetColliderEnabledOnActive = true; //localData
	public bool mBehaviour_Homing_Enabled;
	public bool mBehaviour_Homing_FollowDirection; //localData
	public bool mBehaviour_Homing_AllowHitOtherEntities; //localData
	public bool mBehaviour_Homing_TeleportToSourceEntity_IfDelayedAndWhenReady = true; //came from projectileData
	public bool mBehaviour_Homing_DestroyOnRealTargetHit = true;//came from projectileData
	public bool mSpawning_RandomOffset_Enabled;
	public bool mSpawning_RandomOffset_2DRPG_DontDoIfOnMapBlackOrWall;
	/// <summary>
	/// These four bounds are filled by setSpawningOffset, which also sets
	/// mSpawning_RandomOffset_Enabled.
	/// </summary>
	public float mSpawning_RandomOffset_PlusMinus_UnityUnits_MinX;
	public float mSpawning_RandomOffset_PlusMinus_UnityUnits_MinY;
	public float mSpawning_RandomOffset_PlusMinus_UnityUnits_MaxX;
	public float mSpawning_RandomOffset_PlusMinus_UnityUnits_MaxY;
	public cSpineHelper_TrackAnimContainer mAppearance_Spine_ExtraAnimation; //localData
	public string mAppearance_Spine_SkinName_CanBeNull;
	public bool mAppearance_SetRotationToDirection; //localData
	public bool mAppearance_UseDefaultSpriteIfNoneSpecified = true; //localdata
	public string mAppearance_LinkedEntityAnimationName; //localData
	public cColor mAppearance_SpriteColorOverride; //localData
	public cAction mProcess_Action_OnHitEntity; //localData
	public bool mProcess_CanProcessImportantMapObjects; //localData
	public cElementData mCombat_Element;  //localData
	/// <summary>
	/// Assigned by crDamageMult.
	/// </summary>
	public float mCombat_DamageMult = 1.0f; //localData
	public cCombat_WeaponHitData_Sub mCombat_HitData; //localData
	//npcSpell data
	public int mNPCSpell_LevelRequirement = -1;
	public int mNPCSpell_ScriptedAttack_Conclusion; //-1 = END, 0 == cannot, 1 = NPCSpell1, 2 = NPCSpell2, 3 = NPCSpell3
	public int mNPCSpell_NumberOfProjectiles = 1;
	public float mNPCSpell_DelayPerProjectileIteration; //if > 0, then cycle thru all projectiles until finished, else create all at the same time.
	public float mNPCSpell_Summon_DurationMult = 1.0f;

	//variance
	public cSpineHelper_ManualSkin_EfficientSlot mNPCSpell_SpineAttachmentNames_Special_EfficientSlot; //that take a spine attachment name, like scratch
	public string[] mNPCSpell_SpineAttachmentNames_Special;

	//sfx data
	public cAudioClipGroup mAudioSFX_Create;
	public cAudioClipGroup mAudioSFX_Idle;
	public float mAudioSFX_VolMult = 1.0f;

	/// <summary>
	/// Replaces the multiplier instead of scaling it, so calling this twice keeps only the second
	/// value.
	/// </summary>
	public cProjectileData crDamageMult(float damageMultIn)
	{
		mCombat_DamageMult = damageMultIn;
		return this;
	}
	/// <summary>
	/// Creates the hit data on first use, then writes amount and mult into the attack stat slots
	/// indexed by the element's database index. Any element other than physical or magical also
	/// writes 80% of both values into the magical slot. For example, an element with amount 10 and
	/// mult 0.5 stores 10 and 0.5 in its own slot and 8 and 0.4 in the magical slot. e must not be
	/// null, since its index is read before any check.
	/// </summary>
	public cProjectileData crHitData(cElementData e, float amount, float mult = 0f)
	{
		if (mCombat_HitData == null) mCombat_HitData = new cCombat_WeaponHitData_Sub();

		mCombat_HitData.mElementStats_Attack.mStat[e.mIndexInDatabase] = amount;
		mCombat_HitData.mElementStats_Attack.mStat_MULT[e.mIndexInDatabase] = mult;

		if (e != DBElementTQ.rPhysical && e != DBElementTQ.rMagical)
		{
			mCombat_HitData.mElementStats_Attack.mStat[DBElementTQ.rMagical.mIndexInDatabase] = amount * 0.8f;
			mCombat_HitData.mElementStats_Attack.mStat_MULT[DBElementTQ.rMagical.mIndexInDatabase] = mult * 0.8f;

		}

		// Each call adds to the stat slots, but the recorded element is always the one from the
		// latest call.
		mCombat_Element = e;

		return this;
	}
	public cProjectileData setCanHitDeadEntites()
	{
		mBehaviour_CanHitDeadEntities = true;
		return this;
	}
	public cProjectileData setHoming_TeleportToSourceEntity_IfDelayedAndWhenReady_FALSE()
	{
		mBehaviour_Homing_TeleportToSourceEntity_IfDelayedAndWhenReady = false;
		return this;
	}

	/// <summary>
	/// With the default arguments, the randomised range runs from 0.7 to 1.3.
	/// </summary>
	public cProjectileData setRotationRandomiseOnInit(bool randomiseDir, float minMult = 0.7f, float maxMult = 1.3f)
	{
		mBehaviour_Rotation_OverTime_RandomiseDir = randomiseDir;
		mBehaviour_Rotation_OverTime_RandomiseMultOnInit_Min = minMult;
		mBehaviour_Rotation_OverTime_RandomiseMultOnInit_Max = maxMult;
		return this;
	}


	public cProjectileData setHoming_DestroyOnRealTargetHit_FALSE()
	{
		mBehaviour_Homing_DestroyOnRealTargetHit = false;
		return this;
	}


	public cProjectileData setAutoSetColliderEnabledOnActive_FALSE()
	{
		mBehaviour_AutoSetColliderEnabledOnActive = false;
		return this;
	}


	/// <summary>
	/// The parameters come in minX, maxX, minY, maxY order, while the fields are stored as both
	/// minimums first and then both maximums.
	/// </summary>
	public cProjectileData setSpawningOffset(float minX, float maxX, float minY, float maxY, bool if2dRPG_DontSpawnIfBlackOrWall = true)
	{
		mSpawning_RandomOffset_Enabled = true;
		mSpawning_RandomOffset_2DRPG_DontDoIfOnMapBlackOrWall = if2dRPG_DontSpawnIfBlackOrWall;
		mSpawning_RandomOffset_PlusMinus_UnityUnits_MinX = minX;
		mSpawning_RandomOffset_PlusMinus_UnityUnits_MinY = minY;
		mSpawning_RandomOffset_PlusMinus_UnityUnits_MaxX = maxX;
		mSpawning_RandomOffset_PlusMinus_UnityUnits_MaxY = maxY;
		return this;
	}
	public cProjectileData setSpriteColor(cColor colIn)
	{
		mAppearance_SpriteColorOverride = colIn;
		return this;
	}

	public cProjectileData setSpineSkinName(string spineSkinIn)
	{
		mAppearance_Spine_SkinName_CanBeNull = spineSkinIn;
		return this;
	}

	//NPCSpell data
	public cProjectileData setNPCSpellData(int levelRequirementIn, int scriptedAttackConclusion = 0, int numberOfProjectiles = 1, float delayPerPRojectileIteration = 0, cSpineHelper_ManualSkin_EfficientSlot spineAttachment_EfficientSlot = null, string[] spineAttachment_EfficientSlot_AttachmentNames = null, float summonDurationMultIn = 1f)
	{
		mNPCSpell_LevelRequirement = levelRequirementIn;
		mNPCSpell_ScriptedAttack_Conclusion = scriptedAttackConclusion;
		mNPCSpell_NumberOfProjectiles = numberOfProjectiles;
		mNPCSpell_DelayPerProjectileIteration = delayPerPRojectileIteration;
		mNPCSpell_SpineAttachmentNames_Special_EfficientSlot = spineAttachment_EfficientSlot;
		mNPCSpell_SpineAttachmentNames_Special = spineAttachment_EfficientSlot_AttachmentNames;
		mNPCSpell_Summon_DurationMult = summonDurationMultIn;

		return this;
	}
}
/// <summary>
/// Groups the projectile definitions that belong to one user and records a default melee and a
/// default ranged definition.
/// </summary>
public class cProjectileData_Container
{
	/// <summary>
	/// The highest-probability entry that is not of the ranged unique-prefab type; it stays null if
	/// there is no such entry.
	/// </summary>
	public cProjectileData mDefaut_Melee;
	public cProjectileData mDefault_Ranged;
	public cProjectileData[] mData;
	public bool mContainsRanged;
	
	public cProjectileData_Container()
	{
	}

	public cProjectileData_Container( cProjectileData[] dataIn)
	{
		setData(dataIn);
	}

	/// <summary>
	/// Stores the caller's array itself, without copying it. Ties in probability keep the earlier
	/// entry, because the comparison is strict: probabilities 0.3, 0.5 and 0.5 select the second
	/// entry. The defaults and mContainsRanged are not cleared first, so calling this again
	/// compares the new entries against the picks already made. dataIn and each of its entries must
	/// be non-null.
	/// </summary>
	public void setData(cProjectileData[] dataIn)
	{
		mData = dataIn;

		for(int i = 0; i < dataIn.Length; i++)
		{
			//default is just the biggest prob
			if (mData[i].mBase_Type == DBProjectile.BASETYPE_ENEMY_RANGED_UNIQUEPREFAB)
			{
				mContainsRanged = true;

				if(mDefault_Ranged == null) mDefault_Ranged = mData[i];
				else if (mDefault_Ranged.mBase_Probability < dataIn[i].mBase_Probability) mDefault_Ranged = mData[i];
			}
			else
			{
				if (mDefaut_Melee == null) mDefaut_Melee = mData[i];
				else if (mDefaut_Melee.mBase_Probability < dataIn[i].mBase_Probability) mDefaut_Melee = mData[i];
			}
		
		}
	}

	
	/// <summary>
	/// No bounds check: the index must lie inside mData.
	/// </summary>
	public cProjectileData resolve(int indexIn)
	{
		return mData[indexIn];
	}


	public bool resolve_AsNPCSpell(ref cProjectileData refIn, int npcLevelIn)
	{

		int startRand = cUtil.randomInt(mData.Length);

		for(int i = 0; i < mData.Length;i++)
		{
			refIn = mData[startRand];
			return true;
		}


		return refIn != null;
	}
}
