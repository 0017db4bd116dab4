/*
 * Scripted ending dialogue. Each class overrides diaConstruct_Entry to queue, in call order,
 * narrations, character lines at small numbered slots, dialogue-box hides and timed waits, and the
 * player sees them in that order. Nothing is shared between the classes: each one fetches its own
 * characters and declares its own slot numbers. Most parts finish with addCutsceneEvent_Attached.
 * Extrabit_2 instead ties a level change to its last narration, and Extrabit_Complete_3 ties a
 * return to the main menu to its final wait. Outro_06 is the one part whose text depends on a
 * setting, the hard-mode flag.
 */
using System.Linq;
using UnityEngine.Rendering.PostProcessing;
using Spine;

/// <summary>
/// Lab-repair scene: two narrations, then an exchange split by a short hide and wait, then Uzzu's
/// outburst and the usual closing hide, wait and cutscene event.
/// </summary>
public class cDia_CS_Outro_03 : cDia__BrilalorHelper
{
    //Conversation between Snail, Uzzu, Bunbun and Flewfie - pt 1 (of narration)

    protected override void diaConstruct_Entry()
    {
        // Characters are fetched from the helper's getters each time the sequence is built. When
        // one is concatenated with text, its string conversion becomes part of the line, as in the
        // narration below.
        cCharacterData cFlew = GetChar_Flewfie();
        cCharacterData cSnail = GetChar_Snail();
        cCharacterData cBunbun= GetChar_BunnBunn();
        cCharacterData cPinky = GetChar_PinkyPanda();
        cCharacterData cUzzu = GetChar_Uzzu();
        

        // Slot numbers are passed as the second argument of add. A line can use any slot
        // regardless of speaker; Bunbun appears at both 0 and 1 below.
        int smPos = 0;
        int lgPos = 1;
        int uzPos = 2;

        // Narrations and spoken lines go into one queue, so these two play before any character
        // speaks.
        addNarrate("Reluctantly, " + cUzzu + " agrees to help repair the damage he had done.");
        addNarrate("A new found sense of purpose was actually growing on him...");

        //Snail
        add(cSnail, smPos, "Well what a team we are! We did it!");

        //Snail
        add(cSnail, smPos, "My beautiful lab is back in tip top shape!");

        //Bunbun 
        add(cBunbun, smPos, "Well done everyone!");

        //Bunbun
        add(cBunbun, lgPos, cUzzu + " you look so CUTE in a lab coat! Let me customise it for you!");

        //Pinky
        add(cPinky, lgPos, "*Sip* " + cBunbun + " I think you've made us dress up enough don't you think?");

        // A hide and a 0.1 second wait sit between Pinky's line and Flewfie's, breaking the
        // exchange into two runs of lines.
        hideDialogueBox();
        wait(0.1f);

        //Flewfie
        add(cFlew, smPos, "See " + cUzzu + ", isn't this better than chaos and destruction?");
        //Uzzu
        add(cUzzu, uzPos, "JUST HURRY UP AND GET OFF MY HEAD!");

        // Closing pair: hideDialogueBox(true) then a 0.14 wait. Outro_04 and Outro_05 end the same
        // way, whereas Outro_06 uses a plain hide and a 0.5 wait.
        hideDialogueBox(true);
        wait(.14f);

        // Queued after the wait, so it comes last in the sequence.
        addCutsceneEvent_Attached();
    }
}

public class cDia_CS_Outro_04 : cDia__BrilalorHelper
{
    protected override void diaConstruct_Entry()
    {
        cCharacterData cFlew = GetChar_Flewfie();
        cCharacterData cSnail = GetChar_Snail();
        cCharacterData cBunbun= GetChar_BunnBunn();
        cCharacterData cPinky = GetChar_PinkyPanda();
        cCharacterData cUzzu = GetChar_Uzzu();
        
        int smPos = 0;
        int lgPos = 1;
        int uzPos = 2;

        // Uzzu and Snail are both concatenated into this narration; no hide or wait occurs until
        // the closing pair.
        addNarrate(cUzzu + " begins working with " + cSnail + ", and actually enjoys learning about the magic of Science.");

        //Snail
        add(cSnail, lgPos, "...And just one drop of that stuff you have there and...");

        //Uzzu
        add(cUzzu, smPos, "Should it be moving and glowing like that?");

        // Snail
        add(cSnail, lgPos, "Erm, no, but you don't get results if you don't try!");

        //Snail
        add(cSnail, lgPos, "Trust me, I'm a genius!");
        // The explosion is told by a narration placed between spoken lines, so it appears between
        // Snail's boast and Uzzu's mocking repeat.
        addNarrate("*BANG* The potion explodes and covers them in glitter and sludge.");

        //Uzzu
        add(cUzzu, uzPos, "\"TrUsT mE, i'M a GeNiUs!\"");
        //Snail
        add(cSnail, uzPos, "OK... Maybe I'm not a genius...");


        hideDialogueBox(true);
        wait(.14f);

        addCutsceneEvent_Attached();
    }
}

public class cDia_CS_Outro_05 : cDia__BrilalorHelper
{
    //Flewfies closing thoughts in the narrattion

    protected override void diaConstruct_Entry()
    {
        cCharacterData cFlew = GetChar_Flewfie();
        cCharacterData cSnail = GetChar_Snail();
        cCharacterData cBunbun= GetChar_BunnBunn();
        cCharacterData cPinky = GetChar_PinkyPanda();
        cCharacterData cUzzu = GetChar_Uzzu();

        // Flewfie's snore goes through addAnon instead of add, with two boolean flags and no slot.
        // It is followed by a hide and a 0.1 wait before the narration.
        addAnon(cFlew, true, false, "Zzzzz...");

        hideDialogueBox();
        wait(0.1f);

        addNarrate("With the Adventure over and peace restored...");
        addNarrate("The time had come to celebrate by indulging in some Strawberry Milk with a side of Toast, and the longest cat-nap ever had.");
        addNarrate("Peace had finally been restored to Cutemellow.");
        // A hide with no wait after it separates the three peace narrations from the final teaser
        // line.
        hideDialogueBox();

        addNarrate("... Or so they thought...");


        hideDialogueBox(true);
        wait(.14f);
        addCutsceneEvent_Attached();
    }
}

public class cDia_CS_Outro_06 : cDia__BrilalorHelper
{
    protected override void diaConstruct_Entry()
    {
        cCharacterData cFlew = GetChar_Flewfie();
        cCharacterData cSnail = GetChar_Snail();
        cCharacterData cBunbun= GetChar_BunnBunn();
        cCharacterData cPinky = GetChar_PinkyPanda();
        cCharacterData cUzzu = GetChar_Uzzu();

        // The \n splits the thank-you text over two lines; the console demo uses the same text.
        addNarrate("Thank you for playing\nFlewfie's Adventure - we hope you have had a great experience!");

        // The hard-mode flag is read when the sequence is built, and exactly one of the two
        // follow-up lines is queued.
        if(!cGameSettings.MODE_HARDMODE)
        {
            addNarrate("Why don't you play again on a higher difficulty setting?");
        }
        else
        {
            addNarrate("Completing the game on Hard Mode is no easy task - you should be proud of yourself!");
        }

        // A plain hide with a longer 0.5 wait comes before the cutscene event, unlike the 0.14
        // used in the earlier parts.
        hideDialogueBox();
        wait(0.5f);

        addCutsceneEvent_Attached();
    }
}

public class cDia_CS_Outro_Extrabit_1 : cDia__BrilalorHelper
{
    //Cutscene without the crew 1

    protected override void diaConstruct_Entry()
    {
        cCharacterData cFlew = GetChar_Flewfie();
        cCharacterData cSnail = GetChar_Snail();
        cCharacterData cBunbun= GetChar_BunnBunn();
        cCharacterData cPinky = GetChar_PinkyPanda();
        cCharacterData cUzzu = GetChar_Uzzu();

        //THE RUMBLE 
        addNarrate("A deep rumbling began to stir.");
        // This part holds only narration, with no hide or wait before the cutscene event that ends
        // it.
        addNarrate("The night was stolen from many as a large portal spilled over the galaxy.");

        addCutsceneEvent_Attached();
    }
}

public class cDia_CS_Outro_Extrabit_2 : cDia__BrilalorHelper
{
    //Cutscene without the crew 2

    protected override void diaConstruct_Entry()
    {
        cCharacterData cFlew = GetChar_Flewfie();
        cCharacterData cSnail = GetChar_Snail();
        cCharacterData cBunbun= GetChar_BunnBunn();
        cCharacterData cPinky = GetChar_PinkyPanda();
        cCharacterData cUzzu = GetChar_Uzzu();

        // Only slots 1 and 2 are used in this part, so slot 0 is not declared.
        int lgPos = 1;
        int uzPos = 2;

        //Snail
        add(cSnail, uzPos, "GOOD GRIEF! I knew something was off, I knew it.");

        //Pinky 
        add(cPinky, lgPos, "Oh good, more problems. I don't have enough coffee for this.");

        //Flewfie
        add(cFlew, uzPos, "How can this be? I did everything I was supposed to?");

        //Snail
        add(cSnail, lgPos, cFlew + ", it's time to go, quick go ready up the UFO ");

        // Uzzu
        add(cUzzu, lgPos, "No. This is my mess.");

        // Uzzu
        add(cUzzu, uzPos, "I'll clean it up.");

        // The level change to the Chaos world map is attached with action_Set to this final
        // narration, so it belongs to that step; no cutscene event is queued after it.
        addNarrate("As the portal rumbles, " + cUzzu + " gets ready to embark on an adventure..").action_Set(cAction.crLevelChange(DBLevelTQ.levelSceneEnum.Chaos_WorldMap));
    }
}

public class cDia_CS_Outro_Extrabit_Complete_1 : cDia__BrilalorHelper
{
    //LEVEL 50 CLEAR - RED VS BLUE 1

    protected override void diaConstruct_Entry()
    {
        cCharacterData cFlew = GetChar_Flewfie();
        cCharacterData cSnail = GetChar_Snail();
        cCharacterData cBunbun= GetChar_BunnBunn();
        cCharacterData cPinky = GetChar_PinkyPanda();
        cCharacterData cUzzu = GetChar_Uzzu();

        int lgPos = 1;
        int uzPos = 2;

        // A narration, two Uzzu lines at slots 1 and 2, and a closing narration, ending with the
        // cutscene event and no hide or wait.
        addNarrate("After a long grueling battle, " + cUzzu + " had completed his mission.");
        addNarrate("The Chaos energy dispersed, leaving no trace of its existence. ");

        add(cUzzu, lgPos, "Huff* Huff* I did it. Defeating evil feels kinda… good? ");

        add(cUzzu, uzPos, "EURGH get a grip " + cUzzu + "! Time to get out of here.");

        addNarrate("The cosmic crew made their way back to Cutemellow. In the distance they could see the Portal closing.");

        addCutsceneEvent_Attached();
    }
}

public class cDia_CS_Outro_Extrabit_Complete_2 : cDia__BrilalorHelper
{
    //LEVEL 50 CLEAR - RED VS BLUE 2

    protected override void diaConstruct_Entry()
    {
        cCharacterData cFlew = GetChar_Flewfie();
        cCharacterData cSnail = GetChar_Snail();
        cCharacterData cBunbun= GetChar_BunnBunn();
        cCharacterData cPinky = GetChar_PinkyPanda();
        cCharacterData cUzzu = GetChar_Uzzu();

        // Two narrations and the cutscene event; no character speaks.
        addNarrate("The stars aligned once more and peace was restored for many.");
        addNarrate("It was truly a time to rest for some, but for others it was time to celebrate. ");

        addCutsceneEvent_Attached();
    }
}
/// <summary>
/// Final celebration part: every character speaks and three narrations follow. The sequence ends
/// with a return to the main menu rather than a cutscene event.
/// </summary>
public class cDia_CS_Outro_Extrabit_Complete_3 : cDia__BrilalorHelper
{
    //LEVEL 50 CLEAR - RED VS BLUE 3

    protected override void diaConstruct_Entry()
    {
        cCharacterData cFlew = GetChar_Flewfie();
        cCharacterData cSnail = GetChar_Snail();
        cCharacterData cBunbun= GetChar_BunnBunn();
        cCharacterData cPinky = GetChar_PinkyPanda();
        cCharacterData cUzzu = GetChar_Uzzu();

        int smPos = 0;
        int lgPos = 1;
        int uzPos = 2;

        add(cFlew, lgPos, cUzzu + " you did it! You were so PAWSOME out there!");

        //FLEWFIE

        add(cFlew, smPos, "I guess you could say defeating evil feels kinda good right?");

        //UZZU
        add(cUzzu, lgPos, "Don't touch me.");

        add(cSnail, smPos, "Yes yes, you are a worthy apprentice " + cUzzu + ".");

        add(cSnail, smPos, "You and " + cFlew + " have destroyed Chaos, and we are truly grateful!");

        add(cSnail, lgPos, "Now, to celebrate with this... EPIC... DANCE PARTY!!!");

        add(cBunbun, lgPos, "And a complimentary new wardrobe of course!");

        add(cPinky, lgPos, "Fine, you can have a cup of my Coffee.");

        add(cUzzu, uzPos, "I think I'm gunna cough up a hairball...");


        // Scene - everyone is together celebrating 
        addNarrate("Peace was finally restored.");
        addNarrate("The inhabitants of Cutemellow and the Cosmic Crew enjoyed a big dance party to celebrate!");
        addNarrate(cUzzu + " may be a little mischievous, but " + cFlew + " is confident they can be the best of friends!");

        // hideDialogueBox is given false explicitly. The 0.5 wait that follows carries
        // crReturnToMainMenu with no argument, while the console demo passes true.
        hideDialogueBox(false);
        wait(0.5f).action_Set(cAction.crReturnToMainMenu());
    }
}
