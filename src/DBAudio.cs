/// <summary>
/// Keeps a static, fixed-size table of background entries that is sized once, filled in order by
/// cr, and looked up by index or file name. setArraySize must run before cr, because cr writes at
/// slot mTotal and then advances it; later setArraySize calls leave an existing array as it is.
/// </summary>
public class DBBackground
{
    public static cBackgroundData[] mData;
    public static int mTotal;
    public static DBBackground mInstance;

    public virtual void loadDatabase()
    {

    }

    public static void setArraySize(int sizeIn)
    {
        if (mData == null)
        {
            mData = new cBackgroundData[sizeIn];
        }
    }

    public static cBackgroundData get(int indexIn)
    {
        return mData[indexIn];
    }
    /// <summary>
    /// Returns null for an index outside the array, but slots at or above mTotal can still be null.
    /// </summary>
    public static cBackgroundData getSafe(int indexIn)
    {
        if (indexIn >= 0 && indexIn < mData.Length)
        {
            return mData[indexIn];
        }
        return null;
    }
    public static cBackgroundData getByFileName(string nameIn)
    {

        // Scans only the filled slots; the first match wins when file names repeat, and null means
        // no match.
        for (int i = 0; i < mTotal; i++)
        {
            if (mData[i].mFileName == nameIn)
            {
                return mData[i];
            }
        }
        return null;
    }
    public static void cr(int indexIn, string fileNameIn, cColor lightingColorIn = null, string nameIn = "", string descriptionIn = "")
    {
        cBackgroundData background = new cBackgroundData();
        mData[mTotal] = background;

        background.mIndexInDatabase = mTotal;
        background.mFileName = fileNameIn;
        background.mName = nameIn;
        background.mDescription = descriptionIn;
        // A missing lighting colour falls back to white.
        background.mColorLighting = lightingColorIn != null ? lightingColorIn.mColor : UnityEngine.Color.white;

        mTotal++;
    }


    public virtual void toSaveString(ref string s)
    {

    }
    public virtual void parseFromSaveString(ref string s)
    {

    }
}
public class cBackgroundData
{
    public int mIndexInDatabase;
    public string mFileName;
    public string mName;
    public string mDescription;
    public UnityEngine.Color mColorLighting;

}
