/*
 * Behaviour for pooled objects. Awake captures the starting scale, trail time and sprite colour,
 * and each spawn restores them along with velocity and the collider. die either deactivates at
 * once or starts a timed shrink-and-fade that die_Update advances on each call until the death
 * changer finishes. Deactivation also clears mIsBeingUsed, which frees the object for reuse.
 */
using UnityEngine;


public class cObjectPooler_Object : MonoBehaviour {

    [System.NonSerialized]
    public bool mIsBeingUsed;


    [System.NonSerialized]
    public cObjectPooler mLinkedObjectPooler = null;

    [System.NonSerialized]
    public Vector3 mOriginalScale;

    [System.NonSerialized]
    public Collider2D mCollider = null;

    [System.NonSerialized]
    public Rigidbody2D mRigidBody2D = null;

    [Header("VFX:")]
    public bool mStopParticleOnDie = false;
    public ParticleSystem mParticle = null;
    public TrailRenderer mTrailRenderer = null;


    [Header("Die:")]
    public cMissleSpawner mMissleSpanwer_Collision;

    private const float DEATH_SPEED = 3.5f;
    /// <summary>
    /// Death progress runs from 1 down to 0; die starts it and die_Update advances it.
    /// </summary>
    public  cPercChanger mPercChanger_Death = new cPercChanger(1, DEATH_SPEED, 0);
    [System.NonSerialized]
    public bool mFlaggedToDie = false;
    public bool mOnDie_ScaleOut = true;
    [System.NonSerialized]
    public Vector3 mScaleAtDeath;
    [System.NonSerialized]
    public float mTrail_OriginalTime;
    public SpriteRenderer mOnDie_FadeOut = null;
    Color mOnDie_StartColor;
    /// <summary>
    /// A shared scratch colour; die_Update sets all four channels before assigning it.
    /// </summary>
    static Color mOnDie_WorkingColor;

    public void Awake() {

        mRigidBody2D = GetComponent<Rigidbody2D>();
        mCollider = GetComponent<Collider2D>();
        // The scale captured here is restored on every spawn, so it defines the object's pooled
        // size.
        mOriginalScale = transform.localScale;
        if (mTrailRenderer != null) { 
            mTrail_OriginalTime = mTrailRenderer.time; //store this before the trail expands
        }
        if (mOnDie_FadeOut != null) {
            mOnDie_StartColor = mOnDie_FadeOut.color;
        }
    }

    public virtual void initFromFreshSpawn(int indexInSpawnBurst, cMissleSpawner spawnerIn, cEntityType sourceEntity, cEntityType targetEntity, cVector2 directionOverride = null, float extraDamageIn = 0) {
        // Both spawn overloads run the same reset; the position overload then also places the
        // object.
        initFromFreshSpawn_Shared();
    }
    public virtual void initFromFreshSpawn(int indexInSpawnBurst, cMissleSpawner spawnerIn, Vector3 positionIn, cVector2 directionOverride = null, float extraDamageIn = 0) {
        initFromFreshSpawn_Shared();

        this.transform.position = positionIn;
    }
    protected void initFromFreshSpawn_Shared() {
        if (mOnDie_FadeOut != null) {
            mOnDie_FadeOut.color = mOnDie_StartColor;
        }
        mFlaggedToDie = false;

        if (mTrailRenderer != null) {
            mTrailRenderer.widthMultiplier = 1;
            mTrailRenderer.time = mTrail_OriginalTime;
        }
        if (mRigidBody2D != null) {
            mRigidBody2D.velocity = Vector3.zero;
        }
        if (mCollider != null) {
            mCollider.enabled = true;
        }
        transform.localScale = mOriginalScale;

    }

    public virtual void  die(bool immediately, bool spawnDeathSplat) {
        if (mRigidBody2D != null) {
            mRigidBody2D.velocity = Vector2.zero;
        }
        if (mCollider != null) {
            // The collider stays disabled until the object is respawned.
            mCollider.enabled = false;
        }

        if (spawnDeathSplat && mMissleSpanwer_Collision != null) {
            mMissleSpanwer_Collision.spawn_Process(transform.position, null);
        }

        // A delayed death keeps the object active and saves its current scale, so the shrink
        // starts from the current size rather than the original scale.
        if (!immediately) {

            mScaleAtDeath = transform.localScale;
            mFlaggedToDie = true;
            mPercChanger_Death.setCurrentAndTarget (1, 0);
            if (mParticle != null && mStopParticleOnDie) {
                // StopEmitting stops new particles while those already emitted finish.
                mParticle.Stop(false, ParticleSystemStopBehavior.StopEmitting);
            }
        } else {
            setGameObjectActive( false, true);
        }
    }

    public void die_Update() {
         //1. OJBECT IS NOW MARKED FOR DEATH. NOW UPDATE DEATH PROGRESS...
            if (mPercChanger_Death.updateLinear (Time.deltaTime) == false) {
                setGameObjectActive (false, true); //YAY, OBJECT IS READY.
            } else {
                //KILLING ANIMATION, RUN IT HERE (SHRINK LOOKS GOOD...
                if (mOnDie_ScaleOut) {
                    transform.localScale = mScaleAtDeath * mPercChanger_Death.mCurrent;
                }
                if (mOnDie_FadeOut != null) {
                    mOnDie_WorkingColor.a = mOnDie_StartColor.a * mPercChanger_Death.mCurrent;
                    mOnDie_WorkingColor.r = mOnDie_StartColor.r;
                    mOnDie_WorkingColor.g = mOnDie_StartColor.g;
                    mOnDie_WorkingColor.b = mOnDie_StartColor.b;
                    mOnDie_FadeOut.color = mOnDie_WorkingColor;
                }
                if (mTrailRenderer != null) {
                    mTrailRenderer.widthMultiplier = mPercChanger_Death.mCurrent;
                    mTrailRenderer.time = mTrail_OriginalTime * mPercChanger_Death.mCurrent;
                }
            }
    }

    public void setIsBeingUsed( bool valIn) {
        mIsBeingUsed = valIn;
    }
    /// <summary>
    /// The trail is cleared before the object is toggled, so a reused object does not draw a streak
    /// from its last position.
    /// </summary>
    public void setGameObjectActive(bool valIn, bool setBeingUsedToo = true) {

        if (mTrailRenderer != null) {
            mTrailRenderer.Clear();
        }

        this.gameObject.SetActive(valIn);
        if (setBeingUsedToo) {
            mIsBeingUsed = valIn;
        }

    }


}
