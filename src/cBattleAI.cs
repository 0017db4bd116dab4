/*
 * Runs an AI-controlled battle turn as a small state machine. setAsAITurn resets the shared state.
 * Later update_AI calls first request a short random delay, then pick a missile spawner and a
 * target and ask cBattleManager to perform the attack. The state is a static field, so every AI
 * entity shares it. Each spawner and target pair is scored with a random roll.
 */
using UnityEngine;

public class cBattleAI {

    const float DELAY___STARTING_TURN = 0.4f;
    // //////////////////////////////////////////////////////////////////////////////////////
    // - setters
    // //////////////////////////////////////////////////////////////////////////////////////
    public enum state {
        StartingTurn,
        ChoosingMissleSpawner,
        performing
    }
    public enum behaviourType {
        DumbAndRandom,
        Moderate,
        Expert
    }
    public static state mCurrentState;
    /// <summary>
    /// The source argument is not read. Any call restarts the sequence at StartingTurn.
    /// </summary>
    public static void setAsAITurn(cEntityType source) {
        mCurrentState = state.StartingTurn;
    }


    // //////////////////////////////////////////////////////////////////////////////////////
    // - choice & decisions
    // //////////////////////////////////////////////////////////////////////////////////////
    public static void decision_ResolveMissleSpawner(cEntityType source, out cMissleSpawner missleSpawner, out cEntityType target) {
        // Each spawner is tested against every target it resolves, and the highest score is kept.
        // A later equal score replaces an earlier one, and the first pair tested is always
        // accepted. If there are no spawners or no targets, both outputs stay null.
        cMissleSpawner[] missleSpawners = source.battle_ResolveMissleSpawner_All();

        float bestValue = 0f;
        cMissleSpawner bestHere = null;
        cEntityType bestTarget = null;
        cMissleSpawner spawnerTested = null;

        // - find possible
        int STARTINDEX = cUtil.randomInt(missleSpawners.Length);
        bool overrideInstantly = false;
        for (int i = 0; i < missleSpawners.Length; i++) {
            // The index moves forward before it is used and wraps to 0, so testing begins just
            // after the random pick and the loop runs once per spawner.
            STARTINDEX++;
            if (STARTINDEX >= missleSpawners.Length) {STARTINDEX = 0;}

            spawnerTested = missleSpawners[STARTINDEX];
            cEntityType[] targets = spawnerTested.mTargetting.resolveTarget_FromBattleManager(source);
            if (targets != null) {

                for (int j = 0; j < targets.Length; j++) {
                    float thisValue = 0f;
                    decision_CalcScore(source, spawnerTested, targets[j], out thisValue);


                    if ((thisValue >= bestValue) || (bestHere == null)) {
                        bestValue = thisValue;
                        bestHere = spawnerTested;
                        bestTarget = targets[j];
                        // Each time a pair becomes the best, there is a 0.34 chance to stop
                        // searching at once. This ends both loops and keeps that pair.
                        if (cUtil.randomChance(0.34f)) {overrideInstantly = true;}
                    }

                    if (overrideInstantly) {break;}
                }
            }

            if (overrideInstantly) {break;}
        }


        missleSpawner = bestHere;
        target = bestTarget;
    }

    public static void decision_CalcScore(cEntityType source, cMissleSpawner missleSpawner, cEntityType target, out float scoreNew) {
        // The behaviour check does not change the result, because every source ends with the
        // random roll on the last line.
        if (source.mBattleData.mAIBehaviour == behaviourType.DumbAndRandom) {
            // ~~ just let the goat raz it up
            scoreNew = cUtil.randomFloat(0f, 1f);
        }
        scoreNew = cUtil.randomFloat(0f, 1f);
    }


    // //////////////////////////////////////////////////////////////////////////////////////
    // - update
    // //////////////////////////////////////////////////////////////////////////////////////
    public static void update_AI(cEntityType et) {
        // The first call moves to the next state and asks the manager for a delay of
        // DELAY___STARTING_TURN times a roll between 1 and 1.5. For example, a roll of 1.25 gives
        // 0.5.
        if (mCurrentState == state.StartingTurn) {
            mCurrentState = state.ChoosingMissleSpawner;
            cBattleManager.state_Delay(cUtil.randomFloat(1f, 1.5f) * DELAY___STARTING_TURN);
        } else if (mCurrentState == state.ChoosingMissleSpawner) {
            // The state is set to performing before the attack request, so later calls do nothing
            // until setAsAITurn resets it.
            mCurrentState = state.performing;

            cMissleSpawner m;
            cEntityType e;
            decision_ResolveMissleSpawner(et, out m, out e);

            cBattleManager.perform_Request_Attack_AI(et, m, e); 

        }
    }
}
