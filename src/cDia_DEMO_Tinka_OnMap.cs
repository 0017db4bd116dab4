/*
 * Builds Tinka's world-map dialogue after her rescue, gated by two kinds of state. A per-stage
 * flag from the base class turns every talk after the first in a stage into a single line that
 * opens the UFO customizer. On the first talk of a stage, six world tests run in a fixed order.
 * The first visit to a world plays a longer greeting and sets that world's global switch, and
 * later visits fall back to the short customizer line. The three random card-line methods are the
 * same as in cDia_DEMO_Tinka.
 */
using UnityEngine;
using UnityEngine.Tilemaps;   

public class cDia_DEMO_Tinka_OnMap : cDia__BrilalorHelper
{
    // ---------------------------------------------------------------------------------------

    public cCutsceneData cutscene;

    // ---------------------------------------------------------------------------------------

    protected override void diaConstruct_Entry () 
    {
        // Tinka speaks every line here; Flewfie, Tinkz and Snail appear only inside the text.
        cCharacterData char__Flewfie = GetChar_Flewfie ();
        cCharacterData char__Tinka = GetChar_Tinka ();
        cCharacterData char__Tinkz = GetChar_Tinkz ();
        cCharacterData char__BunnBunn = GetChar_BunnBunn ();
        cCharacterData char__Snail = GetChar_Snail ();

        //
        // -------------- LABELS ----------------
        //
        int j_Lbl_Khyhi = 0;
        // Same three indices, 0, 1 and 2, as the rescue dialogue; every line passes one of them to
        // add.
        int j_Lbl_Ohoho = 1;
        int j_Lbl_Angry = 2;



        //
        // -------------- For ongoing chats  -------------
        //
        if (this.m_HasSpokenTo_TemporaryThisStage == true)
        {      
            // Later talks in the same stage skip all greetings; the action on this single line
            // requests the customizer.
            add (char__Tinka, j_Lbl_Ohoho, "Let's upgrade your UFO!").action_Set
            (
                cAction.cr_Customizer_RequestUFO (null)
            );

            // Returning before the flag assignment below leaves the flag as it was, true.
            return;
        }

        // The flag is set before any world test, so even when no world matches and nothing is
        // queued, the next talk in this stage takes the short path above.
        this.m_HasSpokenTo_TemporaryThisStage = true;



        //
        // ------------ If On World Map & World_Cupcake -------------      
        //
        if (isWorldMap_Cute () == true)
        {   
            // Worlds are tested in the order Cute, Candy, Abando, Towers, Crystal, Chaos. Every
            // branch ends in return, so at most one world's lines are queued per talk, and an
            // earlier test wins if two would be true.
            if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.Tinka_TalkedTo_World1))
            {
                // A world whose switch is already set gets the same single line as the per-stage
                // repeat path.
                add (char__Tinka, j_Lbl_Ohoho, "Let's upgrade your UFO!").action_Set
                (
                    cAction.cr_Customizer_RequestUFO (null)
                );

                return;
            }

            // The switch is set at once, while the dialogue is built, not through a line action as
            // in the rescue dialogue; any later construction on this world finds it set before a
            // greeting line is queued.
            cGameChanger.switch_Process_SetState_
            (
                DBSwitchTQ.GlobalSwitch.Tinka_TalkedTo_World1,
                true
            );       

            //
            // ------------ All Other Chats -------------
            //
            add 
            (
                char__Tinka, 
                j_Lbl_Khyhi, 
                "Hey there!"
            );
            // Labels in this greeting run 0, 1, 2, 0, then 1 on the closing customizer line.
            add 
            (
                char__Tinka, 
                j_Lbl_Ohoho, 
                "You're the one that saved me, right? Thank you so much!"
            );        
            
            // C# string concatenation calls the character object's string conversion, which
            // supplies the text between the two literals.
            add 
            (
                char__Tinka, 
                j_Lbl_Angry, 
                "I hope my brother " + char__Tinkz + 
                " wasn't as useless as he always is..."
            );   

            add 
            (
                char__Tinka, 
                j_Lbl_Khyhi, 
                "" + char__Snail + 
                " told us everything that happened and we want to help!"
            );

            // This first-visit closing line names the UFO in a literal, while the closing lines of
            // the other worlds build that word from Get_Spaceship.
            add (char__Tinka, j_Lbl_Ohoho, "Let's upgrade your UFO!").action_Set
            (
                cAction.cr_Customizer_RequestUFO (null)
            );

            return;
        }

        //
        // ------------ If On World Map & World_Candy -------------
        //
        if (isWorldMap_Candy () == true)
        {
            // Candy follows the same pattern with its own switch, Tinka_TalkedTo_World2. Each
            // world uses a different switch, so each world's first greeting plays once,
            // independent of the others.
            if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.Tinka_TalkedTo_World2))
            {
                add (char__Tinka, j_Lbl_Ohoho, "Let's upgrade your UFO!").action_Set
                (
                    cAction.cr_Customizer_RequestUFO (null)
                );

                return;
            }

            cGameChanger.switch_Process_SetState_
            (
                DBSwitchTQ.GlobalSwitch.Tinka_TalkedTo_World2,
                true
            );       

            // From here on, each first greeting opens with Flewfie's name inserted through its
            // character object's string conversion.
            add 
            (
                char__Tinka, 
                j_Lbl_Khyhi, 
                "Hey there " + char__Flewfie + "!"
            );
            
            add 
            (
                char__Tinka, 
                j_Lbl_Angry, 
                "Let's not get distracted by all these sweet looking candies and cakes!"
            );

            add 
            (
                char__Tinka, 
                j_Lbl_Khyhi, 
                "We need to make sure your UFO is still in tip-top shape!"
            );   

            // Get_Spaceship supplies the craft's name in the text, and the action on this closing
            // line requests the customizer as the short path does.
            add 
            (
                char__Tinka, 
                j_Lbl_Ohoho, 
                "Let's upgrade your " + Get_Spaceship () + "!"
            ).action_Set
            (
                cAction.cr_Customizer_RequestUFO (null)
            );

            return;
        }

        //
        // ------------ If On World Map & World_Abandoned -------------
        //
        if (isWorldMap_Abando () == true)
        {
            if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.Tinka_TalkedTo_World3))
            {
                add (char__Tinka, j_Lbl_Ohoho, "Let's upgrade your UFO!").action_Set
                (
                    cAction.cr_Customizer_RequestUFO (null)
                );

                return;
            }

            // Abando: the switch Tinka_TalkedTo_World3 is set first, then four lines are queued,
            // and the last of them opens the customizer.
            cGameChanger.switch_Process_SetState_
            (
                DBSwitchTQ.GlobalSwitch.Tinka_TalkedTo_World3,
                true
            );       

            add 
            (
                char__Tinka, 
                j_Lbl_Khyhi, 
                "Hey there " + char__Flewfie + "!"
            );
            
            add 
            (
                char__Tinka, 
                j_Lbl_Khyhi, 
                "" + char__Snail + 
                " made us all come to this spooky place!"
            );   

            add 
            (
                char__Tinka, 
                j_Lbl_Angry, 
                "I think I'd rather be at home though..."
            );

            // Every first-visit greeting ends on a customizer line, so the first talk on a world
            // also leads into the customizer, as repeat talks do.
            add 
            (
                char__Tinka, 
                j_Lbl_Ohoho, 
                "Let's upgrade your " + Get_Spaceship () + " so you can protect us!"
            ).action_Set
            (
                cAction.cr_Customizer_RequestUFO (null)
            );

            return;
        }

        //
        // ------------ If On World Map & World_Towers -------------
        //
        if (isWorldMap_Towers () == true)
        {
            // Towers uses Tinka_TalkedTo_World4; its repeat line is word for word the same as in
            // every other world and on the per-stage path.
            if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.Tinka_TalkedTo_World4))
            {
                add (char__Tinka, j_Lbl_Ohoho, "Let's upgrade your UFO!").action_Set
                (
                    cAction.cr_Customizer_RequestUFO (null)
                );

                return;
            }

            cGameChanger.switch_Process_SetState_
            (
                DBSwitchTQ.GlobalSwitch.Tinka_TalkedTo_World4,
                true
            );       

            add 
            (
                char__Tinka, 
                j_Lbl_Khyhi, 
                "Hey there " + char__Flewfie + "!"
            );
            
            add 
            (
                char__Tinka, 
                j_Lbl_Khyhi, 
                "This place is more my kind of style!"
            );   

            // Towers' greeting is three lines: labels 0, 0, then 1 on the customizer line.
            add 
            (
                char__Tinka, 
                j_Lbl_Ohoho, 
                "So inspiring! Let's upgrade your " + Get_Spaceship () + "!"
            ).action_Set
            (
                cAction.cr_Customizer_RequestUFO (null)
            );

            return;
        }

        //
        // ------------ If On World Map & World_Crystal -------------
        //
        if (isWorldMap_Crystal () == true)
        {
            // Crystal uses Tinka_TalkedTo_World5; its greeting lines use labels 0, 2 and 1 in
            // turn.
            if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.Tinka_TalkedTo_World5))
            {
                add (char__Tinka, j_Lbl_Ohoho, "Let's upgrade your UFO!").action_Set
                (
                    cAction.cr_Customizer_RequestUFO (null)
                );

                return;
            }

            cGameChanger.switch_Process_SetState_
            (
                DBSwitchTQ.GlobalSwitch.Tinka_TalkedTo_World5,
                true
            );       

            add 
            (
                char__Tinka, 
                j_Lbl_Khyhi, 
                "Hey there " + char__Flewfie + "!"
            );
            
            add 
            (
                char__Tinka, 
                j_Lbl_Angry, 
                "This place looks quite dangerous..."
            );   

            add 
            (
                char__Tinka, 
                j_Lbl_Ohoho, 
                "Let's make sure your " + Get_Spaceship () + " is in the best shape possible!"
            ).action_Set
            (
                cAction.cr_Customizer_RequestUFO (null)
            );

            return;
        }

        //
        // ------------ If On World Map & World_Chaos -------------
        //
        if (isWorldMap_Chaos () == true)
        {
            // Chaos is tested last, with Tinka_TalkedTo_World6.
            if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.Tinka_TalkedTo_World6))
            {
                add (char__Tinka, j_Lbl_Ohoho, "Let's upgrade your UFO!").action_Set
                (
                    cAction.cr_Customizer_RequestUFO (null)
                );

                return;
            }

            cGameChanger.switch_Process_SetState_
            (
                DBSwitchTQ.GlobalSwitch.Tinka_TalkedTo_World6,
                true
            );       

            add 
            (
                char__Tinka, 
                j_Lbl_Khyhi, 
                "Hey there " + char__Flewfie + "!"
            );
            
            add 
            (
                char__Tinka, 
                j_Lbl_Angry, 
                "This world is so chaotic! " + 
                "I hope we don't have to stay here for long!"
            );   

            // The two literals joined with + form one line of text in a single add call.
            add 
            (
                char__Tinka, 
                j_Lbl_Ohoho, 
                "Let's make sure your " + Get_Spaceship () + 
                " is equipped to the max!"
            ).action_Set
            (
                cAction.cr_Customizer_RequestUFO (null)
            );

            // If none of the six world tests is true, the method ends with nothing queued while
            // the per-stage flag stays set.
            return;
        }
    }

    /// <summary>
    /// Same remark picker as in the rescue dialogue. randomInt(0, 10) gives ind, values 0 to 9 each
    /// queue one to three speakerless lines, and any other value queues none. For ind 1, three
    /// lines are queued: the colored game name with a question mark, then two follow-ups.
    /// </summary>
    private void diaConstruct_RandomCardString ()
    {
        string cardGameName =
        cLanguage.CARDGAME_NAME.mNameWithColor;

        var cardInvent = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

        int ind = cUtil.randomInt(0, 10);

        if (ind == 0)
        {
            add ("Oh, you want to play " + cardGameName + "?");
            add ("Well, I hope you're good!");
        }

        if (ind == 1)
        {
            add ("" + cardGameName + "?");
            add ("What is that?");
            add ("Just kidding, let's go!");
        }

        if (ind == 2)
        {
            add ("I wouldn't get your hopes up...");
            add ("I'm pretty good at " + cardGameName + ", you know?");
        }

        if (ind == 3)
        {
            add ("Finally, someone who wants to play " + cardGameName + "!");
            add ("Well what are we waiting for!");
        }

        if (ind == 4)
        {
            add ("Brave of you to think you can beat me at " + cardGameName + "!");
        }

        if (ind == 5)
        {
            add ("Oh let's play " + cardGameName + "!");
        }

        if (ind == 6)
        {
            add ("" + cardGameName + "? At a time like this?");
            add ("I suppose there's nothing better to do!");
        }

        if (ind == 7)
        {
            add ("Fine, I suppose a have a few minutes for " + cardGameName + "...");
            add ("This better be entertaining!");
        }

        if (ind == 8)
        {
            add ("" + cardGameName + " is my favourite, let's play!");
        }

        if (ind == 9)
        {
            add ("Do you know why they call it " + cardGameName + "?");
            add ("I don't...");
        }
    }

    private void diaConstruct_RandomCardString_HasPlayerCards ()
    {
        string cardGameName =
        cLanguage.CARDGAME_NAME.mNameWithColor;

        cCardInventory_CharacterUnique cardChar =
        cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

        // The log runs before the gate, so every call records the count, including zero.
        cUtil.log ("cardChar.mContainer_Card_CollectedFromPlayer_Total=" +
        cardChar.mContainer_Card_CollectedFromPlayer_Total.ToString ());
        
        // A count of zero or below ends the method after the log call, with no line queued.
        if (cardChar.mContainer_Card_CollectedFromPlayer_Total <= 0
        )
        {
            return;
        }

        // Six gold-orange lines, one for each ind value 0 to 5.
        int ind = cUtil.randomInt(0, 6);

        if (ind == 0)
        {
            add (cTextCol.goldOrange ("I still have some of your cards!"));
        }

        if (ind == 1)
        {
            add (cTextCol.goldOrange ("Do you miss those cards I took from you?"));
        }

        if (ind == 2)
        {
            add (cTextCol.goldOrange ("I'm still keeping your cards!"));
        }

        if (ind == 3)
        {
            add (cTextCol.goldOrange ("Remember when you lost that card to me?"));
        }

        if (ind == 4)
        {
            add (cTextCol.goldOrange ("Ha, I've still got your cards!"));
        }

        if (ind == 5)
        {
            add (cTextCol.goldOrange ("You should try win your cards back!"));
        }
    }

    private void diaConstruct_RandomCardString_HasShinyCards ()
    {
        string cardGameName =
        cLanguage.CARDGAME_NAME.mNameWithColor;

        cCardInventory_CharacterUnique cardChar =
        cDialogueManager.mSource_TalkingToCharacter.mCardInventory;
        
        // Gated on the overall card count mContainer_Card_Total; a character with none returns
        // before rolling.
        if (cardChar.mContainer_Card_Total <= 0
        )
        {
            return;
        }

        // ind 0 to 5 picks one of six ice-blue lines.
        int ind = cUtil.randomInt(0, 6);

        if (ind == 0)
        {
            add (cTextCol.blueIce ("I've got a shiny card!"));
        }

        if (ind == 1)
        {
            add (cTextCol.blueIce ("Don't take my shiny card!"));
        }

        if (ind == 2)
        {
            add (cTextCol.blueIce ("I'll beat you with my shiny card!"));
        }

        if (ind == 3)
        {
            add (cTextCol.blueIce ("Maybe I'll use my shiny card!"));
        }

        if (ind == 4)
        {
            add (cTextCol.blueIce ("Play me enough and I might use my shiny card!"));
        }

        if (ind == 5)
        {
            add (cTextCol.blueIce ("I'll use my shiny!"));
        }
    }
}
