/*
 * Drives a flying side-scrolling boss that alternates between shooting in place and moving. After
 * each Waiting_And_Shooting timeout it moves. It shoots while moving only once its health has
 * fallen to the configured fraction. Every move, and the optional MoveToToStart opening, returns
 * to Waiting_And_Shooting.
 */
using UnityEngine;

public class cBoss_Brilalor__Generic_Flying : cBoss_SideScrolling
{
    public enum StateEnum
    {
        WaitingForPlayer = 0,
        Waiting_And_Shooting = 1,
        Moving_No_Shooting = 2,
        Moving_Shooting = 3,
        MoveToToStart = 4,
    }
    
    [Header("Generic Flying")]
    [Range(0,1)]
    public float m_MovingShoot_OnlyIfBelowHPPercent = 0.5f;
    /// <summary>
    /// When set, the fight opens with MoveToToStart instead of going straight to
    /// Waiting_And_Shooting.
    /// </summary>
    public bool m_MoveToToStart;

    public void Awake()
    {
        base.Awake();

        // WaitingForPlayer and MoveToToStart are left out of the randomizable set.
        m_RandomizedState_Array = new int[]
        {
            (int)StateEnum.Waiting_And_Shooting,
            (int)StateEnum.Moving_No_Shooting,
            (int)StateEnum.Moving_Shooting,
        };

    }

    public override cBoss_SideScrolling_State State_GetDefaultState()
    {
        return State_GetFromIndex((int)StateEnum.WaitingForPlayer);    
    }

    public override cBoss_SideScrolling_State State_GetStartFightState()
    {
        return State_GetFromIndex(m_MoveToToStart == true ? (int)StateEnum.MoveToToStart : (int)StateEnum.Waiting_And_Shooting);
    }



    public override void State_PromoteToNextState_FromTimeout()
    {
        if (m_State_Current != null)
        {
            // Casts the index straight back to the enum, so an index matching none of the branches
            // leaves the state unchanged.
            StateEnum state = (StateEnum) m_State_Current.m_StateIndexInArray;

            if (state == StateEnum.MoveToToStart)
            {
                State_Set(State_GetFromIndex((int)StateEnum.Waiting_And_Shooting));
                return;
            }

            if (state == StateEnum.Waiting_And_Shooting)
            {
                if (GetCurrentHPPercent() <= m_MovingShoot_OnlyIfBelowHPPercent)
                    State_Set(State_GetFromIndex((int)StateEnum.Moving_Shooting));
                else
                    State_Set(State_GetFromIndex((int)StateEnum.Moving_No_Shooting));
                return;
            }

            
            if (state == StateEnum.Moving_No_Shooting)
            {
                State_Set(State_GetFromIndex((int)StateEnum.Waiting_And_Shooting));
                return;
            }


            if (state == StateEnum.Moving_Shooting)
            {
                State_Set(State_GetFromIndex((int)StateEnum.Waiting_And_Shooting));                
            }
        }
    }

}
