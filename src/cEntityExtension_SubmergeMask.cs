/*
 * Fades a mask value between 0 and 1 for a linked entity and switches that entity's Spine renderer
 * between masked and unmasked drawing. setActive either snaps the state at once or sets a target
 * that Update moves toward each frame. Once the target is reached, Update finishes the change
 * through an immediate setActive call.
 */
using UnityEngine;
public class cEntityExtension_SubmergeMask : MonoBehaviour {
	#region *** flow control

	/// <summary>
	/// init must run before setActive or Update, since both read mLinkedEntity.
	/// </summary>
	public void init(cEntity entityIn, Transform parentIn) {
		mLinkedEntity = entityIn;
		transform.SetParent(parentIn);
		transform.localPosition = Vector3.zero;
	}

	public const float PERCCHANGERSPEED_GOING_ACTIVE = 5f;
	public const float PERCCHANGERSPEED_GOING_INACTIVE = 10f;

	public void setActive(bool valIn, bool immediately) {
		if (mIsActive == valIn && mCurrentValue.mTarget == (valIn?1f:0f)) {
			return;
		}
		if (immediately) {
			mIsActive = valIn;
			mCurrentValue.setCurrentAndTarget_AsSame(valIn?1f:0f);
			if (gameObject.activeSelf != valIn) {
				gameObject.SetActive(valIn);
			}
			syncSpinePosition(true);
		} else {
			if (valIn) {
				mIsActive = true;
				mCurrentValue.mSpeed = PERCCHANGERSPEED_GOING_ACTIVE;
				mCurrentValue.setTarget(1f);
			} else {
				mCurrentValue.mSpeed = PERCCHANGERSPEED_GOING_INACTIVE;
				mCurrentValue.setTarget(0f);
			}
			syncSpinePosition(true);
			if (valIn && !gameObject.activeSelf) {
				gameObject.SetActive(true);
			}
		}
	}
	private void syncSpinePosition(bool setMaskingModeNow) {
		cSpineHelper s = mLinkedEntity.mSpineHelper;
		if (s == null) {
			return;
		}
		if (setMaskingModeNow) {
			if (mIsActive) {
				s.setMaskInteraction_VisibleInsideMask();
			} else {
				s.setMaskInteraction_None();
			}
		}
	}
	public void Update() {
		// Player-owned entities scale elapsed time by the player timer multiplier, and all others
		// by the generic one.
		if (mCurrentValue.updateLinear(Time.deltaTime * (mLinkedEntity.mPlayerData != null ? cGameTimer.mTimerMult_Player : cGameTimer.mTimerMult_Generic))) {
			syncSpinePosition(false);
			if (mCurrentValue.mCurrent == mCurrentValue.mTarget) setActive(mCurrentValue.mTarget == 1f, true);
		}
	}

	#endregion

	#region *** variables

	public Transform mTransform_HeightLowest;
	public SpriteMask mMask;

	public cPercChanger mCurrentValue = new cPercChanger(0, PERCCHANGERSPEED_GOING_ACTIVE, 0);

	[System.NonSerialized] public cEntity mLinkedEntity;
	[System.NonSerialized] public bool mIsActive = false;

	#endregion

	#region *** debug: shape setting



	#endregion
}
