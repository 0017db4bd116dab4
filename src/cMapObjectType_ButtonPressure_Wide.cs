/*
 * A wide plate that needs m_TotalNeeded distinct blocks resting on it at once, with no type check.
 * Enter and exit notifications add to and remove from m_CurrentBlocks. The switch turns on once
 * the count reaches the total. The number still needed is shown as a sprite from
 * m_SpriteNumberCount. Removing blocks never turns the switch off here.
 */
using System.Collections.Generic;
using UnityEngine;

public class cMapObjectType_ButtonPressure_Wide : cMapObjectType_ButtonPressure
{
	public List<c2DSideScroller_PickupBlock> m_CurrentBlocks = new List<c2DSideScroller_PickupBlock>();

	public int m_TotalNeeded = 3;

	public DBAudioSFX_SO.enumMapObject m_SFX_ErrorNotEnough;

	public SpriteRenderer m_Sprite_Number;

	public cSprite_NumerCount m_SpriteNumberCount;

	public void OnValidate()
	{
		Text_SyncCount(fromInspectorEditor: true);
		// Forced on each time the inspector validates.
		mIsPermanent = true;
	}

	public void BlockManagement_Add(c2DSideScroller_PickupBlock b)
	{
		// A block already in the list is ignored, so one block is never counted twice.
		if (!m_CurrentBlocks.Contains(b))
		{
			m_CurrentBlocks.Add(b);
			// Every add at or past the total triggers the switch again. For example, with a total
			// of 3, both the third and a fourth block call it.
			if (m_CurrentBlocks.Count >= m_TotalNeeded)
			{
				PlaySFX();
				cGameChanger.switch_ProcessSwitch(null, this, activated: true);
			}
			else if (cCamera.isInCameraScope(base.transform.position, 1.1f))
			{
				cAudioSFX.play(m_SFX_ErrorNotEnough, 1f, base.transform);
			}
			Text_SyncCount();
		}
	}

	public void BlockManagement_Remove(c2DSideScroller_PickupBlock b)
	{
		if (m_CurrentBlocks.Contains(b))
		{
			m_CurrentBlocks.Remove(b);
			_ = m_CurrentBlocks.Count;
			// After a removal, the error sound plays only while the switch is still off.
			if (!switch_IsActivated())
			{
				cAudioSFX.play(m_SFX_ErrorNotEnough);
			}
			Text_SyncCount();
		}
	}

	public void Text_SyncCount(bool fromInspectorEditor = false)
	{
		if (!(m_Sprite_Number == null) && !(m_SpriteNumberCount == null))
		{
			// Example: total 3 with 1 block shows 2, and 5 blocks clamp to 0. In the editor the
			// full total is shown.
			int countShown = (fromInspectorEditor ? m_TotalNeeded : Mathf.Clamp(m_TotalNeeded - m_CurrentBlocks.Count, 0, m_TotalNeeded));
			if (!fromInspectorEditor && switch_IsActivated())
			{
				// Once the switch is on, 0 is shown whatever the block count.
				countShown = 0;
			}
			m_Sprite_Number.sprite = m_SpriteNumberCount.GetSafe(countShown);
		}
	}

	public override bool collision_NotifyCollisionWithBlock_ENTER(c2DSideScroller_PickupBlock b)
	{
		// Always reports the block as handled, unlike the base plate.
		BlockManagement_Add(b);
		return true;
	}

	public override bool collision_NotifyCollisionWithBlock_EXIT(c2DSideScroller_PickupBlock b)
	{
		BlockManagement_Remove(b);
		return true;
	}
}
