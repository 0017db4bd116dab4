using UnityEngine;

/// <summary>
/// Drives the computer player as a small state machine stored on the player: 1 starts a turn, 2
/// picks cards at random, 3 resolves a card and slot, 4 commits it, 50 to 52 take an opponent card,
/// and 100 is done.
/// </summary>
public class cCardAI
{
	/// <summary>
	/// Each setter resets the sub-state and pauses the game update, so the next update_AI call runs
	/// only after the delay.
	/// </summary>
	public static void setAIPlayerJustAboutToStartTurn(cCardGamePlayer p)
	{
		p.mAIState = 1;
		p.mAIState_Sub = 0;
		delay_JustSetTurn();
	}

	public static void setAIPlayerJustAboutToTakeOpponentCard(cCardGamePlayer p)
	{
		p.mAIState = 50;
		p.mAIState_Sub = 0;
		delay_TakeACard();
	}

	public static void setAIPlayerJustAboutToTakeOpponentCard_Confirm(cCardGamePlayer p)
	{
		p.mAIState = 52;
		p.mAIState_Sub = 0;
		delay_TakeACard_Confirm();
	}

	private static void delay_JustSetTurn()
	{
		// Randomised so the pause varies, here between 0.4 and 0.68 seconds.
		cCardGameManager.state_PauseUpdate(0.4f * cUtil.randomFloat(1f, 1.7f));
	}

	private static void delay_Thinking()
	{
		// Ranges from 0.17 to 0.85 seconds.
		cCardGameManager.state_PauseUpdate(0.17f * cUtil.randomFloat(1f, 5f));
	}

	private static void delay_MakingAMove()
	{
		cCardGameManager.state_PauseUpdate(0.2f * cUtil.randomFloat(0.5f, 1.5f));
	}

	private static void delay_TakeACard()
	{
		cCardGameManager.state_PauseUpdate(1.2f);
	}

	private static void delay_TakeACard_Confirm()
	{
		cCardGameManager.state_PauseUpdate(2f);
	}

	/// <summary>
	/// Runs one step for each call; most branches return straight after changing state so each step
	/// gets its own pause.
	/// </summary>
	public static void update_AI(cCardGamePlayer p)
	{
		if (p.mAIState == 1)
		{
			p.mAIState = 2;
			// Sets how many random card picks to make while thinking; the upper limit 6 is
			// exclusive, assuming randomInt works like Unity's int Random.Range.
			p.mAIState_Sub = cUtil.randomInt(2, 6);
			return;
		}
		if (p.mAIState == 2)
		{
			cCard_GameObject[] card_AllInDeck = p.mDeck.getCard_AllInDeck(false);
			// Caps the number of thinking picks at 10 even if the sub-state was set higher.
			if (p.mAIState_Sub > 10)
			{
				p.mAIState_Sub = 10;
			}
			if (card_AllInDeck != null && card_AllInDeck.Length != 0)
			{
				cCard_GameObject[] array = card_AllInDeck;
				int num = cUtil.randomInt(0, array.Length);
				// Only highlights a random card for show; the actual choice is made in state 3.
				cCardGameManager.game_RequestPickCard(p.mDeck, array[num], null, false);
				delay_Thinking();
				p.mAIState_Sub--;
			}
			else
			{
				// With no cards to browse, skips straight to state 3.
				p.mAIState_Sub = 0;
			}
			if (p.mAIState_Sub <= 0)
			{
				p.mAIState = 3;
				delay_Thinking();
				return;
			}
		}
		else if (p.mAIState == 3)
		{
			cCard_GameObject cCard_GameObject;
			cCardSlot_GameObject cCardSlot_GameObject;
			if (cCardAI.update_AI_Sub___ResolveCardAndSlot(p, p.getAILevel(), out cCard_GameObject, out cCardSlot_GameObject))
			{
				cCardGameManager.game_RequestPickCard(p.mDeck, cCard_GameObject, null, false);
				p.mAICardSlotResolved = cCardSlot_GameObject;
				p.mAIState = 4;
				delay_MakingAMove();
				return;
			}
			// No card or slot could be found, so the turn ends without a move.
			p.mAIState = 100;
		}
		else if (p.mAIState == 4)
		{
			cCardGameManager.game_RequestChooseCardSlot(p.mAICardSlotResolved, null, p.mBelongTo_CharacterData);
			p.mAIState = 100;
			return;
		}
		else if (p.mAIState == 50)
		{
			cCardDeck_GameObject mDeck = cCardGameManager.getOtherCardGamePlayer(p).mDeck;
			// Can return null when the other deck holds no card belonging to this player.
			cCard_GameObject card = cCardAI.update_AI_Sub___TakeACard(p, p.getAILevel(), mDeck);
			cCardGameManager.game_RequestPickCard_ForTakeCard(card, null, false);
			// State 51 is left alone here; moving on to 52 has to go through
			// setAIPlayerJustAboutToTakeOpponentCard_Confirm.
			p.mAIState = 51;
			return;
		}
		else if (p.mAIState == 52)
		{
			p.mAIState = 100;
			cCardGameManager.game_RequestPickCard_ForTakeCard_ConfirmCurrentCard(null);
		}
	}

	/// <summary>
	/// Returns false only when there are no cards or no open slots; otherwise card and slot are
	/// always set before returning true.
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
		// With one open slot only the card choice remains, so it is made at random.
		if (allCardSlotsThatArentFull.Length == 1)
		{
			if (card_AllInDeck.Length == 1)
			{
				card = card_AllInDeck[0];
				slot = allCardSlotsThatArentFull[0];
				return true;
			}
			slot = allCardSlotsThatArentFull[0];
			int num = cUtil.randomInt_CheckMax_Use0If1(0, card_AllInDeck.Length);
			card = card_AllInDeck[num];
			return true;
		}
		else if (card_AllInDeck.Length == 1)
		{
			card = card_AllInDeck[0];
			// Chance to play for the best score grows with level; level 35 gives 0.5, and it is
			// capped at 0.92.
			bool flag = cUtil.randomChance(Mathf.Clamp((float)AILevelIn / 70f, 0f, 0.92f));
			bool flag2 = false;
			// Forty percent of those smart turns instead block the slot the opponent would score
			// best on.
			if (flag && cUtil.randomChance(0.4f))
			{
				flag = false;
				flag2 = true;
			}
			if (flag)
			{
				cCard_GameObject cCard_GameObject;
				cCardSlot_GameObject cCardSlot_GameObject;
				cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot(p, AILevelIn, card_AllInDeck, allCardSlotsThatArentFull, out cCard_GameObject, out cCardSlot_GameObject);
				slot = cCardSlot_GameObject;
			}
			if (flag2)
			{
				cCardGamePlayer otherCardGamePlayer = cCardGameManager.getOtherCardGamePlayer(p);
				cCard_GameObject[] card_AllInDeck2 = otherCardGamePlayer.mDeck.getCard_AllInDeck(true);
				cCard_GameObject cCard_GameObject;
				cCardSlot_GameObject cCardSlot_GameObject2;
				cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot(otherCardGamePlayer, AILevelIn, card_AllInDeck2, allCardSlotsThatArentFull, out cCard_GameObject, out cCardSlot_GameObject2);
				if (cCardSlot_GameObject2 != null)
				{
					// Takes the opponent's best slot only if our own card scores more than a
					// random 1 to 3 there.
					if (cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot_CalcScoreFromCardAndSlot(p, AILevelIn, card, cCardSlot_GameObject2) > cUtil.randomInt(1, 4))
					{
						slot = cCardSlot_GameObject2;
					}
					else if (cUtil.randomChance(0.23f))
					{
						cCard_GameObject cCard_GameObject2;
						cCardSlot_GameObject cCardSlot_GameObject3;
						cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot(p, AILevelIn, card_AllInDeck, allCardSlotsThatArentFull, out cCard_GameObject2, out cCardSlot_GameObject3);
						slot = cCardSlot_GameObject3;
					}
				}
			}
			if (slot == null)
			{
				int num2 = cUtil.randomInt(0, allCardSlotsThatArentFull.Length);
				slot = allCardSlotsThatArentFull[num2];
			}
			return true;
		}
		else if (card_AllInDeck.Length >= 3 && !cUtil.randomChance(Mathf.Clamp((float)AILevelIn / 70f, 0f, 0.8f)))
		{
			if (slot == null)
			{
				int num3 = cUtil.randomInt(0, allCardSlotsThatArentFull.Length);
				slot = allCardSlotsThatArentFull[num3];
			}
			if (card == null)
			{
				int num4 = cUtil.randomInt(0, card_AllInDeck.Length);
				card = card_AllInDeck[num4];
			}
			return true;
		}
		else if (card_AllInDeck.Length == 2 && !cUtil.randomChance(Mathf.Clamp((float)AILevelIn / 70f, 0f, 0.8f)))
		{
			if (slot == null)
			{
				int num5 = cUtil.randomInt(0, allCardSlotsThatArentFull.Length);
				slot = allCardSlotsThatArentFull[num5];
			}
			if (card == null)
			{
				int num6 = cUtil.randomInt(0, card_AllInDeck.Length);
				card = card_AllInDeck[num6];
			}
			return true;
		}
		else
		{
			// Each tactic's chance scales with level and has its own cap; at level 40, for
			// example, the edge tactic is capped at 0.2 and the complete-a-stack tactic at 0.13.
			bool flag3 = cUtil.randomChance(Mathf.Clamp((float)AILevelIn / 70f, 0f, 0.2f));
			bool flag4 = cUtil.randomChance(Mathf.Clamp((float)AILevelIn / 70f, 0f, 0.86f));
			bool flag5 = cUtil.randomChance(Mathf.Clamp((float)AILevelIn / 40f, 0f, 0.13f));
			// Playing the weakest card is only tried when more than five cards are held.
			bool flag6 = card_AllInDeck.Length > 5 && cUtil.randomChance(Mathf.Clamp((float)AILevelIn / 40f, 0f, 0.09f));
			if (flag3)
			{
				cCardSlot_GameObject[] allCardSlotsThatArentFull_AndAreOnEdges = cCardGameManager.getAllCardSlotsThatArentFull_AndAreOnEdges(cUtil.randomBool());
				if (allCardSlotsThatArentFull_AndAreOnEdges != null)
				{
					cUtil.log("Playing - baseOff_FavorEdges - Worked!");
					cCard_GameObject cCard_GameObject3;
					cCardSlot_GameObject cCardSlot_GameObject4;
					cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot(p, AILevelIn, card_AllInDeck, allCardSlotsThatArentFull_AndAreOnEdges, out cCard_GameObject3, out cCardSlot_GameObject4);
					card = cCard_GameObject3;
					slot = cCardSlot_GameObject4;
				}
				else
				{
					cUtil.log("Playing - baseOff_FavorEdges - No almost full stacks");
				}
			}
			else if (flag5)
			{
				cCardSlot_GameObject[] allCardSlotsThatAre1AwayFromFull = cCardGameManager.getAllCardSlotsThatAre1AwayFromFull();
				if (allCardSlotsThatAre1AwayFromFull != null)
				{
					cUtil.log("Playing - baseOff_CompleteAStack - Worked!");
					cCard_GameObject cCard_GameObject5;
					cCardSlot_GameObject cCardSlot_GameObject6;
					cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot(p, AILevelIn, card_AllInDeck, allCardSlotsThatAre1AwayFromFull, out cCard_GameObject5, out cCardSlot_GameObject6);
					card = cCard_GameObject5;
					slot = cCardSlot_GameObject6;
				}
				else
				{
					cUtil.log("Playing - baseOff_CompleteAStack - No almost full stacks");
				}
			}
			else if (flag6)
			{
				cUtil.log("Playing - baseOff_PlayAWeakCard");
				cCard_GameObject cCard_GameObject7 = null;
				for (int i = 0; i < card_AllInDeck.Length; i++)
				{
					if (cCard_GameObject7 == null || card_AllInDeck[i].mCardData.mBaseLevel < cCard_GameObject7.mCardData.mBaseLevel)
					{
						cCard_GameObject7 = card_AllInDeck[i];
					}
				}
				card = cCard_GameObject7;
			}
			// The best-score pass replaces whatever an earlier tactic picked.
			if (flag4 || (card == null && cUtil.randomChance(Mathf.Clamp((float)AILevelIn / 60f, 0f, 0.4f))))
			{
				cUtil.log("Playing - baseOff_BestScore");
				cCard_GameObject cCard_GameObject8;
				cCardSlot_GameObject cCardSlot_GameObject7;
				cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot(p, AILevelIn, card_AllInDeck, allCardSlotsThatArentFull, out cCard_GameObject8, out cCardSlot_GameObject7);
				card = cCard_GameObject8;
				slot = cCardSlot_GameObject7;
			}
			if (card == null || slot == null)
			{
				// At level 85 and above, a failed pick falls back to the best score instead of a
				// random one.
				if (AILevelIn >= 85)
				{
					cCard_GameObject cCard_GameObject9;
					cCardSlot_GameObject cCardSlot_GameObject8;
					cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot(p, AILevelIn, card_AllInDeck, allCardSlotsThatArentFull, out cCard_GameObject9, out cCardSlot_GameObject8);
					card = cCard_GameObject9;
					slot = cCardSlot_GameObject8;
				}
			}
			// The random fallback makes sure a non-empty pick always returns both a card and a
			// slot.
			if (slot == null)
			{
				int num7 = cUtil.randomInt_CheckMax_Use0If1(0, allCardSlotsThatArentFull.Length);
				slot = allCardSlotsThatArentFull[num7];
			}
			if (card == null)
			{
				int num8 = cUtil.randomInt_CheckMax_Use0If1(0, card_AllInDeck.Length);
				card = card_AllInDeck[num8];
			}
			return true;
		}
	}

	/// <summary>
	/// Scores every card against every slot. Ties and better scores replace the best pick only 90%
	/// of the time, after the first pick, so the choice is not fully predictable. Both outputs stay
	/// null if either array is null or empty.
	/// </summary>
	public static void update_AI_Sub___CalcBestScoreForCardAndSlot(cCardGamePlayer testPlayer_CanBeEither, int AILevelIn, cCard_GameObject[] cardsAvailable, cCardSlot_GameObject[] slotsAvailable, out cCard_GameObject bestCard, out cCardSlot_GameObject bestSlot)
	{
		bestCard = null;
		bestSlot = null;
		if (cardsAvailable == null || slotsAvailable == null)
		{
			return;
		}
		int num = -1;
		for (int i = 0; i < cardsAvailable.Length; i++)
		{
			cCard_GameObject cCard_GameObject = cardsAvailable[i];
			for (int j = 0; j < slotsAvailable.Length; j++)
			{
				cCardSlot_GameObject cCardSlot_GameObject = slotsAvailable[j];
				int num2 = cCardAI.update_AI_Sub___CalcBestScoreForCardAndSlot_CalcScoreFromCardAndSlot(testPlayer_CanBeEither, AILevelIn, cCard_GameObject, cCardSlot_GameObject);
				// The score starts at -1, so the first pair is always accepted, even when it
				// scores negative.
				if (num2 >= num && (num < 0 || cUtil.randomChance(0.9f)))
				{
					bestCard = cCard_GameObject;
					bestSlot = cCardSlot_GameObject;
					num = num2;
				}
			}
		}
	}

	/// <summary>
	/// Score goes up by the stack sizes the card would beat and down by the ones it would lose to;
	/// only cards owned by the other player count.
	/// </summary>
	public static int update_AI_Sub___CalcBestScoreForCardAndSlot_CalcScoreFromCardAndSlot(cCardGamePlayer testPlayer_CanBeEither, int AILevelIn, cCard_GameObject c, cCardSlot_GameObject s)
	{
		int num = 0;
		bool flag = true;
		// Compares against the top card of the target stack.
		cCard_GameObject cardSafe = s.getCardSafe(s.mCardsOnSlot_Total - 1);
		if (cardSafe != null && cardSafe.mBelongsToPlayer != testPlayer_CanBeEither)
		{
			cCard_GameObject cCard_GameObject;
			cCardGameManager.game_CompareCards_ResolveStats_FromAIChoosing(c, cardSafe, 1, out cCard_GameObject);
			if (cCard_GameObject == c)
			{
				num += s.mCardsOnSlot_Total;
			}
			else
			{
				// Losing the stack comparison means the positional bonus below is never added.
				flag = false;
				num -= s.mCardsOnSlot_Total;
			}
		}
		cCard_GameObject cardToSide = cCardGameManager.getCardToSide(s, -1);
		if (cardToSide != null && cardToSide.mBelongsToPlayer != testPlayer_CanBeEither)
		{
			cCard_GameObject cCard_GameObject2;
			cCardGameManager.game_CompareCards_ResolveStats_FromAIChoosing(c, cardToSide, 0, out cCard_GameObject2);
			if (cCard_GameObject2 == c)
			{
				// Side stacks count one fewer than their total; a side stack of 3 adds or removes
				// 2.
				num += cardToSide.mCardSlot_CurrentlyOn.mCardsOnSlot_Total - 1;
			}
			else
			{
				num -= cardToSide.mCardSlot_CurrentlyOn.mCardsOnSlot_Total - 1;
			}
		}
		cCard_GameObject cardToSide2 = cCardGameManager.getCardToSide(s, 1);
		if (cardToSide2 != null && cardToSide2.mBelongsToPlayer != testPlayer_CanBeEither)
		{
			cCard_GameObject cCard_GameObject3;
			cCardGameManager.game_CompareCards_ResolveStats_FromAIChoosing(c, cardToSide2, 2, out cCard_GameObject3);
			if (cCard_GameObject3 == c)
			{
				num += cardToSide2.mCardSlot_CurrentlyOn.mCardsOnSlot_Total - 1;
			}
			else
			{
				num -= cardToSide2.mCardSlot_CurrentlyOn.mCardsOnSlot_Total - 1;
			}
		}
		// Truncates toward zero; a raw 3 becomes 4, and a raw -3 becomes -4.
		num = (int)((float)num * 1.5f);
		if (flag && num >= 1 && cUtil.randomChance(Mathf.Clamp((float)AILevelIn / 70f, 0f, 0.92f)))
		{
			if (s.mCardsOnSlot_Total >= 1)
			{
				num += cUtil.randomInt(1, 3);
				if (cUtil.randomChance(Mathf.Clamp((float)AILevelIn / 60f, 0f, 0.9f)))
				{
					bool flag2 = cCardGameManager.isSlotToSideFull_Or_SlotIsAtEdge(s, -1);
					bool flag3 = cCardGameManager.isSlotToSideFull_Or_SlotIsAtEdge(s, 1);
					if (flag2 && flag3)
					{
						num += cUtil.randomInt(2, 7);
					}
					else if (flag2)
					{
						// Side bonuses use the card's stat on the matching side, at least 2; a
						// stat of 8 adds 1 to 3.
						num += cUtil.randomInt(1, Mathf.Max(c.mCardData.mStat[2] / 2, 2));
					}
					else if (flag3)
					{
						num += cUtil.randomInt(1, Mathf.Max(c.mCardData.mStat[0] / 2, 2));
					}
				}
			}
			else
			{
				bool flag4 = cCardGameManager.isSlotToSideFull_Or_SlotIsAtEdge(s, -1);
				bool flag5 = cCardGameManager.isSlotToSideFull_Or_SlotIsAtEdge(s, 1);
				if (flag4 && flag5)
				{
					num += cUtil.randomInt(1, Mathf.Max(c.mCardData.mStat[1], 2));
				}
				else if (flag4)
				{
					num += cUtil.randomInt(1, Mathf.Max(c.mCardData.mStat[2] / 3, 2));
				}
				else if (flag5)
				{
					num += cUtil.randomInt(1, Mathf.Max(c.mCardData.mStat[0] / 3, 2));
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Favours the card with the highest level plus 25 per rarity step, with a 10% chance of
	/// skipping each equal or better candidate. Weaker players are more likely to pick at random.
	/// </summary>
	private static cCard_GameObject update_AI_Sub___TakeACard(cCardGamePlayer p, int aiLevel, cCardDeck_GameObject deckOther)
	{
		cCard_GameObject cCard_GameObject = null;
		if (cUtil.randomChance(Mathf.Clamp((float)aiLevel / 70f, 0f, 0.95f)))
		{
			int num = 0;
			for (int i = 0; i < deckOther.mCards.Length; i++)
			{
				cCard_GameObject cCard_GameObject2 = deckOther.mCards[i];
				if (cCard_GameObject2.mBelongsToPlayer == p)
				{
					if (cCard_GameObject == null)
					{
						cCard_GameObject = cCard_GameObject2;
						num = cCard_GameObject2.mCardData.mBaseLevel + cCard_GameObject2.mCardData.mBaseRarity * 25;
						continue;
					}
					int num2 = cCard_GameObject2.mCardData.mBaseLevel + cCard_GameObject2.mCardData.mBaseRarity * 25;
					if (num2 < num || !cUtil.randomChance(0.9f))
					{
						continue;
					}
					cCard_GameObject = cCard_GameObject2;
					num = num2;
				}
			}
		}
		if (cCard_GameObject == null)
		{
			// Walks round from a random start and wraps at the end; it returns null if no card
			// belongs to p.
			int num3 = cUtil.randomInt(0, deckOther.mCards.Length);
			for (int j = 0; j < deckOther.mCards.Length; j++)
			{
				if (deckOther.mCards[num3].mBelongsToPlayer == p)
				{
					cCard_GameObject = deckOther.mCards[num3];
					break;
				}
				num3++;
				if (num3 >= deckOther.mCards.Length)
				{
					num3 = 0;
				}
			}
		}
		return cCard_GameObject;
	}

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
