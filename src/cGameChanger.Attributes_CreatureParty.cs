/*
 * Static helpers that apply game-rule changes to attributes, card-game inventories and stats,
 * character dialogue and relationships, and creature parties, then refresh whichever player
 * windows are open. Most changes follow the same order: validate the entity and window chain,
 * mutate the data, call recalc_Entity or recalcAsCreature, then resync the GUI. Several actions
 * run in two steps: a request method validates and shows a YES/NO prompt, and a separate _Fulfil
 * method does the work when the player confirms. The morph-stone pair passes its pending state
 * through the static mCreature_MorphData, so each confirmation uses whatever the most recent
 * request stored. Party members move between live map entities and storage records, and their HP
 * is kept in mStatHP_Stored while they are off the map.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

public partial class cGameChanger
{
    public static void attributes_ConfirmCurrentlyEditingSpend(cPlayer player)
    {
        // Commits points staged in the attributes editor. Each pending value is added to the
        // permanent manual total and then zeroed, so a second confirm adds nothing. For example, 3
        // added plus 2 pending becomes 5 added and 0 pending. The pending array must be at least
        // as long as mAttribute_ManuallyAdded.
        cPlayerData playerData = player.mCurrentlyControllingEntity.mPlayerData;
        for (int i = 0; i < playerData.mAttribute_ManuallyAdded.Length; i++)
        {
            playerData.mAttribute_ManuallyAdded[i] += playerData.mAttribute_CurrentlyEditing_PendingConfirm[i];
            playerData.mAttribute_CurrentlyEditing_PendingConfirm[i] = 0;
        }
        // The recalculation runs once after every slot has moved, so derived stats reflect all of
        // the new totals together.
        player.mCurrentlyControllingEntity.recalc_Entity(true);
    }
    public static void attributes_GiveAllPlayerEntities(int attributeType, int amount, bool showMessage = true, bool syncGUI = true)
    {
        // Set after the first entity that accepts the gain, so at most one message appears for the
        // whole party, while every entity still receives the attribute.
        bool isMessageOnceOnly = false;
        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
        {
            if (attributes_Give(cGameSaveManager.mPlayerEntitiesInGameSave[i], attributeType, amount, showMessage && !isMessageOnceOnly, syncGUI)) isMessageOnceOnly = true;
        }
    }
    public static bool attributes_Give(cEntity eIn, int attributeType, int amount, bool showMessage = true, bool syncGUI = true)
    {
        // Valid attribute types are 0 to 4. A null entity or any other type changes nothing and
        // returns false, which the party-wide caller treats as "no message shown".
        if (eIn == null || attributeType < 0 || attributeType >= 5) return false;
        // The gain goes into the map-found pool, which is separate from points the player spends
        // manually, so resetting attributes leaves it untouched.
        eIn.mPlayerData.mAttribute_FoundByMap[attributeType] += amount;
        eIn.recalc_Entity(true);
        if (showMessage)
        {
            string gainText = cLanguage.attribute_GetTextFromGain(attributeType, amount);
            // An empty text from the language table suppresses both the log entry and the popup,
            // although the attribute is still added.
            if (gainText != "")
            {
                cVisualLogManager.addGeneric(gainText);
                // The popup goes to the player controlling this entity, or to the main player when
                // no one controls it.
                cWindow_Message.mSpecificClassInstance.reqNew_OK(eIn.mControlledByPlayer != null ? eIn.mControlledByPlayer : cPlayer.getMainPlayer(), gainText, null, cLanguage.ATTRIBUTE_GAINED);
            }
        }
        if (syncGUI && eIn.mControlledByPlayer != null)
        {
            // The attributes window is only resynced while it is open; a closed window picks up
            // the new values when it is next shown.
            if (eIn.mControlledByPlayer.mPlayerWindow != null && eIn.mControlledByPlayer.mPlayerWindow.mWindow_Attributes != null && eIn.mControlledByPlayer.mPlayerWindow.mWindow_Attributes.mIsActive)
            {
                eIn.mControlledByPlayer.mPlayerWindow.mWindow_Attributes.syncToPlayer();
            }
        }
        return true;
    }
    public static void attributes_Reset(cEntity e, bool openAttributesWindowWhenDone)
    {
        if (e == null || e.mPlayerData == null) return;
        cPlayerData p = e.mPlayerData;
        // Refunds every point spent above the new-game baseline and puts each slot back on that
        // baseline. For example, 8 added against a baseline of 5 returns 3 points to
        // mAttribute_PointsToSpend and leaves 5. A slot below its baseline lowers the pool by the
        // difference.
        for (int i = 0; i < p.mAttribute_ManuallyAdded.Length; i++)
        {
            p.mAttribute_PointsToSpend += p.mAttribute_ManuallyAdded[i] - cGameSettings.ATTRIBUTE_NEWGAMEVAL[i];
            p.mAttribute_ManuallyAdded[i] = cGameSettings.ATTRIBUTE_NEWGAMEVAL[i];
        }
        e.recalc_Entity(true);
        // The window is reopened only for player-controlled entities that have a window
        // collection.
        if (openAttributesWindowWhenDone && e.mControlledByPlayer != null)
        {
            if (e.mControlledByPlayer.mPlayerWindow != null)
            {
                e.mControlledByPlayer.mPlayerWindow.requestWindow_Attributes();
            }
        }
    }
    public static void audio_PlayFootstep(cEntity e, float volMult, cAudioClipGroup overrideIn)
    {
    }
    public static void bank_Request(cEntity e)
    {
        // Every link from the entity down to the "other inventory" window must exist; otherwise
        // the request is silently ignored.
        if (e == null || e.mPlayerData == null || e.mPlayerData.mInventoryBank == null
            || e.mControlledByPlayer == null || e.mControlledByPlayer.mPlayerWindow == null || e.mControlledByPlayer.mPlayerWindow.mWindow_Inventory_Other == null) return;
        // The bank is shown through the generic second-inventory window, titled with the bank
        // label.
        e.mControlledByPlayer.mPlayerWindow.mWindow_Inventory_Other.syncToInventory(e.mPlayerData.mInventoryBank, true, cLanguage.GUI_BANK_TITLE);
    }
    public static void batterSaver_Set(bool valIn)
    {
        // The setting is always stored, but the frame rate changes only on mobile: 30 when battery
        // saver is on and 60 when it is off.
        cGameSettings.RULE_BATTERYSAVER_ENABLED_MOBILEONLY = valIn;
        if(cUtil.isMobile())
            Application.targetFrameRate = valIn ? 30 : 60;
    }
    public static void battle_Request(cEntity sourcePlayerEntity, cEntityType_Battle fightEntity)
    {
        // Open windows are closed and player velocities cleared before the battle-room check, so
        // this happens even when no battle room exists and the method returns early.
        cGUIManager.closeAllFromMapChange();
        player_ResetAllVelocities(true);
        if (cBattleRoomData.mInstance == null) return;
        // The source position and the fight entity are handed to the battle manager before the
        // level change is requested, so the data is in place when the battle room loads.
        cBattleManager.requestStartBattle_SetDataJustBeforeLoadingFight(sourcePlayerEntity.transform.position, fightEntity);
        cLevelManager.levelChange_Request(cBattleRoomData.mInstance, 1.0f);
        cUtil.log("TODO: Battle anim");
    }
    public static void cardGame_Request(cPlayer sourcePlayer, cCharacterData c)
    {
        // Starts a match between the player's data and the given character, then closes the
        // windows of both players so that neither has a menu open over the card game.
        cCardGameManager.request_Play(sourcePlayer.mCurrentlyControllingEntity.mPlayerData, c);
        sourcePlayer.mPlayerWindow.closeAll_FromCardGameEnter();
        cPlayer other;
        other = cPlayer.getOtherPlayer(sourcePlayer);
        // The second player's windows are closed only when that player exists, is active and has a
        // window collection.
        if(other != null && other.mIsActive_ && other.mPlayerWindow != null)
        {
            other.mPlayerWindow.closeAll_FromCardGameEnter();
        }
    }
    public static void cardGame_Request2Player()
    {
        // Only in two-player mode: player 0 plays against player 1, and both players' windows are
        // closed.
        if (!cPlayer.m2PlayerModeActive) return;
        cCardGameManager.request_Play(cPlayer.getPlayer(0).mCurrentlyControllingEntity.mPlayerData, cPlayer.getPlayer(1).mCurrentlyControllingEntity.mPlayerData);
        cPlayer.getPlayer(0).mPlayerWindow.closeAll_FromCardGameEnter();
        cPlayer other;
        other = cPlayer.getOtherPlayer(cPlayer.getPlayer(0));
        if (other != null && other.mIsActive_ && other.mPlayerWindow != null)
        {
            other.mPlayerWindow.closeAll_FromCardGameEnter();
        }
    }
    public static void cardGame_ShowCardMenuFromPlayerMenu(cPlayer sourcePlayer)
    {
        cWindow_CardSelection.mSpecificClassInstance.setActive_FromPlayerMenu(sourcePlayer);
    }
    public static bool cardGame_GiveCard(cCardInventory cardInventory, cCardData cardIn)
    {
        if (cardInventory == null) return false;
        // The return value mirrors modify_AddCard. The card-received achievement hook fires only
        // on a successful add, and only for player-owned card inventories.
        if (cardInventory.modify_AddCard(cardIn))
        {
            if ((cardInventory as cCardInventory_Player) != null)
            {
                DBAchievementTQ.notify_CardGameGotCard((cardInventory as cCardInventory_Player));
            }
            return true;
        }
        return false;
    }
    public static bool cardGame_RemoveCard(cCardInventory cardInventory, cCardData cardIn)
    {
        if (cardInventory == null) return false;
        if (cardInventory.modify_RemoveCard(cardIn))
        {
            return true;
        }
        return false;
    }
    public static void cardGame_GiveStarterCards(cEntity e)
    {
        if (e == null || e.mPlayerData == null || e.mPlayerData.mCardInventory__ == null) return;
        cCardInventory_Player inv;
        inv = e.mPlayerData.mCardInventory__;
        // Tops the inventory up to seven cards. For example, with 4 cards now and no full match
        // deck, three random low-rarity cards from the first non-shiny level group are added. An
        // inventory that already has enough cards for a match, or 7 or more cards, receives
        // nothing.
        int cardCountNow = inv.getTotalCards_UpTo(3);
        int minStarter = 7;
        if (inv.hasEnoughCardsForMatch()) return;
        for (int i = cardCountNow; i < minStarter; i++)
        {
            var c = cardGame_GiveStarterCards_GetARandomLowLevelCard(DBCard.mCardInventory_GenericLevelGroups_NoShinies[0]);
            inv.modify_AddCard(c);
        }
    }
    private static cCardData cardGame_GiveStarterCards_GetARandomLowLevelCard(cCardInventory_GenericLevelGroup c)
    {
        // Picks a random starting card and then walks the group circularly, visiting each card
        // once. A rarity-0 card is returned at once, a rarity-1 card is accepted with a 34%
        // chance, and anything rarer is skipped. The group must contain at least one card.
        int r = cUtil.randomInt(c.mContainer_Card.Length);
        for (int i = 0; i < c.mContainer_Card.Length; i++)
        {
            if (c.mContainer_Card[r].mBaseRarity == 0)
            {
                return c.mContainer_Card[r];
            }
            if (c.mContainer_Card[r].mBaseRarity == 1 && cUtil.randomChance(0.34f))
            {
                return c.mContainer_Card[r];
            }
            r++;
            if (r >= c.mContainer_Card.Length) r = 0;
        }
        // Reached only when a full pass accepts nothing, for example when there are no rarity-0
        // cards and every rarity-1 roll fails; it then returns a uniformly random card of any
        // rarity.
        return c.mContainer_Card[cUtil.randomInt(c.mContainer_Card.Length)];
    }

    /// <summary>
    /// This method and the three below each bump one lifetime counter on the owning player's card
    /// inventory. A game participant with no linked player data or card inventory is ignored.
    /// </summary>
    public static void cardGame_Stat_NumberGamesPlayedIncrease(cCardGamePlayer c)
    {
        if(c != null && c.mBelongTo_Player != null && c.mBelongTo_Player.mCardInventory__ != null)
        {
            c.mBelongTo_Player.mCardInventory__.mStat_NumberOfGamesPlayed++;
        }
    }
    public static void cardGame_Stat_GamesWonIncrease(cCardGamePlayer c)
    {
        if (c != null && c.mBelongTo_Player != null && c.mBelongTo_Player.mCardInventory__ != null)
        {
            c.mBelongTo_Player.mCardInventory__.mStat_TotalGamesWon++;
        }
    }
    public static void cardGame_Stat_GamesLostIncrease(cCardGamePlayer c)
    {
        if (c != null && c.mBelongTo_Player != null && c.mBelongTo_Player.mCardInventory__ != null)
        {
            c.mBelongTo_Player.mCardInventory__.mStat_TotalGamesLost++;
        }
    }
    public static void cardGame_Stat_GamesDrawIncrease(cCardGamePlayer c)
    {
        if (c != null && c.mBelongTo_Player != null && c.mBelongTo_Player.mCardInventory__ != null)
        {
            c.mBelongTo_Player.mCardInventory__.mStat_TotalGamesDrawn++;
        }
    }

    public static void cheat_ForceOpenNearestGate(cEntity e)
    {
        if (e == null) return;
        cMapPosition p = e.mMapPosition;
        cMapObjectPlaceholder placeHolder = null;
        cMapObject result = null;
        int a, b;
        // Scans every chunk in the 77 by 77 chunk grid for spawned gate objects and keeps the one
        // nearest the entity. Squared distances are compared, which gives the same order as real
        // distances without a square root. Because the comparison is strict, the first gate found
        // wins a tie.
        for (a = 0; a < 77; a++)
        {
            for (b = 0; b < 77; b++)
            {
                cChunk c = cChunkManager.mChunkData[a, b];
                for (int i = 0; i < c.mMapObjectPlaceholderTotal; i++)
                {
                    placeHolder = c.mMapObjectPlaceholderData[i];
                    // Only placeholders with a spawned map object of the gate base type are considered.
                    if (placeHolder.mLinkedMapObject != null && placeHolder.mLinkedMapObject.mMapObjectData.mBaseType == DBMapObject.BASETYPE_GATE)
                    {
                        if (result == null)
                        {
                            result = placeHolder.mLinkedMapObject;
                        }
                        else if (result.mMapPosition.calcDistance_NOSQUAREROOT(p) > placeHolder.mMapPosition.calcDistance_NOSQUAREROOT(p))
                        {
                            result = placeHolder.mLinkedMapObject;
                        }
                    }
                }
            }
        }
        if (result != null)
        {
            // The nearest gate's switch number comes from its placeholder flag (mInt1), and
            // toggling that switch changes the gate's state.
            switch_Process_AsToggle(result.mLinkedPlaceholder.mFlag.mInt1, null, false);
        }
    }
    public static void character_ForceSpeakTo(cCharacterData c, cEntity sourceEntity, bool doAsCardDialogue = false)
    {
        // A character whose mLinkedEntityType is null cannot be spoken to.
        if (c == null || c.mLinkedEntityType == null) return;
        cEntity targetEntity = c.mLinkedEntityType;
        // Card dialogue always uses the shared card-game dialogue, even when the character has no
        // dialogue of its own. The normal path needs c.mDialogue.
        if (doAsCardDialogue)
        {
            cDia d = DBDialogueTQ.rCardGame;
            if (targetEntity != null && sourceEntity != null)
            {
                // Turns each side to face the other: an entity flips when the other one is to its
                // left.
                targetEntity.flip_Set(sourceEntity.transform.position.x < targetEntity.transform.position.x);
                sourceEntity.flip_Set(targetEntity.transform.position.x < sourceEntity.transform.position.x);
            }
            cPlayer p;
            // Without a source entity, the dialogue is shown to the main player.
            p = sourceEntity != null ? sourceEntity.mControlledByPlayer : cPlayer.getMainPlayer();
            cDialogueManager.dia_Request(d, p, c, targetEntity);
        }
        else
        {
            if (c.mDialogue != null)
            {
                if (targetEntity != null && sourceEntity != null)
                {
                    targetEntity.flip_Set(sourceEntity.transform.position.x < targetEntity.transform.position.x);
                    sourceEntity.flip_Set(targetEntity.transform.position.x < sourceEntity.transform.position.x);
                }
                cPlayer p;
                p = sourceEntity != null ? sourceEntity.mControlledByPlayer : cPlayer.getMainPlayer();
                cDialogueManager.dia_Request(c.mDialogue, p, c, targetEntity);
            }
        }
    }
    public static void character_RelationshipWithPlayer_Modify(cCharacterData c, float amountIn)
    {
        if (c == null || amountIn == 0) return;
        // Keeps the relationship within 0 to 1. For example, 0.9 plus 0.3 is stored as 1.0. A zero
        // change returns early.
        c.mRelationship_WithPlayer_Current = Mathf.Clamp(c.mRelationship_WithPlayer_Current + amountIn, 0, 1.0f);
    }
    public static bool creatureParty_RequestItem_AttributeBoost(cEntity leaderEntityIn, int attribtueIndexIn)
    {
        if (leaderEntityIn == null || leaderEntityIn.mControlledByPlayer == null || leaderEntityIn.mControlledByPlayer.mPlayerWindow == null || leaderEntityIn.mControlledByPlayer.mPlayerWindow.mWindow_CreatureManage == null) return false;
        cPlayerWindowCollection window = leaderEntityIn.mControlledByPlayer.mPlayerWindow;
        // The boost needs a creature picked in the manage window. If that window is closed, an
        // error is shown and the party window opens so a creature can be chosen, and the method
        // returns false.
        if (!window.mWindow_CreatureManage.mIsActive)
        {
            cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(leaderEntityIn.mControlledByPlayer, cLanguage.CREATURE_CANTUSEITEM_NOCREATURESELECTED_WARN);
            window.requestWindow_CreatureParty();
        }
        else
        {
            // The target is the live entity's party data when the manage window shows a spawned
            // member, and otherwise the storage record the window is showing.
            return creatureParty_RequestItem_AttributeBoost_Fulfil(leaderEntityIn.mControlledByPlayer, window.mWindow_CreatureManage.mCurrentlySyncedEntity != null ? window.mWindow_CreatureManage.mCurrentlySyncedEntity.mCreaturePartyData : window.mWindow_CreatureManage.mCurrentlySyncedCreatureStorage, attribtueIndexIn);
        }
        return false;
    }
    public static bool creatureParty_RequestItem_AttributeBoost_Fulfil(cPlayer p, cCreatureParty c, int attribtueIndexIn)
    {
        if (c == null) return false;
        // Adds one map-found point to the chosen attribute. The index is not range-checked here,
        // so it must be valid for mAttribute_FoundByMap.
        c.mAttribute_FoundByMap[attribtueIndexIn]++;
        // A creature on the map is recalculated as an entity. A stored creature is recalculated as
        // data, and passing it as the second argument lets the manage window resync against that
        // storage record.
        if (c.mLinkedEntity)
        {
            c.mLinkedEntity.recalc_Entity(false);
            creatureParty_SyncGUI(c.mLinkedEntity);
        }
        else
        {
            c.recalcAsCreature();
            creatureParty_SyncGUI(null, c);
        }
        string ignoreThis = "";
        // The title text written through the ref argument is not used.
        cWindow_Message.mSpecificClassInstance.reqNew_OK(p, cLanguage.creature_AddAttributePointFromItem(c, attribtueIndexIn, ref ignoreThis));
        return true;
    }

    public static bool creatureParty_RequestItem_MorphStone(cEntity leaderEntityIn, float potency, cItem sourceItem, cItemData sourceItemData)
    {
        // Uses the same window gating as the attribute boost, including the error and the
        // party-window fallback when nothing is selected.
        if (leaderEntityIn == null || leaderEntityIn.mControlledByPlayer == null || leaderEntityIn.mControlledByPlayer.mPlayerWindow == null || leaderEntityIn.mControlledByPlayer.mPlayerWindow.mWindow_CreatureManage == null) return false;
        cPlayerWindowCollection window = leaderEntityIn.mControlledByPlayer.mPlayerWindow;
        if (!window.mWindow_CreatureManage.mIsActive)
        {
            cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(leaderEntityIn.mControlledByPlayer, cLanguage.CREATURE_CANTUSEITEM_NOCREATURESELECTED_WARN);
            window.requestWindow_CreatureParty();
        }
        else
        {
            cCreatureParty c = window.mWindow_CreatureManage.mCurrentlySyncedEntity != null ? window.mWindow_CreatureManage.mCurrentlySyncedEntity.mCreaturePartyData : window.mWindow_CreatureManage.mCurrentlySyncedCreatureStorage;


            // Morphing needs level 90 or higher, unless the CHEAT_IMMORTAL setting is on.
            if (c.mLevel < 90 && !cGameSettings.CHEAT_IMMORTAL)
            {
                cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(leaderEntityIn.mControlledByPlayer, cLanguage.creature_UseMorphStoneMinLevelNotMet());
                return false;
            }


            // Stores the pending morph in static state for the confirm action. Nothing changes and
            // no item is consumed until creatureParty_RequestItem_MorphStone_Fulfil runs, which is
            // why this method returns false on every path.
            mCreature_MorphData.mCreature = c;
            mCreature_MorphData.mItem = sourceItem;
            mCreature_MorphData.mItemData = sourceItemData;
            // When only the item instance is known, its item data is used for the prompt and as
            // the fallback for removal.
            if (mCreature_MorphData.mItem != null && mCreature_MorphData.mItemData == null) mCreature_MorphData.mItemData = mCreature_MorphData.mItem.mItemData;
            mCreature_MorphData.mPotency = potency;
            mCreature_MorphData.mLeader = leaderEntityIn.mPlayerData;
            string t = "";
            cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(leaderEntityIn.mControlledByPlayer, cLanguage.creature_UseMorphStonePrompt(mCreature_MorphData.mCreature, mCreature_MorphData.mItemData, potency, cFormulaManagerTQ.creature_Morph_GetBonusMultFromLeader(c), ref t), cAction.crCreature_MorphStone_Confirm(null), null, t);
        }
        return false;
    }
    public static void creatureParty_RequestItem_MorphStone_Fulfil()
    {
        cCreatureParty c = mCreature_MorphData.mCreature;
        if (c == null) return;
        int oldLevel = c.mLevel;
        // The leader bonus is read before any field of the creature changes.
        float potency = cFormulaManagerTQ.creature_Morph_GetBonusMultFromLeader(c);
        c.mMorphGeneration++;
        c.mLevel = 1;
        for(int i = 0; i < 5; i++)
        {
            // Scales each manual attribute by the item potency times the leader bonus and
            // truncates the result. For example, 10 points with potency 0.5 and bonus 1.2 become
            // 6.
            c.mAttribute_ManuallyAdded[i] = (int)((float)c.mAttribute_ManuallyAdded[i] * mCreature_MorphData.mPotency * potency);
        }
        // Folds part of the non-genetic combat power into genetics. For example, a total of 500
        // with 100 from genetics, potency 0.5 and bonus 1.2 adds 240, giving 340. The total is
        // then zeroed before the recalculation calls below.
        c.mCombatPower_FromGenetics += (int)((c.mCombatPower_CalculatedTotal - c.mCombatPower_FromGenetics) * mCreature_MorphData.mPotency * potency);
        c.mCombatPower_CalculatedTotal = 0;
        // Consumes one unit from the leader's inventory: the exact item instance if one was given,
        // otherwise any item with matching item data.
        if(mCreature_MorphData.mItem != null) mCreature_MorphData.mLeader.mLinkedEntity.mInventory.removeQuantity(mCreature_MorphData.mItem, 1, true);
        else mCreature_MorphData.mLeader.mLinkedEntity.mInventory.removeQuantity(mCreature_MorphData.mItemData, 1, true);

        if(c.mLinkedEntity != null)
        {
            c.mLinkedEntity.recalc_Entity(false);
            creatureParty_SyncGUI(c.mLinkedEntity);
        }
        else
        {
            c.recalcAsCreature();
            creatureParty_SyncGUI(null, c);
        }
        string title = "";
        if (c.mCreatureParty_BelongToPartyLeader.mControlledByPlayer != null)
            cWindow_Message.mSpecificClassInstance.reqNew_OK(c.mCreatureParty_BelongToPartyLeader.mControlledByPlayer, cLanguage.creature_UseMorphStoneComplete(c, ref title), null, title);
        // Rearing experience scales with the level before the morph. For example, level 95 gives
        // 1425 before the random 0.9 to 1.1 multiplier.
        skill_GiveExp(c.mCreatureParty_BelongToPartyLeader, DBSkillTQ.rMonster_Rearing, oldLevel * 15f, cUtil.randomFloat(0.9f, 1.1f));
        DBAchievementTQ.notify_CreatureMorphed(c);
    }
    public static void creatureParty_SyncGUI(cEntity e, cCreatureParty specialAction_ResyncManageAsEntityInsteadOfStorage = null)
    {
        // Everything below needs the entity's leader to be controlled by a player with a window
        // collection; otherwise the method returns at once.
        if (e == null || e.mCreaturePartyData == null || e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader == null
            || e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader.mControlledByPlayer == null || e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader.mControlledByPlayer.mPlayerWindow == null) return;
        cPlayerWindowCollection pw = e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader.mControlledByPlayer.mPlayerWindow;
        if(pw.mWindow_CreatureParty != null)
        {
            if(pw.mWindow_CreatureParty.mIsActive)
            {
                pw.mWindow_CreatureParty.sync();
            }
        }
        if (pw.mWindow_CreatureManage != null)
        {
            if (pw.mWindow_CreatureManage.mIsActive)
            {
                // When the manage window is showing the storage record passed in, it switches to
                // that record's live entity if one is linked, and otherwise just resyncs. In every
                // other case it resyncs only when it is already showing this entity.
                if (specialAction_ResyncManageAsEntityInsteadOfStorage != null && pw.mWindow_CreatureManage.mCurrentlySyncedCreatureStorage == specialAction_ResyncManageAsEntityInsteadOfStorage)
                {
                    if (specialAction_ResyncManageAsEntityInsteadOfStorage.mLinkedEntity != null)
                    {
                        pw.mWindow_CreatureManage.setSyncedEntity(specialAction_ResyncManageAsEntityInsteadOfStorage.mLinkedEntity, false);
                    }
                    else
                    {
                        pw.mWindow_CreatureManage.sync();
                    }
                }
                else
                {
                    if (pw.mWindow_CreatureManage.mCurrentlySyncedEntity == e)
                    {
                        pw.mWindow_CreatureManage.sync();
                    }
                }
            }
        }
    }
    public static void creatureParty_PromoteEntityToFullPartyMember(cEntity e, cEntity playerEntity)
    {
    }
    public static void creatureParty_RespawnParty(cPlayerData p, bool showMessage = true)
    {
        if (p == null || p.mCreatureParty_EntityList_Total <= 0) return;
        bool setMessage = false;
        for(int i = 0; i < p.mCreatureParty_EntityList_Total; i++)
        {
            // A member counts as down when it is flagged dead or its HP is 0 or less. Each such
            // member is revived at full scale.
            if (p.mCreatureParty_EntityList[i].mIsDead || p.mCreatureParty_EntityList[i].mStatHP_ <= 0f)
            {
                death_RespawnCreatureParty(p.mCreatureParty_EntityList[i].mCreaturePartyData, false, 1.0f, true);
                setMessage = true;
            }
        }
        // The shared static flag allows one "all revived" log line; once set here, later calls
        // skip the message until the flag is cleared.
        if (!mCreature_Respawn_HasShownMessageThisFrame && showMessage && setMessage)
        {
            cVisualLogManager.addGeneric(cLanguage.creature_Revived_All());
            mCreature_Respawn_HasShownMessageThisFrame = true;
        }
    }
    public static void creatureParty_KillAllParty(cPlayerData p)
    {
        if (p == null || p.mCreatureParty_EntityList_Total <= 0) return;
        for (int i = 0; i < p.mCreatureParty_EntityList_Total; i++)
        {
            // Damage of 120% of max HP is applied to each living member, more than a full HP bar.
            if(!p.mCreatureParty_EntityList[i].mIsDead) modifyHP(p.mCreatureParty_EntityList[i], -p.mCreatureParty_EntityList[i].mStatTHP * 1.2f, null, false, true);
        }
    }
    public static void creatureParty_FinallyPutCreatureOnMap(cEntity e, bool setAsFullHP)
    {
        // Recalculating first keeps mStatTHP current before HP is filled or checked.
        e.recalc_Entity(true);
        if (setAsFullHP) e.mStatHP_ = e.mStatTHP;
        // A creature placed with exactly 0 HP enters the map dead but revivable, without a death
        // message, name or HP bar.
        if (e.mStatHP_ == 0)
        {
            if (e.mCreaturePartyData != null)
            {
                e.mCreaturePartyData.mEntityState_Current = cEntityPlaceholder.STATE_DEAD_BUTCANBEREVIVED;
                e.mCreaturePartyData.mTemporariliyDisableDeathMessage = true;
            }
            e.mIsDead = true;
            e.animation_SetDead(true);
            e.entityName_Remove();
            e.mapHPBar_Remove();
        }
        else
        {
            e.mIsDead = false;
            if (e.mMapHPBar != null)
            {
                e.mMapHPBar.set(e.mStatHP_, e.mStatTHP);
            }
            if (e.mCreaturePartyData != null)
            {
                e.mCreaturePartyData.mEntityState_Current = cEntityPlaceholder.STATE_ALIVE;
            }
        }
        cMapPresenter.sync_Request();
    }
    public static void creatureParty_RequestAddToParty(cCreatureParty c, bool showVisualMessage = true)
    {
        if (c == null) return;
        cPlayerData p = c.mCreatureParty_BelongToPartyLeader != null ? c.mCreatureParty_BelongToPartyLeader.mPlayerData : null;
        if (p == null) return;
        // Builds a fresh map entity from the creature's prefab, placed at the leader's position.
        cEntity clone = cEntity.container_SpawnNew(c.mEntityData.mUniquePrefabData);
        clone.setAsCreatureParty(c.mEntityData, DBFactionTQ.rCreatureSameTeam, c);
        clone.mMapPosition.set(p.mLinkedEntity.mMapPosition);
        clone.mEntityData = c.mEntityData;
        clone.initFromNewData(null, true, true);
        // The stored HP is applied after initialisation, and then the creature is added to the
        // party, removed from storage and placed on the map in that order.
        clone.mStatHP_ = c.mStatHP_Stored;
        p.creatureParty_Add(clone);
        p.creatureParty_Storage_RemoveAndBump_FromGameChangerOnly(c);
        creatureParty_FinallyPutCreatureOnMap(clone, false);
        // Passing the storage record lets an open manage window that shows it switch over to the
        // new entity.
        creatureParty_SyncGUI(clone, c);
        if (showVisualMessage && p.mLinkedEntity.mControlledByPlayer != null)
        {
            string title = "";
            cWindow_Message.mSpecificClassInstance.reqNew_OK(p.mLinkedEntity.mControlledByPlayer, cLanguage.creature_AddToPartyConfirmed(c, ref title), null, title);
        }
        DBAchievementTQ.notify_CreatureAddedToParty(p, c);
    }
    public static void creatureParty_RequestRemoveFromParty(cEntity e, bool isFromCreatureManageWindow)
    {
        if (e == null || e.mCreaturePartyData == null || e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader == null 
            || e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader.mControlledByPlayer == null) return;
        string t = "";
        // Only asks for confirmation. The move itself happens through the action that calls
        // creatureParty_RequestRemoveFromParty_Fulfil.
        cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(e.mCreaturePartyData.mCreatureParty_BelongToPartyLeader.mControlledByPlayer, cLanguage.creature_RemoveFromParty(e, ref t), new cAction(cActionManager.GAME_MOVECREATUREPARTY_FROMPARTY_TOSTORAGE), null, t);
    }
    public static void creatureParty_RequestRemoveFromParty_Fulfil(cPlayer p, cEntity overrideEntityIn = null)
    {
        if (overrideEntityIn == null)
        {
            if (p == null || p.mPlayerWindow == null || p.mPlayerWindow.mWindow_CreatureManage == null || p.mPlayerWindow.mWindow_CreatureManage.mCurrentlySyncedEntity == null) return;
        }
        // The creature comes from the override when one is given, and otherwise from the manage
        // window's current selection.
        cEntity e = overrideEntityIn != null ? overrideEntityIn : p.mPlayerWindow.mWindow_CreatureManage.mCurrentlySyncedEntity;
        if (e.mCreaturePartyData == null) return;
        cCreatureParty data = e.mCreaturePartyData;
        cPlayerData pc = data.mCreatureParty_BelongToPartyLeader != null ? data.mCreatureParty_BelongToPartyLeader.mPlayerData : null;
        if (pc == null) return;
        //Close windows
        bool hasLastSelectedEntity = false;
        if (p.mPlayerWindow.mWindow_CreatureManage.mIsActive)
        {
            p.mPlayerWindow.mWindow_CreatureManage.setActive(false, true);
            hasLastSelectedEntity = true;
        }

        // A dead creature is stored with 0 HP, so it returns to the map dead but revivable.
        data.mStatHP_Stored = e.mIsDead ? 0 : e.mStatHP_;
        // The link is cleared before the record goes into storage, so storage holds a record with
        // no live entity; the entity is then taken out of the party and deactivated.
        data.mLinkedEntity = null;
        pc.creatureParty_Storage_Add(data);
        pc.creatureParty_RemoveAndBump_FromGameChangerOnly(e);
        e.setActive(false);
        // When the manage window was open it has been closed, and the party list is reopened and
        // synced in its place.
        if (hasLastSelectedEntity)
        {
            if (p.mPlayerWindow.mWindow_CreatureParty != null)
            {
                p.mPlayerWindow.mWindow_CreatureParty.setActive(true, true);
                p.mPlayerWindow.mWindow_CreatureParty.sync();
            }
        }
    }
    public static void creatureParty_SpawnAllFromPlayer2JoinGame(cPlayer p)
    {
        if (p == null || p.mCurrentlyControllingEntity == null || p.mCurrentlyControllingEntity.mPlayerData == null) return;
        cEntity e = null;
        cCreatureParty c = null;
        for (int i = 0; i < p.mCurrentlyControllingEntity.mPlayerData.mCreatureParty_EntityList_Total; i++)
        {
            e = p.mCurrentlyControllingEntity.mPlayerData.mCreatureParty_EntityList[i];
            if (e != null)
            {
                c = e.mCreaturePartyData;
                // Undoes creatureParty_DeactivateAllFromPlayer2LeftGame: the member is marked as
                // back in the game and alive, moved to its leader, reset and recalculated, and
                // then given back its stored HP.
                c.mTemporariliyNotInGame = false;
                c.mEntityState_Current = cEntityPlaceholder.STATE_ALIVE;
                cEntity leader = c.mCreatureParty_BelongToPartyLeader;
                // If a member has no leader, the method returns and members after it in the list
                // are not processed.
                if (leader == null) return;
                teleport_SendEntityTo(c.mLinkedEntity, leader.mMapPosition.mX, leader.mMapPosition.mY, -1, true);
                e.resetFromRespawn(1.0f);
                e.recalc_Entity(true);
                e.mStatHP_ = c.mStatHP_Stored;
                e.entityName_SyncToCreatureName();
                if(e.mMapHPBar != null)
                {
                    e.mMapHPBar.set(c.mLinkedEntity.mStatHP_, c.mLinkedEntity.mStatTHP);
                }
                // A member that left with 0 stored HP is put back dead but revivable.
                creatureParty_FinallyPutCreatureOnMap(e, false);
            }
        }
    }
    public static void creatureParty_DeactivateAllFromPlayer2LeftGame(cPlayer p)
    {
        if (p == null || p.mCurrentlyControllingEntity == null || p.mCurrentlyControllingEntity.mPlayerData == null) return;
        cEntity e = null;
        for (int i = 0; i < p.mCurrentlyControllingEntity.mPlayerData.mCreatureParty_EntityList_Total; i++)
        {
            e = p.mCurrentlyControllingEntity.mPlayerData.mCreatureParty_EntityList[i];
            // Only active members are handled. Their HP is saved (0 if dead), they are marked dead
            // and temporarily out of the game, and they are hidden by zero scale rather than being
            // deactivated.
            if (e != null && e.mIsActive)
            {
                cCreatureParty c = e.mCreaturePartyData;
                c.mStatHP_Stored = e.mIsDead ? 0 : e.mStatHP_;
                e.mIsDead = true;
                e.entityName_Remove();
                e.mapHPBar_Remove();
                c.mEntityState_Current = cEntityPlaceholder.STATE_DEAD_BUTCANBEREVIVED;
                c.mTemporariliyNotInGame = true;
                e.transform.localScale = Vector3.zero;
            }
        }
    }

}
