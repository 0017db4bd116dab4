/*
 * Keeps the faction table: setArraySize allocates it once, and each cr call builds one faction at
 * the next index with a relationship row covering every slot of the array. Pairs are then adjusted
 * through cFactionData, and resetToEmpty_ForNewGame restores each built faction's current row from
 * its stored defaults when a new game starts.
 */
using UnityEngine;

public class DBFaction
{
    public static cFactionData[] mData = null;
    public static int mTotal = 0;
    public static DBFaction mInstance = null;
    public static cFactionData mFactionData_Player = null;
    public virtual void loadDatabase()
    {

    }
    public static void setArraySize(int sizeIn)
    {
        if (DBFaction.mData == null)
        {
            DBFaction.mData = new cFactionData[sizeIn];
        }
    }
    public static cFactionData get(int indexIn)
    {
        return DBFaction.mData[indexIn];
    }
    public static cFactionData getSafe(int indexIn)
    {
        if (indexIn < DBFaction.mData.Length)
        {
            return DBFaction.mData[indexIn];
        }
        return null;
    }
    /// <summary>
    /// The ref parameter stores the new record straight into the caller's field, such as
    /// mFactionData_Player, as well as into the table.
    /// </summary>
    public static void cr(ref cFactionData refIn, string nameIn, string descriptionIn = "")
    {
        refIn = new cFactionData();
        refIn.mIndexInDatabase = DBFaction.mTotal;
        DBFaction.mData[DBFaction.mTotal] = refIn;
        refIn.mName = nameIn;
        refIn.mDescription = descriptionIn;
        // Current and default are separate arrays here; resetToEmpty_ForNewGame later copies the
        // defaults into a fresh current array.
        refIn.mRelationshipWithOtherFaction_Current = new float[DBFaction.mData.Length];
        // Rows are sized by the array capacity, not by mTotal, so setArraySize must already hold
        // the final faction count for every later faction to have a column here.
        refIn.mRelationshipWithOtherFaction_NewGameDefault = new float[DBFaction.mData.Length];
        for (int i = 0; i < refIn.mRelationshipWithOtherFaction_Current.Length; i++)
        {
            // A faction starts at 1.0 with itself and 0.5 with all others, and both values count
            // as friendly because isFriendlyWith treats 0.5 and above as friendly.
            refIn.mRelationshipWithOtherFaction_Current[i] = i == refIn.mIndexInDatabase ? 1.0f : 0.5f;
            refIn.mRelationshipWithOtherFaction_NewGameDefault[i] = i == refIn.mIndexInDatabase ? 1.0f : 0.5f;
        }
        DBFaction.mTotal += 1;
    }
    /// <summary>
    /// Copies the defaults rather than assigning the reference, so afterwards any change to the current
    /// relations leaves the new-game defaults untouched.
    /// </summary>
    public static void resetToEmpty_ForNewGame()
    {
        // Only the mTotal built entries are visited, so unfilled trailing slots of the array are
        // never touched.
        for (int i = 0; i < DBFaction.mTotal; i++)
        {
            DBFaction.mData[i].mRelationshipWithOtherFaction_Current = (float[])DBFaction.mData[i].mRelationshipWithOtherFaction_NewGameDefault.Clone();
        }
    }
    public virtual void toSaveString(ref string s)
    {

    }
    public virtual bool parseFromSaveString_(ref string s)
    {
        return true;
    }
    public virtual void toSaveString(System.IO.BinaryWriter writer)
    {

    }
    public virtual bool parseFromSaveString_(System.IO.BinaryReader reader)
    {
        return true;
    }
}
