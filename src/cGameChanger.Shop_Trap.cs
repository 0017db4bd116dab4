/*
 * Static game-state operations for shopping, skill experience, soulbinding, teleporting, sleeping,
 * spawn points, statuses, switches and traps. Shop confirmations price the trade through
 * shop_GetBuyPrice or shop_GetSellPrice, move currency and items in the inventory, and then award
 * Bartering experience through skill_GiveExp, which also handles level-ups. Several operations run
 * in two stages around a screen fade. A faded same-map teleport stores its target in
 * mMapPosition_TeleportSameMapRequest, and teleport_SendAllPlayerEntitiesTo_SAMEMAP_FULFIL reads
 * it later. sleep_RequestSleep stores the bed object in mMapObject_FromSleep, and sleep_Fulfil
 * uses it and then clears it.
 */
using UnityEngine;

public partial class cGameChanger {

    #region Shopping

    /// <summary>
    /// Checks whether an item may be sold and, if so, opens the sell confirmation window. Equipped
    /// items and quest items are refused. An empty language string stops the error popup from
    /// showing, but the sale is still refused.
    /// </summary>
    public static void shop_Request_Preconfirm_Sell(cEntity eIn, cItem entityItemToBeSold, cCharacterData sourceShopCharacterIn) {

        if (entityItemToBeSold == null) {
            return;
        }
        // An mEquippedToSlot value of 0 or more means the item is in an equipment slot. Negative
        // values mean it is only in the bag.
        if (entityItemToBeSold.mEquippedToSlot >= 0) {
            if (cLanguage.GUI_SHOP_SELL_CANNOTSELLEQUIPPED != "") {
                if (eIn.mControlledByPlayer != null) {
                    cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(eIn.mControlledByPlayer, cLanguage.GUI_SHOP_SELL_CANNOTSELLEQUIPPED, null);
                }
            }
            return;
        }

        if (entityItemToBeSold.mItemData.mBaseType == DBItem.BASETYPE_QUEST) {
            if (cLanguage.GUI_SHOP_SELL_CANNOTSELLQUESTITEMS != "") {
                if (eIn.mControlledByPlayer != null) {
                    cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(eIn.mControlledByPlayer, cLanguage.GUI_SHOP_SELL_CANNOTSELLQUESTITEMS, null);
                }
            }
            return;
        }

        // The data must be set before the window is requested so that it opens showing this item.
        // It is then pushed to the top so that it draws above the shop window.
        eIn.mControlledByPlayer.mPlayerWindow.mWindow_ShopConfirm.setData_Sell(eIn, entityItemToBeSold, sourceShopCharacterIn);
        eIn.mControlledByPlayer.mPlayerWindow.requestWindow_ShopConfirm();
        cGUIManager.window_PushToTop(eIn.mControlledByPlayer.mPlayerWindow.mWindow_ShopConfirm, -1);
    }
    /// <summary>
    /// Performs a purchase. The total price is computed with the same rules the shop displays, the
    /// currency is removed, and the items are added to the inventory.
    /// </summary>
    public static void shop_Request_Confirm_Buy(cEntity eIn, cShopData shopDataIn, cItem shopItemIn, long quantityIn, int targetSlotIn, cCharacterData sourceShopCharacterIn) {

        long priceTotal = shop_GetBuyPrice(eIn.mPlayerData, shopItemIn.mItemData, quantityIn, sourceShopCharacterIn);
        eIn.mInventory.removeQuantity(DBItem.mCurrencyItemData, priceTotal, false, false);
        // If targetSlotIn is 0 or more, the item goes into that exact inventory slot. Otherwise
        // addItem picks the slot.
        if (targetSlotIn >= 0) {
            eIn.mInventory.addItem_AtSpecificSlot(shopItemIn.mItemData, quantityIn, targetSlotIn, true);
        } else {
            eIn.mInventory.addItem(shopItemIn.mItemData, quantityIn, false, true);
        }
        // Bartering experience equals the price paid times 2.8. Selling uses 0.9 instead, so
        // buying trains the skill about three times faster per coin.
        skill_GiveExp(eIn, DBSkillTQ.rBartering, (float)priceTotal, 2.8f, false);
        if (DBAchievement.mInstance != null) {
            DBAchievement.mInstance.notify_ShopBuy(shopDataIn);
        }
    }
    /// <summary>
    /// Performs a sale. The payout is computed before the items are removed, so it is based on the
    /// quantity being sold.
    /// </summary>
    public static void shop_Request_Confirm_Sell(cEntity eIn, cItem itemIn, long quantityIn, cCharacterData sourceShopCharacterIn) {

        long priceTotal = shop_GetSellPrice(eIn.mPlayerData, itemIn.mItemData, quantityIn, sourceShopCharacterIn);
        eIn.mInventory.removeQuantity(itemIn, quantityIn, false, true);
        eIn.mInventory.addItem(DBItem.mCurrencyItemData, priceTotal, false, true);
        skill_GiveExp(eIn, DBSkillTQ.rBartering, (float)priceTotal, 0.9f, false);
        if (DBAchievement.mInstance != null) {
            DBAchievement.mInstance.notify_ShopSell();
        }
    }

    /*
     * 0.5=1
     * 0==2
     * 1==0.5
     */
    private static float getPriceMultFrom01RelationshipValue(float valIn) {
        // A quadratic that falls across the 0..1 range, so a higher input gives a cheaper
        // multiplier. For example, 0.25 gives 1.4375 and 0.75 gives 0.6875. Its minimum lies at
        // 1.25, outside the range.
        return ((valIn * valIn) - (2.5f * valIn) + 2f);
    }

    #region Shop Get mCurrentGetSet_Buy/Sell Price
    /// <summary>
    /// Starts from a multiplier of 1 and multiplies in a relationship factor, a region prosperity
    /// factor and a Bartering discount. All three apply only when a source character is given. The
    /// per-item price is written through itemPriceEach.
    /// </summary>
    public static long shop_GetBuyPrice(cPlayerData playerDataIn, cItemData itemDataIn, long quantityIn, ref int itemPriceEach, cCharacterData sourceCharacterIn) {

        float dcMult = 1f;
        if (sourceCharacterIn != null) {
            dcMult *= getPriceMultFrom01RelationshipValue(sourceCharacterIn.mRelationship_WithPlayer_Current);
            if (sourceCharacterIn.mBelongsToRegion != null && sourceCharacterIn.mBelongsToRegion.mProsperityData != null) {
                // The prosperity factor is shifted up by 0.5. Prosperity 0 gives 2.5, 0.5 gives
                // 1.5 and 1 gives 1.0. Example: relationship 0.5 (1.0) with prosperity 1 (1.0) and
                // no Bartering skill leaves a shop price of 100 at 100.
                dcMult *= getPriceMultFrom01RelationshipValue(sourceCharacterIn.mBelongsToRegion.mProsperityData.mValue.mTarget) + 0.5f;
            }
            if (playerDataIn != null) {                                         // If playerDataIn is null, assume 0 skill
                                                        // Bartering skill 0 -100: 0-25% price reduction
                dcMult *= 1f - (0.25f * cFormulaManagerTQ.calcSkillMult_Generic(playerDataIn.mSkill[DBSkillTQ.rBartering.mIndexInDatabase], 0f));
            }
        }
        // The cast truncates, and Max makes every item cost at least 1 coin. A shop price of 0
        // therefore still costs 1 per item.
        itemPriceEach = Mathf.Max(1, (int)((float)itemDataIn.mShopPrice * dcMult));
        // itemPriceEach is an int, but the total is computed in long, so large quantities are
        // multiplied as long.
        return itemPriceEach * quantityIn;
    }
    /// <summary>
    /// Builds the same relationship and prosperity multiplier as the buy price, then multiplies in
    /// 1 plus up to 0.27 from Bartering. The result is then inverted, so factors that raise a buy
    /// price lower a sell price.
    /// </summary>
    public static long shop_GetSellPrice(cPlayerData playerDataIn, cItemData itemDataIn, long quantityIn, ref int itemPriceEach, cCharacterData sourceCharacterIn) {

        float dcMult = 1f;
        if (sourceCharacterIn != null) {
            dcMult *= getPriceMultFrom01RelationshipValue(sourceCharacterIn.mRelationship_WithPlayer_Current);
            if (sourceCharacterIn.mBelongsToRegion != null && sourceCharacterIn.mBelongsToRegion.mProsperityData != null) {
                dcMult *= getPriceMultFrom01RelationshipValue(sourceCharacterIn.mBelongsToRegion.mProsperityData.mValue.mTarget) + 0.5f;
            }
            if (playerDataIn != null) {                                         // If playerDataIn is null, assume 0 skill
                dcMult *= 1f + (0.27f * cFormulaManagerTQ.calcSkillMult_Generic(playerDataIn.mSkill[DBSkillTQ.rBartering.mIndexInDatabase], 0f));
            }
        }
        // Example: relationship 1 gives 0.5, and with prosperity 1 the product is 0.5. Inverting
        // that gives 2, so a shop price of 100 sells for 100 × 0.35 × 2 = 70.
        dcMult = 1f / dcMult;
        // The base payout is 35% of the shop price, truncated to an int. The per-item value can be
        // 0 for cheap items.
        itemPriceEach = (int)((itemDataIn.mShopPrice * 0.35) * dcMult);
        long rToReturn = itemPriceEach * quantityIn;
        // The floor of 1 applies to the whole total, not to each item. A quantity of 0, or an item
        // worth 0 each, still pays 1.
        if(rToReturn <= 0) {
            rToReturn = 1;
        }
        return rToReturn;
    }

    /// <summary>
    /// Returns a flat 40% of the shop price, with no relationship, prosperity or skill modifiers.
    /// Returns 0 for null item data.
    /// </summary>
    public static int shop_GetGenericDisplayedValuePrice_ForSmartbox(cItemData itemDataIn) {

        if (itemDataIn == null) {
            return 0;
        }
        return (int)((itemDataIn.mShopPrice * 0.40));
    }

    /// <summary>
    /// Convenience overloads that write the per-item price into the shared static
    /// mWorkingInt_ForItemPrice. Callers that need the per-item value should use the ref overloads.
    /// </summary>
    public static long shop_GetBuyPrice(cPlayerData playerDataIn, cItemData itemDataIn, long quantityIn, cCharacterData sourceCharacterIn) {
        return shop_GetBuyPrice(playerDataIn, itemDataIn, quantityIn, ref mWorkingInt_ForItemPrice, sourceCharacterIn);
    }
    public static long shop_GetSellPrice(cPlayerData playerDataIn, cItemData itemDataIn, long quantityIn, cCharacterData sourceCharacterIn) {
        return shop_GetSellPrice(playerDataIn, itemDataIn, quantityIn, ref mWorkingInt_ForItemPrice, sourceCharacterIn);
    }

    #endregion
    #endregion
    #region Skill Givers

    /// <summary>
    /// Splits experience among the party and returns the largest amount any one member actually
    /// gained. Returns 0 if the entity has no player data or no party entity can be resolved.
    /// </summary>
    public static float skill_GiveExp_All(cEntity eIn, cSkillData skillDataIn, float amountIn, float multIn = 1f) {

        if (skillDataIn == null) {
            return 0f;
        }
        if (eIn.mPlayerData == null) {
            return 0f;
        }
        cEntity entityParty = eIn.mPlayerData != null ? eIn : null;
        // Creature party members hand their experience to the party leader instead of to
        // themselves.
        if (eIn.mCreaturePartyData != null) {
            entityParty = eIn.mCreaturePartyData.mCreatureParty_BelongToPartyLeader;
        }
        if (entityParty == null) {
            return 0f;
        }
        int max = 1;

        // Slot 0 of the shared working array holds the party entity. Other active, living players
        // in the party fill the slots from 1 upward, and max counts how many slots are used.
        cGameSaveManager.mPlayerEntitiesInGameSave_WORKING_USEWITHLOOPS[0] = entityParty;
        cEntity entityCheck;
        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++) {

            entityCheck = cGameSaveManager.mPlayerEntitiesInGameSave[i];
            // The party entity is skipped here because it already sits in slot 0 and would
            // otherwise be counted twice.
            if (entityCheck != null && entityCheck.mIsActive && entityCheck != entityParty) {
                if (entityCheck.mPlayerData != null && !entityCheck.mIsDead) {
                    if (entityCheck.mPlayerData.mPlayerState == cPlayerData.STATE_ACTIVE_IN_PARTY) {
                        cGameSaveManager.mPlayerEntitiesInGameSave_WORKING_USEWITHLOOPS[max] = entityCheck;
                        max++;
                    }
                }
            }
        }
        amountIn *= multIn;
        if (max > 1) {
            // With a party, each member gets an equal share with a 40% bonus. For example, 100
            // experience across 3 members gives 100 / 3 × 1.4 ≈ 46.7 each. A solo player gets the
            // full 100.
            amountIn = (amountIn / (float)max) * 1.4f;
        }

        float highestCalculatedEXP = 0f;
        float newEXPCalc = 0f;

        // Each member's result can differ because skill_GiveExp applies that member's own buff
        // multiplier and max-level check.
        for (int i = 0; i < max; i++) {
            entityCheck = cGameSaveManager.mPlayerEntitiesInGameSave_WORKING_USEWITHLOOPS[i];
            // multIn was already applied to amountIn above, so a neutral multiplier is passed here.
            newEXPCalc = skill_GiveExp(entityCheck, entityCheck.mPlayerData.mSkill[skillDataIn.mIndexInDatabase], amountIn, 1f, false);
            if (newEXPCalc > highestCalculatedEXP) {
                highestCalculatedEXP = newEXPCalc;
            }
        }
        return highestCalculatedEXP;
    }
    /// <summary>
    /// Resolves the skill definition to this entity's own skill instance by its database index,
    /// then delegates.
    /// </summary>
    public static float skill_GiveExp(cEntity eIn, cSkillData skillDataIn, float amountIn, float multIn = 1F, bool showMessage = false) {

        if (skillDataIn == null) {
            return 0f;
        }
        if (eIn.mPlayerData == null) {
            return 0f;
        }
        return skill_GiveExp(eIn, eIn.mPlayerData.mSkill[skillDataIn.mIndexInDatabase], amountIn, multIn, showMessage);
    }
    /// <summary>
    /// Adds amountIn × multIn × the player's skill-experience buff to the skill and handles any
    /// level-ups. Returns the experience added, or 0 when nothing is added: no player data, null
    /// skill, a non-positive amount or multiplier, or the skill already at max level.
    /// </summary>
    public static float skill_GiveExp(cEntity eIn, cSkill skillIn, float amountIn, float multIn = 1f, bool showMessage = false) {

        if (eIn.mPlayerData == null) {
            return 0f;
        }
        if (skillIn == null) {
            return 0f;
        }
        if (amountIn <= 0f || multIn <= 0f) {
            return 0f;
        }
        if (skillIn.mLevel >= cGameSettings.SKILL_MAXLEVEL) {
            return 0f;
        }
        float resultEXPGained = amountIn * multIn * eIn.mPlayerData.mBuff_SkillEXPGainMult;
        if (resultEXPGained <= 0f) {
            return 0f;
        }

        skillIn.mEXP += resultEXPGained;
        if (skillIn.mEXP < 0f) {
            skillIn.mEXP = 0f;
        }
        // Level up?
        bool levelUp = false;
        // The comparison is strict, so experience exactly equal to the next-level amount does not
        // level up. Example: EXP 90, TNL 100, gain 130 gives 220. That levels up once, leaving
        // 120, and loops again against the new TNL.
        while (skillIn.mEXP > skillIn.mEXPTNL) {
            float excessEXP = skillIn.mEXPTNL;
            levelUp = true;
            skill_HandleLevelUp(eIn.mPlayerData, skillIn);

            // At max level, the stored experience is zeroed and TNL is set to 100, and the loop
            // stops. Leftover experience is discarded.
            if (skillIn.mLevel >= cGameSettings.SKILL_MAXLEVEL) {
                skillIn.mEXP = 0f;
                skillIn.mEXPTNL = 100f;
                break;
            }

            skillIn.mEXP -= excessEXP;
            // TNL is recalculated after the level was incremented, so each loop pass compares
            // against the new level's requirement.
            skillIn.mEXPTNL = cFormulaManager.mInstance.calcSkillEXPTNL(eIn.mPlayerData, skillIn);
        }

        // The entity is recalculated and the achievement notified once, after all level-ups. The
        // achievement receives the final level even if several levels were gained at once.
        if (levelUp) {
            eIn.recalc_Entity(true);            // Since a level up changes our stat values, we need to recalc

            if (DBAchievement.mInstance != null) {
                DBAchievement.mInstance.notify_SkillLevelUp(skillIn.mSkillData, skillIn.mLevel);
            }
        }

        // Refreshes the skills window only when it exists and is open, so closed windows are not
        // synced.
        if (eIn.mControlledByPlayer != null && eIn.mControlledByPlayer.mPlayerWindow.mWindow_Skills != null && eIn.mControlledByPlayer.mPlayerWindow.mWindow_Skills.mIsActive) {
            eIn.mControlledByPlayer.mPlayerWindow.mWindow_Skills.sync();
        }
        if (showMessage) {
            if (eIn.mControlledByPlayer != null) {
                cWindow_Message.mSpecificClassInstance.reqNew_OK(eIn.mControlledByPlayer, cLanguage.skill_Experience_GainGeneric(skillIn.mSkillData, resultEXPGained), null, cLanguage.SKILL_EXPERIENCE_GAINED);
            }
        }
        return resultEXPGained;
    }

    /// <summary>
    /// Only increments the level. Experience and TNL bookkeeping stay in skill_GiveExp.
    /// </summary>
    public static void skill_HandleLevelUp(cPlayerData pIn, cSkill skillIn) {
        skillIn.mLevel++;
    }
    #endregion

	// Soulbind
	public static void soulBind_ProcessComplete(cPlayerData p, cSoulBindData s, cItemData itemData, bool showMessage = true)
	{
        // The reward flag is set before the reward is given. showMessage only controls the visual
        // log line.
        s.mHasGivenReward = true;
        reward_Give__DontCallOutisdeAllPlayers(p, itemData.mSoulBound_Reward, false, true);

		if(showMessage)
		{
            cVisualLogManager.addGeneric(cLanguage.SOUL_BIND_COMPLETE(itemData));
        }
    }


    // Teleport

    static public void teleport_SendEntityTo(cEntity e, Vector3 posIn, bool playQuickEffect = false)
    {
        // Moves the transform directly to a world position, without updating mMapPosition. A
        // mount, if present, is moved to the same spot.
        e.transform.position = posIn;
        if (e.isInMount()) e.mountExtension_Get().mCurrentMount.transform.position = e.transform.position;

        // Clears any automove so the entity does not keep walking toward its old target. It also
        // resets the controlling player's input state.
        e.automove_Delete();
        e.resetFromJustTeleported(true);
            if (e.mControlledByPlayer != null) { e.mControlledByPlayer.mInputManager_Mem.reset_Everything(true, false); }
        // The appear effect uses the entity's sorting order plus 1, so it draws in front of the
        // entity.
        if (playQuickEffect) cQuickEffect_TeleportNPC_Appear.request(e.transform.position, e.mSortingGroup.sortingOrder + 1);
    }


	/// <summary>
	/// Moves an entity to tile coordinates and keeps the map position, transform and linked
	/// placeholder in step. Only active entities, or players that are still part of the game, are
	/// moved.
	/// </summary>
	public static void teleport_SendEntityTo(cEntity e, float tileXIn, float tileYIn, int mapIndex_ONLYWORKSWITHPLAYERS = -1, bool teleportCameraInstantlyIfMainPlayer = true)
	{
		if (e.mIsActive || (e.mPlayerData != null && e.mPlayerData.mPlayerState != cPlayerData.STATE_INACTIVE_NOTPARTOFGAME)) 
		{
            e.mMapPosition.mX = tileXIn;
            e.mMapPosition.mY = tileYIn;
            e.transform.position = (Vector3)e.mMapPosition.getUnityPosition();

			// The map index is changed only for entities with player data and only when the given
			// index is 0 or more. The default of -1 keeps the current map.
			if (e.mPlayerData != null && mapIndex_ONLYWORKSWITHPLAYERS >= 0)
			{
				e.mMapPosition.mMapIndex = mapIndex_ONLYWORKSWITHPLAYERS;
			}

			// The placeholder and its character data get the same position so that the saved state
			// matches the live entity.
			if (e.mLinkedPlaceholder != null)
			{
                e.mLinkedPlaceholder.mMapPosition.set(e.mMapPosition);
				if (e.mLinkedPlaceholder.mCharacterData != null)
				{
                    e.mLinkedPlaceholder.mCharacterData.mMapPosition_Current_.set(e.mMapPosition);
				}
			}

			e.resetFromJustTeleported(true);
			// The camera snaps instantly only for the main player. Other players, and calls with
			// the flag off, leave the camera to follow normally.
			if (teleportCameraInstantlyIfMainPlayer && e.mControlledByPlayer != null && e.mControlledByPlayer.isMainPlayer()) 
			{
				cCamera.followTarget_TeleportToInstantly(false);
			}
		}
	}
	/// <summary>
	/// Has no body, so calling it does nothing.
	/// </summary>
	public static void teleport_SendOutOfScopeCharacterTo(cCharacterData c, float xIn, float yIn, int mapIndexOverride = -100)
	{
		// Scrapped
	}
	/// <summary>
	/// Teleports immediately within the current map. It copies the player entities into the
	/// carry-over list, which postLoadProcess_SAMEMAP then places at the tile.
	/// </summary>
	public static void teleport_SendAllPlayerEntitiesTo(float tileXIn, float tileYIn, bool includeDeadEntities, bool syncCameraImmediately)
	{
		cMapManager.carryOverEntityList_Add_CopyFromArray(cGameSaveManager.mPlayerEntitiesInGameSave, includeDeadEntities);
		cMapManager.postLoadProcess_SAMEMAP(tileXIn, tileYIn, syncCameraImmediately);
	}
	/// <summary>
	/// Teleports the whole party. On the current map with a fade, the move is deferred until after
	/// the fade. A different map is loaded with or without a fade. Input managers and interactions
	/// are reset afterwards in both cases.
	/// </summary>
	public static void teleport_SendAllPlayerEntitiesTo(float tileXIn, float tileYIn, int mapIndexIn, cMapPosition sourcePositionIn, bool doMapFade = true, bool autoMoveToThisPosition = true, bool autoSaveNow = true, float fadeSpeedMultIn = 1f, bool doPortalAnim = false, float autoMoveSpeedIn = 0.25f, float autoMoveTileOffsetXIn = 0f, float autoMoveTileOffsetYIn = 0f, bool includeDeadEntities = false, bool syncCameraImmediately = false)
	{
		if (mapIndexIn == cMapManager.mCurrentMapIndex) 
		{
			if (doMapFade) 
			{
				// The carry-over list must be filled before the loop below, because the loop walks
				// mCarryOverEntityList to set automove targets and animations.
				cMapManager.carryOverEntityList_Add_CopyFromArray(cGameSaveManager.mPlayerEntitiesInGameSave, includeDeadEntities);
                // Created on first use and reused after that.
                // teleport_SendAllPlayerEntitiesTo_SAMEMAP_FULFIL reads this position after the
                // fade.
                if (mMapPosition_TeleportSameMapRequest == null) mMapPosition_TeleportSameMapRequest = new cMapPosition(0, 0, 0);
                mMapPosition_TeleportSameMapRequest.set(tileXIn, tileYIn, mapIndexIn);
                // The fade runs 1.3 times the requested speed multiplier on same-map teleports.
                cFadeManager.request_FadeToBlack(fadeSpeedMultIn * 1.3f, cAction.crSendAllEntitiesToSameMap(includeDeadEntities, null), null, false);
                
                for (int i = 0; i < cMapManager.mCarryOverEntityList_Total; i++) {
					// Automove is set only when a source position is given. Each entity walks
					// toward the source tile plus the offsets at autoMoveSpeedIn.
					if (autoMoveToThisPosition && sourcePositionIn != null) {
						cMapManager.mCarryOverEntityList[i].automove_Get(true).set(
							cEntityExtension_Automove.TYPE_WALKTO, 
							(Vector3)sourcePositionIn.getUnityPosition(autoMoveTileOffsetXIn, autoMoveTileOffsetYIn),
							autoMoveSpeedIn, 
							5f,
							null, 
							true, 
							null, 
							true);
					}
					if (doPortalAnim) cMapManager.mCarryOverEntityList[i].animation_PlayPortal();
				}
			} 
			else 
			{
				// Without a fade, the same-map move happens immediately through the simpler
				// overload, and automove and portal animations are skipped.
				teleport_SendAllPlayerEntitiesTo(tileXIn, tileYIn, includeDeadEntities, syncCameraImmediately);
			}
			cPlayer.staticContainer_ResetInputManagersAndInteractions();
			return;
		}

		if (doMapFade) 
		{
			cMapManager.carryOverEntityList_Add_CopyFromArray(cGameSaveManager.mPlayerEntitiesInGameSave, includeDeadEntities);
			// The carry-over list is filled first so that loadMap_RequestWithFade and the loop
			// below act on the same set of entities.
			cMapManager.loadMap_RequestWithFade(tileXIn, tileYIn, mapIndexIn, fadeSpeedMultIn);
			for (int i = 0; i < cMapManager.mCarryOverEntityList_Total; i++) 
			{
				if (autoMoveToThisPosition && sourcePositionIn != null) 
				{
					cMapManager.mCarryOverEntityList[i].automove_Get(true).set(
						cEntityExtension_Automove.TYPE_WALKTO, 
						(Vector3)sourcePositionIn.getUnityPosition(autoMoveTileOffsetXIn, autoMoveTileOffsetYIn),
						autoMoveSpeedIn, 
						5f,
						null, 
						true, 
						null, 
						true);
				}
				if (doPortalAnim) cMapManager.mCarryOverEntityList[i].animation_PlayPortal();
			}
		} 
		else 
		{
			// Without a fade, the map loads directly, and no automove or portal animation is
			// applied.
			cMapManager.loadMap(mapIndexIn, true, tileXIn, tileYIn);
        }
        cPlayer.staticContainer_ResetInputManagersAndInteractions();
    }
    /// <summary>
    /// Completes a faded same-map teleport using the position stored by the overload above. That
    /// overload must have run first, or the stored position is null.
    /// </summary>
    public static void teleport_SendAllPlayerEntitiesTo_SAMEMAP_FULFIL(bool incldudeDeadEntities) {
        teleport_SendAllPlayerEntitiesTo(mMapPosition_TeleportSameMapRequest.mX, mMapPosition_TeleportSameMapRequest.mY, incldudeDeadEntities, true);
        cPlayer.staticContainer_ResetInputManagersAndInteractions();
    }

    // Sleep
    public static void sleep_MarkAsNeedToSleep(bool waitForNightfall = false) {
        // Sets the game-wide flags that require sleeping before play continues. sleep_Fulfil
        // clears the first flag.
        GAMEBOOL_NeedToSleepBeforeContinuing = true;
        GAMEBOOL_NeedToSleepBeforeContinuing___WaitForNightfall = waitForNightfall;
    }
    /// <summary>
    /// Starts sleeping at a map object. It remembers the object, fades the music, backs up the
    /// player's position, walks the entity to the bed and fades to black. The fade's
    /// GAME_SLEEP_FULFIL action follows. Entities without player data are ignored.
    /// </summary>
    public static void sleep_RequestSleep(cEntity e, cMapObject m, bool playSound = true) {
        if (e.mPlayerData == null) {
            return;
        }
        mMapObject_FromSleep = m;
        cAudioMusic.fade_RequestFadeToSilent(false, 2f);

        // The backup position object is created once and reused on later sleeps.
        if(e.mPlayerData.mAutoMovePosition_StoredForBackup == null) {
            e.mPlayerData.mAutoMovePosition_StoredForBackup = new cMapPosition(e.mMapPosition);
        } else {
            e.mPlayerData.mAutoMovePosition_StoredForBackup.set(e.mMapPosition);
        }

        // The entity walks slowly, at speed 0.12, toward the bed's world position while the screen
        // fades.
        e.automove_Get(true).set(cEntityExtension_Automove.TYPE_WALKTO, m.transform.position, 0.12f, 5f, null, true, null, true);
        cFadeManager.request_FadeToBlack(1f, new cAction(cActionManager.GAME_SLEEP_FULFIL, 0, 0f, null, 0, 1f, null), null, false);
    }
    /// <summary>
    /// Ends sleep. Each active player-controlled entity is fully restored and cleansed, and the
    /// time of day is flipped. Weather, lighting and character schedules are refreshed. Any
    /// dialogue attached to the bed then starts.
    /// </summary>
    public static void sleep_Fulfil() {
        GAMEBOOL_NeedToSleepBeforeContinuing = false;
        cAudioMusic.fade_RequestFadeToMax(0.2f);
        cEntity e = null;
        for (int i = 0; i < cPlayer.mStaticContainer_TotalPlayers; i++) {
            e = cPlayer.mStaticContainer_Array[i].mCurrentlyControllingEntity;
            if (e != null && e.mIsActive) {
                e.automove_Delete();
                // Applies the current facing immediately, based on the sign of the flip value, so
                // the entity does not animate turning after the fade.
                e.flip_SetImmediately(e.mPercChanger_Flip.mCurrent < 0);

                // Heals by the entity's total HP stat, which fills HP from any current value.
                modifyHP(e, e.mStatTHP, null, false, true);
                modifyMP_Percent(e, 1f, null, true);
                modifySP_Percent(e, 1f);
                status_RemoveAllHarmful(e, true);
            }
        }

        // Sleeping always toggles the time of day: day becomes night and night becomes day.
        if (cTimeOfDayManager.isDaytime()) {
            cTimeOfDayManager.setAsNighttime(true);
        } else {
            cTimeOfDayManager.setAsDaytime(true);
        }
        cTimeOfDay_HardSettings.SetCurrent_Toggle(true);

        cWeatherManager.state_RandomiseNow_NormalOrRainOnly(true, false, false, false);
        cLightManager.syncColor_IfInGame(true);
        DBCharacter.setCharactersWhereTheyAreSupposedToBeInSchedule();
        // If the bed object carries a dialogue component, the dialogue starts for the main player.
        // The stored object is then cleared so that a later sleep starts fresh.
        if(mMapObject_FromSleep != null) {
            cDia c = mMapObject_FromSleep.GetComponent<cDia>();
            if (c != null) {
                dialogue_ReqestFromInteraction_(cPlayer.getMainPlayer(), null, c, null);
            }
        }
        mMapObject_FromSleep = null;
        if (cWindow_PlayerStats.mSpecificClassInstance != null) {
            cWindow_PlayerStats.mSpecificClassInstance.syncTimeOfDay();
        }
    }

    #region Spawn
    /// <summary>
    /// Stores the spawn as the current scene plus the entry position's sibling index. Reordering
    /// the entry positions under their parent changes which one is used.
    /// </summary>
    public static void spawn_RequestSet(cLevelEntryPosition lep)
    {
        cGameSaveManager.mCurrentGameSave.mCurrentSpawnPositionLevelEnum = cLevelManager.mCurrentLevelData.mSceneEnum;
        cGameSaveManager.mCurrentGameSave.mCurrentSpawnPositionLevelEntryPoint = lep.transform.GetSiblingIndex();
    }
    /// <summary>
    /// Activates a spawn-point object. Every player's spawn is set to it, harmful statuses are
    /// cleared, the activation animation plays and all player entities respawn there. Any extra
    /// interaction action then runs. Entities without player data do nothing.
    /// </summary>
    public static void spawn_RequestSetAtMapObject(cEntity e, cMapObject m, bool playSound = true)
    {
        if (e.mPlayerData == null)
        {
            return;
        }

        // 1) ALL PLAYERS SAVE SPAWNPOINT POSITION
        cEntity eCheck = null;
        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
        {
            eCheck = cGameSaveManager.mPlayerEntitiesInGameSave[i];
            if (eCheck != null && eCheck != null)
            {
                // Every player in the save gets the new spawn position, including inactive ones.
                // Only active ones are cleansed.
                eCheck.mPlayerData.mSpawnPosition.set(m.mMapPosition);
                if (eCheck.mIsActive)
                {
                    if (!eCheck.mIsDead)
                    {
                        status_RemoveAllHarmful(eCheck, true);
                    }
                    // The creature party members of active players are cleansed too, if isOK
                    // reports them valid.
                    for (int ii = 0; ii < eCheck.mPlayerData.mCreatureParty_EntityList_Total; ii++)
                    {
                        if (eCheck.mPlayerData.mCreatureParty_EntityList[ii].isOK(true))
                        {
                            status_RemoveAllHarmful(eCheck.mPlayerData.mCreatureParty_EntityList[ii], true);
                        }
                    }
                }
            }
        }

        // Plays the one-shot activation animation, then queues the looping idle animation to
        // follow it.
        m.mSpineHelper.play("activate", false, 0, true, false, true, 1f, false, 1f, false);
        m.mSpineHelper.queue("idle", true, 0);
        death_RespawnAllPlayerEntities(false, true, m.mMapPosition, true, true, true);
        if (DBAchievement.mInstance != null) {
            DBAchievement.mInstance.notify_InteractedWithMapObject(m, e);
        }
        if (m != null && m.mMapObjectData != null && m.mMapObjectData.mAction_OnInteractionExtra != null)
        {
            cActionManager.processAction(m.mMapObjectData.mAction_OnInteractionExtra, e, e.mControlledByPlayer, null, 1f, e, null, null);
        }

        cMapPresenter.sync_Request();
    }
    #endregion

    #region Status Start
    /// <summary>
    /// Applies a status to every active player entity in the save. A single wasBrandNew variable is
    /// shared, so each call overwrites it and its final value is discarded.
    /// </summary>
    public static void status_Add_AllPlayers(cStatusData statusDataIn, float timeAndStrengthMultIn = 1, bool syncGUINow = true, bool doGenericLevelTest_TargetVsSource = false, bool dontDoANYTHINGifAlreadyGot = false) {
        bool wasBrandNew = true;
        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++) {
            if (cGameSaveManager.mPlayerEntitiesInGameSave[i] != null && cGameSaveManager.mPlayerEntitiesInGameSave[i].mPlayerData != null && cGameSaveManager.mPlayerEntitiesInGameSave[i].mIsActive) {
                status_Add(cGameSaveManager.mPlayerEntitiesInGameSave[i], statusDataIn, ref wasBrandNew, timeAndStrengthMultIn, syncGUINow, null, doGenericLevelTest_TargetVsSource, dontDoANYTHINGifAlreadyGot);
            }
        }
    }
    /// <summary>
    /// Adds or refreshes a status and returns the resulting cStatus. Returns null for a null or
    /// dead entity, null data, a non-positive multiplier, an already-held status when
    /// dontDoANYTHINGifAlreadyGot is set, or a failed level test.
    /// </summary>
    public static cStatus status_Add(cEntity eIn, cStatusData statusDataIn, ref bool wasBrandNew, float timeAndStrengthMultIn = 1, bool syncGUINow = true, cEntity sourceEntity = null, bool doGenericLevelTest_TargetVsSource = false, bool dontDoANYTHINGifAlreadyGot = false) {

        if (eIn == null || eIn.mIsDead || statusDataIn == null || timeAndStrengthMultIn <= 0f) {
            return null;
        }
        if (dontDoANYTHINGifAlreadyGot) {
            if (eIn.mExtension_Status != null && eIn.mExtension_Status.mHasStatus[statusDataIn.mIndexInDatabase] == true) {
                return null;
            }
        }
        // The level test runs only when it is requested and a source entity is given. Without a
        // source, the status always passes this check.
        if (doGenericLevelTest_TargetVsSource && sourceEntity != null) {
            if (!cFormulaManagerTQ.entity_LevelTest_SourceVsTarget(sourceEntity, eIn)) {
                return null;
            }
        }

        cEntityExtension_Status eStatus = eIn.status_GetCreateIfNull();
        cStatus rFinal = null;
        // addStatus reports whether the status was new. Only new statuses on player-controlled
        // entities produce a log message.
        wasBrandNew = eStatus.addStatus(statusDataIn, timeAndStrengthMultIn, true, syncGUINow, ref rFinal);
        if (wasBrandNew) {
            if (eIn.mControlledByPlayer != null) {
                cVisualLogManager.addGeneric(cLanguage.status_Got(statusDataIn));
            }
        }
        // The entity is recalculated even when an existing status was only refreshed.
        eIn.recalc_Entity(true);
        return rFinal;
    }
    /// <summary>
    /// Returns true only when a status was actually removed, and recalculates the entity only in
    /// that case.
    /// </summary>
    public static bool status_Remove(cEntity eIn, cStatusData statusDataIn, bool syncGUINow = true) {
        if (eIn == null || statusDataIn == null || eIn.mExtension_Status == null) return false;
        if (eIn.mExtension_Status.removeStatus(statusDataIn, syncGUINow)) {
            eIn.recalc_Entity(true);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Inactive entities and entities without a status extension are skipped and return false.
    /// </summary>
    public static bool status_RemoveAllHarmful(cEntity eIn, bool syncGUINow = true) {
        if (eIn == null || !eIn.mIsActive || eIn.mExtension_Status == null) return false;
        if (eIn.mExtension_Status.removeAllHarmful(syncGUINow)) {
            eIn.recalc_Entity(true);
            return true;
        }
        return false;
    }
    #endregion
    #region Summoning
    /// <summary>
    /// Always returns false without summoning anything.
    /// </summary>
    public static bool summon_RequestSummon(cEntityData entityData, cEntity fromSourceEntity, cMapPosition sourceMapPositionOverride, cEntity combatTarget = null, float durationMultIn = 1f) {
        return false;
    }

    #endregion

    #region Switch
    /// <summary>
    /// Sets a switchable map object to the requested state and propagates it to the objects it
    /// affects. Nothing happens if it is already in that state.
    /// </summary>
    public static void switch_ProcessSwitch(cEntity sourceEntityIn, cMapObjectType moIn, bool activated = true) {
        if (moIn.switch_IsActivated() == activated) {
            return;
        }
        moIn.switch_SetValue(activated, true);
        moIn.switch_NotifySwitchValueChanged(false);
        cMapObjectType[] mapObjectsAffectedList = null;
        // Only the two button types carry an affected-objects list. Other types change only
        // themselves.
        if (moIn is cMapObjectType_Button) {
            mapObjectsAffectedList = (moIn as cMapObjectType_Button).mMapObjectsAffected;
        } else if (moIn is cMapObjectType_ButtonPressure) {
            mapObjectsAffectedList = (moIn as cMapObjectType_ButtonPressure).mMapObjectsAffected;
        }
        if (mapObjectsAffectedList != null) {
            for (int i = 0; i < mapObjectsAffectedList.Length; i++) {
                if (mapObjectsAffectedList[i] != null) {
                    // Affected objects are set and notified whether or not they were already in
                    // the requested state. Null entries are skipped.
                    mapObjectsAffectedList[i].switch_SetValue(activated, true);
                    mapObjectsAffectedList[i].switch_NotifySwitchValueChanged(false);
                }
            }
        }
    }
    /// <summary>
    /// Flips a global switch and runs its activate or deactivate action. Returns true if either
    /// branch ran. Returns false for index 0, an unknown index, or an active permanent switch.
    /// </summary>
    public static bool switch_Process_AsToggle(int indexIn, cEntity sourceEntityIn, bool wasFromEventSteppedOn = false) {
        if (indexIn == 0) {
            cUtil.log("Cannot process switch #0! index=" + indexIn + ". Switch 0 is reserved as an empty switch and should not be used!");
            return false;
        }
        cSwitchData sData = DBSwitch.getSafeIndex(indexIn);
        cUtil.log("Processing switch #" + indexIn + " as toggle! Exists = " + (sData != null));
        if (sData == null) {
            return false;
        }

        // Achievement support
        if (DBAchievement.mInstance != null) {
            DBAchievement.mInstance.notify_HitSwitch(sData);
        }

        if (!sData.mIsActive) {
            // When triggered by stepping on an event, the state changes only if the switch is set
            // to auto-complete on step. The action still runs either way.
            if (!wasFromEventSteppedOn || wasFromEventSteppedOn && sData.mEvent_AutoSetAsDoneOnSteppedOn) {
                sData.mIsActive = true;
                cMapPresenter.sync_UpdateMapFromSwitchChange(sData);
            }
            if (sData.mAction_OnActivate != null) {
                cActionManager.processAction(sData.mAction_OnActivate, sourceEntityIn, null, null, 1f, sourceEntityIn, null, null);
            }
            return true;
        } else {
            // A permanent switch that is already active cannot be turned off. The call returns
            // false without running its deactivate action.
            if (!sData.mIsPermanent) {
                if (!wasFromEventSteppedOn || wasFromEventSteppedOn && sData.mEvent_AutoSetAsDoneOnSteppedOn) {
                    sData.mIsActive = false;
                    cMapPresenter.sync_UpdateMapFromSwitchChange(sData);
                }
                if (sData.mAction_OnDeactivate != null) {
                    cActionManager.processAction(sData.mAction_OnDeactivate, sourceEntityIn, null, null, 1f, sourceEntityIn, null, null);
                }
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Converts the named global switch to its index and delegates.
    /// </summary>
    public static bool switch_Process_SetState_(DBSwitchTQ.GlobalSwitch indexIn, bool isActiveIn, cEntity sourceEntityIn = null) {
        return switch_Process_SetState_((int)indexIn, isActiveIn, sourceEntityIn);
    }
    /// <summary>
    /// Forces a switch to a state and runs the matching action, even if the switch was already in
    /// that state. Unlike the toggle, this path has no guard against index 0 or permanent switches.
    /// </summary>
    public static bool switch_Process_SetState_(int indexIn, bool isActiveIn, cEntity sourceEntityIn = null) {
        cUtil.log("Processing switch setState=" + isActiveIn);
        cSwitchData sData = DBSwitch.getSafeIndex(indexIn);
        if (sData == null) {
            return false;
        }

        // Achievement support
        if (DBAchievement.mInstance != null) {
            DBAchievement.mInstance.notify_HitSwitch(sData);
        }

        sData.mIsActive = isActiveIn;
        cMapPresenter.sync_UpdateMapFromSwitchChange(sData);

        if (!isActiveIn && sData.mAction_OnDeactivate != null) {
            cActionManager.processAction(sData.mAction_OnDeactivate, sourceEntityIn, null, null, 1f, null, null, null);
        } else if (isActiveIn && sData.mAction_OnActivate != null) {
            cActionManager.processAction(sData.mAction_OnActivate, sourceEntityIn, null, null, 1f, null, null, null);
        }

        return true;
    }
    /// <summary>
    /// Returns false if the saved switch was already activated. Otherwise it marks the switch and
    /// informs the minimap. A null switch skips the marking but still reaches the minimap call.
    /// </summary>
    public static bool switch_ProcessSimpleSavedSwitch(cSavedSwitch ss) {
        if (ss != null) {
            if (ss.mHasBeenActivated__) {
                return false;
            } else {
                ss.SetValue(true, true);
            }
        }
        cWindow_MinimapNew.RequestFromSavedSwitchActivated(ss);
        return true;
    }
    #endregion 

    #region Trap
    /// <summary>
    /// Applies a trap's effect to the entity that touched it, chosen by the trap's subtype.
    /// Subtypes not listed here have no effect.
    /// </summary>
    public static void trap_ProcessTrap_MapObject(cEntity e, cMapObject mo) {
        if (mo.mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_CASTPROJECTILEONCOLLIDEWITHENTITY) {
            // A projectile trap fires only while alive. After a successful shot it goes inactive
            // and plays its trap animation, so it cannot fire again until its state is reset.
            if ((mo.getState() == cMapObjectPlaceholder.STATE_ALIVE) && trap_RequestShoot(mo, Vector2.zero, e)) {
                mo.setState(cMapObjectPlaceholder.STATE_INACTIVE);
                mo.animPlay_Trap(false, false);
            }
        } else if (mo.mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_SPIKES) {
            // Damage trap types remove 28% of HP from players. Other entities take 0.3 of that,
            // which is 8.4%.
            modifyHP_Percent(e, -0.28f * ((e.mPlayerData != null) ? 1f : 0.3f), null, true, true);
        } else if (mo.mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_SPIKES_SWITCHABLE) {
            modifyHP_Percent(e, -0.28f * ((e.mPlayerData != null) ? 1f : 0.3f), null, true, true);
        } else if (mo.mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_WALLSLAMMER) {
            modifyHP_Percent(e, -0.28f * ((e.mPlayerData != null) ? 1f : 0.3f), null, true, true);
        } else if (mo.mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_CIELINGAXE) {
            modifyHP_Percent(e, -0.28f * ((e.mPlayerData != null) ? 1f : 0.3f), null, true, true);
        } else if (mo.mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_ROTATINGSPINNERS) {
            // Rotating spinners hit lighter: 18% of HP for players and 5.4% for other entities.
            modifyHP_Percent(e, -0.18f * ((e.mPlayerData != null) ? 1f : 0.3f), null, true, true);
        }
    }
    #endregion
}
