/*
 * A component holding an index and an activated flag. SetValue stores the flag and, only for a
 * user-triggered change inside a top-down level, asks the current level data to sync from this
 * switch.
 */
using UnityEngine;

public class cSavedSwitch : MonoBehaviour
{
    [System.NonSerialized]
    public int mIndex;
    [System.NonSerialized]
    public bool mHasBeenActivated__;

    public
    void Init(int indexIn)
    {
        mIndex = indexIn;
    }

    public
    void SetValue(bool valIn, bool fromUserAction)
    {
        mHasBeenActivated__ = valIn;
        if (fromUserAction && cLevelManager.mCurrentLevelData != null && cLevelManager.mCurrentLevelData.isTopdown())
        {
            cLevelManager.mCurrentLevelData.savedSwitch_SyncFromNewlySetSwitch(this);
        }
    }
}
