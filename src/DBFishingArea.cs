/*
 * Stores the fishing areas that cr creates in a fixed-size static table and picks the area that
 * applies to a cast. getFromPosition tests the player and lure positions against each area's
 * rectangle and falls back to mDefault_Data, which cFishingAreaData also uses when an area yields
 * no fish.
 */
using UnityEngine;

public class DBFishingArea
{
    public static cFishingAreaData[] mData = null;
    public static int mTotal = 0;
    public static DBFishingArea mInstance = null;
    public static cFishingAreaData mDefault_Data = null;
    public virtual void loadDatabase()
    {

    }
    public static void setArraySize(int sizeIn)
    {
        if (DBFishingArea.mData == null)
        {
            DBFishingArea.mData = new cFishingAreaData[sizeIn];
        }
    }
    public static cFishingAreaData get(int indexIn)
    {
        return DBFishingArea.mData[indexIn];
    }
    public static cFishingAreaData getSafe(int indexIn)
    {
        if (indexIn < DBFishingArea.mData.Length)
        {
            return DBFishingArea.mData[indexIn];
        }
        return null;
    }
    public static cFishingAreaData getFromPosition(cMapPosition playerPosition, cMapPosition lurePosition)
    {
        // Scanning backwards gives later-created areas priority where areas overlap; an area
        // matches only when it is on the player's map and both the player and the lure lie within
        // its half ranges around its centre.
        for (int i = DBFishingArea.mTotal - 1; i >= 0; i--)
        {
            if (
                DBFishingArea.mData[i].mMapPosition.mMapIndex == playerPosition.mMapIndex &&
                DBFishingArea.mData[i].mMapPosition.isInRange(playerPosition, DBFishingArea.mData[i].mTileRangeHalfX, DBFishingArea.mData[i].mTileRangeHalfY) &&
                DBFishingArea.mData[i].mMapPosition.isInRange(lurePosition, DBFishingArea.mData[i].mTileRangeHalfX, DBFishingArea.mData[i].mTileRangeHalfY)
                )
            {
                return DBFishingArea.mData[i];
            }
        }
        // When no area matches, mDefault_Data is returned, and it stays null until something
        // assigns it.
        return mDefault_Data;
    }
    public static cFishingAreaData cr(int mapIndexIn, int tileX, int tileY, float tileRangeX, float tileRangeY, cPOIData neabryPOIData, cItemData[] fishItemDataArray)
    {
		cFishingAreaData data = new cFishingAreaData();
		// Writes at mTotal, so setArraySize must have reserved room; the position object already
		// exists from the field initializer and is updated in place.
		DBFishingArea.mData[DBFishingArea.mTotal] = data;
		data.mIndexInArray = DBFishingArea.mTotal;
		data.mMapPosition.set(tileX, tileY, mapIndexIn);
		data.mFishItemDataArray = fishItemDataArray;
		data.mTileRangeHalfX = tileRangeX;
		data.mTileRangeHalfY = tileRangeY;
		data.mNearbyPOIData = neabryPOIData;
		DBFishingArea.mTotal += 1;
		return data;
    }
}
