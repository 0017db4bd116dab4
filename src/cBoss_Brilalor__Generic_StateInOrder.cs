/*
 * Drives a side-scrolling boss through states listed in m_States_Ordered, either in list order
 * with wraparound or at random. A state is identified by its transform's sibling index, and that
 * index is what State_GetFromIndex receives. m_Previous_StateIndex_InStatesArray tracks the
 * position in the list, not a sibling index.
 */
using UnityEngine;

public class cBoss_Brilalor__Generic_StateInOrder : cBoss_SideScrolling
{
    [Header("States")]
    public Transform m_State_Starting;
    public Transform [] m_States_Ordered;
    public bool m_AsRandom;

    public void Awake()
    {
        base.Awake();

        // Needs m_States_Ordered to be assigned. Each entry's sibling index becomes a randomizable
        // state.
        m_RandomizedState_Array = new int[m_States_Ordered.Length];

        for (int n = 0; n < m_States_Ordered.Length; n++)
            m_RandomizedState_Array[n] = m_States_Ordered[n].GetSiblingIndex();
    }

    public override cBoss_SideScrolling_State State_GetDefaultState()
    {
        return State_GetFromIndex(0);    
    }

    int m_Previous_StateIndex_InStatesArray = -1;

    public override cBoss_SideScrolling_State State_GetStartFightState()
    {
        for (int n = 0; n < m_States_Ordered.Length; n++)
        {
            // If the starting state is not listed, the previous position is kept. At first that is
            // -1, so the first timeout picks entry 0.
            if (m_State_Starting == m_States_Ordered[n])
            {
                m_Previous_StateIndex_InStatesArray = n;
                break;
            }
        }

        // Without a starting transform, the fight begins at sibling index 1.
        return State_GetFromIndex(m_State_Starting ? m_State_Starting.GetSiblingIndex() : 1);    
    }

    public override void State_PromoteToNextState_FromTimeout()
    {
        if (m_State_Current != null)
        {
            int state = m_State_Current.m_StateIndexInArray;

            if (m_AsRandom == true)
            {
                // Random mode does not advance the ordered position.
                State_Set(State_GetRandomState(state));
                return;
            }

            m_Previous_StateIndex_InStatesArray++;

            // Wraps around, so with three listed states the positions go 0, 1, 2, 0.
            if (m_Previous_StateIndex_InStatesArray >= m_States_Ordered.Length)
                m_Previous_StateIndex_InStatesArray = 0;

            State_Set(State_GetFromIndex(m_States_Ordered[m_Previous_StateIndex_InStatesArray].GetSiblingIndex()));
        }
    }

}
