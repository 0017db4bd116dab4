/*
 * Loops one of two Spine animations depending on the cSavedSwitch on the same GameObject. Start
 * builds the Spine helper once app resources have loaded and then syncs the animation.
 */
using Spine.Unity;
using UnityEngine;


public class cMapObjectType_AnimationBasedOffSavedSwitch : cMapObjectType
{
	public SkeletonAnimation m_SpineSkeleton;

	public string m_Anim_SwitchNotActivated = "idle";

	public string m_Anim_SwitchActivated = "idleOpen";

	public void Start()
	{
		if (cCore.mHasLoadedAppResources)
		{
			if (mSpineHelper == null)
			{
				mSpineHelper = new cSpineHelper(m_SpineSkeleton, anim_HandleEvent);
			}
			anim_SyncFromSwtich();
		}
	}

	public void anim_SyncFromSwtich()
	{
		// The saved switch is looked up on every call and both its presence and state are logged;
		// without one, the current animation is left as it is.
		cSavedSwitch savedSwitch = GetComponent<cSavedSwitch>();
		cUtil.log("Saved switch=" + (savedSwitch != null));
		if (savedSwitch != null)
		{
			cUtil.log("Saved switch active=" + savedSwitch.mHasBeenActivated__);
			if (savedSwitch.mHasBeenActivated__)
			{
				mSpineHelper.play(m_Anim_SwitchActivated, true);
			}
			else
			{
				mSpineHelper.play(m_Anim_SwitchNotActivated, true);
			}
		}
	}
}
