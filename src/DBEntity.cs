/*
 * Keeps a static table of entity definitions. setArraySize allocates the main table and the
 * hunting-journal list, and the unique-prefab table when given a positive size, each only once. cr
 * builds each cEntityData from its settings and derives its projectile and melee attack values. It
 * then collects the numbered sprite variants from the game entity atlas and appends the entry to
 * the main table, and to the journal list when flagged. uniquePrefab_ResolveFromPrefab keeps one
 * cUniquePrefabData per prefab, and resetToEmpty_ForNewGame resets every entry registered so far.
 */
using UnityEngine;
using UnityEngine.U2D;
using Spine;


public class DBEntity
{
    public const int BASETYPE_GROUNDBASED = 0, BASETYPE_FLYING = 1, BASETYPE_SWIMMING = 2;
    public static cEntityData[] mData = null;
    public static int mTotal = 0;
    public static DBEntity mInstance = null;
    /// <summary>
    /// Scratch buffer reused by every cr call to gather sprites before their count is known. Its 30
    /// slots bound how many consecutive variants one sprite name may have.
    /// </summary>
    private static Sprite[] mSpritesForLoading = new Sprite[30];
    private static int mSpriteVariations = 0;


    /////---------for additive prefab loading in actual gameplay---------/////
    public static cUniquePrefabData[] mUniquePrefabData = null;
    public static int mUniquePrefabData_Total = 0;
    public static int mUniquePrefabData_DefaultSize = 10;

    public static Sprite mSprite_CreatureGUIOnly_Dead = null;


    public static cAudioCollection_Entity mDefaultAudioCollection;
    public static cEntityData[] mEntityData_PlayerStartingDataArray;
    public static cEntityData[] mHuntingJournal_OrderedEntityData = null;
    public static int mHuntingJournal_OrderedEntityData_Total = 0;
    public static cSummonEntityDataCollection[] mSummonEntityDataCollection = null;//this will be defined at DB.

    public virtual void loadDatabase() { }
    public static void setArraySize(int sizeIn, int unqiuePrefabDataSizeIn)
    {
        // Each table is allocated only while still null, so repeated calls keep the existing
        // tables. The journal list gets the same size as the main table because every entity could
        // be included.
        if (mData == null)
        {
            mData = new cEntityData[sizeIn];
        }
        if (mHuntingJournal_OrderedEntityData == null)
        {
            mHuntingJournal_OrderedEntityData = new cEntityData[sizeIn];
        }
        // A size of zero or less leaves the prefab table null, so uniquePrefab_ResolveFromPrefab
        // then has no storage to add to.
        if (mUniquePrefabData == null && unqiuePrefabDataSizeIn > 0)
        {
            mUniquePrefabData = new cUniquePrefabData[unqiuePrefabDataSizeIn];
        }
    }
    public static cEntityData get(int indexIn)
    {
        return mData[indexIn];
    }
    public static cEntityData getSafe(int indexIn)
    {
        // As with elements, only the upper bound is checked, and unfilled slots return null.
        if (indexIn < mData.Length)
        {
            return mData[indexIn];
        }
        return null;
    }
    public static cEntityData getSafe(DBEntityTQ.entityEnum enumIn)
    {
        // Despite the name, nothing is checked here: the enum value is used directly as the index.
        return mData[(int)enumIn];
    }
    public static cEntityData getSafe_HuntingJournal(int indexIn)
    {
        // Bounded by the filled count rather than the array length, so empty slots are never
        // returned.
        if (mHuntingJournal_OrderedEntityData == null || indexIn < 0 || indexIn >= mHuntingJournal_OrderedEntityData_Total)
        {
            return null;
        }
        return mHuntingJournal_OrderedEntityData[indexIn];
    }
    public virtual void applySkinColor_NPC(cEntity entityIn, int skinColIndexIn) { }
    public virtual void applySkinColor_Player(cEntity entityIn) { }
    public static void resetToEmpty_ForNewGame()
    {
        // Only entries created through cr, those below mTotal, are reset.
        for (int a = 0; a < mTotal; a++)
        {
            mData[a].resetToEmpty_ForNewGame();
        }
    }

    public static cUniquePrefabData uniquePrefab_ResolveFromPrefab(GameObject prefabIn, int arraySizeInIfNew = 20)
    {
        //check within database.
        for (int a = 0; a < mUniquePrefabData_Total; a++)
        {
            // Linear search that compares prefabs by reference.
            if (mUniquePrefabData[a].mPrefab == prefabIn)
            {
                return mUniquePrefabData[a];
            }
        }

        //not found, so lets add one:
        cUniquePrefabData prefabDataR = new cUniquePrefabData(mUniquePrefabData_Total);
        // On a miss, the new entry takes the next free slot, and its own index is that slot. The
        // table never grows, so setArraySize must have left room for it.
        mUniquePrefabData[mUniquePrefabData_Total] = prefabDataR;
        mUniquePrefabData_Total++;
        prefabDataR.mPrefab = prefabIn;
        prefabDataR.init_AsEntity(arraySizeInIfNew);
        // A null prefab counts as not Spine-based. Otherwise the flag depends on whether a
        // SkeletonAnimation component is present.
        prefabDataR.mIsSpineBased = prefabIn != null ? prefabIn.GetComponent<Spine.Unity.SkeletonAnimation>() != null : false;
        return prefabDataR;
    }
    public static void cr(ref cEntityData refIn, bool isBoss, cItemDrop[] dropIn, string spriteNameIn,
        int shadowOffsetX = 0, int shadowOffsetY = 0, float speedMultIn = 1.0f, int levelIn = 1, int baseTypeIn = BASETYPE_GROUNDBASED,
        int aiTypeIn = 0, cItemData projectileItemDataIn = null,
        float projectileChanceMultIn = 1.0f, float leapChanceMultIn_0ForNone = 1.0f, bool isPlayerIn_NOTUSEDYET = false, cAudioCollection_Entity audioCollectionIn = null,
        cAction action_OnDeathIn = null, float jumpVelocityMultIn = 1.0f, cSpecialPowerSettings specialPowerSettingsIn = null, string nameIn = null,
        float turretSpeedIn = 1.0f, string dialogueSpriteNameIn = null, float attackCooldownMult = 1.0f, GameObject prefabIn = null,
        cUniquePrefabData uniquePrefabDataIn = null, string spineSkinName_Base = null, cProjectileData_Container combatDataIn = null, cSpineHelper_TrackAnimContainer spineAnim_OnInit = null,
        cSpineHelper_ManualSkin_Data[] manualSkinDataIn = null, cFactionData factionIn = null, string entitySprite_GUIONLY = null, bool includeInHuntingJournal = false)
    {
        // setArraySize must run first. mTotal supplies both the slot and mIndexInContainer, so the
        // order of cr calls fixes each entity's index.
        refIn = new cEntityData();
        mData[mTotal] = refIn;
        refIn.mBaseType = baseTypeIn;
        refIn.mIndexInContainer = mTotal;
        refIn.mShadowOffsetX = shadowOffsetX;
        refIn.mShadowOffsetY = shadowOffsetY;
        refIn.mAIType = aiTypeIn;
        refIn.mAction_OnDeath = action_OnDeathIn;
        refIn.mProjectileItemData = projectileItemDataIn;
        refIn.mProjectileChanceMult = projectileChanceMultIn;
        refIn.mLeapingChanceMult = leapChanceMultIn_0ForNone;
        refIn.mDropData = dropIn;
        refIn.mLevel = levelIn;
        refIn.mSpeedMult = speedMultIn;
        // A null collection falls back to mDefaultAudioCollection, which must be assigned before
        // cr runs for the fallback to hold anything.
        refIn.mAudioCollection = audioCollectionIn == null ? mDefaultAudioCollection : audioCollectionIn;
        refIn.mSpecialPowerSettings = specialPowerSettingsIn;
        refIn.mTurretSpeed = turretSpeedIn;
        refIn.mDialogueSpriteName = dialogueSpriteNameIn;
        refIn.mAttackCooldownMult = attackCooldownMult;
        refIn.mUniquePrefab = prefabIn;
        refIn.mUniquePrefabData = uniquePrefabDataIn;
        refIn.mSpineSkinName_Base = spineSkinName_Base;
        refIn.mCombatData = combatDataIn;
        refIn.mSpineAnim_OnInit = spineAnim_OnInit;
        refIn.mFaction = factionIn;
        refIn.mSpriteNameGUIOnly = entitySprite_GUIONLY;

        if (manualSkinDataIn != null)
        {
            refIn.mSpine_ManualSkin = new cSpineHelper_ManualSkin(manualSkinDataIn);
        }


        refIn.mJumpVelocityMult = jumpVelocityMultIn;
        // The melee formula's name says the projectile value must be calculated first, so these
        // two calls must keep this order.
        refIn.mAttackProjectile = cFormulaManager.mInstance.calcEntityDataAttack_Enemy_Projectile_InitialStoredIntoEntityData(refIn);
        refIn.mAttackMelee = cFormulaManager.mInstance.calcEntityDataAttack_Enemy_Melee_InitialStoredIntoEntityData_ENSURECALCPROJECTILEFIRST(refIn);


        ///----load all the sprite variation----///
        mSpriteVariations = 0;//reset

        SpriteAtlas spriteAtlasR = cGameSettings.mSpriteAtlas_GameEntity;
        // With no atlas, the count stays 0 and the entity gets an empty sprite array.
        if (spriteAtlasR != null)
        {
            while (true)
            {
                // Numbers below 10 get a leading zero: for a name "x" the lookups run "x_00"
                // through "x_09", then "x_10".
                if (mSpriteVariations < 10)//string index format
                {
                    mSpritesForLoading[mSpriteVariations] = spriteAtlasR.GetSprite(spriteNameIn + "_0" + mSpriteVariations);
                }
                else
                {
                    mSpritesForLoading[mSpriteVariations] = spriteAtlasR.GetSprite(spriteNameIn + "_" + mSpriteVariations);
                }

                // The search stops at the first missing number, so a set with _00, _01 and _03
                // yields only two variants.
                if (mSpritesForLoading[mSpriteVariations] != null)//proceed
                {
                    mSpriteVariations++;
                }
                else//end of sprite variation
                {
                    break;
                }
            }
        }

        // Exactly the found count is copied out of the shared buffer, because the next cr call
        // overwrites that buffer.
        refIn.mSpriteData = new Sprite[mSpriteVariations];
        refIn.mSpriteVarations = mSpriteVariations;
        for (int a = 0; a < mSpriteVariations; a++)
        {
            refIn.mSpriteData[a] = mSpritesForLoading[a];
        }
        
        // Without nameIn, mName keeps whatever value cEntityData starts with.
        if (nameIn != null) { refIn.mName = nameIn; }
        refIn.mHuntingJournal_IncludedInHuntingJournal = includeInHuntingJournal;
        // Journal order follows the order of cr calls, and included entries fill the list with no
        // gaps.
        if (includeInHuntingJournal) {
            mHuntingJournal_OrderedEntityData[mHuntingJournal_OrderedEntityData_Total] = refIn;
            mHuntingJournal_OrderedEntityData_Total++;
        }
        mTotal++;
    }
}
