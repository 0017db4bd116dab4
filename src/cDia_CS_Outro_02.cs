/*
 * Adds the homecoming scene that follows the first outro. Five characters are fetched, and lines
 * are added in call order with an avatar frame index for each speaker. Two hide-and-wait pauses
 * split the exchange into beats. The closing hide, wait and cutscene event then hand control back.
 */
using UnityEngine;

public class cDia_CS_Outro_02 : cDia__BrilalorHelper {

	protected override void diaConstruct_Entry () {

		//char:
		cCharacterData charFlewfie = 	GetChar_Flewfie ();
		cCharacterData charSnail = 	GetChar_Snail ();
		cCharacterData charBunnBunn = 	GetChar_BunnBunn ();
		cCharacterData charPinky = 	GetChar_PinkyPanda ();
		cCharacterData charUzzu = 	GetChar_Uzzu ();

		//Indices:
		int avatarsState_0_talk =		0;
		int avatarsState_1_speech_happ =		1;
		int avatarsState_2_speech_angry =		2;

		// Concatenating a cCharacterData with a string uses its ToString result, which puts the
		// character's display text into the line.
		add (charSnail, avatarsState_0_talk, charFlewfie+"! You're back! And you brought "+charUzzu+"?"); //23000196
		add (charSnail, avatarsState_0_talk, "Ha! Not so powerful when you're not stealing my work, eh?"); //23000197
		add (charUzzu, avatarsState_2_speech_angry, "Tsskk."); //23000198

		hideDialogueBox(true, false);
		wait(0.1f, false);
		add (charSnail, avatarsState_1_speech_happ, "You have potential, "+charUzzu+"."); //23000199
		add (charSnail, avatarsState_1_speech_happ, "Your ability to utilise that energy I created was fascinating!"); //23000200
		add (charSnail, avatarsState_1_speech_happ, "We could do with someone like you on our team..."); //23000201
		add (charPinky, avatarsState_2_speech_angry, "You've got to be kidding me."); //23000202
		add (charSnail, avatarsState_0_talk, "Help us repair the lab, come and work for me, and all will be forgiven!"); //23000203
		add (charSnail, avatarsState_1_speech_happ, "...Forgiven by me at least..."); //23000204

		add (charPinky, avatarsState_1_speech_happ, "I knew this would happen."); //23000205
		add (charBunnBunn, avatarsState_1_speech_happ, "YES! IT WILL BE SOOOO FUN!!"); //23000206
		add (charFlewfie, avatarsState_0_talk, "We can all be friends!"); //23000207
		add (charFlewfie, avatarsState_1_speech_happ, "We can have a picnic with Toast and Strawberry milk and..."); //23000208
		add (charUzzu, avatarsState_2_speech_angry, "Disgusting. No, I won't do it."); //23000209

		// This pause is 0.3 s, longer than the 0.1 s one above, and gives a beat before the foe
		// changes their mind.
		hideDialogueBox(true, false);
		wait(0.3f, false);

		add (charUzzu, avatarsState_2_speech_angry, "Well... Maybe..."); //23000210
		add (charUzzu, avatarsState_0_talk, "Let me see that coat!"); //23000211

		hideDialogueBox(true, true);
		wait(0.14f, false);

		addCutsceneEvent_Attached(null);
	}
}
