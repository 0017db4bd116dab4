/*
 * Inspector settings for a side-scroller enemy's strength and missile damage and scale.
 */
using System;
using UnityEngine;

public class cEntityType_SideScrollerEnemy : cEntityType
{
	public bool m_Flewfie_IsSubMiniboss;

	/// <summary>
	/// The inspector limits the strength to between 0.1 and 2.
	/// </summary>
	[Range(0.1f,2f)]
	public float m_RelativeStrength = 0.5f;

	public float m_Missle_ExtraDamage = 0;
	public float m_MissleBonusScale = 1;
}
