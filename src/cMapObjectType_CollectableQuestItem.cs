/*
 * A quest item collected on collision. Collecting sets the global switch m_SwitchOnCollect through
 * cGameChanger and plays a collect animation through an Animator helper. If that switch is already
 * on when Start runs, the object deactivates itself. mHasGotSinceAwake allows one pickup per
 * lifetime, and a non-empty m_DisplayString is shown as a quick message.
 */
using UnityEngine;

public class cMapObjectType_CollectableQuestItem : cMapObjectType
{
	private const string ANIM_IDLE = "questItemIdle";

	private const string ANIM_COLLECT = "questItemCollect";

	public DBSwitchTQ.GlobalSwitch m_SwitchOnCollect;

	[System.NonSerialized]
	private bool mHasGotSinceAwake;

	public Animator m_Animator;

	private cUnityAnimationHelper m_UnityAnimHelper;

	public string m_DisplayString;

	public void Start()
	{
		if (!cCore.mHasLoadedAppResources)
		{
			return;
		}
		if (DBSwitch.hasBeenActivatedSafe(m_SwitchOnCollect))
		{
			// Already collected in an earlier session, so the item is hidden.
			setActive(valIn: false);
		}
		// The helper is created only past the resource guard, even for an item that was just
		// hidden.
		m_UnityAnimHelper = new cUnityAnimationHelper(m_Animator);
		m_UnityAnimHelper.play("questItemIdle", dontPlayIfAlreadyPlaying: true);
	}

	public override string getInteractionDescription(cEntity sourceEntity)
	{
		return "Open";
	}

	public override bool interaction_CanInteractWith(cEntity e)
	{
		return interaction_CanInteractWithOnCollision(e);
	}

	public override bool interaction_CanInteractWithOnCollision(cEntity e)
	{
		return !mHasGotSinceAwake;
	}

	public override void interaction_ProcessInteractionOnCollision(cEntity e, bool isAlternativeInteraction)
	{
		if (mHasGotSinceAwake)
		{
			return;
		}
		mHasGotSinceAwake = true;
		cGameChanger.switch_Process_SetState_(m_SwitchOnCollect, isActiveIn: true, e);
		PlaySFX(fromPosition: false);
		m_UnityAnimHelper.play("questItemCollect", dontPlayIfAlreadyPlaying: false);
		// A null or empty string shows no message.
		if (!string.IsNullOrEmpty(m_DisplayString))
		{
			cWindow_QuickMessage.request(m_DisplayString);
		}
	}

	public override void missle_ProcessHit(cMissle m, out bool shouldDestroyAfter)
	{
		shouldDestroyAfter = false;
	}
}
