/*
 * A coin collected on collision. The item is given only once across saves, tracked by an attached
 * cSavedSwitch, and later visits show already-got animations. Collecting also marks the coin's
 * slot in the current level data and tells cGUIModule_CollectableCoin. mHasGotSinceAwake blocks a
 * second pickup for the lifetime of this object.
 */
using UnityEngine;

public class cMapObjectType_CollectableItem : cMapObjectType
{
	private const float mAlphaVal_ForAlreadyCollected = 0.6f;

	private const string ANIM_IDLE = "idle";

	private const string ANIM_COLLECT = "collect";

	private const string ANIM_IDLE_ALREADYGOT = "idle_AlreadyGot";

	private const string ANIM_COLLECT_ALREADYGOT = "collect_AlreadyGot";

	private const string ANIM_INVISIBLE = "invisible";

	public DBItemTQ.item mItem;

	[Range(1f, 5f)]
	public int mCollectableCoinIndex = 1;

	public int mQuantity = 1;

	private cSavedSwitch mSavedSwitch;

	/// <summary>
	/// Set on the first collection. It also makes both interaction checks return false afterwards.
	/// </summary>
	private bool mHasGotSinceAwake;

	public bool hasAwoke;

	public void Start()
	{
		if (!cCore.mHasLoadedAppResources)
		{
			return;
		}
		mSavedSwitch = GetComponent<cSavedSwitch>();
		// A coin saved as collected idles in its already-got animation at 0.6 alpha.
		if (mSavedSwitch != null && mSavedSwitch.mHasBeenActivated__)
		{
			mSpineHelper.play(ANIM_IDLE_ALREADYGOT, loop: true);
			mSpineHelper.mSkeleton.A = 0.6f;
		}
		// mCollectableCoinIndex counts from 1, in the range 1 to 5, while the GUI and the level
		// array count from 0. Index 3 maps to slot 2.
		cGUIModule_CollectableCoin.notify_InitCoin(this, mCollectableCoinIndex - 1);
	}

	public override string getInteractionDescription(cEntity sourceEntity)
	{
		return "Open";
	}

	public override bool interaction_CanInteractWith(cEntity e)
	{
		return interaction_CanInteractWithOnCollision(e);
	}

	public override bool interaction_CanInteractWithOnCollision(cEntity e)
	{
		return !mHasGotSinceAwake;
	}

	public override void interaction_ProcessInteractionOnCollision(cEntity e, bool isAlternativeInteraction)
	{
		if (mHasGotSinceAwake)
		{
			return;
		}
		mHasGotSinceAwake = true;
		bool alreadyGot = true;
		// With no cSavedSwitch, alreadyGot stays true. No item is given and the already-got
		// collect animation plays.
		if (mSavedSwitch != null && !mSavedSwitch.mHasBeenActivated__)
		{
			alreadyGot = false;
			cItemData itemData = DBItem.getSafe(mItem);
			if (itemData != null)
			{
				e.mInventory.addItem(itemData, mQuantity);
			}
			mSavedSwitch.SetValue(true, true);
		}
		cLevelData levelData = cLevelManager.mCurrentLevelData;
		// Indexes past the array length are skipped rather than written.
		if (levelData != null && mCollectableCoinIndex - 1 < levelData.mCoinGot___KindaNeededAsPatchedInForLevelProgress.Length)
		{
			levelData.mCoinGot___KindaNeededAsPatchedInForLevelProgress[mCollectableCoinIndex - 1] = true;
		}
		PlaySFX(fromPosition: false);
		cGUIModule_CollectableCoin.notify_CollectCoin(this);
		mSpineHelper.play(alreadyGot ? ANIM_COLLECT_ALREADYGOT : ANIM_COLLECT);
	}

	public override void missle_ProcessHit(cMissle m, out bool shouldDestroyAfter)
	{
		shouldDestroyAfter = false;
	}
}
