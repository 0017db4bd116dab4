/*
 * Turn indicator that fades in and out, plays a looping Spine idle animation for each player, and
 * glides to a target position. movement_GoTo_LocalPosition either snaps to the target or sets
 * separate X and Y easing targets. Update advances the easing each frame, but only while a move is
 * active.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;

public class cCardTurnCursor : MonoBehaviour
{
	public cGUIModule_CanvasGroupFader mCanvasFader;

	public SkeletonGraphic mSkeletonGraphic;

	[NonSerialized]
	public cPercChanger mPercChanger_AutomoveX = new cPercChanger(0f, 1f, 0.25f);

	[NonSerialized]
	public cPercChanger mPercChanger_AutomoveY = new cPercChanger(0f, 1f, 0.35f);

	[NonSerialized]
	public bool mAutomove_IsActive;

	private cSpineHelper mSpineHelper;

	public void Awake()
	{
		this.mSpineHelper = new cSpineHelper(this.mSkeletonGraphic, new Spine.AnimationState.TrackEntryEventDelegate(this.anim_HandleEvent));
	}

	public void animation_Show(bool immediately = false)
	{
		this.mCanvasFader.requestVisible(immediately, 0.6f, 0f);
	}

	public void animation_Hide(bool immediately = false)
	{
		this.mCanvasFader.requestHidden(immediately, 0.3f);
	}

	/// <summary>
	/// The idle loops on track 0 while the one-shot move animation runs on track 1, so both can
	/// play together.
	/// </summary>
	public void animation_Play_P1(bool doMoveAnimaitonToo = true)
	{
		this.mSpineHelper.play("idleP1", true, 0, true, false, true, 1f, false, 1f, false);
		if (doMoveAnimaitonToo)
		{
			this.mSpineHelper.play("move", false, 1, true, false, true, 1f, false, 1f, false);
		}
	}

	public void animation_Play_P2(bool doMoveAnimaitonToo = true)
	{
		this.mSpineHelper.play("idleP2", true, 0, true, false, true, 1f, false, 1f, false);
		if (doMoveAnimaitonToo)
		{
			this.mSpineHelper.play("move", false, 1, true, false, true, 1f, false, 1f, false);
		}
	}

	/// <summary>
	/// Spine events arrive here and are ignored.
	/// </summary>
	public void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e)
	{
	}

	public void movement_GoTo_LocalPosition(Vector3 posIn, bool immediately = false)
	{
		if (immediately)
		{
			base.transform.localPosition = posIn;
			this.mAutomove_IsActive = false;
			return;
		}
		this.mAutomove_IsActive = true;
		this.mPercChanger_AutomoveX.setTarget_AndResetDampeningTime(base.transform.localPosition.x, posIn.x);
		this.mPercChanger_AutomoveY.setTarget_AndResetDampeningTime(base.transform.localPosition.y, posIn.y);
	}

	private void movement_Update()
	{
		Vector3 localPosition = base.transform.localPosition;
		bool isMoving = false;
		if (this.mPercChanger_AutomoveX.updateLerp(Time.deltaTime))
		{
			localPosition.x = this.mPercChanger_AutomoveX.mCurrent;
			isMoving = true;
		}
		if (this.mPercChanger_AutomoveY.updateLerp(Time.deltaTime))
		{
			localPosition.y = this.mPercChanger_AutomoveY.mCurrent;
			isMoving = true;
		}
		base.transform.localPosition = localPosition;
		// The glide stays active while either axis still reports movement, so both axes finish
		// even when their speeds differ.
		this.mAutomove_IsActive = isMoving;
	}

	public void Update()
	{
		if (this.mAutomove_IsActive)
		{
			this.movement_Update();
		}
	}
}
