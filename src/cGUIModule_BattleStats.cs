/*
 * Shows a combatant's name, HP and MP bars, and HP/MP numbers. sync binds the entity: on the first
 * call it shows or hides the panel and sets bars without animation, and on later calls it animates
 * them. syncCurrent refreshes from the bound entity with formatted numbers. Entities without
 * in-depth data show an empty MP bar (0 of 1) and keep their old MP text.
 */
using System;
using UnityEngine;
using TMPro;

public class cGUIModule_BattleStats : MonoBehaviour
{
	public TextMeshProUGUI mText_Name;
	public cGUIModule_ProgressBar_Juiced mBar_HP;
	public cGUIModule_ProgressBar_Juiced mBar_MP;
	public TextMeshProUGUI mText_HP;
	public TextMeshProUGUI mText_MP;
	[NonSerialized]
	private cEntityType mLinkedEntity;
	[NonSerialized]
	private bool mHasFullyInit;


	/// <summary>
	/// Only records that it ran; it sets nothing else.
	/// </summary>
	public void fullyInit()
	{
		if (mHasFullyInit)
			return;

		mHasFullyInit = true;
	}
	public void sync(cEntityType et, bool isFirstTime)
	{
		mLinkedEntity = et;

		cMoreIndepthData mid = et ? et.getMoreIndepthData() : null;

		// A first call with a null entity hides the panel; later calls with null leave bars and
		// text unchanged.
		if (isFirstTime)
		{
			if (et == null)
			{
				gameObject.SetActive(false);
			}
			else
			{
				if (!gameObject.activeSelf)
					gameObject.SetActive(true);

				mText_Name.text = et.getName_CharacterNameIfPossible();

				mBar_HP.Set(et.mStatHP_, et.mStatTHP, true);

				if (mid != null)
					mBar_MP.Set(mid.mStatMP, mid.mStatTMP, true);
				else
					mBar_MP.Set(0f, 1f, true);
			}
		}
		else if (et != null)
		{
			mBar_HP.Set(et.mStatHP_, et.mStatTHP, false);

			if (mid != null)
				mBar_MP.Set(mid.mStatMP, mid.mStatTMP, false);
			else
				mBar_MP.Set(0f, 1f, false);
		}


		// Text uses the raw float ToString here, while syncCurrent shows formatted integers.
		if (et != null)
		{
			if (mText_HP != null)
				mText_HP.text = et.mStatHP_.ToString() + "/" + et.mStatTHP.ToString();
			if (mText_MP != null && mid != null)
				mText_MP.text = mid.mStatMP.ToString() + "/" + mid.mStatTMP.ToString();
		}
	}

	/// <summary>
	/// Does nothing until sync has bound an entity.
	/// </summary>
	public void syncCurrent()
	{
		if (mLinkedEntity != null)
		{
			cMoreIndepthData mid = mLinkedEntity != null ? mLinkedEntity.getMoreIndepthData() : null;

			mBar_HP.Set(mLinkedEntity.mStatHP_, mLinkedEntity.mStatTHP, false);

			if (mid != null)
				mBar_MP.Set(mid.mStatMP, mid.mStatTMP, false);
			else
				mBar_MP.Set(0f, 1f, false);

			if (mText_HP != null)
				mText_HP.text = cUtil.intToFormattedString((int)mLinkedEntity.mStatHP_) + "/" + cUtil.intToFormattedString((int)mLinkedEntity.mStatTHP);
			if (mText_MP != null && mid != null)
				mText_MP.text = cUtil.intToFormattedString((int)mid.mStatMP) + "/" + cUtil.intToFormattedString((int)mid.mStatTMP);
		}
	}
}
