/*
 * A serializable checkbox-style mode option that stores an enabled flag and, through sync, shows
 * the tick object to match it. The toggle and set methods change the flag and sync at once unless
 * told not to, while reset changes the flag without syncing. fullyInit shows the option and
 * creates its click button only while the app is in the main menu; otherwise it hides the option
 * and leaves mButton null.
 */
using System;
using UnityEngine;
using UnityEngine.UI;



[Serializable]
public class cGUIModule_ModeButton
{
    public GameObject mGameObject;
    public GameObject mGameObject_Tick;
    public Image mBackdrop;
    [System.NonSerialized]
    public bool mModeEnabled;
    public cGUIButton mButton;
    public void fullyInit(cWindow parentWindowIn)
    {
        if(mGameObject != null)
        {
            mGameObject.SetActive(cCore.mAppState_QuickBool_IsInMainMenu);
            if (cCore.mAppState_QuickBool_IsInMainMenu)
            {
                mButton = parentWindowIn.button_CreateFromUIImageTransform(mBackdrop.transform, null, cWindow.BUTTONTYPE_NONE, cWindow.AUDIOTYPE_NORMALCLICK);
            }
        }
    }
    public void reset(bool defaultValIn = false)
    {
        mModeEnabled = defaultValIn;
    }
    public void toggleValue(bool syncNow = true)
    {
        mModeEnabled = !mModeEnabled;
        if (syncNow)
        {
            sync();
        }
    }
    public void setFalse(bool syncNow = true)
    {
        mModeEnabled = false;
        if (syncNow)
        {
            sync();
        }
    }
    public void setValue(bool valIn, bool syncNow = true)
    {
        mModeEnabled = valIn;
        if (syncNow)
        {
            sync();
        }
    }
    public void sync()
    {
        if(mGameObject_Tick != null)
        {
            mGameObject_Tick.SetActive(mModeEnabled);
        }
    }

}
