/*
 * A singleton MonoBehaviour plus static state that runs the game's GUI. Awake and recalcGUIScale
 * compute a sub-scale from the screen aspect ratio and the platform safe area and apply it to the
 * "SubScale_REQUIRED" child. Open windows are kept in mWindowContainer as a stack with index 0 on
 * top. window_SetActive adds or removes windows, window_PushToTop reorders them, and window_Remove
 * compacts the array and rebuilds the critical and non-critical open flags. The notify methods
 * react to resolution, safe-area, input-type and player-leave events, and a separate smart-box
 * list holds windows that smartBox_UpdateWindows updates by hand.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class cGUIManager : MonoBehaviour
{
    //Singleton
    public static cGUIManager mInstance = null;
    /// <summary>
    /// Set to true by notifyScreenResolutionChanged; no method in this class sets them back to
    /// false.
    /// </summary>
    public static bool SCREENRESCHANGE_RECALC_BUTTONPIXELSIZES = false;
    public static bool SCREENRESCHANGE_RECALC_WINDOW_POSITIONS = false;
    public static Transform mTransform_CurrentSubScaleObject = null;
    public static Transform mGameObjectContainer_DragAndDrop = null;
    /// <summary>
    /// Unshrunk local scale of the sub-scale object, captured in Awake so recalcGUIScale can start
    /// again from it.
    /// </summary>
    private static Vector3 mSubScale_Base = Vector3.one;

    private void Awake()
    {
        mInstance = this;
        cGameSettings.GUI_MANAGER_SCALE = this.transform.localScale.x;

        mTransform_CurrentSubScaleObject = this.transform.Find("SubScale_REQUIRED");

        // Without a sub-scale child, the sub-scale is 1 and there is no drag-and-drop container.
        if (mTransform_CurrentSubScaleObject == null)
        {
            cGameSettings.GUI_SUBSCALE = 1.0f;
            mGameObjectContainer_DragAndDrop = null;
        }
        else
        {
            //Align to min supported resolution
            float fScreenAspectRatio = (float)cUtil.screen_GetW() / (float)cUtil.screen_GetH();
            // Positive only when the screen is narrower than the minimum supported ratio. For
            // example, with a minimum of 1.6, a 4:3 screen (about 1.33) gives about 0.27; with a
            // multiplier of 0.5 the scale would become 1 - 0.135 = 0.865 of the base.
            float fMinAspectRatio_Diff = cGameSettings.GUI_SUBSCALE_MINSUPORTED_ASPECTRATIO - fScreenAspectRatio;
            mSubScale_Base = mTransform_CurrentSubScaleObject.localScale;

            if (fScreenAspectRatio < cGameSettings.GUI_SUBSCALE_MINSUPORTED_ASPECTRATIO)
            {
                mTransform_CurrentSubScaleObject.localScale = mTransform_CurrentSubScaleObject.localScale * (1.0f - (fMinAspectRatio_Diff * cGameSettings.GUI_SUBSCALE_MINSUPORTED_ASPECTRATIO_DIFFMULT));
            }
            // Stores the scale after the aspect correction but before the safe area. The safe-area
            // notify method multiplies this stored value again later.
            cGameSettings.GUI_SUBSCALE_ORIGINAL = mTransform_CurrentSubScaleObject.localScale.x;

            cGameSettings.GUI_SUBSCALE = cGameSettings.GUI_SUBSCALE_ORIGINAL * cPlatform.display_GetSafeAreaRatio_Forced_MayNotBeFullyInit();
            // The X component becomes a uniform scale, so any different authored Y or Z is
            // discarded.
            mTransform_CurrentSubScaleObject.localScale = Vector3.one * cGameSettings.GUI_SUBSCALE;

            mGameObjectContainer_DragAndDrop = mTransform_CurrentSubScaleObject.Find("DragAndDrop");
        }
    }

    //Windows
    public static cWindow[] mWindowContainer = new cWindow[40];
    /// <summary>
    /// Only slots below this count belong to the stack.
    /// </summary>
    public static int mWindowContainer_Total = 0;
    public static bool mWindowContainer_AreAnyNonCriticalWindowsOpen = false;
    public static bool mWindowContainer_AreAnyCriticalWindowsOpen = false;
    /// <summary>
    /// Once set by disableGUI, window_SetActive ignores every request to open a window; no method
    /// here sets it back to false.
    /// </summary>
    public static bool m_DisableGUI = false;

    public static void disableGUI()
    {
        m_DisableGUI = true;
        // First closes everything in each player's own window and resets that player's
        // drag-and-drop, then deactivates whatever remains in the global stack.
        for (int i = 0; i < cPlayer.mStaticContainer_TotalPlayers; ++i)
        {
            if (cPlayer.mStaticContainer_Array[i] != null && cPlayer.mStaticContainer_Array[i].mPlayerWindow != null)
            {
                cPlayer.mStaticContainer_Array[i].mPlayerWindow.closeAll___EVERYTHING();
                if (cPlayer.mStaticContainer_Array[i].mDragAndDropManager != null)
                {
                    cPlayer.mStaticContainer_Array[i].mDragAndDropManager.reset();
                }
            }
        }
        for (int i = cGUIManager.mWindowContainer_Total - 1; i >= 0; --i)
        {
            // Walks from the bottom up, so removals never shift the slots still to visit.
            if (cGUIManager.mWindowContainer[i] != null)
            {
                cGUIManager.mWindowContainer[i].setActive(false);
            }
        }
    }
    public static void resetAllFromGameExit()
    {
        // Forgets the stack and the smart-box list without deactivating any window.
        for (int i = 0; i < cGUIManager.mWindowContainer_Total; ++i)
        {
            cGUIManager.mWindowContainer[i] = null;
        }
        mWindowContainer_AreAnyNonCriticalWindowsOpen = false;
        mWindowContainer_AreAnyCriticalWindowsOpen = false;
        mWindowContainer_Total = 0;
        mSmartBox_Windows = null;
        mSmartBox_Window_Main = null;
    }
    public static void closeAllFromMapChange()
    {
        // Unlike disableGUI, this leaves the global stack and m_DisableGUI untouched and uses the
        // player window's map-change close.
        for (int i = 0; i < cPlayer.mStaticContainer_TotalPlayers; ++i)
        {
            if (cPlayer.mStaticContainer_Array[i] != null && cPlayer.mStaticContainer_Array[i].mPlayerWindow != null)
            {
                cPlayer.mStaticContainer_Array[i].mPlayerWindow.closeAllFromMapChange();
                if (cPlayer.mStaticContainer_Array[i].mDragAndDropManager != null)
                {
                    cPlayer.mStaticContainer_Array[i].mDragAndDropManager.reset();
                }
            }
        }
    }

    public static void recalcGUIScale()
    {
        if (mInstance != null)
        {
            cGameSettings.GUI_MANAGER_SCALE = mInstance.transform.localScale.x;
        }
        // Scale relative to a screen 1000 pixels tall: 1.0 at a height of 1000 and 0.5 at a height
        // of 2000. The inverse is cached next to it.
        cGameSettings.GUI_SCREENSIZESCALE = 1000.0f / Screen.height;
        cGameSettings.GUI_SCREENSIZESCALE_1OVER = 1.0f / cGameSettings.GUI_SCREENSIZESCALE;


        float fScreenAspectRatio = (float)cUtil.screen_GetW() / (float)cUtil.screen_GetH();
        float fMinAspectRatio_Diff = cGameSettings.GUI_SUBSCALE_MINSUPORTED_ASPECTRATIO - fScreenAspectRatio;
        
        if (mTransform_CurrentSubScaleObject != null)
        {
            mTransform_CurrentSubScaleObject.localScale = mSubScale_Base;
            if (fScreenAspectRatio < cGameSettings.GUI_SUBSCALE_MINSUPORTED_ASPECTRATIO)
            {
                cUtil.log("mTransform_CurrentSubScaleObject exists=" + (mTransform_CurrentSubScaleObject != null));
                // Multiplies the unshrunk base scale restored above, so repeated calls do not
                // compound.
                mTransform_CurrentSubScaleObject.localScale = mTransform_CurrentSubScaleObject.localScale * (1.0f - (fMinAspectRatio_Diff * cGameSettings.GUI_SUBSCALE_MINSUPORTED_ASPECTRATIO_DIFFMULT));
            }
            // Without a sub-scale object, the previous GUI_SUBSCALE_ORIGINAL is kept and only the
            // safe-area ratio is applied to it again.
            cGameSettings.GUI_SUBSCALE_ORIGINAL = mTransform_CurrentSubScaleObject.localScale.x;
        }


        cGameSettings.GUI_SUBSCALE = cGameSettings.GUI_SUBSCALE_ORIGINAL * cPlatform.display_GetSafeAreaRatio_Forced_MayNotBeFullyInit();
        
        if (mTransform_CurrentSubScaleObject != null)
        {
            mTransform_CurrentSubScaleObject.localScale = Vector3.one * cGameSettings.GUI_SUBSCALE;
        }
    }
    public static void notifyInputTypeChanged(cPlayer p)
    {
        if (p == null || p.mPlayerWindow == null)
        {
            return;
        }
        // Sends the player's most recently used input method to each window that shows key
        // sprites. The minimap syncs for any player, but the message window only syncs when it is
        // linked to this player.
        if (p.mPlayerWindow.mWindow_PlayerStats != null)
        {
            p.mPlayerWindow.mWindow_PlayerStats.syncKeySprites(p.mInputManager_Mem.mMostRecentlyUsedInputMethod);
        }
        // A player window without stats has no companion module to sync.
        if (p.mPlayerWindow.mWindow_PlayerStats != null && p.mPlayerWindow.mWindow_PlayerStats.mCompanionModule != null)
        {
            p.mPlayerWindow.mWindow_PlayerStats.mCompanionModule.syncKeySprites(p.mInputManager_Mem.mMostRecentlyUsedInputMethod);
        }
        if (cWindow_Minimap.mSpecificClassInstance != null)
        {
            cWindow_Minimap.mSpecificClassInstance.syncKeySprites(p.mInputManager_Mem.mMostRecentlyUsedInputMethod);
        }
        if (cWindow_Message.mSpecificClassInstance != null && cWindow_Message.mSpecificClassInstance.mLinkedPlayer == p)
        {
            cWindow_Message.mSpecificClassInstance.syncKeySprites(p);
        }
    }

    public static void notifyScreenResolutionChanged()
    {
        cUtil.log("Screen resolution has changed");
        cUtil.init_SetScreenRectAgain();
        // Recomputes the scale from the refreshed screen size, then raises the flags so button
        // sizes and window positions are recalculated.
        recalcGUIScale();

        SCREENRESCHANGE_RECALC_BUTTONPIXELSIZES = true;
        SCREENRESCHANGE_RECALC_WINDOW_POSITIONS = true;
    }
    public static void notifyPlatformSafeAreaChanged()
    {
        // Only the safe-area factor changes here, so the stored aspect-corrected value is reused
        // instead of being recomputed from the screen.
        cGameSettings.GUI_SUBSCALE = cGameSettings.GUI_SUBSCALE_ORIGINAL * cPlatform.display_GetSafeAreaRatio_Forced_MayNotBeFullyInit();
        // Skipped when there is no sub-scale object.
        if (mTransform_CurrentSubScaleObject != null)
        {
            mTransform_CurrentSubScaleObject.localScale = Vector3.one * cGameSettings.GUI_SUBSCALE;
        }
        // Only active windows are repositioned for the new sub-scale.
        for (int i = 0; i < mWindowContainer_Total; ++i)
        {
            if (mWindowContainer[i] != null && mWindowContainer[i].mIsActive)
            {
                mWindowContainer[i].windowPosition_Set();
            }
        }
    }


    public static void notifyPlayer2LeftGame(cPlayer p)
    {
        cPlayer pMain = cPlayer.getMainPlayer();

        // Windows linked to the departing player are either closed (rewards, appearance edit,
        // respawn, card selection) or handed over to the main player (options, literature,
        // dialogue, full map).
        bool bFoundSomethingLinked = false;

        if (cWindow_Message.mSpecificClassInstance != null)
        {
            cWindow_Message.mSpecificClassInstance.removeAllEntriesForPlayer(p);
            // Set whenever a message window exists, even if it held none of this player's entries.
            bFoundSomethingLinked = true;
        }
        if (cWindow_Rewards.mSpecificClassInstance != null && cWindow_Rewards.mSpecificClassInstance.mIsActive && cWindow_Rewards.mSpecificClassInstance.mLinkedPlayer == p)
        {
            cWindow_Rewards.mSpecificClassInstance.setActive(false, false);
            bFoundSomethingLinked = true;
        }
        if (cWindow_AppearanceEdit.mSpecificClassInstance != null && cWindow_AppearanceEdit.mSpecificClassInstance.mIsActive && cWindow_AppearanceEdit.mSpecificClassInstance.mLinkedPlayer == p)
        {
            cWindow_AppearanceEdit.mSpecificClassInstance.setActive(false, false);
            bFoundSomethingLinked = true;
        }
        if (cWindow_Options.mSpecificClassInstance != null && cWindow_Options.mSpecificClassInstance.mIsActive && cWindow_Options.mSpecificClassInstance.mLinkedPlayer == p)
        {
            cWindow_Options.mSpecificClassInstance.mLinkedPlayer = pMain;
            bFoundSomethingLinked = true;
        }
        if (cWindow_Literature.mSpecificClassInstance != null && cWindow_Literature.mSpecificClassInstance.mIsActive && cWindow_Literature.mSpecificClassInstance.mLinkedPlayer == p)
        {
            cWindow_Literature.mSpecificClassInstance.mLinkedPlayer = pMain;
            bFoundSomethingLinked = true;
        }
        if (cWindow_Dialogue.mSpecificClassInstance != null && cWindow_Dialogue.mSpecificClassInstance.mIsActive && cWindow_Dialogue.mSpecificClassInstance.mLinkedPlayer == p)
        {
            cWindow_Dialogue.mSpecificClassInstance.mLinkedPlayer = pMain;
            bFoundSomethingLinked = true;
        }
        if (cWindow_Fullmap.mSpecificClassInstance != null && cWindow_Fullmap.mSpecificClassInstance.mIsActive && cWindow_Fullmap.mSpecificClassInstance.mLinkedPlayer == p)
        {
            cWindow_Fullmap.mSpecificClassInstance.mLinkedPlayer = pMain;
            bFoundSomethingLinked = true;
        }
        // These two closes do not set the flag, so on their own they never cause the joypad call
        // below.
        if (cWindow_Respawn_CrystalBean.mSpecificClassInstance != null && cWindow_Respawn_CrystalBean.mSpecificClassInstance.mIsActive && cWindow_Respawn_CrystalBean.mSpecificClassInstance.mLinkedPlayer == p)
        {
            cWindow_Respawn_CrystalBean.mSpecificClassInstance.setActive(false);
        }
        if (cWindow_CardSelection.mSpecificClassInstance != null && cWindow_CardSelection.mSpecificClassInstance.mIsActive && cWindow_CardSelection.mSpecificClassInstance.mLinkedPlayer == p)
        {
            cWindow_CardSelection.mSpecificClassInstance.setActive(false);
        }
        if (bFoundSomethingLinked)
        {
            // Runs once after all the relinking, on the main player's joypad wrapper.
            pMain.mInputManager_Mem.mJoypadWrapper.guiNav_ProcessComeIntoScope_ForceLookForNew(false);
        }
    }



    /// <summary>
    /// Grows by one slot per add with Array.Resize, so entries stay in insertion order. It is null
    /// until the first add and is reset to null on game exit.
    /// </summary>
    private static cWindow[] mSmartBox_Windows = null;

    
    private static cWindow mSmartBox_Window_Main = null;

    public static void smartBox_AddWindow(cWindow wIn, bool isMainIn)
    {
        if (mSmartBox_Windows == null)
        {
            mSmartBox_Windows = new cWindow[1];
            mSmartBox_Windows[0] = wIn;
        }
        else
        {
            Array.Resize(ref mSmartBox_Windows, mSmartBox_Windows.Length + 1);
            mSmartBox_Windows[mSmartBox_Windows.Length - 1] = wIn;
        }
        // A later main window replaces an earlier one; adds that are not main leave it unchanged.
        if (isMainIn)
        {
            mSmartBox_Window_Main = wIn;
        }
    }
    public static cWindow[] smartBox_GetWindows()
    {
        // Returns the live array, not a copy, and returns null before any window has been added.
        return mSmartBox_Windows;
    }
    public static void smartBox_UpdateWindows()
    {
        if (mSmartBox_Windows != null)
        {
            for (int i = 0; i < mSmartBox_Windows.Length; ++i)
            {
                if (mSmartBox_Windows[i] != null)
                {
                    mSmartBox_Windows[i].updateManual2();
                }
            }
        }
    }


    //Other
    public static void window_SetActive(cWindow windowIn, bool isActiveIn, bool pushToTopIfAlreadyActive = true, bool notifyJoypad = true)
    {
        // Captured before any change, so the end of the method can tell whether the active state
        // really flipped.
        bool bWasActiveBefore = windowIn != null ? windowIn.mIsActive : false;



        if (isActiveIn)
        {
            if (m_DisableGUI)
            {
                return;
            }
            //Is already in container? If so just return
            for (int i = 0; i < mWindowContainer_Total; ++i)
            {
                if (mWindowContainer[i] == windowIn)
                {
                    if (pushToTopIfAlreadyActive)
                    {
                        window_PushToTop(windowIn, i);
                    }
                    return;
                }
            }
            // For example, with all 40 slots filled, the array grows to 50 before the new window
            // is placed.
            if (mWindowContainer_Total >= mWindowContainer.Length)
            {
                Array.Resize(ref cGUIManager.mWindowContainer, mWindowContainer_Total + 10);
            }
            // Passing the current count as the index shifts every existing entry down one slot and
            // puts the new window at index 0. The resize above keeps that last slot in range.
            window_PushToTop(windowIn, mWindowContainer_Total);
            ++mWindowContainer_Total;
            
            // Open flags are only raised here; window_Remove rebuilds them from the windows that
            // remain.
            if (windowIn.mWindowType == cWindow.WINDOWTYPE_NONCRITICAL)
            {
                mWindowContainer_AreAnyNonCriticalWindowsOpen = true;
            }
            else if (windowIn.mWindowType == cWindow.WINDOWTYPE_CRITICAL)
            {
                mWindowContainer_AreAnyCriticalWindowsOpen = true;
                cFadeManager.notify_CriticalWindow_Open();
            }
        }
        else
        {
            // Runs even for a window that is not in the stack, and still rebuilds the open flags.
            window_Remove(windowIn);
        }
        windowIn.setActive_FromGUIManager(isActiveIn, notifyJoypad);


        // Scaling reacts only to real changes. Opening marks the collection open at once unless
        // the window is passive and not forced, while closing only asks for a recalculation on the
        // next frame.
        if (windowIn.mIsActive != bWasActiveBefore)
        {
            if (windowIn.mIsActive)
            {
                if (windowIn.mUsePlayerWindowCollectionScaling != null && (windowIn.mWindowType != cWindow.WINDOWTYPE_PASSIVE || windowIn.mForceAffect2PlayerwindowEvenIfPassive))
                {
                    windowIn.mUsePlayerWindowCollectionScaling.setWindowsAreOpenFromWindowJustSetActive(windowIn);
                    cPlayerWindowCollection.staticContainer_SetFullscreenOrSmall();
                }
            }
            else
            {
                if (windowIn.mUsePlayerWindowCollectionScaling != null)
                {
                    windowIn.mUsePlayerWindowCollectionScaling.mAreAnyPlayerWindowsOpen_NeedToRecalcNextFrame = true;
                }
            }
        }
    }
    

    public static bool window_IsAtTop_NotSmartbox(cWindow windowIn)
    {
        if (windowIn == null || !windowIn.mIsActive)
        {
            return false;
        }
        // Walks from the top, skipping null slots and smart-box windows. Returns true only if this
        // window comes before any other window.
        for (int i = 0; i < mWindowContainer_Total; ++i)
        {
            if (mWindowContainer[i] == windowIn)
            {
                return true;
            }
            else if (mWindowContainer[i] != null && !(mWindowContainer[i] is cWindow_SmartBoxModular))
            {
                cUtil.log("No, found window at top is " + mWindowContainer[i].gameObject, true);
                return false;
            }
        }
        return false;
    }

    public static void window_PushToTop(cWindow windowIn, int alreadyFoundIndex = -1)
    {
        if (alreadyFoundIndex < 0)
        {
            for (int i = 0; i < mWindowContainer_Total; ++i)
            {
                if (mWindowContainer[i] == windowIn)
                {
                    alreadyFoundIndex = i;
                    break;
                }
            }
        }
        // A window that is not found leaves the stack unchanged.
        if (alreadyFoundIndex < 0)
        {
            return;
        }

        // Shifts the entries above the found index down one slot: [A,B,C] with C at index 2
        // becomes [C,A,B].
        for (int i = alreadyFoundIndex; i > 0; --i)
        {
            mWindowContainer[i] = mWindowContainer[i - 1];
        }
        mWindowContainer[0] = windowIn;
    }

    public static void window_Remove(cWindow windowIn)
    {
        // The flags are cleared and then rebuilt from every entry except the removed window in the
        // same pass, even when that window is not found.
        mWindowContainer_AreAnyNonCriticalWindowsOpen = false;
        mWindowContainer_AreAnyCriticalWindowsOpen = false;

        int iFoundAt = -1;
        for (int i = 0; i < mWindowContainer_Total; ++i)
        {
            if (mWindowContainer[i] == windowIn)
            {
                iFoundAt = i;
            }
            else
            {
                if (mWindowContainer[i].mWindowType == cWindow.WINDOWTYPE_NONCRITICAL)
                {
                    mWindowContainer_AreAnyNonCriticalWindowsOpen = true;
                }
                else if (mWindowContainer[i].mWindowType == cWindow.WINDOWTYPE_CRITICAL)
                {
                    mWindowContainer_AreAnyCriticalWindowsOpen = true;
                }
            }
        }
        if (iFoundAt < 0)
        {
            return;
        }

        // Shifts later entries up one slot and nulls the freed last slot: removing B from [A,B,C]
        // leaves [A,C] with index 2 set to null.
        --mWindowContainer_Total;
        for (int i = iFoundAt; i < mWindowContainer_Total; ++i)
        {
            mWindowContainer[i] = mWindowContainer[i + 1];
        }
        mWindowContainer[mWindowContainer_Total] = null;

        // Joypad navigation is told about the removal only when the window has a linked player.
        if (windowIn.mLinkedPlayer != null)
        {
            windowIn.mLinkedPlayer.mInputManager_Mem.mJoypadWrapper.guiNav_NotifyWindowRemoved(windowIn);
        }
    }
}
