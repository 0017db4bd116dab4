/*
 * Queues a tutorial fairy's coin dialogue in one of three versions, chosen from the
 * m_SavedSwitch_GotGoin switch and the state of the m_Gate object.
 */
using UnityEngine;

public class cDia_Tutorial_Fairy_3 : cDia__BrilalorHelper
{
    public cMapObjectType m_Gate;
    public cSavedSwitch m_SavedSwitch_GotGoin;
    public cCameraExtraFollowTarget_DuringDialogue m_CameraLookAt;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        
        // This switch is checked first and returns early, so once it is activated the gate's state
        // no longer matters.
        if (m_SavedSwitch_GotGoin.mHasBeenActivated__)
        {
            add("You found a " + Get_Coin() + "!");
            add("If you collect 5 " + Get_Coin(true) + ", maybe something special will happen!");
            add("...I think...!");
            return;
        }
        // While the coin has not been taken, an activated gate urges the player inside; otherwise
        // the fairy hints at finding and shooting a button.
        if (m_Gate.switch_IsActivated())
        {
            add("You opened the gate to the " + Get_Coin() + "!");
            add(m_CameraLookAt, "Quick, get in there and claim your prize!");
        }
        else
        {
            add(charFlewfie + "! Look!");
            add(m_CameraLookAt, "There seems to be a " + Get_Coin() + " trapped in this little room here...");
            add("Maybe you can look around for a way to open the door?");
            add("If you find a button, shoot it and come back here!");
        }
    }
}
