/*
 * NPC dialogue for a BunDrop reward. Glop reads the scene's collectable through the static
 * mInstance and picks lines by state, tested in a fixed order: missing instance, already collected
 * (this time or earlier), puzzle solved, then first-time instructions. The card-game variant keeps
 * that order, but every branch past the null guard offers starter cards when
 * hasEnoughCardsForMatch is false and then queues the card-game cutscene event. Only its
 * first-time branch registers m_Switch with cCardGameManager. A second part of that class holds
 * random flavour-line builders.
 */
using System.Linq;
using UnityEngine;

public class cDia_Glop : cDia__BrilalorHelper
{
    protected override void diaConstruct_Entry()
    {
        // When mInstance is null, Glop gives two placeholder lines and returns, so none of the
        // state checks below run.
        cMapObjectType_BunDropCollectable bunDrop_inScene = cMapObjectType_BunDropCollectable.mInstance;
        if(bunDrop_inScene == null)
        {
            add("Hmmm... I'm a little confused at the moment!");
            add("Please come back later!");
            return;
        }

        //check if its been collected already
        if(bunDrop_inScene.hasCollected() )
        {
            // Inside the collected branch, hasCollected_ThisTime chooses between the
            // congratulation and the already-saved lines. Both paths return without the puzzle or
            // instruction lines.
            if(bunDrop_inScene.hasCollected_ThisTime())
            {
                add("You saved the " + Get_BunDrop() + "! Well done!");
            
                add("Come and find me in another place and maybe we can have fun again!");
            }
            else
            {
                add("You already saved this " + Get_BunDrop() + "!");
                add("You can play again if you want to! Huhop!");
            }
            return;
        }

        //check if solved puzzle already
        if(bunDrop_inScene.hasSolvedPuzzle())
        {
            // Reached only when the drop is not collected, since the collected check returns
            // first. The player is told to pick up the reward.
            add("Oooh! You solved the puzzle! How fun!");

            add("Make sure you grab the " + Get_BunDrop() + "!");
            return;
        }

        //instructions
        if(cLevelManager.mCurrentLevelData.mSceneEnum == DBLevelTQ.levelSceneEnum.Cutemellow_Lv02_MushroomCavern)
        {
            // In the Mushroom Cavern level the instructions add two tips, about green barriers and
            // mirrors, before the usual offer. This branch returns, so the generic lines below are
            // not added as well.
            add("Let's have some fun!");
            
            add("Did you know you can shoot bullets through those green barriers?");

            add("And bullets can bounce of those reflecty mirrors!");

            add("If you can solve my puzzle, I will give you this silly " + Get_BunDrop() + " I found!");

            add("Huhop! Let's go!");

            return;
        }

        // Generic instructions for every other level: the same opening, offer and send-off,
        // without the tips.
        add("Let's have some fun!");

        add("If you can solve my puzzle, I will give you this silly " + Get_BunDrop() + " I found!");


        add("Huhop! Let's go!");
    }
}

public partial class cDia_Glop_CardGame : cDia__BrilalorHelper
{

    /// <summary>
    /// Switch handed to cCardGameManager.SetProcessSwitchOnWinGame when a first-time match is
    /// started.
    /// </summary>
    public cMapObjectType_Button m_Switch;

    protected override void diaConstruct_Entry()
    {
        // Same null guard and check order as cDia_Glop, but every branch past the guard ends by
        // queuing the card-game cutscene event.
        cMapObjectType_BunDropCollectable bunDrop_inScene = cMapObjectType_BunDropCollectable.mInstance;
        if(bunDrop_inScene == null)
        {
            add("Hmmm... I'm a little confused at the moment!");
            add("Please come back later!");
            return;
        }

        //check if its been collected already
        if(bunDrop_inScene.hasCollected() )
        {
            if(bunDrop_inScene.hasCollected_ThisTime())
            {
                add("You saved the " + Get_BunDrop() + "! Well done!");

                // A 0.2 wait comes between the congratulation and the starter-card check, in both
                // collected branches and in the solved branch.
                wait(0.2f);

                // The inventory is reached through the main player's currently controlled entity.
                // The offer line is queued only when hasEnoughCardsForMatch is false, and the
                // give-cards action is attached to that line.
                if(!cPlayer.getMainPlayer().mCurrentlyControllingEntity.mPlayerData.mCardInventory__.hasEnoughCardsForMatch())
                {
                    add("You don't have enough cards? I can give you some!").action_Set(cAction.crCardGame_GiveStarterCards());
                }

                add("Let's play Fyued again! Huhop!");
                // The cutscene event is a static field passed by ref. It is queued last, after any
                // card offer.
                addCutsceneEvent(ref DBCutsceneTQ.CUTSCENE_EVENT___CARD_GAME);
            }
            else
            {
                add("You already saved this " + Get_BunDrop() + "!");

                wait(0.2f);

                if(!cPlayer.getMainPlayer().mCurrentlyControllingEntity.mPlayerData.mCardInventory__.hasEnoughCardsForMatch())
                {
                    add("You don't have enough cards? I can give you some!").action_Set(cAction.crCardGame_GiveStarterCards());
                }

                add("Let's play Fyued again! Huhop!");
                addCutsceneEvent(ref DBCutsceneTQ.CUTSCENE_EVENT___CARD_GAME);
            }

            return;
        }

        //check if solved puzzle already
        if(bunDrop_inScene.hasSolvedPuzzle())
        {
            // Won but not yet collected: the player is reminded to grab the reward, then offered a
            // rematch with the same card check.
            add("Oooh! You won me at Fyued! How fun!");

            add("Make sure you grab the " + Get_BunDrop() + "!");

            wait(0.2f);

            if(!cPlayer.getMainPlayer().mCurrentlyControllingEntity.mPlayerData.mCardInventory__.hasEnoughCardsForMatch())
            {
                add("You don't have enough cards? I can give you some!").action_Set(cAction.crCardGame_GiveStarterCards());
            }

            add("Let's play again though! Huhop!");
            addCutsceneEvent(ref DBCutsceneTQ.CUTSCENE_EVENT___CARD_GAME);
            return;
        }

        //instructions
        add("Let's have some fun!");
        

        // First-time branch: there is no wait here, and the card check follows the offer directly.
        add("If you can beat me at Fyued, I will give you this silly " + Get_BunDrop() + " I found!");

        if(!cPlayer.getMainPlayer().mCurrentlyControllingEntity.mPlayerData.mCardInventory__.hasEnoughCardsForMatch())
        {
            add("You don't have enough cards? I can give you some!").action_Set(cAction.crCardGame_GiveStarterCards());
        }

        add("Huhop! Let's play!");


        // A direct call, run while the sequence is built rather than when a line is shown. It is
        // made only in this first-time branch, before the event is queued.
        cCardGameManager.SetProcessSwitchOnWinGame(m_Switch);
        addCutsceneEvent(ref DBCutsceneTQ.CUTSCENE_EVENT___CARD_GAME);
    }
}


public partial class cDia_Glop_CardGame : cDia__BrilalorHelper
{
    /// <summary>
    /// Picks one of ten openers built around the card game's coloured name. Values 0 to 8 each have
    /// a branch and any other value falls to the last one, so one to three lines are always added.
    /// </summary>
    void diaConstruct_RandomCardString()
    {
        string cardGameStr = cLanguage.CARDGAME_NAME.mNameWithColor;

        var cardChar = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;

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
    /// Taunts about cards taken from the player. The talking character's collected-from-player
    /// total is logged, and nothing is added when it is zero or less.
    /// </summary>
    void diaConstruct_RandomCardString_HasPlayerCards()
    {
        string cardGameStr = cLanguage.CARDGAME_NAME.mNameWithColor;

        var cardChar = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;
        cUtil.log("cardChar.mContainer_Card_CollectedFromPlayer_Total=" + cardChar.mContainer_Card_CollectedFromPlayer_Total.ToString());
        if(cardChar.mContainer_Card_CollectedFromPlayer_Total<=0)
        {
            return;
        }

        // Values 0 to 5 each add one gold-orange line; any other value adds none.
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
    /// Shiny-card boasts: returns with no line when the talking character's card total is zero or
    /// less, otherwise picks one blue line.
    /// </summary>
    void diaConstruct_RandomCardString_HasShinyCards()
    {
        string cardGameStr = cLanguage.CARDGAME_NAME.mNameWithColor;

        var cardChar = cDialogueManager.mSource_TalkingToCharacter.mCardInventory;
        if(cardChar.mContainer_Card_Total<=0)
        {
            return;
        }

        // As above, 0 to 5 each select one line through the else-if chain; other values add
        // nothing.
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
