using System.Collections.Generic;
using UnityEngine;
using System;

public class DBCharacter : MonoBehaviour
{
//MAIN
	//define all the base types (-1 indicates has not been set yet)
	public const int BASETYPE_NOTBEENSETYET = -1;
	public const int BASETYPE_GENERIC = 0;
	public const int BASETYPE_MERCHANT = 1; //aka shopkeeter etc
	/// <summary>
	/// This has its own value, distinct from BASETYPE_MERCHANT, so the two types can be told apart
	/// by value.
	/// </summary>
	public const int BASETYPE_NPC_GENERIC = 2; //named or unnamed character
	public const int BASETYPE_MOUNT = 3;
	public const int BASETYPE_BOSS = 4;

	//further divides the character into sub (ie. females are subtype "female")
	public const int SUBTYPE_NONE = 0;
	public const int SUBTYPE_BANKER = 1;

	/// <summary>
	/// This is indexed by mIndexInDatabase and by characterEnum values, so both must stay within
	/// the array size.
	/// </summary>
	public static cCharacterData[] mData = null;
	public static int mTotal = 0;

	static public DBCharacter mInstance = null;

	public virtual void loadDatabase() {  }

	public static void setArraySize(int sizeIn)
	{
		// Only the first call allocates the array. Later sizes are ignored, and existing records
		// are kept.
		if (mData == null)
		{
			mData = new cCharacterData[sizeIn];
		}
	}

	public static cCharacterData get(DBCharacterTQ.characterEnum enumIn)
	{
		return mData[(int)enumIn];
	}

	public static cCharacterData get(int indexIn)
	{
		return mData[indexIn];
	}

	public static cCharacterData getSafe(int indexIn)
	{
		if (indexIn < 0) { return null; }
		else if (indexIn >= mData.Length) { return null; }
		else { return mData[indexIn]; }
	}

	public static cCharacterData getSafe(DBCharacterTQ.characterEnum enumIn)
	{
		// Unlike the int overload, this has no bounds check.
		return mData[(int)enumIn];
	}

	public static cCharacterData getFromName(string nameIn)
	{
		// This throws on null. The match is compared against mName_LowerCase, so the lookup
		// ignores case.
		nameIn = nameIn.ToLower();

		// Only the first mTotal slots are searched, so mTotal must be kept in step with mData.
		for (int i = 0; i < mTotal; i++)
		{
			if (mData[i] != null)
			{
				if (mData[i].mName_LowerCase == nameIn) { return mData[i]; }
			}
		}
		return null;
	}

	//looks through the characters currently on scene, as characters or as battle entities
	public static cEntity FindEntity_FromCharacterData(cCharacterData cd)
	{
		// Normal character entities are checked before battle entities, and the first match wins.
		if (cd == null || cd.mCharacterNewData == null) { return null; }

		cEntityType_Character characterEntity;
		cEntityType_Battle battleEntity;
		for (int i = 0; i < m_CharacterData_CurrentCharactersOnScene.Count; i++)
		{
			characterEntity = m_CharacterData_CurrentCharactersOnScene[i];
			if (characterEntity != null && characterEntity.mCharacterType == cd.mCharacterNewData.m_Enum) { return characterEntity; }
		}

		for (int i = 0; i < m_CharacterData_CurrentCharactersOnScene_AsBattle.Count; i++)
		{
			battleEntity = m_CharacterData_CurrentCharactersOnScene_AsBattle[i];
			if (battleEntity != null && battleEntity.mBattleData != null && battleEntity.mBattleData.m_AsCharacter == cd.mCharacterNewData.m_Enum) { return battleEntity; }
		}
		return null;
	}

	//tries the given entity first before searching the scene
	public static cEntity FindEntity_FromCharacterData(cCharacterData cd, cEntity tryMatchEntity)
	{
		if (cd == null || cd.mCharacterNewData == null) { return null; }

		// The fast path only accepts a character entity. A battle entity passed here still falls
		// through to the scene search.
		if (tryMatchEntity != null && tryMatchEntity is cEntityType_Character && (tryMatchEntity as cEntityType_Character).mCharacterType == cd.mCharacterNewData.m_Enum)
		{
			return tryMatchEntity;
		}
		return FindEntity_FromCharacterData(cd);
	}

//CREATOR
	//create the character
	public static cCharacterData cr(ref cCharacterData refIn, string nameIn,
		cEntityData entityDataIn = null, //can be left as null
		int baseTypeIn = BASETYPE_GENERIC, int mapIndex = 0, int xIn = 0, int yIn = 0, //actual placeholder entity created in map editor, this gives us more control than starting everything within prefab
		int aiTypeOverrideIn = -1, //use -1 for default "as is"
		cPOIData belongToRegion = null,
		string dialogueChapterNameIn = null,

		bool death_CanBeRevived = true,

		int scheduleStateIn = 0,

		cFactionData factionOverrideIn = null, //if null will just use whatever faction is using POI

		int skinColorIndexIn = -1,
		cSpineHelper_ManualSkin[] spineManualSkinData_DialogueProfilePicIn = null
	)
	{
		// This overwrites any record already at that index. The returned object is the same one
		// that was passed in.
		mData[refIn.mIndexInDatabase] = refIn;
		refIn.mName = nameIn;
		// A null name is stored as lower case empty, so getFromName cannot match it unless
		// searching for empty.
		refIn.mName_LowerCase = nameIn == null ? "" : nameIn.ToLower();
		refIn.mType = baseTypeIn;
		// Adding 0.5 centres the position on the tile. For example, tile (3,4) becomes (3.5,4.5).
		refIn.mMapPosition_NewGameDefault = new cMapPosition(xIn + 0.5f, yIn + 0.5f, mapIndex);
		// The current and wander positions are separate copies, so moving a character leaves its
		// new-game default unchanged.
		refIn.mMapPosition_Current_ = new cMapPosition(refIn.mMapPosition_NewGameDefault);
		refIn.mMapPosition_WanderAroundThisAnchoredPosition = new cMapPosition(refIn.mMapPosition_NewGameDefault);

		refIn.mEntityData = entityDataIn;

		//extras
		refIn.mDeath_CanBeRevived = death_CanBeRevived;
		refIn.mBelongsToRegion = belongToRegion;
		refIn.mScheduleState_Default = scheduleStateIn;
		refIn.mScheduleState_Current = scheduleStateIn;
		refIn.mFactionOverride = factionOverrideIn;

		//must be last else we will override the aiType chosen
		if (aiTypeOverrideIn != -1) { refIn.mResolvedAIType_DefaultNewGame = aiTypeOverrideIn; }
		refIn.mResolvedAIType = refIn.mResolvedAIType_DefaultNewGame;

		refIn.mSkinColorIndex = skinColorIndexIn;
		refIn.mSpineManualSkin_DialogueProfilePic = spineManualSkinData_DialogueProfilePicIn;

		if (belongToRegion != null)
		{
			// Only a count is made here. The actual registration happens later in
			// completeLoadDatabase.
			belongToRegion.mProsperityData.mCharacter_Residents_INITDATABASEPRECOUNT += 1;
		}

		return refIn;
	}

	/// <summary>
	/// Must run after regions exist and after every cr call.
	/// </summary>
	public static void completeLoadDatabase()
	{
		//when the database was setup no regions have been created yet, therefore we request that we try adding characters that haven't been added yet
		//because we expect them to have been created by now
		for (int i = 0; i < mTotal; i++)
		{
			if (mData[i] != null)
			{
				if (mData[i].mBelongsToRegion != null)
				{
					mData[i].mBelongsToRegion.mProsperityData.addCharacterToArray(mData[i]);
				}
			}
		}
	}

	public static void resetToEmpty_ForNewGame_()
	{
		for (int i = 0; i < mTotal; i++)
		{
			if (mData[i] != null) { mData[i].resetToEmpty_ForNewGame_(); }
		}
	}

	public static System.Collections.Generic.List<cEntityType_Character> m_CharacterData_CurrentCharactersOnScene = new System.Collections.Generic.List<cEntityType_Character>();
	public static System.Collections.Generic.List<cEntityType_Battle> m_CharacterData_CurrentCharactersOnScene_AsBattle = new System.Collections.Generic.List<cEntityType_Battle>();

	public static void spawn_CharactersOnMap(int mapIndexIn)
	{
	}

	public static void setCharactersWhereTheyAreSupposedToBeInSchedule()
	{
	}

	public static void setCharacterMapPositionsBasedOnPlaceholders_FromAboutToBeUnloaded_OrGameSave()
	{
	}

	public static void setAllCharacterEntitesInactive(cCharacterData exceptCharacter)
	{
	}

	public static void setAllCharacterLinkedPlaceholders_EntityData(cEntityData entityDataIn, cCharacterData exceptCharacter)
	{
	}

	public static void updateManual()
	{
		// Characters tick once per universal 1000 ms step, not every frame.
		if (cUtil.isUniversalTimeActiveThisFrame_1000ms())
		{
			for (int i = 0; i < mTotal; i++)
			{
				if (mData[i] != null)
				{
					mData[i].updateManual_1000msUniversalTime();
				}
			}
		}
	}
}
