/// <summary>
/// Card pool that hands out cards uniformly at random from its fixed array, repeats allowed; adding
/// reports success without storing anything, and removing always reports failure.
/// </summary>
public class cCardInventory_GenericLevelGroup : cCardInventory
{
	public cCardData[] mContainer_Card;

	public cCardInventory_GenericLevelGroup(int sizeIn)
	{
		this.mContainer_Card = new cCardData[sizeIn];
	}

	public override void resetForNewGame()
	{
	}

	public override cCardData randomCard_GetNext(cCardDeck_GameObject deckIn)
	{
		return this.mContainer_Card[cUtil.randomInt(this.mContainer_Card.Length)];
	}

	public override bool modify_AddCard(cCardData cardIn)
	{
		return true;
	}

	public override bool modify_RemoveCard(cCardData cardIn)
	{
		return false;
	}
}
