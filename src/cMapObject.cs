/*
 * Presents database map objects such as doors, chests, traps, switches, gates and breakables as
 * pooled Unity GameObjects animated by Spine or sprites. container_FindFree reuses an inactive
 * pooled instance or instantiates a new one, running initFromJustSpawned once to cache its
 * components. initFromNewData then binds the instance to a cMapObjectPlaceholder, applies data,
 * position, skin, sprite and colliders, activates it and calls state_SyncFromJustComeIntoScope to
 * match current switch data. Object state lives on the linked placeholder, and setActive(false)
 * unlinks it. Later switch and treasure changes arrive through the state_SyncTo methods, while
 * collisions, projectile hits and Spine events push effects out through cGameChanger.
 */
using System;
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.Rendering;

//! Class for in game object that are shown on map. Ie, doors/chests/interactive
//! objects. Is essentially a linked object to a placeholder, which enables
//! it to be removed from the database data and placed into a presentation.

public class cMapObject : MonoBehaviour
{

    /// <summary>
    /// Spine track index for the lock waggle in door_PlayLockWaggle. Door open and close play on
    /// track 0, so the waggle on track 1 can run without replacing the door's base animation.
    /// </summary>
    public const int dSPINEANIMTRACK_DOOR_LOCK = 1;
        
    //! Chest open animation.
    public const string ANIM_CHEST_OPEN = "open";
    //! Chest close animation.
    public const string ANIM_CHEST_CLOSE = "close";

    /// <summary>
    /// Besides traps, this is the idle used for level-temporary switches and gates, orbs, ability
    /// coins, fast travel points and portals. It is also queued after every wobble so a wobbling
    /// object goes back to it.
    /// </summary>
    public const string ANIM_TRAP_ACTIVE = "idle";
    /// <summary>
    /// Same Spine name as ANIM_CHEST_OPEN, so an inactive trap plays the clip named "open" once
    /// rather than looping.
    /// </summary>
    public const string ANIM_TRAP_INACTIVE = "open";

    /// <summary>
    /// Current hit points, refilled from mStatTHP by both initFromNewData overloads. processHit
    /// passes damage to cGameChanger.mapObject_ModifyHP and then checks this value, treating zero
    /// or below as death. NonSerialized keeps Unity from saving it with the prefab.
    /// </summary>
    [NonSerialized]
    public float mStatHP = 1;
    /// <summary>
    /// Prefab radius of mCollider_Circle_VaryingRadius, read once in initFromJustSpawned so every
    /// reuse scales from the same base instead of compounding. A base of 0.5 with multiplier 2
    /// gives 1.0, and a later reuse with multiplier 1.5 gives 0.75, not 1.5.
    /// </summary>
    private float mCollider_Circle_VaryingRadius_OriginalRadius = 1;

    
    /*
    ===============================================================================================
    VARIABLES
    ===============================================================================================
    */

    public cMapObjectPlaceholder mLinkedPlaceholder = null;

    //!Is it active in the scene?
    [NonSerialized]
    public bool mIsActive;
    //!Spine helper for handling spine animation.
    public cSpineHelper mSpineHelper;

    //!Sprite renderer.
    [NonSerialized]
    public SpriteRenderer mSpriteRenderer = null;
    //!Collider child.
    [NonSerialized]
    private Collider2D mCollider = null;
    /// <summary>
    /// Optional circle collider whose radius is scaled by mCollider_SpecialUseSizeMultiplier in
    /// initFromNewData(placeholder). It can be the same component as mCollider, which is why the
    /// enabling code compares the two before touching it a second time.
    /// </summary>
    [NonSerialized]
    public CircleCollider2D mCollider_Circle_VaryingRadius = null;
    //!Sorting group to order drawing.
    [NonSerialized]
    public SortingGroup mSortingGroup = null;

    //! A very significant transform, likely that other objects relate to this transofmr.
    [NonSerialized]
    public Transform mTransform_MiscSignificantTransform;

    //! A transform node where help should be shown when interaction with this map object.
    public Transform mTransfrom_InteractionHelpPos;

    //! Copy of data, shared with the database where possibpe.
    public cMapObjectData mMapObjectData = null;
    //!Map posiiton, synced to placeholder, exists because of inspector inspection.
    public cMapPosition mMapPosition;
    //!Locks that objects can have.
    protected cLockType[] mLocks = null;

    public bool testo;

    //!Entity that is riding this object as a mount.
    [NonSerialized]
    public cEntity mMount_BeingRiddenByEntity;
    //!Entity that destroyed it.
    [NonSerialized]
    public cEntity mDestroyedByEntity;

    //!Index in the database.
    [NonSerialized]
    public int mIndexInDatabase;

    /*
    ===============================================================================================
    CREATION
    ===============================================================================================
    */

    //! Called on initialization.
    //return - Success.
    public bool initFromJustSpawned()
    {
         
        // Keeps a renderer already held in the field and only looks one up on the root when the
        // field is null.
        if (mSpriteRenderer == null)
        {
            mSpriteRenderer = transform.GetComponent<SpriteRenderer>();
        }
       
        // The skeleton is searched on the root first and then only on the first child. Deeper or
        // later children are never checked, so a Spine prefab must keep its skeleton in one of
        // those two places.
        SkeletonAnimation vSkeletonAnimation = transform.GetComponent<SkeletonAnimation>();
        if (vSkeletonAnimation == null && transform.childCount > 0)
        {
            vSkeletonAnimation = transform.GetChild(0).GetComponent<SkeletonAnimation>();
        }

        if(testo)
        { 
        cUtil.log("ORTJEOJOEJOEJEOFJEFOJEFO 0--------------------- sk=" + (vSkeletonAnimation != null).ToString());
        }

        if (vSkeletonAnimation != null)
        {
            // Routes the skeleton's Spine events to anim_HandleEvent. When no skeleton is found,
            // no helper is created here and mSpineHelper is left as it was.
            mSpineHelper = new cSpineHelper(vSkeletonAnimation, anim_HandleEvent);
            if (testo)
        { 
        cUtil.log("ORTJEOJOEJOEJEOFJEFOJEFO 0--------------------- created!=" + (mSpineHelper != null).ToString());
        }
        }

        //Get a collider for entity.
        mCollider = GetComponent<Collider2D>();
        // Same root-then-first-child lookup as the skeleton. setSortingOrder does nothing if
        // neither object has a SortingGroup.
        mSortingGroup = GetComponent<SortingGroup>();
        if (mSortingGroup == null && transform.childCount > 0)
        {
            mSortingGroup = transform.GetChild(0).GetComponent<SortingGroup>();
        }

        // Captures the prefab radius before any data multiplier is applied. This runs once per
        // instance from container_FindFree, so pooled reuse never overwrites it.
        if (mCollider_Circle_VaryingRadius)
        {
            mCollider_Circle_VaryingRadius_OriginalRadius = mCollider_Circle_VaryingRadius.radius;
        }

        //Get locks.
        mLocks = GetComponents<cLockType>();

        return true;
    }

    //! Create from placeholder
    //in
    //placeholderIn - Placholder containing the mapobject data and mapposition.
    //return - Success
    public bool initFromNewData(cMapObjectPlaceholder placeholderIn)
    {
        // A pooled instance may still hold the rider from its previous use, so the mount link is
        // cleared before anything else.
        mMount_BeingRiddenByEntity = null;
        // Must be set before setState, getState or getFlag_Int1 are used further down, since all
        // three read through this link.
        this.mLinkedPlaceholder = placeholderIn;

        // Trees are randomised only when the incoming data differs from what this instance already
        // holds. A presenter given the same data again therefore keeps its existing layout instead
        // of flipping and shifting its children a second time.
        if(mMapObjectData != placeholderIn.mMapObjectData && placeholderIn.mMapObjectData.mBaseType == DBMapObject.BASETYPE_TREE)
        { 
        mMapObjectData = this.mLinkedPlaceholder.mMapObjectData; 
        tree_Randomise(); 
        }


        // The link is two-way. setActive(false) clears this back link only while it still names
        // this object.
        mLinkedPlaceholder.mLinkedMapObject = this;
        this.mMapObjectData = mLinkedPlaceholder.mMapObjectData;
        this.mMapPosition = mLinkedPlaceholder.mMapPosition;
        //Applying Position

        transform.position = mMapPosition.getUnityPosition();
        // Must run after the transform is placed, because in top-down levels setSortingOrder
        // derives the order from transform.position.y.
        setSortingOrder();

        if (mMapObjectData.mUniquePrefabData.mIsSpineBased)
        {
            // An empty skin name leaves the skeleton's current skin in place; otherwise the name
            // is passed by reference to cSpineHelper.setSkin.
            if (mMapObjectData.mSpineSkinName != "")
            {
                mSpineHelper.setSkin(ref mMapObjectData.mSpineSkinName);
            }
        }

        //Applying Collider.
        if (mCollider_Circle_VaryingRadius)
        {
            // Example: an original radius of 0.4 with a multiplier of 1.5 gives a radius of 0.6.
            mCollider_Circle_VaryingRadius.radius = mCollider_Circle_VaryingRadius_OriginalRadius * mMapObjectData.mCollider_SpecialUseSizeMultiplier;
        }
        // Colliders are re-enabled on every reuse because Spine "collisionDisable" events and
        // spike trap syncing can leave them disabled from an earlier placement.
        if (mCollider != null)
        {
            mCollider.enabled = true;
        }

        // Skips the circle collider when it is the same component as mCollider, which was already
        // enabled just above.
        if (mCollider_Circle_VaryingRadius != null && mCollider != mCollider_Circle_VaryingRadius)
        {
            mCollider_Circle_VaryingRadius.enabled = true;
        }

        //Set who died.
        mDestroyedByEntity = null;
        //Applying Sprite
        if (mSpriteRenderer != null && mMapObjectData.mSpriteData != null)
        {
            // resolveSprite gets a random value from 0 to 1, so data with several sprite variants
            // can look different on each placement.
            mSpriteRenderer.sprite = mMapObjectData.resolveSprite(cUtil.randomFloat(0, 1));

            // Resets trap sprites to full alpha because Update fades the alpha while an object is
            // in STATE_DELETINGANIMATION, and a pooled instance could otherwise come back faded.
            if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_TRAP)
            {
                mSpriteRenderer.color = new Color(mSpriteRenderer.color.r, mSpriteRenderer.color.g, mSpriteRenderer.color.b, 1);
            }
        }
        //Flipping.
        transform.localScale = mLinkedPlaceholder.mFlipScale;

        //Assign some other stuff
        mStatHP = mMapObjectData.mStatTHP;

        //Activate.
        setActive(true);

        // Update runs only for base types flagged in DBMapObject.mBaseTypesRequireUpdate, or when
        // the ambience type is 0 or more. For example, an object whose base type is not flagged
        // but has mAudioAmbienceType 2 is still updated each frame so it can add its ambience
        // volume point.
        enabled = DBMapObject.mBaseTypesRequireUpdate[mMapObjectData.mBaseType] || mMapObjectData.mAudioAmbienceType >= 0;

        // The init animation plays before the state sync, so any animation the sync picks runs
        // after it and can replace it.
        if (mMapObjectData.mSpineAnim_OnInit != null)
        {
            mMapObjectData.mSpineAnim_OnInit.play(mSpineHelper);
        }

        // Passing true jumps animations to their end, so an object coming into view appears
        // already open, closed or used rather than animating into that state.
        state_SyncFromJustComeIntoScope(true);

        // Only objects that block sight are rebaked into line of sight.
        if (mMapObjectData.mVisibleBlockType != DBMapObject.VISIBLEBLOCKTYPE_NONE)
        {
            cLOSManager.bake_HandleMapObject_Changed_Or_ComeIntoScope(this);
        }


        // Pathfinding collision is rebaked only when the data says collision varies with state and
        // covers at least one tile in X.
        if (mMapObjectData.mCollision_DoesChangeVaryingOnState && mMapObjectData.mCollision_NumberOfTilesToSetAsPathFindingCollision_X > 0)
        {
            cMapManager.bake_HandleMapObject_Changed_Or_ComeIntoScope_Collision_AlreadyChecked(this);
        }

        return true;
    }

    //! Create from database index.
    //return - Success.
    public bool initFromNewData()
    {
        // Unlike the placeholder overload, this one loads data by mIndexInDatabase and sets no
        // position, flip scale or circle radius. setState below only has an effect if a
        // placeholder is already linked.
        mMapObjectData = DBMapObject.get(mIndexInDatabase);
        setState(cMapObjectPlaceholder.STATE_ALIVE);
        setSortingOrder();
        //Applying Sprite

        if (mMapObjectData.mUniquePrefabData.mIsSpineBased)
        {
            if (mMapObjectData.mSpineSkinName != "")
            {
                mSpineHelper.setSkin(ref mMapObjectData.mSpineSkinName);
            }
        }
        else
        {
            // Non-Spine objects get a random sprite variant, while Spine objects only get their
            // skin.
            if (mMapObjectData.mSpriteData != null)
            {
                mSpriteRenderer.sprite = mMapObjectData.resolveSprite(cUtil.randomFloat(0, 1));
                // Breakables are reset to full alpha here, where the placeholder overload resets
                // traps instead.
                if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_BREAKABLE)
                {
                    mSpriteRenderer.color = new Color(mSpriteRenderer.color.r, mSpriteRenderer.color.g, mSpriteRenderer.color.b, 1);
                }
            }
        }

        //Applying Collider.
        if (mCollider != null)
        {
            mCollider.enabled = true;
        }

        if (mCollider_Circle_VaryingRadius != null && mCollider != mCollider_Circle_VaryingRadius)
        {
            mCollider_Circle_VaryingRadius.enabled = true;
        }

        //Set who died.
        mDestroyedByEntity = null;
        //Assign some other stuff
        mStatHP = mMapObjectData.mStatTHP;

        //Activate.
        setActive(true);

        //Set component update state.
        enabled = DBMapObject.mBaseTypesRequireUpdate[mMapObjectData.mBaseType] || mMapObjectData.mAudioAmbienceType >= 0;

        //Process FOV
        if (mMapObjectData.mVisibleBlockType != DBMapObject.VISIBLEBLOCKTYPE_NONE)
        {
            // Here the line of sight bake runs before the init animation plays, the reverse of the
            // order in the placeholder overload.
            cLOSManager.bake_HandleMapObject_Changed_Or_ComeIntoScope(this);
        }

        if (mMapObjectData.mSpineAnim_OnInit != null)
        {
            mMapObjectData.mSpineAnim_OnInit.play(mSpineHelper);
        }

        // Same skip-to-end sync as the placeholder overload.
        state_SyncFromJustComeIntoScope(true);

        return true;
    }
    //! Activate or deactivate object...
    //in
    //valIn - value to assign.
    public void setActive(bool valIn)
    {
        // Activation only sets the flag and the GameObject; linking to a placeholder is done by
        // initFromNewData.
        if (valIn == true)
        {
            mIsActive = true;
            gameObject.SetActive(true);
            return;
        }

        mIsActive = false;

        // Clears the placeholder's back link only while it still points here, so a placeholder
        // already handed to another presenter keeps that link.
        if (mLinkedPlaceholder != null && mLinkedPlaceholder.mLinkedMapObject == this)
        {
            mLinkedPlaceholder.mLinkedMapObject = null;
        }

        // Deactivated objects report mIsActive false, which is what container_FindFree looks for
        // when it reuses pooled instances.
        gameObject.SetActive(false);
        //Shift out of the way to stop accidental use.
        transform.position = new Vector2(0, 0);
    }

    //! Assign sorting order. Used on spawn only as this doesn't change during gameplay.
    public void setSortingOrder()
    {
        // Prefabs without a SortingGroup keep whatever ordering their renderers already have.
        if (mSortingGroup == null)
        {
            return;
        }

        // Only top-down levels get a position-based order; other levels leave the group's layer
        // and order unchanged.
        if (cLevelManager.mCurrentLevelData.isTopdown())
        {
            //Set sorting layerID
            mSortingGroup.sortingLayerID = cGameSettings.SORTINGORDER_ID_ENTITY;
            //Calculate based on position.
            mSortingGroup.sortingOrder = cUtil.calcSortingOrderFromUnityPosition(transform.position.y);
        }
    }

    public int getFlag_Int1()
    {
        // Returns -1 when there is no placeholder or no flag. Callers pass the result straight
        // into DBSwitch or DBLevel lookups and check that lookup for null.
        if (mLinkedPlaceholder != null && mLinkedPlaceholder.mFlag != null)
        {
            return mLinkedPlaceholder.mFlag.mInt1;
        }

        return -1;
    }

    public void setState(int stateIn)
    {
        // Without a linked placeholder the state is dropped, because state is stored only on the
        // placeholder.
        if (mLinkedPlaceholder != null)
        {
            mLinkedPlaceholder.mCurrentState = stateIn;
        }
    }

    public int getState()
    {
        // Unlinked objects report 0.
        if (mLinkedPlaceholder != null)
        {
            return mLinkedPlaceholder.mCurrentState;
        }

        return 0;
    }

    public virtual string getInteractionDescription(cEntity sourceEntity)
    {
        // Virtual so subclasses can supply their own interaction text.
        return "Examine";
    }

    //! Animation when chest opens.
    public void animPlay_ChestOpen(bool skipToEnd = false)
    {
        // Does nothing for chests without a Spine helper. skipToEnd jumps straight to the final
        // open pose.
        if (mSpineHelper != null)
        {
            mSpineHelper.play(ANIM_CHEST_OPEN, false, 0, true, skipToEnd);
        }
    }

    //! Animation when chest closes.
    public void animPlay_ChestClose(bool skipToEnd = false)
    {
        if (mSpineHelper != null)
        {
            mSpineHelper.play(ANIM_CHEST_CLOSE, false, 0, true, skipToEnd);
        }
    }

    public void animPlay_Wobble()
    {
        // Picks one of the two wobble clips at random, then queues ANIM_TRAP_ACTIVE on track 0 to
        // follow it. This method does not check mSpineHelper itself; processHit checks it before
        // calling.
        if (cUtil.randomBool())
        {
            mSpineHelper.play("wobble", false, 0, false, false, true, 1f, false, 0.05f, false);
        }
        else
        {
            mSpineHelper.play("wobble2", false, 0, false, false, true, 1f, false, 0.05f, false);
        }

        mSpineHelper.queue(ANIM_TRAP_ACTIVE, false, 0);

    }

    public void animPlay_Trap(bool isActive, bool immediately)
    {
        if (mSpineHelper != null)
        {
            // Active traps loop "idle", and inactive traps play "open" once. immediately is passed
            // through in the same slot that the chest methods use for skipToEnd.
            if (isActive)
            {
                mSpineHelper.play(ANIM_TRAP_ACTIVE, true, 0, false, immediately);
            }
            else
            {
                mSpineHelper.play(ANIM_TRAP_INACTIVE, false, 0, false, immediately);
            }
        }
    }


    /// <summary>
    /// Called through cSpineHelper for Spine events raised during animations. Event names are
    /// matched exactly, and unknown names are ignored. Virtual so subclasses can extend it.
    /// </summary>
    protected virtual void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        // Only cMapObjectType instances play a sound for this event.
        if (e.Data.Name == "playSFX")
        {
            //Bomb
            if (this is cMapObjectType)
            {
                (this as cMapObjectType).PlaySFX(true);
            }
        }
        else if (e.Data.Name == "finishedBlowing")
        {
           
        }
         else if (e.Data.Name == "collisionDisable")
        {
            //Used on player destroy.
            if (mCollider != null)
            {
                // The collision events toggle only mCollider, not a separate varying-radius circle
                // collider.
                mCollider.enabled = false;
            }
        }
        else if (e.Data.Name == "collisionEnable")
        {
            //Used on player destroy.
            if (mCollider != null)
            {
                mCollider.enabled = true;
            }
        }
        else if (e.Data.Name == "requestDelete")
        {
            //Used on trap or other to request deletion.
            setState(cMapObjectPlaceholder.STATE_DELETED);
            // setState must come first because setActive(false) unlinks the placeholder, after
            // which setState would have nowhere to write.
            setActive(false);
        }
        else if(e.Data.Name == "shootN")
        {
            // Each shoot event requests one shot in the matching compass direction, with null as
            // the third argument.
            cGameChanger.trap_RequestShoot(this, cUtil.VECTOR2_N, null);
        }
        else if (e.Data.Name == "shootE")
        {
            cGameChanger.trap_RequestShoot(this, cUtil.VECTOR2_E, null);
        }
        else if (e.Data.Name == "shootS")
        {
            cGameChanger.trap_RequestShoot(this, cUtil.VECTOR2_S, null);
        }
        else if (e.Data.Name == "shootW")
        {
            cGameChanger.trap_RequestShoot(this, cUtil.VECTOR2_W, null);
        }
        else if (e.Data.Name == "shootNE")
        {
            cGameChanger.trap_RequestShoot(this, cUtil.VECTOR2_NE, null);
        }
        else if (e.Data.Name == "shootNW")
        {
            cGameChanger.trap_RequestShoot(this, cUtil.VECTOR2_NW, null);
        }
        else if (e.Data.Name == "shootSE")
        {
            cGameChanger.trap_RequestShoot(this, cUtil.VECTOR2_SE, null);
        }
        else if (e.Data.Name == "shootSW")
        {
            cGameChanger.trap_RequestShoot(this, cUtil.VECTOR2_SW, null);
        }
    }

    /*
    ===============================================================================================
    COLLISION
    ===============================================================================================
    */

    void OnCollisionEnter2D(Collision2D c)
    {
        // Ignored while pooled and inactive, and for generic objects.
        if (mIsActive == false || mMapObjectData.mBaseType == DBMapObject.BASETYPE_GENERIC)
        {
            return;
        }

        // A minecart affects what it hits only while someone rides it. The entity check and the
        // map object check below are independent and can both act on one collision.
        if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_MINECARTMOUNT && mMount_BeingRiddenByEntity != null)
        {

            cEntity vEntity = c.gameObject.GetComponent<cEntity>();
            // Hits only entities other than the rider that pass isOK and are not friendly with the
            // rider. Damage is -500 scaled by 0.9 to 1.1, so between -450 and -550, and a combat
            // target is set pairing the hit entity with the rider.
            if (vEntity != null && mMount_BeingRiddenByEntity != vEntity && vEntity.isOK(true) && vEntity.isFriendlyWith(mMount_BeingRiddenByEntity) == false)
            {
                cCamera.shake_Request(0.6f * cUtil.randomFloat(0.9f, 1.1f));
                cAIManagerTQ.setCombatTarget(vEntity, mMount_BeingRiddenByEntity);
                cGameChanger.modifyHP(vEntity, -500 * cUtil.randomFloat(0.9f, 1.1f), null, true, true);
            }

            cMapObject vMapObject = c.gameObject.GetComponent<cMapObject>();
            // Ordinary breakables hit by the cart die, credited to the rider.
            if (vMapObject != null && vMapObject.mMapObjectData != null && vMapObject.mMapObjectData.mBaseType == DBMapObject.BASETYPE_BREAKABLE)
            {
                cCamera.shake_Request(0.4f * cUtil.randomFloat(0.9f, 1.1f));
                vMapObject.collision_DoMapObjectDeath(mMount_BeingRiddenByEntity);
            }
            else if (vMapObject != null && vMapObject.mMapObjectData != null && vMapObject.mMapObjectData.mBaseType == DBMapObject.BASETYPE_BREAKABLE_MINECARTONLY)
            {
                // Minecart-only breakables shake harder (1 against 0.4) and also toggle the switch
                // named by their flag, if the lookup finds one. That switch is what
                // state_SyncFromJustComeIntoScope reads to decide whether to hide them.
                cCamera.shake_Request(1f * cUtil.randomFloat(0.9f, 1.1f));
                vMapObject.collision_DoMapObjectDeath(mMount_BeingRiddenByEntity);
                cSwitchData vSwitchActivate = DBSwitch.getSafe_MustNotBe0(vMapObject.getFlag_Int1());
                if(vSwitchActivate != null)
                { 
                cGameChanger.switch_Process_AsToggle(vSwitchActivate.mIndexInDatabase, mMount_BeingRiddenByEntity, false);
                }
            }
        }
        else if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_TRAP)
        {
            //Colliding.
            if (c.gameObject.GetComponent<cEntity>() != null)
            {
                // Traps pass any colliding entity to cGameChanger together with this object.
                cGameChanger.trap_ProcessTrap_MapObject(c.gameObject.GetComponent<cEntity>(), this);
            }
            return;
        }
     }

     void OnTriggerEnter2D(Collider2D c)
     {
         if (mIsActive == false)
         {
             return;
         }
      }


      void OnTriggerExit2D(Collider2D c)
      {
          if (mIsActive == false)
          {
              return;
          }
      }


      //! Called to process a projectile hit.
      //in
      //pIn - Projectile to process
      //return - Whether to dispose the projectile, note this does not mean a hit was actually processed.
      public bool processHit(cProjectile pIn)
      {
          // Inactive objects never ask for the projectile to be disposed.
          if (!mIsActive)
          {
              return false;
          }

          // An open auto door lets projectiles through. A closed one disposes them only if the
          // projectile data asks for disposal on map object hits.
          if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_AUTODOOR)
          {
              //If open, we will go through door.
              return mLinkedPlaceholder.mCurrentState != cMapObjectPlaceholder.STATE_AUTODOOR_OPEN && pIn.mProjectileData.mDestroy_OnMapObjectHit;
          }
          else if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_BREAKABLE)
          {
              // Breakables without a Spine helper take no damage but still follow the projectile's
              // disposal flag.
              if (mSpineHelper != null)
              {
                  // Example: with mCombat_DamageMult 2 and a roll of 3.5, a change of -7 is
                  // requested. A breakable at 5 HP then reads -2 and dies, credited to the
                  // projectile's player source, which may be null.
                  if (mStatHP > 0)
                  {
                      //Refresh DIE timer.
                      animPlay_Wobble();

                      //Process projectile damage.
                      cGameChanger.mapObject_ModifyHP(-cUtil.randomFloat(1f, 8f) * pIn.mProjectileData.mCombat_DamageMult, this);

                      //chk for death.
                      if (mStatHP <= 0)
                      {
                          collision_DoMapObjectDeath(pIn.mSourceEntity_PlayerOnly);
                      }
                  }

              }

              return pIn.mProjectileData.mDestroy_OnMapObjectHit;
          }
          else if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_LADDER_D
          || mMapObjectData.mBaseType == DBMapObject.BASETYPE_LADDER_U
          || mMapObjectData.mBaseType == DBMapObject.BASETYPE_SPAWN)
          {
              //These cannot be hit, it is an actual wall they use.
              return false;
          }
          else if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_SWITCH && pIn.mProjectileData.mProcess_CanProcessImportantMapObjects)
          {
              // A switch toggles only for projectiles allowed to affect important objects and
              // fired by a player. Otherwise the projectile still follows its disposal flag.
              if (pIn.mProjectileData.mProcess_CanProcessImportantMapObjects && (pIn.mSourceEntity_PlayerOnly != null))
              {
                  if (pIn.mProjectileData.mProcess_CanProcessImportantMapObjects == true)
                  {
                      cGameChanger.switch_Process_AsToggle(getFlag_Int1(), pIn.mSourceEntity_PlayerOnly, false);
                  }

                  return pIn.mProjectileData.mDestroy_OnMapObjectHit;
              }
              else
              {
                  return pIn.mProjectileData.mDestroy_OnMapObjectHit;
              }
          }
          else if (mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_ROTATINGSWITCH && pIn.mProjectileData.mProcess_CanProcessImportantMapObjects)
          {

              // The enclosing branch tests the subtype alone, so it catches a rotating switch of
              // any base type not matched earlier. The flag is read inline with the same -1
              // fallback that getFlag_Int1 uses.
              if (pIn.mProjectileData.mProcess_CanProcessImportantMapObjects == true && (pIn.mSourceEntity_PlayerOnly != null))
              {
                  cGameChanger.switch_Process_AsToggle(mLinkedPlaceholder.mFlag != null ? mLinkedPlaceholder.mFlag.mInt1 : -1, pIn.mSourceEntity_PlayerOnly, false);
                  return pIn.mProjectileData.mDestroy_OnMapObjectHit;
              }
              else
              {
                  return pIn.mProjectileData.mDestroy_OnMapObjectHit;
              }
          }
          else if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_CHEST)
          {
              if (mSpineHelper != null)
              {
                  // Open chests no longer wobble.
                  if (getState() != cMapObjectPlaceholder.STATE_CHEST_OPEN)
                  {
                      //Refresh DIE timer.
                      animPlay_Wobble();
                  }
              }

              return pIn.mProjectileData.mDestroy_OnMapObjectHit;
          }

          // Any other base type just follows the projectile's disposal flag.
          return pIn.mProjectileData.mDestroy_OnMapObjectHit;
      }


      public void collision_DoMapObjectDeath(cEntity sourceEntity)
      {
      }



      /*
      ===============================================================================================
      LOCK
      ===============================================================================================
      */

      public virtual bool lock_IsLocked(cEntity e, bool processNowIfLocked)
      {
          //Lock check.
          if (mLocks != null)
          {
              // The first pass asks every lock without processing and reports locked at the first
              // one that is. A null or empty mLocks counts as unlocked.
              for (int i = 0; i < mLocks.Length; i++)
              {
                  if (mLocks[i].isLocked(e, false))
                  {
                      return true;
                  }
              }

              // Reached only when no lock reported locked. It then calls each lock again with
              // processing enabled and ignores the answers, so the method still returns false.
              if (processNowIfLocked == true)
              {
                  for (int i = 0; i < mLocks.Length; i++)
                  {
                      mLocks[i].isLocked(e, true);
                  }
              }
          }

          return false;
      }
      /// <summary>
      /// Gets description for why it's locked, or if it's not locked, an empty string.
      /// </summary>
      public virtual string lock_GetLockedHelpDescription()
      {
          //Lock check.
          if (mLocks != null)
          {
              for (int i = 0; i < mLocks.Length; i++)
              {
                  // Locks are queried with a null entity here, and the description of the first
                  // locked one is returned.
                  if (mLocks[i].isLocked(null, false))
                  {
                      return mLocks[i].getDescription();
                  }
              }
          }

          return "";
      }

      /// <summary>
      /// Returns a string based on the unlocked description.
      /// </summary>
      public virtual string lock_GetLockUnlockedString()
      {
          if (mLocks != null && mLocks.Length > 0)
          {
              // Only the first lock's text is used, whether or not that lock is locked.
              return mLocks[0].getLockUnlockedString();
          }

          return "";
      }

      /// <summary>
      /// Returns whether the door is open.
      /// </summary>
      public bool door_IsOpen()
      {
          if (mLinkedPlaceholder == null)
          {
              return false;
          }

          // An unlinked door counts as closed.
          return mLinkedPlaceholder.mCurrentState == cMapObjectPlaceholder.STATE_AUTODOOR_OPEN;
      }

      /// <summary>
      /// Call to open or start opening the door.
      /// </summary>
      public void door_Open(bool forceToEndOfAnimation)
      {
          if (mLinkedPlaceholder == null)
          {
              return;
          }

          // State is written first, so line of sight baking and the presenter sync below already
          // see the door as open.
          mLinkedPlaceholder.mCurrentState = cMapObjectPlaceholder.STATE_AUTODOOR_OPEN;

          mSpineHelper.play("open", false, 0, !forceToEndOfAnimation, forceToEndOfAnimation);
          
          // Opening changes sight lines, so line of sight is rebaked and the presenter is asked to
          // sync.
          cLOSManager.bake_HandleMapObject_Changed_Or_ComeIntoScope(this);
          cMapPresenter.sync_Request();
      }

      /// <summary>
      /// Call to close or start closing the door.
      /// </summary>
      public void door_Close(bool forceToEndOfAnimation)
      {
          if (mLinkedPlaceholder == null)
          {
              return;
          }

          // A closed door goes back to STATE_ALIVE, so door_IsOpen reports false as soon as this
          // runs, before the close animation finishes.
          mLinkedPlaceholder.mCurrentState = cMapObjectPlaceholder.STATE_ALIVE;
          
          
          mSpineHelper.play("close", false, 0, !forceToEndOfAnimation, forceToEndOfAnimation);
          
          cLOSManager.bake_HandleMapObject_Changed_Or_ComeIntoScope(this);
          cMapPresenter.sync_Request();
      }
      /// <summary>
      /// Door-specific. Animates lock closed.
      /// </summary>
      public void door_PlayLocked(bool forceToEndOfAnimation)
      {
      }
      /// <summary>
      /// Door-specific. Animates lock open.
      /// </summary>
      public void door_PlayUnlocked(bool forceToEndOfAnimation)
      {
      }
      /// <summary>
      /// Door-specific. Plays a waggle animation to waggle lock.
      /// </summary>
      public void door_PlayLockWaggle()
      {
          // Uses the lock track, so the waggle plays without replacing the door's open or closed
          // pose on track 0.
          mSpineHelper.play("lock_Waggle", false, dSPINEANIMTRACK_DOOR_LOCK, true, false);
      }

    public void tree_Randomise()
    {   
       // Walks direct children only. When cUtil.randomBool returns true, a child's x scale changes
       // sign and its y scale is forced to 1. Each local position axis is scaled by its own 0.9 to
       // 1.1 factor, so a child at (2, -1) with factors 1.05 and 0.95 moves to (2.1, -0.95).
       foreach(Transform vT in transform)
      {
          if(cUtil.randomBool() == true)
          { 
              vT.transform.localScale = new Vector2(vT.transform.localScale.x *-1, 1);
          }
          vT.transform.localPosition = new Vector2(vT.transform.localPosition.x * cUtil.randomFloat(0.9f, 1.1f), vT.transform.localPosition.y * cUtil.randomFloat(0.9f, 1.1f));
                
      }
    }

    /// <summary>
    /// Sync state of map object to whatever state the server says it should be, used after it is created and comes into scope.
    /// </summary>
    public void state_SyncFromJustComeIntoScope(bool skipToEndOfAnimationIn)
    {
        // The colour is copied from data once and never updated afterwards. The light component is
        // looked up with GetComponent on each call.
        if(mMapObjectData.mBaseType == DBMapObject.BASETYPE_COLOREDLIGHT_SPECIAL)
        {
            //Assign color, never will change.
            GetComponent<LightingSpriteRenderer2D>().color = mMapObjectData.mColor_SpecialUse.mColor;
            return;
        }

        // Because this branch returns, the later breakable branch that also names
        // BASETYPE_BREAKABLE_MINECARTONLY only runs for plain breakables.
        if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_BREAKABLE_MINECARTONLY)
        {
            //Get switch and sync based on this.
            cSwitchData vSwitchData = DBSwitch.getSafe_MustNotBe0(getFlag_Int1());
            if (vSwitchData == null)
            {
                return;
            }

            //Check if in use, if is, remove it.
            if (vSwitchData.mIsActive == false)
            {
                // An inactive switch keeps the breakable: it is marked alive and shown in its idle
                // pose, skipped to the end. An active switch marks it inactive and deactivates it,
                // which also unlinks it from its placeholder.
                setState(cMapObjectPlaceholder.STATE_ALIVE);
                    if (mSpineHelper != null)
                    {
                        mSpineHelper.play(ANIM_TRAP_ACTIVE, false, 0, false, true);
                    }
            }
            else
            {
                setState(cMapObjectPlaceholder.STATE_INACTIVE);
                setActive(false);
            }
            return;
        }
        else if(mMapObjectData.mBaseType == DBMapObject.BASETYPE_SWITCH)
        {
            //Validate to see if the treasure chest is here. Get switch and sync based on this, if one is used.
            cSwitchData vSwitchData = DBSwitch.getSafeIndex(getFlag_Int1());
            // Branches use different DBSwitch lookups: getSafe_MustNotBe0, getSafeIndex or
            // getSafe_LevelTemporary. Whenever the lookup returns null, the object keeps whatever
            // animation it already has.
            if (vSwitchData == null)
            {
                return;
            }

            mSpineHelper.play(vSwitchData.mIsActive ? "open" : "close", false, 0, true, skipToEndOfAnimationIn);
            return;
        }


        else if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_SWITCH_LEVELTEMPORARY)
        {
            //Get switch and sync based on this, if one is used.
            cSwitchData vSwitchData = DBSwitch.getSafe_LevelTemporary(getFlag_Int1());
            if (vSwitchData == null)
            {
                return;
            }

            // An inactive level-temporary switch loops its idle from the start rather than
            // skipping to an end.
            if (vSwitchData.mIsActive)
            {
                mSpineHelper.play("open", false, 0, true, skipToEndOfAnimationIn);
            }
            else
            {
                mSpineHelper.play(ANIM_TRAP_ACTIVE, true, 0, true, false);
            }

            return;
        }
        else if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_GATE)
        {
            //Update door data in case it has been forced open serverside.

            cMapManager.getTileSafe((int)mMapPosition.mX, (int)mMapPosition.mY).mIsThereAGateHere_OpenOrClosed = true;

            //Get switch and sync based on this, if one is used.
            cSwitchData vSwitchData = DBSwitch.getSafeIndex(getFlag_Int1());
            // The gate's tile was marked before this lookup, so it is flagged even when the gate
            // has no switch. The map position is truncated to int to find that tile.
            if (vSwitchData == null)
            {
                return;
            }

            // Open gates use STATE_INACTIVE and closed ones STATE_ALIVE, the same mapping that
            // state_SyncToSwitchChanged_AlreadyCheckedSwitchMatches applies.
            if (vSwitchData.mIsActive)
            {
                setState(cMapObjectPlaceholder.STATE_INACTIVE);
                mSpineHelper.play("open", false, 0, true, skipToEndOfAnimationIn);
            }
            else
            {
                setState(cMapObjectPlaceholder.STATE_ALIVE);
                mSpineHelper.play("close", false, 0, true, skipToEndOfAnimationIn);
            }
            return;
        }
        else if(mMapObjectData.mBaseType == DBMapObject.BASETYPE_GATE_LEVELTEMPORARY)
        {
             //Get switch and sync based on this, if one is used.
            cSwitchData vSwitchData = DBSwitch.getSafe_LevelTemporary(getFlag_Int1());
            if (vSwitchData == null)
            {
                return;
            }

            if (vSwitchData.mIsActive)
            {
                setState(cMapObjectPlaceholder.STATE_INACTIVE);
                mSpineHelper.play("open", false, 0, true, skipToEndOfAnimationIn);
            }
            else
            {
                setState(cMapObjectPlaceholder.STATE_ALIVE);

                // A closed level-temporary gate shown instantly loops its idle. Otherwise "open"
                // and then a looping idle are queued after whatever is already playing.
                if(skipToEndOfAnimationIn == true)
                { 
                   mSpineHelper.play(ANIM_TRAP_ACTIVE, true, 0, true, false);
                }
                else
                {
                    mSpineHelper.queue("open", false, 0);
                    mSpineHelper.queue(ANIM_TRAP_ACTIVE, true, 0);
                }
            }

            return;
        }
        else if(mMapObjectData.mBaseType == DBMapObject.BASETYPE_CHEST)
        {
            // Chest state comes from treasure data through
            // state_SyncToTreasureChanged_AlreadyCheckedTreasureMatches, so nothing is done here.
            return;
        }
        else if(mMapObjectData.mBaseType == DBMapObject.BASETYPE_BREAKABLE || mMapObjectData.mBaseType == DBMapObject.BASETYPE_BREAKABLE_MINECARTONLY)
        {
            if(mSpineHelper != null)
            {
                // Breakables are reset to the initial Spine state on track 0, so a reused instance
                // does not keep the pose from its last use.
                mSpineHelper.resetToInitialState(0, 0f);
            }
        }
        else if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_TRAP)
        {
            
            switch (mMapObjectData.mSubType)
            {
                case DBMapObject.SUBTYPE_TRAP_ROTATINGSHOOT:
                    //Activate animation.
                    if (mSpineHelper != null)
                    {
                        // The sign of mMiscDirection picks the clip: "rotateCCW" below zero and
                        // "rotateCW" otherwise. Its value after cUtil.getPositiveFloat is passed
                        // as the last argument. For -1.5 the clip is "rotateCCW".
                        mSpineHelper.play(mMapObjectData.mMiscDirection < 0 ? "rotateCCW" : "rotateCW", true, 0, true, false, true, cUtil.getPositiveFloat(mMapObjectData.mMiscDirection));
                    }
                    if (mTransform_MiscSignificantTransform == null)
                    {
                        // The arrow-shooter node is set up once, while
                        // mTransform_MiscSignificantTransform is still null.
                        cGameSpecificFunctions.mapObject_RotatingShoot_SetArrowShooterGameObject(this);
                    }

                    break;
                
                case DBMapObject.SUBTYPE_TRAP_ROTATINGSPINNERS:
                    //Activate animation.
                    if (mSpineHelper != null)
                    {
                        mSpineHelper.play(mMapObjectData.mMiscDirection < 0 ? "rotateCCW" : "rotateCW", true, 0, true, false, true, cUtil.getPositiveFloat(mMapObjectData.mMiscDirection));
                   
                    }
                    break;
                case DBMapObject.SUBTYPE_TRAP_ROTATINGSWITCH:
                    //Activate animation.
                    if (mSpineHelper != null)
                    {
                        mSpineHelper.play(mMapObjectData.mMiscDirection < 0 ? "rotateCCW" : "rotateCW", true, 0, true, false, true, cUtil.getPositiveFloat(mMapObjectData.mMiscDirection));

                        cSwitchData vSwitchData = DBSwitch.getSafeIndex(getFlag_Int1());
                        if (vSwitchData != null)
                        {

                            // The switch indicator plays on track 1, so it layers over the
                            // rotation looping on track 0.
                            mSpineHelper.play(vSwitchData.mIsActive ? "switchOn" : "switchOff", false, 1, true, skipToEndOfAnimationIn);

                        }
                    }

                    break;
                // This subtype and SUBTYPE_TRAP_SPIKES below share one pattern. When a switch is
                // found, an active switch selects "idleInactive" and disables mCollider, and an
                // inactive one selects "idleActive". With no switch, "idleActive" loops.
                case 5:
                //Get switch and sync based on this, if one is used.
                cSwitchData vSwitchDataTimedSpikes = DBSwitch.getSafeIndex(getFlag_Int1());
                if(vSwitchDataTimedSpikes != null)
                    {
                        if (mSpineHelper != null)
                        {
                            mSpineHelper.play(vSwitchDataTimedSpikes.mIsActive ? "idleInactive" : "idleActive", true, 0, false, true);
                        }
                        if (vSwitchDataTimedSpikes.mIsActive)
                        {
                            mCollider.enabled = false;
                        }
                    }
                    else
                    { 
                        mSpineHelper.play("idleActive", true, 0, true, false);
                }
                    break;
                case DBMapObject.SUBTYPE_TRAP_SPIKES:
                    //Get switch and sync based on this, if one is used.
                    cSwitchData vSwitchDataTimedSpikes_Player = DBSwitch.getSafeIndex(getFlag_Int1());
                    if (vSwitchDataTimedSpikes_Player != null)
                    {
                        if (mSpineHelper != null)
                        {
                            mSpineHelper.play(vSwitchDataTimedSpikes_Player.mIsActive ? "idleInactive" : "idleActive", true, 0, false, true);
                        }
                        if (vSwitchDataTimedSpikes_Player.mIsActive)
                        {
                            mCollider.enabled = false;
                        }
                    }
                    else
                    {
                        mSpineHelper.play("idleActive", true, 0, true, false);
                    }
                    break;
                }

                // These checks run after the switch statement, whatever the trap subtype.
                if(mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_SPIKES_SWITCHABLE)
                {
                    //Get switch and sync based on this, if one is used.
                    cSwitchData vSwitchData = DBSwitch.getSafeIndex(getFlag_Int1());
                    if (vSwitchData == null)
                    {
                    return;
                    }

                    mSpineHelper.play(vSwitchData.mIsActive ? "goAway" : "comeOut", false, 0, true, skipToEndOfAnimationIn);
                    // The collider's enabled state copies the switch's mIsActive directly.
                    mCollider.enabled = vSwitchData.mIsActive;
                    return;
                }
                if(mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_WALLSLAMMER)
                {
                    // Wall slammer traps start with their collider disabled.
                    mCollider.enabled = false;
                    return;
                }
            }
            else   if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_ORB)
            {
                    //Get switch and sync based on this, if one is used.
                    cSwitchData vSwitchData = DBSwitch.getSafeIndex(getFlag_Int1());
                    if (vSwitchData == null)
                    {
                    return;
                    }
                
                // Orbs, and ability coins below, show "used" for an active switch and the looping
                // idle otherwise.
                if (vSwitchData.mIsActive)
                {
                    mSpineHelper.play("used", false, 0, false, skipToEndOfAnimationIn);
                }
                else
                {
                    mSpineHelper.play(ANIM_TRAP_ACTIVE, true, 0, true, false);
                }

                return;
            }
        

            else if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_ABILITYCOIN)
            {
                //Get switch and sync based on this, if one is used.
                cSwitchData vSwitchData = DBSwitch.getSafeIndex(getFlag_Int1());
                if (vSwitchData == null)
                {
                    return;
                }

                if (vSwitchData.mIsActive)
                {
                    mSpineHelper.play("used", false, 0, false, skipToEndOfAnimationIn);
                }
                else
                {
                    mSpineHelper.play(ANIM_TRAP_ACTIVE, true, 0, true, false);
                }

                return;
        }
            else if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_FASTTRAVEL)
            {
                // Fast travel points always show the looping idle, skipped to its end.
                mSpineHelper.play(ANIM_TRAP_ACTIVE, true, 0, false, true);
            }
            else if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_PORTAL)
            {
                // Portals only animate in top-down levels. A missing level, or one not locked for
                // the main player, gets the plain idle; a locked one gets "idleLocked".
                if(cLevelManager.mCurrentLevelData != null && cLevelManager.mCurrentLevelData.isTopdown())
                {
                    cLevelData vLevelData = DBLevel.getSafe(getFlag_Int1());
                    if (vLevelData == null || vLevelData.isLocked(false, cPlayer.getMainPlayer()) == false)
                    {
                        mSpineHelper.play(ANIM_TRAP_ACTIVE, true, 0, false, skipToEndOfAnimationIn);
                    }
                    else
                    {
                        mSpineHelper.play("idleLocked", true, 0, false, skipToEndOfAnimationIn);
                    }
                }
                return;
            }
        
    }

    /// <summary>
    /// Used when syncing.
    /// </summary>
    public void state_SyncToSwitchChanged_AlreadyCheckedSwitchMatches(cSwitchData s)
    {
        // The caller has already matched s to this object, so no switch is looked up. Unlike the
        // scope sync, these paths always animate rather than skipping to the end.
        if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_SWITCH)
        {
            if (mSpineHelper != null)
            {
                mSpineHelper.play(s.mIsActive ? "open" : "close", false, 0, true, false);
            }
        }
        else if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_GATE)
        {
            if (mSpineHelper != null)
            {
                mSpineHelper.play(s.mIsActive ? "open" : "close", false, 0, true, false);
            }

            // Gate changes also refresh both the line of sight and the pathfinding collision
            // bakes, because the gate's state has just changed.
            setState(s.mIsActive ? cMapObjectPlaceholder.STATE_INACTIVE : cMapObjectPlaceholder.STATE_ALIVE);
            cLOSManager.bake_HandleMapObject_Changed_Or_ComeIntoScope(this);

            cMapManager.bake_HandleMapObject_Changed_Or_ComeIntoScope_Collision_AlreadyChecked(this);
        }
        else if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_TRAP)
        {
            if (mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_SPIKES_SWITCHABLE)
            {
                //Get switch and sync based on this, if one is used.

                if (mSpineHelper != null)
                {
                    mSpineHelper.play(s.mIsActive ? "goAway" : "comeOut", false, 0, true, false);
                }

                return;
            }
            else if (mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_ROTATINGSWITCH)
            {
                //Get switch and sync based on this, if one is used.

                if (mSpineHelper != null)
                {
                    // Track 1, as in the scope sync, so the indicator layers over the rotation.
                    mSpineHelper.play(s.mIsActive ? "switchOn" : "switchOff", false, 1, true, false);
                }

                return;
            }
            else if (mMapObjectData.mSubType == 5)
            {
                if (mSpineHelper != null)
                {
                    mSpineHelper.play(s.mIsActive ? "idleInactive" : "idleActive", false, 0, true, false);
                }

                // As in the scope sync, an active switch disables mCollider; this path only ever
                // disables it.
                if (s.mIsActive)
                {
                    mCollider.enabled = false;
                }

                return;
            }
            else if (mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_SPIKES)
            {
                if (mSpineHelper != null)
                {
                    mSpineHelper.play(s.mIsActive ? "idleInactive" : "idleActive", false, 0, true, false);
                }

                if (s.mIsActive)
                {
                    mCollider.enabled = false;
                }

                return;
            }
        }
        else if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_ORB)
        {
            if (mSpineHelper != null)
            {
                if (s.mIsActive)
                {
                    mSpineHelper.play("used", false, 0, true, false);
                }
                else
                {
                    mSpineHelper.play(ANIM_TRAP_ACTIVE, true, 0, true, false);
                }
            }
            return;
        }
        else if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_ABILITYCOIN)
        {
            if (mSpineHelper != null)
            {
                if (s.mIsActive)
                {
                    mSpineHelper.play("used", false, 0, true, false);
                }
                else
                {
                    mSpineHelper.play(ANIM_TRAP_ACTIVE, true, 0, true, false);
                }
            }

            return;
        }
    }

    /// <summary>
    /// Used when syncing.
    /// </summary>
    public void state_SyncToTreasureChanged_AlreadyCheckedTreasureMatches(cTreasureData t)
    {
        if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_CHEST)
        {
            // A claimed treasure opens the chest and sets STATE_CHEST_OPEN, which processHit
            // checks to stop wobbling. An unclaimed one closes it and sets STATE_ALIVE.
            mSpineHelper.play(t.mHasBeenClaimed ? "open" : "close", false, 0, true, false);
            mLinkedPlaceholder.mCurrentState = t.mHasBeenClaimed ? cMapObjectPlaceholder.STATE_CHEST_OPEN : cMapObjectPlaceholder.STATE_ALIVE;
        }
    }


    /*
    ===============================================================================================
    STATIC FUNCTIONS
    ===============================================================================================
    */

    //! Spawn a map presenter.
    //in
    //prefabDataIn - Prefab data to use for spawn.
    public static cMapObject container_SpawnNew(cUniquePrefabData prefabDataIn)
    {
        // Spawning always goes through the pool.
        return container_FindFree(prefabDataIn);
    }

    /// <summary>
    /// Spawn inactive presenter.
    /// </summary>
    public static cMapObject container_FindFree(cUniquePrefabData prefabDataIn)
    {
        //FInd inactive.
        for (int i = 0; i < prefabDataIn.mMapPresenterTotal; i++)
        {
            // The first inactive slot is reused. The in-use count is a high-water mark, raised so
            // that container_ClearAll's loop covers this slot: with mMapPresenterTotalInUse 3 and
            // the first free slot at index 3, it becomes 4.
            if (prefabDataIn.mMapPresenter_MapObject[i].mIsActive == false)
            {
                //Track last one in use.
                if (i >= prefabDataIn.mMapPresenterTotalInUse)
                {
                    prefabDataIn.mMapPresenterTotalInUse = i + 1;
                }

                return prefabDataIn.mMapPresenter_MapObject[i];
            }
        }

        //Resize
        if (prefabDataIn.mMapPresenterTotal >= prefabDataIn.mMapPresenter_MapObject.Length)
        {
            // When every slot holds an instance, the array grows by a factor of 1.8, truncated, so
            // 10 slots become 18.
            Array.Resize<cMapObject>(ref prefabDataIn.mMapPresenter_MapObject, (int)((float)prefabDataIn.mMapPresenter_MapObject.Length * 1.8f));
        }

        //Instantliate
        cMapObject vMapObject = cUtil.gameObject_InstantiateFromPrefab(prefabDataIn.mPrefab).GetComponent<cMapObject>();
        vMapObject.transform.parent = cMapPresenter.mParentNode_MapObject;
        // Component caching runs only here, once per new instance. The instance stays inactive
        // until initFromNewData calls setActive(true), so that call must come before the next
        // container_FindFree or the same instance is handed out again.
        vMapObject.initFromJustSpawned();

        //Add.
        prefabDataIn.mMapPresenter_MapObject[prefabDataIn.mMapPresenterTotal] = vMapObject;
        prefabDataIn.mMapPresenterTotal++;
        // New instances are appended at the end, so the in-use count becomes the total.
        prefabDataIn.mMapPresenterTotalInUse = prefabDataIn.mMapPresenterTotal;
        

        return vMapObject;
    }

    //! Remove all map presenters.
    public static void container_ClearAll()
    {
        // Scans each prefab only up to its in-use count, deactivating each presenter there (which
        // unlinks its placeholder), then resets the count. Instances stay in the pool for reuse.
        cUniquePrefabData vData = null;
        cMapObject vMapObject = null;
        //Loop through object types.
        for (int i = 0; i < DBMapObject.mUniquePrefabData_Total; i++)
        {
            vData = DBMapObject.mUniquePrefabData[i];
            //Loop all presenters
            for (int j = 0; j < vData.mMapPresenterTotalInUse; j++)
            {
                vMapObject = vData.mMapPresenter_MapObject[j];
                vMapObject.setActive(false);
            }
            vData.mMapPresenterTotalInUse = 0;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (mIsActive == false || mMapObjectData == null)
        {
            return;
        }

        if (mSpriteRenderer != null && mSpineHelper != null && getState() == cMapObjectPlaceholder.STATE_DELETINGANIMATION)
        {
            // Fades the sprite as the deleting animation advances on track 0: at 25% through,
            // alpha is 0.75.
            mSpriteRenderer.color = new Color(mSpriteRenderer.color.r, mSpriteRenderer.color.g, mSpriteRenderer.color.b, 1 - mSpineHelper.getPercThroughTrackAnim_Slow(0));
        }

        // Spike traps are excluded from the per-frame trap work.
        if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_TRAP && mMapObjectData.mSubType != DBMapObject.SUBTYPE_TRAP_SPIKES)
        {
            if (mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_ROTATINGSPINNERS)
            {
                // Spinners add a volume point at their map position once per 500 ms tick reported
                // by cUtil.
                if (cUtil.isUniversalTimeActiveThisFrame_500ms())
                {
                    cAudioAmbienceManager.volumePoints_Add(3, mMapPosition, 1);
                }
            }
            else
            {
                // Code-driven shooters fire once per 500 ms tick in a fixed direction: U north, D
                // south, L west and R east.
                if (mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_SHOOTVIACODE_U)
                {
                    if (cUtil.isUniversalTimeActiveThisFrame_500ms())
                    {
                        cGameChanger.trap_RequestShoot(this, cUtil.VECTOR2_N, null);
                    }
                }
                else if (mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_SHOOTVIACODE_D)
                {
                    if (cUtil.isUniversalTimeActiveThisFrame_500ms())
                    {
                        cGameChanger.trap_RequestShoot(this, cUtil.VECTOR2_S, null);
                    }
                }
                else if (mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_SHOOTVIACODE_L)
                {
                    if (cUtil.isUniversalTimeActiveThisFrame_500ms())
                    {
                        cGameChanger.trap_RequestShoot(this, cUtil.VECTOR2_W, null);
                    }
                }
                else if (mMapObjectData.mSubType == DBMapObject.SUBTYPE_TRAP_SHOOTVIACODE_R)
                {
                    if (cUtil.isUniversalTimeActiveThisFrame_500ms())
                    {
                        cGameChanger.trap_RequestShoot(this, cUtil.VECTOR2_E, null);
                    }
                }
            }
        }

        if(mMapObjectData.mAudioAmbienceType >= 0)
        {
            // Objects with an ambience type add a weighted volume point on every active frame.
            cAudioAmbienceManager.volumePoints_Add(mMapObjectData.mAudioAmbienceType, mMapPosition, mMapObjectData.mAudioAmbienceType_VolMult);
        }
    }
}
