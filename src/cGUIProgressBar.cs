/*
 * Drives a bar by scaling either its first child or itself along one axis to a 0–1 fraction held
 * in a cPercChanger. init records the original scale once (called from Start, setImmediate or
 * Update), and the fraction multiplies that baseline. set and its variants change only the target.
 * Update moves the current value each frame, with dampening or linearly, and applies the scale. An
 * override mode switches to a second changer that runs from the current fill up to full, after
 * which the main changer restarts from zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class cGUIProgressBar : MonoBehaviour
{
	public bool mIsHorizontal = true; 
	public float mTransitionSpeed = 1.0f;
	public Transform mChildBar_Optional;
	public bool mUseDampening; 
	float mOrigScaleX = 1.0f; 
	float mOrigScaleY = 1.0f; 

	/// <summary>
	/// Changer for normal progress. init overwrites its speed with mTransitionSpeed.
	/// </summary>
	public cPercChanger mPercChanger = new cPercChanger(1.0f, 1.0f, 0.16f);

	private bool mHasInit;
	/// <summary>
	/// While this is true, Update animates mPercChanger_Override instead of mPercChanger. The main
	/// changer's target can still be changed meanwhile.
	/// </summary>
	private bool mOverrideGoToFullAndBackToZeroBeforeContinuing;
	public cPercChanger mPercChanger_Override = new cPercChanger(1.0f, 2.0f, 0.08f);

	public Image mImage;

	private void Start()
	{
		init();
	}


	private void init()
	{
		if (mHasInit)
		{
			return; 
		}
		mHasInit = true; 

		mPercChanger.mSpeed = mTransitionSpeed; 

		// If there is a first child, it becomes the scaled bar, even when mChildBar_Optional was
		// assigned in the inspector. Otherwise the object itself is scaled.
		if (transform.childCount > 0)
		{
			mChildBar_Optional = transform.GetChild(0);
			mOrigScaleX = mChildBar_Optional.localScale.x; 
			mOrigScaleY = mChildBar_Optional.localScale.y; 
		}
		else
		{
			mOrigScaleX = transform.localScale.x; 
			mOrigScaleY = transform.localScale.y;
		}
	}


	public void setActive( bool valIn )
	{
		gameObject.SetActive( valIn ); 
	}


	public void set( float val, float max )
	{
		// Only the target changes here; Update animates current toward it. A max of zero or less
		// gives 0.
		mPercChanger.mTarget = max > 0.0f ? Mathf.Clamp( val / max, 0.0f, 1.0f ) : 0.0f; 
	}
	public void set_WrapCurrentToZeroIfNewIsLess(float val, float max)
	{
		float newVal = max > 0.0f ? Mathf.Clamp(val / max, 0.0f, 1.0f) : 0.0f;
		// A lower target resets current to 0, so the bar refills from empty rather than shrinking.
		if (newVal < mPercChanger.mTarget)
		{
			mPercChanger.mCurrent = 0.0f;
		}
		mPercChanger.mTarget = newVal;
	}
	public void setImmediate( float val, float max )
	{
		// Calling init here lets setImmediate run before Start and still scale against the
		// original size.
		init();

		if (max > 0.0f)
		{
			mPercChanger.mTarget = Mathf.Clamp(val / max, 0.0f, 1.0f); 
		}
		else
		{
			mPercChanger.mTarget = 0.0f; 
		}
		mPercChanger.mCurrent = mPercChanger.mTarget; 

		if (mChildBar_Optional)
		{
			if (mIsHorizontal)
			{
				// Only the bar's axis is scaled; the other axis keeps its recorded scale.
				// Assigning a Vector2 sets the z scale to 0.
				mChildBar_Optional.localScale = new Vector2(mPercChanger.mCurrent * mOrigScaleX, mOrigScaleY);
			}
			else
			{
				mChildBar_Optional.localScale = new Vector2(mOrigScaleX, mPercChanger.mCurrent * mOrigScaleY);
			}
		}
		else
		{
			if (mIsHorizontal)
			{
				transform.localScale = new Vector2(mPercChanger.mCurrent * mOrigScaleX, mOrigScaleY);
			}
			else
			{
				transform.localScale = new Vector2(mOrigScaleX, mPercChanger.mCurrent * mOrigScaleY);
			}
		}
	}


	public void set_Override_GoToMaxThenBackToZero()
	{
		mOverrideGoToFullAndBackToZeroBeforeContinuing = true; 
		// The override changer starts at the bar's current fill and heads to 1.
		mPercChanger_Override.setCurrentAndTarget(mPercChanger.mCurrent, 1.0f);
	}
	public void cancel_Override_GoToMaxThenBackToZero( bool goBackToZeroNow = false )
	{
		if (!mOverrideGoToFullAndBackToZeroBeforeContinuing)
		{
			return; 
		}

		mOverrideGoToFullAndBackToZeroBeforeContinuing = false;
		// On cancel, the main changer's current becomes 0 or the override's position. Its target
		// is left unchanged, so the main bar then animates from there toward that target.
		mPercChanger.setCurrent( goBackToZeroNow ? 0.0f : mPercChanger_Override.mCurrent ); 
	}


	void Update()
	{
		// Picks which changer to animate this frame.
		cPercChanger perc = mOverrideGoToFullAndBackToZeroBeforeContinuing ? mPercChanger_Override : mPercChanger ;

		if (mUseDampening)
		{
			// The scale is rewritten only on frames where the update call returns true. init is
			// called again here, but it returns at once after the first time.
			if (perc.updateDampening())
			{
				init();

				if (mChildBar_Optional)
				{
					if (mIsHorizontal)
					{
						mChildBar_Optional.localScale = new Vector2(perc.mCurrent * mOrigScaleX, mOrigScaleY);
					}
					else
					{
						mChildBar_Optional.localScale = new Vector2(mOrigScaleX, perc.mCurrent * mOrigScaleY);
					}
				}
				else
				{
					if (mIsHorizontal)
					{
						transform.localScale = new Vector2(perc.mCurrent * mOrigScaleX, mOrigScaleY);
					}
					else
					{
						transform.localScale = new Vector2(mOrigScaleX, perc.mCurrent * mOrigScaleY);
					}
				}
			}
			else
			{
				// When the update call returns false while the override is running, the override
				// ends and the main bar restarts from 0.
				if (mOverrideGoToFullAndBackToZeroBeforeContinuing)
				{
					cancel_Override_GoToMaxThenBackToZero( true );
				}
			}

		}
		else
		{
			if (perc.updateLinear(Time.deltaTime))
			{
				init();

				if (mChildBar_Optional)
				{
					if (mIsHorizontal)
					{
						mChildBar_Optional.localScale = new Vector2(perc.mCurrent * mOrigScaleX, mOrigScaleY);
					}
					else
					{
						mChildBar_Optional.localScale = new Vector2(mOrigScaleX, perc.mCurrent * mOrigScaleY);
					}
				}
				else
				{
					if (mIsHorizontal)
					{
						transform.localScale = new Vector2(perc.mCurrent * mOrigScaleX, mOrigScaleY);
					}
					else
					{
						transform.localScale = new Vector2(mOrigScaleX, perc.mCurrent * mOrigScaleY);
					}
				}
			}
			else
			{
				// Same hand-off as in the dampened branch.
				if (mOverrideGoToFullAndBackToZeroBeforeContinuing)
				{
					cancel_Override_GoToMaxThenBackToZero( true );
				}
			}
		}
	}
}
