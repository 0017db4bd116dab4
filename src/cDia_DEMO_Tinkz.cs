/*
 * Builds Tinkz's customizer dialogue for the stage and the six world maps. A per-stage flag from
 * the base class makes every repeat talk in a stage a single customizer line. On the first talk of
 * a stage, the Tinka_Rescued switch decides the path; the last line of cDia_DEMO_Tinka's rescue
 * exchange carries the action that processes it. Before the rescue, Tinkz reports his sister
 * missing and names a level. After it, each of six worlds gets a one-time greeting guarded by its
 * own Tinkz_TalkedTo switch, followed by a customizer line.
 */
using UnityEngine;
using UnityEngine.Tilemaps;   

public class cDia_DEMO_Tinkz : cDia__BrilalorHelper
{
    // ---------------------------------------------------------------------------------------

    public cCutsceneData cutscene;

    // ---------------------------------------------------------------------------------------

    protected override void diaConstruct_Entry () 
    {
        // Tinkz speaks every line; Flewfie, Tinka and the place below appear inside the text.
        cCharacterData char__Flewfie = GetChar_Flewfie ();
        cCharacterData char__Tinka = GetChar_Tinka ();
        cCharacterData char__Tinkz = GetChar_Tinkz ();
        cCharacterData char__BunnBunn = GetChar_BunnBunn ();

        // Level data for Cutemellow_Lv03_FairyForrest, concatenated into the pre-rescue hint so
        // that its string conversion supplies the place named.
        cLevelData place__Tinka = GetPlace (DBLevelTQ.levelSceneEnum.Cutemellow_Lv03_FairyForrest);       

        //
        // -------------- LABELS ----------------
        //
        int j_Lbl_Khyhi = 0;
        int j_Lbl_Ohoho = 1;
        int j_Lbl_Angry = 2;


        //
        // -------------- For temporary chats  -------------
        //
        if (this.m_HasSpokenTo_TemporaryThisStage == true)
        {      
            // Repeat talks in this stage open the customizer with a line spoken as Tinkz.
            add (char__Tinkz, j_Lbl_Ohoho, "Let's see what we can do!").action_Set
            (
                cAction.cr_Customizer_RequestUFO (null)
            );

            return;
        }

        // The flag is set before the rescue check, so the pre-rescue branch also counts as the
        // first talk of the stage, and a second talk gets the short line above.
        this.m_HasSpokenTo_TemporaryThisStage = true;


        //
        // ------------ If On Level Stage -------------
        //
        if (DBSwitch.hasBeenActivatedSafe (DBSwitchTQ.GlobalSwitch.Tinka_Rescued) == false)
        {      
            //
            // ------------ Before Rescuing Monster -------------
            //
            add (char__Tinkz, j_Lbl_Khyhi, "Hello " + char__Flewfie + "!");
            // The pre-rescue lines run on the stage and on any world map, because the rescue check
            // comes before every world test.
            add (char__Tinkz, j_Lbl_Khyhi, "You can change the appearance of your " + 
                    Get_Spaceship () + " here!");
            add (char__Tinkz, j_Lbl_Ohoho, "But I can only do so much for you at the moment...");

            add 
            (
                char__Tinkz, 
                j_Lbl_Angry, 
                "My sister " + char__Tinka + " is missing!"
            ); 

            add 
            (
                char__Tinkz, 
                j_Lbl_Angry, 
                "She was last seen somewhere around " + 
                    place__Tinka + "..."
            ); 

            // The pre-rescue branch sets no global switch, so it plays whenever the per-stage flag
            // is clear and Tinka_Rescued is unset; it still ends on a customizer line.
            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "If you find her, come back and we can " +
                "improve your " + Get_Spaceship () + " even more!"
            ).action_Set
            (
                cAction.cr_Customizer_RequestUFO (null)
            );

            return;
        }


        //
        // ------------ If On World Map & World_Cupcake -------------
        //      
        if (isWorldMap_Cute () == true)
        {
            // After the rescue, worlds are tested in the order Cute, Candy, Abando, Towers,
            // Crystal, Chaos, each with a Tinkz_TalkedTo switch numbered 1 to 6; the first true
            // test returns.
            if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.Tinkz_TalkedTo_World1))
            {
                // The repeat line is spoken as Tinkz, the same as the stage repeat path.
                add (char__Tinkz, j_Lbl_Ohoho, "Let's see what we can do!").action_Set
                (
                    cAction.cr_Customizer_RequestUFO (null)
                );

                return;
            }

            // Set during construction, before any greeting line is queued, so any later
            // construction on this world takes the repeat line.
            cGameChanger.switch_Process_SetState_
            (
                DBSwitchTQ.GlobalSwitch.Tinkz_TalkedTo_World1,
                true
            );       

            //
            // ------------ All Other Chats -------------
            //
            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "Hi there " + char__Flewfie + "!"
            );
            
            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "Thanks so much for saving my sister, " + char__Tinka + "!"
            );   

            // The Cute greeting is four lines, all label 0 except the closing customizer line,
            // which uses 1.
            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "Now we can work together to make your " + Get_Spaceship () + 
                " even more powerful!"
            ); 

            add 
            (
                char__Tinkz, 
                j_Lbl_Ohoho, 
                "Let's see what we can do!"
            ).action_Set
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
            if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.Tinkz_TalkedTo_World2))
            {
                add (char__Tinkz, j_Lbl_Ohoho, "Let's see what we can do!").action_Set
                (
                    cAction.cr_Customizer_RequestUFO (null)
                );

                return;
            }

            // Candy: the switch Tinkz_TalkedTo_World2 is set first, then three lines are queued,
            // and the customizer action sits on the last one.
            cGameChanger.switch_Process_SetState_
            (
                DBSwitchTQ.GlobalSwitch.Tinkz_TalkedTo_World2,
                true
            );       

            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "Hi there " + char__Flewfie + "!"
            );
            
             add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "We've set up shop on this super cute looking island!"
            );   

            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "Remember to keep looking for more parts so we can upgrade your " + 
                Get_Spaceship () + "!"
            ).action_Set
            (
                cAction.cr_Customizer_RequestUFO (null)
            );

            return;
        }

        //
        // ------------ If On World Map & World_Abando -------------
        //           
        if (isWorldMap_Abando () == true)
        {
            if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.Tinkz_TalkedTo_World3))
            {
                add (char__Tinkz, j_Lbl_Ohoho, "Let's see what we can do!").action_Set
                (
                    cAction.cr_Customizer_RequestUFO (null)
                );

                return;
            }

            // Abando uses Tinkz_TalkedTo_World3; its greeting ends on a label 0 line that carries
            // the customizer action.
            cGameChanger.switch_Process_SetState_
            (
                DBSwitchTQ.GlobalSwitch.Tinkz_TalkedTo_World3,
                true
            );       

            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "Hi there " + char__Flewfie + "!"
            );
            
            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "Everyone else is finding this place really scary, " + 
                "but I quite like it!"
            );   

            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "It makes working on your " + Get_Spaceship () + " way more fun!"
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
            if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.Tinkz_TalkedTo_World4))
            {
                add (char__Tinkz, j_Lbl_Ohoho, "Let's see what we can do!").action_Set
                (
                    cAction.cr_Customizer_RequestUFO (null)
                );

                return;
            }

            // Towers uses Tinkz_TalkedTo_World4; its greeting is four lines, and only the closing
            // one uses label 1.
            cGameChanger.switch_Process_SetState_
            (
                DBSwitchTQ.GlobalSwitch.Tinkz_TalkedTo_World4,
                true
            );       

            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "Hi there " + char__Flewfie + "!"
            );
            
            // Tinka's name enters the text through her character object's string conversion.
            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "" + char__Tinka + " loves this place!"
            );   
            

            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "I must agree, all these mechanical contraptions " + 
                "scattered around is quite useful to our work!"
            );  

            add 
            (
                char__Tinkz, 
                j_Lbl_Ohoho, 
                "Let's see if we can use anything for your " + Get_Spaceship () + "!"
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
            if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.Tinkz_TalkedTo_World5))
            {
                add (char__Tinkz, j_Lbl_Ohoho, "Let's see what we can do!").action_Set
                (
                    cAction.cr_Customizer_RequestUFO (null)
                );

                return;
            }

            // Crystal uses Tinkz_TalkedTo_World5.
            cGameChanger.switch_Process_SetState_
            (
                DBSwitchTQ.GlobalSwitch.Tinkz_TalkedTo_World5,
                true
            );       

            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "Hi there " + char__Flewfie + "!"
            );
            
            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "We've got quite a collection of parts now, haven't we?"
            );   
    
            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "I feel like things are going to get quite hard so " + 
                "lets make sure your " + Get_Spaceship () + " is equipped with the best stuff!"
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
            if (DBSwitch.hasBeenActivated (DBSwitchTQ.GlobalSwitch.Tinkz_TalkedTo_World6))
            {
                add (char__Tinkz, j_Lbl_Ohoho, "Let's see what we can do!").action_Set
                (
                    cAction.cr_Customizer_RequestUFO (null)
                );

                return;
            }

            // Chaos is tested last and uses Tinkz_TalkedTo_World6.
            cGameChanger.switch_Process_SetState_
            (
                DBSwitchTQ.GlobalSwitch.Tinkz_TalkedTo_World6,
                true
            );       

            // In the Chaos world the greeting names the character returned by GetChar_Uzzu,
            // fetched inline here rather than stored with the others above.
            add (char__Tinkz, j_Lbl_Khyhi, "Hi there " + GetChar_Uzzu () + "!");
            
            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "We patched up your " + Get_Spaceship () + " real good!"
            );   

            add 
            (
                char__Tinkz, 
                j_Lbl_Khyhi, 
                "We can help you change any parts if you want!"
            ).action_Set
            (
                cAction.cr_Customizer_RequestUFO (null)
            );

            // If none of the six world tests is true after the rescue, the method ends with
            // nothing queued, though the per-stage flag is already set.
            return;
        }
    }
}
