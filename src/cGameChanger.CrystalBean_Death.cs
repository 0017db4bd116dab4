/*
 * Runs death, revival and cutscene loading for entities as static helpers on a partial class. A
 * death enters death_HandleDeath, which marks the entity dead, starts a death animation and an
 * autofade timer, and then splits on player data. Players get zeroed stats, and the code checks
 * whether any party member survives: if one does, control passes back; if none does, a game-over
 * fade is queued. Enemies get on-death actions, rewards and achievements. Revival goes through
 * death_RespawnAllPlayerEntities and death_RespawnPlayerEntity. Cutscenes move through two shared
 * DBCutscene fields, a queued request and a current one, which the load and close pairs read and
 * clear in a fixed order.
 */
#define OS_IS_PC
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class cGameChanger
{
	/// <summary>
	/// Revives the party with a crystal bean. It only acts on an active, dead entity that has a
	/// controlling player and player data. It hides the bean window, uses up one bean, fades in,
	/// gathers the other active party members at the dead entity's map position, and respawns
	/// everyone.
	/// </summary>
	public static void crystalBean_Fulfil(cEntity eIn)
	{
		if(eIn == null || eIn.mControlledByPlayer == null || !eIn.mIsActive || !eIn.mIsDead || eIn.mPlayerData == null)
		{
			return;
		}

		//window
		cWindow_Respawn_CrystalBean respawnWindow = cWindow_Respawn_CrystalBean.mSpecificClassInstance;
		if(respawnWindow != null)
		{
			respawnWindow.setActive(false, true);
		}

		//delete crystal bean
		if(DBItem.mDefaultItemCrystalBean != null && eIn.mInventory != null)
		{
			// Takes away exactly one bean. Nothing is removed if there is no default bean item or
			// the entity has no inventory.
			eIn.mInventory.removeQuantity(DBItem.mDefaultItemCrystalBean, 1, true, false);
		}

		// Fades in over 2 seconds from a screen that is taken to be black already, as the
		// game-over path in death_HandleDeath fades to black.
		cFadeManager.request_FadeFromBlack_AsssumedAlreadyBlack(2f);

		//send to map
		cEntity i;
		// Skips empty slots, the bean user itself, entries without player data and anyone not
		// active in the party. Each remaining member is teleported to the bean user's map index
		// and coordinates.
		for(int ii=0; ii < cGameSaveManager.mPlayerEntitiesInGameSave.Length; ii++)
		{
			i = cGameSaveManager.mPlayerEntitiesInGameSave[ii];
			if(i == null)
			{
				continue;
			}
			if(i == eIn)
			{
				continue;
			}
			if(i.mPlayerData == null)
			{
				continue;
			}
			if(i.mPlayerData.mPlayerState != cPlayerData.STATE_ACTIVE_IN_PARTY)
			{
				continue;
			}
			teleport_SendEntityTo(i, eIn.mMapPosition.mX, eIn.mMapPosition.mY, eIn.mMapPosition.mMapIndex);
		}

		//respawn everything
		death_RespawnAllPlayerEntities();

		cMapPresenter.sync_Main();
		// Plays the bean effect at the entity, passing its transform, with a sorting order
		// computed from a y just 0.02 below the entity.
		cQuickEffect_CrystalBean.request(eIn.transform.position, eIn.transform, cUtil.calcSortingOrderFromUnityPosition(eIn.transform.position.y - 0.02f));
		cCamera.followTargetEntity_ResyncAllActiveEntities(false);
	}

	/// <summary>
	/// Finishes any earlier queued load first, which also unloads the current cutscene. It then
	/// queues the cutscene found by name. If the cutscene's data asks for a fade, loading waits on
	/// the fade action; otherwise it happens at once.
	/// </summary>
	public static void cutscene_LoadRequest(string cutsceneNameIn)
	{
		//request fulfil previous
		cutscene_LoadFulfil();

		cCutsceneData cutsceneData = DBCutscene.getFromName(cutsceneNameIn);
		// The lookup result is stored before the null check. An unknown name therefore leaves the
		// queue null, and a later fulfil only unloads. Example: "x" is not found, so the queue
		// becomes null, the name is logged, and nothing is loaded.
		DBCutscene.mCutsceneData_QueuedLoadRequest = cutsceneData;
		if(cutsceneData == null)
		{
			cUtil.log("Could not load cutscene! Name="+cutsceneNameIn);
			return;
		}


		if(cutsceneData.mOnLoad_Dialogue_CloseDialogue && cWindow_Dialogue.mSpecificClassInstance != null)
		{
			cWindow_Dialogue.mSpecificClassInstance.request_Hide();
		}

		if(cutsceneData.mOnLoad_DoScreenFade)
		{
			// Fades to black over 1 second with an action from cAction.crCutsceneLoadFulfil
			// instead of loading here.
			cFadeManager.request_FadeToBlack(1f, cAction.crCutsceneLoadFulfil());
		}
		else
		{
			cutscene_LoadFulfil();
		}
	}
	/// <summary>
	/// Always unloads the current cutscene first. If a request is queued, it becomes current and
	/// the queue is cleared, so a second call only unloads. With an empty queue it returns right
	/// after unloading.
	/// </summary>
	public static void cutscene_LoadFulfil()
	{
		cutscene_UnloadCurrent_FinalAndImmediately();

		if(DBCutscene.mCutsceneData_QueuedLoadRequest == null)
		{
			return;
		}
		DBCutscene.mCutsceneData_Current = DBCutscene.mCutsceneData_QueuedLoadRequest;
		DBCutscene.mCutsceneData_QueuedLoadRequest = null;
		
		if(DBCutscene.mCutsceneData_Current.mOnLoad_LoadPrefabOfNameSame)
		{
			// The prefab path is the fixed cutscene folder plus the cutscene's mIDName.
			DBCutscene.mCurrentPrefebInstancedGameObject = cUtil.gameObject_InstantiateFromPrefab("Prefab/FlewfiesAdventure/Cutscene/" + DBCutscene.mCutsceneData_Current.mIDName);
			// Unity's bool conversion on an Object is false for null and for destroyed objects, so
			// a failed instantiate skips the positioning step.
			if(DBCutscene.mCurrentPrefebInstancedGameObject)
			{
				// Places the prefab at the camera's x and y. The Vector2 becomes a position with z
				// 0.
				DBCutscene.mCurrentPrefebInstancedGameObject.transform.position = new Vector2( cCamera.mCameraComponent.transform.position.x, cCamera.mCameraComponent.transform.position.y );
			}
		}
		
		DBCutsceneTQ.doLogic_JustLoaded(DBCutscene.mCutsceneData_Current);

		//continue the dialogue flow once loaded
		if(DBCutscene.mCutsceneData_Current != null && DBCutscene.mCutsceneData_Current.mOnLoad_Dialogue_FlowPlayNext_WhenFinishedLoading)
		{
			// Only cutscenes flagged to play the next dialogue step once loaded resume the
			// dialogue flow here.
			cDialogueManager.dia_Flow_RequestContinue();
		}
	}

	/// <summary>
	/// Returns false only when no cutscene is current. Otherwise it returns true whether the close
	/// happens now or after a 1 second fade. Hiding the dialogue depends on the cutscene's on-load
	/// close-dialogue flag.
	/// </summary>
	public static bool cutscene_CloseRequest()
	{
		if(DBCutscene.mCutsceneData_Current == null)
		{
			//already null
			return false;
		}

		if(DBCutscene.mCutsceneData_Current.mOnLoad_Dialogue_CloseDialogue && cWindow_Dialogue.mSpecificClassInstance != null)
		{
			cWindow_Dialogue.mSpecificClassInstance.request_Hide();
		}

		if(DBCutscene.mCutsceneData_Current.mOnClose_DoScreenFade)
		{
			cFadeManager.request_FadeToBlack(1f, cAction.crCutsceneCloseFulfil());
		}
		else
		{
			cutscene_CloseFulfil();
		}
		return true;
	}
	/// <summary>
	/// The flag is read before unloading, because unloading sets the current cutscene to null and
	/// the flag could not be read afterwards.
	/// </summary>
	public static void cutscene_CloseFulfil()
	{
		//cache
		bool skipToNext = DBCutscene.mCutsceneData_Current != null ? DBCutscene.mCutsceneData_Current.mOnLoad_Dialogue_FlowPlayNext_WhenFinishedLoading : false;

		//unload
		cutscene_UnloadCurrent_FinalAndImmediately();

		//continue the dialogue flow
		if(skipToNext)
		{
			cDialogueManager.dia_Flow_RequestContinue();
		}
	}
	/// <summary>
	/// Clears the current cutscene and destroys any instanced prefab. Unity's Destroy is deferred
	/// to the end of the frame. The field keeps the reference, and Unity's overloaded null
	/// comparison treats the object as null once it is destroyed.
	/// </summary>
	private static void cutscene_UnloadCurrent_FinalAndImmediately()
	{
		DBCutscene.mCutsceneData_Current = null;
		if(DBCutscene.mCurrentPrefebInstancedGameObject != null)
		{
			UnityEngine.Object.Destroy(DBCutscene.mCurrentPrefebInstancedGameObject);
		}
	}





	/// <summary>
	/// Sets HP to zero and handles the death with no killer, so the reward branch in
	/// death_HandleDeath, which needs a killer, is skipped.
	/// </summary>
	public static void death_ForceKill_UsuallyForEnemyOnly( cEntity eIn, bool playDeathAnimIn )
	{
		eIn.mStatHP_ = 0f;
		death_HandleDeath(eIn, null, playDeathAnimIn);
	}
	/// <summary>
	/// The backup counter is 1.1 times the duration returned by the death animation. Example: a 2
	/// second animation gives 2.2.
	/// </summary>
	public static void death_HandleDeath_ForceDeathAnimNow( cEntity deadEntityIn )
	{
		if(deadEntityIn != null)
		{
			deadEntityIn.mDeathBackupCounter = deadEntityIn.animation_SetDead(true, false) * 1.1f;
		}
	}
	/// <summary>
	/// Stops motion, attached projectiles and pathfinding, plays death visuals if asked, and then
	/// follows either the player branch or the enemy branch. Without an animation, it finishes
	/// straight away through the death-complete animation event.
	/// </summary>
	public static void death_HandleDeath( cEntity deadEntityIn, cEntity killerEntityIn, bool playDeathAnimIn = true )
	{
		// A second call for an entity that is already dead does nothing, so the rest runs once per
		// death.
		if(deadEntityIn.mIsDead)
		{
			//already dead
			return;
		}
		deadEntityIn.mIsDead = true;
		deadEntityIn.setRigidbyVelocityZero();
		deadEntityIn.parentedProjectile_RemoveAll();
		deadEntityIn.pathFinding_Remove();

		if(playDeathAnimIn)
		{
			cCharacterData characterData = deadEntityIn.getCharacter();
			// A character that can be revived gets the revivable dead state instead of plain dead.
			// The same state is written to the character data, the entity's placeholder and any
			// creature party so they agree.
			int placeholderState = cEntityPlaceholder.STATE_DEAD;
			if(characterData != null)
			{
				if(characterData.mDeath_CanBeRevived)
				{
					placeholderState = cEntityPlaceholder.STATE_DEAD_BUTCANBEREVIVED;
				}
				characterData.mEntityState_Current = placeholderState;
				poi_NotifyCharacterStateChanged(characterData, characterData.mBelongsToRegion);
			}
			deadEntityIn.setPlaceholderState(placeholderState);
			if(deadEntityIn.mCreaturePartyData != null)
			{
				deadEntityIn.mCreaturePartyData.mEntityState_Current = placeholderState;
			}


			float timerDuration = 1f;
			cEntityType_Battle battleEntityType = deadEntityIn.GetComponent<cEntityType_Battle>();

			
			// A battle enemy with a dialogue before its next form plays a pre-death pose, is
			// flagged to die after the dialogue, and opens that dialogue with the main player.
			// This path does not set the backup counter.
			if(battleEntityType != null && battleEntityType.mDialogue_AfterDeathBeforeFormChange != null && battleEntityType.mBattleData.mEnemy_NextForm != null)
			{
				timerDuration = deadEntityIn.animation_SetPreDeathForDialogue();
				deadEntityIn.m_PlayDieAfterDialogue = true;
				cDialogueManager.dia_Request(battleEntityType.mDialogue_AfterDeathBeforeFormChange, cPlayer.getMainPlayer(), null, deadEntityIn);
			}
			else
			{
				// Entities with in-depth data play the revivable death animation and get their
				// name text set from the character. The rest play the plain death animation and
				// fade their name.
				if(deadEntityIn.getMoreIndepthData() != null)
				{
					timerDuration = deadEntityIn.animation_SetDead_CanBeRevived(true, false);
					if(deadEntityIn.mEntityName != null && characterData != null)
					{
						deadEntityIn.mEntityName.setText(ref characterData.mName, deadEntityIn);
					}
				}
				else
				{
					//lots of guides
					timerDuration = deadEntityIn.animation_SetDead(true, false);
					if(deadEntityIn.mEntityName != null)
					{
						deadEntityIn.mEntityName.fadeOut();
					}
				}
				deadEntityIn.mDeathBackupCounter = 2f;//gives 1s to fade + 1s to despawn
			}
			// The autofade lasts as long as the chosen animation. Example: an animation of 1.5
			// seconds sets both the maximum and the remaining time to 1.5.
			deadEntityIn.m_Death_AutofadeActive = true;
			deadEntityIn.m_Death_AutofadeTimeMax = timerDuration;
			deadEntityIn.m_Death_AutofadeTimeLeft = timerDuration;

			//player but form changes will be done later
			if(cBattleManager.mIsActive && battleEntityType != null && battleEntityType.mBattleData.mEnemy_NextForm != null)
			{
				// During a battle with a next form pending, the backup counter is replaced by 1.1
				// times the timer, overriding the 2 seconds set above. Example: a timer of 3 gives
				// 3.3.
				cBattleManager.formChange_NotifyNeedToWaitOn(battleEntityType.mBattleData.mEnemy_NextForm);
				deadEntityIn.mDeathBackupCounter = timerDuration * 1.1f;
			}

		}
		//remember to remove it from summon array
		if(deadEntityIn.mLinkedPlaceholder != null && deadEntityIn.mLinkedPlaceholder.mSummon_IsASummon)
		{
			// Runs whether or not a death animation played, so dead summons always leave the
			// summon array.
			cSummonManager.removeFromArray(deadEntityIn.mLinkedPlaceholder);
		}

		deadEntityIn.automove_Delete();
		if(deadEntityIn.mMapHPBar != null)
		{
			deadEntityIn.mMapHPBar.setActive(false);
		}

		deadEntityIn.status_Reset_DontRecalcEntity(true);//yet remove status in case anyone refreshed them whilst dieing


		// Only cEntityType entities make a sound. An enemy uses its own death sound from battle
		// data, or Enemy_Die when that is NONE. Any other cEntityType plays Player_Die with no
		// transform.
		if(deadEntityIn is cEntityType)
		{
			if((deadEntityIn as cEntityType).isEnemy())
			{
				if(deadEntityIn.mCollider != null)
				{
					//prevent interacting with dead body
					deadEntityIn.mCollider.enabled = false;
				}
				if((deadEntityIn as cEntityType).mBattleData.m_SFX_Death != DBAudioSFX_SO.enumEntity.NONE)
				{
					cAudioSFX.play((deadEntityIn as cEntityType).mBattleData.m_SFX_Death, 1f, deadEntityIn.transform);
				}
				else
				{
					cAudioSFX.play(DBAudioSFX_SO.enumEntity.Enemy_Die, 1f, deadEntityIn.transform);
				}
			}
			else
			{
				cAudioSFX.play(DBAudioSFX_SO.enumEntity.Player_Die);
			}
		}

		if(deadEntityIn.mPlayerData != null)
		{
			//exit mount
			mount_ExitIMMEDIATELY_NoAnimation(deadEntityIn, false);

			//0 their stats	
			deadEntityIn.mStatHP_ = 0f;
			// HP, MP and SP are all zeroed for players, whoever killed them.
			deadEntityIn.mPlayerData.mStatMP = 0f;
			deadEntityIn.mPlayerData.mStatSP = 0f;

			cEntity i;
			bool resetAlivePlayersToo;

			// Only an entity with a controlling player gets its input, movement, drag and drop,
			// windows, camera shake, mount and currency penalty handled. A companion without one
			// only refreshes the main player's window.
			if(deadEntityIn.mControlledByPlayer != null)
			{
				//thumbpads
				if(cUtil.isMobile())
				{
					cWindow_Thumbpads.resetThumbpads();
				}
				//fishing
				cFishingGameManager.deactivate_IfEntity(deadEntityIn);

				//vibrate damage
				deadEntityIn.mControlledByPlayer.mInputManager_Mem.mJoypadWrapper.vibration_Request(0.8f, 1f);

				//this player input object may not reset because of the player's death
				deadEntityIn.mControlledByPlayer.mInputManager_Mem.reset_Everything(true, true);

				//this player lost any momentum which will continue
				deadEntityIn.mControlledByPlayer.movement_ResetMovementPhysics();

				//just in case things were dragged and dropped
				deadEntityIn.mControlledByPlayer.mDragAndDropManager.reset();

				if(deadEntityIn.mControlledByPlayer.mPlayerWindow != null)
				{
					deadEntityIn.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.syncHP(deadEntityIn);
				}

				cWindow_Corners_Blood.STATICrequest(2f);

				//close windows
				deadEntityIn.mControlledByPlayer.mPlayerWindow.closeAll_FromPlayerHit();

				cCamera.shake_Request(2f);

				//mount
				if(deadEntityIn.mExtension_Mount != null && deadEntityIn.mExtension_Mount.mCurrentMount != null)
				{
					mount_RequestExit(deadEntityIn);
				}

				//currency
				cGameChangerTQ.death_HandleDeath_PlayerPenalty(deadEntityIn, deadEntityIn.mPlayerData, true);
				
			}
			else
			{
				//was NPE in settings not open
				//sync to companion now, GUI will go red
				cPlayer mainPlayer = cPlayer.getMainPlayer();
				if(mainPlayer != null && mainPlayer.mPlayerWindow != null)
				{
					mainPlayer.mPlayerWindow.sync_FromCompanionStateChanged();
				}
			}

			//are there any companions alive
			resetAlivePlayersToo = false;
			// A survivor is any other entry that is not dead and either has a controlling player
			// or is active in the party. Finding one also refreshes that player's menu.
			for(int eIndex = 0; eIndex < cGameSaveManager.mPlayerEntitiesInGameSave.Length; eIndex++)
			{
				i = cGameSaveManager.mPlayerEntitiesInGameSave[eIndex];
				if(i != null && i != deadEntityIn && !i.mIsDead)
				{
					//companion alive, player could also be alive
					if(i.mControlledByPlayer != null || i.mPlayerData.mPlayerState == cPlayerData.STATE_ACTIVE_IN_PARTY)
					{
						resetAlivePlayersToo = true;

						//sync main player's interface to show newly alive window
						if(i.mControlledByPlayer != null && i.mControlledByPlayer.mPlayerWindow != null && i.mControlledByPlayer.mPlayerWindow.mWindow_PlayerMenu != null)
						{
							i.mControlledByPlayer.mPlayerWindow.mWindow_PlayerMenu.sync();
						}
					}
				}
			}
			// If someone survives, control of the dead entity's player is handed back through
			// companion_ToggleControlling, and the respawn module is told a player died. Otherwise
			// the game is over.
			if(resetAlivePlayersToo)
			{
				if(deadEntityIn.mControlledByPlayer != null)
				{
					companion_ToggleControlling(deadEntityIn.mControlledByPlayer, false, false, true);//return control to this companion
				}

				cCamera.followTargetEntity_ResyncAllActiveEntities(false);
				if(deadEntityIn.mControlledByPlayer != null && deadEntityIn.mControlledByPlayer.mPlayerWindow != null && deadEntityIn.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats != null && deadEntityIn.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.m_Respawn != null)
				{
					deadEntityIn.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.m_Respawn.Notify_SyncFromAPlayerHasDied(deadEntityIn.mControlledByPlayer);
				}
			}
			else
			{
				//game over
				cWindow_BossHP.ensureResetAndClosed(false, true);//was losing face
				cAudioMusic.playDeathMusic();
				cAudioSFX.play(DBAudioSFX_SO.enumEntity.Player_AllPlayersDead);
				// If the crystal bean prompt could be shown, the fade is shortened: 0.9 × 0.9 =
				// 0.81 seconds instead of 0.9. The fade carries the respawn-all-players action.
				float deathScreenTimeMultiplier = crystalBean_ShowRequestIfPossible(deadEntityIn) ? 0.9f : 1f;
				cFadeManager.request_FadeToBlack(0.9f *  deathScreenTimeMultiplier, new cAction(cActionManager.GAME_PLAYER_RESPAWNALLPLAYERS_FROMDEATHSCREENFADE, 0), null, true);

				//Update the icon on the gui to however many respawns left
				cGUIModule_PlayerRespawnOnStatsBar.Notify_AllPlayersDead();
			}


			//creatures in player party as well
			creatureParty_KillAllParty(deadEntityIn.mPlayerData);
		}
		else
		{
			//enemy
			if(deadEntityIn.mLinkedEntityType != null)
			{
				// Non-player branch. The entity is taken out of the UFO beam when it is linked to
				// an entity type.
				cGameChangerTQ.UFOBeam_RemoveDeadEntity(deadEntityIn.mLinkedEntityType);
			}

			deadEntityIn.mStatHP_ = 0f;

			//on death action
			if(deadEntityIn.mEntityData.mAction_OnDeath != null)
			{
				// Two separate on-death hooks run in turn. The data-level action goes through the
				// action manager, then the per-instance action is processed with the entity.
				cActionManager.processAction(deadEntityIn.mEntityData.mAction_OnDeath);
			}
			if(deadEntityIn.mAction_OnDeath != null)
			{
				deadEntityIn.mAction_OnDeath.process(deadEntityIn);
			}

			//close any turrets with it
			c2DSideScroller_Turret turret = deadEntityIn.getTurret();
			// A turret tied to the dead entity is deactivated along with it.
			if(turret != null)
			{
				turret.setActive(false, false);
			}

			//killed legitimately by someone
			if(killerEntityIn != null && deadEntityIn.mLegitimateKill)
			{
				//if killed by a player or companion
				if(killerEntityIn.mPlayerData != null || killerEntityIn.mCreaturePartyData != null)
				{
					//give exp
					exp_Give(killerEntityIn, cFormulaManagerTQ.calcEXPFromDeadEntity(deadEntityIn), cUtil.randomFloat(0.9f, 1.2f)); //get multiplier just a little for randomess

					//give loot
					itemDrops_HandleDropsFromDeadEnemy(deadEntityIn);
					
					//entity hunt journal
					journal_EntityHunting_NotifyKilled(deadEntityIn);

					//mini boss component things like resetting
					cRandomMiniBoss.notify_EnemyKilled(deadEntityIn, killerEntityIn);
				}
				
			}

			//achievements for killing enemies
			if(DBAchievement.mInstance != null)
			{
				// Achievements are told about every enemy death, even with a null killer or a kill
				// that was not legitimate. Experience, loot, the hunt journal and the mini boss
				// are only handled for a legitimate kill by a player or a creature party.
				// Experience is scaled by a random factor between 0.9 and 1.2.
				DBAchievement.mInstance.notify_EnemyKilled(deadEntityIn, killerEntityIn);
			}
			
		}
		
		//sync UI stuff with 0 hp
		if(deadEntityIn.mPlayerData != null)
		{
			// Refreshes the player's name and HP bar so they show 0 HP.
			deadEntityIn.syncPlayer_EntityNameAndHPBarFromChange();
		}

		if(!playDeathAnimIn)
		{
			// No death animation was started, so the death-complete event is raised directly
			// instead of waiting for one.
			deadEntityIn.animation_UnityAnimationHelper_FinishedAnimation(cEntity.ANIMATION_UNITYEVENTID_DEATHCOMPLETE);
		}
	}

	/// <summary>
	/// Runs after the death animation ends. In a battle it starts a pending form change. A creature
	/// party member shows its death message unless that is suppressed, is scaled to zero and has
	/// its GUI synced. For non-players, bosses, permanently dead characters and entities with no
	/// character data are deactivated, while revivable characters stay active. Players are left as
	/// they are.
	/// </summary>
	public static void death_HandleDeath_AnimationFinished( cEntity e )
	{
		cUtil.log("death_HandleDeath_AnimationFinished");

		//change character forms
		if(cBattleManager.mIsActive && e is cEntityType_Battle && (e as cEntityType_Battle).mBattleData.mEnemy_NextForm != null)
		{
			cBattleManager.request_FormChangeProcess(e as cEntityType_Battle, (e as cEntityType_Battle).mBattleData.mEnemy_NextForm);
		}

		if(e.mCreaturePartyData != null)
		{
			if(!e.mCreaturePartyData.mTemporariliyDisableDeathMessage)
			{
				cVisualLogManager.addGeneric( cLanguage.creature_Died(e.mCreaturePartyData) );
			}
			// The message suppression lasts for one death only and is cleared here.
			e.mCreaturePartyData.mTemporariliyDisableDeathMessage = false;
			e.entityName_Remove();
			// Hidden by zero scale rather than deactivated.
			e.transform.localScale = Vector3.zero;
			
			//this is a script troubleshooting, called later if asset not ready yet so GUI will sync then
			creatureParty_SyncGUI(e);
		}
		else if(e.mPlayerData == null)//not a player
		{
			//not a companion

			//enemy or semi fixed npc's
			if(e.hasCharacterData())
			{
				if(e.getCharacter().mType == DBCharacter.BASETYPE_BOSS || e.getCharacter().mEntityState_Current == cEntityPlaceholder.STATE_DEAD)
				{
					e.setActive(false);
				}
			}
			else
			{
				//unkown type
				e.setActive(false);
			}
		}

	}

	/// <summary>
	/// Revives one entity through the matching path, checked in this order: a non-player character,
	/// a creature party, then a player, who gets a message. A null entity or a recover amount of
	/// zero or less does nothing.
	/// </summary>
	public static void death_RespawnEntity_FromSpell(cEntity eIn, float recoverAmount = 1.0f)
	{
		if(eIn == null || recoverAmount <= 0)
		{
			return;
		}

		if(eIn.mPlayerData == null && eIn.hasCharacterData())
		{
			death_RespawnCharacter(eIn.getCharacter(), recoverAmount);
		}
		else if(eIn.mCreaturePartyData != null)
		{
			death_RespawnCreatureParty(eIn.mCreaturePartyData, true, recoverAmount, false);
		}
		else if(eIn.mPlayerData != null)
		{
			death_RespawnPlayerEntity(eIn, true, recoverAmount);
		}
	}
	public static void death_RespawnAllPlayerEntities_FromBattleDemo(cEntity eTemp, float recoverAmount = 1.0f)
	{
		death_RespawnPlayerEntity(eTemp, false, recoverAmount);
		eTemp.animation_SetDead(false, false);//if negative heals hp will not grow
	}

	/// <summary>
	/// Makes two passes. The first covers dead save entries that pass shouldBeRespawned. The second
	/// covers dead cPartyHM members that are currently in the party.
	/// </summary>
	public static void death_RespawnAllPlayerEntities_FromBattleDemo(float recoverAmount = 1.0f)
	{
		cEntity eTemp = null;
		for(int iPlayerEntity = 0; iPlayerEntity < cGameSaveManager.mPlayerEntitiesInGameSave.Length; iPlayerEntity++)
		{
			eTemp = cGameSaveManager.mPlayerEntitiesInGameSave[iPlayerEntity];
			if(eTemp != null && eTemp.mPlayerData != null && eTemp.mIsDead && (eTemp.mPlayerData.shouldBeRespawned_InRespawnAllEntities(out _) ) )
			{
				if(eTemp.mIsDead)
				{
					death_RespawnPlayerEntity(eTemp, false, recoverAmount);
					eTemp.animation_SetDead(false, false);//if negative heals hp will not grow
				}
			}
		}
		for(int iPlayerMember = 0; iPlayerMember < cPartyHM.m_PartyMembers.Count; iPlayerMember++)
		{
			cPartyHM_Member mem = cPartyHM.m_PartyMembers[iPlayerMember];
			if(mem != null && mem.mLinkedEntity != null && mem.m_IsCurrentlyInParty)
			{
				eTemp = mem.mLinkedEntity;
				if(eTemp.mIsDead)
				{
					death_RespawnPlayerEntity(eTemp, false, recoverAmount);
					eTemp.animation_SetDead(false, false);//if negative heals hp will not grow
				}
			}
		}
	}

	/// <summary>
	/// Clears both music-ignore flags first so later music requests are accepted. It then respawns
	/// qualifying players, closes the crystal bean window, resets the level if asked, moves the
	/// camera, respawns creature parties and resyncs the GUI.
	/// </summary>
	public static void death_RespawnAllPlayerEntities(bool saveGameNow = true, bool sendEntitiesToSpawnPoint = true, cMapPosition resolvedSpawnPosOverride = null, bool teleportEntities1by1 = false, bool dontDoAnythingToAliveEntities = false, bool wasFromSettingSpawn = false)
	{
		cAudioMusic.mDeath_HasJustPlayedDeathMusic_IgnoreAllRequestsUntilCleared_ = false;
		cAudioMusic.mBoss_HasJustPlayedBossMusic_IgnoreAllRequestsUntilCleared_ = false;


		//level respawn spoint, if savegame at player death or battle lost death, we omit this
		cMapPosition iSpawnSpot;				
		iSpawnSpot = resolvedSpawnPosOverride;

		//dead entities that will be sent to the level spawn point
		cEntity[] entitiesThatWillSendToSpawnPoint = null;
		int iEntitiesThatWillSendToSpawnPoint = 0;
		if(dontDoAnythingToAliveEntities)
		{
			// Sized to the save array, so at most one slot per entity is used and the index cannot
			// run past the end.
			entitiesThatWillSendToSpawnPoint = new cEntity[cGameSaveManager.mPlayerEntitiesInGameSave.Length];
		}
		
		//MAIN LOGIC	RESPAWNING PLAYERS (ALWAYS RESPAWNS ALL PLAYERS)
		cEntity i = null;
		for(int iPlayerEntity = 0; iPlayerEntity < cGameSaveManager.mPlayerEntitiesInGameSave.Length; iPlayerEntity++)
		{
			i = cGameSaveManager.mPlayerEntitiesInGameSave[iPlayerEntity];

			if(i != null && i.mPlayerData != null && (i.mPlayerData.shouldBeRespawned_InRespawnAllEntities(out bool respawnAtSpawnPoint) ) )
			{
				// When dontDoAnythingToAliveEntities is set, only dead entries are respawned;
				// otherwise every qualifying entry is reset, alive or not.
				if(!dontDoAnythingToAliveEntities || i.mIsDead)
				{
					//respawn
					death_RespawnPlayerEntity(i, false);
					i.animation_SetDead(false, false);//if negative heals hp will not grow

					//save dead entities that will be sent to the level spawn point
					if(respawnAtSpawnPoint && entitiesThatWillSendToSpawnPoint != null)
					{
						entitiesThatWillSendToSpawnPoint[iEntitiesThatWillSendToSpawnPoint] = i;
						iEntitiesThatWillSendToSpawnPoint++;
					}
				}
			}
		}
		if(cWindow_Respawn_CrystalBean.mSpecificClassInstance != null && cWindow_Respawn_CrystalBean.mSpecificClassInstance.mIsActive)
		{
			cWindow_Respawn_CrystalBean.mSpecificClassInstance.setActive(false, true);
		}

		// The camera targets are resynced both before and after the level reset, so each sync sees
		// the positions current at that point.
		cCamera.followTargetEntity_ResyncAllActiveEntities(true);//need to do to enemies, kind of a copy of "notifyMapChange"

		//CAMERA: sync the map and camera POSITIONS
		if(sendEntitiesToSpawnPoint)
		{
			cLevelManager.failed_MarkCurrentAsFailed();
			cLevelManager.resetLevel_FromRespawn();
		}

		cCamera.followTargetEntity_ResyncAllActiveEntities(true);
		if(!dontDoAnythingToAliveEntities)
		{
			// The camera jumps instantly unless only dead entities were handled.
			cCamera.followTarget_TeleportToInstantly(false);
		}

		//respawn the creature parties
		for(int iPlayerEntity = 0; iPlayerEntity < cGameSaveManager.mPlayerEntitiesInGameSave.Length; iPlayerEntity++)
		{
			// Example: when wasFromSettingSpawn is true, the party of every active entry with
			// player data respawns. When it is false, a party respawns only if its player
			// qualifies and would respawn at the spawn point.
			if(cGameSaveManager.mPlayerEntitiesInGameSave[iPlayerEntity] != null && cGameSaveManager.mPlayerEntitiesInGameSave[iPlayerEntity].mIsActive && (cGameSaveManager.mPlayerEntitiesInGameSave[iPlayerEntity].mPlayerData != null) && ( ( cGameSaveManager.mPlayerEntitiesInGameSave[iPlayerEntity].mPlayerData.shouldBeRespawned_InRespawnAllEntities(out bool partyRespawnAtSpawnPoint) | wasFromSettingSpawn ) && ( partyRespawnAtSpawnPoint | wasFromSettingSpawn ) ) )
			{
				creatureParty_RespawnParty(cGameSaveManager.mPlayerEntitiesInGameSave[iPlayerEntity].mPlayerData);
			}
		}

		//re-sync GUI that update every frame
		for(int iPlayerEntity = 0; iPlayerEntity < cGameSaveManager.mPlayerEntitiesInGameSave.Length; iPlayerEntity++)
		{
			if(cGameSaveManager.mPlayerEntitiesInGameSave[iPlayerEntity] != null)
			{
				i = cGameSaveManager.mPlayerEntitiesInGameSave[iPlayerEntity];
				if(i.mPlayerData != null)
				{
					// Only players active in the party get their name, HP bar and windows
					// resynced.
					if(i.mPlayerData.mPlayerState == cPlayerData.STATE_ACTIVE_IN_PARTY)
					{
						//do minimal syncing for when companion is revived on their own
						i.syncPlayer_EntityNameAndHPBarFromChange();
						if(i.mControlledByPlayer != null)
						{
							i.mControlledByPlayer.mPlayerWindow.sync_SyncAllPlayerWindows_Everything(false);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Resets the entity and recalculates it before setting HP, so the total is current. Example: a
	/// total of 200 with recover 0.5 gives 100 HP. MP and SP are always refilled in full, and 2.5
	/// of post-respawn immortality is set. The entity must have in-depth data, which is read
	/// without a null check.
	/// </summary>
	private static void death_RespawnPlayerEntity( cEntity e, bool showMessage, float recoverAmount = 1.0f, bool syncOtherPlayersGUI = true)
	{
		e.resetFromRespawn(recoverAmount);

		cMoreIndepthData moreIndepthData = e.getMoreIndepthData();
		//therefore cause some resetting of values
		e.recalc_Entity(true);
		e.mStatHP_ = e.mStatTHP * recoverAmount;

		moreIndepthData.mStatMP = moreIndepthData.mStatTMP * 1f;
		moreIndepthData.mStatSP = moreIndepthData.mStatTSP * 1f;
		moreIndepthData.mImmortalAfterRespawn = 2.5f;

		e.animation_SetDead(false, false);//if negative heals hp will not grow
		e.blink_Update(true);

		//entity name and hp bar
		e.syncPlayer_EntityNameAndHPBarFromChange();

		if(e.mControlledByPlayer != null)
		{
			e.mControlledByPlayer.mPlayerWindow.sync_SyncAllPlayerWindows_Everything(true);
		}

		//companion may be selected
		if(syncOtherPlayersGUI)
		{
			// Every other player's window is refreshed, because a revived companion may be
			// selected there.
			for(int iPlayerEntity = 0; iPlayerEntity < cGameSaveManager.mPlayerEntitiesInGameSave.Length; iPlayerEntity++)
			{
				if(cGameSaveManager.mPlayerEntitiesInGameSave[iPlayerEntity] != null && cGameSaveManager.mPlayerEntitiesInGameSave[iPlayerEntity] != e && cGameSaveManager.mPlayerEntitiesInGameSave[iPlayerEntity].mControlledByPlayer != null && cGameSaveManager.mPlayerEntitiesInGameSave[iPlayerEntity].mControlledByPlayer.mPlayerWindow != null)
				{
					cGameSaveManager.mPlayerEntitiesInGameSave[iPlayerEntity].mControlledByPlayer.mPlayerWindow.sync_FromCompanionStateChanged();
				}
			}
		}
		
		//anim
		e.mSpineHelper.play("idle", true, 0, true, false, true, 1f, false, 1f, false);

		e.syncPlayer_EntityNameAndHPBarFromChange();

		//notify player of respawn
		if(showMessage)
		{
			cVisualLogManager.addGeneric( cLanguage.companion_Revived(e.mPlayerData) );
		}
		
	}

	/// <summary>
	/// Only marks the character alive, starts its just-revived timer and notifies points of
	/// interest. No entity stats are touched.
	/// </summary>
	public static void death_RespawnCharacter( cCharacterData c, float recoverAmountIn = 1.0f)
	{
		c.mEntityState_Current = cEntityPlaceholder.STATE_ALIVE;
		c.mJustRevived_TimeLeftTillFullyComeToTerms = cGameSettings.CHARACTER_JUSTRESPAWNED_TIMETOCOMETOTERMS;

		poi_NotifyCharacterStateChanged(c, c.mBelongsToRegion);
	}
	
	/// <summary>
	/// Returns before any change if the party is temporarily out of the game. Without a leader, the
	/// state is set to alive but no stats or position are reset. Otherwise HP is the total times
	/// recoverAmount, for example 80 × 0.25 = 20.
	/// </summary>
	public static void death_RespawnCreatureParty( cCreatureParty c, bool showMessage, float recoverAmount = 1.0f, bool sendToLeaderPos = true)
	{
		if(c.mTemporariliyNotInGame)
		{
			return;
		}
		
		c.mEntityState_Current = cEntityPlaceholder.STATE_ALIVE;

		cEntity leader = c.mCreatureParty_BelongToPartyLeader;
		if(leader == null)
		{
			return;
		}
		
		//position of party leader
		if(sendToLeaderPos)
		{
			// Moves the creature to the leader's coordinates, passing -1 as the map index.
			teleport_SendEntityTo(c.mLinkedEntity, leader.mMapPosition.mX, leader.mMapPosition.mY, -1, true);
		}

		//removes all status and effects and values
		c.mLinkedEntity.resetFromRespawn(recoverAmount);
		
		//	stats
		c.mLinkedEntity.recalc_Entity(true);
		c.mLinkedEntity.mStatHP_ = c.mLinkedEntity.mStatTHP * recoverAmount;
		c.mLinkedEntity.animation_SetDead(false, false);//if negative heals hp will not grow
		c.mLinkedEntity.blink_Update(true);
		
		//	Layout_Name, Hp, mp, sp
		c.mLinkedEntity.entityName_SyncToCreatureName();
		if(c.mLinkedEntity.mMapHPBar != null)
		{
			c.mLinkedEntity.mMapHPBar.set(c.mLinkedEntity.mStatHP_, c.mLinkedEntity.mStatTHP);
		}
		creatureParty_SyncGUI(c.mLinkedEntity);

		//notify player of respawn
		if(showMessage)
		{
			cVisualLogManager.addGeneric(cLanguage.creature_Revived(c) );
		}
	}
	
	/// <summary>
	/// Brings a battle enemy back with full HP, its animation reset and its autofade off. Returns
	/// false only for null.
	/// </summary>
	public static bool death_RespawnEntityBattle(cEntityType_Battle e)
	{
		//avoiding invalid dead state
		if(e == null)
		{
			return false;
		}
		
		cUtil.log("Respawning enemy");
		e.mIsDead = false;

		e.mSpineHelper.reset_InteruptTrack_All();
		// Resets the skeleton's alpha to 1 while the autofade is switched off.
		e.mSpineHelper.mSkeleton.A = 1.0f;

		e.m_Death_AutofadeActive = false;
		e.mStatHP_ = e.mStatTHP;
		e.animation_SetDead(false, true);
		e.animation_ResetImmediately();

		//slight chance they are still diving so reset again after that
		e.setRigidbyVelocityZero();

		e.setActive(true);//good to have it here so it's already facing the correct way, setLookingDirection would be in cSpawning which is handled by EnemyWaveManager
		
		return true;
	}
}
