/*
 * Holds the render and collision codes that crU reads, the static prefab slots, the shared
 * map-object records, and makeTilesets. makeTilesets draws the first sprite of each map object
 * into one PNG atlas and writes a matching PNG key one pixel high. Each atlas cell is filled with
 * a key color derived from the object's index before the sprite is drawn over it, so the cell
 * background and the key pixel at that index share one color.
 */
using System.IO;
using UnityEngine;

public partial class DBMapObjectTQ : DBMapObject
{
    private const int rend_Normal = 0;
    private const int rend_Floor = 1;

    /// <summary>
    /// Circle collision shapes are codes 1 to 4 and box shapes 5 to 8, each at 100, 90, 70 or 50
    /// percent; crU maps each code to the matching prefab field below.
    /// </summary>
    private const int coll_NONE = 0;
    private const int mColl_100Perc = 1;
    private const int mColl_90Perc = 2;
    private const int mColl_70Perc = 3;
    private const int mColl_50Perc = 4;

    private const int mColl_100Perc_BOX = 5;
    private const int mColl_90Perc_BOX = 6;
    private const int mColl_70Perc_BOX = 7;
    private const int mColl_50Perc_BOX = 8;




    /// <summary>
    ///            T I L E S E T S
    /// </summary>
    /// 
    private static GameObject prefab_MapObject_Box_100;
    private static GameObject prefab_MapObject_Box_90;
    private static GameObject prefab_MapObject_Box_70;
    private static GameObject prefab_MapObject_Box_50;
    private static GameObject prefab_MapObject_Breakable;
    private static GameObject prefab_MapObject_Circle_100;
    private static GameObject prefab_MapObject_Circle_90;
    private static GameObject prefab_MapObject_Circle_70;
    private static GameObject prefab_MapObject_Circle_50;
    private static GameObject prefab_MapObject_GenericLightS;
    private static GameObject prefab_MapObject_NoCollision_OrInteraction;
    private static GameObject prefab_MapObject_NoCollision_HasInteraction;
    private static GameObject prefab_MapObject_WideCollisionL;


    public static cAudioCollection_MapObject mAudioCollection_Breakable;

    /// <summary>
    ///             D A T A 
    /// </summary>
    public static cMapObjectData rBarrel_S = new();
    public static cMapObjectData rMoveableStatue = new();
    public static cMapObjectData rAbilityCoin = new();
    public static cMapObjectData rPOIDiscoveryInvisible = new();

    //LIGHTS
    public static cMapObjectData rColorLight_0 = new();
    public static cMapObjectData rColorLight_1 = new();
    public static cMapObjectData rColorLight_2 = new();
    public static cMapObjectData rColorLight_3 = new();
    public static cMapObjectData rColorLight_4 = new();
    public static cMapObjectData rColorLight_5 = new();
    public static cMapObjectData rColorLight_6 = new();
    public static cMapObjectData rColorLight_7 = new();

    public static cMapObjectData rEventInvisible = new();
    public static cMapObjectData rMinecartSwitchBasedPermanentStoredObstruction = new();

    public static cMapObjectData rLadder_Iron_U_ASPORTAL = new();
    public static cMapObjectData rMirrorSpecial = new();






    public DBMapObjectTQ() { }


    /// <summary>
    /// loadDatabase calls makeTilesets only while this flag is true.
    /// </summary>
    private static bool mMakeTilesets = false;
    public static void makeTilesets()
    {
        // 20 columns by 30 rows gives 600 cells; each cell is 62 by 29 pixels (the 24 by 24 grid
        // plus 38 and 5 of spacing), so the atlas is 1240 by 870.
        int numCol = 20;
        int numRow = 30;

        int gridW = 24;
        int gridH = 24;

        int extraXSpaceOnTile = 38;
        int extraYSpaceOnTile = 5;

        int gridW_WithSpaceAroundIt = gridW + extraXSpaceOnTile;
        int gridH_WithSpaceAroundIt = gridH + extraYSpaceOnTile;

        int fullHeightWith = gridH_WithSpaceAroundIt * numRow;

        Texture2D tileset = new(gridW_WithSpaceAroundIt * numCol, fullHeightWith, TextureFormat.ARGB32, false);
        Texture2D tileKey = new(1000, 1, TextureFormat.ARGB32, false);

        int mapObjectIndex = 0;
        cMapObjectData data = null;

        // Columns form the outer loop, so index = col * 30 + row: objects fill a column from top
        // to bottom before moving right, and index 31 lands in column 1, row 1.
        for (int col = 0; col < numCol; col++)
        {
            for (int row = 0; row < numRow; row++)
            {
                data = DBMapObject.get(mapObjectIndex);
                if (data.mSpriteData != null)
                {
                    Sprite sData = data.mSpriteData[0];
                    // Sprites taller than 24 pixels are cut to their bottom 24 rows, because the
                    // copy starts at the rect's y, which is its lowest row.
                    int gridHOfSprite = Mathf.Min(gridH, (int)sData.textureRect.height);

                    int pivotStartX = col * gridW_WithSpaceAroundIt;
                    // Texture y grows upward, so row 0 starts at the top edge (870) and each later
                    // row starts 29 pixels lower.
                    int pivotStartY = fullHeightWith - (row * gridH_WithSpaceAroundIt);

                    //tile keys are written in color, with the lowest channel value being 100
                    int lowestRGB_Possible = 100;
                    int maxRGB_Possible = 255 - lowestRGB_Possible;

                    Color tileKeyColor = new(lowestRGB_Possible / 255.0f, lowestRGB_Possible / 255.0f, lowestRGB_Possible / 255.0f, 1.0f);

                    // The index is scaled by 5 and spread over the channels in base 155 from a
                    // floor of 100. Index 40 gives 200, so r = 100 + 45, g = 100 + 1 and b = 100.
                    // Every channel stays at or above 100, so keys never match the black used for
                    // objects without sprites.
                    int mapObjectIndexByFive = mapObjectIndex * 5;

                    tileKeyColor.r = (lowestRGB_Possible + (mapObjectIndexByFive % maxRGB_Possible)) / 255.0f;
                    tileKeyColor.g = (lowestRGB_Possible + (mapObjectIndexByFive / maxRGB_Possible)) / 255.0f;
                    tileKeyColor.b = (lowestRGB_Possible + ((mapObjectIndexByFive / maxRGB_Possible) / maxRGB_Possible)) / 255.0f;

                    // The fill stops one pixel short of the cell's right and bottom edges, which
                    // leaves a one-pixel gap between neighbouring cells.
                    for (int i = 0; i < gridW_WithSpaceAroundIt - 1; i++)
                    {
                        for (int j = 0; j < gridH_WithSpaceAroundIt - 1; j++)
                        {
                            tileset.SetPixel(pivotStartX + i, (pivotStartY - gridH_WithSpaceAroundIt) + (gridH_WithSpaceAroundIt - 1) - j, tileKeyColor);
                        }
                    }

                    tileset.SetPixels(pivotStartX, pivotStartY - gridHOfSprite,
                        (int)sData.textureRect.width, gridHOfSprite,
                        sData.texture.GetPixels((int)sData.textureRect.x, (int)sData.textureRect.y, (int)sData.textureRect.width, gridHOfSprite));

                    tileKey.SetPixel(mapObjectIndex, 0, tileKeyColor);
                }
                else
                {
                    // Objects without sprite data get a black key pixel and nothing in their atlas
                    // cell.
                    tileKey.SetPixel(mapObjectIndex, 0, Color.black);
                }

                mapObjectIndex++;
            }
        }

        tileset.Apply();

        File.WriteAllBytes("C:\\Dropbox\\_9thDawnIII\\DevFiles\\MapDev\\tilesets\\mapObjectTest.png", tileset.EncodeToPNG());
        Destroy(tileset);

        tileKey.Apply();

        File.WriteAllBytes("C:\\Dropbox\\_9thDawnIII\\DevFiles\\MapDev\\tilesets\\mapObjectTest_Key.png", tileKey.EncodeToPNG());
        Destroy(tileKey);
    }

}
