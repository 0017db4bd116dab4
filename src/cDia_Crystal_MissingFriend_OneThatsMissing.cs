/*
 * Runs the rescued friend's side of the missing-friend quest. On the Crystal world map the friend
 * only thanks the player. Anywhere else the rescue conversation plays, and its last line sets
 * Crystal_Friend_Found, the switch the quest giver's dialogue reads before handing out the reward.
 * Three private helpers build random card-game remarks for the character being spoken to; each
 * picks one line set from a random integer and returns right after it.
 */
using UnityEngine;

public class cDia_Crystal_MissingFriend_OneThatsMissing : cDia__BrilalorHelper {

		public cCutsceneData cutscene;

	protected override void diaConstruct_Entry () {

		//chars:
		cCharacterData charFlewfie = 	GetChar_Flewfie ();
		GetChar_Tinka ();
		GetChar_BunnBunn ();		

		{
			// Frame index for the player character's single line in the rescue scene.
			int avatarState = 0;

			// The current level decides the branch. The world-map copy of this character only
			// thanks the player and returns before any switch is touched.
			if(
				cLevelManager.mCurrentLevelData.mSceneEnum == DBLevelTQ.levelSceneEnum.Crystal_WorldMap
			){
				add ("Hi there again, "+charFlewfie+"!"); 			//23000129
				add ("Thank you so much for saving me!"); 			//23000130
				add ("I owe you my world!"); 						//23000131
				return;
			}

			add ("Oh! Hello?");	//23000132
			add ("Are you here to save me?"); //23000133
			add (charFlewfie, avatarState, "Hi! My name is "+charFlewfie+" and yes, I'm here to rescue you!"); //23000134
			add ("Oh hello "+charFlewfie+"! Thank the bubbles you've come to help!"); //23000135
			add ("I've been trapped in between these gates for so long!"); //23000136
			// The found switch is attached to this line's action instead of being set during
			// building, unlike the quest giver's switches.
			add ("It looks like I can escape now! Thanks again and see you soon!")
				.action_Set(
				cAction.crSwitchProcess(DBSwitchTQ.GlobalSwitch.Crystal_Friend_Found, null)
			);

			// Added last, after the line that carries the switch action.
			addProcessScriptableAction_Attached();
		}
	}
	/// <summary>
	/// Picks one of ten opening remarks about the card game. Each value from 0 to 8 adds its own
	/// lines and returns. Any other value from randomInt falls through to the final pair, so the
	/// bounds passed there decide whether that pair can appear.
	/// </summary>
	private void diaConstruct_RandomCardString(){

		string randStr_CardGame = cLanguage.CARDGAME_NAME.mNameWithColor;
		cCardInventory_CharacterUnique inventory = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

		int rand = cUtil.randomInt(0, 10);
		if(rand == 0){
			add ("Oh, you want to play "+randStr_CardGame+"?");
			add ("Well, I hope you're good!");
			return;
		}
		if(rand == 1){
			add (randStr_CardGame+"?");
			add ("What is that?");
			add ("Just kidding, let's go!");
			return;
		}
		if(rand == 2){
			add ("I wouldn't get your hopes up...");
			add ("I'm pretty good at "+randStr_CardGame+", you know?");
			return;
		}
		if(rand == 3){
			add ("Finally, someone who wants to play "+randStr_CardGame+"!");
			add ("Well what are we waiting for!");
			return;
		}
		if(rand == 4){
			add ("Brave of you to think you can beat me at "+randStr_CardGame+"!");
			return;
		}
		if(rand == 5){
			add ("Oh let's play "+randStr_CardGame+"!");
			return;
		}
		if(rand == 6){
			add (randStr_CardGame+"? At a time like this?");
			add ("I suppose there's nothing better to do!");
			return;
		}
		if(rand == 7){
			add ("Fine, I suppose a have a few minutes for "+randStr_CardGame+"...");
			add ("This better be entertaining!");
			return;
		}
		if(rand == 8){
			add (randStr_CardGame+" is my favourite, let's play!");
			return;
		}

		add ("Do you know why they call it "+randStr_CardGame+"?");
		add ("I don't...");

	}
	/// <summary>
	/// Adds one gold-orange taunt about cards this character won from the player. Nothing is added
	/// when the collected-from-player total is zero or less.
	/// </summary>
	private void diaConstruct_RandomCardString_HasPlayerCards(){

		string randStr_CardGame = cLanguage.CARDGAME_NAME.mNameWithColor;
		cCardInventory_CharacterUnique charInventory = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

		cUtil.log ("cardChar.mContainer_Card_CollectedFromPlayer_Total="+charInventory.mContainer_Card_CollectedFromPlayer_Total);

		if(charInventory.mContainer_Card_CollectedFromPlayer_Total <= 0){
			return;
		}

		// Values 0 to 5 each pick one line; any other value adds nothing.
		int rand = cUtil.randomInt (0, 6);
		if(rand == 0){
			add (cTextCol.goldOrange("I still have some of your cards!"));
			return;
		}
		if(rand == 1){
			add (cTextCol.goldOrange("Do you miss those cards I took from you?"));
			return;
		}
		if(rand == 2){
			add (cTextCol.goldOrange("I'm still keeping your cards!"));
			return;
		}
		if(rand == 3){
			add (cTextCol.goldOrange("Remember when you lost that card to me?"));
			return;
		}
		if(rand == 4){
			add (cTextCol.goldOrange("Ha, I've still got your cards!"));
			return;
		}
		if(rand == 5){
			add (cTextCol.goldOrange("You should try win your cards back!"));
			return;
		}

	}
	private void diaConstruct_RandomCardString_HasShinyCards(){

		string randStr_CardGame = cLanguage.CARDGAME_NAME.mNameWithColor;
		cCardInventory_CharacterUnique charInventory = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

		// This check uses the character's overall card total, so a character holding any cards at
		// all can get a shiny-card line.
		if(charInventory.mContainer_Card_Total <= 0){
			return;
		}
			
		// Values 0 to 5 each pick one ice-blue line; any other value adds nothing.
		int rand = cUtil.randomInt (0, 6);
		if(rand == 0){
			add (cTextCol.blueIce("I've got a shiny card!")); 			
			return;
		}
		if(rand == 1){
			add (cTextCol.blueIce("Don't take my shiny card!")); 			
			return;
		}
		if(rand == 2){
			add (cTextCol.blueIce("I'll beat you with my shiny card!")); 			
			return;
		}
		if(rand == 3){
			add (cTextCol.blueIce("Maybe I'll use my shiny card!")); 			
			return;
		}
		if(rand == 4){
			add (cTextCol.blueIce("Play me enough and I might use my shiny card!")); 			
			return;
		}
		if(rand == 5){
			add (cTextCol.blueIce("I'll use my shiny!")); 			
			return;
		}

	}
}
