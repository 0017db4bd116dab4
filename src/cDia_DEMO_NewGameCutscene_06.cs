/*
 * Sixth intro page. Every line uses frame 2, the sad index, across three speakers, and the page
 * ends on a warning. The closing hide, 0.14 s wait and attached cutscene event lead into the next
 * page.
 */
using UnityEngine;

public class cDia_DEMO_NewGameCutscene_06 : cDia__BrilalorHelper {

	protected override void diaConstruct_Entry () {

		//char:
		cCharacterData charFlewfie = 	GetChar_Flewfie ();
		cCharacterData charSnail = 	GetChar_Snail ();
		cCharacterData charBunnBunn = 	GetChar_BunnBunn ();
		GetChar_PinkyPanda ();
		GetChar_Uzzu ();

		//Indices:
		int avatarsState_2_sad = 	2;

		add (charFlewfie, avatarsState_2_sad, charSnail+", are you OK!?"); //23000167
		add (charSnail, avatarsState_2_sad, "Oh "+charFlewfie+", thank goodness you're here..."); //23000168
		add (charSnail, avatarsState_2_sad, "What a mess... Oh what have I done...?"); //23000169
		add (charFlewfie, avatarsState_2_sad, "What happened here?"); //23000170
		add (charSnail, avatarsState_2_sad, "I thought I was a genius... I thought what I had created was..."); //23000171
		add (charBunnBunn, avatarsState_2_sad, "Hey! Look out!!!"); //23000172

		hideDialogueBox(true, true);
		wait(0.14f, false);

		addCutsceneEvent_Attached(null);
	}
}
