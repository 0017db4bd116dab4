/*
 * Holds an optional transform whose Y position drives top-down sorting in the every-frame
 * subclass.
 */
using UnityEngine;


public class cMapObject_SortingOrder : MonoBehaviour
{
	public Transform mTopDownZSort;
}
