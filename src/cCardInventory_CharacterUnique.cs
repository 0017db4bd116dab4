/*
 * Card inventory for one non-player character, made of a fixed default card list plus cards
 * collected from the player. Before each match, randomCard_InitForNewCardGame fills a deck-sized
 * list with a random share of collected cards first, then unique cards, then generic cards from a
 * level group chosen by the AI level. randomCard_GetNext then hands those cards out in order. Add
 * and remove edit the collected and unique lists in place, and the save methods write both lists
 * as database indices.
 */
using System;
using System.IO;
using UnityEngine;

public class cCardInventory_CharacterUnique : cCardInventory
{
	/// <summary>
	/// Unique cards currently held; only the first mContainer_Card_Total entries are live, and
	/// resetForNewGame refills them from the default list.
	/// </summary>
	public cCardData[] mContainer_Card_;
	public int mContainer_Card_Total;
	public cCardData[] mContainer_Card_CharacterOnly_NewGameDefault;

	public cCardData[] mContainer_Card_CollectedFromPlayer;
	public int mContainer_Card_CollectedFromPlayer_Total;

	public cCardData[] mCalculatedCardsToUseThisCardGame;
	public int mCalculatedCardsToUseThisCardGame_Total;
	public int mCalculatedCardsToUseThisCardGame_CurrentGettingIndex;

	public int mAILevel = 4;

	public bool mHasBeenBeaten;

	public cCardInventory_CharacterUnique(cCharacterData belongToCharacter, int aiLevelIn, params cCardData[] cardsIn)
	{
		this.mBelongTo_Character = belongToCharacter;
		this.mAILevel = aiLevelIn;
		this.mContainer_Card_ = new cCardData[cardsIn.Length];
		// Starts with room for 5 collected cards; when it is full, modify_AddCard grows it to the
		// current total plus 10.
		this.mContainer_Card_CollectedFromPlayer = new cCardData[5];
		this.mContainer_Card_CharacterOnly_NewGameDefault = cardsIn;
	}

	public override void resetForNewGame()
	{
		this.mHasBeenBeaten = false;
		this.mContainer_Card_Total = this.mContainer_Card_CharacterOnly_NewGameDefault.Length;
		for (int i = 0; i < this.mContainer_Card_Total; i++)
		{
			this.mContainer_Card_[i] = this.mContainer_Card_CharacterOnly_NewGameDefault[i];
		}
		this.mContainer_Card_CollectedFromPlayer_Total = 0;
	}

	/// <summary>
	/// Collected cards are checked first, so a card in both lists is reported as originally the
	/// player's, and at most one flag is set.
	/// </summary>
	public override void getInformationAboutCard(cCardData card, out bool originallyBelongedToPlayer, out bool isAnNPCUniqueCard)
	{
		originallyBelongedToPlayer = false;
		isAnNPCUniqueCard = false;
		for (int i = 0; i < this.mContainer_Card_CollectedFromPlayer_Total; i++)
		{
			if (this.mContainer_Card_CollectedFromPlayer[i] == card)
			{
				originallyBelongedToPlayer = true;
				return;
			}
		}
		for (int j = 0; j < this.mContainer_Card_Total; j++)
		{
			if (this.mContainer_Card_[j] == card)
			{
				isAnNPCUniqueCard = true;
				return;
			}
		}
	}

	public override void randomCard_InitForNewCardGame()
	{
		this.mCalculatedCardsToUseThisCardGame_Total = 0;
		this.mCalculatedCardsToUseThisCardGame_CurrentGettingIndex = 0;
		if (this.mCalculatedCardsToUseThisCardGame == null)
		{
			this.mCalculatedCardsToUseThisCardGame = new cCardData[cCardGameManager.MAX_CARDS_IN_DECK];
		}
		// Example: with 5 collected cards and the 70% roll passing, 5 * 0.45 = 2.25 truncates to
		// 2, and with 1 collected card the result 0 is clamped up to 1. Unique cards work the same
		// way with a 40% roll, a 0.4 factor and a cap of 3, so 10 unique cards give 3.
		int playersCardsToUse = (this.mContainer_Card_CollectedFromPlayer_Total > 0 && cUtil.randomChance(0.7f)) ? Mathf.Clamp((int)(this.mContainer_Card_CollectedFromPlayer_Total * 0.45f), 1, 4) : 0;
		int uniqueCardsToUse = (this.mContainer_Card_Total > 0 && cUtil.randomChance(0.4f)) ? Mathf.Clamp((int)(this.mContainer_Card_Total * 0.4f), 1, 3) : 0;
		// Speedrun mode asks for every unique card.
		if (cGameSettings.MODE_SPEEDRUN)
		{
			uniqueCardsToUse = this.mContainer_Card_Total;
		}
		// A null pick makes the same slot be drawn again, and the total counts only non-null
		// picks.
		for (int i = 0; i < this.mCalculatedCardsToUseThisCardGame.Length; i++)
		{
			this.mCalculatedCardsToUseThisCardGame[i] = this.randomCard_CalculateNext(ref playersCardsToUse, ref uniqueCardsToUse);
			if (this.mCalculatedCardsToUseThisCardGame[i] == null)
			{
				i--;
			}
			else
			{
				this.mCalculatedCardsToUseThisCardGame_Total++;
			}
		}
	}

	/// <summary>
	/// Spends the collected-card quota first, then the unique-card quota, then draws generic cards;
	/// the quotas are passed by ref, so each call uses up one.
	/// </summary>
	private cCardData randomCard_CalculateNext(ref int usePlayersCard_Total, ref int useUniqueCard_Total)
	{
		if (usePlayersCard_Total > 0)
		{
			usePlayersCard_Total--;
			return this.randomCard_CalculateNext_GrabRandomFromArray(this.mContainer_Card_CollectedFromPlayer, this.mContainer_Card_CollectedFromPlayer_Total);
		}
		if (useUniqueCard_Total > 0)
		{
			useUniqueCard_Total--;
			return this.randomCard_CalculateNext_GrabRandomFromArray(this.mContainer_Card_, this.mContainer_Card_Total);
		}
		// Example: mAILevel 25 gives 2.5, truncated to tier 2, and the default level 4 gives tier
		// 0; the clamp keeps the tier inside the level-group array.
		int tierToUse = (int)(this.mAILevel * 0.1f);
		cUtil.log(string.Concat(new string[]
		{
			"Random tierToUse=",
			tierToUse.ToString(),
			", mAILevel=",
			this.mAILevel.ToString(),
			", DBCard.mCardInventory_GenericLevelGroups_NoShinies=",
			DBCard.mCardInventory_GenericLevelGroups_NoShinies.Length.ToString()
		}));
		tierToUse = Mathf.Clamp(tierToUse, 0, DBCard.mCardInventory_GenericLevelGroups_NoShinies.Length - 1);
		return DBCard.mCardInventory_GenericLevelGroups_NoShinies[tierToUse].randomCard_GetNext(null);
	}

	/// <summary>
	/// Returns null for an empty list and the single entry of a one-entry list without checking for
	/// duplicates. Otherwise it starts at a random index and walks forward, wrapping to 0, until it
	/// finds a card not yet picked for this match, and returns null if every entry is taken.
	/// </summary>
	private cCardData randomCard_CalculateNext_GrabRandomFromArray(cCardData[] arrayIn, int totalIn)
	{
		if (totalIn <= 0)
		{
			return null;
		}
		if (totalIn == 1)
		{
			return arrayIn[0];
		}
		int index = cUtil.randomInt(totalIn);
		for (int i = 0; i < totalIn; i++)
		{
			if (!this.randomCard_HasAlreadyPickedThisCard(arrayIn[index]))
			{
				return arrayIn[index];
			}
			index++;
			if (index >= totalIn)
			{
				index = 0;
			}
		}
		return null;
	}

	private bool randomCard_HasAlreadyPickedThisCard(cCardData c)
	{
		for (int i = 0; i < this.mCalculatedCardsToUseThisCardGame_Total; i++)
		{
			if (this.mCalculatedCardsToUseThisCardGame[i] == c)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Hands out the precomputed cards in order; randomCard_InitForNewCardGame fills the list and
	/// resets the index.
	/// </summary>
	public override cCardData randomCard_GetNext(cCardDeck_GameObject deckIn)
	{
		this.mCalculatedCardsToUseThisCardGame_CurrentGettingIndex++;
		return this.mCalculatedCardsToUseThisCardGame[this.mCalculatedCardsToUseThisCardGame_CurrentGettingIndex - 1];
	}

	/// <summary>
	/// Only the collected list is changed, and a card already in it is refused with false.
	/// </summary>
	public override bool modify_AddCard(cCardData cardIn)
	{
		for (int i = 0; i < this.mContainer_Card_CollectedFromPlayer_Total; i++)
		{
			if (this.mContainer_Card_CollectedFromPlayer[i] == cardIn)
			{
				return false;
			}
		}
		if (this.mContainer_Card_CollectedFromPlayer_Total >= this.mContainer_Card_CollectedFromPlayer.Length)
		{
			Array.Resize<cCardData>(ref this.mContainer_Card_CollectedFromPlayer, this.mContainer_Card_CollectedFromPlayer_Total + 10);
		}
		this.mContainer_Card_CollectedFromPlayer[this.mContainer_Card_CollectedFromPlayer_Total] = cardIn;
		this.mContainer_Card_CollectedFromPlayer_Total++;
		return true;
	}

	/// <summary>
	/// Removes the first match, checking the collected list before the unique list, and shifts
	/// later entries down to keep the list packed; returns false when the card is in neither list.
	/// </summary>
	public override bool modify_RemoveCard(cCardData cardIn)
	{
		for (int i = 0; i < this.mContainer_Card_CollectedFromPlayer_Total; i++)
		{
			if (this.mContainer_Card_CollectedFromPlayer[i] == cardIn)
			{
				for (int j = i; j < this.mContainer_Card_CollectedFromPlayer_Total - 1; j++)
				{
					this.mContainer_Card_CollectedFromPlayer[j] = this.mContainer_Card_CollectedFromPlayer[j + 1];
				}
				this.mContainer_Card_CollectedFromPlayer_Total--;
				return true;
			}
		}
		for (int k = 0; k < this.mContainer_Card_Total; k++)
		{
			if (this.mContainer_Card_[k] == cardIn)
			{
				for (int l = k; l < this.mContainer_Card_Total - 1; l++)
				{
					this.mContainer_Card_[l] = this.mContainer_Card_[l + 1];
				}
				this.mContainer_Card_Total--;
				return true;
			}
		}
		return false;
	}

	public override void toSaveString(BinaryWriter writer)
	{
		writer.Write(this.mHasBeenBeaten);
		writer.Write(this.mContainer_Card_Total);
		for (int i = 0; i < this.mContainer_Card_Total; i++)
		{
			writer.Write(this.mContainer_Card_[i].mIndexInDatabase);
		}
		writer.Write(this.mContainer_Card_CollectedFromPlayer_Total);
		for (int j = 0; j < this.mContainer_Card_CollectedFromPlayer_Total; j++)
		{
			writer.Write(this.mContainer_Card_CollectedFromPlayer[j].mIndexInDatabase);
		}
	}

	/// <summary>
	/// Arrays too small for a saved count are grown to the count plus 1. Any exception during
	/// reading is caught and returned as false, and fields read before it keep their new values.
	/// </summary>
	public override bool parseFromSaveString_(BinaryReader reader, int vNum)
	{
		try
		{
			this.mHasBeenBeaten = reader.ReadBoolean();
			this.mContainer_Card_Total = reader.ReadInt32();
			if (this.mContainer_Card_.Length <= this.mContainer_Card_Total)
			{
				Array.Resize<cCardData>(ref this.mContainer_Card_, this.mContainer_Card_Total + 1);
			}
			for (int i = 0; i < this.mContainer_Card_Total; i++)
			{
				this.mContainer_Card_[i] = DBCard.getSafe(reader.ReadInt32());
			}
			this.mContainer_Card_CollectedFromPlayer_Total = reader.ReadInt32();
			if (this.mContainer_Card_CollectedFromPlayer.Length <= this.mContainer_Card_CollectedFromPlayer_Total)
			{
				Array.Resize<cCardData>(ref this.mContainer_Card_CollectedFromPlayer, this.mContainer_Card_CollectedFromPlayer_Total + 1);
			}
			for (int j = 0; j < this.mContainer_Card_CollectedFromPlayer_Total; j++)
			{
				this.mContainer_Card_CollectedFromPlayer[j] = DBCard.getSafe(reader.ReadInt32());
			}
		}
		catch
		{
			return false;
		}
		return true;
	}
}
