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

	/// <summary>
	/// Does nothing without a cSavedSwitch on the same object.
	/// </summary>
	public void anim_SyncFromSwtich()
	{
		cSavedSwitch component = GetComponent<cSavedSwitch>();
		cUtil.log("Saved switch=" + (component != null));
		if (component != null)
		{
			cUtil.log("Saved switch active=" + component.mHasBeenActivated__);
			if (component.mHasBeenActivated__)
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
