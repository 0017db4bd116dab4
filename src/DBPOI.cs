/*
 * Holds a static table of points of interest (cPOIData), which DBPOI.cr creates in index order and
 * which are then set up through chained setters for map offsets, region behaviour and discovery
 * areas. Each POI's discovery items cover either a whole map index or a rectangle on one map, and
 * position queries test those items in array order. discovery_SyncFromMapPosition finds the first
 * POI containing a position, requests its discovery, and moves weather, darkness and music
 * behaviour from the previous region to the new one. After creation, the otherList_ methods build
 * a boundary-only lookup list and a list sorted by Y. cProsperityData scores a POI from its
 * residents and switches and eases a shown value toward that score.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// One discovery area of a POI, either a whole map index or a rectangle on one map; mType chooses
/// which test isHere applies.
/// </summary>
public class cPOIData_DiscoveryItem {
	public const byte TYPE_MAPINDEX=1;
	public const byte TYPE_BOUNDARY=2;
	public byte mType;
	public int mMapIndex;
	/// <summary>
	/// The right and bottom edges default to 1, so the box is 0..1 until setAsBoundary overwrites
	/// it.
	/// </summary>
	public int mBoundary_LeftX, mBoundary_RightX=1, mBoundary_TopY, mBoundary_BottomY=1;
	public void setAsMapIndex( int mapIndexIn) {
		mType = TYPE_MAPINDEX;
		mMapIndex=mapIndexIn;
	}
	/// <summary>
	/// Edges are stored as x..x+w and y..y+h and tested inclusively, so the box covers w+1 by h+1
	/// tiles; for example x=10, w=4 accepts columns 10 through 14.
	/// </summary>
	public void setAsBoundary( int mapIndexIn, int x, int y, int w, int h) {
		mType = TYPE_BOUNDARY;
		mMapIndex = mapIndexIn;
		mBoundary_LeftX = x;
		mBoundary_RightX = x + w;
		mBoundary_TopY=y;
		mBoundary_BottomY=y+h;
	}
	/// <summary>
	/// Only map-index items can match here; a boundary item on the same map returns false, so
	/// whole-map lookups ignore rectangles.
	/// </summary>
	public bool isHere (int mapIndexIn) {
		if (mType!=TYPE_MAPINDEX) { return false; }
		return mapIndexIn == mMapIndex;
	}
	/// <summary>
	/// Both item types must match the map index. A map-index item then accepts any tile on that
	/// map, while a boundary item also needs mX and mY within the inclusive edges.
	/// </summary>
	public bool isHere( cMapPosition mapPositionIn) {
		if (mapPositionIn.mMapIndex!=mMapIndex) { return false; }
		if (mType!=TYPE_BOUNDARY) { return true; }
		return mapPositionIn.mX>=mBoundary_LeftX && mapPositionIn.mX<=mBoundary_RightX && mapPositionIn.mY>=mBoundary_TopY && mapPositionIn.mY<=mBoundary_BottomY;
	}
}



/// <summary>
/// One point of interest: its display data, world-map placement, discovery areas and the region
/// behaviour applied while the player is inside it. The setters return this, so they can be chained
/// after DBPOI.cr.
/// </summary>
public class cPOIData {
	
	public int mIndexInDatabase;
	public int mType;
	public Sprite mSprite_ForWorldMapIcon;
	public Sprite mSprite_ForWorldMapIcon_Complete_CanBeNull;
	public string mAnimationName = "";
	
	public cLanguageContainer mLanguage;

    public Sprite mSprite_POIPreview;
    public cReward mRewardOnComplete;
    
	public int mFullMapIcon_TileOffsetX;
	/// <summary>
	/// -7 matches the default y parameter of setFullMapOffset.
	/// </summary>
	public int mFullMapIcon_TileOffsetY = -7;
    
    public cProsperityData mProsperityData;

    private string mFilenameForGuideMaker;
    
    //for caves only...
    public int mDungeonLevel;
    
    public cMapPosition mMapPosition_NonDiscovery;
    /// <summary>
    /// When set, for example by discovery_AddXYWHArea, this replaces mMapPosition_NonDiscovery for
    /// world-map placement and for Y sorting.
    /// </summary>
    public cMapPosition mMapPosition_WorldMapCursorPosition_CanBeNull;
    
    public bool mDiscovery_Enabled;
    public bool mDiscovery_HasDiscovered;
    /// <summary>
    /// Starting value that resetToEmpty_ForNewGame copies back into mDiscovery_HasDiscovered.
    /// </summary>
    public bool mDiscovery_HasDiscovered_ByDefault;
    
    public bool mIsSpawnPoint;
    public cPOIData_DiscoveryItem[] mDiscovery_ItemArray;
    /// <summary>
    /// Number of used slots in mDiscovery_ItemArray; the array can be longer because it grows two
    /// slots at a time.
    /// </summary>
    public int mDiscovery_ItemArray_Total;
    
    public bool mDiscovery_ShowMessageOnDiscovery = true;


    public bool mBehaviour_LightingDarknessValEnabled;
    public float mBehaviour_LightingDarknessVal;
    public bool mBehaviour_MusicOverrideEnabled;
    public cAudioClipGroup mBehaviour_MusicOverride;
    public bool mBehaviour_WeatherOverrideEnabled;
    public int mBehaviour_WeatherOverrideState;
    public float mBehaviour_WeatherOverrideSeverityMin=0.5f;
    public float mBehaviour_WeatherOverrideSeverityMax=1f;



    public bool TEMPISLOCKED_FORCONVENTIONDEMO = true;



    /// <summary>
    /// Called for each POI by DBPOI.resetToEmpty_ForNewGame; it restores default discovery and
    /// clears prosperity progress.
    /// </summary>
    public void resetToEmpty_ForNewGame() {
        mDiscovery_HasDiscovered = mDiscovery_HasDiscovered_ByDefault;
        if (mProsperityData != null) {
            mProsperityData.resetToEmpty_ForNewGame();
        }
    }

    /// <summary>
    /// Built once and cached: the name is lowercased, spaces become underscores and apostrophes are
    /// removed, so "Old Man's Cave" becomes "old_mans_cave". With no language container the cache
    /// holds an empty string, which is not null, so the name is never rebuilt.
    /// </summary>
    public string getFileName_ForGuideMaker() {
        if (mFilenameForGuideMaker == null) {
            mFilenameForGuideMaker = (mLanguage != null) ? mLanguage.mName : "";
            mFilenameForGuideMaker = mFilenameForGuideMaker.ToLower ();
            mFilenameForGuideMaker = mFilenameForGuideMaker.Replace (" ", "_");
            mFilenameForGuideMaker = mFilenameForGuideMaker.Replace ("'", "");
        }
        return mFilenameForGuideMaker;
    }

	public cMapPosition getMapPositionForWorldMap() {
		if (mMapPosition_WorldMapCursorPosition_CanBeNull == null) {
			return mMapPosition_NonDiscovery;
		} else {
			return mMapPosition_WorldMapCursorPosition_CanBeNull;
		}
	}


    public bool canBeDiscovered() {
        // A POI that has already been discovered returns false even when discovery is enabled.
        if (mDiscovery_HasDiscovered) { return false; } //dont need to check any further...
        return mDiscovery_Enabled;
	}

    

    public string getNameForDialogue () {
        if (mLanguage == null) { return ""; }
        return mLanguage.getName_WithColor();
	}
	
	public override string ToString() {
        return getNameForDialogue();
	}


    //OFFSETS...
    public cPOIData setFullMapOffset(int xIn, int yIn=-7) {
        mFullMapIcon_TileOffsetX = xIn;
        mFullMapIcon_TileOffsetY = yIn;
        return this;
    }
    

    //BEHAVIOUR...
    public void behaviour_UndoProperties(bool immediately, cPOIData newAmbienceRegionIn_CanBeNull) {

        //undo enabled properties when leaving this region...
        if (mBehaviour_WeatherOverrideEnabled) {
            // Weather is re-randomised only when the next region has no weather override of its
            // own; otherwise that region's behaviour_ApplyProperties sets the weather right after
            // this call.
            if (newAmbienceRegionIn_CanBeNull == null || !newAmbienceRegionIn_CanBeNull.mBehaviour_WeatherOverrideEnabled) { 
                cWeatherManager.state_RandomiseNow_NormalOrRainOnly(immediately, false, true);
            }
        }
        if (mBehaviour_LightingDarknessValEnabled) {
            // Zero means no region darkness. discovery_SyncFromMapPosition compares this static
            // before and after the switch to decide whether the lighting must resync.
            DBPOI.mDarknessValFromRegion_0IsNone = 0;
        }
        if (mBehaviour_MusicOverrideEnabled) {
            // For immediate switches the default music request is skipped, while
            // behaviour_ApplyProperties still requests a new region's override.
            if (!immediately) { //no clips during immediate...
                cAudioMusic.overrideRequest_Default();
            }
        }
    }
    public void behaviour_ApplyProperties(bool immediately) {

        if (mProsperityData != null) {
            // Snaps the shown prosperity value to its target, so entering a region shows the
            // current score with no eased transition.
            mProsperityData.mValue.setCurrent(mProsperityData.mValue.mTarget);
        }

        if (mBehaviour_WeatherOverrideEnabled) {
            // Severity is drawn at random between the stored minimum and maximum each time the
            // region's properties are applied.
            cWeatherManager.state_SetWeather(  mBehaviour_WeatherOverrideState, cUtil.randomFloat (mBehaviour_WeatherOverrideSeverityMin, mBehaviour_WeatherOverrideSeverityMax), true, immediately, true, false);
        }
        if (mBehaviour_LightingDarknessValEnabled) {
            DBPOI.mDarknessValFromRegion_0IsNone = mBehaviour_LightingDarknessVal;
        }
        if (mBehaviour_MusicOverrideEnabled) {
            cAudioMusic.overrideRequest(mBehaviour_MusicOverride);
        }

    }
    /// <summary>
    /// Turns on the weather override with a severity range; the parameter defaults (0.3 to 1)
    /// differ from the field initialisers.
    /// </summary>
    public cPOIData behaviour_Set_WeatherOverride(int weatherStateIn, float severityMin=0.3f, float severityMax=1f) {
        mBehaviour_WeatherOverrideEnabled = true;
        mBehaviour_WeatherOverrideState = weatherStateIn;
        mBehaviour_WeatherOverrideSeverityMin = severityMin;
        mBehaviour_WeatherOverrideSeverityMax = severityMax;
        return this;
    }
    public cPOIData behaviour_Set_Darkness(float darkness_0IsNone_1IsDarker) {
        mBehaviour_LightingDarknessValEnabled = true;
        mBehaviour_LightingDarknessVal = darkness_0IsNone_1IsDarker;
        return this;
    }
    public cPOIData behaviour_Set_MusicOverride(cAudioClipGroup musicClipGroupIn) {
        mBehaviour_MusicOverrideEnabled = true;
        mBehaviour_MusicOverride = musicClipGroupIn;
        return this;
    }
    
    

    //DISCOVERY
    private cPOIData_DiscoveryItem discovery_GetNextItem() {
        // The array is allocated with two slots on first use.
        if (mDiscovery_ItemArray == null) {
            mDiscovery_ItemArray = new cPOIData_DiscoveryItem[2];
            mDiscovery_ItemArray_Total = 0;
        }
        // When the array is full it grows by two slots; for example, adding a third item resizes
        // it from 2 to 4, and existing items keep their indexes.
        if (mDiscovery_ItemArray_Total >= mDiscovery_ItemArray.Length) {
            System.Array.Resize<cPOIData_DiscoveryItem>(ref mDiscovery_ItemArray, mDiscovery_ItemArray_Total + 2);
        }
        cPOIData_DiscoveryItem item = new cPOIData_DiscoveryItem();
        mDiscovery_ItemArray[mDiscovery_ItemArray_Total] = item;
        mDiscovery_ItemArray_Total++;
        return item;
    }

	/// <summary>
	/// Each map index becomes its own map-index item, and the call also turns discovery on.
	/// </summary>
	public cPOIData discovery_AddExtraMapIndexes (int[] mapIndexesIn) {
		mDiscovery_Enabled = true;
		for (int i=0; i<mapIndexesIn.Length; i++) {
            discovery_GetNextItem().setAsMapIndex(mapIndexesIn [i]);
		}
		return this;
	}

	public cPOIData discovery_AddXYWHArea (int mapIndex, int x, int y, int w, int h, bool setWorldMapCursorPositionAtCentre = false) {
		mDiscovery_Enabled = true;
        discovery_GetNextItem().setAsBoundary(mapIndex, x, y, w, h);

		if (setWorldMapCursorPositionAtCentre) {
			// The cursor uses integer halves, so x=10, w=5 gives mX 12.
			mMapPosition_WorldMapCursorPosition_CanBeNull = new cMapPosition (x + (w/2), y + (h/2), mapIndex);
		}
		return this;
	}
	public bool discovery_IsHere (int mapIndexIn) {
		// Only map-index items can match here, so a POI with only rectangles returns false.
		if (!mDiscovery_Enabled||mDiscovery_ItemArray_Total<=0) { return false; }
		for (int i=0; i<mDiscovery_ItemArray_Total; i++) {
			if (mDiscovery_ItemArray[i].isHere(mapIndexIn)) { 
				return true; 
			}
		}
		return false;
	}
	public bool discovery_IsHere (cMapPosition mapPositionIn) {
        // Blood-spawn POIs never match by position, though the map-index overload above can still
        // match them.
        if (!mDiscovery_Enabled || mDiscovery_ItemArray_Total <= 0 || mType==DBPOI.BASETYPE_BLOODSPAWN) { return false; }
		for (int i=0; i<mDiscovery_ItemArray_Total; i++) {
			if (mDiscovery_ItemArray[i].isHere (mapPositionIn)) { 
				return true; 
			}
		}
		return false;
	}
	
}




//GAME DB...
public class DBPOI : MonoBehaviour {

    /// <summary>
    /// These values index the per-type sprite and animation arrays, so each must stay below
    /// MAX_BASETYPES.
    /// </summary>
    public const int BASETYPE_MYLOCATION = 0;
    public const int BASETYPE_DUNGEON = 1;
    public const int BASETYPE_LADDER = 2;
    public const int BASETYPE_CASTLE = 3;
    public const int BASETYPE_FASTTRAVEL = 4;
    public const int BASETYPE_SETTLEMENT = 5;
    public const int BASETYPE_DUNGEON_COMPLETEABLE = 6;
    public const int BASETYPE_PORTAL = 7;
    public const int BASETYPE_WEATHERREGION = 8;
    public const int BASETYPE_BLOODSPAWN = 9;
    public const int MAX_BASETYPES = 10;
    
    /// <summary>
    /// Sprites assigned in the inspector per base type; cr copies the entry for a POI's type into
    /// that POI.
    /// </summary>
    public Sprite[] mBaseTypeCursorSprite = new Sprite[MAX_BASETYPES];
    public Sprite[] mBaseTypeCursorSprite_Complete = new Sprite[MAX_BASETYPES];
    [NonSerialized]
    public string[] mBaseTypeAnimationName = new string[MAX_BASETYPES];


    /// <summary>
    /// POIs in creation order. mTotal counts the slots cr has filled, and a POI's slot equals its
    /// mIndexInDatabase.
    /// </summary>
    public static cPOIData[] mData;
    /// <summary>
    /// Filled by otherList_SortByY_AfterInit. mTotal_YSorted can be less than mTotal because POIs
    /// with no world-map position are skipped.
    /// </summary>
    public static cPOIData[] mData_SORTED_BY_Y_VALUE;
    /// <summary>
    /// Filled by otherList_CanBeDiscoveredByBoundaryList_AfterInit and scanned by
    /// discovery_SyncFromMapPosition while walking around.
    /// </summary>
    public static cPOIData[] mData_CanBeDiscoveredByBoundaryList;
    public static int mTotal;
    public static int mTotal_YSorted;
    public static int mTotal_CanBeDiscoveredByBoundaryList;
    /// <summary>
    /// cr reads per-type sprites and animation names from this instance, so it must be set before
    /// any POI is created.
    /// </summary>
    public static DBPOI mInstance;

   



    //for ambience overiding from a region...
    public static cPOIData mCurrentlyInsideRegion;
    
    //USED FOR JUST PREIVUES IN WORLD MAP...
    public static Sprite mSprite_POIPreview_Undiscovered;





    //AMBIENTLIGHT
    public static float mDarknessValFromRegion_0IsNone;
    



    public virtual void loadDatabase() { }

	/// <summary>
	/// Allocates only on the first call; later calls, even with a different size, leave the array
	/// unchanged.
	/// </summary>
	public static void setArraySize(int sizeIn) {
		if (mData == null) {
			mData = new cPOIData[sizeIn];
		}
	}

    public static cPOIData get(int indexIn) {
		return mData[indexIn];
    }
    /// <summary>
    /// Indexes past the array length give null instead of an exception; slots at or beyond mTotal
    /// hold null anyway.
    /// </summary>
    public static cPOIData getSafe(int indexIn) {
		if (indexIn >= mData.Length) { return null; }
		return mData[indexIn];
    }

	/// <summary>
	/// Compares against mNameOriginal rather than the shown name and returns the first match in
	/// creation order.
	/// </summary>
	public static cPOIData getFromName(string nameIn) {
		for (int i=0; i<mTotal; i++) {
			if (mData[i] != null && mData[i].mLanguage!=null&&mData[i].mLanguage.mNameOriginal == nameIn) {
				return mData[i];
			}
		}
		return null;
	}
    
    
    /// <summary>
    /// Returns as soon as a second discovered fast-travel POI is counted.
    /// </summary>
    public static bool fastTravel_HasMoreThanOneLocaitonBeenDiscovered() {
        
        int totalDiscovered = 0;
        for (int i=0; i<mTotal; i++) {
            if (mData[i].mType==BASETYPE_FASTTRAVEL && mData[i].mDiscovery_HasDiscovered) {
                totalDiscovered++;
                if (totalDiscovered >= 2) {
                    return true;
                }
            }
        }
        return false;

    }


    
    /// <summary>
    /// Distances and the threshold are both squared, so a limit of 25 means 5 tiles. Only strictly
    /// closer POIs replace the current best, so ties keep the earlier one. Only the position's X
    /// and Y are passed to the distance call.
    /// </summary>
    public static cPOIData findNearest (cMapPosition mapPositionIn, float onlyIfWithinDistance_NOSQUAREROOT) {


        cPOIData closest = null;
        float closestDist = 10000;
        for (int i=0; i<mTotal; i++) {
            if (mData[i].mMapPosition_NonDiscovery != null) {
                float dist = mData[i].mMapPosition_NonDiscovery.calcDistance_NOSQUAREROOT(mapPositionIn.mX, mapPositionIn.mY);
                if (dist <= onlyIfWithinDistance_NOSQUAREROOT) {
                    if (closest == null || dist < closestDist) { //closer
                        closest = mData[i];
                        closestDist = dist;
                    }
                }
            }
        }

        return closest;

    }



    /// <summary>
    /// Adds the POI at slot mTotal, so calls must come in index order after setArraySize and after
    /// mInstance is set. The first argument is only compared so that a warning is logged when the
    /// order slips. langNames is indexed by the same slot, so callers pass the full name table, not
    /// one name per call.
    /// </summary>
    public static cPOIData cr( int indexLabelIn_NOTUSED, int typeIn=DBPOI.BASETYPE_DUNGEON, cLanguageContainer[] langNames=null, bool hasBeenDiscoveredByDefault=false, cProsperityData prosperityDataIn=null, Sprite POIPrevImageIn=null, cReward rewardOnComplete = null) {
        cPOIData p = new cPOIData();
        DBPOI.mData[mTotal] = p;
        if (langNames != null) {
            p.mLanguage = langNames[mTotal];
        }
        p.mIndexInDatabase = mTotal;
        if (p.mIndexInDatabase != indexLabelIn_NOTUSED) {
            cUtil.log (cTextCol.red ("WARNING!!!! POI index does NOT match resolved total index! index label=" + indexLabelIn_NOTUSED.ToString ()+ ", index resolved=" + p.mIndexInDatabase.ToString ()));

        }
        p.mType = typeIn;
        p.mDiscovery_HasDiscovered = hasBeenDiscoveredByDefault;
        p.mDiscovery_HasDiscovered_ByDefault = hasBeenDiscoveredByDefault;
        p.mProsperityData = prosperityDataIn;
        if (prosperityDataIn != null) {
            // The back-link lets the prosperity data report completion for this POI through
            // cGameChanger.poi_MarkAsComplete.
            prosperityDataIn.mLinkedPOIData = p; //we need this to let it know when to call COMPLETE!
        }
        p.mSprite_POIPreview = POIPrevImageIn;
        p.mRewardOnComplete = rewardOnComplete;
        p.mSprite_ForWorldMapIcon = mInstance.mBaseTypeCursorSprite[typeIn];
        p.mSprite_ForWorldMapIcon_Complete_CanBeNull = mInstance.mBaseTypeCursorSprite_Complete[typeIn];
        p.mAnimationName = DBPOI.mInstance.mBaseTypeAnimationName[typeIn];
        mTotal++;

        return p;
    }

    public static void resetToEmpty_ForNewGame() {
        // Clears region darkness, then resets every created POI.
        mDarknessValFromRegion_0IsNone = 0;
        for (int i = 0; i < mTotal; i++) {
            mData[i].resetToEmpty_ForNewGame();
        }
    }


    //AUTOMATIC
    public static cPOIData getRegionFromMapIndex_ForGuideMaker(int mapIndexIn) {
        // The first POI in creation order with a map-index item for this map is returned.
        for (int i=0; i<mTotal; i++) {
            if (mData[i].discovery_IsHere(mapIndexIn)) { return mData[i]; }
        }
        return null;
	}

    public static cPOIData getRegionFrom_ForGuideMaker_WorldMapSpecific_MapPosition(cMapPosition mapPositionIn, bool includeWeatherRegions) {
        // Returns null unless the position is on a known overworld map.
        if (mapPositionIn == null) { return null; }
        cMapData mapDataForIndex = DBMap.getSafe (mapPositionIn.mMapIndex);
        if (mapDataForIndex==null||mapDataForIndex.mBaseType != DBMap.BASETYPE_OVERWORLD) { return null; }
        for (int i=0; i<mTotal; i++) {
            // Because && binds tighter than ||, this reads as "weather region and included, or not
            // a weather region", so weather regions count only when includeWeatherRegions is true.
            if (mData[i].mType == DBPOI.BASETYPE_WEATHERREGION && includeWeatherRegions || mData[i].mType != DBPOI.BASETYPE_WEATHERREGION) {
                if (mData[i].discovery_IsHere(mapPositionIn)) { return mData[i]; }
            }
        }
        return null;
    }


    //DISCOVERY FROM MAP POSITION - can be called when gameplay is currently running OR witn potential unknown maps context...
    public static bool discovery_SyncFromMapPosition_RequestLowPriority_FlagBool;
    /// <summary>
    /// Only raises the flag, which updateManual checks.
    /// </summary>
    public static void discovery_SyncFromMapPosition_RequestLowPriority() {
        discovery_SyncFromMapPosition_RequestLowPriority_FlagBool = true;
    }
    /// <summary>
    /// With clearPreivousPOI true, the current region is cleared before it is saved as poiold. No
    /// previous region is then undone, and any region found is treated as newly entered.
    /// </summary>
    public static void discovery_SyncFromMapPosition( cMapPosition mapPositionIn, bool isFromWalkingAroundLookingForBoundaries, bool doBehaviourImmediately, bool clearPreivousPOI = true) {

        if (clearPreivousPOI) {
            mCurrentlyInsideRegion = null;
        }
        discovery_SyncFromMapPosition_RequestLowPriority_FlagBool = false;

        //behaviour...
        cPOIData poiold = DBPOI.mCurrentlyInsideRegion;
        mCurrentlyInsideRegion = null;

        // Walking around scans only the precomputed boundary list, so that list must be built
        // first; other callers scan every POI. In both cases the first match wins.
        if (isFromWalkingAroundLookingForBoundaries) {
            for (int i = 0; i < mTotal_CanBeDiscoveredByBoundaryList; i++) {
                if (mData_CanBeDiscoveredByBoundaryList[i].discovery_IsHere(mapPositionIn)) {
                    mCurrentlyInsideRegion = mData_CanBeDiscoveredByBoundaryList[i];
                    break;
                }
            }
        } else {
            for (int i = 0; i < mTotal; i++) {
                if (mData[i].discovery_IsHere(mapPositionIn)) {
                    mCurrentlyInsideRegion = mData[i];
                    break;
                }
            }
        }
        
        if (mCurrentlyInsideRegion != null) {

            // Prosperity is recalculated only on entering a different region.
            if (mCurrentlyInsideRegion.mProsperityData != null && poiold != mCurrentlyInsideRegion) {
                mCurrentlyInsideRegion.mProsperityData.recalcProsperity(); //note: changed this from updateManual() to this directly, to force an update immediately when outside PLAY mode (e.g. Ambience Maker)
            }

            // Discovery is requested on every sync while inside a region, not only on entry.
            cGameChanger.poi_RequestDiscover(mCurrentlyInsideRegion.mIndexInDatabase); //need this first...
        }
       
        //behaviour...
        float darknessopld = DBPOI.mDarknessValFromRegion_0IsNone;
        if (poiold != mCurrentlyInsideRegion) {
            if (poiold != null) {
                // Undo runs before apply, so the old region's reset to 0 darkness is overwritten
                // by the new region's own value.
                poiold.behaviour_UndoProperties (doBehaviourImmediately, mCurrentlyInsideRegion);
            }
            if (mCurrentlyInsideRegion != null) {
                mCurrentlyInsideRegion.behaviour_ApplyProperties(doBehaviourImmediately);
            }
        }
        if (darknessopld!=mDarknessValFromRegion_0IsNone) {
            cLightManager.syncColor_IfInGame(doBehaviourImmediately);
        }
    }
    
    //this should be done manualy to save excessive loops on population of this array per minute in game...
    public void otherList_CanBeDiscoveredByBoundaryList_AfterInit() {
        // The counter is added to without being reset, so the list is built once, after all cr
        // calls.
        mData_CanBeDiscoveredByBoundaryList = new cPOIData[mTotal];
        for (int i=0; i<mTotal; i++) {
            // A POI qualifies if discovery is enabled or it is a weather region, and it has at
            // least one boundary item; the break adds each POI only once.
            if (mData [i].mDiscovery_Enabled || mData[i].mType == DBPOI.BASETYPE_WEATHERREGION) {
                if (mData [i].mDiscovery_ItemArray_Total > 0) {
                    for (int j = 0; j < mData[i].mDiscovery_ItemArray_Total; j++) {
                        if (mData[i].mDiscovery_ItemArray[j].mType==cPOIData_DiscoveryItem.TYPE_BOUNDARY) {
                            mData_CanBeDiscoveredByBoundaryList [mTotal_CanBeDiscoveredByBoundaryList] = mData [i];
                            mTotal_CanBeDiscoveredByBoundaryList++;
                            break; //no need to continue with other array items
                        }
                    }
                }
            }
        }

    }

    
    /// <summary>
    /// Insertion sort by world-map Y in ascending order, inserting each POI into the prefix that is
    /// already sorted.
    /// </summary>
    public void otherList_SortByY_AfterInit() {
        mData_SORTED_BY_Y_VALUE = new cPOIData[mTotal];
        for (int i=0; i<mTotal; i++) {
            otherList_SortByY_AfterInit_Sub (mData [i]);
        }
    }

    private void otherList_SortByY_AfterInit_Sub(cPOIData p) {
        cMapPosition mp = p.getMapPositionForWorldMap();
        if (mp == null) { return; }
        // Inserts before the first entry with a strictly larger Y, so entries with equal Y keep
        // creation order. For example, with Ys 3 and 5 stored, adding 4 shifts 5 right and puts 4
        // in slot 1.
        for (int i = 0; i < mTotal_YSorted; i++) {
            if (mp.mY < mData_SORTED_BY_Y_VALUE[i].getMapPositionForWorldMap().mY) {
                for (int j = mTotal_YSorted; j > i; j--) {
                    mData_SORTED_BY_Y_VALUE[j] = mData_SORTED_BY_Y_VALUE[j - 1];
                }
                mData_SORTED_BY_Y_VALUE[i] = p;
                mTotal_YSorted++;
                return;
            }
        }
        mData_SORTED_BY_Y_VALUE[mTotal_YSorted] = p;
        mTotal_YSorted++;
    }



    



    public static void updateManual() {

        if (discovery_SyncFromMapPosition_RequestLowPriority_FlagBool) {
            if (cUtil.isUniversalTimeActiveThisFrame_1000ms()) {
            }
        }
        // Only the region the player is currently inside advances its eased prosperity value.
        if (mCurrentlyInsideRegion != null && mCurrentlyInsideRegion.mProsperityData!= null) {
            mCurrentlyInsideRegion.mProsperityData.updateManual();
        }
    }
    
    
    
}







/// <summary>
/// Scores a POI's progress from 0 to 1 using its residents and switches. The precounts set the
/// array sizes on the first add, and recalcProsperity loops over each array's full Length, so the
/// number of adds should match the precount.
/// </summary>
public class cProsperityData {

    public bool mHasBeenCalculatedYet;
    
    public cPOIData mLinkedPOIData;

    public bool mHasBeenMarkedAsComplete;
    
    public int mCharacter_Residents_INITDATABASEPRECOUNT;

    public int mCharacter_Residents_Total;
    public cCharacterData[] mCharacter_Residents;

    public int mSwitch_INITDATABASEPRECOUNT;

    public int mSwitch_Total;
    public cSwitchData[] mSwitchData;



    /// <summary>
    /// recalcProsperity sets the target, and updateManual eases the current value toward it.
    /// </summary>
    public cPercChanger mValue = new cPercChanger (0, 0.3f, 0);
    public cProsperityData () {
        mValue.setCurrentAndTarget_AsSame (0);
    }
    

    public void resetToEmpty_ForNewGame() {
        mValue.setCurrentAndTarget_AsSame(0);
        mHasBeenCalculatedYet = false;
        mHasBeenMarkedAsComplete = false;
    }

    public float getProsperityValue() {
		// Returns the target rather than the eased current value.
		return mValue.mTarget;
    }
    
    
    public void addCharacterToArray(cCharacterData c) {
        if (mCharacter_Residents==null) {
            // The precount must be set before the first add because it fixes the array size; more
            // adds than the precount do not fit.
            mCharacter_Residents = new cCharacterData[mCharacter_Residents_INITDATABASEPRECOUNT];
        }
        mCharacter_Residents [mCharacter_Residents_Total] = c;
        mCharacter_Residents_Total++;
    }
    public void addSwitchToArray(cSwitchData s) {
        if (mSwitchData == null) {
            mSwitchData = new cSwitchData[mSwitch_INITDATABASEPRECOUNT];
        }
        mSwitchData [mSwitch_Total] = s;
        mSwitch_Total++;
    }
    
    
    /// <summary>
    /// Scores 0.5 when no residents or switches are tracked and 1 if already marked complete.
    /// Otherwise each present category weighs 1/categories, split evenly across its entries. For
    /// example, 2 residents (one dead boss, one living non-boss) and 4 switches with one active
    /// give 0.25+0.25+0.125 = 0.625.
    /// </summary>
    public void recalcProsperity() {
        float prop = 0;


        int progressTypesTotal = 0;
        if (mCharacter_Residents!=null) { progressTypesTotal++; }
        if (mSwitchData!=null) { progressTypesTotal++; }
        if (progressTypesTotal == 0) {
			prop = 0.5f;
		} else if (mHasBeenMarkedAsComplete) {
			prop = 1;
		} else {
			
			float oneTypePer_Character = 1f / progressTypesTotal;  //the character only counts for 1 item
			float oneTypePer_Chest = 1f / progressTypesTotal;  //the chest counts for ALL items found
			
			bool isComplete_Characters = true;
			bool isComplete_Chests = true;
			bool isComplete_Switches = true;
			
			
			if (mCharacter_Residents != null) {
				for (int i = 0; i < mCharacter_Residents.Length; i++) {
                    // Bosses count once dead and other residents count while alive, so a dead
                    // non-boss resident lowers the score.
                    if (mCharacter_Residents[i].mType == DBCharacter.BASETYPE_BOSS) {
                        if (mCharacter_Residents[i].isDead()) {
                            prop += 1f / mCharacter_Residents.Length * oneTypePer_Character;
                        } else {
                            isComplete_Characters = false;
                        }
                    } else { //npc has no BEING DEAD...
                        if (!mCharacter_Residents[i].isDead()) {
                            prop += 1f / mCharacter_Residents.Length * oneTypePer_Character;
                        } else {
                            isComplete_Characters = false;
                        }
                    }
                }
			} 
			if (mSwitchData != null) {
				for (int i = 0; i < mSwitchData.Length; i++) {
					if (mSwitchData[i].mIsActive) {
						prop += 1f / mSwitchData.Length * oneTypePer_Chest;
					} else {
						isComplete_Switches = false;
					}
				}
			}
			
			
			// When every resident and switch meets its rule, the value becomes 1 and the linked
			// POI is reported complete.
			if (isComplete_Characters && isComplete_Chests && isComplete_Switches) {
				prop = 1;
				cGameChanger.poi_MarkAsComplete(mLinkedPOIData);
			}
			
			
		}


        // The first calculation snaps the shown value; later ones ease toward the new target.
        if (mHasBeenCalculatedYet) {
            mValue.setTarget(prop);
        } else {
            mValue.setCurrentAndTarget_AsSame (prop);
            mHasBeenCalculatedYet = true;
        }

    }




    public void updateManual() {


        // The minimap resync runs only when updateLinear returns true and a minimap window
        // instance exists.
        if (mValue.updateLinear(Time.deltaTime)) {
			if (cWindow_Minimap.mSpecificClassInstance != null) {
				cWindow_Minimap.mSpecificClassInstance.sync_IfPOIIs(mLinkedPOIData);
            }
        }

    }





}
