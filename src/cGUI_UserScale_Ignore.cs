/*
 * Counters cGUI_UserScale by scaling this object to the inverse of the target scale, so the object
 * keeps its on-screen size. For example, a target of 0.8 gives 1.25. It checks every frame but
 * recomputes only when the target has changed and an instance exists.
 */
using UnityEngine;

public class cGUI_UserScale_Ignore : MonoBehaviour
{
	public float mLastsyncedScale = 1.0f; 


	private void Start()
	{
		doTheThing(); 
	}

	
	public void doTheThing()
	{
		// Without a live cGUI_UserScale, nothing is applied and mLastsyncedScale is not updated,
		// so the next frame tries again.
		if (mLastsyncedScale != cGUI_UserScale.mTargetScale)
		if (cGUI_UserScale.mInstance != null)
		{
			mLastsyncedScale = cGUI_UserScale.mTargetScale; 

			float inverseScale = 1.0f / cGUI_UserScale.mTargetScale;
			transform.localScale = new Vector3( inverseScale, inverseScale, inverseScale ); 
		}
	}
	public void Update()
	{
		doTheThing(); 
	}
}
