/*
 * Holds one player's fishing minigame state: the current state, the casting, bite and catch
 * values, and the lure object in the world. isActive compares the state against
 * cFishingGameManager.STATE_INACTIVE, and resetForNewGame returns to that state and clears the
 * area and reeling flag, leaving the other values and the lure as they are.
 */
using UnityEngine;

public class cFishingGameData
{
	public cPlayerData mLinkedPlayerData;
    public int mCurrentState;
    public Vector3 mCurrentDirection;
    public bool mInput_HasRecievedFreshClickThisState;
	private cFishingGameLure mMinigame_LureObject;
	public cPercChanger mMinigame_PercChanger_CastingPower = new cPercChanger(0, 1f, 0f);
	public float mMinigame_DoingCast_TimeLeft = 1.0f;
	public float mMinigame_DoingCast_TimeLeft_OutOf = 1.0f;
	public bool mMinigame_IsReeling = false;
	public float mMinigame_WaitingForBite_TimeSinceLastReel = 0;
	public float mMinigame_LureBit_TimeLeftSinceBit = 0;
	public int mMinigame_Catching_FishState = 0;
	public cItemData mMinigame_Catching_FishItemData;
	public float mMinigame_Catching_FishSizeMult_0To1 = 1;
	public float mMinigame_Catching_FishSize_FinalSizeInCM = 1;
	public float mMinigame_Catching_CurrentDifficulty_0To1 = 1f;
	public float mMinigame_Catching_FishRarity_EXPRewardMult = 1;
	public float mMinigame_Catching_FishStamina = 1;
	public float mMinigame_Catching_FishSpeed = 1;
	public float mMinigame_Catching_ReelSpeed = 1;
	public float mMinigame_Catching_LineHP = 1;
	public float mMinigame_Catching_MaxDistanceFromPlayer = 100;
	public float mMinigame_Catching_DistanceFromPlayer = 1;
	public float mMinigame_FishingSkill_Mult_0to1 = 1;
	public cPercChanger mMinigame_Catching_PercChanger_FishVelocityRandom = new cPercChanger(1, 1, 0);
	public cPercChanger mMinigame_Catching_PercChanger_FishHeight_Random = new cPercChanger(1, 1, 0);
	public cPercChanger mMinigame_Catching_PercChanger_FishHorizontal_Random = new cPercChanger(1, 1, 0);
	public cPercChanger mMinigame_Catching_PercChanger_FishRotation_Random = new cPercChanger(1, 1, 0);
	public cPercChanger mMinigame_Catching_PercChanger_FishDirectionScaleX = new cPercChanger(1, 1, 0);
	public cFishingAreaData mMinigame_Catching_CurrentFishingArea;
	public bool mCompleted_TimeLeftTillEnd_DoneSFX = false;
	public float mCompleted_TimeLeftTillEnd = 0;
	public cFishingGameData(cPlayerData p)
	{
		this.mLinkedPlayerData = p;
	}
    public bool isActive()
    {
		return (this.mCurrentState != cFishingGameManager.STATE_INACTIVE);
    }
	public void resetForNewGame()
	{
		this.mCurrentState = cFishingGameManager.STATE_INACTIVE;
		this.mMinigame_Catching_CurrentFishingArea = null;
		this.mMinigame_IsReeling = false;
	}
	public bool hasActiveLureGameObject(out GameObject lure)
	{
		// The out value is the lure's GameObject whenever one exists, even when the result is
		// false because the lure is inactive.
		lure = this.mMinigame_LureObject != null ? this.mMinigame_LureObject.gameObject : null;
		return (this.mMinigame_LureObject != null && this.mMinigame_LureObject.mIsActive == true);
	}
	public cFishingGameLure getLureGameObject()
	{
		// The lure is spawned on first use only, linked back to this data and kept across scene
		// loads, so later calls return the same object.
		if(this.mMinigame_LureObject == null)
		{
			this.mMinigame_LureObject = cSpawnManager.spawnFishingLureObject().GetComponent<cFishingGameLure>();
			this.mMinigame_LureObject.mLinkedFishingGameData = this;
			GameObject.DontDestroyOnLoad(mMinigame_LureObject);
		}
		return this.mMinigame_LureObject;
	}
}
