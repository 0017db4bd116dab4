/*
 * Extra target included only while within mRange of the average position of players passing isOK,
 * on top of the base inclusion rules.
 */
using UnityEngine;

public class cCameraExtraFollowTarget_OnlyWhenNear_Radius : cCameraExtraFollowTarget
{
	public float mRange = 1f;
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
		// With no valid players, the average stays at the origin.
		if(playersTotal > 0)
		{
			playerPosition /= playersTotal;
		}
		return base.shouldBeIncluded() && cUtil.isInRange((Vector2)(transform.position - playerPosition), mRange);
	}
}
