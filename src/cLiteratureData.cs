/*
 * Holds one literature entry's database slot, type, GUI context, title, main text and optional
 * text array.
 */
using UnityEngine;
using System;
using Object = System.Object;

public class cLiteratureData {
    public int mIndexInDatabase;

    public int mBaseType;
    public int mGUIContext; //See DBLiterature.GUI_X
    public string mTitle;
    public string mText_Main;
    public string[] mText_Array;

    public cLiteratureData() {
        
    }

    public string getTextArraySafe(int indexIn) {
        // A null array or an out-of-range index gives an empty string; with two entries, index 2
        // returns "".
        if (mText_Array == null || indexIn < 0 || indexIn >= mText_Array.Length) {
            return ""; //No texts
        }
        return mText_Array[indexIn];
    }
}
