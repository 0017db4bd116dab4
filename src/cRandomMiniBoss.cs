/*
 * Spawns a random miniboss based on a static kill countdown. Each enemy kill lowers the countdown
 * while no miniboss is active. At zero a random fraction is stored and a suitable placeholder on
 * the map is promoted to miniboss with boosted HP. Killing that miniboss requests a special drop
 * and restarts the countdown. The three fields are saved and read back as an int, a bool and a
 * float, in that order.
 */
using System;
using UnityEngine;

public class cRandomMiniBoss {

    /// <summary>
    /// Starts at 100 until a new game or a reset draws a value from randomInt(70, 150).
    /// </summary>
    public static int mCountdownToSpawningMiniboss = 100;

    public static bool mGeneratedMiniBoss_Active = false;
    /// <summary>
    /// A fraction from 0 to 1 that is scaled to a placeholder index; -1 when none has been chosen.
    /// </summary>
    public static float mGeneratedMiniBoss_PlaceholderIndex = -1f;

    private const int MINIMUM_ENTITY_ON_MAP_SIZE = 1;

    public static void resetToEmpty_ForNewGame() {

        mCountdownToSpawningMiniboss = cUtil.randomInt(70,150);

        mGeneratedMiniBoss_Active = false;
        mGeneratedMiniBoss_PlaceholderIndex = -1f;

    }

    public static void resetCounter() {

        mCountdownToSpawningMiniboss = cUtil.randomInt(70, 150);

    }

    /// <summary>
    /// Traced example: with the countdown at 1 and no miniboss active, an ordinary kill drops it to
    /// 0, which sets the active flag, picks a fraction and requests a spawn.
    /// </summary>
    public static void notify_EnemyKilled(cEntity deadEntity, cEntity killerEntity) {
        
        //Boss killed
        if(deadEntity != null &&  deadEntity.mLinkedPlaceholder != null && deadEntity.mLinkedPlaceholder.mIsRandomMiniBoss) {
            cRandomSpecialItemDrop.spawn_Request( deadEntity, killerEntity);
            resetCounter();
            mGeneratedMiniBoss_Active = false;
            return;
        }

        //Miniboss alive, no countdown
        if(mGeneratedMiniBoss_Active) {
            return;
        }

        //Either count down
        mCountdownToSpawningMiniboss--;

        //Or cheat
        if (cGameSettings.CHEAT_IMMORTAL) {
            // With the immortal cheat on, every counted kill spawns a miniboss straight away.
            mCountdownToSpawningMiniboss = 0;
        }

        //Then spawn
        if (mCountdownToSpawningMiniboss <= 0) {

            mGeneratedMiniBoss_Active = true;
            mGeneratedMiniBoss_PlaceholderIndex = cUtil.randomFloat(0f, 1f);

            spawn_MiniBoss_Request();
        }

    }

    /// <summary>
    /// A placeholder qualifies only when it passes every check: it is not a summon, counts as a
    /// legitimate kill, has no character data, has no linked entity, is alive, uses one of the two
    /// stay-still AI types, is in the hunting journal and has a nonzero capture defence.
    /// </summary>
    static bool isPlaceholderValidCandidateForMiniBoss(cEntityPlaceholder p) {

        if (p == null)
            return false;

        if (p.mSummon_IsASummon)
            return false;

        if (!p.mLegitimateKill)
            return false;

        if (p.mCharacterData != null)
            return false;

        if (p.mLinkedEntity != null)
            return false;

        if (p.mCurrentState != cEntityPlaceholder.STATE_ALIVE)
            return false;

        if (p.mEntityData.mAIType != (int)cAIManagerTQ.aiType.enemyGeneric_StayStill_NoGravity && p.mEntityData.mAIType != (int)cAIManagerTQ.aiType.enemyGeneric_StayStill)
            return false;

        if (!p.mEntityData.mHuntingJournal_IncludedInHuntingJournal)
            return false;

        if (p.mEntityData.mCreature_CaptureDefence == 0f)
            return false;

        return true;
    }

    public static void spawn_MiniBoss_Request() {
        
        //None found, no point checking
        if (cEntityPlaceholder.mStaticArrayTotal < MINIMUM_ENTITY_ON_MAP_SIZE)
            return;

        //No longer active
        if (!mGeneratedMiniBoss_Active)
            return;

        //First check the direct index
        cEntityPlaceholder candidate = cEntityPlaceholder.mStaticArray[Mathf.Clamp((int)(mGeneratedMiniBoss_PlaceholderIndex * cEntityPlaceholder.mStaticArrayTotal), 0, cEntityPlaceholder.mStaticArrayTotal-1)];

        //Failed, do randomness
        if (!isPlaceholderValidCandidateForMiniBoss(candidate)) {

            candidate = null;

            // If the stored index fails, up to ten random picks are tried; if none passes, nothing
            // is promoted on this call.
            for (int i = 0; i < 10; i++) {

                candidate = cEntityPlaceholder.mStaticArray[cUtil.randomInt(0, cEntityPlaceholder.mStaticArrayTotal)];

                //Success
                if (isPlaceholderValidCandidateForMiniBoss(candidate))
                    break;
                else
                    candidate = null;
            }
        }

        //Found one, promote it
        if (candidate != null ) 
            spawn_MiniBoss_PromoteEntityPlaceholder(candidate);

    }

    static void spawn_MiniBoss_PromoteEntityPlaceholder(cEntityPlaceholder p) {

        if (p == null)
            return;

        cUtil.log(cTextCol.gold("MiniBoss spawned! Location= " + p.mMapPosition.toString()));

        //Convert placeholder into miniboss
        p.mIsRandomMiniBoss = true;
        // Promotion only changes the placeholder: it flags it and replaces its current HP with the
        // miniboss formula value.
        p.mCurrentHP = cFormulaManagerTQ.calcTHP_Enemy_RandomMiniBoss( p);

    }

    /// <summary>
    /// The write order must match parseFromSaveString_, which reads the same three values back in
    /// the same order.
    /// </summary>
    public static void toSaveString(System.IO.BinaryWriter writer) {
        writer.Write(mCountdownToSpawningMiniboss);
        writer.Write(mGeneratedMiniBoss_Active);
        writer.Write(mGeneratedMiniBoss_PlaceholderIndex);
    }

    public static bool parseFromSaveString_(System.IO.BinaryReader reader) {
        // A failed read returns false, and any fields read before the failure keep their new
        // values.
        try {
            mCountdownToSpawningMiniboss = reader.ReadInt32();
            mGeneratedMiniBoss_Active = reader.ReadBoolean();
            mGeneratedMiniBoss_PlaceholderIndex = reader.ReadSingle();
        } catch (Exception) {
            return false;
        }

        return true;

    }
}
