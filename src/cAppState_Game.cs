using UnityEngine;
using UnityEngine.SceneManagement;

public class cAppState_Game : cAppState {
    public static bool mReturnToMainMenuRequested = false;

    public static cAppState_Game mSpecificClassInstance;
    [Space]
    public Color mLightingColor;
    public cTimeOfDay_HardSettings.TimeOfDayType mTimeOfDayType;
    public cMusicHandle m_Music;

    /// <summary>
    /// Set in Awake, before any Start, so objects starting this frame already see the game as
    /// running.
    /// </summary>
    private void Awake() {
        cCore.setIsInGame();
    }
    // Start is called before the first frame update
    private void Start () {
        mReturnToMainMenuRequested = false;
        mSpecificClassInstance = this;

        // Starting this scene directly without the splash init sends control to the splash scene.
        // The component removes itself so no further setup runs.
        if (cAppState_Splash.mHasSplashBeenInit == false) {
            cUtil.scene_Load("sceneAppState_Splash");
            Destroy(this);
            return;
        } else {
            

            cInputManager.setMouseCursor_RestoreDefault();
            mReturnToMainMenuRequested = false;
            cCore.appState_SetCurrent(this);
            // Stays inactive until init_StartAndLoadNowEverythingIsReady turns it on, and
            // updateManual does nothing while it is inactive.
            this.gameObject.SetActive(false);
            init_BeforeCameraReady();

            // Always reset interactionmanager when entering the game in case it was changed.

            for (int i = 0; i < cPlayer.mStaticContainer_TotalPlayers; i++) {
                cPlayer TempPlayer = cPlayer.mStaticContainer_Array[i];
                if (TempPlayer != null) {
                    cInteractionManager TempInteractionManager = TempPlayer.getInteractionManager();
                    if (TempInteractionManager != null) {
                        TempInteractionManager.ResetFromSceneChange();
                    }
                }
            }
        }
    }
    public override void init_StartAndLoadNowEverythingIsReady() {
        m_IsReady = true;
        DebugPlayers();
		cUtil.log("cAppState_Game - init_StartAndLoadNowEverythingIsReady()");
        this.gameObject.SetActive(true);
        cFadeManager.init();
        cMapPresenter.init();
        cMapPresenter.setActive(true);   // a return to the main menu hid it, with the players' entities under it
        cSceneChanger.load_ProcessJustLoaded();
        cFadeManager.request_FadeFromBlack_AsssumedAlreadyBlack();

        // load_ProcessJustLoaded runs twice, before and after the fade request. Both calls are
        // kept to keep the current order.
        cSceneChanger.load_ProcessJustLoaded();
        cMapManager.carryOverEntityList_Reset();
        cLightManager.setSpeed(0.2f);
        cWeatherManager.sizeSync_Apply();

        cGameSaveManager.playerEntity_FindAndSetCompanionEntity_FromGameLoad();

        DBTreasure.reset_FinallyCopyAllDefaultInvToCurrent();
        cGUIModule_CollectableCoin.notify_SceneLoaded_HideAllUnusedCoins();

        cLevelManager.postLoadProcess();
     
        cPlayer TempPlayer = null;
        for (int i = 0; i < cPlayer.mStaticContainer_TotalPlayers; i += 1) {
            TempPlayer = cPlayer.mStaticContainer_Array[i];
            // Only players in use that have an entity are set up. The saved original index is used
            // when no entity is currently under control.
            if (TempPlayer.mIsActive_ == false) { continue; }
            if (cWindow_Dialogue.mSpecificClassInstance != null) {
                cWindow_Dialogue.mSpecificClassInstance.setPlayer(TempPlayer);
            }
            cEntity TempEntity = (TempPlayer.mCurrentlyControllingEntity != null) ? TempPlayer.mCurrentlyControllingEntity : cGameSaveManager.playerEntity_GetSafe(TempPlayer.mControllingEntity_OriginalIndexInPlayerEntityArray, false);
            if (TempEntity == null) { continue; }

            TempPlayer.initFromEnterGame();
            TempPlayer.setCurrentlyControllingEntity(TempEntity, true);
            TempEntity.setActive(true);
            TempEntity.recalc_Entity();
            // The death flag, animations, HP and MP are reset so an entity that died before the
            // load re-enters alive and full.
            TempEntity.mIsDead = false;
            TempEntity.animation_SetDead(false);
            if (TempEntity.mSpineHelper != null) {
                TempEntity.mSpineHelper.reset_InteruptTrack_All();
            }
            TempEntity.animation_ResetDeathAutofade();
            TempEntity.animation_ResetImmediately();
            TempEntity.blink_Update(true);
            TempEntity.mStatHP_ = TempEntity.mStatTHP;

            if (TempEntity.mPlayerData != null) {
                TempEntity.mPlayerData.mStatMP = TempEntity.mPlayerData.mStatTMP;
            }
            if (TempEntity.mPlayerData != null) {
                TempEntity.mPlayerData.SpecialAttack_ResetFromLevelLoad();
            }
            TempPlayer.mPlayerWindow.mWindow_PlayerStats.syncAllToEntity(TempEntity);

            // Levels without camera follow remove all targets instead of adding this player.
            if (cLevelManager.mCurrentLevelData.mCameraFollowPlayer == true) {
                cCamera.followTarget_Add(TempEntity);
            } else {
                cCamera.followTargetEntity_ClearAll();
            }

            if (TempPlayer.isMainPlayer() && cLevelManager.PlayAsUzzu()) {
                TempEntity.mSpineHelper.setSkin("2");
                TempEntity.mSpineHelper.play("uzzuEyesRot", true, 3, true, false, true);
            }
        }

        if (cUtil.isMobile()) {
            cWindow_Thumbpads.mSpecificClassInstance.setActive(true, true);
            cWindow_Thumbpads.mSpecificClassInstance.sync();
        } else {
            cWindow_Thumbpads.mSpecificClassInstance.setActive(false, true);
        }
        cWindow_PlayerStats.mSpecificClassInstance.setActive(true, true);
        if (cWindow_MinimapNew.mSpecificClassInstance != null) {
            cWindow_MinimapNew.mSpecificClassInstance.RequestFromStart();
        }


        // Turned on and then off at once. The net effect is that the blood corners end hidden
        // after a forced sync.
        cWindow_Corners_Blood.mSpecificClassInstance.setActive(true, true);
		cWindow_Corners_Blood.mSpecificClassInstance.setActive(false, true);

        // Camera targets are resynced and snapped after all players are placed, so the level does
        // not open with a camera pan.
        cCamera.followTargetEntity_ResyncAllActiveEntities();
        cCamera.followTarget_TeleportToInstantly();

        DebugPlayers();

        cGameSaveManager.autoSave_ResetCount();

        cPartyHM.entityTeleport_AllPartyMemebersFromMapChange();

        mTimeOfDayType = cTimeOfDay_HardSettings.mCurrentTimeOfDayType;
        cTimeOfDay_HardSettings.SetCurrent(mTimeOfDayType, true);
        // Saves on entry only when no scene load event object exists.
        if (cSceneLoadEvent.mInstance == null) {
            cGameSaveManager.saveCurrentGame_NEW_New(true);
        }

        if(cLevelManager.mCurrentLevelData != null) {
            if(cLevelManager.mCurrentLevelData.m_AutoPlaceInMount) {
                cEntity player = cGameSaveManager.playerEntity_Get();
                cMount mount = cMount.m_Instance_Player1;
                if(player != null && mount != null) {
                    mount.transform.position = player.transform.position;
                    cGameChanger.mount_RequestEnter_ForcedNow(player, mount);
                }
                // Player 2 is mounted only in two-player mode and only when both its entity and
                // mount exist.
                if(cPlayer.m2PlayerModeActive) {
                    cEntity player2 = cGameSaveManager.playerEntity_Get(1);
                    cMount mount2 = cMount.m_Instance_Player2;
                    if(player2 != null && mount2 != null) {
                        mount2.transform.position = player2.transform.position;
                        cGameChanger.mount_RequestEnter_ForcedNow(player2, mount2);
                    }
                }
            }
        }

        if(cWindow_MobileSideButtons.mSpecificClassInstance) {
            cWindow_MobileSideButtons.mSpecificClassInstance.setActive(cUtil.isMobile(), true);
        }

        return;
    }
    public void OnDestroy() {
        if (mSpecificClassInstance == this) {
            mSpecificClassInstance = null;
        }
    }

	public void OnValidate() {
	}
	public static void DebugPlayers() {
    }

    /// <summary>
    /// Clears the current state and disables this component before resetting, so no game update
    /// runs during the main menu load.
    /// </summary>
    public void	sceneChange_ReturnToMainMenu() {
        cCore.appState_SetCurrent(null);
        this.enabled = false;
        cResetManager.reset_PrepareExitGameAndReturnToMainMenu();
        cGUIManager.resetAllFromGameExit();
        cFadeManager.resetFromSceneChange();
        cUtil.scene_Load("sceneAppState_MainMenu");
    }


    public override void updateManual() {
        if (!this.gameObject.activeInHierarchy) {
            return;
        }
        // The return request is a static flag, handled here at the top of the frame rather than
        // where it was raised.
        if (mReturnToMainMenuRequested) {
            mReturnToMainMenuRequested = false;
            this.sceneChange_ReturnToMainMenu();
            return;
        }
        base.updateManual();
        cGameTimer.updateManual();
        cGameSaveManager.autoSave_Update();
        cMapManager.updateManual();
        cLightManager.updateManual();
        cDialogueManager.updateManual_();
        cGlitchManager.updateManual();
        cRecipeActivity.updateStatic();
        cSummonManager.updateManual();
        if (cWindow_Cutscene.mSpecificClassInstance) { cWindow_Cutscene.mSpecificClassInstance.updateManual2(); }
        if (cWindow_Dialogue.mSpecificClassInstance) { cWindow_Dialogue.mSpecificClassInstance.updateManual2(); }

        if (cGameSaveManager.mCurrentGameSave != null) {
            // Played time advances once per 1000 ms tick, not per frame.
            if (cUtil.isUniversalTimeActiveThisFrame_1000ms()) {
                cGameSaveDataTQ TempGameSave = (cGameSaveDataTQ)cGameSaveManager.mCurrentGameSave;
                cUtil.updateTimePlayedGame(ref TempGameSave.mTimePlayed_H, ref TempGameSave.mTimePlayed_M, ref TempGameSave.mTimePlayed_S);
            }
        }
        cCardGameManager.updateManual();

        cBattleManager.updateManual();
        if (cWindow_Message.mSpecificClassInstance) { cWindow_Message.mSpecificClassInstance.updateManual2(); }
        if (cWindow_Hotbar.mSpecificClassInstance) { cWindow_Hotbar.mSpecificClassInstance.updateManual2(); }
        if (cWindow_Hotbar.mSpecificClassInstance_Player2) { cWindow_Hotbar.mSpecificClassInstance_Player2.updateManual2(); }
        if (cWindow_SaveAnimation.mSpecificClassInstance) { cWindow_SaveAnimation.mSpecificClassInstance.updateManual2(); }
        if (cWindow_Minimap.mSpecificClassInstance) { cWindow_Minimap.mSpecificClassInstance.updateManual2(); }
        if (cWindow_JoypadAssign.mSpecificClassInstance) { cWindow_JoypadAssign.mSpecificClassInstance.updateManual2(); }

        cFadeManager.updateManual();
        DBPOI.updateManual();
        DBCharacter.updateManual();
        cTimeOfDayManager.updateManual();
        cPathFinding_2DTopDown.updateManual();
        cFishingGameManager.updateManual();

        cGameChanger.player_CheckPlayerOutOfCameraBounds();
    }
}
