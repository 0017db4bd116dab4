/*
 * Produces a decaying random jitter in the XY plane. Init must run first to pick the transform and
 * record its resting local position. A shake request splits the duration into 0.03 s iterations,
 * and each iteration picks a random target whose range shrinks with the iterations left. The
 * offset interpolates from the previous target to the current one. Update must be called every
 * frame to advance the shake and, when enabled, write the offset onto the transform's local
 * position.
 */
using UnityEngine;





[System.Serializable]
public class cValorTool_VectorShaker
{
    public Transform m_Behaviour_AutoSetTransform;
    public bool m_Behaviour_AutoSetTransformPosition = true;

    public float m_Shake_MaxRadiusSize = 0.6f;
    float m_Shake_CurrentIteration_TimeMax = 0.03f;
    int m_Shake_IterationsMax = 1;

    bool m_Shake_Active;
    float m_Shake_CurrentMagnitude;
    float m_Shake_CurrentIteration_TimeLeft;
    int m_Shake_IterationsLeft;
    Vector3 m_Original_LocalPosition;
    Vector3 m_Shake_CurrentIteration_Target;
    Vector3 m_Shake_CurrentIteration_PreviousTarget = Vector3.zero;


    public void Init(Transform t)
    {
        if (m_Behaviour_AutoSetTransform == null) m_Behaviour_AutoSetTransform = t;
        // The resting position is captured only once. Resets and shakes return to this position
        // even if the transform is later moved elsewhere.
        m_Original_LocalPosition = m_Behaviour_AutoSetTransform.localPosition;
    }

    public void ResetShake()
    {
        m_Shake_CurrentIteration_PreviousTarget = Vector3.zero;
        m_Shake_CurrentIteration_Target = Vector3.zero;
        m_Shake_Active = false;

        // Reset back.
        if (m_Behaviour_AutoSetTransformPosition)
        {
            m_Behaviour_AutoSetTransform.localPosition = m_Original_LocalPosition;
        }
    }

    public bool IsShaking()
    {
        return m_Shake_Active;
    }



    public Vector3 Shake_GetOffset()
    {
        if (!m_Shake_Active) return Vector3.zero;

        return Vector3.Lerp(m_Shake_CurrentIteration_PreviousTarget, m_Shake_CurrentIteration_Target, 1f - (m_Shake_CurrentIteration_TimeLeft / m_Shake_CurrentIteration_TimeMax));
    }

    public void Shake_Request(float magnitudeMultIn = 0.5f, float totalDuration = 0.3f)
    {
        // Apply to values.
        m_Shake_IterationsMax = Mathf.Max((int)(totalDuration / m_Shake_CurrentIteration_TimeMax), 2);
        m_Shake_IterationsLeft = m_Shake_IterationsMax;
        // Input is clamped to between 0.1 and 1. The default radius of 0.6 with a multiplier of
        // 0.5 gives 0.3.
        m_Shake_CurrentMagnitude = m_Shake_MaxRadiusSize * Mathf.Clamp(magnitudeMultIn, 0.1f, 1f);
        m_Shake_Active = true;
        Shake_SetNextTarget();
    }

    void Shake_SetNextTarget()
    {
        // Get new iteration info.
        m_Shake_CurrentIteration_TimeLeft = m_Shake_CurrentIteration_TimeMax;
        // Each move starts from the last target, so the motion stays continuous.
        m_Shake_CurrentIteration_PreviousTarget = m_Shake_CurrentIteration_Target;

        // Generate target.
        if (m_Shake_IterationsLeft <= 1)
        {
            m_Shake_CurrentIteration_Target = Vector3.zero;
            return;
        }

        // Range shrinks linearly. For example, with 10 iterations in total and 5 left, the
        // magnitude halves.
        float magnitude = m_Shake_CurrentMagnitude * ((float)m_Shake_IterationsLeft / (float)m_Shake_IterationsMax);
        m_Shake_CurrentIteration_Target = new Vector3(Random.Range(-magnitude, magnitude), Random.Range(-magnitude, magnitude), 0f);
    }

    void Shake_Update()
    {
        if (m_Shake_Active)
        {
            m_Shake_CurrentIteration_TimeLeft -= Time.deltaTime;

            if (m_Shake_CurrentIteration_TimeLeft <= 0f)
            {
                m_Shake_IterationsLeft--;

                if (m_Shake_IterationsLeft <= 0)
                {
                    m_Shake_Active = false;
                    m_Shake_CurrentIteration_PreviousTarget = Vector3.zero;
                }
                else
                {
                    // Go to next target.
                    Shake_SetNextTarget();
                }
            }

            if (m_Behaviour_AutoSetTransformPosition)
            {
                // This also runs on the frame the shake ends. With the shake inactive the offset
                // is zero, which puts the transform back at rest.
                m_Behaviour_AutoSetTransform.localPosition = m_Original_LocalPosition + Shake_GetOffset();
            }
        }
    }



    public void Update()
    {
        Shake_Update();
    }
}
