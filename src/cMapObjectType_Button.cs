/*
 * A button whose switch an entity can turn on. If m_MisslesCanHit is set, a missile hit turns it
 * on too. Each press goes through cGameChanger.switch_ProcessSwitch.
 * switch_NotifySwitchValueChanged keeps the open or idle animation in step with the switch value.
 */
using UnityEngine;

public class cMapObjectType_Button : cMapObjectType
{
	private const string ANIM_PRESS = "open";

	private const string ANIM_BACKTOIDLE = "idle";

	public cMapObjectType[] mMapObjectsAffected;

	public DBAudioSFX_SO.enumMapObject m_SFX_Deactivated;

	public bool m_CanBeProcessedByEnemies;

	public bool m_MisslesCanHit = true;

	public override bool interaction_CanInteractWith(cEntity e)
	{
		// The button can be pressed only while its switch is off.
		return !switch_IsActivated();
	}

	public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
	{
		cGameChanger.switch_ProcessSwitch(e, this, activated: true);
	}

	public override void missle_ProcessHit(cMissle m, out bool shouldDestroyAfter)
	{
		// The missile is destroyed on hit even when m_MisslesCanHit is false.
		shouldDestroyAfter = true;
		if (m_MisslesCanHit)
		{
			// A missile press passes no entity on to the switch.
			interaction_ProcessInteraction(null, isAlternativeInteraction: false);
		}
	}

	public override void switch_NotifySwitchValueChanged(bool fromInit = false)
	{
		if (switch_IsActivated())
		{
			// When called with fromInit, only the animation is set and no sound plays.
			if (!fromInit)
			{
				PlaySFX();
			}
			mSpineHelper.play("open", loop: false);
		}
		else
		{
			if (!fromInit)
			{
				cAudioSFX.play(m_SFX_Deactivated, 1f, base.transform);
			}
			mSpineHelper.play("idle", loop: true);
		}
	}
}
