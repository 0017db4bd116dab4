/// <summary>
/// Holds the fixed definition of one kind of item: its type codes, stacking rule, price, equipment,
/// combat, crafting, fishing and soul-bind data, plus the built-in buffs the item grants.
/// Builder-style methods return this so a database can chain setup calls, while createCraftData and
/// createFishingData attach helper objects that link back to this definition. Every display name,
/// ToString included, is read from mItemNewData.m_Name, so mItemNewData must be assigned before any
/// name is asked for. resetForNewGame clears only mCurrentGame_HasFoundOne.
/// </summary>
public class cItemData {
	/// <summary>
	/// Saved items store this number, and DBItem.getSafe maps it back to the definition.
	/// </summary>
	public int                     mIndexInDatabase;

	public string mItemName;
	public string mSpriteName;
	public string mLastResortDescription;
	public int                     mBaseType;
	public int                     mSubType;
	/// <summary>
	/// When true, cItem.canMerge lets two non-unique stacks of this same definition combine.
	/// </summary>
	public bool                    mDoesStack                           = false;

	public bool                    mIncludeInItemCollectingJournal      = false;

	public int                     mShopPrice;
	public cColor mColorGlow;




	public cElementData                        mElementData;
	public cEquipSet                         mEquipSet;
	public bool                    mWeapon_Is2H                         = false;
	public bool                    mWeapon_IsRanged                     = false;

	public cAction                     mOnUseAction                         = null;
	public cAction                     mOnReceiveAction                     = null;
	public cAudioCollection_Item   mAudioCollection                     = null;

	public cSpineHelper_ManualSkin mSpineManualSkin                     = null;
	public cSpineHelper_ManualSkin mSpineManualSkin_OFFHAND             = null;
	public cLanguageContainer      mWeaponSpeed_Descriptor              = null;
	public float              mCooldown_DelayMS                    = 0.5f;
	public int                     mRequiresAmmoInEquipSlotIndex        = -1;
	public cItemData_CraftData     mCraftData_CanBeNull                 = null;

	public byte                    mScriptedAttackForTrap               = 0;

	public int                     mDatabase_EquipmentLevel_NOTUSEDFORGAME_JUSTDATABASECALC = 0;
	public int mRank                            = 0;
	public int                     mEquipmentSlot;
	public cLock                   mEquipment_Lock                      = null;
	public cAction                     mEquipmentOnly_SecondaryFunction     = null;
	public cSkillData              mSkillData                           = null;
	public cSkillData              mSkillData_CombatCollective          = null;
	public cProjectileData_Container mCombat_BaseProjectileDataContainer = null;
	public cProjectileData_Container mCombat_BaseProjectileDataContainer_WhenDualWielding = null;

	/// <summary>
	/// cItem.set(cItemData, long) copies this into each new item as its unique buff slot limit.
	/// </summary>
	public int                     mUnique_Buffs_MaxSlots_Default;
	/// <summary>
	/// Number of used entries in mBuff; the array can be longer, so loops must stop at this count,
	/// not at mBuff.Length.
	/// </summary>
	public int                     mBuffTotal                           = 0;
	public cBuff[]                 mBuff; //dont use collection I think its slow

	public float[]                 mWeaponAttributeMult;
	public cItemData_FishingData   mFishingData                         = null;
	public cReward                 mSoulBound_Reward                    = null;
	public int                     mSoulBound_IndexInArray              = 0;
	public float mSoulBound_ProgressSpeedMult = 1f;

	public cItemNewData mItemNewData;
	public bool mCurrentGame_HasFoundOne = false;







	//CONSTRUCTOR
	public cItemData() {

	}

	public void resetForNewGame() {
		mCurrentGame_HasFoundOne = false;
	}

	public override string ToString() {
		return getName();
	}

	public cItemData_CraftData createCraftData() {
		// Created on first call; later calls return the same object.
		if(mCraftData_CanBeNull == null) {
			mCraftData_CanBeNull = new cItemData_CraftData(this);
		}
		return mCraftData_CanBeNull;
	}

	public cItemData setLastResortDescription(string descIn) {
		mLastResortDescription = descIn;
		return this;
	}

	public bool isCraftingItem_IsBuff() {
		return mCraftData_CanBeNull != null && mCraftData_CanBeNull.isBuff();
	}

	public bool isEquipment() {
		// Ammo counts as equipment here.
		return (mBaseType == DBItem.BASETYPE_EQUIPMENT || mBaseType == DBItem.BASETYPE_AMMO);
	}

	public bool shouldBeStoredInHotbarAsUniqueItem() {
		// Unlike isEquipment, power gems are included here and ammo is not.
		return (mBaseType == DBItem.BASETYPE_EQUIPMENT || mBaseType == DBItem.BASETYPE_POWERGEM);
	}

	public bool isQuestItem() {
		return (mBaseType == DBItem.BASETYPE_QUEST);
	}

	public bool isWeapon() {
		return (mSubType == DBItem.SUBTYPE_WEAPON);
	}

	public bool isShield_Agile() {
		return (mSubType == DBItem.SUBTYPE_SHIELD_AGILE);
	}

	public bool isShield_Heavy() {
		return (mSubType == DBItem.SUBTYPE_SHIELD_HEAVY);

	}

	public string getName() {
		// Wraps the colored name in single quotes.
		return "\'"+cTextCol.itemName(mItemNewData.m_Name)+"\'";
	}

	public string getName(long quantityIn) {
		// Produces the same text as getName_WithQuantity: an x, the formatted quantity, then the
		// quoted colored name.
		return "x"+cUtil.longToFormattedString(quantityIn)+" \'"+cTextCol.itemName(mItemNewData.m_Name)+"\'";
	}

	public string getName_WithQuantity(long quantityIn) {
		return "x"+cUtil.longToFormattedString(quantityIn)+" \'"+cTextCol.itemName(mItemNewData.m_Name)+"\'";
	}

	public string getItemTypeDescriptionForTreasureChest() {
		// A null or empty description gives an empty string; otherwise a blue bracketed
		// description followed by a newline.
		if ( string.IsNullOrEmpty(mItemNewData.m_ItemTypeDescriptionForTreasureChest)) {
			return "";
		} else {
			return cTextCol.blue("("+mItemNewData.m_ItemTypeDescriptionForTreasureChest+")") + "\n";
		}
	}

	public string getName_WithQuantity_NoQuantityIf1(long quantityIn) {
		// Quantities of 1 or less, 0 and negatives included, show only the colored name, without
		// quotes.
		if ( quantityIn <= 1) {
			return cTextCol.itemName(mItemNewData.m_Name);
		} else {
			return "x"+cUtil.longToFormattedString(quantityIn)+" "+cTextCol.itemName(mItemNewData.m_Name);
		}
	}

	public string getName_WithQuantity_NoQuantityIf1_NoColor(long quantityIn) {
		// Same rule as above, but with no color markup.
		if ( quantityIn <= 1) {
			return mItemNewData.m_Name;
		} else {
			return "x"+cUtil.longToFormattedString(quantityIn)+" "+mItemNewData.m_Name;
		}
	}

	public string getName_NoQuotes() {
		return cTextCol.itemName(mItemNewData.m_Name);
	}

	public string getName_NoQuotes_NoColor() {
		return mItemNewData.m_Name;
	}

	public string getName_Shop_CantAfford() {
		return cTextCol.itemName_CantAfford(mItemNewData.m_Name);
	}
	
	public float getPhysicalAttackFromBuff_Slow() {
		if (mBuffTotal <= 0) {
			return 0;
		}
		
		// Scans only the first mBuffTotal buffs and returns the amount of the first elemental
		// attack buff whose element is physical, or 0 if there is none.
		for(int i = 0; i < mBuffTotal; i++) {
			if (mBuff[i].mType == cBuff.TYPE_ELEMENTAL_MOD_ATTACK && mBuff[i].mCustomInt1 == DBElementTQ.rPhysical.mIndexInDatabase) {
				return mBuff[i].mAmount;
			}
		}
		return 0;
	}
	
	public float getPhysicalDefenceFromBuff_Slow() {
		if (mBuffTotal <= 0) {
			return 0;
		}
		
		// Same scan, for the first physical elemental defence buff.
		for(int i = 0; i < mBuffTotal; i++ ) {
			if (mBuff[i].mType == cBuff.TYPE_ELEMENTAL_MOD_DEFENCE && mBuff[i].mCustomInt1 == DBElementTQ.rPhysical.mIndexInDatabase) {
				return mBuff[i].mAmount;
			}
		}
		return 0;
	}

	//CRAFTING SKILL
	public bool skill_Crafting_Contains(cSkillData skillDataIn) {
		// With no craft data or no skill list, the item belongs to no crafting skill.
		if ( mCraftData_CanBeNull == null || mCraftData_CanBeNull.mRelevantCraftSkill == null) {
			return false;
		}
		
		for(int i = 0; i < mCraftData_CanBeNull.mRelevantCraftSkill.Length; i++) {
			if ( mCraftData_CanBeNull.mRelevantCraftSkill[i] == skillDataIn) {
				return true;
			}
		}
		return false;
	}

	//FISHING
	public cItemData_FishingData createFishingData() {
		// Replaces any existing fishing data, so the old object's catch counts and records are no
		// longer reachable from here.
		mFishingData = new cItemData_FishingData(this);
		return mFishingData;
	}

	public cItemData setPrice(int priceIn) {
		mShopPrice = priceIn;
		return this;
	}

	//ARRAYS

	public cItemData setSoulBindActive(float progressSpeedMult, cReward rewardIn) {
		mSoulBound_Reward                      = rewardIn;
		mSoulBound_ProgressSpeedMult = progressSpeedMult;
		// This definition takes the next free slot in the shared soul-bound list and remembers
		// that index.
		mSoulBound_IndexInArray                = DBItem.mSoulBound_ArrayForPlayers_TotalCount;
		
		// Grows the shared array by 20 when full, e.g. count 40 with length 40 resizes to 60.
		if ( DBItem.mSoulBound_ArrayForPlayers.Length <= DBItem.mSoulBound_ArrayForPlayers_TotalCount) {
			System.Array.Resize(ref DBItem.mSoulBound_ArrayForPlayers, DBItem.mSoulBound_ArrayForPlayers_TotalCount+20);
		}
		DBItem.mSoulBound_ArrayForPlayers[DBItem.mSoulBound_ArrayForPlayers_TotalCount] = this;
		DBItem.mSoulBound_ArrayForPlayers_TotalCount++;
		
		return this;
	}

	public void itemBuff_SetArraySize(int sizeIn) {
		// Replaces the array without changing mBuffTotal.
		mBuff                                  = new cBuff[sizeIn];
	}

	public cBuff itemBuff_CreateNew() {
		if ( mBuff == null) {
			mBuff = new cBuff[1];
		}
		
		// The array starts with one slot and grows by two whenever full, so its length goes 1, 3,
		// 5 as buffs are created.
		if ( mBuffTotal >= mBuff.Length) {
			System.Array.Resize(ref mBuff, mBuff.Length+2);
		}
		mBuff[mBuffTotal]                      =  new cBuff();
		mBuffTotal++;
		// Returns the new buff so the caller can configure it in place.
		return mBuff[mBuffTotal-1];
	}

	public cItemData crSecondaryFunction(cAction actionIn) {
		mEquipmentOnly_SecondaryFunction       = actionIn;
		return this;
	}

	public cItemData crItemBuffs(cBuff b1) {
		// Each crItemBuffs overload replaces any existing buffs with exactly the ones given and
		// sets the count to match.
		mBuffTotal                           = 1;
		mBuff                                = new cBuff[] {b1};
		return this;
	}

	public cItemData crItemBuffs(cBuff b1, cBuff b2) {
		mBuffTotal                           = 2;
		mBuff                                = new cBuff[] {b1, b2};
		return this;
	}

	public cItemData crItemBuffs(cBuff b1, cBuff b2, cBuff b3) {
		mBuffTotal                           = 3;
		mBuff                                = new cBuff[] {b1, b2, b3};
		return this;
	}

	public cItemData crItemBuffs(cBuff b1, cBuff b2, cBuff b3, cBuff b4) {
		mBuffTotal                           = 4;
		mBuff                                = new cBuff[] {b1, b2, b3, b4};
		return this;
	}

	public cItemData addBuff_Slow(cBuff b1) {
		// With no buffs yet, a fresh one-element array is started.
		if (mBuffTotal <= 0) {
			mBuffTotal                         = 1;
			mBuff                              = new cBuff[] {b1};
		} else {
			// Grows to exactly mBuffTotal+1 when the new count would reach the length; e.g. 2
			// buffs in a length-2 array resize to 3 and the new buff goes at index 2.
			if ( mBuffTotal + 1 >= mBuff.Length) {
				System.Array.Resize(ref mBuff, mBuffTotal+1);
			}
			mBuff[mBuffTotal]                  = b1;
			mBuffTotal++;
		}
		
		
		return this;
	}

	public cItemData addBuff_Slow(cBuff b1, cBuff b2) {
		if (mBuffTotal <= 0) {
			mBuffTotal                         = 2;
			mBuff                              = new cBuff[] {b1, b2};
		} else {
			// Same rule for two buffs: e.g. 2 buffs in a length-2 array resize to 4 and the new
			// buffs go at indexes 2 and 3.
			if ( mBuffTotal + 2 >= mBuff.Length) {
				System.Array.Resize(ref mBuff, mBuffTotal+2);
			}
			mBuff[mBuffTotal]                  = b1;
			mBuffTotal++;
			mBuff[mBuffTotal]                  = b2;
			mBuffTotal++;
		}
		
		
		return this;
	}

}// cItemData Class
