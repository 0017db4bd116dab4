/*
 * Holds a single cMapObjectType reference on a component, with no behaviour of its own.
 */
using UnityEngine;


public class cMOT_ColliderSeparate : MonoBehaviour
{
	public cMapObjectType mMapObjectType;
}
