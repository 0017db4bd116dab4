/*
 * Queues a candy-world NPC's dialogue in two versions chosen by the MainBossKilled_2 global
 * switch: a plea naming the ruling boss and Uzzu before it is activated, brief thanks afterwards.
 */
using UnityEngine;

public class cDia_Candy_NPC_03 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        bool boss1_has_been_killed = DBSwitch.hasBeenActivated(DBSwitchTQ.GlobalSwitch.MainBossKilled_2);
        cPlayer player = cPlayer.getMainPlayer();

        if (!boss1_has_been_killed)
        {
            add("Are you " + charFlewfie + "?");
            add("You're here to save us, right?");
            // Each character name is looked up through DBCharacter.get at build time and spliced
            // into the line text.
            add("The " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_2_3) + " has taken over and is being awful to us all!");
            add("I think she's been tainted by that mean-looking " + DBCharacter.get(DBCharacterTQ.characterEnum.Uzzu) + " cat that was lurking around here...");
        }
        else
        {
            add("Thank you for saving us " + charFlewfie + "!");
            add("I don't know what we'd do without you!");
        }
    }
}
