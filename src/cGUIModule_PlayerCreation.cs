/*
 * A player-creation panel: fullyInit turns the bound transforms into cGUIButton objects through
 * the parent cWindow, builds a Spine preview helper, initialises the mode buttons and appearance
 * changers, and converts the inspector colour arrays into static cColor arrays once. Clicks reach
 * button_HandleClick, which steps hair type, hair colour, skin colour or voice forward or backward
 * with wraparound via button_IncrementValue, and that then calls sync. sync refreshes labels,
 * colour swatches, the Spine preview, the mode buttons and the appearance objects. setActive fades
 * the panel through a cPercChanger that the owner advances with updateManual, and
 * copyCreationValuesOverToEntity writes the chosen values into an entity's player data.
 */
using System;
using Spine.Unity;
using Spine;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class cGUIModule_PlayerCreation : MonoBehaviour
{
    //
    // Public
    //

    public bool mAutoGreyOutSubmitButton = true;


    // Public: Bindings.
    public CanvasGroup mCanvasGroup_MainAlpha;

    // Public: Bindings: Menu Navigation.
    public Transform mButton_Name_TRANSFORM,
                mButton_HairType_TRANSFORM,
                mButton_HairColor_TRANSFORM,
                mButton_SkinColor_TRANSFORM,
                mButton_Voice_TRANSFORM;
    /// <summary>
    /// Shows the current hair colour in sync, and fullyInit also wraps it as mButton_HairColor_ALT
    /// so that clicking the swatch cycles the colour.
    /// </summary>
    public Image mImage_ColorValue_Hair = null;
    public Image mImage_ColorValue_Skin = null;
    /// <summary>
    /// Receives the localised name prefix plus the name, or a placeholder when the name is empty.
    /// </summary>
    public TextMeshProUGUI mText_Name_Value = null;
    /// <summary>
    /// Must carry a SkeletonGraphic component; fullyInit builds mSpineHelper_Entity from it for the
    /// preview and the fades.
    /// </summary>
    public Transform mSpineEntity_TRANSFORM;

    public cGUIButton mButton_Name;
    public cGUIButton mButton_HairType;
    public cGUIButton mButton_HairColor;
    /// <summary>
    /// Created from the hair swatch image; button_HandleClick treats it exactly like
    /// mButton_HairColor.
    /// </summary>
    public cGUIButton mButton_HairColor_ALT;
    public cGUIButton mButton_SkinColor = null;
    public cGUIButton mButton_SkinColor_ALT = null;
    public cGUIButton mButton_Voice;

    // Public: Accessors.
    [NonSerialized] public string mPlayer_Name = "";

    //
    // Private
    //

    // Private: Booleans.
    private bool mHasBeenInit = false;
    /// <summary>
    /// While false, button_HandleClick returns false at once, so clicks during or after a fade-out
    /// change nothing here.
    /// </summary>
    private bool mIsActive = false;

    private cWindow mParentWindow = null;
    /// <summary>
    /// Set by setAboutToUse, which also relabels it; nothing else in this class reads it.
    /// </summary>
    private cGUIButton mButton_LinkedSubmitButton;

    /// <summary>
    /// Holds the panel opacity; setActive sets its target, updateManual advances it, and
    /// syncMainAlpha applies its current value.
    /// </summary>
    private cPercChanger mPercChanger_MainAlpha = new cPercChanger(0f, 4.0f, (0f));

    // Private: Bindings.
    public cSpineHelper mSpineHelper_Entity;

    //
    // Internal
    //

    // Internal: Bind Functions.
    public void Awake()
    {
        // Publishes the live instance through the static mInstance; OnDestroy clears it again.
        mInstance = this;
    }

    public void fullyInit( cWindow parentWindowIn)
    {
        // Makes repeated calls harmless, so buttons and helpers are created only once per
        // component.
        if (mHasBeenInit)
        {
            return;
        }

        mHasBeenInit = true;

        mParentWindow = parentWindowIn;

        const int buttonFlags = (1);
        if (mButton_Name_TRANSFORM != null)
        {
            // The name button is created with BUTTONTYPE_NONE, while the hair, skin and voice
            // buttons below use BUTTONTYPE_EXTERNAL.
            mButton_Name = this.mParentWindow.button_CreateFromUIImageTransform( mButton_Name_TRANSFORM, null, cWindow.BUTTONTYPE_NONE, buttonFlags);
        }
        if (mButton_HairType_TRANSFORM != null)
        {
            mButton_HairType = this.mParentWindow.button_CreateFromUIImageTransform( mButton_HairType_TRANSFORM, null, cWindow.BUTTONTYPE_EXTERNAL, buttonFlags);
        }
        if (mButton_HairColor_TRANSFORM != null)
        {
            mButton_HairColor = this.mParentWindow.button_CreateFromUIImageTransform( mButton_HairColor_TRANSFORM, null, cWindow.BUTTONTYPE_EXTERNAL, buttonFlags);
        }
        if (mButton_SkinColor_TRANSFORM != null)
        {
            mButton_SkinColor = this.mParentWindow.button_CreateFromUIImageTransform( mButton_SkinColor_TRANSFORM, null, cWindow.BUTTONTYPE_EXTERNAL, buttonFlags);
        }
        if (mButton_Voice_TRANSFORM != null)
        {
            mButton_Voice = this.mParentWindow.button_CreateFromUIImageTransform( mButton_Voice_TRANSFORM, null, cWindow.BUTTONTYPE_EXTERNAL, buttonFlags);
        }
        if (mSpineEntity_TRANSFORM != null)
        {
            // The Spine helper is built only when a preview transform is bound; syncMainAlpha
            // checks for null because of this.
            mSpineHelper_Entity = new cSpineHelper(mSpineEntity_TRANSFORM.GetComponent<SkeletonGraphic>(), anim_HandleEvent);
        }

        if (mImage_ColorValue_Hair != null)
        {
            this.mButton_HairColor_ALT = this.mParentWindow.button_CreateFromUIImageTransform( mImage_ColorValue_Hair.transform, null, cWindow.BUTTONTYPE_NONE, buttonFlags);
        }
        if (mImage_ColorValue_Skin != null)
        {
            this.mButton_SkinColor_ALT = this.mParentWindow.button_CreateFromUIImageTransform( mImage_ColorValue_Skin.transform, null, cWindow.BUTTONTYPE_NONE, buttonFlags);
        }

        // Easy, Normal and Hard are optional here, but reset, setActive, sync and
        // button_HandleClick dereference all six mode buttons, so those methods need every one of
        // them bound.
        if(mModeButton_EasyMode!=null)mModeButton_EasyMode.fullyInit(parentWindowIn);
        if(mModeButton_NormalMode!=null)mModeButton_NormalMode.fullyInit(parentWindowIn);
        if(mModeButton_HardMode!=null)mModeButton_HardMode.fullyInit(parentWindowIn);
        mModeButton_PermaDeath.fullyInit(parentWindowIn);
        mModeButton_SpeedRun.fullyInit(parentWindowIn);
        mModeButton_RogueLike.fullyInit(parentWindowIn);

        mButton_Info = this.mParentWindow.button_CreateFromUIImageTransform(mT_Button_Info, null, cWindow.BUTTONTYPE_NONE, buttonFlags);

        // The resolved arrays are static, so only the first instance to run fullyInit fills them
        // from its own inspector colours. Five entries in m_SkinColors, for example, give five
        // cColor objects.
        if (m_SkinColors_Resolved == null)
        {
            m_SkinColors_Resolved = new cColor[m_SkinColors.Length];
            for (int iCnt = 0; iCnt < m_SkinColors.Length; iCnt++)
            {
                // Each entry starts as opaque white and is then overwritten by set with the
                // matching inspector colour.
                m_SkinColors_Resolved[iCnt] = new cColor(1f, 1f, 1f, 1f);
                m_SkinColors_Resolved[iCnt].set(m_SkinColors[iCnt]);
            }
        }
        if (m_HairColors_Resolved == null)
        {
            m_HairColors_Resolved = new cColor[m_HairColors.Length];
            for (int iCnt = 0; iCnt < m_HairColors.Length; iCnt++)
            {
                m_HairColors_Resolved[iCnt] = new cColor(1f, 1f, 1f, 1f);
                m_HairColors_Resolved[iCnt].set(m_HairColors[iCnt]);
            }
        }

        if (this.m_AppearanceData != null)
        {
            for (int iCnt = 0; iCnt < this.m_AppearanceData.Length; iCnt++)
            {
                // Each appearance changer gets this module and the window so it can build its own
                // buttons.
                m_AppearanceData[iCnt].Init(this, parentWindowIn);
            }
        }
    }
    public void OnDestroy()
    {
        // Clears the static reference only if it still points here, so a newer instance that
        // replaced it in its own Awake is left in place.
        if (mInstance == this)
        {
            mInstance = null;
        }
    }

    // Internal: Overrides.
    public void reset()
    {
        // Normal is the only mode switched on, which leaves exactly one difficulty selected.
        this.mModeButton_EasyMode.reset(false);
        this.mModeButton_NormalMode.reset(true);
        this.mModeButton_HardMode.reset(false);
        this.mModeButton_PermaDeath.reset(false);
        this.mModeButton_SpeedRun.reset(false);
        this.mModeButton_RogueLike.reset(false);
        // An empty name makes sync show the placeholder, and verify_PlayerName rejects it.
        mPlayer_Name = "";
        // Picks random values within the same bounds that button_HandleClick wraps within: the
        // colour array lengths, 15 hair types and 3 voices.
        mPlayer_SkinColorIndex = cUtil.randomInt(cColor.mColor_SkinColor_Array.Length);
        mPlayer_HairType = cUtil.randomInt(15);
        mPlayer_HairColorIndex = cUtil.randomInt(cColor.mColor_HairColor_Array.Length);
        mPlayer_Voice = cUtil.randomInt(3);
    }
    public void setActive(bool valIn, bool immediately = false)
    {
        // Set before any fading so that button_HandleClick ignores clicks as soon as a hide is
        // requested.
        this.mIsActive = valIn;

        if (immediately)
        {
            // Snaps both the GameObject and the alpha to the final state with no fade.
            this.gameObject.SetActive(valIn);
            this.mPercChanger_MainAlpha.setCurrentAndTarget_AsSame(valIn ? 1 : 0);
        }
        else
        {
            // Fades instead. Showing enables the object at once so the fade-in is visible, and
            // hiding disables it here only if the alpha is already 0; otherwise it stays enabled
            // while the alpha falls.
            this.mPercChanger_MainAlpha.setTarget(valIn ? 1 : 0);

            if (valIn)
            {
                this.gameObject.SetActive(valIn);
            }
            else if (this.mPercChanger_MainAlpha.mCurrent <= 0)
            {
                this.gameObject.SetActive(valIn);
            }
        }

        // Joypad navigation for every button follows the panel state, so a hidden panel can't take
        // focus.
        this.setActive_ButtonGUINav(this.mButton_Name, valIn);
        this.setActive_ButtonGUINav(this.mButton_HairType, valIn);
        this.setActive_ButtonGUINav(this.mButton_HairColor, valIn);
        this.setActive_ButtonGUINav(this.mButton_HairColor_ALT, valIn);
        this.setActive_ButtonGUINav(this.mButton_SkinColor, valIn);
        this.setActive_ButtonGUINav(this.mButton_SkinColor_ALT, valIn);
        this.setActive_ButtonGUINav(this.mButton_Voice, valIn);
        if (mModeButton_EasyMode.mButton != null)
        {
            this.setActive_ButtonGUINav(this.mModeButton_EasyMode.mButton, valIn);
        }
        if (mModeButton_NormalMode.mButton != null)
        {
            this.setActive_ButtonGUINav(this.mModeButton_NormalMode.mButton, valIn);
        }
        if (mModeButton_HardMode.mButton != null)
        {
            this.setActive_ButtonGUINav(this.mModeButton_HardMode.mButton, valIn);
        }
        for (int iCnt = 0; iCnt < this.m_AppearanceData.Length; iCnt++)
        {
            this.setActive_ButtonGUINav(m_AppearanceData[iCnt].m_Button_Main, valIn);
            this.setActive_ButtonGUINav(m_AppearanceData[iCnt].m_Button_Next, valIn);
            this.setActive_ButtonGUINav(m_AppearanceData[iCnt].m_Button_Prev, valIn);
        }

        // Applies the current alpha at once, so an immediate switch shows up without waiting for
        // updateManual.
        this.syncMainAlpha();
    }
    private void setActive_ButtonGUINav(cGUIButton bIn, bool valIn)
    {
        // Tolerates unbound buttons and buttons without a joypad extension.
        if (bIn != null)
        {
            if (bIn.mExtension_Joypad != null)
            {
                bIn.mExtension_Joypad.mGUINavEnabled = valIn;
            }
        }
    }

    public void setAboutToUse(cGUIButton submitButton)
    {
        // submitButton must not be null, because setText is called on it straight away.
        this.mButton_LinkedSubmitButton = submitButton;
        this.mButton_LinkedSubmitButton.setText(cLanguage.GUI_PLAYERCREATE_SUBMIT_BUTTON);
    }


    public void setPlayerName(string nameIn, bool syncNow = true)
    {
        // The name is stored unchecked here; it is only validated when copied to an entity with
        // dontCopyNameIfInvalid.
        cUtil.log("SETTING NAME=" + nameIn);
        mPlayer_Name = nameIn;
        if (syncNow)
        {
            sync();
        }
    }
    public void copyCreationValuesOverToEntity( cEntity e, bool dontCopyNameIfInvalid, bool showErrorStringIfInvalidName)
    {
        if (dontCopyNameIfInvalid)
        {
            string tempNameStringCheck = "";
            // mPlayer_Name is passed by ref, so verify_PlayerName can rewrite the stored name
            // through the keyboard helper. On failure the entity keeps its old name and, if
            // requested, an error message is shown.
            if (this.verify_PlayerName(ref mPlayer_Name, ref tempNameStringCheck))
            {
                e.mPlayerData.mPlayerName = mPlayer_Name;
            }
            else if(showErrorStringIfInvalidName)
            {
                cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(mParentWindow.mLinkedPlayer, tempNameStringCheck);
            }
        }
        else
        {
            e.mPlayerData.mPlayerName = mPlayer_Name;
        }

        // The looks and voice are copied whether or not the name was accepted.
        e.mPlayerData.mSkinColorIndex = mPlayer_SkinColorIndex;
        e.mPlayerData.mHairType = mPlayer_HairType;
        e.mPlayerData.mHairColorIndex = mPlayer_HairColorIndex;
        e.mPlayerData.mVoiceIndex = mPlayer_Voice;

        // Bounded by the entity's slot array, and slots without a matching changer are skipped.
        // With 10 entity slots and 4 changers, for example, slots 4 to 9 keep their old values.
        for (int iCnt = 0; iCnt < e.mPlayerData.mAppearanceDataNew_ChosenIndex.Length; iCnt++)
        {
            if (iCnt < m_AppearanceData.Length)
            {
                e.mPlayerData.mAppearanceDataNew_ChosenIndex[iCnt] = m_AppearanceData[iCnt].m_CurrentValue;
            }
        }
    }
    /// <summary>
    /// Randomises the same four fields with the same bounds as reset, leaving the name and
    /// appearance slots untouched.
    /// </summary>
    public static void setupEntityAsRandom(cPlayerData p)
    {
        p.mSkinColorIndex = cUtil.randomInt(cColor.mColor_SkinColor_Array.Length);
        p.mHairType = cUtil.randomInt(15);
        p.mHairColorIndex = cUtil.randomInt(cColor.mColor_HairColor_Array.Length);
        p.mVoiceIndex = cUtil.randomInt(3);
    }


    // Internal: Appearance.
    private static void anim_HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
    }

    public const int MAX_APPEARANCESLOTSSAVED = 10;
    /// <summary>
    /// Index i of this array matches slot i of mAppearanceDataNew_ChosenIndex in
    /// copyCreationValuesOverToEntity and sync.
    /// </summary>
    public cGUIModule_AppearanceChanger[] m_AppearanceData;

    // Internal: Modes.
    public cGUIModule_ModeButton mModeButton_EasyMode;
    public cGUIModule_ModeButton mModeButton_NormalMode;
    public cGUIModule_ModeButton mModeButton_HardMode;
    public cGUIModule_ModeButton mModeButton_PermaDeath;
    public cGUIModule_ModeButton mModeButton_SpeedRun;
    public cGUIModule_ModeButton mModeButton_RogueLike;

    // Internal: Info.
    public cGUIButton mButton_Info;

    // Internal: Menu Navigation.
    public Transform mT_Button_Info;

    // Internal: Accessors.
    [NonSerialized] public int mPlayer_SkinColorIndex = 0;
    /// <summary>
    /// Ranges from 0 to 14; button_HandleClick, reset and sync_ButtonLabel all use 15 as the count.
    /// </summary>
    [NonSerialized] public int mPlayer_HairType;
    [NonSerialized] public int mPlayer_HairColorIndex = 0;
    /// <summary>
    /// Ranges from 0 to 2, and sync labels it from PLAYERCREATION_VOICES_DESCRIPTIONARRAY when that
    /// array has an entry for it.
    /// </summary>
    [NonSerialized] public int mPlayer_Voice;

    public Color[] m_SkinColors;
    /// <summary>
    /// Shared by all instances and filled by the first fullyInit.
    /// </summary>
    [NonSerialized] public static cColor[] m_SkinColors_Resolved = null;

    public Color[] m_HairColors;
    [NonSerialized] public static cColor[] m_HairColors_Resolved = null;



    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static cGUIModule_PlayerCreation mInstance;
    public void updateManual()
    {
        // The owner must call this each frame; the visuals are resynced only when updateLinear
        // returns true.
        if (this.mPercChanger_MainAlpha.updateLinear(Time.deltaTime))
        {
            this.syncMainAlpha();
        }
    }
    public void sync(cEntity syncToEntity = null)
    {

        // Sync: Current options.
        {
            string tempErrorString = "";
            // The result and error string are discarded here.
            verify_CurrentValues(ref tempErrorString);
        }
        // When an entity is given, its values replace the module's own before anything is
        // displayed, so the panel shows that entity.
        if (syncToEntity != null)
        {
            if (syncToEntity.mPlayerData != null)
            {
                cPlayerData dataCheck = syncToEntity.mPlayerData;
                mPlayer_Name = dataCheck.mPlayerName;
                mPlayer_SkinColorIndex = dataCheck.mSkinColorIndex;
                mPlayer_HairType = dataCheck.mHairType;
                mPlayer_HairColorIndex = dataCheck.mHairColorIndex;
                mPlayer_Voice = dataCheck.mVoiceIndex;
            }
        }

        // Sync: Name.
        if (mText_Name_Value != null)
        {
            // Uses a literal placeholder for an empty name instead of a localised one.
            mText_Name_Value.text = cLanguage.GUI_PLAYERCREATE_NAME_DISPLAY + ((mPlayer_Name == "") ? ("<Enter Name>") : (mPlayer_Name));
        }

        // Sync: Buttons.
        sync_ButtonLabel(mButton_HairType, mPlayer_HairType, 15);
        // Voices show a description when one exists for the index; other buttons show "n/max", for
        // example "3/15".
        sync_ButtonLabel(mButton_Voice, mPlayer_Voice, 3, cGameSettings.PLAYERCREATION_VOICES_DESCRIPTIONARRAY);
        sync_ButtonLabel(mButton_HairColor, mPlayer_HairColorIndex, cColor.mColor_HairColor_Array.Length);
        sync_ButtonLabel(mButton_SkinColor, mPlayer_SkinColorIndex, cColor.mColor_SkinColor_Array.Length);


        // Sync: Named Buttons.
        if (this.mImage_ColorValue_Hair != null)
        {
            // mPlayer_HairColorIndex must be a valid index into the hair colour array.
            // button_IncrementValue keeps it in range, but values taken from an entity above are
            // copied as they are.
            this.mImage_ColorValue_Hair.color = cColor.mColor_HairColor_Array[mPlayer_HairColorIndex].mColor;
        }
        if (this.mImage_ColorValue_Skin != null)
        {
            this.mImage_ColorValue_Skin.color = cColor.mColor_SkinColor_Array[mPlayer_SkinColorIndex].mColor;
        }

        // Sync: Appearance.
        cGameChangerTQ.mainMenu_SyncSpineToEntity(this.mSpineHelper_Entity, this);

        // Sync: Modes.
        mModeButton_EasyMode.sync();
        mModeButton_NormalMode.sync();
        mModeButton_HardMode.sync();
        mModeButton_PermaDeath.sync();
        mModeButton_SpeedRun.sync();
        mModeButton_RogueLike.sync();

        // Sync: Appearance Objects.
        if (cCore.isInGame())
        {
            if (syncToEntity != null)
            {
                if (m_AppearanceData != null)
                {
                    for (int iCnt = 0; iCnt < m_AppearanceData.Length; iCnt++)
                    {
                        m_AppearanceData[iCnt].m_CurrentValue = Mathf.Clamp(syncToEntity.mPlayerData.mAppearanceDataNew_ChosenIndex[iCnt], 0, m_AppearanceData[iCnt].m_AppearanceData.Length - 1);
                    }
                }
            }
        }
        if (m_AppearanceData != null)
        {
            for (int iCnt = 0; iCnt < m_AppearanceData.Length; iCnt++)
            {
                // Every changer refreshes itself and then applies its choice to the Spine preview.
                m_AppearanceData[iCnt].Sync();
                m_AppearanceData[iCnt].SyncAppearance(this.mSpineHelper_Entity);
            }
        }
    }
    private void sync_ButtonLabel(cGUIButton b, int val, int max, string[] descriptionArrayIn = null)
    {
        if (b == null)
        {
            return;
        }
        // The description is used only when val indexes into the array; otherwise it falls through
        // to the numeric label.
        if (descriptionArrayIn != null)
        {
            if (val < descriptionArrayIn.Length)
            {
                b.setText(descriptionArrayIn[val]);
                return;
            }
        }
        // Shown 1-based, so hair type 0 of 15 reads "1/15".
        b.setText((val + 1).ToString() + "/" + max.ToString());
    }
    private void syncMainAlpha()
    {
        if (this.mCanvasGroup_MainAlpha != null)
        {
            this.mCanvasGroup_MainAlpha.alpha = this.mPercChanger_MainAlpha.mCurrent;
        }
        if (this.mSpineHelper_Entity != null)
        {
            // Keeps the skeleton's RGB tint and replaces only its alpha, so the preview fades with
            // the panel.
            this.mSpineHelper_Entity.mSkeleton_Graphic.color = new Color(mSpineHelper_Entity.mSkeleton_Graphic.color.r, mSpineHelper_Entity.mSkeleton_Graphic.color.g, mSpineHelper_Entity.mSkeleton_Graphic.color.b, this.mPercChanger_MainAlpha.mCurrent);
        }
    }


    // Internal: Check Errors.
    public bool verify_CurrentValues(ref string errorString)
    {
        bool success = true;

        return success;
    }
    public bool verify_PlayerName(ref string nameIn, ref string errorString)
    {
        // Passes the name by ref with limits 1 and 14, so the helper may change the name before
        // the checks below.
        cGUIModule_OnScreenKeyboard.verify_String_Final(ref nameIn, 1, 14, true);

        if (nameIn == "")
        {
            errorString = cLanguage.GUI_PLAYERCREATE_ERROR_PLEASE_ENTER_A_NAME;
            return false;
        }
        // A single character fails, so "A" is rejected and "Al" passes.
        if (nameIn.Length < 2)
        {
            errorString = cLanguage.GUI_PLAYERCREATE_ERROR_NAME_TOO_SHORT;
            return false;
        }

        return true;
    }

    // Internal: Click Handle.
    public bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        // Returning false tells the caller the click was not used.
        if (!this.mIsActive)
        {
            return false;
        }

        // Steps forward by default. A joypad press other than submit or R1, or a right mouse
        // click, steps backward.
        int modValue = 1;
        if (clickInfoIn.mJoypad != null)
        {
            if (!clickInfoIn.mJoypad_Submit && !clickInfoIn.mJoypad_R1)
            {
                modValue = -1;
            }
        }
        if (clickInfoIn.mIsMouse)
        {
            if (clickInfoIn.mMouse_RightClick)
            {
                modValue = -1;
            }
        }

        // Click Handle: Appearance.
        if (this.m_AppearanceData != null)
        {
            // Appearance changers get the click first, and the first one that claims it ends the
            // handling.
            for (int iCnt = 0; iCnt < this.m_AppearanceData.Length; iCnt++)
            {
                if (m_AppearanceData[iCnt].button_HandleClick(bIn,clickInfoIn))
                {
                    return true;
                }
            }
        }

        // Click Handle: Standard.
        if (bIn == this.mButton_HairType)
        {
            this.button_IncrementValue(modValue, ref mPlayer_HairType, 15);
            return true;
        }
        else if (bIn == this.mButton_HairColor || bIn == this.mButton_HairColor_ALT)
        {
            // The swatch button and the main button cycle the same index.
            this.button_IncrementValue(modValue, ref mPlayer_HairColorIndex, cColor.mColor_HairColor_Array.Length);
            return true;
        }
        else if (bIn == this.mButton_SkinColor || bIn == this.mButton_SkinColor_ALT)
        {
            this.button_IncrementValue(modValue, ref mPlayer_SkinColorIndex, cColor.mColor_SkinColor_Array.Length);
            return true;
        }
        else if (bIn == this.mButton_Voice)
        {
            this.button_IncrementValue(modValue, ref mPlayer_Voice, 3);
            return true;
        }

        // Click Handle: Name.
        else if (bIn == this.mButton_Name)
        {
            // In the main menu and in game the same input window is opened with a different action
            // to receive the name; both limit it to 1 to 14 characters.
            if (cCore.isInMainMenu())
            {
                cWindow_Message.mSpecificClassInstance.reqNew_STRING_INPUT(clickInfoIn.mSourcePlayer, cLanguage.GUI_PLAYERCREATE_ENTER_CHARACTER_NAME, 
                    new cAction( cActionManager.ACTION_GAMESTATE_MAINMENU_PLAYERCREATION_SETNAME,0 )
                    , null, cLanguage.GUI_PLAYERCREATE_ENTER_CHARACTER_NAME_TITLE, mPlayer_Name,
                    1, 14);
            }
            else
            {
                cWindow_Message.mSpecificClassInstance.reqNew_STRING_INPUT(clickInfoIn.mSourcePlayer, cLanguage.GUI_PLAYERCREATE_ENTER_CHARACTER_NAME, 
                    new cAction( cActionManager.GAME_APPEARANCE_EDIT_SETNAME, 0)
                , null, cLanguage.GUI_PLAYERCREATE_ENTER_CHARACTER_NAME_TITLE, mPlayer_Name,
                1, 14);
            }
            return true;
        }

        // Click Handle: Modes.
        else if (bIn == this.mModeButton_EasyMode.mButton && !this.mModeButton_EasyMode.mModeEnabled && cCore.mAppState_QuickBool_IsInMainMenu)
        {
            this.mModeButton_HardMode.setValue(false, true);
            this.mModeButton_NormalMode.setValue(false, true);
            this.mModeButton_EasyMode.setValue(true, true);
            return true;
        }
        else if (bIn == this.mModeButton_NormalMode.mButton && !this.mModeButton_NormalMode.mModeEnabled && cCore.mAppState_QuickBool_IsInMainMenu)
        {
            this.mModeButton_HardMode.setValue(false, true);
            this.mModeButton_NormalMode.setValue(true, true);
            this.mModeButton_EasyMode.setValue(false, true);
            return true;
        }
        else if (bIn == this.mModeButton_HardMode.mButton && !this.mModeButton_HardMode.mModeEnabled && cCore.mAppState_QuickBool_IsInMainMenu)
        {
            this.mModeButton_HardMode.setValue(true, true);
            this.mModeButton_NormalMode.setValue(false, true);
            this.mModeButton_EasyMode.setValue(false, true);
            // Hard mode also shows a warning each time it is selected.
            cWindow_Message.mSpecificClassInstance.reqNew_OK(cPlayer.getMainPlayer(), cLanguage.TUTORIAL_HARDMODE_HELP, null, "Warning!");
            return true;
        }
        else if (bIn == this.mModeButton_PermaDeath.mButton && cCore.mAppState_QuickBool_IsInMainMenu)
        {
            // These modes toggle on each click, and the warning appears only when one is switched
            // on.
            this.mModeButton_PermaDeath.toggleValue(true);
            if (this.mModeButton_PermaDeath.mModeEnabled)
            {
                cWindow_Message.mSpecificClassInstance.reqNew_OK(cPlayer.getMainPlayer(), cLanguage.TUTORIAL_PERMADEATH_HELP, null, "Warning!");
            }
            return true;
        }
        else if (bIn == this.mModeButton_SpeedRun.mButton && cCore.mAppState_QuickBool_IsInMainMenu)
        {
            this.mModeButton_SpeedRun.toggleValue(true);
            if (this.mModeButton_SpeedRun.mModeEnabled)
            {
                // Speed run and rogue-like exclude each other: turning one on turns the other off.
                this.mModeButton_RogueLike.setFalse(true);
                cWindow_Message.mSpecificClassInstance.reqNew_OK(cPlayer.getMainPlayer(), cLanguage.TUTORIAL_SPEEDRUN_HELP, null, "Warning!");
            }
            return true;
        }
        else if (bIn == this.mModeButton_RogueLike.mButton && cCore.mAppState_QuickBool_IsInMainMenu)
        {
            this.mModeButton_RogueLike.toggleValue(true);
            if (this.mModeButton_RogueLike.mModeEnabled)
            {
                this.mModeButton_SpeedRun.setFalse(true);
                cWindow_Message.mSpecificClassInstance.reqNew_OK(cPlayer.getMainPlayer(), cLanguage.TUTORIAL_ROGUELIKE_HELP, null, "Warning!");
            }
            return true;
        }

        // Click Handle: Info.
        else if (bIn == this.mButton_Info)
        {
            const string messageData = "Easy Mode:\n\nFor gamers who want to enjoy the game without worrying about combat.\nEnemies have less health and damage.\n\n";
            const string messageData_B = "Normal Mode:\n\nFor people who want to experience the game as intended.\nEnemies are designed to be fair but challenging.\n\n";
            const string messageData_C = "Hard Mode:\n\nA much more challenging version of the game.\nMore enemies are placed onto stages.\nEnemies have more health and damage.\n\n";
            // Opens a multi-page message with one page per difficulty.
            cWindow_SuperMessage.request(this.mParentWindow.mLinkedPlayer,
                "Difficulty Modes", 
                new string[]{
                messageData,
                messageData_B,
                messageData_C
                }, true);
            return true;
        }

        // No handler matched, so the caller may route the click elsewhere.
        return false;
    }

    // Internal: Click Handle.
    public void button_IncrementValue(int modAmountIn, ref int valueIn, int maxValue, bool syncNow = true)
    {
        // Wraps in one direction only, which is enough for steps of plus or minus 1. With max 15,
        // 14 + 1 becomes 0 and 0 - 1 becomes 14.
        valueIn += modAmountIn;
        if (modAmountIn > 0)
        {
            if (valueIn >= maxValue)
            {
                valueIn = 0;
            }
        }
        else
        {
            if (valueIn < 0)
            {
                valueIn = maxValue - 1;
            }
        }
        if (syncNow)
        {
            // Refreshes the labels and the preview so each click shows its result at once.
            this.sync();
        }
    }
}
