/*
 * Carries out player-facing game actions as static helpers: renaming the creature being managed,
 * showing the credits, swapping control and giving orders between a player's character and its AI
 * companion, running a crafting session, and offering the crystal bean respawn window. Most state
 * is shared through statics: the save manager's player entity array, the static player container
 * array and singleton message windows. Crafting follows a set order: craft_ShowWindow prepares the
 * window, craft_StartCrafting checks and consumes ingredients into a free recipe activity, and
 * craft_CollectItemsAndReset pays out, returns leftovers, grants experience and detaches every
 * window from the activity. craft_CancelCrafting can end an activity before collection. After each
 * state change, player windows are resynced so no GUI keeps showing stale entity data.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class cGameChanger {

    /// <summary>
    /// Renames whatever the creature manage window is showing, and only while that window is
    /// active. A live entity with party data takes priority over a stored creature. If neither is
    /// set, nothing changes and no sync happens.
    /// </summary>
    public static void creatureParty_SetName_CurrentlyManaged(cPlayer p, string nameIn)
    {
        if( p == null || p.mPlayerWindow == null || p.mPlayerWindow.mWindow_CreatureManage == null || p.mPlayerWindow.mWindow_CreatureManage.mIsActive == false )
        {
            return;
        }

        if( p.mPlayerWindow.mWindow_CreatureManage.mCurrentlySyncedEntity != null && p.mPlayerWindow.mWindow_CreatureManage.mCurrentlySyncedEntity.mCreaturePartyData != null )
        {
            p.mPlayerWindow.mWindow_CreatureManage.mCurrentlySyncedEntity.mCreaturePartyData.mName = nameIn;
            // The entity's displayed name is taken from its party data, so it has to be resynced
            // after the rename or the world label would keep the old name.
            p.mPlayerWindow.mWindow_CreatureManage.mCurrentlySyncedEntity.entityName_SyncToCreatureName();
            p.mPlayerWindow.mWindow_CreatureManage.sync();
        } else if( p.mPlayerWindow.mWindow_CreatureManage.mCurrentlySyncedCreatureStorage != null )
        {
            p.mPlayerWindow.mWindow_CreatureManage.mCurrentlySyncedCreatureStorage.mName = nameIn;
            p.mPlayerWindow.mWindow_CreatureManage.sync();
        }
    }

    /// <summary>
    /// Shows a fixed credits message to the given player through the super message window.
    /// </summary>
    public static void credits_Show(cPlayer p)
    {
        cWindow_SuperMessage.request( p , "Flewfie's Adventure" , 
            "Art, animation, design, level design\n" +
            " - Jane Doe\n\n" +
            "Programming, music - John Roe\n\n\n" +
            "Thank you so much for your support!" , 
            true );
    }

    /// <summary>
    /// Walks the save's player entity array in index order and returns the first entry that is
    /// active, alive, in the in-party state and not controlled by any player, so it is AI-run.
    /// Returns null when no entry matches, including when the array is empty.
    /// </summary>
    public static cEntity companion_GetCurrentEntityThatIsntPlayerControlled_InParty()
    {
        for( int e = 0; e < cGameSaveManager.mPlayerEntitiesInGameSave.Length; e++ )
        {
            if( cGameSaveManager.mPlayerEntitiesInGameSave[e] != null &&
                cGameSaveManager.mPlayerEntitiesInGameSave[e].mIsActive &&
                cGameSaveManager.mPlayerEntitiesInGameSave[e].mIsDead == false &&
                cGameSaveManager.mPlayerEntitiesInGameSave[e].mPlayerData.mPlayerState == cPlayerData.STATE_ACTIVE_IN_PARTY &&
                cGameSaveManager.mPlayerEntitiesInGameSave[e].mControlledByPlayer == null )
            {
                return cGameSaveManager.mPlayerEntitiesInGameSave[e];
            }
        }

        return null;
    }

    /// <summary>
    /// Resolves the party entity on the other side of the player's current one. A null player gives
    /// null. Otherwise the player's controlled entity and its player data must be non-null, because
    /// its type is read without a check.
    /// </summary>
    public static cEntity companion_GetOtherEntity_FromPlayer( cPlayer sourcePlayer , bool mustBeActive )
    {
        if( sourcePlayer == null )
            return null;

        // When the player is driving a companion, the other side is the human character: the
        // main-player type for the main player, the player-2 type for anyone else. When the player
        // drives the human character, the first companion from the save manager is returned,
        // filtered by mustBeActive.
        if( sourcePlayer.mCurrentlyControllingEntity.mPlayerData.mPlayerType == cPlayerData.TYPE_AI_COMPANION )
        {
            if( sourcePlayer.isMainPlayer() )
            {
                return cGameSaveManager.playerEntity_GetFromPlayerType( cPlayerData.TYPE_MAIN_PLAYER );
            } else
            {
                return cGameSaveManager.playerEntity_GetFromPlayerType( cPlayerData.TYPE_PLAYER_2 );
            }
            
        } else
        {
            return cGameSaveManager.playerEntity_GetFirstCompanionEntity( false , false , mustBeActive );
        }
    }

    /// <summary>
    /// Unlocks one companion per call: the first in save order whose state is still waiting and not
    /// unlocked. For example, if entries 2 and 4 are both locked companions, only entry 2 joins the
    /// party. Returns false with a log line when none is left, and true otherwise.
    /// </summary>
    public static bool companion_UnlockNext( cPlayer sourcePlayer )
    {
        cEntity target = null;
        for( int e = 0; e < cGameSaveManager.mPlayerEntitiesInGameSave.Length; e++ )
        {
            if( cGameSaveManager.mPlayerEntitiesInGameSave[e] != null &&
                cGameSaveManager.mPlayerEntitiesInGameSave[e].mPlayerData != null &&
                cGameSaveManager.mPlayerEntitiesInGameSave[e].mPlayerData.mPlayerType == cPlayerData.TYPE_AI_COMPANION &&
                cGameSaveManager.mPlayerEntitiesInGameSave[e].mPlayerData.mPlayerState == cPlayerData.STATE_WAITING_ON_MAP_NOTUNLOCKEDYET )
            {
                target = cGameSaveManager.mPlayerEntitiesInGameSave[e];
                break;
            }
        }

        if( target == null )
        {
            cUtil.log( "Could not find a locked companion!" );
            return false;
        }

        // sourcePlayer and its controlled entity are read without null checks on the next line, so
        // both must exist when a companion is found.
        target.mPlayerData.setPlayerState( cPlayerData.STATE_ACTIVE_IN_PARTY );

        // Fresh start, so make sure to set the new teleport position.
        target.mPlayerData.mSpawnPosition.set( sourcePlayer.mCurrentlyControllingEntity.mPlayerData.mSpawnPosition );

        // The tutorial is notified and the companion GUI is refreshed only after the state and
        // spawn position are set, so both see the companion already in the party.
        DBTutorialTQ.notify_Companion_Unlocked( sourcePlayer );
        if( sourcePlayer.mPlayerWindow != null && sourcePlayer.mPlayerWindow != null )
            sourcePlayer.mPlayerWindow.sync_FromCompanionStateChanged( false );

        return true;
    }

    /// <summary>
    /// Moves the player's control to the other party entity and hands the old one to the AI. The
    /// request is rejected in this order: no other entity or no player data, other entity already
    /// controlled by a player, dead or still locked, and, unless isFromDeath is set, either entity
    /// in a mount enter, exit or startup. Each rejection shows a boxed error when it comes from the
    /// player menu, a visual log line otherwise, or nothing when showErrorMessages is false.
    /// </summary>
    public static void companion_ToggleControlling( cPlayer sourcePlayer , bool isFromPlayerMenu , bool showErrorMessages = true , bool isFromDeath = false )
    {
        if( sourcePlayer == null )
            return;

        cEntity currentlyControlling = sourcePlayer.mCurrentlyControllingEntity;
        cEntity newTarget = null;

        if( currentlyControlling == null )
            return;

        // Passing true means an inactive companion is never a candidate for taking control.
        newTarget = companion_GetOtherEntity_FromPlayer( sourcePlayer, true );

        if( newTarget == null || newTarget.mPlayerData == null )
        {
            if( showErrorMessages == true )
                if( isFromPlayerMenu == true )
                    cWindow_Message.mSpecificClassInstance.reqNew_OK_Error( sourcePlayer, cTextCol.red( cLanguage.COMPANION_SWITCH_CANNOT ) ,null );
                else
                    cVisualLogManager.addGeneric(cTextCol.red(cLanguage.COMPANION_SWITCH_CANNOT));
            return;
        }

        // Occupied means another player, such as a split-screen partner, already drives that
        // entity. Taking it would leave two players on one entity.
        if( newTarget.mControlledByPlayer != null )
        {
            if( showErrorMessages == true )
                if( isFromPlayerMenu == true )
                    cWindow_Message.mSpecificClassInstance.reqNew_OK_Error( sourcePlayer, cTextCol.red( cLanguage.COMPANION_SWITCH_CANNOT_OCCUPIED ) ,null );
                else
                    cVisualLogManager.addGeneric(cTextCol.red(cLanguage.COMPANION_SWITCH_CANNOT_OCCUPIED));
            return;
        }

        if( newTarget.mIsDead == true || newTarget.mPlayerData.mPlayerState == cPlayerData.STATE_WAITING_ON_MAP_NOTUNLOCKEDYET )
        {
            if( showErrorMessages == true )
                if( isFromPlayerMenu == true )
                    cWindow_Message.mSpecificClassInstance.reqNew_OK_Error( sourcePlayer, cTextCol.red( cLanguage.COMPANION_SWITCH_CANNOT ) ,null );
                else
                    cVisualLogManager.addGeneric(cTextCol.red(cLanguage.COMPANION_SWITCH_CANNOT));
            return;
        }

        // A switch caused by death skips both mount checks, so a mount transition cannot block it.
        if( isFromDeath == false )
        {
            if( newTarget.mExtension_Mount != null && newTarget.mExtension_Mount.isEnteringOrExitingOrStartingUp() )
            {
                if( showErrorMessages == true )
                    if( isFromPlayerMenu == true )
                        cWindow_Message.mSpecificClassInstance.reqNew_OK_Error( sourcePlayer, cTextCol.red( cLanguage.COMPANION_SWITCH_CANNOT ) ,null );
                    else
                        cVisualLogManager.addGeneric(cTextCol.red(cLanguage.COMPANION_SWITCH_CANNOT));
                return;
            }

            if( currentlyControlling.mExtension_Mount != null && currentlyControlling.mExtension_Mount.isEnteringOrExitingOrStartingUp() )
            {
                if( showErrorMessages == true )
                    if( isFromPlayerMenu == true )
                        cWindow_Message.mSpecificClassInstance.reqNew_OK_Error( sourcePlayer, cTextCol.red( cLanguage.COMPANION_SWITCH_CANNOT ) ,null );
                    else
                        cVisualLogManager.addGeneric(cTextCol.red(cLanguage.COMPANION_SWITCH_CANNOT));
                return;
            }
        }

        

        // Control changes first. After that, each entity that is active is put back into the
        // in-party state, so neither keeps a waiting state from before the swap.
        sourcePlayer.setCurrentlyControllingEntity( newTarget , true );
        if( newTarget.mIsActive == true )
        {
            newTarget.mPlayerData.setPlayerState( cPlayerData.STATE_ACTIVE_IN_PARTY );
        }

        if( currentlyControlling.mIsActive == true )
        {
            currentlyControlling.mPlayerData.setPlayerState( cPlayerData.STATE_ACTIVE_IN_PARTY );
        }

        // Both entities get the same reset and name/HP bar sync, because one just became
        // player-controlled and the other AI-controlled.
        newTarget.resetFromJustTeleported( false );
        currentlyControlling.resetFromJustTeleported( false );

        newTarget.syncPlayer_EntityNameAndHPBarFromChange();
        currentlyControlling.syncPlayer_EntityNameAndHPBarFromChange();

        // Auto cancel any fishing that was going on.
        if( newTarget.isFishing() == true )
        {
            cFishingGameManager.deactivate_Now( newTarget.mPlayerData.mFishingGameData , null );
        }

        if( currentlyControlling.isFishing() == true )
        {
            cFishingGameManager.deactivate_Now( currentlyControlling.mPlayerData.mFishingGameData , null );
        }

        // Auto cancel any mount/unmount just in case.
        mount_RequestExit( newTarget , null , true , true );
        mount_RequestExit( currentlyControlling , null , true , true );

        // Note: must also sync the guis since they may be referring to entity elements.
        sourcePlayer.mPlayerWindow.sync_SyncAllPlayerWindows_Everything( false );

        // Important for local split screen. Force sync the other player's windows as well.
        cPlayer otherPlayer = cPlayer.getOtherPlayer( sourcePlayer );

        if( otherPlayer != null && otherPlayer.mIsActive_ && otherPlayer.mPlayerWindow != null )
        {
            otherPlayer.mPlayerWindow.sync_SyncAllPlayerWindows_Everything( false );
        }

        // Re-set the enemy target since, well, this got overridden.
        if( currentlyControlling.mPlayerData.mAI_LastHitEntity != null &&
            cAIManagerTQ.isCombatTargetValid( currentlyControlling , currentlyControlling.mPlayerData.mAI_LastHitEntity , true ) )
        {
            // The target is restored only when the validity check passes. Otherwise the old entity
            // is left without a combat target.
            cAIManagerTQ.setCombatTarget( currentlyControlling , currentlyControlling.mPlayerData.mAI_LastHitEntity );
        }

        // The camera resync runs last, after control has moved, so it picks up the newly
        // controlled entity.
        cVisualLogManager.addGeneric( cLanguage.COMPANION_SWITCH_SUCCESS( newTarget ) );
        cCamera.followTargetEntity_ResyncAllActiveEntities( false );
    }

    /// <summary>
    /// Orders the other party entity to hold its place on the map. mustBeActive is false, so
    /// inactive entities are still found. A missing or dead entity makes the call do nothing.
    /// </summary>
    public static void companion_SetInstructionForOther_Wait( cPlayer sourcePlayer )
    {
        cEntity otherEntity = companion_GetOtherEntity_FromPlayer( sourcePlayer, false );

        if( otherEntity == null || otherEntity.mIsDead == true ) // Allow going to locked entities 
            return;

        // The companion is set to wait on the map; the follow order below resets it to the normal
        // state.
        otherEntity.mPlayerData.setPlayerState( cPlayerData.STATE_WAITING_ON_MAP );
        // The reset runs right after the state change, as in the follow order, so the entity does
        // not carry over state from its last teleport.
        otherEntity.resetFromJustTeleported( false );
        // Don't give the other companion a target.

        if( sourcePlayer.mPlayerWindow != null && sourcePlayer.mPlayerWindow != null )
            sourcePlayer.mPlayerWindow.sync_FromCompanionStateChanged( false );
    }

    /// <summary>
    /// Brings the other party entity back into the party and, when the player controls something,
    /// teleports it onto that entity's map tile and map index. If the player controls nothing, the
    /// state still changes but no teleport or effect happens.
    /// </summary>
    public static void companion_SetInstructionForOther_Follow( cPlayer sourcePlayer )
    {
        cEntity otherEntity = companion_GetOtherEntity_FromPlayer( sourcePlayer, false );

        if( otherEntity == null || otherEntity.mIsDead == true ) // Allow going to locked entities 
            return;

        otherEntity.mPlayerData.setPlayerState( cPlayerData.STATE_ACTIVE_IN_PARTY );

        // Teleport to main character. Nice visual.
        cEntity currentEntity = sourcePlayer.mCurrentlyControllingEntity;

        if( currentEntity != null )
        {
            teleport_SendEntityTo( otherEntity, currentEntity.mMapPosition.mX, currentEntity.mMapPosition.mY, currentEntity.mMapPosition.mMapIndex, false );
            // The appear effect uses one sorting order above the controlled entity so it draws in
            // front of it.
            cQuickEffect_TeleportNPC_Appear.request(currentEntity.transform.position, currentEntity.mSortingGroup.sortingOrder + 1);
        }

        otherEntity.resetFromJustTeleported( false );
        // The map presenter is resynced after the teleport so the moved entity shows at its new
        // tile.
        cMapPresenter.sync_Main(false);

        // Locked can have 0 stamina! Make sure to sync it since they are now active!
        otherEntity.syncPlayer_EntityNameAndHPBarFromChange();
        otherEntity.syncPlayer_AnimationDeadOrIdleFromEnterGame(true);

        if( sourcePlayer.mPlayerWindow != null && sourcePlayer.mPlayerWindow != null )
            sourcePlayer.mPlayerWindow.sync_FromCompanionStateChanged( false );
    }

    /// <summary>
    /// Opens the crafting window for the station behind a map object. entityIn must be
    /// player-controlled, since its player and window are read without checks. A missing map object
    /// or map object data returns before anything is touched.
    /// </summary>
    public static void craft_ShowWindow( cEntity entityIn , cMapObject sourceMapObjectIn )
    {
        if( sourceMapObjectIn == null || sourceMapObjectIn.mMapObjectData == null )
            return;

        cPlayer p = entityIn.mControlledByPlayer;
        cWindow_Crafting w = p.mPlayerWindow.mWindow_Crafting;

        cRecipeActivity ra = cRecipeActivity.findFromMapPosition(sourceMapObjectIn.mMapPosition);

        // A recipe activity found at this position means a craft is already running there, and the
        // window is later shown with that activity's state. The occupied check below applies only
        // when nothing is running.
        if( ra == null )
        {
            cPlayer p2 = cPlayer.getOtherPlayer( p );

            // An enemy player/bot is already using this. In this game though, typically you can mooch each other's activities anyway, but not in this case!
            if( p2 != null &&
                p2.mIsActive_ == true &&
                p2.mPlayerWindow != null &&
                p2.mPlayerWindow.mWindow_Crafting != null &&
                p2.mPlayerWindow.mWindow_Crafting.mIsActive == true &&
                p2.mPlayerWindow.mWindow_Crafting.mMapPosition_Source_Mem != null &&
                p2.mPlayerWindow.mWindow_Crafting.mMapPosition_Source_Mem.isInRange(sourceMapObjectIn.mMapPosition,0.2f,0.2f) == true )
            {
                cWindow_QuickMessage.request( cLanguage.PLAYER_OTHERPLAYERISUSINGTHIS, true );
                return;
            }

            
        }

        w.fullyInit(); // Some missing app setup!

        cSkillData sk = null;
        // sk is filled by reference along with the module. A null module means this map object has
        // no craft window, and nothing is shown.
        cWindow_CraftingModule wModule = DBMapObjectTQ.getAssociatedCraftWindow( w , sourceMapObjectIn.mMapObjectData , ref sk);

        if( wModule != null )
        {
            w.setModuleAndSkill( wModule, sk );
            entityIn.mControlledByPlayer.mPlayerWindow.requestWindow_CraftWindow( w );
            // The activity may be null here, in which case the window shows the setup state for
            // this station.
            w.craftState_SetFromRecipeActivity(sourceMapObjectIn.mMapPosition, ra, true, false );
        }
    }

    /// <summary>
    /// Starts a craft from the window's resolved recipe. It checks everything first and gathers all
    /// shortages into one error message. If anything is short, it returns before taking an activity
    /// or removing any item. Otherwise it claims a free recipe activity, consumes the baked slot
    /// quantities, sums buff potency, may attach a unique item buff, and switches the window to the
    /// running activity.
    /// </summary>
    public static void craft_StartCrafting( cWindow_Crafting w )
    {
        if( w == null || w.mRecipeResolvedCurrent == null )
            return;

        if( w.mCurrentRequestedQuantity <= 0 ) // Quantity must be 1+!
        {
            cWindow_Message.mSpecificClassInstance.reqNew_OK_Error( w.mLinkedPlayer, cLanguage.CRAFT_ERROR_PLEASECHOOSEQUANTITY ,null );
            return;
        }

        // Allow multi quantity later! Sell with a little gap.
        w.mCurrentRequestedQuantity = Mathf.Min( w.mCurrentRequestedQuantity, 999 );

        cEntity e = w.mLinkedPlayer.mCurrentlyControllingEntity;
        cInventory i = e.mInventory;

        // Check we have enough ingredients first.
        string errorString = "";
        cWindow_Message_Entry err = null;


        if( w.mRecipeResolvedCurrent.mType == DBRecipe.BASETYPE_GENERIC )
        {
            for( int x = 0; x < w.mRecipeResolvedCurrent.mIngredients.Length; x++ )
            {
                // Each generic ingredient needs quantity times per-unit need. For example,
                // crafting 3 of a recipe needing 2 of an item requires 6, so holding 5 adds a line
                // naming the 6 required.
                if( i.getQuantity( w.mRecipeResolvedCurrent.mIngredients[x].mItemData ) < ( w.mCurrentRequestedQuantity * w.mRecipeResolvedCurrent.mIngredients[x].mQuantityNeeded ) ) // Multi!
                {
                    errorString += w.mRecipeResolvedCurrent.mIngredients[x].mItemData.getName_WithQuantity( w.mCurrentRequestedQuantity * w.mRecipeResolvedCurrent.mIngredients[x].mQuantityNeeded ) + " " + cLanguage.CRAFT_ERROR_REQUIRED + "!\n";

                    // The error entry is created lazily on the first shortage and not shown yet,
                    // so later shortages can be appended. Its item list shows the per-unit need,
                    // not the multiplied total.
                    if( err == null )
                        err = cWindow_Message.mSpecificClassInstance.reqNew_OK_NotYet( w.mLinkedPlayer, cLanguage.GUI_MESSAGE_TITLE_ERROR, "", null );
                    err.addItem( w.mRecipeResolvedCurrent.mIngredients[x].mItemData, w.mRecipeResolvedCurrent.mIngredients[x].mQuantityNeeded );
                }
            }

            // Double check to deselect quantity of items - could happen under 1 scenario. Play around with the Drag and Drop for Buffs a little more xD
            for( int x = 0; x < w.mItemDataSlots.mCurrentTotalSlots; x++ )
            {
                // Only the generic path clears buff slots whose item the inventory no longer
                // holds, so those slots are skipped when consuming below.
                if( w.mItemDataSlots.mItemDataSlot[x] != null && w.mItemDataSlots.mItemDataSlot[x].mCraftData_CanBeNull != null && // Valid item
                    w.mItemDataSlots.mItemDataSlot[x].mCraftData_CanBeNull.isBuff() == true && i.getQuantity(w.mItemDataSlots.mItemDataSlot[x]) <= 0 ) // and Is is Buffs && the current inventory holding doesn't have any for this index.
                {
                    // Deselect.
                    w.mItemDataSlots.mItemDataSlot[x] = null;
                }
            }
        } else if( w.mRecipeResolvedCurrent.mType == DBRecipe.BASETYPE_POINTSBASED )
        {
            for( int x = 0; x < w.mItemDataSlots.mCurrentTotalSlots; x++ )
            {
                 // Points-based recipes compare each slot's baked quantity with the inventory. A
                 // short slot adds only a generic line and no item icon.
                 if( w.mItemDataSlots.mItemDataSlot[x] != null && w.mItemDataSlots.mJustBeforeCraft_BakedQuantitiesToUseForCrafting[x] > 0 && 
                    i.getQuantity(w.mItemDataSlots.mItemDataSlot[x]) < w.mItemDataSlots.mJustBeforeCraft_BakedQuantitiesToUseForCrafting[x] )
                {
                    errorString += cLanguage.CRAFT_ERROR_DONTHAVEENOUGHITEMSGENERIC + "\n";

                    if( err == null )
                        err = cWindow_Message.mSpecificClassInstance.reqNew_OK_NotYet( w.mLinkedPlayer, cLanguage.GUI_MESSAGE_TITLE_ERROR, "", null );
                }
            }
        }

        // err is non-null exactly when some shortage was found. Nothing has been consumed or
        // started at this point.
        if( err != null )
        {
            err.mDescription = cLanguage.GUI_CRAFT_NOTENOUGHINGREDIENTS + "\n" + errorString;
            err.requestShowNow();
            return;
        }

        cRecipeActivity ra = cRecipeActivity.findFree();
        ra.startActivity( w , w.mRecipeResolvedCurrent , w.mCurrentRequestedQuantity , w.mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData );
        // The activity keeps the window's source position along with the recipe, quantity and
        // starter's player data.
        ra.mMapPosition_Mem.set( w.mMapPosition_Source_Mem );

        float totalBonusPotency = 0;

        cItemData dat = null;

        if( w.mRecipeResolvedCurrent.mType == DBRecipe.BASETYPE_GENERIC )
        {
            // Both recipe types consume the same way. Each slot with an item and a positive baked
            // quantity adds points using the starter's skill for the recipe's related skill, then
            // has that quantity removed. Potency is added once per slot, not per unit: slots with
            // potency 2 at quantity 5 and potency 3 at quantity 1 total 5.
            for( int x = 0; x < w.mItemDataSlots.mCurrentTotalSlots; x++ )
            {
                dat = w.mItemDataSlots.mItemDataSlot[x];

                cUtil.log( "Has item=" + (w.mItemDataSlots.mItemDataSlot[x] != null).ToString() + ", baked quan=" + w.mItemDataSlots.mJustBeforeCraft_BakedQuantitiesToUseForCrafting[x].ToString() ) ;

                if( dat != null && w.mItemDataSlots.mJustBeforeCraft_BakedQuantitiesToUseForCrafting[x] > 0 )
                {
                    ra.startActivity_SetItemSlot_AddPointsNow( x , dat , w.mItemDataSlots.mJustBeforeCraft_BakedQuantitiesToUseForCrafting[x] , w.mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mSkill[ra.mRecipe.mRelatedSkill.mIndexInDatabase] );
                    if( dat.mCraftData_CanBeNull != null ) // Just as a multiple and a TOTAL not an average.
                    {
                        cUtil.log( "Adding item potency to final buff from: " + dat.mItemName + " pot=" + dat.mCraftData_CanBeNull.mPotency );
                        totalBonusPotency += dat.mCraftData_CanBeNull.mPotency;
                    }
                    i.removeQuantity( dat , w.mItemDataSlots.mJustBeforeCraft_BakedQuantitiesToUseForCrafting[x] , false , false );
                }
            }
        } else if( w.mRecipeResolvedCurrent.mType == DBRecipe.BASETYPE_POINTSBASED )
        {
            for( int x = 0; x < w.mItemDataSlots.mCurrentTotalSlots; x++ )
            {
                dat = w.mItemDataSlots.mItemDataSlot[x];

                if( dat != null && w.mItemDataSlots.mJustBeforeCraft_BakedQuantitiesToUseForCrafting[x] > 0 )
                {
                    ra.startActivity_SetItemSlot_AddPointsNow( x , dat , w.mItemDataSlots.mJustBeforeCraft_BakedQuantitiesToUseForCrafting[x] , w.mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mSkill[ra.mRecipe.mRelatedSkill.mIndexInDatabase] );
                    if( dat.mCraftData_CanBeNull != null ) // Just as a multiple and a TOTAL not an average.
                    {
                        cUtil.log( "Adding item potency to final buff from: " + dat.mItemName + " pot=" + dat.mCraftData_CanBeNull.mPotency );
                        totalBonusPotency += dat.mCraftData_CanBeNull.mPotency;
                    }
                    i.removeQuantity( dat , w.mItemDataSlots.mJustBeforeCraft_BakedQuantitiesToUseForCrafting[x] , false , false );
                }
            }
        }
        

        // A unique buff is attached only when the recipe names one (index 0 or more) and some
        // potency was gathered. Potency is first scaled by 0.5 plus the skill multiplier. If that
        // multiplier were 0.7, a total of 5 would become 6.
        if( ra.mRecipe.mUniqueItemBuffToGiveItems >= 0 && totalBonusPotency > 0 )
        {
            if( e.mPlayerData != null )
            {
                cUtil.log( "FINAL buff potenty about to give to item=" + totalBonusPotency + ", then mult by skill (" + ( 0.5f + cFormulaManagerTQ.calcSkillMult_Generic(e.mPlayerData.mSkill[ ra.mRecipe.mRelatedSkill.mIndexInDatabase ], 0.05f) ) + ")" );

                totalBonusPotency *= (0.5f + cFormulaManagerTQ.calcSkillMult_Generic(e.mPlayerData.mSkill[ ra.mRecipe.mRelatedSkill.mIndexInDatabase ], 0.05f));

                cUtil.log( " final val=" + totalBonusPotency );
             }

            cAction actionToUse = null;

            if( ra.mRecipe.mUniqueItemBuffToGiveItems_Action != null )
            {
                if( ra.mRecipe.mUniqueItemBuffToGiveItems_Action.mActionIndex == cActionManager.GAME_STATUS_GIVE )
                {
                    // A status-give action is rebuilt with the final amount for both of its
                    // values. Any other action is copied unchanged.
                    actionToUse = cAction.crStatusGive( ra.mRecipe.mUniqueItemBuffToGiveItems_Action, totalBonusPotency * ra.mRecipe.mUniqueItemBuffToGiveItems_FinalAmountMult , totalBonusPotency * ra.mRecipe.mUniqueItemBuffToGiveItems_FinalAmountMult );
                }
                else
                {
                    actionToUse = new cAction( ra.mRecipe.mUniqueItemBuffToGiveItems_Action );
                }
            }

            // The buff amount is the scaled potency times the recipe's final amount multiplier,
            // the same product used for the status-give action.
            ra.buffs_AddUnique( ra.mRecipe.mUniqueItemBuffToGiveItems , totalBonusPotency * ra.mRecipe.mUniqueItemBuffToGiveItems_FinalAmountMult , ra.mRecipe.mUniqueItemBuffToGiveItems_ElementData , actionToUse );
        }

        // Allows for stacking repeats of activities finishing immedairly after starting them.
        ra.startActivity_FinishedAllSetup( w.mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData );

        // The inventory GUI is synced after all removals. The window then switches to the running
        // activity with no position.
        i.guiSyncWithAll();

        w.craftState_SetFromRecipeActivity( null , ra , false , true );
    }

    /// <summary>
    /// Cancels the window's running activity, then resyncs every active player's crafting window
    /// linked to it, so a split-screen partner watching the same craft sees the cancel too.
    /// </summary>
    public static void craft_CancelCrafting( cWindow_Crafting w )
    {
        if( w == null || w.mRecipeActivity == null )
            return;

        // For now, no refund of ingredients.
        w.mRecipeActivity.activityCancel();

        // Update activity?
        for( int x = 0; x < cPlayer.mStaticContainer_TotalPlayers; x++ )
        {
            if( cPlayer.mStaticContainer_Array[x] != null &&
                cPlayer.mStaticContainer_Array[x].mIsActive_ == true &&
                cPlayer.mStaticContainer_Array[x].mPlayerWindow != null &&
                cPlayer.mStaticContainer_Array[x].mPlayerWindow.mWindow_Crafting != null &&
                cPlayer.mStaticContainer_Array[x].mPlayerWindow.mWindow_Crafting.mIsActive == true &&
                cPlayer.mStaticContainer_Array[x].mPlayerWindow.mWindow_Crafting.mRecipeActivity == w.mRecipeActivity )
            {
                cPlayer.mStaticContainer_Array[x].mPlayerWindow.mWindow_Crafting.craftState_SetFromRecipeActivity(null , w.mRecipeActivity , false , true );
            }
        }
    }

    /// <summary>
    /// Pays out a finished activity, then resets it. The produced count is the result quantity
    /// times the recipe's produced multiplier. Leftover ingredients are returned, experience is
    /// granted, and every window is unlinked from the activity. The message entry is built first
    /// and shown only at the end.
    /// </summary>
    public static void craft_CollectItemsAndReset( cWindow_Crafting w )
    {
        if( w == null || w.mRecipeActivity == null )
            return;

        cRecipeActivity ra = w.mRecipeActivity;

        cWindow_Message_Entry ent = null;

        cPlayer p = w.mLinkedPlayer;
        cInventory i = p.mCurrentlyControllingEntity.mInventory;

        long quantityToUse = ra.mRecipeItem_Result.mQuantityCurrent;

        cUtil.log( "DOES STACK = " + ra.mRecipeItem_Result.mItemData.mDoesStack );

        // Zero or less counts as a failed craft: a failure message with no result. Ingredient
        // return, experience and reset still run.
        if( quantityToUse > 0  )
        {
            // A single stacked add is used only for stacking items with no unique buffs. Unique
            // buffs force one item per unit, so each copy can carry its own rolled values.
            if( ra.mRecipeItem_Result.mItemData.mDoesStack == true && w.mRecipeActivity.mBuff_UniqueItemBuffsToGiveItem_Total <= 0 ) // If we have any uni buffs to give, don't stack it?
            {
                cItem newNonStakableItem = i.addItem( ra.mRecipeItem_Result.mItemData , ra.mRecipeItem_Result.mQuantityCurrent * ra.mRecipe.mQuantityProducedMult , false, true );

                ent = cWindow_Message.mSpecificClassInstance.reqNew_OK_NotYet( w.mLinkedPlayer , cLanguage.GUI_MESSAGE_TITLE_SUCCESS , "You created " + ra.mRecipeItem_Result.mItemData.getName() + " x" + cUtil.longToFormattedString( ra.mRecipeItem_Result.mQuantityCurrent * ra.mRecipe.mQuantityProducedMult ) , null );
                ent.addItem( newNonStakableItem , ra.mRecipeItem_Result.mQuantityCurrent * ra.mRecipe.mQuantityProducedMult );
            } else
            {
                ent = cWindow_Message.mSpecificClassInstance.reqNew_OK_NotYet( w.mLinkedPlayer , cLanguage.GUI_MESSAGE_TITLE_SUCCESS , "You created " + ra.mRecipeItem_Result.mItemData.getName() + " x" + cUtil.longToFormattedString( ra.mRecipeItem_Result.mQuantityCurrent * ra.mRecipe.mQuantityProducedMult ) , null );

                // The per-item path adds the result quantity times the produced multiplier,
                // matching the count shown in the message above.
                for( long n2 = 0; n2 < ra.mRecipeItem_Result.mQuantityCurrent * ra.mRecipe.mQuantityProducedMult; n2++ )
                {
                    cItem newNonStakableItem = i.addItem( ra.mRecipeItem_Result.mItemData , 1 , false , true );

                    // Add any buffs overridden, if we have any.
                    if( w.mRecipeActivity.mBuff_UniqueItemBuffsToGiveItem_Total > 0 )
                    {
                        // Every item gets its own array and its own buff copies, so rolling one
                        // copy never changes another.
                        newNonStakableItem.mUnique_Buffs = new cBuff[ w.mRecipeActivity.mBuff_UniqueItemBuffsToGiveItem_Total ];

                        for( int ib = 0; ib < w.mRecipeActivity.mBuff_UniqueItemBuffsToGiveItem_Total; ib++ )
                        {
                            cUtil.log( "Trying to give buff, index=" + ib + ", valid=" + ( w.mRecipeActivity.mBuff_UniqueItemBuffsToGiveItem[ib] != null ) );

                            newNonStakableItem.mUnique_Buffs[ib] = new cBuff( w.mRecipeActivity.mBuff_UniqueItemBuffsToGiveItem[ib] , 1 );
                            // Each copy's amount, and its on-hit value and probability when
                            // present, is scaled by its own factor from randomFloat(0.85, 1.15).
                            // For example, with factor 1.1 an amount of 10 becomes 11.
                            newNonStakableItem.mUnique_Buffs[ib].mAmount *= cUtil.randomFloat( 0.85f , 1.15f );

                            if( newNonStakableItem.mUnique_Buffs[ib].mActionOnHit != null )
                            {
                                newNonStakableItem.mUnique_Buffs[ib].mActionOnHit.mCustomFloat1 *= cUtil.randomFloat( 0.85f , 1.15f );
                                newNonStakableItem.mUnique_Buffs[ib].mActionOnHit.mProbability_ *= cUtil.randomFloat( 0.85f , 1.15f );
                            }

                            // The roll runs once per buff, so an item with three buffs can gain up
                            // to three slots. Only items that already have slots can gain one. The
                            // chance passed is 0.3 times the minigame success multiplier, so 0.3
                            // at a multiplier of 1.
                            if( ra.mRecipe.mCanIncreaseMaxUniqueBuffSlots && newNonStakableItem.mUnique_Buffs_MaxSlots > 0 && cUtil.randomChance( ra.mMinigame_CurrentOneChanceOfSuccessMult * 0.3f ) )
                            {
                                newNonStakableItem.mUnique_Buffs_MaxSlots++;
                            }
                        }
                    }

                    ent.addItem( newNonStakableItem , 1 );
                }
            }

            // The journal is given the result quantity before the produced multiplier.
            journal_Crafting_NotifyCreated( w.mLinkedPlayer.mCurrentlyControllingEntity , ra.mRecipe , ra.mRecipeItem_Result.mQuantityCurrent  );
        } else
        {
            ent = cWindow_Message.mSpecificClassInstance.reqNew_OK_NotYet( w.mLinkedPlayer , cLanguage.GUI_MESSAGE_TITLE_FAILED , "Crafting failed!" , null );
        }

        // Leftover ingredient quantities held by the activity go back to the inventory and are
        // listed in the message. Buff-type craft items are not returned.
        for( int n = 0; n < ra.mTotalIngredientCount; n++ )
        {
            if( ra.mRecipeItem_Ingredients[n].mQuantityCurrent > 0 )
            {
                if( ra.mRecipeItem_Ingredients[n].mItemData.mCraftData_CanBeNull == null || ra.mRecipeItem_Ingredients[n].mItemData.mCraftData_CanBeNull.isBuff() == false )
                {
                    i.addItem( ra.mRecipeItem_Ingredients[n].mItemData , ra.mRecipeItem_Ingredients[n].mQuantityCurrent , false, true );
                    ent.addItem( ra.mRecipeItem_Ingredients[n].mItemData , ra.mRecipeItem_Ingredients[n].mQuantityCurrent );
                }
            }
        }

        i.guiSyncWithAll();

        // Copy pasted from mining, except editted skill.
        float exp = ra.mSkillExpReward_Base + ra.mSkillExpReward_FromAttempts + ra.mSkillExpReward_FromAttempts_GivenThroughout;

        if( exp > 0 )
        {
            // Use a back up, safe target to find for people?
            cEntity expTarget = cGameSaveManager.playerEntity_GetFromPlayerType( ra.mSourePlayerType_WhoStartedTheCraft );

            if( expTarget != null && expTarget != w.mLinkedPlayer.mCurrentlyControllingEntity )
            {
                float skillExpGained = skill_GiveExp(expTarget, ra.mRecipe.mRelatedSkill, exp, 1.0f, false);
                ent.mDescription += "\n" + cLanguage.skill_Experience_GainGeneric_OtherPlayer(expTarget, ra.mRecipe.mRelatedSkill, skillExpGained);
            }
            else
            {
                float skillExpGained = skill_GiveExp(w.mLinkedPlayer.mCurrentlyControllingEntity, ra.mRecipe.mRelatedSkill, exp, 1.0f, false);
                ent.mDescription += "\n" + cLanguage.skill_Experience_GainGeneric(ra.mRecipe.mRelatedSkill, skillExpGained);
            }
        }

        // Completely reset the activity and make sure no player refers to it.
        ra.setActive( false );

        for( int x = 0; x < cPlayer.mStaticContainer_TotalPlayers; x++ )
        {
            if( cPlayer.mStaticContainer_Array[x] != null &&
                cPlayer.mStaticContainer_Array[x].mIsActive_ == true &&
                cPlayer.mStaticContainer_Array[x].mPlayerWindow != null &&
                cPlayer.mStaticContainer_Array[x].mPlayerWindow.mWindow_Crafting != null &&
                cPlayer.mStaticContainer_Array[x].mPlayerWindow.mWindow_Crafting.mIsActive == true &&
                cPlayer.mStaticContainer_Array[x].mPlayerWindow.mWindow_Crafting.mRecipeActivity == ra )
            {
                // Don't close screen for the player that started it (convenience).
                if( p == cPlayer.mStaticContainer_Array[x] )
                {
                    cPlayer.mStaticContainer_Array[x].mPlayerWindow.mWindow_Crafting.mRecipeActivity = null;
                    cPlayer.mStaticContainer_Array[x].mPlayerWindow.mWindow_Crafting.craftState_SetFromRecipeActivity( null , null , false , true );
                } else
                {
                    cPlayer.mStaticContainer_Array[x].mPlayerWindow.mWindow_Crafting.mRecipeActivity = null;
                    cPlayer.mStaticContainer_Array[x].mPlayerWindow.mWindow_Crafting.setActive( false , true );
                }
            }
        }

        // The message is shown last so it includes the experience line appended above.
        ent.requestShowNow();
    }

    /// <summary>
    /// Opens the shared crystal bean respawn window for the player controlling eIn. This requires
    /// that the window exists, a default crystal bean item is defined, and the entity's inventory
    /// holds at least one. The requested entity is set before the window is activated for that
    /// player. Returns true only when the window was opened.
    /// </summary>
    public static bool crystalBean_ShowRequestIfPossible( cEntity eIn )
    {
        if( eIn == null || eIn.mControlledByPlayer == null )
            return false;

        cPlayer p = eIn.mControlledByPlayer;

        cWindow_Respawn_CrystalBean windowT = cWindow_Respawn_CrystalBean.mSpecificClassInstance;

        if( windowT == null || DBItem.mDefaultItemCrystalBean == null || eIn.mInventory == null || eIn.mControlledByPlayer == null || eIn.mInventory.hasItem(DBItem.mDefaultItemCrystalBean, 1 ) == false )
        {
            return false;
        }

        windowT.mCurrentRequestedEntity = eIn;

        windowT.setActive_OverrideLinkedPlayer_ONLY_FOR_SHARED_WINDOWS( true , eIn.mControlledByPlayer );

        return true;
    }
}
