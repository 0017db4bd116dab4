/*
 * Drives an equipment customizer window whose panels each page through choices for one equip slot,
 * with a Spine skeleton as a preview. fullyInit builds the backdrop, the buttons, the panels and
 * the preview helper, and every sync calls it again, so only the first call builds anything.
 * Opening the window sets a pause condition, slides the window in and syncs the panels. Arrow
 * clicks page a panel and resync. Submit applies each panel's choice to the controlled entity's
 * inventory, closes the window and saves the game. Subclasses supply the joypad mapping and their
 * own default button.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class cWindow_Customizer : cWindow
{
    [Header("Controlled Transforms")]
    public Transform mT_Backdrop;
    public cGUIButton mButton_Submit;
    public Transform mT_Button_Submit;
    public cGUIButton mButton_Close;
    public Transform mT_Button_Close;

    public cGUIModule_Customizer_Panel[] m_CustomizerPanels;

    [Header("SpineController")]
    public SkeletonGraphic m_SkeletonGraphic;
    public cSpineHelper m_SpineHelper;

    public DBAchievementTQ.enumAch m_AchievementOnChangedSomething;

    public void Awake()
    {
        //is used by cGameChanger::showGameUIOrDialogue as needed to resctore scale after shrink effect
        mOriginalLocalScale = transform.localScale;

        // Marks the window as critical in cWindow's type scheme; the cutscene window uses the
        // passive type instead.
        mWindowType = cWindow.WINDOWTYPE_CRITICAL;
    }

    void Start()
    {
        //Initial setup to make sure disabled on start so we dont get my issue with awake being triggered twice
        gameObject.SetActive(false);
    }

    public override void fullyInit()
    {
        // The flag makes this idempotent, because sync calls fullyInit on every refresh and only
        // the first call should build anything.
        if (mHasFullyInit) return;
        mHasFullyInit = true;

        mPositionAnchorX = 0.5f;
        mPositionAnchorY = 0.49f;
        windowPosition_Set();

        backdrop_Create(mT_Backdrop, null);

        // The close and submit buttons are built from their image transforms and stored in the
        // fields, and button_HandleClick compares clicked buttons against these references.
        mButton_Close = button_CreateFromUIImageTransform(mT_Button_Close, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);
        mButton_Submit = button_CreateFromUIImageTransform(mT_Button_Submit, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_CONFIRM);

        for (int panelIterator = 0; panelIterator < m_CustomizerPanels.Length; panelIterator++)
        {
            // Empty entries in the panel array are skipped here, in sync and in
            // button_HandleClick.
            if (m_CustomizerPanels[panelIterator] == null) continue;
            m_CustomizerPanels[panelIterator].fullyInit(this);
        }

        // The preview helper is only created here, so anything that plays animations on
        // m_SpineHelper, such as the UFO subclass, must run after this call; anim_HandleEvent
        // receives its Spine events.
        m_SpineHelper = new cSpineHelper(m_SkeletonGraphic, anim_HandleEvent);

        buttons_RecalcAllPixelSizes();
        // Runs last because the subclass mappings link the close and submit buttons created above
        // to the panels' arrow buttons.
        joypad_SetupMapping();
    }

    void OnDestroy()
    {
    }


    public void anim_HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "finishedBlowing")
        {
        }
    }



   

    public override void onActivated()
    {
        // Sets the same pause condition that onDeactivated clears, so the game timer stays paused
        // for as long as the window is open.
        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_REWARDS_WINDOW, true);
        windowPosition_SetAutoMove_FromOffscreenToOnScreen();
        // Passing true tells each panel that this is the first sync since the window opened.
        sync(true);
    }

    public override void onDeactivated()
	{
        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_REWARDS_WINDOW, false);
    }




    public override  cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        // The right arrow of the first panel gets focus when a joypad takes over.
        return m_CustomizerPanels[0].m_Button_Right;
    }

    /// <summary>
    /// Empty hook that fullyInit calls; the subclasses override it to wire joypad navigation
    /// between their panels and the submit and close buttons.
    /// </summary>
    public virtual void joypad_SetupMapping()
    {
    }


    public void applyToEntity(cEntity e)
    {
        if (e == null) return;

        // Only the Flewfie window passes its preview helper and the entity's helper to
        // apply_AppearanceCopyFrom, and it does so before any equipment changes.
        if (e != null && this is cWindow_Customizer_Flewfie)
        {
            cGameChangerTQ.apply_AppearanceCopyFrom(m_SpineHelper, e.mSpineHelper);
        }
        
        bool didChange = false;

        for (int panelIterator = 0; panelIterator < m_CustomizerPanels.Length; panelIterator++)
        {
            // This is true only for the final panel, and that value is passed as all three
            // trailing flags of the equip request, so every earlier panel is sent with them false.
            bool isLastEquipProcessing = panelIterator == m_CustomizerPanels.Length - 1;

            //Determine what item (if any) to send for use
            cItem updatedItem = m_CustomizerPanels[panelIterator].m_IsLocked ? null : e.mInventory.findFirstItemWithItemData(m_CustomizerPanels[panelIterator].m_Icon_Current.m_ResolvedItemData);
            didChange = updatedItem != null;
            
            //Pass to inventory system for processing based on updatedItem (may be null - which inventory system will treat as unequip)
            //        Items with their equipopt flag set to can_only_equip_while_other_body_part_is_not_equipped   
            //        Will be unequipped if the item has one of their equipslot’s set in its equipped_while_other_body_part_is_not_equipped string 
            cGameChanger.equip_RequestEquipItem_NEW(updatedItem, e, (int)m_CustomizerPanels[panelIterator].m_EquipSlot, isLastEquipProcessing, isLastEquipProcessing, isLastEquipProcessing);
        }

        if(didChange) DBAchievement.requestProcess(m_AchievementOnChangedSomething);

        // The entity is recalculated once, after every slot has been processed.
        e.recalc_Entity(true);
    }


    public virtual void sync(bool isFirstTimeSinceOpening)
    {
        // Nothing refreshes while the window is inactive or has no linked player.
        if (!mIsActive) return;

        if (mLinkedPlayer == null) return;

        if (mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null && mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
        {
            mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
        }

        fullyInit();

        cPlayerData playerData = mLinkedPlayer.mCurrentlyControllingEntity != null ? mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData : null;

        for (int panelIterator = 0; panelIterator < m_CustomizerPanels.Length; panelIterator++)
        {
            if (m_CustomizerPanels[panelIterator] == null) continue;

            m_CustomizerPanels[panelIterator].sync(isFirstTimeSinceOpening);
        }
    }

    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
	{
        bool isJoypad = clickInfoIn.mJoypad != null;

        if (bIn == mButton_Close)
        {
            button_HandleCancelOrBackRequest(clickInfoIn);

            return true;
        }

        if (bIn == mButton_Submit)
        {
            // Applies every panel to the controlled entity and closes the window, then saves, so
            // the save includes the new equipment.
            applyToEntity(mLinkedPlayer.mCurrentlyControllingEntity);
            setActive(false);

            cGameSaveManager.saveCurrentGame_NEW_New(true,false,false);

            return true;
        }

        for (int panelIterator = 0; panelIterator < m_CustomizerPanels.Length; panelIterator++)
        {
            if (m_CustomizerPanels[panelIterator] == null) continue;

            if (bIn == m_CustomizerPanels[panelIterator].m_Button_Left)
            {
                // Pages the panel one step back here, or one step forward below, then resyncs with
                // false so the panels know this is not the opening sync.
                m_CustomizerPanels[panelIterator].ModifyPage(-1);
                sync(false);
                return true;
            }

            if (bIn == m_CustomizerPanels[panelIterator].m_Button_Right)
            {
                m_CustomizerPanels[panelIterator].ModifyPage(1);
                sync(false);
                return true;
            }
        }

        // Returning false tells the caller that this window did not handle the button.
        return false;
    }

    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
        // The close button and back requests both end here: the window is hidden and the generic
        // back sound plays.
        setActive(false);
        sfx_PlayGenericBack();
    }

    public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
    {

    }
}
