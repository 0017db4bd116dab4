/*
 * Fades a laser sprite's alpha according to a three-state switch. inactive and idle fade to 0 and
 * then stop updating. shooting pulses between 0.5 and 1 by flipping the target each time the fade
 * arrives. The colour is a static white shared by every instance, and only its alpha is written
 * before it is assigned to the renderer.
 */
using System;
using UnityEngine;

public class c2DSideScroller_Turret_Laser : MonoBehaviour {
    [NonSerialized]
    private enumState m_CurrentState = enumState.inactive;
    private float m_ValMax = 0.0f;
    private float m_ValMin = 0.0f;
    public SpriteRenderer m_SpriteRenderer = null;
    public cPercChanger mPercChanger_Alpha = new cPercChanger(0.0f, 5f, 0.0f);
    private static Color m_WorkingColor = Color.white;
    public enum enumState :int {
        inactive =0,
        idle =1,
        shooting =2,
    }
    void Awake() {
        sync_Alpha();
    }

    public void SetState_IfNotInactive(enumState stateIn) {
        // Requests are ignored while inactive, so only SetState can bring the laser out of that
        // state.
        if ((m_CurrentState == stateIn) || (m_CurrentState == enumState.inactive)) {
            return;
        }
        SetState(stateIn);
    }
    public void SetState(enumState stateIn) {
        if (m_CurrentState == stateIn) {
            return;
        }
        m_CurrentState = stateIn;
        switch (stateIn) {
            case enumState.inactive: 
                m_ValMax = 0.0f;
                m_ValMin = 0.0f;
                break;
            case enumState.idle:
                m_ValMax = 0.0f;
                m_ValMin = 0.0f;
                break;
            case enumState.shooting:
                m_ValMax = 1.0f;
                m_ValMin = 0.5f;
                break;
        }
        // The fade always heads to the maximum first; in shooting it rises toward 1, and then
        // Update turns it back toward 0.5.
        mPercChanger_Alpha.setTarget( m_ValMax );
        sync_Alpha();
    }

    public void sync_Alpha() {
        m_WorkingColor.a = mPercChanger_Alpha.mCurrent;

        if (m_SpriteRenderer != null) {
            m_SpriteRenderer.color = m_WorkingColor;
        }
    }

    public void Update() {
        // Stops work once there is no pulse range and the alpha has reached it, for example in
        // idle after fading to 0.
        if ((m_ValMax == m_ValMin) && (mPercChanger_Alpha.mCurrent == m_ValMax)) {
            return;
        }

        if (mPercChanger_Alpha.updateLinear(Time.deltaTime)) {
            sync_Alpha();
        } else {
            // On arrival the target swaps between the two limits, so shooting cycles 1, 0.5, 1.
            mPercChanger_Alpha.setTarget( (mPercChanger_Alpha.mTarget == m_ValMax) ? m_ValMin : m_ValMax );
        }
    }
}
