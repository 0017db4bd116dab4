/*
 * Holds the game's achievement list and the rules that grant each achievement. The enum, the
 * static achievement fields and the registration calls in loadDatabase list the same fifty
 * achievements in the same order. Game events come in through the notify_ methods. Each one checks
 * a running count or the game state, skips any achievement already flagged for this session, and
 * passes an earned one to processAchievement. The kill counters and the saved flags are written by
 * toSaveString and read back by parseFromSaveString in one fixed order, and
 * resetToEmpty_ForNewGame clears the counters when a new game starts.
 */
using UnityEngine;
using System.IO;

public class DBAchievementTQ : DBAchievement
{
	/// <summary>
	/// NONE takes value 0, so the named achievements run from 1 to 50 in the same order as the
	/// static fields and the registration calls.
	/// </summary>
	public enum enumAch
	{
		NONE = 0,
		aOpenChest,
		aRescueBundrop,
		aCompleteFirstLevel,
		aChangeOutfit,
		aDestroyARift,
		aQuest_RescueTinka,
		aQuest_Candy_BunnBunnCake,
		aQuest_Candy_Soda,
		aQuest_Abando_Soup,
		aQuest_Towers_Clock,
		aQuest_Towers_SnailPotion,
		aQuest_Crystal_Friend,
		aQuest_Crystal_PinkaPanda,
		aBoss_1_1,
		aBoss_1_2,
		aBoss_1_3,
		aBoss_2_1,
		aBoss_2_2,
		aBoss_2_3,
		aBoss_3_1,
		aBoss_3_2,
		aBoss_3_3,
		aBoss_3_4,
		aBoss_4_1,
		aBoss_4_2,
		aBoss_4_3,
		aBoss_5_1,
		aBoss_5_2,
		aBoss_5_3,
		aBoss_5_4,
		aUnlockAllItems,
		a100Complete_World_1,
		a100Complete_World_2,
		a100Complete_World_3,
		a100Complete_World_4,
		a100Complete_World_5,
		aFyued_WinAGame, 
		aFyued_BeatAGlop,
		aFyued_CollectAllCards,
		aFyued_BeatEveryone,
		aDefeat_100Mobs,
		aDefeat_500Mobs,
		aDefeat_1000Mobs,
        aDefeat_BossWithoutTakingDamage,
        aReachLevel25,
		aReachLevel50,
		aCompleteGame_Easy,
		aCompleteGame_Normal,
		aCompleteGame_Hard,
        aCompleteLevelWithoutHealing
	}
	/// <summary>
	/// Running totals kept across the whole game; resetToEmpty_ForNewGame clears them and they are
	/// saved just before the achievement flags.
	/// </summary>
	public static int mAchievementStat_TotalEnemiesKilled = 0;
	public static int mAchievementStat_TotalDragonsKilled = 0;
	public static int mAchievementStat_TotalValchistKilled = 0;
	/// <summary>
	/// Used only in the early return of notify_EnemyKilled, to stop the kill counter from growing
	/// without limit.
	/// </summary>
	private const int TOTALENEMIESKILLEDMAX = 10005;


	/// <summary>
	/// One shared record per achievement. The notify_ methods read its session and saved flags to
	/// avoid granting the same achievement twice.
	/// </summary>
	public static cAchievementData aOpenChest = new cAchievementData();
	public static cAchievementData aRescueBundrop = new cAchievementData();
	public static cAchievementData aCompleteFirstLevel = new cAchievementData();
	public static cAchievementData aChangeOutfit = new cAchievementData();
	public static cAchievementData aDestroyARift = new cAchievementData();
	public static cAchievementData aQuest_RescueTinka = new cAchievementData();
	public static cAchievementData aQuest_Candy_BunnBunnCake = new cAchievementData();
	public static cAchievementData aQuest_Candy_Soda = new cAchievementData();
	public static cAchievementData aQuest_Abando_Soup = new cAchievementData();
	public static cAchievementData aQuest_Towers_Clock = new cAchievementData();
	public static cAchievementData aQuest_Towers_SnailPotion = new cAchievementData();
	public static cAchievementData aQuest_Crystal_Friend = new cAchievementData();
	public static cAchievementData aQuest_Crystal_PinkaPanda = new cAchievementData();

	public static cAchievementData aBoss_1_1 = new cAchievementData();
	public static cAchievementData aBoss_1_2 = new cAchievementData();
	public static cAchievementData aBoss_1_3 = new cAchievementData();
	public static cAchievementData aBoss_2_1 = new cAchievementData();
	public static cAchievementData aBoss_2_2 = new cAchievementData();
	public static cAchievementData aBoss_2_3 = new cAchievementData();
	public static cAchievementData aBoss_3_1 = new cAchievementData();
	public static cAchievementData aBoss_3_2 = new cAchievementData();
	public static cAchievementData aBoss_3_3 = new cAchievementData();
	public static cAchievementData aBoss_3_4 = new cAchievementData();
	public static cAchievementData aBoss_4_1 = new cAchievementData();
	public static cAchievementData aBoss_4_2 = new cAchievementData();
	public static cAchievementData aBoss_4_3 = new cAchievementData();
	public static cAchievementData aBoss_5_1 = new cAchievementData();
	public static cAchievementData aBoss_5_2 = new cAchievementData();
	public static cAchievementData aBoss_5_3 = new cAchievementData();
	public static cAchievementData aBoss_5_4 = new cAchievementData();

	public static cAchievementData aUnlockAllItems = new cAchievementData();
	public static cAchievementData a100Complete_World_1 = new cAchievementData();
	public static cAchievementData a100Complete_World_2 = new cAchievementData();
	public static cAchievementData a100Complete_World_3 = new cAchievementData();
	public static cAchievementData a100Complete_World_4 = new cAchievementData();
	public static cAchievementData a100Complete_World_5 = new cAchievementData();
	public static cAchievementData aFyued_WinAGame = new cAchievementData();
	public static cAchievementData aFyued_BeatAGlop = new cAchievementData();
	public static cAchievementData aFyued_CollectAllCards = new cAchievementData();
	public static cAchievementData aFyued_BeatEveryone = new cAchievementData();
	public static cAchievementData aDefeat_100Mobs = new cAchievementData();
	public static cAchievementData aDefeat_500Mobs = new cAchievementData();
	public static cAchievementData aDefeat_1000Mobs = new cAchievementData();
    public static cAchievementData aDefeat_BossWithoutTakingDamage = new cAchievementData();
	public static cAchievementData aReachLevel25 = new cAchievementData();
	public static cAchievementData aReachLevel50 = new cAchievementData();
	public static cAchievementData aCompleteGame_Easy = new cAchievementData();
	public static cAchievementData aCompleteGame_Normal = new cAchievementData();
	public static cAchievementData aCompleteGame_Hard = new cAchievementData();
	public static cAchievementData aCompleteLevelWithoutHealing = new cAchievementData();

	/// <summary>
	/// Typed handle to the live instance, so callers can reach this subclass without casting the
	/// base mInstance.
	/// </summary>
	public static DBAchievementTQ mSpecificClassInstance = null;

	/// <summary>
	/// Each construction replaces both static handles, so the most recently built database is the
	/// one the statics point to.
	/// </summary>
	public DBAchievementTQ() : base()
	{
		mInstance = this;
		mSpecificClassInstance = this;
	}
	
	override public void loadDatabase()
	{
		// Sized for 60 entries, while 50 achievements are registered below.
		setArraySize( 60 );
		
		cr( ref aOpenChest, 1, "googlePlayID");
		cr( ref aRescueBundrop, 1, "googlePlayID");
		cr( ref aCompleteFirstLevel, 1, "googlePlayID");
		cr( ref aChangeOutfit, 1, "googlePlayID");
		cr( ref aDestroyARift, 1, "googlePlayID");
		cr( ref aQuest_RescueTinka, 1, "googlePlayID");
		cr( ref aQuest_Candy_BunnBunnCake, 1, "googlePlayID");
		cr( ref aQuest_Candy_Soda, 1, "googlePlayID");
		cr( ref aQuest_Abando_Soup, 1, "googlePlayID");
		cr( ref aQuest_Towers_Clock, 1, "googlePlayID");
		cr( ref aQuest_Towers_SnailPotion, 1, "googlePlayID");
		cr( ref aQuest_Crystal_Friend, 1, "googlePlayID");
		cr( ref aQuest_Crystal_PinkaPanda, 1, "googlePlayID");
		
		cr( ref aBoss_1_1, 1, "googlePlayID");
		cr( ref aBoss_1_2, 1, "googlePlayID");
		cr( ref aBoss_1_3, 1, "googlePlayID");
		cr( ref aBoss_2_1, 1, "googlePlayID");
		cr( ref aBoss_2_2, 1, "googlePlayID");
		cr( ref aBoss_2_3, 1, "googlePlayID");
		cr( ref aBoss_3_1, 1, "googlePlayID");
		cr( ref aBoss_3_2, 1, "googlePlayID");
		cr( ref aBoss_3_3, 1, "googlePlayID");
		cr( ref aBoss_3_4, 1, "googlePlayID");
		cr( ref aBoss_4_1, 1, "googlePlayID");
		cr( ref aBoss_4_2, 1, "googlePlayID");
		cr( ref aBoss_4_3, 1, "googlePlayID");
		cr( ref aBoss_5_1, 1, "googlePlayID");
		cr( ref aBoss_5_2, 1, "googlePlayID");
		cr( ref aBoss_5_3, 1, "googlePlayID");
		cr( ref aBoss_5_4, 1, "googlePlayID");
		
		cr( ref aUnlockAllItems, 1, "googlePlayID");
		cr( ref a100Complete_World_1, 1, "googlePlayID");
		cr( ref a100Complete_World_2, 1, "googlePlayID");
		cr( ref a100Complete_World_3, 1, "googlePlayID");
		cr( ref a100Complete_World_4, 1, "googlePlayID");
		cr( ref a100Complete_World_5, 1, "googlePlayID");
		cr( ref aFyued_WinAGame, 1, "googlePlayID");
		cr( ref aFyued_BeatAGlop, 1, "googlePlayID");
		cr( ref aFyued_CollectAllCards, 1, "googlePlayID");
		cr( ref aFyued_BeatEveryone, 1, "googlePlayID");
		cr( ref aDefeat_100Mobs, 100, "googlePlayID");
		cr( ref aDefeat_500Mobs, 500, "googlePlayID");
		cr( ref aDefeat_1000Mobs, 1000, "googlePlayID");
		cr( ref aDefeat_BossWithoutTakingDamage, 1, "googlePlayID");
		cr( ref aReachLevel25, 25, "googlePlayID");
		cr( ref aReachLevel50, 50, "googlePlayID");
		cr( ref aCompleteGame_Easy, 1, "googlePlayID");
		cr( ref aCompleteGame_Normal, 1, "googlePlayID");
		cr( ref aCompleteGame_Hard, 1, "googlePlayID");
		cr( ref aCompleteLevelWithoutHealing, 1, "googlePlayID");

		cUtil.log( "Database achievement TQ loaded! Total=" + mTotal );
	}
	
	override public void resetToEmpty_ForNewGame()
	{
		// The base reset runs first, then the three counters this subclass adds are cleared.
		base.resetToEmpty_ForNewGame();
		mAchievementStat_TotalEnemiesKilled = 0;
		mAchievementStat_TotalDragonsKilled = 0;
		mAchievementStat_TotalValchistKilled = 0;
	}

	/// <summary>
	/// Counts one kill per call. At most one kill achievement is processed per call, because each
	/// branch returns after firing.
	/// </summary>
	override public void notify_EnemyKilled( cEntity entityIn, cEntity killerEntityIn = null )
	{
		// Stops counting once the total has reached TOTALENEMIESKILLEDMAX and none of the three
		// kill achievements is flagged as achieved this session.
		if( mAchievementStat_TotalEnemiesKilled >= TOTALENEMIESKILLEDMAX && aDefeat_100Mobs.mHasBeenAchieved_ThisSession == false && aDefeat_500Mobs.mHasBeenAchieved_ThisSession == false && aDefeat_1000Mobs.mHasBeenAchieved_ThisSession == false )
			return;
		
		mAchievementStat_TotalEnemiesKilled++;
		// The thresholds are checked from smallest to largest. For example, if the count reaches
		// 600 with nothing yet flagged, that kill fires only the 100 achievement; the next kill,
		// at 601, fires the 500 one.
		if( aDefeat_100Mobs.mHasBeenAchieved_ThisSession == false && mAchievementStat_TotalEnemiesKilled >= aDefeat_100Mobs.mRequirementInt )
		{
			processAchievement( aDefeat_100Mobs );
			return;
		}
		
		if( aDefeat_500Mobs.mHasBeenAchieved_ThisSession == false && mAchievementStat_TotalEnemiesKilled >= aDefeat_500Mobs.mRequirementInt )
		{
			processAchievement( aDefeat_500Mobs );
			return;
		}
		
		if( aDefeat_1000Mobs.mHasBeenAchieved_ThisSession == false && mAchievementStat_TotalEnemiesKilled >= aDefeat_1000Mobs.mRequirementInt )
		{
			processAchievement( aDefeat_1000Mobs );
			return;
		}
	}
	
	public static void notify_CompanionNameChanged( )
	{
	}
	
	override public void notify_POIComplete( cPOIData p )
	{
	}
	
	static public void notify_SpellUsed( cPlayer p, cAbilityData abilityIn )
	{
	}
	
	static public void notify_AbilityUnlocked( cPlayerData p, cAbilityData abilityIn )
	{
		
	}
	
	static public void notify_BookRead( cPlayerData p )
	{

	}

	static public void notify_CraftJournalEntryComplete( cSkillData skillIn )
	{
	}
	
	override public void notify_ItemAdd( cInventory invIn, cItem newlyAddedItem )
	{
        // Only additions to an inventory that belongs to an entity with player data, with a
        // non-null item, are considered.
        if (invIn.mBelongTo_Entity == null || invIn.mBelongTo_Entity.mPlayerData == null || newlyAddedItem == null)
            return;

        if ( aUnlockAllItems.mHasBeenAchieved_ThisSession == false )
		{
			bool unlockedEveryItems = true;
			// Item ids 2 through 91 inclusive, 90 entries, must each have been found in the
			// current game. The scan stops at the first one that has not.
			for( int i = 2; i <= 91; i++ )
			{
				if( DBItem.get(i).mCurrentGame_HasFoundOne == false )
				{
					unlockedEveryItems = false;
					break;
				}
			}
			if( unlockedEveryItems == true )
			{
				DBAchievement.processAchievement( aUnlockAllItems, false );
			}
		}
    }
	
	
	
	override public void notify_ItemCurrencyCount( cEntity entityIn, long quantityIn )
	{
	}
	
	static public void notify_CreatureAddedToParty( cPlayerData p, cCreatureParty c )
	{
	}
	
	static public void notify_CreatureMorphed( cCreatureParty c )
	{
	}
	
	override public void notify_LevelUp( int levelIn )
	{
		// Both checks run independently, so a single call whose level meets both requirements
		// grants both achievements.
		if( aReachLevel25.mHasBeenAchieved_ThisSession == false && levelIn >= aReachLevel25.mRequirementInt )
		{
			DBAchievement.processAchievement( aReachLevel25 );
		}
		if( aReachLevel50.mHasBeenAchieved_ThisSession == false && levelIn >= aReachLevel50.mRequirementInt )
		{
			DBAchievement.processAchievement( aReachLevel50 );
		}
	}
	
	static public void notify_CreatureLeveledUp( cCreatureParty c )
	{
	}
	
	override public void notify_SkillLevelUp( cSkillData skillIn, int skillLevelIn )
	{
	}
	
	static public void notify_CardGameWon( cCardInventory_Player playerCardInv )
	{
		// A null player inventory grants nothing, not even the win achievement.
		if( playerCardInv == null )
			return;
		
		if( aFyued_WinAGame.mHasBeenAchieved_ThisSession == false )
		{
			processAchievement( aFyued_WinAGame );
		}
		
		// Reads the opponent through cCardGameManager.mPlayer2 rather than through the argument,
		// and checks every link in the chain for null first. Beating any of the five Glop_Card
		// characters counts.
		if( aFyued_BeatAGlop.mHasBeenAchieved_ThisSession == false && cCardGameManager.mPlayer2 != null && cCardGameManager.mPlayer2.mBelongTo_CharacterData != null && cCardGameManager.mPlayer2.mBelongTo_CharacterData.mCharacterNewData != null )
		{
			DBCharacterTQ.characterEnum opponent = cCardGameManager.mPlayer2.mBelongTo_CharacterData.mCharacterNewData.m_Enum;
			if( opponent == DBCharacterTQ.characterEnum.Glop_Card_1 || 
			   opponent == DBCharacterTQ.characterEnum.Glop_Card_2 || 
			   opponent == DBCharacterTQ.characterEnum.Glop_Card_3 || 
			   opponent == DBCharacterTQ.characterEnum.Glop_Card_4 || 
			   opponent == DBCharacterTQ.characterEnum.Glop_Card_5 )
			{
				DBAchievement.processAchievement( aFyued_BeatAGlop );
			}
		}
		
		// Every character with a card inventory must be marked beaten, except an unbeaten
		// Glop_Card_n whose matching Bundrop_n_5 switch has been activated. Characters without a
		// card inventory are skipped.
		if( aFyued_BeatEveryone.mHasBeenAchieved_ThisSession == false )
		{
			bool hasBeaten = true;
			for( int i = 0; i < DBCharacter.mTotal; i++ )
			{
				cCharacterData xChar = DBCharacter.get( i );
				if( xChar != null && xChar.mCardInventory != null )
				{
					if( xChar.mCardInventory.mHasBeenBeaten == false )
					{
						if( xChar.mCharacterNewData.m_Enum == DBCharacterTQ.characterEnum.Glop_Card_1 && DBSwitch.hasBeenActivated( DBSwitchTQ.GlobalSwitch.Bundrop_1_5 ) )
							continue;
						else if( xChar.mCharacterNewData.m_Enum == DBCharacterTQ.characterEnum.Glop_Card_2 && DBSwitch.hasBeenActivated( DBSwitchTQ.GlobalSwitch.Bundrop_2_5 ) )
							continue;
						else if( xChar.mCharacterNewData.m_Enum == DBCharacterTQ.characterEnum.Glop_Card_3 && DBSwitch.hasBeenActivated( DBSwitchTQ.GlobalSwitch.Bundrop_3_5 ) )
							continue;
						else if( xChar.mCharacterNewData.m_Enum == DBCharacterTQ.characterEnum.Glop_Card_4 && DBSwitch.hasBeenActivated( DBSwitchTQ.GlobalSwitch.Bundrop_4_5 ) )
							continue;
						else if( xChar.mCharacterNewData.m_Enum == DBCharacterTQ.characterEnum.Glop_Card_5 && DBSwitch.hasBeenActivated( DBSwitchTQ.GlobalSwitch.Bundrop_5_5 ) )
							continue;
						
						hasBeaten = false;
						break;
					}
				}
			}
			// Also granted outright once the collect-all-cards achievement has been saved,
			// whatever the scan found.
			if( hasBeaten == true || aFyued_CollectAllCards.mHasBeenAchieved_OnceAndSaved == true )
			{
				DBAchievement.processAchievement( aFyued_BeatEveryone );
			}
		}
	}
	
	static public void notify_CardGameGotCard( cCardInventory_Player playerCardInv )
	{
		if( playerCardInv == null )
			return;

		if( aFyued_CollectAllCards.mHasBeenAchieved_ThisSession == false )
		{
			bool hasAllCards = true;
			// Every card slot needs a quantity above zero. An empty quantity array leaves
			// hasAllCards true and grants the achievement.
			for (int index = 0; index < playerCardInv.mCardQuantities.Length; index++)
			{
				if (playerCardInv.mCardQuantities[index] <= 0)
				{
					hasAllCards = false;
					break;
				}
			}
			if( hasAllCards == true )
				DBAchievement.processAchievement( aFyued_CollectAllCards );
		}
	}

	static public void toSaveString( BinaryWriter writer )
	{
		// Format version tag, which parseFromSaveString checks first. The field order below must
		// match the version 3 branch there.
		writer.Write( 3 );
		writer.Write( mAchievementStat_TotalEnemiesKilled );
		writer.Write( mAchievementStat_TotalDragonsKilled );
		writer.Write( mAchievementStat_TotalValchistKilled );
		// The count comes before the flags, so the reader knows how many booleans follow.
		writer.Write( mTotal );
		for( int i = 0; i < mTotal; i++ )
		{
			// Only the saved flag is stored; the session flag is not written.
			writer.Write( mData[i].mHasBeenAchieved_OnceAndSaved );
		}
	}

	/// <summary>
	/// Returns false when any exception is thrown during reading, such as running past the end of
	/// the stream, and true otherwise, including for a version tag it does not recognise.
	/// </summary>
	static public bool parseFromSaveString( BinaryReader reader )
	{
		try
		{
			int version = reader.ReadInt32();
			// Version 2 data is read only to move past its eight integers. Its values are
			// discarded, so the counters and flags keep whatever they held before.
			if( version == 2 )
			{
				reader.ReadInt32();
				reader.ReadInt32();
				reader.ReadInt32();
				reader.ReadInt32();
				reader.ReadInt32();
				reader.ReadInt32();
				reader.ReadInt32();
				reader.ReadInt32();
			}
			else if( version == 3 )
			{
				mAchievementStat_TotalEnemiesKilled = reader.ReadInt32();
				mAchievementStat_TotalDragonsKilled = reader.ReadInt32();
				mAchievementStat_TotalValchistKilled = reader.ReadInt32();
				// Uses the count stored in the data rather than the current mTotal, so the loop
				// covers exactly the flags that were written. An index beyond mData throws, and
				// the catch turns that into a false return.
				int savedTotal = reader.ReadInt32();
				for( int i = 0; i < savedTotal; i++ )
				{
					mData[i].mHasBeenAchieved_OnceAndSaved = reader.ReadBoolean();
				}
			}
		}
		catch
		{
			return false;
		}
		return true;
	}
}
