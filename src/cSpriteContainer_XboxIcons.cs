/*
 * Keeps two parallel sets of gamepad button sprites, one under mSprite_ names and one under mPS4_
 * names. Each set covers the same sixteen buttons: the four d-pad directions, Start, Select, four
 * face buttons, and L1 to L3 and R1 to R3. The sprites are assigned in the Unity inspector, and
 * Awake publishes the component through a static field that other code reads.
 */
using UnityEngine;

public class cSpriteContainer_XboxIcons : MonoBehaviour
{
    /// <summary>
    /// Set by Awake, so it stays null until an instance wakes; if several instances exist, the last
    /// one to run Awake replaces the others.
    /// </summary>
    public static cSpriteContainer_XboxIcons m_Instance;

    public Sprite mSprite_Button_DPad_U_SETININSPECTOR;
    public Sprite mSprite_Button_DPad_D_SETININSPECTOR;
    public Sprite mSprite_Button_DPad_L_SETININSPECTOR;
    public Sprite mSprite_Button_DPad_R_SETININSPECTOR;

    public Sprite mSprite_Button_Start_SETININSPECTOR;
    public Sprite mSprite_Button_Select_SETININSPECTOR;

    public Sprite mSprite_Button_Cross_SETININSPECTOR;
    public Sprite mSprite_Button_Circle_SETININSPECTOR;
    public Sprite mSprite_Button_Triangle_SETININSPECTOR;
    public Sprite mSprite_Button_Square_SETININSPECTOR;

    public Sprite mSprite_Button_L1_SETININSPECTOR;
    public Sprite mSprite_Button_L2_SETININSPECTOR;
    public Sprite mSprite_Button_L3_SETININSPECTOR;
    public Sprite mSprite_Button_R1_SETININSPECTOR;
    public Sprite mSprite_Button_R2_SETININSPECTOR;
    public Sprite mSprite_Button_R3_SETININSPECTOR;


    public Sprite mPS4_Button_DPad_U_SETININSPECTOR;
    public Sprite mPS4_Button_DPad_D_SETININSPECTOR;
    public Sprite mPS4_Button_DPad_L_SETININSPECTOR;
    public Sprite mPS4_Button_DPad_R_SETININSPECTOR;

    public Sprite mPS4_Button_Start_SETININSPECTOR;
    public Sprite mPS4_Button_Select_SETININSPECTOR;

    public Sprite mPS4_Button_Cross_SETININSPECTOR;
    public Sprite mPS4_Button_Circle_SETININSPECTOR;
    public Sprite mPS4_Button_Triangle_SETININSPECTOR;
    public Sprite mPS4_Button_Square_SETININSPECTOR;

    public Sprite mPS4_Button_L1_SETININSPECTOR;
    public Sprite mPS4_Button_L2_SETININSPECTOR;
    public Sprite mPS4_Button_L3_SETININSPECTOR;
    public Sprite mPS4_Button_R1_SETININSPECTOR;
    public Sprite mPS4_Button_R2_SETININSPECTOR;
    public Sprite mPS4_Button_R3_SETININSPECTOR;


    public void Awake()
    {
        m_Instance = this;
        // Keeps the object, and with it every sprite reference, alive when a new scene is loaded.
        DontDestroyOnLoad(this.gameObject);
    }

}
