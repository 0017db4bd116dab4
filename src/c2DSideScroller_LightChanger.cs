/*
 * When an entity with a player controller enters this trigger, sets the game's lighting color and
 * passes it to cLightManager.
 */
using UnityEngine;

public class c2DSideScroller_LightChanger : MonoBehaviour
{
	public Color	mColor;

	private cEntity mWorkingEntity;

	void	Awake()
	{
	}
	void OnTriggerEnter2D(Collider2D c)
	{
		mWorkingEntity = c.gameObject.GetComponent<cEntity>();

		if (mWorkingEntity != null)
		{
			if (mWorkingEntity.mControlledByPlayer != null)
			{
				cAppState_Game.mSpecificClassInstance.mLightingColor = mColor;
				cLightManager.setColor( mColor, true );
			}
		}
	}
}
