/*
 * Animates a two-layer UI bar: a main image that moves toward each new fill fraction right away,
 * and a faint back image that follows only after a delay, which leaves a trailing band between the
 * two. Set turns a value/max pair into a 0–1 fraction and passes it to two cPercChanger instances
 * created in Awake, so Awake must run before Set or Update. Update advances both changers each
 * frame. Sync then writes fill amounts or, in mask mode, positions between two anchor transforms,
 * plus a color blended from the empty color to the full color.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class cGUIModule_ProgressBar_Juiced : MonoBehaviour
{
	/// <summary>
	/// Base speeds, multiplied by the inspector multipliers in Awake. Changing those multipliers
	/// after Awake does not reach the changers.
	/// </summary>
	private const float SPEEDMULT_MAIN = 2.2f;
	private const float SPEEDMULT_BACK = 1.8f;

	public UnityEngine.UI.Image m_Image_Main;
	public UnityEngine.UI.Image m_Image_Back;

	public bool m_FillType_Mask;
	public Transform m_FillType_Mask_FullPos; 
	public Transform m_FillType_Mask_EmptyPos; 

	public Color m_Color_Full = new Color(0.5f, 1.0f, 0.5f, 1.0f);
	public Color m_Color_Empty = new Color(0.5f, 1.0f, 0.5f, 0.5f);
	public float m_AlphaForBack = 0.25f;
	/// <summary>
	/// m_DelayForBack is the configured pause. m_DelayForBack_Current is the countdown that Update
	/// decrements before the back changer may move.
	/// </summary>
	public float m_DelayForBack = 0.5f;
	public float m_DelayForBack_Current = 0.5f;
	public float m_SpeedMult_Main = 1.0f;
	public float m_SpeedMult_Back = 1.0f;

	[NonSerialized]
	public cPercChanger m_PercChanger_Main;
	[NonSerialized]
	public cPercChanger m_PercChanger_Back;

	[Range(0.0f, 1.0f)]
	public float m_TestVal_Main = 1.0f;
	[Range(0.0f, 1.0f)]
	public float m_TestVal_Back = 1.0f;

	public void Awake()
	{
		m_PercChanger_Main = new cPercChanger(1.0f, SPEEDMULT_MAIN * m_SpeedMult_Main);
		m_PercChanger_Back = new cPercChanger(1.0f, SPEEDMULT_BACK * m_SpeedMult_Back);
	}


	public void Cancel_Override_GoToMaxThenBackToZero()
	{
	}
	public void Set_Override_GoToMaxThenBackToZero()
	{
	}


	public void Set_WrapCurrentToZeroIfNewIsLess(float val, float max)
	{
		// Fraction of max, clamped to 0..1. A max of zero or less gives 0 instead of a division.
		// For example, val 30 with max 120 gives 0.25, and val 150 with max 120 gives 1.
		float newVal = max > 0.0f ? Mathf.Clamp(val / max, 0.0f, 1.0f) : 0.0f;
		// When the new target is lower, current is reset to 0, so the main bar refills from empty
		// up to the new target instead of shrinking. For example, a target of 0.8 followed by 0.3
		// restarts at 0 and climbs to 0.3. The back changer is not touched here.
		if (newVal < m_PercChanger_Main.mTarget)
		{
			m_PercChanger_Main.mCurrent = 0.0f;
		}
		m_PercChanger_Main.mTarget = newVal;
	}


	public void Set(float val, float max, bool immediately)
	{
		float newVal = max > 0.0f ? Mathf.Clamp(val / max, 0.0f, 1.0f) : 0.0f;

		// Immediate mode snaps both layers and redraws at once. It also clears the delay so the
		// back layer is not held back.
		if (immediately)
		{
			m_PercChanger_Main.setCurrentAndTarget_AsSame( newVal );
			m_PercChanger_Back.setCurrentAndTarget_AsSame( newVal );
			Sync();

			m_DelayForBack_Current = 0.0f;
		}
		else
		{
			// Only a changed target restarts the back-layer delay. Passing the same value every
			// frame therefore does not keep postponing the back bar.
			if (newVal != m_PercChanger_Main.mTarget)
			{
				m_PercChanger_Main.setTarget( newVal );
				m_PercChanger_Back.setTarget( newVal );

				m_DelayForBack_Current = m_DelayForBack;
			}
		}
	}


	public void Sync()
	{
		if (m_FillType_Mask)
		{
			if (m_Image_Main)
			{
				m_Image_Main.fillAmount = 1.0f;
				// Mask mode keeps the image fully filled and slides it from the empty anchor
				// toward the full anchor by the current fraction. Both anchor transforms must be
				// assigned for this branch.
				m_Image_Main.transform.position = Vector3.Lerp( m_FillType_Mask_EmptyPos.transform.position, m_FillType_Mask_FullPos.transform.position, m_PercChanger_Main.mCurrent );
				m_Image_Main.color = Color.Lerp(m_Color_Empty, m_Color_Full, m_PercChanger_Main.mCurrent);
			}
			if (m_Image_Back)
			{
				m_Image_Back.fillAmount = 1.0f;
				m_Image_Back.transform.position = Vector3.Lerp(m_FillType_Mask_EmptyPos.transform.position, m_FillType_Mask_FullPos.transform.position, m_PercChanger_Back.mCurrent);
				Color backCol = Color.Lerp(m_Color_Empty, m_Color_Full, m_PercChanger_Back.mCurrent);
				// The back layer uses the same color ramp, but its alpha is replaced by
				// m_AlphaForBack.
				backCol.a = m_AlphaForBack;
				m_Image_Back.color = backCol;
			}
		}
		else
		{
			if (m_Image_Main)
			{
				m_Image_Main.fillAmount = m_PercChanger_Main.mCurrent;
				m_Image_Main.color = Color.Lerp(m_Color_Empty, m_Color_Full, m_Image_Main.fillAmount);
			}
			if (m_Image_Back)
			{
				m_Image_Back.fillAmount = m_PercChanger_Back.mCurrent;
				Color backCol = Color.Lerp(m_Color_Empty , m_Color_Full, m_Image_Back.fillAmount );
				backCol.a = m_AlphaForBack;
				m_Image_Back.color = backCol;
			}
		}
	}


	public void Update()
	{
		bool mustSync = false;
		if (m_PercChanger_Main.updateLinear(Time.deltaTime))
		{
			mustSync = true;
		}

		// While the countdown runs, the back changer is frozen. Once the countdown reaches zero or
		// below, the back changer advances at its own speed.
		if (m_DelayForBack_Current > 0.0f)
		{
			m_DelayForBack_Current -= Time.deltaTime;
		}
		else
		{
			if (m_PercChanger_Back.updateLinear(Time.deltaTime))
			{
				mustSync = true;
			}
		}

		// Redraws only on frames where either updateLinear call returned true.
		if (mustSync)
		{
			Sync();
		}
	}
}
