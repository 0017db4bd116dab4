/*
 * Runs a modal window in which each detected joypad is moved between a left slot (player 0), a
 * centre unassigned column (-1) and a right slot (player 1). The slot is held on the joypad device
 * itself in mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer; this window only reads and writes
 * that value. D-pad or analog left/right presses seen in updateManual2 change the value, and sync
 * then lays out the icons from the new values. Activation pauses the game timer and runs a
 * first-time sync, which also restarts a short delay. Until that delay runs out, Start presses and
 * notified joypad input do not close the window.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cWindow_JoypadAssign : cWindow {

	public static cWindow_JoypadAssign mSpecificClassInstance;

    const string UNITYANIMNAME_IDLE = "joypadAssignIdle";
    const string UNITYANIMNAME_CANNOT = "joypadAssign_Cannot";

    public TextMeshProUGUI mTMP_Title;
    /// <summary>
    /// Seconds left before Start or a notified joypad may close the window; sync(true) sets it back
    /// to 0.12 and updateManual2 counts it down, so a press arriving just as the window opens does
    /// not close it.
    /// </summary>
    float mDelayBeforeClosingFromInput = 0.12f;

    public Image mPanel_L;
    public Transform mPanel_M;
    public Image mPanel_R;

    public cGUIModule_JoypadAssignIcon[] mJoypadIcons;

    cGUIButton mButton_OK;
    public Transform mT_Button_OK;

    void Awake() {
        mOriginalLocalScale = transform.localScale;
        mSpecificClassInstance = this;
        mWindowType = cWindow.WINDOWTYPE_CRITICAL;
    }

    void Start() {
        gameObject.SetActive(false);
    }

    public override void fullyInit() {
        if (mHasFullyInit) {
            return;
        }
        mHasFullyInit = true;
        mPositionAnchorX = 0.5f;
        mPositionAnchorY = 0.49f;
        windowPosition_Set();

        //backdrop here.
        backdrop_Create(transform.Find("backdrop"));

        //buttons

        mButton_OK = button_CreateFromUIImageTransform(mT_Button_OK, null, BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);

        buttons_RecalcAllPixelSizes();
    }

    void setTitle(ref string stringIn) {
        if (mTMP_Title) {
            mTMP_Title.text = stringIn;
        }
    }

    /// <summary>
    /// True when any detected joypad in the assigner's array already sits at player slot indexIn;
    /// null and undetected entries are ignored.
    /// </summary>
    bool moveJoypad_Help_AreAnyJoypadsCurrentlyAtPlayerIndex(int indexIn) {
        for (int a = 0; a < cJoypadDeviceAssigner.mJoypadDeviceArray.Length; a++) {
            if (cJoypadDeviceAssigner.mJoypadDeviceArray[a] != null && cJoypadDeviceAssigner.mJoypadDeviceArray[a].mIsActive_HasBeenDetected && cJoypadDeviceAssigner.mJoypadDeviceArray[a].mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer == indexIn) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Steps the icon's joypad one slot left: player 1 goes to unassigned, and unassigned goes to
    /// player 0 only if no other joypad holds it. Already at 0, or a taken slot, plays the shake
    /// animation and changes nothing; either way the layout is resynced.
    /// </summary>
    void moveJoypadIcon_Left(cGUIModule_JoypadAssignIcon ji) {
        if (ji.mLinkedJoypadDevice == null) {
            return;
        }

        if (ji.mLinkedJoypadDevice.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer == 0) {
            ji.setAnim_Cannot();
        } else if (ji.mLinkedJoypadDevice.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer == 1) {
            ji.mLinkedJoypadDevice.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer = -1;
        } else {
            //index == -1
            if (!moveJoypad_Help_AreAnyJoypadsCurrentlyAtPlayerIndex(0)) {
                ji.mLinkedJoypadDevice.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer = 0;
            } else {
                ji.setAnim_Cannot();
            }
        }
        sync();
    }

    /// <summary>
    /// Mirror of moveJoypadIcon_Left: player 0 goes to unassigned, unassigned goes to player 1 if
    /// free, and a move past the right edge or into a taken slot shakes instead.
    /// </summary>
    void moveJoypadIcon_Right(cGUIModule_JoypadAssignIcon ji) {
        if (ji.mLinkedJoypadDevice == null) {
            return;
        }

        if (ji.mLinkedJoypadDevice.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer == 1) {
            ji.setAnim_Cannot();
        } else if (ji.mLinkedJoypadDevice.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer == 0) {
            ji.mLinkedJoypadDevice.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer = -1;
        } else {
            //index == -1
            if (!moveJoypad_Help_AreAnyJoypadsCurrentlyAtPlayerIndex(1)) {
                ji.mLinkedJoypadDevice.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer = 1;
            } else {
                ji.setAnim_Cannot();
            }
        }
        sync();
    }

    /// <summary>
    /// Does nothing for an icon with no joypad or one already unassigned; callers choose whether to
    /// shake and whether to resync now or later.
    /// </summary>
    void moveJoypadIcon_ToUnassigned(cGUIModule_JoypadAssignIcon ji, bool playCannotShakeAnimation, bool syncNow) {
        if (ji.mLinkedJoypadDevice == null || ji.mLinkedJoypadDevice.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer < 0) {
            return;
        }

        ji.mLinkedJoypadDevice.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer = -1;
        if (playCannotShakeAnimation) {
            ji.setAnim_Cannot();
        }
        if (syncNow) {
            sync();
        }
    }

    private void OnDestroy() {
        if (mSpecificClassInstance == this) {
            mSpecificClassInstance = null;
        }
    }

    /// <summary>
    /// The first-time sync sets the title and restarts the close delay before any icon is laid out;
    /// each active player's joypad GUI navigation is then turned off.
    /// </summary>
    public override void onActivated() {
        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_JOYPADASSIGN_OPEN, true);
        sync(true);

        for (int a = 0; a < cPlayer.mStaticContainer_TotalPlayers; a++) {
            if (cPlayer.mStaticContainer_Array[a].mIsActive_) {
                cPlayer.mStaticContainer_Array[a].mInputManager_Mem.mJoypadWrapper.guiNav_SetActive(false);
            }
        }
    }

    public override void onDeactivated() {
        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_JOYPADASSIGN_OPEN, false);
    }

    /// <summary>
    /// Closes the window once the delay has run out, when jp is linked to an active icon; slots are
    /// made valid first so no two joypads leave sharing a player.
    /// </summary>
    public void notifyJoypadEnteredOrConfirmed(cJoypadDevice jp) {
        if (mJoypadIcons == null || !mHasFullyInit) {
            return;
        }

        for (int a = 0; a < mJoypadIcons.Length; a++) {
            if (mDelayBeforeClosingFromInput <= 0 && mJoypadIcons[a].mIsActive && mJoypadIcons[a].mLinkedJoypadDevice == jp) {
                syncJoypads_EnsureAllAtValidPositions();
                cGameChanger.player_AssignWindow_HandleComplete();
            }
        }
    }

    /// <summary>
    /// fullyInit runs first, so sync may be called before the window was ever opened.
    /// </summary>
    public void sync(bool firstTime = false) {
        fullyInit();

        if (firstTime) {
            setTitle(ref cLanguage.PLAYER_ASSIGN_WINDOWTITLE);

            mDelayBeforeClosingFromInput = 0.12f;
        }

        int dummy;
        syncJoypads(firstTime, out dummy);
    }

    /// <summary>
    /// Pairs icon a with the a-th joypad handed out by the assigner, so icons past the last joypad
    /// are given null. Each joypad's slot picks a panel to move to and a colour: slot 0 uses the
    /// left panel, 1 the right, and anything else the centre in grey. The found count is summed but
    /// sync drops it.
    /// </summary>
    private void syncJoypads(bool firstTime, out int numberOfDetectedJoypadsFound) {
        // Duplicates are cleared before layout so two icons never target the same panel.
        syncJoypads_EnsureAllAtValidPositions();

        int index = 0;
        cJoypadDevice jp = null;

        numberOfDetectedJoypadsFound = 0;

        for (int a = 0; a < mJoypadIcons.Length; a++) {
            jp = cJoypadDeviceAssigner.getNextUsingOrDetectedJoypad(ref index);
            mJoypadIcons[a].setActive(jp, firstTime);
            if (jp != null) {
                switch (jp.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer) {
                    case 0:
                        mJoypadIcons[a].setTargetPositionX(mPanel_L.transform.position.x, firstTime);
                        mJoypadIcons[a].setTargetColor(mPanel_L.color);
                        break;
                    case 1:
                        mJoypadIcons[a].setTargetPositionX(mPanel_R.transform.position.x, firstTime);
                        mJoypadIcons[a].setTargetColor(mPanel_R.color);
                        break;
                    default:
                        mJoypadIcons[a].setTargetPositionX(mPanel_M.transform.position.x, firstTime);
                        mJoypadIcons[a].setTargetColor(Color.grey);
                        break;
                }
                numberOfDetectedJoypadsFound++;
            }
        }
    }

    /// <summary>
    /// Walks joypads in the same order as syncJoypads and keeps the first one found at each player
    /// slot. Any later joypad at that slot is sent back to unassigned with a shake, but without a
    /// nested sync. This relies on icon a having been linked to the same joypad by the last
    /// syncJoypads. Slot values must stay below cPlayer.mStaticContainer_TotalPlayers, the length
    /// of the array.
    /// </summary>
    private void syncJoypads_EnsureAllAtValidPositions() {
        //if any joypad is at any given index, any that are inactive or any trying to enter that index are moved to index -1.

        int index = 0;
        cJoypadDevice jp = null;

        //bool arrays default to false.
        bool[] oneAtEachIndex = new bool[cPlayer.mStaticContainer_TotalPlayers];
        for (int a = 0; a < oneAtEachIndex.Length; a++) {
            oneAtEachIndex[a] = false;
        }

        for (int a = 0; a < mJoypadIcons.Length; a++) {
            jp = cJoypadDeviceAssigner.getNextUsingOrDetectedJoypad(ref index);
            if (jp != null && jp.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer >= 0) {
                if (oneAtEachIndex[jp.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer]) {
                    moveJoypadIcon_ToUnassigned(mJoypadIcons[a], true, false);
                } else {
                    oneAtEachIndex[jp.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer] = true;
                }
            }
        }
    }

    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn) {
        // Shoulder-button clicks are left unhandled, so they are returned as false.
        if (clickInfoIn.mJoypad_L1 || clickInfoIn.mJoypad_R1 ) {
            return false;
        }

        cUtil.log("OJEFOJ", true);

        if (bIn == mButton_OK) {
            cUtil.log("OJEFOJ 2");
            cGameChanger.player_AssignWindow_HandleComplete();
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Each linked joypad is checked in turn; left beats right, which beats Start, so one press
    /// triggers only one action per joypad.
    /// </summary>
    public override void updateManual2() {
        if (!mIsActive) {
            return;
        }

        // The countdown can go below zero; every check treats zero or less as elapsed.
        if (mDelayBeforeClosingFromInput > 0) {
            mDelayBeforeClosingFromInput -= Time.deltaTime;
        }

        cJoypadDevice jp = null;
        for (int a = 0; a < mJoypadIcons.Length; a++) {
            jp = mJoypadIcons[a].mLinkedJoypadDevice;
            if (jp != null) {
                if (jp.mButton_DPad_L.mIsFreshPress || jp.mButton_Analog_GUINAV_L.mIsFreshPress) {
                    moveJoypadIcon_Left(mJoypadIcons[a]);
                } else if (jp.mButton_DPad_R.mIsFreshPress || jp.mButton_Analog_GUINAV_R.mIsFreshPress) {
                    moveJoypadIcon_Right(mJoypadIcons[a]);
                } else if (jp.mButton_Start.mIsFreshPress && mDelayBeforeClosingFromInput <= 0) {
                    jp.mButton_Start.flagDownFreshPressOrRelease();
                    syncJoypads_EnsureAllAtValidPositions();
                    cGameChanger.player_AssignWindow_HandleComplete();
                }
            }
        }
    }

};
