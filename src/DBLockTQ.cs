/*
 * Sizes the lock table to 39 slots, and saves or loads each lock's locked flag as a count followed
 * by one boolean per slot.
 */
using System.IO;
using UnityEngine;

public class DBLockTQ : DBLock
{
    public DBLockTQ()
    {
        DBLock.mInstance = this;
    }

    public override void loadDatabase()
    {
        DBLock.setArraySize(39);
        cUtil.log("Database Lock TQ loaded! Total=" + DBLock.mTotal); // MUST DO *after* all added
    }

    public static void toSaveString(BinaryWriter writer)
    {
        writer.Write(mTotal);

        for (int i = 0; i < mTotal; i++)
        {
            writer.Write(mData[i].mIsLocked);
        }
    }

    /// <summary>
    /// Reads the saved count and then that many booleans; any exception while reading or indexing
    /// returns false, otherwise true.
    /// </summary>
    public static bool parseFromSaveString_(BinaryReader reader)
    {
        try
        {
            int tempTotal = reader.ReadInt32();
            cUtil.log("Loading Locks total=" + tempTotal + ", should be =" + mTotal);
            for (int i = 0; i < tempTotal; i++)
            {
                mData[i].mIsLocked = reader.ReadBoolean();
            }
        }
        catch
        {
            return false;
        }
        return true;
    }
}
