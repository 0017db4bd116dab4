/*
 * Runs a computer card player as a small state machine kept on the player in mAIState and the
 * counter mAIState_Sub. The set methods put the player into a starting state and pass a delay to
 * cCardGameManager.state_PauseUpdate, and each later update_AI call moves it one step on. A turn
 * goes from starting, through a few random practice picks, to resolving a card and a slot, and
 * then to committing the slot. A separate path picks one of the player's own cards out of the
 * opponent's deck. Every choice mixes chance with scoring, and a higher AI level makes the scored
 * choice win more often.
 */
using UnityEngine;

public class cCardAI
{
	/// <summary>
	/// Each setter resets the sub-counter to 0 before requesting the pause.
	/// </summary>
	public static void setAIPlayerJustAboutToStartTurn(cCardGamePlayer p)
	{
		p.mAIState = AI_STATE___STARTING_TURN;
		p.mAIState_Sub = 0;
		delay_JustSetTurn();
	}

	public static void setAIPlayerJustAboutToTakeOpponentCard(cCardGamePlayer p)
	{
		p.mAIState = AI_STATE___TAKEACARD;
		p.mAIState_Sub = 0;
		delay_TakeACard();
	}

	public static void setAIPlayerJustAboutToTakeOpponentCard_Confirm(cCardGamePlayer p)
	{
		p.mAIState = AI_STATE___TAKEACARD_CONFIRM;
		p.mAIState_Sub = 0;
		delay_TakeACard_Confirm();
	}

	/// <summary>
	/// The delay is the base constant times a random factor: with a factor between 1 and 1.7, 0.4
	/// gives about 0.4 to 0.68.
	/// </summary>
	private static void delay_JustSetTurn()
	{
		cCardGameManager.state_PauseUpdate(AI_STATE_____DELAY___STARTING_TURN * cUtil.randomFloat(1f, 1.7f));
	}

	private static void delay_Thinking()
	{
		cCardGameManager.state_PauseUpdate(AI_STATE_____DELAY___THINKING * cUtil.randomFloat(1f, 5f));
	}

	private static void delay_MakingAMove()
	{
		cCardGameManager.state_PauseUpdate(AI_STATE_____DELAY___MAKINGMOVE * cUtil.randomFloat(0.5f, 1.5f));
	}

	private static void delay_TakeACard()
	{
		cCardGameManager.state_PauseUpdate(AI_STATE_____DELAY___TAKEACARD);
	}

	private static void delay_TakeACard_Confirm()
	{
		cCardGameManager.state_PauseUpdate(AI_STATE_____DELAY___TAKEACARD_CONFIRM);
	}

	/// <summary>
	/// Makes one step per call, chosen by mAIState. INACTIVE, TAKEACARD_WAIT and DONE have no
	/// branch, so the player stays in them until other code sets a new state.
	/// </summary>
	public static void update_AI(cCardGamePlayer p)
	{
		if (p.mAIState == AI_STATE___STARTING_TURN)
		{
			p.mAIState = AI_STATE___THINKING;
			// The sub-counter becomes the number of practice picks made while thinking.
			p.mAIState_Sub = cUtil.randomInt(2, 6);
			return;
		}
		if (p.mAIState == AI_STATE___THINKING)
		{
			// Each THINKING call picks a random card from the false-argument list and counts down;
			// nothing is played here.
			cCard_GameObject[] card_AllInDeck = p.mDeck.getCard_AllInDeck(false);
			if (p.mAIState_Sub > 10)
			{
				p.mAIState_Sub = 10;
			}
			if (card_AllInDeck != null && card_AllInDeck.Length != 0)
			{
				int cardIndex = cUtil.randomInt(0, card_AllInDeck.Length);
				cCardGameManager.game_RequestPickCard(p.mDeck, card_AllInDeck[cardIndex], null, false);
				delay_Thinking();
				p.mAIState_Sub--;
			}
			else
			{
				p.mAIState_Sub = 0;
			}
			// Once the counter runs out, the state moves on; otherwise the method just ends and
			// the next call picks again.
			if (p.mAIState_Sub <= 0)
			{
				p.mAIState = AI_STATE___MAKE_A_MOVE;
				delay_Thinking();
				return;
			}
		}
		else if (p.mAIState == AI_STATE___MAKE_A_MOVE)
		{
			cCard_GameObject resolvedCard;
			cCardSlot_GameObject resolvedSlot;
			// On success the card is picked now and the slot is stored, to be chosen after the
			// next pause; on failure the turn ends with no move.
			if (cCardAI.update_AI_Sub___ResolveCardAndSlot(p, p.getAILevel(), out resolvedCard, out resolvedSlot))
			{
				cCardGameManager.game_RequestPickCard(p.mDeck, resolvedCard, null, false);
				p.mAICardSlotResolved = resolvedSlot;
				p.mAIState = AI_STATE___MAKE_A_MOVE_COMMIT;
				delay_MakingAMove();
				return;
			}
			p.mAIState = AI_STATE___DONE;
		}
		else if (p.mAIState == AI_STATE___MAKE_A_MOVE_COMMIT)
		{
			cCardGameManager.game_RequestChooseCardSlot(p.mAICardSlotResolved, null, p.mBelongTo_CharacterData);
			p.mAIState = AI_STATE___DONE;
			return;
		}
		else if (p.mAIState == AI_STATE___TAKEACARD)
		{
			// The result is null when no card in the other deck belongs to p.
			cCardDeck_GameObject otherDeck = cCardGameManager.getOtherCardGamePlayer(p).mDeck;
			cCard_GameObject card = cCardAI.update_AI_Sub___TakeACard(p, p.getAILevel(), otherDeck);
			cCardGameManager.game_RequestPickCard_ForTakeCard(card, null, false);
			p.mAIState = AI_STATE___TAKEACARD_WAIT;
			return;
		}
		else if (p.mAIState == AI_STATE___TAKEACARD_CONFIRM)
		{
			p.mAIState = AI_STATE___DONE;
			cCardGameManager.game_RequestPickCard_ForTakeCard_ConfirmCurrentCard(null);
		}
	}

	/// <summary>
	/// Returns false only when there is no card or no open slot; otherwise it assigns both outputs.
	/// The case is chosen by the counts: one open slot, one card, a random play, or a scored
	/// strategy.
	/// </summary>
	private static bool update_AI_Sub___ResolveCardAndSlot(cCardGamePlayer p, int AILevelIn, out cCard_GameObject card, out cCardSlot_GameObject slot)
	{
		card = null;
		slot = null;
		cCard_GameObject[] card_AllInDeck = p.mDeck.getCard_AllInDeck(true);
		cCardSlot_GameObject[] allCardSlotsThatArentFull = cCardGameManager.getAllCardSlotsThatArentFull();
		if (card_AllInDeck == null || card_AllInDeck.Length == 0)
		{
			return false;
		}
		if (allCardSlotsThatArentFull == null || allCardSlotsThatArentFull.Length == 0)
		{
			return false;
		}
		// With only one open slot, just the card is chosen, at random.
		if (allCardSlotsThatArentFull.Length == 1)
		{
			if (card_AllInDeck.Length == 1)
			{
				card = card_AllInDeck[0];
				slot = allCardSlotsThatArentFull[0];
				return true;
			}
			slot = allCardSlotsThatArentFull[0];
			int cardIndex = cUtil.randomInt_CheckMax_Use0If1(0, card_AllInDeck.Length);
			card = card_AllInDeck[cardIndex];
			return true;
		}
		else if (card_AllInDeck.Length == 1)
		{
			card = card_AllInDeck[0];
			bool playForBestScore = cUtil.randomChance(Mathf.Clamp(AILevelIn / 70f, 0f, 0.92f));
			bool blockOpponentsBestSlot = false;
			if (playForBestScore && cUtil.randomChance(0.4f))
			{
				playForBestScore = false;
				blockOpponentsBestSlot = true;
			}
			if (playForBestScore)
			{
				cCard_GameObject bestCard;
				cCardSlot_GameObject bestSlot;
				cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot(p, AILevelIn, card_AllInDeck, allCardSlotsThatArentFull, out bestCard, out bestSlot);
				slot = bestSlot;
			}
			// Blocking finds the opponent's best slot and takes it if our card scores there above
			// a random threshold. Failing that, a 23% roll falls back to our own best slot.
			if (blockOpponentsBestSlot)
			{
				cCardGamePlayer otherCardGamePlayer = cCardGameManager.getOtherCardGamePlayer(p);
				cCard_GameObject[] opponentCards = otherCardGamePlayer.mDeck.getCard_AllInDeck(true);
				cCard_GameObject opponentBestCard;
				cCardSlot_GameObject opponentBestSlot;
				cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot(otherCardGamePlayer, AILevelIn, opponentCards, allCardSlotsThatArentFull, out opponentBestCard, out opponentBestSlot);
				if (opponentBestSlot != null)
				{
					if (cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot_CalcScoreFromCardAndSlot(p, AILevelIn, card, opponentBestSlot) > cUtil.randomInt(1, 4))
					{
						slot = opponentBestSlot;
					}
					else if (cUtil.randomChance(0.23f))
					{
						cCard_GameObject bestCard;
						cCardSlot_GameObject bestSlot;
						cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot(p, AILevelIn, card_AllInDeck, allCardSlotsThatArentFull, out bestCard, out bestSlot);
						slot = bestSlot;
					}
				}
			}
			// Every path above can leave slot null, including a best-score search that finds no
			// pair.
			if (slot == null)
			{
				int slotIndex = cUtil.randomInt(0, allCardSlotsThatArentFull.Length);
				slot = allCardSlotsThatArentFull[slotIndex];
			}
			return true;
		}
		else if (card_AllInDeck.Length >= 3 && !cUtil.randomChance(Mathf.Clamp(AILevelIn / 70f, 0f, 0.8f)))
		{
			if (slot == null)
			{
				int slotIndex = cUtil.randomInt(0, allCardSlotsThatArentFull.Length);
				slot = allCardSlotsThatArentFull[slotIndex];
			}
			if (card == null)
			{
				int cardIndex = cUtil.randomInt(0, card_AllInDeck.Length);
				card = card_AllInDeck[cardIndex];
			}
			return true;
		}
		else if (card_AllInDeck.Length == 2 && !cUtil.randomChance(Mathf.Clamp(AILevelIn / 70f, 0f, 0.8f)))
		{
			if (slot == null)
			{
				int slotIndex = cUtil.randomInt(0, allCardSlotsThatArentFull.Length);
				slot = allCardSlotsThatArentFull[slotIndex];
			}
			if (card == null)
			{
				int cardIndex = cUtil.randomInt(0, card_AllInDeck.Length);
				card = card_AllInDeck[cardIndex];
			}
			return true;
		}
		else
		{
			bool favorEdges = cUtil.randomChance(Mathf.Clamp(AILevelIn / 70f, 0f, 0.2f));
			bool playBestScore = cUtil.randomChance(Mathf.Clamp(AILevelIn / 70f, 0f, 0.86f));
			bool completeAStack = cUtil.randomChance(Mathf.Clamp(AILevelIn / 40f, 0f, 0.13f));
			bool playAWeakCard = card_AllInDeck.Length > 5 && cUtil.randomChance(Mathf.Clamp(AILevelIn / 40f, 0f, 0.09f));
			if (favorEdges)
			{
				cCardSlot_GameObject[] allCardSlotsThatArentFull_AndAreOnEdges = cCardGameManager.getAllCardSlotsThatArentFull_AndAreOnEdges(cUtil.randomBool());
				if (allCardSlotsThatArentFull_AndAreOnEdges != null)
				{
					cUtil.log("Playing - baseOff_FavorEdges - Worked!");
					cCard_GameObject edgeCard;
					cCardSlot_GameObject edgeSlot;
					cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot(p, AILevelIn, card_AllInDeck, allCardSlotsThatArentFull_AndAreOnEdges, out edgeCard, out edgeSlot);
					card = edgeCard;
					slot = edgeSlot;
				}
				else
				{
					cUtil.log("Playing - baseOff_FavorEdges - No almost full stacks");
				}
			}
			else if (completeAStack)
			{
				cCardSlot_GameObject[] allCardSlotsThatAre1AwayFromFull = cCardGameManager.getAllCardSlotsThatAre1AwayFromFull();
				if (allCardSlotsThatAre1AwayFromFull != null)
				{
					cUtil.log("Playing - baseOff_CompleteAStack - Worked!");
					cCard_GameObject stackCard;
					cCardSlot_GameObject stackSlot;
					cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot(p, AILevelIn, card_AllInDeck, allCardSlotsThatAre1AwayFromFull, out stackCard, out stackSlot);
					card = stackCard;
					slot = stackSlot;
				}
				else
				{
					cUtil.log("Playing - baseOff_CompleteAStack - No almost full stacks");
				}
			}
			else if (playAWeakCard)
			{
				cUtil.log("Playing - baseOff_PlayAWeakCard");
				cCard_GameObject weakestCard = null;
				for (int i = 0; i < card_AllInDeck.Length; i++)
				{
					if (weakestCard == null || card_AllInDeck[i].mCardData.mBaseLevel < weakestCard.mCardData.mBaseLevel)
					{
						weakestCard = card_AllInDeck[i];
					}
				}
				card = weakestCard;
			}
			// Runs when rolled, or with chance min(AILevel/60, 0.4) if no card has been chosen
			// yet. It overwrites both outputs, including with null.
			if (playBestScore || (card == null && cUtil.randomChance(Mathf.Clamp(AILevelIn / 60f, 0f, 0.4f))))
			{
				cUtil.log("Playing - baseOff_BestScore");
				cCard_GameObject bestCard;
				cCardSlot_GameObject bestSlot;
				cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot(p, AILevelIn, card_AllInDeck, allCardSlotsThatArentFull, out bestCard, out bestSlot);
				card = bestCard;
				slot = bestSlot;
			}
			// From level 85, a card or slot that is still missing triggers a full search.
			if (card == null || slot == null)
			{
				if (AILevelIn >= 85)
				{
					cCard_GameObject bestCard;
					cCardSlot_GameObject bestSlot;
					cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot(p, AILevelIn, card_AllInDeck, allCardSlotsThatArentFull, out bestCard, out bestSlot);
					card = bestCard;
					slot = bestSlot;
				}
			}
			// Random fills close any remaining gap, so both outputs are set when the method
			// returns true.
			if (slot == null)
			{
				int slotIndex = cUtil.randomInt_CheckMax_Use0If1(0, allCardSlotsThatArentFull.Length);
				slot = allCardSlotsThatArentFull[slotIndex];
			}
			if (card == null)
			{
				int cardIndex = cUtil.randomInt_CheckMax_Use0If1(0, card_AllInDeck.Length);
				card = card_AllInDeck[cardIndex];
			}
			return true;
		}
	}

	/// <summary>
	/// Tries every card against every slot and keeps the best-scoring pair. Until the kept score is
	/// 0 or more, any pair scoring at least −1 is taken outright. After that, a pair with an equal
	/// or higher score replaces it only on a 90% roll, so a better pair can be skipped. Pairs
	/// scoring below −1 are never taken, so both outputs stay null if every pair scores that low or
	/// an array is null or empty. The player argument lets the same search run for the opponent.
	/// </summary>
	public static void update_AI_Sub___CalcBestScoreForCardAndSlot(cCardGamePlayer testPlayer_CanBeEither, int AILevelIn, cCard_GameObject[] cardsAvailable, cCardSlot_GameObject[] slotsAvailable, out cCard_GameObject bestCard, out cCardSlot_GameObject bestSlot)
	{
		bestCard = null;
		bestSlot = null;
		if (cardsAvailable == null || slotsAvailable == null)
		{
			return;
		}
		int bestScore = -1;
		for (int i = 0; i < cardsAvailable.Length; i++)
		{
			cCard_GameObject card = cardsAvailable[i];
			for (int j = 0; j < slotsAvailable.Length; j++)
			{
				cCardSlot_GameObject slot = slotsAvailable[j];
				int score = cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot_CalcScoreFromCardAndSlot(testPlayer_CanBeEither, AILevelIn, card, slot);
				if (score >= bestScore && (bestScore < 0 || cUtil.randomChance(0.9f)))
				{
					bestCard = card;
					bestSlot = slot;
					bestScore = score;
				}
			}
		}
	}

	/// <summary>
	/// Only cards owned by someone other than testPlayer_CanBeEither count. Beating the slot's top
	/// card on the middle stat adds the stack size; losing subtracts it and rules out the bonus.
	/// Beating a side neighbour on the left or right stat adds that neighbour's stack size minus
	/// one, and losing subtracts it. The sum is multiplied by 1.5 and truncated, so 4 becomes 6 and
	/// −3 becomes −4.
	/// </summary>
	public static int update_AI_Sub___CalcBestScoreForCardAndSlot_CalcScoreFromCardAndSlot(cCardGamePlayer testPlayer_CanBeEither, int AILevelIn, cCard_GameObject card, cCardSlot_GameObject slot)
	{
		int score = 0;
		bool bonusAllowed = true;
		cCard_GameObject topCard = slot.getCardSafe(slot.mCardsOnSlot_Total - 1);
		if (topCard != null && topCard.mBelongsToPlayer != testPlayer_CanBeEither)
		{
			cCard_GameObject winner;
			cCardGameManager.game_CompareCards_ResolveStats_FromAIChoosing(card, topCard, cCardGameManager.CARDSTAT_MIDDLE, out winner);
			if (winner == card)
			{
				score += slot.mCardsOnSlot_Total;
			}
			else
			{
				bonusAllowed = false;
				score -= slot.mCardsOnSlot_Total;
			}
		}
		cCard_GameObject cardToLeft = cCardGameManager.getCardToSide(slot, -1);
		if (cardToLeft != null && cardToLeft.mBelongsToPlayer != testPlayer_CanBeEither)
		{
			cCard_GameObject winnerLeft;
			cCardGameManager.game_CompareCards_ResolveStats_FromAIChoosing(card, cardToLeft, cCardGameManager.CARDSTAT_LEFT, out winnerLeft);
			if (winnerLeft == card)
			{
				score += cardToLeft.mCardSlot_CurrentlyOn.mCardsOnSlot_Total - 1;
			}
			else
			{
				score -= cardToLeft.mCardSlot_CurrentlyOn.mCardsOnSlot_Total - 1;
			}
		}
		cCard_GameObject cardToRight = cCardGameManager.getCardToSide(slot, 1);
		if (cardToRight != null && cardToRight.mBelongsToPlayer != testPlayer_CanBeEither)
		{
			cCard_GameObject winnerRight;
			cCardGameManager.game_CompareCards_ResolveStats_FromAIChoosing(card, cardToRight, cCardGameManager.CARDSTAT_RIGHT, out winnerRight);
			if (winnerRight == card)
			{
				score += cardToRight.mCardSlot_CurrentlyOn.mCardsOnSlot_Total - 1;
			}
			else
			{
				score -= cardToRight.mCardSlot_CurrentlyOn.mCardsOnSlot_Total - 1;
			}
		}
		score = (int)(score * 1.5f);
		// The bonus needs a positive score and a roll of min(AILevel/70, 0.92).
		if (bonusAllowed && score >= 1 && cUtil.randomChance(Mathf.Clamp(AILevelIn / 70f, 0f, 0.92f)))
		{
			// On an occupied slot the bonus is randomInt(1, 3). A second roll of min(AILevel/60,
			// 0.9) adds more when neighbouring slots are full or the slot sits at an edge.
			if (slot.mCardsOnSlot_Total >= 1)
			{
				score += cUtil.randomInt(1, 3);
				if (cUtil.randomChance(Mathf.Clamp(AILevelIn / 60f, 0f, 0.9f)))
				{
					bool leftFullOrEdge = cCardGameManager.isSlotToSideFull_Or_SlotIsAtEdge(slot, -1);
					bool rightFullOrEdge = cCardGameManager.isSlotToSideFull_Or_SlotIsAtEdge(slot, 1);
					if (leftFullOrEdge && rightFullOrEdge)
					{
						score += cUtil.randomInt(2, 7);
					}
					else if (leftFullOrEdge)
					{
						// With only the left side closed, the bound is the open right stat halved,
						// but at least 2. A right stat of 9 gives randomInt(1, 4), and a stat of 3
						// gives randomInt(1, 2).
						score += cUtil.randomInt(1, Mathf.Max(card.mCardData.mStat[cCardGameManager.CARDSTAT_RIGHT] / 2, 2));
					}
					else if (rightFullOrEdge)
					{
						score += cUtil.randomInt(1, Mathf.Max(card.mCardData.mStat[cCardGameManager.CARDSTAT_LEFT] / 2, 2));
					}
				}
			}
			else
			{
				bool leftFullOrEdge = cCardGameManager.isSlotToSideFull_Or_SlotIsAtEdge(slot, -1);
				bool rightFullOrEdge = cCardGameManager.isSlotToSideFull_Or_SlotIsAtEdge(slot, 1);
				if (leftFullOrEdge && rightFullOrEdge)
				{
					score += cUtil.randomInt(1, Mathf.Max(card.mCardData.mStat[cCardGameManager.CARDSTAT_MIDDLE], 2));
				}
				else if (leftFullOrEdge)
				{
					score += cUtil.randomInt(1, Mathf.Max(card.mCardData.mStat[cCardGameManager.CARDSTAT_RIGHT] / 3, 2));
				}
				else if (rightFullOrEdge)
				{
					score += cUtil.randomInt(1, Mathf.Max(card.mCardData.mStat[cCardGameManager.CARDSTAT_LEFT] / 3, 2));
				}
			}
		}
		return score;
	}

	/// <summary>
	/// With chance min(aiLevel/70, 0.95), looks for p's card of highest value, mBaseLevel + 25 ×
	/// mBaseRarity. For example, level 10 rarity 1 (35) beats level 30 rarity 0 (30). An equal or
	/// higher value replaces the current pick only on a 90% roll.
	/// </summary>
	private static cCard_GameObject update_AI_Sub___TakeACard(cCardGamePlayer p, int aiLevel, cCardDeck_GameObject deckOther)
	{
		cCard_GameObject chosenCard = null;
		if (cUtil.randomChance(Mathf.Clamp(aiLevel / 70f, 0f, 0.95f)))
		{
			int bestValue = 0;
			for (int i = 0; i < deckOther.mCards.Length; i++)
			{
				cCard_GameObject candidate = deckOther.mCards[i];
				if (candidate.mBelongsToPlayer == p)
				{
					if (chosenCard == null)
					{
						chosenCard = candidate;
						bestValue = candidate.mCardData.mBaseLevel + candidate.mCardData.mBaseRarity * 25;
						continue;
					}
					int value = candidate.mCardData.mBaseLevel + candidate.mCardData.mBaseRarity * 25;
					if (value < bestValue || !cUtil.randomChance(0.9f))
					{
						continue;
					}
					chosenCard = candidate;
					bestValue = value;
				}
			}
		}
		if (chosenCard == null)
		{
			// Starts at a random index and wraps to 0, checking each index once. It finds a
			// matching card whenever one exists and otherwise returns null.
			int cardIndex = cUtil.randomInt(0, deckOther.mCards.Length);
			for (int j = 0; j < deckOther.mCards.Length; j++)
			{
				if (deckOther.mCards[cardIndex].mBelongsToPlayer == p)
				{
					chosenCard = deckOther.mCards[cardIndex];
					break;
				}
				cardIndex++;
				if (cardIndex >= deckOther.mCards.Length)
				{
					cardIndex = 0;
				}
			}
		}
		return chosenCard;
	}

	/// <summary>
	/// Base pause lengths for state_PauseUpdate; the start, thinking and move delays are scaled by
	/// random factors.
	/// </summary>
	private const float AI_STATE_____DELAY___STARTING_TURN = 0.4f;

	private const float AI_STATE_____DELAY___THINKING = 0.17f;

	private const float AI_STATE_____DELAY___MAKINGMOVE = 0.2f;

	private const float AI_STATE_____DELAY___TAKEACARD = 1.2f;

	private const float AI_STATE_____DELAY___TAKEACARD_CONFIRM = 2f;

	public const int AI_STATE___INACTIVE = 0;

	public const int AI_STATE___STARTING_TURN = 1;

	public const int AI_STATE___THINKING = 2;

	public const int AI_STATE___MAKE_A_MOVE = 3;

	public const int AI_STATE___MAKE_A_MOVE_COMMIT = 4;

	public const int AI_STATE___TAKEACARD = 50;

	public const int AI_STATE___TAKEACARD_WAIT = 51;

	public const int AI_STATE___TAKEACARD_CONFIRM = 52;

	public const int AI_STATE___DONE = 100;
}
