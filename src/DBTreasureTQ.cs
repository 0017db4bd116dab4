/*
 * Registers itself as the shared DBTreasure instance when constructed, sizes the treasure table to
 * 300 entries and offers helpers that build a treasure entry either from a given inventory or from
 * one to eight item and quantity pairs. The static save and load pair persists only what changed
 * in each treasure's current-game inventory. toSaveString writes the total and then one marker
 * byte per entry, adding an item count and item records after the full-data marker.
 * parseFromSaveString_ reads the same layout back in the same order, so the two must change
 * together, because the reader cannot skip a record it does not understand.
 */
using UnityEngine;

public class DBTreasureTQ : DBTreasure {
	public DBTreasureTQ () {
		// Because the assignment happens in the constructor, the most recently constructed
		// DBTreasureTQ becomes the shared instance.
		DBTreasure.mInstance = this;
	}

	public override void loadDatabase () {
		DBTreasure.setArraySize (300);

		// The global Unity random state is saved, reseeded with 5 and then restored. Anything
		// placed between InitState and the restore would draw a repeatable sequence without
		// disturbing the random stream the rest of the game uses.
		Random.State previousState = Random.state;
		Random.InitState(5);
		Random.state = previousState;

		cUtil.log("Database treasure TQ loaded! Total=" + DBTreasure.mTotal.ToString());
	}


	//Simple
	public cTreasureData crT (int indexIn, int mapIndex, int x, int y, cInventory inventoryIn, string nameIn = "") {
		// Passes the caller's inventory and optional name to DBTreasure.cr, with null for the
		// other two reference arguments and 1 as the third argument.
		return DBTreasure.cr (indexIn, null, 1, inventoryIn, null, nameIn);
	}
	//------ MULTI ITEMS --------
	public cTreasureData crItem (int indexIn, int mapIndex, int x, int y, cItemData item1, long quantity1) {
		// Every crItem overload builds a fresh inventory with capacity 10 and puts item k into
		// slot k-1. For example, the four-item form fills slots 0 to 3 and leaves 4 to 9 empty.
		// The result goes to DBTreasure.cr with an empty name.
		cInventory inc = new cInventory (null, false, 10);
		inc.addItem_AtSpecificSlot (item1, quantity1, 0, false);
		return DBTreasure.cr (indexIn, null, 1, inc ,null, "");
	}
		//2
	public cTreasureData crItem (int indexIn, int mapIndex, int x, int y, cItemData item1, long quantity1, cItemData item2, long quantity2) {
		// The same pattern with two pairs: item1 goes to slot 0 and item2 to slot 1.
		cInventory inc = new cInventory (null, false, 10);
		inc.addItem_AtSpecificSlot (item1, quantity1, 0, false);
		inc.addItem_AtSpecificSlot (item2, quantity2, 1, false);
		return DBTreasure.cr (indexIn, null, 1, inc ,null, "");
	}
		//3
	public cTreasureData crItem (int indexIn, int mapIndex, int x, int y, cItemData item1, long quantity1, cItemData item2, long quantity2, cItemData item3, long quantity3) {
		cInventory inc = new cInventory (null, false, 10);
		inc.addItem_AtSpecificSlot (item1, quantity1, 0, false);
		inc.addItem_AtSpecificSlot (item2, quantity2, 1, false);
		inc.addItem_AtSpecificSlot (item3, quantity3, 2, false);
		return DBTreasure.cr (indexIn, null, 1, inc ,null, "");
	}

	//4
	public cTreasureData crItem (int indexIn, int mapIndex, int x, int y, cItemData item1, long quantity1, 
	                             cItemData item2, long quantity2, cItemData item3, long quantity3, cItemData item4, long quantity4) {
		
		cInventory inc = new cInventory (null, false, 10);
		inc.addItem_AtSpecificSlot (item1, quantity1, 0, false);
		inc.addItem_AtSpecificSlot (item2, quantity2, 1, false);
		inc.addItem_AtSpecificSlot (item3, quantity3, 2, false);
		inc.addItem_AtSpecificSlot (item4, quantity4, 3, false);
		return DBTreasure.cr (indexIn, null, 1, inc ,null, "");
	}
	//5
	public cTreasureData crItem (int indexIn, int mapIndex, int x, int y, cItemData item1, long quantity1, 
	                             cItemData item2, long quantity2, cItemData item3, long quantity3, cItemData item4, long quantity4, 
	                             cItemData item5, long quantity5) {
		
		cInventory inc = new cInventory (null, false, 10);
		inc.addItem_AtSpecificSlot (item1, quantity1, 0, false);
		inc.addItem_AtSpecificSlot (item2, quantity2, 1, false);
		inc.addItem_AtSpecificSlot (item3, quantity3, 2, false);
		inc.addItem_AtSpecificSlot (item4, quantity4, 3, false);
		inc.addItem_AtSpecificSlot (item5, quantity5, 4, false);
		return DBTreasure.cr (indexIn, null, 1, inc ,null, "");
	}
	//6
	public cTreasureData crItem (int indexIn, int mapIndex, int x, int y, cItemData item1, long quantity1, 
	                             cItemData item2, long quantity2, cItemData item3, long quantity3, cItemData item4, long quantity4, 
	                             cItemData item5, long quantity5, cItemData item6, long quantity6) {
		
		cInventory inc = new cInventory (null, false, 10);
		inc.addItem_AtSpecificSlot (item1, quantity1, 0, false);
		inc.addItem_AtSpecificSlot (item2, quantity2, 1, false);
		inc.addItem_AtSpecificSlot (item3, quantity3, 2, false);
		inc.addItem_AtSpecificSlot (item4, quantity4, 3, false);
		inc.addItem_AtSpecificSlot (item5, quantity5, 4, false);
		inc.addItem_AtSpecificSlot (item6, quantity6, 5, false);
		return DBTreasure.cr (indexIn, null, 1, inc ,null, "");
	}

	//7
	public cTreasureData crItem (int indexIn, int mapIndex, int x, int y, cItemData item1, long quantity1, 
	                             cItemData item2, long quantity2, cItemData item3, long quantity3, cItemData item4, long quantity4, 
	                             cItemData item5, long quantity5, cItemData item6, long quantity6, 
	                             cItemData item7, long quantity7) {
		
		cInventory inc = new cInventory (null, false, 10);
		inc.addItem_AtSpecificSlot (item1, quantity1, 0, false);
		inc.addItem_AtSpecificSlot (item2, quantity2, 1, false);
		inc.addItem_AtSpecificSlot (item3, quantity3, 2, false);
		inc.addItem_AtSpecificSlot (item4, quantity4, 3, false);
		inc.addItem_AtSpecificSlot (item5, quantity5, 4, false);
		inc.addItem_AtSpecificSlot (item6, quantity6, 5, false);
		inc.addItem_AtSpecificSlot (item7, quantity7, 6, false);
		return DBTreasure.cr (indexIn, null, 1, inc ,null, "");
	}
	
	//8
	public cTreasureData crItem (int indexIn, int mapIndex, int x, int y, cItemData item1, long quantity1, 
	                             cItemData item2, long quantity2, cItemData item3, long quantity3, cItemData item4, long quantity4, 
	                             cItemData item5, long quantity5, cItemData item6, long quantity6, 
	                             cItemData item7, long quantity7, 
	                             cItemData item8, long quantity8) {
		
		// Eight pairs fill slots 0 to 7, still within the capacity of 10 that every overload uses.
		cInventory inc = new cInventory (null, false, 10);
		inc.addItem_AtSpecificSlot (item1, quantity1, 0, false);
		inc.addItem_AtSpecificSlot (item2, quantity2, 1, false);
		inc.addItem_AtSpecificSlot (item3, quantity3, 2, false);
		inc.addItem_AtSpecificSlot (item4, quantity4, 3, false);
		inc.addItem_AtSpecificSlot (item5, quantity5, 4, false);
		inc.addItem_AtSpecificSlot (item6, quantity6, 5, false);
		inc.addItem_AtSpecificSlot (item7, quantity7, 6, false);
		inc.addItem_AtSpecificSlot (item8, quantity8, 7, false);
		return DBTreasure.cr (indexIn, null, 1, inc ,null, "");
	}
			


	
	



	//----------- LOGIC --------------
	//custom loading/saving
	public static void toSaveString (System.IO.BinaryWriter writer) {

		// The entry count comes first so the reader knows how many marker bytes follow, even if
		// its own total differs.
		writer.Write (DBTreasure.mTotal);
		cTreasureData t = null;

		//if restarting game, just give default saves
		if (cGameSaveManager.mSavingAsNewGame) {
			// For a new game, every entry is written as marker 1 with no payload, so no in-game
			// change to a treasure inventory is carried into the save.
			for (int i = 0; i < DBTreasure.mTotal; i ++) {
				writer.Write((byte)1);
			}
			return;
		}

		for (int i = 0; i < DBTreasure.mTotal; i ++) {
			t = DBTreasure.mData[i];
			// Marker 1 covers an entry with no current-game inventory, or one not flagged as
			// modified. Marker 2 records a modified inventory that holds no items, so no item data
			// follows. Marker 3 is followed by the array length and one core-item record per slot.
			if ((t.mReward_Inventory_CurrentGame == null) || (!t.mReward_Inventory_CurrentGame.mHasBeenModified_TreasureOnly)) {
				writer.Write((byte)1);
			} else {
				if (!t.mReward_Inventory_CurrentGame.hasAnyItems_Slow()) {
					writer.Write((byte)2);
				} else {
					writer.Write((byte)3);
					
					// Every slot up to mTotalInArray is written, not only filled ones, so the
					// reader gets a count d and exactly d records to rebuild the same slot layout.
					writer.Write(t.mReward_Inventory_CurrentGame.mTotalInArray);
					for (int j = 0; j < t.mReward_Inventory_CurrentGame.mTotalInArray; j ++) {
						t.mReward_Inventory_CurrentGame.mItem[j].toSaveString_AsCoreItem(writer);
					}
				}
			}
		}
	}

	public static bool parseFromSaveString_(System.IO.BinaryReader reader) {

		try {
			// l is the count stored in the save, which can differ from the current
			// DBTreasure.mTotal.
			int l = reader.ReadInt32 ();
			cUtil.log("Loading Treasure total=" + l + ", should be =" + DBTreasure.mTotal);
			cTreasureData t = null;
			for (int i = 0; i < l; i ++) {
				// Entries beyond the current total are still read, into mData[0], so the byte
				// stream stays aligned for the records after them. For example, with l = 310 and
				// mTotal = 300, the last ten records are each read into entry 0.
				t = (i < DBTreasure.mTotal) ? DBTreasure.mData[i] : DBTreasure.mData[0];
				t.mLoadedDataType = reader.ReadByte();
				
				// Only the full-data marker carries a payload, so SAVETYPE_HASFULLDATA must match
				// the byte toSaveString writes before the item count. For any other marker, only
				// mLoadedDataType is kept.
				if (t.mLoadedDataType == SAVETYPE_HASFULLDATA) {
					int d = reader.ReadInt32();

					if (t.mReward_Inventory_CurrentGame == null) {
						t.mReward_Inventory_CurrentGame = new cInventory(null, false, d);
					} else {
						// An inventory that already exists is reused rather than replaced: it is
						// adjusted for d slots and reset before the d records are parsed into it.
						t.mReward_Inventory_CurrentGame.array_EnsureHasSize(d);
						t.mReward_Inventory_CurrentGame.resetToEmpty_ForLoading();
					}
					
					for (int j = 0; j < d; j ++) {
						t.mReward_Inventory_CurrentGame.getItemIndex_CreateIfNull(j).parseFromString_AsCoreItem_(reader);
					}
				}
			}
			
			//reset the remainder of them (if the user had more when they saved than they have now - 
			//this is a virtually impossible scenario, would take years of playtime to modify code so dramatically!
			//but if that occurs, the extra rewards mean it won't work unless I manually reset them).
			for (int i = l; i < DBTreasure.mTotal; i ++) {
				// For example, with l = 290 and mTotal = 300, entries 290 to 299 are marked
				// SAVETYPE_UNCHANGED.
				DBTreasure.mData[i].mLoadedDataType = SAVETYPE_UNCHANGED;
			}
		} catch {
			// Any read failure returns false, but entries updated before the failure keep their
			// new values.
			return false;
		}
		
		return true;
	}
}
