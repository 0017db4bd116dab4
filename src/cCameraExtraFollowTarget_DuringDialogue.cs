/*
 * Dialogue-only extra target: only the instance that last called Request is included, until reset
 * or its own destruction clears it.
 */
using UnityEngine;

public class cCameraExtraFollowTarget_DuringDialogue : cCameraExtraFollowTarget
{
	private static cCameraExtraFollowTarget_DuringDialogue m_CurrentLookingAt = null;
	public new void OnDestroy()
	{
		base.OnDestroy();
		if(m_CurrentLookingAt == this)
		{
			m_CurrentLookingAt = null;
		}
	}
	public override bool shouldBeIncluded()
	{
		return (m_CurrentLookingAt == this);
	}
	public void Request()
	{
		m_CurrentLookingAt = this;

		cUtil.log("REQUESTED!");
	}
	public static void reset()
	{
		m_CurrentLookingAt = null;
	}
}
