/*
 * Scene markers that pull the camera. Each instance registers in a static array on Awake, and
 * cCamera sums those passing shouldBeIncluded into its average, weighted by mBias on each included
 * axis. Subclasses change only the inclusion test. Destroyed instances leave a null slot, which
 * the sums skip.
 */
using System;
using UnityEngine;
public class cCameraExtraFollowTarget : MonoBehaviour
{
	public bool mIncludeWhilstInBattleToo = false;
	public bool mRelyOnMapObject_MustBeActive;
	public cMapObjectType mRelyOnMapObjectSwitch;
	public Transform m_ActualPoint; //Optional override..
	/// <summary>
	/// Counts as this many targets in the average; OnValidate keeps it at least 1.
	/// </summary>
	public int mBias = 2;
	public bool m_IncludeX = true;
	public bool m_IncludeY = true;
	public void Awake()
	{
		bool exists = false;
		int i;
		for(i = 0; i < mArrayTotal; i ++)
		{
			if(mArray[i] == this)
			{
				exists = true;
				break;
			}
		}
		if(!exists)
		{
			if(mArrayTotal >= mArray.Length)
			{
				System.Array.Resize(ref mArray, mArrayTotal + 5);
			}
		}
		mArray[mArrayTotal] = this;
		mArrayTotal ++;
	}
	/// <summary>
	/// The slot is nulled, but mArrayTotal is not reduced.
	/// </summary>
	public void OnDestroy()
	{
		int i;
		for(i = 0; i < mArrayTotal; i ++)
		{
			if(mArray[i] == this)
			{
				mArray[i] = null;
			}
		}
	}
	public void OnValidate()
	{
		if(mBias < 1)
		{
			mBias = 1;
		}
	}
	/// <summary>
	/// Inactive objects are excluded, and during battle only flagged ones count. With a switch set,
	/// the result follows whether it is activated, inverted when mRelyOnMapObject_MustBeActive is
	/// false.
	/// </summary>
	public virtual bool shouldBeIncluded()
	{
		if(!this.gameObject.activeSelf)
		{
			return false; //Yeah like the VendingMachine on some levels we actually temorarily disable the GO so as not to add to cam focus etc!
		}

		if(!cBattleManager.mIsActive || mIncludeWhilstInBattleToo)
		{
			if(mRelyOnMapObjectSwitch != null)
			{
				if(mRelyOnMapObjectSwitch.switch_IsActivated())
				{
					return mRelyOnMapObject_MustBeActive;
				}
				else
				{
					return !mRelyOnMapObject_MustBeActive;
				}
			}
			return true;
		}
		return false;
	}
	public static void addAll(ref float x, ref float y, ref int targetsX, ref int targetsY)
	{
		int i;
		for(i = 0; i < mArrayTotal; i ++)
		{
			if(mArray[i] != null && mArray[i].shouldBeIncluded())
			{
				mArray[i].add(ref x, ref y, ref targetsX, ref targetsY);
			}
		}
	}
	public static void addAll_DialogueOnly(ref float x, ref float y, ref int targetsX, ref int targetsY)
	{
		int i;
		for(i = 0; i < mArrayTotal; i ++)
		{
			if(mArray[i] != null && mArray[i] is cCameraExtraFollowTarget_DuringDialogue && mArray[i].shouldBeIncluded())
			{
				mArray[i].add(ref x, ref y, ref targetsX, ref targetsY);
			}
		}
	}
	/// <summary>
	/// With bias 2 at x 4, this adds 8 to x and 2 to targetsX; an excluded axis adds nothing to
	/// either sum.
	/// </summary>
	private void add(ref float x, ref float y, ref int targetsX, ref int targetsY)
	{
		if(m_ActualPoint != null)
		{
			x += m_IncludeX ? (m_ActualPoint.transform.position.x * mBias) : 0f;
			y += m_IncludeY ? (m_ActualPoint.transform.position.y * mBias) : 0f;
		}
		else
		{
			x += m_IncludeX ? (transform.position.x * mBias) : 0f;
			y += m_IncludeY ? (transform.position.y * mBias) : 0f;
		}
		targetsX += m_IncludeX ? mBias : 0;
		targetsY += m_IncludeY ? mBias : 0;
	}
	public static cCameraExtraFollowTarget[] mArray = new cCameraExtraFollowTarget[5]; //Will grow as required
	public static int mArrayTotal = 0;
}
