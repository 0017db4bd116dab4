/*
 * Runs a defeated boss's post-fight dialogue that leads into a card match. diaConstruct_Entry
 * queues the lines, offers starter cards when the player's inventory cannot field a match, and
 * ends with the card game cutscene event. The three private helpers each pick a random set of
 * flavour lines: a general invitation, a taunt when the talked-to character holds cards collected
 * from the player, and a boast when that character holds any cards. They read that character
 * through cDialogueManager.mSource_TalkingToCharacter, so it must be set before they run.
 */
using UnityEngine;

public class cDia_CardBoss_Cute : cDia__BrilalorHelper
{

    // ------------------------------------------------
    // ------------------------------------------------
    // ------------------------------------------------
    // ------------------------ [ CONSTRUCTOR ] -------
    //
    protected override void diaConstruct_Entry()
    {
        add("Heh Heh! So you defeated me, eh?");
        add("I'm sorry I was being mean, I couldn't help it!");
        add("I felt like a spell was put over me...");
        add("Well, now I can just enjoy my life and play my favourite game... Fyued!");
        // Checks the card inventory of the entity the main player currently controls. Only when it
        // lacks enough cards for a match does the offer line appear, and that line carries the
        // action that grants starter cards.
        if (!cPlayer.getMainPlayer().mCurrentlyControllingEntity.mPlayerData.mCardInventory__.hasEnoughCardsForMatch())
            add("You don't have enough cards? I can give you some!").action_Set(cAction.crCardGame_GiveStarterCards(null));
        add("Let's play! Heh Heh!");
        // The event is queued after every line, so the card game event is the last item this
        // method adds.
        addCutsceneEvent(ref DBCutsceneTQ.CUTSCENE_EVENT___CARD_GAME);
    }

    private void diaConstruct_RandomCardString()
    {
        // The game name from cLanguage.CARDGAME_NAME is spliced into each variant below.
        string str_game = cLanguage.CARDGAME_NAME.mNameWithColor;
        cCardInventory_CharacterUnique cardChar = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

        // Values 0 through 8 each select one fixed set of one to three lines; any other value the
        // call returns falls through to the final else branch.
        int rand_type = cUtil.randomInt(0, 10);

        if (rand_type == 0)
        {
            add("Oh, you want to play " + str_game + "?");
            add("Well, I hope you're good!");
        }
        else if (rand_type == 1)
        {
            add(str_game +"?");
            add("What is that?");
            add("Just kidding, let's go!");
        }
        else if (rand_type == 2)
        {
            add("I wouldn't get your hopes up...");
            add("I'm pretty good at " + str_game +", you know?");
        }
        else if (rand_type == 3)
        {
            add("Finally, someone who wants to play "+ str_game +"!");
            add("Well what are we waiting for!");
        }
        else if (rand_type == 4)
        {
            add("Brave of you to think you can beat me at "+ str_game + "!");
        }
        else if (rand_type == 5)
        {
            add("Oh let's play "+ str_game +"!");
        }
        else if (rand_type == 6)
        {
            add(str_game +"? At a time like this?");
            add("I suppose there's nothing better to do!");
        }
        else if (rand_type == 7)
        {
            add("Fine, I suppose a have a few minutes for " + str_game +"...");
            add("This better be entertaining!");
            return;
        }
        else if (rand_type == 8)
        {
            add(str_game +" is my favourite, let's play!");
        }
        else{
            add("Do you know why they call it "+ str_game +"?");
            add("I don't...");
        }
    }

    private void diaConstruct_RandomCardString_HasPlayerCards()
    {
        string str_game = cLanguage.CARDGAME_NAME.mNameWithColor;
        cCardInventory_CharacterUnique cardChar = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;
        // The collected-from-player count is logged before the check, so the value is recorded
        // even when no line is added.
        cUtil.log("cardChar.mContainer_Card_CollectedFromPlayer_Total=" + cardChar.mContainer_Card_CollectedFromPlayer_Total.ToString());
        // A count of zero or less ends the method with nothing queued.
        if (cardChar.mContainer_Card_CollectedFromPlayer_Total <= 0)
        {
            return;
        }

        // Values 0 through 5 each add one gold-orange line; a value outside that range adds
        // nothing.
        int rand_type = cUtil.randomInt(0, 6);

        if (rand_type == 0)
        {
            add(cTextCol.goldOrange("I still have some of your cards!"));
        }
        else if (rand_type == 1)
        {
            add(cTextCol.goldOrange("Do you miss those cards I took from you?"));
        }
        else if (rand_type == 2)
        {
            add(cTextCol.goldOrange("I'm still keeping your cards!"));
        }
        else if (rand_type == 3)
        {
            add(cTextCol.goldOrange("Remember when you lost that card to me?"));
        }
        else if (rand_type == 4)
        {
            add(cTextCol.goldOrange("Ha, I've still got your cards!"));
        }
        else if (rand_type == 5)
        {
            add(cTextCol.goldOrange("You should try win your cards back!"));
        }
    }

    private void diaConstruct_RandomCardString_HasShinyCards()
    {
        string str_game = cLanguage.CARDGAME_NAME.mNameWithColor;

        // The method is gated on the talked-to character's total card count: zero or less returns
        // with nothing queued.
        if (cDialogueManager.mSource_TalkingToCharacter.mCardInventory.mContainer_Card_Total <= 0)
        {
            return;
        }

        // Uses the same 0 to 5 selection as the player-cards helper, but the lines are coloured
        // with blueIce; other values add nothing.
        int rand_type = cUtil.randomInt(0, 6);

        if (rand_type == 0)
        {
            add(cTextCol.blueIce("I've got a shiny card!"));
        }
        else if (rand_type == 1)
        {
            add(cTextCol.blueIce("Don't take my shiny card!"));
        }
        else if (rand_type == 2)
        {
            add(cTextCol.blueIce("I'll beat you with my shiny card!"));
        }
        else if (rand_type == 3)
        {
            add(cTextCol.blueIce("Maybe I'll use my shiny card!"));
        }
        else if (rand_type == 4)
        {
            add(cTextCol.blueIce("Play me enough and I might use my shiny card!"));
        }
        else if (rand_type == 5)
        {
            add(cTextCol.blueIce("I'll use my shiny!"));
        }
    }
}
