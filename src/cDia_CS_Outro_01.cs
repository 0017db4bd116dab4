/*
 * Builds the closing cutscene that plays after the final fight. It first requests the completion
 * achievement for the active difficulty, then adds narration and lines for the player character
 * and the defeated foe. It ends by attaching the cutscene event, which moves play on once the text
 * is done.
 */
using UnityEngine;

public class cDia_CS_Outro_01 : cDia__BrilalorHelper {

	protected override void diaConstruct_Entry () {

		//char:
		cCharacterData charFlewfie = 	GetChar_Flewfie ();
		GetChar_Snail ();
		GetChar_BunnBunn ();
		GetChar_PinkyPanda ();
		cCharacterData charUzzu = 	GetChar_Uzzu ();

		//Achievement:
		{
			// Easy is checked before hard, so if both mode flags were set only the easy
			// achievement would be requested; with neither flag set the normal one is used.
			if(cGameSettings.MODE_EASYMODE){
				DBAchievement.requestProcess (DBAchievementTQ.enumAch.aCompleteGame_Easy);
			}else if(cGameSettings.MODE_HARDMODE){
				DBAchievement.requestProcess (DBAchievementTQ.enumAch.aCompleteGame_Hard);
			}else{
				DBAchievement.requestProcess (DBAchievementTQ.enumAch.aCompleteGame_Normal);
			}
		}

		//Indices:
		int avatarsState_0_talk =		0;
		int avatarsState_1_happ =		1;
		int avatarsState_2_sad =		2;

		addNarrate("*Smash*... *Bang*...");
		addNarrate("*Crash*...!");
		add (charUzzu, avatarsState_2_sad, "NOOOO! What have you done you horrid pest...!"); //23000186
		add (charUzzu, avatarsState_2_sad, "My poor beautiful UFO..."); //23000187

		add (charFlewfie, avatarsState_1_happ, "Give it up "+charUzzu+", it's over!"); //23000188
		add (charFlewfie, avatarsState_1_happ, "Time to go back to Cutemellow and make up for what you've done! You owe everyone an apology!"); //23000189
		add (charUzzu, avatarsState_0_talk, "Tskkkk, if you think you'll get that from me you have another thing coming...!"); //23000190
		add (charUzzu, avatarsState_2_sad, "Although... I am kinda stuck up here..."); //23000191
		hideDialogueBox(true, false);
		add (charUzzu, avatarsState_2_sad, "...Can I come home with you?"); //23000192
		hideDialogueBox(true, false);
		addNarrate("As the broken UFO seemingly causes "+charUzzu+" to calm down, they make their way back to Cutemellow."); //23000193

		hideDialogueBox(true, true);
		wait(0.14f, false);

		addCutsceneEvent_Attached(null);
	}
}
