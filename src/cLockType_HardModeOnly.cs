/*
 * Locks or unlocks by hard mode. With mLockedIfSwitchActive false, the lock is locked unless hard
 * mode is on.
 */
using UnityEngine;

public class cLockType_HardModeOnly : cLockType
{

    //
    public bool mLockedIfSwitchActive = false;



    //
	protected override bool isLocked_Actual(cEntity e, bool processNowIfLocked)
    {
        //
        if(cGameSettings.MODE_HARDMODE == true)
            return this.mLockedIfSwitchActive;
        else
            return ! this.mLockedIfSwitchActive;
    }

}
