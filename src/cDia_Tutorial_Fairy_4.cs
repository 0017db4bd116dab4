/*
 * Queues a tutorial fairy's dialogue keyed on whether m_Gate is activated; each branch passes its
 * own camera target with the line that points at something.
 */
using UnityEngine;

public class cDia_Tutorial_Fairy_4 : cDia__BrilalorHelper
{
    public cMapObjectType m_Gate;
    public cCameraExtraFollowTarget_DuringDialogue m_CameraLookAt;
    public cCameraExtraFollowTarget_DuringDialogue m_CameraLookAt_Gate;
    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        // Once the gate is activated, only the two success lines are queued, and they use
        // m_CameraLookAt_Gate instead of m_CameraLookAt.
        if (m_Gate.switch_IsActivated())
        {
            add("Hey! You did it!");
            add(m_CameraLookAt_Gate, "Did it open a gateway below...?");
        }
        else
        {
            add(charFlewfie + "! Look at this!");
            add(m_CameraLookAt, "I found this button just above us!");
            add("I wonder what it does??");
            add("Can you try and shoot it with your fancy " + Get_Spaceship() + "?");
        }
    }
}
