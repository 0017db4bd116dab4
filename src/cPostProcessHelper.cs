using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Fades a post-processing volume from full strength inside mRadiusInner to none at mRadiusOuter
/// from the camera.
/// </summary>
public class cPostProcessHelper : MonoBehaviour {
	public float mRadiusInner = 10;
	public float mRadiusOuter = 16;
	public float mStrength = 1;
	[NonSerialized] public PostProcessVolume mPostProcessVolume;

    public void Awake() {
		// Volume must be on the same object; without it Update does nothing.
		mPostProcessVolume = transform.GetComponent<PostProcessVolume>();
    }

	public void Update() {
		//Quit out if we missing necessities:
		if (mPostProcessVolume == null || cCamera.mCameraComponent == null) {
			return;
		}
		
		//Find distance to camera:
		float dist = (transform.position - cCamera.mCameraComponent.transform.position).magnitude;

		//Quit out if too far away:
		if (dist > mRadiusOuter) {
			mPostProcessVolume.weight = 0;
			return;
		}

		//Go within radius:
		dist -= mRadiusInner;

		//Adjust ratios:
		dist /= mRadiusOuter-mRadiusInner;
		
		//Finally set it:
		mPostProcessVolume.weight = (1-Mathf.Clamp(dist, 0f, 1f))*mStrength;
	}
}
