using UnityEngine;
using UnityEngine.Rendering;


using GUIUtility = UnityEngine.GUIUtility;
using Timer = System.Timers.Timer;

public class cLevelManager : MonoBehaviour
{
    
    public static cLevelData mCurrentLevelData = null;
    public static cLevelData mPreviousLevelData = null;

    public static cInventory mInventory = new cInventory(null, false, 10);
    public static int mMapInventory_LastUpdatedInventoryIndex = 0; //Note to future self. THIS IS NOT THE SAME AS THE CURRENTLY EQUIPPED ITEM, THAT IS A SOURCE PLAYER PROPERTY

    public static GameObject[] mEntityList_GameObjects = null;
    public static cEntity[] mEntityList_cEntity = null;


    public static Vector3 mCurrentPlayerSpawnPosition;
    public static DBLevelTQ.levelSceneEnum mLevelChangeRequest_TargetLevelEnum; //Extra Data that will be used after the level actually loads
    public static int mLevelChangeRequest_TargetEntryIndex = 0;

    public static cBattleRoomData mLevelChangeRequest_TargetBattleRoom = null;
    public static Vector3 mLevelChangeRequest_TargetPositionOverride;
    public static bool mLevelChangeRequest_TargetPositionOverride_Active = false;

    //STOP!
    //IF YOU ARE CONSIDERING ADDING NEW DATA PROPERTIES HERE YOU NEED TO READ THIS
    //WHEN SAVING A GAME, THIS VALUES ARE PUT INTO THE CURRENT GAMESAVE
    //WHICH IS DIFFERENT TO THE SAVED GAME FILE THAT YOU SEE ON THE MENU
    //REMEMBER THIS!
    //THE CODE FOR PUTTING THIS VALUE INTO THE SAVE FILE IS IN SAVEGAME LOGIC


    //Note: We no longer need an Update Loop, everything in this class is managed
    //from methods getting called directly where each thing happens

    public static void playLevelMusic() {
    }

    public static bool PlayAsUzzu()
    {
        if (mCurrentLevelData == null)
        {
            return false;
        }
        return mCurrentLevelData.m_PlayAsUzzu;
    }

    public static void setManualChapterLoadOnLevelPostProcess(string chapterNameIn) {
        cUtil.log("TODO: setManualChapterLoadOnLevelPostProcess: " + chapterNameIn);
    }

    #region SETUP

    public static void resetLevelChangeRequestData() {
        mLevelChangeRequest_TargetBattleRoom = null;
        mLevelChangeRequest_TargetPositionOverride_Active = false;
    }

    public static void resetToEmpty_ForNewGame()
    {
        mPreviousLevelData = null;
        mCurrentLevelData = null;
        resetLevelChangeRequestData();
    }

    public static void resetLevel_PrepareForLoading()
    {
        DBSwitch.resetLevelTemporarySwitches();
        cBackgroundManager.resetAllFromLevelChange();
        cLevelBoundManager.resetAllFromLevelChange();
        cProjectile.container_ClearAll();
        cPlayer.allPlayers_ResetClassManagersFromMapChange();
    }


    #endregion

    #region LEVEL CHANGE / LOADING

    //EVERY LEVEL CHANGE GOES THROUGH HERE!
    public static void levelChange_Request(DBLevelTQ.levelSceneEnum targetLevelSceneEnum, int targetEntryIndex = 0, float fadeSpeedMult = 1, bool doFade = true, bool positionOverride = false, cVector2 positionOverride_Position = null)
    {
        //whenever we make a new request, we need to reset old ones, because each level change request differs
        resetLevelChangeRequestData();

        // An override needs both the flag and a non-null position. If either is missing, the
        // player is placed at the entry point given by targetEntryIndex.
        if (positionOverride && positionOverride_Position != null) {//What happens if we are not doing a SAVE POINT, and we want to set a Position plugged in as a parameter?
            cUtil.log("Has position override="+positionOverride_Position.mVector2.ToString());
            mLevelChangeRequest_TargetPositionOverride = positionOverride_Position.mVector2;
            mLevelChangeRequest_TargetPositionOverride_Active = true;
        }
        else
        {
            cUtil.log("No position override");
            mLevelChangeRequest_TargetPositionOverride_Active = false;
        }


        mLevelChangeRequest_TargetLevelEnum = targetLevelSceneEnum;
        mLevelChangeRequest_TargetEntryIndex = targetEntryIndex;

        if (doFade)
        {
            // The fade ends in an action that carries on the level change. The request fields set
            // above must therefore still hold when the fade finishes.
            cFadeManager.request_FadeToBlack(1f, new cAction(cActionManager.GAME_LEVELCHANGEFULFIL, 0, 0f, null, 0, 1f, null));
        }
        else
        {
            // With no fade, the change is carried out now, in this same call.
            levelChange_Fulfil();
        }
    }

    /// <summary>
    /// A battle room always stays in the current scene. The target is the current level, so
    /// fulfilling it only re-places the players. mCurrentLevelData must not be null here.
    /// </summary>
    public static void levelChange_Request(cBattleRoomData battleRoom, float fadeSpeedMult = 1)
    {
        resetLevelChangeRequestData();

        mLevelChangeRequest_TargetLevelEnum = mCurrentLevelData.mSceneEnum;
        mLevelChangeRequest_TargetBattleRoom = battleRoom;
        cFadeManager.request_FadeToBlack(1f, new cAction(cActionManager.GAME_LEVELCHANGEFULFIL, 0, 0f, null, 0, 1f, null));
    }

    /// <summary>
    /// Moves the players within the current level. With immediately set, the fade is skipped and
    /// they are placed this frame. mCurrentLevelData must not be null.
    /// </summary>
    public static void levelChange_Request(Vector3 positionIn, bool immediately, float fadeSpeedMult = 1)
    {
        resetLevelChangeRequestData();

        mLevelChangeRequest_TargetLevelEnum = mCurrentLevelData.mSceneEnum;
        mLevelChangeRequest_TargetPositionOverride = positionIn;
        mLevelChangeRequest_TargetPositionOverride_Active = true;
        if (immediately)
        {
            levelChange_Fulfil();
        }
        else
        {
            cFadeManager.request_FadeToBlack(1f, new cAction(cActionManager.GAME_LEVELCHANGEFULFIL, 0, 0f, null, 0, 1f, null));
        }
    }

    public static void levelChange_Fulfil()
    {
        // If the target is the level already loaded, the scene is not reloaded and only the
        // placement step runs. Otherwise the scene load comes first, and placement is expected to
        // follow once the new scene is up.
        if(mCurrentLevelData != null && mCurrentLevelData.mSceneEnum == mLevelChangeRequest_TargetLevelEnum)
        {
            postLoadProcess();
        }
        else
        {
            loadLevel((int)mLevelChangeRequest_TargetLevelEnum);
        }
    }

    public static void failed_MarkCurrentAsFailed()
    {
        cSnapshot.snapshop_Load();
    }

    /// <summary>
    /// Order matters. Level state is reset and the current data moves to previous before the new
    /// data is looked up. Players leave their mounts and the screen is forced black before the
    /// scene load starts, so the load happens behind the black screen.
    /// </summary>
    public static void loadLevel(int levelIndexIn)
    {
        resetLevel_PrepareForLoading();

        mPreviousLevelData = mCurrentLevelData;
        // getSafe returns null for an index out of range, and the scene load below would then fail
        // on mSceneName.
        mCurrentLevelData = DBLevel.getSafe(levelIndexIn);

        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++) {
            cGameChanger.mount_ExitIMMEDIATELY_NoAnimation(cGameSaveManager.mPlayerEntitiesInGameSave[i], false);
        }

        cFadeManager.resetFromSceneChange();
        cFadeManager.request_ForcedBlack_WaitingForFurtherInstruction(); //Allow levels to load while fade is black




        cMissle[] missleList = FindObjectsOfType<cMissle>();
        if (missleList != null)
        {
            for (int i = 0; i < missleList.Length; i++)
            {
                // Only missiles in use are removed. Idle ones are left alone.
                if (missleList[i].mIsBeingUsed) {
                    missleList[i].die(true, false);
                }
            }
        }



        //Load Level
        cUtil.scene_Load(mCurrentLevelData.mSceneName);
    }

    /// <summary>
    /// Runs once the target scene is ready. Spawn priority is battle room first, then position
    /// override, then the requested entry point.
    /// </summary>
    public static void postLoadProcess() {
        cCardGameManager.resetFromChangeLevel();
        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_MAPLOADING, false);
        mCurrentPlayerSpawnPosition = Vector3.zero;

        GameObject[] playerMounts = null;

        if (mLevelChangeRequest_TargetBattleRoom != null)
        {
            // The battle room's first player slot sets the spawn point for every player.
            mCurrentPlayerSpawnPosition = mLevelChangeRequest_TargetBattleRoom.mT_PlayerPositionArray[0].position;
        }
        else if (mLevelChangeRequest_TargetPositionOverride_Active) {
            cUtil.log("pos override!");
            mCurrentPlayerSpawnPosition = mLevelChangeRequest_TargetPositionOverride;

        }
        else
        {
            mCurrentPlayerSpawnPosition = cLevelEntryPositionContainer.mSpecificClassInstance.getRequestedEntryPosition(mLevelChangeRequest_TargetEntryIndex);
        }

        cUtil.log("mCurrentPlayerSpawnPosition=" + mCurrentPlayerSpawnPosition.ToString());

        //Save Out that we are currently at this valid spawn point
        cGameSaveManager.mCurrentGameSave.mCurrentSavedLevelEnum = mCurrentLevelData.mSceneEnum;
        // The entry index is saved even when a battle room or override chose the position. A later
        // load then falls back to that entry point.
        cGameSaveManager.mCurrentGameSave.mCurrentSavedLevelEntryPoint = mLevelChangeRequest_TargetEntryIndex;
        cGameSaveManager.mCurrentGameSave.mCurrentSavedLevel_HasPositionBeenSet = true;

        //Move player!
        cCamera.followTargetEntity_ClearAll();

        // Top-down levels rotate entities by their Y direction. Other levels do not.
        cGameSettings.RULE_ENTITY_ROTATE_BASED_ON_YDIR = mCurrentLevelData.isTopdown();

        cEntity entityPlayer = null;

        for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++) {
            entityPlayer = cGameSaveManager.mPlayerEntitiesInGameSave[i];
            // Every player entity is put on the same spawn point. A mounted player's mount is
            // moved with it.
            entityPlayer.transform.position = mCurrentPlayerSpawnPosition;
            if (entityPlayer.isInMount()) {
                entityPlayer.mountExtension_Get().mCurrentMount.transform.position = entityPlayer.transform.position;
            }
            // Only players in state 1 lose their automove, get followed by the camera and have
            // their sorting reset. Entities with no player data are just moved.
            if (entityPlayer.mPlayerData != null && entityPlayer.mPlayerData.mPlayerState == cPlayerData.STATE_ACTIVE_IN_PARTY) //Used when changing between levels. Usually an entity will have a player data. But is possible for it to be null if it is just an ai
            {                
                entityPlayer.automove_Delete();

                if (entityPlayer.isOK(true)) {
                    cCamera.followTarget_Add(entityPlayer);
                }

                entityPlayer.SetSortingTypeFromLevelChange();
            }
        }

        //Sync positions of all mounts
        playerMounts = GameObject.FindGameObjectsWithTag("PlayerMount");
        cMount mountClass = null;
        for (int i = 0; i < playerMounts.Length; i++) {
            mountClass = playerMounts[i].GetComponent<cMount>();
            if (mountClass != null)
            {
                // Every mount is synced to the main player's controlled entity, not to its own
                // rider.
                cGameChangerTQ.mount_SyncSpineGraphicToEntity(mountClass, cPlayer.getMainPlayer().mCurrentlyControllingEntity);
            }
        }

        // Runs after all follow targets are added, so the camera snaps to the new spawn instead of
        // panning across the level.
        cCamera.followTarget_TeleportToInstantly();

        if (cAppState_Game.mSpecificClassInstance != null)
        {
            cLightManager.setColor(cAppState_Game.mSpecificClassInstance.mLightingColor, false);
        }

        if (mLevelChangeRequest_TargetBattleRoom != null)
        {
            cBattleManager.requestStartBattle();
            // Cleared once the battle starts, so a later plain level change does not start it
            // again.
            mLevelChangeRequest_TargetBattleRoom = null;
        }

        playLevelMusic();

        // Party members are teleported only outside a battle.
        if (!cBattleManager.mIsActive) {
            cPartyHM.entityTeleport_AllPartyMemebersFromMapChange();
        }

        // Objects are sorted at once, while the screen is still black, so no frame is drawn in the
        // old order.
        util_SortObjects(); //Sort immediately, we don't know how last they was rendeing, we don't need to worry about flashing
        DBLevelTQ.extraPostLoadProcess(mCurrentLevelData);
    }

    /// <summary>
    /// Goes to the saved spawn with no fade, straight to fulfilment.
    /// </summary>
    public static void resetLevel_FromRespawn() {
        levelChange_Request(cGameSaveManager.mCurrentGameSave.mCurrentSpawnPositionLevelEnum, cGameSaveManager.mCurrentGameSave.mCurrentSpawnPositionLevelEntryPoint, 1f, false);
    }


    /// <summary>
    /// Sets one object's draw order from its Y position. A given overrideSort transform takes
    /// priority over mTopDownZSort. Without either, the sprite's base is used.
    /// </summary>
    public static void util_SortObject_Single(cMapObject_SortingOrder so, Transform overrideSort = null)
    {
        SortingGroup sg = so.GetComponent<SortingGroup>();


        // The top-down branch writes to the SortingGroup without a null check, so objects with a
        // Z-sort transform need one.
        if (so != null && (overrideSort != null || so.mTopDownZSort != null))
        {
            if (overrideSort == null)
            {
                overrideSort = so.mTopDownZSort;
            }

            sg.sortingOrder = cUtil.calcSortingOrderFromUnityPosition(overrideSort.position.y);
        }
        else
        {
            
            SpriteRenderer spriteRend = so.GetComponent<SpriteRenderer>();
            if (spriteRend != null) {
                float calculatedYPosition = so.transform.position.y;
                // Moves to near the sprite's bottom edge. For y=2, extents.y=0.5 and scale 2, the
                // result is 2-0.5*2*0.9 = 1.1.
                calculatedYPosition -= spriteRend.bounds.extents.y * so.transform.localScale.y * 0.9f; //Bit of a hack, means we go to the bottom of the sprite instead of the pivot point. Changed this to 0.9f to give objects more over lap!

                if (sg != null)
                {
                    sg.sortingOrder = cUtil.calcSortingOrderFromUnityPosition(calculatedYPosition);
                }
                else
                {
                    spriteRend.sortingOrder = cUtil.calcSortingOrderFromUnityPosition(calculatedYPosition);
                }


            }
            else if (sg != null)
            {
                sg.sortingOrder = cUtil.calcSortingOrderFromUnityPosition(so.transform.position.y);
            }
        }
    }

    /// <summary>
    /// Sorts every object tagged MapObject by the same rules as util_SortObject_Single, apart from
    /// the override transform.
    /// </summary>
    public static void util_SortObjects(bool log = false)
    {
        if (log) {
            cUtil.log("---------------------------------------------");
        }

        GameObject[] gameObjectList = GameObject.FindGameObjectsWithTag("MapObject");

        if (gameObjectList != null)
        {
            cMapObject_SortingOrder so;
            GameObject mapObjectGO;
            SpriteRenderer spriteRend;
            SortingGroup sg;
            for (int i = 0; i < gameObjectList.Length; i++) {
                mapObjectGO = gameObjectList[i];
                so = mapObjectGO.GetComponent<cMapObject_SortingOrder>();
                sg = mapObjectGO.GetComponent<SortingGroup>();

                // As in the single version, a Z-sort transform needs a SortingGroup on the same
                // object.
                if (so != null && so.mTopDownZSort != null)
                {
                    sg.sortingOrder = cUtil.calcSortingOrderFromUnityPosition(so.mTopDownZSort.position.y);
                }
                else
                {
                    spriteRend = mapObjectGO.GetComponent<SpriteRenderer>();
                    if (spriteRend != null) {
                        float calculatedYPosition = mapObjectGO.transform.position.y;
                        calculatedYPosition -= spriteRend.bounds.extents.y * mapObjectGO.transform.localScale.y * 0.9f; //Bit of a hack, means we go to the bottom of the sprite instead of the pivot point

                        if (sg != null)
                        {
                            sg.sortingOrder = cUtil.calcSortingOrderFromUnityPosition(calculatedYPosition);
                        }
                        else
                        {
                            spriteRend.sortingOrder = cUtil.calcSortingOrderFromUnityPosition(calculatedYPosition);
                        }


                    }
                    else if (sg != null)
                    {
                        sg.sortingOrder = cUtil.calcSortingOrderFromUnityPosition(mapObjectGO.transform.position.y);
                    }

                }
            }
        }

        if (log)
        {
            cUtil.log("MapObjects Sorted!");
        }
    }

    #endregion

    public static void sync_UpdateLevelFrom_LEVELTEMPORARY_SwitchChange(cSwitchData s) {
    }

    public static void updateManual() {
    }

}
