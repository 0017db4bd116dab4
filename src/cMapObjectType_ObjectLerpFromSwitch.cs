/*
 * -------------------- CODE STATUS --------------------
 * CODE IS ACTIVE!
 * -----------------------------------------------------
 *
 */


using UnityEngine;

/// <summary>
/// Drives an attached object lerper from a switch, while refusing direct interaction. Activation
/// plays the effect and sets the lerper to true, and deactivation sets it to false without sound.
/// </summary>
public class cMapObjectType_ObjectLerpFromSwitch : cMapObjectType
{
    public cObjectLerper mObjectLerper;

    public void Awake()
    {
        base.Awake();
        if (mObjectLerper == null)
        {
            // Falls back to a lerper on the same object when none was assigned. If neither exists,
            // switch changes only play the sound.
            mObjectLerper = GetComponent<cObjectLerper>();
        }
    }


    public override bool interaction_CanInteractWith(cEntity e)
    {
        return false;
    }


    public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
    {
        
    }

    public override void switch_NotifySwitchValueChanged(bool fromInit = false)
    {
        //  Update target
        if (switch_IsActivated())
        {
            PlaySFX(true);

            if (mObjectLerper != null)
            {
                mObjectLerper.Set(true);
            }
        }
        else
        {
            //  CLOSE
            if (mObjectLerper != null)
            {
                mObjectLerper.Set(false);
            }
        }
    }
}
