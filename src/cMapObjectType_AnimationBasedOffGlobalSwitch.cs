/*
 * Loops one of two Spine animations depending on whether a global switch has been activated. Start
 * builds the Spine helper once app resources have loaded and then syncs the animation.
 */
using Spine.Unity;
using UnityEngine;


public class cMapObjectType_AnimationBasedOffGlobalSwitch : cMapObjectType
{
	public SkeletonAnimation m_SpineSkeleton;

	public string m_Anim_SwitchNotActivated = "idle";

	public string m_Anim_SwitchActivated = "idleOpen";

	public DBSwitchTQ.GlobalSwitch m_GlobalSwitch;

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
	/// Needs mSpineHelper to exist, which Start only ensures when app resources have loaded; it can
	/// be called again later to resync.
	/// </summary>
	public void anim_SyncFromSwtich()
	{
		if (DBSwitch.hasBeenActivated(m_GlobalSwitch))
		{
			mSpineHelper.play(m_Anim_SwitchActivated, true);
		}
		else
		{
			mSpineHelper.play(m_Anim_SwitchNotActivated, true);
		}
	}
}
