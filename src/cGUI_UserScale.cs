/*
 * Holds a user-chosen UI scale as static state and applies it to the transform of the single
 * registered instance. Every change is clamped to MINSCALE..MAXSCALE before it is applied. When no
 * instance exists, the value is only stored, and the next instance's Awake applies it.
 */
using UnityEngine;

public class cGUI_UserScale : MonoBehaviour
{
	public const float MINSCALE = 0.59f; 
	public const float MAXSCALE = 1.00f; 

	public static float mTargetScale = 1.00f; 
	public static cGUI_UserScale mInstance = null; 


	private void Awake()
	{
		mInstance = this; 
		ensureAndSync(); 
	}
	private void OnDestroy()
	{
		// Clears the static field only if it still points to this object, so a newer instance
		// registered in its own Awake is not dropped.
		if (mInstance == this)
		{
			mInstance = null; 
		}
	}
	


	public static void changeToNextTargetScale()
	{
		// Steps down by 0.05 and wraps back to full size once the value drops below the minimum:
		// 1.00, 0.95 and so on to 0.60, then 0.55 is below 0.59 and the scale returns to 1.00.
		mTargetScale -= 0.05f; 
		if (mTargetScale < MINSCALE)
		{
			mTargetScale = MAXSCALE; 
		}
		ensureAndSync(); 
	}
	public static void setTargetScale( float valIn )
	{
		mTargetScale = valIn; 
		ensureAndSync(); 
	}


	public static void ensureAndSync()
	{
		mTargetScale = Mathf.Clamp(mTargetScale, MINSCALE, MAXSCALE); 

		if (mInstance != null)
		{
			mInstance.transform.localScale = new Vector3(mTargetScale, mTargetScale, mTargetScale);
		}
	}
}
