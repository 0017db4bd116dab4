/*
 * Runs a controller-setup window. It either applies a preset layout to the player's gamepad or
 * walks the player through pressing each control in turn, then writes the result onto the player's
 * joypad device and into a binary file. Two static collections hold the mappings for the main
 * player and the second player, and they outlive any single window instance. request opens the
 * window; its buttons pick a preset or start manual remapping. In manual mode, each call to
 * detectButtonPressAndAssign that sees input advances mCurrentlyAssigningIndex, and after the last
 * control detection_Apply_ copies every record onto the device and saves. loadRemap reads the file
 * back into the collections once per run.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class cWindow_GamepadRemap : cWindow
{
    /// <summary>
    /// Each cGUIButton is paired with the Transform it is built from in fullyInit, which replaces
    /// the button field's value.
    /// </summary>
    public cGUIButton mButton_Close = null;
    public Transform mT_Button_Close = null;

    public cGUIButton mButton_Skip = null;
    public Transform mT_Button_Skip = null;

    public cGUIButton mButton_Preset_PS4 = null;
    public Transform mT_Button_Preset_PS4 = null;

    public cGUIButton mButton_Preset_XboxOne = null;
    public Transform mT_Button_Preset_XboxOne = null;

    public cGUIButton mButton_Preset_SwithController = null;
    public Transform mT_Button_Preset_SwithController = null;

    public cGUIButton mButton_DoManualRemap = null;
    public Transform mT_Button_DoManualRemap = null;

    public TextMeshProUGUI mTextHelp = null;
    /// <summary>
    /// Although the field starts true, onActivated sets it false every time the window opens; only
    /// the manual-remap button sets it true again. It gates detection, the prompt text in sync, and
    /// isRemapping.
    /// </summary>
    public bool mDoManualRemap = true;

    public TextMeshProUGUI mTextMain = null;
    /// <summary>
    /// sync asks this fader to fade in on every call.
    /// </summary>
    public cGUIModule_CanvasGroupFader mTextMain_CanvasFader = null;

    /// <summary>
    /// Preset buttons are shown only on PC or Android; fullyInit decides this.
    /// </summary>
    public GameObject mGameObject_Presets = null;

#pragma warning disable 0414

    /// <summary>
    /// Highlight images shown one at a time while each control is being assigned. Both player
    /// collections are built from these same images.
    /// </summary>
    public Image mHighlight_A = null;
        public Image mHighlight_B = null;
        public Image mHighlight_X = null;
        public Image mHighlight_Y = null;
        public Image mHighlight_L1 = null;
        public Image mHighlight_L2 = null;
        public Image mHighlight_R1 = null;
        public Image mHighlight_R2 = null;
        public Image mHighlight_Start = null;
        public Image mHighlight_Select = null;
        public Image mHighlight_DPadU = null;
        public Image mHighlight_DPadD = null;
        public Image mHighlight_DPadL = null;
        public Image mHighlight_DPadR = null;
        public Image mHighlight_StickL_H = null;
        public Image mHighlight_StickL_V = null;
        public Image mHighlight_StickR_H = null;
        public Image mHighlight_StickR_V = null;

#pragma warning restore 0414

    /// <summary>
    /// Static so mappings survive the window and scene changes. Each stays null until the first
    /// fullyInit builds it; later inits only relink highlight images.
    /// </summary>
    public static cWindow_GamepadRemap_PlayerCollection mData_P1 = null;
    public static cWindow_GamepadRemap_PlayerCollection mData_P2 = null;

    public static cWindow_GamepadRemap mSpecificClassInstance = null;
    [System.NonSerialized]
    public cPlayer mTargetPlayer = null;

    [System.NonSerialized]
    public int mCurrentlyAssigningIndex = 0;

    [System.NonSerialized]
    public float mDelaySinceActiveBeforeAcceptingClicks = 0.5f;

    [System.NonSerialized]
    public bool mIgnoreAllUntilAxisCleared = true;
    [System.NonSerialized]
    static bool mHasAttemptedToLoadedAUserSetting = false;
    [System.NonSerialized]
    public static bool mHasLoadedAUserSetting = false;

    /// <summary>
    /// The manual-remap panel is hidden in fullyInit and on each activation, and shown by the
    /// manual-remap button.
    /// </summary>
    public GameObject m_ManualRemapGameObject = null;
    public GameObject m_SteamOnly = null;

    /// <summary>
    /// Registers the static instance and marks the window critical before Start hides it.
    /// </summary>
    void Awake()
    {
        mOriginalLocalScale = transform.localScale;

        mSpecificClassInstance = this;

        mWindowType = cWindow.WINDOWTYPE_CRITICAL;
    }
    void Start()
    {
        gameObject.SetActive(false);
    }


    /// <summary>
    /// One-time setup guarded by mHasFullyInit. It places the window slightly above centre, builds
    /// the buttons, and creates or relinks both player collections before hiding platform-specific
    /// parts.
    /// </summary>
    public override void fullyInit()
    {
        if (mHasFullyInit)
        {
            return;
        }
        mHasFullyInit = true;


        mPositionAnchorX = 0.5f;
        mPositionAnchorY = 0.45f;

        windowPosition_Set();
        backdrop_Create(transform.Find("backdrop"), null);


        mButton_Close = button_CreateFromUIImageTransform(mT_Button_Close, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);
        mButton_Skip = button_CreateFromUIImageTransform(mT_Button_Skip, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);


        mButton_Preset_PS4 = button_CreateFromUIImageTransform(mT_Button_Preset_PS4, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_CONFIRM);
        mButton_Preset_XboxOne = button_CreateFromUIImageTransform(mT_Button_Preset_XboxOne, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_CONFIRM);
        mButton_Preset_SwithController = button_CreateFromUIImageTransform(mT_Button_Preset_SwithController, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_CONFIRM);

        mButton_DoManualRemap = button_CreateFromUIImageTransform(mT_Button_DoManualRemap, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_CONFIRM);


        if (mData_P1 == null)
        {
            // Each constructor stores itself into the named field passed by ref, so the array
            // entry and the named field are the same object. Array order is the prompt order and
            // the save order, so reordering entries changes how existing files are read. The four
            // stick entries are axis-only.
            mData_P1 = new cWindow_GamepadRemap_PlayerCollection();

            mData_P1.mGamepadButtonData = new cWindow_GamepadRemap_Sub[]
            {
                new cWindow_GamepadRemap_Sub(mHighlight_A,   "A",        ref mData_P1.mHighlight_A_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_B,   "B",        ref mData_P1.mHighlight_B_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_X,   "X",        ref mData_P1.mHighlight_X_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_Y,   "Y",        ref mData_P1.mHighlight_Y_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_Start,   "Start",        ref mData_P1.mHighlight_Start_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_Select,   "Select",        ref mData_P1.mHighlight_Select_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_L1,   "L1",        ref mData_P1.mHighlight_L1_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_L2,   "L2",        ref mData_P1.mHighlight_L2_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_R1,   "R1",        ref mData_P1.mHighlight_R1_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_R2,   "R2",        ref mData_P1.mHighlight_R2_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_DPadU,   "D-pad Up",        ref mData_P1.mHighlight_DPadU_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_DPadD,   "D-pad Down",        ref mData_P1.mHighlight_DPadD_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_DPadL,   "D-pad Left",        ref mData_P1.mHighlight_DPadL_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_DPadR,   "D-pad Right",        ref mData_P1.mHighlight_DPadR_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_StickL_H,   "Left stick - Horizontal",        ref mData_P1.mHighlight_StickL_H_GRS , true),
                new cWindow_GamepadRemap_Sub(mHighlight_StickL_V,   "Left stick - Vertical",        ref mData_P1.mHighlight_StickL_V_GRS , true),
                new cWindow_GamepadRemap_Sub(mHighlight_StickR_H,   "Right stick - Horizontal",        ref mData_P1.mHighlight_StickR_H_GRS , true),
                new cWindow_GamepadRemap_Sub(mHighlight_StickR_V,   "Right stick - Vertical",        ref mData_P1.mHighlight_StickR_V_GRS , true)

            };
        }
        else
        {
            // The collection already exists from an earlier window, so only the highlight images
            // need pointing at this window's objects.
            mData_P1.mHighlight_A_GRS.mHighlight = mHighlight_A;
            mData_P1.mHighlight_B_GRS.mHighlight = mHighlight_B;
            mData_P1.mHighlight_X_GRS.mHighlight = mHighlight_X;
            mData_P1.mHighlight_Y_GRS.mHighlight = mHighlight_Y;
            mData_P1.mHighlight_Start_GRS.mHighlight = mHighlight_Start;
            mData_P1.mHighlight_Select_GRS.mHighlight = mHighlight_Select;
            mData_P1.mHighlight_L1_GRS.mHighlight = mHighlight_L1;
            mData_P1.mHighlight_L2_GRS.mHighlight = mHighlight_L2;
            mData_P1.mHighlight_R1_GRS.mHighlight = mHighlight_R1;
            mData_P1.mHighlight_R2_GRS.mHighlight = mHighlight_R2;
            mData_P1.mHighlight_DPadU_GRS.mHighlight = mHighlight_DPadU;
            mData_P1.mHighlight_DPadD_GRS.mHighlight = mHighlight_DPadD;
            mData_P1.mHighlight_DPadL_GRS.mHighlight = mHighlight_DPadL;
            mData_P1.mHighlight_DPadR_GRS.mHighlight = mHighlight_DPadR;
            mData_P1.mHighlight_StickL_H_GRS.mHighlight = mHighlight_StickL_H;
            mData_P1.mHighlight_StickL_V_GRS.mHighlight = mHighlight_StickL_V;
            mData_P1.mHighlight_StickR_H_GRS.mHighlight = mHighlight_StickR_H;
            mData_P1.mHighlight_StickR_V_GRS.mHighlight = mHighlight_StickR_V;
        }




        if (mData_P2 == null)
        {
            mData_P2 = new cWindow_GamepadRemap_PlayerCollection();

            mData_P2.mGamepadButtonData = new cWindow_GamepadRemap_Sub[]
            {
                new cWindow_GamepadRemap_Sub(mHighlight_A,   "A",        ref mData_P2.mHighlight_A_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_B,   "B",        ref mData_P2.mHighlight_B_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_X,   "X",        ref mData_P2.mHighlight_X_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_Y,   "Y",        ref mData_P2.mHighlight_Y_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_Start,   "Start",        ref mData_P2.mHighlight_Start_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_Select,   "Select",        ref mData_P2.mHighlight_Select_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_L1,   "L1",        ref mData_P2.mHighlight_L1_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_L2,   "L2",        ref mData_P2.mHighlight_L2_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_R1,   "R1",        ref mData_P2.mHighlight_R1_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_R2,   "R2",        ref mData_P2.mHighlight_R2_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_DPadU,   "D-pad Up",        ref mData_P2.mHighlight_DPadU_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_DPadD,   "D-pad Down",        ref mData_P2.mHighlight_DPadD_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_DPadL,   "D-pad Left",        ref mData_P2.mHighlight_DPadL_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_DPadR,   "D-pad Right",        ref mData_P2.mHighlight_DPadR_GRS , false),
                new cWindow_GamepadRemap_Sub(mHighlight_StickL_H,   "Left stick - Horizontal",        ref mData_P2.mHighlight_StickL_H_GRS , true),
                new cWindow_GamepadRemap_Sub(mHighlight_StickL_V,   "Left stick - Vertical",        ref mData_P2.mHighlight_StickL_V_GRS , true),
                new cWindow_GamepadRemap_Sub(mHighlight_StickR_H,   "Right stick - Horizontal",        ref mData_P2.mHighlight_StickR_H_GRS , true),
                new cWindow_GamepadRemap_Sub(mHighlight_StickR_V,   "Right stick - Vertical",        ref mData_P2.mHighlight_StickR_V_GRS , true)

            };
        }
        else
        {
            mData_P2.mHighlight_A_GRS.mHighlight = mHighlight_A;
            mData_P2.mHighlight_B_GRS.mHighlight = mHighlight_B;
            mData_P2.mHighlight_X_GRS.mHighlight = mHighlight_X;
            mData_P2.mHighlight_Y_GRS.mHighlight = mHighlight_Y;
            mData_P2.mHighlight_Start_GRS.mHighlight = mHighlight_Start;
            mData_P2.mHighlight_Select_GRS.mHighlight = mHighlight_Select;
            mData_P2.mHighlight_L1_GRS.mHighlight = mHighlight_L1;
            mData_P2.mHighlight_L2_GRS.mHighlight = mHighlight_L2;
            mData_P2.mHighlight_R1_GRS.mHighlight = mHighlight_R1;
            mData_P2.mHighlight_R2_GRS.mHighlight = mHighlight_R2;
            mData_P2.mHighlight_DPadU_GRS.mHighlight = mHighlight_DPadU;
            mData_P2.mHighlight_DPadD_GRS.mHighlight = mHighlight_DPadD;
            mData_P2.mHighlight_DPadL_GRS.mHighlight = mHighlight_DPadL;
            mData_P2.mHighlight_DPadR_GRS.mHighlight = mHighlight_DPadR;
            mData_P2.mHighlight_StickL_H_GRS.mHighlight = mHighlight_StickL_H;
            mData_P2.mHighlight_StickL_V_GRS.mHighlight = mHighlight_StickL_V;
            mData_P2.mHighlight_StickR_H_GRS.mHighlight = mHighlight_StickR_H;
            mData_P2.mHighlight_StickR_V_GRS.mHighlight = mHighlight_StickR_V;
        }


        buttons_RecalcAllPixelSizes();

        // The object in m_SteamOnly is hidden on mobile.
        if (m_SteamOnly && cUtil.isMobile())
        {
            m_SteamOnly.SetActive(false);
        }

        // On Nvidia Shield, the PS4 and Xbox presets, close and skip buttons are all hidden,
        // leaving the other preset and the manual-remap button.
        if (cUtil.isNvidiaShield())
        {
            if (mButton_Preset_PS4 != null)
            {
                mButton_Preset_PS4.setActive(false);
            }
            if (mButton_Preset_XboxOne != null)
            {
                mButton_Preset_XboxOne.setActive(false);
            }
            if (mButton_Close != null)
            {
                mButton_Close.setActive(false);
            }
            if (mButton_Skip != null)
            {
                mButton_Skip.setActive(false);
            }
        }


        if (mTextHelp != null && cUtil.isMobile())
        {
            mTextHelp.text = "Use touchscreen to select a preset\nfor your controller.";
        }

        if (m_ManualRemapGameObject)
        {
            m_ManualRemapGameObject.SetActive(false);
        }

        if (mGameObject_Presets != null)
        {
            // Preset buttons stay visible only on PC or Android.
            mGameObject_Presets.SetActive(cUtil.isPC() || cUtil.isAndroid());
        }
    }


    /// <summary>
    /// The mapping file lives directly under Unity's persistent data path; the trailing slash lets
    /// callers append the file name.
    /// </summary>
    public static string getPath()
    {
        return Application.persistentDataPath + "/";
    }

    /// <summary>
    /// Opens the window for targetPlayer. The index, highlights and the long 0.5-second delay are
    /// reset before setActive. Because onActivated then turns manual mode off, the window opens
    /// showing presets rather than a prompt.
    /// </summary>
    public void request(cPlayer controllingPlayer, cPlayer targetPlayer)
    {
        mLinkedPlayer = controllingPlayer;

        mTargetPlayer = targetPlayer;

        fullyInit();

        mCurrentlyAssigningIndex = 0;
        setAllHighlightsInactive();
        resetDelay(true);

        setActive(true);
        sync(true);
    }

    /// <summary>
    /// Walks only mData_P1. Because both collections were built from the same highlight images,
    /// this turns off every highlight either player can show.
    /// </summary>
    public void setAllHighlightsInactive()
    {
        for (int i = 0; i < mData_P1.mGamepadButtonData.Length; i++)
        {
            mData_P1.mGamepadButtonData[i].setActive(false);
        }
    }

    /// <summary>
    /// Uses 0.5 seconds when the window has just opened and 0.2 between controls, and re-arms the
    /// wait for axes to return to rest.
    /// </summary>
    public void resetDelay(bool justStarted)
    {
        mDelaySinceActiveBeforeAcceptingClicks = (justStarted ? 0.5f : 0.2f);

        mIgnoreAllUntilAxisCleared = true;
    }


    /// <summary>
    /// True only while an instance exists and is showing.
    /// </summary>
    public static bool isActive()
    {
        return mSpecificClassInstance != null && mSpecificClassInstance.mIsActive;
    }

    /// <summary>
    /// True only while the window is showing and manual remapping has been started.
    /// </summary>
    public static bool isRemapping()
    {
        return mSpecificClassInstance != null && mSpecificClassInstance.mIsActive && mSpecificClassInstance.mDoManualRemap;
    }
    /// <summary>
    /// Clears the static instance only if it still points here, so a newer window stays registered.
    /// </summary>
    void OnDestroy()
    {
        if (mSpecificClassInstance == this)
        {
            mSpecificClassInstance = null;
        }
    }


    /// <summary>
    /// Each opening starts in preset mode with the manual panel hidden, and adds the remapping
    /// pause condition, which onDeactivated removes.
    /// </summary>
    public override void onActivated()
    {
        mDoManualRemap = false;
        if (m_ManualRemapGameObject)
        {
            m_ManualRemapGameObject.SetActive(false);
        }

        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_CONTROLLER_REMAPPING, true);
    }

    public override void onDeactivated()
    {
        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_CONTROLLER_REMAPPING, false);
    }

    /// <summary>
    /// Checks live input for the current control. It returns without action outside manual mode,
    /// during the delay, or once every control is assigned; the last check compares against
    /// mData_P1's length. It needs mTargetPlayer set by request.
    /// </summary>
    public void detectButtonPressAndAssign(int joypadIndexIn)
    {
        if (!mDoManualRemap)
        {
            return;
        }

        if (mSpecificClassInstance.mDelaySinceActiveBeforeAcceptingClicks > 0)
        {
            return;
        }

        if (mCurrentlyAssigningIndex >= mData_P1.mGamepadButtonData.Length)
        {
            return;
        }

        cWindow_GamepadRemap_PlayerCollection pc = (mTargetPlayer.isMainPlayer() ? mData_P1 : mData_P2);

        // On the first eligible call after each step, it waits until no axis reads active, then
        // clears the flag and returns; detection itself starts on the next call.
        if (mIgnoreAllUntilAxisCleared)
        {
            string axisName = null;
            bool axisIsPositive = false;
            if (cInputManagerButton.getAxis_ForDetection(out axisName, out axisIsPositive, true))
            {
                cUtil.log("attempting to clear but.. something isn't dead! axisNameTemp=" + axisName + ", value=" + Input.GetAxisRaw(axisName), true);

                return;
            }

            mIgnoreAllUntilAxisCleared = false;

            return;
        }


        bool hasFound = false;



        int keyIndextemp =0;
        // Axis-only entries skip the key check. If both a key and an axis are detected in the same
        // call, the axis is assigned second, and because setAsAxis clears the key flag, the axis
        // wins.
        if ((!pc.mGamepadButtonData[mCurrentlyAssigningIndex].mOnlyAllowAxis) && cInputManagerButton.getHardcodedJoypadBools_ForDetection(joypadIndexIn, out keyIndextemp))
        {
            cUtil.log("Key assigned! Index=" + keyIndextemp);
            pc.mGamepadButtonData[mCurrentlyAssigningIndex].setAsKeyCodeIndex(keyIndextemp);
            hasFound = true;
        }
        string axisNameTemp;
        bool axisIsPositiveTemp;
        if (cInputManagerButton.getAxis_ForDetection(out axisNameTemp, out axisIsPositiveTemp, false))
        {
            cUtil.log("Axis assigned! Axis Name=" + axisNameTemp + ", isPositive=" + axisIsPositiveTemp);
            pc.mGamepadButtonData[mCurrentlyAssigningIndex].setAsAxis(axisNameTemp, axisIsPositiveTemp);
            hasFound = true;
        }

        // Nothing detected leaves the index unchanged, so the same control is tried again on the
        // next call.
        if (hasFound)
        {
            detectButtonPressAndAssign_SetToNext();
        }


    }

    /// <summary>
    /// Moves to the next control, re-arms the short delay and the axis wait, and refreshes the
    /// prompt. After the last control it applies the mapping to the target player, which saves and
    /// closes the window. The skip button also comes through here.
    /// </summary>
    public void detectButtonPressAndAssign_SetToNext()
    {
        mCurrentlyAssigningIndex += 1;

        resetDelay(false);

        sync(true);

        if (mCurrentlyAssigningIndex >= mData_P1.mGamepadButtonData.Length)
        {
            cUtil.log("Complete!");

            cWindow_GamepadRemap_PlayerCollection pcPointlessOut = null;

            detection_Apply_(mTargetPlayer, out pcPointlessOut);
        }
    }


    /// <summary>
    /// Applies stored mappings to a player who has just joined. It does nothing on Nvidia Shield,
    /// leaving pcOut null.
    /// </summary>
    public void detection_Apply_FromJoined(cPlayer p, out cWindow_GamepadRemap_PlayerCollection pcOut)
    {
        pcOut = null;

        if (cUtil.isNvidiaShield())
        {
            return;
        }

        detection_Apply_(p, out pcOut);
    }

    /// <summary>
    /// Copies the target player's collection onto that player's joypad device, then saves both
    /// collections and closes the window. If the player is null, only the flag and the close
    /// happen. If no device can be resolved, the device is left alone but the file is still
    /// written.
    /// </summary>
    public void detection_Apply_(cPlayer p, out cWindow_GamepadRemap_PlayerCollection pcOut)
    {
        pcOut = null;

        if (p != null)
        {
            cJoypadDevice joypadDeviceResolved = resolveJoypadDevice(p);

            cWindow_GamepadRemap_PlayerCollection pc = (p.isMainPlayer() ? mData_P1 : mData_P2);
            pcOut = pc;

            cUtil.log("Applying controls to player=" + (p.isMainPlayer()?"Main":"p2"));

            if (joypadDeviceResolved != null)
            {

                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_Cross, pc.mHighlight_A_GRS);
                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_Circle, pc.mHighlight_B_GRS);
                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_Square, pc.mHighlight_X_GRS);
                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_Triangle, pc.mHighlight_Y_GRS);

                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_L1_, pc.mHighlight_L1_GRS);
                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_L2_, pc.mHighlight_L2_GRS);
                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_R1_, pc.mHighlight_R1_GRS);
                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_R2_, pc.mHighlight_R2_GRS);

                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_Start, pc.mHighlight_Start_GRS);
                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_Select, pc.mHighlight_Select_GRS);

                // D-pad entries carry update types, so an entry recorded as an axis triggers on
                // its recorded sign. For example, a D-pad Up entry recorded as a negative axis is
                // given the negative-is-true type.
                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_DPad_U, pc.mHighlight_DPadU_GRS, cInputManagerButton.UPDATETYPE_AXIS_POSITIVE_IS_TRUE, cInputManagerButton.UPDATETYPE_AXIS_NEGATIVE_IS_TRUE);
                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_DPad_D, pc.mHighlight_DPadD_GRS, cInputManagerButton.UPDATETYPE_AXIS_POSITIVE_IS_TRUE, cInputManagerButton.UPDATETYPE_AXIS_NEGATIVE_IS_TRUE);
                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_DPad_L, pc.mHighlight_DPadL_GRS, cInputManagerButton.UPDATETYPE_AXIS_POSITIVE_IS_TRUE, cInputManagerButton.UPDATETYPE_AXIS_NEGATIVE_IS_TRUE);
                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_DPad_R, pc.mHighlight_DPadR_GRS, cInputManagerButton.UPDATETYPE_AXIS_POSITIVE_IS_TRUE, cInputManagerButton.UPDATETYPE_AXIS_NEGATIVE_IS_TRUE);

                // The four GUI navigation buttons reuse the left-stick entries. Up and right keep
                // the recorded direction, while down and left use the opposite one. With the
                // vertical entry recorded as negative, up reads negative values and down reads
                // positive.
                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_Analog_GUINAV_U, pc.mHighlight_StickL_V_GRS, cInputManagerButton.UPDATETYPE_AXIS_POSITIVE_IS_TRUE__ONLYIFGUINAVACTIVE, cInputManagerButton.UPDATETYPE_AXIS_NEGATIVE_IS_TRUE__ONLYIFGUINAVACTIVE);
                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_Analog_GUINAV_D, pc.mHighlight_StickL_V_GRS, cInputManagerButton.UPDATETYPE_AXIS_NEGATIVE_IS_TRUE__ONLYIFGUINAVACTIVE, cInputManagerButton.UPDATETYPE_AXIS_POSITIVE_IS_TRUE__ONLYIFGUINAVACTIVE);
                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_Analog_GUINAV_L, pc.mHighlight_StickL_H_GRS, cInputManagerButton.UPDATETYPE_AXIS_NEGATIVE_IS_TRUE__ONLYIFGUINAVACTIVE, cInputManagerButton.UPDATETYPE_AXIS_POSITIVE_IS_TRUE__ONLYIFGUINAVACTIVE);
                detection_Apply_Sub(joypadDeviceResolved, joypadDeviceResolved.mButton_Analog_GUINAV_R, pc.mHighlight_StickL_H_GRS, cInputManagerButton.UPDATETYPE_AXIS_POSITIVE_IS_TRUE__ONLYIFGUINAVACTIVE, cInputManagerButton.UPDATETYPE_AXIS_NEGATIVE_IS_TRUE__ONLYIFGUINAVACTIVE);

                // Movement and combat sticks are written straight into the device's axis-name and
                // sign fields through the ref overload, not into button objects.
                detection_Apply_Sub(joypadDeviceResolved, ref joypadDeviceResolved.mAxisName_MovementX, ref joypadDeviceResolved.mAxisSignMult_MovementX, pc.mHighlight_StickL_H_GRS);
                detection_Apply_Sub(joypadDeviceResolved, ref joypadDeviceResolved.mAxisName_MovementY, ref joypadDeviceResolved.mAxisSignMult_MovementY, pc.mHighlight_StickL_V_GRS);

                detection_Apply_Sub(joypadDeviceResolved, ref joypadDeviceResolved.mAxisName_CombatX, ref joypadDeviceResolved.mAxisSignMult_CombatX, pc.mHighlight_StickR_H_GRS);
                detection_Apply_Sub(joypadDeviceResolved, ref joypadDeviceResolved.mAxisName_CombatY, ref joypadDeviceResolved.mAxisSignMult_CombatY, pc.mHighlight_StickR_V_GRS);
            }


            // Saving happens whether or not a device was found.
            saveDefaultControllerMapping();
        }




        mHasLoadedAUserSetting = true;
        setActive(false);
    }

    /// <summary>
    /// Sets one device button from a record, checking empty, then key, then axis. For an axis, the
    /// first override is used when the record is positive or no negative override is given;
    /// otherwise the second is used. With both left at -1, -1 is passed on.
    /// </summary>
    public void detection_Apply_Sub(cJoypadDevice jd, cInputManagerButton b, cWindow_GamepadRemap_Sub grs, int updateTypeOverride = -1, int updateTypeOverride_IfNeg = -1)
    {
        if (grs.mResolvedIsEmpty)
        {
            b.setMapping_AsEmpty();
        }
        else if (grs.mResolvedIsKeyButton)
        {
            b.setMapping_AsKeyIndex(grs.mResolvedButtonIndex);
        }
        else
        {
            b.setMapping_AsAxis(detection_Apply_ReplaceJoypadIndex(grs.mResolvedAxisName, jd), (grs.mResolvedAxis_IsPositive || updateTypeOverride_IfNeg<0 )? updateTypeOverride : updateTypeOverride_IfNeg);
        }
    }

    /// <summary>
    /// Sets a stick's axis name and sign multiplier. An empty record gives "NULL" and 1. Otherwise
    /// the name is adjusted for this device, and the multiplier is 1 for a positive record and -1
    /// for a negative one. The key-button flag is not checked here.
    /// </summary>
    public void detection_Apply_Sub(cJoypadDevice jd, ref string axisName, ref float signMult, cWindow_GamepadRemap_Sub grs)
    {
        if (grs.mResolvedIsEmpty)
        {
            axisName = "NULL";
            signMult = 1f;
        }
        else
        {
            axisName = detection_Apply_ReplaceJoypadIndex(grs.mResolvedAxisName, jd);
            signMult = ( (grs.mResolvedAxis_IsPositive) ? 1f : -1f );
        }
    }

    /// <summary>
    /// Rewrites a stored axis name so it points at this device's number, which is the index plus
    /// one.
    /// </summary>
    public string detection_Apply_ReplaceJoypadIndex(string nameIn, cJoypadDevice jd)
    {
        // For JoypadCore names, any single digit between underscores becomes the device number.
        // With index 1, "JoypadCore_1_Axis_6" becomes "JoypadCore_2_Axis_6". The trailing axis
        // number has no underscore after it, so it is left alone.
        if (nameIn.StartsWith("JoypadCore_"))
        {
            string joypadCorerAssignStr = "_" + ((jd.mJoypadIndexID + 1).ToString()) + "_";

            nameIn = nameIn.Replace("_1_", joypadCorerAssignStr);
            nameIn = nameIn.Replace("_2_", joypadCorerAssignStr);
            nameIn = nameIn.Replace("_3_", joypadCorerAssignStr);
            nameIn = nameIn.Replace("_4_", joypadCorerAssignStr);
            nameIn = nameIn.Replace("_5_", joypadCorerAssignStr);
            nameIn = nameIn.Replace("_6_", joypadCorerAssignStr);
            nameIn = nameIn.Replace("_7_", joypadCorerAssignStr);
            nameIn = nameIn.Replace("_8_", joypadCorerAssignStr);
            nameIn = nameIn.Replace("_9_", joypadCorerAssignStr);
            nameIn = nameIn.Replace("_0_", joypadCorerAssignStr);
        }
        else
        {
            // For other names, every digit character becomes the first digit of the device number.
            // With index 0, every digit becomes '1'.
            char joypadAssignerNumInChar = (jd.mJoypadIndexID + 1).ToString()[0];

            nameIn = nameIn.Replace('1', joypadAssignerNumInChar);
            nameIn = nameIn.Replace('2', joypadAssignerNumInChar);
            nameIn = nameIn.Replace('3', joypadAssignerNumInChar);
            nameIn = nameIn.Replace('4', joypadAssignerNumInChar);
            nameIn = nameIn.Replace('5', joypadAssignerNumInChar);
            nameIn = nameIn.Replace('6', joypadAssignerNumInChar);
            nameIn = nameIn.Replace('7', joypadAssignerNumInChar);
            nameIn = nameIn.Replace('8', joypadAssignerNumInChar);
            nameIn = nameIn.Replace('9', joypadAssignerNumInChar);
            nameIn = nameIn.Replace('0', joypadAssignerNumInChar);
        }

        return nameIn;
    }

    /// <summary>
    /// If the player has no device, it hands the first detected, unassigned device to the player.
    /// It then re-reads the player's device, so the result is null when no device was attached.
    /// </summary>
    public static cJoypadDevice resolveJoypadDevice(cPlayer p)
    {
        if (p.mInputManager_Mem.mJoypadWrapper.mJoypadDevice == null)
        {
            for (int i = 0; i < cJoypadDeviceAssigner.mJoypadDeviceArray.Length; i++)
            {
                if (cJoypadDeviceAssigner.mJoypadDeviceArray[i].mIsActive_HasBeenDetected && cJoypadDeviceAssigner.mJoypadDeviceArray[i].mAssignedPlayer == null)
                {
                    cJoypadDeviceAssigner.setJoypad_BeingUsed(cJoypadDeviceAssigner.mJoypadDeviceArray[i], p);

                    break;
                }
            }
        }

        return p.mInputManager_Mem.mJoypadWrapper.mJoypadDevice;
    }


    /// <summary>
    /// Fills the player's collection with the PS4 preset for the current platform, then applies and
    /// saves it. When no device can be resolved, it shows an error to the main player and closes
    /// without changing anything.
    /// </summary>
    public void presetSetup_PS4(cPlayer p)
    {
        cJoypadDevice joypadDeviceResolved = resolveJoypadDevice(p);

        if (joypadDeviceResolved == null)
        {
            cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(cPlayer.getMainPlayer(), cLanguage.GAMEPAD_NOJOYPADFOUND);

            setActive(false);
            return;
        }


        cWindow_GamepadRemap_PlayerCollection pc = (p.isMainPlayer()?mData_P1:mData_P2);
        // Saved with the collection from file version 3 onward.
        pc.mPC_IsPS4 = true;

        
        if (cUtil.isAndroid())
        {
            // Axis names are built from the device number, the index plus one. Index 0 gives names
            // such as "JoypadCore_1_Axis_6". Each D-pad pair shares one axis and differs only in
            // the recorded sign.
            int joypadCoreAssigned = (joypadDeviceResolved.mJoypadIndexID + 1);

            pc.mHighlight_A_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_1);
            pc.mHighlight_B_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_13);
            pc.mHighlight_X_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_0);
            pc.mHighlight_Y_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_2);

            pc.mHighlight_L1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_3);
            pc.mHighlight_L2_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_4);
            pc.mHighlight_R1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_14);
            pc.mHighlight_R2_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_5);

            pc.mHighlight_Start_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_7);
            pc.mHighlight_Select_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_8);

            pc.mHighlight_DPadU_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_6", false);
            pc.mHighlight_DPadD_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_6", true);
            pc.mHighlight_DPadL_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_5", false);
            pc.mHighlight_DPadR_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_5", true);

            pc.mHighlight_StickL_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_1", true);
            pc.mHighlight_StickL_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_2", false);
            pc.mHighlight_StickR_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_14", true);
            pc.mHighlight_StickR_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_15", false);
        }
        else if (cUtil.isLinux())
        {
            cUtil.log("Setting as PS4 - PC");

            int joypadCoreAssigned = (joypadDeviceResolved.mJoypadIndexID + 1);
            


            pc.mHighlight_A_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_0);
            pc.mHighlight_B_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_1);
            pc.mHighlight_X_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_2);
            pc.mHighlight_Y_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_3);

            pc.mHighlight_L1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_4);
            pc.mHighlight_L2_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_3", true);
            pc.mHighlight_R1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_5);
            pc.mHighlight_R2_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_6", true);

            pc.mHighlight_Start_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_7);
            pc.mHighlight_Select_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_6);

            pc.mHighlight_DPadU_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_8", false);
            pc.mHighlight_DPadD_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_8", true);
            pc.mHighlight_DPadL_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_7", false);
            pc.mHighlight_DPadR_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_7", true);

            pc.mHighlight_StickL_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_1", true);
            pc.mHighlight_StickL_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_2", false);
            pc.mHighlight_StickR_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_4", true);
            pc.mHighlight_StickR_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_5", false);
        }
        else
        {
            cUtil.log("Setting as PS4 - PC");

            int joypadCoreAssigned = (joypadDeviceResolved.mJoypadIndexID + 1);

            pc.mHighlight_A_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_1);
            pc.mHighlight_B_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_2);
            pc.mHighlight_X_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_0);
            pc.mHighlight_Y_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_3);

            pc.mHighlight_L1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_4);
            pc.mHighlight_L2_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_6);
            pc.mHighlight_R1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_5);
            pc.mHighlight_R2_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_7);

            pc.mHighlight_Start_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_9);
            pc.mHighlight_Select_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_13);

            pc.mHighlight_DPadU_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_8", true);
            pc.mHighlight_DPadD_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_8", false);
            pc.mHighlight_DPadL_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_7", false);
            pc.mHighlight_DPadR_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_7", true);

            pc.mHighlight_StickL_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_1", true);
            pc.mHighlight_StickL_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_2", false);
            pc.mHighlight_StickR_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_3", true);
            pc.mHighlight_StickR_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_6", false);
        }

        // Called with true here and with false in the Xbox and Switch presets. Afterwards the
        // device refreshes its icon sprites.
        cPlatform.setKeySprites_PCXbox(true);
        joypadDeviceResolved.setKeyIconSprites();

        cWindow_GamepadRemap_PlayerCollection pcPointless = null;
        // Writes the collection onto the device, saves the file and closes the window. The
        // setActive(false) that follows repeats the close.
        detection_Apply_(p, out pcPointless);



        setActive(false);

        // The Android warning appears only after the mapping is applied and the window is closed.
        if (cUtil.isAndroid())
        {
            cWindow_Message.mSpecificClassInstance.reqNew_OK(p, "Warning: Playstation 4 controller on Android may experience some lag if you are using wireless Bluetooth. It is best to use a wire, or look up Bluetooth PS4 compatibility solutions.", null);
        }

        // Tells the GUI manager that this player's input type changed, so its displays can
        // refresh.
        cGUIManager.notifyInputTypeChanged(p);
    }


    /// <summary>
    /// Xbox preset for the current platform; same flow as the PS4 preset, with the PS4 flag
    /// cleared.
    /// </summary>
    public void presetSetup_XboxOne(cPlayer p)
    {
        cJoypadDevice joypadDeviceResolved = resolveJoypadDevice(p);


        if (joypadDeviceResolved == null)
        {
            cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(cPlayer.getMainPlayer(), cLanguage.GAMEPAD_NOJOYPADFOUND );

            setActive(false);
            return;
        }

        cWindow_GamepadRemap_PlayerCollection pc = (p.isMainPlayer() ? mData_P1 : mData_P2);
        pc.mPC_IsPS4 = false;

        if (cUtil.isAndroid())
        {
            int joypadCoreAssigned = (joypadDeviceResolved.mJoypadIndexID + 1);


            pc.mHighlight_A_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_0);
            pc.mHighlight_B_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_1);
            pc.mHighlight_X_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_2);
            pc.mHighlight_Y_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_3);

            pc.mHighlight_L1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_4);
            pc.mHighlight_L2_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_13", true);
            pc.mHighlight_R1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_5);
            pc.mHighlight_R2_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_12", true);

            pc.mHighlight_Start_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_10);
            pc.mHighlight_Select_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_11);

            pc.mHighlight_DPadU_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_6", false);
            pc.mHighlight_DPadD_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_6", true);
            pc.mHighlight_DPadL_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_5", false);
            pc.mHighlight_DPadR_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_5", true);

            pc.mHighlight_StickL_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_1", true);
            pc.mHighlight_StickL_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_2", false);
            pc.mHighlight_StickR_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_3", true);
            pc.mHighlight_StickR_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_4", false);
        }
        else if (cUtil.isLinux())
        {
            int joypadCoreAssigned = (joypadDeviceResolved.mJoypadIndexID + 1);

            pc.mHighlight_A_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_0);
            pc.mHighlight_B_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_1);
            pc.mHighlight_X_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_2);
            pc.mHighlight_Y_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_3);

            pc.mHighlight_L1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_4);
            pc.mHighlight_L2_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_3", true);
            pc.mHighlight_R1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_5);
            pc.mHighlight_R2_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_6", true);

            pc.mHighlight_Start_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_7);
            pc.mHighlight_Select_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_6);

            pc.mHighlight_DPadU_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_8", false);
            pc.mHighlight_DPadD_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_8", true);
            pc.mHighlight_DPadL_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_7", false);
            pc.mHighlight_DPadR_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_7", true);

            pc.mHighlight_StickL_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_1", true);
            pc.mHighlight_StickL_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_2", false);
            pc.mHighlight_StickR_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_4", true);
            pc.mHighlight_StickR_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_5", false);
        }
        else
        {
            cUtil.log("Setting as XboxOne - PC");

            int joypadCoreAssigned = (joypadDeviceResolved.mJoypadIndexID + 1);

            pc.mHighlight_A_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_0);
            pc.mHighlight_B_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_1);
            pc.mHighlight_X_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_2);
            pc.mHighlight_Y_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_3);

            pc.mHighlight_L1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_4);
            pc.mHighlight_L2_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_9", true);
            pc.mHighlight_R1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_5);
            pc.mHighlight_R2_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_10", true);

            pc.mHighlight_Start_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_7);
            pc.mHighlight_Select_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_6);

            pc.mHighlight_DPadU_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_7", true);
            pc.mHighlight_DPadD_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_7", false);
            pc.mHighlight_DPadL_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_6", false);
            pc.mHighlight_DPadR_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_6", true);

            pc.mHighlight_StickL_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_1", true);
            pc.mHighlight_StickL_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_2", false);
            pc.mHighlight_StickR_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_4", true);
            pc.mHighlight_StickR_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_5", false);
        }


        cPlatform.setKeySprites_PCXbox(false);
        joypadDeviceResolved.setKeyIconSprites();

        cWindow_GamepadRemap_PlayerCollection pcPointless = null;
        detection_Apply_(p, out pcPointless);



        setActive(false);

        cGUIManager.notifyInputTypeChanged(p);
    }

    /// <summary>
    /// Switch controller preset for the current platform. It follows the same flow, but does not
    /// refresh the device's icon sprites.
    /// </summary>
    public void presetSetup_NintendoSwitchOnPC(cPlayer p)
    {
        cJoypadDevice joypadDeviceResolved = resolveJoypadDevice(p);


        if (joypadDeviceResolved == null)
        {
            cWindow_Message.mSpecificClassInstance.reqNew_OK_Error(cPlayer.getMainPlayer(), cLanguage.GAMEPAD_NOJOYPADFOUND );

            setActive(false);
            return;
        }

        cWindow_GamepadRemap_PlayerCollection pc = (p.isMainPlayer() ? mData_P1 : mData_P2);

        if (cUtil.isAndroid())
        {
            int joypadCoreAssigned = (joypadDeviceResolved.mJoypadIndexID + 1);

            pc.mHighlight_A_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_0);
            pc.mHighlight_B_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_1);
            pc.mHighlight_X_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_2);
            pc.mHighlight_Y_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_3);

            pc.mHighlight_L1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_4);
            pc.mHighlight_L2_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_13", true);
            pc.mHighlight_R1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_5);
            pc.mHighlight_R2_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_12", true);

            pc.mHighlight_Start_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_10);
            pc.mHighlight_Select_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_11);

            pc.mHighlight_DPadU_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_6", false);
            pc.mHighlight_DPadD_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_6", true);
            pc.mHighlight_DPadL_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_5", false);
            pc.mHighlight_DPadR_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_5", true);

            pc.mHighlight_StickL_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_1", true);
            pc.mHighlight_StickL_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_2", false);
            pc.mHighlight_StickR_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_3", true);
            pc.mHighlight_StickR_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_4", false);
        }
        else if (cUtil.isLinux())
        {
            int joypadCoreAssigned = (joypadDeviceResolved.mJoypadIndexID + 1);

            pc.mHighlight_A_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_0);
            pc.mHighlight_B_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_1);
            pc.mHighlight_X_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_2);
            pc.mHighlight_Y_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_3);

            pc.mHighlight_L1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_4);
            pc.mHighlight_L2_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_3", true);
            pc.mHighlight_R1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_5);
            pc.mHighlight_R2_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_6", true);

            pc.mHighlight_Start_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_7);
            pc.mHighlight_Select_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_6);

            pc.mHighlight_DPadU_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_8", false);
            pc.mHighlight_DPadD_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_8", true);
            pc.mHighlight_DPadL_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_7", false);
            pc.mHighlight_DPadR_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_7", true);

            pc.mHighlight_StickL_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_1", true);
            pc.mHighlight_StickL_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_2", false);
            pc.mHighlight_StickR_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_4", true);
            pc.mHighlight_StickR_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_5", false);
        }
        else
        {
            cUtil.log("Setting as Nintendo Switch - PC");

            int joypadCoreAssigned = (joypadDeviceResolved.mJoypadIndexID + 1);

            pc.mHighlight_A_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_1);
            pc.mHighlight_B_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_0);
            pc.mHighlight_X_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_3);
            pc.mHighlight_Y_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_2);

            pc.mHighlight_L1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_4);
            pc.mHighlight_L2_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_6);
            pc.mHighlight_R1_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_5);
            pc.mHighlight_R2_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_7);

            pc.mHighlight_Start_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_9);
            pc.mHighlight_Select_GRS.setAsKeyCodeIndex(cInputManagerButton.JOYPADCORE_BUTTON_8);

            pc.mHighlight_DPadU_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_5", true);
            pc.mHighlight_DPadD_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_5", false);
            pc.mHighlight_DPadL_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_4", false);
            pc.mHighlight_DPadR_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_4", true);

            pc.mHighlight_StickL_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_3", true);
            pc.mHighlight_StickL_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_2", false);
            pc.mHighlight_StickR_H_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_1", true);
            pc.mHighlight_StickR_V_GRS.setAsAxis("JoypadCore_" + joypadCoreAssigned + "_Axis_1", false);
        }


        cPlatform.setKeySprites_PCXbox(false);

        cWindow_GamepadRemap_PlayerCollection pcPointless = null;
        detection_Apply_(p, out pcPointless);



        setActive(false);


        cGUIManager.notifyInputTypeChanged(p);
    }

    public void presetSetup_NvidiaShield(cPlayer p)
    {
    }



    /// <summary>
    /// Refreshes the prompt. In manual mode it names and highlights the current control, or shows a
    /// waiting text once the index is past the last one. Outside manual mode it only clears the
    /// highlights and fades the text.
    /// </summary>
    public void sync(bool fadeTextIn = true)
    {
        fullyInit();

        setAllHighlightsInactive();

        // Needs mTargetPlayer set, which request does before the first sync.
        cWindow_GamepadRemap_PlayerCollection pc = (mTargetPlayer.isMainPlayer() ? mData_P1 : mData_P2);

        if (mDoManualRemap)
        {
            if (mCurrentlyAssigningIndex >= 0 && mCurrentlyAssigningIndex < pc.mGamepadButtonData.Length)
            {
                mTextMain.text = "Press '"+ pc.mGamepadButtonData [mCurrentlyAssigningIndex].mName + "'";
                pc.mGamepadButtonData[mCurrentlyAssigningIndex].setActive(true);
            }
            else
            {
                mTextMain.text = ("Please wait...");
            }
        }



        if (mTextMain_CanvasFader != null)
        {
            mTextMain_CanvasFader.requestFade();
        }
    }


    /// <summary>
    /// Writes both collections to the mapping file on PC and Android only. FileMode.Create replaces
    /// any existing file, and disposing the BinaryWriter also closes the stream. Any exception is
    /// logged and yields false.
    /// </summary>
    public bool saveDefaultControllerMapping()
    {
        if (cUtil.isPC() || cUtil.isAndroid())
        {
            try
            {
                cFile.path_EnsureExists(getPath());

                FileStream fileStream = File.Open(getPath() + "defaultControllerMapping.txt", FileMode.Create);

                using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
                {
                    saveDefaultControllerMapping_BinaryContent(binaryWriter);
                }

                return true;
            }
            catch (System.Exception e)
            {
                cUtil.log("Save default controller mapping failed! Exception: " + e.Message);
                return false;
            }
        }
        else
        {
            return false;
        }
    }


    void saveDefaultControllerMapping_BinaryContent(BinaryWriter writer)
    {
        fullyInit();

        //VERSION NUMBER
        int vNum = 3;
        // The file starts with version 3, followed by the main player's collection and then the
        // second player's; loadRemap_BinaryContent expects this order.
        writer.Write(vNum);

        saveDefaultControllerMapping_BinaryContent_Sub(writer, mData_P1);
        saveDefaultControllerMapping_BinaryContent_Sub(writer, mData_P2);


    }

    /// <summary>
    /// Writes the PS4 flag, the record count, then five fields per record in array order.
    /// BinaryWriter.Write(string) throws on null, so mResolvedAxisName must stay non-null; records
    /// start with a non-null name.
    /// </summary>
    void saveDefaultControllerMapping_BinaryContent_Sub(BinaryWriter writer, cWindow_GamepadRemap_PlayerCollection pc)
    {
        writer.Write(pc.mPC_IsPS4);


        //MAIN DATA
        {
            writer.Write(pc.mGamepadButtonData.Length);
            cWindow_GamepadRemap_Sub b = null;
            for (int i = 0; i < pc.mGamepadButtonData.Length; i++)
            {
                b = pc.mGamepadButtonData[i];

                writer.Write(b.mResolvedAxisName);
                writer.Write(b.mResolvedAxis_IsPositive);
                writer.Write(b.mResolvedButtonIndex);
                writer.Write(b.mResolvedIsEmpty);
                writer.Write(b.mResolvedIsKeyButton);
            }
        }
    }

    /// <summary>
    /// Reads the mapping file into the collections at most once per run; later calls return false
    /// at once. It skips Nvidia Shield and anything other than PC or Android. Loading only fills
    /// the collections; nothing reaches a device until detection_Apply_ runs.
    /// </summary>
    public bool loadRemap()
    {
        if(mHasAttemptedToLoadedAUserSetting)
        {
            return false;
        }
        mHasAttemptedToLoadedAUserSetting = true;

        if (cUtil.isNvidiaShield())
        {
            return false;
        }
        if (cUtil.isPC() || cUtil.isAndroid())
        {
            string path = getPath() + "defaultControllerMapping.txt";


            try
            {
                if (File.Exists(path) == true)
                {
                    // Disposing the BinaryReader also closes the file stream, on both the success
                    // and failure returns.
                    FileStream fileStream = File.Open(path, FileMode.Open);

                    using (BinaryReader binaryReader = new BinaryReader(fileStream))
                    {
                        if (loadRemap_BinaryContent(binaryReader))
                        {
                            mHasLoadedAUserSetting = true;

                            return true;
                        }

                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception e)
            {
                cUtil.log("Load game pad remapping failed! Exception: " + e.Message);

                return false;
            }
        }
        return false;
    }


    /// <summary>
    /// Version 1 holds only the main player's collection and no PS4 flag. Version 2 holds both
    /// collections without the flag, and version 3 or above adds the flag. A version below 1 reads
    /// nothing and still returns true.
    /// </summary>
    bool loadRemap_BinaryContent(BinaryReader reader)
    {


        try
        {
            fullyInit();

            //VERSION NUMBER
            int vNum = reader.ReadInt32();
            if (vNum == 1)
            {
                if (loadRemap_BinaryContent_Sub(reader, mData_P1, vNum) == false)
                {
                    return false;
                }
            }
            else if (vNum >= 2)
            {
                if (loadRemap_BinaryContent_Sub(reader, mData_P1, vNum) == false)
                {
                    return false;
                }
                if (loadRemap_BinaryContent_Sub(reader, mData_P2, vNum) == false)
                {
                    return false;
                }
                cUtil.log(cTextCol.blue("gamepad remap... button dpadu=" + mData_P1.mHighlight_DPadU_GRS.mResolvedAxisName));
            }


            return true;
        }
        catch (System.Exception e)
        {


            cUtil.log("LLoad game pad remapping: " + e.Message);

            return false;
        }
    }

    /// <summary>
    /// Reads one collection in the save layout. If the file holds fewer records than the array, the
    /// remaining entries keep their values. Extra records are still read, which keeps the stream
    /// position in step. A short or damaged stream throws and yields false.
    /// </summary>
    bool loadRemap_BinaryContent_Sub(BinaryReader reader, cWindow_GamepadRemap_PlayerCollection pc, int vNum)
    {
        try
        {
            if (vNum >= 3)
            {
                pc.mPC_IsPS4 = reader.ReadBoolean();
            }

            //MAIN DATA
            {
                int len = reader.ReadInt32();

                for (int i = 0; i < len; i++)
                {
                    cWindow_GamepadRemap_Sub b = (i < pc.mGamepadButtonData.Length) ? (pc.mGamepadButtonData[i]) : (pc.mGamepadButtonData[0]);

                    b.mResolvedAxisName = reader.ReadString();
                    b.mResolvedAxis_IsPositive = reader.ReadBoolean();
                    b.mResolvedButtonIndex = reader.ReadInt32();
                    b.mResolvedIsEmpty = reader.ReadBoolean();
                    b.mResolvedIsKeyButton = reader.ReadBoolean();
                }
            }



            return true;
        }
        catch (System.Exception e)
        {
            cUtil.log("LLoad game pad remapping: " + e.Message);

            return false;
        }
    }

    /// <summary>
    /// Logs every click. While the delay is running, clicks are consumed without effect. Any click
    /// that comes from a joypad is also consumed, so only pointer clicks reach the buttons below.
    /// </summary>
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        cUtil.log("Button clicked! name=" + bIn.mGameObject.name);
        
        if (mDelaySinceActiveBeforeAcceptingClicks > 0)
        {
            return true;
        }

        if(clickInfoIn.mJoypad != null)
        {
            return true;
        }

        if (bIn == mButton_Close)
        {
            processClose();
            return true;
        }

        if(bIn == mButton_Skip)
        {
            // Marks the current control empty, if the index is still in range, and moves on.
            // Skipping the last control therefore applies and saves as well.
            cWindow_GamepadRemap_PlayerCollection pc = (mTargetPlayer.isMainPlayer() ? mData_P1 : mData_P2);
            if (mCurrentlyAssigningIndex < pc.mGamepadButtonData.Length)
            {
                pc.mGamepadButtonData[mCurrentlyAssigningIndex].setAsEmpty();
            }

            detectButtonPressAndAssign_SetToNext();

            return true;
        }

        if (bIn == mButton_Preset_PS4)
        {
            presetSetup_PS4(mTargetPlayer);

            return true;
        }

        if (bIn == mButton_Preset_XboxOne)
        {
            presetSetup_XboxOne(mTargetPlayer);

            return true;
        }

        if (bIn == mButton_Preset_SwithController)
        {
            presetSetup_NintendoSwitchOnPC(mTargetPlayer);

            return true;
        }

        if(bIn == mButton_DoManualRemap)
        {
            // Shows the manual panel, switches to manual mode and refreshes, so the prompt for the
            // current control appears.
            m_ManualRemapGameObject.SetActive(true);
            mDoManualRemap = true;
            sync();

            return true;
        }

        return false;
    }

    void processClose()
    {
        sfx_PlayGenericBack();
        setActive(false);
    }

    /// <summary>
    /// Counts down the click and detection delay only while the window is active. Detection itself
    /// is not run from here.
    /// </summary>
    public void Update()
    {
        base.Update();

        if (!mIsActive)
        {
            return;
        }

        if (mDelaySinceActiveBeforeAcceptingClicks > 0)
        {
            mDelaySinceActiveBeforeAcceptingClicks -= Time.deltaTime;
        }
    }
}
