/*
 * Anyone can interact with this object to request mCutscene from the cutscene window, if that
 * window instance exists. Missiles are destroyed on hit and switch changes are ignored.
 */
using UnityEngine;

public class cMapObjectType_Cutscene : cMapObjectType
{
	public cGUIModule_Cutscene mCutscene;

	public override bool interaction_CanInteractWith(cEntity e)
	{
		return true;
	}

	public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
	{
		if (cWindow_Cutscene.mSpecificClassInstance != null)
		{
			cWindow_Cutscene.mSpecificClassInstance.request(mCutscene);
		}
	}

	public override void missle_ProcessHit(cMissle m, out bool shouldDestroyAfter)
	{
		shouldDestroyAfter = true;
	}

	public override void switch_NotifySwitchValueChanged(bool fromInit = false)
	{
	}
}
