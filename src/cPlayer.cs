/*
 * Holds up to two local players in a fixed static array, each owning an input manager, a
 * drag-and-drop manager and a hit-direction marker, and each bound to at most one entity it
 * controls. staticContainer_CreateNewPlayer fills the slots in order and makes the first player
 * the main player. The static loops pass scene-change preparation, resync and input resets on to
 * every created player. Control is a two-way link: setCurrentlyControllingEntity sets the entity's
 * mControlledByPlayer and releases the previous entity. Each frame, movement_Update picks a
 * movement mode from the level type, death and mount state, writes a velocity to the controlled
 * entity and returns a speed.
 */
using UnityEngine;

public class cPlayer
{
    public cEntity mCurrentlyControllingEntity = null;
    public int mControllingEntity_OriginalIndexInPlayerEntityArray;
    /// <summary>
    /// Set only by staticContainer_CreateNewPlayer, for the first player created (slot 0);
    /// isMainPlayer and getOtherPlayer compare against it.
    /// </summary>
    private static cPlayer mMainPlayer = null;

    /// <summary>
    /// Read by getPlayerEntityIfValid and staticContainer_UpdateInputManagers, so an inactive
    /// player is neither polled for input nor reported as having an entity.
    /// </summary>
    public bool mIsActive_ = false;
    public int mPlayerIndexInContainer;
    public cInputManager mInputManager_Mem;
    public cDragAndDropManager mDragAndDropManager;
    public cPlayerHitDirection mPlayerHitDirectionObject;
    public cPlayerWindowCollection mPlayerWindow;

    public bool mIsControllingCompanion_FromLoadedGameSaveFileUseOnly = false;

    /// <summary>
    /// Two fixed slots indexed by mPlayerIndexInContainer; slots at or above
    /// mStaticContainer_TotalPlayers stay null, which is why the static loops stop at the count
    /// rather than at the array length.
    /// </summary>
    public static cPlayer[] mStaticContainer_Array = new cPlayer[2];
    /// <summary>
    /// Doubles as the index the next created player will take.
    /// </summary>
    public static int mStaticContainer_TotalPlayers = 0;
    public static bool m2PlayerModeActive = false;

    /// <summary>
    /// Slots of cGameSaveManager.mPlayerEntitiesInGameSave: player 1's entity, player 2's entity,
    /// then the companion.
    /// </summary>
    public enum enumPlayerIndex { PLAYER1 = 0, PLAYER2 = 1, COMPANION = 2 }


    /// <summary>
    /// Index 0 marks the input manager as belonging to the first player. mPlayerWindow stays null
    /// until initFromEnterGame runs.
    /// </summary>
    public cPlayer(int playerIndexIn)
    {
        mInputManager_Mem = new cInputManager(this, playerIndexIn == 0);
        mPlayerIndexInContainer = playerIndexIn;
        mDragAndDropManager = new cDragAndDropManager(this);
        mPlayerHitDirectionObject = cSpawnManager.spawnPlayerHitDirection();
    }

    public void initFromEnterGame()
    {
        // Until this runs, setCurrentlyControllingEntity skips syncing the player window because
        // mPlayerWindow is null.
        mPlayerWindow = cPlayerWindowCollection.staticContainer_GetForPlayer(this);
    }

    public static cPlayer getMainPlayer()
    {
        return mMainPlayer;
    }

    public static cPlayer getPlayer2()
    {
        // Null while only one player has been created.
        return mStaticContainer_Array[1];
    }

    public static cPlayer getPlayer(int indexIn)
    {
        // indexIn must be 0 or 1 or the array access throws; the slot may still be null.
        return mStaticContainer_Array[indexIn];
    }

    public static cPlayer getOtherPlayer(cPlayer p)
    {
        // For the main player the result is slot 1, which is null while only one player exists;
        // any other player gets the main player.
        if(p.isMainPlayer())
        {
            //get other player, yeah...what if theyre not present??
            if (mStaticContainer_Array.Length <= 1)
            {
                return null;
            }else
            {
                return mStaticContainer_Array[1];
            }
        }
        //else...
        return mMainPlayer;
    }

    public void setPlayerActive(bool valIn)
    {
        // Deactivating also drops the entity's link back to this player; activating sets the flag
        // and nothing else.
        mIsActive_ = valIn;
        if (!valIn)
        {
            resetAll_FromCompleteUnloadOfPlayer();
        }
    }

    public bool isMainPlayer()
    {
        return (this == mMainPlayer);
    }

    public void resetAll_FromCompleteUnloadOfPlayer()
    {
        if (mCurrentlyControllingEntity != null)
        {
            mCurrentlyControllingEntity.player_RemoveControllingPlayer(this);
        }
    }

    public cInteractionManager getInteractionManager()
    {
        if (mCurrentlyControllingEntity != null)
        {
            // Null when no entity is controlled; the out overload below also guards against a
            // missing mPlayerData.
            return mCurrentlyControllingEntity.mPlayerData.mInteractionManager;
        }
        return null;
    }

    public bool getInteractionManager(out cInteractionManager interactionMgr)
    {
        if (mCurrentlyControllingEntity != null && mCurrentlyControllingEntity!=null && mCurrentlyControllingEntity.mPlayerData != null)
        {
            // Returns true only when the entity, its player data and its interaction manager are
            // all present; otherwise the out value is null.
            interactionMgr = mCurrentlyControllingEntity.mPlayerData.mInteractionManager;
            return (interactionMgr != null);
        }
        interactionMgr = null;
        return false;
    }

    public bool isControllingCompanion()
    {
        if (mCurrentlyControllingEntity != null && mCurrentlyControllingEntity.mPlayerData != null)
        {
            // A companion is recognised by its player data type alone, so an entity without player
            // data counts as not a companion.
            return (mCurrentlyControllingEntity.mPlayerData.mPlayerType == cPlayerData.TYPE_AI_COMPANION);
        }
        return false;
    }

    public void movement_ResetMovementPhysics()
    {
        if (mCurrentlyControllingEntity != null)
        {
            // Only the rigidbody is zeroed; the side-scroller's stored mPhysics_2DSideScroller is
            // untouched, so the next side-scrolling update starts again from the stored value.
            mCurrentlyControllingEntity.mRigidbody2D.velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Passing null just releases the current entity. Passing the entity already held skips the
    /// release and rebinds it, and still re-syncs the window and foot position when in game.
    /// </summary>
    public void setCurrentlyControllingEntity(cEntity eIn, bool syncPlayerWindow = true)
    {
        //uncontrol it, etc
        if (mCurrentlyControllingEntity != null && mCurrentlyControllingEntity != eIn)
        {
            // If another player has since taken over the old entity, that player's link is left
            // alone.
            if(mCurrentlyControllingEntity.mControlledByPlayer == this)  //make sure its actually been controlled, it may not've been on the first map load
            {
                mCurrentlyControllingEntity.player_RemoveControllingPlayer(this);

                mCurrentlyControllingEntity = null;
            }
            
        }
        //set it
        mCurrentlyControllingEntity = eIn;
        if (eIn != null)
        {
            // Completes the two-way link that sceneChange, movement and cPlayerHitDirection rely
            // on through mControlledByPlayer.
            eIn.mControlledByPlayer = this;
            // Outside a game, only the links are set; window sync and foot position wait until
            // play.
            if(cCore.isInGame())
            {
                if(mPlayerWindow != null && syncPlayerWindow)
                {
                    mPlayerWindow.sync_FromSetControllingEntity();
                }
                eIn.footPosition_Set();
            }
        }
        
    }

    public void sceneChange_PrepareForSceneChange()
    {
        // Prepare runs before the scene change and resync runs after it, both in the same order:
        // entity, then drag-and-drop, then input.
        if (mCurrentlyControllingEntity != null)
        {
            mCurrentlyControllingEntity.sceneChange_PrepareForSceneChange();
        }
        if (mDragAndDropManager != null)
        {
            mDragAndDropManager.sceneChange_PrepareForSceneChange();
        }
        if (mInputManager_Mem != null)
        {
            mInputManager_Mem.sceneChange_PrepareForSceneChange();
        }
    }

    public void sceneChange_ResyncFromSceneChange_()
    {
        if (mCurrentlyControllingEntity != null)
        {
            mCurrentlyControllingEntity.sceneChange_ResyncFromSceneChange();
        }
        if (mDragAndDropManager != null)
        {
            mDragAndDropManager.sceneChange_ResyncFromSceneChange();
        }
        if (mInputManager_Mem != null)
        {
            mInputManager_Mem.sceneChange_ResyncFromSceneChange();
        }
    }

    public static bool getPlayerEntityIfValid(int playerIndexIn, out cEntity e)
    {
        // Returns false with null for a missing or inactive player, and also for an active player
        // with no entity. playerIndexIn must be 0 or 1.
        if (mStaticContainer_Array[playerIndexIn] != null && mStaticContainer_Array[playerIndexIn].mIsActive_)
        {
            e = mStaticContainer_Array[playerIndexIn].mCurrentlyControllingEntity;
            return (e != null);
        }
        e = null;
        return false;
    }

    public static bool getPlayerEntityIfValid(int playerIndexIn, out cPlayer p)
    {
        if (mStaticContainer_Array[playerIndexIn] != null && mStaticContainer_Array[playerIndexIn].mIsActive_)
        {
            // Unlike the entity overload, an active player counts as valid even with no controlled
            // entity.
            p = mStaticContainer_Array[playerIndexIn];
            return true;
        }
        p = null;
        return false;
    }

    public static cPlayer staticContainer_CreateNewPlayer()
    {
        // The new player's index is the current count, so the first call gives index 0 and becomes
        // the main player. A third call throws at the array store, after the constructor has
        // already spawned its hit-direction object.
        cPlayer p = new cPlayer(mStaticContainer_TotalPlayers);
        if (mStaticContainer_TotalPlayers == 0)
        {
            mMainPlayer = p;
        }
        mStaticContainer_Array[mStaticContainer_TotalPlayers] = p;
        ++mStaticContainer_TotalPlayers;
        return p;
    }

    public static void staticContainer_SceneChange_PrepareAllPlayers()
    {
        for(int i=0;i<mStaticContainer_TotalPlayers;++i)
        {
            if (mStaticContainer_Array[i] != null)
            {
                mStaticContainer_Array[i].sceneChange_PrepareForSceneChange();
            }
        }
    }

    public static void staticContainer_SceneChange_ResyncAllPlayers()
    {
        for (int i = 0; i < mStaticContainer_TotalPlayers; ++i)
        {
            // No null check here: every slot below the count is filled by
            // staticContainer_CreateNewPlayer.
            mStaticContainer_Array[i].sceneChange_ResyncFromSceneChange_();
        }
    }

    public static void staticContainer_UpdateInputManagers()
    {
        for (int i = 0; i < mStaticContainer_TotalPlayers; ++i)
        {
            // Inactive players keep their input state but are not advanced this frame.
            if (mStaticContainer_Array[i].mIsActive_)
            {
                mStaticContainer_Array[i].mInputManager_Mem.inputFlow_Update();
            }
        }
    }

    public static void staticContainer_ResetInputManagers()
    {
        for (int i = 0; i < mStaticContainer_TotalPlayers; ++i)
        {
            mStaticContainer_Array[i].mInputManager_Mem.reset_Everything( true, false);
        }
    }

    public static void staticContainer_ResetInputManagersAndInteractions()
    {
        for (int i = 0; i < mStaticContainer_TotalPlayers; ++i)
        {
            mStaticContainer_Array[i].mInputManager_Mem.reset_Everything( true, false);
            // Beyond input, the interaction manager is reset only when the controlled entity, its
            // player data and its manager all exist.
            if(mStaticContainer_Array[i].mCurrentlyControllingEntity != null&& mStaticContainer_Array[i].mCurrentlyControllingEntity.mPlayerData!=null&& mStaticContainer_Array[i].mCurrentlyControllingEntity.mPlayerData.mInteractionManager != null)
            {
                mStaticContainer_Array[i].mCurrentlyControllingEntity.mPlayerData.mInteractionManager.resetEverything(true);
            }
        }
    }

    /// <summary>
    /// On a map change, input and drag-and-drop state are cleared but interactions are not, unlike
    /// staticContainer_ResetInputManagersAndInteractions.
    /// </summary>
    public static void allPlayers_ResetClassManagersFromMapChange()
    {
        for (int i = 0; i < mStaticContainer_TotalPlayers; ++i)
        {
            if (mStaticContainer_Array[i].mInputManager_Mem != null)
            {
                mStaticContainer_Array[i].mInputManager_Mem.reset_Everything( true, false);
            }
            if (mStaticContainer_Array[i].mDragAndDropManager != null)
            {
                mStaticContainer_Array[i].mDragAndDropManager.reset();
            }
        }
    }

    /// <summary>
    /// Straight down; used as the BoxCast direction for the side-scrolling ground checks.
    /// </summary>
    public static Vector2 mPhysics_RaycastDirection_D = new Vector2(0, -1);

    /// <summary>
    /// Returns a speed whose meaning depends on the mode: input magnitude for top-down and mounted
    /// flight, horizontal rigidbody speed above 0.1 for side-scrolling, and 0 for a dead entity or
    /// an early exit.
    /// </summary>
    public float movement_Update(Vector3 currentPositionIn)
    {
        return movement_Update_New(currentPositionIn);
    }

   
    private float movement_Update_As2DRPG(Vector3 currentPositionIn)
    {
        Vector3 inputVel = mInputManager_Mem.mMovementVector;
        if (inputVel.magnitude > 0.05f)  //hard-set reset value while moving
        {
            mCurrentlyControllingEntity.mPlayerData.mTimeSinceLastMoved = 0;
        }
        if (mCurrentlyControllingEntity.mBuff_IsConfused)
        {
            inputVel *= -1;
        }
        mCurrentlyControllingEntity.setRigidbyVelocity(ref inputVel, 1);
        if (inputVel.x < -0.002f)
        {
            mCurrentlyControllingEntity.flip_Set(true);
        }
        else if (inputVel.x > 0.002f)
        {
            mCurrentlyControllingEntity.flip_Set(false);
        }
        mCurrentlyControllingEntity.flip_RotateY(inputVel.y);
        mCurrentlyControllingEntity.mMapPosition.setFromUnityPosition(mCurrentlyControllingEntity.transform.position);

        mCurrentlyControllingEntity.setSortingOrder(0);

        


            if (mCurrentlyControllingEntity.mExtension_Mount != null)
        {
            if (mCurrentlyControllingEntity.mExtension_Mount.mCurrentMount!=null)
            {
                if(mCurrentlyControllingEntity.mExtension_Mount.mCurrentMount.mRidingOnEntity_2DRPGOnly != null)
                {
                    cEntity e = mCurrentlyControllingEntity.mExtension_Mount.mCurrentMount.mRidingOnEntity_2DRPGOnly;

                        e.flip_CopyFrom(mCurrentlyControllingEntity.mPercChanger_Flip.mTarget);
                        e.flip_RotateY(inputVel.y);
                        e.animation_SetMoving(inputVel.magnitude);
                    
                }
            }
        }

        return inputVel.magnitude;
        
    }

    private float movement_Update_As2DSideScroller_TopdownMode(Vector3 currentPositionIn)
    {
        cUtil.log("TODO: Update the movmemnt code using velocity!");
        return 0;
    }

    /// <summary>
    /// Top-down levels ignore death and mount state. For example, on a side-scrolling level a
    /// living entity on a mount that can automove goes to the UFO mode; the same entity unmounted
    /// goes to the regular side-scrolling mode.
    /// </summary>
    private float movement_Update_New(Vector3 currentPositionIn)
    {
        if (cLevelManager.mCurrentLevelData.isTopdown())
        {
            return movement_Update_TopdownMode(currentPositionIn);
        }
        else
        {
            if (mCurrentlyControllingEntity.mIsDead)
            {
                return movement_Update_As2DSideScroller_ASDEADENTITY(currentPositionIn);
            }else
            {
                if (mCurrentlyControllingEntity.isInMount() && mCurrentlyControllingEntity.isInMount_MountCanAutomoveMove() )
                {
                    return movement_Update_As2DSideScroller_UFO(currentPositionIn);
                }
                else
                {
                    return movement_Update_SideScrollingMode(currentPositionIn);
                }
            }
            
        }
    }

    private float movement_Update_TopdownMode(Vector3 currentPositionIn)
    {


        // While paused, movement and combat input are cleared first, so the velocity applied below
        // is zero rather than the last held direction.
        if (cGameTimer.mIsPausedOverall)
        {
            mInputManager_Mem.reset_MovementAndCombatOnly();
        }
        Vector3 inputVel = mInputManager_Mem.mMovementVector;
        // Any input above 0.05 magnitude resets the idle timer; smaller drift leaves it counting.
        if (inputVel.magnitude > 0.05f)  //hard-set reset value while moving
        {
            mCurrentlyControllingEntity.mPlayerData.mTimeSinceLastMoved = 0;
        }
        if (mCurrentlyControllingEntity.mBuff_IsConfused)
        {
            // Confusion reverses both axes before the velocity is applied, e.g. input (1,0)
            // becomes (-1,0), so the entity moves and faces left.
            inputVel *= -1;
        }
        // The vector is passed by ref, so the facing checks below see it as setRigidbyVelocity
        // leaves it.
        mCurrentlyControllingEntity.setRigidbyVelocity(ref inputVel, 1);
        // The ±0.002 dead zone keeps the current facing when horizontal input is near zero.
        if (inputVel.x < -0.002f)
        {
            mCurrentlyControllingEntity.flip_Set(true);
        }
        else if (inputVel.x > 0.002f)
        {
            mCurrentlyControllingEntity.flip_Set(false);
        }
        mCurrentlyControllingEntity.flip_RotateY(inputVel.y);
        mCurrentlyControllingEntity.setSortingOrder(0);

        return inputVel.magnitude;
    }

    public float movement_Update_As2DSideScroller_ASDEADENTITY(Vector3 currentPositionIn)
    {
        // A dead entity gets no player input; it starts from its stored side-scroller velocity and
        // only gravity and ground contact change it.
        Vector3 inputVel = mCurrentlyControllingEntity.mPhysics_2DSideScroller;

        // Gravity is scaled by the player timer multiplier as well as by deltaTime.
        float FRAME_TO_FRAME_GRAVITY_MULTIPLIER = cGameTimer.mTimerMult_Player;

        // Falling speeds up by 10 units/s² and is checked against the ground; a rising body slows
        // by 7 units/s² with no ground check.
        if (inputVel.y < 0)
        {
            inputVel.y -= 10f * Time.deltaTime * FRAME_TO_FRAME_GRAVITY_MULTIPLIER;  //magic number..awas e
            float affectedDownRayDistance = mCurrentlyControllingEntity.mCollider.bounds.extents.y + 0.02f;//... magic number
            RaycastHit2D info = Physics2D.BoxCast(currentPositionIn, new Vector2(mCurrentlyControllingEntity.mCollider.bounds.extents.x, 0.01f), 0, mPhysics_RaycastDirection_D,
                                affectedDownRayDistance, cGameSettings.LAYERMASK_ENTITYCOLLISION_GROUND);
            // Trigger colliders do not count as ground. On contact, vertical speed is cut to zero
            // and horizontal speed keeps a tenth per frame, e.g. x of 2 becomes 0.2, then 0.02.
            if (info.collider && !info.collider.isTrigger)
            {
                inputVel.x *= 0.1f;  //water drag
                inputVel.y = 0;
                mCurrentlyControllingEntity.mIsOnGround = true;
            }
            else
            {
                mCurrentlyControllingEntity.mIsOnGround = false;
            }
        }
        else
        {

            inputVel.y -= 7f * Time.deltaTime * FRAME_TO_FRAME_GRAVITY_MULTIPLIER;  //magic number
        }
        // Stored back so the next frame's gravity builds on this frame's value.
        mCurrentlyControllingEntity.mPhysics_2DSideScroller = inputVel;

        mCurrentlyControllingEntity.setRigidbyVelocity(ref inputVel, 1);
        //temp
        if (inputVel.x < -0.002f)
        {
            mCurrentlyControllingEntity.flip_Set(true);
        }
        else if (inputVel.x > 0.002f)
        {
            mCurrentlyControllingEntity.flip_Set(false);
        }
        mCurrentlyControllingEntity.flip_RotateY(inputVel.y);

        // Always 0, so a dead entity reports no movement speed whatever its velocity.
        return 0;
    }


    
    //lets say, 16 units per second, 
    private float movement_Update_SideScrollingMode(Vector3 currentPositionIn)
    {
        // Reached while mounted only when the mount cannot automove; the early return leaves the
        // rigidbody velocity and the stored side-scroller vector unchanged.
        if (mCurrentlyControllingEntity.isInMount())//special case, we must return immdieately to not stop..
        {
            return 0;
        }
        
        // Vertical speed carries over from last frame while horizontal speed comes straight from
        // input, so releasing input stops horizontal movement at once.
        Vector3 inputVel = mCurrentlyControllingEntity.mPhysics_2DSideScroller;
        inputVel.x = mInputManager_Mem.mMovementVector.x;
        //import this concept of gravity into this 2dside scroller thing
        if (mCurrentlyControllingEntity.mPhysics_2DSideScroller.y > 0)
        {
            // Rising slows by 10 units/s²; at deltaTime 0.02 and multiplier 1, y goes from 5 to
            // 4.8 per frame, and the entity counts as airborne.
            inputVel.y -= 10f * Time.deltaTime * cGameTimer.mTimerMult_Player;
            mCurrentlyControllingEntity.mIsOnGround = false;
        }else
        {
            //falling will be significantly faster than jumping
            if (mCurrentlyControllingEntity.mExtension_Mount == null || mCurrentlyControllingEntity.mExtension_Mount.mCurrentMount == null) //mounted/flying entity can float up and down..
            {
                // Falling pulls at 20 units/s², 0.4 per frame at deltaTime 0.02. A mounted entity
                // skips this, so its vertical speed holds.
                inputVel.y -= 20f * Time.deltaTime * cGameTimer.mTimerMult_Player;
            }
        }

       if(inputVel.y<0)
        {
            
            // The ground check runs only while moving down. On the ground y is 0, next frame
            // gravity makes it -0.4, and the cast zeroes it again, so standing keeps mIsOnGround
            // true each frame.
            float affectedDownRayDistance = mCurrentlyControllingEntity.mCollider.bounds.extents.y + 0.02f;//... magic number
            RaycastHit2D info = Physics2D.BoxCast(currentPositionIn, new Vector2(mCurrentlyControllingEntity.mCollider.bounds.extents.x,0.01f), 0, mPhysics_RaycastDirection_D,
                                affectedDownRayDistance, cGameSettings.LAYERMASK_ENTITYCOLLISION_GROUND);
            if (info.collider && !info.collider.isTrigger)
            {
                inputVel.y = 0;
                mCurrentlyControllingEntity.mIsOnGround = true;
            }
            else
            {
                mCurrentlyControllingEntity.mIsOnGround = false;
            }
        }

        // Written back so the jump and gravity state carries into the next frame.
        mCurrentlyControllingEntity.mPhysics_2DSideScroller = inputVel;

        mCurrentlyControllingEntity.setRigidbyVelocity(ref inputVel, 1);
        //temp
        if (inputVel.x < -0.002f)
        {
            mCurrentlyControllingEntity.flip_Set(true);
        }
        else if (inputVel.x > 0.002f)
        {
            mCurrentlyControllingEntity.flip_Set(false);
        }
        mCurrentlyControllingEntity.flip_RotateY(inputVel.y);
        // The speed is read from the rigidbody after the velocity is set; anything up to 0.1 is
        // reported as 0, e.g. 0.05 gives 0 and 3 gives 3.
        float v = Mathf.Abs(mCurrentlyControllingEntity.mRigidbody2D.velocity.x);
        if (v > 0.1f)
        {
            return v;
        }
        return 0;
    }

    /// <summary>
    /// The velocity is applied through the mount with the rider passed in, and the rider's own
    /// rigidbody is zeroed so the rider does not move apart from the mount.
    /// </summary>
    private float movement_Update_As2DSideScroller_UFO(Vector3 currentPositionIn)
    {
        //flying horse does not move if not ready
        if(!mCurrentlyControllingEntity.mExtension_Mount.isReadyToMove())
        {
            // A mount that is not ready gives 0 and leaves every velocity as it is.
            return 0;
        }
        Vector3 inputVel = mInputManager_Mem.mMovementVector;
        if (inputVel.magnitude > 0.05f)  //hard-set reset value while moving
        {
            mCurrentlyControllingEntity.mPlayerData.mTimeSinceLastMoved = 0;
        }
        if (mCurrentlyControllingEntity.mBuff_IsConfused)
        {
            inputVel *= -1;
        }
        mCurrentlyControllingEntity.mExtension_Mount.mCurrentMount.setRigidbyVelocity(mCurrentlyControllingEntity, ref inputVel, 1);
        //temp
        mCurrentlyControllingEntity.mRigidbody2D.velocity = Vector3.zero;
        if (inputVel.x < -0.002f)
        {
            mCurrentlyControllingEntity.flip_Set(true);
        }
        else if (inputVel.x > 0.002f)
        {
            mCurrentlyControllingEntity.flip_Set(false);
        }
        mCurrentlyControllingEntity.flip_RotateY(inputVel.y);
        mCurrentlyControllingEntity.setSortingOrder(0);

        
        
        
        return inputVel.magnitude;
    }


}
