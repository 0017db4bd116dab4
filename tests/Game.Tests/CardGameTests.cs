using System;
using UnityEngine;
using Xunit;

// The card game against a character, requested as a character's dialogue requests it, then played
// through the clicks its two windows (the level scene's) pass on, frame by frame as the level's game
// state runs it. The player's collection is set up with the game's own give-card call.
[Collection("engine")]
public class CardGameTests : IDisposable
{
    static cEntity e;
    static cCardInventory_Player cards;
    static cCharacterData rival;
    static cWindow_CardGame board;
    static cWindow_CardSelection picker;
    static cClickInfo click;
    static readonly int[] Strong = { 39, 84, 96 };   // every stat 3 or more; the rival's tier-0 cards have 2 at most

    // In the game (on a level, player 1 controlling its entity, with its window set), with a fresh
    // collection of the given cards and a fresh first card character (AI level 1).
    static void Enter(params int[] owned)
    {
        GameStart.ToMainMenu();
        e = GameStart.EnterGame();
        board = cWindow_CardGame.mSpecificClassInstance;
        picker = cWindow_CardSelection.mSpecificClassInstance;
        click = new cClickInfo(e.mControlledByPlayer);
        cards = e.mPlayerData.mCardInventory__;
        cards.resetForNewGame();
        foreach (int c in owned) cGameChanger.cardGame_GiveCard(cards, DBCard.get(c));
        rival = DBCharacter.get(15);
        rival.mCardInventory.resetForNewGame();
        GameStart.Frames(2);
    }

    // ...and challenged by that character, up to player 1 choosing a deck.
    static void Challenge(params int[] owned)
    {
        Enter(owned);
        cGameChanger.cardGame_Request(e.mControlledByPlayer, rival);
        Until(() => cCardGameManager.mState_Current == cCardGameManager.STATE_PICK_CARDS___PLAYER_1 && picker.mIsActive);
    }

    // Frames (the game state runs the card game's update) until the condition holds.
    static void Until(Func<bool> done, Action eachFrame = null)
    {
        for (int i = 0; i < 4000 && !done(); i++) { GameStart.Frames(1); if (eachFrame != null) eachFrame(); }
        Assert.True(done(), "card game stuck in state " + cCardGameManager.mState_Current);
    }

    // A game a test leaves running is quit as the game quits it, so no later test starts in one.
    public void Dispose()
    {
        if (!cCardGameManager.isActive()) return;
        cCardGameManager.request_Quit(false);
        Until(() => !cCardGameManager.isActive());
    }

    static cGUIButton Button(cWindow w, Transform t)
    {
        for (int i = 0; i < w.mContainer_Buttons.mTotal; i++)
            if (((cGUIButton)w.mContainer_Buttons.mData[i]).mGameObject == t.gameObject) return (cGUIButton)w.mContainer_Buttons.mData[i];
        return null;
    }

    // Player 1's turn as a player takes it: a card from the deck, then the first slot with room.
    static void PlayerTurn()
    {
        cCardGamePlayer me = cCardGameManager.mPlayer1;
        if (!cCardGameManager.isActuallyPlayingTheGameRightNow() || cCardGameManager.mCurrentGame_CurrentTurnPlayer != me) return;
        if (me.turnState_isPICKACARD()) board.button_HandleClick(me.mDeck.getCard_WhichHasState(cCard_GameObject.STATE_INDECK).mButton, click);
        else if (me.turnState_isPLACESELECTEDCARD()) board.button_HandleClick(board.getFirstCardSlotWithSpace().mButton, click);
    }

    // The deck drawn at random from the collection, then every turn played to the end.
    static void PlayToTheEnd()
    {
        picker.button_HandleClick(Button(picker, picker.mMenuPanel_ButtonTransforms[2]), click);   // "randomise"
        Until(() => cCardGameManager.mState_Current >= cCardGameManager.STATE_TAKE_CARD_FROM_OPPONENT && !cCardGameManager.mState_IsFirstFrameSinceSet, PlayerTurn);
    }

    [Fact]
    public void StarterCards_TopAShortCollectionUpToSeven_FromTheLowestLevelCards()
    {
        Enter(0, 3);   // two cards, neither of the lowest level group
        cActionManager.processAction(cAction.crCardGame_GiveStarterCards(), e, e.mControlledByPlayer, null, 1f, e);
        int lowest = 0;
        foreach (cCardData c in DBCard.mCardInventory_GenericLevelGroups_NoShinies[0].mContainer_Card) lowest += cards.getQuantityOwned(c);
        Assert.Equal((7, 5), (cards.getTotalCards_UpTo(100), lowest));
        Assert.True(cards.hasEnoughCardsForMatch());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void StarterCards_NotGivenToACollectionOfThreeOrMore()
    {
        Enter(0, 1, 2);   // three cards: enough for a match
        cActionManager.processAction(cAction.crCardGame_GiveStarterCards(), e, e.mControlledByPlayer, null, 1f, e);
        Assert.Equal(3, cards.getTotalCards_UpTo(100));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Game_AgainstACharacter_PlayedToTheEnd_WinnerTakesACard_ThenQuits()
    {
        Challenge(39, 84, 96, 39, 84, 96);
        Assert.True(board.mIsActive && cWindow_BigBlack.mSpecificClassInstance.mIsActive);
        // A new game's first deck choice shows the game's tutorial, whose OK pages through it.
        cWindow_SuperMessage tutorial = cWindow_SuperMessage.mSpecificClassInstance;
        Assert.StartsWith("Let's play Fyued!", tutorial.mTextMain.text);
        for (int page = 1; page < 5; page++) tutorial.button_HandleClick(tutorial.m_Button_OK, click);
        Assert.StartsWith("It's best to just give it a try", tutorial.mTextMain.text);
        tutorial.button_HandleClick(tutorial.m_Button_OK, click);
        Assert.False(tutorial.mIsActive || cGameTimer.mPauseConditions[cGameTimer.PAUSECONDITION_SUPER_MESAGE]);
        cCardGamePlayer me = cCardGameManager.mPlayer1, them = cCardGameManager.mPlayer2;

        // The rival's weak cards can still take slots back, so a lost or drawn game is played again.
        PlayToTheEnd();
        for (int game = 1; !me.mIsWinner; game++)
        {
            Assert.True(game < 5, "no game won");
            Until(() => cCardGameManager.mState_Current == cCardGameManager.STATE_REMATCH_PROMPT);
            board.button_HandleClick(board.mRematch_Button_Confirm, click);
            Until(() => cCardGameManager.mState_Current == cCardGameManager.STATE_PICK_CARDS___PLAYER_1 && picker.mIsActive);
            PlayToTheEnd();
        }
        Assert.Equal(cCardGameManager.STATE_TAKE_CARD_FROM_OPPONENT, cCardGameManager.mState_Current);
        Assert.Equal(6, me.mScore + them.mScore);
        Assert.True(me.mScore > them.mScore);
        Assert.Equal(1, cards.mStat_TotalGamesWon);
        Assert.True(rival.mCardInventory.mHasBeenBeaten);

        int had = cards.getTotalCards_UpTo(100);
        cCardData taken = them.mDeck.mCards[0].mCardData;
        int owned = cards.getQuantityOwned(taken);   // the rival may hold one it won from the player
        board.button_HandleClick(me.mDeck.mCards[0].mButton, click);   // not from your own deck
        Assert.Equal(cCardGameManager.STATE_TAKE_CARD_FROM_OPPONENT, cCardGameManager.mState_Current);
        board.button_HandleClick(them.mDeck.mCards[0].mButton, click);
        board.button_HandleClick(board.mTakeACard_Button_Confirm, click);
        Assert.Equal(owned + 1, cards.getQuantityOwned(taken));
        Assert.Equal(had + 1, cards.getTotalCards_UpTo(100));

        Until(() => cCardGameManager.mState_Current == cCardGameManager.STATE_REMATCH_PROMPT);
        board.button_HandleClick(board.mRematch_Button_Cancel, click);
        Until(() => !cCardGameManager.isActive() && !board.mIsActive);
        Assert.Empty(EngineHost.Exceptions);
        Assert.False(cWindow_BigBlack.mSpecificClassInstance.mIsActive || cGameTimer.mPauseConditions[cGameTimer.PAUSECONDITION_PLAYINGCARDGAME]);
    }

    [Fact]
    public void Forfeit_AsksFirst_ThenTheRivalWinsAllAndTakesACard()
    {
        Challenge(Strong);
        picker.button_HandleClick(Button(picker, picker.mMenuPanel_ButtonTransforms[2]), click);
        Until(() => cCardGameManager.isActuallyPlayingTheGameRightNow() && !cCardGameManager.mState_IsFirstFrameSinceSet);

        board.button_HandleClick(board.mButton_Close, click);
        Assert.True(cCardGameManager.isActuallyPlayingTheGameRightNow());   // only asked
        cWindow_Message.mSpecificClassInstance.button_OKClicked();
        Until(() => !cCardGameManager.isActive());

        Assert.Empty(EngineHost.Exceptions);
        Assert.Equal(6, cCardGameManager.mPlayer2.mScore);
        Assert.Equal((1, 0, 1), (cards.mStat_NumberOfGamesPlayed, cards.mStat_TotalGamesWon, cards.mStat_TotalGamesLost));
        Assert.Equal(2, cards.getTotalCards_UpTo(100));
        Assert.False(rival.mCardInventory.mHasBeenBeaten || board.mIsActive);
    }

    [Fact]
    public void Deck_PickedFromTheCollection_KeptAsAPreset_AndLoadedBack()
    {
        Challenge(0, 1, 2);   // one each of the first cards of the picker's grid
        cCardDeck_GameObject deck = cCardGameManager.mPlayer1.mDeck;
        Func<int, cGUIButton> grid = i => picker.mCardPicker_CardContainer_Transform.GetChild(i).GetComponent<cCard_GameObject>().mButton;
        cGUIButton preset = Button(picker, picker.mDeckPicker_Card_ButtonTransform_AlsoContainsCardsAsChildren[0]);

        picker.button_HandleClick(preset, click);   // nothing picked: nothing to keep
        Assert.Equal(cLanguage.CARDGAME_DECKSELECTION_CANNOTASSIGNDECK, GameStart.Message().mDescription);
        cWindow_Message.mSpecificClassInstance.button_OKClicked();
        picker.button_HandleClick(grid(0), click);
        picker.button_HandleClick(grid(0), click);   // one owned: not twice
        picker.button_HandleClick(grid(1), click);
        Assert.Equal(2, deck.mPickingCards_TotalPicked);
        Assert.False(picker.mAcceptCards_ButtonTransform_P1.gameObject.activeSelf);   // a deck must be full
        picker.button_HandleClick(grid(2), click);
        Assert.True(picker.mAcceptCards_ButtonTransform_P1.gameObject.activeSelf);

        picker.button_HandleClick(preset, click);   // kept as the first preset
        board.button_HandleClick(deck.mCards[2].mButton, click);   // a card put back
        Assert.Equal(2, deck.mPickingCards_TotalPicked);
        picker.button_HandleClick(preset, click);   // the preset loaded back
        Assert.Equal(new[] { 0, 1, 2 }, Array.ConvertAll(deck.mCards, c => c.mCardData.mIndexInDatabase));
        Assert.True(cards.mDeckPreset[0].mHasData);

        picker.button_HandleClick(Button(picker, picker.mAcceptCards_ButtonTransform_P1), click);
        Until(() => cCardGameManager.mState_Current >= cCardGameManager.STATE_PICK_CARDS___PLAYER_2 && !picker.mIsActive);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Play_NeedsAFullDeck_AndRefusesTheRivalsCards_AndAFullSlot()
    {
        Enter(0, 1);   // two cards: not a deck
        cGameChanger.cardGame_Request(e.mControlledByPlayer, rival);
        Until(() => cWindow_Message.mSpecificClassInstance.mIsActive);
        string title;
        Assert.Equal(cLanguage.CARDGAME_NOTENOUGHCARDS(cCardGameManager.mPlayer1, out title), GameStart.Message().mDescription);
        cWindow_Message.mSpecificClassInstance.button_OKClicked();
        Until(() => !cCardGameManager.isActive());

        Challenge(Strong);
        picker.button_HandleClick(Button(picker, picker.mMenuPanel_ButtonTransforms[2]), click);
        cCardGamePlayer me = cCardGameManager.mPlayer1;
        cCardSlot_GameObject full = board.mCardSlots[0];
        Until(() => cCardGameManager.isActuallyPlayingTheGameRightNow() && cCardGameManager.mCurrentGame_CurrentTurnPlayer == me && me.turnState_isPICKACARD() && full.isFull(),
            () => { if (!full.isFull() || me.turnState_isPLACESELECTEDCARD()) PlayerTurn(); });

        board.button_HandleClick(cCardGameManager.mPlayer2.mDeck.mCards[0].mButton, click);
        Assert.True(me.turnState_isPICKACARD());
        cCard_GameObject mine = me.mDeck.getCard_WhichHasState(cCard_GameObject.STATE_INDECK);
        board.button_HandleClick(mine.mButton, click);
        board.button_HandleClick(full.mButton, click);
        Assert.True(me.turnState_isPLACESELECTEDCARD() && mine.state_isSelected_AboutToPlace());
        board.button_HandleClick(board.getFirstCardSlotWithSpace().mButton, click);
        Assert.True(mine.state_isOnCardSlot());
        Assert.Empty(EngineHost.Exceptions);
    }
}
