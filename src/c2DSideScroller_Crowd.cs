/*
 * Pulses a glow color between two colors each frame and passes it to the cAllShaderHelper on the
 * same object.
 */
using UnityEngine;

public class c2DSideScroller_Crowd : MonoBehaviour
{
	public float			m_LerpSpeed = 1;
	public Color			m_Glow_1;
	public Color			m_Glow_2;
	
	[System.NonSerialized]
	private cPercChanger	m_PercChanger = new cPercChanger(0,1,0);
	
	public cAllShaderHelper	m_AllInOne;
	private cColor			col;
	
	void	Awake()
	{
		m_PercChanger.mSpeed = m_LerpSpeed;
		col = new cColor(1,1,1,1);
		m_AllInOne = GetComponent<cAllShaderHelper>();
	}

	public void Update()
	{
		if (!m_PercChanger.updateLinear(Time.deltaTime))
		{
			// When updateLinear returns false, the target flips to the other end, so the lerp runs
			// back and forth.
			m_PercChanger.setTarget(m_PercChanger.mTarget == 0 ? 1 : 0);
		}

		col.mColor = Color.Lerp(m_Glow_1, m_Glow_2, m_PercChanger.mCurrent);
		m_AllInOne.setGlow(col);
	}
}
