/*
 * Dialogue for a card boss that changes with story progress before offering a card match. The
 * entry method reads a global switch once and picks between two passages about a later boss. It
 * then gives starter cards through a line action only if the player's controlled entity lacks
 * enough for a match, and queues the card-game cutscene event last. Three private helpers can
 * queue one random line each: one always, one only when the talking character holds cards taken
 * from the player, and one only when its total card count is above zero.
 */
using UnityEngine;


public class cDia_CardBoss_Crystal1: cDia__BrilalorHelper
{
    

    protected override void diaConstruct_Entry()
    {
        // Read once at the start of entry, so the branch below reflects the switch state when the
        // dialogue is built, not any change made while it plays.
        bool hasDefeatedKjuremei = DBSwitch.hasBeenActivated(DBSwitchTQ.GlobalSwitch.MainBossKilled_5);


        // The string returned by GetChar_Flewfie() is joined into the line, so the displayed name
        // follows whatever that helper returns.
        add("Thank you, " + GetChar_Flewfie() +" for helping me come to my senses.");

        // With the switch not yet activated, two warning lines about the boss are queued; once it
        // is activated, a single congratulation line replaces them.
        if (!hasDefeatedKjuremei)
        {
            add("I'm afraid I have contributed to creating such a strong force that rules over this realm...");
            // The character from DBCharacter.get is turned into text through string concatenation,
            // so what is shown depends on that object's ToString.
            add(DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_5_4) + " will be a challenging battle for you...");
        }
        else
        {
            add("Well done for defeating " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_5_4) + ", your strength is remarkable.");
        }
        add("How about we cheer ourselves up with some Fyued?");



        // Only a player whose controlled entity fails hasEnoughCardsForMatch sees the extra line,
        // and that line carries the starter-card action.
        if (!cPlayer.getMainPlayer().mCurrentlyControllingEntity.mPlayerData.mCardInventory__.hasEnoughCardsForMatch())
        {
            add("You don't have enough cards? I can give you some!").action_Set(cAction.crCardGame_GiveStarterCards());
        }

        // Closing line; the card-game event queued after it starts the match.
        add("Let's play.");

        /// Start a match!
        this.addCutsceneEvent(ref DBCutsceneTQ.CUTSCENE_EVENT___CARD_GAME);
    }



    /// <summary>
    /// Ten variants chosen by cUtil.randomInt(0, 10): values 0 to 8 map to their own branch and
    /// anything else to the last one, so one variant is always queued.
    /// </summary>
    void diaConstruct_RandomCardString()
    {
        string CARD_GAME_STRING = cLanguage.CARDGAME_NAME.mNameWithColor;
        cCardInventory_CharacterUnique currentCharacterCardInventory = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

        int rng = cUtil.randomInt(0, 10);
        if (rng == 0)
        {
            add("Oh, you want to play " + CARD_GAME_STRING + "?");
            add("Well, I hope you're good!");
        }
        else if (rng == 1)
        {
            add(CARD_GAME_STRING + "?");
            add("What is that?");
            add("Just kidding, let's go!");
        }
        else if (rng == 2)
        {
            add("I wouldn't get your hopes up...");
            add("I'm pretty good at " + CARD_GAME_STRING + ", you know?");
        }
        else if (rng == 3)
        {
            add("Finally, someone who wants to play " + CARD_GAME_STRING + "!");
            add("Well what are we waiting for!");
        }
        else if (rng == 4)
        {
            add("Brave of you to think you can beat me at " + CARD_GAME_STRING + "!");
        }
        else if (rng == 5)
        {
            add("Oh let's play " + CARD_GAME_STRING + "!");
        }
        else if (rng == 6)
        {
            add(CARD_GAME_STRING + "? At a time like this?");
            add("I suppose there's nothing better to do!");
        }
        else if (rng == 7)
        {
            add("Fine, I suppose a have a few minutes for " + CARD_GAME_STRING + "...");
            add("This better be entertaining!");
        }
        else if (rng == 8)
        {
            add(CARD_GAME_STRING + " is my favourite, let's play!");
        }
        else
        {
            add("Do you know why they call it " + CARD_GAME_STRING + "?");
            add("I don't...");
        }



    }
    void diaConstruct_RandomCardString_HasPlayerCards()
    {

        string CARD_GAME_STRING = cLanguage.CARDGAME_NAME.mNameWithColor;
        cCardInventory_CharacterUnique currentCharacterCardInventory = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

        // Logged before the check, so a count of zero still appears in the log.
        cUtil.log("cardChar.mContainer_Card_CollectedFromPlayer_Total=" + currentCharacterCardInventory.mContainer_Card_CollectedFromPlayer_Total.ToString());

        // A count of cards the talking character has taken from the player; a value of zero or
        // less skips every line below.
        if (currentCharacterCardInventory.mContainer_Card_CollectedFromPlayer_Total > 0)
        {
            // Values 0 to 5 each add one gold-orange line; any other value adds none.
            int rng = cUtil.randomInt(0, 6);
            if (rng == 0)
            {
                add(cTextCol.goldOrange("I still have some of your cards!"));
            }
            else if (rng == 1)
            {
                add(cTextCol.goldOrange("Do you miss those cards I took from you?"));
            }
            else if (rng == 2)
            {
                add(cTextCol.goldOrange("I'm still keeping your cards!"));
            }
            else if (rng == 3)
            {
                add(cTextCol.goldOrange("Remember when you lost that card to me?"));
            }
            else if (rng == 4)
            {
                add(cTextCol.goldOrange("Ha, I've still got your cards!"));
            }
            else if (rng == 5)
            {
                add(cTextCol.goldOrange("You should try win your cards back!"));
            }
        }

    }
    void diaConstruct_RandomCardString_HasShinyCards()
    {
        string CARD_GAME_STRING = cLanguage.CARDGAME_NAME.mNameWithColor;
        cCardInventory_CharacterUnique currentCharacterCardInventory = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;


        // Uses the total card count of the talking character, so a character holding even one card
        // qualifies.
        if (currentCharacterCardInventory.mContainer_Card_Total > 0)
        {
            // Each value 0 to 5 adds one blue-tinted line; any other value adds none.
            int rng = cUtil.randomInt(0, 6);
            if (rng == 0)
            {
                add(cTextCol.blueIce("I've got a shiny card!"));
            }
            else if (rng == 1)
            {
                add(cTextCol.blueIce("Don't take my shiny card!"));
            }
            else if (rng == 2)
            {
                add(cTextCol.blueIce("I'll beat you with my shiny card!"));
            }
            else if (rng == 3)
            {
                add(cTextCol.blueIce("Maybe I'll use my shiny card!"));
            }
            else if (rng == 4)
            {
                add(cTextCol.blueIce("Play me enough and I might use my shiny card!"));
            }
            else if (rng == 5)
            {
                add(cTextCol.blueIce("I'll use my shiny!"));
            }
        }

    }
}
