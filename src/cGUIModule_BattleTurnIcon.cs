/*
 * Shows an entity's turn-order sprite and slides the icon between local positions. movement_GoTo
 * either jumps or starts two damped changers (X over 0.25, Y over 0.35). Update advances them each
 * frame while movement is active, and it stops once neither changer reports progress.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class cGUIModule_BattleTurnIcon : MonoBehaviour
{
	public Image mIcon;

	[NonSerialized]
	public cUnityAnimationHelper mUnityAnimationHelper;
	[NonSerialized]
	public cPercChanger mPercChanger_AutomoveX = new cPercChanger(0f, 2f, 0.25f);
	[NonSerialized]
	public cPercChanger mPercChanger_AutomoveY = new cPercChanger(0f, 2f, 0.35f);
	[NonSerialized]
	public Vector3 mOriginalLocalPosition;
	[NonSerialized]
	public bool mAutomove_IsActive;
	[NonSerialized]
	public Vector3 mTemporaryPositionChange;


	public void Awake()
	{
		mUnityAnimationHelper = new cUnityAnimationHelper(GetComponent<Animator>());
	}
	public void sync(cEntityType et)
	{
		// Hides the image when there is no entity or no sprite, so no blank box is drawn.
		mIcon.sprite = et ? et.battle_ResolveTurnIcon() : null;
		mIcon.enabled = mIcon.sprite != null;
	}


	public void movement_GoTo(Vector3 posIn, bool immediately)
	{
		if (immediately)
		{
			transform.localPosition = posIn;
			mAutomove_IsActive = false;
		}
		else
		{
			mAutomove_IsActive = true;
			// Each axis starts from the current position, so a new target mid-move continues
			// smoothly from where the icon is.
			mPercChanger_AutomoveX.setTarget_AndResetDampeningTime(transform.localPosition.x, posIn.x);
			mPercChanger_AutomoveY.setTarget_AndResetDampeningTime(transform.localPosition.y, posIn.y);
		}
	}
	/// <summary>
	/// Call before movement_RevertFromTemporaryTargetPosition. It saves the real position and, if
	/// moving, places the icon at its target; the two-argument Vector3 sets z to 0.
	/// </summary>
	public void movement_SetAtTargetPosition_Temporary()
	{
		mTemporaryPositionChange = transform.localPosition;

		if (mAutomove_IsActive)
			transform.localPosition = new Vector3(mPercChanger_AutomoveX.mTarget, mPercChanger_AutomoveY.mTarget);
	}
	public void movement_RevertFromTemporaryTargetPosition()
	{
		transform.localPosition = mTemporaryPositionChange;
	}
	private void movement_Update()
	{
		Vector3 pos = transform.localPosition;
		bool activeStill = false;
		// updateLerp returning true means the axis is still changing; movement stays active while
		// either axis is.
		if (mPercChanger_AutomoveX.updateLerp(Time.deltaTime))
		{
			pos.x = mPercChanger_AutomoveX.mCurrent;
			activeStill = true;
		}
		if (mPercChanger_AutomoveY.updateLerp(Time.deltaTime))
		{
			pos.y = mPercChanger_AutomoveY.mCurrent;
			activeStill = true;
		}

		transform.localPosition = pos;
		mAutomove_IsActive = activeStill;
	}


	public void Update()
	{
		if (mAutomove_IsActive)
			movement_Update();
	}
}
