/*
 * Moves an object back and forth along x or y around its starting position. A cPercChanger sweeps
 * between -1 and 1 at BASE_SPEED times m_SpeedMult, and its value times m_PositionRange gives the
 * offset. A range of 3 gives travel from -3 to +3.
 */
using System;
using UnityEngine;

public class cObjectMovement : MonoBehaviour {
    private const float BASE_SPEED = 0.06f;
    public bool m_Horizontal = true;
    [Range(0.1f, 4.0f)]
    public float m_SpeedMult = 1.0f;
    [Range(0.1f, 20.0f)]
    public float m_PositionRange = 3.0f;
    public bool m_AlwaysStartMoving_Forward = false;
    public bool m_AlwaysStartMoving_Backward = false;
    private Vector3 m_OriginalPosition;
    private cPercChanger m_PercChanger;
    
    void Awake() {
        m_OriginalPosition = transform.position;
        m_PercChanger = new cPercChanger(cUtil.randomFloat(-1.0f, 1.0f), BASE_SPEED * m_SpeedMult, 0.0f);
        // The value starts at 0. If both start flags are set, the backward one wins, because it is
        // applied last.
        m_PercChanger.setCurrent(0.0f);
        if (m_AlwaysStartMoving_Forward) {
            m_PercChanger.setCurrent(-0.2f);
            m_PercChanger.setTarget(1.0f);
        }
        if (m_AlwaysStartMoving_Backward) {
            m_PercChanger.setCurrent(0.2f);
            m_PercChanger.setTarget(-1.0f);
        }
    }

    public void Update() {
        // On arrival the target flips. Any target other than -1, including the random one given to
        // the constructor, is followed by -1.
        if (m_PercChanger.updateLinear(Time.deltaTime) == false) {
            if (m_PercChanger.mTarget == -1.0f) {
                m_PercChanger.setTarget(1.0f);
            } else {
                m_PercChanger.setTarget(-1.0f);
            }
        }

        Vector3 newPosition = m_OriginalPosition;
        if (m_Horizontal) {
            // Position is rebuilt from the stored origin each frame, so the offset never
            // accumulates.
            newPosition.x = newPosition.x + (m_PercChanger.mCurrent * m_PositionRange);
        } else {
            newPosition.y = newPosition.y + (m_PercChanger.mCurrent * m_PositionRange);
        }
        transform.position = newPosition;
    }
}
