/*
 * Queues a fixed five-line hint about a ball in the area that cannot be beamed up, greeting the
 * player by name; no conditions apply.
 */
using UnityEngine;

public class cDia_Tutorial_Fairy_10 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        cPlayer player = cPlayer.getMainPlayer();

        add("Hi " + charFlewfie + "!");
        add("Do you see that scientific looking ball lying around?");
        add("I heard that the one in here is special! You can't beam it up or anything!... Uh, something like that.");
        add("I suppose that means you just have to let it fall? Oh, I don't know!");
        add("It's too much for my fairy mind to process!");
    }
}
