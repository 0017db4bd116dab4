/*
 * A button that starts a countdown of mDelayBeforeTurningOff seconds each time its switch turns
 * on. When Update runs the countdown out, it turns the switch back off through cGameChanger, but
 * only if the switch is still on.
 */
using UnityEngine;

public class cMapObjectType_Button_AutoSwitchOff : cMapObjectType_Button
{
	public float mDelayBeforeTurningOff = 1.5f;

	private float mCurrenTtimeLeft;

	public override void switch_NotifySwitchValueChanged(bool fromInit = false)
	{
		base.switch_NotifySwitchValueChanged(fromInit);
		if (switch_IsActivated())
		{
			mCurrenTtimeLeft = mDelayBeforeTurningOff;
		}
	}

	public void Update()
	{
		base.Update();
		if (mCurrenTtimeLeft > 0f)
		{
			mCurrenTtimeLeft -= Time.deltaTime;
			if (mCurrenTtimeLeft <= 0f && switch_IsActivated())
			{
				cGameChanger.switch_ProcessSwitch(null, this, activated: false);
			}
		}
	}
}
