/*
 * Starts a dialogue through cGameChanger, either on interaction or, when m_ProcessOnCollision is
 * set, on touch; the two modes exclude each other. The cDia is taken from the same GameObject at
 * Start. On touch, an optional cSavedSwitch is processed, and while it reads activated, touch
 * triggers are refused. When m_ProcessAsSpeakToEntity is set, that entity's cDia is used instead.
 */
using UnityEngine;

public class cMapObjectType_Dialogue : cMapObjectType
{
	public DBCharacterTQ.characterEnum mAsCharacter;

	private cDia mDialogue;

	public string mInteractionDescription = "Talk";

	public bool m_ProcessOnCollision;

	public cSavedSwitch m_SavedSwitch;

	public cEntityType m_ProcessAsSpeakToEntity;

	public void Start()
	{
		// Not re-read later, so a cDia added after Start is not picked up.
		mDialogue = GetComponent<cDia>();
	}

	public override string getInteractionDescription(cEntity sourceEntity)
	{
		return mInteractionDescription;
	}

	public override bool interaction_CanInteractWith(cEntity e)
	{
		// Manual interaction needs a cDia and is turned off in collision mode.
		return !m_ProcessOnCollision && mDialogue != null;
	}

	public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
	{
		if (mDialogue != null)
		{
			// With no entity the main player speaks; characterEnum.Null passes no character.
			cGameChanger.dialogue_ReqestFromInteraction_((e != null) ? e.mControlledByPlayer : cPlayer.getMainPlayer(), (mAsCharacter == DBCharacterTQ.characterEnum.Null) ? null : DBCharacter.getSafe(mAsCharacter), mDialogue);
		}
	}

	public override bool interaction_CanInteractWithOnCollision(cEntity e)
	{
		// Checked first, so an activated saved switch overrides m_ProcessOnCollision.
		if (m_SavedSwitch != null && m_SavedSwitch.mHasBeenActivated__)
		{
			return false;
		}
		return m_ProcessOnCollision;
	}

	public override void interaction_ProcessInteractionOnCollision(cEntity e, bool isAlternativeInteraction)
	{
		// The saved switch is processed before the dialogue request.
		if (m_SavedSwitch != null)
		{
			cGameChanger.switch_ProcessSimpleSavedSwitch(m_SavedSwitch);
		}
		if (m_ProcessAsSpeakToEntity != null)
		{
			// The cDia is looked up on the target entity at each trigger, and the entity itself is
			// passed as an extra argument.
			cGameChanger.dialogue_ReqestFromInteraction_((e != null) ? e.mControlledByPlayer : cPlayer.getMainPlayer(), (mAsCharacter == DBCharacterTQ.characterEnum.Null) ? null : DBCharacter.getSafe(mAsCharacter), m_ProcessAsSpeakToEntity.GetComponent<cDia>(), m_ProcessAsSpeakToEntity);
		}
		else if (mDialogue != null)
		{
			cGameChanger.dialogue_ReqestFromInteraction_((e != null) ? e.mControlledByPlayer : cPlayer.getMainPlayer(), (mAsCharacter == DBCharacterTQ.characterEnum.Null) ? null : DBCharacter.getSafe(mAsCharacter), mDialogue);
		}
	}

	public override void missle_ProcessHit(cMissle m, out bool shouldDestroyAfter)
	{
		shouldDestroyAfter = false;
	}
}
