/*
 * Builds the Halloween pumpkin-delivery conversation. It reads a Found and a Given save switch for
 * each of three pumpkins, picks one branch from them, and queues lines, waits and a cutscene
 * through the base class's add, hideDialogueBox, wait and addCutsceneEvent_Attached calls. A
 * delivery branch sets its Given switch and turns on a decoration object, so the next build of
 * this dialogue takes a later branch. When the Halloween check fails, only three general lines are
 * queued.
 */
using UnityEngine;

public class cDia_Abando_Halloween2021 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    /// <summary>
    /// Decoration objects, one per pumpkin; pumpkin 1 turns on m_Pumpkins1, and so on, in the
    /// branch that delivers it.
    /// </summary>
    public GameObject m_Pumpkins1;
    public GameObject m_Pumpkins2;
    public GameObject m_Pumpkins3;

    /// <summary>
    /// Attached after the closing lines, both when all three pumpkins are already given and when
    /// this conversation delivers the third.
    /// </summary>
    public cGUIModule_Cutscene m_Cutscene;

    /// <summary>
    /// Every decision comes from the Halloween check and save switches, not from fields, so the
    /// only state carried to the next call is the switches set here.
    /// </summary>
    protected override void diaConstruct_Entry()
    {

        // On this path the method returns before any pumpkin switch is read or set.
        if (!cLockType_MustBeHalloween.IsHalloween_Static())
        {
            add("Happy spooky day!");
            add("Are you having a good time in our world?");
            add("I haven't been anywhere else, but I hope they have spooky windmills like us!");

            return;
        }

        // ------------------ CHARACTERS ------------------
        cCharacterData speedyCharacter                  = GetChar_Flewfie();          // Flewfie
        cCharacterData onionCharacter                   = GetChar_Tinka();          // Tinka
        cCharacterData bunnCharacter                    = GetChar_BunnBunn();          // Bunn Bunn


        // This method only reads the Found switches and only ever sets the Given switches.
        bool p1_Found                                   = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Halloween_2021_P1_Found);   //P1 = Pumpkin 1
        bool p1_Given                                   = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Halloween_2021_P1_Given);   //P1 = Pumpkin 1
        bool p2_Found                                   = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Halloween_2021_P2_Found);   //P2 = Pumpkin 2
        bool p2_Given                                   = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Halloween_2021_P2_Given);   //P2 = Pumpkin 2
        bool p3_Found                                   = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Halloween_2021_P3_Found);   //P3 = Pumpkin 3
        bool p3_Given                                   = DBSwitch.hasBeenActivatedSafe(DBSwitchTQ.GlobalSwitch.Halloween_2021_P3_Given);   //P3 = Pumpkin 3

        

        // Found but not yet Given: a pumpkin the player is carrying and can hand over now.
        bool have_p1_NotP1                              = p1_Found && !p1_Given;
        bool have_p2_NotP2                              = p2_Found && !p2_Given;
        bool have_p3_NotP3                              = p3_Found && !p3_Given;

        bool have_p1_p2_p3                              = p1_Given && p2_Given && p3_Given;
        bool have_anyPumpkin                            = p1_Given || p2_Given || p3_Given;

        // Counted before any Given switch is set below, so the counts describe the state at the
        // start of this conversation.
        int foundCount = 0;
        int givenCount = 0;

        foundCount += p1_Found ? 1 : 0;
        foundCount += p2_Found ? 1 : 0;
        foundCount += p3_Found ? 1 : 0;       
        
        

        givenCount += p1_Given ? 1 : 0;
        givenCount += p2_Given ? 1 : 0;
        givenCount += p3_Given ? 1 : 0;


        // Level names used in the hints: pumpkin 1 is hinted at Lv01, pumpkin 2 at Lv03 and
        // pumpkin 3 at Lv05.
        string abandoshpereLevel = DBLevel.get(DBLevelTQ.levelSceneEnum.Abandosphere_Lv01_NightmareHills).ToString();
        string crosstownershereLevel = DBLevel.get(DBLevelTQ.levelSceneEnum.Abandosphere_Lv03_FrighteningForrest).ToString();
        string starsphereLevel = DBLevel.get(DBLevelTQ.levelSceneEnum.Abandosphere_Lv05_KeepersJunkyard).ToString();

        // Two given and three found leaves exactly one pumpkin found but not given, so whichever
        // delivery branch runs now hands over the last one. Example: P1 and P2 given and P3 found
        // gives givenCount 2 and foundCount 3, so the P3 branch also plays the cutscene.
        bool finalPumpkinFound = false;
        if (givenCount == 2 && foundCount == 3)
            finalPumpkinFound = true;


        // Branch order sets priority. Only the first carried pumpkin in order 1, 2, 3 is
        // delivered, so carrying two takes two conversations.
        if (have_p1_p2_p3)
        {
            // Start Conversation
            add("Thank you for delivering so many pumpkins!");
            add("Our world looks so spooky and scary now - I love it!");
            add("Happy Halloween!");

            addCutsceneEvent_Attached(m_Cutscene);
        }


        else if (have_p1_NotP1)
        {

            // Set while the dialogue is built, before its lines are queued. finalPumpkinFound was
            // computed earlier, so this does not change the branch taken in this conversation.
            cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.Halloween_2021_P1_Given, true);

            // Start Conversation
            add("A pumpkin??? " + speedyCharacter + "! You found a pumpkin???");
            add("Thank you, " + speedyCharacter + "!");
            hideDialogueBox(false, false);
            wait(0.1f);

            if (finalPumpkinFound)
            {
                add("That's it! THAT'S IT!");
                add("IT is DONE!");
                add("Thank you for delivering all the pumpkins!");
                add("Our world looks so spooky and scary now - I love it!");
                addCutsceneEvent_Attached(m_Cutscene);

            }

            else
            {
                add("Our little world is looking much more SCARY now!");
                add("But... We still need MORE pumpkins!");
            }

            m_Pumpkins1.SetActive(true);
        }
        else if (have_p2_NotP2)
        {

            cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.Halloween_2021_P2_Given, true);

            // Start Conversation
            add("Is that a big orange PUMPKIN I smell???");
            add("Thank you, " + speedyCharacter + "!");
            hideDialogueBox(false, false);
            wait(0.1f);

            if (finalPumpkinFound)
            {
                add("That's it! THAT'S IT! IT is DONE!");
                add("Thank you for delivering all the pumpkins!");
                add("Our world looks so spooky and scary now - I love it!");
                addCutsceneEvent_Attached(m_Cutscene);

            }

            else
            {
                add("Our little world is looking much more SPOOKY now!");
                add("But... We still need MORE pumpkins!");
            }

            m_Pumpkins2.SetActive(true);

        }
        else if (have_p3_NotP3)
        {

            cGameChanger.switch_Process_SetState_(DBSwitchTQ.GlobalSwitch.Halloween_2021_P3_Given, true);

            // Start Conversation
            add( speedyCharacter + "...! I sense that you have found a cute pumpkin!");
            add("Thank you, " + speedyCharacter + "!");
            hideDialogueBox(false, false);
            wait(0.1f);


            if (finalPumpkinFound)
            {
                add("That's it! THAT'S IT! IT is DONE!");
                add("Thank you for delivering all the pumpkins!");
                add("Our world looks so spooky and scary now - I love it!");
                addCutsceneEvent_Attached(m_Cutscene);

            }

            else
            {
                add("Our little world is looking much more GHOULISH now!");
                add("But... We still need MORE pumpkins!");
            }

            m_Pumpkins3.SetActive(true);
        }


        else if (have_anyPumpkin)
        {
            add("I need more pumpkins!");
            add("If you find any pumpkins please give them to me!");
            if (!p1_Found)
            {
                add("I think there is a pumpkin in "+abandoshpereLevel+"!");
            }
            else if (!p2_Found)
            {
                add("I think there is a pumpkin in " + crosstownershereLevel + "!");
            }
            else if (!p3_Found)
            {
                add("I think there is a pumpkin in " + starsphereLevel + "!");
            }
        }
        else
        {
            // Start Conversation
            add(speedyCharacter + "! I need some help!");
            add("It's a special time of year, you know? Halloween!!!");
            add("You may have noticed some pumpkin decorations around here but... I NEED MORE!");
            add("If you find any pumpkins please give them to me!");
            // With nothing given and nothing carried, no pumpkin has been found, so this test
            // always passes and the hint names the Lv01 level.
            if (!p1_Found)
            {
                add("I think there is a pumpkin in " + abandoshpereLevel + "!");
            }
            else if (!p2_Found)
            {
                add("I think there is a pumpkin in " + crosstownershereLevel + "!");
            }
            else if (!p3_Found)
            {
                add("I think there is a pumpkin in " + starsphereLevel + "!");
            }
        }
    }
}
