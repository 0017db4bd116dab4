using UnityEngine;

//will either contain a 3 card deck, or 5 card deck for all the cutscene preambles before and after card game
public class cDeckPlayerPreset
{
	public bool mHasData; //becomes fales if is 'dummy' preset
	public int mCardsInDeck; //how many cards in this preset (either 3 or 5 atm only supported)

	public cCardData[] mCardData; //full pick is max size of this container

	public void resetForNewGame()
	{
		mHasData = false;
		mCardsInDeck = 0;
	}

	public void copyFrom(cCardDeck_GameObject deckIn, bool useTotalAsPickingCardsTotal)
	{
		resetForNewGame();

		// The array holds at least 3 entries and is created larger when more cards are copied,
		// such as a 5 card deck.
		int cardsNeeded = useTotalAsPickingCardsTotal ? deckIn.mPickingCards_TotalPicked : deckIn.mCards.Length;
		if (mCardData == null || mCardData.Length < cardsNeeded) { mCardData = new cCardData[Mathf.Max(3, cardsNeeded)]; }

		//overall 'stock' deck? we use different total counts
		if (useTotalAsPickingCardsTotal)
		{
			// For a picking deck, only the first mPickingCards_TotalPicked cards are copied.
			for (int i=0; i<deckIn.mPickingCards_TotalPicked; i++)
			{
				mCardData[i] = deckIn.mCards[i].mCardData;
			}
			mCardsInDeck = deckIn.mPickingCards_TotalPicked;
		}
		else
		{
			for (int i = 0; i < deckIn.mCards.Length; i++)
			{
				mCardData[i] = deckIn.mCards[i].mCardData;
			}
			mCardsInDeck = deckIn.mCards.Length;
		}

		mHasData = true;
	}
}
