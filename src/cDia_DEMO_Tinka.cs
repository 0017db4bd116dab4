/*
 * Builds Tinka's dialogue for the level where she is held. Before the Tinka_Rescued global switch
 * is set, diaConstruct_Entry requests the inspector-chosen achievement and queues the rescue
 * exchange. An action on the exchange's last line processes that switch. Once the switch is set, a
 * short two-line exchange is queued instead. The same switch decides whether cDia_DEMO_Tinkz plays
 * its pre-rescue lines. Three private methods each queue one randomly picked card-game remark, and
 * two of them do so only when the talked-to character's card inventory reports a positive count.
 */
using UnityEngine;
using UnityEngine.Tilemaps;   

public class cDia_DEMO_Tinka : cDia__BrilalorHelper
{
    // ---------------------------------------------------------------------------------------

    public cCutsceneData cutscene;

    // ========================================================================================

    public DBAchievementTQ.enumAch m_Achievement;

    // ---------------------------------------------------------------------------------------

    protected override void diaConstruct_Entry () 
    {
        // Character data from the base class; each object is passed as the speaker of the add
        // calls below.
        cCharacterData char__Flewfie = GetChar_Flewfie ();
        cCharacterData char__Tinka = GetChar_Tinka ();
        cCharacterData char__BunnBunn = GetChar_BunnBunn ();
        

        // Fixed indices 0, 1 and 2, handed to add as the second argument of every speaker line
        // below.
        int j_Lbl_Khyhi = 0;
        int j_Lbl_Ohoho = 1;
        int j_Lbl_Angry = 2;
        

        //
        // ------------ If On Level Stage -------------
        //
        if (DBSwitch.hasBeenActivatedSafe (DBSwitchTQ.GlobalSwitch.Tinka_Rescued) == true)
        {      
            //
            // ------------ After Rescuing Monster -------------
            //
            add(char__Tinka, j_Lbl_Khyhi, "Hello there!");
            // Once Tinka_Rescued is set, only these two lines are queued, so the achievement
            // request and the switch action further down are not repeated.
            add(char__Tinka, j_Lbl_Angry, "You shouldn't really be speaking to me right now!");

            // Returning here skips addProcessScriptableAction_Attached, which only the rescue path
            // reaches.
            return;
        }



        
        //
        // ------------ Give Achievement -------------
        //       
        DBAchievement.requestProcess(m_Achievement);

        //
        // ------------ Won Rescue Battle Case-------------
        //
        add (char__Tinka, j_Lbl_Angry, "Oh!");
        // Until the action on the last line has processed Tinka_Rescued, every new construction
        // takes this branch again and repeats the achievement request made above.
        add (char__Tinka, j_Lbl_Angry, "Are you here to save me?");
        add (char__Flewfie , j_Lbl_Khyhi, "Yes! I defeated the monster here that was keeping you captive!");
        // The switch action is not attached to this line but to the next one, so the rescue state
        // is tied to the final line of the exchange.
        add (char__Tinka, j_Lbl_Ohoho, "Thank you so much! You should come find me outside!");
        
        //
        // -------------- SAVING LOGIC / GLOBAL SWITCH LOGIC ----------------
        //
        add 
        (
            char__Tinka, 
            j_Lbl_Khyhi, 
            "See you later!"
        ).action_Set
        (
            cAction.crSwitchProcess 
            (
                DBSwitchTQ.GlobalSwitch.Tinka_Rescued, 
                null
            )
        );

        // Runs after all rescue lines are queued, so it comes after the line carrying the switch
        // action.
        addProcessScriptableAction_Attached ();
    }

    /// <summary>
    /// Queues one of ten random card-game remarks, with the colored game name built into most of
    /// them. cUtil.randomInt(0, 10) gives ind, and each value 0 to 9 has its own block; any other
    /// value queues nothing. For example, ind 6 queues two lines asking whether this is the time to
    /// play. The add calls pass text only, with no speaker or label.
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

    /// <summary>
    /// Queues one gold-orange remark about cards taken from the player, only when the talked-to
    /// character's mContainer_Card_CollectedFromPlayer_Total is positive.
    /// </summary>
    private void diaConstruct_RandomCardString_HasPlayerCards ()
    {
        string cardGameName =
        cLanguage.CARDGAME_NAME.mNameWithColor;

        cCardInventory_CharacterUnique cardChar =
        cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

        // The count is logged before the gate, so the log shows it even when it is zero and
        // nothing is queued.
        cUtil.log ("cardChar.mContainer_Card_CollectedFromPlayer_Total=" +
        cardChar.mContainer_Card_CollectedFromPlayer_Total.ToString ());
        
        // A count of zero or below returns before any random pick, so the method adds no line.
        if (cardChar.mContainer_Card_CollectedFromPlayer_Total <= 0
        )
        {
            return;
        }

        // ind selects one of six lines, 0 to 5; a value outside that range adds nothing.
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

    /// <summary>
    /// Queues one ice-blue remark about a shiny card. The gate reads mContainer_Card_Total, the
    /// character's overall card count, so any character holding at least one card can say these
    /// lines.
    /// </summary>
    private void diaConstruct_RandomCardString_HasShinyCards ()
    {
        string cardGameName =
        cLanguage.CARDGAME_NAME.mNameWithColor;

        cCardInventory_CharacterUnique cardChar =
        cDialogueManager.mSource_TalkingToCharacter.mCardInventory;
        
        if (cardChar.mContainer_Card_Total <= 0
        )
        {
            return;
        }

        // As in the other pickers, ind 0 to 5 maps one to one onto the six lines below.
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
