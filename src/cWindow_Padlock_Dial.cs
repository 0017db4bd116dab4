/*
 * Holds one padlock dial's 0–9 value, buttons and Spine helper; modValue steps the value with
 * wrap-around and can play the matching animation.
 */
using UnityEngine;
using System;
using Spine.Unity;

[Serializable]
public class cWindow_Padlock_Dial
{
    public SkeletonGraphic mSpine;

    public cGUIButton mButton_Left;
    public Transform mT_Button_Left;

    public cGUIButton mButton_Right;
    public Transform mT_Button_Right;

    [NonSerialized]
    public int mCurrentValue;

    public cSpineHelper mSpineHelper;

    public void modValue(int amountIn, bool doAnimNow = true, bool wasFromLeftPress = false)
    {
        // Wraps around: 9 plus 1 gives 0, and 0 minus 1 gives 9.
        mCurrentValue += amountIn;

        if (mCurrentValue < 0)
            mCurrentValue = 9;
        if (mCurrentValue > 9)
            mCurrentValue = 0;

        if (doAnimNow)
        {
            mSpineHelper.play(cWindow_Padlock.anim_GetDialAnimName(mCurrentValue, wasFromLeftPress), false);
        }
    }
}
