/*
 * -------------------- CODE STATUS --------------------
 * CODE IS ACTIVE!
 * -----------------------------------------------------
 * 
 */


using System;
using UnityEngine;


/// <summary>
/// Sends an entity to another level scene through cGameChanger, with a sleep-based lock checked
/// ahead of the base lock. Explicit interaction records the level by marking it complete or syncing
/// its saved switches, and notifies the achievement tracker. It then either hands off to the
/// level-complete window or saves and travels. Collision travel skips that bookkeeping. Awake
/// returns before base initialization until the splash has been initialized.
/// </summary>
public class cMapObjectType_Portal : cMapObjectType
{
    public bool mCanInteractIfLocked = true;
    public DBLevelTQ.levelSceneEnum mDestination;
    public int mEntryPositionIndex;
    public bool mProcessOnCollision;
    public bool mLockedIfNeedSleep;
    public const string LOCKSTRING_NEEDSLEEP = "You need to sleep";
    public const string LOCKSTRING_NEEDSLEEP_WAITFORNIGHTFALL = "You need to wait until nightfall";


    public cLevelEntryPosition mSetSpawnPosAtLevelEntry;
    [NonSerialized]
    public int mIndexInDatabase;
    public bool onProcess_SetAsCurrentLevelComplete;

    public DBSwitchTQ.GlobalSwitch m_BundropSwitch;

    public DBAudioSFX_SO.enumMapObject m_SFX_CantUse;

    public void Awake()
    {
        if (!cAppState_Splash.mHasSplashBeenInit)
        {
            return;
        }


        base.Awake();

        if (mSpineHelper != null)
        {
            // The idle animation reflects the lock state at load, queried with no entity.
            mSpineHelper.play(lock_IsLocked(null, false) ? ANIM_LOCKED : ANIM_UNLOCKED, true);
        }
    }

    public void OnValidate()
    {
    }



    public const string ANIM_UNLOCKED = "idle";
    public const string ANIM_LOCKED = "idleLocked";


    public override string getInteractionDescription(cEntity sourceEntity)
    {
        return DBLevel.get(mDestination).mName;
    }


    public override bool interaction_CanInteractWith(cEntity e)
    {
        //  Override ny mCanInteractIfLocked
        if (mCanInteractIfLocked)
        {
            return true;
        }


        // This is reached only when mCanInteractIfLocked is false. With the default of true, the
        // prompt stays available while locked, so a press can thud and show why.
        return !lock_IsLocked(e, false);
    }


    public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
    {
        //  If locked >> play thudsound!
        if (lock_IsLocked(e, true) && !cGameSettings.CHEAT_IMMORTAL)
        {
            cAudioSFX.play(m_SFX_CantUse, 1f);

            
            string lockString = lock_GetLockedHelpDescription();
            // An empty description still thuds but opens no window. Either way the method returns
            // before any completion step or travel.
            if (lockString != null && lockString != "")
            {
                cWindow_Message.mSpecificClassInstance.reqNew_OK(e.mControlledByPlayer, lockString);
            }

            //  DONT CLOSE THIS FOR THIS CASE
            return;
        }



        //  Just travel
        //  Set complete in Database!

        AchievementUnlock();

        //  Always remember Complete state of this level
        if (onProcess_SetAsCurrentLevelComplete)
        {
            // With the flag set the whole level is marked complete. Otherwise only the scene's
            // saved switches are copied into the level data, and completion is not set here.
            cUtil.log("Setting as lvl complete..!");
            //  Use this after sleeping, if you have finished the level, and NEED to sleep after that. Because if you dont set it as complete, you will have to replay the level upon awakening, and I dont want that!
            cGameChanger.level_SetAsComplete(cLevelManager.mCurrentLevelData);
        }
        else
        {
            cLevelManager.mCurrentLevelData.savedSwitch_SyncFromSceneComplete(cLevelSavedSwitchContainer.mSpecificClassInstance);
        }


        //  Also try to flash notification
        if (cLevel_AchievementTracker.m_Instance)
        {
            cLevel_AchievementTracker.m_Instance.ProcessLevelComplete();
        }

        

        // Without the completion flag, the window is never asked and travel follows at once. With
        // the flag, this method saves and travels only when request_Show returns false.
        if (!onProcess_SetAsCurrentLevelComplete || !cWindow_LevelComplete.request_Show(e, this))
        {
            // The save runs after the completion bookkeeping and before the portal request.
            cGameSaveManager.saveCurrentGame_NEW_New(true);

            //  Silence is gold!
            PlaySFX(false);
            cGameChanger.portal_Request(e, this);
        }
    }


    public override bool interaction_CanInteractWithOnCollision(cEntity e)
    {
        //  If locked >> return FALSE!
        if (lock_IsLocked(e, false) && !cGameSettings.CHEAT_IMMORTAL)
        {
            return false;
        }


        //. Subtle hint
        if (!mProcessOnCollision && (cWindow_PortalProgressIndicator.mSpecificClassInstance != null) && m_BundropSwitch != DBSwitchTQ.GlobalSwitch.Null && cLevelManager.mCurrentLevelData != null)
        {
            // This query shows the progress indicator as a side effect. It does so only for
            // portals not processed on collision that have a bundrop switch, while the indicator
            // window exists and the current level is top-down.
            if (cLevelManager.mCurrentLevelData.isTopdown())
            {
                cWindow_PortalProgressIndicator.request_Show(e, this);
            }
        }


        return mProcessOnCollision;
    }


    public override void interaction_ProcessInteractionOnCollision(cEntity e, bool isAlternativeInteraction)
    {
        //  Silence is gold!
        PlaySFX(false);
        // Collision travel plays the effect and travels without the completion, achievement or
        // save steps of explicit interaction.
        cGameChanger.portal_Request(e, this);
    }




    public override bool lock_IsLocked(cEntity e, bool processNowIfLocked)
    {
        //  Override: if need sleep
        if (mLockedIfNeedSleep)
        {
            // The sleep lock is checked before the base lock, so it blocks a portal that would
            // otherwise be unlocked.
            if (cGameChanger.GAMEBOOL_NeedToSleepBeforeContinuing)
            {
                return true;
            }
        }


        return base.lock_IsLocked(e, processNowIfLocked);
    }


    public string lock_GetLockedHelpDescription()
    {
        //  Override: if need sleep
        if (mLockedIfNeedSleep)
        {
            if (cGameChanger.GAMEBOOL_NeedToSleepBeforeContinuing)
            {
                string lockStr;
                // Picks the nightfall message when that wait flag is also set, and the plain sleep
                // message otherwise.
                if (!cGameChanger.GAMEBOOL_NeedToSleepBeforeContinuing___WaitForNightfall)
                {
                    lockStr = LOCKSTRING_NEEDSLEEP;
                }
                else
                {
                    lockStr = LOCKSTRING_NEEDSLEEP_WAITFORNIGHTFALL;
                }
                if (lockStr != null)
                {
                    return lockStr;
                }
            }
        }

        return base.lock_GetLockedHelpDescription();
    }


    public override void missle_ProcessHit(cMissle m, out bool shouldDestroyAfter)
    {
        // Missiles are not destroyed and have no effect on the portal.
        shouldDestroyAfter = false;
    }
}
