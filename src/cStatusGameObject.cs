/*
 * A pooled particle object that shows a status on an entity. setActive(true) parents it to the
 * entity, zeroes its local position and starts the particle system for looped emission.
 * setActive(false) moves it back under a shared parent node, hides it and clears the owning
 * status's link if that link still points here. requestSetInactiveWhenParticleStopped only stops
 * emission and leaves the hide to OnParticleSystemStopped, which Unity calls when the particle
 * system stops.
 */
using UnityEngine;

public class cStatusGameObject : MonoBehaviour
{
    public ParticleSystem mParticleSystem;

    public cStatus mBelongToStatus;

    [System.NonSerialized]
    public
    bool mIsActive;

    bool mSetInactiveWhenParticleStopped;

    public
    void Awake()
    {
        if (mParticleSystem == null)
        {
            mParticleSystem = GetComponent<ParticleSystem>();
        }
    }
    public
    void setActive(bool valIn , cStatus statusIn , Transform parentIn)
    {
        mIsActive = valIn;
        if (mParticleSystem )
        {
            // Every state change first stops and clears all particles, so a reused object never
            // shows particles from its previous owner.
            mParticleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        }
        
        if (valIn )
        {            
            transform.SetParent(parentIn);
            transform.localPosition = Vector3.zero;
            gameObject.SetActive(valIn);
            mSetInactiveWhenParticleStopped = false;

            mBelongToStatus = statusIn;
            // Non-looped types are not started here; cStatus plays or emits them per tick through
            // playParticle.
            if (mParticleSystem != null && statusIn != null && statusIn.mStatusData.mEmissionType == DBStatus.EMISSIONTYPE_LOOPEDNORMAL){ 
                mParticleSystem.Play();
            }
        }else
        {
            transform.SetParent(cMapPresenter.mParentNode_Status);
            gameObject.SetActive(valIn);
             // The owner's link is cleared only if it still points here, so a status that already
             // holds another object keeps it.
             if (mBelongToStatus != null && mBelongToStatus.mStatusGameObject == this)
            {
     
                mBelongToStatus.mStatusGameObject = null;
            }
            mSetInactiveWhenParticleStopped = false;
        }

    }
    public
    void requestSetInactiveWhenParticleStopped()
    {
        mSetInactiveWhenParticleStopped = true;
        mParticleSystem.Stop(false, ParticleSystemStopBehavior.StopEmitting);
    }

    public void playParticle()
    {
        if (mParticleSystem == null)
        {
            return;
        }
        if (mBelongToStatus.mStatusData.mEmissionType == DBStatus.EMISSIONTYPE_PLAYEVERYTICK)
        {
            mParticleSystem.Play();

        }
        else if (mBelongToStatus.mStatusData.mEmissionType == DBStatus.EMISSIONTYPE_EMITEVERYTICK_DEPENDINGONMISCVALUE)
        {
            // The particle count scales with the misc value and is clamped between 1 and
            // mMaxParticles. With mMiscValueMax 10 and mMaxParticles 5, a value of 4 gives 4/10*5
            // = 2 particles, a value of 0 gives 1, and a value of 30 gives 5.
            mParticleSystem.Emit( (int)Mathf.Clamp(mBelongToStatus.mExtraValue_ForMiscPurposes / mBelongToStatus.mStatusData.mMiscValueMax * mBelongToStatus.mStatusData.mMaxParticles , 1 , mBelongToStatus.mStatusData.mMaxParticles));
        }
    }

    public
    void OnParticleSystemStopped()
    {
        // Stops not requested through requestSetInactiveWhenParticleStopped, such as those made by
        // setActive, are ignored.
        if (mSetInactiveWhenParticleStopped)
        { 
            setActive(false, null , null );
        }
    }
}
