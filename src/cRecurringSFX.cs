/*
 * Every 0.9 to 1.2 seconds of time scaled by the game timer, this calls cUtil.checkChance with
 * m_ChanceePerSecond and, when it passes, plays the chosen sound at a volume picked between the
 * minimum and maximum multipliers.
 */
using UnityEngine;

public class cRecurringSFX : MonoBehaviour {
    public DBAudioSFX_SO.enumMisc m_SFX;
    public float m_ChanceePerSecond = 0.2f;

    [Range(0,1)]
    public float m_VolMult_Min = 0.2f;
    [Range(0,1)]
    public float m_VolMult_Max = 0.8f;
    public const float SFX_VOLUME_MULT = 1f;

    [System.NonSerialized]
    private float m_TimeLeft;
    public void Awake () {
        // The first roll also waits a random 0.9 to 1.2 s, so copies placed at the same moment do
        // not all roll together.
        m_TimeLeft = cUtil.randomFloat(0.9f, 1.2f);
	}
	
	// Update is called once per frame
	public void Update () {
        m_TimeLeft -= Time.deltaTime * cGameTimer.mTimerMult_Generic;
        if (m_TimeLeft <= 0) {
            m_TimeLeft = cUtil.randomFloat(0.9f, 1.2f);
            if (cUtil.checkChance(m_ChanceePerSecond)) {
                cAudioSFX.play(m_SFX, cUtil.randomFloat(m_VolMult_Min, m_VolMult_Max) * SFX_VOLUME_MULT);
            }
        }
	}
}
