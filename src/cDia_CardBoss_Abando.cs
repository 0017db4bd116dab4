/*
 * Builds a card boss's dialogue, which ends by starting a card match. The entry method queues
 * fixed lines with add(). If the player's current entity lacks enough cards for a match, it
 * inserts a line carrying the starter-card action before the closing line and the card-game
 * cutscene event. Three private helpers queue one random line each from the talking character's
 * card state: one always, one only when that character holds cards collected from the player, and
 * one only when its card total is above zero.
 */
using UnityEngine;


public class cDia_CardBoss_Abando: cDia__BrilalorHelper
{
    /// <summary>
    /// Lines are queued in call order, so the greeting comes first and the card-game event is
    /// queued last, after every spoken line.
    /// </summary>
    protected override void diaConstruct_Entry()
    {
        add("Cat.");
        add("You may have beaten me in battle but I do not respect you, cat.");
        add("If you truly want to impress me, then we shall battle once more...");
        add("In Fyued!");


        // Checks the player's controlled entity rather than the character being spoken to; when
        // that entity already has enough cards, the starter-card line is skipped entirely.
        if (!cPlayer.getMainPlayer().mCurrentlyControllingEntity.mPlayerData.mCardInventory__.hasEnoughCardsForMatch())
        {
            // action_Set attaches the starter-card action to this line, and the line is queued
            // before the match event so the cards are handed over before play starts.
            add("You don't have enough cards? Here, take some - cat.").action_Set(cAction.crCardGame_GiveStarterCards());
        }

        // Final spoken line; the card-game cutscene event is queued directly after it, so the
        // match starts once this line is done.
        add("Let's play, cat.");

        /// Start a match!
        this.addCutsceneEvent(ref DBCutsceneTQ.CUTSCENE_EVENT___CARD_GAME);
    }

    /// <summary>
    /// Picks one of ten banter variants from cUtil.randomInt(0, 10) and embeds the coloured game
    /// name from cLanguage in most of them.
    /// </summary>
    void diaConstruct_RandomCardString()
    {

        string CARD_GAME_STRING = cLanguage.CARDGAME_NAME.mNameWithColor;
        cCardInventory_CharacterUnique currentCharacterCardInventory = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

        // Values 0 to 8 each get their own branch, and any other value falls to the last else, so
        // every call queues at least one line.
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

        // Logs the count before the check, so the value appears in the log even when no line is
        // added.
        cUtil.log("cardChar.mContainer_Card_CollectedFromPlayer_Total=" + currentCharacterCardInventory.mContainer_Card_CollectedFromPlayer_Total.ToString());

        // Only a character holding at least one card collected from the player says one of these
        // lines; with a count of zero, nothing is queued.
        if (currentCharacterCardInventory.mContainer_Card_CollectedFromPlayer_Total > 0)
        {
            // The branches cover 0 to 5, so a roll outside that range adds no line.
            int rng = cUtil.randomInt(0,6);
            if (rng == 0)
            {
                add(cTextCol.goldOrange("I still have some of your cards!"));
            }else if (rng == 1)
            {
                add(cTextCol.goldOrange("Do you miss those cards I took from you?"));
            }else if (rng == 2)
            {
                add(cTextCol.goldOrange("I'm still keeping your cards!"));
            }else if (rng == 3)
            {
                add(cTextCol.goldOrange("Remember when you lost that card to me?"));
            }else if (rng == 4)
            {
                add(cTextCol.goldOrange("Ha, I've still got your cards!"));
            }else if (rng == 5)
            {
                add(cTextCol.goldOrange("You should try win your cards back!"));
            }
        }

    }
    /// <summary>
    /// Queues one blue-tinted line only when the talking character's total card count is above
    /// zero; it checks the total, not a separate count.
    /// </summary>
    void diaConstruct_RandomCardString_HasShinyCards()
    {
        string CARD_GAME_STRING = cLanguage.CARDGAME_NAME.mNameWithColor;
        cCardInventory_CharacterUnique currentCharacterCardInventory = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;


        if (currentCharacterCardInventory.mContainer_Card_Total > 0)
        {
            // Same 0 to 5 branch layout as the player-cards helper: one line per value, and
            // nothing for any value outside that range.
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
