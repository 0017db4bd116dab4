/*
 * Shows one party member on the battle-victory screen: portrait, name, level, gained EXP and an
 * EXP bar, plus a level-up animation. fullyInit creates the animation helper and hides the
 * level-up object once, and sync and syncEXP call it first. sync binds the entity and sets the bar
 * at once. syncEXP reuses the bound entity and lets the bar wrap to zero when the new EXP is
 * lower, as after a level-up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cGUIModule_BattleWinCollection : MonoBehaviour
{
	private const string ANIM_LEVELUP = "levelup";


	public Image mCharacterPortrait;
	public TextMeshProUGUI mName;
	public TextMeshProUGUI mEXP;
	public TextMeshProUGUI mLevel;
	public cGUIModule_ProgressBar_Juiced mProgressBar_;
	public Animator mAnimator_LevelUp;
	[NonSerialized]
	public cEntityType mLinkedEntityType;
	private cUnityAnimationHelper mUnityAnimHelper_LevelUp;

	private bool mHasInit;


	public void fullyInit()
	{
		if (mHasInit)
			return;

		mHasInit = true;

		mUnityAnimHelper_LevelUp = new cUnityAnimationHelper(mAnimator_LevelUp);
		mAnimator_LevelUp.gameObject.SetActive(false);
	}
	public void setActive(bool valIn)
	{
		gameObject.SetActive(valIn);
	}
	/// <summary>
	/// Needs fullyInit to have run, since the helper is created there.
	/// </summary>
	public void anim_DoLevelUpAnim()
	{
		mAnimator_LevelUp.gameObject.SetActive(true);
		mUnityAnimHelper_LevelUp.play(ANIM_LEVELUP, true, false, -1, true, false);
	}
	public void sync(cEntityType et, float exp)
	{
		fullyInit();

		mLinkedEntityType = et;

		if (mCharacterPortrait != null)
		{
			mCharacterPortrait.sprite = et.battle_ResolveTurnIcon();
			mCharacterPortrait.enabled = mCharacterPortrait.sprite != null;
		}

		cMoreIndepthData mid = et ? et.getMoreIndepthData() : null;
		if (mid != null)
		{
			mName.text = et.getName_CharacterNameIfPossible();
			mLevel.text = mid.mLevel.ToString() ?? "";
			// The number shown comes from the exp argument, not from the entity; the bar uses the
			// entity's EXP and EXP to next level.
			mEXP.text = cUtil.intToFormattedString((int)exp);
			mProgressBar_.Set(mid.mEXP, mid.mEXPTNL, true);
		}
	}
	public void syncEXP(float exp)
	{
		fullyInit();

		cMoreIndepthData mid = mLinkedEntityType ? mLinkedEntityType.getMoreIndepthData() : null;
		if (mid != null)
		{
			mLevel.text = mid.mLevel.ToString() ?? "";
			mEXP.text = cUtil.intToFormattedString((int)exp);
			mProgressBar_.Set_WrapCurrentToZeroIfNewIsLess(mid.mEXP, mid.mEXPTNL);
		}
	}
}
