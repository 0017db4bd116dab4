using System.Linq;
using UnityEngine;

public partial class cGameChanger //modify game data while providing cool effects. will not permenantly save to game until the player saves, this is only for runtime.
{ //THIS CLASS SHOULD BE DUMB, MEANING THAT THE CALLERS SHOULD KNOW WHAT IS VALID TO CALL THESE FUNCTIONS

    public const int ITEM_GOT_NOTIFY_CONTEXT_NONE = 0;
    public const int ITEM_GOT_NOTIFY_CONTEXT_PICKEDUP = 1;


    //======================================================================================
    //======================================================================================
    //================   HP
    public static bool modifyHP_Percent(cEntity e, float percIn, cEntity sourceEntityIn = null, bool createMapTextIn = true, bool hideGUIFromHit = true)
    {
        // The percentage is taken of max HP, so 0.25 on 200 max HP asks for 50. The result is
        // written into a shared static scratch field, because callers of this overload ignore it.
        return cGameChanger.modifyHP(e, percIn * e.mStatTHP, ref mWorking_ModifyHP_AmoundModifiedRef, sourceEntityIn, createMapTextIn, hideGUIFromHit);
    }
    //
    public static bool modifyHP(cEntity e, float amountIn, cEntity sourceEntityIn = null, bool createMapTextIn = true, bool hideGUIFromHit = true)
    {
        return cGameChanger.modifyHP(e, amountIn, ref mWorking_ModifyHP_AmoundModifiedRef, sourceEntityIn, createMapTextIn, hideGUIFromHit);
    }
    //
    public static bool modifyHP(cEntity e, float amountIn, ref float amountModifiedRef, cEntity sourceEntityIn = null, bool createMapTextIn = true, bool hideGUIFromHit = true)
    {
        //check if healing target (not source) is OK
        if (e == null) { return false; }
        if (e.isOK(true) == false) { return false; }
        if (amountIn == 0) { return false; } //nothing
        // While the game is paused overall, no HP change goes through and false is returned.
        if (cGameTimer.mIsPausedOverall) { return false; } //tasty hack to skip this function during pause

        //special case! A HUGE hack - for a rare case, if an healing entity is already at max HP, cancel it out!
        if (amountIn > 0)
        {
            // Healing an entity already at max HP does nothing and returns false. No text, sync or
            // placeholder update happens.
            if (e.mStatHP_ >= e.mStatTHP) { return false; }
        }
        else
        {
            //if player, check cheats
            if (e.mPlayerData != null)
            {
                // The immortal cheat only shields entities with player data. It reports zero
                // change and skips every later effect.
                if (cGameSettings.CHEAT_IMMORTAL)
                {
                    // Only this early exit writes to amountModifiedRef. The other early returns
                    // leave the caller's value as it was.
                    amountModifiedRef = 0;
                    return false;
                }
            }
            else
            {
                //if we are taking damage and we are immortal, then we return
                if (e.isImmortal())
                {
                    return false;
                }
            }
        }
        // HP is saved here before any modification, so a lethal hit can report exactly what was
        // lost.
        mWorking_ModifyHP_PrevHPBackup = e.mStatHP_; //back this up for now
        // amountModifiedRef begins as the requested amount and is trimmed later. Overheal is
        // subtracted from it, and lethal damage replaces it with the HP that was actually left.
        // The player low-HP reduction and the 2P scaling are not applied to it.
        amountModifiedRef = amountIn; //this is the diff that 'ACTUALLY' changes the stats (important to calc if the entity has the capacity for such an addition 'amountIn'). for example 50 bonus HP shouldn't return 50, but rather whatever already was at full hp e.g. 30 HP so we are really only adding amountModifiedRef (30) HP to it

        // In two-player mode, damage to entities without player data is scaled to 60%. The flag is
        // kept so the floating text can undo the scaling later.
        bool is_PlayerMode_2P_POSSTATUS_With_pvpEdit = cPlayer.m2PlayerModeActive && amountIn < 0 && e.mPlayerData == null;
        if (is_PlayerMode_2P_POSSTATUS_With_pvpEdit)
        {
            amountIn *= 0.6f; //this only effects enemies, player damage deals no modifications
        }

        //give new HP!
        if (amountIn < 0 && e.mPlayerData != null) //if amountIn < 0 aka we are taking damage, and we are also a player
        {
            // For player victims, damage is softened near death. Below 3% of max HP only 20% of
            // the hit lands, below 11% only half lands, and otherwise the full hit lands. Example:
            // 5 HP of 100 max with a hit of -10 loses 5.
            float ratioHP_ = e.mStatHP_ / e.mStatTHP; //if we are a player and taking damage
            if (ratioHP_ < 0.03f)
            {
                e.mStatHP_ += amountIn * 0.2f;
            }
            else if (ratioHP_ < 0.11f)
            {
                e.mStatHP_ += amountIn * 0.5f;
            }
            else
            {
                e.mStatHP_ += amountIn;
            }
        }
        else
        {
            e.mStatHP_ += amountIn;
        }
        if (amountIn < 0)
        {
            //if our attacker is a player, then add to special percentage!
            if (sourceEntityIn != null)
            {
                if (sourceEntityIn.mPlayerData != null)
                {
                    // Each damaging hit from a player adds a fixed 0.0067 to that player's
                    // special-attack meter.
                    sourceEntityIn.mPlayerData.SpecialAttack_AddAmount(0.0067f);

                    //this player hit the target, reset my timer
                    sourceEntityIn.mPlayerData.mAI_TimeSinceLastHitCombatTarget = 0;
                    sourceEntityIn.mPlayerData.mAI_LastHitEntity = e;
                    //the target should fight back at the player that hurt it
                    if (e.mAI_CombatTarget == null && cAIManagerTQ.isCombatTargetValid(e, sourceEntityIn, true))
                    {
                        cAIManagerTQ.setCombatTarget(e, sourceEntityIn);
                    }
                }
                else //the attacker is not a player
                {
                    //It's possible someone is aggroing some pets, because they are following the player and their weapons are attacking a enemy
                    if (e.mPlayerData != null && e.mControlledByPlayer != null && cUtil.randomChance(0.2f)) //controlled by player and is not a pet
                    {
                        //for all party pets
                        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
                        {
                            if (cGameSaveManager.mPlayerEntitiesInGameSave[i] != null &&
                                cGameSaveManager.mPlayerEntitiesInGameSave[i].mIsActive &&
                                cGameSaveManager.mPlayerEntitiesInGameSave[i].mIsDead == false &&
                                cGameSaveManager.mPlayerEntitiesInGameSave[i].mControlledByPlayer == null &&
                                cGameSaveManager.mPlayerEntitiesInGameSave[i].mPlayerData.mPlayerState == cPlayerData.STATE_ACTIVE_IN_PARTY &&
                                cGameSaveManager.mPlayerEntitiesInGameSave[i].mAI_CombatTarget == null &&
                                cAIManagerTQ.isCombatTargetValid(cGameSaveManager.mPlayerEntitiesInGameSave[i], sourceEntityIn, true))
                            {
                                cAIManagerTQ.setCombatTarget(cGameSaveManager.mPlayerEntitiesInGameSave[i], sourceEntityIn);
                            }
                        }
                    }
                }
            }
            //OK we are taking damage
            if (e.mStatHP_ <= 0)
            {
                // On a lethal hit, the reported change is the full HP the entity had before the
                // hit, not the overkill amount. The backup is taken before any change for this
                // reason.
                amountModifiedRef = -mWorking_ModifyHP_PrevHPBackup;
                death_HandleDeath(e, sourceEntityIn);
            }
            else
            {
                //musn't be dead and staying alive, make the color flicker for dramatic effects
                e.ColorFlicker_RequestHit();

                //============= I have granted a mercy. If the damage was NOT lethal, but the entity is a PLAYER, then show visual and SFX feedback done to player here
                if (e.mControlledByPlayer != null)
                {
                    cFishingGameManager.deactivate_IfEntity(e); //if we are stopping to fish, close it!
                    //this is the one who is controlled by a player | non-lethal damage was done to player
                    e.mControlledByPlayer.mInputManager_Mem.mJoypadWrapper.vibration_Request(0.12f, 0.5f);
                    // Feedback strength grows with the share of max HP lost and is capped at 1.
                    // Example: 10 damage on 100 max HP gives 0.2 + 0.1 * 7 = 0.9, and 20 damage
                    // gives 1.0 after the cap.
                    mWorking_ModifyHP_PlayerMultiplyerMod = Mathf.Min(0.2f + (Mathf.Abs(amountModifiedRef) / e.mStatTHP) * 7, 1f); //taking damage on this player
                    cAudioSFX.play(DBAudioSFX_SO.enumEntity.Player_Pain, mWorking_ModifyHP_PlayerMultiplyerMod);
                    cCamera.shake_Request(mWorking_ModifyHP_PlayerMultiplyerMod); //camera shake is different for every player
                    e.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.syncHP(e);
                    cWindow_Corners_Blood.STATICrequest(mWorking_ModifyHP_PlayerMultiplyerMod);  //put blood corner visuals

                    //ensure player has clear view at his game
                    if (hideGUIFromHit && e.mControlledByPlayer != null)
                    {
                        // A hit can close this player's open windows, unless the caller passes
                        // hideGUIFromHit as false.
                        e.mControlledByPlayer.mPlayerWindow.closeAll_FromPlayerHit();
                    }
                }
                else if (e is cEntityType)
                {
                    //this is not a player controlled entity | it is a enemy entity or player entity
                    cEntityType entityChecker = e as cEntityType;
                    if (entityChecker.isEnemy())
                    {
                        cAudioSFX.play(DBAudioSFX_SO.enumEntity.Enemy_Pain, 1f, e.transform); //play enemy sfx
                    }
                    else
                    {
                        cAudioSFX.play(DBAudioSFX_SO.enumEntity.Player_Pain, 1f, e.transform); //play player sfx
                    }
                }

                if (e.mPlayerData != null) //player: if taking damage, and we have a mount active, play a small flinch anim.
                {
                    if (e.isInMount())
                    {
                        e.mExtension_Mount.mCurrentMount.anim_PlayHit();
                    }
                    // Any hit on a player entity that survives removes stealth.
                    ability_RemoveStealthIfHaveIt(e);
                }
            }
        }
        else
        { //OK we are healing
          //to max hp if we go over
            if (e.mStatHP_ > e.mStatTHP)
            {
                // This trims the overheal from the reported amount. Example: 90/100 HP healed by
                // 50 goes to 140, is clamped to 100, and reports 40.
                amountModifiedRef = amountModifiedRef - (e.mStatHP_ - e.mStatTHP);
                e.mStatHP_ = e.mStatTHP;
            }
            //totally healed
            if (e.mControlledByPlayer != null)
            {
                e.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.syncHP(e);
            }
        }


        //party sync
        if (e.mControlledByPlayer == null)
        { //if this is not player controlled
            if (e.mPlayerData != null)
            {
                //we are a pet because we are not controlled by a player and we have player data
                cPlayer playerAlpha = cPlayer.getMainPlayer();
                if (playerAlpha != null && playerAlpha.mPlayerWindow != null && playerAlpha.mPlayerWindow.mWindow_PlayerStats != null)
                {
                    playerAlpha.mPlayerWindow.mWindow_PlayerStats.syncCompanion_HPOnly(e);
                }
            }
            else if (e.mIsDead == false && e is cEntityType_SideScrollerEnemy)
            {
                cEntityType_SideScrollerEnemy flewfie_ = e as cEntityType_SideScrollerEnemy;
                if (flewfie_.m_Flewfie_IsSubMiniboss)
                {
                    //it's a sub-miniboss, sync HP bar
                    if (e.mMapHPBar != null)
                    {
                        e.mMapHPBar.set(e.mStatHP_, e.mStatTHP);
                    }
                }
            }
        }
        else
        {
            //I was hit by a player | modify boss data if necessary
            if (cBoss_SideScrolling.m_CurrentSideScrollingBoss != null)
            {
                // This runs for healing too, because the branch does not check the sign of the
                // amount.
                cBoss_SideScrolling.m_CurrentSideScrollingBoss.m_HasPlayerTakenDamage = true;
            }
        }

        //if is fused creature, and fused sync is active, re-sync with player backup
        if (e.mCreaturePartyData != null && e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader != null && e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader.mControlledByPlayer != null && e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader.mControlledByPlayer.mPlayerWindow != null && e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader.mControlledByPlayer.mPlayerWindow.mWindow_CreatureManage != null && e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader.mControlledByPlayer.mPlayerWindow.mWindow_CreatureManage.mCurrentlySyncedEntity == e)
        {
            e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader.mControlledByPlayer.mPlayerWindow.mWindow_CreatureManage.sync();
        }


        //float text
        if (createMapTextIn)
        {
            // The cast to int drops fractions, so changes smaller than 1 HP spawn no floating
            // text.
            if ((int)amountModifiedRef != 0)
            {
                if (!cGUIManager.m_DisableGUI) //spawning text when navigation announcements or cutscenes are active is pointless and wasteful
                {
                    //only show integers on mapText
                    cMapText t = cMapText.container_SpawnNew();
                    // The caption is built from amountIn after the reductions, not from
                    // amountModifiedRef. That means overkill damage and overheal still show their
                    // full size, while the green/red choice comes from amountModifiedRef's sign.
                    float captionAmount = amountIn; //the caption itself needs to be the exact value that was added
                    if (is_PlayerMode_2P_POSSTATUS_With_pvpEdit)
                    {
                        // This divides out the earlier 0.6 scale, so the caption shows the damage
                        // before scaling. Example: -10 became -6, and the text shows 10.
                        captionAmount = captionAmount / 0.6f;
                    }
                    if (t != null)
                    {
                        // This cast assumes every entity that reaches the text code is a
                        // cEntityType.
                        if ((e as cEntityType).isEnemy() == false)
                        {
                            t.initFromNewData(((int)Mathf.Abs(captionAmount)).ToString(), amountModifiedRef < 0 ? cColor.mColor_Text_Red : cColor.mColor_Text_Green, e.mHPBarLocation != null ? e.mHPBarLocation.position : e.gameObject.transform.position, 0f);
                        }
                        else
                        {
                            // Enemy damage text gets a random horizontal offset between -1 and 1,
                            // so repeated hits do not stack on one spot.
                            t.initFromNewData(((int)Mathf.Abs(captionAmount)).ToString(), amountModifiedRef < 0 ? cColor.mColor_Text_EnemyTakingDamage : cColor.mColor_Text_Green, e.mHPBarLocation != null ? e.mHPBarLocation.position : e.gameObject.transform.position, cUtil.randomFloat(0, 2) - 1);
                        }
                    }
                }
            }
        }

        //update placeholder
        if (e.mLinkedPlaceholder != null)
        {
            e.mLinkedPlaceholder.mCurrentHP = e.mStatHP_;
        }

        // This returns true when a change was applied, including a lethal one.
        return true;
    }
    //
    //
    //======================================================================================
    //======================================================================================
    //================   MP
    public static void modifyMP_Percent(cEntity e, float percIn, cEntity sourceEntityIn = null, bool createMapTextIn = true)
    {
        // Only entities with player data have a max MP to take a percentage of. The others are
        // silently ignored. sourceEntityIn and createMapTextIn are accepted but not used.
        if (e.mPlayerData != null)
        {
            cGameChanger.modifyMP(e, percIn * e.mPlayerData.mStatTMP);
        }
    }
    //
    public static void modifyMP(cEntity e, float amountIn)
    {
        cMoreIndepthData moreIndepthDataOfMember;
        if (e.getMoreIndepthData(out moreIndepthDataOfMember) == false)
        {
            return;
        }
        if (e.isOK(true) == false)
        {
            return;
        }
        if (amountIn == 0)
        {
            return;
        }
        if (amountIn > 0)
        {
            if (moreIndepthDataOfMember.mSpecialPower_IsActive)
            { //mp is locked while the character is using their special power
                return;
            }
            // MP is kept within 0 to max. Gains clamp at the top, and losses clamp at zero instead
            // of failing.
            moreIndepthDataOfMember.mStatMP += amountIn;
            if (moreIndepthDataOfMember.mStatMP >= moreIndepthDataOfMember.mStatTMP)
            {
                moreIndepthDataOfMember.mStatMP = moreIndepthDataOfMember.mStatTMP;
            }
        }
        else
        {
            moreIndepthDataOfMember.mStatMP += amountIn;
            if (moreIndepthDataOfMember.mStatMP < 0)
            {
                moreIndepthDataOfMember.mStatMP = 0;
            }
        }
        //player sync?
        if (e.mControlledByPlayer != null)
        {
            if (e.mControlledByPlayer.mPlayerWindow != null)
            {
                e.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.syncMP(e);
            }
        }
    }
    //
    //======================================================================================
    //======================================================================================
    //================   SP
    public static void modifySP_Percent(cEntity e, float percIn)
    {
        // Only entities with player data have stamina, so any other entity is ignored.
        if (e.mPlayerData != null)
        {
            cGameChanger.modifySP(e, percIn * e.mPlayerData.mStatTSP);
        }
    }
    //
    public static void modifySP(cEntity e, float amountIn)
    {
        if (e.mPlayerData == null)
        {
            return;
        }
        if (e.isOK(true) == false)
        {
            return;
        }
        if (amountIn == 0)
        {
            return;
        }
        if (amountIn > 0)
        {
            // SP is kept within 0 to max, the same way as MP.
            e.mPlayerData.mStatSP += amountIn;
            if (e.mPlayerData.mStatSP >= e.mPlayerData.mStatTSP)
            {
                e.mPlayerData.mStatSP = e.mPlayerData.mStatTSP;
            }
        }
        else
        {
            e.mPlayerData.mStatSP += amountIn;
            if (e.mPlayerData.mStatSP < 0)
            {
                e.mPlayerData.mStatSP = 0;
            }
        }
        if (e.mControlledByPlayer != null)
        {
            if (e.mControlledByPlayer.mPlayerWindow != null)
            {
                e.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.syncSP(e);
            }
        }
    }


    //======================================================================================
    //======================================================================================
    //================   ABILITIES
    public static void ability_ClickContext_FromAbilitySmartbox_RequestUnlock(cAbilityData ab, cPlayer p)
    {
        if (p == null || ab == null) { return; }

        cGameChanger.ability_RequestUnlock(p.mCurrentlyControllingEntity, ab); //user wants to unlock it
    }
    //
    //
    public static void ability_ProcessCoinMapObject(cEntity eIn, cMapObject moIn, bool syncGUINow)
    {
        // The map object's integer flag selects the switch that holds the coin reward.
        cSwitchData sd = DBSwitch.getSafeIndex(moIn.getFlag_Int1());
        if (sd == null) { return; }
        //
        //
        if (sd.mIsActive == false)
        {
            // Activating the switch happens only on the first pickup. The coins, log message and
            // tutorial notice are still given on every call.
            sd.mIsActive = true; //first unlock! let's activate the switch
            cMapPresenter.sync_UpdateMapFromSwitchChange(sd);
        }
        if (sd.mBelongsToPOIData != null && sd.mBelongsToPOIData.mProsperityData != null)
        {
            sd.mBelongsToPOIData.mProsperityData.recalcProsperity();
        }
        //
        //
        cVisualLogManager.addGeneric(cLanguage.ABILITY_GAINED_SHORT(sd.mAbilityCoinsToGive));
        DBTutorialTQ.notify_Ability_GotCoin(eIn);
        cGameChanger.ability_GiveCoin_AllPlayers(sd.mAbilityCoinsToGive, syncGUINow);
    }
    //
    public static void ability_GiveCoin_AllPlayers(int amount, bool syncGUINow)
    {
        if (amount == 0) { return; }
        // Every party slot gets the full amount. The coins are not divided between players.
        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++) //for all the players in the game
        {
            // This always syncs the GUI, whatever syncGUINow was passed. Empty slots are skipped
            // by the null check inside.
            cGameChanger.ability_GiveCoin_SpecificPlayer(amount, cGameSaveManager.mPlayerEntitiesInGameSave[i], true);
        }
    }
    //
    public static void ability_GiveCoin_SpecificPlayer(int amount, cEntity e, bool syncGUINow = true)
    {
        if (amount == 0 || e == null || e.mPlayerData == null) { return; }
        //
        //
        e.mPlayerData.mAbilityCoins_ += amount;
        //
        //
        if (syncGUINow)
        {
            if (e.mControlledByPlayer != null)
            {
                if (e.mControlledByPlayer.mPlayerWindow.mWindow_Ability != null)
                {
                    if (e.mControlledByPlayer.mPlayerWindow.mWindow_Ability.mIsActive)
                    {
                        e.mControlledByPlayer.mPlayerWindow.mWindow_Ability.sync();
                    }
                }
            }
        }
    }
    //
    public static void ability_RemoveCoin(int amount, cEntity e, bool syncGUINow)
    {
        if (amount == 0 || e == null || e.mPlayerData == null) { return; }
        //
        //
        e.mPlayerData.mAbilityCoins_ -= amount;
        // Removing more coins than are held floors the total at zero instead of failing.
        if (e.mPlayerData.mAbilityCoins_ < 0)
        {
            e.mPlayerData.mAbilityCoins_ = 0;
        }
        //
        //
        if (syncGUINow)
        {
            if (e.mControlledByPlayer != null)
            {
                if (e.mControlledByPlayer.mPlayerWindow.mWindow_Ability != null)
                {
                    if (e.mControlledByPlayer.mPlayerWindow.mWindow_Ability.mIsActive)
                    {
                        e.mControlledByPlayer.mPlayerWindow.mWindow_Ability.sync();
                    }
                }
            }
        }
    }
    //
    public static void ability_RequestUnlock(cEntity e, cAbilityData ab)
    {
        // An unlock request is handled only for a player-controlled entity whose ability is still
        // locked. Everything else is silently ignored.
        if (e == null || e.mPlayerData == null || ab == null || e.mPlayerData.mAbilityLocked[ab.mIndexInDatabase] == false || e.mControlledByPlayer == null)
        { //must be locked and exist
            return;
        }
        //
        string deniedReasonMessage_ = ""; //is empty when number is 0, and contains a message when the player is denied.
        if (DBAbility.canUnlockAbility(e.mPlayerData, ab, ref deniedReasonMessage_) == true) //is owner is able to unlock this item?
        {
            string confirmButtonCaption = "";
            // The confirm action calls the fulfil step later, and the fulfil step runs the
            // eligibility check again.
            cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(e.mControlledByPlayer, cLanguage.ability_RequestUnlockMessage(ab, e.mPlayerData.mAbilityCoins_, ref confirmButtonCaption), cAction.crAbilityCoin_UnlockFulfil(ab, e), null, confirmButtonCaption);
        }
        else
        {
            cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(e.mControlledByPlayer, cLanguage.ABILITY_LOCK_CANNOT_UNLOCK + "\n\n" + deniedReasonMessage_, null); //denied
        }
    }
    //
    public static void ability_RequestUnlock_Fulfil(int abilityIndexIn, cEntity e, bool forceUnlockCheat = false)
    {
        cAbilityData ab = DBAbility.getSafe(abilityIndexIn);
        if (ab == null) { return; }
        //
        string deniedReasonMessage_ = ""; //is empty when number is 0, and contains a message when the player is denied.
        // The check is repeated here because state may have changed since the confirm dialog was
        // shown.
        if (DBAbility.canUnlockAbility(e.mPlayerData, ab, ref deniedReasonMessage_) == true) //is owner is able to unlock this item?
        {
            // Under the immortal cheat, or a forced unlock, the ability is unlocked without going
            // through the lock cost.
            if ((!cGameSettings.CHEAT_IMMORTAL) && (!forceUnlockCheat)) //if CHEAT_IMMORTAL,coins are not subtracted
            {
                cGameChanger.lock_RequestUnlock_ReturnTrueForUnlocked(ab.mLock_ActualValueStoredInPlayerData, e);
            }
            e.mPlayerData.mAbilityLocked[ab.mIndexInDatabase] = false;
            // Stats are recalculated because unlocked abilities can change entity stats.
            e.recalc_Entity(); //ability stat changes
            //
            //
            //Sync
            if (e.mControlledByPlayer != null)
            {
                if (e.mControlledByPlayer.mPlayerWindow.mWindow_Ability != null)
                {
                    if (e.mControlledByPlayer.mPlayerWindow.mWindow_Ability.mIsActive)
                    {
                        e.mControlledByPlayer.mPlayerWindow.mWindow_Ability.sync();
                        if (e.mControlledByPlayer.mPlayerWindow.mWindow_Ability.mCanvasGroupFader) { e.mControlledByPlayer.mPlayerWindow.mWindow_Ability.mCanvasGroupFader.requestFade(); } //fade in effect
                    }
                }
            }
            //
            //
            DBAchievementTQ.notify_AbilityUnlocked(e.mPlayerData, ab);
        }
        else
        {
            cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(e.mControlledByPlayer, cLanguage.ABILITY_LOCK_CANNOT_UNLOCK + "\n\n" + deniedReasonMessage_, null); //denied
        }
    }
    //
    public static void ability_ProcessUse(cAbilityData abilityIn, cEntity sourceEntityIn, bool doCostCheck = true)
    {
        // Locked abilities, missing player data, and entities that are not OK are rejected before
        // any feedback is shown.
        if (abilityIn == null || sourceEntityIn == null || sourceEntityIn.isOK(true) == false || sourceEntityIn.mPlayerData == null || sourceEntityIn.mPlayerData.mAbilityLocked[abilityIn.mIndexInDatabase]) { return; } //is ability locked in abilitydata of player

        //
        cPlayer controllerBackup = sourceEntityIn.mControlledByPlayer; //find if this is a player, and store it here
        bool isPlayerControlled = controllerBackup != null;
        //
        bool areAnyNonCriticalWindowsOpen = isPlayerControlled && cGUIManager.mWindowContainer_AreAnyNonCriticalWindowsOpen;    //if this is a player, and there is a window open that is important, we output a WINDOW, not a SMOOTH VISUALLOG|| When the cat is away, the mice will play.
        //
        float towardsAttack_ = 1f;
        //
        //IS FISHING CHECK
        if (sourceEntityIn.isFishing())
        {
            if (isPlayerControlled && !areAnyNonCriticalWindowsOpen)
            {
                cVisualLogManager.addGeneric(cLanguage.FISHING_CANT_USE_ABILITIES); //deny using abilities if fishing!
            }
            else if (isPlayerControlled)
            {
                cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(controllerBackup, cLanguage.FISHING_CANT_USE_ABILITIES);
            }
            // Fishing blocks every ability for every caster, not only players.
            return; //this is a shield if we are in the middle of the fishing minigame
        }
        //
        //
        //IS PLAYER VALIDITY CHECK
        //if I am a player, does my hardware acknowledge me? [if I am a joystick player, do I actually have a joystick active?]
        if (sourceEntityIn.mControlledByPlayer != null && sourceEntityIn.mControlledByPlayer.mInputManager_Mem.interaction_CanCastAbility() == false)
        {
            if (isPlayerControlled && !areAnyNonCriticalWindowsOpen)
            {
                cVisualLogManager.addGeneric(cLanguage.ABILITY_CANTUSE_INPUT_IS_BUSY(abilityIn, true));
            }
            else if (isPlayerControlled)
            {
                cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(controllerBackup, cLanguage.ABILITY_CANTUSE_INPUT_IS_BUSY(abilityIn, false));
            }
            return;
        }
        //
        //
        //IS PASSIVE CHECK
        if (abilityIn.mBaseType == DBAbility.BASETYPE_PASSIVE) //is passive (cannot use passives)
        {
            // Passive abilities can never be cast. The error is shown only when no important
            // window is open, unlike the other checks.
            if (isPlayerControlled && !areAnyNonCriticalWindowsOpen)
            {
                cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(controllerBackup, cLanguage.ABILITY_CANTUSE_ITSPASSIVE(abilityIn));
            }
            return;
        }
        //
        //
        //IS ABILITY COOLDOWN NOT READY CHECK
        if (sourceEntityIn.mPlayerData.mAbilityCooldown_TimeLeft[abilityIn.mIndexInDatabase] > 0)
        { //ability cooldown not ready
            if (isPlayerControlled && !areAnyNonCriticalWindowsOpen)
            {
                cVisualLogManager.addGeneric(cLanguage.ABILITY_CANTUSE_COOLDOWNNOTREADY(sourceEntityIn.mPlayerData, abilityIn, true));
            }
            else if (isPlayerControlled)
            {
                cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(controllerBackup, cLanguage.ABILITY_CANTUSE_COOLDOWNNOTREADY(sourceEntityIn.mPlayerData, abilityIn, false));
            }
            return;
        }
        //
        //
        //COST CHECK (COULD BE SKIPPED IF NECESSARY)
        if (doCostCheck)
        {
            // The mana check allows a 6% shortfall, so 94 MP is enough for a 100-MP ability. The
            // full cost is still subtracted later, with the result clamped at zero.
            if (abilityIn.mCost_Mana > 0 && sourceEntityIn.mPlayerData != null && (sourceEntityIn.mPlayerData.mStatMP < abilityIn.mCost_Mana * 0.94f && !cGameSettings.CHEAT_IMMORTAL))
            {
                if (isPlayerControlled && !areAnyNonCriticalWindowsOpen)
                {
                    cVisualLogManager.addGeneric(cLanguage.ABILITY_CANTUSE_NOTENOUGHMP(abilityIn, true));
                }
                else if (isPlayerControlled)
                {
                    cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(controllerBackup, cLanguage.ABILITY_CANTUSE_NOTENOUGHMP(abilityIn, false));
                }
                return;
            }
            //
            //
            //
            if (abilityIn.mCost_Stamina > 0 && sourceEntityIn.mPlayerData != null && (sourceEntityIn.mPlayerData.mStatSP < abilityIn.mCost_Stamina * 0.9f && !cGameSettings.CHEAT_IMMORTAL))
            {
                if (isPlayerControlled && !areAnyNonCriticalWindowsOpen)
                {
                    cVisualLogManager.addGeneric(cLanguage.ABILITY_CANTUSE_NOTENOUGHSP(abilityIn, true));
                }
                else if (isPlayerControlled)
                {
                    cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(controllerBackup, cLanguage.ABILITY_CANTUSE_NOTENOUGHSP(abilityIn, false));
                }
                return;
            }
        }
        //
        //
        //MOUNT CHECK
        if (abilityIn.mMount_CanBeUsedOnMount == false && sourceEntityIn.isInMount() == true)
        { //cannot be used on mount!
            if (isPlayerControlled && !areAnyNonCriticalWindowsOpen)
            {
                cVisualLogManager.addGeneric(cLanguage.ABILITY_CANTUSE_ON_MOUNT(abilityIn, true));
            }
            else if (isPlayerControlled)
            {
                cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(controllerBackup, cLanguage.ABILITY_CANTUSE_ON_MOUNT(abilityIn, false));
            }
            return;
        }
        //

        //= each own AI will then decide who gets hit, and contacting targeted entities will happen here
        //
        if (sourceEntityIn.mPlayerData != null)
        {
            // The attack multiplier starts at 1 and is adjusted here. It then scales the status
            // potency, scripted attacks, projectiles and actions.
            cFormulaManagerTQ.towardsAttack_Ability(ref towardsAttack_, abilityIn, sourceEntityIn.mPlayerData);
        }
        cEntity[] entitysFoundFromTargeting = null;
        if (abilityIn.mTargetingData != null)
        {
            abilityIn.mTargetingData.getTargetEntities(ref entitysFoundFromTargeting, sourceEntityIn);
        }
        bool wasShootingSuccessful = true;
        //
        //dealing status if can
        if (abilityIn.mLinkedStatusData != null)
        {
            bool atLeastOneEntityFoundToAttack = false;
            // This loop is skipped when targeting produced no array. A linked status with no
            // targeting data would reach here with null.
            for (int i = 0; entitysFoundFromTargeting != null && i < entitysFoundFromTargeting.Length; i++)
            {
                if (entitysFoundFromTargeting[i] != null)
                {
                    bool hasHitTargetSuccessfully_ = false;
                    cGameChanger.status_Add(entitysFoundFromTargeting[i], abilityIn.mLinkedStatusData, ref hasHitTargetSuccessfully_, abilityIn.mPotency * towardsAttack_, true, sourceEntityIn);
                    // A target with neither player data nor creature-party data counts as hit even
                    // when the status did not apply. Only party members can make the cast fail
                    // because they already have the status.
                    if (hasHitTargetSuccessfully_ || (entitysFoundFromTargeting[i].mPlayerData == null && entitysFoundFromTargeting[i].mCreaturePartyData == null))
                    {
                        atLeastOneEntityFoundToAttack = true;
                    }
                }
            }
            if (!atLeastOneEntityFoundToAttack)
            {
                wasShootingSuccessful = false;
                if (isPlayerControlled && !areAnyNonCriticalWindowsOpen)
                {
                    cVisualLogManager.addGeneric(cLanguage.ABILITY_CANTUSE_ALREADY_HAS_STATUS(abilityIn, true));
                }
                else if (isPlayerControlled)
                {
                    cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(controllerBackup, cLanguage.ABILITY_CANTUSE_ALREADY_HAS_STATUS(abilityIn, false));
                }
            }
        }
        //
        //
        //scripted attacks
        if (abilityIn.mScriptedAttack != 0)
        { //if script?
            string reason_ = "";
            bool scriptedAttackResult_ = DBProjectileTQ.scriptedAttack_Process(sourceEntityIn, sourceEntityIn.mPlayerData, abilityIn, abilityIn.mScriptedAttack, ref reason_, towardsAttack_);
            if (scriptedAttackResult_ == false)
            {
                //failed :(
                if (reason_ != "") //tell the player - couldn't activate this move
                {
                    if (isPlayerControlled && !areAnyNonCriticalWindowsOpen)
                    {
                        cVisualLogManager.addGeneric(cTextCol.red(reason_));
                    }
                    else if (isPlayerControlled)
                    {
                        cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(controllerBackup, reason_);
                    }
                }
                // A failed scripted attack ends the cast with no cost or cooldown, even when no
                // reason is shown.
                return;
            }
            // A successful scripted attack marks the cast as successful, overriding a failed
            // status step above it.
            wasShootingSuccessful = true; //successful shot
        }
        //
        //
        //attacks
        if (abilityIn.mLinkedProjectileData != null)
        {
            //find element data from ability, if player
            cElementStats ab_Element_Attack = (sourceEntityIn.mPlayerData != null) ? sourceEntityIn.mPlayerData.mElementStats_Attack : null;
            //
            if (abilityIn.mLinkedProjectileData.mBehaviour_Homing_Enabled == false)
            {
                // Non-homing shots are fired without a target, mNumberToShootAtFoundTarget times,
                // each delayed by its index times the per-shot delay.
                for (int j = 0; j < abilityIn.mTargetingData.mNumberToShootAtFoundTarget; j++)
                {
                    cProjectile p_a = cProjectile.container_SpawnNew(abilityIn.mLinkedProjectileData);
                    p_a.initFromNewData_(null, sourceEntityIn.mMapPosition, Vector3.zero, sourceEntityIn, null, 1, 1, 1, 1, null, null, j * abilityIn.mTargetingData.mDelayBetweenEachShotAtSameTarget, null, true, towardsAttack_, ab_Element_Attack);
                }
            }
            else
            {
                if (entitysFoundFromTargeting == null)
                {
                    wasShootingSuccessful = false;
                    if (isPlayerControlled && !areAnyNonCriticalWindowsOpen)
                    {
                        cVisualLogManager.addGeneric(cLanguage.ABILITY_CANTUSE_NO_TARGET(abilityIn, true));
                    }
                    else if (isPlayerControlled)
                    {
                        cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(controllerBackup, cLanguage.ABILITY_CANTUSE_NO_TARGET(abilityIn, false));
                    }
                }
                else
                {
                    //shoot on every entity if more than 1 entity found in AOE in 1 attack! remove this for loop to make homing projectiles only hit a single target! | projectile is usually destroyed when hits solid object or enemy entity.
                    for (int j = 0; j < entitysFoundFromTargeting.Length; j++)
                    {
                        for (int k = 0; k < abilityIn.mTargetingData.mNumberToShootAtFoundTarget; k++)
                        {
                            cProjectile p_a = cProjectile.container_SpawnNew(abilityIn.mLinkedProjectileData);
                            p_a.initFromNewData_(null, sourceEntityIn.mMapPosition, Vector3.zero, sourceEntityIn, null, 1, 1, 1, 1, null, null, k * abilityIn.mTargetingData.mDelayBetweenEachShotAtSameTarget, entitysFoundFromTargeting[j], true, towardsAttack_, ab_Element_Attack);
                        }
                    }
                }
            }
        }
        //
        //
        if (abilityIn.mActionOnProcess != null)
        { //do action if any isn't null
            // Success needs at least one target whose action reports true. Null slots are skipped.
            bool atLeastOneEntityHasChangedToNotNull = false; //in case the first entity is null but the second wasn't, thus it processed once
            for (int v = 0; entitysFoundFromTargeting != null && v < entitysFoundFromTargeting.Length; v++)
            {
                if (entitysFoundFromTargeting[v] != null)
                {
                    if (cActionManager.processAction(abilityIn.mActionOnProcess, entitysFoundFromTargeting[v], null, null, towardsAttack_, sourceEntityIn))
                    {
                        atLeastOneEntityHasChangedToNotNull = true;
                    }
                }
            }
            if (!atLeastOneEntityHasChangedToNotNull)
            {
                wasShootingSuccessful = false;
                if (isPlayerControlled && !areAnyNonCriticalWindowsOpen)
                {
                    cVisualLogManager.addGeneric(cLanguage.ABILITY_CANTUSE_CANT_DO_ACTION(abilityIn, true));
                }
                else if (isPlayerControlled)
                {
                    cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(controllerBackup, cLanguage.ABILITY_CANTUSE_CANT_DO_ACTION(abilityIn, false));
                }
            }
        }
        //
        //
        //post shot cooldown and anim process
        if (wasShootingSuccessful)
        { //if this is successful, then cooldown the weapon strait away, and play effects accordingly
         	//animate character
            sourceEntityIn.animation_PlayerOnly_PlayAbilityCast_DontDoIfAlreadyAttackingOrLeaping(true);
            //
            //ability cost
            if (abilityIn.mCost_Mana > 0)
            {
                cGameChanger.modifyMP(sourceEntityIn, -abilityIn.mCost_Mana);
            }
            if (abilityIn.mCost_Stamina > 0)
            {
                cGameChanger.modifySP(sourceEntityIn, -abilityIn.mCost_Stamina);
            }
            //cooldown: set the time left of this ability to its delay
            sourceEntityIn.mPlayerData.mAbilityCooldown_TimeLeft[abilityIn.mIndexInDatabase] = cGameSettings.CHEAT_IMMORTAL ? 0.5f : abilityIn.mCooldown_DelayMS;
            if (abilityIn.mOnUse_RemoveStealthFromUser)
            {
                cGameChanger.ability_RemoveStealthIfHaveIt(sourceEntityIn);
            }
            //also sync windows that might be open
            if (sourceEntityIn.mControlledByPlayer != null)
            {
                //sync win
                if (sourceEntityIn.mControlledByPlayer.mPlayerWindow.mWindow_Hotbar != null)
                {
                    sourceEntityIn.mControlledByPlayer.mPlayerWindow.mWindow_Hotbar.sync();
                }
                if (sourceEntityIn.mControlledByPlayer.mPlayerWindow.mWindow_Ability != null)
                {
                    if (sourceEntityIn.mControlledByPlayer.mPlayerWindow.mWindow_Ability.mIsActive)
                    {
                        sourceEntityIn.mControlledByPlayer.mPlayerWindow.mWindow_Ability.sync_CooldownsOnly(sourceEntityIn.mPlayerData);
                    }
                }
            }
            //give exp to appropiate skills
            if (sourceEntityIn.mPlayerData != null)
            {
                if (abilityIn.mSkillData != null)
                {
                    // Skill experience depends on the number of targets found.
                    // A null entitysFoundFromTargeting counts as zero targets.
                    skill_GiveExp(sourceEntityIn, abilityIn.mSkillData, cFormulaManagerTQ.skillExp_CalcFromSuccessfulAbility(abilityIn, entitysFoundFromTargeting != null ? entitysFoundFromTargeting.Length : 0, true));
                }
                if (abilityIn.mSkillData_Extra != null)
                {
                    skill_GiveExp(sourceEntityIn, abilityIn.mSkillData_Extra, cFormulaManagerTQ.skillExp_CalcFromSuccessfulAbility(abilityIn, entitysFoundFromTargeting != null ? entitysFoundFromTargeting.Length : 0, false));
                }
            }
            //if is player, notify achievements that an ability was used
            if (controllerBackup != null)
            {
                DBAchievementTQ.notify_SpellUsed(controllerBackup, abilityIn);
            }
        }
    }
    //
    //
    public static void ability_RemoveStealthIfHaveIt(cEntity e)
    {
        if (e.mPlayerData == null) { return; }
        if (e.mExtension_Status == null) { return; } //no extension present
        if (DBStatusTQ.rStealth_CanBeNull == null) { return; } //no status data on database?
        // The stealth flag is looked up by the status's database index, and only an entity that
        // has it gets status_Remove.
        if (e.mExtension_Status.mHasStatus[DBStatusTQ.rStealth_CanBeNull.mIndexInDatabase])
        { //if stealthed
            cGameChanger.status_Remove(e, DBStatusTQ.rStealth_CanBeNull, true);
        }
    }
    //
    //
    //======================================================================================
    //======================================================================================
    //================   APPEARANCE
    public static void appearance_RequestChange(cEntity e)
    {
        if (e == null) { return; }
        if (e.mControlledByPlayer == null) { return; } //only for players
        if (cWindow_AppearanceEdit.mSpecificClassInstance == null) { return; }
        // The window is tied to the player before it is shown, so it edits that player's entity.
        cWindow_AppearanceEdit.mSpecificClassInstance.setPlayer(e.mControlledByPlayer);
        cWindow_AppearanceEdit.mSpecificClassInstance.mCurrentlyEditingEntity = e;
        cWindow_AppearanceEdit.mSpecificClassInstance.setActive(true, true);
    }
    //
    public static void appearance_FulfilChange(cEntity e, cWindow_AppearanceEdit w)
    {
        string oldName = e.mPlayerData.mPlayerName;
        //
        w.mPlayerCreationModule.copyCreationValuesOverToEntity(e, true, true);
        //
        w.setActive(false, true);
        //
        cGameChangerTQ.equip_SyncAllSpine_FromGameLoad(e); //visual sync even if naked
        //
        //sync HP/MP/SP bars and everything else if this is a player entity!
        if (e.mControlledByPlayer != null)
        {
            if (e.mControlledByPlayer.mPlayerWindow != null)
            {
                e.mControlledByPlayer.mPlayerWindow.sync_SyncAllPlayerWindows_Everything();
            }
        }
        //
        e.syncPlayer_EntityNameAndHPBarFromChange();
    }
    //
    //
    //
    //======================================================================================
    //======================================================================================
    //================   ATTRIBUTES (PLAYER ONLY)
    //======================================================================================
    //======================================================================================
    public static void attributes_ModifyCurrentlyEditing(cPlayer player, int attributeIndex, int amount)
    {
        //CONTEXT: if -1, this is REMOVE, if +1 this is ADD
        cPlayerData pData = player.mCurrentlyControllingEntity.mPlayerData;
        // Points left are recalculated before and after the edit, so the budget check sees current
        // pending values and the stored total matches the result.
        pData.attribute_RecalcPointsLeft();
        if (amount < 0) //-1, remove some points, but only if mAttribute_Intro_CurrentlyEditingThePoints[attributeIndex] is larger than 0 (fails if 0, we cannot remove points to a negative number)
        {
            // Removal happens only when the pending points cover it, so a pending value never goes
            // below zero. Example: 1 pending with a request of -2 does nothing.
            if (pData.mAttribute_CurrentlyEditing_PendingConfirm[attributeIndex] >= -amount) //if there are ATLEAST enough points, to remove this amount (don't throw it negative)
            {
                pData.mAttribute_CurrentlyEditing_PendingConfirm[attributeIndex] += amount;
            }
        }
        else //+1, add some points, but only if the player isn't exceeding his budget
        {
            // Adding happens only when the remaining budget covers the full amount. A request that
            // is too large is dropped rather than partly applied.
            if (pData.mAttribute_PointsToSpend >= amount)
            { //player does have the points to spend
                pData.mAttribute_CurrentlyEditing_PendingConfirm[attributeIndex] += amount;
            }
        }
        pData.attribute_RecalcPointsLeft();
    }
}
