/*
 * Keeps a static table of tutorial entries, each holding an integer state and its own slot index.
 * setArraySize allocates the table once, and cr then creates entries in order.
 */
using UnityEngine;


public class DBTutorial
{

    public static DBTutorial mInstance;

    public static int mTotal = 0;
    public static cTutorialData[] mData;
    public virtual void loadDatabase()
    {
    }

    public static void setArraySize(int sizeIn)
    {
        if (mData == null)
        {
            mData = new cTutorialData[sizeIn];
        }
    }

    public static cTutorialData get(int indexIn)
    {
        return mData[indexIn];
    }

    public static cTutorialData getSafe(int indexIn)
    {
        if (indexIn >= 0)
        {
            if (indexIn < mData.Length)
            {
                return mData[indexIn];
            }
        }
        return null;
    }


    /// <summary>
    /// Assigns through ref, so the caller's variable and the table slot hold the same object;
    /// setArraySize must run first.
    /// </summary>
    public static void cr(ref cTutorialData refIn)
    {
        refIn = new cTutorialData();
        mData[mTotal] = refIn;
        refIn.mIndexInDatabase = mTotal;

        mTotal++;
    }
}



public class cTutorialData
{
    public int mState;
    public int mIndexInDatabase;

    public void setState(int stateIn)
    {
        mState = stateIn;
    }
}
