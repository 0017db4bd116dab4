/*
 * Tracks one-off tutorial prompts as four cTutorialData entries whose integer mState moves forward
 * through small step constants. Game code calls the notify methods at the relevant moments. Each
 * method checks its entry's state, shows its message or literature at most once unless forced, and
 * advances the state. toSaveString and parseFromSaveString_ store the states by position in
 * DBTutorial.mData, and resetForNewGame sets every state back to 0.
 */
using UnityEngine;

public class DBTutorialTQ : DBTutorial {

	public DBTutorialTQ () {
		DBTutorial.mInstance = this;
	}
	
	public override void loadDatabase () {
		// The array is sized for the four entries created below, and the ref arguments let
		// DBTutorial.cr assign each static field.
		DBTutorial.setArraySize(4);

		DBTutorial.cr (ref mAbilityCoinSpending);
		DBTutorial.cr (ref mCompanion);
		DBTutorial.cr (ref mCardAshwick);
		DBTutorial.cr (ref mCardTutorial);
	}

	public static cTutorialData mAbilityCoinSpending;
	public const int ABILITYCOINSPENDING_GOT_COIN = 1;
	/// <summary>
	/// The coin tutorial runs from 0 to GOT_COIN (1) to SHOWN_MESSAGE (2). Because each step is one
	/// above the last, the states can be compared with &gt;=.
	/// </summary>
	public const int ABILITYCOINSPENDING_SHOWN_MESSAGE = ABILITYCOINSPENDING_GOT_COIN + 1;

	public static cTutorialData mCompanion;
	public const int COMPANION_NOWUNLOCKED = 1;

	public static cTutorialData mCardAshwick;
	public const int CARDASHWICK_DONE= 1;

	public static cTutorialData mCardTutorial;
	public const int CARDTUTORIAL_DONE = 1;
	
	public static void resetForNewGame () {
		for (int i = 0; i < DBTutorial.mTotal; i ++) {
			DBTutorial.mData[i].setState(0);
		}
	}

	//ABILITY MENU
	public static bool notify_Ability_ShouldPlayerMenuDisplayStar () {
		// The menu star shows only at state 1 exactly: the coin has been found but the menu
		// message has not yet been shown.
		return mAbilityCoinSpending.mState == ABILITYCOINSPENDING_GOT_COIN;
	}

	public static void notify_Ability_GotCoin (cEntity e) {

		// Once the state is 1 or 2, the coin message is not shown again.
		if (mAbilityCoinSpending.mState >= ABILITYCOINSPENDING_GOT_COIN) {
			return;
		}

		if (e.mControlledByPlayer != null) {
			cWindow_Message.mSpecificClassInstance.reqNew_OK(e.mControlledByPlayer, "You have found an Ability Coin!\n\n" + 
			                                                 "You can use this to unlock new spells and abilities in the \"" + cTextCol.gold("Abilities") + "\" menu.",
			                                                 null, cLanguage.TUTORIAL_TITLE_GENERIC);
		}
		// The state advances even for an entity with no controlling player, so a coin picked up
		// with no player to show it to still uses up the message.
		mAbilityCoinSpending.setState (ABILITYCOINSPENDING_GOT_COIN);
	}

	public static void notify_Ability_OpenedAbilityMenu (cEntity e) {
		// Only state 1 triggers the menu message: at 0 there is no coin yet, and at 2 the message
		// was already shown.
		if (mAbilityCoinSpending.mState != ABILITYCOINSPENDING_GOT_COIN) {
			return;
		}

		if (e.mControlledByPlayer != null) {
			cWindow_Message.mSpecificClassInstance.reqNew_OK(e.mControlledByPlayer, "Using the \"" + cTextCol.gold("Abilities") + "\" menu, " + 
			                                                 "you can unlock different spells and abilities.\n" + 
			                                                 "You can navigate to other pages to view more unlockable spells and abilities.\n\n" +
			                                                 "Try to unlock a new ability!",
			                                                 null, cLanguage.TUTORIAL_TITLE_GENERIC);
		}

		mAbilityCoinSpending.setState (ABILITYCOINSPENDING_SHOWN_MESSAGE);
	}

	//COMPANION
	public static void notify_Companion_Unlocked (cPlayer sourcePlayer) {
		if (mCompanion.mState >= COMPANION_NOWUNLOCKED) {
			return;
		}
		// The state is set before the literature request, so the companion tutorial is marked done
		// before it is displayed.
		mCompanion.setState (COMPANION_NOWUNLOCKED);

		cGameChanger.literature_Request (sourcePlayer, DBLiteratureTQ.rTutorial_Companion, false);
	}

	//card tutorial
	public static void notify_CardTutorial (cPlayer sourcePlayer, bool forceShow = false) {
		if (sourcePlayer == null) {
			return;
		}

		// forceShow replays the tutorial even after it is done. A null player returns earlier,
		// before the state changes, so the tutorial stays unshown.
		if (!forceShow && (mCardTutorial.mState >= CARDTUTORIAL_DONE)) {
			return;
		}

		mCardTutorial.setState (CARDTUTORIAL_DONE);
		
		string[] arrayIn = new string[] {
			"Let's play Fyued!\n\nStart by selecting " + 3.ToString() + " cards from your storage, and these will be used for your game!",
			"The goal of the game is to capture as many of the opponents cards as possible.\n\nYou can achieve this by placing cards next to, or on-top of other cards.",
			"If you have a higher number Stat than the battling card, you will capture that card!\n\nYou or your opponent can capture multiple cards each turn, so be careful!",
			"You can see how many cards you have captured by looking at the colour of the card, and by looking at the score number on the left.",
			"It's best to just give it a try, and practise to see which tactics work for you!\n\nGood luck!",
		};
		
		// The five pages are passed together as one array to cWindow_SuperMessage.request.
		cWindow_SuperMessage.request(sourcePlayer, "Fyued Tutorial", arrayIn, true);
	}

	//custom loading/saving
	public static void toSaveString (System.IO.BinaryWriter writer) {
		// Writes the count and then each state as an Int32, the layout parseFromSaveString_ reads
		// back.
		writer.Write (DBTutorial.mTotal);
		for (int i = 0; i < DBTutorial.mTotal; i ++) {
			writer.Write (DBTutorial.mData [i].mState);
		}
	}
	
	public static bool parseFromSaveString_(System.IO.BinaryReader reader) {
		try {
			int l = reader.ReadInt32 ();
			cUtil.log("Loading Tutorial total=" + l + ", should be =" + DBTutorial.mTotal);
			for (int i = 0; i < l; i ++) {
				// States load by position. If the save holds fewer entries than mData, the rest
				// keep their current state. If it holds more, the first out-of-range index throws
				// and the catch returns false, keeping the states already loaded.
				DBTutorial.mData [i].mState = reader.ReadInt32 ();
			}
		} catch {
			return false;
		}
		
		return true;
	}

	private cSkillData mCurrentSkillData;
	private cAbilityCategory mCurrentCategory;
	private cAbilityData mCurr;
	private const string PREVIOUS_DESCRIPTION = null;
	
	private string mPreviousDescription = "";
}
