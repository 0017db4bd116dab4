/*
 * Builds a static, index-addressed table of terrain definitions. setArraySize allocates the table.
 * Each cr call then creates a cTerrainData in the next free slot, derives its visibility blocking
 * and collision code from the base type, and loads its sprite variations. Sprites come either from
 * the instance's sprite bank, read in sequence through a shared cursor, or from a sprite atlas
 * probed for numbered sprite names. The second cr overload and copyFromPrevious clone an earlier
 * entry with a new render colour and keep the sprite bank cursor in step. cr dereferences
 * mInstance, so it must be set before any entry is created.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;

public class DBTerrain : MonoBehaviour
{
    /// <summary>
    /// Only the first cr overload sets this, so copyFromPrevious always clones the latest entry
    /// built from a sprite name, never a clone; creating A, then two copies from previous, gives
    /// two copies of A.
    /// </summary>
    private static cTerrainData mPreviouslySetTerrainData = null;

    public static cTerrainData[] mData = null;

    /// <summary>
    /// Next free slot in mData and the count of entries; cr writes at this index and then
    /// increments it, so entries get consecutive indices from 0.
    /// </summary>
    public static int mTotal = 0;

    public static DBTerrain mInstance = null;

    public cSpriteBank mSpriteBank;

    public bool mSpriteBank_Enabled = true;

    public virtual void loadDatabase()
    {
    }

    /// <summary>
    /// Allocates only on the first call; a later call with another size keeps the existing array,
    /// and cr throws an index exception once mTotal reaches its length.
    /// </summary>
    public static void setArraySize(int sizeIn)
    {
        if (mData == null)
        {
            mData = new cTerrainData[sizeIn];
        }
    }

    public static cTerrainData get(int indexIn)
    {
        return mData[indexIn];
    }

    /// <summary>
    /// Returns null instead of throwing for a negative or too-large index; mData must already be
    /// allocated.
    /// </summary>
    public static cTerrainData getSafe(int indexIn)
    {
        if (indexIn >= 0 && indexIn < mData.Length)
        {
            return mData[indexIn];
        }
        return null;
    }

    public const byte COLLISION_NORMAL_GROUND = 0;
    public const byte COLLISION_WATER = 1;
    public const byte COLLISION_WALL = 2;

    public const int BASETYPE_GROUND = 0;
    public const int BASETYPE_WALL = 1;
    public const int BASETYPE_WATER = 2;
    public const int BASETYPE_WATER_TRANSITION = 3;
    public const int BASETYPE_PIT = 4;

    public const int SUBTYPE_NONE = 0;
    public const int SUBTYPE_LAVA = 1;
    public const int SUBTYPE_POISON = 2;

    private static Sprite[] mSpritesForLoading = new Sprite[50];
    private static int mSpriteVariations = 0;
    /// <summary>
    /// Cursor into the sprite bank's parallel arrays; each cr call consumes one entry's slots, so
    /// the order of cr calls decides which bank slots each entry gets.
    /// </summary>
    private static int mSpriteBank_CurrentIndex = 0;

    public static cTerrainData cr(ref cTerrainData refIn, string spriteNameIn = "", int baseTypeIn = DBTerrain.BASETYPE_GROUND, int subTypeIn = DBTerrain.SUBTYPE_NONE)
    {
        refIn = new cTerrainData();

        mData[mTotal] = refIn;

        refIn.mSpriteName = spriteNameIn;

        refIn.mBaseType = baseTypeIn;

        refIn.mIndexInContainer = mTotal;

        refIn.mDoesVisiblyBlock = baseTypeIn == DBTerrain.BASETYPE_WALL;

        refIn.mSubType = subTypeIn;

        // Bank path: the variation count is read at the cursor, then that many consecutive sprites
        // are taken; for example, cursor 4 with count 3 takes sprites 4, 5 and 6 and leaves the
        // cursor at 7. An entry with zero variations still consumes one slot.
        if (mInstance.mSpriteBank != null && mInstance.mSpriteBank_Enabled)
        {
            mSpriteVariations = mInstance.mSpriteBank.mNumVariationsHere[mSpriteBank_CurrentIndex];

            if (mSpriteVariations <= 0)
            {
                refIn.mSpriteData = null;
                refIn.mSpriteVarations = 0;
                mSpriteBank_CurrentIndex++;
            }
            else
            {
                refIn.mSpriteData = new Sprite[mSpriteVariations];
                refIn.mSpriteVarations = mSpriteVariations;

                for (int i = 0; i < mSpriteVariations; i++)
                {
                    refIn.mSpriteData[i] = mInstance.mSpriteBank.mSprites[mSpriteBank_CurrentIndex];
                    mSpriteBank_CurrentIndex++;
                }
            }
        }
        else
        {
            // Atlas path: probes numbered sprites from 0 upward until the first missing one, so
            // "rock" with rock_000 and rock_001 but no rock_002 gives 2 variations; with no atlas
            // the array is empty, and an empty name leaves mSpriteData unset.
            if (spriteNameIn != "")
            {
                mSpriteVariations = 0;

                SpriteAtlas targetSpriteAtlas = cGameSettings.mSpriteAtlas_GameTerrain;
                if (targetSpriteAtlas != null)
                {
                    while (true)
                    {
                        // Pads the index to three digits: 7 becomes _007, 42 becomes _042, and 100
                        // or more is appended as is.
                        if (mSpriteVariations < 10)
                        {
                            mSpritesForLoading[mSpriteVariations] = targetSpriteAtlas.GetSprite(spriteNameIn + "_00" + mSpriteVariations.ToString());
                        }
                        else if (mSpriteVariations < 100)
                        {
                            mSpritesForLoading[mSpriteVariations] = targetSpriteAtlas.GetSprite(spriteNameIn + "_0" + mSpriteVariations.ToString());
                        }
                        else
                        {
                            mSpritesForLoading[mSpriteVariations] = targetSpriteAtlas.GetSprite(spriteNameIn + "_" + mSpriteVariations.ToString());
                        }

                        if (mSpritesForLoading[mSpriteVariations] == null)
                        {
                            break;
                        }
                        else
                        {
                            mSpriteVariations++;
                        }
                    }
                }

                refIn.mSpriteData = new Sprite[mSpriteVariations];
                refIn.mSpriteVarations = mSpriteVariations;
                for (int i = 0; i < mSpriteVariations; i++)
                {
                    refIn.mSpriteData[i] = mSpritesForLoading[i];
                }
            }
        }

        // Only wall and water get their own collision codes; ground, water transition, pit and any
        // other base type collide as normal ground.
        switch (baseTypeIn)
        {
            default: refIn.mCollisionTypeBYTE = DBTerrain.COLLISION_NORMAL_GROUND; break;
            case DBTerrain.BASETYPE_WALL: refIn.mCollisionTypeBYTE = DBTerrain.COLLISION_WALL; break;
            case DBTerrain.BASETYPE_WATER: refIn.mCollisionTypeBYTE = DBTerrain.COLLISION_WATER; break;
        }

        mTotal++;

        mPreviouslySetTerrainData = refIn;

        return refIn;
    }

    /// <summary>
    /// The clone holds the same sprite array reference as the source, copies its name, types,
    /// collision code and footstep clip group, and recomputes visibility blocking from the base
    /// type.
    /// </summary>
    public static cTerrainData cr(ref cTerrainData refIn, cTerrainData copyFrom, cColor colIn)
    {
        refIn = new cTerrainData();

        mData[mTotal] = refIn;

        refIn.mBaseType = copyFrom.mBaseType;

        refIn.mIndexInContainer = mTotal;

        refIn.mDoesVisiblyBlock = (refIn.mBaseType == DBTerrain.BASETYPE_WALL);

        refIn.mSubType = copyFrom.mSubType;

        refIn.mSpriteData = copyFrom.mSpriteData;
        refIn.mSpriteName = copyFrom.mSpriteName;
        refIn.mSpriteVarations = copyFrom.mSpriteVarations;

        if (mInstance.mSpriteBank != null && mInstance.mSpriteBank_Enabled)
        {
            // Advances the bank cursor by what the source consumed (its variation count, or 1 when
            // it has none), so entries created after the clone still read the right bank slots.
            mSpriteBank_CurrentIndex += refIn.mSpriteVarations > 0 ? refIn.mSpriteVarations : 1;
        }

        refIn.mRenderColor = colIn;

        refIn.mCollisionTypeBYTE = copyFrom.mCollisionTypeBYTE;

        refIn.mSFX_FootstepAudioClip = copyFrom.mSFX_FootstepAudioClip;

        mTotal++;

        return refIn;
    }

    /// <summary>
    /// Needs an earlier call to the first cr overload, because the previous-entry field starts
    /// null.
    /// </summary>
    public static void copyFromPrevious(ref cTerrainData refIn, cColor colIn)
    {
        cr(ref refIn, mPreviouslySetTerrainData, colIn);
    }
}
