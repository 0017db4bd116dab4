/*
 * Runs one side-scrolling boss from setup through fight to removal. Awake scales HP for
 * difficulty, builds the state list from the children of m_StateContainer, and builds the index
 * table that random state picks use; Start then enters the subclass's default state. Until the
 * fight starts, each Update only turns the boss to face its target and checks whether the living
 * players are close enough to start it. After that, Update runs the cooldown, hit flicker, timed
 * death sequence, two-player target switching, each state's charge-up delay and missile firing.
 * Every state change goes through State_Set, which also resets the delay and the missile cooldown.
 */
using UnityEngine;
using System;
using Spine;
using UnityEngine.Serialization;
using Spine.Unity;

//Work on both surface and verticle bosses

public class cBoss_SideScrolling : MonoBehaviour {

    //MY propery: bosses don't need to fight back, so don't ever show health when they're not fighting back
    //NOTE: try to avoid using Start! Unless you really need to

    //Notes:
    //When making a boss:
    // - Make sure it's a child of m_Boss_Root
    // - Attack the [cBoss_SideScrolling] component

    #region attr pub

    //-------------------------------
    [Header("Balance")]

    [Range(0.5f, 3)]
    public float m_Balance_THPMult=1f;

    /// <summary>
    /// Awake runs any difficulty hook first, then multiplies this by 0.87 and copies it to
    /// m_HP_Current, so an inspector value of 1000 with no hook change gives 870 starting HP.
    /// </summary>
    public float m_HP_Max =1000;

    /// <summary>
    /// Distance from the boss to the average position of all living players. The offset is handed
    /// to cUtil.isInRange every frame until the fight starts.
    /// </summary>
    public float m_StartFight_Range = 6;

    public bool m_ShowHealthBarIcons=true;

    //-------------------------------
    [Header("Achievement")]

    public DBAchievementTQ.enumAch m_Achievement;

    //-------------------------------
    [Header("Stats")]

    public DBCharacterTQ.characterEnum m_CharacterEnum;

    /// <summary>
    /// When true, the boss gets no "defeat without taking damage" achievement request at final
    /// death.
    /// </summary>
    public bool m_IsSubBoss_WhenMoreThan1 = false; 

    /// <summary>
    /// Starts equal to m_HP_Max and only goes down, through negative HP_Modify calls. It can end
    /// below zero when the last hit is larger than the HP left.
    /// </summary>
    [NonSerialized]
    public float m_HP_Current;

    /// <summary>
    /// Copied from the new state in State_Set. While it is positive, Update counts it down with the
    /// scaled delta time and returns before Combat_Update, so the boss fires no missiles.
    /// </summary>
    [NonSerialized]
    public float m_Delay_BeforeCombatAndTimeout = 0; //When changing states, delay for the state's charge up. Getting hit still puts into to combat state, but CANNOT attack (to match with animation)


    //-------------------------------
    [NonSerialized]
    [Header("Start fight")]

    public bool m_FightStarted;

    /// <summary>
    /// Set by the first StartFight_Request when a start dialogue exists. StartFight_CheckIfCan
    /// returns while a dialogue is open, so the next in-range call after the dialogue ends finds
    /// this flag set and starts the fight properly.
    /// </summary>
    [NonSerialized]
    public bool m_FightStarted_ProcessingDialogue;

    /// <summary>
    /// When null, the first in-range check starts the fight straight away with no dialogue.
    /// </summary>
    public cDia m_StartFight_Dialogue;


    //-------------------------------
    [Header("Anim")]

    public Spine.Unity.SkeletonAnimation m_Spine_Attribute;

    /// <summary>
    /// Whatever the inspector holds here is replaced in Awake by a helper that wraps
    /// m_Spine_Attribute.
    /// </summary>
    public cSpineHelper m_SpineHelper;

    public bool m_HasRestingState = false;

    /// <summary>
    /// The duration that play returns for this clip sets how long the dyingRequested phase lasts.
    /// </summary>
    public string m_Death_Anim_Request = "death_Request";

    /// <summary>
    /// This clip's duration both times the dyingFinalAnimation phase and scales the alpha fade
    /// during it.
    /// </summary>
    public string m_Death_Anim_Final = "death_Final";

    [NonSerialized]
    public DeathSate m_Death_State;

    /// <summary>
    /// Seconds left in the current death phase. Death_Update counts it down with the unscaled delta
    /// time.
    /// </summary>
    float m_Death_TimeLeftTillNextState;

    /// <summary>
    /// The full length of the final animation, kept so that the remaining time divided by it gives
    /// an alpha that runs from 1 down to 0.
    /// </summary>
    float m_Death_TimeLeftTillNextState_AlphaVal_MaxTime;

    //-------------------------------



    //-------------------------------
    [Header("Death")]

    public cDia m_Death_DialogueOnDeath;

    /// <summary>
    /// Processed once, when the final death phase begins, with the first living player-controlled
    /// entity and this boss.
    /// </summary>
    public cScriptableAction m_Death_ActionOnDeath_Final;

    public cScriptableAction[] m_Death_ActionOnDeath_Final_Extra;

    //-------------------------------
    [Header("Combat")]

    public Transform m_Missle_PositionSource_Default;

    /// <summary>
    /// Used whenever the current state lists no missile spawners of its own.
    /// </summary>
    public cMissleSpawner m_MissleSpawner_Default;

    /// <summary>
    /// Played on each missile hit that passes every check in Combat_ProcessHitByMissle.
    /// </summary>
    public cValorJuice m_Combat_DamageTakenJuice;

    /// <summary>
    /// Despite the name, Update subtracts the scaled delta time from this value. It is set from the
    /// spawner's mCooldownBetweenProcess after each volley and reset to 0 on every state change.
    /// Missiles can fire only while it is at or below 0.
    /// </summary>
    public float m_CombatCooldownMS = 0; //put into combat state if no hp damage, hp damage will put it into combat anyway

    
    /// <summary>
    /// Passed unchanged to every spawn_Process call.
    /// </summary>
    public float m_Missle_ExtraDamage = 1;

    //-------------------------------
    [Header("Movement")]

    public cBoss_SideScrolling_Mover m_Movement;

    //-------------------------------
    [Header("Camera Follow target")]

    public cCameraExtraFollowTarget m_CamFollowTarget;

    /// <summary>
    /// Together with the null check in CombatTarget_Get, this makes the cached target get picked
    /// again whenever it is null.
    /// </summary>
    [NonSerialized]
    bool m_CombatEntity_Inited = false;

    [NonSerialized]
    cEntity m_CombatEntity;


    //-------------------------------
    [Header("Autoflip")]

    public bool m_Autoflip_Enabled = false;

    /// <summary>
    /// Its local x scale is set to the negated flip value, so facing left (+1) gives an x scale of
    /// -1.
    /// </summary>
    public Transform m_Autoflip_PivotTransform;

    /// <summary>
    /// The target is +1 for facing left and -1 for facing right. Autoflip_Update moves the current
    /// value toward the target over time.
    /// </summary>
    [NonSerialized]
    public cPercChanger mPercChanger_Flip = new cPercChanger(-1, 10, 0);



    //-------------------------------
    [Header("States")]

    public Transform m_StateContainer; //put a new state in here to create a new state 

    /// <summary>
    /// One entry per child of m_StateContainer, in child order. Each state's m_StateIndexInArray is
    /// its position in this array.
    /// </summary>
    [NonSerialized]
    private cBoss_SideScrolling_State[] m_State_Array;

    [NonSerialized]
    public cBoss_SideScrolling_State m_State_Current;

    /// <summary>
    /// Indices into m_State_Array that State_GetRandomState may pick from.
    /// </summary>
    [NonSerialized]
    protected int[] m_RandomizedState_Array;

    /// <summary>
    /// Each entry is turned into its sibling index. That index lines up with m_State_Array only for
    /// transforms that are children of m_StateContainer.
    /// </summary>
    public Transform[] m_RandomisedStates_Overide; //when this is filled, ignores the AUTOMATIC fill where it checks for state.m_CanBeActiveInRandomMode

    //------------------
    [NonSerialized]
    public bool m_ColorFlicker_Active = false;

    /// <summary>
    /// Static, so every boss instance shares it. ColorFlicker_Update recomputes it each time it
    /// runs.
    /// </summary>
    [NonSerialized]
    public static Color m_ColorFlicker_WorkingColor;

    /// <summary>
    /// The tint reached at the peak of a hit flicker. It is blended from white by the flicker
    /// amount.
    /// </summary>
    public Color m_ColorFlicker_TargetColor_OnHit = new Color(1, 0.75f, 0.75f);
    /// <summary>
    /// Flicker amount: 0 leaves the boss white and 1 gives the full hit tint.
    /// </summary>
    [NonSerialized]
    public cPercChanger m_ColorFlicker_PercChanger = new cPercChanger(0, 1, 0);

    /// <summary>
    /// The speed used while rising toward 1 is twice the speed used on the way back to 0.
    /// </summary>
    const float COLORFLICKER_SPEED_TOWARDS1 = 20;
    const float COLORFLICKER_SPEED_FROM1 = 10;


    //------------------
    public static cBoss_SideScrolling m_CurrentSideScrollingBoss; //Only a single thing can be active at once

    /// <summary>
    /// Read only at final death. If it is still false and the boss is not a sub-boss, the no-damage
    /// achievement is requested.
    /// </summary>
    [NonSerialized]
    public bool m_HasPlayerTakenDamage = false;
    #endregion

    #region attr priv



    #endregion

    #region Enums

    /// <summary>
    /// Death advances in this order. Every value except alive makes Death_IsDead return true.
    /// </summary>
    public enum DeathSate { 
        alive, 
        dyingRequested, 
        dyingFinalAnimation, 
        fullyDead 
    }

    #endregion

    #region functions core

    /// <summary>
    /// The order matters here: difficulty hooks run before the 0.87 scale, and both run before HP
    /// is copied to m_HP_Current.
    /// </summary>
    public void Awake() {

        //DO A BALANCE CHECK
        if (cGameSettings.MODE_HARDMODE) {
            cBalance.HardMode_InitBoss(this);
        }
        else if (cGameSettings.MODE_EASYMODE) {
            cBalance.EasyMode_InitBoss(this);
        }

        //Debug normal mode last, since other prev modes will override this
        m_HP_Max *= 0.87f;

        ///////////

        m_HP_Current = m_HP_Max;

        cUtil.log("m_Spine_Attribute=" + (m_Spine_Attribute!=null).ToString());
        // Passing anim_HandleEvent as the callback lets a subclass that overrides it receive Spine
        // animation events.
        m_SpineHelper = new cSpineHelper(m_Spine_Attribute, anim_HandleEvent);

        //Add in states
        m_State_Array = new cBoss_SideScrolling_State[m_StateContainer.childCount];
        for (int n = 0; n < m_State_Array.Length; n++) {
            m_State_Array[n] = m_StateContainer.GetChild(n).GetComponent<cBoss_SideScrolling_State>();
            // Each state gets this boss and its array index, which is the index that random picks
            // and logs compare against.
            m_State_Array[n].Init(this, n);
        }

        //Fill up @m_RandomizedState_Array
        if (m_RandomisedStates_Overide != null && m_RandomisedStates_Overide.Length > 0) {
            // The override list wins whenever it has any entries. State flags are then ignored.
            m_RandomizedState_Array = new int[m_RandomisedStates_Overide.Length];
            for (int n = 0; n < m_RandomizedState_Array.Length; n++) {
                m_RandomizedState_Array[n] = m_RandomisedStates_Overide[n].GetSiblingIndex();
            }
        } else {
            // Counts first, then fills a table of the exact size. For example, four states flagged
            // true, false, true, true give [0, 2, 3].
            int randomCount = 0;
            for (int n = 0; n < m_State_Array.Length; n++) {
                if (m_State_Array[n].m_CanBeActiveInRandomMode) randomCount++;
            }
            m_RandomizedState_Array = new int[randomCount];
            int randomIndex = 0;
            for (int n = 0; n < m_State_Array.Length; n++) {
                if (m_State_Array[n].m_CanBeActiveInRandomMode) m_RandomizedState_Array[randomIndex++] = n;
            }
        }
    }

    //Run this after
    public void Start() {
        //Set initial state
        State_Set(State_GetDefaultState());
    }

    /// <summary>
    /// Clears the static boss reference only if it points at this instance, so another boss
    /// registered later is kept.
    /// </summary>
    public void OnDestroy() {
        //Null static stuff, since them being active later on is a bug
        if (m_CurrentSideScrollingBoss == this) {
            m_CurrentSideScrollingBoss = null;
        }
    }

    public bool isDelayingBeforeCombatAndTimeout() {
        return m_Delay_BeforeCombatAndTimeout > 0;
    }

    /// <summary>
    /// Returns an empty string when no character is set, so callers never look up the Null entry.
    /// </summary>
    public string GetName() {
        if (m_CharacterEnum == DBCharacterTQ.characterEnum.Null) return "";
        return DBCharacter.get(m_CharacterEnum).ToString(); 
    }

    /// <summary>
    /// Can go negative after overkill. For example, -30 out of 870 gives about -0.034.
    /// </summary>
    public float GetCurrentHPPercent() {
        return m_HP_Current / m_HP_Max;
    }

    /// <summary>
    /// Empty in the base class. Subclasses override it to react to Spine events coming through
    /// m_SpineHelper.
    /// </summary>
    protected virtual void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e) {

    }


    #endregion

    #region functions autoflip

    /// <summary>
    /// Passing true snaps both the target and the pivot scale at once. Because the next-but-one
    /// condition uses a non-short-circuit |, the flip value still advances on the same call.
    /// </summary>
    public void Autoflip_Update(bool immediately) {

        if (!m_Autoflip_Enabled || m_Autoflip_PivotTransform==null) return;

        //Get who we're facing
        float faceTargetPosX = transform.position.x; //face nothing

        //If moving, face towards that instead
        if (m_Movement != null && m_Movement.m_RigidBody2D != null &&
            m_Movement.m_RigidBody2D.velocity.x != 0 &&
            m_State_Current != null && m_State_Current.m_Autoflip_VelocityTakesPriority
            ) {
            // Faces one unit ahead in the direction of horizontal travel, but only when the
            // current state lets velocity take priority over the target.
            faceTargetPosX += (m_Movement.m_RigidBody2D.velocity.x>0) ? 1 : -1;
        } else {
            //If not moving, look at target
            //

            cEntity combatTarget = CombatTarget_Get();
            // Calling CombatTarget_Get here can pick a target before the fight has started.
            if (combatTarget != null) {
                faceTargetPosX = combatTarget.transform.position.x;
            }
        }

        //Set flip
        if (faceTargetPosX != transform.position.x) {
            // When the target x equals the boss x, nothing is set and the boss keeps its current
            // facing.
            if (immediately) flip_SetImmediately(faceTargetPosX < transform.position.x);
            else flip_Set(faceTargetPosX < transform.position.x);
        }

        //Handle linear change towards target
        if (mPercChanger_Flip.updateLinear(Time.deltaTime) | immediately) {
            //Just set it raw
            m_Autoflip_PivotTransform.localScale = new Vector2(-1f * mPercChanger_Flip.mCurrent, m_Autoflip_PivotTransform.localScale.y);
        }

    }

    public void flip_Set(bool isLeft) {
        // Only changes the target. Autoflip_Update then eases the pivot scale toward it.
        mPercChanger_Flip.setTarget(isLeft ? 1 : -1);
    }

    public void flip_SetImmediately(bool isLeft) {
        // Sets the current value and the target together, so there is no easing.
        mPercChanger_Flip.setCurrentAndTarget_AsSame(isLeft ? 1 : -1);
    }

    #endregion

    #region functions core colorflicker

    /// <summary>
    /// Calling this again during a flicker sends it back toward 1 at the rising speed.
    /// </summary>
    public void ColorFlicker_RequestHit() {
        m_ColorFlicker_Active = true;

        m_ColorFlicker_PercChanger.setTarget(1);
        m_ColorFlicker_PercChanger.mSpeed = COLORFLICKER_SPEED_TOWARDS1;
    }

    public void ColorFlicker_Update() {
        if (!m_ColorFlicker_Active) return;

        // A false result means the target has been reached. The step uses the game timer
        // multiplier, so a multiplier of 0 freezes the flicker.
        if (!m_ColorFlicker_PercChanger.updateLinear(Time.deltaTime * cGameTimer.mTimerMult_Generic)) {
            //On target reached

            //At target 0? Complete process
            if (m_ColorFlicker_PercChanger.mTarget == 0) {
                // Stops only after the return to 0, so the last white color is still written below
                // on this frame.
                m_ColorFlicker_Active = false;
            } else {
                //At target 1? Swap to target 0
                m_ColorFlicker_PercChanger.setTarget(0);
                // Having peaked at 1, the flicker now falls back to 0 at the slower speed.
                m_ColorFlicker_PercChanger.mSpeed = COLORFLICKER_SPEED_FROM1;
            }

        }

        //Actual calculcation
        m_ColorFlicker_WorkingColor = Color.Lerp(Color.white, m_ColorFlicker_TargetColor_OnHit, m_ColorFlicker_PercChanger.mCurrent);


        // Only the red, green and blue channels are written, so the alpha fade during death is not
        // touched.
        if (m_SpineHelper!=null && m_SpineHelper.mSkeleton!=null) {
            m_SpineHelper.mSkeleton.R = m_ColorFlicker_WorkingColor.r;
            m_SpineHelper.mSkeleton.G = m_ColorFlicker_WorkingColor.g;
            m_SpineHelper.mSkeleton.B = m_ColorFlicker_WorkingColor.b;
        }
    }

    #endregion

    #region functions core combat target

    //-----------------------
    public cEntity CombatTarget_Get() {
        // A cached target is replaced here only when it is null. In two-player mode,
        // CombatTarget_Update can also replace it.
        if (!m_CombatEntity_Inited || m_CombatEntity==null) {
            m_CombatEntity_Inited = true;

            m_CombatEntity = CombatTarget_CalcRandom();
        }

        return m_CombatEntity;
    }

    private cEntity CombatTarget_CalcRandom() {

        if (!cPlayer.m2PlayerModeActive) {
            // In single-player mode, the target is the first living entity controlled by a player.
            return cGameSaveManager.playerEntity_GetFirstAlivePlayer_MustBeControlledByPlayer();
        } else {
            cEntity player1 = cPlayer.getMainPlayer().mCurrentlyControllingEntity;
            cEntity player2 = cPlayer.getPlayer2().mCurrentlyControllingEntity;

            bool player1OK = player1 != null && player1.isOK(true);
            bool player2OK = player2 != null && player2.isOK(true);

            // When both players are fine, each has an even chance through randomBool.
            if (player1OK && player2OK) {
                return cUtil.randomBool() ? player1 : player2;
            } else if (player1OK) {
                return player1;
            } else if (player2OK) {
                return player2;
            }
        }

        // Returns null when no player is fine. Missile spawning then stops before firing any
        // missile.
        return null; 
    }

    /// <summary>
    /// Only two-player mode changes targets after the first pick.
    /// </summary>
    private void CombatTarget_Update() {
        if (!cPlayer.m2PlayerModeActive) {
            return;
        }

        //Some timeframe AND a small chance!
        if (cUtil.isUniversalTimeActiveThisFrame_500ms() && cUtil.randomChance(0.3f)) {
            // Runs on frames where the shared 500 ms tick fires, and even then only with a 0.3
            // chance. The new pick can be the same player as before.
            m_CombatEntity = CombatTarget_CalcRandom();
        }
    }
    //-----------------------

    #endregion

    #region functions core combat (bosses RARELY have hp 100%, so it can't be based off that)

    public void StartFight_CheckIfCan() {
        //Inform boss to start
        if (cDialogueManager.isActive()) return; //Sorry, don't accept boss fight request while in dia

        //Get middle point average of ALL players. Check to see if ANY are in rang

        //make new vector
        Vector3 middlePoint = Vector2.zero;
        // Counts the living players. If it stays 0, middlePoint stays at the world origin and the
        // range is measured from there.
        int middlePointMult = 0;

        for (int n = 0; n < cGameSaveManager.mPlayerEntitiesInGameSave.Length; n++) {
            if (cGameSaveManager.mPlayerEntitiesInGameSave[n] != null && cGameSaveManager.mPlayerEntitiesInGameSave[n].isOK(true)) {
                middlePoint += cGameSaveManager.mPlayerEntitiesInGameSave[n].transform.position;

                middlePointMult++;
            }
        }

        if (middlePointMult > 0) {
            // For example, players at x=2 and x=6 average to x=4.
            middlePoint = middlePoint / (float)middlePointMult;
        }

        //check if we're within range of it
        if (cUtil.isInRange(transform.position - middlePoint, m_StartFight_Range)) {
            //Start fight
            StartFight_Request();
        }
    }

    /// <summary>
    /// The first call shows the start dialogue if there is one. The call after that, or the first
    /// call when there is no dialogue, starts the fight.
    /// </summary>
    public void StartFight_Request() {
        if (!m_FightStarted_ProcessingDialogue && m_StartFight_Dialogue!=null) {
            cUtil.log("Request start fight! Dialogue");

            m_FightStarted_ProcessingDialogue = true;
            // The dialogue is requested for the controller of the first living player-controlled
            // entity.
            cGameChanger.dialogue_ReqestFromInteraction_(
                cGameSaveManager.playerEntity_GetFirstAlivePlayer_MustBeControlledByPlayer().mControlledByPlayer,
                DBCharacter.get(m_CharacterEnum),
                m_StartFight_Dialogue);

        } else {
            cUtil.log("Request start fight! Proper!");

            m_FightStarted = true;
            // Enters the subclass's start-fight state, which resets the charge-up delay and the
            // cooldown through State_Set.
            State_Set(State_GetStartFightState());
            cWindow_BossHPBrilalor.notify_BossActiveAndHasCombatTarget(this);

            cAudioSFX.play(DBAudioSFX_SO.enumBattle.Start);
        }

        // Both branches register this boss in the static reference.
        m_CurrentSideScrollingBoss = this;
    }

    #endregion

    #region functions states

    /// <summary>
    /// Picks a random slot. If that slot holds the current state or exceptState, it takes the next
    /// slot, wrapping to 0. For example, with [0, 2, 3], current state 2 and slot 1 chosen, the
    /// result is state 3. With one entry, the same state comes back.
    /// </summary>
    protected cBoss_SideScrolling_State State_GetRandomState(int exceptState=-1) {

        // The default of -1 means "avoid the current state".
        if (exceptState==-1 && m_State_Current != null) exceptState = m_State_Current.m_StateIndexInArray;

        int newStateIndex = cUtil.randomInt(m_RandomizedState_Array.Length);
        
        if ( (m_State_Current!=null && m_State_Current.m_StateIndexInArray==m_RandomizedState_Array[newStateIndex]) 
            || m_RandomizedState_Array[newStateIndex] == exceptState) {

            //return index next to it if same as current, must loop back to 0
            newStateIndex++;
            if (newStateIndex >= m_RandomizedState_Array.Length) newStateIndex = 0;
        }

        return m_State_Array[m_RandomizedState_Array[newStateIndex]];
    }

    //Called by subclasses
    public virtual cBoss_SideScrolling_State State_GetDefaultState() {
        // Returns null in the base class, so Start sets no state and Combat_Update never runs
        // until a subclass overrides this.
        return null;
    }
    public virtual cBoss_SideScrolling_State State_GetStartFightState() {
        return null;
    }
    /// <summary>
    /// No base behavior. Subclasses decide what follows a timeout.
    /// </summary>
    public virtual void State_PromoteToNextState_FromTimeout() {
    }


    /// <summary>
    /// The index is the one given to the state in Init, which is its child position.
    /// </summary>
    public cBoss_SideScrolling_State State_GetFromIndex(int indexIn) {
        return m_State_Array[indexIn];
    }

    public void State_Set(cBoss_SideScrolling_State stateIn) {
        // Setting the state that is already current does nothing, so it is not deactivated and
        // activated again.
        if (m_State_Current==stateIn) {
            return;
        }

        //Dectivate last state
        if (m_State_Current!=null) {
            m_State_Current.Dectivate();
        }
        
        if (stateIn != null) {
            cUtil.log("Setting state#" + stateIn.m_StateIndexInArray.ToString() + ", name = " + stateIn.gameObject.name);
        }

        m_State_Current = stateIn;
        // A null state gives no delay.
        m_Delay_BeforeCombatAndTimeout = (stateIn != null) ? stateIn.m_DelayBeforeCombatAndTimeout : 0;

        //Cooldown
        m_CombatCooldownMS = 0;

        //Activate current state+++
        if (m_State_Current != null) {
            m_State_Current.Activate();
        }
    }

    #endregion


    #region functions core death

    /// <summary>
    /// The dying phases count as dead too, so hits and missiles stop as soon as dying is requested.
    /// </summary>
    public bool Death_IsDead() {
        return (m_Death_State != DeathSate.alive);
    }

    public void Death_Request() {

        // The animation length returned here becomes the timer that Death_Update counts down
        // before the final phase.
        m_Death_TimeLeftTillNextState = m_SpineHelper.play(m_Death_Anim_Request);
        m_Death_State = DeathSate.dyingRequested;

        //dia
        if (m_Death_DialogueOnDeath != null) {
            cGameChanger.dialogue_ReqestFromInteraction_(
                cGameSaveManager.playerEntity_GetFirstAlivePlayer_MustBeControlledByPlayer().mControlledByPlayer,
                DBCharacter.get(m_CharacterEnum),
                m_Death_DialogueOnDeath);
        }

        //Stop moving
        if (m_Movement != null && m_Movement.m_RigidBody2D != null) {
            // Stops sideways motion at once. The mover also zeroes velocity each frame while the
            // boss is dead.
            m_Movement.m_RigidBody2D.velocity = Vector2.zero;
        }

        cAudioSFX.play(DBAudioSFX_SO.enumEntity.Boss_Die_Request);
    }

    /// <summary>
    /// Called by Death_Update when the first death timer runs out. It starts the fade phase and
    /// runs every death action and reward.
    /// </summary>
    public void Death_Request_Final() {
        DBAchievement.requestProcess(m_Achievement);

        //Set anim
        m_Death_TimeLeftTillNextState = m_SpineHelper.play(m_Death_Anim_Final, false);
        // Stores the starting length so the fade can divide by it.
        m_Death_TimeLeftTillNextState_AlphaVal_MaxTime = m_Death_TimeLeftTillNextState;

        m_Death_State = DeathSate.dyingFinalAnimation;

        //Action?
        if (m_Death_ActionOnDeath_Final != null) {
            
            m_Death_ActionOnDeath_Final.process(cGameSaveManager.playerEntity_GetFirstAlivePlayer_MustBeControlledByPlayer(),
                null, null,
                this);
        }

        //Action ExtraExtra?
        if (m_Death_ActionOnDeath_Final_Extra!=null) {
            for (int n = 0; n < m_Death_ActionOnDeath_Final_Extra.Length; n++) {
                // Each extra action is processed in array order, after the main action.
                m_Death_ActionOnDeath_Final_Extra[n].process(cGameSaveManager.playerEntity_GetFirstAlivePlayer_MustBeControlledByPlayer(),
                    null, null,
                    this);
            }
        }

        cAudioSFX.play(DBAudioSFX_SO.enumEntity.Boss_Die_Final);

        //Completed with no damage taken?
        if (!m_HasPlayerTakenDamage && !m_IsSubBoss_WhenMoreThan1) {
            DBAchievement.requestProcess(DBAchievementTQ.enumAch.aDefeat_BossWithoutTakingDamage);
        }
    }

    /// <summary>
    /// Deactivating the GameObject stops this boss's Update, so nothing advances after this.
    /// </summary>
    public void Death_Request_CompletelyDead() {
        m_Death_State = DeathSate.fullyDead;

        //Hide cam target?
        if (m_CamFollowTarget) {
            m_CamFollowTarget.gameObject.SetActive(false);
        }
            
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs only from Update after the fight has started. It moves from dyingRequested to
    /// dyingFinalAnimation to fullyDead as each animation timer reaches zero.
    /// </summary>
    public void Death_Update() {

        if (m_Death_State == DeathSate.alive || m_Death_State == DeathSate.fullyDead) {
            return;
        }

        //Handle anim switch?
        if (m_Death_TimeLeftTillNextState > 0) {
            m_Death_TimeLeftTillNextState -= Time.deltaTime;

            if (m_Death_TimeLeftTillNextState <= 0) {

                // While a dialogue is open, the phase change waits, checking again every half
                // second.
                if (cDialogueManager.isActive()) {
                    //great, this might seem hacky - but we're currently in dia, so our entire entitiy is waiting
                    //At the very least, lengthen this timer significSaantly so the anim starts only after all dia is done
                    m_Death_TimeLeftTillNextState = 0.5f;
                    return;
                }

                //Stuffs?
                if (m_Death_State== DeathSate.dyingRequested) {
                    Death_Request_Final();
                    return;
                } else if (m_Death_State == DeathSate.dyingFinalAnimation) {
                    Death_Request_CompletelyDead();
                    return;
                }
            } else {
                //During anim are we processing any special calc?
                if (m_Death_State == DeathSate.dyingFinalAnimation) {

                    //Handle alpha drain? Works backwards, so basically increase to full, then 0
                    float anim_Alpha = (m_Death_TimeLeftTillNextState / m_Death_TimeLeftTillNextState_AlphaVal_MaxTime);

                    if (m_SpineHelper.mSkeleton!=null) {
                        // For example, with a 2 s final animation and 0.5 s left, alpha is 0.25.
                        m_SpineHelper.mSkeleton.A = anim_Alpha;
                    }
                }
            }
            

        }

    }

    #endregion

    #region functions core hp

    /// <summary>
    /// Does not check the state or death itself. Callers such as Combat_ProcessHitByMissle stop
    /// hits during the dying phases.
    /// </summary>
    public void HP_Modify(cEntity sourceEntity, float modAmount, DBElementTQ.element element) {

        //Completely ignore positive (healing)
        if (modAmount < 0) {
            //Hit affect

            ColorFlicker_RequestHit();


            //Apply hp
            m_HP_Current += modAmount;

            cAudioSFX.play(DBAudioSFX_SO.enumEntity.sBossHit, cUtil.randomFloat(0.8f, 1));

            //Are we dead??
            if (m_HP_Current <= 0) {
                // Called on the hit that brings HP to 0 or below.
                Death_Request();
            }
        }

    }

    #endregion

    #region functions combat proper

    public void Combat_ProcessHitByMissle(cMissle m, ref bool shouldDestroyAfter) {
        // Every early return below leaves this false. It becomes true only when the hit is passed
        // on.
        shouldDestroyAfter = false;

        //EXIT: PAUSED
        if (cGameTimer.mIsPausedOverall) return;

        //EXIT: NO STATE
        if (m_State_Current == null) {
            return;
        }

        //EXIT: CANNOT TAKE DAMAGE
        if (m_State_Current.m_CanTakeDamage == false || Death_IsDead()) {
            return;
        }


        // Missiles that cannot hit side-scroller bosses are ignored.
        if (m==null || m.canHit_SideScrollerBosses()==false) {
            return;
        }


        //Juice?
        if (m_Combat_DamageTakenJuice!=null) {
            m_Combat_DamageTakenJuice.Play();
        }

        //hit with missle
        shouldDestroyAfter = true;
        // Hands the missile and this boss to the combat manager, which handles the hit from here.
        cCombatManager.processHitBoss_Missle(m, this);
    }

    /// <summary>
    /// put into combat mode,a t some interval, fire missle
    /// </summary>
    public void Combat_Update() {
        // The state's chance multiplier only switches firing on or off. It does not enter the roll
        // below.
        if (m_State_Current.m_Missle_ChanceMult<=0) return;

        if (Death_IsDead()) return;

        if (m_CombatCooldownMS <= 0) {
            // The value passed grows with the frame time. For example, 1/60 s with a multiplier of
            // 1 passes 0.25.
            if (cUtil.checkChance(15 * Time.deltaTime * cGameTimer.mTimerMult_Generic)) {
             Combat_RequestSpawnMissle();
            }
        }
    }


    /// <summary>
    /// Fires from every resolved position at the current target, then sets the cooldown from the
    /// chosen spawner. A null target returns before the cooldown is set.
    /// </summary>
    public void Combat_RequestSpawnMissle() {
        
        cMissleSpawner ms = Combat_RequestSpawnMissle_ResolveMS();

        //EXIT: NO MS
        if (ms == null) return;

        //Spawn at various positions. If one's null, do at pos 0
        Transform[] sourcePos = Combat_RequestSpawnMissle_ResolveTransformPositions();

        for (int n = 0; n < sourcePos.Length; n++) {
            // The target is fetched for each position. If there is none, the whole volley stops.
            cEntity t = CombatTarget_Get();
            if (t==null) return;

            if (sourcePos[n]!=null) {
                cVector2 direction = new cVector2();
                // A state with an override direction fires along its fixed vector. Otherwise each
                // shot aims, normalized, from its own source position to the target.
                if (m_State_Current != null && m_State_Current.m_OverrideDirection) {
                    direction.mVector2 = m_State_Current.m_Direction;

                } else {
                    direction.mVector2 = new Vector2(t.transform.position.x - sourcePos[n].position.x,
                   t.transform.position.y - sourcePos[n].position.y);
                    direction.mVector2.Normalize();
                }

                

                ms.spawn_Process(sourcePos[n].position, direction, m_Missle_ExtraDamage);
            }
        }


        //Set cooldown
        m_CombatCooldownMS = ms.mCooldownBetweenProcess;
    }


    private cMissleSpawner Combat_RequestSpawnMissle_ResolveMS() {
        if (m_State_Current.m_MissleSpawner_Array != null && m_State_Current.m_MissleSpawner_Array.Length > 0) {
            // Picks a random spawner from the current state's array, when it has any.
            return m_State_Current.m_MissleSpawner_Array[cUtil.randomInt_CheckMax_Use0If1(m_State_Current.m_MissleSpawner_Array.Length)];
        }

        return m_MissleSpawner_Default;
    }

    private Transform[] Combat_RequestSpawnMissle_ResolveTransformPositions() {
        Transform[] transformOut =null;

        if (m_State_Current.m_Missle_PositionSource_Array != null && m_State_Current.m_Missle_PositionSource_Array.Length > 0) {
            if (m_State_Current.m_Missle_SpawnAtAllTransforms) {
                // Fires from every source position in the state, sharing the state's array.
                transformOut = m_State_Current.m_Missle_PositionSource_Array; //copy reference over
            } else {
                //Spawn at a random node instead
                transformOut = new Transform[] { 
                    m_State_Current.m_Missle_PositionSource_Array[cUtil.randomInt_CheckMax_Use0If1(m_State_Current.m_Missle_PositionSource_Array.Length)] };
            }
        }

        //Was the node still not-set? Default back to default ones
        if (transformOut==null) {
            // Falls back to the default source position, or to the boss's own transform if that is
            // unset.
            transformOut = new Transform[] { m_Missle_PositionSource_Default!=null ? m_Missle_PositionSource_Default : transform };
        }

        return transformOut;
    }

    #endregion

    #region functions update

    /// <summary>
    /// Autoflip always runs. Before the fight starts, only the range check follows. The cooldown
    /// keeps counting down during the charge-up delay, but firing waits until the delay ends.
    /// </summary>
    public void Update() {
        Autoflip_Update(false);

        if (!m_FightStarted) {
            StartFight_CheckIfCan();
            return;
        }

        //Timer
        if (m_CombatCooldownMS>0) {
            m_CombatCooldownMS -= Time.deltaTime * cGameTimer.mTimerMult_Generic;
        }


        //only when active/not in dying state
        ColorFlicker_Update();

        //Handle death first
        Death_Update();

        //Combat target update
        CombatTarget_Update();

        //before anything
        if (isDelayingBeforeCombatAndTimeout()) {
            // Returning here skips Combat_Update until the delay runs out.
            m_Delay_BeforeCombatAndTimeout -= Time.deltaTime * cGameTimer.mTimerMult_Generic;
            return;
        }
        

        //Update states and other shites
        if (m_State_Current != null) {
            Combat_Update();
        }
    }

    #endregion

}
