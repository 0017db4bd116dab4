/*
 * One board slot holding a stack of placed cards, up to MAX_CARDS_ONSLOT. card_AddCard records the
 * card and its stack index and refreshes the label. The position methods work out where the next
 * card sits from how many cards are already stacked. The label shows the count out of capacity and
 * takes the colour of the bottom card's owner, and card_FlipAllCardsAndSetBelongToPlayer hands a
 * whole stack to one player.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class cCardSlot_GameObject : MonoBehaviour
{
	public Transform mCardStackingDistance;

	public Transform mTransform_CardBeingComparedToCardUnderneath_YDistance;

	public TextMeshProUGUI mText_StackLabel;

	public Image mImage_StackLabel_BelongToPlayerColor;

	public cGUIModule_CanvasGroupFader mImage_StackLabel_BelongToPlayerColor_CanvasFader;

	[NonSerialized]
	public int mIndexInArray;

	[NonSerialized]
	public cCard_GameObject[] mCardsOnSlot = new cCard_GameObject[cCardGameManager.MAX_CARDS_ONSLOT];

	[NonSerialized]
	public int mCardsOnSlot_Total;

	[NonSerialized]
	public cGUIButton mButton;

	public void fullyInit(int indexIn)
	{
		this.mIndexInArray = indexIn;
		// mButton stays null until this runs.
		this.mButton = cWindow_CardGame.mSpecificClassInstance.button_CreateFromUIImageTransform(base.transform, null, cWindow.BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NONE);
	}

	public void reset_ForAboutToPlayAGame()
	{
		for (int i = 0; i < this.mCardsOnSlot_Total; i++)
		{
			this.mCardsOnSlot[i] = null;
		}
		this.mCardsOnSlot_Total = 0;
		this.syncStackLabel(true);
	}

	public bool isFull()
	{
		return this.mCardsOnSlot_Total >= this.mCardsOnSlot.Length;
	}

	public void setTargetLocalPositionForCardAboutToBePlaced(cCard_GameObject cardIn)
	{
		Vector3 localPosition = base.transform.localPosition;
		// Each card already on the slot shifts the next one by one stacking step: with 2 cards and
		// a step of (0, -10), the card lands 20 units below the slot.
		localPosition.x += this.mCardStackingDistance.localPosition.x * this.mCardsOnSlot_Total;
		localPosition.y += this.mCardStackingDistance.localPosition.y * this.mCardsOnSlot_Total;
		// The spot is also stored as the card's parked position, which the compare variant below
		// does not do.
		cardIn.mLocalPosition_CurrentlyParkedAt = localPosition;
		cardIn.movement_GoTo(localPosition, true, false);
	}

	public void setTargetLocalPositionForCard_MoveDownwards_AboutToBeCompared(cCard_GameObject cardIn)
	{
		Vector3 localPosition = base.transform.localPosition;
		localPosition.x += this.mCardStackingDistance.localPosition.x * this.mCardsOnSlot_Total;
		localPosition.y += this.mCardStackingDistance.localPosition.y * this.mCardsOnSlot_Total;
		// Adds the extra drop used while a card is compared with the one beneath it.
		localPosition.y += this.mTransform_CardBeingComparedToCardUnderneath_YDistance.localPosition.y;
		cardIn.movement_GoTo(localPosition, true, false);
	}

	public bool hasSpaceForMoreCards()
	{
		return this.mCardsOnSlot_Total < this.mCardsOnSlot.Length;
	}

	public bool is1AwayFromBeingFull()
	{
		return this.mCardsOnSlot_Total == this.mCardsOnSlot.Length - 1;
	}

	public void syncStackLabel(bool flashCanvasFader)
	{
		if (this.mText_StackLabel != null)
		{
			this.mText_StackLabel.text = this.mCardsOnSlot_Total.ToString() + "/" + this.mCardsOnSlot.Length.ToString();
		}
		if (this.mImage_StackLabel_BelongToPlayerColor != null)
		{
			// The colour follows the bottom card's owner; an empty stack or a bottom card with no
			// owner shows the greyed-out colour.
			if (this.mCardsOnSlot_Total > 0 && this.mCardsOnSlot[0].mBelongsToPlayer != null)
			{
				this.mImage_StackLabel_BelongToPlayerColor.color = (this.mCardsOnSlot[0].mBelongsToPlayer.isCardPlayer1() ? cColor.mColor_CardGame_BelongToPlayer1.mColor : cColor.mColor_CardGame_BelongToPlayer2.mColor);
			}
			else
			{
				this.mImage_StackLabel_BelongToPlayerColor.color = cColor.mColor_ButtonGreyedOut_SolidAlpha;
			}
		}
		if (this.mImage_StackLabel_BelongToPlayerColor_CanvasFader != null)
		{
			this.mImage_StackLabel_BelongToPlayerColor_CanvasFader.requestFade();
		}
	}

	public void syncStackLabel_BelongToPlayerColor_Only()
	{
		if (this.mImage_StackLabel_BelongToPlayerColor != null)
		{
			if (this.mCardsOnSlot_Total > 0 && this.mCardsOnSlot[0].mBelongsToPlayer != null)
			{
				this.mImage_StackLabel_BelongToPlayerColor.color = (this.mCardsOnSlot[0].mBelongsToPlayer.isCardPlayer1() ? cColor.mColor_CardGame_BelongToPlayer1.mColor : cColor.mColor_CardGame_BelongToPlayer2.mColor);
				return;
			}
			this.mImage_StackLabel_BelongToPlayerColor.color = cColor.mColor_ButtonGreyedOut_SolidAlpha;
		}
	}

	/// <summary>
	/// The slot must have space (see hasSpaceForMoreCards), because the card is written at index
	/// mCardsOnSlot_Total.
	/// </summary>
	public void card_AddCard(cCard_GameObject cardIn)
	{
		this.mCardsOnSlot[this.mCardsOnSlot_Total] = cardIn;
		cardIn.mCardSlot_CurrentlyOn = this;
		cardIn.mCardSlot_CurrentlyOn_IndexInStack_0IsBottom = this.mCardsOnSlot_Total;
		this.mCardsOnSlot_Total++;
		this.syncStackLabel(true);
	}

	public cCard_GameObject getCardSafe(int indexIn)
	{
		// Checks the index against capacity rather than mCardsOnSlot_Total, so any in-range index
		// reads the array directly.
		if (indexIn < 0 || indexIn >= this.mCardsOnSlot.Length)
		{
			return null;
		}
		return this.mCardsOnSlot[indexIn];
	}

	public bool card_FlipAllCardsAndSetBelongToPlayer(cCardGamePlayer playerIn)
	{
		bool anyOwnedByOther = false;
		for (int i = 0; i < this.mCardsOnSlot_Total; i++)
		{
			if (this.mCardsOnSlot[i].mBelongsToPlayer != playerIn)
			{
				anyOwnedByOther = true;
				break;
			}
		}
		// Nothing flips when every card already belongs to playerIn. Otherwise every card flips,
		// including ones already owned, and the return value tells the caller whether a flip
		// happened.
		if (anyOwnedByOther)
		{
			for (int j = 0; j < this.mCardsOnSlot_Total; j++)
			{
				this.mCardsOnSlot[j].animation_FlipColor____CallFromCardSlotOnly(playerIn);
			}
			this.syncStackLabel_BelongToPlayerColor_Only();
		}
		return anyOwnedByOther;
	}
}
