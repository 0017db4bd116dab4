/*
 * Shows an obtained item: the object starts hidden, setSprite assigns an optional sprite,
 * reactivates it and plays the show animation and particles, and anim_Event_Done hides it again.
 */
using UnityEngine;

public class c2DSideScroller_ItemObtain : MonoBehaviour
{
	public string				mAnimName = "itemShow";

	public SpriteRenderer 		mSpriteRenderer;

	public Animator				mAnimator;

	public ParticleSystem		m_ParticleSystem;

	public cUnityAnimationHelper	mAnimHelper;

	void	Awake()
	{
		mAnimHelper = new cUnityAnimationHelper( mAnimator );

		gameObject.SetActive( false );
	}

	public void	setSprite( Sprite s, bool playAnimNow = true )
	{
		if (s != null)
			cUtil.log( "CHEST set sprite=" + s.name);
		else
			cUtil.log( "CHEST set sprite= null spr" );

		// A null sprite keeps the previous one but still shows the object.
		if (s != null)
			mSpriteRenderer.sprite = s;

		gameObject.SetActive(true);

		if (playAnimNow)
			playAnim();
	}

	public void	playAnim()
	{
		mAnimHelper.play( mAnimName, false, false, 0, true, false);

		if (m_ParticleSystem)
			m_ParticleSystem.Play();
	}

	public void anim_Event_Done()
	{
		gameObject.SetActive(false);
	}
}
