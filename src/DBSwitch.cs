/*
 * Keeps two static switch tables: mData, filled one entry per cr call in order, and
 * mData_LevelTemporary, a fixed pool created up front and cleared per level. setArraySize must
 * allocate mData before cr is used. cr checks that the caller's expected index matches the running
 * count and logs an error if not, and it counts the switch against its owning POI. Once every
 * switch is registered, completeLoadDatabase hands each POI-owned switch to that POI's prosperity
 * data. The plain accessors index directly, while the Safe ones return null or false for
 * out-of-range input.
 */
using UnityEngine;

public class DBSwitch
{
    public static cSwitchData[] mData;
    public static cSwitchData[] mData_LevelTemporary;


    public static int mTotal;

    public virtual
    void loadDatabase()
    {
        
    }

     
    public static
    void resetLevelTemporarySwitches()
    {
        // Does nothing until the temporary pool exists.
        if (mData_LevelTemporary != null )
        {
            for (int a = 0; a < mData_LevelTemporary.Length; a++)
            {
                mData_LevelTemporary[ a ].mIsActive = false;
            }
        }
    }
    
    public static DBSwitch mInstance;

    public static
    void setArraySize(int sizeIn , int levelTemporarySizeIn = 0)
    {
        // Each array is allocated only once; repeated calls leave existing arrays in place.
        if (mData == null)
        {
            mData = new cSwitchData[ sizeIn ];
        }

        // The temporary pool is created only for a positive size, and every slot gets its own
        // cSwitchData whose database index equals its slot.
        if (mData_LevelTemporary == null && levelTemporarySizeIn > 0)
        {
            mData_LevelTemporary = new cSwitchData[ levelTemporarySizeIn];
            for (int a=0; a< levelTemporarySizeIn; a++)
            {
                mData_LevelTemporary[ a ] = new cSwitchData();
                mData_LevelTemporary[ a ].mIndexInDatabase = a;
            }
            resetLevelTemporarySwitches();
        }
    }

    public static 
    cSwitchData getIndex(int indexIn)
    {
        return mData[ indexIn ];
    }

    public static
    cSwitchData getSafeIndex(int indexIn)
    {
        if (indexIn >= 0 && indexIn < mData.Length   )
        {
            return mData[ indexIn ];
        }
        return null;
    }

    public static
    cSwitchData get(DBSwitchTQ.GlobalSwitch s )
    {
        return mData[ (int)s ];
    }
    public static
    cSwitchData getSafe(DBSwitchTQ.GlobalSwitch s)
    {
        // Only the upper bound is checked here; the enum value is cast to int and used directly as
        // the index.
        if ((int)s < mData.Length)
        {
            return mData[ (int)s ];
        }
        return null;
    }
    public static
    cSwitchData getSafe_MustNotBe0(int indexIn)
    {
        // Index 0 is treated as no switch and yields null, as does any index past the end.
        if (indexIn >= 1 && indexIn < mData.Length)
        {
            return mData[ indexIn ];
        }
        return null;
    }

    public static
    cSwitchData getSafe_LevelTemporary(int indexIn)
    {
        if (mData_LevelTemporary != null && indexIn >= 0 && indexIn < mData_LevelTemporary.Length )
        {
            return mData_LevelTemporary[ indexIn ];
        }
        return null;
    }

    public static
    bool hasBeenActivated(DBSwitchTQ.GlobalSwitch indexIn)
    {
        return mData[ (int)indexIn ].mIsActive;
    }
    public static
    bool hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch indexIn)
    {
        if ((int)indexIn>=0 && (int)indexIn < mData.Length)
        {
            return mData[ (int)indexIn ].mIsActive ;
        }
        return false;
    }
    public static
    bool hasBeenActivated_ANDISPERMANENT(int indexIn)
    {
        // True only when the switch is both active and permanent.
        return mData[ indexIn ].mIsActive && mData[indexIn].mIsPermanent ;
    }

    public static
    bool hasLockThatNeedsAttention_Safe(int indexIn)
    {
        // A switch needs attention when it has not been activated and carries a lock. The range
        // checks come first, so mData is read only for a valid index.
        if (indexIn >= 0 && indexIn < mData.Length && !mData[ indexIn ].mIsActive && mData[indexIn].mLock != null)
        {
            return true;
        }
        return false;
    }
	//cr now only for hard- coded switches

	public static
	cSwitchData cr(int indexIn, bool isPermanentIn = true, cAction action_OnActivateIn = null, cAction action_OnDeactivateIn = null, string nameIn = "", cLock lockIn = null, cFlag flagIn = null , cPOIData belongToPOIData = null )
	{
		// The entry is stored at mTotal whatever indexIn says; indexIn is only compared. For
		// example, cr(5, ...) called as the fourth switch is stored at 3 and logs the mismatch.
		cSwitchData refIn = new cSwitchData();
		mData[ mTotal ] = refIn;

		if (indexIn != mTotal)
		{
			cUtil.log(cTextCol.red("IMPORTANT ERROR! Switch index doesnt match real one! Indexlabel=" + indexIn.ToString() + ", real index=" + mTotal.ToString() ) );
		}

		refIn.mName = nameIn;
		refIn.mIndexInDatabase = mTotal;
		refIn.mIsPermanent = isPermanentIn ;

		refIn.mAction_OnActivate = action_OnActivateIn;
		refIn.mAction_OnDeactivate = action_OnDeactivateIn;
		refIn.mLock = lockIn;

		refIn.mFlagData = flagIn;
		refIn.mBelongsToPOIData = belongToPOIData;

		if (belongToPOIData != null)
		{
			// The POI's pre-count grows here, before completeLoadDatabase adds the switch itself
			// to that POI.
			belongToPOIData.mProsperityData.mSwitch_INITDATABASEPRECOUNT++;
		}

		mTotal++;

		return refIn;
	}
    
    static
    public cSwitchData cr( string nameIn, bool isPermanentIn = false, cAction action_OnActivateIn = null, cAction action_OnDeactivateIn = null , cLock lockIn = null , cFlag flagIn=null, cPOIData belongToPOIData =null )
    {
        // Passing mTotal as the index means the mismatch check cannot fire. This overload defaults
        // isPermanent to false, unlike the indexed one, which defaults to true.
        return cr(mTotal, isPermanentIn, action_OnActivateIn, action_OnDeactivateIn, nameIn, lockIn , flagIn , belongToPOIData );
    }

    public static
    void resetToEmpty_ForNewGame()
    {
        // Clears only the registered entries below mTotal; the level-temporary pool is handled by
        // resetLevelTemporarySwitches.
        for (int a=0; a< mTotal; a++)
        {
            mData[ a ].mIsActive = false;
        }
    }

	public static
	void completeLoadDatabase()
	{
		// Walks entries up to mTotal, so it must run after all cr calls.
		for (int a=0; a< mTotal; a++)
		{
			if ( mData[ a ].mBelongsToPOIData != null)
			{
				mData[ a ].mBelongsToPOIData.mProsperityData.addSwitchToArray (mData[ a ]);
			}

		}
	}
}
