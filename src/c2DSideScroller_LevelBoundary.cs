/*
 * Registers its position as a top-left or bottom-right level bound, then deactivates its object
 * and removes itself.
 */
using UnityEngine;

public class c2DSideScroller_LevelBoundary : MonoBehaviour
{
	public bool		isTopLeft;

	void Awake()
	{
		if (isTopLeft)
			cLevelBoundManager.set_TopLet( transform.position );
		else
			cLevelBoundManager.set_BottomRight( transform.position );
	}
	void Start()
	{
		gameObject.SetActive(false);
		Destroy(this);
	}
}
