/*
 * Card inventory for the player: an owned count per database card, a packed list of the distinct
 * cards with a nonzero count, play statistics and deck presets. modify_AddCard and
 * modify_RemoveCard keep the count array and the distinct list in step. randomCard_GetNext draws
 * from the distinct list while respecting how many copies the deck already holds. The save methods
 * write statistics, counts and presets, and parsing rebuilds the distinct list from the counts.
 */
using System;
using System.IO;

public class cCardInventory_Player : cCardInventory
{
	public int[] mCardQuantities;

	/// <summary>
	/// Distinct owned cards, in the order they were first gained, or in database order after
	/// loading; only the first mCardsIDoHaveTotal entries are live.
	/// </summary>
	private cCardData[] mCardsIDoHave;

	private int mCardsIDoHaveTotal;

	public int mStat_NumberOfGamesPlayed;

	public int mStat_TotalGamesWon;

	public int mStat_TotalGamesLost;

	public int mStat_TotalGamesDrawn;

	public cDeckPlayerPreset[] mDeckPreset = new cDeckPlayerPreset[cCardGameManager.MAX_DECK_PLAYERPRESETS];

	public cCardInventory_Player(cPlayerData belongToPlayerData)
	{
		this.mBelongTo_PlayerData = belongToPlayerData;
		this.mCardQuantities = new int[DBCard.mTotal];
		for (int i = 0; i < this.mCardQuantities.Length; i++)
		{
			this.mCardQuantities[i] = 0;
		}
		for (int j = 0; j < this.mDeckPreset.Length; j++)
		{
			this.mDeckPreset[j] = new cDeckPlayerPreset();
		}
		this.mCardsIDoHave = new cCardData[40];
	}

	public override void resetForNewGame()
	{
		if (this.mBelongTo_PlayerData != null)
		{
			for (int i = 0; i < this.mCardQuantities.Length; i++)
			{
				this.mCardQuantities[i] = 0;
			}
		}
		this.mStat_NumberOfGamesPlayed = 0;
		this.mStat_TotalGamesWon = 0;
		this.mStat_TotalGamesLost = 0;
		this.mStat_TotalGamesDrawn = 0;
		for (int j = 0; j < this.mDeckPreset.Length; j++)
		{
			this.mDeckPreset[j].resetForNewGame();
		}
	}

	public override int getQuantityOwned(cCardData card)
	{
		return this.mCardQuantities[card.mIndexInDatabase];
	}

	public bool hasAtLeast1_OfAnyTier(cCardData card, out cCardData tierFound)
	{
		tierFound = null;
		if (this.mCardQuantities[card.mIndexInDatabase] > 0)
		{
			tierFound = card;
			return true;
		}
		// Treats a card's rarity tiers as consecutive database indices starting at its rarity-0
		// base, and returns the first tier owned.
		int baseIndex = card.getBaseCard_Rarity0().mIndexInDatabase;
		for (int i = 0; i < cCardGameManager.MAX_RARITY_LEVELS; i++)
		{
			if (this.mCardQuantities[baseIndex + i] > 0)
			{
				tierFound = DBCard.get(baseIndex + i);
				return true;
			}
		}
		return false;
	}

	public bool canUseAnotherCardOfThisType(cCardData c, cCardDeck_GameObject deck)
	{
		int howManySameTypeCardCurrentlyInDeck = deck.getHowManySameTypeCardCurrentlyInDeck(c);
		// Example: 3 owned with 2 of the same type already in the deck leaves 1, so true; with 3
		// in the deck it gives false.
		return this.mCardQuantities[c.mIndexInDatabase] - howManySameTypeCardCurrentlyInDeck >= 1;
	}

	public override bool hasEnoughCardsForMatch()
	{
		int total = 0;
		for (int i = 0; i < this.mCardQuantities.Length; i++)
		{
			total += this.mCardQuantities[i];
			if (total >= cCardGameManager.MAX_CARDS_IN_DECK)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Stops at the first running sum that reaches quantityIn, so the result can exceed it: counts
	/// 3 and 4 with quantityIn 5 return 7.
	/// </summary>
	public int getTotalCards_UpTo(int quantityIn)
	{
		int total = 0;
		for (int i = 0; i < this.mCardQuantities.Length; i++)
		{
			total += this.mCardQuantities[i];
			if (total >= quantityIn)
			{
				return total;
			}
		}
		return total;
	}

	public override cCardData randomCard_GetNext(cCardDeck_GameObject deckIn)
	{
		// Starts at a random distinct card and walks forward with wrap-around, returning the first
		// card the deck can still take, or null when none can.
		int index = cUtil.randomInt(this.mCardsIDoHaveTotal);
		for (int i = 0; i < this.mCardsIDoHaveTotal; i++)
		{
			if (this.canUseAnotherCardOfThisType(this.mCardsIDoHave[index], deckIn))
			{
				return this.mCardsIDoHave[index];
			}
			index++;
			if (index >= this.mCardsIDoHaveTotal)
			{
				index = 0;
			}
		}
		return null;
	}

	public override bool modify_AddCard(cCardData cardIn)
	{
		this.mCardQuantities[cardIn.mIndexInDatabase]++;
		// A card joins the distinct list only when its count goes from 0 to 1, so later copies
		// only raise the count.
		if (this.mCardQuantities[cardIn.mIndexInDatabase] == 1)
		{
			if (this.mCardsIDoHaveTotal >= this.mCardsIDoHave.Length)
			{
				Array.Resize<cCardData>(ref this.mCardsIDoHave, this.mCardsIDoHaveTotal + 40);
			}
			this.mCardsIDoHave[this.mCardsIDoHaveTotal] = cardIn;
			this.mCardsIDoHaveTotal++;
		}
		return true;
	}

	public override bool modify_RemoveCard(cCardData cardIn)
	{
		this.mCardQuantities[cardIn.mIndexInDatabase]--;
		// The count is clamped at 0, and the card leaves the distinct list with later entries
		// shifted down.
		if (this.mCardQuantities[cardIn.mIndexInDatabase] <= 0)
		{
			this.mCardQuantities[cardIn.mIndexInDatabase] = 0;
			for (int i = 0; i < this.mCardsIDoHaveTotal; i++)
			{
				if (this.mCardsIDoHave[i] == cardIn)
				{
					for (int j = i; j < this.mCardsIDoHaveTotal - 1; j++)
					{
						this.mCardsIDoHave[j] = this.mCardsIDoHave[j + 1];
					}
					this.mCardsIDoHaveTotal--;
					break;
				}
			}
		}
		return true;
	}

	public override void toSaveString(BinaryWriter writer)
	{
		writer.Write(this.mStat_NumberOfGamesPlayed);
		writer.Write(this.mStat_TotalGamesWon);
		writer.Write(this.mStat_TotalGamesLost);
		writer.Write(this.mStat_TotalGamesDrawn);
		writer.Write(this.mCardsIDoHaveTotal);
		writer.Write(this.mCardQuantities.Length);
		for (int i = 0; i < this.mCardQuantities.Length; i++)
		{
			writer.Write(this.mCardQuantities[i]);
		}
		writer.Write(this.mDeckPreset.Length);
		for (int j = 0; j < this.mDeckPreset.Length; j++)
		{
			writer.Write(this.mDeckPreset[j].mHasData);
			if (this.mDeckPreset[j].mHasData)
			{
				writer.Write(this.mDeckPreset[j].mCardsInDeck);
				for (int k = 0; k < this.mDeckPreset[j].mCardsInDeck; k++)
				{
					// A null preset card is saved as index 0.
					writer.Write((this.mDeckPreset[j].mCardData[k] != null) ? this.mDeckPreset[j].mCardData[k].mIndexInDatabase : 0);
				}
			}
		}
	}

	public override bool parseFromSaveString_(BinaryReader reader, int vNum)
	{
		try
		{
			this.mStat_NumberOfGamesPlayed = reader.ReadInt32();
			this.mStat_TotalGamesWon = reader.ReadInt32();
			this.mStat_TotalGamesLost = reader.ReadInt32();
			this.mStat_TotalGamesDrawn = reader.ReadInt32();
			// The saved distinct total only presizes the list; the list itself is rebuilt from the
			// counts in database order.
			int distinctCount = reader.ReadInt32();
			this.mCardsIDoHaveTotal = 0;
			if (this.mCardsIDoHave.Length < distinctCount)
			{
				Array.Resize<cCardData>(ref this.mCardsIDoHave, distinctCount + 4);
			}
			int quantityCount = reader.ReadInt32();
			for (int i = 0; i < quantityCount; i++)
			{
				this.mCardQuantities[i] = reader.ReadInt32();
				if (this.mCardQuantities[i] > 0)
				{
					this.mCardsIDoHave[this.mCardsIDoHaveTotal] = DBCard.get(i);
					this.mCardsIDoHaveTotal++;
				}
			}
			// Presets are read only from saves with version 15 or above. A preset index beyond the
			// array overwrites preset 0. Cards past MAX_CARDS_IN_DECK are read and discarded so
			// the stream stays aligned.
			if (vNum >= 15)
			{
				int presetCount = reader.ReadInt32();
				for (int j = 0; j < presetCount; j++)
				{
					if (reader.ReadBoolean())
					{
						cDeckPlayerPreset preset = (j < this.mDeckPreset.Length) ? this.mDeckPreset[j] : this.mDeckPreset[0];
						preset.mHasData = true;
						preset.mCardData = new cCardData[cCardGameManager.MAX_CARDS_IN_DECK];
						int cardsInPreset = reader.ReadInt32();
						for (int k = 0; k < cardsInPreset; k++)
						{
							if (k < preset.mCardData.Length)
							{
								preset.mCardData[k] = DBCard.getSafe(reader.ReadInt32());
								preset.mCardsInDeck = k + 1;
							}
							else
							{
								reader.ReadInt32();
							}
						}
					}
				}
			}
		}
		catch
		{
			// Any exception while reading, such as more saved counts than the count array holds,
			// ends parsing with false.
			return false;
		}
		return true;
	}
}
