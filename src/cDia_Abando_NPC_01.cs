/*
 * Queues a fixed three-line greeting for an NPC; each add call appends one line in order, and no
 * game state changes what is said.
 */
using UnityEngine;

public class cDia_Abando_NPC_01 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        cPlayer player = cPlayer.getMainPlayer();

        add("Hmmm, more visitors?");
        add("Those cute animals keep saying stuff like \"It's scary here!\"");
        add("I don't get what's so scary! It's just nice and cosy!");
    }
}
