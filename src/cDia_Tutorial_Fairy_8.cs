/*
 * Queues a tutorial fairy's gate dialogue keyed on whether m_Gate is activated. Before activation,
 * the hint lines each pass a different camera target, stepping from the gate to the button to the
 * ball tunnel. After activation, only plain lines are queued.
 */
using UnityEngine;

public class cDia_Tutorial_Fairy_8 : cDia__BrilalorHelper
{
    public cMapObjectType m_Gate;
    public cCameraExtraFollowTarget_DuringDialogue m_CameraLookAt_Gate;
    public cCameraExtraFollowTarget_DuringDialogue m_CameraLookAt_Button;
    public cCameraExtraFollowTarget_DuringDialogue m_CameraLookAt_Ball;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        if (m_Gate.switch_IsActivated())
        {
            add("You unlocked the gate!");
            add("I think you're on your own from here, " + charFlewfie + ", be careful!");
            add("Remember to watch your " + Get_Health() + "!");
            add("You can always come back to heal using a nearby " + Get_HeartContainer() + "!");
        }
        else
        {
            add("Are you trying to go further, " + charFlewfie + "?");
            // The three camera targets are used in this order, matching the sequence the lines
            // describe: gate, then button, then ball.
            add(m_CameraLookAt_Gate, "Hmmm... Well it seems like this gate is locked...");
            add(m_CameraLookAt_Button, "... But there is a strange button here?");
            add("Maybe you can try to find an object to help unlock it?");
            add(m_CameraLookAt_Ball, "There might be something if you head down into that tunnel!");
        }
    }
}
