/*
 * Shows the details of one creature, either a live party entity or a creature in storage, and
 * offers buttons to rename it, add it to the party, or remove it. A caller picks the creature with
 * setSyncedEntity or setSyncedCreatureStorage. Each of these clears the other target, can request
 * this window, and then calls sync. sync fills the title, level, EXP bar, sprite and stat texts
 * from the creature's party data and chooses which buttons show. It only works while the window is
 * active, so onActivated calls it again. fullyInit has to run before any UI reference or the
 * joypad map is used, and sync calls it itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//Creature party data for selecting a creature. Moving them in the party data. Release from service.
public class cWindow_CreatureManage : cWindow {
    /// <summary>
    /// Title text found under imgNamebar/text. It stays null when that child is missing, which is
    /// why setTitle checks it.
    /// </summary>
    private TextMeshProUGUI mText_Title;

    private TextMeshProUGUI mText_Level;
    /// <summary>
    /// Enabled only while the HP worked out in sync is zero or below.
    /// </summary>
    private TextMeshProUGUI mText_DeadLabel;

    private cGUIButton mButton_Close;
    private cGUIButton mButton_RemoveFromParty;
    private cGUIButton mButton_AddToParty;
    private cGUIProgressBar mProgressBar_LevelEXP;

    private Image mImage_EntitySprite;

    /// <summary>
    /// Live party member being shown. Each setter fills one target and nulls the other, so sync
    /// sees at most one of them. NonSerialized keeps Unity from serializing this field.
    /// </summary>
    [NonSerialized] public cEntity mCurrentlySyncedEntity;
    public cCreatureParty mCurrentlySyncedCreatureStorage;

    /// <summary>
    /// Optional. When it is left unassigned, no edit-name button is created and mButton_EditName
    /// stays null.
    /// </summary>
    public UnityEngine.Transform mTransform_EditNameButton_Settable;
    public TMPro.TextMeshProUGUI mText_EntityName;
    private cGUIButton mButton_EditName; //Should change the name of creature

    /// <summary>
    /// Stats panel. Each named child must hold its text component on its first child, as fullyInit
    /// reads it with GetChild(0).
    /// </summary>
    private GameObject mModule_Stats;
    private TextMeshProUGUI mModule_Stats_HP;
    private TMPro.TextMeshProUGUI mModule_Stats_CombatPower;
    private TMPro.TextMeshProUGUI mModule_Stats_Nature;
    private TMPro.TextMeshProUGUI mModule_Stats_STR;
    private TMPro.TextMeshProUGUI mModule_Stats_END;
    private TMPro.TextMeshProUGUI mModule_Stats_ITL;
    private TMPro.TextMeshProUGUI mModule_Stats_Loyalty;
    private TMPro.TextMeshProUGUI mModule_Stats_MorphGen;



    /// <summary>
    /// Stores the starting scale and marks the window as noncritical.
    /// </summary>
    private void Awake() {
        mOriginalLocalScale = transform.localScale;
        mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
    }




    private void Start() {
        gameObject.SetActive(false); //late, cause popup not done during Awake()...
    }






    /// <summary>
    /// Builds the button wrappers and looks up texts, images and the EXP bar by child path. The
    /// mHasFullyInit flag makes repeat calls, such as the one in sync, return at once. The title,
    /// the entityTitle block and the stats module are each skipped when their transform is absent.
    /// Inside a block that is found, every named child must exist, or Find returns null and
    /// GetComponent throws.
    /// </summary>
    public override void fullyInit() {
        if (mHasFullyInit) return;
        mHasFullyInit = true;

        mPositionAnchorX = 0;
        mPositionAnchorY = 0.5f;
        // The anchors are assigned before windowPosition_Set runs so that it uses these values.
        windowPosition_Set();

        backdrop_Create(transform.Find("backdrop"), null);
        // Buttons are built from their transforms by name. Only the edit-name button depends on an
        // inspector field, so it is the only one that can be absent.
        mButton_Close = button_CreateFromUIImageTransform(transform.Find("buttonClose"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
        mButton_RemoveFromParty = button_CreateFromUIImageTransform(transform.Find("buttonRemoveFromParty"), null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
        mButton_AddToParty = button_CreateFromUIImageTransform(transform.Find("buttonAddToParty"), null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
        if (mTransform_EditNameButton_Settable) mButton_EditName = button_CreateFromUIImageTransform(mTransform_EditNameButton_Settable, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);

        //Title
        Transform tfThisTransformTemp = transform.Find("imgNamebar/text"); if (tfThisTransformTemp) mText_Title = tfThisTransformTemp.GetComponent<TextMeshProUGUI>();

        //Main display sub-element
        tfThisTransformTemp = transform.Find("entityTitle");
        if (tfThisTransformTemp) {
            mProgressBar_LevelEXP = tfThisTransformTemp.Find("expBarMask/expBar").GetComponent<cGUIProgressBar>();

            mText_Level = tfThisTransformTemp.Find("level/text").GetComponent<TextMeshProUGUI>();

            mText_DeadLabel = tfThisTransformTemp.Find("textDead").GetComponent<TextMeshProUGUI>();

            mImage_EntitySprite = tfThisTransformTemp.Find("entitySprite").GetComponent<Image>();
        }



        //Module used to display stats
        tfThisTransformTemp = transform.Find("module_Stats");
        if (tfThisTransformTemp) {
            mModule_Stats = tfThisTransformTemp.gameObject;
            mModule_Stats_HP = tfThisTransformTemp.Find("HP").GetChild(0).GetComponent<TextMeshProUGUI>();
            mModule_Stats_CombatPower = tfThisTransformTemp.Find("CombatPower").GetChild(0).GetComponent<TMPro.TextMeshProUGUI>();
            mModule_Stats_Nature = tfThisTransformTemp.Find("Nature").GetChild(0).GetComponent<TMPro.TextMeshProUGUI>();
            mModule_Stats_STR = tfThisTransformTemp.transform.Find("Attr_STR").GetChild(0).GetComponent<TMPro.TextMeshProUGUI>();
            mModule_Stats_END = tfThisTransformTemp.Find("Attr_END").GetChild(0).GetComponent<TMPro.TextMeshProUGUI>();
            mModule_Stats_ITL = tfThisTransformTemp.Find("Attr_ITL").GetChild(0).GetComponent<TMPro.TextMeshProUGUI>();
            mModule_Stats_Loyalty = tfThisTransformTemp.Find("Loyalty").GetChild(0).GetComponent<TMPro.TextMeshProUGUI>();
            mModule_Stats_MorphGen = tfThisTransformTemp.Find("MorphGen").GetChild(0).GetComponent<TMPro.TextMeshProUGUI>();
        }



        // Runs after every button exists, because the joypad map links the buttons to each other
        // and to the player window's array of windows to the right.
        buttons_RecalcAllPixelSizes();
        joypad_SetupMapping();
    }




    /// <summary>
    /// Targets a live party entity and clears the storage target, so sync takes the entity branch.
    /// If setActiveNow is false and the window is inactive, sync returns at once and the view fills
    /// on the next onActivated.
    /// </summary>
    public void setSyncedEntity(cEntity e, bool setActiveNow) {
        mCurrentlySyncedEntity = e;
        mCurrentlySyncedCreatureStorage = null;
        if (setActiveNow) mLinkedPlayer.mPlayerWindow.requestWindow_CreatureManage();
        sync();
    }




    /// <summary>
    /// Targets a stored creature and clears the entity target, so sync shows the storage layout
    /// with the add-to-party button visible.
    /// </summary>
    public void setSyncedCreatureStorage(cCreatureParty c, bool setActiveNow) {
        mCurrentlySyncedEntity = null;
        mCurrentlySyncedCreatureStorage = c;
        if (setActiveNow) mLinkedPlayer.mPlayerWindow.requestWindow_CreatureManage();
        sync();
    }




    /// <summary>
    /// Safe to call before fullyInit, because it does nothing while the title text is unset.
    /// </summary>
    public void setTitle(string s) {
        if (mText_Title) mText_Title.text = s;
    }




    /// <summary>
    /// Syncs first so the window slides in already showing the current creature.
    /// </summary>
    public override void onActivated() {
        sync();
        windowPosition_SetAutoMove_FromOffscreenToOnScreen();
    }




    /// <summary>
    /// Tells the player window that this one closed. It is guarded because the player link or its
    /// window may be null.
    /// </summary>
    public override void onDeactivated() {
        if (
            mLinkedPlayer != null &&
            mLinkedPlayer.mPlayerWindow != null
        ) mLinkedPlayer.mPlayerWindow.closeNotify(this);
    }




    //joypad_GetDefaultButtonFromJoypadComeIntoScope
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false) {
        // Default joypad focus goes in order to edit name, then add to party, then remove. It
        // falls back to close when none of those buttons exists and is active.
        if (
            mButton_EditName != null &&
            mButton_EditName.isActive()
        ) return mButton_EditName;

        if (
            mButton_AddToParty != null &&
            mButton_AddToParty.isActive()
        ) return mButton_AddToParty;

        if (
            mButton_RemoveFromParty != null &&
            mButton_RemoveFromParty.isActive()
        ) return mButton_RemoveFromParty;

        return mButton_Close;
    }



    //I set it so that the buttons will have a high certainty, but not too high.
    private void joypad_SetupMapping() {
        // Each button gets explicit neighbours per direction, and some directions list more than
        // one button. The same 0.8 and 0.6 values go to every button. Moving right leads into the
        // player window's array of windows to the right.
        joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

        if (mButton_EditName != null) mButton_EditName.joypad_CreateExtension(0.8f, 0.6f)
            .setU(mButton_Close)
            .setD(mButton_RemoveFromParty, mButton_AddToParty)
            .setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight);

        mButton_AddToParty.joypad_CreateExtension(0.8f, 0.6f)
            .setU(mButton_EditName)
            .setD(mButton_Close)
            .setL(mButton_RemoveFromParty)
            .setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight, mButton_AddToParty);

        mButton_RemoveFromParty.joypad_CreateExtension(0.8f, 0.6f)
            .setU(mButton_EditName)
            .setD(mButton_Close)
            .setL(mButton_AddToParty)
            .setR(mButton_AddToParty);

        mButton_Close.joypad_CreateExtension(0.8f, 0.6f)
            .setU(mButton_RemoveFromParty, mButton_AddToParty)
            .setD(mButton_EditName, mButton_RemoveFromParty, mButton_AddToParty)
            .setR(mLinkedPlayer.mPlayerWindow.mWindowArray_PossibleGUINavToRight, mButton_AddToParty);


        // Set only after the close button's extension has been created by the call above, so the
        // extension exists here.
        mButton_Close.mExtension_Joypad.mPrioritiseButtonsOverWindows = true;
    }









    //
    //
    //Syncing
    public void sync() {
        // Nothing is drawn while the window is inactive or has no player. onActivated calls sync
        // again, so any skipped update catches up then.
        if (!mIsActive) return;
        if (mLinkedPlayer == null) return;

        //SmartBox syncing
        if (mLinkedPlayer != null &&
            mLinkedPlayer.mPlayerWindow != null &&
            mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null
        ) mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();

        fullyInit(); //just in case

        cCreatureParty creatureStorageToUse = null;
        float creatureHP = 0;
        float creatureTHP = 0;

        // An entity target is checked before a storage target. Its HP reads as 0 when the entity
        // is dead, whatever mStatHP_ holds, and max HP comes straight from the entity.
        if (mCurrentlySyncedEntity != null) {
            creatureStorageToUse = mCurrentlySyncedEntity.mCreaturePartyData;
            creatureHP = mCurrentlySyncedEntity.mIsDead ? 0 : mCurrentlySyncedEntity.mStatHP_;
            creatureTHP = mCurrentlySyncedEntity.mStatTHP;

            // A party member gets no add button. The remove button shows with the storage-move
            // label.
            mButton_AddToParty.setActive(false);
            mButton_RemoveFromParty.setActive(true);
            mButton_RemoveFromParty.setText("Move to Storage");

        } else if (mCurrentlySyncedCreatureStorage != null) {
            // A stored creature has no entity, so HP is its stored value and max HP is computed
            // from the party data by cFormulaManagerTQ.
            creatureStorageToUse = mCurrentlySyncedCreatureStorage;
            creatureHP = creatureStorageToUse.mStatHP_Stored;
            creatureTHP = cFormulaManagerTQ.calcTHP_CreatureParty(creatureStorageToUse);

            // Both buttons show here, and the remove button carries the delete label.
            mButton_AddToParty.setActive(true);
            mButton_RemoveFromParty.setActive(true);
            mButton_RemoveFromParty.setText("Permanently Delete");

        } else return;


        // Uses the species name from mEntityData when the name text exists, otherwise the
        // creature's own name. The name line below always shows the creature's own name after a
        // prefix.
        setTitle(mText_EntityName ?
            creatureStorageToUse.mEntityData.mName :
            creatureStorageToUse.mName );

        mText_EntityName.text = cLanguage.GUI_CREATURES_NAME + creatureStorageToUse.mName;

        mText_Level.text = cLanguage.GUI_CREATURES_LEVEL + creatureStorageToUse.mLevel.ToString();
        mImage_EntitySprite.sprite = creatureStorageToUse.mEntityData.mSprite_GUIOnly;

        // Fills the bar at once from mEXP measured against mEXPTNL.
        mProgressBar_LevelEXP.setImmediate(creatureStorageToUse.mEXP, creatureStorageToUse.mEXPTNL);

        // Example: a dead party entity gives creatureHP 0, so the label shows. A stored creature
        // with 0.5 HP keeps it hidden.
        mText_DeadLabel.enabled = creatureHP <= 0;

        //Stats
        mModule_Stats.SetActive(true);

        // Both values are truncated by the int cast, so 12.9 HP of 40.0 shows as 12/40.
        mModule_Stats_HP.text = ((int)creatureHP).ToString() + "/" + ((int)creatureTHP).ToString();

        mModule_Stats_CombatPower.text = creatureStorageToUse.mCombatPower_CalculatedTotal.ToString();
        mModule_Stats_Nature.text = cLanguage.creature_Nature(creatureStorageToUse.mNature);

        // Each attribute is read from the total attribute array using the index constants in
        // cGameSettings.
        mModule_Stats_STR.text = creatureStorageToUse.mAttribute_Total[cGameSettings.ATTRIBUTE_STR].ToString();
        mModule_Stats_END.text = creatureStorageToUse.mAttribute_Total[cGameSettings.ATTRIBUTE_END].ToString();
        mModule_Stats_ITL.text = creatureStorageToUse.mAttribute_Total[cGameSettings.ATTRIBUTE_ITL].ToString();

        // Loyalty is scaled by 100 and truncated, so 0.756 shows as 75%.
        mModule_Stats_Loyalty.text = ((int)(creatureStorageToUse.mLoyalty * 100)).ToString() + "%";
        mModule_Stats_MorphGen.text = creatureStorageToUse.mMorphGeneration.ToString();
    }





    //
    //
    //Button commands    
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn) {
        // Shoulder presses on a joypad return false before any button match, so this window never
        // handles them.
        if (clickInfoIn.mJoypad != null) {
            if (clickInfoIn.mJoypad_L1) return false;
            if (clickInfoIn.mJoypad_R1) return false;
        }

        //Button: Close
        if (bIn == mButton_Close) {
            // Closes the window and plays the back sound.
            setActive(false);
            sfx_PlayGenericBack();
            return true;
        }

        //Button: AddToParty
        if (bIn == mButton_AddToParty) {
            // Compares the current party count with the max party size. When the party is full, a
            // message shows and this window stays open. Otherwise the stored creature is sent to
            // the add request and the window closes. The button is only shown in the storage
            // branch of sync, where that target is set.
            if (mLinkedPlayer.mCurrentlyControllingEntity.mPlayerData.mCreatureParty_EntityList_Total >= cGameSettings.CREATURE_PARTY_MAXPARTYSIZE) {
                cWindow_QuickMessage.request("Cannot add any more creatures to party!");
            } else {
                cGameChanger.creatureParty_RequestAddToParty(mCurrentlySyncedCreatureStorage);
                setActive(false);
            }
            return true;
        }

        //Button: RemoveFromParty
        if (bIn == mButton_RemoveFromParty) {
            return true;
        }

        //Button: EditName
        if (bIn == mButton_EditName) {
            // Each branch opens the same string-input prompt, which carries a set-name action, is
            // seeded with the current name, and is passed 1 and 18 as its last two values. Only
            // one branch fires, because the setters leave one target null.
            if (mCurrentlySyncedEntity != null && mCurrentlySyncedEntity.mCreaturePartyData != null) {
                cWindow_Message.mSpecificClassInstance.reqNew_STRING_INPUT(mLinkedPlayer, cLanguage.CREATURE_EDIT_NAME,
                    new cAction(cActionManager.GAME_CREATURE_SETNAME, 0, 0f, null, 0, 1f, null)
                    , null, cLanguage.CREATURE_EDIT_NAME_TITLE, mCurrentlySyncedEntity.mCreaturePartyData.mName, 1, 18);
            }

            if (mCurrentlySyncedCreatureStorage != null) {
                cWindow_Message.mSpecificClassInstance.reqNew_STRING_INPUT(mLinkedPlayer, cLanguage.CREATURE_EDIT_NAME,
                    new cAction(cActionManager.GAME_CREATURE_SETNAME, 0, 0f, null, 0, 1f, null)
                    , null, cLanguage.CREATURE_EDIT_NAME_TITLE, mCurrentlySyncedCreatureStorage.mName, 1, 18);
            }
            return true;
        }

        // Buttons that belong to none of the cases above are reported as unhandled.
        return false;
    }




    /// <summary>
    /// Cancel or back acts the same as the close button.
    /// </summary>
    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn) {
        setActive(false);
        sfx_PlayGenericBack();
    }



    public override void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn) {
        //No mouse cursor, do nothing.
    }
}
