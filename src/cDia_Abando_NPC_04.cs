/*
 * Builds an NPC's dialogue in two versions keyed on the MainBossKilled_3 global switch: a warning
 * about the boss before it is activated, thanks to the player once it is.
 */
using UnityEngine;

public class cDia_Abando_NPC_04 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        bool boss3_has_been_killed = DBSwitch.hasBeenActivated(DBSwitchTQ.GlobalSwitch.MainBossKilled_3);
        cPlayer player = cPlayer.getMainPlayer();

        if (!boss3_has_been_killed)
        {
            // Adding the character data to a string relies on its ToString conversion to supply
            // the shown name.
            add("Hi " + charFlewfie + "!");
            // The boss's displayed name comes from DBCharacter.get, so changing that entry changes
            // both branches.
            add("Have you heard about the frightful " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_3_4) + "?");
            add("She used to be really nice but I think something bad happened recently...");
            add("Ever since that purple cat came to visit us, things have been chaotic around here!");
        }
        else
        {
            add("Hello " + charFlewfie + "!");
            add("I heard that you defeated " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_3_4) + "!");
            add("Thank you so much for saving us all!");
        }
    }
}
