/*
 * Queues a candy-world NPC's dialogue: a shared opening line, then either a complaint about the
 * ruling boss or thanks for the rescue, depending on the MainBossKilled_2 global switch.
 */
using UnityEngine;

public class cDia_Candy_NPC_01 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        bool boss1_has_been_killed = DBSwitch.hasBeenActivated(DBSwitchTQ.GlobalSwitch.MainBossKilled_2);
        cPlayer player = cPlayer.getMainPlayer();


        // This line is added before the branch, so it opens both versions of the dialogue.
        add("Beep be-beep!");
        if (!boss1_has_been_killed)
        {
            add("Welcome to our candy world!");
            add("Our true queen is missing...");
            add("Her sister, " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_2_3) + " is currently running things and she's so mean!");
        }
        else
        {
            add("Thank you for saving our " + DBCharacter.get(DBCharacterTQ.characterEnum.NPC_Candyverse_TrueRuler) + "!");
            add("It's nice to have things back to normal-ish again!");
        }
    }
}
