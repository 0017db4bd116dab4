/*
 * Runs a two-player card game as a static state machine. Requests start it, and updateManual then
 * moves it through setup, card picking, a turn-decider spin, turn-by-turn play, the end of the
 * game, the winner taking a card from the loser, and a rematch prompt. All state lives in static
 * fields, so only one game runs at a time. mState_Current and mState_Sub pick the step,
 * mState_IsFirstFrameSinceSet lets a step run its setup once, and mState_PauseUpdateForTime holds
 * updates for a delay. Player input arrives through the game_Request* methods, which check the
 * rule_* methods before moving cards and then hand control back to updateManual through
 * sub-states.
 */
using System;
using UnityEngine;

public class cCardGameManager 
{
   // STATE 
   public static int mState_Current = STATE_INACTIVE;
   /// <summary>
   /// Step inside the current state. state_Set resets it to the value it is given (0 by default).
   /// The play, turn-decider and end-of-game handlers write it directly to chain steps, which does
   /// not re-run a state's first-frame setup.
   /// </summary>
   public static int mState_Sub = 0;
   /// <summary>
   /// True from state_Set until the end of the first dispatched updateManual pass in which no
   /// further state_Set happens; handlers use it for their one-time setup. It stays true while a
   /// pause counts down, because paused passes return before the clearing step.
   /// </summary>
   public static bool mState_IsFirstFrameSinceSet = true;
   /// <summary>
   /// Cleared at the start of each dispatched updateManual pass and set again by state_Set. When a
   /// handler changes state, this keeps mState_IsFirstFrameSinceSet true, so the new state's setup
   /// runs on the next pass.
   /// </summary>
   public static bool mState_HasJustChanged = true;
   /// <summary>
   /// Seconds left before updateManual dispatches again. Each pass subtracts Time.deltaTime, so 0.3
   /// skips about 0.3 s of frames; a value at or below zero lets the next pass run.
   /// </summary>
   public static float mState_PauseUpdateForTime = 0.0f;

   // Card Game Data 
   public const int MAX_CARDS_IN_DECK = 3;
   public const int MAX_STATS_ON_CARD = 3;
   public const int MAX_RARITY_LEVELS = 1;

   // Card Game Card Slots 
   public const float DELAYBETWEENAUTOPICKINGCARDS = 0.1f;
   /// <summary>
   /// A slot holds at most two cards, so a card placed on an occupied slot sits on top of exactly
   /// one other card, and the middle-card battle compares against that card.
   /// </summary>
   public const int MAX_CARDS_ONSLOT = 2;

   // Player Decks 
   public const int MAX_DECK_PLAYERPRESETS = 2;

   // STATES 
   // 
   public const int CARDSTAT_LEFT = 0;
   /// <summary>
   /// Stat positions on a card. A card meets a neighbour on its right with its RIGHT stat and a
   /// neighbour on its left with its LEFT stat; two cards stacked on one slot both use MIDDLE.
   /// </summary>
   public const int CARDSTAT_MIDDLE = 1;
   public const int CARDSTAT_RIGHT = 2;

   /// <summary>
   /// State codes are only ever compared for equality, so the gaps between the numbers carry no
   /// meaning in this code.
   /// </summary>
   public const int STATE_INACTIVE = 0;
   public const int STATE_SETUPFORNEWGAME = 1;
   public const int STATE_SHOWGAMELOGO = 3;
   public const int STATE_PICK_CARDS___PLAYER_1 = 5;
   public const int STATE_PICK_CARDS___PLAYER_2 = 6;
   public const int STATE_PICK_CARDS_FINISHED = 7;
   public const int STATE_DECIDE_WHO_GOES_FIRST = 10;

   /// <summary>
   /// The play state is split into sub-states held in mState_Sub. Each _DELAYBEFOREDOING value is
   /// the pause in seconds that is set when the game moves into that step.
   /// </summary>
   public const int STATE_PLAY_GAME = 20;
      /// <summary>
      /// Idle until the turn player has picked and placed a card. Only an AI is driven from this
      /// step; humans act through the game_Request* calls.
      /// </summary>
      public const int SUBSTATE_PLAYGAME_WAITING_FOR_CURRENT_PLAYER_TURN = 0;
      public const int SUBSTATE_PLAYGAME_PROCESS_CARDJUSTBEENPLACED = 1;
         public const float SUBSTATE_PLAYGAME_PROCESS_CARDJUSTBEENPLACED___DELAYBEFOREDOING = 0.30f;
      public const int SUBSTATE_PLAYGAME_SHOWINGBATTLEMARKERS_SIDE_CARDS = 2;
         public const float SUBSTATE_PLAYGAME_SHOWINGBATTLEMARKERS_SIDE_CARDS___DELAYBEFOREDOING = 0.75f;
      public const int SUBSTATE_PLAYGAME_FLIPPING_SIDE_CARDS = 3;
         public const float SUBSTATE_PLAYGAME_FLIPPING_SIDE_CARDS___DELAYBEFOREDOING = 0.40f;
         /// <summary>
         /// Shorter pause used when a flip step flipped nothing. It is also reused as a general
         /// short hold in the card-picking, turn-decider and take-a-card steps.
         /// </summary>
         public const float SUBSTATE_PLAYGAME_DIDNTFLIP___DELAYBEFOREDOING = 0.20f;
      public const int SUBSTATE_PLAYGAME_SHOWINGBATTLEMARKERS_MIDDLE_CARD = 4;
         public const float SUBSTATE_PLAYGAME_SHOWINGBATTLEMARKERS_MIDDLE_CARD___DELAYBEFOREDOING = 0.8f;
      public const int SUBSTATE_PLAYGAME_FLIPPING_MIDDLE_CARD = 5;
         public const float SUBSTATE_PLAYGAME_FLIPPING_MIDDLE_CARD___DELAYBEFOREDOING = 0.40f;
      public const int SUBSTATE_PLAYGAME_CHANGE_TURN_TO_OTHER_PLAYER = 6;
         public const float SUBSTATE_PLAYGAME_CHANGE_TURN_TO_OTHER_PLAYER___DELAYBEFOREDOING = 0.60f;

   // End of Game 
   public const int STATE_END_OF_GAME = 30;

   /// <summary>
   /// The winner lifts a card from the loser's deck, then confirms it or puts it back. COMPLETE
   /// shows the result and leads to the rematch prompt or, after a forfeit, to quitting.
   /// </summary>
   public const int STATE_TAKE_CARD_FROM_OPPONENT = 40;
   public const int STATE_TAKE_CARD_FROM_OPPONENT_CONFIRM = 41;
   public const int STATE_TAKE_CARD_FROM_OPPONENT_COMPLETE = 42;

   public const int STATE_REMATCH_PROMPT = 50;

   // Script slot play win switch process 
   public static cMapObjectType_Button m_ProcessSwitchOnWin = null;

   // Handling
   // 
   public static bool mHasFullyInit_ThisGameSaveStateSession = false;
   /// <summary>
   /// Turn-decider wheel angle in degrees, kept within 0..360 while it spins. When the wheel stops,
   /// an angle above 180 gives player 1 the first turn; anything else gives it to player 2.
   /// </summary>
   public static float mTurnDecider_CurrentAngle_Deg = 0f;
   /// <summary>
   /// Spin speed. It starts between 1.0 and 1.6 and drops by 1 per second, while the angle drops by
   /// speed × 900 degrees per second, so a spin lasts about as many seconds as its starting speed.
   /// </summary>
   public static float mTurnDecider_Velocity = 0f;
   /// <summary>
   /// Eases the wheel from its stopping angle to face the chosen player: 270 degrees for player 1,
   /// 90 for player 2.
   /// </summary>
   public static cPercChanger_Rotation mTurnDecider_PercChangerRotation = new cPercChanger_Rotation(0, 200, 0.20f); // End turn decider
   /// <summary>
   /// The next half-turn boundary, 180 or 0, whose crossing plays another spin sound. It switches
   /// to the other boundary each time one is crossed.
   /// </summary>
   public static float mTurnDecider_PlayNextSpinSFXWhenAngleGoesOver = 0f;
   /// <summary>
   /// Player whose turn it is. It is set only through set_CurrentGame_Turn and is read by the
   /// rules, the AI updates and the turn changes.
   /// </summary>
   public static cCardGamePlayer mCurrentGame_CurrentTurnPlayer = null;
   /// <summary>
   /// Set when a game ends with unequal scores, and read by the take-a-card steps as the player
   /// allowed to take a card. A draw does not assign it.
   /// </summary>
   public static cCardGamePlayer mCurrentGame_Winner = null;
   /// <summary>
   /// Set by a forfeit. It makes the end-of-game step keep the forfeit scores instead of recounting
   /// the board, and makes the take-a-card step quit afterwards instead of offering a rematch.
   /// </summary>
   public static bool mCurrentGame_HasForfeit = false;
   /// <summary>
   /// Card that the placement sub-states work on. The battle and flip methods return at once while
   /// it is null.
   /// </summary>
   public static cCard_GameObject mCurrentGame_CardThatHasJustBeenPlaced = null;
   /// <summary>
   /// Loser's card the winner has lifted for confirmation. A new pick first sends the previous one
   /// back to the loser's deck.
   /// </summary>
   public static cCard_GameObject mCurrentGame_TakeACard_Chosen = null;

   // Card Game Player Settings
   // 
   public static cCardGamePlayer mPlayer1 = new cCardGamePlayer();
   /// <summary>
   /// Both seats exist for the whole program run and are reused for each game. In both request_Play
   /// overloads, seat 1 belongs to the player who made the request.
   /// </summary>
   public static cCardGamePlayer mPlayer2 = new cCardGamePlayer();
   /// <summary>
   /// Who started the current game. request_Quit_Fulfil uses these two fields to open the
   /// challenger's dialogue afterwards when that dialogue asks for it.
   /// </summary>
   public static cPlayer mPlayer_ThatRequestOriginallyCameFrom = null;
   public static cCharacterData mCharacterData_ThatRequestOriginallyCameFrom = null;
   /// <summary>
   /// Set only when a non-AI player wins. request_Quit_Fulfil then fires m_ProcessSwitchOnWin and
   /// clears this flag.
   /// </summary>
   static bool m_HasWonThisSession = false;
   /// <summary>
   /// Set by request_Quit and cleared by both request_Play overloads. While it is set, updateManual
   /// and the pick, place and take requests do nothing.
   /// </summary>
   public static bool mIsClosing = false; // STOPS THE cCardGameManager IF YOU ARE SO MUCH AS ABOUT TO CLOSE

   //
   // Systems
   //

   public static void fullyInit_ThisGameSaveSession()
   {
      // Runs on every call, before the once-per-session check below: an open window is re-synced
      // and a closed one is activated.
      if (cWindow_CardGame.mSpecificClassInstance != null)
      {
         if (cWindow_CardGame.mSpecificClassInstance.mIsActive)
            cWindow_CardGame.mSpecificClassInstance.sync();
         else
            cWindow_CardGame.mSpecificClassInstance.setActive(true);
      }

      // Decks are bound once per save session. resetFromReturnToMainMenu and resetFromChangeLevel
      // clear this flag and the decks, so the next call binds the decks of the current window.
      if (mHasFullyInit_ThisGameSaveStateSession)
         return;

      // Decks belong to the window instance, so both seats must be re-bound whenever that window
      // is replaced.
      mPlayer1.mDeck = cWindow_CardGame.mSpecificClassInstance.mCardDeck_Player1;
      mPlayer2.mDeck = cWindow_CardGame.mSpecificClassInstance.mCardDeck_Player2;

      mHasFullyInit_ThisGameSaveStateSession = true; 
   }

   public static void resetForAboutToPlayAGame()
   {
      // Clears per-game player and slot state only. Scores are zeroed later by the setup step, and
      // the turn is chosen by the turn decider.
      mCurrentGame_HasForfeit = false;
      mPlayer1.reset_ForAboutToPlayAGame();
      mPlayer2.reset_ForAboutToPlayAGame();
      mCurrentGame_CardThatHasJustBeenPlaced = null;
      //
      // Hide anything that needs hiding 
      cWindow_CardGame cardGameWindow = getWindow();
      // Without a window or its slots, only the manager and player state are reset.
      if ((cardGameWindow != null) && (cardGameWindow.mCardSlots != null))
      {
        for (int c = 0; c < cardGameWindow.mCardSlots.Length; c++)
          cardGameWindow.mCardSlots[c].reset_ForAboutToPlayAGame();
      } 
   }
	
   /// <summary>
   /// Same effect as resetFromChangeLevel: the next game start binds the decks again through
   /// fullyInit_ThisGameSaveSession.
   /// </summary>
   public static void resetFromReturnToMainMenu()
   {
      mHasFullyInit_ThisGameSaveStateSession = false;
      mPlayer1.mDeck = null;
      mPlayer2.mDeck = null;
   }

   public static void resetFromChangeLevel()
   {
      mHasFullyInit_ThisGameSaveStateSession = false;
      mPlayer1.mDeck = null;
      mPlayer2.mDeck = null;
   }



   //
   // Script slot play win switch process process 
   // 
   public static void SetProcessSwitchOnWinGame(cMapObjectType_Button switchIn)
   {
	   // Held until request_Quit_Fulfil, which uses it only if a non-AI player won and then clears
	   // it either way.
	   m_ProcessSwitchOnWin = switchIn;
   }   

   public static bool isPlayerStillInGame(cCardGamePlayer p)
   {
      // A seat owned by character data counts as present without further checks. A human seat
      // counts only while its entity has an active controlling player. As soon as either seat
      // fails this, updateManual quits the game without a forfeit prompt.
      if (p.mBelongTo_CharacterData != null)
         return true;
      if (p.mBelongTo_Player != null)
      {
        if ((p.mBelongTo_Player.mLinkedEntity.mControlledByPlayer != null) && (p.mBelongTo_Player.mLinkedEntity.mControlledByPlayer.mIsActive_))
          return true;
      }
      return false; 
   }


   /// <summary>
   /// Any value that is not mPlayer1, including null, maps to mPlayer1, so callers always get a
   /// seat back.
   /// </summary>
   public static cCardGamePlayer getOtherCardGamePlayer(cCardGamePlayer origIn)
   {
      if (origIn == mPlayer1)
         return mPlayer2;
      return mPlayer1;
   }


   /// <summary>
   /// Any state other than STATE_INACTIVE counts as active, including setup, picking and the
   /// post-game steps.
   /// </summary>
   public static bool isActive()
   {
      return mState_Current != STATE_INACTIVE;
   }

   public static bool isActuallyPlayingTheGameRightNow()
   {
      return mState_Current == STATE_PLAY_GAME;
   }
   
   public static cWindow_CardGame getWindow()
   {
      return cWindow_CardGame.mSpecificClassInstance;
   }

   public static cWindow_CardSelection getWindowCardSelect()
   {
      return cWindow_CardSelection.mSpecificClassInstance;
   }

   /// <summary>
   /// Matches a character first; otherwise it matches a player through the controller of each
   /// seat's entity. When nothing matches, or both inputs are null, it returns mPlayer2, so it
   /// never returns null.
   /// </summary>
   public static cCardGamePlayer getCardGamePlayerFromPlayerOrCharacter(cPlayer sourcePlayer, cCharacterData sourceCharacter)
   {
      if (sourceCharacter != null)
      {
        if (mPlayer2.mBelongTo_CharacterData == sourceCharacter)
          return mPlayer2;
        if (mPlayer1.mBelongTo_CharacterData == sourceCharacter)
          return mPlayer1;
      }
      else if (sourcePlayer != null)
      {
        // Player card game one is player, player related to source
        if ((mPlayer1.mBelongTo_Player != null) && 
            (mPlayer1.mBelongTo_Player.mLinkedEntity.mControlledByPlayer == sourcePlayer))
          return mPlayer1;

        if ((mPlayer2.mBelongTo_Player != null) &&
             (mPlayer2.mBelongTo_Player.mLinkedEntity.mControlledByPlayer == sourcePlayer))
          return mPlayer2;
      }
      // Fallback when nothing matched: the source is treated as seat 2.
      return mPlayer2;
   }

   // Find/Get 
   public static cCardSlot_GameObject[] getAllCardSlotsThatArentFull()
   {
     // Two passes over the window's slots: the first counts the slots with space to size the
     // result, and the second fills it in slot order. Returns null rather than an empty array when
     // every slot is full.
     cCardSlot_GameObject[] arrayIn = cWindow_CardGame.mSpecificClassInstance.mCardSlots;
     int countNotFull = 0;
     for (int s = 0; s < arrayIn.Length; s++)
     {
       if (arrayIn[s].hasSpaceForMoreCards())
         countNotFull++;
     }

     if (countNotFull <= 0)
       return null;

     cCardSlot_GameObject[] returnVal = new cCardSlot_GameObject[countNotFull];
     int currentIndex = 0;
     for (int s = 0; s < arrayIn.Length; s++)
     {
       if (arrayIn[s].hasSpaceForMoreCards())
       {
         returnVal[currentIndex] = arrayIn[s];
         currentIndex++;
       }
     }

     return returnVal;
   }

   /// <summary>
   /// Same count-then-fill shape, keeping only open slots at the ends of the row, plus the second
   /// slot from each end when includeThoseThatAre2In is set. With five slots the ends are 0 and 4,
   /// the flag adds 1 and 3, and slot 2 is never returned. Each slot is tested once, so a slot that
   /// matches two rules appears only once. Returns null when none qualify.
   /// </summary>
   public static cCardSlot_GameObject[] getAllCardSlotsThatArentFull_AndAreOnEdges(bool includeThoseThatAre2In)
   {
     cCardSlot_GameObject[] arrayIn = cWindow_CardGame.mSpecificClassInstance.mCardSlots;
     int countNotFull = 0;
     for (int s = 0; s < arrayIn.Length; s++)
     {
        if (arrayIn[s].hasSpaceForMoreCards())
        {
          if ((arrayIn[s].mIndexInArray == 0) ||
              (arrayIn[s].mIndexInArray == arrayIn.Length - 1) ||    
              ((includeThoseThatAre2In) && 
                ((arrayIn[s].mIndexInArray == 1) ||
                 (arrayIn[s].mIndexInArray == arrayIn.Length - 2))))
                 countNotFull++;
        }
     }

     if (countNotFull <= 0)
       return null;

     cCardSlot_GameObject[] returnVal = new cCardSlot_GameObject[countNotFull];
     int currentIndex = 0;
     for (int s = 0; s < arrayIn.Length; s++)
     {
          if (arrayIn[s].hasSpaceForMoreCards())
          {
            // This condition must match the counting condition above exactly, or the array sized
            // in the first pass would be filled with too few or too many entries.
            if ((arrayIn[s].mIndexInArray == 0) ||
                (arrayIn[s].mIndexInArray == arrayIn.Length - 1) ||
                ((includeThoseThatAre2In) &&
                  ((arrayIn[s].mIndexInArray == 1) ||
                   (arrayIn[s].mIndexInArray == arrayIn.Length - 2))))
            {
              returnVal[currentIndex] = arrayIn[s];
              currentIndex++;
            }
          }
     }

     return returnVal;
   }

   /// <summary>
   /// Slots for which is1AwayFromBeingFull reports true, found with the same count-then-fill
   /// approach; returns null when there are none.
   /// </summary>
   public static cCardSlot_GameObject[] getAllCardSlotsThatAre1AwayFromFull()
   {
     cCardSlot_GameObject[] arrayIn = cWindow_CardGame.mSpecificClassInstance.mCardSlots;
     int countNotFull = 0;
     for (int s = 0; s < arrayIn.Length; s++)
     {
        if (arrayIn[s].is1AwayFromBeingFull())
          countNotFull++;
     }

     if (countNotFull <= 0)
       return null;

     cCardSlot_GameObject[] returnVal = new cCardSlot_GameObject[countNotFull];
     int currentIndex = 0;
     for (int s = 0; s < arrayIn.Length; s++)
     {
       if (arrayIn[s].is1AwayFromBeingFull())
       {
         returnVal[currentIndex] = arrayIn[s];
         currentIndex++;
       }
     }

     return returnVal;
   }

   /// <summary>
   /// True when no slot has space left, which ends the game. It is also true when the window has no
   /// slots at all.
   /// </summary>
   public static bool isEndOfGame()
   {
     cCardSlot_GameObject[] arrayIn = cWindow_CardGame.mSpecificClassInstance.mCardSlots;
     int countNotFull = 0;
     for (int s = 0; s < arrayIn.Length; s++)
     {
       if (arrayIn[s].hasSpaceForMoreCards())
         countNotFull++;
     }
     return countNotFull <= 0;
   }



   /// <summary>
   /// Returns the top card (index total-1) of the slot indexOffsetIn places away, -1 for the left
   /// neighbour and +1 for the right. Returns null past either end of the row or when that slot is
   /// empty. For example, from slot 2 with offset -1 it reads slot 1.
   /// </summary>
   public static cCard_GameObject getCardToSide(cCardSlot_GameObject slotIn, int indexOffsetIn)
   {
     cCardSlot_GameObject newSlot = getWindow().getCardSlotSafe(slotIn.mIndexInArray + indexOffsetIn);
     if ((newSlot == null) || (newSlot.mCardsOnSlot_Total <= 0))
       return null;
     return newSlot.getCardSafe(newSlot.mCardsOnSlot_Total - 1);
   }

   /// <summary>
   /// True past the end of the row (no slot is returned) or when the neighbour already holds
   /// MAX_CARDS_ONSLOT cards.
   /// </summary>
   public static bool isSlotToSideFull_Or_SlotIsAtEdge(cCardSlot_GameObject slotIn, int indexOffsetIn)
   {
     cCardSlot_GameObject newSlot = getWindow().getCardSlotSafe(slotIn.mIndexInArray + indexOffsetIn);
     if (newSlot == null)
        return true;
     return (newSlot.mCardsOnSlot_Total >= MAX_CARDS_ONSLOT);
   } 

   /// <summary>
   /// Picks a cPlayer to address messages to, trying in order: the given seat's player, the other
   /// seat's player, player 1's, player 2's, and finally cPlayer.getMainPlayer(). A null input
   /// skips the first two tries.
   /// </summary>
   public static cPlayer getActualPlayer( cCardGamePlayer priorityIn )
   {
      cPlayer mainPlayer = null;
      if (priorityIn != null)
        mainPlayer = priorityIn.getPlayer();
      if ((mainPlayer == null) && (priorityIn != null))
        mainPlayer = getOtherCardGamePlayer(priorityIn).getPlayer();
      if (mainPlayer == null)
        mainPlayer = mPlayer1.getPlayer();
      if (mainPlayer == null)
        mainPlayer = mPlayer2.getPlayer();
      if (mainPlayer == null)
        mainPlayer = cPlayer.getMainPlayer();
      return mainPlayer;
   }


   // Setters 

   public static void set_CurrentGame_Turn(cCardGamePlayer p, bool moveTurnCursorToo, bool setWindowControl, bool setTurnStateAsPickACard)
   {
      // The turn owner is stored first, so the window and AI calls below already see the new turn.
      mCurrentGame_CurrentTurnPlayer = p;

      // Change cursor? 
      cWindow_CardGame cardGameWindow = getWindow();
      cCardGamePlayer otherPlayer = getOtherCardGamePlayer(p);
      // The cursor moves to player 1's or player 2's marker and plays that player's animation.
      if (moveTurnCursorToo)
      {
        cardGameWindow.mTurnCursor.movement_GoTo_LocalPosition((p == mPlayer1) ? cardGameWindow.mTransform_MyTurnCursorPosition_Player1.localPosition : cardGameWindow.mTransform_MyTurnCursorPosition_Player2.localPosition);
        if (p == mPlayer1)
          cardGameWindow.mTurnCursor.animation_Play_P1(true);
        else
          cardGameWindow.mTurnCursor.animation_Play_P2(true);
      }

      // Change window control? 
      if (setWindowControl)
      {
        // A seat with a human controller takes the window and GUI navigation. On an AI turn,
        // navigation goes to the other seat if that seat is human, so the human keeps a working
        // GUI.
        if ((p.mBelongTo_Player != null) &&
            (p.mBelongTo_Player.mLinkedEntity != null) &&
            (p.mBelongTo_Player.mLinkedEntity.mControlledByPlayer != null))
        {
          setWindowPlayerAndGUINavForPlayerBasedOnState(p);
        }
        else
        {
          // Don't set window player to the other, however we can set the GUINav - as both can operate in it
          if ((otherPlayer.mBelongTo_Player != null) &&
          (otherPlayer.mBelongTo_Player.mLinkedEntity != null) &&
          (otherPlayer.mBelongTo_Player.mLinkedEntity.mControlledByPlayer != null))
          {
            setWindowPlayerAndGUINavForPlayerBasedOnState(otherPlayer);
          }
        }
      }

      // Set turn states  
      otherPlayer.turnState_SetDisabled();
      // The other seat is always disabled. The new turn player is either opened for picking a card
      // or, when setTurnStateAsPickACard is false as in the turn decider, disabled too, so both
      // seats wait.
      if (setTurnStateAsPickACard)
      {
        p.turnState_SetPickACard();
        // The AI's turn is set up here; after that, update_AI advances it while the play state
        // waits.
        if (p.isAI())
          cCardAI.setAIPlayerJustAboutToStartTurn(p);
      }
      else
      {
        p.turnState_SetDisabled();
      }
   }

   /// <summary>
   /// Every state change goes through here. It resets the sub-state and both change flags, so
   /// updateManual runs the new state's first-frame setup, and it sets a pause before that happens.
   /// Writing mState_Sub alone changes an in-state step without these side effects.
   /// </summary>
   public static void state_Set(int stateIn, int subStateIn = 0, float pauseUpdateFortime = 0)
   {
      mState_Current = stateIn;
      mState_Sub = subStateIn;
      mState_IsFirstFrameSinceSet = true;
      mState_HasJustChanged = true;
      mState_PauseUpdateForTime = pauseUpdateFortime;
      cWindow_CardGame cardGameWindow = getWindow();
      // The close button is shown only during STATE_PLAY_GAME and only after the window has fully
      // initialised. setWindowPlayerAndGUINavForPlayerBasedOnState can change it again for joypad
      // users.
      if ( cardGameWindow != null && cardGameWindow.mHasFullyInit)
      {
        cardGameWindow.mButton_Close.setActive(mState_Current == STATE_PLAY_GAME);
      }
   }


   /// <summary>
   /// When player 1 finishes, player 2's picking starts; when any other seat finishes, picking ends
   /// for both.
   /// </summary>
   public static void state_NotifyFinishedPickingCards(cCardGamePlayer playerIn)
   {
     // Get the other player first 
     if (playerIn == mPlayer1)
       state_Set(STATE_PICK_CARDS___PLAYER_2, 0);
     else
       state_Set(STATE_PICK_CARDS_FINISHED, 0);
   }

   /// <summary>
   /// Changes only the pause. The state and first-frame flags stay as they are, so chained
   /// sub-states carry on after the delay.
   /// </summary>
   public static void state_PauseUpdate(float delayIn)
   {
     mState_PauseUpdateForTime = delayIn;
   }


   // 
   // Requests 
   // 
   public static void request_Play(cPlayerData sourcePlayerData, cCharacterData challengerCharacterData)
   {
     // Game against a character: the requesting human always takes seat 1 and the character takes
     // seat 2.
     mPlayer_ThatRequestOriginallyCameFrom = sourcePlayerData.mLinkedEntity.mControlledByPlayer;
     mCharacterData_ThatRequestOriginallyCameFrom = challengerCharacterData;
     mIsClosing = false;

     mPlayer1.setBelong(sourcePlayerData, null);
     mPlayer2.setBelong(null, challengerCharacterData);

     if (challengerCharacterData.mCardInventory != null)
       cUtil.log(cTextCol.gold("CARDD game fighting char card level=" + challengerCharacterData.mCardInventory.mAILevel));
      
      // Start the cardgame 
      cFadeManager.request_FadeToBlack(1.4f, cAction.crCardGame_StartFulfil());
      // The timer pause is lifted again in request_Quit_Fulfil. The start itself waits for the
      // fade above, which carries the card game start action.
      cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_PLAYINGCARDGAME, true);
      // The game is saved as the match begins, using the current level's top-down flag. The
      // two-player overload below does not save at this point.
      cGameSaveManager.saveCurrentGame_NEW_New(true, false, cLevelManager.mCurrentLevelData.isTopdown());
   }

   /// <summary>
   /// Two-player game: both seats belong to players, so no character dialogue follows the game.
   /// </summary>
   public static void request_Play(cPlayerData sourcePlayerData, cPlayerData sourcePlayerData_2)
   {
      mPlayer_ThatRequestOriginallyCameFrom = sourcePlayerData.mLinkedEntity.mControlledByPlayer;
      mCharacterData_ThatRequestOriginallyCameFrom = null;
      mIsClosing = false;

      mPlayer1.setBelong(sourcePlayerData, null);
      mPlayer2.setBelong(sourcePlayerData_2, null);

      // Start the cardgame 
      cFadeManager.request_FadeToBlack(1.4f, cAction.crCardGame_StartFulfil());
      cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_PLAYINGCARDGAME, true);
   }
   /// <summary>
   /// Completes the start after the fade. It makes sure the window and decks are bound, shows the
   /// black window (hidden again in request_Quit_Fulfil), resets per-game state and enters setup.
   /// </summary>
   public static void request_Start_Fulfil()
   {
      fullyInit_ThisGameSaveSession(); // try to not expect this to be called extenernal 
      cWindow_BigBlack.mSpecificClassInstance.setActive(true);

      resetForAboutToPlayAGame();
      state_Set(STATE_SETUPFORNEWGAME);
   }


   /// <summary>
   /// Same as request_Start_Fulfil but leaves the black window alone.
   /// </summary>
   public static void request_Rematch()
   {
      fullyInit_ThisGameSaveSession(); // try to not expect this to be called extenernal 

      resetForAboutToPlayAGame();
      state_Set(STATE_SETUPFORNEWGAME);
   }

   public static void request_Forfeit()
   {
     string errStr;
     // Opens a yes/no message addressed to whoever getActualPlayer picks and passes the forfeit
     // action with it. Nothing changes in the game until that action runs, and updateManual is
     // held while the message is open.
     cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(
       getActualPlayer(mCurrentGame_CurrentTurnPlayer),
       cLanguage.CARDGAME_FORFEIT(out errStr),
       cAction.crCardGame_QuitForfeit(),
       null,
       errStr
       );
   }

   /// <summary>
   /// Forfeit by playerIn. Every card in the forfeiter's deck is given to the other seat, and that
   /// seat's score is set to MAX_CARDS_IN_DECK × 2, which is 6. Because of the forfeit flag, the
   /// end-of-game step compares this against the forfeiter's last counted score instead of
   /// recounting the board.
   /// </summary>
   public static void request_ForfeitFulful(cPlayer playerIn)
   {
     cCardGamePlayer cp = getCardGamePlayerFromPlayerOrCharacter(playerIn, null);
     cCardGamePlayer other = getOtherCardGamePlayer(cp);
     for (int f = 0; f < cp.mDeck.mCards.Length; f++)
       cp.mDeck.mCards[f].mBelongsToPlayer = other;

     other.mScore = 0;
     other.mScore = MAX_CARDS_IN_DECK * 2; // from win

     mCurrentGame_HasForfeit = true;  
     state_Set(STATE_END_OF_GAME);
   }


   /// <summary>
   /// Quitting during play turns into a forfeit prompt unless checkForForfeit is false.
   /// updateManual passes false when a seat has left, and so does the step that follows a forfeit.
   /// </summary>
   public static void request_Quit(bool checkForForfeit = true)
   {

     if ((checkForForfeit) && (mState_Current == STATE_PLAY_GAME))
     {
       request_Forfeit();
       return;
     }

     // Set before the fade so updateManual and the requests stop at once. Without a window,
     // nothing more happens here and no fulfil action is queued.
     mIsClosing = true;
     cWindow_CardGame cardGameWindow = getWindow();
     if (cardGameWindow != null)
     {
        cardGameWindow.rematch_Hide();
       mPlayer1.mDeck.animation_HideAll();
       mPlayer2.mDeck.animation_HideAll();
       getWindowCardSelect().setActive(false);
       cFadeManager.request_FadeToBlack(1.0f, cAction.crCardGame_QuitFulfil());
     }
   }

   /// <summary>
   /// Runs after the quit fade. It applies the win switch, hides the game, returns to
   /// STATE_INACTIVE, lifts the timer pause, and may open the challenger's dialogue. It then hides
   /// the black window, refreshes map discovery, the minimap and the music, and saves unless a map
   /// or stage change is under way.
   /// </summary>
   public static void request_Quit_Fulfil()
   {
      // If we just won switch the process 
      if (m_HasWonThisSession)
      {
        if (m_ProcessSwitchOnWin != null)
		      cGameChanger.switch_ProcessSwitch(null, m_ProcessSwitchOnWin);
      }
      // Both are cleared whatever the outcome, so a switch never carries over into a later game.
      m_HasWonThisSession = false; 
      m_ProcessSwitchOnWin = null;

     // End the cardgame 
     cWindow_CardGame cardGameWindow = getWindow();
     cardGameWindow.setActive(false);
     
     if ((cardGameWindow.mGameMessage_Animator != null) &&
         (cardGameWindow.mGameMessage_Animator.gameObject != null))
         cardGameWindow.mGameMessage_Animator.gameObject.SetActive(false);

     // Once inactive, isActive returns false, so updateManual returns early from then on.
     state_Set(STATE_INACTIVE);
     cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_PLAYINGCARDGAME, false);

      // Play dialogue? 
         if ((mCharacterData_ThatRequestOriginallyCameFrom != null) &&
             (mCharacterData_ThatRequestOriginallyCameFrom.mDialogue != null) &&
             (mCharacterData_ThatRequestOriginallyCameFrom.mDialogue.autoOpenDialogueAfterCardGameFinished()))
            {
              // The dialogue opens only for a character game whose dialogue asks to open after
              // card games; two-player games store no character.
              cGameChanger.dialogue_ReqestFromInteraction_(mPlayer_ThatRequestOriginallyCameFrom, mCharacterData_ThatRequestOriginallyCameFrom, null, mCharacterData_ThatRequestOriginallyCameFrom.mLinkedEntityType);
            }

      // Hide black
      cWindow_BigBlack.mSpecificClassInstance.setActive(false);

      // re-sync POIs since this mid-battle might affect the undiscovered POI.
      DBPOI.discovery_SyncFromMapPosition(cCamera.mMapPosition, false, true);
      if (cWindow_Minimap.mSpecificClassInstance != null){
        cWindow_Minimap.mSpecificClassInstance.sync(true, false);
      }
      cAudioMusic.playDefaultOrRequestedMusicNowFromMapLoad(); // restart music

      // save game
      if (!cUtil.isChangingMapOrStage())
         cGameSaveManager.saveCurrentGame_NEW_New(true, false, false); 
   }

   /// <summary>
   /// Single entry point for clicking a card; the current state decides what the click means. It
   /// can take a card from the opponent, put a card back during picking, or select a card to place
   /// in normal play. Returns true only when the click was acted on.
   /// </summary>
   public static bool game_RequestPickCard(cCardDeck_GameObject deckIn, cCard_GameObject cardIn, cPlayer sourcePlayer, bool wasFromMouseClick = false)
   {
     if ((mIsClosing))
       return false;

     // TAKE THE CARD FROM OPPONENT stuff overiddes the normal game_RequestPickCard 
     if ((mState_Current == STATE_TAKE_CARD_FROM_OPPONENT) ||
         (mState_Current == STATE_TAKE_CARD_FROM_OPPONENT_CONFIRM))
       return game_RequestPickCard_ForTakeCard(cardIn, sourcePlayer, wasFromMouseClick);

     // CARD PICKING stuff OVERIDES the normal game_RequestPickCard 
     if ((mState_Current == STATE_PICK_CARDS___PLAYER_1) ||
         (mState_Current == STATE_PICK_CARDS___PLAYER_2))
       return game_RequestPickCard_CardPicking_PutCardBack(cardIn, sourcePlayer);


     // Resolved before the rule check, so the error sound plays only for a human player whose turn
     // it is and who is in the pick-a-card state.
     cCardGamePlayer mainPlayer = getCardGamePlayerFromPlayerOrCharacter(sourcePlayer, null);

     if (!rule_CanSelectCard(deckIn, cardIn, sourcePlayer))
     {
       if (((mainPlayer != null) && (mainPlayer == mCurrentGame_CurrentTurnPlayer)))
       {
         if ((!mainPlayer.isAI()) && (mainPlayer.turnState_isPICKACARD()))
           sfx_Card_ChooseSlot_Error();
       }
       return false;
     }

     // The card moves to the about-to-place state, which rule_CanPlaceCurrentCardOnCardSlot later
     // looks up by state, and its player moves on to placing.
     cardIn.state_SetHasBeenSelectedFromDeck_AboutToPlace();
     deckIn.animation_ShowCardAsSelected(cardIn);
     deckIn.mLinkedPlayer.turnState_SetPlaceSelectedCard();

     // Can't place holders > Show all and need showing 
     cWindow_CardGame cardGameWindow = getWindow();
     // Slot hints are shown while a card waits to be placed, and game_RequestChooseCardSlot hides
     // them once it lands.
     cardGameWindow.cantPlaceHolders_SyncAllThatNeedShowing();
     // Passing true makes joypad navigation start on the first slot with space instead of a card.
     setWindowPlayerAndGUINavForPlayerBasedOnState(mainPlayer, true, null);
     return true;
   }

   /// <summary>
   /// Places the selected card on cardSlotIn and hands the rest of the turn to updateManual, whose
   /// placement sub-state runs after a 0.30 s pause. Returns false with an error sound when a rule
   /// fails.
   /// </summary>
   public static bool game_RequestChooseCardSlot(cCardSlot_GameObject cardSlotIn, cPlayer sourcePlayer, cCharacterData sourceCharacter = null)
   {
     if ((mIsClosing))
       return false;

     cCardGamePlayer mainPlayer = getCardGamePlayerFromPlayerOrCharacter(sourcePlayer, sourceCharacter);
     cCard_GameObject cardCurrentlyPlaced;
     if (!rule_CanPlaceCurrentCardOnCardSlot(cardSlotIn, mainPlayer, out cardCurrentlyPlaced))
     {
       if ((mainPlayer != null) && (mainPlayer == mCurrentGame_CurrentTurnPlayer))
       {
         if ((!mainPlayer.isAI()) && (mainPlayer.turnState_isPLACESELECTEDCARD()))
           sfx_Card_ChooseSlot_Error();
       }
       sfx_Card_ChooseSlot_Error(); // Always play error
       return false;
     }

     // The card state and deck animation are updated first, then the slot's card list, so
     // mCardsOnSlot_Total already counts the new card when the battle checks read its neighbours
     // and the card beneath it.
     cardCurrentlyPlaced.state_SetOnCardSlot(cardSlotIn);
     cardCurrentlyPlaced.mLinkedCardDeck.animation_PutCardOnSlot(cardCurrentlyPlaced, cardSlotIn);
     cardSlotIn.card_AddCard(cardCurrentlyPlaced);
     mainPlayer.turnState_SetDone();

     // Now let the system take over and process it all, after a short delay
     mCurrentGame_CardThatHasJustBeenPlaced = cardCurrentlyPlaced;
     cWindow_CardGame cardGameWindow = getWindow();
     cardGameWindow.cantPlaceHolders_SetAllHidden();
     // The sub-state is written directly instead of through state_Set, so STATE_PLAY_GAME's
     // first-frame setup does not run again.
     mState_Sub = SUBSTATE_PLAYGAME_PROCESS_CARDJUSTBEENPLACED;
     state_PauseUpdate(SUBSTATE_PLAYGAME_PROCESS_CARDJUSTBEENPLACED___DELAYBEFOREDOING);
     
      // Play sfx
      sfx_Card_ChooseSlot();
     return true;
   }

   /// <summary>
   /// Shows battle markers for each enemy top card to the left or right, with a preview of who
   /// wins. If any battle is shown, it pauses 0.75 s and the next step runs the side flips. If none
   /// is shown, it jumps to the flipping-side sub-state with no pause, so the next pass goes
   /// straight to the middle check and the side flip method never runs.
   /// </summary>
   public static void game_ProcessCardJustBeenPlacedConsequences_CheckForBattleMarkers_Side()
   {
     cWindow_CardGame cardGameWindow = getWindow();
     cCard_GameObject cardThatsJustBeenPlaced = mCurrentGame_CardThatHasJustBeenPlaced;
     if (cardThatsJustBeenPlaced == null)
       return;

     cCard_GameObject card_ToLeft = getCardToSide(cardThatsJustBeenPlaced.mCardSlot_CurrentlyOn, -1);
     cCard_GameObject card_ToRight = getCardToSide(cardThatsJustBeenPlaced.mCardSlot_CurrentlyOn, 1);
     // The cards are briefly put at their target positions so the markers are placed where the
     // cards will end up, then reverted so the animation carries on.
     cardThatsJustBeenPlaced.movement_SetAtTargetPosition_Temporary();
     bool hasShownMarkers = false;

     bool didPlacedCardWin;
     // Card to the left 
     if (game_CompareCards_IsBattleNeeded(cardThatsJustBeenPlaced, card_ToLeft, false, out didPlacedCardWin))
     {
       // Set as shown 
       hasShownMarkers = true;

       // set at card to side's position adjusted
       card_ToLeft.movement_SetAtTargetPosition_Temporary();
       cCardBattleMarker_GameObject battleMarkerPlacedCard = cardGameWindow.battleMarker_FindFree();
       cCardBattleMarker_GameObject battleMarkerOpposingCard = cardGameWindow.battleMarker_FindFree(battleMarkerPlacedCard);
       // The placed card's LEFT stat meets the left neighbour's RIGHT stat, matching
       // game_CompareCards_ResolveStats. Each marker is given its partner and whether its own card
       // won.
       battleMarkerPlacedCard.request_Show(cardThatsJustBeenPlaced, battleMarkerOpposingCard, CARDSTAT_LEFT, cardGameWindow.mTransform_LocationBattleMarkerTargetNormal.transform.position, didPlacedCardWin);
       battleMarkerOpposingCard.request_Show(card_ToLeft, battleMarkerPlacedCard, CARDSTAT_RIGHT, cardGameWindow.mTransform_LocationBattleMarkerTargetNormal.transform.position, !didPlacedCardWin);
       card_ToLeft.movement_RevertFromTemporaryTargetPosition();
     } 
     
     if (game_CompareCards_IsBattleNeeded(cardThatsJustBeenPlaced, card_ToRight, false, out didPlacedCardWin))
     {
       // Set as shown 
       hasShownMarkers = true;

       // set at card to side's position adjusted
       card_ToRight.movement_SetAtTargetPosition_Temporary();
       cCardBattleMarker_GameObject battleMarkerPlacedCard = cardGameWindow.battleMarker_FindFree();
       cCardBattleMarker_GameObject battleMarkerOpposingCard = cardGameWindow.battleMarker_FindFree(battleMarkerPlacedCard);
       // Mirror of the left case: the placed card's RIGHT stat against the right neighbour's LEFT
       // stat.
       battleMarkerPlacedCard.request_Show(cardThatsJustBeenPlaced, battleMarkerOpposingCard, CARDSTAT_RIGHT, cardGameWindow.mTransform_LocationBattleMarkerTargetNormal.transform.position, didPlacedCardWin);
       battleMarkerOpposingCard.request_Show(card_ToRight, battleMarkerPlacedCard, CARDSTAT_LEFT, cardGameWindow.mTransform_LocationBattleMarkerTargetNormal.transform.position, !didPlacedCardWin);
       card_ToRight.movement_RevertFromTemporaryTargetPosition();
     }

     cardThatsJustBeenPlaced.movement_RevertFromTemporaryTargetPosition();

     if (hasShownMarkers)
     {
       // Processes on now to substate because some had match checks 
       mState_Sub = SUBSTATE_PLAYGAME_SHOWINGBATTLEMARKERS_SIDE_CARDS;
       state_PauseUpdate(SUBSTATE_PLAYGAME_SHOWINGBATTLEMARKERS_SIDE_CARDS___DELAYBEFOREDOING);
       
       sfx_Card_AboutToBattle();
     }
     else
     {
       // Processes straight onto No longer checking for matches - user has to wait because nothing matched 
       mState_Sub = SUBSTATE_PLAYGAME_FLIPPING_SIDE_CARDS;
     }
   }


   /// <summary>
   /// Settles the side battles. For each neighbour the final winner is worked out again, and the
   /// neighbour's slot flips all of its cards to that winner. Scores are then recounted, followed
   /// by a 0.40 s pause after a flip or 0.20 s without one before the middle check.
   /// </summary>
   public static void game_ProcessCardJustBeenPlacedConsequences_CheckForFlips_Side()
   {
      cWindow_CardGame cardGameWindow = getWindow();
     cCard_GameObject cardThatsJustBeenPlaced = mCurrentGame_CardThatHasJustBeenPlaced;
     if (cardThatsJustBeenPlaced == null)
       return;

     cCard_GameObject card_ToLeft = getCardToSide(cardThatsJustBeenPlaced.mCardSlot_CurrentlyOn, -1);
     cCard_GameObject card_ToRight = getCardToSide(cardThatsJustBeenPlaced.mCardSlot_CurrentlyOn, 1);

     // Go all the way through, any to change will all be resolved because they were shown 
     bool hasPlayedFlipSFX = false;

     if (card_ToLeft != null)
     {
       // Unlike the marker step, this does not skip neighbours with the same owner. In that case
       // the winner is that owner, so no cards change hands.
       cCardGamePlayer allCardsLeftWinner = game_CompareCards_Final_AndGetWinner(cardThatsJustBeenPlaced, card_ToLeft);      
       if (card_ToLeft.mCardSlot_CurrentlyOn.card_FlipAllCardsAndSetBelongToPlayer(allCardsLeftWinner))
       {
         hasPlayedFlipSFX = true;
       }
       else
       {
         // When no flip is reported against an enemy neighbour, the placed card is treated as the
         // loser and shakes instead.
         if (cardThatsJustBeenPlaced.mBelongsToPlayer != card_ToLeft.mBelongsToPlayer)
           cardThatsJustBeenPlaced.animation_ShakeFromLostCardBattleFromSide(true);
       }
     }
     if (card_ToRight != null)
     {
       cCardGamePlayer allCardsRightWinner = game_CompareCards_Final_AndGetWinner(cardThatsJustBeenPlaced, card_ToRight);
       if (card_ToRight.mCardSlot_CurrentlyOn.card_FlipAllCardsAndSetBelongToPlayer(allCardsRightWinner))
       {
         hasPlayedFlipSFX = true;
       }
       else
       {
         if (cardThatsJustBeenPlaced.mBelongsToPlayer != card_ToRight.mBelongsToPlayer)
           cardThatsJustBeenPlaced.animation_ShakeFromLostCardBattleFromSide(true);
       }
     }
     mState_Sub = SUBSTATE_PLAYGAME_FLIPPING_SIDE_CARDS;

     // Recalc scores
     game_Score_RecalcAndResyncAll();
     
     if (hasPlayedFlipSFX)
     {
       sfx_Card_Flip();
       state_PauseUpdate(SUBSTATE_PLAYGAME_FLIPPING_SIDE_CARDS___DELAYBEFOREDOING);
     }
     else
     {
       state_PauseUpdate(SUBSTATE_PLAYGAME_DIDNTFLIP___DELAYBEFOREDOING);
     }
   }

   /// <summary>
   /// Checks for a battle with the card directly beneath the placed one (index total-2). When the
   /// placed card is alone that index is -1, and a null card means no battle. With a battle, both
   /// cards use MIDDLE, the opposing marker goes to the higher target, the placed card animates
   /// down for the comparison, and the step pauses 0.8 s. Without one, it moves straight past the
   /// middle flip.
   /// </summary>
   public static void game_ProcessCardJustBeenPlacedConsequences_CheckForBattleMarkers_Middle()
   {
     cWindow_CardGame cardGameWindow = getWindow();
     cCard_GameObject cardThatsJustBeenPlaced = mCurrentGame_CardThatHasJustBeenPlaced;
     if (cardThatsJustBeenPlaced == null)
       return;

     // Card 2 below 
     cCard_GameObject carda2Below = cardThatsJustBeenPlaced.mCardSlot_CurrentlyOn.getCardSafe(cardThatsJustBeenPlaced.mCardSlot_CurrentlyOn.mCardsOnSlot_Total - 2);
     cardThatsJustBeenPlaced.movement_SetAtTargetPosition_Temporary();
     bool hasShownMarkers = false;

     bool didPlacedCardWin;
     // Card below 
     if (game_CompareCards_IsBattleNeeded(cardThatsJustBeenPlaced, carda2Below, true, out didPlacedCardWin))
     {
       // Set as shown 
       hasShownMarkers = true;

       // set at card below's position adjusted
       carda2Below.movement_SetAtTargetPosition_Temporary();
       cCardBattleMarker_GameObject battleMarkerPlacedCard = cardGameWindow.battleMarker_FindFree();
       cCardBattleMarker_GameObject battleMarkerOpposingCard = cardGameWindow.battleMarker_FindFree(battleMarkerPlacedCard);
       battleMarkerPlacedCard.request_Show(cardThatsJustBeenPlaced, battleMarkerOpposingCard, CARDSTAT_MIDDLE, cardGameWindow.mTransform_LocationBattleMarkerTargetNormal.transform.position, didPlacedCardWin, true);
       battleMarkerOpposingCard.request_Show(carda2Below, battleMarkerPlacedCard, CARDSTAT_MIDDLE, cardGameWindow.mTransform_LocationBattleMarkerTargetHigher.transform.position, !didPlacedCardWin, true);
       carda2Below.movement_RevertFromTemporaryTargetPosition();

       // Move it down over there 
       cardThatsJustBeenPlaced.mLinkedCardDeck.animation_PutCardOnSlot_MoveDownwards_AboutToBeCompared(cardThatsJustBeenPlaced, cardThatsJustBeenPlaced.mCardSlot_CurrentlyOn);
     }

     cardThatsJustBeenPlaced.movement_RevertFromTemporaryTargetPosition();

     if (hasShownMarkers)
     {
       // Processes on now to substate because some had match checks 
       mState_Sub = SUBSTATE_PLAYGAME_SHOWINGBATTLEMARKERS_MIDDLE_CARD;
       state_PauseUpdate(SUBSTATE_PLAYGAME_SHOWINGBATTLEMARKERS_MIDDLE_CARD___DELAYBEFOREDOING);
       
       sfx_Card_AboutToBattle();
     }
     else
     {
       // Processes straight onto No longer checking for matches - user has to wait because nothing matched 
       mState_Sub = SUBSTATE_PLAYGAME_FLIPPING_MIDDLE_CARD;
     }
   }


   /// <summary>
   /// Settles the middle battle by flipping the whole slot to the winner, recounts scores, and
   /// pauses 0.40 s after a flip or 0.20 s without one. The following sub-states then hand the turn
   /// over.
   /// </summary>
   public static void game_ProcessCardJustBeenPlacedConsequences_CheckForFlips_Middle()
   {
     cCard_GameObject cardThatsJustBeenPlaced = mCurrentGame_CardThatHasJustBeenPlaced;
     if (cardThatsJustBeenPlaced == null)
       return;

     // Card 2 below 
     cCard_GameObject carda2Below = cardThatsJustBeenPlaced.mCardSlot_CurrentlyOn.getCardSafe(cardThatsJustBeenPlaced.mCardSlot_CurrentlyOn.mCardsOnSlot_Total - 2);

     // Go all the way through, any to change will all be resolved because they were shown 
     bool hasPlayedFlipSFX = false;
     if (carda2Below != null)
     {
       cCardGamePlayer allCardsLeftWinner = game_CompareCards_Final_AndGetWinner(cardThatsJustBeenPlaced, carda2Below);      
       // Both cards share this slot, so the flip covers the placed card as well as the one beneath
       // it.
       if (carda2Below.mCardSlot_CurrentlyOn.card_FlipAllCardsAndSetBelongToPlayer(allCardsLeftWinner))
       {
         hasPlayedFlipSFX = true;
       }
     }
     mState_Sub = SUBSTATE_PLAYGAME_FLIPPING_MIDDLE_CARD;

     // Recalc scores
     game_Score_RecalcAndResyncAll();
     
     if (hasPlayedFlipSFX)
     {
       sfx_Card_Flip();
       state_PauseUpdate(SUBSTATE_PLAYGAME_FLIPPING_MIDDLE_CARD___DELAYBEFOREDOING);
     }
     else
     {
       state_PauseUpdate(SUBSTATE_PLAYGAME_DIDNTFLIP___DELAYBEFOREDOING);
     }
   }

   /// <summary>
   /// Chooses the stat each card fights with: MIDDLE for two cards on one slot, otherwise RIGHT for
   /// the card with the lower slot index and LEFT for the other. For example, placed on slot 1
   /// against slot 2, the placed card uses RIGHT and the other LEFT; against slot 0 it is the
   /// reverse. Elemental extras are recalculated last.
   /// </summary>
   public static void game_CompareCards_ResolveStats(cCard_GameObject cardThatsJustBeenPlaced, cCard_GameObject cardOther)
   {
      // CHEAT : Make it win, so the player can see all the cards he has 
      if (cGameSettings.CHEAT_IMMORTAL)
      {
         // With the immortal setting on, the comparison stats are written first, 25 for the
         // human-owned side and 0 for the other, before the stat selection below runs.
         if (cardThatsJustBeenPlaced.mBelongsToPlayer.mBelongTo_Player != null)
         {
           cardThatsJustBeenPlaced.mStat_CurrentlyUsingForComparison = 25;
           cardOther.mStat_CurrentlyUsingForComparison = 0;
         }
         else
         {
           cardOther.mStat_CurrentlyUsingForComparison = 25;
           cardThatsJustBeenPlaced.mStat_CurrentlyUsingForComparison = 0;
         }
      }

     if (cardThatsJustBeenPlaced.mCardSlot_CurrentlyOn == cardOther.mCardSlot_CurrentlyOn)
     {
       cardThatsJustBeenPlaced.setStat_AboutToUseForComparison_FromStatType(CARDSTAT_MIDDLE);
       cardOther.setStat_AboutToUseForComparison_FromStatType(CARDSTAT_MIDDLE);
     }
     else
     {
       if (cardThatsJustBeenPlaced.mCardSlot_CurrentlyOn.mIndexInArray < cardOther.mCardSlot_CurrentlyOn.mIndexInArray)
       {
         cardThatsJustBeenPlaced.setStat_AboutToUseForComparison_FromStatType(CARDSTAT_RIGHT);
         cardOther.setStat_AboutToUseForComparison_FromStatType(CARDSTAT_LEFT);
       }
       else
       {
         cardThatsJustBeenPlaced.setStat_AboutToUseForComparison_FromStatType(CARDSTAT_LEFT);
         cardOther.setStat_AboutToUseForComparison_FromStatType(CARDSTAT_RIGHT);
       }
     }

      game_CompareCards_AddElementalBuffs(cardThatsJustBeenPlaced, cardOther);   
   }


   /// <summary>
   /// Quick comparison for AI planning: always the placed card's LEFT stat against the other's
   /// RIGHT, whatever statToUseIndex holds, with elemental extras added. Ties go to the placed
   /// card.
   /// </summary>
   public static void game_CompareCards_ResolveStats_FromAIChoosing(cCard_GameObject cardThatsJustBeenPlaced, cCard_GameObject cardOther, int statToUseIndex /*unused - always left side*/ , out cCard_GameObject winner)
   {
     // Always CARDSTAT_LEFT - make things fast 
     cardThatsJustBeenPlaced.setStat_AboutToUseForComparison_FromStatType(CARDSTAT_LEFT);
     cardOther.setStat_AboutToUseForComparison_FromStatType(CARDSTAT_RIGHT);
     game_CompareCards_AddElementalBuffs(cardThatsJustBeenPlaced, cardOther);

     winner = (cardThatsJustBeenPlaced.getStat_CurrentlyUsing_Total() >= cardOther.getStat_CurrentlyUsing_Total())? cardThatsJustBeenPlaced : cardOther;
   }





   /// <summary>
   /// Returns false without comparing when there is no other card or both cards share an owner.
   /// Otherwise it resolves the stats and reports a win for the placed card on an equal or higher
   /// total.
   /// </summary>
   public static bool game_CompareCards_IsBattleNeeded(cCard_GameObject cardThatsJustBeenPlaced, cCard_GameObject cardOther, bool isMiddleStat, out bool didPlacedCardWin)
   {
     didPlacedCardWin = false;
     if (cardOther == null)
       return false;
     if ( cardThatsJustBeenPlaced.mBelongsToPlayer == cardOther.mBelongsToPlayer)
       return false;

     game_CompareCards_ResolveStats(cardThatsJustBeenPlaced, cardOther);
     didPlacedCardWin = (cardThatsJustBeenPlaced.getStat_CurrentlyUsing_Total() >= cardOther.getStat_CurrentlyUsing_Total());
     return true;
   }

   /// <summary>
   /// Returns the winning player. With the immortal setting on, the human-owned side wins outright.
   /// Otherwise the stats are resolved again, and the placed card's owner wins ties and higher
   /// totals.
   /// </summary>
   public static cCardGamePlayer game_CompareCards_Final_AndGetWinner(cCard_GameObject cardThatsJustBeenPlaced, cCard_GameObject cardOther)
   {
      // CHEAT : the player always wins 
      if (cGameSettings.CHEAT_IMMORTAL)
      {
         if (cardThatsJustBeenPlaced.mBelongsToPlayer.mBelongTo_Player != null)
            return cardThatsJustBeenPlaced.mBelongsToPlayer;
         else
            return cardOther.mBelongsToPlayer;
      }

     // Recalculate the real stat results 
     game_CompareCards_ResolveStats(cardThatsJustBeenPlaced, cardOther);
      if (cardThatsJustBeenPlaced.getStat_CurrentlyUsing_Total() == cardOther.getStat_CurrentlyUsing_Total())
      {
        // A tie - the placed card wins 
        return cardThatsJustBeenPlaced.mBelongsToPlayer;
      }
      else if (cardThatsJustBeenPlaced.getStat_CurrentlyUsing_Total() > cardOther.getStat_CurrentlyUsing_Total())
      {
        return cardThatsJustBeenPlaced.mBelongsToPlayer;
      }
      else
      {
        return cardOther.mBelongsToPlayer;
      }
   }

   /// <summary>
   /// Recomputes both cards' element bonus in mStat_CurrentlyUsingForComparison_Extra from zero, so
   /// repeated comparisons do not stack. A card with an element gets +2 against one without. Fire
   /// beats Earth, Earth beats Ice and Ice beats Fire, each by +3; Dark gets +2 against those
   /// three; Light and Dark get +3 against each other. For all these pairs the order of the two
   /// cards does not matter: Fire against Earth gives Fire 3 and Earth 0 either way.
   /// </summary>
   public static void game_CompareCards_AddElementalBuffs(cCard_GameObject c1, cCard_GameObject c2)
   {
      c1.mStat_CurrentlyUsingForComparison_Extra = 0;
      c2.mStat_CurrentlyUsingForComparison_Extra = 0;

      if (c1.mCardData.mElement == null && c2.mCardData.mElement == null)
         return;
      if (c1.mCardData.mElement == null)
      {
         c2.mStat_CurrentlyUsingForComparison_Extra += 2;
         return;
      }
      if (c2.mCardData.mElement == null)
      {
         c1.mStat_CurrentlyUsingForComparison_Extra += 2;
         return;
      }
      if (c1.mCardData.mElement == DBElementTQ.rFire)
      {
         if (c2.mCardData.mElement == DBElementTQ.rEarth)
         {
            c1.mStat_CurrentlyUsingForComparison_Extra += 3;
            return;
         }
         if (c2.mCardData.mElement == DBElementTQ.rIce)
         {
            c2.mStat_CurrentlyUsingForComparison_Extra += 3;
            return;
         }
         if (c2.mCardData.mElement == DBElementTQ.rDark)
         {
            c2.mStat_CurrentlyUsingForComparison_Extra += 2;
            return;
         }
      }
      else if (c1.mCardData.mElement == DBElementTQ.rIce)
      {
         if (c2.mCardData.mElement == DBElementTQ.rFire)
         {
            c1.mStat_CurrentlyUsingForComparison_Extra += 3;
            return;
         }
         if (c2.mCardData.mElement == DBElementTQ.rEarth)
         {
            c2.mStat_CurrentlyUsingForComparison_Extra += 3;
            return;
         }
         if (c2.mCardData.mElement == DBElementTQ.rDark)
         {
            c2.mStat_CurrentlyUsingForComparison_Extra += 2;
            return;
         }
      }
      else if (c1.mCardData.mElement == DBElementTQ.rEarth)
      {
         if (c2.mCardData.mElement == DBElementTQ.rIce)
         {
            c1.mStat_CurrentlyUsingForComparison_Extra += 3;
            return;
         }
         if (c2.mCardData.mElement == DBElementTQ.rFire)
         {
            c2.mStat_CurrentlyUsingForComparison_Extra += 3;
            return;
         }
         if (c2.mCardData.mElement == DBElementTQ.rDark)
         {
            c2.mStat_CurrentlyUsingForComparison_Extra += 2;
            return;
         }
      }
      else if ( c1.mCardData.mElement == DBElementTQ.rDark )
      {
        // Dark gains +2 against any of the three basic elements and loses 3 to light.
        if ((c2.mCardData.mElement == DBElementTQ.rFire) ||
            (c2.mCardData.mElement == DBElementTQ.rIce) ||
            (c2.mCardData.mElement == DBElementTQ.rEarth))
          c1.mStat_CurrentlyUsingForComparison_Extra += 2;
        else if (c2.mCardData.mElement == DBElementTQ.rLight)
          c2.mStat_CurrentlyUsingForComparison_Extra += 3;
      }
      else if (c1.mCardData.mElement == DBElementTQ.rLight)
      {
        if (c2.mCardData.mElement == DBElementTQ.rDark)
          c1.mStat_CurrentlyUsingForComparison_Extra += 3;
      }
   }

   // Score 
   public static void game_Score_ResetAndResync()
   {
     // Zeroes both scores and refreshes the display with true, as setup does;
     // game_Score_RecalcAndResyncAll passes false.
     mPlayer1.mScore = 0;
     mPlayer2.mScore = 0;
     cWindow_CardGame cardGameWindow = getWindow();
     cardGameWindow.syncScores(true);
   }
   /// <summary>
   /// Each seat's score is the number of cards it owns on the slots, counted from scratch; cards
   /// still in a deck do not count. For example, if the slots hold three cards owned by player 1
   /// and two by player 2, the scores are 3 and 2.
   /// </summary>
   public static void game_Score_RecalcAndResyncAll()
   {
      // Recalculate score 
      mPlayer1.mScore = 0;
      mPlayer2.mScore = 0;
      cWindow_CardGame cardGameWindow = getWindow();
      {
        // Only count what's on the slots 
        cCardSlot_GameObject[] cardSlots = cardGameWindow.mCardSlots;
        for (int c = 0; c < cardSlots.Length; c++)
        {
          // Only indices below mCardsOnSlot_Total are read, so slot entries beyond that count are
          // ignored.
          for (int d = 0; d < cardSlots[c].mCardsOnSlot_Total; d++)
            cardSlots[c].mCardsOnSlot[d].mBelongsToPlayer.mScore ++;
        }
      }
      cardGameWindow.syncScores(false);
   }

   // Game Logic : Picking card for taking from cardinventory 
   public static bool game_RequestPickCard_ForTakeCard(cCard_GameObject cardIn, cPlayer sourcePlayer, bool wasFromMouseClick)
   {
     // Handles a click on a loser's card while the winner is taking one. On a rule failure, a
     // message, error sound and shake happen only when the rule produced display text. On success,
     // the previous choice goes back to its deck, the new card moves to the take-a-card slot, and
     // the state becomes confirm.
     if ((mIsClosing))
       return false;

     string errStr = "";
     if (!rule_CanSelectCard_ForTakeACard(cardIn, sourcePlayer, ref errStr))
     {
       // Empty text means a silent refusal, for example a card that is not in its deck or a click
       // from a seat that did not win.
       if (errStr != "")
       {
         cWindow_CardGame window = getWindow();
         window.gameMessage_Request(errStr);
         sfx_Card_ChooseSlot_Error();
         cardIn.animation_ShakeFromLostCardBattleFromSide(false);
       } 
       return false;
     }

     // Set back prior to this one
     if (mCurrentGame_TakeACard_Chosen != null)
       mCurrentGame_TakeACard_Chosen.mLinkedCardDeck.animation_PutCardBackInDeck_FromAboutToConfirm(mCurrentGame_TakeACard_Chosen);

     // Sync 
     mCurrentGame_TakeACard_Chosen = cardIn;
     cardIn.state_SetAboutToTake();
     mCurrentGame_Winner.mDeck.animation_TakeCard_ForAboutToTakeCardConfirm(cardIn, cWindow_CardGame.mSpecificClassInstance.mCardSlot_TakeACard);
     mCurrentGame_Winner.turnState_SetPickACard_ToTakeFromOpponent_Confirm();

     sfx_Card_ChooseSlot();
      
     // state_Set makes the confirm state run its setup again, even when the game is already in
     // confirm and the winner switches to another card.
     state_Set(STATE_TAKE_CARD_FROM_OPPONENT_CONFIRM);
     return true;
   }

   /// <summary>
   /// Only the winner can do this. It sends the chosen card back and returns to choosing with
   /// sub-state 1, which tells the choose step not to clear the choice, re-hide the slots or repeat
   /// its message.
   /// </summary>
   public static void game_RequestPickCard_ForTakeCard_PutCurrentCardBack(cPlayer sourcePlayer)
   {
     cCardGamePlayer mainPlayer = getCardGamePlayerFromPlayerOrCharacter(sourcePlayer, null);
     if (mainPlayer != mCurrentGame_Winner)
       return;

     if (mCurrentGame_TakeACard_Chosen != null)
     {
       mCurrentGame_TakeACard_Chosen.mLinkedCardDeck.animation_PutCardBackInDeck_FromAboutToConfirm(mCurrentGame_TakeACard_Chosen);
      
      // Play sfx
      sfx_Card_Move(0.7f);
     }
     
     state_Set(STATE_TAKE_CARD_FROM_OPPONENT, 1);
   }

   /// <summary>
   /// Works only in the confirm state, for the winner, with a card chosen. The card's data is
   /// removed from the loser's inventory and given to the winner's, the card animates into the
   /// winner's deck, and the game moves to the complete state. A human winner also triggers the
   /// card-game-won achievement notice.
   /// </summary>
   public static void game_RequestPickCard_ForTakeCard_ConfirmCurrentCard(cPlayer sourcePlayer)
   {
     if (mState_Current != STATE_TAKE_CARD_FROM_OPPONENT_CONFIRM)
       return;

     cCardGamePlayer mainPlayer = getCardGamePlayerFromPlayerOrCharacter(sourcePlayer, null);
     if (mainPlayer != mCurrentGame_Winner)
       return;

     if (mCurrentGame_TakeACard_Chosen == null)
       return;

     // Opponent 
     cGameChanger.cardGame_RemoveCard(getOtherCardGamePlayer(mCurrentGame_Winner).mLinkedCardInventory, mCurrentGame_TakeACard_Chosen.mCardData);
     // Only the card data moves between inventories here; the on-screen card reaches the winner's
     // deck through the animation below.
     cGameChanger.cardGame_GiveCard(mCurrentGame_Winner.mLinkedCardInventory, mCurrentGame_TakeACard_Chosen.mCardData);

     // Animation 
     mCurrentGame_Winner.mDeck.animation_TakeOpponentsCardAndPutItInMyDeck(mCurrentGame_TakeACard_Chosen);

     // Play sfx... obviously the loser didn't take the card as was just hidden, so sfx spcifc for him 
    if (mCurrentGame_Winner.isAI())
      sfx_Card_LoseCard();
    else
    {
      sfx_Card_TakeCard();
      DBAchievementTQ.notify_CardGameWon(mCurrentGame_Winner.mLinkedCardInventory as cCardInventory_Player);
    }

     state_Set(STATE_TAKE_CARD_FROM_OPPONENT_COMPLETE);
   }


   // Put the card back 
   public static bool game_RequestPickCard_CardPicking_PutCardBack(cCard_GameObject cardIn, cPlayer sourcePlayer)
   {
     // During card picking, a click on a card in your own deck puts it back. If the selection
     // window is open, it then refreshes its grid, its detail panel when that card was on show,
     // and its accept state.
     string errStr = "";
     if (!rule_CanSelectCard_PickingCard_PutCardBack(cardIn, sourcePlayer, ref errStr))
       return false;

     cCardGamePlayer cardPlayer = getCardGamePlayerFromPlayerOrCharacter(sourcePlayer, null);
     if (cardPlayer == null)
       return false;

     // Card 
     cCardData cardDat = cardIn.mCardData;
     cardPlayer.mDeck.cardPicking_PutCardBack(cardIn); // This handles stats and recalculating stuff too

      // Card Window 
     cWindow_CardSelection wind = getWindowCardSelect();
     if ((wind != null) && (wind.mIsActive))
     {
       // Basic logic updates 
       wind.cardPicker_SyncGrid();
       if (cardDat == wind.mCardPicker_CurrentCardData)
          wind.cardPicker_SyncCurrentCardInfo(false);
       wind.acceptCards_ForceSync();
      
      // Play sfx
      sfx_Card_Move();
     }

     return true;
   }

   /// <summary>
   /// Gives the window to cp's controller, or null for an AI seat. For a joypad user it also picks
   /// the starting button. In play this is the first slot with space just after picking a card, a
   /// given card, or the first card still in the deck; while taking, it is the loser's first deck
   /// card; in confirm and rematch, the confirm buttons. Other states pick no button.
   /// </summary>
   public static void setWindowPlayerAndGUINavForPlayerBasedOnState(cCardGamePlayer cp, bool override_HasJustPickedACardInGame = false, cCard_GameObject override_CardGameObjectIn = null)
   {
     cWindow_CardGame window = getWindow();
     cPlayer mainCardPlayer = ((cp.mBelongTo_Player != null) && (cp.mBelongTo_Player.mLinkedEntity != null))? cp.mBelongTo_Player.mLinkedEntity.mControlledByPlayer : null;
     window.setPlayer(mainCardPlayer);

     // Set the other joypad GUI Nav DE-active 
     cCardGamePlayer otherCardPlayer = getOtherCardGamePlayer(cp);
     // The other seat's joypad navigation is switched off, so only one pad drives the shared
     // window.
     if ((otherCardPlayer != null) && 
        (otherCardPlayer.mBelongTo_Player != null) && 
        (otherCardPlayer.mBelongTo_Player.mLinkedEntity.mControlledByPlayer != null) &&
        (otherCardPlayer.mBelongTo_Player.mLinkedEntity.mControlledByPlayer.mInputManager_Mem != null) &&
        (otherCardPlayer.mBelongTo_Player.mLinkedEntity.mControlledByPlayer.mInputManager_Mem.mJoypadWrapper != null) &&
        (otherCardPlayer.mBelongTo_Player.mLinkedEntity.mControlledByPlayer.mInputManager_Mem.mJoypadWrapper.mIsUsingJoypad))
      otherCardPlayer.mBelongTo_Player.mLinkedEntity.mControlledByPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_SetActive(false);
    
     // Seats without a controller, and players whose last input was not a joypad, stop here with
     // only the window player set. Past this point, the close button is hidden while a joypad is
     // in use.
     if ((mainCardPlayer == null) || (mainCardPlayer.mInputManager_Mem.mMostRecentlyUsedInputMethod != cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_JOYPAD))
       return;

     // Close button 
     window.mButton_Close.setActive(!mainCardPlayer.mInputManager_Mem.mJoypadWrapper.mIsUsingJoypad);

             // Min Gui navigation system for each
     cGUIButton setMainDefaultGUINavButton = null;
     // In play, a button is chosen only while waiting on a human turn. Card navigation is turned
     // on for cp's deck and off for the other seat's deck.
     if (mState_Current == STATE_PLAY_GAME)
     {
       // Player normal game playing design 
       if ((mState_Sub == SUBSTATE_PLAYGAME_WAITING_FOR_CURRENT_PLAYER_TURN) && (!mCurrentGame_CurrentTurnPlayer.isAI()))
        {
          // Set from player navbutton as well 
          cp.mDeck.setAllCardButtonsGUINavActive(true, 1); 
          otherCardPlayer.mDeck.setAllCardButtonsGUINavActive(false, 1);

          // Find a card if there is one awaiting placement 
          if (override_HasJustPickedACardInGame)
          {
            cCardSlot_GameObject firstCardAvailable = window.getFirstCardSlotWithSpace();
            if (firstCardAvailable != null)
              setMainDefaultGUINavButton = firstCardAvailable.mButton;
          }
          else if (override_CardGameObjectIn != null)
          {
            setMainDefaultGUINavButton = override_CardGameObjectIn.mButton;
          }
          else
          {
            cCard_GameObject firstCardAwaitingPLacement = cp.mDeck.getCard_WhichHasState(cCard_GameObject.STATE_INDECK);
            if (firstCardAwaitingPLacement != null)
              setMainDefaultGUINavButton = firstCardAwaitingPLacement.mButton;
          }
        }
     }
     else if (mState_Current == STATE_TAKE_CARD_FROM_OPPONENT)
     {
       // The winner gets to take the other players card 
       cCard_GameObject firstCardAvailable_2 = otherCardPlayer.mDeck.getCard_WhichHasState(cCard_GameObject.STATE_INDECK);
       if (firstCardAvailable_2 != null)
         setMainDefaultGUINavButton = firstCardAvailable_2.mButton;
     }
     else if (mState_Current == STATE_TAKE_CARD_FROM_OPPONENT_CONFIRM)
     {
        setMainDefaultGUINavButton = window.mTakeACard_Button_Confirm;
     }
     else if (mState_Current == STATE_REMATCH_PROMPT)
     {
        setMainDefaultGUINavButton = window.mRematch_Button_Confirm;
     }

     // Set
     mainCardPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_SetCurrentButton(setMainDefaultGUINavButton);
     // Null is stored here as well when no state above chose a button.
     cWindow_CardGame.mSpecificClassInstance.mCurrentDefaultButton = setMainDefaultGUINavButton;
   }






   // 
   // Rules 
   // 
   public static bool rule_CanSelectCard(cCardDeck_GameObject deckIn, cCard_GameObject cardIn, cPlayer sourcePlayer)
   {
     // Checks in order, logging a numbered reason for each refusal. A player may not pick from a
     // character's deck or from another player's deck. The deck must belong to the turn player,
     // who must be picking or already placing, so a different card can still be chosen. The game
     // must be in play, and the card must still be in its deck. A null sourcePlayer skips the two
     // ownership checks.
     if ((sourcePlayer != null) && (deckIn.mLinkedPlayer.mBelongTo_CharacterData != null))
     {
       cUtil.log("111 - Can't pick card ~ Not your deck");
       return false; // he can't choose an opponents deck 
     }

     if ((deckIn.mLinkedPlayer.mBelongTo_Player != null) &&
         (sourcePlayer != null) && (sourcePlayer.mCurrentlyControllingEntity != null) &&
         (sourcePlayer.mCurrentlyControllingEntity.mPlayerData != deckIn.mLinkedPlayer.mBelongTo_Player))
     {
       cUtil.log("222 - Can't pick card ~ Not your deck");
       return false; // he can't choose an opponents deck 
     }

     if (deckIn.mLinkedPlayer != mCurrentGame_CurrentTurnPlayer)
     {
       cUtil.log("333 - Can't pick card ~ Not your turn");
       return false; // its not your turn
     }

     if ((!deckIn.mLinkedPlayer.turnState_isPICKACARD()) &&
         (!deckIn.mLinkedPlayer.turnState_isPLACESELECTEDCARD()))
     {
       cUtil.log("444 - Can't pick card ~ player turn state is wrong! cCardPlayer state = " + deckIn.mLinkedPlayer.turnState_Get());
       return false;
     }

     if (mState_Current != STATE_PLAY_GAME)
     {
       cUtil.log("555 - Can't pick card ~ Game not started yet! cCardGameManager state = " + mState_Current);
       return false;
     }

     if (!cardIn.state_isInDeck())
       return false;

     return true; // All is well - select this card 
   }



   /// <summary>
   /// Placement rule: the player must own the turn, be in the place state and have a card in the
   /// about-to-place state, and the slot must have space. card is returned as null unless that
   /// lookup succeeds; a full slot still returns false with card set.
   /// </summary>
   public static bool rule_CanPlaceCurrentCardOnCardSlot(cCardSlot_GameObject slotIn, cCardGamePlayer player, out cCard_GameObject card)
   {
     card = null;
     if (mCurrentGame_CurrentTurnPlayer != player)
     {
       cUtil.log("111 - Can't place card - Not your turn");
       return false;
     }
     if (!player.turnState_isPLACESELECTEDCARD())
     {
       cUtil.log("222 - Can't place card - Incorrect player state = " + player.turnState_Get());
       return false;
     }

     card = player.mDeck.getCard_WhichHasState(cCard_GameObject.STATE_HASBEENSELECTEDFROMDECK_ABOUTOTPLACE);
     if (card == null)
     {
       cUtil.log("333 - Can't place card - No card with correct state resolved");
       return false;
     }

     if (!slotIn.hasSpaceForMoreCards())
     {
       cUtil.log("444 - Can't place card - Slot is full");
       return false;
     }

     return true; // Card can be placed in the slot 
   }


   /// <summary>
   /// Take-a-card rule: the clicker must be the winner and must pick a card that is still in a deck
   /// other than their own. Only the own-deck refusal fills displayErrorString, so only that
   /// refusal shows a message.
   /// </summary>
   public static bool rule_CanSelectCard_ForTakeACard(cCard_GameObject cardIn, cPlayer sourcePlayer, ref string displayErrorString)
   {
     cCardGamePlayer mainPlayer = getCardGamePlayerFromPlayerOrCharacter(sourcePlayer, null); 
     if (mainPlayer == null)
     {
       cUtil.log("111 - Can't pick card ~ You aren't playing");
       return false;
     }

     // mIsWinner is set at the end of a game that has a winner.
     if (!mainPlayer.mIsWinner)
     {
       cUtil.log("222 - Can't pick card ~ You weren't the winner!");
       return false;
     }

     if (cardIn.mLinkedCardDeck.mLinkedPlayer == mainPlayer)
     {
       cUtil.log("333 - Can't pick card ~ You're picking from your own deck!");
       displayErrorString = cLanguage.CARDGAME_TAKEACARD_CANNOT_YOUROWNDECK;
       return false;
     }
     
     if (!cardIn.state_isInDeck())
     {
       cUtil.log("555 - Can't pick card ~ Card is not in deck! cCard_GameObjectt state = " + cardIn.state_Get());
       return false;
     }

     cUtil.log("PICKED CARD! name=" + cardIn.mCardData.mName + ", tier=" + cardIn.mCardData.mBaseRarity + ", artname=" + cardIn.mCardData.mSprite_ArtworkName_ToLoad);
     return true;
   }


   /// <summary>
   /// Picking-phase rule: during player 1's picking only seat 1 may act, and during player 2's only
   /// seat 2. The card must come from the actor's own deck and still be in it; a card from another
   /// deck sets the message text.
   /// </summary>
   public static bool rule_CanSelectCard_PickingCard_PutCardBack(cCard_GameObject cardIn, cPlayer sourcePlayer, ref string displayErrorString)
   {
     cCardGamePlayer mainPlayer = getCardGamePlayerFromPlayerOrCharacter(sourcePlayer, null);
     if (mainPlayer == null)
     {
       cUtil.log("111 - Can't pick card ~ You aren't playing");
       return false;
     }

     if (mState_Current == STATE_PICK_CARDS___PLAYER_1)
     {
       if (!mainPlayer.isCardPlayer1())
       {
        cUtil.log("222 - Can't pick card ~ Not your turn");
        return false;
       }
     }
     else if (mState_Current == STATE_PICK_CARDS___PLAYER_2)
     {
      if (mainPlayer.isCardPlayer1())
      {
        cUtil.log("222 b - Can't pick card ~ Not your turn");
        return false;
      }
     }

     if (cardIn.mLinkedCardDeck.mLinkedPlayer != mainPlayer)
     {
       cUtil.log("333 - Can't pick card ~ You're picking from your own deck!");
       displayErrorString = cLanguage.CARDGAME_TAKEACARD_CANNOT_YOUROWNDECK;
       return false;
     }
     
     if (!cardIn.state_isInDeck())
     {
       cUtil.log("555 - Can't pick card ~ Card is not in deck! cCard_GameObjectt state = " + cardIn.state_Get());
       return false;
     }

     cUtil.log("PICKED CARD! name=" + cardIn.mCardData.mName + ", tier=" + cardIn.mCardData.mBaseRarity + ", artname=" + cardIn.mCardData.mSprite_ArtworkName_ToLoad);
     return true; // Go ahead, put the card back.        
   }





   //
   // SFXs 
   // 
   public static void sfx_SetupGame()
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_SetupNewGame);
   }
   // Start Game 
   public static void sfx_StartGame()
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_StartGame);
   }

   public static void sfx_ChangeTurn()
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_ChangeTurn);
   }

   // Turn decider 
   public static void sfx_TurnDecider_Show()
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_TurnDecider_Show);
   }
   /// <summary>
   /// The volume multiplier is clamped to 0..1. The turn decider passes speed/1.6, or
   /// (speed+0.5)/1.6 for the clicks while the wheel turns.
   /// </summary>
   public static void sfx_TurnDecider_Spin(float volMult)
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_TurnDecider_Spin, Mathf.Clamp(volMult, 0f, 1f));
   }
   public static void sfx_TurnDecider_SpinFinal()
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_TurnDecider_SpinFinal);
   }
   public static void sfx_TurnDecider_Finished()
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_TurnDecider_Finished);
   }

   // Cards sfx
   public static void sfx_Card_ChooseSlot()
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_ChooseSlot);
   }
   public static void sfx_Card_PlaceMultiple()
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_PlaceMultiple);
   }
   public static void sfx_Card_ChooseSlot_Error(float volMult = 1)
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_ChooseSlot_Error, volMult);
   }
   public static void sfx_Card_LostBattleFromSideButDidntFlip()
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_LostBattleFromSideButDidntFlip);
   }
   public static void sfx_Card_Move(float volMult = 1)
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_Move, volMult);
   }
   public static void sfx_Card_Selected(float volMult = 1)
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_Selected, volMult);
   }
   public static void sfx_Card_AboutToBattle()
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_AboutToBattle);
   }
   public static void sfx_Card_Flip()
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_Flip);
   }
   public static void sfx_Card_TakeCard()
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_TakeCard);
   }
   public static void sfx_Card_LoseCard()
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_LoseCard);
   }

   /// <summary>
   /// Reuses the turn decider's final spin sound.
   /// </summary>
   public static void sfx_Card_PickWindowOpen()
   {
     cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_TurnDecider_SpinFinal);
   }
   

   // 
   // Updates 
   //
   public static void updateManual()
   {
      // Called once per frame from outside. Nothing runs while the game is closing or inactive,
      // while a message window is open (such as the forfeit or not-enough-cards prompt), or while
      // a pause counts down.
      if (mIsClosing || !isActive())
         return;
      if (cWindow_Message.mSpecificClassInstance.mIsActive)
         return;

      // The pass that brings the pause to or below zero still returns; the next pass dispatches.
      if (mState_PauseUpdateForTime > 0f)
      {
         mState_PauseUpdateForTime -= Time.deltaTime;
         return;
      }

      // If a seat's player has left, the game ends at once without a forfeit prompt.
      if (!isPlayerStillInGame(mPlayer1) || !isPlayerStillInGame(mPlayer2))
      {
         request_Quit(false);
         return;
      }

      // Cleared before the dispatch. If a handler calls state_Set, it becomes true again, and the
      // first-frame flag survives the check at the end of this method.
      mState_HasJustChanged = false;
   
   // Inactive 
   if (mState_Current == STATE_INACTIVE)
   {
    if (mState_IsFirstFrameSinceSet && (cWindow_CardGame.mSpecificClassInstance != null) && (cWindow_CardGame.mSpecificClassInstance.mIsActive))
      cWindow_CardGame.mSpecificClassInstance.setActive(false);
   }
     // Setup game 
     else if (mState_Current == STATE_SETUPFORNEWGAME)
     {
       // Setup 
       if (mState_IsFirstFrameSinceSet)
       {
          // Setup runs once: it binds the decks, resets the game, hides every part of the window,
          // zeroes the scores and checks that both inventories hold enough cards.
          fullyInit_ThisGameSaveSession();
          resetForAboutToPlayAGame();

          // Hide everything
          cWindow_CardGame cardGameWindow = getWindow();
          cardGameWindow.mCardDeck_Player1.animation_HideAll(false);
          cardGameWindow.mCardDeck_Player2.animation_HideAll(false);
          cardGameWindow.turnDecider_Hide(false);
          cardGameWindow.cardSlots_Hide(false);
          cardGameWindow.mTurnCursor.animation_Hide(false);
          cardGameWindow.mTurnCursor.movement_GoTo_LocalPosition(cardGameWindow.mTurnCursor_OriginalLocalPosition, true);
          cardGameWindow.syncPlayerNames();
          cardGameWindow.cantPlaceHolders_SetAllHidden(false);
          cardGameWindow.takeACard_Hide(false);
          cardGameWindow.rematch_Hide(false);
          cardGameWindow.mCanvasFader_Winner_P1.requestHidden(false, 1.0f);
          cardGameWindow.mCanvasFader_Winner_P2.requestHidden(false, 1.0f);

          game_Score_ResetAndResync();
          if (cardGameWindow.mCanvasFader_Winner_P1 != null)
            cardGameWindow.mCanvasFader_Winner_P1.requestHidden(false, 1.0f);
          if (cardGameWindow.mCanvasFader_Winner_P2 != null)
            cardGameWindow.mCanvasFader_Winner_P2.requestHidden(false, 1.0f);

          // Check that both players have enough cards to play a match, if someone doesn't stop the game immediately
          if (!mPlayer1.mLinkedCardInventory.hasEnoughCardsForMatch())
          {
            string dummyForLanguage;
            // Not enough cards: an OK message carrying the quit action is shown, and mState_Sub
            // stays 0, so this state waits instead of moving on.
            cWindow_Message.mSpecificClassInstance.reqNew_OK(
              getActualPlayer(mPlayer1),
              cLanguage.CARDGAME_NOTENOUGHCARDS(mPlayer1, out dummyForLanguage),
              cAction.crCardGame_QuitRequest(),
              dummyForLanguage
              );
          }
          else if ((mPlayer2 != null) && (mPlayer2.mLinkedCardInventory != null) && (!mPlayer2.mLinkedCardInventory.hasEnoughCardsForMatch()))
          {
            string dummyForLanguage;
            // Player 2's shortage is also addressed to seat 1's side, through
            // getActualPlayer(mPlayer1).
            cWindow_Message.mSpecificClassInstance.reqNew_OK(
              getActualPlayer(mPlayer1),
              cLanguage.CARDGAME_NOTENOUGHCARDS(mPlayer2, out dummyForLanguage),
              cAction.crCardGame_QuitRequest(),
              dummyForLanguage
              );
          }
        else
        {
          // When both inventories pass, the sub-state 1 branch below moves to the logo after 0.12
          // s.
          state_PauseUpdate(0.12f);
          mState_Sub = 1; // Ensures when we can start again, it's going to be from show logo   
        }

        // Init cards for both characters 
        if (mPlayer1.mLinkedCardInventory != null)
          mPlayer1.mLinkedCardInventory.randomCard_InitForNewCardGame();
        // Random cards are set up for both inventories in every case, including after a
        // not-enough-cards message.
        if (mPlayer2.mLinkedCardInventory != null)
          mPlayer2.mLinkedCardInventory.randomCard_InitForNewCardGame();
       }
       else if (mState_Sub == 1)
         state_Set(STATE_SHOWGAMELOGO);

     } 
     // Game - Show Logo 
     else if (mState_Current == STATE_SHOWGAMELOGO)
     {
       // The logo plays and player 1 gets the window for 1.5 s; the next pass starts player 1's
       // card picking.
       if (mState_IsFirstFrameSinceSet)
       {
         getWindow().animation_GameLogo_Play();
         sfx_SetupGame();
         state_PauseUpdate(1.5f /* DONT Change this! It makes the Game logo visible before the blackness fades enough, so scene change is less obvious */);
         setWindowPlayerAndGUINavForPlayerBasedOnState(mPlayer1);
       }
       else
       {
         state_Set(STATE_PICK_CARDS___PLAYER_1);
       }
     }
     // Pick cards
     else if ((mState_Current == STATE_PICK_CARDS___PLAYER_1) ||
             (mState_Current == STATE_PICK_CARDS___PLAYER_2))
     {
       // One handler serves both picking states; only the seat differs.
       cCardGamePlayer pickingForPlayer = mState_Current == STATE_PICK_CARDS___PLAYER_1? mPlayer1 : mPlayer2;
       if (mState_IsFirstFrameSinceSet)
       {
         // Hiding it is enough, the other player's turn doesnt come around for the cards window to open
         pickingForPlayer.mDeck.animation_HideAll(false);

         cWindow_CardSelection cardPickingWindow = getWindowCardSelect();
         // An AI seat picks at random with the selection window closed. A human seat gets the
         // selection window, and the game window is given to that player.
         if (pickingForPlayer.isAI())
         {
           pickingForPlayer.mDeck.mPickingCards_RandomiseAutoPick = true;

           cardPickingWindow.setActive(false); // In case it's still on from before 
         }
         else
         {
           pickingForPlayer.mDeck.mPickingCards_RandomiseAutoPick = false;
           
           cardPickingWindow.setLinkedCardPlayer_AndSetActive(pickingForPlayer);
           getWindow().setPlayer(pickingForPlayer.getPlayer());
           
          sfx_Card_PickWindowOpen();
         }

         // Waits 0.20 s before the picking flags are first checked.
         state_PauseUpdate(SUBSTATE_PLAYGAME_DIDNTFLIP___DELAYBEFOREDOING);
       }

       // AI is picking for AI cards OR USER FINISHED THE PICKING 
       else if (pickingForPlayer.mDeck.mPickingCards_FinishedPickingCards)
       {
         // Once the deck reports picking finished, the game moves to the next seat or ends
         // picking.
         state_NotifyFinishedPickingCards(pickingForPlayer);
        
        sfx_Card_ChooseSlot();
       }
       else
       {
         // Auto-pick takes one card every DELAYBETWEENAUTOPICKINGCARDS (0.1 s) until the deck has
         // all its cards, so three picks take about 0.3 s. It then notifies the same way a human
         // who finished does.
         if (pickingForPlayer.mDeck.mPickingCards_RandomiseAutoPick)
         {
           if (pickingForPlayer.mDeck.cardPicking_hasPickedAllCards())
           {
             state_NotifyFinishedPickingCards(pickingForPlayer);
           }
           else
           {
             pickingForPlayer.mDeck.cardPicking_RandomlyPickNextCard();
             state_PauseUpdate(DELAYBETWEENAUTOPICKINGCARDS);
           }
         }
       }
     } 
     // Pick cards - Finished 
     else if (mState_Current == STATE_PICK_CARDS_FINISHED)
     {
       // Closes the selection window, refreshes the game window and gives it to player 1 for one
       // pass before the turn decider.
       if (mState_IsFirstFrameSinceSet)
       {
         getWindowCardSelect().setActive(false);
         cWindow_CardGame.mSpecificClassInstance.sync();
         setWindowPlayerAndGUINavForPlayerBasedOnState(mPlayer1);        
       }
       else
       {
          state_Set(STATE_DECIDE_WHO_GOES_FIRST);
       }
     } 
     // Decide who goes first  
     else if (mState_Current == STATE_DECIDE_WHO_GOES_FIRST)
     { //  Random angle true = 0 or false = 180
       // The wheel starts at 0 or 180 degrees with a random speed from 1.0 to 1.6. The first click
       // boundary is the opposite half, so a start at 0 waits for a crossing of 180. After 0.5 s,
       // sub-state 0 plays the first spin sound at speed/1.6 volume.
       if (mState_IsFirstFrameSinceSet)
       {
         // Init 
         mTurnDecider_CurrentAngle_Deg = (cUtil.randomBool()) ? 0f : 180f;
         mTurnDecider_PlayNextSpinSFXWhenAngleGoesOver = (mTurnDecider_CurrentAngle_Deg == 0f) ? 180f : 0f;
         mTurnDecider_Velocity = cUtil.randomFloat(1.0f, 1.6f);
         // Sync window 
         cWindow_CardGame.mSpecificClassInstance.turnDecider_Show();
         cWindow_CardGame.mSpecificClassInstance.cardSlots_Hide();
         cWindow_CardGame.mSpecificClassInstance.turnDecider_SyncAngle();
         state_PauseUpdate(0.5f);
        
         // Play sfx
         sfx_TurnDecider_Show();
       }
       else if (mState_Sub == 0)
       {
        sfx_TurnDecider_Spin(mTurnDecider_Velocity / 1.6f);
         mState_Sub = 1;
       }
       // Decide turn spinning sub action 
       else if (mState_Sub == 1)
       {
         // Each pass lowers the speed by deltaTime and turns the wheel by speed × deltaTime × 900
         // degrees, wrapping into 0..360. A speed of 1.3 lasts 1.3 s and turns about 900 × 1.3² /
         // 2 ≈ 760 degrees. Starting from 0, that ends near 320, which is above 180, so player 1
         // goes first.
         float prevTurnDeciderAngle = mTurnDecider_CurrentAngle_Deg;
         // Slow it down 
         mTurnDecider_Velocity -= Time.deltaTime * 1f;
         // On stopping, the first player is set from the final angle, with the cursor, window and
         // pick-a-card options all off. The rotation easer is then aimed from this angle toward
         // the chosen player.
         if (mTurnDecider_Velocity <= 0f)
         {
           mState_Sub = 2;
           state_PauseUpdate(0.170f); // Let the player see the winner first

           // Stop
           set_CurrentGame_Turn((mTurnDecider_CurrentAngle_Deg > 180f) ? mPlayer1 : mPlayer2, false, false, false);

           // Set it up for a nice turn to face the chosen player
           mTurnDecider_PercChangerRotation.setCurrentAndTarget(mTurnDecider_CurrentAngle_Deg, (mCurrentGame_CurrentTurnPlayer == mPlayer1)? 270f : 90f);
         }
         else
         {
           mTurnDecider_CurrentAngle_Deg -= ((mTurnDecider_Velocity) * Time.deltaTime * 900f);
           while (mTurnDecider_CurrentAngle_Deg > 360)
             mTurnDecider_CurrentAngle_Deg -= 360f;
           while (mTurnDecider_CurrentAngle_Deg < 0)
             mTurnDecider_CurrentAngle_Deg += 360f;
           
           // Play a sfx 
           // 
           if (mTurnDecider_PlayNextSpinSFXWhenAngleGoesOver == 180f)
           {
             // P2 - The angle did go over 180... and is less than 180 now 
             if ((prevTurnDeciderAngle > 180f) && (mTurnDecider_CurrentAngle_Deg <= 180f))
             {
              // When the angle falls through 180, one click plays, its volume raised by 0.5 speed,
              // and the next click waits for the wrap past 0.
              sfx_TurnDecider_Spin((mTurnDecider_Velocity + 0.5f) / 1.6f);
               mTurnDecider_PlayNextSpinSFXWhenAngleGoesOver = 0;
             }
           }
           else
           {
             // Falling past 0 wraps the angle up above 180, which this branch reads as crossing
             // the 0/360 boundary.
             if (prevTurnDeciderAngle > 0)
             {
               if ((mTurnDecider_CurrentAngle_Deg == 0) || (mTurnDecider_CurrentAngle_Deg > 180f))
               {
                sfx_TurnDecider_Spin((mTurnDecider_Velocity + 0.5f) / 1.6f);
                 mTurnDecider_PlayNextSpinSFXWhenAngleGoesOver = 180f;
               }
             }
           }
         }
    
         cWindow_CardGame.mSpecificClassInstance.turnDecider_SyncAngle();
       }
       // Turn finished angle 
       else if (mState_Sub == 2)
       {
        // Final sound. Sub-state 3 then eases the wheel until updateLinear returns false and holds
        // 0.20 s, sub-state 4 hides the wheel with a 0.15 s hold, and sub-state 5 enters play.
        sfx_TurnDecider_Finished();
         mState_Sub = 3;         
       }
       else if (mState_Sub == 3)
       {
         // Put it at an angle that it can be seen clearly
         if (!mTurnDecider_PercChangerRotation.updateLinear(Time.deltaTime))
         {
           mState_Sub = 4;
           state_PauseUpdate(SUBSTATE_PLAYGAME_DIDNTFLIP___DELAYBEFOREDOING); // the player gets to see the final value a little bit longer
         }

         mTurnDecider_CurrentAngle_Deg = mTurnDecider_PercChangerRotation.mCurrent;
         cWindow_CardGame.mSpecificClassInstance.turnDecider_SyncAngle();
       }
       else if (mState_Sub == 4)
       {
         mState_Sub = 5;
         state_PauseUpdate(0.15f); // Push the game forward quickly 

         cWindow_CardGame.mSpecificClassInstance.turnDecider_Hide();
       }
       else if (mState_Sub == 5)
       {
         state_Set(STATE_PLAY_GAME);
       }
     }
     // Main game playing 
     else if (mState_Current == STATE_PLAY_GAME)
     {
       // Setup for turn 
       if (mState_IsFirstFrameSinceSet)
       {
         // Sync fade images up 
         cWindow_CardGame cardGameWindow = getWindow();
         // Play setup: the slots are shown, a goes-first message appears, the cursor is shown, and
         // the turn goes to the decider's choice with cursor, window and pick-a-card all on. Each
         // seat's games-played count then rises.
         cardGameWindow.turnDecider_Hide();
         cardGameWindow.cardSlots_Show();
         cardGameWindow.gameMessage_Request(mCurrentGame_CurrentTurnPlayer.getName() + cLanguage.CARDGAME_GOES_FIRST);
         cardGameWindow.mTurnCursor.animation_Show();

         set_CurrentGame_Turn(mCurrentGame_CurrentTurnPlayer, true, true, true);
        
        sfx_StartGame();

        cGameChanger.cardGame_Stat_NumberGamesPlayedIncrease(mPlayer1);
        cGameChanger.cardGame_Stat_NumberGamesPlayedIncrease(mPlayer2);
       }
       // Waiting for player/AI to pick turn - this means waiting to pick turn and/or place it 
       else if (mState_Sub == SUBSTATE_PLAYGAME_WAITING_FOR_CURRENT_PLAYER_TURN)
       {
         // If AI 
         if (mCurrentGame_CurrentTurnPlayer.isAI())
         {
           // Humans act through game_RequestPickCard and game_RequestChooseCardSlot; only an AI is
           // advanced from this loop.
           cCardAI.update_AI(mCurrentGame_CurrentTurnPlayer);
         }
       }
       // Player placed a card 
       else if (mState_Sub == SUBSTATE_PLAYGAME_PROCESS_CARDJUSTBEENPLACED)
       {
         // After a placement the sub-states run in this order, each setting the next one and its
         // pause: side markers, side flips, middle markers, middle flips, turn change. For
         // example, one side battle and no middle battle takes 0.30 s, then markers for 0.75 s,
         // then flips for 0.40 s, then the middle check and the turn change.
         game_ProcessCardJustBeenPlacedConsequences_CheckForBattleMarkers_Side();
       }
       else if (mState_Sub == SUBSTATE_PLAYGAME_SHOWINGBATTLEMARKERS_SIDE_CARDS)
       {
         game_ProcessCardJustBeenPlacedConsequences_CheckForFlips_Side();
       }
       else if (mState_Sub == SUBSTATE_PLAYGAME_FLIPPING_SIDE_CARDS)
       {
         game_ProcessCardJustBeenPlacedConsequences_CheckForBattleMarkers_Middle();
       }
       else if (mState_Sub == SUBSTATE_PLAYGAME_SHOWINGBATTLEMARKERS_MIDDLE_CARD)
       {
         game_ProcessCardJustBeenPlacedConsequences_CheckForFlips_Middle();
       }
       else if (mState_Sub == SUBSTATE_PLAYGAME_FLIPPING_MIDDLE_CARD)
       {
         // Adds one extra pass before the turn change; no pause is set here.
         mState_Sub = SUBSTATE_PLAYGAME_CHANGE_TURN_TO_OTHER_PLAYER;
       }
       // Change turn 
       else if (mState_Sub == SUBSTATE_PLAYGAME_CHANGE_TURN_TO_OTHER_PLAYER)
       {
	       // A full board ends the game. Otherwise the turn goes to the other seat with cursor,
	       // window and pick-a-card all set.
	       if (isEndOfGame())
         state_Set(STATE_END_OF_GAME);
	       else
	       {
           mState_Sub = SUBSTATE_PLAYGAME_WAITING_FOR_CURRENT_PLAYER_TURN; // towards initial start

           // Change turn 
           set_CurrentGame_Turn(getOtherCardGamePlayer(mCurrentGame_CurrentTurnPlayer), true, true, true);
        
          // Play sfx
          sfx_ChangeTurn();
	       }
       }
     } 
     // End of game
     else if (mState_Current == STATE_END_OF_GAME)
     {
       cWindow_CardGame cardGameWindow = getWindow();
       // End of game: a 0.5 s hold with the cursor hidden. Then sub-state 0 decides the result,
       // and sub-state 1 goes to the rematch prompt on a draw or to taking a card otherwise.
       if (mState_IsFirstFrameSinceSet)
       {
          cardGameWindow.mTurnCursor.animation_Hide();
          cardGameWindow.mTurnCursor.movement_GoTo_LocalPosition(cardGameWindow.mTurnCursor_OriginalLocalPosition);

          state_PauseUpdate(0.5f);

          // Show 
          setWindowPlayerAndGUINavForPlayerBasedOnState(mPlayer1);
       }
       else if (mState_Sub == 0)
       {
         // Calculate score 
         if ( ! mCurrentGame_HasForfeit )
         game_Score_RecalcAndResyncAll(); 

         // Work out who won 
         if (mPlayer1.mScore == mPlayer2.mScore)
         {
           // State it's a draw in game text 
           cardGameWindow.gameMessage_Request(cLanguage.CARDGAME_DRAW); 
         }
         else
         {
           // The higher score wins. Equal scores are a draw, which sets no winner, mIsWinner flags
           // or winner fader.
           mCurrentGame_Winner =  (mPlayer1.mScore > mPlayer2.mScore)? mPlayer1 : mPlayer2;
           mPlayer1.mIsWinner = (mPlayer1 == mCurrentGame_Winner);
           mPlayer2.mIsWinner = (mPlayer2 == mCurrentGame_Winner);

           // State there's a winner in game text 
           cardGameWindow.gameMessage_Request(mCurrentGame_Winner.getName() + cLanguage.CARDGAME_HAS_WON + "\n" + cLanguage.CARDGAME_SCORE + mCurrentGame_Winner.mScore); 
           if ((mPlayer1.mIsWinner) && (cardGameWindow.mCanvasFader_Winner_P1 != null))
             cardGameWindow.mCanvasFader_Winner_P1.requestVisible(false, 1.0f);
           if ((mPlayer2.mIsWinner) && (cardGameWindow.mCanvasFader_Winner_P2 != null))
             cardGameWindow.mCanvasFader_Winner_P2.requestVisible(false, 1.0f);

           // Determine if lost playing an AI and mark that character's inventory as beaten 
           cCardGamePlayer mainAI = getOtherCardGamePlayer(mCurrentGame_Winner);
           cUtil.log(cTextCol.gold("-----has been beaten...!"));
           // The check is on the losing seat: beating an AI character marks that character's card
           // inventory as beaten.
           if ((mainAI.isAI()) && (mainAI.mBelongTo_CharacterData != null) && (mainAI.mBelongTo_CharacterData.mCardInventory) != null)
           {
              cUtil.log(cTextCol.gold("SETTING HAS BEEN BEATEN!"));
             mainAI.mBelongTo_CharacterData.mCardInventory.mHasBeenBeaten = true;
           }
           
          // Play sfx
          if (!mCurrentGame_Winner.isAI())
          {
            // Only a human winner sets this, which later lets request_Quit_Fulfil fire the win
            // switch.
            m_HasWonThisSession = true; // let when game finished happen, for sfx etc.
            cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_WinGame);
          }
          else
          {
            cAudioSFX.play(DBAudioSFX_SO.enumCardGame.sCard_LoseGame);
          }
         }

         // Go to part 2 
         mState_Sub = 1;
         state_PauseUpdate(1.0f); // Hold message above the top while it congratulates him
       }
       else if (mState_Sub == 1)
       {
         // Scores are compared again. On a draw, both decks hide, draw stats rise and the slots
         // hide before the rematch prompt. Otherwise, win and loss stats are counted after
         // entering the take-a-card state.
         if (mPlayer1.mScore == mPlayer2.mScore)
         {
           // Hide the decks on a draw 
           mPlayer1.mDeck.animation_HideAll();
           mPlayer2.mDeck.animation_HideAll();
           
           cGameChanger.cardGame_Stat_GamesDrawIncrease(mPlayer1);
           cGameChanger.cardGame_Stat_GamesDrawIncrease(mPlayer2);

           // Go to the rematch prompt 
           cardGameWindow.cardSlots_Hide();
           state_Set(STATE_REMATCH_PROMPT);
         }
         else
         {
           // The winner to take a card
           state_Set(STATE_TAKE_CARD_FROM_OPPONENT);
           
           // get stats
           if (mPlayer1.mIsWinner)
             cGameChanger.cardGame_Stat_GamesWonIncrease(mPlayer1);
           else
             cGameChanger.cardGame_Stat_GamesLostIncrease(mPlayer1);
           
           if (mPlayer2.mIsWinner)
             cGameChanger.cardGame_Stat_GamesWonIncrease(mPlayer2);
           else
             cGameChanger.cardGame_Stat_GamesLostIncrease(mPlayer2);
         }
       }
     }
     // TAKE a card from opposing team 
     // 
     // Choose a card 
     else if (mState_Current == STATE_TAKE_CARD_FROM_OPPONENT)
     {
      cWindow_CardGame cardGameWindow = getWindow();
       if (mState_IsFirstFrameSinceSet)
       {
         // Sub-state 0 is a fresh entry: the choice is cleared, all cards return to the decks, the
         // slots hide and the window goes to the winner. Sub-state 1 is a return from confirm and
         // only repeats the showing below.
         if (mState_Sub == 0) // not coming back from the confirm step 
         {
           // Put all their cards back 
           mCurrentGame_TakeACard_Chosen = null;
           mPlayer1.mDeck.animation_PutAllBackInDeckFromAboutToTakeCardFromOpponent();
           mPlayer2.mDeck.animation_PutAllBackInDeckFromAboutToTakeCardFromOpponent();
           cardGameWindow.cardSlots_Hide();
           cardGameWindow.setPlayer(mCurrentGame_Winner.getPlayer()); // not the completely reliable check mCurrentGame_Winner.isHuman()
           cardGameWindow.gameMessage_Request(cLanguage.CARDGAME_CHOOSEACARD);

           if (mCurrentGame_Winner.isAI())
             cCardAI.setAIPlayerJustAboutToTakeOpponentCard(mCurrentGame_Winner);

           // Play sfx
           sfx_TurnDecider_Show();
         }
         // Show 
         cardGameWindow.takeACard_Show_AsChooseCard(); 
         // The winner's turn state and navigation are reset on every entry, whether fresh or
         // returning from confirm.
         mCurrentGame_Winner.turnState_SetPickACard_ToTakeFromOpponent();
         setWindowPlayerAndGUINavForPlayerBasedOnState(mCurrentGame_Winner);
       }
       else
       {
        // Human winners act through the take-card requests; an AI winner is stepped on each pass.
        if (mCurrentGame_Winner.isAI())
          cCardAI.update_AI(mCurrentGame_Winner);
       } 
     }
     // Confirm or put chosen card back
     else if (mState_Current == STATE_TAKE_CARD_FROM_OPPONENT_CONFIRM)
     {
      cWindow_CardGame cardGameWindow = getWindow();
       if (mState_IsFirstFrameSinceSet)
       {
          // Show 
          cardGameWindow.takeACard_Show_AsConfirm(); 
          // Confirm setup runs on every entry to confirm, including each re-pick, and an AI winner
          // is told it is about to confirm.
          mCurrentGame_Winner.turnState_SetPickACard_ToTakeFromOpponent_Confirm();
         if (mCurrentGame_Winner.isAI())
          cCardAI.setAIPlayerJustAboutToTakeOpponentCard_Confirm(mCurrentGame_Winner);
         setWindowPlayerAndGUINavForPlayerBasedOnState(mCurrentGame_Winner);
       }
       else
       {
        if (mCurrentGame_Winner.isAI())
          cCardAI.update_AI(mCurrentGame_Winner);
       } 
     }
     // they've taken the card 
     else if (mState_Current == STATE_TAKE_CARD_FROM_OPPONENT_COMPLETE)
     {
      cWindow_CardGame cardGameWindow = getWindow();
       if (mState_IsFirstFrameSinceSet)
       {
         // Announces the taken card and holds 0.30 s. Then the take-a-card area hides with a 0.20
         // s hold; a forfeit leads to quitting after 0.4 s, while a normal game goes to the
         // rematch prompt.
         cardGameWindow.gameMessage_Request(cLanguage.CARDGAME_CHOOSEACARD_COMPLETE(mCurrentGame_Winner, mCurrentGame_TakeACard_Chosen.mCardData));
         state_PauseUpdate(SUBSTATE_PLAYGAME_PROCESS_CARDJUSTBEENPLACED___DELAYBEFOREDOING);
         setWindowPlayerAndGUINavForPlayerBasedOnState(mCurrentGame_Winner);
       }
       else if (mState_Sub == 0) // after waiting a bit 
       { 
         cardGameWindow.takeACard_Hide();
         state_PauseUpdate(SUBSTATE_PLAYGAME_DIDNTFLIP___DELAYBEFOREDOING); // the player gets to see the final value a little bit longer, with no message. 
         mState_Sub = 1;
       }
       else if (mState_Sub == 1)
       {
         if (mCurrentGame_HasForfeit)
         {
           mState_Sub = 2;
           state_PauseUpdate(0.4f);
         }
         else
           state_Set(STATE_REMATCH_PROMPT);
       }
       else if (mState_Sub == 2) // after forfeit, to just quit immediately
       {
         // Quits without the forfeit prompt. Sub-state 3 has no branch, and mIsClosing, set by
         // request_Quit when the window exists, stops any further passes.
         request_Quit(false);
         mState_Sub = 3;
       }
     }
     else if (mState_Current == STATE_REMATCH_PROMPT)
     {
       if (mState_IsFirstFrameSinceSet)
       {
         cWindow_CardGame window = getWindow();
         // The rematch prompt first gives the window to the winner's player, or to
         // getActualPlayer's fallback. Without a winner, the slots hide and all cards return to
         // the decks. The navigation call below then sets the window player to seat 1's controller
         // and, for a joypad, selects the rematch confirm button.
         window.rematch_Show();
         cPlayer mainPlayer = getActualPlayer(mCurrentGame_Winner);
         window.setPlayer(mainPlayer);

         if (mCurrentGame_Winner == null)
         {
           window.cardSlots_Hide();
           mPlayer1.mDeck.animation_PutAllBackInDeckFromAboutToTakeCardFromOpponent();
           mPlayer2.mDeck.animation_PutAllBackInDeckFromAboutToTakeCardFromOpponent();
         }

         setWindowPlayerAndGUINavForPlayerBasedOnState(mPlayer1);
       }
     } 
     // Any pass without a state change ends the first-frame window, so each state's setup block
     // runs once per entry.
     if (!mState_HasJustChanged)
       mState_IsFirstFrameSinceSet = false;
   }
}
