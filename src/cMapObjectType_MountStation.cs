/*
 * -------------------- CODE STATUS --------------------
 * CODE IS ACTIVE!
 * -----------------------------------------------------
 * 
 */


using UnityEngine;

/// <summary>
/// Lets an entity enter or exit a UFO mount at this station, chosen by whether the entity already
/// has a mount extension. The prompt text and the action use the same null check, so they match,
/// and the mount change itself is handed to cGameChanger.
/// </summary>
public class cMapObjectType_MountStation : cMapObjectType
{
    public override string getInteractionDescription(cEntity sourceEntity)
    {
        if (sourceEntity.mExtension_Mount == null)
        {
            return "Enter UFO";
        }
        else
        {
            return "Exit UFO";
        }
    }


    public override bool interaction_CanInteractWith(cEntity e)
    {
        return true;
    }


    public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
    {
        if (e.mExtension_Mount == null)
        {
            //  Play sound
            if (e.mIsOnGround)
            {
                // The jump sound plays only when an entity standing on the ground enters.
                cAudioSFX.play(DBAudioSFX_SO.enumEntity.Player_Jump, 1f, null, null);
            }


            //  Mount
            cGameChanger.mount_RequestEnter(e, this);
        }
        else
        {
            cGameChanger.mount_RequestExit(e, this);
        }


        // This runs after either request, so entering and exiting share the station's own effect.
        PlaySFX(false);
    }



}
