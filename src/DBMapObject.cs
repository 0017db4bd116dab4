/*
 * Builds and holds a static table of map object definitions: setArraySize allocates the tables
 * once, then each cr call appends one cMapObjectData at index mTotal and increments mTotal. Prefab
 * records are shared by reference through uniquePrefab_ResolveFromPrefab, and slot 0 holds the
 * default prefab that setArraySize registers and that cr falls back to. Sprites for an entry come
 * either from mInstance's sprite bank, read through a static cursor that runs across all cr calls,
 * or from the game map-object atlas by trying numbered names. Because cr reads mInstance, the
 * instance must be assigned before the first cr call.
 */
using UnityEngine;


public class DBMapObject : MonoBehaviour {
	
	/// <summary>
	/// Base type codes stored in mBaseType. The values are not contiguous (11 to 16 and 26 are
	/// absent), and MAX_BASETYPES is one past the highest code.
	/// </summary>
	public const int BASETYPE_GENERIC					= 0;
	public const int BASETYPE_AUTODOOR					= 1;
	public const int BASETYPE_WINDOW					= 2;
	public const int BASETYPE_SWITCH					= 3;
	public const int BASETYPE_LADDER_U					= 4;
	public const int BASETYPE_LADDER_D					= 5;
	public const int BASETYPE_CHEST						= 6;
	public const int BASETYPE_SPAWN						= 7;
	public const int BASETYPE_BREAKABLE					= 8;
	public const int BASETYPE_BREAKABLE_MINECARTONLY	= 9;
	public const int BASETYPE_GATE						= 10;
	public const int BASETYPE_TREE						= 17;
	public const int BASETYPE_SHOP						= 18;
	public const int BASETYPE_BED						= 19;
	public const int BASETYPE_WALLCRACK					= 20;
	public const int BASETYPE_SWITCH_PRESSURE			= 21;
	public const int BASETYPE_PORTAL					= 22;
	public const int BASETYPE_ORB						= 23;
	public const int BASETYPE_FASTTRAVEL				= 24;
	public const int BASETYPE_TRAP						= 25;
	public const int BASETYPE_SIGN						= 27;
	public const int BASETYPE_COOKER					= 28;
	public const int BASETYPE_DIALOGUE					= 29;
	public const int BASETYPE_FLEWFIE_UFOPLATFORM		= 30;
	public const int BASETYPE_HEALTHPICKUP				= 31;
	public const int BASETYPE_SWITCH_LEVELTEMPORARY		= 32;
	public const int BASETYPE_GATE_LEVELTEMPORARY		= 33;
	public const int BASETYPE_PORTAL_PERSONAL			= 34;
	public const int BASETYPE_LADDER_FLAG_MAPBASED		= 35;
	public const int BASETYPE_POIDISCOVER_INVISIBLE		= 36;
	public const int BASETYPE_ALCHEMYBENCH				= 37;
	public const int BASETYPE_SMELTING					= 38;
	public const int BASETYPE_WEAPONSMITH				= 39;
	public const int BASETYPE_ARMOURSMITH				= 40;
	public const int BASETYPE_JEWELCRAFT				= 41;
	public const int BASETYPE_MAGICWEAVING				= 42;
	public const int BASETYPE_ABILITYCOIN				= 43;
	public const int BASETYPE_COLOREDLIGHT_SPECIAL		= 44;
	public const int BASETYPE_EVENT_TRIGGER				= 45;
	public const int BASETYPE_MINECARTMOUNT				= 46;
	public const int BASETYPE_APPEARANCECHANGE			= 47;
	public const int MAX_BASETYPES						= 48;
	
	/// <summary>
	/// Sized 48, the same as MAX_BASETYPES, so any BASETYPE_ value can index it directly.
	/// </summary>
	public static bool[] mBaseTypesRequireUpdate = new bool[48];
	
	
	public const int FLAGTYPE_ORB_ATTRIBUTE				= 0;
	public const int FLAGTYPE_ORB_EXPERIENCE			= 1;
	public const int FLAGTYPE_ORB_SKILLEXPERIENCE		= 2;
	public const int FLAGTYPE_ORB_STATUSBUFF			= 3;
	
	/// <summary>
	/// Subtype codes stored in mSubType; spawn and trap subtypes share one number range that has
	/// gaps.
	/// </summary>
	public const int SUBTYPE_SPAWN_NORMAL				= 1;
	public const int SUBTYPE_SPAWN_GOLD					= 2;
	public const int SUBTYPE_SPAWN_DARK					= 3;
	public const int SUBTYPE_TRAP_WALLSLAMMER			= 4;
	public const int SUBTYPE_TRAP_CIELINGAXE			= 5;
	
	
	public const int SUBTYPE_TRAP_ROTATINGSPINNERS		= 11;
	public const int SUBTYPE_TRAP_ROTATINGSWITCH		= 12;
	public const int SUBTYPE_TRAP_ROTATINGSHOOT			= 13;
	public const int SUBTYPE_TRAP_SPIKES				= 14;
	public const int SUBTYPE_TRAP_SPIKES_SWITCHABLE		= 15;
	
	
	public const int SUBTYPE_TRAP_SHOOTVIACODE_U		= 16;
	public const int SUBTYPE_TRAP_SHOOTVIACODE_D		= 17;
	public const int SUBTYPE_TRAP_SHOOTVIACODE_L		= 18;
	public const int SUBTYPE_TRAP_SHOOTVIACODE_R		= 19;
	
	public const int SUBTYPE_TRAP_CASTPROJECTILEONCOLLIDEWITHENTITY	= 25;
	
	
	
	
	
	/// <summary>
	/// Byte codes stored in mFlipType by cr.
	/// </summary>
	public const byte FLIPTYPE_ORIGINAL_ONLY			= 0;
	public const byte FLIPTYPE_RANDOM					= 1;
	public const byte FLIPTYPE_LOAD_FROM_FILE			= 2;
	public const byte FLIPTYPE_FLIPPED					= 3;
	
	
	/// <summary>
	/// Codes stored in mVisibleBlockType by cr.
	/// </summary>
	public const int VISIBLEBLOCKTYPE_NONE							= 0;
	public const int VISIBLEBLOCKTYPE_SWITCHBASED_BLOCKWHEN_STATE_0	= 1;
	public const int VISIBLEBLOCKTYPE_SWITCHBASED_BLOCKWHEN_STATE_1	= 2;
	public const int VISIBLEBLOCKTYPE_WINDOW						= 3;
	
	
	
	/// <summary>
	/// Entries fill slots 0 to mTotal-1; mTotal is both the count and the next free slot that cr
	/// writes.
	/// </summary>
	public static cMapObjectData[] mData = null;
	public static int mTotal = 0;
	public static DBMapObject mInstance = null;
	
	public static cMapObjectData mDefaultFastTravel = null;
	public static cMapObjectData mDefaultPortalPersonal = null;
	public static cMapObjectData mDefaultPOIInvisibleDiscovery = null;
	
	/// <summary>
	/// cr uses this when no audio collection is passed.
	/// </summary>
	public static cAudioCollection_MapObject mDefaultAudioCollection = null;
	
	/// <summary>
	/// Slot 0 is the default prefab record from setArraySize; mUniquePrefabData_Total counts the
	/// filled slots. cr passes the default size as the per-record array size for new prefabs.
	/// </summary>
	public static cUniquePrefabData[] mUniquePrefabData = null;
	public static int mUniquePrefabData_Total = 0;
	public static int mUniquePrefabData_DefaultSize = 10;
	
	
	
	public cSpriteBank mSpriteBank = null;
	public bool mSpriteBank_Enabled = true;
	
	/// <summary>
	/// Cursor into both sprite bank arrays. cr advances it and nothing here resets it, so entries
	/// must be created in the same order the bank was built.
	/// </summary>
	private static int mSpriteBank_CurrentIndex = 0;
	
	public 
	
	
	
	virtual void loadDatabase(){}
	
	
	/// <summary>
	/// Allocates only when an array is still null, so later calls keep the existing arrays and
	/// ignore the new sizes. On first allocation the default prefab becomes record 0 with a
	/// per-record size of 50.
	/// </summary>
	public static void setArraySize (int sizeIn, int unqiuePrefabDataSizeIn, GameObject defaultPrefabIn){
		if (mData == null){
			mData = new cMapObjectData[sizeIn];
		}
		if (mUniquePrefabData == null){
			mUniquePrefabData = new cUniquePrefabData[unqiuePrefabDataSizeIn];
			uniquePrefab_ResolveFromPrefab(defaultPrefabIn, 50);
		}
	}
	
	
	public static cMapObjectData get (int indexIn ){ return mData[ indexIn]; }
	/// <summary>
	/// Checks only the upper bound against the array length, so an index inside the array but at or
	/// past mTotal returns an unfilled slot, which is null.
	/// </summary>
	public static cMapObjectData getSafe (int indexIn ){
		if (indexIn < mData.Length) { return mData[ indexIn]; }
		return null; 
	}
	/// <summary>
	/// Linear search over filled entries with an exact match on the name given to cr. The first
	/// match wins when names repeat, and null is returned when there is no match.
	/// </summary>
	public static cMapObjectData getFromName( string nameIn){
		for (int i = 0; i < mTotal; i ++){
			if (mData[i].mName == nameIn){
				return mData[i];
			}
		}
		return null;
	}
	
	
	
	
	
	
	/// <summary>
	/// Matches prefabs by reference. A new record takes the next slot and gets that slot number,
	/// then it is initialised with the given size and flagged as Spine-based when the prefab
	/// carries a SkeletonAnimation; a null prefab gives false.
	/// </summary>
	public static cUniquePrefabData uniquePrefab_ResolveFromPrefab(GameObject prefabIn, int arraySizeInIfNew = 10){
		for (int i = 0; i < mUniquePrefabData_Total; i ++){
			if (mUniquePrefabData[i].mPrefab == prefabIn){
				return mUniquePrefabData[i];
			}
		}
		cUniquePrefabData temp = new cUniquePrefabData( mUniquePrefabData_Total);
		mUniquePrefabData[mUniquePrefabData_Total] = temp;
		mUniquePrefabData_Total ++;
		
		temp.mPrefab = prefabIn;
		temp.init_AsMapObject(arraySizeInIfNew);
		temp.mIsSpineBased = prefabIn != null ? (prefabIn.GetComponent<Spine.Unity.SkeletonAnimation>() != null) : false;
		
		return temp;
		
	}
	
	//Load Sprites
	public static Sprite[] mSpritesForLoading = new Sprite[60];//XXX This sets the limit of how many eye candy sprites can be used by a batch
	/// <summary>
	/// Scratch counter shared between cr calls; it is only meaningful during a single call.
	/// </summary>
	private static int mSpriteVariations;
	/// <summary>
	/// Tries name_000, name_001 and so on until the atlas returns null, then copies the hits out of
	/// the shared buffer. Example: if tree_000 and tree_001 exist but tree_002 does not, it returns
	/// 2 sprites. It returns null when name_000 is missing.
	/// </summary>
	public static Sprite[] resolveSprites_External(UnityEngine.U2D.SpriteAtlas spriteAtlasIn, string filenameIn){
		int variations = 0;
		while (true){
			// Pads the index to three digits: 7 gives "_007", 42 gives "_042", 105 gives "_105".
			if (variations < 10 ){
				mSpritesForLoading[variations] = spriteAtlasIn.GetSprite( filenameIn +"_00" + variations);
				
			}else{
				if (variations < 100){
					mSpritesForLoading[variations] = spriteAtlasIn.GetSprite( filenameIn +"_0" + variations);
					
				}else{
					mSpritesForLoading[variations] = spriteAtlasIn.GetSprite( filenameIn +"_" + variations);
				}
			}
			if (mSpritesForLoading[variations] == null){
				break;
			}
			variations ++;
		}
		
		if (variations <= 0){
			return null;
		}
		
		// A fresh array is needed because the next lookup overwrites mSpritesForLoading.
		Sprite[] returnSprites = new Sprite[variations];
		for (int i = 0; i < variations; i ++){
			returnSprites[i] = mSpritesForLoading[i];
		}
		return returnSprites;
		
	}
	
	
	/// <summary>
	/// Creates one definition in slot mTotal and assigns it to refIn, so the caller's reference
	/// points at the stored entry. setArraySize must already have run, and mTotal increases only at
	/// the very end.
	/// </summary>
	public static void cr( 
							ref cMapObjectData refIn,
							cItemDrop[] dropDataIn,
							int baseTypeIn,
							string spriteNameIn,
							GameObject uniquePrefabIn = null,//XXX Not saved to file; Prefabs are static across all instances of map object
							bool isInteractiveIn = false,
							bool hasFlagInfo = false,
							bool isFloorObject = false,
							string spriteSetNodePath = null,
							float lightMultIn = 1,
							float zOffsetIn = 0,
							int visibleBlockTypeIn = DBMapObject.VISIBLEBLOCKTYPE_NONE,
							float thpIn = 8,
							float miscDirectionIn = 0,
							float combat_AttackMultIn = 1,
							cItemData combat_ProjectileItemDataIn = null,
							cAudioCollection_MapObject audioCollectionIn = null,
							string uniquePrefabSkinNameIn = null,
							string userVisibleName = "",
							float placementOffsetWhenLoadX = 0, 
							float placementOffsetWhenLoadY = 0,
							float customInteractionOffsetX = 0, 
							float customInteractionOffsetY = 0,
							int subTypeIn = 0,
							cSpineHelper_TrackAnimContainer spineAnim_OnInitIn = null,
							bool loadSpriteData_EvenIfSpineBased = false,
							byte flipTypeIn = DBMapObject.FLIPTYPE_ORIGINAL_ONLY
						){
		refIn = new cMapObjectData();
		mData[mTotal] = refIn;
		
		if (uniquePrefabIn != null){
			refIn.mUniquePrefabData = uniquePrefab_ResolveFromPrefab( uniquePrefabIn, mUniquePrefabData_DefaultSize);
		}else{
			// With no prefab given, the entry shares the default record in slot 0.
			refIn.mUniquePrefabData = mUniquePrefabData[0];
		}
		
		refIn.mIndexInContainer = mTotal;
		refIn.mBaseType = baseTypeIn;
		refIn.mIsInteractive = isInteractiveIn;
		refIn.mContainsFlagInfo = hasFlagInfo;
		refIn.mIsFloorItem = isFloorObject;
		refIn.mVisibleBlockType = visibleBlockTypeIn;
		
		refIn.mDropData = dropDataIn;
		refIn.mStatTHP = thpIn;
		refIn.mMiscDirection = miscDirectionIn;
		
		refIn.mCombat_ProjectileItemData = combat_ProjectileItemDataIn;
		refIn.mCombat_AttackMult = combat_AttackMultIn;
		
		//XXX Fallback to default if no special collection was assigned
		refIn.mAudioCollection = audioCollectionIn != null ? audioCollectionIn : DBMapObject.mDefaultAudioCollection;
		
		refIn.mName = userVisibleName;
		
		refIn.m2DRPG_OffsetZ = zOffsetIn;
		
		refIn.m2DRPG_PlacementWhenLoadOffsetX = placementOffsetWhenLoadX;
		refIn.m2DRPG_PlacementWhenLoadOffsetY = placementOffsetWhenLoadY;
		
		refIn.mCustomInteractionOffsetX = customInteractionOffsetX;
		refIn.mCustomInteractionOffsetY = customInteractionOffsetY;
		
		refIn.mSubType = subTypeIn;
		
		refIn.mSpineAnim_OnInit = spineAnim_OnInitIn;
		
		refIn.mFlipType = flipTypeIn;
		
		
		// A null sprite name is stored as "", so mSpriteFileName is never null.
		if (spriteNameIn == null){
			spriteNameIn = "";
		}
		refIn.mSpriteFileName = spriteNameIn;
		
		
		// The skin name is kept only for Spine-based prefabs and defaults to "".
		if (refIn.mUniquePrefabData.mIsSpineBased){
			refIn.mSpineSkinName = uniquePrefabSkinNameIn == null ? "" : uniquePrefabSkinNameIn;
		}
		
		
		
		//Load Values from sprite bank, or by filename
		if (mInstance.mSpriteBank != null && mInstance.mSpriteBank_Enabled){//Load from bank
			// The count array and the sprite array share the cursor. An entry with n variations
			// consumes n positions, and an entry with 0 consumes one. Example: a count of 2 at
			// cursor 0 takes sprites 0 and 1, so the next entry reads its count at 2.
			mSpriteVariations = mInstance.mSpriteBank.mNumVariationsHere[mSpriteBank_CurrentIndex];
			if (mSpriteVariations <= 0){
				refIn.mSpriteData = null;
				refIn.mSpriteVarations = 0;
				mSpriteBank_CurrentIndex ++;
				
			}else{
				refIn.mSpriteData = new Sprite[mSpriteVariations];
				refIn.mSpriteVarations = mSpriteVariations;
				
				for (int i = 0; i < mSpriteVariations; i ++){
					refIn.mSpriteData[i] = mInstance.mSpriteBank.mSprites[mSpriteBank_CurrentIndex];
					mSpriteBank_CurrentIndex ++;
				}
			}
			
		}else if ( !refIn.mUniquePrefabData.mIsSpineBased | loadSpriteData_EvenIfSpineBased){//Load from filename
			mSpriteVariations = 0;
			
			UnityEngine.U2D.SpriteAtlas tempAtlas = cGameSettings.mSpriteAtlas_GameMapObject;
			if (tempAtlas != null){
				while (true){
					// Uses the same three-digit numbering as resolveSprites_External.
					if (mSpriteVariations < 10 ){
						mSpritesForLoading[mSpriteVariations] = tempAtlas.GetSprite( spriteNameIn +"_00" + mSpriteVariations);
						
					}else{
						if (mSpriteVariations < 100){
							mSpritesForLoading[mSpriteVariations] = tempAtlas.GetSprite( spriteNameIn +"_0" + mSpriteVariations);
						}else{
							mSpritesForLoading[mSpriteVariations] = tempAtlas.GetSprite( spriteNameIn +"_" + mSpriteVariations);
						}
					}
					if (mSpritesForLoading[mSpriteVariations] == null){
						break;
					}
					mSpriteVariations ++;
				}
				if (mSpriteVariations <= 0){
					refIn.mSpriteData = null;
					refIn.mSpriteVarations = 0;
				}else{
					refIn.mSpriteData = new Sprite[mSpriteVariations];
					refIn.mSpriteVarations = mSpriteVariations;
					for (int i = 0; i < mSpriteVariations; i ++){
						refIn.mSpriteData[i] = mSpritesForLoading[i];
					}
				}
			
			}
		}
		
		// Runs last, so the index stored in mIndexInContainer equals the slot written at the
		// start.
		mTotal ++;
	}
}
