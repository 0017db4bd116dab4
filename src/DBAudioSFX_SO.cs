/*
 * A ScriptableObject asset that stores the game's sound-effect entries in ten category arrays, one
 * per nested enum. Each array's length is the member count of its enum, so casting an enum value
 * to int gives that sound's slot. Init must run before other code reads the static mInstance: it
 * publishes this asset and calls Init on every entry in every array. SpawnAudioSource creates a
 * new audio object from the configured prefab each time it is called.
 */
using UnityEngine;
using System;


/// <summary>
/// Adds this asset type to the editor's Create menu under the given path, so the database is
/// created and edited as an asset.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Database/Audio_SFX")]
public class DBAudioSFX_SO : ScriptableObject 
{

	public bool clickToValidate;
	[Space]
	public GameObject m_Prefab_AudioSource;

	/// <summary>
	/// Static handle to the asset, assigned only inside Init. It stays null until Init runs, and if
	/// Init is called on more than one asset, the last caller wins.
	/// </summary>
	public static DBAudioSFX_SO mInstance;


	/// <summary>
	/// Walks the ten arrays in a fixed order. Each entry's Init is reached only through this call,
	/// so entries are not initialised until it runs.
	/// </summary>
	public void Init ()
	{
		mInstance = this;

		Init_Sub ( mSFX_GUI );
		Init_Sub ( mSFX_Entity );
		Init_Sub ( mSFX_Battle );
		Init_Sub ( mSFX_Item );
		Init_Sub ( mSFX_MapObject );
		Init_Sub ( mSFX_MainMenu );
		Init_Sub ( mSFX_Bullets );
		Init_Sub ( mSFX_CardGame );
		Init_Sub ( mSFX_Juice );
		Init_Sub ( mSFX_Misc );
	}


	/// <summary>
	/// Calls Init on every element in index order. An empty array does nothing, and every element
	/// must be non-null because each one is dereferenced.
	/// </summary>
	public void Init_Sub ( cAudioSFX_NewData[] arrayIn )
	{
		for ( int i = 0 ; i < arrayIn.Length ; i++ )
		{
			arrayIn[i].Init ();
		}
	}


	/// <summary>
	/// Instantiates a fresh copy of the prefab on every call and returns its AudioSource. The
	/// caller owns the new GameObject. If the prefab has no AudioSource, GetComponent returns null.
	/// </summary>
	public AudioSource SpawnAudioSource ()
	{
		return Instantiate<GameObject> ( m_Prefab_AudioSource ).GetComponent<AudioSource>();
	}


	public bool mLogErrors = true;
	[Space]
	public bool mEnableAudioInEditor = true;

	/// <summary>
	/// One resource path string per category, matching the ten arrays below. Each defaults to
	/// empty.
	/// </summary>
	public string m_SFXResourcePath_GUI = "";
	public string m_SFXResourcePath_Entity = "";
	public string m_SFXResourcePath_Battle = "";
	public string m_SFXResourcePath_Item = "";
	public string m_SFXResourcePath_MapObject = "";
	public string m_SFXResourcePath_MainMenu = "";
	public string m_SFXResourcePath_Bullets = "";
	public string m_SFXResourcePath_CardGame = "";
	public string m_SFXResourcePath_Juice = "";
	public string m_SFXResourcePath_Misc = "";

	/// <summary>
	/// The size is the number of enum values including NONE. For example, enumBattle has NONE,
	/// Pre_Start, Start, Win and Close, so mSFX_Battle has length 5 and Close maps to index 4. The
	/// initializer only shapes a newly created instance; once the asset is loaded, Unity's
	/// serialized data replaces the array.
	/// </summary>
	public cAudioSFX_NewData[] mSFX_GUI = new cAudioSFX_NewData[ Enum.GetValues ( typeof ( enumGUI ) ).Length ];
	public cAudioSFX_NewData[] mSFX_Entity = new cAudioSFX_NewData[ Enum.GetValues ( typeof ( enumEntity ) ).Length ];
	public cAudioSFX_NewData[] mSFX_Battle = new cAudioSFX_NewData[ Enum.GetValues ( typeof ( enumBattle ) ).Length ];
	public cAudioSFX_NewData[] mSFX_Item = new cAudioSFX_NewData[ Enum.GetValues ( typeof ( enumItem ) ).Length ];
	public cAudioSFX_NewData[] mSFX_MapObject = new cAudioSFX_NewData[ Enum.GetValues ( typeof ( enumMapObject ) ).Length ];
	public cAudioSFX_NewData[] mSFX_MainMenu = new cAudioSFX_NewData[ Enum.GetValues ( typeof ( enumMainMenu ) ).Length ];
	public cAudioSFX_NewData[] mSFX_Bullets = new cAudioSFX_NewData[ Enum.GetValues ( typeof ( enumBullets ) ).Length ];
	public cAudioSFX_NewData[] mSFX_CardGame = new cAudioSFX_NewData[ Enum.GetValues ( typeof ( enumCardGame ) ).Length ];
	public cAudioSFX_NewData[] mSFX_Juice = new cAudioSFX_NewData[ Enum.GetValues ( typeof ( enumJuice ) ).Length ];
	public cAudioSFX_NewData[] mSFX_Misc = new cAudioSFX_NewData[ Enum.GetValues ( typeof ( enumMisc ) ).Length ];



	/// <summary>
	/// Each category enum starts with NONE = 0, and every later member takes its position as its
	/// value. Inserting or removing a member in the middle shifts the values after it, so each
	/// later value then points at a different array slot.
	/// </summary>
	public enum enumGUI
	{
		NONE = 0 ,

		Button_GenericClick,
		Button_Submit,
		Button_Cancel,
		Button_PageTurn,
		Button_SaveGame,
		Button_DisabledButton,
		DragDrop_Activte,
		GUINav_Move,
		GUI_LevelComplete,
		GUI_OutfitCustomize,
		GUI_UFOCustomize,
	}



	public enum enumEntity
	{
		NONE = 0 ,

		Player_Jump,
		Player_Pain,
		Player_Die,
		Player_LevelUp,
		Player_Footstep_Simple,
		Enemy_Pain,
		Enemy_Die,
		Boss_Die_Request,
		Boss_Die_Final,
		mount_Boost,
		Player_AllPlayersDead,
		entity_Summon,
		sBossHit,
	}



	public enum enumBattle
	{
		NONE = 0 ,

		Pre_Start ,
		Start ,
		Win ,
		Close
	}



	/// <summary>
	/// The blank lines only group members; values still run on without gaps. NONE plus nineteen
	/// members gives mSFX_CardGame a length of 20.
	/// </summary>
	public enum enumCardGame
	{
		NONE = 0 ,

		sCard_SetupNewGame ,
		sCard_StartGame ,
		sCard_ChangeTurn ,
		sCard_TurnDecider_Show ,
		sCard_TurnDecider_Spin ,
		sCard_TurnDecider_SpinFinal ,
		sCard_TurnDecider_Finished ,

		sCard_ChooseSlot ,
		sCard_PlaceMultiple ,
		sCard_ChooseSlot_Error ,
		sCard_LostBattleFromSideButDidntFlip ,
		sCard_Move ,

		sCard_Selected ,
		sCard_AboutToBattle ,
		sCard_Flip ,
		sCard_TakeCard ,
		sCard_LoseCard ,
		sCard_WinGame ,
		sCard_LoseGame ,
	}



	/// <summary>
	/// The reserved members fill slots 4 to 13, so members added after them keep stable indices.
	/// </summary>
	public enum enumItem
	{
		NONE = 0 ,

		Item_Equip ,
		Item_Unequip ,
		Item_CannotUse ,

		Item_RESERVED_00 ,
		Item_RESERVED_01 ,
		Item_RESERVED_02 ,
		Item_RESERVED_03 ,
		Item_RESERVED_04 ,
		Item_RESERVED_05 ,
		Item_RESERVED_06 ,
		Item_RESERVED_07 ,
		Item_RESERVED_08 ,
		Item_RESERVED_09 ,
	}



	/// <summary>
	/// NONE plus one member gives mSFX_Juice a length of 2.
	/// </summary>
	public enum enumJuice
	{
		NONE = 0 ,

		Juice_Test ,
	}



	public enum enumMapObject
	{
		NONE = 0 ,

		mo_UFO_Start ,
		mo_UFO_Shutdown ,
		mo_CoinCollect ,
		mo_UFODock ,
		mo_Portal ,
		mo_Chest ,
		mo_BundropCageOpen ,
		mo_BundropRescue ,
		mo_HealthPickup ,
		mo_ButtonPressed_Normal ,
		mo_ButtonPressed_Small ,

		mo_ButtonPressed_Pressure_Success ,
		mo_ButtonPressed_Pressure_Error ,
		mo_ButtonPressed_Pressure_Leave ,


		mo_BreakableWall_Hit , 
		mo_BreakableWall_Destroy , 

		mo_Beam_Start  , 
		mo_Beam_Looping , 
		mo_Beam_End,

		mo_Padlock_L,
		mo_Padlock_R,
		mo_Padlock_Open,

		mo_Portal_CantGoIn,
		mo_Chest_CantOpen,

		mo_TreeDoorUnlock,

		mo_DoorOpen,

		mo_GlopPortal,
		mo_PinkyPandaCup_Complete,
		mo_PinkyPandaCup_Splash,


		mo_Flipper,
		mo_ButtonPress,
		mo_ButtonPress_Deactivated,


		mo_MapBubbleHit,


		mo_RiftDestroy,


		mo_TV_Change,
		mo_RotatorButton,
		mo_AreaReveal,
	}



	public enum enumMainMenu
	{
		NONE = 0 ,

		PressStart ,
		EnterGame
	}



	/// <summary>
	/// This enum also indexes the continuous ambience table built by cAudioAmbienceManagerTQ.
	/// There, Dungeon_Ambience is 3 and sWaterDrip is 4.
	/// </summary>
	public enum enumMisc
	{
		NONE = 0 ,

		SlowMo_Start ,
		SlowMo_End ,
		Dungeon_Ambience ,


		sWaterDrip,
	}



	/// <summary>
	/// Numbers inside names do not set values. ms_00_NervousBlob, ms_00_BlobSweetie,
	/// ms_00_BlobStitchy and ms_00_HideyBlob each get a distinct value from their position in the
	/// list. The _ALT and _01/_02 members likewise take their own slots.
	/// </summary>
	public enum enumBullets
	{
		NONE = 0 ,

		ms_Shoot ,
		ms_Turret ,


		ms_PlayerBullet_00 ,
		ms_PlayerBullet_01 ,
		ms_PlayerBullet_02 ,
		ms_PlayerBullet_03 ,
		ms_PlayerBullet_04 ,
		ms_PlayerBullet_05 ,
		ms_PlayerBullet_06 ,
		ms_PlayerBullet_07 ,
		ms_PlayerBullet_08 ,
		ms_PlayerBullet_09 ,
		ms_PlayerBullet_10 ,
		ms_PlayerBullet_11 ,
		ms_PlayerBullet_12 ,
		ms_PlayerBullet_13 ,
		ms_PlayerBullet_14 ,
		ms_PlayerBullet_15 ,


		ms_Boss_Keeper_GreenBolt ,
		ms_Boss_Keeper_GreenBolt_Pre ,
		ms_Boss_Keeper_Portal ,
		ms_Boss_Keeper_Shoot ,


		ms_00_NervousBlob,
		ms_01_BlobLeafy,
		ms_02_BlobStilty,
		ms_03_FlutterBlob,
		ms_04_AppleHead,
		ms_05_BlobSplodey,
		ms_06_Chomper,
		ms_07_BlobFlora,
		ms_08_OrangeHead,
		ms_09_Arcona,
		ms_10_AngryChomper,
		ms_11_ArmouredBlob,
		ms_12_EvilArcona,
		ms_13_FloralShroomy,
		ms_14_MischievousCloud,
		ms_18_StarryBlob,


		ms_00_BlobSweetie,
		ms_02_BlobSpongey,
		ms_03_BlobDoughy,
		ms_04_BlobDizzy,
		ms_06_MintMelty,
		ms_07_StrawbMelty,
		ms_08_BlobFrosty,
		ms_09_BlobFrosto,
		ms_11_SourGlider,
		ms_12_AcidGlider,
		ms_14_MintShooter,
		ms_16_DonutSwirl,
		ms_18_GooeyGumball,
		ms_22_CandyBat,
		ms_23_BitterBat,
		ms_24_Kakku,


		ms_00_BlobStitchy,
		ms_01_BlobPatchy,
		ms_02_BlobSpikey,
		ms_02_BlobSpikey_ALT,
		ms_04_BlobSpore,
		ms_05_ShadowBlob,
		ms_06_PumpkinThief,
		ms_08_EyeballBat,
		ms_09_BlobBatty,
		ms_10_Igni,
		ms_12_NightmareBat,
		ms_13_Banshee,
		ms_14_GhostieBoo,
		ms_16_Watcher,
		ms_17_Smiley,
		ms_18_ArmouredSmiley,
		ms_19_LostSoul,
		ms_19_LostSoul_ALT,
		ms_20_HauntedSoul,


		ms_00_HideyBlob,
		ms_01_BrewBlob,
		ms_02_ToxicBrewBlob,
		ms_03_CandleKeeper,
		ms_04_Wikk,
		ms_04_Wikk_01,
		ms_04_Wikk_02,
		ms_06_LostNotes,
		ms_08_Gargie,
		ms_10_ScientistBlob,
		ms_10_ScientistBlob_01,
		ms_12_BlobKnight,
		ms_13_BlobWarrior,
		ms_13_BlobWarrior_01,
		ms_14_Captor,
		ms_16_Bloboflauge,
		ms_16_Bloboflauge_01,
		ms_17_Experiment,
		ms_18_Experiment,
		ms_19_Experiment,
		ms_20_GhostKight,
		ms_21_GhastlyKnight,
		ms_22_BlobOfTime,
		ms_24_RobotGuard,
		ms_24_RobotGuard_01,
		ms_26_MechaBat,
		ms_27_MechaBlob,
		ms_27_MechaBlob_01,
		ms_28_Wacky,


		ms_00_CrystalBlob,
		ms_01_CosmicBlob,
		ms_02_TeraHead,
		ms_03_AncientShroomy,
		ms_05_WaterWizard,
		ms_06_KingClam,
		ms_07_Crystotl,
		ms_10_RubyGuard,
		ms_11_CrystalBat,
		ms_12_PowerfulCrystotl,
		ms_13_BubbleHunter,
		ms_14_BubbleTheif,


		/// <summary>
		/// The boss members continue the same numbering after the enemy groups, so adding an enemy
		/// member above them shifts every boss value.
		/// </summary>
		_BIGBOSS_1_1_a,
		_BIGBOSS_1_1_b,

		_BIGBOSS_1_2_b,

		_BIGBOSS_1_3_a,
		_BIGBOSS_1_3_b,

		_BIGBOSS_2_1_a,
		_BIGBOSS_2_1_b,

		_BIGBOSS_2_2_a,
		_BIGBOSS_2_2_b,

		_BIGBOSS_2_3_a,
		_BIGBOSS_2_3_b,
		_BIGBOSS_2_3_c,

		_BIGBOSS_3_1_a,
		_BIGBOSS_3_1_b,
		_BIGBOSS_3_1_c,
		_BIGBOSS_3_1_d,
		_BIGBOSS_3_2_a,

		_BIGBOSS_3_2_b,
		_BIGBOSS_3_2_c,
		_BIGBOSS_3_3_a,
		_BIGBOSS_3_3_b,
		_BIGBOSS_3_3_c,

		_BIGBOSS_4_1_a,
		_BIGBOSS_4_1_b,
		_BIGBOSS_4_1_c,
		_BIGBOSS_4_2_a,
		_BIGBOSS_4_2_b,

		_BIGBOSS_4_2_c,
		_BIGBOSS_4_3_a,
		_BIGBOSS_4_3_b,
		_BIGBOSS_4_3_c,

		_BIGBOSS_5_1_a,
		_BIGBOSS_5_1_b,
		_BIGBOSS_5_1_c,

		_BIGBOSS_5_2_a,
		_BIGBOSS_5_2_b,
		_BIGBOSS_5_2_c,
		_BIGBOSS_5_2_d,
		_BIGBOSS_5_2_e,
		_BIGBOSS_5_3_a,
		_BIGBOSS_5_3_b,
		_BIGBOSS_5_4_a,

		_BIGBOSS_5_4_b,
		_BIGBOSS_5_4_c,
		_BIGBOSS_5_4_d,

		_BIGBOSS_Uzzu_a,
		_BIGBOSS_Uzzu_b,
		_BIGBOSS_Uzzu_c,
		_BIGBOSS_Uzzu_d,
		_BIGBOSS_Uzzu_e,
	}

}
