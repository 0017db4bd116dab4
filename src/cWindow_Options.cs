/*
 * Runs the options window. fullyInit turns the Transforms assigned in the inspector into
 * cGUIButton objects, initLayout_ shows or hides them per platform, and joypad_SetupMapping wires
 * directional navigation between them. While the window is active, sync rewrites the button labels
 * from the static cGameSettings and cGUI_UserScale values. button_HandleClick compares the clicked
 * button against the stored fields, then either flips or steps a setting and calls sync, or closes
 * this window and opens another. Activation raises a game-timer pause condition that deactivation
 * clears, and the back path saves the config and reopens the pause menu for the same player.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Each private cGUIButton is paired with a public Transform of the same suffix, and fullyInit
/// builds the button from that Transform.
/// </summary>
public class cWindow_Options : cWindow
{
    /// <summary>
    /// Static access point set in Awake and cleared in OnDestroy, so other code can reach the
    /// options window without holding a reference.
    /// </summary>
    public static cWindow_Options mSpecificClassInstance;

    private cGUIButton mButton_ExitGame;
    public Transform mT_Button_ExitGame;

    private cGUIButton mButton_Submit;
    public Transform mT_Button_Submit;

    private cGUIButton mButton_Save;
    public Transform mT_Button_Save;

    private cGUIButton mButton_DeathSpawn;
    public Transform mT_Button_DeathSpawn;

    private cGUIButton mButton_Command;
    public Transform mT_Button_Command;

    private cGUIButton mButton_Credits;
    public Transform mT_Button_Credits;

    private cGUIButton mButton_CameraShake;
    public Transform mT_Button_CameraShake;

    private cGUIButton mButton_Input_InverseCombat;
    public Transform mT_Button_Input_InverseCombat;

    private cGUIButton mButton_Input_ControllerRemap;
    public Transform mT_Button_Input_ControllerRemap;

    private cGUIButton mButton_Input_ControllerRemap_P2;
    public Transform mT_Button_Input_ControllerRemap_P2;

    private cGUIButton mButton_Input_KeyboardRemap;
    public Transform mT_Button_Input_KeyboardRemap;

    private cGUIButton mButton_Input_ConsoleVibration;
    public Transform mT_Button_Input_ConsoleVibration;

    private cGUIButton mButton_GUI_SCale;
    public Transform mT_Button_GUI_SCale;

    private cGUIButton mButton_Mobile_FloatingSticks;
    public Transform mT_Button_Mobile_FloatingSticks;

    private cGUIButton mButton_Mobile_BatterySaver;
    public Transform mT_Button_Mobile_BatterySaver;

    private cGUIButton_Slider mButton_Slider_Music;
    public Transform mT_Button_Slider_Music;

    private cGUIButton_Slider mButton_Slider_SFX;
    public Transform mT_Button_Slider_SFX;

    private cGUIButton m_Button_MusicSimple;
    public Transform mT_Button_MusicSimple;

    private cGUIButton m_Button_SFXSimple;
    public Transform mT_Button_SFXSimple;

    private cGUIButton m_Button_GamepadAssignment;
    public Transform mT_Button_GamepadAssignment;

    private cGUIButton mCheckboxButton_CameraShake;
    public Transform mT_CheckboxButton_CameraShake;

    private cGUIButton mCheckboxButton_InverseAim;
    public Transform mT_CheckboxButton_InverseAim;

    private cGUIButton mCheckboxButton_Vibration;
    public Transform mT_CheckboxButton_Vibration;

    public GameObject mGameObject_InputVibrationContainer;

    public Image mToggleImage_CameraShake;
    public Image mToggleImage_Input_Vibration;
    public Image mToggleImage_Input_InverseCombat;

    /// <summary>
    /// Label texts handed to the music and SFX sliders when fullyInit creates them.
    /// </summary>
    public TextMeshProUGUI mText_Audio_Music;
    public TextMeshProUGUI mText_Audio_SFX;

    public GameObject mGameObject_GooglePlayServies;

    private cGUIButton mButton_GooglePlay_SignIn;
    public Transform mT_Button_GooglePlay_SignIn;

    private cGUIButton mButton_GooglePlay_Achievements;
    public Transform mT_Button_GooglePlay_Achievements;



    #region Unity.

    /// <summary>
    /// Stores the starting scale, registers the static instance and marks the window critical
    /// before Start hides it.
    /// </summary>
    void Awake()
    {
        mOriginalLocalScale = transform.localScale;
        mSpecificClassInstance = this;
        mWindowType = cWindow.WINDOWTYPE_CRITICAL;
    }

    /// <summary>
    /// Hides the window on its first frame so it starts closed; Awake has already registered the
    /// instance, so other code can still find and open it.
    /// </summary>
    void Start()
    {
        gameObject.SetActive(false);
    }

    #endregion



    #region Init.

    /// <summary>
    /// sync calls this on every refresh, so the mHasFullyInit guard makes every call after the
    /// first return at once.
    /// </summary>
    public override void fullyInit()
    {
        if (mHasFullyInit)
            return;

        mHasFullyInit = true;

        // Centres the window on both axes before windowPosition_Set places it.
        mPositionAnchorX = 0.5f;
        mPositionAnchorY = 0.5f;

        windowPosition_Set();

        backdrop_Create(transform.Find("backdrop"));

        // Submit plays the confirm sound; every other button here uses the normal click sound.
        mButton_Submit = button_CreateFromUIImageTransform(mT_Button_Submit, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_CONFIRM);

        mButton_Credits = button_CreateFromUIImageTransform(mT_Button_Credits, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);

        mButton_CameraShake = button_CreateFromUIImageTransform(mT_Button_CameraShake, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
        mButton_Input_ControllerRemap = button_CreateFromUIImageTransform(mT_Button_Input_ControllerRemap, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
        mButton_Input_ControllerRemap_P2 = button_CreateFromUIImageTransform(mT_Button_Input_ControllerRemap_P2, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
        mButton_Input_KeyboardRemap = button_CreateFromUIImageTransform(mT_Button_Input_KeyboardRemap, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
        mButton_Input_ConsoleVibration = button_CreateFromUIImageTransform(mT_Button_Input_ConsoleVibration, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
        m_Button_GamepadAssignment = button_CreateFromUIImageTransform(mT_Button_GamepadAssignment, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
        mButton_Mobile_BatterySaver = button_CreateFromUIImageTransform(mT_Button_Mobile_BatterySaver, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
        mButton_GUI_SCale = button_CreateFromUIImageTransform(mT_Button_GUI_SCale, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);

        mCheckboxButton_CameraShake = button_CreateFromUIImageTransform(mT_CheckboxButton_CameraShake, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);

        // The slider and simple audio buttons are created only when their Transform is assigned.
        // Each slider is bound to the music or SFX volume value and to its label text.
        if (mT_Button_Slider_Music != null)
        {
            mButton_Slider_Music = button_CreateFromUIImageTransform_AsSlider(mT_Button_Slider_Music, cGUIButton_Slider.LINKEDVALUETPYE_MUSICVOL, null, mText_Audio_Music, cWindow.AUDIOTYPE_NORMALCLICK);
        }
        if (mT_Button_Slider_SFX != null)
        {
            mButton_Slider_SFX = button_CreateFromUIImageTransform_AsSlider(mT_Button_Slider_SFX, cGUIButton_Slider.LINKEDVALUETPYE_SFXVOL, null, mText_Audio_SFX, cWindow.AUDIOTYPE_NORMALCLICK);
        }

        if (mT_Button_MusicSimple != null)
        {
            m_Button_MusicSimple = button_CreateFromUIImageTransform(mT_Button_MusicSimple, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
        }
        if (mT_Button_SFXSimple != null)
        {
            m_Button_SFXSimple = button_CreateFromUIImageTransform(mT_Button_SFXSimple, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
        }

        // Runs after every button is created so that all of them are included in the size pass.
        buttons_RecalcAllPixelSizes();

        // Navigation links the button objects made above, so it must come after creation; layout
        // runs last and may then hide some of the linked buttons.
        joypad_SetupMapping();

        initLayout_();
    }

    #endregion



    #region Layout.

    /// <summary>
    /// Consoles hide keyboard remap, both controller remaps and battery saver, and show vibration.
    /// Other platforms hide vibration, show battery saver only on mobile and keyboard remap only on
    /// PC, and show the first controller remap everywhere except iOS.
    /// </summary>
    public void initLayout_()
    {
        bool tIsMobile = cUtil.isMobile();
        bool tIsPC = cUtil.isPC();
        bool tIsInGame = cCore.isInGame();

        if (cUtil.isConsole())
        {
            if (mButton_Input_KeyboardRemap != null)
                mButton_Input_KeyboardRemap.setActive(false);
            if (mButton_Input_ControllerRemap != null)
                mButton_Input_ControllerRemap.setActive(false);
            if (mButton_Input_ControllerRemap_P2 != null)
                mButton_Input_ControllerRemap_P2.setActive(false);
            if (mButton_Input_KeyboardRemap != null)
                mButton_Input_KeyboardRemap.setActive(false);

            if (mButton_Input_ConsoleVibration != null)
                mButton_Input_ConsoleVibration.setActive(true);

            if (mButton_Mobile_BatterySaver != null)
            {
                mButton_Mobile_BatterySaver.setActive(false);
            }
        }
        else
        {
            if (mButton_Input_ConsoleVibration != null)
                mButton_Input_ConsoleVibration.setActive(false);

            if (mButton_Mobile_BatterySaver != null)
            {
                mButton_Mobile_BatterySaver.setActive(cUtil.isMobile());
            }

            if (mButton_Input_KeyboardRemap != null)
                mButton_Input_KeyboardRemap.setActive(cUtil.isPC());
            if (mButton_Input_ControllerRemap != null)
                mButton_Input_ControllerRemap.setActive(!cUtil.isIOS());
        }


        // Mobile keeps a single controller remap, so the P2 button is hidden and the P1 button is
        // moved to x = 0 while keeping its y and z; for example, a button at (-120, -40, 0) moves
        // to (0, -40, 0).
        if (cUtil.isMobile())
        {
            mButton_Input_ControllerRemap_P2.setActive(false);
            mButton_Input_ControllerRemap.mRectTransform.localPosition =
                new Vector3(
                0,
                    mButton_Input_ControllerRemap.mRectTransform.localPosition.y,
                    mButton_Input_ControllerRemap.mRectTransform.localPosition.z);
        }
    }

    #endregion



    #region React.

    /// <summary>
    /// Clears the static reference only if it still points here, so destroying an older copy does
    /// not unset a newer instance registered in its own Awake.
    /// </summary>
    void OnDestroy()
    {
        if (mSpecificClassInstance == this)
            mSpecificClassInstance = null;
    }


    /// <summary>
    /// Refreshes the labels, then raises the options pause condition on cGameTimer; onDeactivated
    /// clears the same condition, so the two calls must stay paired.
    /// </summary>
    public override void onActivated()
    {
        sync();

        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_OPTIONSOPEN, true);
    }

    public override void onDeactivated()
    {
        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_OPTIONSOPEN, false);
    }

    #endregion



    #region Joypad.

    /// <summary>
    /// Camera shake is the first button a joypad lands on when this window gains focus, whatever
    /// the arguments.
    /// </summary>
    public override cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        return mButton_CameraShake;
    }


    /// <summary>
    /// Builds a vertical loop: camera shake, GUI scale, the input row, the audio row, credits,
    /// submit, and back to camera shake. Where setU or setD get several buttons, the neighbour
    /// depends on what initLayout_ left visible: below GUI scale, for example, the list runs
    /// vibration (console), keyboard remap (PC), battery saver (mobile), then music.
    /// </summary>
    private void joypad_SetupMapping()
    {
        // Creates the window's own joypad extension before the per-button ones below.
        joypad_CreateExtension(cJoypadExtension_Window.NAVIGATIONTYPE_PREBAKED);

        mButton_CameraShake.joypad_CreateExtension().setU(mButton_Submit).setD(mButton_GUI_SCale, mButton_Mobile_BatterySaver);

        mButton_GUI_SCale.joypad_CreateExtension().setU(mButton_CameraShake).setD(mButton_Input_ConsoleVibration, mButton_Input_KeyboardRemap, mButton_Mobile_BatterySaver, m_Button_MusicSimple);


        mButton_Input_KeyboardRemap.joypad_CreateExtension().setU(mButton_GUI_SCale).setD(mButton_Input_ControllerRemap);
        if (mButton_Input_ConsoleVibration != null)
        {
            mButton_Input_ConsoleVibration.joypad_CreateExtension().setU(mButton_GUI_SCale).setD(mButton_Input_ControllerRemap, m_Button_MusicSimple);
        }
        if (mButton_Mobile_BatterySaver != null)
        {
            mButton_Mobile_BatterySaver.joypad_CreateExtension().setU(mButton_GUI_SCale, mButton_CameraShake).setD(mButton_Input_ControllerRemap, m_Button_MusicSimple);
        }

        // The two controller remap buttons form a left/right pair, each pointing to the other in
        // both directions.
        mButton_Input_ControllerRemap.joypad_CreateExtension().setU(mButton_Input_ConsoleVibration, mButton_Input_KeyboardRemap, mButton_Mobile_BatterySaver).setD(m_Button_MusicSimple).setL(mButton_Input_ControllerRemap_P2).setR(mButton_Input_ControllerRemap_P2);
        mButton_Input_ControllerRemap_P2.joypad_CreateExtension().setU(mButton_Input_ConsoleVibration, mButton_Input_KeyboardRemap).setD(m_Button_SFXSimple).setL(mButton_Input_ControllerRemap).setR(mButton_Input_ControllerRemap);

        // Music and SFX likewise swap on left and right; both lead down to credits, whose down
        // leads to submit, whose down wraps back to camera shake.
        m_Button_MusicSimple.joypad_CreateExtension().setU(mButton_Input_ConsoleVibration, mButton_Input_ControllerRemap, mButton_Mobile_BatterySaver, mButton_GUI_SCale).setD(mButton_Credits).setL(m_Button_SFXSimple).setR(m_Button_SFXSimple);
        m_Button_SFXSimple.joypad_CreateExtension().setU(mButton_Input_ConsoleVibration, mButton_Input_ControllerRemap_P2, mButton_Input_ControllerRemap, mButton_Mobile_BatterySaver, mButton_GUI_SCale).setD(mButton_Credits).setL(m_Button_MusicSimple).setR(m_Button_MusicSimple);

        mButton_Credits.joypad_CreateExtension().setU(m_Button_MusicSimple).setD(mButton_Submit);
        mButton_Submit.joypad_CreateExtension().setU(mButton_Credits).setD(mButton_CameraShake);
    }

    #endregion



    /// <summary>
    /// Does nothing while the window is inactive, so settings changed while it is closed show up on
    /// the next onActivated. It first flags the linked player's smart boxes for a resync, then
    /// calls fullyInit so the buttons exist before their text is set.
    /// </summary>
    public void sync()
    {
        if (!mIsActive)
            return;

        if(mLinkedPlayer != null && mLinkedPlayer.mPlayerWindow != null && mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain != null)
        {
            mLinkedPlayer.mPlayerWindow.mWindow_SmartBoxMain.setSomethingChanged_ForceSyncSmartBoxes_();
        }

        fullyInit();

        if (mButton_GUI_SCale != null)
        {
            // Shown as a whole percent. The +0.02 keeps a float just under the intended value from
            // truncating one point low: a scale stored as 1.0999999 gives 109.99999 + 0.02 =
            // 110.01999, which prints as 110%.
            mButton_GUI_SCale.setText("GUI Scale: " + ((int)(cGUI_UserScale.mTargetScale * (100.0f) + 0.02f)) + "%");
        }

        if (mButton_CameraShake != null)
        {
            mButton_CameraShake.setText("Camera Shake: " + (cGameSettings.CAMERA_SHAKE_ENABLED ? "On" : "Off"));
        }

        // Volumes are truncated, not rounded, so 0.5 shows 50% and 0.999 shows 99%.
        m_Button_MusicSimple.setText("Music: " + ((int)(cGameSettings.AUDIO_VOLUMEMULT_MUSIC * 100)) + "%");
        m_Button_SFXSimple.setText("SFX: " + ((int)(cGameSettings.AUDIO_VOLUMEMULT_SFX * 100)) + "%");

        if (mButton_Input_ConsoleVibration != null)
        {
            mButton_Input_ConsoleVibration.setText("Vibration: " + (cGameSettings.VIBRATION_ENABLED ? "On" : "Off"));
        }

        if (mButton_Mobile_BatterySaver != null)
        {
            mButton_Mobile_BatterySaver.setText("Battery Saver: " + (cGameSettings.RULE_BATTERYSAVER_ENABLED_MOBILEONLY ? "On" : "Off"));
        }

    }

    /// <summary>
    /// Close path shared by back/cancel, submit, command, credits and the pause button. It captures
    /// mLinkedPlayer before setActive(false), saves the config, refreshes the thumbpad ring
    /// positions, then reopens the pause menu for the captured player. clickInfoIn is not read, so
    /// Update passes null.
    /// </summary>
    public override void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
        cPlayer tLinkedPlayer = mLinkedPlayer;

        setActive(false);

        cConfigManager.saveConfig();

        if (cWindow_Thumbpads.mSpecificClassInstance != null)
        {
            cWindow_Thumbpads.mSpecificClassInstance.setOuterRingPositions();
        }

        if (cWindow_PauseMenu.mSpecificClassInstance != null)
        {
            cWindow_PauseMenu.mSpecificClassInstance.setActive_OverrideLinkedPlayer_ONLY_FOR_SHARED_WINDOWS(true, tLinkedPlayer);
        }
    }



    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        // Any L1/R1 shoulder press is rejected before any button is matched.
        if (clickInfoIn.mJoypad_L1 || clickInfoIn.mJoypad_R1)
            return false;

        // Saves and closes, then asks for confirmation. A non-main player in game is asked whether
        // player 2 should leave. The main player is asked about returning to the main menu when in
        // game, or about exiting the application from the main menu. A non-main player outside a
        // game gets no prompt.
        if (bIn == mButton_ExitGame)
        {
            sfx_PlayGenericBack();
            cConfigManager.saveConfig();
            setActive(false);
            if (!mLinkedPlayer.isMainPlayer())
            {
                if (cCore.isInGame())
                {
                    cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(mLinkedPlayer, cLanguage.GUI_MESSAGE_PLAYER_2_LEAVE_GAME_PROMPT, new cAction(cActionManager.ACTION_GAMESTATE_GAME_PLAYER2_LEAVE), null, cLanguage.GUI_MESSAGE_PLAYER_2_LEAVE_GAME_PROMPT_TITLE);
                }
            }
            else
            {
                if (cCore.isInGame())
                {
                    cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(mLinkedPlayer, cLanguage.GUI_MESSAGE_EXIT_TO_MAINMENU_PROMPT, new cAction(cActionManager.ACTION_GAMESTATE_GAME_GOBACKTOMAINMENU_REQUEST), null, cLanguage.GUI_MESSAGE_EXIT_TO_MAINMENU_TITLE);
                }
                else if (cCore.isInMainMenu())
                {
                    cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(mLinkedPlayer, cLanguage.GUI_MESSAGE_EXIT_APPLICATION, new cAction(40), null, cLanguage.GUI_MESSAGE_EXIT_APPLICATION_TITLE);
                }
            }
            return true;
        }
        else if (bIn == mButton_Submit)
        {
            button_HandleCancelOrBackRequest(clickInfoIn);
            return true;
        } 
        else if (bIn == mButton_Command)
        {
            button_HandleCancelOrBackRequest(clickInfoIn);
            cCommandManager.requestPrompt(mLinkedPlayer);
            return true;
        } 
        else if (bIn == mButton_Credits)
        {
            // Same order as the command button: back path first, then the credits are shown for
            // the linked player.
            button_HandleCancelOrBackRequest(clickInfoIn);
            cGameChanger.credits_Show(mLinkedPlayer);
            return true;
        } 
        else if (bIn == mButton_Save)
        {
            setActive(false);
            cConfigManager.saveConfig();
            return true;
        }
        else if (bIn == mButton_DeathSpawn)
        {
            sfx_PlayGenericBack();
            setActive(false);
            cConfigManager.saveConfig();
            string tTitle;
            // GUI_MESSAGE_FORCEKILL fills tTitle through its out parameter, so the title is set by
            // the time it is passed as the last argument.
            cWindow_Message.mSpecificClassInstance.reqNew_YES_NO(mLinkedPlayer, cLanguage.GUI_MESSAGE_FORCEKILL(out tTitle), new cAction(cActionManager.ACTION_SYSTEMBUTTON_FORCEKILLALLPLAYERS), null, tTitle);
            return true;
        }
        else if (bIn == m_Button_GamepadAssignment)
        {
            sfx_PlayClick(bIn);

            cPlayer tLinkedPlayer = mLinkedPlayer;
            // Gamepad assignment is offered only in game; otherwise an OK message is shown and
            // this window stays open.
            if (!cCore.isInGame())
            {
                cWindow_Message.mSpecificClassInstance.reqNew_OK(tLinkedPlayer, "Please enter game before assigning gamepads!");
            }
            else
            {
                setActive(false);

                if (cWindow_JoypadAssign.mSpecificClassInstance != null)
                    cWindow_JoypadAssign.mSpecificClassInstance.setActive(true);
            }
            return true;
        }
        else if (bIn == mButton_Input_ControllerRemap)
        {
            sfx_PlayClick(bIn);

            cPlayer tLinkedPlayer = mLinkedPlayer;

            setActive(false);

            // The P1 remap passes the main player as both arguments; the P2 branch below passes
            // the main player and then player 2.
            if (cWindow_GamepadRemap.mSpecificClassInstance != null)
                cWindow_GamepadRemap.mSpecificClassInstance.request(cPlayer.getMainPlayer(), cPlayer.getMainPlayer());

            return true;
        }
        else if (bIn == mButton_Input_ControllerRemap_P2)
        {
            sfx_PlayClick(bIn);

            cPlayer tLinkedPlayer = mLinkedPlayer;

            setActive(false);

            if (cWindow_GamepadRemap.mSpecificClassInstance != null)
                cWindow_GamepadRemap.mSpecificClassInstance.request(cPlayer.getMainPlayer(), cPlayer.getPlayer2());

            return true;
        }
        else if (bIn == mButton_Input_KeyboardRemap)
        {
            sfx_PlayClick(bIn);

            cPlayer tLinkedPlayer = mLinkedPlayer;

            // Unless on PC with a keyboard remap window present, this window stays open and
            // nothing else happens, but the click still counts as handled.
            if (cUtil.isPC() && cWindow_KeyboardRemap.mSpecificClassInstance != null)
            {
                setActive(false);

                cWindow_KeyboardRemap.mSpecificClassInstance.request(cPlayer.getMainPlayer());
            }
            return true;
        }
        else if (bIn == mButton_CameraShake || bIn == mCheckboxButton_CameraShake)
        {
            // Each toggle flips a static cGameSettings flag and calls sync to refresh the labels;
            // checkbox and text variants of the same setting share one branch.
            cGameSettings.CAMERA_SHAKE_ENABLED = !cGameSettings.CAMERA_SHAKE_ENABLED;

            sync();
            return true;
        }
        else if (bIn == mButton_Input_ConsoleVibration)
        {
            cGameSettings.VIBRATION_ENABLED = !cGameSettings.VIBRATION_ENABLED;

            sync();
            return true;
        }
        else if (bIn == mButton_Input_InverseCombat || bIn == mCheckboxButton_InverseAim)
        {
            cGameSettings.COMBAT_INVERTAIM = !cGameSettings.COMBAT_INVERTAIM;

            sync();
            return true;
        }
        else if (bIn == mButton_Mobile_FloatingSticks)
        {
            cGameSettings.INPUT_TOUCH_FLOATINGTHUMBSTICKS = !cGameSettings.INPUT_TOUCH_FLOATINGTHUMBSTICKS;

            sync();
            return true;
        }
        else if (bIn == mButton_Mobile_BatterySaver)
        {
            // Battery saver is changed through cGameChanger, passing the negated current value,
            // rather than by assigning the flag directly.
            cGameChanger.batterSaver_Set(!cGameSettings.RULE_BATTERYSAVER_ENABLED_MOBILEONLY);

            sync();
            return true;
        }
        else if (bIn == mButton_GUI_SCale)
        {
            // GUI scale cycles only in game; outside a game an OK message is shown and the scale
            // is left as it is.
            if (cCore.isInGame())
            {
                cGUI_UserScale.changeToNextTargetScale();
                sync();
            }
            else
            {
                cWindow_Message.mSpecificClassInstance.reqNew_OK(mLinkedPlayer, "Please enter game before changing GUI scale!");
            }

            return true;
        }

        else if (bIn == m_Button_MusicSimple)
        {
            // Steps 0.05 below 0.2 and 0.1 from 0.2 upward, so the sequence is nominally 0, 0.05,
            // 0.1, 0.15, 0.2, 0.3 and on to 1.0. The next step reaches 1.1, which is past the 1.04
            // cut-off and resets to 0; the margin lets a 1.0 reached with float drift survive.
            cGameSettings.AUDIO_VOLUMEMULT_MUSIC += cGameSettings.AUDIO_VOLUMEMULT_MUSIC >= 0.2f ? 0.1f : 0.05f;
            if (cGameSettings.AUDIO_VOLUMEMULT_MUSIC > 1.04f)
                cGameSettings.AUDIO_VOLUMEMULT_MUSIC = 0;
            sync();
        }
        else if (bIn == m_Button_SFXSimple)
        {
            // Same stepping and wrap as the music button, applied to the SFX volume.
            cGameSettings.AUDIO_VOLUMEMULT_SFX += cGameSettings.AUDIO_VOLUMEMULT_SFX >= 0.2f ? 0.1f : 0.05f;
            if (cGameSettings.AUDIO_VOLUMEMULT_SFX > 1.04f)
                cGameSettings.AUDIO_VOLUMEMULT_SFX = 0;
            sync();
        }

        else if (bIn == mButton_Slider_Music)
        {
            // A joypad press adds 0.2 and wraps to 0 once past 1.0 (for example, 0.4 becomes 0.6),
            // then moves the slider to match. A pointer click with a linked player starts a drag
            // in that player's drag-and-drop manager instead.
            if (clickInfoIn.mJoypad != null)
            {
                cGameSettings.AUDIO_VOLUMEMULT_MUSIC += 0.2f;
                if (cGameSettings.AUDIO_VOLUMEMULT_MUSIC > 1.0f)
                    cGameSettings.AUDIO_VOLUMEMULT_MUSIC = 0.0f;


                mButton_Slider_Music.setValue(cGameSettings.AUDIO_VOLUMEMULT_MUSIC);
            }
            else if (mLinkedPlayer != null)
            {
                mLinkedPlayer.mDragAndDropManager.setDrag_FromSlider(clickInfoIn, bIn as cGUIButton_Slider);
            }
            return true;
        }
        else if (bIn == mButton_Slider_SFX)
        {
            if (clickInfoIn.mJoypad != null)
            {
                cGameSettings.AUDIO_VOLUMEMULT_SFX += 0.2f;
                if (cGameSettings.AUDIO_VOLUMEMULT_SFX > 1.0f)
                    cGameSettings.AUDIO_VOLUMEMULT_SFX = 0.0f;

                mButton_Slider_SFX.setValue(cGameSettings.AUDIO_VOLUMEMULT_SFX);

                // Only the SFX branch plays a GUI sound after stepping.
                cAudioSFX.play(DBAudioSFX_SO.enumGUI.DragDrop_Activte, 1.0f);
            }
            else if (mLinkedPlayer != null)
            {
                mLinkedPlayer.mDragAndDropManager.setDrag_FromSlider(clickInfoIn, bIn as cGUIButton_Slider);
            }
            return true;
        }

        // Buttons not matched above are left unhandled.
        return false;
    }


    #region Unity.

    /// <summary>
    /// Runs the base update. Then, while the window is active, the linked player's pause button
    /// closes it through the back path, but only when that player has a joypad device.
    /// </summary>
    public void Update()
    {
        base.Update();

        if (mIsActive)
        {
            if (mLinkedPlayer != null)
            {
                if (mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.mJoypadDevice != null)
                {
                    if (mLinkedPlayer.mInputManager_Mem.buttonWrapper_IsFreshPress_PauseMenu(true))
                    {
                        button_HandleCancelOrBackRequest(null);
                    }
                }
            }
        }
    }

    #endregion
}
