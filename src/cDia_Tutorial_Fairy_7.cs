/*
 * Queues a tutorial fairy's secret-area dialogue chosen by whether m_AreaReveal is activated:
 * confirmation afterwards, and before that a hint to fly into the floor.
 */
using UnityEngine;

public class cDia_Tutorial_Fairy_7 : cDia__BrilalorHelper
{
    public cMapObjectType_AreaReveal m_AreaReveal;
    public cCameraExtraFollowTarget_DuringDialogue m_CameraLookAt;
    
    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        if (m_AreaReveal.switch_IsActivated())
        {
            // Get_SecretArea supplies the area's display name in both branches.
            add("Ohh that suspicious floor revealed a " + Get_SecretArea() + "!");
            add("That's so interesting!");
            add("You should always be on the lookout for suspicious floors and walls!");
        }
        else
        {
            add("Hmmm...");
            // Both lines that point at the floor pass m_CameraLookAt; the closing line does not.
            add(m_CameraLookAt, "I think there is something suspicious about the floor beneath us...");
            add(m_CameraLookAt, "" + charFlewfie + "! Why don't you try flying into it?");
            add("I know it sounds silly but... Maybe there is a " + Get_SecretArea() + " down there??");
        }
    }
}
