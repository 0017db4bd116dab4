/*
 * Base behaviour for scripted map objects, layered on cMapObject. Its virtual interaction and
 * missile hooks default to refusing interaction and telling the caller to destroy the missile, and
 * subclasses override what they need. Switch state is kept in a cSavedSwitch on the same
 * GameObject when one exists, otherwise in a non-serialized bool that only lasts for the current
 * level.
 */
using Spine.Unity;
using System;
using UnityEngine;


public class cMapObjectType : cMapObject
{
	public DBAudioSFX_SO.enumMapObject m_SFX;

	public DBAchievementTQ.enumAch m_Achievement;

	[NonSerialized]
	private bool mLevelTemporarySwitch_Activated_;

	[NonSerialized]
	private cSavedSwitch mSavedSwitch;

	public Sprite m_Sprite_Fullmap_Normal;

	public Sprite m_Sprite_Fullmap_Unactivated;

	public void Awake()
	{
		// Until the splash has been initialised nothing is set up, so mSavedSwitch stays null and
		// the switch methods fall back to the level-temporary bool.
		if (!cAppState_Splash.mHasSplashBeenInit)
		{
			return;
		}
		mSavedSwitch = GetComponent<cSavedSwitch>();
		initFromJustSpawned();
		// Passing true lets subclasses tell the spawn-time sync apart from later changes.
		switch_NotifySwitchValueChanged(true);
	}

	public void PlaySFX(bool fromPosition = true)
	{
		// Sound plays only when the object lies within camera scope using a 1.1 margin; with
		// fromPosition false a null transform is passed instead of this one.
		if (cCamera.isInCameraScope(base.transform.position, 1.1f))
		{
			cAudioSFX.play(m_SFX, 1f, fromPosition ? base.transform : null);
		}
	}

	public void AchievementUnlock()
	{
		DBAchievement.requestProcess(m_Achievement);
	}

	public virtual bool interaction_CanInteractWith(cEntity e)
	{
		return false;
	}

	public virtual bool interaction_CanInteractWithOnCollision(cEntity e)
	{
		return false;
	}

	public virtual void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
	{
	}

	public virtual void interaction_ProcessInteractionOnCollision(cEntity e, bool isAlternativeInteraction = false)
	{
	}

	public virtual void interaction_ProcessPadlockComplete(cEntity e)
	{
	}

	public virtual void missle_ProcessHit(cMissle m, out bool shouldDestroyAfter)
	{
		shouldDestroyAfter = true;
	}

	public bool switch_IsActivated()
	{
		if (mSavedSwitch != null)
		{
			return mSavedSwitch.mHasBeenActivated__;
		}
		return mLevelTemporarySwitch_Activated_;
	}

	public void switch_ToggleValue()
	{
		if (mSavedSwitch != null)
		{
			// A toggle always reports itself to the saved switch as a user action.
			mSavedSwitch.SetValue(!mSavedSwitch.mHasBeenActivated__, true);
		}
		else
		{
			mLevelTemporarySwitch_Activated_ = !mLevelTemporarySwitch_Activated_;
		}
	}

	public void switch_SetValue(bool valIn, bool fromUserAction)
	{
		if (mSavedSwitch != null)
		{
			mSavedSwitch.SetValue(valIn, fromUserAction);
		}
		else
		{
			mLevelTemporarySwitch_Activated_ = valIn;
		}
	}

	/// <summary>
	/// Within this class only Awake calls this hook; the setters above do not.
	/// </summary>
	public virtual void switch_NotifySwitchValueChanged(bool fromInit = false)
	{
	}
}
