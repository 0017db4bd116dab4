/*
 * Fourth intro page: one narration line and five lines from the foe. A hide sits between the third
 * and fourth lines, and the page ends with the usual closing hide, 0.14 s wait and attached
 * cutscene event.
 */
using UnityEngine;

public class cDia_DEMO_NewGameCutscene_04 : cDia__BrilalorHelper {

	protected override void diaConstruct_Entry () {

		//char:
		GetChar_Flewfie ();
		GetChar_Snail ();
		GetChar_BunnBunn ();
		GetChar_PinkyPanda ();
		cCharacterData charUzzu = 	GetChar_Uzzu ();

		//Indices:
		int avatarsState_0_talk =		0;
		// Frame 1 is used only once, for the line where the foe claims the UFO.
		int avatarsState_1_angry =		1;

		addNarrate ("*SMASH* - "+charUzzu+" crashes his way into the lab..."); //23000153

		add ( charUzzu, avatarsState_0_talk, "Yes... This... UFO?!"); //23000154
		add ( charUzzu, avatarsState_0_talk, "My my, whoever made this has really outdone themselves!"); //23000155
		add ( charUzzu, avatarsState_0_talk, "It draws me... I can't control it..."); //23000156

		hideDialogueBox(true, false);
		add ( charUzzu, avatarsState_1_angry, "This is mine now! Muahahah!");
		add ( charUzzu, avatarsState_0_talk, "My beautiful UFO companion... We will create chaos- TOGETHER!!!"); //23000157
		hideDialogueBox(true, true);
		wait(0.14f, false);

		addCutsceneEvent_Attached(null);

	}
}
