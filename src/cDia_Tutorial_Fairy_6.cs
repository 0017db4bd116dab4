/*
 * Queues a fixed four-line danger warning with no fields or conditions; the spaceship, health and
 * heart names come from the Get_ helpers.
 */
using UnityEngine;

public class cDia_Tutorial_Fairy_6 : cDia__BrilalorHelper
{
    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();

        add("Ooooh " + charFlewfie + ", be careful - there is danger ahead!");
        add("Not all creatures are friendly like us - some are monsters that will attack you!");
        add("Don't be afraid to use your " + Get_Spaceship() + " to defeat them!");
        add("Remember, if you get low on " + Get_Health() + ", come back here to beam up some " + Get_Heart(true) + "!");
    }
}
