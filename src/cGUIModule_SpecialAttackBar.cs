/*
 * Shows the charge bar for a special attack, fed through Sync as a 0–1 value. When the charge
 * reaches full, it switches on a group of ready graphics, plays a sound and plays an optional
 * juice effect. It deactivates itself in Start when there is no current level or the level is
 * top-down.
 */
using UnityEngine;

public class cGUIModule_SpecialAttackBar : MonoBehaviour
{
    public cGUIModule_ProgressBar_Juiced m_Bar;
    public GameObject[] m_ActiveGraphics;
    public DBAudioSFX_SO.enumMisc m_SFX_OnReady;
    public cValorJuice m_Juice_OnReady;
    

    public void Start()
    {
        if ((cLevelManager.mCurrentLevelData == null) || (cLevelManager.mCurrentLevelData.isTopdown()))
        {
            gameObject.SetActive(false);
        }
        else
        {
            if (m_Bar)
            {
                // Starts empty, with no animation, and with the ready graphics hidden.
                m_Bar.Set(0.0f, 1.0f, true);
            }
            SetActiveGraphicsVisible(false);
        }
    }
    private void SetActiveGraphicsVisible(bool valIn)
    {
        for (int i = 0; i < m_ActiveGraphics.Length; i++)
        {
            if (m_ActiveGraphics[i])
            {
                m_ActiveGraphics[i].SetActive(valIn);
            }
        }
    }

    public void Sync(float valIn)
    {
        if (m_Bar)
        {
            m_Bar.Set(valIn, 1.0f, false);
        }

        // The first entry of m_ActiveGraphics stands for the state of the whole group, and
        // m_ActiveGraphics needs at least one element. Comparing that entry's activeSelf makes the
        // sound and the effect fire only on the change into ready, not on every call. If that
        // entry is null, nothing is toggled.
        bool isReady = valIn >= 1.0f;
        if (m_ActiveGraphics[0] != null)
        {
            if (m_ActiveGraphics[0].activeSelf != isReady)
            {
                SetActiveGraphicsVisible(isReady);
                if (isReady)
                {
                    cAudioSFX.play(m_SFX_OnReady, 1.0f);
                    if (m_Juice_OnReady)
                    {
                        m_Juice_OnReady.Play();
                    }
                }
            }
        }
    }
}
