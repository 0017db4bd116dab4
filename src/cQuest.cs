/*
 * cQuest is a quest asset made of an array of cQuestNode entries plus a runtime pointer to the
 * current node; a null pointer means the quest has not started. Subclasses set how many nodes
 * exist and what each is named through getEnumLength and getEnumName. OnValidate grows the node
 * array to that size and gives each node its index, its name and a back-link to the quest. Node
 * titles and descriptions are expanded using the quest's linked items, characters and places.
 * Runtime progress, meaning the current node and the per-node activation flags, is not serialized.
 */
using System;
using UnityEngine;
[CreateAssetMenu(menuName = "ScriptableObjects/QuestData/zz____DONTUSE")]
public class cQuest : ScriptableObject
{
	/// <summary>
	/// Written back into CommandsToUseInText on every validation, so any edit to that field does
	/// not last.
	/// </summary>
	private const string HELPSTRING = "#playername";

	[HideInInspector]
	public string name = "Needs Validate!";

	

	[Header("Help")]
	[TextArea]
	public string CommandsToUseInText = "#playername";

	[Header("Tools")]
	public bool clickToValidate;

	[Header("Behaviour")]
	public bool mHiddenFromQuestLog;
	public bool mIsMainQuest;



	[Header("Linked Data")]
	public cTextDescriptor_Item[] mLinked_Item;
	public cTextDescriptor_Character[] mLinked_Character;
	public cTextDescriptor_Level[] mLinked_Place;

	[Header("Quest Data")]
	public cQuestNode[] mQuestNode;

	//everything after this is ONLY used by the manager - no serializing

	//made by the manager based on enum
	[NonSerialized]
	public int mIndexInEnum;
	/// <summary>
	/// Null means not started; questStarted, questComplete and getTitle all branch on this.
	/// </summary>
	[NonSerialized]
	public cQuestNode mQuestCurrentlyAtNode;





	//methods




	public string getTitle()
	{
		// A quest whose node array exists but is empty throws here, because index 0 is read.
		if(mQuestNode == null)
		{
			return "Null Quest";
		}

		if(mQuestCurrentlyAtNode == null)
		{
			return mQuestNode[0].getTitle();
		}

		return mQuestCurrentlyAtNode.getTitle();
	}


	//to be overwritten by quest type


	protected virtual int getEnumLength()
	{
		return 1;
	}


	//automatically called by onValidate
	protected virtual string getEnumName(int index)
	{
		return "";
	}

	public cQuestNode getSafe(int indexIn)
	{
		if (mQuestNode == null || indexIn < 0 || indexIn >= mQuestNode.Length) return null;

		return mQuestNode[indexIn];
	}

	public cQuestNode get(int indexIn)
	{
		return mQuestNode[indexIn];
	}

	public bool questNotStarted()
	{
		return mQuestCurrentlyAtNode == null;
	}

	public bool questStarted()
	{
		return mQuestCurrentlyAtNode != null;
	}

	public bool questStartedButNotComplete()
	{
		return mQuestCurrentlyAtNode != null && !questComplete();
	}

	public bool questNotComplete()
	{
		return !questComplete();
	}

	/// <summary>
	/// Complete when the current node is at or beyond the last enum index, or is flagged as a
	/// completion node.
	/// </summary>
	public bool questComplete()
	{
		if (mQuestCurrentlyAtNode == null) return false;

		return mQuestCurrentlyAtNode.mIndexInEnum >= getEnumLength() - 1 || mQuestCurrentlyAtNode.mIsCompletionNode_AutomaticIfLast;
	}

	public bool questIsAt(int childID)
	{
		cQuestNode n = getSafe(childID);

		return n != null && n == mQuestCurrentlyAtNode;

	}

	/// <summary>
	/// Tests the activation flag rather than the current position, so a node stays reached after
	/// the quest has moved past it.
	/// </summary>
	public bool questReached(int childID)
	{
		cQuestNode n = getSafe(childID);

		return n != null && n.mHasBeenActivated;
	}



	public void resetToEmpty_ForNewGame()
	{
		// A quest with no node array keeps its current node, because the clear happens only inside
		// this check.
		if(mQuestNode != null)
		{
			mQuestCurrentlyAtNode = null;
			for(int i = 0; i < mQuestNode.Length;i++)
			{
				mQuestNode[i].resetToEmpty_ForNewGame();
			}
			
		}
	}



	/// <summary>
	/// The node array is grown to the enum length but never shrunk. Array.Resize keeps the existing
	/// nodes and new nodes are created only in the added slots: two nodes and a length of 5 create
	/// nodes 2, 3 and 4. Each non-null node then gets its index, its name and the back-link to this
	/// quest, which getTitle and getDescription depend on.
	/// </summary>
	public void OnValidate()
	{
		
		int length = getEnumLength();

		if (mQuestNode == null)
		{
			mQuestNode = new cQuestNode[length];
		}

		if (mQuestNode.Length < length)
		{
			int orignalLength = mQuestNode.Length;

			//if we need to array, this is the function
			Array.Resize<cQuestNode>(ref mQuestNode, length);
			for (int i = orignalLength; i < length; i++)
			{
				mQuestNode[i] = new cQuestNode();
			}
		}

		for (int i = 0; i < mQuestNode.Length; i++)
		{
			if (mQuestNode[i] != null)
			{
				mQuestNode[i].name = getEnumName(i);
				mQuestNode[i].mIndexInEnum = i;
				mQuestNode[i].mLinkedQuest = this;
			}
		}


		CommandsToUseInText = HELPSTRING;

		if(mLinked_Item != null)
		{
			for(int i = 0; i < mLinked_Item.Length;i++)
			{
				if(mLinked_Item[i] != null)
				{
					// Each non-null linked entry's name is set to its kind, its array index and
					// its linked value.
					mLinked_Item[i].name = "#item(" + i + ") - "+  mLinked_Item[i].mItem;
				}
			}
		}

		if (mLinked_Character != null)
		{
			for (int i = 0; i < mLinked_Character.Length; i++)
			{
				if (mLinked_Character[i] != null)
				{
					mLinked_Character[i].name = "#char(" + i + ") - " + mLinked_Character[i].mCharacter;
				}
			}
		}

		if (mLinked_Place != null)
		{
			for (int i = 0; i < mLinked_Place.Length; i++)
			{
				if (mLinked_Place[i] != null)
				{
					mLinked_Place[i].name = "#place(" + i + ") - " + mLinked_Place[i].mLevel;
				}
			}
		}
	
	}

	

}

/// <summary>
/// One quest step: its title and description text, a completion flag, an action for completion, and
/// runtime data filled in by the quest.
/// </summary>
[System.Serializable]
public class cQuestNode
{
	[Header("Strings:")]
	[SerializeField]
	public string mTitle;
	
	[TextArea]
	[SerializeField]
	private string mDescription;

	[Header("Complete:")]
	public bool mIsCompletionNode_AutomaticIfLast;

	public cScriptableAction mComplete_ActionOnComplete;



	//everything after this is ONLY used by the manager - no serializing
	[HideInInspector]
	public cQuest mLinkedQuest;
	[HideInInspector]
	public int mIndexInEnum;
	//if this is not true, ignore!
	[NonSerialized]
	public bool mHasBeenActivated;

	[HideInInspector]
	public string name = "needs validate!";



	//methods 

	public string getTitle()
	{
		return cTextDescriptor.parseString_AsQuestLog(mTitle, 
			mLinkedQuest.mLinked_Item, mLinkedQuest.mLinked_Character, mLinkedQuest.mLinked_Place);
	}

	public string getDescription()
	{
		return cTextDescriptor.parseString_AsQuestLog(mDescription,
			mLinkedQuest.mLinked_Item, mLinkedQuest.mLinked_Character, mLinkedQuest.mLinked_Place);
	}
	public void resetToEmpty_ForNewGame()
	{
		mHasBeenActivated = false;
	}
}
