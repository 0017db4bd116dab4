/*
 * Shows one card's comparison stat as a battle marker that is animated over time. request_Show
 * fills in the text and colour, places the marker on the card's stat text, and slides it to a
 * target height while it fades in. After that, each Update moves it through GOING_UP, TOPREACHED
 * and CENTERING toward the midpoint with its competitor marker, and then it fades out. Movement
 * uses two cPercChanger lerps, one for x and one for y, and the fade is handled by mCanvasFader.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class cCardBattleMarker_GameObject : MonoBehaviour
{
	/// <summary>
	/// While hiding, the marker counts as active only until the fader's opacity reaches its target.
	/// After that, state_Update stops touching it.
	/// </summary>
	public bool isActive()
	{
		return this.mState_Current != STATE_INACTIVE && (this.mState_Current != STATE_HIDING || this.mCanvasFader.mPercChanger_PageOpacity.mCurrent != this.mCanvasFader.mPercChanger_PageOpacity.mTarget);
	}

	public void animation_Show(bool immediately)
	{
		this.mCanvasFader.requestVisible(immediately, 1f, 0f);
	}

	public void animation_Hide(bool immediately, float speedMultIn = 1f)
	{
		this.mCanvasFader.requestHidden(immediately, speedMultIn);
		// A hide that is not immediate enters HIDING, so the marker keeps updating during the
		// fade.
		this.state_Set((!immediately) ? STATE_HIDING : STATE_INACTIVE, 0f);
	}

	public void movement_GoTo(Vector3 posIn, bool immediately)
	{
		// An immediate move snaps into place and stops any slide; otherwise both lerps restart
		// from the current position.
		if (immediately)
		{
			base.transform.position = posIn;
			this.mAutomove_IsActive = false;
		}
		else
		{
			this.mAutomove_IsActive = true;
			this.mPercChanger_AutomoveX.setTarget_AndResetDampeningTime(base.transform.position.x, posIn.x);
			this.mPercChanger_AutomoveY.setTarget_AndResetDampeningTime(base.transform.position.y, posIn.y);
		}
	}

	/// <summary>
	/// Writes each lerp that is still changing into the position, and turns automove off once
	/// neither one changes.
	/// </summary>
	private bool movement_Update()
	{
		Vector3 position = base.transform.position;
		bool isMoving = false;
		if (this.mPercChanger_AutomoveX.updateLerp(Time.deltaTime))
		{
			position.x = this.mPercChanger_AutomoveX.mCurrent;
			isMoving = true;
		}
		if (this.mPercChanger_AutomoveY.updateLerp(Time.deltaTime))
		{
			position.y = this.mPercChanger_AutomoveY.mCurrent;
			isMoving = true;
		}
		base.transform.position = position;
		this.mAutomove_IsActive = isMoving;
		return isMoving;
	}

	/// <summary>
	/// The winner is moved last among its siblings, so Unity's UI draws it on top of the loser.
	/// </summary>
	public void request_Show(cCard_GameObject belongToCard, cCardBattleMarker_GameObject competitorMarker, int sourceStatIndex, Vector3 autoMoveTargetPositionIn, bool isWinner, bool isVerticalComparison = false)
	{
		this.mLinkedCard = belongToCard;
		this.mBattleMarker_Competitor = competitorMarker;
		this.mIsWinner = isWinner;
		this.mIsVerticalComparison = isVerticalComparison;
		this.sync();
		this.state_Set(STATE_GOING_UP, 0.14f);
		base.transform.position = this.mLinkedCard.mText_StatArray_Attack[sourceStatIndex].transform.position;
		this.movement_GoTo(new Vector3(base.transform.position.x, autoMoveTargetPositionIn.y), false);
		this.animation_Show(false);
		if (isWinner)
		{
			base.transform.SetAsLastSibling();
		}
	}

	private void state_Set(int stateIn, float delayIn = 0f)
	{
		this.mState_Current = stateIn;
		this.mState_Delay = delayIn;
	}

	public void state_Update()
	{
		if (!this.isActive())
		{
			return;
		}
		if (this.mAutomove_IsActive)
		{
			this.movement_Update();
		}
		// Movement runs before the delay check, so slides go on while the state waits.
		if (this.mState_Delay > 0f)
		{
			this.mState_Delay -= Time.deltaTime;
			return;
		}
		if (this.mState_Current == STATE_GOING_UP)
		{
			if (!this.mAutomove_IsActive)
			{
				this.state_Set(STATE_TOPREACHED, 0.25f);
			}
		}
		else if (this.mState_Current == STATE_TOPREACHED)
		{
			// A loser hides at once, which replaces CENTERING with HIDING while its slide goes on.
			// Only the winner reaches CENTERING, and it hides after the 0.4 delay.
			this.state_Set(STATE_CENTERING, 0.4f);
			if (this.mIsVerticalComparison)
			{
				float y = (base.transform.position.y + this.mBattleMarker_Competitor.transform.position.y) * 0.5f;
				this.movement_GoTo(new Vector3(base.transform.position.x, y), false);
			}
			else
			{
				float x = (base.transform.position.x + this.mBattleMarker_Competitor.transform.position.x) * 0.5f;
				this.movement_GoTo(new Vector3(x, base.transform.position.y), false);
			}
			if (!this.mIsWinner)
			{
				this.animation_Hide(false, 0.8f);
			}
		}
		else if (this.mState_Current == STATE_CENTERING)
		{
			this.animation_Hide(false, 0.8f);
		}
	}

	private void sync()
	{
		if (this.mLinkedCard != null)
		{
			if (this.mLinkedCard.mStat_CurrentlyUsingForComparison_Extra > 0)
			{
				// With an extra amount the text reads base plus extra, such as "5+2", and the
				// element icon is shown when the card has one.
				this.mText_Stat.text = this.mLinkedCard.mStat_CurrentlyUsingForComparison.ToString() + "+" + this.mLinkedCard.mStat_CurrentlyUsingForComparison_Extra.ToString();
			}
			else
			{
				this.mText_Stat.text = (this.mLinkedCard.mStat_CurrentlyUsingForComparison.ToString() ?? "");
			}
			this.mImage_ColorBackground.color = ((!this.mLinkedCard.mBelongsToPlayer.isCardPlayer1()) ? cColor.mColor_CardGame_BelongToPlayer2.mColor : cColor.mColor_CardGame_BelongToPlayer1.mColor);
			if (this.mImage_Element)
			{
				if (this.mLinkedCard.mStat_CurrentlyUsingForComparison_Extra > 0)
				{
					this.mImage_Element.sprite = this.mLinkedCard.mImage_Element.sprite;
					this.mImage_Element.enabled = (this.mImage_Element.sprite != null);
				}
				else
				{
					this.mImage_Element.enabled = false;
				}
			}
		}
	}

	public void Update()
	{
		this.state_Update();
	}

	public cGUIModule_CanvasGroupFader mCanvasFader;

	public TextMeshProUGUI mText_Stat;

	public Image mImage_ColorBackground;

	public Image mImage_Element;

	public const int STATE_INACTIVE = 0;

	public const int STATE_GOING_UP = 1;

	public const int STATE_TOPREACHED = 2;

	public const int STATE_CENTERING = 3;

	public const int STATE_HIDING = 4;

	[NonSerialized]
	public int mState_Current;

	[NonSerialized]
	public float mState_Delay;

	[NonSerialized]
	public cCard_GameObject mLinkedCard;

	[NonSerialized]
	public cCardBattleMarker_GameObject mBattleMarker_Competitor;

	[NonSerialized]
	public bool mIsVerticalComparison;

	[NonSerialized]
	public bool mIsWinner;

	[NonSerialized]
	public bool mAutomove_IsActive;

	[NonSerialized]
	public cPercChanger mPercChanger_AutomoveX = new cPercChanger(0f, 2f, 0.75f);

	[NonSerialized]
	public cPercChanger mPercChanger_AutomoveY = new cPercChanger(0f, 2f, 0.75f);
}
