using System;
using UnityEngine;

public class cPlayerData : cMoreIndepthData    //Player
{
    public bool mAutoIdentifyItems;
    public bool mAllowHitFriendlyNPCs;       //Set within recalcAsPlayer via buffs/abilities/equip

    //~~~~~Main base stats

    //Skills
    public cSkill[] mSkill;

    //Cooldowns
    public bool mCooldown_IsActive;
    public int mCooldown_HighestActiveCooldownFound;
    public float[] mCooldown_TimeLeft;

    //Interaction
    public cInteractionManager mInteractionManager;

    //Sprint
    public bool mSprint_Active;
    public bool mSprint_Active_StillRequesting;
    public float mSprint_CurrentMult = 1.0f;

    //Bank
    public cInventory mInventoryBank;

    //Equipment
    public int mSkinColorIndex;
    public int mHairType;
    public int mHairColorIndex;
    public int mVoiceIndex;

    //Player name
    public string mPlayerName = "";

    //Appearance / color customisation
    public int[] mAppearanceDataNew_ChosenIndex = new int[10];   //Setting the limit to the data length, for conversion into regular Equipment reasons.

    //Rewards,etc
    public int mRewardsPending_Total;
    public cReward[] mRewardsPending = new cReward[2];
    public int mAbilityCoins_;

    //Boss Gate Barriers, etc.
    public bool[] mAbilityLocked;
    public float[] mAbilityCooldown_TimeLeft;

    //Creature Party
    public int mCreatureParty_EntityList_Total;
    public int mCreatureParty_EntityList_MaxCalculated = 10;
    public cEntity[] mCreatureParty_EntityList = new cEntity[5];
    //
    public int mCreatureParty_Storage_Total;
    public cCreatureParty[] mCreatureParty_Storage = new cCreatureParty[5];

    //Equip Weapon Hit details (for melee or player attacks against npcs using ability effects)
    public cCombat_WeaponHitData mCurrentWeaponHitData = new cCombat_WeaponHitData();
    public cCombat_WeaponHitData mCurrentWeaponHitData_SNAPSHOT_ATTIMEOFHITREQUEST = new cCombat_WeaponHitData();
    public cProjectileData_Container mCurrentWeapon_ResolvedProjectileDataContainer;

    //Player state
    public const int STATE_INACTIVE_NOTPARTOFGAME = 0;
    public const int STATE_ACTIVE_IN_PARTY = 1;
    public const int STATE_BENCHED_AND_HIDDEN = 2;
    public const int STATE_WAITING_ON_MAP = 3;                      //Hit when player is created via window menu
    public const int STATE_WAITING_ON_MAP_NOTUNLOCKEDYET = 4;       //Hit when player is created via map upon load/joining
    public int mPlayerState;

    //Player type
    public const int TYPE_NULL = 0;
    public const int TYPE_MAIN_PLAYER = 1;
    public const int TYPE_PLAYER_2 = 2;
    public const int TYPE_AI_COMPANION = 3;
    public int mPlayerType;

    public float mAI_TimeSinceLastHitCombatTarget = 5.0f;
    public bool mAI_HasRangedAttack_FullyRanged;    //Used to determine whether to summon in and out along with AI Strafing logic
    public cEntity mAI_LastHitEntity;               //If damaged by another entity, this becomes that entity so the player can retaliate

    //Mount Sprint Boost
    public const int MOUNTBOOST_DEFAULT_MAX = 3;
    public const float MOUNTBOOST_TIME = .6f;
    public const float MOUNTBOOST_SPEEDMULT_ADD = 1.6f;
    public const float MOUNTBOOST_RECOVERTIME_FROMBOOST = 4.0f;    //If boosted, takes 4 seconds per 1 charge to recharge
    public const float MOUNTBOOST_RECOVERTIME_FROMIDLE = 0.8f;
    public int m_MountBoost_Max = MOUNTBOOST_DEFAULT_MAX;
    public int m_MountBoost_Remaining = MOUNTBOOST_DEFAULT_MAX;
    public float m_MountBoost_CurrentTimeLeft;           //Counts down
    public float m_MountBoost_TimeTillRecoverNext;           //Counts down

    //Soul Bind
    public cSoulBindData[] mSoulBindData;

    //Misc
    public float mTimeSinceLastMoved;       //In seconds. Resets to 0 on move (with some extra checks). If not moved in 10 seconds, always considered "not moving". Useful for stealth checks

    //Added by buffs/abilities/expedition buffs.
    public float mBuff_Ability_HPMult = 1.0f;
    public float mBuff_Ability_Creature_CapturingMult = 1.0f;
    public float mBuff_Ability_Creature_RaisingMult = 1.0f;
    public float mBuff_Ability_CraftmanshipMult = 1.0f;
    public float mBuff_Spell_AttackMult_FromBuild = 1.0f;            //Instead of adding the sum total of the percentage to spell damage, multiply them together
    public float mBuff_Spell_AttackMult_FromStatusOrEquip = 1.0f;     //'''
    public float mBuff_Spell_RestorativeMult_FromBuild = 1.0f;       //'''

    //Item Session stuff
    public cFishingGameData mFishingGameData;

    //Card system
    public cCardInventory_Player mCardInventory__;

    //Special Attack
    public float m_SpecialAttackBar;                    //Starts off empty, and along with actions, fills up over time. When full, press to cast/use
    public const float SPECIAL_ATTACK_AMOUNTTOADD_PER_1AndHalfSECOND = 0.0024f;
    public const float SPECIAL_ATTACK_AMOUNTTOADD_WHENDEALDAMAGE = 0.0067f;
    public const float SPECIAL_ATTACK_AMOUNTTOADD_WHENDEALDAMAGE_TOBOSS = 0.004f;

    //Hotbar
    public cHotbar mHotbarMain = new cHotbar(cGameSettings.GUI_HOTBAR_TOTALSLOTS_TOTAL);

    #region Class Logic
    //Init / Reset
    public cPlayerData(cEntity eIn)
    {
        //Link to this
        mLinkedEntity = eIn;

        //Init
        Init();

        //bank
        mInventoryBank = new cInventory(null, true, 10);

        //card inv
        mCardInventory__ = new cCardInventory_Player(this);

        //skills
        mSkill = new cSkill[DBSkill.mData.Length];

        for (int s = 0; s < mSkill.Length; s++)
        {
            mSkill[s] = new cSkill(DBSkill.mData[s]);
        }

        //ability

        mAbilityLocked = new bool[DBAbility.mTotal];
        mAbilityCooldown_TimeLeft = new float[DBAbility.mTotal];

        // Every ability starts locked with no cooldown.
        for (int a = 0; a < mAbilityLocked.Length; a++)
        {
            //will audit this when player loads
            mAbilityLocked[a] = true;
            mAbilityCooldown_TimeLeft[a] = 0.0f;
        }

        //player cooldown
        mCooldown_TimeLeft = new float[DBItem.mTotal];

        //player interaction manager
        mInteractionManager = eIn.transform.Find("Interaction").GetComponent<cInteractionManager>();          //UPDATE_EXPEDITION Needs to be in here because this method is called at start of program if pre-linked.
        mInteractionManager.mBelongToEntity = eIn;

        //Soulbind
        if(DBItem.mSoulBound_ArrayForPlayers_TotalCount > 0)
        {
            mSoulBindData = new cSoulBindData[DBItem.mSoulBound_ArrayForPlayers_TotalCount];

            for(int a = 0; a < mSoulBindData.Length; a++)
            {
                mSoulBindData[a] = new cSoulBindData(this, DBItem.mSoulBound_ArrayForPlayers[a]); 
            }
        }
    }
    //
    public void reset_MountBoost()
    {
        //Client is already doing this in entity init, which const Amount. ** This is a global reset, for when a new game starts. Use that to give more boosts, etc.
        m_MountBoost_Max = MOUNTBOOST_DEFAULT_MAX;
        // The full maximum number of boost charges is refilled at once.
        m_MountBoost_Remaining = m_MountBoost_Max;
        m_MountBoost_CurrentTimeLeft = 0;
        //
        m_MountBoost_TimeTillRecoverNext = 0.0f;
    }
    //
    public void resetToEmpty_ForLoading()
    {
        //RESET EVERYTHING to client state
        mLinkedEntity.resetGenericValuesFromInit();

        //Boost for mount
        reset_MountBoost();

        //attribute
        attribute_ResetToEmpty_ForLoading();

        //skill
        skill_ResetToEmpty_ForLoading();

        //cooldown
        cooldown_ResetToEmpty_ForLoading();

        //equip
        equip_ResetToEmpty_ForLoading();
        // The hotbar is cleared together with equipment when loading.
        mHotbarMain.resetToEmpty_ForLoading();

        //sprint
        mSpecialPower_IsActive = false;
        // Turning sprint off here also clears any pending request and sets the speed multiplier
        // back to 1.0.
        sprint_SetActive_DontUseThisForRequests(false);

        //bank
        if (mInventoryBank != null)
        {
            mInventoryBank.resetToEmpty_ForLoading();
        }

        //party
        mCreatureParty_EntityList_Total = 0;
        mCreatureParty_Storage_Total = 0;


        //exp
        mEXP = 0;

        //card inventory
        mCardInventory__.resetForNewGame();

        //recalc stats
        Recalc_ResetNewStats();

        //Clear Item session stuff
        //
        //Fishing
        if(mFishingGameData != null)
        {
            mFishingGameData.resetForNewGame();
        }

        //Player
        mAI_LastHitEntity = null;

        //rewards / abilities
        mAbilityCoins_ = 0;

        for (int a = 0; a < mAbilityLocked.Length; a++)
        {
            //will audit this when player loads
            mAbilityLocked[a] = true;
            mAbilityCooldown_TimeLeft[a] = 0.0f;
        }

        // The pending reward slots are nulled only up to the count and the array keeps its size.
        // getRewardsPendingSafe uses the count, not the array length, as its bound.
        for (int a = 0; a < mRewardsPending_Total; a++)
        {
            mRewardsPending[a] = null;
        }

        mRewardsPending_Total = 0;

        //Soulbind
        if(mSoulBindData != null)
        {
            for(int a = 0; a < mSoulBindData.Length; a++)
            {
                mSoulBindData[a].resetForNewGame(); 
            }
        }
    }
    //
    public cReward getRewardsPendingSafe(int indexIn)
    {
        //Because we used Array.Resize, we need to leave all reward slots intact and instead, use the Rewards Pending Total
        if(indexIn < 0 || indexIn >= mRewardsPending_Total)
        {
            return null;
        }

        //
        return mRewardsPending[indexIn];
    }
    #endregion

    #region Player State
    public void setPlayerType(int typeIn)
    {
        this.mPlayerType = typeIn;
    }
    //
    public void setPlayerState(int stateIn)
    {
        mPlayerState = stateIn;
    }
    //
    public bool shouldBeOnMap()
    {
        // Benched players are the only non-inactive state kept off the map.
        return mPlayerState == STATE_ACTIVE_IN_PARTY || mPlayerState == STATE_WAITING_ON_MAP || mPlayerState == STATE_WAITING_ON_MAP_NOTUNLOCKEDYET;
    }
    //
    public bool shouldBeRespawned_InRespawnAllEntities(out bool shouldBeTeleported)  //Note: We can use this same logic for what to respawn on Boss Retries. An active straggler hitting zero and being added for Retries def needs to be respawned.
    {
        // Benched players are respawned but not teleported, so boss retries can bring them back
        // where they are.
        if(mPlayerState == STATE_ACTIVE_IN_PARTY || mPlayerState == STATE_WAITING_ON_MAP)
        {
            shouldBeTeleported = true;
            return true;
        }
        else if (mPlayerState == STATE_BENCHED_AND_HIDDEN)       //#VAR3149X Retries boss gates
        {
            shouldBeTeleported = false;
            return true;
        }


        //
        shouldBeTeleported = false;
        return false;
    }
    //
    public bool shouldBeCarriedOver_InLevelLoad()
    {
        // Only active party members move through level loads.
        return mPlayerState == STATE_ACTIVE_IN_PARTY;
    }
    //
    public bool shouldBeSetAtLevelStart_InLevelLoad()
    {
        return mPlayerState == STATE_ACTIVE_IN_PARTY;
    }
    //
    public bool shouldBeSetAtMapEntryPoint_InMapLoad()
    {
        return mPlayerState == STATE_ACTIVE_IN_PARTY;
    }
    //
    public bool shouldBeCarriedOver_InMapTeleport()
    {
        return mPlayerState == STATE_ACTIVE_IN_PARTY;
    }
    //
    public bool isInCurrentParty()
    {
        return mPlayerState == STATE_ACTIVE_IN_PARTY;
    }
    #endregion

    #region Attributes
    private void attribute_ResetToEmpty_ForLoading()
    {
        for (int a = 0; a < mAttribute_ManuallyAdded.Length; a++)
        {
            mAttribute_ManuallyAdded[a] = cGameSettings.ATTRIBUTE_NEWGAMEVAL[a];
            mAttribute_FoundByMap[a] = 0;
            mAttribute_CurrentlyEditing_PendingConfirm[a] = 0;
            mAttribute_Total[a] = mAttribute_ManuallyAdded[a];
        }

        mAttribute_PointsToSpend = 0;
    }
    //
    public void attribute_ResetCurrentlyEditingPoints()
    {
        for (int a = 0; a < mAttribute_ManuallyAdded.Length; a++)
        {
            mAttribute_CurrentlyEditing_PendingConfirm[a] = 0;
        }

        attribute_RecalcPointsLeft();
    }
    //
    public void attribute_RecalcTotals()
    {
        for (int a = 0; a < mAttribute_ManuallyAdded.Length; a++)
        {
            // Totals are always rebuilt from the manual and map-found parts, never adjusted in
            // place.
            mAttribute_Total[a] = mAttribute_ManuallyAdded[a] + mAttribute_FoundByMap[a];
        }
    }
    //
    public void attribute_RecalcPointsLeft()
    {
        // Points available are 5 per level plus the new-game attribute total, minus everything
        // already placed or pending. For example, at level 4 with a new-game total of 10 there are
        // 30 points before subtracting. The result goes negative if more points are placed than
        // earned.
        mAttribute_PointsToSpend = (5 * mLevel) + cGameSettings.ATTRIBUTE_NEWGAMEVAL_TOTAL;

        for (int a = 0; a < mAttribute_ManuallyAdded.Length; a++)
        {
            mAttribute_PointsToSpend -= mAttribute_ManuallyAdded[a] + mAttribute_CurrentlyEditing_PendingConfirm[a];
        }
    }
    #endregion

    #region Creature Party
    public cEntity creatureParty_GetSafe(int indexIn)
    {
        // Bounded by the party count, not the array length, since the array grows in steps of 5
        // and may hold trailing nulls.
        return indexIn >= 0 && indexIn < mCreatureParty_EntityList_Total ? mCreatureParty_EntityList[indexIn] : null;
    }
    //
    public void creatureParty_Add(cEntity e)
    {
        // When full, the array grows by 5 slots. Adding the same entity twice is not checked and
        // gives a duplicate entry.
        if (mCreatureParty_EntityList_Total >= mCreatureParty_EntityList.Length)
        {
            System.Array.Resize(ref mCreatureParty_EntityList, mCreatureParty_EntityList.Length + 5);
        }

        mCreatureParty_EntityList[mCreatureParty_EntityList_Total] = e;
        // The creature is linked back to this party leader, so its data can reach the leader's
        // mount.
        e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader = mLinkedEntity;      //V127X Added so mount data can easily be accessed from a creature level

        mCreatureParty_EntityList_Total++;
    }
    //
    public void creatureParty_RemoveAndBump_FromGameChangerOnly(cEntity e)
    {
        // Removes only the first match and shifts later entries down to keep the list packed. The
        // freed last slot is nulled. If the entity is not found, nothing happens.
        for (int a = 0; a < mCreatureParty_EntityList_Total; a++)
        {
            if (mCreatureParty_EntityList[a] == e)
            {
                //bump
                for (int b = a; b < mCreatureParty_EntityList_Total - 1; b++)
                {
                    mCreatureParty_EntityList[b] = mCreatureParty_EntityList[b + 1];
                }

                mCreatureParty_EntityList_Total--;
                mCreatureParty_EntityList[mCreatureParty_EntityList_Total] = null;

                return;
            }
        }
    }
    //
    //--Storage
    //
    public cCreatureParty creatureParty_Storage_GetSafe(int indexIn)
    {
        return indexIn >= 0 && indexIn < mCreatureParty_Storage_Total ? mCreatureParty_Storage[indexIn] : null;
    }
    //
    public void creatureParty_Storage_Add(cCreatureParty c)
    {
        if (mCreatureParty_Storage_Total >= mCreatureParty_Storage.Length)
        {
            System.Array.Resize(ref mCreatureParty_Storage, mCreatureParty_Storage.Length + 5);
        }

        mCreatureParty_Storage[mCreatureParty_Storage_Total] = c;
        c.mCreatureParty_BelongToPartyLeader = this.mLinkedEntity;

        //
        mCreatureParty_Storage_Total++;
    }
    //
    public void creatureParty_Storage_RemoveAndBump_FromGameChangerOnly(cCreatureParty c)
    {
        // Same removal as the party list: the first match only, entries shifted down, the last
        // slot nulled, and nothing happens when no match is found.
        for (int a = 0; a < mCreatureParty_Storage_Total; a++)
        {
            if (mCreatureParty_Storage[a] == c)
            {
                //bump
                for (int b = a; b < mCreatureParty_Storage_Total - 1; b++)
                {
                    mCreatureParty_Storage[b] = mCreatureParty_Storage[b + 1];
                }

                mCreatureParty_Storage_Total--;
                mCreatureParty_Storage[mCreatureParty_Storage_Total] = null;

                return;
            }
        }
    }
    #endregion

    #region Equipment
    public bool equip_HasWeapon_Slow()
    {
        //New way
        if (mEquipSlot[DBEquipSlot.mEquipSlotIndex_Weapon_Main].mItem != null && mEquipSlot[DBEquipSlot.mEquipSlotIndex_Weapon_Main].mItem.mItemData.isWeapon())
        {
            return true;
        }

        //Old way
        if (DBEquipSlot.mEquipSlotIndex_Weapon_Secondary < 0)
        {
            return false;
        }

        if (mEquipSlot[DBEquipSlot.mEquipSlotIndex_Weapon_Secondary].mItem != null && mEquipSlot[DBEquipSlot.mEquipSlotIndex_Weapon_Secondary].mItem.mItemData.isWeapon())
        {
            return true;
        }

        return false;
    }
    //
    public bool equip_GetIsEquipped(cItemData itemDataIn)
    {
        for (int a = 0; a < mEquipSlot.Length; a++)
        {
            if (mEquipSlot[a].mItem != null && mEquipSlot[a].mItem.mItemData == itemDataIn)
            {
                return true;
            }
        }

        return false;
    }
    public void equip_ResetToEmpty_ForLoading()
    {
        for (int a = 0; a < mEquipSlot.Length; a++)
        {
            mEquipSlot[a].reset();
        }
    }
    #endregion

    #region Mounts - Sprint Boost
    public bool MountBoost_IsBoosting()
    {
        return m_MountBoost_CurrentTimeLeft > 0.0f;
    }
    //
    public bool MountBoost_CanBoost()
    {
        // A new boost may start once less than half the boost time is left (0.3s of 0.6s), so
        // boosts can be chained before the previous one ends. It also needs a charge and the
        // entity must be mounted.
        return m_MountBoost_CurrentTimeLeft < (MOUNTBOOST_TIME * 0.5f) && m_MountBoost_Remaining > 0 && mLinkedEntity.isInMount();
    }
    //
    public bool MountBoost_Request()
    {
        if (MountBoost_CanBoost() == false)
        {
            return false;
        }

        //
        m_MountBoost_Remaining -= 1;
        m_MountBoost_CurrentTimeLeft = MOUNTBOOST_TIME;
        // Each boost restarts the recharge countdown at 4s, so boosting again delays the next
        // charge.
        m_MountBoost_TimeTillRecoverNext = MOUNTBOOST_RECOVERTIME_FROMBOOST;

        //Particles
        if (mLinkedEntity.mExtension_Mount != null && mLinkedEntity.mExtension_Mount.mCurrentMount != null && mLinkedEntity.mExtension_Mount.mCurrentMount.m_Juice_Boost != null)
        {
            mLinkedEntity.mExtension_Mount.mCurrentMount.m_Juice_Boost.Play();
        }

        //Sound
        cAudioSFX.play(DBAudioSFX_SO.enumEntity.mount_Boost, 1, null, null);

        //Update GUI
        mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.syncMountBoost(mLinkedEntity, false);
        //
        return true;
    }
    //
    public float MountBoost_GetSpeedMult()
    {
        if (MountBoost_IsBoosting())
        {
            // The extra speed fades linearly with the time left. At the start, p is 1 and the
            // multiplier is 2.6. Halfway through (0.3s left), p is 0.5 and the multiplier is 1.8.
            // It falls to 1.0 when the boost ends.
            float p = (m_MountBoost_CurrentTimeLeft / MOUNTBOOST_TIME);
            return 1.0f + p * MOUNTBOOST_SPEEDMULT_ADD;
        }

        return 1.0f;
    }
    //
    public void MountBoost_Update()
    {
        //Main Boosting
        if (m_MountBoost_CurrentTimeLeft > 0.0f)
        {
            //Cancel on Dismount
            if (mLinkedEntity.isInMount() == false)
            {
                // Dismounting ends the boost at once, so the speed multiplier returns to 1.0.
                m_MountBoost_CurrentTimeLeft = 0.0f;
            }
            else
            {
                //
                m_MountBoost_CurrentTimeLeft -= UnityEngine.Time.deltaTime * cGameTimer.mTimerMult_Player;

                if (m_MountBoost_CurrentTimeLeft < 0.0f)
                {
                    m_MountBoost_CurrentTimeLeft = 0.0f;
                }
            }
        }

        //Recharge Check
        if (m_MountBoost_Remaining < m_MountBoost_Max)
        {
            // Ticks only while charges are below the maximum. When full, the countdown keeps
            // whatever value it had.
            m_MountBoost_TimeTillRecoverNext -= UnityEngine.Time.deltaTime * cGameTimer.mTimerMult_Player;

            // After a charge comes back, the countdown resets to the shorter idle time of 0.8s.
            // The remaining charges then refill at 0.8s each until the maximum is reached. Only
            // one charge is added per update, even after a long frame.
            if (m_MountBoost_TimeTillRecoverNext < 0.0f)
            {
                //Once triggered, look for next loop (even if this mounts max value becomes full
                //NOTE: Time is continued from last timer, so if it reaches zero on long frame it will immediately be recharged into next (this is fine)
                m_MountBoost_TimeTillRecoverNext = MOUNTBOOST_RECOVERTIME_FROMIDLE;
                m_MountBoost_Remaining += 1;

                mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.syncMountBoost(mLinkedEntity, false);
            }
        }
    }
    #endregion

    #region Recalc Stats
    public void recalcAsPlayer()
    {
        //Sync GUI Smart box if opened
        if(mLinkedEntity.mControlledByPlayer != null && mLinkedEntity.mControlledByPlayer.mPlayerWindow != null && mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
        {
            // The open smart box is told to re-sync before stats are rebuilt.
            mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
        }

        //Base stats from skills/campaign
        attribute_RecalcTotals();

        //Reset points to spend
        attribute_RecalcPointsLeft();

        //New Stats
        Recalc_ResetNewStats();

        //Ai
        mAI_HasRangedAttack_FullyRanged = false;

        //Resets
        mElementStats_Attack.reset();
        mElementStats_Defence.reset();
        //
        mBuff_Ability_HPMult = 1.0f;
        mBuff_Ability_Creature_CapturingMult = 1.0f;
        mBuff_Ability_Creature_RaisingMult = 1.0f;
        mBuff_Ability_CraftmanshipMult = 1.0f;
        //
        mBuff_Spell_AttackMult_FromBuild = 1.0f;
        mBuff_Spell_AttackMult_FromStatusOrEquip = 1.0f;
        mBuff_Spell_RestorativeMult_FromBuild = 1.0f;

        //General Stats
        mBuff_StealthValue = 0.0f;
        mBuff_EXPGainMult = 1.0f;
        //
        mBuff_SkillEXPGainMult = 1.0f;      //V125X
        //
        mAutoIdentifyItems = false;
        mAllowHitFriendlyNPCs = false;
        //
        mEquipBuffTotal_HPMult = 1.0f;
        mEquipment_PercentageOfArmour_Agile = 0.0f;
        mEquipment_PercentageOfArmour_Heavy = 0.0f;
        mEquipment_PercentageOfArmour_Magic = 0.0f;
        //

        //Current weapon hit data
        mCurrentWeapon_ResolvedProjectileDataContainer = null;
        // Both the live hit data and the snapshot are reset, so a snapshot taken before this
        // recalc does not carry over old weapon values.
        mCurrentWeaponHitData.reset_FromPlayerRecalc();
        mCurrentWeaponHitData_SNAPSHOT_ATTIMEOFHITREQUEST.reset_FromPlayerRecalc();

        //reset Soul Bind
        if (mSoulBindData != null)
        {
            for(int a = 0; a < mSoulBindData.Length; a++)
            {
                // Cleared before equipment is recalculated, so only items found equipped in this
                // pass set it back to true and keep soul-bind progress running.
                mSoulBindData[a].mCurrentlyHasThisEquipped = false;
            }
        }

        //New Stat - Attack
        m_NewStat_AttackBonus += ((float)mLevel * 0.5f) + ((float)mLevel * (float)mLevel * 0.03f);

        //Abilities/Buffs - #COMBINE_FROM_ABILITIESANDBUFFS
        for (int a = 0; a < DBAbility.mTotal; a++)
        {
            // Only unlocked entries of the passive base type contribute. Potencies are added to
            // multipliers that were reset to 1.0 above, so two +0.1 boosts give 1.2, not 1.21.
            if (DBAbility.mData[a].mBaseType != DBAbility.BASETYPE_PASSIVE || mAbilityLocked[a])
            {
                continue;
            }

            //
            switch (DBAbility.mData[a].mSubType)
            {
                case DBAbility.PASSIVETYPE_THP_MULT: { mBuff_Ability_HPMult += DBAbility.mData[a].mPotency; break; }
                case DBAbility.PASSIVETYPE_PHYSICAL_ATTACK_MULT: { mElementStats_Attack.mStat_MULT[DBElementTQ.rPhysical.mIndexInDatabase] += DBAbility.mData[a].mPotency; break; }
                case DBAbility.PASSIVETYPE_PHYSICAL_DEFENCE_MULT: { mElementStats_Defence.mStat_MULT[DBElementTQ.rPhysical.mIndexInDatabase] += DBAbility.mData[a].mPotency; break; }
                // Movement speed is only added to here and is never reset in this method. It
                // relies on the entity's own reset, otherwise repeated recalcs would stack.
                case DBAbility.PASSIVETYPE_MOVEMENT_SPEED: { mLinkedEntity.mBuff_MovementSpeed += DBAbility.mData[a].mPotency; break; }
                case DBAbility.PASSIVETYPE_CREATURE_CAPTURING: { mBuff_Ability_Creature_CapturingMult += DBAbility.mData[a].mPotency; break; }
                case DBAbility.PASSIVETYPE_CREATURE_RAISING: { mBuff_Ability_Creature_RaisingMult += DBAbility.mData[a].mPotency; break; }
                case DBAbility.PASSIVETYPE_CRAFTMANSHIP: { mBuff_Ability_CraftmanshipMult += DBAbility.mData[a].mPotency; break; }
                case DBAbility.PASSIVETYPE_AUTOIDENTIFY: { mAutoIdentifyItems = true; break; }
            }
        }

        //Movement
        mLinkedEntity.mBuff_MovementSpeed += mAttribute_Total[cGameSettings.ATTRIBUTE_DEX] * cGameSettings.PLAYER_MOVEMENT_MULTFROMDEX;

        //Calc power level as player
        Recalc_EquipNew();

        //Spell Frostmite also affects player
        cFormulaManagerTQ.calc_SpellMults(this);

        //Bonus from boosts
        mElementStats_Defence.mStat[DBElementTQ.rPhysical.mIndexInDatabase] += mSkill[DBSkillTQ.rDefensivePhysical.mIndexInDatabase].mLevel * 0.1f;
        mElementStats_Defence.mStat[DBElementTQ.rMagical.mIndexInDatabase] += mSkill[DBSkillTQ.rDefensiveMagical.mIndexInDatabase].mLevel * 0.1f;

        mBuff_Ability_Creature_RaisingMult += mSkill[DBSkillTQ.rMonster_Rearing.mIndexInDatabase].mLevel * 0.02f;

        //Now recalc all others, as normal
        Recalc_Stats();

        //Skill exp
        for (int a = 0; a < mSkill.Length; a++)
        {
            // Skill EXP-to-next-level is recomputed after Recalc_Stats so that it sees the final
            // stats.
            mSkill[a].mEXPTNL = cFormulaManager.mInstance.calcSkillEXPTNL(this, mSkill[a]);
        }

        //Mount Sync
        //
        if (mLinkedEntity.isInMount())
        {
            //Should target matching stuff, siulo etc for visuals if not default skin
            cGameChangerTQ.mount_SyncSpineGraphicToEntity(mLinkedEntity.mExtension_Mount.mCurrentMount, mLinkedEntity);
        }
        //
    }
    //
    private void recalcAsPlayer_AddWeaponAttackBuff(cBuff b, cItemData itemDataIn, bool isMainWeapon, bool isBaseAttack)
    {
        if (b.mType == cBuff.TYPE_ELEMENTAL_MOD_ATTACK)
        {
            //Damage Base for the weapon. Uses (currently) unique formula both for player and AI.
            float a = cFormulaManagerTQ.towardsAttack_Attributes_MeleeAndRanged_ItemBasedAttack_CalcAttributesContribution(this, itemDataIn, DBElement.getSafe(b.mCustomInt1));
            // The skill contribution applies only to base attacks, and both contributions scale
            // the buff amount. For example, an amount of 10 with a = 0.5 and s = 0.2 adds 17.
            float s = isBaseAttack ? cFormulaManagerTQ.towardsAttack_Attributes_MeleeAndRanged_ItemBasedAttack_CalcSkillContribution(this, itemDataIn) : 0.0f;  //Normal attacks have skill. Elements have none.

            //For attributes, mostly doing an additive of the appropriate stat. Stat however should be uncapped.
            mCurrentWeaponHitData.addElementStat(b.mCustomInt1, b.mAmount * (1.0f + a + s), isMainWeapon);
        }

        else if (b.mType == cBuff.TYPE_ELEMENTAL_MULT_ATTACK)
        {
            mCurrentWeaponHitData.addElementStat_MULT(b.mCustomInt1, b.mAmount, isMainWeapon);
        }
    }

    #endregion

    #region Skills
    private void skill_ResetToEmpty_ForLoading()
    {
        for (int s = 0; s < mSkill.Length; s++)
        {
            mSkill[s].reset();
        }
    }
    #endregion

    #region Sprint
    public void sprintRequest()
    {
        if (mLinkedEntity.mIsDead)
        {
            return;
        }

        //Can only be updated externally. MUST FIXED UPDATE ONLY! DO NOT CALL from regular update()
        mSprint_Active_StillRequesting = true;
    }
    //
    public void sprint_SetActive_DontUseThisForRequests(bool valIn)
    {
        mSprint_Active = valIn;
        mSprint_CurrentMult = valIn ? cGameSettings.PLAYER_MOVEMENT_SPEEDMULT_SPRINT : 1.0f;

        if (valIn == false)
        {
            mSprint_Active_StillRequesting = false;
        }
    }
    //
    public void sprint_Update()
    {
        if (mSprint_Active)
        {
            // If sprinting becomes impossible, the request is dropped, so the branch below ends
            // sprint in the same update.
            if (sprint_CanSprint() == false)
            {
                //This triggers update SP to end if not currently in use, but will still enforce if its being used (like the graphics would still be flashing/lit)
                //This pause is required to reset once SP is emptied. Or can set a var on zero SP so it always checks to see whether SP > 0 before sprint can fire again. Same deal really and this is simpler.
                mSprint_Active_StillRequesting = false;
            }

            if (mSprint_Active_StillRequesting == false)
            {
                //Cancel sprint
                sprint_SetActive_DontUseThisForRequests(false);
            }
            else
            {
                //Using sprint. Remove sp
                cGameChanger.modifySP(mLinkedEntity, Time.deltaTime * -20.0f);
            }
        }

        else
        {
            //Not using sprint. Should we activate it?
            if (mSprint_Active_StillRequesting && sprint_CanSprint() == true)
            {
                //Begin sprint
                sprint_SetActive_DontUseThisForRequests(true);
            }
        }

        //Default - must set false every frame, resets at the end of a FixedUpdate()
        mSprint_Active_StillRequesting = false;
    }
    //
    public bool sprint_CanSprint()
    {
        if (cGameSettings.RULE_ENTITY_CANSPRINT == false)
        {
            return false;
        }

        //Out of SP?
        if (mStatSP <= 0)
        {
            return false;
        }

        //Requires 10 stamina (if not already sprinting)
        if (this.mSprint_Active == false && mStatSP <= 10.0f)
        {
            return false;
        }

        if (mLinkedEntity.mIsDead)          //Pending DC?
        {
            return false;
        }

        if (mLinkedEntity.mControlledByPlayer == null)
        {
            return false;
        }

        //Need to move (allows ability to queue shorter sprint on dist move)
        if (mLinkedEntity.mControlledByPlayer.mInputManager_Mem.mMovementVector.magnitude <= 0)
        {
            return false;
        }

        //No sprinting if in a mount
        if (mLinkedEntity.isInMount())
        {
            return false;
        }

        // Sprint is also cancelled when the entity is submerged deeply enough.
        return !mLinkedEntity.submerge_IsSubmerged_EnoughToCancelSprint();
    }
    #endregion

    #region Cooldowns
    private void cooldown_ResetToEmpty_ForLoading()
    {
        for (int a = 0; a < mCooldown_TimeLeft.Length; a++)
        {
            mCooldown_TimeLeft[a] = 0.0f;
        }

        mCooldown_IsActive = false;
    }
    //
    public bool cooldown_IsReady(int itemDataIndexIn)
    {
        return mCooldown_TimeLeft[itemDataIndexIn] <= 0.0f;
    }
    //
    public void cooldown_Set(int itemDataIndexIn, float cooldownMSIn)
    {
        mCooldown_TimeLeft[itemDataIndexIn] = cooldownMSIn;

        //V116 Change, using a custom mutable var so update only has to go through index numbers up to 1 past any cooldowns set. More efficient!
        //DBItem.mData.Length = 10k+, but after the first 200 or so they're all empty. So, its a waste to process all 10,000 cooldowns in 1 update
        mCooldown_IsActive = true;
        //
        if (itemDataIndexIn >= mCooldown_HighestActiveCooldownFound)
        {
            // The bound is stored one past the highest index so that cooldown_Update's "a < bound"
            // loop reaches that index. For example, a cooldown set on index 0 makes the bound 1.
            // The bound only ever grows here and is never lowered.
            mCooldown_HighestActiveCooldownFound = itemDataIndexIn + 1;     //+1, because adding 1 index would mean +1 to detect it. An increment on 0 doesn't work.
        }
    }
    //
    public void cooldown_Update(float deltaIn)
    {
        //Rapid Casts & Dodge senses use their own Abilities Cooldown(s)
        for (int a = 0; a < mAbilityCooldown_TimeLeft.Length; a++)
        {
            if (mAbilityCooldown_TimeLeft[a] > 0.0f)
            {
                // Ability cooldowns tick with the frame's Time.deltaTime, not the deltaIn passed
                // in, and they are clamped at zero. Item cooldowns below use deltaIn and are not
                // clamped.
                mAbilityCooldown_TimeLeft[a] -= Time.deltaTime;

                if (mAbilityCooldown_TimeLeft[a] < 0.0f)
                {
                    mAbilityCooldown_TimeLeft[a] = 0.0f;
                }
            }
        }

        //We can bypass item cooldown on this frame setting this to false, so long as this isn't called again
        //(If an item sets a new Cooldown, update will run next frame)
        if (mCooldown_IsActive == false)
        {
            return;
        }

        //Loop flag
        bool loopAgainNext = false;

        //
        for (int a = 0; a < mCooldown_HighestActiveCooldownFound; a++)
        {
            if(mCooldown_TimeLeft[a] <= 0)
            {
                continue;
            }

            //
            mCooldown_TimeLeft[a] -= deltaIn;
            loopAgainNext = true;
        }

        //Final loop (will be set off if setting a cooldown this update as well, as you may have other cooldowns)
        mCooldown_IsActive = loopAgainNext;
    }
    #endregion

    #region SpecialAttack
    public bool SpecialAttack_IsReady()
    {
        //Full bar
        return m_SpecialAttackBar >= 1.0f;
    }
    public void SpecialAttack_ResetFromLevelLoad()
    {
        m_SpecialAttackBar = 0.0f;
    }
    //
    public void SpecialAttack_ResetFromUsed()
    {
        m_SpecialAttackBar = 0.0f;

        //No equal check here, this is called rarely and only with a reset to 0.
        SpecialAttack_SyncToGUI();
    }
    //
    public void SpecialAttack_Update_Fixed()
    {
        if (m_SpecialAttackBar >= 1.0f)
        {
            //Already fiull
            return;
        }

        //Every x seconds consistently across all players, not frame rate dependent
        if (cUtil.isUniversalTimeActiveThisFrame_FIXED_UPDATE_1500ms())
        {
            SpecialAttack_AddAmount(SPECIAL_ATTACK_AMOUNTTOADD_PER_1AndHalfSECOND);
        }
    }
    //
    public void SpecialAttack_SyncToGUI()
    {
        //GUI connection required
        cGUIModule_SpecialAttackBar specialAttackBar = (mLinkedEntity.mControlledByPlayer != null && mLinkedEntity.mControlledByPlayer.mPlayerWindow != null && mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats != null) ? mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.m_SpecialAttackBar : null;

        //Sync visuals
        if (specialAttackBar)
        {
            specialAttackBar.Sync(m_SpecialAttackBar);
        }
    }
    //
    public void SpecialAttack_AddAmount(float valIn)
    {
        // No gain once full. Cheat-immortal mode multiplies each gain by 12.
        if (m_SpecialAttackBar >= 1.0f)
        {
            return;
        }

        //Cheats
        if (cGameSettings.CHEAT_IMMORTAL)
        {
            valIn *= 12.0f;
        }

        //Add
        m_SpecialAttackBar += valIn;

        //To almost finished
        if (m_SpecialAttackBar >= 0.97f)
        {
            m_SpecialAttackBar = 1.0f;
        }

        //
        SpecialAttack_SyncToGUI();
    }
    #endregion

    #region Misc
    public void update_Fixed(float deltaIn)
    {
        //Cooldowns
        cooldown_Update(deltaIn);

        //Special Attack
        SpecialAttack_Update_Fixed();

        //Stealth - Is Detectable
        if(mTimeSinceLastMoved < 10.0f)
        {
            mTimeSinceLastMoved += deltaIn;
        }

        //Sprint
        sprint_Update();

        //Mount Boosting
        MountBoost_Update();

        //Player interactions. Manual Update - rather than collider or event based
        if (mInteractionManager != null)
        {
            mInteractionManager.updateManual();
        }

        //Temporary Immortal past respawn but before any attacks
        if (mImmortalAfterRespawn > 0)
        {
            mImmortalAfterRespawn -= deltaIn;
        }

        //Soul Bind Item(s)
        if (cUtil.isUniversalTimeActiveThisFrame_FIXED_UPDATE_5000ms() && mSoulBindData != null)
        {
            for(int a = 0; a < mSoulBindData.Length; a++)
            {
                mSoulBindData[a].update_Every5S(); 
            }
        }
    }

    #endregion
}

public class cSoulBindData
{
    //Note: No Save as "Player ID" variable added to the "Item" class.
    //This way if another player got that Soul Bind item, the progress on that would already be maxed out / changed.
    //Since CharacterID are per character, not account - by using a character ID we can have 1 character claim a sigil and if another character gets it later they can't earn it (even if its equipped and they do the quests)

    //Progress in range of 0-1
    public float mProgress;
    public bool mHasGivenReward;        //If true by the time this has loaded in, they have claimed the reward. No other character should get follow up mail etc.
    public cItemData mLinkedItemData;
    public cPlayerData mLinkedPlayerData;

    //Volatile. Set it true on "recalc" if its both equipped and being pointed at.
    public bool mCurrentlyHasThisEquipped;

    //Init
    public cSoulBindData(cPlayerData p, cItemData i)
    {
        this.mLinkedPlayerData = p;
        this.mLinkedItemData = i;
    }
    //
    public void resetForNewGame()
    {
        mProgress = 0.0f;
        mHasGivenReward = false;
        mCurrentlyHasThisEquipped = false;
    }

    //Update
    public void update_Every5S()
    {
        // Progress only runs while the item is equipped, the reward has not been given and item
        // data is linked.
        if (mCurrentlyHasThisEquipped == false || mHasGivenReward == true || mLinkedItemData == null)
        {
            return;
        }

        //Progress
        mProgress += UnityEngine.Time.deltaTime * cGameTimer.mTimerMult_Player * 0.24f * mLinkedItemData.mSoulBound_ProgressSpeedMult * cFormulaManagerTQ.soulBind_CalcIntBonus(mLinkedPlayerData);

        //Reward
        if(mProgress >= 1.0f)
        {
            cGameChanger.soulBind_ProcessComplete(mLinkedPlayerData, this, mLinkedItemData, true);
        }

        //Sync GUI Smart box if opened
        if (mLinkedPlayerData.mLinkedEntity.mControlledByPlayer != null && mLinkedPlayerData.mLinkedEntity.mControlledByPlayer.mPlayerWindow != null && mLinkedPlayerData.mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
        {
            mLinkedPlayerData.mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
        }
    }
    //
    public void toSaveString(System.IO.BinaryWriter writer)
    {
        // Only progress and the reward flag are written. parseFromString must read them back in
        // this same order.
        writer.Write(mProgress);
        writer.Write(mHasGivenReward);
    }
    //
    public bool parseFromString(System.IO.BinaryReader reader)
    {
        // Reports false on a short or bad stream. A partial read can leave mProgress updated while
        // mHasGivenReward keeps its old value.
        try
        {
            mProgress = reader.ReadSingle();
            mHasGivenReward = reader.ReadBoolean();
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}
