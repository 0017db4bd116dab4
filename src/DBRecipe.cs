/*
 * Holds the static table of recipe definitions and answers queries over it. setArraySize allocates
 * the table, then cr fills it one recipe at a time. findFromItemArrayData picks the best recipe
 * for the items in the crafting slots: it runs each recipe's doItemsMatch and keeps the winner in
 * a shared cRecipe_FindBestRecipeCriteria. calcTotalRecipesRelatedToSkill lists a skill's recipes,
 * either unsorted from a scan or from a per-skill array that an insertion sort builds once, sized
 * from the count cr keeps on each skill. powerGem_IsCompatibleWithItem checks a power gem's
 * application type against a target item.
 */
using UnityEngine;

public class DBRecipe : MonoBehaviour
{
    /// <summary>
    /// Power gem application types, compared in powerGem_IsCompatibleWithItem; any value other than
    /// NONE, WEAPONONLY or ARMOURONLY is treated as applying to every item.
    /// </summary>
    public const int POWERUPGEM__APPLICATION_NONE = 0;
    public const int POWERUPGEM__APPLICATION_WEAPONONLY = 1;
    public const int POWERUPGEM__APPLICATION_ARMOURONLY = 2;
    public const int POWERUPGEM__APPLICATION_ANY = 3;


    /// <summary>
    /// Recipe base types held in mType; they decide which tie-break rules findFromItemArrayData
    /// applies.
    /// </summary>
    public const int BASETYPE_GENERIC = 0;
    public const int BASETYPE_POINTSBASED = 1;
    public const int CRAFTBUFF_NULL = 0;
    public const int CRAFTBUFF_YIELD = 1;
    public const int CRAFTBUFF_SUCCESSRATE = 2;
    public const int CRAFTBUFF_ELEMENTALBUFF = 3;
    public const int CRAFTBUFF_EXTRAINGREDIENTTHATISREQUIRED = 4;

    /// <summary>
    /// Slots 0 to mTotal - 1 hold registered recipes; cr writes at mTotal and then increments it,
    /// so mTotal is also the next free index.
    /// </summary>
    public static cRecipeData[] mData = null;
    public static int mTotal = 0;
    public static DBRecipe mInstance = null;

    public virtual void loadDatabase()
    {

    }
    public static void resetToEmpty_ForNewGame()
    {
        for (int i = 0; i < mTotal; i++)
        {
            mData[i].resetToEmpty_ForNewGame();
        }
    }
    /// <summary>
    /// Allocates only when no array exists yet, so later calls with another size are ignored; cr
    /// needs this called first with room for every recipe.
    /// </summary>
    public static void setArraySize(int sizeIn)
    {
        if (mData == null)
        {
            mData = new cRecipeData[sizeIn];
        }
    }
    public static cRecipeData get(int indexIn)
    {
        return mData[indexIn];
    }
    /// <summary>
    /// Checks against the array length, not mTotal, so an index inside the array but past the
    /// registered recipes returns an unfilled slot, which is null.
    /// </summary>
    public static cRecipeData getSafe(int indexIn)
    {
        if (indexIn < mData.Length)
        {
            return mData[indexIn];
        }
        return null;
    }







    /// <summary>
    /// Shared scratch result for findFromItemArrayData, reset at the start of each call, so a later
    /// call overwrites the state behind an earlier result.
    /// </summary>
    public static cRecipe_FindBestRecipeCriteria mRecipe_FindBestRecipeCriteria = new cRecipe_FindBestRecipeCriteria();


    /// <summary>
    /// The held winner is shared across both base types, so each candidate is compared with
    /// whatever recipe is held, whichever type it is. pointsCalculatedTotalIn is passed by
    /// reference into every doItemsMatch call.
    /// </summary>
    public static cRecipeData findFromItemArrayData( cWindow_Crafting_ItemDataSlots itemDataSlots, cPlayerData playerDataIn, cSkillData craftSkillIn, cSkill playerSkillIn, ref float pointsCalculatedTotalIn )
    {
        mRecipe_FindBestRecipeCriteria.reset();

        for (int i = 0; i < mTotal; i++)
        {
            bool __doesMatchCraftType = false;
            if ( mData[i].doItemsMatch( itemDataSlots, playerDataIn, craftSkillIn, playerSkillIn, ref pointsCalculatedTotalIn, ref __doesMatchCraftType) == true )
            {

                // Generic: the first match is kept, a locked candidate replaces an unlocked one,
                // and between two locked ones the lower mRelatedSkillLevel wins; an unlocked
                // candidate never displaces a held recipe.
                if ( mData[i].mType == BASETYPE_GENERIC )
                {
                    if (mRecipe_FindBestRecipeCriteria.mRecipeFound == null)
                    {
                        mRecipe_FindBestRecipeCriteria.set( mData[i], __doesMatchCraftType);
                    }
                    else
                    {
                        if (mRecipe_FindBestRecipeCriteria.mRecipeFound.isLocked() == false && mData[i].mLock.mIsLocked )
                        {
                            mRecipe_FindBestRecipeCriteria.set(mData[i], __doesMatchCraftType);
                        }
                        else if (mRecipe_FindBestRecipeCriteria.mRecipeFound.isLocked() == true && mData[i].mLock.mIsLocked && mRecipe_FindBestRecipeCriteria.mRecipeFound.mRelatedSkillLevel > mData[i].mRelatedSkillLevel)
                        {
                            mRecipe_FindBestRecipeCriteria.set(mData[i], __doesMatchCraftType);
                        }
                    }
                }
                else if (mData[i].mType == BASETYPE_POINTSBASED )
                {
                    if (mRecipe_FindBestRecipeCriteria.mRecipeFound == null)
                    {
                        mRecipe_FindBestRecipeCriteria.set(mData[i], __doesMatchCraftType);
                    }
                    else
                    {
                        if (mRecipe_FindBestRecipeCriteria.mDoesMatchCraftType == false)
                        {
                            if (__doesMatchCraftType == true )
                            {
                                mRecipe_FindBestRecipeCriteria.set( mData[i], __doesMatchCraftType);
                            }
                            else
                            {
                                if (mRecipe_FindBestRecipeCriteria.mRecipeFound.mRelatedSkillLevel > mData[i].mRelatedSkillLevel)
                                {
                                    mRecipe_FindBestRecipeCriteria.set(mData[i], __doesMatchCraftType);
                                }
                            }
                        }
                        else
                        {
                            if ( __doesMatchCraftType == true && mRecipe_FindBestRecipeCriteria.mRecipeFound.mRelatedSkillLevel < mData[i].mRelatedSkillLevel)
                            {
                                mRecipe_FindBestRecipeCriteria.set(mData[i], __doesMatchCraftType);
                            }
                        }
                    }
                }

                
            }
        }

        return mRecipe_FindBestRecipeCriteria.mRecipeFound;
    }

    /// <summary>
    /// Returns the count of recipes for the skill and sets recipesOut to them. With zero matches recipesOut
    /// is left unchanged, so callers must use the count and not its length.
    /// </summary>
    public static int calcTotalRecipesRelatedToSkill( cSkillData skillIn, ref cRecipeData[] recipesOut )
    {
        // With caching enabled the sorted array is built once on first request and then shared, so
        // callers receive the skill's own array ordered by skill level.
        if (skillIn.mRecipeData_SortedBySkillLevel_MarkAsEnabled)
        {
            if (skillIn.mRecipeData_SortedBySkillLevel_Optional == null)
            {
                sortBySkill( skillIn );
            }

            recipesOut = skillIn.mRecipeData_SortedBySkillLevel_Optional;
            return recipesOut.Length;

        }
        else
        {
            // Two passes: the first counts matches so the output array can be sized exactly, the
            // second copies them in database order, unsorted.
            int __total = 0;
            for (int i = 0; i < mTotal; i++)
            {
                if (mData[i].mRelatedSkill == skillIn )
                {
                    __total++;
                }
            }

            if ( __total > 0 )
            {

                recipesOut = new cRecipeData[ __total ];

                int __currentCount = 0;
                for (int i = 0; i < mTotal; i++)
                {
                    if (mData[i].mRelatedSkill == skillIn )
                    {
                        recipesOut[__currentCount] = mData[i];
                        __currentCount++;
                    }
                }
            }

            return __total;
        }

    }




    /// <summary>
    /// A null gem, a gem without craft data or a null target gives false. WEAPONONLY needs
    /// isWeapon; ARMOURONLY needs isEquipment and not isWeapon; APPLICATION_ANY or any other value
    /// gives true.
    /// </summary>
    public static bool powerGem_IsCompatibleWithItem( cItemData powerGamIn, cItem targetItemIn )
    {
        if ( powerGamIn == null || powerGamIn.mCraftData_CanBeNull == null || targetItemIn == null)
        {
            return false;
        }

        if (powerGamIn.mCraftData_CanBeNull.mPowerGem_EquipmentApplicationType == POWERUPGEM__APPLICATION_NONE )
        {
            return false;
        }
        else if (powerGamIn.mCraftData_CanBeNull.mPowerGem_EquipmentApplicationType == POWERUPGEM__APPLICATION_WEAPONONLY )
        {
            if ( targetItemIn.mItemData.isWeapon() == true)
            {
                return true;
            }
        }
        else if (powerGamIn.mCraftData_CanBeNull.mPowerGem_EquipmentApplicationType == POWERUPGEM__APPLICATION_ARMOURONLY )
        {
            if (targetItemIn.mItemData.isWeapon() == false && targetItemIn.mItemData.isEquipment() == true )
            {
                return true;
            }
        }
        else
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sizes the array from the count cr keeps for this skill, so it holds exactly the skill's
    /// recipes as long as each was registered through cr, then inserts them one by one.
    /// </summary>
    static void sortBySkill( cSkillData s )
    {
        s.mRecipeData_SortedBySkillLevel_Optional = new cRecipeData[s.mRecipeData_SortedBySkillLevel_Total_AutoCalculated];
        int __size = 0;
        for (int i = 0; i < mTotal; i++)
        {
            if (mData[i].mRelatedSkill == s)
            {
                sortByY_AfterInit_Sub( s.mRecipeData_SortedBySkillLevel_Optional, ref __size, mData[i] );
            }
        }

    }
    /// <summary>
    /// Inserts r before the first entry with a strictly higher level and shifts later entries
    /// right, so equal levels keep registration order. E.g. levels [1,5,5] with count 3: inserting
    /// 3 stops at index 1 and gives [1,3,5,5] with count 4. Needs sorted.Length &gt; count.
    /// </summary>
    static void sortByY_AfterInit_Sub(cRecipeData[] sorted, ref int count, cRecipeData r)
    {
        for (int i = 0; i < count; i++)
        {
            if (r.mRelatedSkillLevel < sorted[i].mRelatedSkillLevel)
            {
                // Force insert at this location
                for (int j = count; j > i; j--)
                {
                    sorted[j] = sorted[j - 1];
                }

                sorted[i] = r;
                count += 1;
                return;
            }
        }

        // No existing item has a higher skill level than this one.
        sorted[count] = r;
        count += 1;
        return;
    }

    /// <summary>
    /// Creates a recipe, stores it at mData[mTotal] and in refIn, and returns it; setArraySize must
    /// already have made room. quantityRequirementsIn is read with the same index as
    /// itemDataIngredients, so it needs at least as many entries.
    /// </summary>
    static public cRecipeData cr( ref cRecipeData refIn, cSkillData relatedSkill, int skillLevelIn, cLock locKIn, bool lockedOnNewGame, bool canBeMadeEvenIfLocked, float difficultyIn, cItemData itemDataResult, cItemData[] itemDataIngredients, int[] quantityRequirementsIn, cItemData[] itemDataIngredients_ExtraThatsFlexible, int itemCraftTypePriorityIn, float pointsRequiredIn, string nameIn = "", int baseTypeIn = BASETYPE_GENERIC, cReward rewardOnMastered = null, int mastery_TotalNeded = 75)
    {

        refIn = new cRecipeData();
        mData[mTotal] = refIn;
        refIn.mIndexInDatabase = mTotal;

        
        refIn.mName = nameIn;
        refIn.mType = baseTypeIn;
        refIn.mRelatedSkill = relatedSkill;
        refIn.mRelatedSkillLevel = skillLevelIn;
        refIn.mDifficulty = difficultyIn;
        refIn.mResult = itemDataResult;

        
        refIn.mLockedOnNewGame = lockedOnNewGame;
        refIn.mTotalNeededForMastery = mastery_TotalNeded;


        // Counts recipes per skill so sortBySkill can size its array.
        if (relatedSkill != null)
        {
            relatedSkill.mRecipeData_SortedBySkillLevel_Total_AutoCalculated += 1;
        }

        // Without an explicit lock, a skill-level requirement lock is built; either way mIsLocked
        // is then overwritten by lockedOnNewGame.
        if (locKIn == null)
        {
            locKIn = cLock.cr_SkillReq(relatedSkill, skillLevelIn, null);
        }
        refIn.mLock = locKIn;
        refIn.mLock.mIsLocked = lockedOnNewGame;
        refIn.mCanBeMadeEvenIfIsLocked = canBeMadeEvenIfLocked;

        if (itemDataIngredients != null)
        {
            refIn.mIngredients = new cRecipeData_Ingredient[itemDataIngredients.Length];
            for (int i = 0; i < itemDataIngredients.Length; i++)
            {
                refIn.mIngredients[i] = new cRecipeData_Ingredient();
                refIn.mIngredients[i].mItemData = itemDataIngredients[i];
                refIn.mIngredients[i].mQuantityNeeded = quantityRequirementsIn[i];

                // An ingredient whose crafting skills lack relatedSkill is only logged; the recipe
                // is still registered.
                if (refIn.mIngredients[i].mItemData.skill_Crafting_Contains(relatedSkill) == false)
                {
                    cUtil.log(cTextCol.red("ERROR! Recipe for " + itemDataResult.getName() + " ingredient hasnt got relevant skill! Ing=" + refIn.mIngredients[i].mItemData.getName() + " skill=" + relatedSkill.getName()));
                }
            }
        }
        if (itemDataIngredients_ExtraThatsFlexible != null)
        {
            refIn.mIngredients_ExtraThatsFlexible = new cRecipeData_Ingredient[itemDataIngredients_ExtraThatsFlexible.Length];
            for (int i = 0; i < itemDataIngredients_ExtraThatsFlexible.Length; i++)
            {
                refIn.mIngredients_ExtraThatsFlexible[i] = new cRecipeData_Ingredient();
                refIn.mIngredients_ExtraThatsFlexible[i].mItemData = itemDataIngredients_ExtraThatsFlexible[i];
                // Each flexible extra needs a quantity of 1.
                refIn.mIngredients_ExtraThatsFlexible[i].mQuantityNeeded = 1;
            }
        }


        refIn.mIngredients_PointsBased_ItemCraftType_Priority = itemCraftTypePriorityIn;
        refIn.mIngredients_PointsBased_PointsRequired = pointsRequiredIn;

        refIn.mRewardOnMastered = rewardOnMastered;
        
        // Incremented last so mIndexInDatabase matches the slot written above.
        mTotal++;

        return refIn;
    }
}
