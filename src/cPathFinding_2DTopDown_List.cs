/*
 * A growable, unsorted tile array used as the pathfinder's open and closed sets. Membership checks
 * scan linearly. The lowest-F tile is found by a scan and removed by shifting later entries down.
 */
using System;

public class cPathFinding_2DTopDown_List
{
    public cTile[] mTileArray = new cTile[100];
    public int mTotal;

    public void reset()
    {
        mTotal = 0;
    }

    public void addTile(cTile n)
    {
        if (mTotal >= mTileArray.Length)
        {
            // When full, grows to 30 slots beyond the current total.
            Array.Resize(ref mTileArray, mTotal + 30);
        }

        mTileArray[mTotal] = n;
        mTotal++;
    }

    public bool isInList(cTile n)
    {
        for (int i = 0; i < mTotal; i++)
        {
            if (n == mTileArray[i])
            {
                return true;
            }
        }
        return false;
    }

    public int getTotal() { return mTotal; }

    /// <summary>
    /// Requires mTotal above zero; on ties the earliest tile wins because the comparison is strict.
    /// </summary>
    public cTile getLowestFScoreAndRemove()
    {
        cTile ret = mTileArray[0];
        int retIndex = 0;
        for (int i = 1; i < mTotal; i++)
        {
            if (mTileArray[i].mPathFinding_F < ret.mPathFinding_F)
            {
                ret = mTileArray[i];
                retIndex = i;
            }
        }
        for (int i = retIndex; i < (mTotal - 1); i++)
        {
            mTileArray[i] = mTileArray[i + 1];
        }
        mTotal--;
        return ret;
    }
}
