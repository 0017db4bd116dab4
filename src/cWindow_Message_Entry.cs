/*
 * Keeps a pool of reusable message requests for the message window in static arrays. findFree
 * either reactivates a released entry after resetting it or appends a new one, and each time an
 * entry is claimed it moves to the front of a second array ordered by how recently entries were
 * claimed. Callers fill in the entry's text, actions, items or string-input settings and call
 * requestShowNow to pass it to the message window. findNextInQueue walks that recency array, so
 * system messages are picked before normal ones and, within the same priority, the most recently
 * claimed active entry is picked first.
 */
using UnityEngine;

//-------------------------------cWindow_Message_Entry
public class cWindow_Message_Entry
{
	//---Data.
	private const int PRIORITYTYPE_NORMAL = 0;
	private const int PRIORITYTYPE_SYSTEMMESSAGE = 1;
	
	/// <summary>
	/// findNextInQueue picks PRIORITYTYPE_SYSTEMMESSAGE entries before PRIORITYTYPE_NORMAL ones,
	/// and it never returns an entry with any other value.
	/// </summary>
	public int mPriorityType;
	public int mMessageType;
	
	/// <summary>
	/// This is true while the entry is claimed. findFree reuses only entries where it is false, and
	/// findNextInQueue returns only entries where it is true.
	/// </summary>
	public bool mIsActive;
	public bool mIsItemBased;
	public bool mUseProgressBar;
	public cPlayer mSourcePlayer;
	public cItem mSourceItem;
	public string mTitle;
	public string mDescription;
	public cAction mActionOnYesPressed;
	public cAction mActionOnNoPressed;

	//---Data2, items.
	public int mItemTotal;
	public cItem[] mItemArray;
	
	//---Data3, string inputs.
	public bool mStringInput_Enabled;
	public string mStringInput_StartingString;
	public int mStringInput_Type = -1;
	public int mStringInput_MaxCharacters = -1;


	//------------------------------------------------------------------------------------------------------------------
	//---Functions.

	//------------------------------------------------------------------------------------------------------------------
	public void reset()
	{
		// reset leaves mIsActive, mTitle, mDescription, mMessageType and mStringInput_Type
		// unchanged, so they still hold whatever the previous use set.
		mPriorityType = PRIORITYTYPE_NORMAL;
		mItemArray = null;
		mSourceItem = null;
		mSourcePlayer = null;
		mActionOnYesPressed = null;
		mActionOnNoPressed = null;

		mIsItemBased = false;
		mItemTotal = 0;

		mStringInput_Enabled = false;
		mStringInput_StartingString = null;
		mStringInput_MaxCharacters = -1;

		mUseProgressBar = false;
	}

	//------------------------------------------------------------------------------------------------------------------
	public cEntity getSourceEntity()
	{	
		// Returns the entity the source player currently controls, or null when no player is
		// attached.
		if(mSourcePlayer == null)
		{
			return null;
		}
		return mSourcePlayer.mCurrentlyControllingEntity;
	}

	//------------------------------------------------------------------------------------------------------------------
	public void setActive(bool valIn)
	{
		mIsActive = valIn;
	}

	//------------------------------------------------------------------------------------------------------------------
	public void addItem(cItemData itemData, long quantity=0)
	{
		mIsItemBased = true;
		if(mItemArray == null)
		{
			// Storage starts at three slots and grows by three when full, so adding a fourth item
			// resizes the array to six.
			mItemArray = new cItem[3];
		}
		
		if(mItemTotal >= mItemArray.Length)
		{
			System.Array.Resize(ref mItemArray, mItemArray.Length + 3);
		}

		// Each added item gets a fresh cItem for its slot, with the slot index passed as the
		// second constructor argument.
		mItemArray[mItemTotal] = new cItem(null, mItemTotal);
		mItemArray[mItemTotal].mItemData = itemData;
		mItemArray[mItemTotal].mQuantity = quantity;
		mItemTotal++;
	}
	
	public void addItem(cItem itemIn, long quantityOverrideIn = 0)
	{
		mIsItemBased = true;
		if(mItemArray == null)
		{
			mItemArray = new cItem[3];
		}
		
		if(mItemTotal >= mItemArray.Length)
		{
			System.Array.Resize(ref mItemArray, mItemArray.Length + 3);
		}

		mItemArray[mItemTotal] = new cItem(null, mItemTotal);
		mItemArray[mItemTotal].set(itemIn, false);
		// A zero override means no override, so the quantity left by set is kept.
		if(quantityOverrideIn != 0)
		{
			mItemArray[mItemTotal].mQuantity = quantityOverrideIn;
		}
		mItemTotal++;
	}

	//------------------------------------------------------------------------------------------------------------------
	public void requestShowNow()
	{
		cWindow_Message.mSpecificClassInstance.request(this);
	}

	//------------------------------------------------------------------------------------------------------------------
	public static void ensureAllSetInactive()
	{
		// Releases every pooled entry so findFree can reuse it; the entries are not reset until
		// they are claimed again.
		for(int i=0; i<mStaticContainer_Total_WME; i++)
		{
			mStaticContainer[i].setActive(false); 
		}
	}

	//------------------------------------------------------------------------------------------------------------------
	public static cWindow_Message_Entry findNextInQueue()
	{
		// The first pass looks only at system messages, so an active system message is returned
		// even when a newer normal message is also active.
		for(int i=0; i<mStaticContainer_Total_WME; i++)
		{
			if(mStaticContainer_Sorted[i].mIsActive && mStaticContainer_Sorted[i].mPriorityType == PRIORITYTYPE_SYSTEMMESSAGE)
			{
				return mStaticContainer_Sorted[i];
			}
		}

		for(int i=0; i<mStaticContainer_Total_WME; i++)
		{
			if(mStaticContainer_Sorted[i].mIsActive && mStaticContainer_Sorted[i].mPriorityType == PRIORITYTYPE_NORMAL)
			{
				return mStaticContainer_Sorted[i];
			}
		}
		return null;
	}


	//---Static Functions.
	//------------------------------------------------------------------------------------------------------------------
	public static int mStaticContainer_Total_WME = 0;
	/// <summary>
	/// The pool starts with five slots and grows by ten when an entry must be appended and no slot
	/// is left.
	/// </summary>
	public static cWindow_Message_Entry[] mStaticContainer = new cWindow_Message_Entry[5];
	
	//------------------------------------------------------------------------------------------------------------------
	public static cWindow_Message_Entry findFree()
	{
		// Released entries are reused in pool order, so a new entry is created only when all
		// existing ones are active.
		for(int i=0; i<mStaticContainer_Total_WME; i++)
		{
			if(mStaticContainer[i].mIsActive == false)
			{
				mStaticContainer[i].reset();

				mStaticContainer[i].setActive(true);
				addToSortedArray(mStaticContainer[i]);

				return mStaticContainer[i];
			}
		}

		if(mStaticContainer_Total_WME >= mStaticContainer.Length)
		{
			System.Array.Resize(ref mStaticContainer, mStaticContainer.Length + 10);
		}
		
		mStaticContainer[mStaticContainer_Total_WME] = new cWindow_Message_Entry();

		mStaticContainer[mStaticContainer_Total_WME].setActive(true);
		addToSortedArray(mStaticContainer[mStaticContainer_Total_WME]);

		mStaticContainer_Total_WME++;
		
		// The count has already been incremented, so the new entry sits at the count minus one.
		return mStaticContainer[mStaticContainer_Total_WME-1];
	}

	//------------------------------------------------------------------------------------------------------------------
	public static int mStaticContainer_Sorted_Total_WME = 0;
	/// <summary>
	/// Holds the same entries as mStaticContainer, ordered by most recent claim, with index 0 the
	/// newest.
	/// </summary>
	public static cWindow_Message_Entry[] mStaticContainer_Sorted = new cWindow_Message_Entry[5];
	
	//------------------------------------------------------------------------------------------------------------------
	private static void addToSortedArray(cWindow_Message_Entry m)
	{
		// Keeping this array at least as long as the pool leaves room for the shift in the insert
		// step below.
		if(mStaticContainer_Sorted.Length < mStaticContainer.Length)
		{
			System.Array.Resize(ref mStaticContainer_Sorted, mStaticContainer.Length);
		}
		for(int i=0; i<mStaticContainer_Sorted_Total_WME; i++)
		{
			// An entry that is already listed moves to the front and the rest slide back. For
			// example, [B, A, C] becomes [C, B, A] when C is claimed again.
			if(mStaticContainer_Sorted[i] == m)
			{
				//--Already exists, shift the array down until this location is at 0.
				for(int j=i; j>=1; j--)
				{
					mStaticContainer_Sorted[j] = mStaticContainer_Sorted[j-1];
				}
				mStaticContainer_Sorted[0] = m;
				return;
			}
		}

		//--Doesn't exist, shift the array down and add it to the beginning.
		for(int k=mStaticContainer_Sorted_Total_WME; k>=1; k--)
		{
			if(k>=1)
			{
				mStaticContainer_Sorted[k] = mStaticContainer_Sorted[k-1];
			}
		}
		mStaticContainer_Sorted[0] = m;
		// The count rises only for new pool entries, so it stays equal to
		// mStaticContainer_Total_WME, which is the bound findNextInQueue uses to walk this array.
		mStaticContainer_Sorted_Total_WME++;
	}
}
