/*
 * Keeps a static table of achievement records and unlocks them on request. A game-specific
 * subclass fills the table in loadDatabase. setArraySize must run first to allocate the table.
 * Each cr call then stores the next record at slot mTotal and increments it, so records must be
 * registered in the order their constructors numbered them. requestProcess turns a one-based enum
 * value into a table index and hands the record to processAchievement, which marks it achieved and
 * forwards it to the Steam platform layer. The notify_ hooks are empty here and left for
 * subclasses to fill in.
 */
using UnityEngine;

public class DBAchievement
{


    /// <summary>
    /// Allocates only while mData is null, so a later call with a different size is ignored; the
    /// first size must cover every cr call.
    /// </summary>
    public static void setArraySize(int sizeIn)
    {
        if (mData == null)
        {
            mData = new cAchievementData[sizeIn];
        }
    }

    /// <summary>
    /// No bounds check, so an index outside 0..Length-1 throws; getSafe returns null in that case
    /// instead.
    /// </summary>
    public static cAchievementData get(int indexIn) { return mData[indexIn]; }
    public static cAchievementData getSafe(int indexIn)
    {

        // This still assumes setArraySize has run; a null mData would throw here.
        if (indexIn >= 0 && indexIn < mData.Length)
        {
            return mData[indexIn];
        }
        return null;
    }


    public static cAchievementData[] mData;
    public static int mTotal = 0;

    public static DBAchievement mInstance;

    public virtual void loadDatabase() { }


    /// <summary>
    /// Registers the record with placeholder name and description strings.
    /// </summary>
    public static void cr(ref cAchievementData achievementDataIn, int requirementInt, string googlePlayIDIn, cReward rewardOnCompletion = null) {
        cr(ref achievementDataIn, requirementInt, "name", "desc", googlePlayIDIn, rewardOnCompletion);
    }
    public static void cr (ref cAchievementData achievementDataIn, int requirementInt, string nameIn, string descriptionIn, string googlePlayIDIn, cReward rewardOnCompletion = null)
    {

        // The constructor numbers records from a static counter, so a mismatch means records were
        // created in a different order from registration. The mismatch is only logged;
        // registration goes on and the index is overwritten with mTotal.
        if (achievementDataIn.mIndexInDatabase != mTotal)
        {
            cUtil.log(cTextCol.red("ERRRORR! AChievement Index is=" + achievementDataIn.mIndexInDatabase.ToString() + " when it should be " + mTotal.ToString() + "! Achievement name=" + nameIn));
        }
        // Registering more records than setArraySize allocated throws here.
        mData[mTotal] = achievementDataIn;
        achievementDataIn.mIndexInDatabase = mTotal;
        achievementDataIn.mName = nameIn;
        achievementDataIn.mDescription = descriptionIn;
        achievementDataIn.mGooglePlayID = googlePlayIDIn;
        achievementDataIn.mRequirementInt = requirementInt;
        achievementDataIn.mRewardOnCompletion = rewardOnCompletion;
        mTotal++;
    }






    //virutal functions to be overridden with own game's database
    public virtual void notify_EnemyKilled(cEntity entityIn, cEntity killerEntityIn) { }
    public virtual void notify_POIComplete(cPOIData p) { }
    public virtual void notify_ObjectDestroyed(cMapObject mapObjectIn, cEntity killerEntityIn){  }
    public virtual void notify_InteractedWithMapObject(cMapObject mapObjectIn, cEntity entityIn) { }
    public virtual void notify_HitSwitch(cSwitchData switchDataIn) { }
    public virtual void notify_ItemAdd(cInventory invIn, cItem newlyAddedItem) { }
    public virtual void notify_ItemCurrencyCount(cEntity entityIn, long quantityIn) { }
    public virtual void notify_ShopBuy(cShopData shopDataIn) { }
    public virtual void notify_ShopSell() { }
    public virtual void notify_LocationFound(cPOIData poiIn) { }
    public virtual void notify_LevelUp(int levelIn) { }
    public virtual void notify_SkillLevelUp(cSkillData skillIn, int skillLevelIn) { }


    public virtual void resetToEmpty_ForNewGame()
    {
        // Only the registered slots, 0..mTotal-1, are cleared.
        for (int a = 0; a < mTotal; a++)
        {
            mData[a].mHasBeenAchieved_OnceAndSaved = false;
            mData[a].mHasBeenAchieved_ThisSession = false;
        }
    }

    public static void requestProcess(DBAchievementTQ.enumAch ach)
    {
        // Enum values sit one above table indices, so an enum value of 3 reads slot 2. An index
        // that falls outside the table gives null from getSafe, which processAchievement ignores.
        int index = (int)ach - 1;
        processAchievement(DBAchievement.getSafe(index), false);
    }
    public static void processAchievement(cAchievementData achievementIn, bool saveGame = true)
    {
        // The session flag makes repeat calls within a session do nothing, so the platform unlock
        // is sent at most once per session for each record, even when the record was already saved
        // as achieved.
        if (achievementIn == null || achievementIn.mHasBeenAchieved_ThisSession)
        {
            return;
        }
        achievementIn.mHasBeenAchieved_ThisSession = true;
        // The unlock is logged only the first time it is ever achieved.
        if (!achievementIn.mHasBeenAchieved_OnceAndSaved)
        {
            cUtil.log("Achievement unlocked! " + achievementIn.mName);
            achievementIn.mHasBeenAchieved_OnceAndSaved = true;
        }

        cSteamPlatform.achievement_Unlock(achievementIn);
    }





}






public class cAchievementData
{
    public int mIndexInDatabase;

    public bool mHasBeenAchieved_OnceAndSaved;
    public bool mHasBeenAchieved_ThisSession;

    public string mName;
    public string mDescription;
    public string mGooglePlayID;

    public int mRequirementInt;
    public cReward mRewardOnCompletion;

    public cAchievementData()
    {
        // Each new record takes the next number from a static counter shared by all instances, and
        // nothing in this class resets it, so creation order fixes the index each record expects
        // in cr.
        mIndexInDatabase = mStaticIndexCounter_InitOnly;
        mStaticIndexCounter_InitOnly++;
    }

    public static int mStaticIndexCounter_InitOnly;

}
