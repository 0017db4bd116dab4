/*
 * Test and BunDrop dialogue. cDia_AkaTest derives straight from cDia, queues three fixed test
 * lines and carries its own copy of the three random card-game line builders. cDia_BundropOnMap
 * greets with two noises drawn from a fixed list and offers starter cards when
 * hasEnoughCardsForMatch is false. It then queues the card-game cutscene event, without the
 * collectable checks Glop uses. Each random builder picks one branch per call and appends at most
 * three lines.
 */
using System.Linq;
using UnityEngine;
 

public partial class cDia_AkaTest : cDia
{
    /// <summary>
    /// Three fixed lines, with no character, slot or ending event.
    /// </summary>
    protected override void diaConstruct_Entry()
    {
        add("Hello there!");
        add("Testing some dialogue!");
        add("Hellooo Tester!");
    }
}

public partial class cDia_AkaTest : cDia
{
    /// <summary>
    /// Same ten-way opener as in cDia_Glop_CardGame, reading the card game's coloured name from
    /// cLanguage; any value outside 0 to 8 falls to the final branch.
    /// </summary>
    void diaConstruct_RandomCardString()
    {
        string cardGameStr = cLanguage.CARDGAME_NAME.mNameWithColor;

        var cardChar = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

        // A draw of 1 gives three lines, the most any branch adds; draws of 4, 5 and 8 give one.
        int random = cUtil.randomInt(0,10);
        if(random == 0)
        {
            add("Oh, you want to play " + cardGameStr + "?");
            add("Well, I hope you're good!");
            return;
        }
        else if( random == 1)
        {
            add(cardGameStr + "?");
            add("What is that?");
            add("Just kidding, let's go!");
            return;
        }
        else if( random == 2)
        {
            add("I wouldn't get your hopes up...");
            add("I'm pretty good at " + cardGameStr + ", you know?");
            return;
        }
        else if( random == 3)
        {
            add("Finally, someone who wants to play " + cardGameStr + "!");
            add("Well what are we waiting for!");
            return;
        }
        else if( random == 4)
        {
            add("Brave of you to think you can beat me at " + cardGameStr + "!");
            return;
        }
        else if( random == 5)
        {
            add("Oh let's play " + cardGameStr + "!");
            return;
        }
        else if( random == 6)
        {
            add(cardGameStr + "? At a time like this?");
            add("I suppose there's nothing better to do!");
            return;
        }
        else if( random == 7)
        {
            add("Fine, I suppose a have a few minutes for " + cardGameStr + "...");
            add("This better be entertaining!");
            return;
        }
        else if( random == 8 )
        {
            add(cardGameStr + " is my favourite, let's play!");
            return;
        }
        else
        {
            add("Do you know why they call it " + cardGameStr + "?");
            add("I don't...");
        }


    }

    /// <summary>
    /// Adds at most one gold-orange taunt, and nothing when the talking character holds no cards
    /// collected from the player.
    /// </summary>
    void diaConstruct_RandomCardString_HasPlayerCards()
    {
        string cardGameStr = cLanguage.CARDGAME_NAME.mNameWithColor;

        var cardChar = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;
        // The log runs before the zero check, so it is written even when no taunt follows.
        cUtil.log("cardChar.mContainer_Card_CollectedFromPlayer_Total=" + cardChar.mContainer_Card_CollectedFromPlayer_Total.ToString());
        if(cardChar.mContainer_Card_CollectedFromPlayer_Total<=0)
        {
            return;
        }

        // Six branches for values 0 to 5; any other value leaves the dialogue unchanged.
        int random = cUtil.randomInt(0,6);
        if(random == 0)
        {
            add(cTextCol.goldOrange("I still have some of your cards!"));
            return;
        }
        else if( random == 1)
        {
            add(cTextCol.goldOrange("Do you miss those cards I took from you?"));
            return;
        }
        else if( random == 2)
        {
            add(cTextCol.goldOrange("I'm still keeping your cards!"));
            return;
        }
        else if( random == 3)
        {
            add(cTextCol.goldOrange("Remember when you lost that card to me?"));
            return;
        }
        else if( random == 4)
        {
            add(cTextCol.goldOrange("Ha, I've still got your cards!"));
            return;
        }
        else if( random == 5)
        {
            add(cTextCol.goldOrange("You should try win your cards back!"));
            return;
        }
    }


    /// <summary>
    /// Adds at most one blue line about a shiny card, skipped entirely when the character's card
    /// total is zero or less.
    /// </summary>
    void diaConstruct_RandomCardString_HasShinyCards()
    {
        string cardGameStr = cLanguage.CARDGAME_NAME.mNameWithColor;

        var cardChar = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;
        if(cardChar.mContainer_Card_Total<=0)
        {
            return;
        }

        // The branches here have no return, but the else-if chain still stops after the first
        // match.
        int random = cUtil.randomInt(0,6);
        if(random == 0)
        {
            add(cTextCol.blueIce("I've got a shiny card!"));
        }
        else if( random == 1)
        {
            add(cTextCol.blueIce("Don't take my shiny card!"));
        }
        else if( random == 2)
        {
            add(cTextCol.blueIce("I'll beat you with my shiny card!"));
        }
        else if( random == 3)
        {
            add(cTextCol.blueIce("Maybe I'll use my shiny card!"));
        }
        else if( random == 4)
        {
            add(cTextCol.blueIce("Play me enough and I might use my shiny card!"));
        }
        else if( random == 5)
        {
            add(cTextCol.blueIce("I'll use my shiny!"));
        }
    }
}

public partial class cDia_BundropOnMap : cDia__BrilalorHelper
{
    /// <summary>
    /// Ten fixed greeting sounds, shared by every instance because the array is static.
    /// </summary>
    private static string[] bundropNoise = {
        "Blip", "Belip", "Blup", "Blop", "Bolop", "Bulup", "Bup", "Bloup", "Boloup", "Bleep"
    };

    string GetBundropNoise()
    {
        // The index is drawn with the array length as the upper argument, so the lookup stays in
        // range only while randomInt returns values below that argument.
        return bundropNoise[cUtil.randomInt(0, bundropNoise.Length)];
    }

    /// <summary>
    /// No collectable or puzzle state is checked, unlike Glop: the BunDrop always greets, may offer
    /// cards, and then starts the card game.
    /// </summary>
    protected override void diaConstruct_Entry()
    {
        cCharacterData cFlew = GetChar_Flewfie();

        string bunNoise1;
        string bunNoise2;

        // The two noises are drawn independently, so they can be the same word. Each is reused
        // below: noise1 for the card offer and noise2 for the send-off.
        bunNoise1 = GetBundropNoise();
        bunNoise2 = GetBundropNoise();
        add(bunNoise1 + " " + bunNoise2 + "!");

        // Same check as Glop: starter cards are attached as an action to the offer line, which is
        // queued only when hasEnoughCardsForMatch is false.
        if(!cPlayer.getMainPlayer().mCurrentlyControllingEntity.mPlayerData.mCardInventory__.hasEnoughCardsForMatch())
        {
            add(bunNoise1 + "! You don't have enough cards? I can give you some!").action_Set(cAction.crCardGame_GiveStarterCards());
        }

        add(bunNoise2 + "! Let's play Fyued!");

        // Queued last, after the greeting and any offer. No switch is registered here, unlike
        // Glop's first-time branch.
        addCutsceneEvent(ref DBCutsceneTQ.CUTSCENE_EVENT___CARD_GAME);
    }
}


public partial class cDia_BundropOnMap : cDia__BrilalorHelper
{
    /// <summary>
    /// Another copy of the random opener builder; its branches and lines match the cDia_AkaTest
    /// version.
    /// </summary>
    void diaConstruct_RandomCardString()
    {
        string cardGameStr = cLanguage.CARDGAME_NAME.mNameWithColor;

        var cardChar = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

        // Example: a draw of 4 adds the single "Brave of you" line and returns.
        int random = cUtil.randomInt(0,10);
        if(random == 0)
        {
            add("Oh, you want to play " + cardGameStr + "?");
            add("Well, I hope you're good!");
            return;
        }
        else if( random == 1)
        {
            add(cardGameStr + "?");
            add("What is that?");
            add("Just kidding, let's go!");
            return;
        }
        else if( random == 2)
        {
            add("I wouldn't get your hopes up...");
            add("I'm pretty good at " + cardGameStr + ", you know?");
            return;
        }
        else if( random == 3)
        {
            add("Finally, someone who wants to play " + cardGameStr + "!");
            add("Well what are we waiting for!");
            return;
        }
        else if( random == 4)
        {
            add("Brave of you to think you can beat me at " + cardGameStr + "!");
            return;
        }
        else if( random == 5)
        {
            add("Oh let's play " + cardGameStr + "!");
            return;
        }
        else if( random == 6)
        {
            add(cardGameStr + "? At a time like this?");
            add("I suppose there's nothing better to do!");
            return;
        }
        else if( random == 7)
        {
            add("Fine, I suppose a have a few minutes for " + cardGameStr + "...");
            add("This better be entertaining!");
            return;
        }
        else if( random == 8 )
        {
            add(cardGameStr + " is my favourite, let's play!");
            return;
        }
        else
        {
            add("Do you know why they call it " + cardGameStr + "?");
            add("I don't...");
        }
    }

    /// <summary>
    /// Same early return when the collected-from-player total is zero or less.
    /// </summary>
    void diaConstruct_RandomCardString_HasPlayerCards()
    {
        string cardGameStr = cLanguage.CARDGAME_NAME.mNameWithColor;

        var cardChar = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;
        // Logged before the check, on every call.
        cUtil.log("cardChar.mContainer_Card_CollectedFromPlayer_Total=" + cardChar.mContainer_Card_CollectedFromPlayer_Total.ToString());
        if(cardChar.mContainer_Card_CollectedFromPlayer_Total<=0)
        {
            return;
        }

        int random = cUtil.randomInt(0,6);
        if(random == 0)
        {
            add(cTextCol.goldOrange("I still have some of your cards!"));
            return;
        }
        else if( random == 1)
        {
            add(cTextCol.goldOrange("Do you miss those cards I took from you?"));
            return;
        }
        else if( random == 2)
        {
            add(cTextCol.goldOrange("I'm still keeping your cards!"));
            return;
        }
        else if( random == 3)
        {
            add(cTextCol.goldOrange("Remember when you lost that card to me?"));
            return;
        }
        else if( random == 4)
        {
            add(cTextCol.goldOrange("Ha, I've still got your cards!"));
            return;
        }
        else if( random == 5)
        {
            add(cTextCol.goldOrange("You should try win your cards back!"));
            return;
        }
    }


    /// <summary>
    /// Shiny-card boast, selected as in the other copies; a draw outside 0 to 5 adds no line.
    /// </summary>
    void diaConstruct_RandomCardString_HasShinyCards()
    {
        string cardGameStr = cLanguage.CARDGAME_NAME.mNameWithColor;

        var cardChar = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;
        if(cardChar.mContainer_Card_Total<=0)
        {
            return;
        }

        int random = cUtil.randomInt(0,6);
        if(random == 0)
        {
            add(cTextCol.blueIce("I've got a shiny card!"));
        }
        else if( random == 1)
        {
            add(cTextCol.blueIce("Don't take my shiny card!"));
        }
        else if( random == 2)
        {
            add(cTextCol.blueIce("I'll beat you with my shiny card!"));
        }
        else if( random == 3)
        {
            add(cTextCol.blueIce("Maybe I'll use my shiny card!"));
        }
        else if( random == 4)
        {
            add(cTextCol.blueIce("Play me enough and I might use my shiny card!"));
        }
        else if( random == 5)
        {
            add(cTextCol.blueIce("I'll use my shiny!"));
        }
    }
}
