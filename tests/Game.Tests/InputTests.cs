using UnityEngine;
using Xunit;

// Gamepads, plugged in through the host: the game detects them and binds them to players.
[Collection("engine")]
public class InputTests
{
    [Fact]
    public void PadPressingStart_AtPressStart_IsBoundToPlayer1_AndTheGameGoesOn()
    {
        GameStart.ToMainMenu();
        int slot = EngineHost.ConnectPad("Controller (Xbox One For Windows)");
        try
        {
            GameStart.Frames(2);
            cJoypadDevice pad = cJoypadDeviceAssigner.get(slot);
            Assert.True(pad.mIsActive_HasBeenDetected && pad.mAssignedPlayer == null);

            EngineHost.PressKey(KeyCode.Joystick1Button7);   // the pad's Start
            GameStart.Frames(10);

            cPlayer main = cPlayer.getMainPlayer();
            Assert.Same(main, pad.mAssignedPlayer);
            Assert.Same(pad, main.mInputManager_Mem.mJoypadWrapper.mJoypadDevice);
            Assert.StartsWith("Could not initialise Steam!", GameStart.Message().mDescription);   // press-start went on to the gate
            Assert.Empty(EngineHost.Exceptions);
        }
        finally { EngineHost.DisconnectPad(slot); GameStart.Frames(1); }
    }
}
