/*
 * Runs a defeated boss's post-fight dialogue that ends in a card match. diaConstruct_Entry queues
 * the lines, adds a starter-card offer when the controlled entity's inventory cannot field a
 * match, and finally adds the card game cutscene event. Three private helpers build random flavour
 * lines, each reading the talked-to character from cDialogueManager.mSource_TalkingToCharacter,
 * which must therefore be set when they run. One helper gives a general invitation; the other two
 * are gated on the character's card counts and add a single coloured line.
 */
using UnityEngine;

public class cDia_CardBoss_Towers : cDia__BrilalorHelper
{

    // ------------------------------------------------
    // ------------------------------------------------
    // ------------------------------------------------
    // ------------------------ [ CONSTRUCTOR ] -------
    //
    protected override void diaConstruct_Entry()
    {
        add("Weee heee! Our fight was exciting, wasn't it?");
        add("No hard feelings! I wasn't really myself...");
        add("Speaking about myself - I love playing Fyued!");
        // The offer line is queued only when hasEnoughCardsForMatch is false, and it carries the
        // action from crCardGame_GiveStarterCards.
        if (!cPlayer.getMainPlayer().mCurrentlyControllingEntity.mPlayerData.mCardInventory__.hasEnoughCardsForMatch())
            add("You don't have enough cards? I can give you some!").action_Set(cAction.crCardGame_GiveStarterCards(null));
        add("Weee heee! Let's go!");
        // This is added after all lines, making the card game event the final entry this method
        // queues.
        addCutsceneEvent(ref DBCutsceneTQ.CUTSCENE_EVENT___CARD_GAME);
    }

    private void diaConstruct_RandomCardString()
    {
        // Every variant below embeds this game name.
        string str_game = cLanguage.CARDGAME_NAME.mNameWithColor;
        cCardInventory_CharacterUnique cardChar = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

        // A roll of 0 to 8 picks one line set; any other result lands in the final else, which
        // asks about the game's name.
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
        // The count is logged before the check, so it appears in the log even when the method then
        // adds nothing.
        cUtil.log("cardChar.mContainer_Card_CollectedFromPlayer_Total=" + cardChar.mContainer_Card_CollectedFromPlayer_Total.ToString());
        // No cards collected from the player, or a negative count, means no taunt is added.
        if (cardChar.mContainer_Card_CollectedFromPlayer_Total <= 0)
        {
            return;
        }

        // Each of 0 to 5 adds exactly one gold-orange line; other values queue nothing.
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

        // A total card count of zero or below returns before any line is added.
        if (cDialogueManager.mSource_TalkingToCharacter.mCardInventory.mContainer_Card_Total <= 0)
        {
            return;
        }

        // Each of 0 to 5 adds one blueIce-coloured line; other values add nothing.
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
