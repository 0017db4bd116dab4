/// <summary>
/// Keeps a static table of locks, filled in order through cr, and resetToEmpty_ForNewGame re-locks
/// them for a new game.
/// </summary>
public class DBLock
{
    public static cLock[] mData;
    public static int mTotal = 0;

    public static DBLock mInstance;

    public virtual void loadDatabase() { }

    public static void resetToEmpty_ForNewGame() {
        // Only the first mTotal slots are filled; only each top-level lock's own flag is reset
        // here, while its child locks are left as they are.
        for (int i = 0; i < mTotal; i++) {
            mData[i].mIsLocked = true;
        }
    }

    public static void setArraySize(int sizeIn)
    {
        if (mData == null)
        {
            mData = new cLock[sizeIn];
        }
    }

    public static cLock get(int indexIn)
    {
        return mData[indexIn];
    }

    public static cLock getSafe(int indexIn)
    {
        if (indexIn >= 0 && indexIn < mData.Length)
        {
            return mData[indexIn];
        }
        return null;
    }

    public static void cr(int countIn, cLock lockIn)
    {
        // Stores the lock at the next free slot and records that slot on the lock itself, so the
        // first lock gets index 0.
        mData[mTotal] = lockIn;
        lockIn.mIndexInDatabase = mTotal;
        mTotal++;
    }
    public static void cr(int countIn, ref cLock lockRef, cLock lockIn)
    {
        mData[mTotal] = lockIn;
        // Hands the stored lock back through the ref argument; this overload leaves
        // mIndexInDatabase as it was.
        lockRef = lockIn;
        mTotal++;
    }

}
