/*
 * Wraps one joypad slot. It builds twenty logical buttons and four stick axis names from the slot
 * index, lets an iOS or Shield mapping overwrite those names, and links the device to a player's
 * input wrapper. set_BeingUsed keeps the device and that player's cJoypadWrapper pointing at each
 * other, and first releases whichever device the player held before. Each frame the assigner runs
 * either allButtons_Update for a bound device or the join-polling update for a detected but
 * unbound one. Both of these reset every button instead of reading it while the gamepad remap
 * window is active. The getButton_ methods map menu and game actions onto the physical buttons.
 */
using UnityEngine;

public class cJoypadDevice
{
  /// <summary>
  /// Slot index this device was built for. It is baked into every axis name in the constructor, so
  /// changing it afterwards does not remap the device.
  /// </summary>
  public int mJoypadIndexID;
  /// <summary>
  /// Set from the cached joystick name list when the slot becomes detected, and read by the detect
  /// and undetect log lines.
  /// </summary>
  public string mDeviceName = "";
  /// <summary>
  /// Player this device drives, or null when free. set_BeingUsed keeps it in step with that
  /// player's cJoypadWrapper.mJoypadDevice.
  /// </summary>
  public cPlayer mAssignedPlayer;
  /// <summary>
  /// Detected means the slot reported a non-empty joystick name. Being used means it is bound to a
  /// player. A device that is detected but not used is polled only for join requests.
  /// </summary>
  public bool mIsActive_HasBeenDetected;
  public bool mIsActive_IsBeingUsed;
  /// <summary>
  /// Player container index shown by the joypad-assign window, with -1 meaning none. It is cleared
  /// on every detection change and, by default, on release.
  /// </summary>
  public int mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer = -1;
  
  #region buttons
  /// <summary>
  /// Every button is constructed with this container, and the reset and update loops walk the
  /// container rather than the named fields. Its size of 20 matches the 20 buttons built in the
  /// constructor.
  /// </summary>
  private cDataContainer mButtonContainer = new cDataContainer(20);
  public cInputManagerButton mButton_DPad_U;
  public cInputManagerButton mButton_DPad_D;
  public cInputManagerButton mButton_DPad_L;
  public cInputManagerButton mButton_DPad_R;
  public cInputManagerButton mButton_Start;
  public cInputManagerButton mButton_Select;
  public cInputManagerButton mButton_Cross;
  public cInputManagerButton mButton_Circle;
  public cInputManagerButton mButton_Square;
  public cInputManagerButton mButton_Triangle;
  public cInputManagerButton mButton_L1_;
  public cInputManagerButton mButton_L2_;
  public cInputManagerButton mButton_L3;
  public cInputManagerButton mButton_R1_;
  public cInputManagerButton mButton_R2_;
  public cInputManagerButton mButton_R3;
  public cInputManagerButton mButton_Analog_GUINAV_U;
  public cInputManagerButton mButton_Analog_GUINAV_D;
  public cInputManagerButton mButton_Analog_GUINAV_L;
  public cInputManagerButton mButton_Analog_GUINAV_R;
  #endregion
  
  #region mapping
  /// <summary>
  /// Default per-slot axis names set in the constructor. For example, slot 2 reads
  /// "Joypad_2_MoveX". The iOS and Shield mappings replace them.
  /// </summary>
  public string mAxisName_MovementX = "";
  public string mAxisName_MovementY = "";
  public string mAxisName_CombatX = "";
  public string mAxisName_CombatY = "";
  /// <summary>
  /// Sign factors for the four axes. A value of 1 keeps the raw direction and -1 flips it; the
  /// Shield mapping sets both Y axes to -1.
  /// </summary>
  public float mAxisSignMult_MovementX = 1;
  public float mAxisSignMult_MovementY = 1;
  public float mAxisSignMult_CombatX = 1;
  public float mAxisSignMult_CombatY = 1;
  #endregion

  public cJoypadDevice(int joypadIndexIDIn)
  {
    mJoypadIndexID = joypadIndexIDIn;
    
    mAxisName_MovementX = "Joypad_"+mJoypadIndexID+"_MoveX";
    mAxisName_MovementY = "Joypad_"+mJoypadIndexID+"_MoveY";  
    mAxisName_CombatX = "Joypad_"+mJoypadIndexID+"_CombatX";
    mAxisName_CombatY = "Joypad_"+mJoypadIndexID+"_CombatY";
    
    // D-pad directions come from two analog axes split by sign. DPadY drives U and D, and DPadX
    // drives L and R, so each opposite pair reads one axis.
    mButton_DPad_U = new cInputManagerButton(mJoypadIndexID, null, "Joypad_"+mJoypadIndexID+"_DPadY", mButtonContainer, cInputManagerButton.UPDATETYPE_AXIS_POSITIVE_IS_TRUE);
    mButton_DPad_D = new cInputManagerButton(mJoypadIndexID, null, "Joypad_"+mJoypadIndexID+"_DPadY", mButtonContainer, cInputManagerButton.UPDATETYPE_AXIS_NEGATIVE_IS_TRUE);
    
    mButton_DPad_L = new cInputManagerButton(mJoypadIndexID, null, "Joypad_"+mJoypadIndexID+"_DPadX", mButtonContainer, cInputManagerButton.UPDATETYPE_AXIS_POSITIVE_IS_TRUE);
    mButton_DPad_R = new cInputManagerButton(mJoypadIndexID, null, "Joypad_"+mJoypadIndexID+"_DPadX", mButtonContainer, cInputManagerButton.UPDATETYPE_AXIS_NEGATIVE_IS_TRUE);
    
    // The left-stick Move axes are read a second time as four navigation buttons, using the
    // __ONLYIFGUINAVACTIVE update types.
    mButton_Analog_GUINAV_U = new cInputManagerButton(mJoypadIndexID, null, "Joypad_"+mJoypadIndexID+"_MoveY", mButtonContainer, cInputManagerButton.UPDATETYPE_AXIS_POSITIVE_IS_TRUE__ONLYIFGUINAVACTIVE);
    mButton_Analog_GUINAV_D = new cInputManagerButton(mJoypadIndexID, null, "Joypad_"+mJoypadIndexID+"_MoveY", mButtonContainer, cInputManagerButton.UPDATETYPE_AXIS_NEGATIVE_IS_TRUE__ONLYIFGUINAVACTIVE);
    
    mButton_Analog_GUINAV_L = new cInputManagerButton(mJoypadIndexID, null, "Joypad_"+mJoypadIndexID+"_MoveX", mButtonContainer, cInputManagerButton.UPDATETYPE_AXIS_NEGATIVE_IS_TRUE__ONLYIFGUINAVACTIVE);
    mButton_Analog_GUINAV_R = new cInputManagerButton(mJoypadIndexID, null, "Joypad_"+mJoypadIndexID+"_MoveX", mButtonContainer, cInputManagerButton.UPDATETYPE_AXIS_POSITIVE_IS_TRUE__ONLYIFGUINAVACTIVE);
    
    // The triggers are analog axes read as buttons through UPDATETYPE_AXIS, while L1 and R1 below
    // use plain button indices.
    mButton_L2_ = new cInputManagerButton(mJoypadIndexID, null, "Joypad_"+mJoypadIndexID+"_L2", mButtonContainer, cInputManagerButton.UPDATETYPE_AXIS);
    mButton_R2_ = new cInputManagerButton(mJoypadIndexID, null, "Joypad_"+mJoypadIndexID+"_R2", mButtonContainer, cInputManagerButton.UPDATETYPE_AXIS);
    
    // The remaining buttons use joystick button indices: 0 to 3 for the face buttons, 4 and 5 for
    // the shoulders, 6 and 7 for Select and Start, and 8 and 9 for the stick clicks.
    mButton_Start = new cInputManagerButton(mJoypadIndexID, mButtonContainer, 7);     //https://docs.unity3d.com/Manual/OpenVR-Input.html
    mButton_Select = new cInputManagerButton(mJoypadIndexID, mButtonContainer, 6);    //https://docs.unity3d.com/Manual/OpenVR-Input.html
    mButton_Cross = new cInputManagerButton(mJoypadIndexID, mButtonContainer, 0);     //https://docs.unity3d.com/Manual/OpenVR-Input.html
    mButton_Circle = new cInputManagerButton(mJoypadIndexID, mButtonContainer, 1);    //https://docs.unity3d.com/Manual/OpenVR-Input.html
    mButton_Square = new cInputManagerButton(mJoypadIndexID, mButtonContainer, 2);    //https://docs.unity3d.com/Manual/OpenVR-Input.html
    mButton_Triangle = new cInputManagerButton(mJoypadIndexID, mButtonContainer, 3);  //https://docs.unity3d.com/Manual/OpenVR-Input.html
    mButton_L1_ = new cInputManagerButton(mJoypadIndexID, mButtonContainer, 4);       //https://docs.unity3d.com/Manual/OpenVR-Input.html
    mButton_L3 = new cInputManagerButton(mJoypadIndexID, mButtonContainer, 8);       //https://docs.unity3d.com/Manual/OpenVR-Input.html
    mButton_R1_ = new cInputManagerButton(mJoypadIndexID, mButtonContainer, 5);       //https://docs.unity3d.com/Manual/OpenVR-Input.html
    mButton_R3 = new cInputManagerButton(mJoypadIndexID, mButtonContainer, 9);       //https://docs.unity3d.com/Manual/OpenVR-Input.html
        
    // These are separate ifs, not else-if. If more than one platform check returned true, the
    // later mapping would overwrite names set by the earlier one.
    if (cUtil.isIOS())
    {
      setMapping_iOS();
    }
    if (cUtil.isNvidiaShield())
    {
      setMapping_NvideaShield();
    }
    if (cUtil.isPC())
    {
      setMapping_DefaultXboxOne();
    }
  }
  #region main
  /// <summary>
  /// The assign-window index is cleared in both directions. On loss the being-used flag also drops,
  /// but mAssignedPlayer and the player's wrapper are left as they were.
  /// </summary>
  public void set_Detected(bool valIn)
  {
    mIsActive_HasBeenDetected = valIn;
    if (valIn)
    {
      mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer = -1;
    }else 
    {
      mIsActive_IsBeingUsed = false;
      mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer = -1;
    }
  }

  public static int MAPPING_IOS = 1;
  public static int MAPPING_ANDROID = 2;

  /// <summary>
  /// Binds this device to p, or releases it when p is null. handleOldJPNow first releases the
  /// device previously tied to the player. resetWindowJoypadAssignIndex only matters on the release
  /// path, where false keeps the assign-window index.
  /// </summary>
  public void set_BeingUsed(cPlayer p, bool handleOldJPNow=true, bool resetWindowJoypadAssignIndex=true)
  {
    if (handleOldJPNow)
    {
      // When binding, any other device the new player already holds is released first, so one
      // player never keeps two devices through this path.
      if (p != null)
      {
        cInputManager pInputCache = p.mInputManager_Mem;
        cJoypadWrapper pWrapper = pInputCache.mJoypadWrapper;
        if (handleOldJPNow)
        {
          if (pWrapper.mJoypadDevice != null &&
              pWrapper.mJoypadDevice != this)
          {
            // The nested call passes handleOldJPNow=false, so it goes straight to the plain
            // release below without repeating this step.
            pWrapper.mJoypadDevice.set_BeingUsed(null, false, resetWindowJoypadAssignIndex);
          }
        }
      }else
      {
        if (handleOldJPNow)
        {
          // On release, whatever device this device's player currently holds is released. Normally
          // that is this device, so the nested call clears mAssignedPlayer and the wrapper before
          // the release code below runs.
          if (mAssignedPlayer != null)
          {
            cInputManager pInputCache = mAssignedPlayer.mInputManager_Mem;
            cJoypadWrapper pWrapper = pInputCache.mJoypadWrapper;
            if (pWrapper.mJoypadDevice != null)
            {
              pWrapper.mJoypadDevice.set_BeingUsed(null, false, resetWindowJoypadAssignIndex);
            }
          }
        }
      }
    }

    if (p != null)
    {
      cInputManager pInputCache = p.mInputManager_Mem;
      cJoypadWrapper pWrapper = pInputCache.mJoypadWrapper;

      // The link is made in both directions: the device records the player, and the player's
      // wrapper records the device and is marked as using a joypad.
      mAssignedPlayer = p;
      mIsActive_IsBeingUsed = true;
      pWrapper.mJoypadDevice = this;
      pWrapper.setIsUsingJoypad(true);
      bool isPS4 = false;
      mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer = p.mPlayerIndexInContainer;
      
      // Buttons are reset on every binding, so any state left from the join-polling phase is
      // dropped before the player's first update.
      allButtons_Reset();        

      #region detectSpecifics_forIconSprites_forPC_forKeyMap_forAndroid
      if (!cUtil.isNvidiaShield())
      {
        // On PC and Android, except Shield, a loaded user remap setting is applied for this player
        // and reports whether the pad is a PS4 one. Otherwise isPS4 stays false.
        if (cWindow_GamepadRemap.mSpecificClassInstance != null && cWindow_GamepadRemap.mHasLoadedAUserSetting)
        {
          if (cUtil.isPC() || cUtil.isAndroid())
          {
            cWindow_GamepadRemap_PlayerCollection playerCol;
            cWindow_GamepadRemap.mSpecificClassInstance.detection_Apply_FromJoined(p, out playerCol);
            if (playerCol != null)
            {
              isPS4 = playerCol.mPC_IsPS4;
            }
          }
        }
      }
      
      if (cUtil.isPC())
      {
        // cPlatform picks the PS4 or Xbox icon set before setKeyIconSprites copies those sprites
        // onto the buttons, so these two steps must stay in this order.
        cPlatform.setKeySprites_PCXbox(isPS4);
      }
      #endregion
      pWrapper.mJoypadDevice.setKeyIconSprites();      
    }else
    {
      // The wrapper is unbound only if a player was assigned. A device that was already free just
      // has its flags cleared.
      if (mAssignedPlayer != null)
      {
        cInputManager pInputCache = mAssignedPlayer.mInputManager_Mem;
        cJoypadWrapper pWrapper = pInputCache.mJoypadWrapper;
        pWrapper.mJoypadDevice = null;
        pWrapper.setIsUsingJoypad(false);
      }
      mAssignedPlayer = null;
      mIsActive_IsBeingUsed = false;
      if (resetWindowJoypadAssignIndex)
      {
        mWindowJoypadAssignSpecific_CurrentlyAssignedPlayer = -1;
      }
      
      // Platform-side cleanup runs on every release, including a release of a device that had no
      // player.
      if (cPlatform.mInstance != null)
      {
        cPlatform.mInstance.inputUtil_CleanUpJoypadStoppedBeingUsed(this);
      }
    }
  }
  
  /// <summary>
  /// Resets every button registered in the container, including the four navigation stick buttons.
  /// </summary>
  public void allButtons_Reset()
  {
    for (int i=0; i<mButtonContainer.mTotal; i++)
    {
      ((cInputManagerButton)mButtonContainer.mData[i]).resetButton();
    }
  }
  
  public void allButtons_Update()
  {
    // While the remap window is active, buttons are reset each frame, so game input sees no
    // presses.
    if (cWindow_GamepadRemap.isActive())
    {
      allButtons_Reset();
      return;
    }
    
    for (int i=0; i<mButtonContainer.mTotal; i++)
    {
      // A true result marks the assigned player as using a joypad. This dereferences
      // mAssignedPlayer, so the method serves bound devices; unbound ones go through the
      // join-polling update below.
      if (((cInputManagerButton)mButtonContainer.mData[i]).update(cGameSettings.INPUT_JOYPAD_ENABLED))
      {
        mAssignedPlayer.mInputManager_Mem.mJoypadWrapper.setIsUsingJoypad(true);
      }
    }
  }
  
  /// <summary>
  /// Updates every button, then reports a join request on a fresh Start or Cross press. On a
  /// non-Xbox pad, Circle also counts when Cross was not freshly pressed. Each button that triggers
  /// the request is flagged down through flagDownFreshPressOrRelease.
  /// </summary>
  public bool allButtons_Update_AsDetectedButNotBeingUsed_ReturnTrueForRequestToJoinGame(bool isXboxController)
  {
    if (cWindow_GamepadRemap.isActive())
    {
      allButtons_Reset();
      return false;
    }
    
    for (int i=0; i<mButtonContainer.mTotal; i++)
    {
      ((cInputManagerButton)mButtonContainer.mData[i]).update(cGameSettings.INPUT_JOYPAD_ENABLED);
    }
    
    bool requestToJoin = false;
    
    if (mButton_Start.mIsFreshPress)
    {
      mButton_Start.flagDownFreshPressOrRelease();
      requestToJoin = true;
    }
    
    // For example, with Cross and Circle both freshly pressed on a non-Xbox pad, only Cross is
    // flagged down, because Circle is checked in the else branch.
    if (isXboxController)
    {
      if (mButton_Cross.mIsFreshPress)
      {
        mButton_Cross.flagDownFreshPressOrRelease();
        requestToJoin = true;
      }
    }else
    {
      if (mButton_Cross.mIsFreshPress)
      {
        mButton_Cross.flagDownFreshPressOrRelease();
        requestToJoin = true;
      }else
      if (mButton_Circle.mIsFreshPress)
      {
        mButton_Circle.flagDownFreshPressOrRelease();
        requestToJoin = true;
      }
    }
    
    return requestToJoin;
  }
  #endregion
  
  #region system functions
  /// <summary>
  /// Several actions share buttons. Circle serves cancel, back and inventory; Square serves drag,
  /// roll-jump, sprint and interaction toggle; Triangle serves combat special, toggle character and
  /// alternative interact. Remapping one field therefore moves all actions that return it.
  /// </summary>
  public cInputManagerButton getButton_GUINav_Cancel()
  {
    return mButton_Circle;
  }
  public cInputManagerButton getButton_GUINav_Submit()
  {
    return mButton_Cross;
  }
  public cInputManagerButton getButton_GUINav_Drag()
  {
    return mButton_Square;
  }
  public cInputManagerButton getButton_Cancel()
  {
    return mButton_Circle;
  }
  public cInputManagerButton getButton_System_Back()
  {
    return mButton_Circle;
  }
  #endregion

  #region game functions
  /// <summary>
  /// Each getter returns the button object itself, so callers read its live state and key sprite
  /// rather than a copy of them.
  /// </summary>
  public cInputManagerButton getButton_Game_PauseMenu()
  {
    return mButton_Start;
  }

  public cInputManagerButton getButton_Game_Inventory()
  {
    return mButton_Circle;
  }
  public cInputManagerButton getButton_Game_Map()
  {
    return mButton_Select;
  }
  public cInputManagerButton getButton_Game_MountBoost()
  {
    return mButton_R2_;
  }
  public cInputManagerButton getButton_Game_CombatSpecial()
  {
    return mButton_Triangle;
  }
  public cInputManagerButton getButton_Game_ToggleCharacter()
  {
    return mButton_Triangle;
  }
  public cInputManagerButton getButton_Game_RollJump()
  {
    return mButton_Square;
  }
  public cInputManagerButton getButton_Game_Beam()
  {
    return mButton_L2_;
  }
  public cInputManagerButton getButton_Game_Sprint()
  {
    return mButton_Square;
  }
  public cInputManagerButton getButton_Game_Interact()
  {
    return mButton_Cross;
  }
  public cInputManagerButton getButton_Game_Interact_Alternative()
  {
    return mButton_Triangle;
  }
  public cInputManagerButton getButton_Game_InteractionToggle()
  {
    return mButton_Square;
  }
  public cInputManagerButton getButton_Fishing_Reel()
  {
    return mButton_Cross;
  }
  public cInputManagerButton getButton_OnScreenKeyboard_Case()
  {
    return mButton_Select;
  }
  #endregion
  
  #region keyIcons
  /// <summary>
  /// Copies the current cPlatform sprites onto the sixteen physical buttons. The four navigation
  /// stick buttons get no sprite. Call this after cPlatform has chosen its icon set.
  /// </summary>
  public void setKeyIconSprites()
  {
    mButton_DPad_U.mKeySprite = cPlatform.mSprite_Button_DPad_U;
    mButton_DPad_D.mKeySprite = cPlatform.mSprite_Button_DPad_D;
    mButton_DPad_L.mKeySprite = cPlatform.mSprite_Button_DPad_L;
    mButton_DPad_R.mKeySprite = cPlatform.mSprite_Button_DPad_R;
    mButton_Start.mKeySprite = cPlatform.mSprite_Button_Start;
    mButton_Select.mKeySprite = cPlatform.mSprite_Button_Select;
    mButton_Cross.mKeySprite = cPlatform.mSprite_Button_Cross;
    mButton_Circle.mKeySprite = cPlatform.mSprite_Button_Circle;
    mButton_Square.mKeySprite = cPlatform.mSprite_Button_Square;
    mButton_Triangle.mKeySprite = cPlatform.mSprite_Button_Triangle;
    mButton_L1_.mKeySprite = cPlatform.mSprite_Button_L1;
    mButton_L2_.mKeySprite = cPlatform.mSprite_Button_L2;
    mButton_L3.mKeySprite = cPlatform.mSprite_Button_L3;
    mButton_R1_.mKeySprite = cPlatform.mSprite_Button_R1;
    mButton_R2_.mKeySprite = cPlatform.mSprite_Button_R2;
    mButton_R3.mKeySprite = cPlatform.mSprite_Button_R3;
  }
  #endregion
  
  #region deviceMapping
  /// <summary>
  /// Replaces the per-slot names with shared Joypad_ios_ names, so every slot on iOS reads the same
  /// axes and buttons. It also turns the d-pad and triggers into UPDATETYPE_NORMAL buttons. The
  /// navigation stick buttons keep their per-slot constructor names.
  /// </summary>
  public void setMapping_iOS()
  {
    // https://developer.apple.com/wiki/display/GameControllers/C05+-+How+to+Use+an+iOS+Game+Controller+With+Unity3D
    mAxisName_MovementX = "Joypad_ios_MoveX";
    mAxisName_MovementY = "Joypad_ios_MoveY";  
    mAxisName_CombatX = "Joypad_ios_CombatX";
    mAxisName_CombatY = "Joypad_ios_CombatY";
    
    mButton_DPad_U.setMappingName("Joypad_ios_DPad_U", cInputManagerButton.UPDATETYPE_NORMAL);
    mButton_DPad_D.setMappingName("Joypad_ios_DPad_D", cInputManagerButton.UPDATETYPE_NORMAL);
    mButton_DPad_L.setMappingName("Joypad_ios_DPad_L", cInputManagerButton.UPDATETYPE_NORMAL);
    mButton_DPad_R.setMappingName("Joypad_ios_DPad_R", cInputManagerButton.UPDATETYPE_NORMAL);
    mButton_Start.setMappingName("Joypad_ios_Start", cInputManagerButton.UPDATETYPE_NORMAL);
    mButton_Select.setMappingName("Joypad_ios_Select", cInputManagerButton.UPDATETYPE_NORMAL);
    mButton_Cross.setMappingName("Joypad_ios_Cross", cInputManagerButton.UPDATETYPE_NORMAL);
    mButton_Circle.setMappingName("Joypad_ios_Circle", cInputManagerButton.UPDATETYPE_NORMAL);
    mButton_Square.setMappingName("Joypad_ios_Square", cInputManagerButton.UPDATETYPE_NORMAL);
    mButton_Triangle.setMappingName("Joypad_ios_Triangle", cInputManagerButton.UPDATETYPE_NORMAL);
    mButton_L1_.setMappingName("Joypad_ios_L1", cInputManagerButton.UPDATETYPE_NORMAL);
    mButton_L2_.setMappingName("Joypad_ios_L2", cInputManagerButton.UPDATETYPE_NORMAL);
    mButton_L3.setMappingName("Joypad_ios_L3", cInputManagerButton.UPDATETYPE_NORMAL);
    mButton_R1_.setMappingName("Joypad_ios_R1", cInputManagerButton.UPDATETYPE_NORMAL);
    mButton_R2_.setMappingName("Joypad_ios_R2", cInputManagerButton.UPDATETYPE_NORMAL);
    mButton_R3.setMappingName("Joypad_ios_R3", cInputManagerButton.UPDATETYPE_NORMAL);
  }
  
  public void setMapping_NvideaShield()
  {
    // Shield names use a 1-based slot number. For example, device 0 reads JoypadCore_1_Axis_1 to
    // Axis_4 for the sticks and Axis_5 and Axis_6 for the d-pad.
    int pID = mJoypadIndexID+1;
    mAxisName_MovementX = "JoypadCore_"+pID+"_Axis_1";
    mAxisSignMult_MovementX = 1;
    mAxisName_MovementY = "JoypadCore_"+pID+"_Axis_2";
    mAxisSignMult_MovementY = -1;
    mAxisName_CombatX = "JoypadCore_"+pID+"_Axis_3";
    mAxisSignMult_CombatX = 1;
    mAxisName_CombatY = "JoypadCore_"+pID+"_Axis_4";
    mAxisSignMult_CombatY = -1;    
    
    mButton_DPad_U.setMapping_AsAxis("JoypadCore_"+pID+"_Axis_6", cInputManagerButton.UPDATETYPE_AXIS_POSITIVE_IS_TRUE);
    mButton_DPad_D.setMapping_AsAxis("JoypadCore_"+pID+"_Axis_6", cInputManagerButton.UPDATETYPE_AXIS_NEGATIVE_IS_TRUE);
    mButton_DPad_L.setMapping_AsAxis("JoypadCore_"+pID+"_Axis_5", cInputManagerButton.UPDATETYPE_AXIS_POSITIVE_IS_TRUE);
    mButton_DPad_R.setMapping_AsAxis("JoypadCore_"+pID+"_Axis_5", cInputManagerButton.UPDATETYPE_AXIS_NEGATIVE_IS_TRUE);
    // Shield button indices differ from the constructor defaults: Select is 9, Start is 10 and R3
    // is 11. The triggers move to the axes Axis_13 and Axis_12.
    mButton_Start.setMapping_AsKeyIndex(10);
    mButton_Select.setMapping_AsKeyIndex(9);
    mButton_Cross.setMapping_AsKeyIndex(0);
    mButton_Circle.setMapping_AsKeyIndex(1);
    mButton_Square.setMapping_AsKeyIndex(2);
    mButton_Triangle.setMapping_AsKeyIndex(3);
    mButton_L1_.setMapping_AsKeyIndex(4);
    mButton_L2_.setMapping_AsAxis("JoypadCore_"+pID+"_Axis_13", -1);
    mButton_L3.setMapping_AsKeyIndex(8);
    mButton_R1_.setMapping_AsKeyIndex(5);
    mButton_R2_.setMapping_AsAxis("JoypadCore_"+pID+"_Axis_12", -1);
    mButton_R3.setMapping_AsKeyIndex(11);
  }
  
  public void setMapping_DefaultXboxOne()
  {
    int pID = mJoypadIndexID+1;
  }
  #endregion
}
