/*
 * Adds the first intro cutscene page: two narration lines, then two lines from the inventor using
 * frames 0 and 1. A hide, a 0.14 s wait and the attached cutscene event close the page.
 */
using UnityEngine;

public class cDia_DEMO_NewGameCutscene_01 : cDia__BrilalorHelper {

	protected override void diaConstruct_Entry () {

		//char:
		GetChar_Flewfie ();
		cCharacterData charSnail = 	GetChar_Snail ();
		GetChar_BunnBunn ();
		cCharacterData charPinky = 	GetChar_PinkyPanda ();
		cCharacterData charUzzu = 	GetChar_Uzzu ();

		//Indices:
		int avatarsState_0_talk =		0;
		int avatarsState_1_happ =		1;

		//Cutscene:

		addNarrate ("One cosy evening in the land of Cutemellow, "+charSnail+" was busy conducting his usual experiments in his lab.");
		addNarrate ("Due to a miscalculation, he manages to create a new form of energy that he has never encountered before.");

		add ( charSnail, avatarsState_0_talk, "I can't believe it, I'm a genius!!!"); //23000142
		add ( charSnail, avatarsState_1_happ, "I know just the perfect use for this! Yes... Yes! This is perfect!"); //23000143
		hideDialogueBox(true, true);
		wait(0.14f, false);


		addCutsceneEvent_Attached(null);

	}
}
