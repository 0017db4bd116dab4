/*
 * Controls a rideable mount. Awake caches components, registers the mount as the static instance
 * for player 1 or 2, and starts looping Spine clips: the default track plays body clips, track 1
 * the lights and track 2 the hat. Activation is not immediate: anim_Set_StartUp plays the startup
 * clip, and its "startup_Complete" Spine event calls setActive(true) and notifies cGameChanger.
 * anim_Set_PowerDown later deactivates the mount. Each frame, Update drives the turret (only while
 * active) and the beam.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.Rendering;
using System;

public class cMount : MonoBehaviour
{
    // Animation setup

    public const int SPINETRACK_FLEWFIESADVENURE_LIGHTS_ROTATING = 1;

    // Config
    [NonSerialized]
    public cEntity                          mEntity;
    [NonSerialized]
    public cEntity                          mRidingOnEntity_2DRPGOnly;



    // Links
    public cUFOBeam                         mUFOBeam;
    public c2DSideScroller_Turret           mTurret;
    /// <summary>
    /// Awake hands this skeleton to cSpineHelper, which reports Spine events back to
    /// anim_HandleEvent.
    /// </summary>
    public SkeletonAnimation                mSpineObject;

    

    // Cached
    [NonSerialized]
    public Rigidbody2D                      mRigidBody2D;
    [NonSerialized]
    public cSpineHelper                     mSpineHelper;
    [NonSerialized]
    public SortingGroup                     mSortingGroup;

    [NonSerialized]
    public bool                             mIsActive;
    /// <summary>
    /// This decides whether startup and powerdown clips play at all; it also changes how powering
    /// down releases a rider.
    /// </summary>
    public bool                             mHasStartupAnim = true;


    // Stats
    public float                            mStat_SpeedMult = 1.5f;


    // Temp cached
    [NonSerialized]
    public Vector3                          mInitialSpawnPosition;




    //-------

    public const string                     SPINE_ANIM_ENTITY_MOUNT_ENTER = "mount_enter";
    public const string                     SPINE_ANIM_ENTITY_MOUNT_IDLE = "mount_idle";
    public const string                     SPINE_ANIM_ENTITY_MOUNT_MOVING = "mount_run";
    public const string                     SPINE_ANIM_ENTITY_MOUNT_EXIT = "mount_exit";
    public const string                     SPINE_ANIM_ENTITY_MOUNT_RIDINGMAPOBJECT = "mount_ridingMapObject";


    //---------

    public c2DSideScroller_Turret_Laser     m_Laser;
    public cValorJuice                      m_Juice_Boost;

    public Texture2D                        m_MouseCursorTexture;
    /// <summary>
    /// This is the cursor hotspot in texture pixels, used only when m_MouseCursorTexture is set.
    /// </summary>
    public Vector2                          m_MouseCursorHotspot = new Vector2(16, 16);



    //-------
    public bool                             m_IsForPlayer2;
    /// <summary>
    /// These hold the current mount for each player; a newer mount's Awake replaces the older one.
    /// </summary>
    public static cMount                    m_Instance_Player1;
    public static cMount                    m_Instance_Player2;


    //------



    // Use this for initialization
    void Awake()
    {

        // Until the splash has initialised, nothing is cached and the mount is not registered.
        if (!cAppState_Splash.mHasSplashBeenInit)
        {
            return;
        }

        // Var setup
        mSortingGroup = GetComponent<SortingGroup>();
        mInitialSpawnPosition = this.transform.position;

        mSpineHelper = new cSpineHelper(mSpineObject, anim_HandleEvent);

        // Cache links
        mRigidBody2D = GetComponent<Rigidbody2D>();

        // anim
        anim_Init();


        // The mount registers itself as player 2's or player 1's instance depending on
        // m_IsForPlayer2.
        if (m_IsForPlayer2)
        {
            m_Instance_Player2 = this;
        }
        else
        {
            m_Instance_Player1 = this;     
        }

    }


    private void Start()
    {
        // Start relies on app resources being loaded; otherwise it does nothing.
        if (!cCore.mHasLoadedAppResources)
        {
            return;
        }

        if (cCore.isInGame())
        {
            // Ensure the player is correctly re-changed, as the character gets destroyed each time
            cEntity pe = cGameSaveManager.playerEntity_Get(m_IsForPlayer2 ? 1 : 0);
            if (pe != null)
            {
                if (pe.mPlayerData != null)
                {
                    cGameChangerTQ.applyUFO_AppearanceFromEnterStage(pe.getMoreIndepthData(), mSpineHelper, m_IsForPlayer2);
                }
            }
        }

    }


    void OnDestroy()
    {
        // A slot is cleared only if it still points at this mount, so a newer registered mount is
        // not lost.
        if (m_Instance_Player2 == this)
        {
            m_Instance_Player2 = null;
        }

        if (m_Instance_Player1 == this)
        {
            m_Instance_Player1 = null;
        }
    }


    // Api


    public void setSortingLayer(int sortingLayerIDIn)
    {
        mSortingGroup.sortingLayerID = sortingLayerIDIn;
    }

    public void setActive(bool valIn)
    {
        mIsActive = valIn;
        // Each change of active state also drops the stored rider.
        mRidingOnEntity_2DRPGOnly = null;
    }

    public void setTurretActive(bool valIn)
    {
        if (mTurret != null)
        {
            mTurret.setActive(valIn);
        }
    }


    public void setRigidbyVelocity(cEntity e, ref Vector3 movementVectorIn, float extraMultIn = 1f)
    {
        // The velocity is the given vector scaled by the entity's player movement speed, with the
        // extra multiplier passed through.
        mRigidBody2D.velocity = movementVectorIn * e.getMovementSpeed_Player(extraMultIn);
    }



    public static void SetOffscreen_ForPlayer(cPlayer p, bool playQuickEffect)
    {
        // Hide the ufo offscreen
        if (p.isMainPlayer())
        {
            // The main player maps to the player-1 mount and any other player to the player-2
            // mount.
            if (m_Instance_Player1 != null)
            {
                m_Instance_Player1.SetOffscreen(playQuickEffect);
            }
        }
        if (!p.isMainPlayer())
        {
            if (m_Instance_Player2 != null)
            {
                m_Instance_Player2.SetOffscreen(playQuickEffect);
            }
        }

    }

    // Hide the ufo offscreen
    public void SetOffscreen(bool playQuickEffect)
    {

        // Do the quick hide
        if (playQuickEffect)
        {
            // The effect is requested at the current position one sorting order above the mount,
            // before the mount is moved to the world origin.
            cQuickEffect_TeleportNPC_Appear.request(this.transform.position, mSortingGroup.sortingOrder + 1);
        }

        // Set offscreen now
        this.transform.position = Vector3.zero;

    }



    // Anim stuff

    public void anim_Init()
    {
        mSpineHelper.play("lights_Off", true, SPINETRACK_FLEWFIESADVENURE_LIGHTS_ROTATING);
        mSpineHelper.play("hat_Wobble", true, 2);
    }



    public void anim_Set_EntityEntering()
    {
        mSpineHelper.play("entity_Entering", true);
    }

    /// <summary>
    /// When mHasStartupAnim is false, no startup clip plays, so this call does not lead to a
    /// startup_Complete event; the ref flag tells the caller which case applies.
    /// </summary>
    public void anim_Set_StartUp(ref bool hasStartupAnim)
    {

        // Play startup

        if (mHasStartupAnim)
        {
            mSpineHelper.play("startup", false);
        }


        // Play both togather

        mSpineHelper.play("lights_On", true, SPINETRACK_FLEWFIESADVENURE_LIGHTS_ROTATING);
        // The hat plays one hit on track 2, then wobbles in a loop after it.
        mSpineHelper.play("hat_Hit", false, 2);
        mSpineHelper.queue("hat_Wobble", true, 2);

        setTurretActive(true);

        //------

        hasStartupAnim = mHasStartupAnim;

        // set the laser to be on
        if (m_Laser)
        {
            m_Laser.SetState(c2DSideScroller_Turret_Laser.enumState.idle);
        }

        // Set mouse cursor
        if (m_MouseCursorTexture != null)
        {
            cInputManager.setMouseCursor(m_MouseCursorTexture, m_MouseCursorHotspot);
        }

    }



    /// <summary>
    /// Without a startup clip, a rider is released directly. This must happen before
    /// setActive(false), because that call clears mRidingOnEntity_2DRPGOnly.
    /// </summary>
    public void anim_Set_PowerDown()
    {

        // Play outro

        if (mHasStartupAnim)
        {
            mSpineHelper.play("powerdown", false);
            mSpineHelper.queue("idle_Inactive", true);
        }
        else
        {
            if (mRidingOnEntity_2DRPGOnly != null)
            {
                cGameChanger.mount_SetupMountee_Deactivated(mRidingOnEntity_2DRPGOnly);
            }
        }


        // No longer using it?

        if (m_Laser)
        {
            m_Laser.SetState(c2DSideScroller_Turret_Laser.enumState.inactive);
        }

        // Set mouse cursor
        if (m_MouseCursorTexture != null)
        {
            cInputManager.setMouseCursor_RestoreDefault();
        }


        // Set stoppie stuff
        setActive(false);
        setTurretActive(false);  

    }



    public void anim_Set_Idle()
    {
        mSpineHelper.play("idle", true);
    }


    public void animExtra_PlayMoving(float velocityXIn)
    {

        if (velocityXIn < 0)
        {
            // The hat leans by the sign of the horizontal velocity; exactly zero returns it to the
            // wobble.
            mSpineHelper.play("hat_GoLeft", true, 2);
        }
        else if (velocityXIn > 0)
        {
            mSpineHelper.play("hat_GoRight", true, 2);
        }
        else
        {
            mSpineHelper.play("hat_Wobble", true, 2);
        }

    }



    public void anim_PlayHit()
    {

        mSpineHelper.play("hat_Hit", false, 2, false, false, true, 1, true, 0.01f);
        // Queuing the wobble returns the hat track to its loop once the hit finishes.
        mSpineHelper.queue("hat_Wobble", true, 2);

    }



    public void anim_HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {

        cUtil.log("Mount got event=" + e.Data.Name + " from track=" + trackEntry.TrackIndex);


        // Only the named events have any effect; any other event is just logged.
        if (e.Data.Name == "startup_Complete")
        {
            setActive(true);
            cGameChanger.mount_RequestEnter_StartupComple(mEntity);
        }
        else if (e.Data.Name == "clearCannotInterrupt_Track2")
        {
            cUtil.log("REsetting thith");
            // This clears the cannot-interrupt state on the hat track so later hat clips can
            // replace the current one.
            mSpineHelper.reset_InteruptTrack(2);
        }

    }



    // UFO Beam On Off

    public void ufoBeam_SetShouldBeOn(bool valIn)
    {
        if (mUFOBeam != null)
        {
            mUFOBeam.setShouldBeOn(valIn);
        }
    }





    //-------

    public void Update()
    {

        if (!cCore.mHasLoadedAppResources)
        {
            return;
        }

        // The turret updates only while the mount is active. The beam updates every frame with the
        // active flag, so it can switch itself off.
        if (mTurret != null && mIsActive)
        {
            mTurret.updateManual(mEntity);
        }

        if (mUFOBeam != null)
        {
            mUFOBeam.updateManual(mIsActive);
        }


    }


}
