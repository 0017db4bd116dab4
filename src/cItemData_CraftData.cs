/// <summary>
/// Crafting details attached to one cItemData: which crafting skills use it, whether it acts as a
/// recipe type or a craft buff, and its potency. Each set method fills only some fields and leaves
/// the rest as they were, so the order of calls decides the final mix.
/// </summary>
public class cItemData_CraftData {
	public cItemData  mLinkedItemData;
	public bool       INIT_SPECIAL_HasDataBeenManipulatedByMonster = false;
	public cSkillData[]  mRelevantCraftSkill;
	public int        mCraftTypeIndex;
	public int        mCraftBuff;
	public float      mPotency;
	public cElementData   mElement_CanBeNull;
	public int mPowerGem_EquipmentApplicationType         = 0;


	// CONSTRUCTOR
	public cItemData_CraftData(cItemData parent) {
		mLinkedItemData                              = parent;
	}

	public void set(cSkillData[] craftSkillIn, int craftTypeIn, float potencyIn) {
		mRelevantCraftSkill                          = craftSkillIn;
		mCraftTypeIndex                        = craftTypeIn;
		mPotency                                     = potencyIn;
	}

	/// <summary>
	/// Sets the buff code but leaves mCraftTypeIndex unchanged.
	/// </summary>
	public void setAsBuff(cSkillData[] craftSkillIn, int craftBuffIn, float potencyIn) {
		mRelevantCraftSkill                          = craftSkillIn;
		mCraftBuff                             = craftBuffIn;
		mPotency                               = potencyIn;
	}

	public void setAsSimpleIngredient(cSkillData[] craftSkillIn) {
		mRelevantCraftSkill                    = craftSkillIn;
		mCraftTypeIndex                        = DBItemTQ.CRAFT_SIMPLEINGREDIENT;
		mPotency                               = 1;
	}

	public void setAs_EXTRAINGREDIENTTHATISREQUIRED(float potencyIn, cSkillData[] craftSkillIn = null) {
		// A null skill list keeps whatever skills were set before.
		if ( craftSkillIn != null) {
			mRelevantCraftSkill = craftSkillIn;
		}
		
		mCraftBuff             = DBRecipe.CRAFTBUFF_EXTRAINGREDIENTTHATISREQUIRED;
		mCraftTypeIndex        = 100;
		mPotency               = potencyIn;
	}

	public bool isBuff() {
		// Any positive buff code marks the item as a crafting buff; 0 means none.
		return mCraftBuff > 0;
	}

	public bool isBuff_ThatShouldntBeDepleted() {
		// True only for the success-rate and yield buff codes.
		return mCraftBuff == DBRecipe.CRAFTBUFF_SUCCESSRATE || mCraftBuff == DBRecipe.CRAFTBUFF_YIELD;
	}

	public bool hasSkill(cSkillData skillIn) {
		// Without a skill list, no skill matches.
		if ( mRelevantCraftSkill == null) {
			return false;
		}
		for(int i = 0; i < mRelevantCraftSkill.Length; i++) {
			if (mRelevantCraftSkill[i] == skillIn) {
				return true;
			}
		}
		return false;
	}
}
