/*
 * Queues a tutorial fairy's dialogue about a beamable sphere, keyed on whether m_Gate is
 * activated: one line of praise afterwards, five hint lines before.
 */
using UnityEngine;

public class cDia_Tutorial_Fairy_9 : cDia__BrilalorHelper
{
    public cMapObjectType m_Gate;
    public cCameraExtraFollowTarget_DuringDialogue m_CameraLookAt;
    public cCameraExtraFollowTarget_DuringDialogue m_CameraLookAt_Button;
    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        if (m_Gate.switch_IsActivated())
        {
            add("Well done " + charFlewfie + ", you unlocked the gate!");
        }
        else
        {
            add("Hello there " + charFlewfie + "!");
            // The first two hint lines pass m_CameraLookAt and the last passes
            // m_CameraLookAt_Button, pointing first at the sphere and then at the button.
            add(m_CameraLookAt, "Look at this " + Get_BeamableBlock_Sphere() + "!");
            add(m_CameraLookAt, "It looks like it might be useful for something...");
            add("You should try lifting it with your " + Get_Beam() + "!");
            add(m_CameraLookAt_Button, "There was a suspicious button back up the tunnel, maybe this might be useful for that!");
        }
    }
}
