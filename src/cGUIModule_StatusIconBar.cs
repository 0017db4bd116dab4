/*
 * Shows a row of status icons for an entity, using this object's child Images as fixed slots.
 * fullyInit must run first: it collects the children and hides them. sync then fills the slots
 * left to right with the sprites of active statuses and hides any remaining slots. It hides the
 * whole bar when the entity is null or has no statuses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class cGUIModule_StatusIconBar : MonoBehaviour
{
	[NonSerialized]
	public Image[] mStatusIconImageArray;

	public void fullyInit( cWindow parentWindowIn )
	{
		mStatusIconImageArray = new Image[ transform.childCount ];
		for ( int i = 0; i < mStatusIconImageArray.Length; i++ )
		{
			// Every child must carry an Image component, because the next line uses it directly.
			mStatusIconImageArray[i] = transform.GetChild(i).GetComponent<Image>(); 
			mStatusIconImageArray[i].enabled = false; 
		}
	}
	public void sync( cEntity e )
	{
		if ( mStatusIconImageArray == null )
			return; 

		if ( (e == null) || (e.mExtension_Status == null) || ( e.mExtension_Status.mTotal <= 0 ) )
		{
			if ( gameObject.activeInHierarchy )
				gameObject.SetActive( false );
			return; 
		}
		if ( !gameObject.activeInHierarchy )
			gameObject.SetActive( true );

		cEntityExtension_Status es = e.mExtension_Status; 

		// curIndex carries the scan position from one slot to the next, so each active status is
		// shown once, in array order, and inactive entries are skipped. For example, statuses
		// [active A, inactive B, active C] with three slots show A, then C, then a hidden slot.
		int curIndex = -1; 
		cStatus curStatus = null; 
		for ( int i = 0; i < mStatusIconImageArray.Length; i++ )
		{
			curStatus = null; 
			for ( int j = curIndex + 1; j < es.mTotal; j++ )
			{
				if ( es.mStatusArray[j].mIsActive )
				{
					curIndex = j; 
					curStatus = es.mStatusArray[j]; 
					break; 
				}
			}

			if ( curStatus != null )
			{
				mStatusIconImageArray[i].enabled = true; 
				mStatusIconImageArray[i].sprite = curStatus.mStatusData.mGUISprite; 
			}
			else
			{
				mStatusIconImageArray[i].enabled = false; 
			}
		}
	}
}
