/*
 * Extra target with hysteresis around the players' average position. It joins inside mRange_XHalf
 * by mRange_YHalf, and leaves only beyond the larger of those and the leave ranges.
 */
using UnityEngine;

public class cCameraExtraFollowTarget_OnlyWhenNear_Rect : cCameraExtraFollowTarget
{
	public float mRange_XHalf = 1f;
	public float mRange_YHalf = 1f;
	public float mRange_Leave_XHalf = 1f;
	public float mRange_Leave_YHalf = 1f;
	private bool mIsCurrentlyIncluded;
	public new void OnValidate()
	{
		if(mBias < 1)
		{
			mBias = 1;
		}
	}
	public override bool shouldBeIncluded()
	{
		if(!gameObject.activeSelf || !gameObject.activeInHierarchy)
		{
			return false;
		}
		Vector3 playerPosition = Vector2.zero;
		int playersTotal = 0;
		int i;
		for(i = 0; i < cGameSaveManager.mPlayerEntitiesInGameSave.Length; i ++)
		{
			if(cGameSaveManager.mPlayerEntitiesInGameSave[i] != null && cGameSaveManager.mPlayerEntitiesInGameSave[i].isOK(true))
			{
				playerPosition += cGameSaveManager.mPlayerEntitiesInGameSave[i].transform.position;
				playersTotal ++;
			}
		}
		if(playersTotal > 0)
		{
			playerPosition /= playersTotal;
		}
		// It is also dropped during a fade to black. With a join half-width of 2 and a leave
		// half-width of 3, it joins at an x offset of 1.5, stays at 2.5 and drops at 3.5.
		mIsCurrentlyIncluded = base.shouldBeIncluded() && !cFadeManager.isCurrentlyFadingToBlack() && (mIsCurrentlyIncluded ? cUtil.isInRange_Rect((Vector2)(transform.position - playerPosition), Mathf.Max(mRange_Leave_XHalf, mRange_XHalf), Mathf.Max(mRange_Leave_YHalf, mRange_YHalf)) : cUtil.isInRange_Rect((Vector2)(transform.position - playerPosition), mRange_XHalf, mRange_YHalf));
		
		return mIsCurrentlyIncluded;
	}
}
