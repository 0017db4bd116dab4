/*
 * Queues a tutorial fairy's map dialogue in two versions chosen by the m_MapBubble saved switch:
 * praise once it is activated, and before that a prompt to shoot the bubble.
 */
using UnityEngine;

public class cDia_Tutorial_Fairy_5 : cDia__BrilalorHelper
{
    public cSavedSwitch m_MapBubble;
    public cCameraExtraFollowTarget_DuringDialogue m_CameraLookAt;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        if (m_MapBubble.mHasBeenActivated__)
        {
            add("Wow you did it! You unlocked a " + Get_Map() + " for this area!");
            add("You should always look out for these, they can help you if you get lost!");
        }
        else
        {
            add("Ohhh look at this " + charFlewfie + "!");
            // Only this line passes the camera target.
            add(m_CameraLookAt, "It's a " + Get_MapBubble() + "!");
            add("You should shoot it and see what happens!");
        }
    }
}
