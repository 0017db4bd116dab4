/*
 * Base class for on-screen GUI windows. It tracks whether the window is active, builds and owns
 * its buttons, sends pointer and joypad clicks to them, and places itself on screen from anchor
 * values. setActive_FromGUIManager performs the actual switch: it runs fullyInit, shows the
 * GameObject, positions the window and fires the onActivated or onDeactivated hooks that
 * subclasses override. button_CheckClicks tests the registered buttons in creation order and then
 * the backdrop, with button_HandleClick and onBackdropClicked as subclass hooks.
 * windowPosition_Set, the smooth-move helpers and Update share the positioning state; Update
 * re-runs placement when the user scale changes and advances any auto-move.
 */
using UnityEngine;

using UnityEngine.UI;
using TMPro;

public class cWindow : MonoBehaviour
{
    //Window types
    public const int WINDOWTYPE_PASSIVE = 0;
    public const int WINDOWTYPE_NONCRITICAL = 1;
    public const int WINDOWTYPE_CRITICAL = 2;

    /// <summary>
    /// Player whose clicks button_CheckClicks accepts and whose controlled entity is passed to
    /// every button action. While it is null, clicks that carry a source player are refused, and
    /// actions run with no entity or player.
    /// </summary>
    public cPlayer mLinkedPlayer = null;

    [System.NonSerialized]
    public int mWindowType = WINDOWTYPE_NONCRITICAL; //WindowController will pass clicks through to any non-critical windows (opaque windows. popup text dialogs are critical. Passive windows hit-test immediatly fails without even checking button-bounds)

    [System.NonSerialized]
    public bool mIsActive = false; //Active in the game world. Will still need to be setActive(true) for the gameobject

    /// <summary>
    /// Set true on every state change in setActive_FromGUIManager. Together with mIsActive, it lets
    /// a repeated request for the current state return early there.
    /// </summary>
    [System.NonSerialized]
    public bool mIsActive_HASBEENSETYET = true;

    [System.NonSerialized]
    public bool mHasFullyInit = false; //So we only init once

    [System.NonSerialized]
    public RectTransform mRectTransform; //local ref otherwise we get this all the time

    /// <summary>
    /// When true, a consumed click on a button or on the backdrop moves the window to the top
    /// through cGUIManager.window_PushToTop, except for passive windows.
    /// </summary>
    [System.NonSerialized]
    public bool mPushWindowToTopIfClicked = true;

    [System.NonSerialized]
    public bool mDontAllowButtonClicksPastThis = false; //Prevents the draw loop process buttons on furtherback windows. The window should pass in clicks on its own though. EG If the user clicks outside the windows (even if it is an opaque window) the window itself should call setActive(false) using its own logic.

    /// <summary>
    /// If false, button_CheckClicks and button_ProcessClickFromJoypad refuse any click whose info
    /// says the player is dead.
    /// </summary>
    [System.NonSerialized]
    public bool mCanBeClickedWhenPlayerIsDead = false;

    /// <summary>
    /// When true, setActive_FromGUIManager recomputes placement with windowPosition_Set on each
    /// activation.
    /// </summary>
    [System.NonSerialized]
    public bool mResetPositionEverytimeSetActive = true;

    /// <summary>
    /// When set, windowPosition_Set uses this collection's split-screen width multiplier and
    /// per-player offset instead of full-screen placement, and recalculates button pixel sizes
    /// afterwards.
    /// </summary>
    [System.NonSerialized]
    public cPlayerWindowCollection mUsePlayerWindowCollectionScaling = null;

    [System.NonSerialized]
    public bool mForceAffect2PlayerwindowEvenIfPassive = false;

    /// <summary>
    /// When true, placement uses safe-area half sizes if the display safe-area ratio is not 1, or
    /// if the mobile scale-to-safe-area setting applies on mobile. When false, windowPosition_Set
    /// also rescales the window by GUI_SUBSCALE_ORIGINAL / GUI_SUBSCALE.
    /// </summary>
    [System.NonSerialized]
    public bool mEnsureWithinSafeZone = true;

    /// <summary>
    /// Not stored in mContainer_Buttons, so click and hover tests reach it only after every
    /// registered button has missed.
    /// </summary>
    public cGUIButton mButton_Backdrop; //Large backdrop button so we can definitively hit test on a window

    /// <summary>
    /// Registered buttons in creation order; that order decides which overlapping button wins a
    /// click or hover test. Every entry is cast to cGUIButton when read.
    /// </summary>
    public cDataContainer mContainer_Buttons = new cDataContainer(20);

    [System.NonSerialized]
    public float mPositionAnchorX;   //Anchor position for base.localPosition
    [System.NonSerialized]
    public float mPositionAnchorY;   //Anchor position for base.localPosition

    /// <summary>
    /// Velocities carried between calls by Mathf.SmoothDamp. Every move helper shares them, so
    /// switching helpers keeps momentum; the left-right move zeroes the x speed when it hits
    /// another backdrop.
    /// </summary>
    private float mPositionMoveSpeedX = 0;
    private float mPositionMoveSpeedY = 0;

    /// <summary>
    /// Screen height at the last windowPosition_Set;
    /// windowPosition_Set_AutoFromScreenResolutionChange repositions only when the current height
    /// differs. It starts at 0, so the first check repositions on any nonzero screen height.
    /// </summary>
    private int mWindowPositionSet_FromScreenResolutionChange_LastSyncedH = 0;

    private bool mAutoMove_Active = false; //During a auto-move thing for when the enemy is closer than the next window has a chance to draw
    /// <summary>
    /// False while an auto-move runs, until the window gets within 25 units of its target. While
    /// false, registered buttons ignore clicks but the backdrop still takes them. The field
    /// defaults to false until windowPosition_ForceDisableAutomove runs, which
    /// setActive_FromGUIManager does on each state change.
    /// </summary>
    private bool mAutoMove_ClickEnabled;
    /// <summary>
    /// World-space goal that windowPosition_AutoMoveUpdate eases toward.
    /// </summary>
    private Vector2 mAutoMove_TargetPosition;

    [System.NonSerialized]
    public UnityEngine.Vector3 mOriginalLocalScale = Vector3.one;

    [System.NonSerialized]
    public float mLastSyncedUserTargetScale = 1;

    [System.NonSerialized]
    public Vector2 mOnScreenPosition_FromWindowPositionSet;

    public cGUIModule_CanvasGroupFader mCanvasGroupFader;

    public cJoypadExtension_Window mExtension_Joypad;
    public bool mSmartBox_ShouldBeToTheLeft = false; //So widgets can position left or right of a window by their own criteria
    /// <summary>
    /// When true, Update pushes the window to the top every frame while no critical window is open.
    /// </summary>
    [System.NonSerialized]
    public bool mAutoPushToTop = false;

    /// <summary>
    /// Played by setActive_FromGUIManager on every activation.
    /// </summary>
    public DBAudioSFX_SO.enumGUI m_SFX_WindowOpen;

    //Audio
    public const byte AUDIOTYPE_NONE = 0;
    /// <summary>
    /// Audio types are stored on each button as mSFX_AudioType and mapped to a GUI sound in
    /// sfx_PlayClick.
    /// </summary>
    public const byte AUDIOTYPE_NORMALCLICK = 1;
    public const byte AUDIOTYPE_PAGETURN = 2;
    public const byte AUDIOTYPE_CONFIRM = 3;        //Yes \ Submit.
    public const byte AUDIOTYPE_BACK = 4;           //No \ Back. // Cancel
    public const byte AUDIOTYPE_SAVEGAME = 5;

    //Button text label (autoCreateText of button_CreateFromUIImageTransform)
    public const int BUTTONTYPE_NONE = -1;      //No text label
    /// <summary>
    /// The factories pass autoCreateText to createTextLabel only when it is 0 or more; -1 leaves
    /// the button without a label.
    /// </summary>
    public const int BUTTONTYPE_EXTERNAL = 0;   //Text label on child 0, set from outside with setText

    /// <summary>
    /// Called on every activation, before the GameObject is shown, so overrides must guard repeated
    /// setup themselves.
    /// </summary>
    public virtual void fullyInit()
    {
    }

    /// <summary>
    /// Compares each entry with Unity's == operator and returns true on the first match; a null
    /// array gives false.
    /// </summary>
    public bool isInArray(cWindow[] wIn)
    {
        if (wIn == null)
        {
            return false;
        }

        for (int i = 0; i < wIn.Length; i++)
        {
            if (this == wIn[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Flips the current mIsActive through setActive, with joypad notification on.
    /// </summary>
    public void toggleActive()
    {
        setActive(!mIsActive, true);
    }

    /// <summary>
    /// Does nothing only when both the requested state and the linked player already match. So
    /// opening an already open shared window for the other player rebinds it and goes through the
    /// manager again. The player is assigned before the manager call, so anything that call
    /// triggers already sees the new player.
    /// </summary>
    public void setActive_OverrideLinkedPlayer_ONLY_FOR_SHARED_WINDOWS(bool valIn, cPlayer playerOverrideIn)
    {
        if(valIn == mIsActive)
        {
            if(mLinkedPlayer == playerOverrideIn)
            {
                return;
            }
        }

        mLinkedPlayer = playerOverrideIn;

        cGUIManager.window_SetActive(this, valIn, true, true);
    }

    /// <summary>
    /// Main request to show or hide the window; the switch itself goes through
    /// cGUIManager.window_SetActive, with notifyJoypad passed on.
    /// </summary>
    public virtual void setActive(bool valIn, bool notifyJoypad = true)
    {
        if (valIn == mIsActive && mIsActive_HASBEENSETYET && !mIsActive_HASBEENSETYET && !valIn)
        {
            return;
        }

        cGUIManager.window_SetActive(this, valIn, true, notifyJoypad);

        // After an activation, placement is checked against the current screen height when the
        // manager's recalc flag is set. The helper skips the work if the height has not changed.
        if (valIn && cGUIManager.SCREENRESCHANGE_RECALC_WINDOW_POSITIONS && mHasFullyInit) //Don't call if this happens the frame before we fullyInit the window
        {
            windowPosition_Set_AutoFromScreenResolutionChange();
        }
    }

    /// <summary>
    /// Same as setActive, but windowTypeIn is stored first, so the new type is in place when the
    /// manager handles the request and stays afterwards.
    /// </summary>
    public virtual void setActive_OverrideWindowType(bool valIn, bool notifyJoypad, int windowTypeIn)
    {
        if (valIn == mIsActive && mIsActive_HASBEENSETYET && !mIsActive_HASBEENSETYET && !valIn)
        {
            return;
        }

        mWindowType = windowTypeIn;
        cGUIManager.window_SetActive(this, valIn, true, notifyJoypad);

        if (valIn && cGUIManager.SCREENRESCHANGE_RECALC_WINDOW_POSITIONS && mHasFullyInit) //Don't call if this happens the frame before we fullyInit the window
        {
            windowPosition_Set_AutoFromScreenResolutionChange();
        }
    }

    /// <summary>
    /// Performs the actual state change. A request for the state already held is ignored, and
    /// nothing happens until cCore reports app resources loaded; in that case mIsActive keeps its
    /// old value.
    /// </summary>
    public void setActive_FromGUIManager(bool valIn, bool notifyJoypad = true)
    {
        if (mIsActive == valIn && mIsActive_HASBEENSETYET)
        {
            return;
        }
        if (!cCore.mHasLoadedAppResources)
        {
            return;
        }

        mIsActive = valIn;
        mIsActive_HASBEENSETYET = true;

        // Cancels any auto-move and re-enables button clicks on both showing and hiding, so a
        // window closed mid-slide does not come back with clicks blocked.
        windowPosition_ForceDisableAutomove();

        if (valIn)
        {
            // fullyInit runs before SetActive(true), so subclass setup is done before the object
            // is shown.
            fullyInit();
        }

        gameObject.SetActive(valIn);

        // Placement runs after fullyInit and SetActive, so it applies to the set-up, active window
        // and records its world position.
        if (valIn && mResetPositionEverytimeSetActive)
        {
            windowPosition_Set();
        }

        if(valIn)
        {
            cAudioSFX.play(m_SFX_WindowOpen, 1);
        }

        if (valIn)
        {
            // onActivated runs after placement and the open sound. The joypad is told last, and
            // only when a player is linked.
            onActivated();

            //JOYPAD
            if (notifyJoypad && (mLinkedPlayer != null))
            {
                mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_NotifyNewWindowActivated(this);
            }
        }
        else
        {
            onDeactivated();
        }
    }

    public virtual void onActivated()
    {
    }

    public virtual void onDeactivated()
    {
    }

    public void setPlayer(cPlayer playerIn)
    {
        mLinkedPlayer = playerIn;
    }

    /// <summary>
    /// Creates the backdrop with the normal click sound and stores it in mButton_Backdrop,
    /// replacing any previous one; it is not added to mContainer_Buttons. A null transform returns
    /// null and leaves the current backdrop unchanged.
    /// </summary>
    public cGUIButton backdrop_Create(Transform transformIn, cAction action_OnPressedIn = null)
    {
        if (transformIn == null)
        {
            return null;
        }

        mButton_Backdrop = new cGUIButton(this, transformIn.gameObject, cWindow.AUDIOTYPE_NORMALCLICK);
        mButton_Backdrop.mAction_OnPressed = action_OnPressedIn;

        return mButton_Backdrop;
    }

    /// <summary>
    /// Wraps a UI transform in a cGUIButton, registers it in mContainer_Buttons and sets its press
    /// action. When autoCreateText is 0 or more, it also creates a text label with that value. A
    /// null transform returns null and registers nothing.
    /// </summary>
    public cGUIButton button_CreateFromUIImageTransform(Transform transformIn, cAction action_OnPressedIn = null, int autoCreateText = -1, byte audioType = cWindow.AUDIOTYPE_NORMALCLICK)
    {
        if (transformIn == null)
        {
            return null;
        }

        cGUIButton b = new cGUIButton(this, transformIn.gameObject, audioType);
        mContainer_Buttons.add(b, 50);

        b.mAction_OnPressed = action_OnPressedIn;

        if (autoCreateText >= 0)
        {
            b.createTextLabel(autoCreateText);
        }

        return b;
    }

    /// <summary>
    /// The typed factories below follow one pattern: return null on a null transform, construct the
    /// specialised button, copy the audio type onto it, register it in mContainer_Buttons and set
    /// its press action.
    /// </summary>
    public cGUIButton_InvSlot button_CreateFromUIImageTransform_AsInvSlot(Transform transformIn, cAction action_OnPressedIn = null, byte audioType = cWindow.AUDIOTYPE_NORMALCLICK)
    {
        if (transformIn == null)
        {
            return null;
        }

        cGUIButton_InvSlot b = new cGUIButton_InvSlot(this, transformIn.gameObject);

        b.mSFX_AudioType = audioType;

        mContainer_Buttons.add(b, 50);

        b.mAction_OnPressed = action_OnPressedIn;

        return b;
    }

    public cGUIButton_MapCursor button_CreateFromUIImageTransform_AsMapCursor(Transform transformIn, cAction action_OnPressedIn = null, int autoCreateText = -1, byte audioType = cWindow.AUDIOTYPE_NORMALCLICK)
    {
        if (transformIn == null)
        {
            return null;
        }

        cGUIButton_MapCursor b = new cGUIButton_MapCursor(this, transformIn.gameObject);

        b.mSFX_AudioType = audioType;

        mContainer_Buttons.add(b, 50);

        b.mAction_OnPressed = action_OnPressedIn;

        if (autoCreateText >= 0)
        {
            b.createTextLabel(autoCreateText);
        }

        return b;
    }

    /// <summary>
    /// The optional left and right transforms are handed unchanged to the toggle's constructor.
    /// </summary>
    public cGUIButton_Toggle button_CreateFromUIImageTransform_AsToggle(Transform transformIn, cAction action_OnPressedIn = null, Transform transformLeftOverride = null, Transform transformRightOverride = null, byte audioType = cWindow.AUDIOTYPE_NORMALCLICK)
    {
        if (transformIn == null)
        {
            return null;
        }

        cGUIButton_Toggle b = new cGUIButton_Toggle(this, transformIn.gameObject,
                                                    transformLeftOverride, transformRightOverride);

        b.mSFX_AudioType = audioType;

        mContainer_Buttons.add(b, 50);

        b.mAction_OnPressed = action_OnPressedIn;

        return b;
    }

    /// <summary>
    /// linkedValueTypeIn is stored on the slider before registration, and the optional percentage
    /// label goes to its constructor.
    /// </summary>
    public cGUIButton_Slider button_CreateFromUIImageTransform_AsSlider(Transform transformIn, int linkedValueTypeIn, 
                                                                        cAction action_OnPressedIn = null, TextMeshProUGUI percentageLabel = null,
                                                                        byte audioType = cWindow.AUDIOTYPE_NORMALCLICK)
    {
        if (transformIn == null)
        {
            return null;
        }

        cGUIButton_Slider b = new cGUIButton_Slider(this, transformIn.gameObject, percentageLabel);

        b.mSFX_AudioType = audioType;
        b.mLinkedValueType = linkedValueTypeIn;

        mContainer_Buttons.add(b, 50);

        b.mAction_OnPressed = action_OnPressedIn;

        return b;
    }

    public cGUIButton_Thumbpad button_CreateFromUIImageTransform_AsThumbpad(Transform transformIn, cAction action_OnPressedIn = null, byte audioType = cWindow.AUDIOTYPE_NORMALCLICK)
    {
        if (transformIn == null)
        {
            return null;
        }

        cGUIButton_Thumbpad b = new cGUIButton_Thumbpad(this, transformIn.gameObject);

        b.mSFX_AudioType = audioType;

        mContainer_Buttons.add(b, 50);

        b.mAction_OnPressed = action_OnPressedIn;

        return b;
    }

    /// <summary>
    /// slotIndexIn and the optional canvas group transform are passed to the save-slot constructor.
    /// </summary>
    public cGUIButton_GameSaveSlot button_CreateFromUIImageTransform_AsGameSaveSlot(Transform transformIn, int slotIndexIn, cAction action_OnPressedIn = null, Transform canvasGroupTransform = null, byte audioType = cWindow.AUDIOTYPE_NORMALCLICK)
    {
        if (transformIn == null)
        {
            return null;
        }

        cGUIButton_GameSaveSlot b = new cGUIButton_GameSaveSlot(this, transformIn.gameObject, slotIndexIn, canvasGroupTransform);

        b.mSFX_AudioType = audioType;

        mContainer_Buttons.add(b, 50);

        b.mAction_OnPressed = action_OnPressedIn;

        return b;
    }

    /// <summary>
    /// Asks the backdrop and each registered button to recompute its pixel size; windowPosition_Set
    /// calls this after split-screen placement.
    /// </summary>
    public void buttons_RecalcAllPixelSizes()
    {
        if (mButton_Backdrop != null)
        {
            mButton_Backdrop.recalcPixelSize();
        }
        if (mContainer_Buttons != null)
        {
            for (int i = 0; i < mContainer_Buttons.mTotal; i++)
            {
                (mContainer_Buttons.mData[i] as cGUIButton).recalcPixelSize();
            }
        }
    }



    public virtual bool button_HandleEnterPressedOn()
    {
        //Returns if something else can handle the space or not
        return false;
    }

    /// <summary>
    /// Handles a joypad press on a known button. Dead-player clicks are refused unless allowed;
    /// otherwise the button's press action always runs through cActionManager. button_HandleClick
    /// may then consume the press, but only while clicks are enabled, and the click sound plays
    /// only when it does. Unlike button_CheckClicks, this neither checks the source player nor
    /// pushes the window to the top.
    /// </summary>
    public bool button_ProcessClickFromJoypad(cGUIButton b, cClickInfo clickInfoIn)
    {
        if (clickInfoIn.mIsPlayerDead && !mCanBeClickedWhenPlayerIsDead)
        {
            return false;
        }

        //MAND - Trigger the standard trigger
        cActionManager.processAction(b.mAction_OnPressed, (mLinkedPlayer != null) ? mLinkedPlayer.mCurrentlyControllingEntity : null, mLinkedPlayer);

        if (mAutoMove_ClickEnabled)
        {
            if (button_HandleClick(b, clickInfoIn))
            {
                sfx_PlayClick(b);

                return true;
            }

        }

        return false;
    }

    /// <summary>
    /// Pointer hit test for this window; returns true when the click is consumed. A click tagged
    /// with a source player is accepted only from the linked player. Buttons are tried in
    /// registration order with bounds widened by 1.09. While clicks are enabled, the first hit that
    /// button_HandleClick accepts ends the search; a hit it refuses still runs its press action,
    /// and the loop moves on to later buttons. The backdrop is tested last and always consumes a
    /// click that lands on it.
    /// </summary>
    public bool button_CheckClicks(cClickInfo clickInfoIn)
    {
        if (clickInfoIn.mIsPlayerDead && !mCanBeClickedWhenPlayerIsDead)
        {
            return false;
        }

        if(clickInfoIn.mSourcePlayer != null)
        {
            if (clickInfoIn.mSourcePlayer != mLinkedPlayer)
            {
                return false;
            }
        }

        if (mAutoMove_ClickEnabled)
        {
            for (int i = 0; i < mContainer_Buttons.mTotal; i++)
            {
                cGUIButton btn = ((cGUIButton)mContainer_Buttons.mData[i]);

                if(btn.isInBounds(clickInfoIn.mScreenPixelPosition, 1.09f))
                {
                    //MAND - Trigger the standard trigger
                    cActionManager.processAction(btn.mAction_OnPressed, (mLinkedPlayer != null) ? mLinkedPlayer.mCurrentlyControllingEntity : null, mLinkedPlayer);

                    if (button_HandleClick(btn, clickInfoIn))
                    {
                        if (mPushWindowToTopIfClicked)
                        {
                            if(mWindowType != WINDOWTYPE_PASSIVE) //We don't want passive windows interfering with the GUIs in terms of what window the gameplay thinks is on-top
                            {
                                cGUIManager.window_PushToTop(this);
                            }
                        }

                        sfx_PlayClick(btn);

                        //Touch - let the smartbox know which button is hovered
                        if (cUtil.isMobile() && (clickInfoIn != null) && (clickInfoIn.mTouch != null) && (clickInfoIn.mSourcePlayer != null))
                        {
                            // On mobile touch input, the source player's main smart box is told
                            // which button was tapped; each link in that chain is checked for null
                            // first.
                            if ((clickInfoIn.mSourcePlayer.mPlayerWindow != null) && (clickInfoIn.mSourcePlayer.mPlayerWindow.mWindow_SmartBoxMain != null))
                            {
                                clickInfoIn.mSourcePlayer.mPlayerWindow.mWindow_SmartBoxMain.updateHovering_SetFromTouch(btn, clickInfoIn.mTouch);
                            }
                        }

                        return true;
                    }
                }
            }
        }

        if (mButton_Backdrop != null)
        {
            if (mButton_Backdrop.isInBounds(clickInfoIn.mScreenPixelPosition, 1.09f))
            {
                if (mPushWindowToTopIfClicked)
                {
                    if(mWindowType != WINDOWTYPE_PASSIVE) //We don't want passive windows interfering with the GUIs in terms of what window the gameplay thinks is on-top
                    {
                        cGUIManager.window_PushToTop(this);
                    }
                }

                //MAND - Trigger the standard trigger
                cActionManager.processAction(mButton_Backdrop.mAction_OnPressed, (mLinkedPlayer != null) ? mLinkedPlayer.mCurrentlyControllingEntity : null, mLinkedPlayer);

                onBackdropClicked(clickInfoIn);

                return true;

            }
        }

        return false;
    }

    public virtual bool button_HandleClick(cGUIButton bIn, cClickInfo clickInfoIn)
    {
        return false;
    }

    public virtual void onBackdropClicked(cClickInfo clickInfoIn)
    {
    }

    /// <summary>
    /// Hover query. On the first registered button under the position, it fills windowRef with this
    /// window and buttonRef with that button; when only the backdrop is hit, buttonRef is set to
    /// null. Returns whether anything was hit, and leaves both refs untouched on a miss. Auto-move
    /// click blocking is not consulted here.
    /// </summary>
    public bool button_GetIsOver(Vector2 screenPositionIn, ref cWindow windowRef, ref cGUIButton buttonRef, float surplusMult = 1.09f)
    {
        for (int i = 0; i < mContainer_Buttons.mTotal; i++)
        {
            if( ((cGUIButton)mContainer_Buttons.mData[i]).isInBounds(screenPositionIn, surplusMult))
            {
                windowRef = this;
                buttonRef = (cGUIButton)mContainer_Buttons.mData[i];
                
                return true;
            }
        }

        if (mButton_Backdrop != null)
        {
            if (mButton_Backdrop.isInBounds(screenPositionIn, surplusMult))
            {
                windowRef = this;
                buttonRef = null;

                return true;
            }
        }

        return false;
    }

    public virtual void button_HandleNewHoverFromJoypad(cGUIButton bIn, Vector2 positionIn)
    {

    }

    public virtual void button_HandleCancelOrBackRequest(cClickInfo clickInfoIn)
    {
    }



    /// <summary>
    /// Creates the joypad extension on the first call and returns the same one afterwards, so
    /// navigationType matters only on that first call.
    /// </summary>
    public cJoypadExtension_Window joypad_CreateExtension(int navigationType = 0)
    {
        if (mExtension_Joypad == null)
        {
            mExtension_Joypad = new cJoypadExtension_Window(this, navigationType);
        }
        return mExtension_Joypad;
    }

    public virtual cGUIButton joypad_GetDefaultButtonFromJoypadComeIntoScope(bool isFromADifferentWindow = false, bool forceFromJoypadReEnterGame = false)
    {
        return null;
    }

    public virtual void joypad_NotifyHasStartedUsing(bool valIn)
    {

    }



    /// <summary>
    /// Maps the button's audio type to a GUI sound. AUDIOTYPE_NONE returns without playing, while
    /// an unknown type plays enumGUI.NONE. The second play argument is a random value between 0.9
    /// and 1.0 times volMult; for example, 0.95 with volMult 0.5 gives 0.475.
    /// </summary>
    public void sfx_PlayClick(cGUIButton b, float volMult = 1)
    {
        DBAudioSFX_SO.enumGUI sfxToPlay = DBAudioSFX_SO.enumGUI.NONE; //No sound for any case we don't know about

        if (b.mSFX_AudioType == AUDIOTYPE_NONE)
        {
            //No sfx needed
            return;
        }
        else if (b.mSFX_AudioType == AUDIOTYPE_NORMALCLICK)
        {
            sfxToPlay = DBAudioSFX_SO.enumGUI.Button_GenericClick;
        }
        else if (b.mSFX_AudioType == AUDIOTYPE_PAGETURN)
        {
            sfxToPlay = DBAudioSFX_SO.enumGUI.Button_PageTurn;
        }
        else if (b.mSFX_AudioType == AUDIOTYPE_CONFIRM)
        {
            sfxToPlay = DBAudioSFX_SO.enumGUI.Button_Submit;
        }
        else if (b.mSFX_AudioType == AUDIOTYPE_BACK)
        {
            sfxToPlay = DBAudioSFX_SO.enumGUI.Button_Cancel;
        }
        else if (b.mSFX_AudioType == AUDIOTYPE_SAVEGAME)
        {
            sfxToPlay = DBAudioSFX_SO.enumGUI.Button_SaveGame;
        }

        cAudioSFX.play(sfxToPlay, cUtil.randomFloat(0.9f, 1.0f) * volMult);
    }

    public void sfx_PlayGenericBack()
    {
        cAudioSFX.play(DBAudioSFX_SO.enumGUI.Button_Cancel);
    }

    public void sfx_PlayGenericError()
    {
        cAudioSFX.play(DBAudioSFX_SO.enumGUI.Button_DisabledButton);
    }


    /// <summary>
    /// Repositions only when the screen height differs from the one stored by the last
    /// windowPosition_Set, so a width-only change is not picked up here.
    /// </summary>
    public void windowPosition_Set_AutoFromScreenResolutionChange()
    {
        if(mWindowPositionSet_FromScreenResolutionChange_LastSyncedH != cUtil.screen_GetH())
        {
            windowPosition_Set();
        }
    }

    /// <summary>
    /// Computes the local position from the anchors, the screen half sizes, the user GUI scale and
    /// the GUI scale settings, then records the result for auto-moves and for Update's scale check.
    /// Example without split screen or safe area: a 1920x1080 screen, anchors 0.75 and 0.25 and
    /// user scale 1 give x = 960 * 0.5 = 480 and y = 540 * (1 - 0.5) = 270. Both are then
    /// multiplied by GUI_SCREENSIZESCALE / GUI_SUBSCALE.
    /// </summary>
    public void windowPosition_Set()
    {
        mWindowPositionSet_FromScreenResolutionChange_LastSyncedH = cUtil.screen_GetH();

        mRectTransform = GetComponent<RectTransform>();

        // Positions are divided by the user GUI scale unless the parent carries
        // cGUI_UserScale_Ignore; a target scale of 2 halves them. This requires the window to have
        // a parent transform.
        float userMult = 1;
        if(cGUI_UserScale.mInstance != null)
        {
            if(this.transform.parent.GetComponent<cGUI_UserScale_Ignore>() == null)
            {
                userMult = 1.0f / cGUI_UserScale.mTargetScale;
            }
        }

        if(mUsePlayerWindowCollectionScaling != null)
        {
            // In two-player mode, any auto-move is cancelled so that a slide in progress does not
            // overwrite the split-screen placement on later frames.
            if (cPlayer.m2PlayerModeActive)
            {
                windowPosition_ForceDisableAutomove();
            }

            float finalPositionX_FromAnchor = (mPositionAnchorX - 0.5f) * 2;
            float finalPositionY_FromAnchor = (mPositionAnchorY) * 2;
            // Multiplier from the player window collection that resizes the usable half width
            // before anchoring.
            float scale = mUsePlayerWindowCollectionScaling.mMSplitScreenScaling_CalculatedScreenWToUseMult;



            float maxScreenPos = cUtil.screen_GetHalfW();
            if(mEnsureWithinSafeZone)
            {
                if(cPlatform.mDisplay_SafeAreaRatio != 1 || (cGameSettings.GUI_SCALEWINDOWSTOSAFEAREA_MOBILE && cUtil.isMobile()))
                {
                    maxScreenPos = cUtil.screen_GetHalfW_SafeArea(cPlatform.mDisplay_SafeAreaRatio);
                }
            }
            float maxScreenPosScaled = maxScreenPos * scale;



            //Work out offset
            float finalOffsetForWindow = -maxScreenPosScaled;
            // Starting from minus the scaled half width, the offset is multiplied by the player's
            // offset multiplier and by the scale changer's current target. With half width 960,
            // scale 0.5 and both multipliers 1, it is -480, which shifts x left by 480 * userMult.
            finalOffsetForWindow *= mUsePlayerWindowCollectionScaling.mMSplitScreenScaling_OffsetMultForPlayer;
            finalOffsetForWindow *= mUsePlayerWindowCollectionScaling.mSplitScreenScaling_ScalePercChanger.mTarget;



            // cWindow_SmartBoxModular windows keep their own position here, but they still go
            // through the scale step and the recorded position below.
            if(!(this is cWindow_SmartBoxModular))
            {
                if(mEnsureWithinSafeZone)
                {
                    if(cPlatform.mDisplay_SafeAreaRatio != 1 || (cGameSettings.GUI_SCALEWINDOWSTOSAFEAREA_MOBILE && cUtil.isMobile()))
                    {
                        transform.localPosition = new Vector2((maxScreenPosScaled * userMult * finalPositionX_FromAnchor) + (userMult * finalOffsetForWindow), 
                                                              cUtil.screen_GetHalfH_SafeArea(cPlatform.mDisplay_SafeAreaRatio) * userMult * (1 - finalPositionY_FromAnchor)) * 
                                                              cGameSettings.GUI_SCREENSIZESCALE / cGameSettings.GUI_SUBSCALE;

                    }
                    else
                    {
                        transform.localPosition = new Vector2((maxScreenPosScaled * userMult * finalPositionX_FromAnchor) + (userMult * finalOffsetForWindow),
                              cUtil.screen_GetHalfH() * userMult * (1 - finalPositionY_FromAnchor)) *
                              cGameSettings.GUI_SCREENSIZESCALE / cGameSettings.GUI_SUBSCALE;
                    }
                }
                else
                {
                    transform.localPosition = new Vector2((maxScreenPosScaled * userMult * finalPositionX_FromAnchor) + (userMult * finalOffsetForWindow),
                                                          cUtil.screen_GetHalfH() * userMult * (1 - finalPositionY_FromAnchor)) *
                                                       cGameSettings.GUI_SCREENSIZESCALE / cGameSettings.GUI_SUBSCALE;
                }
            }

            // Button pixel sizes are recalculated only in this split-screen branch.
            buttons_RecalcAllPixelSizes();
        }
        else
        {
            float finalPositionX_FromAnchor = (mPositionAnchorX - 0.5f) * 2;
            float finalPositionY_FromAnchor = (mPositionAnchorY) * 2;

            if(!(this is cWindow_SmartBoxModular))
            {
                if(mEnsureWithinSafeZone)
                {
                    if(cPlatform.mDisplay_SafeAreaRatio != 1 || (cGameSettings.GUI_SCALEWINDOWSTOSAFEAREA_MOBILE && cUtil.isMobile()))
                    {
                        transform.localPosition = new Vector2(cUtil.screen_GetHalfW_SafeArea(cPlatform.mDisplay_SafeAreaRatio) *
                                                              userMult *
                                                              finalPositionX_FromAnchor,
                                                              cUtil.screen_GetHalfH_SafeArea(cPlatform.mDisplay_SafeAreaRatio) *
                                                              userMult *
                                                              (1 - finalPositionY_FromAnchor)) *
                                                              cGameSettings.GUI_SCREENSIZESCALE / cGameSettings.GUI_SUBSCALE;
                    }
                    else
                    {
                        transform.localPosition = new Vector2(cUtil.screen_GetHalfW() * userMult * finalPositionX_FromAnchor,
                                              cUtil.screen_GetHalfH() * userMult * (1 - finalPositionY_FromAnchor)) *
                              cGameSettings.GUI_SCREENSIZESCALE / cGameSettings.GUI_SUBSCALE;
                    }
                }
                else
                {
                    transform.localPosition = new Vector2(cUtil.screen_GetHalfW() * userMult * finalPositionX_FromAnchor,
                                                      cUtil.screen_GetHalfH() * userMult * (1 - finalPositionY_FromAnchor)) *
                                                   cGameSettings.GUI_SCREENSIZESCALE / cGameSettings.GUI_SUBSCALE;
                }
            }
        }

        // Windows exempt from the safe zone are scaled from mOriginalLocalScale by
        // GUI_SUBSCALE_ORIGINAL / GUI_SUBSCALE; for example, 1 over 2 halves the window's size.
        if (!mEnsureWithinSafeZone)
        {
            transform.localScale = mOriginalLocalScale * ( cGameSettings.GUI_SUBSCALE_ORIGINAL / cGameSettings.GUI_SUBSCALE );
        }

        // World position is stored, not local, because the move helpers work in
        // transform.position.
        mOnScreenPosition_FromWindowPositionSet = this.transform.position;

        mLastSyncedUserTargetScale = cGUI_UserScale.mTargetScale;
    }


    /// <summary>
    /// One step of a smooth slide toward a world target that keeps clear of another window's
    /// backdrop, meant to be called every frame. x eases over 0.2 s and is applied first. Then, if
    /// the other window is active and both windows have backdrops, isInBounds_WindowMove_X may
    /// change p.x by ref, given the negation of the other window's mSmartBox_ShouldBeToTheLeft.
    /// When that test returns true, the x velocity is zeroed. y eases over 0.34 s, and that write
    /// also applies any x change.
    /// </summary>
    public void windowPosition_MoveTo_EnsureBetween_LeftAndRight(Vector2 rectTransform_TARGET_PositionIn, cWindow w, bool checkScreenYToo = false, 
                                                                 float yTop = 0, float yBottom = 0)
    {
        Vector2 p = transform.position;

        // move 
        p.x = Mathf.SmoothDamp(p.x, rectTransform_TARGET_PositionIn.x, ref mPositionMoveSpeedX, 0.2f);



        //Part of the original callbackfunction still for backdrop-button test
        transform.position = p;



        //Keep clear of the other window's backdrop
        if (mButton_Backdrop != null)
        {
            if ((w != null) && (w != this))
            {
                if(w.mIsActive)
                {
                    if (w.mButton_Backdrop != null)
                    {
                        if (mButton_Backdrop.isInBounds_WindowMove_X(w.mButton_Backdrop,
                                                                                ref p.x, !w.mSmartBox_ShouldBeToTheLeft))
                        {
                            mPositionMoveSpeedX = 0;
                        }
                    }
                }
            }
        }



        // move
        if(checkScreenYToo)
        {
            // Mathf.Clamp takes the bottom bound as its minimum and the top bound as its maximum,
            // so yTop is measured down from the screen height and yBottom up from zero.
            float screenYForWindowBackground = cUtil.screen_GetH() - cUtil.windowOrButtonPositionToScreen(yTop);
            float screenYForWindowBackground_Bottom = 0 + cUtil.windowOrButtonPositionToScreen(yBottom);

            p.y = Mathf.SmoothDamp(p.y, Mathf.Clamp(rectTransform_TARGET_PositionIn.y, screenYForWindowBackground_Bottom, screenYForWindowBackground), ref mPositionMoveSpeedY, 0.34f);
        }
        else
        {
            p.y = Mathf.SmoothDamp(p.y, rectTransform_TARGET_PositionIn.y, ref mPositionMoveSpeedY, 0.34f);
        }



        //Part of the original callbackfunction still for backdrop-button test
        transform.position = p;
    }

    /// <summary>
    /// Stops any auto-move where it is and re-enables button clicks; the window is not snapped to
    /// its target.
    /// </summary>
    public void windowPosition_ForceDisableAutomove()
    {
        mAutoMove_Active = false;
        mAutoMove_ClickEnabled = true;
    }

    /// <summary>
    /// Jumps the window off the nearer horizontal edge, twice the backdrop's width beyond it, then
    /// starts an auto-move back to the position recorded by the last windowPosition_Set.
    /// mButton_Backdrop and its image must be set. Example: on a 1920-wide screen, a window at x
    /// 400 with a 300-wide backdrop goes to x -600.
    /// </summary>
    public void windowPosition_SetAutoMove_FromOffscreenToOnScreen()
    {
        //Send to offscreen
        if (this.transform.position.x < cUtil.screen_GetHalfW())
        {
            this.transform.position = new Vector2(-this.mButton_Backdrop.mImage.rectTransform.sizeDelta.x * 2, this.transform.position.y);
        }
        else //right
        {
            this.transform.position = new Vector2(cUtil.screen_GetW() + this.mButton_Backdrop.mImage.rectTransform.sizeDelta.x * 2, this.transform.position.y);
        }

        //Set shift back onscreen
        windowPosition_SetAutoMove(mOnScreenPosition_FromWindowPositionSet);
    }

    /// <summary>
    /// Starts an auto-move and blocks button clicks until windowPosition_AutoMoveUpdate brings the
    /// window within 25 units of the target.
    /// </summary>
    public void windowPosition_SetAutoMove(Vector2 targetPositionIn)
    {
        mAutoMove_Active = true;
        mAutoMove_TargetPosition = targetPositionIn;
        mAutoMove_ClickEnabled = false;
    }

    /// <summary>
    /// Called from Update each frame while active. x eases over 0.1 s and y over 0.14 s. Clicks
    /// come back once the distance is under 25 units; under 2, the window snaps exactly onto the
    /// target and the move ends.
    /// </summary>
    public void windowPosition_AutoMoveUpdate()
    {
        if (!mAutoMove_Active)
        {
            return;
        }

        Vector2 p = transform.position;

        // move 
        p.x = Mathf.SmoothDamp(p.x, mAutoMove_TargetPosition.x, ref mPositionMoveSpeedX, 0.1f);
        p.y = Mathf.SmoothDamp(p.y, mAutoMove_TargetPosition.y, ref mPositionMoveSpeedY, 0.14f);

        float dist = cUtil.distanceBetweenTwoPoints(mAutoMove_TargetPosition.x, mAutoMove_TargetPosition.y, p.x, p.y);
        if(dist < 25)
        {
            mAutoMove_ClickEnabled = true;
        }


        if (dist < 2)
        {
            mAutoMove_Active = false;

            this.transform.position = mAutoMove_TargetPosition;
        }
        else
        {
            this.transform.position = p;
        }
    }

    /// <summary>
    /// Smooth move without the backdrop check, using the same 0.2 s and 0.34 s times and the
    /// velocities shared with the left-right variant.
    /// </summary>
    public void windowPosition_MoveTo(Vector2 rectTransformPositionIn)
    {
        Vector2 p = transform.position;

        // move 
        p.x = Mathf.SmoothDamp(p.x, rectTransformPositionIn.x, ref mPositionMoveSpeedX, 0.2f);
        transform.position = p;
        
        p.y = Mathf.SmoothDamp(p.y, rectTransformPositionIn.y, ref mPositionMoveSpeedY, 0.34f);
        transform.position = p;
    }


    //Unity update
    public void Update()
    {
        // Does nothing while inactive. Each frame it advances any auto-move, re-places the window
        // if the user GUI scale has changed since the last placement, and then auto-pushes to the
        // top when requested and no critical window is open.
        if (!mIsActive)
        {
            return;
        }

        if (mAutoMove_Active)
        {
            windowPosition_AutoMoveUpdate();
        }

        if (mLastSyncedUserTargetScale != cGUI_UserScale.mTargetScale)
        {
            windowPosition_Set();
        }

        //Auto-push window
        if(mAutoPushToTop)
        {
            if(!cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen)
            {
                cGUIManager.window_PushToTop(this);
            }
        }
    }

    public virtual void updateManual2()
    {
    }




}
