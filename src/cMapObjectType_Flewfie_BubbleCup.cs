/*
 * Starts its cDia dialogue when interacted with. It shows which of three bubble cups were given by
 * layering looping Spine animations on tracks 1 to 3. Start reads the three global switches once
 * app resources are loaded. The syncAnimation_Found methods set a single overlay when called
 * later.
 */
using UnityEngine;

public class cMapObjectType_Flewfie_BubbleCup : cMapObjectType
{
	public DBCharacterTQ.characterEnum mAsCharacter;

	public cDia mDialogue;

	public string mInteractionDescription = "Talk";

	/// <summary>
	/// Each overlay has its own track, so the three can play together instead of replacing one
	/// another.
	/// </summary>
	private int SPINETRACK_BLUE = 1;

	private int SPINETRACK_PINK = 2;

	private int SPINETRACK_YELLOW = 3;

	public void Start()
	{
		if (cCore.mHasLoadedAppResources)
		{
			syncAnimation_FromInit();
		}
	}

	public void OnValidate()
	{
		// In the editor, an unset mDialogue is filled from a cDia on the same GameObject.
		if (mDialogue == null)
		{
			mDialogue = base.gameObject.GetComponent<cDia>();
		}
	}

	public override bool interaction_CanInteractWith(cEntity e)
	{
		// Without a dialogue, the object cannot be interacted with.
		return mDialogue != null;
	}

	public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
	{
		if (mDialogue != null)
		{
			// A null entity falls back to the main player as the one who asked.
			cGameChanger.dialogue_ReqestFromInteraction_((e != null) ? e.mControlledByPlayer : cPlayer.getMainPlayer(), (mAsCharacter == DBCharacterTQ.characterEnum.Null) ? null : DBCharacter.getSafe(mAsCharacter), mDialogue);
		}
	}

	public void syncAnimation_FromInit()
	{
		// The checks are independent, so any mix of the three overlays can show.
		if (DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Candy_BubbleCup_Given_Blue))
		{
			mSpineHelper.play("extra_GotBlue", loop: true, SPINETRACK_BLUE);
		}
		if (DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Candy_BubbleCup_Given_Pink))
		{
			mSpineHelper.play("extra_GotPink", loop: true, SPINETRACK_PINK);
		}
		if (DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Candy_BubbleCup_Given_Yellow))
		{
			mSpineHelper.play("extra_GotYellow", loop: true, SPINETRACK_YELLOW);
		}
	}

	public void syncAnimation_FoundBlue()
	{
		mSpineHelper.play("extra_GotBlue", loop: true, SPINETRACK_BLUE);
	}

	public void syncAnimation_FoundPink()
	{
		mSpineHelper.play("extra_GotPink", loop: true, SPINETRACK_PINK);
	}

	public void syncAnimation_FoundYellow()
	{
		mSpineHelper.play("extra_GotYellow", loop: true, SPINETRACK_YELLOW);
	}
}
