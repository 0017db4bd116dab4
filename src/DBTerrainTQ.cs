/*
 * Holds the game's terrain table as public static cTerrainData fields, grouped by ground, water,
 * foliage, floor, wall, bridge and mountain kinds, and provides one component instance that
 * registers itself as the shared DBTerrain instance. Awake keeps a single instance alive across
 * scene loads and destroys any later copy. loadDatabase sizes the base table through
 * DBTerrain.setArraySize, builds the render order and logs the resulting total. The cr helpers
 * forward to DBTerrain.cr, passing a field by reference so the base method can fill the slot a
 * caller names.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

/*
 * This file is considered to be the World's data. It tells the world how it's tile's work.
 * You can use this to control whether player's can walk on tiles, if encounters can occur on tiles, 
 * and gives you a database for the world's tiles.
 */
public class DBTerrainTQ : DBTerrain {

	//==========================================================================DATABASE
	//Assign new bitmap data to these - grass
	//Bitmap data is used both for sprites and minimap images.
	public static cTerrainData rEmptyMap;

	//Grass
	public static cTerrainData rGrass;
	/// <summary>
	/// Like every field in this table, these are static, so any script reads them through the class
	/// name without holding the component, and each is null until something assigns it.
	/// </summary>
	public static cTerrainData rGrassMed;
	public static cTerrainData rGrassTall;
	public static cTerrainData rGrassToGrassYellow;
	public static cTerrainData rGrassYellow;
	public static cTerrainData rGrassMedYellow;
	public static cTerrainData rGrassTallYellow;
	public static cTerrainData rGrassToGrassRed;
	public static cTerrainData rGrassRed;
	public static cTerrainData rGrassMedRed;
	public static cTerrainData rGrassTallRed;
	public static cTerrainData rGrassToDirt1;
	public static cTerrainData rGrassToDirt2;
	
	//Dirt and stone
	public static cTerrainData rDirt;
	public static cTerrainData rDirtDark;
	public static cTerrainData rDirtSuperDark;
	public static cTerrainData rGrassToPath;
	public static cTerrainData rPath;
	public static cTerrainData rDirtToStones;
	public static cTerrainData rGrassToStones;
	public static cTerrainData rStones;
	public static cTerrainData rStonesToMountain;
	public static cTerrainData rMountainSmall;	
	public static cTerrainData rMountainLarge;
	
	//Water
	public static cTerrainData rWater;
	public static cTerrainData rGrassToWater1;
	public static cTerrainData rGrassToWater2;
	public static cTerrainData rDirtToWater;
	public static cTerrainData rSandToWater1;
	public static cTerrainData rSandToWater2;
	
	//Foliage/Forest/Poison/Spring/Sand
	public static cTerrainData rGrassToFoliage;
	public static cTerrainData rFoliage;
	public static cTerrainData rFoliageToForest;
	public static cTerrainData rForest;
	public static cTerrainData rForestImpassible;
	public static cTerrainData rDirtDarkToPoison;
	public static cTerrainData rPoison;
	public static cTerrainData rPoisonThick;
	public static cTerrainData rGrassToSpring;
	public static cTerrainData rSpring;
	public static cTerrainData rDirtToSand1;
	public static cTerrainData rDirtToSand2;
	public static cTerrainData rSand;
	public static cTerrainData rSandDark;
	public static cTerrainData rSandPath;
	
	//Soil/Blood
	public static cTerrainData rSoil;
	public static cTerrainData rDirtDarkToBlood;
	public static cTerrainData rBlood;
	public static cTerrainData rBloodDeep;
	
	//Lava
	public static cTerrainData rDirtSuperDarkToLava;
	public static cTerrainData rLava;
	public static cTerrainData rLavaDeep;

	//Snow
	public static cTerrainData rGrassToSnow1;
	public static cTerrainData rGrassToSnow2;
	
	public static cTerrainData rSnow;
	public static cTerrainData rSnowDeep;
	public static cTerrainData rSnowToIce;
	public static cTerrainData rIce;
	
	/// <summary>
	/// Floor families use one field per numbered variant, for example rFloorWood1 to rFloorWood6,
	/// so each variant is a separate slot rather than an index into a shared array, and adding a
	/// variant means adding a field.
	/// </summary>
	public static cTerrainData rMagicalCaveFloor1;
	public static cTerrainData rMagicalCaveFloor2;
	
	public static cTerrainData rFloorWood1;
	public static cTerrainData rFloorWood2;
	public static cTerrainData rFloorWood3;
	public static cTerrainData rFloorWood4;
	public static cTerrainData rFloorWood5;
	public static cTerrainData rFloorWood6;

	public static cTerrainData rFloorWoodroken1;
	public static cTerrainData rFloorWoodroken2;
	public static cTerrainData rFloorWoodroken3;
	public static cTerrainData rFloorWoodroken4;
	public static cTerrainData rFloorWoodroken5;
	public static cTerrainData rFloorWoodroken6;

	public static cTerrainData rFloorTiled1;
	public static cTerrainData rFloorTiled2;
	public static cTerrainData rFloorTiled3;
	public static cTerrainData rFloorTiled4;
	public static cTerrainData rFloorTiled5;
	public static cTerrainData rFloorTiled6;

	public static cTerrainData rFloorTiledBroken1;
	public static cTerrainData rFloorTiledBroken2;
	public static cTerrainData rFloorTiledBroken3;
	public static cTerrainData rFloorTiledBroken4;
	public static cTerrainData rFloorTiledBroken5;
	public static cTerrainData rFloorTiledBroken6;

	public static cTerrainData rFloorPathPosh1;
	public static cTerrainData rFloorPathPosh2;
	public static cTerrainData rFloorPathPosh3;
	public static cTerrainData rFloorPathPosh4;


	public static cTerrainData rFloorPathPoshBroken1;
	public static cTerrainData rFloorPathPoshBroken2;
	public static cTerrainData rFloorPathPoshBroken3;
	public static cTerrainData rFloorPathPoshBroken4;





	/// <summary>
	/// Wall families follow the same pattern: each numbered, Broken, Mossy, Bloody or Snowwy
	/// variant is its own static slot.
	/// </summary>
	public static cTerrainData rWallBrick1;
	public static cTerrainData rWallBrick2;
	public static cTerrainData rWallBrick3;
	public static cTerrainData rWallBrick4;
	public static cTerrainData rWallBrick5;
	public static cTerrainData rWallBrick6;
	public static cTerrainData rWallBrick7;

	public static cTerrainData rWallBrickBroken1;
	public static cTerrainData rWallBrickBroken2;
	public static cTerrainData rWallBrickBroken3;
	public static cTerrainData rWallBrickBroken4;
	public static cTerrainData rWallBrickBroken5;
	public static cTerrainData rWallBrickBroken6;
	public static cTerrainData rWallBrickBroken7;

	public static cTerrainData rWallBrickMossy1;
	public static cTerrainData rWallBrickMossy2;

	public static cTerrainData rWallBrickBloody1;
	public static cTerrainData rWallBrickBloody2;

	public static cTerrainData rWallBrickSnowwy1;
	public static cTerrainData rWallBrickSnowwy2;
	public static cTerrainData rWallBrickSnowwy3;
	public static cTerrainData rWallBrickSnowwy4;


	public static cTerrainData rWallWooden1;
	public static cTerrainData rWallWooden2;
	public static cTerrainData rWallWooden3;

	public static cTerrainData rWallWoodenBroken1;
	public static cTerrainData rWallWoodenBroken2;
	public static cTerrainData rWallWoodenBroken3;



	public static cTerrainData rWallBrickRough1;
	public static cTerrainData rWallBrickRough2;
	public static cTerrainData rWallBrickRough3;
	public static cTerrainData rWallBrickRough4;
	public static cTerrainData rWallBrickRough5;
	public static cTerrainData rWallBrickRough6;
	
	public static cTerrainData rWallBrickRoughBroken1;
	public static cTerrainData rWallBrickRoughBroken2;
	public static cTerrainData rWallBrickRoughBroken3;
	public static cTerrainData rWallBrickRoughBroken4;
	public static cTerrainData rWallBrickRoughBroken5;
	public static cTerrainData rWallBrickRoughBroken6;

	public static cTerrainData rWallBrickRoughMossy1;
	public static cTerrainData rWallBrickRoughMossy2;


	public static cTerrainData rWallCave1;
	public static cTerrainData rWallCave2;
	public static cTerrainData rWallCave3;
	public static cTerrainData rWallCave4;
	public static cTerrainData rWallCave5;
	
	public static cTerrainData rWallCaveBroken1;
	public static cTerrainData rWallCaveBroken2;
	public static cTerrainData rWallCaveBroken3;
	public static cTerrainData rWallCaveBroken4;
	public static cTerrainData rWallCaveBroken5;
	
	public static cTerrainData rWallCaveMossy;
	public static cTerrainData rWallCaveBloody;
	public static cTerrainData rWallCaveSnowwy;
	public static cTerrainData rWallCaveBrokenMossy;


	public static cTerrainData rWallMagical1;
	public static cTerrainData rWallMagical2;
	public static cTerrainData rWallMagical3;


	public static cTerrainData rWallDesertStone1;
	public static cTerrainData rWallDesertStone2;




	/// <summary>
	/// Bridges, pits and the rocky cave floor are single entries with no numbered variants.
	/// </summary>
	public static cTerrainData rBridgeHorizontal;
	public static cTerrainData rBridgeVertical;
	public static cTerrainData rPit;
	public static cTerrainData rPitSpikes;
	public static cTerrainData rCaveRocksFloor;


	public static cTerrainData rFloorStone1;
	public static cTerrainData rFloorStone2;
	public static cTerrainData rFloorStone3;
	public static cTerrainData rFloorStone4;
	public static cTerrainData rFloorStone5;

	public static cTerrainData rFloorStoneFramed1;
	public static cTerrainData rFloorStoneFramed2;
	public static cTerrainData rFloorStoneFramed3;
	public static cTerrainData rFloorStoneFramed4;
	public static cTerrainData rFloorStoneFramed5;

	public static cTerrainData rFloorStoneGreenTinge;
	public static cTerrainData rFloorStoneGreenTingeOtherCol;


	/// <summary>
	/// The snow, desert, Sinrock and lava mountains are fields separate from rMountainSmall and
	/// rMountainLarge, so each is a slot of its own.
	/// </summary>
	public static cTerrainData rStonesToMountainSnow;
	public static cTerrainData rMountainSmallSnow;	
	public static cTerrainData rMountainLargeSnow;

	public static cTerrainData rStonesToMountainDesert;
	public static cTerrainData rMountainSmallDesert;
	public static cTerrainData rMountainLargeDesert;

	public static cTerrainData rMountainLargeSinrock;

	public static cTerrainData rMountainLargeLava;


	/// <summary>
	/// Unity calls Awake when the component loads. The first instance registers itself as
	/// DBTerrain.mInstance and is kept through scene changes by DontDestroyOnLoad. Any later copy
	/// finds the instance already set, destroys only this component (not its GameObject) and
	/// returns before it can overwrite the registration.
	/// </summary>
	public void Awake () {
		if (DBTerrainTQ.mInstance != null) {
			Destroy (this);
			return;
		}
		DBTerrain.mInstance = this;
		DontDestroyOnLoad (this);
	}
	
	//create database of regions
	public override void loadDatabase() {
		// These two grey tints are given as float components in the 0 to 1 range, while the cColor
		// calls below pass whole-number components up to 255 after a true flag.
		cColor colourGround1 = new cColor(0.85f,0.85f,0.85f,1.0f);
		cColor colourGround2 = new cColor(0.70f,0.70f,0.70f,1.0f);

		cColor colourPath = new cColor(true,217,205,161,255);
		cColor colourPathDark = new cColor(true,209,175,175,255);
		cColor colourPathSuperDark= new cColor(true,217,205,161,255);

		cColor colourPathYellowy = new cColor(true,232,230,204,255);
		cColor colourPathReddy = new cColor(true,209,175,175,255);
		cColor colourPalePathReddy = new cColor(true,225,215,215,255);

		cColor colourPathSpringBlue = new cColor(true,175,175,209,255);
		cColor colourPathUndeadGreen = new cColor(true,175,209,175,255);
		cColor colourPathCurseyPurply = new cColor(true,175,146,204,255);

		// The table is sized before the render-order step runs, and the log then reports whatever
		// DBTerrain.mTotal holds after both calls.
		DBTerrain.setArraySize (1);
		initDatabase_CreateRenderOrder ();

		cUtil.log("Database terrain TQ loaded! Total=" + DBTerrain.mTotal.ToString());
	}

	private static void renderOrder_AddGroup (ref int baseIndexIn, cTerrainData startInclusive, cTerrainData endInclusive) {
	}

	private static void initDatabase_CreateRenderOrder () {
	}

	//==========================================================================USEFUL FUNCTIONS: you won't normally need to use these.
	// You only need to use these if you're creating instances.
	public cTerrainData cr(ref cTerrainData refIn, string spriteNameIn="", int baseTypeIn = 0, int subTypeIn = 0) {
		// This instance overload forwards all four arguments to DBTerrain.cr. refIn is passed by
		// reference so the base method can assign the caller's static field, and a caller that
		// omits the other arguments gets an empty sprite name and a base and sub type of 0.
		return DBTerrain.cr (ref refIn, spriteNameIn, baseTypeIn, subTypeIn);
	}
	
	//colours
	public static cTerrainData cr (ref cTerrainData refIn, cTerrainData copyFrom, cColor colIn) {
		// This static overload makes a colour variant. It forwards to DBTerrain.cr with an
		// existing entry to copy from and the cColor to apply, again passing the target field by
		// reference.
		return DBTerrain.cr (ref refIn, copyFrom, colIn);
	}
}
