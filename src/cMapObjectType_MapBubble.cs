/*
 * A map bubble that bursts after five missile hits, counting only missiles whose source entity has
 * player data. The burst is recorded in its cSavedSwitch, and a bubble saved as burst hides itself
 * at Start. Earlier hits play a hit animation and then go back to idle. The first burst while the
 * global tutorial switch is off sets that switch, opens the full map and shows a message.
 */
using UnityEngine;

public class cMapObjectType_MapBubble : cMapObjectType
{
	private const string ANIM_ROTATION = "rotation";

	private const int ANIM_TRACK_ROTATION = 1;

	private const string ANIM_IDLE = "idle";

	private const string ANIM_HIT = "hit";

	private const string ANIM_DELETE = "burst";

	private cSavedSwitch mSavedSwitch;

	public Collider2D m_Collider;

	public DBAudioSFX_SO.enumMapObject m_SFX_OnHit;

	/// <summary>
	/// Private and unserialized, so each instance starts again at 5.
	/// </summary>
	private int m_RemainingHits = 5;

	public void Start()
	{
		if (!cCore.mHasLoadedAppResources)
		{
			return;
		}
		mSavedSwitch = GetComponent<cSavedSwitch>();
		if (mSavedSwitch != null)
		{
			if (mSavedSwitch.mHasBeenActivated__)
			{
				setActive(valIn: false);
			}
			else
			{
				// The rotation loops on its own track, track 1, beside the other animations. A
				// bubble without a cSavedSwitch gets no rotation.
				mSpineHelper.play("rotation", loop: true, 1);
			}
		}
	}

	public override string getInteractionDescription(cEntity sourceEntity)
	{
		return "Open";
	}

	public override void missle_ProcessHit(cMissle m, out bool shouldDestroyAfter)
	{
		shouldDestroyAfter = false;
		// After the burst, or for missiles with no player source, the missile passes through
		// without being destroyed.
		if (m_RemainingHits <= 0 || m.mSourceEntity == null || m.mSourceEntity.mPlayerData == null)
		{
			return;
		}
		shouldDestroyAfter = true;
		m_RemainingHits--;
		if (m_RemainingHits <= 0)
		{
			if (m_Collider != null)
			{
				m_Collider.enabled = false;
			}
			// Recorded in the saved switch, so Start will hide the bubble on later loads.
			cGameChanger.switch_ProcessSimpleSavedSwitch(mSavedSwitch);
			mSpineHelper.play("burst", false, 0, true, false, true, 1f, true, 1f, false);
			PlaySFX();
			// Runs only while the global tutorial switch is still off, so only the first burst
			// opens the map and the message.
			if (!DBSwitch.hasBeenActivated(DBSwitchTQ.GlobalSwitch.Intro_Tutorial_ShowFullMap))
			{
				cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.Intro_Tutorial_ShowFullMap, isActiveIn: true, null);
				cWindow_Fullmap.mSpecificClassInstance.setActive_Context_Normal(cPlayer.getMainPlayer());
				cWindow_Message.mSpecificClassInstance.reqNew_OK(cPlayer.getMainPlayer(), "Once you pop a map bubble, you can press the \"Map\" button to see a layout of the whole stage!");
			}
		}
		else
		{
			cAudioSFX.play(m_SFX_OnHit, 1f, base.transform);
			// Hit plays once, and idle is queued to loop after it.
			mSpineHelper.play("hit", false, 0, true, false, true, 1f, false, 0.063f, false);
			mSpineHelper.queue("idle", loop: true, 0);
		}
	}
}
