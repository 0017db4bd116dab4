/*
 * Holds one fishing spot's fish table, position and extent, plus whether a fish has been caught
 * here in the current game. resolveRandomFish picks a fish within the player's rarity cap and
 * falls back to the default area from DBFishingArea when it picks none.
 */
using UnityEngine;

public class cFishingAreaData
{
	public int mIndexInArray;
	public cPOIData mNearbyPOIData;
	public cItemData[] mFishItemDataArray;
	public cMapPosition mMapPosition = new cMapPosition(0, 0, 0);
	public float mTileRangeHalfX = 1;
	public float mTileRangeHalfY = 1;
	public bool mHasCaughtFishHere;
	public void resetForNewGame()
	{
		mHasCaughtFishHere = false;
    }
	public void resolveRandomFish(float playersResolvedMaxRarity, ref cItemData fishItemData)
	{
		cItemData result = null;
		// A single-entry table always returns that fish, whatever its rarity.
		if (mFishItemDataArray.Length == 1)
		{
			result = mFishItemDataArray[0];
		}
		else
		{
			cItemData backupData = null;
			// Starting at a random index and wrapping around visits each entry once, and the first
			// fish whose multiplier is below the cap and whose check passes wins; a multiplier of
			// 0.25 passes 0.8 to checkChance. If none wins, the rejected fish with the lowest
			// multiplier is used.
			int counter = cUtil.randomInt(0, mFishItemDataArray.Length);
			for (int l = 0; l < mFishItemDataArray.Length; l++)
			{
				if (mFishItemDataArray[counter].mFishingData.mFishing_RarirtyMult < playersResolvedMaxRarity &&
					cUtil.checkChance(1.05f - mFishItemDataArray[counter].mFishingData.mFishing_RarirtyMult))
				{
					result = mFishItemDataArray[counter];
					break;
				}
				else
				{
					if (backupData == null || mFishItemDataArray[counter].mFishingData.mFishing_RarirtyMult < backupData.mFishingData.mFishing_RarirtyMult)
					{
						backupData = mFishItemDataArray[counter];
					}
				}
				counter++;
				if (counter >= mFishItemDataArray.Length)
				{
					counter = 0;
				}
			}
			if (result == null)
			{
				result = backupData;
			}
		}
		fishItemData = result;
        if (fishItemData == null)
        {
            DBFishingArea.mDefault_Data.resolveRandomFish(playersResolvedMaxRarity, ref fishItemData);
        }
    }
	public int getNumberOfTypeOfFishCaughtHere()
	{
		int result = 0;
		for (int i = 0; i < mFishItemDataArray.Length; i++)
		{
			if (mFishItemDataArray[i].mFishingData.hasCaughtOne())
			{
				result++;
			}
		}
		return result;
    }
}
