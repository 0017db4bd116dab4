/// <summary>
/// Per-fish journal data for one cItemData: fixed size, rarity and journal-goal settings, plus
/// progress counters that are cleared for each new game. setFishingData stores the settings and
/// also registers the owning item with the fishing journal.
/// </summary>
public class cItemData_FishingData {
	public        cItemData mLinkedItemData;
	public        cReward mRewardForCompletion;
	public int           mNumberCaught;
	public bool       mHasCaughtHugeOne;
	public float           mLargestFoundCM;






	//BUILDER
	public cItemData_FishingData(cItemData parent) {
		mLinkedItemData = parent;
	}

	public void resetForNewGame_() {
		// Clears progress only; the size, rarity, goal and reward settings stay.
		mNumberCaught           = 0;
		mHasCaughtHugeOne       = false;
		mLargestFoundCM         = 0;
	}

	public bool hasCaughtOne() {
		return mNumberCaught > 0;
	}

	public float mFishing_SizeInCMMax = 1;
	public float mFishing_RarirtyMult = 1;
	public int   mTotalNeededForJournalCompletion = 1;

	public void setFishingData(float maxCMSizeIn, float rarirtyIn, int totalNeededForJournalCompletion, cReward rewardOnJournalComplete) {
		mFishing_SizeInCMMax = maxCMSizeIn;
		mFishing_RarirtyMult = rarirtyIn;
		mTotalNeededForJournalCompletion = totalNeededForJournalCompletion;
		mRewardForCompletion = rewardOnJournalComplete;

		cFishingGameManager.fishingJournal_AddFishItemDataFromItemDataInit(mLinkedItemData);
	}


}
