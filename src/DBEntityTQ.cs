using UnityEngine;

using static cInventory;
using static cAction;

public class DBEntityTQ : DBEntity{


	// ---------------------------------------------- CONSTANTS ---------------------------------------------- 
	public static DBEntityTQ mSpecificClassInstance = null;
	public DBEntityTQ(){ mInstance=this;mSpecificClassInstance=this; }



	public override void loadDatabase() {

		// The entity table must be big enough for every entityEnum value, because crEntity indexes
		// mData by the enum.
		setArraySize(15, 2);

		// Player Factions.
		mCurrentFaction = DBFactionTQ.rPlayer;
		mCurrentEntity = crEntity (entityEnum.Player_Flewfie, "Flewfie");
		// Each crEntity result becomes mCurrentEntity, which the elem, itemDrop, fs and
		// actionOnDeath helpers edit, so those calls must come right after the entity they
		// configure.
		mCurrentEntity = crEntity (entityEnum.Player_P2, "Player 2");

		// NPCs / Friendly Characters
		mCurrentFaction = DBFactionTQ.rFriendlyCharacter;
		mCurrentEntity = crEntity (entityEnum.NPC_Generic, "NPC");
		mCurrentEntity = crEntity (entityEnum.NPC_XXX1, "x1");
		mCurrentEntity = crEntity (entityEnum.NPC_XXX2, "x2");
		mCurrentEntity = crEntity (entityEnum.NPC_XXX3, "x3");
		mCurrentEntity = crEntity (entityEnum.NPC_XXX4, "x4");
		mCurrentEntity = crEntity (entityEnum.NPC_XXX5, "x5");
		mCurrentEntity = crEntity (entityEnum.NPC_XXX6, "x6");
		mCurrentEntity = crEntity (entityEnum.NPC_XXX7, "x7");
		mCurrentEntity = crEntity (entityEnum.NPC_XXX8, "x8");
		mCurrentEntity = crEntity (entityEnum.NPC_XXX9, "x9");

		// Creatures / Animals
		mCurrentFaction = DBFactionTQ.rAnimalsAggressive;
		mCurrentEntity = crEntity (entityEnum.CuteMellow_Blob, "Blob");


		// Elements
		_ = DBElementTQ.rFire;
		_ = DBElementTQ.rIce;
		_ = DBElementTQ.rEarth;
		_ = DBElementTQ.rDark;
		_ = DBElementTQ.rLight;


		// ------------------------------------------ PROCESS COMMON ------------------------------------------
		mCurrentFaction = DBFactionTQ.rAnimalsAggressive;

		// Special setup for entities that you want to have a custom audio collection.
		mCurrentAudioCollection = null;

		mCurrentFaction = DBFactionTQ.rFriendlyCharacter;

		// Player_Flewfie must already be created above, or this array would hold a null.
		mEntityData_PlayerStartingDataArray = new cEntityData[]{ mData [(int)entityEnum.Player_Flewfie] };


		// --------------------------- SETUP ---------------------------


		// If we can cache.
		if (cGameSettings.mSpriteAtlas_GameEntity_GUIOnly != null) {
			// Without the GUI atlas the dead-creature sprite is left unset.
			mSprite_CreatureGUIOnly_Dead = cGameSettings.mSpriteAtlas_GameEntity_GUIOnly.GetSprite("creature_Dead");	
		}

		cUtil.log("Database Entity loaded! Total=" + mTotal);
	}


	public override void applySkinColor_NPC(cEntity entityIn, int skinColIndexIn) {
		// A negative index means no skin colour; indexes beyond the colour table are clamped to
		// its last entry.
		if (skinColIndexIn < 0) {
			return;
		}
		mNPCSkinColors[Mathf.Min(skinColIndexIn,cColor.mColor_SkinColor_Array.Length-1)].applyManualSkin_ColorOnly( entityIn.mSpineHelper ) ;
	}


	public override void applySkinColor_Player(cEntity entityIn) {
		if (entityIn.mPlayerData == null || entityIn.mPlayerData.mSkinColorIndex < 0) {
			return;
		}
		// The index is clamped to the colour table but is also checked against mPlayerSkinColors,
		// because the two arrays may differ in length.
		int min = Mathf.Clamp( entityIn.mPlayerData.mSkinColorIndex, 0, cColor.mColor_SkinColor_Array.Length-1);
		if (mPlayerSkinColors != null && min < mPlayerSkinColors.Length) {
			mPlayerSkinColors[min].applyManualSkin_ColorOnly( entityIn.mSpineHelper );
		}
	}
		


	public static cSpineHelper_ManualSkin[] mPlayerSkinColors;
	public static cSpineHelper_ManualSkin[] mPlayerHair;


	/// <summary>
	/// Player skins have extra lower-arm slots that NPC skins lack, so the player and NPC skin
	/// arrays differ in length.
	/// </summary>
	private static cSpineHelper_ManualSkin_EfficientSlot[] mPlayerSkin_Slots = new cSpineHelper_ManualSkin_EfficientSlot[]{
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_head"),	// 1
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_body"),	// 2
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_armb"),	// 3
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_Player_armbl"),	// 3
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_armf"),	// 4
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_Player_armfl"),	// 4
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_legbu"),	// 5
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_legbl"),	// 6
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_legfu"),	// 7
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_legfl")	// 7
	};
	public static cSpineHelper_ManualSkin[] mNPCSkinColors;
	private static cSpineHelper_ManualSkin_EfficientSlot[] mNPCSkin_Slots = new cSpineHelper_ManualSkin_EfficientSlot[]{
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_head"),	// 1
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_body"),	// 2
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_armb"),	// 3
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_armf"),	// 4
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_legbu"),	// 5
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_legbl"),	// 6
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_legfu"),	// 7
		new cSpineHelper_ManualSkin_EfficientSlot ("de_Human_legfl")	// 7
	};


	public cSpineHelper_ManualSkin skinNPCSkinCol( cColor colIn ) {
		// One skin entry per slot, each tinted with the same colour and an empty attachment name.
		cSpineHelper_ManualSkin newManualSkin = new cSpineHelper_ManualSkin (mNPCSkin_Slots.Length);
		for (int i = 0; i < mNPCSkin_Slots.Length; i++) {
			newManualSkin.mData [i] = new cSpineHelper_ManualSkin_Data (mNPCSkin_Slots [i], "", colIn);
		}
		return newManualSkin;
	}


	public cSpineHelper_ManualSkin skinPlayerSkinCol( cColor colIn ) {
		cSpineHelper_ManualSkin newManualSkin = new cSpineHelper_ManualSkin (mPlayerSkin_Slots.Length);
		for (int i = 0; i < mPlayerSkin_Slots.Length; i++) {
			newManualSkin.mData [i] = new cSpineHelper_ManualSkin_Data (mPlayerSkin_Slots [i], "", colIn);
		}
		return newManualSkin;
	}


	public static cColor mCol_LegsBrown = new cColor(true, 141, 116, 83,255);
	public static cColor mCol_LegsBrown2 = new cColor(true, 185, 155, 115,255);
	public static cColor mCol_LegsGreen = new cColor(true, 129, 171, 122,255);
	public static cColor mCol_Grey = new cColor(true, 200, 200, 200,255);
	public static cColor mCol_Blue = new cColor(true, 130, 177, 232,255);
	public static cColor mCol_Yellow = new cColor(true, 253, 231, 171,255);
	public static cColor mCol_Salmon = new cColor(true, 235, 169, 188,255);
	public static cColor mCol_DarkRolls = new cColor(true, 100, 50,50,255);



	// ---------------------------------------------- DATABASE PROPERTIES  ----------------------------------------------
	public enum entityEnum{
		// Player Factions.
		Player_Flewfie,
		Player_P2,


		// NPCs / Friendly Characters
		NPC_Generic,
		NPC_XXX1,
		NPC_XXX2,
		NPC_XXX3,
		NPC_XXX4,
		NPC_XXX5,
		NPC_XXX6,
		NPC_XXX7,
		NPC_XXX8,
		NPC_XXX9,


		//Magical Beasts
		CuteMellow_Blob





	}



	// ---------------------------------------------- PRIVATE DATA  ----------------------------------------------
	private static GameObject mPreviouslyUsed_Prefab = null;
	private static cUniquePrefabData mPreviouslyUsed_UniquePrefabData = null;
	private static int mPreviouslyUsed_SkinIndex = 0; // Used to automatically use a fresh skin for repeated entity use of the same mPreviouslyUsed_Prefab.
	private static cEntityData mPreviouslyUsed_EntityData = null; // Same as previously used skin, used incase we want to then edit the data after adding it.

	private static cEntityData mCurrentEntity = null;
	private static cFactionData mCurrentFaction = null;
	private static cAudioCollection_Entity mCurrentAudioCollection = null;

	private static bool mDoingBosses = false;


	// ---------------------------------------------- METHODS ----------------------------------------------

	public static cEntityData crEntityHuman( ref cEntityData eIn, string prefabNameIn, string nameIn, float movementSpeedMultIn, bool includeInHuntingJournal, int levelIn, int test, int spellTypeIn, float spellRateIn, string entityGUISpriteNameIn, cProjectileData_Container combatDataIn=null, float projectileChanceMultIn = 1f, int aiTypeIn = cAIManager.AITYPE_ENEMY_GENERIC, cSpineHelper_TrackAnimContainer spineAnim_OnInit=null, float leapChanceIn = 1f, cSpineHelper_HumanNPCSkin humanSkinIn = null ) {
		// Capture defence is passed as 0, so human entities are never added to the summon
		// collections.
		crEntity (ref eIn, prefabNameIn, nameIn, movementSpeedMultIn, includeInHuntingJournal, test, spellTypeIn, spellRateIn, entityGUISpriteNameIn, levelIn, 0f,combatDataIn,projectileChanceMultIn,aiTypeIn,spineAnim_OnInit,leapChanceIn,null,false );
		eIn.mSpine_HumanNPCSkin = humanSkinIn;
		return eIn;
	}


	/// <summary>
	/// Creature stuff
	/// </summary>

	public static cEntityData crEntity (entityEnum enumIn, string nameIn) {
		cEntityData newEntity = new cEntityData ();
		mData [(int)enumIn] = newEntity;
		newEntity.mName = nameIn;
		newEntity.mFaction = mCurrentFaction;

		return newEntity;
	}

	public static cEntityData crEntity ( ref cEntityData eIn, string prefabNameIn, string nameIn, float movementSpeedMultIn, bool includeInHuntingJournal, int test, int spellTypeIn, float spellRateIn, string entityGUISpriteNameIn, int levelIn, float captureDefenceIn = 0.5f,cProjectileData_Container combatDataIn=null,float projectileChanceMultIn = 1f,int aiTypeIn = cAIManager.AITYPE_ENEMY_GENERIC,cSpineHelper_TrackAnimContainer spineAnim_OnInit=null,float leapChanceIn = 1f, cSpineHelper_ManualSkin_Data[] manualSkinDataIn=null,bool autoSetSkinInfo=true,int skinIndexOverrideIn=-1,bool dontDoSkin=false) {		// mEntitySpriteCell_CreatureSize

		/* 
		 * Note that we store data on the skins.
		 	Because it's possible for one mod to define a skin, and for another mod to then modify that skin, we can only modify and add skins if we know which skin we are talking about.
		 	Since the skin data is defined here, we can then store the things we want to change here.
		*/
		GameObject prefabIn = null;
		string skinString = null;

		if (combatDataIn == null) {
			combatDataIn = DBProjectileTQ.mCombatData_Default;
		}

		// "same" reuses the prefab, unique prefab data and skin counter from the previous call, so
		// it only works after a call that loaded a real prefab.
		if (prefabNameIn == "same") {
			prefabIn = mPreviouslyUsed_Prefab;

			// Setup the skin string persistently, the first time through it should be "0". But probably best to also reassign whatever the first one used to since we know this is being reused in the state machine? Well actually no it's INCORRECT if they forgot to pass a new skin in as they are likely to reuse previous one. In that case just assume 0. It makes more sense.
			if (mPreviouslyUsed_SkinIndex == 0 & autoSetSkinInfo) {
				// On the first reuse of a prefab, the earlier entity is given skin "0", so the
				// original and its "same" copies get distinct skins 0, 1, 2 and so on.
				mPreviouslyUsed_EntityData.mSpineSkinName_Base = "" + mPreviouslyUsed_SkinIndex;
			}
			mPreviouslyUsed_SkinIndex++;

			if (!autoSetSkinInfo) {
				// "" + at the front is important to ensure we pass in a copy of the value and not a reference to the skin value that we must not modify.
				skinString = null;
			} else {
				// The skin index advances on every "same" call, even when autoSetSkinInfo is false
				// and no skin string is passed.
				skinString = "" + mPreviouslyUsed_SkinIndex;
			}
		} else {
			prefabIn = cSpawnManager.loadPrefab (prefabNameIn, cSpawnManager.mAssetBundleEntities, ref cSpawnManager.RESOURCEPATH_ENTITIES);
			mPreviouslyUsed_Prefab = prefabIn;
			mPreviouslyUsed_UniquePrefabData = uniquePrefab_ResolveFromPrefab( prefabIn, 20 );
			// A newly loaded prefab restarts skin numbering at 0.
			mPreviouslyUsed_SkinIndex = 0;
		}

		// A non-negative override replaces the automatic skin string, including the null set when
		// autoSetSkinInfo is false.
		if (skinIndexOverrideIn >= 0) {
			skinString = "" + skinIndexOverrideIn;
		}

		// None of this is deprecate, but is required by all entities.
		cr (ref eIn, mDoingBosses, null, "", 0, 0, movementSpeedMultIn, levelIn,0, aiTypeIn, null, projectileChanceMultIn, leapChanceIn
			,false
			,null,null
			,1f,null,nameIn,1f,null,1f		// Backside spell stuff, BACK INCLUDED IN SPELLS
			,prefabIn						// This will fixup the right side colliders to always use the first part of the sprite name.
			,mPreviouslyUsed_UniquePrefabData
			,dontDoSkin ? null : skinString		// Indentifies the skin to use for this specific entity instance using the skin stuff on the "mPreviouslyUsed_Prefab" stored on this instance of the class.
			,combatDataIn
			,spineAnim_OnInit
			,manualSkinDataIn
			,mCurrentFaction
			,entityGUISpriteNameIn				// The name of the GUI sprite e.g. "stingray"
			, includeInHuntingJournal 
		);
		eIn.mCreature_CaptureDefence = captureDefenceIn;



		// Stored for future reuse
		mPreviouslyUsed_EntityData = eIn;

		// Spells
		if (spellTypeIn == 0) {// Just for now until the creatures get spells.
			// Entities with spell type 0 never cast; the rate passed in is ignored.
			spellRateIn = 0f;
		}  else  {
			// Worked example: rate 2 at level 250 gives 2*(250/250*0.3)+1 = 1.6; at level 0 it is
			// always 1, whatever the input rate, and the result is clamped to 0.05..10.
			spellRateIn = Mathf.Clamp (( spellRateIn * ((float)(levelIn)/250f * 0.3f)) + 1f, 0.05f, 10f);	// Everything scales no matter what. even if rate is zero. Dexterity does do this some.

			// Ability tier comes from level: up to 30 is tier 1, up to 80 is tier 2, anything
			// higher is tier 3.
			if (levelIn <= 30) { eIn.mSpells_AbilityTierAvailableToEntity = 1; } else if (levelIn <= 80) { eIn.mSpells_AbilityTierAvailableToEntity = 2; } else { eIn.mSpells_AbilityTierAvailableToEntity = 3; }
		}
		eIn.mSpells_ScriptedAttackIndex = spellTypeIn;
		eIn.mSpells_ChanceToCast = spellRateIn;

		// Summonings
		if(captureDefenceIn > 0 && mDoingBosses==false){	// bosses are penalised for capturing.
			// Bucket index is level/150 scaled over the collection length and clamped, so level 75
			// with 10 buckets lands in bucket 5, and any level of 150 or more lands in the last
			// bucket.
			mSummonEntityDataCollection [(int)Mathf.Clamp ((levelIn/150f)*(mSummonEntityDataCollection.Length), 0, mSummonEntityDataCollection.Length-1)].add (eIn);
		}

		// Collisions
		eIn.mCollisionType_Byte = aiTypeIn == cAIManager.AITYPE_ENEMY_WATERBASED ? (byte)1 : (byte)0;

		// Sounds
		eIn.mAudioCollection = mCurrentAudioCollection;

		return eIn;
	}


	/// <summary>
	/// Element stuffs
	/// </summary>
	public static void elem(cElementData mainElementIn, float multIn = 1f) {
		float e0 = 0f;
		float e1 = 0f;
		float e2 = 0f;
		float e3 = 0f;
		float e4 = 0f;
		float e5 = 0f;
		float e6 = 0f;
		if (mainElementIn == DBElementTQ.rFire) {
			e2 = 0.5f* multIn;	// earth
			e3 = -0.6f* multIn;	// ice
			e4 = -0.0f* multIn;	// light
			e5 = -0.1f* multIn;	// dark
			e6 = -0.2f* multIn;	// Health

		} else if (mainElementIn == DBElementTQ.rIce) {
			e2 = 0.0f* multIn;	// earth
			e3 = 0.5f* multIn;	// ice
			e4 = -0.6f* multIn;	// light
			e5 = -0.2f* multIn;	// dark
			e6 = -0.1f* multIn;	// Health
		} else if (mainElementIn == DBElementTQ.rEarth) {
			e2 = -0.6f* multIn;	// earth
			e3 = 0.0f* multIn;	// ice
			e4 = 0.5f* multIn;	// light
			e5 = -0.15f* multIn;	// dark
			e6 = -0.15f* multIn;	// Health
		} else if (mainElementIn == DBElementTQ.rDark) {
			e2 = 0.2f* multIn;	// earth
			e3 = 0.1f* multIn;	// ice
			e4 = 0.0f* multIn;	// light
			e5 = 0.6f* multIn;	// dark
			e6 =  -0.6f* multIn;	// Health
		} else if (mainElementIn == DBElementTQ.rLight) {
			e2 = 0.3f* multIn;	// earth
			e3 = 0.3f* multIn;	// ice
			e4 = 0.3f* multIn;	// light
			e5 = 0.0f* multIn;	// dark
			e6 = 0.5f* multIn;	// Health
		}

		mCurrentEntity.mElementMain_CanBeNull = mainElementIn;
		mCurrentEntity.mElementStats_DefenceMult_CanBeNull = new cElementStats( null, new float[]{e0,e1,e2,e3,e4,e5,e6} 
		);
	}

	public static void actionOnDeath(cAction a) {
		mCurrentEntity.mAction_OnDeath = a;
	}

	/// <summary>
	/// Each overload replaces any drop list already set and records the entity as a source of each
	/// item for crafting info.
	/// </summary>
	public static void itemDrop(cItemData item1, float chanceMult1) {
		mCurrentEntity.mDropData = new cItemDrop[]{ new cItemDrop (item1, chanceMult1, 1, 1) };
		DBItemTQ.craft_AddEntityInfoToData (item1, mCurrentEntity, chanceMult1);
	}

	public static void fs(cAudioClipGroup footstepSFXIn, cAudioClipGroup footstepSFXSecondary = null) {
		mCurrentEntity.mSFX_FootStepOverride = footstepSFXIn;
		mCurrentEntity.mSFX_FootStepSecondary = footstepSFXSecondary;
	}
	public static void itemDrop(cItemData item1, float chanceMult1, cItemData item2, float chanceMult2) {
		mCurrentEntity.mDropData = new cItemDrop[]{ new cItemDrop (item1, chanceMult1, 1, 1)
			, new cItemDrop (item2, chanceMult2, 1, 1)
		};
		DBItemTQ.craft_AddEntityInfoToData (item1, mCurrentEntity, chanceMult1);
		DBItemTQ.craft_AddEntityInfoToData (item2, mCurrentEntity, chanceMult2);
	}
	public static void itemDrop(cItemData item1, float chanceMult1, cItemData item2, float chanceMult2, cItemData item3, float chanceMult3) {
		mCurrentEntity.mDropData = new cItemDrop[]{ new cItemDrop (item1, chanceMult1, 1, 1)
			, new cItemDrop (item2, chanceMult2, 1, 1)
			, new cItemDrop (item3, chanceMult3, 1, 1)
		};
		DBItemTQ.craft_AddEntityInfoToData (item1, mCurrentEntity, chanceMult1);
		DBItemTQ.craft_AddEntityInfoToData (item2, mCurrentEntity, chanceMult2);
		DBItemTQ.craft_AddEntityInfoToData (item3, mCurrentEntity, chanceMult3);
	}
	public static void itemDrop(cItemData item1, float chanceMult1, cItemData item2, float chanceMult2, cItemData item3, float chanceMult3, cItemData item4, float chanceMult4) {
		mCurrentEntity.mDropData = new cItemDrop[]{ new cItemDrop (item1, chanceMult1, 1, 1)
			, new cItemDrop (item2, chanceMult2, 1, 1)
			, new cItemDrop (item3, chanceMult3, 1, 1)
			, new cItemDrop (item4, chanceMult4, 1, 1)
		};
		DBItemTQ.craft_AddEntityInfoToData (item1, mCurrentEntity, chanceMult1);
		DBItemTQ.craft_AddEntityInfoToData (item2, mCurrentEntity, chanceMult2);
		DBItemTQ.craft_AddEntityInfoToData (item3, mCurrentEntity, chanceMult3);
		DBItemTQ.craft_AddEntityInfoToData (item4, mCurrentEntity, chanceMult4);
	}
}
