/*
 * Runs every configured scriptable action on the entity that collides with it, and lets missiles
 * pass through without being destroyed.
 */
using UnityEngine;


public class cMapObjectType_ActionOnCollide : cMapObjectType
{
	public cScriptableAction[] m_Actions;

	public void Start()
	{
		bool hasLoadedAppResources = cCore.mHasLoadedAppResources;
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
		if (m_Actions != null)
		{
			for (int i = 0; i < m_Actions.Length; i++)
			{
				// Null slots are skipped; each action receives the entity, its
				// mControlledByPlayer, and the entity again.
				if (!(m_Actions[i] == null))
				{
					m_Actions[i].process(e, e.mControlledByPlayer, e);
				}
			}
		}
	}

	public override void missle_ProcessHit(cMissle m, out bool shouldDestroyAfter)
	{
		shouldDestroyAfter = false;
	}
}
