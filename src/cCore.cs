/*
 * Runs as a single persistent MonoBehaviour that owns the app's frame loop and global startup.
 * Awake keeps the first instance alive across scenes, destroys later copies, and sets up
 * utilities, settings, platform and frame pacing. The static flags and mAppState_Current tell
 * other systems, such as the music object, whether the app is in the splash, the menu or the game.
 * Resources load in ten numbered stages, either one per loadAllAppResources_Next call or all at
 * once from Stage0. Update applies a pending quit, then updates shared systems in a fixed order
 * that ends with the music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class cCore : MonoBehaviour
{
    /// <summary>
    /// Number of load stages, Stage0 through Stage9. Once the stage counter reaches it, loading
    /// counts as finished.
    /// </summary>
    public const int mLoadingResourcesStages_Max = 10;
    public Transform mParent_MapText;

    public Texture2D m_MouseCursorTexture;
    public Vector2 m_MouseCursorHotspot = new Vector2(2, 2);

    public static cCore mInstance = null;

    /// <summary>
    /// Set only by Stage9. Once true, loadAllAppResources_Next reports completion and Stage0
    /// returns at once.
    /// </summary>
    [System.NonSerialized]
    public static bool mHasLoadedAppResources = false;
    [System.NonSerialized]
    public static bool mWindowHasFocus = true;

    private void Awake()
    {
        // A second copy destroys its own object, so only the first instance keeps running updates.
        if (mInstance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            mInstance = this;
            DontDestroyOnLoad(this.gameObject);

            cUtil.init();
            cGameSettings.init();
            cSteamPlatform.create();

            //called again after load resources to verifiy load - not here
            cPlatform.setKeySprites_PCXbox(false);

            Cursor.visible = cUtil.isPC();
            Application.targetFrameRate = 60;
            QualitySettings.vSyncCount = 1;
        }
    }

    private void Start()
    {
        cInputManager.setMouseCursor(m_MouseCursorTexture, m_MouseCursorHotspot);
        // Visibility is applied again after the custom cursor texture is set.
        Cursor.visible = cUtil.isPC();
    }

    //EXTREMELY QUICKLY CALL THIS RIGHT AFTER CHANGES : cAppState_Game -> is in game, else is in main menu : very important that these checks always run on the same cycle
    [System.NonSerialized]
    public static cAppState mAppState_Current = null;

    [System.NonSerialized]
    public static bool mAppState_QuickBool_IsInSplash = false;
    public static bool isInSplash()
    {
        return mAppState_QuickBool_IsInSplash;
    }

    [System.NonSerialized]
    public static bool mAppState_QuickBool_IsInMainMenu = false;
    public static bool isInMainMenu()
    {
        return mAppState_QuickBool_IsInMainMenu;
    }

    [System.NonSerialized]
    public static bool mAppState_QuickBool_IsInGame = false;
    public static bool isInGame()
    {
        return mAppState_QuickBool_IsInGame;
    }

    /// <summary>
    /// Each setter makes exactly one of the three flags true, so at most one of isInSplash,
    /// isInMainMenu and isInGame holds. Before any setter runs, all three are false.
    /// </summary>
    public static void setIsInSplash()
    {
        mAppState_QuickBool_IsInSplash = true;
        mAppState_QuickBool_IsInMainMenu = false;
        mAppState_QuickBool_IsInGame = false;
    }

    public static void setIsInMainMenu()
    {
        mAppState_QuickBool_IsInSplash = false;
        mAppState_QuickBool_IsInMainMenu = true;
        mAppState_QuickBool_IsInGame = false;
    }

    public static void setIsInGame()
    {
        mAppState_QuickBool_IsInSplash = false;
        mAppState_QuickBool_IsInMainMenu = false;
        mAppState_QuickBool_IsInGame = true;
    }

    [System.NonSerialized]
    private static bool mCloseApplicationRequest = false;
    /// <summary>
    /// Only records the request. The quit happens in the next Update, which skips all other updates
    /// for that frame.
    /// </summary>
    public static void closeApplication_Request()
    {
        mCloseApplicationRequest = true;
    }

    private void closeApplication_Final()
    {
        if (cUtil.isConsole())
        {
            //ignore, shim for pc, and only pc.
            return;
        }

        Application.Quit();
    }

    private void OnDestroy()
    {
        // Duplicates destroyed in Awake never became mInstance, so only the surviving core unloads
        // the asset bundles.
        if (mInstance == this)
        {
            cSpawnManager.unloadAssetBundles();
        }
    }

    /// <summary>
    /// Sets only the state object; the quick flags are changed separately through the setIs
    /// methods.
    /// </summary>
    public static void appState_SetCurrent(cAppState appStateIn)
    {
        mAppState_Current = appStateIn;
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        mWindowHasFocus = hasFocus;
    }

    [System.NonSerialized]
    public static int mLoadingResourcesStages_Current = 0;

    /// <summary>
    /// Runs one stage per call, chosen by the counter, and each stage advances the counter, so a
    /// caller loops until hasCompleted is true. Example: with the counter at 3, Stage3 runs, leaves
    /// 4 and reports false; the call that runs Stage9 still reports false, and the call after it
    /// reports true.
    /// </summary>
    public static void loadAllAppResources_Next(out bool hasCompleted)
    {
        if (mHasLoadedAppResources || mLoadingResourcesStages_Current >= mLoadingResourcesStages_Max)
        {
            hasCompleted = true;
            return;
        }

        if (mLoadingResourcesStages_Current == 0)
        {
            loadAllAppResources_Stage0(false);
        }
        else if (mLoadingResourcesStages_Current == 1)
        {
            loadAllAppResources_Stage1();
        }
        else if (mLoadingResourcesStages_Current == 2)
        {
            loadAllAppResources_Stage2();
        }
        else if (mLoadingResourcesStages_Current == 3)
        {
            loadAllAppResources_Stage3();
        }
        else if (mLoadingResourcesStages_Current == 4)
        {
            loadAllAppResources_Stage4();
        }
        else if (mLoadingResourcesStages_Current == 5)
        {
            loadAllAppResources_Stage5();
        }
        else if (mLoadingResourcesStages_Current == 6)
        {
            loadAllAppResources_Stage6();
        }
        else if (mLoadingResourcesStages_Current == 7)
        {
            loadAllAppResources_Stage7();
        }
        else if (mLoadingResourcesStages_Current == 8)
        {
            loadAllAppResources_Stage8();
        }
        else if (mLoadingResourcesStages_Current == 9)
        {
            loadAllAppResources_Stage9();
        }

        hasCompleted = false;
    }

    /// <summary>
    /// With loadAllTheOTherStagesNowToo set, stages 1 to 9 run at once in the same call, each
    /// advancing the counter, so loading finishes without further calls.
    /// </summary>
    public static void loadAllAppResources_Stage0(bool loadAllTheOTherStagesNowToo)
    {
        // Only this stage guards against running twice; the others run whenever they are called.
        if (mHasLoadedAppResources)
        {
            return;
        }

        cConfigManager.loadConfig();

        cSpawnManager.init();

        cAudioMusicTQ.init();
        cAudioSFXTQ.init();

        cGameSaveManager.init();
        cLightManager.init();
        cMapManager.init();
        cChunkManager.init();
        cPathFinding_2DTopDown.init();

        cBuff.init();

        if (DBElement.mInstance != null)
        {
            DBElement.mInstance.loadDatabase();
        }

        for (int p = 0; p < 2; p++)//MAKE TWO PLAAYERS ALWAYS
        {
            cPlayer playerNew = cPlayer.staticContainer_CreateNewPlayer();

            // Only the first of the two players is set active here.
            if (p == 0)
            {
                playerNew.setPlayerActive(true);
            }
        }

        cVisualLogManager.init();

        // On mobile the battery saver follows the mobile-only setting. On Switch the frame-rate
        // target set in Awake is replaced with 0.
        if (cUtil.isMobile())
        {
            cGameChanger.batterSaver_Set(cGameSettings.RULE_BATTERYSAVER_ENABLED_MOBILEONLY);
        }
        else if (cUtil.isNintendoSwitch())
        {
            Application.targetFrameRate = 0;
        }

        // The counter moves past stage 0 before the optional run-through, so afterwards it has
        // reached mLoadingResourcesStages_Max.
        mLoadingResourcesStages_Current++;

        if (loadAllTheOTherStagesNowToo)
        {
            loadAllAppResources_Stage1();
            loadAllAppResources_Stage2();
            loadAllAppResources_Stage3();
            loadAllAppResources_Stage4();
            loadAllAppResources_Stage5();
            loadAllAppResources_Stage6();
            loadAllAppResources_Stage7();
            loadAllAppResources_Stage8();
            loadAllAppResources_Stage9();
        }
    }

    /// <summary>
    /// Databases called without a null check must have their mInstance set before their stage runs.
    /// The checked ones are optional and are skipped when absent.
    /// </summary>
    public static void loadAllAppResources_Stage1()
    {
        //load that has less critical data first
        DBSkill.mInstance.loadDatabase();
        DBEquipSlot.mInstance.loadDatabase();

        if (DBStatus.mInstance != null)
        {
            DBStatus.mInstance.loadDatabase();
        }

        mLoadingResourcesStages_Current++;
    }

    /// <summary>
    /// Stage order fixes load order: items and points of interest load here, before map objects,
    /// entities, shops and terrain in later stages.
    /// </summary>
    public static void loadAllAppResources_Stage2()
    {
        DBItem.mInstance.loadDatabase();
        DBPOI.mInstance.loadDatabase();

        if (DBCard.mInstance != null)
        {
            DBCard.mInstance.loadDatabase();
        }

        if (DBFaction.mInstance != null)
        {
            DBFaction.mInstance.loadDatabase();
        }

        if (DBProjectile.mInstance != null)
        {
            DBProjectile.mInstance.loadDatabase();
        }
        mLoadingResourcesStages_Current++;
    }

    public static void loadAllAppResources_Stage3()
    {
        DBMapObject.mInstance.loadDatabase();
        mLoadingResourcesStages_Current++;
    }

    public static void loadAllAppResources_Stage4()
    {
        DBEntity.mInstance.loadDatabase();
        mLoadingResourcesStages_Current++;
    }

    public static void loadAllAppResources_Stage5()
    {
        DBShop.mInstance.loadDatabase();
        DBTreasure.mInstance.loadDatabase();
        mLoadingResourcesStages_Current++;
    }

    public static void loadAllAppResources_Stage6()
    {
        DBTerrain.mInstance.loadDatabase();
        mLoadingResourcesStages_Current++;
    }

    /// <summary>
    /// Quests use init rather than loadDatabase, and DBSwitch is the one database in this stage
    /// loaded without a null check.
    /// </summary>
    public static void loadAllAppResources_Stage7()
    {
        if (DBWaypoint.mInstance != null)
        {
            DBWaypoint.mInstance.loadDatabase();
        }
        if (DBCharacter.mInstance != null)
        {
            DBCharacter.mInstance.loadDatabase();
        }

        if (DBLiterature.mInstance != null)
        {
            DBLiterature.mInstance.loadDatabase();
        }

        if (DBRecipe.mInstance != null)
        {
            DBRecipe.mInstance.loadDatabase();
        }

        if (DBQuest.mInstance != null)
        {
            DBQuest.mInstance.init();
        }
        if (DBLock.mInstance != null)
        {
            DBLock.mInstance.loadDatabase();
        }

        if (DBCutscene.mInstance != null)
        {
            DBCutscene.mInstance.loadDatabase();
        }

        DBSwitch.mInstance.loadDatabase();
        if (DBMap.mInstance != null)
        {
            DBMap.mInstance.loadDatabase();
        }

        if (DBLevel.mInstance != null)
        {
            DBLevel.mInstance.loadDatabase();
        }

        if (DBDialogue.mInstance != null)
        {
            DBDialogue.mInstance.loadDatabase();
        }

        if (DBBackground.mInstance != null)
        {
            DBBackground.mInstance.loadDatabase();
        }
        mLoadingResourcesStages_Current++;
    }

    public static void loadAllAppResources_Stage8()
    {
        if (DBAbility.mInstance != null)
        {
            DBAbility.mInstance.loadDatabase();
        }

        if (DBTutorial.mInstance != null)
        {
            DBTutorial.mInstance.loadDatabase();
        }

        if (DBFishingArea.mInstance != null)
        {
            DBFishingArea.mInstance.loadDatabase();
        }

        if (DBAchievement.mInstance != null)
        {
            DBAchievement.mInstance.loadDatabase();
        }

        // Platform resources load after all the databases of the earlier stages.
        if (cPlatform.mInstance != null)
        {
            cPlatform.mInstance.initResources();
        }

        mLoadingResourcesStages_Current++;
    }

    /// <summary>
    /// Last stage: it sets mHasLoadedAppResources so the next loadAllAppResources_Next call reports
    /// completion, and it requests the card asset bundles through loadAssetBundles_Async_Cards.
    /// </summary>
    public static void loadAllAppResources_Stage9()
    {
        cJoypadDeviceAssigner.init();
        cGameSaveManager.playerEntity_Get(0, true);

        cSpawnManager.loadAssetBundles_Async_Cards();

        mLoadingResourcesStages_Current++;
        mHasLoadedAppResources = true;
    }

    /// <summary>
    /// Stays -1 until the first Switch frame records a height, so that first reading is not treated
    /// as a resolution change.
    /// </summary>
    [System.NonSerialized]
    public static int mScreenHeightPrevious = -1;
    private void Update()
    {
        // A pending quit is handled first, and the rest of this frame's updates are skipped.
        if (mCloseApplicationRequest)
        {
            mCloseApplicationRequest = false;
            closeApplication_Final();
            return;
        }

        if (Screen.height != mScreenHeightPrevious && cUtil.isNintendoSwitch())
        {
            if (mScreenHeightPrevious > 0)
            {
                cGUIManager.notifyScreenResolutionChanged();
            }
            mScreenHeightPrevious = Screen.height;
        }

        cUtil.universalAnimation_Update();
        cUtil.updateUniversalTimeLeft();
        cColor.static_UpdateManual();
        cASyncManager.update();

        // Player input managers update only when at least one player exists.
        if (cPlayer.mStaticContainer_TotalPlayers > 0)
        {
            cPlayer.staticContainer_UpdateInputManagers();
        }

        cJoypadDeviceAssigner.updateManual();

        if (cPlatform.mInstance != null)
        {
            cPlatform.mInstance.updateManual();
        }

        // The app state updates before cGameChanger and the music, so both see this frame's state
        // changes.
        if (mAppState_Current != null)
        {
            mAppState_Current.updateManual();
        }

        cGameChanger.updateManual(); //should be last, change follow-on effects should happen on same cycle

        // Music updates last, and only after DBAudioMusic_SO.Init has set its instance.
        if (DBAudioMusic_SO.mInstance != null)
        {
            DBAudioMusic_SO.mInstance.UpdateManual();
        }
    }

    /// <summary>
    /// Fixed-step counterpart of updateUniversalTimeLeft, run on the physics timestep.
    /// </summary>
    private void FixedUpdate()
    {
        cUtil.updateUniversalTimeLeft_FIXED_UPDATE();
    }
}
