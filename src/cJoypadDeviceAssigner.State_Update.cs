/*
 * Per-frame polling for cJoypadDeviceAssigner. It reads Unity's joystick name list, marks slots
 * with non-empty names as detected, and lets detected but unassigned pads request to join. While
 * the remap window is remapping, the names only route button detection to that window and nothing
 * else runs.
 */
using UnityEngine;

public partial class cJoypadDeviceAssigner
{
  
  /// <summary>
  /// Eight slots are allocated, but setJoypad_Detected stops counting new detections at four.
  /// </summary>
  private const int MAX_DEVICES_OVERALL = 8;
  private const int MAX_DEVICES_ACTIVE = 4;
  
  private static bool DEBUG_LOG_JOYPADS = false;
  /// <summary>
  /// Number of slots currently marked detected. It is raised on detect and lowered, floored at 0,
  /// on loss.
  /// </summary>
  private static int mTotalDevicesFoundThisSession = 0;
  public static cJoypadDevice[] mJoypadDeviceArray = new cJoypadDevice[MAX_DEVICES_OVERALL];

  private static bool mHasBeenInit = false;
  
  /// <summary>
  /// Last result of Input.GetJoystickNames. setJoypad_Detected reads it to name a newly detected
  /// device.
  /// </summary>
  private static string[] mCurrentJoypadNames = null;

  public static void updateManual()
  {
    if (!mHasBeenInit)
    {
      return;
    }
    if (cWindow_GamepadRemap.isRemapping())
    {
      mCurrentJoypadNames = Input.GetJoystickNames();
      if (mCurrentJoypadNames != null)
      {
        for (int i=0; i<mCurrentJoypadNames.Length; i++)
        {
          if (i < mJoypadDeviceArray.Length)
          {
            cJoypadDevice jp = mJoypadDeviceArray[i];
            
            if (!string.IsNullOrEmpty(mCurrentJoypadNames[i]))
            {
              cWindow_GamepadRemap.mSpecificClassInstance.detectButtonPressAndAssign(i);
            }
          }
        }
      }
      return;
    }
    // Join requests and detection changes are processed only in the main menu or in game.
    if (!cCore.mAppState_QuickBool_IsInMainMenu &&
        !cCore.mAppState_QuickBool_IsInGame)
    {
      return;
    }
    
    for (int i=0; i<mJoypadDeviceArray.Length; i++)
    {
      mCurrentJoypadNames = Input.GetJoystickNames();
      if (mJoypadDeviceArray[i] != null &&
          mJoypadDeviceArray[i].mIsActive_HasBeenDetected &&
          !mJoypadDeviceArray[i].mIsActive_IsBeingUsed)
      {
        // For example, with 3 names and i=5 the clamp reads name 2. With no names at all, the pad
        // is treated as non-Xbox.
        string joypadName = mCurrentJoypadNames != null && mCurrentJoypadNames.Length > 0 ? mCurrentJoypadNames[Mathf.Clamp(i, 0, mCurrentJoypadNames.Length-1)] : "";
        if (mJoypadDeviceArray[i].allButtons_Update_AsDetectedButNotBeingUsed_ReturnTrueForRequestToJoinGame(joypadName.ToLower().Contains("xbox")))
        {
          setJoypad_JoinGame(mJoypadDeviceArray[i]);
        }
      }
    }
    
    // Join requests are polled before detection is refreshed, so a pad found this frame starts
    // join polling on the next frame.
    updateManual_AsPCAndroid();
  }


  public static void updateManual_AsPCAndroid()
  {
    mCurrentJoypadNames = Input.GetJoystickNames();
    if (DEBUG_LOG_JOYPADS && cUtil.isUniversalTimeActiveThisFrame_1500ms())
    {
      util_LogJoypadNames();
    }
    
    if (mCurrentJoypadNames != null)
    {
      for (int i=0; i<mCurrentJoypadNames.Length; i++)
      {
        if (i < mJoypadDeviceArray.Length)
        {
          cJoypadDevice jp = mJoypadDeviceArray[i];
          // An empty name marks an unplugged slot. Names beyond the array's 8 slots are ignored.
          bool isDetected = !string.IsNullOrEmpty(mCurrentJoypadNames[i]);
          setJoypad_Detected(jp, isDetected);
        }
      }
    }
    else
    {
      // With no name list at all, the counted slots from index 0 upward are marked lost.
      for (int i=0; i<mTotalDevicesFoundThisSession; i++)
      {
        setJoypad_Detected(mJoypadDeviceArray[i], false);
      }
    }
  }
}
