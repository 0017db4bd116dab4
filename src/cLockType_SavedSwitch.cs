/*
 * A lock that opens once its saved switch has been activated.
 */
using UnityEngine;

/// <summary>
/// If no switch is assigned, the lock reports unlocked.
/// </summary>
public class cLockType_SavedSwitch : cLockType
{

    //
    public cSavedSwitch mSavedSwitch;


    //
	protected override bool isLocked_Actual(cEntity e, bool processNowIfLocked)
    {
        //
        if(this.mSavedSwitch == null)
            return false;


        //
        return (! this.mSavedSwitch.mHasBeenActivated__);
    }

}
