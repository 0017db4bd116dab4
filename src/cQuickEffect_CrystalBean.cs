/*
 * Pools crystal bean effects in a static array. request reuses the first inactive instance, or
 * creates a new one from mStatic_Prefab, which must be assigned first. It then places the
 * instance, sets its sort order and activates it. resetToEmpty_ForNewGame deactivates every pooled
 * instance so all of them can be reused.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Tilemaps;

public class cQuickEffect_CrystalBean : cQuickEffect
{
	public static GameObject mStatic_Prefab;


	/// <summary>
	/// Starts with 5 slots and grows by 10 whenever it is full, giving 5, then 15, then 25.
	/// </summary>
	private static cQuickEffect_CrystalBean[] mStatic_Container;
	private static int mStatic_Container_Total;


	public static void resetToEmpty_ForNewGame()
	{
		for (int j = 0; j < mStatic_Container_Total; j++)
		{
			mStatic_Container[j].setActive(false);
		}
	}


	public static cQuickEffect_CrystalBean request(Vector3 posIn, Transform parentIn, int sortOrderIn)
	{
		if (mStatic_Prefab == null)
		{
			cUtil.log(cTextCol.red("Cannot create cQuickEffect_DebrisBurst - prefab is null"));
			return null;
		}

		cQuickEffect_CrystalBean requested = null;

		if (mStatic_Container == null) mStatic_Container = new cQuickEffect_CrystalBean[5];

		for (int j = 0; j < mStatic_Container_Total; j++)
		{
			// An instance is free once setActive(false) has run, either from a reset or because
			// its particles have stopped.
			if (!mStatic_Container[j].mIsActive)
			{
				requested = mStatic_Container[j];
				break;
			}
		}

		if (requested == null)
		{
			if (mStatic_Container_Total >= mStatic_Container.Length)
			{
				Array.Resize<cQuickEffect_CrystalBean>(ref mStatic_Container, mStatic_Container_Total + 10);
			}

			GameObject objectCreated = cUtil.gameObject_InstantiateFromPrefab(mStatic_Prefab);
			if (objectCreated == null) return null;

			requested = objectCreated.GetComponent<cQuickEffect_CrystalBean>();

			mStatic_Container[mStatic_Container_Total] = requested;
			// The parent is set only when an instance is created, so a reused instance keeps its
			// first parent and parentIn is not applied to it.
			requested.transform.SetParent(parentIn);
			mStatic_Container_Total++;
		}

		// This is null when the prefab lacks this component.
		if (requested == null) return null;

		requested.transform.position = posIn;

		// The sorting group is fetched here if Awake has not stored one yet.
		if (requested.mSortingGroup == null) requested.mSortingGroup = requested.GetComponent<SortingGroup>();
		requested.mSortingGroup.sortingOrder = sortOrderIn;
		requested.setActive(true);

		return requested;

	}
}
