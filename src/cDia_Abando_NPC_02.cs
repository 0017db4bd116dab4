/*
 * Builds an NPC's dialogue in one of two versions chosen by the MainBossKilled_3 global switch.
 * Before the switch is activated, the NPC describes the boss and asks for help; after it is
 * activated, the NPC thanks the player.
 */
using UnityEngine;

public class cDia_Abando_NPC_02 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        // The switch is read once when the dialogue is built, so the chosen branch reflects its
        // state at that moment.
        bool boss3_has_been_killed = DBSwitch.hasBeenActivated(DBSwitchTQ.GlobalSwitch.MainBossKilled_3);
        cPlayer player = cPlayer.getMainPlayer();

        if (!boss3_has_been_killed)
        {
            add("Hi " + charFlewfie + "!");
            add("We are quite a peaceful world, but lately " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_3_4) + " has been really cruel to us...");
            add("There's a lot of hostility and I think it has something to do with " + GetChar_Uzzu() + "...");
            add("Please help us!");
        }
        else
        {
            add("" + charFlewfie + "!");
            add("You did it!");
            add("Ever since you defeated " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_3_4) + ", things have been much more peaceful round here!");
            add("Thank you so much!");
        }
    }
}
