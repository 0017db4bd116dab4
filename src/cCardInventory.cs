/*
 * Base card inventory whose virtual members are the shared interface for the player, character and
 * generic pools. By default it reports no cards owned, enough cards for a match and no card drawn,
 * and add and remove succeed without changing anything.
 */
using System.IO;
using UnityEngine;

public class cCardInventory
{
	public cPlayerData mBelongTo_PlayerData;

	public cCharacterData mBelongTo_Character;

	public virtual void resetForNewGame()
	{
	}

	public virtual bool hasEnoughCardsForMatch()
	{
		return true;
	}

	public virtual int getQuantityOwned(cCardData card)
	{
		return 0;
	}

	public virtual void getInformationAboutCard(cCardData card, out bool originallyBelongedToPlayer, out bool isAnNPCUniqueCard)
	{
		originallyBelongedToPlayer = false;
		isAnNPCUniqueCard = false;
	}

	public virtual void randomCard_InitForNewCardGame()
	{
	}

	public virtual cCardData randomCard_GetNext(cCardDeck_GameObject deckIn)
	{
		return null;
	}

	/// <summary>
	/// Logs a notice and still reports success, so a caller using an inventory without an override
	/// sees the add as accepted.
	/// </summary>
	public virtual bool modify_AddCard(cCardData cardIn)
	{
		cUtil.log("modify_AddCard, calling to base class! Does nothing!");
		return true;
	}

	public virtual bool modify_RemoveCard(cCardData cardIn)
	{
		return true;
	}

	public virtual void toSaveString(BinaryWriter writer)
	{
	}

	public virtual bool parseFromSaveString_(BinaryReader reader, int vNum)
	{
		return true;
	}
}
