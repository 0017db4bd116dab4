/*
 * Shows a cItem, or a plain item graphic, as a sprite on the map, and pools these objects in a
 * static array. container_SpawnNew hands out the first inactive instance, spawning and setting up
 * a new one when none is free; the caller then activates it through initFromNewData or
 * initFromNewData_AsMapGraphic. While active, Update steps the item's falling extension and prunes
 * the players the drop ignores, and the trigger collider runs trap handling for placed traps.
 * setActive(false) returns an instance to the pool and unlinks it from its item.
 */
using UnityEngine;

public class cMapItem : MonoBehaviour {

	/// <summary>
	/// Pool storage; starts with 100 slots and grows by 40 when full.
	/// </summary>
	public static        cMapItem[] mStaticArray                              = new cMapItem[100];
	/// <summary>
	/// Number of slots holding spawned instances.
	/// </summary>
	public static        int        mStaticArrayTotal                         = 0;
	/// <summary>
	/// High-water mark of slots handed out; container_ClearAll walks only this far.
	/// </summary>
	public static        int        mStaticArrayTotalInUse                    = 0;
	
	
	public               cItem                     mLinkedItem;
	public               bool                      mIsActive;
	
	private              SpriteRenderer            mSpriteRenderer                      = null;
	private              cUnityAnimationHelper     mUnityAnimationHelper;
	public               CircleCollider2D          mCollider                            = null;
	private              Vector2                   mOriginalScale;
	
	
	
	
	//INIT
	public bool initFromJustSpawned() {
		// Needs a child named child with a SpriteRenderer, plus a CircleCollider2D and an Animator
		// on this object.
		mSpriteRenderer                        = transform.Find("child").GetComponent<SpriteRenderer>();
		mCollider                              = GetComponent<CircleCollider2D>();
		mUnityAnimationHelper                  = new cUnityAnimationHelper(transform.GetComponent<Animator>());
		
		// The collider stays off until the instance is given data.
		mCollider.enabled                      = false;
		// The starting scale is kept so setScale multiplies from it instead of compounding.
		mOriginalScale                         = transform.localScale;
		return true;
	}
	
	public bool initFromNewData(cItem itemIn) {
		mLinkedItem                            = itemIn;
		// Two-way link; setActive(false) later clears the item's side only if it still points
		// here.
		mLinkedItem.mLinkedMapItem             = this;
		
		// Position and sorting are set before the object is shown.
		syncPosition();

		mSpriteRenderer.sprite                 = itemIn.mItemData.mItemNewData.mSprite;
		
		setActive(true);
		mCollider.enabled                      = true;
		if (itemIn.mPlacedAsTrap) {
			mUnityAnimationHelper.play("mapItem_PlacedAsTrap");
			mCollider.radius                       = 0.07f;   //The item collider is a trap here!
		} else {
			mUnityAnimationHelper.play("mapItem_BounceOnFloor");
			mCollider.radius                       = 0.01f;
		}
		
		mUnityAnimationHelper.setSpeed(cUtil.randomFloat(0.8f, 1.1f));
		
		return true;
	}

	public bool initFromNewData_AsMapGraphic(cItemData itemDataIn, cMapPosition mapPositionIn) {
		// With no linked item, syncPosition, Update and the trigger handler all return early for
		// this graphic.
		mLinkedItem                            = null;

		transform.position                     = mapPositionIn.getUnityPosition(0f, -0.5f);
		setSortingOrder_AsMapGraphic(mapPositionIn);
		
		mSpriteRenderer.sprite                 = itemDataIn.mItemNewData.mSprite;
		
		// The collider is kept off both before and after activation.
		mCollider.enabled = false;
		setActive(true);
		mCollider.enabled = false;
		mUnityAnimationHelper.play("mapItem_MapGraphic");
		
		mUnityAnimationHelper.setSpeed(1);
		
		return true;
	}
	
	public void setActive(bool valIn) {
		if ( valIn) {
			mIsActive                              = true;
			gameObject.SetActive(true);
		} else {
			mIsActive                              = false;
			// The back-reference is cleared only if the item still points at this instance, since
			// another pooled object may already be showing that item.
			if (mLinkedItem != null && mLinkedItem.mLinkedMapItem == this) {
				mLinkedItem.mLinkedMapItem             = null;
			}

			gameObject.SetActive(false);
			// Parks the object at the origin while it is pooled.
			transform.position                     = new Vector2(0, 0);
		}
	}
	
	public void setSortingOrder() {
		mSpriteRenderer.sortingLayerID = cGameSettings.SORTINGORDER_ID_MAPITEM_NORMALITEM;
		// Traps sort as if 0.97 lower instead of 0.37; e.g. at Y 10 a trap uses 9.03 and a normal
		// item 9.63.
		mSpriteRenderer.sortingOrder = cUtil.calcSortingOrderFromMapPosition(
			mLinkedItem.mMapPosition.mY - (mLinkedItem != null && mLinkedItem.mItemData != null && mLinkedItem.mItemData.mBaseType == DBItem.BASETYPE_ITEMTRAP ? 0.97f : 0.37f));
	}

	public void setSortingOrder(cMapPosition mapPositionIn) {
		mSpriteRenderer.sortingLayerID = cGameSettings.SORTINGORDER_ID_MAPITEM_NORMALITEM;
		// Same offsets, but from a given position such as the current point of a fall.
		mSpriteRenderer.sortingOrder = cUtil.calcSortingOrderFromMapPosition(
			mapPositionIn.mY - (mLinkedItem != null && mLinkedItem.mItemData != null && mLinkedItem.mItemData.mBaseType == DBItem.BASETYPE_ITEMTRAP ? 0.97f : 0.37f));
	}

	public void setSortingOrder_AsMapGraphic(cMapPosition mapPositionIn) {
		// Map graphics use their own sorting layer and a 0.02 offset.
		mSpriteRenderer.sortingLayerID = cGameSettings.SORTINGORDER_ID_MAPITEM_MAPGRAPHIC;
		mSpriteRenderer.sortingOrder = cUtil.calcSortingOrderFromMapPosition(mapPositionIn.mY - 0.02f);
	}
	
	public bool canBePickedUp_Immediately(cEntity entityIn) {
		// A placed trap is never picked up just by contact; canBePickedUp_WithInteraction covers
		// it instead.
		if ( mLinkedItem.mPlacedAsTrap) {
			return false;
		}
		// A falling item cannot be picked up until its fall ends.
		return ( mIsActive && mLinkedItem.mFallingExtension == null);
	}
	
	public bool canBePickedUp_WithInteraction() {
		return ( mIsActive && mLinkedItem.mPlacedAsTrap);
	}
	
	public void setScale(float scaleIn) {
		transform.localScale                   = mOriginalScale * scaleIn;
	}
	
	public void syncPosition() {
		if ( mLinkedItem != null) {
			if (mLinkedItem.mFallingExtension != null) {
				// During a fall the current fall position drives the transform, with the height
				// offset added to the -0.5 Y shift.
				transform.position = mLinkedItem.mFallingExtension.mMapPosition_Current.getUnityPosition(0f, -0.5f + mLinkedItem.mFallingExtension.mCurrent_YHeightOffset);
				setSortingOrder(mLinkedItem.mFallingExtension.mMapPosition_Current);
			} else {
				transform.position = mLinkedItem.mMapPosition.getUnityPosition(0f, -0.5f);
				setSortingOrder(mLinkedItem.mMapPosition);
			}
		}
	}
	
	
	
	
	//SPINE EVENTS
	private void anim_HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e) {
		if (e.Data.Name == "requestDelete") {
		}
	}
	
	private void anim_Unity_RequestDelete() {
		// Deactivating returns this instance to the pool and unlinks the item.
		setActive(false);
	}
	
	//COLLISION
	private void OnTriggerEnter2D(Collider2D c) {
		// Only active, linked, placed-trap items react to contacts.
		if( !mIsActive) {
			return;
		}
		if (mLinkedItem == null) {
			return;
		}
		if ( !mLinkedItem.mPlacedAsTrap) {
			return;
		}
		
		cEntity entity = c.gameObject.GetComponent<cEntity>();
		
		// Unity's component bool check skips colliders without a cEntity.
		if(entity) {
			cGameChangerTQ.trap_ProcessTrap_Item(entity, this);
		}
	}
	
	
	//STATIC
	public static cMapItem container_SpawnNew() {
		return container_FindFree();
	}

	private static cMapItem container_FindFree() {
		// Returns the first inactive instance without activating it, so the caller must initialize
		// it before asking again, or the same instance comes back.
		for(int i = 0; i < mStaticArrayTotal; i++) {
			if ( !mStaticArray[i].mIsActive) {
				// Reusing a slot past the in-use mark extends the mark.
				if ( i >= mStaticArrayTotalInUse) {
					mStaticArrayTotalInUse = i+1;
				}
				return mStaticArray[i];
			}
		}

		// With no free instance, the array grows by 40 if needed, then a new one is spawned,
		// parented under the map item node and set up.
		if ( mStaticArrayTotal >= mStaticArray.Length) {
			System.Array.Resize(ref mStaticArray, mStaticArray.Length + 40);
		}
		cMapItem c                             = cSpawnManager.spawnMapItem().GetComponent<cMapItem>();
		
		c.transform.parent = cMapPresenter.mParentNode_MapItem;
		
		c.initFromJustSpawned();
		
		mStaticArray[mStaticArrayTotal]        = c;
		mStaticArrayTotal++;
		// Every spawned slot now counts as in use.
		mStaticArrayTotalInUse = mStaticArrayTotal;
		
		return c;
	}
	
	public static void container_ClearAll() {
		// Deactivates each instance up to the in-use mark, then resets the mark to 0.
		for( int i = 0; i < mStaticArrayTotalInUse; i++ ) {
			mStaticArray[i].setActive(false);
		}
		mStaticArrayTotalInUse = 0;
	}
	
	public void Update() {
		if ( !mIsActive || mLinkedItem == null) {
			return;
		}
		
		if ( mLinkedItem.mFallingExtension != null) {
			// When the fall finishes, the extension is dropped and the collider turned off and on
			// again so Unity re-checks overlaps with anything already touching the item.
			if ( !mLinkedItem.mFallingExtension.updateManual_ReturnFalseIfNoLongerActive(this) ) {
				mLinkedItem.mFallingExtension = null;
				mCollider.enabled = false;
				mCollider.enabled = true;
			}
		}
		
		//Cooldown for when an item is dropped
		if ( mLinkedItem.mDroppedByPlayer_IgnorePlayerEntities != null) {
			// The ignore list is checked only while the collider is on, and only on frames where
			// cUtil.isUniversalTimeActiveThisFrame_100ms returns true.
			if ( mCollider.enabled && cUtil.isUniversalTimeActiveThisFrame_100ms()) {
				cEntity e = null;
				for(int i = 0; i < mLinkedItem.mDroppedByPlayer_IgnorePlayerEntities.Length; i++) {
					e = mLinkedItem.mDroppedByPlayer_IgnorePlayerEntities[i];
					// An entity leaves the list once it fails isOK(true) or is outside the 1.2 by
					// 1.2 range passed to isInRange.
					if ( !e.isOK( true) || !mLinkedItem.mMapPosition.isInRange( e.mMapPosition, 1.2f, 1.2f) ) {
						//Remove Ignore
						if ( mLinkedItem.mDroppedByPlayer_IgnorePlayerEntities.Length <= 1) {
							// Removing the last entry sets the list to null, which ends these
							// checks.
							mLinkedItem.mDroppedByPlayer_IgnorePlayerEntities = null;
							break;
						} else {
							cEntity[] newIgnoreArray = new cEntity[ mLinkedItem.mDroppedByPlayer_IgnorePlayerEntities.Length-1];
							int newArrayIndexCount = 0;
							for(int i2 = 0; i2 < mLinkedItem.mDroppedByPlayer_IgnorePlayerEntities.Length; i2++) {
								if( i2 != i) {
									newIgnoreArray[newArrayIndexCount] = mLinkedItem.mDroppedByPlayer_IgnorePlayerEntities[i2];
									newArrayIndexCount++;
								}
							}
							mLinkedItem.mDroppedByPlayer_IgnorePlayerEntities = newIgnoreArray;
							// Rebuilds the array without entry i and restarts the scan at 0 after
							// the loop increment; e.g. [A, B, C] with B gone becomes [A, C], and A
							// is checked again.
							i = -1;
						}
					}
				}
			}
		}
	}
}
