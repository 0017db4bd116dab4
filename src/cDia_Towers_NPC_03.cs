/*
 * Queues a fixed two-line card-game tip suggesting the player build up cards in earlier worlds,
 * with no conditions.
 */
using UnityEngine;

public class cDia_Towers_NPC_03 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        cPlayer player = cPlayer.getMainPlayer();

        add("*Bzzt* Do you know that Fyued game that everyone is playing?");
        add("If you need to build up your cards, play some earlier worlds- I think most players here have strong cards!");
    }
}
