/*
 * A lock that mirrors a global switch. With mLockedIfSwitchActive false, an active switch unlocks
 * the lock and an inactive one locks it. Setting the flag swaps these two outcomes.
 */
using UnityEngine;

public class cLockType_GlobalSwitch : cLockType
{

    //
    public DBSwitchTQ.GlobalSwitch mGlobalSwitch;

    //
    public bool mLockedIfSwitchActive = false;



    //
	protected override bool isLocked_Actual(cEntity e, bool processNowIfLocked)
    {
        //
        if(cGameSettings.CHEAT_IMMORTAL)
        {
            // The immortal cheat setting opens this lock no matter what the switch state is.
            return false;
        }


        //
        if(DBSwitch.getSafe(mGlobalSwitch).mIsActive == true)
            return this.mLockedIfSwitchActive;
        else
            return ! this.mLockedIfSwitchActive;
    }

}
