/*
 * Wraps a Unity Color in a reference type so one instance can be shared and changed in place. It
 * defines palette colours, skin and hair tables, and five flicker colours whose alpha
 * static_UpdateManual animates. Because the statics are shared objects, calling set or copy on one
 * changes it for every holder. Colours can also be written to a string of four floats and parsed
 * back.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// script contains default colours.
/// </summary>
public class cColor
{
    public Color mColor;
    /// <summary>
    /// The alpha of this and the other flicker colours is overwritten by static_UpdateFlicker; only
    /// their RGB stays fixed.
    /// </summary>
    public static cColor mFlickerColor_SuperFast = new cColor(1, 1, 1, 1);
    private static cPercChanger mFlickerColor_SuperFast_PercChanger = new cPercChanger(1f, 9f);

    public static cColor mFlickerColor_Fast = new cColor(1, 1, 1, 1);
    private static cPercChanger mFlickerColor_Fast_PercChanger = new cPercChanger(1f, 4f);

    public static cColor mFlickerColor_Med = new cColor(1, 1, 1, 1);
    private static cPercChanger mFlickerColor_Med_PercChanger = new cPercChanger(1f, 2f);

    public static cColor mFlickerColor_Slow = new cColor(1, 1, 1, 1);
    private static cPercChanger mFlickerColor_Slow_PercChanger = new cPercChanger(1f, 1f);

    public static cColor mFlickerColor_ItemGlow = new cColor(1, 1, 1, 1);
    private static cPercChanger mFlickerColor_ItemGlow_PercChanger = new cPercChanger(1f, 0.9f);



    /// <summary>
    /// The bool overload takes channels from 0 to 255; the flag only selects that overload, and its
    /// value is never read.
    /// </summary>
    public static cColor mColor_CardGame_BelongToPlayer1 = new cColor(true, 57, 104, 128);
    public static cColor mColor_CardGame_BelongToPlayer2 = new cColor(true, 163, 70, 101);

    public static cColor mColor_Invisible = new cColor(0, 0, 0, 0);
    public static cColor mColor_Black = new cColor(0, 0, 0, 1);
    public static cColor mColor_White = new cColor(1, 1, 1, 1);
    public static cColor mColor_Text_Red = new cColor(255f / 255f, 90f / 255f, 90f / 255f, 1);
    public static cColor mColor_Text_EnemyTakingDamage = new cColor(true, 255, 156, 0);
    public static cColor mColor_RedPure = new cColor(1, 0, 0, 1);
    public static cColor mColor_Text_Green = new cColor(127f / 255f, 255f / 255f, 127f / 255f, 1);
    public static cColor mColor_Text_Blue = new cColor(127f / 255f, 127f / 255f, 255f / 255f, 1);
    public static cColor mColor_Blue_Light = new cColor(180f / 255f, 180f / 255f, 1, 1f);
    public static cColor mColor_Stamina = new cColor(true, 181, 94, 255);
    /// <summary>
    /// These button colours are plain Color structs, not cColor, so each reader gets its own copy.
    /// </summary>
    public static Color mColor_ButtonGreyedOut = new Color(204f / 255f, 204f / 255f, 204f / 255f, 77f / 255f);
    public static Color mColor_ButtonGreyedOut_SolidAlpha = new Color(153f / 255f, 153f / 255f, 153f / 255f, 1f);

    public static cColor mColor_CreatureName = new cColor(true, 246, 226, 128);
    public static cColor mColor_Gold = new cColor(true, 255, 242, 98);
    public static cColor mColor_SoulBind_Progress = new cColor(true, 255, 226, 158); 
    public static cColor mColor_Green = new cColor(true, 194, 255, 106);
    public static cColor mColor_ItemType_Currency = new cColor(true, 255, 246, 145);
    public static cColor mColor_ItemType_Consumable = new cColor(true, 240, 253, 188);
    public static cColor mColor_ItemType_Weapon = new cColor(true, 255, 176, 176);
    public static cColor mColor_ItemType_Shield = new cColor(true, 229, 229, 229);
    public static cColor mColor_ItemType_ArmourAgile = new cColor(true, 147, 255, 165);
    public static cColor mColor_ItemType_ArmourHeavy = new cColor(true, 255, 168, 118);
    public static cColor mColor_ItemType_ArmourMagic = new cColor(true, 147, 255, 246);



    public static cColor mColor_SkinColor_00 = new cColor(true, 255, 242, 229);
    public static cColor mColor_SkinColor_01 = new cColor(true, 255, 235, 220);
    public static cColor mColor_SkinColor_02 = new cColor(true, 255, 228, 210);
    public static cColor mColor_SkinColor_03 = new cColor(true, 255, 230, 197);
    public static cColor mColor_SkinColor_04 = new cColor(true, 255, 211, 196);
    public static cColor mColor_SkinColor_05 = new cColor(true, 255, 210, 181);
    public static cColor mColor_SkinColor_06 = new cColor(true, 218, 183, 152);
    public static cColor mColor_SkinColor_07 = new cColor(true, 196, 171, 150);
    public static cColor mColor_SkinColor_08 = new cColor(true, 172, 154, 140);
    public static cColor mColor_SkinColor_09 = new cColor(true, 160, 138, 122);
    public static cColor mColor_SkinColor_10 = new cColor(true, 226, 226, 226);
    public static cColor mColor_SkinColor_11 = new cColor(true, 183, 240, 199);
    public static cColor mColor_SkinColor_12 = new cColor(true, 183, 235, 240);
    public static cColor mColor_SkinColor_13 = new cColor(true, 240, 193, 250);
    public static cColor mColor_SkinColor_14 = new cColor(true, 255, 145, 145);
    public static cColor mColor_SkinColor_DarkRolls = new cColor(true, 120, 50, 50);
    /// <summary>
    /// Holds the same instances as the fields above, so changes to a field show through the array.
    /// It has 16 entries, with the dark one last. Static fields initialise in textual order, so the
    /// elements already exist here.
    /// </summary>
    public static cColor[] mColor_SkinColor_Array = new cColor[]
    {
        mColor_SkinColor_00,
        mColor_SkinColor_01,
        mColor_SkinColor_02,
        mColor_SkinColor_03,
        mColor_SkinColor_04,
        mColor_SkinColor_05,
        mColor_SkinColor_06,
        mColor_SkinColor_07,
        mColor_SkinColor_08,
        mColor_SkinColor_09,
        mColor_SkinColor_10,
        mColor_SkinColor_11,
        mColor_SkinColor_12,
        mColor_SkinColor_13,
        mColor_SkinColor_14,
        mColor_SkinColor_DarkRolls,
    };






    public static cColor mColor_HairColor_00 = new cColor(true, 224, 177, 150);
    public static cColor mColor_HairColor_01 = new cColor(true, 220, 179, 125);
    public static cColor mColor_HairColor_02 = new cColor(true, 210, 149, 70);
    public static cColor mColor_HairColor_03 = new cColor(true, 145, 126, 101);
    public static cColor mColor_HairColor_04 = new cColor(true, 125, 98, 63);
    public static cColor mColor_HairColor_05 = new cColor(true, 84, 75, 63);
    public static cColor mColor_HairColor_06 = new cColor(true, 218, 124, 109);
    public static cColor mColor_HairColor_07 = new cColor(true, 185, 94, 54);
    public static cColor mColor_HairColor_08 = new cColor(true, 125, 81, 81);
    public static cColor mColor_HairColor_09 = new cColor(true, 146, 204, 128);
    public static cColor mColor_HairColor_10 = new cColor(true, 102, 134, 70);
    public static cColor mColor_HairColor_11 = new cColor(true, 240, 240, 240);
    public static cColor mColor_HairColor_12 = new cColor(true, 195, 195, 195);
    public static cColor mColor_HairColor_13 = new cColor(true, 140, 201, 218);
    public static cColor mColor_HairColor_14 = new cColor(true, 68, 125, 141);
    /// <summary>
    /// Has 15 entries, at indices 0 to 14, sharing instances with the fields above.
    /// </summary>
    public static cColor[] mColor_HairColor_Array = new cColor[]
    {
        mColor_HairColor_00,
        mColor_HairColor_01,
        mColor_HairColor_02,
        mColor_HairColor_03,
        mColor_HairColor_04,
        mColor_HairColor_05,
        mColor_HairColor_06,
        mColor_HairColor_07,
        mColor_HairColor_08,
        mColor_HairColor_09,
        mColor_HairColor_10,
        mColor_HairColor_11,
        mColor_HairColor_12,
        mColor_HairColor_13,
        mColor_HairColor_14,
    };








    //spawntype colors
    public static Color mUnityColor_EntityName_Regular = new Color(1f, 1f, 1);
    public static Color mUnityColor_EntityName_Merchant = new Color(1f, 1f, 1);
    public static Color mUnityColor_EntityName_Quest = new Color(1f, 1f, 1);
    public static Color mUnityColor_EntityName_Boss = new Color(1f, 1f, 1);

    public static Color mUnityColor_Text_Gold = new Color(1, 245f / 255f, 92f / 255f);
    public static Color mUnityColor_Text_Grey = new Color(180f/255f, 180f / 255f, 180f / 255f);

    public static Color mUnityColor_GUI_White = new Color(1f, 1f, 1f, 1f);
    public static Color mUnityColor_GUI_GreyedOut = new Color(0.6f, 0.6f, 0.6f, 0.6f);


    public static cColor mColor_GUI_GreyedOut = new cColor(0.6f, 0.6f, 0.6f, 0.6f);
    public static cColor mColor_GUI_GreyedOut_ShopPrice = new cColor(0.7f, 0.7f, 0.7f, 0.9f);



    /// <summary>
    /// Channels run from 0 to 1; with no arguments this overload is chosen and gives opaque white.
    /// </summary>
    public cColor(float rIn = 1f, float gIn = 1f, float bIn = 1f, float aIn = 1f)
    {
        this.mColor = new Color(rIn, gIn, bIn, aIn);
    }

    /// <summary>
    /// Each channel is divided by 255, so (true, 255, 242, 98) gives about (1, 0.949, 0.384, 1),
    /// with alpha defaulting to 255.
    /// </summary>
    public cColor(bool isOutOf255, int rIn = 255, int gIn = 255, int bIn = 255, int aIn = 255)
    {
        this.mColor = new Color(rIn / 255f, gIn / 255f, bIn / 255f, aIn / 255f);
    }

    /// <summary>
    /// Color is a struct, so the channels are copied, and later changes to colorIn do not affect
    /// this instance.
    /// </summary>
    public cColor(Color colorIn)
    {
        this.mColor.r = colorIn.r;
        this.mColor.g = colorIn.g;
        this.mColor.b = colorIn.b;
        this.mColor.a = colorIn.a;
    }

    public void set(Color colorIn)
    {
        this.mColor.r = colorIn.r;
        this.mColor.g = colorIn.g;
        this.mColor.b = colorIn.b;
        this.mColor.a = colorIn.a;
    }

    public void set(float rIn, float gIn, float bIn, float aIn)
    {
        this.mColor.r = rIn;
        this.mColor.g = gIn;
        this.mColor.b = bIn;
        this.mColor.a = aIn;
    }

    /// <summary>
    /// Unlike the other setters, this one clamps each channel to 0..1.
    /// </summary>
    public void setSafeClamp(float rIn, float gIn, float bIn, float aIn)
    {
        this.mColor.r = Mathf.Clamp(rIn, 0f, 1f);
        this.mColor.g = Mathf.Clamp(gIn, 0f, 1f);
        this.mColor.b = Mathf.Clamp(bIn, 0f, 1f);
        this.mColor.a = Mathf.Clamp(aIn, 0f, 1f);
    }

    public void set(double rIn, double gIn, double bIn, double aIn)
    {
        this.mColor.r = (float)rIn;
        this.mColor.g = (float)gIn;
        this.mColor.b = (float)bIn;
        this.mColor.a = (float)aIn;
    }


    /// <summary>
    /// Leaves alpha unchanged.
    /// </summary>
    public void set(float rIn, float gIn, float bIn)
    {
        this.mColor.r = rIn;
        this.mColor.g = gIn;
        this.mColor.b = bIn;
    }

    public void setR(float valIn)
    {
        this.mColor.r = valIn;
    }
    public void setG(float valIn)
    {
        this.mColor.g = valIn;
    }
    public void setB(float valIn)
    {
        this.mColor.b = valIn;
    }
    public void setA(float valIn)
    {
        this.mColor.a = valIn;
    }

    /// <summary>
    /// Uses exact float equality, so colours that differ only by rounding compare unequal.
    /// </summary>
    public bool isSameAs(Color colIn)
    {
        return (this.mColor.a == colIn.a && this.mColor.r == colIn.r && this.mColor.g == colIn.g && this.mColor.b == colIn.b);
    }

    /// <summary>
    /// A null source leaves this colour unchanged.
    /// </summary>
    public void copy(cColor colorCopyIn)
    {
        if (colorCopyIn == null)
            return;
        this.mColor.r = colorCopyIn.mColor.r;
        this.mColor.g = colorCopyIn.mColor.g;
        this.mColor.b = colorCopyIn.mColor.b;
        this.mColor.a = colorCopyIn.mColor.a;
    }

    /// <summary>
    /// Darkens the source RGB by 1 - multIn and raises its alpha by 0.6 * multIn, clamping all
    /// channels to 0..1. For example, source (1, 0.5, 0, 0.2) with multIn 0.5 gives (0.5, 0.25, 0,
    /// 0.5). A null source leaves this colour unchanged.
    /// </summary>
    public void special_SetFromColor_AverageBetweenDarknessValueIn_ForLighting(cColor colorCopyIn, float multIn)
    {
        if (colorCopyIn == null)
            return;
        float newMult = 1f-multIn;
        this.mColor.r = Mathf.Clamp(colorCopyIn.mColor.r * newMult, 0f, 1f);
        this.mColor.g = Mathf.Clamp(colorCopyIn.mColor.g * newMult, 0f, 1f);
        this.mColor.b = Mathf.Clamp(colorCopyIn.mColor.b * newMult, 0f, 1f);
        this.mColor.a = Mathf.Clamp(colorCopyIn.mColor.a + multIn * 0.6f, 0f, 1f);
    }

    /// <summary>
    /// Sets each channel to its midpoint with the other colour, so 0.2 and 0.6 give 0.4. Unlike
    /// copy, this method needs a non-null argument.
    /// </summary>
    public void average(cColor colorCopyIn)
    {
        this.mColor.r += colorCopyIn.mColor.r;
        this.mColor.r *= 0.5f;

        this.mColor.g += colorCopyIn.mColor.g;
        this.mColor.g *= 0.5f;

        this.mColor.b += colorCopyIn.mColor.b;
        this.mColor.b *= 0.5f;

        this.mColor.a += colorCopyIn.mColor.a;
        this.mColor.a *= 0.5f;
    }
    /// <summary>
    /// Multiplies channel by channel, so multiplying by white leaves the colour unchanged.
    /// </summary>
    public void multiply(cColor colorCopyIn)
    {
        this.mColor.r *= colorCopyIn.mColor.r;
        this.mColor.g *= colorCopyIn.mColor.g;
        this.mColor.b *= colorCopyIn.mColor.b;
        this.mColor.a *= colorCopyIn.mColor.a;
    }

    /// <summary>
    /// Writes r, g, b, a in that order with the separator that parseFromString reads, so the two
    /// methods must keep the same order.
    /// </summary>
    public string toString()
    {
        string retVal = "";
        cUtil.subDataFloat(ref retVal, this.mColor.r, 'ï');
        cUtil.subDataFloat(ref retVal, this.mColor.g, 'ï');
        cUtil.subDataFloat(ref retVal, this.mColor.b, 'ï');
        cUtil.subDataFloat(ref retVal, this.mColor.a, 'ï');
        return retVal;
    }

    /// <summary>
    /// Reads r, g, b, a in the order toString writes them, passing stringIn by ref to each cUtil
    /// call.
    /// </summary>
    public void parseFromString(ref string stringIn)
    {
        this.mColor.r = cUtil.parseSubFloat(ref stringIn, "ï");
        this.mColor.g = cUtil.parseSubFloat(ref stringIn, "ï");
        this.mColor.b = cUtil.parseSubFloat(ref stringIn, "ï");
        this.mColor.a = cUtil.parseSubFloat(ref stringIn, "ï");
    }

    /// <summary>
    /// Must be called every frame for the flicker colours to animate, since each step advances by
    /// Time.deltaTime. The item glow colour uses 0.4 as its low target; the others use 0.
    /// </summary>
    public static void static_UpdateManual()
    {
        static_UpdateFlicker(mFlickerColor_SuperFast, mFlickerColor_SuperFast_PercChanger, 0f);
        static_UpdateFlicker(mFlickerColor_Fast, mFlickerColor_Fast_PercChanger, 0f);
        static_UpdateFlicker(mFlickerColor_Med, mFlickerColor_Med_PercChanger, 0f);
        static_UpdateFlicker(mFlickerColor_Slow, mFlickerColor_Slow_PercChanger, 0f);

        static_UpdateFlicker(mFlickerColor_ItemGlow, mFlickerColor_ItemGlow_PercChanger, 0.4f);
        
    }

    /// <summary>
    /// When updateLinear returns false, the target flips: a target exactly equal to min becomes
    /// max, and any other becomes min. The colour's alpha then takes the changer's current value,
    /// leaving RGB alone.
    /// </summary>
    private static void static_UpdateFlicker(cColor c, cPercChanger p, float min = 0f, float max = 1f)
    {
        if (p.updateLinear(Time.deltaTime) == false)
        {
            if (p.mTarget == min)
            {
                p.setTarget(max);
            }
            else
            {
                p.setTarget(min);
            }
        }
        c.mColor.a = p.mCurrent;
    }

}
