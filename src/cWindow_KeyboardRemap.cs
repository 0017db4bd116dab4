/*
 * Holds the keyboard bindings used by the game, lets a player rebind a fixed list of them one key
 * at a time, and saves or loads that list as a small binary file. Each binding is a static
 * cWindow_KeyboardRemap_Sub carrying a default and a current KeyCode, so changes outlive any
 * window instance. request opens the window at the first entry. detectButtonPressAndAssign stores
 * the released key and moves on; after the last entry the list is saved and the window closes.
 * loadRemap reads the saved file at most once per run.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One rebindable action: the key it starts with, the key in use now, and the prompt text shown
/// while assigning it.
/// </summary>
public class cWindow_KeyboardRemap_Sub {
    public Sprite mResolvedSprite;
    public KeyCode mResolvedKeycode;
    public KeyCode mResolvedKeycode_____DEFAULT;
    public cInputManagerButton mButton;
    public string mDescriptionString;
    public string mDefaultString;

    public cWindow_KeyboardRemap_Sub(KeyCode key, string desc, string defaultKey) {
        mResolvedKeycode_____DEFAULT = key;
        mResolvedKeycode = key;
        mDescriptionString = desc;
        mDefaultString = defaultKey;
    }

    /// <summary>
    /// Only the current key changes, so the default stays available for preset_AsDefaultPC.
    /// </summary>
    public void set(KeyCode kcIn) {
        mResolvedKeycode = kcIn;
    }
};

public class cWindow_KeyboardRemap : cWindow {

    /// <summary>
    /// These are static, so every window instance and all other readers share the same bindings.
    /// </summary>
    public static cWindow_KeyboardRemap_Sub mButtonKB_Inventory = new cWindow_KeyboardRemap_Sub(KeyCode.C, "Player Menu", "C");
    public static cWindow_KeyboardRemap_Sub mButtonKB_Interact = new cWindow_KeyboardRemap_Sub(KeyCode.E, "Interact", "E");
    public static cWindow_KeyboardRemap_Sub mButtonKB_Interact_Alternative = new cWindow_KeyboardRemap_Sub(KeyCode.F, "Interact - Fyued", "F");
    public static cWindow_KeyboardRemap_Sub mButtonKB_InteractionToggle = new cWindow_KeyboardRemap_Sub(KeyCode.Q, "Toggle Interaction", "Q");
    public static cWindow_KeyboardRemap_Sub mButtonKB_Escape = new cWindow_KeyboardRemap_Sub(KeyCode.Escape, "Pause/Settings", "ESC");
    public static cWindow_KeyboardRemap_Sub mButtonKB_RollJump = new cWindow_KeyboardRemap_Sub(KeyCode.Space, "Roll", "Space");
    public static cWindow_KeyboardRemap_Sub mButtonKB_Map = new cWindow_KeyboardRemap_Sub(KeyCode.Tab, "Map", "TAB");
    public static cWindow_KeyboardRemap_Sub mButtonKB_MapAlternate = new cWindow_KeyboardRemap_Sub(KeyCode.M, "Map Alternate", "M");
    public static cWindow_KeyboardRemap_Sub mButtonKB_QuickSave = new cWindow_KeyboardRemap_Sub(KeyCode.F5, "Quick Save", "F5");
    public static cWindow_KeyboardRemap_Sub mButtonKB_Enter = new cWindow_KeyboardRemap_Sub(KeyCode.Return, "Enter", "Return");
    public static cWindow_KeyboardRemap_Sub mButtonKB_Up = new cWindow_KeyboardRemap_Sub(KeyCode.W, "Move Up", "W");
    public static cWindow_KeyboardRemap_Sub mButtonKB_Down = new cWindow_KeyboardRemap_Sub(KeyCode.S, "Move Down", "S");
    public static cWindow_KeyboardRemap_Sub mButtonKB_Left = new cWindow_KeyboardRemap_Sub(KeyCode.A, "Move Left", "A");
    public static cWindow_KeyboardRemap_Sub mButtonKB_Right = new cWindow_KeyboardRemap_Sub(KeyCode.D, "Move Right", "D");
    public static cWindow_KeyboardRemap_Sub mButton_Hotbar_0 = new cWindow_KeyboardRemap_Sub(KeyCode.Alpha1, "Hotbar Slot #1", "1");
    public static cWindow_KeyboardRemap_Sub mButton_Hotbar_1 = new cWindow_KeyboardRemap_Sub(KeyCode.Alpha2, "Hotbar Slot #2", "2");
    public static cWindow_KeyboardRemap_Sub mButton_Hotbar_2 = new cWindow_KeyboardRemap_Sub(KeyCode.Alpha3, "Hotbar Slot #3", "3");
    public static cWindow_KeyboardRemap_Sub mButton_Hotbar_3 = new cWindow_KeyboardRemap_Sub(KeyCode.Alpha4, "Hotbar Slot #4", "4");
    public static cWindow_KeyboardRemap_Sub mButton_Hotbar_4 = new cWindow_KeyboardRemap_Sub(KeyCode.Alpha5, "Hotbar Slot #5", "5");
    public static cWindow_KeyboardRemap_Sub mButton_Hotbar_5 = new cWindow_KeyboardRemap_Sub(KeyCode.Alpha6, "Hotbar Slot #6", "6");
    public static cWindow_KeyboardRemap_Sub mButton_Hotbar_6 = new cWindow_KeyboardRemap_Sub(KeyCode.Alpha7, "Hotbar Slot #7", "7");
    public static cWindow_KeyboardRemap_Sub mButton_Hotbar_7 = new cWindow_KeyboardRemap_Sub(KeyCode.Alpha8, "Hotbar Slot #8", "8");
    public static cWindow_KeyboardRemap_Sub mButton_Hotbar_8 = new cWindow_KeyboardRemap_Sub(KeyCode.Alpha9, "Hotbar Slot #9", "9");
    public static cWindow_KeyboardRemap_Sub mButton_Hotbar_9 = new cWindow_KeyboardRemap_Sub(KeyCode.Alpha0, "Hotbar Slot #10", "0");
    public static cWindow_KeyboardRemap_Sub mButtonKB_MountBoost = new cWindow_KeyboardRemap_Sub(KeyCode.LeftShift, "Mount Boost", "Left Shift");

    public static cWindow_KeyboardRemap_Sub mButtonKB_CombatSpecial = new cWindow_KeyboardRemap_Sub(KeyCode.F, "Special Combat", "F");

    public static cWindow_KeyboardRemap mSpecificClassInstance = null; //look out, could be several.
    [NonSerialized]
    static bool mHasAttemptedToLoadedAUserSetting = false;
    [NonSerialized]
    public static bool mHasLoadedAUserSetting = false;

    /// <summary>
    /// Rebind and save order; the file stores keys by position in this array, so reordering it
    /// shifts saved keys onto other actions.
    /// </summary>
    public cWindow_KeyboardRemap_Sub[] mButtonData;

    public cGUIButton mButton_Close;
    public Transform mT_Button_Close;
    public cGUIButton mButton_Default;
    public Transform mT_Button_Default;
    public TextMeshProUGUI mTextMain;
    public cGUIModule_CanvasGroupFader mTextMain_CanvasFader;

    [NonSerialized]
    public float mDelaySinceActiveBeforeAcceptingClicks = 0.5f;

    [NonSerialized]
    public cPlayer mTargetPlayer;
    [NonSerialized]
    public int mCurrentlyAssigningIndex;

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
        mPositionAnchorY = 0.45f;
        windowPosition_Set();

        //backdrop here.
        backdrop_Create(transform.Find("backdrop"));

        //buttons
        mButton_Close = button_CreateFromUIImageTransform(mT_Button_Close, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);
        mButton_Default = button_CreateFromUIImageTransform(mT_Button_Default, null, BUTTONTYPE_NONE, cWindow.AUDIOTYPE_BACK);

        // 22 entries, so a saved file is 4 bytes of version, 4 of count and 22 × 4 of keys, 96
        // bytes in all.
        mButtonData = new cWindow_KeyboardRemap_Sub[] {
            mButtonKB_Inventory,
            mButtonKB_Interact, mButtonKB_Interact_Alternative, mButtonKB_InteractionToggle, mButtonKB_Escape, mButtonKB_RollJump,
            mButtonKB_Map,      mButtonKB_QuickSave,            mButtonKB_Up,    mButtonKB_Down,  mButtonKB_Left, mButtonKB_Right,
            mButton_Hotbar_0,   mButton_Hotbar_1,               mButton_Hotbar_2, mButton_Hotbar_3, mButton_Hotbar_4, mButton_Hotbar_5, mButton_Hotbar_6, mButton_Hotbar_7, mButton_Hotbar_8, mButton_Hotbar_9
        };

        buttons_RecalcAllPixelSizes();

        // On PC, bindings reset to defaults at init until a load has been tried; a later loadRemap can overwrite them.
        if (cUtil.isPC() && !mHasAttemptedToLoadedAUserSetting) {
            preset_AsDefaultPC();
        }
    }

    public static string getPath() {
        return "" + Application.persistentDataPath + "/";
    }

    /// <summary>
    /// Starting again at entry 0 with the longer delay; sync then shows the first prompt.
    /// </summary>
    public void request(cPlayer p) {
        mLinkedPlayer = p;
        fullyInit();
        mCurrentlyAssigningIndex = 0;
        resetDelay(true);
        setActive(true);
        sync();
    }

    public void resetDelay(bool justStarted) {
        mDelaySinceActiveBeforeAcceptingClicks = justStarted ? 0.5f : 0.2f;
    }

    public static bool isRemapping() {
        return (mSpecificClassInstance != null && mSpecificClassInstance.mIsActive);
    }

    private void OnDestroy() {
        if (mSpecificClassInstance == this) {
            mSpecificClassInstance = null;
        }
    }

    public override void onActivated() {
        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_CONTROLLER_REMAPPING, true);
    }

    public override void onDeactivated() {
        cGameTimer.setPauseCondition(cGameTimer.PAUSECONDITION_GUI_CONTROLLER_REMAPPING, false);
    }

    /// <summary>
    /// Scans every KeyCode from Backspace to Menu and takes the first whose key was released this
    /// frame, in enum order. Releases, not presses, are read, so a key held when the window opened
    /// is not taken until it is let go.
    /// </summary>
    public void detectButtonPressAndAssign() {
        if (mSpecificClassInstance.mDelaySinceActiveBeforeAcceptingClicks > 0) {
            return;
        }
        if (mCurrentlyAssigningIndex >= mButtonData.Length) {
            return;
        }

        bool foundValid = false;

        for (int a = (int)KeyCode.Backspace; a <= (int)KeyCode.Menu; a++) {
            if (Input.GetKeyUp((KeyCode)a)) {
                cUtil.log("Key assigned! Index=" + a);
                mButtonData[mCurrentlyAssigningIndex].set((KeyCode)a);
                foundValid = true;
                break;
            }
        }

        if (foundValid) {
            detectButtonPressAndAssign_SetToNext();
        }
    }

    /// <summary>
    /// The shorter delay keeps one release from filling two entries. When the index passes the end,
    /// for example reaching 22 after the 22nd key, sync shows "Please wait...", and the new
    /// bindings are saved before the window closes.
    /// </summary>
    public void detectButtonPressAndAssign_SetToNext() {
        mCurrentlyAssigningIndex += 1;
        resetDelay(false);
        sync();

        //Done assigning all?
        if (mCurrentlyAssigningIndex >= mButtonData.Length) {
            cUtil.log("Complete!");
            mHasLoadedAUserSetting = true;
            saveDefaultMapping();
            setActive(false);
        }
    }

    public void preset_AsDefaultPC() {
        for (int a = 0; a < mButtonData.Length; a++) {
            mButtonData[a].set(mButtonData[a].mResolvedKeycode_____DEFAULT);
        }
        mHasLoadedAUserSetting = true;
    }

    /// <summary>
    /// Any index outside the list, including the finished state, shows the waiting text instead of
    /// a prompt.
    /// </summary>
    public void sync(bool fadeTextIn = true) {
        fullyInit();

        if (mCurrentlyAssigningIndex >= 0 && mCurrentlyAssigningIndex < mButtonData.Length) {
            mTextMain.text = "Press '" + mButtonData[mCurrentlyAssigningIndex].mDescriptionString + "'\n\n" + "Default is: " + mButtonData[mCurrentlyAssigningIndex].mDefaultString;
        } else {
            mTextMain.text = "Please wait...";
        }


        if (mTextMain_CanvasFader != null) {
            mTextMain_CanvasFader.requestFade();
        }
    }

    /// <summary>
    /// Runs only on PC and Android; FileMode.Create replaces any older file. Any I/O exception is
    /// logged and turned into false, so callers go on with the in-memory bindings.
    /// </summary>
    public bool saveDefaultMapping() {
        if (cUtil.isPC() || cUtil.isAndroid()) {
            try {
                cFile.path_EnsureExists(getPath());
                using (BinaryWriter writer = new BinaryWriter(File.Open(getPath() + "defaultKeyboard.txt", FileMode.Create))) {
                    saveDefaultControllerMapping_BinaryContent(writer);
                }
                return true;
            } catch (Exception e) {
                cUtil.log("Save default defaultKeyboard mapping failed! Exception: " + e.Message);
                return false;
            }
        } else {
            //Unsupported platform
            return false;
        }
    }

    /// <summary>
    /// Layout: Int32 version 2, Int32 entry count, then one Int32 KeyCode per entry in mButtonData
    /// order, as little-endian BinaryWriter output.
    /// </summary>
    private void saveDefaultControllerMapping_BinaryContent(BinaryWriter writer) {
        fullyInit();

        int ver = 2;
        writer.Write(ver);

        writer.Write(mButtonData.Length);

        cWindow_KeyboardRemap_Sub sub = null;
        for (int a = 0; a < mButtonData.Length; a++) {
            sub = mButtonData[a];
            writer.Write((int)sub.mResolvedKeycode);
        }
    }

    /// <summary>
    /// The static flag makes this run only once per process, on the first call, whatever the
    /// result. Later calls return false at once, as do Nvidia Shield, other platforms and a missing
    /// file. A file whose content fails to parse also ends in false, after the using block.
    /// </summary>
    public bool loadRemap() {
        if (mHasAttemptedToLoadedAUserSetting) {
            return false;
        }
        mHasAttemptedToLoadedAUserSetting = true;

        if (cUtil.isNvidiaShield()) {
            return false;
        }

        if (cUtil.isPC() || cUtil.isAndroid()) {
            string path = getPath() + "defaultKeyboard.txt";
            try {
                if (File.Exists(path)) {
                    using (BinaryReader reader = new BinaryReader(File.Open(path, FileMode.Open))) {
                        if (loadRemap_BinaryContent(reader)) {
                            mHasLoadedAUserSetting = true;
                            return true;
                        }
                    }
                } else {
                    return false;
                }
            } catch (Exception e) {
                cUtil.log("Load defaultKeyboard failed! Exception: " + e.Message);
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// A version below 2 counts as success but reads no keys, so current bindings stay. If the file
    /// is cut short, the read throws and false is returned, but keys read before that point stay
    /// applied.
    /// </summary>
    private bool loadRemap_BinaryContent(BinaryReader reader) {
        try {
            fullyInit();

            int ver = reader.ReadInt32();
            if (ver < 2) {
                //outdated version of save file.
                return true;
            }

            int len = reader.ReadInt32();

            KeyCode kc;
            cWindow_KeyboardRemap_Sub sub;
            for (int a = 0; a < len; a++) {
                sub = (a < mButtonData.Length) ? mButtonData[a] : mButtonData[0];
                kc = (KeyCode)reader.ReadInt32();

                //assumes ver 2
                sub.mResolvedKeycode = kc;
            }

            return true;
        } catch (Exception e) {
            cUtil.log("Load defaultKeyboard remapping: " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// During the delay a click is reported as handled so it does nothing else.
    /// </summary>
    public override bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn) {
        if (mDelaySinceActiveBeforeAcceptingClicks > 0) {
            return true;
        }

        // Close saves nothing; entries already assigned in this pass keep their new keys in memory
        // only.
        if (bIn == mButton_Close) {
            processClose();
            return true;
        } else if (bIn == mButton_Default) {
            preset_AsDefaultPC();
            saveDefaultMapping();
            setActive(false);
            return true;
        }

        return false;
    }

    private void processClose() {
        sfx_PlayGenericBack();
        setActive(false);
    }

    /// <summary>
    /// Hides the base Update rather than overriding it, so it runs when Unity calls it on this
    /// type; base.Update still runs first.
    /// </summary>
    public new void Update() {
        base.Update();

        if (!mIsActive) {
            return;
        }

        if (mDelaySinceActiveBeforeAcceptingClicks > 0) {
            mDelaySinceActiveBeforeAcceptingClicks -= Time.deltaTime;
        }
    }
}
