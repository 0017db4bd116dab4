/*
 * Tracks the status effects on one entity in a reusable array of cStatus slots, with mHasStatus as
 * a flag table indexed by database position. addStatus either refreshes an existing active status
 * with the same data or claims a free slot. updateManual ticks each active slot; if any slot asks
 * for a resync, it recalculates the entity and refreshes the status GUI. Removal only deactivates
 * a slot, so mTotal counts slots ever used, and loops run up to it.
 */
using UnityEngine;
using System;

//This is a special class that will hold entity status effects
public class cEntityExtension_Status
{
    public cEntity mLinkedEntity;

    private bool mIsEntityRecalcNeeded; //used internally for processing.

    #region "AllStatus"
    public cStatus[] mStatusArray = new cStatus[4];
    /// <summary>
    /// Inactive slots below this count are handed back out by findFree before the array grows.
    /// </summary>
    public int mTotal;

    //specific status per entity
    public bool[] mHasStatus;
    #endregion


    public cEntityExtension_Status(cEntity entityIn)
    {
        mLinkedEntity = entityIn;
        // One flag for each status in DBStatus, addressed by mIndexInDatabase.
        mHasStatus = new bool[DBStatus.mTotal];

        for (int i = 0; i < mHasStatus.Length; i++)
            mHasStatus[i] = false;
    }

    #region "GetStatus"
    public cStatus getStatus(cStatusData statusDataIn)
    {
        for (int i = 0; i < mTotal; i++)
        {
            // Only an active slot matches, and the first match is returned.
            if (mStatusArray[i].mIsActive && mStatusArray[i].mStatusData == statusDataIn)
                return mStatusArray[i];
        }

        return null;
    }
    #endregion

    public void setLinkedEntity(cEntity e)
    {
        mLinkedEntity = e;
    }

    #region "ManageGameobjects"
    public void respawnAndParentAllGameObjects_FromEntityInScope()
    {
        for (int i = 0; i < mTotal; i++) {
            mStatusArray[i].respawnGameObjectOnly_FromEntityInScope();
        }
    }

    public void removeAndUnparentAllGameObjects_FromEntityOutOfScope()
    {
        for (int i = 0; i < mTotal; i++)
            mStatusArray[i].removeGameObjectOnly_Immediately_FromEntityOutOfScope();
    }
    #endregion

    #region "Gui"
    /// <summary>
    /// Syncs the gui.
    /// </summary>
    public void syncGUI()
    {
        // Only entities with player data have a GUI. Player-controlled ones refresh their own
        // status bar, and others update the companion view on the main player's window.
        if (mLinkedEntity == null || mLinkedEntity.mPlayerData == null)
            return;

        if (mLinkedEntity.mControlledByPlayer != null)
        {
            if (mLinkedEntity.mControlledByPlayer.mPlayerWindow != null && mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats != null && mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.mStatusIconBar != null)
                mLinkedEntity.mControlledByPlayer.mPlayerWindow.mWindow_PlayerStats.mStatusIconBar.sync(mLinkedEntity);
            return;
        }
        else
        {
            cPlayer mainPlayer = cPlayer.getMainPlayer();
            if (mainPlayer != null && mainPlayer.mPlayerWindow != null && mainPlayer.mPlayerWindow.mWindow_PlayerStats != null)
                mainPlayer.mPlayerWindow.mWindow_PlayerStats.syncCompanion_StatusOnly(mLinkedEntity);
        }
    }
    #endregion

    public void clearAll(bool syncGUINow)
    {
        for (int i = 0; i < mTotal; i++)
            mStatusArray[i].setActive(false, true);

        // Resetting the count makes findFree reuse slots from the start.
        mTotal = 0;
        for (int i = 0; i < mHasStatus.Length; i++)
            mHasStatus[i] = false;

        if (syncGUINow)
            syncGUI();
    }

    #region "Adders"
    public bool addStatus(cStatusData statusDataIn, float timeAndStrengthMultIn, bool processFirstTickNow, bool syncGUINow, ref cStatus statusRef)
    {
        // The cap applies only when a positive maximum is set; for example, a maximum of 1.5 turns
        // a request of 2 into 1.5.
        if (statusDataIn.mStrengthMult_Max > 0)
            timeAndStrengthMultIn = Mathf.Min(timeAndStrengthMultIn, statusDataIn.mStrengthMult_Max);

        cStatus status = getStatus(statusDataIn);

        if (status != null)
        {
            // A weaker reapplication leaves the status as it is and returns false. An equal or
            // stronger one replaces the strength and restarts the ticks.
            if (status.mStrengthMult <= timeAndStrengthMultIn)
            {
                status.mStrengthMult = timeAndStrengthMultIn;
                // Ticks are 60% scaled by strength and 40% fixed, then truncated. For base 10:
                // multiplier 2 gives 12 + 4 = 16, and multiplier 0.5 gives 3 + 4 = 7.
                status.mNumberOfTicksLeft = (int)(statusDataIn.mTick_Total_Base * timeAndStrengthMultIn*0.6f + statusDataIn.mTick_Total_Base*0.4f);
                status.mTickDurationLeft = statusDataIn.mTick_Duration_Base;

                if (processFirstTickNow && status.mStatusData.mBaseType == DBStatus.TYPE_TICKBASEDACTION)
                {
					// On a refresh the first tick runs immediately here. A new status only records
					// the request in mJustBeenInit_PlayFirstTickNow.
					cActionManager.processAction(status.mStatusData.mActionPerTick, mLinkedEntity, mLinkedEntity.mControlledByPlayer, mLinkedEntity.getCharacter(), status.mStrengthMult);
				}

                statusRef = status;
                return true;
            }
            statusRef = status;
            return false;
        }

        status = findFree();
        // A reused slot can still hold values from its last status, so these are reset before use.
        status.mExtraValue_ForMiscPurposes = 0;
        status.mBuff_Copy = null;
        status.mStatusData = statusDataIn;
        status.mStrengthMult = timeAndStrengthMultIn;

        status.mNumberOfTicksLeft = (int)(statusDataIn.mTick_Total_Base * timeAndStrengthMultIn*0.6f + statusDataIn.mTick_Total_Base*0.4f);
        status.mTickDurationLeft = statusDataIn.mTick_Duration_Base;

        mHasStatus[statusDataIn.mIndexInDatabase] = true;
        status.setActive(true, true);

		//Spawn GameObjects
		status.respawnGameObjectOnly_FromEntityInScope();

		status.mJustBeenInit_PlayFirstTickNow = processFirstTickNow;

        if (statusDataIn.mBuffs != null)
        {
			// Each status gets its own array of cBuff objects, one built from each buff on the
			// data.
			status.mBuff_Copy = new cBuff[statusDataIn.mBuffs.Length];

			for (int i = 0; i < statusDataIn.mBuffs.Length; i++)
                status.mBuff_Copy[i] = new cBuff(statusDataIn.mBuffs[i]);
        }

        if (syncGUINow)
            syncGUI();

        statusRef = status;
        return true;
    }
    #endregion

    #region "Removers"
	public bool removeStatus(cStatusData statusDataIn, bool syncGUINow)
	{
		cStatus status = getStatus(statusDataIn);
		if (status != null)
		{
			// The slot stays in the array as inactive for later reuse, and mTotal does not change.
			mHasStatus[statusDataIn.mIndexInDatabase] = false;
			status.setActive(false, false);

			if (syncGUINow)
				syncGUI();

			return true;
		}
		return false;
	}

	public bool removeStatus(cStatus statusIn, bool syncGUINow)
	{
		if (statusIn != null)
		{
			mHasStatus[statusIn.mStatusData.mIndexInDatabase] = false;
			statusIn.setActive(false, false);

			if (syncGUINow)
				syncGUI();

			return true;
		}

		// Unlike the data-based overload, this one still syncs the GUI when given null.
		if (syncGUINow)
			syncGUI();

		return false;
	}

	public bool removeAllHarmful(bool syncGUINow)
	{
		bool removedOne = false;

		for (int i = 0; i < mTotal; i++)
		{
			if (mStatusArray[i] != null && mStatusArray[i].mIsActive && !mStatusArray[i].mStatusData.mIsBeneficial)
			{
				// Each harmful active status is cleared in a single pass, and the GUI syncs at
				// most once afterwards.
				mHasStatus[mStatusArray[i].mStatusData.mIndexInDatabase] = false;
				mStatusArray[i].setActive(false, false);
				removedOne = true;
			}
		}

		if (removedOne && syncGUINow)
			syncGUI();

		return removedOne;
	}
	#endregion

	#region "MiscMain"
	cStatus findFree()
    {
        for (int i = 0; i < mTotal; i++)
        {
            if (!mStatusArray[i].mIsActive)
                return mStatusArray[i];
        }

        // When every slot up to mTotal is active, the array grows by five as needed. For example,
        // with four slots all active the array becomes nine, slot 4 is built and mTotal becomes 5.
        if (mTotal >= mStatusArray.Length)
            Array.Resize(ref mStatusArray, mStatusArray.Length + 5);

        if (mStatusArray[mTotal] == null)
            mStatusArray[mTotal] = new cStatus(this);

        mTotal++;
        return mStatusArray[mTotal - 1];
    }
    #endregion

    #region "Update"
    public void updateManual(float deltaTime)
    {
        if (mTotal <= 0)
            return;

        // The recalc flag is reset each update, so only statuses reporting in this update trigger
        // a recalculation.
        mIsEntityRecalcNeeded = false;
        for (int i = 0; i < mTotal; i++)
        {
            if (!mStatusArray[i].mIsActive)
                continue;

            if (!mStatusArray[i].updateManual_ReturnFalseForResyncNeeded(deltaTime))
                mIsEntityRecalcNeeded = true;
        }

        //Resync the GUI for the player
        if (mIsEntityRecalcNeeded)
        {
            // However many statuses asked for it, the entity is recalculated and the GUI synced
            // only once per update.
            mLinkedEntity.recalc_Entity();
            syncGUI();
        }
    }
    #endregion
}
