/*
 * Tracks one finger's touch for an input manager. On the Unity path a Touch is fed through
 * setTouch and updateManual, while the platform-specific path passes the finger id, position and
 * fresh-press flag directly and marks the touch as updated this frame. When a touch ends, endTouch
 * releases thumbpad state and any drag-and-drop before resetting.
 */
using UnityEngine;

public class cTouch
{
	public Vector2 mPosition_UnityScreenPixels;

	public bool mIsActive;

	public int mFingerID;

	public bool isFreshPress;

	public bool mHasBeenUpdatedThisFrame_NintendoSwitchOnly;

	public cInputManager mLinkedInputManager;

	public cTouch(cInputManager inputManagerIn)
	{
		mLinkedInputManager = inputManagerIn;
	}

	public void setTouch(ref Touch t)
	{
		mFingerID = t.fingerId;
		mIsActive = true;
	}

	public void setTouch_NintendoSwitch(int fingerIDIn)
	{
		mFingerID = fingerIDIn;
		mIsActive = true;
		mHasBeenUpdatedThisFrame_NintendoSwitchOnly = true;
	}

	/// <summary>
	/// The finger id and position are kept; only the flags are cleared.
	/// </summary>
	public void reset()
	{
		mIsActive = false;
		isFreshPress = false;
		mHasBeenUpdatedThisFrame_NintendoSwitchOnly = false;
	}

	public void endTouch()
	{
		cWindow_Thumbpads.resetThumbpadFromLostTouch(this);
		if (mLinkedInputManager != null && mLinkedInputManager.mLinkedPlayer != null && mLinkedInputManager.mLinkedPlayer.mDragAndDropManager != null)
		{
			mLinkedInputManager.mLinkedPlayer.mDragAndDropManager.processDrop(this, mPosition_UnityScreenPixels);
			if (cUtil.isNintendoSwitch())
			{
				mLinkedInputManager.setMostRecentlyUsedInputMethod_Joypad();
			}
		}
		reset();
	}

	/// <summary>
	/// Position is stored first so that endTouch drops at the final point. After the reset,
	/// isFreshPress is true only in the Began phase.
	/// </summary>
	public void updateManual(ref Touch t)
	{
		mPosition_UnityScreenPixels = t.position;
		if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
		{
			endTouch();
		}
		isFreshPress = t.phase == TouchPhase.Began;
	}

	public void updateManual_NintendoSwitch(Vector2 positionIn, bool isFreshPressIn)
	{
		mPosition_UnityScreenPixels = positionIn;
		isFreshPress = isFreshPressIn;
		mHasBeenUpdatedThisFrame_NintendoSwitchOnly = true;
	}
}
