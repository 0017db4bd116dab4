/*
 * Offers every entity a "Sleep" interaction that plays the sound and asks cGameChanger to start
 * sleep, passing this bed.
 */
using UnityEngine;


public class cMapObjectType_Bed : cMapObjectType
{
	public override string getInteractionDescription(cEntity sourceEntity)
	{
		return "Sleep";
	}

	public override bool interaction_CanInteractWith(cEntity e)
	{
		return true;
	}

	public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
	{
		PlaySFX(true);
		cGameChanger.sleep_RequestSleep(e, this, true);
	}
}
