using UnityEngine;


public class cMapObject_Sub_HitSwitch : MonoBehaviour
{
	public cMapObject mLinkedMapObject;

	/// <summary>
	/// Walks up the parents until the first cMapObject is found, leaving it null when there is
	/// none.
	/// </summary>
	public void Start()
	{
		for (Transform transform = base.transform.parent; transform != null && mLinkedMapObject == null; transform = transform.parent)
		{
			mLinkedMapObject = transform.GetComponent<cMapObject>();
		}
	}

	private void OnTriggerEnter2D(Collider2D c)
	{
	}
}
