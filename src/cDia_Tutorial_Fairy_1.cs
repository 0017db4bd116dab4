/*
 * Queues a shooting tutorial whose middle lines match the player's most recent input method and
 * platform.
 */
using UnityEngine;

public class cDia_Tutorial_Fairy_1 : cDia__BrilalorHelper
{
    public cCutsceneData cutscene;

    protected override void diaConstruct_Entry()
    {
        cCharacterData charFlewfie = GetChar_Flewfie();
        cPlayer player = cPlayer.getMainPlayer();

        add("Hello there " + charFlewfie + "!");
        add("Did you know that your " + Get_Spaceship() + " can shoot bullets?");
        // Mouse and keyboard is tested first, so touch wording appears only when the last input
        // was not mouse and keyboard; every other case gets gamepad wording.
        if (player.mInputManager_Mem.mMostRecentlyUsedInputMethod == cInputManager.MOSTRECENTLYUSEDINPUTMETHOD_MOUSEKB)
        {
            add("Press and Hold the <i>Left Mouse Button</i> to shoot in the direction of your cursor!");
        }
        else if (IsUsingTouch())
        {
            add("Press and hold on the right side of the screen to bring up the virtual joystick!");
            add("Then move that in any direction to shoot!");
        }
        else
        {
            // Switch and PS4 builds say Right Stick; other platforms say Right analogue Stick.
            if(cUtil.isNintendoSwitch() || cUtil.isPS4())
            {
                add("Tilt and Hold the <i>Right Stick</i> to shoot in any direction!");
            }
            else
            {
                add("Tilt and Hold the <i>Right analogue Stick</i> to shoot in any direction!");
            }
        }
        // This line is appended after the branch, so every version ends on it.
        add("Shooting can help you get past obstacles like wobbly rocks!");
    }
}
