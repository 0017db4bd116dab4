/*
 * Runs a one-time event in a loaded scene once the app state is ready, keeping the game timer
 * paused until it fires. Update either processes right away or, when waiting for the fade, moves
 * to a second state and processes once the fade from black is no longer dark. Processing may award
 * an achievement when every level in a range is 100 percent complete. It then lifts the pause,
 * deactivates this object, starts any attached dialogue, and saves when no dialogue or cutscene is
 * running.
 */
using UnityEngine;

public class cSceneLoadEvent : MonoBehaviour {
    public static cSceneLoadEvent mInstance;
    public bool m_WaitForScreenToFadeVisible = true;

    public bool m_CheckLevelCompletes_ForAchievement;
    public DBAchievementTQ.enumAch m_Achievement;
    public DBLevelTQ.levelSceneEnum m_AchievementLevel_Start;
    public DBLevelTQ.levelSceneEnum m_AchievementLevel_End;

    public enum state { inactive, waitingToProcess, waitingToProcess_Final }

    /// <summary>
    /// Starts out waiting, so the event fires once after the scene loads.
    /// </summary>
    state mState = state.waitingToProcess;
    private void Awake() {
        mInstance = this;
    }

    private void OnDestroy() {
        // Only the registered instance clears the static reference and the pause, so destroying a
        // replaced copy leaves both alone.
        if (mInstance == this) {
            mInstance = null;
            cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_SCENELOADEVENT, false);
        }
    }

    public static bool isActive() {
        return (mInstance != null && mInstance.mState == state.waitingToProcess);
    }

    public void process() {
        if (m_CheckLevelCompletes_ForAchievement) {
            bool isComplete = true;
            // Start and end are both inclusive, and every level in between is checked.
            for (int i = (int) m_AchievementLevel_Start; i <= (int) m_AchievementLevel_End; i++) {
                if (DBLevel.get(i).completion_IsComplete100Percent() == false) {
                    isComplete = false;
                }
            }

            if (isComplete) {
                DBAchievement.requestProcess(m_Achievement);
            }
        }

        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_SCENELOADEVENT, false);
        mState = state.inactive;
        // Deactivating stops further Update calls; the rest of this method still runs.
        this.gameObject.SetActive(false);


        cDia _dialogue = this.GetComponent<cDia>();
        if (_dialogue != null) {
            cGameChanger.dialogue_ReqestFromInteraction_(cPlayer.getMainPlayer(), null, _dialogue);
        }

        //SAVE AT A GOOD POINT - MAKE SURE ITS NOT PROCESSING ANYTHING SO WE JUST ASSUME THE MAP IS DONE LATER
        if (cDialogueManager.isActive_AndFoundSomething() == false &&
            cWindow_Cutscene.isActive() == false) {
            cGameSaveManager.saveCurrentGame_NEW_New();
        }

    }

    public void Update() {
        if (cCore.mAppState_Current == null || cCore.mAppState_Current.m_IsReady == false) {
            return;
        }

        // The pause is requested only in waitingToProcess, not while waiting on the fade.
        if (isActive() == true) {
            cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_SCENELOADEVENT, true);
        }

        if (mState == state.waitingToProcess) {
            if (m_WaitForScreenToFadeVisible == false) {
                process(); //and continue
            }
            else {
                mState = state.waitingToProcess_Final;
            }
        }
        else if (mState == state.waitingToProcess_Final) {
            if (cFadeManager.isCurrentlyFadingFromBlack_AndKindaVeryDarkStill() == false) {
                process(); //and continue
            }
        }

    }

}
