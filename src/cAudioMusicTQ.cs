/*
 * Game-specific music setup. Static clip groups are created when the class loads, and init later
 * fills each one with a single named track and weight. Most groups also get one of the two
 * atmosphere groups as a gap filler together with a count. mHasBeenInit makes every call after the
 * first do nothing.
 */
using UnityEngine;




public class cAudioMusicTQ : cAudioMusic
{



	#region InitialLoad

	/// <summary>
	/// These groups exist as empty objects before init runs; init only configures them.
	/// </summary>
	public static cAudioClipGroup mMusic_Title = new cAudioClipGroup();
	public static  cAudioClipGroup mMusic_Death = new cAudioClipGroup();
	public static  cAudioClipGroup mMusic_Boss = new cAudioClipGroup();
	public static  cAudioClipGroup mMusic_Card = new cAudioClipGroup();
	public static  cAudioClipGroup mMusic_Snow = new cAudioClipGroup();
	public static  cAudioClipGroup mMusic_AboveGroundDungeon = new cAudioClipGroup();
	public static  cAudioClipGroup mMusic_Overworld = new cAudioClipGroup();
	public static  cAudioClipGroup mMusic_Dungeon = new cAudioClipGroup();
	public static  cAudioClipGroup mMusic_Overworld_Atmos = new cAudioClipGroup();
	public static  cAudioClipGroup mMusic_Dungeon_Atmos = new cAudioClipGroup();

	#endregion

	#region Context
	/// <summary>
	/// The settlement groups are all configured the same way: size 1, the overworld atmosphere
	/// group as gap filler with 2, and one track.
	/// </summary>
	public static cAudioClipGroup rSettlement_Ashwick = new cAudioClipGroup();
	public static cAudioClipGroup rSettlement_Firlun = new cAudioClipGroup();
	public static cAudioClipGroup rSettlement_Elmson = new cAudioClipGroup();
	public static cAudioClipGroup rSettlement_Rhunden = new cAudioClipGroup();
	public static cAudioClipGroup rSettlement_Holdune = new cAudioClipGroup();
	public static cAudioClipGroup rSettlement_LorwyckCastle = new cAudioClipGroup();
	#endregion

	#region SpecificAreas
	public static cAudioClipGroup mMusic_Magus = new cAudioClipGroup();
	#endregion



	/// <summary>
	/// Declared with new, so it hides rather than overrides the base static init. A call made
	/// through the cAudioMusic type runs the base method, not this one.
	/// </summary>
	public static new void init()
	{

		//guard
		if ( mHasBeenInit )
			return;
		// The flag is set before any group is configured.
		mHasBeenInit = true;

		#region AshwickPart
		// music_SetSize returns a group on which music_SetGapFillerMusic is then called, so the
		// calls can be chained.
		rSettlement_Ashwick.music_SetSize(1).music_SetGapFillerMusic( mMusic_Overworld_Atmos , 2);
		rSettlement_Ashwick.music_Add("01_Town_Ashwick_Town04" , 1f);
		#endregion

		rSettlement_Firlun.music_SetSize(1).music_SetGapFillerMusic( mMusic_Overworld_Atmos , 2);
		rSettlement_Firlun.music_Add("14_Town-02-003" , 1f);

		rSettlement_Elmson.music_SetSize(1).music_SetGapFillerMusic( mMusic_Overworld_Atmos , 2);
		rSettlement_Elmson.music_Add("40_TownDead" , 1f);

		rSettlement_Rhunden.music_SetSize(1).music_SetGapFillerMusic( mMusic_Overworld_Atmos , 2);
		rSettlement_Rhunden.music_Add("13_Town_01" , 1f);

		rSettlement_Holdune.music_SetSize(1).music_SetGapFillerMusic( mMusic_Overworld_Atmos , 2);
		rSettlement_Holdune.music_Add("12_Town_00_007harp" , 1f);

		rSettlement_LorwyckCastle.music_SetSize(1).music_SetGapFillerMusic( mMusic_Overworld_Atmos , 2);
		rSettlement_LorwyckCastle.music_Add("15_Town03_Lorwyck" , 1f);

		mMusic_Title.music_SetSize(1).music_SetGapFillerMusic( mMusic_Overworld_Atmos , 1);
		mMusic_Title.music_Add("00_MainTheme" , 1f);

		// Death and Boss are the only track groups given no gap filler.
		mMusic_Death.music_SetSize(1);
		mMusic_Death.music_Add("Death" , 1f);

		mMusic_Boss.music_SetSize(1);
		mMusic_Boss.music_Add("21_Boss" , 1f);

		mMusic_Magus.music_SetSize(1).music_SetGapFillerMusic( mMusic_Dungeon_Atmos , 1);
		mMusic_Magus.music_Add("22_Magus" , 1f);

		mMusic_Card.music_SetSize(1).music_SetGapFillerMusic( mMusic_Overworld_Atmos , 1);
		// The weight evaluates to 0.8, lower than the 1 used by every other group.
		mMusic_Card.music_Add("16_Card_00" , 1f - .2f);

		mMusic_Snow.music_SetSize(1).music_SetGapFillerMusic( mMusic_Overworld_Atmos , 1);
		mMusic_Snow.music_Add("18_Snow_00_track011" , 1f);

		mMusic_AboveGroundDungeon.music_SetSize(1).music_SetGapFillerMusic( mMusic_Overworld_Atmos , 1);
		mMusic_AboveGroundDungeon.music_Add("23_AboveGroundDungeon" , 1f);

		mMusic_Overworld.music_SetSize(1).music_SetGapFillerMusic( mMusic_Overworld_Atmos , 1);
		mMusic_Overworld.music_Add("02_Travel_00_001b" , 1f);

		// Dungeon uses the dungeon atmosphere group with 2. The other dungeon-atmosphere user,
		// Magus, passes 1.
		mMusic_Dungeon.music_SetSize(1).music_SetGapFillerMusic( mMusic_Dungeon_Atmos , 2);
		mMusic_Dungeon.music_Add("24_Dung_00_9d3_005" , 1f);

		// The atmosphere groups are filled last, but the groups configured above already hold
		// references to these same static objects, so those references point at the filled groups.
		mMusic_Overworld_Atmos.music_SetSize(1);
		mMusic_Overworld_Atmos.music_Add("33_Atmos_00-001" , 1f);

		mMusic_Dungeon_Atmos.music_SetSize(1);
		mMusic_Dungeon_Atmos.music_Add("DungAtmos_00" , 1f);

	}


}
