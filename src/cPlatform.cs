using UnityEngine;
using UnityEngine.U2D;

public class cPlatform : MonoBehaviour
{
    public static cPlatform mInstance;
    /// <summary>
    /// Stops a player who just dropped out from rejoining at once while the button is still held.
    /// </summary>
    public static bool mInput_Player2HasJustLeftManuallyFromDropOut = false; // for xbox, when the player just left, we dont want them rejoining right way when they are pressing b in the menu, it makes the menu appear weird to P1, so this check fixes that

    public static int mInput_IgnoreJoinRequest_PlayerJustLeft_JPIndex = -1; // fully left, not lagging in on start/b press/etc, this is to stop player 2 from joining back if still holding buttons down when they dropped out (this is for about 10 frames, 0.2 seconds)

    public static float mDisplay_SafeAreaRatio = 1;
    /// <summary>
    /// Default platform does nothing here; platform subclasses override it.
    /// </summary>
    public virtual void initResources()
    {
    }

    public static float display_GetSafeAreaRatio_Forced_MayNotBeFullyInit()
    {
        return 1f;
    }

    public static bool isSuspended()
    {
        if (mInstance == null) return false;
        return mInstance.isSuspended_Instance();
    }

    public virtual bool isSuspended_Instance()
    {
        return false;
    }

    public virtual bool canSaveGame()
    {
        // some plats, like nswitch dont allow saving when the title anim is playing
        return true;
    }

    // these are loaded in advance
    public static Sprite mSprite_Button_DPad_U;
    public static Sprite mSprite_Button_DPad_D;
    public static Sprite mSprite_Button_DPad_L;
    public static Sprite mSprite_Button_DPad_R;
    public static Sprite mSprite_Button_Start;
    public static Sprite mSprite_Button_Select;
    public static Sprite mSprite_Button_Cross;
    public static Sprite mSprite_Button_Circle;
    public static Sprite mSprite_Button_Triangle;
    public static Sprite mSprite_Button_Square;
    public static Sprite mSprite_Button_L1;
    public static Sprite mSprite_Button_L2;
    public static Sprite mSprite_Button_L3;
    public static Sprite mSprite_Button_R1;
    public static Sprite mSprite_Button_R2;
    public static Sprite mSprite_Button_R3;

    public static Sprite mSprite_ButtonDefined_Inventory;
    public static Sprite mSprite_ButtonDefined_Use;
    public static Sprite mSprite_ButtonDefined_Minimap;

    /// <summary>
    /// Loads the atlas once and caches it on cGameSettings. If it cannot load, the previous sprites
    /// stay unchanged.
    /// </summary>
    public static void setKeySprites_PCXbox(bool asPS4Icons=false)
    {
        if (cGameSettings.mSpriteAtlas_KeySprites == null)
            cGameSettings.mSpriteAtlas_KeySprites = Resources.Load<SpriteAtlas>("SpriteAtlas/keySpriteButtons_PCMobile");

        SpriteAtlas a = cGameSettings.mSpriteAtlas_KeySprites;

        if (a == null) return;
        if (asPS4Icons)
        {
			mSprite_Button_DPad_U = a.GetSprite("buttonIcon_PS4_DPad_U");
			mSprite_Button_DPad_D = a.GetSprite("buttonIcon_PS4_DPad_D");
			mSprite_Button_DPad_L = a.GetSprite("buttonIcon_PS4_DPad_L");
			mSprite_Button_DPad_R = a.GetSprite("buttonIcon_PS4_DPad_R");

            mSprite_Button_Cross = a.GetSprite("buttonIcon_PS4_Cross_Shadow");
			mSprite_Button_Circle = a.GetSprite("buttonIcon_PS4_Circle_Shadow");
			mSprite_Button_Square = a.GetSprite("buttonIcon_PS4_Square_Shadow");
			mSprite_Button_Triangle = a.GetSprite("buttonIcon_PS4_Triangle_Shadow");

			mSprite_Button_Start = a.GetSprite("buttonIcon_PS4_Options");
			mSprite_Button_Select = a.GetSprite("buttonIcon_PS4_Touchpad");

			mSprite_Button_L1 = a.GetSprite("buttonIcon_PS4_L1_Shadow");
			mSprite_Button_L2 = a.GetSprite("buttonIcon_PS4_L2_Shadow");
			mSprite_Button_R1 = a.GetSprite("buttonIcon_PS4_R1_Shadow");
			mSprite_Button_R2 = a.GetSprite("buttonIcon_PS4_R2_Shadow");

            // Inventory, minimap and use map to the same physical buttons on both layouts, so only
            // the icon art differs.
            mSprite_ButtonDefined_Inventory = mSprite_Button_Circle;
            mSprite_ButtonDefined_Minimap = mSprite_Button_Triangle;
            mSprite_ButtonDefined_Use = mSprite_Button_Cross;

        }
        else
        {
			mSprite_Button_DPad_U = a.GetSprite("buttonIcon_XboxOne_DPad_U");
			mSprite_Button_DPad_D = a.GetSprite("buttonIcon_XboxOne_DPad_D");
			mSprite_Button_DPad_L = a.GetSprite("buttonIcon_XboxOne_DPad_L");
			mSprite_Button_DPad_R = a.GetSprite("buttonIcon_XboxOne_DPad_R");

            mSprite_Button_Cross = a.GetSprite("buttonIcon_XboxOne_A");
			mSprite_Button_Circle = a.GetSprite("buttonIcon_XboxOne_B");
			mSprite_Button_Square = a.GetSprite("buttonIcon_XboxOne_X");
			mSprite_Button_Triangle = a.GetSprite("buttonIcon_XboxOne_Y");

			mSprite_Button_Start = a.GetSprite("buttonIcon_XboxOne_Menu");
			mSprite_Button_Select = a.GetSprite("buttonIcon_XboxOne_Window");

			mSprite_Button_L1 = a.GetSprite("buttonIcon_XboxOne_LB");
			mSprite_Button_L2 = a.GetSprite("buttonIcon_XboxOne_LT");
			mSprite_Button_R1 = a.GetSprite("buttonIcon_XboxOne_RB");
			mSprite_Button_R2 = a.GetSprite("buttonIcon_XboxOne_RT");

            mSprite_ButtonDefined_Inventory = mSprite_Button_Circle;
            mSprite_ButtonDefined_Minimap = mSprite_Button_Triangle;
            mSprite_ButtonDefined_Use = mSprite_Button_Cross;

        }
    }

    //TO BE OVERIDDDEN, used by pc to say when joypad dis  connected, free it up!
    public virtual void inputUtil_CleanUpJoypadStoppedBeingUsed(cJoypadDevice jd)
    {
    }

    public virtual void ForcePlayer2LeaveGame() // in the gallery we want to force them back to skipping 
    {
    }

    public virtual void updateManual()
    {
    }
}
