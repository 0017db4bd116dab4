using System;
using UnityEngine;

/// <summary>
/// Base for items held in cDataContainer; mIndexInContainer stays -1 until the item is first
/// placed.
/// </summary>
public class cData {
	public int mIndexInContainer = -1;

	//----------------------------------------------------------------
	public cData() {}
	public virtual string getName() {
		return "";
	}
}

/// <summary>
/// Array of items where mTotal is one past the last used slot; slots below mTotal may be null gaps
/// left by deletes.
/// </summary>
public class cDataContainer {
	//----------------------------------------------------------------
	public cDataContainer(int arraySizeIn=50) {
		mData = new cData[arraySizeIn];
	}

	public cData get(int indexIn) {
		return mData[indexIn];
	}
	/// <summary>
	/// Returns null instead of throwing for any index outside 0 to mTotal-1.
	/// </summary>
	public cData getSafe(int indexIn) {
		if (indexIn >= 0 && indexIn < mTotal) {
			return mData[indexIn];
		} else {
			return null;
		}
	}
	public int getTotal() {
		return mTotal;
	}

	public bool add_OnlyIfValid(cData objIn) {
		if (objIn == null) {
			return false;
		} else {
			int placeholderindex = 0; 
			return add(objIn, ref placeholderindex, true);
		}
	}
	public bool add(cData objIn, int resizeAmount=50) {
		int placeholderindex = 0; 
		return add(objIn, ref placeholderindex, true, resizeAmount);
	}
	/// <summary>
	/// Fills the first null gap below mTotal before appending, so items are not always added at the
	/// end.
	/// </summary>
	public bool add(cData objIn, ref int indexAddedIn, bool resizeIfNecessary, int resizeAmount=50) {
		//Check for gaps:
		for (int i = 0; i < mTotal; i++) {
			if (mData[i] == null) {
				//Use it and exit:
				mData[i] = objIn;
				
				//Only changer this value if it hasn't been set:
				if(objIn.mIndexInContainer < 0) {
					// An item that already has an index keeps it, so its stored index can differ
					// from the slot it lands in.
					objIn.mIndexInContainer = i;
				}
				indexAddedIn = i;
				if (i >= mTotal) {
					mTotal = i+1;
				}
				return true;
			}
		}

		//Check if anything would get chopped off if we did insert it:
		if (mTotal < mData.Length) {
			//We can use it:
			mData[mTotal] = objIn;

			//Only changer this value if it hasn't been set:
			if(objIn.mIndexInContainer < 0) {
				objIn.mIndexInContainer = mTotal;
			}

			indexAddedIn = mTotal;
			mTotal++;
			return true;
		} else {
			if (resizeIfNecessary) {	
				//If that exit at the end is reached... we're at max capacity, resize it:
				Array.Resize(ref mData, mData.Length+resizeAmount);
				// Grows by resizeAmount then retries; the retry uses the default step of 50.
				return add(objIn, ref indexAddedIn, resizeIfNecessary);
			}
			return false;
		}
	}

	//Use this function to insert FIRST without going to the end of the array:
	public void addAtIndex(cData objIn, int indexIn) {
		// Overwrites whatever is in the slot and always sets the item's index, unlike add.
		mData[indexIn] = objIn;
		objIn.mIndexInContainer = indexIn;

		if (indexIn >= mTotal) {
			mTotal = indexIn+1;
		}
	}

	public bool find(cData dataIn, ref int indexIn) {
		for (int i = 0; i < mTotal; i++) {
			if (mData[i] == dataIn) {
				indexIn = i;
				return true;
			}
		}
		return false;
	}

	public void clear() {
		for(int i = 0; i < mData.Length; i ++) {
			mData[i] = null;
		}
		mTotal = 0;
	}

	public bool insertAtIndex(cData dataIn, int indexIn, bool resizeIfNeccessary=true, int resizeSurplusAmount=0) {
		if (indexIn < 0) {
			return false;
		}

		//If our array isn't long enough, resize it or quit out:
		if (indexIn >= mData.Length || mTotal >= mData.Length) {
			if (resizeIfNeccessary) {
				// Example: index 60 with mTotal 40 and surplus 0 resizes to 61 slots.
				Array.Resize(ref mData, Math.Max(indexIn, mTotal)+1+resizeSurplusAmount);
			} else {
				return false;
			}
		}

		//Move every element up:
		for (int i = mTotal; i > indexIn; i--) {
			// Shifts every item from indexIn up by one and renumbers it, so later items keep a
			// stored index equal to their slot.
			if (i > 0) {
				mData[i] = mData[i-1];
				if (mData[i] != null) {
					mData[i].mIndexInContainer = i;
				}
			}
		}

		//Insert new item at the index:
		mData[indexIn] = dataIn;
		dataIn.mIndexInContainer = indexIn;
		mTotal = Math.Max(mTotal, indexIn)+1;

		return true;
	}

	public void delete(cData dataIn, bool reorderToFillTheEmptyGap=false) {
		for (int i = 0; i < mTotal; i++) {
			if (mData[i] == dataIn) {
				deleteAtIndex(i, reorderToFillTheEmptyGap, true);
				return;
			}
		}
	}
	/// <summary>
	/// Without reordering a gap is left; with it, later items shift down and each stored index is
	/// lowered by one.
	/// </summary>
	public void deleteAtIndex(int indexIn, bool reorderToFillTheEmptyGap=false, bool syncIndexInContainer=true) {
		if (indexIn >= 0 && indexIn < mTotal) {
			mData[indexIn] = null;

			//Reorder the empty gap:
			if (reorderToFillTheEmptyGap) {
				mTotal--;
				for (int i = indexIn; i < mTotal; i++) {
					mData[i] = mData[i+1];
					if (syncIndexInContainer && mData[i] != null) {
						mData[i].mIndexInContainer--;
					}
				}
				mData[mTotal] = null;
			} else {
				//If it was the last, shorten total number of elements by 1:
				if (indexIn == mTotal-1) {
					// Deleting the last item rescans the whole array so mTotal drops past any
					// trailing gaps too.
					mTotal = 0;
					for (int i = 0; i < mData.Length; i++) {
						if (mData[i] != null) {
							mTotal = i+1;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves the item to slot 0 and shifts the ones above it up; stored indexes are not updated.
	/// </summary>
	public void pushToTop(int indexIn) {
		//Save:
		cData saveD = mData[indexIn];
		//Move:
		for (int i = indexIn; i > 0; i--) {
			mData[i] = mData[i-1];
		}
		//Replace the item at the beginning:
		mData[0] = saveD;
	}
	public void pushToTop_AtTopIndex(int indexIn, int topIndexIn) {
		//Save:
		cData saveD = mData[indexIn];
		//Move:
		for (int i = indexIn; i > topIndexIn; i--) {
			mData[i] = mData[i-1];
		}
		//Replace the item at the beginning:
		mData[topIndexIn] = saveD;
	}

	/// <summary>
	/// Moves the item to slot mTotal-1 and shifts the ones after it down; stored indexes are not
	/// updated.
	/// </summary>
	public void pushToBottom(int indexIn) {
		//Save:
		cData saveD = mData[indexIn];
		//Move:
		for (int i = indexIn; i < mTotal-1; i++) {
			mData[i] = mData[i+1];
		}
		//Replace the item at the end:
		mData[mTotal-1] = saveD;
	}

	public void swapAt(int i1, int i2) {
		//Save and swap:
		cData saveD = mData[i1];
		mData[i1] = mData[i2];
		mData[i2] = saveD;
	}

	/// <summary>
	/// With onlyIfCurrentIsSmaller false this can also shrink the array.
	/// </summary>
	public void resize(int newValueIn, bool onlyIfCurrentIsSmaller) {
		if (newValueIn > mData.Length || onlyIfCurrentIsSmaller == false) {
			Array.Resize(ref mData, newValueIn);
		}
	}

	//----------------------------------------------------------------
	public cData[] mData;
	public int mTotal = 0;
}
