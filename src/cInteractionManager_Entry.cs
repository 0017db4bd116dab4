/*
 * Keeps a shared, growable pool of interaction entries, each holding an entity, an optional map
 * object and an optional map item. findFree returns an active entry that already matches the
 * triple, else reuses the first inactive slot, else appends a new entry, growing the array by six
 * slots when it is full. setActive(false) switches an entry off so that findFree can reuse it.
 */
using System;
using UnityEngine;

public class cInteractionManager_Entry
{
	/// <summary>
	/// Number of slots in use; only indices below it are searched, so entries stored past it are
	/// ignored.
	/// </summary>
	public static int mStaticContainer_Total = 0;

	public static cInteractionManager_Entry[] mStaticContainer = new cInteractionManager_Entry[9];

	public int indexInArray;

	public bool mIsActive;

	public bool mHasAlternativeInteraction;

	public cEntityType mEntity;

	public cMapObject mMapObject;

	public cMapItem mMapItem;

	public void setActive(bool valIn)
	{
		mIsActive = valIn;
	}

	public void set(cEntityType e, cMapObject m = null, cMapItem item = null)
	{
		mEntity = e;
		mMapObject = m;
		mMapItem = item;
		mHasAlternativeInteraction = false;
	}

	/// <summary>
	/// All three references must match, and two nulls count as a match, so set(e) followed by
	/// hasSameProperties(e) is true.
	/// </summary>
	public bool hasSameProperties(cEntityType e, cMapObject m = null, cMapItem item = null)
	{
		if (e == mEntity && m == mMapObject)
		{
			return item == mMapItem;
		}
		return false;
	}

	/// <summary>
	/// Old entries stay in the array; findFree then overwrites them from index 0 with new
	/// instances.
	/// </summary>
	public static void resetAll()
	{
		mStaticContainer_Total = 0;
	}

	public static cInteractionManager_Entry findWithSameProperties(cEntityType e, cMapObject m = null, cMapItem item = null)
	{
		for (int i = 0; i < mStaticContainer_Total; i++)
		{
			if (mStaticContainer[i].mIsActive && mStaticContainer[i].hasSameProperties(e, m, item))
			{
				return mStaticContainer[i];
			}
		}
		return null;
	}

	public static cInteractionManager_Entry findFree(cEntityType e, cMapObject m = null, cMapItem item = null)
	{
		for (int i = 0; i < mStaticContainer_Total; i++)
		{
			if (mStaticContainer[i].mIsActive && mStaticContainer[i].hasSameProperties(e, m, item))
			{
				return mStaticContainer[i];
			}
		}
		for (int j = 0; j < mStaticContainer_Total; j++)
		{
			if (!mStaticContainer[j].mIsActive)
			{
				mStaticContainer[j].set(e, m, item);
				mStaticContainer[j].setActive(valIn: true);
				return mStaticContainer[j];
			}
		}
		if (mStaticContainer_Total >= mStaticContainer.Length)
		{
			Array.Resize(ref mStaticContainer, mStaticContainer.Length + 6);
		}
		mStaticContainer[mStaticContainer_Total] = new cInteractionManager_Entry();
		mStaticContainer[mStaticContainer_Total].set(e, m, item);
		mStaticContainer[mStaticContainer_Total].setActive(valIn: true);
		mStaticContainer[mStaticContainer_Total].indexInArray = mStaticContainer_Total;
		mStaticContainer_Total++;
		return mStaticContainer[mStaticContainer_Total - 1];
	}
}
