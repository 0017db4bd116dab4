/// <summary>
/// Builds the level table. loadDatabase sizes the shared DBLevel array to the number of
/// levelSceneEnum members. It then registers one record per member through crLev, which turns each
/// enum member into its integer slot and forwards everything, with defaults filled in, to the
/// inherited cr. Records fall into groups that share settings (world maps, regular stages, boss
/// arenas and the Chaos set), and each group gets its own camera sizes, type and speed multiplier.
/// Some flags are set on the returned records afterwards, either by chaining onto crLev or by
/// fetching the record again with DBLevel.get, so a record must already exist when it is touched.
/// The constructor registers the object as DBLevel.mInstance.
/// </summary>
public class DBLevelTQ : DBLevel
{
    /// <summary>
    /// Type code passed to cr for world-map records; every world map below also gets BIG_MAP for
    /// both camera sizes and ENTITY_SPEED_MULT.
    /// </summary>
    private const int TYPE_LEVEL_WORLDMAP = 2;
    /// <summary>
    /// Default type of crLev, so every record created without an explicit type gets 3; this covers
    /// all stages and boss arenas.
    /// </summary>
    private const int TYPE_LEVEL_CONNECTED_BUT_MIXED_UP = 3;

    public DBLevelTQ()
    {
        // Registers this object as the shared DBLevel instance; constructing another DBLevelTQ
        // replaces the earlier one.
        DBLevel.mInstance = this;
    }
    
    /// <summary>
    /// Sizing comes first because every crLev call writes into the array by slot, and the
    /// DBLevel.get calls near the end only work once their records have been created further up.
    /// </summary>
    public override void loadDatabase()
    {
        // The array size equals the enum member count, 60 here, so Chaos_FinalBoss at 59 is the
        // last valid slot; adding a member to levelSceneEnum grows the array without touching this
        // line.
        DBLevel.setArraySize(System.Enum.GetValues(typeof(levelSceneEnum)).Length);

        //cam size variable for level properties
        const float BIG_MAP = 6f; //for the main worldmaps
        // Regular stages pass camSize_Green as the normal camera size and camSize_Blue as the
        // in-mount size, so the view widens from 5 to 7 in a mount.
        const float camSize_Green = 5f;
        const float camSize_Blue = 7f;

        // Boss arenas mostly pass one value for both sizes so the view stays the same in a mount:
        // 13 for the largest arenas and 10 for the others, while W1_1, W1_2 and W3_4 keep the
        // stage pair 5 and 7.
        const float camSize_Boss_Big = 13f;
        const float camSize_Green_Boss = 10f;

        // Only world-map records receive this; every other crLev call falls back to the 1.0
        // default, and None passes -1.
        const float ENTITY_SPEED_MULT = 1.17f;

        // Slot 0 is filled for None with type 0 and a speed multiplier of -1, so index 0 holds a
        // record rather than an empty slot.
        crLev(levelSceneEnum.None, "NULL", "sWorldMap", BIG_MAP, BIG_MAP, 0, -1f);

        // WORLDMAP
        crLev(levelSceneEnum.Cutemellow_WorldMap, "Cutemellow", "Cutemellow_WorldMap_New", BIG_MAP, BIG_MAP, TYPE_LEVEL_WORLDMAP, ENTITY_SPEED_MULT);
        //WORLD 1
        crLev(levelSceneEnum.Cutemellow_Lv00_Tutorial,              "Tutorial",             "Cutemellow_Lv00_Tutorial",             camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Cutemellow_Lv01_MellowGardens,         "Mellow Gardens",       "Cutemellow_Lv01_MellowGardens",        camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Cutemellow_Lv02_MushroomCavern,        "Mushroom Cavern",      "Cutemellow_Lv02_MushroomCavern",       camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Cutemellow_Lv03_FairyForrest,          "Fairy Forest",         "Cutemellow_Lv03_FairyForrest",         camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Cutemellow_Lv04_MountAvia,             "Mount Avia",           "Cutemellow_Lv04_MountAvia",            camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Cutemellow_Lv05_CosmicGrove,           "Cosmic Grove",         "Cutemellow_Lv05_CosmicGrove",          camSize_Green,          camSize_Blue);


        // WORLDMAP
        crLev(levelSceneEnum.CandyVerse_WorldMap, "Candyverse", "CandyVerse_WorldMap", BIG_MAP, BIG_MAP, TYPE_LEVEL_WORLDMAP, ENTITY_SPEED_MULT);
        //WORLD 2
        crLev(levelSceneEnum.CandyVerse_Lv01_Flosslace,             "Flossolace",           "CandyVerse_Lv01_Flosslace",            camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.CandyVerse_Lv02_CandyCave,             "Chocolate Cave",       "CandyVerse_Lv02_CandyCave",            camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.CandyVerse_Lv03_CakeMountain,          "Cake Mountain",        "CandyVerse_Lv03_CakeMountain",         camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.CandyVerse_Lv04_CaramelCove,           "Caramel Cove",         "CandyVerse_Lv04_CaramelCove",          camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.CandyVerse_Lv05_CandyPalace,           "Lollipop Lane",        "CandyVerse_Lv05_CandyPalace_New",      camSize_Green,          camSize_Blue);
        

        // WORLDMAP
        crLev(levelSceneEnum.Abandosphere_WorldMap, "Abandosphere", "Abandosphere_WorldMap", BIG_MAP, BIG_MAP, TYPE_LEVEL_WORLDMAP, ENTITY_SPEED_MULT);
        //WORLD 3
        crLev(levelSceneEnum.Abandosphere_Lv01_NightmareHills,          "Nightmare Hills",       "Abandosphere_Lv01_NightmareHills",            camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Abandosphere_Lv02_InfernoCave,             "Inferno Cave",          "Abandosphere_Lv02_InfernoCave",               camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Abandosphere_Lv03_FrighteningForrest,      "Frightening Forest",    "Abandosphere_Lv03_FrighteningForrest",        camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Abandosphere_Lv04_Desert,                  "Desert",                "Abandosphere_Lv04_Desert",                    camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Abandosphere_Lv05_KeepersJunkyard,         "Keeper's Junkyard",     "Abandosphere_Lv05_KeepersJunkyard",           camSize_Green,          camSize_Blue);


        // WORLDMAP
        crLev(levelSceneEnum.Mansion_WorldMap, "Lost Towers", "LostTowers_WorldMap", BIG_MAP, BIG_MAP, TYPE_LEVEL_WORLDMAP, ENTITY_SPEED_MULT);
        //WORLD 4
        crLev(levelSceneEnum.Mansion_Lv01_TowerGardens,         "Tower Gardens",        "Mansion_Lv01_TowerGardens",                    camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Mansion_Lv02_Hall,                 "The Hall",             "Mansion_Lv02_Hall",                            camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Mansion_Lv03_DungeonLab,           "Dungeon Lab",          "Mansion_Lv03_DungeonLab",                      camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Mansion_Lv04_Armoury,              "The Armoury",          "Mansion_Lv04_Armoury",                         camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Mansion_Lv05_TowerTops,            "Tower Tops",           "Mansion_Lv05_TowerTops",                       camSize_Green,          camSize_Blue);


        // WORLDMAP
        crLev(levelSceneEnum.Crystal_WorldMap, "Crystal Plains", "CrystalPlains_WorldMap", BIG_MAP, BIG_MAP, TYPE_LEVEL_WORLDMAP, ENTITY_SPEED_MULT);
        //WORLD 5
        crLev(levelSceneEnum.Crystal_Lv01_,                   "Bubble Reef",          "Crystal_Lv01_",                 camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Crystal_Lv02_,                   "Glowing Hollow",       "Crystal_Lv02_",                 camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Crystal_Lv03_,                   "Enchanted Valley",     "Crystal_Lv03_",                 camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Crystal_Lv04_,                   "Moon Shard",           "Crystal_Lv04_",                 camSize_Green,          camSize_Blue);
        crLev(levelSceneEnum.Crystal_Lv05_,                   "Celestial Peak",       "Crystal_Lv05_",                 camSize_Green,          camSize_Blue);
        

        // SPACE SHIP PORTAL ROOM
        crLev(levelSceneEnum.SpaceBattle_Uzu, "Space Battle Uzu", "SpaceBattle_Uzu", camSize_Green, camSize_Blue);

        // DEMO's WORLDMAP
        crLev(levelSceneEnum.DEMO, "World Map", "DEMO_WorldMap", BIG_MAP, BIG_MAP, TYPE_LEVEL_WORLDMAP, ENTITY_SPEED_MULT);
        crLev(levelSceneEnum.BossArena_00, "Keeper's Lair", "BossArena_00", camSize_Green, camSize_Blue);
        // The world selector gets 1.5 times the stage sizes, 7.5 normally and 10.5 in a mount, and
        // its record is kept so that two flags can be set on it.
        cLevelData worldSelector = crLev(levelSceneEnum.WorldSelector, "World Selector", "WorldSelector", camSize_Green * 1.5f, camSize_Blue * 1.5f);
        worldSelector.m_AutoPlaceInMount = true;
        worldSelector.m_IsWorldSelector = true;

        //BOSSES:
        //World 1
        crLev(levelSceneEnum.BossArena_W1_1, "Leaf Dragon", "BossArena_W1_1", camSize_Green, camSize_Blue).m_AutoPlaceInMount = true;
        // Boss records chain m_AutoPlaceInMount straight onto the call, which works because crLev
        // returns the record that cr produced.
        crLev(levelSceneEnum.BossArena_W1_2, "Bratty Sprout", "BossArena_W1_2", camSize_Green, camSize_Blue).m_AutoPlaceInMount = true;
        crLev(levelSceneEnum.BossArena_W1_3, "Grove Spirit", "BossArena_W1_3", camSize_Green_Boss, camSize_Green_Boss).m_AutoPlaceInMount = true;
        //World 2
        crLev(levelSceneEnum.BossArena_W2_1, "Gumball Guardian", "BossArena_W2_1", camSize_Green_Boss, camSize_Green_Boss).m_AutoPlaceInMount = true;
        crLev(levelSceneEnum.BossArena_W2_2, "Toxic Bat", "BossArena_W2_2", camSize_Boss_Big, camSize_Boss_Big).m_AutoPlaceInMount = true;
        crLev(levelSceneEnum.BossArena_W2_3, "Rotten Ruler", "BossArena_W2_3", camSize_Green_Boss, camSize_Green_Boss).m_AutoPlaceInMount = true;
        //World 3
        crLev(levelSceneEnum.BossArena_W3_1, "Shadow Lurker", "BossArena_W3_1", camSize_Green_Boss, camSize_Green_Boss).m_AutoPlaceInMount = true;
        crLev(levelSceneEnum.BossArena_W3_2, "Blaze", "BossArena_W3_2", camSize_Green_Boss, camSize_Green_Boss).m_AutoPlaceInMount = true;
        crLev(levelSceneEnum.BossArena_W3_3, "Desert Dweller", "BossArena_W3_3", camSize_Green_Boss, camSize_Green_Boss).m_AutoPlaceInMount = true;
        crLev(levelSceneEnum.BossArena_W3_4, "The Keeper", "BossArena_W3_4", camSize_Green, camSize_Blue).m_AutoPlaceInMount = true;
        //World 4
        crLev(levelSceneEnum.BossArena_W4_1, "Gloom Goyle", "BossArena_W4_1", camSize_Boss_Big, camSize_Boss_Big).m_AutoPlaceInMount = true;
        crLev(levelSceneEnum.BossArena_W4_2, "Glitch Bot", "BossArena_W4_2", camSize_Green_Boss, camSize_Green_Boss).m_AutoPlaceInMount = true;
        crLev(levelSceneEnum.BossArena_W4_3, "Chrono", "BossArena_W4_3", camSize_Green_Boss, camSize_Green_Boss).m_AutoPlaceInMount = true;
        crLev(levelSceneEnum.BossArena_W4_4, "NULL", "NULL", camSize_Green_Boss, camSize_Green_Boss).m_AutoPlaceInMount = true;        
        //World 5
        crLev(levelSceneEnum.BossArena_W5_1, "Cosmic Jelly", "BossArena_W5_1", camSize_Green_Boss, camSize_Green_Boss).m_AutoPlaceInMount = true;
        crLev(levelSceneEnum.BossArena_W5_2, "Ruri", "BossArena_W5_2", camSize_Green_Boss, camSize_Green_Boss).m_AutoPlaceInMount = true;
        crLev(levelSceneEnum.BossArena_W5_3, "Roze", "BossArena_W5_3", camSize_Boss_Big, camSize_Boss_Big).m_AutoPlaceInMount = true;
        crLev(levelSceneEnum.BossArena_W5_4, "Crystelledra", "BossArena_W5_4", camSize_Boss_Big, camSize_Boss_Big).m_AutoPlaceInMount = true;
        //Special Foe
        crLev(levelSceneEnum.BossArena_Uzzu_Final, "Uzzu", "BossArena_w_Uzzu_FINAL", camSize_Green_Boss, camSize_Green_Boss).m_AutoPlaceInMount = true;

        // PA WORLD
        crLev(levelSceneEnum.Chaos_WorldMap, "Chaos World", "Chaos_WorldMap", BIG_MAP, BIG_MAP, TYPE_LEVEL_WORLDMAP, ENTITY_SPEED_MULT);        
        // Chaos stages register with the normal stage defaults; they differ from other stages only
        // through the m_PlayAsUzzu flags set below.
        crLev(levelSceneEnum.Chaos_Lv01, "Chaos 1", "Chaos_Lv01", camSize_Green, camSize_Blue);
        crLev(levelSceneEnum.Chaos_Lv02, "Chaos 2", "Chaos_Lv02", camSize_Green, camSize_Blue);
        crLev(levelSceneEnum.Chaos_Lv03, "Chaos 3", "Chaos_Lv03", camSize_Green, camSize_Blue);
        crLev(levelSceneEnum.Chaos_FinalBoss, "Chaos Boss", "Chaos_FinalBoss", camSize_Green_Boss, camSize_Green_Boss).m_AutoPlaceInMount = true;
        // These lookups come after all five Chaos crLev calls because DBLevel.get needs the
        // records to exist; the flag goes on the world map, the three stages and the final boss.
        DBLevel.get(levelSceneEnum.Chaos_WorldMap).m_PlayAsUzzu = true;
        DBLevel.get(levelSceneEnum.Chaos_Lv01).m_PlayAsUzzu = true;
        DBLevel.get(levelSceneEnum.Chaos_Lv02).m_PlayAsUzzu = true;
        DBLevel.get(levelSceneEnum.Chaos_Lv03).m_PlayAsUzzu = true;
        DBLevel.get(levelSceneEnum.Chaos_FinalBoss).m_PlayAsUzzu = true;

        // Logged last so the total reflects every record created above.
        cUtil.log("Database level TQ loaded! Total=" + DBLevel.mTotal);
    }

    /// <summary>
    /// Adapts this file's shorter argument order to cr. The enum is cast to int for the slot index
    /// and also passed unchanged, the display and scene names swap places, and the final argument
    /// is null. With only the first five arguments given, a record gets type 3, speed 1.0, chapter
    /// index -1 and camFollowPlayer true.
    /// </summary>
    public cLevelData crLev(levelSceneEnum enumIn, string displayNameIn, string sceneNameIn, float camSize = 10.0f, float camSizeInMount = 10.0f, int typeIn = TYPE_LEVEL_CONNECTED_BUT_MIXED_UP, float entitySpeedMult = 1.0f, int visualNovelChapterIndex = -1, bool camFollowPlayer = true)
    {
        return cr((int)enumIn, enumIn, typeIn, sceneNameIn, displayNameIn, visualNovelChapterIndex, entitySpeedMult, camFollowPlayer, camSize, camSizeInMount, null);
    }

    public static void extraPostLoadProcess(cLevelData levelData)
    {
    }

    /// <summary>
    /// Member order fixes each level's array slot through the int cast in crLev: None is 0,
    /// Cutemellow_WorldMap is 1, and so on up to Chaos_FinalBoss at 59. Inserting or reordering
    /// members shifts every later slot.
    /// </summary>
    public enum levelSceneEnum
    {
        None,
        Cutemellow_WorldMap,
        Cutemellow_Lv00_Tutorial,
        Cutemellow_Lv01_MellowGardens,
        Cutemellow_Lv02_MushroomCavern,
        Cutemellow_Lv03_FairyForrest,
        Cutemellow_Lv04_MountAvia,
        Cutemellow_Lv05_CosmicGrove,
        CandyVerse_WorldMap,
        CandyVerse_Lv01_Flosslace,
        CandyVerse_Lv02_CandyCave,
        CandyVerse_Lv03_CakeMountain,
        CandyVerse_Lv04_CaramelCove,
        CandyVerse_Lv05_CandyPalace,
        Abandosphere_WorldMap,
        Abandosphere_Lv01_NightmareHills,
        Abandosphere_Lv02_InfernoCave,
        Abandosphere_Lv03_FrighteningForrest,
        Abandosphere_Lv04_Desert,
        Abandosphere_Lv05_KeepersJunkyard,
        Mansion_WorldMap,
        Mansion_Lv01_TowerGardens,
        Mansion_Lv02_Hall,
        Mansion_Lv03_DungeonLab,
        Mansion_Lv04_Armoury,
        Mansion_Lv05_TowerTops,
        Crystal_WorldMap,
        Crystal_Lv01_,
        Crystal_Lv02_,
        Crystal_Lv03_,
        Crystal_Lv04_,
        Crystal_Lv05_,
        SpaceBattle_Uzu,
        DEMO,
        BossArena_00,
        WorldSelector,
        BossArena_W1_1,
        BossArena_W1_2,
        BossArena_W1_3,
        BossArena_W2_1,
        BossArena_W2_2,
        BossArena_W2_3,
        BossArena_W3_1,
        BossArena_W3_2,
        BossArena_W3_3,
        BossArena_W3_4,
        BossArena_W4_1,
        BossArena_W4_2,
        BossArena_W4_3,
        BossArena_W4_4,
        BossArena_W5_1,
        BossArena_W5_2,
        BossArena_W5_3,
        BossArena_W5_4,
        BossArena_Uzzu_Final,
        Chaos_WorldMap,
        Chaos_Lv01,
        Chaos_Lv02,
        Chaos_Lv03,
        Chaos_FinalBoss,
    }
}
