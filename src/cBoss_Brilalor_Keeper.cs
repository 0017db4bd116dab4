/*
 * Drives a side-scrolling boss through a fixed loop of fight states, advanced on each state
 * timeout. It waits in WaitingForPlayer and opens the fight in Spawning. From there it cycles
 * through Spawning, an optional Shooting, ShootBolt, Resting and back to Spawning. A random choice
 * after Spawning decides whether Shooting is included.
 */
using UnityEngine;

public class cBoss_Brilalor_Keeper : cBoss_SideScrolling
{
    /// <summary>
    /// These values are passed to State_GetFromIndex as indices into the boss's states.
    /// </summary>
    public enum StateEnum
    {
        WaitingForPlayer = 0,
        Shooting = 1,  
        Resting = 2,
        Spawning = 3,
        ShootBolt = 4,
    }

    public void Awake()
    {
        base.Awake();

        // WaitingForPlayer is left out of the randomizable set, so only the four fight states are
        // listed.
        m_RandomizedState_Array = new int[]
        {
            (int)StateEnum.Shooting,
            (int)StateEnum.Resting,
            (int)StateEnum.Spawning,
            (int)StateEnum.ShootBolt,
        };

    }

    public override cBoss_SideScrolling_State State_GetDefaultState()
    {
        return State_GetFromIndex((int)StateEnum.WaitingForPlayer);    
    }

    public override cBoss_SideScrolling_State State_GetStartFightState()
    {
        return State_GetFromIndex((int)StateEnum.Spawning);
    }

    public override void State_PromoteToNextState_FromTimeout()
    {
        // With no current state, or while in WaitingForPlayer, a timeout changes nothing because
        // no branch matches.
        if (m_State_Current != null)
        {
            if (m_State_Current.m_StateIndexInArray == (int)StateEnum.Spawning)
            {
                // Spawning goes straight to ShootBolt or first to Shooting, which then leads to
                // ShootBolt.
                if (cUtil.randomBool() == true)
                    State_Set(State_GetFromIndex((int)StateEnum.ShootBolt));
                else
                    State_Set(State_GetFromIndex((int)StateEnum.Shooting));

                return;
            }


            if (m_State_Current.m_StateIndexInArray == (int)StateEnum.Shooting)
            {
                State_Set(State_GetFromIndex((int)StateEnum.ShootBolt));
                return;
            }


            if (m_State_Current.m_StateIndexInArray == (int)StateEnum.ShootBolt)
            {
                State_Set(State_GetFromIndex((int)StateEnum.Resting));
                return;
            }


            if (m_State_Current.m_StateIndexInArray == (int)StateEnum.Resting)
            {
                State_Set(State_GetFromIndex((int)StateEnum.Spawning));                
            }
        }
    }



}
