/*
 * Builds a fixed five-line radio message from BunnBunn, in order, with no switch or state checks.
 * Beside it sit three private helpers that add card-game banter. One picks among ten random
 * openers. The other two add one coloured line only when a count in the card inventory of
 * cDialogueManager.mSource_TalkingToCharacter is positive.
 */
using UnityEngine;
using TMPro;
using Spine.Unity;
using System.Linq;

public class cDia_DEMO_BunnBunn_GotItem : cDia__BrilalorHelper {
 
	protected override void diaConstruct_Entry(){

		cCharacterData FlewfieChar = GetChar_Flewfie();
		cCharacterData PinkyChar = GetChar_PinkyPanda();
		cCharacterData bunnChar = GetChar_BunnBunn();

		int itemIndex = 0;
		int consciousIndex = 1;
		int subconsciousIndex = 2;

		add(bunnChar,itemIndex, "Hello? "+FlewfieChar+"? Can you hear me over the radio?");

		add(bunnChar,consciousIndex, "It looks like you found an outfit! How fashionable!");

		add(bunnChar,consciousIndex, "Come and see me once you clear this stage and we can try it on!");
		add(bunnChar,subconsciousIndex, "Be careful, if you exit or lose the stage, you will lose your progress! - including fashionable items!");

		add(bunnChar,consciousIndex, "Over and out!");

	}

		

	/// <summary>
	/// Draws one number and adds the one or two lines of the matching case. The final else takes 9
	/// and any other value, so every draw adds at least one line.
	/// </summary>
	private void diaConstruct_RandomCardString() {

		// The colour-formatted game name is spliced into most of the lines below.
		string cardGameNameColor = cLanguage.CARDGAME_NAME.mNameWithColor;

		cCardInventory_CharacterUnique cardChar = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

		int randomNumber = cUtil.randomInt(0, 10);

		if (randomNumber == 0) {
			add ("Oh, you want to play " + cardGameNameColor + "?");
			add ("Well, I hope you're good!");
		} else if (randomNumber == 1) {
			add (""+cardGameNameColor + "?");
			add ("What is that?");
			add ("Just kidding, let's go!");
		} else if (randomNumber == 2) {
			add ("I wouldn't get your hopes up...");
			add ("I'm pretty good at " + cardGameNameColor + ", you know?");
		} else if (randomNumber == 3) {
			add ("Finally, someone who wants to play " + cardGameNameColor + "!");
			add ("Well what are we waiting for!");
		} else if (randomNumber == 4) {
			add ("Brave of you to think you can beat me at " + cardGameNameColor + "!");
		} else if (randomNumber == 5) {
			add ("Oh let's play " + cardGameNameColor + "!");
		} else if (randomNumber == 6) {
			add (""+cardGameNameColor + "? At a time like this?");
			add ("I suppose there's nothing better to do!");
		} else if (randomNumber == 7) {
			add ("Fine, I suppose a have a few minutes for " + cardGameNameColor + "...");
			add ("This better be entertaining!");
		} else if (randomNumber == 8) {
			add ( ""+cardGameNameColor + " is my favourite, let's play!");
		} else  {
			add ("Do you know why they call it " + cardGameNameColor + "?");
			add ("I don't...");
		}
	}

	private void diaConstruct_RandomCardString_HasPlayerCards() {

		string cardGameNameColor = cLanguage.CARDGAME_NAME.mNameWithColor;

		cCardInventory_CharacterUnique cardChar = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;
		// The collected-from-player total is logged before the guard, so it is logged even when no
		// line is added.
		cUtil.log("cardChar.mContainer_Card_CollectedFromPlayer_Total="+cardChar.mContainer_Card_CollectedFromPlayer_Total.ToString());

		// A zero or negative total returns before any number is drawn, so no taunt is added.
		if (cardChar.mContainer_Card_CollectedFromPlayer_Total <= 0) {
			return;
		}

		// Values 0 to 5 each add one gold-orange line, and any other value adds nothing.
		int randomNumber = cUtil.randomInt(0, 6);

		if (randomNumber == 0) {
			add (cTextCol.goldOrange("I still have some of your cards!") );
		} else if (randomNumber == 1) {
			add (cTextCol.goldOrange("Do you miss those cards I took from you?") );
		} else if (randomNumber == 2) {
			add (cTextCol.goldOrange("I'm still keeping your cards!") );
		} else if (randomNumber == 3) {
			add (cTextCol.goldOrange("Remember when you lost that card to me?") );
		} else if (randomNumber == 4) {
			add (cTextCol.goldOrange("Ha, I've still got your cards!") );
		} else if (randomNumber == 5) {
			add (cTextCol.goldOrange("You should try win your cards back!") );
		}
	}

	private void diaConstruct_RandomCardString_HasShinyCards() {

		string cardGameNameColor = cLanguage.CARDGAME_NAME.mNameWithColor;

		cCardInventory_CharacterUnique cardChar = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

		// The guard reads mContainer_Card_Total. An empty or negative total returns with no line
		// added.
		if (cardChar.mContainer_Card_Total <= 0) {
			return;
		}

		// Same draw as above: values 0 to 5 each pick one blue-ice line, and any other value adds
		// none.
		int randomNumber = cUtil.randomInt(0, 6);

		if (randomNumber == 0) {
			add ( cTextCol.blueIce("I've got a shiny card!") );
		} else if (randomNumber == 1) {
			add ( cTextCol.blueIce("Don't take my shiny card!") );
		} else if (randomNumber == 2) {
			add ( cTextCol.blueIce("I'll beat you with my shiny card!") );
		} else if (randomNumber == 3) {
			add ( cTextCol.blueIce("Maybe I'll use my shiny card!") );
		} else if (randomNumber == 4) {
			add ( cTextCol.blueIce("Play me enough and I might use my shiny card!") );
		} else if (randomNumber == 5) {
			add ( cTextCol.blueIce("I'll use my shiny!") );
		}
	}
}
