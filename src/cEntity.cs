/*
 * Drives one on-map character, whether a player, a pooled NPC backed by a placeholder, a creature
 * party member or an entity placed in the scene, and owns the static pools those objects are drawn
 * from. A new object runs initFromJustSpawned once to cache its components. It then runs
 * initFromNewData for placeholder, player and creature-party binding, or
 * initFromNewData_EntityType for scene-placed types. setActive(false) unlinks it and returns it to
 * the pool. Every FixedUpdate runs the player input path or the AI path, then timers, flip, colour
 * flicker and the death fallback. Spine animation events come back through anim_HandleEvent and
 * are routed to combat, mount, battle and death handlers. Faction, name and character lookups
 * check the creature party data first, then the placeholder, then the entity type, then the entity
 * data.
 */
using Spine;
using System.Collections;
using System;
using UnityEngine;
using Spine.Unity;
using UnityEngine.Rendering;

/// <summary>
/// One component type serves players, NPCs and creature party members, and branches on which of
/// mPlayerData, mCreaturePartyData, mLinkedPlaceholder and mLinkedEntityType are set; the static
/// fields at the end of the class hold the shared pool of reusable instances.
/// </summary>
public class cEntity : MonoBehaviour
{
    //----------------------------------------------------------------------
    #region OVERALL

    //childrenIndexes should be set from the prefab
    private const int CHILDINDEX_SPINE_WORLDMAP  = 2; //spineWorldMap should be child[2], in the prefab_entity_player
    private const int CHILDINDEX_TURRET_SIDESCROLLER = 3; //turret_sideScrollerController should be child[3], in the prefab_entity_player
    /// <summary>
    /// initFromJustSpawned reads this child only when the transform has more children than this
    /// index, so a prefab with fewer children leaves mHPBarLocation unset instead of failing.
    /// </summary>
    private const int CHILDINDEX_HPBAR = 1; //hp bar location should be child[1], in the prefab_entity_player

    public const int ANIMATION_UNITYEVENTID_DEATHCOMPLETE = 1;
    public const int ANIMATION_UNITYEVENTID_FALLCOMPLETE = 2;
    public const int ANIMATION_UNITYEVENTID_PLAYFOOTSTEPSFX = 3;

    /// <summary>
    /// Track 0 is the body track that hitFinished, gestureFinished and battle_WalkBack clear with
    /// reset_InteruptTrack; blink animations use track 1 so they can overlay it.
    /// </summary>
    public const int SPINE_ANIMATIONTRACK_COMBAT = 0;
    public const string SPINE_ANIMATIONNAME_IDLE = "idle";
    public const string SPINE_ANIMATIONNAME_IDLE_BATTLE = "idleBattle";
    public const string SPINE_ANIMATIONNAME_WALK = "walk";
    public const string SPINE_ANIMATIONNAME_RUN = "run";
    public const string SPINE_ANIMATIONNAME_DIE = "die";
    public const string SPINE_ANIMATIONNAME_DIE_NOFADE = "dieNoFade";
    public const string SPINE_ANIMATIONNAME_PREDEATH_FORDIALOGUE = "preDeath";
    public const string SPINE_ANIMATIONNAME_FORM_CHANGE_WAKE_UP = "formChangeWakeUp";
    public const string SPINE_ANIMATIONNAME_BLINK = "faceBlink";
    public const string SPINE_ANIMATIONNAME_BLINK_ANGRY = "faceBlinkAngry";
    public const string SPINE_ANIMATIONNAME_FACEDEAD = "faceDead";
    public const string SPINE_ANIMATIONNAME_PLAYER_ROLL = "leap";
    public const int SPINE_ANIMATIONNAME_VISUALNOVEL_SCOPE_TRACK_INDEX = 2;
    public const string SPINE_ANIMATIONNAME_VISUALNOVEL_SCOPE_TALKING = "scope_Talking";
    public const string SPINE_ANIMATIONNAME_VISUALNOVEL_SCOPE_BACKGROUND = "scope_Background";

    /// <summary>
    /// anim_HandleEvent compares these names against e.Data.Name with ordinary string equality, so
    /// they must match the event names authored in the Spine data exactly, including case.
    /// </summary>
    public const string SPINE_EVENT_DEATHFINISHED = "deathFinished";
    public const string SPINE_EVENT_FOOTSTEP = "fs";
    public const string SPINE_EVENT_FORMCHANGEFINISHED = "formChangeFinished";
    public const string SPINE_EVENT_FOOTSTEP_ALTERNATIVE = "fsFly";
    public const string SPINE_EVENT_PARTICLECONTAINER_PLAY = "particle";
    public const string SPINE_EVENT_BATTLE_MISSLE = "battle_Missle";
    public const string SPINE_EVENT_BATTLE_WALKBACK = "battle_WalkBack";

    //lots of the variable names are shortened - always check in CTRL+F what a variable name means (its not obvious enough -> i.e. KY is 'key' and NOT KeyY of a vector)

    [NonSerialized] public bool mIsActive = true;
    /// <summary>
    /// Holds the facing value: flip_Set targets 1 for left and -1 for right, and flip_Update writes
    /// -1 * mFlip_OriginalXScale * current into the x scale. With an original scale of 0.5, a
    /// current of 1 gives -0.5 (mirrored), -1 gives 0.5, and values in between pass through zero
    /// while turning.
    /// </summary>
    [NonSerialized] public cPercChanger mPercChanger_Flip = new cPercChanger(-1, 10, 0);    //this gets affected by the ff: affecting the sideScrolling - movement sync, punch sync, AI attack move direction
    /// <summary>
    /// Tilt value fed by flip_RotateY, which clamps its target to the range -1 to 1; flip_Update
    /// multiplies it with the flip value into the z component of the flip transform's rotation.
    /// </summary>
    [NonSerialized] public cPercChanger mPercChanger_RotateY = new cPercChanger(0, 5, 0);    //this gets affected by the ff: ONLY AFFECTS THE ANGLE OF THE SPRITE
    /// <summary>
    /// Captured from mFlipTransform in initFromJustSpawned, so flipping multiplies against the
    /// prefab's own x scale rather than assuming 1.
    /// </summary>
    float mFlip_OriginalXScale = 1;
    /// <summary>
    /// Current hit points; taken from the placeholder's mCurrentHP on placeholder binding, set to
    /// mStatTHP for entity types and creature parties, and to mStatTHP * recoverAmountIn on
    /// respawn.
    /// </summary>
    [NonSerialized] public float mStatHP_ = 100;
    public float mStatTHP = 100;
    [NonSerialized] public bool mLegitimateKill = true; //if this doesnt get kill through attacks etc, but instead is killed through method calls that is for code reasons - then mLegitimateKill == FALSE. For example when the day ends and we kill all existing entities.
    public float mMovementSpeed = 1;
    public float mAI_TargetFindRange = 1;
    public float mAI_TargetWalkTowardsRange = 1;
    public float mAI_WanderRange = 1;
    public float mAI_TargetFindChance = 1;

    //per-entity randomisation - very important, makes them NOT look formula
    [NonSerialized] public float mRandomSpeedVariationMult = 1;

    //Scale and other vars
    [NonSerialized] public float mScale_Overall = 1;
    /// <summary>
    /// Set by scale_SetOverall only when setAsMovementSpeedToo is passed, and multiplied into both
    /// the player and the non-player speed formulas, so a creature scaled to 1.5 also moves 1.5
    /// times as fast.
    /// </summary>
    [NonSerialized] public float mScale_MovementSpeedMult = 1;
    /// <summary>
    /// recalc_Entity resets this to 1, and each TYPE_MOVEMENT buff adds to it with a floor of 0.05;
    /// both speed formulas cap it at 1.5 when reading it, so a value of 2 still moves at 1.5 times.
    /// </summary>
    [NonSerialized] public float mBuff_MovementSpeed = 1;
    /// <summary>
    /// Starts at 1 in recalc_Entity and each active status adds its mEntityAlphaMod; the sum is
    /// clamped to 0..1 before it is written to the skeleton's alpha.
    /// </summary>
    [NonSerialized] public float mSkeletonAlphaVal = 1;

    // WIP
    [NonSerialized] public cPercChanger m_ColorFlicker_PercChanger = new cPercChanger(0, 1, 0);
    /// <summary>
    /// Airborne countdown used by animation_SetMoving: it is set to 0 on a jump, refilled to
    /// FLEWFIE_FALL_ANIM_DELAY while grounded and decreased while in the air. The fall or jump
    /// animation only plays once it reaches 0 or below, and a coyote jump is allowed while it is
    /// still at least FLEWFIE_FALL_ANIM_DELAY_CAYOTE.
    /// </summary>
    public float m_Flewfie_FallAnimDelay = 0.2f;

    /// <summary>
    /// Randomised per object in initFromJustSpawned so that entities of the same type do not move
    /// in lockstep.
    /// </summary>
    [NonSerialized] public float m_AI_MoveTowardsTarget_DistanceMult = 1.0f;
    [NonSerialized] public float m_AI_MovemovementSpeedMult = 1.0f;

    /// <summary>
    /// just finished initialising the game object - this is the only place varables should be set when empty - pvp saving can then over-ride them
    /// </summary>
    public bool initFromJustSpawned(bool setInactive = true)
    {
        // Rolled in initFromJustSpawned rather than in the bind methods, so an object reused
        // through container_FindFree keeps the values it got when first created. Example:
        // 0.7..1.24 gives a distance factor of, say, 0.9, and 0.8..1.10 gives a speed factor of,
        // say, 1.05.
        m_AI_MoveTowardsTarget_DistanceMult = cUtil.randomFloat(0.7f, 1.24f);
        m_AI_MovemovementSpeedMult = cUtil.randomFloat(0.8f, 1.10f);

        // Runs for every object passed through this method, player entities from
        // container_SpawnNew_AsPlayer included; hard mode takes precedence when both mode flags
        // are set.
        if (cGameSettings.MODE_HARDMODE)
        {
            cBalance.HardMode_InitEnemy(this);
        }
        else if (cGameSettings.MODE_EASYMODE)
        {
            cBalance.EasyMode_InitEnemy(this);
        }

        mAllShaderHelper = this.GetComponent<cAllShaderHelper>();

        // mSortingGroup is a public serialized field, so a value linked in the inspector is kept
        // and GetComponent is only the fallback.
        if (mSortingGroup == null)
        {
            mSortingGroup = this.GetComponent<SortingGroup>();
        }


        // resetFromRespawn restores this scale, while initFromNewData forces the scale to one
        // instead.
        mOriginalScale = transform.localScale;

        // The spawn position becomes the wander origin; nothing in this class moves it afterwards.
        mAI_Wander_OriginalPosition = transform.position;

        // anim_HandleEvent is handed to the helper as the event callback, so every Spine event
        // fired on this skeleton comes back into anim_HandleEvent. Without a linked spine
        // transform, mSpineHelper stays null, and most animation methods then do nothing.
        if (mTransform_SpineAnimation != null)
        {
            mSpineHelper = new cSpineHelper(
            mTransform_SpineAnimation.GetComponent<SkeletonAnimation>(),
            anim_HandleEvent
            );
        }

        // The flip target falls back to the spine helper's GameObject, so a prefab must link
        // either mFlipTransform or mTransform_SpineAnimation for this to resolve.
        if (mFlipTransform == null)
        {
            mFlipTransform = mSpineHelper.mGameObject.transform;
        }

        // Read after the fallback above so that the original scale belongs to the transform that
        // flip_Update will actually rewrite.
        mFlip_OriginalXScale = mFlipTransform.localScale.x;


        // Only searched when the setting asks for bars at the GameObject and nothing was linked in
        // the inspector.
        if (cGameSettings.GUI_MAPHPBAR_SPAWN_AT_GAMEOBJECT && mHPBarLocation == null)
        {
            if (transform.childCount > CHILDINDEX_HPBAR)
            {
                mHPBarLocation = this.transform.GetChild(CHILDINDEX_HPBAR);
            }
        }

        mRigidbody2D = this.GetComponent<Rigidbody2D>();
        mCollider = this.GetComponent<Collider2D>();

        // A zero offset is stored when there is no collider, so later code can read the original
        // offset without a null check.
        mCollider_OriginalOffset = (mCollider != null) ? mCollider.offset : Vector2.zero;


        mLinkedEntityType = gameObject.GetComponent<cEntityType>();

        // Deactivating here runs the full setActive(false) path once, which also sets
        // mIsActive_HasBeenSetYet so later calls with an unchanged value return early.
        // mRigidbody2D is cached above first because setActive(true) writes its velocity.
        if (setInactive)
        {
            setActive(false);
        }



        // Requires a cEntityType component on the same GameObject, since its mEntityType selects
        // the entity data and the data's faction is copied back onto it.
        mEntityData = DBEntity.getSafe(mLinkedEntityType.mEntityType);
        mLinkedEntityType.mCurrentFaction = mEntityData.mFaction;


        // Inits the npc particles (currently only the bats on microdungeon's advanceRoom)
        if (m_ParticleContainer != null)
        {
            // One slot per child of the particle container; a child without a cEntityParticle
            // leaves a null slot, which ParticleContainer_Play skips.
            m_EnityParticle = new cEntityParticle[m_ParticleContainer.childCount];
            for (int i = 0; i < m_EnityParticle.Length; i++)
            {
                m_EnityParticle[i] = m_ParticleContainer.GetChild(i).GetComponent<cEntityParticle>();
            }
        }

        // Always returns true; there is no failure path that returns false.
        return true;

    }

    /// <summary>
    /// Binds fresh data to this object through one of three branches: a placeholder, a creature
    /// party, or neither, which is the path setAsPlayer takes with a null placeholder. Shared steps
    /// then apply the init animation, skins, death poses, the HP bar, naming and recalculation.
    /// </summary>
    public bool initFromNewData(cEntityPlaceholder placeholderIn, bool setActiveNow, bool isCreatureParty = false)
    {
        mLinkedPlaceholder = placeholderIn;
        if (setActiveNow) { setActive(true); }

        // Clears AI targets, paths, automove, projectiles, the HP bar and any status extension
        // still attached, before the placeholder's own data is copied in below.
        resetGenericValuesFromInit();

        transform.localScale = Vector3.one; //set to 1 if the entity has successfully killed another and grown to a monster


        if (mLinkedPlaceholder != null)
        {
            mLegitimateKill = placeholderIn.mLegitimateKill;
            mCreaturePartyData = null;

            // Back-link used by setActive(false), which only clears it when it still points at
            // this entity.
            mLinkedPlaceholder.mLinkedEntity = this;

            mEntityData = mLinkedPlaceholder.mEntityData;
            // The placeholder branch starts from the entity data's default AI subroutine, after
            // resetGenericValuesFromInit has set it to 0.
            mAI_SubRoutine = mEntityData.mAISubRoutineDefault;

            mMapPosition = mLinkedPlaceholder.mMapPosition;

            // Fills in a missing faction on the placeholder so that getFaction, which reads
            // mCurrentFaction from the placeholder, does not return null for this entity.
            if (mLinkedPlaceholder.mCurrentFaction == null)
            {
                mLinkedPlaceholder.mCurrentFaction = mEntityData.mFaction;
            }

            transform.position = (Vector3)mMapPosition.getUnityPosition();
            // footPosition_Set only records anything on the first call in the object's lifetime;
            // later binds return early.
            footPosition_Set();
            setSortingOrder();
            // HP is read from the placeholder, so damage taken before the entity went out of scope
            // is still there when it comes back.
            mStatHP_ = mLinkedPlaceholder.mCurrentHP;

            mIsDead = false;

            // Re-rolled per bind; a roll of 0.95 makes this entity 5% slower in
            // getMovementSpeed_NonPlayer.
            mRandomSpeedVariationMult = cUtil.randomFloat(0.9f, 1);

            // The status extension belongs to the placeholder and is shared with whichever entity
            // is bound to it; it is re-linked here and its visual objects are parented back under
            // this entity. setActive(false) unparents them and drops this reference, while the
            // placeholder keeps the extension.
            mExtension_Status = placeholderIn.mExtension_Status;
            if (mExtension_Status != null)
            {
                mExtension_Status.setLinkedEntity(this);
                mExtension_Status.respawnAndParentAllGameObjects_FromEntityInScope();
            }
        }
        else if (isCreatureParty)
        {
            // The creature party branch relies on mEntityData and mMapPosition already being set
            // on this object, as setAsCreatureParty and initFromJustSpawned do; it starts at full
            // HP with no speed variation and no statuses.
            mAI_SubRoutine = mEntityData.mAISubRoutineDefault;
            transform.position = (Vector3)mMapPosition.getUnityPosition();
            footPosition_Set();
            setSortingOrder();
            mStatHP_ = mStatTHP;

            mIsDead = false;
            mRandomSpeedVariationMult = 1;
            mExtension_Status = null;

        }
        else
        {
            // Reached by setAsPlayer: the skeleton is only shown while in the main menu, and
            // statuses are cleared without a GUI sync.
            mCreaturePartyData = null;

            spine_SetVisible(cCore.isInMainMenu());


            status_Reset_DontRecalcEntity(false);

            footPosition_Set();
        }

        if (mEntityData != null)
        {
            if (mEntityData.mSpineAnim_OnInit != null)
            {
                // The init animation plays on every bind; the death animation methods stop its
                // tracks before playing a death pose.
                mEntityData.mSpineAnim_OnInit.play(mSpineHelper);
            }


            if (mEntityData.mSpineSkinName_Base != null)
            {
                mSpineHelper.setSkin(ref mEntityData.mSpineSkinName_Base);
            }


            // A placeholder in STATE_DEAD is shown at the end of its death animation, since
            // skipToEnd is true, so a dead character appears already lying dead. Characters that
            // can be revived use dieNoFade and the others use die.
            if (placeholderIn != null && placeholderIn.mCharacterData != null)
            {
                if (placeholderIn.mCurrentState == cEntityPlaceholder.STATE_DEAD)
                {
                    if (placeholderIn.mCharacterData.mDeath_CanBeRevived)
                    {
                        animation_SetDead_CanBeRevived(true, true);
                    }
                    else
                    {
                        animation_SetDead(true, true);
                    }
                    mIsDead = true;
                }


                if (mEntityData == placeholderIn.mCharacterData.mEntityData) //this is needed for  the 'during day death' stuff. we had multiple sprites for the 'day death' example i.e. dad and daddead
                {
                    DBEntity.mInstance.applySkinColor_NPC(this, placeholderIn.mCharacterData.mSkinColorIndex);



                    // Only the first skin source found is applied: the character's own override,
                    // then the entity data's human NPC skin, then its manual skin.
                    if (placeholderIn.mCharacterData.mSpineHumanNPCSkinOverride_CanBeNull != null)
                    {
                        placeholderIn.mCharacterData.mSpineHumanNPCSkinOverride_CanBeNull.applyManualSkin(mEntityData.mSpine_HumanNPCSkin, mSpineHelper);
                    }
                    else if (mEntityData.mSpine_HumanNPCSkin != null)
                    {
                        mEntityData.mSpine_HumanNPCSkin.applyManualSkin_DontCallFromOverride(mSpineHelper);
                    }
                    else if (mEntityData.mSpine_ManualSkin != null)
                    {
                        mEntityData.mSpine_ManualSkin.applyManualSkin(mSpineHelper);
                    }
                }
            }
            else
            {
                // Without character data, the same order is used minus the character override.
                if (mEntityData.mSpine_HumanNPCSkin != null)
                {
                    mEntityData.mSpine_HumanNPCSkin.applyManualSkin_DontCallFromOverride(mSpineHelper); //always sync when appropriate
                }
                else if (mEntityData.mSpine_ManualSkin != null)
                {
                    mEntityData.mSpine_ManualSkin.applyManualSkin(mSpineHelper); //always sync when appropriate
                }
            }

            // Skipped when the creature has no name, meaning an empty string.
            if (mCreaturePartyData != null && mCreaturePartyData.mName != "")
            {
                entityName_SyncToCreatureName();
            }


            // A dead player is put back in the revivable death pose at its final frame.
            if (mPlayerData != null)
            {
                if (mIsDead)
                {
                    animation_SetDead_CanBeRevived(true,true); //spawn it in same death position as we left it           
                }

            }

        }



        // Stays true until the first non-player AI fixed update clears it, so AI code can tell
        // apart the first tick after a bind.
        mAI_HasJUSTComeIntoScope = true;

        // The floating bar is shown only for damaged players; a player at 40 of 100 HP gets the
        // bar at those values at once, while a player at full HP and every non-player have it
        // hidden.
        if (mStatHP_ < mStatTHP && mPlayerData != null)
        {
            if (mMapHPBar != null)
            {
                mMapHPBar.setActive(true).set_Immediate(mStatHP_, mStatTHP);
            }
        }
        else
        {
            mapHPBar_Remove(); //If we are out of scope we are deleting the hp bar 
        }

        if (mLinkedPlaceholder != null)
        {
            if (mLinkedPlaceholder.mSummon_IsASummon)
            {
                entityName_SyncAsSummon();
            }


            if (mLinkedPlaceholder.mIsRandomMiniBoss)
            {
                entityName_SyncAsRandomMiniBoss();
            }


            // Recalculation runs after the placeholder's status extension has been re-linked
            // above, so buffs from statuses that persisted out of scope apply again; the GUI is
            // not resynced.
            recalc_Entity(false);

            //tempory code : sublevel  orders  all enemies go behind the player
            if (mEntityData.mAIType == (int)cAIManagerTQ.aiType.passengerPlaceHolder) //shouldnt even be calling this in that situation, we hsoild really just call set type from ai type!
            {
                // Passenger placeholders are moved to the entity sorting layer instead of keeping
                // whatever layer they had.
                setSortingLayer(cGameSettings.SORTINGORDER_ID_ENTITY);
            }

        }


        return true;
    }

    /// <summary>
    /// Binds an entity placed inline in the scene to its cEntityType. The first spawn records the
    /// placement as the spawn point, and later calls move the object back to that point.
    /// </summary>
    public bool initFromNewData_EntityType(cEntityType entityTypeIn, bool setActiveNow, bool isFirstTimeSpawning = true)
    {
        mLinkedEntityType = entityTypeIn;
        // When isFirstTimeSpawning is false, the object returns to the recorded point, which acts
        // as this entity type's respawn position.
        if (isFirstTimeSpawning)
        {
            entityTypeIn.mInitialSpawnPoint = this.transform.position;
        }
        else
        {
            transform.position = entityTypeIn.mInitialSpawnPoint;
        }
        if (setActiveNow) { setActive(true); }

        resetGenericValuesFromInit();

        // The entity type provides its own HP bar, which starts hidden.
        if (entityTypeIn != null && entityTypeIn.mMapHPBar != null)
        {
            mMapHPBar = entityTypeIn.mMapHPBar;
            mMapHPBar.setActive(false);
        }

        if (entityTypeIn != null)
        {
            // Back-link so the entity type can reach the entity generated for it.
            entityTypeIn.mGeneratedEntity = this;

            mEntityData = DBEntity.getSafe(entityTypeIn.mEntityType);
            mAI_SubRoutine = mEntityData.mAISubRoutineDefault;
            entityTypeIn.mCurrentFaction = mEntityData.mFaction;


            // For character types, the character data is first read with getSafe here and then
            // read again with DBCharacter.get below.
            if (entityTypeIn is cEntityType_Character)
            {
                entityTypeIn.mCharacterData = DBCharacter.getSafe((entityTypeIn as cEntityType_Character).mCharacterType);
            }

            footPosition_Set();
            setSortingOrder();
            mStatHP_ = mStatTHP;

            mIsDead = false;

            mRandomSpeedVariationMult = cUtil.randomFloat(0.9f, 1);

            // The turret is enabled and its rotation speed scaled from the entity data: a
            // mTurretSpeed of 0.5 gives 300 * 0.5 = 150.
            if (entityTypeIn.mTurret != null)
            {
                entityTypeIn.mTurret.setActive(true, true);
                entityTypeIn.mTurret.mPercChanger_Rotation.mSpeed = 300 * mEntityData.mTurretSpeed;
            }
        }


        if (entityTypeIn is cEntityType_Character)
        {
            // The second read also links the character data back to this entity type when the
            // lookup succeeds, so lookups can go from the character to the scene object.
            entityTypeIn.mCharacterData = DBCharacter.get((entityTypeIn as cEntityType_Character).mCharacterType);

            if (entityTypeIn.mCharacterData != null)
            {
                entityTypeIn.mCharacterData.mLinkedEntityType = entityTypeIn;
            }
        }

        mAI_HasJUSTComeIntoScope = true;

        if (mEntityData != null && mEntityData.mSpineAnim_OnInit != null)
        {
            mEntityData.mSpineAnim_OnInit.play(mSpineHelper);
        }


        // Unlike setSortingOrder, this sets the order from the y position in any level type; it
        // requires mSortingGroup to be present.
        mSortingGroup.sortingOrder = cUtil.calcSortingOrderFromUnityPosition(transform.position.y);
        // FixedUpdate does nothing until this flag is true.
        mHasBeenInit = true;

        return true;
    }

    /// <summary>
    /// Returns the object to a neutral state before new data is bound. It clears mount riding, the
    /// path-finding tile cache, animations and interrupt tracks, movement, waypoints, parented
    /// projectiles, AI targets and attack data, automove, the HP bar and statuses.
    /// </summary>
    public void resetGenericValuesFromInit()
    {
        mIsMountAndBeingRiddenOn = false;

        mPathFinding_LastCheckedTilePosX = 0;
        mPathFinding_LastCheckedTilePosY = 0;

        animation_Reset();
        mIsFalling = false;

        mLegitimateKill = true;
        mDeleteLinkedPlaceholderOnSetActiveFalse = false;

        if (mSpineHelper != null)
        {
            // Interrupt tracks are cleared before animation_SetMoving(0) so the idle animation on
            // track 0 is not left under an old overlay.
            mSpineHelper.reset_InteruptTrack_All();
        }


        animation_SetMoving(0);
        waypoint_Discard();
        parentedProjectile_RemoveAll();

        // The attacking flag is cleared before flip_Set below, because flip_Set ignores requests
        // while it is true.
        mAI_IsAttacking = false;
        mAI_IsLeaping = false;
        // Sets the flip target to facing left (1) without snapping; flip_Update reaches it over
        // the next ticks.
        flip_Set(true);
        flip_RotateY_Reset();
        mAI_SubRoutine = 0;
        mAI_CombatTarget = null;
        mAI_FollowTarget = null;
        mAI_WanderPosition = null;
        mAI_AttackCurrentData = null;

        pathFinding_Remove();
        automove_Delete();
        animation_Reset();
        mIsFalling = false;

        mLegitimateKill = true;

        waypoint_Discard();
        parentedProjectile_RemoveAll();
        mAI_IsAttacking = false;
        mAI_IsLeaping = false;
        mIsFalling = false;

        mAI_CombatTarget = null;
        mAI_FollowTarget = null;
        mAI_WanderPosition = null;
        mAI_IsAttacking = false;
        mAI_IsLeaping = false;
        mAI_AttackCurrentData = null;

        mapHPBar_Remove();
        // Clears statuses on the currently attached extension without touching the GUI.
        status_Reset_DontRecalcEntity(false);
    }
    #endregion


    /// <summary>
    /// THIS RETURNS A nulLISH RESULT AND WE MAKE THE YOU AND WHETHER IT SUCCSSED.
    /// </summary>
    public bool getMoreIndepthData(out cMoreIndepthData mod)
    {
        // Player data is tried first and party member data second; the parameterless overload
        // below checks them in the opposite order.
        mod = mPlayerData;
        if (mod == null)
        {
            if (this is cEntityType_PartyMember)
            {
                mod = (this as cEntityType_PartyMember).m_LinkedPartyMemberData;
            }
        }

        // True exactly when one of the two sources yielded a value.
        return mod != null ? true : false;
    }


    /// <summary>
    /// THIS RETURNS A NULLABLE RESULT - MAKE SURE YOU CHECK FOR NULL BEFORE YOU USE IT.
    /// </summary>
    public cMoreIndepthData getMoreIndepthData()
    {

        // A party member entity returns its linked data here even if mPlayerData is also set.
        if (this is cEntityType_PartyMember)
        {
            return (this as cEntityType_PartyMember).m_LinkedPartyMemberData;
        }

        return mPlayerData;
    }


    /// <summary>
    /// Living flying enemies ignore gravity, while dead ones fall. Top-down levels have no gravity
    /// for anyone, and otherwise gravity applies unless the entity is mounted. Requires
    /// cLevelManager.mCurrentLevelData to be set when the first check does not return.
    /// </summary>
    public bool affectedByGravity()
    {
        //DEAD BODIESH SHOULD FALL ANYWAY!!!! IE. JUMPING ON HEADS
        if (mAI_Type == cAIManagerTQ.aiType.enemyFlying && mIsDead == false)
        {
            return (false);
        }
        else if (cLevelManager.mCurrentLevelData.isTopdown())
        {

            return (false);
        }
        return !isInMount();
    }


    public void setLegitimateKill_False()
    {
        // Also written to the placeholder because initFromNewData copies the placeholder's value
        // back onto the entity, so the flag survives a rebind.
        mLegitimateKill = false;

        if (mLinkedPlaceholder != null)
        {
            mLinkedPlaceholder.mLegitimateKill = false;
        }
    }

    public int getLevel_NPC()
    {
        if (mCreaturePartyData == null)
        {
            // Creature party level takes precedence over the entity data level.
            return mEntityData.mLevel;
        }
        return mCreaturePartyData.mLevel;
    }

    /// <summary>
    /// The placeholder takes precedence; the entity type only receives the state when there is no
    /// placeholder.
    /// </summary>
    public void setPlaceholderState(int stateIn)
    {
        if (mLinkedPlaceholder != null)
        {
            mLinkedPlaceholder.setState(stateIn);
        }
        else if (mLinkedEntityType != null)
        {
            mLinkedEntityType.setState(stateIn);
        }
    }

    public int getPlaceholderState()
    {
        if (mLinkedPlaceholder != null)
        {
            return mLinkedPlaceholder.mCurrentState;
        }
        // Returns 0 for any entity without a placeholder, even when an entity type is linked.
        return 0;
    }


    /// <summary>
    /// Returns true if we keep this spawned permanently on 2D RPG map - regardless of horde mode or mult windows mode. For things such as player, nodes, pet in the future etc
    /// ***** When visiting these stages in the release build, all these things MUST be kept spawned on ALL levels for every play mode (if we are say in a 2d rpg level that doesnt have the HM isnt open, we still need the npcParty to spawn cuz player can come back through stages/portals later whenever they want etc etc)*****/
    /// </summary>
    public bool shouldBePermanentlyOnMap_2DRPG()
    {
        // True for creature party members and players, which are the two kinds
        // setActive_FalseIfNotPlayerOrCreatureParty also keeps active.
        return (mCreaturePartyData != null || mPlayerData != null) ? true : false;
    }

    public bool hasStatus(cStatusData s)
    {
        // mHasStatus is indexed by the status data's database index; without an extension the
        // answer is false.
        return (mExtension_Status != null && mExtension_Status.mHasStatus[s.mIndexInDatabase] == true) ? true : false;
    }

    public int getAIType()
    {
        // A character's resolved AI type overrides the entity data's AI type.
        if (mLinkedPlaceholder != null && mLinkedPlaceholder.mCharacterData != null)
        {
            return mLinkedPlaceholder.mCharacterData.mResolvedAIType;
        }
        return mEntityData.mAIType;
    }

    /// <summary>
    /// Precedence: the creature party's faction, then the placeholder character's faction override,
    /// then the placeholder's current faction, then the same two steps on the entity type, and
    /// finally the entity data's faction.
    /// </summary>
    public cFactionData getFaction()
    {
        //we actually dont keep track of this on the enntity, its tracks on the placeholder or placeholder
        if (mCreaturePartyData != null)
        {
            return mCreaturePartyData.mFaction;
        }
        else if (mLinkedPlaceholder != null)
        {
            if (mLinkedPlaceholder.mCharacterData != null && mLinkedPlaceholder.mCharacterData.mFactionOverride != null)
            {
                return mLinkedPlaceholder.mCharacterData.mFactionOverride;
            }

            return mLinkedPlaceholder.mCurrentFaction;
        }
        else if (mLinkedEntityType != null)
        {
            if (mLinkedEntityType.mCharacterData != null && mLinkedEntityType.mCharacterData.mFactionOverride != null)
            {
                return mLinkedEntityType.mCharacterData.mFactionOverride;
            }

            return mLinkedEntityType.mCurrentFaction;
        }

        return mEntityData.mFaction; //If crash, we gotta cahnge this to a nullable check, and default to formula read. Why? On the entity rabbit, it doesnt have one. CharacterData only exists on the place holder not the actual entity
    }

    /// <summary>
    /// Same precedence as getFaction, but a null faction answers false instead of being
    /// dereferenced. A creature party with no faction falls through to the placeholder checks
    /// rather than stopping.
    /// </summary>
    public bool getFaction_IsImmortal()
    {

        //we actually dont keep track of this on the enntity, its tracks on the placeholder or placeholder
        if (mCreaturePartyData != null && mCreaturePartyData.mFaction != null)
        {
            return mCreaturePartyData.mFaction.mIsImmortal;
        }
        else if (mLinkedPlaceholder != null)
        {
            if (mLinkedPlaceholder.mCharacterData != null && mLinkedPlaceholder.mCharacterData.mFactionOverride != null)
            {
                return mLinkedPlaceholder.mCharacterData.mFactionOverride.mIsImmortal;
            }


            return mLinkedPlaceholder.mCurrentFaction == null ? false : mLinkedPlaceholder.mCurrentFaction.mIsImmortal;
        }
        else if (mLinkedEntityType != null)
        {
            if (mLinkedEntityType.mCharacterData != null && mLinkedEntityType.mCharacterData.mFactionOverride != null)
            {
                return mLinkedEntityType.mCharacterData.mFactionOverride.mIsImmortal;
            }

            return mLinkedEntityType.mCurrentFaction == null ? false : mLinkedEntityType.mCurrentFaction.mIsImmortal;
        }

        return mEntityData.mFaction == null ? false : mEntityData.mFaction.mIsImmortal; //If crash, we gotta cahnge this to a nullable check, and default to formula read. Why? On the entity rabbit, it doesnt have one. CharacterData only exists on the place holder not the actual entity
    }

    /// <summary>
    /// Clears movement and AI targets after a teleport so nothing keeps steering towards the old
    /// location. The combat target goes through cAIManagerTQ.setCombatTarget rather than a direct
    /// assignment.
    /// </summary>
    public void resetFromJustTeleported(bool resetInteruptTrack = true)
    {
        automove_Delete();


        if (mSpineHelper != null)
        {
            if (resetInteruptTrack)
            {
                mSpineHelper.reset_InteruptTrack_All();
            }

            // Dead entities keep their death pose instead of being set to idle.
            if (mIsDead == false)
            {
                animation_SetMoving(0);
            }
        }


        if (mControlledByPlayer != null)
        {
            // Held movement and combat input on a controlling player is dropped too.
            mControlledByPlayer.mInputManager_Mem.reset_MovementAndCombatOnly();
        }


        cAIManagerTQ.setCombatTarget(this, null);
        mAI_FollowTarget = null;
        mAI_WanderPosition = null;
        mAI_IsAttacking = false;
        mAI_IsLeaping = false;
        mAI_AttackCurrentData = null;

        pathFinding_Remove();
        waypoint_Discard();

        // Sets only the tilt target to level; flip_Update eases it there.
        flip_RotateY(0);

        setRigidbyVelocityZero();
        setSortingOrder();

    }

    /// <summary>
    /// Restores scale, clears movement, AI and statuses (with a GUI sync), and refills HP to a
    /// fraction of the total. Example: mStatTHP 120 with recoverAmountIn 0.5 gives 60 HP.
    /// </summary>
    public void resetFromRespawn(float recoverAmountIn = 1)
    {
        transform.localScale = mOriginalScale;

        automove_Delete();


        if (mSpineHelper != null)
        {
            // The idle animation is applied even if the entity was dead, since mIsDead is only
            // cleared further down.
            mSpineHelper.reset_InteruptTrack_All();

            animation_SetMoving(0);
        }


        mAI_CombatTarget = null;
        mAI_FollowTarget = null;
        mAI_WanderPosition = null;
        mAI_IsAttacking = false;
        mAI_IsLeaping = false;
        mAI_AttackCurrentData = null;

        status_Reset_DontRecalcEntity(true);
        pathFinding_Remove();
        waypoint_Discard();
        setRigidbyVelocityZero();
        setSortingOrder();


        mIsDead = false;
        mStatHP_ = mStatTHP * recoverAmountIn;

    }

    /// <summary>
    /// returns if the owned object is active
    /// </summary>
    public bool isOK(bool includeDeath = true)
    {
        // The checks run in order: inactive, dead (unless includeDeath is false), falling, then a
        // map or stage change in progress; any of these makes the entity unusable for this tick.
        if (mIsActive == false) { return false; }


        if (mIsDead && includeDeath) { return false; }

        if (mIsFalling) { return false; }

        if (cUtil.isChangingMapOrStage()) { return false; }

        return true;
    }

    public bool isInMount()
    {
        return (mExtension_Mount != null && mExtension_Mount.mCurrentMount != null) ? true : false;
    }

    public bool isInMountAndReadyToMove()
    {

        // Only MOUNTSTATE_ACTIVE counts as ready to move, while isInMount_MountCanAutomoveMove
        // below also accepts MOUNTSTATE_EXITING.
        return (mExtension_Mount != null && mExtension_Mount.mCurrentMount != null &&
            (mExtension_Mount.mState == cEntityExtension_Mount.MOUNTSTATE_ACTIVE)) ?
            true : false;

    }

    public bool isInMount_MountCanAutomoveMove()
    {

        return (mExtension_Mount != null && mExtension_Mount.mCurrentMount != null &&
            (mExtension_Mount.mState == cEntityExtension_Mount.MOUNTSTATE_EXITING || mExtension_Mount.mState == cEntityExtension_Mount.MOUNTSTATE_ACTIVE)) ?
            true : false;

    }

    /// <summary>
    /// Player entities use only respawn protection and the not-yet-unlocked waiting state and skip
    /// every other rule. Doors, passenger placeholders, inline characters, the boss waiting for
    /// dialogue and mount transitions are always immortal.
    /// </summary>
    public bool isImmortal()
    {
        if (mPlayerData != null)
        {
            // Any positive mImmortalAfterRespawn makes the player immortal, so a remaining value
            // of 0.5 returns true and exactly 0 does not.
            return (mPlayerData.mImmortalAfterRespawn > 0 || mPlayerData.mPlayerState == cPlayerData.STATE_WAITING_ON_MAP_NOTUNLOCKEDYET) ? true : false;
        }
        else if (mEntityData.mAIType == (int)cAIManagerTQ.aiType.door)
        {
            return true;
        }
        else if (mEntityData.mAIType == (int)cAIManagerTQ.aiType.passengerPlaceHolder)
        {
            return true;
        }
        else
        {
            if (this is cEntityType_Character)
            {
                return true;
            }

            // A boss waiting for dialogue is immortal until its subroutine changes.
            if (mAI_SubRoutine == cAIManagerTQ.SUBROUTINE_ENEMY_BOSS_IMMORTAL_WAITINGFORDIALOGUE)
            {
                return true;
            }

            if (mExtension_Mount != null && mExtension_Mount.isEnteringOrExitingOrStartingUp())
            {
                return true;
            }


            // Faction immortality is checked last, so the cheaper entity-specific checks above
            // answer first.
            if (getFaction_IsImmortal())
            {
                return true; //this is false on all factions 'anywhere'>
            }
        }




        return false;
    }

    /// <summary>
    /// A null entity is never friendly, and two players are always friendly. A player allowed to
    /// hit friendly NPCs treats rFriendlyCharacter as hostile, checked from both sides. Everything
    /// else is decided by the factions, so both entities must resolve a non-null faction by that
    /// point.
    /// </summary>
    public bool isFriendlyWith(cEntity eIn)
    {
        if (eIn == null) { return false; }

        if (mPlayerData != null)
        {
            if (eIn.mPlayerData != null)
            {
                return true;//friendly
            }

            if (mPlayerData.mAllowHitFriendlyNPCs)
            {
                // Compares by reference against the shared rFriendlyCharacter faction object.
                if (eIn.getFaction() == DBFactionTQ.rFriendlyCharacter)
                {

                    return false;
                }
            }
        }

        if (eIn.mPlayerData != null && eIn.mPlayerData.mAllowHitFriendlyNPCs)
        {
            if (getFaction() == DBFactionTQ.rFriendlyCharacter)
            {
                return false;
            }
        }



        return getFaction().isFriendlyWith(eIn.getFaction());
    }





    /// <summary>
    ///  Returns true if attacking, or PRESSING the attack button. This is what you should be checking for player only
    /// </summary>
    public bool isAttacking_Player()
    {

        if (mControlledByPlayer != null)
        {
            // For a controlled entity, holding the combat button counts as attacking even before
            // an attack animation sets mAI_IsAttacking; getMovementSpeed_Player uses this for its
            // slowdown.
            return (mAI_IsAttacking || mControlledByPlayer.mInputManager_Mem.mCombatPressed) ? true : false;
        }

        return mAI_IsAttacking;
    }

    public void setSortingOrder_Manual(int valIn)
    {
        // In top-down levels the fixed update calls setSortingOrder every tick, so a manual value
        // only lasts until then for an active entity.
        mSortingGroup.sortingOrder = valIn;
    }

    public void setLastKnownSafePositionAsCurrent()
    {
        if (mPlayerData != null)
        {
            mPlayerData.mLastKnownSafePosition.set(mMapPosition);
        }
    }

    public bool isInCombat()
    {
        // Active and either holding a combat target or mid-attack.
        return (mIsActive && (mAI_CombatTarget != null || mAI_IsAttacking) ? true : false);
    }

    public void setActive_FalseIfNotPlayerOrCreatureParty(bool resetOtherExtensionsIfPlayer)
    {
        // Players and creature party members stay active; at most their automove is dropped.
        if (mPlayerData == null && mCreaturePartyData == null)
        {
            setActive(false);
        }
        else
        {
            if (resetOtherExtensionsIfPlayer)
            {
                automove_Delete();
            }
        }
    }

    /// <summary>
    /// After the first call, a request equal to the current state returns at once. The first call
    /// always runs in full because mIsActive_HasBeenSetYet starts false. Every real change also
    /// zeroes mDeathBackupCounter, which cancels a pending fallback death call in the fixed update.
    /// </summary>
    public void setActive(bool valIn)
    {
        if (valIn == mIsActive && mIsActive_HasBeenSetYet == true)
        {
            return;
        }
        mIsActive_HasBeenSetYet = true;
        mDeathBackupCounter = 0;

        if (valIn)
        {
            mIsActive = true;

            gameObject.SetActive(true);

            if (mCoroutine_SpriteAnim != null)
            {
                // Restarted after SetActive(true) because Unity cannot start a coroutine on an
                // inactive GameObject.
                StartCoroutine(mCoroutine_SpriteAnim);
            }


            // Requires mRigidbody2D, which initFromJustSpawned caches before any activation.
            mRigidbody2D.velocity = Vector3.zero;

        }
        else
        {
            mIsActive = false;

            // The placeholder is only released if it still points at this entity, so an entity
            // that no longer owns it does not unlink the one that took it over.
            if (mLinkedPlaceholder != null && mLinkedPlaceholder.mLinkedEntity == this)
            {
                // Marks the placeholder inactive only when asked; resetGenericValuesFromInit
                // clears this request on every bind.
                if (mDeleteLinkedPlaceholderOnSetActiveFalse)
                {
                    mLinkedPlaceholder.mCurrentState = cEntityPlaceholder.STATE_INACTIVE;
                }

                mLinkedPlaceholder.mLinkedEntity = null;
            }

            mapHPBar_Remove();
            entityName_Remove();
            automove_Delete();
            parentedProjectile_RemoveAll();
            pathFinding_Remove();

            // Statuses stay with the placeholder; dropping the reference here means the next bind
            // takes the placeholder's extension again.
            if (mExtension_Status != null)
            {
                mExtension_Status.removeAndUnparentAllGameObjects_FromEntityOutOfScope();
                mExtension_Status = null;
            }

            // The GameObject is deactivated last, after every linked object has been removed or
            // detached.
            gameObject.SetActive(false);

        }
    }






    #region SORTINGGROUP
    //ORDER IN LAYER NEW STUFF
    //IF ITS BORKED - HOWEVER its not borked in the code otherwise - it sends the exact same update - so check the colliders. into the sorting group
    public void setSortingOrder(float tileOffsetYIn = 0)
    {
        // Only top-down levels sort by height; the y position is turned into an order by cUtil so
        // lower entities draw in front. tileOffsetYIn has no effect.
        if (cLevelManager.mCurrentLevelData.isTopdown())
        {
            //tileOffsetYIn is now deprecaded.
            mSortingGroup.sortingOrder = cUtil.calcSortingOrderFromUnityPosition(transform.position.y);

        }
    }

    /// <summary>
    /// When adding stuff to new areas, if order in layer looks off, try toggling this in the inspector
    /// </summary>
    public void setSortingOrder_FromEditor()
    {
        //keep this function for 'toggle each off/on'
    }

    public void setSortingLayer(int IDIn)
    {
        mSortingGroup.sortingLayerID = IDIn;
    }

    #endregion

    #region LEVEL CHANGE STUFF
    public void SetSortingTypeFromLevelChange()
    {
        // A missing level is treated as top-down. Top-down uses the top-down player layer, turns
        // the shadow on and applies the world-map visibility setting. Side-scrolling uses its own
        // layer with order 0, levels the tilt even if the rotate rule is off, and hides the
        // shadow.
        if (cLevelManager.mCurrentLevelData == null || cLevelManager.mCurrentLevelData.isTopdown())
        {
            mSortingGroup.sortingLayerID = cGameSettings.SORTINGORDER_ID_PLAYER_TOPDOWN;
            shadow_SetActive(true);

            spine_SetVisible(cGameSettings.PLAYER_SPINEVISIBLEONLEVELLOAD_WORLDMAP);
        }
        else
        {
            mSortingGroup.sortingLayerID = cGameSettings.SORTINGORDER_ID_PLAYER_SIDESCROLL;
            mSortingGroup.sortingOrder = 0;
            flip_RotateY_Reset(true);
            shadow_SetActive(false);
            spine_SetVisible(cGameSettings.PLAYER_SPINEVISIBLEONLEVELLOAD_NORMALLEVEL);
        }
    }


    /// <summary>
    /// Updated way to return this thing - always in the correct place
    /// </summary>
    public c2DSideScroller_Turret getTurret()
    {
        // The entity type's own turret wins; otherwise the turret of the current mount is used,
        // and null is returned when there is neither.
        if (mLinkedEntityType != null && mLinkedEntityType.mTurret != null)
        {
            return mLinkedEntityType.mTurret;
        }


        if (mExtension_Mount != null && mExtension_Mount.mCurrentMount != null)
        {
            return mExtension_Mount.mCurrentMount.mTurret;
        }

        return null;
    }
    #endregion

    /// <summary>
    /// Player speed is a product of factors: attacking slows it, and a roll replaces the sprint
    /// multiplier with the rolling multiplier rather than stacking with it. The buff is capped at
    /// 1.5, and level, timer, scale, mount, submerge and mount boost multipliers follow. Requires
    /// mPlayerData.
    /// </summary>
    public float getMovementSpeed_Player(float extraMultIn = 1)
    {
        if (cLevelManager.mCurrentLevelData != null)
        {
            extraMultIn *= cLevelManager.mCurrentLevelData.mEntitySpeedMult;
        }



        // Example with base speed B: not attacking, sprint 1.2, buff 2.0 capped to 1.5, and every
        // other factor 1 gives B * 1.2 * 1.5 = 1.8B.
        return cGameSettings.PLAYER_MOVEMENT_BASESPEED
            * (isAttacking_Player() == true ? cGameSettings.PLAYER_MOVEMENT_SLOWDOWNWHENATTACKINGMULT : 1)
            * (mAI_IsLeaping == true ? cGameSettings.PLAYER_MOVEMENT_WHENROLLINGMULT : mPlayerData.mSprint_CurrentMult)
            * Mathf.Min(mBuff_MovementSpeed, 1.5f)
            * extraMultIn * cGameTimer.mTimerMult_Player
            * mScale_MovementSpeedMult
            * (mExtension_Mount != null && mExtension_Mount.isReadyToMove() ? mExtension_Mount.getMountSpeedMult() : 1)
            * submerge_GetMovementMult()
            * mPlayerData.MountBoost_GetSpeedMult();
    }

    /// <summary>
    /// Non-player speed starts from a base of 4.2 and multiplies in per-entity variation, scale,
    /// mMovementSpeed, creature and level multipliers, timer, attack slowdown, capped buff and
    /// submerge.
    /// </summary>
    public float getMovementSpeed_NonPlayer(float extraMultIn = 1)
    {
        //for creature party
        if (mCreaturePartyData != null)
        {
            extraMultIn *= cFormulaManagerTQ.creature_MovementSpeedMult(mCreaturePartyData);
        }

        if (cLevelManager.mCurrentLevelData != null)
        {
            extraMultIn *= cLevelManager.mCurrentLevelData.mEntitySpeedMult;
        }


        // Creature party members use the player timer and others use the generic one. Example:
        // variation 0.95, mMovementSpeed 1, attacking, and every other factor 1 gives 4.2 * 0.95 *
        // 0.8 = 3.192.
        return 4.2f * mRandomSpeedVariationMult
            * mScale_MovementSpeedMult
            * mMovementSpeed
            * extraMultIn
            * (mCreaturePartyData != null ? cGameTimer.mTimerMult_Player : cGameTimer.mTimerMult_Generic)
            * (mAI_IsAttacking == true ? 0.8f : 1)
            * Mathf.Min(mBuff_MovementSpeed, 1.5f)
            * submerge_GetMovementMult()
            ;
    }



    /// <summary>
    /// Dad, or Earthstone for example
    /// </summary>
    public string getName_CharacterNameIfPossible()
    {
        // The name source is chosen in this order: the player name, the placeholder character's
        // getName, the entity type character's getName_NoColor, then the battle data of a
        // cEntityType, and finally the entity data name.
        if (mPlayerData != null)
        {
            return mPlayerData.mPlayerName;
        }
        else if (mLinkedPlaceholder != null && mLinkedPlaceholder.mCharacterData != null)
        {
            return mLinkedPlaceholder.mCharacterData.getName();
        }
        else if (mLinkedEntityType != null && mLinkedEntityType.mCharacterData != null)
        {
            return mLinkedEntityType.mCharacterData.getName_NoColor();
        }
        else if (this is cEntityType)
        {
            // A battle entity with no character assigned uses its targeting name; otherwise the
            // character's ToString is used.
            return (this as cEntityType).mBattleData.m_AsCharacter == DBCharacterTQ.characterEnum.Null
            ? (this as cEntityType).mBattleData.mTargettingName
            : DBCharacter.get((this as cEntityType).mBattleData.m_AsCharacter).ToString();
        }


        return mEntityData.mName;
    }


    public bool hasCharacterData()
    {
        // When a placeholder exists, only its character data counts, even if the entity type has
        // some.
        if (mLinkedPlaceholder != null)
        {
            return
            mLinkedPlaceholder.mCharacterData != null;
        }
        else if (mLinkedEntityType != null)
        {
            return
            mLinkedEntityType.mCharacterData != null;
        }
        return false;
    }
    public cCharacterData getCharacter()
    {
        if (mLinkedPlaceholder != null)
        {
            return mLinkedPlaceholder.mCharacterData;
        }
        else if (mLinkedEntityType != null)
        {
            return mLinkedEntityType.mCharacterData;
        }

        return null;
    }


   
    public cCharacterData getCharacter_ForcedNewFunction()
    {
        // Players always map to the Player character entry, ahead of any placeholder or entity
        // type.
        if (mPlayerData != null)
        {
            return DBCharacter.get(DBCharacterTQ.characterEnum.Player);
        }
        else if (mLinkedPlaceholder != null)
        {
            return mLinkedPlaceholder.mCharacterData;
        }
        else if (mLinkedEntityType != null)
        {
            return mLinkedEntityType.mCharacterData;
        }
        else if (this is cEntityType)
        {
            // For battle entities, character data comes from m_AsCharacter, or null when it is the
            // Null entry.
            return (this as cEntityType).mBattleData.m_AsCharacter == DBCharacterTQ.characterEnum.Null 
                ? null 
                : DBCharacter.get((this as cEntityType).mBattleData.m_AsCharacter);
        }

        return null;
    }
    

    #region PLAYERSTUFF
    public void syncPlayer_EntityNameAndHPBarFromChange()
    {
        // A controlled entity in single-player mode loses both its name and its HP bar; in
        // two-player mode, or for uncontrolled entities, only the HP bar is removed.
        if (mControlledByPlayer != null && cPlayer.m2PlayerModeActive == false)
        {
            entityName_Remove();
            mapHPBar_Remove();
        }
        else
        {
            //warning - we dont actually remove the name here - we should change it.
            if (mIsDead == true)
            {
                mapHPBar_Remove();
            }
            else
            {
                mapHPBar_Remove();
            }
        }
    }

    public void syncPlayer_AnimationDeadOrIdleFromEnterGame(bool immediately)
    {
        // Dead entities get the revivable death pose; others have interrupt tracks cleared and
        // return to idle.
        if (mIsDead == true)
        {
            animation_SetDead_CanBeRevived(true, immediately);
        }
        else
        {
            if (mSpineHelper != null)
            {
                mSpineHelper.reset_InteruptTrack_All();
            }

            animation_Reset();
        }
    }


    public bool isFishing()
    {
        // Needs a controlling player, player data and a fishing game that reports itself active.
        return (mControlledByPlayer != null && mPlayerData != null && mPlayerData.mFishingGameData != null && mPlayerData.mFishingGameData.isActive());
    }
    #endregion

    public void setRigidbyVelocity(ref Vector3 movementVectorIn, float extraMultIn = 1)
    {
        if (mRigidbody2D == null)
        {
            return;
        }

        // With gravity only the x component is scaled by speed, and y is passed through so jump
        // and fall velocity stay with physics. Without gravity the whole vector is scaled.
        // Example: (1, -2) at speed 5 gives (5, -2) with gravity and (5, -10) without.
        if (affectedByGravity())
        {
            if (mPlayerData != null)
            {
                mRigidbody2D.velocity = new Vector2(movementVectorIn.x * getMovementSpeed_Player(extraMultIn), movementVectorIn.y);
            }
            else
            {
                mRigidbody2D.velocity = new Vector2(movementVectorIn.x * getMovementSpeed_NonPlayer(extraMultIn), movementVectorIn.y);
            }
        }
        else
        {
            if (mPlayerData != null)
            {
                // Assigning the scaled Vector3 to the 2D velocity drops its z component.
                mRigidbody2D.velocity = movementVectorIn * getMovementSpeed_Player(extraMultIn);
            }
            else
            {
                mRigidbody2D.velocity = movementVectorIn * getMovementSpeed_NonPlayer(extraMultIn);
            }
        }
    }


    /// <summary>
    /// Performs the same computation as setRigidbyVelocity, branch for branch.
    /// </summary>
    public void setRigidbyVelocity_3D(ref Vector3 movementVectorIn, float extraMultIn = 1)
    {
        if (mRigidbody2D == null)
        {
            return;
        }

        if (affectedByGravity())
        {
            if (mPlayerData != null)
            {
                mRigidbody2D.velocity = new Vector2(movementVectorIn.x * getMovementSpeed_Player(extraMultIn), movementVectorIn.y);
            }
            else
            {
                mRigidbody2D.velocity = new Vector2(movementVectorIn.x * getMovementSpeed_NonPlayer(extraMultIn), movementVectorIn.y);
            }
        }
        else
        {
            if (mPlayerData != null)
            {
                mRigidbody2D.velocity = movementVectorIn * getMovementSpeed_Player(extraMultIn);
            }
            else
            {
                mRigidbody2D.velocity = movementVectorIn * getMovementSpeed_NonPlayer(extraMultIn);
            }
        }
    }

    public void setRigidbyVelocityZero()
    {
        if (mRigidbody2D != null)
        {
            mRigidbody2D.velocity = Vector3.zero;
        }
    }


    /// <summary>
    /// fix for touching a fall collider, then pressing jump in the air = fall instead of jump animation. because fall colider sets velocity to zero (for normal sidescrolling)
    /// </summary>
    public void FallAnimDelay_SetFromJustJumped()
    {
        // A zero delay lets animation_SetMoving show the jump or fall animation at once and closes
        // the coyote window, since FallAnimDelay_CanCayoteJump needs at least 0.1.
        m_Flewfie_FallAnimDelay = 0;
    }


    public void FallAnimDelay_Reset()
    {
         // Refilled to 0.2 whenever animation_SetMoving sees the player grounded or in a top-down
         // level.
         m_Flewfie_FallAnimDelay = FLEWFIE_FALL_ANIM_DELAY;
    }


    public bool FallAnimDelay_CanCayoteJump ()
    {
        // After walking off a ledge, the delay counts down from 0.2 per animation_SetMoving call;
        // a jump is still allowed while it stays at or above 0.1, so roughly the first 0.1 seconds
        // of falling.
        return (m_Flewfie_FallAnimDelay >= FLEWFIE_FALL_ANIM_DELAY_CAYOTE);
    }

    #region COLORFLICKER

    /// <summary>
    /// Tint reached at the peak of a hit flash; shared by all entities.
    /// </summary>
    [NonSerialized] public static Color m_ColorFlicker_TargetColor_OnHit = new Color(1.0f, 0.75f, 0.75f);
    const float COLORFLICKER_SPEED_TOWARDS1 = 20.0f;
    const float COLORFLICKER_SPEED_FROM1 = 10.0f;

	public void ColorFlicker_RequestHit ()
	{
        // A hit ramps the flicker towards 1 at speed 20; ColorFlicker_Update then turns it back
        // towards 0 at speed 10, so the fade-out takes longer than the flash.
        m_ColorFlicker_Active = true;
        m_ColorFlicker_PercChanger.setTarget(1);
        m_ColorFlicker_PercChanger.mSpeed = COLORFLICKER_SPEED_TOWARDS1;
	}


    /// <summary>
    /// Runs every fixed tick but does nothing unless a hit has started a flicker.
    /// </summary>
    public void ColorFlicker_Update ()
    {
        if (!m_ColorFlicker_Active)
            return;

        // Slows down inverse lerp
        if (!m_ColorFlicker_PercChanger.updateLinear(Time.deltaTime * cGameTimer.mTimerMult_Generic))
        {
            // When updateLinear returns false, a target of 0 ends the flicker and a target of 1 is
            // replaced by a return towards 0.
            if (m_ColorFlicker_PercChanger.mTarget == 0)
                m_ColorFlicker_Active = false;
            else
            {
                m_ColorFlicker_PercChanger.setTarget(0);
                m_ColorFlicker_PercChanger.mSpeed = COLORFLICKER_SPEED_FROM1;
            }
        }

        // Lerps from white to the hit tint; a value of 0.5 gives (1, 0.875, 0.875). It overwrites
        // the skeleton's red, green and blue each tick while active, so any other tint on the
        // skeleton is replaced.
        m_ColorFlicker_WorkingColor = Color.Lerp(Color.white, m_ColorFlicker_TargetColor_OnHit, m_ColorFlicker_PercChanger.mCurrent);
        if (mSpineHelper != null && mSpineHelper.mSkeleton != null)
        {
            mSpineHelper.mSkeleton.R = m_ColorFlicker_WorkingColor.r;
            mSpineHelper.mSkeleton.G = m_ColorFlicker_WorkingColor.g;
            mSpineHelper.mSkeleton.B = m_ColorFlicker_WorkingColor.b;
        }
    }

    #endregion


    #region SPINESTUFF
    public void animation_Reset()
    {
        if (mSpineHelper != null)
        {
            // Plays looping idle with the helper's default arguments.
            mSpineHelper.play(SPINE_ANIMATIONNAME_IDLE, true);
        }
    }

    public void animation_ResetImmediately()
    {
        if (mSpineHelper != null)
        {
            mSpineHelper.play(SPINE_ANIMATIONNAME_IDLE, true, 0,
            false
            , false
            , true
            , 1
            , false
            , 0.0001f
            );
        }
    }

    /// <summary>
    /// Called when the entity gets out of scope, or respawns, currently disabled on death due to a bug
    /// </summary>
    public void animation_ResetDeathAutofade()
    {
        // Turns off the death fade in the fixed update and restores full skeleton alpha.
        m_Death_AutofadeActive = false;

        if (mSpineHelper != null && mSpineHelper.mSkeleton != null)
        {
            mSpineHelper.mSkeleton.A = 1;
        }
    }


    public void animation_SetExplode()
    {
        if (mSpineHelper != null)
        {
            // Non-looping; a matching explode event in anim_HandleEvent calls ai_Explode_Fulfil
            // for non-players.
            mSpineHelper.play("explode", false
                , 0, true, false, true, 1, true, 1);
        }
    }

    public void animation_SetLeap()
    {
        if (mSpineHelper != null)
        {
            mSpineHelper.play(SPINE_ANIMATIONNAME_PLAYER_ROLL, true
                , 0, true, false, true, 1, false, 0.19f
                );
        }
    }

    public float animation_PlayFormChangeWakeUp()
    {
        if (mSpineHelper != null)
        {
            // Returns the value from play, or 1 when there is no spine helper.
            return mSpineHelper.play(SPINE_ANIMATIONNAME_FORM_CHANGE_WAKE_UP, false , 0, true, false, true, 1, true, 1);
        }

        return 1;
    }

    /// <summary>
    /// Chooses the body animation from a movement speed. Players have extra rules: nothing plays
    /// while mounted, and in side-scrolling levels a jump or fall animation plays once the airborne
    /// delay runs out. Other entities only pick idle, walk or run.
    /// </summary>
    public void animation_SetMoving(float movementSpeedIn)
    {
        bool isAttacking = false;

        if (mPlayerData != null && mSpineHelper != null)
        {
            if (isInMount() == true)
            {
                return;
            }

            // Airborne handling applies only in side-scrolling levels with level data present.
            if (mIsOnGround == false && cLevelManager.mCurrentLevelData != null && cLevelManager.mCurrentLevelData.isTopdown() == false)
            {
                //falling animationn & rise animation
                if (m_Flewfie_FallAnimDelay <= 0)
                {
                    // A negative vertical physics velocity means falling; zero or positive plays
                    // the jump animation.
                    bool isFalling = mPhysics_2DSideScroller.y < 0;
                    mSpineHelper.play(isFalling ? "fall" : "jump"
                        , true
                        , 0, true, false, true, 1, false, 0.72f
                        );
                    return;
                }
                else
                {
                    // Decreased once per call while airborne; this call runs from the fixed
                    // update, so one tick's deltaTime comes off each time.
                    m_Flewfie_FallAnimDelay -= Time.deltaTime;
                }
            }
            else
            {
                // Any grounded or top-down tick refills the delay.
                FallAnimDelay_Reset();
            }

            float speedWithinThatAnimationMult = 1;

            //when running, we dont slide back faster on the Y axis 
            if (movementSpeedIn > 0.5f)
            {
                //this maths is very sensitive and I do not recommend adding to it;
                speedWithinThatAnimationMult = (0.5f + movementSpeedIn - 0.5f) / 1;
                // The line above leaves the speed unchanged, and this line adds 0.15 with a cap of
                // 1. Example: 0.7 gives 0.85, while 0.9 gives 1.
                speedWithinThatAnimationMult = Mathf.Min(speedWithinThatAnimationMult + 0.15f, 1);
            }
            else
            {
                // Below the threshold, speeds map linearly onto 0.5..1: 0.3 gives 0.3 / 0.5 * 0.5
                // + 0.5 = 0.8.
                speedWithinThatAnimationMult = (movementSpeedIn / 0.5f) * 0.5f + 0.5f;
            }





            // Above 0.5 the run animation plays at the multiplier * 1.3 * sprint: 0.7 with sprint
            // 1 plays at 0.85 * 1.3 = 1.105. Walk plays at the multiplier * 1.5, so 0.3 plays at
            // 1.2, and zero plays idle at 1.5.
            if (movementSpeedIn > 0.5f)
            {
                //it should look like he is running after a 'jog' speed
                mSpineHelper.play(SPINE_ANIMATIONNAME_RUN, true
                , 0, true, false, true, speedWithinThatAnimationMult * 1.3f * mPlayerData.mSprint_CurrentMult, false, 0.25f
                );
            }
            else if (movementSpeedIn > 0)
            {
                //jogging
                mSpineHelper.play(SPINE_ANIMATIONNAME_WALK, true
                , 0, true, false, true, speedWithinThatAnimationMult * 1.5f, false, 0.25f
                );
            }
            else
            {
                // isAttacking is always false here, so idle is always chosen.
                mSpineHelper.play(isAttacking ? SPINE_ANIMATIONNAME_IDLE_BATTLE : SPINE_ANIMATIONNAME_IDLE, true
                , 0, true, false, true, 1.5f, false, 0.25f);
            }
        }
        else if (mSpineHelper != null)
        {
            float speedWithinThatAnimationMult = 1;

            //when running, we dont slide back faster on the Y axis 
            if (movementSpeedIn > 0.5f)
            {
                // Same mapping as the player path: speeds above 0.5 become min(speed + 0.15, 1).
                speedWithinThatAnimationMult = (0.5f + movementSpeedIn - 0.5f) / 1;
                speedWithinThatAnimationMult = Mathf.Min(speedWithinThatAnimationMult + 0.15f, 1);
            }
            else
            {
                // Below 0.5, for example 0.2 gives 0.2 / 0.5 * 0.5 + 0.5 = 0.7.
                speedWithinThatAnimationMult = (movementSpeedIn / 0.5f) * 0.5f + 0.5f;
            }

            // The same thresholds as the player path, but the run speed has no sprint factor.
            if (movementSpeedIn > 0.5f)
            {
                //it should look like he is running after a 'jog' speed
                mSpineHelper.play(SPINE_ANIMATIONNAME_RUN, true, 0, true, false
                    , true , speedWithinThatAnimationMult * 1.3f, false, 0.25f
                );
            }
            else if (movementSpeedIn > 0)
            {
                //jogging
                mSpineHelper.play(SPINE_ANIMATIONNAME_WALK, true, 0, true, false
                    , true , speedWithinThatAnimationMult * 1.5f, false, 0.25f
                );
            }
            else
            {
                mSpineHelper.play(isAttacking ? SPINE_ANIMATIONNAME_IDLE_BATTLE : SPINE_ANIMATIONNAME_IDLE, true, 0, true, false, true, 1.5f, false, 0.25f);
            }
        }
    }


    public float animation_SetDead_CanBeRevived(bool valIn, bool skipToEnd = false)
    {
        // Does nothing and returns 0 when valIn is false, unlike animation_SetDead, which restores
        // the init animation in that case.
        if (mSpineHelper != null & valIn)
        {

            if (mEntityData != null && mEntityData.mSpineAnim_OnInit != null)
            {
                // Init animation tracks are stopped and interrupt tracks cleared so nothing
                // overlays the death pose.
                mEntityData.mSpineAnim_OnInit.stopTracks(mSpineHelper);
            }

            mSpineHelper.reset_InteruptTrack_All();
            // Non-looping dieNoFade; with skipToEnd the entity appears already in its final pose,
            // and the value returned by play is passed back to the caller.
            return mSpineHelper.play(SPINE_ANIMATIONNAME_DIE_NOFADE, false, 0, true, skipToEnd, true, 1, true);
        }
        else
        {
            return 0;
        }
    }


    /// <summary>
    /// Plays permanently until revived - or respawning etc
    /// </summary>
    public float animation_SetDead(bool valIn, bool immediately = false)
    {
        // With valIn true this plays the non-looping die animation, optionally jumping to its end;
        // with false it restarts the init animation. The fixed update uses the returned value as
        // the fallback countdown after dialogue.
        if (mSpineHelper != null)
        {
            if (valIn)
            {
                if (mEntityData != null && mEntityData.mSpineAnim_OnInit != null)
                {
                    mEntityData.mSpineAnim_OnInit.stopTracks(mSpineHelper);
                }

                mSpineHelper.reset_InteruptTrack_All();
                return mSpineHelper.play(SPINE_ANIMATIONNAME_DIE, false, 0, true, immediately);
            }
            else
            {
                if (mEntityData != null && mEntityData.mSpineAnim_OnInit != null)
                {
                    mEntityData.mSpineAnim_OnInit.play(mSpineHelper);
                }
            }
        }
        return 0;
    }

    public float animation_SetPreDeathForDialogue()
    {
        if (mSpineHelper != null)
        {
            if (mEntityData != null && mEntityData.mSpineAnim_OnInit != null)
            {
                mEntityData.mSpineAnim_OnInit.stopTracks(mSpineHelper);
            }

            mSpineHelper.reset_InteruptTrack_All();
            // Looping preDeath pose, held until another animation replaces it.
            return mSpineHelper.play(SPINE_ANIMATIONNAME_PREDEATH_FORDIALOGUE, true, 0, true, false, true, 1, true, 1);
        }

        return 0;
    }


    public void animation_PlayMount_Entering()
    {
        if (mSpineHelper != null)
        {
            // Mount events named in anim_HandleEvent are only acted on while mExtension_Mount
            // exists.
            mSpineHelper.play("mount_enter", false, 0, false, false, true, 1, true, 1);
        }
    }

    public void animation_PlayMount_Idle()
    {
        if (mSpineHelper != null)
        {
            mSpineHelper.play("mount_idle", true
                , 0, true, false, true, 1, false, 1);

        }
    }
    public void animation_PlayMount_Idle_RidingMapObject()
    {
        if (mSpineHelper != null)
        {
            mSpineHelper.play("mount_ridingMapObject", true
                , 0, false, false, true, 1, true, 1);
        }
    }
    public void animation_PlayMount_Exit()
    {
        if (mSpineHelper != null)
        {
            mSpineHelper.play("mount_exit", false
                , 0, false, false, true, 1, true, 1);
        }
    }

    /// <summary>
    /// Only player entities play the portal animation.
    /// </summary>
    public void animation_PlayPortal()
    {
        if (mPlayerData != null && mSpineHelper != null)
        {
            mSpineHelper.play("portal", false
                , 0, false, false, true, 1, true, 0.4f
                );
        }
    }

    public void animation_PlayerOnly_PlayAbilityCast_DontDoIfAlreadyAttackingOrLeaping(bool setAsAttackingNow = true)
    {
        // Casting is refused mid-attack or mid-roll so it cannot cut an attack animation short.
        if (mAI_IsAttacking == true || mAI_IsLeaping == true)
        {
            return;
        }

        if (mPlayerData != null && mSpineHelper != null)
        {
            if (isInMount() == true)
            {
                mSpineHelper.play("mount_CastSpell", false, 0, false, false, true, 1, true, 0.4f);
            }
            else
            {
                // The two spell animations are picked at random for variety.
                mSpineHelper.play(cUtil.randomBool() ? "com_Spell1" : "com_Spell2", false, 0, false, false, true, 1, true, 0.4f);
            }

            // mAI_IsAttacking then stays true until something clears it, such as the hitFinished
            // event or a reset. Until then flip_Set is ignored and movement is slowed.
            if (setAsAttackingNow)
            {
                mAI_IsAttacking = true;
            }
        }
    }

    public void animation_NPC_PlayAbilityCast_DontDoIfAlreadyAttackingOrLeaping(bool setAsAttackingNow = true)
    {
        if (mAI_IsAttacking == true || mAI_IsLeaping == true)
        {
            return;
        }

        if (mSpineHelper != null)
        {
            // NPCs have a single spell animation and no mount variant.
            mSpineHelper.play("com_Spell", false, 0, false, false, true, 1, true, 0.4f);

            if (setAsAttackingNow)
            {
                mAI_IsAttacking = true;
            }
        }
    }



    /// <summary>
    /// Dispatches Spine events by name. Footstep events are checked first, then mount events, which
    /// are only considered while a mount extension exists, then everything else. Names that match
    /// nothing are ignored.
    /// </summary>
    public void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == SPINE_EVENT_FOOTSTEP)
        {
            // The player's footstep has no position and is given a random value between 0.6 and
            // 0.9. Other entities play at their transform with a lower random value, and only
            // while the generic timer runs and the card game is inactive.
            if (mControlledByPlayer != null)
            {
                cAudioSFX.play(DBAudioSFX_SO.enumEntity.Player_Footstep_Simple
                    , cUtil.randomFloat(0.6f, 0.9f)
                    );
            }
            else if (cGameTimer.mTimerMult_Generic > 0 && cCardGameManager.isActive() == false)
            {
                cAudioSFX.play(DBAudioSFX_SO.enumEntity.Player_Footstep_Simple,
                    cUtil.randomFloat(0.45f, 0.6f), transform);
            }

            return;
        }
        else if (e.Data.Name == SPINE_EVENT_FOOTSTEP_ALTERNATIVE)
        {
            // The alternative footstep uses the entity data's secondary footstep sound through
            // cGameChanger.
            cGameChanger.audio_PlayFootstep(this, cGameSettings.AUDIO_FOOTSTEP_VOLUMEMULT_BASE, mEntityData.mSFX_FootStepSecondary);

            if (cGameSettings.EFFECTS_WATERSPLASHONFOOTSTEP_ENABLED)
            {
                submerge_DoFootstepSplashIfSubmerged();
            }

            return;
        }
        else if (mExtension_Mount != null)
        {
            // With a mount extension present but a different event name, execution falls through
            // to the checks below.
            if (e.Data.Name == "enter_mount_reachedtopofjump")
            {
                cGameChanger.mount_RequestEnter_ReachedTopOfJump(this);
                return;
            }
            else if (e.Data.Name == "enter_mount_end")
            {
                cGameChanger.mount_RequestEnter_EntityFinishedEntering(this);
                return;
            }
            else if (e.Data.Name == "exit_mount_end")
            {
                cGameChanger.mount_RequestExit_EntityFinishedExitng(this);
                return;
            }
        }

        if (e.Data.Name == SPINE_EVENT_DEATHFINISHED)
        {
            // Zeroing the counter stops the fixed update's fallback from calling the death handler
            // a second time for the same death.
            mDeathBackupCounter = 0;
            cGameChanger.death_HandleDeath_AnimationFinished(this);
            return;
        }
        else if (e.Data.Name == "hit")
        {
            // Hit events are dropped while the game is paused overall.
            if (cGameTimer.mIsPausedOverall) { return; }

            if (mPlayerData != null)
            {
                // Player hits go to the combat manager, and NPC hits go to the AI manager.
                cCombatManager.player_ProcessHitFromAnimation(this, true);
                return;
            }
            else
            {
                cAIManagerTQ.processAI_HitFromAnimation(this);
                return;
            }
        }
        else if (e.Data.Name == "hitDualWield")
        {
            if (cGameTimer.mIsPausedOverall) { return; }

            cCombatManager.player_ProcessHitFromAnimation(this, false);
            return;

        }
        else if (e.Data.Name == "hitFinished")
        {
            // The end of an attack clears the combat track and the attack and leap flags, then
            // blends back to looping idle.
            mSpineHelper.reset_InteruptTrack(SPINE_ANIMATIONTRACK_COMBAT);
            mAI_IsAttacking = false;
            mAI_IsLeaping = false;

            mSpineHelper.play(SPINE_ANIMATIONNAME_IDLE, true, 0, true, false, true, 1, false, 0.3f
                );

            return;

        }
        else if (e.Data.Name == "gestureFinished")
        {

            // Gestures return to idle without touching the attack flags.
            mSpineHelper.reset_InteruptTrack(SPINE_ANIMATIONTRACK_COMBAT);
            mSpineHelper.play(SPINE_ANIMATIONNAME_IDLE, true, 0, true, false, true, 1, false, 0.3f)
                ;
            return;
        }
        else if (e.Data.Name == SPINE_EVENT_BATTLE_MISSLE)
        {
            // Battle events pass the linked entity type, not the entity itself.
            cBattleManager.perform_ProcessMissleLauncherFromAnimation(mLinkedEntityType);
            return;
        }
        else if (e.Data.Name == SPINE_EVENT_BATTLE_WALKBACK)
        {
            mSpineHelper.reset_InteruptTrack(SPINE_ANIMATIONTRACK_COMBAT);
            cBattleManager.perform_MoveBackToOriginalPosition(mLinkedEntityType);
            return;
        }
        else if (e.Data.Name == "explode")
        {
            if (mPlayerData == null)
            {
                cAIManagerTQ.ai_Explode_Fulfil(this);
            }
        }
        else if (e.Data.Name == SPINE_EVENT_FORMCHANGEFINISHED)
        {
            mSpineHelper.reset_InteruptTrack_All();
            animation_Reset();
        }
        else if (e.Data.Name == SPINE_EVENT_PARTICLECONTAINER_PLAY)
        {
            // The event's integer value picks the particle container child; out-of-range values
            // are ignored there.
            ParticleContainer_Play(e.Int);
        }
        else if (e.Data.Name == "ufoBounce")
        {
            if (mExtension_Mount != null && mExtension_Mount.mCurrentMount != null && mExtension_Mount.mCurrentMount.mSpineHelper != null)
            {
                // The bounce plays on track 3 of the mount's own skeleton.
                mExtension_Mount.mCurrentMount.mSpineHelper.play("enterBounce", false, 3, true, false, true, 1, false, FLEWFIE_FALL_ANIM_DELAY_CAYOTE);
            }
        }

    }

    public void animation_UnityAnimationHelper_FinishedAnimation(int eventIndexIn = 0)
    {

    }
    #endregion

    /// <summary>
    /// For use in the main menu or loading screen - only does this when we set this true
    /// </summary>
    public static void animation_SetAllAnimationsPaused(bool valIn)
    {
    }

    #region blink




    /// <summary>
    /// This will blink x Times per x seconds for example
    /// </summary>
    public void blink_Update(bool forceBlink = false)
    {
        // Blinks happen on face track 1 so they overlay the body animation.
        if (mSpineHelper == null)
        {
            return;
        }

        if (mIsDead == false)
        {
            // Each 500 ms tick has a 25% chance, which is about one blink every two seconds on
            // average; forceBlink skips the roll.
            if (forceBlink || (cUtil.isUniversalTimeActiveThisFrame_FIXED_UPDATE_500ms() && cUtil.randomChance(0.25f)))
            {
                if (mAI_CombatTarget != null)
                {
                    // An entity with a combat target uses the angry blink.
                    mSpineHelper.play(SPINE_ANIMATIONNAME_BLINK_ANGRY, false, 1, true, false);
                }
                else
                {
                    mSpineHelper.play(SPINE_ANIMATIONNAME_BLINK, false, 1, true, false);
                }

            }
        }
        else
        {
            // A dead entity replays the looping dead face every tick.
            mSpineHelper.play(SPINE_ANIMATIONNAME_FACEDEAD, true, 1, true, false);
        }
    }
    #endregion

    #region COMBAT COOLDOWN

    public bool combat_Cooldown_CanAttack()
    {
        // The cooldown counts down in the fixed update; attacks are allowed once it reaches 0 or
        // below.
        return (mCombat_CooldownMS <= 0);
    }

    public bool combat_Cooldown_CanAttack_SpellOnly()
    {
        return true;
    }

    public void combat_Cooldown_SetFromMissleSpawner(cMissleSpawner ms, float extraMultIn = 1)
    {
        // Example: a spawner with mCooldownBetweenProcess 400 and extraMultIn 0.5 sets the
        // cooldown to 200.
        mCombat_CooldownMS = ms.mCooldownBetweenProcess * extraMultIn;
    }


    /// <summary>
    ///  call from: spawnspell, spawnitem, attack NPC each time
    /// </summary>
    public void combat_Cooldown_Reset_FromItemData(cItemData itemDataIn, float extraMultIn = 1)
    {
        // The item's delay scaled by extraMultIn replaces any remaining cooldown instead of adding
        // to it.
        mCombat_CooldownMS = itemDataIn.mCooldown_DelayMS * extraMultIn;
    }

    public void combat_Cooldown_Reset_Manual(float valIn)
    {
        mCombat_CooldownMS = valIn;
    }
    #endregion

    #region MAP HP BAR

    public void mapHPBar_Remove()
    {
        if (mMapHPBar != null)
        {
            // Hides the bar but keeps the reference, so it can be shown again later.
            mMapHPBar.setActive(false);
        }
    }
    #endregion

    #region ENTITYNAME

    /// <summary>
    /// DONT call this from setActive - call from doNameStuff because we require manual posiiton setting
    /// </summary>
    public void entityName_Remove()
    {
        if (mEntityName != null)
        {
            // The name object is only hidden while it is still linked to this entity; the
            // reference is dropped either way.
            if (mEntityName.mLinked_Entity == this)
            {
                mEntityName.setActive(false);
            }


            mEntityName = null;
        }
    }

    public void entityName_SyncToCreatureName()
    {
    }


    public void entityName_SyncAsSummon()
    {
    }

    public void entityName_SyncAsRandomMiniBoss()
    {
    }
    #endregion

    #region AUTOMOVER

    /// <summary>
    /// cEntityAutoMove - for example, spells summon/bet when capturing/imitating boss later all add the entity at a certain speed to a certain point - this bool is an override for
    /// the nomral movement>
    /// NOTE: ONLY initially returns if (!createIfNull)
    /// </summary>
    public cEntityExtension_Automove automove_Get(bool createIfNull = true)
    {
        // Created on demand. Passing createIfNull also clears the wander position, even when the
        // extension already existed. While an automove exists, the player fixed update moves from
        // it instead of input until its movement_Update returns false.
        if (mExtension_Automove == null)
        {
            if (createIfNull)
            {
                mExtension_Automove = new cEntityExtension_Automove(this);
            }
        }

        if (createIfNull)
        {
            mAI_WanderPosition = null;
        }

        return mExtension_Automove;
    }

    public void automove_Delete()
    {
        mExtension_Automove = null;
    }
    #endregion

    #region mount
    public cEntityExtension_Mount mountExtension_Get()
    {
        if (mExtension_Mount == null)
        {
            // Created on first request and kept until mountExtension_Delete drops the reference.
            mExtension_Mount = new cEntityExtension_Mount(this);
        }


        return mExtension_Mount;
    }
    /// <summary>
    ///  does not delat extension itself because it recycles itself?
    /// </summary>
    public void mountExtension_Delete()
    {
        mExtension_Mount = null;
    }

    #endregion

    #region PortalPersonal

    public cEntityExtension_PortalPersonal portalPersonalExtension_Get()
    {
        if (mExtension_PortalPersonal == null)
        {
            // Taken from a static container of free extensions rather than constructed.
            mExtension_PortalPersonal = cEntityExtension_PortalPersonal.staticContainer_FindFree(this);
        }

        return mExtension_PortalPersonal;
    }


    /// <summary>
    ///  If delete first, all the entities with this mount we dont have to detatch etc.
    /// </summary>
    public void portalPersonalExtension_Delete()
    {
        if (mExtension_PortalPersonal != null)
        {
            // The extension is told to delete itself before the reference is dropped.
            mExtension_PortalPersonal.delete(true);
        }

        mExtension_PortalPersonal = null;
    }

    #endregion


    #region StatusEffect
    public cEntityExtension_Status status_GetCreateIfNull()
    {
        if (mExtension_Status == null)
        {
            // Players and creature party members own their status extension. Placeholder entities
            // share the placeholder's extension, creating it there if missing, so statuses persist
            // while out of scope. Entity types get their own, and otherwise null is returned.
            if (mPlayerData != null || mCreaturePartyData != null)
            {
                mExtension_Status = new cEntityExtension_Status(this);
            }
            else if (mLinkedPlaceholder != null)
            {
                if (mLinkedPlaceholder.mExtension_Status == null)
                {

                    mLinkedPlaceholder.mExtension_Status = new cEntityExtension_Status(this);
                }

                mExtension_Status = mLinkedPlaceholder.mExtension_Status;
            }
            else if (mLinkedEntityType != null)
            {
                mExtension_Status = new cEntityExtension_Status(this);
            }

        }

        return mExtension_Status;
    }


    /// <summary>
    /// called on respawn
    /// </summary>
    public void status_Reset_DontRecalcEntity(bool syncGUINow)
    {
        if (mExtension_Status != null)
        {
            // Clears all statuses; syncGUINow decides whether the GUI refreshes immediately.
            mExtension_Status.clearAll(syncGUINow);
        }
    }

    #endregion

    #region TOP DOWN STUFF
    public void pathFinding_Set(cPathFinding_2DTopDown_ResolvedPath p)
    {
        // A new path cancels automove so the two do not both steer the entity.
        mPathFinding_ResolvedPath = p;
        automove_Delete();
    }

    public void pathFinding_Remove()
    {
        if (mPathFinding_ResolvedPath != null)
        {
            // The path is only deactivated while it still names this entity; the reference is
            // dropped either way.
            if (mPathFinding_ResolvedPath.mLinkedEntity == this)
            {
                //this shouldtn ever happen
                mPathFinding_ResolvedPath.setActive(false);
            }

            mPathFinding_ResolvedPath = null;
        }

    }
    #endregion

    #region SUBMERGE


    /// <summary>
    /// Atm used for footsteps - doesnt copy well with a SortingGroup.
    /// </summary>
    public void submerge_DoFootstepSplashIfSubmerged()
    {
    }


    /// <summary>
    ///  0 for not under, 0.4f for completely under - buffed it was 0.8,a nd it just got anoying
    /// </summary>
    public float submerge_GetMovementMult()
    {
        // Returns 1 when there is no active submerge extension.
        if (mExtension_Submerge == null || mExtension_Submerge.mIsActive == false) { return 1; }


        // Up to 40% slower when fully submerged: a value of 0.5 gives 0.8, and 1 gives 0.6.
        return (1 - mExtension_Submerge.mCurrentValue.mCurrent * 0.4f);
    }


    public bool submerge_IsSubmerged_EnoughToCancelSprint()
    {
        // Sprint is cancelled above 0.3 submersion.
        return
            (mExtension_Submerge != null && mExtension_Submerge.mIsActive && mExtension_Submerge.mCurrentValue.mCurrent > 0.3f) //if you land in a deep puddle you will be over 0.35, a shallow one only goes to 0.25
            ;

    }


    public void submerge_Request(bool activeIn, bool immediately, bool doWaterRipple)
    {
        // Entities with no mask location cannot be submerged at all.
        if (mTransform_SubMergeMaskLocation == null)
        {
            return;
        }

        if (activeIn)
        {
            if (mExtension_Submerge == null)
            {
                // The mask is spawned and initialised on the first activation and reused
                // afterwards; a deactivation request before any activation does nothing.
                mExtension_Submerge = cSpawnManager.spawnEntitySubmergeMask().GetComponent<cEntityExtension_SubmergeMask>();

                mExtension_Submerge.init(this, mTransform_SubMergeMaskLocation);
            }



            mExtension_Submerge.setActive(true, immediately);
        }
        else
        {
            if (mExtension_Submerge == null)
            {
                return;
            }

            mExtension_Submerge.setActive(false, immediately);
        }


    }

    #endregion

    #region FLIP

    public void flip_Set(bool isLeft)
    {
        // Facing is locked while attacking so an attack keeps its direction.
        if (mAI_IsAttacking == true)
        {
            return;
        }

        // 1 faces left and -1 faces right; flip_Update eases between them over time.
        mPercChanger_Flip.setTarget(isLeft ? 1 : -1);
    }

    public void flip_SetImmediately(bool isLeft)
    {
        if (mAI_IsAttacking == true) { return; }

        // Sets current and target together and applies the scale at once.
        mPercChanger_Flip.setCurrentAndTarget_AsSame(isLeft ? 1 : -1);
        flip_Update(true);
    }


    public void flip_SetImmediately()
    {
        if (mAI_IsAttacking == true) { return; }
        // Snaps to whatever target is already set.
        mPercChanger_Flip.setCurrent(mPercChanger_Flip.mTarget);
        flip_Update(true);
    }

    public void flip_CopyFrom(float targetIn)
    {
        // Copies a raw target value and, unlike flip_Set, is not blocked while attacking.
        mPercChanger_Flip.setTarget(targetIn);
    }

    /// <summary>
    /// Applies flip and tilt to the flip transform each tick. The scale is rewritten when the flip
    /// value moved or forceNow is set, and the tilt alone is rewritten when only it moved.
    /// </summary>
    public void flip_Update(bool forceNow = false)
    {
        if (mPercChanger_Flip.updateLinear(Time.deltaTime) || forceNow)
        {
            // Example: with an original x scale of 1 and a current of 1, the scale becomes -1,
            // mirroring the sprite to face left.
            mFlipTransform.localScale = new Vector2(-1 * mFlip_OriginalXScale * mPercChanger_Flip.mCurrent, mFlipTransform.localScale.y);


            if (cGameSettings.RULE_ENTITY_ROTATE_BASED_ON_YDIR)
            {
                mPercChanger_RotateY.updateLinear(Time.deltaTime);
                Quaternion qtn = mFlipTransform.rotation;
                // The tilt is written straight into the quaternion's z component: a tilt of 1
                // while facing left gives z = -0.1.
                qtn.z = -0.1f * mPercChanger_RotateY.mCurrent * mPercChanger_Flip.mCurrent;
                mFlipTransform.rotation = qtn;
            }
        }
        else if(mPercChanger_RotateY.updateLinear(Time.deltaTime))
        {
            Quaternion qtn = mFlipTransform.rotation;
            // When only the tilt changed, a smaller factor of 0.067 is used.
            qtn.z = -0.067f * mPercChanger_RotateY.mCurrent * mPercChanger_Flip.mCurrent;
            mFlipTransform.rotation = qtn;

        }
    }

    public void flip_RotateY(float yDirIn)
    {
        if (cGameSettings.RULE_ENTITY_ROTATE_BASED_ON_YDIR)
        {
            // Clamped so that a y direction of 2.5 targets 1; when the rotate rule is off, nothing
            // changes.
            mPercChanger_RotateY.setTarget(Mathf.Clamp(yDirIn, -1, 1));
        }
    }
    public void flip_RotateY_Reset(bool evenIfRuleNotEnabled = false)
    {
        if (cGameSettings.RULE_ENTITY_ROTATE_BASED_ON_YDIR || evenIfRuleNotEnabled)
        {
            mPercChanger_RotateY.setCurrentAndTarget_AsSame(0);
            Quaternion qtn = mFlipTransform.rotation;
            // The tilt was just set to 0, so this writes z = 0 and levels the sprite.
            qtn.z = -0.012f * mPercChanger_RotateY.mCurrent * mPercChanger_Flip.mCurrent;
            mFlipTransform.rotation = qtn;
        }
    }




    /// <summary>
    ///  ok - this is slightly messy, but just calls roundtofloat on localtransform.y - the point is to set the target of when the children are synced
    ///  with the parent stuff. But it still allows you to move the parent for debug
    /// </summary>
    public void footPosition_Set()
    {
        // Runs once per object: the foot transform's local y is recorded on the first call and
        // later calls return early.
        if (mTransform_FootPosition_HasBeenSet)
        {
            return;
        }

        if (mTransform_FootPosition)
        {
            mTransform_FootPosition_ConvertedTo2DMapPosition = mTransform_FootPosition.localPosition.y;
        }

        mTransform_FootPosition_HasBeenSet = true;

    }
    #endregion

    #region ENTITY BASED VALUES

    public bool jump_CanJump()
    {


        // A jump needs the jump rule, either ground contact or the coyote window, and no attack in
        // progress.
        if (cGameSettings.RULE_ENTITY_CANJUMP && (mIsOnGround || FallAnimDelay_CanCayoteJump()) && mAI_IsAttacking == false)
        {

            // Jumps are only possible in side-scrolling levels while not mounted.
            return (cLevelManager.mCurrentLevelData != null && cLevelManager.mCurrentLevelData.isTopdown() == false && isInMount() == false);
        }

        return false;
    }


    public void jump_RequestJump()
    {
        if (jump_CanJump() == false) { return; }

        // The fall delay is zeroed first so the jump animation shows at once and a second coyote
        // jump is refused.
        FallAnimDelay_SetFromJustJumped();

        // Example: mJumpVelocityMult 1.2 gives an upward velocity of 3.7 * 1.2 = 4.44.
        mPhysics_2DSideScroller.y = 3.7f * mEntityData.mJumpVelocityMult;
        cAudioSFX.play(DBAudioSFX_SO.enumEntity.Player_Jump, cUtil.randomFloat(0.6f, 1.0f));
    }

    /// <summary>
    /// not active if in a mount yet, would need colliders whatever.
    /// </summary>
    public bool roll_Player_CanRoll()
    {
        // Rolling needs the roll rule, player data, at least 18 SP, no mount, no automove, no
        // active waypoint and no open dialogue.
        return cGameSettings.RULE_ENTITY_CANROLL && mPlayerData != null && mPlayerData.mStatSP >= 18 && isInMount() == false && mExtension_Automove == null
            && (mWaypoint_Following == null || mWaypoint_Following.mIsActive == false) && cDialogueManager.isActive() == false;
    }

    public void roll_Player_RequestRoll(Vector2 directionIn)
    {
        if (roll_Player_CanRoll() == false || mPlayerData == null) { return; }
    }
    #endregion

    #region Projectile

    public void parentedProjectile_Add(cProjectile pIn)
    {
        if (pIn == null)
        {
            return;
        }
        if (mParentedProjectiles_Array == null)
        {
            // Starts with two slots on first use.
            mParentedProjectiles_Array = new cProjectile[2];
        }

        if (mParentedProjectiles_Total >= mParentedProjectiles_Array.Length)
        {
            // Grows to the current count plus three: a full two-slot array becomes five slots.
            Array.Resize(ref mParentedProjectiles_Array, (mParentedProjectiles_Total + 3));

        }
        mParentedProjectiles_Array[mParentedProjectiles_Total] = pIn;
        mParentedProjectiles_Total++;

        // Projectiles are parented to this entity so they move with it.
        pIn.transform.SetParent(transform);
    }

    public void parentedProjectile_RemoveAll()
    {
        for (int c = 0; c < mParentedProjectiles_Total; c++)
        {
            // Only projectiles still parented here are deactivated; ones reparented elsewhere are
            // left running.
            if (mParentedProjectiles_Array[c] != null && mParentedProjectiles_Array[c].transform.parent == transform)
            {
                mParentedProjectiles_Array[c].setActive(false);
                mParentedProjectiles_Array[c] = null;
            }
        }

        // The count is zeroed and the array kept, so later adds overwrite the old slots.
        mParentedProjectiles_Total = 0;
    }
    #endregion

    #region PLAYER SPECIFIC CODE

    public void player_RemoveControllingPlayer(cPlayer playerIn)
    {
        // Clears both sides of the link between the player and this entity.
        if (playerIn != null)
        {
            playerIn.mCurrentlyControllingEntity = null;
        }

        mControlledByPlayer = null;
    }

    public void player_SetAsCurrentlyControlling(cPlayer playerIn)
    {
        // Returns early when the player already controls this entity, so nothing is removed and
        // resynced.
        if (playerIn.mCurrentlyControllingEntity == this)
        {
            return; //so we dont remove and resync
        }
        if (playerIn.mCurrentlyControllingEntity != null)
        {
            // The player's previous entity is detached before this one takes over.
            playerIn.mCurrentlyControllingEntity.player_RemoveControllingPlayer(playerIn);
        }
        mControlledByPlayer = playerIn;

        playerIn.setCurrentlyControllingEntity(this);
    }
    #endregion

    #region ENTITY SPAWN TYPES
    /// <summary>
    /// setSortingOrder can be called later - via initFromLevelLoaded, but we need it to setup early on in other circumstances
    /// </summary>
    public void setAsPlayer(cPlayer p)
    {
        // Player data is created once per object and kept across calls.
        if (mPlayerData == null)
        {
            mPlayerData = new cPlayerData(this);
        }

        if (mInventory_StaticForAllPlayers == null)
        {
            mInventory_StaticForAllPlayers = new cInventory(this, false);
        }
        // All player entities share one static inventory object.
        mInventory = mInventory_StaticForAllPlayers;

        mMapPosition = new cMapPosition(0, 0, 0);

        // Recalculated before initFromNewData with a null placeholder, which takes the branch that
        // is neither placeholder nor creature party.
        recalc_Entity(false);

        initFromNewData(null, false);

        // Requires a cEntityType component on this object, which initFromJustSpawned linked.
        mLinkedEntityType.mCharacterData = DBCharacter.get(DBCharacterTQ.characterEnum.Player);
    }

    public void setAsCreatureParty(cEntityData entityDataIn, cFactionData f, cCreatureParty creatureDataOverrideIn = null)
    {
        if (creatureDataOverrideIn == null)
        {
            // A new creature record is made unless one is supplied, and either way it is linked
            // back to this entity.
            mCreaturePartyData = new cCreatureParty(this);
        }
        else
        {
            mCreaturePartyData = creatureDataOverrideIn;
        }

        mCreaturePartyData.mLinkedEntity = this;
        mCreaturePartyData.mEntityData = entityDataIn;

        if (mInventory == null)
        {
            mInventory = new cInventory(this, false);
        }

        mMapPosition = new cMapPosition(0, 0, 0);


        mCreaturePartyData.mFaction = f;

        // Recalculation with a GUI resync so HP and other stats reflect the creature data.
        recalc_Entity(true); //syncs hp etc
    }

    public void recalc_Entity(bool resyncGUIIfOpen = true)
    {
        // Buff totals and alpha are reset before the base recalculation and status buffs below
        // build them up again.
        mBuff_IsConfused = false;
        mBuff_MovementSpeed = 1;
        mSkeletonAlphaVal = 1;

        if (mPlayerData != null)
        {
            mPlayerData.recalcAsPlayer();

            if (resyncGUIIfOpen && mControlledByPlayer != null)
            {
                mControlledByPlayer.mPlayerWindow.sync_FromEntityRecalc();
            }
        }
        else if (getMoreIndepthData() != null)
        {
            getMoreIndepthData().Recalc_AsMODOnly();
        }
        else if (mCreaturePartyData != null)
        {
            mCreaturePartyData.recalcAsCreature();
        }



        //Status impact - done after the base recalc for player or creature, because the above functions clear the buffs etc
        if (mExtension_Status != null)
        {
            // Only active statuses with buff copies contribute, each scaled by its strength
            // multiplier.
            for (int c = 0; c < mExtension_Status.mTotal; c++)
            {
                if (mExtension_Status.mStatusArray[c].mIsActive && mExtension_Status.mStatusArray[c].mBuff_Copy != null)
                {
                    for (int i = 0; i < mExtension_Status.mStatusArray[c].mBuff_Copy.Length; i++)
                    {
                        recalc_CalcFromBuff(mExtension_Status.mStatusArray[c].mBuff_Copy[i], false, mExtension_Status.mStatusArray[c].mStrengthMult);
                    }

                    // Example: two statuses with alpha mods of -0.3 and -0.5 leave 0.2; mods of
                    // -0.8 and -0.5 sum to -0.3, which is clamped to 0 below.
                    mSkeletonAlphaVal += mExtension_Status.mStatusArray[c].mStatusData.mEntityAlphaMod;
                }
            }
        }

        if (mSpineHelper != null)
        {
            // Requires a skeleton on the spine helper whenever a spine helper exists.
            mSpineHelper.mSkeleton.A = Mathf.Clamp(mSkeletonAlphaVal, 0, 1);
        }
    }

    public void recalc_CalcFromBuff(cBuff buffIn, bool isWeaponIn, float multIn = 1)
    {
        // Adds one buff's effect to the running totals, scaled by multIn. Many cases apply only to
        // players, and elemental attack buffs are skipped when they come from a weapon.
        if (buffIn is null) { return; }

        switch (buffIn.mType)
        {
            case cBuff.TYPE_MOVEMENT:
                mBuff_MovementSpeed += buffIn.mAmount * multIn;
                // Example: base 1 with an amount of -0.5 at strength 2 gives 0, which the floor
                // raises to 0.05, so movement never stops entirely.
                mBuff_MovementSpeed = Mathf.Max(mBuff_MovementSpeed, 0.05f);
                break;
            case cBuff.TYPE_HPMULT:
                if (mPlayerData != null)
                {
                    mPlayerData.mEquipBuffTotal_HPMult += buffIn.mAmount * multIn;
                }
                break;

            case cBuff.TYPE_ELEMENTAL_MOD_ATTACK //i though elementattack was deprecated, but its not
                :
                if (isWeaponIn == false && mPlayerData != null)
                {
                    // mCustomInt1 selects which element's stat slot is modified.
                    mPlayerData.mElementStats_Attack.mStat[buffIn.mCustomInt1] += buffIn.mAmount * multIn;
                }
                break;
            case cBuff.TYPE_ELEMENTAL_MOD_DEFENCE //i though elementattack was deprecated, but its not
                :
                if (mPlayerData != null)
                {
                    mPlayerData.mElementStats_Defence.mStat[buffIn.mCustomInt1] += buffIn.mAmount * multIn;
                }

                break;

            case cBuff.TYPE_ELEMENTAL_MULT_ATTACK: //i though elementattack was deprecated, but its not
                if (isWeaponIn == false && mPlayerData != null)
                {
                    mPlayerData.mElementStats_Attack.mStat_MULT[buffIn.mCustomInt1] += buffIn.mAmount * multIn;
                }
                break;
            case cBuff.TYPE_ELEMENTAL_MULT_DEFENCE: //i though elementattack was deprecated, but its not
                if (mPlayerData != null)
                {
                    mPlayerData.mElementStats_Defence.mStat_MULT[buffIn.mCustomInt1] += buffIn.mAmount * multIn;

                }

                break;
            case cBuff.TYPE_EXP_BOOST:
                if (mPlayerData != null)
                {
                    mPlayerData.mBuff_EXPGainMult += buffIn.mAmount * multIn;
                }
                break;
            case cBuff.TYPE_SKILLEXP_BOOST:
                if (mPlayerData != null)
                {
                    mPlayerData.mBuff_SkillEXPGainMult += buffIn.mAmount * multIn;
                }
                break;
            case cBuff.TYPE_HIDDEN_STATUSONLY_CONFUSION:
                mBuff_IsConfused = true;
                break;
            case cBuff.TYPE_HIDDEN_STATUSONLY_STEALTH:
                if (mPlayerData != null)
                {
                    mPlayerData.mBuff_StealthValue += buffIn.mAmount * multIn;
                }
                break;
            case cBuff.TYPE_SPELL_ATTACK_UP:
                if (mPlayerData != null)
                {
                    mPlayerData.mBuff_Spell_AttackMult_FromStatusOrEquip += buffIn.mAmount * multIn;
                }
                break;
            case cBuff.TYPE_CRAFT_CHANCE_BUFF:
                if (mPlayerData != null)
                {
                    mPlayerData.mBuff_Ability_CraftmanshipMult += buffIn.mAmount * multIn;
                }
                break;

            case cBuff.TYPE_KILLFRIENDLYNPC:
                if (mPlayerData != null)
                {
                    // Once set this way, isFriendlyWith lets the player hit friendly NPCs.
                    mPlayerData.mAllowHitFriendlyNPCs = true;
                }
                break;


            case cBuff.TYPE_NULL:
                break;

            default:
                break;
        }

    }

    #endregion

    #region PARTICLE CONTAINER

    // Used in microdungeon's advanceRoom to spawn teh bats
    public void ParticleContainer_Play(int index)
    {
        // Ignores calls before the container was read, negative indices and indices past the
        // number of children.
        if (m_EnityParticle == null || index < 0 || index >= m_EnityParticle.Length)
            return;

        if (m_EnityParticle[index] != null)
            m_EnityParticle[index].Play();
    }

    #endregion

    #region SCALE
    public void scale_SetOverall(float scaleIn, bool setAsMovementSpeedToo)
    {
        mScale_Overall = scaleIn;
        if (setAsMovementSpeedToo)
        {
            mScale_MovementSpeedMult = scaleIn;
        }

        // Only x and y are given; the Vector2 converts to a Vector3 with z 0.
        gameObject.transform.localScale = new Vector2(mScale_Overall, mScale_Overall);


    }
    #endregion

    #region SCENE CHANGE
    public void sceneChange_PrepareForSceneChange()
    {
        // DontDestroyOnLoad is only applied when the object is at the root, where Unity allows it.
        if (transform.parent == null)
        {
            DontDestroyOnLoad(this);
        }

        if (mPlayerData != null)
        {
            mPlayerData.mInteractionManager.sceneChange_PrepareForSceneChange();
        }

        // The object is hidden during the scene change and shown again by
        // sceneChange_ResyncFromSceneChange.
        gameObject.SetActive(false);
    }

    public void sceneChange_ResyncFromSceneChange()
    {
        // The object is reparented under the entity node of the new scene before it is shown.
        transform.parent = cMapPresenter.mParentNode_Entity.transform;

        if (mPlayerData != null)
        {
            mPlayerData.mInteractionManager.sceneChange_ResyncFromSceneChange();
        }

        gameObject.SetActive(true);
    }
    #endregion

    #region SHADOW
    public void shadow_SetActive(bool valIn)
    {
        if (mLinkedEntityType != null && mLinkedEntityType.mSprite_Shadow != null)
        {
            // The shadow sprite lives on the linked entity type, so entities without one have no
            // shadow to toggle.
            mLinkedEntityType.mSprite_Shadow.enabled = valIn;
        }
    }
    #endregion

    #region SPINETRANSFORM
    public void spine_SetVisible(bool valIn)
    {

        if (mSpineHelper == null)
        {
            return;
        }


        //IF ITS BORKED - THE WAY THE PREFAB IS MAKE WE NEED TO CALL FROM THE PLAEYR SO IT WORKS GLOBALLY
        mSpineHelper.mGameObject.SetActive(valIn);
    }
    #endregion

    #region SPRITECYCLING

    public void sprite_SetInitial()
    {
        if (mSpriteRenderer == null) { return; }

        if (mPlayerData != null)
        {
            // resolveSprite is given a random value between 0 and 1.
            mSpriteRenderer.sprite = mEntityData.resolveSprite(cUtil.randomFloat(0, 1));
        }
        else
        {
            mSpriteRenderer.sprite = mEntityData.resolveSprite(cUtil.randomFloat(0, 1));
        }

    }

    /// <summary>
    /// Every 0.18 to 0.198 seconds it swaps in a random sprite while the entity is alive and
    /// active. setActive(true) starts it through mCoroutine_SpriteAnim.
    /// </summary>
    IEnumerator sprite_RandomAnimation()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.18f * cUtil.randomFloat(1, 1.1f));
            if (mIsDead == false)
            {
                if (mIsActive)
                {
                    if (mSpriteRenderer != null)
                    {
                        mSpriteRenderer.sprite = mEntityData.resolveSprite(cUtil.randomFloat(0, 1));
                    }
                }
            }

        }
    }

    #endregion

    #region SPAWN
    public static cEntity container_SpawnNew_AsPlayer(cPlayer playerIn, int entityIndexInPlayerEntities)
    {
        // The array is grown by ten slots before the new player is added.
        if (mStaticArrayTotal >= mStaticArray.Length)
        {
            Array.Resize(ref mStaticArray, mStaticArray.Length + 10);
        }

        cEntity e = cSpawnManager.spawnEntityPlayer().GetComponent<cEntity>();

        if (cMapPresenter.mParentNode_Entity)
        {
            e.transform.parent = cMapPresenter.mParentNode_Entity;

        }

        // Player entities survive scene loads.
        DontDestroyOnLoad(e);

        e.initFromJustSpawned(true);
        mStaticArray[mStaticArrayTotal] = e;

        mStaticArrayTotal++;
        // The in-use count jumps to the full total so loops over in-use entries reach the new
        // player.
        mStaticArrayTotalInUse = mStaticArrayTotal;
        e.setAsPlayer(playerIn);

        if (playerIn != null)
        {
            e.player_SetAsCurrentlyControlling(playerIn);
        }

        // Entity indices 0 and 1 select skins named "0" and "1"; higher indices keep the default
        // skin.
        if (entityIndexInPlayerEntities < 2)
        {
            e.mSpineHelper.setSkin((entityIndexInPlayerEntities).ToString());
        }

        e.mHasBeenInit = true;

        return e;
    }

    public static cEntity container_SpawnNew(cUniquePrefabData uniquePrefabDataIn)
    {
        if (uniquePrefabDataIn != null)
        {
            // Entities with unique prefab data come from that prefab's own pool; the rest come
            // from the shared pool.
            return container_FindFree_UNIQUEPREFAB(uniquePrefabDataIn);
        }

        return container_FindFree();
    }

    //For standard entity types which are placed inline
    public static cEntity container_SpawnNew(cEntityType epIn)
    {
        // Inline entities use the component already in the scene instead of a pooled object, and
        // run both initialisation steps immediately.
        cEntity e = epIn.gameObject.GetComponent<cEntity>();
        e.initFromJustSpawned(true);

        e.initFromNewData_EntityType(epIn, true, true);

        return e;
    }

    /// <summary>
    /// Returns an inactive entity for the caller to bind with initFromNewData; it does not activate
    /// or bind it itself.
    /// </summary>
    public static cEntity container_FindFree()
    {
        //2. reuse a free object
        for (int a = 0; a < mStaticArrayTotal; a++)
        {
            // Reuses the first inactive entry that is not a player; player entries are never
            // handed out again.
            if (mStaticArray[a].mIsActive == false && mStaticArray[a].mPlayerData == null)
            {
                // Raises the in-use high-water mark so clearing and visibility loops cover the
                // reused slot.
                if (a >= mStaticArrayTotalInUse)
                {
                    mStaticArrayTotalInUse = a + 1;
                }
                return mStaticArray[a];
            }
        }

        //3. create a new object to add into the array
        if (mStaticArrayTotal >= mStaticArray.Length)
        {
            // Grows by ten slots when full before instantiating a new entity.
            Array.Resize(ref mStaticArray, mStaticArray.Length + 10);
        }

        // A new entity is instantiated, initialised once, added to the array, and the in-use count
        // set to the total.
        cEntity e = cSpawnManager.spawnEntity().GetComponent<cEntity>();

        e.transform.parent = cMapPresenter.mParentNode_Entity;

        e.initFromJustSpawned(true);
        mStaticArray[mStaticArrayTotal] = e;
        mStaticArrayTotal++;
        mStaticArrayTotalInUse = mStaticArrayTotal;

        
        return e;
    }


    /// <summary>
    /// Works like container_FindFree but on a prefab's own pool, without the player check.
    /// </summary>
    public static cEntity container_FindFree_UNIQUEPREFAB(cUniquePrefabData prefabDataIn)
    {
        //2. reuse a free object
        for (int a = 0; a < prefabDataIn.mMapPresenterTotal; a++)
        {
            if (prefabDataIn.mMapPresenter_Entity[a].mIsActive == false)
            {
                if (a >= prefabDataIn.mMapPresenterTotalInUse)
                {
                    prefabDataIn.mMapPresenterTotalInUse = a + 1;
                }
                return prefabDataIn.mMapPresenter_Entity[a];
            }
        }

        //3. create a new object to add into the array
        if (prefabDataIn.mMapPresenterTotal >= prefabDataIn.mMapPresenter_Entity.Length)
        {
            // Grows by a factor of 1.8, truncated: a ten-slot array becomes eighteen.
            Array.Resize(ref prefabDataIn.mMapPresenter_Entity, (int)(prefabDataIn.mMapPresenter_Entity.Length * 1.8f));
        }


        cEntity e = cUtil.gameObject_InstantiateFromPrefab(prefabDataIn.mPrefab).GetComponent<cEntity>();
        e.transform.parent = cMapPresenter.mParentNode_Entity;

        e.initFromJustSpawned(true);
        prefabDataIn.mMapPresenter_Entity[prefabDataIn.mMapPresenterTotal] = e;
        prefabDataIn.mMapPresenterTotal++;
        prefabDataIn.mMapPresenterTotalInUse = prefabDataIn.mMapPresenterTotal;
        return e;
    }
    #endregion

    #region DELETE ALL EXISTING
    /// <summary>
    /// Deactivates every non-player entity in the shared pool and in each unique prefab pool, and
    /// lowers each in-use count to one past the last player still present.
    /// </summary>
    public static void container_ClearAll_ExceptPlayers()
    {
        int newTotalToUse = 0;

        for (int a = 0; a < mStaticArrayTotalInUse; a++)
        {
            if (mStaticArray[a].mPlayerData != null)
            {
                // Example: players at slots 0 and 3 with in-use 6 deactivate slots 1, 2, 4 and 5
                // and leave in-use at 4.
                newTotalToUse = a + 1;
            }
            else
            {
                mStaticArray[a].setActive(false);
            }
        }

        // A pool with no players ends with an in-use count of 0.
        mStaticArrayTotalInUse = newTotalToUse;

        cUniquePrefabData uniDataObj = null;
        for (int a = 0; a < DBEntity.mUniquePrefabData_Total; a++)
        {
            uniDataObj = DBEntity.mUniquePrefabData[a];

            newTotalToUse = 0;

            // Unique pools are reset the same way.
            for (int b = 0; b < uniDataObj.mMapPresenterTotalInUse; b++)
            {
                if (uniDataObj.mMapPresenter_Entity[b].mPlayerData != null)
                {
                    newTotalToUse = b + 1;
                }
                else
                {
                    uniDataObj.mMapPresenter_Entity[b].setActive(false);
                }
            }

            uniDataObj.mMapPresenterTotalInUse = newTotalToUse;
        }
    }
    #endregion

    #region SPINE VISIBLE
    public static void container_Spine_SetAllVisible(bool valIn)
    {
        // Only the in-use range is touched.
        for (int i = 0; i < mStaticArrayTotalInUse; i++)
        {
            mStaticArray[i].spine_SetVisible(valIn);
        }
    }
    #endregion

    #region MANUAL LOOP


    #region PATHFIND TEST
    public void terrain_UpdateCurrent(bool isEveryOther)
    {
    }

    #endregion


    #region WAYPOINT STUFF
    public cWaypointCurrentlyFollowing waypoint_Get(bool createIfNull)
    {
        if (mWaypoint_Following == null && createIfNull)
        {
            // Created on demand only when createIfNull is set; otherwise the current value,
            // possibly null, is returned.
            mWaypoint_Following = new cWaypointCurrentlyFollowing(null, this);
        }

        return mWaypoint_Following;
    }
    public void waypoint_Discard()
    {
        mWaypoint_Following = null;
    }
    public bool waypoint_HasOverride()
    {
        // An override counts only when it carries waypoint data.
        return (mWaypoint_Following != null && mWaypoint_Following.mCurrent_Override != null && mWaypoint_Following.mCurrent_Override.mWaypointData != null);
    }
    #endregion
    public void FixedUpdate()
    {
        // Nothing runs before initialisation has finished or outside the game state.
        if (mHasBeenInit == false || cCore.mAppState_QuickBool_IsInGame == false) { return; }

        if (cGameTimer.mIsPausedOverall)
        {
            // While paused the body is held in place, but the manual loop below still runs.
            setRigidbyVelocityZero();
        }

        update_ManualLoop_Fixed();




    }
    private void update_ManualLoop_Fixed()
    {
        // Filled in by update_ManualLoop_Fixed_New when the player fires this tick.
        bool wasShooting = false;

        update_ManualLoop_Fixed_New(ref wasShooting);

        //  start reseting combat animation
        if (mPlayerData != null) {
            // A mounted player that is not shooting returns the mount's laser to idle.
            if(isInMount() && wasShooting == false && mExtension_Mount.mCurrentMount.m_Laser != null)
            {
                mExtension_Mount.mCurrentMount.m_Laser.SetState_IfNotInactive(c2DSideScroller_Turret_Laser.enumState.idle);
            }
        }


        if (cCore.mAppState_QuickBool_IsInGame)
        {
            blink_Update();
        }

        if (mEntityName != null)
        {
            mEntityName.updateManual();
        }

        if (mExtension_Status != null)
        {
            // Statuses age on the generic timer.
            mExtension_Status.updateManual(Time.deltaTime * cGameTimer.mTimerMult_Generic);
        }





        // The death fade sets alpha to time left over the maximum: a maximum of 2 with 0.5 left
        // gives 0.25.
        if (m_Death_AutofadeActive && m_Death_AutofadeTimeLeft > 0)
        {
            m_Death_AutofadeTimeLeft = Mathf.Max(0.0f, m_Death_AutofadeTimeLeft - (Time.deltaTime * cGameTimer.mTimerMult_Generic));
            float entity_alpha = m_Death_AutofadeTimeLeft / m_Death_AutofadeTimeMax;
            if (mSpineHelper != null && mSpineHelper.mSkeleton != null)
            {
                mSpineHelper.mSkeleton.A = entity_alpha;
            }
        }


        ColorFlicker_Update();




        // A fallback countdown for deaths: when it reaches zero the death handler runs even if no
        // deathFinished event arrived.
        if (mDeathBackupCounter > 0)
        {
            mDeathBackupCounter -= Time.deltaTime * (mPlayerData != null ? cGameTimer.mTimerMult_Player : cGameTimer.mTimerMult_Generic);

            // A death delayed by dialogue plays once the generic timer runs again, and the
            // countdown becomes the value returned by animation_SetDead.
            if (cGameTimer.mTimerMult_Generic != 0 && m_PlayDieAfterDialogue == true)
            {
                mSpineHelper.reset_InteruptTrack_All();
                mDeathBackupCounter = animation_SetDead(true);

                m_PlayDieAfterDialogue = false;
            }

            // setActive and the deathFinished event zero the counter, so this call only happens
            // when neither came first.
            if (mDeathBackupCounter <= 0)
            {
                cGameChanger.death_HandleDeath_AnimationFinished(this);
            }
        }



        if (mControlledByPlayer != null && mControlledByPlayer.mPlayerHitDirectionObject != null)
        {
            mControlledByPlayer.mPlayerHitDirectionObject.updateManual(this);
        }


    }



    /// <summary>
    /// The body of the fixed update. Players run their data update, input, automove, shooting,
    /// sorting and regeneration; non-players run AI and their turret. Both then age the combat
    /// cooldown and advance the flip.
    /// </summary>
    private void update_ManualLoop_Fixed_New(ref bool wasShooting)
    {
        if (mIsActive == false) { return; }


        if (cCore.isInGame() == false)
        {
            return;
        }



        if (mSpineHelper != null)
        {
            // Players and creature party members animate on the player timer, and others on the
            // generic timer.
            mSpineHelper.syncTimeScale_All(
                (mPlayerData != null || mCreaturePartyData != null) ? cGameTimer.mTimerMult_Player_SpineAnim : cGameTimer.mTimerMult_Generic_SpineAnim
            );
        }

        if (mPlayerData != null)
        {
            mPlayerData.update_Fixed(UnityEngine.Time.deltaTime * cGameTimer.mTimerMult_Player);

            // A dead player only runs side-scrolling dead-body movement and then returns, so
            // cooldown and flip do not advance while dead.
            if (mIsDead)
            {
                if (affectedByGravity() && mControlledByPlayer != null)
                {
                    mControlledByPlayer.movement_Update_As2DSideScroller_ASDEADENTITY(transform.position);
                }

                return;
            }



            // While fishing, movement input is zeroed so the player stands still.
            if (isFishing())
            {
                if (mControlledByPlayer != null)
                {
                    mControlledByPlayer.mInputManager_Mem.mMovementVector = Vector2.zero;
                }
            }
            else
            {
                if (mExtension_Automove != null)
                {
                    // The automove drives the player until it reports it is finished, and is then
                    // dropped.
                    if (mExtension_Automove.movement_Update(transform.position) == false)
                    {
                        automove_Delete();
                    }
                }
                else if (mControlledByPlayer != null)
                {
                    // Input is ignored while a mount is entering, exiting or starting up.
                    if (mExtension_Mount == null || mExtension_Mount.isEnteringOrExitingOrStartingUp() == false)
                    {
                        if (isOK(true))
                        {
                            animation_SetMoving(mControlledByPlayer.movement_Update(transform.position));
                        }
                        else
                        {
                            animation_SetMoving(0);
                            flip_RotateY(0);
                        }

                        if (mControlledByPlayer.mInputManager_Mem.mCombatPressed)
                        {
                            // The player faces the shot direction, left when its x is negative,
                            // unless an attack already locks the facing.
                            flip_Set(mControlledByPlayer.mInputManager_Mem.mCombatVector.x < 0);
                            flip_RotateY(mControlledByPlayer.mInputManager_Mem.mCombatVector.y);
                            wasShooting = true;

                            cCombatManager.combat_PlayerRequestShoot(this, mControlledByPlayer.mInputManager_Mem.mCombatVector);
                        }
                    }
                }
            }


            setSortingOrder();


            // HP regeneration runs on the 5000 ms tick and never while paused.
            if (cUtil.isUniversalTimeActiveThisFrame_FIXED_UPDATE_5000ms() && cGameTimer.mIsPausedOverall == false)
            {
                cGameChanger.regen_Process_Player_HP(this);
            }
        }
        else
        {
            if (cGameTimer.mIsPausedOverall) //done here, so we dont even set the animation to be jerry to idle when its paused
            {

                animation_SetMoving(0);
                flip_Update();
                return;
            }

            // AI runs only when not paused; the paused branch above returns after idling and
            // flipping.
            cAIManagerTQ.processAI_FIXED_UPDATE(this, mAI_Type);

            c2DSideScroller_Turret t = getTurret();
            if (t != null)
            {

                t.updateManual(this);
            }

            setSortingOrder();
            // Cleared after the first AI tick following a bind.
            mAI_HasJUSTComeIntoScope = false;
        }

        if (mCombat_CooldownMS > 0)
        {
            // Counts down on the player timer for players and the generic timer for others.
            mCombat_CooldownMS -= UnityEngine.Time.deltaTime * (mPlayerData != null ? cGameTimer.mTimerMult_Player : cGameTimer.mTimerMult_Generic);
        }
        // Flip is advanced last, after AI or input may have changed the target.
        flip_Update();

    }

    #endregion

    //----------------------------------------------------------------------------------
    #region LINKS
    //Linked Transforms
    [NonSerialized] public Transform mTransform_FootPosition;
    /// <summary>
    /// Makes footPosition_Set run once per object.
    /// </summary>
    bool mTransform_FootPosition_HasBeenSet = false;
    /// <summary>
    /// Local y of the foot transform recorded by footPosition_Set.
    /// </summary>
    private float mTransform_FootPosition_ConvertedTo2DMapPosition;
    //Should be manually linked: 
    public Transform mTransform_SpineAnimation;
    public Transform mTransform_SubMergeMaskLocation;
    public Transform mHPBarLocation;
    public Transform mFlipTransform;
    Vector3 mOriginalScale;

    [NonSerialized] public bool mHasFullyInit;
    [NonSerialized] public cEntityPlaceholder mLinkedPlaceholder;
    [NonSerialized] public cEntityType mLinkedEntityType;
    /// <summary>
    /// Lets the first setActive call run in full even when the requested state matches mIsActive.
    /// </summary>
    [NonSerialized] public bool mIsActive_HasBeenSetYet;
    /// <summary>
    /// Gates FixedUpdate; set by initFromNewData_EntityType and container_SpawnNew_AsPlayer.
    /// </summary>
    [NonSerialized] public bool mHasBeenInit;
    [NonSerialized] public cAllShaderHelper mAllShaderHelper;
    [NonSerialized] public cSpineHelper mSpineHelper;
    SpriteRenderer mSpriteRenderer;
    public Transform mCameraFollowTargetPosition;
    [NonSerialized] public float mFollowing_MapPosition_OffsetTileX;
    [NonSerialized] public float mFollowing_MapPosition_OffsetTileY;

    /// <summary>
    /// Set by player_SetAsCurrentlyControlling; non-null means input drives this entity.
    /// </summary>
    [NonSerialized] public cPlayer mControlledByPlayer;


    /// <summary>
    /// the player sprite (with green border), the scope sprite (black block), the petSprite
    /// </summary>
    [NonSerialized] public cPlayerData mPlayerData;
    //the creature sprite (with petWorld/petBattle)
    [NonSerialized] public cCreatureParty mCreaturePartyData;


    /// <summary>
    /// Floating HP bar for the player and possibly other AI enttites that need it
    /// </summary>
    public cMapHPBar mMapHPBar;


    /// <summary>
    /// used to make syure the enttiy name fades with the rooms etc
    /// </summary>
    [NonSerialized] public cMapText_EntityName mEntityName;


    [NonSerialized] public cEntityExtension_Automove mExtension_Automove;
    [NonSerialized] public cEntityExtension_Mount mExtension_Mount;
    [NonSerialized] public cEntityExtension_PortalPersonal mExtension_PortalPersonal;



    /// <summary>
    /// For placeholder entities this is the placeholder's extension, shared rather than owned.
    /// </summary>
    [NonSerialized] public cEntityExtension_Status mExtension_Status;

    [NonSerialized] public cEntityExtension_SubmergeMask mExtension_Submerge;

    [NonSerialized] public Rigidbody2D mRigidbody2D;
    /// <summary>
    /// Filled from GetComponent in initFromJustSpawned when not linked in the inspector.
    /// </summary>
    public UnityEngine.Rendering.SortingGroup mSortingGroup;
    [NonSerialized] public Collider2D mCollider;
    /// <summary>
    /// Collider offset as it was at spawn, or zero without a collider.
    /// </summary>
    [NonSerialized] public Vector2 mCollider_OriginalOffset;

    [NonSerialized] public cEntityData mEntityData;
    [NonSerialized] public cMapPosition mMapPosition;


    //2d sidescroller
    [NonSerialized] public Vector2 mPhysics_2DSideScroller;
    #endregion



    //CHARACTER STUFF

    /// <summary>
    /// Dead flip individually on the A marker and the sprite for now, should be handled elsewhere
    /// </summary>
    [NonSerialized] public bool mIsDead = false;

    [NonSerialized] public bool mIsFalling = false;

    [NonSerialized] public bool mDeleteLinkedPlaceholderOnSetActiveFalse = false;
    /// <summary>
    /// Counted down in the fixed update by deltaTime times a timer multiplier; attacks are allowed
    /// at 0 or below.
    /// </summary>
    [NonSerialized] public float mCombat_CooldownMS;//insead of decreasing the AP, i should be increasin the maxAttackPower

    /// <summary>
    /// When set, the fixed update plays the die animation once the generic timer runs and clears
    /// the flag.
    /// </summary>
    [NonSerialized] public bool m_PlayDieAfterDialogue;

    //General, needed for AI for all types
    [NonSerialized] public bool mIsOnGround = false;//every time enters level it will get updated for frist time so doesnt matter what value here... but should rather set it  to true?

    #region AI
    /// <summary>
    /// Passed to the AI manager each tick and checked by affectedByGravity for flying enemies.
    /// </summary>
    public cAIManagerTQ.aiType mAI_Type;
    public bool mAI_StartOffFacingLeft;
    [NonSerialized] public float mAI_WanderingTurretAngle;
    [NonSerialized] public bool mAI_HasJUSTComeIntoScope;
    [NonSerialized] public int mAI_SubRoutine;
    [NonSerialized] public cEntity mAI_CombatTarget;
    [NonSerialized] public bool mAI_IsExploding;
    [NonSerialized] public cEntity mAI_FollowTarget;
    [NonSerialized] public Vector3 mAI_WanderNew_Direction;
    [NonSerialized] public Vector3 mAI_Wander_OriginalPosition;
    [NonSerialized] public float mAI_WanderNew_TimeLeft;
    [NonSerialized] public cMapPosition mAI_WanderPosition;
    [NonSerialized] public bool mAI_IsAttacking;
    [NonSerialized] public bool mAI_IsLeaping;
    [NonSerialized] public Vector3 mAI_AttackDirection;
    [NonSerialized] public cProjectileData mAI_AttackCurrentData;
    #endregion

    [NonSerialized] public cInventory mInventory;
    /// <summary>
    /// Shared by every player entity; created by the first setAsPlayer call.
    /// </summary>
    [NonSerialized] public static cInventory mInventory_StaticForAllPlayers;

    /// <summary>
    /// Restarted by setActive(true) when set.
    /// </summary>
    IEnumerator mCoroutine_SpriteAnim;

    [NonSerialized] public bool mBuff_IsConfused;
    /// <summary>
    /// Fallback death countdown; zeroed by setActive and by the deathFinished event.
    /// </summary>
    [NonSerialized] public float mDeathBackupCounter;


    [NonSerialized] public bool mIsMountAndBeingRiddenOn;

    [NonSerialized] public Transform mTransform_PreviousParent;

    public cWaypointCurrentlyFollowing mWaypoint_Following;

    [NonSerialized] public float mPathFinding_LastCheckedTilePosX;
    [NonSerialized] public float mPathFinding_LastCheckedTilePosY;
    public cPathFinding_2DTopDown_ResolvedPath mPathFinding_ResolvedPath;

    /// <summary>
    /// Number of used slots in mParentedProjectiles_Array.
    /// </summary>
    [NonSerialized] public int mParentedProjectiles_Total = 0;
    [NonSerialized] public cProjectile[] mParentedProjectiles_Array;

    [NonSerialized] public bool mMoveToPostion_PreviousFramePosition_CheckEvery2Frames;
    [NonSerialized] public Vector3 mMoveToPostion_PreviousFramePosition; //means 1/5th as efficient

    #region PARTICLE CONTAINER
    public Transform m_ParticleContainer;
    /// <summary>
    /// Built from the particle container's children in initFromJustSpawned.
    /// </summary>
    cEntityParticle[] m_EnityParticle;
    #endregion

    #region ON DEATH ACTIONS
    public cScriptableAction mAction_OnDeath;
    #endregion

    #region AUTOFADE
    /// <summary>
    /// Fade state read by the fixed update; animation_ResetDeathAutofade turns it off and restores
    /// alpha.
    /// </summary>
    [NonSerialized] public bool m_Death_AutofadeActive;
    [NonSerialized] public float m_Death_AutofadeTimeLeft;
    [NonSerialized] public float m_Death_AutofadeTimeMax;
    #endregion

    #region COLORFLICKER
    [NonSerialized] public bool m_ColorFlicker_Active;
    [NonSerialized] public Color m_ColorFlicker_WorkingColor;
    #endregion

    // WIP these are just temporary values for now since Entitys do not hold an instance of one of these right now.  
    public const float FLEWFIE_FALL_ANIM_DELAY = 0.20f;
    /// <summary>
    /// Lower bound of the coyote window: jumps are allowed while the fall delay is at least this
    /// value.
    /// </summary>
    public const float FLEWFIE_FALL_ANIM_DELAY_CAYOTE = 0.10f;

    [NonSerialized] public bool m_HMParty_IsInParty;

    #region STATIC CONTAINER
    /// <summary>
    /// Shared pool of pooled and player entities, grown by ten slots when full.
    /// </summary>
    public static cEntity[] mStaticArray = new cEntity[50];
    /// <summary>
    /// Slots filled so far; slots at or beyond this index are empty.
    /// </summary>
    public static int mStaticArrayTotal = 0;
    /// <summary>
    /// High-water mark of slots that may be active; clearing and visibility loops only go this far.
    /// </summary>
    public static int mStaticArrayTotalInUse = 0;
    #endregion

}
