/*
 * An empty MonoBehaviour component; its Start and Update have no bodies.
 */
using UnityEngine;



public class cBackgroundObject_Tree : MonoBehaviour
{
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
