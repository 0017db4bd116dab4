/*
 * A configurable feedback effect. Play starts a countdown, plays a sound and fires the one-shot
 * parts through Sync_FromPlay: a camera shake or zoom, an object shake and slow motion. While the
 * effect plays, Update turns the remaining time into a fraction that falls from 1 to 0.
 * Sync_FromUpdate uses that fraction to drive post-processing weight, object shake, scale and
 * rotation. When time runs out, Sync_FromReset(false) restores state and the completion actions
 * run. Stop_ForceImmediately restores state without running those actions. Subclasses hook in by
 * overriding the three virtual Sync methods.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;





public class cValorJuice___BaseClass : MonoBehaviour
{
    // --------------------------------------------------------------------------------
    // Behaviour.
    // --------------------------------------------------------------------------------
    [Header("Behaviour")]
    public float    m_DurationSeconds    = 0.2f;
    public float    m_SFX_VolumeMult     = 1f;
    float           m_DurationSeconds_CurrentRemaining;
    /// <summary>
    /// Remaining time divided by total duration: 1 at Play and 0 at the end. Every curve reads this
    /// value.
    /// </summary>
    protected float m_CurrentPercentage_1AtStart;
    protected bool  m_IsPlaying;

    [Header("SFX")]
    public DBAudioSFX_SO.enumJuice m_SFX;

    [Header("Post Processing")]
    public PostProcessVolume    m_PostProcess_Volume;
    public cValorTool_PercFadeInOut m_PostProcess_PeakPerc = new cValorTool_PercFadeInOut();

    [Header("Camera - Shake")]
    public bool         m_Camera_Shake;
    [Range(0.1f, 1.1f)]
    public float        m_Camera_Shake_MagnitudeMult    = 0.5f;
    [Range(0.2f, 3f)]
    public float        m_Camera_Shake_DurationSeconds  = 0.24f;

    [Header("Camera - Zoom")]
    public bool         m_Camera_Zoom;
    public float        m_Camera_Zoom_TargetOffset      = 0.5f;
    public float        m_Camera_Zoom_TimeToZoom        = 0.1f;
    public float        m_Camera_Zoom_TimeToWait;

    [Header("Object - Shake")]
    public bool m_Object_Shake;
    [Range(0.1f, 1.1f)]
    public float m_Object_Shake_MagnitudeMult = 0.5f;
    [Range(0.2f, 3f)]
    public float m_Object_Shake_DurationSeconds = 0.24f;
    public cValorTool_VectorShaker m_Shaker_Object = new cValorTool_VectorShaker();

    [Header("Object - Scale")]
    public bool         m_Object_Scale;
    public Vector3      m_Object_Scale_OriginalScale;
    public Vector3      m_Object_Scale_TargetScale      = new Vector3(0.96f, 0.96f, 0.96f);
    public cValorTool_PercFadeInOut
                        m_Object_Scale_PeakPerc         = new cValorTool_PercFadeInOut();
    public Transform    m_Object_Scale_TransformOverride;

    [Header("Object - Rotate")]
    const float         ROTATE_BASE_SPEED = 0.2f;
    public bool         m_Object_Rotate;
    public float        m_RotateSpeedMult = 1f;
    float               m_AngleRadians;

    [Header("Slow Mo")]
    public bool m_SlowMo;
    public float m_SlowMo_TargetTimeScale = 0.5f;

    [Header("Action")]
    public cScriptableAction[] m_ActionOnComplete;





    public void Awake()
    {
        // Post-processing.
        if (m_PostProcess_Volume != null) m_PostProcess_Volume.weight = 0;

        // Init shaker.
        m_Shaker_Object.Init(transform);

        if (m_Object_Scale)
        {
            // Scale defaults to this object's own transform when no override is given. The scale
            // is captured here so a reset can restore it.
            if (m_Object_Scale_TransformOverride == null) m_Object_Scale_TransformOverride = transform;
            m_Object_Scale_OriginalScale = m_Object_Scale_TransformOverride.localScale;
        }
    }
    


    public void Play()
    {
        m_DurationSeconds_CurrentRemaining = m_DurationSeconds;
        m_CurrentPercentage_1AtStart = 1f;
        m_IsPlaying = true;

        // Sound.
        cAudioSFX.play(m_SFX, m_SFX_VolumeMult);

        // Runs after the timer and flags are set, so the hooks see a percentage of 1.
        Sync_FromPlay();
    }

    public void Stop_ForceImmediately()
    {
        m_DurationSeconds_CurrentRemaining = 0f;
        m_CurrentPercentage_1AtStart = 0f;
        m_IsPlaying = false;

        Sync_FromReset(true);
    }





    protected virtual void Sync_FromPlay()
    {
        // Post-processing.
        if (m_PostProcess_Volume != null)
        {
            // At a percentage of 1, Calc reports zero elapsed, so the volume starts at weight 0.
            m_PostProcess_Volume.weight = m_PostProcess_PeakPerc.Calc(m_CurrentPercentage_1AtStart);
        }

        // Camera.
        if (m_Camera_Shake) cValorJuice_CameraAffector.Shake_Request(m_Camera_Shake_MagnitudeMult, m_Camera_Shake_DurationSeconds);
        // Requests go through the camera affector's static instance and are ignored when none
        // exists.
        if (m_Camera_Zoom) cValorJuice_CameraAffector.Zoom_Request(m_Camera_Zoom_TargetOffset, m_Camera_Zoom_TimeToZoom, m_Camera_Zoom_TimeToWait);

        // Object - Shake.
        if (m_Object_Shake)
        {
            m_Shaker_Object.Shake_Request(m_Object_Shake_MagnitudeMult, m_Object_Shake_DurationSeconds);
        }

        // Slow mo.
        if (m_SlowMo)
        {
            // Time.deltaTime scales with timeScale, so slow motion also stretches this effect's
            // own countdown.
            Time.timeScale = m_SlowMo_TargetTimeScale;
        }
    }

    protected virtual void Sync_FromReset(bool immediately)
    {
        // Post-processing.
        if (m_PostProcess_Volume != null)
        {
            // Calc(0) means fully elapsed, which returns 0 and switches the volume off.
            m_PostProcess_Volume.weight = m_PostProcess_PeakPerc.Calc(0f);
        }

        // Object - Shake.
        if (m_Object_Shake)
        {
            // Both a forced stop and a natural finish snap the shake back, since the shaker is
            // no longer updated once playing stops.
            m_Shaker_Object.ResetShake();
        }

        // Object - Scale.
        if (m_Object_Scale) m_Object_Scale_TransformOverride.localScale = m_Object_Scale_OriginalScale;

        // Slow mo.
        if (m_SlowMo) Time.timeScale = 1f;
    }

    protected virtual void Sync_FromUpdate()
    {
        // Post-processing.
        if (m_PostProcess_Volume != null)
        {
            float t = m_PostProcess_PeakPerc.Calc(m_CurrentPercentage_1AtStart);
            // Smoothstep eases both ends of the fade curve. For example, 0.5 stays 0.5 and 0.25
            // becomes 0.15625.
            t = t * t * (3f - 2f * t);

            m_PostProcess_Volume.weight = Mathf.Lerp(0f, 1f, t);
        }

        // Object - Shaker.
        if (m_Object_Shake)
        {
            m_Shaker_Object.Update();
        }

        // Object - Scale.
        if (m_Object_Scale)
        {
            // With the default peak of 0.2, the full target scale is reached once 20% of the
            // duration has elapsed. The scale then returns to the original by the end.
            m_Object_Scale_TransformOverride.localScale = Vector3.Lerp(m_Object_Scale_OriginalScale, m_Object_Scale_TargetScale, m_Object_Scale_PeakPerc.Calc(m_CurrentPercentage_1AtStart));
        }

        // Object - Rotate.
        if (m_Object_Rotate)
        {
            // The angle grows per frame by the game timer multiplier rather than by deltaTime. It
            // is never reset, so each Play continues from the last angle.
            m_AngleRadians += m_RotateSpeedMult * ROTATE_BASE_SPEED * cGameTimer.mTimerMult_Generic;
            transform.rotation = Quaternion.AngleAxis((m_AngleRadians * Mathf.Rad2Deg), Vector3.forward);
        }
    }



    void Update()
    {
        if (m_IsPlaying)
        {
            m_DurationSeconds_CurrentRemaining -= Time.deltaTime;

            if (m_DurationSeconds_CurrentRemaining <= 0f)
            {
                m_DurationSeconds_CurrentRemaining = 0f;
                m_IsPlaying = false;

                // The final frame skips Sync_FromUpdate and restores state instead.
                Sync_FromReset(false);

                // Action.
                if (m_ActionOnComplete != null)
                {
                    for (int i0=0; i0 < m_ActionOnComplete.Length; i0++)
                    {
                        // Actions run in array order, and only on a natural finish.
                        m_ActionOnComplete[i0].process();
                    }
                }

                return;
            }

            // For example, a 0.2 s duration with 0.05 s remaining gives 0.25.
            m_CurrentPercentage_1AtStart = m_DurationSeconds_CurrentRemaining / m_DurationSeconds;

            Sync_FromUpdate();
        }
    }
}
