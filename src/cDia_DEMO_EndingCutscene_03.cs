/*
 * Closes the demo ending. After a 3-second wait it shows three narration lines of thanks and hides
 * the box with a fade. Unlike parts 01 and 02, it adds no attached cutscene event after its final
 * wait.
 */
using UnityEngine;

public class cDia_DEMO_EndingCutscene_03 : cDia__BrilalorHelper {

    protected override void diaConstruct_Entry() {

        //______________________________
        //Declare characters 

        var flewfie = GetChar_Flewfie();
        var snail = GetChar_Snail();
        var bun = GetChar_BunnBunn();
        var pinky = GetChar_PinkyPanda();
        var uzzu = GetChar_Uzzu();

        // The long pause comes before the first narration line, so the screen stays empty for a
        // moment first.
        wait(3f);
        
        addNarrate("Thank you so much for playing the Flewfie's Adventure Demo!");
        addNarrate("Join the cosmic crew for the full adventure later this year, featuring more worlds to explore, fun, action and story!");
        addNarrate("We look forward to seeing you in the full version of the game!");
        hideDialogueBox(hidePortraitsToo: true, fadeCutsceneCanvasFader: true);

        wait(0.4f);
    }

}
