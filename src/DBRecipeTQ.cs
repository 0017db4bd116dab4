/*
 * Holds the recipe database singleton for this game and writes and reads crafting progress as a
 * binary save block. Awake registers the single instance, and loadDatabase sizes the shared
 * DBRecipe arrays. toSaveString writes each recipe's lock flag and creation count, then every
 * active cRecipeActivity with its minigame, reward, buff and item state. parseFromSaveString_
 * reads the same fields back in the same order, claiming free activity slots and looking up
 * recipes and items by database index. The two item helpers hold the per-item record that both
 * directions share, so a field added on one side needs the matching change on the other.
 */
using System;
using System.IO;

public class DBRecipeTQ : DBRecipe
{
    public const int MASTERY_TOTALNEEDED_ALCHEMY = 75;
    public const int MASTERY_TOTALNEEDED_COOKING = 75;
    public const int MASTERY_TOTALNEEDED_SMELTING = 100;

    public const int MASTERY_TOTALNEEDED_WEAPONSMITH = 15;
    public const int MASTERY_TOTALNEEDED_ARMOURSMITH = 15;
    public const int MASTERY_TOTALNEEDED_MAGICEAVING = 15;
    public const int MASTERY_TOTALNEEDED_JEWELERY = 30;


    /// <summary>
    /// A performance function to make it easier to determine if the recipe is a powerup or not. Basically, this data should be attached to an enhancing item via powerGem.
    /// </summary>
    public static bool isPowerUpGem(cRecipeData r, out int itemApplicaitonType)
    {
        // Compares by reference against the skill object that DBSkillTQ.loadDatabase assigns, so
        // the result depends on the skill database having been loaded first.
        if (r.mRelatedSkill == DBSkillTQ.rCraft_JewelSmith)
        {
            itemApplicaitonType = r.mPowerUpGem_ItemApplicationType;
            return true;
        }

        // Callers still get a defined out value when the recipe is not a gem recipe.
        itemApplicaitonType = POWERUPGEM__APPLICATION_NONE;
        return false;
    }

    static int mTierCurrent = -1;
    static int mTierCurrentCount = 0;


    /// <summary>
    /// Registers this object as the shared DBRecipe instance on first wake. Any later copy finds
    /// mInstance already set and destroys itself, so only the first survives, and DontDestroyOnLoad
    /// keeps it across scene loads.
    /// </summary>
    public void Awake()
    {
        if (DBRecipe.mInstance != null)
        {
            Destroy(this);
            return;
        }

        DBRecipe.mInstance = this;
        DontDestroyOnLoad(this);
    }

    public override void loadDatabase()
    {
        // Logs DBRecipe.mTotal afterwards, so the logged total is whatever setArraySize left it
        // at.
        DBRecipe.setArraySize(5);

      cUtil.log("Database Recipe TQ loaded! Total=" + DBRecipe.mTotal);
    }


    /// <summary>
    /// Block layout is: recipe count, then a lock flag and created count per recipe, then the
    /// active-activity count, then one fixed record per active activity. parseFromSaveString_ must
    /// read this back field for field.
    /// </summary>
    public static void toSaveString(BinaryWriter writer)
    {
        writer.Write(mTotal); 

        for (int i = 0; i < mTotal; i++) 
        {
            writer.Write((bool)mData[i].mLock.mIsLocked);
            writer.Write((int)(mData[i].mNumberSuccessfullyCreated));
        }

        //Active Recipe Activities
        int count = 0; 
        // Counts active slots first because the reader needs the count before the records. The
        // second loop applies the same mIsActive test, so the count matches the records written.
        for (int i = 0; i < cRecipeActivity.mRecipeActivityContainerTotal; i++) {
            if (cRecipeActivity.mRecipeActivityContainer[i].mIsActive)
            {
                count++;
            }
        }
        writer.Write((int)count);

        cRecipeActivity r = null;
        for (int i = 0; i < cRecipeActivity.mRecipeActivityContainerTotal; i++)
        {
            r = cRecipeActivity.mRecipeActivityContainer[i];

            if (r.mIsActive)
            {
                writer.Write((Int32)(r.mState));
                writer.Write((bool)(r.mIsCompleteAndNotBeenGUISyncedYet));

                // Map position writes its own fields through its own serializer, mirrored by its
                // parseFromSaveString_.
                r.mMapPosition_Mem.toSaveString(writer);
                writer.Write((int)r.mQuantitySoFar_Int);
                writer.Write((int)r.mQuantityMax);
                writer.Write((int)r.mSourePlayerType_WhoStartedTheCraft);

                writer.Write((float)r.mCurrentOne_Progress);

                // Saves the recipe as its database index rather than its data, so loading resolves
                // it with DBRecipe.get. The recipe order in the database must therefore stay the
                // same between saving and loading.
                writer.Write((int)(r.mRecipe.mIndexInDatabase));

                writer.Write((float)r.mBar_Threshold_TooLow);
                writer.Write((float)r.mBar_Threshold_TooHigh);
                writer.Write((float)r.mMinigamePercChanger.mCurrent);
                writer.Write((float)r.mMinigamePercChanger.mTarget);
                writer.Write((float)r.mMinigame_BaseChanceOfSuccess);
                writer.Write((float)r.mMinigame_CurrentOneChanceOfSuccessMult);
                writer.Write((float)r.mMinigame_CraftSpeedMult);
                writer.Write((float)r.mMinigame_Cursor_MinAmount);
                writer.Write((float)r.mMinigame_CurrentPointsLeft);
                writer.Write((float)r.mMinigame_Cursor_SpeedFluctuationAmount);
          

                writer.Write((float)r.mSkillExpReward_Base);
                writer.Write((float)r.mSkillExpReward_FromAttempts);
                writer.Write((float)r.mSkillExpReward_FromAttempts_GivenThroughout);
                writer.Write((float)r.mSkillExpReward_ExpPerAttemptCalc);

                writer.Write((float)r.mBuff_YieldDoubleChance);
                writer.Write((float)r.mBuff_SuccessRateMult);

                // The starting player type is written a second time here. The reader reads it at
                // both positions, so both writes are needed to keep the layout aligned.
                writer.Write((int)r.mSourePlayerType_WhoStartedTheCraft);

                    //input items
                       toSaveString_Item(r.mRecipeItem_Result, writer);
                       // The result item is written first, outside the ingredient loop. Only the
                       // first mTotalIngredientCount ingredient entries are saved, after their
                       // count.
                       writer.Write((int)(r.mTotalIngredientCount));
                       for (int z=0; z<r.mTotalIngredientCount; z++)
                       {
                           toSaveString_Item(r.mRecipeItem_Ingredients[z], writer);
                       }

                       // Each buff writes its own record, which the reader reads back with
                       // cBuff.parseFromString.
                       writer.Write((int)r.mBuff_UniqueItemBuffsToGiveItem_Total);
                       for (int z=0; z<r.mBuff_UniqueItemBuffsToGiveItem_Total; z++)
                       {
                            r.mBuff_UniqueItemBuffsToGiveItem[z].toSaveString(writer);
                       }
            }
        }
    }

    /// <summary>
    /// Per-item record: an int item database index, two Int64 quantities, an int crafting-window
    /// index, a float points value and a bool. parseFromSaveString_Item reads the same six fields
    /// in this order.
    /// </summary>
    static void toSaveString_Item(cRecipeActivityItem item, BinaryWriter writer)
    {
        writer.Write((int)(item.mItemData.mIndexInDatabase));
        writer.Write((Int64)item.mQuantityCurrent);
        writer.Write((Int64)item.mQuantity_NeededPerEach1RecipeItem);
        writer.Write((int)item.mIndexInCraftingWindow);

        writer.Write((float)item.mPointsPerItem_AtTimeOfStartActivity);
        writer.Write((bool)item.mPointsBased_WeakestFoundCheck); //for easy calculations. sloppy? yes. but at least it's available without needing lots of brain cells working. the reason is because we don't want copy functions, just references.
    }

    /// <summary>
    /// Returns false if any read or lookup throws, such as when the stream ends early. Fields and
    /// activity slots filled before the failure are left as they are.
    /// </summary>
    public static bool parseFromSaveString_(BinaryReader reader)
    {
        try
        {
            int count = reader.ReadInt32();
            // The count comes from the stream, not from mTotal. The log line shows both so a size
            // mismatch between save and database can be spotted.
            cUtil.log("Recipe Total=" + count.ToString() + ", expected=" + mTotal);
            for (int i = 0; i < count; i++)
            {
                // Recipes are restored by position, so entry i in the save goes to mData[i].
                mData[i].mLock.mIsLocked = reader.ReadBoolean();
                mData[i].mNumberSuccessfullyCreated = reader.ReadInt32();
            }

            count = reader.ReadInt32();
            cUtil.log("Total recipe activity =" + count);
            cRecipeActivity ra = null;
            for (int i = 0; i < count; i++)
            {
                // Each saved activity takes a free slot and is marked active before its fields are
                // filled. The slot it lands in need not match the slot it was saved from.
                ra = cRecipeActivity.findFree();
                ra.setActive(true);

                // Reads follow toSaveString's write order exactly. A field read out of step shifts
                // every later value.
                ra.mState = (int)reader.ReadInt32();
                ra.mIsCompleteAndNotBeenGUISyncedYet = reader.ReadBoolean();

                ra.mMapPosition_Mem.parseFromSaveString_(reader);
                ra.mQuantitySoFar_Int = (int)reader.ReadInt32();
                ra.mQuantityMax = (int)reader.ReadInt32();
                ra.mSourePlayerType_WhoStartedTheCraft = (int)reader.ReadInt32();

                ra.mCurrentOne_Progress = (float)reader.ReadSingle();

                // Resolves the saved database index back to a recipe and logs its name. If the
                // lookup returns null, getName throws and the load reports false.
                ra.mRecipe = DBRecipe.get(reader.ReadInt32());
                cUtil.log("RecipeActivity rdata=" + ra.mRecipe.getName());

                ra.mBar_Threshold_TooLow = (float)reader.ReadSingle();
                ra.mBar_Threshold_TooHigh = (float)reader.ReadSingle();
                ra.mMinigamePercChanger.mCurrent = (float)reader.ReadSingle();
                ra.mMinigamePercChanger.mTarget = (float)reader.ReadSingle();
                ra.mMinigame_BaseChanceOfSuccess = (float)reader.ReadSingle();
                ra.mMinigame_CurrentOneChanceOfSuccessMult = (float)reader.ReadSingle();
                ra.mMinigame_CraftSpeedMult = (float)reader.ReadSingle();
                ra.mMinigame_Cursor_MinAmount = (float)reader.ReadSingle();
                ra.mMinigame_CurrentPointsLeft = (float)reader.ReadSingle();
                ra.mMinigame_Cursor_SpeedFluctuationAmount = (float)reader.ReadSingle();


                ra.mSkillExpReward_Base = (float)reader.ReadSingle();
                ra.mSkillExpReward_FromAttempts = (float)reader.ReadSingle();
                ra.mSkillExpReward_FromAttempts_GivenThroughout = (float)reader.ReadSingle();
                ra.mSkillExpReward_ExpPerAttemptCalc = (float)reader.ReadSingle();

                ra.mBuff_YieldDoubleChance = (float)reader.ReadSingle();
                ra.mBuff_SuccessRateMult = (float)reader.ReadSingle();

                // This second read of the starting player type overwrites the value read earlier,
                // matching the second write in toSaveString.
                ra.mSourePlayerType_WhoStartedTheCraft = (int)reader.ReadInt32();

                ////input items
                parseFromSaveString_Item(ra.mRecipeItem_Result, reader);

                ra.mTotalIngredientCount = (int)reader.ReadInt32();
                for (int z = 0; z < ra.mTotalIngredientCount; z++)
                {
                    // Ingredient entries get fresh cRecipeActivityItem objects, while the result
                    // item above is parsed into the object the activity already holds.
                    ra.mRecipeItem_Ingredients[z] = new cRecipeActivityItem();
                    parseFromSaveString_Item(ra.mRecipeItem_Ingredients[z], reader);
                }

                ra.mBuff_UniqueItemBuffsToGiveItem_Total = (int)reader.ReadInt32();

                // Grows the buff array only when the saved total exceeds its length, and adds one
                // spare slot. For example, a saved total of 4 with an array of length 2 resizes it
                // to 5.
                if (ra.mBuff_UniqueItemBuffsToGiveItem_Total > ra.mBuff_UniqueItemBuffsToGiveItem.Length)
                {
                    Array.Resize(ref ra.mBuff_UniqueItemBuffsToGiveItem, ra.mBuff_UniqueItemBuffsToGiveItem_Total + 1);
                }

                for (int z = 0; z < ra.mBuff_UniqueItemBuffsToGiveItem_Total; z++)
                {
                    ra.mBuff_UniqueItemBuffsToGiveItem[z] = new cBuff();
                    ra.mBuff_UniqueItemBuffsToGiveItem[z].parseFromString(reader);
                }
            }



            return true;
        }
        catch
        {
            // Swallows the exception and signals failure to the caller only through the return
            // value.
            return false;
        }


     
    }

    static void parseFromSaveString_Item(cRecipeActivityItem item, BinaryReader reader)
    {
        // Item data is looked up by database index through DBItem.get, so item order must also
        // match the order used when saving.
        item.mItemData = DBItem.get(reader.ReadInt32());
        item.mQuantityCurrent = (Int64)reader.ReadInt64();
        item.mQuantity_NeededPerEach1RecipeItem = (Int64)reader.ReadInt64();
        item.mIndexInCraftingWindow = reader.ReadInt32();
        item.mPointsPerItem_AtTimeOfStartActivity = reader.ReadSingle();
        item.mPointsBased_WeakestFoundCheck = reader.ReadBoolean(); //for easy calculations. sloppy? yes. but at least it's available without needing lots of brain cells working. the reason is because we don't want copy functions, just references.
    }

}
