/*
 * Static gameplay helpers for player control, points of interest, portals, quests, recipes,
 * regeneration, rewards, schedules and shops, most of them guarding against missing data and then
 * calling into the entity, window and manager classes. Several methods loop over
 * cGameSaveManager.mPlayerEntitiesInGameSave or the cPlayer static container, which hold every
 * player entity and controller. Two-player mode is switched on and off by the player2_JoinGame and
 * player2_LeaveGame pair through the shared cPlayer.m2PlayerModeActive flag, and the camera-bounds
 * check regroups the players while that flag is set. Rewards flow through a per-player pending
 * queue: reward_Give_AllPlayers appends to it and reward_RequestProcessChoose removes one entry
 * and runs the action the player picked.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public partial class cGameChanger
{
	/// <summary>
	/// Visits every non-null slot of the saved player entity array. For each one it optionally
	/// discards the current waypoint, then zeroes the rigidbody velocity and sets the moving
	/// animation to 0.
	/// </summary>
	public static void player_ResetAllVelocities(bool clearWaypointsToo)
	{
		cEntity playerEntity = null;
		for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
		{
			playerEntity = cGameSaveManager.mPlayerEntitiesInGameSave[i];
			if (playerEntity != null)
			{
				if (clearWaypointsToo && playerEntity.mWaypoint_Following != null)
				{
					playerEntity.waypoint_Discard();
				}
				playerEntity.setRigidbyVelocityZero();
				playerEntity.animation_SetMoving(0f);
			}
		}
	}

	/// <summary>
	/// Unlike player_ResetAllVelocities, this always discards an existing waypoint and never
	/// touches velocity. The moving animation is stopped only when setAsStopMovingToo is true.
	/// </summary>
	public static void player_ClearAllPlayerWaypoints(bool setAsStopMovingToo)
	{
		cEntity playerEntity = null;
		for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
		{
			playerEntity = cGameSaveManager.mPlayerEntitiesInGameSave[i];
			if (playerEntity != null)
			{
				if (playerEntity.mWaypoint_Following != null)
				{
					playerEntity.waypoint_Discard();
				}
				if (setAsStopMovingToo)
				{
					playerEntity.animation_SetMoving(0f);
				}
			}
		}
	}

	/// <summary>
	/// Does nothing unless the main entity has player data. The main entity gets the waypoint with
	/// no delay. Each other living party member whose state is active-in-party is teleported onto
	/// the main entity's map position and given the same waypoint with a delay that grows by 0.5
	/// for each follower placed.
	/// </summary>
	public static void player_SetAllPlayerWaypoints(cEntity mainEntityIn, cWaypointData w, float speedMult, bool headTowardsEnd = true, bool followShortcut = false)
	{
		if (mainEntityIn == null || mainEntityIn.mPlayerData == null)
		{
			return;
		}
		// The receiver call waypoint_Get(true) is evaluated before the ref argument, so
		// mWaypoint_Following is read only after that call has run.
		mainEntityIn.waypoint_Get(true).setWaypoint(ref mainEntityIn.mWaypoint_Following.mCurrent_Override, w, true, speedMult, true, 0f, true);
		int followersPlaced = 0;
		cEntity follower = null;
		for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
		{
			follower = cGameSaveManager.mPlayerEntitiesInGameSave[i];
			if (follower != null && follower != mainEntityIn && !follower.mIsDead && follower.mPlayerData != null && follower.mPlayerData.mPlayerState == cPlayerData.STATE_ACTIVE_IN_PARTY)
			{
				cGameChanger.teleport_SendEntityTo(cGameSaveManager.mPlayerEntitiesInGameSave[i], mainEntityIn.mMapPosition.mX, mainEntityIn.mMapPosition.mY, -1, false);
				// The delay counts placed followers, not array slots, so skipped slots leave no
				// gaps. For example, the first follower waits 0.5 and the second waits 1.0, even
				// if a dead entity sat between them.
				follower.waypoint_Get(true).setWaypoint(ref follower.mWaypoint_Following.mCurrent_Override, w, true, speedMult, true, 0.5f * (followersPlaced + 1), false);
				followersPlaced++;
			}
		}
	}

	/// <summary>
	/// Runs only in two-player mode and only when no fade, pause, window, dialogue or cutscene is
	/// active, so a regroup never interrupts those.
	/// </summary>
	public static void player_CheckPlayerOutOfCameraBounds()
	{
		if (!cPlayer.m2PlayerModeActive || cFadeManager.isCurrentlyFadingToBlack() || cFadeManager.isCurrentlyFadingFromBlack_AndKindaVeryDarkStill() || cGameTimer.mIsPausedOverall || cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen || cGUIManager.mWindowContainer_AreAnyNonCriticalWindowsOpen || cDialogueManager.isActive() || cWindow_Cutscene.isActive())
		{
			return;
		}
		cEntity mainEntity = cPlayer.getMainPlayer().mCurrentlyControllingEntity;
		cEntity player2Entity = cPlayer.getPlayer2().mCurrentlyControllingEntity;
		if (!mainEntity.isOK(true) || !player2Entity.isOK(true))
		{
			return;
		}
		// The allowed gap is 1.1 screen widths or heights, plus 0.5 while the main entity is
		// mounted. For example, with mUnityW = 10 the horizontal limit is 11, or 16 when mounted.
		// Exceeding the limit on either axis triggers a regroup.
		float separationMult = 1.1f + (mainEntity.isInMount() ? 0.5f : 0f);
		if (Mathf.Abs(mainEntity.transform.position.x - player2Entity.transform.position.x) > cUtil.mUnityW * separationMult || Mathf.Abs(mainEntity.transform.position.y - player2Entity.transform.position.y) > cUtil.mUnityH * separationMult)
		{
			cGameChanger.player_HandlePlayerOutOfCameraBounds(player2Entity.mControlledByPlayer);
		}
	}

	/// <summary>
	/// Picks an anchor player and teleports every other active, living player to it. In one-player
	/// mode it only logs and returns.
	/// </summary>
	public static void player_HandlePlayerOutOfCameraBounds(cPlayer playerIn)
	{
		if (!cPlayer.m2PlayerModeActive)
		{
			if (playerIn.mCurrentlyControllingEntity != null)
			{
				cUtil.log("ERROR - player out of bounds in 1player mode! " + playerIn.mCurrentlyControllingEntity.getName_CharacterNameIfPossible());
			}
			else
			{
				cUtil.log("ERROR - player out of bounds in 1player mode! ");
			}
			return;
		}
		cPlayer targetPlayer = null;
		cPlayer player = null;
		for (int i = 0; i < cPlayer.mStaticContainer_TotalPlayers; i++)
		{
			player = cPlayer.mStaticContainer_Array[i];
			// The first choice of anchor is a player who is busy: it has a player window open, is
			// linked to the active dialogue window, or is fishing. Moving that player would
			// disturb what it is doing.
			if (player != null && player.mIsActive_ && player.mCurrentlyControllingEntity != null && player.mCurrentlyControllingEntity.mIsActive && !player.mCurrentlyControllingEntity.mIsDead && ((player.mPlayerWindow != null && player.mPlayerWindow.mAreAnyPlayerWindowsOpen) || (cWindow_Dialogue.mSpecificClassInstance != null && cWindow_Dialogue.mSpecificClassInstance.mIsActive && cWindow_Dialogue.mSpecificClassInstance.mLinkedPlayer == player) || player.mCurrentlyControllingEntity.isFishing()))
			{
				targetPlayer = player;
				break;
			}
		}
		if (targetPlayer == null)
		{
			for (int j = 0; j < cPlayer.mStaticContainer_TotalPlayers; j++)
			{
				player = cPlayer.mStaticContainer_Array[j];
				// If some player has not moved for more than 5 seconds, the anchor becomes the
				// other player. The idle player is then pulled to the one who is still moving.
				if (player != null && player.mIsActive_ && player.mCurrentlyControllingEntity != null && player.mCurrentlyControllingEntity.mIsActive && !player.mCurrentlyControllingEntity.mIsDead && player.mCurrentlyControllingEntity.mPlayerData.mTimeSinceLastMoved > 5f)
				{
					cPlayer cOtherPlayer = cPlayer.getOtherPlayer(player);
					if (cOtherPlayer != null && cOtherPlayer.mIsActive_ && cOtherPlayer.mCurrentlyControllingEntity != null && cOtherPlayer.mCurrentlyControllingEntity.mIsActive && !cOtherPlayer.mCurrentlyControllingEntity.mIsDead)
					{
						targetPlayer = cOtherPlayer;
						break;
					}
				}
			}
		}
		// If neither rule matched, the main player is the anchor.
		if (targetPlayer == null)
		{
			targetPlayer = cPlayer.getMainPlayer();
		}
		if (targetPlayer != null)
		{
			for (int k = 0; k < cPlayer.mStaticContainer_TotalPlayers; k++)
			{
				player = cPlayer.mStaticContainer_Array[k];
				if (player != null && player != targetPlayer && player.mIsActive_ && player.mCurrentlyControllingEntity != null && player.mCurrentlyControllingEntity.mIsActive && !player.mCurrentlyControllingEntity.mIsDead)
				{
					cGameChanger.teleport_SendEntityTo(player.mCurrentlyControllingEntity, targetPlayer.mCurrentlyControllingEntity.transform.position, false);
				}
			}
			// The appear effect is drawn at the anchor, one sorting order above it so it renders
			// in front.
			cQuickEffect_TeleportNPC_Appear.request(targetPlayer.mCurrentlyControllingEntity.transform.position, targetPlayer.mCurrentlyControllingEntity.mSortingGroup.sortingOrder + 1);
		}
	}

	/// <summary>
	/// Handles only players 0 and 1. The interaction window is hidden even when no interaction
	/// manager could be obtained to reset.
	/// </summary>
	public static void player_HideAllInteractions()
	{
		cPlayer player = cPlayer.getPlayer(0);
		cPlayer player2 = cPlayer.getPlayer(1);
		if (player != null && player.mPlayerWindow != null && player.mPlayerWindow.mWindow_Interaction != null)
		{
			cInteractionManager interactionManager;
			if (player.getInteractionManager(out interactionManager))
			{
				interactionManager.ResetFromSceneChange();
			}
			player.mPlayerWindow.mWindow_Interaction.setActive(false, true);
		}
		if (player2 != null && player2.mPlayerWindow != null && player2.mPlayerWindow.mWindow_Interaction != null)
		{
			cInteractionManager interactionManager;
			if (player2.getInteractionManager(out interactionManager))
			{
				interactionManager.ResetFromSceneChange();
			}
			player2.mPlayerWindow.mWindow_Interaction.setActive(false, true);
		}
	}

	/// <summary>
	/// Brings player 2 into the game. It enables the saved player-2 entity, binds it to controller
	/// p and places it on the main entity. It then resyncs sorting, Spine animation, equipment,
	/// stats, name/HP bars, camera, windows, creature party, minimaps and card selection. Returns
	/// early if there is no main player or if p is the main player.
	/// </summary>
	private static void player2_JoinGame(cPlayer p)
	{
		cUtil.log("Add player 2 to game");
		cPlayer mainPlayer = cPlayer.getMainPlayer();
		// Sanity check
		if (mainPlayer == null || p == null || p == mainPlayer)
		{
			return;
		}
		cEntity mainEntity = mainPlayer.mCurrentlyControllingEntity;
		if (mainPlayer == null)
		{
			return;
		}
		// The flag is set before the camera and window resyncs below, which run after two-player
		// mode has changed.
		cPlayer.m2PlayerModeActive = true;
		cEntity player2Entity = cGameSaveManager.playerEntity_GetFromPlayerType(cPlayerData.TYPE_PLAYER_2);
		cUtil.log("Found entity=" + (player2Entity != null).ToString());
		player2Entity.mPlayerData.setPlayerState(cPlayerData.STATE_ACTIVE_IN_PARTY);
		p.setCurrentlyControllingEntity(player2Entity, false);
		player2Entity.setActive(true);
		p.initFromEnterGame();
		bool openAppearanceEditor = false;
		// A player name of "NULL" marks a player 2 that was never set up. It gets a default name,
		// and the appearance editor opens at the end of this method.
		if (player2Entity.mPlayerData.mPlayerName == "NULL")
		{
			openAppearanceEditor = true;
			player2Entity.mPlayerData.mPlayerName = "Flewfie";
		}
		player2Entity.transform.position = mainEntity.transform.position;
		player2Entity.SetSortingTypeFromLevelChange();
		player2Entity.setSortingOrder(0f);
		if (player2Entity.mEntityData.mSpineAnim_OnInit != null)
		{
			player2Entity.mEntityData.mSpineAnim_OnInit.play(player2Entity.mSpineHelper);
		}
		cGameChangerTQ.equip_SyncAllSpine_FromGameLoad(player2Entity);
		player2Entity.recalc_Entity(false);
		cQuickEffect_TeleportNPC_Appear.request(player2Entity.transform.position, player2Entity.mSortingGroup.sortingOrder + 1);
		player2Entity.syncPlayer_EntityNameAndHPBarFromChange();
		mainEntity.syncPlayer_EntityNameAndHPBarFromChange();
		player2Entity.syncPlayer_AnimationDeadOrIdleFromEnterGame(true);
		cCamera.followTargetEntity_ResyncAllActiveEntities(false);
		cPlayerWindowCollection.staticContainer_FinalSyncEverythingNeeded_After2PlayerModeFullyChanged();
		creatureParty_SpawnAllFromPlayer2JoinGame(p);
		if (cWindow_Minimap.mSpecificClassInstance != null)
		{
			cWindow_Minimap.mSpecificClassInstance.notify_MoveTo2PlayerPosition();
		}
		if (cWindow_MinimapNew.mSpecificClassInstance != null)
		{
			cWindow_MinimapNew.mSpecificClassInstance.notify_MoveTo2PlayerPosition();
		}
		if (cWindow_CardSelection.mSpecificClassInstance != null)
		{
			cWindow_CardSelection.mSpecificClassInstance.sync(false);
		}
		if (openAppearanceEditor)
		{
			cGameChanger.appearance_RequestChange(player2Entity);
		}
		if (mainPlayer.mInputManager_Mem.mJoypadWrapper.mIsUsingJoypad)
		{
			mainPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_ProcessComeIntoScope_ForceLookForNew(false);
		}
		// If the main entity is mounted, player 2 is run through all three mount-entry steps at
		// once and its mount and turret are activated, so both players share the mount right away.
		if (mainEntity.isInMount())
		{
			cGameChanger.mount_RequestEnter(player2Entity, null, false);
			cGameChanger.mount_RequestEnter_ReachedTopOfJump(player2Entity, true);
			cGameChanger.mount_RequestEnter_EntityFinishedEntering(player2Entity, true);
			player2Entity.mExtension_Mount.mCurrentMount.setActive(true);
			player2Entity.mExtension_Mount.mCurrentMount.setTurretActive(true);
		}
	}

	/// <summary>
	/// Removes player 2 from the game. Returns early unless p is active and controls an entity. The
	/// entity is benched and hidden, and its creature party, mount and fishing game are shut down.
	/// Any AI companion that p controlled is handed back to the party. The controller is then
	/// released, the GUI is told, and windows and minimaps are restored.
	/// </summary>
	private static void player2_LeaveGame(cPlayer p)
	{
		if (p == null || !p.mIsActive_ || p.mCurrentlyControllingEntity == null)
		{
			return;
		}
		cUtil.log("Remove player 2 from game");
		cPlayer.m2PlayerModeActive = false;
		if (p.mPlayerWindow != null)
		{
			p.mPlayerWindow.setActive_(false);
		}
		cEntity player2Entity = cGameSaveManager.playerEntity_GetFromPlayerType(cPlayerData.TYPE_PLAYER_2);
		player2Entity.mPlayerData.setPlayerState(cPlayerData.STATE_BENCHED_AND_HIDDEN);
		cGameChanger.creatureParty_DeactivateAllFromPlayer2LeftGame(p);
		player2Entity.resetFromJustTeleported(false);
		cGameChanger.mount_ExitIMMEDIATELY_NoAnimation(player2Entity, false);
		if (player2Entity.isFishing())
		{
			cFishingGameManager.deactivate_Now(player2Entity.mPlayerData.mFishingGameData, null);
		}
		player2Entity.setActive(false);
		cEntity companionEntity = cGameSaveManager.playerEntity_GetFromPlayerType(cPlayerData.TYPE_AI_COMPANION);
		// The companion goes back to active-in-party state only if its entity is still active.
		if (companionEntity != null && companionEntity.mControlledByPlayer == p)
		{
			companionEntity.player_RemoveControllingPlayer(p);
			if (companionEntity.mIsActive)
			{
				companionEntity.mPlayerData.setPlayerState(cPlayerData.STATE_ACTIVE_IN_PARTY);
			}
			companionEntity.resetFromJustTeleported(false);
			companionEntity.syncPlayer_EntityNameAndHPBarFromChange();
			cGameChanger.mount_RequestExit(companionEntity, null, true, true);
			if (companionEntity.isFishing())
			{
				cFishingGameManager.deactivate_Now(companionEntity.mPlayerData.mFishingGameData, null);
			}
		}
		p.setPlayerActive(false);
		p.mCurrentlyControllingEntity = null;
		for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
		{
			if (cGameSaveManager.mPlayerEntitiesInGameSave[i] != null && cGameSaveManager.mPlayerEntitiesInGameSave[i].mIsActive)
			{
				cGameSaveManager.mPlayerEntitiesInGameSave[i].syncPlayer_EntityNameAndHPBarFromChange();
			}
		}
		cGUIManager.notifyPlayer2LeftGame(p);
		cPlayerWindowCollection.staticContainer_FinalSyncEverythingNeeded_After2PlayerModeFullyChanged();
		cPlayerWindowCollection.staticContainer_SetFullscreenOrSmall();
		// A running card game is quit if player 2 was either participant.
		if (cCardGameManager.isActive() && (cCardGameManager.mPlayer1.mBelongTo_Player == player2Entity.mPlayerData || cCardGameManager.mPlayer2.mBelongTo_Player == player2Entity.mPlayerData))
		{
			cCardGameManager.request_Quit(true);
		}
		cMount.SetOffscreen_ForPlayer(p, true);
		if (cWindow_Minimap.mSpecificClassInstance != null)
		{
			cWindow_Minimap.mSpecificClassInstance.notify_MoveToOriginalPosition();
		}
		if (cWindow_MinimapNew.mSpecificClassInstance != null)
		{
			cWindow_MinimapNew.mSpecificClassInstance.notify_MoveToOriginalPosition();
		}
		cPlayer activePlayer = null;
		bool anyPlayerAlive = false;
		// Looks for any remaining active, living player. If one is found the camera is resynced to
		// follow it. If none is found, the screen fades to black over 1.8 seconds with the
		// respawn-all-players action, and camera following is cleared.
		for (int j = 0; j < cPlayer.mStaticContainer_TotalPlayers; j++)
		{
			activePlayer = cPlayer.mStaticContainer_Array[j];
			if (activePlayer != null && activePlayer.mIsActive_ && activePlayer.mCurrentlyControllingEntity != null && activePlayer.mCurrentlyControllingEntity.mIsActive && !activePlayer.mCurrentlyControllingEntity.mIsDead)
			{
				anyPlayerAlive = true;
				break;
			}
		}
		if (anyPlayerAlive)
		{
			cCamera.followTargetEntity_ResyncAllActiveEntities(false);
			return;
		}
		cFadeManager.request_FadeToBlack(1.8f, new cAction(cActionManager.GAME_PLAYER_RESPAWNALLPLAYERS_FROMDEATHSCREENFADE, 0, 0f, null, 0, 1f, null), null, true);
		cCamera.followTargetEntity_ClearAll();
	}

	/// <summary>
	/// Does nothing for an unknown index or a POI that cannot be discovered. Otherwise it marks the
	/// POI discovered, optionally logs a message, and notifies achievements.
	/// </summary>
	public static void poi_RequestDiscover(int poiIndexIn)
	{
		cPOIData poi = DBPOI.getSafe(poiIndexIn);
		if (poi == null)
		{
			return;
		}
		if (!poi.canBeDiscovered())
		{
			return;
		}
		poi.mDiscovery_HasDiscovered = true;
		if (poi.mDiscovery_ShowMessageOnDiscovery)
		{
			cVisualLogManager.addGeneric(cLanguage.poi_Discover(poi));
		}
		if (DBAchievement.mInstance != null)
		{
			DBAchievement.mInstance.notify_LocationFound(poi);
		}
	}

	/// <summary>
	/// Only recalculates the POI's prosperity. It is a no-op when the POI or its prosperity data is
	/// missing.
	/// </summary>
	public static void poi_NotifyCharacterStateChanged(cCharacterData c, cPOIData p)
	{
		if (p == null || p.mProsperityData == null)
		{
			return;
		}
		p.mProsperityData.recalcProsperity();
	}

	/// <summary>
	/// The completion flag makes the reward go to all players only once. The achievement
	/// notification still fires on every call.
	/// </summary>
	public static void poi_MarkAsComplete(cPOIData p)
	{
		if (p == null || p.mProsperityData == null)
		{
			return;
		}
		if (!p.mProsperityData.mHasBeenMarkedAsComplete)
		{
			p.mProsperityData.mHasBeenMarkedAsComplete = true;
			cGameChanger.reward_Give_AllPlayers(p.mRewardOnComplete, true, true);
		}
		if (DBAchievement.mInstance != null)
		{
			DBAchievement.mInstance.notify_POIComplete(p);
		}
	}

	/// <summary>
	/// Closes all windows and then requests the level change with the given entry index and speed.
	/// </summary>
	public static void portal_Request_Manual(cEntity eIn, DBLevelTQ.levelSceneEnum levelIn, int entryPosIndex, float speedMult = 1f)
	{
		if (eIn == null)
		{
			return;
		}
		cGUIManager.closeAllFromMapChange();
		cLevelManager.levelChange_Request(levelIn, entryPosIndex, speedMult, true, false, null);
		cUtil.log("TODO: Play portal animation");
	}

	/// <summary>
	/// Takes a snapshot before the level change when the portal sets a spawn position at level
	/// entry. The entity is then told to walk to the portal's position.
	/// </summary>
	public static void portal_Request(cEntity eIn, cMapObjectType_Portal p)
	{
		if (eIn == null || p == null)
		{
			return;
		}
		cGUIManager.closeAllFromMapChange();
		if (p.mSetSpawnPosAtLevelEntry != null)
		{
			cSnapshot.snapshop_Create(p);
		}
		cLevelManager.levelChange_Request(p.mDestination, p.mEntryPositionIndex, 1f, true, false, null);
		eIn.automove_Get(true).set(cEntityExtension_Automove.TYPE_WALKTO, p.transform.position, 0.2f, 5f, null, true, null, true);
		cUtil.log("TODO: Play portal animation");
	}

	/// <summary>
	/// Reloads the current level's scene. The target's sibling index in its parent transform is
	/// used as the entry position index.
	/// </summary>
	public static void portal_Request(cEntity eIn, cMapObjectType_Portal_SafeSameMap p)
	{
		if (eIn == null || p == null || p.mTarget == null)
		{
			return;
		}
		cGUIManager.closeAllFromMapChange();
		cLevelManager.levelChange_Request(cLevelManager.mCurrentLevelData.mSceneEnum, p.mTarget.transform.GetSiblingIndex(), 1f, true, false, null);
		eIn.automove_Get(true).set(cEntityExtension_Automove.TYPE_WALKTO, p.transform.position, 0.2f, 5f, null, true, null, true);
		cUtil.log("TODO: Play portal animation");
	}

	/// <summary>
	/// Returns false when the quest is null or already started. Otherwise it activates the start
	/// node (node 0 unless an override is given) and shows the quest-started message.
	/// </summary>
	public static bool questStart(cQuest q, cEntity sourceEntity, int questStartIDOVerride_IfNot0 = 0)
	{
		if (q == null)
		{
			cUtil.log("ERROR - cGameChanger.questStart(...) Quest is invalid");
			return false;
		}
		if (q.questStarted())
		{
			cUtil.log("ERROR - cGameChagner.questStart(...) Quest has already started. Quest=" + q.getTitle());
			return false;
		}
		cGameChanger.questSet(q, questStartIDOVerride_IfNot0, sourceEntity);
		cVisualLogManager.addQuestStarted(q);
		return true;
	}

	/// <summary>
	/// Activates a single quest node. Missing nodes and nodes already activated are rejected, so
	/// each node runs its setup at most once.
	/// </summary>
	public static void questSet(cQuest q, int childSubIDIn, cEntity sourceEntity)
	{
		cUtil.log("Setting quest q=" + (q != null).ToString());
		if (q == null)
		{
			return;
		}
		cUtil.log("Setting quest =" + q.getTitle() + ", to=" + childSubIDIn.ToString());
		cQuestNode node = q.getSafe(childSubIDIn);
		if (node == null)
		{
			cUtil.log("ERROR - cGameChaner.questSet(...) Cant find child quest data. childSubIDIn=" + childSubIDIn.ToString());
			return;
		}
		if (node.mHasBeenActivated)
		{
			cUtil.log("ERROR - cGameChaner.questSet(...) Quest child is already checked! childSubIDIn=" + childSubIDIn.ToString());
			return;
		}
		node.mHasBeenActivated = true;
		// The node becomes current before the completion check and the action, so both see the new
		// position in the quest.
		q.mQuestCurrentlyAtNode = node;
		if (q.questComplete())
		{
			cGameChanger.questNofifyComplete(q, node);
		}
		if (cWindow_PlayerStats.mSpecificClassInstance != null && q.mIsMainQuest)
		{
			cWindow_PlayerStats.mSpecificClassInstance.SyncMainQuestString(node.getTitle(), false);
		}
		// The begin and end calls wrap the node's completion action. The action runs for the
		// source entity's controlling player, or for the main player when no player controls the
		// entity.
		if (cWindow_Message.mSpecificClassInstance != null)
		{
			cWindow_Message.mSpecificClassInstance.itemNotification_Begin();
		}
		if (q.mQuestCurrentlyAtNode.mComplete_ActionOnComplete != null)
		{
			q.mQuestCurrentlyAtNode.mComplete_ActionOnComplete.process(sourceEntity, (sourceEntity.mControlledByPlayer != null) ? sourceEntity.mControlledByPlayer : cPlayer.getMainPlayer(), null, null, null, null);
		}
		if (cWindow_Message.mSpecificClassInstance != null)
		{
			cWindow_Message.mSpecificClassInstance.itemNotification_End(sourceEntity.mControlledByPlayer);
		}
	}

	private static void questNofifyComplete(cQuest mainQuestData, cQuestNode childQuestData)
	{
		cUtil.log("Quest complete!");
	}

	/// <summary>
	/// Writes one quest-log entry at massiveStringTotal and advances the count. The caller must
	/// size the array. Node 0 gets only its description; the other nodes get title, a blank line,
	/// then the description.
	/// </summary>
	private static void quest_ShowAsQuestLog__DEBUG_SHOWALLFUNCTION(ref string[] massiveString, ref int massiveStringTotal, cQuestNode qNode)
	{
		if (qNode.mIndexInEnum == 0)
		{
			massiveString[massiveStringTotal] = qNode.getDescription();
		}
		else
		{
			massiveString[massiveStringTotal] = qNode.getTitle() + "\n\n" + qNode.getDescription();
		}
		massiveStringTotal++;
	}

	/// <summary>
	/// Builds the quest log in two backward walks from the current node, stepping to index minus 1
	/// until getSafe returns null. The first walk counts activated nodes. The second fills the
	/// array from the end, so entries read oldest first. For example, at node 3 with nodes 0, 1 and
	/// 3 activated, the count is 3, node 3 goes to slot 2, node 1 to slot 1 and node 0 to slot 0.
	/// The shared rQuestLogConstruct object is overwritten on every call.
	/// </summary>
	public static void quest_ShowAsQuestLog(cPlayer sourcePlayer, cQuest q)
	{
		cLiteratureData questLog = DBLiteratureTQ.rQuestLogConstruct;
		questLog.mTitle = q.getTitle();
		cQuestNode node = q.mQuestCurrentlyAtNode;
		int activatedCount = 0;
		cUtil.log("q=" + q.getTitle() + ", currently at=" + ((q.mQuestCurrentlyAtNode != null) ? ("#" + q.mQuestCurrentlyAtNode.mIndexInEnum.ToString() + " " + q.mQuestCurrentlyAtNode.getTitle()) : "null"));
		while (node != null)
		{
			if (node.mHasBeenActivated)
			{
				activatedCount++;
			}
			node = q.getSafe(node.mIndexInEnum - 1);
		}
		// With no activated nodes the array stays null and no log is opened.
		questLog.mText_Array = ((activatedCount > 0) ? new string[activatedCount] : null);
		if (questLog.mText_Array == null)
		{
			cUtil.log("Cannot open quest log, no text to display!");
			return;
		}
		node = q.mQuestCurrentlyAtNode;
		int textIndex = activatedCount - 1;
		while (node != null)
		{
			if (node.mHasBeenActivated)
			{
				if (node.mIndexInEnum == 0)
				{
					questLog.mText_Array[textIndex] = node.getDescription();
				}
				else
				{
					questLog.mText_Array[textIndex] = node.getTitle() + "\n\n" + node.getDescription();
				}
				textIndex--;
			}
			node = q.getSafe(node.mIndexInEnum - 1);
		}
		cGameChanger.literature_Request(sourcePlayer, questLog, true);
	}

	public static void quest_ShowAsMapTarget(cPlayer sourcePlayer, cQuest q)
	{
	}

	/// <summary>
	/// Clears the lock on the recipe. Unknown indices are ignored.
	/// </summary>
	public static void recipe_Unlock_FromAction(int indexIn)
	{
		cRecipeData recipe = DBRecipe.getSafe(indexIn);
		if (recipe == null)
		{
			return;
		}
		recipe.mLock.mIsLocked = false;
		cUtil.log("RECIPE UNLOCKED!");
	}

	/// <summary>
	/// Each call heals a fixed base amount plus a multiple of mStatTHP, if regeneration is enabled.
	/// The caller decides how often this runs.
	/// </summary>
	public static void regen_Process_Player_HP(cEntity e)
	{
		if (!cGameSettings.PLAYER_REGENENABLED)
		{
			return;
		}
		cGameChanger.modifyHP(e, cGameSettings.PLAYER_REGEN_BASEHP + cGameSettings.PLAYER_REGEN_THPMULT * e.mStatTHP, null, true, true);
	}

	/// <summary>
	/// MP regenerates by a base amount plus a multiple of mStatMP. Stamina regenerates by a
	/// percentage only while the player is not sprinting. Entities without player data get neither.
	/// </summary>
	public static void regen_Process_Player_MP_SP(cEntity e)
	{
		if (!cGameSettings.PLAYER_REGENENABLED)
		{
			return;
		}
		if (e.mPlayerData != null)
		{
			cGameChanger.modifyMP(e, cGameSettings.PLAYER_REGEN_BASEMP + cGameSettings.PLAYER_REGEN_TMPMULT * e.mPlayerData.mStatMP);
			if (!e.mPlayerData.mSprint_Active)
			{
				cGameChanger.modifySP_Percent(e, cGameSettings.PLAYER_REGEN_SPMULT);
			}
		}
	}

	/// <summary>
	/// Queues the same reward for every player entity that has player data. After the first one,
	/// messageShown forces showMessage to false, so the message appears at most once.
	/// </summary>
	public static void reward_Give_AllPlayers(cReward r, bool showMessage, bool autoSyncGUI = true)
	{
		if (r == null)
		{
			return;
		}
		bool messageShown = false;
		for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
		{
			if (cGameSaveManager.mPlayerEntitiesInGameSave[i] != null && cGameSaveManager.mPlayerEntitiesInGameSave[i].mPlayerData != null)
			{
				cGameChanger.reward_Give__DontCallOutisdeAllPlayers(cGameSaveManager.mPlayerEntitiesInGameSave[i].mPlayerData, r, showMessage && !messageShown, autoSyncGUI);
				messageShown = true;
			}
		}
	}

	/// <summary>
	/// Appends to the pending queue, growing it by 5 slots when it is full. For example, with
	/// Length 10 and Total 10 it resizes to 15. The player menu is resynced only if it is open.
	/// </summary>
	private static void reward_Give__DontCallOutisdeAllPlayers(cPlayerData p, cReward r, bool showMessage, bool autoSyncGUI = true)
	{
		if (p == null || r == null)
		{
			return;
		}
		if (p.mRewardsPending_Total >= p.mRewardsPending.Length)
		{
			Array.Resize<cReward>(ref p.mRewardsPending, p.mRewardsPending_Total + 5);
		}
		p.mRewardsPending[p.mRewardsPending_Total] = r;
		p.mRewardsPending_Total++;
		if (autoSyncGUI && p.mLinkedEntity != null && p.mLinkedEntity.mControlledByPlayer != null && p.mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_PlayerMenu != null && p.mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_PlayerMenu.mIsActive)
		{
			p.mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_PlayerMenu.sync();
		}
		if (showMessage && p.mLinkedEntity.mControlledByPlayer != null)
		{
			cWindow_QuickMessage.request(cLanguage.reward_GetShort(r), true);
		}
	}

	/// <summary>
	/// Shows an error when no active option or synced reward is selected. Otherwise it removes the
	/// first matching pending reward, runs the action at the option's index for the linked entity,
	/// and resyncs the rewards window and player menu.
	/// </summary>
	public static void reward_RequestProcessChoose(cWindow_Rewards_Option rewardOption, cWindow_Rewards window, cPlayerData playerData)
	{
		if (rewardOption == null || !rewardOption.mIsActive || window.mCurrentlySyncedReward == null)
		{
			cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(window.mLinkedPlayer, cLanguage.REWARD_PLEASE_SELECT_A_REWARD, null);
			return;
		}
		cReward chosenReward = window.mCurrentlySyncedReward;
		for (int i = 0; i < playerData.mRewardsPending_Total; i++)
		{
			if (playerData.mRewardsPending[i] == chosenReward)
			{
				playerData.mRewardsPending[i] = null;
				// Shifts later entries left. For example, with [A,B,C], Total 3 and B chosen, the
				// array becomes [A,C,C] and Total becomes 2. The last slot past the new Total
				// keeps its old reference.
				for (int j = i; j < playerData.mRewardsPending_Total - 1; j++)
				{
					playerData.mRewardsPending[j] = playerData.mRewardsPending[j + 1];
				}
				playerData.mRewardsPending_Total--;
				break;
			}
		}
		cActionManager.processAction(chosenReward.mRewardActionArray[rewardOption.indexInArray], playerData.mLinkedEntity, playerData.mLinkedEntity.mControlledByPlayer, null, 1f, null, null, null);
		window.sync(false, true);
		if (window.mLinkedPlayer != null && window.mLinkedPlayer.mPlayerWindow.mWindow_PlayerMenu != null)
		{
			window.mLinkedPlayer.mPlayerWindow.mWindow_PlayerMenu.sync();
		}
	}

	/// <summary>
	/// When no character is given, it is taken from the entity's linked placeholder. If that chain
	/// is missing, nothing happens.
	/// </summary>
	public static void schedule_SetState(cEntity eIn, cCharacterData cIn, int stateIn)
	{
		if (cIn == null)
		{
			if (eIn == null || eIn.mLinkedPlaceholder == null)
			{
				return;
			}
			if (eIn.mLinkedPlaceholder.mCharacterData == null)
			{
				return;
			}
			cIn = eIn.mLinkedPlaceholder.mCharacterData;
		}
		cIn.schedule_SetState(stateIn);
	}

	/// <summary>
	/// Logs and returns when the shop data, player or shop window is missing. The window opens only
	/// if setShopIndex accepts the shop and source character.
	/// </summary>
	public static void shop_Request(cShopData shopDataIn, cPlayer player, cCharacterData sourcedFromCharacter = null)
	{
		if (shopDataIn == null)
		{
			cUtil.log("ERROR! shop_Request failed! shopDataIn == null");
			return;
		}
		if (player == null || player.mPlayerWindow.mWindow_Shop == null)
		{
			cUtil.log("ERROR! shop_Request failed! player == null or player shop window == null. Player=" + (player != null).ToString());
			return;
		}
		if (player.mPlayerWindow.mWindow_Shop.setShopIndex(shopDataIn.mIndexInDatabase, sourcedFromCharacter))
		{
			player.mPlayerWindow.requestWindow_Shop();
		}
	}

	/// <summary>
	/// Entities not controlled by a player are ignored. The window opens only if setShopIndex
	/// accepts the index.
	/// </summary>
	public static void shop_Request(cEntity eIn, int shopIndexIn)
	{
		if (eIn.mControlledByPlayer == null)
		{
			return;
		}
		if (eIn.mControlledByPlayer.mPlayerWindow.mWindow_Shop.setShopIndex(shopIndexIn, null))
		{
			eIn.mControlledByPlayer.mPlayerWindow.requestWindow_Shop();
		}
	}

	/// <summary>
	/// Returns false for missing data. A locked item shows an error when the entity has a
	/// controlling player. If the confirm window accepts the purchase data, it is opened, pushed to
	/// the top and true is returned; otherwise the cannot-afford quick message is shown and false
	/// is returned.
	/// </summary>
	public static bool shop_Request_Preconfirm_Buy(cEntity eIn, cShopData shopDataIn, cItem shopItemIn, cCharacterData sourceShopCharacterIn, int targetInventorySlotIndexIn = -1)
	{
		if (shopDataIn == null || shopItemIn == null)
		{
			return false;
		}
		if (shopDataIn.isShopItemLocked(shopItemIn) && eIn.mControlledByPlayer != null)
		{
			cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(eIn.mControlledByPlayer, cLanguage.GUI_SHOP_ITEMISLOCKED_LONG, null);
			return false;
		}
		if (eIn.mControlledByPlayer.mPlayerWindow.mWindow_ShopConfirm.setData_Buy(eIn, shopDataIn, shopItemIn, targetInventorySlotIndexIn, sourceShopCharacterIn))
		{
			eIn.mControlledByPlayer.mPlayerWindow.requestWindow_ShopConfirm();
			cGUIManager.window_PushToTop(eIn.mControlledByPlayer.mPlayerWindow.mWindow_ShopConfirm, -1);
			return true;
		}
		cWindow_QuickMessage.request(cLanguage.GUI_SHOP_SELL_CANNOTAFFORD, true);
		return false;
	}
}
