/*
 * Keeps one persistent quest database component and reads quests from the scriptable object it
 * references. The first instance to run Awake becomes the shared instance and later duplicates
 * remove themselves. init must run before the static members are used, because it sets the quest
 * count that their loops and bounds checks rely on. The static methods look up quests by index or
 * enum, build quest-log lists with started quests ahead of complete ones, and write or read each
 * quest's current node and node activation flags as binary save data.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;


public class DBQuest:MonoBehaviour
{
	public const int STATE_INACTIVE = 0;
	public const int STATE_CHECKED = 1;
	public const int STATE_COMPLETE = 2;

	public const int STATE_QUESTCOMPLETE_TOPNODEONLY = 2;

	/// <summary>
	/// Set by the first Awake; every static method dereferences it, so an instance must already
	/// exist when they are called.
	/// </summary>
	public static DBQuest mInstance;

	/// <summary>
	/// Stays zero until init runs, so until then loops bounded by it do nothing and getSafe returns
	/// null for every index.
	/// </summary>
	public static int mTotal;

	public DBQuestSO mDatabaseScriptableObject;

	public DBAudioSFX_SO mAudioSFX;
	public DBAudioMusic_SO mAudioMusic;

	public void Awake()
	{
		// A second copy removes only this component and returns early, leaving mInstance on the
		// first copy.
		if (mInstance != null)
		{
			Destroy(this);
			return;
		}

		mInstance = this;
		DontDestroyOnLoad(this);
	}
	public void init()
	{
		mTotal = mDatabaseScriptableObject.mQuestData.Length;

		if(mAudioSFX != null) mAudioSFX.Init();
		if (mAudioMusic != null) mAudioMusic.Init();
	}

	public static void resetToEmpty_ForNewGame()
	{
		cQuest q;

		for(int i = 0; i < mTotal;i++)
		{
			q = mInstance.mDatabaseScriptableObject.mQuestData[i].mQuest;

			// Null slots in the quest array are skipped.
			if (q != null) q.resetToEmpty_ForNewGame();
		}
	}



	/// <summary>
	/// No bounds check: an index outside the quest array throws.
	/// </summary>
	public static cQuest getFromIndex(int indexIn)
	{
		return mInstance.mDatabaseScriptableObject.mQuestData[indexIn].mQuest;
	}


	/// <summary>
	/// The enum value is used directly as the array index, so the enum order must match the order
	/// of mQuestData.
	/// </summary>
	public static cQuest get(DBQuestSO.quest questIn)
	{
		return mInstance.mDatabaseScriptableObject.mQuestData[(int)questIn].mQuest;
	}
	public static cQuest getSafe(int indexIn)
	{
		// Returns null for any index at or above mTotal.
		if (indexIn < mTotal)
		{
			return mInstance.mDatabaseScriptableObject.mQuestData[indexIn].mQuest;
		}

		return null;
		
	}

	public static void getCurrentQuests_ActiveFirst(out cQuest[] quests)
	{
		cQuest[] retVal;

		mInstance.getCurrentQuests_ActiveFirst_Instance(out retVal);

		quests = retVal;

	}
	/// <summary>
	/// Two passes over the quests: the first counts visible quests so the array can be sized
	/// exactly, and the second fills it. For example, five quests with two started, one complete
	/// and two not started give an array of three: the started quests at 0 and 1 and the complete
	/// one at 2. Null and hidden quests are left out of both passes.
	/// </summary>
	public void getCurrentQuests_ActiveFirst_Instance(out cQuest[] quests)
	{
		int activeQuests = 0;
		int totalAccessible = 0;

		for (int i = 0; i < mDatabaseScriptableObject.mQuestData.Length; i++)
		{
			if (mDatabaseScriptableObject.mQuestData[i].mQuest == null || mDatabaseScriptableObject.mQuestData[i].mQuest.mHiddenFromQuestLog) continue;

			// A complete quest also counts as started, so completion is tested first to keep it
			// out of the active group.
			if (mDatabaseScriptableObject.mQuestData[i].mQuest.questComplete())
			{
				totalAccessible++;
			}
			else
			{
				if (mDatabaseScriptableObject.mQuestData[i].mQuest.questStarted())
				{
					activeQuests++;
					totalAccessible++;
				}
			}
		}

		// Returns null rather than an empty array when nothing is visible.
		if (totalAccessible <= 0)
		{
			quests = null;
			return;
		}

		quests = new cQuest[totalAccessible];


		// The started quests are written from index 0 and the complete quests from just after the
		// last started slot, so each group keeps its database order.
		int currentID_active = 0;
		int currentID_inactive = activeQuests;

		for (int i = 0; i < mTotal; i++)
		{
			if (mDatabaseScriptableObject.mQuestData[i].mQuest == null || mDatabaseScriptableObject.mQuestData[i].mQuest.mHiddenFromQuestLog) continue;

			if (mDatabaseScriptableObject.mQuestData[i].mQuest.questComplete())
			{
				quests[currentID_inactive] = mDatabaseScriptableObject.mQuestData[i].mQuest;
				currentID_inactive++;
			}
			else
			{
				if (mDatabaseScriptableObject.mQuestData[i].mQuest.questStarted())
				{
					quests[currentID_active] = mDatabaseScriptableObject.mQuestData[i].mQuest;
					currentID_active++;
				}
			}
		}

	}

	/// <summary>
	/// Format: an int version number of 1, the int quest count, then for each quest a bool that
	/// tells whether it has a current node. When that bool is true, the node's index follows, then
	/// one activation bool for each node from 0 up to that index.
	/// </summary>
	public static void toSaveString(System.IO.BinaryWriter writer)
	{
		writer.Write(1);//save number

		writer.Write(mTotal);

		cQuest q = null;

		for(int j = 0; j < mTotal;j++)
		{
			q = getFromIndex(j);

			//if there's been a slight change in the id, this will just overwrite
			writer.Write( q != null && q.mQuestCurrentlyAtNode != null);
			if (q != null && q.mQuestCurrentlyAtNode != null)
			{
				writer.Write(q.mQuestCurrentlyAtNode.mIndexInEnum);

				// Includes the current node, so a quest at node 3 writes four bools.
				for (int i = 0; i <= q.mQuestCurrentlyAtNode.mIndexInEnum; i++)
				{
					writer.Write(q.get(i).mHasBeenActivated);
				}
			}
		}
	}

	/// <summary>
	/// Reads the same layout that toSaveString writes. With any version other than 1, nothing more
	/// is read and quest state is left as it was.
	/// </summary>
	public static bool parseFromSaveString_(System.IO.BinaryReader reader)
	{
		int savenumber = reader.ReadInt32();
		if(savenumber == 1)
		{
			// The loop uses the count stored in the stream, not mTotal.
			int totalQuests = reader.ReadInt32();

			cQuest q = null;

			for(int j = 0; j < totalQuests;j++)
			{
				q = getFromIndex(j);

				//bool hasquest
				if(reader.ReadBoolean())
				{
					int questTo = reader.ReadInt32();

					// getSafe gives null for a node index beyond this quest's node array, which
					// leaves the quest not started.
					q.mQuestCurrentlyAtNode = q.getSafe(questTo);

					cQuestNode n;
					for (int i = 0; i <= questTo; i++)
					{
						n = q.getSafe(i);

						// A bool is read even when the node is missing, so the stream stays in
						// step with the number of flags the writer wrote.
						if (n != null)
						{
							n.mHasBeenActivated = reader.ReadBoolean();
						}
						else
						{
							reader.ReadBoolean();
						}
					}
				}
				else
				{
					cUtil.log("44");
					// A quest saved without a current node is set back to not started.
					if (q != null) q.mQuestCurrentlyAtNode = null;

				}
			}
		}

		return true;
	}

	public static void completeLoadDatabase()
	{

	}
}
