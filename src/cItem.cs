/*
 * Represents one stack of an item, whether in an inventory, equipped or lying on the map, and is
 * built to be pooled: reset clears per-use state, and the two set overloads refill an object
 * either from item data plus a quantity or by copying another item. An item with its own buff
 * array counts as unique and never merges with others. setInitialMapPositionAndResetAge places a
 * dropped item near a point and gives it a falling extension, which cMapItem steps each frame.
 * toSaveString_AsCoreItem and parseFromString_AsCoreItem_ write and read the same binary field
 * order, so a change to one must be mirrored in the other.
 */
using UnityEngine;

public class cItem {
	/// <summary>
	/// Position of this item within its owning container; parsing uses it to extend the linked
	/// inventory's mTotalInArray.
	/// </summary>
	public int                  mIndexInContainer;
	public bool                 mPooled_IsActive                     = false;
	public cItemData            mItemData;
	public long                 mQuantity;
	/// <summary>
	/// -1 means not equipped; reset puts it back to -1.
	/// </summary>
	public int                  mEquippedToSlot                      = -1;
	public int                  mInventory_SlotPosition              = -1;
	public cInventory           mInventory_Linked;
	public cMapItem             mLinkedMapItem;
	public cMapPosition         mMapPosition;
	public float                mMapTimeSinceCreated;
	
	public bool                 mPlacedAsTrap                        = false;
	public cEntity              mPlacedAsTrap_SourceEntity;

	/// <summary>
	/// cMapItem.Update removes each entity from this list once it leaves range or fails isOK, and
	/// sets the list to null when the last one goes.
	/// </summary>
	public cEntity[]            mDroppedByPlayer_IgnorePlayerEntities;
	public cMapItem_FallingExtension mFallingExtension;
	public bool                 mNeedsToBeIdentified;
	public int                  mUnique_Buffs_MaxSlots;
	/// <summary>
	/// Any non-null array marks the item as unique, even an empty one, and its length counts
	/// against mUnique_Buffs_MaxSlots.
	/// </summary>
	public cBuff[]              mUnique_Buffs;


	//CONSTRUCTOR
	public cItem(cInventory parentInventoryIn = null, int indexIn = 0) {
		mInventory_Linked                              = parentInventoryIn;
		mIndexInContainer                              = indexIn;
	}

	public bool isUnique() {
		return mUnique_Buffs != null;
	}

	public bool canMerge(cItem i) {
		// Both items must share the same cItemData instance, which must stack, and neither may be
		// unique; mItemData and i must be non-null here.
		return (mItemData == i.mItemData && mItemData.mDoesStack && !isUnique() && !i.isUnique());
	}

	public int calcFreeBuffSlotsLeft() {
		if ( mUnique_Buffs == null) {
			return mUnique_Buffs_MaxSlots;
		} else {
			// Example: 3 slots holding 1 buff leaves 2; more buffs than slots is clamped to 0.
			return Mathf.Max(0, mUnique_Buffs_MaxSlots - mUnique_Buffs.Length);
		}
	}

	/// <summary>
	/// Clears pooled and per-placement state but leaves mItemData, map position, falling extension,
	/// linked map item, inventory link and container index as they were.
	/// </summary>
	public void reset() {
		mPooled_IsActive                       = false;
		mQuantity                              = 0;
		mEquippedToSlot = -1;
		mInventory_SlotPosition = -1;
		mPlacedAsTrap = false;
		mPlacedAsTrap_SourceEntity = null;
		mDroppedByPlayer_IgnorePlayerEntities = null;
		mNeedsToBeIdentified = false;
		mUnique_Buffs_MaxSlots = 0;
		mUnique_Buffs = null;
	}

	public void setActive(bool valIn) {
		mPooled_IsActive                       = valIn;
	}

	public void set(cItem itemCopyIn, bool copyInventorySlotPosition = false) {
		// Calling reset first puts equip slot and inventory position back to -1 and clears trap
		// and drop-ignore data; none of these are copied from the source.
		reset();
		mPooled_IsActive                       = true;
		mItemData                              = itemCopyIn.mItemData;
		mQuantity                              = itemCopyIn.mQuantity;
		mNeedsToBeIdentified = itemCopyIn.mNeedsToBeIdentified;
		mUnique_Buffs_MaxSlots = itemCopyIn.mUnique_Buffs_MaxSlots;
		if (itemCopyIn.mUnique_Buffs != null) {
			// A new array is allocated, so replacing or resizing one item's buff array later
			// leaves the other item's array alone.
			mUnique_Buffs = new cBuff[itemCopyIn.mUnique_Buffs.Length];
			for(int i = 0; i < itemCopyIn.mUnique_Buffs.Length; i++) {
				mUnique_Buffs[i] = itemCopyIn.mUnique_Buffs[i];
			}
		} else {
			mUnique_Buffs = null;
		}
	}

	/// <summary>
	/// Compares only the active flag, item data, quantity and max buff slots, so identification
	/// state, equip slot and inventory position can differ; a unique buff array on either side
	/// gives false even when both are identical.
	/// </summary>
	public bool isSameAs_ReturnFalseIfAnyUniqueBuffDetected(cItem itemIn) {
		if ( itemIn == null ||
		     mPooled_IsActive != itemIn.mPooled_IsActive ||
			mItemData != itemIn.mItemData ||
		     mQuantity != itemIn.mQuantity ||
			 mUnique_Buffs_MaxSlots != itemIn.mUnique_Buffs_MaxSlots||
			 mUnique_Buffs != null || itemIn.mUnique_Buffs != null) {
				 return false;
			 }
		return true;
	}



	public void set(cItemData itemDataIn, long quantityIn) {
		reset();
		mPooled_IsActive                       = true;
		mItemData                              = itemDataIn;
		mQuantity                              = quantityIn;
		// Max buff slots come from the item data's default.
		mUnique_Buffs_MaxSlots = itemDataIn.mUnique_Buffs_MaxSlots_Default;
	}

	public void setInitialMapPositionAndResetAge(cMapPosition mapPositionIn, cMapPosition targetMapPositionIn = null, cEntity homeToEntity = null) {
		// The existing position object is reused; one is created only on first placement.
		if ( mMapPosition == null) {
			mMapPosition = new cMapPosition(0, 0, 0);
		}
		mMapPosition.set(mapPositionIn);
		
		if ( targetMapPositionIn != null ) {
			// With a target, mMapPosition keeps the start point and the extension carries the item
			// toward the target.
			mFallingExtension                  = new cMapItem_FallingExtension(this, this.mMapPosition, targetMapPositionIn);
		} else {
			// Without a target, the landing spot is scattered: X moves by up to 0.5 either way and
			// Y rises by 0.5 to 1.
			mMapPosition.mX += cUtil.randomFloat(0, 0.5f)*cUtil.randomFloat1orMinus1();
			mMapPosition.mY += cUtil.randomFloat(0.5f, 1);
			
			// An offset that would cross into another chunk is undone on that axis only; e.g. if
			// the new X lands in a different chunk, X snaps back to the source X while the Y
			// offset stays.
			if ( mMapPosition.getChunkX() != mapPositionIn.getChunkX()) {
				mMapPosition.mX = mapPositionIn.mX;
			}
			if ( mMapPosition.getChunkY() != mapPositionIn.getChunkY()) {
				mMapPosition.mY = mapPositionIn.mY;
			}
			
			// The fall then runs from the drop point to the scattered spot.
			mFallingExtension = new cMapItem_FallingExtension(this, mapPositionIn, mMapPosition);
		}
		
		mMapTimeSinceCreated                   = 0;
	}

	public void uniqueBuff_Set(cBuff[] b) {
		mUnique_Buffs = b;
	}

	public bool toSaveString_AsCoreItem(System.IO.BinaryWriter writer) {
		// An inactive slot writes only a false flag, so the reader knows no other fields follow.
		if (!mPooled_IsActive) {
			writer.Write(false);
			return false;
		}
		writer.Write(true);
		// The item data is stored by database index and resolved back through DBItem.getSafe on
		// load.
		writer.Write(mItemData.mIndexInDatabase);
		writer.Write(mQuantity);
		writer.Write(mEquippedToSlot);
		writer.Write(mInventory_SlotPosition);

		writer.Write(mNeedsToBeIdentified);
		writer.Write(mUnique_Buffs_MaxSlots);
		// A presence flag tells a non-unique item (null) apart from a unique item with zero buffs.
		if (mUnique_Buffs == null) {
			writer.Write(false);
		} else { 
			writer.Write(true);
			writer.Write(mUnique_Buffs.Length);
			for(int i = 0; i < mUnique_Buffs.Length; i++) {
				mUnique_Buffs[i].toSaveString(writer);
			}
		}

		return true;
	}

	public bool parseFromString_AsCoreItem_(System.IO.BinaryReader reader) {
		try {
			if (!reader.ReadBoolean()) {
				// Only the active flag is touched; the other fields keep whatever the pooled
				// object already held.
				mPooled_IsActive                   = false;
			} else {			
				mItemData                          = DBItem.getSafe(reader.ReadInt32());
				mQuantity                          = reader.ReadInt64();
				mEquippedToSlot                    = reader.ReadInt32();
				mInventory_SlotPosition            = reader.ReadInt32();
				mNeedsToBeIdentified               = reader.ReadBoolean();
				mUnique_Buffs_MaxSlots             = reader.ReadInt32();
			
				if (reader.ReadBoolean()) {
					int size = reader.ReadInt32();
					mUnique_Buffs = new cBuff[size];
					for(int i = 0; i < size; i++) {
						mUnique_Buffs[i] = new cBuff();
						mUnique_Buffs[i].parseFromString(reader);
					}
				} else {
					mUnique_Buffs = null;
				}
				// The slot becomes active only if the stored index resolved to item data.
				mPooled_IsActive                   = mItemData != null;
			
				// Raises the inventory's count to cover this index, e.g. index 7 with count 5 sets
				// it to 8; mInventory_Linked must be set, otherwise the exception is caught and
				// false returned.
				if (mInventory_Linked.mTotalInArray <= mIndexInContainer) {
					mInventory_Linked.mTotalInArray = mIndexInContainer + 1;
				}
			}
		} catch ( System.Exception ) {
			return false;
		}
	
		return true;
	}



}
