/*
 * Holds the settings for one phase of a side-scrolling boss and runs that phase's timeout. Init
 * must run first, because Activate and IsActive both rely on the linked boss, and Activate uses it
 * without a null check. Activate restarts the timer and applies the phase's animation, juice,
 * movement path and camera follow target setting. Update runs on every state component, but only
 * the state the boss holds as current goes on. It then either waits for the movement path to
 * finish or counts down the timer, and asks the boss to promote to its next state when that ends.
 */
using System;
using UnityEngine;


public class cBoss_SideScrolling_State : MonoBehaviour {

    //---------------------------------------------------
    //Authoring
    //---------------------------
    [System.NonSerialized]
    public cBoss_SideScrolling m_LinkedBoss;
    [System.NonSerialized]
    public int m_StateIndexInArray = 0;



    [Header("Stats")]
    public float m_DelayBeforeCombatAndTimeout = 0.0f;
    [Header("Combat")]
    public float m_Missle_ChanceMult = 1.0f;
    public bool m_CanTakeDamage = false;

    [Header("Anim")]
    public string m_AnimName;

    public bool m_Missle_SpawnAtAllTransforms = false;
    public Transform[] m_Missle_PositionSource_Array;
    public cMissleSpawner[] m_MissleSpawner_Array;


    [Header("Next State")]
    public float m_StateTimeout_Duration;
    /// <summary>
    /// Runtime countdown for the current activation. Activate resets it to m_StateTimeout_Duration
    /// and Update lowers it.
    /// </summary>
    float m_StateTimeout_TimeLeft;
    public bool m_CanBeActiveInRandomMode = true; //the boss's automatic random fill picks only these

    
    [Header("Juice")]
    public cValorJuice m_JuiceOnStateStart;

    public float m_MovementSpeedMult = 1.0f;


    [Header("Autoflip")]
    public bool m_Autoflip_VelocityTakesPriority = true;

    [Header("Movement Path")]
    public bool m_Movement_UseMovementInsteadOfDelayAsTimeout = false;
    public Transform[] m_MovementPathPositions;


    [Header("Direction")]
    public bool m_OverrideDirection = false;
    public Vector2 m_Direction = Vector2.up;

    [Header("Camera Follow target")]
    public bool m_CameraFollowTargetEnabled = true;


    //---------------------------------------------------
    //F U N C T I O N S:


    //---------------------------
    public void Init( cBoss_SideScrolling linkedBoss, int stateIndexIn ) {
        m_LinkedBoss = linkedBoss;
        m_StateIndexInArray = stateIndexIn;
    }

    //---------------------------
    public bool IsActive() { return m_LinkedBoss != null && m_LinkedBoss.m_State_Current == this; }
    //---------------------------
    public void Activate() {
        // Because the timer is reset here, re-entering the state always gives the full duration
        // again instead of resuming a partly used timer.
        m_StateTimeout_TimeLeft = m_StateTimeout_Duration;
        //main timeout for the new state is calculated at time of activation.

        //anim
        if ( !string.IsNullOrEmpty( m_AnimName ) ) {
            m_LinkedBoss.m_SpineHelper.play( m_AnimName );
        }

        //juice
        if (m_JuiceOnStateStart != null) {
            m_JuiceOnStateStart.Play();
        }

        //movement
        if ( m_MovementPathPositions != null && m_MovementPathPositions.Length > 0 && m_LinkedBoss.m_Movement != null ) {
            // The path is handed over only when it has at least one point and the boss has a
            // movement component; otherwise no movement call is made.
            m_LinkedBoss.m_Movement.Movement_SetMoving( m_MovementPathPositions );
        }


        //camera follow
        if (m_LinkedBoss.m_CamFollowTarget != null) {
            // SetActive is called only when the active flag would change, so a state that keeps
            // the current setting leaves the target untouched.
            if (m_LinkedBoss.m_CamFollowTarget.gameObject.activeSelf != m_CameraFollowTargetEnabled) {
                m_LinkedBoss.m_CamFollowTarget.gameObject.SetActive(m_CameraFollowTargetEnabled);
            }
        }
    }

    //---------------------------
    public void Dectivate() {
    }

    //---------------------------
    public void Update() {
        // Every state component receives Update, and only the one the boss holds as current
        // continues past this check.
        if ( !IsActive() ) { return; }


        // A dead boss stops all timeout handling, so no promotion happens after death.
        if ( m_LinkedBoss == null || m_LinkedBoss.Death_IsDead() ) { return; }


        //---------------------------
        //check for next-state timeout
        if ( m_LinkedBoss.isDelayingBeforeCombatAndTimeout() == false ) {


            // The movement branch needs the flag, a non-null path array and a movement component.
            // A non-null but empty path array still takes this branch, even though Activate
            // started no movement for it.
            if ( m_Movement_UseMovementInsteadOfDelayAsTimeout && m_MovementPathPositions != null && m_LinkedBoss.m_Movement != null ) {
                if ( m_LinkedBoss.m_Movement.IsComplete() ) { //required because it IS complete on series complete AND soft stop.
                    m_LinkedBoss.State_PromoteToNextState_FromTimeout();
                }
            } else {
                if ( m_StateTimeout_Duration > 0 ) { //if m_StateTimeout_Duration is 0 or below, the state never times out
                    // The countdown is scaled by the game timer multiplier. For example, at 60 fps
                    // with a multiplier of 0.5, each frame removes about 0.0083, so a duration of
                    // 3 lasts about 6 seconds.
                    m_StateTimeout_TimeLeft -= Time.deltaTime * cGameTimer.mTimerMult_Generic;
                    // The timer is not reset here, so if the boss leaves this state current, the
                    // promotion call repeats on every later frame.
                    if ( m_StateTimeout_TimeLeft <= 0 ) {
                        m_LinkedBoss.State_PromoteToNextState_FromTimeout();
                    }
                }
            }
        }
    }
}
