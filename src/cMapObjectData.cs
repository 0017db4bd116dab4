/*
 * Describes one kind of map object: its sprites, Spine skin, base and sub type, combat, audio,
 * drops, collision and offset settings. The setters assign fields and return the same instance, so
 * definitions can be chained in one expression. Other code reads sprites through resolveSprite and
 * names through the two getName methods.
 */
using UnityEngine;


public class cMapObjectData
{
	public cUniquePrefabData mUniquePrefabData;

	public int mIndexInContainer;

	public string mName;

	public string mSpineSkinName = "";

	public string mSpriteFileName;

	public float mStatTHP = 1f;

	public int mBaseType;

	public int mSubType;

	public int mVisibleBlockType;

	public bool mIsInteractive;

	public bool mContainsFlagInfo;

	public bool mIsFloorItem;

	public float mMiscDirection;

	public float m2DRPG_OffsetZ;

	public float m2DRPG_PlacementWhenLoadOffsetX;

	public float m2DRPG_PlacementWhenLoadOffsetY;

	/// <summary>
	/// Starts at -1; setAudioAmbient replaces it together with the volume multiplier.
	/// </summary>
	public int mAudioAmbienceType = -1;

	public float mAudioAmbienceType_VolMult = 1f;

	public cAudioCollection_MapObject mAudioCollection;

	public cColor mColor_SpecialUse;

	public float mCollider_SpecialUseSizeMultiplier = 1f;

	public bool mCollision_DoesChangeVaryingOnState;

	public int mCollision_NumberOfTilesToSetAsPathFindingCollision_X;

	public byte mCombat_ScriptedAttack;

	public float mCombat_AttackMult = 1f;

	public float mCustomInteractionOffsetX;

	public float mCustomInteractionOffsetY;

	public cProjectileData mCombat_ProjectileData;

	public cItemData mCombat_ProjectileItemData;

	public cItemDrop[] mDropData;

	public Sprite[] mSpriteData;

	public int mSpriteVarations;

	public byte mFlipType;

	public cSpineHelper_TrackAnimContainer mSpineAnim_OnInit;

	public cAction mAction_OnInteractionExtra;

	/// <summary>
	/// Scales the variation by mSpriteVarations and truncates toward zero to get the index, so 0.5
	/// with 4 variations picks mSpriteData[2] and 0 always picks the first sprite.
	/// </summary>
	public Sprite resolveSprite(float variationIn = 0f)
	{
		return mSpriteData[(int)(variationIn * (float)mSpriteVarations)];
	}

	/// <summary>
	/// Wraps the colour-tagged name from cTextCol in single quotes, while
	/// getName_WithoutQuotes_NoColour returns mName as stored.
	/// </summary>
	public string getName()
	{
		return "'" + cTextCol.mapObjectName(mName) + "'";
	}

	public string getName_WithoutQuotes_NoColour()
	{
		return mName;
	}

	/// <summary>
	/// Only BASETYPE_LADDER_D and BASETYPE_POIDISCOVER_INVISIBLE answer true; every other base type
	/// answers false.
	/// </summary>
	public bool potentiallyHasPOIDiscoveryInfo()
	{
		if (mBaseType == DBMapObject.BASETYPE_LADDER_D)
		{
			return true;
		}
		if (mBaseType == DBMapObject.BASETYPE_POIDISCOVER_INVISIBLE)
		{
			return true;
		}
		return false;
	}

	public cMapObjectData setCollider_SpecialUseSizeMultiplier(float valIn)
	{
		mCollider_SpecialUseSizeMultiplier = valIn;
		return this;
	}

	public cMapObjectData setScriptedAttack(byte scriptedAttackIn, cProjectileData projectileDataIn)
	{
		mCombat_ScriptedAttack = scriptedAttackIn;
		mCombat_ProjectileData = projectileDataIn;
		return this;
	}

	/// <summary>
	/// Builds a fresh collection from the use group and the optional break group, with null as its
	/// third argument, replacing any earlier collection.
	/// </summary>
	public cMapObjectData setAudio(cAudioClipGroup use, cAudioClipGroup breakIn = null)
	{
		mAudioCollection = new cAudioCollection_MapObject(use, breakIn, null);
		return this;
	}

	public cMapObjectData setAudio(cAudioCollection_MapObject collectionIn)
	{
		mAudioCollection = collectionIn;
		return this;
	}

	public cMapObjectData setAudioAmbient(int typeIn, float volPointsMultIn = 1f)
	{
		mAudioAmbienceType = typeIn;
		mAudioAmbienceType_VolMult = volPointsMultIn;
		return this;
	}
}
