/*
 * Fades out a set of sprites the first time an entity collides, then removes this component. Start
 * records the original colours, the collision handler sets the fade target to zero and plays the
 * sound once, and Update scales each renderer's alpha by the changer's current value until the
 * changer stops updating.
 */
using UnityEngine;


public class cMapObjectType_AreaReveal : cMapObjectType
{
	public SpriteRenderer[] m_SpriteRenderers;

	public float m_DisappearSpeed = 1f;

	private Color[] m_OrigColor;

	/// <summary>
	/// Holds the alpha of the last renderer Start visits, and Update applies it to every renderer.
	/// </summary>
	private float m_OrigAlpha;

	private cPercChanger m_PercChanger;

	private bool m_Performing;

	public void Start()
	{
		if (!cCore.mHasLoadedAppResources)
		{
			return;
		}
		m_PercChanger = new cPercChanger(1f, m_DisappearSpeed, 0f);
		if (m_SpriteRenderers != null)
		{
			m_OrigColor = new Color[m_SpriteRenderers.Length];
			for (int i = 0; i < m_SpriteRenderers.Length; i++)
			{
				m_OrigColor[i] = m_SpriteRenderers[i].color;
				m_OrigAlpha = m_OrigColor[i].a;
			}
		}
	}

	public override bool interaction_CanInteractWith(cEntity e)
	{
		return true;
	}

	public override bool interaction_CanInteractWithOnCollision(cEntity e)
	{
		return true;
	}

	public override void interaction_ProcessInteractionOnCollision(cEntity e, bool isAlternativeInteraction)
	{
		// Every collision re-sets the target, but the sound and the start of the fade happen only
		// on the first.
		m_PercChanger.setTarget(0f);
		if (!m_Performing)
		{
			PlaySFX(false);
			m_Performing = true;
		}
	}

	public override void missle_ProcessHit(cMissle m, out bool shouldDestroyAfter)
	{
		shouldDestroyAfter = false;
	}

	public void Update()
	{
		if (!m_Performing)
		{
			return;
		}
		// While the changer still updates, alpha is the stored alpha times mCurrent: 0.8 at 0.5
		// gives 0.4.
		if (m_PercChanger.updateLinear(Time.deltaTime))
		{
			if (m_SpriteRenderers != null)
			{
				for (int i = 0; i < m_SpriteRenderers.Length; i++)
				{
					m_OrigColor[i].a = m_OrigAlpha * m_PercChanger.mCurrent;
					m_SpriteRenderers[i].color = m_OrigColor[i];
				}
			}
		}
		else
		{
			// Removes only this component; the GameObject and the last colours applied stay.
			Object.Destroy(this);
		}
	}
}
