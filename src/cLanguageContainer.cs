/*
 * Holds a name, a coloured name, an original name and a description, with getters for all but the
 * original.
 */
using UnityEngine;

public class cLanguageContainer {
    public string mName;
    public string mNameWithColor;
    public string mNameOriginal;
    public string mDescription;

    public string getName() {
        return mName;
    }
    public string getName_WithColor() {
        return mNameWithColor;
    }
    public string getDescription() {
        return mDescription;
    }
}
