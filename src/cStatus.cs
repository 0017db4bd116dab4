/*
 * Tracks one running status effect on an entity: its definition, remaining ticks, time left in the
 * current tick, strength and particle object. On each update, the first call after init fires a
 * tick at once. Later calls count down tick time and replay the particle and per-tick action for
 * each elapsed tick. When the ticks run out, the status asks its extension to remove it and
 * returns false. setActive(false) releases the particle object at once or after its particles
 * finish, and the respawn and remove methods attach or detach it as the entity enters or leaves
 * scope.
 */
using UnityEngine;

public class cStatus  
{
    public cEntityExtension_Status  mBelongToEntityStatusExtension;

    public bool mIsActive;
    public cStatusData mStatusData;

    public float mTickDurationLeft=1;//initially the assigned mData.mTick_Duration. When reaches 0, we can shunt...
    public int mNumberOfTicksLeft;

     
    public float mStrengthMult=1;

    public cBuff[] mBuff_Copy;

    public cStatusGameObject mStatusGameObject;

    public bool mJustBeenInit_PlayFirstTickNow;
    /// <summary>
    /// Read by cStatusGameObject.playParticle to scale how many particles are emitted per tick.
    /// </summary>
    public float mExtraValue_ForMiscPurposes;



    public 
    cStatus(cEntityExtension_Status entityStatusIn)
    {
        mBelongToEntityStatusExtension = entityStatusIn;
    }
    public
    void reset()
    {
        mJustBeenInit_PlayFirstTickNow = false;
        mExtraValue_ForMiscPurposes = 0;

        // Passes immediately = true so the particle object is released straight away instead of
        // fading out.
        setActive(false , true);
    }
    public
    void setActive(bool valIn , bool immediately)
    {
        mIsActive = valIn;
        if (!valIn)
        {
            mBuff_Copy = null;
            if (mStatusGameObject)
            {
                // Looped effects on a normal deactivation only stop emitting, and the object hides
                // itself in OnParticleSystemStopped; until then mStatusGameObject still points to
                // it. Non-looped effects, or an immediate request, detach at once.
                if (immediately || mStatusData.mEmissionType!= DBStatus.EMISSIONTYPE_LOOPEDNORMAL)
                {
                    mStatusGameObject.setActive(false, null , null);
                    mStatusGameObject = 	null;
                }else
                {
                    mStatusGameObject.requestSetInactiveWhenParticleStopped();
				}
						
				

			}
		}

	}
    public
    void respawnGameObjectOnly_FromEntityInScope()
    {

        // An inactive status shows nothing, so no object is taken from the pool.
        if (!mIsActive)
        {
            return;
        }
        
        //spawn particle and emit
        mStatusGameObject = mStatusData.findFreeStatusGameObject();
        if (mStatusGameObject != null )
        {
            mStatusGameObject.setActive(true, this, mBelongToEntityStatusExtension.mLinkedEntity.transform );
        }
    }
    public
    void removeGameObjectOnly_Immediately_FromEntityOutOfScope()
    { 
        
        if (mStatusGameObject == null)
        {
            return;
        }
        
        // Releases the object at once whatever the emission type; mIsActive and the tick counters
        // stay as they are, so the respawn method can restore the visual later.
        mStatusGameObject.setActive(false, null, null);
        mStatusGameObject = 	null;
       
    }
     

    public
    bool updateManual_ReturnFalseForResyncNeeded( float deltaIn)
    {

        // While this flag is set, the call fires one tick without spending tick time or reducing
        // the tick count, then clears the flag.
        if (mJustBeenInit_PlayFirstTickNow)
        {
            mJustBeenInit_PlayFirstTickNow = false;
            if (mStatusData.mBaseType == DBStatus.TYPE_TICKBASEDACTION)
            {
                if (mStatusData.mEmissionType != DBStatus.EMISSIONTYPE_LOOPEDNORMAL && mStatusGameObject != null)
                {
                    // Non-looped emission types play the particle per tick; a status with no
                    // prefab has no particle object and is skipped.
                    mStatusGameObject.playParticle();
                }
                cActionManager.processAction(
                    mStatusData.mActionPerTick,
                    mBelongToEntityStatusExtension.mLinkedEntity , //thats usually the target of the effect
                    mBelongToEntityStatusExtension.mLinkedEntity.mControlledByPlayer,
                    mBelongToEntityStatusExtension.mLinkedEntity.getCharacter() ,
                    mStrengthMult
                    );
            }
            return true;
        }else
        {
            // Permanent statuses never count down; they end only through removal.
            if (mStatusData.mIsPermanent_RemovedOnly)
            {
                return true;
            }else
            { 
                mTickDurationLeft -= deltaIn;
                // Loops so a large delta can pass several ticks in one call. For example, with
                // mTick_Duration_Base 0.5, 3 ticks left and 0.1 left in this tick, a delta of 1.2
                // gives -1.1. The loop fires ticks with 2 and then 1 left (time -0.6, then -0.1),
                // and on the third pass the count reaches 0 and the status is removed.
                while (mTickDurationLeft <= 0)
                {
                    // The count drops before any action runs, so the tick that brings it to 0 ends
                    // the status without firing its action.
                    mNumberOfTicksLeft--;
                    if (mNumberOfTicksLeft <= 0)
                    {
                        //SHOULD END NOW

                        if (mBelongToEntityStatusExtension != null)
                        {
                            mBelongToEntityStatusExtension.removeStatus(this , false);
                        }

                        // False tells the caller that the status has been removed through
                        // removeStatus.
                        return false;
                    }
                    else
                    { 
                    //still has lifetime left
                    if (mStatusData.mEmissionType != DBStatus.EMISSIONTYPE_LOOPEDNORMAL && mStatusGameObject != null)
                    {
                        mStatusGameObject.playParticle();
                    }

                    // Adding instead of resetting carries any overshoot into the next tick, which
                    // keeps ticks on a fixed cadence.
                    mTickDurationLeft += mStatusData.mTick_Duration_Base;
                    if (mStatusData.mBaseType == DBStatus.TYPE_TICKBASEDACTION)
                    {
                        // Unlike the first-tick path, this path checks the linked entity for null
                        // before running the action.
                        if (mBelongToEntityStatusExtension.mLinkedEntity != null)
                        {
                            cActionManager.processAction(
                            mStatusData.mActionPerTick, 
                            mBelongToEntityStatusExtension.mLinkedEntity,
                            mBelongToEntityStatusExtension.mLinkedEntity.mControlledByPlayer,
                            mBelongToEntityStatusExtension.mLinkedEntity.getCharacter() ,
                            mStrengthMult
                            );
                        }
                    }
                    }
                }
            }
            
        }

         
        return true;
    }
  
}
