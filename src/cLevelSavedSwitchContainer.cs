/*
 * Builds the current scene's saved-switch list once app resources are loaded and hands it to the
 * current level data to sync. Each slot matches a direct child's position, and the static instance
 * is cleared on destroy only if it still points here.
 */
using UnityEngine;

public class cLevelSavedSwitchContainer : MonoBehaviour {

    public static cLevelSavedSwitchContainer mSpecificClassInstance; //Used for re-adding all the levels switch correctly when there is a save-game save-point loaded

    [System.NonSerialized]
    public cSavedSwitch[] mSavedSwitches;

    // Use this for initialization
    public void Awake() {
        
        if (!cCore.mHasLoadedAppResources)
        {
            // Before resources load, the instance stays unregistered and mSavedSwitches stays
            // null.
            return;
        }
        mSpecificClassInstance = this;

        mSavedSwitches = new cSavedSwitch[transform.childCount];

        Transform t = null;
        for(int i = 0; i < mSavedSwitches.Length; i++){
            t = transform.GetChild(i);
            mSavedSwitches[i] = t.GetComponent<cSavedSwitch>();
            // A child without a cSavedSwitch can supply one through a placeholder; a child with
            // neither leaves its slot null, and Init skips it.
            if (mSavedSwitches[i] == null) {
                cSavedSwitch_PlaceHolder placeHolder = t.GetComponent<cSavedSwitch_PlaceHolder>();
                if (placeHolder != null) {
                    mSavedSwitches[i] = placeHolder.mSavedSwitch;
                }
            }

            if(mSavedSwitches[i] != null){
                mSavedSwitches[i].Init(i);
            }
        }

        // Needs cLevelManager.mCurrentLevelData to be set before this scene object wakes.
        cLevelManager.mCurrentLevelData.savedSwitch_SyncFromSceneLoad(this);
    }

    public void OnDestroy()
    {
        if (mSpecificClassInstance == this)
        {
            mSpecificClassInstance = null;
        }
    }


}
