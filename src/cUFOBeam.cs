/*
 * Drives a mount's beam. Each frame, updateManual turns the beam on or off from input: the
 * on-screen toggle for touch, a held button otherwise. setShouldBeOn switches the collider,
 * particles and sounds only when the state changes. While the beam is on, a raycast finds the
 * distance below, and two damped values ease the beam's height and the bottom particles toward it.
 * Awake caches named child objects and forces the beam off at zero size.
 */
using UnityEngine;

public class cUFOBeam:MonoBehaviour
{

    //-----

    private bool                    mShouldBeOn;
    /// <summary>
    /// Before the first set, even a request matching the default false is applied.
    /// </summary>
    private bool                    mShouldBeOn_HasBeenSetYet;
    

    private float                   mOriginalBeamHeight;

    private cPercChanger            mPercChanger_ScaleY                                 = new cPercChanger(1, 1, 0.065f);
    private cPercChanger            mPercChanger_ParticleBottomPositionY                = new cPercChanger(1, 1, 0.065f);


    // Components 
    private ParticleSystem          mParticle_Top;
    private ParticleSystem          mParticle_BottomL;
    private ParticleSystem          mParticle_BottomR;

    private Transform               mBeam_Transform;
    private BoxCollider2D           mBeam_Collider;

    public Transform                mTargetPosForObjects;

    // SFX

    public AudioSource              m_AudioSourceLooped;
    public DBAudioSFX_SO.enumMapObject   m_SFX_BeamStart;
    public DBAudioSFX_SO.enumMapObject   m_SFX_BeamLooped;
    public DBAudioSFX_SO.enumMapObject   m_SFX_BeamEnd;


    public cMount                   m_LinkedMount;
    /// <summary>
    /// The end sound plays only after the beam has been on once, so the forceOff in Awake is
    /// silent.
    /// </summary>
    private bool                    m_HasBeenSetOnYet;



    private void Awake()
    {
        if (!cCore.mHasLoadedAppResources)
        {
            return;
        }
        // Cache links
        mParticle_Top = GetComponent<ParticleSystem>();
        // The children "particleBottomL", "particleBottomR" and "beam" must exist under this
        // object.
        mParticle_BottomL = transform.Find("particleBottomL").GetComponent<ParticleSystem>();
        mParticle_BottomR = transform.Find("particleBottomR").GetComponent<ParticleSystem>();

        mBeam_Transform = transform.Find("beam");
        mBeam_Collider = mBeam_Transform.GetComponent<BoxCollider2D>();

        // Set state
        forceOff();

        // Get actual height
        mOriginalBeamHeight = mBeam_Transform.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

    }

    private void OnDestroy()
    {

        if (!cCore.mHasLoadedAppResources)
        {
            return;
        }

        // This stops the looped beam sound when the beam is destroyed.
        cAudioSFX.stopLooped(m_SFX_BeamLooped);

    }


    //---

    public cPlayer getLinkedPlayer()
    {
        if (m_LinkedMount != null && m_LinkedMount.mEntity != null)
        {
            return m_LinkedMount.mEntity.mControlledByPlayer;
        }
        return null;
    }

    public void setShouldBeOn(bool valIn)
    {
        // Repeated requests for the current state return early, so sounds and particles do not
        // restart every frame.
        if (valIn == mShouldBeOn && mShouldBeOn_HasBeenSetYet)
        {
            return;
        }

        mShouldBeOn = valIn;
        mShouldBeOn_HasBeenSetYet = true;

        // Set collisions state

        mBeam_Collider.enabled = valIn;


        // Set visual state

        if (mShouldBeOn)
        {
            // Setup particle
            mParticle_Top.Play();
            mParticle_BottomL.Play();
            mParticle_BottomR.Play();

            // SFX
            cAudioSFX.play(m_SFX_BeamStart);
            cAudioSFX.playLooped(m_SFX_BeamLooped, 1f);

            m_HasBeenSetOnYet = true;
        }
        else
        {
            // Setup particle
            mParticle_Top.Stop();
            mParticle_BottomL.Stop();
            mParticle_BottomR.Stop();

            // Setup dampelar
            mPercChanger_ScaleY.setTarget(0);
            mPercChanger_ParticleBottomPositionY.setTarget(0);

            // SFX
            if (m_HasBeenSetOnYet)
            {
                cAudioSFX.play(m_SFX_BeamEnd);
            }

            // SFX
            cAudioSFX.stopLooped(m_SFX_BeamLooped);
         }

    }


    public Vector3 getTargetPositionForInsideObjects()
    {
        return mTargetPosForObjects.position;
    }


    public void forceOff()
    {
        // logic off
        setShouldBeOn(false);

        // current it nothing
        mPercChanger_ScaleY.setCurrentAndTarget_AsSame(0);
        // Setting current and target together makes the size zero immediately, unlike
        // setShouldBeOn(false).
        mPercChanger_ParticleBottomPositionY.setCurrentAndTarget_AsSame(0);

        // Particles off

        mParticle_Top.Stop();
        mParticle_BottomL.Stop();
        mParticle_BottomR.Stop();

        // Beam off

        mBeam_Transform.localScale = new Vector2(mBeam_Transform.localScale.x, 0);
    }


    public void updateManual(bool isMountActiveIn)
    {
        // Check input
        if (isMountActiveIn && getLinkedPlayer() != null)
        {

            if (getLinkedPlayer().mInputManager_Mem.mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_TOUCH)
            {
                // On touch, a missing side-button window counts as off.
                setShouldBeOn(cWindow_MobileSideButtons.mSpecificClassInstance != null && cWindow_MobileSideButtons.mSpecificClassInstance.m_BeamToggleOn);
            }
            else
            {
                setShouldBeOn(getLinkedPlayer().mInputManager_Mem.buttonWrapper_IsHeld_Beam());
            }
        }
        else
        {
            // An inactive mount or a mount with no linked player always turns the beam off.
            setShouldBeOn(false);
        }

        // Check for raycast to determine collisions
        if (mShouldBeOn)
        {
            // The ray is cast from the beam's origin along cPlayer.mPhysics_RaycastDirection_D for
            // up to 1000 units, against the beam's collision layer mask.
            RaycastHit2D hit = Physics2D.Raycast(
                this.transform.position,
                cPlayer.mPhysics_RaycastDirection_D,
                1000f,
                cGameSettings.LAYERMASK_ENTITYCOLLISION_UFOBEAM
            );

            // With no hit, the targets keep their previous values.
            if (hit.collider)
            {
                // Set particle locations
                float dist = (this.transform.position - (Vector3)hit.point).y;

                // The distance uses only the y difference. For example, a 3-unit drop with a
                // 0.5-unit sprite gives scaleY 6.
                float scaleY = dist / mOriginalBeamHeight;

                mPercChanger_ScaleY.setTarget(scaleY);
                mPercChanger_ParticleBottomPositionY.setTarget(dist);
            }

        }

        // Updat percentage changers

        if (mPercChanger_ScaleY.updateDampening())
        {
            // The transforms are written only when updateDampening returns true.
            mBeam_Transform.localScale = new Vector2(mBeam_Transform.localScale.x, mPercChanger_ScaleY.mCurrent);
        }

        if (mPercChanger_ParticleBottomPositionY.updateDampening())
        {
            // The value is negated so the bottom particles sit that distance below the beam
            // origin.
            mParticle_BottomL.transform.localPosition = new Vector2(mParticle_BottomL.transform.localPosition.x,-mPercChanger_ParticleBottomPositionY.mCurrent);
            mParticle_BottomR.transform.localPosition = new Vector2(mParticle_BottomR.transform.localPosition.x,-mPercChanger_ParticleBottomPositionY.mCurrent);
        }

    }



}
