/*
 * Holds a fixed set of on-screen interaction buttons and lets other code refill them through a
 * static single instance. fullyInit registers that instance and creates one hidden button per
 * transform. Each refresh calls sync_ClearAboutToAdd, which shows the panel and hides every
 * button, then calls sync_Add once per entry to fill buttons in order and record each entry's
 * type. requestHide hides the whole panel.
 */
using System;
using UnityEngine;



public class cGUIModule_MobileInteraction : MonoBehaviour
{
    public const int TYPE_MAIN_INTERACTION = 0;
    public const int TYPE_ALTERNATE = 1;
    public const int TYPE_TOGGLE = 2;
    public cGUIButton[] mButton = null;
    public Transform[] mT_Button = null;
    public static cGUIModule_MobileInteraction mInstance = null;
    [NonSerialized]
    public int[] mButton_Type;
    /// <summary>
    /// A shared count of filled buttons, which is also the index of the next button sync_Add will
    /// use.
    /// </summary>
    public static int mTotalButtonsVisible = 0;
    public void fullyInit(cWindow parentWindowIn)
    {
        mInstance = this;
        mButton_Type = new int[mT_Button.Length];
        mButton = new cGUIButton[mT_Button.Length];
        for (int i = 0; i < mT_Button.Length; i += 1)
        {
            mButton[i] = parentWindowIn.button_CreateFromUIImageTransform(mT_Button[i], null, cWindow.BUTTONTYPE_EXTERNAL, cWindow.AUDIOTYPE_NORMALCLICK);
            mButton[i].setActive(false);
        }
    }
    public void OnDestroy()
    {
        if(mInstance == this)
        {
            // Cleared only when this object is the registered one, so destroying another copy
            // leaves the live instance in place.
            mInstance = null;
        }
    }
    public static void sync_ClearAboutToAdd()
    {
        // Does nothing until fullyInit has run on a live instance.
        if (mInstance == null || mInstance.mButton == null) { return; }
        mInstance.gameObject.SetActive(true);
        for (int i = 0; i < mInstance.mButton.Length; i += 1)
        {
            if (mInstance.mButton[i].mGameObject.activeSelf)
            {
                mInstance.mButton[i].mGameObject.SetActive(false);
            }
        }
        mTotalButtonsVisible = 0;
    }
    public static void sync_Add(string text, int type = TYPE_MAIN_INTERACTION)
    {
        if (mInstance == null || mInstance.mButton == null) { return; }
        // Entries beyond the number of button transforms are dropped silently.
        if (mTotalButtonsVisible >= mInstance.mButton.Length) { return; }
        mInstance.mButton[mTotalButtonsVisible].mGameObject.SetActive(true);
        mInstance.mButton[mTotalButtonsVisible].setText(text);
        mInstance.mButton_Type[mTotalButtonsVisible] = type;
        mTotalButtonsVisible += 1;
    }
    public static void requestHide()
    {
        if (mInstance != null)
        {
            mInstance.gameObject.SetActive(false);
        }
    }
}
