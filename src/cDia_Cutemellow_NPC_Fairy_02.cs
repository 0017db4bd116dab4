/*
 * Queues a fixed two-line tip about raising UFO power; the empty-string prefix turns the character
 * data into text through string concatenation.
 */
using UnityEngine;

public class cDia_Cutemellow_NPC_Fairy_02 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        cPlayer player = cPlayer.getMainPlayer();

        add("" + charFlewfie + "!");
        add("If you ever get stuck, remember to try and increase the power of your UFO!");
    }
}
