/*
 * Keeps per-enemy spawn records in a static pool, where mStaticArray holds the objects and
 * mStaticArrayTotal counts those in use. Clearing the pool only zeroes the count, so later
 * requests reuse the same objects after reset, and the array grows in steps of 50 when full.
 */
using System;
using UnityEngine;

// this class is mainly to serve as placeholder to handle spawning/respawning of enemies
public class cEntityPlaceholder {
	#region *** variables

	public const int STATE_INACTIVE = 0;
	public const int STATE_ALIVE = 1;
	public const int STATE_DEAD = 2;
	public const int STATE_DEAD_BUTCANBEREVIVED = 3;

	// fixed
	public cEntityData mEntityData;
	public cEntity mLinkedEntity;
	public float mCurrentHP;
	public cFactionData mCurrentFaction;
	
	// may be variable
	public int mCurrentState = STATE_ALIVE;
	public cCharacterData mCharacterData;

	public cEntityExtension_Status mExtension_Status;
	public cMapPosition mMapPosition = new cMapPosition(0, 0, 0);
	public cMapPosition mMapPosition_FromMapLoad = new cMapPosition(0, 0, 0);

	// summoning section
	public bool mSummon_IsASummon = false;
	public float mSummon_TimeLeft = 0;

	public bool mLegitimateKill = true;

	public bool mIsRandomMiniBoss = false;
	
	#endregion

	#region *** container

	public static cEntityPlaceholder[] mStaticArray = new cEntityPlaceholder[50];
	public static int mStaticArrayTotal = 0;

	/// <summary>
	/// Clears only the per-spawn flags and references; mEntityData, mLinkedEntity, HP and map
	/// positions carry over when a pooled object is reused.
	/// </summary>
	public void reset() {
		mCurrentState = STATE_ALIVE;
		mCharacterData = null;
		mExtension_Status = null;
		mSummon_IsASummon = false;
		mLegitimateKill = true;
		mIsRandomMiniBoss = false;
		mCurrentFaction = null;
	}
	public void resetFromRespawn() {
		mCurrentFaction = mEntityData!=null ?mEntityData.mFaction :null;
	}

	public void setState(int stateIn) {
		mCurrentState = stateIn;
	}
	public void setEntityData(cEntityData e) {
		mEntityData = e;
		mCurrentFaction = e != null ?e.mFaction : null;
	}

	/// <summary>
	/// True for STATE_ALIVE and STATE_DEAD_BUTCANBEREVIVED, false for STATE_DEAD and
	/// STATE_INACTIVE.
	/// </summary>
	public bool shouldBeDisplayedOnMapPresenter() {
		return (mCurrentState != STATE_DEAD) && (mCurrentState != STATE_INACTIVE);
	}

	public static cEntityPlaceholder container_SpawnNew() {
		cEntityPlaceholder p = container_FindFree();
		p.reset();
		return p;
	}
	/// <summary>
	/// Example: with capacity 50 and all 50 in use, the array grows to 100, a new object goes in
	/// index 50 and the total becomes 51.
	/// </summary>
	public static cEntityPlaceholder container_FindFree() {
		if (mStaticArrayTotal >= mStaticArray.Length) {
			Array.Resize(ref mStaticArray, mStaticArray.Length + 50);
		} else if (mStaticArray[mStaticArrayTotal] != null) {
			mStaticArray[mStaticArrayTotal].reset();
			mStaticArrayTotal++;
			return mStaticArray[mStaticArrayTotal - 1];
		}
		cEntityPlaceholder q = new cEntityPlaceholder();
		mStaticArray[mStaticArrayTotal] = q;
		mStaticArrayTotal++;
		return q;
	}

	/// <summary>
	/// Grows only when sizeIn reaches the current length; for example, sizeIn 60 on a 50-slot array
	/// gives 110 slots.
	/// </summary>
	public static void container_EnsureSize(int sizeIn) {
		if (sizeIn >= mStaticArray.Length) {
			Array.Resize(ref mStaticArray, sizeIn + 50);
		}
	}

	public static void container_ClearAll() {
		mStaticArrayTotal = 0;
	}

	#endregion


	#region *** logic

	#endregion


}
