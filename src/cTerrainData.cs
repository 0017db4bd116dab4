/*
 * Holds one terrain definition: its types, collision code, render colour, footstep clip group and
 * sprite variations, filled in by DBTerrain.cr.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;

public class cTerrainData
{
    public int mIndexInContainer;

    public string mName = "";
    public string mSpriteName = "";
    public string mSortingLayerName = "";

    public int mBaseType = DBTerrain.BASETYPE_GROUND;
    public int mSubType = DBTerrain.SUBTYPE_NONE;

    public int mAnimationType;

    public byte mCollisionTypeBYTE = DBTerrain.COLLISION_NORMAL_GROUND;

    public bool mDoesVisiblyBlock;

    public int mSpriteVarations = 1;

    public int mSortingLayerCalculated;

    public Sprite[] mSpriteData;

    public cColor mRenderColor = new cColor(1f, 1f, 1f, 1f);

    public cAudioClipGroup mSFX_FootstepAudioClip;

    /// <summary>
    /// Maps a 0-to-1 value onto a variation; with 4 variations, 0.5 gives index 2 and 1.0 gives 4,
    /// clamped to 3. Null or empty sprite data gives null.
    /// </summary>
    public Sprite resolveSprite(float variationIn = 0)
    {
        if (mSpriteData == null || mSpriteData.Length <= 0)
        {
            return null;
        }

        return mSpriteData[Mathf.Clamp((int)(variationIn * mSpriteVarations), 0, mSpriteVarations - 1)];
    }
}
