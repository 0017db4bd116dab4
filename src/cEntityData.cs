/*
 * Holds the per-type settings for an in-game entity: prefab, AI, sprites, audio, combat
 * multipliers, Spine, taming and guide data, along with a few hunting-journal counters that change
 * during play. resetToEmpty_ForNewGame clears those counters and passes the reset on to each drop
 * entry. The other methods answer simple queries from the stored values.
 */
using UnityEngine;

/// <summary>
/// This class holds all the Generic, non-instance specific information
/// for any type of ingame entity.  
/// </summary>
public class cEntityData {

    /// <summary>
    /// The base prefab for this Entity.
    /// </summary>
    [Header("# Core")]
    public GameObject mUniquePrefab;
    public cUniquePrefabData mUniquePrefabData;
    public int mIndexInContainer;
    public int mBaseType;

    //Base Entity Data
    public string mName="";
    public string mSpriteNameGUIOnly="";

    //cBaseEntity
    public byte mCollisionType_Byte;
     
    //cCharacter
    public int mLevel;

    //cCharacterNPC
    [Header("# Artificial Intelligence")]
    public int mAIType;
    public int mAISubRoutineDefault;
    public cItemData mProjectileItemData;
    
    //cCharacterNPC2d
    public float mSpeedMult=1;

    //cCharacterNPC3d
    [Header("# InGame Interactable")]
    public string mSpineSkinName_Base;
    public cElementData mElementMain_CanBeNull;
    public cElementStats mElementStats_DefenceMult_CanBeNull;
    public float mInteractionBubble_OffsetY;

    [Header("# Sprites (2D Mainly)")]
    public Sprite[] mSpriteData;
    public int mShadowOffsetX;
    public int mShadowOffsetY;
    public Sprite mSprite_GUIOnly;

    [Header("# Special")]
    public string mDialogueSpriteName;
    public cSpecialPowerSettings mSpecialPowerSettings;
    public cItemDrop[] mDropData; //items dropped when the creature is hunted.

    [Header("# Audio")]
    public cAudioCollection_Entity mAudioCollection;
    public cAudioClipGroup mSFX_FootStepOverride;
    public cAudioClipGroup mSFX_FootStepSecondary;
    public cAction mAction_OnDeath;

    [Header("# Combat")]
    public cProjectileData_Container mCombatData;
    public cFactionData mFaction;
    public int mStatTHP=10;
    public float mAttackProjectile=10;
    public float mAttackMelee=10;
    public int mDefence=10;
    
    public float mAttackCooldownMult=1;
    public float mLeapingChanceMult=1;
    public float mProjectileChanceMult=1;
    public float mJumpVelocityMult=1;
    public float mTurretSpeed = 1f;
    public int mSpells_ScriptedAttackIndex;
    public int mSpells_AbilityTierAvailableToEntity;
    public float mSpells_ChanceToCast;

    [Header("# Spine")]
    public cSpineHelper_TrackAnimContainer mSpineAnim_OnInit;
    public cSpineHelper_ManualSkin mSpine_ManualSkin;
    public cSpineHelper_HumanNPCSkin mSpine_HumanNPCSkin;

    //Manual Color Change
    [Header("# Color Change")]
    public int mSpriteVarations=1;
    /// <summary>
    /// Defaults to opaque white.
    /// </summary>
    public cColor mRenderColor = new cColor(1, 1, 1, 1);

    //Taming
    [Header("# Taming ")]
    public float mCreature_CaptureDefence;
    
    //HuntingJournal
    [Header("# Hunting/Guide Journal")]
    public bool mHuntingJournal_IncludedInHuntingJournal;
    /// <summary>
    /// Cleared together with mHuntingJournal_HasBeenCaptured by resetToEmpty_ForNewGame.
    /// </summary>
    public int mHuntingJournal_NumberKilled;
    public bool mHuntingJournal_HasBeenCaptured;

    //Misc.
    [Header("# GuideMaker")]
    public cEntityExtension_GuideMaker mExtension_GuideMaker;

    public void resetToEmpty_ForNewGame()
    {
        mHuntingJournal_NumberKilled = 0;
        mHuntingJournal_HasBeenCaptured = false;

        // An entity with no drop array is skipped. Otherwise each drop entry is reset in place.
        if (mDropData != null)
        {
            for (int i = 0; i < mDropData.Length; i++)
                mDropData[i].resetToEmpty_ForNewGame();
        }
    }

    public bool huntingJournal_CanShowDetails(cPlayerData playerDataIn)
    {
        // Details show once the entity has been killed or captured, or while the player is above a
        // level ten below the entity's. For example, an entity at level 25 shows for player level
        // 16 (16 > 15) but not for level 15.
        return (mHuntingJournal_NumberKilled > 0 || mHuntingJournal_HasBeenCaptured || playerDataIn.mLevel > (mLevel - 10));
    }

    public bool captureDefence_CanBeCaptured()
    {
        // A capture defence of zero or below means the creature cannot be captured at all.
        return mCreature_CaptureDefence > 0f;
    }

    public Sprite resolveSprite(float variationIn=0)
    {
        // A null or empty sprite array yields null instead of being indexed.
        if (mSpriteData == null || mSpriteData.Length == 0)
            return null;

        // The index is the variation scaled by mSpriteVarations and truncated. With 3 variations,
        // 0.5 gives index 1 and 0.99 gives index 2. The product must stay below
        // mSpriteData.Length, so callers pass values below 1.
        return mSpriteData[(int)(variationIn * mSpriteVarations)];
    }

}
