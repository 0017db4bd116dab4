/*
 * -------------------- CODE STATUS --------------------
 * CODE IS ACTIVE!
 * -----------------------------------------------------
 *
 */

using UnityEngine;

/// <summary>
/// A chest that grants its item through cGameChanger and keeps its opened state in a cSavedSwitch
/// on the same object. Start restores the opened look and decides which optional effect stays
/// visible. Interaction checks the lock, grants the treasure and plays a cutscene or dialogue. It
/// saves exactly once per successful opening, before the grant when a cutscene or dialogue exists
/// and after it otherwise.
/// </summary>
public class cMapObjectType_TreasureChest : cMapObjectType
{
    public cTextDescriptor_Item mItem = new cTextDescriptor_Item();
    public c2DSideScroller_ItemObtain mItemGraphic;
    private cSavedSwitch mSavedSwitch;
    //  Optional cutscene
    public cGUIModule_Cutscene m_Cutscene;

    //  Added pickin sfx
    public DBAudioSFX_SO.enumMapObject m_SFX_CantOpen;

    //  Optional extra effect
    public GameObject m_ExtraEffect_Locked, m_ExtraEffect_ReadyToBeOpened;

    public void Start()
    {
        if (!cCore.mHasLoadedAppResources)
        {
            // Returning here leaves mSavedSwitch null, so the chest stays interactable even if it
            // was opened before.
            return;
        }


        //  Get switch
        mSavedSwitch = GetComponent<cSavedSwitch>();

        //  Sync
        bool isopened__ = false;
        if (mSavedSwitch != null)
        {
            isopened__ = mSavedSwitch.mHasBeenActivated__;
        }

        
        //  If already opened >> animate to final position!
        if (isopened__)
        {
            animPlay_ChestOpen(true);
        }

        //  Toggle optional extra particles
        if (m_ExtraEffect_ReadyToBeOpened || m_ExtraEffect_Locked)
        {
            if (isopened__)
            {
                if (m_ExtraEffect_Locked)
                { m_ExtraEffect_Locked.gameObject.SetActive(false); }
                if (m_ExtraEffect_ReadyToBeOpened)
                { m_ExtraEffect_ReadyToBeOpened.gameObject.SetActive(false); }
            }
            else
            {
                // The lock is checked against the first player's entity. When not opened, the
                // locked effect is hidden if unlocked and the ready effect is hidden if locked, so
                // only the effect matching the lock state keeps its scene setting.
                bool isLocked = lock_IsLocked(cGameSaveManager.playerEntity_Get(0), false);
                if (m_ExtraEffect_Locked && !isLocked)
                { m_ExtraEffect_Locked.gameObject.SetActive(false); }
                if (m_ExtraEffect_ReadyToBeOpened && isLocked)
                { m_ExtraEffect_ReadyToBeOpened.gameObject.SetActive(false); }
            }
        }
    }

    public override string getInteractionDescription(cEntity sourceEntity)
    {
        return "Open";
    }

    public override bool interaction_CanInteractWith(cEntity e)
    {
        // A chest without a saved switch can be opened again every time.
        if (mSavedSwitch != null && mSavedSwitch.mHasBeenActivated__)
        {
            return false;
        }


        return true;
    }

    public override void interaction_ProcessInteraction(cEntity e, bool isAlternativeInteraction)
    {
        //  May be locked
        if (lock_IsLocked(e, true))
        {
            //  Thud
            cAudioSFX.play(m_SFX_CantOpen, 1f);

            
            // A locked chest always thuds first. The help window appears only for non-empty text,
            // and the method stops before saving or granting anything.
            string lockString = lock_GetLockedHelpDescription();
            if (lockString != null && lockString != "")
            {
                cWindow_Message.mSpecificClassInstance.reqNew_OK(e.mControlledByPlayer, lockString);
            }

            return;
        }


        //  If has dia OR cutscene, SAVE first!
        bool hascutscene = m_Cutscene != null || GetComponent<cDia>() != null;
        // A cDia counts as a cutscene here. Both cases save before the treasure is granted and
        // skip the save at the end.
        if (hascutscene)
        {
            cGameSaveManager.saveCurrentGame_NEW_New(true);
        }



        //  Turn of optional extra particle
        if (m_ExtraEffect_Locked)
        { m_ExtraEffect_Locked.gameObject.SetActive(false); }
        if (m_ExtraEffect_ReadyToBeOpened)
        { m_ExtraEffect_ReadyToBeOpened.gameObject.SetActive(false); }

        //  Silence is gold!
        PlaySFX(false);
        cGameChanger.treasure_ProcessTreasure(e, this);
        AchievementUnlock();


        //  Play dialogue OR cutscene
        if (m_Cutscene != null)
        {
            // When a cutscene is set, any cDia is ignored. The cutscene plays only if its window
            // exists.
            if (cWindow_Cutscene.mSpecificClassInstance != null)
            {
                cWindow_Cutscene.mSpecificClassInstance.request(m_Cutscene);
            }
        }
        else
        {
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


        //  Save again (after dialogue!)
        if (!hascutscene)
        {
            cGameSaveManager.saveCurrentGame_NEW_New(true);
        }
    }
}
