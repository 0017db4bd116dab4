/*
 * Loads and caches the prefabs and sprite atlases that the game clones at run time, and holds its
 * asset bundle references. init must run before any spawn helper. It fills the atlas settings in
 * cGameSettings, the prefab fields here and each quick effect class's static prefab. Every load
 * path is a RESOURCEPATH folder followed by a file name, resolved through cUtil. The spawn helpers
 * each clone one cached prefab. The platform spawners create the console, Steam or Google Play
 * object, and unloadAssetBundles releases the bundles held in mAssetBundleAll plus the cards and
 * SFX bundles.
 */
using System;
using UnityEngine;

public class cSpawnManager
{
    /// <summary>
    /// Folder prefixes ending in a slash, which the load helpers join to a file name. The two
    /// PlatformSpecific entries are complete prefab paths and are used as they stand.
    /// </summary>
    static public string RESOURCEPATH_SPRITEATLAS = "SpriteAtlas/";
    static public string RESOURCEPATH_PROJECTILES = "Prefab/TQ/projectile/";
    static public string RESOURCEPATH_ENTITIES = "Prefab/TQ/entity/";
    static public string RESOURCEPATH_QUICKEFFECTS = "Prefab/TQ/quickEffects/";
    static public string RESOURCEPATH_MAPMISC = "Prefab/TQ/MapMisc/";
    static public string RESOURCEPATH_GUIMISC = "Prefab/TQ/gui/";
    static public string RESOURCEPATH_MAPOBJECTS = "Prefab/TQ/MapObjects/";
    static public string RESOURCEPATH_STATUS = "Prefab/TQ/status/";
    static public string RESOURCEPATH_STEAMOBJECT = "Prefab/PlatformSpecific/resource_Prefab_SteamPlatform";
    static public string RESOURCEPATH_GOOGLEPLAYOBJECT = "Prefab/PlatformSpecific/resource_Prefab_GooglePlayPlatform";
    static public string RESOURCEPATH_CARDARTWORK = "graphics_CardArt-assets/";

    #region misc prefab variables
    /// <summary>
    /// Each of these prefab fields stays null until init fills it, and the matching spawn helper
    /// clones it.
    /// </summary>
    static public GameObject mPrefab_MapTile = null;
    static public GameObject mPrefab_MapWallShadow = null;
    static public GameObject mPrefab_MapLOSShadow = null;

    static public GameObject mPrefab_EntityDefault = null;
    static public GameObject mPrefab_EntityPlayer = null;
    static public GameObject mPrefab_SubmergeMask = null;

    static public GameObject mPrefab_PlayerHitDirection = null;

    static public GameObject mPrefab_MapObject = null;
    static public GameObject mPrefab_MapItem = null;
    static public GameObject mPrefab_MapText = null;
    static public GameObject mPrefab_MapText_EntityName = null;
        

    
    static public GameObject mPrefab_Cloud2DRPG = null;
    


    static public GameObject mPrefab_FishingLureObject = null;


    static public GameObject mPrefab_GUI_MapInteraction = null;
    static public GameObject mPrefab_GUI_MapHPBar       = null;
    static public GameObject mPrefab_GUI_DragAndDropImage = null;
    static public GameObject mPrefab_GUI_JoypadCursor = null;
    static public GameObject mPrefab_GUI_PlayerWindowCollection = null;
    #endregion



    /// <summary>
    /// Only one return exists, so init reports true whenever it completes.
    /// </summary>
    static public bool init()
    {
        // The array holds the bundle references present at the moment init runs; assigning a
        // bundle field later does not update the array. The sprite-atlas, cards and SFX bundles
        // are not included.
        mAssetBundleAll = new AssetBundle[] {
            cSpawnManager.mAssetBundleEntities,
            cSpawnManager.mAssetBundleMapMisc,
            cSpawnManager.mAssetBundleGUIMisc,

            cSpawnManager.mAssetBundleProjectiles,
            cSpawnManager.mAssetBundleQuickEffects,
            cSpawnManager.mAssetBundleStatusEffects,

            cSpawnManager.mAssetBundleMaps,
            cSpawnManager.mAssetBundleMapGraphics,
            cSpawnManager.mAssetBundleMapObjects,

            cSpawnManager.mAssetBundlePlatformIcons,
        };

        string res_path = RESOURCEPATH_SPRITEATLAS;
        // A single path variable is set once per group and passed by ref; the loaders only read
        // it. For example, "SpriteAtlas/" + "terrain" gives "SpriteAtlas/terrain".
        cGameSettings.mSpriteAtlas_GameTerrain = cSpawnManager.loadSpriteAtlas("terrain", cSpawnManager.mAssetBundleSpriteAsset_Game, ref res_path);
        // Only three atlases are loaded: terrain, entityGUISprite and gui. The other settings
        // share those references, so changing one aliased atlas affects all of its users.
        cGameSettings.mSpriteAtlas_GameEntity = cGameSettings.mSpriteAtlas_GameTerrain;
        cGameSettings.mSpriteAtlas_GameEntity_GUIOnly = cSpawnManager.loadSpriteAtlas("entityGUISprite", cSpawnManager.mAssetBundleSpriteAsset_GUI, ref res_path);
        cGameSettings.mSpriteAtlas_GameMapObject = cGameSettings.mSpriteAtlas_GameTerrain;
        // Copies the entity atlas reference, which is assigned above, so this line must stay after
        // that one.
        cGameSettings.mSpriteAtlas_GameItem = cGameSettings.mSpriteAtlas_GameEntity;
        cGameSettings.mSpriteAtlas_GUI = cSpawnManager.loadSpriteAtlas("gui", cSpawnManager.mAssetBundleSpriteAsset_GUI, ref res_path);
        cGameSettings.mSpriteAtlas_GameAmbience = cGameSettings.mSpriteAtlas_GameTerrain;

        // Status and ability icons reuse the GUI atlas loaded just above.
        cGameSettings.mSpriteAtlas_StatusIcons = cGameSettings.mSpriteAtlas_GUI;
            cGameSettings.mSpriteAtlas_AbilityIcons = cGameSettings.mSpriteAtlas_GUI;



        res_path = RESOURCEPATH_MAPMISC;
        AssetBundle tempAssetBundle = cSpawnManager.mAssetBundleMapMisc;
        // Map prefabs load from "Prefab/TQ/MapMisc/"; for example, "_AB_mapTile" resolves to
        // "Prefab/TQ/MapMisc/_AB_mapTile".
        cSpawnManager.mPrefab_Cloud2DRPG = cSpawnManager.loadPrefab("_AB_cloud", tempAssetBundle, ref res_path);
        cSpawnManager.mPrefab_FishingLureObject = cSpawnManager.loadPrefab("_AB_fishingLure", tempAssetBundle, ref res_path);
        cSpawnManager.mPrefab_MapItem = cSpawnManager.loadPrefab("_AB_mapItem", tempAssetBundle, ref res_path);
        cSpawnManager.mPrefab_MapLOSShadow = cSpawnManager.loadPrefab("_AB_mapLOSShadow", tempAssetBundle, ref res_path);
        cSpawnManager.mPrefab_MapText = cSpawnManager.loadPrefab("_AB_mapText", tempAssetBundle, ref res_path);
        cSpawnManager.mPrefab_MapText_EntityName = cSpawnManager.loadPrefab("_AB_mapText_EntityName", tempAssetBundle, ref res_path);
        cSpawnManager.mPrefab_MapTile = cSpawnManager.loadPrefab("_AB_mapTile", tempAssetBundle, ref res_path);
        cSpawnManager.mPrefab_MapWallShadow = cSpawnManager.loadPrefab("_AB_mapWallShadow", tempAssetBundle, ref res_path);
        cSpawnManager.mPrefab_PlayerHitDirection = cSpawnManager.loadPrefab("_AB_playerHitDirection", tempAssetBundle, ref res_path);
        cSpawnManager.mPrefab_SubmergeMask = cSpawnManager.loadPrefab("_AB_SubmergerMask", tempAssetBundle, ref res_path);


        res_path = RESOURCEPATH_GUIMISC;
        tempAssetBundle = cSpawnManager.mAssetBundleGUIMisc;
        cSpawnManager.mPrefab_GUI_DragAndDropImage = cSpawnManager.loadPrefab("_AB_dragAndDrop", tempAssetBundle, ref res_path);
        cSpawnManager.mPrefab_GUI_JoypadCursor = cSpawnManager.loadPrefab("_AB_joypadCursor", tempAssetBundle, ref res_path);
        cSpawnManager.mPrefab_GUI_MapInteraction = cSpawnManager.loadPrefab("_AB_mapInteraction", tempAssetBundle, ref res_path);
        cSpawnManager.mPrefab_GUI_MapHPBar = cSpawnManager.loadPrefab("_AB_mapHPBar", tempAssetBundle, ref res_path);
        // On mobile this prefab stays null, so spawnPlayerWindowCollection passes null to cUtil
        // there.
        if (!cUtil.isMobile())
                { cSpawnManager.mPrefab_GUI_PlayerWindowCollection = cSpawnManager.loadPrefab("_AB_PlayerWindowCollection", tempAssetBundle, ref res_path); }



        res_path = RESOURCEPATH_ENTITIES;
        tempAssetBundle = cSpawnManager.mAssetBundleEntities;
        // Player and default entity prefabs both come from "Prefab/TQ/entity/".
        mPrefab_EntityPlayer = loadPrefab("entityPlayer", tempAssetBundle, ref res_path);
        mPrefab_EntityDefault = loadPrefab("entityDefault", tempAssetBundle, ref res_path);



        res_path = RESOURCEPATH_QUICKEFFECTS;
        tempAssetBundle = cSpawnManager.mAssetBundleQuickEffects;
        // Each quick effect prefab is stored in that effect class's own static mStatic_Prefab
        // field, not in this class.
        cQuickEffect_DebrisBurst.mStatic_Prefab = cSpawnManager.loadPrefab("DebrisBurst", tempAssetBundle, ref res_path);
        cQuickEffect_DragonWing.mStatic_Prefab = cSpawnManager.loadPrefab("DragonWing", tempAssetBundle, ref res_path);
        cQuickEffect_CrystalBean.mStatic_Prefab = cSpawnManager.loadPrefab("CrystalBean", tempAssetBundle, ref res_path);
        cQuickEffect_WaterRipple.mStatic_Prefab = cSpawnManager.loadPrefab("WaterRipple", tempAssetBundle, ref res_path);
        cQuickEffect_WaterSplash.mStatic_Prefab = cSpawnManager.loadPrefab("WaterSplash", tempAssetBundle, ref res_path);
        cQuickEffect_TeleportNPC_Appear.mStatic_Prefab = cSpawnManager.loadPrefab("TeleportNPC_Appear", tempAssetBundle, ref res_path);
        cQuickEffect_LorwyckBlood.mStatic_Prefab = cSpawnManager.loadPrefab("Lorwyck_Blood", tempAssetBundle, ref res_path);
        cQuickEffect_LorwyckBloodWave.mStatic_Prefab = cSpawnManager.loadPrefab("Lorwyck_Blood_Wave", tempAssetBundle, ref res_path);

        cQuickEffect_LevelUp.mStatic_Prefab = cSpawnManager.loadPrefab("LevelUpPlayer", tempAssetBundle, ref res_path);


        return true;
    }





    static public byte[] LoadFromFileWithWWW(string filePath)
    {
        byte[] contents;
        WWW bundle = new WWW("file:///" + filePath);
        contents = bundle.bytes;
        return contents;
    }



    static public void loadAssetBundles_Async_Cards()
    {
    }

    static public void loadAssetBundles_Async_SFX()
    {
    }

    static public bool loadAssetBundles_Async_SFX_IsDone()
    {
        return true;
    }




    /// <summary>
    /// Joins the folder and the name, then loads the prefab through cUtil from the prefab folder.
    /// </summary>
    static public GameObject loadPrefab(string fileName, AssetBundle assetBundle, string pathIfResources)
    {
        return cUtil.gameObject_LoadPrefabFromPrefabFolder(pathIfResources + fileName);
    }
    /// <summary>
    /// The same lookup as the overload above, with the folder passed by ref; init uses this
    /// overload.
    /// </summary>
    static public GameObject loadPrefab(string fileName, AssetBundle assetBundle, ref string pathIfResources)
    {
        return cUtil.gameObject_LoadPrefabFromPrefabFolder(pathIfResources + fileName);
    }
    /// <summary>
    /// Resolves an atlas the same way as the prefab loaders, for example "SpriteAtlas/gui".
    /// </summary>
    static public UnityEngine.U2D.SpriteAtlas loadSpriteAtlas(string fileName, AssetBundle assetBundle, ref string pathIfResources)
    {
        return cUtil.spriteAtlas_LoadPrefabFromPrefabFolder(pathIfResources + fileName);
    }
    /// <summary>
    /// Loads an audio clip through cUtil from Resources at folder plus name.
    /// </summary>
    static public AudioClip loadAudioClip(string fileName, AssetBundle assetBundle, ref string pathIfResources)
    {
        return cUtil.audioClip_LoadFromResources(pathIfResources + fileName);
    }




    //Each platform makes use of their own prefab name!!
    public const string ABNAME_SA_GAME = "ab_spriteatlas_game";
    /// <summary>
    /// Bundle names for the content groups; each mAssetBundle field below holds one opened bundle.
    /// </summary>
    public const string ABNAME_SA_GUI = "ab_spriteatlas_gui";
    
    public const string ABNAME_CARDART = "ab_cardart";
    public const string ABNAME_ENTITY = "ab_entities";
    public const string ABNAME_MAP_MISC = "ab_map_misc";
    public const string ABNAME_GUI_MISC = "ab_gui_misc";
    public const string ABNAME_PROJECTILE = "ab_projectiles";
    public const string ABNAME_QEFFECTS = "ab_quick_effects";
    public const string ABNAME_STATUS = "ab_status_effects";
    

    public const string ABNAME_SFX = "ab_audio_sfx";
    public const string ABNAME_SFX_NEW = "ab_audio_sfx_new";
    
    
    public const string ABNAME_MAPS = "ab_maps";
    public const string ABNAME_MAPSGRAPHICS = "ab_map_graphics";
    public const string ABNAME_MAPOBJECTS = "ab_mapobjects";

    /// <summary>
    /// Bundle file names looked up under Application.streamingAssetsPath; each
    /// ABNAME_PLATFORM_MAINOBJECT pairs with the PREFABNAME loaded from that bundle.
    /// </summary>
    public const string ABNAME_PLATFORM_MAINOBJECT_SWITCH = "ab_mainobject_switch";
    public const string PREFABNAME_PLATFORM_MAINOBJECT_SWITCH = "_AB_prefab_Switch";
    public const string ABNAME_PLATFORM_MAINOBJECT_PS4 = "ab_mainobject_ps4";
    public const string PREFABNAME_PLATFORM_MAINOBJECT_PS4 = "_AB_prefab_PS4";
    public const string ABNAME_PLATFORM_MAINOBJECT_XBOXONE = "ab_mainobject_xboxone";
    public const string PREFABNAME_PLATFORM_MAINOBJECT_XBOXONE = "_AB_prefab_XboxOne";

    public const string ABNAME_PLATFORMICONS_SWITCH = "ab_icons_switch";
    public const string ABNAME_PLATFORMICONS_PS4 = "ab_icons_ps4";
    public const string ABNAME_PLATFORMICONS_XBOXONE = "ab_icons_xboxone";



    /// <summary>
    /// The sprite-atlas bundles passed to loadSpriteAtlas. They are not in mAssetBundleAll, so
    /// unloadAssetBundles does not release them.
    /// </summary>
    static public AssetBundle mAssetBundleSpriteAsset_Game = null;
    static public AssetBundle mAssetBundleSpriteAsset_GUI = null;



    static public AssetBundle mAssetBundleCards = null;
    static public AssetBundleCreateRequest mAssetBundleCards_CreateRequest = null;
    static public AssetBundle mAssetBundleEntities = null;
    static public AssetBundle mAssetBundleMapMisc = null;
    static public AssetBundle mAssetBundleGUIMisc = null;
    static public AssetBundle mAssetBundleProjectiles = null;
    static public AssetBundle mAssetBundleQuickEffects = null;
    static public AssetBundle mAssetBundleStatusEffects = null;

    static public AssetBundle mAssetBundleAudioSFX_ = null;
    static private AssetBundleCreateRequest mAssetBundleAudioSFX_CreateRequest = null;
    static public AssetBundle mAssetBundleAudioSFX_New = null;
    static private AssetBundleCreateRequest mAssetBundleAudioSFX_New_CreateRequest = null;


    /// <summary>
    /// Built by init from the bundle fields; unloadAssetBundles walks it and sets each released
    /// slot to null.
    /// </summary>
    static public AssetBundle[] mAssetBundleAll = null;



    static public AssetBundle mAssetBundleMaps = null;
    static public AssetBundle mAssetBundleMapGraphics = null;

    static public AssetBundle mAssetBundleMapObjects = null;

    static public AssetBundle mAssetBundlePlatformIcons = null;


    /// <summary>
    /// Opens the bundle, instantiates its prefab, then unloads the bundle with all its loaded
    /// objects and returns the clone. If the bundle file cannot be loaded, bundle is null and the next
    /// line throws.
    /// </summary>
    static public GameObject nintendoSwitch_SpawnGameObject()
    {
        AssetBundle bundle = AssetBundle.LoadFromFile(System.IO.Path.Combine(Application.streamingAssetsPath, ABNAME_PLATFORM_MAINOBJECT_SWITCH));
        GameObject clone = UnityEngine.Object.Instantiate<GameObject>(bundle.LoadAsset<GameObject>(PREFABNAME_PLATFORM_MAINOBJECT_SWITCH));
        bundle.Unload(true);
        return clone;
    }
    /// <summary>
    /// Same steps as the Switch spawner, using the Xbox One bundle and prefab names.
    /// </summary>
    static public GameObject xboxOne_SpawnGameObject()
    {
        AssetBundle bundle = AssetBundle.LoadFromFile(System.IO.Path.Combine(Application.streamingAssetsPath, ABNAME_PLATFORM_MAINOBJECT_XBOXONE));
        GameObject clone = UnityEngine.Object.Instantiate<GameObject>(bundle.LoadAsset<GameObject>(PREFABNAME_PLATFORM_MAINOBJECT_XBOXONE));
        bundle.Unload(true);
        return clone;
    }
    /// <summary>
    /// Same steps as the Switch spawner, except that unloadAssetBundles_Sub performs Unload(true)
    /// and clears the local reference.
    /// </summary>
    static public GameObject ps4_SpawnGameObject()
    {
        AssetBundle bundle = AssetBundle.LoadFromFile(System.IO.Path.Combine(Application.streamingAssetsPath, ABNAME_PLATFORM_MAINOBJECT_PS4));
        GameObject clone = UnityEngine.Object.Instantiate<GameObject>(bundle.LoadAsset<GameObject>(PREFABNAME_PLATFORM_MAINOBJECT_PS4));
        unloadAssetBundles_Sub(ref bundle);
        return clone;
    }






    /// <summary>
    /// A no-op before init has built mAssetBundleAll.
    /// </summary>
    static public void unloadAssetBundles()
    {
        if (mAssetBundleAll == null)
            { return; }

        // Each non-null bundle is unloaded together with the objects loaded from it, and its slot
        // is cleared. A second call therefore finds only nulls and does nothing.
        for (int i = 0; i < mAssetBundleAll.Length; i++)
        {
            if (mAssetBundleAll[i] != null)
                { mAssetBundleAll[i].Unload(true); mAssetBundleAll[i] = null; }
        }

        // These bundles are handled separately because they are not part of mAssetBundleAll.
        if (mAssetBundleCards != null)
            { mAssetBundleCards.Unload(true); mAssetBundleCards = null; }

        if (mAssetBundleAudioSFX_ != null)
            { mAssetBundleAudioSFX_.Unload(true); mAssetBundleAudioSFX_ = null; }
    }

    /// <summary>
    /// Null input is ignored. Because the reference is passed by ref, the caller's own variable or
    /// field is set to null after unloading, and by default the objects loaded from the bundle are
    /// unloaded with it.
    /// </summary>
    static public void unloadAssetBundles_Sub(ref AssetBundle abIn, bool unloadAllObjects = true)
    {
        if (abIn != null)
        {
            abIn.Unload(unloadAllObjects);
            abIn = null;
        }
    }






    /// <summary>
    /// Clones the Steam prefab loaded by its full path; the Google Play spawner below works the
    /// same way.
    /// </summary>
    static public GameObject steam_SpawnGameObject()
    {
        return UnityEngine.Object.Instantiate(cUtil.gameObject_LoadPrefabFromPrefabFolder(RESOURCEPATH_STEAMOBJECT));
    }
    static public GameObject googlePlay_SpawnGameObject()
    {
        return UnityEngine.Object.Instantiate(cUtil.gameObject_LoadPrefabFromPrefabFolder(RESOURCEPATH_GOOGLEPLAYOBJECT));
    }






    /// <summary>
    /// Each spawn helper clones one prefab cached by init, so init must run before any of them.
    /// </summary>
    static public GameObject spawnMapTile()
    {
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_MapTile);
    }

    static public GameObject spawnMapWallTile()
    {
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_MapWallShadow);
    }


    static public GameObject spawnMapLOSTile()
    {
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_MapLOSShadow);
    }



    static public GameObject spawnEntity()
    {
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_EntityDefault);
    }
    static public GameObject spawnEntityPlayer()
    {
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_EntityPlayer);
    }
    static public GameObject spawnEntitySubmergeMask()
    {
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_SubmergeMask);
    }

    static public cPlayerHitDirection spawnPlayerHitDirection()
    {
        // Unity's Object truth test is false for a missing or destroyed prefab, and in that case
        // null is returned instead of attempting to instantiate.
        if (!mPrefab_PlayerHitDirection)
            { return null; }

        // Returns null if the clone has no cPlayerHitDirection component.
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_PlayerHitDirection).GetComponent<cPlayerHitDirection>();
    }


    static public GameObject spawnMapItem()
    {
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_MapItem);
    }

    static public GameObject spawnMapText()
    {
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_MapText);
    }

    static public GameObject spawnMapText_EntityName()
    {
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_MapText_EntityName);
    }

    static public GameObject spawnFishingLureObject()
    {
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_FishingLureObject);
    }




    /// <summary>
    /// The prefab is only loaded on non-mobile platforms, per the cUtil.isMobile check in init.
    /// </summary>
    static public GameObject spawnPlayerWindowCollection()
    {
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_GUI_PlayerWindowCollection);
    }

    static public GameObject spawnGUIMapInteraction()
    {
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_GUI_MapInteraction);
    }
    static public GameObject spawnGUIMapHPBar()
    {
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_GUI_MapHPBar);
    }

    static public GameObject spawnGUIDragAndDrop()
    {
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_GUI_DragAndDropImage);
    }

    static public GameObject spawnGUIJoypadCursor()
    {
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_GUI_JoypadCursor);
    }



    static public GameObject spawnCloud_2DRPG()
    {
        return cUtil.gameObject_InstantiateFromPrefab(mPrefab_Cloud2DRPG);
    }
    



    /// <summary>
    /// The name is appended to "graphics_CardArt-assets/"; for example, "x" resolves to
    /// "graphics_CardArt-assets/x", loaded through cUtil from Resources.
    /// </summary>
    static public Sprite getSprite_CardArtwork(ref string cardSpriteArtworkNameIn)
    {
        return cUtil.sprite_LoadFromResources(cSpawnManager.RESOURCEPATH_CARDARTWORK + cardSpriteArtworkNameIn);
    }
}
