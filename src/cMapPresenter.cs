/*
 * Builds and drives the on-screen map: init sizes a fixed grid of presenter tiles to the screen
 * once, and sync_Main re-skins that grid from the map tiles around the camera while spawning or
 * releasing pooled entities, map objects, map items and shadows. Callers move the camera and call
 * sync_FromCameraMovement, which runs a full sync if sync_Request was called, or a cheaper sync
 * with deferred entity spawning when the camera crossed into another tile. Awake must run before
 * init, because init reads the singleton instance to find its layer nodes. All state is static and
 * shared through the mSync_LastSynced fields that the scope checks and spawn loops read.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cMapPresenter : MonoBehaviour
{
	//static
	public static bool mHasBeenInited = false;
	/// <summary>
	/// Screen-relative grid of reused tile renderers, indexed [column, row]; index 0,0 is the
	/// top-left tile and the midpoint indices sit on the camera tile.
	/// </summary>
	public static cMapPresenterTile[,] mMapPresenterTile = null;
	/// <summary>
	/// Set by the first Awake; init and setActive work on this object.
	/// </summary>
	static public GameObject mGameObjectInstance = null; //this script's instance //DONTDELETEDONMAPCHANGE
	static public int mTilesOnShowX;
	static public int mTilesOnShowY;
	/// <summary>
	/// Index of the centre column and row; the tile counts are odd, so for 25 columns the midpoint
	/// is 12, leaving 12 tiles on each side.
	/// </summary>
	static public int mTilesOnShowMidpointX;
	static public int mTilesOnShowMidpointY;
	//
	static public Transform mParentNode_Terrain = null;
	public static Transform mParentNode_WallShadows = null;
	public static Transform mParentNode_MapObject = null;
	public static Transform mParentNode_Entity = null;
	static public Transform mParentNode_LOSShadows = null;
	static public Transform mParentNode_MapItem = null;
	static public Transform mParentNode_MapText = null;
	public static Transform mParentNode_Ambience = null;
	public static Transform mParentNode_Status = null;
	//sync
	public static bool mSync_Requested;
	/// <summary>
	/// Camera tile recorded by the last sync_Main; sync_FromCameraMovement compares against it to
	/// detect a tile change and passes it to terrain_CopyTerrainVariationsFromCameraMovement as the
	/// old position.
	/// </summary>
	public static int mSync_LastSyncedCameraTileX;
	public static int mSync_LastSyncedCameraTileY;
	/// <summary>
	/// Inclusive map-tile bounds of the grid at the last sync: camera tile x 50 with 25 columns
	/// gives 38 to 62.
	/// </summary>
	public static int mSync_LastSyncedCameraTile_MinX;
	public static int mSync_LastSyncedCameraTile_MaxX;
	public static int mSync_LastSyncedCameraTile_MinY;
	public static int mSync_LastSyncedCameraTile_MaxY;
	//
	public static void init()
	{
		// Runs once; later calls return at once, so the grid keeps its first size.
		if (mHasBeenInited)
		{
			return;
		}
		//
		cMapPresenter.mHasBeenInited = true;
		// Layer roots are looked up by child name under the singleton; Terrain becomes the parent
		// of every presenter tile and is moved on each sync.
		cMapPresenter.mParentNode_Terrain = cMapPresenter.mGameObjectInstance.transform.Find("Terrain");
		cMapPresenter.mParentNode_WallShadows = cMapPresenter.mGameObjectInstance.transform.Find("WallShadows");
		cMapPresenter.mParentNode_MapObject = cMapPresenter.mGameObjectInstance.transform.Find("MapObject");
		cMapPresenter.mParentNode_Entity = cMapPresenter.mGameObjectInstance.transform.Find("Entity");
		cMapPresenter.mParentNode_LOSShadows = cMapPresenter.mGameObjectInstance.transform.Find("LOSShadows");
		cMapPresenter.mParentNode_MapItem = cMapPresenter.mGameObjectInstance.transform.Find("MapItem");
		cMapPresenter.mParentNode_MapText = cMapPresenter.mGameObjectInstance.transform.Find("MapText");
		cMapPresenter.mParentNode_Ambience = cMapPresenter.mGameObjectInstance.transform.Find("Ambience");
		cMapPresenter.mParentNode_Status = cMapPresenter.mGameObjectInstance.transform.Find("Status");
		//
		cGameSettings.DONTDESTROYTRANSFORM_MAPHPBAR = cMapPresenter.mParentNode_MapText;
		SpriteRenderer lSpriteRenderer = cSpawnManager.mPrefab_MapTile.GetComponent<SpriteRenderer>();
		// World tile size comes from the map tile prefab's sprite bounds, so every size derived
		// below scales with that sprite.
		cGameSettings.UNITY_TILEW = lSpriteRenderer.bounds.size.x;
		cGameSettings.UNITY_TILEH = lSpriteRenderer.bounds.size.y;
		cGameSettings.UNITY_TILEWHALF = cGameSettings.UNITY_TILEW * 0.5f;
		cGameSettings.UNITY_TILEHHALF = cGameSettings.UNITY_TILEH * 0.5f;
													   //
		cGameSettings.UNITY_PIXELW = cGameSettings.UNITY_TILEW / 12f;
		cGameSettings.UNITY_PIXELH = cGameSettings.UNITY_TILEH / 12f;
		cGameSettings.ENTITY_AUTOMOVE_DISTANCECHECK = cGameSettings.UNITY_PIXELW * 1.5f;
		//
		cMapPresenter.mTilesOnShowY= 14;
		cMapPresenter.mTilesOnShowX = (int)(11f * (cUtil.mUnityW / cUtil.mUnityH)) + 5;
		// If the starting count would not cover the screen width, the count becomes the whole
		// tiles that fit plus 2, so partial tiles at both edges are still drawn.
		if (((float)cMapPresenter.mTilesOnShowX * cGameSettings.UNITY_TILEW) <= cUtil.mUnityW) // then use another size
		{
			cMapPresenter.mTilesOnShowX = ((int)(cUtil.mUnityW / cGameSettings.UNITY_TILEW)) + 2;
		}
		if (((float)cMapPresenter.mTilesOnShowY * cGameSettings.UNITY_TILEH) <= cUtil.mUnityH) // then use another size
		{
			cMapPresenter.mTilesOnShowY = ((int)(cUtil.mUnityH / cGameSettings.UNITY_TILEH)) + 2;
		}
		
		// Counts are forced odd so a single middle tile exists with equal tiles on each side: 24
		// columns become 25 and 14 rows become 15.
		if ((cMapPresenter.mTilesOnShowX % 2) == 0)
		{
			cMapPresenter.mTilesOnShowX += 1;
		}
		if ((cMapPresenter.mTilesOnShowY % 2) == 0)
		{
			cMapPresenter.mTilesOnShowY += 1;
		}
		cMapPresenter.mTilesOnShowMidpointX = cMapPresenter.mTilesOnShowX / 2;
		cMapPresenter.mTilesOnShowMidpointY = cMapPresenter.mTilesOnShowY / 2;
		//
		float lSizeX = (int)((float)cMapPresenter.mTilesOnShowX * 0.5f) * cGameSettings.UNITY_TILEW;
		float lSizeY = (int)((float)cMapPresenter.mTilesOnShowY * 0.5f) * cGameSettings.UNITY_TILEH;
		// The grid is allocated and filled only here; sync_Main re-skins these tiles rather than
		// spawning new ones.
		cMapPresenter.mMapPresenterTile = new cMapPresenterTile[cMapPresenter.mTilesOnShowX, cMapPresenter.mTilesOnShowY];
		GameObject lNewTileGameObject = null;
		for (int i = 0; i < cMapPresenter.mTilesOnShowX; i++) {
			for (int j = 0; j < cMapPresenter.mTilesOnShowY; j++)
			{
				lNewTileGameObject = cSpawnManager.spawnMapTile();
				cMapPresenter.mMapPresenterTile[i,j] = lNewTileGameObject.GetComponent<cMapPresenterTile>();
				lNewTileGameObject.transform.parent = cMapPresenter.mParentNode_Terrain;
				lNewTileGameObject.transform.position = new Vector3(
					 -lSizeX + (i * cGameSettings.UNITY_TILEW),
					lSizeY + ((j * -cGameSettings.UNITY_TILEH)),
					0);
			}
		}
		//
		cGameSettings.AUDIO_MAXHEARINGDISTANCE_UNITYUNITS = (cGameSettings.UNITY_TILEW * ((float)cMapPresenter.mTilesOnShowMidpointY)) *1.0f;
		cGameSettings.AUDIO_MAXHEARINGDISTANCE_UNITYUNITS_VERYNEAR = (cGameSettings.AUDIO_MAXHEARINGDISTANCE_UNITYUNITS * 0.4f);
		cGameSettings.AUDIO_MAXHEARINGDISTANCE_UNITYUNITS_AMBIENCE = (cGameSettings.UNITY_TILEW * ((float)cMapPresenter.mTilesOnShowMidpointY)) * 1.6f;
		//
		cMapPresenter.mLOSShadowContainer = new GameObject[200];
	}
	//
	//this script
	private void Awake()
	{
		// Any copy that wakes after the first is destroyed, so the object kept across scene loads
		// stays the only one and owns the static state.
		if (cMapPresenter.mGameObjectInstance != null)
		{
			GameObject.Destroy(this.gameObject);
			return;
		}
		cMapPresenter.mGameObjectInstance = this.gameObject;
		GameObject.DontDestroyOnLoad(this.gameObject);
		// Projectiles default to being parented under this persistent object.
		cProjectile.DEFAULT_PARENT_OBJECT_TRANSFORM_SHOULDBE_DONTDESTROYONLOAD = this.transform;
	}
	public static void setActive(bool valIn)
	{
		// Unity's object bool conversion makes this skip both an instance never set and one
		// already destroyed.
		if (cMapPresenter.mGameObjectInstance)
		{
			cMapPresenter.mGameObjectInstance.SetActive(valIn);
		}
	}
	//map tiles (have glitchy alpha so we wont extend them off the map, like with *3)
	public static cMapPresenterTile getMapPresenterTileSafe(int x, int y)
	{
		// Takes grid indices, not map coordinates, and returns null outside 0 to count − 1 on
		// either axis.
		if (x >= 0 && y >= 0 && x < cMapPresenter.mTilesOnShowX && y < cMapPresenter.mTilesOnShowY)
		{
			return cMapPresenter.mMapPresenterTile[x, y];
		}
		return null;
	}
	public static bool isInMapPresenterTileScope(int tileX, int tileY)
	{
		// Uses the inclusive bounds from the last sync, so with MinX 38 and MaxX 62 both 38 and 62
		// count as in scope.
		if ((tileX < cMapPresenter.mSync_LastSyncedCameraTile_MinX) || (tileX > cMapPresenter.mSync_LastSyncedCameraTile_MaxX)
			|| (tileY < cMapPresenter.mSync_LastSyncedCameraTile_MinY) || (tileY > cMapPresenter.mSync_LastSyncedCameraTile_MaxY))
		{
			return false;
		}
		return true;
	}
	public static bool isInMapPresenterTileScope_InsideATile(int tileX, int tileY)
	{
		// Strict comparisons drop the outer ring: with the same bounds only 39 to 61 pass.
		if ((tileX <= cMapPresenter.mSync_LastSyncedCameraTile_MinX) || (tileX >= cMapPresenter.mSync_LastSyncedCameraTile_MaxX)
			|| (tileY <= cMapPresenter.mSync_LastSyncedCameraTile_MinY) || (tileY >= cMapPresenter.mSync_LastSyncedCameraTile_MaxY))
		{
			return false;
		}
		return true;
	}

	//os hidden
	public static bool mIsHidden = false;
	public static void hidden_SetHidden(bool valIn)
	{
		//this method lets us setActive mapobjects etc, while saying it should be active still.
		cMapPresenter.mIsHidden = valIn;
		// Hiding deactivates the whole presenter root, including every layer node under it.
		cMapPresenter.mGameObjectInstance.SetActive(!valIn);
	}
	//
	public static void mapItem_SpawnAllNearby()
	{
		cItem lItem = null;
		// Walks the current map's inventory: an active item within the camera scope with a surplus
		// of 2 gets a pooled map item if it has none, one outside has its map item deactivated and
		// unlinked, and items already linked in scope are left as they are.
		cInventory lMapInventory = cMapManager.mMapInventory[cMapManager.mCurrentMapIndex];
		for (int i = 0; i < lMapInventory.mTotalInArray; i++)
		{
			lItem = lMapInventory.mItem[i];
			if (lItem.mPooled_IsActive == false)
			{
				continue;
			}
			else if (lItem.mMapPosition.isInCameraScope_SurplusXY(cMapPresenter.mSync_LastSyncedCameraTileX
				, cMapPresenter.mSync_LastSyncedCameraTileY, 2))
			{
				//should be on map
				if (lItem.mLinkedMapItem == null)
				{
					lItem.mLinkedMapItem = cMapItem.container_SpawnNew();
					lItem.mLinkedMapItem.initFromNewData(lItem);
				}
			}
			else
			{
				//should not be on
				if (lItem.mLinkedMapItem != null)
				{
					// Clearing the link lets a later pass spawn a fresh map item when the item
					// comes back into scope.
					lItem.mLinkedMapItem.setActive(false);
					lItem.mLinkedMapItem = null;
				}
			}
		}
	}
	public static void mapItem_DeactivateAll()
	{
		cMapItem.container_ClearAll();
	}
	public static void mapItem_SpawnNewAsMapGraphic(cItemData itemDataIn, cMapPosition mapPositionIn)
	{
		// The graphic is linked to no inventory item, so mapItem_SpawnAllNearby neither tracks nor
		// releases it.
		cMapItem g = cMapItem.container_SpawnNew();
		g.initFromNewData_AsMapGraphic(itemDataIn, mapPositionIn);
	}
	//map text
	public static void mapText_DeactivateAll()
	{
		cMapText.container_ClearAll();
	}
	//map object
	public static void mapObject_SpawnAllNearby()
	{
		cUniquePrefabData lUniquePrefabData = null;
		cMapObject lMapObject = null;
		// First pass: live map objects now outside the camera scope with a surplus of 2 are
		// deactivated, except ones whose placeholder is in its deleting animation, which are left
		// untouched.
		for (int i = 0; i < DBMapObject.mUniquePrefabData_Total; i++)
		{
			lUniquePrefabData = DBMapObject.mUniquePrefabData[i];
			for (int j = 0; j < lUniquePrefabData.mMapPresenterTotalInUse; j++)
			{
				lMapObject = lUniquePrefabData.mMapPresenter_MapObject[j];
				if (
					(lMapObject.mIsActive == false)
					|| (lMapObject.mLinkedPlaceholder.mCurrentState == cMapObjectPlaceholder.STATE_DELETINGANIMATION)
					|| (lMapObject.mMapPosition.isInCameraScope_SurplusXY(cMapPresenter.mSync_LastSyncedCameraTileX
					, cMapPresenter.mSync_LastSyncedCameraTileY, 2) == true)
				)
				{
					continue;
				}
				else
				{
					lMapObject.setActive(false);
				}
			}
		}
		//
		cMapObjectPlaceholder lNewMapObject = null;
		// Second pass looks only at the 3 × 3 block of chunks around the camera: the camera tile
		// divided by 13 gives the centre chunk, so tile (50, 30) checks chunks 2 to 4 by 1 to 3.
		int lChunkX = cMapPresenter.mSync_LastSyncedCameraTileX / 13;
		int lChunkY = cMapPresenter.mSync_LastSyncedCameraTileY / 13;
		for (int i = -1; i < 2; i++)
		{
			for (int j = -1; j < 2; j++)
			{
				cChunk lChunk = cChunkManager.getSafe(i + lChunkX, j + lChunkY);
				// Chunks getSafe does not return, and chunks with no placeholder data, are
				// skipped.
				if (lChunk == null || lChunk.mMapObjectPlaceholderData == null)
				{
					continue;
				}
				for (int k = 0; k < lChunk.mMapObjectPlaceholderTotal; k++)
				{
					lNewMapObject = lChunk.mMapObjectPlaceholderData[k];

					// Spawns only for placeholders in scope, not deleted or being deleted, and not
					// already linked, so repeated syncs do not create duplicates.
					if (lNewMapObject.mCurrentState == cMapObjectPlaceholder.STATE_DELETINGANIMATION
					 || lNewMapObject.mCurrentState == cMapObjectPlaceholder.STATE_DELETED
					 || lNewMapObject.mMapPosition.isInCameraScope_SurplusXY(cMapPresenter.mSync_LastSyncedCameraTileX
					, cMapPresenter.mSync_LastSyncedCameraTileY, 2) == false
					|| (lNewMapObject.mLinkedMapObject != null) //is already spawned
					)
					{
						continue;
					}

					// The pool is chosen by the placeholder's prefab data, and the placeholder
					// keeps the link so later syncs see it as spawned.
					lNewMapObject.mLinkedMapObject = cMapObject.container_SpawnNew(lNewMapObject.mMapObjectData.mUniquePrefabData);
					lNewMapObject.mLinkedMapObject.initFromNewData(lNewMapObject);
				}
			}
		}
	}
	public static void mapObject_DeactivateAll()
	{
		cMapObject.container_ClearAll();
	}
	//entity
	public static void entity_SpawnAllNearby()
	{
		cEntityPlaceholder lPlaceholder = null;
		for (int i = 0; i < cEntityPlaceholder.mStaticArrayTotal; i++)
		{
			lPlaceholder = cEntityPlaceholder.mStaticArray[i];
			//
			//placeholders
			if (lPlaceholder.shouldBeDisplayedOnMapPresenter())
			{
				// Entities use isInCameraScope with no surplus margin, unlike map items and map
				// objects.
				if (lPlaceholder.mMapPosition.isInCameraScope())
				{
					//inScope
					if (lPlaceholder.mLinkedEntity == null)
					{
						lPlaceholder.mLinkedEntity = cEntity.container_SpawnNew(lPlaceholder.mEntityData.mUniquePrefabData);
						lPlaceholder.mLinkedEntity.initFromNewData(lPlaceholder, true);
					}
				}
				else //if not in scope
				{
					if (lPlaceholder.mLinkedEntity) //mmight be null while placeholders are still loading
					{
						if (lPlaceholder.mCharacterData != null)
						{
							// Before release, the entity's current position is written back into
							// the character data, so movement made while it was shown is kept.
							lPlaceholder.mCharacterData.mMapPosition_Current_.set(lPlaceholder.mLinkedEntity.mMapPosition);
						}
						lPlaceholder.mLinkedEntity.setActive(false);
						lPlaceholder.mLinkedEntity = null;
					}
				}
			}
		}
		//
		//PLAYERS NOT IN CURRENT MAP
		cEntity lEntityPlayer = null;
		// Player entities are handled apart from placeholders: any that is inactive, should be on
		// the map and is on the current map index is reactivated at its stored map position, then
		// resynced with its init animation if any, equipment, recalc_Entity and the name and HP
		// bar.
		for (int i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i++)
		{
			lEntityPlayer = cGameSaveManager.playerEntity_Get(i);
			if (lEntityPlayer != null && lEntityPlayer.mIsActive == false && lEntityPlayer.mPlayerData != null
				&& lEntityPlayer.mPlayerData.shouldBeOnMap() == true
				&& lEntityPlayer.mMapPosition.mMapIndex == cMapManager.mCurrentMapIndex)
			{
				lEntityPlayer.setActive(true);
				lEntityPlayer.transform.position = lEntityPlayer.mMapPosition.getUnityPosition();
				lEntityPlayer.setSortingOrder(0);
				if (lEntityPlayer.mEntityData.mSpineAnim_OnInit != null)
				{
					lEntityPlayer.mEntityData.mSpineAnim_OnInit.play(lEntityPlayer.mSpineHelper);
				}
				cGameChangerTQ.equip_SyncAllSpine_FromGameLoad(lEntityPlayer);
				lEntityPlayer.recalc_Entity(false);
				lEntityPlayer.syncPlayer_EntityNameAndHPBarFromChange();
			}
		}
	}
	public static void entity_SpawnIfNearby(cEntityPlaceholder p)
	{
		// Single-placeholder form of the first loop in entity_SpawnAllNearby, with the same
		// position write-back on release.
		if (p.shouldBeDisplayedOnMapPresenter() == false)
		{
			return;
		}
		if (p.mMapPosition.isInCameraScope())
		{
			//inScope
			if (p.mLinkedEntity == null)
			{
				p.mLinkedEntity = cEntity.container_SpawnNew(p.mEntityData.mUniquePrefabData);
				p.mLinkedEntity.initFromNewData(p, true);
			}
		}
		else if (p.mLinkedEntity)
		{
			if (p.mCharacterData != null)
			{
				p.mCharacterData.mMapPosition_Current_.set(p.mLinkedEntity.mMapPosition);
			}
			p.mLinkedEntity.setActive(false);
			p.mLinkedEntity = null;
		}
	}
	public static void entity_DeactivateAll()
	{
		// Every entity in the global array and in each prefab's pool is passed to
		// setActive_FalseIfNotPlayerOrCreatureParty(true); the pools are walked to
		// mMapPresenterTotal, not the in-use count.
		for (int i = 0; i < cEntity.mStaticArrayTotal; i++)
		{
			cEntity.mStaticArray[i].setActive_FalseIfNotPlayerOrCreatureParty(true);
		}
		//
		cUniquePrefabData lUniquePrefabData = null;
		for (int j = 0; j < DBEntity.mUniquePrefabData_Total; j++)
		{
			lUniquePrefabData = DBEntity.mUniquePrefabData[j];
			for (int i = 0; i < lUniquePrefabData.mMapPresenterTotal; i++)
			{
				lUniquePrefabData.mMapPresenter_Entity[i].setActive_FalseIfNotPlayerOrCreatureParty(true);
			}
		}
	}
	//
	public static void losShadow_SetAt(cMapPresenterTile tileIn, float mapYPositionIn) 
	{
		// Takes a free pooled shadow, puts it on the presenter tile's world position and sorts it
		// by the given map y, which sync_Main offsets to stack shadows in a column.
		cMapPresenterLOSShadow losShadow = cMapPresenterLOSShadow.container_FindFree();
		losShadow.transform.position = tileIn.transform.position;
		//
		losShadow.setAtctive(true);
		losShadow.mSpriteRenderer.sortingOrder = cUtil.calcSortingOrderFromMapPosition(mapYPositionIn);
	}
	//terrain
	public static void terrain_CopyTerrainVariationsFromCameraMovement(int newXIn, int newYIn, int oldXIn, int oldYIn)
	{
		//creates the same animation (for water) when the for scrolls (Copy premade for tile variations for each tile on map,
		//otherwise we need to create random variations for each tile, which doesnt work when refreshing table)
		//
		int lOffsetX = newXIn - oldXIn;
		int lOffsetY = newYIn - oldYIn;
		//
		cTile lTile;
		int lNewY;
		//
		if (lOffsetX >= 0)
		{
			//moving right (copying left)
			for (int i = 0; i < cMapPresenter.mTilesOnShowX; i++)
			{
				// Each axis is walked so a destination never overtakes its source: ascending
				// indices for an offset of zero or more, descending for a negative one, so where
				// getTileSafe reads the same grid each source is copied before this pass
				// overwrites it.
				if (lOffsetY >= 0)
				{
					//moving up (copying down)
					for (int j = 0; j < cMapPresenter.mTilesOnShowY; j++)
					{
						// A null source gets a fresh random variation from randomFloat(0, 1)
						// instead.
						lTile = cMapManager.getTileSafe(i + lOffsetX, j + lOffsetY);
						if (lTile != null)
						{
							 cMapManager.mTileData[i, j].mVariation = lTile.mVariation;
						}
						else
						{
							cMapManager.mTileData[i, j].mVariation = cUtil.randomFloat(0,1); 
						}
					}
					continue;
				}
				//moving down (copying up)
				for (int j = 0; j < cMapPresenter.mTilesOnShowY; j++)
				{
					// lNewY runs from the last row down to 0 when the camera moves down.
					lNewY = cMapPresenter.mTilesOnShowY - 1 - j;
					lTile = cMapManager.getTileSafe(i + lOffsetX, lNewY + lOffsetY);
					if (lTile != null)
					{
						cMapManager.mTileData[i, lNewY].mVariation = lTile.mVariation;
					}
					else
					{
						cMapManager.mTileData[i, lNewY].mVariation = cUtil.randomFloat(0, 1);
					}
				}
			}
			return;
		}
		//moving left (copying right)
		for (int i = 0; i < cMapPresenter.mTilesOnShowX; i++)
		{
			if (lOffsetY >= 0)
			{
				//moving up (copying down)
				for (int j = 0; j < cMapPresenter.mTilesOnShowY; j++)
				{
					// Mirrored column index: i = 0 writes the last column first when the camera
					// moves left.
					lTile = cMapManager.getTileSafe(cMapPresenter.mTilesOnShowX - 1 - i + lOffsetX, j + lOffsetY);
					if (lTile != null)
					{
						cMapManager.mTileData[cMapPresenter.mTilesOnShowX - 1 - i, j].mVariation = lTile.mVariation;
					}
					else
					{
						cMapManager.mTileData[cMapPresenter.mTilesOnShowX - 1 - i, j].mVariation = cUtil.randomFloat(0, 1);
					}
				}
			}
			else
			{
				//moving down (copying up)
				for (int j = 0; j < cMapPresenter.mTilesOnShowY; j++)
				{
					lNewY = cMapPresenter.mTilesOnShowY - 1 - j;
					lTile = cMapManager.getTileSafe(cMapPresenter.mTilesOnShowX - 1 - i + lOffsetX, lNewY + lOffsetY);
					if (lTile != null)
					{
						cMapManager.mTileData[cMapPresenter.mTilesOnShowX - 1 - i, lNewY].mVariation = lTile.mVariation;
					}
					else
					{
						cMapManager.mTileData[cMapPresenter.mTilesOnShowX - 1 - i, lNewY].mVariation = cUtil.randomFloat(0, 1);
					}
				}
			}
		}
	}
	//
	//syncing
	public static void sync_Reset_PrepareForSync()
	{
		//set all these back to being pooled, so that we reduce allocations
		cMapPresenterWallShadow.container_ClearAll_PreMapSync();
		// Called at the start of sync_Main, before its tile loop spawns wall and LOS shadows for
		// the new view; the AfterMapSync calls at the end close the pass.
		cMapPresenterLOSShadow.container_ClearAll_PreMapSync();
	}
	public static void sync_Request()
	{
		// Defers a full sync to the next sync_FromCameraMovement call instead of syncing at once.
		cMapPresenter.mSync_Requested = true;
	}
	public static void sync_FromCameraMovement(int mapTileXIn, int mapTileYIn)
	{
		//
		if (cMapPresenter.mSync_Requested)
		{
			// A pending request wins: a full sync with immediate entity spawning, and terrain
			// variations are not copied even if the camera tile changed.
			cMapPresenter.sync_Main(false);
			cWindow_Minimap.mSpecificClassInstance.sync(false, false);
			return;
		}
		// Without a request, a sync happens only when the camera reached another tile; the minimap
		// is synced in every branch.
		if ((mapTileXIn != cMapPresenter.mSync_LastSyncedCameraTileX)
			|| (mapTileYIn != cMapPresenter.mSync_LastSyncedCameraTileY)
		)

		{
			// Must run before sync_Main, because it takes the old camera tile from
			// mSync_LastSyncedCameraTileX and Y, which sync_Main overwrites.
			cMapPresenter.terrain_CopyTerrainVariationsFromCameraMovement(mapTileXIn, mapTileYIn
				, cMapPresenter.mSync_LastSyncedCameraTileX, cMapPresenter.mSync_LastSyncedCameraTileY);
			//
			cMapPresenter.sync_Main(true); //isFromCameraMovement, will do a low priority sync of entitity
			if (cMapManager.mCurrentMapData.mBaseType == DBMap.BASETYPE_OVERWORLD) //only searchable if world map
			{
				DBPOI.discovery_SyncFromMapPosition_RequestLowPriority();
			}
			cWindow_Minimap.mSpecificClassInstance.sync(false, false);
			return;
		}
		cWindow_Minimap.mSpecificClassInstance.sync(false , false);
	}
	/// <summary>
	/// Update calls left before deferred entity spawning; 0 means none pending.
	/// </summary>
	private static byte mSync_LowPriority_SyncEntitiesOnNextFrame_Counter;
	public static void sync_Main(bool isFromCameraMovement_LowPrioritySync = false)
	{
		// Cleared first, so a sync_Request made while this sync runs stays set for the next camera
		// call.
		cMapPresenter.mSync_Requested = false;
		//
		cMapPresenter.mSync_LastSyncedCameraTileX = (int)cCamera.mMapPosition.mX;
		cMapPresenter.mSync_LastSyncedCameraTileY = (int)cCamera.mMapPosition.mY;
		// Bounds example: camera tile (50, 30) with a 25 × 15 grid gives x 38 to 62 and y 23 to
		// 37.
		cMapPresenter.mSync_LastSyncedCameraTile_MinX = cMapPresenter.mSync_LastSyncedCameraTileX - mTilesOnShowMidpointX;
		cMapPresenter.mSync_LastSyncedCameraTile_MaxX = cMapPresenter.mSync_LastSyncedCameraTile_MinX + cMapPresenter.mTilesOnShowX - 1;
		cMapPresenter.mSync_LastSyncedCameraTile_MinY = cMapPresenter.mSync_LastSyncedCameraTileY - mTilesOnShowMidpointY;
		cMapPresenter.mSync_LastSyncedCameraTile_MaxY = cMapPresenter.mSync_LastSyncedCameraTile_MinY + cMapPresenter.mTilesOnShowY - 1;
		//
		cMapPresenter.sync_Reset_PrepareForSync();
		// Camera-move syncs postpone entity spawning by two Update calls, and each further camera
		// sync resets the count to 2, so entities wait until two calls pass without a tile change;
		// a full sync spawns them now and cancels any pending deferral.
		if (isFromCameraMovement_LowPrioritySync)
		{
			cMapPresenter.mSync_LowPriority_SyncEntitiesOnNextFrame_Counter = 2;
		}
		else
		{
			cMapPresenter.mSync_LowPriority_SyncEntitiesOnNextFrame_Counter = 0;
			cMapPresenter.entity_SpawnAllNearby();
		}
		cMapPresenter.mapObject_SpawnAllNearby();
		cMapPresenter.mapItem_SpawnAllNearby();
		// LOS is recalculated before the tile loop, which reads mLOSEnabledFinal and each tile's
		// mLOS_IsBlack_Final.
		cLOSManager.recalc();
		// Centres the Terrain node on the middle of the camera tile, so the middle presenter tile,
		// at the node's local origin, covers it.
		cMapPresenter.mParentNode_Terrain.transform.position = new Vector2(
			cMapPosition.convertMapPositionToUnityPositionX((float)cMapPresenter.mSync_LastSyncedCameraTileX + 0.5f)
			, cMapPosition.convertMapPositionToUnityPositionY((float)cMapPresenter.mSync_LastSyncedCameraTileY + 0.5f));
		//
		cTile lMapTile = null;
		cMapPresenterTile lMapPreTile = null;
		int x = 0;
		int y = 0;
		int lLOSShadowCounter = 0;
		for (int i = 0; i < cMapPresenter.mTilesOnShowX; i++) {
			// The LOS shadow run counter restarts for each column.
			lLOSShadowCounter = 0;
			// Column i maps to map x = camera x − midpoint + i; rows are walked from the last
			// index up to 0, and row j maps to map y = camera y − midpoint + j.
			x = cMapPresenter.mSync_LastSyncedCameraTileX - cMapPresenter.mTilesOnShowMidpointX + i;
			for (int j = cMapPresenter.mTilesOnShowY - 1; j >= 0; j--)
			{
				y = cMapPresenter.mSync_LastSyncedCameraTileY - cMapPresenter.mTilesOnShowMidpointY + j;
				//
				lMapTile = cMapManager.getTileSafe(cMapPresenter.mSync_LastSyncedCameraTileX - cMapPresenter.mTilesOnShowMidpointX + i
					, y);
				// Off-map coordinates fall back to getTile with each coordinate clamped to 0 to
				// 999, so a negative coordinate reads row or column 0.
				if (lMapTile == null) //so that we dont display nulls
				{
					lMapTile = cMapManager.getTile(Mathf.Clamp(cMapPresenter.mSync_LastSyncedCameraTileX - cMapPresenter.mTilesOnShowMidpointX + i, 0, 999)
													,
												Mathf.Clamp(cMapPresenter.mSync_LastSyncedCameraTileY - cMapPresenter.mTilesOnShowMidpointY + j, 0, 999));
				}
				//
				lMapPreTile = cMapPresenter.mMapPresenterTile[i, j];

				if (lMapTile != null && lMapTile.mTerrainData != null)
				{
					lMapPreTile.mGridLocX = x;
					lMapPreTile.mGridLocY = y;
					// A tile is LOS-black only when LOS is enabled overall and this presenter tile
					// ended black; the shadow step below depends on it.
					lMapTile.mIsLOSBlack = cLOSManager.mLOSEnabledFinal && lMapPreTile.mLOS_IsBlack_Final;
					lMapPreTile.mCurrentLinkedTerrainData = lMapTile.mTerrainData;

					// Water tiles all resolve their sprite from the same 250 ms counter value;
					// other terrain uses the tile's stored mVariation, which
					// terrain_CopyTerrainVariationsFromCameraMovement carries along while
					// scrolling.
					if ( lMapTile.mTerrainData.mBaseType == DBTerrain.BASETYPE_WATER 
						|| lMapTile.mTerrainData.mBaseType == DBTerrain.BASETYPE_WATER_TRANSITION)
					{
						lMapPreTile.mSpriteRenderer.sprite = lMapTile.mTerrainData.resolveSprite(cUtil.mUniversalTimeLeft_Counter_250ms);
						lMapPreTile.setBehaviourType(cMapPresenterTile.BEHAVIOURTYPE_2D_WATERANIMATION);
					}
					else
					{
						lMapPreTile.mSpriteRenderer.sprite = lMapTile.mTerrainData.resolveSprite(lMapTile.mVariation);
						lMapPreTile.setBehaviourType(cMapPresenterTile.BEHAVIOURTYPE_NULL);
					}
					// A null render colour means plain white.
					lMapPreTile.mSpriteRenderer.color = (lMapTile.mTerrainData.mRenderColor != null) ? lMapTile.mTerrainData.mRenderColor.mColor : Color.white;
					//walls and water experiment
					if (lMapTile.mTerrainData.mBaseType == DBTerrain.BASETYPE_WALL)
					{
						//layer change
						lMapPreTile.gameObject.layer = cGameSettings.LAYER_TERRAIN_WALL;
						lMapPreTile.mSpriteRenderer.sortingLayerID = cGameSettings.SORTINGORDER_ID_TERRAIN_WALL;
						// Walls sort by map y minus 0.03, and each gets a pooled wall shadow on
						// the same world position.
						lMapPreTile.mSpriteRenderer.sortingOrder = cUtil.calcSortingOrderFromMapPosition(y - 0.03f);
						//
						cMapPresenterWallShadow wallShadow = cMapPresenterWallShadow.container_SpawnNew();
						//
						//loc change
						wallShadow.transform.position = lMapPreTile.transform.position;
					}
					else if (lMapTile.mTerrainData.mBaseType == DBTerrain.BASETYPE_WATER)
					{
						// Sorting order is 0 unless predefined terrain groups are enabled, in
						// which case the terrain's precomputed value is used.
						if (cGameSettings.MAPPING_TERRAINRENDERORDER_USEPREDEFINEDGROUPS == false)
						{
							lMapPreTile.mSpriteRenderer.sortingOrder = 0;
						}
						else
						{
							lMapPreTile.mSpriteRenderer.sortingOrder = lMapTile.mTerrainData.mSortingLayerCalculated; 
						}
						//
						//layer change
						lMapPreTile.gameObject.layer = cGameSettings.LAYER_TERRAIN_WATER;
						lMapPreTile.mSpriteRenderer.sortingLayerID = cGameSettings.SORTINGORDER_ID_TERRAIN;
					}
					else
					{
						if (cGameSettings.MAPPING_TERRAINRENDERORDER_USEPREDEFINEDGROUPS == false)
						{
							lMapPreTile.mSpriteRenderer.sortingOrder = 0;
						}
						else
						{
							lMapPreTile.mSpriteRenderer.sortingOrder = lMapTile.mTerrainData.mSortingLayerCalculated;
						}
						//
						lMapPreTile.gameObject.layer = cGameSettings.LAYER_TERRAIN_GROUND;
						lMapPreTile.mSpriteRenderer.sortingLayerID = cGameSettings.SORTINGORDER_ID_TERRAIN;
					}
					//
					//LOS SHADOW
					if (lMapTile.mIsLOSBlack == true)
					{
						// Consecutive black tiles up a column stack their shadows with rising sort
						// positions: black tiles at y 40, 39 and 38 give 41, 41.1 and 41.2; a
						// non-black or missing tile resets the run.
						cMapPresenter.losShadow_SetAt(lMapPreTile, y + 1 + (((float)lLOSShadowCounter) * 1.1f)); //+ 1 so that it shows above the terrain
						lLOSShadowCounter++;
					}
					else
					{
						lLOSShadowCounter = 0;
					}
				}
				else
				{
					lLOSShadowCounter = 0;
					// Tiles with no terrain are unlinked and drop any water behaviour; their
					// sprite is not touched.
					lMapPreTile.mCurrentLinkedTerrainData = null;
					lMapPreTile.setBehaviourType(cMapPresenterTile.BEHAVIOURTYPE_NULL);
				}
			}
		}
		// Closes the shadow pool pass opened by sync_Reset_PrepareForSync.
		cMapPresenterWallShadow.container_ClearAll_AfterMapSync();
		cMapPresenterLOSShadow.container_ClearAll_AfterMapSync();
	}
	public static void sync_UpdateMapFromSwitchChange(cSwitchData s)
	{
		//
		cMapObject lMapObject;
		for (int i = 0; i < DBMapObject.mUniquePrefabData_Total; i++)
		{
			for (int j = 0; j < DBMapObject.mUniquePrefabData[i].mMapPresenterTotalInUse; j++)
			{
				lMapObject = DBMapObject.mUniquePrefabData[i].mMapPresenter_MapObject[j];
				// Only active map objects whose data carries flag info and whose placeholder
				// flag's mInt1 equals the switch's database index are updated; afterwards a full
				// sync is requested for the next camera call.
				if (lMapObject.mIsActive == false || lMapObject.mMapObjectData.mContainsFlagInfo == false)
				{
					continue;
				}
				if (lMapObject.mLinkedPlaceholder.mFlag == null)
				{
				 	continue;
				}
				if(lMapObject.mLinkedPlaceholder.mFlag.mInt1 == s.mIndexInDatabase)
				{
					//swicth
					lMapObject.state_SyncToSwitchChanged_AlreadyCheckedSwitchMatches(s);
				}
			}
		}
		//
		cMapPresenter.sync_Request();
	}
	public static void sync_UpdateMapFromTreasureChange(cTreasureData t)
	{
		//
		cMapObject lMapObject;
		for (int i = 0; i < DBMapObject.mUniquePrefabData_Total; i++)
		{
			for (int j = 0; j < DBMapObject.mUniquePrefabData[i].mMapPresenterTotalInUse; j++)
			{
				lMapObject = DBMapObject.mUniquePrefabData[i].mMapPresenter_MapObject[j];
				// Same match as for switches, keyed on the treasure's database index, but no sync
				// is requested afterwards.
				if (lMapObject.mIsActive == false || lMapObject.mMapObjectData.mContainsFlagInfo == false)
				{
					continue;
				}
				if (lMapObject.mLinkedPlaceholder.mFlag == null)
				{
					continue;
				}
				if (lMapObject.mLinkedPlaceholder.mFlag.mInt1 == t.mIndexInDatabase)
				{
					//swicth
					lMapObject.state_SyncToTreasureChanged_AlreadyCheckedTreasureMatches(t);
				}
			}
		}
	}
	//
	//===========================Low Priority Sync
	public void Update()
	{
		// A count of 2 drops by one per Update and reaches 0 on the second call, when entities
		// spawn, but only while in game; if not in game at that point the deferred spawn is
		// dropped.
		if (cMapPresenter.mSync_LowPriority_SyncEntitiesOnNextFrame_Counter > 0)
		{
			cMapPresenter.mSync_LowPriority_SyncEntitiesOnNextFrame_Counter--;
			if (cMapPresenter.mSync_LowPriority_SyncEntitiesOnNextFrame_Counter <= 0 && cCore.isInGame())
			{
				cMapPresenter.entity_SpawnAllNearby();
			}
		}
	}

	//===========================LOS Shadow
	public static GameObject[] mLOSShadowContainer = null;
	public static int mLOSShadowContainer_Total = 0;
}
