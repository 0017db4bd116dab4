using UnityEngine;
using System;

//KEEP extra functions global, so that inheriting multiple overlapping classes (like quest slots) only have to store one copy of all the functions in memory
public class cDia : MonoBehaviour
{
	//any given dia needs all this info. Stored per dialog because different dialogs can have different post actions, etc.
	[NonSerialized]public bool mHasFinishedWithCurrentNode;
	/// <summary>
	/// Count of live slots in mActionsToProcess; the array can be longer, and only indices below
	/// this total are read or cleared.
	/// </summary>
	[NonSerialized]public int mActionsToProcess_Total;
	/// <summary>
	/// Grown on demand by the add method: first capacity 3, then grown to total + 5 once full.
	/// </summary>
	[NonSerialized]public cAction[] mActionsToProcess;
	
	//DIALOGUE DATASTRUCTURE===========
	public static cDiaNode mDiaNode_Entry;
	/// <summary>
	/// Tail of the chain being built. getNextNode links new nodes after it, so it must point at the
	/// last added node before any add call.
	/// </summary>
	public static cDiaNode mDiaNode_CurrentConstruct;
	/// <summary>
	/// Set to the entry node by dia_Request once construction is finished.
	/// </summary>
	public static cDiaNode mDiaNode_CurrentPlaying;

	//DIALOGUE ACTORS
	[NonSerialized]public cShopData mShopRelated;

	public cGUIModule_Cutscene mAttachedCutscene;
	[NonSerialized]public cGUIModule_Cutscene mCutsceneOverride;

	//==toggles to shortcut opening dia by unity events (buttons, etc.)
	public bool m_ForceLookForNewInteractionAfter;
	public bool m_HasSpokenTo_TemporaryThisStage;


	/// <summary>
	/// These node fields are static, so every cDia instance shares one construction chain; this
	/// must run before building or the new nodes join the previous dialogue's chain.
	/// </summary>
	protected void reset_AboutToStart() 
	{
		mHasFinishedWithCurrentNode = false;
		// Queued actions are per instance and would otherwise run again at the end of this
		// dialogue.
		actionsToProcess_ResetQueued();

		mDiaNode_Entry = null;
		mDiaNode_CurrentConstruct = null;
		mDiaNode_CurrentPlaying = null;

	}

	public void reset_FromNewGame() 
	{
		actionsToProcess_ResetQueued();
	}
	

	//================================================ get dialog data - mostly for strings====================
	//most of these functions are typically hard-coded into particular npc types in the inheritance chain because they don't need to keep checking "does this type of quest achievement from this chain need this extra-short name"
	protected string currency()
	{		
		// Used to drop the currency name into dialogue strings.
		return DBItem.mCurrencyItemData.getName();		
	}
	
	protected string currency(long quantityIn)
	{		
		return DBItem.mCurrencyItemData.getName_WithQuantity(quantityIn);		
	}

	protected string playerName()
	{
		// Falls back to placeholder text so string building never fails when there is no player
		// source.
		if (cDialogueManager.mSource_PlayerEntity != null)
			return cDialogueManager.mSource_PlayerEntity.getName_CharacterNameIfPossible();
		return "PLAYER NAME";
	}

	protected string continentName()
	{
		return cLanguage.CONTINENT_NAME.mNameWithColor;		
	}
	
	protected string continentNameCaspartia()
	{		
		return cLanguage.CONTINENT_NAME_CASPARTIA.mNameWithColor;
	}

	protected string characterName()
	{
		if(cDialogueManager.mSource_TalkingToCharacter != null)
		   return cDialogueManager.mSource_TalkingToCharacter.getName();
		return "NULL NAME";
	}


	//================================================ REQUESTED BY DIA CONSTRUCT - moved over from dialog manager, so we can just inherit the class chain without anything specific... it gets messy*************
	// all this stuff is kinda messy, need some fancy kind of thing that gets nicer lines of code ;/

    //================================================ API FOR SPECIFIC NPCs===============
    /* - this is because some dialogues are reusable across multiple different scenarios it seems works better to just override these and not even bother inheriting rather than make more dialog chains if I want to define it specifically
    * also lets you avoid the left right logic business cause i can just directly inherit from a general chain like
    * dia_Interaction_Luin : cDia_Chain_Interaction*/    
    public virtual bool autoOpenDialogueAfterCardGameFinished() { return false; }

    /* - functions to check against conditions. I think it's better to put npc/player logic in here rather than dialog manager since its *more* a property of specific dialog chains than then mgr itself.
    //THE NULL CHECK NEEDS TO BE THE ARG FIRST! otherwise can get call target errors, even if it shouldn't robustify it without that dependency order
    */    
    public cEntity getAttachedEntity()
    {
        // Walks up from this object through its parents, so a dialogue on a child object still
        // finds the entity above it; returns null if none is found.
        Transform t = transform;
        while (t != null)
        {
            cEntity ce = t.GetComponent<cEntity>();
            if (ce != null)
                return ce;
            t = t.parent;
        }
        return null;
    }

    //GENERAL CHARACTER STUFF ~=================================================
    public bool character_HasJustBeenRevived()
    {
        // Each check below tests the talking character for null first, so it returns false rather
        // than throwing when no character is set.
        return cDialogueManager.mSource_TalkingToCharacter != null &&
               cDialogueManager.mSource_TalkingToCharacter.hasJustBeenRevived();
    }

    public bool character_SpokenToAlready()
    {
        return cDialogueManager.mSource_TalkingToCharacter != null &&
               cDialogueManager.mSource_TalkingToCharacter.mHasSpokenTo_Once;
    }

    //RELATIONSHIP  ~============================================================
    public bool character_Relationship_LessThan(float valIn)
    {
        return cDialogueManager.mSource_TalkingToCharacter != null &&
               cDialogueManager.mSource_TalkingToCharacter.mRelationship_WithPlayer_Current < valIn;
    }

    //ATH HOME / WORK / LEISURE / WALKING
    public bool character_IsAtWork()
    {
        return cDialogueManager.mSource_TalkingToCharacter != null &&
               cDialogueManager.mSource_TalkingToCharacter.mScheduleState_Current == cSchedule.STATE_ATWORK;
    }

    public bool character_IsAtHome()
    {
        return cDialogueManager.mSource_TalkingToCharacter != null &&
               cDialogueManager.mSource_TalkingToCharacter.mScheduleState_Current == cSchedule.STATE_ATHOME;
    }

    public bool character_IsAtLeisure()
    {
        return cDialogueManager.mSource_TalkingToCharacter != null &&
               cDialogueManager.mSource_TalkingToCharacter.mScheduleState_Current == cSchedule.STATE_ATLEISURE;
    }

    public bool character_IsWalking_InGeneral()
    {
        // Counts generic waypoint walking as walking, along with the three schedule trips.
        return cDialogueManager.mSource_TalkingToCharacter != null &&
               (cDialogueManager.mSource_TalkingToCharacter.mScheduleState_Current == cSchedule.STATE_WALKING_WAYPOINT_TOWARDS_HOME ||
                cDialogueManager.mSource_TalkingToCharacter.mScheduleState_Current == cSchedule.STATE_WALKING_WAYPOINT_TOWARDS_WORK ||
                cDialogueManager.mSource_TalkingToCharacter.mScheduleState_Current == cSchedule.STATE_WALKING_WAYPOINT_TOWARDS_LEISURE ||
                cDialogueManager.mSource_TalkingToCharacter.mScheduleState_Current == cSchedule.STATE_WALKING_WAYPOINT_GENERIC
               );
    }

    public bool character_IsWalking_ToHome()
    {
        return cDialogueManager.mSource_TalkingToCharacter != null &&
               cDialogueManager.mSource_TalkingToCharacter.mScheduleState_Current ==
               cSchedule.STATE_WALKING_WAYPOINT_TOWARDS_HOME;
    }

    public bool character_IsWalking_ToWork()
    {
        return cDialogueManager.mSource_TalkingToCharacter != null &&
               cDialogueManager.mSource_TalkingToCharacter.mScheduleState_Current ==
               cSchedule.STATE_WALKING_WAYPOINT_TOWARDS_WORK;
    }

    public bool character_IsWalking_ToLeisure()
    {
        return cDialogueManager.mSource_TalkingToCharacter != null &&
               cDialogueManager.mSource_TalkingToCharacter.mScheduleState_Current ==
               cSchedule.STATE_WALKING_WAYPOINT_TOWARDS_LEISURE;
    }

    //CREATURES
    public bool creature_HasOneInPartyAndAlive()
    {
        cPlayerData pd = cDialogueManager.mSource_PlayerEntity != null ? cDialogueManager.mSource_PlayerEntity.mPlayerData : null;
        // Returns false with no player data or an empty party; only an active, not-dead member
        // counts as true.
        if (pd == null || pd.mCreatureParty_EntityList_Total < 1)
            return false;

        cEntity ce = null;
        for (int i = 0; i < pd.mCreatureParty_EntityList_Total; i++)
        {
            ce = pd.mCreatureParty_EntityList[i];
            if (ce != null && ce.mIsActive && ce.mIsDead == false)
                return true;
        }

        //otherwise
        return false;
    }

    //FASTTRAVEL
    public bool fastTravel_HasMoreThanOneLocaitonBeenDiscovered()
    {
        return DBPOI.fastTravel_HasMoreThanOneLocaitonBeenDiscovered();
    }	

	// ITEM
	protected bool item_HasGot_ItemData( cItemData itemDataIn, long quantityIn = 1)
	{		
		// Returns false when there is no player or no inventory; the default quantity of 1 means
		// "has at least one".
		return 
			cDialogueManager.mSource_PlayerEntity != null && 
			cDialogueManager.mSource_PlayerEntity.mInventory != null && 
			cDialogueManager.mSource_PlayerEntity.mInventory.hasItem(itemDataIn, quantityIn);
	}

	protected bool item_HasGot( DBItemTQ.item itemEnum, long quantityIn = 1 )
	{		
		return 
			cDialogueManager.mSource_PlayerEntity != null && 
			cDialogueManager.mSource_PlayerEntity.mInventory != null && 
			cDialogueManager.mSource_PlayerEntity.mInventory.hasItem(itemEnum, quantityIn);
	}
	
	// SKILL
	protected bool skillCheck(cSkillData skillIn, int levelCheckIn)
	{		
		return
			cDialogueManager.mSource_PlayerEntity != null && 
			cDialogueManager.mSource_PlayerEntity.mPlayerData != null &&
			cDialogueManager.mSource_PlayerEntity.mPlayerData.mSkill[skillIn.mIndexInDatabase].mLevel >= levelCheckIn;

	}

	// SWITCH
	protected bool switchCheck(int switchIndexIn)
	{		
		// Reads a global switch, so it does not depend on who is being spoken to.
		return DBSwitch.getIndex( switchIndexIn ).mIsActive;
	}

	// CARDS
	protected bool card_HasBeaten( cCharacterData characterIn )
	{
		if (characterIn.mCardInventory == null)
		{
			// Logs and returns false rather than throwing when the character has no card
			// inventory.
			cUtil.log( cTextCol.red("ERROR! Checking if beaten character " + characterIn.getName() + " but they don't have a card inventory!") );
			return false;
		}
		return characterIn.mCardInventory.mHasBeenBeaten;
	}

	//NOTE! If you need an "OR" condition like has some cards then should be checking more than one character, you'll need to do it this way and break down the conditions yourself
	protected bool card_HasBeaten( cPOIData placeIn, cCharacterData exceptCharacterIn = null )
	{
		//find all cards with that associated place and if beaten
		//if any of them are false, return false
		for (int c = 0; c < DBCharacter.mTotal; c++)
		{
			cCharacterData cData = DBCharacter.mData[c];
			if (cData == exceptCharacterIn)
				continue;
			if (cData.mCardInventory != null && cData.mBelongsToRegion == placeIn && cData.mCardInventory.mHasBeenBeaten == false)
				return false;
		}

		//if false not returned up to this point, all must be true
		return true;
	}
	
	protected bool card_HasPlayerGotShinyCards( int totalShiniesIn )
	{
		cCardInventory_Player ci = null;
		// The null checks are on the dialogue source, but the inventory is read from the main
		// player's controlled entity.
		if (cDialogueManager.mSource_PlayerEntity != null && cDialogueManager.mSource_PlayerEntity.mPlayerData != null)
			ci = cPlayer.getMainPlayer().mCurrentlyControllingEntity.mPlayerData.mCardInventory__;
		
		if (ci == null)
			return false;
		
		int totalCardsFound = 0;
		// Counts card kinds with a quantity above zero, not the number of copies. For example,
		// quantities {2,0,1} give 2.
		for (int i = 0; i < DBCard.mTotal; i++)
		{
			if (ci.mCardQuantities[i] > 0)
				totalCardsFound++;
		}
		return totalCardsFound >= totalShiniesIn;
	}

	protected bool card_HasPlayerGotShinyCards( int totalShiniesIn, out int totalFound )
	{
		cCardInventory_Player ci = null;
		if (cDialogueManager.mSource_PlayerEntity != null && cDialogueManager.mSource_PlayerEntity.mPlayerData != null)
			ci = cPlayer.getMainPlayer().mCurrentlyControllingEntity.mPlayerData.mCardInventory__;
		
		// Set before the null return so the out value is always assigned.
		totalFound = 0;
		if (ci == null)
			return false;
		
		int totalCardsFound = 0;
		for (int i = 0; i < DBCard.mTotal; i++)
		{
			if (ci.mCardQuantities[i] > 0)
				totalCardsFound++;
		}
		totalFound = totalCardsFound;
		return totalCardsFound >= totalShiniesIn;
	}

	
	protected bool card_HasWonOverXGames(int totalWinIn, out int numberHasWon)
	{
		cCardInventory_Player ci = null;
		if (cDialogueManager.mSource_PlayerEntity != null && cDialogueManager.mSource_PlayerEntity.mPlayerData != null)
			ci = cPlayer.getMainPlayer().mCurrentlyControllingEntity.mPlayerData.mCardInventory__;
		
		// Zeroed before the early return so callers always get a defined win count.
		numberHasWon = 0;
		if (ci == null)
			return false;
				  
		numberHasWon = ci.mStat_TotalGamesWon;
		return ci.mStat_TotalGamesWon >= totalWinIn;
	}

	//================================================ ADD dia nodes

	//PRIVATE - used by functions below and anywhere
	private cDiaNode getNextNode()
	{
		// The first node becomes the entry. Later nodes are linked after the current construct,
		// which the caller then moves forward.
		if (mDiaNode_Entry == null)
		{
			mDiaNode_Entry = new cDiaNode();
			return mDiaNode_Entry;
		}
		else	
		{
			mDiaNode_CurrentConstruct.mDiaNode_Next = new cDiaNode();
			return mDiaNode_CurrentConstruct.mDiaNode_Next;
		}
	}

	/// <summary>
	/// Every add overload appends one node to the chain and returns it, so chained setters like
	/// SetSFX act on that new node.
	/// </summary>
	protected cDiaNode add(string textIn)
	{
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.setData(ref textIn);		
		return mDiaNode_CurrentConstruct;
	}

	protected cDiaNode add(cCameraExtraFollowTarget_DuringDialogue camLookAt, string textIn)
	{
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.setData(ref textIn);
		mDiaNode_CurrentConstruct.m_LookAtCamTarget = camLookAt;
		return mDiaNode_CurrentConstruct;
	}
	
	protected cDiaNode add(cCharacterData speaker_OverrideCharacter, string textIn)
	{
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.setData(ref textIn, false, speaker_OverrideCharacter);
		return mDiaNode_CurrentConstruct;
	}

	protected cDiaNode add(cCameraExtraFollowTarget_DuringDialogue camLookAt, cCharacterData speaker_OverrideCharacter, string textIn)
	{
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.setData(ref textIn, false, speaker_OverrideCharacter);
		mDiaNode_CurrentConstruct.m_LookAtCamTarget = camLookAt;
		return mDiaNode_CurrentConstruct;
	}

	protected cDiaNode addAnon(cCharacterData speaker_OverrideCharacter, bool showName, bool showProfilePic, string textIn)
	{
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.setData(ref textIn, false, speaker_OverrideCharacter);
		mDiaNode_CurrentConstruct.m_ShowName = showName;
		mDiaNode_CurrentConstruct.m_ShowProfilePic = showProfilePic;
		return mDiaNode_CurrentConstruct;
	}

	protected cDiaNode add(cCharacterData speaker_OverrideCharacter, int portraitVariationIn, string textIn)
	{
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.setData(ref textIn, false, speaker_OverrideCharacter);
		mDiaNode_CurrentConstruct.mPortraitVariation = portraitVariationIn;
		return mDiaNode_CurrentConstruct;
	}

	protected cDiaNode addPlayer(string textIn)
	{
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.setData(ref textIn, true);
		return mDiaNode_CurrentConstruct;
	}

	
	protected cDiaNode addPlayer(cCameraExtraFollowTarget_DuringDialogue lookAt, string textIn)
	{
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.setData(ref textIn, true);
		mDiaNode_CurrentConstruct.m_LookAtCamTarget = lookAt;
		return mDiaNode_CurrentConstruct;
	}

	protected cDiaNode addNarrate(string textIn)
	{
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.setData(ref textIn);
		mDiaNode_CurrentConstruct.mType = cDiaNode.TYPE_NARRATE;
		mDiaNode_CurrentConstruct.mSpeaker_IsNarration = true;
		return mDiaNode_CurrentConstruct;
	}

	protected cDiaNode addNarrate(cCameraExtraFollowTarget_DuringDialogue lookAt, string textIn)
	{
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.setData(ref textIn);
		mDiaNode_CurrentConstruct.mType = cDiaNode.TYPE_NARRATE;
		mDiaNode_CurrentConstruct.mSpeaker_IsNarration = true;
		mDiaNode_CurrentConstruct.m_LookAtCamTarget = lookAt;
		return mDiaNode_CurrentConstruct;
	}

	protected cDiaNode addCompanion(string textIn)
	{
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.setData(ref textIn);
		mDiaNode_CurrentConstruct.mSpeaker_IsCompanion = true;
		return mDiaNode_CurrentConstruct;
	}

	protected cDiaNode addDiaConstructFunction(cDiaNode.Delegate_DiaConstructionFunction functionIn)
	{
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.setData_DiaConstructionFunction(functionIn);
		return mDiaNode_CurrentConstruct;
	}

	//triggering banks is for doing character choice stuff that is more efficent as changed than repeatedly queried sort of things - pretty much only used in universal banks at the moment
	protected cDiaNode addBank()
	{
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.mType = cDiaNode.TYPE_BANK;
		return mDiaNode_CurrentConstruct;
	}

	//used for during dialogues, to cancel the box and relinquish control back into the game, without a choice opening up forcing the player to see more text
	protected cDiaNode processActionsSoFar()
	{
		//DONT NEED TEXT!, we just jump off this
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.mType = cDiaNode.TYPE_PROCESSACTIONSSOFAR;
		return mDiaNode_CurrentConstruct;	
	}

	//used for during dialogues, to cancel the box and relinquish control back into the game, without a choice opening up forcing the player to see more text
	protected cDiaNode hideDialogueBox(bool hidePortraitsToo = false, bool fadeCutsceneCanvasFader = false)
	{
		//DONT NEED TEXT!, we just jump off this
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.mType = cDiaNode.TYPE_HIDEDIALOGUEBOX;
		mDiaNode_CurrentConstruct.mHideDialogueBox_HidePortraitToo = hidePortraitsToo;
		mDiaNode_CurrentConstruct.mHideDialogueBox_FadeCutsceneCanvasFaderToo = fadeCutsceneCanvasFader;
		return mDiaNode_CurrentConstruct;
	}

	
	//used for waiting (seconds, so 1 means 1 second) before moving on through while dialogue box is hidden
	protected cDiaNode wait(float durationSecondsIn, bool unPauseToAllowCertainStuff = false)
	{
		//DONT NEED TEXT!, we just jump off this node when encountered
		
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.mType = cDiaNode.TYPE_WAIT;
		mDiaNode_CurrentConstruct.mWaitTime = durationSecondsIn;
		mDiaNode_CurrentConstruct.mWaitTime_UnpauseToAllowStuff = unPauseToAllowCertainStuff;//VERY hack. use this for force waits, so that we can allow some stuff to work like waiting for a building to climb off your view, etc.;
		return mDiaNode_CurrentConstruct;
	}

	//used for processing a general events based on key word. THIS IS BEST to use if need to shortcut and control from outside scattering logic accross scripts - reduced isolation and potential coupling issues if messy, but its a little hacky
	protected cDiaNode addCutsceneEvent(ref string cutsceneNameIn)
	{
		//DONT NEED TEXT!, we just jump off this node when encountered
		
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.mType = cDiaNode.TYPE_CUTSCENE_EVENT;
		mDiaNode_CurrentConstruct.mText = cutsceneNameIn;
		return mDiaNode_CurrentConstruct;
	}

	//referencing ATTACHED cutscene module, but its a cleaner way of using a module, instead of exposing the string to code. Still need a keystring, but can have many from a classgroup class
	protected cDiaNode addCutsceneEvent_Attached(cGUIModule_Cutscene cs = null)
	{
		//DONT NEED TEXT!, we just jump off this node when encountered		
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.mType = cDiaNode.TYPE_CUTSCENE_EVENT_ATTACHED;
		// The override is stored on the dialogue itself, not on the node, so a later
		// attached-cutscene node replaces the earlier choice. With no argument it uses the
		// inspector-assigned module.
		mCutsceneOverride = cs != null ? cs : this.mAttachedCutscene ;		
		return mDiaNode_CurrentConstruct;
	}

	//used for processing a scriptableAction so it can be done independently of the animation module system
	protected cDiaNode addProcessScriptableAction_Attached()
	{
		//DONT NEED TEXT!, we just jump off this node when encountered		
		mDiaNode_CurrentConstruct = getNextNode();
		mDiaNode_CurrentConstruct.mType = cDiaNode.TYPE_SCRIPTABLEACTION_ATTACHED;
		return mDiaNode_CurrentConstruct;
	}

	//================================================ choices - text display + buttons to press + custom props per choice
	//these basically loop back into a previous dia node to apply more choice boxes before other stuff
	protected cDiaNode choice_Setup(out cDiaNode outDiaNode, string textIn, bool speaker_IsPlayer = false, cCharacterData speaker_OverrideCharacter = null, int portaitVariationIn = 0)
	{
		// Does the same appending as getNextNode, but also returns the node through out so choices
		// can be attached to it later.
		if (mDiaNode_Entry == null)
		{
			mDiaNode_Entry = new cDiaNode();
			mDiaNode_CurrentConstruct = mDiaNode_Entry;
		}
		else
		{
			mDiaNode_CurrentConstruct.mDiaNode_Next = new cDiaNode();
			mDiaNode_CurrentConstruct = mDiaNode_CurrentConstruct.mDiaNode_Next;
		}				
		mDiaNode_CurrentConstruct.setData(ref textIn, speaker_IsPlayer, speaker_OverrideCharacter, cDiaNode.TYPE_CHOICE);		
		mDiaNode_CurrentConstruct.mPortraitVariation = portaitVariationIn;
		outDiaNode = mDiaNode_CurrentConstruct;

		return mDiaNode_CurrentConstruct;
	}
	
	protected cDiaNode addChoice(cDiaNode choiceDiaNodeIn, string textIn)
	{		
		// Choice children hang off the choice node rather than the main chain. The construct
		// pointer now sits on the child, so the next add links after that child.
		mDiaNode_CurrentConstruct = choiceDiaNodeIn.createChoiceChild();
		mDiaNode_CurrentConstruct.setData(ref textIn);

		return mDiaNode_CurrentConstruct;
	}
		
	protected cDiaNode addChoice_Shop(cDiaNode choiceDiaNodeIn, cShopData shopDataIn, string textOverride = null)
	{
		// An empty or null label falls back to the default shop text.
		if (string.IsNullOrEmpty(textOverride))
			textOverride = "[Shop] - Buy/Sell";

		mDiaNode_CurrentConstruct = choiceDiaNodeIn.createChoiceChild();
		mDiaNode_CurrentConstruct.setData_Shop(ref textOverride, shopDataIn);
		return mDiaNode_CurrentConstruct;
	}
	
	//================================================misc
	public void actionsToProcess_ResetQueued()
	{
		// Nulls out the used slots so actions are not kept alive, and keeps the array to reuse
		// later.
		for (int i = 0; i < mActionsToProcess_Total; i++)
			mActionsToProcess[i] = null;
        this.mActionsToProcess_Total = 0;
	}

    public void actionsToProcess_AddQueued_DONTUSETHISFROMDIALOGUECONSTRUCT(cAction a)
    {
        if (a == null)
            return;

        //handle ze array
        if (mActionsToProcess == null)
            mActionsToProcess = new cAction[3];
        // Resizes when full: a capacity of 3 at total 3 becomes 8.
        if (mActionsToProcess_Total >= mActionsToProcess.Length)
            System.Array.Resize(ref mActionsToProcess, mActionsToProcess_Total + 5);

        mActionsToProcess[mActionsToProcess_Total] = a;
        mActionsToProcess_Total++;
        cUtil.log("Dialogue - action added, new total=" + mActionsToProcess_Total);
    }

    public void actionsToProcess_ApplyAllQueuedActions()
    {
        cUtil.log("Dialogue - processing all actions, total=" + mActionsToProcess_Total);
        // This does not clear the queue afterwards; the queue is cleared only through reset.
        for (int i = 0; i < mActionsToProcess_Total; i++)
        {
            //do it
            cActionManager.processAction( mActionsToProcess[i], cDialogueManager.mSource_PlayerEntity, cDialogueManager.mSource_Player, null, 1f, cDialogueManager.mSource_PlayerEntity, null, null);
        }
    }
	
	
	//======================== API API API API ===================
	public virtual void dia_Request()
	{
		// The order matters: reset clears the shared chain, construction rebuilds it, and playback
		// then starts from the entry.
		reset_AboutToStart();
		diaConstruct_Entry();
		mDiaNode_CurrentPlaying = mDiaNode_Entry;
	}

	protected virtual void diaConstruct_Entry()
	{
		//do stuff in here UNLESS you need player input choice selection until a certain point
	}

	//This allows for triggering other dialogue request hijacking (like is used to start quest interaction when winning cards with an npc) which must complete before outputting regular non-card game dialogue
	//Override in derived dialogue classes
	public virtual bool cardGame_DoDialogueBeforeGeneric_ReturnTrueToPreventGenericDialogue()
	{ 
		return false; 
	}

}
