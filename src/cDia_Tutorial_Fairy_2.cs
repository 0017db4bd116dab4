/*
 * Queues a healing tutorial. The lines that mention the heart container are added with
 * m_CameraLookAt, and touch players get two extra lines about the beam button.
 */
using UnityEngine;

public class cDia_Tutorial_Fairy_2 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;
    public cCameraExtraFollowTarget_DuringDialogue m_CameraLookAt;
    protected override void diaConstruct_Entry()
    {
        add("Oh! Hello!");
        add(m_CameraLookAt, "Do you see this " + Get_HeartContainer() + ", here?");

        add(m_CameraLookAt, "If you get low on " + Get_Health() + ", use your special " + Get_Beam() + " to scoop up some " + Get_Heart(true) + " to heal!");
        add("It can save you from a tricky situation!");
        // The touch check comes last, so the touch lines follow the shared ones.
        if (IsUsingTouch())
        {
            add("To use your " + Get_Beam() + ", press the beam button on the right side of the screen!");
            add("You can turn it on and off that way!");
        }
    }
}
