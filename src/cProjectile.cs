/*
 * Pooled Unity projectile. container_SpawnNew takes a free instance from the pool kept on the
 * projectile data's unique prefab, instantiating one and caching its components through
 * initFromJustSpawned when none is free. The caller then runs initFromNewData_ to aim, place,
 * style and activate it. FixedUpdate drives each active projectile: it counts down an optional
 * start delay, homes, spins or grows, moves, and ends the projectile on lifespan or when it leaves
 * camera scope. OnTriggerEnter2D sends hits to entities, mounts, map objects, switches and mining
 * terrain, and removal lets a die animation or particle system finish before setActive(false)
 * frees the pooled slot.
 */
using UnityEngine;

public class cProjectile : MonoBehaviour
{
    /// <summary>
    /// Spine animation names that a projectile's skeleton is expected to contain; the wait
    /// animation loops while a delayed start counts down, start is followed by a looping idle, and
    /// die plays on removal.
    /// </summary>
    public const string ANIM_WAITBEFORESTART_INVISIBLE = "waitBeforeStart_Invisible";
    public const string ANIM_START = "start";
    public const string ANIM_IDLE = "idle";
    public const string ANIM_DIE = "die";

    /// <summary>
    /// Spine event names read by anim_HandleEvent; the force-finished event is what deactivates a
    /// Spine projectile that has no particle system after its die animation.
    /// </summary>
    public const string ANIM_EVENT_FORCESETINACTIVE = "die_ForceFinished";
    public const string ANIM_EVENT_COLLIDER_ENABLE = "collider_Enable";
    public const string ANIM_EVENT_COLLIDER_DISABLE = "collider_Disable";
    public const string ANIM_EVENT_SFX_IDLE = "sfxIdle";

    /// <summary>
    /// Shared scratch colour, reused by the fade-out in FixedUpdate so each step writes to one
    /// static value.
    /// </summary>
    public static Color mWorkingColor;

    public static cProjectile[] mStaticArray = new cProjectile[180];
    public static int mStaticArrayTotal = 0;
    public static int mStaticArrayTotalInUse = 0; //...used for look-throughs to avoid wasting cycles

    //.properties: Internal_only. Important ones to know about.
    [System.NonSerialized] public bool mIsActive = false; //Internal use only. DO NOT SET TO FALSE FROM OUTSIDE THIS CLASS, USE setActive instead.
    /// <summary>
    /// Countdown fed by the scaled time step in FixedUpdate; while above zero the projectile has
    /// zero scale, its collider stays off, and it skips movement, homing and lifespan until
    /// init_FromDelayedWait runs.
    /// </summary>
    [System.NonSerialized] public float mDelayTillStartMS = 0f;
    [System.NonSerialized] public bool mIsWaitingForParticleToEnd = false; //When true, this projectile is finished. Internal use only.
    [System.NonSerialized] public bool mSourcedFromMapObject = false;
    [System.NonSerialized] public cProjectileData mProjectileData;
    [System.NonSerialized] public cItemData mSourceItemData;
    [System.NonSerialized] public cFactionData mSourceFaction;
    /// <summary>
    /// Only one source group is filled per launch by initFromNewData_; resolveSourceEntity checks
    /// player, NPC placeholder, side-scroller type, then creature party in that order.
    /// </summary>
    [System.NonSerialized] public cEntity mSourceEntity_PlayerOnly; //Can be cached, only cleared when projectile is SPAWNED FROM. PLAYER-ONLY.
    [System.NonSerialized] public cEntity mSourceEntity_CreatureParty; //Can be cached, only cleared when projectile is SPAWNED FROM. CREATURE-PARTY-ONLY.
    [System.NonSerialized] public cEntityPlaceholder mSourceEntity_NPCOnly_Placeholder; //Can be cached, only cleared when projectile is SPAWNED FROM. NPC-ONLY.
    [System.NonSerialized] public cEntityType mSourceEntity_NPCOnly_Placeholder2DSideScroller; //Can be cached, only cleared when projectile is SPAWNED FROM. NPC-ONLY.
    [System.NonSerialized] public cMapObjectPlaceholder mSourceMapObjectPlaceholder; //Can be cached, only cleared when projectile is SPAWNED FROM.
    [System.NonSerialized] public float mAngle_Radians = 0;
    [System.NonSerialized] public bool mIsBackstab = false;
    /// <summary>
    /// Used for tile checks during random spawn offsets and as the Y input to setSortingOrder.
    /// </summary>
    [System.NonSerialized] public cMapPosition mMapPosition = new cMapPosition(0f, 0f, 0);
    /// <summary>
    /// Velocity from the data times the caller's extra multiplier; zero keeps the projectile in
    /// place.
    /// </summary>
    [System.NonSerialized] public float mSpeedMult = 1f;
    /// <summary>
    /// Seconds-like budget reduced by the scaled time step each FixedUpdate; reaching zero starts
    /// removal.
    /// </summary>
    [System.NonSerialized] public float mLifespan = 5f;
    //.end_properties

    //.properties: Authoritative
    public Vector3 mDirection = new Vector3(0f, 0f, 0f);
    public Sprite[] mSpriteRandomChooseFrom = null;
    public float mCombat_StrengthMult = 1f;
    /// <summary>
    /// Per-projectile combat data, refilled on every launch from the caller's hit data, the
    /// projectile data, or a reset.
    /// </summary>
    public cCombat_WeaponHitData_Sub mCombat_WeaponHitData = new cCombat_WeaponHitData_Sub();
    //.end_properties

    //.properties: self-references
    private SpriteRenderer mSpriteRenderer; // = null;
    private UnityEngine.Rendering.SortingGroup mSortingGroup; // = null;
    public SpriteRenderer mSpriteRenderer_ItemGlow; // = null;
    private bool mItemGlowActive = false;
    private Sprite mDefaultSprite = null;
    private Collider2D mCollider;
    [System.NonSerialized] public ParticleSystem mParticleSystem;
    /// <summary>
    /// Kept so a delayed projectile, which is shown at zero scale, can be restored to its intended
    /// size when the delay ends.
    /// </summary>
    private Vector3 mResolvedScale;
    public cEntity mHomingOnly_TargetEntity; //If not null and this is a homing projectile, it will target THIS entity only. Used for moving pets.
    private float mBehaviour_ResolvedRotationSpeedMult; //Will be randomiseFrompositive/neg based upon the data
    /// <summary>
    /// Time left before the collider is toggled to register overlaps again; reloaded from the
    /// data's interval.
    /// </summary>
    private float mBehaviour_ReenableCollision_TimeLeft;
    public cSpineHelper mAnimation_SpineHelper;
    //.end_properties

    //.properties: Temporary Used only & tempWorking
    private cEntity mWorkingEntity;
    private cMapObject mWorkingMapObject;
    private cMount mWorkingMount;
    //.end_properties

    public static Transform DEFAULT_PARENT_OBJECT_TRANSFORM_SHOULDBE_DONTDESTROYONLOAD;

    /// <summary>
    /// One-time setup for a freshly instantiated pool member: caches the renderer, sorting group,
    /// collider and particle system, wires Spine events to anim_HandleEvent, and records the
    /// prefab's own sprite as the fallback sprite used later by initFromNewData_.
    /// </summary>
    public bool initFromJustSpawned(cProjectileData dataIn)
    {
        mSpriteRenderer = transform.GetComponent<SpriteRenderer>();
        mSortingGroup = transform.GetComponent<UnityEngine.Rendering.SortingGroup>();
        Spine.Unity.SkeletonAnimation skeletonAnimation = transform.GetComponent<Spine.Unity.SkeletonAnimation>();
        if (skeletonAnimation != null) { mAnimation_SpineHelper = new cSpineHelper(skeletonAnimation, anim_HandleEvent); }
        mDefaultSprite = mSpriteRenderer ? mSpriteRenderer.sprite : null;
        mCollider = GetComponent<Collider2D>();

        // Every projectile lives under this shared parent while pooled; setActive(false) moves it
        // back here if a launch had parented it elsewhere.
        transform.SetParent(DEFAULT_PARENT_OBJECT_TRANSFORM_SHOULDBE_DONTDESTROYONLOAD);
        mParticleSystem = GetComponent<ParticleSystem>();

        if (mSpriteRenderer_ItemGlow) { mSpriteRenderer_ItemGlow.enabled = false; }

        return true;
    }

    //Mobile or Windows projectile creation
    public bool initFromNewData_(cItemData itemDataIn, cMapPosition mapPositionIn, Vector2 directionIn, cEntity sourceEntity = null, cMapObject sourceMapObject = null, float scaleIn = 1f, float extraSpeedMultIn = 1f, float extraLifespanMultIn = 1f, float extraProjectForwardsByMultIn = 1f, 
        Sprite spriteOverideIn = null, cCombat_WeaponHitData_Sub combat_WeaponHitDataIn = null, float delayActivationForMS = 0f,
        cEntity homingOnly_TargetEntity = null, bool homingOnly_OverwriteDirection = true, float strengthMultIn = 1f, cElementStats special_ElementStats_FromPlayerEntity_MagicElementsToCombine = null, 
        bool isFromItemTrap = false)
    {
        // A player source with any stealth buff marks the shot as a backstab.
        bool statusIsStealh = (sourceEntity != null && sourceEntity.mPlayerData != null && sourceEntity.mPlayerData.mBuff_StealthValue > 0f);
        this.mHomingOnly_TargetEntity = homingOnly_TargetEntity;
        // With a homing target and overwrite enabled, the aim becomes the unit vector from source
        // to target; if both stand at the same spot the direction becomes zero rather than
        // dividing by zero.
        if (this.mHomingOnly_TargetEntity != null && homingOnly_OverwriteDirection && sourceEntity != null)
        {
            Vector3 diff = this.mHomingOnly_TargetEntity.transform.position - sourceEntity.transform.position;
            if (diff.magnitude != 0) { directionIn = diff / diff.magnitude; }
            else { directionIn = Vector3.zero; }
        }
        this.mDirection = directionIn;
        this.mDirection.z = 0f;
        this.mIsBackstab = statusIsStealh;

        this.mSourceItemData = itemDataIn;
        this.mSourcedFromMapObject = sourceMapObject != null;
        this.mSourceMapObjectPlaceholder = sourceMapObject != null ? sourceMapObject.mLinkedPlaceholder : null;
        // Players and creature-party members are stored directly, while other entities are stored
        // through their placeholder and entity type, so resolveSourceEntity later reaches the
        // entity through those links; all other source fields are cleared so stale references from
        // an earlier launch cannot survive in the pooled instance.
        if (sourceEntity != null)
        {
            this.mSourceFaction = sourceEntity.getFaction();
            if (sourceEntity.mPlayerData != null)
            {
                this.mSourceEntity_NPCOnly_Placeholder = null;
                this.mSourceEntity_NPCOnly_Placeholder2DSideScroller = null;
                this.mSourceEntity_PlayerOnly = sourceEntity;
                this.mSourceEntity_CreatureParty = null;
            }
            else if (sourceEntity.mCreaturePartyData != null)
            {
                this.mSourceEntity_NPCOnly_Placeholder = null;
                this.mSourceEntity_NPCOnly_Placeholder2DSideScroller = null;
                this.mSourceEntity_PlayerOnly = null;
                this.mSourceEntity_CreatureParty = sourceEntity;
            }
            else
            {
                this.mSourceEntity_NPCOnly_Placeholder = sourceEntity.mLinkedPlaceholder;
                this.mSourceEntity_NPCOnly_Placeholder2DSideScroller = sourceEntity.mLinkedEntityType;
                this.mSourceEntity_PlayerOnly = null;
                this.mSourceEntity_CreatureParty = null;
            }
        }
        else { this.mSourceFaction = null; this.mSourceEntity_NPCOnly_Placeholder = null; this.mSourceEntity_NPCOnly_Placeholder2DSideScroller = null; this.mSourceEntity_PlayerOnly = null; this.mSourceEntity_CreatureParty = null; }

        // Hit data priority: caller's hit data, then the projectile data's hit data, else a reset;
        // mProjectileData must already be set, which container_SpawnNew does before this runs.
        if (combat_WeaponHitDataIn == null)
        {
            if (this.mProjectileData.mCombat_HitData != null) { this.mCombat_WeaponHitData.copy(this.mProjectileData.mCombat_HitData, null); }
            else { this.mCombat_WeaponHitData.reset(); }
        }
        else { this.mCombat_WeaponHitData.copy(combat_WeaponHitDataIn, null); }

        // Player magic elements are merged after the copy so they are not overwritten by it.
        if (special_ElementStats_FromPlayerEntity_MagicElementsToCombine != null)
        {
            DBElementTQ.combine_MagicOnly(this.mCombat_WeaponHitData, special_ElementStats_FromPlayerEntity_MagicElementsToCombine);
        }

        this.mCombat_StrengthMult = strengthMultIn;

        // Creature-party sources then have the copied hit data adjusted from their creature stats.
        if (sourceEntity != null && sourceEntity.mCreaturePartyData != null) //reset to apply success mults
        {
            cFormulaManagerTQ.combat_AdjustWeaponHitDataFromCreatureStats(mProjectileData, mCombat_WeaponHitData, sourceEntity.mCreaturePartyData);
        }

        this.mAngle_Radians = Mathf.Atan2(this.mDirection.y, this.mDirection.x);

        Transform parentTransform = null;
        if (sourceEntity != null)
        {
            parentTransform = sourceEntity.transform;
            // A turret overrides the aim with the vector from the turret's base to its barrel
            // transform and launches from the barrel.
            c2DSideScroller_Turret turret = sourceEntity.getTurret();
            if (turret != null)
            {
                this.mDirection = turret.mTransform_Turret_Actual.position - turret.transform.position;
                this.mAngle_Radians = Mathf.Atan2(this.mDirection.y, this.mDirection.x);
                parentTransform = turret.mTransform_Turret_Actual;
            }
        }
        else if (sourceMapObject != null)
        {
            parentTransform = sourceMapObject.transform;
        }

        // Precondition: a source entity or a source map object must be given, because the start
        // position is read from the chosen parent transform.
        this.transform.position = parentTransform.position;
        this.mLifespan = this.mProjectileData.mBehaviour_Lifespan * extraLifespanMultIn;
        this.mSpeedMult = this.mProjectileData.mBehaviour_Velocity_0IfStatic * extraSpeedMultIn;
        this.mBehaviour_ResolvedRotationSpeedMult = this.mProjectileData.mBehaviour_Rotation_OverTime_0IfNone;
        // Rotation speed may get a random sign and, when a minimum is set, a random factor between
        // the data's minimum and maximum; for example speed 2 with sign -1 and factor 1.5 resolves
        // to -3.
        if (this.mProjectileData.mBehaviour_Rotation_OverTime_0IfNone != 0)
        {
            if (this.mProjectileData.mBehaviour_Rotation_OverTime_RandomiseDir) { this.mBehaviour_ResolvedRotationSpeedMult *= cUtil.randomFloat1orMinus1(); }
            if (this.mProjectileData.mBehaviour_Rotation_OverTime_RandomiseMultOnInit_Min != 0) { this.mBehaviour_ResolvedRotationSpeedMult *= cUtil.randomFloat(this.mProjectileData.mBehaviour_Rotation_OverTime_RandomiseMultOnInit_Min, this.mProjectileData.mBehaviour_Rotation_OverTime_RandomiseMultOnInit_Max); }
        }
        this.mDelayTillStartMS = delayActivationForMS;
        // Example: prefab scale (1,1,1), scaleIn 2 and data scale 0.5 give (1,1,1); a delayed
        // launch stays at zero scale until init_FromDelayedWait applies this value.
        this.mResolvedScale = this.mProjectileData.mUniquePrefabData.mPrefab.transform.localScale * scaleIn * this.mProjectileData.mBehaviour_Scale;
        this.transform.localScale = delayActivationForMS <= 0 ? mResolvedScale : Vector3.zero;
        if (mProjectileData.mBehaviour_ProjectForwardsOnCreation_ByAmount != 0) //Useful for spears that need to 'start' them forwards a bit so their sweep isnt restricted
        {
            // Example: direction (1,0,0), amount 0.5 and multiplier 2 move the spawn point one
            // unit ahead of the source.
            this.transform.position = this.transform.position + this.mDirection * this.mProjectileData.mBehaviour_ProjectForwardsOnCreation_ByAmount * extraProjectForwardsByMultIn;
        }
        this.mBehaviour_ReenableCollision_TimeLeft = this.mProjectileData.mBehaviour_ReEnableCollisionEveryMS;
        // Parented projectiles are not moved in FixedUpdate, so they follow the source entity
        // instead; item traps never parent.
        if (sourceEntity != null && this.mProjectileData.mBehaviour_ParentToSourceEntity && !isFromItemTrap) { sourceEntity.parentedProjectile_Add(this); }
        // The -90 degree offset turns a sprite drawn facing up toward the direction: direction
        // (1,0) gives angle 0 and a -90 degree turn, pointing it right.
        if (this.mProjectileData.mAppearance_SetRotationToDirection) { this.transform.rotation = Quaternion.AngleAxis(-90f + this.mAngle_Radians*Mathf.Rad2Deg, Vector3.forward); }
        if (mSpriteRenderer)
        {
            // Sprite priority: explicit override, then the item's sprite, then, if the data allows
            // it, a random pick from mSpriteRandomChooseFrom or the prefab's own sprite.
            mSpriteRenderer.sprite = spriteOverideIn ? spriteOverideIn : (itemDataIn != null ? itemDataIn.mItemNewData.mSprite : null); //Give override priority
            if (mSpriteRenderer.sprite == null && mProjectileData.mAppearance_UseDefaultSpriteIfNoneSpecified)
            {
                if (mSpriteRandomChooseFrom != null && mSpriteRandomChooseFrom.Length > 0) { mSpriteRenderer.sprite = mSpriteRandomChooseFrom[cUtil.randomInt(mSpriteRandomChooseFrom.Length)]; }
                else { mSpriteRenderer.sprite = mDefaultSprite; }
            }
            mSpriteRenderer.color = mProjectileData.mAppearance_SpriteColorOverride != null ? mProjectileData.mAppearance_SpriteColorOverride.mColor : Color.white;
        }
        if (mSpriteRenderer_ItemGlow)
        {
            // The glow takes the item's glow RGB with the shared flicker alpha; FixedUpdate keeps
            // refreshing that alpha while the glow is enabled.
            if (itemDataIn != null && itemDataIn.mColorGlow != null)
            {
                mSpriteRenderer_ItemGlow.color = new Color(itemDataIn.mColorGlow.mColor.r, itemDataIn.mColorGlow.mColor.g, itemDataIn.mColorGlow.mColor.b, cColor.mFlickerColor_SuperFast.mColor.a);
                mSpriteRenderer_ItemGlow.enabled = true;
            }
            else
            {
                mSpriteRenderer_ItemGlow.enabled = false;
            }
        }

        if (this.mAnimation_SpineHelper != null)
        {
            if (this.mProjectileData.mAppearance_Spine_SkinName_CanBeNull != null) { this.mAnimation_SpineHelper.setSkin(ref this.mProjectileData.mAppearance_Spine_SkinName_CanBeNull); }
            // A delayed launch loops the invisible wait animation and stops the extra tracks;
            // otherwise start plays once and idle is queued to loop after it.
            if (this.mDelayTillStartMS > 0)
            {
                this.mAnimation_SpineHelper.play(cProjectile.ANIM_WAITBEFORESTART_INVISIBLE, true, 0, true, true, true, 1f, false, 1f, false);
                if (this.mProjectileData.mAppearance_Spine_ExtraAnimation != null) { this.mProjectileData.mAppearance_Spine_ExtraAnimation.stopTracks(this.mAnimation_SpineHelper); }
            }
            else
            {
                this.mAnimation_SpineHelper.play(cProjectile.ANIM_START, false, 0, false, false, true, 1f, false, 0f, false);
                this.mAnimation_SpineHelper.queue(cProjectile.ANIM_IDLE, true, 0);
                if (this.mProjectileData.mAppearance_Spine_ExtraAnimation != null) { this.mProjectileData.mAppearance_Spine_ExtraAnimation.play(this.mAnimation_SpineHelper); }
            }
        }

        if (this.mParticleSystem) { this.mParticleSystem.Play(); }

        // Delayed launches play their creation sound later, from init_FromDelayedWait.
        if (this.mDelayTillStartMS <= 0) { this.playSound_Create(); }
        setActive(true);
        return true;
    }

    /// <summary>
    /// Runs once when the start delay in FixedUpdate reaches zero. If the source entity still
    /// resolves but fails its check, the projectile is dropped instantly; otherwise it may jump to
    /// a player source and take a random offset, then gets its scale, collider, start animations
    /// and creation sound.
    /// </summary>
    private void init_FromDelayedWait()
    {
        cEntity sourceEntity = this.resolveSourceEntity();
        if (sourceEntity != null)
        {
            if (!sourceEntity.isOK(true)) { this.setActive(false); return; } //...oops, no don't do anything
            else //...entity still there! Do target
            {
                if (sourceEntity.mPlayerData != null && this.mProjectileData.mBehaviour_Homing_TeleportToSourceEntity_IfDelayedAndWhenReady) { this.transform.position = sourceEntity.transform.position; } //This is for zombie-like 'revenge,mai' projectiles
                if (this.mProjectileData.mSpawning_RandomOffset_Enabled)
                {
                    if (mProjectileData.mSpawning_RandomOffset_2DRPG_DontDoIfOnMapBlackOrWall)
                    {
                        // Up to six random offsets are tried, and the first that is not on a black
                        // or wall tile is kept; if all six fail the projectile stays where it was.
                        // Each axis offset is a magnitude between the data's min and max with a
                        // random sign.
                        for (int i = 0; i < 6; i++)
                        {
                            Vector3 pos = transform.position + new Vector3(cUtil.randomFloat(mProjectileData.mSpawning_RandomOffset_PlusMinus_UnityUnits_MinX, mProjectileData.mSpawning_RandomOffset_PlusMinus_UnityUnits_MaxX) * cUtil.randomFloat1orMinus1(), cUtil.randomFloat(mProjectileData.mSpawning_RandomOffset_PlusMinus_UnityUnits_MinY, mProjectileData.mSpawning_RandomOffset_PlusMinus_UnityUnits_MaxY) * cUtil.randomFloat1orMinus1(), 0);
                            mMapPosition.setFromUnityPosition(pos);
                            if (!cMapManager.getTileSafe_IsLOSBlack_OR_Wall((int)mMapPosition.mX, (int)mMapPosition.mY)) { transform.position = pos; break;  }
                        }
                    }
                    else { this.transform.position += new Vector3(cUtil.randomFloat(this.mProjectileData.mSpawning_RandomOffset_PlusMinus_UnityUnits_MinX, this.mProjectileData.mSpawning_RandomOffset_PlusMinus_UnityUnits_MaxX) * cUtil.randomFloat1orMinus1(), cUtil.randomFloat(this.mProjectileData.mSpawning_RandomOffset_PlusMinus_UnityUnits_MinY, this.mProjectileData.mSpawning_RandomOffset_PlusMinus_UnityUnits_MaxY) * cUtil.randomFloat1orMinus1(), 0); }
                }
            }
        }

        this.transform.localScale = this.mResolvedScale;
        if (mProjectileData.mBehaviour_AutoSetColliderEnabledOnActive) { mCollider.enabled = true; }
        if (this.mAnimation_SpineHelper != null)
        {
            this.mAnimation_SpineHelper.play(cProjectile.ANIM_START, false, 0, false, false, true, 1f, false, 0f, false);
            this.mAnimation_SpineHelper.queue(cProjectile.ANIM_IDLE, true, 0);
        }
        if (this.mProjectileData.mAppearance_Spine_ExtraAnimation != null) { this.mProjectileData.mAppearance_Spine_ExtraAnimation.play(this.mAnimation_SpineHelper); }
        this.playSound_Create();
    }

    /// <summary>
    /// Collider enabling is ignored once the projectile is inactive or fading out, so a late
    /// animation event cannot make a dying projectile hit again.
    /// </summary>
    public void anim_HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == ANIM_EVENT_FORCESETINACTIVE) { this.setActive(false); return; }
        if (e.Data.Name == ANIM_EVENT_COLLIDER_ENABLE)
        {
            if (this.mCollider && this.mIsActive && this.mIsWaitingForParticleToEnd == false) { this.mCollider.enabled = true; return; }
        }
        else if (e.Data.Name == ANIM_EVENT_COLLIDER_DISABLE)
        {
            if (this.mCollider) { this.mCollider.enabled = false; return; }
        }
        else if (e.Data.Name == ANIM_EVENT_SFX_IDLE) { this.playSound_Idle(); return; }
    }

    public void playSound_Create()
    {

    }

    public void playSound_Idle()
    {

    }

    /// <summary>
    /// Returns the live source entity from whichever source field launch filled, in player, NPC
    /// placeholder, side-scroller type, creature party order; null when none was stored.
    /// </summary>
    public cEntity resolveSourceEntity()
    {
        if (this.mSourceEntity_PlayerOnly != null) { return mSourceEntity_PlayerOnly; }
        else if (this.mSourceEntity_NPCOnly_Placeholder != null) { return mSourceEntity_NPCOnly_Placeholder.mLinkedEntity; }
        else if (this.mSourceEntity_NPCOnly_Placeholder2DSideScroller != null) { return mSourceEntity_NPCOnly_Placeholder2DSideScroller.mGeneratedEntity; }
        else if (this.mSourceEntity_CreatureParty != null) { return mSourceEntity_CreatureParty; }

        return null;
    }

    /// <summary>
    /// Same lookup as resolveSourceEntity, also giving the faction read from the same source; both
    /// outputs are null when no source was stored.
    /// </summary>
    public cEntity resolveSourceEntity(out cFactionData resolvedFactionData)
    {
        if (this.mSourceEntity_PlayerOnly != null) { resolvedFactionData = this.mSourceEntity_PlayerOnly.mEntityData.mFaction; return mSourceEntity_PlayerOnly; }
        else if (this.mSourceEntity_NPCOnly_Placeholder != null) { resolvedFactionData = this.mSourceEntity_NPCOnly_Placeholder.mCurrentFaction; return mSourceEntity_NPCOnly_Placeholder.mLinkedEntity; }
        else if (this.mSourceEntity_NPCOnly_Placeholder2DSideScroller != null) { resolvedFactionData = this.mSourceEntity_NPCOnly_Placeholder2DSideScroller.mCurrentFaction; return mSourceEntity_NPCOnly_Placeholder2DSideScroller.mGeneratedEntity; }
        else if (this.mSourceEntity_CreatureParty != null) { resolvedFactionData = this.mSourceEntity_CreatureParty.mCreaturePartyData.mFaction; return mSourceEntity_CreatureParty; }

        resolvedFactionData = null;
        return null;
    }

    /// <summary>
    /// Activation clears the fade state and enables the collider only when the data asks for it and
    /// no start delay is pending. Deactivation re-parents to the shared pool parent, turns the
    /// collider off, disables the object and parks it at the origin, which marks the slot free for
    /// container_FindFree.
    /// </summary>
    public void setActive(bool valIn)
    {
        if (valIn)
        {
            mIsActive = true;
            mIsWaitingForParticleToEnd = false;
            mCollider.enabled = (mProjectileData.mBehaviour_AutoSetColliderEnabledOnActive && mDelayTillStartMS <= 0);
            gameObject.SetActive(true);
        }
        else
        {
            if (transform.parent != DEFAULT_PARENT_OBJECT_TRANSFORM_SHOULDBE_DONTDESTROYONLOAD) { transform.SetParent(DEFAULT_PARENT_OBJECT_TRANSFORM_SHOULDBE_DONTDESTROYONLOAD); }
            mIsActive = false;
            mCollider.enabled = false;
            gameObject.SetActive(false);
            transform.position = new Vector2(0, 0);
        }
    }

    /// <summary>
    /// Removal path for most callers. The Spine die animation plays if present. With a particle
    /// system, emission stops, the collider is disabled and the fade state is set, and
    /// OnParticleSystemStopped finishes the job. With only Spine, the die animation's
    /// force-finished event deactivates it. With neither, it deactivates at once.
    /// </summary>
    public void setActive_False_WaitForParticleToStopIfHasParticleSystem() //Used for particle projectiles
    {
        if (this.mAnimation_SpineHelper != null) { this.mAnimation_SpineHelper.play(cProjectile.ANIM_DIE, false, 0, true, false, true, 1f, false, 1f, false); }
        if (mParticleSystem) { mIsWaitingForParticleToEnd = true; mParticleSystem.Stop(false, ParticleSystemStopBehavior.StopEmitting); mCollider.enabled = false; }
        else if (this.mAnimation_SpineHelper == null) { setActive(false); }
    }

    public void setSortingOrder()
    {
        // The small Y bias is added to the map position before it is turned into a sorting order,
        // and a sorting group, when present, takes priority over the sprite renderer.
        if (mSortingGroup) { mSortingGroup.sortingLayerID = cGameSettings.SORTINGORDER_ID_ENTITY; mSortingGroup.sortingOrder = cUtil.calcSortingOrderFromMapPosition(mMapPosition.mY + 0.04f); }
        else if (mSpriteRenderer) { mSpriteRenderer.sortingOrder = cUtil.calcSortingOrderFromMapPosition(mMapPosition.mY + 0.04f); }
    }

    public cItemData getItemData()
    {
        // Prefers the item recorded in the combat hit data, falling back to the item the
        // projectile was launched with.
        return mCombat_WeaponHitData.mItemDataBasedOn == null ? mSourceItemData : mCombat_WeaponHitData.mItemDataBasedOn;
    }

    /// <summary>
    /// Unity message sent when the particle system stops with its stop action set to callback; it
    /// completes the removal begun by setActive_False_WaitForParticleToStopIfHasParticleSystem.
    /// </summary>
    public void OnParticleSystemStopped()
    {
        setActive(false);
    }

    /// <summary>
    /// Must be called before initFromNewData_, which reads mProjectileData to set lifespan, speed,
    /// scale and hit data.
    /// </summary>
    public static cProjectile container_SpawnNew(cProjectileData dataIn)
    {
        cProjectile new00 = container_FindFree(dataIn);
        new00.mProjectileData = dataIn;
        return new00;
    }

    /// <summary>
    /// Returns the first inactive pooled instance for the data's unique prefab, raising the in-use
    /// count so scans and container_ClearAll cover that slot. When all are busy the array grows by
    /// a factor of 1.8 if full (10 slots become 18), and a new instance is created, set up and
    /// appended, with the in-use count set to the new total.
    /// </summary>
    public static cProjectile container_FindFree(cProjectileData dataIn)
    {
        cUniquePrefabData uniquePrefabDataMain = dataIn.mUniquePrefabData;
        for (int i = 0; i < uniquePrefabDataMain.mMapPresenterTotal; i++)
        {
            if (!uniquePrefabDataMain.mMapPresenter_Projectile[i].mIsActive)
            {
                if (i >= uniquePrefabDataMain.mMapPresenterTotalInUse) { uniquePrefabDataMain.mMapPresenterTotalInUse = i + 1; } //...set new total for looking
                return uniquePrefabDataMain.mMapPresenter_Projectile[i];
            }
        }

        //...resize array for expandon
        if (uniquePrefabDataMain.mMapPresenterTotal >= uniquePrefabDataMain.mMapPresenter_Projectile.Length) { System.Array.Resize(ref uniquePrefabDataMain.mMapPresenter_Projectile, (int)(uniquePrefabDataMain.mMapPresenter_Projectile.Length * 1.8f)); }

        //...Didnt find an existing container. Create a new instance
        cProjectile mapInvisibleItemNew = cUtil.gameObject_InstantiateFromPrefab(uniquePrefabDataMain.mPrefab).GetComponent<cProjectile>();
        mapInvisibleItemNew.initFromJustSpawned(dataIn);
        uniquePrefabDataMain.mMapPresenter_Projectile[uniquePrefabDataMain.mMapPresenterTotal] = mapInvisibleItemNew;
        uniquePrefabDataMain.mMapPresenterTotal++;
        uniquePrefabDataMain.mMapPresenterTotalInUse = uniquePrefabDataMain.mMapPresenterTotal;
        return mapInvisibleItemNew;
    }

    /// <summary>
    /// Deactivates every slot below each prefab's in-use count; container_FindFree raises that
    /// count past each slot it hands out, so every instance handed out since the last clear is
    /// reached. The count then resets to zero.
    /// </summary>
    public static void container_ClearAll()
    {
        cUniquePrefabData uniquePrefabDataMain = null;
        for (int j = 0; j < DBProjectile.mUniquePrefabData_Total; j++)
        {
            uniquePrefabDataMain = DBProjectile.mUniquePrefabData[j];
            for (int i = 0; i < uniquePrefabDataMain.mMapPresenterTotalInUse; i++)
            {
                uniquePrefabDataMain.mMapPresenter_Projectile[i].setActive(false);
            }
            uniquePrefabDataMain.mMapPresenterTotalInUse = 0;
        }
    }

    /// <summary>
    /// Hits are routed by component type. An entity other than the player source is hit if the
    /// projectile is not homing, is the homing target, or homing allows other hits; the entity
    /// branch always returns. A mount counts as its rider. A map object that is not the source is
    /// hit, and a failed hit returns early. Switches are toggled for player sources, and mining
    /// projectiles may dig terrain. Any collider that reaches the end, including mounts and
    /// successfully hit map objects, is treated as terrain for the destroy-on-terrain flag.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D c)
    {
        if (!this.mIsActive) { return; }
        this.mWorkingEntity = c.gameObject.GetComponent<cEntity>();
        if (this.mWorkingEntity != null)
        {
            if (this.mWorkingEntity != this.mSourceEntity_PlayerOnly)
            {
                //...if not a homing projectile, can hit any. If it is a homing projectile, only check if the target has been hit. (this can be changed later if homing csn later be allowed to hit more than one)
                if (mHomingOnly_TargetEntity == null || this.mWorkingEntity == this.mHomingOnly_TargetEntity || mProjectileData.mBehaviour_Homing_AllowHitOtherEntities)
                {
                    // Hitting the real homing target either ends the projectile or clears the
                    // target, leaving it free to keep flying and hit others.
                    if (this.mWorkingEntity == this.mHomingOnly_TargetEntity)
                    {
                        cCombatManager.processHitEntity(this, mWorkingEntity);
                        if (mProjectileData.mBehaviour_Homing_DestroyOnRealTargetHit) { this.setActive_False_WaitForParticleToStopIfHasParticleSystem(); }
                        else { this.mHomingOnly_TargetEntity = null; } //...reset to null now that it has hit the intended target... this allows the projectile to continue being around and hitting other things
                    }
                    else
                    {
                        cCombatManager.processHitEntity(this, mWorkingEntity);
                        if (mProjectileData.mDestroy_OnEnemyHit) { this.setActive_False_WaitForParticleToStopIfHasParticleSystem(); }
                    }
                }
            }
            return;
        }
        else //...check mount hit? This way hitting a mount will count as hitting entity
        {
            this.mWorkingMount = c.gameObject.GetComponent<cMount>();
            if (this.mWorkingMount != null)
            {
                mWorkingEntity = this.mWorkingMount.mEntity;
                // A mount hit only starts removal when the combat manager reports a successful
                // hit, and control then continues to the map object and terrain checks.
                if (mWorkingEntity != null && mWorkingEntity != mSourceEntity_PlayerOnly && cCombatManager.processHitEntity(this, mWorkingEntity)) { this.setActive_False_WaitForParticleToStopIfHasParticleSystem(); } //...only destroy on a good hit result
            }
        }

        this.mWorkingMapObject = c.gameObject.GetComponent<cMapObject>();
        if (this.mWorkingMapObject != null)
        {
            if (mSourceMapObjectPlaceholder != null && mSourceMapObjectPlaceholder == mWorkingMapObject.mLinkedPlaceholder) { return; } //ignore - dont collide with it
            else
            {
                if (this.mWorkingMapObject.processHit(this)) { this.setActive_False_WaitForParticleToStopIfHasParticleSystem(); } //...only destroy on a good hit result (make sure to only return true if something good actually happened)
                else { return; } //...unique map object hit does the return or the terrain hit;
            }
        }

        if (c.gameObject.GetComponent<cMapObject_Sub_HitSwitch>())
        {
            cMapObject mapObjectTemp = c.gameObject.GetComponent<cMapObject>();
            if (mapObjectTemp != null)
            {
                if (mSourceEntity_PlayerOnly != null) { cGameChanger.switch_Process_AsToggle(mapObjectTemp.getFlag_Int1(), mSourceEntity_PlayerOnly, false); } //...for not null player, assume activated
            }
        }

        //...check terrain hit
        if (c.gameObject.GetComponent<cMapPresenterTile>() != null && mProjectileData.mBase_Type == DBProjectile.BASETYPE_MINING && cGameChangerTQ.mining_ProcessProjectileHitTerrain_ReturnTrueToDestroy(this, c.gameObject.GetComponent<cMapPresenterTile>())) { this.setActive_False_WaitForParticleToStopIfHasParticleSystem(); }
        if (mProjectileData.mDestroy_OnTerrainHit) { this.setActive_False_WaitForParticleToStopIfHasParticleSystem(); }
    }

    /// <summary>
    /// Per-step driver. Pausing only syncs the Spine time scale. Spin or growth is applied next,
    /// then a fading projectile only fades. Otherwise the start delay, homing, lifespan, collision
    /// refresh, glow flicker, movement and camera scope are handled in that order, and any removal
    /// returns early.
    /// </summary>
    public void FixedUpdate()
    {
        if (!this.mIsActive) { return; }

        if (cGameTimer.mIsPausedOverall)
        {
            if (this.mAnimation_SpineHelper != null) { mAnimation_SpineHelper.syncTimeScale_All(cGameTimer.mTimerMult_Generic); }
            return;
        }

        // All timers and movement use this scaled step, so the generic timer multiplier slows or
        // speeds every projectile behaviour together.
        float multTimeTimerMult = Time.deltaTime * cGameTimer.mTimerMult_Generic;

        if (this.mAnimation_SpineHelper != null) { mAnimation_SpineHelper.syncTimeScale_All(cGameTimer.mTimerMult_Generic); }

        if (this.mBehaviour_ResolvedRotationSpeedMult != 0)
        {
            // Spin is halved while fading. Example: resolved speed 0.001, step 0.02 and timer
            // multiplier 1 add 0.001 * 5 * 0.02 * 1000 = 0.1 radians per step.
            this.mAngle_Radians += (this.mBehaviour_ResolvedRotationSpeedMult * 5f * (this.mIsWaitingForParticleToEnd ? 0.5f : 1f) * multTimeTimerMult * 1000);
            this.transform.rotation = Quaternion.AngleAxis(-90f + this.mAngle_Radians * Mathf.Rad2Deg, Vector3.forward);
        }
        else if (this.mProjectileData.mBehaviour_Scaling_OverTime_0IfNone != 0 && this.mIsWaitingForParticleToEnd == false)
        {
            // The timer mult is applied once through the time step, so this grows by
            // (1 + dt * timer mult * rate) per frame.
            this.transform.localScale = this.transform.localScale * (1.0f + multTimeTimerMult * this.mProjectileData.mBehaviour_Scaling_OverTime_0IfNone);
        }

        if (this.mIsWaitingForParticleToEnd) //...don't care about anything else, just wait for the particle to stop then handle from there
        {
            // The sprite is forced to white and its alpha drops by 0.09 per step, so a fully
            // opaque sprite reaches zero after 12 steps; the particle stop callback, not this
            // fade, ends the projectile.
            if (mSpriteRenderer != null && mSpriteRenderer.sprite != null)
            {
                mWorkingColor.r = 1;
                mWorkingColor.g = 1;
                mWorkingColor.b = 1;
                mWorkingColor.a = Mathf.Max(0, mSpriteRenderer.color.a - 0.09f);
                mSpriteRenderer.color = mWorkingColor;
            }
            return;
        }

        //...if a delay is active (such as summons that wait X time before actually going off), sort it out now
        if (this.mDelayTillStartMS > 0) { this.mDelayTillStartMS -= multTimeTimerMult; if (this.mDelayTillStartMS <= 0) { this.init_FromDelayedWait(); } return; }

        if (this.mHomingOnly_TargetEntity != null)
        {
            // The target is dropped when it is inactive, or when its dead state does not match
            // what the data allows: alive targets for projectiles that may hit dead entities, dead
            // targets for those that may not.
            if ((!this.mHomingOnly_TargetEntity.mIsActive) || ((mProjectileData.mBehaviour_CanHitDeadEntities && !mHomingOnly_TargetEntity.mIsDead) || (!mProjectileData.mBehaviour_CanHitDeadEntities && mHomingOnly_TargetEntity.mIsDead)))
            {
                if (mProjectileData.mBehaviour_Homing_AllowHitOtherEntities) { this.mHomingOnly_TargetEntity = null; } //...projectile will no longer track, but will continue until something else is hit or out of range. Useful for things like stone rain
                else { setActive_False_WaitForParticleToStopIfHasParticleSystem(); return; }
            }
            if (mProjectileData.mBehaviour_Homing_FollowDirection && this.mHomingOnly_TargetEntity != null) //...some wobbliness or odd shots are okay
            {
                // Following re-aims the unit direction straight at the target each step; a zero
                // distance gives a zero direction, which stops movement.
                Vector3 diff = this.mHomingOnly_TargetEntity.transform.position - this.transform.position;
                if (diff.magnitude != 0) { this.mDirection = diff / diff.magnitude; }
                else { this.mDirection = Vector3.zero; }
                if (mProjectileData.mAppearance_SetRotationToDirection)
                {
                    this.mAngle_Radians = Mathf.Atan2(this.mDirection.y, this.mDirection.x);
                    this.transform.rotation = Quaternion.AngleAxis(-90f + this.mAngle_Radians * Mathf.Rad2Deg, Vector3.forward);
                }
            }
        }

        this.mLifespan -= multTimeTimerMult;
        if (this.mLifespan <= 0f) { setActive_False_WaitForParticleToStopIfHasParticleSystem(); return; }

        // Toggling the collider off and on lets colliders that are still overlapping trigger a hit
        // again. The loop adds whole intervals until the timer is non-negative, so a large step
        // never fires more than once: interval 0.5 and timer -1.2 end at 0.3.
        if (this.mProjectileData.mBehaviour_ReEnableCollisionEveryMS > 0 && this.mCollider)
        {
            this.mBehaviour_ReenableCollision_TimeLeft -= multTimeTimerMult;
            if (this.mBehaviour_ReenableCollision_TimeLeft < 0) { this.mCollider.enabled = false; this.mCollider.enabled = true; }
            while (this.mBehaviour_ReenableCollision_TimeLeft < 0)
            {
                this.mBehaviour_ReenableCollision_TimeLeft += this.mProjectileData.mBehaviour_ReEnableCollisionEveryMS;
            }
        }

        if (this.mSpriteRenderer_ItemGlow && this.mSpriteRenderer_ItemGlow.enabled)
        {
            this.mSpriteRenderer_ItemGlow.color = new Color(this.mSpriteRenderer_ItemGlow.color.r, this.mSpriteRenderer_ItemGlow.color.g, this.mSpriteRenderer_ItemGlow.color.b, cColor.mFlickerColor_SuperFast.mColor.a);
        }

        //...apply projectile item movement
        if (this.mSpeedMult != 0 && this.mProjectileData.mBehaviour_ParentToSourceEntity == false) { this.transform.position = this.transform.position + (this.mDirection * 2.3f * multTimeTimerMult * this.mSpeedMult); }

        //...check for deactivation
        if (!cCamera.isInCameraScope(transform.position, 1.1f)) { setActive_False_WaitForParticleToStopIfHasParticleSystem(); return; }
    }
}
