/*
 * Sets up the state of a brand-new game and, by default, saves it. The global reset runs first,
 * then the given save is cleared and marked valid. The clock is set, the chosen modes are copied
 * from the main menu's creation module when that window exists, and the starting level is written
 * as both the spawn level and the saved level. Three party entities are then reset and configured
 * in turn: player 1, player 2 and the companion. Each one finishes in
 * newGame_Create_Sub_SetupEntity, which fills its stats and fixes its spawn position.
 */
using UnityEngine;

public class cNewGameManagerTQ : cNewGameManager
{
    public const string PLAYER1_DEFAULT_NAME = "Flewfie";
        public const string PLAYER2_DEFAULT_NAME_FIRSTTIMEACTIVATED_DECTED_DONTCHANGETHIS = "NULL";
        public const string PLAYER2_DEFAULT_NAME_REAL = "Flewfie";

    /// <summary>
    /// These two values are written into both the spawn fields and the saved-level fields of the
    /// new save.
    /// </summary>
    static private DBLevelTQ.levelSceneEnum LEVEL_STARTINGLEVEL_ENUM = DBLevelTQ.levelSceneEnum.Cutemellow_WorldMap;
    static private int LEVEL_STARTINGLEVEL___ENTRY_INDEX = 0;

    /// <summary>
    /// Passed as the companion's spawn override; the player entities instead keep their current map
    /// position as their spawn.
    /// </summary>
    public cMapPosition NEWGAME_COMPANION_STARTINGPOSITION = new cMapPosition(347.5f, 534.5f, 0);



    public static int DEBUG_MAINQUESTPOSITIONS_Position = 0;
        public static cMapPosition[] DEBUG_MAINQUESTPOSITIONS = {
            new cMapPosition(387.5f, 621.5f, 0),
            new cMapPosition(319.5f, 543.5f, 0),
            new cMapPosition(526.5f, 488.5f, 0),
            new cMapPosition(741.5f, 548.5f, 0),
            new cMapPosition(128f, 722f, 0),
            new cMapPosition(189.5f, 595.5f, 0),
            new cMapPosition(443f, 120f, 0),
            new cMapPosition(300f, 108f, 0),
            new cMapPosition(294f, 377f, 0),
            new cMapPosition(143f, 90f, 45),
            new cMapPosition(195f, 482f, 44),
            new cMapPosition(165f, 373f, 0),
            new cMapPosition(242f, 584f, 46),
            new cMapPosition(458f, 339f, 48),
        };



    /// <summary>
    /// Registers this object as the shared cNewGameManager.mInstance, so the most recently
    /// constructed manager is the one that instance points at.
    /// </summary>
    public cNewGameManagerTQ() : base()
        {
            cNewGameManager.mInstance = this;
        }

        public void reset_GameSave(cGameSaveDataTQ saveDataIn)
        {
            saveDataIn.reset();
        }

        /// <summary>
        /// Every entity, the companion included, starts from element 0 of
        /// DBEntity.mEntityData_PlayerStartingDataArray. Its player data and inventory are then
        /// emptied, and its level is forced to 0 after that reset.
        /// </summary>
        public void reset_PlayerEntity(cEntity e)
        {
            e.mEntityData = DBEntity.mEntityData_PlayerStartingDataArray[0];

            e.mPlayerData.resetToEmpty_ForLoading();
            e.mPlayerData.mLevel = 0;
            e.mIsDead = false;
            e.mInventory.resetToEmpty_ForLoading();

        }


        /// <summary>
        /// The cast throws if the save is not a cGameSaveDataTQ. Returns true without saving when
        /// saveAfter is false; otherwise returns the result of saveCurrentGame_NEW_New.
        /// </summary>
        public override bool newGame_Create(cGameSaveData saveDataIn, bool saveAfter = true)
        {
            cGameSaveDataTQ saveDataTQ = (cGameSaveDataTQ)saveDataIn;

            // The global reset comes before the save is cleared and before the player entities are
            // prepared for loading.
            cResetManager.reset_PrepareForNewGame();

            this.reset_GameSave(saveDataTQ);
            saveDataTQ.setValidState_Valid();

            cGameSaveManager.playerEntity_Reset_PrepareForGameLoad();

            // A new game starts with the main player not controlling the companion.
            cPlayer.getMainPlayer().mIsControllingCompanion_FromLoadedGameSaveFileUseOnly = false;


            // The clock starts at 10:30 with mDayOfWeek set to 1.
            cTimeOfDayManager.mHour = 10;
            cTimeOfDayManager.mMinute = 30;
            cTimeOfDayManager.mDayOfWeek = 1;


            // The difficulty and challenge modes are copied from the creation screen's mode buttons.
            if (cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance != null && cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance.mPlayerCreationModule != null)
            {
                cGameSettings.MODE_EASYMODE = cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance.mPlayerCreationModule.mModeButton_EasyMode.mModeEnabled;
                cGameSettings.MODE_HARDMODE = cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance.mPlayerCreationModule.mModeButton_HardMode.mModeEnabled;
                cGameSettings.MODE_PERMADEATH = cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance.mPlayerCreationModule.mModeButton_PermaDeath.mModeEnabled;
                cGameSettings.MODE_SPEEDRUN = cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance.mPlayerCreationModule.mModeButton_SpeedRun.mModeEnabled;
                cGameSettings.MODE_ROGUELIKE = cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance.mPlayerCreationModule.mModeButton_RogueLike.mModeEnabled;
            }


            saveDataTQ.mCurrentSpawnPositionLevelEnum = LEVEL_STARTINGLEVEL_ENUM;
            saveDataTQ.mCurrentSpawnPositionLevelEntryPoint = LEVEL_STARTINGLEVEL___ENTRY_INDEX;

            saveDataTQ.mCurrentSavedLevelEnum = LEVEL_STARTINGLEVEL_ENUM;
            saveDataTQ.mCurrentSavedLevelEntryPoint = LEVEL_STARTINGLEVEL___ENTRY_INDEX;


            cEntity e;

            e = cGameSaveManager.playerEntity_Get((int)cPlayer.enumPlayerIndex.PLAYER1, true);
            this.reset_PlayerEntity(e);

            // These defaults are applied before the creation values are copied, so any value the
            // creation module sets replaces them.
            e.mPlayerData.mPlayerName = PLAYER1_DEFAULT_NAME;
            e.mPlayerData.setPlayerType(cPlayerData.TYPE_MAIN_PLAYER);
            e.mPlayerData.setPlayerState(cPlayerData.STATE_ACTIVE_IN_PARTY);

            // Without the save-slot window or its creation module, player 1 keeps only the
            // defaults set above.
            if (cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance != null && cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance.mPlayerCreationModule != null)
            {
                cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance.mPlayerCreationModule.copyCreationValuesOverToEntity(e, false, false);
            }

            // Runs after the creation values are copied, so the stat recalculation and full refill
            // reflect them.
            this.newGame_Create_Sub_SetupEntity(e);

            e = cGameSaveManager.playerEntity_Get((int)cPlayer.enumPlayerIndex.PLAYER2, true);
            this.reset_PlayerEntity(e);
            // Named before the random setup, and given the benched-and-hidden state.
            e.mPlayerData.mPlayerName = PLAYER2_DEFAULT_NAME_FIRSTTIMEACTIVATED_DECTED_DONTCHANGETHIS;
            cGUIModule_PlayerCreation.setupEntityAsRandom(e.mPlayerData);
            e.mPlayerData.setPlayerType(cPlayerData.TYPE_PLAYER_2);
            e.mPlayerData.setPlayerState(cPlayerData.STATE_BENCHED_AND_HIDDEN);
            this.newGame_Create_Sub_SetupEntity(e);

            e = cGameSaveManager.playerEntity_Get((int)cPlayer.enumPlayerIndex.COMPANION, true);
            this.reset_PlayerEntity(e);
            e.mPlayerData.mPlayerName = "Nameless";
            cGUIModule_PlayerCreation.setupEntityAsRandom(e.mPlayerData);
            // The game save manager keeps this entity as its companion reference.
            cGameSaveManager.mPlayerEntitiesInGameSave_Companion = e;
            e.mPlayerData.setPlayerType(cPlayerData.TYPE_AI_COMPANION);
            // Not unlocked yet, as a loaded save leaves it: the game unlocks it (action 720).
            e.mPlayerData.setPlayerState(cPlayerData.STATE_WAITING_ON_MAP_NOTUNLOCKEDYET);
            this.newGame_Create_Sub_SetupEntity(e, this.NEWGAME_COMPANION_STARTINGPOSITION);



            if (saveAfter == false)
                {  return true;  }
            return cGameSaveManager.saveCurrentGame_NEW_New(true, true);
        }

        /// <summary>
        /// Restores the default appearance, recalculates the entity, then sets HP, MP and SP to
        /// their totals. The recalculation must come first so that mStatTHP, mStatTMP and mStatTSP
        /// match the entity's new data before the refill.
        /// </summary>
        private void newGame_Create_Sub_SetupEntity(cEntity e, cMapPosition mapPositionOverride = null)
        {
            cGameChangerTQ.apply_AppearanceToDefault(e.mSpineHelper);

            e.recalc_Entity(false);
            e.mStatHP_ = e.mStatTHP;
            e.mPlayerData.mStatMP = e.mPlayerData.mStatTMP;
            e.mPlayerData.mStatSP = e.mPlayerData.mStatTSP;

            // The override, or else the entity's current map position, becomes its spawn position.
            e.mPlayerData.mSpawnPosition.set(mapPositionOverride != null ? mapPositionOverride : e.mMapPosition);

        }
}
