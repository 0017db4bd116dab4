/*
 * Three static sequences return shared game state to a starting point. reset_PrepareForNewGame
 * clears mode flags and speedrun time, then resets each static database and manager.
 * reset_PrepareForNewMapLoad deactivates what the map presenter shows, clears placeholder and
 * projectile containers, resets chunks, applies the given difficulty and clears short-lived
 * effects and summons. reset_PrepareExitGameAndReturnToMainMenu dismounts saved player entities
 * and deactivates their party creatures, runs the map-load reset with a null difficulty, then
 * resets managers, GUI, camera and two-player mode. Some resets, such as the debris-burst effect,
 * appear in all three.
 */
using UnityEngine;

public class cResetManager {
    public static void reset_PrepareForNewGame() {
        cGameSettings.MODE_EASYMODE = false;
        cGameSettings.MODE_HARDMODE = false;
        cGameSettings.MODE_PERMADEATH = false;
        cGameSettings.MODE_SPEEDRUN = false;
        cGameSettings.MODE_ROGUELIKE = false;
        cGameChanger.GAMEBOOL_NeedToShowEndingCutscene = false;
        cGameSettings.SPEEDRUN_TIME_H = 0;
        cGameSettings.SPEEDRUN_TIME_M = 0;
        cGameSettings.SPEEDRUN_TIME_S = 0;
        

        DBTreasure.resetToEmpty_ForNewGame();
        DBSwitch.resetToEmpty_ForNewGame();
        DBPOI.resetToEmpty_ForNewGame();
        DBDialogue.resetToEmpty_ForNewGame();
        DBLock.resetToEmpty_ForNewGame();
        DBAbility.resetToEmpty_ForNewGame();
        DBCharacter.resetToEmpty_ForNewGame_();
        DBEntity.resetToEmpty_ForNewGame();
        DBFaction.resetToEmpty_ForNewGame();
        DBQuest.resetToEmpty_ForNewGame();
        DBRecipe.resetToEmpty_ForNewGame();
        DBItem.resetToEmpty_ForNewGame();
        cFishingGameManager.fishingJournal_ResetForNewGame();
        cWeatherManager.resetToNewGame();
        cGameChangerTQ.resetForNewGame();
        DBTutorialTQ.resetForNewGame();
        DBLevel.resetToEmpty_ForNewGame();
        // The achievement database is reset through its instance, and only when one exists.
        if (DBAchievement.mInstance != null) {
            DBAchievement.mInstance.resetToEmpty_ForNewGame();
        }

        cPartyHM.reset_FromReturnToMainMenu();

        cGameTimer.resetForNewGame();

        cLevelManager.resetToEmpty_ForNewGame();

        cGameChangerTQ.UFOBeam_Reset();
        cRandomMiniBoss.resetToEmpty_ForNewGame();
        cEntityExtension_PortalPersonal.staticContainer_ResetAll();
        cRecipeActivity.resetToEmpty_ForNewGame();
        cVisualLogManager.resetToEmpty_ForNewGame();
        cQuickEffect_DebrisBurst.resetToEmpty_ForNewGame();

        // Summons, the fishing game and all non-player entities are cleared only after the
        // databases and level state have been reset.
        cSummonManager.reset_ClearAll_DoesntKillEntities_ONLYuseWhenClearningMap();
        cFishingGameManager.deactivate_Now_All_FromLeaveGame();
        cEntity.container_ClearAll_ExceptPlayers();

        cGameChanger.GAMEBOOL_NeedToSleepBeforeContinuing = false;

    }


    public static void reset_PrepareForNewMapLoad(cDifficultySettings difficultySettingsIn_CanBeNull) {

        // Presented entities, map objects, items and text are deactivated, and each is followed by
        // clearing its placeholder container where it has one.
        cMapPresenter.entity_DeactivateAll();
        cEntityPlaceholder.container_ClearAll();
        cMapPresenter.mapObject_DeactivateAll();
        cMapObjectPlaceholder.container_ClearAll();
        cMapPresenter.mapItem_DeactivateAll();
        cMapPresenter.mapText_DeactivateAll();
        cProjectile.container_ClearAll();

        cPlayer.allPlayers_ResetClassManagersFromMapChange();
        cChunkManager.resetAll_PrepareForMapLoading();
        cGameChangerTQ.UFOBeam_Reset();

        // The difficulty argument may be null; the main-menu exit path passes null.
        cDifficultySettings.setDifficulty(difficultySettingsIn_CanBeNull);
        cDialogueManager.choice_Clear(false);

        cQuickEffect_DebrisBurst.resetToEmpty_ForNewGame();
        cQuickEffect_DragonWing.resetToEmpty_ForNewGame();
        cQuickEffect_CrystalBean.resetToEmpty_ForNewGame();
        cQuickEffect_TeleportNPC_Appear.resetToEmpty_ForNewGame();
        cQuickEffect_WaterRipple.resetToEmpty_ForNewGame();
        cSummonManager.reset_ClearAll_DoesntKillEntities_ONLYuseWhenClearningMap();
        cFishingGameManager.deactivate_Now_All_FromLeaveGame();

    }

    public static void reset_PrepareExitGameAndReturnToMainMenu() {
        cEntity tempEntity = null;
        // Walks every saved player entity slot, skipping null ones.
        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++) {
            tempEntity = cGameSaveManager.mPlayerEntitiesInGameSave[i];
            if (tempEntity != null) {
                if (tempEntity.mIsActive == true) { //ONLY CALL THIS IF.. IT WAS ALREADY ACTIVE BEFORE. Otherwise it might crash.
                    cGameChanger.mount_ExitIMMEDIATELY_NoAnimation(cGameSaveManager.mPlayerEntitiesInGameSave[i]);
                }

                //party members deactivate here in case they were in character, this is a reset, so we need to clear em
                for (int j = 0; j < tempEntity.mPlayerData.mCreatureParty_EntityList_Total; j++) {
                    tempEntity.mPlayerData.mCreatureParty_EntityList[j].setActive(false);
                }
            }
        }

        // The shared map-load reset runs after the entities are dismounted and their party
        // creatures deactivated.
        reset_PrepareForNewMapLoad(null);

        cPartyHM.reset_FromReturnToMainMenu();
        cGameChanger.GAMEBOOL_NeedToShowEndingCutscene = false;

        cPlayer.staticContainer_SceneChange_PrepareAllPlayers();
        cAudioAmbienceManager.resetAllFromGameExit();
        cBackgroundManager.resetAllFromGameExit();
        cDialogueManager.resetAllFromGameExit();
        cGlitchManager.resetAllFromGameExit();
        cMapPresenter.setActive(false);

        cGUIManager.resetAllFromGameExit();

        cMapManager.resetMapInventoriesCompletely_ForNewGame();

        cCamera.zoom_ResetImmediately();
        cCamera.shake_ResetImmediately();

        cEntityExtension_PortalPersonal.staticContainer_ResetAll();
        DBPOI.resetToEmpty_ForNewGame();
        cRecipeActivity.resetToEmpty_ForNewGame();
        cVisualLogManager.resetToEmpty_ForNewGame();
        cGameChangerTQ.resetForNewGame();
        DBLevel.resetToEmpty_ForNewGame();
        cWindow_BossHP.ensureResetAndClosed(true, true);
        cQuickEffect_DebrisBurst.resetToEmpty_ForNewGame();

        //RESET 2 PLAYER
        if (cPlayer.m2PlayerModeActive == true) {
            cPlayer.m2PlayerModeActive = false;
            cGameSaveManager.playerEntity_GetFromPlayerType(cPlayerData.TYPE_PLAYER_2).mPlayerData.setPlayerState(cPlayerData.STATE_BENCHED_AND_HIDDEN);
            cPlayer playerTemp = cPlayer.getPlayer2();
            if (playerTemp != null) {
                playerTemp.setCurrentlyControllingEntity(null, false);
                playerTemp.setPlayerActive(false);
            }
        }

        cCardGameManager.resetFromReturnToMainMenu();
    }

}
