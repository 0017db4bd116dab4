/*
 * Keeps a static table of element definitions. setArraySize allocates the shared array once, and
 * then each cr call fills the next slot in call order. get and getSafe read entries back by index.
 * cElementStats holds a base array and a multiplier array side by side, and copies, sums or zeroes
 * them slot by slot.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DBElement
{
    public static cElementData[] mData;
    protected static int mTotal;
    public static DBElement mInstance;
    public virtual void loadDatabase() { }
    public static void setArraySize(int sizeIn)
    {
        // Only the first call allocates, so later calls with another size are ignored and the
        // array keeps its first length.
        if (mData == null)
        {
            mData = new cElementData[sizeIn];
        }
    }
    public static cElementData get(int indexIn)
    {
        return mData[indexIn];
    }
    public static cElementData getSafe(int indexIn)
    {
        // Only the upper bound is checked, so a negative index still throws. An index inside the
        // array that cr has not filled yet returns null.
        if (indexIn < mData.Length)
        {
            return mData[indexIn];
        }
        return null;
    }
    /// <summary>
    /// Each call takes the slot at mTotal and the language entry with the same index, so
    /// definitions must be created in languageArrayIn order. For example, the third call sees
    /// mTotal 2, fills mData[2] with languageArrayIn[2], then sets mTotal to 3.
    /// </summary>
    public static void cr(ref cElementData refIn, cLanguageContainer[] languageArrayIn, cColor glowColorIn = null, float[] attributeMultsIn = null)
    {
        refIn = new cElementData();
        mData[mTotal] = refIn;
        refIn.mLanguage = languageArrayIn[mTotal];
        refIn.mIndexInDatabase = mTotal;
        refIn.mGlowColor = glowColorIn;
        if (attributeMultsIn != null)
        {
            for (int a = 0; a < attributeMultsIn.Length; a++)
            {
                refIn.mAttributeBonusMults[a] = attributeMultsIn[a];
            }
        }
        mTotal++;
    }
}

public class cElementData
{
    public cLanguageContainer mLanguage;
    public cColor mGlowColor;
    public int mIndexInDatabase;
    public float[] mAttributeBonusMults = new float[5];
    public cElementData()
    {
        for (int a = 0; a < mAttributeBonusMults.Length; a++)
        {
            mAttributeBonusMults[a] = 0.0f;
        }
    }
}

public class cElementStats
{
    public float[] mStat;
    public float[] mStat_MULT;
    /// <summary>
    /// Arrays passed in are kept by reference, not copied, so two instances built from one array
    /// share changes. Without them, each array gets seven zeroed slots.
    /// </summary>
    public cElementStats(float[] statsIn = null, float[] statsMultIn = null)
    {
        if (statsIn != null)
        {
            mStat = statsIn;
        }
        else
        {
            mStat = new float[7];
            for (int a = 0; a < mStat.Length; a++)
            {
                mStat[a] = 0;
            }
        }
        if (statsMultIn != null)
        {
            mStat_MULT = statsMultIn;
        }
        else
        {
            mStat_MULT = new float[7];
            for (int a = 0; a < mStat_MULT.Length; a++)
            {
                mStat_MULT[a] = 0;
            }
        }
    }
    public void set(cElementStats copyIn)
    {
        // The loop runs over this instance's mStat length, so copyIn's arrays must be at least
        // that long, and both arrays here must match in length.
        for (int a = 0; a < mStat.Length; a++)
        {
            mStat[a] = copyIn.mStat[a];
            mStat_MULT[a] = copyIn.mStat_MULT[a];
        }
    }
    public void add(cElementStats addIn)
    {
        for (int a = 0; a < mStat.Length; a++)
        {
            mStat[a] += addIn.mStat[a];
            mStat_MULT[a] += addIn.mStat_MULT[a];
        }
    }
    public void reset()
    {
        for (int a = 0; a < mStat.Length; a++)
        {
            mStat[a] = 0;
            mStat_MULT[a] = 0;
        }
    }
}
