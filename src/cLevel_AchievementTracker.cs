/*
 * Tracks whether the player healed during a level and grants a set achievement when the level
 * completes without any healing. The tracker registers itself as a static instance in Start.
 */
using UnityEngine;

public class cLevel_AchievementTracker : MonoBehaviour
{
    public static cLevel_AchievementTracker m_Instance;

    [System.NonSerialized]
    bool m_HasPlayerHealed = false;
    public DBAchievementTQ.enumAch m_AchievementIfCompletedWithoutHealing;
    
    // Use this for initialization
	public void Start ()
    {
        m_Instance = this;
	}

    public void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    #region Register Actions

    public static void setPlayerHasHealed()
    {
        // A heal reported while no tracker is registered is dropped.
        if (m_Instance != null)
        {
            m_Instance.m_HasPlayerHealed = true;
        }
    }
    #endregion

    
    public void ProcessLevelComplete()
    {
        if (m_HasPlayerHealed == false)
        {
            // Each new tracker starts with the flag false, so healing is counted only from when
            // this tracker registered.
            DBAchievement.requestProcess(m_AchievementIfCompletedWithoutHealing);
        }
    }
}
