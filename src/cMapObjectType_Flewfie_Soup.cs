/*
 * Starts its cDia dialogue when interacted with. It shows which of three parts, wing, eye and
 * mirror, were given with looping Spine overlays on tracks 1 to 3. At Start, after resources load,
 * the matching global switches are read. The syncAnimation_Found methods add one overlay when
 * called later.
 */
using UnityEngine;

public class cMapObjectType_Flewfie_Soup : cMapObjectType
{
	public DBCharacterTQ.characterEnum mAsCharacter;

	public cDia mDialogue;

	public string mInteractionDescription = "Talk";

	/// <summary>
	/// One track per part lets all three overlays play together.
	/// </summary>
	private int SPINETRACK_WING = 1;

	private int SPINETRACK_EYE = 2;

	private int SPINETRACK_MIRROR = 3;

	public void Start()
	{
		if (cCore.mHasLoadedAppResources)
		{
			syncAnimation_FromInit();
		}
	}

	public void OnValidate()
	{
		// Editor-only fill-in from a cDia on the same GameObject when none is assigned.
		if (mDialogue == null)
		{
			mDialogue = base.gameObject.GetComponent<cDia>();
		}
	}

	public override bool interaction_CanInteractWith(cEntity e)
	{
		// No dialogue means no interaction.
		return mDialogue != null;
	}

	public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
	{
		if (mDialogue != null)
		{
			// A null entity falls back to the main player.
			cGameChanger.dialogue_ReqestFromInteraction_((e != null) ? e.mControlledByPlayer : cPlayer.getMainPlayer(), (mAsCharacter == DBCharacterTQ.characterEnum.Null) ? null : DBCharacter.getSafe(mAsCharacter), mDialogue);
		}
	}

	public void syncAnimation_FromInit()
	{
		// Each switch is checked on its own, so any mix of parts can show.
		if (DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Abando_Wing_Given))
		{
			mSpineHelper.play("got_Wing", loop: true, SPINETRACK_WING);
		}
		if (DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Abando_Eye_Given))
		{
			mSpineHelper.play("got_Eye", loop: true, SPINETRACK_EYE);
		}
		if (DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Abando_Mirror_Given))
		{
			mSpineHelper.play("got_Mirror", loop: true, SPINETRACK_MIRROR);
		}
	}

	public void syncAnimation_FoundWing()
	{
		mSpineHelper.play("got_Wing", loop: true, SPINETRACK_WING);
	}

	public void syncAnimation_FoundEye()
	{
		mSpineHelper.play("got_Eye", loop: true, SPINETRACK_EYE);
	}

	public void syncAnimation_FoundMirror()
	{
		mSpineHelper.play("got_Mirror", loop: true, SPINETRACK_MIRROR);
	}
}
