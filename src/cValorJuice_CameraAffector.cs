/*
 * Drives a shared camera shake and a timed camera zoom through one static instance that Awake
 * registers and OnDestroy clears, so the static methods do nothing or return zero when no instance
 * exists. Callers request a shake or zoom and later read the offsets through Shake_GetOffset and
 * Zoom_GetOffset. Each frame, Update advances the shaker and then the zoom state machine. The zoom
 * moves through zoomingToTarget, waitingAtTarget, zoomingFromTarget and back to inactive. The raw
 * zoom offset is then eased into the value that callers read.
 */
using UnityEngine;



public class cValorJuice_CameraAffector : MonoBehaviour
{
    public static cValorJuice_CameraAffector m_Instance;

    /// <summary>
    /// Stages of the zoom cycle, advanced in order by Zoom_GoToNextStage whenever the stage timer
    /// runs out.
    /// </summary>
    public enum zoomState
    {
        inactive,
        zoomingToTarget,
        waitingAtTarget,
        zoomingFromTarget
    };
    [Header("Zoom")]
    zoomState m_Zoom_State;
    const float ZOOM_SMOOTHINGLERP_SPEED = 14f;
    /// <summary>
    /// Raw offset computed from stage progress. m_Zoom_CurrentOffset_Actual eases toward it and is
    /// the only value exposed.
    /// </summary>
    float m_Zoom_CurrentOffset;
    float m_Zoom_CurrentOffset_Actual;
    float m_Zoom_TargetOffset;
    float m_Zoom_TimeToZoom_Current = 0.2f;
    /// <summary>
    /// Length of the current stage. It is swapped between the requested zoom time and wait time as
    /// the stages change.
    /// </summary>
    float m_Zoom_TimeToZoom_Max = 0.2f;
    float m_Zoom_TimeToZoom_RequestedZoomTime = 0.2f;
    float m_Zoom_TimeToZoom_RequestedWaitTime = 1f;

    [Header("Shake")]
    public cValorTool_VectorShaker m_Shaker = new cValorTool_VectorShaker();



    public void Awake()
    {
        m_Instance = this;

        m_Shaker.Init(transform);
    }



    public void OnDestroy()
    {
        // Only the registered instance clears the static, so destroying a second, unregistered
        // copy leaves the live one in place.
        if (m_Instance == this) m_Instance = null;
    }



    // --------------------------------------------------
    // Static.
    // --------------------------------------------------

    public static bool IsShaking()
    {
        if (m_Instance == null) return false;

        return m_Instance.m_Shaker.IsShaking();
    }

    public static void ResetFromCameraTeleport()
    {
        if (m_Instance == null) return;

        // Reset zoom.
        m_Instance.m_Zoom_TimeToZoom_Current = 0f;
        // The target offset is kept, but with both offsets at zero and the state inactive, the
        // next Zoom_Update has nothing to ease toward.
        m_Instance.m_Zoom_State = zoomState.inactive;
        m_Instance.m_Zoom_CurrentOffset = 0f;
        m_Instance.m_Zoom_CurrentOffset_Actual = 0f;

        // Reset shake.
        m_Instance.m_Shaker.ResetShake();
    }

    public static void Shake_Request(float magnitudeMultIn = 0.5f, float totalDuration = 0.3f)
    {
        if (m_Instance != null) m_Instance.m_Shaker.Shake_Request(magnitudeMultIn, totalDuration);
    }

    public static Vector3 Shake_GetOffset()
    {
        // Unity's bool conversion also treats a destroyed instance as missing here.
        if (!m_Instance) return Vector3.zero;

        return m_Instance.m_Shaker.Shake_GetOffset();
    }

    public static void Zoom_Request(float targetZoom = 0.5f, float timeToZoom = 0.2f, float timeToWait = 1f)
    {
        if (m_Instance != null) m_Instance.Zoom_Request_Instance(targetZoom, timeToZoom, timeToWait);
    }

    /// <summary>
    /// Restarts the cycle from zoomingToTarget whatever stage is running. The raw offset restarts
    /// from 0, while the eased value continues from where it was.
    /// </summary>
    void Zoom_Request_Instance(float targetZoom = 0.5f, float timeToZoom = 0.2f, float timeToWait = 1f)
    {
        m_Zoom_State = zoomState.zoomingToTarget;
        m_Zoom_TimeToZoom_RequestedZoomTime = timeToZoom;
        m_Zoom_TimeToZoom_RequestedWaitTime = timeToWait;
        m_Zoom_TimeToZoom_Max = timeToZoom;
        m_Zoom_TimeToZoom_Current = m_Zoom_TimeToZoom_Max;
        m_Zoom_TargetOffset = targetZoom;
    }

    public static float Zoom_GetOffset()
    {
        if (m_Instance != null) return m_Instance.m_Zoom_CurrentOffset_Actual;

        return 0f;
    }

    void Zoom_Update()
    {
        if (m_Zoom_State == zoomState.inactive)
        {
            // While inactive, the eased value keeps settling toward the raw offset. At 60 fps the
            // blend factor is about 0.233 per frame.
            m_Zoom_CurrentOffset_Actual = Mathf.Lerp(m_Zoom_CurrentOffset_Actual, m_Zoom_CurrentOffset, Time.deltaTime * ZOOM_SMOOTHINGLERP_SPEED);
            return;
        }

        m_Zoom_TimeToZoom_Current -= Time.deltaTime;

        // Time that overshoots zero is not carried into the next stage, because the new stage
        // restarts from its full length.
        if (m_Zoom_TimeToZoom_Current <= 0f)
        {
            Zoom_GoToNextStage();
        }
        
        if (m_Zoom_State == zoomState.zoomingToTarget)
        {
            // The timer counts down, so progress rises from 0 to 1. For example, with target 0.5
            // and a 0.2 s zoom, after 0.05 s the timer is 0.15 and progress is 0.25, giving an
            // offset of 0.125.
            m_Zoom_CurrentOffset = Mathf.Lerp(0f, m_Zoom_TargetOffset, 1f - (m_Zoom_TimeToZoom_Current / m_Zoom_TimeToZoom_Max));
        }
        else if (m_Zoom_State == zoomState.zoomingFromTarget)
        {
            // Mirror of the approach: the offset falls from the target back to 0 as the timer runs
            // out.
            m_Zoom_CurrentOffset = Mathf.Lerp(0f, m_Zoom_TargetOffset, m_Zoom_TimeToZoom_Current / m_Zoom_TimeToZoom_Max);
        }

        m_Zoom_CurrentOffset_Actual = Mathf.Lerp(m_Zoom_CurrentOffset_Actual, m_Zoom_CurrentOffset, Time.deltaTime * ZOOM_SMOOTHINGLERP_SPEED);
    }

    void Zoom_GoToNextStage()
    {
        if (m_Zoom_State == zoomState.zoomingToTarget)
        {
            m_Zoom_State = zoomState.waitingAtTarget;
            m_Zoom_TimeToZoom_Max = m_Zoom_TimeToZoom_RequestedWaitTime;
            m_Zoom_TimeToZoom_Current = m_Zoom_TimeToZoom_Max;
        }
        else if (m_Zoom_State == zoomState.waitingAtTarget)
        {
            m_Zoom_State = zoomState.zoomingFromTarget;
            m_Zoom_TimeToZoom_Max = m_Zoom_TimeToZoom_RequestedZoomTime;
            m_Zoom_TimeToZoom_Current = m_Zoom_TimeToZoom_Max;
            // Snaps to the exact target, because the waiting stage never updates the raw offset
            // and the approach may have stopped just short of it.
            m_Zoom_CurrentOffset = m_Zoom_TargetOffset;
        }
        else if (m_Zoom_State == zoomState.zoomingFromTarget)
        {
            m_Zoom_State = zoomState.inactive;
            m_Zoom_TimeToZoom_Current = 0f;
            m_Zoom_CurrentOffset = 0f;
        }
    }



    public void Update()
    {
        m_Shaker.Update();

        Zoom_Update();
    }
}
