/*
 * Runs one scripted movement for a linked entity, either toward a world point or along a fixed
 * direction, under a countdown timer. set configures the move, and movement_Update is called each
 * frame with the current position to steer the rigidbody according to mType. processFinished stops
 * the entity, syncs its map position, optionally removes the automove from the entity, and fires
 * the completion or timeout action. The timer runs on player time for entities with player data
 * and on generic time for all others. Minecart moves chain waypoints through cGameChanger until no
 * next target remains.
 */
using UnityEngine;

public class cEntityExtension_Automove {

    public const int TYPE_WALKTO = 0;
    public const int TYPE_LEAP = 1;
    public const int TYPE_MINECART = 2;
    public const int TYPE_BIRD_FLY_AWAY = 3;
    public const int TYPE_WALKTO_ASLEAPANIM = 4; //walks to a location while playing the leap animation.

    public const float TIMEOUT_WALK_5s = 5f; //sets a 5 second timeout on any automove attempt.

    public const float BIRD_FLY_AWAY_ACCELERATIONSPEEDMULT = 1f;

    private cEntity mLinkedEntity;
    public int mType;
    
    public float mTimeLeft;
    public bool mDoFlipping=true;
    public bool mProcessCompleteActionEvenIfTimeOut=true; //Take this as an example.  An NPC may attempt to walk to an automove location, but if it cannot acheive it,
    //Still process the action as if it were successful.  Say a great beast got in the way, or the npc had to pass through a country gate that was temporarily closed.
    public cAction mActionOnComplete;
    public cAction mActionOnTimeOut;
    public Vector3 mTargetPositionOrDirection;
    public Vector3 mPositionPrevious;

    public float mSpeedMult=1f;


    public cEntityExtension_Automove(cEntity entityIn)
    {
        mLinkedEntity = entityIn;
    }

    public void set(int typeIn, Vector3 targetOrDirectionIn, float speedMultIn, float timeLeft, cAction actionOnCompleteIn=null, 
        bool processCompleteActionEvenIfTimeOut=true, cAction actionOnTimeOut=null, bool doFlipping=true)
    {
		// Leap and bird types read the vector as a direction, so it is normalized and speed then
		// depends only on mSpeedMult. Walk and minecart types keep it as a target position.
		if (typeIn == TYPE_LEAP || typeIn == TYPE_BIRD_FLY_AWAY)
			targetOrDirectionIn = targetOrDirectionIn.normalized;

		mTargetPositionOrDirection = targetOrDirectionIn;
        mType = typeIn;
        mDoFlipping = doFlipping;
        mTimeLeft = timeLeft;
        mSpeedMult = speedMultIn;
        mActionOnComplete = actionOnCompleteIn;
        mProcessCompleteActionEvenIfTimeOut = processCompleteActionEvenIfTimeOut;
        mActionOnTimeOut = actionOnTimeOut;

        // Seeding the previous position gives the first update's overshoot check a real starting
        // point.
        mPositionPrevious = mLinkedEntity.transform.position;
    }

    /// <summary>
    /// Only the target and the timer change here; type, speed, actions and flipping keep their
    /// values from the last set. No normalization happens here, so leap and bird moves need a
    /// normalized direction passed in.
    /// </summary>
    public void setTarget_AsAnUpdate(Vector3 targetOrDirectionIn, float timeLeft)
    {
        mTargetPositionOrDirection = targetOrDirectionIn;
        mTimeLeft = timeLeft;
    }

    /// <summary>
    /// Returns true when an action fired or the move did not complete, and false only for a
    /// completed move with no completion action. The completion action takes priority: a timed-out
    /// walk with mProcessCompleteActionEvenIfTimeOut set runs only the completion action and skips
    /// the timeout one.
    /// </summary>
    public bool processFinished(bool didComplete, bool deleteNow=true)
    {
        mLinkedEntity.setRigidbyVelocityZero();

        if (mLinkedEntity.mMapPosition != null)
            mLinkedEntity.mMapPosition.setFromUnityPosition(mLinkedEntity.transform.position);

        mLinkedEntity.setSortingOrder(0);

        if (deleteNow)
            mLinkedEntity.automove_Delete();

        if ((mProcessCompleteActionEvenIfTimeOut || didComplete) && mActionOnComplete != null)
        {
            // The field is cleared before the action runs, so each action fires at most once until
            // set assigns a new one.
            cAction a = mActionOnComplete;
            mActionOnComplete = null;

            cActionManager.processAction(a, mLinkedEntity, null, null, 1f, mLinkedEntity);
            return true;
        }

        //Force idle animation.
        if (!didComplete)
        {
            // A move that did not complete is returned to no movement animation and neutral
            // vertical facing before the timeout action runs.
            mLinkedEntity.animation_SetMoving(0);
            mLinkedEntity.flip_RotateY(0);

            if (mActionOnTimeOut != null)
            {
                cAction a = mActionOnTimeOut;
                mActionOnTimeOut = null;
                cActionManager.processAction(a, mLinkedEntity);
            }
            return true;
        }

        return false;
    }

    #region "Update"
    /// <summary>
    /// Returns if update is complete.
    /// </summary>
    public bool movement_Update(Vector3 currentPositionIn)
    {
        // While generic game time is stopped, nothing moves and the timer does not count down; the
        // call just reports true.
        if (cGameTimer.mTimerMult_Generic == 0)
        {
            mLinkedEntity.animation_SetMoving(0);
            return true;
        }

        if (mType == TYPE_WALKTO || mType == TYPE_WALKTO_ASLEAPANIM)
        {
            // For example, a frame of 0.02 s at a multiplier of 0.5 takes 0.01 off the remaining
            // time.
            mTimeLeft -= Time.deltaTime * (mLinkedEntity.mPlayerData != null ? cGameTimer.mTimerMult_Player : cGameTimer.mTimerMult_Generic);

            if (mTimeLeft <= 0)
            {
                mLinkedEntity.animation_SetMoving(0);
                return processFinished(false);
            }

            bool wasMoving = mPositionPrevious != currentPositionIn;
            Vector3 direction = (mTargetPositionOrDirection - currentPositionIn);
            float distFromTarget = direction.magnitude;
            // Reaching within ENTITY_AUTOMOVE_DISTANCECHECK of the target counts as arrival, and
            // the move finishes as completed.
            if (distFromTarget <= cGameSettings.ENTITY_AUTOMOVE_DISTANCECHECK)
            {
                mLinkedEntity.animation_SetMoving(0);
                return this.processFinished(true);
            }

            //Normalize me!
            direction = (direction / distFromTarget).normalized;

            //Used to check for character 'overshoot' target position.
            if (wasMoving)
            {
                // If the entity crossed the target on an axis between the previous frame and now,
                // that axis is zeroed so it stops pushing past. For example, previous x 4.8,
                // current x 5.1 and target x 5 zeroes direction.x and leaves only y motion. The
                // check reads the transform, not currentPositionIn.
                if (((mPositionPrevious.x < mTargetPositionOrDirection.x && mLinkedEntity.transform.position.x > mTargetPositionOrDirection.x)
                  || (mPositionPrevious.x > mTargetPositionOrDirection.x && mLinkedEntity.transform.position.x < mTargetPositionOrDirection.x)))
                    direction.x = 0;

                if (((mPositionPrevious.y < mTargetPositionOrDirection.y && mLinkedEntity.transform.position.y > mTargetPositionOrDirection.y)
                  || (mPositionPrevious.y > mTargetPositionOrDirection.y && mLinkedEntity.transform.position.y < mTargetPositionOrDirection.y)))
                    direction.y = 0;
            }

            // When the entity rides a mount that allows automove, velocity goes through the mount
            // instead of the entity.
            if (mLinkedEntity.isInMount_MountCanAutomoveMove())
                mLinkedEntity.mExtension_Mount.mCurrentMount.setRigidbyVelocity(mLinkedEntity, ref direction, mSpeedMult);
            else
                mLinkedEntity.setRigidbyVelocity(ref direction, mSpeedMult);

            if (mLinkedEntity.mMapPosition != null)
                mLinkedEntity.mMapPosition.setFromUnityPosition(mLinkedEntity.transform.position);

            // Copies the refreshed map position into the placeholder's character data so both
            // positions stay in step.
            if (mLinkedEntity.mLinkedPlaceholder != null && mLinkedEntity.mLinkedPlaceholder.mCharacterData != null)
                mLinkedEntity.mLinkedPlaceholder.mCharacterData.mMapPosition_Current_.set(mLinkedEntity.mMapPosition);

            // Stored so the next frame's wasMoving and overshoot checks span this frame's motion.
            mPositionPrevious = mLinkedEntity.transform.position;
            
            if (mDoFlipping)
            {
                // Left/right facing changes only when there is horizontal motion, so a purely
                // vertical step keeps the last facing.
                if (direction.x != 0)
                    mLinkedEntity.flip_Set(direction.x < 0);

                mLinkedEntity.flip_RotateY(direction.y);
            }

            mLinkedEntity.setSortingOrder(0);

            if (mType == TYPE_WALKTO_ASLEAPANIM)
                mLinkedEntity.animation_SetLeap();
            else
                mLinkedEntity.animation_SetMoving(mSpeedMult);

            return true;
        }
        else if (mType == TYPE_LEAP)
        {
            mTimeLeft -= Time.deltaTime * (mLinkedEntity.mPlayerData != null ? cGameTimer.mTimerMult_Player : cGameTimer.mTimerMult_Generic);

            if (mTimeLeft <= 0)
            {
                // A leap has no target point, so running out of time is its normal end and counts
                // as completed.
                return processFinished(true);
            }

            mLinkedEntity.setRigidbyVelocity(ref mTargetPositionOrDirection, mSpeedMult);
            if (mLinkedEntity.mMapPosition != null)
                mLinkedEntity.mMapPosition.setFromUnityPosition(mLinkedEntity.transform.position);

            if (mLinkedEntity.mLinkedPlaceholder != null && mLinkedEntity.mLinkedPlaceholder.mCharacterData != null)
                mLinkedEntity.mLinkedPlaceholder.mCharacterData.mMapPosition_Current_.set(mLinkedEntity.mMapPosition);

            mLinkedEntity.setSortingOrder(0);
            return true;
        }
		else if (mType == TYPE_BIRD_FLY_AWAY)
		{
			mTimeLeft -= Time.deltaTime * (mLinkedEntity.mPlayerData != null ? cGameTimer.mTimerMult_Player : cGameTimer.mTimerMult_Generic);
            
			if (mTimeLeft <= 0)
				return processFinished(true);

			// The speed multiplier grows by one per second of frame time, without the game timer
			// multipliers. Starting at 1, it is about 3 after two seconds.
			mSpeedMult += BIRD_FLY_AWAY_ACCELERATIONSPEEDMULT * Time.deltaTime;
            mLinkedEntity.setRigidbyVelocity(ref mTargetPositionOrDirection, mSpeedMult);
            if (mLinkedEntity.mMapPosition != null)
                mLinkedEntity.mMapPosition.setFromUnityPosition(mLinkedEntity.transform.position);

            if (mLinkedEntity.mLinkedPlaceholder != null && mLinkedEntity.mLinkedPlaceholder.mCharacterData != null)
                mLinkedEntity.mLinkedPlaceholder.mCharacterData.mMapPosition_Current_.set(mLinkedEntity.mMapPosition);

            mLinkedEntity.setSortingOrder(0);
            return true;
		}
        else if (mType == TYPE_MINECART)
        {
            mTimeLeft -= Time.deltaTime * (mLinkedEntity.mPlayerData != null ? cGameTimer.mTimerMult_Player : cGameTimer.mTimerMult_Generic);

            if (mTimeLeft <= 0)
            {
                processFinished(false);

                //also dismount Automatically
                cGameChanger.mount_ExitIMMEDIATELY_NoAnimation(mLinkedEntity, false);
                return false; //Movement accomplished, but we have to delete this instance.  This is a special condition.
            }

            bool wasMoving = mPositionPrevious != currentPositionIn;
            Vector3 direction = (mTargetPositionOrDirection - currentPositionIn);
            float distFromTarget = direction.magnitude;

            if (distFromTarget <= cGameSettings.ENTITY_AUTOMOVE_DISTANCECHECK)
            {
                mLinkedEntity.animation_SetMoving(0);
                // Arrival at a waypoint finishes without removing this automove, so the helper can
                // reuse it for the next segment. The direction is then recomputed from
                // mTargetPositionOrDirection, which the helper may have replaced.
                processFinished(true, false);

                if (cGameChanger.mount_MinecartHelper_ResolveNextTarget(mLinkedEntity))
                {
                    direction = (mTargetPositionOrDirection - currentPositionIn);
                    distFromTarget = direction.magnitude;

                    // A small camera shake marks each waypoint turn.
                    cCamera.shake_Request(0.03f);
                } else
                    return true; //This specific instance of MOVEMENT is done.
            }

            //Normalize me!
            direction = (direction / distFromTarget).normalized;

            //Used to check for character 'overshoot' target position.
            if (wasMoving)
            {
                if (((mPositionPrevious.x < mTargetPositionOrDirection.x && mLinkedEntity.transform.position.x > mTargetPositionOrDirection.x)
                  || (mPositionPrevious.x > mTargetPositionOrDirection.x && mLinkedEntity.transform.position.x < mTargetPositionOrDirection.x)))
                    direction.x = 0;

                if (((mPositionPrevious.y < mTargetPositionOrDirection.y && mLinkedEntity.transform.position.y > mTargetPositionOrDirection.y)
                  || (mPositionPrevious.y > mTargetPositionOrDirection.y && mLinkedEntity.transform.position.y < mTargetPositionOrDirection.y)))
                    direction.y = 0;
            }

            mLinkedEntity.setRigidbyVelocity(ref direction, mSpeedMult);
            if (mLinkedEntity.mMapPosition != null)
                mLinkedEntity.mMapPosition.setFromUnityPosition(mLinkedEntity.transform.position);

            mPositionPrevious = mLinkedEntity.transform.position;

            // Minecart moves always update facing and ignore mDoFlipping.
            if (direction.x != 0)
                mLinkedEntity.flip_Set(direction.x < 0);

            mLinkedEntity.flip_RotateY(direction.y);
            mLinkedEntity.setSortingOrder(0);
            return true;
        }
        // An unrecognised mType does nothing and returns false.
        return false;
    }

    #endregion
}
