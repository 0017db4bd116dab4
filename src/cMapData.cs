/*
 * Plain per-map settings filled in by DBMap.cr. The full-map fields default to centre (0, 0) at
 * zoom 1 until setFullMapZoom changes them.
 */
using UnityEngine;

public class cMapData
{

    // ## DATA
    public int mIndexInDatabase = 0;
    public int mBaseType = 0;
    /// <summary>
    /// Starts as opaque white. DBMap.cr overwrites it through copy onto this existing instance.
    /// </summary>
    public cColor mLightingColor = new cColor(1f,1f,1f, 1f);
    public int mCloud_2DRPG_BehaviourType = 0;
    public cDifficultySettings mDifficultySettings = null;
    public bool mWeatherVisible = false;
    public cAudioClipGroup mMapMusic = null;

    // ## FULL MAP SETTINGS
    public int mFullMap_CentreX = 0;
    public int mFullMap_CentreY = 0;
    public float mFullMap_ZoomMult = 1f;


    //
    public void setFullMapZoom(int centreX, int centreY, float zoomMult = 3f)
    {
        //
        this.mFullMap_CentreX = centreX;
        this.mFullMap_CentreY = centreY;
        // When a caller gives only the centre, the zoom becomes 3 rather than the field default of
        // 1.
        this.mFullMap_ZoomMult = zoomMult;
    }

}
