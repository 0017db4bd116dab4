/*
 * Static helpers that wrap a string in Unity rich-text tags, mostly a single color tag, so UI text
 * can be colored by its role, such as items, places, weapon speeds or attributes. Each call
 * returns a new string with the input inserted unchanged, so tags already inside the input stay
 * active and wrappers can be nested, for example gold(white("x")). A null input concatenates as
 * empty, which leaves just the opening and closing tags. Colors are written #rrggbbaa, with the
 * last pair giving the alpha.
 */
using UnityEngine;

public class cTextCol
{
    /// <summary>
    /// 133, 255 and 127 are hex 85, ff and 7f, so this is the same color as the green() tag
    /// #85ff7fff, for code that sets a Color directly instead of using markup.
    /// </summary>
    public static Color mUnityColor_Text_Green = new Color32(133, 255, 127, 255);

    public static string HM_Nana(string stringIn)
    {
        // Adds bold inside the color, so the closing tags come in reverse order.
        return "<color=#a30000ff><b>" + stringIn + "</b></color>";
    }

    public static string HM_PunkuKira(string stringIn)
    {
        return "<color=#b347a3ff>" + stringIn + "</color>";
    }

    public static string purple(string stringIn)
    {
        return "<color=#d68effff>" + stringIn + "</color>";
    }

    public static string size_Custom(string stringIn, float sizeIn)
    {
        // In verbatim strings "" becomes one quote mark, so size_Custom("Hi", 2) gives
        // <size="2">Hi</size>; the float is converted by ordinary string concatenation.
        return @"<size=""" + sizeIn + @""">" + stringIn + @"</size>";
    }
    public static string size_Header1(string stringIn)
    {
        // Gives the same result as size_Custom with a fixed size of 4.5.
        return @"<size=""" + "4.5" + @""">" + stringIn + @"</size>";
    }

    public static string underline_Gold(string stringIn)
    {
        // The color is an attribute of the underline tag rather than a separate color tag, so the
        // only closing tag is </u>.
        return "<u color=#f7de3cff>" + stringIn + "</u>";
    }

    public static string gold(string stringIn)
    {
        return "<color=#f7de3cff>" + stringIn + "</color>";
    }

    public static string goldOrange(string stringIn)
    {
        return "<color=#f8ba35ff>" + stringIn + "</color>";
    }

    public static string goldDull(string stringIn)
    {
        return "<color=#e4cb94ff>" + stringIn + "</color>";
    }

    public static string grey(string stringIn)
    {
        return "<color=#989898ff>" + stringIn + "</color>";
    }

    public static string invisible(string stringIn)
    {
        // Alpha 00 makes the text fully transparent, but it still takes its normal space in the
        // layout.
        return "<color=#98989800>" + stringIn + "</color>";
    }

    public static string invisibleAlmost(string stringIn)
    {
        // Alpha 22 in hex is 34 out of 255, about 13 percent opacity.
        return "<color=#98989822>" + stringIn + "</color>";
    }

    public static string disease(string stringIn)
    {
        return "<color=#cfaf6bff>" + stringIn + "</color>";
    }



    public static string blue(string stringIn)
    {
        return "<color=#95ecffff>" + stringIn + "</color>";
    }

    public static string blueIce(string stringIn)
    {
        return "<color=#6fcaffff>" + stringIn + "</color>";
    }

    public static string pink(string stringIn)
    {
        return "<color=#ffa5f2ff>" + stringIn + "</color>";
    }

    public static string pinkStamina(string stringIn)
    {
        return "<color=#cf6da0ff>" + stringIn + "</color>";
    }

    public static string pinkStaminaDarker(string stringIn)
    {
        return "<color=#a4517cff>" + stringIn + "</color>";
    }

    public static string red(string stringIn)
    {
        return "<color=#ff5555ff>" + stringIn + "</color>";
    }

    public static string redDark(string stringIn)
    {
        return "<color=#ce2a2aff>" + stringIn + "</color>";
    }

    public static string white(string stringIn)
    {
        return "<color=#ffffffff>" + stringIn + "</color>";
    }

    public static string orange(string stringIn)
    {
        return "<color=#fe9334ff>" + stringIn + "</color>";
    }

    public static string redError(string stringIn)
    {
        // Uses the same color as red().
        return "<color=#ff5555ff>" + stringIn + "</color>";
    }

    public static string characterName(string stringIn)
    {
        return "<color=#e088e1ff>" + stringIn + "</color>";
    }

    public static string itemName(string stringIn)
    {
        return "<color=#b9e28aff>" + stringIn + "</color>";
    }

    public static string itemName_CantAfford(string stringIn)
    {
        return "<color=#aaaaaaff>" + stringIn + "</color>";
    }

    public static string mapObjectName(string stringIn)
    {
        // Uses the same color as itemName.
        return "<color=#b9e28aff>" + stringIn + "</color>";
    }
    public static string skillName(string stringIn)
    {
        // Uses the six-digit form with no alpha pair, which Unity reads as fully opaque.
        return "<color=#e2b68a>" + stringIn + "</color>";
    }

    public static string placeName(string stringIn)
    {
        // Uses the same color as blue() and quest().
        return "<color=#95ecffff>" + stringIn + "</color>";
    }

    public static string placeName_OnQuestLog(string stringIn)
    {
        return "<color=#126da6ff>" + stringIn + "</color>";
    }

    public static string green(string stringIn)
    {
        return "<color=#85ff7fff>" + stringIn + "</color>";
    }

    public static string quest(string stringIn)
    {
        return "<color=#95ecffff>" + stringIn + "</color>";
    }

    /// <summary>
    /// The string is passed by ref but only read, so callers must pass an assignable variable with
    /// ref, and it comes back unchanged.
    /// </summary>
    public static string reward(ref string stringIn)
    {
        return "<color=#ffcff5ff>" + stringIn + "</color>";
    }

    public static string weapon1H(string stringIn)
    {
        return "<color=#caff6fff>" + stringIn + "</color>";
    }

    public static string weapon2H(string stringIn)
    {
        return "<color=#ff92c5ff>" + stringIn + "</color>";
    }

    public static string weaponSpeed_Normal(string stringIn)
    {
        return "<color=#b3edffff>" + stringIn + "</color>";
    }

    public static string weaponSpeed_Fast(string stringIn)
    {
        return "<color=#97ff94ff>" + stringIn + "</color>";
    }

    public static string weaponSpeed_Slow(string stringIn)
    {
        return "<color=#ffb1a9ff>" + stringIn + "</color>";
    }

    public static string weaponSpeed_VerySlow(string stringIn)
    {
        return "<color=#ff6262ff>" + stringIn + "</color>";
    }


    public static string attribute_Str(string stringIn)
    {
        return "<color=#fcffa9ff>" + stringIn + "</color>";
    }

    public static string attribute_Dex(string stringIn)
    {
        return "<color=#c1ffa9ff>" + stringIn + "</color>";
    }

    public static string attribute_End(string stringIn)
    {
        return "<color=#a9f8ffff>" + stringIn + "</color>";
    }

    public static string attribute_Itl(string stringIn)
    {
        return "<color=#a9bbffff>" + stringIn + "</color>";
    }

    public static string attribute_Wis(string stringIn)
    {
        return "<color=#f6a9ffff>" + stringIn + "</color>";
    }


}
