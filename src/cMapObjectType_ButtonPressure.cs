/*
 * A pressure plate that takes no direct interaction and reacts only to pickup blocks. A block of
 * mRecieveBlockType entering turns its switch on through cGameChanger. Any other block plays an
 * error sound when the plate is near the camera. A matching block leaving turns the switch off
 * only if mIsPermanent and the static FORCE_PERMANENT are both false. The switch value chooses the
 * open or idle animation.
 */
using UnityEngine;

public class cMapObjectType_ButtonPressure : cMapObjectType
{
	private const string ANIM_ACTIVATE = "open";

	private const string ANIM_DEACTIVATE = "idle";

	private const bool ANIM_DEACTIVATE_loop = true;

	/// <summary>
	/// Static, so one value covers every plate at once. While it is true, no block leaving ever
	/// switches a plate off.
	/// </summary>
	public static bool FORCE_PERMANENT = true;

	public c2DSideScroller_PickupBlock.Type mRecieveBlockType;

	public cMapObjectType[] mMapObjectsAffected;

	public DBAudioSFX_SO.enumMapObject m_SFX_BlockError;

	public DBAudioSFX_SO.enumMapObject m_SFX_BlockLeaves;

	public bool mIsPermanent = true;

	public override bool interaction_CanInteractWith(cEntity e)
	{
		return false;
	}

	public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
	{
	}

	public override void missle_ProcessHit(cMissle m, out bool shouldDestroyAfter)
	{
		shouldDestroyAfter = true;
	}

	public virtual bool collision_NotifyCollisionWithBlock_ENTER(c2DSideScroller_PickupBlock b)
	{
		// A null block or one of another type falls through to the error path and returns false.
		if (b != null && mRecieveBlockType == b.mType)
		{
			PlaySFX();
			cGameChanger.switch_ProcessSwitch(null, this, activated: true);
			return true;
		}
		// The error sound plays only when the plate's position is within camera scope.
		if (cCamera.isInCameraScope(base.transform.position, 1.1f))
		{
			cAudioSFX.play(m_SFX_BlockError);
		}
		return false;
	}

	public virtual bool collision_NotifyCollisionWithBlock_EXIT(c2DSideScroller_PickupBlock b)
	{
		// Returns true only when the switch was turned off. Otherwise nothing changes and it
		// returns false.
		if (b != null && mRecieveBlockType == b.mType && !mIsPermanent && !FORCE_PERMANENT)
		{
			if (cCamera.isInCameraScope(base.transform.position, 1.1f))
			{
				cAudioSFX.play(m_SFX_BlockLeaves);
			}
			cGameChanger.switch_ProcessSwitch(null, this, activated: false);
			return true;
		}
		return false;
	}

	public override void switch_NotifySwitchValueChanged(bool fromInit = false)
	{
		if (switch_IsActivated())
		{
			mSpineHelper.play("open", loop: false);
		}
		else
		{
			mSpineHelper.play("idle", loop: true);
		}
	}
}
