/*
 * Queues a fixed three-line hint urging the player to upgrade and to search for items; the lines
 * are appended in order with no conditions.
 */
using UnityEngine;

public class cDia_Candy_NPC_02 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        cPlayer player = cPlayer.getMainPlayer();

        add("Hello there!");
        add("Don't forget to upgrade your UFO!");
        add("There's a lot of items scattered around so make sure you check every sweetie-nook and cranny!");
    }
}
