/*
 * -------------------- CODE STATUS --------------------
 * CODE IS ACTIVE!
 * -----------------------------------------------------
 *
 */


using UnityEngine;

/// <summary>
/// A door an entity opens once by interacting, after a lock check. Opening goes through the switch
/// system, and switch_NotifySwitchValueChanged turns the switch state into open or close
/// animations. Interaction is refused once the switch is active. A cDia on the same object starts
/// dialogue after opening.
/// </summary>
public class cMapObjectType_TrapDoor : cMapObjectType
{
    private const string ANIM_ACTIVATE = "open";
    private const string ANIM_DEACTIVATE = "close";
    public bool mAnimation_Looped;
    public DBAudioSFX_SO.enumMapObject m_SFX_DoorLocked;

    public override bool interaction_CanInteractWith(cEntity e)
    {
        return !switch_IsActivated();
    }


    public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
    {
        //  If already open - CLOSE
        if (switch_IsActivated())
        {
            return;
        }

        //  May be locked
        if (lock_IsLocked(e, true))
        {
            // A locked door shows its help text if it has any and always thuds, then stops before
            // touching the switch.
            string lockString = lock_GetLockedHelpDescription();
            if (lockString != null && lockString != "")
            {
                cWindow_Message.mSpecificClassInstance.reqNew_OK(e.mControlledByPlayer, lockString);
            }


            //  Thud
            cAudioSFX.play(m_SFX_DoorLocked, 1f);

            return;
        }

        
        //  Turn on + open door
        cGameChanger.switch_ProcessSwitch(e, this);

        //  Show unlock message
        {
            // The unlock text goes to the quick message window rather than the OK message window
            // used for lock text.
            string lockString = lock_GetLockUnlockedString();
            if (lockString != null && lockString != "")
            {
                cWindow_QuickMessage.request(lockString);
            }
        }

        
        //  Cool SFX + PARTICLE
        PlaySFX(true);

        //  Trigger dia
        cDia dia = GetComponent<cDia>();
        if (dia != null)
        {
            cGameChanger.dialogue_ReqestFromInteraction_(e.mControlledByPlayer, null, dia);
            // The dialogue window is pushed to the top only when the request actually left it
            // active.
            if (cWindow_Dialogue.mSpecificClassInstance != null && cWindow_Dialogue.mSpecificClassInstance.mIsActive)
            {
                cGUIManager.window_PushToTop(cWindow_Dialogue.mSpecificClassInstance);
            }
        }
    }


    public string mAnimation_OnOpen = "";

    public override void switch_NotifySwitchValueChanged(bool fromInit = false)
    {
        if (testo)
        {
            cUtil.log("ORTJEOJOEJOEJEOFJEFOJEFO 0--------------------- exists!=" + (mSpineHelper != null).ToString());
        }

        if (switch_IsActivated())
        {
            // A custom on-open animation plays once only for a live activation and is followed by
            // the open animation. At init, or with no custom animation, the open animation starts
            // directly.
            if (!fromInit && mAnimation_OnOpen != "")
            {
                //  First play the on-open animation
                if (mSpineHelper != null)
                {
                    mSpineHelper.play(mAnimation_OnOpen, false);
                }

                if (mSpineHelper != null)
                {
                    mSpineHelper.queue(ANIM_ACTIVATE, mAnimation_Looped);
                }
            }
            else
            {
                if (mSpineHelper != null)
                {
                    mSpineHelper.play(ANIM_ACTIVATE, mAnimation_Looped, 0, true, !mAnimation_Looped && fromInit);
                }
            }
        }
        else
        {
            // The last argument is true only for a non-looped animation restored at init, in both
            // the open and close calls.
            if (mSpineHelper != null)
            {
                mSpineHelper.play(ANIM_DEACTIVATE, mAnimation_Looped, 0, true, !mAnimation_Looped && fromInit);
            }
        }


        // Init calls restore the state silently; only live changes play the effect.
        if (!fromInit)
        {
            PlaySFX(true);
        }
    }
}
