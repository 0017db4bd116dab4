/*
 * Drives the lure that is cast into the water, reading state, aim direction, casting power and
 * cast timer from mLinkedFishingGameData. While aiming, syncToCasting_AboutTo rotates the lure
 * along the aim direction and pushes a target marker outward with casting power. During the cast,
 * syncToCasting_DoingCast moves the lure from the player toward mPosition_CastingTargetFinal while
 * lifting a child in a rise-and-fall arc. Each sync method takes isSetup true to swap which
 * children, shadow and collider are on. A trigger handler ends the minigame when the active lure
 * touches wall tiles mid-cast, or wall or ground tiles while catching.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using AnimationState = Spine.AnimationState;

// Controlls the lure object that you cast into the water
public class cFishingGameLure : MonoBehaviour
{
    /// <summary>
    /// The target's local y is this minimum plus power times the maximum, so a power of 0.5 gives
    /// 0.363 + 0.45 = 0.813.
    /// </summary>
    public const float LURE_TARGET_MAX_DISTANCE = 0.9f;
    public const float LURE_TARGET_MIN_DSTANCE = 0.363f;
    /// <summary>
    /// Peak local height of the visible lure child at mid-cast, before scaling by mMaxHeightMult.
    /// </summary>
    public const float LURE_ACTUAL_CHILD_MAXHEIGHTINAIR = 0.85f;

    // Child objects of this lure used for animation
    public Transform mTransform_LureTarget = null;
    public Transform mTransform_LureActual = null;
    public SpriteRenderer mSpriteRenderer_LureShadow = null;
    [System.NonSerialized] public Collider2D mCollider;

    // State control bools
    [System.NonSerialized] public bool mIsActive = false;

    // We need to be able to access the basic variables and helper functions the spine animations provides us
    public cSpineHelper mSpineHelper_LureActual = null;

    // Calculated when casting starts
    public Vector3 mPosition_CastingTargetFinal;

    // Reference
    public cFishingGameData mLinkedFishingGameData = null;

    // =========================
    // Basic Functions
    // =========================
    public void Awake() 
    {
        // Cached here because both sync methods toggle it, so Awake must run before them.
        mCollider = GetComponent<Collider2D>();

        // Setup the spine animation helper
        SkeletonAnimation mainSA = mTransform_LureActual.GetComponent<SkeletonAnimation>();
        // Without a SkeletonAnimation on the actual-lure child, no spine helper is created and the
        // field keeps its assigned value.
        if (mainSA != null)
        {
            mSpineHelper_LureActual = new cSpineHelper(mainSA, anim_HandleEvent);
        }
    }

    // =================================
    // Setup & Control
    // =================================
    public void setActive(bool valIn)
    {
        // The flag and the GameObject are kept in step; the trigger handler checks the flag.
        mIsActive = valIn;
        this.gameObject.SetActive(valIn);
    }

    // =================================
    //  spine event Interface
    // =================================
    public void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e) 
    {
        // Do nothing atm
    }

    // =================================
    //  Colliders & Triggers
    // =================================
    void OnTriggerEnter2D(Collider2D c)
    {
        // Triggers are ignored until setActive(true) has been called.
        if (!mIsActive) { return; }

        // Did we run into a wall?  bad!
        cMapPresenterTile myMapTileData = c.gameObject.GetComponent<cMapPresenterTile>();
        if (myMapTileData)
        {
            // While the cast is in flight, only wall terrain ends the minigame.
            if (mLinkedFishingGameData.mCurrentState == cFishingGameManager.STATE_CASTING_DOINGCAST) 
            {
                // Tiles with no linked terrain data are skipped.
                if ((myMapTileData.mCurrentLinkedTerrainData != null) && (myMapTileData.mCurrentLinkedTerrainData.mBaseType == DBTerrain.BASETYPE_WALL))
                {
                    cFishingGameManager.deactivate_Now(mLinkedFishingGameData, cLanguage.FISHING_FAILED_LURE_HIT_WALL);
                }
            }
            else if (mLinkedFishingGameData.mCurrentState == cFishingGameManager.STATE_CATCHING)
            {
                // While catching, wall or ground terrain ends the minigame with its own message.
                if (myMapTileData.mCurrentLinkedTerrainData != null)
                {
                    if ((myMapTileData.mCurrentLinkedTerrainData.mBaseType == DBTerrain.BASETYPE_WALL) ||
                        (myMapTileData.mCurrentLinkedTerrainData.mBaseType == DBTerrain.BASETYPE_GROUND) ||
                        (myMapTileData.mCurrentLinkedTerrainData.mBaseType == DBTerrain.BASETYPE_GROUND))
                    {
                        cFishingGameManager.deactivate_Now(mLinkedFishingGameData, cLanguage.FISHING_FAILED_LURE_HIT_TERRAIN);
                    }
                }
                
            }
            
        }
    }

    // =================================
    //  syncInThecasting process
    // =================================
    [System.NonSerialized] public float mMaxHeightMult = 1.0f;
    /// <summary>
    /// With isSetup true, only the target marker shows; the collider is off so aiming cannot
    /// trigger terrain failures.
    /// </summary>
    public void syncToCasting_AboutTo(bool isSetup)
    {
        if (isSetup)
        {
            mTransform_LureTarget.gameObject.SetActive(true);
            mTransform_LureActual.gameObject.SetActive(false);
            mSpriteRenderer_LureShadow.enabled = false;
            mCollider.enabled = false;
        }

        // Set the lure's rotation, pointing it at the target
        float aimAngle = Mathf.Atan2(mLinkedFishingGameData.mCurrentDirection.y, mLinkedFishingGameData.mCurrentDirection.x);
        // Atan2 measures from the +x axis, so subtracting 90 degrees points the local up axis
        // along the direction; direction (0,1) gives 90 - 90 = 0, no rotation.
        this.transform.rotation = Quaternion.AngleAxis(-90f + (aimAngle * Mathf.Rad2Deg), Vector3.forward);       

        // Set the lures target depending upon how long we have held the direction and the aim
        mTransform_LureTarget.localPosition = new Vector2(mTransform_LureTarget.localPosition.x,
            LURE_TARGET_MIN_DSTANCE + ( mLinkedFishingGameData.mMinigame_PercChanger_CastingPower.mCurrent * LURE_TARGET_MAX_DISTANCE));       
    }

    /// <summary>
    /// With isSetup true, the thrown lure, its shadow and the collider come on and the target
    /// marker is hidden.
    /// </summary>
    public void syncToCasting_DoingCast(bool isSetup)
    {
        if (isSetup)
        {
            mTransform_LureTarget.gameObject.SetActive(false);
            mTransform_LureActual.gameObject.SetActive(true);
            mSpriteRenderer_LureShadow.enabled = true;
            mCollider.enabled = true;
        }

        // The time percentage
        float timePerc = (1.0f - (mLinkedFishingGameData.mMinigame_DoingCast_TimeLeft / mLinkedFishingGameData.mMinigame_DoingCast_TimeLeft_OutOf));

        // Handle Positioning
        Vector3 p1 = mLinkedFishingGameData.mLinkedPlayerData.mLinkedEntity.transform.position;
        // timePerc runs from 0 to 1 as the time left drops to zero, so the root moves straight
        // from the player entity to the final target, halfway at half time.
        Vector2 v2 = new Vector2(
            Mathf.Lerp(p1.x, mPosition_CastingTargetFinal.x, timePerc),
            Mathf.Lerp(p1.y, mPosition_CastingTargetFinal.y, timePerc));   
        this.transform.position = v2;

        // Handle Full-Arc
        float fullArcTimePerc = (timePerc > 0.5f) ? (1.0f - ((timePerc - 0.5f) / 0.5f)) : (timePerc / 0.5f);
        // The arc value rises 0 to 1 then falls back, so timePerc 0.25 and 0.75 both give 0.5;
        // height is that times mMaxHeightMult times 0.85.
        mTransform_LureActual.localPosition = new Vector2(mTransform_LureTarget.localPosition.x,
            (0 + (fullArcTimePerc * mMaxHeightMult)) * LURE_ACTUAL_CHILD_MAXHEIGHTINAIR);
    }
}
