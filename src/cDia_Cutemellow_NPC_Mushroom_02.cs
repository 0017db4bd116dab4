/*
 * Queues a fixed four-line card-game tip. The level name comes from DBLevel.get for the
 * Cutemellow_Lv01_MellowGardens entry, so it follows whatever that lookup returns.
 */
using UnityEngine;

public class cDia_Cutemellow_NPC_Mushroom_02 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        cPlayer player = cPlayer.getMainPlayer();

        add("Hi " + charFlewfie + "!");
        add("Have you played Fyued yet?");
        add("I think the bundrop from " + DBLevel.get(DBLevelTQ.levelSceneEnum.Cutemellow_Lv01_MellowGardens) + " has the easiest cards...");
        add("So if you get stuck, try winning against them first!");
    }
}
