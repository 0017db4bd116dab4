/*
 * Queues a fixed three-line greeting for an NPC, appended in order; nothing in game state changes
 * the lines.
 */
using UnityEngine;

public class cDia_Abando_NPC_03 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        cPlayer player = cPlayer.getMainPlayer();

        add("Happy spooky day!");
        add("Are you having a good time in our world?");
        add("I haven't been anywhere else, but I hope they have spooky windmills like us!");
    }
}
