/*
 * Tracks whether something is inactive, active, requesting to become active, or not yet set, which
 * is the starting state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class cActiveState
{
    const byte STATE_INACTIVE = 0;
    const byte STATE_ACTIVE = 1;
    const byte STATE_NOTSETYET = 2;
    const byte STATE_REQUESTINGTOBEACTIVE = 3;

    public byte mState = STATE_NOTSETYET;

    public cActiveState(byte startState = STATE_NOTSETYET)
    {
        this.mState = STATE_NOTSETYET;
    }

    /// <summary>
    /// Returns true when valIn differs from the current state. From the not-set or requesting
    /// states both values are allowed, so the first set always goes through.
    /// </summary>
    public bool canSet(bool valIn)
    {
        if (valIn == false)
            return (mState != STATE_INACTIVE);

        return (mState != STATE_ACTIVE);
    }

    public void set(bool valIn)
    {
        if (valIn == false)
            mState = STATE_INACTIVE;
        else
            mState = STATE_ACTIVE;
    }

    //sets itself and child objects active once theyre open
    public void setAsRequestingToBeActive()
    {
        mState = STATE_REQUESTINGTOBEACTIVE;
    }

    public bool isRequestingToBeActive()
    {
        return mState == STATE_REQUESTINGTOBEACTIVE;
    }

    public bool isActive()
    {
        return mState == STATE_ACTIVE;
    }
}
