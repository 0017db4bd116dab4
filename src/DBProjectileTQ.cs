/*
 * Stores this game's projectile data and turns numeric attack codes into spawned projectiles. It
 * defines the codes for spells, scripted attacks and trap items, and the static containers that
 * hold projectile records for player weapons, abilities, NPCs and map objects. Records are built
 * through cr9D3 or cr9D3n, which choose spawn distance and lifespan defaults from the base type
 * and then hand off to the inherited cr. Four scriptedAttack_Process entry points serve the
 * player, NPCs, map objects and item traps. Each resolves a cProjectileData and a layout, then
 * calls cProjectile.container_SpawnNew(pd).initFromNewData_ once per projectile. They share the
 * static scratch objects mWorkingWeaponHitData and mWorkingMapPositionTemp, which every call
 * overwrites.
 */
using UnityEngine;

/// <summary>
/// Extends DBProjectile with this game's projectile tables. All tables and helpers are static, so
/// they are reached through the class rather than through an instance. The constructor only records
/// the instance in mInstance.
/// </summary>
public class DBProjectileTQ : DBProjectile
{

    //Combat Spells
    public const int SPELLS_NONE = 0;
    //-----
    //Generic Attack Spells (For NPCs)
    public const int SPELLS_GENERIC_LOWLEVEL = 2;
    /// <summary>
    /// Generic NPC spell codes 2 to 4 select the de_NPCSpells_Generic_* tier tables in
    /// scriptedAttack_Process_NPC. That method also lowers the spell scale for them to 0.6, 0.8 and
    /// 0.9.
    /// </summary>
    public const int SPELLS_GENERIC_MIDLEVEL = 3;
    public const int SPELLS_GENERIC_HIGHLEVEL = 4;
    //-----
    public const int SPELLS_FIRE = 10;
    /// <summary>
    /// Elemental spell codes 10 to 17 each map to their own de_NPCSpells_* table in
    /// scriptedAttack_Process_NPC's switch. A code with no case there leaves the table null, and
    /// that method then returns false.
    /// </summary>
    public const int SPELLS_ICE = 11;
    public const int SPELLS_EARTH = 12;
    public const int SPELLS_DARK = 13;
    public const int SPELLS_LIGHT = 14;
    public const int SPELLS_BLOOD = 15;
    public const int SPELLS_PLAGUE = 16;
    public const int SPELLS_POISON = 17;
    //-----
    public const int SPELLS_SUMMONER = 20;
    /// <summary>
    /// Codes 20, 21, 22 and 30 pick the summoner, healing, mega and champion tables. Whether a cast
    /// heals or summons is decided by the resolved record's conclusion field, not by the code.
    /// </summary>
    public const int SPELLS_HEALING = 21;
    public const int SPELLS_MEGA = 22;
    public const int SPELLS_CHAMPION = 30;

    // Scripted Attack Vars
    public const int SCRIPTEDATTACK_NPC_CONCLUSION___SIMPLE_SINGLE_PROJECTILE = 0;
    /// <summary>
    /// These are the values of a record's mNPCSpell_ScriptedAttack_Conclusion, and they choose the
    /// layout branch in scriptedAttack_Process_NPC. A record carrying any other value, such as 2,
    /// reaches that method's final return false.
    /// </summary>
    public const int SCRIPTEDATTACK_NPC_CONCLUSION___SPREADSHOT = 1;
    public const int SCRIPTEDATTACK_NPC_CONCLUSION___STATIC_AT_SELF = 3;
    public const int SCRIPTEDATTACK_NPC_CONCLUSION___STATIC_NEAR_TARGET = 4;
    public const int SCRIPTEDATTACK_NPC_CONCLUSION___HEAL_FRIENDLY = 5;
    public const int SCRIPTEDATTACK_NPC_CONCLUSION___SUMMON = 6;

    /// <summary>
    /// These are layout values for scriptedAttack_Process_MapObject. They reuse the numbers 1 and 6
    /// of the matching NPC conclusions.
    /// </summary>
    public const int SCRIPTEDATTACK_MAPOBJECT_CONCLUSION___SPREADSHOT = 1;
    public const int SCRIPTEDATTACK_MAPOBJECT_CONCLUSION___SUMMON = 6;

    /// <summary>
    /// Zero also equals SPELLS_NONE and the NPC single-projectile conclusion. In
    /// scriptedAttack_Process a zero code matches no layout branch and returns false.
    /// </summary>
    public const int SCRIPTEDATTACK_NULL = 0;

    /// <summary>
    /// Only tier codes 1 to 3 send scriptedAttack_Process through weapon resolution. That path
    /// requires player data and a qualifying equipped weapon before anything else happens.
    /// </summary>
    public const int SCRIPTEDATTACK_GROUP_WEAPONBURST_TIER_1 = 1;
    public const int SCRIPTEDATTACK_GROUP_WEAPONBURST_TIER_2 = 2;
    public const int SCRIPTEDATTACK_GROUP_WEAPONBURST_TIER_3 = 3;

    /// <summary>
    /// These private per-weapon burst layouts are numbered 5 to 14, and each is matched by its own
    /// branch in scriptedAttack_Process. The values 10 to 14 coincide with SPELLS_ codes, so an
    /// int's meaning depends on which process method receives it.
    /// </summary>
    private const int SCRIPTEDATTACK_WEAPONBURST_SWORDS = 5;
    private const int SCRIPTEDATTACK_WEAPONBURST_SWORDS_2H = 6;
    private const int SCRIPTEDATTACK_WEAPONBURST_AXES = 7;
    private const int SCRIPTEDATTACK_WEAPONBURST_AXES_2H = 8;
    private const int SCRIPTEDATTACK_WEAPONBURST_POLEARMS = 9;
    private const int SCRIPTEDATTACK_WEAPONBURST_BLUNTS = 10;
    private const int SCRIPTEDATTACK_WEAPONBURST_BLUNTS_2H = 11;
    private const int SCRIPTEDATTACK_WEAPONBURST_DAGGERS = 12;
    private const int SCRIPTEDATTACK_WEAPONBURST_BOWS = 13;
    private const int SCRIPTEDATTACK_WEAPONBURST_CROSSBOWS = 14;

    //-----
    public const int SCRIPTEDATTACK_ABILITY_EARTHQUAKE = 20;
    /// <summary>
    /// Ability codes 20 and 21 select the earthquake and banish branches. Both read the tier from
    /// the cAbilityData argument and index the matching ability container with it.
    /// </summary>
    public const int SCRIPTEDATTACK_ABILITY_BANISH = 21;

    public const int SCRIPTEDATTACK_CALL_MOUNT = 22;

    //-----
    public static cProjectileData mEnemy_Generic_Hit1;
    public static cProjectileData mEnemy_Generic_Hit2;

    //Spell Tier Requirements
    public const int SPELLS_TIER_LEVEL_REQUIREMENT_1 = 30;
    public const int SPELLS_TIER_LEVEL_REQUIREMENT_2 = 80;

    /// <summary>
    /// This is the length of every de_NPCSpells_* array, so the tier slots are 0, 1 and 2.
    /// scriptedAttack_Process_NPC indexes these arrays directly with the tier it picks.
    /// </summary>
    private const int MAX_NPC_SPELL_TIERS = 3;


    // MapObject Despawn Trigger Scripted Attacks
    public const byte SCRIPTEDATTACK_MAPOBJECT_HATCHINGEGG1 = 1;
    /// <summary>
    /// Byte codes for map-object despawn triggers. They share the values 1 to 4 with the item trap
    /// byte codes below, so the receiving method decides what a value means.
    /// </summary>
    public const byte SCRIPTEDATTACK_MAPOBJECT_HATCHINGEGG2 = 2;
    public const byte SCRIPTEDATTACK_MAPOBJECT_SPIRITVOID = 3;
    public const byte SCRIPTEDATTACK_MAPOBJECT_CURSEDBODY = 4;


    // Item Burst Projectile Scripted Attacks
    public const int SCRIPTEDATTACK_ITEM_CONCLUSION___DEPLETEHP = 1; // HP
    /// <summary>
    /// These are the item trap conclusions. The switch in scriptedAttack_Process_ItemAsTrap maps
    /// each S/M/L byte code below to one of them, together with a projectile count and strength
    /// multipliers.
    /// </summary>
    public const int SCRIPTEDATTACK_ITEM_CONCLUSION___PROJECTILEBURST = 2; // Projectile
    public const int SCRIPTEDATTACK_ITEM_CONCLUSION___DOSPELL = 3; // Spell Projectiles
    public const int SCRIPTEDATTACK_ITEM_CONCLUSION___SUMMON = 4;
    /// <summary>
    /// Trap codes come in S, M, L triples. For the spell triples, the size also selects container
    /// slot 0, 1 or 2.
    /// </summary>
    public const byte SCRIPTEDATTACK_ITEM_DEPLETEHP_S = 1;
    public const byte SCRIPTEDATTACK_ITEM_DEPLETEHP_M = 2;
    public const byte SCRIPTEDATTACK_ITEM_DEPLETEHP_L = 3;
    public const byte SCRIPTEDATTACK_ITEM_ARROWBURST_S = 4;
    public const byte SCRIPTEDATTACK_ITEM_ARROWBURST_M = 5;
    public const byte SCRIPTEDATTACK_ITEM_ARROWBURST_L = 6;
    public const byte SCRIPTEDATTACK_ITEM_FIRECIRCLE_S = 7;
    public const byte SCRIPTEDATTACK_ITEM_FIRECIRCLE_M = 8;
    public const byte SCRIPTEDATTACK_ITEM_FIRECIRCLE_L = 9;
    public const byte SCRIPTEDATTACK_ITEM_ICESTORM_S = 10;
    public const byte SCRIPTEDATTACK_ITEM_ICESTORM_M = 11;
    public const byte SCRIPTEDATTACK_ITEM_ICESTORM_L = 12;
    public const byte SCRIPTEDATTACK_ITEM_ROCK_S = 13;
    public const byte SCRIPTEDATTACK_ITEM_ROCK_M = 14;
    public const byte SCRIPTEDATTACK_ITEM_ROCK_L = 15;
    public const byte SCRIPTEDATTACK_ITEM_DARKVOID_S = 16;
    public const byte SCRIPTEDATTACK_ITEM_DARKVOID_M = 17;
    public const byte SCRIPTEDATTACK_ITEM_DARKVOID_L = 18;
    public const byte SCRIPTEDATTACK_ITEM_SUMMON_S = 19;
    public const byte SCRIPTEDATTACK_ITEM_SUMMON_M = 20;
    public const byte SCRIPTEDATTACK_ITEM_SUMMON_L = 21;



    /// <summary>
    /// Assigns this object to mInstance, so mInstance points at the most recently constructed
    /// database.
    /// </summary>
    public DBProjectileTQ()
    {
        mInstance = this;
    }


    /// <summary>
    /// Loads a projectile prefab by appending pathIn to cSpawnManager.RESOURCEPATH_PROJECTILES.
    /// When the load yields null, the full concatenated path is logged and null is returned to the
    /// caller.
    /// </summary>
    public GameObject pre(string pathIn)
    {
        GameObject go = null;
        go = cUtil.gameObject_LoadPrefabFromPrefabFolder(cSpawnManager.RESOURCEPATH_PROJECTILES + pathIn);
        if (go == null)
        { cUtil.log("PROJECTILE - prefab is null! path=" + cSpawnManager.RESOURCEPATH_PROJECTILES + pathIn); }

        return go;
    }

    /// <summary>
    /// Scratch copy of the player's weapon hit data. scriptedAttack_Process overwrites it at the
    /// start of every player call. The weapon resolver hands out its main or secondary sub-record,
    /// so burst projectiles are given references into this one shared object.
    /// </summary>
    public static cCombat_WeaponHitData mWorkingWeaponHitData = new cCombat_WeaponHitData();
    /// <summary>
    /// Shared scratch position for every scripted-attack routine here. Each routine resets it with
    /// set(), or writes mX and mY, before a spawn call, so its contents describe only the latest
    /// placement.
    /// </summary>
    public static cMapPosition mWorkingMapPositionTemp = new cMapPosition(0, 0, 0);

    // Player attack/weapon projectiles
    public static cProjectileData_Container mCombatData_Default = new cProjectileData_Container();
    /// <summary>
    /// Each container holds cProjectileData records in its mData array. The ability containers
    /// below are read here by tier index, for example mData[tier] in the earthquake and banish
    /// branches.
    /// </summary>
    public static cProjectileData_Container mCombatData_Default_Just1Attack = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Player_DefaultNoWeaponFound = new cProjectileData_Container();

    public static cProjectileData_Container mCombatData_Player_Melee1H = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Player_Melee1H_DualWield = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Player_Melee2H = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Player_Polearm = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Player_Dagger = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Player_Dagger_DualWield = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Player_Bow = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Player_Crossbow = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Player_MagicStaff = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Player_MagicStaff_DualWield = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Player_Mining = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Player_Fishing = new cProjectileData_Container();

    public static cProjectileData_Container mScriptedAttack_WeaponBurst = new cProjectileData_Container();
    public static cProjectileData_Container mScriptedAttack_WeaponBurst_Arrow = new cProjectileData_Container();

    // Scripted Abilities
    public static cProjectileData_Container mAbility_StunWave = new cProjectileData_Container();
    /// <summary>
    /// The ability containers are indexed by tier through mData. The earthquake and banish branches
    /// use the ability's tier, and the item trap switch uses slot 0, 1 or 2 for S, M and L.
    /// </summary>
    public static cProjectileData_Container mAbility_Revive = new cProjectileData_Container();

    public static cProjectileData_Container mAbility_FireBall = new cProjectileData_Container();
    public static cProjectileData_Container mAbility_FireCircle = new cProjectileData_Container();

    public static cProjectileData_Container mAbility_IceBall = new cProjectileData_Container();
    public static cProjectileData_Container mAbility_IceStorm = new cProjectileData_Container();

    public static cProjectileData_Container mAbility_EarthRock = new cProjectileData_Container();
    public static cProjectileData_Container mAbility_EarthQuake = new cProjectileData_Container();
    /// <summary>
    /// Efficient-slot helper and attachment names for earthquake stones. Each spawned stone gets a
    /// name picked at random and applied with cUtil.spine_ChangeAttachment before init, so stones
    /// in one quake can look different.
    /// </summary>
    public static cSpineHelper_ManualSkin_EfficientSlot mAbility_EarthQuake_SpineSkinEfficientSlot_Stone = new cSpineHelper_ManualSkin_EfficientSlot("earthQuake_00");
    public static string[] mAbility_EarthQuake_SpineSkinEfficientSlot_Stone_Names = new string[] { "earthQuake_00", "earthQuake_01", "earthQuake_02" };
    /// <summary>
    /// Alternative stone names. The player earthquake branch in scriptedAttack_Process draws only
    /// from the array above.
    /// </summary>
    public static string[] mAbility_EarthQuake_SpineSkinEfficientSlot_Stone_Names_NPCEnemy = new string[] { "earthQuake_03", "earthQuake_04", "earthQuake_05" };

    public static cProjectileData_Container mAbility_DarkSpite = new cProjectileData_Container();
    public static cProjectileData_Container mAbility_DarkVoid = new cProjectileData_Container();

    public static cProjectileData_Container mAbility_LightBanish = new cProjectileData_Container();
    public static cProjectileData_Container mAbility_LightPillar = new cProjectileData_Container();

    public static cProjectileData_Container mAbility_PoisonShard_To_Enemy = new cProjectileData_Container();

    public static cProjectileData_Container mAbility_Disease_To_Enemy = new cProjectileData_Container();

    public static cProjectileData_Container mAbility_CreatureHealthBoost = new cProjectileData_Container();
    public static cProjectileData_Container mAbility_CreatureHealthRegen = new cProjectileData_Container();
    public static cProjectileData_Container mAbility_CreatureHealthBoostAll = new cProjectileData_Container();
    public static cProjectileData_Container mAbility_CreatureHealthRegenAll = new cProjectileData_Container();
    public static cProjectileData_Container mAbility_CreatureAttackBoostAll = new cProjectileData_Container();
    public static cProjectileData_Container mAbility_CreatureDefenceBoostAll = new cProjectileData_Container();

    /// <summary>
    /// Slot helper and names for blood spikes, laid out like the earthquake stone pair above.
    /// </summary>
    public static cSpineHelper_ManualSkin_EfficientSlot mSpell_NPC_BloodAOE_SpineSkinEfficientSlot = new cSpineHelper_ManualSkin_EfficientSlot("earthQuake_00");
    public static string[] mSpell_NPC_BloodAOE_SpineSkinEfficientSlot_Names = new string[] { "bloodSpike_1", "bloodSpike_2", "bloodSpike_3" };

    //NPCs
    public static cProjectileData_Container mCombatData_Default_SpiderL = new cProjectileData_Container();
    /// <summary>
    /// One container instance per NPC type, created when the class loads.
    /// </summary>
    public static cProjectileData_Container mCombatData_Slime_G = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Slime_B = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Slime_Y = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Slime_R = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Slime_T = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Default_Slime = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_WaterGern = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_WaterGern_Fierce = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Kobold_Archer = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Curfian_Archer = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Naiad_Fire = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Naiad_Ice = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Naiad_Earth = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Naiad_Light = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Naiad_Queen = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Grintel = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_SkeleBone_Small = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_SkeleBone_Small_Plagued = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_SkeleBone = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_SkeleBone_Enchanted = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_SkeleBone_Enchanted_Other = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_SkeleBone_Arrow = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_SkeleBone_Large = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Spirit_Fire = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Spirit_Ice = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Spirit_Earth = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Spirit_Dark = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Spirit_Light = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Spirit_Lord = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_DemonSpawn = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_DemonSpawn_Emperor = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Wraith = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Wraith_Shadowed = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Wraith_King = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_SpiritWalker = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_SpiritWalker_Holy = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Deadknight = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Felworm = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Felworm_Crypt = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Horscremmer = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Horscremmer_Foul = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Lich = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Vampire = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Bane_Fire = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Bane_Ice = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Bane_Earth = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Bane_Dark = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Bane_Light = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Bane_Mega = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Pincake = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Lync = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_EyeOfApion = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Serphini = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Serphini_Fire = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Serphini_Ice = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Serphini_Dark = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Serphini_Light = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Thalope = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Thalope_Earth = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Toisen = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Hirn = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Hirn_Earth = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Orijaw = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Orijaw_Dark = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Balhound = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Balhound_Dark = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Unigriff_Light = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Manticore_Dark = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Honoriut = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_KlhonBard = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Sattaricus = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Pulpyt = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Pulpyt_Dark = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Florun_Fire = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Florun_Ice = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Florun_Earth = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_TreeFox = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Mutant = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Mutant_Dark = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Winewolf = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_SandCrawler = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_DesertWorm = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_SandCreeper = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_SandCreeper_Fire = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_SandCreeper_Dark = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Camel = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Camel_Dark = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Cactus = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_SandHopper = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Snowman = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_IceShard = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_SnowTrawler = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_FrostSpawn = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_IceDemon = new cProjectileData_Container();
    public static cProjectileData_Container de_Wyvern1 = new cProjectileData_Container();
    public static cProjectileData_Container de_Wyvern2 = new cProjectileData_Container();
    public static cProjectileData_Container de_Wyvern3 = new cProjectileData_Container();
    public static cProjectileData_Container de_Wyvern4 = new cProjectileData_Container();
    public static cProjectileData_Container de_Hypocron = new cProjectileData_Container();
    public static cProjectileData_Container de_Hypocron_Dark = new cProjectileData_Container();
    public static cProjectileData_Container de_Dragon_Fire = new cProjectileData_Container();
    public static cProjectileData_Container de_Dragon_Ice = new cProjectileData_Container();
    public static cProjectileData_Container de_Dragon_Earth = new cProjectileData_Container();
    public static cProjectileData_Container de_Dragon_Dark = new cProjectileData_Container();
    public static cProjectileData_Container de_Dragon_Light = new cProjectileData_Container();
    public static cProjectileData_Container de_Dragon_Golden = new cProjectileData_Container();
    public static cProjectileData_Container de_Dragon_Valchist = new cProjectileData_Container();
    public static cProjectileData_Container de_Dragon_Valchist_King = new cProjectileData_Container();
    public static cProjectileData_Container de_SireOfDeath = new cProjectileData_Container();


    public static cProjectileData_Container mCombatData_Guard_Melee = new cProjectileData_Container();
    public static cProjectileData_Container mCombatData_Guard_Archer = new cProjectileData_Container();


    //NPC Spells Chart
    public static cProjectileData_Container[] de_NPCSpells_Fire = new cProjectileData_Container[MAX_NPC_SPELL_TIERS];
    /// <summary>
    /// Per-school tier tables. Each array has MAX_NPC_SPELL_TIERS slots that start null.
    /// scriptedAttack_Process_NPC calls resolve_AsNPCSpell on the slot at the chosen tier, so every
    /// slot an NPC can pick must hold a container before that NPC casts.
    /// </summary>
    public static cProjectileData_Container[] de_NPCSpells_Ice = new cProjectileData_Container[MAX_NPC_SPELL_TIERS];
    public static cProjectileData_Container[] de_NPCSpells_Earth = new cProjectileData_Container[MAX_NPC_SPELL_TIERS];
    public static cProjectileData_Container[] de_NPCSpells_Dark = new cProjectileData_Container[MAX_NPC_SPELL_TIERS];
    public static cProjectileData_Container[] de_NPCSpells_Light = new cProjectileData_Container[MAX_NPC_SPELL_TIERS];
    public static cProjectileData_Container[] de_NPCSpells_Blood = new cProjectileData_Container[MAX_NPC_SPELL_TIERS];
    public static cProjectileData_Container[] de_NPCSpells_Poison = new cProjectileData_Container[MAX_NPC_SPELL_TIERS];
    public static cProjectileData_Container[] de_NPCSpells_Plague = new cProjectileData_Container[MAX_NPC_SPELL_TIERS];
    public static cProjectileData_Container[] de_NPCSpells_Healing = new cProjectileData_Container[MAX_NPC_SPELL_TIERS];

    public static cProjectileData_Container[] de_NPCSpells_Generic_LowLevel = new cProjectileData_Container[MAX_NPC_SPELL_TIERS];
    public static cProjectileData_Container[] de_NPCSpells_Generic_MidLevel = new cProjectileData_Container[MAX_NPC_SPELL_TIERS];
    public static cProjectileData_Container[] de_NPCSpells_Generic_HighLevel = new cProjectileData_Container[MAX_NPC_SPELL_TIERS];
    public static cProjectileData_Container[] de_NPCSpells_Summoner = new cProjectileData_Container[MAX_NPC_SPELL_TIERS];
    public static cProjectileData_Container[] de_NPCSpells_Mega = new cProjectileData_Container[MAX_NPC_SPELL_TIERS];
    public static cProjectileData_Container[] de_NPCSpells_Champion = new cProjectileData_Container[MAX_NPC_SPELL_TIERS];

    //-----

    //For Map Objects, not entities
    public static cProjectileData mProjectileData_MapObjectTrap_PoisonFlourish = null;
    /// <summary>
    /// Trap records for map objects start null. scriptedAttack_Process_MapObject does not read
    /// these fields; it takes its record from the map object's own data.
    /// </summary>
    public static cProjectileData mProjectileData_MapObjectTrap_HealingFlower = null;
    public static cProjectileData mProjectileData_MapObjectTrap_VineTrap = null;
    public static cProjectileData mProjectileData_MapObjectTrap_CrystalBurst = null;
    public static cProjectileData mProjectileData_MapObjectTrap_GraveTrap = null;

    public static cProjectileData mProjectileData_MapObjectTrap_HatchingEgg = null;
    public static cProjectileData mProjectileData_MapObjectTrap_SpiritVoid = null;
    public static cProjectileData mProjectileData_MapObjectTrap_CursedBody = null;

    //-----

    public override void loadDatabase()
    {
        // Sizes the inherited record array to one slot before the count is logged, so the message
        // reports mTotal as the base class holds it after that call.
        setArraySize(1);

        cUtil.log("Database projectile TQ loaded! Total=" + mTotal.ToString());
    }


    /// <summary>
    /// Builds one cProjectileData from a prefab and a creation sound. The base type sets the spawn
    /// distance, the default lifespan and whether the spawn rotation becomes a direction vector.
    /// All other arguments pass unchanged to the inherited cr, and the sound is attached
    /// afterwards. For example, BASETYPE_ENEMY_MELEE_INVISIBLE with lifespanIn −1 gets a lifespan
    /// of 0.15, a spawn distance of 0.15 and no rotation conversion.
    /// </summary>
    public cProjectileData cr9D3(GameObject prefabIn, cAudioClipGroup audioCreate, int baseTypeIn, bool isRangedAttack, float probabilityIn,
                              bool destroyOnEnemyHit = true, bool destroyOnMapObjectHit = true, bool destroyOnTerrainHit = true, float lifespanIn = 1f,
                              float speedIn_0IfStatic = 1f, float scaleIn = 1f, float scalingOverTimeIn_0IfNone = 0, float rotationOverTimeIn_0IfNone = 0,
                              bool parentToSourceEntity = false, float reenableCollisionEveryMS = 0f, bool homingEnabled = false, bool homingFollowDirection = false,
                              bool homingAllowHitOtherEntites = false, bool setRotationToDirection = false, string linkedEntityAnimationName = null, cSpineHelper_TrackAnimContainer spine_ExtraAnimation = null,
                              cAction actionOnHitEntity = null, bool processImportantMapObjects = false)
    {
        // These defaults apply to any base type not listed below: spawn 1 unit out, rotation
        // converted to a vector, and lifespanIn kept as passed, even when negative.
        float spawnDistance = 1f;
        bool convertRotationToVecForSpawn = true;
        if (baseTypeIn == BASETYPE_ENEMY_MELEE_INVISIBLE)
        {
            spawnDistance = 0.15f;
            // A negative lifespan here stands for "use this type's default". Zero or positive
            // values are kept.
            lifespanIn = (lifespanIn < 0) ? 0.15f : lifespanIn;
            convertRotationToVecForSpawn = false;
        }
        else if (baseTypeIn == BASETYPE_ENEMY_RANGED_UNIQUEPREFAB)
        {
            spawnDistance = 0.02f;
            // Ranged prefabs spawn almost on top of the source and default to a lifespan of 4.
            lifespanIn = (lifespanIn < 0) ? 4f : lifespanIn;
            convertRotationToVecForSpawn = true;

        }
        else if (baseTypeIn == BASETYPE_ENEMY_LEAP)
        {
            spawnDistance = 0.05f;
            // Leap ignores the passed lifespan and always uses 1, whatever the caller supplies.
            lifespanIn = 1f;
            convertRotationToVecForSpawn = false;
        }
        else if (baseTypeIn == BASETYPE_PLAYER_RANGED_UNIQUEPREFAB)
        {
            // The player ranged prefab uses the same settings as the enemy ranged prefab above.
            spawnDistance = 0.02f;
            lifespanIn = (lifespanIn < 0) ? 4f : lifespanIn;
            convertRotationToVecForSpawn = true;
        }
        else if (baseTypeIn == BASETYPE_MINING)
        {
            // Mining uses the melee hitbox settings: distance 0.15 and a default life of 0.15.
            spawnDistance = 0.15f;
            lifespanIn = (lifespanIn < 0) ? 0.15f : lifespanIn;
            convertRotationToVecForSpawn = false;
        }
        else if (baseTypeIn == BASETYPE_ITEMBASED)
        {
            // Item-based projectiles set only distance and rotation. lifespanIn passes through as
            // given, so a negative value is not replaced here.
            spawnDistance = 0.08f;
            convertRotationToVecForSpawn = true;
        }

        cProjectileData nd = new cProjectileData();
        // cr fills the record through ref. It receives spawnDistance and
        // convertRotationToVecForSpawn at their own positions in its argument list, which is
        // ordered differently from this method's parameters.
        cr(ref nd, prefabIn, baseTypeIn, isRangedAttack, probabilityIn,
                              destroyOnEnemyHit, destroyOnMapObjectHit, destroyOnTerrainHit, lifespanIn,
                              speedIn_0IfStatic, scaleIn, scalingOverTimeIn_0IfNone, rotationOverTimeIn_0IfNone, spawnDistance,
                              parentToSourceEntity, reenableCollisionEveryMS, homingEnabled, homingFollowDirection,
                              homingAllowHitOtherEntites, convertRotationToVecForSpawn, setRotationToDirection, linkedEntityAnimationName, spine_ExtraAnimation,
                              actionOnHitEntity, processImportantMapObjects);

        // cr is never given the creation sound, so it is attached to the record here after cr
        // returns.
        nd.mAudioSFX_Create = audioCreate;

        return nd;
    }

    /// <summary>
    /// Wrapper for prefabs bundled with their sounds. It unpacks the GameObject and creation sound
    /// from cProjectile_GamePrefab into cr9D3, then copies the idle sound, which cr9D3 has no
    /// parameter for. prefabIn must be non-null because its fields are read directly.
    /// </summary>
    public cProjectileData cr9D3n(cProjectile_GamePrefab prefabIn, int baseTypeIn, bool isRangedAttack, float probabilityIn,
                              bool destroyOnEnemyHit = true, bool destroyOnMapObjectHit = true, bool destroyOnTerrainHit = true, float lifespanIn = 1f,
                              float speedIn_0IfStatic = 1f, float scaleIn = 1f, float scalingOverTimeIn_0IfNone = 0, float rotationOverTimeIn_0IfNone = 0,
                              bool parentToSourceEntity = false, float reenableCollisionEveryMS = 0f, bool homingEnabled = false, bool homingFollowDirection = false,
                              bool homingAllowHitOtherEntites = false, bool setRotationToDirection = false, string linkedEntityAnimationName = null, cSpineHelper_TrackAnimContainer spine_ExtraAnimation = null,
                              cAction actionOnHitEntity = null, bool processImportantMapObjects = false)
    {
        cProjectileData nd = cr9D3(prefabIn.mGameObject, prefabIn.mAudioSFX, baseTypeIn, isRangedAttack, probabilityIn,
                                   destroyOnEnemyHit, destroyOnMapObjectHit, destroyOnTerrainHit, lifespanIn,
                                   speedIn_0IfStatic, scaleIn, scalingOverTimeIn_0IfNone, rotationOverTimeIn_0IfNone,
                                   parentToSourceEntity, reenableCollisionEveryMS, homingEnabled, homingFollowDirection,
                                   homingAllowHitOtherEntites, setRotationToDirection, linkedEntityAnimationName,
                                   spine_ExtraAnimation, actionOnHitEntity, processImportantMapObjects);

        nd.mAudioSFX_Idle = prefabIn.mAudioSFX_Idle;

        return nd;
    }


    //
    // Verifying the scripted attack means getting the probability/reference
    // Doing the scripted attack means instantiating. Or, calling MonoBehaviour.Spawn
    public static bool scriptedAttack_Process(cEntity e, cPlayerData p, cAbilityData sourceAbiltyIn, int scriptedAttackIn, ref string errorString, float strengthMult_SpellOnly)
    {
        // Runs a player or ability scripted attack; a non-null p marks a player caster. Weapon
        // burst tier codes first resolve a weapon and its hit data, and other codes serve directly
        // as the layout key. Each layout branch sets a count, directions or positions and a
        // per-projectile delay, then spawns through container_SpawnNew(pd).initFromNewData_.
        // Returns true once a layout branch has run. Returns false for a missing player, no
        // qualifying weapon or an unmatched code.
        bool isPlayerCharacter = p != null;

        cItemData weaponChoice = null;
        cCombat_WeaponHitData_Sub weaponHitData_SubUsed = null;

        cProjectileData pd = null;

        int resolvedAttack = 0;
        // These defaults apply to every layout: one projectile, one wave and unit scale, and
        // branches overwrite what they need. numIterations counts waves, and each wave adds its
        // own i × step term to the per-projectile delay.
        int numProjectiles = 1;
        int numIterations = 1;
        float scaleToMatchAnimations = 1f;
        // This multiplier scales only the sword layouts' fixed counts. At 1 it leaves them at 8
        // and 4.
        float numProjectilesMult = 1f;

        if (isPlayerCharacter)
        {
            // The player's live hit data and attack element stats are copied into the shared
            // scratch object first. The default sub-record below, and whichever one the resolver
            // hands out, therefore both point into this fresh copy.
            mWorkingWeaponHitData.copy(e.mPlayerData.mCurrentWeaponHitData, e.mPlayerData.mElementStats_Attack);
            // Until a weapon is resolved, the main-hand sub-record of the scratch copy serves as
            // the hit data.
            weaponHitData_SubUsed = mWorkingWeaponHitData.mWeapon_Main;
        }

        // What are we doing?
        if (scriptedAttackIn == SCRIPTEDATTACK_GROUP_WEAPONBURST_TIER_1 ||
            scriptedAttackIn == SCRIPTEDATTACK_GROUP_WEAPONBURST_TIER_2 ||
            scriptedAttackIn == SCRIPTEDATTACK_GROUP_WEAPONBURST_TIER_3)
        {
            // Weapon bursts read equipped weapons from player data, so a caller without p stops
            // here.
            if (!isPlayerCharacter)
            { return false; }

            //If unarmed, this function will fail.
            bool settings_AllowMelee = true;
            // Melee and bows are allowed but wands are not (the false argument below). A staff
            // alone therefore makes resolution fail and fills errorString.
            bool settings_AllowBows = true;
            bool resolved = scriptedAttack_Helper_ResolveWeaponItemData(p, ref weaponChoice, ref weaponHitData_SubUsed, settings_AllowMelee, settings_AllowBows, false, ref errorString);

            if (!resolved)
            { return false; }
            if (weaponChoice == null)
            { return false; }
        }
        else
        {
            // Every other code is taken as the layout key itself. For example,
            // SCRIPTEDATTACK_ABILITY_EARTHQUAKE (20) selects the earthquake branch.
            resolvedAttack = scriptedAttackIn;
        }

        cUtil.log("Scripted Ability: Resolved attack = " + resolvedAttack.ToString());

        // Center Spread (8)
        if (resolvedAttack == SCRIPTEDATTACK_WEAPONBURST_SWORDS)
        {
            // Full ring of (int)(8 × numProjectilesMult) spokes. With 8, the step is 2π/8 ≈ 0.785
            // rad and the first spoke points straight down (angle −π/2). Even and odd spokes get
            // delays 0 and 0.16, so the ring appears in two staggered halves.
            numProjectiles = (int)(8 * numProjectilesMult);

            Vector3 angleVector = Vector3.up;
            float currentRadians, radiansSpreadPerIteration;
            scriptedAttack_Helper_CalcAngleSpread(numProjectiles, ref angleVector, out currentRadians, out radiansSpreadPerIteration);

            //Spawn many projectiles
            for (int i = 0; i < numIterations; i++)
            {
                for (int k = 0; k < numProjectiles; k++)
                {
                    // The direction is rebuilt from the running angle before each spawn. The same
                    // Vector3 is reused, and its z stays 0 from Vector3.up.
                    angleVector.x = (Mathf.Cos(currentRadians));
                    angleVector.y = (Mathf.Sin(currentRadians));
                    // The angle advances after it is used, so spoke k points at start + k × step.
                    currentRadians += radiansSpreadPerIteration;

                    // The arguments are the weapon item, the caster's position, the direction, the
                    // caster as source, no map object, the scale, three unit factors, no object in
                    // the tenth slot, the weapon hit sub-record and the delay.
                    cProjectile.container_SpawnNew(pd).initFromNewData_(
                        weaponChoice,
                        e.mMapPosition,
                        angleVector,
                        e,
                        null,
                        scaleToMatchAnimations,
                        1f,
                        1f,
                        1f,
                        null,
                        weaponHitData_SubUsed,
                        ((k % 2 == 0) ? 0.0f : 0.16f) + (i * 0.4f)
                    );
                }
            }
        }
        else if (resolvedAttack == SCRIPTEDATTACK_WEAPONBURST_SWORDS_2H)
        {
            // Two-handed swords fire a ring of 4 at double scale. With 4 spokes the step is π/2,
            // so the directions are down, right, up and left, all with delay 0 in the single wave.
            scaleToMatchAnimations = 2f;
            numProjectiles = (int)(4 * numProjectilesMult);

            Vector3 angleVector = Vector3.up;
            float currentRadians, radiansSpreadPerIteration;
            scriptedAttack_Helper_CalcAngleSpread(numProjectiles, ref angleVector, out currentRadians, out radiansSpreadPerIteration);

            //Spawn many projectiles
            for (int i = 0; i < numIterations; i++)
            {
                for (int k = 0; k < numProjectiles; k++)
                {
                    angleVector.x = (Mathf.Cos(currentRadians));
                    angleVector.y = (Mathf.Sin(currentRadians));
                    currentRadians += radiansSpreadPerIteration;

                    cProjectile.container_SpawnNew(pd).initFromNewData_(
                        weaponChoice,
                        e.mMapPosition,
                        angleVector,
                        e,
                        null,
                        scaleToMatchAnimations,
                        1f,
                        1f,
                        1f,
                        null,
                        weaponHitData_SubUsed,
                        (i * 0.3f)
                    );
                }
            }
        }

        // Randomized vertical line
        else if (resolvedAttack == SCRIPTEDATTACK_WEAPONBURST_AXES)
        {
            // Scatters a count from cUtil.randomInt(7, 10) along a horizontal band offset from the
            // caster. All projectiles share one direction.
            numProjectiles = cUtil.randomInt(7, 10);

            // tilePos is the shared scratch position, not a new object, and it is rewritten before
            // every spawn.
            cMapPosition tilePos = mWorkingMapPositionTemp;
            tilePos.set(e.mMapPosition);

            Vector3 directionVec = Vector3.down;
            // The x lean in [−0.3, 0.3) is drawn once before the loop, so every axe in the volley
            // flies parallel.
            directionVec.x = cUtil.randomFloat(0f, 0.6f) - 0.3f;
            // The band is mTilesOnShowMidpointX tiles wide and centred on the caster: x offset =
            // random(0, w) − w/2. With w = 10 it spans −5 to +5.
            float currentWidthInTiles = cMapPresenter.mTilesOnShowMidpointX;

            for (int i = 0; i < numIterations; i++)
            {
                for (int k = 0; k < numProjectiles; k++)
                {
                    tilePos.mX = e.mMapPosition.mX + (cUtil.randomFloat(0f, currentWidthInTiles) - (currentWidthInTiles * 0.5f));
                    // y is shifted by −(mTilesOnShowMidpointY − 1) with ±1 jitter. With a midpoint
                    // of 6, the projectiles land between caster y − 6 and caster y − 4.
                    tilePos.mY = e.mMapPosition.mY + (cUtil.randomFloat(0f, 2f) - 1 - (cMapPresenter.mTilesOnShowMidpointY - 1));

                    cProjectile.container_SpawnNew(pd).initFromNewData_(
                        weaponChoice,
                        tilePos,
                        directionVec,
                        e,
                        null,
                        scaleToMatchAnimations,
                        1f,
                        1f,
                        1f,
                        null,
                        weaponHitData_SubUsed,
                        (i * 0.2f)
                    );
                }
            }

        }
        // Randomized vertical line, above player
        else if (resolvedAttack == SCRIPTEDATTACK_WEAPONBURST_AXES_2H)
        {
            // Same band as one-handed axes, but with fewer projectiles (randomInt(3, 6)) at double
            // scale. They move up, and the y shift is +(midpoint − 1) instead of minus.
            numProjectiles = cUtil.randomInt(3, 6);
            scaleToMatchAnimations = 2.0f;

            cMapPosition tilePos = mWorkingMapPositionTemp;
            tilePos.set(e.mMapPosition);

            Vector3 directionVec = Vector3.up;
            directionVec.x = cUtil.randomFloat(0f, 0.6f) - 0.3f;

            float currentWidthInTiles = cMapPresenter.mTilesOnShowMidpointX;

            for (int i = 0; i < numIterations; i++)
            {
                for (int k = 0; k < numProjectiles; k++)
                {
                    tilePos.mX = e.mMapPosition.mX + (cUtil.randomFloat(0f, currentWidthInTiles) - (currentWidthInTiles * 0.5f));
                    // Mirrors the one-handed formula. With a midpoint of 6, the projectiles land
                    // between caster y + 4 and y + 6.
                    tilePos.mY = e.mMapPosition.mY + (cUtil.randomFloat(0f, 2f) - 1 + (cMapPresenter.mTilesOnShowMidpointY - 1));

                    cProjectile.container_SpawnNew(pd).initFromNewData_(
                        weaponChoice,
                        tilePos,
                        directionVec,
                        e,
                        null,
                        scaleToMatchAnimations,
                        1f,
                        1f,
                        1f,
                        null,
                        weaponHitData_SubUsed,
                        (i * 0.3f)
                    );
                }
            }
        }
        // Ground circle
        else if (resolvedAttack == SCRIPTEDATTACK_WEAPONBURST_POLEARMS)
        {
            // Ring of randomInt(6, 10) spokes at 1.5 scale. The delay grows by 0.08 per spoke, so
            // the ring appears one spoke at a time; with 8 spokes the last starts at 0.56.
            numProjectiles = cUtil.randomInt(6, 10);

            scaleToMatchAnimations = 1.5f;

            Vector3 angleVector = Vector3.up;
            float currentRadians, radiansSpreadPerIteration;
            scriptedAttack_Helper_CalcAngleSpread(numProjectiles, ref angleVector, out currentRadians, out radiansSpreadPerIteration);


            for (int i = 0; i < numIterations; i++)
            {
                for (int k = 0; k < numProjectiles; k++)
                {
                    angleVector.x = (Mathf.Cos(currentRadians));
                    angleVector.y = (Mathf.Sin(currentRadians));
                    currentRadians += radiansSpreadPerIteration;

                    cProjectile.container_SpawnNew(pd).initFromNewData_(
                        weaponChoice,
                        e.mMapPosition,
                        angleVector,
                        e,
                        null,
                        scaleToMatchAnimations,
                        1f,
                        1f,
                        1f,
                        null,
                        weaponHitData_SubUsed,
                        (k * 0.08f) + (i * 0.25f)
                    );
                }
            }
        }
        // Radiates outside in a slanted fashion 
        else if (resolvedAttack == SCRIPTEDATTACK_WEAPONBURST_BLUNTS)
        {
            // Fires strikes inward from both sides. Even k spawns near +(midpointX − 1) and moves
            // left; odd k spawns near −(midpointX − 1) and moves right. Each gets ±1 tile of x
            // jitter.
            numProjectiles = cUtil.randomInt(7, 10);

            // animationSeed and the factor 1.2 fill the seventh and eighth argument slots, which
            // the sword and axe layouts leave at 1.
            float animationSeed = 1.8f;
            cMapPosition tilePos = mWorkingMapPositionTemp;
            Vector3 directionVec = Vector3.left;

            tilePos.set(e.mMapPosition);
            // This value is used as a height on y: 0.6 × mTilesOnShowMidpointY, so 3.6 tiles for a
            // midpoint of 6, spread as ±1.8 around the caster.
            float currentWidthInTiles = cMapPresenter.mTilesOnShowMidpointY * 0.6f;

            for (int i = 0; i < numIterations; i++)
            {
                for (int k = 0; k < numProjectiles; k++)
                {
                    // The sides alternate by k, so an odd count gives the +x side one extra
                    // strike. For example, 7 strikes give four from +x and three from −x.
                    if (k % 2 == 0)
                    {
                        directionVec = Vector3.left;
                        // On the +x side, x lands within ±1 tile of caster x + (midpointX − 1).
                        // With a midpoint of 10, that is 8 to 10 tiles out.
                        tilePos.mX = e.mMapPosition.mX + (cUtil.randomFloat(0f, 2f) - 1 + (cMapPresenter.mTilesOnShowMidpointX - 1));
                        tilePos.mY = e.mMapPosition.mY + (cUtil.randomFloat(0f, currentWidthInTiles) - (currentWidthInTiles * 0.5f));
                    }
                    else
                    {
                        directionVec = Vector3.right;
                        // Mirror image on the −x side: 8 to 10 tiles the other way for the same
                        // midpoint.
                        tilePos.mX = e.mMapPosition.mX + (cUtil.randomFloat(0f, 2f) - 1 - (cMapPresenter.mTilesOnShowMidpointX - 1));
                        tilePos.mY = e.mMapPosition.mY + (cUtil.randomFloat(0f, currentWidthInTiles) - (currentWidthInTiles * 0.5f));
                    }


                    cProjectile.container_SpawnNew(pd).initFromNewData_(
                        weaponChoice,
                        tilePos,
                        directionVec,
                        e,
                        null,
                        scaleToMatchAnimations,
                        animationSeed,
                        1.2f,
                        1f,
                        null,
                        weaponHitData_SubUsed,
                        0.0f + (i * 0.276f));
                }
            }
        }
        // Radiates inside out in a slanted fashion
        else if (resolvedAttack == SCRIPTEDATTACK_WEAPONBURST_BLUNTS_2H)
        {
            // A coin flip picks one side for all randomInt(3, 5) projectiles. True keeps
            // Vector3.left and spawns on the +x side; false uses Vector3.right and the −x side.
            numProjectiles = cUtil.randomInt(3, 5);
            scaleToMatchAnimations = 2.4f;
            float animationSeed = 1.8f;
            cMapPosition tilePos = mWorkingMapPositionTemp;
            Vector3 directionVec = Vector3.left;
            bool chance = cUtil.randomBool();
            if (!chance)
                directionVec = Vector3.right;
            directionVec.y = cUtil.randomFloat(0f, 0.6f) - 0.3f;

            tilePos.set(e.mMapPosition);
            float currentWidthInTiles = cMapPresenter.mTilesOnShowMidpointY * 0.6f;

            for (int i = 0; i < numIterations; i++)
            {
                for (int k = 0; k < numProjectiles; k++)
                {
                    if (chance)
                    {
                        tilePos.mX = e.mMapPosition.mX + (cUtil.randomFloat(0f, 2f) - 1 + (cMapPresenter.mTilesOnShowMidpointX - 1));
                        tilePos.mY = e.mMapPosition.mY + (cUtil.randomFloat(0f, currentWidthInTiles) - (currentWidthInTiles * 0.5f));
                    }
                    else
                    {
                        directionVec = Vector3.right;
                        tilePos.mX = e.mMapPosition.mX + (cUtil.randomFloat(0f, 2f) - 1 - (cMapPresenter.mTilesOnShowMidpointX - 1));
                        tilePos.mY = e.mMapPosition.mY + (cUtil.randomFloat(0f, currentWidthInTiles) - (currentWidthInTiles * 0.5f));
                    }


                    // The delay steps by 0.2 per projectile, so with 4 projectiles they start at
                    // 0, 0.2, 0.4 and 0.6.
                    cProjectile.container_SpawnNew(pd).initFromNewData_(
                        weaponChoice,
                        tilePos,
                        directionVec,
                        e,
                        null,
                        scaleToMatchAnimations,
                        animationSeed,
                        1.4f,
                        1f,
                        null,
                        weaponHitData_SubUsed,
                        0.2f * k + (0.32f * i));
                }
            }
        }
        // 360 degree whirlwind
        else if (resolvedAttack == SCRIPTEDATTACK_WEAPONBURST_DAGGERS)
        {
            // Ring of randomInt(12, 20) small projectiles at 0.7 scale, fired in reverse spoke
            // order. The delay is (n − k) × 0.06, so with n = 12 spoke 0 waits 0.72 and spoke 11
            // waits 0.06. The whirl therefore sweeps against the direction of the angle steps.
            numProjectiles = cUtil.randomInt(12, 20);

            scaleToMatchAnimations = 0.7f;
            float animationSeed = 1.7f;

            Vector3 angleVector = Vector3.up;
            float currentRadians, radiansSpreadPerIteration;
            scriptedAttack_Helper_CalcAngleSpread(numProjectiles, ref angleVector, out currentRadians, out radiansSpreadPerIteration);

            //Spawn many projectiles
            for (int i = 0; i < numIterations; i++)
            {
                for (int k = 0; k < numProjectiles; k++)
                {
                    angleVector.x = (Mathf.Cos(currentRadians));
                    angleVector.y = (Mathf.Sin(currentRadians));
                    currentRadians += radiansSpreadPerIteration;

                    // Every spoke spawns at the caster's own position; only direction and delay
                    // differ.
                    cProjectile.container_SpawnNew(pd).initFromNewData_(
                        weaponChoice,
                        e.mMapPosition,
                        angleVector,
                        e,
                        null,
                        scaleToMatchAnimations,
                        animationSeed,
                        1f,
                        1f,
                        null,
                        weaponHitData_SubUsed,
                        ((numProjectiles - k) * 0.06f) + (i * 0.2f)
                    );
                }
            }
        }
        // Ground circle, in two waves
        else if (resolvedAttack == SCRIPTEDATTACK_WEAPONBURST_BOWS)
        {
            // Fires two waves (numIterations becomes 2) of randomInt(10, 16) arrows. The angle is
            // not reset between waves, but a full ring advances it by 2π, so wave two repeats wave
            // one's directions 0.2 later. Each arrow adds a 0.02 stagger.
            numProjectiles = cUtil.randomInt(10, 16);
            float animationSeed = 2f;
            scaleToMatchAnimations = 0.8f;
            numIterations++;

            Vector3 angleVector = Vector3.up;
            float currentRadians, radiansSpreadPerIteration;
            scriptedAttack_Helper_CalcAngleSpread(numProjectiles, ref angleVector, out currentRadians, out radiansSpreadPerIteration);

            for (int i = 0; i < numIterations; i++)
            {
                for (int k = 0; k < numProjectiles; k++)
                {
                    angleVector.x = (Mathf.Cos(currentRadians));
                    angleVector.y = (Mathf.Sin(currentRadians));
                    currentRadians += radiansSpreadPerIteration;

                    cProjectile.container_SpawnNew(pd).initFromNewData_(
                        weaponChoice,
                        e.mMapPosition,
                        angleVector,
                        e,
                        null,
                        scaleToMatchAnimations,
                        animationSeed,
                        1f,
                        1f,
                        null,
                        weaponHitData_SubUsed,
                        (k * 0.02f) + (i * 0.2f)
                    );
                }
            }
        }
        // Crossing volleys from both sides
        else if (resolvedAttack == SCRIPTEDATTACK_WEAPONBURST_CROSSBOWS)
        {
            // Fires two waves of randomInt(10, 16) bolts that alternate sides as in the blunt
            // layout.
            numProjectiles = cUtil.randomInt(10, 16);

            float animationSeed = 2f;
            scaleToMatchAnimations = 0.8f;
            numIterations++;
            cMapPosition tilePos = mWorkingMapPositionTemp;

            tilePos.set(e.mMapPosition);
            Vector3 directionVec = Vector3.left;
            float currentWidthInTiles = cMapPresenter.mTilesOnShowMidpointY * 0.6f;

            for (int i = 0; i < numIterations; i++)
            {
                for (int k = 0; k < numProjectiles; k++)
                {
                    if (k % 2 == 0)
                    {
                        directionVec = Vector3.left;
                        // Each bolt draws its own y lean in [−0.3, 0.3), unlike the axe layouts,
                        // whose lean is shared by the whole volley.
                        directionVec.y = cUtil.randomFloat(0f, 0.6f) - 0.3f;

                        tilePos.mX = e.mMapPosition.mX + (cUtil.randomFloat(0f, 2f) - 1 + (cMapPresenter.mTilesOnShowMidpointX - 1));
                        tilePos.mY = e.mMapPosition.mY + (cUtil.randomFloat(0f, currentWidthInTiles) - (currentWidthInTiles * 0.5f));
                    }
                    else
                    {
                        directionVec = Vector3.right;
                        directionVec.y = cUtil.randomFloat(0f, 0.6f) - 0.3f;

                        tilePos.mX = e.mMapPosition.mX + (cUtil.randomFloat(0f, 2f) - 1 - (cMapPresenter.mTilesOnShowMidpointX - 1));
                        tilePos.mY = e.mMapPosition.mY + (cUtil.randomFloat(0f, currentWidthInTiles) - (currentWidthInTiles * 0.5f));
                    }


                    // All bolts in a wave share the delay i × 0.1, so the first wave fires
                    // together and the second follows 0.1 later.
                    cProjectile.container_SpawnNew(pd).initFromNewData_(
                        weaponChoice,
                        tilePos,
                        directionVec,
                        e,
                        null,
                        scaleToMatchAnimations,
                        animationSeed,
                        1.7f,
                        1f,
                        null,
                        weaponHitData_SubUsed,
                        i * 0.1f);
                }
            }
        }
        // Stones rising around the caster
        else if (resolvedAttack == SCRIPTEDATTACK_ABILITY_EARTHQUAKE)
        {
            // The ability tier sets the record (mData[tier]), the wave count (tier + 1) and the
            // stone count, (int)((tier + 2) × 1.1 × random 0.8–1.2). For tier 1 that is 3.3 ×
            // 0.8–1.2 = 2.64–3.96, so 2 or 3 stones per wave over 2 waves.
            int tier = sourceAbiltyIn.mTier;
            // The multiplier is drawn once per cast, so every wave aims for the same stone count.
            float randomMult = cUtil.randomFloat(0.8f, 1.2f);
            pd = mAbility_EarthQuake.mData[tier];
            numProjectiles = (int)((tier + 2) * 1.1f * randomMult);
            numIterations = tier + 1;

            cMapPosition tilePos = mWorkingMapPositionTemp;
            // tilePos is the shared scratch position. x and y are overwritten for each stone after
            // this set().
            tilePos.set(e.mMapPosition);
            // The zero direction keeps stones where they appear.
            Vector3 directionVec = Vector3.zero;
            // The radii grow with the count but are capped at 87% of the half-view: count tiles on
            // x and 0.6 × count on y. Three stones with midpoints 10 and 6 give radiusX = 3 and
            // radiusY = 1.8.
            float radiusX = Mathf.Min(cMapPresenter.mTilesOnShowMidpointX * 0.87f, numProjectiles * 1f);
            float radiusY = Mathf.Min(cMapPresenter.mTilesOnShowMidpointY * 0.87f, numProjectiles * 0.6f);

            for (int i = 0; i < numIterations; i++)
            {
                for (int k = 0; k < numProjectiles; k++)
                {
                    // Each axis offset is 20% to 100% of its radius with a random sign, so no
                    // stone lands within 0.2 × radius of the caster on either axis. With radiusX
                    // 3, x lands 0.6 to 3 tiles away.
                    tilePos.mX = e.mMapPosition.mX + cUtil.randomFloat(radiusX * 0.2f, radiusX) * cUtil.randomFloat1orMinus1();
                    tilePos.mY = e.mMapPosition.mY + cUtil.randomFloat(radiusY * 0.2f, radiusY) * cUtil.randomFloat1orMinus1();
                    // A stone whose tile is unseen or a wall is skipped without a retry, so a wave
                    // near walls has fewer stones. The cast still returns true.
                    if (cMapManager.getTileSafe_IsLOSBlack_OR_Wall((int)tilePos.mX, (int)tilePos.mY))
                    { continue; }

                    // The projectile is obtained before init so that its skeleton can be
                    // re-skinned first.
                    cProjectile cp = cProjectile.container_SpawnNew(pd);

                    // Only projectiles with a Spine helper get a stone attachment. The name is
                    // drawn at random from the three player names.
                    if (cp.mAnimation_SpineHelper != null)
                    {
                        cUtil.spine_ChangeAttachment(cp.mAnimation_SpineHelper.mSkeleton,
                            mAbility_EarthQuake_SpineSkinEfficientSlot_Stone,
                            ref mAbility_EarthQuake_SpineSkinEfficientSlot_Stone_Names[cUtil.randomInt(mAbility_EarthQuake_SpineSkinEfficientSlot_Stone_Names.Length)],
                            null);
                    }

                    // Spell projectiles pass no weapon item or hit data and wait i × 0.3 per wave.
                    // The trailing arguments are no precision target, true, and the caller's
                    // spell-strength multiplier.
                    cp.initFromNewData_(null, tilePos, directionVec,
                        e, null, scaleToMatchAnimations, 1f, 1f, 1f, null, null, i * 0.3f,
                        null, true, strengthMult_SpellOnly);
                }
            }
        }
        // Center spread, grows with the ability tier
        else if (resolvedAttack == SCRIPTEDATTACK_ABILITY_BANISH)
        {
            // The tier sets the count and waves: 4×1, 5×2 or 6×3. A tier outside 0 to 2 keeps the
            // defaults of one projectile in one wave.
            int tier = sourceAbiltyIn.mTier;
            cUtil.randomFloat(0.8f, 1.2f);
            pd = mAbility_LightBanish.mData[tier];

            switch (tier)
            {
                case 0: numProjectiles = 4; numIterations = 1; break;
                case 1: numProjectiles = 5; numIterations = 2; break;
                case 2: numProjectiles = 6; numIterations = 3; break;
            }

            mWorkingMapPositionTemp.set(e.mMapPosition);

            Vector3 angleVector = Vector3.up;
            float currentRadians, radiansSpreadPerIteration;
            // Ring layout as in the sword bursts. For tier 1 the step is 2π/5 ≈ 1.257 rad starting
            // straight down. Each wave repeats the same directions 0.3 later, because a full ring
            // advances the angle by 2π.
            scriptedAttack_Helper_CalcAngleSpread(numProjectiles, ref angleVector, out currentRadians, out radiansSpreadPerIteration);

            for (int i = 0; i < numIterations; i++)
            {
                for (int k = 0; k < numProjectiles; k++)
                {
                    angleVector.x = (Mathf.Cos(currentRadians));
                    angleVector.y = (Mathf.Sin(currentRadians));
                    currentRadians += radiansSpreadPerIteration;

                    cProjectile.container_SpawnNew(pd).initFromNewData_(weaponChoice, e.mMapPosition, angleVector,
                        e, null, scaleToMatchAnimations, 1f, 1f, 1f, null, null, i * 0.3f,
                        null, true, strengthMult_SpellOnly);
                }
            }
        }
        else
        {
            //We've failed. Return false.
            errorString = "";
            return false;
        }

        return true;
    }

    //
    // Verifying the scripted attack means getting the probability/reference
    // Doing the scripted attack means instantiating. Or, calling MonoBehaviour.Spawn
    public static bool scriptedAttack_Process_NPC(cEntity e, cEntityData entityData, int scriptedAttackIn, Vector2 directionIn)
    {
        // Casts an NPC spell. The code selects a tier table, a tier slot resolves a record for the
        // NPC's level, and that record's conclusion field selects the layout: single shot, spread,
        // static at self, static near target, heal allies or summon. The spell strength from
        // cFormulaManagerTQ goes into every spawn. Any missing table, failed resolution, empty
        // heal list or unmatched conclusion returns false.
        float strengthMult_SpellOnly = cFormulaManagerTQ.combat_GetNPCProjectileStrengthMult_Spell(e);
        // An NPC with at most one tier available always uses slot 0. Otherwise the slot is drawn
        // with cUtil.randomInt over the available count.
        int spellTierIndex = entityData.mSpells_AbilityTierAvailableToEntity <= 1 ? 0 : cUtil.randomInt(entityData.mSpells_AbilityTierAvailableToEntity);
        cProjectileData pd = null;
        cProjectileData_Container[] pdContainer = null;

        int jobType = SCRIPTEDATTACK_NPC_CONCLUSION___SIMPLE_SINGLE_PROJECTILE;
        int numProjectiles = 1;
        // This local scale is lowered only for the generic codes. It is passed in the sixth
        // argument slot of every NPC spawn, separately from strengthMult_SpellOnly.
        float strengthMult_Spell = 1f;
        // The precision target for spawned projectiles stays null unless the resolved record has
        // homing enabled.
        cEntity precisionCenter_Entity = null;
        cEntity[] healFriendlyEntitiesList = null;

        switch (scriptedAttackIn)
        {
            // Each school maps to its own tier table. The scale stays at 1 for every non-generic
            // code.
            case SPELLS_FIRE: pdContainer = de_NPCSpells_Fire; break;
            case SPELLS_ICE: pdContainer = de_NPCSpells_Ice; break;
            case SPELLS_EARTH: pdContainer = de_NPCSpells_Earth; break;
            case SPELLS_DARK: pdContainer = de_NPCSpells_Dark; break;
            case SPELLS_LIGHT: pdContainer = de_NPCSpells_Light; break;
            case SPELLS_BLOOD: pdContainer = de_NPCSpells_Blood; break;
            case SPELLS_POISON: pdContainer = de_NPCSpells_Poison; break;
            case SPELLS_PLAGUE: pdContainer = de_NPCSpells_Plague; break;
            case SPELLS_HEALING: pdContainer = de_NPCSpells_Healing; break;

            case SPELLS_GENERIC_LOWLEVEL: pdContainer = de_NPCSpells_Generic_LowLevel; strengthMult_Spell *= 0.6f; break;
            case SPELLS_GENERIC_MIDLEVEL: pdContainer = de_NPCSpells_Generic_MidLevel; strengthMult_Spell *= 0.8f; break;
            case SPELLS_GENERIC_HIGHLEVEL: pdContainer = de_NPCSpells_Generic_HighLevel; strengthMult_Spell *= 0.9f; break;

            case SPELLS_SUMMONER: pdContainer = de_NPCSpells_Summoner; break;
            case SPELLS_MEGA: pdContainer = de_NPCSpells_Mega; break;
            case SPELLS_CHAMPION: pdContainer = de_NPCSpells_Champion; break;
        }

        // Codes with no table, including SPELLS_NONE, end the cast here before any tier lookup.
        if (pdContainer == null)
        { return false; }


        // The tier slot picks the concrete record for the caster's NPC level. A failure returns
        // false before any layout runs.
        bool didResolve = pdContainer[spellTierIndex].resolve_AsNPCSpell(ref pd, e.getLevel_NPC());
        if (didResolve)
        {
            // The layout and count come from the resolved record, not from scriptedAttackIn.
            jobType = pd.mNPCSpell_ScriptedAttack_Conclusion;
            numProjectiles = pd.mNPCSpell_NumberOfProjectiles;
        }
        else
        {
            return false;
        }

        // Builds the list of heal targets before any spawn, capped at the record's projectile
        // count. Priority goes first to the caster when it is hurt, then to nearby friendlies in
        // the global entity array, then to those held in unique prefab data. The number found
        // replaces numProjectiles, so only found targets are served.
        if (pd.mNPCSpell_ScriptedAttack_Conclusion == SCRIPTEDATTACK_NPC_CONCLUSION___HEAL_FRIENDLY)
        {
            // The record's projectile count doubles as the maximum number of heal targets.
            int numberOfEntitiesToHeal = pd.mNPCSpell_NumberOfProjectiles;
            int indexNum = 0;
            int startingRandom = 0;

            // Allies must be within 6 tiles on x and 5 on y of the caster, as judged by
            // cMapPosition.isInRange.
            float DIST_TO_HEAL_ALLY_X = 6f;
            float DIST_TO_HEAL_ALLY_Y = 5f;
            // A fresh array is created for each cast. Slots left unfilled below stay null and are
            // skipped by the heal branch.
            healFriendlyEntitiesList = new cEntity[numberOfEntitiesToHeal];
            for (int i = 0; i < numberOfEntitiesToHeal; i++)
            {
                healFriendlyEntitiesList[i] = null;
            }
            //First priority: My own health
            if (e.mStatHP_ < e.mStatTHP * 0.86f)
            {
                // The caster takes slot 0 when under 86% of its total HP, for example below 860 of
                // 1000.
                healFriendlyEntitiesList[indexNum] = e;
                indexNum++;
            }

            //Next priority: All friendly entities
            //Spread out the search process so that we can heal different entities if mulltiple casters are healing at the same time
            startingRandom = cUtil.randomInt(0, cEntity.mStaticArrayTotal);
            // The scan starts at a random index and wraps to 0 on reaching the total, so over
            // mStaticArrayTotal iterations each slot is visited once. With 5 entities and start 3,
            // the order is 3, 4, 0, 1, 2.
            for (int i = 0; i < cEntity.mStaticArrayTotal; i++)
            {
                if (indexNum >= numberOfEntitiesToHeal) { break; }

                if (startingRandom >= cEntity.mStaticArrayTotal)
                { startingRandom = 0; }

                // startingRandom advances before the checks, so a rejected candidate still moves
                // the scan on.
                cEntity checkCandidate = cEntity.mStaticArray[startingRandom];
                startingRandom++;
                // The caster was already considered above, so it is not taken as an ally.
                if (checkCandidate == e) { continue; }
                if (!checkCandidate.isOK(true)) { continue; } //Dead or removed friendlies cannot be healed
                if (checkCandidate.mStatHP_ >= checkCandidate.mStatTHP * 0.9f) { continue; } //Friendlies already at 90% health or higher are not candidates for healing
                if (!e.isFriendlyWith(checkCandidate)) { continue; } //Enemies will not be healed
                if (!e.mMapPosition.isInRange(checkCandidate.mMapPosition,
                                              DIST_TO_HEAL_ALLY_X,
                                              DIST_TO_HEAL_ALLY_Y))
                { continue; }

                healFriendlyEntitiesList[indexNum] = checkCandidate;
                indexNum++;

                if (indexNum >= numberOfEntitiesToHeal) { break; }
            }

            //Next priority: All friendly entities in Unique Prefab
            cUniquePrefabData up = null;
            // Repeats the same checks and wrap-around over each prefab's presenter list, and stops
            // once the list is full. Null prefab slots are skipped.
            for (int i = 0; i < DBEntity.mUniquePrefabData_Total; i++)
            {
                if (indexNum >= numberOfEntitiesToHeal) { break; }

                up = DBEntity.mUniquePrefabData[i];
                if (up == null) { continue; }

                // Each presenter list gets its own random starting point.
                startingRandom = cUtil.randomInt(0, up.mMapPresenterTotal);
                for (int k = 0; k < up.mMapPresenterTotal; k++)
                {
                    if (indexNum >= numberOfEntitiesToHeal) { break; }

                    if (startingRandom >= up.mMapPresenterTotal)
                    { startingRandom = 0; }

                    cEntity checkCandidate = up.mMapPresenter_Entity[startingRandom];
                    startingRandom++;
                    if (checkCandidate == e) { continue; }
                    if (!checkCandidate.isOK(true)) { continue; } //Dead or removed friendlies cannot be healed
                    if (checkCandidate.mStatHP_ >= checkCandidate.mStatTHP * 0.9f) { continue; } //Friendlies already at 90% health or higher are not candidates for healing
                    if (!e.isFriendlyWith(checkCandidate)) { continue; } //Enemies will not be healed
                    if (!e.mMapPosition.isInRange(checkCandidate.mMapPosition,
                                                  DIST_TO_HEAL_ALLY_X,
                                                  DIST_TO_HEAL_ALLY_Y))
                    { continue; }

                    healFriendlyEntitiesList[indexNum] = checkCandidate;
                    indexNum++;

                    if (indexNum >= numberOfEntitiesToHeal) { break; }
                }
            }

            //Could not find anybody to heal
            if (indexNum <= 0)
            {
                // With no self-heal and no eligible ally, nothing is spawned.
                return false;
            }

            // This is the number of targets actually found; any slots past it stay null.
            numProjectiles = indexNum;
        }


        if (pd != null && pd.mBehaviour_Homing_Enabled)
        {
            // Homing records aim at the NPC's current combat target, which may itself be null.
            precisionCenter_Entity = e.mAI_CombatTarget;
        }

        // Spell Functions

        // 0 - NPC_CONCLUSION___SIMPLE_SINGLE_PROJECTILE
        if (jobType == SCRIPTEDATTACK_NPC_CONCLUSION___SIMPLE_SINGLE_PROJECTILE)
        {
            if (pd != null)
            {
                // A single shot leaves from the caster's position along directionIn with no delay.
                mWorkingMapPositionTemp.set(e.mMapPosition);

                // Player bursts pass scale in the sixth slot; here that slot carries
                // strengthMult_Spell, which is 0.6 to 0.9 for generic spells and 1 otherwise.
                cProjectile.container_SpawnNew(pd).initFromNewData_(null, mWorkingMapPositionTemp, directionIn,
                    e, null, strengthMult_Spell, 1f, 1f, 1f, null, null, 0f,
                    precisionCenter_Entity, true, strengthMult_SpellOnly);
                return true;
            }

            return false;
        }

        // 1 - NPC_CONCLUSION___SPREADSHOT
        else if (jobType == SCRIPTEDATTACK_NPC_CONCLUSION___SPREADSHOT)
        {
            if (pd != null)
            {
                float angleOffset;
                float widthRadians;
                float currentRadians;

                mWorkingMapPositionTemp.set(e.mMapPosition);

                Vector2 tempVecOut = directionIn;
                // The arc starts at aim − n × 0.5 × (0.58 / n), which is aim − 0.29 rad for any n,
                // and steps by 0.58 / n. For 3 projectiles the offsets are −0.29, −0.097 and
                // +0.097 rad.
                currentRadians = Mathf.Atan2(tempVecOut.y, tempVecOut.x);
                widthRadians = 0.58f; //33 degree arc of spread 
                angleOffset = widthRadians / numProjectiles;
                currentRadians = currentRadians - (numProjectiles * 0.5f * angleOffset);

                // Projectile i waits i × the record's per-projectile delay. A delay of 0.1 with 3
                // shots gives 0, 0.1 and 0.2.
                float delayIter = pd.mNPCSpell_DelayPerProjectileIteration;

                for (int i = 0; i < numProjectiles; i++)
                {
                    tempVecOut.x = Mathf.Cos(currentRadians);
                    tempVecOut.y = Mathf.Sin(currentRadians);

                    cProjectile.container_SpawnNew(pd).initFromNewData_(null, mWorkingMapPositionTemp, tempVecOut,
                        e, null, strengthMult_Spell, 1f, 1f, 1f, null, null, i * delayIter,
                        precisionCenter_Entity, true, strengthMult_SpellOnly);

                    currentRadians += angleOffset;
                }
                return true;
            }

            return false;
        }

        // 3 - NPC_CONCLUSION___STATIC_AT_SELF
        else if (jobType == SCRIPTEDATTACK_NPC_CONCLUSION___STATIC_AT_SELF)
        {
            if (pd != null)
            {
                mWorkingMapPositionTemp.set(e.mMapPosition);

                // With a zero direction, all projectiles stay at the caster's position and are
                // staggered only in time.
                Vector2 tempVecOut = Vector2.zero;

                float delayIter = pd.mNPCSpell_DelayPerProjectileIteration;

                for (int i = 0; i < numProjectiles; i++)
                {
                    // Spawned before init so the Spine attachment can be swapped on the new
                    // instance first.
                    cProjectile cp = cProjectile.container_SpawnNew(pd);

                    // The attachment swap needs all three: a Spine helper on the projectile, and
                    // both the slot and the name list on the record. Otherwise the prefab's own
                    // look is kept.
                    if (cp.mAnimation_SpineHelper != null &&
                        pd.mNPCSpell_SpineAttachmentNames_Special_EfficientSlot != null &&
                        pd.mNPCSpell_SpineAttachmentNames_Special != null)
                    {
                        cUtil.spine_ChangeAttachment(cp.mAnimation_SpineHelper.mSkeleton,
                            pd.mNPCSpell_SpineAttachmentNames_Special_EfficientSlot,
                            ref pd.mNPCSpell_SpineAttachmentNames_Special[cUtil.randomInt(pd.mNPCSpell_SpineAttachmentNames_Special.Length)],
                            null);
                    }

                    cp.initFromNewData_(null, mWorkingMapPositionTemp, tempVecOut,
                        e, null, strengthMult_Spell, 1f, 1f, 1f, null, null, i * delayIter,
                        precisionCenter_Entity, true, strengthMult_SpellOnly);
                }
                return true;
            }

            return false;
        }

        // 4 - NPC_CONCLUSION___STATIC_NEAR_TARGET
        else if (jobType == SCRIPTEDATTACK_NPC_CONCLUSION___STATIC_NEAR_TARGET)
        {
            // This layout needs a current combat target; without one nothing is placed.
            if (pd != null && e.mAI_CombatTarget != null)
            {
                Vector2 tempVecOut = Vector2.zero;
                float delayIter = pd.mNPCSpell_DelayPerProjectileIteration;
                float radiusX = 5f;
                float radiusY = 3.5f;
                cProjectile cp;
                bool validPositionRandom = false;
                bool didStrike = false;

                for (int i = 0; i < numProjectiles; i++)
                {
                    validPositionRandom = false;
                    // Makes up to 5 random tries per projectile for a tile that is visible and not
                    // a wall. Offsets are 0.25 to 5 tiles on x and 0.14 to 3.5 on y, with random
                    // sign, around the target.
                    for (int k = 0; k < 5; k++)
                    {
                        mWorkingMapPositionTemp.mX = e.mAI_CombatTarget.mMapPosition.mX + cUtil.randomFloat(radiusX * 0.05f, radiusX) * cUtil.randomFloat1orMinus1();
                        mWorkingMapPositionTemp.mY = e.mAI_CombatTarget.mMapPosition.mY + cUtil.randomFloat(radiusY * 0.04f, radiusY) * cUtil.randomFloat1orMinus1();
                        // The tile check truncates the position to int, so a fractional position
                        // tests the tile it truncates into.
                        if (cMapManager.getTileSafe_IsLOSBlack_OR_Wall((int)mWorkingMapPositionTemp.mX, (int)mWorkingMapPositionTemp.mY))
                        { continue; }
                        else
                        {
                            validPositionRandom = true;
                            break;
                        }
                    }
                    // A projectile with no valid tile after 5 tries is dropped. didStrike records
                    // whether at least one was placed and becomes the return value.
                    if (validPositionRandom)
                    {
                        didStrike = true;

                        cp = cProjectile.container_SpawnNew(pd);

                        if (cp.mAnimation_SpineHelper != null &&
                            pd.mNPCSpell_SpineAttachmentNames_Special_EfficientSlot != null &&
                            pd.mNPCSpell_SpineAttachmentNames_Special != null)
                        {
                            cUtil.spine_ChangeAttachment(cp.mAnimation_SpineHelper.mSkeleton,
                                pd.mNPCSpell_SpineAttachmentNames_Special_EfficientSlot,
                                ref pd.mNPCSpell_SpineAttachmentNames_Special[cUtil.randomInt(pd.mNPCSpell_SpineAttachmentNames_Special.Length)],
                                null);
                        }


                        // Init uses the scratch position as the last successful try left it.
                        cp.initFromNewData_(null, mWorkingMapPositionTemp, tempVecOut,
                            e, null, strengthMult_Spell, 1f, 1f, 1f, null, null, i * delayIter,
                            precisionCenter_Entity, true, strengthMult_SpellOnly);
                    }
                }
                return didStrike;
            }
            return false;
        }

        // 5 - NPC_CONCLUSION___HEAL_FRIENDLY
        else if (jobType == SCRIPTEDATTACK_NPC_CONCLUSION___HEAL_FRIENDLY) // Heal nearby friendlies
        {

            // numProjectiles here is the number of targets found, not the record's count.
            if (pd != null && numProjectiles > 0 && healFriendlyEntitiesList != null)
            {
                mWorkingMapPositionTemp.set(e.mMapPosition);

                Vector2 tempVecOut = directionIn;
                // Uses the same 0.58-rad arc as the spread shot, but the angle advances only for
                // ally projectiles. A self-heal in slot 0 therefore leaves the arc's starting
                // angle to the first ally.
                float currentRadians = Mathf.Atan2(tempVecOut.y, tempVecOut.x);
                float widthRadians = 0.58f; //33 degree arc of spread 
                float angleOffset = widthRadians / numProjectiles;

                currentRadians = currentRadians - (numProjectiles * 0.5f * angleOffset);

                float delayIter = pd.mNPCSpell_DelayPerProjectileIteration;

                for (int i = 0; i < numProjectiles; i++)
                {
                    // Null slots mark targets that were not found.
                    if (healFriendlyEntitiesList[i] != null)
                    {
                        // The caster is healed by running the record's on-hit action on itself
                        // directly, without spawning a projectile.
                        if (healFriendlyEntitiesList[i] == e)
                        {
                            if (pd.mProcess_Action_OnHitEntity != null)
                            {
                                // The action runs only if the record defines one. A self-only heal
                                // without an action still returns true.
                                cActionManager.processAction(pd.mProcess_Action_OnHitEntity, e, null, null, strengthMult_SpellOnly, e, null, null);
                            }
                        }
                        else
                        {
                            tempVecOut.x = Mathf.Cos(currentRadians);
                            tempVecOut.y = Mathf.Sin(currentRadians);

                            // Each ally gets a projectile whose precision-target argument is that
                            // ally rather than the combat target.
                            cProjectile.container_SpawnNew(pd).initFromNewData_(null, mWorkingMapPositionTemp, tempVecOut,
                                e, null, strengthMult_Spell, 1f, 1f, 1f, null, null, i * delayIter,
                                healFriendlyEntitiesList[i], true, strengthMult_SpellOnly);

                            currentRadians += angleOffset;
                        }
                    }
                }

                // Returns true even when only the caster was in the list.
                return true;
            }

            return false;
        }

        // 6 - NPC_CONCLUSION___SUMMON
        else if (jobType == SCRIPTEDATTACK_NPC_CONCLUSION___SUMMON)
        {
            if (e.mLinkedPlaceholder != null &&
                e.mLinkedPlaceholder.mSummon_IsASummon)
            {
                return false; //Prevent unlimited recursion if one of these guys dies!
            }

            // The summon pool is chosen by level: index = (int)((level + 5) / 100 × pool count),
            // clamped to the array. With 10 pools, level 45 gives 5 and level 98 gives 10, which
            // is clamped to 9. Party data's level is used instead of the entity data's when party
            // data is present.
            int indexToUse = 0;
            if (e.mCreaturePartyData != null)
            {
                indexToUse = (int)(((e.mCreaturePartyData.mLevel + 5f) / 100f) * DBEntity.mSummonEntityDataCollection.Length);
            }
            else
            {
                indexToUse = (int)(((entityData.mLevel + 5f) / 100f) * DBEntity.mSummonEntityDataCollection.Length);
            }

            cSummonEntityDataCollection sedc = DBEntity.mSummonEntityDataCollection[Mathf.Clamp(indexToUse, 0, DBEntity.mSummonEntityDataCollection.Length - 1)];
            // An empty pool slot, or a pool that returns no entity data, ends the cast with false.
            cEntityData ed = sedc != null ? sedc.getRandom() : null;

            // The caster is passed as the summoner with no explicit map position. The summon is
            // handed the caster's combat target and the record's duration multiplier.
            if (ed != null &&
                cGameChanger.summon_RequestSummon(ed,
                                        e,
                                        null,
                                        e.mAI_CombatTarget,
                                        pd.mNPCSpell_Summon_DurationMult))
            {
                return true;
            }

            return false;
        }

        return false;
    }


    /// <summary>
    /// Fires the projectile record stored on the map object's data, passing the map object in the
    /// map-object slot where NPC casts pass an entity.
    /// </summary>
    public static bool scriptedAttack_Process_MapObject(cMapObject mo, cMapObjectData mapObjectDataData, int scriptedAttackIn, cEntity triggeredByEntity_CanBeNull)
    {
        float strengthMult_SpellOnly = 1f;
        // The record comes from the map object's own data, so different objects using this method
        // fire different projectiles.
        cProjectileData pd = mapObjectDataData.mCombat_ProjectileData;

        // jobType is fixed at the spreadshot value, so this method takes the spread branch. It
        // returns false only when the object's data has no record.
        int jobType = SCRIPTEDATTACK_MAPOBJECT_CONCLUSION___SPREADSHOT;
        int numProjectiles = 1;
        float strengthMult_Spell = 1f;

        cEntityData entityDataForSummoning = null;

        if (jobType == SCRIPTEDATTACK_MAPOBJECT_CONCLUSION___SPREADSHOT) // Projectile Spreadshot
        {
            if (pd != null)
            {
                mWorkingMapPositionTemp.set(mo.mMapPosition);

                Vector2 tempVecOut = Vector2.up;
                // With numProjectiles = 1, the step is 2π and the start angle is π/2 − π = −π/2,
                // so the single projectile heads along (0, −1).
                float currentRadians = Mathf.Atan2(tempVecOut.y, tempVecOut.x);
                float fullRadians = 6.2831855f; //Full circle
                float angleOffset = fullRadians / numProjectiles;
                currentRadians = currentRadians - (numProjectiles * 0.5f * angleOffset);

                // With one projectile, its delay is 0 × delayIter = 0.
                float delayIter = pd.mNPCSpell_DelayPerProjectileIteration;

                for (int i = 0; i < numProjectiles; i++)
                {
                    tempVecOut.x = Mathf.Cos(currentRadians);
                    tempVecOut.y = Mathf.Sin(currentRadians);

                    // The entity source is null and mo fills the map-object slot. The fourteenth
                    // argument is false where NPC casts pass true.
                    cProjectile.container_SpawnNew(pd).initFromNewData_(null, mWorkingMapPositionTemp, tempVecOut,
                        null, mo, strengthMult_Spell, 1f, 1f, 1f, null, null, i * delayIter,
                        null, false, strengthMult_SpellOnly);

                    currentRadians += angleOffset;
                }
                return true;
            }

            return false;
        }
        else if (jobType == SCRIPTEDATTACK_MAPOBJECT_CONCLUSION___SUMMON)
        {
            // A summon is refused when a non-null trigger entity is not friendly with the entity
            // the main player controls. A null trigger passes this check.
            if (triggeredByEntity_CanBeNull != null &&
                !triggeredByEntity_CanBeNull.isFriendlyWith(cPlayer.getMainPlayer().mCurrentlyControllingEntity))
            {
                return false;
            }

            if (entityDataForSummoning != null &&
                cGameChanger.summon_RequestSummon(entityDataForSummoning,
                                        null,
                                        mo.mMapPosition,
                                        triggeredByEntity_CanBeNull,
                                        1f))
            {
                return true;
            }

            return false;
        }

        return false;
    }


    /// <summary>
    /// Applies a trap item's effect at a map position. The byte code selects one of four
    /// conclusions with its numbers: flat-plus-percent HP loss on the trigger entity, a ring of
    /// default map-object projectiles, one static spell projectile from an ability container, or a
    /// summon. sourceEntityIn is passed as the source of HP changes and projectiles.
    /// </summary>
    public static bool scriptedAttack_Process_ItemAsTrap(cItemData itemDataIn, cMapPosition mapPositionIn, int scriptedAttackIn, cEntity triggeredByEntity_CanBeNull, cEntity sourceEntityIn)
    {
        float strengthMult_SpellOnly = 1f;
        cProjectileData pd = null;

        int jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___PROJECTILEBURST;
        // Unmatched codes keep these defaults (projectile burst, one projectile, no record), so
        // they return false at the pd check.
        int numProjectiles = 1;
        float strengthMult_Spell = 1f;
        float deplete_HP_Static = 0f;
        float deplete_HP_Percent = 0f;

        cEntityData entityDataForSummoning = null;

        switch (scriptedAttackIn)
        {
            // The HP loss is a flat value plus a fraction of total HP (1.2%, 2% or 3%). Both are
            // negative, so they reduce HP.
            case SCRIPTEDATTACK_ITEM_DEPLETEHP_S: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___DEPLETEHP; deplete_HP_Static = -150; deplete_HP_Percent = -0.012f; break;
            case SCRIPTEDATTACK_ITEM_DEPLETEHP_M: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___DEPLETEHP; deplete_HP_Static = -600; deplete_HP_Percent = -0.02f; break;
            case SCRIPTEDATTACK_ITEM_DEPLETEHP_L: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___DEPLETEHP; deplete_HP_Static = -1200; deplete_HP_Percent = -0.03f; break;

            // Arrow bursts use the map-object default record: 3, 4 or 8 arrows in a full ring.
            // Spell scale is 0.9, 1.05 or 1.3, and spell-only strength is 1, 2 or 5, for S, M and
            // L.
            case SCRIPTEDATTACK_ITEM_ARROWBURST_S: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___PROJECTILEBURST; numProjectiles = 3; strengthMult_Spell = 0.9f; strengthMult_SpellOnly = 1f; pd = mDefaultProjectileData_MapObject; break;
            case SCRIPTEDATTACK_ITEM_ARROWBURST_M: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___PROJECTILEBURST; numProjectiles = 4; strengthMult_Spell = 1.05f; strengthMult_SpellOnly = 2f; pd = mDefaultProjectileData_MapObject; break;
            case SCRIPTEDATTACK_ITEM_ARROWBURST_L: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___PROJECTILEBURST; numProjectiles = 8; strengthMult_Spell = 1.3f; strengthMult_SpellOnly = 5f; pd = mDefaultProjectileData_MapObject; break;

            // Spell traps spawn one projectile from slot 0, 1 or 2 of an ability container. The
            // scale falls as size rises; for fire circles it is 0.8, 0.75 and 0.7.
            case SCRIPTEDATTACK_ITEM_FIRECIRCLE_S: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___DOSPELL; numProjectiles = 1; strengthMult_Spell = 0.8f; pd = mAbility_FireCircle.mData[0]; break;
            case SCRIPTEDATTACK_ITEM_FIRECIRCLE_M: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___DOSPELL; numProjectiles = 1; strengthMult_Spell = 0.75f; pd = mAbility_FireCircle.mData[1]; break;
            case SCRIPTEDATTACK_ITEM_FIRECIRCLE_L: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___DOSPELL; numProjectiles = 1; strengthMult_Spell = 0.7f; pd = mAbility_FireCircle.mData[2]; break;

            case SCRIPTEDATTACK_ITEM_ICESTORM_S: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___DOSPELL; numProjectiles = 1; strengthMult_Spell = 0.8f; pd = mAbility_IceStorm.mData[0]; break;
            case SCRIPTEDATTACK_ITEM_ICESTORM_M: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___DOSPELL; numProjectiles = 1; strengthMult_Spell = 0.7f; pd = mAbility_IceStorm.mData[1]; break;
            case SCRIPTEDATTACK_ITEM_ICESTORM_L: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___DOSPELL; numProjectiles = 1; strengthMult_Spell = 0.6f; pd = mAbility_IceStorm.mData[2]; break;

            case SCRIPTEDATTACK_ITEM_ROCK_S: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___DOSPELL; numProjectiles = 1; strengthMult_Spell = 0.8f; pd = mAbility_EarthQuake.mData[0]; break;
            case SCRIPTEDATTACK_ITEM_ROCK_M: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___DOSPELL; numProjectiles = 1; strengthMult_Spell = 0.74f; pd = mAbility_EarthQuake.mData[1]; break;
            case SCRIPTEDATTACK_ITEM_ROCK_L: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___DOSPELL; numProjectiles = 1; strengthMult_Spell = 0.62f; pd = mAbility_EarthQuake.mData[2]; break;

            case SCRIPTEDATTACK_ITEM_DARKVOID_S: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___DOSPELL; numProjectiles = 1; strengthMult_Spell = 0.8f; pd = mAbility_DarkVoid.mData[0]; break;
            case SCRIPTEDATTACK_ITEM_DARKVOID_M: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___DOSPELL; numProjectiles = 1; strengthMult_Spell = 0.7f; pd = mAbility_DarkVoid.mData[1]; break;
            case SCRIPTEDATTACK_ITEM_DARKVOID_L: jobType = SCRIPTEDATTACK_ITEM_CONCLUSION___DOSPELL; numProjectiles = 1; strengthMult_Spell = 0.6f; pd = mAbility_DarkVoid.mData[2]; break;
        }

        if (jobType == SCRIPTEDATTACK_ITEM_CONCLUSION___DEPLETEHP) // Deplete hp
        {
            // HP loss needs an entity that triggered the trap; without one the trap returns false.
            if (triggeredByEntity_CanBeNull != null)
            {
                // For example, the S trap on an entity with 1000 total HP gives −150 + 1000·(−0.012)
                // = −162.
                float totalDeplete_HP = deplete_HP_Static + (triggeredByEntity_CanBeNull.mStatTHP * deplete_HP_Percent);
                // The negative total goes through cGameChanger.modifyHP with sourceEntityIn passed
                // as the source.
                cGameChanger.modifyHP(triggeredByEntity_CanBeNull, totalDeplete_HP, sourceEntityIn, true, true);
                return true;
            }

            return false;
        }
        else if (jobType == SCRIPTEDATTACK_ITEM_CONCLUSION___PROJECTILEBURST) // Projectile Spreadshot
        {
            if (pd != null)
            {
                // Projectiles start at the trap's position, not at the source entity.
                mWorkingMapPositionTemp.set(mapPositionIn);

                Vector2 tempVecOut = Vector2.up;
                float currentRadians = Mathf.Atan2(tempVecOut.y, tempVecOut.x);
                float fullRadians = 6.2831855f; //Full circle
                float angleOffset = fullRadians / numProjectiles;
                // Forms a full ring as in the map-object burst. For 4 arrows the step is π/2 and
                // the start is −π/2, giving directions down, right, up and left.
                currentRadians = currentRadians - (numProjectiles * 0.5f * angleOffset);

                float delayIter = pd.mNPCSpell_DelayPerProjectileIteration;

                for (int i = 0; i < numProjectiles; i++)
                {
                    tempVecOut.x = Mathf.Cos(currentRadians);
                    tempVecOut.y = Mathf.Sin(currentRadians);

                    // sourceEntityIn goes in the source slot, and the map-object slot is null.
                    cProjectile.container_SpawnNew(pd).initFromNewData_(null, mWorkingMapPositionTemp, tempVecOut,
                        sourceEntityIn, null, strengthMult_Spell, 1f, 1f, 1f, null, null, i * delayIter,
                        null, false, strengthMult_SpellOnly);

                    currentRadians += angleOffset;
                }
                return true;
            }

            return false;
        }
        else if (jobType == SCRIPTEDATTACK_ITEM_CONCLUSION___DOSPELL) // Default static projectile, used for various stuff
        {
            if (pd != null)
            {
                mWorkingMapPositionTemp.set(mapPositionIn);

                // The zero direction keeps the spell where the trap sits.
                Vector2 tempVecOut = Vector2.zero;

                float delayIter = pd.mNPCSpell_DelayPerProjectileIteration;

                for (int i = 0; i < numProjectiles; i++)
                {
                    // Spawned first so the Spine attachment can be swapped before init.
                    cProjectile cp = cProjectile.container_SpawnNew(pd);

                    if (cp.mAnimation_SpineHelper != null &&
                        pd.mNPCSpell_SpineAttachmentNames_Special_EfficientSlot != null &&
                        pd.mNPCSpell_SpineAttachmentNames_Special != null)
                    {
                        cUtil.spine_ChangeAttachment(cp.mAnimation_SpineHelper.mSkeleton,
                            pd.mNPCSpell_SpineAttachmentNames_Special_EfficientSlot,
                            ref pd.mNPCSpell_SpineAttachmentNames_Special[cUtil.randomInt(pd.mNPCSpell_SpineAttachmentNames_Special.Length)],
                            null);
                    }

                    // Only this branch passes the extra trailing arguments null and true.
                    cp.initFromNewData_(null, mWorkingMapPositionTemp, tempVecOut,
                        sourceEntityIn, null, strengthMult_Spell, 1f, 1f, 1f, null, null, i * delayIter,
                        null, false, strengthMult_SpellOnly, null, true);
                }
                return true;
            }

            return false;
        }
        else if (jobType == SCRIPTEDATTACK_ITEM_CONCLUSION___SUMMON)
        {
            if (entityDataForSummoning != null &&
                cGameChanger.summon_RequestSummon(entityDataForSummoning,
                                        sourceEntityIn,
                                        mapPositionIn,
                                        triggeredByEntity_CanBeNull,
                                        1f))
            {
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Chooses which hand's weapon a burst uses. Each hand's item must pass the allow rules, and
    /// when both pass a coin flip keeps one. The chosen item returns through itemData, together
    /// with the matching sub-record of the scratch hit data. With neither hand valid, errorString
    /// gets a localized message built from the three flags, and the ref outputs are left as passed.
    /// </summary>
    private static bool scriptedAttack_Helper_ResolveWeaponItemData(cPlayerData p, ref cItemData itemData, ref cCombat_WeaponHitData_Sub resolved_WeaponHitData_Sub, bool rule_AllowMelee, bool rule_AllowBows, bool rule_AllowWands, ref string errorString)
    {
        // Both hands' items are read from the player's live weapon hit data; the hit data returned
        // is the working copy's, which carries the element stats. mWeapon_Main and
        // mWeapon_Secondary must therefore be non-null even when a hand is empty.
        cItemData candidateMain = p.mCurrentWeaponHitData.mWeapon_Main.mItemDataBasedOn;
        cItemData candidateOFF = p.mCurrentWeaponHitData.mWeapon_Secondary.mItemDataBasedOn;

        // Invalid hands are nulled here, so only qualifying items remain for the choice below.
        if (!scriptedAttack_Helper_ResolveWeaponItemData_CheckRules(candidateMain, rule_AllowMelee, rule_AllowBows, rule_AllowWands))
        { candidateMain = null; }

        if (!scriptedAttack_Helper_ResolveWeaponItemData_CheckRules(candidateOFF, rule_AllowMelee, rule_AllowBows, rule_AllowWands))
        { candidateOFF = null; }

        // When both hands qualify, as with dual-wielded swords, cUtil.randomBool drops one of
        // them.
        if (candidateMain != null && candidateOFF != null)
        {
            if (cUtil.randomBool())
            { candidateMain = null; }
            else
            { candidateOFF = null; }
        }

        // The main hand pairs with the scratch copy's main sub-record and the off hand with its
        // secondary one, so the chosen item's stats travel with it.
        if (candidateMain != null)
        {
            itemData = candidateMain;
            resolved_WeaponHitData_Sub = mWorkingWeaponHitData.mWeapon_Main;
            return true;
        }
        else if (candidateOFF != null)
        {
            itemData = candidateOFF;
            resolved_WeaponHitData_Sub = mWorkingWeaponHitData.mWeapon_Secondary;
            return true;
        }
        else
        {
            // errorString is written only on failure; a success leaves it as the caller passed it.
            errorString = cLanguage.PROJECTILE_RESOLVEITEM_CANNOT(rule_AllowMelee, rule_AllowBows, rule_AllowWands);
            return false;
        }
    }

    /// <summary>
    /// Classifies an item by its skill. Magical staves follow the wand rule, bows and crossbows the
    /// bow rule, and any other weapon the melee rule. Null items and non-weapons fail, so an empty
    /// hand is never chosen.
    /// </summary>
    private static bool scriptedAttack_Helper_ResolveWeaponItemData_CheckRules(cItemData id, bool rule_AllowMelee, bool rule_AllowBows, bool rule_AllowWands)
    {
        if (id == null)
        { return false; }

        if (!id.isWeapon())
        { return false; }

        if (id.mSkillData == DBSkillTQ.rMagicalStaves)
        {
            return rule_AllowWands;
        }
        else if (id.mSkillData == DBSkillTQ.rBows || id.mSkillData == DBSkillTQ.rCrossbows)
        {
            return rule_AllowBows;

        }
        else
        {
            return rule_AllowMelee;
        }
    }

    /// <summary>
    /// Computes an even full-circle spread: the step is 2π / count and the start is the initial
    /// angle minus count × 0.5 × step. That start always equals the initial angle minus π. From
    /// Vector3.up the first spoke points along (0, −1), and later spokes follow by increasing
    /// angle. beginDirection is only read.
    /// </summary>
    private static void scriptedAttack_Helper_CalcAngleSpread(int numProjectilesIn, ref Vector3 beginDirection, out float currentRadians, out float radiansSpreadPerIteration)
    {
        float initalRotation = Mathf.Atan2(beginDirection.y, beginDirection.x);
        // A count of 0 makes the step infinite, but callers' loops then run zero times and spawn
        // nothing.
        radiansSpreadPerIteration = 6.2831855f / numProjectilesIn;
        currentRadians = initalRotation - (numProjectilesIn * 0.5f * radiansSpreadPerIteration);
    }
}
