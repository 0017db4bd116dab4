/// <summary>
/// Describes one lock: a typed requirement held in generic int and float slots, whether it is
/// locked, an optional action for when it unlocks and an optional child lock that forms a chain.
/// The static cr_ factories choose which slots hold what and all build through the private cr. The
/// copy constructor and the setAll methods walk the child chain recursively.
/// </summary>
public class cLock {

    public int mIndexInDatabase;

    public string mName;
    public string mDescription_;

    public int mLockType;
    public int mRequirementInt1;
    public int mRequirementInt2;
    public float mRequirementFloat1;
    public float mRequirementFloat2;

    /// <summary>
    /// Can be set only by cr or the copy constructor; every factory here passes true.
    /// </summary>
    private bool mPermanentlyUnlockedWhenFirstUnlocked = true; //This chest/door/locked thing will always remain unlocked even after the prerequired tasks are left again.

    public bool mAlwaysCheckLock_IsUnlockedStoredElsewhereInGame = false;
    public bool mIsLocked = true;
    public cAction mActionWhenUnlocked;
    
    public cLock mChildLock; //if set, this must also be set/unlocked aswell

    public cLock() { }

    /// <summary>
    /// Builds a new copy of the child chain, so locking or unlocking the copy leaves the source's
    /// chain alone; mActionWhenUnlocked is the same object reference in both.
    /// </summary>
    public cLock(cLock copyIn) {
        mIndexInDatabase = copyIn.mIndexInDatabase;
        mName = copyIn.mName;
        mDescription_ = copyIn.mDescription_;
        mLockType = copyIn.mLockType;
        mRequirementInt1 = copyIn.mRequirementInt1;
        mRequirementInt2 = copyIn.mRequirementInt2;
        mRequirementFloat1 = copyIn.mRequirementFloat1;
        mRequirementFloat2 = copyIn.mRequirementFloat2;
        mAlwaysCheckLock_IsUnlockedStoredElsewhereInGame = copyIn.mAlwaysCheckLock_IsUnlockedStoredElsewhereInGame;
        mIsLocked = copyIn.mIsLocked;
        mPermanentlyUnlockedWhenFirstUnlocked = copyIn.mPermanentlyUnlockedWhenFirstUnlocked;
        mActionWhenUnlocked = copyIn.mActionWhenUnlocked;
        
        if (copyIn.mChildLock != null) {
            mChildLock = new cLock(copyIn.mChildLock);
        }
    }

    /// <summary>
    /// Recurses down the chain, so one call changes the whole chain; setAll___UNLocked does the
    /// same with false.
    /// </summary>
    public void setAllLocked() {
        mIsLocked = true;
        if (mChildLock != null) {
            mChildLock.setAllLocked();
        }
    }
    public void setAll___UNLocked() {
        mIsLocked = false;
        if (mChildLock != null) {
            mChildLock.setAll___UNLocked();
        }
    }


    public static cLock cr_ItemReq(cItemData itemDataIn, int quantityIn = 1, string nameIn = null, string descriptionIn = null, cAction actionOnUnlockedIn = null) {
        // Int1 holds the item's database index and Int2 the quantity; for example, a quantity of 3
        // stores 3 in mRequirementInt2.
        return cr(LOCKTYPE_ITEM_REQUIREMENT, itemDataIn.mIndexInDatabase, quantityIn, 0, 0, nameIn, descriptionIn, actionOnUnlockedIn);
    }
    public static cLock cr_StageComplete(int stageIndexIn) {
        // Only Int1 is used, holding the stage index.
        return cr(LOCKTYPE_STAGE_COMPLETE, stageIndexIn);
    }
    public static cLock cr_WaitGeneric() {
        return cr(LOCKTYPE_WAIT_GENERIC);
    }
    public static cLock cr_CraftExperiment() {
        return cr(LOCKTYPE_CRAFT_EXPERIMENT);
    }
    public static cLock cr_AbilityCoinCost(int costIn, cLock childLockIn = null) {
        // Int1 holds the coin cost; an optional child lock adds a second requirement.
        return cr(LOCKTYPE_ABILITYCOINCOST, costIn, 0, 0, 0, null, null, null, true, childLockIn);
    }
    public static cLock cr_PlayerLevel(int levelIn, cAction actionOnUnlockedIn = null, cLock childLockIn = null, string nameIn = null, string descriptionIn = null) {
        return cr(LOCKTYPE_PLAYER_LEVEL, levelIn, 0, 0, 0, nameIn, descriptionIn, actionOnUnlockedIn, true, childLockIn);
    }
    public static cLock cr_Attribute_STR(int valIn, cLock childLockIn = null) {
        // Int1 names which attribute is checked and Int2 holds the required value; the four
        // factories below differ only in that attribute id.
        return cr(LOCKTYPE_ATTRIBUTE_REQUIREMENT, cGameSettings.ATTRIBUTE_STR, valIn, 0, 0, null, null, null, true, childLockIn);
    }
    public static cLock cr_Attribute_DEX(int valIn, cLock childLockIn = null) {
        return cr(LOCKTYPE_ATTRIBUTE_REQUIREMENT, cGameSettings.ATTRIBUTE_DEX, valIn, 0, 0, null, null, null, true, childLockIn);
    }
    public static cLock cr_Attribute_END(int valIn, cLock childLockIn = null) {
        return cr(LOCKTYPE_ATTRIBUTE_REQUIREMENT, cGameSettings.ATTRIBUTE_END, valIn, 0, 0, null, null, null, true, childLockIn);
    }
    public static cLock cr_Attribute_ITL(int valIn, cLock childLockIn = null) {
        return cr(LOCKTYPE_ATTRIBUTE_REQUIREMENT, cGameSettings.ATTRIBUTE_ITL, valIn, 0, 0, null, null, null, true, childLockIn);
    }
    public static cLock cr_Attribute_WIS(int valIn, cLock childLockIn = null) {
        return cr(LOCKTYPE_ATTRIBUTE_REQUIREMENT, cGameSettings.ATTRIBUTE_WIS, valIn, 0, 0, null, null, null, true, childLockIn);
    }
    public static cLock cr_SkillReq(cSkillData skillIn, int reqIn, cLock childLockIn = null) {
        // Int1 holds the skill's database index and Int2 the required skill level.
        return cr(LOCKTYPE_PLAYER_SKILL_LEVEL, skillIn.mIndexInDatabase, reqIn, 0, 0, null, null, null, true, childLockIn);
    }

    
    /// <summary>
    /// Type codes stored in mLockType; each factory fixes which code is used and how the
    /// requirement slots are read.
    /// </summary>
    public const int LOCKTYPE_PLAYER_LEVEL = 1;
    public const int LOCKTYPE_ITEM_REQUIREMENT = 2;
    public const int LOCKTYPE_STAGE_COMPLETE = 3;
    public const int LOCKTYPE_PLAYER_SKILL_LEVEL = 4;
    public const int LOCKTYPE_CRAFT_EXPERIMENT = 6;
    public const int LOCKTYPE_ABILITYCOINCOST = 7;
    public const int LOCKTYPE_ATTRIBUTE_REQUIREMENT = 8;

    /// <summary>
    /// This code stands apart from the small numbers above and takes no requirement values.
    /// </summary>
    public const int LOCKTYPE_WAIT_GENERIC = 200;

    /// <summary>
    /// Every field left out falls back to the defaults here: zero requirements, null texts, no
    /// action or child, and permanent unlocking on.
    /// </summary>
    private static cLock cr(int lockTypeIn, int reqInt1 = 0, int reqInt2 = 0, float reqFloat1 = 0, float reqFloat2 = 0, string nameIn = null, string descriptionIn = null, cAction actionWhenUnlockedIn = null, bool permanentlyUnlockedWhenFirstUnlocked = true, cLock childLock = null) {
        return new cLock() {
            mLockType = lockTypeIn,
            mRequirementInt1 = reqInt1,
            mRequirementInt2 = reqInt2,
            mRequirementFloat1 = reqFloat1,
            mRequirementFloat2 = reqFloat2,
            mName = nameIn,
            mDescription_ = descriptionIn,
            mPermanentlyUnlockedWhenFirstUnlocked = permanentlyUnlockedWhenFirstUnlocked,
            mActionWhenUnlocked = actionWhenUnlockedIn,
            mChildLock = childLock,
        };
    }
}
