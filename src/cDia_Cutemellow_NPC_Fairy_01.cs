/*
 * Queues a fixed three-line hint about treasure chests, greeting the player by the character name
 * from GetChar_Flewfie, with no conditions.
 */
using UnityEngine;

public class cDia_Cutemellow_NPC_Fairy_01 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        cPlayer player = cPlayer.getMainPlayer();

        add("Hello " + charFlewfie + "!");
        add("Have you seen these mysterious Treasure Chests scattered around?");
        add("I think if you collect a bunch of stuff maybe you can open them!");
    }
}
