/*
 * Console-side handlers that bind and unbind joypad slots by index when the platform reports a
 * join or leave. Each join first releases the device the player currently holds, then binds the
 * new one. A second-player join in game is gated by canJoinGameAppState and then followed by a
 * resync of all assignments through cGameChanger.
 */
using UnityEngine;

public class cJoypadDeviceAssigner_Console
{
  public static void allJoypads_Unassign_ExtraConsoleStuff()
  {
  }

  public static void joypad_HandleJoin(int joypadDeviceIndexIn, cPlayer playerIn)
  {
    // Out-of-range indices resolve to null and are ignored.
    cJoypadDevice jp = cJoypadDeviceAssigner.getSafe(joypadDeviceIndexIn);
    if (jp == null)
    {
      return;
    }
    if (cCore.mAppState_QuickBool_IsInMainMenu)
    {
      // In the main menu only the main player can take a pad, and only while the save-slot window
      // exists.
      if (playerIn == null ||
          !playerIn.isMainPlayer() ||
          cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance == null)
      {
        return;
      }
      if (playerIn.mInputManager_Mem.mJoypadWrapper.mJoypadDevice != null)
      {
        playerIn.mInputManager_Mem.mJoypadWrapper.mJoypadDevice.set_BeingUsed(null);
      }
      jp.set_BeingUsed(playerIn);
      cWindow_MainMenu_GameSaveSlots.mSpecificClassInstance.joypad_NotifyMainPlayerJoined(playerIn, jp);
    }else
    if (cCore.mAppState_QuickBool_IsInGame)
    {
      cUtil.log("joypad_HandleJoin, is main player="+playerIn.isMainPlayer()+", can join="+cJoypadDeviceAssigner.canJoinGameAppState(true));
      if (playerIn.isMainPlayer())
      {
        if (playerIn.mInputManager_Mem.mJoypadWrapper.mJoypadDevice != null)
        {
          playerIn.mInputManager_Mem.mJoypadWrapper.mJoypadDevice.set_BeingUsed(null);
        }
        jp.set_BeingUsed(playerIn);
      }else
      {
        #region 2ndPlayer
        // If joining is blocked, the joypad-assign window is closed instead and nothing is bound.
        if (!cJoypadDeviceAssigner.canJoinGameAppState(true))
        {
          if (cWindow_JoypadAssign.mSpecificClassInstance != null)
          {
            cWindow_JoypadAssign.mSpecificClassInstance.setActive(false, true);
          }
          return;
        }
        cUtil.log("JPDEV 111");
        if (playerIn.mInputManager_Mem.mJoypadWrapper.mJoypadDevice != null)
        {
          cUtil.log("JPDEV 222, index="+playerIn.mInputManager_Mem.mJoypadWrapper.mJoypadDevice.mJoypadIndexID);
          playerIn.mInputManager_Mem.mJoypadWrapper.mJoypadDevice.set_BeingUsed(null);
        }
        jp.mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer = playerIn.mPlayerIndexInContainer;
        cUtil.log("JPDEV 333");
        jp.set_BeingUsed(playerIn);
        // The resync runs after the binding, so it sees the new device on the player.
        cGameChanger.player_FinalForceSyncAllJoypadAssignments(false);
        #endregion
      }
    }
  }
  
  public static void joypad_HandleLeave_ForcePlayer2()
  {
    // Releases whichever device player 2 holds, then resyncs only when in game.
    cPlayer pP2 = cPlayer.getPlayer2();
    if (pP2.mInputManager_Mem.mJoypadWrapper.mJoypadDevice != null)
    {
      pP2.mInputManager_Mem.mJoypadWrapper.mJoypadDevice.set_BeingUsed(null);
    }
    
    if (cCore.mAppState_QuickBool_IsInGame)
    {
      cGameChanger.player_FinalForceSyncAllJoypadAssignments(false);
    }
  }
  
  public static void joypad_HandleLeave(int joypadDeviceIndexIn)
  {
    cJoypadDevice jp = cJoypadDeviceAssigner.getSafe(joypadDeviceIndexIn);
    if (jp == null)
    {
      return;
    }
    
    // The slot index is recorded in cPlatform before the release.
    cPlatform.mInput_IgnoreJoinRequest_PlayerJustLeft_JPIndex = joypadDeviceIndexIn;
    
    // The player is read before set_BeingUsed(null) clears mAssignedPlayer. Only a non-main player
    // leaving in game is reported as disconnected.
    cPlayer p = jp.mAssignedPlayer;
    jp.set_BeingUsed(null);
    if (cCore.mAppState_QuickBool_IsInGame &&
        p != null &&
        !p.isMainPlayer())
    {
      cGameChanger.player_JoypadDisconnected(jp);
    }
  }
}
