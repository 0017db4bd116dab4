/*
 * Splits the map into a fixed 77 by 77 grid of chunks and files each placeholder under the chunk
 * its position falls in. init must run before get or mapObjectPlaceholder_Add, since both index
 * mChunkData directly. getSafe returns null for cells outside the grid.
 */
using UnityEngine;

public class cChunkManager
{

    //
    public static bool mHasBeenInit = false;
    public static cChunk[,] mChunkData = null; //hardcoded size!


    //
    public static void init()
    {
        //
        if(mHasBeenInit == true)
            return;


        //
        mHasBeenInit = false;

        //
        mChunkData = new cChunk[77, 77];
        // Every cell gets its own chunk up front, so callers never find a null entry inside the
        // grid.
        for (int i = 0; i < 77; i++)
        {
            for (int p = 0; p < 77; p++)
            {
                mChunkData[i, p] = new cChunk();
            }
        }

    }

    //
    public static void resetAll_PrepareForMapLoading()
    {

    }


    //
    public static cChunk get(int x, int y)
    {
        //
        return mChunkData[x, y];
    }

    //
    public static cChunk getSafe(int x, int y)
    {
        //
        if(x >= 0 && y >= 0 && x < 77 && y < 77)
            return mChunkData[x, y];


        //
        return null;
    }

    //
    public static void mapObjectPlaceholder_Add(cMapObjectPlaceholder placeholderIn)
    {
        // Each chunk covers 13 map units per axis. Position (40, 200) gives chunk (3, 15). The
        // cast happens before the division, so positions from -12 to -1 truncate to 0 and land in
        // chunk 0.
        int tX = (int) placeholderIn.mMapPosition.mX / 13;
        // Placeholders whose chunk falls outside 0 to 76 on either axis fail the check below and
        // are dropped without an error.
        int tY = (int) placeholderIn.mMapPosition.mY / 13;


        //
        if(tX >= 0 && tY >= 0 && tX < 77 && tY < 77)
            mChunkData[tX, tY].mapObjectPlaceholder_Add(placeholderIn);
    }

}
