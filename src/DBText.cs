/*
 * Replaces inline tags in display strings with formatted names: "#item" becomes an item name with
 * quantity, "#char" a character name and "#place" a level name. Each tag is looked up by index in
 * the array passed for that tag kind. cTextDescriptor runs the item, character and place passes in
 * that order, and the quest-log variant differs only in how places are formatted. Each pass loops
 * until no tag of its kind remains, rescanning the rebuilt string from the start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class cTextDescriptor
{
    /// <summary>
    /// A string without '#' comes back unchanged, skipping all three scans; null and empty strings
    /// are also returned as they are.
    /// </summary>
    public static string parseString(string s, cTextDescriptor_Item[] item, cTextDescriptor_Character[] characters, cTextDescriptor_Level[] level)
    {
        if (string.IsNullOrEmpty(s))
        {
            return s;
        }

        if (s.IndexOf('#') < 0)
        {
            return s;
        }

        cTextDescriptor_Item.parseString(ref s, item);

        cTextDescriptor_Character.parseString(ref s, characters);

        cTextDescriptor_Level.parseString(ref s, level);

        return s;
    }

    public static string parseString_AsQuestLog(string s, cTextDescriptor_Item[] item, cTextDescriptor_Character[] characters, cTextDescriptor_Level[] level)
    {
        if (string.IsNullOrEmpty(s))
        {
            return s;
        }

        if (s.IndexOf('#') < 0)
        {
            return s;
        }

        cTextDescriptor_Item.parseString(ref s, item);

        cTextDescriptor_Character.parseString(ref s, characters);

        cTextDescriptor_Level.parseString_AsQuestLog(ref s, level);

        return s;
    }
}

[System.Serializable]
public class cTextDescriptor_Character
{
    [HideInInspector]
    public string name = "needs validate!";

    public DBCharacterTQ.characterEnum mCharacter;

    /// <summary>
    /// Declared with new, so it hides object.ToString and runs only when called through this type,
    /// as in the replacement below, not through an object reference.
    /// </summary>
    public new string ToString()
    {
        return DBCharacter.get(mCharacter).getName();
    }

    public string ToString_NoColor()
    {
        return DBCharacter.get(mCharacter).getName_NoColor();
    }

    /// <summary>
    /// A null array leaves every "#char" tag in place.
    /// </summary>
    public static void parseString(ref string s, cTextDescriptor_Character[] item)
    {
        if (item == null)
        {
            return;
        }

        for (int tagIndex = s.IndexOf("#char"); tagIndex >= 0; tagIndex = s.IndexOf("#char"))
        {
            // The index starts 6 characters after the tag, past the 5-character tag and one
            // separator character; if the string ends before that point, expansion stops and this
            // tag and any later ones stay as written.
            if (s.Length < tagIndex + 6)
            {
                return;
            }

            string rest = s.Substring(tagIndex + 6, s.Length - (tagIndex + 6));
            // rest is passed by reference with ")" as delimiter, and whatever parseSubInt leaves
            // in it is appended after the replacement text.
            int itemIndex = cUtil.parseSubInt(ref rest, ")");

            // An index outside the array puts the literal text "Null Item!" where the tag was; the
            // character and place passes use the same text.
            s = s.Substring(0, tagIndex) + ((itemIndex >= 0 && itemIndex < item.Length) ? item[itemIndex].ToString() : "Null Item!") + rest;
        }
    }
}

[System.Serializable]
public class cTextDescriptor_Item
{
    [HideInInspector]
    public string name = "needs validate!";

    public DBItemTQ.item mItem;

    public int mQuantity = 1;

    public new string ToString()
    {
        // Hides object.ToString like the character variant and passes mQuantity to the item's name
        // formatter.
        return DBItem.get(mItem).getName_WithQuantity_NoQuantityIf1(mQuantity);
    }

    public string ToString_NoColor()
    {
        return DBItem.get(mItem).getName_WithQuantity_NoQuantityIf1_NoColor(mQuantity);
    }

    public static void parseString(ref string s, cTextDescriptor_Item[] item)
    {
        if (item == null)
        {
            return;
        }

        for (int tagIndex = s.IndexOf("#item"); tagIndex >= 0; tagIndex = s.IndexOf("#item"))
        {
            // "#item" is also 5 characters long, so the same 6-character offset applies as for
            // "#char".
            if (s.Length < tagIndex + 6)
            {
                return;
            }

            string rest = s.Substring(tagIndex + 6, s.Length - (tagIndex + 6));
            int itemIndex = cUtil.parseSubInt(ref rest, ")");

            s = s.Substring(0, tagIndex) + ((itemIndex >= 0 && itemIndex < item.Length) ? item[itemIndex].ToString() : "Null Item!") + rest;
        }
    }
}

[System.Serializable]
public class cTextDescriptor_Level
{
    [HideInInspector]
    public string name = "needs validate!";

    public DBLevelTQ.levelSceneEnum mLevel;

    public new string ToString()
    {
        return cTextCol.placeName(DBLevel.get(mLevel).mName);
    }

    public string ToString_AsQuestLog()
    {
        return cTextCol.placeName_OnQuestLog(DBLevel.get(mLevel).mName);
    }

    public string ToString_NoColor()
    {
        return DBLevel.get(mLevel).mName;
    }

    public static void parseString(ref string s, cTextDescriptor_Level[] item)
    {
        if (item == null)
        {
            return;
        }

        for (int tagIndex = s.IndexOf("#place"); tagIndex >= 0; tagIndex = s.IndexOf("#place"))
        {
            // "#place" is 6 characters long, so the index starts 7 characters after the tag, one
            // separator character later.
            if (s.Length < tagIndex + 7)
            {
                return;
            }

            string rest = s.Substring(tagIndex + 7, s.Length - (tagIndex + 7));
            int itemIndex = cUtil.parseSubInt(ref rest, ")");

            s = s.Substring(0, tagIndex) + ((itemIndex >= 0 && itemIndex < item.Length) ? item[itemIndex].ToString() : "Null Item!") + rest;
        }
    }

    /// <summary>
    /// Same loop as parseString, but each place is formatted with ToString_AsQuestLog.
    /// </summary>
    public static void parseString_AsQuestLog(ref string s, cTextDescriptor_Level[] item)
    {
        if (item == null)
        {
            return;
        }

        for (int tagIndex = s.IndexOf("#place"); tagIndex >= 0; tagIndex = s.IndexOf("#place"))
        {
            if (s.Length < tagIndex + 7)
            {
                return;
            }

            string rest = s.Substring(tagIndex + 7, s.Length - (tagIndex + 7));
            int itemIndex = cUtil.parseSubInt(ref rest, ")");

            s = s.Substring(0, tagIndex) + ((itemIndex >= 0 && itemIndex < item.Length) ? item[itemIndex].ToString_AsQuestLog() : "Null Item!") + rest;
        }
    }
}
