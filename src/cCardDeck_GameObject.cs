/*
 * Manages one player's hand on a Unity UI canvas: it fills a fixed pool of card objects one pick
 * at a time, lays the cards out in a centred horizontal row, moves them to and from board slots,
 * and fades a turn indicator image. mCards is a fixed pool, and mPickingCards_TotalPicked counts
 * how many leading entries currently hold picked card data; the picking methods fill index
 * TotalPicked and then increment it. Most layout code stores each card's row position in
 * mLocalPosition_CurrentlyParkedAt, so a card can later be sent back to its place. fullyInit_ must
 * run first because it sets mLinkedPlayer and the cached indicator colour, and Update drives the
 * indicator fade every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class cCardDeck_GameObject : MonoBehaviour
{
    /// <summary>
    /// Rotation a newly picked card gets instantly before easing back to zero; it is negated for
    /// player 1, so the two decks swing cards in from opposite directions.
    /// </summary>
    private const float CARDROTATION_OFFSCREENTOPICKINGCARD = 20.0f;

    /// <summary>
    /// Lower bound of the pulse while the turn graphic is showing, so its alpha moves back and
    /// forth between this value and 1.
    /// </summary>
    private const float TURNBLUR_PERCHCANGERMIN = 0.5f;

    public bool mIsPlayer1;

    /// <summary>
    /// Only its local position is used, as the off-screen parking spot for hidden cards and for
    /// cards taken from the opponent.
    /// </summary>
    public Transform mTransform_OffScreenCardLocation;
    /// <summary>
    /// Only its local x is read, as the spacing between neighbouring cards in the row.
    /// </summary>
    public Transform mTransform_CardDistanceBetweenCards;
    /// <summary>
    /// Only its local y is read, as the raised height of a selected card, which keeps its own
    /// parked x.
    /// </summary>
    public Transform mTransform_CardPositionWhenSelected_Y;

    public Image mImage_MyTurnGraphic;

    //
    // Inspector.
    //
    public cCard_GameObject[] mCards;
    public cGUIModule_CanvasGroupFader mCanvasFader;

    //
    // System.
    //
    [System.NonSerialized] public bool mPickingCards_RandomiseAutoPick;
    [System.NonSerialized] public bool mPickingCards_FinishedPickingCards;
    /// <summary>
    /// Entries 0 to TotalPicked-1 of mCards hold picked data, and the next pick goes into index
    /// TotalPicked.
    /// </summary>
    [System.NonSerialized] public int mPickingCards_TotalPicked;
    [System.NonSerialized] public cCardGamePlayer mLinkedPlayer;

    /// <summary>
    /// Cached copy of the image colour, so the inspector RGB is kept and only the alpha is
    /// rewritten.
    /// </summary>
    [System.NonSerialized] public Color mColor_MyTurnGraphic;
    /// <summary>
    /// Animated value whose mCurrent is copied into the turn graphic's alpha.
    /// </summary>
    public cPercChanger mPercChangerTurnBlur = new cPercChanger(0.0f, 1.0f, 0.0f);

    //
    // Methods.
    //
    public void fullyInit_(cWindow w)
    {
        for (int n = 0; n < mCards.Length; n++)
        {
            // Each card is given its own index and this deck as its owner.
            mCards[n].fullyInit(n, this, w);
        }

        // The graphic keeps its colour but starts fully transparent.
        mColor_MyTurnGraphic = mImage_MyTurnGraphic.color;
        mColor_MyTurnGraphic.a = 0.0f;
        mImage_MyTurnGraphic.color = mColor_MyTurnGraphic;

        // Reads the static player references on the manager, so those must be set before this
        // runs.
        mLinkedPlayer = (mIsPlayer1 == true) ? cCardGameManager.mPlayer1 : cCardGameManager.mPlayer2;
    }

    public void reset_ForAboutToPlayAGame()
    {
        // Clears only the picking bookkeeping; card data, positions and visibility are left as
        // they are.
        mPickingCards_RandomiseAutoPick = false;
        mPickingCards_FinishedPickingCards = false;

        mPickingCards_TotalPicked = 0;
    }

    public cCard_GameObject getCard(int indexIn)
    {
        // No bounds check, so an out-of-range index throws; use getCardSafe where the index may be
        // past the end.
        return mCards[indexIn];
    }

    public cCard_GameObject getCardSafe(int indexIn)
    {
        // Returning null here is how the picking methods detect a full deck.
        if (indexIn < 0 || indexIn >= mCards.Length)
        {
            return null;
        }

        return mCards[indexIn];
    }

    public int getHowManySameTypeCardCurrentlyInDeck(cCardData cardData)
    {
        int total = 0;

        // Only the picked prefix is scanned, comparing card data by reference; e.g. with 3 picked,
        // two of which share cardData, the result is 2.
        for (int n = 0; n < mPickingCards_TotalPicked; n++)
        {
            if (mCards[n].mCardData == cardData)
            {
                total++;
            }
        }

        return total;
    }

    public cCard_GameObject getCard_WhichHasState(int stateIn)
    {
        // Returns the first match in array order, or null if none.
        for (int n = 0; n < mCards.Length; n++)
        {
            if (mCards[n].state_Get() == stateIn)
            {
                return mCards[n];
            }
        }

        return null;
    }

    public cCard_GameObject[] getCard_AllInDeck(bool includeCurrentlySelectedToo)
    {
        // Two passes, counting first and then filling, so the returned array has exactly the right
        // length; when nothing qualifies the result is null rather than an empty array.
        int totalCards = 0;
        for (int n = 0; n < mCards.Length; n++)
        {
            if (mCards[n].state_isInDeck() == true || (includeCurrentlySelectedToo == true && mCards[n].state_isSelected_AboutToPlace() == true))
            {
                totalCards++;
            }
        }

        if (totalCards <= 0)
        {
            return null;
        }

        cCard_GameObject[] cards = new cCard_GameObject[totalCards];
        int cardsIndex = 0;
        for (int n = 0; n < mCards.Length; n++)
        {
            if (mCards[n].state_isInDeck() == true || (includeCurrentlySelectedToo == true && mCards[n].state_isSelected_AboutToPlace() == true))
            {
                cards[cardsIndex] = mCards[n];
                cardsIndex++;
            }
        }

        return cards;
    }

    public cCard_GameObject getCard_WhichHasState(int stateIn, int randomStartIndexIn)
    {
        // Wraps the start index into range, e.g. with 5 cards a start of 12 becomes 7 and then 2.
        while (randomStartIndexIn >= mCards.Length)
        {
            randomStartIndexIn -= mCards.Length;
        }

        // Scans circularly from the start index, visiting each card once, so the first match at or
        // after the start wins; e.g. start 3 of 5 checks 3, 4, 0, 1, 2.
        for (int n = 0; n < mCards.Length; n++)
        {
            if (mCards[randomStartIndexIn].state_Get() == stateIn)
            {
                return mCards[randomStartIndexIn];
            }

            randomStartIndexIn++;
            while (randomStartIndexIn >= mCards.Length)
            {
                randomStartIndexIn -= mCards.Length;
            }
        }

        return null;
    }

    public void setAllCardButtonsGUINavActive(bool valIn, int stateMustBe)
    {
        for (int n = 0; n < mCards.Length; n++)
        {
            // Cards without a joypad extension are skipped; the rest get navigation only when
            // valIn is true and their state equals stateMustBe.
            if (mCards[n].mButton.mExtension_Joypad != null)
            {
                mCards[n].mButton.mExtension_Joypad.mGUINavEnabled = valIn && mCards[n].state_Get() == stateMustBe;
            }
        }
    }

    public void animation_HideAll(bool immediately = false)
    {
        for (int n = 0; n < mCards.Length; n++)
        {
            // Each card is hidden, pulled back under the deck and sent to the off-screen spot, all
            // instantly when immediately is true.
            mCards[n].animation_Hide(immediately);
            mCards[n].transform.SetParent(transform);
            mCards[n].movement_GoTo(mTransform_OffScreenCardLocation.localPosition, true, immediately);
        }
    }

    public void animation_PutAllBackInDeckFromAboutToTakeCardFromOpponent()
    {
        float offsetX = mTransform_CardDistanceBetweenCards.localPosition.x;
        float totalCards = (float)mPickingCards_TotalPicked - 1;
        // Centres the row on zero: with 5 picked and spacing 100, totalCards is 4, startX is -200,
        // and the cards go to -200, -100, 0, 100, 200.
        float startX = -1.0f * totalCards * offsetX * 0.5f;
        // Positions are assigned to every card in mCards, continuing the same spacing after the
        // picked ones.
        for (int n = 0; n < mCards.Length; n++)
        {
            mCards[n].transform.SetParent(transform);
            mCards[n].mLocalPosition_CurrentlyParkedAt = new Vector3(startX, 0.0f, 0.0f);
            mCards[n].movement_GoTo(mCards[n].mLocalPosition_CurrentlyParkedAt, true);
            mCards[n].state_SetInDeck();

            // The winner takes back any card owned by the opponent and restores its colour; the
            // loser's cards all get the cannot-take image instead.
            if (mLinkedPlayer.mIsWinner == true)
            {
                if (mCards[n].mBelongsToPlayer != mLinkedPlayer)
                {
                    mCards[n].mBelongsToPlayer = mLinkedPlayer;
                    mCards[n].syncToCard_RevertColorBack_FromAboutToTakeCard();
                }
            }
            else
            {
                mCards[n].syncToCard_CantTakeImage_FromAboutToTakeCard();
            }

            startX += offsetX;
        }
    }

    public void animation_PutAllBackInDeckFromDraw()
    {
        float offsetX = mTransform_CardDistanceBetweenCards.localPosition.x;
        float totalCards = (float)mPickingCards_TotalPicked - 1;
        float startX = -1.0f * totalCards * offsetX * 0.5f;
        for (int n = 0; n < mCards.Length; n++)
        {
            mCards[n].transform.SetParent(transform);
            mCards[n].mLocalPosition_CurrentlyParkedAt = new Vector3(startX, 0.0f, 0.0f);
            mCards[n].movement_GoTo(mCards[n].mLocalPosition_CurrentlyParkedAt, true);
            mCards[n].state_SetInDeck();

            // After a draw, every card returns to this player and any card owned by the opponent
            // has its colour restored.
            if (mCards[n].mBelongsToPlayer != mLinkedPlayer)
            {
                mCards[n].mBelongsToPlayer = mLinkedPlayer;
                mCards[n].syncToCard_RevertColorBack_FromAboutToTakeCard();
            }

            startX += offsetX;
        }
    }

    public void animation_PutAllBackInDeckFromDeckPresetUsed()
    {
        float offsetX = mTransform_CardDistanceBetweenCards.localPosition.x;
        float totalCards = (float)mPickingCards_TotalPicked - 1;
        float startX = -1.0f * totalCards * offsetX * 0.5f;
        for (int n = 0; n < mCards.Length; n++)
        {
            mCards[n].transform.SetParent(transform);

            // Picked cards are laid out, shown and re-synced, while the unused pool entries are
            // hidden and sent off screen.
            if (n < mPickingCards_TotalPicked)
            {
                mCards[n].mLocalPosition_CurrentlyParkedAt = new Vector3(startX, 0.0f, 0.0f);
                mCards[n].movement_GoTo(mCards[n].mLocalPosition_CurrentlyParkedAt, true);
                mCards[n].state_SetInDeck();
                mCards[n].animation_Show(false);

                if (mCards[n].mBelongsToPlayer != mLinkedPlayer)
                {
                    mCards[n].mBelongsToPlayer = mLinkedPlayer;
                    mCards[n].syncToCard_RevertColorBack_FromAboutToTakeCard();
                }

                mCards[n].syncToCard_(true);

                startX += offsetX;
            }
            else
            {
                mCards[n].animation_Hide(false);
                mCards[n].transform.SetParent(transform);
                mCards[n].movement_GoTo(mTransform_OffScreenCardLocation.localPosition, true);
            }
        }
    }

    public void animation_ShowCardAndPlaceInDeck_FromCardPicking(cCard_GameObject card, bool immediately, bool isFromRandomlyPicking)
    {
        // A null card only logs an error and skips the show steps; the picked cards are still laid
        // out below.
        if (card == null)
        {
            cUtil.log(cTextCol.red("CRITICAL ERROR! cardPiacking_RandomlyPickNextCard returned null!"));
        }
        else
        {
            card.syncToCard_(true);
            card.animation_Show(immediately);
            card.state_SetInDeck();

            // Show off screen, then push onto screen.
            card.transform.SetParent(transform);
            card.transform.SetAsLastSibling();
            // The offset rotation is forced instantly and then eased to zero, so the card visibly
            // swings in unless immediately is true.
            card.rotation_Set(cCardDeck_GameObject.CARDROTATION_OFFSCREENTOPICKINGCARD * (mIsPlayer1 == true ? -1.0f : 1.0f), true); // Force immediate.
            card.rotation_Set(0.0f, immediately);

            cCardGameManager.sfx_Card_Move(0.67f);
        }

        float offsetX = mTransform_CardDistanceBetweenCards.localPosition.x;
        // During random picking the row is centred as if three cards were present: with spacing
        // 100, startX is -100, giving -100, 0, 100 and then 200 and onward for later cards.
        // Otherwise it centres on the real picked count.
        float totalCards = (float)((isFromRandomlyPicking == true) ? 2 : (mPickingCards_TotalPicked - 1));
        float startX = -1.0f * totalCards * offsetX * 0.5f;
        for (int n = 0; n < mPickingCards_TotalPicked; n++)
        {
            mCards[n].mLocalPosition_CurrentlyParkedAt = new Vector3(startX, 0.0f, 0.0f);
            mCards[n].movement_GoTo(mCards[n].mLocalPosition_CurrentlyParkedAt, true, immediately);

            startX += offsetX;
        }
    }

    public void animation_ShowCardAsSelected(cCard_GameObject card)
    {
        // Raises the card to the selected height at its parked x and draws it on top.
        card.movement_GoTo(new Vector3(card.mLocalPosition_CurrentlyParkedAt.x, mTransform_CardPositionWhenSelected_Y.localPosition.y, 0.0f), true);
        card.transform.SetAsLastSibling();

        // Any other card still in the selected state is sent back to its parked spot and set in
        // deck, so only the newly chosen card stays raised.
        for (int n = 0; n < mCards.Length; n++)
        {
            if (mCards[n].state_isSelected_AboutToPlace() == true)
            {
                if (mCards[n] != card)
                {
                    animation_PutCardBackInDeck(mCards[n]);
                }
            }
        }

        cCardGameManager.sfx_Card_Selected(1.0f);
    }

    public void animation_PutCardOnSlot(cCard_GameObject card, cCardSlot_GameObject slot)
    {
        // The card moves under the slot's parent, leaving the deck row, and the slot sets its
        // target position.
        card.transform.SetParent(slot.transform.parent);
        slot.setTargetLocalPositionForCardAboutToBePlaced(card);
        card.transform.SetAsLastSibling();
        card.rotation_Set(cUtil.randomFloat(8.0f, 13.0f) * cUtil.randomFloat1orMinus1());

        //
        // Sort y.
        int totalCards = 0;
        // Only cards still in the in-deck state are counted and re-centred, so the row closes up
        // around the gap.
        for (int n = 0; n < mCards.Length; n++)
        {
            if (mCards[n].state_isInDeck() == true)
            {
                totalCards++;
            }
        }

        float offsetX = mTransform_CardDistanceBetweenCards.localPosition.x;
        float totalCards_Float = (float)totalCards - 1;
        float startX = -1.0f * totalCards_Float * offsetX * 0.5f;
        for (int n = 0; n < mCards.Length; n++)
        {
            if (mCards[n].state_isInDeck() == true)
            {
                mCards[n].mLocalPosition_CurrentlyParkedAt = new Vector3(startX, 0.0f, 0.0f);
                mCards[n].movement_GoTo(mCards[n].mLocalPosition_CurrentlyParkedAt, true);

                startX += offsetX;
            }
        }

        cCardGameManager.sfx_Card_Move(1.0f);
    }

    public void animation_PutCardOnSlot_MoveDownwards_AboutToBeCompared(cCard_GameObject card, cCardSlot_GameObject slot)
    {
        // Only sets the slot's target for the card and plays a quieter move sound; no state or
        // parent changes here.
        slot.setTargetLocalPositionForCard_MoveDownwards_AboutToBeCompared(card);

        cCardGameManager.sfx_Card_Move(0.3f);
    }

    public void animation_PutCardBackInDeck(cCard_GameObject card)
    {
        // Returns the card to its stored row position and marks it as in deck.
        card.movement_GoTo(card.mLocalPosition_CurrentlyParkedAt, true);
        card.state_SetInDeck();
    }

    public void animation_MyTurnGraphic_ForceHiddenImmediately()
    {
        mPercChangerTurnBlur.setCurrentAndTarget_AsSame(0.0f);
        // Multiplying by zero always gives alpha 0, matching the forced 0 value.
        mColor_MyTurnGraphic.a = mPercChangerTurnBlur.mCurrent * 0.0f;
        mImage_MyTurnGraphic.color = mColor_MyTurnGraphic;
    }

    public void animation_MyTurnGraphic_Update()
    {
        // Shown while it is this player's turn in the pick or place states, and also for the
        // losing player during the take-card-from-opponent state.
        bool isDisplaying = mLinkedPlayer != null && mLinkedPlayer.isMyTurn(true) && (mLinkedPlayer.turnState_isPICKACARD() == true || mLinkedPlayer.turnState_isPLACESELECTEDCARD() == true);
        if (cCardGameManager.mState_Current == cCardGameManager.STATE_TAKE_CARD_FROM_OPPONENT)
        {
            if (mLinkedPlayer.mIsWinner == false)
            {
                isDisplaying = true;
            }
        }
        if (isDisplaying == true)
        {
            mPercChangerTurnBlur.mSpeed = 1.0f;
            // While updateLinear returns true the alpha follows mCurrent; whenever it returns
            // false the target toggles, so a target at or below 0.5 becomes 1 and otherwise 0.5,
            // which makes the graphic pulse between those values.
            if (mPercChangerTurnBlur.updateLinear(Time.deltaTime))
            {
                mColor_MyTurnGraphic.a = mPercChangerTurnBlur.mCurrent;
                mImage_MyTurnGraphic.color = mColor_MyTurnGraphic;
            }
            else
            {
                mPercChangerTurnBlur.setTarget((mPercChangerTurnBlur.mTarget <= cCardDeck_GameObject.TURNBLUR_PERCHCANGERMIN) ? 1.0f : cCardDeck_GameObject.TURNBLUR_PERCHCANGERMIN);
            }
        }
        else
        {
            // Fading out uses 2.5 times the pulse speed, so the graphic disappears faster than it
            // pulses.
            mPercChangerTurnBlur.mSpeed = 2.5f;
            mPercChangerTurnBlur.setTarget(0.0f);
            if (mPercChangerTurnBlur.updateLinear(Time.deltaTime))
            {
                mColor_MyTurnGraphic.a = mPercChangerTurnBlur.mCurrent;
                mImage_MyTurnGraphic.color = mColor_MyTurnGraphic;
            }
        }
    }

    public void animation_TakeCard_ForAboutToTakeCardConfirm(cCard_GameObject card, cCardSlot_GameObject slot)
    {
        // Same placement and re-centring steps as animation_PutCardOnSlot, used when a card is
        // about to be taken.
        card.transform.SetParent(slot.transform.parent);
        slot.setTargetLocalPositionForCardAboutToBePlaced(card);
        card.transform.SetAsLastSibling();
        card.rotation_Set(cUtil.randomFloat(8.0f, 13.0f) * cUtil.randomFloat1orMinus1());

        //
        // Sort y.
        int totalCards = 0;
        for (int n = 0; n < mCards.Length; n++)
        {
            if (mCards[n].state_isInDeck() == true)
            {
                totalCards++;
            }
        }

        float offsetX = mTransform_CardDistanceBetweenCards.localPosition.x;
        float totalCards_Float = (float)totalCards - 1;
        float startX = -1.0f * totalCards_Float * offsetX * 0.5f;
        for (int n = 0; n < mCards.Length; n++)
        {
            if (mCards[n].state_isInDeck() == true)
            {
                mCards[n].mLocalPosition_CurrentlyParkedAt = new Vector3(startX, 0.0f, 0.0f);
                mCards[n].movement_GoTo(mCards[n].mLocalPosition_CurrentlyParkedAt, true);

                startX += offsetX;
            }
        }

        cCardGameManager.sfx_Card_Move(1.0f);
    }

    public void animation_PutCardBackInDeck_FromAboutToConfirm(cCard_GameObject card)
    {
        // The state is set before counting, so the returned card is included in the re-centred
        // row.
        card.state_SetInDeck();
        card.transform.SetParent(transform);
        card.transform.SetAsLastSibling();

        //
        // Sort y.
        int totalCards = 0;
        for (int n = 0; n < mCards.Length; n++)
        {
            if (mCards[n].state_isInDeck() == true)
            {
                totalCards++;
            }
        }

        float offsetX = mTransform_CardDistanceBetweenCards.localPosition.x;
        float totalCards_Float = (float)totalCards - 1;
        float startX = -1.0f * totalCards_Float * offsetX * 0.5f;
        for (int n = 0; n < mCards.Length; n++)
        {
            if (mCards[n].state_isInDeck() == true)
            {
                mCards[n].mLocalPosition_CurrentlyParkedAt = new Vector3(startX, 0.0f, 0.0f);
                mCards[n].movement_GoTo(mCards[n].mLocalPosition_CurrentlyParkedAt, true);

                startX += offsetX;
            }
        }
    }

    public void animation_TakeOpponentsCardAndPutItInMyDeck(cCard_GameObject cardIn)
    {
        // Sends the card off screen under this deck; its state and the row layout are not changed
        // here.
        cardIn.transform.SetParent(transform);
        cardIn.movement_GoTo(mTransform_OffScreenCardLocation.localPosition, true);
    }

    public bool cardPicking_hasPickedAllCards()
    {
        // True once every pool entry has been filled.
        return mPickingCards_TotalPicked >= mCards.Length;
    }

    public cCard_GameObject cardPicking_RandomlyPickNextCard()
    {
        // The next free entry is index TotalPicked, and null means the pool is full.
        cCard_GameObject card = getCardSafe(mPickingCards_TotalPicked);
        if (card == null)
        {
            return null;
        }

        cUtil.log("Picking card...");
        // Uses the player's inventory when one is linked, otherwise a uniformly random entry from
        // DBCard.
        if (mLinkedPlayer.mLinkedCardInventory != null)
        {
            cUtil.log("Picking card... 1");
            card.mCardData = mLinkedPlayer.mLinkedCardInventory.randomCard_GetNext(this);
        }
        else
        {
            cUtil.log("Picking card... 2");
            card.mCardData = DBCard.mData[cUtil.randomInt(DBCard.mTotal)];
        }

        // The count is incremented before layout, so the new card is included in the row.
        mPickingCards_TotalPicked++;
        animation_ShowCardAndPlaceInDeck_FromCardPicking(card, false, true);

        return card;
    }

    public cCard_GameObject cardPicking_ProcessPickedCard(cCardData cardData)
    {
        cCard_GameObject card = getCardSafe(mPickingCards_TotalPicked);
        // A full deck or null data adds nothing and returns null.
        if (card == null || cardData == null)
        {
            return null;
        }

        card.mCardData = cardData;

        mPickingCards_TotalPicked++;
        animation_ShowCardAndPlaceInDeck_FromCardPicking(card, false, false);

        return card;
    }

    public void cardPicking_PutCardBack(cCard_GameObject card)
    {
        int foundIndex = -1;
        // Only the picked prefix is searched, and a card not found there leaves everything
        // unchanged.
        for (int n = 0; n < mPickingCards_TotalPicked; n++)
        {
            if (mCards[n] == card)
            {
                foundIndex = n;
                break;
            }
        }

        if (foundIndex < 0)
        {
            return;
        }

        // Later entries' data and positions are shifted down one place, keeping the picked prefix
        // contiguous; e.g. with 4 picked and index 1 removed, the data from 2 and 3 moves to 1 and
        // 2, and the count becomes 3. The card objects themselves stay in place.
        mPickingCards_TotalPicked--;
        for (int n = foundIndex; n < mPickingCards_TotalPicked; n++)
        {
            mCards[n].mCardData = mCards[n + 1].mCardData;
            mCards[n].mLocalPosition_CurrentlyParkedAt = mCards[n + 1].mLocalPosition_CurrentlyParkedAt;
            mCards[n].transform.localPosition = mCards[n + 1].transform.localPosition;
            mCards[n].syncToCard_(false);
        }

        float offsetX = mTransform_CardDistanceBetweenCards.localPosition.x;
        float totalCards_Float = (float)mPickingCards_TotalPicked - 1;
        float startX = -1.0f * totalCards_Float * offsetX * 0.5f;
        for (int n = 0; n < mCards.Length; n++)
        {
            if (mCards[n].state_isInDeck() == true)
            {
                mCards[n].mLocalPosition_CurrentlyParkedAt = new Vector3(startX, 0.0f, 0.0f);
                mCards[n].movement_GoTo(mCards[n].mLocalPosition_CurrentlyParkedAt, true);

                startX += offsetX;
            }
        }

        // The entry just past the new prefix, which is the old last picked index, is hidden
        // immediately because its data was moved down.
        mCards[mPickingCards_TotalPicked].animation_Hide(true);
    }

    public void Update()
    {
        // Runs the turn indicator fade every frame.
        animation_MyTurnGraphic_Update();
    }
}
