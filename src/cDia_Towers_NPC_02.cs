/*
 * Queues a towers NPC's dialogue in two versions chosen by the MainBossKilled_4 global switch: a
 * plea about the creator's change before it is activated, thanks afterwards.
 */
using UnityEngine;

public class cDia_Towers_NPC_02 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        // The switch is read once at build time, so the queued lines reflect its state when the
        // dialogue is constructed.
        bool boss4_has_been_killed = DBSwitch.hasBeenActivated(DBSwitchTQ.GlobalSwitch.MainBossKilled_4);
        cPlayer player = cPlayer.getMainPlayer();

        if (!boss4_has_been_killed)
        {
            add("*Bzzt*");
            add("Hello... Did you hear about our creator, " + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_4_3) + "?");
            add("They have gone quite glitchy recently! Is that the right word?");
            add("" + DBCharacter.get(DBCharacterTQ.characterEnum.BigBoss_4_3) + " used to be such a kind wizard to us all...");
            add("*Bzzt* Please, help us!");
        }
        else
        {
            add("*Bzzt* " + charFlewfie + "!");
            add("You helped us!");
            add("Thank you so much! We owe you everything!");
        }
    }
}
