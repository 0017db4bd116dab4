/*
 * Third intro page. Narration about the energy leak is followed by a short 0.02 s pause with both
 * hide flags false. Two lines from the foe come next, before the closing hide, wait and cutscene
 * event.
 */
using UnityEngine;

public class cDia_DEMO_NewGameCutscene_03 : cDia__BrilalorHelper {

	protected override void diaConstruct_Entry () {

		//char:
		GetChar_Flewfie ();
		GetChar_Snail ();
		GetChar_BunnBunn ();
		GetChar_PinkyPanda ();
		cCharacterData charUzzu = 	GetChar_Uzzu ();

		//Indices:
		int avatarsState_0_talk =		0;
		// In this scene, index 1 is the angry frame for this speaker.
		int avatarsState_1_angry =		1;

		addNarrate ("Whilst the land of Cutemellow is in slumber, the strange energy leaks from the lab."); //23000148
		addNarrate ("Waves of dark mysterious energy can be seen glowing in the starry night sky."); //23000149
		addNarrate ("One particularly mischievous creature is drawn in by the spectacle..."); //23000150

		hideDialogueBox(false, false);
		wait(0.02f, false);

		add ( charUzzu, avatarsState_0_talk, "What is this feeling...?"); //23000151
		add ( charUzzu, avatarsState_1_angry, "This... energy... I... I must find the source of this power!"); //23000152
		hideDialogueBox(true, true);
		wait(0.14f, false);

		addCutsceneEvent_Attached(null);

	}
}
