/*
 * Dialogue script for card-game talk. Its entry builder adds nothing. Three private builders each
 * draw a random number and add lines by its value. The first adds a random greeting that names the
 * card game. The second adds a taunt only when the talking character has taken cards from the
 * player. The third adds a shiny-card boast only when the character holds any cards. Each builder
 * reads the character from cDialogueManager.mSource_TalkingToCharacter, so one must be set when a
 * builder runs.
 */
using UnityEngine;

public class cDia__CardGeneric : cDia {

    /// <summary>
    /// Left empty, so this script shows no lines unless another builder adds them.
    /// </summary>
    protected override void diaConstruct_Entry() {
    }

    private void
        diaConstruct_RandomCardString() {
        
        // The card game's name with its colour tags, joined into several of the lines below.
        var cardName = cLanguage.CARDGAME_NAME.mNameWithColor;

        var charData = cDialogueManager.mSource_TalkingToCharacter;
        cCardInventory_CharacterUnique cardChar = charData.mCardInventory;

        // Ten outcomes are handled: branches 0 to 8 each have their own lines, and every other
        // value falls to the last branch.
        int rand = cUtil.randomInt(0, 10);

        // A branch can add one or two lines; for example, 1 adds three lines in a row.
        if (rand == 0) {
            add("Oh, you want to play " + cardName + "?");
            add("Well, I hope you're good!");
        } else if (rand == 1) {
            add(cardName + "?");
            add("What is that?");
            add("Just kidding, let's go!");
        } else if (rand == 2) {
            add("I wouldn't get your hopes up...");
            add("I'm pretty good at " + cardName + ", you know?");
        } else if (rand == 3) {
            add("Finally, someone who wants to play " + cardName + "!");
            add("Well what are we waiting for!");
        } else if (rand == 4) {
            add("Brave of you to think you can beat me at " + cardName + "!");
        } else if (rand == 5) {
            add("Oh let's play " + cardName + "!");
        } else if (rand == 6) {
            add(cardName + "? At a time like this?");
            add("I suppose there's nothing better to do!");
        } else if (rand == 7) {
            add("Fine, I suppose a have a few minutes for " + cardName + "...");
            add("This better be entertaining!");
        } else if (rand == 8) {
            add(cardName + " is my favourite, let's play!");
        } else {
            add("Do you know why they call it " + cardName + "?");
            add("I don't...");
        }
        
    }

    private void
        diaConstruct_RandomCardString_HasPlayerCards() {
        var cardName = cLanguage.CARDGAME_NAME.mNameWithColor;

        var charData = cDialogueManager.mSource_TalkingToCharacter;
        cCardInventory_CharacterUnique cardChar = charData.mCardInventory;

        // Logs the count of cards taken from the player before deciding whether to speak.
        cUtil.log("cardChar.mContainer_Card_CollectedFromPlayer_Total=" +
                  cardChar.mContainer_Card_CollectedFromPlayer_Total);

        // A zero or negative count returns before anything is added, so the dialogue gets no taunt
        // line.
        if (cardChar.mContainer_Card_CollectedFromPlayer_Total <= 0)
            return;

        // Only values 0 to 5 have a branch; any other value adds no line.
        int rand = cUtil.randomInt(0, 6);

        if (rand == 0) {
            add(cTextCol.goldOrange("I still have some of your cards!"));
        } else if (rand == 1) {
            add(cTextCol.goldOrange("Do you miss those cards I took from you?"));
        } else if (rand == 2) {
            add(cTextCol.goldOrange("I'm still keeping your cards!"));
        } else if (rand == 3) {
            add(cTextCol.goldOrange("Remember when you lost that card to me?"));
        } else if (rand == 4) {
            add(cTextCol.goldOrange("Ha, I've still got your cards!"));
        } else if (rand == 5) {
            add(cTextCol.goldOrange("You should try win your cards back!"));
        }
    }

    private void
        diaConstruct_RandomCardString_HasShinyCards() {
        var cardName = cLanguage.CARDGAME_NAME.mNameWithColor;

        var charData = cDialogueManager.mSource_TalkingToCharacter;
        cCardInventory_CharacterUnique cardChar = charData.mCardInventory;

        // The guard checks the character's total card count; with none, no line is added.
        if (charData.mCardInventory.mContainer_Card_Total <= 0)
            return;

        // Same six-way pick as the taunt builder, with each line coloured blue-ice instead of
        // gold-orange.
        int rand = cUtil.randomInt(0, 6);

        if (rand == 0) {
            add(cTextCol.blueIce("I've got a shiny card!"));
        } else if (rand == 1) {
            add(cTextCol.blueIce("Don't take my shiny card!"));
        } else if (rand == 2) {
            add(cTextCol.blueIce("I'll beat you with my shiny card!"));
        } else if (rand == 3) {
            add(cTextCol.blueIce("Maybe I'll use my shiny card!"));
        } else if (rand == 4) {
            add(cTextCol.blueIce("Play me enough and I might use my shiny card!"));
        } else if (rand == 5) {
            add(cTextCol.blueIce("I'll use my shiny!"));
        }
    }
}
