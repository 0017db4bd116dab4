/*
 * Holds a static table of map definitions, indexed by map number. setArraySize must run before any
 * cr call, because cr writes into the array it allocates. Each cr call fills the next free slot
 * and advances mTotal, so map indices follow the order of the cr calls. get and getSafe then read
 * entries back by that index.
 */
using UnityEngine;
using System.Collections.Generic; //for list

public class DBMap
{
    // ## BASE TYPES
    public const int BASETYPE_OVERWORLD = 0;
    public const int BASETYPE_DUNGEON = 1;


    // ## INSTANCE
    public static cMapData[] mData;
    /// <summary>
    /// Count of maps created so far. It is also the slot the next cr call writes to.
    /// </summary>
    public static int mTotal = 0;
    public static DBMap mInstance = null;


    //
    public static int mWorldMapIndex = 0;

    //
	public virtual void loadDatabase()
    {
        
	}

    //
    public static void setArraySize(int sizeIn)
    {
        //
        if(mData == null)
            mData = new cMapData[sizeIn];
    }


    //
    public static cMapData get(int indexIn)
    {
        // No bounds check here: an index outside the array throws. Use getSafe when the index may
        // be out of range.
        return mData[indexIn];
    }

    //
    public static cMapData getSafe(int indexIn)
    {
        //
        if(indexIn >= 0 && indexIn < mData.Length)
            return mData[indexIn];


        //
        return null;
    }

    //
    public static void cr(int indexIn, int baseTypeIn, cColor lightingColor, int cloudBehaviourType, bool weatherVisible = false,
        cAudioClipGroup mapMusicIn = null, cDifficultySettings difficultySettings = null)
    {
        //Create
        cMapData mapData = new cMapData();
        // Writing at mTotal throws once mTotal reaches the size given to setArraySize. With a size
        // of 10, the eleventh cr call fails.
        mData[mTotal] = mapData;
        // The map records its own slot, so later code can find its index without searching the
        // table.
        mapData.mIndexInDatabase = mTotal;

        //
        mapData.mBaseType = baseTypeIn;
        mapData.mLightingColor.copy(lightingColor);
        mapData.mCloud_2DRPG_BehaviourType = cloudBehaviourType;
        mapData.mDifficultySettings = difficultySettings;
        mapData.mWeatherVisible = weatherVisible;
        mapData.mMapMusic = mapMusicIn;


        //Increment total
        mTotal ++;
    }

}
