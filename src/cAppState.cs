/*
 * Base class for app states: subclasses override the two init hooks, and updateManual, once
 * m_IsReady is set, counts down two one-shot timers from scaled frame time so that
 * m_IsWithin250msOfLoading and m_IsWithin1000msOfLoading turn false 0.25 s and 1 s after
 * readiness.
 */
using UnityEngine;

public class cAppState : MonoBehaviour {
    private float m_IsWithin250msOfLoading_TimeLeft = 0.25f;
    [System.NonSerialized]
    public bool m_IsWithin250msOfLoading = true;

    private float m_IsWithin1000msOfLoading_TimeLeft = 1f;
    [System.NonSerialized]
    public bool m_IsWithin1000msOfLoading = true;

    [System.NonSerialized]
    public bool m_IsReady = false;

    public virtual void init_BeforeCameraReady() {
    }
    public virtual void init_StartAndLoadNowEverythingIsReady() {
    }
    public virtual void updateManual() {
        // Nothing counts down before m_IsReady, so both flags stay true however long loading
        // takes.
        if (m_IsReady) {
            if (m_IsWithin250msOfLoading) {
                m_IsWithin250msOfLoading_TimeLeft -= Time.deltaTime;
                if (m_IsWithin250msOfLoading_TimeLeft <= 0) {
                    m_IsWithin250msOfLoading = false;
                }
            }
            if (m_IsWithin1000msOfLoading) {
                m_IsWithin1000msOfLoading_TimeLeft -= Time.deltaTime;
                if (m_IsWithin1000msOfLoading_TimeLeft <= 0) {
                    m_IsWithin1000msOfLoading = false;
                }
            }
        }
    }
}
