/*
 * Runs multi-frame loading, save and menu steps as a static state machine. setState records a
 * state and marks its first frame. update, called once per frame, does the current state's work,
 * usually only on that first frame, and may move to a follow-up state. Resource loading is spread
 * over frames, one item per call, until none remain. The complete and error states do no work
 * here; other code can poll them with checkState.
 */
using UnityEngine;

public class cASyncManager {
	public const int STATE_INACTIVE = 0;
	/// <summary>
	/// HasJustBeenSet is cleared at the start of update. IsFirstFrameSinceSet is cleared at the end
	/// only if no setState happened during that update. A state set inside update returns early, so
	/// the following update still sees it as its first frame.
	/// </summary>
	public static bool mState_IsFirstFrameSinceSet = false;
	public static bool mState_HasJustBeenSet = false;
	public static int mCurrentState = STATE_INACTIVE;
	public static int mSubState = 0;
	public static float mTimeInThisState = 0.0f;
	
	public const int STATE_SPLASH_LOADINGRESOURCES = 1;
	public const int STATE_SPLASH_LOADINGCONFIG = 2;
	public const int STATE_SPLASH_LOADINGCONFIG_COMPLETE = 3;
	
	public const int STATE_MAINMENU_PRESSSTART_MAIN = 10;
	public const int STATE_MAINMENU_PRESSSTART_LOADGAMESAVEHEADERS = 12;
	public const int STATE_MAINMENU_PRESSSTART_COMPLETE = 13;
	public const int STATE_MAINMENU_PRESSSTART_FAILURE = 14;
		
	public const int STATE_MAINMENU_CHOSENGAME_LOADING = 20;
	public const int STATE_MAINMENU_CHOSENGAME_LOADING_COMPLETE = 21;
	public const int STATE_MAINMENU_CHOSENGAME_LOADING_ERROR = 22;

	public const int STATE_MAINMENU_CHOSENGAME_CREATINGNEW = 30;
	public const int STATE_MAINMENU_CHOSENGAME_CREATINGNEW_COMPLETE = 31;
	public const int STATE_MAINMENU_CHOSENGAME_CREATINGNEW_ERROR = 32;

	public const int STATE_MAINMENU_DELETEGAME = 40;
	public const int STATE_MAINMENU_DELETEGAME_COMPLETE = 41;
	
	public const int STATE_GAME_EXITTOMAINMENU = 100;
	
	
	public static void resetToInactive() {
		setState(STATE_INACTIVE);
	}
	
	public static void setState(int stateIn, int subStateIn = 0) {
		mCurrentState = stateIn;
		mSubState = subStateIn;
		mState_IsFirstFrameSinceSet = true;
		mState_HasJustBeenSet = true;
		mTimeInThisState = 0.0f;
	}
	
	public static bool checkState(int stateIn) {
		return (mCurrentState == stateIn);
	}
	
	public static void update() {
		mState_HasJustBeenSet = false;
		// Leaving here skips the end-of-update clearing, so first-frame work waits until the app
		// resumes.
		if (cPlatform.isSuspended()) {
			return;
		}

		// The timer stops growing at 50000 seconds.
		if (mTimeInThisState < 50000.0f) {
			mTimeInThisState += Time.deltaTime;
		}
		
		// Substate 1 loads one resource per frame. When none remain, it moves to 2, and the next
		// frame moves to 3 and reports completion. The state itself is not changed here.
		if (mCurrentState == STATE_SPLASH_LOADINGRESOURCES) {
			if (mState_IsFirstFrameSinceSet) {
				mSubState = 1;
				cAppState_Splash.mSpecificClassInstance.notify_LoadingResources_Staggered(); 
			} else {
				if (mSubState == 1) {
					bool noMoreResources;
					cCore.loadAllAppResources_Next(out noMoreResources);
					cAppState_Splash.mSpecificClassInstance.notify_LoadingResources_Staggered(); 
					if (noMoreResources) {
						mSubState = 2;
					}
				} else if (mSubState == 2) {
					mSubState = 3;
					cAppState_Splash.mSpecificClassInstance.notify_FinishedLoadingResources(); 
				}
			}
		} else if (mCurrentState == STATE_SPLASH_LOADINGCONFIG) {
			setState (STATE_SPLASH_LOADINGCONFIG_COMPLETE);
			return;
		} else if (mCurrentState == STATE_MAINMENU_PRESSSTART_MAIN) {
			// The first frame only hands over; header loading happens in the next update.
			if (mState_IsFirstFrameSinceSet) {
				setState (STATE_MAINMENU_PRESSSTART_LOADGAMESAVEHEADERS);
				return;
			}
		}  else if (mCurrentState == STATE_MAINMENU_PRESSSTART_LOADGAMESAVEHEADERS) {
			cWindow_MainMenu_GameSaveSlots saveWindow = cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance;
			if (mState_IsFirstFrameSinceSet) {
				cGameSaveManager.playerEntity_Reset_PrepareForGameLoad();
				
				string thisSteamID;
				// When no Steam ID is available, an error with a restart action is shown and the
				// state is kept. Because the first-frame flag is cleared at the end, the message
				// appears once.
				if (cSteamPlatform.getSteamIDAsString(out thisSteamID) == false) {
					//NOTE: Could not init Steam.
					cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(cPlayer.getMainPlayer(), "Could not initialise Steam! Please ensure Steam is running correctly. The game will restart to try again.\n\nIf this problem persists, please contact the Steam forums for help", cAction.crSteam_Restart());
				} else {
					// Loads the headers of the three save slots that are not loaded yet, and
					// refreshes each slot's button.
					for (int g = 0; g < 3; g ++) {
						if (cGameSaveManager.mGameSaveData[g].mHasHeaderBeenLoaded == false) {
							cGameSaveManager.load_HeaderData(g, true);
							cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance.sync_GameSaveToGUIButton(saveWindow.mButton_GaveSaveSlot[g],
	                            cGameSaveManager.playerEntity_Get ( 0, true ), cGameSaveManager.mGameSaveData[g]);
	                        
						}
					}
					
					setState (STATE_MAINMENU_PRESSSTART_COMPLETE);
					return;
				}
			}
		} else if (mCurrentState == STATE_MAINMENU_CHOSENGAME_LOADING) {
			if (mState_IsFirstFrameSinceSet) {
				// The full load is tried once, and its result picks the complete or error state.
				if (cGameSaveManager.load_CurrentGameFully()) {
					setState (STATE_MAINMENU_CHOSENGAME_LOADING_COMPLETE);
					return;
				} else {
					setState (STATE_MAINMENU_CHOSENGAME_LOADING_ERROR);
					return;
				}
			}
		} else if (mCurrentState == STATE_MAINMENU_CHOSENGAME_CREATINGNEW) {
			if (mState_IsFirstFrameSinceSet) {
				if (cNewGameManager.mInstance.newGame_Create(cGameSaveManager.mCurrentGameSave, true) == false) {
					setState (STATE_MAINMENU_CHOSENGAME_CREATINGNEW_ERROR);
					return;
				} else {
					setState (STATE_MAINMENU_CHOSENGAME_CREATINGNEW_COMPLETE);
					return;
				}
			}
		} else if (mCurrentState == STATE_MAINMENU_DELETEGAME) {
			if (mState_IsFirstFrameSinceSet) {
				// The delete runs only on the first frame, but the state moves to complete on
				// every pass through this branch.
				cGameSaveManager.deleteCurrentGame();
			}
			setState (STATE_MAINMENU_DELETEGAME_COMPLETE);
			return;
		} else if (mCurrentState == STATE_GAME_EXITTOMAINMENU) {
			if (mState_IsFirstFrameSinceSet) {
				// Sets the return request once; this state stays until something else changes it.
				cAppState_Game.mReturnToMainMenuRequested = true;
			}
		}
		
		
		if (mState_HasJustBeenSet == false) {
			mState_IsFirstFrameSinceSet = false;
		}
	}
}
