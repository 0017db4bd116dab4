/*
 * Keeps a static table of ability definitions and the categories that group them into pages.
 * setArraySize must run before any registration. cr and crCategory then fill the arrays in call
 * order, and mTotal and mTotal_CategoryData count the filled slots. Each ability records its slot
 * number, and the per-player lock state is read from a bool array on the player at that same slot.
 * Parent links between abilities gate unlocking: while an ability's parent is still locked, it
 * cannot be unlocked. loadDatabase is an empty virtual hook here.
 */
using UnityEngine;

public class DBAbility {
	public const int BASETYPE_PASSIVE = 0;
	public const int BASETYPE_SPELL = 1;
	public const int BASETYPE_ABILITY_NONMAGICAL = 2;
	
	public const int PASSIVETYPE_THP_MULT = 1;
	public const int PASSIVETYPE_PHYSICAL_ATTACK_MULT = 2;
	public const int PASSIVETYPE_PHYSICAL_DEFENCE_MULT = 3;
	public const int PASSIVETYPE_MOVEMENT_SPEED = 4;
	public const int PASSIVETYPE_CREATURE_CAPTURING = 5;
	public const int PASSIVETYPE_CREATURE_RAISING = 6;
	public const int PASSIVETYPE_CRAFTMANSHIP = 7;
	public const int PASSIVETYPE_AUTOIDENTIFY = 8;

	/// <summary>
	/// Only the first mTotal slots are filled, but getSafe and getNameSafe check against
	/// mData.Length. An index inside the capacity but past mTotal passes their check and reaches an
	/// empty slot, which getSafe returns as null.
	/// </summary>
	public static cAbilityData[] mData = null;
	public static cAbilityCategory[] mCategoryData = null;
	public static cAbilityData[] mUseableSpellsForPlayerAI_Generic = null;
	public static cAbilityData[] mUseableSpellsForPlayerAI_Healing = null;
	public static cAbilityData[] mUseableSpellsForPlayerAI_Creature = null;
	
	public static int mTotal = 0;
	public static int mTotal_CategoryData = 0;
	public static DBAbility mInstance = null;

	public virtual void loadDatabase() {
	}

	/// <summary>
	/// Each array is allocated only while it is still null, so a second call with other sizes keeps
	/// the first arrays. The sizes must cover every later cr and crCategory call, because those
	/// write at the running count and never grow the arrays.
	/// </summary>
	public static void setArraySize(int sizeIn, int categorySizeIn) {
		if (mData == null) {
			mData = new cAbilityData[sizeIn];
		}
		if (mCategoryData == null) {
			mCategoryData = new cAbilityCategory[categorySizeIn];
		}
	}
	
	/// <summary>
	/// There is no bounds check, so an index outside the array throws IndexOutOfRangeException.
	/// </summary>
	public static cAbilityData get(int indexIn) {
		return mData[indexIn];
	}
	
	public static cAbilityData getSafe(int indexIn) {
		if ((indexIn >= 0) && (indexIn < mData.Length)) {
			return mData[indexIn];
		}
		return null;
	}
	
	/// <summary>
	/// Scans only registered entries and compares each mNameOriginal by plain string equality. With
	/// duplicate names the lowest slot wins, and null is returned when nothing matches.
	/// </summary>
	public static cAbilityData getFromName(string nameIn) {
		for (int i = 0; i < mTotal; i ++) {
			if (mData[i].mLanguage.mNameOriginal == nameIn) {
				return mData[i];
			}
		}
		return null;
	}
	
	public static string getNameSafe(int indexIn) {
		if ((indexIn >= 0) && (indexIn < mData.Length)) {
			return mData[indexIn].getName();
		}
		return "Null abilit";
	}


    /// <summary>
    /// Numbers the pages of all categories as one flat sequence in category order. With categories
    /// of 2 and 3 pages, index 3 resolves to the second category's page 1, and maxPages becomes 5.
    /// The loops keep counting after a match, so maxPages is always the full total. If the index is
    /// out of range, c and p keep whatever the caller passed in.
    /// </summary>
    public static void resolveAbilityCategoryFromPageIndex_AndGetMaxPagesToo(int currentPageIndexIn, ref cAbilityCategory c, ref cAbilityCategoryPage p, ref int maxPages) {
        int alcTotalPages = 0;
        for (int cat = 0; cat < mTotal_CategoryData; cat ++) {
            for (int page = 0; page < mCategoryData[cat].mTotalPages; page ++) {
                if (alcTotalPages == currentPageIndexIn) {
                    c = mCategoryData[cat];
                    p = mCategoryData[cat].mPages[page];
                }
                alcTotalPages ++;
            }
        }
        maxPages = alcTotalPages;
    }
    
	/// <summary>
	/// Picks a random start index, then walks forward with wraparound and returns the first
	/// unlocked entry, checking each element once. With length 4 and start 2 it checks 2, 3, 0, 1.
	/// It returns null for a null array, for an array where every entry is locked, and for an empty
	/// array, where the loop never runs.
	/// </summary>
	public static cAbilityData getRandomAbility(cPlayerData p, cAbilityData[] a) {
		if (a == null) {
			return null;
		}
		
		int count = cUtil.randomInt(a.Length);
		for (int i = 0; i < a.Length; i ++) {
			if (a[count].isLocked(p) == false) {
				return a[count];
			}
			count ++;
			if (count >= a.Length) {
				count = 0;
			}
		}
		return null;
	}

	public static void resetToEmpty_ForNewGame() {
		for (int i = 0; i < mTotal; i ++) {
			mData[i].resetToEmpty_ForNewGame();
		}
	}

	/// <summary>
	/// The parent is checked before the lock request, so a child whose parent is still locked fails
	/// without calling cGameChanger. Unlike the overload below, this one accepts a null ability and
	/// returns false for it.
	/// </summary>
	public static bool canUnlockAbility(cPlayerData p, cAbilityData ab) {
		if (ab == null) {
			return false;
		}
		if (ab.mParentAbility != null) {
			if (ab.mParentAbility.isLocked(p)) {
				return false;
			}
		}
		if (cGameChanger.lock_RequestUnlock_ReturnTrueForUnlocked(ab.mLock_ActualValueStoredInPlayerData, p.mLinkedEntity, true, false) == false) {
			return false;
		}
		
		return true;
	}

	public static bool canUnlockAbility(cPlayerData p, cAbilityData ab, ref string errorStringIn) {
		// With the cheat flag set, every check is skipped and the ability can always be unlocked.
		if (cGameSettings.CHEAT_IMMORTAL) {
			return true;
		}
		
		// This overload dereferences ab without a null check, so callers must pass a registered
		// ability.
		if (ab.mParentAbility != null) {
			if (ab.mParentAbility.isLocked(p)) {
				// Only failure paths write the message: this parent case here, and the lock
				// request below, which receives the same ref.
				errorStringIn = cLanguage.ABILITY_LOCK_CHECKING_ERROR__UNLOCK_PARENT_FIRST(ab.mParentAbility);
				return false;
			}
		}
		
        if (cGameChanger.lock_RequestUnlock_ReturnTrueForUnlocked(ab.mLock_ActualValueStoredInPlayerData, p.mLinkedEntity, true, false, ref errorStringIn) == false) {
            return false;
        }
        
		return true;
	}

    /// <summary>
    /// Registers an already constructed object at slot mTotal and copies every argument into it.
    /// Unlike crCategory, refIn is not replaced through the ref. lockIn must be non-null, because a
    /// flag is written on it right after it is stored.
    /// </summary>
    public static void cr(ref cAbilityData refIn, 
            int baseTypeIn, int subTypeIn, 
            cAbilityTargetingData targetingDataIn,
            int scriptedAttackIn,
            int tierIn, 
            cAbilityCategory categoryIn,
			cSkillData skillDataIn,
			cSkillData skillData_ExtraIn,
            cLanguageContainer languageIn,
			cLock lockIn,
            float potencyIn, 
            float cooldownIn, 
            float manaCostIn, 
            float staminaCostIn, 
            cStatusData statusDataIn, 
            cProjectileData projectileDataIn, 
            string spriteNameIn,
			bool onUse_RemoveStealthFromUser,
            bool mount_CanBeUsedOnMount,
            cAction actionOnProcess = null) {
        mData[mTotal] = refIn;
        // isLocked indexes the player's lock array with this value, so it must equal the slot the
        // ability occupies in mData.
        refIn.mIndexInDatabase = mTotal;
		refIn.mBaseType = baseTypeIn;
		refIn.mSubType = subTypeIn;
		refIn.mTargetingData = targetingDataIn;
		refIn.mScriptedAttack = scriptedAttackIn;
		refIn.mTier = tierIn;
        refIn.mAbilityCategory = categoryIn;
		refIn.mSkillData = skillDataIn;
		refIn.mSkillData_Extra = skillData_ExtraIn;
		refIn.mLanguage = languageIn;
		refIn.mPotency = potencyIn;
		refIn.mLinkedStatusData = statusDataIn;
		refIn.mLinkedProjectileData = projectileDataIn;
		refIn.mCooldown_DelayMS = cooldownIn;
		refIn.mCost_Mana = manaCostIn;
		refIn.mCost_Stamina = staminaCostIn;
		refIn.mOnUse_RemoveStealthFromUser = onUse_RemoveStealthFromUser;
        refIn.mMount_CanBeUsedOnMount = mount_CanBeUsedOnMount;
        refIn.mActionOnProcess = actionOnProcess;
        refIn.mLock_ActualValueStoredInPlayerData = lockIn;
        // The flag is written on the lockIn object itself, so any other ability registered with
        // the same cLock instance shares it.
        refIn.mLock_ActualValueStoredInPlayerData.mAlwaysCheckLock_IsUnlockedStoredElsewhereInGame = true;
        
        // If the icon atlas is not loaded yet, mSprite stays null.
        if (cGameSettings.mSpriteAtlas_AbilityIcons != null) {
            refIn.mSprite = cGameSettings.mSpriteAtlas_AbilityIcons.GetSprite(spriteNameIn);
        }

		mTotal ++;
	}
	
	public static void crCategory(ref cAbilityCategory refIn, string nameIn) {
		// Unlike cr, this creates the category and hands it back through the ref before storing
		// it.
		refIn = new cAbilityCategory();
        mCategoryData[mTotal_CategoryData] = refIn;
		refIn.mName = nameIn;

        mTotal_CategoryData ++;
	}
}

public class cAbilityCategoryPage {
    public int mPageIndex = 0;
    public cAbilityData[] mData = null;
}

public class cAbilityCategory {
    public cAbilityCategoryPage[] mPages = null;
    public int mTotalPages = 0;
    
    /// <summary>
    /// Stores the caller's array as a new page and numbers it with its position in the category.
    /// The backing array starts at 3 slots and grows by 3 when full, so the 4th page resizes it to
    /// 6.
    /// </summary>
    public void addPage(cAbilityData[] arrayIn) {
        if (mPages == null) {
            mPages = new cAbilityCategoryPage[3];
        }
        if (mTotalPages >= mPages.Length) {
            System.Array.Resize<cAbilityCategoryPage>(ref mPages, mTotalPages + 3);
        }
        mPages[mTotalPages] = new cAbilityCategoryPage();
        mPages[mTotalPages].mPageIndex = mTotalPages;
        mPages[mTotalPages].mData = arrayIn;

        mTotalPages ++;
    }
    
    public string getName() {
        return mName;
    }
    public int getTotalPages() {
        return mTotalPages;
    }
    public string mName = "";
}

public class cAbilityData {
    public cLanguageContainer mLanguage;
    public int mIndexInDatabase;
	public cSkillData mSkillData = null;
	public cSkillData mSkillData_Extra = null;
    public cAbilityCategory mAbilityCategory = null;

    public float mPotency;
    public float mSkillExpEarn_PerCast_Mult = 1f;
    public float mCooldown_DelayMS = 1f;
    public int mBaseType = 0;
	public int mSubType = 0;
	public cAbilityTargetingData mTargetingData = null;
	public int mTier = 0;
	public bool mOnUse_RemoveStealthFromUser = false;
	public bool mMount_CanBeUsedOnMount = false;
	public int mScriptedAttack;
	public cProjectileData mLinkedProjectileData = null;
	public cStatusData mLinkedStatusData = null;
	public cAction mActionOnProcess = null;
    public cLock mLock_ActualValueStoredInPlayerData = null;
	
	public Sprite mSprite = null;
	public cAbilityData mParentAbility = null;
    public cAbilityData mChildAbility = null;
	public cAudioClipGroup mAudioSFX_OnUse = null;
    
	public float mCost_Mana = 0.0f;
	public float mCost_Stamina = 0.0f;

	public string getName() {
		return mLanguage.getName();
	}

	public string getName_WithColor() {
		return mLanguage.getName_WithColor();
	}

	/// <summary>
	/// Counts ancestors by walking parent links: 0 for a root, 1 when the parent is a root. For C
	/// with parent B and grandparent A, ab starts at B; at i = 0, B's parent A is taken; at i = 1,
	/// A has no parent, so it returns 2. The walk stops after 100 steps and returns 0, which also
	/// ends a cyclic chain.
	/// </summary>
	public int calcNestLevel_Slow() {
		if (mParentAbility == null) {
			return 0;
		}
		cAbilityData ab = mParentAbility;
		for (int i = 0; i < 100; i ++) {
			if (ab.mParentAbility == null) {
				return i + 1;
			}
			ab = ab.mParentAbility;
		}
		return 0;
	}
	
	/// <summary>
	/// There is a single child slot, so a second call replaces mChildAbility while the earlier
	/// child keeps its parent link. Returning the child lets calls chain a line, as in
	/// a.addChild(b).addChild(c).
	/// </summary>
	public cAbilityData addChild(cAbilityData valIn) {
		mChildAbility = valIn;
		mChildAbility.mParentAbility = this;
        return valIn;
	}

	public bool isLocked(cPlayerData p) {
		// A true entry means the ability is still locked for this player.
		return p.mAbilityLocked[mIndexInDatabase];
	}

	/// <summary>
	/// isImmediateParentLocked is only computed when this ability is locked and is false otherwise.
	/// Only the direct parent is looked at, not the rest of the chain.
	/// </summary>
	public bool isLocked_(cPlayerData p, ref bool isImmediateParentLocked) {
		if (p.mAbilityLocked[mIndexInDatabase]) {
			if (mParentAbility != null) {
				isImmediateParentLocked = mParentAbility.isLocked(p);
			} else {
				isImmediateParentLocked = false;
			}
			return true;
		} else {
			isImmediateParentLocked = false;
			return false;
		}
	}
	
	public int getAbilityCoinsRequired() {
        // The coin cost is the lock's first integer requirement, so the lock must be set, as cr
        // does.
        return mLock_ActualValueStoredInPlayerData.mRequirementInt1;
	}
	
	public void resetToEmpty_ForNewGame() {
	}
}
