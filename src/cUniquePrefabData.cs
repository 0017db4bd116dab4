/*
 * Holds one prefab and its pools of spawned presenters; only the init_As method for the prefab's
 * use allocates its array. cMapPresenter walks mMapPresenter_MapObject up to
 * mMapPresenterTotalInUse and mMapPresenter_Entity up to mMapPresenterTotal.
 */
using UnityEngine;
using TMPro;

public class cUniquePrefabData
{
	public GameObject mPrefab = null;
	public int mIndexInContainer = 0;
	public bool mIsSpineBased;
	//
	public cUniquePrefabData(int indexIn)
	{
		this.mIndexInContainer = indexIn;
	}

	//default types
	public int mMapPresenterTotal = 0;
	public int mMapPresenterTotalInUse = 0;
	public void init_AsMapObject(int sizeIn)
	{
		this.mMapPresenter_MapObject = new cMapObject[sizeIn];
	}
	public cMapObject[] mMapPresenter_MapObject = null;
	//
	public void init_AsEntity(int sizeIn)
	{
		this.mMapPresenter_Entity = new cEntity[sizeIn];
	}
	public cEntity[] mMapPresenter_Entity = null;
	//Projectile
	public void init_AsProjectile(int sizeIn)
	{
		this.mMapPresenter_Projectile = new cProjectile[sizeIn];
	}
	public cProjectile[] mMapPresenter_Projectile = null;
} 
