/*
 * Fifth intro page, set the next morning. It has two narration lines, then three speakers
 * exchanging lines, then a closing narration that names all three. The standard hide, 0.14 s wait
 * and attached cutscene event end the page.
 */
using UnityEngine;

public class cDia_DEMO_NewGameCutscene_05 : cDia__BrilalorHelper {

	protected override void diaConstruct_Entry () {

		//char:
		cCharacterData charFlewfie = 	GetChar_Flewfie ();
		cCharacterData charSnail = 	GetChar_Snail ();
		cCharacterData charBunnBunn = 	GetChar_BunnBunn ();
		cCharacterData charPinky = 	GetChar_PinkyPanda ();
		GetChar_Uzzu ();

		//Indices:
		int avatarsState_0_talk =		0;

		addNarrate ("The next morning, "+charFlewfie+" was just about to tuck into the dreamy breakfast of Toast with a side of Strawberry Milk."); //23000158
		addNarrate ("Completely unaware of last night's drastic events, "+charFlewfie+" is startled when the front door suddenly swings open!"); //23000159

		add ( charBunnBunn, 2, cTextCol.characterName("FLEWFIEEEEEE")+"!!! PLEASE HELP!"); //23000160
		add ( charBunnBunn, 2, "There's these gross blobby monsters all over Cutemellow and I think "+charSnail+" might be in trouble!"); //23000161
		add ( charPinky, avatarsState_0_talk, "For once she isn't exaggerating, "+charFlewfie+". It's bad out here."); //23000162
		add ( charPinky, 1, "It looks like there's been a fire at the lab."); //23000163
		add ( charFlewfie, 2, "Oh no! Really?"); //23000164
		add ( charFlewfie, 1, "Come on, we must find "+charSnail+" at once!"); //23000165

		// Three character objects are joined into one sentence through their string form.
		addNarrate ("Abandoning the breakfast of dreams, "+charFlewfie+", "+charBunnBunn+" and "+charPinky+" rush over to the lab."); //23000166

		hideDialogueBox(true, true);
		wait(0.14f, false);

		addCutsceneEvent_Attached(null);

	}
}
