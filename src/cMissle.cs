/*
 * Drives a pooled 2D projectile from spawn to removal. Either initFromFreshSpawn overload (aimed
 * from a source at a target entity, or launched from a given position) resets per-shot state, then
 * starts the missile now via initStartNow or, for later members of a burst with a delay, parks it
 * through initDelayed until FixedUpdate counts the delay down. initStartNow resolves position,
 * scale, direction, rotation and rigidbody velocity. FixedUpdate then follows the global time
 * multiplier, pausing and restoring velocity, grows or shrinks the scale, spins the missile and
 * ends its lifetime with die and the timeout actions. OnTriggerEnter2D sorts contacts by
 * component: entities, side-scroller boss hit boxes, map objects or enemy-usable buttons, pickups,
 * then terrain layers.
 */
using UnityEngine;

public class cMissle : cObjectPooler_Object {

    /// <summary>
    /// Extra speed factor in hard mode for missiles whose source entity has no player data.
    /// </summary>
    private const float SPEED_MULT___HARDMODE = 1.1f;

    [Header("Spawning")]
    public bool mSpawn_OverrideAngle;
    public float mSpawn_OverrideAngle_Degrees;

    [Header("Behaviour")]
    [Range(0, 5)] public float mBehaviour_MoveSpeed = 1f;
    /// <summary>
    /// Added to the angle at this times 5 radians per scaled second.
    /// </summary>
    [Range(-3, 3)] public float mBehaviour_RotationSpeed;
    public float mBehaviour_ScaleMult_Start = 1f;
    public float mBehaviour_ScaleMult_End = 1f;
    /// <summary>
    /// Per-shot copies of the start and end scale, rebuilt each initStartNow so a source's bonus
    /// scale never builds up across pool reuses.
    /// </summary>
    public float mBehaviour_ScaleMult_Start_Resolved = 1f;
    public float mBehaviour_ScaleMult_End_Resolved = 1f;
    public bool mBehaviour_AffectedByMirror = true;

    [Header("Collision")]
    public bool mCollision_DieOnHit = true;
    public bool mCollision_DieOnEntityHit;
    public bool mCollision_DisableOnEntityHit = true;
    public bool mCollision_CanProcessMapObjects = true;
    /// <summary>
    /// Set after a surviving entity hit when mCollision_DisableOnEntityHit is on, and cleared at
    /// spawn; later entity contacts then fall through to the remaining checks.
    /// </summary>
    bool mCollision_DisabledForEntity;

    [System.NonSerialized] public cVector2 mDirection = new cVector2();
    [System.NonSerialized] public float m_Combat_ExtraDamage;

    public float mDelayTillAutosetInactive = 1f;
    /// <summary>
    /// Remaining lifetime in scaled seconds; it also drives the scale interpolation in FixedUpdate.
    /// </summary>
    [System.NonSerialized] public float mDelayTillAutosetInactive_Current = 1f;

    [Header("Graphics To Rotate")]
    public Transform mTansform_Rotation;

    [System.NonSerialized]
    [Header("Physics")]
    public cVector2 mDirectionOverride;

    [System.NonSerialized] public float mAngle_Radians;

    [System.NonSerialized] public cEntityType mSourceEntity;
    [System.NonSerialized] public cEntityType mTargetEntity;

    [System.NonSerialized] public bool mDelayedStart_Active;
    [System.NonSerialized] public float mDelayedStart_TimeLeft;
    /// <summary>
    /// Only burst members above index 0 play the spawner's sound when their delay ends.
    /// </summary>
    [System.NonSerialized] public int mDelayedStart_IndexInSpawnBurst;
    [System.NonSerialized] public DBAudioSFX_SO.enumBullets mDelayedStart_AudioFromMS;
    [System.NonSerialized] public float mDelayedStart_AudioFromMS_VolMult;

    public Transform mActions_OnHit_Container;

    [System.NonSerialized] public cScriptableAction[] mActions_OnHit;
    /// <summary>
    /// Stops resolveScriptableActions_OnHit from searching the container more than once.
    /// </summary>
    [System.NonSerialized] public bool mActions_OnHit_AttemptedResolve;
    public cScriptableAction[] mActions_OnTimeOut;

    /// <summary>
    /// Last global time multiplier seen, so FixedUpdate can detect a pause or resume.
    /// </summary>
    [System.NonSerialized] float m_LastSyncedTimeMult = 1f;
    /// <summary>
    /// Passed to the source entity when resolving the launch position; true when there is no
    /// spawner.
    /// </summary>
    [System.NonSerialized] bool SOURCE_AsTurret = true;

    /// <summary>
    /// Velocity kept across a pause (multiplier 0) and restored on resume.
    /// </summary>
    [System.NonSerialized] Vector2 m_PreviousVelocity;

    const float TIMESINCESPAWN_DONTHITTERRAIN_ENEMYONLY = 0.15f;
    /// <summary>
    /// Grace time in which enemy-sourced missiles in non-topdown levels ignore terrain contacts.
    /// </summary>
    [System.NonSerialized] float m_TimeSinceSpawn_DontHitTerrainDuringThisTime_EnemyOnly = TIMESINCESPAWN_DONTHITTERRAIN_ENEMYONLY;

    /// <summary>
    /// Burst member k waits k times the spawner delay; e.g. delay 0.1 and index 3 wait 0.3 scaled
    /// seconds, while index 0 or a zero delay starts at once.
    /// </summary>
    public override void initFromFreshSpawn(int indexInSpawnBurst, cMissleSpawner spawnerIn, cEntityType sourceEntity, cEntityType targetEntity, cVector2 directionOverride = null, float extraDamageIn = 0f)
    {
        SOURCE_AsTurret = (spawnerIn != null) ? spawnerIn.SOURCE_AsTurret : true;

        mDelayedStart_IndexInSpawnBurst = indexInSpawnBurst;
        mDelayedStart_AudioFromMS = spawnerIn.m_SFX;
        mDelayedStart_AudioFromMS_VolMult = spawnerIn.m_SFX_VolumeMult;

        mCollision_DisabledForEntity = false;

        mSourceEntity = sourceEntity;
        mTargetEntity = targetEntity;
        initFromFreshSpawn_Shared();

        m_Combat_ExtraDamage = extraDamageIn;

        mDelayedStart_Active = false;
        mDelayedStart_TimeLeft = 0f;

        // Copies the override into a new cVector2 so later changes to the caller's object do not
        // steer the missile.
        mDirectionOverride = (directionOverride != null) ? new cVector2(directionOverride.mVector2) : null;
        // Collider stays off until initStartNow, so a waiting missile cannot hit anything.
        if (mCollider)
            mCollider.enabled = false;
        mAngle_Radians = 0f;

        if (spawnerIn.mSpawn_DelayBetween > 0f)
        {
            if (indexInSpawnBurst > 0)
            {
                initDelayed(indexInSpawnBurst * spawnerIn.mSpawn_DelayBetween);
            }
            else
            {
                initStartNow();
            }
        }
        else
        {
            initStartNow();
        }
    }
    /// <summary>
    /// With no entities, initStartNow keeps the given position, direction comes only from the
    /// override or mDirection's previous value, and collision_CanHitEntity allows only player
    /// entities.
    /// </summary>
    public override void initFromFreshSpawn(int indexInSpawnBurst, cMissleSpawner spawnerIn, Vector3 positionIn, cVector2 directionOverride = null, float extraDamageIn = 0f)
    {
        SOURCE_AsTurret = (spawnerIn != null) ? spawnerIn.SOURCE_AsTurret : true;

        mDelayedStart_IndexInSpawnBurst = indexInSpawnBurst;
        mDelayedStart_AudioFromMS = spawnerIn.m_SFX;
        mDelayedStart_AudioFromMS_VolMult = spawnerIn.m_SFX_VolumeMult;

        mCollision_DisabledForEntity = false;

        mSourceEntity = null;
        mTargetEntity = null;
        initFromFreshSpawn_Shared();

        mDelayedStart_Active = false;
        mDelayedStart_TimeLeft = 0f;

        mDirectionOverride = (directionOverride != null) ? new cVector2(directionOverride.mVector2) : null;
        if (mCollider)
            mCollider.enabled = false;
        m_Combat_ExtraDamage = extraDamageIn;
        mAngle_Radians = 0f;

        transform.position = positionIn;

        if (spawnerIn.mSpawn_DelayBetween > 0f)
        {
            if (indexInSpawnBurst > 0)
            {
                initDelayed(indexInSpawnBurst * spawnerIn.mSpawn_DelayBetween);
            }
            else
            {
                initStartNow();
            }
        }
        else
        {
            initStartNow();
        }
    }

    /// <summary>
    /// The missile is active but at zero scale with no collider, so it is invisible and inert until
    /// FixedUpdate's countdown calls initStartNow(true).
    /// </summary>
    public void initDelayed(float delayMS)
    {
        mDelayedStart_Active = true;
        mDelayedStart_TimeLeft = delayMS;
        if (mCollider)
            mCollider.enabled = false;
        setGameObjectActive(true, true);
        transform.localScale = Vector3.zero;
    }

    public virtual void initStartNow(bool wasFromDelay = false)
    {
        mBehaviour_ScaleMult_End_Resolved = mBehaviour_ScaleMult_End;
        mBehaviour_ScaleMult_Start_Resolved = mBehaviour_ScaleMult_Start;

        // Restarts the terrain grace period for each start, including a delayed one.
        m_TimeSinceSpawn_DontHitTerrainDuringThisTime_EnemyOnly = TIMESINCESPAWN_DONTHITTERRAIN_ENEMYONLY;

        if (mSourceEntity != null)
        {
            // A source entity overrides any position set by the positional overload.
            transform.position = mSourceEntity.battle_ResolveMisslePosition_SOURCE(SOURCE_AsTurret);

            if (mSourceEntity is cEntityType_SideScrollerEnemy)
            {
                mBehaviour_ScaleMult_Start_Resolved *= (mSourceEntity as cEntityType_SideScrollerEnemy).m_MissleBonusScale;
                mBehaviour_ScaleMult_End_Resolved *= (mSourceEntity as cEntityType_SideScrollerEnemy).m_MissleBonusScale;
            }
        }

        setGameObjectActive(true, true);
        // Uses the resolved start scale, which includes any side-scroller enemy bonus.
        transform.localScale = mOriginalScale * mBehaviour_ScaleMult_Start_Resolved;

        mDelayTillAutosetInactive_Current = mDelayTillAutosetInactive;

        if (mCollider)
            mCollider.enabled = true;

        // Direction priority: the override, then a unit vector toward the target, else the
        // existing direction.
        if (mDirectionOverride != null)
        {
            mDirection.mVector2 = mDirectionOverride.mVector2;
        }
        else if (mTargetEntity != null)
        {
            mDirection.mVector2 = (mTargetEntity.battle_ResolveMisslePosition_TARGET() - transform.position).normalized;
        }

        mAngle_Radians = mDirection.getCombatAngle_Radians();

        // 0.017453292 is pi / 180, converting degrees to radians.
        if (mSpawn_OverrideAngle)
            mAngle_Radians = 0.017453292f * mSpawn_OverrideAngle_Degrees;

        if (mRigidBody2D)
        {
            // E.g. move speed 1.5 with a unit direction gives 12; in hard mode with a non-player
            // source, 13.2.
            Vector2 vVelToRun = mDirection.mVector2 * mBehaviour_MoveSpeed * 8f;

            if (cGameSettings.MODE_HARDMODE)
            {
                if (mSourceEntity != null &&
                    mSourceEntity.mPlayerData == null)
                    vVelToRun *= SPEED_MULT___HARDMODE;
            }

            mRigidBody2D.velocity = vVelToRun;
            m_PreviousVelocity = vVelToRun;
        }

        // Records the current multiplier so FixedUpdate only reacts to later changes.
        m_LastSyncedTimeMult = cGameTimer.mTimerMult_Generic;
        syncRotation(true);

        // Only delayed burst members play the sound here; index 0 starts without this call.
        if (wasFromDelay && mDelayedStart_IndexInSpawnBurst > 0)
            cAudioSFX.play(mDelayedStart_AudioFromMS, mDelayedStart_AudioFromMS_VolMult, transform, null);
    }

    /// <summary>
    /// Rotation in degrees is the angle minus 90. A dedicated graphics transform is rotated if set;
    /// otherwise the rigidbody, with the transform also set on init so the first frame is already
    /// rotated.
    /// </summary>
    void syncRotation(bool fromInit = false)
    {
        if(mTansform_Rotation != null)
        {
            mTansform_Rotation.rotation = Quaternion.AngleAxis(-90 + (mAngle_Radians * Mathf.Rad2Deg), Vector3.forward);
        }
        else if(mRigidBody2D != null)
        {
            if (fromInit)
                transform.rotation = Quaternion.AngleAxis(-90 + (mAngle_Radians * Mathf.Rad2Deg), Vector3.forward);

            mRigidBody2D.rotation = -90 + (mAngle_Radians * Mathf.Rad2Deg);
        }
    }

    public void setNewDirection(Vector3 v)
    {
        // Normalised, so the speed stays move speed times 8 whatever length is passed.
        mDirection.mVector2 = v.normalized;

        m_PreviousVelocity = mDirection.mVector2 * mBehaviour_MoveSpeed * 8f;
        // While paused only m_PreviousVelocity changes, so the new heading takes effect on resume.
        if (mRigidBody2D && m_LastSyncedTimeMult != 0f)
            mRigidBody2D.velocity = m_PreviousVelocity;

        mAngle_Radians = mDirection.getCombatAngle_Radians();
        syncRotation();
    }

    /// <summary>
    /// True only for missiles from a source with player data or creature-party data.
    /// </summary>
    public bool canHit_SideScrollerBosses()
    {
        if (mSourceEntity != null) {
            return mSourceEntity.mPlayerData != null || mSourceEntity.mCreaturePartyData != null;
        }
        return false;
    }

    /// <summary>
    /// Searches once; GetComponents returns an array, so later calls report true whenever the
    /// container exists, even with no actions.
    /// </summary>
    public bool resolveScriptableActions_OnHit()
    {
        if(mActions_OnHit_AttemptedResolve)
        {
            return (mActions_OnHit != null);
        }
        mActions_OnHit_AttemptedResolve = true;
        if(mActions_OnHit_Container != null)
        {
            mActions_OnHit = mActions_OnHit_Container.GetComponents<cScriptableAction>();
        }

        return (mActions_OnHit != null);
    }
    public void Actions_ProcessOnTimeout()
    {
        if(mActions_OnTimeOut != null)
        {
            // Null entries are skipped.
            for (int a = 0; a < mActions_OnTimeOut.Length; a++) {
                if(mActions_OnTimeOut[a] != null)
                    mActions_OnTimeOut[a].process(null, null, null, null, transform, this);
            }
        }
    }
    public virtual void OnTriggerEnter2D(Collider2D c)
    {
        // Pooled missiles not in use ignore contacts. The checks below return at the first
        // matching category, so their order decides what a collider counts as.
        if (!mIsBeingUsed)
            return;

        cEntityType eTypeCheck = c.gameObject.GetComponent<cEntityType>();
        if(!mCollision_DisabledForEntity && eTypeCheck != null)
        {
            bool bShouldDestroyAfter;
            if(collision_CanHitEntity(eTypeCheck, out bShouldDestroyAfter))
            {
                cCombatManager.processHitEntity_Missle(this, eTypeCheck);
                if(bShouldDestroyAfter)
                {
                    // A missile that survives the hit can instead stop hitting entities, letting
                    // it pass through.
                    if (mCollision_DieOnHit || mCollision_DieOnEntityHit)
                    {
                        die(false, true);
                    }
                    else
                    {
                        if (mCollision_DisableOnEntityHit)
                        {
                            mCollision_DisabledForEntity = true;
                        }
                    }
                }
            }
            // Any entity contact returns here, hit or not, so entity colliders are not treated as
            // terrain.
            return;
        }

        cMapObjectType_Boss_SideScroller_HitBox eSideScrollerBossCheck = c.gameObject.GetComponent<cMapObjectType_Boss_SideScroller_HitBox>();
        if (eSideScrollerBossCheck != null)
        {
            bool wasHit;
            eSideScrollerBossCheck.missle_ProcessHit(this, out wasHit);
            if(wasHit)
            {
                if (mCollision_DieOnHit)
                {
                    die(false, true);
                }
            }
            return;
        }

        // When map objects are off, only buttons marked as usable by enemies still react.
        if (mCollision_CanProcessMapObjects)
        {
            cMapObjectType c_MapObjectCheck_Normal = c.gameObject.GetComponent<cMapObjectType>();
            if (c_MapObjectCheck_Normal != null)
            {
                bool wasHit;
                c_MapObjectCheck_Normal.missle_ProcessHit(this, out wasHit);
                if (wasHit)
                {
                    if (mCollision_DieOnHit)
                    {
                        die(false, true);
                    }
                }
                return;
            }
        }
        else
        {
            //Only catch the buttons that can be processed by enemies
            cMapObjectType_Button eCheckBut = c.gameObject.GetComponent<cMapObjectType_Button>();
            if(eCheckBut != null && eCheckBut.m_CanBeProcessedByEnemies)
            {
                bool wasHit;
                eCheckBut.missle_ProcessHit(this, out wasHit);
                if (wasHit)
                {
                    if (mCollision_DieOnHit)
                    {
                        die(false, true);
                    }
                }
                return;
            }
        }

        //Make sure to just ignore the flying items, they are ignored in this check
        if(c.gameObject.GetComponent<c2DSideScroller_Pickup>())
        {
            return;
        }

        //Everything that isn't handled is just terrain, just die
        if (c.gameObject.layer == cGameSettings.LAYER_TERRAIN_GROUND ||
            c.gameObject.layer == cGameSettings.LAYER_TERRAIN_DEFAULT)
        {
            // In topdown levels terrain contacts do nothing.
            if (!cLevelManager.mCurrentLevelData.isTopdown())
            {
                //since this missle is coming from an enemy AND has existed for less than the grace time, the collision can be ignored
                if (mSourceEntity != null) {
                    // E.g. an enemy shot that touches ground 0.1 s after starting survives, since
                    // 0.05 s of the 0.15 s grace remains.
                    if (mSourceEntity.isEnemy() && m_TimeSinceSpawn_DontHitTerrainDuringThisTime_EnemyOnly > 0f) {
                        return;
                    }
                }

                if (mCollision_DieOnHit)
                    die(false, true);
            }
            return;
        }
    }
    /// <summary>
    /// Immortal entities are never hit; the source cannot hit itself unless it is also the target;
    /// a set target is the only valid victim; with no source only player entities are; otherwise
    /// any entity not friendly with the source.
    /// </summary>
    bool collision_CanHitEntity(cEntityType et, out bool shouldDestroyAfter)
    {
        shouldDestroyAfter = true;

        if(et.isImmortal())
        {
            return false;
        }

        if(et == mSourceEntity)
        {
            if (et != mTargetEntity)
                return false;
        }

        if (mTargetEntity != null)
        {
            return (mTargetEntity == et);
        }

        //If not source entity, must be able to hit Player
        if(mSourceEntity == null)
        {
            return (et != null && et.mPlayerData != null);
        }
        return !et.isFriendlyWith(mSourceEntity);
    }

    /// <summary>
    /// Order per step: pending death, time-multiplier changes, reporting activity, pause exit,
    /// delayed start, grace, scale, spin, then lifetime.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (!mIsBeingUsed)
            return;

        if(mFlaggedToDie)
        {
            die_Update();
            return;
        }

        // Zeroes velocity when time stops and restores the saved velocity when it resumes.
        if (m_LastSyncedTimeMult != cGameTimer.mTimerMult_Generic)
        {
            m_LastSyncedTimeMult = cGameTimer.mTimerMult_Generic;

            if(m_LastSyncedTimeMult == 0f)
            {
                //Time change to 0, so set to 0 velocity
                if(mRigidBody2D)
                {
                    m_PreviousVelocity = mRigidBody2D.velocity;
                    mRigidBody2D.velocity = Vector2.zero;
                }
            }
            else
            {
                //Time change not 0, so sync back up
                if (mRigidBody2D)
                    mRigidBody2D.velocity = m_PreviousVelocity;
            }
        }

        // Reported even while paused or waiting on a delay, since the pause return comes after.
        cBattleManager.setMissleStillActive();

        if (cGameTimer.mTimerMult_Generic <= 0f)
            return;

        // Waiting missiles skip the grace, scale, spin and lifetime countdowns until they start.
        if (mDelayedStart_TimeLeft > 0f)
        {
            mDelayedStart_TimeLeft -= Time.deltaTime * cGameTimer.mTimerMult_Generic;
            if(mDelayedStart_TimeLeft <= 0f)
            {
                initStartNow(true);
            }

            return;
        }

        if (m_TimeSinceSpawn_DontHitTerrainDuringThisTime_EnemyOnly > 0f)
            m_TimeSinceSpawn_DontHitTerrainDuringThisTime_EnemyOnly -= Time.deltaTime * cGameTimer.mTimerMult_Generic;

        if(mBehaviour_ScaleMult_Start_Resolved != mBehaviour_ScaleMult_End_Resolved)
        {
            // E.g. lifetime 1 with 0.25 left gives 0.75; start 1 and end 2 then give a scale
            // multiplier of 1.75.
            float fPerc = 1f - mDelayTillAutosetInactive_Current / mDelayTillAutosetInactive;
            float fScaleMultToRun = mBehaviour_ScaleMult_Start_Resolved + ((mBehaviour_ScaleMult_End_Resolved - mBehaviour_ScaleMult_Start_Resolved) * fPerc);

            transform.localScale = mOriginalScale * fScaleMultToRun;
        }

        if (mBehaviour_RotationSpeed != 0f)
        {
            mAngle_Radians += mBehaviour_RotationSpeed * 5f * Time.deltaTime * cGameTimer.mTimerMult_Generic;
            syncRotation();
        }

        // Lifetime counts down in scaled time, so it freezes while paused.
        mDelayTillAutosetInactive_Current -= Time.deltaTime * cGameTimer.mTimerMult_Generic;
        if (mDelayTillAutosetInactive_Current <= 0f)
        {
            // Timeout actions run after die, at the missile's current transform.
            die(false, false);
            Actions_ProcessOnTimeout();
        }
    }
}
