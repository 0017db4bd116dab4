using UnityEngine;

/// <summary>
/// Child states pair up after an idle state at index 0: odd indexes move, the next even index
/// shoots.
/// </summary>
public class cBoss_Brilalor__Generic_Flying_MoveToAndShoot : cBoss_SideScrolling
{
    [Header("Generic Flying")]
    [Range(0,1)]
    public float m_MovingShoot_OnlyIfBelowHPPercent = 0.5f;
    
    public void Awake()
    {
        base.Awake();

        if (m_RandomisedStates_Overide == null || m_RandomisedStates_Overide.Length == 0)
        {
            // Default - assume states go 0 (Idle) 1 (Move_1) 2 (Shoot_1) 3 (Move_2) 4 (Shoot_2) 5 (Move_3) 6 (Shoot_3) etc.
            // This means all even states re Shoot states. The odd states are move states.
            int total = m_StateContainer.childCount;
            // Excludes the idle child; seven children give three move states 1, 3 and 5, and an
            // odd leftover is dropped.
            total -= 1;

            // Remove the IDLE state
            m_RandomizedState_Array = new int[total / 2];

            for (int n = 0; n < m_RandomizedState_Array.Length; n++)
            {
                m_RandomizedState_Array[n] = (1 + n * 2);
            }
        }
    }

    public override cBoss_SideScrolling_State State_GetDefaultState()
    {
        return State_GetFromIndex(0);    
    }

    /// <summary>
    /// Last move state entered, passed to the random pick so the boss does not repeat its previous
    /// move.
    /// </summary>
    int m_PreviousMoveToState = -1;

    public override cBoss_SideScrolling_State State_GetStartFightState()
    {
        m_PreviousMoveToState = 1;
        return State_GetFromIndex(1);
    }

    public override void State_PromoteToNextState_FromTimeout()
    {
        if (m_State_Current != null)
        {
            int state = m_State_Current.m_StateIndexInArray;

            // True for odd indexes, so a move is always followed by its paired shoot at index plus
            // one.
            if ( ((state - 1) % 2) == 0)
            {
                // Odd number, next up is the shoot
                State_Set(State_GetFromIndex(state + 1));
                return;
            }
            else
            {
                // Even number, Move to another random state
                State_Set(State_GetRandomState(m_PreviousMoveToState));
                m_PreviousMoveToState = m_State_Current.m_StateIndexInArray;
            }
        }
    }

}
