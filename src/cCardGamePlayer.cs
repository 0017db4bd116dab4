/*
 * Holds one seat in a card match: who owns it, which card inventory supplies its cards, its deck,
 * score and win flag, and a small turn-state machine. setBelong picks the inventory, and it has to
 * run before that inventory is used. reset_ForAboutToPlayAGame clears score, win flag and deck
 * before a match and sets the turn state to disabled. Turn ownership is read from the game
 * manager's current-turn player, and a seat with no player data counts as AI.
 */
using UnityEngine;

public class cCardGamePlayer
{
	/// <summary>
	/// Values stored in mTurnState_Current; the field starts at disabled, and only the
	/// turnState_Set methods below change it.
	/// </summary>
	public const int TURNSTATE_DISABLED = 0;
	public const int TURNSTATE_PICKACARD = 1;
	public const int TURNSTATE_PLACESELECTEDTHECARD = 2;
	public const int TURNSTATE_DONE = 3;
	public const int TURNSTATE_TAKEACARDFROMOPPONENT = 4;
	public const int TURNSTATE_TAKEACARDFROMOPPONENT_CONFIRM = 5;

	public cPlayerData mBelongTo_Player;

	public cCharacterData mBelongTo_CharacterData;

	public cCardInventory mLinkedCardInventory;

	public int mScore;

	public cCardDeck_GameObject mDeck;

	public bool mIsWinner;

	private int mTurnState_Current = TURNSTATE_DISABLED;

	public int mAIState;

	public int mAIState_Sub;

	public cCardSlot_GameObject mAICardSlotResolved;

	public void reset_ForAboutToPlayAGame()
	{
		this.mScore = 0;
		this.mIsWinner = false;
		this.mDeck.reset_ForAboutToPlayAGame();
		this.turnState_SetDisabled();
	}

	/// <summary>
	/// With the flag false, only the seat is checked; with it true, the manager must also report
	/// that play is under way.
	/// </summary>
	public bool isMyTurn(bool andActuallyPlayingTheGameRightNow)
	{
		return cCardGameManager.mCurrentGame_CurrentTurnPlayer == this && (!andActuallyPlayingTheGameRightNow || cCardGameManager.isActuallyPlayingTheGameRightNow());
	}

	public void setBelong(cPlayerData playerIn, cCharacterData characterDataIn)
	{
		this.mBelongTo_Player = playerIn;
		this.mBelongTo_CharacterData = characterDataIn;
		// A player seat takes the card inventory of the main player's currently controlled entity
		// rather than one read from playerIn. A character seat takes the character's own
		// inventory, and a seat with neither falls back to the first generic level group.
		if (this.mBelongTo_Player != null)
		{
			this.mLinkedCardInventory = cPlayer.getMainPlayer().mCurrentlyControllingEntity.mPlayerData.mCardInventory__;
		}
		else if (this.mBelongTo_CharacterData != null)
		{
			this.mLinkedCardInventory = this.mBelongTo_CharacterData.mCardInventory;
		}
		else
		{
			this.mLinkedCardInventory = DBCard.mCardInventory_GenericLevelGroups_NoShinies[0];
		}
	}

	public string getName()
	{
		if (this.mBelongTo_Player != null)
		{
			return "Flewfie";
		}
		if (this.mBelongTo_CharacterData != null)
		{
			return this.mBelongTo_CharacterData.getName_NoColor();
		}
		return "Null name";
	}

	public bool isAI()
	{
		return this.mBelongTo_Player == null;
	}

	public bool isCardPlayer1()
	{
		return this == cCardGameManager.mPlayer1;
	}

	public cPlayer getPlayer()
	{
		if (this.mBelongTo_Player == null)
		{
			return null;
		}
		return this.mBelongTo_Player.mLinkedEntity.mControlledByPlayer;
	}

	/// <summary>
	/// Only character-unique inventories carry their own level; any other inventory, or none,
	/// yields 5.
	/// </summary>
	public int getAILevel()
	{
		if (this.mLinkedCardInventory != null && this.mLinkedCardInventory is cCardInventory_CharacterUnique)
		{
			return (this.mLinkedCardInventory as cCardInventory_CharacterUnique).mAILevel;
		}
		return 5;
	}

	public void turnState_SetDisabled()
	{
		this.mTurnState_Current = TURNSTATE_DISABLED;
	}

	public void turnState_SetPickACard()
	{
		this.mTurnState_Current = TURNSTATE_PICKACARD;
	}

	public void turnState_SetPlaceSelectedCard()
	{
		this.mTurnState_Current = TURNSTATE_PLACESELECTEDTHECARD;
	}

	public void turnState_SetDone()
	{
		this.mTurnState_Current = TURNSTATE_DONE;
	}

	public void turnState_SetPickACard_ToTakeFromOpponent()
	{
		this.mTurnState_Current = TURNSTATE_TAKEACARDFROMOPPONENT;
	}

	public void turnState_SetPickACard_ToTakeFromOpponent_Confirm()
	{
		this.mTurnState_Current = TURNSTATE_TAKEACARDFROMOPPONENT_CONFIRM;
	}

	public int turnState_Get()
	{
		return this.mTurnState_Current;
	}

	public bool turnState_isPICKACARD()
	{
		return this.mTurnState_Current == TURNSTATE_PICKACARD;
	}

	public bool turnState_isPLACESELECTEDCARD()
	{
		return this.mTurnState_Current == TURNSTATE_PLACESELECTEDTHECARD;
	}
}
