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

		// The array is created with 3 entries only once. Copying more cards than that, such as a 5
		// card deck, throws unless the array was created larger.
		if (mCardData == null) { mCardData = new cCardData[3]; }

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
