/*
 * Maps a remaining-time fraction to a linear rise-and-fall envelope. The curve peaks at
 * m_OverallMult after m_PeakPercent of the time has elapsed and is 0 at both ends.
 */
using UnityEngine;





[System.Serializable]
public class cValorTool_PercFadeInOut
{
    [Range(0.01f, 1f)]
    public float m_PeakPercent  = 0.2f;
    [Range(0f, 1f)]
    public float m_OverallMult  = 1f;



    public float Calc(float actualPercentIn)
    {
        // Convert percent so that it is normal at 0%, and ends at 100%.
        actualPercentIn = 1f - Mathf.Clamp(actualPercentIn, 0f, 1f);

        if (actualPercentIn <= m_PeakPercent)
        {
            // For example, with a peak of 0.2 and input 0.9, elapsed is 0.1 and the result is 0.5.
            return (actualPercentIn / m_PeakPercent) * m_OverallMult;
        }
        else
        {
            float adjustPeak = 1f - m_PeakPercent;
            // The value falls linearly from the peak to 0 as elapsed time goes from the peak to 1.
            return (adjustPeak - (actualPercentIn - m_PeakPercent)) / adjustPeak * m_OverallMult;
        }
    }
}
