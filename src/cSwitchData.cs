/*
 * Plain state for one switch: its index and name, active and permanent flags, actions for
 * activation and deactivation, and an optional lock, flag and owning POI, all as set by
 * DBSwitch.cr.
 */
using UnityEngine;

public class cSwitchData  
{
    public int mIndexInDatabase;
    public string mName;

    public int mAbilityCoinsToGive;

    public bool mIsActive;

    public bool mIsPermanent;

    public bool mEvent_AutoSetAsDoneOnSteppedOn = true;

    public cAction mAction_OnActivate;
    public cAction mAction_OnDeactivate;

    public cLock mLock;

    public cFlag mFlagData;

    public cPOIData mBelongsToPOIData;

}
