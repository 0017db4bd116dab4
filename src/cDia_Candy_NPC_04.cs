/*
 * Queues a fixed two-line remark pointing the player to another NPC, appended in order with no
 * conditions or game-state checks.
 */
using UnityEngine;

public class cDia_Candy_NPC_04 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        cPlayer player = cPlayer.getMainPlayer();

        add("Did you talk to that big soda cup over there?");
        add("Such a pretty looking cup, it really makes this place shine!");
    }
}
