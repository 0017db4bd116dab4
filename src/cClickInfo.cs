/*
 * Records one click-style input event for a player: a screen position plus the device that
 * produced it (mouse, touch or joypad) and that device's button flags. Each setAs method calls
 * reset first, so only the chosen source's fields are set and flags from an earlier event never
 * carry over. Every setter returns this, so one reused instance can be filled and passed on in a
 * single expression. reset keeps mSourcePlayer and mScreenPixelPosition, and each setter then
 * overwrites the position itself.
 */
using UnityEngine;

public class cClickInfo
{
  public cPlayer mSourcePlayer;
  public Vector2 mScreenPixelPosition;
  public bool mIsMouse;
  public bool mMouse_LeftClick;
  public bool mMouse_MiddleClick;
  public bool mMouse_RightClick;
  public cTouch mTouch;
  public cJoypadWrapper mJoypad;
  public bool mJoypad_Submit;
  public bool mJoypad_Drag;
  public bool mJoypad_Cancel;
  public bool mJoypad_Triangle;
  public bool mJoypad_L1;
  public bool mJoypad_R1;
  /// <summary>
  /// Cleared by reset; none of the methods here sets it to true.
  /// </summary>
  public bool mIsPlayerDead;

  public cClickInfo(cPlayer p)
  {
    this.mSourcePlayer = p;
    this.reset();
  }

  public void reset()
  {
    this.mIsMouse = false;
    this.mJoypad = null;
    this.mTouch = null;
    this.mMouse_LeftClick = false;
    this.mMouse_MiddleClick = false;
    this.mMouse_RightClick = false;
    this.mJoypad_Submit = false;
    this.mJoypad_Drag = false;
    this.mJoypad_Cancel = false;
    this.mJoypad_Triangle = this.mJoypad_L1 = this.mJoypad_R1 = false;
    this.mIsPlayerDead = false;
  }

  /// <summary>
  /// Copies c's player, position, source references and mouse flags into this instance and returns
  /// this; the joypad button flags and mIsPlayerDead are not copied, so they keep this instance's
  /// values.
  /// </summary>
  public cClickInfo copyClickInfo(cClickInfo c)
  {
    this.mSourcePlayer = c.mSourcePlayer;
    this.mScreenPixelPosition.x = c.mScreenPixelPosition.x;
    this.mScreenPixelPosition.y = c.mScreenPixelPosition.y;
    this.mIsMouse = c.mIsMouse;
    this.mJoypad = c.mJoypad;
    this.mTouch = c.mTouch;
    this.mMouse_LeftClick = c.mMouse_LeftClick;
    this.mMouse_MiddleClick = c.mMouse_MiddleClick;
    this.mMouse_RightClick = c.mMouse_RightClick;
    return this;
  }

  public cClickInfo setAsMouse_LeftClick(Vector2 screenPixelsPositionIn)
  {
    this.reset();
    this.mScreenPixelPosition.x = screenPixelsPositionIn.x;
    this.mScreenPixelPosition.y = screenPixelsPositionIn.y;
    this.mIsMouse = true;
    this.mMouse_LeftClick = true;
    return this;
  }

  public cClickInfo setAsMouse_MiddleClick(Vector2 screenPixelsPositionIn)
  {
    this.reset();
    this.mScreenPixelPosition.x = screenPixelsPositionIn.x;
    this.mScreenPixelPosition.y = screenPixelsPositionIn.y;
    this.mIsMouse = true;
    this.mMouse_MiddleClick = true;
    return this;
  }

  public cClickInfo setAsMouse_RightClick(Vector2 screenPixelsPositionIn)
  {
    this.reset();
    this.mScreenPixelPosition.x = screenPixelsPositionIn.x;
    this.mScreenPixelPosition.y = screenPixelsPositionIn.y;
    this.mIsMouse = true;
    this.mMouse_RightClick = true;
    return this;
  }

  /// <summary>
  /// A touch leaves mIsMouse false and mJoypad null. The touch object is kept so its other data
  /// stays reachable, but its x and y are copied now, so later changes to the touch's position do
  /// not move this click.
  /// </summary>
  public cClickInfo setAsTouch(cTouch touchIn)
  {
    this.reset();
    this.mScreenPixelPosition.x = touchIn.mPosition_UnityScreenPixels.x;
    this.mScreenPixelPosition.y = touchIn.mPosition_UnityScreenPixels.y;
    this.mTouch = touchIn;
    return this;
  }

  /// <summary>
  /// cancel, L1 and R1 default to false, so callers that only report submit, drag and triangle can
  /// leave them out; the position is stored exactly as given.
  /// </summary>
  public cClickInfo setAsJoypad__(
    cJoypadWrapper joypadIn,
    Vector2 posIn,
    bool submit,
    bool drag,
    bool triangle,
    bool cancel = false,
    bool L1 = false,
    bool R1 = false)
  {
    this.reset();
    this.mJoypad = joypadIn;
    this.mScreenPixelPosition = posIn;
    this.mJoypad_Submit = submit;
    this.mJoypad_Drag = drag;
    this.mJoypad_Cancel = cancel;
    this.mJoypad_L1 = L1;
    this.mJoypad_R1 = R1;
    this.mJoypad_Triangle = triangle;
    return this;
  }
}
