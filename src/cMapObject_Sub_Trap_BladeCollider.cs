/*
 * Blade trigger that links itself to the nearest cMapObject ancestor at Start and reports each
 * entity entering it to cGameChanger as trapped by that object.
 */
using UnityEngine;


public class cMapObject_Sub_Trap_BladeCollider : MonoBehaviour
{
	public cMapObject mLinkedMapObject;

	public void Start()
	{
		for (Transform parent = base.transform.parent; parent != null && mLinkedMapObject == null; parent = parent.parent)
		{
			mLinkedMapObject = parent.GetComponent<cMapObject>();
		}
	}

	private void OnTriggerEnter2D(Collider2D c)
	{
		// Nothing happens when no ancestor was found or the entering collider has no cEntity.
		if (!(mLinkedMapObject == null) && c.gameObject.GetComponent<cEntity>())
		{
			cGameChanger.trap_ProcessTrap_MapObject(c.gameObject.GetComponent<cEntity>(), mLinkedMapObject);
		}
	}
}
