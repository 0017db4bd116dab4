using UnityEngine;



public class cCreatureParty : cMoreIndepthData {
    public cEntity mCreatureParty_BelongToPartyLeader;//null mean this is a party leader object. not NULL means this is a "creature" for joining to someone elses party
    public cEntityData mEntityData;

    public cFactionData mFaction;

    public const int NATURE_ALLROUNDER = 0, NATURE_STRBASED = 1, NATURE_ENDBASED = 2, NATURE_ITLBASED = 3, NATURE_MAXTYPES = 4;
    public int mNature;


    public int mCombatPower_FromGenetics;
    public int mCombatPower_CalculatedTotal;

    public int mEntityState_Current;

    public int mMorphGeneration;

    public bool mTemporariliyNotInGame;
    public bool mTemporariliyDisableDeathMessage;
    public string mName = "";//used to overwrite entity's "name" in case of creature has custom name (or simply after we allows renaming)
    public float mLoyalty = 0.3f;
    public float mStatHP_Stored;//this is to temporariliy store different entity's HP, between scene loading

    public cCreatureParty(cEntity eIn) {
        mLinkedEntity = eIn;
    }
    public void resetToEmpty_ForLoading() {//used when loading state
        attribute_ResetToEmpty_ForLoading();
        mSpecialPower_IsActive = false;
        mCreatureParty_BelongToPartyLeader = null;
        mName = "";
    }
    void attribute_ResetToEmpty_ForLoading() {
        for (int a = 0; a < mAttribute_ManuallyAdded.Length; a++) {
            // Manual points restart at the new-game values, which the points budget already
            // counts, so a fresh creature has 5 × level left to spend.
            mAttribute_ManuallyAdded[a] = cGameSettings.ATTRIBUTE_NEWGAMEVAL[a];
            mAttribute_FoundByMap[a] = 0;
            mAttribute_CurrentlyEditing_PendingConfirm[a] = 0;
            mAttribute_Total[a] = mAttribute_ManuallyAdded[a];
        }

        mAttribute_PointsToSpend = 0;
    }
    public void attribute_ResetCurrentlyEditingPoints() {//not from UI
        for (int a = 0; a < mAttribute_ManuallyAdded.Length; a++) {
            mAttribute_CurrentlyEditing_PendingConfirm[a] = 0;
        }
        attribute_RecalcPointsLeft();
    }
    public void attribute_RecalcTotals() {
        for (int a = 0; a < mAttribute_ManuallyAdded.Length; a++) {
            mAttribute_Total[a] = mAttribute_ManuallyAdded[a] + mAttribute_FoundByMap[a];
        }
    }
    public void attribute_RecalcPointsLeft() {
        // Budget is 5 points per level plus the new-game starting total, minus committed and
        // pending points; at level 3 with a starting total of 10 and 22 spent, 3 points are left.
        mAttribute_PointsToSpend = 5 * mLevel + cGameSettings.ATTRIBUTE_NEWGAMEVAL_TOTAL;
        for (int a = 0; a < mAttribute_ManuallyAdded.Length; a++) {//then recalc to substract mPtsToSpend
            mAttribute_PointsToSpend -= mAttribute_ManuallyAdded[a] + mAttribute_CurrentlyEditing_PendingConfirm[a];
        }
    }

    #region "recalc"
    public void recalcAsCreature() {
        // Totals and points must be refreshed before the derived HP cap, experience need and
        // combat power use them.
        attribute_RecalcTotals();
        attribute_RecalcPointsLeft();
        mElementStats_Attack.reset();
        mElementStats_Defence.reset();
        mBuff_StealthValue = 0;
        mBuff_EXPGainMult = 1;
        mBuff_SkillEXPGainMult = 1;

        //recalc THP
        if (mLinkedEntity != null) {
            // Only clamps down, so a lower cap trims current HP and a raise never heals.
            if (mLinkedEntity.mStatHP_ > mLinkedEntity.mStatTHP) {
                mLinkedEntity.mStatHP_ = mLinkedEntity.mStatTHP;
            }
        }
        else//null, it is a party leader. we then fetch THP recorded data store in the "recalcedthp"
        {
            // With no linked entity the cap is recomputed and applied to the stored HP kept
            // between scene loads.
            float recalcTHP = cFormulaManagerTQ.calcTHP_CreatureParty(this);
            if (mStatHP_Stored > recalcTHP) {
                mStatHP_Stored = recalcTHP;
            }
        }

        mEXPTNL = cFormulaManagerTQ.calcEXPTNL_CreatureParty(this);

        // Combat power is genetics plus the species base level plus this creature's level, for
        // example 12 + 5 + 3 = 20.
        mCombatPower_CalculatedTotal = mCombatPower_FromGenetics + mEntityData.mLevel + mLevel;
    }
    #endregion
    public void update(float deltaIn) {
        // Counts down by frame time and may end slightly below zero; once it reaches zero or less
        // it no longer changes.
        if (mImmortalAfterRespawn > 0f) {
            mImmortalAfterRespawn -= deltaIn;
        }
    }
}
