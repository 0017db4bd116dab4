/*
 * Opens a door when an entity that isOK and is not locked out enters its trigger, and closes it
 * once every tracked entity has left. Entering GameObjects are kept in a list, and State_Set plays
 * the open or close animation only on a real change. A locked door that has a dialogue-controlled
 * lock can be interacted with, which hands the entity to that lock's dialogue or padlock
 * completion.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;


public class cMapObjectType_AutoDoor : cMapObjectType
{
	private enum state
	{
		closed,
		open
	}

	public string m_AnimName_Open = "open";

	public string m_AnimName_Close = "close";

	public float m_AnimSpeed = 0.5f;

	private cUnityAnimationHelper m_UnityAnimationHelper;

	public bool m_DoorEnabled = true;

	public SkeletonAnimation m_Spine;

	private List<GameObject> m_CurrentEntities = new List<GameObject>();

	/// <summary>
	/// Starts as closed, the first enum value, so the first accepted entry plays the open
	/// animation.
	/// </summary>
	private state m_State;

	public void Awake()
	{
		// Runs the base setup first, then always builds the Spine helper, even when the base
		// returned early.
		base.Awake();
		mSpineHelper = new cSpineHelper(m_Spine, anim_HandleEvent);
	}

	private void State_Set(state s)
	{
		// Returning on the same state keeps a second entering entity from restarting the open
		// animation.
		if (s == m_State)
		{
			return;
		}
		m_State = s;
		if (m_State == state.open)
		{
			if (mSpineHelper != null)
			{
				mSpineHelper.play(m_AnimName_Open, false, 0, true, false, true, 1f, false, m_AnimSpeed);
			}
		}
		else if (m_State == state.closed && mSpineHelper != null)
		{
			mSpineHelper.play(m_AnimName_Close, false, 0, true, false, true, 1f, false, m_AnimSpeed);
		}
	}

	private void Collision_HandleEntity_Enter(GameObject sourceObject, cEntity e)
	{
		if (m_DoorEnabled && !lock_IsLocked(e, true) && e.isOK())
		{
			State_Set(state.open);
			// Rejected entities are never added; the same GameObject entering twice is listed
			// twice, and each exit removes one entry.
			m_CurrentEntities.Add(sourceObject);
		}
	}

	private void OnTriggerEnter2D(Collider2D c)
	{
		if (c.GetComponent<cEntity>() != null)
		{
			Collision_HandleEntity_Enter(c.gameObject, c.GetComponent<cEntity>());
		}
	}

	private void Collision_HandleEntity_Exit(GameObject go)
	{
		m_CurrentEntities.Remove(go);
		// With two entities inside, one leaving drops the count to 1 and the door stays open.
		if (m_CurrentEntities.Count <= 0)
		{
			State_Set(state.closed);
		}
	}

	private void OnTriggerExit2D(Collider2D c)
	{
		if (c.GetComponent<cEntity>() != null)
		{
			Collision_HandleEntity_Exit(c.gameObject);
		}
	}

	public override bool interaction_CanInteractWith(cEntity e)
	{
		// Only a locked door that carries a cLockType_DialogueControlled offers interaction.
		if (lock_IsLocked(e, false) && mLocks != null)
		{
			for (int i = 0; i < mLocks.Length; i++)
			{
				if (mLocks[i] is cLockType_DialogueControlled)
				{
					return true;
				}
			}
		}
		return false;
	}

	public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
	{
		// Only the first dialogue-controlled lock in mLocks handles the interaction.
		for (int i = 0; i < mLocks.Length; i++)
		{
			if (mLocks[i] is cLockType_DialogueControlled)
			{
				(mLocks[i] as cLockType_DialogueControlled).ProcessDialogue(e, this);
				break;
			}
		}
	}

	public override void interaction_ProcessPadlockComplete(cEntity e)
	{
		for (int i = 0; i < mLocks.Length; i++)
		{
			if (mLocks[i] is cLockType_DialogueControlled)
			{
				(mLocks[i] as cLockType_DialogueControlled).ProcessDialogue_AsPadlockComplete(e, this);
				break;
			}
		}
	}
}
