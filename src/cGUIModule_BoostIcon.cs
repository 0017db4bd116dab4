/*
 * Fades a boost indicator in or out and plays an effect when its state flips.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cGUIModule_BoostIcon : MonoBehaviour
{
	public cGUIModule_CanvasGroupFader m_CanvasFader;

	public cValorJuice_UI m_ValorJuice_Used;
	public cValorJuice_UI m_ValorJuice_Replenished;

	private bool m_HasBeenSetYet;
	private bool m_PrevVal;

	public void SetFromBool(bool valIn, bool immediately)
	{
		m_CanvasFader.requestFromBool(valIn, immediately, 1f, 0f);

		// Effects play only on an animated change after the first call. false→true plays
		// Replenished; true→false plays Used.
		if (m_PrevVal != valIn && m_HasBeenSetYet && !immediately)
		{
			if (m_PrevVal == false && m_ValorJuice_Replenished != null)
				m_ValorJuice_Replenished.Play();
			else if (m_PrevVal == true && m_ValorJuice_Used != null)
				m_ValorJuice_Used.Play();
		}

		m_HasBeenSetYet = true;
		m_PrevVal = valIn;
	}
}
