/*
 * -------------------- CODE STATUS --------------------
 * CODE IS ACTIVE!
 * -----------------------------------------------------
 *
 */

using UnityEngine;

/// <summary>
/// A trap door whose interaction opens the padlock window with mCombination instead of opening
/// directly, and also plays any attached dialogue. Interaction is offered while the switch is off.
/// When the padlock completes, interaction_ProcessPadlockComplete plays the dialogue again. This
/// class never turns the switch on itself.
/// </summary>
public class cMapObjectType_TrapDoor_Padlock : cMapObjectType_TrapDoor
{
    public int mCombination = 453;

    public override bool interaction_CanInteractWith(cEntity e)
    {
        return !switch_IsActivated();
    }


    public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
    {
        if (cWindow_Padlock.mSpecificClassInstance)
        {
            // If no padlock window exists, nothing opens, but the dialogue below still runs.
            cWindow_Padlock.mSpecificClassInstance.request(e.mControlledByPlayer, this, mCombination);
        }

        //  If has dia >> play it
        cDia dia = GetComponent<cDia>();
        if (dia != null)
        {
            cGameChanger.dialogue_ReqestFromInteraction_(e.mControlledByPlayer, null, dia);
            if (cWindow_Dialogue.mSpecificClassInstance != null && cWindow_Dialogue.mSpecificClassInstance.mIsActive)
            {
                cGUIManager.window_PushToTop(cWindow_Dialogue.mSpecificClassInstance);
            }
        }
    }


    public override void interaction_ProcessPadlockComplete(cEntity e)
    {
        //  Force DIA if has
        cDia dia = GetComponent<cDia>();
        if (dia != null)
        {
            // The same dialogue plays on completion as on the first interaction, and the window is
            // pushed to the top only if it became active.
            cGameChanger.dialogue_ReqestFromInteraction_(e.mControlledByPlayer, null, dia);
            if (cWindow_Dialogue.mSpecificClassInstance != null && cWindow_Dialogue.mSpecificClassInstance.mIsActive)
            {
                cGUIManager.window_PushToTop(cWindow_Dialogue.mSpecificClassInstance);
            }
        }
    }
}
