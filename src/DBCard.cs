/*
 * Holds the card database in static arrays. setArraySize allocates mData, cr fills it slot by
 * slot, and get, getSafe and the sprite unloader read it back. mTotal counts the filled slots, so
 * every cr call must come after setArraySize and stay within its size.
 */
using UnityEngine;
public class DBCard
{
	public static DBCard mInstance;
	public const int RARITY_NORMAL = 0;
	public static cCardData[] mData;
	public static cCardInventory_GenericLevelGroup[] mCardInventory_GenericLevelGroups_NoShinies = null;
	public static int mTotal = 0;

	public virtual void loadDatabase()
	{
    }

    public static int getTotalUniqueCards()
	{
		return mTotal;
	}
	/// <summary>
	/// Only the first call allocates; later calls keep the existing array and its size.
	/// </summary>
	public static void setArraySize(int sizeIn)
	{
		if(mData == null)
		{
			mData = new cCardData[sizeIn];
		}
	}
	public static cCardData get(int indexIn)
	{
		return mData[indexIn];
	}
	public static cCardData getSafe(int indexIn)
	{
		if(indexIn < mData.Length)
		{
			return mData[indexIn];
		}
		return null;
	}
	public static void unloadAllCardArtworkSprites()
	{
		int i;
		for(i = 0; i < mTotal; i ++)
		{
			mData[i].destroySprite();
		}
	}
	public static void cr(ref cCardData refIn, string nameIn, string artworkSpriteNameIn, cElementData elementIn, int baseLevelIn, int baseRarityIn, int[] stats)
	{
		refIn = new cCardData();
		// Each new card takes the next free slot, and its database index is the count before the
		// increment.
		mData[mTotal] = refIn;
		refIn.mIndexInDatabase = mTotal;
		refIn.mName = nameIn;
		refIn.mElement = elementIn;
		refIn.mBaseLevel = baseLevelIn;
		refIn.mBaseRarity = baseRarityIn;
		refIn.mSprite_ArtworkName_ToLoad = artworkSpriteNameIn;
		refIn.mStat = stats;
		mTotal ++;
	}
}
