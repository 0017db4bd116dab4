/*
 * -------------------- CODE STATUS --------------------
 * CODE IS ACTIVE!
 * -----------------------------------------------------
 * 
 */


using UnityEngine;


/// <summary>
/// Moves an entity to another point in the same map through cGameChanger, after the same lock and
/// cheat checks as the level portal. It does no level completion, no saving and plays no locked
/// sound. Awake sets the locked or unlocked idle animation from the lock state at load.
/// </summary>
public class cMapObjectType_Portal_SafeSameMap : cMapObjectType
{
    public bool mCanInteractIfLocked = true;
    public cLevelEntryPosition mTarget;
    public bool mProcessOnCollision;

    public void Awake()
    {
        base.Awake();

        if (mSpineHelper != null)
        {
            mSpineHelper.play(lock_IsLocked(null, false) ? ANIM_LOCKED : ANIM_UNLOCKED, true);
        }
    }


    public const string ANIM_UNLOCKED = "idle";
    public const string ANIM_LOCKED = "idleLocked";


    public override string getInteractionDescription(cEntity sourceEntity)
    {
        return "Enter";
    }


    public override bool interaction_CanInteractWith(cEntity e)
    {
        //  Override ny mCanInteractIfLocked
        if (mCanInteractIfLocked)
        {
            return true;
        }


        // This is consulted only when mCanInteractIfLocked is false. With the default of true, the
        // prompt appears even while locked, so a press can show the lock message.
        return !lock_IsLocked(e, false);
    }


    public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
    {
        //  If locked >> show lock description
        if (lock_IsLocked(e, false) && !cGameSettings.CHEAT_IMMORTAL)
        {
            // Unlike the level portal, the lock is queried here with processNowIfLocked as false
            // and no sound plays. An empty description leaves the press with no feedback at all.
            string lockString = lock_GetLockedHelpDescription();
            if (lockString != null && lockString != "")
            {
                cWindow_Message.mSpecificClassInstance.reqNew_OK(e.mControlledByPlayer, lockString);
            }

            //  DONT CLOSE THIS FOR THIS CASE
            return;
        }


        //  Silence is gold!
        PlaySFX(false);
        cGameChanger.portal_Request(e, this);
    }


    public override bool interaction_CanInteractWithOnCollision(cEntity e)
    {
        //  If locked >> return FALSE!
        if (lock_IsLocked(e, false) && !cGameSettings.CHEAT_IMMORTAL)
        {
            return false;
        }


        // Walking in travels only when mProcessOnCollision is set; otherwise the entity must
        // interact explicitly.
        return mProcessOnCollision;
    }


    public override void interaction_ProcessInteractionOnCollision(cEntity e, bool isAlternativeInteraction)
    {
        //  Silence is gold!
        PlaySFX(false);
        cGameChanger.portal_Request(e, this);
    }
    


    public override void missle_ProcessHit(cMissle m, out bool shouldDestroyAfter)
    {
        //  Cant be hit by missle
        shouldDestroyAfter = false;
    }
}
