/*
 * Holds target-filter settings embedded in a spawner. resolveTarget_FromBattleManager scans a
 * battle entity list, keeps the entities that pass resolveTarget_DoesMeetConditions, and returns a
 * new array sized to the matches, or null when none match. The scratch buffer is static, so it is
 * shared by every instance and its contents only last until the next resolve.
 */
using System;
using UnityEngine;


[Serializable]
public class cMissleTargetting
{
    
    public bool                             m_CanUseOutsideOfBattle;

    public bool                             mFriendly;
    public bool                             mHitOtherEntitiesInTheWay;


    public bool                             mDeadEntitiesOnly;
    public bool                             mSelfTargetOnly;




    //---------
    
    static public int mWorkingEntityContainer_Total = 0;
    /// <summary>
    /// This buffer starts with 10 slots and grows by 10 whenever it fills.
    /// </summary>
    static public cEntityType[] mWorkingEntityContainer = new cEntityType[10];


    //---------

    // Wrapper
    public cEntityType[] resolveTarget_FromBattleManager(cEntityType sourceEntity)
    {
        return resolveTarget_FromBattleManager(sourceEntity, cBattleManager.mAllEntity_Array, cBattleManager.mAllEntity_Total);
    }


    public cEntityType[] resolveTarget_FromBattleManager(cEntityType sourceEntity, cEntityType[] entityList, int entityListTotal)
    {
        // The shared count is reset first, so results from an earlier call are overwritten.
        mWorkingEntityContainer_Total = 0;


        // Go thru array

        for (int i = 0; i < entityListTotal; i++)
        {
            if (resolveTarget_DoesMeetConditions(sourceEntity, entityList[i]))
            {
                if (mWorkingEntityContainer_Total >= mWorkingEntityContainer.Length)
                {
                    Array.Resize(ref mWorkingEntityContainer, mWorkingEntityContainer_Total + 10);
                }

                mWorkingEntityContainer[mWorkingEntityContainer_Total] = entityList[i];
                mWorkingEntityContainer_Total++;
                
            }
        }


        if (mWorkingEntityContainer_Total <= 0)
        {
            return null;
        }

        // The matches are copied out so the returned array is not changed by the next resolve
        // call.
        cEntityType[] ret = new cEntityType[mWorkingEntityContainer_Total];
        for (int i = 0; i < mWorkingEntityContainer_Total; i++)
        {
            ret[i] = mWorkingEntityContainer[i];
        }

        return ret;
    }


    public bool resolveTarget_DoesMeetConditions(cEntityType sourceEntity, cEntityType targetEntity)
    {

        if (targetEntity == null || !targetEntity.mIsActive)
        {
            return false;
        }

        // Check self target

        if (mSelfTargetOnly)
        {
            // Self-targeting returns straight away and skips the dead and friendliness checks.
            return sourceEntity == targetEntity;
        }

        // Check if is dead
        
        if (mDeadEntitiesOnly != targetEntity.mIsDead)
        {
            // The dead state must match exactly, so with mDeadEntitiesOnly false any dead entity
            // is rejected.
            return false;
        }
        

        // Check if is friendly
        if (sourceEntity.isFriendlyWith(targetEntity) != mFriendly)
        {
            // Friendliness must also match exactly: a hostile setting excludes allies, and a
            // friendly one excludes enemies.
            return false;
        }

        // All good

        return true;

    }





}
