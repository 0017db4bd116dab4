/*
 * Links this object to the nearest cMapObject among its ancestors when none was assigned.
 */
using UnityEngine;


public class cMapObject_Sub_HitSwitch : MonoBehaviour
{
	public cMapObject mLinkedMapObject;

	public void Start()
	{
		// Starts at the parent, so a cMapObject on this GameObject itself is ignored, and stops at
		// the first ancestor that has one.
		for (Transform parent = base.transform.parent; parent != null && mLinkedMapObject == null; parent = parent.parent)
		{
			mLinkedMapObject = parent.GetComponent<cMapObject>();
		}
	}

	private void OnTriggerEnter2D(Collider2D c)
	{
	}
}
