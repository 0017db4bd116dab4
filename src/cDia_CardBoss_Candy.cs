/*
 * Dialogue for a card boss who challenges the player to a rematch. The entry method queues the
 * opening lines and gives starter cards through an action on one line, but only when the player's
 * controlled entity cannot field a match. It then closes with a last line and the card-game
 * cutscene event. Three private helpers queue random lines: one always, and two gated on the
 * talking character's card counts (cards taken from the player, and total cards). Each gated
 * helper adds nothing when its count is zero.
 */
using UnityEngine;


public class cDia_CardBoss_Candy : cDia__BrilalorHelper
{
    /// <summary>
    /// Lines play in the order they are added, and the card-game event is queued after all of them,
    /// so the match begins only once this conversation ends.
    /// </summary>
    protected override void diaConstruct_Entry()
    {
        add("Hmph! So you're the one that defeated me...");
        add("Well, I suppose I was being a bit unreasonable...");
        add("I've already apologised to my sister about everything, she's OK with me staying here...");
        add("Let's see if I can take my revenge out on you with a game of Fyued though!");
        
            

        // The check reads the main player's currently controlled entity, so switching control to
        // another entity changes which inventory decides whether cards are given.
        if (!cPlayer.getMainPlayer().mCurrentlyControllingEntity.mPlayerData.mCardInventory__.hasEnoughCardsForMatch())
        {
            // The action rides on this line and is queued ahead of the match event, so a player
            // short of cards has the starters before play begins.
            add("You don't have enough cards? I can give you some!").action_Set(cAction.crCardGame_GiveStarterCards());
        }

        // Last spoken line before the card-game cutscene event.
        add("Let's play! Hahahaha!");

        /// Start a match!
        this.addCutsceneEvent(ref DBCutsceneTQ.CUTSCENE_EVENT___CARD_GAME);
    }



    /// <summary>
    /// Queues one of ten variants chosen by cUtil.randomInt(0, 10); the variants are one to three
    /// lines long.
    /// </summary>
    void diaConstruct_RandomCardString()
    {
        string CARD_GAME_STRING = cLanguage.CARDGAME_NAME.mNameWithColor;
        cCardInventory_CharacterUnique currentCharacterCardInventory = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

        // Values 0 to 8 have explicit branches, and the final else catches everything else, so
        // this helper never queues nothing.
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

        // The log runs before the check, so a count of zero is still recorded.
        cUtil.log("cardChar.mContainer_Card_CollectedFromPlayer_Total=" + currentCharacterCardInventory.mContainer_Card_CollectedFromPlayer_Total.ToString());

        // Gated on cards the talking character collected from the player: for example, a count of
        // 2 leads to a random gold-orange line, and a count of 0 skips the block.
        if (currentCharacterCardInventory.mContainer_Card_CollectedFromPlayer_Total > 0)
        {
            // Six branches, one for each value 0 to 5, each adding a single line; any other value
            // adds none.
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
    /// <summary>
    /// Gated on the talking character's total card count rather than a shiny-specific count, so any
    /// character holding cards can say these blue-tinted lines.
    /// </summary>
    void diaConstruct_RandomCardString_HasShinyCards()
    {
        string CARD_GAME_STRING = cLanguage.CARDGAME_NAME.mNameWithColor;
        cCardInventory_CharacterUnique currentCharacterCardInventory = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;


        if (currentCharacterCardInventory.mContainer_Card_Total > 0)
        {
            // Same layout as above: values 0 to 5 each add one line, and anything else adds
            // nothing.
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
