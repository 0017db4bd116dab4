/*
 * Offsets the object from its start position by the camera's offset from it, clamped to mSizeHalf
 * and scaled by mCamMult.
 */
using UnityEngine;

public class c2DSideScroller_ParallaxGroup : MonoBehaviour
{
	public	Vector2 mCamMult = new Vector2(0.2f, 0.3f);
	public	Vector2 mSizeHalf = new Vector2(4, 2);

	[System.NonSerialized]
	private Vector3	mOriginalPosition;
	
	void	Awake()
	{
		mOriginalPosition = transform.position;
	}

	public void Update()
	{
		if (cCamera.mCameraComponent == null)
			return;

		Vector3		res = new Vector3(cCamera.mCurrentTransformPosition_AsVector2.x, cCamera.mCurrentTransformPosition_AsVector2.y, 0) - transform.position;

		// E.g. a camera 10 units to the right clamps to 4, times 0.2 gives a 0.8 offset.
		res.x = Mathf.Clamp( res.x, -mSizeHalf.x, mSizeHalf.x ) * mCamMult.x;
		res.y = Mathf.Clamp( res.y, -mSizeHalf.y, mSizeHalf.y ) * mCamMult.y;
		res.z = 0;

		transform.position = mOriginalPosition + res;
	}
}
