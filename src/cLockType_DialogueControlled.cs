/*
 * A lock whose state depends only on a saved switch. ProcessDialogue opens the padlock window when
 * padlock mode is on and the window exists, and it also requests the configured dialogue.
 * ProcessDialogue_AsPadlockComplete activates the saved switch through cGameChanger, which clears
 * the lock, then starts the dialogue and lifts the dialogue window to the top if it is active.
 * mItem only shapes the fallback texts and takes no part in the lock test.
 */
using UnityEngine;

public class cLockType_DialogueControlled : cLockType
{

    //
    public cTextDescriptor_Item mItem = new cTextDescriptor_Item();
    /// <summary>
    /// Optional dialogue. Both processing methods skip it when null.
    /// </summary>
    public cDia m_Dialogue = null;
    /// <summary>
    /// The lock is open exactly when this switch has been activated.
    /// </summary>
    public cSavedSwitch m_SavedSwitch = null;

    //
    public bool m_IsPadlock = false;
    /// <summary>
    /// Combination handed to the padlock window when m_IsPadlock is set.
    /// </summary>
    public int m_IsPadlock_Combination = 453;




    //
	protected override bool isLocked_Actual(cEntity e, bool processNowIfLocked)
    {
        //
        return ! m_SavedSwitch.mHasBeenActivated__;
    }

    //
    public override string getDescription()
    {
        //
        if(string.IsNullOrEmpty(this.mDescription) == true)
        {
            //
            if(mItem == null)
                return "ERROR! Null item is required!";
            else
                return mItem.ToString() + " required!";
        }
        else
        {
            // A non-empty designer description always takes precedence over the item-based
            // fallback text.
            return this.mDescription;
        }
    }

    //
    public override string getLockUnlockedString()
    {
        //
        if(string.IsNullOrEmpty(this.mUnlockedString) == true)
        {
            //
            if(mItem == null)
                return "";
            else
                return "Used " + mItem.ToString() + "!";
        }
        else
        {
            return this.mUnlockedString;
        }
    }

    //
    public override void processRequirementsNow_AlreadyChecked(cEntity e)
    {
    }


    //
    public void ProcessDialogue(cEntity e, cMapObjectType sourceMapOBject)
    {
        //
        if(m_IsPadlock == true && cWindow_Padlock.mSpecificClassInstance)
            cWindow_Padlock.mSpecificClassInstance.request(e.mControlledByPlayer, sourceMapOBject, m_IsPadlock_Combination);

        //
        if(this.m_Dialogue != null)
            cDialogueManager.dia_Request(this.m_Dialogue, cPlayer.getMainPlayer(), null, null);
    }

    //
    public void ProcessDialogue_AsPadlockComplete(cEntity e, cMapObjectType sourceMapOBject)
    {
        //
        cGameChanger.switch_ProcessSimpleSavedSwitch(m_SavedSwitch);


        //
        if(this.m_Dialogue != null)
        {
            //Start main dialogue
            cGameChanger.dialogue_ReqestFromInteraction_(e.mControlledByPlayer, null, this.m_Dialogue, null);

            //Main dialogue should appear on top of everything?
            if(cWindow_Dialogue.mSpecificClassInstance != null && cWindow_Dialogue.mSpecificClassInstance.mIsActive == true)
                cGUIManager.window_PushToTop(cWindow_Dialogue.mSpecificClassInstance);
        }

    }


}
