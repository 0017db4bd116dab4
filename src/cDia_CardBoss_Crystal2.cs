/*
 * Dialogue for a card boss whose lines change depending on whether a major boss has been defeated,
 * and which ends in a card match. The entry method branches once on a global switch and inserts
 * names from helper calls into several lines. It adds a starter-card action line only when the
 * player's controlled entity lacks enough cards, and queues the card-game cutscene event last.
 * Three private helpers can each queue one random line based on the talking character's card
 * counts. Two of them are gated and add nothing when their count is zero.
 */
using UnityEngine;


public class cDia_CardBoss_Crystal2: cDia__BrilalorHelper
{


    /// <summary>
    /// The greeting lines are queued before the switch branch, so they play in every case, and only
    /// the middle passage changes.
    /// </summary>
    protected override void diaConstruct_Entry()
    {
        // Captured once, so the choice between the two passages is fixed when this dialogue is
        // constructed.
        bool hasDefeatedKjuremei = DBSwitch.hasBeenActivated(DBSwitchTQ.GlobalSwitch.MainBossKilled_5);


        add(GetChar_Flewfie() + "!!! Did you enjoy our battle?");

        add("It was really fun " + GetChar_Flewfie() + "!");

        if (!hasDefeatedKjuremei)
        {
            // The null-conditional ?.ToString() gives null when GetChar_Uzzu() returns null, and
            // string concatenation treats null as empty, so the line then reads with no name
            // instead of throwing.
            add("Seriously though, I'm SO SORRY I was under " + GetChar_Uzzu()?.ToString() + "'s spell...");
            add("We ended up creating such a powerful dragon from crystal...");
            add(DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_5_4) + " will no easy feat... make sure you are prepared!");
        }
        else
        {
            add("Oh wow you defeated " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_5_4) + "!?");
            // Uses the same null-conditional pattern as the line above: a null result from
            // GetChar_Flewfie() leaves the name out of the line.
            add(GetChar_Flewfie()?.ToString() + "!!! You are amazinggg!");
        }

        add("Well, " + GetChar_Flewfie() + "!!! How about we have some Fyued fun!?");



        // Checks the main player's controlled entity; when it already has enough cards, no line or
        // action is added here.
        if (!cPlayer.getMainPlayer().mCurrentlyControllingEntity.mPlayerData.mCardInventory__.hasEnoughCardsForMatch())
        {
            // Attaching the action to a line queued before the match event means the starter cards
            // are given first.
            add("You don't have enough cards? I can give you some!").action_Set(cAction.crCardGame_GiveStarterCards());
        }
         
        // Last spoken line before the card-game event, with the name from GetChar_Flewfie()
        // inserted.
        add("Let's playyy "+ GetChar_Flewfie() + "!!!");

        /// Start a match!
        this.addCutsceneEvent(ref DBCutsceneTQ.CUTSCENE_EVENT___CARD_GAME);
    }



    void diaConstruct_RandomCardString()
    {
        string CARD_GAME_STRING = cLanguage.CARDGAME_NAME.mNameWithColor;
        cCardInventory_CharacterUnique currentCharacterCardInventory = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

        // Values 0 to 8 pick their own branch and anything else falls to the final else, so
        // exactly one variant is queued on each call.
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

        cUtil.log("cardChar.mContainer_Card_CollectedFromPlayer_Total=" + currentCharacterCardInventory.mContainer_Card_CollectedFromPlayer_Total.ToString());

        // Only a character that has collected cards from the player can say these lines; a count
        // of zero adds nothing.
        if (currentCharacterCardInventory.mContainer_Card_CollectedFromPlayer_Total > 0)
        {
            // Values 0 to 5 map one-to-one to the six lines; any other value adds none.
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


        // Gated on the talking character's total card count, so the blue-tinted line appears only
        // when that total is above zero.
        if (currentCharacterCardInventory.mContainer_Card_Total > 0)
        {
            // Each value 0 to 5 adds one line, and any other value adds none.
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
