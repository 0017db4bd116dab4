/*
 * Rescuable collectable tied to a global switch, with an optional other map object whose switch
 * must be active first. Start publishes this object as the static mInstance, dims the skeleton
 * when the global switch is already active, and stops the particles. Interaction is allowed once
 * per instance; it sets the global switch, plays the rescue animation, disables colliders, freezes
 * the body, shows a message and starts any attached dialogue. Spine events then fire the particle
 * burst and finally deactivate the GameObject.
 */
using Spine;
using UnityEngine;


public class cMapObjectType_BunDropCollectable : cMapObjectType
{
	private const float mAlphaVal_ForAlreadyCollected = 0.34f;

	private const string MESSAGE_RESCUED = "Bundrop Rescued!";

	public const string TEXT_GUILEVELCOMPLETE_RESCUED = "Bundrop: <color=#85ff7fff>Rescued!</color>";

	public const string TEXT_GUILEVELCOMPLETE_NOTRESCUED = "Bundrop: <color=#ff5555ff>Missing...</color>";

	private const string ANIM_RESCUED = "rescue";

	public const string ANIM_GUILEVELCOMPLETE_RESCUED_FLAIR = "gui_Rescued_Flair";

	public const string ANIM_GUILEVELCOMPLETE_RESCUED_IDLE = "idle";

	private const string ANIM_EVENT_COLLECTPARTICLEBURST = "collect_Particle";

	private const string ANIM_EVENT_COLLECTFINISHED = "collect_Finished";

	public DBSwitchTQ.GlobalSwitch mGlobalSwitch;

	public cMapObjectType mUnlockedBySwitch;

	public static cMapObjectType_BunDropCollectable mInstance;

	private cSwitchData mGlobalSwitchData;

	private bool mHasBeenCollected_ThisInstance;

	public ParticleSystem mParticle;

	public void Start()
	{
		// Set before the resource check, so the static points here even when loading is
		// incomplete; OnDestroy clears it only if it still refers to this object.
		mInstance = this;
		if (!cCore.mHasLoadedAppResources)
		{
			return;
		}
		mGlobalSwitchData = DBSwitch.getSafe(mGlobalSwitch);
		if (mGlobalSwitchData != null && mGlobalSwitchData.mIsActive && mSpineHelper != null)
		{
			// The same 0.34 as mAlphaVal_ForAlreadyCollected, marking a bundrop whose switch was
			// already active when the scene started.
			mSpineHelper.mSkeleton.A = 0.34f;
		}
		if (mParticle)
		{
			mParticle.Stop();
		}
	}

	public void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	public override string getInteractionDescription(cEntity sourceEntity)
	{
		return "Rescue";
	}

	/// <summary>
	/// Without an unlocking object the puzzle counts as unsolved.
	/// </summary>
	public bool hasSolvedPuzzle()
	{
		if (mUnlockedBySwitch != null)
		{
			return mUnlockedBySwitch.switch_IsActivated();
		}
		return false;
	}

	/// <summary>
	/// Reads the global switch, which can come from earlier play, while hasCollected_ThisTime
	/// reports only this instance's rescue.
	/// </summary>
	public bool hasCollected()
	{
		if (mGlobalSwitchData == null)
		{
			return false;
		}
		return mGlobalSwitchData.mIsActive;
	}

	public bool hasCollected_ThisTime()
	{
		return mHasBeenCollected_ThisInstance;
	}

	protected override void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e)
	{
		if (e.Data.Name == ANIM_EVENT_COLLECTPARTICLEBURST)
		{
			if (mParticle)
			{
				mParticle.Play();
			}
		}
		else if (e.Data.Name == ANIM_EVENT_COLLECTFINISHED)
		{
			// Deactivates rather than destroys, so mInstance and the collected flags stay
			// readable.
			base.gameObject.SetActive(false);
		}
	}

	public override bool interaction_CanInteractWith(cEntity e)
	{
		// The cheat skips the unlocking requirement but still allows only one collection.
		if (cGameSettings.CHEAT_IMMORTAL)
		{
			return !mHasBeenCollected_ThisInstance;
		}
		if (mUnlockedBySwitch != null && !mUnlockedBySwitch.switch_IsActivated())
		{
			return false;
		}
		return !mHasBeenCollected_ThisInstance;
	}

	public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
	{
		// Marked first so any further interaction is refused by interaction_CanInteractWith.
		mHasBeenCollected_ThisInstance = true;
		cGameChanger.switch_Process_SetState_((int)mGlobalSwitch, true, e);
		if (mSpineHelper != null)
		{
			mSpineHelper.play(ANIM_RESCUED, false, 0, true);
		}
		PlaySFX(false);
		AchievementUnlock();
		// Every Collider2D on this object is disabled so it no longer takes part in collisions
		// while the rescue plays.
		Collider2D[] components = base.transform.GetComponents<Collider2D>();
		if (components != null)
		{
			for (int i = 0; i < components.Length; i++)
			{
				if (components[i] != null)
				{
					components[i].enabled = false;
				}
			}
		}
		// Moving to the item-obtain sorting layer changes where the rescue animation is drawn.
		mSortingGroup.sortingLayerID = cGameSettings.SORTINGORDER_ID_ITEM_OBTAIN;
		Rigidbody2D body = GetComponent<Rigidbody2D>();
		if (body != null)
		{
			// Zero gravity with all constraints frozen holds the body still during the animation.
			body.gravityScale = 0f;
			body.constraints = RigidbodyConstraints2D.FreezeAll;
		}
		cWindow_QuickMessage.request("Bundrop Rescued!", true);
		cDia dialogue = GetComponent<cDia>();
		if (dialogue != null)
		{
			cGameChanger.dialogue_ReqestFromInteraction_(e.mControlledByPlayer, null, dialogue);
			// If the request left the dialogue window active, it is pushed to the top of the GUI
			// stack.
			if (cWindow_Dialogue.mSpecificClassInstance != null && cWindow_Dialogue.mSpecificClassInstance.mIsActive)
			{
				cGUIManager.window_PushToTop(cWindow_Dialogue.mSpecificClassInstance, -1);
			}
		}
	}
}
