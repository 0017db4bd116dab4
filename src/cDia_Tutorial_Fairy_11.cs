/*
 * Queues a fixed four-line hint about boosting the spaceship, whose name comes from Get_Spaceship,
 * with no conditions.
 */
using UnityEngine;

public class cDia_Tutorial_Fairy_11 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        cPlayer player = cPlayer.getMainPlayer();

        add("Hi " + charFlewfie + "!");
        add("Did you know you can make your " + Get_Spaceship() + " go faster?");
        add("I heard there was a Boost button or something like that!");
        add("Zapping around might help dodge some of those... things that try hit you all the time!");
    }
}
