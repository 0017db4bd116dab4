/*
 * Builds the chaos-world talk in which Flewfie encourages Uzzu. The TalkedToFlewfieWorld6 global
 * switch splits it. The first talk sets the switch at once and queues a five-line exchange, and
 * every later talk, with the switch set, gets one line of encouragement.
 */
using UnityEngine;
using UnityEngine.Tilemaps;   

public class cDia_FlewfieOnChaosMap : cDia__BrilalorHelper
{
    //
    // ===============================================================
    //

    public DBAchievementTQ.enumAch 
    m_Achievement;

    //
    // ===============================================================
    //

    protected override void diaConstruct_Entry () 
    {
        // Flewfie and Uzzu are the speakers; BunnBunn appears only inside the text.
        cCharacterData char__Flewfie = GetChar_Flewfie ();
        cCharacterData char__PinkyPanda = GetChar_PinkyPanda ();
        cCharacterData char__BunnBunn = GetChar_BunnBunn ();
        cCharacterData char__Uzzu = GetChar_Uzzu ();
        
        //
        // -------------- LABELS ----------------
        //
        int j_Lbl_Khyhi = 0;
        int j_Lbl_Ohoho = 1;
        int j_Lbl_Angry = 2;

        DBSwitch.hasBeenActivatedSafe
        (
            DBSwitchTQ.GlobalSwitch.Candy_CarrotCake_Found
        );

        DBSwitch.hasBeenActivatedSafe
        (
            DBSwitchTQ.GlobalSwitch.Candy_CarrotCake_Given
        );
        
        //
        // -------------- For temporary chats  -------------
        //
        if (DBSwitch.hasBeenActivated
        (
            DBSwitchTQ.GlobalSwitch.TalkedToFlewfieWorld6
        )
        == true
        )
        {     
            // The repeat path names Uzzu through the character object's string conversion and
            // returns before the switch assignment below.
            add 
            (
                char__Flewfie , 
                j_Lbl_Ohoho, 
                "I believe in you " + char__Uzzu + 
                ", we all do!"
            );

            return;
        }

        // Set before the exchange is queued, so the next construction takes the repeat branch
        // above.
        cGameChanger.switch_Process_SetState_
        (
            DBSwitchTQ.GlobalSwitch.TalkedToFlewfieWorld6,
            true
        );       

        // Uzzu speaks the opening line, and Flewfie answers in the four lines that follow.
        add 
        (
            char__Uzzu, 
            j_Lbl_Angry, 
            " I thought this chaos stuff was what I wanted, " + 
            "and now it's happening I'm not so sure!"
        );
        

        add 
        (
            char__Flewfie, 
            j_Lbl_Khyhi, 
            "You're not a bad cat, " + char__Uzzu + 
            "! I believe in you, we all do!"
        );
        add 
        (
            char__Flewfie , 
            j_Lbl_Ohoho, 
            "You have what it takes to stop this! "
        );
        

        

        // BunnBunn's name enters the text through its character object's string conversion.
        add 
        (
            char__Flewfie, 
            j_Lbl_Ohoho, "Make sure you speak to " + char__BunnBunn + 
            ", I've left you every Item I found that helped me on my adventure."
        );
        
        add 
        (
            char__Flewfie, 
            j_Lbl_Khyhi, 
            "It should help you out a lot!"
        );
    }
}
