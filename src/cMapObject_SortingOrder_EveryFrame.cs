/*
 * Each frame sets the SortingGroup's order from the Y of mTopDownZSort, or of this transform when
 * none is set.
 */
using UnityEngine;
using UnityEngine.Rendering;


public class cMapObject_SortingOrder_EveryFrame : cMapObject_SortingOrder
{
	private SortingGroup mSortingGroup;

	public void Awake()
	{
		mSortingGroup = GetComponent<SortingGroup>();
	}

	public void Update()
	{
		// Without a SortingGroup on this GameObject, Update does nothing.
		if (mSortingGroup != null)
		{
			mSortingGroup.sortingOrder = cUtil.calcSortingOrderFromUnityPosition(mTopDownZSort ? mTopDownZSort.position.y : base.transform.position.y);
		}
	}
}
