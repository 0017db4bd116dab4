/*
 * Owns the fixed array of joypad slots and the rules for detecting, releasing and joining them.
 * init fills the array and must run before updateManual does anything. Detection changes go
 * through setJoypad_Detected, which keeps the session count and notifies cGameChanger on loss. A
 * join request goes to the save-slot window in the main menu. In game, if canJoinGameAppState
 * allows it, the request binds straight to the main player on mobile or opens the player-assign
 * window elsewhere.
 */
using UnityEngine;

public partial class cJoypadDeviceAssigner
{
  public static void init()
  {
    mHasBeenInit = true;
    // Each slot gets a device whose index equals its array position, which the name-list lookups
    // by index rely on.
    for (int i=0; i<mJoypadDeviceArray.Length; i++)
    {
      mJoypadDeviceArray[i] = new cJoypadDevice(i);
    }
  }

  /// <summary>
  /// There is no bounds check here. getSafe returns null for an index outside 0 to 7 instead.
  /// </summary>
  public static cJoypadDevice get(int indexIn)
  {
    return mJoypadDeviceArray[indexIn];
  }
  
  public static cJoypadDevice getSafe(int indexIn)
  {
    if (indexIn >= 0 && indexIn < mJoypadDeviceArray.Length)
    {
      return mJoypadDeviceArray[indexIn];
    }
    
    return null;
  }
  
  /// <summary>
  /// Iterator over detected slots, whether bound or not. For example, with slots 1 and 3 detected
  /// and the index starting at 0, calls return 1 (index becomes 2), then 3 (index 4), then null
  /// (index set to 9, so later calls return null at once).
  /// </summary>
  public static cJoypadDevice getNextUsingOrDetectedJoypad(ref int currentIndexIn)
  {
    if (currentIndexIn >= 0 &&
        currentIndexIn < mJoypadDeviceArray.Length)
    {
      for (int i=currentIndexIn; i<mJoypadDeviceArray.Length; i++)
      {
        if (mJoypadDeviceArray[i] != null &&
            mJoypadDeviceArray[i].mIsActive_HasBeenDetected)
        {
          currentIndexIn = i+1;
          return mJoypadDeviceArray[i];
        }
      }
      currentIndexIn = mJoypadDeviceArray.Length+1;  
    }
    
    return null;
  }
  
  /// <summary>
  /// Steps the same way as the method above, but skips devices already bound to a player.
  /// </summary>
  public static cJoypadDevice getNextDetected_ONLY_Joypad(ref int currentIndexIn)
  {
    if (currentIndexIn >= 0 &&
        currentIndexIn < mJoypadDeviceArray.Length)
    {
      for (int i=currentIndexIn; i<mJoypadDeviceArray.Length; i++)
      {
        if (mJoypadDeviceArray[i] != null &&
            mJoypadDeviceArray[i].mIsActive_HasBeenDetected &&
            !mJoypadDeviceArray[i].mIsActive_IsBeingUsed)
        {
          currentIndexIn = i+1;
          return mJoypadDeviceArray[i];
        }
      }
      currentIndexIn = mJoypadDeviceArray.Length+1;  
    }
    
    return null;
  }
  
  /// <summary>
  /// set_BeingUsed(null) releases each bound player. On consoles each slot is also marked
  /// undetected, which lowers the session count and reports each lost slot as disconnected.
  /// </summary>
  public static void allJoypads_Unassign()
  {
    for (int i=0; i<mJoypadDeviceArray.Length; i++)
    {
      if (mJoypadDeviceArray[i] != null)
      {
        mJoypadDeviceArray[i].set_BeingUsed(null);
        mJoypadDeviceArray[i].mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer = -1;
        if (cUtil.isConsole())
        {
          setJoypad_Detected(mJoypadDeviceArray[i], false);
        }
      }
    }
    
    cJoypadDeviceAssigner_Console.allJoypads_Unassign_ExtraConsoleStuff();
  }
  
  public static void setJoypad_Detected(cJoypadDevice jp, bool valIn)
  {
    // Repeated reports of the same state are ignored, so the count changes only on real
    // transitions.
    if (jp.mIsActive_HasBeenDetected == valIn)
    {
      return;
    }
    // For example, with 4 slots already counted, a fifth pad is not marked detected here and is
    // tried again on each update.
    if (valIn &&
        mTotalDevicesFoundThisSession >= MAX_DEVICES_ACTIVE)
    {
      return;
    }
    jp.set_Detected(valIn);
    if (valIn)
    {
      mTotalDevicesFoundThisSession += 1;
      // The name is taken from the cached list by slot index. Without a list, it falls back to
      // "Joypad#" plus the index.
      jp.mDeviceName = mCurrentJoypadNames != null ? mCurrentJoypadNames[jp.mJoypadIndexID] : "Joypad#"+jp.mJoypadIndexID;
      cUtil.log(cTextCol.green("Joypad #"+jp.mJoypadIndexID+" has been set Active! Name="+jp.mDeviceName));
    }else
    {
      mTotalDevicesFoundThisSession = Mathf.Max(0, mTotalDevicesFoundThisSession-1);
      cUtil.log(cTextCol.red("Joypad #"+jp.mJoypadIndexID+" has been set inactive! Name="+jp.mDeviceName));
      cGameChanger.player_JoypadDisconnected(jp);
    }
  }
  
  public static bool canJoinGameAppState(bool fromJoypadAssigner)
  {
    if (!cCore.mAppState_QuickBool_IsInGame)
    {
      return false;
    }
    // In two-player mode joining is allowed without the blocking checks below.
    if (cPlayer.m2PlayerModeActive)
    {
      return true;
    }
    // Passing fromJoypadAssigner=true skips the two window checks, so open windows do not block a
    // join raised by the assigner.
    if (cCardGameManager.isActive() ||
        cFadeManager.isCurrentlyFadingToBlack() ||
        cDialogueManager.isActive() ||
        cGameSaveManager.playerEntity_AreAnyFollowingAWaypoint() ||
        (!fromJoypadAssigner && cGUIManager.mWindowContainer_AreAnyCriticalWindowsOpen) ||
        (!fromJoypadAssigner && cGUIManager.mWindowContainer_AreAnyNonCriticalWindowsOpen) ||
        cGameSaveManager.playerEntity_AreAnyFollowingAWaypoint() || 
        cGameSaveManager.playerEntity_AreAnyEnteringExitingMount())
    {
      return false;
    }
    return true;
  }
  
  public static void setJoypad_JoinGame(cJoypadDevice jp)
  {
    cUtil.log("Joypad #"+jp.mJoypadIndexID+" Has requested to join the game");
    if (cCore.mAppState_QuickBool_IsInMainMenu)
    {
      if (cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance != null)
      {
        cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance.joypad_RequestJoin(jp);
      }
    }else
    if (cCore.mAppState_QuickBool_IsInGame)
    {
      // In game, a join is dropped silently when the state check fails, and the pad keeps polling
      // for a later request.
      if (!canJoinGameAppState(true))
      {
        return;
      }
      
      // On mobile the pad is bound straight to the main player. Elsewhere the player-assign window
      // lets the user choose the player.
      if (cUtil.isMobile())
      {
        jp.set_BeingUsed(cPlayer.getMainPlayer());
      }else
      {
        cGameChanger.player_AssignWindow_ShowFromNewJoypadRequest(jp);
      }
    }
  }
  
  public static void setJoypad_BeingUsed(cJoypadDevice jp, cPlayer p)
  {
    if (jp != null)
    {
      jp.set_BeingUsed(p);
    }
  }
  
  public static void util_LogJoypadNames()
  {
    if (mCurrentJoypadNames != null)
    {
      cUtil.log("%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%", true);
      if (mCurrentJoypadNames.Length == 0)
      {
        cUtil.log("No Joysticks (0 length)");
      }else
      {
        for (int i=0; i<mCurrentJoypadNames.Length; i++)
        {
          cUtil.log("Joystick name #"+i+" = "+mCurrentJoypadNames[i]);
        }
      }
    }
    else
    {
      cUtil.log("%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%", true);
      cUtil.log("No Joysticks (null)");
    }
  }
}
