/*
 * Builds the second part of the demo's ending scene, in which Uzzu delivers four threatening
 * lines. The box is then hidden with a fade and there is a short 0.2 pause before a single
 * farewell line. It closes the same way as part 01: it hides the box, waits 0.4 and adds an
 * attached cutscene event with null.
 */
using UnityEngine;

public class cDia_DEMO_EndingCutscene_02 : cDia__BrilalorHelper {

    protected override void diaConstruct_Entry() {

        //______________________________
        //Declare characters 

        var flewfie = GetChar_Flewfie();
        var snail = GetChar_Snail();
        var bun = GetChar_BunnBunn();
        var pinky = GetChar_PinkyPanda();
        var uzzu = GetChar_Uzzu();

        int emo_normal = 0;
        int emo_angry = 1;
        int emo_shout = 2;

        //______________________________
        //Write dialogue 
        add(uzzu, emo_angry, "You see, there are plenty of others that want to join me on my route to chaos.");
        add(uzzu, emo_angry, "...Others that now only take orders from ME!");
        add(uzzu, emo_normal, "They are currently putting my plan into action as we speak.");
        add(uzzu, emo_shout, "Try to stop them, I dare you!");

        // The hide and short wait split the farewell from the rant, so the last line reads as a
        // separate beat.
        hideDialogueBox(hidePortraitsToo: true, fadeCutsceneCanvasFader: true);
        wait(0.2f);

        add(uzzu, emo_normal, "Until next time, pest!");
        
        hideDialogueBox(hidePortraitsToo: true, fadeCutsceneCanvasFader: true);
        wait(0.4f);
        addCutsceneEvent_Attached(null);
    }

}
