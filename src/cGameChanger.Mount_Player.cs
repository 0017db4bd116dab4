/*
 * Moves player entities into and out of mounts, steers minecart riders from tile to tile along
 * track, applies orb pickups, and reconciles which joypad belongs to which player. A mount exit
 * can run in stages. mount_RequestExit sets the EXITING state and then either walks the rider to a
 * docking station with an action queued on that walk, or calls mount_RequestExit_FinishedAutoMove
 * straight away. That method stops the mount and plays the exit animation, and
 * mount_RequestExit_EntityFinishedExitng does the final teardown.
 * mount_ExitIMMEDIATELY_NoAnimation does the teardown in one call. Minecart riding starts with
 * mount_MinecartHelper_ResolveFirstTarget, continues through
 * mount_MinecartHelper_ResolveNextTarget, and ends in
 * mount_MinecartHelper_ReachedEnd_CleanlyGetOut when no track continues.
 */
using UnityEngine;

public partial class cGameChanger
{
    /// <summary>
    /// Handles only the single player returned by getOtherPlayer. It finds a mount with
    /// mount_GetSlow, moves a player-2 mount onto player 1's mount, then starts the entity walking
    /// to it. The mount and the ENTERING state are set at once rather than on arrival, so the
    /// entity counts as entering for the whole walk.
    /// </summary>
    public static void mount_PutAllOtherPlayersInMounts(cEntity sourcePlayerEntity, cMapObject sourceMapObject)
    { 
        cPlayer otherPlayer = cPlayer.getOtherPlayer(sourcePlayerEntity.mControlledByPlayer);
        // Leaves when there is nothing valid to put in a mount: no other player, an inactive
        // player, or a controlled entity that is missing, inactive or dead.
        if (otherPlayer == null || !otherPlayer.mIsActive_ || otherPlayer.mCurrentlyControllingEntity == null || !otherPlayer.mCurrentlyControllingEntity.mIsActive || otherPlayer.mCurrentlyControllingEntity.mIsDead) { return; }
        // An entity that already holds a mount of either kind and is mid-transition is left alone,
        // so an enter, exit or start-up in progress is not restarted.
        if (otherPlayer.mCurrentlyControllingEntity.mExtension_Mount != null && (otherPlayer.mCurrentlyControllingEntity.mExtension_Mount.mCurrentMount_MapObject != null || otherPlayer.mCurrentlyControllingEntity.mExtension_Mount.mCurrentMount != null) && otherPlayer.mCurrentlyControllingEntity.mExtension_Mount.isEnteringOrExitingOrStartingUp()) { return; }
        //---
        //---
        cMount tMount = mount_GetSlow(otherPlayer.mCurrentlyControllingEntity);
        if (tMount == null) { cUtil.log("Could not find mount!"); return; }
        //--
        if (tMount.m_IsForPlayer2)
        {
            // Places player 2's mount at player 1's mount position. cMount.m_Instance_Player1 is
            // dereferenced without a null check, so it must exist whenever a player-2 mount is
            // returned.
            tMount.transform.position = cMount.m_Instance_Player1.transform.position;            
        }
        //---
        //---
        otherPlayer.mCurrentlyControllingEntity.automove_Get(true).set(cEntityExtension_Automove.TYPE_WALKTO, tMount.transform.position, 1.6f, 4f, null, true);
        otherPlayer.mCurrentlyControllingEntity.mountExtension_Get().setMount(tMount);
        otherPlayer.mCurrentlyControllingEntity.mountExtension_Get().setState(cEntityExtension_Mount.MOUNTSTATE_ENTERING);
        // Clears leftover movement physics so earlier input velocity does not fight the automove.
        otherPlayer.movement_ResetMovementPhysics();
        //--
        otherPlayer.mCurrentlyControllingEntity.animation_PlayMount_Entering();        
    }

    /// <summary>
    /// Returns early unless the entity holds a mount of either kind. With a docking station it
    /// walks the rider to the station, carrying a completion action, and sets EXITING. In
    /// two-player mode it first brings the other player's entity along. Without a station it sets
    /// EXITING and runs the finishing stage at once.
    /// </summary>
    public static void mount_RequestExit(cEntity e, cMapObjectType_MountStation moDockingStation = null, bool autoDoAutoMove = true, bool checkOtherPlayers = true)
    {
        if (e.mExtension_Mount == null) { return; }
        //---
        if (e.mExtension_Mount.mCurrentMount == null && e.mExtension_Mount.mCurrentMount_MapObject == null)
        {
            return;
        }
        // Sets the fall-animation delay as if the entity had just jumped, presumably so it does
        // not fall straight into a fall animation when it leaves the mount.
        e.FallAnimDelay_SetFromJustJumped();
        //---
        if (moDockingStation != null) //Delay logic...
        {
            // The recursive call below passes checkOtherPlayers false, so only one level of
            // recursion happens and the two players never call each other back and forth.
            if (checkOtherPlayers && cPlayer.m2PlayerModeActive)
            {                
                cPlayer otherPlayer = cPlayer.getOtherPlayer(e.mControlledByPlayer);
                if (otherPlayer != null && otherPlayer.mCurrentlyControllingEntity != null && otherPlayer.mCurrentlyControllingEntity.isOK())
                {
                    // Teleports the other rider to this entity first, so both leave the same
                    // station from the same spot.
                    teleport_SendEntityTo(otherPlayer.mCurrentlyControllingEntity, e.transform.position);
                    //-
                    mount_RequestExit(otherPlayer.mCurrentlyControllingEntity, moDockingStation, true, false);
                }                
            }
            //--
            Vector2 tAutomove_Target = moDockingStation.transform.position;
            // Raises the walk target 2.6 units above the station's transform position.
            tAutomove_Target.y += 2.6f;
            // The queued cAction is carried by this walk. This is the only place in the file where
            // the exit depends on an action instead of a direct call.
            e.automove_Get(true).set(cEntityExtension_Automove.TYPE_WALKTO, tAutomove_Target, 0.65f, 2f, new cAction(cActionManager.GAME_MOUNT_EXIT_FINISHEDUAOTMOVE, 0, 0, null, 0, 1f, null), true);
            e.mountExtension_Get().setState(cEntityExtension_Mount.MOUNTSTATE_EXITING);            
        }
        else //Immediate...don't think this is being used atm
        {
            // EXITING has to be set before the finishing stage, because that stage can move a
            // vehicle mount on to EXITING_STOP.
            e.mountExtension_Get().setState(cEntityExtension_Mount.MOUNTSTATE_EXITING);
            mount_RequestExit_FinishedAutoMove(e, autoDoAutoMove);
        }
    }

    
    /// <summary>
    /// Second exit stage. For a cMount it powers down the animation, stops its rigidbody and sets
    /// EXITING_STOP. For a map-object mount it only resets the Spine interrupt tracks. If
    /// autoDoAutoMove is set, the rider walks to a point 1.5 units above where it stands. A dead
    /// rider gets no exit animation and goes straight to teardown. The shutdown sound and the
    /// camera reset run in every case.
    /// </summary>
    public static void mount_RequestExit_FinishedAutoMove(cEntity e, bool autoDoAutoMove = true)
    {
        if (e.mControlledByPlayer != null) { e.mControlledByPlayer.movement_ResetMovementPhysics(); }
        // The extension is dereferenced without a check. Callers reach this only after the
        // extension has been confirmed, as mount_RequestExit does.
        cEntityExtension_Mount tExtension_Mount = e.mountExtension_Get();
        e.FallAnimDelay_SetFromJustJumped();
        //--
        if (tExtension_Mount.mCurrentMount != null)
        {
            tExtension_Mount.mCurrentMount.anim_Set_PowerDown();
            tExtension_Mount.mCurrentMount.mRigidBody2D.velocity = Vector3.zero;
            e.mountExtension_Get().setState(cEntityExtension_Mount.MOUNTSTATE_EXITING_STOP);
        }
        else if (tExtension_Mount.mCurrentMount_MapObject != null)
        {
            e.mSpineHelper.reset_InteruptTrack_All();
        }
        //--
        if (autoDoAutoMove)
        {
            Vector2 tAutomove_Target = e.transform.position;
            tAutomove_Target.y += 1.5f;
            e.automove_Get(true).set(cEntityExtension_Automove.TYPE_WALKTO, tAutomove_Target, 0.7f, 2f, null, true);
        }
        // A dead entity is torn down now, which deletes the mount extension. A living one plays
        // the exit animation instead.
        if (e.mIsDead)
        {
            mount_RequestExit_EntityFinishedExitng(e);
        }
        else
        {
            e.animation_PlayMount_Exit();
            // Zeroes side-scroller physics so the rider does not drift while the exit animation
            // plays.
            e.mPhysics_2DSideScroller = Vector2.zero;
        }
        //--
        cAudioSFX.play(DBAudioSFX_SO.enumMapObject.mo_UFO_Shutdown);
        //---
        cCamera.zoom_SetBaseSize(cLevelManager.mCurrentLevelData.mBaseCameraOrthoSize);
    }
    /// <summary>
    /// Final teardown of the mount state. It parks a cMount on the parked sorting layer and stops
    /// it, detaches a map-object mount, deletes the automove and mount extensions, re-enables the
    /// collider and clears the mount boost in the stats window. The physics reset runs before the
    /// extension guard, so a repeat call still resets physics and then returns.
    /// </summary>
    public static void mount_RequestExit_EntityFinishedExitng(cEntity e)
    {
        e.FallAnimDelay_SetFromJustJumped();
        if (e.mControlledByPlayer != null) { e.mControlledByPlayer.movement_ResetMovementPhysics(); }
        //---
        if (e.mExtension_Mount == null) { return; } //Maybe opened and closed too many times?
        //---
        if (e.mExtension_Mount.mCurrentMount != null) { e.mExtension_Mount.mCurrentMount.setSortingLayer(cGameSettings.SORTINGORDER_ID_MOUNT_PARKED); }
        // The map-object mount is detached while the extension still exists. After
        // mountExtension_Delete below it can no longer be reached through e.
        if (e.mExtension_Mount.mCurrentMount_MapObject != null) { e.mExtension_Mount.setMount_MapObject(null, true); }
        if (e.mExtension_Mount.mCurrentMount != null) { e.mExtension_Mount.mCurrentMount.mRigidBody2D.velocity = Vector3.zero; }
        // Both extensions are deleted only after every read of mExtension_Mount above has run.
        // Moving these deletes earlier would break those reads.
        e.mSpineHelper.reset_InteruptTrack_All();
        e.automove_Delete();
        e.mountExtension_Delete();
        e.mPhysics_2DSideScroller = Vector2.zero;
        if (e.mPlayerData != null && e.mPlayerData.mInteractionManager != null) { e.mPlayerData.mInteractionManager.resetAndLookForNew(); }//Stops players sticking if the tile below them is a trigger, as anyone inside the trigger will exit first before the overlap when entering!
        if (!e.mCollider.enabled) { e.mCollider.enabled = true; } //Sometimes disabled when severely dying
        //---
        if (e.mControlledByPlayer != null) { e.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.syncMountBoost(e, false); }
    }    
    
    /// <summary>
    /// One-call exit with no animation or walk. It stops and deactivates the mount, along with its
    /// turret. In two-player mode the mount is first sent offscreen if another party member is
    /// still active. It then runs the same teardown as mount_RequestExit_EntityFinishedExitng,
    /// except that a map-object mount is released by clearing its rider and restoring its
    /// collision.
    /// </summary>
    public static void mount_ExitIMMEDIATELY_NoAnimation(cEntity e, bool isFromExitGame = false)
    {
        if (e == null || e.mExtension_Mount == null) { return; }
        //---
        e.FallAnimDelay_SetFromJustJumped();
        // Kept in a local so the mount can still be stopped and deactivated after the checks
        // below.
        cMount tCurrentMount = e.mExtension_Mount != null ? e.mExtension_Mount.mCurrentMount : null;
        //---        
        if (e.mControlledByPlayer != null) { e.mControlledByPlayer.movement_ResetMovementPhysics(); }
        if (tCurrentMount != null) { tCurrentMount.mRigidBody2D.velocity = Vector3.zero; }
        //---
        //Make this mount inactive, (even though its a clone of the orig!)
        if (cPlayer.m2PlayerModeActive)
        {
            bool pForceOtherMountIntoOffscreen = false;
            // Scans every player slot for an active entity other than e that is OK and in the
            // ACTIVE_IN_PARTY state. The first match is enough.
            for (int i = 0; i < cPlayer.mStaticContainer_TotalPlayers; i++)
            {
                if (cPlayer.mStaticContainer_Array[i] != null && cPlayer.mStaticContainer_Array[i].mIsActive_)
                {
                    cEntity tOtherPlayerEntity = cPlayer.mStaticContainer_Array[i].mCurrentlyControllingEntity;
                    if (tOtherPlayerEntity!=null && tOtherPlayerEntity!=e && tOtherPlayerEntity.isOK() && tOtherPlayerEntity.mPlayerData.mPlayerState== cPlayerData.STATE_ACTIVE_IN_PARTY)
                    {
                        pForceOtherMountIntoOffscreen = true;
                        break;
                    }
                }
            }
            if (pForceOtherMountIntoOffscreen && tCurrentMount != null)
            {
                // The mount goes offscreen only when another party member is still playing. In
                // single play it is only deactivated.
                tCurrentMount.SetOffscreen(true);
            }
        }        
        // Any cMount is deactivated, together with its turret, whether or not it went offscreen.
        if (tCurrentMount != null) { tCurrentMount.setActive(false); tCurrentMount.setTurretActive(false); }
        //---
        if (e.mControlledByPlayer != null) { e.mControlledByPlayer.movement_ResetMovementPhysics(); }
        if (e.mExtension_Mount == null) { return; } //Maybe opened and closed too many times?
        //---
        if (e.mExtension_Mount.mCurrentMount != null) { e.mExtension_Mount.mCurrentMount.setSortingLayer(cGameSettings.SORTINGORDER_ID_MOUNT_PARKED); }
        // Clears the rider link on the map object. The next call clears it again and rebakes its
        // collision as normal ground.
        if (e.mExtension_Mount.mCurrentMount_MapObject != null) { e.mExtension_Mount.mCurrentMount_MapObject.mMount_BeingRiddenByEntity = null; }
        if (e.mExtension_Mount.mCurrentMount_MapObject != null) { mount_MinecartHelper_SetMinecartAsAboutToMove(e.mExtension_Mount.mCurrentMount_MapObject, false); }
        e.mSpineHelper.reset_InteruptTrack_All();
        e.automove_Delete();
        e.mountExtension_Delete();
        if (e.mPlayerData != null && e.mPlayerData.mInteractionManager != null) { e.mPlayerData.mInteractionManager.resetAndLookForNew(); }//Stops players sticking if the tile below them is a trigger, as anyone inside the trigger will exit first before the overlap when entering!
        if (!e.mCollider.enabled) { e.mCollider.enabled = true; } //Sometimes disabled when severely dying
        //---
        if (e.mControlledByPlayer != null) { e.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.syncMountBoost(e, false); }
    }

    /// <summary>
    /// Starts a minecart ride. It takes the current tile from the truncated map position and picks
    /// a direction from the neighbouring tiles that are track and not a closed gate. West and east
    /// are checked first, with a random pick if both are open, then north (Y-1) and south (Y+1) the
    /// same way. It then starts a TYPE_MINECART automove to the centre of the next tile. If no
    /// neighbour qualifies, the direction stays zero and the target is the centre of the current
    /// tile. It returns false only when the entity has no map-object mount.
    /// </summary>
    public static bool mount_MinecartHelper_ResolveFirstTarget(cEntity e)
    {
        if (e == null || e.mExtension_Mount == null ||  e.mExtension_Mount.mCurrentMount_MapObject == null) { return false; }
        //--
        e.mExtension_Mount.mMinecart_CurrentTileX = (int)e.mMapPosition.mX;
        e.mExtension_Mount.mMinecart_CurrentTileY = (int)e.mMapPosition.mY;
        e.mExtension_Mount.mMinecart_Direction = Vector2.zero;
        //--
        if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX - 1, e.mExtension_Mount.mMinecart_CurrentTileY)) {            
            if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX + 1, e.mExtension_Mount.mMinecart_CurrentTileY)) {
                e.mExtension_Mount.mMinecart_Direction = cUtil.randomBool() ? cUtil.VECTOR2_W : cUtil.VECTOR2_E;
            } else {
                e.mExtension_Mount.mMinecart_Direction = cUtil.VECTOR2_W;
            }
        } else if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX + 1, e.mExtension_Mount.mMinecart_CurrentTileY)) {            
            e.mExtension_Mount.mMinecart_Direction = cUtil.VECTOR2_E;
        } else
        if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX, e.mExtension_Mount.mMinecart_CurrentTileY - 1)) {
            if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX, e.mExtension_Mount.mMinecart_CurrentTileY + 1)) {
                e.mExtension_Mount.mMinecart_Direction = cUtil.randomBool() ? cUtil.VECTOR2_N_NONUNITY : cUtil.VECTOR2_S_NONUNITY;
            } else {
                e.mExtension_Mount.mMinecart_Direction = cUtil.VECTOR2_N_NONUNITY;
            }
        } else if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX, e.mExtension_Mount.mMinecart_CurrentTileY + 1)) {            
            e.mExtension_Mount.mMinecart_Direction = cUtil.VECTOR2_S_NONUNITY;
        }
        //--
        e.flip_Set(e.mExtension_Mount.mMinecart_Direction.x < 0);
        // Moves one tile along the chosen axis. Only one branch can match because the direction
        // vectors are axis-aligned, and a zero direction leaves the target on the current tile.
        int tTargetTileX = e.mExtension_Mount.mMinecart_CurrentTileX;
        int tTargetTileY = e.mExtension_Mount.mMinecart_CurrentTileY;
        if (e.mExtension_Mount.mMinecart_Direction.x < 0) {
            tTargetTileX--;
        } else if (e.mExtension_Mount.mMinecart_Direction.x > 0) {
            tTargetTileX++;
        } else if (e.mExtension_Mount.mMinecart_Direction.y < 0) {
            tTargetTileY--;
        } else if (e.mExtension_Mount.mMinecart_Direction.y > 0) {
            tTargetTileY++;
        }        
        // The 0.5 offsets aim at the tile centre before the point is converted to Unity space.
        e.automove_Get(true).set(cEntityExtension_Automove.TYPE_MINECART, cMapPosition.convertMapPositionToUnityPosition(tTargetTileX + 0.5f, tTargetTileY + 0.5f), 1.356f, 1f, null, true);
        //-
        return true;
    }
    
    /// <summary>
    /// Chooses the next tile of a ride. It goes straight when it can, otherwise it turns.
    /// Horizontal travel tries straight, then north (Y-1), then south (Y+1). Vertical travel tries
    /// straight, then west, then east. It never reverses. On success it flips the sprite, updates
    /// the minecart graphic and retargets the automove, then returns true. Otherwise, including
    /// when the direction is zero, it starts the clean exit and returns false.
    /// </summary>
    public static bool mount_MinecartHelper_ResolveNextTarget(cEntity e)
    {
        if (e==null || e.mExtension_Mount==null || e.mExtension_Mount.mCurrentMount_MapObject==null) { return false; }
        //--
        Vector2 tWishedForDirection = e.mExtension_Mount.mMinecart_Direction;
        e.mExtension_Mount.mMinecart_CurrentTileX = (int)e.mMapPosition.mX;
        e.mExtension_Mount.mMinecart_CurrentTileY = (int)e.mMapPosition.mY;
        bool pFoundSomething = false;
        // For example, a cart heading east at tile (5, 3), with (6, 3) not track but (5, 2) track,
        // turns north and targets map point (5.5, 2.5).
        if (tWishedForDirection.x < 0) {                        
            if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX - 1, e.mExtension_Mount.mMinecart_CurrentTileY)) {                
                e.mExtension_Mount.mMinecart_Direction = cUtil.VECTOR2_W;
                pFoundSomething = true;
            } else if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX, e.mExtension_Mount.mMinecart_CurrentTileY - 1)) {                
                e.mExtension_Mount.mMinecart_Direction = cUtil.VECTOR2_N_NONUNITY;
                pFoundSomething = true;
            } else if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX, e.mExtension_Mount.mMinecart_CurrentTileY + 1)) {                
                e.mExtension_Mount.mMinecart_Direction = cUtil.VECTOR2_S_NONUNITY;
                pFoundSomething = true;
            }
        } else if (tWishedForDirection.x > 0) {            
            if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX + 1, e.mExtension_Mount.mMinecart_CurrentTileY)) {                
                e.mExtension_Mount.mMinecart_Direction = cUtil.VECTOR2_E;
                pFoundSomething = true;
            } else if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX, e.mExtension_Mount.mMinecart_CurrentTileY - 1)) {                
                e.mExtension_Mount.mMinecart_Direction = cUtil.VECTOR2_N_NONUNITY;
                pFoundSomething = true;
            } else if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX, e.mExtension_Mount.mMinecart_CurrentTileY + 1)) {                
                e.mExtension_Mount.mMinecart_Direction = cUtil.VECTOR2_S_NONUNITY;
                pFoundSomething = true;
            }
        } else if (tWishedForDirection.y < 0) {            
            if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX, e.mExtension_Mount.mMinecart_CurrentTileY - 1)) {                
                e.mExtension_Mount.mMinecart_Direction = cUtil.VECTOR2_N_NONUNITY;
                pFoundSomething = true;
            } else if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX - 1, e.mExtension_Mount.mMinecart_CurrentTileY)) {                
                e.mExtension_Mount.mMinecart_Direction = cUtil.VECTOR2_W;
                pFoundSomething = true;
            } else if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX + 1, e.mExtension_Mount.mMinecart_CurrentTileY)) {                
                e.mExtension_Mount.mMinecart_Direction = cUtil.VECTOR2_E;
                pFoundSomething = true;
            }
        } else if (tWishedForDirection.y > 0) {            
            if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX, e.mExtension_Mount.mMinecart_CurrentTileY + 1)) {                
                e.mExtension_Mount.mMinecart_Direction = cUtil.VECTOR2_S_NONUNITY;
                pFoundSomething = true;
            } else if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX-1, e.mExtension_Mount.mMinecart_CurrentTileY)) {                
                e.mExtension_Mount.mMinecart_Direction = cUtil.VECTOR2_W;
                pFoundSomething = true;
            } else if (cMapManager.getTileSafe_IsMinetrack_AndNotClosedGate(e.mExtension_Mount.mMinecart_CurrentTileX + 1, e.mExtension_Mount.mMinecart_CurrentTileY)) {                
                e.mExtension_Mount.mMinecart_Direction = cUtil.VECTOR2_E;
                pFoundSomething = true;
            }
        }        
        if (pFoundSomething) {
            //---
            e.flip_Set(e.mExtension_Mount.mMinecart_Direction.x < 0);
            int tTargetTileX = e.mExtension_Mount.mMinecart_CurrentTileX;
            int tTargetTileY = e.mExtension_Mount.mMinecart_CurrentTileY;
            if (e.mExtension_Mount.mMinecart_Direction.x < 0) {
                tTargetTileX--;
            } else if (e.mExtension_Mount.mMinecart_Direction.x > 0) {
                tTargetTileX++;
            } else if (e.mExtension_Mount.mMinecart_Direction.y < 0) {
                tTargetTileY--;
            } else if (e.mExtension_Mount.mMinecart_Direction.y > 0) {
                tTargetTileY++;
            }
            //---
            cGameChangerTQ.mount_SyncCorrectMinecartGraphic(e.mExtension_Mount.mCurrentMount_MapObject, e.mExtension_Mount.mMinecart_Direction.x!=0);
            var pAutomove = e.mExtension_Automove;
            if (pAutomove != null && pAutomove.mType == cEntityExtension_Automove.TYPE_MINECART)
            {
                // On the normal path the existing MINECART automove gets a new target instead of
                // being rebuilt.
                e.mExtension_Automove.setTarget_AsAnUpdate(cMapPosition.convertMapPositionToUnityPosition(tTargetTileX + 0.5f, tTargetTileY + 0.5f), 1f);
            }
            else
            {
                cUtil.log(cTextCol.red("ERROR! Minecart called findNextTarget, but its destroyed!!?"));
                // Fallback when the automove is missing or is of another type. It rebuilds the
                // automove with the same settings as the first target.
                e.automove_Get(true).set(cEntityExtension_Automove.TYPE_MINECART, cMapPosition.convertMapPositionToUnityPosition(tTargetTileX + 0.5f, tTargetTileY + 0.5f), 1.356f, 1f, null, true);
            }
            return true;
        } else { 
            // No track continues from here, so the rider is taken out of the cart.
            mount_MinecartHelper_ReachedEnd_CleanlyGetOut(e);
            return false;
        }
    }

    /// <summary>
    /// Ends a ride at the end of the track. It exits the mount with no station, which takes the
    /// immediate path, then walks the rider to a free neighbouring tile. It first tries one tile
    /// further along the last direction of travel, then the two tiles across that axis, and stays
    /// on its own tile if all are collision. This walk is set after the exit request, so it is the
    /// last automove configured.
    /// </summary>
    public static void mount_MinecartHelper_ReachedEnd_CleanlyGetOut(cEntity e)
    {
        // The direction is read before the exit request, because a dead rider is torn down during
        // that request and its extension deleted. Without an extension the direction defaults to
        // zero and the vertical branch steps toward Y+1.
        Vector2 tMinecart_Direction = e.mExtension_Mount != null ? e.mExtension_Mount.mMinecart_Direction : default;
        mount_RequestExit(e, null);
        int tTargetTileX = (int)e.mMapPosition.mX; int tTargetTileY = (int)e.mMapPosition.mY;
        if (tMinecart_Direction.x != 0) //Exiting movement along x-axis, so need to correct that before a y axis safe exit...
        {
            // For example, a cart heading west on tile (8, 6) tries (7, 6), then (8, 7), then (8,
            // 5), and stays on (8, 6) if all three are collision.
            tTargetTileX += tMinecart_Direction.x < 0 ? -1 : 1;
            if (cMapManager.getTileSafe_IsCollision(tTargetTileX, tTargetTileY))
            {
                tTargetTileX = (int)e.mMapPosition.mX;
                tTargetTileY++;
                if (cMapManager.getTileSafe_IsCollision(tTargetTileX, tTargetTileY)) //Oh yeah!
                {
                    tTargetTileY = (int)e.mMapPosition.mY - 1;
                    if (cMapManager.getTileSafe_IsCollision(tTargetTileX, tTargetTileY))
                    {
                        tTargetTileY = (int)e.mMapPosition.mY;
                    }
                }
            }
        }
        else
        {
            // Same search turned a quarter: one step along y, then X+1, then X-1, then the current
            // tile.
            tTargetTileY += tMinecart_Direction.y < 0 ? -1 : 1;
            if (cMapManager.getTileSafe_IsCollision(tTargetTileX, tTargetTileY))
            {
                tTargetTileY = (int)e.mMapPosition.mY;
                tTargetTileX++;
                if (cMapManager.getTileSafe_IsCollision(tTargetTileX, tTargetTileY)) //Oh yeah!
                {
                    tTargetTileX = (int)e.mMapPosition.mX - 1;
                    if (cMapManager.getTileSafe_IsCollision(tTargetTileX, tTargetTileY))
                    {
                        tTargetTileX = (int)e.mMapPosition.mX;
                    }
                }
            }
        }
        e.automove_Get(true).set(cEntityExtension_Automove.TYPE_WALKTO, cMapPosition.convertMapPositionToUnityPosition(tTargetTileX + 0.5f, tTargetTileY + 0.5f), 0.7f, 2f, null, true);
    }

    /// <summary>
    /// Rebakes the map object's collision: wall while a rider is moving in, normal ground
    /// otherwise. Only the leaving case clears the rider reference.
    /// </summary>
    public static void mount_MinecartHelper_SetMinecartAsAboutToMove(cMapObject mo, bool isMovingIn)
    {
        cMapManager.bake_HandleMapObject_Changed_Or_ComeIntoScope_Collision_AlreadyChecked_SetAs(mo, isMovingIn ? DBTerrain.COLLISION_WALL : DBTerrain.COLLISION_NORMAL_GROUND);
        //---
        if (!isMovingIn)
        {
            mo.mMount_BeingRiddenByEntity = null;   
        }
    }
    
    /// <summary>
    /// Applies an orb pickup. It looks up the switch named by the map object's first int flag and
    /// returns if there is none. The flag's mInt1 selects an attribute grant to all player
    /// entities, plain experience, or experience for the skill in mInt2. The reward is applied on
    /// every call. Activation, the map sync and the prosperity recalculation happen only the first
    /// time the switch is inactive.
    /// </summary>
    public static void orb_Process(cEntity eIn, cMapObject moIn)
    {
		cSwitchData tSwitch = DBSwitch.getSafeIndex(moIn.getFlag_Int1()); if (tSwitch == null) { return; }
		cFlag tFlag = tSwitch.mFlagData;
        cPlayer tPlayer = eIn.mControlledByPlayer;
        if (tFlag.mInt1 == DBMapObject.FLAGTYPE_ORB_ATTRIBUTE)
        {
            attributes_GiveAllPlayerEntities(tFlag.mInt2, tFlag.mInt3);
        }
        else if (tFlag.mInt1 == DBMapObject.FLAGTYPE_ORB_EXPERIENCE)
        {
            float tGained = exp_Give(eIn, tFlag.mFloat1);
            string tString = cLanguage.experience_GetTextFromOrb(tGained);
            // An empty string means there is nothing to announce. Entities with no controlling
            // player get the experience but no message.
            if (tString != "" && tPlayer != null) { cVisualLogManager.addGeneric(tString); cWindow_Message.mSpecificClassInstance.reqNew_OK(tPlayer, tString, null, cLanguage.EXPERIENCE_GAINED); }
        }
        else if (tFlag.mInt1 == DBMapObject.FLAGTYPE_ORB_SKILLEXPERIENCE)
        {
            cSkillData tData = DBSkill.getSafe(tFlag.mInt2);
            if (tData != null)
            {
                float tExp = skill_GiveExp_All(eIn, tData, tFlag.mFloat1);
                string tString = cLanguage.skill_Experience_GetTextFromOrb(tData, tExp);
                if (tString != "" && tPlayer != null) { cVisualLogManager.addGeneric(tString); cWindow_Message.mSpecificClassInstance.reqNew_OK(tPlayer, tString, null, cLanguage.SKILL_EXPERIENCE_GAINED); }
            }
        }
        //---
        if (!tSwitch.mIsActive)
        {
            // The switch is marked active before the map sync, so the sync sees the new state and
            // later pickups skip this block.
            tSwitch.mIsActive = true;
            cMapPresenter.sync_UpdateMapFromSwitchChange(tSwitch);
            //---
            if (tSwitch.mBelongsToPOIData != null)
            {
                if (tSwitch.mBelongsToPOIData.mProsperityData != null)
                {
                    tSwitch.mBelongsToPOIData.mProsperityData.recalcProsperity();
                }
			}
        }
    }
    
	public static void pathFinding_ReturnToSpawnPoint(cEntity e, float speedMultIn, bool teleportThereIfCantResolvePath)
    {
        if (e == null) { return; }
    }

    /// <summary>
    /// Routes a new joypad request. If the assign window is already open, the device is passed to
    /// it. Otherwise the window opens only when no critical window is open, never on consoles, and
    /// in-game only if canJoinGameAppState allows joining.
    /// </summary>
    public static void player_AssignWindow_ShowFromNewJoypadRequest(cJoypadDevice jp)
    {
        if (cWindow_JoypadAssign.mSpecificClassInstance == null) { return; }
        //--
        if (cWindow_JoypadAssign.mSpecificClassInstance.mIsActive)
        {
            cWindow_JoypadAssign.mSpecificClassInstance.notifyJoypadEnteredOrConfirmed(jp);
            return;
        }
        //---
        if (cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen) { return; }
        //---
        if (!cUtil.isConsole())
        {
            if (cCore.isInGame())
            {
                if (!cJoypadDeviceAssigner.canJoinGameAppState(false)) { return; }
            }
            cWindow_JoypadAssign.mSpecificClassInstance.setActive(true);
        }
    }
    
    /// <summary>
    /// Closes the assign window, then runs the full resync with the window's choices applied.
    /// </summary>
    public static void player_AssignWindow_HandleComplete()
    {
        if (cWindow_JoypadAssign.mSpecificClassInstance != null) { cWindow_JoypadAssign.mSpecificClassInstance.setActive(false); }
        player_FinalForceSyncAllJoypadAssignments(true);
    }

    /// <summary>
    /// Reconciles joypads with players. When the window's choices are used, every player's current
    /// joypad is released first. Each detected controller with a chosen player index is then bound
    /// to that player, with the player's input reset to joypad and GUI navigation refreshed, and
    /// every other controller is unbound. After that, non-main players with a joypad join, the main
    /// player without one falls back to touch or mouse and keyboard, and active non-main players
    /// without one leave.
    /// </summary>
    public static void player_FinalForceSyncAllJoypadAssignments(bool doChecksFromJoypadAssignWindow)
    {
        if (doChecksFromJoypadAssignWindow)
        {
            cJoypadDevice pController = null;
            cPlayer pPlayer=null;
            for (int i = 0; i < cPlayer.mStaticContainer_TotalPlayers; i++)
            {
                pPlayer = cPlayer.mStaticContainer_Array[i];
                if (pPlayer != null && pPlayer.mInputManager_Mem != null && pPlayer.mInputManager_Mem.mJoypadWrapper.mJoypadDevice != null)
                {
                    pPlayer.mInputManager_Mem.mJoypadWrapper.mJoypadDevice.set_BeingUsed(null, true, false);   // keeps the window's choice for the rebinding below
                }
            }
            //--
            for (int i = 0; i < cJoypadDeviceAssigner.mJoypadDeviceArray.Length; i++)
            {
                pController = cJoypadDeviceAssigner.mJoypadDeviceArray[i];
                // A negative chosen index means the window gave this controller to no player, so
                // it is unbound below.
                if (pController.mIsActive_HasBeenDetected && pController.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer >= 0)
                {
                    // The result is dereferenced without a check, so every non-negative index
                    // stored by the window must name an existing player.
                    pPlayer = cPlayer.getPlayer(pController.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer);
                    //---
                    cJoypadDeviceAssigner.setJoypad_BeingUsed(pController, pPlayer);
                    pPlayer.mInputManager_Mem.reset_Everything();
                    pPlayer.mInputManager_Mem.setMostRecentlyUsedInputMethod_Joypad();
                    pPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_ProcessComeIntoScope_ForceLookForNew(false);
                }
                else
                {
                    cJoypadDeviceAssigner.setJoypad_BeingUsed(pController, null);
                }
            }
        }
        //---
        for (int i = 0; i < cPlayer.mStaticContainer_TotalPlayers; i++)
        {
            cPlayer pPlayer = cPlayer.mStaticContainer_Array[i];
            if (pPlayer != null && pPlayer.mInputManager_Mem != null)
            {
                if (pPlayer.mInputManager_Mem.mJoypadWrapper.mJoypadDevice != null)
                {
                    if (!pPlayer.isMainPlayer())
                    {
                        pPlayer.setPlayerActive(true);
                        // Only a player with no controlled entity yet goes through
                        // player2_JoinGame. One already in play is just reactivated.
                        if (pPlayer.mCurrentlyControllingEntity == null) { player2_JoinGame(pPlayer); }
                    }
                }
                else if (pPlayer.isMainPlayer())
                {
                    if (cUtil.isConsole()) { cUtil.log("TODO: No controller for player 1!"); }
                    else if (pPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD)
                    {
                        // The fallback applies only if the main player's latest input method was
                        // the joypad. Any other method is kept.
                        if (cUtil.isMobile()) { pPlayer.mInputManager_Mem.setMostRecentlyUsedInputMethod_Touch(); }
                        else if (cUtil.isPC() && pPlayer.mInputManager_Mem.mHasKeyboardAndMouse) { pPlayer.mInputManager_Mem.setMostRecentlyUsedInputMethod_MouseKB(); }
                    }
                }
                else if (pPlayer.mIsActive_)
                {
                    player2_LeaveGame(pPlayer);
                }
            }
        }
        cPlayer pPlayer1 = cPlayer.getMainPlayer();
        // This does not depend on the fallback above, so the lost-joypad message is requested
        // whenever player 1 is active without a joypad.
        if (pPlayer1 != null && pPlayer1.mIsActive_ && pPlayer1.mInputManager_Mem.mJoypadWrapper.mJoypadDevice == null)
        {
            cWindow_SuperMessage.request(cWindow_SuperMessage.TYPE_MAINPLAYER_LOSTJOYPAD, ""); //Joypad removed player1
        }
    }
    
    /// <summary>
    /// Handles player 2 dropping out in-game. It returns unless player 2 is active and holds a
    /// joypad. It sets the platform's manual-leave flag, then releases the device. On consoles it
    /// records the device's index in the platform's ignore-join field, which by its name keeps a
    /// join request from that device from being taken as a fresh join. Elsewhere it marks the
    /// device as undetected.
    /// </summary>
    public static void player_ForcePlayer2LeaveGame_FromDropOut(bool calledFromPlatform = false)
    {
        if (cCore.mAppState_QuickBool_IsInGame) {
            cPlayer requestedPlayer = cPlayer.getPlayer2();
            if (requestedPlayer == null || !requestedPlayer.mIsActive_ || requestedPlayer.mInputManager_Mem.mJoypadWrapper.mJoypadDevice == null) { return; }
            //--
            cJoypadDevice tJoypadDevice = requestedPlayer.mInputManager_Mem.mJoypadWrapper.mJoypadDevice;
            cPlatform.mInput_Player2HasJustLeftManuallyFromDropOut = true;
            //--
            cUtil.log("P2 leave game - player_ForcePlayer2LeaveGame_FromDropOut");
            if (cUtil.isConsole()) {
                // The index is stored before the device is released.
                cPlatform.mInput_IgnoreJoinRequest_PlayerJustLeft_JPIndex = tJoypadDevice.mJoypadIndexID;
                tJoypadDevice.set_BeingUsed(null, true, true);
            } else {
                cJoypadDeviceAssigner.setJoypad_Detected(tJoypadDevice, false);
            }
        }
    }

    /// <summary>
    /// Reacts to a lost joypad in-game only. If the assign window is open, only the window is
    /// resynced. Otherwise the full resync runs, and on consoles it skips the rebinding from the
    /// window's choices and only reconciles joining and leaving.
    /// </summary>
    public static void player_JoypadDisconnected(cJoypadDevice jp)
    {
        if (cCore.mAppState_QuickBool_IsInGame) { 
            if (cWindow_JoypadAssign.mSpecificClassInstance != null && cWindow_JoypadAssign.mSpecificClassInstance.mIsActive)
            {
                cWindow_JoypadAssign.mSpecificClassInstance.sync();
            }
            else
            {                
                player_FinalForceSyncAllJoypadAssignments(!cUtil.isConsole());
            }
        }
    }
    
}
