/*
 * Drives a particle system and a trail renderer from the base class's play, reset and update
 * hooks. Awake hides both: the particles are stopped and cleared, and the trail's width is zeroed
 * after its original time and width are saved. Play starts the particles. Reset stops them,
 * clearing them at once only when immediately is true, and clears the trail. Each update scales
 * the trail's width and time by m_CurrentPercentage_1AtStart, so 0.5 halves both.
 */
using UnityEngine;

public class cValorJuice : cValorJuice___BaseClass
{
    [Header("Visual Effects")]
    public ParticleSystem m_Particle;
        public TrailRenderer m_TrailRenderer;
        /// <summary>
        /// These are captured once in Awake and act as the full-size values; later changes to the
        /// renderer's settings are overwritten by the next update.
        /// </summary>
        private float m_TrailRenderer_OriginalTime;
    private float m_TrailRenderer_OriginalWidthMult = 1.0f;


    public void Awake()
    {
        base.Awake();

        if (m_Particle != null)
            { m_Particle.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear); }
        if (m_TrailRenderer != null)
        {
            m_TrailRenderer_OriginalTime = m_TrailRenderer.time;
                m_TrailRenderer_OriginalWidthMult = m_TrailRenderer.widthMultiplier;
                m_TrailRenderer.widthMultiplier = 0;
            m_TrailRenderer.Clear();
        }
    }

    protected override void Sync_FromPlay()
    {
        if (m_Particle != null)
            { m_Particle.Play(); }

        base.Sync_FromPlay();
    }

    //Cancel, Resets
    protected override void Sync_FromReset(bool immediately)
    {
        if (m_Particle != null)
            { m_Particle.Stop(true, ((immediately) ? (ParticleSystemStopBehavior.StopEmittingAndClear) : (ParticleSystemStopBehavior.StopEmitting))); }

        if (m_TrailRenderer != null)
            { m_TrailRenderer.Clear(); }

        base.Sync_FromReset(immediately);
    }


    protected override void Sync_FromUpdate()
    {
        if (m_TrailRenderer != null)
            {
                // Scales from the saved originals rather than from the current values, so the
                // scaling does not compound from frame to frame.
                m_TrailRenderer.widthMultiplier = m_TrailRenderer_OriginalWidthMult * m_CurrentPercentage_1AtStart;
                m_TrailRenderer.time = m_TrailRenderer_OriginalTime * m_CurrentPercentage_1AtStart;
            }

        base.Sync_FromUpdate();
    }





}
