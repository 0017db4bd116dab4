/*
 * Wall that loses HP to missile hits and breaks when HP runs out. Breaking disables its collider,
 * hides the HP bar and plays the delete animation, whose requestDelete event deactivates the
 * GameObject and destroys this component.
 */
using Spine;
using UnityEngine;


public class cMapObjectType_BreakableWall : cMapObjectType
{
	private const string ANIM_HIT = "wobble";

	private const string ANIM_DELETE = "delete";

	private const string ANIM_EVENT_DELETE = "requestDelete";

	public cMapHPBar mMapHPBar;

	/// <summary>
	/// HP is a fraction starting at 1; the bar is shown as mHP out of 1.
	/// </summary>
	private float mHP = 1f;

	public float mPercentOfHPToTakeEachHit = 0.1f;

	public bool mOnlyPlayersCanDestroy = true;

	public DBAudioSFX_SO.enumMapObject m_SFX_Hit;

	public void Awake()
	{
		base.Awake();
		if (mMapHPBar)
		{
			mMapHPBar.setActive(false);
		}
	}

	public void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e)
	{
		if (e.Data.Name != ANIM_EVENT_DELETE)
		{
			return;
		}
		base.gameObject.SetActive(false);
		Object.Destroy(this);
	}

	public override void missle_ProcessHit(cMissle m, out bool shouldDestroyAfter)
	{
		// Once broken, missiles pass through and are not destroyed.
		if (mHP <= 0f)
		{
			shouldDestroyAfter = false;
			return;
		}
		shouldDestroyAfter = true;
		// Missiles without a player source are still destroyed but deal no damage.
		if (mOnlyPlayersCanDestroy && (m.mSourceEntity == null || m.mSourceEntity.mPlayerData == null))
		{
			return;
		}
		// Each hit removes the per-hit share times a random factor from 0.9 to 1.5: the default
		// 0.1 takes 0.09 to 0.15, so roughly 7 to 12 hits break the wall.
		mHP -= mPercentOfHPToTakeEachHit * cUtil.randomFloat(0.9f, 1.5f);
		if (mHP <= 0f)
		{
			Collider2D wallCollider = base.transform.GetComponent<Collider2D>();
			if (wallCollider != null)
			{
				wallCollider.enabled = false;
			}
			if (mMapHPBar)
			{
				mMapHPBar.setActive(false);
			}
			mSpineHelper.play(ANIM_DELETE, false, 0, true);
			PlaySFX(true);
		}
		else
		{
			mSpineHelper.play(ANIM_HIT, false, 0, true);
			cAudioSFX.play(m_SFX_Hit, 1f, null);
			if (mMapHPBar)
			{
				mMapHPBar.setActive(true);
				mMapHPBar.set(mHP, 1f);
			}
		}
	}
}
