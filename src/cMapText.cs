/*
 * Pools short-lived floating text labels in a static array shared by all instances.
 * container_SpawnNew returns a free label, recycles the one nearest expiry once 50 exist, or
 * spawns a new one; an initFromNewData overload then places, colours and activates it. While
 * active, Update moves it up, fades it over its last 0.3 seconds and deactivates it when its 0.8
 * seconds run out.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class cMapText : MonoBehaviour
{

	public static cMapText[] mStaticArray = new cMapText[100];
	public static int mStaticArrayTotal = 0;
	/// <summary>
	/// One past the highest slot handed out since the last container_ClearAll, which only walks
	/// this far.
	/// </summary>
	public static int mStaticArrayTotalInUse = 0;
	//
	public bool mIsActive = false;
	private Renderer mRenderer = null;
	private TextMeshPro mTextMeshPro = null;
	private Color mColor = new Color();
	private Vector2 mPosition = new Vector2();
	public cValorJuice m_JuiceOnPlay;
	public float mTimeLeft = 1;
	//
	public bool initFromJustSpawned()
	{
		this.mRenderer = this.GetComponent<Renderer>();
		this.mRenderer.sortingLayerID = cGameSettings.SORTINGORDER_ID_MAPTEXT;
		this.mTextMeshPro = this.GetComponent<TextMeshPro>();
		//
		DontDestroyOnLoad(this);
		//
		return true;
	}
	public bool initFromNewData(String stringIn, cColor colIn, cMapPosition mapPositionIn)
	{
		//
		this.transform.position = mapPositionIn.getUnityPosition(0,-0.5f);
		// mPosition keeps the position that Update advances each frame.
		this.mPosition = this.transform.position;
		this.setSortingOrder(mapPositionIn);
		//
		this.mColor = (colIn == null) ? cColor.mColor_White.mColor : colIn.mColor;
		this.mTimeLeft = 0.8f;
		//
		this.mTextMeshPro.color = this.mColor;
		this.mTextMeshPro.text = stringIn;
		//
		this.setActive(true);
		return true;
	}
	/// <summary>
	/// Unlike the map-position overload, this one does not set the sorting order, so the renderer
	/// keeps its last value.
	/// </summary>
	public bool initFromNewData(String stringIn, cColor colIn, Vector2 positionIn , float xOffsetIn = 0)
	{
		//
		this.transform.position = (xOffsetIn == 0)? positionIn : new Vector2(positionIn.x + xOffsetIn, positionIn.y); 
		this.mPosition = this.transform.position;
		//
		this.mColor = (colIn == null) ? cColor.mColor_White.mColor : colIn.mColor;
		this.mTimeLeft = 0.8f;
		//
		this.mTextMeshPro.color = this.mColor;
		this.mTextMeshPro.text = stringIn;
		//
		this.setActive(true);
		return true;
	}
	public void setActive(bool valIn) 
	{
		if (valIn)
		{
			this.mIsActive = true;
			this.gameObject.SetActive(true);
			if (m_JuiceOnPlay)
			{
				m_JuiceOnPlay.Play();
			}
			return;
		}
		this.mIsActive = false;
		this.gameObject.SetActive(false);
		// Deactivated labels are parked at the world origin.
		this.transform.position = new UnityEngine.Vector2(0f, 0f);
	}
	public void setSortingOrder(cMapPosition mapPositionIn)
	{
		this.mRenderer.sortingOrder = cUtil.calcSortingOrderFromMapPosition(mapPositionIn.mY - 0.02f);
	}
	//
	public static cMapText container_SpawnNew()
	{
		return cMapText.container_FindFree();
	}
	private static cMapText container_FindFree()
	{
		//1. find empty
		for (int i = 0; i < cMapText.mStaticArrayTotal; i++) {
			// The first inactive slot is reused, and the in-use count grows to cover it.
			if(cMapText.mStaticArray[i].mIsActive == false)
			{
				if (i >= cMapText.mStaticArrayTotalInUse)
				{
					cMapText.mStaticArrayTotalInUse = i + 1;
				}
				return cMapText.mStaticArray[i];
			}
		}
		//2. find all are active and resized is necessary
		if (cMapText.mStaticArrayTotal >= 50)
		{
			cMapText oldestMapText = null;
			for (int i = 0; i < cMapText.mStaticArrayTotal; i++) {
				if (oldestMapText == null)
				{
					oldestMapText = cMapText.mStaticArray[i];
					continue;
				}
				if (oldestMapText.mTimeLeft > cMapText.mStaticArray[i].mTimeLeft)
				{
					oldestMapText = cMapText.mStaticArray[i];
				}
			}
			oldestMapText.setActive(false);
			return oldestMapText;

		}

		if (cMapText.mStaticArrayTotal >= cMapText.mStaticArray.Length) //resize array if it has reached it's current capacity, but is not beyond the max capacity
		{
			Array.Resize(ref cMapText.mStaticArray, cMapText.mStaticArray.Length + 40);
		}
		cMapText lMapText = cSpawnManager.spawnMapText().GetComponent<cMapText>();
		lMapText.transform.SetParent(cCore.mInstance.mParent_MapText);
		lMapText.initFromJustSpawned();
		cMapText.mStaticArray[cMapText.mStaticArrayTotal] = lMapText;
		cMapText.mStaticArrayTotal += 1;
		cMapText.mStaticArrayTotalInUse = cMapText.mStaticArrayTotal;
		return lMapText;
	}
	public static void container_ClearAll() {
		for (int i = 0; i < cMapText.mStaticArrayTotalInUse; i++) {
			cMapText.mStaticArray[i].setActive(false);
		}
		cMapText.mStaticArrayTotalInUse = 0;
	}

	public void Update()
	{
		if (this.mIsActive == false)
		{
			return;
		}
		this.mTimeLeft -= Time.deltaTime;	
		if(this.mTimeLeft <= 0)
		{
			this.setActive(false);
			return;
		}
		if (this.mTimeLeft <= 0.3f)
		{
			// Alpha follows the time left over the last 0.3 s: at 0.15 s left it is 0.5.
			this.mColor.a = this.mTimeLeft / 0.3f;
			this.mTextMeshPro.color = this.mColor;
		}
		// Rises 0.25 units per second, about 0.2 units over a full 0.8 s life.
		this.mPosition.y += Time.deltaTime * 0.25f;
		this.transform.position = this.mPosition;
	}
}
