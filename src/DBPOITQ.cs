/*
 * Builds the point-of-interest table and saves or restores each entry's discovery and completion
 * state. Awake keeps the first instance registered and alive across scene loads. loadDatabase sets
 * the table size and a cursor animation for each base type, creates one my-location entry, and
 * then runs the list passes. The static cr helpers build typed entries with names, positions and
 * discovery areas. toSaveString and parseFromSaveString_ must walk the entries in the same order
 * with the same prosperity data present, because the completion flag is stored only for entries
 * that have it. cProjectile_GamePrefab holds a prefab's game object and its optional shot and idle
 * sounds.
 */
using UnityEngine;
using System.IO;

public class DBPOITQ : DBPOI
{
    public void Awake()
    {
        // A later copy finds mInstance already set and removes itself, so only the first one stays
        // registered.
        if (mInstance != null)
        {
            Destroy(this);
            return;
        }
        mInstance = this;
        DontDestroyOnLoad(this);
    }


    public override void loadDatabase()
    {
        DBPOI.setArraySize(3);

        // Every base type first gets the slow flicker cursor, and the next line then overrides the
        // my-location type.
        for (int i = 0; i < MAX_BASETYPES; i++) mBaseTypeAnimationName[i] = "mapCursor_FlickerSlow";
        mBaseTypeAnimationName[BASETYPE_MYLOCATION] = "mapCursor_UpAndDown";

        DBPOI.cr(0, BASETYPE_MYLOCATION);

        // These passes run after the entry is created, so they see the finished list.
        otherList_CanBeDiscoveredByBoundaryList_AfterInit();
        otherList_SortByY_AfterInit();

        cUtil.log("Database POI TQ loaded! Total=" + DBPOI.mTotal);
    }

    public static cPOIData crPortalDest(int indexLabelIn_NOTUSED, int mapIndexIn, int xIn, int yIn, string nameIn)
    {
        cPOIData ret = DBPOI.cr(indexLabelIn_NOTUSED, BASETYPE_PORTAL);

        // Tile coordinates are shifted by half a tile to the cell centre, so tile (3, 7) on map 2
        // becomes (3.5, 7.5).
        ret.mMapPosition_NonDiscovery = new cMapPosition(xIn + 0.5f, (yIn + 0.5f), mapIndexIn);
        ret.mLanguage = cLanguage.lang(nameIn);
        ret.mLanguage.mNameWithColor = cTextCol.blue(nameIn);

        return ret;
    }


    public static cPOIData crWeatherRegion(int indexLabelIn_NOTUSED, int mapIndexIn, int xIn, int yIn, int wIn, int hIn)
    {
        cPOIData ret = DBPOI.cr(indexLabelIn_NOTUSED, BASETYPE_WEATHERREGION);

        // The region's discovery area is exactly the given rectangle, and no message is shown when
        // it is discovered.
        ret.discovery_AddXYWHArea(mapIndexIn, xIn, yIn, wIn, hIn, true);
        ret.mDiscovery_ShowMessageOnDiscovery = false;

        return ret;
    }

    public static cPOIData crFastTravel(int indexLabelIn_NOTUSED, string nameIn, int mapIndexIn, int finalTargetXIn, int finalTargetYIn)
    {
        cPOIData ret = DBPOI.cr(indexLabelIn_NOTUSED, BASETYPE_FASTTRAVEL);

        ret.mLanguage = cLanguage.lang(nameIn);
        ret.mLanguage.mNameWithColor = cTextCol.green(nameIn);

        ret.mMapPosition_NonDiscovery = new cMapPosition(finalTargetXIn + 0.5f, (finalTargetYIn + 0.5f), mapIndexIn);
        // The discovery area is a 10 by 10 square that starts 5 tiles lower on each axis, so
        // target (20, 30) gives an area from (15, 25) to (25, 35).
        ret.discovery_AddXYWHArea(mapIndexIn, finalTargetXIn - 5, finalTargetYIn - 5, 10, 10);

        return ret;
    }
    public static cPOIData crSpawnPoint(int indexLabelIn_NOTUSED, int mapIndexIn, int finalTargetXIn, int finalTargetYIn)
    {
        // Uses the default spawn-point name instead of a passed one, the same discovery square as
        // fast travel, and no discovery message.
        cPOIData ret = DBPOI.cr(indexLabelIn_NOTUSED, BASETYPE_BLOODSPAWN);

        ret.mLanguage = cLanguage.poi_LanguageDefault_SpawnPoint;
        ret.mMapPosition_NonDiscovery = new cMapPosition(finalTargetXIn + 0.5f, (finalTargetYIn + 0.5f), mapIndexIn);
        ret.discovery_AddXYWHArea(mapIndexIn, finalTargetXIn - 5, finalTargetYIn - 5, 10, 10);
        ret.mDiscovery_ShowMessageOnDiscovery = false;
        ret.mIsSpawnPoint = true;
        return ret;
    }


    public static cPOIData crSettlement(int indexLabelIn_NOTUSED, ref cPOIData refIn, string nameIn, bool hasProsperityData = true, cReward rewardOnComplete = null, bool hasBeenDiscoveredByDefault = false)
    {

        // The entry is stored through refIn as well as returned. Prosperity data, which decides
        // whether a completion flag is saved, is created only when hasProsperityData is true.
        refIn = DBPOI.cr(indexLabelIn_NOTUSED, BASETYPE_SETTLEMENT, null,
            hasBeenDiscoveredByDefault, 
            hasProsperityData ? new cProsperityData() : null,
            null,
            rewardOnComplete);

        refIn.mLanguage = cLanguage.lang(nameIn);
        refIn.mLanguage.mNameWithColor = cTextCol.gold(nameIn);

        return refIn;
    }

    public static cPOIData crDungeon(int indexLabelIn_NOTUSED, int levelIn, ref cPOIData refIn, string nameIn, int mapIndex, int mapPositionX, int mapPositionY, cItemData reward1, cItemData reward2)
    {

        // Builds the entry through the other overload, then adds the given map for discovery and
        // places a world map cursor at the tile centre without a map index.
        refIn = crDungeon(indexLabelIn_NOTUSED, levelIn, ref refIn, nameIn, reward1, reward2, true);

        refIn.discovery_AddExtraMapIndexes(new int[]{ mapIndex });
        refIn.mMapPosition_WorldMapCursorPosition_CanBeNull = new cMapPosition(mapPositionX + 0.5f, (mapPositionY + 0.5f));

        return refIn;
    }
    public static cPOIData crDungeon(int indexLabelIn_NOTUSED, int levelIn, ref cPOIData refIn, string nameIn, cItemData reward1, cItemData reward2, bool canBeCompleteted = true)
    {
        return refIn;
    }



    /// <summary>   Saves to string.  </summary>
    public static void toSaveString(BinaryWriter writer)
    {
        // The count goes first so the reader knows how many entries follow.
        writer.Write(mTotal);


        for (int i = 0; i < DBPOI.mTotal; i++)
        {
            writer.Write(mData[i].mDiscovery_HasDiscovered);
            // Only entries with prosperity data get a second flag, so the length of each record
            // depends on that layout.
            if(mData[i].mProsperityData != null)
            {
                writer.Write(mData[i].mProsperityData.mHasBeenMarkedAsComplete);
            }
        }

    }

    /// <summary>   Parses from string.  </summary>
    public static bool parseFromSaveString_(BinaryReader reader)
    {
        // Any read failure, such as a truncated stream, returns false, and entries read before it
        // keep their loaded values.
        try
        {
            int s = reader.ReadInt32();
            cUtil.log("Loading POI total=" + s + ", should be =" + mTotal);
            for (int i = 0; i < s; i++)
            {
                mData[i].mDiscovery_HasDiscovered = reader.ReadBoolean();

                if(mData[i].mProsperityData != null)
                {
                    mData[i].mProsperityData.mHasBeenMarkedAsComplete = reader.ReadBoolean();
                }
            }

            // If the save holds 2 entries and mTotal is 3, entry 2 is reset to undiscovered, and
            // its completion flag is left unchanged.
            for (int i = s; i < DBPOI.mTotal; i++)
            {
                mData[i].mDiscovery_HasDiscovered = false;
            }
        }
        catch
        {
            return false;
        }

        return true;
    }
}

//NOTE: this is the "data class". It is NEVER instantiated by UnityEngine. It is strictly the class where you define all the data a prefab must use in unity engine
//This is also why most public members are just data, and not functions, instead of "GetComponent<cProjectile_GamePrefab_GamePrefab>().pos()" we will have "GetComponent<cProjectile_GamePrefab_GamePrefab>().mLife" from the outside.
public class cProjectile_GamePrefab
{
    public GameObject mGameObject = null;//don't dispose, scene manages
    public cAudioClipGroup mAudioSFX = null;    //Shot and idle can be null
    public cAudioClipGroup mAudioSFX_Idle = null;    //Shot and idle can be null

    public cProjectile_GamePrefab(GameObject go, cAudioClipGroup audio, cAudioClipGroup audioIdle = null)
    {
        mGameObject = go;
        mAudioSFX = audio;
        mAudioSFX_Idle = audioIdle;
    }
}
