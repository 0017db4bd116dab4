/*
 * Holds the game's tuning values as static members, and its init() method builds the runtime
 * lookups that depend on the Unity project's layer setup. Members declared const are fixed at
 * compile time and copied into every caller. The public static fields are one shared copy that any
 * code may reassign at runtime, so a reader always sees the latest write. init() first picks touch
 * or mouse input and recomputes GUI scale, then resolves physics-layer names into layer numbers
 * and bitmasks and sorting-layer names into IDs, and finally constructs a run of manager and
 * database objects. The LAYER_, LAYERMASK_ and SORTINGORDER_ fields without initializers read 0
 * until init has run, so it must run before any code reads them.
 */
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// Every member is either const or static, so no instance is ever needed; callers read values as
/// cGameSettings.NAME.
/// </summary>
public class cGameSettings
{

 	// ================================================
	// INPUT
	public static bool INPUT_TOUCH_FLOATINGTHUMBSTICKS = true;
	/// <summary>
	/// Starts false and is overwritten as the first step of init() with the result of
	/// cUtil.useTouchInsteadOfMouse_SLOW(), so any read before init sees false.
	/// </summary>
	public static bool INPUT_TOUCH_USETOUCHINSTEADOFMOUSE = false;
	public static bool INPUT_JOYPAD_ENABLED = true;
	/// <summary>
	/// If multiplied into a base speed, 1.2 raises a speed of 5 to 6, while 1.0 would leave joypad
	/// movement unchanged.
	/// </summary>
	public static float INPUT_JOYPAD_PLAYERMOVEMENTSPEEDBOOSTCOMPENSATION = 1.2f;//when a player uses a joypad, it's harder to control, so slight movement speed boost so it's 'even'???
 	// ================================================





///////////////////////////////////////////////////
// Constants
///////////////////////////////////////////////////

	// ================================================
	// APP INFO
	public const string APP_TITLE = "Flewfies Adventure";
	public const string APP_VERSION_PREFIX = "v";
	public const string APP_VERSION = "1.07";
	public const string APP_VERSION_CONSOLE = "1.0.0";
	public const string APP_VERSION_CONSOLE_XBOXONE = "1.0.0.7";
	public const string APP_VERSION_CONSOLE_SWITCH = "1.0.7";
	public const string APP_VERSION_CONSOLE_SWITCH_RELEASE_NUM = "0";

	/// <summary>
	/// These flags are const bools, so every if on them has a branch the compiler already knows is
	/// never taken; turning one on needs a rebuild, not a runtime assignment.
	/// </summary>
	public const bool ISDEMO = false;//steam demo
	public const bool ISDEMO_CONVENTION = false;

	public const bool DEBUGTOOLS_ENABLEDINFINALBUILD = false;

	/// <summary>
	/// Const strings are copied into calling code at compile time, so a change here reaches a
	/// caller only when that caller is recompiled along with this class.
	/// </summary>
	public const string FILENAME = "gameBin5_FA_Relb_";

	public static string URL_ANDROID_STORE = "";
	// ================================================
	// GAME DIFFERENCIATOR
	public const bool CONVENTION_2022_DEMO = false;

	public const bool TRAILER_MODE = false;
	public const bool TRAILER_MODE_SHOW_PLAYER_NAME = true;
		

	/// <summary>
	/// Of the six GAME_ flags only the last is true; all are const, so the choice is fixed per
	/// build.
	/// </summary>
	public const bool GAME_THRONEQUEST = false;
	public const bool GAME_THRONEQUEST2 = false;
	public const bool GAME_9THDAWNREMAKE = false;
	public const bool GAME_9THDAWN3 = false;
	public const bool GAME_HEXMORTIS = false;
	public const bool GAME_FLEWFIESADVENTURE = true;



	public const bool GAMETYPE_2DRPG = false;//e.g. throne quest


// MESSING WITH THIS WILL BREAK EVERYTHING 
	public const uint STEAM_APP_ID__ONLYUSEFROMSTEAMPLATFORM_CLASS = 0;
	public static bool STEAM_BETATEST = false;
	public const string XBOX_SCID = "00000000-0000-0000-0000-000000000000";

	public const bool XBOX_HASUNIQUEMAINMENUANIMATION = true;
	public const string XBOX_HASUNIQUEMAINMENUANIMATION_NAME = "mainMenu";

	// ================================================
	// PERFORMANCE
	public const bool NINTENDOSWITCH_USELANGUAGELESSMODE = true;

	public const bool PERFORMANCE_STAGGER_LOADRESOURCES_EVERYPLATFORM = true;
	public const bool PERFORMANCE_STAGGER_LOADRESOURCES_ONMOBILE = true;

	/// <summary>
	/// As a rate factor, 0.6 turns 50 particles per second into 30.
	/// </summary>
	public const float PERFORMANCE_MOBILE_WEATHERPARTICLERATEMULT = 0.6f;//sidescroller
	
	
	// ================================================
	// INPUT
	public const int INPUT_TOUCH_MAXSUPPORTED = 2;
	/// <summary>
	/// Per its name, a press released within 0.4 seconds counts as a click and not a drag.
	/// </summary>
	public const float INPUT_TOUCH_DRAGANDDROP_TIMETHATCOUNTSASASINGLECLICK = 0.4f;
	/// <summary>
	/// Read as fractions of screen height: on a 1000-pixel-tall screen, 0.05 lifts the dragged
	/// graphic 50 pixels, and the joypad value of 0.02 further down lifts it 20.
	/// </summary>
	public const float INPUT_TOUCH_DRAGANDDROP_GRAPHICOFFSET_PERCENTH_Y = 0.05f;

	public const float INPUT_TOUCH_THUMBPADAXISMULT = 1.5f;

	/// <summary>
	/// Both axes use 0.25 of screen height, so the offset stays square on any aspect ratio; at 1080
	/// pixels tall this is 270 pixels each way.
	/// </summary>
	public const float INPUT_TOUCH_TOUCHPADSCREENOFFSET_PERCENTH_X = 0.25f;
	public const float INPUT_TOUCH_TOUCHPADSCREENOFFSET_PERCENTH_Y = 0.25f;
	
	public const float INPUT_JOYPAD_DEFAULTANCHORX = 0.8f;
	public const float INPUT_JOYPAD_DEFAULTANCHORY = 0.6f;
	public const float INPUT_JOYPAD_MOVEMENTSPEED = 0.08f;
	/// <summary>
	/// On Unity's -1 to 1 axis scale, a 0.65 threshold ignores the inner 65 percent of stick travel
	/// for a combat press.
	/// </summary>
	public const float INPUT_JOYPAD_COMBATPRESSED_DEADZONE = 0.65f;
	public const float INPUT_JOYPAD_DRAGANDDROP_GRAPHICOFFSET_PERCENTH_Y = 0.02f;

	/// <summary>
	/// Measured in seconds, the same unit as the other delay values in this class.
	/// </summary>
	public const float INPUT_SPRINTDELAY = 0.32f;

// ================================================
// RULES - used to be a host of booleans, but we're keeping it simple and compilable for now...

	public const bool RULE_THP_SETBYINSPECTOR = true;
	
	public const bool RULE_BATTLEMANAGER_COMBAT = false;//EXTRA COMPLEXITY WE DIGNT NEED
	public const bool RULE_WEAPON_CHANGES_CLASS = false;



	public const bool RULE_MAPOBJECT_RANDOMISE_TREE_CHILDREN = true;
	
	/// <summary>
	/// Kept as two separate flags, both true, so setting a spawn point both saves the game and
	/// respawns the party wherever each flag is checked.
	/// </summary>
	public const bool RULE_SAVEGAMEWHENSETSPAWN = true;
	public const bool RULE_RESPAWNPARTYWHENSETSPAWN = true;
	
	public const bool RULE_AUTOFADE_ENEMIESONDEATH = true;

	public const bool RULE_FLIP_ENABLED = true;
	public const bool RULE_FLIP_CANTCHANGEWHILSTATTACKING = true;
	
	public const bool RULE_USE_LEVELSELECTOR = true;
	
	public const bool RULE_POI_USEREGIONSYSTEM = true;
	
	public const bool RULE_ENTITY_MERCHANTSAREIMMORTAL = false;

		
	public const bool RULE_PLAYER_HAS_BANK_INVENTORY = true;
	
	
	public const bool RULE_USE_ASSETBUNDLES = false;

	/// <summary>
	/// From here on the RULE_ members are static fields rather than const, so unlike the rules
	/// above they can be flipped while the game runs.
	/// </summary>
	public static bool RULE_ENTITY_CANJUMP = true;
	public static bool RULE_ENTITY_CANROLL = false;
	public static bool RULE_ENTITY_CANSPRINT = false;
	public static bool RULE_BATTERYSAVER_ENABLED_MOBILEONLY = false;
	public static bool RULE_ENTITY_ROTATE_BASED_ON_YDIR = true;
	public static bool RULE_USE_WAPOINTS = false;



	// ================================================
	// MODE
	public static bool MODE_SPEEDRUN = false;
	/// <summary>
	/// Each mode is its own bool, and nothing in this class keeps easy and hard mode apart, so both
	/// can be true at once.
	/// </summary>
	public static bool MODE_EASYMODE = false;
	public static bool MODE_HARDMODE = false;
	public static bool MODE_PERMADEATH = false;
	public static bool MODE_ROGUELIKE = false;

	/// <summary>
	/// Speedrun time is split into whole hours and minutes as ints and seconds as a float, so
	/// 1:02:03.5 is stored as 1, 2 and 3.5.
	/// </summary>
	public static int SPEEDRUN_TIME_H = 0;
	public static int SPEEDRUN_TIME_M = 0;
	public static float SPEEDRUN_TIME_S = 0f;



	// ================================================
	// AI
	public const string Uzzu_SkinName = "2";
	public const string Uzzu_EyeAnimName = "uzzuEyesRot";


	/// <summary>
	/// These chances are fractions of 1.0: wandering itself is certain at 1.0, and 0.7 gives a 70
	/// percent chance of picking a new target.
	/// </summary>
	public const float AI_WANDER_CHANCETOFINDNEWTARGET = 0.7f;
	public const float AI_WANDER_CHANCE = 1.0f;
	public const float AI_WANDER_SPEED = 0.4f;
	public const float AI_WANDER_MAXTILES = 3f;
	/// <summary>
	/// Ranges are counted in tiles on each axis separately, so melee reaches 1 tile across but only
	/// 0.96 vertically, and ranged reaches 4.1 by 3.2.
	/// </summary>
	public const float AI_MELEERANGETILESX = 1f;
	public const float AI_MELEERANGETILESY = 0.96f;
	public const float AI_RANGEDRANGETILESX = 4.1f;
	public const float AI_RANGEDRANGETILESY = 3.2f;

	/// <summary>
	/// Written as the literal 6.0, which is twice AI_WANDER_MAXTILES of 3, not computed from it, so
	/// both must be edited together to keep that ratio.
	/// </summary>
	public const float AI_WANDERMAXTILESx2 = 6.0f;

	/// <summary>
	/// Integer tile counts giving a 7 by 5 detection box.
	/// </summary>
	public const int AI_ENTITYTARGETDETECTIONTILESX = 7;
	public const int AI_ENTITYTARGETDETECTIONTILESY = 5;

	
	public static int LAYER_ENTITY_ENEMY = -200;//will change this number later on Game.Start()

	// ================================================
	// COMBAT
	
	
	
	
	public static int LAYER_UFOBEAM = -200;



	/// <summary>
	/// Both leniency values are below 1. If a cost is multiplied by 0.94 before it is checked, an
	/// ability costing 100 MP can be cast with 94 MP. With 0.90 for SP, 90 SP is enough for a cost
	/// of 100.
	/// </summary>
	public const float ABILITY_COST_MP_LENIENCY = 0.94f;
	public const float ABILITY_COST_SP_LENIENCY = 0.90f;

	public const float ABILITY_TARGETTING_MAX_DISTANCE_CHECK = 2.8f;//dragon breath can kill an uzzu who is still ending his attack anim in dungeon room 1 can lead to an unwinnable scenerio
		
	
	// ================================================
	// ATTRIBUTE
	public static int[] ATTRIBUTE_ORDER = new int[5] {ATTRIBUTE_STR,
														ATTRIBUTE_DEX,
														ATTRIBUTE_END,
														ATTRIBUTE_ITL,
														ATTRIBUTE_WIS};
	/// <summary>
	/// ATTRIBUTE_ORDER above lists the five index constants and so holds {0,1,2,3,4}. These arrays
	/// are static and mutable, so an element written by one caller is seen by all. The five 5s here
	/// sum to 25, which ATTRIBUTE_NEWGAMEVAL_TOTAL repeats as a separate literal, so editing any
	/// entry needs the total updated too.
	/// </summary>
	public static int[] ATTRIBUTE_NEWGAMEVAL = new int[5] {5,5,5,5,5};
	public static int ATTRIBUTE_NEWGAMEVAL_TOTAL = 25;

	/// <summary>
	/// 5 is also the length of the attribute arrays above, one more than the highest index
	/// constant, ATTRIBUTE_WIS at 4.
	/// </summary>
	public const int ATTRIBUTE_MAX = 5;
	public const int ATTRIBUTE_STR = 0;//Strength - Player will be able to increase maximum HP and critical defence while also affecting on strength based weapons first gets the effect from a skill with special effect “STR+#”.
	public const int ATTRIBUTE_DEX = 1;//Dexterity - Player will be able to increase maximum Physical Offense ang Mana Offense while also affecting on dexterity based weapons first gets the effect from a skill with special effect “DEX+#”.
	public const int ATTRIBUTE_END = 2;//Endurance - Player will be able to increase critical offenses, offenses perpicing guards and resistances of elements while also enhances spell cooldown reduction first gets the effect from a skill with special effect “END+#”.
	public const int ATTRIBUTE_ITL = 3;//Intelligence - Player will be able to increase maximum Spirit Points and sp/mp attack spec while also increasing the power levels of spell based weapons first gets the effect from a skill with special effect “ITL+#”.
	public const int ATTRIBUTE_WIS = 4;//Wisdom - Player will be able to increase mana offense and maximum mana points while also increasing the duration of temporary changes on the player first gets the effect from a skill with special effect “WIS+#”.


	/// <summary>
	/// Five points per level, so rising from level 1 to level 11 awards 50.
	/// </summary>
	public const int ATTRIBUTE_POINTSAWARDEDEACHLEVEL = 5;
	// ================================================
	// AUDIO

	

		
	public const bool AUDIO_SHOWLOG = true;

	public static bool AUTOSAVE_ENABLED = true;//for challenge scene
	/// <summary>
	/// 4 * 60f gives 240 seconds; as a static field it can be replaced at runtime.
	/// </summary>
	public static float AUTOSAVE_DELAY_SECONDS = 4 * 60f;//set this later for challenge scene

	/// <summary>
	/// If combined with the SFX multiplier below, 0.7 × 0.8 yields 0.56 of full SFX volume. This
	/// value is const, while the music and SFX multipliers are static and can change.
	/// </summary>
	public const float AUDIO_VOLUMEMULT_SFX_EXTRA = 0.7f;
	public static float AUDIO_VOLUMEMULT_MUSIC = 0.6f;
	public static float AUDIO_VOLUMEMULT_SFX = 0.8f;

	public const float AUDIO_MUSIC_FADESPEEDBASE = 1f;
	/// <summary>
	/// Base fade speed 1 times 1.3 gives a fade-out of 1.3 during a map change.
	/// </summary>
	public const float AUDIO_MUSIC_FADESPEED_MULTWHENFADINGOUTDURINGCHANGINGMAP = 1.3f;

	/// <summary>
	/// All three hearing distances start at 3 Unity units. Scaled by the CALCMULT consts below,
	/// ambience reaches 3 × 1.6 = 4.8 units and the others stay at 3 × 1 = 3.
	/// </summary>
	public static float AUDIO_MAXHEARINGDISTANCE_UNITYUNITS = 3;
	public static float AUDIO_MAXHEARINGDISTANCE_UNITYUNITS_VERYNEAR = 3;
	public static float AUDIO_MAXHEARINGDISTANCE_UNITYUNITS_AMBIENCE = 3;
	public const float AUDIO_MAXHEARINGDISTANCE_UNITYUNITS_CALCMULT = 1f;
	public const float AUDIO_MAXHEARINGDISTANCE_UNITYUNITS_AMBIENCE_CALCMULT = 1.6f;

	public static float AUDIO_AMBIENCE_VOLUMEMUTBASE = 0.13f;
	/// <summary>
	/// Non-player footsteps at 0.3 sit just under the 0.35 base.
	/// </summary>
	public static float AUDIO_FOOTSTEP_VOLUMEMULT_BASE = 0.35f;
	public static float AUDIO_FOOTSTEP_VOLUMEMULT_NON_PLAYER = 0.3f;

	public static float AUDIO_MUSICOVERRIDE_REQUESTDELAY = 2.5f;
	
	
	
	// ================================================
	// AMBIENCE

	public const int AMBIENCE_CLOUD_2DRPG_MAXCLOUDS = 10;



	// ================================================
	// CAMERA

	public const float CAMERA_DEFAULT_Z = -10f;
	

	/// <summary>
	/// If used as a lerp factor, the camera closes 20 percent of the remaining gap per step, so 10
	/// units away becomes 8 after one step.
	/// </summary>
	public const float CAMERA_LERPSPEED = 0.2f;
	/// <summary>
	/// Pixel-perfect is const off, and the pixel-perfect scale fields below start at 1, which
	/// leaves anything multiplied by them unchanged.
	/// </summary>
	public const bool CAMERA_USINGPIXELPERFECT = false;
	public const bool CAMERA_EXTRAFOLLOWTARGET_ENABLED = true;
	public const float CAMERA_EXTRAFOLLOWTARGET_STRENGTH_MULT = 1.5f;
	public const float CAMERA_EXTRAFOLLOWTARGET_VALUE_TO_SCREEN_MULTX = 0.3f;
	public const float CAMERA_EXTRAFOLLOWTARGET_VALUE_TO_SCREEN_MULTY = 0.3f;

	public static bool CAMERA_ALLOWFOLLOWTARGET = true;

	public static float CAMERA_PIXELPERFECTSCALE = 1f;
	public static float CAMERA_PIXELPERFECTSCALE_1OVER = 1f;

	public static bool CAMERA_BLUR_ENABLED = true;

	public static bool CAMERA_SHAKE_ENABLED = true;
	public static float CAMERA_SHAKE_SPEED = 10f;
	public static float CAMERA_SHAKE_MULT = 0.35f;
	/// <summary>
	/// These two values bound a shake request from 0.23 up to 145.
	/// </summary>
	public static float CAMERA_SHAKE_REQUESTMULTMIN = 0.23f;
	public static float CAMERA_SHAKE_REQUESTMULTMAX = 145f;

	// ================================================
	// CHARACTER

	public static float CHARACTER_JUSTRESPAWNED_TIMETOCOMETOTERMS = 7 * 60f;//don't allow players to re-respawn when they just respawned, not t'all "fair"

	// ================================================
	// CHEATS

	public static bool CHEAT_HIDE_LIGHTING = false;

	/// <summary>
	/// CHEATS_ENABLED is const false and cannot be switched at runtime, while each CHEAT_ field
	/// below is a static bool that starts false and can be.
	/// </summary>
	public const bool CHEATS_ENABLED = false;
	public static bool CHEAT_IMMORTAL = false;
	public static bool CHEAT_CREATURE_EASYCAPTURE = false;
	public static bool CHEAT_ALLRECIPESUNLOCKED = false;
	
	
	// ================================================
	// COLORS
	public static Color COLOR_ITEM_QUANTITY = new Color(1,1,1);//hiding for now
	
	// ================================================
	// COMBAT
	public const float COMBAT_MISSLE_HPMOD_MULT_ENEMYATTACK = 1.8f;
	public const float COMBAT_PLAYER_ATTACK_EXTRA_PER_LEVEL = 0.0f;
	public const float COMBAT_PLAYER_ATTACK_MULT = 12.0f;
	/// <summary>
	/// Unlike the other chance values near it, this is a large float of 15, so it acts as a
	/// multiplier and not a fraction.
	/// </summary>
	public const float COMBAT_BOSS_SIDERSCROLLING_MISSLE_BASEMULTCHANCE = 15;


	/// <summary>
	/// Enemy cooldown base 0.25 times the melee multiplier 5 gives 1.25 when combined.
	/// </summary>
	public const float COMBAT_COOLDOWNBASE_ENEMY = 0.25f;
	public const float COMBAT_COOLDOWNMELEEMULT = 5;
	/// <summary>
	/// These leap and spell chance values exceed 1, so they cannot be used directly as
	/// probabilities; they only make sense as weights in whatever formula reads them. For example,
	/// 1.2 × the universal 0.5 gives 0.6.
	/// </summary>
	public const float COMBAT_ENEMYLEAP_CHANCE = 1.2f;
	public const float COMBAT_ENEMYLEAP_CHANCE_UNIVERSALMULT = 0.5f;
	public const float COMBAT_ENEMYLEAP_CHANCE_INMELEERANGE = 6.4f;
	public const float COMBAT_ENEMYLEAP_CHANCE_RANGED = 5.4f;
	public const float COMBAT_ENEMYSPELL_CHANCE = 1.4f;
	public const float COMBAT_ENEMYSPELL_CHANCE_INMELEERANGE = 1.6f;
	public static bool COMBAT_INVERTAIM = false;
	/// <summary>
	/// Turret sprites are offset by -90 degrees and turn at 300 per unit of time; enemy turrets at
	/// 0.5 turn at 150.
	/// </summary>
	public const float COMBAT_TURRET_ROTATE_ANGLEOFFSET = -90f;
	public const float COMBAT_TURRET_ROTATE_SPEED = 300f;
	public const float COMBAT_TURRET_ROTATE_SPEEDMULT_ENEMY = 0.5f;



	/// <summary>
	/// 0.1 means a 10 percent chance that an enemy which already has a target switches to its
	/// attacker when hit.
	/// </summary>
	public static float COMBAT_ENEMYCHANCETOCHANGECOMBATTARGETONHITIFALREADYHASTARGET = 0.1f;
	public static float COMBAT_ENEMYLEAP_MOVEMENTSPEEDMULT = 1.12f;

	public const bool COMBAT_MAPOBJECT_PROJECTILE_CANHITENEMIES = false;

	public const bool COMBAT_PLAYER_HAS_RANGED_AND_MELEE_ATTACKS = true;
	public const bool COMBAT_PLAYER_BASEDOFANIMATION = false;
	/// <summary>
	/// The skill factor is far smaller than the others. Skill levels run to SKILL_MAXLEVEL of 100,
	/// so a level-100 skill times 0.004 contributes 0.4, comparable to the 0.3 level factor.
	/// </summary>
	public const float COMBAT_PLAYER_ATTACKMULT_FROMEQUIP = 0.5f;
	public const float COMBAT_PLAYER_ATTACKMULT_FROMLEVEL = 0.3f;
	public const float COMBAT_PLAYER_ATTACKMULT_FROMSKILL = 0.004f;
	public const float COMBAT_PLAYER_ATTACKMULT_OVERALL = 0.73f;
	public const float COMBAT_PLAYER_ATTACK_BASE = 10.0f;
	public const float COMBAT_PLAYER_DEFENCE_MULT = 0.12f;
	public const float COMBAT_PLAYER_ATTACK_PHYSICAL_UNARMED = 10.0f;

	/// <summary>
	/// The enemy melee factor of 0.6 is about eleven times the projectile factor of 0.055.
	/// </summary>
	public const float COMBAT_ENEMY_ATTACKBASE = 15f;
	public const float COMBAT_ENEMY_ATTACKMULT_PROJECTILE = 0.055f;
	public const float COMBAT_ENEMY_ATTACKMULT_MELEE = 0.6f;
	public const float COMBAT_ENEMY_DEFENCE_MULT = 0.2f;

	public const float COMBAT_BASE_DAMAGE = 2f;

	/// <summary>
	/// 0.9 gives companion AI a 90 percent final chance for both spells and items.
	/// </summary>
	public const float COMBAT_COMPANION_SPELLCHANCE_PLAYER_AI_FINALCHANCE = 0.9f;
	public const float COMBAT_COMPANION_ITEMCHANCE_PLAYER_AI_FINALCHANCE = 0.9f;


	// ================================================
	// CRAFTING

	public const int CRAFTING_MAX_ITEMSLOTS = 4;
	/// <summary>
	/// Matches SHOP_MAXBUYQUANTITY further down, but it is a separate literal.
	/// </summary>
	public const int CRAFTING_MAX_QUANTITY = 999;

	/// <summary>
	/// Base success rises from locked recipe (0.05) to unlocked but never made (0.09) to unlocked
	/// (0.13). An overall multiplier of 1.0 leaves each one as written.
	/// </summary>
	public const float CRAFTING_CHANCEOFSUCCESS_BASE_LOCKEDRECIPE = 0.05f;
	public const float CRAFTING_CHANCEOFSUCCESS_BASE_UNLOCKEDRECIPE_BUTNOTMADEANYYET = 0.09f;
	public const float CRAFTING_CHANCEOFSUCCESS_BASE_UNLOCKEDRECIPE = 0.13f;
	public const float CRAFTING_CHANCEOFSUCCESS_OVERALLMULT = 1.0f;
	public const float CRAFTING_CRAFTSPEEDMULT = 1.0f;

	/// <summary>
	/// A failed attempt scaled by 0.34 turns the 35 per-attempt reward into 11.9.
	/// </summary>
	public const float CRAFTING_SKILLEXPREWARD_BASE = 50f;
	public const float CRAFTING_SKILLEXPREWARD_PERATTEMPT_BASE = 35f;
	public const float CRAFTING_SKILLEXPREWARD_MULTFORFAILEDATTEMPT = 0.34f;

	public const float CRAFTING_POINTSBASED_POTENCYMULT_DURINGCALC = 10f;

	public const float CRAFTING_POINTSBASED_WRONGCRAFTTYPEPRIORITY_POTENCYMULT = 0.32f;










	// ================================================
	// CREATURE

	public const float CREATURE_NAME_DISPLAYED_ON_MAP_SCALE = 0.8f;

	public const int CREATURE_NAME_MAXLENGTH = 18;//smaller for console GUI

	public const float CREATURE_CAPTURING_MAX_AFFECTIONVALUE = 20f;

	/// <summary>
	/// Creatures cap at level 100, and morphing needs 90, so only the last 11 levels qualify.
	/// </summary>
	public const int CREATURE_PARTY_MAXPARTYSIZE = 10;
	public const int CREATURE_MAXLEVEL = 100;

	public const float CREATURE_ATTACKMULT = 1f;

	public const int CREATURE_MORPH_MINLEVELREQUIRED = 90;

	/// <summary>
	/// A multiplier of 1 leaves the base of 30 unchanged wherever it is applied.
	/// </summary>
	public const float CREATURE_LEVEL_EXPTNL_BASE = 30f;
	public const float CREATURE_LEVEL_EXPTNL_MULT = 1f;

	// ================================================
	// DB

	public const int DBTERRAIN_SPRITE_NUMEROFSIGFIGINFILENAME = 3;
	
	/// <summary>
	/// As a digit count, 3 would pad index 7 to 007 in a sprite file name.
	/// </summary>
	public const int DBMAPOBJECT_SPRITE_NUMEROFSIGFIGINFILENAME = 3;	
	
	/// <summary>
	/// Tile sizes start at 0 and init() does not assign them, unlike the pixel sizes below, which
	/// start at 0.1.
	/// </summary>
	public static float UNITY_TILEW = 0f;
	public static float UNITY_TILEH = 0f;
	public static float UNITY_TILEWHALF = 0f;
	public static float UNITY_TILEHHALF = 0f;
	
	public static float UNITY_PIXELW = 0.1f;
	public static float UNITY_PIXELH = 0.1f;
	
	public const float ENTITY_JUMP_VELOCITY = 3.7f;
	
	public const float ENTITY_SPRITE_VARIATIONCOOLDOWN = 0.18f;

	/// <summary>
	/// Boss health factor 13.5 is three times the mini-boss factor 4.5. Applied to the base of 50,
	/// they give 675 and 225.
	/// </summary>
	public const float ENTITY_ENEMY_THP_BASE = 50f;
	public const float ENTITY_ENEMY_THP_MULT = 1.7f;
	public const float ENTITY_ENEMY_THP_MULT_RANDOM_MINIBOSS = 4.5f;
	public const float ENTITY_ENEMY_THP_MULT_BOSS = 13.5f;
	
	/// <summary>
	/// Lava drains a player at 0.05 per tick, almost twice the 0.026 used for other entities.
	/// </summary>
	public const float ENTITY_LAVA_DEPLETEHPAMOUNT_PLAYER = 0.05f;
	public const float ENTITY_LAVA_DEPLETEHPAMOUNT_OTHER = 0.026f;
	
	public const float ENTITY_FLIP_INITIALVALUE = -1f;
	public const float ENTITY_FLIP_INITIALVALUE_BOSS_FLEWFIE = -1f;
	
	public static float ENTITY_AUTOMOVE_DISTANCECHECK = 0.2f;
	
	/// <summary>
	/// Submerged movement keeps 0.4 of speed, and the general non-player multiplier is 4.2, so
	/// stacked they give 1.68.
	/// </summary>
	public const float ENTITY_NONPLAYER_MOVEMENTSPEED_SUBMERGED_MULT = 0.4f;//get into mounts faster
	public const float ENTITY_NONPLAYER_MOVEMENTSPEED_MULT = 4.2f;
	public const float ENTITY_NONPLAYER_MOVEMENTSPEED_MULT_WHENATTACKING = 0.8f;

	/// <summary>
	/// 0.5 is the speed at which the walk animation switches to run.
	/// </summary>
	public const float ENTITY_SPINE_ANIM_WALK_TO_RUN_ANIM_SPEED_CUTOFF = 0.5f;
	
	/// <summary>
	/// Face animations use track index 1.
	/// </summary>
	public const int ENTITY_SPINE_ANIM_TRACK_FACE = 1;
	public const bool ENTITTY_SPINE_CANBLINK = true;
	
	public const bool ENTITY_MOVEMENTSPEED_HASRANDOMVARIATION = true;

	/// <summary>
	/// Vector2 is a struct, so changing a copy taken from this field leaves the shared value alone;
	/// only assigning the field itself changes what every reader sees.
	/// </summary>
	public static Vector2 ENTITY_NAME_HPBARLOCOFFSET = new Vector2(0f, 0.067f);
	
	/// <summary>
	/// Follow offsets fall in 0.9–1.7 on x and 0.6–1.6 on y. With a combat target, 0.7 shrinks a
	/// 1.7 offset to 1.19.
	/// </summary>
	public const float ENTITY_FOLLOW_MAPPOSITIONOFFSET_X_MIN = 0.9f;
	public const float ENTITY_FOLLOW_MAPPOSITIONOFFSET_X_MAX = 1.7f;
	public const float ENTITY_FOLLOW_MAPPOSITIONOFFSET_Y_MIN = 0.6f;
	public const float ENTITY_FOLLOW_MAPPOSITIONOFFSET_Y_MAX = 1.6f;
	public const float ENTITY_FOLLOW_MAPPOSITIONOFFSET___MULT_WHEN_HAS_COMBAT_TARGET = 0.7f;
	
	/// <summary>
	/// Measured as a fraction of a tile's height.
	/// </summary>
	public static float ENTITY_SUBMERGE_HEIGNTDIFF_ASTILE = 0.24f;


	
	
	// ================================================
	// EFFECTS
	public static bool EFFECTS_WATERSPLASHONFOOTSTEP_ENABLED = true;

	
	
	// ================================================
	// FALL

	public const float FALL_HPDEPLETEPERCENT_FROMPLAYER = -0.32f;


	// ================================================
	// FAST TRAVEL

	public const long FAST_TRAVEL_COST = 2000;
	
	
	// ================================================
	// FISHING
	public const int FISHING_JOURNAL_TOTAL_FISH_ARRAYSIZE__JUSTUSEDFORARRAYCREATION_MAYBEINCORRECT = 26;

	// ================================================
	// GAMESAVE
	public const int GAMESAVE_MAXSAVESLOTS = 3;
	/// <summary>
	/// Counts companions too, so three entities per save in all.
	/// </summary>
	public const int GAMESAVE_MAXPLAYERENTITIES_PERGAMESAVE_INCLUDINGCOMPANIONS = 3;

	public static bool GODOT_IMPORTEDGAMESAVEDATA = false;
	
	
	// ================================================
	// GUI
	public static float GUI_SCREENSIZESCALE = 1f;
	/// <summary>
	/// The GUI scale fields start at 1 so that multiplying by them changes nothing until they are
	/// recalculated.
	/// </summary>
	public static float GUI_SCREENSIZESCALE_1OVER = 1f;
	public static float GUI_SUBSCALE_MINSUPORTED_ASPECTRATIO = 1.5136719f;
	public static float GUI_SUBSCALE_MINSUPORTED_ASPECTRATIO_DIFFMULT = 0.75f;
	public static float GUI_SUBSCALE_ORIGINAL = 1f;
	public static float GUI_SUBSCALE = 1f;
	public static float GUI_MANAGER_SCALE = 1f;
	public static bool GUI_SCALEWINDOWSTOSAFEAREA_MOBILE = true;

	public const bool GUI_SMARTBOX_ENABLED = true;
	/// <summary>
	/// 1000 is the reference GUI height; a 500-pixel-tall screen would be half of it.
	/// </summary>
	public const float GUI_TARGETGUI_H = 1000f;

	public const float GUI_DEFAULTBUTTONSPEED_FADE = 2.4f;
	public const float GUI_DEFAULTBUTTONSPEED_MOVE = 0.13f;

	public static float GUI_ABILITY_NESTAMOUNTX = 2.5f;

	public static float GUI_CANVASFADER_DEFAULT_SPEED = 3.0f;
	
	/// <summary>
	/// A fade-in rate of 8 against a fade-out rate of 1 makes the blood corners appear eight times
	/// faster than they clear. Alpha tops out at 0.9.
	/// </summary>
	public static float GUI_CORNERS_BLOOD_FADESPEED_IN = 8.0f;
	public static float GUI_CORNERS_BLOOD_FADESPEED_OUT = 1.0f;
	public static float GUI_CORNERS_BLOOD_BASESCALE_X = 3.4f;
	public static float GUI_CORNERS_BLOOD_BASESCALE_Y = 4.8f;
	public static float GUI_CORNERS_BLOOD_MAXALPHA = 0.9f;
	public static float GUI_CORNERS_BLOOD_REQUESTMULT = 1.5f;

	/// <summary>
	/// Base alpha speed 30 times the user factor 0.9 gives 27.
	/// </summary>
	public static float GUI_DIALOGUEBOX_ALPHASPEED = 30.0f;
	public static float GUI_DIALOGUEBOX_ALPHASPEED_USERMULT = 0.9f;
	/// <summary>
	/// Normal and narrator skins use indices 0 and 1, and the skin-system flag below starts false.
	/// </summary>
	public const int GUI_DIALOGUEBOX_SKIN_INDEX_NORMAL = 0;
	public const int GUI_DIALOGUEBOX_SKIN_INDEX_NARRATOR = 1;
	public static bool GUI_DIALOGUEBOX_USESKINSYSTEM = false;

	/// <summary>
	/// The joypad cursor offset below is 1.04, just over one unit, from each of up to three
	/// choices.
	/// </summary>
	public const int GUI_MAX_DIALOGUE_CHOICES = 3;
	public const float GUI_DIALOGUEBOX_CHOICE_JOYPADCURSOROFFSET_X = 1.04f;

	public static bool GUI_DIALOGUEBOX_NARRATING_ADDITALICSAUTOMATICALLY = true;

	public const bool GUI_DIALOGUEBOX_NAMEBAR_USELEFTRIGHTPOSITION = false;

	public const float GUI_DRAGANDDROP_HOVERPROCESSDELAY = 0.4f;

	//GUI_EQUIPSCREEN
	public const bool GUI_EQUIP_HIDETEXTLABELIFEQUPPED = true;
	/// <summary>
	/// Zero buffs are listed per item.
	/// </summary>
	public const int GUI_EQUIP_NUMBEROFBUFFSDISPLAYEDFORITEM = 0;
	public const string GUI_EQUIP_INVSLOTNAME_INSIDE_EQUIPSLOT = "buttonItemSlot";

	/// <summary>
	/// Hunting sprites are scaled to 0.145, while crafting and fishing sprites share 0.35.
	/// </summary>
	public static Vector2 GUI_JOURNAL_SPRITESCALE_ENTITY_HUNTING = new Vector2(0.145f, 0.145f);

	public static Vector2 GUI_JOURNAL_SPRITESCALE_CRAFTING = new Vector2(0.35f, 0.35f);
	public static Vector2 GUI_JOURNAL_SPRITESCALE_FISHING = new Vector2(0.35f, 0.35f);

	public const bool GUI_FULLMAP_ENABLED = true;
	public const int GUI_FULLMAP_CURSOROFFSET_X = 0;
	public const int GUI_FULLMAP_CURSOROFFSET_Y = 0;

	public static float GUI_MAPHPBAR_OFFSETY = 0.08f;
	public static bool GUI_MAPHPBAR_SPAWN_AT_GAMEOBJECT = true;

	public const bool GUI_HOTBAR_ENABLED = true;
	public const float GUI_HOTBAR_JOYPAD_L1R1_SCALEDOWN_AMOUNT = 0.62f;
	public const float GUI_HOTBAR_JOYPAD_L1R1_SCALEUPEXTRAMULT_WHEN2PLAYERMODE = 1.2f;
	/// <summary>
	/// Hotbar slots are 10 normal plus 8 each for L1 and R1: 10 + 8 + 8 = 26. That is the starting
	/// value of GUI_HOTBAR_TOTALSLOTS_TOTAL below, which is a separate static literal, so all four
	/// values must change together.
	/// </summary>
	public const int GUI_HOTBAR_TOTALSLOTS_NORMAL = 10;
	public const int GUI_HOTBAR_TOTALSLOTS_L1 = 8;
	public const int GUI_HOTBAR_TOTALSLOTS_R1 = 8;


	/// <summary>
	/// Ten entries per journal page, the same as GUI_SKILLS_MAXONPAGE.
	/// </summary>
	public const int GUI_HUNTINGJOURNAL_MAXONPAGE = 10;

	public const float GUI_INTERACTION_MAPINTERACTIONBUBBLE_OFFSETYTILES = 0.6f;
	public const float GUI_INTERACTION_MAPINTERACTIONBUBBLE_OFFSETYTILES_ENTITY = 1.0f;//enongh to pass them, but not overlap the entity?

	/// <summary>
	/// An inventory grid of 6 × 5 gives 30 slots, with slot spacing pulled in by 0.25 on each axis.
	/// </summary>
	public const int GUI_INV_SLOTS_X = 6;
	public const int GUI_INV_SLOTS_Y = 5;
	public const float GUI_INV_SLOTSPACINGOFFSET_X = -0.25f;
	public const float GUI_INV_SLOTSPACINGOFFSET_Y = -0.25f;



	/// <summary>
	/// Starts null, and init() does not set it.
	/// </summary>
	public static UnityEngine.Transform DONTDESTROYTRANSFORM_MAPHPBAR = null;

	public static float GUI_FADEMANAGER_BASESPEED = 1.0f;

	/// <summary>
	/// The critical window fades at 3, three times the base speed of 1, up to 0.8 alpha.
	/// </summary>
	public static float GUI_FADEMANAGER_CRITICALWINDOW_SPEED = 3f;
	public static float GUI_FADEMANAGER_CRITICALWINDOW_ALPHA = 0.8f;

	public const bool GUI_INV_ENABLED = true;

	public const float GUI_MINIMAP_WINDOW_ANCHOR_X = 1.0f;

	public const float GUI_MINIMAP_TARGET_UV_FOROVERWORLD = 0.1f;

	public const float GUI_MINIMAP_UV_MULT_FORDUNGEON = 0.75f;
	public const float GUI_MINIMAP_ALPHA = 0.8f;

	public const float GUI_OPTIONS_WINDOW_ANCHOR_Y = 0.5f;

	/// <summary>
	/// Player one's stats window is anchored at 0 and player two's at 1.0, opposite ends of the 0–1
	/// anchor range, matching PLAYER_MAXPLAYERS of 2.
	/// </summary>
	public const bool GUI_PLAYERSTATS_ENABLED = true;
	public const float GUI_PLAYERSTATS_WINDOW_ANCHOR_X = 0f;
	public const float GUI_PLAYERSTATS_WINDOW_ANCHOR_X_PLAYER2 = 1.0f;

	/// <summary>
	/// The save window sits at x 0.93 in the main menu but is centred at 0.5 in game, with y at 0
	/// in both.
	/// </summary>
	public const float GUI_SAVEWINDOWLOCATION_MAINMENU_X = 0.93f;
	public const float GUI_SAVEWINDOWLOCATION_MAINMENU_Y = 0f;
	public const float GUI_SAVEWINDOWLOCATION_GAME_X = 0.5f;
	public const float GUI_SAVEWINDOWLOCATION_GAME_Y = 0f;

	public const bool GUI_SHOP_SHOWQUANTITYINITEMBOX = true;
	public const int GUI_SHOP_SLOTSPERSHOP = 5;//ROW OF 5 vs 2 ROWS OF 3
	public const bool GUI_SHOP_HIDECOINIMAGEIFCANTBUY = false;

	public const int GUI_SHOP_CONFIRM_QUANTITYBUTTONS_TEXT_CHILDINDEX = 0;

	public const float GUI_SMARTBOX_MODULAR_EXTRAPADDINGATEND = 2f;

	public const int GUI_SKILLS_MAXONPAGE = 10;

	public const bool GUI_SKILLS_SHOWSKILLHELPWHENCLICKED = true;

	/// <summary>
	/// Fifty characters is the default cap, well above the 14-character player name limit.
	/// </summary>
	public const int GUI_STRINGINPUT_MAXCHARACTERS_DEFAULT = 50;
	
	
	// ================================================
	// HOTBAR
	public static int GUI_HOTBAR_TOTALSLOTS_TOTAL = 26;

	/// <summary>
	/// Both colours are black; only alpha changes, from 0.5 before start is pressed to 0.65 after.
	/// The background image meanwhile drops from 1.0 to 0.6.
	/// </summary>
	public static Color MAINMENU_LIGHTING_COLOR_PRESSTART = new Color(0f, 0f, 0f, 0.5f);
	public static Color MAINMENU_LIGHTING_COLOR_AFTER = new Color(0f, 0f, 0f, 0.65f);
	public static float MAINMENU_BKGIMAGE_ALPHA_PRESSSTART = 1.0f;
	public static float MAINMENU_BKGIMAGE_ALPHA_OTHERWISE = 0.6f;





	// ================================================
	// ITEM
	public const float ITEM_COOLDOWNMULT_POTION = 0.2f;//5x faster than potion cost - pretty good
	public const float ITEM_COOLDOWNMULT_FOOD = 0.5f;//pretty fast, but not 5x faster as potion
	public const float ITEM_PRICEMULT_POTION = 1f;		//just for cooldown calc...
	public const float ITEM_PRICEMULT_FOOD = 1f;		//just for cooldown calc...
	/// <summary>
	/// Weapon attack starts at 3 and scales by 5 per level and 0.4 per rank, but ITEM_HAVERANKS
	/// below is const false.
	/// </summary>
	public const float ITEM_PLAYERWEAPON_BASEATTACK = 3f;
	public const float ITEM_PLAYERWEAPON_ATTACKLEVELMULT = 5f;
	public const float ITEM_PLAYERWEAPON_ATTACKRANKMULT = 0.4f;
	public const float ITEM_PLAYERWEAPON_COMBATSPEEDMULT = 0.72f;

	/// <summary>
	/// The trap Y offset of 0.97 is larger than the normal item offset of 0.37.
	/// </summary>
	public const float IEM_MAP_SORTING_Y_OFFSET = 0.37f;
	public const float IEM_MAP_SORTING_Y_OFFSET_TRAP = 0.97f;

	/// <summary>
	/// Scaling a 40 percent drop by 0.15 gives 6 percent from an entity, while map objects keep the
	/// full 40.
	/// </summary>
	public static float ITEM_DROPS_PROBABILITYMULT_ENTITY = 0.15f;
	public static float ITEM_DROPS_PROBABILITYMULT_MAPOBJECT = 1f;

	/// <summary>
	/// 2 * 60 is 120. The 80 percent value is 120 * 8 / 10 = 96, computed in int arithmetic with
	/// the multiply first; written as 120 * (8 / 10), it would be 0, because 8 / 10 truncates to 0.
	/// </summary>
	public const int ITEM_MAP_TIMETILLEXPIRE = 2 * 60;
	public const int ITEM_MAP_TIMETILLEXPIRE_80PERCENT = ITEM_MAP_TIMETILLEXPIRE * 8 / 10; // 80% of above	
	/// <summary>
	/// Two hundred items can lie on a map at most.
	/// </summary>
	public const int ITEM_MAP_MAXITEMSONMAP = 200;
	public const float ITEM_MAP_MAPGRAPHIC_TILEOFFSETX = 0f;
	public const float ITEM_MAP_MAPGRAPHIC_TILEOFFSETY = -0.5f;
	
	/// <summary>
	/// A potion that restores 100 restores 130 after the 1.3 factor, and food scales the same way.
	/// </summary>
	public const float ITEM_USAGE_POTION_RECOVER_MULT = 1.3f;
	public const float ITEM_USAGE_FOOD_RECOVER_MULT = 1.3f;
	
	public const bool ITEM_HAVERANKS = false;

/// <summary>
/// Soulbind progress has a base speed of 0.24.
/// </summary>
public const float ITEM_SOULBIND_BASEPROGRESSSPEED = 0.24f;
	
	
	// ================================================
	// JOURNAL
	public const bool JOURNAL_ENTITY_HUNTING_ENABLED = true;	
	/// <summary>
	/// The hard kill cap of 10000 sits far above the 100 kills a journal entry needs.
	/// </summary>
	public const int JOURNAL_ENTITY_HUNTING_ABSOLUTELYNOMORE_MAXKILLS = 10000;
	public const int JOURNAL_ENTITY_HUNTING_KILLSNEEDEDFORJOURNAL = 100;
	
	public const bool JOURNAL_CRAFTING_ENABLED = true;

	
	
	// ================================================
	// JOYPAD
	public const bool JOYPAD_ALLOWMULTIPLEJOYPADSPERPLAYER = false;
	

	
// ================================================
// LIGHTING 
	public const bool LIGHTING_ENABLED = true;
	/// <summary>
	/// The main menu blends lighting at 0.5, faster than the 0.2 used in game.
	/// </summary>
	public const float LIGHTING_SOFTTRANSITIONSPEED_MAINMENU = 0.5f;
	public const float LIGHTING_SOFTTRANSITIONSPEED_GAME = 0.2f;





	// ================================================
	// MOUNT	
	public const bool MOUNT_DIFF_ANIMS_FOR_IDLE_AND_MOVING = true;

	/// <summary>
	/// Leaving a mount auto-moves 1.5 on Y, and minecarts run at 1.356 times normal speed.
	/// </summary>
	public const float MOUNT_EXIT_AUTMOVE_Y = 1.5f;
	public const float MOUNT_MINECART_SPEEDMULT = 1.356f;






	// ================================================
	// MAINMENU
	public const bool MAINMENU_HASPLAYERCREATION = true;
	
	
	
	
	// ================================================
	// MAPOBJECT
	
	public const float MAPOBJECT_THP_DEFAULT = 8f;
	/// <summary>
	/// A projectile takes 0.18 of total HP: 8 × 0.18 = 1.44, so a default object breaks on the
	/// sixth hit and a strong one of 27 on the 21st.
	/// </summary>
	public const float MAPOBJECT_THP_BREAKABLESTRONG = 27f;
	public const float MAPOBJECT_COMBAT_PROJECTILEATTACK_THPPERCENT = 0.18f;
	
	public const bool MAPOBJECT_AUTODOOR_CANBELOCKED = false;//messes with switches
	
	public const bool MAPOBJECT_CHEST_HAVEIDLEANIM = false;
	public const bool MAPOBJECT_GATE_HAVEIDLEANIM = true;
	public const bool MAPOBJECT_SWITCH_HAVEIDLEANIM = true;

	
	/// <summary>
	/// Fast travel walks the entity at 0.8 speed toward an offset of 0.8 by -0.1 tiles, and arrival
	/// places it 1 tile up.
	/// </summary>
	public const float MAPOBJECT_FASTTRAVEL_AUTOMOVE_ENTITYSPEEDMULT = 0.8f;
	public const float MAPOBJECT_FASTTRAVEL_AUTOMOVETILEOFFSET_X = 0.8f;
	public const float MAPOBJECT_FASTTRAVEL_AUTOMOVETILEOFFSET_Y = -0.1f;

	public const float MAPOBJECT_FASTTRAVEL_ARRIVAL_TILEOFFSET_X = 0f;
	public const float MAPOBJECT_FASTTRAVEL_ARRIVAL_TILEOFFSET_Y = 1f;

	/// <summary>
	/// The personal portal source sits 0.01 below its tile, and the target sits 2 tiles below.
	/// </summary>
	public const float MAPOBJECT_PORTALPERSONAL_SOURCE_TILEOFFSET_X = 0f;
	public const float MAPOBJECT_PORTALPERSONAL_SOURCE_TILEOFFSET_Y = -0.01f;

		public const float MAPOBJECT_PORTALPERSONAL_TARGET_TILEOFFSET_X = 0f;
		public const float MAPOBJECT_PORTALPERSONAL_TARGET_TILEOFFSET_Y = -2f;
	






	// ================================================
	// MAPPING

	public const int MAPPING_MAXMAPS = 5;
	/// <summary>
	/// Five maps at most, 1000 tiles each, and 77 chunks per map.
	/// </summary>
	public const int MAPPING_TILESINMAP = 1000;
	public const int MAPPING_TILEDESIGNEDW = 12;//width in tile map
	public const int MAPPING_TILEDESIGNEDH = 12;//height in tile map
	/// <summary>
	/// Both values are computed when compiled, 12 - 1 = 11 and 12 + 1 = 13. TARGETTILESH follows
	/// the designed height and TILESINCHUNK follows the designed width, so editing either moves
	/// only its own derivative.
	/// </summary>
	public const int MAPPING_TARGETTILESH = MAPPING_TILEDESIGNEDH - 1;
	public const int MAPPING_TILESINCHUNK = MAPPING_TILEDESIGNEDW + 1;
	public const int MAPPING_CHUNKSINMAP = 77;
	/// <summary>
	/// The camera size for pixel-perfect rendering is 132.
	/// </summary>
	public const int MAPPING_PIXELPERFECTCAMERASIZE = 132;
	
	
	public static bool MAPPING_LOSENABLED = true;
	public static bool MAPPING_TERRAINRENDERORDER_USEPREDEFINEDGROUPS = false;
	/// <summary>
	/// An int that starts at 0 and is not assigned in init().
	/// </summary>
	public static int MAPPING_TERRAINRENDERORDER_USEPREDEFINEDGROUPS_RESOLVEDWALLSHADOWINDEX_SETINTERRAINDATABASE = 0;
	
	public const bool MAPPING_DECOR_ENABLED = true;
	
	
	// ================================================
	// MAPTEXT

	public const float MAPTEXT_TILEOFFSETX = 0f;
	/// <summary>
	/// If the fade starts 0.3 into a 0.8 duration, the fade lasts 0.5. At most 50 text objects
	/// exist at once.
	/// </summary>
	public const float MAPTEXT_TILEOFFSETY = -0.5f;
	public const float MAPTEXT_DURATION = 0.8f;
	public const float MAPTEXT_STARTTOFADEOUTTIME = 0.3f;
	public const float MAPTEXT_MOVESPEED_Y = 0.25f;
	public const int MAPTEXT_MAXGAMEOBJECTSALLOWED = 50;

	

	// ================================================
	// MISSLE
	public const float MISSLE_BASE_SPEED = 8f;






	// ================================================
	// PATHFINDING
	public const int PATHFINDING_MAX_PATHS_CALCULATED_IN_ONE_FRAME = 3;//more then 3 seems to lag harder..


	// ================================================
	// PATH
	public const string PATH_MAP = "Maps/TQ/";
	/// <summary>
	/// Each path ends in a slash, so a file name can be appended directly: PATH_AUDIO_MUSIC + "x"
	/// gives "Audio/Music/x". Both prefab paths hold the same string.
	/// </summary>
	public const string PATH_PREFAB_UNIQUE = "Prefab/TQ/";
	public const string PATH_PREFAB_SPECIFICGAME = "Prefab/TQ/";
	public const string PATH_GAMESAVE = "SaveData/";
	public const string PATH_GAMESAVE_DELETEDPC = "SaveData_Deleted/";
	public const string PATH_AUDIO_MUSIC = "Audio/Music/";
	public const string PATH_CONFIG = "";
	public const string PATH_RESOURCE_BACKGROUNDS = "Backgrounds/";


	
	// ================================================
	// PHYSICS	
	public const float PHYSICS_GRAVITY = 10f;


	
	
	// ================================================
	// PLAYERCREATION
	public const int PLAYERCREATION_MAXHAIRTYPES = 15;
	/// <summary>
	/// Names must be 2 to 14 characters, and the three voices match the three labels in the array
	/// below.
	/// </summary>
	public const int PLAYERCREATION_MAXVOICES = 3;
	public const int PLAYERCREATION_PLAYERNAME_MAXLENGTH = 14;
	public const int PLAYERCREATION_PLAYERNAME_MINLENGTH = 2;
	
/// <summary>
/// Entries at indices 0 to 2 line up with PLAYERCREATION_MAXVOICES of 3. The array is static, so
/// its entries can be reassigned at runtime.
/// </summary>
public static string[] PLAYERCREATION_VOICES_DESCRIPTIONARRAY =
{
		"Low",
		"Med",
		"High"
};


	
	
	
	// ================================================
	// PLAYER
	public const int PLAYER_MAXPLAYERS = 2;
	public const bool PLAYER_SHOW_PLAYER_NAME = true;

	
	/// <summary>
	/// Losing 0.1 of the experience needed for the next level costs 50 when 500 is needed.
	/// </summary>
	public static float PLAYER_DEATHPENALTY_EXPTNLLOSSPERC = 0.1f;
	
	/// <summary>
	/// Regeneration starts disabled. If combined, base 20 plus 300 total HP × 0.02 gives 26 HP per
	/// tick.
	/// </summary>
	public static bool PLAYER_REGENENABLED = false;
	public static float PLAYER_REGEN_BASEHP = 20f;
	public static float PLAYER_REGEN_THPMULT = 0.02f;
	public static float PLAYER_REGEN_BASEMP = 10f;
	public static float PLAYER_REGEN_TMPMULT = 0.05f;
	public static float PLAYER_REGEN_SPMULT = 0.35f;

	public const float PLAYER_MP_BASETMP = 70f;//is 0.7 tmp per 0.01 sec, in most modern games; we want the player to use mp at a comfortable pace
	public const bool PLAYER_MP_STARTWITHFULL = true;

	public const float PLAYER_SP_BASETSP = 100f;

	public static float PLAYER_INTERACTION_YOFFSET_2DSIDESCROLLER = 2.5f;
	public const float PLAYER_INTERACTION_YOFFSET_2DSIDESCROLLER_ENTITY = 1.7f;
	
	/// <summary>
	/// Base speed 4.8 reaches 7.2 at the 1.5 buff cap and 6.48 when sprinting at 1.35.
	/// </summary>
	public static float PLAYER_MOVEMENT_BASESPEED = 4.8f;
	public const float PLAYER_MOVEMENT_MAXMOVEMENTBUFFMULT = 1.5f;
	public static float PLAYER_MOVEMENT_MULTFROMDEX = 0.0025f;
	public static float PLAYER_MOVEMENT_SPEEDMULT_SPRINT = 1.35f;
	public static float PLAYER_MOVEMENT_SLOWDOWNWHENATTACKINGMULT = 0.9f;
	public static float PLAYER_MOVEMENT_WHENROLLINGMULT = 1.2f;

	/// <summary>
	/// The drain is negative at 20 per second of delta time. A full 100 SP (PLAYER_SP_BASETSP)
	/// lasts 5 seconds, and sprinting needs at least 10 SP to start.
	/// </summary>
	public const float PLAYER_SPRINT_DEPLETE_THISAMOUNT_EACHDELTATIME = -20f;
	public const float PLAYER_SPRINT_MINIMUMAMOUNT_SP_NEEDEDTOSPRINT = 10f;

	/// <summary>
	/// At 18 SP per roll, a full 100 SP allows five rolls (90 SP) with 10 left.
	/// </summary>
	public const float PLAYER_ROLL_SPEEDMULT = 1.6f;
	public const float PLAYER_ROLL_SP_COST = 18f;


	/// <summary>
	/// Players cap at level 50, half the creature cap of 100.
	/// </summary>
	public const int PLAYER_MAXLEVEL = 50;
	public const float PLAYER_LEVEL_EXPTNL_BASE = 40f;
	public const float PLAYER_LEVEL_EXPTNL_MULT = 2.5f;
	public const float PLAYER_LEVEL_EXP_FROMDEADENEMY_MULT = 0.3f;
	



	/// <summary>
	/// Skill experience uses base 50 with factor 0.4.
	/// </summary>
	public const float PLAYER_SKILL_EXPTNL_BASE = 50f;
	public const float PLAYER_SKILL_EXPTNL_MULT = 0.4f;
	
	public const bool PLAYER_SPECIALPOWER_USESYSTEM = false;
	/// <summary>
	/// Depletion jumps from 20 to 75 while firing.
	/// </summary>
	public const float PLAYER_SPECIALPOWER_GAINMULT = 3.40f;
	public const float PLAYER_SPECIALPOWER_DEPLETEMULT = 20.0f;
	public const float PLAYER_SPECIALPOWER_DEPLETEMULT_WHENFIRE = 75.0f;
	public const float PLAYER_SPECIALPOWER_ATTACKMULT = 1.25f;
	public const float PLAYER_SPECIALPOWER_PROJECTILESCALE = 1.5f;
	/// <summary>
	/// Five tiers each for special power and rank.
	/// </summary>
	public const int PLAYER_EQUIP_SPECIALPOWER_TIERS = 5;
	public const int PLAYER_EQUIP_RANK_TIERS = 5;
	public const bool PLAYER_SPINE_SET_VISIBLE_ON_INIT = false;

	/// <summary>
	/// Both visibility flags start true and can change at runtime.
	/// </summary>
	public static bool PLAYER_SPINEVISIBLEONLEVELLOAD_WORLDMAP = true;
	public static bool PLAYER_SPINEVISIBLEONLEVELLOAD_NORMALLEVEL = true;

	/// <summary>
	/// After respawn a player is immortal for 2.5 and returns with full MP and SP, since both
	/// percents are 1.
	/// </summary>
	public const float PLAYER_IMMORTAL_AFTER_RESPAWN = 2.5f;
	
	public const float PLAYER_MP_PERCENT_AFTER_RESPAWN = 1f;
	public const float PLAYER_SP_PERCENT_AFTER_RESPAWN = 1f;
	
	public const float PLAYER_DEATHSCREENFADE_DURATIONMULT = 0.9f;

	public const bool PLAYER_DEATH_RETURNTODEFAULTLEVEL = true;

	/// <summary>
	/// Completion flags start false and are static, so they change at runtime.
	/// </summary>
	public static bool PLAYER_HASCOMPLETEDGAME = false;
	public static bool PLAYER_HASCOMPLETEDGAME_EXTRA = false;

	public const float PLAYER_SPELL_DAMAGEMULT = 4.2f;//Used for big in game impact when using special cards.

	/// <summary>
	/// Attacking requires being in a mount, and attacking and interacting there are allowed, but
	/// sprinting is not.
	/// </summary>
	public const bool PLAYER_MUSTBEINMOUNTTOATTACK = true;
	
	public const bool PLAYER_CANATTACKINMOUNT = true;
	public const bool PLAYER_CANINTERACTINMOUNT = true;
	public const bool PLAYER_CANSPRINTINMOUNT = false;
	


	// ================================================
	// PROJECTILE
	public const float PROJECTILE_BASE_ROTATION_SPEED = 5f;
	/// <summary>
	/// Melee entities fire at 3.4 percent, more than twice the 1.5 percent of ranged ones.
	/// </summary>
	public const float PROJECTILE_CHANCE_FORMELEEENTITIES = .034f;
	public const float PROJECTILE_CHANCE_FORRANGEDENTITIES = .015f;
	/// <summary>
	/// -90 degrees, the same value as the turret angle offset.
	/// </summary>
	public const float PROJECTILE_RENDERANGLEOFFSET_DEGREES = -90;
	public const float PROJECTILE_BASE_SPEED = 2.3f;


	// ================================================
	// RANDOM/ MINI BOSS

	public const bool RANDOM_MINI_BOSS_SYSTEM_ENABLED = true;





	// ================================================
	// SUMMON
	public const int SUMMON_MAX_ON_MAP = 6;
	/// <summary>
	/// Up to 6 summons at once, each lasting 15 by default, across 10 level collections.
	/// </summary>
	public const int SUMMON_TOTAL_COLLECTIONS_OF_LEVELS = 10;
	public const float SUMMON_BASE_DURATION = 15f;
	public const bool SUMMON_DO_SUMMONS_DROP_XP = false;


	// ================================================
	// SHOP
	public const int SHOP_DEFAULTMAXITEMS = 5;
	/// <summary>
	/// For an item costing 200, selling at 0.35 gives 70 and the displayed value at 0.4 shows 80.
	/// Both are doubles.
	/// </summary>
	public const int SHOP_MAXBUYQUANTITY = 999;
	public const double SHOP_SELLMULTIPLIER = 0.35;//to changes cost items might cost
	public const double SHOP_DISPLAYEDVALUE_MULT = 0.4;
	public const bool SHOP_CANSELLEQUIPPEDITEMS = false;
	
	
	// ================================================
	// SKILL

	public const int SKILL_MAXSPECIALTIERS = 5;
	/// <summary>
	/// Skills cap at 100 with 5 special tiers.
	/// </summary>
	public const int SKILL_MAXLEVEL = 100;

	public const float SKILL_GAINMULT_FROMCOMBAT = 0.30f;
	/// <summary>
	/// Computed when compiled as 0.30 × 0.24 = 0.072, so changing SKILL_GAINMULT_FROMCOMBAT changes
	/// both values.
	/// </summary>
	public const float SKILL_GAINMULT_FROMCOMBAT_COLLECTIVE = SKILL_GAINMULT_FROMCOMBAT * 0.24f;
	public const float SKILL_GAINMULT_FROMCRAFT = 1.0f;
	public const float SKILL_GAINMULT_FROMBEINGHIT = 0.4f;
	
	
	
	
	
	// ================================================
	// SPINE

	public const float SPINE_DEFAULTMIXDURATION = 0.4f;
	//how short the animations are MIXING a part of the next...
	public const float SPINE_MIXMULT_ENTITY_IDLE = 0.25f;
	/// <summary>
	/// Idle, walk and run each mix at 0.25 of the 0.4 default, giving 0.1.
	/// </summary>
	public const float SPINE_MIXMULT_ENTITY_WALK = 0.25f;
	public const float SPINE_MIXMULT_ENTITY_RUN = 0.25f;

	/// <summary>
	/// Walk plays at 1.5 times speed and run at 1.3.
	/// </summary>
	public const float SPINE_DEFAULTANIMATIONSPEEDMULT_WALK = 1.50f;
	public const float SPINE_DEFAULTANIMATIONSPEEDMULT_RUN = 1.3f;







	// ================================================
	// SPLASH
	public const string SPLASH_SCENENAME = "sceneAppState_Splash";

	/// <summary>
	/// The splash fades at 2.5 after a 0.7 delay.
	/// </summary>
	public const float SPLASH_FADESPEEDMULT = 2.5f;
	public const float SPLASH_DELAYTIME = 0.7f;






	// ================================================
	// TIMEOFDAY
	public const bool TIMEOFDAY_USE = true;
	/// <summary>
	/// From hour 10 to hour 22 gives 12 hours of day and 12 of night on a 24-hour clock.
	/// </summary>
	public const int TIMEOFDAY_DAYTIME_HOUR = 10;
	public const int TIMEOFDAY_NIGHTTIME_HOUR = 22;
	public const float TIMEOFDAY_TIMEMULT = 175f;//TO make the hand of clock move faster... you only have 6 in game mins to play a 30 sec youtube vid so that means 10 ingame hours go by in 10 min real time...
	public const int TIMEOFDAY_DAYSINWEEK = 7;







	// ================================================
	// TRAP
	public const float TRAP_SPIKES_PERCENTAGEDAMAGEDEALT = -0.28f;
	/// <summary>
	/// Negative percents: spikes take 0.28 and blades 0.18 of health. Against enemies, 0.3 of that
	/// gives 0.084 and 0.054.
	/// </summary>
	public const float TRAP_BLADES_PERCENTAGEDAMAGEDEALT = -0.18f;
	public const float TRAP_AGAINSTENEMIESMULT = 0.3f;




	// ================================================
	// TREASURE
	public const bool TREASURE_AUTOEQUIP_NEWEQUIPMENT = true;




	// ================================================
	// VIBRATION
	public static bool VIBRATION_ENABLED = true;//by default to align with steam screens (no game needs to use it, but we don't wanna look like we don't have it enabled by default, since xbox likes)

	/// <summary>
	/// A hit vibrates at half strength for 0.12, and death at full strength for 0.8.
	/// </summary>
	public const float VIBRATION_HIT_STRENGTH = 0.5f;
	public const float VIBRATION_HIT_DURATION = 0.12f;
	public const float VIBRATION_DEATH_STRENGTH = 1.0f;
	public const float VIBRATION_DEATH_DURATION = 0.8f;






	
	
	// ================================================
	// VISUAL LOG
	public const bool VISUAL_LOG_ENABLED = true;
	public const bool VISUAL_LOG_DISPLAYEDINPLAYERSTATS = true;
	/// <summary>
	/// Nine lines are visible out of 50 kept.
	/// </summary>
	public const int VISUAL_LOG_VISIBLELINES = 9;
	public const int VISUAL_LOG_TOTALHISTORY = 50;





	// ================================================
	// WEATHER

	public static int LAYER_TERRAIN_GROUND;
	/// <summary>
	/// These fields get values only in init(), from Unity's LayerMask.NameToLayer, which gives a
	/// layer number or -1 for an unknown name.
	/// </summary>
	public static int LAYER_TERRAIN_DEFAULT;
	public static int LAYER_TERRAIN_WATER;
	public static int LAYER_TERRAIN_WALL;
	public static int LAYER_ENTITY_GROUND;
	
	public static int LAYER_ENTITY_WATER;
	public static int LAYER_ENTITY_FLYING;
	
	public static int LAYER_MAPOBJECT;
	public static int LAYER_INTERACTIVE;
	public static int LAYER_MAPOBJECT_HITTABLE;
	public static int LAYER_MAPITEM;
	public static int LAYER_2DSIDESCROLLINGPLAYER;
	public static int LAYER_ENTITY_DEFAULT;
	
	/// <summary>
	/// Bitmasks with one bit per layer, built in init() from the layer fields above.
	/// </summary>
	public static int LAYERMASK_ENTITYCOLLISION_GROUND;
	public static int LAYERMASK_ENTITYCOLLISION_UFOBEAM;
	public static int LAYERMASK_ENTITYCOLLISION_WATER;
	public static int LAYERMASK_ENTITYCOLLISION_FLYING;
	public static int LAYERMASK_ANYENTITIES;

	/// <summary>
	/// Sorting-layer IDs filled in init() by name or by copying another field.
	/// </summary>
	public static int SORTINGORDER_ID_TERRAIN;
	public static int SORTINGORDER_ID_TERRAIN_WALL;
	public static int SORTINGORDER_ID_ENTITY;
	public static int SORTINGORDER_ID_ENTITY_BIRDFLYINGAWAY;
	public static int SORTINGORDER_ID_MAPTEXT;
	public static int SORTINGORDER_ID_MAPITEM_MAPGRAPHIC;
	public static int SORTINGORDER_ID_MAPITEM_NORMALITEM;
	public static int SORTINGORDER_ID_CLOUD;
	public static int SORTINGORDER_ID_DUNGEONFOG;

	public static int SORTINGORDER_ID_PLAYER_TOPDOWN;
	public static int SORTINGORDER_ID_PLAYER_SIDESCROLL;
	public static int SORTINGORDER_ID_MOUNT_BEINGUSED;
	public static int SORTINGORDER_ID_MOUNT_PARKED;

	public static int SORTINGORDER_ID_ITEM_OBTAIN;

	public const bool WEATHER_SHOWLOG = false;
	/// <summary>
	/// Severity ranges from 0.3 to 1.0, and thunder needs more than 0.5, so severities from 0.3 to
	/// 0.5 never thunder.
	/// </summary>
	public const float WEATHER_SEVERITY_MIN = 0.3f;
	public const float WEATHER_SEVERITY_MAX = 1.0f;
	public const float WEATHER_DURATIONMULT = 1.0f;
	public const float WEATHER_PERCCHANGERSPEED = 0.1f;

	public const float WEATHER_RAIN_MAX_DARKNESS = 0.48f;
	
	public const float WEATHER_AUDIO_PLAYTHUNDERONLYIFRAINSEVERITYABOVE = 0.5f;
	public const float WEATHER_AUDIO_PLAYTHUNDER_CHANCEMULT = 0.1f;	
	/// <summary>
	/// WEATHER_ENABLED is static and can change at runtime, while WEATHER_SHOWLOG above is const.
	/// </summary>
	public static bool WEATHER_ENABLED = true;

	// ================================================
	// ART

	public static UnityEngine.U2D.SpriteAtlas mSpriteAtlas_GameTerrain = null;
	/// <summary>
	/// Every atlas starts null, and init() does not assign any of them.
	/// </summary>
	public static UnityEngine.U2D.SpriteAtlas mSpriteAtlas_GameEntity = null;
	public static UnityEngine.U2D.SpriteAtlas mSpriteAtlas_GameEntity_GUIOnly = null;
	public static UnityEngine.U2D.SpriteAtlas mSpriteAtlas_GameMapObject = null;
	public static UnityEngine.U2D.SpriteAtlas mSpriteAtlas_GameItem = null;
	public static UnityEngine.U2D.SpriteAtlas mSpriteAtlas_GUI = null;
	public static UnityEngine.U2D.SpriteAtlas mSpriteAtlas_GameAmbience = null;
	public static UnityEngine.U2D.SpriteAtlas mSpriteAtlas_StatusIcons = null;
	public static UnityEngine.U2D.SpriteAtlas mSpriteAtlas_AbilityIcons = null;
	public static UnityEngine.U2D.SpriteAtlas mSpriteAtlas_POIPreviews = null;
	public static UnityEngine.U2D.SpriteAtlas mSpriteAtlas_KeySprites = null;






	/// <summary>
	/// Does all setup in one pass with no guard, so a second call reassigns the same fields and
	/// constructs every object again.
	/// </summary>
	public static void init()
	{
		//make sure this is on BEFORE resources are loaded...
		INPUT_TOUCH_USETOUCHINSTEADOFMOUSE = cUtil.useTouchInsteadOfMouse_SLOW();
		// Runs after touch detection and before any layer or sorting lookup.
		cGUIManager.recalcGUIScale();




		// Ground and Default are each looked up twice, once for terrain and once for entity
		// fields, so LAYER_TERRAIN_GROUND equals LAYER_ENTITY_GROUND and LAYER_TERRAIN_DEFAULT
		// equals LAYER_ENTITY_DEFAULT.
		LAYER_TERRAIN_GROUND = LayerMask.NameToLayer("Ground");
		LAYER_TERRAIN_DEFAULT = LayerMask.NameToLayer("Default");
		LAYER_TERRAIN_WATER = LayerMask.NameToLayer("terrainWater");
		LAYER_TERRAIN_WALL = LayerMask.NameToLayer("terrainWall");
		LAYER_ENTITY_GROUND = LayerMask.NameToLayer("Ground");
		LAYER_ENTITY_DEFAULT = LayerMask.NameToLayer("Default");
		LAYER_ENTITY_WATER = LayerMask.NameToLayer("entityWater");
		LAYER_ENTITY_FLYING = LayerMask.NameToLayer("entityFlying");
		
		LAYER_MAPOBJECT = LayerMask.NameToLayer("mapObject");
		LAYER_INTERACTIVE = LayerMask.NameToLayer("Interactive");
		// Copies the mapObject layer rather than looking up its own name, so this line must stay
		// below the line that sets LAYER_MAPOBJECT.
		LAYER_MAPOBJECT_HITTABLE = LAYER_MAPOBJECT;
		
		LAYER_MAPITEM = LayerMask.NameToLayer("mapItem");
		
		// Until this point LAYER_UFOBEAM still holds its initializer of -200, not 0 like the other
		// layer fields.
		LAYER_UFOBEAM = LayerMask.NameToLayer("UFOBeam");
		LAYER_UFOBEAM = LayerMask.NameToLayer("UFOBeam");
		
		

		// Each mask ORs 1 << layer; for layers 3 and 4, (1 << 3) | (1 << 4) = 8 + 16 = 24. An
		// unknown name gives -1, and C# masks the shift count to 31, so 1 << -1 sets the sign bit.
		LAYERMASK_ENTITYCOLLISION_GROUND = 
			(1 << LAYER_ENTITY_GROUND)|
			(1 << LAYER_ENTITY_DEFAULT)|
			(1 << LAYER_TERRAIN_WATER) |
			(1 << LAYER_TERRAIN_WALL) | 
			(1 << LAYER_MAPOBJECT);

		// The ground mask without the Default bit.
		LAYERMASK_ENTITYCOLLISION_UFOBEAM = 
			(1 << LAYER_ENTITY_GROUND)|
			(1 << LAYER_TERRAIN_WATER) |
			(1 << LAYER_TERRAIN_WALL) | 
			(1 << LAYER_MAPOBJECT);

		// LAYER_TERRAIN_GROUND has the same number as LAYER_ENTITY_GROUND, so this mask holds the
		// same Ground bit as the ground mask, plus wall and mapObject, but not water.
		LAYERMASK_ENTITYCOLLISION_WATER = 
			(1 << LAYER_TERRAIN_GROUND)|
			(1 << LAYER_TERRAIN_WALL) | 
			(1 << LAYER_MAPOBJECT);

		// Only wall and mapObject, a subset of every collision mask above.
		LAYERMASK_ENTITYCOLLISION_FLYING = 
			(1 << LAYER_TERRAIN_WALL) | 
			(1 << LAYER_MAPOBJECT);

		// The Ground bit is shared with terrain, so this mask also matches terrain colliders on
		// the Ground layer.
		LAYERMASK_ANYENTITIES = 
			(1 << LAYER_ENTITY_GROUND) | 
			(1 << LAYER_ENTITY_WATER) | 
			(1 << LAYER_ENTITY_FLYING);//DOESN'T TALK TO FROM PLAYER...






		// ENTITY, BIRDFLYINGAWAY, PLAYER_TOPDOWN, MOUNT_PARKED and MAPITEM_NORMALITEM all end up
		// with the TopDown_Game ID, through a shared name or a copy.
		SORTINGORDER_ID_TERRAIN = SortingLayer.NameToID("terrain");
		SORTINGORDER_ID_TERRAIN_WALL = SortingLayer.NameToID("terrainWall");
		SORTINGORDER_ID_ENTITY = SortingLayer.NameToID("TopDown_Game");
		SORTINGORDER_ID_ENTITY_BIRDFLYINGAWAY = SORTINGORDER_ID_ENTITY;
		SORTINGORDER_ID_PLAYER_TOPDOWN = SortingLayer.NameToID("TopDown_Game");
		SORTINGORDER_ID_PLAYER_SIDESCROLL = SortingLayer.NameToID("Player");
		// Copy lines read fields set earlier in this method, so each must stay below its source;
		// moved above it on the first call, a copy would take 0.
		SORTINGORDER_ID_MOUNT_BEINGUSED = SORTINGORDER_ID_PLAYER_SIDESCROLL;
		SORTINGORDER_ID_MOUNT_PARKED = SORTINGORDER_ID_ENTITY;

		SORTINGORDER_ID_MAPTEXT = SortingLayer.NameToID("mapText");		
		SORTINGORDER_ID_MAPITEM_MAPGRAPHIC = SortingLayer.NameToID("mapItem_MapGraphic");
		SORTINGORDER_ID_MAPITEM_NORMALITEM = SORTINGORDER_ID_ENTITY;
		SORTINGORDER_ID_CLOUD = SortingLayer.NameToID("cloud");
		SORTINGORDER_ID_DUNGEONFOG = SortingLayer.NameToID("dungeonFog");

		// Repeats the "mapText" lookup, so it equals SORTINGORDER_ID_MAPTEXT.
		SORTINGORDER_ID_ITEM_OBTAIN = SortingLayer.NameToID("mapText");




		//NEW instances
		new cGameChangerTQ();
		// Each new expression's result is discarded and no reference is kept here, so whatever an
		// object does to become reachable happens in its constructor. Construction runs in the
		// order written, starting with cGameChangerTQ above.
		new cGameSpecificFunctionsTQ();

		new cActionManagerTQ();
		new cAIManagerTQ();
		new cNewGameManagerTQ();
		new cFormulaManagerTQ();

		new DBSkillTQ();
		new DBEntityTQ();
		new DBShopTQ();
		new DBSwitchTQ();

		new DBTreasureTQ();

		new DBMapTQ();
		new DBProjectileTQ();
		new DBDialogueTQ();

		new DBBackgroundTQ();

		new DBAchievementTQ();

		
		new cSpecialPowerManagerTQ();

		
		new DBLevelTQ();
		new DBLockTQ();
		new DBCharacterTQ();
		new DBFactionTQ();
		new DBWaypointTQ();
		new DBLiteratureTQ();

		new DBStatusTQ();
		new DBElementTQ();
		new DBEquipSlotTQ();

		new DBAbilityTQ();

		new DBCutsceneTQ();
		new DBTutorialTQ();

		new DBCardTQ();

		// The last object constructed; init() returns right after.
		new DBFishingAreaTQ();
	}
}
