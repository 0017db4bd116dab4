using UnityEngine;

// for normal enemies
public class cMoreIndepthData {

	#region *** variables
	// reference
	public cEntity mLinkedEntity;

	//status & stats
	public float mState_LOADEDHP = 1;
	public float mStatMP = 70;		// the current
	public float mStatTMP = 70;		// the maximum
	public float mStatSP = 100;		// the current
	public float mStatTSP = 100;		// the maximum
	
	// EXP & level
	public int mLevel;
	public float mEXP;
	public float mEXPTNL = 1;

	// attributes
	public int mAttribute_PointsToSpend = 0;

	/// <summary>
	/// Five entries each, one per attribute; all four arrays are indexed alike.
	/// </summary>
	public int[] mAttribute_ManuallyAdded = new int[5];
	public int[] mAttribute_FoundByMap = new int[5];	// gear / dish / etc
	public int[] mAttribute_CurrentlyEditing_PendingConfirm = new int[5];
	public int[] mAttribute_Total = new int[5];	// includes all the attributes that are found above

	// spawning
	public cMapPosition mSpawnPosition = new cMapPosition(0, 0, 0);
	public cMapPosition mLastKnownSafePosition = new cMapPosition(0, 0, 0);
	public float mImmortalAfterRespawn;
	
	// element & stealth
	public float mBuff_StealthValue;
	public cElementStats mElementStats_Attack = new cElementStats(null, null);
	public cElementStats mElementStats_Defence = new cElementStats(null, null);

	// AI
	public cMapPosition mAutoMovePosition_StoredForBackup;
	public int mAI_CompanionAIType = cAIManager.AITYPE_PLAYERCOMPANION_NORMAL;	// need this because they are on the same script for both player & companions
	public float mAIExtra_IDLING_TimeBeforeTryingPathfindingToTarget = 2f;	// so when the companion changes attack targets they don't try to walk towards the target

	public float mBuff_EXPGainMult = 1f;
	public float mBuff_SkillEXPGainMult = 1f;

	public bool mSpecialPower_IsActive;

	// equipment
	public cEquipSlot[] mEquipSlot;
	public float mEquipment_PercentageOfArmour_Agile = 0;
	public float mEquipment_PercentageOfArmour_Heavy = 0;
	public float mEquipment_PercentageOfArmour_Magic = 0;

	/// <summary>
	/// Tracks the HP multiplier from equipment so a health percentage drop from gear cannot kill
	/// the character outright.
	/// </summary>
	public float mEquipBuffTotal_HPMult = 0;	// sometimes equip buff MAKES YOU die immediately due to health% decrease, need to do this to avoid it

	public cMissleSpawner mResoledMissleSpawnerFromEquip;		// needed due to dual wield
	public cMissleSpawner mResoledMissleSpawnerFromEquip_Special;

	private bool m_HasThisClassInit = false;
	#endregion

	#region *** flow control inits
	/// <summary>
	/// Guarded so slots are built once; later calls keep existing equipped items.
	/// </summary>
	public void Init() {
		if (m_HasThisClassInit == true)
			return;
		m_HasThisClassInit = true;

		// equip: slots
		mEquipSlot = new cEquipSlot[DBEquipSlot.mTotal];
		for (int e = 0; e < mEquipSlot.Length; e++) {
			mEquipSlot[e] = new cEquipSlot(e);
		}
	}
	#endregion

	#region *** external calls: add stats

	public float m_NewStat_AttackBonus;
	public float m_NewStat_DefenceBonus;

	// reset
	public void Recalc_ResetNewStats() {
		m_NewStat_AttackBonus = 0;
		m_NewStat_DefenceBonus = 0;

		mResoledMissleSpawnerFromEquip = null;
		mResoledMissleSpawnerFromEquip_Special = null;
	}
	/// <summary>
	/// Recalc_EquipNew only adds to the bonuses, so Recalc_ResetNewStats must run first or each
	/// call stacks them again.
	/// </summary>
	public void Recalc_AsMODOnly() {
		this.Recalc_EquipNew();
		this.Recalc_Stats();
	}

	#endregion

	#region *** local

	public void Recalc_Stats() {
		// hp
		cFormulaManagerTQ.calcTHP_Player(mLinkedEntity, this);
		
		// mp
		cFormulaManagerTQ.calcTMP_Player(this);

		// sp
		cFormulaManagerTQ.calcTSP_Player(this);

		// exp needed to levelup
		mEXPTNL = cFormulaManager.mInstance.calcEXPTNL(this);
	}

	/// <summary>
	/// With dual wield, later slots overwrite the spawner picked by earlier slots, so the highest
	/// slot index holding a spawner wins.
	/// </summary>
	public void Recalc_EquipNew() {
		// gear stats
		{
			cEquipSlot sl;
			for (int c = 0; c < DBEquipSlot.mTotal; c++) {
				sl = (mEquipSlot[c]);
				if (sl.mItem != null) {

					// power
					if (sl.mItem.mItemData.mItemNewData != null) {
						m_NewStat_AttackBonus += sl.mItem.mItemData.mItemNewData.m_Equip_AttackBonus;
						m_NewStat_DefenceBonus += sl.mItem.mItemData.mItemNewData.m_Equip_DefenceBonus;
					}

					// projectiles
					if (sl.mItem.mItemData.mItemNewData != null && sl.mItem.mItemData.mItemNewData.mEquip_MissleSpawner != null) {
						mResoledMissleSpawnerFromEquip = sl.mItem.mItemData.mItemNewData.mEquip_MissleSpawner;
					}
					if (sl.mItem.mItemData.mItemNewData != null && sl.mItem.mItemData.mItemNewData.mEquip_MissleSpawner_SpecialAttack != null) {
						mResoledMissleSpawnerFromEquip_Special = sl.mItem.mItemData.mItemNewData.mEquip_MissleSpawner_SpecialAttack;
					}
				}
			}
		}
	}

	#endregion

	#region *** debug
	#endregion
}
