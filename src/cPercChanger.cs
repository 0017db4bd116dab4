/*
 * Moves a float from mCurrent toward mTarget over repeated update calls, using a linear mode, a
 * lerp mode and several SmoothDamp-based modes. Each update returns true while the value differed
 * from the target at the start of the call. cPercChanger_Rotation does the linear case for angles:
 * it wraps values into 0 to 360 and picks a turn direction whenever a value is set.
 */
using UnityEngine;

public class cPercChanger {
	/// <summary>
	/// The SmoothDamp modes pass mSpeed as the velocity reference, so they overwrite it on each
	/// call; a nonzero value set here becomes an initial velocity.
	/// </summary>
	public cPercChanger(float bothCurrentAndTargetIn, float speedIn_MUST_0_IF_DAMPENING, float dampeningTimeIn=0) {
		mCurrent 			= bothCurrentAndTargetIn;
		mTarget 			= bothCurrentAndTargetIn;
		mSpeed 				= speedIn_MUST_0_IF_DAMPENING;
		mDampeningTime 		= dampeningTimeIn;
	}
	public void set(float bothCurrentAndTargetIn) {
		mCurrent 			= bothCurrentAndTargetIn;
		mTarget 			= bothCurrentAndTargetIn;
	}
	public void set(float bothCurrentAndTargetIn, float speedIn) {
		mCurrent 			= bothCurrentAndTargetIn;
		mTarget 			= bothCurrentAndTargetIn;
		mSpeed 				= speedIn;
	}

	public void setCurrentAndTarget(float currIn, float targetIn) {
		mCurrent = currIn;
		mTarget  = targetIn;
	}
	public void setCurrentAndTarget_AsSame(float valIn) {
		mCurrent = valIn;
		mTarget  = valIn;
	}
	public void setCurrent(float valIn) {
		mCurrent = valIn;
	}
	public void setTarget(float valIn) {
		mTarget = valIn;
	}
	public void setTarget_AndResetDampeningTime(float valIn) {
		mTarget = valIn;
	mDampeningTime = 0;
	}
	public void setTarget_AndResetDampeningTime(float currentIn, float targetIn) {
		mCurrent = currentIn;
		mTarget = targetIn;
	mDampeningTime = 0;
	}

	/// <summary>
	/// Steps by mSpeed times dTimeIn and clamps at the target. From 0 toward 1 at speed 0.5 and
	/// dTimeIn 0.5, it reaches 0.25, 0.5, 0.75, then 1, and that last call still returns true.
	/// </summary>
	public bool updateLinear(float dTimeIn) {
		if (mCurrent != mTarget) {
			if (mCurrent < mTarget) {
				//Move along:
				mCurrent += (mSpeed * dTimeIn);
				//Greater than check:
				if (mCurrent > mTarget) {
					mCurrent = mTarget;
				}
			} else if (mCurrent > mTarget) {
				//Move along:
				mCurrent -= (mSpeed * dTimeIn);
				//Less check:
				if (mCurrent < mTarget) {
					mCurrent = mTarget;
				}
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// mDampeningTime acts as the lerp fraction and grows by delta times mSpeed on each call, so
	/// the approach speeds up. It is set back to 0 by setTarget_AndResetDampeningTime, not by
	/// setTarget.
	/// </summary>
	public bool updateLerp(float delta) {
		if (mCurrent != mTarget) {
			mCurrent = Mathf.Lerp(mCurrent, mTarget, mDampeningTime);
			mDampeningTime += delta * mSpeed;
			if (Mathf.Approximately(mCurrent, mTarget)) {
				mCurrent = mTarget;
			}
			return true;
		}
		return false;
	}
	public bool updateDampening() {
		if (mCurrent != mTarget) {
			mCurrent = Mathf.SmoothDamp(mCurrent, mTarget, ref mSpeed, mDampeningTime);
			if (Mathf.Approximately(mCurrent, mTarget)) {
				mCurrent = mTarget;
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// A plain updateDampening() call binds to the parameterless overload. This one scales the
	/// smoothing time, so a multiplier of 0.5 reaches the target about twice as fast.
	/// </summary>
	public bool updateDampening(float speedMultIn_LowerIsFaster=1) {
		if (mCurrent != mTarget) {
			mCurrent = Mathf.SmoothDamp(mCurrent, mTarget, ref mSpeed, mDampeningTime * speedMultIn_LowerIsFaster);
			if (Mathf.Approximately(mCurrent, mTarget)) {
				mCurrent = mTarget;
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Rising values snap straight to the target; only falling values are smoothed.
	/// </summary>
	public bool updateDampening_InstantIfCurrentIsLessThanTarget() {
		if (mCurrent != mTarget) {
			if(mCurrent < mTarget) {
				mCurrent = mTarget;
			} else {
				mCurrent = Mathf.SmoothDamp(mCurrent, mTarget, ref mSpeed, mDampeningTime);
			}
			if (Mathf.Approximately(mCurrent, mTarget)) {
				mCurrent = mTarget;
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Rising values use one fifth of the smoothing time, while falling values use the full time.
	/// </summary>
	public bool updateDampening_FastIfCurrentIsLessThanTarget() {
		if (mCurrent != mTarget) {
			if(mCurrent < mTarget) {
				mCurrent = Mathf.SmoothDamp(mCurrent, mTarget, ref mSpeed, mDampeningTime * 0.2f);
			} else {
				mCurrent = Mathf.SmoothDamp(mCurrent, mTarget, ref mSpeed, mDampeningTime);
			}
			if (Mathf.Approximately(mCurrent, mTarget)) {
				mCurrent = mTarget;
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns true on the call where the value reaches or passes zero from the other side, for
	/// example going from -0.1 to 0.05. If mCurrent is exactly 0, it neither moves nor reports a
	/// crossing.
	/// </summary>
	public bool updateDampening_ReturnTrueIfCrossedOver0() {
		if (mCurrent != mTarget) {
			if(mCurrent < 0) {
				mCurrent = Mathf.SmoothDamp(mCurrent, mTarget, ref mSpeed, mDampeningTime);
				if (Mathf.Approximately(mCurrent, mTarget)) {
					mCurrent = mTarget;
				}
				return mCurrent >= 0;
			} else if(mCurrent > 0) {
				mCurrent = Mathf.SmoothDamp(mCurrent, mTarget, ref mSpeed, mDampeningTime);
				if (Mathf.Approximately(mCurrent, mTarget)) {
					mCurrent = mTarget;
				}
				return mCurrent <= 0;
			} else {
				return false;
			}
		}
		return false;
	}

	//----------------------------------------------------------------
	public float mCurrent;
	public float mTarget;
	
	public float mSpeed = 0.5f;
	public float mDampeningTime = 0.5f;
}

public class cPercChanger_Rotation {
	//For values from 0 to 360
	//----------------------------------------------------------------
	public cPercChanger_Rotation(float bothCurrentAndTargetIn, float speedIn, float dampeningTimeIn=0.2f) {
		mCurrent 			= bothCurrentAndTargetIn;
		mTarget 			= bothCurrentAndTargetIn;
		mSpeed 				= speedIn;
		mDampeningTime 		= dampeningTimeIn;

		syncValuesAndDirection_DONTCALLOUTSIDETHISCLASS();
	}
	public void set(float bothCurrentAndTargetIn) {
		mCurrent 			= bothCurrentAndTargetIn;
		mTarget 			= bothCurrentAndTargetIn;
		syncValuesAndDirection_DONTCALLOUTSIDETHISCLASS();
	}
	public void set(float bothCurrentAndTargetIn, float speedIn) {
		mCurrent 			= bothCurrentAndTargetIn;
		mTarget 			= bothCurrentAndTargetIn;
		mSpeed 				= speedIn;
		syncValuesAndDirection_DONTCALLOUTSIDETHISCLASS();
	}

	public void setCurrentAndTarget(float currIn, float targetIn) {
		mCurrent = currIn;
		mTarget  = targetIn;
		syncValuesAndDirection_DONTCALLOUTSIDETHISCLASS();
	}
	public void setCurrentAndTarget_AsSame(float valIn) {
		mCurrent = valIn;
		mTarget  = valIn;
		syncValuesAndDirection_DONTCALLOUTSIDETHISCLASS();
	}
	public void setCurrent(float valIn) {
		mCurrent = valIn;
		syncValuesAndDirection_DONTCALLOUTSIDETHISCLASS();
	}
	public void setTarget(float valIn) {
		mTarget = valIn;
		syncValuesAndDirection_DONTCALLOUTSIDETHISCLASS();
	}

	/// <summary>
	/// Wraps both angles into 0 up to but not including 360, then picks the direction of the
	/// shorter way round. Current 350 and target 10 give 340 against 20, so the direction becomes
	/// -1. It then flips to 1 because current exceeds target, which moves the angle up through 360.
	/// </summary>
	void syncValuesAndDirection_DONTCALLOUTSIDETHISCLASS() {
		//Just cap out at 360, no need for anything over that:
		while (mCurrent < 0) {
			mCurrent += 360;
		}
		while (mTarget < 0) {
			mTarget += 360;
		}
		while (mCurrent >= 360) {
			mCurrent -= 360;
		}
		while (mTarget >= 360) {
			mTarget -= 360;
		}
		
		float currToTargetGreaterDistance = cUtil.getPositiveFloat(mCurrent-mTarget);
		float currToTargetLessDistance = 0;
		if (mCurrent < 180) {
			currToTargetLessDistance = mCurrent;
			currToTargetLessDistance += (360-mTarget);
		} else {
			currToTargetLessDistance = (360-mCurrent);
			currToTargetLessDistance += mTarget;
		}
		
		if (currToTargetGreaterDistance < currToTargetLessDistance) {
			mDirection = 1;
		} else {
			mDirection = -1;
		}
		if (mCurrent > mTarget) {
			mDirection *= -1;
		}
	}

	/// <summary>
	/// Uses the same two distances as the direction choice and returns the smaller one.
	/// </summary>
	float getShortestDistance_DONTCALLOUTSIDETHISCLASS() {
		float currToTargetGreaterDistance = cUtil.getPositiveFloat(mCurrent-mTarget);
		float currToTargetLessDistance = 0;
		if (mCurrent < 180) {
			currToTargetLessDistance = mCurrent;
			currToTargetLessDistance += (360-mTarget);
		} else {
			currToTargetLessDistance = (360-mCurrent);
			currToTargetLessDistance += mTarget;
		}
		
		if (currToTargetGreaterDistance < currToTargetLessDistance) {	
			return currToTargetGreaterDistance;
		} else {
			return currToTargetLessDistance;
		}
	}

	/// <summary>
	/// mDirection is not recomputed here, only by the setters. The step grows with distance: at 180
	/// degrees away it is four times the base speed, and close to the target it is near the base
	/// speed.
	/// </summary>
	public bool updateLinear(float dTimeIn) {
		if (mCurrent != mTarget) {

			//Get total distance:
			float totalDist = getShortestDistance_DONTCALLOUTSIDETHISCLASS();

			float dampenAmount = 1+((totalDist / 180f) * 3f);

			if (mDirection > 0) {
				//Move along:
				mCurrent += (mSpeed * dTimeIn) * dampenAmount;
				
				while (mCurrent >= 360) {
					mCurrent -= 360;
				}
			} else {
				//Move along:
				mCurrent -= (mSpeed * dTimeIn) * dampenAmount;

				while (mCurrent < 0) {
					mCurrent += 360;
				}
			}
			
			//Overshoot check:
			if (getShortestDistance_DONTCALLOUTSIDETHISCLASS() >= totalDist) {
				mCurrent = mTarget;
			}
			return true;
		}
		return false;
	}

	public float mCurrent;
	public float mTarget;
	public float mDampeningTime;
	public float mSpeed = 0.5f;
	public float mDirection = 1;
}
