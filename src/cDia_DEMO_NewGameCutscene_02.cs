/*
 * Second intro page. Three inventor lines step through frames 0, 1 and 2, with a mid-scene hide
 * before the narration. The page then closes with a hide, a 0.14 s wait and the attached cutscene
 * event.
 */
using UnityEngine;

public class cDia_DEMO_NewGameCutscene_02 : cDia__BrilalorHelper {

	protected override void diaConstruct_Entry () {

		//char:
		GetChar_Flewfie ();
		cCharacterData charSnail = 	GetChar_Snail ();
		GetChar_BunnBunn ();
		GetChar_PinkyPanda ();
		GetChar_Uzzu ();

		//Indices:
		int avatarsState_0_talk =		0;
		int avatarsState_1_happ =		1;
		int avatarsState_2_sad =		2;


		add ( charSnail, avatarsState_0_talk, "My super strong, super cool UFO prototype could use this energy to be the fastest, most powerful spacecraft out there!"); //23000144
		add ( charSnail, avatarsState_1_happ, "But... why won't this thing work?"); //23000145
		add ( charSnail, avatarsState_2_sad, "...Maybe I'm not a genius after all..."); //23000146
		// This hide passes false as its second argument, unlike the closing hide, and marks the
		// shift from speech to narration.
		hideDialogueBox(true, false);
		addNarrate ("As "+charSnail+" leaves his lab to go home for the night - the mysterious energy begins to stir..."); //23000147
		hideDialogueBox(true, true);
		wait(0.14f, false);

		addCutsceneEvent_Attached(null);

	}
}
