/*
 * Eases a transform's x scale between -1 and 1 through a cPercChanger so it faces the first alive
 * player-controlled entity.
 */
using UnityEngine;

public class cMapObject_Ext_FacePlayer : MonoBehaviour
{
	

	[System.NonSerialized]
	public cPercChanger mPercChanger_Flip = new cPercChanger(-1, 10, 0);
	public Transform m_Flip;
	public bool m_InvertDir = false;

	public void flip_Set(bool isLeft)
	{
		// Left maps to +1 and right to -1; m_InvertDir flips the sign when the scale is applied.
		mPercChanger_Flip.setTarget(isLeft ? 1 : -1);
	}
	public void flip_Update(bool forceNow = false)
	{
		// Scale is rewritten only when updateLinear returns true or forceNow is set.
		if(mPercChanger_Flip.updateLinear(Time.deltaTime) || forceNow)
		{
			m_Flip.localScale = new Vector2(
				(m_InvertDir ? -1 : 1) * mPercChanger_Flip.mCurrent, 
				m_Flip.localScale.y); 

		}
	}

	public void Update()
	{
		if(cCore.mAppState_Current == null || cCore.mAppState_Current.m_IsReady == false)
		{
			return;
		}
		cEntity player = cGameSaveManager.playerEntity_GetFirstAlivePlayer_MustBeControlledByPlayer();
		if(player != null)
		{
			this.flip_Set(player.transform.position.x - this.transform.position.x < 0);
		}
		flip_Update();
	}
}
