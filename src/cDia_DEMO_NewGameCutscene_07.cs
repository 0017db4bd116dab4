/*
 * Seventh intro page. The foe taunts the group and leaves, and three narration lines set up the
 * adventure. The last steps it adds are a hide and a 0.14 s wait.
 */
using UnityEngine;

public class cDia_DEMO_NewGameCutscene_07 : cDia__BrilalorHelper {

	protected override void diaConstruct_Entry () {

		//char:
		cCharacterData charFlewfie = 	GetChar_Flewfie ();
		cCharacterData charSnail = 	GetChar_Snail ();
		GetChar_BunnBunn ();
		cCharacterData charPinky = 	GetChar_PinkyPanda ();
		cCharacterData charUzzu = 	GetChar_Uzzu ();

		//Indices:
		int avatarsState_0_talk =	0;

		int avatarFrame_1_neutral = 1;
		int avatarFrame_2_angry = 2;

		add ( charUzzu, avatarFrame_1_neutral, "Mua - ha - ha - haaaa!");
		add (charSnail, avatarFrame_2_angry, "Hey!... My... MY CREATION!");
		add ( charUzzu, avatarFrame_1_neutral, "Sorry? EXCUSE me? It's MINE now - you silly snail!");//23000174
		add (charFlewfie, avatarFrame_1_neutral, "That doesn't belong to you! Give it back to "+charSnail+"!"); //23000175
		add (charFlewfie, avatarFrame_1_neutral, "Why would you hurt "+charSnail+" like this? Why would you cause all this destruction?"); //23000176
		add ( charPinky, avatarFrame_1_neutral, "...And why would you ruin my coffee?"); //23000177
		add ( charUzzu, avatarFrame_1_neutral, "My existence is beyond this silly little land!");//23000178
		add ( charUzzu, avatarFrame_1_neutral, "That stupid Snail has made my dreams come true.");//23000179
		add ( charUzzu, avatarsState_0_talk, "I will spread chaos and mischief amongst all worlds!");//23000180
		add ( charUzzu, avatarFrame_1_neutral, "Everyone will bow to me and do my bidding!");//23000181
		add (charFlewfie, avatarFrame_1_neutral, "I won't let you get away with this...");
		// The escaped quotes put literal quotation marks inside the line.
		add ( charUzzu, avatarFrame_1_neutral, "\"I wOn'T lEt YoU gEt-\" - oh shut up, you're wasting my valuable time!");//23000182
		add ( charUzzu, avatarsState_0_talk, "Later pests! And don't try following me, you'll only hurt yourselves more!");//23000183

		// Narration lines take no avatar index; the character object is joined onto the front of
		// the text.
		addNarrate (charUzzu+" zaps off into the distance, leaving everyone in despair.");

		addNarrate ("As "+charSnail+" sobs, he realises he may have just the thing to help solve this problem."); //23000184
		addNarrate (charFlewfie+" is about to embark on a grand adventure...!"); //23000185

		hideDialogueBox(true, true);
		wait(0.14f, false);

	}
}
