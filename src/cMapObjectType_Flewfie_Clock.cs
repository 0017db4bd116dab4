/*
 * Starts its cDia dialogue when interacted with. It shows which of three cogs were given with
 * looping Spine overlays on tracks 1 to 3, reusing the track fields named for colours. At Start,
 * after resources load, the three global switches are read. The syncAnimation_Found methods add a
 * single cog overlay when called later.
 */
using UnityEngine;

public class cMapObjectType_Flewfie_Clock : cMapObjectType
{
	public DBCharacterTQ.characterEnum mAsCharacter;

	public cDia mDialogue;

	public string mInteractionDescription = "Talk";

	/// <summary>
	/// One track per cog, so the overlays stack rather than replace one another.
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
		// Each switch is checked on its own, so any mix of cogs can show.
		if (DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Towers_Cog1_Given))
		{
			mSpineHelper.play("got_Cog1", loop: true, SPINETRACK_BLUE);
		}
		if (DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Towers_Cog2_Given))
		{
			mSpineHelper.play("got_Cog2", loop: true, SPINETRACK_PINK);
		}
		if (DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Towers_Cog3_Given))
		{
			mSpineHelper.play("got_Cog3", loop: true, SPINETRACK_YELLOW);
		}
	}

	public void syncAnimation_Found1()
	{
		mSpineHelper.play("got_Cog1", loop: true, SPINETRACK_BLUE);
	}

	public void syncAnimation_Found2()
	{
		mSpineHelper.play("got_Cog2", loop: true, SPINETRACK_PINK);
	}

	public void syncAnimation_Found3()
	{
		mSpineHelper.play("got_Cog3", loop: true, SPINETRACK_YELLOW);
	}
}
