/*
 * A growable list of entity data to summon from. add appends an entry and grows the array to
 * mTotal + 20 when it is full. getRandom picks an entry among the first mTotal through
 * cUtil.randomInt, and returns slot 0 when there is at most one entry.
 */
using UnityEngine;

public class cSummonEntityDataCollection  
{
    public int mTotal;
    public cEntityData[] mArray;

    public
    cSummonEntityDataCollection(int arraySizeIn)
    {
        mArray = new cEntityData[ arraySizeIn ];
    }

    public
    void add(  cEntityData e)
    {
        if (mTotal >= mArray.Length)
        {
            System.Array.Resize(ref mArray , mTotal + 20);
        }
        mArray[ mTotal ] = e;
        mTotal++;
    }

    public
    cEntityData getRandom()
    {
        if (mTotal <= 1)
        {
            return mArray[ 0 ];
        }

        return mArray[ cUtil.randomInt(mTotal) ];
    }

}
