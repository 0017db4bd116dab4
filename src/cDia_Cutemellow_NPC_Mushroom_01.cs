/*
 * Queues a fixed two-line remark pointing the player toward another character, appended in order
 * with no conditions.
 */
using UnityEngine;

public class cDia_Cutemellow_NPC_Mushroom_01 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        cPlayer player = cPlayer.getMainPlayer();

        add("Hello! Have you seen that rabbit near the mirror?");
        add("She keeps talking about fashionable items or something!");
    }
}
