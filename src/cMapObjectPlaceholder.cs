/*
 * Records one map object's data, state, position, flag, lock and any live cMapObject linked to it.
 * Instances live in a static pool: container_FindFree hands out the slot at mStaticArrayTotal,
 * either resetting an instance left from an earlier map or creating one. container_ClearAll
 * rewinds the count to zero without dropping instances, so the next load reuses them. The two
 * lookups find a placeholder by data and position through the chunks returned by cChunkManager.
 */
using System;
using UnityEngine;


public class cMapObjectPlaceholder
{
	public cMapObjectData mMapObjectData;

	public int mCurrentState = STATE_ALIVE;

	public cMapPosition mMapPosition = new cMapPosition(0f, 0f, 0);

	public cMapObject mLinkedMapObject;

	public Vector3 mFlipScale = Vector3.one;

	public static int STATE_INACTIVE = 0;

	public static int STATE_ALIVE = 1;

	public static int STATE_DELETINGANIMATION = 2;

	public static int STATE_DELETED = 3;

	public static int STATE_AUTODOOR_OPEN = 4;

	/// <summary>
	/// Shares the value 4 with STATE_AUTODOOR_OPEN, so the state alone does not tell a chest from
	/// an autodoor.
	/// </summary>
	public static int STATE_CHEST_OPEN = STATE_AUTODOOR_OPEN;

	public cFlag mFlag;

	public cLock mLock;

	public static cMapObjectPlaceholder[] mStaticArray = new cMapObjectPlaceholder[50];

	public static int mStaticArrayTotal = 0;

	/// <summary>
	/// Only state, flag and lock are reset; data, position, flip scale and the linked object keep
	/// their old values until the caller overwrites them.
	/// </summary>
	public void reset_ForMapLoading()
	{
		mCurrentState = STATE_ALIVE;
		mFlag = null;
		mLock = null;
	}

	/// <summary>
	/// Answers only for chests with a flag, reading mFlag.mInt1 as the treasure id; any other case,
	/// or an id DBTreasure.getSafe does not resolve, gives null.
	/// </summary>
	public cInventory getIsChest_AndInventoryFromTreasure_Slow()
	{
		if (mMapObjectData.mBaseType == DBMapObject.BASETYPE_CHEST && mFlag != null)
		{
			cTreasureData treasure = DBTreasure.getSafe(mFlag.mInt1);
			if (treasure != null)
			{
				return treasure.mReward_Inventory_CurrentGame;
			}
		}
		return null;
	}

	public void flag_Create(int int1In, int int2In = 0)
	{
		mFlag = new cFlag();
		mFlag.mInt1 = int1In;
		mFlag.mInt2 = int2In;
	}

	public static cMapObjectPlaceholder container_SpawnNew()
	{
		return container_FindFree();
	}

	public static cMapObjectPlaceholder container_FindFree()
	{
		// When the array is full it grows by 50 and falls through to creation: with length 50 and
		// total 50, the array becomes 100 long, the new placeholder goes in index 50 and the total
		// becomes 51.
		if (mStaticArrayTotal >= mStaticArray.Length)
		{
			Array.Resize(ref mStaticArray, mStaticArray.Length + 50);
		}
		else if (mStaticArray[mStaticArrayTotal] != null)
		{
			mStaticArray[mStaticArrayTotal].reset_ForMapLoading();
			mStaticArrayTotal++;
			return mStaticArray[mStaticArrayTotal - 1];
		}
		cMapObjectPlaceholder placeholder = new cMapObjectPlaceholder();
		mStaticArray[mStaticArrayTotal] = placeholder;
		mStaticArrayTotal++;
		return placeholder;
	}

	public static cMapObjectPlaceholder container_FindFromPositionAndType_EXACTLY(cMapPosition positionIn, cMapObjectData moDataIn)
	{
		// Chunk coordinates are the position divided by 13 and truncated, so x 27.5 falls in chunk
		// column 2.
		int px = (int)(positionIn.mX / 13f);
		int py = (int)(positionIn.mY / 13f);
		cChunk chunk = cChunkManager.getSafe(px, py);
		if (chunk != null)
		{
			for (int i = 0; i < chunk.mMapObjectPlaceholderTotal; i++)
			{
				// A match needs the same data reference, a state other than deleted or deleting,
				// and X and Y exactly equal as floats.
				if (chunk.mMapObjectPlaceholderData[i].mMapObjectData == moDataIn && chunk.mMapObjectPlaceholderData[i].mCurrentState != STATE_DELETED && chunk.mMapObjectPlaceholderData[i].mCurrentState != STATE_DELETINGANIMATION && chunk.mMapObjectPlaceholderData[i].mMapPosition.mX == positionIn.mX && chunk.mMapObjectPlaceholderData[i].mMapPosition.mY == positionIn.mY)
				{
					return chunk.mMapObjectPlaceholderData[i];
				}
			}
		}
		return null;
	}

	public static cMapObjectPlaceholder container_FindFromPositionAndType_Nearby(cMapPosition positionIn, cMapObjectData moDataIn, float mustAlsoBeWithinSquaredTileDistance = -1f)
	{
		int px = (int)(positionIn.mX / 13f);
		int py = (int)(positionIn.mY / 13f);
		// Scans the 3 by 3 block of chunks around the position and returns the first match in scan
		// order, which need not be the closest.
		for (int i = -1; i < 2; i++)
		{
			for (int j = -1; j < 2; j++)
			{
				cChunk chunk = cChunkManager.getSafe(px + i, py + j);
				if (chunk != null)
				{
					for (int k = 0; k < chunk.mMapObjectPlaceholderTotal; k++)
					{
						// The distance is compared squared, so a limit of 4 admits placeholders
						// within 2 tiles; the default -1 turns the distance test off.
						if (chunk.mMapObjectPlaceholderData[k].mMapObjectData == moDataIn && chunk.mMapObjectPlaceholderData[k].mCurrentState != STATE_DELETED && chunk.mMapObjectPlaceholderData[k].mCurrentState != STATE_DELETINGANIMATION && (mustAlsoBeWithinSquaredTileDistance == -1f || chunk.mMapObjectPlaceholderData[k].mMapPosition.calcDistance_NOSQUAREROOT(positionIn.mX, positionIn.mY) < mustAlsoBeWithinSquaredTileDistance))
						{
							return chunk.mMapObjectPlaceholderData[k];
						}
					}
				}
			}
		}
		return null;
	}

	public static void container_EnsureSize(int sizeIn)
	{
		// Grows only when sizeIn reaches the current length, to sizeIn plus 50, and leaves
		// mStaticArrayTotal unchanged.
		if (sizeIn >= mStaticArray.Length)
		{
			Array.Resize(ref mStaticArray, sizeIn + 50);
		}
	}

	public static void container_ClearAll()
	{
		mStaticArrayTotal = 0;
	}
}
