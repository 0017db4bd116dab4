/*
 * Runs a turn-based battle as static state driven by a per-frame state machine.
 * requestStartBattle_SetDataJustBeforeLoadingFight must run first: it records the return position
 * and the enemy, swapping in a substitute if one is set, and enters the fade state.
 * requestStartBattle then reads that data, fills the shared entity array and places each entity on
 * a room slot. updateManual then steps mState_Current through these phases: opponent name, turn
 * pick, waiting for an action, walk, animation, missile launch, end turn with a win check, and the
 * win or lose steps. Form changes swap an entry in the array and hold the end of a turn until
 * every waiting entity reports back. requestCloseBattle and requestCloseBattle_Fulfil empty the
 * array, return the player to the old position, and then start after-battle dialogue or save.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class cBattleManager {

    #region ~ VARIABLES ~

    /// <summary>
    /// Stored by requestStartBattle_SetDataJustBeforeLoadingFight and passed to
    /// cLevelManager.levelChange_Request when the battle closes.
    /// </summary>
    public static Vector3 mPositionBeforeEnteringBattle;

    /// <summary>
    /// Taken from cBattleRoomData.mInstance before each battle. It supplies the camera centre, the
    /// enemy and player slot transforms, and the dump location used to park entities off the battle
    /// area.
    /// </summary>
    public static cBattleRoomData mCurrentBattleRoomData = null;
    /// <summary>
    /// Holds the enemy after any mEnemy_ActualInsteadOfThisOne substitution, so it can differ from
    /// the entity the caller passed in.
    /// </summary>
    public static cEntityType_Battle mCurrentBaseEnemy = null;

    /// <summary>
    /// Gates updateManual and GetMusic. It is set true by requestStartBattle and false by both
    /// close methods.
    /// </summary>
    public static bool mIsActive = false;
    /// <summary>
    /// Set only when the requested enemy has a substitute and a non-zero m_AsCharacter that
    /// DBCharacter resolves. GetMusic reads it for a boss theme.
    /// </summary>
    public static cCharacterNewData m_BattleBasedOnCharacter = null;
    /// <summary>
    /// The on-map entity that stood in for the real enemy. requestStartBattle moves it to the dump
    /// location so it is out of the fight.
    /// </summary>
    public static cEntity m_Entity_OnMapEntityThatNeedsMovingOnFightStart = null;

    /// <summary>
    /// Written only at end of turn when win_DidSomeoneWin reports an ended battle. It keeps its
    /// value after the battle closes.
    /// </summary>
    private static bool m_DidWinMostRecentBattle = false;
    public static bool DidWinMostRecentBattle() {
        return m_DidWinMostRecentBattle;
    }
    /// <summary>
    /// Scans only the first mAllEntity_Total slots, so stale references left beyond the count after
    /// a clear are not matched.
    /// </summary>
    public static bool isInBattle(cEntityType e) {
        for (int c = 0; c < mAllEntity_Total; c++) {
            if (mAllEntity_Array[c] == e) {
                return true;
            }
        }
        return false;
    }
    public static cWindow_Battle getWindow() {
        return cWindow_Battle.mSpecificClassInstance;
    }
    public static cWindow_BattleStats getWindow_Stats() {
        return cWindow_BattleStats.mSpecificClassInstance;
    }

    /// <summary>
    /// These three checks need both the main state Battle_Turn_2_WaitingForAction and the matching
    /// sub state. A sub state left over from another main state does not count.
    /// </summary>
    public static bool isWaitingForPlayer_MainAction() {
        return mState_Current == state.Battle_Turn_2_WaitingForAction
            && mState_Sub == stateSub.Battle_Turn_2_WaitingForAction___WaitForMain;
    }
    public static bool isWaitingForPlayer_SubMenu() {
        return mState_Current == state.Battle_Turn_2_WaitingForAction
            && mState_Sub == stateSub.Battle_Turn_2_WaitingForAction___WaitForSubMenu;
    }
    public static bool isWaitingForPlayer_Targetting() {
        return mState_Current == state.Battle_Turn_2_WaitingForAction
            && mState_Sub == stateSub.Battle_Turn_2_WaitingForAction___WaitForTargetting;
    }

    /// <summary>
    /// Each call makes the launch state restart its quiet-period countdown. The turn can only end
    /// by this route once no call has arrived for DELAY___PERFORMANCE_DELAYSINCENOMISSLESACTIVE
    /// seconds.
    /// </summary>
    public static void setMissleStillActive() {
        mCurrentTurn_MissleStillActive = true;
    }

    /// <summary>
    /// Null and enemy entities get nothing. Any other entity passes, whether or not it is dead,
    /// because mIsDead is not checked here.
    /// </summary>
    public static bool shouldGiveEXP(cEntityType et) {
        if (et == null) return false;
        if (et.isEnemy()) return false;
        return true;
    }

    #endregion

    #region ~ MUSIC ~

    /// <summary>
    /// Returns null outside a battle. Otherwise it returns the boss theme of the character the
    /// battle is based on, or the default battle music when there is no such character or theme.
    /// </summary>
    public static cMusicHandle GetMusic() {

        if (!mIsActive) return null;
        

        if (m_BattleBasedOnCharacter != null) {

            //use boss theme for battle?
            if (m_BattleBasedOnCharacter.m_Music_BossTheme != null) {
                return m_BattleBasedOnCharacter.m_Music_BossTheme;
            }
        }

        return DBAudioMusic_SO.mInstance.m_Music_BattleDefault;
    }

    #endregion

    #region ~ ENTITIES ~

    /// <summary>
    /// Number of valid entries in mAllEntity_Array. Only indices below it are read anywhere in this
    /// class.
    /// </summary>
    public static int mAllEntity_Total = 0;
    /// <summary>
    /// Starts with 10 slots. allEntityArray_Add grows it by 5 whenever it is full.
    /// </summary>
    public static cEntityType[] mAllEntity_Array = new cEntityType[10];

    /// <summary>
    /// Resets only the count. Old references stay in their slots until they are overwritten, or
    /// until requestCloseBattle_Fulfil nulls them.
    /// </summary>
    public static void allEntityArray_Clear() {
        mAllEntity_Total = 0;
    }

    /// <summary>
    /// Returns false if could not add more to fit on screen
    /// </summary>
    public static int MAX_ENEMIES_IN_FIGHT = 3;
    /// <summary>
    /// The cap applies only to enemies, and only those passing isOK(true) are counted. Example:
    /// three enemies with one not OK gives a count of 2, which is below 3, so a fourth is accepted.
    /// Non-enemies are never refused. A true result does not mean the entity was added, because the
    /// recover path can still skip it.
    /// </summary>
    public static bool allEntityArray_Add_OnlyIfHaveSpace(cEntityType et, bool recoverNow) {

        //check enemies
        if (et.isEnemy()) {

            int totalEnemiesInBattle = 0;
            cEntityType e;
            for (int i = 0; i < mAllEntity_Total; i++) {

                e = mAllEntity_Array[i];
                if (e.isOK(true)) {
                    if (e.isEnemy()) {
                        totalEnemiesInBattle++;
                    }
                }
            }

            if (totalEnemiesInBattle >= MAX_ENEMIES_IN_FIGHT) {
                return false;
            }
        }

        if (recoverNow) {
            allEntityArray_RecoverAndAdd(et);
        }
        else {
            allEntityArray_Add(et);
        }

        return true;
    }
    /// <summary>
    /// The entity is cast with "as", so a non-battle type reaches the respawn call as null. It is
    /// added only when the respawn reports success.
    /// </summary>
    public static void allEntityArray_RecoverAndAdd(cEntityType et) {

        if (et == null) return;

        bool didWork = cGameChanger.death_RespawnEntityBattle(et as cEntityType_Battle);

        if (didWork) {
            allEntityArray_Add(et);
        }
    }
    /// <summary>
    /// Has no null or duplicate check. When full, the array is resized to count plus 5, for example
    /// 10 slots becoming 15, before the entity is stored at index mAllEntity_Total.
    /// </summary>
    public static void allEntityArray_Add(cEntityType et) {

        if (mAllEntity_Total >= mAllEntity_Array.Length) {
            System.Array.Resize(ref mAllEntity_Array, mAllEntity_Total + 5);
        }

        mAllEntity_Array[mAllEntity_Total] = et;
        mAllEntity_Total += 1;
    }
    /// <summary>
    /// Every slot holding oldE is replaced. If oldE is absent, nothing changes and newE is not
    /// added.
    /// </summary>
    public static void allEntityArray_Replace(cEntityType oldE, cEntityType newE) {
        for (int c = 0; c < mAllEntity_Total; c++) {
            if (mAllEntity_Array[c] == oldE) {
                mAllEntity_Array[c] = newE;
            }
        }
    }

    #endregion

    #region ~ MONSTER FORMCHANGE ~

    /// <summary>
    /// While this is true, the missile-launch state cannot move to end of turn, even after its
    /// overall timeout.
    /// </summary>
    public static bool mFormChange_WaitingOnFormChange = false;
    /// <summary>
    /// A List, so the same entity can be queued twice. It then needs two change notifications
    /// before the wait flag clears.
    /// </summary>
    public static List<cEntityType> mFormChange_WaitingOnEntity = new List<cEntityType>();

    #endregion

    #region ~ CAMERA ~

    /// <summary>
    /// Clears all follow targets first, so earlier focus is dropped. With includeCentreStage the
    /// room's camera centre is added, so mCurrentBattleRoomData must be set. With a null entity,
    /// only that fixed point is followed.
    /// </summary>
    public static void camera_FocusOn(cEntityType et = null, bool includeCentreStage = true) {

        cCamera.followTargetEntity_ClearAll();

        if (includeCentreStage) {
            cCamera.followTarget_AddFixedPosition(mCurrentBattleRoomData.mT_CameraCentre.transform, 2);
        }

        if (et != null) {
            cCamera.followTarget_Add(et);
        }
    }

    #endregion
    
    #region ~ RESET ~

    /// <summary>
    /// Clears the form-change wait and empties the entity array. It leaves the state machine,
    /// rewards and outcome flags untouched.
    /// </summary>
    public static void reset_Battle() {
        mFormChange_WaitingOnEntity.Clear();
        mFormChange_WaitingOnFormChange = false;

        allEntityArray_Clear();
        mCurrentTurn = null;
    }

    #endregion

    #region ~ FORMCHANGE ~

    /// <summary>
    /// Queues the entity and raises the wait flag. It then parks the entity on the first enemy slot
    /// with zero scale, which hides it until request_FormChangeProcess restores the scale of
    /// enemies that pass isOK(true).
    /// </summary>
    public static void formChange_NotifyNeedToWaitOn(cEntityType e) {

        //ignore if not relevant
        if (e == null) return;

        mFormChange_WaitingOnEntity.Add(e);
        mFormChange_WaitingOnFormChange = true;

        e.transform.position = mCurrentBattleRoomData.mT_EnemyPositionArray[0].position;
        e.setRigidbyVelocityZero();
        e.transform.localScale = Vector3.zero;
        
        //focus camera quickly
        camera_FocusOn(e);
    }
    /// <summary>
    /// List.Remove drops only the first occurrence. The flag clears only when no entries remain.
    /// </summary>
    public static void formChange_NotifyEntityChangedFormNow(cEntityType e) {

        //stop waiting on it
        mFormChange_WaitingOnEntity.Remove(e);
        
        //all entities changed?
        if (mFormChange_WaitingOnEntity.Count <= 0) {
            mFormChange_WaitingOnFormChange = false;
        }

        //change battle zoom on request
        if (e.mBattleData.m_ZoomCameraOnJoinBattleFromFormChange) {
            cCamera.zoom_SetBaseSize(e.mBattleData.m_ZoomCameraAmount);
        }
        
        //play new form's wake up animation
        cDia dialogue = e.GetComponent<cDia>();

        // The pause is raised to the wake-up animation length plus 1 second, and never lowered.
        // Example: a 2s animation gives 3s, but a pending pause of 4s stays at 4s.
        float extraTime = 1f;
        float pauseFormChangeProcessForThisTime = e.animation_PlayFormChangeWakeUp() + extraTime;
        if (pauseFormChangeProcessForThisTime > mState_PauseUpdateForTime) {
            mState_PauseUpdateForTime = pauseFormChangeProcessForThisTime;
        }

        //say wake up dialogue?
        if (dialogue != null) {
            cDialogueManager.dia_Request(dialogue, cPlayer.getMainPlayer(), null, e);
            mState_PauseUpdateForTime = 0.3f;
        }
    }
    
    #endregion

    #region ~ REQUEST START BATTLE (internal) ~

    public static void requestStartBattle_SetDataJustBeforeLoadingFight(Vector3 playerPositionIn, cEntityType_Battle et) {
        
        m_Entity_OnMapEntityThatNeedsMovingOnFightStart = null;
        m_BattleBasedOnCharacter = null;

        mCurrentBattleRoomData = cBattleRoomData.mInstance;

        if (et != null) {

            if (et.mBattleData != null) {
                if (et.mBattleData.mEnemy_ActualInsteadOfThisOne != null) {

                    //request this move onto actualEnemy position
                    m_Entity_OnMapEntityThatNeedsMovingOnFightStart = et;

                    //request on a specific character's party
                    if (et.mBattleData.m_AsCharacter != 0) {


                        cCharacterData dataChar = DBCharacter.get(et.mBattleData.m_AsCharacter);
                        if (dataChar != null) {
                            m_BattleBasedOnCharacter = dataChar.mCharacterNewData;
                        }
                    }

                    et = et.mBattleData.mEnemy_ActualInsteadOfThisOne;
                }
            }
        }

        mPositionBeforeEnteringBattle = playerPositionIn;
        mCurrentBaseEnemy = et;

        // The state is set but updateManual does nothing with it, because mIsActive is still false
        // until requestStartBattle runs.
        state_Set(state.Start_Requesting_1_FadingToBlack);

        //play battle enter SFX
        cAudioSFX.play(DBAudioSFX_SO.enumBattle.Pre_Start);
    }
    /// <summary>
    /// Depends on mCurrentBattleRoomData and mCurrentBaseEnemy from
    /// requestStartBattle_SetDataJustBeforeLoadingFight. It resets the battle before filling the
    /// array, so the order is: base enemy, its extra buddies, the main player's controlled entity,
    /// then active party members.
    /// </summary>
    public static void requestStartBattle() {
        
        mIsActive = true;
        reset_Battle();

        //zoom on battle area
        cCamera.zoom_SetBaseSize(mCurrentBattleRoomData.mCameraOrthoSize);

        //camera set up
        camera_FocusOn(null);
        //force camera into new position - dont move over
        cCamera.followTarget_TeleportToInstantly();

        //setup windows
        getWindow().setActive(false);
        cWindow_BattleStats ws = getWindow_Stats();
        ws.setActive(true);
        ws.player_Reset();

        //other stuff
        cWindow_PlayerStats.mSpecificClassInstance.syncFromBattle();

        // Copied from the base enemy. The lose branch of updateManual reads it to choose between
        // returning to the game and game over.
        mOutcome_CanPlayerLoseAndCarryOnGame = mCurrentBaseEnemy.m_CanPlayerLoseBattle;

        //#############################################

        //move entity off map onto battle area
        if (m_Entity_OnMapEntityThatNeedsMovingOnFightStart != null
            && mCurrentBattleRoomData != null
            && mCurrentBattleRoomData.mT_EnemyDumpLocation != null) {

            m_Entity_OnMapEntityThatNeedsMovingOnFightStart.transform.position = mCurrentBattleRoomData.mT_EnemyDumpLocation.position;
            m_Entity_OnMapEntityThatNeedsMovingOnFightStart.setRigidbyVelocityZero();
        }

        //get entities
        //ENEMY(s)
        allEntityArray_Add(mCurrentBaseEnemy);

        //add extra mosnters
        if (mCurrentBaseEnemy.mBattleData.mEnemy_ExtraBuddies != null) {
            for (int i = 0; i < mCurrentBaseEnemy.mBattleData.mEnemy_ExtraBuddies.Length; i++) {
                // Buddies are recovered but not held to MAX_ENEMIES_IN_FIGHT here, unlike the
                // form-change path.
                allEntityArray_RecoverAndAdd(mCurrentBaseEnemy.mBattleData.mEnemy_ExtraBuddies[i]);
            }
        }

        //PLAYER + PARTY + SIDEKICK
        //player's
        allEntityArray_Add(cPlayer.getMainPlayer().mCurrentlyControllingEntity.GetComponent<cEntityType>());
        //party
        List<cEntity> party = cPartyHM.GetActivePartyMembers_MustHaveLinkedEntity();
        if (party != null) {
            for (int i = 0; i < party.Count; i++) {
                allEntityArray_Add(party[i].GetComponent<cEntityType>());
            }
        }

        //update entities
        cEntityType et = null;
        // Separate slot counters per side. The room needs at least as many enemy and player
        // position transforms as there are entities on each side.
        int e = 0;
        int p = 0;
        for (int i = 0; i < mAllEntity_Total; i++) {

            et = mAllEntity_Array[i];

            if (et.isEnemy()) {
                //enemy
                et.transform.position = mCurrentBattleRoomData.mT_EnemyPositionArray[e].position;
                et.flip_SetImmediately(false);
                ++e;
            }
            else {
                //player stuff
                et.transform.position = mCurrentBattleRoomData.mT_PlayerPositionArray[p].position;
                et.flip_SetImmediately(true);

                // The stats window receives each non-enemy with the same index as its player slot.
                ws.player_Add(et, p);

                ++p;
            }

            // Cancels map movement and physics left from exploration so that entities stand still
            // on their slots.
            et.automove_Delete();
            et.setRigidbyVelocityZero();
            et.mPhysics_2DSideScroller = Vector2.zero;
            et.animation_SetMoving(0f);
            
            et.setSortingOrder(0f);
            // The recorded slot is where perform_MoveBackToOriginalPosition walks the entity back
            // to after each action.
            et.mBattleData.mBattlePositionInRoom = et.transform.position;
            et.mBattleData.mTurnsSinceStart = 0;
        }
        
        //just shown first need to trigger fade to normal etc
        state_Set(state.Start_Requesting_2_JustShown, stateSub.None, DELAY___WHEN_ENTERING_BATTLE);
        
        //play battle enter SFX
        cAudioSFX.play(DBAudioSFX_SO.enumBattle.Start);
    }

    #endregion



    #region ~ REQUEST CLOSE BATTLE ~

    /// <summary>
    /// Clears mIsActive at once, so updateManual stops at the next frame. Without immediately, a
    /// fade is queued carrying the GAME_BATTLECLOSEFULFIL action. The stats window stays visible
    /// until requestCloseBattle_Fulfil. Player entities are respawned with
    /// recoverDeadEntitiesAmount before any immediate fulfil.
    /// </summary>
    public static void requestCloseBattle(bool immediately = false, float recoverDeadEntitiesAmount = 0.1f) {

        //close as well as fade
        mIsActive = false;
        if (!immediately) {
            cFadeManager.request_FadeToBlack(1f, new cAction(cActionManager.GAME_BATTLECLOSEFULFIL, 0), null, false);
        } 
        getWindow().setActive(false);
        cBattleTurnList.getWindow().setActive(false);

        //play battle close SFX
        cAudioSFX.play(DBAudioSFX_SO.enumBattle.Close);


        //refill hp and stuff
        cGameChanger.death_RespawnAllPlayerEntities_FromBattleDemo(recoverDeadEntitiesAmount);

        if (immediately) {
            requestCloseBattle_Fulfil();
        }
    }
    /// <summary>
    /// Enemies are parked at the dump location when the room has one. Every slot is nulled and the
    /// count is zeroed, so no stale references remain after this.
    /// </summary>
    public static void requestCloseBattle_Fulfil() {

        //close as well as fade
        mIsActive = false;
        getWindow().setActive(false);
        getWindow_Stats().setActive(false);



        //move all entities back to off screen
        cEntityType et;
        cDia afterBattleDia = null;
        cEntityType ownerOfAfterDialogue = null;
        for (int i = 0; i < mAllEntity_Total; i++) {

            et = mAllEntity_Array[i];
            if (et.isEnemy()) {
                if (mCurrentBattleRoomData != null && mCurrentBattleRoomData.mT_EnemyDumpLocation != null) {
                    et.transform.position = mCurrentBattleRoomData.mT_EnemyDumpLocation.position;
                }

                // Only while no dialogue has been found yet. If an earlier battle enemy had none,
                // a later one can supply both the dialogue and its owner.
                if (afterBattleDia == null && et is cEntityType_Battle) {
                    afterBattleDia = (et as cEntityType_Battle).mDialogue_AfterBattle;
                    ownerOfAfterDialogue = et;
                }
            }
            
            mAllEntity_Array[i] = null;
        }
        mAllEntity_Total = 0;

        //move back into old position
        cLevelManager.levelChange_Request(mPositionBeforeEnteringBattle, true, 1f);

        //update windows
        cWindow_PlayerStats.mSpecificClassInstance.syncFromBattle(true);


        cUtil.log("afterBattleDialogue= " + (afterBattleDia != null));
        // Saving happens only when there is no after-battle dialogue.
        if (afterBattleDia != null) {
            cGameChanger.dialogue_ReqestFromInteraction_(cPlayer.getMainPlayer(), null, afterBattleDia, ownerOfAfterDialogue);
        }
        else {
            cGameSaveManager.saveCurrentGame_NEW_New(true);
        }
    }

    #endregion
    
    #region ~ FORM CHANGE ~

    /// <summary>
    /// The respawn result is ignored, and nextForm takes sourceE's slot. Buddies then go through
    /// the enemy cap with recovery.
    /// </summary>
    public static void request_FormChangeProcess(cEntityType sourceE, cEntityType nextForm) {

        cGameChanger.death_RespawnEntityBattle(nextForm as cEntityType_Battle);
        allEntityArray_Replace(sourceE, nextForm);

        //add extra mosnters
        if (nextForm.mBattleData.mEnemy_ExtraBuddies != null) {
            for (int i = 0; i < nextForm.mBattleData.mEnemy_ExtraBuddies.Length; i++) {
                allEntityArray_Add_OnlyIfHaveSpace(nextForm.mBattleData.mEnemy_ExtraBuddies[i], true);
            }
        }
        //play sfx
        cAudioSFX.play(nextForm.mBattleData.m_SFX_FormChange_OnNewEntity);

        //update entities
        cEntityType et = null;
        int e = 0;
        for (int i = 0; i < mAllEntity_Total; i++) {

            et = mAllEntity_Array[i];

            // Only entities passing isOK(true) are moved. Enemies that pass fill enemy slots from
            // index 0 in array order and get scale one back, undoing the hidden scale from
            // formChange_NotifyNeedToWaitOn.
            if (et.isOK(true)) {

                if (et.isEnemy() && et.isOK(true)) {
                    //enemy
                    et.transform.position = mCurrentBattleRoomData.mT_EnemyPositionArray[e].position;
                    et.transform.localScale = Vector3.one;
                    et.flip_SetImmediately(false);
                    ++e;
                }


                et.automove_Delete();
                et.setRigidbyVelocityZero();
                et.mPhysics_2DSideScroller = Vector2.zero;
                et.animation_SetMoving(0f);

                et.setSortingOrder(0f);
                et.mBattleData.mBattlePositionInRoom = et.transform.position;
            }


            // Turn counters are reset for every entity, including those that were skipped above.
            et.mBattleData.mTurnsSinceStart = 0;
        }



        //STATE SET - wait for this entity to complete playing. its gotta play "dispinner" thingo
        formChange_NotifyEntityChangedFormNow(nextForm);
    }

    #endregion

    #region ~ REWARD ~

    /// <summary>
    /// The total EXP for the battle. It fixes how much is paid out per frame, so the gradual payout
    /// lasts about one second.
    /// </summary>
    public static float mReward_ExperienceToGive_Max = 0f;
    /// <summary>
    /// The amount still to hand out. It counts down to 0 in the win states.
    /// </summary>
    public static float mReward_ExperienceToGive_CurrentlyDepleting = 0f;

    public static cItem[] mReward_ItemsToGive = new cItem[5];
    public static int mReward_ItemsToGive_Total = 0;


    //exp
    public static void reward_CalcEXP() {

        //calc
        mReward_ExperienceToGive_Max = 0f;
        cEntityType et;
        for (int i = 0; i < mAllEntity_Total; i++) {

            et = mAllEntity_Array[i];
            if (et != null && et.isEnemy()) {

                mReward_ExperienceToGive_Max += cFormulaManagerTQ.calcEXPFromDeadEntity(et);
            }
        }

        mReward_ExperienceToGive_CurrentlyDepleting = mReward_ExperienceToGive_Max;
    }
    //items
    public static void reward_CalcItems() {
        
        //clear
        mReward_ItemsToGive_Total = 0;

        //get all
        cEntityType et;
        for (int i = 0; i < mAllEntity_Total; i++) {

            et = mAllEntity_Array[i];
            if (et != null && et.isEnemy()) {

                cGameChanger.itemDrops_HandleDropsFromDeadEnemy_BattleManager(et, ref mReward_ItemsToGive, ref mReward_ItemsToGive_Total);
            }
        }

        //add all to inventory
        cEntity playerEntity = cPlayer.getMainPlayer().mCurrentlyControllingEntity;
        cUtil.log("Total items=" + mReward_ItemsToGive_Total);
        for (int i = 0; i < mReward_ItemsToGive_Total; i++) {

            playerEntity.mInventory.addItem(mReward_ItemsToGive[i], false, i == mReward_ItemsToGive_Total - 1);
        }
    }

    #endregion

    #region ~ Notify ~

    #region ~ OPPONENT NAME ~

    /// <summary>
    /// Builds one line per enemy in array order. Example: two enemies A and B give
    /// "Opponent:\nA\nB".
    /// </summary>
    private static void notify_ShowOpponentName() {
        cEntityType et;
        string opponentName = "Opponent:";
        for (int i = 0; i < mAllEntity_Total; i++) {
            et = mAllEntity_Array[i];
            if (et.isEnemy()) {
                opponentName += "\n" + et.getName_CharacterNameIfPossible();
            }
        }
        //show message
        cWindow_QuickMessage.request(opponentName);
    }

    #endregion

    #region ~ WIN/LOSE ~
    /// <summary>
    /// Only the player win plays a sound. The enemy win only shows a message.
    /// </summary>
    private static void notify_Win_Player() {
        cWindow_QuickMessage.request("Threat eliminated!");
        cAudioSFX.play(DBAudioSFX_SO.enumBattle.Win);
    }
    private static void notify_Win_Enemy() {
        cWindow_QuickMessage.request("You have succumbed...");
    }
    #endregion

    #endregion

    #region ~ CURRENT TURN ~

    /// <summary>
    /// Used on the player path. perform_Request_Attack then charges this spawner's cost and fires
    /// it.
    /// </summary>
    public static void missleSpawner_Set(cMissleSpawner ms) {
        mCurrentTurn_ResolvedMissleSpawner = ms;
    }

    /// <summary>
    /// Resets the moved-back flag for the new turn. Both sides enter WaitingForAction/WaitForMain.
    /// Enemies get the battle window hidden and AI set up. Players get the window shown for the
    /// main player, synced instantly if it was closed and smoothly if it was already open.
    /// </summary>
    public static void set_CurrentGame_Turn(cEntityType et) {

        cUtil.log("Setting current turn - " + et.getName_CharacterNameIfPossible());

        //set
        mCurrentTurn = et;
        cWindow_Battle ba = getWindow();
        bool wasWindowAlreadyActive = ba.mIsActive;
        mCurrentTurn_HasEntityMovedBack = false;

        //AI do thing
        if (et.isEnemy()) {
            //disable window
            ba.setActive(false);
            cBattleAI.setAsAITurn(et);


            state_Set(state.Battle_Turn_2_WaitingForAction, stateSub.Battle_Turn_2_WaitingForAction___WaitForMain);
        }
        //Player can do thing - sync
        else {
            ba.setActive_OverrideLinkedPlayer_ONLY_FOR_SHARED_WINDOWS(true, cPlayer.getMainPlayer());
            state_Set(state.Battle_Turn_2_WaitingForAction, stateSub.Battle_Turn_2_WaitingForAction___WaitForMain);

            //was shut, bring up quickly without delay
            if (!wasWindowAlreadyActive) {
                ba.sync(true, et, true);
            }
            //smooth sync
            else {
                ba.sync(false, et, true);
            }
        }

        //focus camera on entity
        camera_FocusOn(et);
    }
    /// <summary>
    /// The target is not checked. The source must be non-null, must be mCurrentTurn, and the main
    /// state must be WaitingForAction with any sub state.
    /// </summary>
    private static bool perform_CanPerform(cEntityType sourceEntity, cEntityType target_CanBeNull) {
        if (sourceEntity == null) {
            cUtil.log("Cannot perform - entityType is null!");
            return false;
        }
        if (sourceEntity != mCurrentTurn) {
            cUtil.log("Cannot perform - not your turn!");
            return false;
        }
        if (mState_Current != state.Battle_Turn_2_WaitingForAction) {
            cUtil.log("Cannot perform - incorrect state! Current state = " + mState_Current);
            return false;
        }

        return true;
    }
    /// <summary>
    /// Uses whichever spawner missleSpawner_Set stored. The cost is charged before the state moves
    /// on, and the camera returns to centre stage alone.
    /// </summary>
    public static void perform_Request_Attack(cEntityType sourceEntity, cEntityType target_CanBeNull) {

        if (!perform_CanPerform(sourceEntity, target_CanBeNull)) return;

        //process cost of missle
        if (mCurrentTurn_ResolvedMissleSpawner != null) {
            mCurrentTurn_ResolvedMissleSpawner.cost_Process(sourceEntity);
        }

        mCurrentTurn_Target_CanBeNull = target_CanBeNull;

        //focus camera back onto correct position
        camera_FocusOn(null);

        //we can be done
        state_Set(state.Battle_Turn_3_DoingAction_WalkToCentre);
    }
    /// <summary>
    /// The AI passes its spawner directly, and no cost is processed on this path.
    /// </summary>
    public static void perform_Request_Attack_AI(cEntityType sourceEntity, cMissleSpawner missleSpawner, cEntityType target_CanBeNull) {

        if (!perform_CanPerform(sourceEntity, target_CanBeNull)) return;

        mCurrentTurn_ResolvedMissleSpawner = missleSpawner;
        mCurrentTurn_Target_CanBeNull = target_CanBeNull;

        //focus camera back onto correct position
        camera_FocusOn(null);

        //we can be done
        state_Set(state.Battle_Turn_3_DoingAction_WalkToCentre);
    }
    
    /// <summary>
    /// The return walk runs 1.2 times the base rate, against 1 for the walk out.
    /// </summary>
    private const float ANIMATION_WALKTOCENTRE_RETURN_SPEEDMULT = 1.2f;
    /// <summary>
    /// The speed factor comes from mCurrentTurn's movement speed even when et is another entity.
    /// Only a negative mMovementSpeed changes it from 1. Non-walkers just reset their animation.
    /// The flag set for the turn-taker stops end of turn from moving it back a second time.
    /// </summary>
    public static void perform_MoveBackToOriginalPosition(cEntityType et) {

        if (et.mBattleData.m_WalkDuringBattle) {

            //automoving is used across the game, we must retuurn speed must be fast enough to look responsive and not have the entity sitting around in the centre of the conflict.
            et.automove_Get(true).set(
                    cEntityExtension_Automove.TYPE_WALKTO,
                    et.mBattleData.mBattlePositionInRoom,
                    ANIMATION_WALKTOCENTRE_RETURN_SPEEDMULT * (mCurrentTurn.mMovementSpeed < 0 ? 1f / mCurrentTurn.mMovementSpeed * 0.95f : 1f), 1f, null, true, null, false);
        }
        else {
            et.animation_Reset();
        }

        if (et == mCurrentTurn) {
            mCurrentTurn_HasEntityMovedBack = true;
        }
    }

    /// <summary>
    /// Only the turn-taker's animation counts. state_Set zeroes the pause, so any remaining
    /// animation delay from the DoAnimation state is cut short.
    /// </summary>
    public static void perform_ProcessMissleLauncherFromAnimation(cEntityType et) {
        if (et == mCurrentTurn) {
            state_Set(state.Battle_Turn_5_DoingAction_LaunchMissles);
        }
    }

    #endregion

    #region ~ COMBAT ~

    /// <summary>
    /// Returns false as soon as one living entity is found on each side. Otherwise the battle is
    /// over and the winner is whoever has a friendly alive. Example: both sides dead, or an empty
    /// array, counts as a loss. On a false result didPlayerWin stays at its initial true.
    /// </summary>
    private static bool win_DidSomeoneWin(out bool didPlayerWin) {

        didPlayerWin = true;

        bool friendlyAlive = false;
        bool eintityAlive = false;

        for (int i = 0; i < mAllEntity_Total; i++) {

            if (!mAllEntity_Array[i].mIsDead) {

                if (mAllEntity_Array[i].isEnemy()) {
                    eintityAlive = true;
                }
                else {
                    friendlyAlive = true;
                }

                if (friendlyAlive && eintityAlive) {
                    return false;
                }
            }
        }

        didPlayerWin = friendlyAlive;
        mOutcome_DidPlayerWin = didPlayerWin;
        return true;
    }

    #endregion

    #region ~ STATE ~

    /// <summary>
    /// The numeric order groups the states into phases; transitions are made by name, not by order.
    /// Win_Enemy_2_ShowCrystalBeanWindow and Exit_FadingToBlack have no logic branch in
    /// updateManual.
    /// </summary>
    public enum state {

        Inactive,

        Start_Requesting_1_FadingToBlack, //fade black, put lights on, camera shakes, camera black bars
        Start_Requesting_2_JustShown, //Show both
        Start_Requesting_3_DisplayOpponentName, //display opponent's name in msgbox

        Battle_Turn_1_HighlightEntityWhosTurnItIs,
        Battle_Turn_2_WaitingForAction,
        Battle_Turn_3_DoingAction_WalkToCentre,
        Battle_Turn_4_DoingAction_DoAnimation,
        Battle_Turn_5_DoingAction_LaunchMissles,
        Battle_Turn_6_EndTurn,

        Win_Player_1_Notify,
        Win_Player_2_ShowWinWindow,
        Win_Player_3_GiveEXPGradually,
        Win_Player_4_WaitingForClose,

        Win_Enemy_1_Notify, //Show lose message
        Win_Enemy_2_ShowCrystalBeanWindow, //crystal beans falling down like snow drops


        Exit_FadingToBlack,
    }
    /// <summary>
    /// Sub states are only meaningful while the main state is Battle_Turn_2_WaitingForAction.
    /// </summary>
    public enum stateSub {

        None,

        Battle_Turn_2_WaitingForAction___WaitForMain,
        Battle_Turn_2_WaitingForAction___WaitForSubMenu,
        Battle_Turn_2_WaitingForAction___WaitForTargetting,
    }

    public static state mState_Current = state.Inactive;
    public static stateSub mState_Sub = stateSub.None;
    /// <summary>
    /// True for the first processed update after state_Set, where each state runs its one-time
    /// setup.
    /// </summary>
    public static bool mState_IsFirstFrameSinceSet = true;
    /// <summary>
    /// Set by state_Set and cleared at the start of the logic. It stops the first-frame flag from
    /// being cleared in the same update that chose a new state.
    /// </summary>
    public static bool mState_HasJustChanged = true;
    /// <summary>
    /// While positive, updateManual skips all state logic and counts this down by deltaTime.
    /// </summary>
    public static float mState_PauseUpdateForTime = 0f;
    
    public static cEntityType mCurrentTurn = null;

    //delays
    private const float DELAY___WHEN_ENTERING_BATTLE = 1f;
    private const float DELAY___SHOWING_OPPONENT_NAME = 1f;

    /// <summary>
    /// Overall timeout for the missile phase, counted down from entry.
    /// </summary>
    private const float DELAY___PERFORMANCE_DEFAULT = 6f; //max duration of performing whole turn
    /// <summary>
    /// How long no missile may report activity before the turn ends.
    /// </summary>
    private const float DELAY___PERFORMANCE_DELAYSINCENOMISSLESACTIVE = 0.45f;
    public static bool mCurrentTurn_MissleStillActive = false;
    public static bool mCurrentTurn_HasEntityMovedBack = false;
    public static float mCurrentTurn_TimeSinceNoMisslesActive = 0f;
    public static float mCurrentTurn_TimeOverall = 0f;
    public static cMissleSpawner mCurrentTurn_ResolvedMissleSpawner = null;
    public static cEntityType mCurrentTurn_Target_CanBeNull = null;

    private const float ANIMATION_WALKTOCENTRE_SPEEDMULT = 1f;
    
    private const float DELAY___WIN_BEFORENOTIFY = 0.6f;
    private const float DELAY___WIN_YOUWON = 2f;
    private const float DELAY___WIN_YOULOST = 1f;
    private const float DELAY___WIN_BEFOREGIVINGEXP = 0.9f;

    public static bool mOutcome_DidPlayerWin = false;
    public static bool mOutcome_CanPlayerLoseAndCarryOnGame = false;


    /// <summary>
    /// Overwrites the pause rather than extending it, so a shorter value replaces a longer pending
    /// one.
    /// </summary>
    public static void state_Set(state stateIn, stateSub subStateIn = stateSub.None, float pauseUpdateFortime = 0f) {

        mState_Current = stateIn;
        mState_Sub = subStateIn;
        mState_IsFirstFrameSinceSet = true;
        mState_HasJustChanged = true;
        mState_PauseUpdateForTime = pauseUpdateFortime;
    }
    /// <summary>
    /// Changes only the pause. The first-frame flag still clears at the end of this update, so the
    /// state's other branch runs once the delay has elapsed.
    /// </summary>
    public static void state_Delay(float delayIn) {
        mState_PauseUpdateForTime = delayIn;
    }
    public static void state_SetSub(stateSub subStateIn) {
        mState_Sub = subStateIn;
    }

    #endregion

    #region ~ UPDATE ~

    /// <summary>
    /// Windows are synced every frame, even while paused. Logic is skipped during the exit state,
    /// an active message window or dialogue, or a pause. The frame that brings the pause to zero or
    /// below still returns, so logic resumes on the next frame.
    /// </summary>
    public static void updateManual() {

        if (!mIsActive) return;

        getWindow().updateManual2();
        getWindow_Stats().syncAll_();


        if (mState_Current == state.Exit_FadingToBlack) return;
        if (cWindow_Message.mSpecificClassInstance.mIsActive) return;
        if (cDialogueManager.isActive()) return;

        //pause -------- e.g. from a dialogue being said just before battle started
        if (mState_PauseUpdateForTime > 0) {
            mState_PauseUpdateForTime -= Time.deltaTime;
            return;
        }

        mState_HasJustChanged = false;

        //logic
        if (mState_Current == state.Start_Requesting_2_JustShown) {

            // Runs after the 1s entry pause and moves on at once.
            if (mState_IsFirstFrameSinceSet) {
                state_Set(state.Start_Requesting_3_DisplayOpponentName);
            }
        }

        else if (mState_Current == state.Start_Requesting_3_DisplayOpponentName) {

            // The first frame shows the name and waits 1s; the next processed frame picks the
            // first turn.
            if (mState_IsFirstFrameSinceSet) {

                notify_ShowOpponentName();
                state_Delay(DELAY___SHOWING_OPPONENT_NAME);
            }
            else {
                state_Set(state.Battle_Turn_1_HighlightEntityWhosTurnItIs);
            }
        }

        else if (mState_Current == state.Battle_Turn_1_HighlightEntityWhosTurnItIs) {

            if (mState_IsFirstFrameSinceSet) {

                cEntityType turnTaker;
                // The turn list sorts the active part of the array and returns the entity to act
                // through the out parameter.
                cBattleTurnList.requestSort(mAllEntity_Array, mAllEntity_Total, true, out turnTaker);

                set_CurrentGame_Turn(turnTaker);
            }
        }

        else if (mState_Current == state.Battle_Turn_2_WaitingForAction) {

            // AI runs from the second frame on. Player turns wait here until
            // perform_Request_Attack changes the state.
            if (!mState_IsFirstFrameSinceSet) {

                if (mCurrentTurn.isEnemy()) {

                    //do AI
                    cBattleAI.update_AI(mCurrentTurn);
                }
            }
        }

        else if (mState_Current == state.Battle_Turn_3_DoingAction_WalkToCentre) {

            if (mState_IsFirstFrameSinceSet) {


                //cancel any ongoing animation
                mCurrentTurn.mSpineHelper.reset_InteruptTrack_All();

                getWindow().setActive(false);

                //if doesnt walk, just delay a very little? to make it not instant
                if (mCurrentTurn.mBattleData.m_WalkDuringBattle) {

                    // A walker moves to the midpoint between camera centre and itself. Example:
                    // centre (0,0) and entity (6,-2) give (3,-1). A walker whose spawner does not
                    // want the walk gets no move and leaves on the next frame. Non-walkers wait
                    // 0.14s.
                    if (mCurrentTurn_ResolvedMissleSpawner != null && mCurrentTurn_ResolvedMissleSpawner.mEntityWalkToCentre_BeforeProcess) {

                        Vector3 result = (mCurrentBattleRoomData.mT_CameraCentre.transform.position + mCurrentTurn.transform.position) * 0.5f;

                        mCurrentTurn.automove_Get(true).set(
                                cEntityExtension_Automove.TYPE_WALKTO,
                                result,
                                ANIMATION_WALKTOCENTRE_SPEEDMULT * (mCurrentTurn.mMovementSpeed < 0 ? 1f / mCurrentTurn.mMovementSpeed * 0.95f : 1f), 1f, null, true, null, true);
                    }
                }
                else {
                    state_Delay(0.14f);
                }
            }
            else {

                //we're done when this has finished, then play animation
                if (mCurrentTurn.mExtension_Automove == null) {
                    state_Set(state.Battle_Turn_4_DoingAction_DoAnimation);
                }
            }
        }

        else if (mState_Current == state.Battle_Turn_4_DoingAction_DoAnimation) {

            if (mState_IsFirstFrameSinceSet) {

                // An empty animation name skips straight to the launch. Otherwise the state waits
                // for the animation length plus 1.45s, unless
                // perform_ProcessMissleLauncherFromAnimation cuts in first.
                if (mCurrentTurn_ResolvedMissleSpawner != null && mCurrentTurn_ResolvedMissleSpawner.mEntityAnimation_BeforeProcess != "") {
                    mCurrentTurn.mSpineHelper.reset_InteruptTrack_All();
                    state_Delay(mCurrentTurn.mSpineHelper.play(mCurrentTurn_ResolvedMissleSpawner.mEntityAnimation_BeforeProcess, false) + 1.45f);
                }
                else {
                    state_Set(state.Battle_Turn_5_DoingAction_LaunchMissles);
                }
            }
            else {
                state_Set(state.Battle_Turn_5_DoingAction_LaunchMissles);
            }
        }

        else if (mState_Current == state.Battle_Turn_5_DoingAction_LaunchMissles) {

            if (mState_IsFirstFrameSinceSet) {

                // Needs a resolved spawner, since it is called without a null check.
                mCurrentTurn_ResolvedMissleSpawner.spawn_Process(mCurrentTurn, mCurrentTurn_Target_CanBeNull);

                mCurrentTurn_TimeOverall = DELAY___PERFORMANCE_DEFAULT;
                mCurrentTurn_MissleStillActive = true;
                mCurrentTurn_TimeSinceNoMisslesActive = DELAY___PERFORMANCE_DELAYSINCENOMISSLESACTIVE;
            }
            //wait till all missles are gone. timeout if takes too long. THEN move back to positoon
            else {

                mCurrentTurn_TimeOverall -= Time.deltaTime;
                // A setMissleStillActive call since the last frame restarts the 0.45s quiet timer
                // and is consumed. Without one, the timer counts down.
                if (mCurrentTurn_MissleStillActive) {
                    mCurrentTurn_TimeSinceNoMisslesActive = DELAY___PERFORMANCE_DELAYSINCENOMISSLESACTIVE;
                    mCurrentTurn_MissleStillActive = false;
                }
                else {
                    mCurrentTurn_TimeSinceNoMisslesActive -= Time.deltaTime;
                }


                //one last thing we need to check: no form change processes are occuring still
                if (!mFormChange_WaitingOnFormChange) {
                    bool tooSlow = mCurrentTurn_TimeOverall <= 0;
                    bool missleFinished = mCurrentTurn_TimeSinceNoMisslesActive <= 0;
                    if (missleFinished || tooSlow) {
                        state_Set(state.Battle_Turn_6_EndTurn);
                    }
                }
            }
        }

        else if (mState_Current == state.Battle_Turn_6_EndTurn) {

            if (mState_IsFirstFrameSinceSet) {

                //turn counter increase
                mCurrentTurn.mBattleData.IncrementCurrentTurn();

                if (!mCurrentTurn_HasEntityMovedBack) {

                    //if missleSpawner didnt use members to walk back, then move back here. If it force use moveback on impact, the entity would be glitched there for a while such as an aoe monkey that moved into centre to spin around
                    perform_MoveBackToOriginalPosition(mCurrentTurn);
                }

                //win? lose?
                bool didPlayerWin;
                // This also writes mOutcome_DidPlayerWin as a side effect.
                bool didEndBattle = win_DidSomeoneWin(out didPlayerWin);

                if (didEndBattle) {
                    m_DidWinMostRecentBattle = didPlayerWin;

                    if (didPlayerWin) {
                        state_Set(state.Win_Player_1_Notify, stateSub.None, DELAY___WIN_BEFORENOTIFY);
                    }
                    else {
                        state_Set(state.Win_Enemy_1_Notify, stateSub.None, DELAY___WIN_BEFORENOTIFY);
                    }
                }
                else {
                    // No winner, so the next turn is picked.
                    state_Set(state.Battle_Turn_1_HighlightEntityWhosTurnItIs);
                }
            }
        }




        else if (mState_Current == state.Win_Player_1_Notify) {
            if (mState_IsFirstFrameSinceSet) {
                
                // The 2s delay keeps the win message up before the reward window opens.
                notify_Win_Player();

                //bring out exp window
                state_Set(state.Win_Player_2_ShowWinWindow, stateSub.None, DELAY___WIN_YOUWON);
            }
        }
        else if (mState_Current == state.Win_Player_2_ShowWinWindow) {
            if (mState_IsFirstFrameSinceSet) {

                // Rewards are worked out once, on the first frame, before the window syncs. Items
                // are added to the inventory here.
                reward_CalcEXP();
                reward_CalcItems();

                cWindow_BattleWin.mSpecificClassInstance.setPlayer(cPlayer.getMainPlayer());
                cWindow_BattleWin.mSpecificClassInstance.setActive(true);
                cWindow_BattleWin.mSpecificClassInstance.sync();

                state_Delay(DELAY___WIN_BEFOREGIVINGEXP);
            }
            else {

                state_Set(state.Win_Player_3_GiveEXPGradually);
            }
        }
        else if (mState_Current == state.Win_Player_3_GiveEXPGradually) {

            if (!mState_IsFirstFrameSinceSet) {
                
                //end
                if (mReward_ExperienceToGive_CurrentlyDepleting <= 0) {
                    state_Set(state.Win_Player_4_WaitingForClose);
                }
                else {

                    // Max times deltaTime is handed out per frame. Example: Max 300 at deltaTime
                    // 0.016 gives 4.8 per frame, and the last chunk is clamped to what remains.
                    // Each eligible entity receives the full chunk, so it is not split between
                    // them. A Max of 0 goes straight to the closing state.
                    float expToHandOut = mReward_ExperienceToGive_Max * 1f * Time.deltaTime;
                    //limit
                    if (expToHandOut > mReward_ExperienceToGive_CurrentlyDepleting) {
                        expToHandOut = mReward_ExperienceToGive_CurrentlyDepleting;
                        mReward_ExperienceToGive_CurrentlyDepleting = 0;
                    }
                    else {
                        mReward_ExperienceToGive_CurrentlyDepleting -= expToHandOut;
                    }

                    //give out at once to all players
                    cEntityType et;
                    for (int i = 0; i < mAllEntity_Total; i++) {

                        et = mAllEntity_Array[i];
                        if (shouldGiveEXP(et)) {
                            cGameChanger.exp_Give(et, expToHandOut);
                        }
                    }
                }

                //update window
                cWindow_BattleWin.mSpecificClassInstance.syncEXP();
            }
        }
        else if (mState_Current == state.Win_Player_4_WaitingForClose) {

            // Pays any remainder in one go on entry. Nothing here leaves this state.
            if (mState_IsFirstFrameSinceSet && mReward_ExperienceToGive_CurrentlyDepleting > 0) {

                //give out rest at once to all players
                cEntityType et;
                for (int i = 0; i < mAllEntity_Total; i++) {

                    et = mAllEntity_Array[i];
                    if (shouldGiveEXP(et)) {
                        cGameChanger.exp_Give(et, mReward_ExperienceToGive_CurrentlyDepleting);
                    }
                }

                mReward_ExperienceToGive_CurrentlyDepleting = 0;

                //update window
                cWindow_BattleWin.mSpecificClassInstance.syncEXP();
            }
        }



        else if (mState_Current == state.Win_Enemy_1_Notify) {

            if (mState_IsFirstFrameSinceSet) {
                
                notify_Win_Enemy();

                // The 1s pause matches the fade duration. The lose-and-continue flag from the base
                // enemy picks the fade's action.
                state_Set(state.Win_Enemy_2_ShowCrystalBeanWindow, stateSub.None, DELAY___WIN_YOULOST);



                if (mOutcome_CanPlayerLoseAndCarryOnGame) {
                    //return to game with some of lost player hp?
                    cFadeManager.request_FadeToBlack(DELAY___WIN_YOULOST, cAction.crBattleLoseButReturnToGame(null), null, false);
                }
                else {
                    //back to exiting game
                    cFadeManager.request_FadeToBlack(DELAY___WIN_YOULOST, cAction.crShowGameOver(null), null, false);
                }
            }
        }


        //end
        if (!mState_HasJustChanged) {
            mState_IsFirstFrameSinceSet = false;
        }
    }

}
#endregion
