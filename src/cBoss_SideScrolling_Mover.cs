using UnityEngine;
using System.Collections.Generic;
using System;

// CALC THE VECTOR ONCE brother

//This can be instantly switched in the middle of process to resolve
public class cBoss_SideScrolling_Mover : MonoBehaviour {

    #region attr pub

    public Rigidbody2D m_RigidBody2D;

    public float m_MovementBaseSpeed=1; //distance unit? Can be lower, when time is faster

    //For the movebt between target code, we must calc when it reaches it. It can start at or pass it
    const float MOVEMENTSPEED_BASESPEED = 15; //the speed timeframe pre second

    /// <summary>
    /// A node passed by this many units or more on an axis snaps that axis to the node.
    /// </summary>
    const float OVERSHOTDISTANCE = 5; //need to have a range, in time proper, we can't just 1 frame after: delta time is too inaccurate. If 5y of distance past the start+can still not find end target, a mistake has been made, so we'll just move start pos!

    const float NEARENOUGHDISTANCE = 0.2f; //move on to the next after this!

    public cBoss_SideScrolling m_Boss;

    #endregion

    #region attr priv

    [NonSerialized]
    public List<Transform> m_CurrentMovePath = new List<Transform>();

    [NonSerialized]
    bool m_EndReached = false;

    [NonSerialized]
    Vector3 m_PositionPrevious; //Used to check whether the target was passed

    [NonSerialized]
    Vector2 m_CurrentVelocity;
    #endregion

    #region functions core

    public bool IsComplete() {
        return m_EndReached;
    }


    public void Movement_SetMoving(Transform[] nodesIn) {
        m_EndReached = false;

        m_CurrentMovePath.Clear();

        if (nodesIn != null && nodesIn.Length >0) {

            // A single node becomes the target as given.
            if ( nodesIn.Length==1) {
                m_CurrentMovePath.Add(nodesIn[0]);
            } else if (Movement_IsCurrentlyAtEndOfPath(nodesIn)) {
                
                //Add it backwards
                for (int n = nodesIn.Length-2; n >=0 ; n--) {
                    m_CurrentMovePath.Add(nodesIn[n]);
                }
            } else {
                //Add it normally
                for (int n = 1; n < nodesIn.Length; n++) {
                    m_CurrentMovePath.Add(nodesIn[n]);
                }
            }
            Movement_MoveToNextNode(false);

        } else { //Stop moving

            //no nodes? Stop moving
            m_RigidBody2D.velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Are we closer to the END or to the current first element?
    /// </summary>
    /// <param name="nodesIn"></param>
    /// <returns></returns>
    private bool Movement_IsCurrentlyAtEndOfPath(Transform[] nodesIn) {
        // Only the two ends are compared; the middle nodes play no part.
        float startDist = (transform.position - nodesIn[0].position).magnitude;

        float endDist = (transform.position - nodesIn[nodesIn.Length - 1].position).magnitude;


        return (endDist < startDist);
    }

    private void Movement_MoveToNextNode(bool removeFirst) {
        //did previous, need to remove 1st element

        if (removeFirst && m_CurrentMovePath.Count > 0) {
            m_CurrentMovePath.RemoveAt(0);
        }

        if (m_CurrentMovePath.Count>0) {
            //There's still a node!

            Transform node = m_CurrentMovePath[0];
            // Velocity is fixed once for each node: with base speed 1 and multiplier 1 this is 15
            // units per second.
            m_CurrentVelocity = ((node.position - transform.position).normalized * m_MovementBaseSpeed * MOVEMENTSPEED_BASESPEED * m_Boss.m_State_Current.m_MovementSpeedMult);
            m_RigidBody2D.velocity = m_CurrentVelocity;

            // Kept so Update can tell from the sign change when the node is crossed on each axis.
            m_PositionPrevious = transform.position;

        } else {
            //This one is at end
            Movement_HandleEndEached();
        }
    }

    private void Movement_HandleEndEached() {
        m_EndReached = true;

        //no nodes? Stop moving
        m_RigidBody2D.velocity = Vector3.zero;
    }
    #endregion

    #region functions extra
    #endregion

    #region functions update

    public void Update() {
        if (m_EndReached) {
            return;
        }

        if (m_Boss != null && m_Boss.Death_IsDead()) {
            if (m_RigidBody2D!=null) {
                m_RigidBody2D.velocity = Vector2.zero;
            }

            return;
        }

        //Handle time stop?
        if (cGameTimer.mTimerMult_Generic==0) {
            if (m_RigidBody2D != null) {
                m_RigidBody2D.velocity = Vector2.zero;
            }
            return;
        }

        if (m_CurrentMovePath.Count<=0) {
            Movement_HandleEndEached();
            return;
        }





        //Function based onos, not gamesave!
        Vector3 velocityTemp = m_CurrentVelocity;

        Vector3 currentEndPos = m_CurrentMovePath[0].position;

        // Crossing the node on an axis stops motion on that axis only.
        if ( (m_PositionPrevious.x < currentEndPos.x && transform.position.x >= currentEndPos.x) ||
            (m_PositionPrevious.x > currentEndPos.x && transform.position.x <= currentEndPos.x)) {
            velocityTemp.x = 0;

            //Place dude directly there
            if (Mathf.Abs(currentEndPos.x - transform.position.x)>=OVERSHOTDISTANCE) {
                transform.position = new Vector3(currentEndPos.x, transform.position.y, transform.position.z);
            }
        }

        if ( (m_PositionPrevious.y < currentEndPos.y && transform.position.y  >= currentEndPos.y) ||
            (m_PositionPrevious.y > currentEndPos.y && transform.position.y <= currentEndPos.y ) ) {
            velocityTemp.y = 0;

            //Place dude directly there
            if (Mathf.Abs(currentEndPos.y - transform.position.y) >= OVERSHOTDISTANCE) {
                transform.position = new Vector3(transform.position.x, currentEndPos.y, transform.position.z);
            }
        }


        if (m_RigidBody2D!=null) m_RigidBody2D.velocity = velocityTemp;
        
        //OR Fallback method - target is close, so just peace out
        if ((transform.position - currentEndPos).magnitude <= NEARENOUGHDISTANCE || (velocityTemp.x==0 && velocityTemp.y==0)) {
            Movement_MoveToNextNode(true);
        }

    }
    #endregion

}
