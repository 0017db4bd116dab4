/*
 * Holds one character's database record together with its per-save state. Each current field with
 * a _NewGameDefault or _Default twin is restored from that twin by resetToEmpty_ForNewGame_. The
 * constructor numbers instances in creation order through DBCharacter.mTotal. The crCard overloads
 * attach a character-unique card inventory and return the same object, so they chain onto
 * construction. updateManual_1000msUniversalTime removes one unit from the revive countdown per
 * call and hands living characters that have a linked entity type to the AI manager. The waypoint
 * follower and skin override are created on demand by their Get and cr methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class cCharacterData
{

    public string mName;
    public string mName_LowerCase;
    public int mIndexInDatabase;

    /// <summary>
    /// Starts at -1 until assigned; isMount compares it with DBCharacter.BASETYPE_MOUNT.
    /// </summary>
    public int mType = -1;
    public int mSubType;

    public bool mDeath_CanBeRevived = false;
    public cMapPosition mMapPosition_Current_;
    public cMapPosition mMapPosition_NewGameDefault;

    public cMapPosition mMapPosition_WanderAroundThisAnchoredPosition;

    public cEntityData mEntityData = null;
    public cEntityType mLinkedEntityType = null;
    public cPOIData mBelongsToRegion;

    public string mDialogueBox_PortraitSpriteName = "";

    /// <summary>
    /// Both relationship values start at 0.5; a new-game reset copies the default into the current
    /// value.
    /// </summary>
    public float mRelationship_WithPlayer_Current = 0.5f;
    public float mRelationship_WithPlayer_NewGameDefault = 0.5f;

    public int mEntityState_Current = 1;
    public int mEntityState_NewGameDefault = 1;

    public float mJustRevived_TimeLeftTillFullyComeToTerms = 0;

    public cSchedule mSchedule = null;
    public bool mSchedule_Ignore = false;
    public bool mSchedule_Ignore_DefaultNewGame = false;
    public int mScheduleState_Current = cSchedule.STATE_NORMAL;
    public int mScheduleState_Default = cSchedule.STATE_NORMAL;

    public cWaypointCurrentlyFollowing mWaypointCurrentlyFollowing = null;

    public cFactionData mFactionOverride = null;

    public cCardInventory_CharacterUnique mCardInventory = null;

    public int mSkinColorIndex = -1;

    /// <summary>
    /// The resolved AI type starts inactive and is restored from its default on a new-game reset.
    /// </summary>
    public int mResolvedAIType = cAIManager.AITYPE_INACTIVE;
    public int mResolvedAIType_DefaultNewGame = cAIManager.AITYPE_INACTIVE;

    public bool mHasSpokenTo_Once = false;

    public cDia mDialogue = null;

    /// <summary>
    /// Stays null unless crSpineHumanNPCSkinOverride assigns it.
    /// </summary>
    public cSpineHelper_HumanNPCSkinOverride mSpineHumanNPCSkinOverride_CanBeNull = null;

    public cSpineHelper_ManualSkin[] mSpineManualSkin_DialogueProfilePic = null;

    public cCharacterNewData mCharacterNewData;


    public cCharacterData()
    {
        // Reads the running total before incrementing it, so the first character built gets index
        // 0, the second gets 1, and indexes follow construction order.
        mIndexInDatabase = DBCharacter.mTotal;
        DBCharacter.mTotal++;
    }


    public void resetToEmpty_ForNewGame_()
    {
        // Calls set on the existing current position instead of replacing the reference, so
        // mMapPosition_Current_ must already be non-null before a new-game reset.
        mMapPosition_Current_.set(mMapPosition_NewGameDefault);
        mEntityState_Current = mEntityState_NewGameDefault;

        // Clearing the countdown makes hasJustBeenRevived report false at the start of a new game.
        mJustRevived_TimeLeftTillFullyComeToTerms = 0;

        mScheduleState_Current = mScheduleState_Default;

        mRelationship_WithPlayer_Current = mRelationship_WithPlayer_NewGameDefault;
        mHasSpokenTo_Once = false;

        mSchedule_Ignore = mSchedule_Ignore_DefaultNewGame;

        mResolvedAIType = mResolvedAIType_DefaultNewGame;

        // Characters that never had crCard called have no card inventory and skip its reset.
        if (mCardInventory != null)
        {
            mCardInventory.resetForNewGame();
        }
    }


    public override string ToString()
    {
        // Returns the formatted name from getName, not the raw mName; getName_NoColor gives the
        // plain string.
        return getName();
    }


    public cSpineHelper_HumanNPCSkinOverride crSpineHumanNPCSkinOverride()
    {
        // Each call replaces any earlier override with a fresh instance, so settings made on a
        // previous one are dropped; callers should keep the returned object.
        mSpineHumanNPCSkinOverride_CanBeNull = new cSpineHelper_HumanNPCSkinOverride();
        return mSpineHumanNPCSkinOverride_CanBeNull;
    }


    public bool isDead()
    {
        // States 2 and 3 both count as dead; every other value, including the default of 1, counts
        // as alive.
        return mEntityState_Current == 2 || mEntityState_Current == 3;
    }

    public bool hasJustBeenRevived()
    {
        // Stays true while the countdown is above zero: a value of 3 reads true for two more ticks
        // and false after the third.
        return (mJustRevived_TimeLeftTillFullyComeToTerms > 0);
    }


    public cWaypointCurrentlyFollowing GetWaypointCurrentlyFollowing(bool createIfNull)
    {
        // Creates the follower only when asked; with createIfNull false the result can be null.
        if (mWaypointCurrentlyFollowing == null && createIfNull)
        {
            mWaypointCurrentlyFollowing = new cWaypointCurrentlyFollowing(this);
        }

        return mWaypointCurrentlyFollowing;
    }


    public string getName()
    {
        return cTextCol.characterName(mName);
    }

    public string getName_NoColor()
    {
        return mName;
    }

    public bool isMount()
    {
        return (mType == DBCharacter.BASETYPE_MOUNT);
    }


    public cSpineHelper_ManualSkin getSpineManualSkin_DialogueProfilePic(int variaitonIn)
    {
        // A null array, a negative index or an index at or past Length all return null instead of
        // throwing.
        if (mSpineManualSkin_DialogueProfilePic != null && variaitonIn >= 0 && variaitonIn < mSpineManualSkin_DialogueProfilePic.Length)
        {
            return mSpineManualSkin_DialogueProfilePic[variaitonIn];
        }

        return null;
    }


    public cCharacterData crCard(int levelOverrideIn, cCardData[] shinyCardIn1)
    {
        // Each crCard overload takes the CARD_SHINY element from every card array passed and
        // stores a new inventory in place of any previous one.
        mCardInventory = new cCardInventory_CharacterUnique(this, levelOverrideIn, shinyCardIn1[CARD_SHINY]);
        return this;
    }

    public cCharacterData crCard(int levelOverrideIn, cCardData[] shinyCardIn1, cCardData[] shinyCardIn2)
    {
        mCardInventory = new cCardInventory_CharacterUnique(this, levelOverrideIn, shinyCardIn1[CARD_SHINY], shinyCardIn2[CARD_SHINY]);
        return this;
    }


    public cCharacterData crCard(cCardData[] shinyCardIn1)
    {
        // Without a level override, the level comes from the card's mBaseLevel.
        mCardInventory = new cCardInventory_CharacterUnique(this, shinyCardIn1[CARD_SHINY].mBaseLevel, shinyCardIn1[CARD_SHINY]);
        return this;
    }

    public cCharacterData crCard(cCardData[] shinyCardIn1, cCardData[] shinyCardIn2)
    {
        // With several cards, the level is taken from the last array's card: shinyCardIn2 here,
        // and shinyCardIn5 in the five-card overload.
        mCardInventory = new cCardInventory_CharacterUnique(this, shinyCardIn2[CARD_SHINY].mBaseLevel, shinyCardIn1[CARD_SHINY], shinyCardIn2[CARD_SHINY]);
        return this;
    }

    public cCharacterData crCard(cCardData[] shinyCardIn1, cCardData[] shinyCardIn2, cCardData[] shinyCardIn3)
    {
        mCardInventory = new cCardInventory_CharacterUnique(this, shinyCardIn3[CARD_SHINY].mBaseLevel, shinyCardIn1[CARD_SHINY], shinyCardIn2[CARD_SHINY], shinyCardIn3[CARD_SHINY]);
        return this;
    }

    public cCharacterData crCard(cCardData[] shinyCardIn1, cCardData[] shinyCardIn2, cCardData[] shinyCardIn3, cCardData[] shinyCardIn4)
    {
        mCardInventory = new cCardInventory_CharacterUnique(this, shinyCardIn4[CARD_SHINY].mBaseLevel, shinyCardIn1[CARD_SHINY], shinyCardIn2[CARD_SHINY], shinyCardIn3[CARD_SHINY], shinyCardIn4[CARD_SHINY]);
        return this;
    }

    public cCharacterData crCard(cCardData[] shinyCardIn1, cCardData[] shinyCardIn2, cCardData[] shinyCardIn3, cCardData[] shinyCardIn4, cCardData[] shinyCardIn5)
    {
        mCardInventory = new cCardInventory_CharacterUnique(this, shinyCardIn5[CARD_SHINY].mBaseLevel, shinyCardIn1[CARD_SHINY], shinyCardIn2[CARD_SHINY], shinyCardIn3[CARD_SHINY], shinyCardIn4[CARD_SHINY], shinyCardIn5[CARD_SHINY]);
        return this;
    }


    /// <summary>
    /// Static index, taken from DBCard.RARITY_NORMAL, that picks one element out of each card array
    /// in the crCard overloads.
    /// </summary>
    static int CARD_SHINY = DBCard.RARITY_NORMAL;


    //-------------------
    //Schedule state:
    //-------------------
    public bool schedule_CheckState(int stateIn)
    {
        // Compared against cSchedule state constants; current and default both start at
        // STATE_NORMAL.
        return (mScheduleState_Current == stateIn);
    }

    public void schedule_SetState(int stateIn)
    {
        mScheduleState_Current = stateIn;
    }


    public void updateManual_1000msUniversalTime()
    {
        // Counts down by one per call and clamps at zero, so 0.4 becomes 0 rather than -0.6, and
        // hasJustBeenRevived then turns false.
        if (mJustRevived_TimeLeftTillFullyComeToTerms > 0)
        {
            mJustRevived_TimeLeftTillFullyComeToTerms -= 1f;
            if (mJustRevived_TimeLeftTillFullyComeToTerms < 0)
            {
                mJustRevived_TimeLeftTillFullyComeToTerms = 0;
            }
        }

        // Only characters backed by an entity type that are not dead get the not-in-scope AI step;
        // dead characters and those without mLinkedEntityType are skipped.
        if (mLinkedEntityType != null && !this.isDead())
        {
            cAIManagerTQ.processAI_CharacterNotInScope_Every1000ms(this);
        }
    }


}
