/*
 * Keeps a static registry of projectile definitions and of shared records for each distinct
 * prefab. setArraySize allocates both arrays and registers the default prefab as record 0. cr then
 * fills the next projectile slot and gets its prefab record from uniquePrefab_ResolveFromPrefab,
 * which reuses a record for a known prefab or appends a new one. All state is static, so
 * setArraySize must run before cr or any lookup.
 */
using UnityEngine;
using UnityEngine.Events;

public class DBProjectile
{
    /// <summary>
    /// Filled in order by cr; mTotal counts the filled slots and is the index of the next one.
    /// </summary>
    static public cProjectileData[] mData= null;

    static public int mTotal= 0;
    static public DBProjectile mInstance= null;

	/// <summary>
	/// mUniquePrefabData_Total counts the used records; slot 0 holds the default prefab.
	/// </summary>
	static public cUniquePrefabData[] mUniquePrefabData;
	static public int mUniquePrefabData_Total= 0;

    /// <summary>
    /// Array size given to init_AsProjectile for prefabs first met through cr.
    /// </summary>
    static public int mUniquePrefabData_DefaultSize= 10;

	//-----------------------------------------------------------
    virtual public void loadDatabase()
    {
	}

	//------------------------------------------
	static public void setArraySize(int sizeIn, int unqiuePrefabDataSizeIn = 1, GameObject defaultPrefabIn = null)
	{
		// Allocation happens only while the arrays are null, so a later call with other sizes
		// keeps the existing arrays.
		if(mData == null)
		{
			mData= new cProjectileData[sizeIn];
		}

		if(mUniquePrefabData == null)
		{
			mUniquePrefabData= new cUniquePrefabData[unqiuePrefabDataSizeIn];
			// Registers the default prefab, which may be null, with array size 60. The
			// unique-prefab array must hold every distinct prefab, because appending past its
			// length throws IndexOutOfRangeException.
			uniquePrefab_ResolveFromPrefab(defaultPrefabIn, 60);
		}
	}
	//------------------------------------------
	static public cProjectileData get(int indexIn)
	{
		// No bounds check, so an index past the array throws.
		return mData[indexIn];
	}
	//--
	static public cProjectileData getSafe(int indexIn)
	{
		// An index at or past Length gives null, and so does a slot that cr has not filled yet; a
		// negative index still throws.
		if(indexIn < mData.Length)
		{
			return mData[indexIn];
		}
		return null;
	}

	//------------------------------------------
	static public cUniquePrefabData uniquePrefab_ResolveFromPrefab(GameObject prefabIn, int arraySizeInIfNew= 10)
	{
		// Linear search comparing prefab references, so each distinct prefab gets exactly one
		// record.
		for(int i= 0; i < mUniquePrefabData_Total; i++)
		{
			if(mUniquePrefabData[i].mPrefab == prefabIn)
			{
				return mUniquePrefabData[i];
			}
		}

		//New?
		cUniquePrefabData newUnqiuePrefabRef= new cUniquePrefabData(mUniquePrefabData_Total);
		mUniquePrefabData[mUniquePrefabData_Total]= newUnqiuePrefabRef;
		mUniquePrefabData_Total++;

		newUnqiuePrefabRef.mPrefab= prefabIn;

		newUnqiuePrefabRef.init_AsProjectile(arraySizeInIfNew);
		// A null prefab counts as not Spine based.
		newUnqiuePrefabRef.mIsSpineBased= prefabIn != null ? prefabIn.GetComponent<Spine.Unity.SkeletonAnimation>() != null : false;
		return newUnqiuePrefabRef;
	}

	//----------------------------------------------
	//MAIN CREATION...
	static public void cr(
		ref cProjectileData refIn, 
		GameObject uniquePrefabIn,
		int baseTypeIn, 
		bool isRangedAttack, 
		float probabilityIn, 

		bool destroyOnEnemyHit= true,
		bool destroyOnMapObjectHit= true,
		bool destroyOnTerrainHit= true,

		float lifespanIn= 1.0f, 
		float speedIn_0IfStatic= 1.0f, 
		float scaleIn= 1.0f, 
		float scalingOverTimeIn_0IfNone= 0.0f, 
		float rotationOverTimeIn_0IfNone= 0.0f,
		float projectForwardsOnCreation_ByAmount= 0.0f,
		bool parentToSourceEntity= false, 
		float reenableCollisionEveryMS= 0.0f,
		bool homingEnabled= false,
		bool homingFollowDirection= false,
		bool homingAllowHitOtherEntites= false,

		bool useDefaultSpriteIfNoneSpecified= true,
		bool setRotationToDirection= false,
		
		string linkedEntityAnimationName= null,
		cSpineHelper_TrackAnimContainer spine_ExtraAnimation= null,

		cAction actionOnHitEntity= null,

		bool processImportantMapObjects= false
	)
	{
		// The new object is handed back through refIn, so a caller can pass a static field such as
		// mDefaultProjectileData_EnemyMelee and have it set. Calling this once mData is full
		// throws.
		refIn= new cProjectileData();
		mData[mTotal]= refIn;
		refIn.mIndexInContainer= mTotal;

		if(uniquePrefabIn!= null)
		{
			refIn.mUniquePrefabData= uniquePrefab_ResolveFromPrefab(uniquePrefabIn, mUniquePrefabData_DefaultSize);
		}
		else
		{
			// With no prefab given, the default record from setArraySize is used.
			refIn.mUniquePrefabData= mUniquePrefabData[0];
		}

		refIn.mBase_Type= baseTypeIn;
		refIn.mBase_IsRangedAttack= isRangedAttack;
		refIn.mBase_Probability= probabilityIn;
		
		refIn.mDestroy_OnEnemyHit= destroyOnEnemyHit;
		refIn.mDestroy_OnMapObjectHit= destroyOnMapObjectHit;
		refIn.mDestroy_OnTerrainHit= destroyOnTerrainHit;

		refIn.mBehaviour_Lifespan= lifespanIn;
		refIn.mBehaviour_Velocity_0IfStatic= speedIn_0IfStatic;
		refIn.mBehaviour_Scale= scaleIn;
		refIn.mBehaviour_Scaling_OverTime_0IfNone= scalingOverTimeIn_0IfNone;
		refIn.mBehaviour_Rotation_OverTime_0IfNone= rotationOverTimeIn_0IfNone;
		refIn.mBehaviour_ProjectForwardsOnCreation_ByAmount= projectForwardsOnCreation_ByAmount;
		refIn.mBehaviour_ParentToSourceEntity= parentToSourceEntity;	
		refIn.mBehaviour_ReEnableCollisionEveryMS= reenableCollisionEveryMS;
		refIn.mBehaviour_Homing_Enabled= homingEnabled;
		refIn.mBehaviour_Homing_FollowDirection= homingFollowDirection;
		refIn.mBehaviour_Homing_AllowHitOtherEntities= homingAllowHitOtherEntites;

		refIn.mAppearance_UseDefaultSpriteIfNoneSpecified= useDefaultSpriteIfNoneSpecified;
		refIn.mAppearance_SetRotationToDirection= setRotationToDirection;
		refIn.mAppearance_LinkedEntityAnimationName= linkedEntityAnimationName;
		refIn.mAppearance_Spine_ExtraAnimation= spine_ExtraAnimation;

		refIn.mProcess_Action_OnHitEntity= actionOnHitEntity;
		refIn.mProcess_CanProcessImportantMapObjects= processImportantMapObjects;

		//--
		mTotal++;
	}
    //----------------------------------------------

    //------------------------------------------
	static public cProjectileData mDefaultProjectileData_MapObject;
	static public cProjectileData mDefaultProjectileData_EnemyMelee;
	static public cProjectileData mDefaultProjectileData_EnemyLeap;

    //------------------------------------------------------------------------------
    //ID LIST! load type, used here for quick searching
    public const int BASETYPE_ITEMBASED= 1;
    /// <summary>
    /// Stored by cr in mBase_Type to tell the projectile kinds apart.
    /// </summary>
    public const int BASETYPE_ITEMBASED_SPECIALPOWER= 2;
    public const int BASETYPE_ENEMY_MELEE_INVISIBLE= 3;
    public const int BASETYPE_ENEMY_RANGED_UNIQUEPREFAB= 4;
    public const int BASETYPE_ENEMY_LEAP= 5;
    public const int BASETYPE_PLAYER_RANGED_UNIQUEPREFAB= 6;
    public const int BASETYPE_MINING= 7;
    public const int BASETYPE_FISHING= 8;
}
