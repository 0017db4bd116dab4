using System;
using System.IO;

/// <summary>
/// The player's collection: a count per database card plus a compact list of the distinct cards
/// owned, used for random picks.
/// </summary>
public class cCardInventory_Player : cCardInventory
{
	public int[] mCardQuantities;

	private cCardData[] mCardsIDoHave;

	private int mCardsIDoHaveTotal;

	public int mStat_NumberOfGamesPlayed;

	public int mStat_TotalGamesWon;

	public int mStat_TotalGamesLost;

	public int mStat_TotalGamesDrawn;

	public cDeckPlayerPreset[] mDeckPreset = new cDeckPlayerPreset[2];

	public cCardInventory_Player(cPlayerData belongToPlayerData)
	{
		this.mBelongTo_PlayerData = belongToPlayerData;
		// Indexed by card database index, so every card id must be below DBCard.mTotal.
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

	/// <summary>
	/// The loop runs once, so only the rarity-0 base card is checked after the exact card.
	/// </summary>
	public bool hasAtLeast1_OfAnyTier(cCardData card, out cCardData tierFound)
	{
		tierFound = null;
		if (this.mCardQuantities[card.mIndexInDatabase] > 0)
		{
			tierFound = card;
			return true;
		}
		int mIndexInDatabase = card.getBaseCard_Rarity0().mIndexInDatabase;
		for (int i = 0; i < 1; i++)
		{
			if (this.mCardQuantities[mIndexInDatabase + i] > 0)
			{
				tierFound = DBCard.get(mIndexInDatabase + i);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True only while owned copies exceed the copies of this card already in the deck.
	/// </summary>
	public bool canUseAnotherCardOfThisType(cCardData c, cCardDeck_GameObject deck)
	{
		int howManySameTypeCardCurrentlyInDeck = deck.getHowManySameTypeCardCurrentlyInDeck(c);
		return this.mCardQuantities[c.mIndexInDatabase] - howManySameTypeCardCurrentlyInDeck >= 1;
	}

	/// <summary>
	/// A match needs at least 3 cards in total, counting duplicates. The scan stops as soon as 3
	/// are reached.
	/// </summary>
	public override bool hasEnoughCardsForMatch()
	{
		int num = 0;
		for (int i = 0; i < this.mCardQuantities.Length; i++)
		{
			num += this.mCardQuantities[i];
			if (num >= 3)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Running total that stops once quantityIn is reached, so the result may go past it. Example:
	/// counts 2,3 with a limit of 4 return 5.
	/// </summary>
	public int getTotalCards_UpTo(int quantityIn)
	{
		int num = 0;
		for (int i = 0; i < this.mCardQuantities.Length; i++)
		{
			num += this.mCardQuantities[i];
			if (num >= quantityIn)
			{
				return num;
			}
		}
		return num;
	}

	/// <summary>
	/// Starts at a random owned card and wraps around, returning the first one the deck can still
	/// take, or null. No cards owned gives null.
	/// </summary>
	public override cCardData randomCard_GetNext(cCardDeck_GameObject deckIn)
	{
		int num = cUtil.randomInt(this.mCardsIDoHaveTotal);
		for (int i = 0; i < this.mCardsIDoHaveTotal; i++)
		{
			if (this.canUseAnotherCardOfThisType(this.mCardsIDoHave[num], deckIn))
			{
				return this.mCardsIDoHave[num];
			}
			num++;
			if (num >= this.mCardsIDoHaveTotal)
			{
				num = 0;
			}
		}
		return null;
	}

	/// <summary>
	/// A card goes into the distinct list only when its count first reaches 1. The list grows by 40
	/// when full.
	/// </summary>
	public override bool modify_AddCard(cCardData cardIn)
	{
		this.mCardQuantities[cardIn.mIndexInDatabase]++;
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
		// The count is floored at 0. The card leaves the distinct list once none are left.
		this.mCardQuantities[cardIn.mIndexInDatabase]--;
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

	/// <summary>
	/// The distinct count is written only to size the array on load; the list itself is rebuilt
	/// from the quantities.
	/// </summary>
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
					// Null preset slots are saved as id 0.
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
			int num = reader.ReadInt32();
			// Rebuilds the distinct list from the saved quantities, so its order follows the
			// database index.
			this.mCardsIDoHaveTotal = 0;
			if (this.mCardsIDoHave.Length < num)
			{
				Array.Resize<cCardData>(ref this.mCardsIDoHave, num + 4);
			}
			int num2 = reader.ReadInt32();
			for (int i = 0; i < num2; i++)
			{
				this.mCardQuantities[i] = reader.ReadInt32();
				if (this.mCardQuantities[i] > 0)
				{
					this.mCardsIDoHave[this.mCardsIDoHaveTotal] = DBCard.get(i);
					this.mCardsIDoHaveTotal++;
				}
			}
			// Deck presets exist only in save version 15 and up.
			if (vNum >= 15)
			{
				int num3 = reader.ReadInt32();
				for (int j = 0; j < num3; j++)
				{
					if (reader.ReadBoolean())
					{
						// Extra saved presets are loaded into preset 0.
						cDeckPlayerPreset cDeckPlayerPreset = (j < this.mDeckPreset.Length) ? this.mDeckPreset[j] : this.mDeckPreset[0];
						cDeckPlayerPreset.mHasData = true;
						cDeckPlayerPreset.mCardData = new cCardData[3];
						int num4 = reader.ReadInt32();
						for (int k = 0; k < num4; k++)
						{
							if (k < cDeckPlayerPreset.mCardData.Length)
							{
								cDeckPlayerPreset.mCardData[k] = DBCard.getSafe(reader.ReadInt32());
								cDeckPlayerPreset.mCardsInDeck = k + 1;
							}
							else
							{
								// Only 3 cards per preset are kept. Extra ids are still read so
								// the stream stays aligned.
								reader.ReadInt32();
							}
						}
					}
				}
			}
		}
		catch
		{
			return false;
		}
		return true;
	}
}
