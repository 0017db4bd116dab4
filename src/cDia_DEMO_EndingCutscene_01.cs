/*
 * Builds the first part of the demo's ending scene. Two narration lines set up the scene, then
 * Uzzu speaks four lines with shifting emotions. After that the dialogue box and portraits are
 * hidden and the cutscene canvas fades. A 0.4 wait follows, and the script ends with an attached
 * cutscene event given null.
 */
using UnityEngine;

public class cDia_DEMO_EndingCutscene_01 : cDia__BrilalorHelper {

    protected override void diaConstruct_Entry() {
        
        //______________________________
        //Declare characters 

        var flewfie = GetChar_Flewfie();
        var snail = GetChar_Snail();
        var bun = GetChar_BunnBunn();
        var pinky = GetChar_PinkyPanda();
        var uzzu = GetChar_Uzzu();

        // These locals only name the emotion index argument that add takes after the speaker.
        int emo_normal = 0;
        int emo_angry = 1;
        int emo_shout = 2;

        addNarrate("After an exhausting battle with The Keeper, you return home to rest.");
        addNarrate("Out of nowhere, the mysterious and dangerous " + uzzu + " zaps down towards you!");

        add(uzzu, emo_shout, "I TOLD YOU TO STOP INTERFERING, PEST!");
        add(uzzu, emo_normal, "Let me tell you a secret...");
        add(uzzu, emo_normal, "You may have defeated The Keeper, but that changes absolutely nothing.");
        add(uzzu, emo_angry, "My minions are still causing havoc in my absence!");

        // Hiding the box before the wait keeps the last line from staying on screen during the
        // closing pause.
        hideDialogueBox(hidePortraitsToo: true, fadeCutsceneCanvasFader: true);

        wait(0.4f);
        addCutsceneEvent_Attached(null);
    }

}
